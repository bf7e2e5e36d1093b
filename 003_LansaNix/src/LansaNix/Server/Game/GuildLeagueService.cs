/*
 * Holds the core of the league service: loading the saved league state, reading tuning values from
 * config tables, committing state changes, and showing capture circles and flag carriers to
 * clients. The constructor loads the persisted state, or starts an empty one, and wires the guild
 * service hooks and the "league" GM command. State changes are copied, saved in one role
 * transaction by CommitAsync, and published to _state only after that commit returns. Access is
 * serialized by EnterAsync, which takes the single-permit gate, together with a realm reservation
 * when an owner registry exists. Circles are first sent as a full view by ShowCirclesAsync, and
 * PublishCirclesAsync then sends only the circles whose data changed. Flag changes are queued on
 * the session's owner and sent only when the carried value differs from the one cached on the
 * session.
 */
using Microsoft.Extensions.Options;
using Romsg;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using System.Text.Json;

namespace LansaNix.Server.Game;

/// <summary>
/// Guild League PvP: the persisted league state, the capture circles of a match
/// field and the flag carrier state of its fighters.
/// </summary>
public sealed partial class GuildLeagueService : IGameTicker
{
    // Custom data slots of a capture circle and of a fighter.
    private const long CircleProgressKey = 12, CircleLockKey = 13, CircleStateKey = 14,
        CircleCountKey = 15, CircleIdKey = 16;
    /// <summary>
    /// FlagStateKey is the custom data id that SyncFlagAsync caches on the session's world state
    /// and sends to viewers.
    /// </summary>
    private const long FlagStateKey = 19, IsFlagKey = 20;
    private long _circleSerial;

    /// <summary>
    /// Template id given to every capture circle entity built by CircleEntity.
    /// </summary>
    private const int CircleNpc = 4800000;
    /// <summary>
    /// Dungeon variable id that OccupyVar uses to carry the occupied circle.
    /// </summary>
    private const int OccupyNpcVar = 10103;
    private const long CircleUidBase = 18014398509481984;

    /// <summary>MgrData: the cup's schedule and state for a guild.</summary>
    public const uint MgrData = 30410;
    /// <summary>Info: the session's guild's group standing.</summary>
    public const uint Info = 30411;
    /// <summary>GroupInfo: a whole group's standing.</summary>
    public const uint GroupInfo = 30412;
    /// <summary>ResultNotify: a guild's round result.</summary>
    public const uint ResultNotify = 30414;
    /// <summary>SyncNotify: a sync instruction to a member.</summary>
    public const uint SyncNotify = 30415;
    /// <summary>TitleNotify: a guild just earned a title.</summary>
    public const uint TitleNotify = 30432;
    /// <summary>EventNotify: an in-field event, to a team.</summary>
    public const uint EventNotify = 30433;

    /// <summary>Sub-function of the major Function: player ↔ the live league cup.</summary>
    public const int Function = 60;

    /// <summary>
    /// Collaborators injected once by the constructor and never reassigned.
    /// </summary>
    private readonly GameData _data;
    private readonly AccountStore _accounts;
    private readonly RoleStore _roles;
    private readonly GuildStore _guilds;
    private readonly GuildService _guildService;
    private readonly FunctionService _functions;
    private readonly SeasonService _seasons;
    private readonly GuildLeagueCalendar _calendar;
    private readonly SessionRegistry _sessions;
    private readonly InstanceService _instances;
    private readonly SceneService _scene;
    private readonly WorldData _maps;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private readonly MailService _mail;
    private readonly AuctionService _auctions;
    private readonly World _world;

