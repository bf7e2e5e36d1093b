/*
 * Keeps each role's Seven-Day Goal record, opens days and tracks task progress from game data, and
 * pays task and score rewards on claim. Login loads the saved record, evaluates it on a clone and
 * saves it only if evaluation changed it, then pushes it to the client. Progress events mark
 * sessions dirty, and the tick evaluates those sessions plus a rotating slice of online sessions.
 * Any session whose record would change gets one owned refresh that saves and resyncs. Claims and
 * the GM command run under the session's lock and refresh before acting. A claim saves the new
 * record inside the award transaction.
 */
using System.Text.Json;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using Romsg;
using static LansaNix.Server.Game.CharacterService;

namespace LansaNix.Server.Game;

/// <summary>
/// Seven-Day Goal, a daily task series run as new activity 114 (<c>FirstHeartGroupConfig</c>).
/// A day opens for each calendar day elapsed since the recorded start. A day's tasks track their
/// progress until they are accepted. Task rewards and score-threshold rewards pay by claim.
/// </summary>
public sealed class FirstHeartService : IGameTicker
{
    /// <summary>
    /// Sync is the key for both the session's sync mark and the pushed record. The other two ids
    /// answer the claim requests.
    /// </summary>
    public const uint Sync = 5049;
    public const uint GetTaskReward = 83500;
    public const uint GetScoreReward = 83501;

    public const long Activity = 114;
    private const long Type = 1; // the configured activity type
    private const long LoginDays = 101011; // the login-days task condition
    private const long Locked = 0, Unlocked = 1; // a day's state in the group's day map
    /// <summary>
    /// The tick does work at most once per interval. Each run probes about one fifth of the online
    /// sessions.
    /// </summary>
    private static readonly TimeSpan ProbeEvery = TimeSpan.FromSeconds(1);
    private const int SweepSlices = 5;

    /// <summary>
    /// Day holds the group row id, its stage number and its task ids. TaskRow.Target is the first
    /// nested list of the task's progress target.
    /// </summary>
    private sealed record Day(long Id, int Number, long[] Tasks);
    private sealed record TaskRow(long Id, long Type, long Point, long Award, long[] Target);

    private readonly GameData _data;
    private readonly FunctionService _functions;
    private readonly SeasonService _seasons;
    private readonly ActivityClock _activityClock;
    private readonly AwardService _awards;
    private readonly TaskService _tasks;
    private readonly AchievementService _achievements;
    private readonly CharacterService _character;
    private readonly RoleStore _roles;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    private readonly TimeProvider _clock;
    private readonly ILogger<FirstHeartService> _log;

    private readonly Day[] _days;
    private readonly Dictionary<long, TaskRow> _taskRows = [];
    /// <summary>
    /// Both sets are touched only on the loop thread. _queued holds sessions with a refresh already
    /// posted, so no session gets a second one.
    /// </summary>
    private readonly HashSet<GameSession> _dirty = [], _queued = [];
    private TimeSpan _lastTick;
    private int _sweepIndex;
    private long Now => _clock.GetUtcNow().ToUnixTimeSeconds();

