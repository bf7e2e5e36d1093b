/*
 * Tracks in-memory owners of game roles and admits game-loop operations against a reservation
 * coordinator. Role owners are loaded lazily from the role store. They move through lifecycle
 * states as sessions select, quiesce, delete or restore roles, and attachment leases decide which
 * session may act for a role. A root scope waits or retries until its reservation keys are free,
 * while a scope nested in an exclusive one borrows its parent and may not widen it. Most methods
 * assert they run on the game loop; per-origin wait and realm-hold statistics are kept under locks
 * and exposed with the counters through Snapshot.
 */
namespace LansaNix.Server.Game.Ownership;

using System.Diagnostics;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;

public sealed partial class OwnerRegistry
{
    readonly GameLoop _loop;
    readonly RoleStore _roles;
    readonly ILogger<OwnerRegistry>? _log;
    /// <summary>
    /// Incremented for each owning context admitted; BeginQuiescing records its current value as
    /// the owner's quiesce mark.
    /// </summary>
    long _admissionSequence;
    public ReservationCoordinator Reservations { get; } = new(null);
    /// <summary>
    /// Cache of role owners by role id, filled by Get and GetOrRegister and emptied per role only
    /// by RoleRestored.
    /// </summary>
    readonly Dictionary<long, RoleOwner> _rolesById = new();
    /// <summary>
    /// Operation id to the label it was admitted under, read by BlockerLabel and LongHeld and
    /// removed by Forget.
    /// </summary>
    readonly Dictionary<long, string> _origins = new();
    /// <summary>
    /// Operation id to its admission timestamp, used by LongHeld to age held reservations.
    /// </summary>
    readonly Dictionary<long, long> _admittedAt = new();
    /// <summary>
    /// Caps the distinct origin keys in both statistics tables; later new origins share an
    /// "(other)" bucket.
    /// </summary>
    const int MaxRealmOrigins = 256;
    readonly Dictionary<string, WaitUse> _waitByOrigin = new();
    readonly Dictionary<string, RealmUse> _realmByOrigin = new();

    public OwnerRegistry(GameLoop loop, RoleStore roles, ILogger<OwnerRegistry>? log = null)
    {
        _loop = loop;
        _roles = roles;
        _log = log;
        // Registers itself on the loop so loop code can reach this registry.
        loop.Owners = this;
        // When this variable names a file, each uncovered-scope audit line is appended to it, and
        // AuditUncovered then returns true, so widening nested scopes are logged instead of
        // rejected.
        var auditFile = Environment.GetEnvironmentVariable("LANSANIX_OWNER_AUDIT");
        if (!string.IsNullOrEmpty(auditFile))
            UncoveredForTest = line =>
            {
                lock (AuditFileLock) File.AppendAllText(auditFile, line + Environment.NewLine);
            };
    }

    /// <summary>
    /// Returns the cached owner, or reads the role's revision vector and caches a new owner at that
    /// epoch; a deleted role throws and is not cached. A cached owner is returned without
    /// rechecking the store until RoleRestored evicts it.
    /// </summary>
    public RoleOwner Get(long id)
    {
        AssertLoop();
        if (!_rolesById.TryGetValue(id, out var owner))
        {
            var snapshot = _roles.ReadRevisionVector(id);
            if (snapshot.Deleted) throw new InvalidOperationException($"Deleted role {id}.");
            _rolesById.Add(id, owner = new RoleOwner(id, snapshot.Epoch) { Revisions = snapshot.Parts, RecoveryChanged = RecoveryChanged });
        }
        return owner;
    }
    /// <summary>
    /// Like Get but never reads the store; null when the role is not cached.
    /// </summary>
    internal RoleOwner? Cached(long id) { AssertLoop(); return _rolesById.GetValueOrDefault(id); }

    /// <summary>
    /// Registers from the caller's snapshot, copying its parts into an ordinal dictionary. Throws
    /// OwnerRevisionConflictException if the snapshot is deleted, the cached owner is Deleted, or
    /// the epochs differ. Example: owner cached at epoch 3 with a snapshot at epoch 4 is a
    /// conflict.
    /// </summary>
    internal RoleOwner GetOrRegister(RoleRevisionVector snapshot)
    {
        AssertLoop();
        if (snapshot.Deleted) throw new OwnerRevisionConflictException();
        if (!_rolesById.TryGetValue(snapshot.RoleId, out var owner))
            _rolesById.Add(snapshot.RoleId, owner = new RoleOwner(snapshot.RoleId, snapshot.Epoch)
            { Revisions = snapshot.Parts.ToDictionary(pair => pair.Key, pair => pair.Value, StringComparer.Ordinal), RecoveryChanged = RecoveryChanged });
        if (owner.LifecycleEpoch != snapshot.Epoch || owner.State == RoleOwnerState.Deleted) throw new OwnerRevisionConflictException();
        return owner;
    }

