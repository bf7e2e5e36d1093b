/*
 * Covers three parts of a war battle: activating neutral resource platforms, repair zones that
 * heal vehicles, and free-standing vehicles that players place, board and leave. Most paths begin
 * with WarRoomOf, which checks for a siege battle before a machine-type territory battle, so side
 * and guild checks depend on that lookup. Activation state is kept in _activators and in each
 * ring's activator set, repair links in _repairing, and placed vehicles in _vehicles. Repair zones
 * run a one-second tick that reschedules itself while the zone is live. Seat handling goes to a
 * VehicleSeats instance that is created lazily.
 */
using Google.Protobuf;

using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>领地战与资源争夺的进行中战局</summary>
public sealed partial class TerritoryWarsService : IGameTicker
{
    /// <summary>
    /// Created on first use and reused after that. It gets the service's data, world and Send, so
    /// rider notices go out through the same channel as the rest of this class.
    /// </summary>
    private VehicleSeats VehicleRiders => _vehicleSeats ??= new VehicleSeats(_data, _world, Send);

    #region 中立资源平台

    /// <summary>
    /// Returns 0 if the player may start activating the ring, otherwise a result code. Checks run
    /// in order: player and battle state, config match, reach, then point and guild rules. The
    /// first failure wins, so a dead player gets 801 even when out of reach.
    /// </summary>
    private int CanActivate(GameSession s, Battle b, PlatformRing ring, NpcInteractionReq req)
    {
        if (s.Role == null || s.Dead || !Active(b) || !Member(s, b) || ring.Removed)
            return 801;
        // The interaction must be listed on the ring's NPC, and its status config must have type
        // 18. Any missing config row gives 806.
        if (NPCConfig.Get(_data, ring.NpcId) is not { } npc || !npc.InteractId.Contains(req.InteractionId) || NPCInteractConfig.Get(_data, req.InteractionId) is not { } interact
            || GameplayStatusConfig.Get(_data, interact.StatusId) is not { StatusType: 18 })
            return 806;
        if (MonsterService.Distance(ring, s) > RingReach(ring))
            return 804;
        // The ring's scene point must have status 1. A ring with a non-zero Guild can only be used
        // by that guild. Both the interaction's Condition and its NPCCondition must pass.
        return ScenePointsOf(b.State).GetValueOrDefault(ring.PointId) is not { Status: 1 } || ring.Guild != 0 && ring.Guild != OwnId(s) || !RingCondition(s, ring, interact.Condition)
            || !RingCondition(s, ring, interact.NPCCondition) ? 806 : 0;
    }
    /// <summary>
    /// A condition id of 0 means there is no condition, and an unknown id fails. If there is no
    /// sub-condition array, the row itself is checked as a leaf. With an array, type 2 needs any
    /// child to be true and every other type needs all children to be true.
    /// </summary>
    private bool RingCondition(GameSession s, PlatformRing ring, long conditionId)
    {
        if (conditionId == 0)
            return true;
        if (LCConditionList.Get(_data, conditionId) is not { } condition)
            return false;
        if (!condition.SubConditionList.HasValue || condition.SubConditionList.Value.ValueKind != JsonValueKind.Array)
            return RingSubCondition(s, ring, condition);
        // The sequence is lazy, so Any and All stop evaluating at the first child that decides the
        // result.
        IEnumerable<bool> children = condition.SubConditionList.Value.EnumerateArray().Select(sub => RingSubCondition(s, ring, new(sub)));
        return condition.Type == 2 ? children.Any(x => x) : children.All(x => x);
    }
    /// <summary>
    /// data[0] selects the check and data[1] selects its variant. Rows with fewer than two values,
    /// or with pairs that are not handled, always fail whatever Inverse says.
    /// </summary>
    private bool RingSubCondition(GameSession s, PlatformRing ring, LCConditionList sub)
    {
        long[] data = sub.Data;
        if (data is not { Length: >= 2 })
            return false;
        // With SameAttackGuild, variant 0 asks whether the ring is unowned and variant 1 asks
        // whether it belongs to the player's guild. With InStatus, variant 0 asks whether the
        // player is already activating, riding or operating.
        bool? result = data[0] switch
        {
            SameAttackGuild when data[1] == 0 => ring.Guild == 0,
            SameAttackGuild when data[1] == 1 => ring.Guild == OwnId(s),
            InStatus when data[1] == 0 => _activators.ContainsKey(s) || VehicleRiders.Riding(s) || _operators.ContainsKey(s),
            _ => null,
        };
        // A known check passes when its result differs from Inverse. For example, an unowned ring
        // gives true, and with Inverse set the check yields false.
        return result != null && result.Value != sub.Inverse;
    }

