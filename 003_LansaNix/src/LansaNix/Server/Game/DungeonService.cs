/*
 * Works out which party bonds a dungeon boss grants from config conditions, and turns them into
 * team info, room-sourced buffs and a per-hit damage adjustment. It also drives scripted scene
 * pieces: cannon seating and firing, crafts flown leg by leg on the game loop, and companions
 * placed at scenario points and taken off when they fall. The methods share the per-run Attempt:
 * its Plan (boss, scene entry, duration), Room id, Loaded set, Riders, Companions and
 * FallenCompanions. Buffs granted here carry the room id as their source. That is how later
 * refreshes and clears find them again without touching buffs from elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

/// <summary>The party's dungeons, every difficulty.</summary>
public sealed partial class DungeonService
{
    public const uint Sync = 5062;
    public const uint Enter = 30400;
    public const uint BaseInfo = 30401;
    public const uint Leave = 30402;
    public const uint Result = 30403;
    public const uint Event = 30404;
    public const uint Confirm = 30406;

    public const uint ClientEvent = 30106;

    public const uint CreateResult = 30107;

    public const uint EnterSceneResult = 30108;

    public const uint Reset = 30124;

    public const uint ReadyQueue = 42033;

    public const uint TeamInfo = 30441;

    public const uint ConfirmReminder = 42047;

    public const uint ConfirmReminderNotify = 42046;
    public const uint AwardNotify = 82584;
    public const uint ClaimFirstPass = 82587;

    public const uint SetJobPosition = 82590;
    public const uint SetGuide = 82592;
    public const uint ReviveInfo = 30112;

    public const uint PlotSceneEvent = 84012;

    private readonly GameData _data;
    private readonly DungeonCatalog _catalog;
    private readonly RoleStore _roles;
    private readonly OwnerRegistry _owners;
    private readonly DungeonObligationStore _obligations;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly SeasonService _seasons;
    private readonly InstanceService _instances;
    private readonly TeamService _teams;
    private readonly WorldInteractionService _vehicles;
    private readonly SessionRegistry _sessions;
    private readonly RewardService _rewards;
    private readonly AuctionService _auctions;
    private readonly GuildStore _guilds;
    private readonly MonsterService _monsters;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private readonly SceneService _scenes;
    private readonly World _world;
    private readonly GameLoop _loop;
    private readonly TimeProvider _clock;
    private readonly ILogger<DungeonService> _log;
    private readonly AccountStore _accounts;
    private readonly AwardService _awards;
    private readonly ServerOptions _options;
    private readonly PraiseService _praise;
    private readonly TestingSwitches _testing;
    /// <summary>
    /// Serial behind companion uids, advanced with Interlocked so concurrent placements never draw
    /// the same value.
    /// </summary>
    private long _companionSerial;

    internal const int ContinueSeconds = 3;
    internal const string ValhallaPrefix = "valhalla:";
    private const int NoRevive = 2;
    private const int ResurrectionsVar = 140;
    internal const int FirstAwardNone = 0;
    internal const int FirstAwardComplete = 1;
    internal const int FirstAwardFinish = 2;
    internal const int GuideWayVar = 10021;
    public const uint RandomDungeon = 82591;
    private const uint SystemBroadcast = 1022;
    private const int SeekOpeningGapMs = 1500;
    private const int SeekWarnMs = 3000;
    private const int SeekPauseMs = 3000;
    internal const int PlaneExitSeconds = 5;
    private const int TrialTickMs = 500;
    private const int TrialGapMs = 6000;
    public const uint HallOfFame = 82583;
    public const uint MarkBlessings = 82588;
    public const uint ClaimHonor = 82589;
    public const uint ModuleButton = 30125;
    internal const string ServerInfoKey = "multi_dungeon_server";
    private const int StartBattleButton = 1;
    private const int FunctionButtonVar = 1001;
    private const int HonorFinished = 1;
    private const int HonorReceived = 2;
    private const long Day = 86400;
    private Romsg.DBMultiDungeonServerInfo _serverInfo;
    public const int RegionEnterDungeonAction = 613;
    private const int RideTickMs = 100;
    private const int RideStartDelayMs = 1500;
    private const int RideExitDelayMs = 2500;
    private const int RideAloneDelayMs = 2400;
    public const int StoryVar = 100020016;
    internal const long SceneActorUidBase = 140737488355328;
    private const float SceneActorReach = 12f;
    private long _sceneActorSerial;
    internal const long SlideStateData = 5400001;
    internal const long SlideSpeedData = 5400003;
    internal const long SlideCameraData = 5400005;
    private const int SlideBuffMs = 120000;
    private const int SlideLegSamples = 100;
    public const uint Statistics = 30110;
    public const uint StatisticsHistory = 30114;
    public const uint StatisticsModule = 30116;
    public const uint StatisticsCurrent = 30117;
    public const uint PlayerStatistics = 30123;
    public const uint TaskScore = 30126;
    public const uint QueryResult = 30128;
    public const uint ResultNotify = 30132;

    internal Func<GameSession, Romsg.EnterDungeonReq, Task<bool>>? GuildChallengeEnter { get; set; }

    internal Func<long, bool>? RecoverDeadOnLeave { get; set; }

    /// <summary>The dungeon job position the role plays: its chosen one when its job
    /// offers it, else the job's first.</summary>
    public static long PositionFor(GameData data, GameSession s)
    {
        // The job comes from Progress first, then Role, and is 0 when neither is loaded.
        var ids = PositionsFor(data, s.Progress?.Career ?? s.Role?.Career ?? 0);
        // The chosen position is kept only if the job offers it. For a job offering [3, 5], a
        // chosen 5 stays 5 and a chosen 9 becomes 3. A job with no positions yields 0.
        return ids.Contains(s.Dungeons?.JobPosition ?? 0) ? s.Dungeons!.JobPosition : ids.FirstOrDefault();
    }

    /// <summary>The dungeon job positions a job offers.</summary>
    private static long[] PositionsFor(GameData data, long job)
        => data.Row("JobConfig", job) is { } row
           && row.TryGetProperty("_iDungeonJobPositionID", out var ids) && ids.ValueKind == JsonValueKind.Array
            ? ids.EnumerateArray().Select(v => (long?)GameData.Number(v) ?? 0)
                 .Where(id => data.Row("DungeonJobPositionConfig", id) is not null).ToArray()
            : [];

    /// <summary>Which bonds this boss can grant a party — the ids an attempt checks.</summary>
    private long[] BondIds(JsonElement boss, GameSession subject, GameSession[] roster,
        Dictionary<long, bool>? cache = null)
    {
        // No role, or a boss without a _kBondsID array, means the boss grants nothing.
        if (subject.Role is null || !boss.TryGetProperty("_kBondsID", out var ids)
            || ids.ValueKind != JsonValueKind.Array) return [];
        var held = new List<long>();
        foreach (var id in ids.EnumerateArray())
        {
            // A non-numeric entry reads as bond id 0.
            var bond = (long)(GameData.Number(id) ?? 0);
            // The cache is shared across bosses for the same subject, so a bond already judged is
            // reused, whether it held or not.
            if (cache is not null && cache.TryGetValue(bond, out var seen))
            {
                if (seen) held.Add(bond);
                continue;
            }
            // Only a single, non-inverted sub-condition with exactly two data values is
            // understood. Anything else is skipped and left out of the cache, so it is read again
            // for the next boss.
            if (_data.Row("TenGameplayBondsConfig", bond) is not { } config
                || _data.Row("LC_ConditionList", GameData.Int(config, "_kUnlock")) is not { } unlock
                || !unlock.TryGetProperty("m_kSubConditionList", out var sub) || sub.ValueKind != JsonValueKind.Array
                || sub.GetArrayLength() is not 1 || sub[0] is not { ValueKind: JsonValueKind.Object } condition
                || condition.TryGetProperty("m_bInverse", out var inverse) && inverse.ValueKind == JsonValueKind.True
                || !condition.TryGetProperty("m_kData", out var data) || data.ValueKind != JsonValueKind.Array
                || data.GetArrayLength() is not 2) continue;
            // The condition names a kind; the configured value is the amount it needs.
            var guild = _guilds.ForRole(subject.Role.Id)?.Id ?? 0;
            // The second data value is the amount the condition needs; zero or less never grants.
            var count = (int)(GameData.Number(data[1]) ?? 0);
            // For kind 7003, at least count roster members must share the subject's guild, so a
            // guildless subject never qualifies. For kind 3036, the roster's distinct non-zero
            // TeamOf values must number at least count. Any other kind is false.
            var granted = count > 0 && (GameData.Number(data[0]) switch
            {
                7003 => guild != 0 && roster.Count(s => _guilds.ForRole(s.Role!.Id)?.Id == guild) >= count,
                3036 => roster.Select(TeamOf).Where(root => root != 0).Distinct().Count() >= count,
                _ => false,
            });
            // The answer is cached only once the condition has been fully read.
            cache?[bond] = granted;
            if (granted) held.Add(bond);
        }
        return held.ToArray();
    }

    /// <summary>
    /// Builds the subject's view of the team's dungeon state: its job position, its synced dungeon
    /// records and the bonds each boss grants it.
    /// </summary>
    private Romsg.TeamMultiDungeonInfo TeamDungeonInfo(GameSession subject, IReadOnlyList<long> members)
    {
        var info = new Romsg.TeamMultiDungeonInfo { JobPosition = PositionFor(_data, subject) };
        // Records are cloned, so the message does not share objects with the session's synced
        // copy.
        if (subject.Synced.GetValueOrDefault(Sync) is Romsg.DBMultiDungeonInfo server)
            info.DungeonInfo.Add(server.DungeonInfo.Values.Select(d => d.Clone()));
        // The party members who are online, counted toward each bond.
        var roster = _sessions.All()
            .Where(s => s.Role is not null && members.Contains(s.Role.Id)).ToArray();
        // Several bosses can name the same bond: ask once each.
        var qualifies = new Dictionary<long, bool>();
        // Each boss row is checked. Bosses whose bonds all fail are left out of PlayerBonds.
        foreach (var boss in _data.Table("TenGameplayBossConfig").Values)
        {
            var held = BondIds(boss, subject, roster, qualifies);
            if (held.Length is 0) continue;
            info.PlayerBonds.Add(new Romsg.TeamMultiDungeonBossPlayerBond
            {
                BossId = GameData.Int(boss, "_iBoss"),
                PlayerBond = { held },
            });
        }
        return info;
    }

    /// <summary>
    /// The buffs of every bond held, flattened and deduplicated; no cache is used, so conditions
    /// are read afresh each call.
    /// </summary>
    private IEnumerable<int> BondBuffs(JsonElement boss, GameSession subject, GameSession[] roster)
        => BondIds(boss, subject, roster).SelectMany(id =>
            _data.Row("TenGameplayBondsConfig", id) is { } config
            && config.TryGetProperty("_kBuff", out var buffs) && buffs.ValueKind == JsonValueKind.Array
                ? buffs.EnumerateArray().Select(b => (int)(GameData.Number(b) ?? 0)).ToArray()
                : [])
          .Distinct();

    /// <summary>
    /// Members counted toward a subject's bonds during an attempt.
    /// </summary>
    private GameSession[] BondRoster(Attempt attempt, GameSession subject)
    {
        // A session without a role counts as teamless.
        var team = subject.Role == null ? 0 : _teams.TeamOf(subject.Role.Id).TeamId;
        // A teamless subject counts alone. Otherwise it is the present, loaded members of its
        // team, which includes the subject only if it is present and loaded too.
        return team == 0
            ? [subject]
            : Present(attempt).Where(attempt.Loaded.Contains)
                .Where(s => _teams.TeamOf(s.Role!.Id).TeamId == team).ToArray();
    }

    /// <summary>Holds each loaded member's bond and blessing buffs in step with the room:
    /// drops what no longer applies and adds what is missing.</summary>
    private async Task RefreshBondsAsync(Attempt attempt)
    {
        // With no boss in the plan nothing is refreshed, blessing buffs included.
        if (attempt.Plan.Boss is not { } boss) return;
        var everyone = Present(attempt).Where(attempt.Loaded.Contains).ToArray();
        foreach (var member in everyone)
        {
            // Each member gets its own wanted set, because bonds are judged against that member's
            // guild and team.
            var wanted = BondBuffs(boss, member, BondRoster(attempt, member))
                         .Concat(BlessingBuffs(attempt)).ToHashSet();
            // Only buffs sourced from this room are dropped; the list is copied first so removals
            // do not change what is being walked.
            foreach (var held in member.Buffs.Where(b => b.SourceId == attempt.Room.Id
                                                         && !wanted.Contains(b.ConfigId)).ToArray())
                await _buffs.RemoveAsync(member, held);
            // Missing buffs are added for the plan's duration, with the room id as source so the
            // pass above and ClearBondsAsync can find them.
            foreach (var id in wanted)
                if (!member.Buffs.Any(b => b.SourceId == attempt.Room.Id && b.ConfigId == id))
                    await _buffs.AddAsync(member, id, attempt.Plan.DurationMs, attempt.Room.Id);
        }
    }

    /// <summary>Drops every buff this attempt gave the member.</summary>
    private Task ClearBondsAsync(GameSession s, Attempt attempt)
        => Task.WhenAll(s.Buffs.Where(b => b.SourceId == attempt.Room.Id).ToArray()
                           .Select(b => _buffs.RemoveAsync(s, b)));

    /// <summary>What this hit comes to once the member's bond buffs are counted, per ten
    /// thousand: added to damage dealt, taken off damage taken. Only between this party
    /// and its own boss.</summary>
    private long BondDamage(GameSession s, MonsterUnit monster, long damage, bool incoming)
    {
        // The damage is returned unchanged when it is not positive, when the member has no active
        // attempt or boss, or when the monster is in another instance or is not this plan's boss.
        if (damage <= 0 || Active(s) is not { } attempt
            || attempt.Plan.Boss is not { } boss || monster.InstanceId != attempt.Room.Id
            || monster.Template.NpcId != GameData.Int(boss, "_iBoss")) return damage;
        var roster = BondRoster(attempt, s);
        // Incoming hits read attribute 602 from the buffs' _kChangeAttri, outgoing hits read 601.
        long attribute = incoming ? 602 : 601;
        var percent = BondBuffs(boss, s, roster).Sum(id =>
            _data.Row("BuffConfig", id) is { } config
            ? GameData.Pairs(config, "_kChangeAttri").Where(p => p.Key == attribute).Sum(p => p.Value)
            : 0d);
        // Outgoing 1500 gives (10000 + 1500) / 10000 = 1.15; incoming 1500 gives 0.85. Incoming
        // above 10000 is floored at factor 0.
        var factor = Math.Max(0m, 10000m + (incoming ? -1 : 1) * (decimal)percent) / 10000m;
        // Rounds half away from zero and never returns below 1. Damage 5 at 0.9 is 4.5, which
        // rounds to 5; damage 200 at factor 0 becomes 1.
        return (long)Math.Clamp(decimal.Round(damage * factor, 0, MidpointRounding.AwayFromZero), 1m, long.MaxValue);
    }

    /// <summary>Seats a member on the cannon the current step asks for, when they use it
    /// through that step's interaction.</summary>
    private async Task BoardCannonAsync(Attempt a, GameSession s, SceneActorUnit actor, long interaction)
    {
        // Nothing happens unless the current step names a cannon, the interaction used is that
        // cannon's, and the attempt is still unsettled.
        if (Step(a) is not { Cannon: { } cannon } || cannon.Interaction != interaction || a.Settled) return;
        var rider = await _vehicles.SeatOnCannonAsync(s, actor.Uid, actor.NpcId, (int)interaction);
        // A zero rider means the seating did not happen, so nothing is recorded.
        if (rider != 0) a.Riders[s] = rider;
    }

    /// <summary>Whether what this member is firing is the one the scene has been waiting for.</summary>
    private bool FiresCannon(GameSession s, int skill)
    {
        // False unless the member is seated on a cannon and has an active attempt; then the skill
        // must be the step's fire skill.
        if (!_vehicles.IsOnCannon(s) || Active(s) is not { } a) return false;
        return Step(a) is { Cannon: { } cannon } && cannon.Fire == skill;
    }

    /// <summary>Carries a craft from leg to leg — travelling not teleporting, so what the
    /// players fired at it can bring it down.</summary>
    private async Task FlyAsync(Attempt a, MonsterUnit unit, IReadOnlyList<(float X, float H, float Z)> route)
    {
        // Keeps the craft out of battle logic while it still keeps the damage it takes.
        unit.StaysOutOfBattle = true;
        unit.KeepsDamage = true;
        await _world.ShowFromAfarAsync(unit);
        // Leg 1 runs from route[0] to route[1].
        await FlyLegAsync(a, unit, route, 1);
    }

    private async Task FlyLegAsync(Attempt a, MonsterUnit unit, IReadOnlyList<(float X, float H, float Z)> route, int leg)
    {
        // Template speed is in centimetres; dividing by 100 gives the units used for distance.
        var speed = unit.Template.SpeedCm / 100f;
        // The chain stops when the run ends, the room closes, the craft dies, the route is used
        // up, or speed is not positive. A route of fewer than two points never moves.
        if (a.Settled || a.Room.Closed || unit.Dead || leg >= route.Count || speed <= 0) return;
        var (fx, fh, fz) = route[leg - 1];
        var (tx, th, tz) = route[leg];
        var distance = MonsterService.Distance(fx, fz, tx, tz);
        var face = MonsterService.Angle(fx, fz, tx, tz);
        // Time in ms is distance / speed × 1000, at least 1. A distance of 30 at 600 cm (6 per
        // second) takes 5000 ms.
        var duration = (int)Math.Max(1, distance / speed * 1000);
        (unit.X, unit.Y, unit.Z, unit.Face) = (tx, th, tz, face);
        // The server already holds the leg's end point. The notice sends the start point with the
        // duration, so clients animate the travel.
        await _world.MoveUnitAsync(unit, new Romsg.MovementChangeNtf
        {
            Uid = unit.Uid,
            TransType = Romsg.MovementTransitionType.MoveTransNormal,
            MovementInfo = new Romsg.MovementInfo
            {
                Pos = new Romsg.Vec3 { X = fx, Y = fh, Z = fz },
                ServerTime = MonsterService.NowMs,
                MoveDuration = duration,
                Face = face,
                MoveType = Romsg.MovementType.MoveTypeWalk,
                MovementWalk = new Romsg.MovementWalk { Dir = face, Speed = speed, Acc = 0f, EndHeight = th },
            },
        });
        // The next leg waits out this one's duration and re-checks the stop conditions before
        // moving.
        _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(duration), () => FlyLegAsync(a, unit, route, leg + 1),
            "dungeon scripted flight");
    }

    /// <summary>Brings the companions standing at the scenario's points in step with the
    /// wanted list: those no longer wanted are taken off, the missing ones are placed.</summary>
    private async Task SyncCompanionsAsync(Attempt a, IReadOnlyList<ReconstructedDungeons.SceneActor> wanted)
    {
        // Companions are matched to specs by NPC id and point. Unmatched ones are removed from a
        // copy of the list, since removal edits it.
        foreach (var unit in a.Companions.Where(c => !wanted.Any(w => w.NpcId == c.NpcId && w.Point == c.Point)).ToArray())
        {
            a.Companions.Remove(unit);
            await _instances.RemovePropAsync(a.Room, unit);
        }
        foreach (var spec in wanted)
        {
            // Placement stops as soon as the run ends or the room closes; removals already done
            // stay done.
            if (a.Settled || a.Room.Closed) return;
            if (a.Companions.Any(c => c.NpcId == spec.NpcId && c.Point == spec.Point)) continue;
            // One that fell stays down.
            if (a.FallenCompanions.Contains((spec.NpcId, spec.Point))) continue;
            // A spec whose point the scene lacks, or whose NPC cannot be built, is skipped
            // quietly.
            if (_catalog.ScenePoint(a.Plan.SceneEntry, spec.Point) is not { } at) continue;
            if (CompanionUnit.Build(_data, _monsters, spec.NpcId) is not { } kit) continue;
            // The uid ORs a fixed high constant with the next serial. The unit's home is its spawn
            // spot, Dx/Dz offsets from the point.
            var unit = new CompanionUnit(kit, _world, _combat)
            {
                Uid = 1125899906842624L | Interlocked.Increment(ref _companionSerial),
                SceneEntry = a.Plan.SceneEntry,
                InstanceId = a.Room.Id,
                X = at.X + spec.Dx,
                Y = at.Y,
                Z = at.Z + spec.Dz,
                Face = at.Face,
                Point = spec.Point,
                // Where it holds.
                HomeX = at.X + spec.Dx,
                HomeZ = at.Z + spec.Dz,
                Credit = () => CompanionCredit(a),
                Fell = fallen => CompanionFellAsync(a, fallen),
            };
            // The unit is tracked only if the room accepted it.
            if (await _instances.AddPropAsync(a.Room, unit)) a.Companions.Add(unit);
        }
    }

    /// <summary>Whose blow a comrade's death is counted to: one of the party members present
    /// who have loaded the room and are not still loading a scene. Nobody is credited once
    /// the attempt is settled or the room closed.</summary>
    private static GameSession? CompanionCredit(Attempt a)
    {
        if (a.Settled || a.Room.Closed) return null;
        // Only loaded members who are not mid scene-load are candidates.
        return CompanionCreditAmong([.. Present(a).Where(s => a.Loaded.Contains(s) && !s.SceneLoading)]);
    }

    /// <summary>Whose blow a fallen comrade is credited to, out of those who stand in the
    /// room: the first alive, else the first of them — <c>null</c> for an empty room.</summary>
    internal static GameSession? CompanionCreditAmong(IReadOnlyList<GameSession> loaded)
    {
        // With [dead A, alive B] the credit goes to B; with [dead A, dead B] it goes to A.
        var creditee = loaded.FirstOrDefault(s => !s.Dead);
        if (creditee == null)
        {
            if (loaded.Count <= 0) return null;
            creditee = loaded[0];
        }
        return creditee;
    }

    /// <summary>The server side of a comrade going down: dropped from the party's
    /// companions and, once its body has lingered, taken off the floor.</summary>
    private Task CompanionFellAsync(Attempt a, CompanionUnit fallen)
    {
        // Dropping it here keeps later syncs from seeing it as present.
        a.Companions.Remove(fallen);
        // Recorded, so a later sync does not stand it back up.
        a.FallenCompanions.Add((fallen.NpcId, fallen.Point));
        // The body is taken off after the template's linger time, unless the room has closed or
        // the unit was already removed.
        _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(fallen.Template.BodyRemainMs), () =>
            a.Room.Closed || fallen.Removed ? Task.CompletedTask : _instances.RemovePropAsync(a.Room, fallen));
        // Returns at once; the removal runs later on the loop.
        return Task.CompletedTask;
    }

    /// <summary>The dungeon that carries on from this scene, else the scripted one.</summary>
    private long ContinuationOf(long scene)
    {
        // The first dungeon, in DungeonConfig.All order, with loading type 2 whose params list
        // this scene.
        var next = DungeonConfig.All(_data)
            .Where(d => d.SameDupLoadingType == 2 && d.SameDupLoadingTypeParam.Contains(scene))
            .Select(d => d.Id).FirstOrDefault();
        // An id of 0 means no config match, so the catalog's scripted continuation is used.
        return next == 0 ? _catalog.ScriptedContinuation(scene) : next;
    }

    /// <summary>
    /// True while the session is a key in _pending or a member of _rolling.
    /// </summary>
    internal bool Preparing(GameSession s) => _pending.ContainsKey(s) || _rolling.Contains(s);
}