    /// <summary>
    /// True only while session, owner and lease still point at each other: lease uncancelled and
    /// attached to both session and owner, owner Attached, and the session's role id equal to the
    /// owner's. Any rebinding or cancellation makes a stale timer see false.
    /// </summary>
    internal bool IsCurrentAttachedTimer(GameSession session, RoleOwner? owner, AttachmentLease? lease)
    {
        AssertLoop();
        return owner is not null && lease is not null && !lease.Cancelled && ReferenceEquals(session.Owner, owner) &&
            ReferenceEquals(session.Attachment, lease) && ReferenceEquals(owner.Attachment, lease) &&
            owner.State == RoleOwnerState.Attached && session.Role?.Id == owner.RoleId;
    }

    /// <summary>
    /// Only the owner's current lease may start quiescing, and not from Deleting, Deleted or
    /// RecoveryRequired. The returned mark is the admission sequence now, so every context admitted
    /// so far has a number at or below it.
    /// </summary>
    internal long BeginQuiescing(RoleOwner owner, AttachmentLease lease)
    {
        AssertLoop();
        if (!ReferenceEquals(owner.Attachment, lease)) throw new InvalidOperationException("Only the current role attachment can quiesce its owner.");
        if (owner.State is RoleOwnerState.Deleting or RoleOwnerState.Deleted or RoleOwnerState.RecoveryRequired)
            throw new InvalidOperationException($"Role {owner.RoleId} cannot begin handover from {owner.State}.");
        owner.State = RoleOwnerState.Quiescing;
        owner.QuiesceAdmission = _admissionSequence;
        return owner.QuiesceAdmission;
    }

    /// <summary>
    /// Uncached roles need nothing. A cached owner takes the new epoch, loses its attachment and
    /// revisions, and stays cached as Deleted so GetOrRegister refuses it.
    /// </summary>
    internal void RoleDeleted(long roleId, long epoch)
    {
        AssertLoop();
        if (!_rolesById.TryGetValue(roleId, out var owner)) return;
        owner.LifecycleEpoch = epoch;
        owner.State = RoleOwnerState.Deleted;
        owner.Attachment = null;
        owner.Revisions = new Dictionary<string, long>();
    }

    /// <summary>
    /// Evicts an idle cached owner (Detached or Deleted, no attachment, nothing detaching) so the
    /// next Get reloads it from the store; a busy owner is left as is.
    /// </summary>
    internal void RoleRestored(long roleId)
    {
        AssertLoop();
        if (_rolesById.TryGetValue(roleId, out var owner) && owner.State is RoleOwnerState.Detached or RoleOwnerState.Deleted &&
            owner.Attachment is null && owner.Detaching is null)
            _rolesById.Remove(roleId);
    }

    /// <summary>
    /// Needs a fully idle owner, then rereads the store so a deletion or epoch change since caching
    /// throws instead of binding. On success it refreshes revisions, pins the owner to the current
    /// context if any, cancels the session's old lease, and issues a new lease carrying the next
    /// generation and the admitted work id. Last, it moves the owner to Loading.
    /// </summary>
    internal void BindLegacySelection(GameSession session)
    {
        AssertLoop();
        var owner = Get(session.Role!.Id);
        if (owner.State != RoleOwnerState.Detached || owner.Attachment is not null || owner.Detaching is not null)
            throw new InvalidOperationException($"Role {owner.RoleId} still has an attachment or recovery debt.");
        var snapshot = _roles.ReadRevisionVector(owner.RoleId);
        if (snapshot.Deleted || snapshot.Epoch != owner.LifecycleEpoch)
            throw new InvalidOperationException($"Role {owner.RoleId} changed lifecycle during selection.");
        owner.Revisions = snapshot.Parts;
        Current?.Pin(owner);
        session.Owner = owner;
        session.Attachment?.Cancelled = true;
        session.Attachment = new AttachmentLease(session.Account, owner.RoleId, ++owner.NextGeneration,
            _loop.CurrentWork?.Id ?? throw new InvalidOperationException("Selection has no admitted request."));
        owner.Attachment = session.Attachment;
        owner.State = RoleOwnerState.Loading;
    }

