/*
 * Acquires exclusive task access for a session: an optional role-wide ownership reservation first,
 * then the session's task semaphore, returned as one disposable that releases both in reverse
 * order. Session identity is captured before waiting and rechecked after, so a session that
 * changed mid-wait gets OperationCanceledException with both acquisitions undone.
 */
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TaskService
{
    public static async ValueTask<IDisposable> LockTasksAsync(GameSession s)
    {
        // Snapshot taken before any await; the check after the semaphore compares against it.
        var role = s.Role;
        var attachment = s.Attachment;
        var owner = s.Owner;
        var epoch = owner?.LifecycleEpoch;
        LegacyOwnerScope? gate = null;
        if (role is not null && s.Owners is { } owners)
            gate = await owners.EnterAsync(
                "Task.TaskLock",
                [ReservationKey.Role(role.Id, "WholeRole")]);
        var acquired = false;
        try
        {
            await s.TaskLock.WaitAsync();
            acquired = true;
            // Catches a swapped role, attachment or owner, or a changed owner lifecycle epoch,
            // during either wait.
            if (!ReferenceEquals(s.Role, role) ||
                !ReferenceEquals(s.Attachment, attachment) ||
                !ReferenceEquals(s.Owner, owner) ||
                s.Owner?.LifecycleEpoch != epoch)
                throw new OperationCanceledException(
                    "Role changed before the task gate was acquired.");
            if (owner is not null)
                gate?.Context.Pin(owner);
            return new TaskLockReleaser(s.TaskLock, gate);
        }
        catch
        {
            // Without this flag, a throwing WaitAsync would release a semaphore it never took.
            if (acquired)
                s.TaskLock.Release();
            gate?.Dispose();
            throw;
        }
    }

    /// <summary>Gives back the session's task semaphore, then the ownership scope: the reverse of acquisition order.</summary>
    private sealed class TaskLockReleaser(SemaphoreSlim gate, IDisposable? scope) : IDisposable
    {
        public void Dispose()
        {
            gate.Release();
            scope?.Dispose();
        }
    }
}