    // Days come from this activity's group rows that have a stage number. Tasks come from the rows whose
    // progress target is a nested list. Any other row is skipped.
    public FirstHeartService(GameData data, CharacterService character, FunctionService functions, SeasonService seasons, ActivityClock activityClock, AwardService awards, TaskService tasks, AchievementService achievements, CardService cards, RoleStore roles, SessionRegistry sessions, GameLoop loop, GmCommands gm, TimeProvider clock, ILogger<FirstHeartService> log)
    {
        _data = data; _character = character; _functions = functions; _seasons = seasons;
        _activityClock = activityClock; _awards = awards; _tasks = tasks; _achievements = achievements;
        _roles = roles; _sessions = sessions; _loop = loop; _clock = clock; _log = log;
        _days = data.Table("FirstHeartGroupConfig").Values
            .Where(r => GameData.Int(r, "_iActivityType") == Type && GameData.Int(r, "_iActivityID") == Activity)
            .Select(r => new Day(GameData.Int(r, "_iID"), (int)Numbers(r, "_kStage").ElementAtOrDefault(1), Numbers(r, "_kTasklist")))
            .Where(d => d.Number > 0).OrderBy(d => d.Number).ToArray();
        foreach (var row in data.Table("FirstHeartConfig").Values)
        {
            // Only the first inner list is kept as the target. Entries that are not numbers read
            // as 0.
            if (row.TryGetProperty("_kProgressTarget", out var progress) && progress.ValueKind == JsonValueKind.Array && progress.GetArrayLength() > 0
                && progress[0].ValueKind == JsonValueKind.Array)
                _taskRows[GameData.Int(row, "_iID")] = new(GameData.Int(row, "_iID"), GameData.Int(row, "_iType"), GameData.Int(row, "_iPoint"),
                    GameData.Int(row, "_iAward"), progress[0].EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray());
        }
        // These callbacks may fire off the loop thread, which MarkDirty handles.
        character.StateChanged.Add(MarkDirty);
        character.ProgressHandlers.Add(s => { MarkDirty(s); return Task.CompletedTask; });
        cards.CollectionChanged.Add(s => { MarkDirty(s); return Task.CompletedTask; });
        gm.Register("firstheart", "day <n> | reset | info (Seven-Day Goal test aid: move the start so day n is open)", GmAsync);
    }

    /// <summary>
    /// A missing field or one that is not an array yields an empty array, and entries that are not
    /// numbers become 0.
    /// </summary>
    private static long[] Numbers(JsonElement row, string field) =>
        row.TryGetProperty(field, out var a) && a.ValueKind == JsonValueKind.Array
            ? a.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray() : [];

    // The record stays cleared until login loads it.
    public void Load(GameSession s) => s.FirstHeart = null;

    public async Task LoginAsync(GameSession s)
    {
        var bytes = _roles.LoadFirstHeart(s.Role.Id);
        // A missing or empty saved record starts a fresh one.
        var state = bytes is { Length: > 0 } ? DBFirstHeartTaskActivityData.Parser.ParseFrom(bytes) : new DBFirstHeartTaskActivityData();
        // Evaluating a clone keeps the parsed state intact, so the comparison shows whether
        // evaluation changed anything worth saving.
        var normalized = Evaluate(s, state.Clone());
        if (!normalized.Equals(state)) _roles.SaveFirstHeart(s.Role.Id, normalized.ToByteArray());
        s.FirstHeart = normalized;
        await SyncAsync(s);
    }

    // On the first sync, a group with no claimed score rewards is sent once with a placeholder
    // reward entry. The real record follows.
    private async Task SyncAsync(GameSession s)
    {
        // Nothing is sent before evaluation has created the group entry, key 1, which equals Type.
        if (s.FirstHeart is not { } state || !state.ActivityData.TryGetValue(1, out var cfg)) return;
        if (!s.Synced.ContainsKey(Sync) && cfg.GetRewards.Count == 0)
        {
            var shell = state.Clone();
            // The placeholder claims reward id 0 at time 0 in the copy only. The stored record is
            // not changed.
            shell.ActivityData[Type].GetRewards[0] = 0;
            await CharacterService.SyncAsync(s, Sync, shell, null);
        }
        await CharacterService.SyncAsync(s, Sync, state.Clone(), null);
    }

    // The role sync command: clear the sync mark and resend.
    public async Task ReplayAsync(GameSession s)
    {
        // With the mark gone, the next sync counts as a first sync, so the placeholder can be sent
        // again.
        s.Synced.Remove(Sync);
        await SyncAsync(s);
    }