    /// <summary>向角色和观察者同步 MultiPersonProgress 启动进度</summary>
    private async Task ActivationStateAsync(GameSession s, Activation activation, bool interrupt)
    {
        if (s.Role == null)
            return;
        // A null activation sends the Idle state, which is how a stop is reported. Otherwise the
        // progress state carries the interaction, its status id (0 if the config is missing) and
        // the ring uid.
        InteractInfo info = activation == null
            ? new() { EType = InteractInfo.Types.EState.Idle }
            : new()
            {
                EType = InteractInfo.Types.EState.MultiPersonProgress,
                StateId = NPCInteractConfig.Get(_data, activation.Interaction)?.StatusId ?? 0,
                InteractConfigId = (int)activation.Interaction,
                ActiveObjId = activation.Ring.Uid,
            };
        InteractChangeNtf change = new() { Uid = s.Role.Id, DataInfo = info, Interrupt = interrupt };
        // The player and every current viewer receive the same message object.
        await Send(s, 32702u, change);
        foreach (GameSession v in _world.Viewers(s))
            await Send(v, 32702u, change);
    }
    /// <summary>
    /// Removes the activation from both the service map and the ring's set. Nothing happens if the
    /// player was not activating. The idle notice is skipped while a scene is loading.
    /// </summary>
    private async Task StopActivatingAsync(GameSession s, bool interrupt)
    {
        if (!_activators.Remove(s, out Activation a))
            return;
        a.Ring.Activators.Remove(s);
        if (!s.SceneLoading)
            await ActivationStateAsync(s, null, interrupt);
    }
    /// <summary>
    /// Measures from the position where activation started, not from the last step, and ignores
    /// height. For example, dx = dz = 0.08 gives 0.0128, which is above 0.01, so the activation is
    /// interrupted.
    /// </summary>
    public Task PlatformMovedAsync(GameSession s)
    {
        if (!_activators.TryGetValue(s, out Activation a))
            return Task.CompletedTask;
        float dx = s.Position.X - a.Start.X, dz = s.Position.Z - a.Start.Z;
        // 几乎静止不打断
        return dx * dx + dz * dz > 1e-2f ? StopActivatingAsync(s, true) : Task.CompletedTask;
    }
    private Task PlatformLeavingAsync(GameSession s) => StopActivatingAsync(s, true);
    /// <summary>
    /// When a viewer first sees a player who is mid-activation, only that viewer is sent the
    /// progress state. It does nothing if the subject is not activating.
    /// </summary>
    private Task PlatformActivatorSeenAsync(GameSession viewer, GameSession subject)
    {
        if (!_activators.TryGetValue(subject, out Activation active) || subject.Role == null)
            return Task.CompletedTask;
        return Send(viewer, 32702u, new InteractChangeNtf
        {
            Uid = subject.Role.Id,
            DataInfo = new()
            {
                EType = InteractInfo.Types.EState.MultiPersonProgress,
                StateId = NPCInteractConfig.Get(_data, active.Interaction)?.StatusId ?? 0,
                InteractConfigId = (int)active.Interaction,
                ActiveObjId = active.Ring.Uid,
            },
        });
    }

    /// <summary>
    /// The keys are copied first because RemoveRingAsync runs while the loop is walking them.
    /// Platform vehicles are cleared only after every ring is gone.
    /// </summary>
    private async Task EndPlatformsAsync(Battle b)
    {
        foreach (int point in b.PlatformRings.Keys.ToList())
            await RemoveRingAsync(b, point);
        b.PlatformVehicles.Clear();
    }
    #endregion

    #region 火炮与驻扎机械

