/*
 * Runs the Mock Battle activity from the world tick, from sign-up through the arena timeline to a
 * settled payout. During the Matching window, solo players and whole teams join a queue. Once per
 * Battling window, FormAsync splits the queue into two camps of at most 40 and creates an instance
 * room. Each second, AdvanceAsync moves every match through preparation (stage 0), the main fight
 * (stage 1) and the final stage (stage 2), and ArenaTickAsync spawns monsters, supplies and the
 * boss on the arena timeline. Combat hooks feed kills, damage, healing and casts into personal and
 * camp scores, and a camp reaching ScoreBar ends the match early. End freezes each payout, and
 * SettleAsync stores the payouts through RoleObligations before PayAsync applies each one under
 * the character lock.
 */
using System.Globalization;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// The sign-up queue, the match, its arena timeline, scoring and settlement, driven off the
/// world tick.
/// </summary>
public sealed partial class CasualBattleService : IGameTicker
{
    /// <summary>
    /// Timeline in seconds: 60 of preparation, 540 of main fight, and a final stage that runs until
    /// BattleSeconds, so 660 − 600 leaves 60 seconds. ExitSeconds is the delay between settlement
    /// and moving players out of the room.
    /// </summary>
    private const long PrepareSeconds = 60, MainSeconds = 540, BattleSeconds = 660, ExitSeconds = 30;
    /// <summary>
    /// Camp score at which a match ends early. AfterScoreAsync and PlayerKilledAsync both check it.
    /// </summary>
    private const long ScoreBar = 4500;
    /// <summary>
    /// BattleEventPointConfig row ids that Score reads for a kill's camp and personal points and
    /// for an assist.
    /// </summary>
    private const int KillCamp = 41006, KillPersonal = 41003, AssistPersonal = 41019;
    /// <summary>
    /// Dungeon variable ids carried in the board notify: the camp scores, and the time the fight
    /// starts.
    /// </summary>
    private const int CampScoreVar = 304, PrepareVar = 921;
    /// <summary>
    /// Seconds after the fight starts at which the outer supplies, the centre and the first boss
    /// appear.
    /// </summary>
    private const long OuterAt = 10, CentralAt = 130, BossAt = 250;
    private const int TagNormal = 16300001, TagBoss = 16300002, TagElite = 16300003;
    private const int Pharaoh = 16300006;
    private const int Supplies = 16300007;
    private const int LargeSupplies = 16300012;
    private const int HoldBuff = 16300001;
    private const int BattlefieldCategory = 16300101;
    /// <summary>
    /// Skill slot that holds the drawn battlefield skill.
    /// </summary>
    private const int BattlefieldSlot = 900;
    private const int SummonMadogear = 16305501;
    private const int Madogear = 16300008;
    /// <summary>
    /// BattleEventPointConfig row types that Rows filters on: defeat by tag, killing hit by NPC,
    /// boss damage, kill streak and spawn.
    /// </summary>
    private const int TypeDefeat = 107, TypeKillingHit = 148, TypeDamage = 156, TypeStreak = 114, TypeSpawn = 3001;
    /// <summary>
    /// Objective values written into QuestVar. The calls to ObjectiveAsync pass the same numbers as
    /// literals.
    /// </summary>
    private const int ObjectiveBoss = 1, ObjectiveEdge = 2, ObjectiveCenter = 3, ObjectiveWait = 4, ObjectiveCrush = 5, ObjectiveFinal = 6;
    private const int QuestVar = 10001;
    private const int StartChat = 5703, OuterChat = 5704, CentralChat = 5705, OuterSoonChat = 5706, CentralSoonChat = 5707,
        BossSoonChat = 5708, DeathmatchSoonChat = 5709, ClosingChat = 5710, SoonChat = 5711, BegunChat = 5712;
    private const uint SystemBroadcast = 1022;
    /// <summary>
    /// GameType that every scoring row must list. The same value is also returned as the result
    /// code for a refused revive and for a failed level or function check.
    /// </summary>
    private const int LeisureForty = 28;
    /// <summary>
    /// Death timer in seconds (DiedAsync uses 15 in the final stage), plus the delays after which
    /// monsters, supplies and the boss come back.
    /// </summary>
    private const long ReviveSeconds = 30, SoonSeconds = 10, MonsterRespawn = 30, SupplyRespawn = 60, BossRespawn = 120;
    /// <summary>
    /// Half-open uid range that SupplySharedAsync accepts; supply and Madogear uids both fall
    /// inside it.
    /// </summary>
    private const long SupplyUidBase = 9007199254740992L, SupplyUidEnd = 18014398509481984L;
    /// <summary>
    /// Spawn group ids, looked up in the map's DungeonGroups.
    /// </summary>
    private const int CentralGroup = 76, EdgeEliteGroup = 41, CentralEliteGroup = 79, EdgeHighGroup = 78,
        CentralHighGroup = 80, CentralBuffGroup = 131, BossGroup = 144;
    private const int SquadSize = 5;
    /// <summary>
    /// Ids of the battlefield-category skills, cached on the first pickup and kept for the life of
    /// the service.
    /// </summary>
    private int[]? _battlefieldSkills;

    public const uint Sync = 5070;
    public const uint ResultNotify = 30132;
    public const uint SetFlag = 30442, FlagNotify = 30443, Rally = 30444, RallyNotify = 30445,
        RallyReply = 30446, RallyReplyNotify = 30447, Follow = 30448, FollowNotify = 30449,
        SwapPosition = 30450, Transfer = 30451;
    /// <summary>
    /// A sign-up request must carry this id. It is also the DailyActivityConfig row that holds the
    /// required level.
    /// </summary>
    public const int ActivityId = 3304;
    public const int Function = 5903;
    public const int Scene = 2220104;
    /// <summary>
    /// Activity clock schedule id whose segments give the Matching and Battling windows.
    /// </summary>
    public const int TimeLimit = 1084;

    private static readonly int[] EdgeGroups = [24, 44, 55, 65];
    private static readonly int[] EdgeBuffGroups = [103, 109, 117, 123];
    /// <summary>
    /// SpawnMonsterAsync picks one of these by the spawn point's id, so a given point always spawns
    /// the same kind.
    /// </summary>
    private static readonly int[] NormalMonsters = [16300001, 16300002, 16300003, 16300004];
    private static readonly int[] EliteMonsters = [16300009, 16300010, 16300011];
    /// <summary>
    /// Map point keys of the camp start points: camp 1 reads index 0 and camp 2 reads index 1.
    /// </summary>
    private static readonly long[] CampPoints = [23, 34];

    /// <summary>A summoned Madogear: a seated vehicle the match owns.</summary>
    internal sealed class MadogearUnit : SeatedVehicle
    {
        /// <summary>
        /// The seated entity with the health properties added.
        /// </summary>
        public override Romsg.EntityBase Entity()
        {
            var b = SeatedEntity();
            AddHealth(b, this);
            return b;
        }
    }

    /// <summary>An immovable supply point unit.</summary>
    private sealed class SupplyUnit : WorldUnit
    {
        public required int NpcId { get; init; }
        public required int Group { get; init; }
        public required SpawnPoint Point { get; init; }
        public MonsterTemplate? Template { get; init; }
        public bool Taken { get; set; }

        /// <summary>
        /// A still entity at the supply's position with movement type none.
        /// </summary>
        public override Romsg.EntityBase Entity()
        {
            Romsg.EntityBase b = new()
            {
                Uuid = (ulong)Uid, EntityTemplateID = (ulong)NpcId, EntityType = 1, Face = Face,
                State = Romsg.EntityState.Alive, NotifyType = Romsg.EntityBase.Types.NotifyType.All,
                MovementInfo = new Romsg.MovementInfo { Pos = new Romsg.Vec3 { X = X, Y = Y, Z = Z },
                    Face = Face, ServerTime = MonsterService.NowMs, MoveType = Romsg.MovementType.MoveTypeNone },
            };
            // Without a template, the entity carries no HP or level properties.
            if (Template is { } t)
            {
                foreach (var (idx, value) in (ReadOnlySpan<(long, long)>)[
                    (101, t.MaxHp), (2000, t.MaxHp), (2002, t.Level)])
                {
                    b.Property.Add(new Romsg.AoIProperty { Idx = idx, Data = value, BaseData = value });
                }
            }
            return b;
        }
    }

    /// <summary>A match's arena world: the boss, the monsters, the supplies.</summary>
    private sealed class Arena
    {
        /// <summary>
        /// Null whenever no boss is up, either because it has not spawned yet or because it was
        /// killed.
        /// </summary>
        public MonsterUnit? Boss;
        /// <summary>Second from the fight's start when the boss appears; 0 before it is scheduled.</summary>
        public long BossDue;
        /// <summary>Timeline steps already run.</summary>
        public readonly HashSet<string> Fired = [];
        /// <summary>Spawned monsters and the point each one respawns at.</summary>
        public readonly Dictionary<MonsterUnit, (int Group, SpawnPoint Point)> Monsters = new(ReferenceEqualityComparer.Instance);
        /// <summary>
        /// Keyed by unit uid, and checked by SupplySharedAsync to resolve a pickup.
        /// </summary>
        public readonly Dictionary<long, SupplyUnit> Supplies = [];
        public readonly Dictionary<long, MadogearUnit> Madogears = [];
        /// <summary>Pending respawns: due second, group and point.</summary>
        public readonly List<(long Due, int Group, SpawnPoint Point)> Refills = [];
        /// <summary>Boss damage dealt per player.</summary>
        public readonly Dictionary<GameSession, long> BossDamage = [];
        /// <summary>
        /// Starts at the waiting objective. ObjectiveAsync broadcasts only when this value changes.
        /// </summary>
        public int Objective = 4;
    }

    /// <summary>
    /// Start second of the last announced window, so each window is announced only once. Both are
    /// -1 before the first announcement.
    /// </summary>
    private long _announcedSoon = -1, _announcedBegun = -1;

    /// <summary>Announce the coming and the opened sign-up window once each.</summary>
    private void Announce()
    {
        // Reads Matching windows only. The "soon" notice covers a window starting within the next
        // 600 seconds, and the "begun" notice covers the window that contains now. Both notices
        // are posted to the game loop rather than awaited.
        long now = Now;
        var windows = _activityClock.Segments(TimeLimit, now, 101)
            .Where(w => w.State == "Matching").ToArray();
        if (windows.FirstOrDefault(w => w.Start > now && w.Start - now <= 600) is { } soon && _announcedSoon != soon.Start)
        {
            _announcedSoon = soon.Start;
            _loop.PostLegacy(() => AnnounceAsync(SoonChat), "casual battle notice");
        }
        if (windows.FirstOrDefault(w => w.Contains(now)) is { } opened && _announcedBegun != opened.Start)
        {
            _announcedBegun = opened.Start;
            _loop.PostLegacy(() => AnnounceAsync(BegunChat), "casual battle notice");
        }
    }