    /// <summary>
    /// Each distinct committed part becomes one above its revision in the pre-commit vector, not
    /// the cached one; checked arithmetic throws on overflow. Example: "inventory" at 7 in before
    /// becomes 8, while unlisted parts keep cached values. A new dictionary replaces the old one,
    /// which is left unchanged. Uncached roles are ignored.
    /// </summary>
    internal void RecordCommittedRole(RoleRevisionVector before, IEnumerable<string> parts)
    {
        AssertLoop();
        if (!_rolesById.TryGetValue(before.RoleId, out var owner)) return;
        if (owner.LifecycleEpoch != before.Epoch) throw new InvalidOperationException("Commit applied to another role lifecycle.");
        var revisions = owner.Revisions.ToDictionary(x => x.Key, x => x.Value, StringComparer.Ordinal);
        foreach (var part in parts.Distinct()) revisions[part] = checked(before.Revision(part) + 1);
        owner.Revisions = revisions;
    }

    /// <summary>
    /// The running work's context, or null when there is no work, no context, or the context is no
    /// longer active.
    /// </summary>
    internal OwnerContext? Current
    {
        get
        {
            var work = _loop.CurrentWork;
            var context = work?.Ownership;
            return context?.Active == true ? context : null;
        }
    }

    /// <summary>
    /// Records, per operation and by reference identity, which lease each session presents under.
    /// Binding the same lease again is allowed; a different lease for the same session in one
    /// operation throws.
    /// </summary>
    internal void BindPresentation(OwnerContext context, GameSession session)
    {
        AssertCurrent(context);
        var lease = session.Attachment ?? throw new InvalidOperationException("Owned presentation needs an attachment.");
        var work = _loop.CurrentWork ?? throw new InvalidOperationException("Owned presentation needs an admitted operation.");
        Dictionary<GameSession, AttachmentLease> leases = work.PresentationLeases ??=
            new(ReferenceEqualityComparer.Instance);
        if (leases.TryGetValue(session, out var bound) && !ReferenceEquals(bound, lease))
            throw new InvalidOperationException("One operation cannot present two attachments of the same session.");
        leases[session] = lease;
    }
    /// <summary>
    /// A session never bound in this operation is allowed; a bound one only while its bound lease
    /// is uncancelled and still the session's attachment.
    /// </summary>
    internal bool AllowsPresentation(GameSession session)
    {
        var leases = _loop.CurrentWork?.PresentationLeases;
        return leases is not { } l || !l.TryGetValue(session, out var lease) || (!lease.Cancelled && ReferenceEquals(session.Attachment, lease));
    }

    internal void AssertLoop()
    {
        if (!_loop.IsOnLoop) throw new InvalidOperationException("Owner state must run on its game loop.");
    }

    /// <summary>
    /// Drops an operation's label and admission time so BlockerLabel and LongHeld stop reporting
    /// it.
    /// </summary>
    internal void Forget(long operation)
    {
        _origins.Remove(operation);
        _admittedAt.Remove(operation);
    }