    /// <summary>
    /// Single-permit gate that EnterAsync waits on, so only one caller at a time is in the league's
    /// exclusive section.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);
    private readonly Dictionary<string, Match> _matches = [];
    private readonly Dictionary<(long, int), long[]> _subGroups = [];
    private readonly IOptions<ServerOptions> _options;
    private readonly TimeProvider _clock;
    private readonly GameLoop _loop;
    private readonly Microsoft.Extensions.Logging.ILogger<GuildLeagueService> _log;
    /// <summary>Callbacks run when a match is committed.</summary>
    public List<Action<int, IReadOnlyDictionary<long, long>>> MatchCommitted { get; } = [];
    /// <summary>
    /// Replaced only after a successful commit in CommitAsync, so it always matches what was last
    /// persisted by this instance.
    /// </summary>
    private LeagueState _state;
    private long _lastSweep;
    private readonly HashSet<GameSession> _switching = [];
    private bool _sweeping;            // One settlement scan at a time.
    private bool _settling;
    private (int tournament, int round) _filledRound;
    private int _mailedCup;

    private const long MaxGuildPoint = 3000;
    private const int EndGrace = 60;
    private const long GuildFlag = 200, GuildCapture = 60, GuildHold = 10, GuildKill = 2;
    private const long HoldSeconds = 12;
    private const long PersonalKill = 20, PersonalAssist = 2, PersonalFlagTaken = 65,
        PersonalFlagDelivered = 200, PersonalCapture = 65, PersonalHold = 1, PersonalHoldSeconds = 6;
    private const int FortifySeconds = 30;
    private const int BossMinutes = 3, SecondWaveMinutes = 5, BossWaveMinutes = 10;
    private const long MoraleKill = 1, MoraleGuard = 30, MoraleCommander = 100, MoraleBoss = 600;
    private const int RespawnProtection = 4801001;
    private const int ReviveSeconds = 10;
    private const int AssistSeconds = 10;
    private const int BossPoint = 30;
    private const int SubBoss = 4800027;

    public GuildLeagueService(GameData data, AccountStore accounts, RoleStore roles, GuildStore guilds,
        GuildService guildService, FunctionService functions, SeasonService seasons, GuildLeagueCalendar calendar,
        SessionRegistry sessions, InstanceService instances, SceneService scene, WorldData maps,
        CombatService combat, BuffService buffs, MailService mail, AuctionService auctions, World world,
        GmCommands gm, IOptions<ServerOptions> options, TimeProvider clock, GameLoop loop,
        Microsoft.Extensions.Logging.ILogger<GuildLeagueService> log)
    {
        _data = data;
        _accounts = accounts;
        _roles = roles;
        _guilds = guilds;
        _guildService = guildService;
        _functions = functions;
        _seasons = seasons;
        _calendar = calendar;
        _sessions = sessions;
        _instances = instances;
        _scene = scene;
        _maps = maps;
        _combat = combat;
        _buffs = buffs;
        _mail = mail;
        _auctions = auctions;
        _world = world;
        _options = options;
        _clock = clock;
        _loop = loop;
        _log = log;
        // Reads the stored league blob synchronously, because the constructor cannot await.
        var saved = accounts.ReadSync<byte[]>(new TerritoryRealmReadPlan(RealmStateKind.GuildLeague));
        // A missing blob starts a fresh state; a stored blob is assumed to deserialize to a
        // non-null state.
        _state = saved != null ? JsonSerializer.Deserialize<LeagueState>(saved)! : new LeagueState();
        // Routes the guild service's league requests to this class's three core handlers.
        guildService.League = new GuildService.LeagueHooks(MgrDataCoreAsync, InfoCoreAsync, GroupInfoCoreAsync);
        HookBattle();
        // The help text lists register, fill and status; any other argument falls through to
        // status.
        gm.Register("league",
            "register | fill | status (Guild League test aid: register the current or next tournament now; fill your guild's elite roster now; show it)",
            GmAsync);
    }