    // Progress can move on many events. The session is marked on the loop thread and recomputed on the next tick.
    private void MarkDirty(GameSession s)
    {
        // Off-loop calls re-post themselves, so the dirty set is only changed on the loop thread.
        if (!_loop.IsOnLoop) { _loop.PostRuntime(() => { MarkDirty(s); return Task.CompletedTask; }, "MarkDirty"); return; }
        if (Ready(s)) _dirty.Add(s);
    }

    public void Tick(GameTime time)
    {
        if (time.Now - _lastTick < ProbeEvery) return;
        _lastTick = time.Now;
        // Triggered recomputes come first. A cyclic probe slice follows, because progress terms with no change
        // notice of their own must still advance the saved rows.
        var online = _sessions.All();
        // The set is copied and cleared first because the loop below puts sessions in handoff back
        // into _dirty for the next run.
        var work = new HashSet<GameSession>(_dirty);
        _dirty.Clear();
        if (online.Count > 0)
        {
            // The slice size is the online count divided by the slice count, rounded up. With 12
            // sessions the slice is (12 + 4) / 5 = 3, so all 12 are probed over four runs. The
            // index wraps modulo the current count, which can shrink between runs.
            int probe = (online.Count + SweepSlices - 1) / SweepSlices;
            for (var i = 0; i < probe; i++) work.Add(online[(_sweepIndex + i) % online.Count]);
            _sweepIndex = (_sweepIndex + probe) % online.Count;
        }
        foreach (var s in work)
        {
            if (!Ready(s) || _queued.Contains(s)) continue;
            // A session in handoff is deferred to the next run, not dropped.
            if (s.Handoff is not null) { _dirty.Add(s); continue; }
            var state = s.FirstHeart;
            // A completed group is no longer probed, because its tasks have nothing left to track.
            if (state.ActivityData.GetValueOrDefault(1)?.IsAllTaskComplete == true) continue;
            // Evaluation here is a dry run on a clone. The save happens in the posted refresh,
            // under the lock.
            if (!Evaluate(s, state.Clone()).Equals(state)) PostRefresh(s);
        }
    }

    private void PostRefresh(GameSession s)
    {
        if (!_queued.Add(s)) return;
        _loop.PostOwned(s, async () =>
        {
            // The queued mark is cleared as soon as the job runs, so events after this point can
            // post a new refresh.
            _queued.Remove(s);
            if (!Ready(s)) return;
            var changed = false;
            // Readiness is checked again under the lock, because the session may have changed
            // while waiting for the lock.
            using (await Lock(s)) changed = Ready(s) && Refresh(s);
            if (changed) await SyncAsync(s);
        }, "firstheart refresh", () => _queued.Remove(s));
    }

    private bool Refresh(GameSession s)
    {
        var next = Evaluate(s, s.FirstHeart.Clone());
        if (next.Equals(s.FirstHeart)) return false;
        // The record is saved before the session takes it.
        _roles.SaveFirstHeart(s.Role.Id, next.ToByteArray());
        s.FirstHeart = next;
        return true;
    }