    /// <summary>A scheduling system line to every eligible player outside instances.</summary>
    private Task AnnounceAsync(int chatId)
    {
        // Minimum level, taken from the activity's DailyActivityConfig row.
        long level = GameData.Int(_data.Row("DailyActivityConfig", ActivityId)!.Value, "_iiLv");
        Romsg.SystemBoardCastMsgNtf ntf = new() { Source = Romsg.MsgSource.System, ChatId = chatId };
        // Reaches only players who have a role, meet the level, are outside any instance and have
        // the function open.
        return RoleFanout.EachAsync(
            _sessions.All().Where(s => s.Role is not null && s.Progress?.Level >= level && s.InstanceId == 0
                && _functions.IsOpen(s, Function)),
            s => s.SendGameAsync(SystemBroadcast, ntf));
    }

    /// <summary>Test hook: sign-ups outside the window and one-sided matches.</summary>
    internal bool OpenForTest { get; set; }

    private readonly GameData _data;
    private readonly ActivityClock _activityClock;
    private readonly TimeProvider _time;
    private readonly FunctionService _functions;
    private readonly TeamService _teams;
    private readonly SessionRegistry _sessions;
    private readonly InstanceService _instances;
    private readonly SceneService _scene;
    private readonly WorldData _worldData;
    private readonly CharacterService _character;
    private readonly RewardService _rewards;
    private readonly TimedBattleService _timedBattles;
    private readonly PraiseService _praise;
    private readonly GameLoop _loop;
    private readonly RoleStore _roles;
    private readonly AccountStore _accounts;
    private readonly DungeonService _dungeons;
    private readonly BuffService _buffs;
    private readonly MonsterService _monsters;
    private readonly World _world;
    private readonly ILogger<CasualBattleService> _log;
    private readonly RoleObligations<CasualBattleObligationRow> _obligations;
    /// <summary>
    /// Signed-up groups waiting for the next Battling window.
    /// </summary>
    private readonly List<Group> _queue = [];
    /// <summary>
    /// Each session's current match. A session is removed when it leaves, when its entry fails, or
    /// when the match ends.
    /// </summary>
    private readonly Dictionary<GameSession, Match> _active = [];
    /// <summary>
    /// Matches still to be advanced or settled. A match leaves this list only after its payouts are
    /// stored.
    /// </summary>
    private readonly List<Match> _matches = [];
    /// <summary>
    /// Last Unix second that Tick handled, so work runs at most once per second.
    /// </summary>
    private long _lastSecond = -1;
    /// <summary>
    /// Start of the Battling window already used to form a match, which limits formation to one per
    /// window.
    /// </summary>
    private long _formedWindow = -1;

    public CasualBattleService(
        GameData data,
        ActivityClock activityClock,
        TimeProvider time,
        FunctionService functions,
        TeamService teams,
        SessionRegistry sessions,
        InstanceService instances,
        SceneService scene,
        WorldData worldData,
        CharacterService character,
        RewardService rewards,
        TimedBattleService timedBattles,
        PraiseService praise,
        CombatService combat,
        DungeonService dungeons,
        GameLoop loop,
        GmCommands gm,
        RoleStore roles,
        AccountStore accounts,
        BuffService buffs,
        MonsterService monsters,
        World world,
        ILogger<CasualBattleService> log)
    {
        _data = data;
        _activityClock = activityClock;
        _time = time;
        _functions = functions;
        _teams = teams;
        _sessions = sessions;
        _instances = instances;
        _scene = scene;
        _worldData = worldData;
        _character = character;
        _rewards = rewards;
        _timedBattles = timedBattles;
        _praise = praise;
        _loop = loop;
        _roles = roles;
        _accounts = accounts;
        _dungeons = dungeons;
        _log = log;
        _buffs = buffs;
        _monsters = monsters;
        _world = world;
        // Payout obligations. Online finds the recipient's session, the predicate requires battle
        // state and progress, and PayAsync delivers the payout, with retries on the tick.
        _obligations = new(
            "Mock Battle payout", accounts, loop, time, Online, w => w.TimedBattle is not null && w.Progress is not null,
            PayAsync, ObligationRetry.TickWithBackoff, log);
        // The scene hooks track arrival (loaded) and departure (leaving) for match players.
        scene.Loaded.Add(LoadedAsync);
        scene.Leaving.Add(LeavingAsync);
        combat.PvpDealt.Add(Dealt);
        // Healing counts only for a player who is live in a match.
        combat.Healed.Add((s, n) =>
        {
            if (Live(s) is { } m)
            {
                m.Players[s].Healing += n;
            }
        });
        // The dungeon service asks for a live player's statistics through this hook.
        dungeons.CurrentStatisticsOwner = s => Live(s) is { } m ? Statistics(m) : null;
        HookArena(combat);
        gm.Register("casual", "open|close|start|at <s> (Mock Battle test aid: sign-ups outside the window, start the battle now (alone while open), jump the own match to <s> seconds after its start)", GmAsync);
    }

    private long Now => _time.GetUtcNow().ToUnixTimeSeconds();

    /// <summary>
    /// Looks up a PublicParamConfig value. A missing key or a non-numeric value gives the fallback.
    /// </summary>
    private long Param(string key, long fallback) =>
        _data.Table("PublicParamConfig").TryGetValue(key, out JsonElement value)
            ? (long)(GameData.Number(value) ?? fallback)
            : fallback;

    /// <summary>
    /// Returns the match only while it is not ending and the session is actually inside its room. A
    /// player still in the room after End gets null.
    /// </summary>
    private Match? Live(GameSession s) =>
        _active.TryGetValue(s, out Match? m) && !m.Ending && s.InstanceId == m.Room.Id ? m : null;

    /// <summary>Hook the match's own combat lanes onto the arena, once.</summary>
    private void HookArena(CombatService combat)
    {
        combat.Killed.Add(MonsterKilledAsync);
        combat.Dealt.Add(BossDealt);
        combat.PlayerDied.Add(DiedAsync);
        combat.CastLanded.Add(CastLandedAsync);
        // Two grant checks: the player's drawn battlefield skill, and any skill the player's
        // vehicle seat provides.
        combat.GrantedSkill.Add((s, skill) => Live(s) is { } a && a.Players[s].Battlefield == skill);
        combat.GrantedSkill.Add((s, skill) => Live(s) is not null && MadogearRiders.SeatSkill(s, skill));
        combat.ReviveInfoOwners.Add(s => Live(s) is not null);
        // Teleporting away ends a ride.
        _scene.Leaving.Add(s => MadogearRiders.GetOffAsync(s, true));
        // Players entering view are shown the riders' seated state.
        _world.PlayerEntered.Add(MadogearRiderSeenAsync);
    }

    /// <summary>One arena beat: the timeline's spawns, the boss, the refills.</summary>
    private async Task ArenaTickAsync(Match m)
    {
        // Nothing spawns during preparation or after the match starts ending.
        if (m.Ending || m.Stage == 0)
        {
            return;
        }
        // Seconds since the fight began. For example, with Open = 1000 and Now = 1075, t = 15.
        long t = Now - m.Open - PrepareSeconds;
        // Each step's key goes into Arena.Fired, so the step runs on the first beat that qualifies
        // and never again.
        if (Once(m, "start"))
        {
            await StartArenaAsync(m);
        }
        // Both "start" and "outer-soon" fire on the first beat of stage 1. The outer supplies
        // follow at t = 10.
        if (t >= 0 && Once(m, "outer-soon"))
        {
            await ChatAsync(m, OuterSoonChat);
        }
        if (t >= OuterAt && Once(m, "outer"))
        {
            await SpawnOuterSuppliesAsync(m);
        }
        // The central warning fires from t = 120, using the BossRespawn value, ten seconds before
        // the centre spawns at t = 130.
        if (t >= BossRespawn && Once(m, "central-soon"))
        {
            await ChatAsync(m, CentralSoonChat);
        }
        if (t >= CentralAt && Once(m, "central"))
        {
            await SpawnCenterAsync(m);
        }
        // The boss and refill checks run on every beat.
        await BossTickAsync(m, t);
        await RefillAsync(m, t);
        // At t = 530, ten seconds before the main fight ends, the warning goes out and the
        // objective moves to 5.
        if (t >= MainSeconds - SoonSeconds && Once(m, "deathmatch-soon"))
        {
            await ChatAsync(m, DeathmatchSoonChat);
            await ObjectiveAsync(m, 5);
        }
        // The final-stage objective is set once the stage reaches 2.
        if (m.Stage == 2 && Once(m, "final"))
        {
            await ObjectiveAsync(m, 6);
        }
    }

    /// <summary>Do once per match.</summary>
    private static bool Once(Match m, string key) => m.Arena.Fired.Add(key);

    private async Task StartArenaAsync(Match m)
    {
        await ChatAsync(m, StartChat);
        foreach (int group in EdgeGroups)
        {
            await SpawnGroupAsync(m, group, NormalMonsters);
        }
        await SpawnGroupAsync(m, EdgeEliteGroup, EliteMonsters);
        // Arms the first boss for t = 250.
        m.Arena.BossDue = BossAt;
        await ObjectiveAsync(m, 2);
    }

    private async Task SpawnOuterSuppliesAsync(Match m)
    {
        foreach (int group in EdgeBuffGroups)
        {
            // Each buff group shows a random third of its points. The high group shows all of
            // them.
            await SpawnSuppliesAsync(m, group, Supplies, third: true);
        }
        await SpawnSuppliesAsync(m, EdgeHighGroup, LargeSupplies, third: false);
        await ChatAsync(m, OuterChat);
    }

    private async Task SpawnCenterAsync(Match m)
    {
        await SpawnGroupAsync(m, CentralGroup, NormalMonsters);
        await SpawnGroupAsync(m, CentralEliteGroup, EliteMonsters);
        await SpawnSuppliesAsync(m, CentralBuffGroup, Supplies, third: true);
        await SpawnSuppliesAsync(m, CentralHighGroup, LargeSupplies, third: false);
        await ChatAsync(m, CentralChat);
        // The centre objective applies only while no boss is up.
        if (m.Arena.Boss is null)
        {
            await ObjectiveAsync(m, 3);
        }
    }

    /// <summary>The boss warning shortly before it is due, then the boss itself.</summary>
    private async Task BossTickAsync(Match m, long t)
    {
        Arena a = m.Arena;
        // Nothing happens while a boss lives, before the boss is armed, or when it is due at or
        // after t = 540. For example, a boss killed at t = 430 re-arms for 550, so no further boss
        // comes.
        if (a.Boss is not null || a.BossDue == 0 || a.BossDue >= MainSeconds)
        {
            return;
        }
        // The keys include the due second, so each respawned boss gets its own warning and its own
        // spawn step.
        if (t >= a.BossDue - SoonSeconds && Once(m, $"boss-soon:{a.BossDue}"))
        {
            await ChatAsync(m, BossSoonChat);
        }
        if (t < a.BossDue || !Once(m, $"boss:{a.BossDue}"))
        {
            return;
        }
        // The boss spawns at the group's first point. If there is no point or the spawn fails,
        // this due time's key has already fired, so no retry follows until the boss is re-armed.
        if (Points(BossGroup) is not [var point, ..] || await _instances.SpawnAsync(
                m.Room, Pharaoh, ToMapPoint(point)) is not { } boss)
        {
            return;
        }
        a.Boss = boss;
        // Damage percentages restart for each new boss.
        a.BossDamage.Clear();
        foreach (var row in Rows(TypeSpawn, Pharaoh))
        {
            await ChatAsync(m, (int)row.ChatId);
        }
        await ObjectiveAsync(m, 1);
    }

