/*
 * Handles client task requests: interaction reports, track teleports, resets, NPC dialogue,
 * resource download, main quest branch choice and the lucky turn. Each handler takes the session's
 * task lock for its whole run, and most first await the optional BeforeProgress hook. They then
 * check the session's task records and the config, send a reply, and after that either advance
 * matching targets through ProgressCoreAsync or call SettleAsync. TaskRuntimeState is a separate
 * holder for cutscene, guide and faction values.
 */
using Google.Protobuf;

using Romsg;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;
public sealed partial class TaskService
{
    public enum GuildEvent { Escort, Stronghold, RegionalCapital, RoyalCity, BarbarianInvasion, MonsterSiege }
    public async Task OnClientInteractAsync(GameSession session, Romsg.TriggerTaskEventReq req)
    {
        // The using declaration keeps the lock until the method returns, so the check, the
        // progress and the reply all run while it is held.
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is not null)
            await BeforeProgress(session);
        var valid = InteractNear(session, req.TaskId);
        // A refused interaction is only reported to the cheat log; the handler goes on and still
        // replies with TaskRequirements.
        if (!valid)
            _scene.Cheats.Refused(session, "quest-interact",
                $"interaction {req.TaskId} in scene {session.SceneEntry} reported at {session.Position.X:F0},{session.Position.Z:F0}");
        // Progress needs a nearby interaction, a positive GoalCount and a running task with a
        // client-interact target; the == true turns a missing task set (null) into false.
        var progressed = valid && req.GoalCount > 0 && session.Tasks?.Infos.Values.Any(info =>
            info is { Status: TaskState.Running } && Defs().TryGetValue(info.TaskId, out var def) &&
            def.Targets.Any(t => t[0] == TClientInteract)) == true;
        if (progressed)
            await ProgressCoreAsync(session, TClientInteract,
                value => req.GoalCount, _ => true);
        await session.SendGameAsync(TriggerTaskEvent,
            new TriggerTaskEventResp { Result = progressed ? 0 : ErrorCodes.TaskRequirements, TaskId = req.TaskId, GoalCount = req.GoalCount });
    }

    public async Task TrackTeleportAsync(GameSession session, Romsg.TaskTrackTeleportReq req)
    {
        using var gate = await LockTasksAsync(session);
        if (session.Tasks is null || !session.Tasks.Infos.TryGetValue(req.TaskId, out var info)
            || info.Status is not TaskState.Running || !Defs().TryGetValue(req.TaskId, out var def))
        { await TaskErrorAsync(session, TaskTrackTeleport, req.TaskId, ErrorCodes.TaskRequirements); return; }
        // Picks the first target whose count is positive and equal to its requirement, or -1 if
        // there is none; for example, CompleteNum [3, 0] with target 0 requiring 3 gives index 0
        // and therefore Track[0].
        var index = Enumerable.Range(0, def.Targets.Length)
            .FirstOrDefault(i => i < info.CompleteNum.Count && info.CompleteNum[i] > 0
                && info.CompleteNum[i] == Required(session, def.Targets[i]), -1);
        var leg = index >= 0 && index < def.Track.Length ? def.Track[index] : null;
        // The track leg must have at least three entries, a type of "142" or "143", a scene entry
        // and a positive transfer id that exists among that map's points, and the scene teleport
        // must succeed. Any failure sends TaskRequirements; a success sends no reply from this
        // method.
        if (leg is not { Length: >= 3 } || leg[0] is not ("142" or "143") || !long.TryParse(leg[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var sceneEntry)
            || !long.TryParse(leg[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var transferID)
            || transferID <= 0 || _worldData.Map(sceneEntry)?.Points.ContainsKey(transferID) != true
            || !await _scene.TaskTrackTeleportAsync(session, sceneEntry, transferID))
            await TaskErrorAsync(session, TaskTrackTeleport, req.TaskId, ErrorCodes.TaskRequirements);
    }

    /// <summary>Answers a task request's failure through ApiError, naming the task.</summary>
    private static Task TaskErrorAsync(GameSession session, uint msgId, long taskId, int code)
        => session.SendGameAsync(ApiError, new APIErrorMsg
        {
            ErrorCode = code, OriginMsgId = msgId,
            ErrorParams = { new ErrorParam { ParamType = ErrorParamType.ErrorParamTask, ParamValue = { taskId.ToString(System.Globalization.CultureInfo.InvariantCulture) } } }
        });

    /// <summary>Restarts a running task whose config allows a reset (_iIfReset 1); the codes follow GiveUpAsync.</summary>
    public async Task ResetAsync(GameSession session, TaskResetReq req)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        int r;
        if (session.Tasks == null) r = ErrorCodes.Unknown;
        else if (!session.Tasks.Infos.ContainsKey(req.Id)) r = ErrorCodes.TaskMissing;
        else { var def = _data.Row("TaskConfig", req.Id); r = def == null || !Defs().ContainsKey(req.Id) ? ErrorCodes.TaskNoConfig : !Active(session, req.Id) ? ErrorCodes.TaskStatus : GameData.Int(def.Value, "_iIfReset") != 1 ? ErrorCodes.TaskNoGiveUp : 0; }
        bool ok = r == 0;
        // The task is accepted again, which replaces its record with a fresh one.
        if (ok) Accept(session, req.Id);
        await session.SendGameAsync(TaskReset, new TaskResetResp { Result = r, Id = req.Id });
        // Settling runs only after a successful reset, once the reset reply has been sent.
        if (ok) await SettleAsync(session);
    }

    /// <summary>A finished NPC dialogue counts toward the dialogue targets ([104001, npc, map, dialogue]) naming it on the player's map.</summary>
    public async Task NpcChatAsync(GameSession session, TaskNpcChatReq req)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        // Only the dialogue's config row is checked here; a successful reply is sent before any
        // target progresses.
        int r = session.Tasks == null ? ErrorCodes.Unknown : _data.Row("DialogueConfig", req.ChatId) == null ? ErrorCodes.TaskNoConfig : 0;
        await session.SendGameAsync(TaskNpcChat, new TaskNpcChatResp { Result = r, ChatId = req.ChatId });
        if (r == 0)
            await ProgressCoreAsync(session, TDialog, t => t is [_, _, var map, var chat] && chat == req.ChatId && map == session.SceneEntry ? 1 : 0);
    }

    /// <summary>The client reports its resource download done: the download targets (106701) count once.</summary>
    public async Task FinishPydAsync(GameSession session, FinishPYDTaskReq req)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        await session.SendGameAsync(TaskFinishPyd, new FinishPYDTaskResp { Result = session.Tasks == null ? ErrorCodes.Unknown : 0 });
        // Download targets advance by 1 whatever result was sent in the reply.
        await ProgressCoreAsync(session, TPydDownload, _ => 1);
    }

    /// <summary>Chooses one of the offered main quest branches; only an offered branch, and only while none is chosen.</summary>
    public async Task SelectBranchAsync(GameSession session, SelectTaskQuestBranchReq req)
    {
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before) await before(session);
        var tasks = session.Tasks;
        // Rejects the request when a branch has already been chosen or the requested id is not
        // among the offered values.
        if (tasks == null || tasks.SelectBranch.Values.Any(chosen => chosen) || !tasks.WaitSelectBranch.Values.Contains(req.BranchId))
        {
            await TaskErrorAsync(session, TaskSelectQuestBranch, req.BranchId, ErrorCodes.TaskRequirements);
            return;
        }
        tasks.SelectBranch[req.BranchId] = true;
        // Clearing the offers, together with the chosen flag, stops a second choice.
        tasks.WaitSelectBranch.Clear();
        await session.SendGameAsync(TaskSelectQuestBranch, new SelectTaskQuestBranchResp { Req = req });
        // The chosen-branch targets (103052) read the choice passively.
        await SettleAsync(session);
    }

    /// <summary>Acknowledges the lucky turn of the quest panel with the client's version.</summary>
    public async Task LuckyTurnAsync(GameSession session, LuckyTurnReq req)
    {
        using var gate = await LockTasksAsync(session);
        // Only echoes the client's version; no task state changes.
        await session.SendGameAsync(TaskLuckyTurn, new LuckyTurnResp { Result = session.Tasks == null ? ErrorCodes.Unknown : 0, Version = req.Version });
    }
}

/// <summary>
/// Mutable holder for task-related runtime values; CompletedGuides is a set, so adding an id twice
/// leaves one entry.
/// </summary>
public sealed class TaskRuntimeState
{
    public bool InCutScene { get; set; }
    public HashSet<long> CompletedGuides { get; set; } = [];
    public long FactionDay { get; set; }
    public long FactionPoints { get; set; }
}