    // While the activity is open, this records the start once and opens each day whose number has been reached.
    // It also tracks the progress of every task in an open day until the task is accepted.
    private DBFirstHeartTaskActivityData Evaluate(GameSession s, DBFirstHeartTaskActivityData state)
    {
        // While the activity is closed the record is returned untouched, and no start time is
        // recorded.
        if (!Open(s)) return state;
        if (!state.GetLvTime.TryGetValue(Type, out var start))
            state.GetLvTime[Type] = start = Now;
        if (!state.ActivityData.TryGetValue(Type, out var cfg)) state.ActivityData[Type] = cfg = new FirstHeartTaskCfgData();
        var day = DayNumber(start);
        foreach (var d in _days)
        {
            var open = day >= d.Number;
            // Every configured day gets an entry, so days not yet reached stay Locked.
            cfg.CfgData[d.Id] = open ? Unlocked : Locked;
            if (!open) continue;
            foreach (var id in d.Tasks)
            {
                // Task ids with no parsed row are skipped and never get an entry.
                if (!_taskRows.TryGetValue(id, out var row)) continue;
                if (!cfg.Tasks.TryGetValue(id, out var info)) cfg.Tasks[id] = info = new FirstHeartTaskInfo { TaskId = id };
                // Only tasks still in None are tracked. Accepted and claimed tasks keep their
                // scores.
                if (info.Status != FirstHeartTaskState.None) continue;
                var progress = Progress(s, row.Target);
                // Progress is capped at the bar. For example, 7 of 5 stores 5. No result, or a bar
                // of 0, stores 0.
                var value = progress is { Target: > 0 } ? Math.Min(progress.Value.Progress, progress.Value.Target) : 0;
                // Scores is kept as exactly one entry, holding the current value.
                if (info.Scores.Count != 1 || info.Scores[0] != value)
                {
                    info.Scores.Clear();
                    info.Scores.Add(value);
                }
                if (progress is { Target: > 0 } && progress.Value.Progress >= progress.Value.Target)
                    info.Status = FirstHeartTaskState.Accept;
            }
        }
        // All on an empty sequence is true, so a group with no parsed tasks counts as complete.
        cfg.IsAllTaskComplete = _days.SelectMany(d => d.Tasks).Where(_taskRows.ContainsKey).All(id => cfg.Tasks.GetValueOrDefault(id)?.Status == FirstHeartTaskState.GetReward);
        return state;
    }

    // One task's progress against its config bar. The login-days condition reads the achievement tally.
    private (long Progress, long Target)? Progress(GameSession s, long[] target) => target is [LoginDays, var bar] ? (_achievements.LoginDays(s), bar) : _tasks.SnapshotTarget(s, target);

    private bool Ready(GameSession s) => s.Role != null && s.FirstHeart != null;

    // The activity's whole admission: the config row, season closure, playbook, the activity window, and the open condition.
    private bool Open(GameSession s)
    {
        // Any missing piece closes the activity: no role or progress, no config row, or a season
        // closure.
        if (s.Role == null || s.Progress == null || _data.Row("NewActivityConfig", Activity) is not { } row || _seasons.OpenContent.Closes(Activity)) return false;
        var book = PlayBook(s);
        // The row's playbook list must contain 0 or the role's current playbook.
        if (!row.TryGetProperty("_kMultiverseArray", out var books) || books.ValueKind != JsonValueKind.Array
            || !books.EnumerateArray().Any(b => GameData.Number(b) is 0d || GameData.Number(b) == book)) return false;
        var now = Now;
        if (!_activityClock.ResolveActivity(row, now, s.Role.CreateTime, book).Contains(now)) return false;
        // A season force bypasses the open condition, but not the window check above.
        return _seasons.OpenContent.ForcesActivity(Activity) || _functions.ConditionMet(s, GameData.Int(row, "_kOpenCondition"));
    }

    /// <summary>
    /// The session's season playbook is used if it has one, otherwise the server default.
    /// </summary>
    private int PlayBook(GameSession s) => (int)(s.SeasonState?.PlayBookId ?? _seasons.PlayBook);