    /// <summary>
    /// Formats the holder blocking these keys as "origin @ Kind:id": entity ids are cut at their
    /// first colon, realm ids kept whole, other kinds shown as "#", unknowns as "?". Example:
    /// entity id "12:bag" held under "trade" gives "trade @ Entity:12".
    /// </summary>
    string BlockerLabel(ReservationKey[] keys)
    {
        var blocker = Reservations.Blocker(keys);
        return blocker is null
            ? "?"
            : $"{_origins.GetValueOrDefault(blocker.Value.Item1, "?")} @ {blocker.Value.Item2.Kind}:{(blocker.Value.Item2.Kind == ReservationKind.Entity ? blocker.Value.Item2.Id.Split(':')[0] : blocker.Value.Item2.Kind == ReservationKind.Realm ? blocker.Value.Item2.Id : "#")}";
    }
    /// <summary>
    /// Caller holds the _waitByOrigin lock. Once 256 origins are tracked, each new origin is folded
    /// into "(other)" while known origins keep their own buckets.
    /// </summary>
    WaitUse WaitOf(string origin)
    {
        if (_waitByOrigin.TryGetValue(origin, out var use)) return use;
        if (_waitByOrigin.Count >= MaxRealmOrigins) origin = "(other)";
        if (!_waitByOrigin.TryGetValue(origin, out use)) _waitByOrigin[origin] = use = new();
        return use;
    }
    /// <summary>
    /// Adds one admission and its wait since queuedAt. The blocker histogram keeps at most 16
    /// labels; known labels keep counting after that, new ones are dropped.
    /// </summary>
    void RecordWait(string origin, string? blockedBy, long queuedAt)
    {
        var wait = Stopwatch.GetElapsedTime(queuedAt).TotalMilliseconds;
        lock (_waitByOrigin)
        {
            var use = WaitOf(origin);
            use.Count++;
            use.WaitMs += wait;
            use.MaxWaitMs = Math.Max(use.MaxWaitMs, wait);
            if (blockedBy is not null && (use.BlockedBy.Count < 16 || use.BlockedBy.ContainsKey(blockedBy)))
                use.BlockedBy[blockedBy] = use.BlockedBy.GetValueOrDefault(blockedBy) + 1;
        }
    }
    /// <summary>
    /// For a failed TryEnter without a retry: counts the blocker without adding a wait sample or
    /// raising Count.
    /// </summary>
    void NoteBlocked(string origin, string blockedBy)
    {
        lock (_waitByOrigin)
        {
            var use = WaitOf(origin);
            if (use.BlockedBy.Count < 16 || use.BlockedBy.ContainsKey(blockedBy))
                use.BlockedBy[blockedBy] = use.BlockedBy.GetValueOrDefault(blockedBy) + 1;
        }
    }
    /// <summary>
    /// The 40 origins with the most total wait, each with its 5 most frequent blockers, times
    /// rounded to 0.1 ms. Locked because Snapshot is public and does not assert the loop.
    /// </summary>
    object WaitByOrigin()
    {
        lock (_waitByOrigin) return _waitByOrigin.OrderByDescending(static x => x.Value.WaitMs).Take(40)
            .ToDictionary(static x => x.Key, static x => new { count = x.Value.Count,
                waitMs = Math.Round(x.Value.WaitMs, 1), max = Math.Round(x.Value.MaxWaitMs, 1),
                blockedBy = x.Value.BlockedBy.OrderByDescending(static b => b.Value).Take(5)
                    .ToDictionary(static b => b.Key, static b => b.Value) });
    }
    /// <summary>
    /// Counts admissions that could not reserve at first try: once per waiting EnterAsync, once per
    /// retry object, once per failed retry-less TryEnter.
    /// </summary>
    public long Deferred { get; private set; }
    public double MaxQueueAgeMs { get; private set; }
    public double TotalQueueWaitMs { get; private set; }
    public long RealmScopes { get; private set; }
    public long RuntimeIntents { get; private set; }
    public long HandoverCount { get; internal set; }
    public long HandoverConflicts { get; internal set; }
    internal Action<string>? DeferredForTest { get; set; }

    /// <summary>
    /// Returns 0 for key sets with no realm key, otherwise the admission timestamp that becomes
    /// RealmAdmittedAt for RealmReleased. Realm wait is added only when queuedAt is nonzero.
    /// </summary>
    long RealmAdmitted(string origin, ReservationKey[] keys, long queuedAt)
    {
        if (!keys.Any(x => x.Kind == ReservationKind.Realm)) return 0;
        RealmScopes++;
        var admitted = Stopwatch.GetTimestamp();
        lock (_realmByOrigin)
        {
            var use = RealmOrigin(origin);
            if (use is not null)
            {
                use.Count++;
                if (queuedAt != 0) use.WaitMs += Stopwatch.GetElapsedTime(queuedAt, admitted).TotalMilliseconds;
            }
        }
        return admitted;
    }
    /// <summary>
    /// Adds the hold time since RealmAdmittedAt to the bucket named by RealmLabel, falling back to
    /// Origin, and keeps the longest hold.
    /// </summary>
    internal void RealmReleased(OwnerContext context)
    {
        var held = Stopwatch.GetElapsedTime(context.RealmAdmittedAt).TotalMilliseconds;
        lock (_realmByOrigin)
        {
            var use = RealmOrigin(context.RealmLabel ?? context.Origin);
            if (use is null) return;
            use.HeldMs += held;
            use.MaxHeldMs = Math.Max(use.MaxHeldMs, held);
        }
    }

    /// <summary>
    /// Same capped lookup as WaitOf, for the realm table; caller holds its lock.
    /// </summary>
    RealmUse? RealmOrigin(string origin)
    {
        if (_realmByOrigin.TryGetValue(origin, out var use)) return use;
        if (_realmByOrigin.Count >= MaxRealmOrigins) origin = "(other)";
        if (!_realmByOrigin.TryGetValue(origin, out use)) _realmByOrigin[origin] = use = new();
        return use;
    }

