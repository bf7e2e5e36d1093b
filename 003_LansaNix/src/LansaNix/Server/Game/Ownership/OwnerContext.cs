namespace LansaNix.Server.Game.Ownership;

/// <summary>
/// The scoped, deterministic owner context. Ownership and economic reservations
/// are acquired outside the loop, but protocol effects are admitted on the game
/// thread only while the attachment guard is current.
/// </summary>
public sealed class OwnerContext
{
    /// <summary>
    /// Role id maps to the lifecycle epoch first seen by this operation. Any later pin or check
    /// against another epoch throws.
    /// </summary>
    private readonly Dictionary<long, long> _epochs = new();
    /// <summary>
    /// Each owner is pinned once per operation, so Operations gets one entry and UnpinAll finishes
    /// it exactly once.
    /// </summary>
    private readonly Dictionary<long, RoleOwner> _pinned = new();
    private readonly HashSet<long> _cleanup = new();
    internal OwnerNotices Notices;
    internal bool Active = true;
    internal Func<bool> RequestCurrent;
    internal GameSession RequestSession;

    internal OwnerContext(OwnerRegistry registry, long operation, long admissionSequence,
        string origin, bool runtimeOnly = false)
    {
        Registry = registry;
        Operation = operation;
        AdmissionSequence = admissionSequence;
        Origin = origin;
        RuntimeOnly = runtimeOnly;
    }

    internal OwnerRegistry Registry { get; }
    public long Operation { get; }
    /// <summary>Loop-owned total admission rank; used as the durable age axis.</summary>
    internal long AdmissionSequence { get; }
    public string Origin { get; }
    internal bool RuntimeOnly { get; }
    internal long RealmAdmittedAt { get; init; }
    internal string RealmLabel { get; init; }

    internal void AssertRequest()
    {
        // A null RequestCurrent means the context is not bound to a request and always passes.
        if (RequestCurrent?.Invoke() == false)
        {
            throw new OperationCanceledException(
                "Economic request attachment changed before admission.");
        }
    }

    /// <summary>
    /// Only the bound request session is gated. Every other session can always be presented to.
    /// </summary>
    internal bool CanPresent(GameSession session) =>
        ReferenceEquals(RequestSession, session)
            ? RequestCurrent?.Invoke() != false : true;

    /// <summary>
    /// Grant exactly the named attachment generation permission to enter the
    /// owner's already-observed quiescence barrier.
    /// </summary>
    internal void PermitCleanup(RoleOwner owner, AttachmentLease lease)
    {
        Registry.AssertCurrent(this);
        // The permit applies only to the current attachment while quiescing. A stale lease or a
        // state change refuses the grant.
        if (owner.State != RoleOwnerState.Quiescing ||
            !ReferenceEquals(owner.Attachment, lease))
        {
            throw new InvalidOperationException(
                "Cleanup capability requires the current quiescing attachment.");
        }
        _cleanup.Add(owner.RoleId);
    }

    /// <summary>
    /// Establish that an admitted mutation is exclusive with this owner epoch
    /// before releasing it. Normal session admissions are refused after
    /// quiescence has become visible on the loop.
    /// </summary>
    internal void Pin(RoleOwner owner)
    {
        Registry.AssertCurrent(this);
        if (RuntimeOnly)
        {
            throw new InvalidOperationException(
                "Runtime intent cannot pin a durable role mutation.");
        }
        if (!CanPin(owner))
        {
            throw new OperationCanceledException(
                $"Role {owner.RoleId} is not admitting new mutations.");
        }
        // Re-pinning the same role inside one operation must see the same epoch. A role recreated
        // mid-operation would otherwise mix two epochs' writes.
        if (_epochs.TryGetValue(owner.RoleId, out var operationEpoch) &&
            operationEpoch != owner.LifecycleEpoch)
        {
            throw new InvalidOperationException(
                "An admitted operation cannot change its role epoch.");
        }
        _epochs[owner.RoleId] = owner.LifecycleEpoch;
        if (_pinned.TryAdd(owner.RoleId, owner))
        {
            owner.Operations.Add(Operation);
        }
    }