    // The day number counts local calendar days, with the day boundary at 5am. Day 1 is the start date.
    private int DayNumber(long start)
    {
        // Subtracting 5 hours before taking the date moves the day boundary to 5am. Example: start
        // at 04:30 on the 10th counts as the 9th, and now at 05:10 on the 10th counts as the 10th.
        // The difference is 1, so it is day 2.
        DateTime LocalDay(long seconds) { var t = TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeSeconds(seconds), _clock.LocalTimeZone); return t.DateTime.AddHours(-5).Date; }
        return (LocalDay(Now) - LocalDay(start)).Days + 1;
    }

    public async Task ClaimTaskAsync(GameSession s, FirstHeartGetTaskRewardReq req)
    {
        int result;
        using (await Lock(s))
        {
            result = Validate(s, req.Type, out var cfg);
            if (result == 0)
            {
                // Checks run in order, and the first failure sets the code. Unknown or mismatched
                // task, then no entry or no open day, then already claimed, then not yet accepted.
                if (!_taskRows.TryGetValue(req.TaskId, out var row) || row.Type != req.Type) result = 82;
                else if (cfg!.Tasks.GetValueOrDefault(req.TaskId) is not { } info || !OpenDay(cfg, req.TaskId)) result = 105;
                else if (info.Status == FirstHeartTaskState.GetReward) result = 2062;
                else if (info.Status != FirstHeartTaskState.Accept) result = 105;
                else
                {
                    // Changes go to a clone, so a failed commit leaves the session record as it
                    // was.
                    var next = s.FirstHeart.Clone();
                    var claimed = next.ActivityData[Type];
                    claimed.Tasks[req.TaskId].Status = FirstHeartTaskState.GetReward;
                    // The group score grows by the task's point value, and score rewards are
                    // measured against this total.
                    claimed.Scores += row.Point;
                    claimed.IsAllTaskComplete = _days.SelectMany(d => d.Tasks).Where(_taskRows.ContainsKey).All(id => claimed.Tasks.GetValueOrDefault(id)?.Status == FirstHeartTaskState.GetReward);
                    result = await CommitClaimAsync(s, next, row.Award, $"task/{req.TaskId}");
                }
            }
        }
        // The response and a resync are sent whatever the result.
        await s.SendGameAsync(GetTaskReward, new FirstHeartGetTaskRewardResp { Result = result });
        await SyncAsync(s);
    }

    // A score reward pays once, when the group's score reaches the row's threshold. The claim time is recorded.
    public async Task ClaimScoreAsync(GameSession s, FirstHeartGetScoreRewardReq req)
    {
        int result;
        using (await Lock(s))
        {
            result = Validate(s, req.Type, out var cfg);
            if (result == 0)
            {
                var row = _data.Row("FirstHeartScoreConfig", req.RewardId);
                // Order: a missing row or wrong type gives 82, an already claimed reward gives
                // 2062, a score below the threshold gives 105, and otherwise 0.
                result = row is { } r && GameData.Int(r, "_iActivityType") == req.Type
                    ? cfg!.GetRewards.ContainsKey(req.RewardId) ? 2062
                    : cfg.Scores >= GameData.Int(r, "_iScore") ? 0 : 105
                    : 82;
                if (result == 0)
                {
                    var next = s.FirstHeart.Clone();
                    // The claim time is stored as the value in the clone's reward map.
                    next.ActivityData[Type].GetRewards[req.RewardId] = Now;
                    result = await CommitClaimAsync(s, next, GameData.Int(row!.Value, "_iAward"), $"score/{req.RewardId}");
                }
            }
        }
        await s.SendGameAsync(GetScoreReward, new FirstHeartGetScoreRewardResp { Result = result });
        await SyncAsync(s);
    }

    private int Validate(GameSession s, long type, out FirstHeartTaskCfgData? cfg)
    {
        cfg = null;
        if (!Ready(s)) return 28;
        // The refresh runs before the type check, so even a rejected claim can save newly opened
        // days.
        Refresh(s); // picks up days that opened since the last evaluation
        if (type != Type) return 82;
        // Here cfg is bound to the group entry that both claim paths use.
        if (!Open(s) || !s.FirstHeart.ActivityData.TryGetValue(Type, out cfg)) return 3902;
        return 0;
    }

    private bool OpenDay(FirstHeartTaskCfgData cfg, long taskId) => _days.Any(d => d.Tasks.Contains(taskId) && cfg.CfgData.GetValueOrDefault(d.Id) == Unlocked);

    // The saved record goes into the award transaction. The session takes the new record only after the commit.
    private async Task<int> CommitClaimAsync(GameSession s, DBFirstHeartTaskActivityData next, long group, string claim)
    {
        var role = s.Role.Id;
        AwardPlan plan;
        try { plan = _awards.Resolve(s, group, PlayBook(s)); }
        catch (AwardResolutionException e)
        {
            _log.LogWarning("Seven-Day Goal {Claim} reward unresolved for {Role}: {Reason}", claim, role, e.Message);
            // A reward that cannot be resolved fails the claim before anything is saved.
            return 2061;
        }
        var bytes = next.ToByteArray();
        // The source identifies the claim by role, recorded start time and claim key, so a reset
        // that records a new start also produces new sources.
        var source = $"firstheart/{role}/{next.GetLvTime[Type]}/{claim}";
        try
        {
            var paid = await _character.ApplyAwardAsync(s, new(0, 0, plan.Grants), 0, null, null, null, 1, null, null, null,
                tx => _roles.SaveFirstHeart(role, bytes, tx), true,
                () => s.FirstHeart = next, null,
                new OwnedAwardSource("cd13e/firstheart-award", source, new { Version = 1, Task = claim, Award = plan.AwardId }), false, null);
            if (!paid) _log.LogWarning("Seven-Day Goal {Claim} not paid for {Role}", claim, role);
            // An unpaid award returns 24 and leaves the session record as it was.
            return paid ? 0 : 24;
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            _log.LogError(e, "Seven-Day Goal {Claim} transaction failed for {Role}", claim, role);
            return 24;
        }
    }

    private async Task GmAsync(GameSession s, string[] args)
    {
        string reply;
        bool advanced = false;
        using (await Lock(s))
        {
            // Refreshing first lets the reply and the sync reflect days that have just opened.
            advanced = Ready(s) && Refresh(s);
            if (!Ready(s)) reply = "No Seven-Day Goal state.";
            else if (args is ["day", _] && !s.FirstHeart.GetLvTime.ContainsKey(Type)) reply = "Seven-Day Goal not started (base level 10).";
            else if (args is [var op, var day] && op == "day" && int.TryParse(day, out var n) && n >= 1)
            {
                var next = s.FirstHeart.Clone();
                // Moving the start back n - 1 whole days makes DayNumber return n. For n = 3 the
                // start becomes Now minus 172800 seconds, which is two local days earlier at the
                // same time of day.
                next.GetLvTime[Type] = Now - (n - 1) * 86400L;
                _roles.SaveFirstHeart(s.Role.Id, next.ToByteArray());
                s.FirstHeart = next;
                // The refresh opens the days now reached and starts tracking their tasks.
                Refresh(s);
                advanced = true;
                reply = $"Seven-Day Goal: day {n} is open.";
            }
            else if (args is ["reset"])
            {
                // Reset evaluates an empty record, so if the activity is open a new start of now
                // is recorded and day 1 opens.
                var next = Evaluate(s, new DBFirstHeartTaskActivityData());
                _roles.SaveFirstHeart(s.Role.Id, next.ToByteArray());
                s.FirstHeart = next;
                s.Synced.Remove(Sync); // the next sync then counts as a first sync again
                advanced = true;
                reply = "Seven-Day Goal reset.";
            }
            else if (args is [] or ["info"])
            {
                // Without the group entry the activity has never opened for this role.
                var cfg = s.FirstHeart.ActivityData.GetValueOrDefault(1);
                reply = cfg == null ? "Seven-Day Goal not started (base level 10)."
                    : $"Seven-Day Goal day {DayNumber(s.FirstHeart.GetLvTime[Type])}, score {cfg.Scores}, tasks " +
                      string.Join(" ", cfg.Tasks.Values.OrderBy(t => t.TaskId).Select(t => $"{t.TaskId}:{(int)t.Status}"));
            }
            else reply = "Usage: !firstheart day <n> | reset | info";
        }
        // The record is only pushed when something in it changed.
        if (advanced) await SyncAsync(s);
        await GmCommands.ReplyAsync(s, reply);
    }
}
