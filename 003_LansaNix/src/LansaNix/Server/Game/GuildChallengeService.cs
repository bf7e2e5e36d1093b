/*
 * Runs a guild-wide timed challenge. A guild manager picks a difficulty and a stage, members enter
 * a shared dungeon, and a win becomes a persisted clear record whose personal rewards and auction
 * lots are delivered afterwards. Request handlers take owner reservations for the guild, its
 * members and the caller, plus the single-permit _gate. They then recheck that the session still
 * has the same role, attachment and guild before acting. Guild state is normalised by State, which
 * resets on a season or cycle change. Clears commit first and are paid later per online owner,
 * with retries from login, settlement and the five-second sweep in Tick.
 */
using System.Globalization;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class GuildChallengeService : IGameTicker {
  /// <summary>
  /// Message ids for the snapshot notify, the info reply and the open reply.
  /// </summary>
  public const uint Notify = 83300, Info = 83301, Open = 83302;
  /// <summary>
  /// CallMembers is the reply id for a call request; CallMembersNotify is the notice pushed to each
  /// online guild member.
  /// </summary>
  public const uint CallMembers = 32266, CallMembersNotify = 32267;
  /// <summary>
  /// Minimum gap in seconds between successful member calls for one guild, enforced through
  /// _nextCall.
  /// </summary>
  private const long CallCooldownSeconds = 10;
  /// <summary>
  /// Daily activity id used for the schedule window, the activity config row and the cycle lookup.
  /// </summary>
  public const int Activity = 125;
  readonly GameData _data;
  readonly GuildStore _guilds;
  readonly GuildChallengeStore _store;
  readonly RoleStore _roles;
  readonly CharacterService _character;
  readonly FunctionService _functions;
  readonly SeasonService _seasons;
  readonly TimedTodoSchedule _schedule;
  readonly DailyActivityService _daily;
  readonly DungeonCatalog _catalog;
  readonly DungeonService _dungeons;
  readonly InstanceService _instances;
  readonly RewardService _rewards;
  readonly AuctionService _auctions;
  readonly AuctionStore _auctionStore;
  readonly SessionRegistry _sessions;
  readonly TimeProvider _clock;
  readonly GameLoop _loop;
  readonly ILogger<GuildChallengeService> _log;
  /// <summary>
  /// Maps a guild id to the Unix second before which another call gets result 161; it is written
  /// only on success and kept in memory only.
  /// </summary>
  readonly Dictionary<long, long> _nextCall = [];
  /// <summary>
  /// Last second that Tick examined, so sweep checks run at most once per second.
  /// </summary>
  long _lastSweep;
  /// <summary>
  /// Negative cycle id set by TestWindowAsync; while set it overrides the scheduled cycle in State.
  /// </summary>
  long? _testCycle;
  /// <summary>
  /// _sweeping blocks overlapping posted sweeps; _recoveryRequested folds repeated login requests
  /// into one posted recovery job.
  /// </summary>
  bool _sweeping, _recoveryRequested;
  /// <summary>
  /// Single permit taken after owner reservations by the handlers, settlement and recovery; each of
  /// these paths releases it in a finally block.
  /// </summary>
  readonly SemaphoreSlim _gate = new(1, 1);
  /// <summary>
  /// Latest dungeon attempt per guild. Nothing here removes entries, so Live filters out settled or
  /// closed attempts.
  /// </summary>
  readonly Dictionary<long, DungeonService.Attempt> _runs = [];
  /// <summary>
  /// Builds the guild state key, the challenge state key and a role key for each current member
  /// plus the caller, skipping non-positive ids and duplicates. Example: guild 7 with members 11
  /// and 12 and caller 13 gives two entity keys and role keys 11, 12 and 13.
  /// </summary>
  ReservationKey[] Keys(long guild, long role) {
    var id = guild.ToString(CultureInfo.InvariantCulture);
    var keys = new List<ReservationKey> { ReservationKey.Entity("guild", id, "state"), ReservationKey.Entity("guild_challenge", id, "state") };
    keys.AddRange((_guilds.Get(guild)?.Members.Keys.AsEnumerable() ?? []).Append(role).Where(value => value > 0).Distinct().Select(value => ReservationKey.Role(value)));
    return keys.ToArray();
  }
  /// <summary>
  /// Gives login the same key set a handler would reserve; a role with no guild reserves nothing.
  /// </summary>
  internal ReservationKey[] LoginKeys(long roleId) => _guilds.ForRole(roleId) is { } guildState ? Keys(guildState.Id, roleId) : [];
  /// <summary>
  /// Membership can change while waiting for reservations, so the key set is recomputed after
  /// entry. On a mismatch the gate and the scope are released and the loop retries. On return the
  /// caller holds both the scope and _gate, and must release the gate itself.
  /// </summary>
  async Task<LegacyOwnerScope> EnterWithGateAsync(string origin, long guild, long role) {
    var owners = _loop.Owners ?? throw new InvalidOperationException("Challenge owner registry is unavailable.");
    while (true) {
      var keys = Keys(guild, role);
      var ownerScope = await owners.EnterWithGateAsync(origin, _gate, keys);
      // The set comparison ignores order, so only an added or removed member or role causes a
      // retry.
      if (keys.ToHashSet().SetEquals(Keys(guild, role))) return ownerScope;
      _gate.Release();
      ownerScope.Dispose();
    }
  }
  /// <summary>
  /// Current Unix time in whole seconds; windows, cooldowns and run ends are compared against it.
  /// </summary>
  long Now => _clock.GetUtcNow().ToUnixTimeSeconds();
  /// <summary>
  /// Hooks run for each present member after a settlement result is sent; a failing hook is logged
  /// and the rest still run.
  /// </summary>
  public List<Action<GameSession>> Participated { get; } = [];
  public GuildChallengeService(GameData data, GuildStore guilds, GuildChallengeStore store, RoleStore roles,
    CharacterService character, FunctionService functions, SeasonService seasons, TimedTodoSchedule schedule,
    DailyActivityService daily, DungeonCatalog catalog, DungeonService dungeons, InstanceService instances,
    RewardService rewards, AuctionService auctions, AuctionStore auctionStore,
    SessionRegistry sessions, TimeProvider clock, GameLoop loop, ILogger<GuildChallengeService> log) {
    _data = data; _guilds = guilds; _store = store; _roles = roles; _character = character;
    _functions = functions; _seasons = seasons; _schedule = schedule; _daily = daily; _catalog = catalog; _dungeons = dungeons; _instances = instances; _rewards = rewards;
    _auctions = auctions; _auctionStore = auctionStore; _sessions = sessions; _clock = clock; _loop = loop; _log = log;
    // Routes the dungeon service's guild challenge entry requests to TryEnterAsync.
    dungeons.GuildChallengeEnter = TryEnterAsync;
  }
  /// <summary>
  /// Config rows for the current play book, ordered by level and re-evaluated on every access.
  /// </summary>
  IEnumerable<System.Text.Json.JsonElement> Configs => _data.Table("GuildChallengeConfig").Values.Where(r =>
    TowerService.FitsPlayBook(r, _seasons.PlayBook)).OrderBy(r => GameData.Int(r, "_iLevel"));
  /// <summary>
  /// Returns the first row at that level, or null when no row matches; callers turn null into
  /// result 82 or 28, or into no notice.
  /// </summary>
  System.Text.Json.JsonElement? Config(int difficulty) => Configs.Where(r => GameData.Int(r, "_iLevel") == difficulty).Select(r => (System.Text.Json.JsonElement?)r).FirstOrDefault();
  /// <summary>
  /// Reads an integer array field. A missing or non-array field gives an empty array, and
  /// non-numeric elements become 0.
  /// </summary>
  static int[] Values(System.Text.Json.JsonElement row, string field) => row.TryGetProperty(field, out var val) && val.ValueKind == System.Text.Json.JsonValueKind.Array
    ? val.EnumerateArray().Select(n => (int)(GameData.Number(n) ?? 0)).ToArray() : [];
  /// <summary>
  /// Personal claim key; the granted difficulty is stored as the value. Season 3, cycle 500, stage
  /// 2 gives "3:500:2".
  /// </summary>
  static string Claim(int season, long cycle, int stage) => $"{season}:{cycle}:{stage}";
  /// <summary>
  /// Identifies a completion without the room, so clears of the same stage in different rooms share
  /// one auction publication key.
  /// </summary>
  static string CompletionKey(Clear clear) => $"{clear.Guild}:{clear.Season}:{clear.Cycle}:{clear.Difficulty}:{clear.Stage}";
  /// <summary>
  /// Per-guild persisted state for one season and cycle; State rebuilds or resets it when either
  /// moves on.
  /// </summary>
  public sealed class GuildState {
    public int Season { get; set; }
    public long Cycle { get; set; }
    public bool Activated { get; set; }
    /// <summary>
    /// Unlocked is the highest level open this cycle; LastUnlocked keeps the value from before the
    /// latest cycle reset, for the screen.
    /// </summary>
    public int Unlocked { get; set; } = 1;
    public int LastUnlocked { get; set; } = 1;
    /// <summary>
    /// Highest level whose final stage was cleared. It survives cycle resets within a season and
    /// feeds the unlock conditions.
    /// </summary>
    public int PassedDifficulty { get; set; }
    public int Difficulty { get; set; }
    public int Stage { get; set; }
    /// <summary>
    /// Set once a manager selects a difficulty and stage; entry and member calls require it.
    /// </summary>
    public bool Selected { get; set; }
    public bool Complete { get; set; }
    /// <summary>
    /// Progress maps a difficulty to its highest cleared stage; BestTimeMs maps a difficulty to its
    /// fastest full pass in milliseconds.
    /// </summary>
    public Dictionary<int, int> Progress { get; set; } = [];
    public Dictionary<int, int> BestTimeMs { get; set; } = [];
    public List<int> AuctionEntries { get; set; } = [];
  }
  /// <summary>
  /// Maps a claim key to the difficulty at which that stage reward was granted; persisted as a role
  /// blob.
  /// </summary>
  public sealed class PersonalState { public Dictionary<string, int> Granted { get; set; } = []; }
  /// <summary>
  /// Item entry, count and bind value from one reward roll.
  /// </summary>
  public sealed record Good(int Entry, int Count, int Bind);
  /// <summary>
  /// Committed record of one won stage in one room. Its Id also includes the room, so settling the
  /// same room again reloads it instead of rolling new rewards.
  /// </summary>
  public sealed class Clear {
    public string Id { get; set; } = "";
    public long Guild { get; set; }
    public long Cycle { get; set; }
    public int Season { get; set; }
    public int PlayBook { get; set; }
    public int OpenDay { get; set; }
    public int Challenge { get; set; }
    public int Difficulty { get; set; }
    public int Stage { get; set; }
    public int StageTimeMs { get; set; }
    public int PassTimeMs { get; set; }
    public bool NewRecord { get; set; }
    /// <summary>
    /// Personal maps a role to its rolled goods and is empty for members who had already claimed;
    /// Delivered holds the roles already paid.
    /// </summary>
    public Dictionary<long, List<Good>> Personal { get; set; } = [];
    public HashSet<long> Delivered { get; set; } = [];
    public List<int> AuctionEntries { get; set; } = [];
    public bool AuctionPublished { get; set; }
  }
  /// <summary>
  /// Fixed description of a challenge run carried on the dungeon attempt. Settlement compares Cycle
  /// and End against current state, and the sweep compares End against the clock.
  /// </summary>
  internal sealed class Run {
    public required GuildChallengeService Owner { get; init; }
    public required long Guild { get; init; }
    public required long Cycle { get; init; }
    public required int Challenge { get; init; }
    public required int Difficulty { get; init; }
    public required int Stage { get; init; }
    public required long End { get; init; }
    /// <summary>
    /// Passes the challenge id, the stage and the end time to the dungeon as variables 901, 902 and
    /// 903.
    /// </summary>
    public IEnumerable<DungeonVar> Vars() => [
      new() { VarId = 901, Vi64 = { Challenge } }, new() { VarId = 902, Vi64 = { Stage } }, new() { VarId = 903, Vi64 = { End } }];
  }
  /// <summary>
  /// An item whose config _iType is 1 becomes a currency asset, and any other item an inventory
  /// asset; a missing item row throws.
  /// </summary>
  Economy.EconomyAsset Asset(int entry) {
    var item = _data.Row("ItemConfig", entry) ?? throw new InvalidOperationException($"Missing challenge reward item {entry}.");
    return new Economy.EconomyAsset(GameData.Int(item, "_iType") == 1 ? Economy.EconomyAssetKind.Currency : Economy.EconomyAssetKind.Item, entry);
  }
  static Economy.EconomyOwner RoleOwner(long role) => new(Economy.EconomyOwnerKind.Role, role.ToString(CultureInfo.InvariantCulture));
  /// <summary>
  /// Compartment a delivered asset lands in, matching the asset kind.
  /// </summary>
  static Economy.EconomyCompartment Held(Economy.EconomyAsset asset) => asset.Kind == Economy.EconomyAssetKind.Currency ? Economy.EconomyCompartment.Currency : Economy.EconomyCompartment.Inventory;
  /// <summary>
  /// Wraps effects with a fresh id, the actor's account and a millisecond timestamp; source fills
  /// both source fields. Throws when the actor role cannot be loaded.
  /// </summary>
  Economy.EconomyEnvelope Envelope(long actorRole, string kind, string source, IReadOnlyList<Economy.EconomyEffect> effects) {
    var actor = _roles.Get(actorRole) ?? throw new InvalidOperationException("Guild challenge actor is missing.");
    return new Economy.EconomyEnvelope(Guid.NewGuid().ToString("N"), actor.Account, actorRole, kind, source, source, _clock.GetUtcNow().ToUnixTimeMilliseconds(), effects, []);
  }
  /// <summary>
  /// One Pending source leg per role and item entry, summing duplicate rolls; entries 100 and 101
  /// get no leg. Two rolls of entry 5 with counts 2 and 3 give one +5 leg.
  /// </summary>
  List<Economy.EconomyEffect> ClearEffects(Clear clear) {
    var effects = new List<Economy.EconomyEffect>();
    foreach (var (role, goods) in clear.Personal) foreach (var good in goods.Where(g => g.Entry is not (100 or 101)).GroupBy(g => g.Entry))
      effects.Add(new(Asset(good.Key), RoleOwner(role), Economy.EconomyCompartment.Pending, good.Sum(g => (long)g.Count), Economy.EconomyLegKind.Source, Economy.EconomyReason.ActivityReward));
    return effects;
  }
  /// <summary>
  /// If the goods were already claimed, each entry is sunk out of Pending. Otherwise each entry
  /// becomes a pair numbered 1, 2, and so on: one leg out of Pending and a matching leg into the
  /// held compartment.
  /// </summary>
  List<Economy.EconomyEffect> DeliveryEffects(long role, IReadOnlyList<Good> goods, bool claimed) {
    var effects = new List<Economy.EconomyEffect>();
    var transfer = 0;
    foreach (var delivery in goods.Where(g => g.Entry is not (100 or 101)).GroupBy(g => g.Entry)) {
      var asset = Asset(delivery.Key);
      var quantity = delivery.Sum(g => (long)g.Count);
      if (claimed) effects.Add(new(asset, RoleOwner(role), Economy.EconomyCompartment.Pending, -quantity, Economy.EconomyLegKind.Sink, Economy.EconomyReason.ExplicitDestruction));
      else {
        effects.Add(new(asset, RoleOwner(role), Economy.EconomyCompartment.Pending, -quantity, Economy.EconomyLegKind.Transfer, Economy.EconomyReason.ChallengePendingDelivery, ++transfer));
        effects.Add(new(asset, RoleOwner(role), Held(asset), quantity, Economy.EconomyLegKind.Transfer, Economy.EconomyReason.ChallengePendingDelivery, transfer));
      }
    }
    return effects;
  }
  /// <summary>
  /// Guild of the session's role, or null when there is no role or no guild.
  /// </summary>
  GuildStore.State? Guild(GameSession s) => s.Role is null ? null : _guilds.ForRole(s.Role.Id);
  /// <summary>
  /// A member counts as manager when their official value appears in the GuildChallengeSet
  /// parameter array; without that array nobody qualifies.
  /// </summary>
  bool IsManager(GameSession s, GuildStore.State g) => g.Members.TryGetValue(s.Role!.Id, out var m)
    && _data.Table("PublicParamConfig").TryGetValue("GuildChallengeSet", out var set) && set.ValueKind == JsonValueKind.Array
    && set.EnumerateArray().Any(v => GameData.Number(v) == m.Official);
  /// <summary>
  /// Requires loaded progress, ready activities, the current season and play book, the activity's
  /// level requirement and function gate, and at least one config row.
  /// </summary>
  bool Available(GameSession s) => s.Progress is not null && s.ActivitiesReady && s.SeasonState?.SeasonId == _seasons.SeasonId && s.SeasonState.PlayBookId == _seasons.PlayBook
    && _data.Row("DailyActivityConfig", Activity) is { } activity && s.Progress.Level >= GameData.Int(activity, "_iiLv")
    && _functions.IsOpen(s, (int)GameData.Int(activity, "_iFunction")) && Configs.Any();
  /// <summary>
  /// The guild's tracked attempt, but only while it is unsettled and its room is open.
  /// </summary>
  DungeonService.Attempt? Live(long guild) => _runs.GetValueOrDefault(guild) is { Settled: false, Room.Closed: false } attempt ? attempt : null;
  /// <summary>
  /// Returns the highest level whose condition passes, skipping rows with no condition row. A
  /// sub-condition starting with 3031 compares the season day with its second value. One starting
  /// with 6510 needs PassedDifficulty to reach the level of the config row named by its second
  /// value. Any other sub-condition fails. An empty sub-condition list passes.
  /// </summary>
  int Unlocked(GuildState state) {
    int unlocked = 0;
    // Season day counted from 1, so 90000 seconds after the start gives floor(1.04) + 1 = 2. The
    // free-day flag makes every day check pass.
    long day = _seasons.OpenContent.ServerDayFree ? long.MaxValue : (long)Math.Floor((Now - _seasons.StartTime) / 86400.0) + 1;
    foreach (var row in Configs) {
      if (_data.Row("LC_ConditionList", GameData.Int(row, "_kCondition")) is not { } condition) continue;
      bool passed = true;
      foreach (var item in condition.GetProperty("m_kSubConditionList").EnumerateArray()) {
        var kData = item.GetProperty("m_kData");
        long left = (long)(GameData.Number(kData[0]) ?? 0), right = (long)(GameData.Number(kData[1]) ?? 0);
        passed &= left == 3031 ? day >= right
          : left == 6510 && _data.Row("GuildChallengeConfig", right) is { } difficulty
            && state.PassedDifficulty >= GameData.Int(difficulty, "_iLevel");
      }
      if (passed) unlocked = Math.Max(unlocked, (int)GameData.Int(row, "_iLevel"));
    }
    return unlocked;
  }
  /// <summary>
  /// Normalises the guild state without saving it; changed tells the caller to persist. A new
  /// season starts fresh. A cycle reset happens when there is no cycle yet, or when the cycle
  /// differs and either the window is open now or the stored cycle is a negative test cycle and a
  /// real one exists. A reset keeps PassedDifficulty and best times and clears everything else for
  /// the cycle.
  /// </summary>
  GuildState State(long guild, out bool changed) {
    changed = false;
    var state = _store.Load(guild);
    if (state.Season != _seasons.SeasonId) { state = new GuildState { Season = _seasons.SeasonId }; changed = true; }
    var current = _schedule.CurrentOrNext(Activity);
    // A test cycle overrides the schedule; with no schedule entry the cycle is 0.
    var cycle = _testCycle ?? current?.Start ?? 0;
    if (state.Cycle == 0 || cycle != state.Cycle && (current?.Contains(Now) == true || state.Cycle < 0 && cycle > 0)) {
      state.Cycle = cycle; state.Activated = current?.Contains(Now) == true; state.LastUnlocked = state.Unlocked; state.Unlocked = Unlocked(state);
      state.Difficulty = 0; state.Stage = 0; state.Selected = state.Complete = false;
      state.Progress.Clear(); state.AuctionEntries.Clear(); changed = true;
      return state;
    }
    // A cycle adopted before its window opened is activated, with unlocks recomputed, on the first
    // load inside the window.
    if (!state.Activated && current?.Contains(Now) == true) { state.Activated = true; state.Unlocked = Unlocked(state); changed = true; }
    return state;
  }
  GuildState State(long guild) => State(guild, out _);
  /// <summary>
  /// Saves state in a transaction whose economy envelope has no effects but a unique source, so
  /// each save records its actor and kind.
  /// </summary>
  async Task SaveStateAsync(long guild, GuildState state, long actor, string kind) {
    var tx = _roles.NewTransaction();
    _store.EnlistState(guild, state, tx);
    var reference = Guid.NewGuid().ToString("N");
    tx.WithEconomy(Envelope(actor, kind, $"guild-challenge:state:{guild}:{reference}", []));
    await _roles.CommitAsync(tx, "guild-challenge/state");
  }
  /// <summary>
  /// Saves only when State changed something; handlers call this under the gate before reading
  /// state.
  /// </summary>
  async Task<GuildState> EnsureStateAsync(long guild, long actor) {
    var state = State(guild, out bool changed);
    if (changed) await SaveStateAsync(guild, state, actor, "guild-challenge-cycle");
    return state;
  }
  /// <summary>
  /// Cached on the session and loaded from the role blob at most once; a missing blob gives a new
  /// empty state.
  /// </summary>
  PersonalState Personal(GameSession s) => s.GuildChallenge ??= _roles.LoadGuildChallenge(s.Role!.Id) is { } b
    ? JsonSerializer.Deserialize<PersonalState>(b)! : new PersonalState();
  /// <summary>Build the authoritative Guild Challenge screen and setup state for one joined member.</summary>
  internal GuildDungeonChallengeSync Snapshot(GameSession s) {
    // Without a guild, returns a default screen with recommended difficulty 1. A stage shows as
    // rewarded only when its claim for this season and cycle was granted at this same level.
    var response = new GuildDungeonChallengeSync { DataInfo = new GuildChallenge(), RecommendDifficulty = 1 };
    if (Guild(s) is not { } guild) return response;
    var state = State(guild.Id);
    var personal = Personal(s);
    response.DataInfo.CurTimeMaxDiffiulty = state.Unlocked;
    response.DataInfo.LastTimeMaxDiffiulty = state.LastUnlocked;
    response.DataInfo.AuctionRewards.Add(state.AuctionEntries);
    foreach (var row in Configs) {
      int level = (int)GameData.Int(row, "_iLevel");
      var info = new ChallengeDifficultyInfo { Difficulty = level };
      foreach (var stage in Values(row, "_kStageId")) info.StageReward[stage] = personal.Granted.GetValueOrDefault(Claim(state.Season, state.Cycle, stage)) == level;
      response.DataInfo.DifficultyInfo[level] = info;
    }
    response.CurDifficulty = state.Difficulty; response.CurStage = state.Stage;
    response.RecommendDifficulty = Math.Max(1, state.Unlocked);
    // The screen locks once the final stage is cleared or a live run has started.
    response.LockState = state.Complete || Live(guild.Id) is { Started: true };
    response.DungeonNtf = CallNotice(state, Live(guild.Id)?.Room.Id ?? 0);
    return response;
  }
  /// <summary>
  /// Returns a notice only while a selection exists, the window is open and the config exists.
  /// </summary>
  DungeonCallMemberNtf? CallNotice(GuildState state, long uid) {
    if (!state.Selected || !_schedule.IsOpen(Activity) || Config(state.Difficulty) is not { } config) return null;
    var dungeonIds = Values(config, "_kDungeonId");
    // Stage is 1-based, so stage 2 maps to the second dungeon id.
    if (state.Stage <= 0 || state.Stage > dungeonIds.Length) return null;
    return new DungeonCallMemberNtf {
      Difficulty = state.Difficulty, SceneEntryID = dungeonIds[state.Stage - 1],
      Endtime = _schedule.CurrentOrNext(Activity)!.End, UId = uid,
      CallData = new SceneCallData { GuildChallengeData = new() { ConfigId = (int)GameData.Int(config, "_iGuildChallengeId") } }
    };
  }
  /// <summary>
  /// Schedules a recovery, ensures guild state and sends the snapshot, without taking the gate.
  /// </summary>
  public async Task LoginAsync(GameSession s) {
    s.GuildChallenge = null;
    // DeliverAsync only pays sessions whose personal state is loaded, so it is reloaded here
    // before recovery is requested.
    Personal(s);
    RequestRecovery();
    if (Guild(s) is { } g) await EnsureStateAsync(g.Id, s.Role!.Id);
    await s.SendGameAsync(Notify, Snapshot(s));
  }
  public async Task InfoAsync(GameSession s) {
    // Role, attachment and guild are captured before waiting. A session that relogged, reattached
    // or changed guild while queued then gets result 464 instead of acting on a stale identity.
    long guild = Guild(s)?.Id ?? 0;
    var role = s.Role;
    var attachment = s.Attachment;
    using var ownerScope = await EnterWithGateAsync("guild-challenge/info", guild, s.Role?.Id ?? 0);
    try {
      if (!ReferenceEquals(s.Role, role) || !ReferenceEquals(s.Attachment, attachment) || Guild(s)?.Id != guild) {
        await s.SendGameAsync(Info, new GuildDungeonChallengeResp { Result = 464 });
        return;
      }
      if (Guild(s) is { } g) await EnsureStateAsync(g.Id, s.Role!.Id);
      await s.SendGameAsync(Info, new GuildDungeonChallengeResp { Result = Guild(s) is null ? 464 : 0, Data = Snapshot(s) });
    } finally { _gate.Release(); }
  }
  public async Task OpenAsync(GameSession s, GuildDungeonChallengeOpenReq req) {
    long guild = Guild(s)?.Id ?? 0;
    var role = s.Role;
    var attachment = s.Attachment;
    using var ownerScope = await EnterWithGateAsync("guild-challenge/open", guild, s.Role?.Id ?? 0);
    try {
      if (!ReferenceEquals(s.Role, role) || !ReferenceEquals(s.Attachment, attachment) || Guild(s)?.Id != guild) {
        await s.SendGameAsync(Open, new GuildDungeonChallengeOpenResp { Result = 464, Difficulty = req.Difficulty, Stage = req.Stage });
        return;
      }
      var g = Guild(s);
      var config = Config(req.Difficulty);
      var state = g is null ? null : await EnsureStateAsync(g.Id, s.Role!.Id);
      // The first failing check sets the code, in this order: guild, availability, manager,
      // window, config and stage, unlock, completion or live run, stage skipping. With progress 2,
      // stages 1 to 3 pass.
      int code = g is null ? 464 : !Available(s) ? 28 : !IsManager(s, g) ? 466 : !_schedule.IsOpen(Activity) ? 5801
        : config is not { } resolvedConfig || !Values(resolvedConfig, "_kStageId").Contains(req.Stage) ? 82 : req.Difficulty > state!.Unlocked ? 28
        : state.Complete || Live(g.Id) is not null ? 7107 : req.Stage > state.Progress.GetValueOrDefault(req.Difficulty) + 1 ? 82 : 0;
      if (code == 0) {
        // A successful selection is saved and pushed to every online guild member.
        state!.Difficulty = req.Difficulty; state.Stage = req.Stage; state.Selected = true;
        await SaveStateAsync(g!.Id, state, s.Role!.Id, "guild-challenge-open");
        await BroadcastAsync(g.Id);
      }
      await s.SendGameAsync(Open, new GuildDungeonChallengeOpenResp { Result = code, Difficulty = req.Difficulty, Stage = req.Stage });
    } finally { _gate.Release(); }
  }
  public async Task CallMembersAsync(GameSession s, DungeonCallMemberReq req) {
    var owner = this;
    long guildId = Guild(s)?.Id ?? 0;
    var role = s.Role;
    var attachment = s.Attachment;
    DungeonCallMemberNtf? notice = null;
    int code;
    // The gate is released before the reply and fan-out, so slow sends do not hold up other
    // challenge work.
    using (var ownerScope = await owner.EnterWithGateAsync("guild-challenge/call", guildId, s.Role?.Id ?? 0)) {
      try {
        var g = !ReferenceEquals(s.Role, role) || !ReferenceEquals(s.Attachment, attachment) || Guild(s)?.Id != guildId ? null : Guild(s);
        var state = g is null ? null : await EnsureStateAsync(g.Id, s.Role!.Id);
        // The notice carries the caller's role id as its uid; a completed cycle gives no notice
        // and so result 82.
        notice = state is null || state.Complete ? null : CallNotice(state, s.Role!.Id);
        // After the shared checks, a non-zero requested dungeon must match the selected stage's
        // scene, and the cooldown must have passed.
        code = g is null ? 464 : !Available(s) ? 28 : !IsManager(s, g) ? 466 : !_schedule.IsOpen(Activity) ? 5801
          : notice is null ? 82 : req.DungeonID != 0 && req.DungeonID != notice.SceneEntryID ? 82
          : Now < _nextCall.GetValueOrDefault(g.Id) ? 161 : 0;
        // A success at second 1000 blocks further calls from this guild until second 1010.
        if (code == 0) _nextCall[g!.Id] = Now + CallCooldownSeconds;
      } finally { _gate.Release(); }
    }
    await s.SendGameAsync(CallMembers, new DungeonCallMemberRsp { DungeonID = req.DungeonID, Result = code });
    if (code != 0) return;
    // Members are matched by guild id at send time. A failed send is logged and the loop
    // continues; cancellation is not caught.
    foreach (var p in _sessions.All().Where(p => p.Role is not null && owner.Guild(p) is { } g && g.Id == guildId)) try { await p.SendGameAsync(CallMembersNotify, notice); } catch (Exception ex) when (ex is not OperationCanceledException) { LogCallFailed(owner._log, ex, p.Role?.Id); }
  }
  [LoggerMessage(Level = LogLevel.Warning, Message = "Guild Challenge call failed for {Role}")]
  static partial void LogCallFailed(ILogger logger, Exception error, long? role);
  /// <summary>
  /// Returns false only for scenes that are not challenge dungeons, leaving them to the dungeon
  /// service; every other outcome replies and returns true.
  /// </summary>
  internal async Task<bool> TryEnterAsync(GameSession s, EnterDungeonReq req) {
    if (!_data.Table("GuildChallengeConfig").Values.Any(c => Values(c, "_kDungeonId").Contains((int)req.SceneEntry))) return false;
    long guildId = Guild(s)?.Id ?? 0;
    var role = s.Role;
    var attachment = s.Attachment;
    using var ownerScope = await EnterWithGateAsync("guild-challenge/enter", guildId, s.Role?.Id ?? 0);
    try {
      if (!ReferenceEquals(s.Role, role) || !ReferenceEquals(s.Attachment, attachment) || Guild(s)?.Id != guildId) {
        await s.SendGameAsync(30400, new EnterDungeonRsp { Result = 464 });
        return true;
      }
      var g = Guild(s);
      var state = g is null ? null : await EnsureStateAsync(g.Id, s.Role!.Id);
      var config = state is null ? null : Config(state.Difficulty);
      var attempt = g is null ? null : Live(g.Id);
      // A member whose previous attempt for this guild has settled may re-enter even while still
      // in that instance.
      bool restarting = s.DungeonAttempt is { Settled: true, GuildChallenge: { } previous } && previous.Guild == g?.Id;
      // Entry is refused for non-empty init data or params. It needs a selected, incomplete state
      // and a live run that has not started and has fewer active members than _iLimitNum. The
      // scene must match the selected stage.
      int code = g is null ? 464 : !Available(s) ? 28 : !_schedule.IsOpen(Activity) ? 5801
        : req.InitData?.CalculateSize() > 0 || req.Param?.CalculateSize() > 0 ? 82 : s.SceneLoading ? 284
        : s.Dead ? 28 : s.InstanceId != 0 && !restarting ? 7107 : config is not { } cfg || state is not { Selected: true, Complete: false } ? 28
        : attempt?.Started == true ? 7107
        : attempt?.Room.ActiveMembers.Count >= GameData.Int(cfg, "_iLimitNum") ? 3507
        : Values(cfg, "_kDungeonId")[state!.Stage - 1] != req.SceneEntry ? 82 : 0;
      // If every check passes but the catalog has no plan, the result is 3720.
      var plan = code == 0 ? _catalog.GuildChallenge(req.SceneEntry, (int)GameData.Int(config!.Value, "_iLimitNum")) : null;
      if (code == 0 && plan is null) code = 3720;
      await s.SendGameAsync(30400, new EnterDungeonRsp { Result = code });
      if (code != 0) return true;
      // Joins the live run when there is one. Otherwise a new run captures the cycle, challenge
      // id, difficulty, stage and window end, so later state edits do not change it.
      var run = attempt?.GuildChallenge ?? new Run {
        Owner = this, Guild = g!.Id, Cycle = state!.Cycle, Challenge = (int)GameData.Int(config!.Value, "_iGuildChallengeId"),
        Difficulty = state.Difficulty, Stage = state.Stage, End = _schedule.CurrentOrNext(Activity)!.End };
      var created = await _dungeons.EnterGuildChallengeAsync(s, plan!, run, attempt);
      // A returned attempt becomes the guild's tracked run.
      if (created is not null) _runs[g!.Id] = created;
      await BroadcastAsync(g!.Id);
      return true;
    } finally { _gate.Release(); }
  }
  /// <summary>
  /// Runs without the gate. The sender must be a manager of the run's guild, loaded in the open,
  /// unsettled room. Start also needs no earlier start, an open window, time before the run end,
  /// and every active member loaded and not loading.
  /// </summary>
  internal async Task ClientEventAsync(GameSession s, ClientDungeonEvent req) {
    if (s.DungeonAttempt is not { GuildChallenge: { } run } attempt || s.InstanceId != attempt.Room.Id || s.SceneLoading || attempt.Room.Closed || attempt.Settled
      || Guild(s) is not { } guild || guild.Id != run.Guild || !IsManager(s, guild)) return;
    if (req.StrCmd == "DungeonGiveUp") await _dungeons.StopGuildChallengeAsync(attempt);
    else if (req.StrCmd == "DungeonStart" && !attempt.Started && _schedule.IsOpen(Activity) && Now < run.End
      && attempt.Room.ActiveMembers.All(m => !m.Session.SceneLoading && attempt.Loaded.Contains(m.Session))) {
      await _dungeons.StartGuildChallengeAsync(attempt);
      await BroadcastAsync(guild.Id);
    }
  }
  /// <summary>
  /// Takes the realm-wide reservation and then the gate. Only members who are active, loaded, in
  /// the room, with a role and still in the run's guild count as present.
  /// </summary>
  internal async Task SettleAsync(DungeonService.Attempt attempt, bool won) {
    var owners = _loop.Owners;
    using var ownerScope = owners is null ? null : await owners.EnterAsync("guild challenge settlement", [ReservationKey.Realm]);
    await _gate.WaitAsync();
    try {
      var run = attempt.GuildChallenge!;
      var present = attempt.Room.ActiveMembers.Select(m => m.Session).Where(p => attempt.Loaded.Contains(p) && p.InstanceId == attempt.Room.Id
        && p.Role is not null && Guild(p)?.Id == run.Guild).ToArray();
      var state = await EnsureStateAsync(run.Guild, attempt.Leader);
      // A win succeeds only with present members, the same cycle, time before the run end, an open
      // window, and an unchanged season and play book.
      bool success = won && present.Length > 0 && state.Cycle == run.Cycle && Now < run.End && _schedule.IsOpen(Activity) && attempt.PlayBook == _seasons.PlayBook && attempt.SeasonId == _seasons.SeasonId;
      Clear? clear = null;
      if (success) {
        try {
        var id = $"{run.Guild}:{attempt.SeasonId}:{run.Cycle}:{run.Difficulty}:{run.Stage}:{attempt.Room.Id}";
        clear = _store.LoadClear(id);
        if (clear is null) {
          // Stage time is at least 1 ms. Pass time adds the fastest earlier clear of each lower
          // stage: a stage-3 run of 40000 ms plus bests of 30000 and 35000 gives 105000.
          int stageMs = Math.Max(1, (int)(_loop.Now - attempt.StartedAt).TotalMilliseconds);
          int passMs = stageMs + _store.Clears(run.Guild, attempt.SeasonId, run.Cycle, run.Difficulty)
            .Where(c => c.Stage < run.Stage).GroupBy(c => c.Stage).Sum(g => g.Min(c => c.StageTimeMs));
          clear = new Clear {
            Id = id, Guild = run.Guild, Cycle = run.Cycle, Season = attempt.SeasonId, PlayBook = attempt.PlayBook,
            OpenDay = Math.Max(1, (_clock.GetLocalNow().Date - _seasons.Start.Date).Days + 1), Challenge = run.Challenge,
            Difficulty = run.Difficulty, Stage = run.Stage, StageTimeMs = stageMs, PassTimeMs = passMs
          };
          // Single requires exactly one matching reward row; otherwise it throws and the catch
          // below marks the settlement failed.
          var rewards = _data.Table("GuildChallengeRewardConfig").Values
            .Single(r => GameData.Int(r, "_iGuildChallengeId") == run.Challenge && GameData.Int(r, "_iStage") == run.Stage);
          // Earlier clears are matched on season, cycle and stage only.
          var priors = _store.Clears().Where(c => c.Season == attempt.SeasonId && c.Cycle == run.Cycle && c.Stage == run.Stage).ToArray();
          foreach (var member in present) {
            // A member already granted this claim, or holding goods in a prior clear of the stage,
            // gets an empty list, so each stage pays a member once per cycle.
            bool claimed = Personal(member).Granted.ContainsKey(Claim(attempt.SeasonId, run.Cycle, run.Stage)) || priors.Any(c => c.Personal.TryGetValue(member.Role!.Id, out var goods) && goods.Count > 0);
            clear.Personal[member.Role!.Id] = claimed ? [] : Roll(GameData.Int(rewards, "_kRewardStagePersonal"), member).Select(g => new Good(g.Item1, g.Item2, g.Item3)).ToList();
          }
          // Progress for a difficulty only moves forward.
          state.Progress[run.Difficulty] = Math.Max(state.Progress.GetValueOrDefault(run.Difficulty), run.Stage);
          int finalStage = Values(Config(run.Difficulty)!.Value, "_kStageId").Max();
          // Clearing the highest stage completes the cycle and sets a record when there is no best
          // yet or the pass is strictly faster; otherwise the selection moves to the next stage.
          if (run.Stage == finalStage) {
            state.Complete = true; state.PassedDifficulty = Math.Max(state.PassedDifficulty, run.Difficulty);
            clear.NewRecord = !state.BestTimeMs.TryGetValue(run.Difficulty, out int best) || passMs < best;
            if (clear.NewRecord) state.BestTimeMs[run.Difficulty] = passMs;
          } else state.Stage = run.Stage + 1;
          // State, clear and pending ledger legs commit together, with the first present member as
          // actor.
          var tx = _roles.NewTransaction();
          _store.EnlistState(run.Guild, state, tx);
          _store.EnlistClear(clear, tx);
          tx.WithEconomy(Envelope(present[0].Role!.Id, "guild-challenge-clear", "guild-challenge:clear:" + clear.Id,
            ClearEffects(clear)));
          await _roles.CommitAsync(tx, "guild-challenge/clear");
        }
        // A delivery failure after commit is only logged; the clear stays pending for recovery and
        // the win still stands.
        try { await DeliverAsync(clear); }
        catch (Exception ex) { _log.LogError(ex, "Committed Guild Challenge clear {Clear} delivery deferred", clear.Id); }
        }
        catch (Exception ex) {
          // Any failure up to and including the commit reports a failed result with no clear.
          success = false;
          clear = null;
          _log.LogError(ex, "Guild Challenge clear commit failed for guild {Guild}, room {Room}", run.Guild, attempt.Room.Id);
        }
      }
      // Every present member gets the result. Reward amounts are listed only for delivered owners,
      // while auction entries are shown to all.
      foreach (var p in present) {
        p.Attack = null;
        var notice = new DungeonResNotify { DungeonEntry = attempt.Plan.SceneEntry, Res = success ? DungeonRes.Success : DungeonRes.Fail, Data = new() {
          GuildChallengeData = new() { PassDifficultTime = clear?.PassTimeMs ?? 0, IsNew = clear?.NewRecord ?? false } } };
        if (clear is not null) {
          // A committed clear is visible only to successfully delivered owners; others recover it at login.
          if (clear.Delivered.Contains(p.Role!.Id)) foreach (var good in clear.Personal.GetValueOrDefault(p.Role.Id, [])
            .GroupBy(g => g.Entry)) notice.Rewards[good.Key] = good.Sum(g => (long)g.Count);
          notice.AuctionRewards.Add(clear.AuctionEntries);
        }
        try { await p.SendGameAsync(30403, notice); }
        catch (Exception ex) { _log.LogWarning(ex, "Guild Challenge result delivery failed for {Role}", p.Role?.Id); }
        foreach (var action in Participated) try { action(p); } catch (Exception ex) { _log.LogError(ex, "Guild Challenge participation hook failed for {Role}", p.Role?.Id); }
      }
      // Refreshes every online guild member after settlement.
      await BroadcastAsync(run.Guild);
    } finally { _gate.Release(); }
  }
  /// <summary>
  /// Uses the group value for the current play book, or the default column when that value is 0.
  /// Rolls bound awards for the member's progress and season day. A missing group row throws.
  /// </summary>
  List<(int Item1, int Item2, int Item3)> Roll(long group, GameSession s) {
    var row = _data.Row("MultiverseGroupConfig", group) ?? throw new InvalidOperationException($"Missing challenge reward group {group}");
    long award = GameData.Int(row, $"_iValue_{_seasons.PlayBook}");
    if (award == 0) award = GameData.Int(row, "_iValue_default");
    return _rewards.RollAuctionAwardBound(award, s.Progress, Math.Max(1, (_clock.GetLocalNow().Date - _seasons.Start.Date).Days + 1));
  }
  /// <summary>
  /// Pays each undelivered role that is online with loaded personal state; offline roles stay
  /// pending. The in-memory clear and session change only in the committed callback, so a refused
  /// exchange throws and leaves them unchanged.
  /// </summary>
  async Task DeliverAsync(Clear clear) {
    var pending = new Dictionary<long, List<Good>>(clear.Personal.Where(p => !clear.Delivered.Contains(p.Key)));
    foreach (var (role, goods) in pending) {
      var s = _sessions.All().FirstOrDefault(p => p.Role?.Id == role && p.GuildChallenge is not null);
      if (s is not null) {
        using (await CharacterService.Lock(s)) {
          // The role can change while waiting for the lock; that role is then skipped and stays
          // pending.
          if (s.Role?.Id != role) continue;
          var next = new PersonalState { Granted = new(Personal(s).Granted) };
          string key = Claim(clear.Season, clear.Cycle, clear.Stage);
          // A claim already present empties the persisted goods and sinks them from Pending
          // instead of paying them.
          bool claimed = next.Granted.ContainsKey(key);
          if (!claimed) next.Granted[key] = clear.Difficulty;
          var paid = clear.Delivered.ToHashSet(); paid.Add(role);
          // A JSON round trip copies the clear, so the pending transaction does not alter the live
          // clear before it commits.
          var persisted = JsonSerializer.Deserialize<Clear>(JsonSerializer.SerializeToUtf8Bytes(clear))!;
          persisted.Delivered = paid;
          if (claimed) persisted.Personal[role] = [];
          var packets = await _character.ExchangeLockedAsync(s, [], [], null, false, false,
            tx => { tx.RoleBlob(role, "guild_challenge", JsonSerializer.SerializeToUtf8Bytes(next));
              tx.Add(new GuildChallengeClearPlan(persisted));
              tx.WithEconomy(Envelope(role, "guild-challenge-delivery", $"guild-challenge:deliver:{clear.Id}:{role}",
                DeliveryEffects(role, goods, claimed))); },
            boundGoods: claimed ? [] : [.. goods.Select(g => (g.Entry, g.Count, g.Bind))],
            committed: () => { s.GuildChallenge = next; clear.Delivered = paid; clear.Personal = persisted.Personal; });
          if (packets is null) throw new InvalidOperationException("Guild Challenge personal award refused");
        }
        // Sends the item change after the character lock is released.
        await _character.ItemsChangedAsync(s);
      }
      // Pending financial payloads remain durable until the owner receives them.
    }
    // Publishes at most once per clear. A non-zero result leaves it unpublished so a later
    // delivery pass retries.
    if (clear.AuctionPublished) return;
    // Source-key prefix used to find the auction items created for this completion.
    var prefix = $"guild:challenge:{clear.Guild}:{clear.Challenge}:{clear.Stage}:{CompletionKey(clear)}:";
    var publication = await _auctions.PublishGuildChallengeAsync(CompletionKey(clear), clear.Guild, clear.Challenge, clear.Stage,
      [.. clear.Personal.Keys], committedParticipants: true, rewardPlayBook: clear.PlayBook, rewardOpenDay: clear.OpenDay);
    if (publication != 0) {
      _log.LogWarning("Guild Challenge auction {Clear} deferred: {Result}", clear.Id, publication);
      return;
    }
    clear.AuctionEntries = [.. _auctionStore.Items().Where(i => i.SourceKey.StartsWith(prefix, StringComparison.Ordinal)).Select(i => i.Entry)];
    clear.AuctionPublished = true;
    var state = _store.Load(clear.Guild);
    // Collects published clears of the cycle, using this clear in place of its stored copy. Takes
    // the first clear per completion key, so two rooms clearing one stage do not double the
    // entries.
    var entries = _store.Clears(clear.Guild, clear.Season, clear.Cycle).Where(c => c.Id != clear.Id).Append(clear)
      .Where(c => c.AuctionPublished).GroupBy(CompletionKey).SelectMany(g => g.First().AuctionEntries).ToList();
    var tx = _roles.NewTransaction();
    _store.EnlistClear(clear, tx);
    // The state is updated only while the guild is still on the clear's season and cycle.
    if (state.Cycle == clear.Cycle && state.Season == clear.Season) { state.AuctionEntries = entries; _store.EnlistState(clear.Guild, state, tx); }
    var actor = clear.Personal.Keys.FirstOrDefault();
    tx.WithEconomy(Envelope(actor, "guild-challenge-auction-published", "guild-challenge:auction:" + clear.Id, []));
    await _roles.CommitAsync(tx, "guild-challenge/auction-published");
  }
  async Task BroadcastAsync(long guild) { foreach (var p in _sessions.All().Where(p => p.Role is not null && Guild(p) is { } g && g.Id == guild))
    try { await p.SendGameAsync(Notify, Snapshot(p)); } catch (Exception ex) { _log.LogWarning(ex, "Guild Challenge sync failed for {Role}", p.Role?.Id); } }
  /// <summary>
  /// The flag resets when the job starts, so a login during a running recovery posts another one.
  /// </summary>
  void RequestRecovery() { if (_recoveryRequested) return; _recoveryRequested = true; _loop.PostRuntime(async () => { _recoveryRequested = false; await RecoverAsync(); }, "guild challenge recovery request"); }
  internal async Task RecoverAsync() {
    // When nothing is pending, returns before taking the realm reservation.
    if ((await _store.PendingAsync()).Count == 0) return;
    var owners = _loop.Owners;
    using var ownerScope = owners is null ? null : await owners.EnterAsync("guild challenge recovery", [ReservationKey.Realm]);
    await _gate.WaitAsync();
    try {
      // Errors are logged per clear and the loop moves on to the next one.
      foreach (var clear in _store.Pending()) try { await DeliverAsync(clear); }
        catch (Exception ex) { _log.LogError(ex, "Guild Challenge clear {Clear} remains pending", clear.Id); }
    } finally { _gate.Release(); }
  }
  /// <summary>
  /// Opening is ignored when a real window is already open and no test is active; otherwise it
  /// allocates one negative test cycle and a 5400-second window. Closing moves the window into the
  /// past, stops unsettled test runs, then clears the test. Each daily-ready session then resyncs.
  /// </summary>
  public async Task TestWindowAsync(bool open) {
    if (open) {
      if (_testCycle is null && _schedule.IsOpen(Activity)) return;
      _testCycle ??= -_roles.AllocateInstanceId();
      _schedule.TestWindows[Activity] = new(Now, Now + 5400);
    } else {
      _schedule.TestWindows[Activity] = new(Now - 2, Now - 1);
      foreach (var attempt in _runs.Values.Where(a => !a.Settled && !a.Room.Closed && a.GuildChallenge!.Cycle < 0).ToArray()) await _dungeons.StopGuildChallengeAsync(attempt);
      _testCycle = null; _schedule.TestWindows.Remove(Activity);
    }
    await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role is not null && s.DailyReady), async s => {
      await _daily.SyncEventsAsync(s);
      if (Guild(s) is { } g) await EnsureStateAsync(g.Id, s.Role!.Id);
      await s.SendGameAsync(Notify, Snapshot(s));
    });
  }
  /// <summary>
  /// Counts only while a test cycle is active and its window end has passed.
  /// </summary>
  bool TestWindowExpired => _testCycle is not null && _schedule.TestWindows.TryGetValue(Activity, out var win) && Now >= win.End;
  /// <summary>
  /// Selects unsettled open runs that are past their end, outside the window, or from another
  /// season or play book.
  /// </summary>
  DungeonService.Attempt[] RunsToStop() => _runs.Values.Where(a => !a.Settled && !a.Room.Closed && (Now >= a.GuildChallenge!.End || !_schedule.IsOpen(Activity)
    || a.SeasonId != _seasons.SeasonId || a.PlayBook != _seasons.PlayBook)).ToArray();
  /// <summary>
  /// Checks at most once per second and never while a sweep is pending. The conditions are
  /// evaluated again inside the posted job, since they can change before it runs.
  /// </summary>
  public void Tick(GameTime _) {
    if (_sweeping || Now == _lastSweep) return;
    _lastSweep = Now;
    bool stop = TestWindowExpired || RunsToStop().Length > 0;
    // Recovery runs on every Unix second divisible by 5.
    bool recover = Now % 5 == 0;
    if (!stop && !recover) return;
    _sweeping = true;
    _loop.PostRuntime(async () => { try {
      if (stop) {
        var owners = _loop.Owners;
        using var ownerScope = owners is null ? null : await owners.EnterAsync("guild challenge sweep", [ReservationKey.Realm]);
        if (TestWindowExpired) await TestWindowAsync(false);
        foreach (var attempt in RunsToStop()) await _dungeons.StopGuildChallengeAsync(attempt);
      }
      if (recover) await RecoverAsync();
    } finally { _sweeping = false; } }, "guild challenge sweep");
  }
}
