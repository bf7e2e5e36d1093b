/*
 * Runs the Siege side of territory wars. It admits roles into a battle instance for each region
 * and spawns that battle's crystal, objects, vehicles and bags. It checks bag interactions, hit
 * rules and skill lines, and records damage and healing into the saved run state. Run records in
 * state.SiegeRuns and live battles in _siegeBattles share the SiegeKey key, so a record outlives a
 * closed room and a new room can be built for it. Entry, damage and heal recording each take the
 * gate and stage state first, then release them in a finally block. A session points to its battle
 * through SiegeBattle, which entry sets and leaving clears.
 */
using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService
{
    // Push Siege state changes to connected roles; a role is also refreshed when its guild changes.
    private async Task PublishSiegeIfChangedAsync()
    {
        var window = SiegeWindow();
        // Owners are sorted by key so dictionary order cannot change the fingerprint; owners {2:5,
        // 1:7} always give "1=7,2=5".
        var owners = string.Join(',', state.Owners.OrderBy(x => x.Key).Select(x => $"{x.Key}={x.Value}"));
        var guilds = string.Join(',', new[] { 1001, 1101, 1102, 1103 }.Select(id => $"{id}={SiegeGuilds(id)}"));
        // Only runs of the current window count, and each includes its settled flag and time, so
        // settling a run changes the fingerprint.
        var runs = string.Join(',', state.SiegeRuns.Values.Where(r => r.Start == window?.Start).OrderBy(r => r.City).Select(r => $"{r.City}={r.Settled}:{r.SettledAt}"));
        var realm = $"{window?.Start}:{window?.End}:{SiegeActivityState(window)}:{owners}:{guilds}:{runs}";
        // The new fingerprint is stored before any delivery, so the next call compares against it
        // whatever happens below.
        var stateChanged = realm != _siegePublishedState;
        _siegePublishedState = realm;
        await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role is not null && s.TerritoryWars is not null),
            async s =>
            {
                var guild = s.Guild?.GuildId ?? 0;
                // The per-session holder starts at long.MinValue, so a session seen for the first
                // time never matches its guild, even 0, and is refreshed once.
                var published = _siegePublishedGuild.GetValue(s, _ => new(long.MinValue));
                // When nothing changed, only roles whose guild differs from the last one delivered
                // to them are refreshed.
                if (!stateChanged && published.Value == guild)
                    return;
                try
                {
                    await SyncSiegeAsync(s, s.TerritoryWars!);
                    await Send(s, SiegeBaseQuery, new Romsg.GetSiegeBaseInfoRsp { SiegeBaseInfo = SiegeBase(s) });
                    // The guild is recorded only after both sends succeed, so a role whose sends
                    // failed still differs here on a later call while its guild is unchanged.
                    published.Value = guild;
                }
                catch (Exception ex) when (ex is IOException or ObjectDisposedException or System.Net.Sockets.SocketException)
                {
                    _log.LogDebug(ex, "Siege panel delivery deferred for disconnected role {Role}", s.Role?.Id);
                }
            });
    }

    // Place each camp bag three metres in front of its authored grid point, facing back toward it.
    private async Task SiegeSpawnBagsAsync(SiegeRun battle)
    {
        // A battle gets one batch of bags: once any bag is recorded, later spawn passes return
        // here.
        if (battle.Room.Closed || battle.Bags.Count > 0 || _maps.Map(SiegeScene) is not { } map)
            return;
        foreach (var (npcId, gridPoint) in SiegeBagNpcs)
        {
            // A missing grid point or NPC config skips only that bag.
            if (!map.Points.TryGetValue(gridPoint, out var point)
                || Data.Config.NPCConfig.Get(_data, npcId) is not { } config)
                continue;
            // With Face 90 the radians are π/2, so sin is 1 and cos is 0: the bag sits 3 further
            // along X, unchanged on Z, facing 270.
            var radians = point.Face * MathF.PI / 180;
            var grounded = map.Grounded(new LansaNix.Server.Maps.MapPoint(
                point.X + 3 * MathF.Sin(radians), point.Y, point.Z + 3 * MathF.Cos(radians), point.Face + 180));
            var unit = new SiegeBagUnit
            {
                Uid = SiegeBagUidBase | Interlocked.Increment(ref _siegeBagSerial),
                SceneEntry = battle.Room.SceneEntry, InstanceId = battle.Room.Id,
                X = grounded.X, Y = grounded.Y, Z = grounded.Z, Face = grounded.Face,
                NpcId = npcId, Camp = config.Camp, Template = _monsters.MachineTemplate(npcId),
            };
            // A failed add stops the loop; bags already placed stay recorded, so the guard above
            // blocks another attempt.
            if (!await _instances.AddPropAsync(battle.Room, unit))
                return;
            battle.Bags[unit.Uid] = unit;
        }
    }

    /// <summary>
    /// Returns false for other message ids and for uids outside the bag range, so other handlers
    /// can take them; true means it answered here.
    /// </summary>
    public async Task<bool> SiegeBagSharedAsync(GameSession s, uint id, ReadOnlyMemory<byte> body)
    {
        if (id != 32700)
            return false;
        var request = Romsg.NpcInteractionReq.Parser.ParseFrom(body.Span);
        if ((request.NpcUid & SiegeBagUidMask) != SiegeBagUidBase)
            return false;
        // No battle on the session, or a uid not in this battle's bags, gives NpcMissing.
        var result = s.SiegeBattle is { } battle
            && battle.Bags.TryGetValue(request.NpcUid, out var bag)
            ? SiegeBagInteraction(s, battle, bag, request) : ErrorCodes.NpcMissing;
        // The response echoes the request and is sent for every bag uid, including the
        // NpcMissing case.
        await Send(s, id, new Romsg.NpcInteractionRsp { Result = result, Req = request });
        return true;
    }

    /// <summary>
    /// Checks run in a fixed order: session and battle state give NpcMissing, config problems give
    /// NpcParameter, range gives NpcTooFar, and failed conditions give NpcParameter; 0 is success.
    /// </summary>
    private int SiegeBagInteraction(GameSession s, SiegeRun battle, SiegeBagUnit bag, Romsg.NpcInteractionReq req)
    {
        if (s.Role is null || s.Dead || s.SceneLoading || bag.Removed || battle.Room.Closed || s.InstanceId != battle.Room.Id
            || !SiegeActive(battle) || !SiegeMember(s, battle))
            return ErrorCodes.NpcMissing;
        if (Data.Config.NPCConfig.Get(_data, bag.NpcId) is not { } npc || !npc.InteractId.Contains(req.InteractionId)
            || Data.Config.NPCInteractConfig.Get(_data, req.InteractionId) is not { } interaction)
            return ErrorCodes.NpcParameter;
        // Allowed reach is the configured distance with a floor of 3, plus 1: InteractDistance 2
        // allows 4, InteractDistance 6 allows 7.
        if (MonsterService.Distance(s.Position.X, s.Position.Z, bag.X, bag.Z)
            > Math.Max(npc.InteractDistance, 3) + 1)
            return ErrorCodes.NpcTooFar;
        // Both the interaction's Condition and its NPCCondition must pass.
        return SiegeBagCondition(s, bag, interaction.Condition) && SiegeBagCondition(s, bag, interaction.NPCCondition)
            ? 0
            : ErrorCodes.NpcParameter;
    }

    // A condition with a SubConditionList is the AND over every sub-condition; the head condition
    // is then not itself an operand. Each sub-condition keeps its own inverse bit.
    private bool SiegeBagCondition(GameSession s, SiegeBagUnit bag, long conditionId)
    {
        // An id of 0 means no condition and passes.
        if (conditionId == 0)
            return true;
        // An id not found in the table fails.
        if (Data.Config.LCConditionList.Get(_data, conditionId) is not { } condition)
            return false;
        if (condition.SubConditionList is not { ValueKind: System.Text.Json.JsonValueKind.Array } subs)
            return SiegeBagSubCondition(s, bag, condition);
        // Sub-conditions are rebuilt from their JSON elements; an empty array passes, since All
        // over nothing is true.
        return subs.EnumerateArray().All(sub => SiegeBagSubCondition(s, bag,
            new Data.Config.LCConditionList(sub)));
    }

    private bool SiegeBagSubCondition(GameSession s, SiegeBagUnit bag, Data.Config.LCConditionList sub)
    {
        // Data needs at least a kind and one argument; shorter data fails even when inverted.
        if (sub.Data is not { Length: >= 2 } arguments)
            return false;
        // The first entry selects the check and the second is its argument; an unknown kind gives
        // null.
        var value = arguments[0] switch
        {
            CheckHaveBuff => (bool?)_buffs.HasBuffPiles(s, (int)arguments[1], 1),
            CheckCamp => bag.Camp == CampOf(s),
            GvgPermission => (int)_guilds.ToolOfRole(s) == arguments[1],
            _ => null,
        };
        // Inverse flips a known result, so true with Inverse true gives false, while an unknown
        // kind always fails.
        return value is { } result ? result != sub.Inverse : false;
    }

    /// <summary>
    /// Start comes first, then city: city 3 starting at 5000 gives "5000:3".
    /// </summary>
    private static string SiegeKey(int city, long start) => $"{start}:{city}";

    /// <summary>
    /// Start is inclusive and End exclusive, and a settled run is never active.
    /// </summary>
    private bool SiegeActive(SiegeRun battle) => !battle.State.Settled && _clock.Now >= battle.State.Start && _clock.Now < battle.State.End;

    /// <summary>
    /// Membership needs every part: in this room, loaded, an active member, and a recorded
    /// participant whose guild is still the role's own, non-zero, and one of the two sides.
    /// </summary>
    private bool SiegeMember(GameSession s, SiegeRun battle) => s.Role is not null
        && s.InstanceId == battle.Room.Id && !s.SceneLoading
        && battle.Room.ActiveMembers.Any(m => ReferenceEquals(m.Session, s))
        && battle.State.Players.TryGetValue(s.Role.Id, out var participant)
        && OwnId(s) == participant.Guild && participant.Guild > 0
        && (participant.Guild == battle.State.Attack || participant.Guild == battle.State.Defense);

    /// <summary>
    /// Returns false only when the scene is not Siege; on every true return a 30400 response has
    /// been sent.
    /// </summary>
    public async Task<bool> SiegeEnterAsync(GameSession s, Romsg.EnterDungeonReq req)
    {
        if (req.SceneEntry != SiegeScene)
            return false;
        using var reservation = await EnterGateAsync("territory/siege entry", s, null, false);
        using var stagedTerritoryState = StageState();
        try
        {
            // State is reconciled under the gate before the window and guild pairs are read.
            await ReconcileLockedAsync();
            if (SiegeWindow() is not { } occurrence || !occurrence.Contains(_clock.Now))
            {
                await Send(s, 30400, new Romsg.EnterDungeonRsp { Result = ErrorCodes.TerritoryWarClosed });
                return true;
            }
            if (s.Role is null || s.Progress is null || s.Dead || s.SceneLoading || s.InstanceId != 0)
            {
                await Send(s, 30400, new Romsg.EnterDungeonRsp { Result = ErrorCodes.Parameter });
                return true;
            }
            if (!_functions.IsOpen(s, 67))
            {
                await Send(s, 30400, new Romsg.EnterDungeonRsp { Result = ErrorCodes.FeatureUnavailable });
                return true;
            }
            // Only the attacking or defending guild of a region may enter; a role without a guild fails.
            var guild = Own(s)?.Id ?? 0;
            // Roles without a guild are rejected with TerritoryGuild.
            if (guild == 0)
            {
                await Send(s, 30400, new Romsg.EnterDungeonRsp { Result = ErrorCodes.TerritoryGuild });
                return true;
            }
            // Sides are the configured regions where the guild is attacker or defender, sorted
            // ascending.
            var sides = _data.Table("SiegeConfig").Values
                .Select(r => (int)Data.GameData.Int(r, "_iID"))
                .Where(id => { var pair = SiegeGuilds(id); return guild == pair.Attack || guild == pair.Defense; }).Order().ToArray();
            var requestedRegion = req.InitData?.SiegeInitData?.CityId ?? 0;
            // Without a requested region, the first region where the guild is a side is used.
            var region = requestedRegion == 0 ? sides.FirstOrDefault() : requestedRegion;
            if (!sides.Contains(region))
            {
                await Send(s, 30400, new Romsg.EnterDungeonRsp { Result = ErrorCodes.TerritoryNotQualified });
                return true;
            }
            var key = SiegeKey(region, occurrence.Start);
            // The first entry in a window creates the run record, fixing its sides, statistics id
            // and both guild snapshots, and saves it at once.
            if (!state.SiegeRuns.TryGetValue(key, out var record))
            {
                var pair = SiegeGuilds(region);
                if (pair.Attack == 0 || pair.Defense == 0)
                {
                    // Never admit an incomplete side pair.
                    await Send(s, 30400, new Romsg.EnterDungeonRsp { Result = ErrorCodes.TerritoryNotQualified });
                    return true;
                }
                else
                {
                    record = new()
                    {
                        City = region, Start = occurrence.Start, End = occurrence.End, Attack = pair.Attack, Defense = pair.Defense,
                        StatisticsId = await AllocateStatisticsIdAsync(),
                        AttackSnapshot = Google.Protobuf.MessageExtensions.ToByteArray(SiegeSnapshot(_guildStore.Get(pair.Attack))),
                        DefenseSnapshot = Google.Protobuf.MessageExtensions.ToByteArray(SiegeSnapshot(_guildStore.Get(pair.Defense))),
                    };
                    state.SiegeRuns[key] = record;
                    await SaveAsync(state, "state");
                }
            }
            // Sides come from the record, not the live pair, and a role recorded under one guild
            // cannot enter again under another.
            if (record.Settled || (guild != record.Attack && guild != record.Defense)
                || (record.Players.TryGetValue(s.Role.Id, out var current) && current.Guild != guild))
            {
                await Send(s, 30400, new Romsg.EnterDungeonRsp { Result = ErrorCodes.TerritoryNotQualified });
                return true;
            }
            // A new room is created with this session when none exists or the old one closed; only
            // an existing room is checked against the role limit.
            if (!_siegeBattles.TryGetValue(key, out var battle) || battle.Room.Closed)
                _siegeBattles[key] = battle = new(this, key, _instances.Create(SiegeScene, [s]));
            else if (_data.Row("DungeonConfig", SiegeScene) is { } dungeon
                && Data.GameData.Int(dungeon, "_iRoleCntLimit") is var limit && limit > 0 && battle.Room.ActiveMembers.Count >= limit)
            {
                await Send(s, 30400, new Romsg.EnterDungeonRsp { Result = ErrorCodes.Parameter });
                return true;
            }
            else if (!_instances.AddParticipant(battle.Room, s, false))
            {
                await Send(s, 30400, new Romsg.EnterDungeonRsp { Result = ErrorCodes.Parameter });
                return true;
            }
            // TryAdd keeps an existing participant entry and its stats on re-entry; added says
            // whether this call created it.
            var added = record.Players.TryAdd(s.Role.Id, new()
            {
                Id = s.Role.Id, Guild = guild, Name = s.Role.Name, Job = s.Progress.Career,
                Level = s.Progress.Level, Joined = _clock.Now,
            });
            await SaveAsync(state, "state");
            // The success response goes out before the scene entry, so entry failure is handled
            // after it.
            await Send(s, 30400, new Romsg.EnterDungeonRsp());
            // EventFaction is 1 for the attacking guild and 2 for the defending one.
            s.EventFaction = guild == record.Attack ? 1 : 2;
            try
            {
                if (!await _instances.EnterAsync(battle.Room, s, 0))
                {
                    s.EventFaction = 0;
                    // Only an entry created by this call is removed on failure.
                    if (added)
                    {
                        record.Players.Remove(s.Role.Id);
                        await SaveAsync(state, "state");
                    }
                    return true;
                }
            }
            catch
            {
                s.EventFaction = 0;
                throw;
            }
            // The battle is linked only after a successful entry, then the stage is advanced and
            // missing units spawned.
            s.SiegeBattle = battle;
            await SiegeAdvanceStageAsync(battle);
            await SiegeSpawnAsync(battle);
            return true;
        }
        finally { stagedTerritoryState.Dispose(); _gate.Release(); reservation?.Dispose(); }
    }

    private async Task SiegeSpawnAsync(SiegeRun battle)
    {
        // The Spawning flag keeps overlapping calls from spawning the same set twice while awaits
        // are pending.
        if (battle.Spawning || battle.Room.Closed || battle.State.Settled)
            return;
        battle.Spawning = true;
        try
        {
            await SiegeSpawnCrystalAsync(battle);
            var spawned = await SiegeSpawnObjectsAsync(battle);
            await SiegeSpawnVehiclesAsync(battle);
            await SiegeSpawnBagsAsync(battle);
            await SiegeGateRulesAsync(battle);
            await SiegePublishObjectsAsync(battle);
            // The base info is broadcast only when the object step reports a spawn.
            if (spawned)
                await SiegeBroadcastBaseAsync(battle);
        }
        finally { battle.Spawning = false; }
    }

    // The Siege crystal spawns at scene point 44 and keeps its recorded HP across respawns.
    private async Task SiegeSpawnCrystalAsync(SiegeRun battle)
    {
        // A living crystal is never replaced.
        if (battle.Crystal is { Dead: false })
            return;
        // A missing map, point or spawn is a configuration error and throws instead of skipping.
        if (_maps.Map(SiegeScene) is not { } map
            || !map.Points.TryGetValue(SiegeCrystalPoint, out var authoredPoint))
            throw new InvalidOperationException($"Siege crystal point {SiegeCrystalPoint} is absent from scene {SiegeScene}");
        if (await _instances.SpawnAsync(battle.Room, SiegeCrystal, map.Grounded(authoredPoint), 10000, 10000, null, true) is not { } crystal)
            throw new InvalidOperationException($"Configured Siege crystal {SiegeCrystal} could not spawn");
        // CrystalHp of 0 means nothing is recorded; otherwise HP is clamped, so a fresh 10000 with
        // 4200 recorded becomes 4200.
        if (battle.State.CrystalHp > 0)
            crystal.Hp = Math.Min(crystal.Hp, battle.State.CrystalHp);
        SiegeHoldsDamage(crystal);
        // Writing back means the first spawn records full HP for later respawns.
        battle.State.CrystalHp = crystal.Hp;
        battle.Crystal = crystal;
        // The crystal is also tracked as the scene object at its point.
        battle.Objects[SiegeCrystalPoint] = crystal;
        await SaveAsync(state, "state");
    }

    /// <summary>
    /// Builds a full base snapshot for the battle, with stage and map times converted from seconds
    /// to milliseconds.
    /// </summary>
    private Romsg.DungeonBaseInfoNotify SiegeBaseInfo(SiegeRun battle)
    {
        var run = battle.State;
        var notify = new Romsg.DungeonBaseInfoNotify
        {
            DungeonEntry = SiegeScene, DungeonId = battle.Room.Id, Stage = run.Stage, Level = 99,
            InitData = new Romsg.DungeonInitData
            {
                SiegeInitData = new Romsg.SiegeInitData
                {
                    CityId = run.City,
                    AttackGuildData = new Romsg.SiegeGuildDungeonData { GuildId = run.Attack },
                    DefenseGuildData = new Romsg.SiegeGuildDungeonData { GuildId = run.Defense },
                },
                PlaybookId = _clock.PlayBook,
            },
            StageModuleData = new Romsg.DungeonStageModuleData
            {
                MapState = run.Settled ? 3 : 2, Stage = run.Stage,
                StageStartTime = SiegeStageStart(run) * MsPerSecond, StageEndTime = SiegeStageEnd(run) * MsPerSecond,
                MapStateStartTime = run.Start * MsPerSecond, MapStateEndTime = run.End * MsPerSecond,
            },
            ChangeType = Romsg.DungeonBaseInfoNotify.Types.eChangeType.All,
        };
        // Variables and NPC refresh data are added after the fixed fields.
        notify.Vars.Add(SiegeVars(battle));
        notify.NpcRefreshModuleData = SiegeRefreshData(run);
        return notify;
    }

    /// <summary>
    /// Faction is reset only for a session that was in a battle, so other event factions are left
    /// alone.
    /// </summary>
    private async Task SiegeLeavingAsync(GameSession s)
    {
        if (s.SiegeBattle is not null)
            s.EventFaction = 0;
        s.SiegeBattle = null;
    }

    private bool SiegeHostile(GameSession a, GameSession b)
    {
        // Two roles are hostile only in the same active battle, both as members and in different
        // guilds.
        if (a.SiegeBattle is not { } battle || !ReferenceEquals(b.SiegeBattle, battle) || !SiegeActive(battle)
            || !SiegeMember(a, battle) || !SiegeMember(b, battle))
            return false;
        return OwnId(a) != OwnId(b);
    }

    /// <summary>
    /// Machines follow their camp rules, the crystal can be hit only by attacking members in stage
    /// 3, and other units are hittable unless they are Siege objects that their own rule rejects.
    /// </summary>
    private bool SiegeCanHit(GameSession s, LansaNix.Server.Maps.MonsterUnit m, SiegeRun battle) =>
        MachineCamp(m) is { } camp ? MachineHittable(s, battle, camp)
        : ReferenceEquals(m, battle.Crystal) ? SiegeActive(battle) && SiegeMember(s, battle) && OwnId(s) == battle.State.Attack && battle.State.Stage == 3
        : SiegeObjectPoint(battle, m) is not { } point || SiegeObjectHittable(s, battle, m);

    /// <summary>
    /// Outside a Siege battle nothing is blocked; inside, walls always block, and an unwalkable
    /// line blocks unless the crystal exception allows it.
    /// </summary>
    private bool SiegeSkillLineBlocked(GameSession s, LansaNix.Server.Maps.MonsterUnit? m, Romsg.Vec3 origin, Romsg.Vec3 target)
    {
        if (s.SiegeBattle is not { } battle || battle.Room.Closed || s.SceneEntry != SiegeScene
            || _maps.Map(SiegeScene) is not { } map)
            return false;
        if (SiegeWallCrossed(battle.State, map, origin, target, true))
            return true;
        return map.Nav is { } nav && !nav.CanWalk(origin.X, origin.Y, origin.Z, target.X, target.Z)
            && (m is null || !SiegeCrystalBlockedEndpointAllowed(s, m, origin, target));
    }

    // An attacker aiming at the crystal may end on an unwalkable cell, provided the first blocked
    // sample lies in the crystal's cell within one diagonal of it and the walk up to there is clear.
    private bool SiegeCrystalBlockedEndpointAllowed(GameSession s, LansaNix.Server.Maps.MonsterUnit m, Romsg.Vec3 origin, Romsg.Vec3 target)
    {
        // The exception needs an active attacking member, a target exactly on the crystal's
        // position, and a walkable origin.
        if (s.SiegeBattle is not { } battle || !ReferenceEquals(m, battle.Crystal)
            || !SiegeActive(battle) || !SiegeMember(s, battle)
            || Own(s)?.Id != battle.State.Attack || m.InstanceId != battle.Room.Id
            || m.WorldScene != s.WorldScene || target.X != m.Pos.X || target.Y != m.Pos.Y || target.Z != m.Pos.Z
            || _maps.Map(SiegeScene)?.Nav is not { } nav || !nav.IsWalkable(origin.X, origin.Y, origin.Z))
            return false;

        var dx = target.X - origin.X;
        var dz = target.Z - origin.Z;
        var distance = MathF.Sqrt(dx * dx + dz * dz);
        if (distance <= 0)
            return false;
        // The line is sampled every 0.25 units: a distance of 1.0 gives samples at fractions 0.25,
        // 0.5, 0.75 and 1.0.
        var segments = (int)MathF.Ceiling(distance / 0.25f);
        var lastX = origin.X;
        var lastZ = origin.Z;
        for (var segment = 1; segment <= segments; ++segment)
        {
            var fraction = segment / (float)segments;
            var x = origin.X + dx * fraction;
            var z = origin.Z + dz * fraction;
            // The last walkable sample is kept for the final walk check.
            if (nav.IsWalkable(x, origin.Y, z))
            {
                lastX = x;
                lastZ = z;
                continue;
            }

            // Only the first blocked sample decides: with distance 2 and a block at fraction 0.5,
            // 1 unit remains, within √2, so it passes if the cells match and the walk to the last
            // clear sample holds.
            return MathF.Floor(x) == MathF.Floor(m.Pos.X)
                && MathF.Floor(z) == MathF.Floor(m.Pos.Z)
                && distance * (1 - fraction) <= MathF.Sqrt(2)
                && nav.CanWalk(origin.X, origin.Y, origin.Z, lastX, lastZ);
        }
        // With no blocked sample along the line, the exception does not apply.
        return false;
    }
    private async Task SiegeDamageRecordedAsync(GameSession s, LansaNix.Server.Maps.MonsterUnit m, long amount)
    {
        // A cheap check before the gate skips irrelevant hits; it is repeated inside because the
        // session or battle may change while waiting.
        if (s.SiegeBattle is not { } battle || !SiegeActive(battle) || !SiegeMember(s, battle) || m.InstanceId != battle.Room.Id
            || s.Role is null)
            return;
        using var reservation = await EnterGateAsync("territory/siege damage", s, null, false);
        using var stagedTerritoryState = StageState();
        try
        {
            if (!ReferenceEquals(s.SiegeBattle, battle) || !SiegeActive(battle) || !SiegeMember(s, battle))
                return;
            var participant = battle.State.Players[s.Role.Id];
            // Negative amounts add nothing.
            participant.Damage += Math.Max(0, amount);
            if (SiegeObjectPoint(battle, m) is { } point)
            {
                // Attackers hitting non-machine objects gain city damage; defenders hitting camp-1
                // objects gain defense value.
                if (MachineCamp(m) is null && participant.Guild == battle.State.Attack)
                    participant.CityDamage += Math.Max(0, amount);
                else if (MachineCamp(m) is null && participant.Guild == battle.State.Defense
                    && Data.Config.NPCConfig.Get(_data, m.Template.NpcId) is { Camp: 1 })
                    participant.DefenseValue += Math.Max(0, amount);
                // Object HP is saved by point, but a point already destroyed keeps its record.
                if (ReferenceEquals(m, battle.Crystal))
                    battle.State.CrystalHp = m.Hp;
                else if (!battle.State.Destroyed.Contains(point))
                    battle.State.ObjectHp[point] = m.Hp;
            }
            await SaveAsync(state, "state");
        }
        finally { stagedTerritoryState.Dispose(); _gate.Release(); reservation?.Dispose(); }
    }
    /// <summary>
    /// Adds healing to the caller's participant under the gate, with the same checks before and
    /// after waiting as damage recording.
    /// </summary>
    private async Task SiegeHealRecordedAsync(GameSession s, long amount)
    {
        if (s.SiegeBattle is not { } battle || !SiegeActive(battle) || !SiegeMember(s, battle) || s.Role is null)
            return;
        using var reservation = await EnterGateAsync("territory/siege heal", s, null, false);
        using var stagedTerritoryState = StageState();
        try
        {
            if (!ReferenceEquals(s.SiegeBattle, battle) || !SiegeActive(battle) || !SiegeMember(s, battle))
                return;
            battle.State.Players[s.Role.Id].Healed += Math.Max(0, amount);
            await SaveAsync(state, "state");
        }
        finally { stagedTerritoryState.Dispose(); _gate.Release(); reservation?.Dispose(); }
    }
}
