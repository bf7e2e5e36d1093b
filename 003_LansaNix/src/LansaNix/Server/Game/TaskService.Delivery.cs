/*
 * Handles task delivery, automatic acceptance of follow-on tasks, passive progress evaluation and
 * per-dungeon task chains, all built on definitions loaded lazily from the TaskConfig table.
 * Delivery checks the task's state, works on a clone of the session's task set and commits it
 * through the character service's award transaction. Only after that succeeds does it swap
 * session.Tasks and notify the QuestDelivered and GuildActivityJoined subscribers. Defs() fills
 * both the definition cache and the prerequisite-to-children map that AcceptReady walks, and
 * DungeonChains() builds on those definitions. Dungeon run progress is kept per attachment in
 * _dungeonRuns, updated on the session's owned loop while the task lock is held.
 */
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Channels;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TaskService
{
    private async Task<int> DeliverCoreAsync(GameSession session, OwnerContext context, long id)
    {
        // Checks the owner context against the session's role before any task state is read.
        context.AssertRole(session.Role.Id);
        // Delivery needs loaded tasks and a task that is currently Running or Finish.
        if (session.Tasks == null || !Active(session, id)) return ErrorCodes.TaskStatus;
        var daily = PrepareDailyDelivery?.Invoke(session, id);
        // A task that was already delivered may be delivered again only when the daily hook
        // reports a mirror change.
        if (IsDelivered(session, id) && daily?.MirrorChanged != true) return ErrorCodes.TaskStatus;
        var def = Defs()[id];
        // Collects the property changes, cut-scene flag, quest mount and guild activities from the
        // delivery actions; a failure here returns before anything is modified.
        if (!TryDeliveryActions(session, context, def, out var properties, out var cutScene, out var questMount, out var guildActivities)) return ErrorCodes.TaskRequirements;
        foreach (var target in def.Targets.Where(t => t[0] == TSubmit))
        {
            // target[1] is the property and target[2] the amount. Amounts above int.MaxValue are
            // rejected rather than truncated by the cast below.
            if (!Supported(target) || target[2] > int.MaxValue) return ErrorCodes.TaskRequirements;
            properties.Add(((int)target[1], (int)target[2]));
        }
        // The serialized pre-delivery tasks are captured only on the daily path and passed to the
        // award transaction with the daily Before and After values.
        var beforeQuest = daily == null ? null : session.Tasks.ToByteArray();
        // Captured before any await so the check after the transaction can tell whether the
        // session's attachment has been replaced.
        var attachment = session.Attachment;
        var next = session.Tasks.Clone();
        // A missing info is created as Running, then marked Delivery and its count raised, for
        // example 2 to 3. A repeatable daily then gets a fresh Running info, while the count still
        // records the delivery.
        if (!next.Infos.ContainsKey(id)) next.Infos[id] = NewInfo(id, TaskState.Running);
        next.Infos[id].Status = TaskState.Delivery;
        next.CompleteTaskNum[id] = next.CompleteTaskNum.GetValueOrDefault(id) + 1;
        if (daily?.Repeat == true) next.Infos[id] = NewInfo(id, TaskState.Running);
        AwardPlan? deliveredPlan = null;
        try
        {
            // The current season's play book id serves as the level rate for award resolution, and
            // is null when no season info is synced.
            var levelRate = ((session.Synced.GetValueOrDefault(SeasonService.SeasonSync) as DBSeasonInfo)?.Current)?.PlayBookId;
            var plan = _awards.ResolveTask(session, def.Award, levelRate);
            // Builds a new runtime with a copied guides list, so the session's runtime stays
            // unchanged unless the transaction succeeds.
            var runtime = new TaskRuntimeState { CompletedGuides = [.. session.TaskRuntime.CompletedGuides], InCutScene = session.InCutScene || cutScene, FactionDay = session.TaskRuntime.FactionDay, FactionPoints = session.TaskRuntime.FactionPoints };
            // Gives each delivery its own source key. For example, the third delivery of task 500
            // for role 7 with no daily state gives "task/7/500/3/0/0".
            var source = $"task/{session.Role.Id}/{id}/{next.CompleteTaskNum[id]}/{session.Daily?.DailyEpoch ?? 0}/{session.Daily?.WeeklyEpoch ?? 0}";
            // Persists the award, exp, properties, serialized tasks and runtime together. The
            // quest ride is stored through the transaction callback and applied through the second
            // callback. A false result returns a code that depends on the daily path.
            if (!await _character.ApplyAwardAsync(session, plan, def.Exp, properties, next.ToByteArray(), JsonSerializer.SerializeToUtf8Bytes(runtime), 1,
                daily?.Before, daily?.After, beforeQuest, questMount is int ride ? tx => _mounts.PersistQuestRide(session, ride, tx) : null, false,
                questMount is int appliedRide ? () => _mounts.ApplyQuestRideCore(session, context, appliedRide) : null,
                ownedAward: new CharacterService.OwnedAwardSource("cd13e/quest-award", source, new { type = 1, target_id = id, delivery_count = next.CompleteTaskNum[id], award_id = plan.AwardId }))) return daily == null ? 154 : ErrorCodes.Unknown;
            // The runtime is adopted only once the transaction has returned true.
            session.TaskRuntime = runtime;
            deliveredPlan = plan;
            // Publishes the ride only if the same attachment is still current and not cancelled. A
            // publish failure is only logged, because the delivery has already been persisted.
            if (questMount is int delivered && attachment?.Cancelled != true && ReferenceEquals(session.Attachment, attachment))
            {
                try { await _mounts.PublishQuestRideAsync(session, delivered); }
                catch (Exception ex) { _log.LogWarning(ex, "Quest ride publish for task {Task} failed for {Role}", id, session.Role?.Id); }
            }
        }
        catch (AwardResolutionException ex)
        {
            // An award that cannot be resolved is logged once per task, and the delivery is
            // refused with nothing persisted.
            LogHeldOnce(session, id, "reward held: " + ex.Message);
            return ErrorCodes.TaskRequirements;
        }
        catch (Exception ex) when (daily != null || _roles.HasTaskFollowup(session.Role.Id))
        {
            // The filter catches other failures only on the daily path or when the role has a task
            // follow-up. Otherwise they propagate to the caller.
            _log.LogError(ex, "Task {Task} transaction failed for {Role}", id, session.Role?.Id);
            return ErrorCodes.Unknown;
        }
        // The cloned task set replaces the session's only at this point, after the transaction has
        // succeeded.
        session.Tasks = next;
        if (daily?.MirrorChanged == true && SyncDailyDelivery is { } sync) await sync(session);
        if (cutScene) session.InCutScene = true;
        if (deliveredPlan != null) foreach (var publish in QuestDelivered) publish(session, id, deliveredPlan);
        foreach (var group in guildActivities) foreach (var publish in GuildActivityJoined) publish(session, group);
        // The task's display name is read from its TaskConfig row at log time.
        _log.LogInformation("{Name} delivers task {Task} {TaskName}: exp {Exp}", session.Role?.Name, id, _data.TextOf(_data.Row("TaskConfig", id).Value, "_iName"), def.Exp);
        return 0;
    }

    /// <summary>
    /// Throws when the session has no current owner capability, and otherwise asserts that the
    /// owner belongs to the session's role.
    /// </summary>
    private static OwnerContext RequireTaskOwner(GameSession session)
    {
        var context = session.Owners?.Current ?? throw new InvalidOperationException("Task Core requires an active owner capability.");
        context.AssertRole(session.Role.Id);
        return context;
    }

    /// <summary>
    /// Walks the children of every task delivered at least once, over a snapshot so that Accept can
    /// change the infos. Children are auto-accepted only when Accept is 1, the task is neither
    /// active nor delivered, and it is Ready. The total adds the counts from each category-specific
    /// accept pass.
    /// </summary>
    private int AcceptReady(GameSession session)
    {
        int count = 0;
        var defs = Defs();
        foreach (var delivered in session.Tasks.CompleteTaskNum.Where(kv => kv.Value > 0).Select(kv => kv.Key).ToList())
            foreach (var id in _children.GetValueOrDefault(delivered) ?? [])
            {
                var def = defs[id];
                if (def.Accept != 1 || Active(session, id) || IsDelivered(session, id) || !Ready(session, def)) continue;
                Accept(session, id);
                count++;
            }
        return count + AcceptGrowthTitle(session) + AcceptGrowthClass(session) + AcceptActivityTasks(session) + AcceptChickenTasks(session) + AcceptTavernTasks(session) + AcceptRootTasks(session) + AcceptMiscTasks(session);
    }

    /// <summary>
    /// A task is ready when every prerequisite is delivered, its condition is 0 or met, and its
    /// accept actions are supported.
    /// </summary>
    private bool Ready(GameSession session, TaskDef def)
        => def.Pre.All(p => IsDelivered(session, p)) && (def.Condition == 0 || _functions.ConditionMet(session, def.Condition)) && AcceptActionsSupported(def);

    /// <summary>
    /// Starts the login and miscellaneous targets before the passive evaluation, so the progress
    /// checked below reflects the current state.
    /// </summary>
    private void Accept(GameSession session, long id)
    {
        session.Tasks.Infos[id] = NewInfo(id, TaskState.Running);
        StartLoginTargets(session, id);
        StartMiscTargets(session, id);
        EvaluatePassive(session);
        var def = Defs()[id];
        var info = session.Tasks.Infos[id];
        // Finds the first unmet target, or -1 when all are met. For example, with three targets
        // and only the first two met, receiving is 2.
        int receiving = Enumerable.Range(0, def.Targets.Length).FirstOrDefault(i => info.CompleteNum[i] != Required(session, def.Targets[i]), -1);
        // The cut-scene flag is set when the accept action paired with that target maps to server
        // opcode 621.
        if (receiving >= 0 && receiving < def.AcceptActions.Length && ServerOpcode(def.AcceptActions[receiving]) == 621)
            session.InCutScene = true;
        // Connect-type tasks are logged at Debug level, and all others at Information.
        _log.Log(def.Type == ConnectTaskType ? LogLevel.Debug : LogLevel.Information, "{Name} accepts task {Task} {TaskName}", session.Role?.Name, id, _data.TextOf(_data.Row("TaskConfig", id).Value, "_iName"));
    }

    /// <summary>
    /// Always allocates at least one progress slot, even for tasks without targets. A Delivery info
    /// is prefilled with each required count, evaluated without a session and clamped to at least
    /// 0.
    /// </summary>
    private TaskInfo NewInfo(long id, TaskState status)
    {
        TaskInfo info = new()
        {
            TaskId = id,
            Status = status,
            Follow = true,
            StartTime = _clock.GetUtcNow().ToUnixTimeMilliseconds()
        };

        int count = Math.Max(1, Defs()[id].Targets.Length);
        for (var i = 0; i < count; i++) info.CompleteNum.Add(0);
        if (status == TaskState.Delivery)
            for (var i = 0; i < Defs()[id].Targets.Length; i++) info.CompleteNum[i] = Math.Max(0, Required(null, Defs()[id].Targets[i]));
        return info;
    }

    /// <summary>
    /// Only Running and Finish count as active; Delivery and other states do not.
    /// </summary>
    private bool Active(GameSession session, long id) => session.Tasks.Infos.TryGetValue(id, out var i) && i.Status is TaskState.Running or TaskState.Finish;

    /// <summary>
    /// Recomputes progress for every active task. Unsupported targets are reset to 0, and a
    /// tavern-stay value of 0 or more takes precedence over the passive value.
    /// </summary>
    private void EvaluatePassive(GameSession session)
    {
        foreach (var info in session.Tasks.Infos.Values.Where(i => i.Status is TaskState.Running or TaskState.Finish))
        {
            var def = Defs()[info.TaskId];
            for (var i = 0; i < def.Targets.Length && i < info.CompleteNum.Count; i++)
            {
                var t = def.Targets[i];
                if (!Supported(t)) { info.CompleteNum[i] = 0; continue; }
                var stayCount = TavernStay(session, def, t);
                var value = stayCount >= 0 ? stayCount : PassiveValue(session, t);
                // A negative value leaves the count unchanged. Otherwise it is capped at the
                // requirement, so required 5 with value 8 stores 5.
                if (value >= 0) info.CompleteNum[i] = Math.Min(Required(session, t), value);
            }
        }
    }

    /// <summary>
    /// A task without targets never completes. Each target must be supported, have a positive
    /// requirement and a progress count exactly equal to it.
    /// </summary>
    private bool Complete(GameSession session, TaskDef def, TaskInfo info)
    {
        if (def.Targets.Length == 0) return false;
        for (var i = 0; i < def.Targets.Length; i++)
        {
            if (!Supported(def.Targets[i]) || Required(session, def.Targets[i]) <= 0 || i >= info.CompleteNum.Count ||
                info.CompleteNum[i] != Required(session, def.Targets[i])) return false;
        }
        return true;
    }

    private void Save(GameSession session)
    {
        // Nothing is saved without a role or loaded tasks. The tasks and the runtime are stored as
        // separate blobs.
        var role = session.Role; if (role == null || session.Tasks == null) return;
        _roles.SaveTasks(role.Id, session.Tasks.ToByteArray());
        _roles.SaveTaskRuntime(role.Id, JsonSerializer.SerializeToUtf8Bytes(session.TaskRuntime));
    }

    /// <summary>
    /// Builds the definitions once and caches them. Rows with id 0 are skipped, and a duplicate id
    /// keeps the last row.
    /// </summary>
    private Dictionary<long, TaskDef> Defs()
    {
        if (_defs != null) return _defs;
        var defs = new Dictionary<long, TaskDef>();
        foreach (var value in _data.Table("TaskConfig").Values)
        {
            var id = GameData.Int(value, "_iTaskID"); if (id == 0) continue;
            // Exp is used only when _kEXP begins with 1. For example, [1, 300] gives 300, while
            // [2, 300] gives 0.
            defs[id] = new(id, (int)GameData.Int(value, "_iTaskType"), Longs(value, "_kPreTask"), GameData.Int(value, "_iCondition"), (int)First(value, "_kAcceptTask"), (int)First(value, "_kDeliverTask"), Targets(value), GameData.Int(value, "_iAward"), Longs(value, "_kEXP") is { Length: >= 2 } exp && exp[0] == 1 ? exp[1] : 0, Longs(value, "_kAcceptTask"), Longs(value, "_kDeliverTask"), Actions(value, "_kAcceptAction"), Actions(value, "_kEXECAction"), Actions(value, "_kTrack"));
        }
        var children = new Dictionary<long, List<long>>();
        foreach (var def in defs.Values) foreach (var p in def.Pre)
        {
            if (!children.TryGetValue(p, out var list)) children[p] = list = [];
            list.Add(def.Id);
        }
        // _children is set before _defs, so the early return above never runs while _children is
        // still unset.
        _children = children;
        _defs = defs;
        _log.LogInformation("Tasks: {Count} TaskConfig rows", defs.Count);
        return defs;
    }

    /// <summary>
    /// A missing or non-array field gives an empty array, and non-numeric entries become 0.
    /// </summary>
    private static long[] Longs(JsonElement row, string field)
        => row.TryGetProperty(field, out var e) && e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => (long)(GameData.Number(x) ?? 0)).ToArray() : [];

    /// <summary>
    /// Returns 0 when the field is empty or missing.
    /// </summary>
    private static long First(JsonElement row, string field) => Longs(row, field) is [var v, ..] ? v : 0;

    /// <summary>
    /// Non-array and empty entries are skipped, and each remaining target becomes an array of
    /// numbers.
    /// </summary>
    private static long[][] Targets(JsonElement row)
        => row.TryGetProperty("_kProgressTarget", out var e) && e.ValueKind == JsonValueKind.Array
            ? e.EnumerateArray().Where(t => t.ValueKind == JsonValueKind.Array && t.GetArrayLength() > 0)
                .Select(t => t.EnumerateArray().Select(e => (long)(GameData.Number(e) ?? 0)).ToArray()).ToArray()
            : [];

    /// <summary>
    /// Supplies the live values for rating and assist targets. Without it those counts are 0.
    /// </summary>
    public Func<GameSession, int, long>? DungeonRunValue { get; set; }

    /// <summary>
    /// Scenes without a task chain are ignored. The update runs on the session's owned loop while
    /// the task lock is held.
    /// </summary>
    public void OnDungeonRun(GameSession s, long scene, long instance, int step)
    {
        if (!DungeonChains().ContainsKey(scene)) return;
        _loop.PostOwned(s, async () =>
        {
            using var gate = await LockTasksAsync(s);
            if (s.Tasks == null || s.Attachment is not { } a) return;
            // A new run record starts whenever the scene or instance differs from the stored one.
            if (!_dungeonRuns.TryGetValue(a, out var run) || run.Scene != scene || run.Instance != instance) _dungeonRuns.AddOrUpdate(a, run = new(scene, instance));
            // The step only moves forward, so step 3 followed by step 2 stays at 3.
            run.Step = Math.Max(run.Step, step);
            await SyncTasksAsync(s);
        }, "quest dungeon run");
    }

    /// <summary>
    /// Synthesizes a single Running info for the first unmet step of the current dungeon's chain.
    /// It returns nothing when there is no run, the run is over, the instance differs or the scene
    /// has no chain.
    /// </summary>
    internal IEnumerable<TaskInfo> DungeonRunTasks(GameSession s)
    {
        if (s.Attachment is not { } a || !_dungeonRuns.TryGetValue(a, out var run) || run.Step == RunOver || s.InstanceId != run.Instance ||
            !DungeonChains().TryGetValue(run.Scene, out var chain)) return [];
        // Reaching FinalStep counts every step except the last as passed.
        var passed = run.Step >= FinalStep ? chain.Length - 1 : run.Step;
        for (var step = 0; step < chain.Length; step++)
        {
            var targets = chain[step].Targets;
            // Rating and assist counts come from the live hook, clamped to between 0 and the
            // target's last element. Other targets are full before the passed step and 0 from it
            // on. With passed 2, steps 0 and 1 are full and step 2 is returned with zeros.
            var n = targets.Select((t, i) => t[0] is TDungeonRating or TDungeonAssists ? Math.Clamp(DungeonRunValue?.Invoke(s, (int)t[0]) ?? 0, 0L, t[^1]) : step >= passed ? 0 : t[^1]).ToArray();
            if (!targets.Zip(n, (t, m) => m == t[^1]).All(met => met))
                return [new TaskInfo { TaskId = chain[step].Id, Status = TaskState.Running, CompleteNum = { n } }];
        }
        return [];
    }

    /// <summary>A dungeon's task chain in run order.</summary>
    internal long[] DungeonTaskChain(long scene)
        => DungeonChains().TryGetValue(scene, out var chain) ? chain.Select(d => d.Id).ToArray() : [];

    /// <summary>
    /// Keeps dungeon-type tasks, plus ring tasks of son type 2 or 3, that have a positive dungeon
    /// id and a definition whose targets are all dungeon targets. These are grouped by dungeon and
    /// cached.
    /// </summary>
    private Dictionary<long, TaskDef[]> DungeonChains()
    {
        if (_dungeonChains != null) return _dungeonChains;
        var defs = Defs();
        var tasks = _data.Table("TaskConfig").Values.Where(r => r.ValueKind == JsonValueKind.Object).Select(r => new TaskConfig(r))
            .Where(t => t.DungeonId > 0
                && (t.TaskType == DungeonTaskType || t.TaskType == RingTaskType && t.TaskSonType is 2 or 3)
                && defs.TryGetValue(t.TaskId, out var d) && d.Targets.Length > 0 && d.Targets.All(DungeonTarget));
        return _dungeonChains = tasks.GroupBy(t => t.DungeonId).ToDictionary(g => g.Key, g => ChainOrder(g.Select(t => defs[t.TaskId])));
    }

    /// <summary>
    /// Repeatedly picks the lowest id whose prerequisites are already chained or lie outside the
    /// group, and falls back to the first remaining task when a cycle blocks progress. For example,
    /// with ids 10, 11 and 12 where 10 requires 11, the chain is 11, 10, 12.
    /// </summary>
    private static TaskDef[] ChainOrder(IEnumerable<TaskDef> tasks)
    {
        var left = tasks.OrderBy(d => d.Id).ToList();
        var chain = new List<TaskDef>();
        while (left.Count > 0)
        {
            var next = left.FirstOrDefault(d => d.Pre.All(p => chain.Any(c => c.Id == p) || left.All(o => o.Id != p))) ?? left[0];
            chain.Add(next);
            left.Remove(next);
        }
        return [.. chain];
    }

    /// <summary>
    /// Matches a two-element target with a positive count, or a three-element boss target with a
    /// positive third element.
    /// </summary>
    private static bool DungeonTarget(long[] t)
        => t is [TDungeonStage or TDungeonRating or TWeakValue or TDungeonAssists or TDungeonStep, > 0]
            or [TDungeonBoss, _, > 0];

    public Func<GameSession, long>? GuildWarPoints { get; set; }

    /// <summary>
    /// A guild-war target [type, n] requires n, and a movement target [type, phase, required] with
    /// a positive phase requires its third element. All other targets use the miscellaneous rule.
    /// </summary>
    private static long EventTargetRequired(long[] t) => t is [TGuildWarPoints, var one] ? one
        : t is [TMovement, > 0, var required] ? required : MiscRequired(t);

    /// <summary>
    /// Returns -1 when no value is available. The movement rate is divided by 100, so 2550 gives
    /// 25.
    /// </summary>
    private long EventTargetValue(GameSession s, long[] t)
        => t is [TGuildWarPoints, _] ? GuildWarPoints?.Invoke(s) ?? -1 :
            t is [TMovement, var phase, _] ? (MovementRate(s, phase) is var rate && rate >= 0 ? rate / 100 : -1) :
                MiscPassive(s, t);

    /// <summary>
    /// Uses the first activity whose world exploration holds the phase, and returns -1 when none
    /// does.
    /// </summary>
    private static long MovementRate(GameSession s, long phase)
        => s.NewActivities?.ActivityInfo.Values.Select(a => a.ActivityParam?.WorldExploration)
               .FirstOrDefault(w => w?.PhaseInfos.ContainsKey(phase) == true)?.PhaseInfos[phase].TotalRate is int r ? r : -1;
}
