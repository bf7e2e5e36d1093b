/*
 * Runs each session's quest state. Login loads the saved protobuf task record and the JSON runtime
 * state, prunes records whose task has no definition, and seeds progress for a new record. Game
 * events (dialog, area, dungeon, emote, plot, MVP) become objective credits through ProgressAsync,
 * which takes the per-session task lock and runs the BeforeProgress hook first. The methods ending
 * in Core do the same work without taking the lock, for callers that already hold it. Any change
 * goes to SettleAsync, which finishes, auto-delivers and accepts tasks until nothing moves, then
 * FlushAsync saves and syncs the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TaskService
{
    public async Task LoginAsync(GameSession session)
    {
        using var gate = await LockTasksAsync(session);
        var role = session.Role;
        // Without the root task's definition, Tasks stays null. Every method here that checks
        // session.Tasks == null then does nothing or answers ErrorCodes.Unknown.
        if (!Defs().ContainsKey(FirstTask))
        {
            session.Tasks = null;
            return;
        }

        var saved = _roles.LoadTasks(role.Id);
        session.Tasks = saved != null ? DBTaskInfo.Parser.ParseFrom(saved) : new DBTaskInfo();
        // A JSON body that deserializes to null also falls back to a fresh runtime state.
        session.TaskRuntime = _roles.LoadTaskRuntime(role.Id) is { } runtimeBytes
            ? JsonSerializer.Deserialize<TaskRuntimeState>(runtimeBytes) ?? new TaskRuntimeState()
            : new TaskRuntimeState();
        if (saved == null) Start(session);
        // A record whose task left the client data is inert and would round-trip
        // into every save; the saved counters are padded or cut to the task's
        // current target count.
        foreach (long id in session.Tasks.Infos.Keys.Where(id => !_defs!.ContainsKey(id)).ToList())
            session.Tasks.Infos.Remove(id);
        foreach (long id in session.Tasks.CompleteTaskNum.Keys.Where(id => !_defs!.ContainsKey(id)).ToList())
            session.Tasks.CompleteTaskNum.Remove(id);
        foreach (var info in session.Tasks.Infos.Values)
        {
            // Each record keeps at least one counter, even when its task has no targets. For
            // example, 3 targets with saved [5] become [5,0,0], and 2 targets with saved [1,2,3,4]
            // become [1,2].
            int want = Math.Max(1, Defs()[info.TaskId].Targets.Length);
            while (info.CompleteNum.Count < want) info.CompleteNum.Add(0);
            while (info.CompleteNum.Count > want) info.CompleteNum.RemoveAt(info.CompleteNum.Count - 1);
        }
        CountLogin(session);
        AcceptReady(session);
        EvaluatePassive(session);
        // An empty completion map gets a zero entry for the root task.
        if (session.Tasks.CompleteTaskNum.Count == 0) session.Tasks.CompleteTaskNum[FirstTask] = 0;
        Save(session);
        // With DeferTaskSync set, the state is still saved, but the client sync is skipped here.
        if (!session.DeferTaskSync) await SyncTasksAsync(session);
        // Settling after pruning and padding finishes or auto-delivers anything the adjusted
        // counters already satisfy.
        await SettleAsync(session);
        QueueFriendCount(session);
        if (AfterLoginSettlementForTest is { } afterLoginSettlement)
            await afterLoginSettlement(session);
    }

    // A fresh character starts at the tree's root. A character that predates quest
    // tracking resumes the main story by its job rank; every task from the root up
    // to that point is marked delivered.
    void Start(GameSession session)
    {
        var progress = session.Progress;
        // A fresh character is detected as career 1000, level 1 or lower, and zero experience.
        if (progress.Career == 1000 && progress.Level <= 1 && progress.Exp == 0)
        {
            Accept(session, FirstTask);
            return;
        }

        // The rank comes from the JobConfig row for the career; a missing row counts as rank 1 and
        // resumes at NoviceResume.
        long rank = _data.Row("JobConfig", progress.Career) is { } job ? GameData.Int(job, "_iJobRank") : 1;
        long target = rank >= 2 ? FirstJobResume : NoviceResume;

        long id = FirstTask;
        // Walks down from FirstTask through each task's first child of the main type. It stops at
        // the target or when no such child exists (id 0). If the target is not on this chain, the
        // whole chain is marked delivered.
        while (id != 0 && id != target)
        {
            session.Tasks!.Infos[id] = NewInfo(id, TaskState.Delivery);
            session.Tasks.CompleteTaskNum[id] = 1;
            id = _children.GetValueOrDefault(id)?.FirstOrDefault(c => _defs![c].Type == MainTaskType) ?? 0;
        }

        _log.LogInformation("{Name} predates quests: main story resumes at {Task}", session.Role.Name, target);
    }

    public Task OnDialogAsync(GameSession session, ClientNpcInteractReq req)
    {
        // npcId is non-zero only when the reported NPC exists, stands in the player's scene and is
        // near the player's position.
        var npcId = req.NpcUid != 0 && _worldData.Npc(req.NpcUid) is { } uid
            && uid.SceneEntry == session.SceneEntry && NearPoint(session, uid.X, uid.Z)
            ? uid.NpcId : 0;
        return ProgressAsync(session, TDialog, t => t.Length >= 2 && t[1] == npcId ? 1 : 0);
    }

    public Task OnAreaAsync(GameSession session, ClientEnterAreaReq req)
    {
        // An area reported away from the player is logged through the cheat refusal channel and
        // credits nothing.
        if (!_scene.NearRegion(session, req.AreaId))
        {
            _scene.Cheats.Refused(session, "quest-area", $"area {req.AreaId} of scene {session.SceneEntry} reported at {session.Position.X:F0},{session.Position.Z:F0}");
            return Task.CompletedTask;
        }
        return ProgressAsync(session, TArea, t => t.Length >= 2 && t[1] == req.AreaId ? 1 : 0);
    }

    bool InteractNear(GameSession session, long interactId)
    {
        // The NPC id is the interact id divided by 100, so 123405 gives 1234. The result is true
        // without a distance check when the NPC has no config or does not list this interaction.
        var npcId = interactId / 100;
        return NPCConfig.Get(_data, npcId) is not { } npc
            || !npc.InteractId.Contains(interactId)
            || _scene.NearNpc(session, npcId, InteractReach);
    }

    public Task OnDungeonClearedAsync(GameSession session, long scene)
        => ProgressAsync(session, TDungeonPass, t => t.Length >= 2 && t[1] == scene ? 1 : 0);

    /// <summary>
    /// Targets with four or more values also require the player inside the region given by t[2] and
    /// t[3]. A null insideRegion fails those targets.
    /// </summary>
    public Task OnEmotePlayedAsync(GameSession session, int emojiId,
        Func<long, long, bool>? insideRegion)
        => ProgressAsync(session, TAreaAction, t => t.Length >= 2 && t[1] == emojiId
            && (t.Length < 4 || insideRegion?.Invoke(t[2], t[3]) == true) ? 1 : 0);

    /// <summary>
    /// Crediting long.MaxValue makes ProgressCoreAsync set the objective straight to its required
    /// count.
    /// </summary>
    public Task OnPlotEndAsync(GameSession session, PlotActingEndReq req)
        => ProgressAsync(session, TPlot, t => t.Length >= 2 && t[1] == req.PlotId ? long.MaxValue : 0);

    /// <summary>
    /// Every MVP objective (103011, 103022) of every running task receives one unit.
    /// </summary>
    public Task OnMvpParticipantAsync(GameSession session)
        => ProgressAsync(session, null, t => t[0] is TMvp or TMvpOnce ? 1 : 0);

    /// A copy of the quest state with each supported caravan objective (104011)
    /// of a running task credited once, for the caller to commit.
    public DBTaskInfo? StageCaravanDeparture(GameSession session)
    {
        // Counters change only on the clone, so the session is untouched until the caller commits
        // the copy.
        if (session.Tasks == null) return null;
        var staged = session.Tasks.Clone();
        foreach (var info in staged.Infos.Values.Where(x => x.Status == Running))
        {
            if (!Defs().TryGetValue(info.TaskId, out var def)) continue;
            for (int n = 0; n < def.Targets.Length && n < info.CompleteNum.Count; n++)
            {
                var t = def.Targets[n];
                if (t[0] == TCaravan && Supported(t))
                    info.CompleteNum[n] = Math.Min(Required(session, t), info.CompleteNum[n] + 1);
            }
        }
        return staged;
    }

    public async Task PrepareProgressAsync(GameSession session)
    {
        using var gate = await LockTasksAsync(session);
        // Lets the hook run under the task lock without crediting any objective.
        if (BeforeProgress is { } before) await before(session);
    }

    public async Task EnsureDailyTrackingAsync(GameSession session, IEnumerable<long> ids)
    {
        using var gate = await LockTasksAsync(session);
        await EnsureDailyTrackingCoreAsync(session, ids);
    }

    internal async Task EnsureDailyTrackingCoreAsync(GameSession session, IEnumerable<long> ids)
    {
        if (session.Tasks == null) return;
        bool changed = false;
        foreach (var id in ids)
        {
            // Accepts only defined ids that are not active and whose requirements are met; ids
            // that fail are skipped silently.
            if (Defs().TryGetValue(id, out var def) && !Active(session, id) && Ready(session, def))
            {
                Accept(session, id);
                changed = true;
            }
        }
        // Faction tasks are offered on the same pass. The flush happens only when something was
        // accepted, and it is not marked settled.
        changed |= AcceptFactionTasks(session) > 0;
        if (changed)
            await FlushAsync(session, false);
    }

    public bool AssignRing(GameSession session, int root)
    {
        // Only roots 3001, 3011 and 3021 are accepted. The ring spans ten consecutive
        // ids from the root, and none of them may be active.
        if (session.Tasks == null
            || root is not (3001 or 3011 or 3021)
            || !Defs().ContainsKey(root)
            || Enumerable.Range(root, 10).Any(id => Active(session, id)))
            return false;
        foreach (int id in Enumerable.Range(root, 10))
        {
            // Clearing old records and counts for the ten ring ids lets a repeated ring start
            // over; only the root is accepted.
            session.Tasks.Infos.Remove(id);
            session.Tasks.CompleteTaskNum.Remove(id);
        }
        Accept(session, root);
        return true;
    }

    public Task SyncCurrentAsync(GameSession session)
        => FlushAsync(session, false);

    internal Task SettleOwnerProgressCoreAsync(GameSession session)
        => session.Tasks != null ? SettleAsync(session) : Task.CompletedTask;

    public async Task FollowAsync(GameSession session, TaskFollowReq req)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        // The result code is 0 on success, 24 when there is no quest state, and 100 for
        // an unknown record.
        bool ok = session.Tasks?.Infos.TryGetValue(req.Id, out var follow) ?? false;
        if (ok)
        {
            session.Tasks!.Infos[req.Id].Follow = req.Follow;
        }
        // The response is sent before the flush, and the flush runs only when the record existed.
        await session.SendGameAsync(TaskFollow, new TaskFollowResp
        {
            Result = ok ? 0 : session.Tasks == null ? ErrorCodes.Unknown : ErrorCodes.TaskMissing,
            Id = req.Id, Follow = req.Follow
        });
        if (ok)
            await FlushAsync(session, false);
    }

    public async Task AcceptAsync(GameSession session, TaskAcceptReq req)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        var defs = Defs();
        // The first failing check decides the code. Accept mode must be 2 or 3, and only mode 2
        // validates the NPC against AcceptArgs; mode 3 succeeds once prerequisites and
        // requirements hold.
        int r = session.Tasks == null ? ErrorCodes.Unknown
            : !defs.TryGetValue(req.Id, out var def) ? ErrorCodes.TaskNoConfig
            : Active(session, req.Id) ? ErrorCodes.TaskExists
            : IsDelivered(session, req.Id) ? ErrorCodes.TaskStatus
            : def.Accept is not (2 or 3) ? ErrorCodes.TaskStatus
            : !def.Pre.All(p => IsDelivered(session, p)) ? ErrorCodes.TaskPrerequisite
            : !Ready(session, def) ? ErrorCodes.TaskRequirements
            : def.Accept != 2 ? 0
            : ValidateNpc(session, def.AcceptArgs, req.NpcId);
        bool ok = r == 0;
        if (ok) Accept(session, req.Id);
        _log.LogInformation("{Name} accepts task {Task}: {Result}", session.Role?.Name, req.Id, ok ? "ok" : "refused");
        await session.SendGameAsync(TaskAccept, new TaskAcceptResp { Result = r, Id = req.Id, NpcId = req.NpcId });
        // Settling right away finishes a new task whose objectives are already met.
        if (ok) await SettleAsync(session);
    }

    public async Task DeliverAsync(GameSession session, TaskDeliveryReq req)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        // Passive objectives are evaluated first so the finish check below reads
        // current counts.
        if (session.Tasks != null)
            EvaluatePassive(session);
        var resp = new TaskDeliveryResp();
        foreach (var one in req.Req)
        {
            int error;
            if (session.Tasks == null) error = ErrorCodes.Unknown;
            else if (!session.Tasks.Infos.TryGetValue(one.Id, out var info)) error = ErrorCodes.TaskMissing;
            else if (!Defs().TryGetValue(one.Id, out var def)) error = ErrorCodes.TaskNoConfig;
            else if (info.Status != TaskState.Finish
                || (def.Deliver != 2 && def.Deliver != 3 && !ActivityClaim(session, def))) error = ErrorCodes.TaskStatus;
            else if (ChapterLocked(info)) error = ErrorCodes.TaskRequirements;
            else if (!Complete(session, def, info)) error = ErrorCodes.TaskRequirements;
            else error = def.Deliver != 2 ? 0 : ValidateNpc(session, def.DeliverArgs, one.NpcId);
            if (error == 0)
                error = await DeliverCoreAsync(session, RequireTaskOwner(session), one.Id);
            if (error == 0)
                resp.Data.Add(new TaskDeliverySingleResp { Id = one.Id, NpcId = one.NpcId });
            else
            {
                await session.SendGameAsync(ApiError, new APIErrorMsg
                {
                    ErrorCode = error, OriginMsgId = TaskDelivery,
                    ErrorParams = { new ErrorParam { ParamType = ErrorParamType.ErrorParamTask, ParamValue = { one.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) } } }
                });
            }
        }
        await session.SendGameAsync(TaskDelivery, resp);
        await SettleAsync(session);
    }

    public async Task GiveUpAsync(GameSession session, TaskGiveUpReq req)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        int r;
        if (session.Tasks == null) r = ErrorCodes.Unknown;
        else if (!session.Tasks.Infos.ContainsKey(req.Id)) r = ErrorCodes.TaskMissing;
        else { var def = _data.Row("TaskConfig", req.Id); r = def == null ? ErrorCodes.TaskNoConfig : !Active(session, req.Id) ? ErrorCodes.TaskStatus : GameData.Int(def.Value, "_iIfGiveUp") != 1 ? ErrorCodes.TaskNoGiveUp : 0; }
        bool ok = r == 0;
        // Only the running record is removed; the completion count for the id is kept.
        if (ok) session.Tasks!.Infos.Remove(req.Id);
        await session.SendGameAsync(TaskGiveUp, new TaskGiveUpResp { Result = r, Id = req.Id });
        if (ok) await FlushAsync(session, false);
    }

    /// GM helper: inspect or rewrite quest state. "done" accepts the task if needed
    /// and force-delivers it, just like the real completion.
    public async Task<string?> GmAsync(GameSession session, string op, long id)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        if (session.Tasks == null) return "No quest state.";
        var defs = Defs();
        switch (op)
        {
            case "reset":
                // Replaces the whole record with one that has only the root task accepted and a
                // zero completion count.
                session.Tasks = new DBTaskInfo();
                Accept(session, FirstTask);
                session.Tasks.CompleteTaskNum[FirstTask] = 0;
                break;
            case "drop":
                session.Tasks.Infos.Remove(id);
                session.Tasks.CompleteTaskNum.Remove(id);
                break;
            case "accept":
                if (!defs.ContainsKey(id)) return "usage: !quest accept|finish|done|drop <taskId> | reset";
                Accept(session, id);
                break;
            case "finish":
                if (!Active(session, id)) return "usage: !quest accept|finish|done|drop <taskId> | reset";
                var def = defs[id];
                var info = session.Tasks.Infos[id];
                for (int i = 0; i < def.Targets.Length; i++)
                    info.CompleteNum[i] = Required(session, def.Targets[i]);
                break;
            case "done":
                // Must resolve to a task and its settlement must complete, or the command
                // reports failure instead of claiming a delivery that never reached the client.
                if (!defs.ContainsKey(id)) return "usage: !quest accept|finish|done|drop <taskId> | reset";
                if (!Active(session, id)) Accept(session, id);
                int r = await DeliverCoreAsync(session, RequireTaskOwner(session), id);
                if (r != 0) return $"done {id}: settlement failed";
                break;
            default:
                return "usage: !quest accept|finish|done|drop <taskId> | reset";
        }
        await SettleAsync(session);
        return $"{op} {id}: {Describe(session)}";
    }

    /// Running and finish-but-not-delivered records.
    public string Describe(GameSession session)
        => session.Tasks == null ? "-" : string.Join(", ",
            from i in session.Tasks.Infos.Values
            where i.Status is Running or TaskState.Finish
            select $"{i.TaskId} {_data.TextOf(_data.Row("TaskConfig", i.TaskId)!.Value, "_iName")} [{string.Join('/', i.CompleteNum)}]");

    async Task ProgressAsync(GameSession session, int? type, Func<long[], long> amount, Func<TaskDef, bool>? eligible = null)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        await ProgressCoreAsync(session, type, amount, eligible);
    }

    async Task ProgressCoreAsync(GameSession session, int? type, Func<long[], long> amount, Func<TaskDef, bool>? eligible = null)
    {
        // A null type lets amount alone decide which targets of each running task receive credit.
        if (session.Tasks == null || session.Progress == null) return;
        bool changed = false;
        foreach (var info in session.Tasks.Infos.Values.Where(i => i.Status == Running).ToList())
        {
            if (!Defs().TryGetValue(info.TaskId, out var def)) continue;
            if (eligible?.Invoke(def) == false) continue;
            for (int i = 0; i < def.Targets.Length && i < info.CompleteNum.Count; i++)
            {
                var t = def.Targets[i];
                if (type.HasValue && t[0] != type.Value) continue;
                long add = amount(t);
                if (add <= 0) continue;
                long required = Required(session, t);
                // Targets with no positive requirement are never advanced.
                if (required <= 0) continue;
                // Stored values outside 0..required are clamped first, so a stored 7 against a
                // required 5 reads as 5.
                var cur = Math.Clamp(info.CompleteNum[i], 0L, required);
                // Comparing add with the remaining gap avoids the overflow of cur + add when add
                // is long.MaxValue. With required 5 and cur 3, an add of 4 gives 5 and an add of 1
                // gives 4.
                long next = add >= required - cur ? required : cur + add;
                if (next != info.CompleteNum[i]) { info.CompleteNum[i] = next; changed = true; }
            }
        }
        if (changed)
            await SettleAsync(session);
    }

    public async Task RefreshAsync(GameSession session)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        await RefreshCoreAsync(session);
    }

    async Task<bool> RefreshCollectionRequiredAsync(GameSession session, OwnerContext context)
    {
        // The owner context must match this role before the lock is taken.
        context.AssertRole(session.Role.Id);
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        await RefreshCoreAsync(session);
        // After the refresh, true means no required follow-up is left pending for the role.
        return !_roles.HasTaskFollowup(session.Role.Id);
    }

    async Task RefreshCoreAsync(GameSession session)
    {
        if (session.Tasks == null || session.Progress == null) return;
        // Picks up what a level change or a just-finished sibling opens before the
        // settlement reads it.
        AcceptReady(session);
        EvaluatePassive(session);
        await SettleAsync(session);
    }

    async Task SettleAsync(GameSession session)
    {
        if (session.Tasks == null) return;
        var context = RequireTaskOwner(session);
        bool debtIncomplete = false;
        bool requiredFollowup = _roles.HasTaskFollowup(session.Role.Id);
        var chickenFinished = new List<long>();
        // Each round re-evaluates passive objectives, moves tasks between Running and Finish,
        // auto-delivers, and accepts newly ready tasks. Rounds repeat while anything moved, for at
        // most 64 rounds.
        for (int round = 0; round < 64; round++)
        {
            bool moved = false;
            bool storageFailed = false;
            EvaluatePassive(session);
            foreach (long id in session.Tasks.Infos.Values
                .Where(i => i.Status is Running or TaskState.Finish).Select(i => i.TaskId).ToList())
            {
                var info = session.Tasks.Infos[id];
                var def = Defs()[info.TaskId];
                // A finished task whose counts no longer satisfy it falls back to Running.
                if (!Complete(session, def, info))
                {
                    if (info.Status == TaskState.Finish)
                    {
                        info.Status = Running;
                        moved = true;
                    }
                    continue;
                }
                if (info.Status != TaskState.Finish)
                {
                    info.Status = TaskState.Finish;
                    moved = true;
                    if (def.Type == ChickenTaskType)
                        chickenFinished.Add(def.Id);
                }
                // Delivery mode 1, and tasks that deliver themselves, are delivered here without a
                // client request.
                if (def.Deliver == 1 || DeliversItself(def))
                {
                    int result = await DeliverCoreAsync(session, context, def.Id);
                    if (result == 0)
                        moved = true;
                    else if (result == ErrorCodes.Unknown)
                    {
                        debtIncomplete = true;
                        storageFailed = true;
                        break;
                    }
                    else if (requiredFollowup)
                        debtIncomplete = true;
                }
            }
            if (storageFailed) break;
            if (AcceptReady(session) > 0) moved = true;
            EvaluatePassive(session);
            // Still moving after the last round means the settlement did not converge.
            if (round == 63 && moved) debtIncomplete = true;
            if (!moved) break;
        }
        // The card library counts as ready only when its ready attachment is the session's current
        // attachment.
        bool cardReady = ReferenceEquals(session.CardLibraryReadyAttachment, session.Attachment);
        await FlushAsync(session, !debtIncomplete && (!requiredFollowup || cardReady));
        // Only tasks of the chicken type that are still in Finish after settling are reported;
        // delivered or removed ones are dropped.
        await NotifyChickenFinishedAsync(session, chickenFinished.Where(id
            => session.Tasks!.Infos.GetValueOrDefault(id)?.Status == TaskState.Finish));
    }

    async Task FlushAsync(GameSession session, bool settled = false)
    {
        // A settled flush with a pending follow-up stores the task record and runtime state
        // together through SaveSettledTasksAsync; every other case uses a plain Save.
        if (settled && _roles.HasTaskFollowup(session.Role.Id))
            await _roles.SaveSettledTasksAsync(session.Role.Id, session.Tasks!.ToByteArray(),
                JsonSerializer.SerializeToUtf8Bytes(session.TaskRuntime));
        else
            Save(session);
        if (!session.DeferTaskSync)
        {
            await SyncTasksAsync(session);
            if (SyncGrowthClass is { } syncGrowth) await syncGrowth(session);
        }
        // The daily refresh hook runs only once the session is marked daily-ready.
        if (session.DailyReady && RefreshDailyTracking is { } refresh)
            await refresh(session);
        await _talents.SyncAsync(session);
        await _functions.SyncAsync(session);
    }
}