    /// <summary>
    /// Attributes the wait to the current context's origin when there is one; the global maximum
    /// and total are updated either way.
    /// </summary>
    internal void RecordQueueAge(long queuedAt)
    {
        if (Current is { } context) RecordWait(context.Origin, null, queuedAt);
        RecordQueueAgeCore(queuedAt);
    }

    void RecordQueueAgeCore(long queuedAt)
    {
        AssertLoop();
        var age = Stopwatch.GetElapsedTime(queuedAt).TotalMilliseconds;
        MaxQueueAgeMs = Math.Max(MaxQueueAgeMs, age);
        TotalQueueWaitMs += age;
    }

    /// <summary>
    /// Throws unless the context is active, belongs to this registry, and is exactly the running
    /// work's context, so a captured context cannot be used from a later operation.
    /// </summary>
    internal void AssertCurrent(OwnerContext context)
    {
        AssertLoop();
        if (!context.Active || !ReferenceEquals(context.Registry, this) || !ReferenceEquals(Current, context))
            throw new InvalidOperationException("Owner capability is inactive or belongs to another operation.");
    }

    internal Action<string>? UncoveredForTest { get; set; }

    /// <summary>
    /// Returns false with no hook set; otherwise reports the text and returns true, which the Enter
    /// methods take as leave to proceed without a covering reservation.
    /// </summary>
    internal bool AuditUncovered(string what)
    {
        if (UncoveredForTest is not { } onUncovered) return false;
        onUncovered(what);
        return true;
    }

    // Whether the active scope reserved these domains; runtime-only and unscoped work count as covered.
    internal bool CurrentCovers(params ReservationKey[] keys)
    {
        var current = Current;
        return current is null || current.RuntimeOnly || Reservations.Covers(current.Operation, keys);
    }

    public Task<LegacyOwnerScope> EnterAsync(string origin, params ReservationKey[] keys)
        => EnterAsync(origin, keys, CancellationToken.None);

    internal async Task<LegacyOwnerScope> EnterAsync(string origin, ReservationKey[] keys, CancellationToken cancellation, string? realmLabel = null)
    {
        AssertLoop();
        cancellation.ThrowIfCancellationRequested();
        var permit = _loop.CurrentWork ?? throw new InvalidOperationException("Owner scope needs an admitted operation.");
        var request = Current;
        // A runtime-only request is rechecked before admission and again after every wait.
        if (request?.RuntimeOnly == true) request.AssertRequest();
        // Inside an exclusive scope the keys must fit the parent's reservation; the result is a
        // non-owning scope over the parent's context.
        if (Current is { RuntimeOnly: false } parent)
        {
            if (!Reservations.Covers(parent.Operation, keys) &&
                !AuditUncovered($"{origin} expands {parent.Origin}: {string.Join(",", keys)}"))
                throw new InvalidOperationException(origin + " expands " + parent.Origin + "'s reservations after mutation admission.");
            return new LegacyOwnerScope(this, permit, parent, owns: false);
        }
        // Root scope with a fresh operation id; runtime-only requests come here too, since they
        // hold no reservation of their own.
        var operation = ++_operation;
        var queuedAt = Stopwatch.GetTimestamp();
        var deferred = false;
        string? blockedBy = null;
        try
        {
            // Deferral is counted and the blocker captured only on the first failed attempt; each
            // retry waits on the signal for these keys.
            while (!Reservations.TryReserve(operation, keys))
            {
                if (!deferred)
                {
                    Deferred++;
                    deferred = true;
                    DeferredForTest?.Invoke(origin);
                    blockedBy = BlockerLabel(keys);
                }
                await Reservations.SignalFor(keys).WaitAsync(cancellation);
                cancellation.ThrowIfCancellationRequested();
                if (request?.RuntimeOnly == true) request.AssertRequest();
            }
        }
        catch
        {
            // Cancellation or a failed request check passes the operation id to Abandon before
            // rethrowing.
            Reservations.Abandon(operation);
            throw;
        }
        // Wait statistics are recorded only for admissions that actually queued.
        if (deferred)
        {
            RecordQueueAgeCore(queuedAt);
            RecordWait(realmLabel ?? origin, blockedBy, queuedAt);
        }
        // Label and admission time feed BlockerLabel and LongHeld for this operation.
        _origins[operation] = realmLabel ?? origin;
        _admittedAt[operation] = Stopwatch.GetTimestamp();
        // The context inherits the runtime request's RequestCurrent and RequestSession, so nested
        // work keeps validating the original request; queuedAt reaches realm statistics only if
        // the entry queued.
        return new LegacyOwnerScope(this, permit,
            new OwnerContext(this, operation, ++_admissionSequence, origin) { RequestCurrent = request?.RequestCurrent,
                RequestSession = request?.RequestSession, RealmAdmittedAt = RealmAdmitted(realmLabel ?? origin, keys, deferred ? queuedAt : 0),
                RealmLabel = realmLabel ?? origin },
            owns: true);
    }