    /// <summary>
    /// Returns 0 outside a war room. Otherwise the side comes from WarRoomOf: 1 or 2 in a siege, 3
    /// in a machine territory battle.
    /// </summary>
    private int WarSide(GameSession s) => WarRoomOf(s)?.Side ?? 0;
    /// <summary>
    /// Yields only live cannons and drops entries whose unit is removed or whose room is closed.
    /// Pruning goes only as far as the caller enumerates.
    /// </summary>
    private IEnumerable<(CannonUnit Unit, InstanceService.Room Room)> StandingCannons()
    {
        foreach ((long uid, (CannonUnit unit, InstanceService.Room room)) in _cannons)
        {
            if (unit.Removed || room.Closed)
            {
                _cannons.TryRemove(uid, out _);
                continue;
            }
            yield return (unit, room);
        }
    }
    #endregion

    #region 维修区与补给车

    /// <summary>
    /// Places a zone at the user's feet. It fails if the user is not in an open war room or the NPC
    /// or skill config is missing. The radius is the skill's DistanceMax in hundredths, with a
    /// floor of 1: DistanceMax 500 gives 5 units and 0 gives 0.01.
    /// </summary>
    private async Task<bool> RaiseRepairZoneAsync(GameSession user, int item, long skill)
    {
        WarRoom battle = WarRoomOf(user);
        if (battle == null || user.Role is not { } role || battle.Room.Closed || NPCConfig.Get(_data, RepairZoneNpc) is not { } npc || SkillConfig.Get(_data, skill) is not { } ability)
            return false;

        long now = MonsterService.NowMs;
        // The uid is a fixed base combined with an interlocked serial, so concurrent placements
        // get distinct ids.
        RepairZoneUnit zone = new()
        {
            Uid = RepairZoneUidBase | Interlocked.Increment(ref _repairSerial),
            SceneEntry = user.SceneEntry,
            InstanceId = battle.Room.Id,
            X = user.Position.X, Y = user.Position.Y, Z = user.Position.Z, Face = user.Face,
            NpcId = RepairZoneNpc,
            EntityType = (int)npc.NPCType,
            Owner = role.Id,
            Camp = CampOf(user),
            Guild = battle.Guild,
            Radius = Math.Max(1, ability.DistanceMax) / 100f,
            BornMs = now,
            EndMs = now + RepairSeconds(item) * MsPerSecond,
        };
        // The repair tick is scheduled only after the prop has been added to the room.
        if (!await _instances.AddPropAsync(battle.Room, zone))
            return false;
        ScheduleRepair(battle.Room, zone);
        return true;
    }

    /// <summary>
    /// Reads the second element of the item's Description array as whole seconds, accepting a
    /// string or a number. For example, ["x","45"] gives 45. A missing, non-numeric or non-positive
    /// value gives 30.
    /// </summary>
    private long RepairSeconds(int item)
    {
        if (ItemConfig.Get(_data, item)?.Description is { ValueKind: JsonValueKind.Array } values && values.GetArrayLength() > 1
            && long.TryParse(values[1].ValueKind == JsonValueKind.String ? values[1].GetString() : values[1].GetRawText(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long seconds) && seconds > 0)
            return seconds;
        return 30;
    }

    /// <summary>
    /// Runs a single tick one second later. Each live tick schedules the next one.
    /// </summary>
    private void ScheduleRepair(InstanceService.Room room, RepairZoneUnit zone)
    {
        _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(MsPerSecond), () => RepairTickAsync(room, zone), nameof(ScheduleRepair));
    }

    /// <summary>
    /// Liveness is computed once per tick. A vehicle in the same room, camp and guild that is
    /// inside the radius gets repaired. A vehicle outside those conditions has its repair ended
    /// only if it is tied to this zone, so links to other zones are left alone.
    /// </summary>
    private async Task RepairTickAsync(InstanceService.Room room, RepairZoneUnit zone)
    {
        bool live = !room.Closed && !zone.Removed && MonsterService.NowMs < zone.EndMs;
        foreach (VehicleUnit vehicle in _vehicles.Values.Where(v => v.Room == room).Select(v => v.Unit).ToList())
        {
            bool standing = live && !vehicle.Dead && !vehicle.Removed && vehicle.Camp == zone.Camp && vehicle.Guild == zone.Guild && MonsterService.Distance(vehicle.X, vehicle.Z, zone.X, zone.Z) <= zone.Radius;
            if (standing)
                await RepairAsync(vehicle, zone);
            else if (_repairing.TryGetValue(vehicle, out RepairZoneUnit repairing) && repairing == zone)
                await EndRepairAsync(vehicle);
        }
        if (live)
        {
            ScheduleRepair(room, zone);
            return;
        }
        // Once the zone expires, every vehicle still tied to it loses the repair state before the
        // prop is removed.
        foreach (VehicleUnit vehicle in _repairing.Where(p => p.Value == zone).Select(p => p.Key).ToList())
            await EndRepairAsync(vehicle);
        await _instances.RemovePropAsync(room, zone);
    }

