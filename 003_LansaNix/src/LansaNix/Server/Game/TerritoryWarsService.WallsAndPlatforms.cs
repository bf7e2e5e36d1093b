/*
 * Runs the siege's walls, ladders, archers and fixed vehicles, and the stronghold's capture
 * platforms. For the siege, the walls that stand are derived from the run state (stage, destroyed
 * points, placed ladders). That set is sent to clients as a dungeon var and checked against each
 * walk, while a placed ladder's lane lets walks through. For the stronghold, a clock moves each
 * platform point through its states. A Ready point spawns a capture ring that interacting players
 * fill. A full ring is replaced by a platform vehicle, and the point goes Complete. Once that
 * vehicle is gone, the point recharges and then reopens. Rings, platform vehicles, the shared
 * _vehicles map and the _activators map tie these steps together.
 */
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;

using static LansaNix.Server.Game.InstanceService;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    private async Task SiegeArchersShootAsync(SiegeRun battle)
    {
        var now = MonsterService.NowMs;
        // Ladders are found by their point in battle.Objects, and only living monster units with
        // positive Hp count.
        var ladders = SiegeLadders.Select(l => battle.Objects.GetValueOrDefault(l.Point)).OfType<MonsterUnit>()
            .Where(l => !l.Dead && l.Hp > 0).ToList();
        if (ladders.Count == 0) return;     // no ladder stands: the archers hold their fire.
        // The loop runs over a snapshot of the archers rather than the live dictionary while it
        // awaits strikes.
        foreach (var archer in battle.Objects.Values.Where(u => u.Template.NpcId == SiegeArcherNpc).ToList())
        {
            // An archer with its own target, still busy, or inside its swing cooldown skips this
            // pass.
            if (archer.Dead || archer.Hp <= 0 || archer.Target != null
                || archer.BusyUntilMs > now || now < archer.NextSwingMs) continue;
            // shoots whatever ladder is in reach, nearest first.
            var ladder = ladders.Where(l => MonsterService.Distance(archer.X, archer.Z, l.X, l.Z) <= archer.Template.AttackRange)
                .MinBy(l => MonsterService.Distance(archer.X, archer.Z, l.X, l.Z));
            if (ladder is null) continue;   // every ladder stands more than AttackRange off.
            // The cooldown starts only when a ladder is in reach: at now 10000 with
            // SwingIntervalMs 1500, the next shot comes at 11500 or later.
            archer.NextSwingMs = now + archer.Template.SwingIntervalMs;
            // Both NPC tag lists feed TagDamage, which reshapes the strike's damage, and a missing
            // config gives an empty list.
            var from = NPCConfig.Get(_data, archer.Template.NpcId)?.NpcTag ?? Array.Empty<long>();
            var to = NPCConfig.Get(_data, ladder.Template.NpcId)?.NpcTag ?? Array.Empty<long>();
            await _combat.MonsterStrikeAsync(archer, ladder, archer.Template.AttackRange, damage =>
                TagDamage(from, to, damage));
        }
    }
    /// Whether either end of a move lies inside the rectangle of cells a placed ladder's lane covers.
    private bool SiegeWalkBridged(GameSession s, Romsg.Vec3 from, Romsg.Vec3 to)
    {
        // Outside an open siege run in the siege scene, or without its map, nothing is bridged.
        if (s.SiegeBattle is not { Room.Closed: false } || s.SceneEntry != SiegeScene
            || _maps.Map(SiegeScene) is not { } map) return false;
        foreach (var ladder in SiegeLadders)
        {
            if (!s.SiegeBattle.State.PlacedLadders.Contains(ladder.Point)) continue;
            // Lane wall ids the map doesn't know are dropped.
            var cells = ladder.Lane.Select(id => map.AirWalls.GetValueOrDefault(id)).OfType<SceneAirWall>()
                .SelectMany(w => w.Cells).ToList();
            if (cells.Count == 0) continue;
            var minX = cells.Min(c => c.X);
            var maxX = cells.Max(c => c.X);
            var minZ = cells.Min(c => c.Z);
            var maxZ = cells.Max(c => c.Z);
            // The box's upper edges are widened by one cell, so cells at X 10..12 and Z 5..6
            // accept 10 ≤ x < 13 and 5 ≤ z < 7; only the two endpoints are tested, not the path
            // between.
            bool In(Romsg.Vec3 p) => p.X >= minX && p.X < maxX + 1 && p.Z >= minZ && p.Z < maxZ + 1;
            if (In(from) || In(to)) return true;
        }
        return false;
    }
    // ---- Siege ---------------------------------------------------------------------------------------------
    /// The siege scene's fixed vehicles: (point, npc) rows, ordered by point.
    private (int Point, int Npc)[] SiegeVehicleRows() => _siegeVehicleRows ??= NpcLevelPointRespawnConfig.All(_data)
        .Where(r => r.Mapid == SiegeScene && SiegeFixedVehicleNpcs.Contains(r.Npcid))
        .Select(r => ((int)r.Respawnpointid, (int)r.Npcid)).OrderBy(r => r.Item1).ToArray();
    private async Task SiegeSpawnVehiclesAsync(SiegeRun battle)
    {
        // A closed room, settled siege or missing map spawns nothing.
        if (battle.Room.Closed || battle.State.Settled || _maps.Map(SiegeScene) is not { } map) return;
        foreach (var (point, npc) in SiegeVehicleRows())
        {
            // Points already occupied or destroyed, points missing from the map, and NPCs not in
            // camp 1 or 2 are skipped.
            if (battle.Objects.ContainsKey(point) || battle.State.Destroyed.Contains(point)
                || !map.Points.TryGetValue(point, out var spot)
                || NPCConfig.Get(_data, npc) is not { Camp: 1 or 2 } cfg) continue;
            // camp 1 vehicles belong to the attackers, camp 2 to the defenders.
            var owner = cfg.Camp == 1 ? battle.State.Attack : battle.State.Defense;
            if (NewVehicle(npc, battle.Room, map.Grounded(spot), 0, cfg.Camp, owner) is not { } unit) continue;
            // Saved Hp carries over, capped at the fresh value: saved 400 against a fresh 1000
            // spawns with 400, while a saved 0 or no entry leaves full Hp.
            if (battle.State.ObjectHp.TryGetValue(point, out var hp) && hp > 0) unit.Hp = Math.Min(unit.Hp, hp);
            // A failed add ends the whole pass, so the rows after it wait for the next call.
            if (!await _instances.AddPropAsync(battle.Room, unit)) return;
            // The vehicle enters _vehicles and battle.Objects only after the room accepts it,
            // which keeps the point free for a retry otherwise.
            _vehicles[unit.Uid] = (unit, battle.Room);
            battle.Objects[point] = unit;
        }
    }
    /// The air walls standing in the siege's current state: the camp walls in the first stage, the gate
    /// until it falls, each ladder's wall (or its lane once placed) and every barricade and fortress not destroyed.
    private static IEnumerable<long> SiegeActiveWalls(SiegeRunState r)
    {
        if (r.Stage == 0)
            foreach (var wall in SiegeCampWalls) yield return wall;
        if (!r.Destroyed.Contains(SiegeGatePoint))
            foreach (var wall in SiegeGateWalls) yield return wall;
        foreach (var ladder in SiegeLadders)
        {
            // An unplaced ladder contributes its single wall, and once placed it is replaced by
            // all of its lane's walls.
            if (!r.PlacedLadders.Contains(ladder.Point)) yield return ladder.Wall;
            else
                foreach (var wall in ladder.Lane) yield return wall;
        }
        foreach (var (point, wall) in SiegeBarricadeWalls)
            if (!r.Destroyed.Contains(point)) yield return wall;
        foreach (var (point, walls) in SiegeFortressWalls)
            if (!r.Destroyed.Contains(point))
                foreach (var wall in walls) yield return wall;
    }
    /// The active walls sent to the client as dungeon var 133, in ascending order.
    private static Romsg.DungeonVar SiegeWallVar(SiegeRunState r)
    {
        var v = new Romsg.DungeonVar { VarId = 133, GroupType = 0, GroupId = 0 };
        // The ids are sorted ascending, and an id yielded twice is sent twice.
        v.Vi64.Add(SiegeActiveWalls(r).Order());
        return v;
    }
    /// Whether the line from a to b, sampled every 0.25, enters an active wall. Walls holding the start
    /// (and, for a skill, the end) are ignored.
    private static bool SiegeWallCrossed(SiegeRunState r, MapWorld map, Romsg.Vec3 a, Romsg.Vec3 b, bool skill)
    {
        // Dropping walls that contain the start lets a player standing inside a wall move out, and
        // for a skill a wall holding the target is ignored too.
        var walls = SiegeActiveWalls(r).Select(id => map.AirWalls.GetValueOrDefault(id))
            .OfType<SceneAirWall>().Where(w => !w.Contains(a.X, a.Z) && (!skill || !w.Contains(b.X, b.Z))).ToList();
        if (walls.Count == 0) return false;
        var dx = b.X - a.X;
        var dz = b.Z - a.Z;
        // Samples run every 0.25 along the line, with at least one: from (0,0) to (3,4) the length
        // is 5, giving 20 samples ending exactly at b. A zero-length move samples only b, which
        // equals a, so it is never blocked.
        var steps = Math.Max(1, (int)MathF.Ceiling(MathF.Sqrt(dx * dx + dz * dz) / 0.25f));
        // Sampling starts at i = 1, so the start point itself is never tested.
        for (var i = 1; i <= steps; i++)
        {
            var t = (float)i / steps;
            var x = a.X + dx * t;
            var z = a.Z + dz * t;
            if (walls.Any(w => w.Contains(x, z))) return true;
        }
        return false;
    }
    /// Whether a walk in the running siege crosses an active wall.
    private bool SiegeWalkBlocked(GameSession s, Romsg.Vec3 from, Romsg.Vec3 to)
    {
        if (s.SiegeBattle is not { Room.Closed: false } battle
            || s.SceneEntry != SiegeScene || _maps.Map(SiegeScene) is not { } map) return false;
        // Passing false keeps walls holding the destination in play for a walk.
        return SiegeWallCrossed(battle.State, map, from, to, false);
    }

    // ---- Platforms -----------------------------------------------------------------------------------------
    /// The stronghold's platform vehicles (NPC sub type 103), keyed by respawn point.
    private Dictionary<int, int> PlatformVehicleNpcs() => _platformVehicleNpcs ??= NpcLevelPointRespawnConfig.All(_data)
        .Where(r => r.Mapid == StrongholdScene
                    && NPCConfig.Get(_data, (int)r.Npcid)?.NPCSubType == 103)
        .GroupBy(r => (int)r.Respawnpointid)
        .ToDictionary(g => g.Key, g => (int)g.First().Npcid);
    /// <summary>
    /// A platform is a type 9 scene point that has a platform vehicle, taken in id order.
    /// </summary>
    private IEnumerable<ScenePoint> Platforms(Battle b) => ScenePointsOf(b.State).Values
        .Where(p => p.Type == 9 && PlatformVehicleNpcs().ContainsKey(p.Id))
        .OrderBy(p => p.Id);
    /// The defenders' platform belongs to the owner of point 0; the others to nobody.
    private static long PlatformHolder(Battle b, int point) =>
        point == DefendersPlatform ? b.State.Points.GetValueOrDefault(0)?.Owner ?? 0 : 0;
    /// Ready platforms fill their rings; completed ones recharge once their vehicle is gone; the rest open
    /// again when their ready time has passed.
    private async Task PlatformClockAsync(Battle b, long elapsed)
    {
        // The list is snapshotted because the steps below change scene points while the loop runs.
        foreach (var point in Platforms(b).ToList())
        {
            switch ((EnumGlobalScenePoint)point.Status)
            {
                case EnumGlobalScenePoint.Ready:
                    if (await RingAsync(b, point.Id) is { } ring)
                        await FillRingAsync(b, ring, elapsed);
                    break;
                case EnumGlobalScenePoint.Complete:
                    // A Complete point keeps no ring; it only waits for its vehicle to be gone.
                    await RemoveRingAsync(b, point.Id);
                    if (b.PlatformVehicles.GetValueOrDefault(point.Id) is not { } vehicle
                        || vehicle.Dead || vehicle.Removed)
                    {
                        b.PlatformVehicles.Remove(point.Id);
                        // Ready time is stored in the same scaled units that the default branch
                        // compares against, the clock times MsPerSecond.
                        await SetScenePointAsync(b, point.Id, EnumGlobalScenePoint.UnReady,
                            (_clock.Now + PlatformRechargeSeconds) * MsPerSecond, 0);
                    }
                    break;
                default:
                    // Any other status drops the ring, and a ReadyTime of 0 never reopens here.
                    await RemoveRingAsync(b, point.Id);
                    if (point.ReadyTime > 0 && _clock.Now * MsPerSecond >= point.ReadyTime)
                    {
                        await SetScenePointAsync(b, point.Id, EnumGlobalScenePoint.Ready, 0, 0);
                        // A platform with no chat entry gives the default, and a chat id of 0
                        // sends nothing.
                        await PlatformChatAsync(b, PlatformChats.GetValueOrDefault(point.Id).Opened);
                    }
                    break;
            }
        }
    }
    /// The platform's capture ring, spawned on first use at the spawn point grouped with the platform.
    private async Task<PlatformRing?> RingAsync(Battle b, int pointId)
    {
        // A cached ring is reused, and a new one is made only while the room is open and the point
        // exists on the map.
        if (b.PlatformRings.TryGetValue(pointId, out var ring)) return ring;
        if (b.Room.Closed || _maps.Map(b.State.Scene) is not { } map ||
            !map.Points.TryGetValue(pointId, out var at)) return null;
        // The ring stands at the first other point in the platform's dungeon group, or at the
        // platform point itself if there is none, while Face always comes from the platform point.
        var spawn = map.DungeonGroups.Values.FirstOrDefault(g => g.Any(p => p.Id == pointId))?.FirstOrDefault(p => p.Id != pointId);
        var npc = pointId == DefendersPlatform ? GuildRingNpc : OpenRingNpc;
        ring = new PlatformRing
        {
            Uid = ScenePointUidBase | Interlocked.Increment(ref _scenePointSerial),
            SceneEntry = b.Room.SceneEntry, InstanceId = b.Room.Id,
            X = spawn?.X ?? at.X, Y = spawn?.Y ?? at.Y, Z = spawn?.Z ?? at.Z, Face = at.Face,
            PointId = pointId, NpcId = npc, Template = _monsters.Template(npc), BornMs = MonsterService.NowMs,
            Guild = PlatformHolder(b, pointId), Total = Gvg("GVGFieldOccupyAmount", 30)
        };
        // A ring the room refuses is not cached, so the next tick tries again.
        if (!await _instances.AddPropAsync(b.Room, ring)) return null;
        b.PlatformRings[pointId] = ring;
        return ring;
    }
    private async Task RemoveRingAsync(Battle b, int pointId)
    {
        if (!b.PlatformRings.Remove(pointId, out var ring)) return;
        // Activators are stopped before the prop leaves the room.
        foreach (var s in ring.Activators.ToList()) await StopActivatingAsync(s, true);
        await _instances.RemovePropAsync(b.Room, ring);
    }
    private async Task FillRingAsync(Battle b, PlatformRing ring, long elapsed)
    {
        // Activators that no longer qualify are dropped first, so only the rest count toward the
        // rate.
        foreach (var s in ring.Activators.Where(s => !StillActivating(s, b, ring)).ToList())
            await StopActivatingAsync(s, true);
        var holder = PlatformHolder(b, ring.PointId);
        // once the guild ring's holder changes, everyone still on it is stopped.
        if (ring.NpcId == GuildRingNpc && ring.Guild != holder)
            foreach (var s in ring.Activators.ToList()) await StopActivatingAsync(s, true);
        // With defaults 1 and 3, two activators fill at rate 2 and five at the cap of 3.
        var rate = Math.Min(Gvg("GVGFieldOccupyMaxSpeed", 3), ring.Activators.Count * Gvg("GVGFieldOccupySpeed", 1));
        // An empty ring falls back to 0, and otherwise progress grows by elapsed × rate up to
        // Total: 20 + 4 × 3 gives 32, capped at 30.
        var progress = ring.Activators.Count == 0 ? 0 : Math.Min(ring.Total, ring.Progress + elapsed * rate);
        // The guild ring follows the platform's holder, while an open ring keeps its guild while
        // occupied and clears to 0 when empty.
        var guild = ring.NpcId == GuildRingNpc ? holder : ring.Activators.Count == 0 ? 0 : ring.Guild;
        // Nothing is published when nothing changed, unless progress already stands at Total.
        if (progress == ring.Progress && rate == ring.Rate && guild == ring.Guild && progress < ring.Total) return;
        ring.Progress = progress; ring.Rate = rate; ring.Guild = guild;
        await PublishRingAsync(ring);
        if (ring.Activators.Count > 0 && progress >= ring.Total) await ActivatePlatformAsync(b, ring);
    }

    /// <summary>
    /// OwnId must equal ring.Guild, so when another player takes the ring over, earlier activators
    /// from a different id drop off on the next fill.
    /// </summary>
    private bool StillActivating(GameSession s, Battle b, PlatformRing ring) =>
        !s.Dead && ReferenceEquals(s.TerritoryBattle, b) && Active(b) && Member(s, b)
        && OwnId(s) == ring.Guild
        && MonsterService.Distance(ring, s) <= RingReach(ring);
    /// <summary>
    /// Reach is InteractDistance floored at 3, plus 1, so a missing config gives 4.
    /// </summary>
    private float RingReach(PlatformRing ring) => (float)Math.Max(
        NPCConfig.Get(_data, ring.NpcId)?.InteractDistance ?? 3, 3) + 1f;
    private async Task PublishRingAsync(PlatformRing ring)
    {
        var change = new CustomDataChange { EntityId = ring.Uid, CustomDatas = { ring.Data() } };
        foreach (var v in ring.Viewers.ToList()) await Send(v, 31018u, change);
    }
    private async Task ActivatePlatformAsync(Battle b, PlatformRing ring)
    {
        // The vehicle takes the first activator's camp, or 1 when nobody is on the ring.
        var camp = ring.Activators.Select(CampOf).FirstOrDefault(1L);
        var guild = ring.Guild;
        // Activators finishing a capture are stopped with false, unlike the true passed when they
        // are cut off.
        foreach (var s in ring.Activators.ToList()) await StopActivatingAsync(s, false);
        // The ring goes first, so if the map, point or vehicle fails below, the point stays Ready
        // with no ring, and the next tick spawns a fresh one.
        await RemoveRingAsync(b, ring.PointId);
        if (_maps.Map(b.State.Scene) is not { } map || !map.Points.TryGetValue(ring.PointId, out var at)) return;
        var npc = PlatformVehicleNpcs()[ring.PointId];
        if (NewVehicle(npc, b.Room, map.Grounded(at), 0, camp, guild) is not { } vehicle
            || !await _instances.AddPropAsync(b.Room, vehicle)) return;
        _vehicles[vehicle.Uid] = (vehicle, b.Room);
        b.PlatformVehicles[ring.PointId] = vehicle;
        await SetScenePointAsync(b, ring.PointId, EnumGlobalScenePoint.Complete, 0, guild);
        await PlatformChatAsync(b, PlatformChats.GetValueOrDefault(ring.PointId).Captured);
    }
    private static async Task PlatformChatAsync(Battle b, int chatId)
    {
        if (chatId == 0) return;
        var chat = new Romsg.SystemBoardCastMsgNtf { Source = Romsg.MsgSource.System, ChatId = chatId };
        // The broadcast goes to each loaded member of the battle.
        await RoleFanout.EachAsync(LoadedMembers(b), s => s.SendGameAsync(SystemBroadcast, chat));
    }
    /// Interacting with a platform ring starts filling it for the player's side.
    private async Task<bool> RingInteractAsync(GameSession s, Romsg.NpcInteractionReq req)
    {
        // Returning false means the request is not a ring interaction.
        if (s.TerritoryBattle is not { } b
            || b.PlatformRings.Values.FirstOrDefault(r => r.Uid == req.NpcUid) is not { } ring) return false;
        // The response always carries the check's code, and a refusal still counts as handled.
        var code = CanActivate(s, b, ring, req);
        await Send(s, 32700u, new Romsg.NpcInteractionRsp { Result = code, Req = req });
        if (code != 0) return true;
        // The ring switches to this player's id, which stops activators with other ids at the next
        // fill.
        ring.Guild = OwnId(s);
        ring.Activators.Add(s);
        // The activation records the battle, the ring, the interaction and a copy of the starting
        // position.
        _activators[s] = new Activation(b, ring, req.InteractionId, s.Position.Clone());
        await ActivationStateAsync(s, _activators[s], false);
        await PublishRingAsync(ring);
        return true;
    }
}