    /// <summary>
    /// Allocates one operation id that TryEnter reuses across attempts, so the first failure's time
    /// and blocker last until admission.
    /// </summary>
    internal AdmissionRetry Retries()
    {
        AssertLoop();
        return new(this, ++_operation);
    }
    internal LegacyOwnerScope? TryEnter(string origin, params ReservationKey[] keys)
        => TryEnter(origin, keys, null);
    /// <summary>
    /// Non-blocking form of EnterAsync with the same nesting rules; returns null when the keys are
    /// busy.
    /// </summary>
    internal LegacyOwnerScope? TryEnter(string origin, ReservationKey[] keys, AdmissionRetry? retry)
    {
        AssertLoop();
        var permit = _loop.CurrentWork ?? throw new InvalidOperationException("Owner scope needs an admitted operation.");
        var request = Current;
        if (request?.RuntimeOnly == true) request.AssertRequest();
        if (Current is { RuntimeOnly: false } parent)
        {
            if (!Reservations.Covers(parent.Operation, keys) &&
                !AuditUncovered($"{origin} (try) expands {parent.Origin}: {string.Join(",", keys)}"))
                throw new InvalidOperationException("Nested ticker expanded its scope.");
            return new LegacyOwnerScope(this, permit, parent, owns: false);
        }
        var operation = retry is null ? ++_operation : retry.Operation;
        // A busy scope is an expected outcome here, so it is probed without exceptions.
        if (!Reservations.TryReserve(operation, keys))
        {
            // Without a retry the fresh id is abandoned and the blockage noted. With a retry, only
            // the first failure stamps QueuedAt and the blocker and counts as deferred.
            if (retry is null)
            {
                Reservations.Abandon(operation);
                Deferred++;
                DeferredForTest?.Invoke(origin);
                NoteBlocked(origin, BlockerLabel(keys));
            }
            else if (retry.QueuedAt == 0)
            {
                retry.QueuedAt = Stopwatch.GetTimestamp();
                retry.BlockedBy = BlockerLabel(keys);
                Deferred++;
                DeferredForTest?.Invoke(origin);
            }
            return null;
        }
        // Queue time is recorded only for retries that failed at least once; realm wait is never
        // passed on this path.
        if (retry is not null && retry.QueuedAt != 0)
        {
            RecordQueueAgeCore(retry.QueuedAt);
            RecordWait(origin, retry.BlockedBy, retry.QueuedAt);
        }
        _origins[operation] = origin;
        _admittedAt[operation] = Stopwatch.GetTimestamp();
        return new LegacyOwnerScope(this, permit,
            new OwnerContext(this, operation, ++_admissionSequence, origin) { RequestCurrent = request?.RequestCurrent,
                RequestSession = request?.RequestSession, RealmAdmittedAt = RealmAdmitted(origin, keys, 0), RealmLabel = origin }, owns: true);
    }

    /// <summary>
    /// Holds the shared operation id plus the first failure's time and blocker; disposing passes
    /// the id to Abandon.
    /// </summary>
    internal sealed class AdmissionRetry(OwnerRegistry registry, long operation) : IDisposable
    {
        internal long QueuedAt;
        internal string? BlockedBy;
        internal long Operation => operation;
        public void Dispose() => registry.Reservations.Abandon(operation);
    }