    /// <summary>
    /// Pre-admission liveness predicate. Runtime-only callers are always
    /// refused because they cannot register deletion/forfeit cleanup.
    /// </summary>
    internal bool CanPin(RoleOwner owner)
    {
        Registry.AssertCurrent(this);
        // After quiescing starts, only operations admitted at or before QuiesceAdmission, or
        // granted cleanup, may still pin. Admission order decides, not arrival time.
        if (RuntimeOnly ||
            owner.State is RoleOwnerState.Deleting or RoleOwnerState.Deleted
                or RoleOwnerState.RecoveryRequired ||
            (owner.State == RoleOwnerState.Quiescing &&
                AdmissionSequence > owner.QuiesceAdmission &&
                !_cleanup.Contains(owner.RoleId)))
        {
            return false;
        }
        if (_epochs.TryGetValue(owner.RoleId, out var operationEpoch) &&
            operationEpoch != owner.LifecycleEpoch)
        {
            throw new InvalidOperationException(
                "An admitted operation cannot change its role epoch.");
        }
        return true;
    }

    internal void UnpinAll()
    {
        foreach (var owner in _pinned.Values)
        {
            // The owner learns that this operation is finished, so quiescence can complete once
            // every pinned operation has reported.
            owner.OperationFinished(Operation);
        }
        _pinned.Clear();
    }

    internal long? ExpectedRoleEpoch(long roleId)
    {
        Registry.AssertCurrent(this);
        return _epochs.TryGetValue(roleId, out var epoch) ? epoch : null;
    }

    /// <summary>
    /// Whole-role transition gates need the same footprint testimony as the
    /// explicit part APIs. Refusing here turns an undeclared historical path
    /// into a safety failure instead of a permissive legacy mode.
    /// </summary>
    public void AssertRole(long id)
    {
        Registry.AssertCurrent(this);
        var resource = ReservationKey.Role(id, "WholeRole");
        if (Registry.Reservations.Covers(
                Operation, new[] { resource }))
        {
            return;
        }
        // An uncovered touch passes only if the registry's audit accepts it. Otherwise it throws,
        // so an unreserved path fails closed.
        if (Registry.AuditUncovered(
                $"{Origin} touches role {id} without reserving it"))
        {
            return;
        }
        throw new InvalidOperationException(
            $"{Origin} did not reserve role {id} before entering its legacy gate.");
    }

    internal void BindPresentation(GameSession session)
    {
        AssertRole(session.Role!.Id);
        Registry.BindPresentation(this, session);
    }

    internal void AssertPart(long id, string part)
    {
        Registry.AssertCurrent(this);
        if (Registry.Reservations.Covers(
                Operation, new[] { ReservationKey.Role(id, part) })) return;
        if (Registry.AuditUncovered(
                $"{Origin} writes role {id} part {part} without reserving it")) return;
        throw new InvalidOperationException(
            $"{Origin} did not reserve role {id} part {part} before writer admission.");
    }
}

/// <summary>The loop-thread-only move/scope that installs one legacy context.</summary>
public sealed class LegacyOwnerScope : IDisposable
{
    private readonly OwnerRegistry _registry;
    private readonly GameLoop.WorkPermit _permit;
    private readonly OwnerContext _previous;
    private readonly bool _owns;
    private bool _disposed;

    public OwnerContext Context { get; }

    internal LegacyOwnerScope(OwnerRegistry registry, GameLoop.WorkPermit permit,
        OwnerContext context, bool owns)
    {
        _registry = registry;
        _permit = permit;
        Context = context;
        _owns = owns;
        // Installs this context on the permit and remembers the one it displaced, so Dispose can
        // restore nesting.
        _previous = permit.Ownership;
        permit.Ownership = context;
    }

    public void Dispose()
    {
        // Dispose runs once; a second call is a no-op, so reservations are never released twice.
        if (_disposed) return;
        _registry.AssertLoop();
        _disposed = true;
        // Sequential legacy work captured by continuations is strictly bracketed.
        // Restore only a nested scope owned by this same legacy operation; a
        // competing exclusive context gets a fail-closed inactive marker.
        var stillCurrent = Context.Active &&
            ReferenceEquals(Context.Registry, _registry) &&
            ReferenceEquals(_registry.Current, Context);
        if (stillCurrent)
        {
            _permit.Ownership = _previous;
        }
        // Only the owning scope tears down the context, and only once, because Active is cleared
        // after the unpin.
        if (_owns && Context.Active)
        {
            Context.UnpinAll();
            Context.Active = false;
            _registry.Reservations.Release(Context.Operation);
            _registry.Forget(Context.Operation);
            if (Context.RealmAdmittedAt != 0)
            {
                _registry.RealmReleased(Context);
            }
        }
        // Cleanup has already run by this point, so throwing here reports the stale scope without
        // leaking pins or reservations.
        if (!stillCurrent)
        {
            // Reservation release above is symmetric. The stale exclusive scope
            // remains fail-closed even on the compatibility sentinel path.
            throw new InvalidOperationException(
                "Owner capability is inactive or belongs to another operation.");
        }
    }
}
