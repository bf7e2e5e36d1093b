/*
 * Keeps each role's daily and weekly activity state: a JSON-persisted DailyState that carries a
 * protobuf row set, rolled over at 05:00 local time each day and on Monday each week, with the
 * reset saved in one store call together with task data, the currency ledger and an economy
 * mutation. The constructor wires delegates into TaskService, so task progress reconciles the
 * period first and task deliveries advance activity rows. Ring acceptance and stage claims run
 * under the task lock: they validate, stage a serialized copy of the state, commit it, and only
 * then sync the client. Tick queues reconciliations on the game loop, and stage rewards left
 * unclaimed at a daily reset are stored and mailed later. Load and then LoginAsync must run before
 * DailyReady lets the handlers and Tick act.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using Romsg;
namespace LansaNix.Server.Game;
public sealed partial class DailyActivityService : IGameTicker {
    /// <summary>
    /// Message ids passed to SendGameAsync and CharacterService.SyncAsync for activity rows,
    /// claimed stages, ring-accept replies and single or batch stage claims.
    /// </summary>
    public const uint ActivitySync = 5004; public const uint StageSync = 5059;
    public const uint RingAccept = 43504; public const uint StageGain = 31178, StageBatchGain = 31175;
    private const int Liveness = 5, RingActivity = 3302, TodoFunction = 25, RingFunction = 5902;
    internal const int FashionStage = 3, LibraryStage = 4, ChickenStage = 6, TodoStage = 7, ChickenScore = 7, TreasureStage = 8;
    private const int PowerStage = 1, PowerFunction = 48;
    private const int RingRuns = 1;
    /// <summary>
    /// Ring roots, each covering ten consecutive task ids. AcceptRingAsync picks one by day number
    /// modulo 3, for example day 739000 gives remainder 1 and root 3011. A daily reset clears all
    /// thirty ids.
    /// </summary>
    private static readonly int[] RingStarts = [3001, 3011, 3021];
    private readonly GameData _data;
    private readonly TimeProvider _clock;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly SeasonService _seasons;
    private readonly TaskService _tasks;
    private readonly RoleStore _roles;
    private readonly RewardService _rewards;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    private readonly TimedTodoSchedule _timedSchedule;
    private readonly TestingSwitches _testing;
    private readonly MailService _mail;
    private readonly ILogger<DailyActivityService> _log;
    /// <summary>
    /// Built on the first Defs call from DailyActivityConfig and reused after that.
    /// </summary>
    private Dictionary<int, ActivityDef>? _definitions;
    /// <summary>
    /// Game time of the last Tick that did work, used for the one-second throttle.
    /// </summary>
    private TimeSpan _lastTick;
    /// <summary>
    /// Mail template id from PublicParamConfig. It is 0 when the key is absent, not numeric or not
    /// positive, and 0 disables both owing and sending compensation.
    /// </summary>
    private int CompensationMail => _data.Table("PublicParamConfig").TryGetValue("DailyTaskCompensationMail", out var v) && GameData.Number(v) is { } n && n > 0 ? (int)n : 0;
    private void OweCompensation(GameSession session, DailyState state, long endedEpoch) {
        var score = session.Progress.Currency.GetValueOrDefault(Liveness);
        if (score <= 0 || CompensationMail == 0 || state.Compensation.ContainsKey(endedEpoch)) return;
        var granted = new List<(int Entry, int Count, int Bind)>();
        foreach (var stage in GenericStageRewardsConfig.All(_data)) {
            if (stage.Type != TodoStage || stage.Item != Liveness || stage.Score > score || state.Claims.Contains((int)stage.Id)) continue;
            // A null result (a non-zero award group that resolved to nothing) is skipped. A group
            // of 0 contributes an empty list.
            if (StageGrant(session, (int)stage.Id) is { } pack) granted.AddRange(pack);
        }
        // An epoch is recorded only when some goods resulted, so the mailer never receives empty
        // entries.
        if (granted.Count != 0) state.Compensation[endedEpoch] = [.. granted.GroupBy(g => (g.Entry, g.Bind)).Select(g => new CompensationGood(g.Key.Entry, g.Sum(x => x.Count), g.Key.Bind))];
    }
    /// <summary>
    /// Sends owed days oldest first. Each send carries a transaction step that writes a copy of the
    /// state without that day, so the mail and the removal are stored together. Any failure other
    /// than cancellation is logged and ends the loop, leaving that day and later days owed for the
    /// next login or reset.
    /// </summary>
    private async Task SendCompensationAsync(GameSession session) {
        if (session.Daily is not { Compensation.Count: > 0 } state || session.Role is not { } role || CompensationMail == 0) return;
        // ToList snapshots the entries because the loop removes them from the live dictionary.
        foreach (var (epoch, goods) in state.Compensation.OrderBy(kv => kv.Key).ToList()) {
            // Deep copy by JSON round trip, so the live state stays untouched until the send
            // succeeds.
            var next = JsonSerializer.Deserialize<DailyState>(JsonSerializer.SerializeToUtf8Bytes(state))!;
            next.Compensation.Remove(epoch); next.Rows = Rows(session).ToByteArray();
            var saved = JsonSerializer.SerializeToUtf8Bytes(next);
            try { await _mail.SendTemplateOnceAsync(role.Id, CompensationMail, [.. goods.Select(g => new MailService.Attachment(g.Entry, g.Count, g.Bind))], $"daily-compensation/{role.Id}/{epoch}", tx => tx.RoleBlob(role.Id, "daily", saved), session.Owners?.Current); }
            catch (Exception ex) when (ex is not OperationCanceledException) { LogCompensationHeld(_log, ex, role.Id, epoch); return; }
            // The live entry is dropped only after the send returns, and Save rewrites the blob
            // with current rows.
            state.Compensation.Remove(epoch); Save(session);
        }
    }
    [LoggerMessage(Level = LogLevel.Warning, Message = "Daily compensation mail for role {Role}, day {Epoch}, stays owed")]
    private static partial void LogCompensationHeld(ILogger logger, Exception exception, long role, long epoch);
    /// <summary>
    /// Optional hook awaited with the new boundary before a daily reset. Returning false makes
    /// ReconcileCoreAsync throw instead of resetting.
    /// </summary>
    public Func<GameSession, long, Task<bool>>? BeforeReset { get; set; }
    /// <summary>
    /// Cap on sessions queued per Tick. Tick returns when the counter, before increment, equals
    /// this value, so at most 50 are queued by default.
    /// </summary>
    internal int ResetsPerTick { get; set; } = 50;
    /// <summary>
    /// Applied by SyncRowsAsync to a clone of the rows, so they change what the client receives but
    /// never the stored rows.
    /// </summary>
    public List<Action<GameSession, DBDailyActivityInfo>> EventProjections { get; } = [];
    public DailyActivityService(GameData data, CharacterService character, FunctionService functions, SeasonService seasons, TaskService tasks, RoleStore roles, RewardService rewards, SessionRegistry sessions, GameLoop loop, TimedTodoSchedule timedSchedule, TimeProvider clock, MailService mail, ILogger<DailyActivityService> log, TestingSwitches testing) {
        _testing = testing;
        _data = data;
        _character = character;
        _functions = functions;
        _seasons = seasons;
        _tasks = tasks;
        _roles = roles;
        _rewards = rewards;
        _sessions = sessions;
        _loop = loop;
        _timedSchedule = timedSchedule;
        _mail = mail;
        _clock = clock;
        _log = log;
        // The Core variants take no task lock themselves. Reconciling before progress keeps
        // progress from landing in an expired period, and the delivery hooks let task completion
        // update activity rows.
        tasks.BeforeProgress = s => ReconcileCoreAsync(s);
        tasks.RefreshDailyTracking = s => tasks.EnsureDailyTrackingCoreAsync(s, TrackingTasks(s));
        tasks.PrepareDailyDelivery = PrepareDelivery;
        tasks.SyncDailyDelivery = SyncDeliveryAsync;
    }
    /// <summary>
    /// Optional. On a daily reset its Payload is saved in the reset transaction and hashed into the
    /// event. Release runs if saving fails, and Finish runs after a successful save.
    /// </summary>
    internal Func<GameSession, (byte[] Payload, Action Finish, Action Release)?>? PlanAfkRollover { get; set; }
    /// <summary>
    /// A missing blob, or JSON that deserializes to null, yields fresh state. The rollover is
    /// blocked on and uses the synchronous store call.
    /// </summary>
    public void Load(GameSession session, DateTime? localNow = null) {
        var state = _roles.LoadDaily(session.Role.Id) is { } blob ? JsonSerializer.Deserialize<DailyState>(blob) ?? new() : new();
        var tasks = _roles.LoadTasks(session.Role.Id) is { } taskBlob ? DBTaskInfo.Parser.ParseFrom(taskBlob) : new DBTaskInfo();
        RolloverAsync(session, state, tasks, localNow ?? _clock.GetLocalNow().DateTime, true).GetAwaiter().GetResult();
    }
    /// <summary>
    /// Returns the updated task info only when a reset was committed, and null otherwise. Stored
    /// epochs are Unix seconds of 05:00 boundaries. An epoch of 0 means never set, so a first load
    /// initializes the state without counting as a reset.
    /// </summary>
    private async Task<DBTaskInfo?> RolloverAsync(GameSession session, DailyState state, DBTaskInfo taskInfo, DateTime now, bool synchronous = false) {
        state.Claims ??= [];
        state.Compensation ??= [];
        var rows = state.Rows.Length == 0 ? new DBDailyActivityInfo() : DBDailyActivityInfo.Parser.ParseFrom(state.Rows);
        long epoch = Boundary(now), week = WeekBoundary(now);
        var oldDailyEpoch = state.DailyEpoch;
        var previousWeeklyEpoch = state.WeeklyEpoch;
        var resetDaily = state.DailyEpoch != 0 && state.DailyEpoch < epoch;
        var resetWeekly = state.WeeklyEpoch != 0 && state.WeeklyEpoch < week;
        // A pending AFK award stops the reset: the state is installed as loaded without advancing
        // its epochs or saving, so the reset is attempted again later.
        if (resetDaily && WildAfkService.PendingDailyAward(session.WildAfk, state, taskInfo, rows)) { session.Daily = state; session.DailyRows = rows; return null; }
        if (resetDaily || resetWeekly) {
            // && binds tighter than ||, so activities whose reset type is 5 renew on a daily reset
            // and those with 105 renew on a weekly reset. Their rows are recreated or dropped by
            // play-book availability, and their task progress is erased.
            foreach (var a in Defs().Values.Where(d => d.Reset == 5 && resetDaily || d.Reset == 105 && resetWeekly)) {
                if (Available(session, a)) rows.ActivityData[a.Id] = NewRow(a.Id, epoch);
                else rows.ActivityData.Remove(a.Id);
                foreach (var task in a.Tasks) { taskInfo.Infos.Remove(task); taskInfo.CompleteTaskNum.Remove(task); }
            }
            if (resetDaily) {
                // Clears the thirty ring task ids, ten from each root.
                foreach (var task in RingStarts.SelectMany(start => Enumerable.Range(start, 10))) { taskInfo.Infos.Remove(task); taskInfo.CompleteTaskNum.Remove(task); }
                // Must run before RemoveWhere so already claimed stages are still excluded from
                // compensation.
                OweCompensation(session, state, oldDailyEpoch);
                state.Claims.RemoveWhere(IsDailyStage);
                state.ActiveRingStart = 0;
            }
        }
        state.DailyEpoch = epoch; state.WeeklyEpoch = week;
        // These two passes run on every rollover, reset or not, so a play-book change adds or
        // removes rows without waiting for a boundary.
        foreach (var def in Defs().Values.Where(d => !Available(session, d))) rows.ActivityData.Remove(def.Id);
        foreach (var def in Defs().Values.Where(d => Available(session, d))) if (!rows.ActivityData.ContainsKey(def.Id)) rows.ActivityData[def.Id] = NewRow(def.Id, epoch);
        ProjectWindows(rows, ToUnix(now));
        UpdateRingCount(rows, state, _testing.UnlimitedRewards);
        state.Rows = rows.ToByteArray();
        // Without a reset, only the plain daily blob is saved, and no task info is returned.
        if (!resetDaily && !resetWeekly) { session.Daily = state; session.DailyRows = rows; Save(session); return null; }
        // Works on a copy of the currencies. The live Liveness balance is zeroed only after the
        // commit succeeds.
        var good = new Dictionary<int, long>(session.Progress.Currency);
        long lost = resetDaily ? good.GetValueOrDefault(Liveness) : 0;
        if (resetDaily) good[Liveness] = 0;
        var afkPlan = resetDaily ? PlanAfkRollover?.Invoke(session) : null;
        var savedDaily = JsonSerializer.SerializeToUtf8Bytes(state);
        var savedTasks = taskInfo.ToByteArray();
        // The event records both epoch pairs and hashes of the exact blobs being saved. The
        // mutation key is built from the role and the four epochs, so the same transition always
        // produces the same key, and forfeited Liveness is listed only when positive.
        var eventBytes = JsonSerializer.SerializeToUtf8Bytes(new { v = 1, oldDailyEpoch, epoch, oldWeeklyEpoch = previousWeeklyEpoch, week, dailyHash = Convert.ToHexString(SHA256.HashData(savedDaily)), taskHash = Convert.ToHexString(SHA256.HashData(savedTasks)), afkHash = afkPlan is { } plan ? Convert.ToHexString(SHA256.HashData(plan.Payload)) : null });
        var mutation = new EconomyMutation(Guid.NewGuid().ToString("N"), session.Account, session.Role.Id, "cd13e/daily-reset", Convert.ToHexString(SHA256.HashData(eventBytes)), $"daily-reset/{session.Role.Id}/{oldDailyEpoch}/{epoch}/{previousWeeklyEpoch}/{week}", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), lost > 0 ? [new EconomyQuantity(new EconomyAsset(EconomyAssetKind.Currency, Liveness, ""), lost)] : [], [], eventBytes);
        // Ledger text of comma-joined key:value pairs, for example "5:0,1:100" after Liveness is
        // reset.
        var ledger = string.Join(',', good.Select(c => $"{c.Key}:{c.Value}"));
        try {
            if (synchronous) _roles.SaveDailyReset(session.Role.Id, savedDaily, savedTasks, ledger, session.Progress, mutation, afkPlan?.Payload);
            else await _roles.SaveDailyResetAsync(session.Role.Id, savedDaily, savedTasks, ledger, session.Progress, mutation, afkPlan?.Payload);
        }
        catch { afkPlan?.Release?.Invoke(); throw; }
        afkPlan?.Finish?.Invoke();
        if (resetDaily) session.Progress.Currency[Liveness] = 0;
        session.Daily = state; session.DailyRows = rows;
        return taskInfo;
    }
    /// <summary>
    /// The order matters: reconcile the period, mail owed compensation, rebuild tracking, then sync
    /// rows and claims. DailyReady is set last because it gates the request handlers and Tick.
    /// </summary>
    public async Task LoginAsync(GameSession session) {
        using (await TaskService.LockTasksAsync(session)) {
            await ReconcileCoreAsync(session);
            await SendCompensationAsync(session);
            await _tasks.EnsureDailyTrackingCoreAsync(session, TrackingTasks(session));
            await SyncRowsAsync(session);
            await SyncClaimsAsync(session);
            session.DailyReady = true;
        }
    }
    /// <summary>
    /// Selects tasks of non-ring activities that still have completions left and are available and
    /// open. Distinct is needed because one task can feed several activities.
    /// </summary>
    public IEnumerable<long> TrackingTasks(GameSession session) => Defs().Values
        .Where(d => d.Id != RingActivity && d.Count > 0 && Available(session, d) && ParticipationOpen(d.Id) && _functions.IsOpen(session, TodoFunction) && _functions.IsOpen(session, d.Function) && Rows(session).ActivityData.TryGetValue(d.Id, out var row) && row.TaskCompleteTimes < d.Count).SelectMany(d => d.Tasks).Distinct();
    /// <summary>
    /// Called by TaskService for a delivered task. It returns null when the task is neither in the
    /// active ring nor mapped to an activity. Otherwise it edits only a copy and returns the
    /// serialized before and after state, whether a non-ring activity still has completions left,
    /// and whether anything changed.
    /// </summary>
    private DeliveryPlan? PrepareDelivery(GameSession session, long taskId) {
        if (session.Daily is null || session.DailyRows is null) return null;
        var activeStart = session.Daily.ActiveRingStart;
        // The active ring spans ten ids from its root, for example 3011 through 3020.
        var activeRing = activeStart > 0 && taskId >= activeStart && taskId < activeStart + 10;
        if (!activeRing && !ByTask().ContainsKey(taskId)) return null;
        var before = JsonSerializer.SerializeToUtf8Bytes(session.Daily);
        var after = JsonSerializer.Deserialize<DailyState>(before)!;
        var rows = DBDailyActivityInfo.Parser.ParseFrom(after.Rows);
        var repeat = false;
        var changed = false;
        foreach (var id in ByTask().GetValueOrDefault(taskId) ?? []) {
            var def = Defs()[id];
            if (!Available(session, def) || !ParticipationOpen(id) || !_functions.IsOpen(session, TodoFunction) || !_functions.IsOpen(session, def.Function) || def.Count <= 0) continue;
            // The ring activity counts only on the last task of the active ring (root + 9, for
            // example 3020).
            if (id == RingActivity && (!activeRing || taskId != activeStart + 9)) continue;
            if (!rows.ActivityData.TryGetValue(id, out var row) || row.TaskCompleteTimes >= def.Count) {
                // With UnlimitedRewards, a finished ring row still clears ActiveRingStart so
                // another ring can be accepted.
                if (id == RingActivity && row is not null && _testing.UnlimitedRewards) {
                    after.ActiveRingStart = 0;
                    changed = true;
                }
                continue;
            }
            row.TaskCompleteTimes++; row.Tasks[taskId] = row.Tasks.GetValueOrDefault(taskId) + 1;
            row.ActivityState = row.TaskCompleteTimes >= def.Count ? EDailyState.EdailyActivityStateFinish : EDailyState.EdailyActivityStateRunning;
            if (id == RingActivity) after.ActiveRingStart = 0;
            repeat |= id != RingActivity && row.TaskCompleteTimes < def.Count;
            changed = true;
        }
        if (changed) after.Rows = rows.ToByteArray();
        return new(before, JsonSerializer.SerializeToUtf8Bytes(after), repeat, changed);
    }
    private Task SyncDeliveryAsync(GameSession session) => SyncRowsAsync(session);
    /// <summary>
    /// Result order: 82 unless the request is for the ring activity with an accept payload, 28 if
    /// either function is closed, 101 if a ring is already active, 0 if a run remains or rewards
    /// are unlimited, and 2065 otherwise. The root is chosen from the civil day of the current
    /// daily epoch.
    /// </summary>
    public async Task AcceptRingAsync(GameSession session, CommonDailyActivityReq req) {
        using (await TaskService.LockTasksAsync(session)) {
            if (session.Role is null || session.Progress is null || session.Daily is null || !session.DailyReady) {
                await session.SendGameAsync(RingAccept, new CommonDailyActivityRes { Result = 28, ActivityId = req.ActivityId, RequestId = req.RequestId });
                return;
            }
            await ReconcileCoreAsync(session);
            var result = req.ActivityId == RingActivity && req.RunRingTaskAccept is not null
                ? _functions.IsOpen(session, TodoFunction) && _functions.IsOpen(session, RingFunction)
                    ? session.Daily is not null && session.Daily.ActiveRingStart != 0 ? 101 : session.Daily is not null && (Remaining(session.Daily) > 0 || _testing.UnlimitedRewards) ? 0 : 2065
                    : 28
                : 82;
            int start = 0;
            if (result == 0) {
                var today = DateOnly.FromDateTime(SeasonService.Civil(session.Daily!.DailyEpoch, _clock.LocalTimeZone)).DayNumber;
                start = RingStarts[today % RingStarts.Length];
                // Snapshots taken before AssignRing mutates session tasks, so a failed commit can
                // restore both.
                var beforeTasks = session.Tasks?.Clone(); var beforeDaily = JsonSerializer.SerializeToUtf8Bytes(session.Daily);
                result = _tasks.AssignRing(session, start) ? 0 : 103;
                if (result == 0) {
                    session.Daily!.ActiveRingStart = start;
                    UpdateRingCount(Rows(session), session.Daily, _testing.UnlimitedRewards);
                    session.Daily!.Rows = Rows(session).ToByteArray();
                    var afterDaily = JsonSerializer.SerializeToUtf8Bytes(session.Daily);
                    bool committed;
                    // A false result or an exception restores the in-memory snapshots, rebuilds
                    // DailyRows from the restored blob, and reports 24.
                    try { committed = _roles.CommitRingAccept(session.Role.Id, beforeDaily, afterDaily, session.Tasks!.ToByteArray()); }
                    catch (Exception ex) { _log.LogError(ex, "Ring acceptance transaction failed for {Role}", session.Role?.Id); committed = false; }
                    if (!committed) {
                        session.Tasks = beforeTasks; session.Daily = JsonSerializer.Deserialize<DailyState>(beforeDaily)!;
                        session.DailyRows = DBDailyActivityInfo.Parser.ParseFrom(session.Daily.Rows);
                        result = 24;
                    } else {
                        await _tasks.SyncCurrentAsync(session);
                        await SyncRowsAsync(session);
                    }
                }
            }
            _log.LogInformation("Ring accept {Name} root {Root}: {Result}", session.Role?.Name, start, result);
            await session.SendGameAsync(RingAccept, new CommonDailyActivityRes { Result = result, ActivityId = req.ActivityId, RequestId = req.RequestId, RunRingTaskAccept = new() { Placeholder = req.RunRingTaskAccept?.Placeholder ?? 0 } });
        }
    }
    /// <summary>
    /// The claim is added only to a copy. GrantDailyStageAsync receives the rewards with the before
    /// and after blobs, and the claims are synced only when it reports success. An award that
    /// resolves to nothing gives 2061.
    /// </summary>
    public async Task ClaimAsync(GameSession session, StageRewardGainReq req) {
        using (await TaskService.LockTasksAsync(session)) {
            if (session.Role is null || session.Progress is null || session.Daily is null || !session.DailyReady) { await session.SendGameAsync(StageGain, new StageRewardGainResp { Result = 28, StageId = req.StageId }); return; }
            await ReconcileCoreAsync(session);
            var result = StageError(session, req.StageId);
            if (result == 0) {
                if (StageGrant(session, req.StageId) is not { } pack) result = 2061;
                else {
                    var saved = JsonSerializer.SerializeToUtf8Bytes(session.Daily);
                    var copy = JsonSerializer.Deserialize<DailyState>(saved)!; copy.Claims.Add(req.StageId);
                    var after = JsonSerializer.SerializeToUtf8Bytes(copy);
                    var grant = await _character.GrantDailyStageAsync(session, pack, saved, after);
                    result = grant ? 0 : 24;
                    if (result == 0) await SyncClaimsAsync(session);
                }
            }
            await session.SendGameAsync(StageGain, new StageRewardGainResp { Result = result, StageId = req.StageId });
        }
    }
    public async Task BatchClaimAsync(GameSession session, StageRewardBatchGainReq req) {
        using (await TaskService.LockTasksAsync(session)) {
            if (session.Role is null || session.Progress is null || session.Daily is null || !session.DailyReady) { await session.SendGameAsync(StageBatchGain, new StageRewardBatchGainResp { Result = 28, Req = req }); return; }
            await ReconcileCoreAsync(session);
            // Distinct prevents a repeated id from being paid twice. Every stage is validated
            // before any rewards are resolved, the first error wins, and one grant call covers the
            // whole batch.
            var stages = req.StageIds.Distinct().ToArray();
            var result = stages.Length == 0 ? 82 : 0;
            foreach (var stage in stages) if (result == 0) result = StageError(session, stage);
            var pack = new List<(int Entry, int Count, int Bind)>();
            foreach (var stage in stages) {
                if (result != 0) break;
                if (StageGrant(session, stage) is { } rewards) pack.AddRange(rewards);
                else result = 2061;
            }
            if (result == 0) {
                var before = JsonSerializer.SerializeToUtf8Bytes(session.Daily);
                var candidate = JsonSerializer.Deserialize<DailyState>(before)!;
                candidate.Claims.UnionWith(stages);
                var after = JsonSerializer.SerializeToUtf8Bytes(candidate);
                var granted = await _character.GrantDailyStageAsync(session, pack, before, after);
                result = granted ? 0 : 24;
                if (result == 0) await SyncClaimsAsync(session);
            }
            await session.SendGameAsync(StageBatchGain, new StageRewardBatchGainResp { Result = result, Req = req });
        }
    }
    private int StageError(GameSession session, int stageId) {
        var row = _data.Row("GenericStageRewardsConfig", stageId);
        if (row is not { } stage) return 2061;
        var type = GameData.Int(stage, "_iType"); var item = GameData.Int(stage, "_iItem"); var score = GameData.Int(stage, "_iScore"); var level = (int)GameData.Int(stage, "_iLevel");
        bool? met = type switch {
            PowerStage => Math.Max(PowerService.Total(PowerService.History(session)), PowerService.Total(PowerService.Current(session))) >= score,
            FashionStage => FashionScore(session) >= score,
            LibraryStage when item > 0 => _character.CountOf(session, (int)item) >= score,
            ChickenStage when level > 0 => (session.TimedBattle?.ChickenRank ?? 1) is var rank && rank >= level && (rank > 1 || _character.CountOf(session, ChickenScore) > 0),
            TodoStage when item == Liveness => _character.CountOf(session, Liveness) >= score,
            TreasureStage when item > 0 => _character.CountOf(session, (int)item) >= score,
            _ => null,
        };
        return met is null ? 2061 : type == 7 && !_functions.IsOpen(session, TodoFunction) ? 28 : type == PowerStage && !_functions.IsOpen(session, PowerFunction) ? 28 : session.Daily!.Claims.Contains(stageId) ? 2062 : met.Value ? 0 : 192;
    }
    /// <summary>
    /// Sums _iFashionScore over lit appearances whose OverdueTimeMs is 0. Appearances without a
    /// config row add 0.
    /// </summary>
    private long FashionScore(GameSession session) => session.Wardrobe is not { } row ? 0 : row.AllLightUpAppearances.Values.Where(a => a.OverdueTimeMs == 0).Sum(a => _data.Row("WardRobeConfig", a.AppearanceId) is { } appearance ? GameData.Int(appearance, "_iFashionScore") : 0);
    /// <summary>
    /// Dereferences the stage row without a check, so callers pass ids already found in config.
    /// Group 0 returns an empty list, and a non-empty group that yields nothing returns null.
    /// </summary>
    private List<(int Entry, int Count, int Bind)>? StageGrant(GameSession session, int stageId) {
        var group = (int)GameData.Int(_data.Row("GenericStageRewardsConfig", stageId)!.Value, "_iAward");
        if (group == 0) return [];
        var selected = StageAward(session, group);
        return selected.Count == 0 ? null : selected;
    }
    /// <summary>
    /// Picks the _iValue_ column for the current play book, falling back to _iValue_default, then
    /// reads fixed pairs from the first AwardConfig element and appends rolled bound rewards. For
    /// example, [[101, 3]] yields (101, 3, 0). Only entries with a positive id and count that exist
    /// in ItemConfig are kept.
    /// </summary>
    private List<(int Entry, int Count, int Bind)> StageAward(GameSession session, int group) {
        var result = new List<(int, int, int)>();
        if (_data.Row("MultiverseGroupConfig", group) is not { } multiverse) return result;
        var book = _seasons.PlayBook;
        var award = GameData.Int(multiverse, $"_iValue_{book}");
        if (award == 0) award = GameData.Int(multiverse, "_iValue_default");
        if (_data.Row("AwardConfig", award) is not { } appearances || appearances.ValueKind != JsonValueKind.Array || appearances.GetArrayLength() == 0) return result;
        var row = appearances[0];
        if (row.TryGetProperty("_kAward", out var pairs) && pairs.ValueKind == JsonValueKind.Array) foreach (var pair in pairs.EnumerateArray()) if (pair.ValueKind == JsonValueKind.Array && pair.GetArrayLength() >= 2) result.Add(((int)GameData.Number(pair[0]).GetValueOrDefault(), (int)GameData.Number(pair[1]).GetValueOrDefault(), pair.GetArrayLength() > 2 ? (int)GameData.Number(pair[2]).GetValueOrDefault() : 0));
        result.AddRange(_rewards.RollAwardBound(award, session));
        return [.. result.Where(a => a.Item1 > 0 && a.Item2 > 0 && _data.Row("ItemConfig", a.Item1) is not null)];
    }
    /// <summary>
    /// Throttled to once per second of game time. A session is skipped when it is not ready,
    /// already queued, or current in both periods while still inside its sampled window. The queued
    /// flag is cleared when the work finishes or when the loop discards the posted work.
    /// </summary>
    public void Tick(GameTime time) {
        if (time.Now - _lastTick < TimeSpan.FromSeconds(1)) return;
        _lastTick = time.Now; var now = _clock.GetLocalNow().DateTime;
        var epoch = Boundary(now); var week = WeekBoundary(now); var seconds = ToUnix(now); var queued = 0;
        foreach (var session in _sessions.All()) {
            if (session.Daily is not { } state || !session.DailyReady || session.DailyReconcileQueued) continue;
            // The window holds while SampledAt <= now < RefreshAt. A clock that moved backward
            // also forces a reconcile.
            if (state.DailyEpoch >= epoch && state.WeeklyEpoch >= week && seconds < session.DailyWindowRefreshAt && seconds >= session.DailyWindowSampledAt) continue;
            if (queued++ == ResetsPerTick) return;
            session.DailyReconcileQueued = true;
            _loop.PostOwned(session, async () => { try { await ReconcileAsync(session); } finally { session.DailyReconcileQueued = false; } }, "Tick", () => session.DailyReconcileQueued = false);
        }
    }
    /// <summary>
    /// Acts only when both periods are current and otherwise returns. Resets are left to the other
    /// reconcile paths.
    /// </summary>
    public async Task ReconcileWindowsAsync(GameSession session) {
        if (session.Daily is not { } state) return;
        var now = _clock.GetLocalNow().DateTime;
        if (state.DailyEpoch < Boundary(now) || state.WeeklyEpoch < WeekBoundary(now)) return;
        await ReconcileAsync(session);
    }
    public async Task ReconcileAsync(GameSession session, DateTime? localNow = null) {
        using (await TaskService.LockTasksAsync(session)) await ReconcileCoreAsync(session, localNow);
    }
    /// <summary>
    /// Callers must hold the task lock. In a current period, rows are resynced only once the
    /// sampled window has lapsed. Otherwise it runs a full rollover on copies of the state and
    /// tasks with DailyReady off, then restores the previous flag on both success and failure.
    /// </summary>
    private async Task ReconcileCoreAsync(GameSession session, DateTime? localNow = null) {
        if (session.Daily is null || session.Role is null) return;
        var now = localNow ?? _clock.GetLocalNow().DateTime;
        if (session.Daily.DailyEpoch >= Boundary(now) && session.Daily.WeeklyEpoch >= WeekBoundary(now)) {
            var seconds = ToUnix(now);
            if (session.DailyReady && (seconds >= session.DailyWindowRefreshAt || seconds < session.DailyWindowSampledAt)) await SyncRowsAsync(session, now);
            return;
        }
        if (session.Daily.DailyEpoch < Boundary(now) && BeforeReset is { } beforeReset && !await beforeReset(session, Boundary(now))) throw new InvalidOperationException("AFK daily award is pending; retry settlement before resetting its period.");
        var wasReady = session.DailyReady; session.DailyReady = false;
        try {
            var state = JsonSerializer.Deserialize<DailyState>(JsonSerializer.SerializeToUtf8Bytes(session.Daily))!;
            state.Rows = Rows(session).ToByteArray();
            // Falls back to the stored task blob when the session has no live tasks, treating a
            // missing blob as empty.
            var tasks = session.Tasks?.Clone() ?? DBTaskInfo.Parser.ParseFrom(_roles.LoadTasks(session.Role.Id) ?? []);
            var committed = await RolloverAsync(session, state, tasks, now);
            await SendCompensationAsync(session);
            if (session.Tasks is not null) { if (committed is not null) session.Tasks = committed; await _tasks.EnsureDailyTrackingCoreAsync(session, TrackingTasks(session)); }
            await _character.ItemsChangedAsync(session, false);
            await SyncRowsAsync(session, now);
            await SyncClaimsAsync(session);
            session.DailyReady = wasReady; if (wasReady) await _functions.SyncAsync(session);
        } catch { session.DailyReady = wasReady; throw; }
    }
    /// <summary>
    /// Interprets a local wall-clock time using the local zone's offset at that moment.
    /// </summary>
    long ToUnix(DateTime local) => new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Unspecified), _clock.LocalTimeZone.GetUtcOffset(local)).ToUnixTimeSeconds();
    /// <summary>
    /// 05:00 of the game day. For example, 03:00 on the 10th belongs to the 9th, so its boundary is
    /// 05:00 on the 9th.
    /// </summary>
    long Boundary(DateTime now) => ToUnix(GameDay(now).AddHours(5));
    long WeekBoundary(DateTime now) => ToUnix(GameWeek(now).AddHours(5));
    internal static DateTime GameDay(DateTime local) => local.TimeOfDay < TimeSpan.FromHours(5) ? local.Date.AddDays(-1) : local.Date;
    /// <summary>
    /// (DayOfWeek + 6) % 7 maps Monday to 0 and Sunday to 6, so a Sunday game day steps back six
    /// days, and early Monday before 05:00 still falls in the previous week.
    /// </summary>
    internal static DateTime GameWeek(DateTime local) { var day = GameDay(local); return day.AddDays(-(((int)day.DayOfWeek + 6) % 7)); }
    /// <summary>
    /// Reads the ring's remaining count from the stored blob, not from the live rows. It is 0 when
    /// the row or any nested field is absent.
    /// </summary>
    private static int Remaining(DailyState state) => DBDailyActivityInfo.Parser.ParseFrom(state.Rows).ActivityData.TryGetValue(RingActivity, out var ring) ? ring.ActivityInfo?.ActivityParam?.RunRingTask?.RemainRingCount ?? 0 : 0;
    /// <summary>
    /// Sets the remaining count to 1 only when no ring is active and the ring has no completion, or
    /// rewards are unlimited. Missing nested messages are created first.
    /// </summary>
    private static void UpdateRingCount(DBDailyActivityInfo rows, DailyState state, bool unlimited) { if (!rows.ActivityData.TryGetValue(RingActivity, out var row)) return; row.ActivityInfo ??= new(); row.ActivityInfo.ActivityParam ??= new(); row.ActivityInfo.ActivityParam.RunRingTask = new() { RemainRingCount = state.ActiveRingStart != 0 || (row.TaskCompleteTimes > 0 && !unlimited) ? 0 : 1 }; }
    private static DBDailyActivityData NewRow(int id, long epoch) => new() { ActivityId = id, ActivityState = EDailyState.EdailyActivityStateRunning, LastRefreshTime = epoch };
    private static DBDailyActivityInfo Rows(GameSession session) => session.DailyRows;
    /// <summary>
    /// Refreshes the Rows blob from the live rows before writing, so the stored state matches the
    /// session.
    /// </summary>
    private void Save(GameSession session) { if (session.Daily is null) return; session.Daily.Rows = Rows(session).ToByteArray(); _roles.SaveDaily(session.Role.Id, JsonSerializer.SerializeToUtf8Bytes(session.Daily)); }
    /// <summary>
    /// Claims are sent in sorted order. An empty set bypasses CharacterService: the sync version is
    /// bumped and recorded here, and fixed bytes are appended to the full message.
    /// </summary>
    private async Task SyncClaimsAsync(GameSession session) {
        var stages = new DBStageRewardInfo(); stages.AllStageRewardsFinished.Add(session.Daily.Claims.Order());
        if (stages.AllStageRewardsFinished.Count > 0) await CharacterService.SyncAsync(session, StageSync, stages);
        else {
            var version = session.SyncVersions.GetValueOrDefault(StageSync) + 1; session.SyncVersions[StageSync] = version; session.Synced[StageSync] = stages;
            await session.SendGameRawAsync(StageSync, [.. AutoSync.Full(stages, version).ToByteArray(), 0x52, 4, 10, 2, 10, 0]);
        }
    }
    /// <summary>
    /// Removing the recorded value makes the next sync send the full claim set again.
    /// </summary>
    public async Task ReplayClaimsAsync(GameSession session) { session.Synced.Remove(StageSync); await SyncClaimsAsync(session); }
    private bool IsDailyStage(int id) => _data.Row("GenericStageRewardsConfig", id) is { } row && GameData.Int(row, "_iType") == TodoStage;
    private bool Available(GameSession session, ActivityDef def) => def.Books.Length == 0 || def.Books.Contains(0) || def.Books.Contains(_seasons.PlayBook);
    /// <summary>
    /// Only the listed ids depend on the timed schedule; every other activity is always open.
    /// </summary>
    private bool ParticipationOpen(int id) => id is not (114 or 126 or 200 or 201 or 3003 or 3013) || _timedSchedule.IsOpen(id);
    /// <summary>
    /// An activity's tasks come from _kTaskProgress, from receive actions starting with 31 (the
    /// second value is a count of ids that follow, so [31, 2, 900, 901, 902] adds 900 and 901), and
    /// from condition data starting with 4004. Tasks missing from TaskConfig are dropped, and rows
    /// with id 0 are ignored.
    /// </summary>
    private Dictionary<int, ActivityDef> Defs() {
        if (_definitions is not null) return _definitions;
        var actions = new Dictionary<int, ActivityDef>();
        foreach (var row in _data.Table("DailyActivityConfig").Values) {
            var id = (int)GameData.Int(row, "_iID"); if (id == 0) continue;
            var tasks = new HashSet<long>(Numbers(row, "_kTaskProgress"));
            if (row.TryGetProperty("_iTaskReceiveAction", out var actionsJson) && actionsJson.ValueKind == JsonValueKind.Array)
                foreach (var action in actionsJson.EnumerateArray()) {
                    var values = action.ValueKind == JsonValueKind.Array ? action.EnumerateArray().Select(v => (long)GameData.Number(v).GetValueOrDefault()).ToArray() : [];
                    if (values.Length >= 3 && values[0] == 31) foreach (var task in values.Skip(2).Take((int)values[1])) tasks.Add(task);
                }
            if (_data.Row("LC_ConditionList", GameData.Int(row, "_iCheckCondition")) is { } condition && condition.TryGetProperty("m_kSubConditionList", out var list) && list.ValueKind == JsonValueKind.Array)
                foreach (var sub in list.EnumerateArray()) {
                    var data = Numbers(sub, "m_kData");
                    if (data is not null && data.Length >= 2 && data[0] == 4004) { var task = data[1]; tasks.Add(task); }
                }
            actions[id] = new(id, (int)GameData.Int(row, "_iFunction"), (int)GameData.Int(row, "_iCount"), (int)GameData.Int(row, "_iResetTimeType"), [.. Numbers(row, "_kMultiverseArray").Select(n => (int)n)], [.. tasks.Where(task => _data.Row("TaskConfig", task) is not null)]);
        }
        _definitions = actions; return actions;
    }
    private Dictionary<long, List<int>>? _byTask;
    /// <summary>
    /// Reverse index from task id to the activities it feeds, built once from Defs.
    /// </summary>
    private Dictionary<long, List<int>> ByTask() {
        if (_byTask is not null) return _byTask;
        var map = new Dictionary<long, List<int>>();
        foreach (var def in Defs().Values) foreach (var task in def.Tasks) (map.TryGetValue(task, out var list) ? list : map[task] = []).Add(def.Id);
        return _byTask = map;
    }
    /// <summary>
    /// A missing field or a non-array yields an empty array, and non-numeric elements become 0.
    /// </summary>
    private static long[] Numbers(JsonElement row, string field) => row.TryGetProperty(field, out var list) && list.ValueKind == JsonValueKind.Array ? [.. list.EnumerateArray().Select(v => (long)GameData.Number(v).GetValueOrDefault())] : [];
    /// <summary>
    /// Works on a clone: projections, the unlimited ring count and schedule windows affect only the
    /// copy sent to the client. The refresh time is the earliest future end time, or the next local
    /// midnight if that comes sooner.
    /// </summary>
    private Task SyncRowsAsync(GameSession session, DateTime? localNow = null) {
        var local = localNow ?? _clock.GetLocalNow().DateTime;
        var seconds = ToUnix(local);
        var rows = Rows(session).Clone();
        foreach (var project in EventProjections) project(session, rows);
        if (_testing.UnlimitedRewards && session.Daily is not null) UpdateRingCount(rows, session.Daily, true);
        ProjectWindows(rows, seconds);
        session.DailyWindowSampledAt = seconds;
        session.DailyWindowRefreshAt = rows.ActivityData.Values.Select(r => r.EndTime).Where(end => end > seconds).Append(ToUnix(local.Date.AddDays(1))).Min();
        return CharacterService.SyncAsync(session, ActivitySync, rows);
    }
    /// <summary>
    /// Writes the current or next occurrence window for each row, or 1 and 2 when the schedule has
    /// none.
    /// </summary>
    private void ProjectWindows(DBDailyActivityInfo rows, long seconds) {
        foreach (var (id, row) in rows.ActivityData) { var occurrence = _timedSchedule.CurrentOrNext(id, seconds); row.StartTime = occurrence?.Start ?? 1; row.EndTime = occurrence?.End ?? 2; }
    }
    /// <summary>
    /// Readiness is checked before taking the lock. An expired period turns the call into a full
    /// reconcile instead of a plain row sync.
    /// </summary>
    public async Task SyncEventsAsync(GameSession session) {
        if (!session.DailyReady || session.DailyRows is null) return;
        using (await TaskService.LockTasksAsync(session)) {
            var now = _clock.GetLocalNow().DateTime;
            if (session.Daily is { } state && (state.DailyEpoch < Boundary(now) || state.WeeklyEpoch < WeekBoundary(now))) {
                await ReconcileCoreAsync(session, now);
                return;
            }
            await SyncRowsAsync(session, now);
        }
    }
    public sealed record CompensationGood(int Entry, int Count, int Bind);
    /// <summary>
    /// Persisted as JSON. Rows is the serialized protobuf row set, Claims holds claimed stage ids,
    /// and Compensation maps each ended daily epoch to the goods still owed for it.
    /// </summary>
    public sealed class DailyState { public long DailyEpoch { get; set; } public long WeeklyEpoch { get; set; } public int ActiveRingStart { get; set; } public byte[] Rows { get; set; } = []; public HashSet<int> Claims { get; set; } = []; public Dictionary<long, List<CompensationGood>> Compensation { get; set; } = []; }
    private sealed record ActivityDef(int Id, int Function, int Count, int Reset, int[] Books, long[] Tasks);
    /// <summary>
    /// Serialized daily state before and after a delivery, whether a non-ring activity still has
    /// completions left, and whether any row changed.
    /// </summary>
    public sealed record DeliveryPlan(byte[] Before, byte[] After, bool Repeat, bool MirrorChanged);
}