    private async Task GmAsync(GameSession s, string[] args)
    {
        string reply;
        // With no arguments or an unknown one, both branches are skipped and the status report is
        // built instead.
        if (args.Length != 0 && args[0] == "register")
            reply = await RegisterNowAsync();
        else if (args.Length != 0 && args[0] == "fill")
            reply = await FillNowAsync(s);
        else
        {
            var info = _calendar.Info(Now);
            // A session without a role, or a role without a guild, ends with "your guild is not
            // placed".
            var guild = s.Role == null ? null : _guilds.ForRole(s.Role.Id);
            var group = guild == null ? null : GroupOf(guild.Id);
            // With no cup yet, the group count and the settled round both read 0.
            reply = $"Tournament {info.Index} {info.EStatus} open={info.Open} start={info.StartTime} end={info.EndTime}; " +
                $"registered {_state.Index}, groups {_state.Cup?.Groups.Count ?? 0}, round settled {_state.Cup?.SettledRound ?? 0}" +
                (group == null ? "; your guild is not placed" : $"; your guild: tier {group.Tier} group {group.Order}");
        }
        await GmCommands.ReplyAsync(s, reply);
    }

    /// <summary>
    /// Unix seconds taken from the injected clock, so time-based logic follows whatever
    /// TimeProvider is supplied.
    /// </summary>
    private long Now => _clock.GetUtcNow().ToUnixTimeSeconds();

    internal LeagueState State => _state;

    /// <summary>A numeric GuildSettingConfig value, or the fallback when absent.</summary>
    private long Setting(string name, long fallback) =>
        _data.Table("GuildSettingConfig").TryGetValue(name, out var row) &&
        row.TryGetProperty("_kValue", out var value) &&
        GameData.Number(value) is { } number
            ? (long)number
            : fallback;

    /// <summary>A PublicParamConfig array as numbers; empty when absent.</summary>
    private long[] Param(string name)
    {
        // A missing name or a non-array value gives an empty array rather than an error.
        if (!_data.Table("PublicParamConfig").TryGetValue(name, out var row) || row.ValueKind != JsonValueKind.Array)
            return [];
        // Entries that are not numbers become 0, and fractions are truncated by the cast.
        return row.EnumerateArray().Select(x => (long)GameData.Number(x).GetValueOrDefault()).ToArray();
    }

    /// <summary>
    /// First rank row whose _iRank equals the tier, or null when no row matches.
    /// </summary>
    private JsonElement? Rank(int tier) =>
        _data.Table("GuildLeagueRankConfig").Values
            .Where(r => GameData.Int(r, "_iRank") == tier)
            .Select(r => (JsonElement?)r)
            .FirstOrDefault();

    /// <summary>
    /// Every _iRank value in ascending order; duplicates are kept.
    /// </summary>
    private int[] Tiers =>
        _data.Table("GuildLeagueRankConfig").Values
            .Select(r => (int)GameData.Int(r, "_iRank"))
            .Order()
            .ToArray();

    /// <summary>
    /// Never below 1: a missing rank row, or an _iGroupNum of 0 or less, gives one group.
    /// </summary>
    private int Groups(int tier) =>
        Rank(tier) is { } rank ? (int)Math.Max(1L, GameData.Int(rank, "_iGroupNum")) : 1;

    private static ReservationKey LeagueKey => ReservationKey.Entity("realm", "GuildLeague", "state");

    /// <summary>
    /// Deep copy by a JSON round trip, so edits to the copy leave _state untouched; only serialized
    /// members survive.
    /// </summary>
    private static LeagueState Copy(LeagueState value) =>
        JsonSerializer.Deserialize<LeagueState>(JsonSerializer.SerializeToUtf8Bytes(value))!;

    private static void Save(LeagueState value, RoleItemPlanBuilder tx) =>
        tx.Add(new RealmStatePlan(RealmStateKind.GuildLeague, JsonSerializer.SerializeToUtf8Bytes(value)));

    /// <summary>Persists the next league state in one transaction, then publishes it.</summary>
    private async Task CommitAsync(LeagueState next, string label, Action<RoleItemPlanBuilder>? more = null)
    {
        var tx = _roles.NewTransaction();
        Save(next, tx);
        // Lets callers add their own plans to the same transaction, so those plans and the league
        // state commit together.
        more?.Invoke(tx);
        // If the commit throws, the next line is skipped and _state keeps its previous value.
        await _roles.CommitAsync(tx, "guild-league/" + label);
        _state = next;
    }