    // Retries until it holds both the gate and the reservation.
    internal async Task<LegacyOwnerScope> EnterWithGateAsync(string origin, SemaphoreSlim gate, ReservationKey[] keys,
        CancellationToken cancellation = default)
    {
        AssertLoop();
        // Nested in an exclusive scope, the reservation is borrowed first and the gate awaited
        // after. The parent is marked in _waitingAt meanwhile so LongHeld can report where it
        // waits. A failed gate wait disposes the borrowed scope.
        if (Current is { RuntimeOnly: false } parent)
        {
            var borrowed = await EnterAsync(origin, keys, cancellation);
            _waitingAt[parent.Operation] = origin;
            try { await gate.WaitAsync(cancellation); return borrowed; }
            catch { borrowed.Dispose(); throw; }
            finally { _waitingAt.Remove(parent.Operation); }
        }
        // Root path: the gate is taken before each probe and kept on success, so the caller gets
        // the scope still holding the gate.
        using var retry = Retries();
        while (true)
        {
            await gate.WaitAsync(cancellation);
            try
            {
                cancellation.ThrowIfCancellationRequested();
                if (TryEnter(origin, keys, retry) is { } scope) return scope;
            }
            catch { gate.Release(); throw; }
            // The change signal is read before the gate is released, so the wait is on the signal
            // as it stood when the probe failed.
            var changed = Reservations.Changed;
            gate.Release();
            await changed.WaitAsync(cancellation);
        }
    }

    /// <summary>
    /// Parent operation id to the origin of the gate it is waiting on; read by LongHeld.
    /// </summary>
    readonly Dictionary<long, string> _waitingAt = new();

    /// <summary>
    /// Lists up to 8 non-empty reservations admitted at least `age` ago, oldest first, as
    /// "op:origin:ms[Kind:Id/Part,...]", plus " waiting at" for gate waits; "none" if nothing
    /// qualifies. Example: operation 41 from "craft" held 1530 ms on a part-less realm key "north"
    /// gives "41:craft:1530ms[Realm:north]".
    /// </summary>
    internal string LongHeld(TimeSpan age)
    {
        AssertLoop();
        var held = Reservations.Held
            .Where(x => x.Value.Length != 0 && _admittedAt.ContainsKey(x.Key))
            .Select(x => (Operation: x.Key, Keys: x.Value, Age: Stopwatch.GetElapsedTime(_admittedAt[x.Key])))
            .Where(x => x.Age >= age).OrderByDescending(x => x.Age).Take(8).Select(x =>
                $"{x.Operation}:{_origins.GetValueOrDefault(x.Operation, "?")}:{x.Age.TotalMilliseconds:F0}ms[{string.Join(",", x.Keys.Select(static key => $"{key.Kind}:{key.Id}{(key.Part.Length == 0 ? "" : "/" + key.Part)}"))}]" +
                    (_waitingAt.TryGetValue(x.Operation, out var w) ? " waiting at " + w : "")).ToArray();
        return held.Length != 0 ? string.Join("; ", held) : "none";
    }

    /// <summary>
    /// Enters, runs the work, and disposes the scope even when the work throws.
    /// </summary>
    public async Task RunAsync(string origin, ReservationKey[] keys, Func<Task> work)
    {
        var scope = await EnterAsync(origin, keys);
        try { await work(); }
        finally { scope?.Dispose(); }
    }

    /// <summary>
    /// A runtime root reserves an empty key set, expected never to conflict, and gets a
    /// runtime-only context. It may start under another runtime context but not under an exclusive
    /// one, and its scope is disposed when the work ends or throws.
    /// </summary>
    internal async Task RunRuntimeAsync(string origin, Func<Task> work)
    {
        AssertLoop();
        var permit = _loop.CurrentWork ?? throw new InvalidOperationException("Runtime intent needs an admitted operation.");
        if (Current is { RuntimeOnly: false }) throw new InvalidOperationException("A runtime root cannot borrow an exclusive operation.");
        var operation = ++_operation;
        if (!Reservations.TryReserve(operation, [])) throw new InvalidOperationException("Empty runtime declaration conflicted.");
        using var scope = new LegacyOwnerScope(this, permit, new OwnerContext(this, operation, ++_admissionSequence, origin, true), true);
        RuntimeIntents++;
        await work();
    }
    // An economic request runs on a runtime context and revalidates its attachment through RequestCurrent.
    internal Task RunEconomicRequestAsync(GameSession session, Func<Task> work)
    {
        // Session state is captured at dispatch; RequestCurrent turns false once the role, owner
        // or attachment changes or the lease is cancelled.
        var role = session.Role;
        var owner = session.Owner;
        var attachment = session.Attachment;
        return RunRuntimeAsync("dispatcher/economic request", async () =>
        {
            var context = Current!;
            context.RequestSession = session;
            context.RequestCurrent = () => session.Role == role && session.Owner == owner && ReferenceEquals(session.Attachment, attachment) && attachment?.Cancelled != true;
            await work();
        });
    }