    /// <summary>Due refills get a fresh monster or supply at their point.</summary>
    private async Task RefillAsync(Match m, long t)
    {
        // A snapshot, because due entries are removed from the list inside the loop.
        foreach (var due in m.Arena.Refills.Where(r => r.Due <= t).ToArray())
        {
            m.Arena.Refills.Remove(due);
            // The group decides what respawns: the high groups get large supplies, the buff groups
            // get normal supplies, the elite groups get elite monsters, and everything else gets
            // normal monsters.
            if (due.Group is EdgeHighGroup or CentralHighGroup)
            {
                await SpawnSupplyAsync(m, due.Group, due.Point, LargeSupplies);
                continue;
            }
            if (due.Group is CentralBuffGroup || EdgeBuffGroups.Contains(due.Group))
            {
                await SpawnSupplyAsync(m, due.Group, due.Point, Supplies);
                continue;
            }
            await SpawnMonsterAsync(m, due.Group, due.Point, due.Group is EdgeEliteGroup or CentralEliteGroup
                ? EliteMonsters : NormalMonsters);
        }
    }

    /// <summary>
    /// Empty when the scene has no map or the group has no points.
    /// </summary>
    private IReadOnlyList<SpawnPoint> Points(int group) =>
        _worldData.Map(Scene)?.DungeonGroups.GetValueOrDefault(group) ?? [];

    private static MapPoint ToMapPoint(SpawnPoint p) => new(p.X, p.Y, p.Z, p.Face);

    private async Task SpawnGroupAsync(Match m, int group, int[] kinds)
    {
        foreach (var point in Points(group))
        {
            await SpawnMonsterAsync(m, group, point, kinds);
        }
    }

    private async Task SpawnMonsterAsync(Match m, int group, SpawnPoint point, int[] kinds)
    {
        if (m.Ending || m.Room.Closed)
        {
            return;
        }
        // For example, point id 6 with four kinds gives index 2. Math.Abs lets negative ids index
        // the array too.
        int kind = kinds[Math.Abs(point.Id) % kinds.Length];
        if (await _instances.SpawnAsync(m.Room, kind, ToMapPoint(point)) is { } unit)
        {
            // Only spawns the room accepted are tracked, so only they get a refill when killed.
            m.Arena.Monsters[unit] = (group, point);
        }
    }

    /// <summary>A group's supplies: a random third of its points, or all of them.</summary>
    private async Task SpawnSuppliesAsync(Match m, int group, int npcId, bool third)
    {
        var points = Points(group);
        // This is the ceiling of a third: 7 points give 3, 1 gives 1 and 0 gives 0.
        int count = third ? (points.Count + 2) / 3 : points.Count;
        // Sorting by random keys shuffles the points before the first count are taken.
        foreach (var point in points.OrderBy(_ => Random.Shared.Next()).Take(count))
        {
            await SpawnSupplyAsync(m, group, point, npcId);
        }
    }

    private async Task SpawnSupplyAsync(Match m, int group, SpawnPoint point, int npcId)
    {
        if (m.Ending || m.Room.Closed)
        {
            return;
        }
        // Snapped to the ground when the map is known, otherwise left at the raw point.
        MapPoint at = _worldData.Map(Scene)?.Grounded(ToMapPoint(point)) ?? ToMapPoint(point);
        SupplyUnit unit = new()
        {
            Uid = SupplyUidBase | Interlocked.Increment(ref _supplySerial),
            SceneEntry = m.Room.SceneEntry, InstanceId = m.Room.Id,
            X = at.X, Y = at.Y, Z = at.Z, Face = at.Face, NpcId = npcId, Group = group, Point = point,
            Template = _monsters.Template(npcId),
        };
        // A prop the room refuses is neither tracked nor refilled.
        if (await _instances.AddPropAsync(m.Room, unit))
        {
            m.Arena.Supplies[unit.Uid] = unit;
        }
    }

    private long _supplySerial;

    /// <summary>A system line to everyone present in the match, with string parameters.</summary>
    private static Task ChatAsync(Match m, int chatId, params string[] args)
    {
        // Chat id 0 sends nothing, so a config row without a line stays silent.
        if (chatId == 0)
        {
            return Task.CompletedTask;
        }
        Romsg.SystemBoardCastMsgNtf ntf = new() { Source = Romsg.MsgSource.System, ChatId = chatId };
        for (int i = 0; i < args.Length; i++)
        {
            // Parameters are keyed from 1, in argument order.
            ntf.ParamList[i + 1] = new Romsg.ChatParameter { Params = { args[i] }, Type = Romsg.ChatParamType.ChatParamString };
        }
        return RoleFanout.EachAsync(Present(m), s => s.SendGameAsync(SystemBroadcast, ntf));
    }

    /// <summary>
    /// Players who have not left, have finished loading and are inside the match room.
    /// </summary>
    private static IEnumerable<GameSession> Present(Match m) =>
        m.Players.Values.Where(p => !p.Left && m.Loaded.Contains(p.Session) && p.Session.InstanceId == m.Room.Id)
            .Select(p => p.Session);

    private async Task ObjectiveAsync(Match m, int objective)
    {
        // An unchanged objective sends nothing.
        if (m.Arena.Objective == objective)
        {
            return;
        }
        m.Arena.Objective = objective;
        await BroadcastAsync(m);
    }

    private static Romsg.DungeonVar ObjectiveVar(Match m)
    {
        Romsg.DungeonVar objective = new() { VarId = QuestVar };
        objective.Vi64.Add(m.Arena.Objective);
        return objective;
    }

    private static Task ClosingAsync(Match m) =>
        ChatAsync(m, ClosingChat, ExitSeconds.ToString(CultureInfo.InvariantCulture));

    /// <summary>
    /// Rows of the given type whose GameType lists 28 and whose first Data value equals data. A row
    /// with empty Data compares as 0.
    /// </summary>
    private IEnumerable<BattleEventPointConfig> Rows(int type, long data) =>
        BattleEventPointConfig.All(_data)
            .Where(r => r.Type == type && r.GameType.Contains(LeisureForty) && r.Data.FirstOrDefault() == data);

    /// <summary>
    /// Score is read as pairs of [kind, amount]: kind 4 adds to the player's camp and kind 2 to the
    /// player. The amount is multiplied by times, and doubled in the final stage. For example, [4,
    /// 10, 2, 5] with times 3 in stage 2 gives the camp 60 and the player 30. A trailing unpaired
    /// value is ignored.
    /// </summary>
    private static void Award(Match m, GameSession player, BattleEventPointConfig row, long times = 1)
    {
        long doubled = m.Stage == 2 ? 2 : 1;
        long[] score = row.Score;
        for (int i = 0; i + 1 < score.Length; i += 2)
        {
            if (score[i] == 4)
            {
                m.CampScore[m.Players[player].Camp] += score[i + 1] * times * doubled;
            }
            else if (score[i] == 2)
            {
                m.Players[player].Score += score[i + 1] * times * doubled;
            }
        }
    }

    /// <summary>
    /// An arena monster's kill: its point respawns later, the boss clock re-arms, a destroyed
    /// Madogear is cleared, and the killer scores the monster's rows.
    /// </summary>
    private async Task MonsterKilledAsync(GameSession killer, MonsterUnit monster)
    {
        // Finds the match by the monster's instance. Monsters outside any instance (id 0) match
        // nothing.
        Match? m = _matches.FirstOrDefault(x => x.Room.Id == monster.InstanceId && monster.InstanceId != 0);
        if (m is null)
        {
            return;
        }
        Arena a = m.Arena;
        long t = Now - m.Open - PrepareSeconds;
        // Only arena-spawned monsters refill, 30 seconds after the kill on the fight clock.
        if (a.Monsters.Remove(monster, out var point))
        {
            a.Refills.Add((t + MonsterRespawn, point.Group, point.Point));
        }
        // The boss re-arms 120 seconds later; for example, a kill at t = 300 makes the next boss
        // due at 420.
        if (ReferenceEquals(a.Boss, monster))
        {
            a.Boss = null;
            a.BossDue = t + BossRespawn;
            await ObjectiveAsync(m, 3);
        }
        // A destroyed Madogear is cleared and scores nothing.
        if (monster is MadogearUnit machine)
        {
            await MadogearDestroyedAsync(m, machine);
            return;
        }
        // Scoring needs the killer to be live in this same match.
        if (m.Ending || Live(killer) != m)
        {
            return;
        }
        // Per-monster rows first, else the rows of the monster's tags.
        BattleEventPointConfig[] scoped = [.. Rows(TypeKillingHit, (long)monster.Template.NpcId)];
        // Killing-hit rows for this NPC take priority. Only if none exist are the defeat rows of
        // every NPC tag gathered.
        BattleEventPointConfig[] rows = scoped.Length > 0 ? scoped
            : NPCConfig.Get(_data, monster.Template.NpcId) is { } defeat
                ? [.. defeat.NpcTag.SelectMany(tag => Rows(TypeDefeat, tag))] : scoped;
        foreach (var row in rows)
        {
            Award(m, killer, row);
        }
        if (rows.Length > 0)
        {
            await AfterScoreAsync(m);
        }
    }

    /// <summary>Boss damage scores once per whole percent of the boss's max HP.</summary>
    private void BossDealt(GameSession s, MonsterUnit monster, long damage)
    {
        // Counts positive damage to this match's current boss only, and skips a boss whose max HP
        // is zero.
        if (damage <= 0 || Live(s) is not { } m || !ReferenceEquals(m.Arena.Boss, monster) || monster.Template.MaxHp <= 0)
        {
            return;
        }
        long previous = m.Arena.BossDamage.GetValueOrDefault(s);
        long now = previous + damage;
        m.Arena.BossDamage[s] = now;
        // Whole-percent thresholds crossed by this hit. With max HP 10000, a running total going
        // from 250 (2%) to 430 (4%) gives tick = 2, and the rows are awarded twice.
        long tick = now * 100 / monster.Template.MaxHp - previous * 100 / monster.Template.MaxHp;
        if (tick <= 0)
        {
            return;
        }
        foreach (var row in Rows(TypeDamage, monster.Template.NpcId))
        {
            Award(m, s, row, tick);
        }
        // This callback is synchronous, so the board refresh is posted to the loop.
        _loop.PostLegacy(() => AfterScoreAsync(m), "casual battle boss damage");
    }

    /// <summary>The board after a score moved, and the early end once a camp reaches the bar.</summary>
    private async Task AfterScoreAsync(Match m)
    {
        if (m.Ending)
        {
            return;
        }
        await BroadcastAsync(m);
        // Any camp at or above 4500 ends the match now.
        if (m.CampScore.Values.Any(score => score >= ScoreBar))
        {
            RequestSettle(m);
        }
    }

