namespace LansaNix.Server.Game.Ownership;

using Microsoft.Extensions.Logging;

/// <summary>
/// Detaches one session from its character. "One session" is deliberate:
/// it is what a conflicting-login policy needs, since the old connection
/// must die without the account going dark. Account-wide disconnect,
/// server shutdown and a missing attachment are all a loop of this.
/// </summary>
public sealed class RoleHandover
{
    /// <summary>Entry point — not inside the detach's owner operation, so a
    /// pre-owner reservation does not hold one forever.</summary>
    internal Action<GameSession>? Beginning { get; set; }
    private readonly GameLoop _loop;
    private readonly OwnerRegistry _owners;
    private readonly Accounts.RoleStore _roles;
    private readonly Deadlines _deadlines;
    private readonly ILogger<RoleHandover> _log;
    public RoleHandover(GameLoop loop, OwnerRegistry owners, Accounts.RoleStore roles,
        Deadlines deadlines, ILogger<RoleHandover> log)
    {
        _loop = loop; _owners = owners; _roles = roles; _deadlines = deadlines; _log = log;
    }

    /// <summary>Test hook. Phases name decision points; tests may await there.</summary>
    internal Action<string, GameSession>? PhaseForTest { get; set; }
    /// <summary>Test-only barrier after quiescence but before cleanup starts.</summary>
    internal Func<GameSession, Task>? BeforeCleanupForTest { get; set; }
    /// <summary>Test-only turn between cleanup admission and its reservation.</summary>
    internal Func<GameSession, Task>? AfterCleanupAdmissionForTest { get; set; }

    /// <summary>Wires the registry detach to clear session-level shadows.</summary>
    public void Configure(Func<GameSession, Task> cleanup,
        Func<GameSession, ReservationKey[]> keys)
    {
        _cleanup = cleanup ?? throw new ArgumentNullException(nameof(cleanup));
        _cleanupKeys = keys ?? throw new ArgumentNullException(nameof(keys));
    }
    private Func<GameSession, Task>? _cleanup;
    private Func<GameSession, ReservationKey[]>? _cleanupKeys;
    private async Task<LegacyOwnerScope> EnterCleanupAsync(GameSession session)
    {
        var keys = _cleanupKeys ?? throw new InvalidOperationException("Role handover cleanup is not configured.");
        // The cleanup keys are evaluated again after admission. If the session's keys changed
        // while waiting, the scope is discarded and entry is retried.
        while (true)
        {
            var scope = await _owners.EnterAsync("handover cleanup", keys(session));
            if (_owners.Reservations.Covers(scope.Context.Operation, keys(session))) return scope;
            scope.Dispose();
        }
    }

    internal TimeSpan FenceQueuePatience { get; set; } = TimeSpan.FromSeconds(60);
    /// Queue-full alone cannot decide a successful fence; ordinary DB faults are
    /// immediately fatal so recovery remains bounded.
    private async Task<LansaNix.Server.Accounts.Persistence.RoleRevisionVector> ReadFenceAsync(long role)
    {
        var patience = new LansaNix.Server.Accounts.Persistence.QueueFullPatience(FenceQueuePatience);
        while (true)
        {
            // Only failures that the patience object accepts are retried. Any other exception goes
            // straight to the handover failure path.
            try { return _roles.ReadRevisionVector(role); }
            catch (Exception exception) when (patience.MayRetry(exception))
            { await patience.WaitAsync(); }
        }
    }

    private async Task FinishAsync(GameSession session, RoleOwner owner, AttachmentLease lease)
    {
        try
        {
            PhaseForTest?.Invoke("Quiescing", session);
            while (owner.Operations.Count != 0) await owner.OperationsChanged.Task;
            PhaseForTest?.Invoke("BeforeCleanup", session);
            if (BeforeCleanupForTest is { } beforeCleanup) await beforeCleanup(session);
            using (var scope = await EnterCleanupAsync(session))
            {
                scope.Context.PermitCleanup(owner, lease);
                scope.Context.Pin(owner);
                if (AfterCleanupAdmissionForTest is { } after) await after(session);
                if (_cleanup == null)
                    throw new InvalidOperationException("Role handover cleanup is not configured.");
                await _cleanup(session);
            }
            PhaseForTest?.Invoke("BeforeFence", session);
            var durable = await ReadFenceAsync(owner.RoleId);
            // Fence: the durable record must not be deleted or re-epoched, and no part may be
            // older than what this owner wrote. Otherwise the handover fails into recovery.
            if (durable.Deleted || durable.Epoch != owner.LifecycleEpoch ||
                owner.Revisions.Any(part => durable.Revision(part.Key) < part.Value))
                throw new InvalidOperationException($"Role {owner.RoleId} handover revision fence failed.");
            owner.Revisions = durable.Parts;
            // Checked after the fence read as well, because the lease may have been replaced while
            // awaiting.
            if ((object?)owner.Attachment != lease)
                throw new InvalidOperationException("Role attachment changed before its handover fence.");
            owner.Attachment = null;
            owner.State = RoleOwnerState.Detached;
            owner.Detaching = null;
            // The session is cleared only if it still carries this lease. A session that has
            // already moved on keeps its new attachment.
            if ((object?)session.Attachment == lease)
            {
                session.Attachment = null;
                session.Owner = null;
                session.Role = null;
            }
            PhaseForTest?.Invoke("Detached", session);
        }
        catch (Exception failure)
        {
            // After a failure the attachment and Detaching are kept, so the role still counts as
            // attached until recovery.
            owner.State = RoleOwnerState.RecoveryRequired;
            _log.LogError(failure, "Role {Role} handover failed; attachment retained for recovery", owner.RoleId);
            throw;
        }
    }

    /// <summary>Detached. Jobs started under the account are not its concern now.</summary>
    public Task Begin(GameSession session)
    {
        _owners.AssertLoop();
        Beginning?.Invoke(session);
        session.CancelPendingCharacterIntents();
        _deadlines.Detach(session);
        var owner = session.Owner;
        var lease = session.Attachment;
        // There is nothing to detach when the session has no owner, has no lease, or its lease is
        // no longer the owner's.
        if (owner == null || lease == null || (object?)owner.Attachment != lease)
            return Task.CompletedTask;
        // Replica recreation and, later, revocation may join one detach instead
        // of racing a second attachment owner for the same lease.
        if (owner.Detaching is { } inFlight) return inFlight;
        // The lease is cancelled and Detaching is set synchronously on the loop, so any later
        // Begin joins this detach.
        lease.Cancelled = true;
        _owners.BeginQuiescing(owner, lease);
        _owners.HandoverCount++;
        var completion = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        owner.Detaching = completion.Task;
        _loop.TrackDetached("role handover", async () =>
        {
            try
            {
                await FinishAsync(session, owner, lease);
                // Failures reach callers through the returned task and are not thrown inside the
                // tracked job.
                completion.TrySetResult();
            }
            catch (Exception failure) { completion.TrySetException(failure); }
        });
        return completion.Task;
    }
}