    /// <summary>Enters the league's exclusive section; without an owner registry only the
    /// gate is taken and null is returned.</summary>
    private async Task<IDisposable?> EnterAsync(string origin)
    {
        var owners = _loop.Owners;
        // With no owner registry only the gate is taken, and the caller receives null instead of a
        // handle.
        if (owners == null)
        {
            await _gate.WaitAsync();
            return null;
        }
        // Takes the gate together with the realm reservation and returns the handle the registry
        // gives.
        return await owners.EnterWithGateAsync("guild-league/" + origin, _gate, [ReservationKey.Realm]);
    }

    /// <summary>The circle id of a capture region, from GuildSettingConfig's
    /// GuildLeagueOccupyNoticeType pairs, else its index in CapturePoints.</summary>
    private int CircleId(int region)
    {
        if (_data.Table("GuildSettingConfig")
                .TryGetValue("GuildLeagueOccupyNoticeType", out var setting) &&
            setting.TryGetProperty("_kValue", out var values) &&
            values.ValueKind == JsonValueKind.Array)
        {
            // The first pair whose first number equals the region wins; a non-numeric second
            // element yields 0.
            foreach (var pair in values.EnumerateArray())
                if (pair.ValueKind == JsonValueKind.Array && pair.GetArrayLength() > 1 &&
                    GameData.Number(pair[0]) == region)
                    return (int)GameData.Number(pair[1]).GetValueOrDefault();
        }
        // Fallback when no pair matches: the region's index in CapturePoints, or -1 if it is
        // absent there.
        return Array.IndexOf(CapturePoints, region);
    }

    private static CustomData LongData(long id, long value) => new()
        { Id = id, CustomParam = new CustomParam { Tp = CustomParam.Types.ParamType.Long, LongParam = value } };

