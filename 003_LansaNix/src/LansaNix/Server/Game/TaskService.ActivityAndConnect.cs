/*
 * Advances and accepts quests from several sources: cargo stacking, season-treasure activity
 * groups, weekly chicken tasks, login counts, adventure chains, and party ("connect") events such
 * as intimacy on delivery, shared boss clears and party AFK minutes. All of them read and write
 * the per-session task state in `session.Tasks`, where `Infos` holds live entries and
 * `CompleteTaskNum` marks deliveries. Public mutators take `LockTasksAsync` before touching that
 * state, then finish with a flush, a settle or a progress call. The constructor subscribes the
 * service to combat, character, skill, equipment and card events, and registers the projections
 * that are merged into every task sync.
 */
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using System.Runtime.CompilerServices; using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Game;

/// <summary>
/// Quest progress: acceptance when a character becomes eligible, kill-driven target counting.
/// Progress persists in <c>DBTaskInfo</c>.
/// </summary>
public sealed partial class TaskService
{
    /// <summary>Counts a cargo stack toward the cargo task while it runs on its own map, and answers the client.</summary>
    public async Task GoodsStackAsync(GameSession session)
    {
        const long cargoTask = 10103150;
        // The gate is held for the whole method, so the `BeforeProgress` hook, the counting and
        // the client reply all run under the same lock.
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        var tasks = session.Tasks;
        // Counting needs four things: the task exists and is running, the player is on the task's
        // own map, and it has a two-element cargo target with a positive amount. Otherwise the
        // reply carries `TaskRequirements`.
        bool ok = tasks is not null && tasks.Infos.TryGetValue(cargoTask, out var info) && info.Status == Running
            && ContextMapMatches(session, Defs()[cargoTask]) && Defs()[cargoTask].Targets.Any(t => t is [TCargo, > 0]);
        // Adds exactly one per stack, and the filter limits it to this single task.
        if (ok) await ProgressCoreAsync(session, TCargo, _ => 1, d => d.Id == cargoTask);
        await session.SendGameAsync(GoodsStack, new Romsg.TaskGoodsStackResp { Result = ok ? 0 : ErrorCodes.TaskRequirements });
    }
    /// <summary>
    /// Lazily builds a map from task id to son type for season-treasure rows that have a loaded
    /// definition, then caches it for the service's lifetime. If the table repeats a task id,
    /// `ToDictionary` throws.
    /// </summary>
    private Dictionary<long, int> ActivityTasks() => _activityTasks ??= _data.Table("TaskConfig").Values
        .Where(r => r.ValueKind == JsonValueKind.Object && GameData.Int(r, "_iTaskType") == SeasonTreasureType && Defs().ContainsKey(GameData.Int(r, "_iTaskID")))
        .ToDictionary(r => GameData.Int(r, "_iTaskID"), r => (int)GameData.Int(r, "_iTaskSonType"));
    /// <summary>
    /// A task is open when the hook's groups contain `(SeasonTreasureType, son)`. Callers that
    /// already hold the groups pass them in to avoid a second hook call. With no hook, the result
    /// is false.
    /// </summary>
    private bool ActivityTaskOpen(GameSession session, long id, IReadOnlyDictionary<(int, int), bool> groups = null) => ActivityTasks().TryGetValue(id, out var son) && (groups ?? OpenActivityTaskGroups?.Invoke(session))?.ContainsKey((SeasonTreasureType, son)) == true;
    private int AcceptActivityTasks(GameSession session)
    {
        var groups = OpenActivityTaskGroups?.Invoke(session);
        if (groups is not { Count: > 0 }) return 0;
        var added = 0;
        // The epoch is scaled to the millisecond unit of `StartTime`, so 86400 becomes 86400000. A
        // missing daily record gives 0, which turns off the reset below.
        long daily = (session.Daily?.DailyEpoch ?? 0) * 1000;
        foreach (var (id, son) in ActivityTasks()) if (groups.TryGetValue((SeasonTreasureType, son), out var isEvent))
        {
            // Only groups flagged as events (value true) reset daily. A task started before the
            // current daily boundary loses both its entry and its delivery count, so the check
            // below treats it as new and accepts it again.
            if (isEvent && daily > 0 && session.Tasks.Infos.TryGetValue(id, out var old) && old.StartTime < daily)
            {
                session.Tasks.Infos.Remove(id);
                session.Tasks.CompleteTaskNum.Remove(id);
            }
            // Accepts only tasks that are neither live nor delivered and whose requirements pass.
            // `added` reports how many were accepted.
            if (!Active(session, id) && !IsDelivered(session, id) && Ready(session, Defs()[id])) { Accept(session, id); added++; }
        }
        return added;
    }
    /// <summary>
    /// A season-treasure task with `Deliver` 0 can be claimed only while its group is open.
    /// </summary>
    private bool ActivityClaim(GameSession session, TaskDef def) =>
        def.Type == SeasonTreasureType && def.Deliver == 0 && ActivityTaskOpen(session, def.Id);
    private void CountLogin(GameSession session)
    {
        // Adds one login to every running task that has a known definition.
        foreach (var info in session.Tasks.Infos.Values.Where(i => i.Status == Romsg.TaskState.Running))
            if (Defs().TryGetValue(info.TaskId, out var def)) StepLoginTargets(session, def, info);
    }
    private void StartLoginTargets(GameSession session, long id)
    {
        if (session.Tasks.Infos.TryGetValue(id, out var info)) StepLoginTargets(session, Defs()[id], info);
    }
    private void StepLoginTargets(GameSession session, TaskDef def, Romsg.TaskInfo info)
    {
        // Bounded by both lengths, so a definition and a stored entry of different sizes never
        // index past either one.
        for (int i = 0; i < def.Targets.Length && i < info.CompleteNum.Count; i++)
        {
            var target = def.Targets[i];
            if (target is [TLogin, > 0])
                info.CompleteNum[i] = Math.Min(Required(session, target), Math.Max(0L, info.CompleteNum[i]) + 1);
        }
    }
    /// <summary>
    /// Unknown ids give type 0.
    /// </summary>
    public int TypeOf(long taskId) => Defs().TryGetValue(taskId, out var d) ? d.Type : 0;
    /// <summary>Advances the water-the-sapling dailies by one watering.</summary>
    public Task OnSaplingWateredAsync(GameSession session) =>
        ProgressAsync(session, TWaterSapling, t => t.Length == 3 && t[0] == TWaterSapling ? 1 : 0);
    /// <summary>Starts an adventure chain: every stage replaces any earlier attempt and the first stage is accepted.</summary>
    internal async Task StartAdventureRitualAsync(GameSession session, IReadOnlyList<long> chain)
    {
        using var gate = await LockTasksAsync(session);
        // An empty chain, or an unknown first stage, leaves the state untouched.
        if (session.Tasks is null || chain.Count == 0 || !Defs().ContainsKey(chain[0])) return;
        // Clearing every stage's entry and delivery count lets each later stage be accepted again
        // through `SetAdventureRitualAsync`'s `next`.
        foreach (var id in chain) { session.Tasks.Infos.Remove(id); session.Tasks.CompleteTaskNum.Remove(id); }
        Accept(session, chain[0]);
        await FlushAsync(session, false);
    }
    /// <summary>Drives an adventure chain stage.
    /// <paramref name="taskId"/> counts up to <paramref name="value"/>, at most one short of its target;
    /// <paramref name="complete"/> finishes the task at its full target, optionally accepting <paramref name="next"/> (only while that stage is idle).</summary>
    internal async Task SetAdventureRitualAsync(GameSession session, long taskId, long value, bool complete, long next = 0)
    {
        using var gate = await LockTasksAsync(session);
        if (session.Tasks is null || !Defs().TryGetValue(taskId, out var def)) return;
        if (!Active(session, taskId))
        {
            if (IsDelivered(session, taskId) && !complete) return;      // progress steps count a delivered stage no further
            if (!IsDelivered(session, taskId)) Accept(session, taskId); // finishing (or priming) a stage brings it into being first
        }
        // This is checked again after acceptance. A delivered stage called with `complete` stays
        // inactive, so no count is written, but `next` can still be accepted.
        if (Active(session, taskId) && def.Targets.Length > 0)
        {
            var info = session.Tasks.Infos[taskId];
            // The goal is at least 1. With goal 5, a value of 9 stores 4 and a value of −2 stores
            // 0. With goal 1, a non-completing call always stores 0.
            long goal = Math.Max(1, Required(session, def.Targets[0]));
            info.CompleteNum[0] = complete ? goal : Math.Clamp(value, 0L, goal - 1);
        }
        // The next stage starts only on completion, and only if it is known, idle and undelivered.
        if (complete && next != 0 && Defs().ContainsKey(next) && !Active(session, next) && !IsDelivered(session, next)) Accept(session, next);
        await SettleAsync(session);
    }
    /// <summary>
    /// Ids of chicken-type rows that have definitions, sorted ascending and cached, so acceptance
    /// follows id order.
    /// </summary>
    private long[] ChickenTasks() => _chickenTasks ??= _data.Table("TaskConfig").Values
        .Where(r => r.ValueKind == JsonValueKind.Object).Select(r => new TaskConfig(r)).Where(t => t.TaskType == ChickenTaskType && Defs().ContainsKey(t.TaskId)).Select(t => t.TaskId).Order().ToArray();
    private int AcceptChickenTasks(GameSession session)
    {
        // Returns 0 without side effects when there are no chicken tasks or the chicken function
        // is closed for this session.
        if (ChickenTasks().Length == 0 || !_functions.IsOpen(session, ChickenFunction)) return 0;
        long weekly = (session.Daily?.WeeklyEpoch ?? 0) * 1000;
        var added = 0;
        foreach (var id in ChickenTasks()) // finished/open work from last week is replaced once.
        {
            // Unlike activity tasks, every chicken task that started before the weekly boundary is
            // dropped, whether or not it was finished.
            if (weekly > 0 && session.Tasks.Infos.TryGetValue(id, out var old) && old.StartTime < weekly)
            {
                session.Tasks.Infos.Remove(id);
                session.Tasks.CompleteTaskNum.Remove(id);
            }
            if (!Active(session, id) && !IsDelivered(session, id) && Ready(session, Defs()[id])) { Accept(session, id); added++; }
        }
        return added;
    }
    private static async Task NotifyChickenFinishedAsync(GameSession session, IEnumerable<long> finished)
    {
        // Sends one reward notice per finished id. The id is narrowed to `int` for the message.
        foreach (var id in finished) await session.SendGameAsync(TaskRewardNotice, new Romsg.TaskRewardNotify { RewardType = Romsg.ETaskRewardNum.Chicken, TaskId = (int)id });
    }
    /// <summary>Open activity task groups by (type, son type).</summary>
    public Func<GameSession, IReadOnlyDictionary<(int type, int son), bool>> OpenActivityTaskGroups { get; set; }
    /// <summary>Party roster of a role.</summary>
    public Func<long, IReadOnlyList<long>> PartyMembers { get; set; }
    /// <summary>Delivering a sociality quest gains intimacy with every party mate.</summary>
    public Action<GameSession, IReadOnlyList<long>, int> GainIntimacy { get; set; }
    /// <summary>Intimacy of a sociality action ([opcode, npc]): the sum of the npc's FriendValue
    /// rewards of kind 107. -1 when the action can't be priced this way.</summary>
    private long SocialityIntimacy(string[] action)
    {
        // A relation list counts as filled when it is an array holding a row that is not an array,
        // or a row with any non-string or non-empty-string value. For example, `[["",""]]` is not
        // filled, but `[[1]]` is.
        static bool Filled(JsonElement? rows) => rows is { ValueKind: JsonValueKind.Array } arr
            && arr.EnumerateArray().Any(r => r.ValueKind != JsonValueKind.Array || r.EnumerateArray().Any(v => v.ValueKind != JsonValueKind.String || v.GetString() != ""));
        // The action must be exactly `[opcode, npc]`, with the npc parsed as an invariant-culture
        // integer.
        if (action.Length != 2 || !long.TryParse(action[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var npc))
            return -1;
        if (SocialRelationsConfig.Get(_data, npc) is not { } rel)
            return -1;
        if (Filled(rel.BrotherhoodValue) || Filled(rel.LoveValue) || Filled(rel.MasterValue))
            return -1; // secondary relations
        var gain = 0L;
        // Empty rows and `[0]` are skipped. Rows led by `GainIntimacyAction` with a reward from 1
        // to `int.MaxValue` add their reward. Any other row makes the whole action unpriceable.
        // For example, rows `[GainIntimacyAction,5]` and `[GainIntimacyAction,3]` give 8.
        foreach (var pair in rel.FriendValue) switch (pair)
        {
            case [] or [0]: break;
            case [GainIntimacyAction, var reward, ..] when reward is > 0 and <= int.MaxValue: gain += pair[1]; break;
            default: return -1;
        }
        return gain;
    }
    public void OnConnectDelivered(GameSession session, long id, AwardPlan a)
    {
        // Nothing happens without a role, a known definition or an intimacy hook.
        if (session.Role is null || !Defs().TryGetValue(id, out var d) || GainIntimacy is not { } apply) return;
        // Each sociality-score action is priced on its own, so a quest with two such actions
        // applies intimacy twice.
        foreach (var act in d.ExecActions.Where(i => ServerOpcode(i) == UpdateSocialityScore))
        {
            var gain = SocialityIntimacy(act);
            var mates = Mates(session.Role.Id);
            // Both the unpriceable −1 and a zero sum are skipped, as is a party with no other
            // members.
            if (gain > 0 && mates.Count > 0) apply(session, mates, (int)gain);
        }
    }
    /// <summary>
    /// Removes the role itself and any duplicates. With no roster hook the result is an empty list.
    /// </summary>
    private List<long> Mates(long role) => PartyMembers?.Invoke(role)
        .Where(id => id != role).Distinct().ToList() ?? [];
    /// <summary>
    /// Counts only when someone in the party other than the player has a role. The target must be
    /// `[TConnectBoss, _, boss]` for this boss.
    /// </summary>
    public Task OnConnectBossClearedAsync(GameSession s, long boss, IReadOnlyCollection<GameSession> party) =>
        party.Any(p => p.Role is { } r && r.Id != s.Role.Id)
            ? ProgressAsync(s, TConnectBoss, t => t is [TConnectBoss, _, var n] && n == boss ? 1 : 0) : Task.CompletedTask;
    /// <summary>
    /// Matches only with a party present and a three-element target naming this npc.
    /// </summary>
    private static bool ConnectMvp(long[] target, long npc, bool withParty) =>
        withParty && target is [TConnectMvp, _, var n] && n == npc;
    /// <summary>Whether any session in <paramref name="match"/> belongs to one of the player's party mates.</summary>
    internal bool PartyMateIn(GameSession player, IEnumerable<GameSession> match)
    {
        // A player without a role, or without mates, never matches.
        if (player.Role is not { } r || Mates(r.Id) is not { Count: > 0 } mates) return false;
        return match.Any(p => p.Role is { } o && mates.Contains(o.Id));
    }
    public Task OnBonusTimeConsumedAsync(GameSession s, long seconds)
    {
        if (seconds <= 0 || s.Role is not { } role || s.Attachment is not { } owner || s.Tasks is null) return Task.CompletedTask;
        var mates = Mates(role.Id);
        // Credit needs an online mate in the same world scene who is running unsuspended
        // high-magnification wild AFK.
        if (!_sessions.All().Any(o => o.Role is { } r && mates.Contains(r.Id) && o.WorldScene == s.WorldScene
            && o.WildAfk?.Info is { IsHighMagnification: true, IsSuspended: false })) return Task.CompletedTask;
        // The per-lease accumulator lives in a weak table, so it disappears with the lease. For
        // example, 50 s and then 80 s total 130 s, which credits 2 minutes and keeps 10 s.
        var fraction = _partyAfkSeconds.GetValue(owner, _ => new StrongBox<long>());
        fraction.Value += seconds;
        long minutes = fraction.Value / 60;
        fraction.Value %= 60; // sub-minute remainder carries over; whole minutes are credited
        return minutes <= 0 ? Task.CompletedTask
            : ProgressAsync(s, TConnectAfk, t => t.Length == 2 ? minutes : 0L);
    }
    /// <summary>
    /// Awaited by `GoodsStackAsync` inside its gate, before the eligibility check.
    /// </summary>
    public Func<GameSession, Task> BeforeProgress { get; set; }
    /// <summary>Test-only seam.</summary>
    internal Func<GameSession, Task> AfterLoginSettlementForTest { get; set; }
    public Func<GameSession, Task> RefreshDailyTracking { get; set; }
    public Func<GameSession, long, DailyActivityService.DeliveryPlan> PrepareDailyDelivery { get; set; }
    public Func<GameSession, Task> SyncDailyDelivery { get; set; }
    public List<Action<GameSession, long>> GuildActivityJoined { get; } = [];
    private readonly HashSet<(long Role, long NpcId, string Stage)> _heldLogged = [];

    /// <summary>
    /// Role ids that dealt damage to each monster. Weak keys let the set go when the monster unit
    /// is collected.
    /// </summary>
    private readonly ConditionalWeakTable<MonsterUnit, HashSet<long>> _participants = [];
    public List<Action<GameSession, long, AwardPlan>> QuestDelivered { get; } = new();
    private readonly ConditionalWeakTable<AttachmentLease, StrongBox<long>> _partyAfkSeconds = [];
    public List<Func<GameSession, IEnumerable<Romsg.TaskInfo>>> ExtraTasks { get; } = [];
    private readonly ConditionalWeakTable<AttachmentLease, DungeonRun> _dungeonRuns = [];
    private readonly HashSet<GameSession> _refreshQueued = [];
    private readonly HashSet<GameSession> _waitQueued = [];
    private readonly ConditionalWeakTable<AttachmentLease, StrongBox<long>> _friendCounts = [];
    private readonly ConditionalWeakTable<GameSession, Dictionary<(long Scene, long Id), DateTimeOffset>> _plotRegionEntered = [];
    internal TimeSpan PlotRegionFallbackDelay { get; set; } = TimeSpan.FromSeconds(10);
    public TaskService(GameData data, CharacterService character, SkillService skills, FunctionService functions,
        CombatService combat, Accounts.RoleStore roles, WorldData worldData, GameLoop loop, AwardService awards,
        SessionRegistry sessions, EquipmentService equipment, CardService cards, SeasonTalentService talents, SceneService scene,
        MountService mounts, TimeProvider clock, ILogger<TaskService> log)
    {
        _data = data; _character = character; _skills = skills; _functions = functions; _roles = roles;
        _worldData = worldData; _loop = loop; _awards = awards; _sessions = sessions; _log = log; _talents = talents; _mounts = mounts; _scene = scene; _clock = clock;
        combat.Killed.Add(OnKillAsync);
        combat.Dealt.Add((s, m, damage) =>
        {
            // Only positive damage from sessions with a role makes a character a participant.
            if (damage > 0 && s.Role is not null) _participants.GetOrCreateValue(m).Add(s.Role.Id);
        });
        // Job changes, progress, learned skills and state changes only queue a refresh. Nothing is
        // recomputed inline.
        character.JobChanged.Add(s => { QueueRefresh(s); return Task.CompletedTask; });
        character.ProgressHandlers.Add(s => { QueueRefresh(s); return Task.CompletedTask; });
        skills.Learned.Add(s => { QueueRefresh(s); return Task.CompletedTask; });
        character.StateChanged.Add(QueueRefresh);
        // Item use is posted to the game loop under the session's ownership rather than handled
        // inside the event.
        character.ItemUsed.Add((s, entry, count) => _loop.PostOwned(s, () => OnItemUsedAsync(s, entry, count)));
        equipment.Crafted.Add(OnCraftedAsync);
        equipment.Refined.Add(s => ProgressAsync(s, TRefineCount, _ => 1));
        cards.RequiredCollectionRefresh = RefreshCollectionRequiredAsync;
        character.GetKillTaskParticipantKeys = GetKillTaskParticipantKeys;
        character.StageKillTaskObligations = StageKillTaskObligations;
        _loop.Add(new PlotRegionTicker(this));
        // Dungeon-run tasks are not stored. They are projected into every sync through
        // `ExtraTasks`.
        ExtraTasks.Add(DungeonRunTasks);
        QuestDelivered.Add(AddFactionPoints);
        combat.PlayerKilled.Add(OnFactionPlayerKilledAsync);
    }
    public Task SyncTasksAsync(GameSession session)
    {
        if (session.Tasks is null) return Task.CompletedTask;
        // The projections write into a clone, so the stored state never holds them. A projected
        // task replaces any stored entry with the same id in the sent snapshot.
        var snapshot = session.Tasks.Clone();
        foreach (var projection in ExtraTasks)
            foreach (var task in projection(session))
                snapshot.Infos[task.TaskId] = task;
        return CharacterService.SyncAsync(session, TaskInfoSync, snapshot);
    }
    public static bool IsDelivered(GameSession session, long taskId)
    {
        var tasks = session.Tasks;
        // A session without task state counts as delivered, so acceptance paths skip it.
        if (tasks is null) return true;
        // A positive completion count marks the task delivered.
        if (tasks.CompleteTaskNum.TryGetValue(taskId, out var done) && done > 0) return true;
        return tasks.Infos.TryGetValue(taskId, out var info) && info.Status == Romsg.TaskState.Delivery;
    }
    /// <summary>
    /// Both `Running` and `Finish` count as active; `Delivery` does not.
    /// </summary>
    public static bool IsActive(GameSession session, long taskId) =>
        session.Tasks is { } tasks && tasks.Infos.TryGetValue(taskId, out var info) && info.Status is Romsg.TaskState.Running or Romsg.TaskState.Finish;
}