    /// <summary>A kill streak reaching the streak row's count announces the player.</summary>
    private Task StreakAsync(Match m, GameSession killer)
    {
        // Every kill raises the streak. It is announced only when it equals the row's count
        // exactly, so higher streaks do not repeat the announcement.
        Player me = m.Players[killer];
        me.Streak++;
        BattleEventPointConfig row = BattleEventPointConfig.All(_data)
            .FirstOrDefault(r => r.Type == TypeStreak && r.GameType.Contains(LeisureForty));
        // A default row, meaning no streak row exists, has no object behind it and announces
        // nothing.
        if (row.Row.ValueKind != JsonValueKind.Object || me.Streak != row.Data.FirstOrDefault())
        {
            return Task.CompletedTask;
        }
        return RoleFanout.EachAsync(Present(m), s => s.SendGameAsync(SystemBroadcast,
            new Romsg.SystemBoardCastMsgNtf { Source = Romsg.MsgSource.System, ChatId = (int)row.ChatId, PlayerId = me.Id }));
    }

    // ---- the match-drawn battlefield skill --------------------------------------

    /// <summary>An interaction with an arena supply or Madogear.</summary>
    public async Task<bool> SupplySharedAsync(GameSession s, uint id, ReadOnlyMemory<byte> body)
    {
        // Only interaction requests are handled here; false hands the message on.
        if (id != 32700)
        {
            return false;
        }
        Romsg.NpcInteractionReq req = Romsg.NpcInteractionReq.Parser.ParseFrom(body.Span);
        // Uids outside the supply range are left for other handlers.
        if (req.NpcUid is < SupplyUidBase or >= SupplyUidEnd)
        {
            return false;
        }
        Match? claimed = Live(s);
        // The Madogear lookup comes first, because its uids share the supply range.
        if (claimed is not null && claimed.Arena.Madogears.TryGetValue(req.NpcUid, out var machine))
        {
            await MadogearInteractAsync(s, claimed, machine, req);
            return true;
        }
        // 801 when the player is not live in a match or the supply is unknown.
        int code = claimed is null || !claimed.Arena.Supplies.TryGetValue(req.NpcUid, out var unit)
            ? 801 : PickupError(s, claimed, unit, req);
        // The supply is marked taken before the response is awaited, so a second pickup meanwhile
        // is refused.
        SupplyUnit? picked = code == 0 ? claimed!.Arena.Supplies[req.NpcUid] : null;
        // The supply is marked taken before the response is awaited, so a second pickup arriving
        // meanwhile is refused.
        if (picked is not null)
        {
            picked.Taken = true;
        }
        await s.SendGameAsync(id, new Romsg.NpcInteractionRsp { Result = code, Req = req });
        if (code == 0)
        {
            await PickUpAsync(s, claimed!, picked!);
        }
        return true;
    }

    private int PickupError(GameSession s, Match m, SupplyUnit unit, Romsg.NpcInteractionReq req)
    {
        // 801 for a taken supply, for the preparation stage, or for a dead player.
        if (unit.Taken || m.Stage == 0 || s.Dead)
        {
            return 801;
        }
        // The interaction must be one of the NPC's listed interaction ids.
        if (NPCConfig.Get(_data, unit.NpcId) is not { } npc
            || !npc.InteractId.Contains(req.InteractionId))
        {
            return 806;
        }
        // Distance in the XZ plane, up to 5 units.
        if (MonsterService.Distance(s.Position.X, s.Position.Z, unit.X, unit.Z) > 5f)
        {
            return 804;
        }
        // One drawn skill at a time.
        return m.Players[s].Battlefield == 0 && !s.Buffs.Any(b => b.ConfigId == HoldBuff) ? 0 : 806;
    }

    /// <summary>
    /// Take the supply, schedule its refill and draw a battlefield skill: the large supply
    /// grants the Madogear summon, a normal one any other skill of the category.
    /// </summary>
    private async Task PickUpAsync(GameSession s, Match m, SupplyUnit unit)
    {
        // The caller has already marked the supply taken, so a second pickup is refused.
        m.Arena.Supplies.Remove(unit.Uid);
        await _instances.RemovePropAsync(m.Room, unit);
        // The refill is due 60 seconds from now on the fight clock.
        m.Arena.Refills.Add((Now - m.Open - PrepareSeconds + SupplyRespawn, unit.Group, unit.Point));

        _battlefieldSkills ??= [.. SkillConfig.All(_data).Where(r => r.SkillCategory.Contains(BattlefieldCategory)).Select(r => (int)r.Id)];
        // A large supply always gives the Madogear summon. A normal supply draws uniformly from
        // every other skill in the category.
        int[] drawn = unit.NpcId == LargeSupplies ? [SummonMadogear]
            : [.. _battlefieldSkills.Where(id => id != SummonMadogear)];
        int skill = drawn[Random.Shared.Next(drawn.Length)];
        m.Players[s].Battlefield = skill;
        // The hold buff lasts until the match deadline, in milliseconds, with at least one second.
        // For example, a deadline 200 seconds away gives 200000.
        await _buffs.AddAsync(s, HoldBuff, (int)Math.Max(1000, (m.Deadline - Now) * 1000), unit.Uid);
        // Slot notify type 2 puts the skill in the battlefield slot and enables it.
        await s.SendGameAsync(31027, new Romsg.SkillSlotModifyNotify
        {
            Type = 2, SkillId = skill, Slot = BattlefieldSlot, Enable = true,
        });
    }

    /// <summary>A spent (or lost) drawn skill.</summary>
    private async Task SpendAsync(GameSession s, Player me)
    {
        int lost = me.Battlefield;
        // A player with no drawn skill has nothing to spend.
        if (lost == 0)
        {
            return;
        }
        me.Battlefield = 0;
        // Slot notify type 4 takes the skill out of the slot.
        await s.SendGameAsync(31027, new Romsg.SkillSlotModifyNotify
        {
            Type = 4, SkillId = lost, Slot = BattlefieldSlot,
        });
        // The hold buff expires with the skill it granted.
        if (s.Buffs.FirstOrDefault(b => b.ConfigId == HoldBuff) is { } hold)
        {
            await _buffs.RemoveAsync(s, hold);
        }
    }

    /// <summary>The drawn skill's own cast spends it; the summon brings down a Madogear.</summary>
    private async Task CastLandedAsync(GameSession s, JsonElement skill)
    {
        // Uses _active rather than Live, so a cast landing after the match started ending still
        // spends the skill. Only the drawn skill's own id counts.
        if (!_active.TryGetValue(s, out Match? m) || m.Players[s] is not { Battlefield: > 0 } me
            || me.Battlefield != new SkillConfig(skill).Id)
        {
            return;
        }
        int cast = me.Battlefield;
        await SpendAsync(s, me);
        if (cast == SummonMadogear)
        {
            await SummonMadogearAsync(s, m);
        }
    }

    /// <summary>A player's death: 30 s to revive, 15 s in the final stage.</summary>
    private async Task DiedAsync(GameSession s)
    {
        if (Live(s) is not { } m)
        {
            return;
        }
        Player me = m.Players[s];
        me.Streak = 0;
        // For example, a death at second 1000 in stage 1 allows revival from 1030.
        me.DeadUntil = Now + (m.Stage == 2 ? 15 : ReviveSeconds);
        await SpendAsync(s, me);
        // Dying also ends any Madogear ride.
        await MadogearRiders.GetOffAsync(s, true);
        await s.SendGameAsync(30112, new Romsg.SyncClientPlayerReviveInfoNtf
        {
            BDead = true, ReviveTime = me.DeadUntil, SceneEntry = s.SceneEntry,
        });
    }

    /// <summary>
    /// The match's revive: refused while the timer runs, then a revive at the camp's point.
    /// </summary>
    public async Task<bool> ReviveAsync(GameSession s, Romsg.EntityReliveReq req, CombatService combat)
    {
        if (Live(s) is not { } m)
        {
            return false;
        }
        Player me = m.Players[s];
        // While alive, or before the timer runs out, the revive is refused with result 28.
        // Returning true still marks the request as handled.
        if (!s.Dead || me.DeadUntil > Now)
        {
            await s.SendGameAsync(31013,
                new Romsg.EntityReliveAck { Result = LeisureForty, EntityID = (ulong)me.Id });
            return true;
        }
        // The teleport to the camp start point happens only after the combat revive succeeded and
        // the point exists.
        if (await combat.ReviveAsync(s, req)
            && _worldData.Map(Scene)?.Points.TryGetValue(CampPoints[me.Camp - 1], out MapPoint start) == true)
        {
            await _scene.TeleportInMapAsync(s, start);
        }
        return true;
    }

    /// <summary>
    /// Sends kill and assist counters only to the listed players who have loaded and not left.
    /// </summary>
    private static Task CountersAsync(Match m, IEnumerable<GameSession> players) => RoleFanout.EachAsync(
        players.Where(p => m.Loaded.Contains(p) && !m.Players[p].Left),
        p => p.SendGameAsync(30123,
            DungeonService.PlayerCounters(m.Players[p].Id, m.Players[p].Kills, m.Players[p].Assists)));

    /// <summary>A score row: type 4 adds to the camp, type 2 to the player; doubled in the final stage.</summary>
    private void Score(Match m, GameSession player, int row)
    {
        // Reads the raw _kScore array of a row given by id and applies the same pair rule as
        // Award, with no times factor. Missing rows and non-array scores add nothing.
        if (_data.Row("BattleEventPointConfig", row) is not { } config
            || !config.TryGetProperty("_kScore", out JsonElement score)
            || score.ValueKind != JsonValueKind.Array)
        {
            return;
        }
        var section = score.EnumerateArray().Select(v => (long)GameData.Number(v).GetValueOrDefault()).ToArray();
        long times = m.Stage == 2 ? 2 : 1;
        for (int i = 0; i + 1 < section.Length; i += 2)
        {
            if (section[i] == 4)
            {
                m.CampScore[m.Players[player].Camp] += section[i + 1] * times;
            }
            else if (section[i] == 2)
            {
                m.Players[player].Score += section[i + 1] * times;
            }
        }
    }

    // ---- form + clock -------------------------------------------------------

    private ActivityClock.Window? Window(string state)
    {
        // The segment of the given state that contains the current second, or null.
        return _activityClock.Segments(TimeLimit, Now, 101)
            .FirstOrDefault(w => w.State == state && w.Contains(Now));
    }

    private bool Queued(GameSession s)
        => _queue.Any(g => g.Members.Contains(s));

    /// <summary>The sign-up's eligibility.</summary>
    private int Admission(GameSession s)
    {
        // 82 when the role, progress or battle state is not loaded. 28 for a low level or a closed
        // function. 7107 while loading, inside an instance, dead, already in a match or already
        // queued.
        if (s.Role is null || s.Progress is null || s.TimedBattle is null)
        {
            return 82;
        }
        long level = GameData.Int(_data.Row("DailyActivityConfig", ActivityId)!.Value, "_iiLv");
        if (s.Progress.Level < level || !_functions.IsOpen(s, Function))
        {
            return LeisureForty;
        }
        return s.SceneLoading || s.InstanceId != 0 || s.Dead || _active.ContainsKey(s) || Queued(s)
            ? 7107 : 0;
    }

