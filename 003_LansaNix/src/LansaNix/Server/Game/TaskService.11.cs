using Google.Protobuf;

using Romsg;

namespace LansaNix.Server.Game;
public sealed partial class TaskService
{
    public enum GuildEvent { Escort, Stronghold, RegionalCapital, RoyalCity }
    public async Task TriggerProgressAsync(GameSession session, Romsg.TriggerTaskEventReq req)
    {
        // Holds the task lock for the whole request so progress and the reply see one consistent
        // task state.
        using var worldState = await LockTasksAsync(session);
        if (BeforeProgress is not null)
            await BeforeProgress(session);
        var valid = InteractNear(session, req.TaskId);
        // Out-of-range reports are logged but still answered, with result 105.
        if (!valid)
            _scene.Cheats.Refused(session, "quest-interact",
                $"interaction {req.TaskId} in scene {session.SceneEntry} reported at {session.Position.X:F0},{session.Position.Z:F0}");
        // Progress requires a valid distance check, a positive goal count, and at least one
        // running task whose definition has a client-interact target; otherwise the reply carries
        // 105.
        var progressed = valid && req.GoalCount > 0 && session.Tasks?.Infos.Values.Any(info =>
            info is { Status: TaskState.Running } && Defs().TryGetValue(info.Cfg, out var def) &&
            def.Targets.Any(t => t[0] == TClientInteract.ToString())) == true;
        if (progressed)
            await ProgressCoreAsync(session, TClientInteract,
                value => req.GoalCount, _ => true);
        await session.SendGameAsync(TriggerTaskEvent,
            new TriggerTaskEventResp { Result = progressed ? 0 : 105, TaskId = req.TaskId, GoalCount = req.GoalCount });
    }

    public async Task TrackTeleportAsync(GameSession session, Romsg.TaskTrackTeleportReq req)
    {
        using var worldState = await LockTasksAsync(session);
        if (session.Tasks is null || !session.Tasks.Infos.TryGetValue(req.TaskId, out var info)
            || info.Status is not TaskState.Running || !Defs().TryGetValue(req.TaskId, out var def))
        { await TaskErrorAsync(session, TaskTrackTeleport, req.TaskId, 105); return; }
        // Picks the first target whose goal is fully met (nonzero count equal to its goal count);
        // -1 when none, so no track leg is used and the request fails with 105.
        var index = Enumerable.Range(0, def.Targets.Length)
            .FirstOrDefault(i => info.GoalInfo.TryGetValue(i, out var goal) && goal.Count > 0
                && goal.Count == goal.Goal.Count, -1);
        var leg = index >= 0 && index < def.Track.Length ? def.Track[index] : null;
        // A leg needs at least three fields: type "142" or "143", a scene entry and a transfer
        // point, both parsed with invariant culture. The point must exist in that scene's map
        // before the scene teleport is attempted.
        if (leg is not { Length: >= 3 } || leg[0] is not ("142" or "143") || !long.TryParse(leg[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var sceneEntry)
            || !long.TryParse(leg[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var transferID)
            || transferID <= 0 || _worldData.Map(sceneEntry)?.Points.ContainsKey(transferID) != true
            || !await _scene.TaskTrackTeleportAsync(session, sceneEntry, transferID))
            await TaskErrorAsync(session, TaskTrackTeleport, req.TaskId, 105);
    }
}

public sealed class TaskRuntimeState
{
    public bool InCutScene { get; set; }
    public HashSet<long> CompletedGuides { get; set; } = [];
    public long FactionDay { get; set; }
    public long FactionPoints { get; set; }
}