    // A session-scoped scope; `realmLabel` names its hold-time signal. The role attachment is
    // revalidated once the reservation is admitted.
    internal async Task RunSessionAsync(string origin, ReservationKey[] keys, GameSession session,
        Func<Task> work, string? realmLabel = null)
    {
        // Captured before queuing, to be compared once the reservation is admitted.
        var owner = session.Owner;
        var ownerId = session.Role?.Id;
        var ownerEpoch = owner?.LifecycleEpoch;
        var attachment = session.Attachment;
        using var scope = await EnterAsync(origin, keys, CancellationToken.None, realmLabel);
        // Any change while queued, including a cancelled lease or a new lifecycle epoch, throws
        // OperationCanceledException, and the using scope is disposed as it unwinds.
        if (session.Role?.Id != ownerId || !ReferenceEquals(session.Owner, owner) || !ReferenceEquals(session.Attachment, attachment) || attachment?.Cancelled == true ||
            owner?.LifecycleEpoch != ownerEpoch)
            throw new OperationCanceledException("Role attachment changed while the legacy intent waited for its reservation.");
        // Pins the owner to the admitted context.
        if (owner is not null) scope.Context.Pin(owner);
        await work();
    }

    public async Task<T> RunAsync<T>(string origin, ReservationKey[] keys, Func<Task<T>> work)
    {
        var scope = await EnterAsync(origin, keys);
        try { return await work(); }
        finally { scope?.Dispose(); }
    }

    /// <summary>
    /// Merges coordinator counters, registry counters and both per-origin tables into one anonymous
    /// object.
    /// </summary>
    public object Snapshot() => new
    {
        conflicts = Reservations.Conflicts,
        deferred = Deferred,
        maxQueueAgeMs = MaxQueueAgeMs,
        totalQueueWaitMs = TotalQueueWaitMs,
        realmScopes = RealmScopes,
        realmHoldBacks = Reservations.RealmHoldBacks,
        runtimeIntents = RuntimeIntents,
        handoverCount = HandoverCount,
        handoverConflicts = HandoverConflicts,
        rolesInRecovery = RolesInRecovery,
        realmByOrigin = RealmByOrigin(),
        waitByOrigin = WaitByOrigin()
    };

    /// <summary>
    /// The 40 origins with the largest combined hold and wait time, rounded to 0.1 ms.
    /// </summary>
    object RealmByOrigin()
    {
        lock (_realmByOrigin) return _realmByOrigin
            .OrderByDescending(static x => x.Value.HeldMs + x.Value.WaitMs).Take(40)
            .ToDictionary(static x => x.Key, static x => new { count = x.Value.Count,
                waitMs = Math.Round(x.Value.WaitMs, 1), heldMs = Math.Round(x.Value.HeldMs, 1),
                maxHeldMs = Math.Round(x.Value.MaxHeldMs, 1) });
    }

    /// <summary>
    /// Per-origin admission count, total and longest wait in milliseconds, and counts per blocker
    /// label.
    /// </summary>
    sealed class WaitUse
    {
        public long Count;
        public double WaitMs, MaxWaitMs;
        public readonly Dictionary<string, long> BlockedBy = new();
    }
    /// <summary>
    /// Per-origin realm admissions with total wait, total hold and longest hold in milliseconds.
    /// </summary>
    sealed class RealmUse { public long Count; public double WaitMs, HeldMs, MaxHeldMs; }

    /// <summary>
    /// Source of operation ids for every root scope, retry and runtime intent; incremented only on
    /// paths that assert the game loop.
    /// </summary>
    private long _operation;

    /// <summary>
    /// Changed and read through Interlocked, so RolesInRecovery can be read off the loop.
    /// </summary>
    private long _rolesInRecovery;
    public long RolesInRecovery => Interlocked.Read(ref _rolesInRecovery);

    // Logged on the enter edge only, so the count means "distinct roles".
    void RecoveryChanged(RoleOwner owner, bool entered)
    {
        // Every owner created here gets this callback; entering adds one and leaving subtracts
        // one.
        var now = entered ? Interlocked.Increment(ref _rolesInRecovery) : Interlocked.Decrement(ref _rolesInRecovery);
        if (entered && _log is not null) LogRecoveryRequired(_log, owner.RoleId, now);
    }

    /// <summary>
    /// Source-generated warning, emitted by RecoveryChanged when a role enters recovery.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Warning,
        Message = "Role {Role} needs recovery: it cannot log in again until the server restarts ({Count} such roles now)")]
    static partial void LogRecoveryRequired(ILogger logger, long role, long count);
    /// <summary>
    /// Static, so audit-file appends are serialized across every registry in the process.
    /// </summary>
    static readonly Object AuditFileLock = new();
}