    /// <summary>Sign-up: alone, or a whole team by its leader (1224 when a member is offline).</summary>
    public async Task SignUpAsync(GameSession s, Romsg.CommonDailyActivityReq req)
    {
        ActivityClock.Window? window = Window("Matching");
        // 82 for another activity, 5801 outside the Matching window unless the test switch is on,
        // and then the admission check.
        int code = req.ActivityId != ActivityId ? 82
            : window is null && !OpenForTest ? 5801
            : Admission(s);
        List<GameSession> members = [s];
        if (code == 0 && s.Role is not null)
        {
            // In a team, only the leader may sign up, and every other member must be online and
            // pass admission. The loop stops at the first nonzero code, so nothing is queued.
            var (team, leader) = _teams.TeamOf(s.Role.Id);
            if (team > 0)
            {
                if (leader != s.Role.Id)
                {
                    code = 1204;
                }
                var online = _sessions.All().Where(p => p.Role is not null).ToDictionary(p => p.Role!.Id);
                foreach (long id in _teams.MembersOf(s.Role.Id).Where(id => id != s.Role.Id))
                {
                    if (code != 0)
                    {
                        break;
                    }
                    if (!online.TryGetValue(id, out GameSession? member))
                    {
                        code = 1224;
                    }
                    else
                    {
                        code = Admission(member);
                        members.Add(member);
                    }
                }
            }
        }
        if (code == 0)
        {
            // The group records the window it joined, or -1 without one.
            _queue.Add(new Group(members.ToArray(), window?.Start ?? -1));
        }
        await s.SendGameAsync(43504, new Romsg.CommonDailyActivityRes
        {
            Result = code, ActivityId = req.ActivityId, RequestId = req.RequestId,
            CasualBattleSignUp = new Romsg.CasualBattleRes(),
        });
    }

    private sealed record Group(GameSession[] Members, long Window);

    public void Tick(GameTime _)
    {
        long now = Now;
        // Tick can run several times within one second; later calls in the same second return
        // here.
        if (now == _lastSecond)
        {
            return;
        }
        _lastSecond = now;
        // One match formation per battle window; stale sign-ups clear once both windows close.
        if (_queue.Count > 0 && Window("Battling") is { } fightNow && _formedWindow != fightNow.Start)
        {
            _formedWindow = fightNow.Start;
            _loop.PostLegacy(FormAsync, "casual battle start");
        }
        else if (_queue.Count > 0 && !OpenForTest && Window("Matching") is null && Window("Battling") is null)
        {
            _queue.Clear();
        }
        // A snapshot, because settlement removes matches from the list.
        foreach (Match match in _matches.ToArray())
        {
            _loop.PostLegacy(() => AdvanceAsync(match), "casual battle timeline");
        }
        Announce();
        _obligations.Tick();
    }

    private async Task FormAsync()
    {
        // A whole group is dropped if any member has gone offline, is inside an instance, is dead
        // or is loading.
        _queue.RemoveAll(g => g.Members.Any(m => !_sessions.Contains(m) || m.InstanceId != 0 || m.Dead || m.SceneLoading));
        Dictionary<int, List<GameSession>> sides = new() { [1] = [], [2] = [] };
        // The largest groups are placed first, each on the currently smaller side, with a cap of
        // 40 per side. A group that would overflow its side stays queued. For example, groups of
        // 5, 3 and 1 place 5 on side 1, 3 on side 2, and 1 on side 2.
        foreach (Group group in _queue.OrderByDescending(g => g.Members.Length).ToArray())
        {
            int side = sides[1].Count <= sides[2].Count ? 1 : 2;
            if (sides[side].Count + group.Members.Length <= 40)
            {
                sides[side].AddRange(group.Members);
                _queue.Remove(group);
            }
        }
        // With an empty roster, or only one side filled outside test mode, the players go back
        // into the queue. Each side returns as one merged group with window -1.
        if (sides[1].Count + sides[2].Count == 0 || !OpenForTest && (sides[1].Count == 0 || sides[2].Count == 0))
        {
            // A one-sided roster waits in case a counterpart signs up before the window closes.
            foreach (var side in sides.Values.Where(c => c.Count > 0))
            {
                _queue.Add(new Group(side.ToArray(), -1));
            }
            return;
        }
        GameSession[] players = [.. sides[1], .. sides[2]];
        InstanceService.Room room = _instances.Create(Scene, players);
        Match match = new() { Room = room, Open = Now };
        foreach ((int camp, var side) in sides)
        {
            foreach (GameSession s in side)
            {
                // Camp 1 and camp 2 come from the side keys. EventFaction carries the camp on the
                // session.
                match.Players[s] = new Player { Session = s, Id = s.Role!.Id, Name = s.Role.Name, Career = s.Progress!.Career, Camp = camp };
                _active[s] = match;
                s.EventFaction = camp;
            }
        }
        _matches.Add(match);
        // The room's participants are recorded for praise.
        _praise.Remember(room.Id, Scene, players.Select(m => m.Role!.Id));
        foreach (GameSession member in players)
        {
            bool entered = false;
            // A failed or thrown entry frees the player from the match and marks them as having
            // left, so they take no part in settlement.
            try { entered = await _instances.EnterAsync(room, member, 5); }
            catch (Exception ex) { _log.LogWarning(ex, "Mock Battle entry failed for {Role}", member.Role?.Id); }
            if (!entered)
            {
                _active.Remove(member);
                member.EventFaction = 0;
                match.Players[member].Left = true;
            }
        }
    }

    // ---- board --------------------------------------------------------------

    private Romsg.DungeonBaseInfoNotify Info(Match match)
    {
        long fightAt = match.Open + PrepareSeconds;
        long ends = fightAt + MainSeconds;
        // Each stage's start and end, plus the end of the next stage. The final stage has no next
        // stage, so its value is 0.
        var (stageStart, stageEnd, next) = match.Stage switch
        {
            0 => (match.Open, fightAt, ends),
            1 => (fightAt, ends, match.Deadline),
            _ => (ends, match.Deadline, 0L),
        };
        // All times are in milliseconds. MapState is 2 once the match is ending.
        Romsg.DungeonBaseInfoNotify notify = new()
        {
            DungeonEntry = Scene, DungeonId = match.Room.Id, Stage = match.Stage,
            ChangeType = Romsg.DungeonBaseInfoNotify.Types.eChangeType.All,
            StageModuleData = new Romsg.DungeonStageModuleData
            {
                MapState = match.Ending ? 2 : 1, Stage = match.Stage,
                MapStateStartTime = match.Open * 1000, MapStateEndTime = match.Deadline * 1000,
                StageStartTime = stageStart * 1000, StageEndTime = stageEnd * 1000,
                NextStageStartTime = next == 0 ? 0 : stageEnd * 1000, NextStageEndTime = next * 1000,
            },
        };
        Romsg.DungeonVar vars = new() { VarId = CampScoreVar };
        // Laid out as camp/score pairs: [1, camp 1 score, 2, camp 2 score].
        vars.Vi64.Add([1, match.CampScore[1], 2, match.CampScore[2]]);
        notify.Vars.Add(vars);
        notify.Vars.Add(new Romsg.DungeonVar { VarId = PrepareVar, Vi64 = { fightAt * 1000 } });
        notify.Vars.Add(ObjectiveVar(match));
        return notify;
    }

    private Task BroadcastAsync(Match match)
    {
        var notify = Info(match);
        return RoleFanout.EachAsync(
            match.Players.Values.Where(p => !p.Left && match.Loaded.Contains(p.Session) && p.Session.InstanceId == match.Room.Id).Select(p => p.Session),
            s => s.SendGameAsync(30401, notify));
    }

    // ---- arrival and departure ----------------------------------------------

    private async Task LoadedAsync(GameSession s)
    {
        // Applies only to a player of a running match who arrived in its room.
        if (!_active.TryGetValue(s, out Match? match) || match.Room.Id != s.InstanceId || match.Ending)
        {
            return;
        }
        // Loaded gates broadcasts, counters and CanFight.
        match.Loaded.Add(s);
        await s.SendGameAsync(30401, Info(match));
        // The player is moved to the camp start point after the board is sent.
        if (_worldData.Map(Scene)?.Points.TryGetValue(CampPoints[match.Players[s].Camp - 1], out MapPoint start) == true)
        {
            await _scene.TeleportInMapAsync(s, start);
        }
        await SendTeamRosterAsync(match, match.Players[s].Camp);
        await CountersAsync(match, [s]);
    }

    private Task LeavingAsync(GameSession s)
    {
        // Ignores leaves after End and leaves from outside the match room.
        if (!_active.TryGetValue(s, out Match? match) || match.Ending || s.InstanceId != match.Room.Id)
        {
            return Task.CompletedTask;
        }
        _active.Remove(s);
        int camp = match.Players[s].Camp;
        // The Player entry stays in the match so its statistics remain, but Left excludes it from
        // scoring, broadcasts and payouts.
        match.Players[s].Left = true;
        if (match.Players[s].Battlefield != 0)
        {
            _loop.PostLegacy(() => SpendAsync(s, match.Players[s]), "casual battle skill");
        }
        s.EventFaction = 0;
        // After preparation, if fewer than two camps still have anyone, the match settles. A leave
        // during preparation only re-sends the roster.
        if (match.Stage > 0 && match.Players.Values.Where(p => !p.Left).Select(p => p.Camp).Distinct().Count() < 2)
        {
            RequestSettle(match);
        }
        else
        {
            // The camp's roster re-fans for the leaver.
            _loop.PostLegacy(() => SendTeamRosterAsync(match, camp), "casual battle team roster");
        }
        return Task.CompletedTask;
    }