    /// <summary>
    /// The first tick records the zone and adds the buff with the zone uid as its source. Later
    /// ticks only heal. A vehicle already tied to another zone keeps that link but is still healed
    /// here.
    /// </summary>
    private async Task RepairAsync(VehicleUnit vehicle, RepairZoneUnit zone)
    {
        if (!_repairing.ContainsKey(vehicle))
        {
            _repairing[vehicle] = zone;
            await _buffs.AddPermanentAsync(vehicle, RepairBuff, zone.Uid);
        }
        long amount = RepairAmount(vehicle);
        if (amount <= 0 || vehicle.Hp >= vehicle.Template.MaxHp)
            return;
        // Healing is capped at MaxHp, and the new Hp is then sent to the vehicle's viewers.
        vehicle.Hp = Math.Min(vehicle.Template.MaxHp, vehicle.Hp + amount);
        await _world.ToUnitViewersAsync(vehicle, 31048u, MonsterService.Hp(vehicle));
    }
    /// <summary>
    /// The buff must have RepairFormula as its first extra formula and [2, p1, 101] as its first
    /// parameter group. Otherwise the amount is 0 and no healing happens. The heal is MaxHp times
    /// p1 in ten-thousandths: MaxHp 8000 with p1 500 gives 400 per tick.
    /// </summary>
    private long RepairAmount(VehicleUnit vehicle)
    {
        if (BuffConfig.Get(_data, RepairBuff) is not { } buff || buff.DamageFormulaExtra is not { Length: >= 1 } formulas || formulas[0] != RepairFormula
            || buff.DamageParamExtra is not { Length: >= 1 } groups || groups[0] is not { Length: >= 3 } p || p[0] != 2 || p[2] != 101)
            return 0;
        return vehicle.Template.MaxHp * p[1] / 10000;
    }
    private async Task EndRepairAsync(VehicleUnit vehicle)
    {
        // The buff is removed only if the vehicle was linked to a zone.
        if (!_repairing.Remove(vehicle))
            return;
        await _buffs.RemoveUnitConfigAsync(vehicle, RepairBuff);
    }
    #endregion

    /// <summary>
    /// Siege is checked first: side 1 if the player's guild equals the attacker, otherwise 2.
    /// Territory counts only for machine battles and uses side 3. The two caught exception kinds
    /// turn into null, the same as not being in a war.
    /// </summary>
    private WarRoom WarRoomOf(GameSession s)
    {
        try
        {
            if (s.SiegeBattle is { Room.Closed: false } siege && SiegeActive(siege) && SiegeMember(s, siege))
            {
                long guild = siege.State.Players[s.Role.Id].Guild;
                return new(siege.Room, WarKind.Siege, guild == siege.State.Attack ? 1 : 2, guild);
            }
            if (s.TerritoryBattle is { Room.Closed: false } territory && Active(territory) && Member(s, territory) && MachineBattle(territory))
                return new(territory.Room, WarKind.Territory, 3, territory.State.Players[s.Role.Id].Guild);
        }
        catch (InvalidOperationException) { }
        catch (KeyNotFoundException) { }
        return null;
    }

    /// <summary>
    /// Only dungeons whose GamePlayType is 18 count as machine battles.
    /// </summary>
    private bool MachineBattle(Battle battle)
        => DungeonConfig.Get(_data, battle.State.Scene) is { GamePlayType: 18 };

    /// <summary>攻方身份跟随争夺阵营，不跟随载具/火炮内部的占位阵营</summary>
    private bool OwnSide(GameSession s, long camp, long guild)
    {
        // In a territory war, sides are compared by guild. Otherwise they are compared by the
        // player's camp.
        WarRoom room = WarRoomOf(s);
        return room?.Kind != WarKind.Territory ? camp == CampOf(s) : room.Guild == guild;
    }