    /// <summary>A circle's custom data: capture progress, fortify lock, owning camp,
    /// the blue and red attacker counts, and the circle id.</summary>
    private CustomData[] CircleData(Match m, Point p, long now, long stay)
    {
        // Blue maps to +100, Red to -100, and anything else to 0, so progress runs from -100 to
        // +100.
        static long Side(int camp) => camp == Blue ? 100 : camp == Red ? -100 : 0;
        var before = m.Camp(p.Owner);
        var progress = Side(before);
        // Progress moves toward the challenger only while a challenger exists and the fortify time
        // has passed.
        if (p.Challenger != 0 && now >= p.FortifiedUntil)
        {
            // Fraction of the stay time already spent in the circle, clamped to 0..1; a stay of 0
            // or less counts as done at once. Example: Blue owner (+100), Red challenger, stay 6,
            // 3 s elapsed: t = 0.5, so progress = 100 + (-100 - 100) * 0.5 = 0.
            var t = stay <= 0 ? 1d : Math.Clamp((now - p.Since) / (double)stay, 0, 1);
            progress = (long)Math.Round(progress + (Side(m.Camp(p.Challenger)) - progress) * t);
        }
        var count = new CustomParam { Tp = CustomParam.Types.ParamType.ListLong };
        count.ListLongParam.Add([p.Blue, p.Red]);
        // The lock slot carries the owner's camp while fortified and 0 otherwise; the state slot
        // always carries the owner's camp.
        return
        [
            LongData(CircleProgressKey, progress),
            LongData(CircleLockKey, now < p.FortifiedUntil ? before : 0),
            LongData(CircleStateKey, before),
            new CustomData { Id = CircleCountKey, CustomParam = count }
            , LongData(CircleIdKey, p.Circle)
        ];
    }
    /// <summary>
    /// Circle entity placed at the point's position, using the point's uid and the circle template.
    /// </summary>
    private EntityBase CircleEntity(Match m, Point p, long now, long stay) => new()
    {
        Uuid = (ulong)p.Uid, EntityTemplateID = CircleNpc, EntityType = 2, Name = "",
        EntityCamp = 0, State = EntityState.Alive, NotifyType = EntityBase.Types.NotifyType.All,
        MovementInfo = new MovementInfo { Pos = new Vec3 { X = p.At.X, Y = p.At.Y, Z = p.At.Z },
            ServerTime = MonsterService.NowMs, MoveType = MovementType.MoveTypeNone },
        CustomDatas = { CircleData(m, p, now, stay) },
    };
    /// <summary>Shows the match field's capture circles to a session and resets its
    /// fighter's circle presence.</summary>
    private async Task ShowCirclesAsync(GameSession s, Match m)
    {
        // A field with no circles sends nothing and leaves the fighter's InCircle as it was.
        if (m.Main.Points.Count == 0) return;
        var now = Now;
        // Uses a 6-second stay when the setting is absent.
        var stay = Setting("GuildLeagueTriggerStayAreaTime", 6);
        var view = new AoIViewChangeData();
        foreach (var p in m.Main.Points.Values)
        {
            view.Bases.Add(CircleEntity(m, p, now, stay));
        }
        // Sends all circles at once as an AoI view change with message 31037.
        await s.SendGameAsync(31037u, view);
        // Clears the fighter's circle presence after the circles are shown.
        if (s.Role != null && m.Main.Fighters.TryGetValue(s.Role.Id, out var fighter)) fighter.InCircle = 0;
    }
    /// <summary>Repaints each circle whose custom data changed since it was last shown.</summary>
    private async Task PublishCirclesAsync(Match m, long now, long stay)
    {
        foreach (var point in m.Main.Points.Values)
        {
            var custom = CircleData(m, point, now, stay);
            // Builds a text signature of the custom data; an unchanged signature means the clients
            // already show this state.
            var value = string.Join(";", custom.Select(v => v.CustomParam.ToString()));
            if (value == point.Shown) continue;
            point.Shown = value;
            // Each changed circle is sent to every session in Present(m.Main) as message 31018.
            await SendAllAsync(Present(m.Main), 31018u, new CustomDataChange
            {
                EntityId = point.Uid,
                CustomDatas = { custom },
            });
        }
    }
    /// <summary>A Guild League sub-dungeon reports its occupied circle in DungeonVar 10103.</summary>
    private static DungeonEventNotify OccupyVar(Match m, long circle)
    {
        var notify = new DungeonEventNotify
        {
            DungeonEntry = m.Main.Scene,
            EventType = DungeonEventType.DungeonEventDungeonVarChange,
            StageNum = 2,
            LevelNum = 1,
        };
        // The event has fixed stage and level numbers, and it carries the circle as the sole value
        // of the occupy variable.
        notify.Vars.Add(Var(OccupyNpcVar, [circle]));
        return notify;
    }
    /// <summary>Queues a flag carrier sync for the session on its owner.</summary>
    private void PostFlag(GameSession s)
    {
        // Runs the sync on the session's owner instead of the caller.
        _loop.PostOwned(s, () => SyncFlagAsync(s), "guild league flag");
    }
    private async Task SyncFlagAsync(GameSession s)
    {
        // Does nothing while the session has no role or progress, or is still loading a scene.
        if (s.Role == null || s.Progress == null || s.SceneLoading) return;
        // 1 when the fighter's located match field lists this role among its carriers, else 0.
        var carried = Locate(s) is var loc && loc is { Item1.Carriers: var carriers }
            && carriers.Contains(s.Role.Id) ? 1L : 0;
        // Skips when the cached value already matches; with no cache it skips only when not
        // carrying, so 0 is first sent only after a 1.
        if (s.WorldState.CustomData.TryGetValue(FlagStateKey, out var current)
                ? current.CustomParam.LongParam == carried
                : carried == 0) return;
        var custom = LongData(FlagStateKey, carried);
        // Caches a clone, so the message sent below does not share its object with the cached
        // state.
        s.WorldState.CustomData[FlagStateKey] = custom.Clone();
        var change = new CustomDataChange { EntityId = s.Role.Id, CustomDatas = { custom } };
        // The session itself plus every session viewing it receives the change.
        List<GameSession> watchers = [s, .. _world.Viewers(s)];
        await SendAllAsync(watchers, 31018u, change);
    }
}