    private Romsg.DungeonTeamInfoNotify TeamRoster(Match match, int camp)
    {
        // Rebuilt from scratch on every call, from the camp's members who have not left.
        Player[] members = [.. match.Players.Values.Where(p => p.Camp == camp && !p.Left)];
        // Each team present in the camp forms one unit; units never split across squads.
        List<long[]> units = [];
        HashSet<long> seen = [];
        foreach (Player m in members)
        {
            if (seen.Contains(m.Id))
            {
                continue;
            }
            // A player in a team brings along the teammates who are present in the camp. A
            // teamless player, or a team with no one present, forms a unit of one.
            long[] unit = _teams.TeamOf(m.Id).Item1 > 0
                ? [.. _teams.MembersOf(m.Id).Where(id => members.Any(p => p.Id == id))] : [m.Id];
            if (unit.Length == 0)
            {
                unit = [m.Id];
            }
            foreach (long id in unit)
            {
                seen.Add(id);
            }
            units.Add(unit);
        }
        List<List<long>> squads = [];
        // Larger units are placed first, ties broken by smallest id, each into the first squad
        // with room for five. For example, units of sizes 3, 3 and 2 give squads [3] and [3, 2]. A
        // unit larger than five still gets a squad of its own.
        foreach (long[] unit in units.OrderByDescending(u => u.Length).ThenBy(u => u.Min()))
        {
            // Squads of at most five, filled first-fit.
            List<long>? squad = squads.FirstOrDefault(sq => sq.Count + unit.Length <= 5);
            if (squad is null)
            {
                squads.Add(squad = []);
            }
            squad.AddRange(unit);
        }
        Romsg.DungeonTeamInfoNotify notify = new() { TeamId = match.Room.Id, TeamType = Romsg.DungeonTeamType.Team };
        for (int i = 0; i < squads.Count; i++)
        {
            List<long> squad = squads[i];
            // A squad holding its team's leader keeps that leader, else its first member.
            long lt = _teams.TeamOf(squad[0]).Item2;
            long leader = lt > 0 && squad.Contains(lt) ? lt : squad[0];
            Romsg.DungeonTeamSquadInfo unit = new() { SquadIdx = i + 1, SquadLeaderGuid = leader };
            // Positions are numbered across the camp: squad i holds positions i×5 to i×5+4, so
            // squad 2 uses 5 to 9.
            int first = i * 5;
            // Leader first, then by id; swapped positions override that order.
            List<long> defaultOrder = [.. squad.OrderBy(id => id == leader ?  0 : 1).ThenBy(id => id)];
            int slot = first;
            // A swapped position that falls inside this squad's range takes priority. Every other
            // member keeps its default index. Slots are then handed out in the resulting order.
            foreach (long id in defaultOrder.OrderBy(id => match.PositionOverride.TryGetValue(id, out int p) && p >= first && p < first + 5
                ? p : first + defaultOrder.IndexOf(id)))
            {
                unit.Members[id] = new Romsg.DungeonTeamMemberInfo
                {
                    Guid = id, Position = slot++, FollowType = match.Follow.GetValueOrDefault(id),
                };
            }
            notify.Squads[unit.SquadIdx] = unit;
            // A squad's flag is included only when one is set.
            if (match.Flags.TryGetValue(unit.SquadIdx, out var flag))
            {
                notify.Flags[unit.SquadIdx] = flag;
            }
        }
        notify.LeaderGuid = TeamLeader(match, camp, members, notify);
        return notify;
    }

    /// <summary>A message to one camp's loaded players.</summary>
    private static Task BroadcastCampAsync(Match match, int camp, uint id, Google.Protobuf.IMessage msg) =>
        RoleFanout.EachAsync(match.Players.Values.Where(p => p.Camp == camp && !p.Left && match.Loaded.Contains(p.Session)).Select(p => p.Session),
            s => s.SendGameAsync(id, msg));

    /// <summary>The camp's chosen leader if still present, else the first squad's leader.</summary>
    private static long TeamLeader(Match match, int camp, Player[] members, Romsg.DungeonTeamInfoNotify notify)
    {
        // A chosen leader counts only while still among the camp's members present.
        if (match.TeamLeader.GetValueOrDefault(camp) is var explicitLeader && explicitLeader != 0
            && members.Any(p => p.Id == explicitLeader))
        {
            return explicitLeader;
        }
        return notify.Squads.Values.MinBy(s => s.SquadIdx)?.SquadLeaderGuid ?? 0;
    }

    private Task SendTeamRosterAsync(Match match, int camp)
    {
        var notify = TeamRoster(match, camp);
        return RoleFanout.EachAsync(
            match.Players.Values.Where(p => p.Camp == camp && !p.Left && match.Loaded.Contains(p.Session)).Select(p => p.Session),
            s => s.SendGameAsync(30441, notify));
    }

    /// <summary>The camp leader hands leadership to another camp member.</summary>
    public async Task TransferAsync(GameSession s, Romsg.DungeonTeamTransferReq req)
    {
        Match? match = null;
        int camp = 0;
        // 266 when not live in a match, 1204 when the sender is not the current camp leader, and
        // 82 when the target is not a present camp member.
        int code = s.Role is null || Live(s) is not { } m ? 266 : Code(m);
        // The local function also captures the match and camp that the roster re-send below needs.
        int Code(Match live)
        {
            match = live;
            camp = live.Players[s].Camp;
            Player[] players = [.. live.Players.Values.Where(p => p.Camp == camp && !p.Left)];
            if (s.Role!.Id != TeamLeader(live, camp, players, TeamRoster(live, camp)))
            {
                return 1204;
            }
            if (!players.Any(p => p.Id == req.TargetGuid))
            {
                return 82;
            }
            live.TeamLeader[camp] = req.TargetGuid;
            return 0;
        }
        await s.SendGameAsync(Transfer, new Romsg.DungeonTeamTransferResp { Result = code });
        if (code == 0 && match is not null)
        {
            await SendTeamRosterAsync(match, camp);
        }
    }

    /// <summary>Follow or unfollow: the mark, the camp's notify and the roster re-fan.</summary>
    public async Task FollowAsync(GameSession s, Romsg.DungeonTeamFollowReq req)
    {
        Match? match = null;
        int camp = 0;
        int code = s.Role is null || Live(s) is not { } m ? 266
            : req is { IsFollow: true, FollowType: Romsg.DungeonTeamFollowType.None } ? 82 : 0;
        if (code == 0)
        {
            match = Live(s)!;
            camp = match.Players[s].Camp;
            if (req.IsFollow)
            {
                match.Follow[s.Role!.Id] = req.FollowType;
            }
            else
            {
                match.Follow.Remove(s.Role!.Id);
            }
        }
        await s.SendGameAsync(Follow, new Romsg.DungeonTeamFollowResp { Result = code });
        if (code == 0 && match is not null)
        {
            Romsg.DungeonTeamFollowNotify notify = new()
            {
                FollowerGuid = s.Role!.Id, FollowType = req.FollowType, IsFollow = req.IsFollow,
            };
            await RoleFanout.EachAsync(
                match.Players.Values.Where(p => p.Camp == camp && !p.Left && match.Loaded.Contains(p.Session)).Select(p => p.Session),
                sess => sess.SendGameAsync(FollowNotify, notify));
            await SendTeamRosterAsync(match, camp);
        }
    }

    /// <summary>The squad leader swaps two positions of the squad.</summary>
    public async Task SwapPositionAsync(GameSession s, Romsg.DungeonTeamSwapPositionReq req)
    {
        Match? match = null;
        int camp = 0;
        // Positions come from a freshly built roster. Only the squad leader may swap, and both
        // positions must hold different members of that squad.
        int code = s.Role is null || Live(s) is not { } m ? 266 : Swap(m);
        int Swap(Match live)
        {
            match = live;
            camp = live.Players[s].Camp;
            var squad = TeamRoster(live, camp).Squads.Values.FirstOrDefault(sq => sq.Members.ContainsKey(s.Role!.Id));
            var first = squad?.Members.Values.FirstOrDefault(mem => mem.Position == req.PositionFirst);
            var second = squad?.Members.Values.FirstOrDefault(mem => mem.Position == req.PositionSecond);
            if (squad is null || s.Role!.Id != squad.SquadLeaderGuid)
            {
                return 1204;
            }
            if (first is null || second is null || first.Guid == second.Guid)
            {
                return 82;
            }
            // Each member takes the other's position. TeamRoster honours an override only while it
            // stays inside the member's current squad range.
            live.PositionOverride[first.Guid] = req.PositionSecond;
            live.PositionOverride[second.Guid] = req.PositionFirst;
            return 0;
        }
        await s.SendGameAsync(SwapPosition, new Romsg.DungeonTeamSwapPositionResp { Result = code });
        if (code == 0 && match is not null)
        {
            await SendTeamRosterAsync(match, camp);
        }
    }

    /// <summary>The squad leader sets or clears the squad's flag.</summary>
    public async Task SetFlagAsync(GameSession s, Romsg.DungeonTeamSetFlagReq req)
    {
        Match? match = null;
        int camp = 0, squadIdx = 0;
        // Only the squad leader may set or clear the squad's flag.
        int code = s.Role is null || Live(s) is not { } m ? 266 : Write(m);
        int Write(Match live)
        {
            match = live;
            camp = live.Players[s].Camp;
            var squad = TeamRoster(live, camp).Squads.Values.FirstOrDefault(sq => sq.Members.ContainsKey(s.Role!.Id));
            if (squad is null || s.Role!.Id != squad.SquadLeaderGuid)
            {
                return 1204;
            }
            // A player-type flag must target a member of the same squad. A missing flag is
            // rejected.
            if (req.FlagInfo is null || req.FlagInfo.Type == Romsg.DungeonTeamFlagType.Player
                && !squad.Members.ContainsKey(req.FlagInfo.TargetGuid))
            {
                return 82;
            }
            squadIdx = squad.SquadIdx;
            // Type None clears the squad's flag. Any other type replaces it.
            if (req.FlagInfo.Type == Romsg.DungeonTeamFlagType.None)
            {
                live.Flags.Remove(squadIdx);
            }
            else
            {
                live.Flags[squadIdx] = req.FlagInfo;
            }
            return 0;
        }
        await s.SendGameAsync(SetFlag, new Romsg.DungeonTeamSetFlagResp { Result = code, Slot = squadIdx });
        if (code != 0 || match is null)
        {
            return;
        }
        // The notify carries the changed squad only.
        Romsg.DungeonTeamFlagNotify notify = new() { SquadIdx = squadIdx };
        if (match.Flags.TryGetValue(squadIdx, out var flag))
        {
            notify.Flags[squadIdx] = flag;
        }
        await BroadcastCampAsync(match, camp, FlagNotify, notify);
        await SendTeamRosterAsync(match, camp);
    }

    /// <summary>The squad leader calls a rally for the squad.</summary>
    public async Task RallyAsync(GameSession s, Romsg.DungeonTeamRallyReq req)
    {
        Match? match = null;
        int camp = 0, squadIdx = 0;
        int code = s.Role is null || Live(s) is not { } m ? 266 : Write(m);
        int Write(Match live)
        {
            match = live;
            camp = live.Players[s].Camp;
            var squad = TeamRoster(live, camp).Squads.Values.FirstOrDefault(sq => sq.Members.ContainsKey(s.Role!.Id));
            if (squad is null || s.Role!.Id != squad.SquadLeaderGuid)
            {
                return 1204;
            }
            squadIdx = squad.SquadIdx;
            // The rally is recorded per squad by the leader who called it. RallyReplyAsync accepts
            // replies only for squads with a recorded rally.
            live.Rally[squadIdx] = s.Role!.Id;
            return 0;
        }
        await s.SendGameAsync(Rally, new Romsg.DungeonTeamRallyResp { Result = code, SquadIdx = squadIdx });
        if (code == 0 && match is not null)
        {
            await BroadcastCampAsync(match, camp, RallyNotify,
                new Romsg.DungeonTeamRallyNotify { OperGuid = s.Role!.Id, SquadIdx = squadIdx });
        }
    }