    /// <summary>
    /// Returns null for monsters that are neither cannons nor vehicles.
    /// </summary>
    private static long? MachineGuild(MonsterUnit m) => m is CannonUnit cannon ? cannon.Guild : (m as VehicleUnit)?.Guild;
    private static void AddMachineGuild(EntityBase entity, long guild)
    {
        // A guild of 0 leaves the entity unchanged, so neither GuildId nor the custom data is set.
        if (guild == 0)
            return;
        entity.GuildId = guild;
        entity.CustomDatas.Add(CannonLong(BelongGuild, guild));
    }
    #region 独立车辆

    /// <summary>
    /// Prunes dead entries, then places the vehicle and returns its uid, or 0 on any failure.
    /// </summary>
    private async Task<long> RaiseVehicleAsync(GameSession owner, int npcId)
    {
        WarRoom battle = WarRoomOf(owner);
        if (battle == null || owner.Role == null)
            return 0;
        foreach ((long uid, (VehicleUnit standing, InstanceService.Room room)) in _vehicles)
        {
            if (standing.Removed || room.Closed)
                _vehicles.TryRemove(uid, out _);
        }
        // 默认放在前方两米
        float radians = owner.Face * MathF.PI / 180;
        // Face is in degrees, with sine on X and cosine on Z. A Face of 90 moves the spot +2 on X
        // and leaves Z unchanged. The spot is snapped to the ground only when the map is known.
        MapPoint spot = new(owner.Position.X + 2 * MathF.Sin(radians), owner.Position.Y, owner.Position.Z + 2 * MathF.Cos(radians), owner.Face);
        if (_maps.Map(owner.SceneEntry) is { } world)
            spot = world.Grounded(spot);
        VehicleUnit unit = NewVehicle(npcId, battle.Room, spot, owner.Role.Id, CampOf(owner), battle.Guild);
        if (unit == null || !await _instances.AddPropAsync(battle.Room, unit))
            return 0;
        _vehicles[unit.Uid] = (unit, battle.Room);
        return unit.Uid;
    }

    private VehicleUnit NewVehicle(int npcId, InstanceService.Room room, MapPoint spot, long owner, long camp, long guild)
    {
        // Requires NPC subtype 103, a vehicle config with at least one seat, and a machine
        // template. If any is missing, no vehicle is made.
        if (NPCConfig.Get(_data, npcId) is not { } npc || npc.NPCSubType != 103 ||
            VehicleConfig.Get(_data, npc.SubTypeValue) is not { Seats: { Length: > 0 } seats } ||
            _monsters.MachineTemplate(npcId) is not { } template)
            return null;
        (SpawnGroup group, SpawnPoint point) = MachineHome(npcId, spot);
        // There is one empty seat slot per seat row. A seat type is 0 when its seat config is
        // missing. Hp starts at the template's MaxHp.
        VehicleUnit unit = new()
        {
            Uid = VehicleUidBase | Interlocked.Increment(ref _vehicleSerial),
            SceneEntry = room.SceneEntry, InstanceId = room.Id,
            X = spot.X, Y = spot.Y, Z = spot.Z, Face = spot.Face,
            NpcId = npcId, Owner = owner, Camp = camp, Guild = guild,
            CampOverride = (int)camp,
            Name = npc.Name is [var name, ..] ? _data.Text(name) : "", Template = template, Group = group, Home = point,
            Hp = template.MaxHp, BornTimeMs = MonsterService.NowMs,
            SeatRows = seats, Seats = new GameSession[seats.Length],
            SeatTypes = seats.Select(seat => VehicleSeatConfig.Get(_data, seat) is { } config ? config.Type : 0).ToArray(),
            KeepsDamage = true, StaysOutOfBattle = true,
        };
        // 出生事件 buff 随机械常驻
        foreach (long[] grant in npc.BornEventBuff)
            if (grant is { Length: >= 1 } && grant[0] > 0 && _data.Row("BuffConfig", grant[0]).HasValue)
                unit.Buffs.Add(new()
                {
                    BuffGuid = Interlocked.Increment(ref _vehicleBuffGuid),
                    ConfigId = (int)grant[0],
                    PileCount = 1,
                    SourceId = unit.Uid,
                });
        return unit;
    }

    private bool VehicleStanding(long uid)
        => _vehicles.TryGetValue(uid, out (VehicleUnit vehicle, InstanceService.Room room) state) && !state.vehicle.Removed && !state.room.Closed;

    /// <summary>
    /// The entry is removed first, so later lookups miss it. Every rider is then unseated with an
    /// interrupt before the prop is removed. The seats are copied because getting off changes them.
    /// </summary>
    private async Task<bool> RemoveVehicleAsync(long uid)
    {
        if (!_vehicles.TryRemove(uid, out (VehicleUnit unit, InstanceService.Room room) state))
            return false;
        foreach (GameSession s in state.unit.Seats.OfType<GameSession>().ToList())
            await GetOffAsync(s, true);
        await _instances.RemovePropAsync(state.room, state.unit);
        return true;
    }

    public async Task<bool> VehicleSharedAsync(GameSession s, uint id, ReadOnlyMemory<byte> body)
    {
        // A 32700 request whose uid is not a vehicle is passed to the ring handler. A vehicle
        // request sends a reply here only on failure, because the success path has already
        // replied. Other ids go to VehicleSeats.
        if (id == 32700u)
        {
            NpcInteractionReq req = NpcInteractionReq.Parser.ParseFrom(body.Span);
            if (!_vehicles.TryGetValue(req.NpcUid, out (VehicleUnit vehicle, InstanceService.Room room) v))
                return await RingInteractAsync(s, req);
            int result = await VehicleInteractAsync(s, v.vehicle, v.room, req);
            if (result != 0) await Send(s, id, new NpcInteractionRsp { Result = result, Req = req });
            return true;
        }
        return await VehicleRiders.RiderMessageAsync(s, id, body);
    }

    private async Task<int> VehicleInteractAsync(GameSession s, VehicleUnit unit, InstanceService.Room room, NpcInteractionReq req)
    {
        // A player who is already riding can only use that unit's exit interaction; anything else
        // gives 806. The success reply is sent before getting off or boarding.
        if (VehicleRiders.TryGetRider(s, out VehicleSeats.Rider rider))
        {
            if (!VehicleRiders.IsExit(rider, unit, req.InteractionId))
                return 806;
            await Send(s, 32700u, new NpcInteractionRsp { Result = 0, Req = req });
            await GetOffAsync(s, false);
            return 0;
        }
        int result = CanBoard(s, unit, room, req, out int seat);
        if (result != 0) return result;
        await Send(s, 32700u, new NpcInteractionRsp { Result = 0, Req = req });
        await VehicleRiders.BoardAsync(s, unit, seat, req.InteractionId);
        return 0;
    }

    private int CanBoard(GameSession s, VehicleUnit unit, InstanceService.Room room, NpcInteractionReq req, out int seat)
    {
        seat = -1;
        if (s.Role == null || s.Dead || s.SceneLoading || WarRoomOf(s)?.Room != room || unit.Removed || room.Closed)
            return 801;
        // VehicleSeats picks the seat. Side is checked through OwnSide with the vehicle's guild.
        // For GvgPermission, the player's guild tool role must equal the argument; other types
        // return null here.
        int result = VehicleRiders.SeatFor(s, unit, req,
            (p, v) => OwnSide(p, v.Camp, ((VehicleUnit)v).Guild),
            (type, arg) => type == GvgPermission ? (int)_guilds.ToolOfRole(s) == arg : null,
            out seat);
        // Even when a seat is found, a player who is operating or activating is refused with 806.
        return result != 0 || !_operators.ContainsKey(s) && !_activators.ContainsKey(s) ? result : 806;
    }

    /// <summary>
    /// Leaving and dying both get off with the interrupt flag set.
    /// </summary>
    private Task GetOffAsync(GameSession s, bool interrupt) => VehicleRiders.GetOffAsync(s, interrupt);
    private Task VehicleLeavingAsync(GameSession s) => GetOffAsync(s, true);
    private Task VehicleDiedAsync(GameSession s) => GetOffAsync(s, true);
    private Task VehicleRiderSeenAsync(GameSession viewer, GameSession subject) => VehicleRiders.RiderSeenAsync(viewer, subject);
    public Task VehicleMovedAsync(GameSession s, WalkReq walk) => VehicleRiders.MovedAsync(s, walk);

    private bool SeatSkill(GameSession s, int skill) => VehicleRiders.SeatSkill(s, skill);
    #endregion
}