    /// <summary>A squad member answers the squad's rally.</summary>
    public async Task RallyReplyAsync(GameSession s, Romsg.DungeonTeamRallyReplyReq req)
    {
        Match? match = null;
        int camp = 0, squadIdx = 0;
        int code = s.Role is null || Live(s) is not { } m ? 266 : Write(m);
        int Write(Match live)
        {
            match = live;
            camp = live.Players[s].Camp;
            var squad = TeamRoster(live, camp).Squads.Values.FirstOrDefault(sq => sq.Members.ContainsKey(s.Role!.Id));
            // A reply needs a squad and a recorded rally for it. There is no leader check.
            if (squad is null || !live.Rally.ContainsKey(squad.SquadIdx))
            {
                return 82;
            }
            squadIdx = squad.SquadIdx;
            return 0;
        }
        await s.SendGameAsync(RallyReply, new Romsg.DungeonTeamRallyReplyResp { Result = code });
        if (code == 0 && match is not null)
        {
            await BroadcastCampAsync(match, camp, RallyReplyNotify,
                new Romsg.DungeonTeamRallyReplyNotify
                {
                    ReplyGuid = s.Role!.Id, IsAgree = req.IsAgree, SquadIdx = squadIdx,
                });
        }
    }

    public bool CanFight(GameSession attacker, GameSession target)
    {
        // Both players must be live in the same match, past preparation, loaded and in different
        // camps, with the attacker alive and the deadline not yet reached.
        return Live(attacker) is { } match && Live(target) == match && match.Stage > 0
            && match.Loaded.Contains(attacker) && match.Loaded.Contains(target)
            && match.Players[attacker].Camp != match.Players[target].Camp
            && !attacker.Dead && Now < match.Deadline;
    }

    /// <summary>Live damage: the totals, and the recent hits the next kill's assists read.</summary>
    private void Dealt(GameSession attacker, GameSession target, long damage, bool _)
    {
        if (Live(attacker) is not { } m || Live(target) != m || damage <= 0)
        {
            return;
        }
        m.Players[attacker].Damage += damage;
        m.Players[target].Taken += damage;
        // Stores the second of the attacker's latest hit on this target, for the assist window.
        m.Players[target].HitBy[attacker] = Now;
    }

    /// <summary>A player kill: the killer's and assisters' scores, the streak, the board.</summary>
    public async Task PlayerKilledAsync(GameSession killer, GameSession victim)
    {
        // Scores only kills of an opposing-camp player by a killer who is live in a match.
        if (Live(killer) is not { } m || !m.Players.TryGetValue(victim, out Player? dead) || m.Players[killer].Camp == dead.Camp)
        {
            return;
        }
        Player me = m.Players[killer];
        me.Kills++;
        dead.Deaths++;
        Score(m, killer, KillCamp);
        Score(m, killer, KillPersonal);
        List<GameSession> scored = [killer];
        // Same-camp hitters within the last 10 s assist.
        foreach ((GameSession attacker, long at) in dead.HitBy)
        {
            // An assist needs a same-camp player, other than the killer, who hit the victim in the
            // last 10 seconds.
            if (attacker != killer && Now - at <= 10 && m.Players.TryGetValue(attacker, out Player? assist) && assist.Camp == me.Camp)
            {
                assist.Assists++;
                Score(m, attacker, AssistPersonal);
                scored.Add(attacker);
            }
        }
        // Cleared so that earlier hits cannot count toward the victim's next death.
        dead.HitBy.Clear();
        await CountersAsync(m, scored);
        dead.Streak = 0;
        await StreakAsync(m, killer);
        await BroadcastAsync(m);
        if (m.CampScore.Values.Any(score => score >= ScoreBar))
        {
            RequestSettle(m);
        }
    }

    // ---- scheduler, settlement, shutdown ------------------------------------

    private async Task AdvanceAsync(Match match)
    {
        // Settled matches are done; they leave the list in SettleAsync.
        if (match.Settled)
        {
            return;
        }
        if (match.Ending)
        {
            // A failed settlement keeps its match; this beat retries it after the backoff.
            if (Now >= match.RetryAt)
            {
                await SettleAsync(match);
            }
            return;
        }
        long elapsed = Now - match.Open;
        // For example, elapsed 30 gives stage 0, 200 gives stage 1, and 605 gives stage 2.
        int stage = elapsed < PrepareSeconds ? 0 : elapsed < PrepareSeconds + MainSeconds ? 1 : 2;
        if (Now >= match.Deadline)
        {
            // The deadline, 660 seconds after Open, settles the match.
            await SettleAsync(match);
            return;
        }
        // Nobody loaded after the preparation: end early.
        if (match.Loaded.Count == 0 && elapsed >= PrepareSeconds)
        {
            await SettleAsync(match);
            return;
        }
        // A stage change is broadcast before the arena beat acts on it.
        if (stage != match.Stage)
        {
            match.Stage = stage;
            await BroadcastAsync(match);
        }
        await ArenaTickAsync(match);
    }

    /// <summary>The final stat board: per player and per camp.</summary>
    private Romsg.DungeonStatisticsInfoWithDungeon Statistics(Match m)
    {
        Romsg.SceneStatisticsInfo scene = new() { SceneId = 0, DungeonId = Scene };
        // Includes players who have left, with their totals at the moment they left.
        foreach (Player p in m.Players.Values)
        {
            Romsg.RoleStatisticsInfo role = new()
            {
                BaseInfo = new Romsg.StatisticsRoleBaseInfo { Id = p.Id, Name = p.Name, Job = p.Career, CampId = p.Camp, TeamId = p.Camp },
                Totalscore = p.Score, TotalDamage = p.Damage, TotalBeDamage = p.Taken, TotalCure = p.Healing,
            };
            foreach ((int type, long value) in (ReadOnlySpan<(int, long)>)[
                (1021005, p.Score), (1001004, p.Kills), (1001005, p.Assists), (1001001, p.Damage),
                (1001002, p.Taken), (1001003, p.Healing), (1001006, p.Deaths)])
            {
                role.ExtraData[type] = new Romsg.ExtraValueData { LongValue = value };
            }
            scene.RoleStatistics[p.Id] = role;
        }
        // One entry per camp, holding its score.
        foreach ((int camp, long score) in m.CampScore)
        {
            scene.CampStatistics[camp] = new Romsg.CampStatisticsInfo { CampId = camp, ExtraData = { [1041003] = new Romsg.ExtraValueData { LongValue = score } } };
        }
        Romsg.DungeonStatisticsInfoWithDungeon root = new()
        {
            StatisticsId = m.Room.Id, DungeonId = Scene, StatisticsTime = Now * 1000,
        };
        root.SceneStatistics[0] = scene;
        return root;
    }

    /// <summary>The obligation key of one participant's payout in one match.</summary>
    internal static string SourceKey(long match, long role)
        => string.Create(CultureInfo.InvariantCulture, $"casual-battle/{match}/{role}");

    private static long Backoff(int failures) => RoleObligations<CasualBattleObligationRow>.Backoff(failures);

    /// <summary>
    /// Freeze the match's results: the winner, the MVP, each remaining participant's payout
    /// and result notice.
    /// </summary>
    private void End(Match match)
    {
        // Runs once. Every later call returns, so the frozen results cannot change.
        if (match.Ending)
        {
            return;
        }
        match.Ending = true;
        match.Stage = 2;
        // A single camp left standing wins; otherwise the higher camp score, equal is a draw.
        int[] remaining = [.. match.Players.Values.Where(p => !p.Left).Select(p => p.Camp).Distinct()];
        // A single camp left wins outright. Otherwise the higher score wins, and equal scores give
        // winCamp 0, a draw.
        int winCamp = remaining.Length == 1 ? remaining[0]
            : match.CampScore[1] == match.CampScore[2] ? 0 : match.CampScore[1] > match.CampScore[2] ? 1 : 2;
        Romsg.DungeonStatisticsInfoWithDungeon statistics = Statistics(match);
        // The winners' top personal score, ties by kills, then by id.
        Player? mvp = match.Players.Values.Where(p => p.Camp == winCamp).OrderByDescending(p => p.Score).ThenByDescending(p => p.Kills).ThenBy(p => p.Id).FirstOrDefault();
        string resultId = match.Room.Id.ToString(CultureInfo.InvariantCulture);
        // The rating parameters, with their fallbacks.
        long startMmr = Param("RelaxGVGStartMMR", 1000), winGain = Param("RelaxGVGWinMMR", 5), lossPenalty = Param("RelaxGVGLoseMMR", -3);
        List<CasualBattleObligationRow> frozen = [];
        // Only players still present get a payout, ordered by id.
        foreach (var p in match.Players.Values.Where(m => !m.Left).OrderBy(m => m.Id))
        {
            _active.Remove(p.Session);
            p.Session.EventFaction = 0;
            if (p.Battlefield != 0)
            {
                _loop.PostLegacy(() => SpendAsync(p.Session, p), "casual battle skill");
            }
            bool won = winCamp != 0 && p.Camp == winCamp;
            Payout pending = new()
            {
                MatchId = match.Room.Id, RoleId = p.Id, BattleTime = match.Open,
                ResultId = resultId, Won = won,
                Outcome = winCamp == 0 ? 3 : won ? 1 : 2,
                StartMmr = startMmr, MmrDelta = winCamp == 0 ? 0 : won ? winGain : lossPenalty,
                Stats = new TimedBattleService.CasualStats
                {
                    PersonalScore = p.Score, Damage = p.Damage, Kills = p.Kills, Assists = p.Assists,
                    DamageTaken = p.Taken, Healing = p.Healing,
                },
                Pools = p.Score >= 25 ? won ? [85201, 85202] : [85201] : [],
            };
            frozen.Add(new CasualBattleObligationRow(
                SourceKey(match.Room.Id, p.Id), match.Room.Id, p.Id,
                JsonSerializer.SerializeToUtf8Bytes(pending)));
            Romsg.DungeonResultInfo info = new()
            {
                Result = won ? 1 : 2, WinCamp = winCamp, DungeonId = Scene,
                StatisticsId = match.Room.Id, StatisticsTime = Now * 1000,
                DungeonStartTimestamp = match.Open * 1000,
            };
            info.SceneStatistics.Add(statistics.SceneStatistics);
            if (mvp != null)
            {
                info.MetaData["mvpPlayerId"] = mvp.Id.ToString(CultureInfo.InvariantCulture);
            }
            match.Notices[p.Id] = new Romsg.DungeonResultNotify { ResultInfo = info, ResultId = resultId };
        }
        // The frozen rows are what SettleAsync stores and pays.
        match.Frozen = [.. frozen];
    }

    private void RequestSettle(Match match)
    {
        // End runs right away so scoring stops. The settlement itself is posted to the loop.
        End(match);
        _loop.PostLegacy(() => SettleAsync(match), "casual battle settlement");
    }

    /// <summary>
    /// The persist-first settlement: the closing board and the exit timer go out once, the
    /// frozen payouts are stored before anything is paid (a failed save retries with
    /// backoff), then the online participants are paid and get their result.
    /// </summary>
    private async Task SettleAsync(Match match)
    {
        // Safe to repeat because End freezes only once, so a deadline or retry path reaches the
        // same frozen rows.
        End(match);
        // Persisting stops a second settlement running while a save is in flight.
        if (match.Settled || match.Persisting)
        {
            return;
        }
        if (!match.Announced)
        {
            match.Announced = true;
            await BroadcastAsync(match);
            await ClosingAsync(match);
            // The closing board, the exit line and the timer go out only on the first attempt.
            // After ExitSeconds, everyone still in the room is moved out.
            _loop.ScheduleLegacy(TimeSpan.FromSeconds(ExitSeconds), async () =>
            {
                foreach (Player member in match.Players.Values)
                {
                    if (member.Session.InstanceId == match.Room.Id)
                    {
                        await _instances.LeaveAsync(member.Session, false);
                    }
                }
            }, nameof(SettleAsync));
        }
        match.Persisting = true;
        bool saved;
        try
        {
            // A failed save counts a failure and sets RetryAt from the backoff. AdvanceAsync
            // retries once that time is reached.
            saved = await _obligations.FreezeAsync(match.Frozen, "casual-battle/freeze", match.Room.Id);
            if (!saved)
            {
                match.Failures++;
                match.RetryAt = Now + Backoff(match.Failures);
                return;
            }
        }
        finally
        {
            match.Persisting = false;
        }
        // After a successful save, the match is removed and each row is tracked before anyone is
        // paid.
        match.Settled = true;
        _matches.Remove(match);
        foreach (CasualBattleObligationRow row in match.Frozen!)
        {
            _obligations.Track(row);
        }
        foreach (CasualBattleObligationRow row in match.Frozen)
        {
            GameSession? s = match.Players.Values.First(p => p.Id == row.RoleId).Session;
            // Uses the match's session if it still holds this role, otherwise any online session
            // of the role.
            s = s.Role?.Id == row.RoleId ? s : Online(row.RoleId);
            if (s?.TimedBattle is null || s.Progress is null)
            {
                // Recipients without a loaded session are dropped from tracking here. The stored
                // row stays for delivery at login.
                _obligations.Forget(row.SourceKey);
                continue;
            }
            await _obligations.TryPayAsync(s, row);
            // The result notice is stored and sent only to the session of the paid role. A closed
            // connection is ignored.
            if (s.Role?.Id == row.RoleId && match.Notices.TryGetValue(row.RoleId, out var notice))
            {
                await _dungeons.StoreExternalResultAsync(s, notice);
                try
                {
                    await s.SendGameAsync(ResultNotify, notice);
                }
                catch (Exception ex) when (ex is IOException or ObjectDisposedException)
                {
                }
            }
        }
    }

    private GameSession? Online(long roleId) => _sessions.All().FirstOrDefault(s => s.Role?.Id == roleId);

    /// <summary>
    /// Pay one frozen payout under the character lock: the rating, the records, the best and
    /// total stats and the rolled reward pools, applied atomically with the obligation's delivery.
    /// </summary>
    private async Task<bool> PayAsync(GameSession s, CasualBattleObligationRow row)
    {
        Payout payout = JsonSerializer.Deserialize<Payout>(row.Payout)
            ?? throw new InvalidDataException("Invalid Mock Battle payout " + row.SourceKey);
        bool paid = false;
        using (await CharacterService.Lock(s, [RoleObligations<CasualBattleObligationRow>.Key(row.SourceKey)]))
        {
            // The recipient can change while the lock is awaited, so this check happens inside the
            // lock.
            if (s.Role?.Id != row.RoleId || s.TimedBattle is null || s.Progress is null)
            {
                throw new OperationCanceledException("Mock Battle recipient left the game.");
            }
            TimedBattleService.State s06 = s.TimedBattle;
            // A match already recorded for this role pays nothing a second time.
            if (!s06.CasualSettled.Contains(row.MatchId))
            {
                // A JSON round-trip gives a deep copy, so the live state is replaced only by the
                // commit callback below.
                TimedBattleService.State next = JsonSerializer.Deserialize<TimedBattleService.State>(
                    JsonSerializer.SerializeToUtf8Bytes(s06))!;
                next.CasualSettled.Add(row.MatchId);
                // A role with no rating starts from StartMmr, and the result is never below 0. For
                // example, 0 with a win gives 1000 + 5 = 1005.
                next.CasualMmr = (int)Math.Max(0, (next.CasualMmr == 0 ? payout.StartMmr : next.CasualMmr) + payout.MmrDelta);
                next.CasualRecords.Insert(0, new TimedBattleService.CasualRecord
                {
                    ResultId = payout.ResultId, BattleTime = payout.BattleTime, Outcome = payout.Outcome,
                });
                // Only the 20 newest records are kept, newest first.
                if (next.CasualRecords.Count > 20)
                {
                    next.CasualRecords.RemoveRange(20, next.CasualRecords.Count - 20);
                }
                // best and total belong to the copy, so the live state is untouched until the
                // commit.
                TimedBattleService.CasualStats best = next.CasualBest, total = next.CasualTotal;
                TimedBattleService.CasualStats stats = payout.Stats;
                best.PersonalScore = Math.Max(best.PersonalScore, stats.PersonalScore);
                best.Damage = Math.Max(best.Damage, stats.Damage);
                best.Kills = Math.Max(best.Kills, stats.Kills);
                best.Assists = Math.Max(best.Assists, stats.Assists);
                best.DamageTaken = Math.Max(best.DamageTaken, stats.DamageTaken);
                best.Healing = Math.Max(best.Healing, stats.Healing);
                total.PersonalScore += stats.PersonalScore;
                total.Damage += stats.Damage;
                total.Kills += stats.Kills;
                total.Assists += stats.Assists;
                total.DamageTaken += stats.DamageTaken;
                total.Healing += stats.Healing;
                var grants = new List<AwardGrant>();
                foreach (long pool in payout.Pools)
                {
                    grants.AddRange(_rewards.RollPoolBound(pool, s.Progress).Select(g => new AwardGrant(g.Item1, g.Item2, g.Item3, 0)));
                }
                byte[] state = JsonSerializer.SerializeToUtf8Bytes(next);
                // The award, the saved state and the obligation's delivery are one atomic plan.
                bool installed = await _character.ApplyAwardAsync(s, new AwardPlan(0, 0, grants),
                    0, null, null, null, 1, null, null, null, tx =>
                    {
                        tx.RoleBlob(row.RoleId, "timed_battle", state);
                        tx.Add(RoleObligations<CasualBattleObligationRow>.DeliverPlan(row));
                        // The event economy is recorded only when some grant has an entry other
                        // than 100 or 101.
                        if (grants.Any(g => g.Entry is not (100 or 101)))
                        {
                            tx.WithEventEconomy(EventEconomy.ForRole(_data, s, "casual-battle",
                                row.SourceKey, [], grants,
                                new { row.MatchId, payout.Won, payout.Stats.PersonalScore }));
                        }
                    }, true, () => s.TimedBattle = next, null, null, false, null);
                // A refused plan throws, leaving the obligation undelivered.
                if (!installed)
                {
                    throw new InvalidOperationException("Mock Battle settlement refused.");
                }
                paid = true;
            }
        }
        if (paid)
        {
            await _timedBattles.CasualSettledAsync(s);
        }
        // Also true when the match was already settled, so a repeat counts as delivered.
        return true;
    }

    internal Task<ReservationKey[]> LoginKeysAsync(long roleId) => _obligations.LoginKeysAsync(roleId);

    /// <summary>Deliver any pending payouts on login.</summary>
    public async Task LoginAsync(GameSession s)
    {
        if (s.Role is null || s.TimedBattle is null)
        {
            return;
        }
        long roleId = s.Role.Id;
        // Pending payouts are delivered while this session still holds the role.
        await _obligations.DeliverPendingAsync(s, roleId, () => s.Role?.Id == roleId);
    }

    private async Task GmAsync(GameSession s, string[] args)
    {
        switch (args.FirstOrDefault()?.ToLowerInvariant())
        {
            case "open":
                OpenForTest = true;
                await GmCommands.ReplyAsync(s, "Mock Battle sign-ups open (test aid).");
                return;
            case "close":
                OpenForTest = false;
                await GmCommands.ReplyAsync(s, "Mock Battle back on its schedule.");
                return;
            case "start":
                await FormAsync();
                await GmCommands.ReplyAsync(s, $"Mock Battle started, {_matches.Count} match(es) running (test aid).");
                return;
            case "at" when _active.TryGetValue(s, out Match? m) && long.TryParse(args.ElementAtOrDefault(1), out long at):
                // Moves the match clock so that it sits `at` seconds past Open, clamped to 0..659.
                m.Open = Now - Math.Clamp(at, 0, BattleSeconds - 1);
                await GmCommands.ReplyAsync(s, $"Mock Battle at {at} s (test aid).");
                return;
        }
        // An unknown command, or "at" without a match or a number, gets the usage text.
        throw new ArgumentException("open|close|start|at <seconds>");
    }

    private sealed class Player
    {
        public required GameSession Session;
        public required long Id;
        public required string Name;
        public required int Career;
        public required int Camp;
        public long Score;
        public long Kills;
        public long Assists;
        public long Damage;
        public long Taken;
        public long Healing;
        public long Deaths;
        public int Streak;
        /// <summary>
        /// Id of the drawn battlefield skill. 0 when none is held.
        /// </summary>
        public int Battlefield;
        /// <summary>
        /// Unix second from which revival is allowed.
        /// </summary>
        public long DeadUntil;
        public bool Left;
        /// <summary>
        /// Each attacker's last hit second, used for assists.
        /// </summary>
        public readonly Dictionary<GameSession, long> HitBy = [];
    }

    private sealed class Match
    {
        public required InstanceService.Room Room;
        public required long Open;
        public int Stage;
        public bool Ending;
        public bool Settled;
        public bool Announced;
        public bool Persisting;
        public int Failures;
        public long RetryAt;
        public CasualBattleObligationRow[]? Frozen;
        /// <summary>
        /// 660 seconds after Open. Both settlement and CanFight use it.
        /// </summary>
        public long Deadline => Open + BattleSeconds;
        public readonly Dictionary<GameSession, Player> Players = [];
        /// <summary>
        /// Camps 1 and 2 exist from the start, so scoring can index them directly.
        /// </summary>
        public readonly Dictionary<int, long> CampScore = new() { [1] = 0, [2] = 0 };
        /// <summary>
        /// Players whose scene finished loading inside the room. Only they receive broadcasts.
        /// </summary>
        public readonly HashSet<GameSession> Loaded = [];
        public readonly Dictionary<long, Romsg.DungeonResultNotify> Notices = [];
        // Camp → the chosen camp leader.
        public readonly Dictionary<int, long> TeamLeader = [];
        // Role → follow mode.
        public readonly Dictionary<long, Romsg.DungeonTeamFollowType> Follow = [];
        // Role → swapped position.
        public readonly Dictionary<long, int> PositionOverride = [];
        // Squad → flag.
        public readonly Dictionary<int, Romsg.DungeonTeamFlagInfo> Flags = [];
        // Squad → the rallying leader.
        public readonly Dictionary<int, long> Rally = [];
        public readonly Arena Arena = new();
    }

    /// <summary>The frozen settlement facts of one participant.</summary>
    public sealed class Payout
    {
        public long MatchId { get; set; }
        public long RoleId { get; set; }
        public long BattleTime { get; set; }
        public bool Won { get; set; }
        public int Outcome { get; set; }
        public long StartMmr { get; set; }
        public long MmrDelta { get; set; }
        public string ResultId { get; set; } = "";
        public TimedBattleService.CasualStats Stats { get; set; } = new();
        public List<long> Pools { get; set; } = [];
    }
}
