namespace LansaNix.Server.Game.Ownership;

/// <summary>
/// The single serializer between whole, divergent game lanes. A pending
/// whole-realm request has bounded priority, but no lane blocks or resumes
/// any other lane while it runs.
/// </summary>
public sealed class ReservationCoordinator
{
    /// <summary>
    /// A parked realm request holds back later arrivals only after waiting this long.
    /// </summary>
    internal static readonly TimeSpan RealmPriorityAfter = TimeSpan.FromMilliseconds(250);
    /// <summary>
    /// Holdback stops once no release has happened for this long, so a stalled lane cannot starve
    /// narrow work forever.
    /// </summary>
    internal static readonly TimeSpan StallGrace = TimeSpan.FromSeconds(2);
    private readonly TimeProvider _clock;
    private readonly Dictionary<long, ReservationKey[]> _held;
    /// <summary>
    /// Holds are indexed by identity family and id, so a narrow request scans only its own family
    /// and never the whole table.
    /// </summary>
    private readonly Dictionary<(int Family, string Id), List<(long Operation, ReservationKey Key)>> _heldByDomain;
    private int _realmHolds;
    private int _heldKeys;
    private readonly SortedDictionary<long, long> _realmWaiting;
    private long _lastRelease;
    private bool _heldBack;
    // An impossible durable decision blocks only overlapping domains until recovery.
    private readonly Dictionary<string, ReservationKey[]> _recovery;
    // Held exact-shared keys admit their same-identity shared committers;
    // unlike quarantine, this relationship expires with release/abandonment.
    private readonly Dictionary<long, string[]> _waitingWriters;
    /// <summary>
    /// This signal is replaced on every change. Waiters must re-read Changed after each wake-up
    /// instead of caching the Task.
    /// </summary>
    private TaskCompletionSource _changed;
    private readonly Dictionary<(int Family, string Id), TaskCompletionSource> _domainSignals;
    public long Conflicts { get; private set; }
    public int Active => _held.Count;
    internal IReadOnlyDictionary<long, ReservationKey[]> Held => _held;
    internal int WaitingWriters => _waitingWriters.Count;
    public int RecoveryRequired => _recovery.Count;
    /// Owner retains the exact operation and overlap condition; no total lane stops.
    internal void Quarantine(string operation, IEnumerable<ReservationKey> keys) =>
        _recovery[operation] = keys.Distinct().ToArray();
    /// This awaitable signal remains the pump's outer wait fence.
    internal Task Changed => _changed.Task;
    private static TaskCompletionSource NewSignal() =>
        new(TaskCreationOptions.RunContinuationsAsynchronously);
    public ReservationCoordinator(TimeProvider? clock = null)
    {
        _clock = clock ?? TimeProvider.System;
        _held = [];
        _heldByDomain = [];
        _realmWaiting = [];
        _lastRelease = (clock ?? TimeProvider.System).GetTimestamp();
        _recovery = [];
        _waitingWriters = [];
        _changed = NewSignal();
        _domainSignals = [];
    }

    /// Atomic whole-request admission. A busy owner receives no partial hold.
    public bool TryReserve(long operation, IEnumerable<ReservationKey> keys)
    {
        // A second reservation under the same operation would overwrite its keys and break the
        // index. Nested work has to reuse the existing hold.
        if (_held.ContainsKey(operation))
            throw new InvalidOperationException(
                "Operation already reserved; pass its explicit owner context to nested work.");
        // Duplicate keys are removed first, so the index counts each key only once and Release
        // undoes exactly what was added.
        var ordered = keys.Distinct().ToArray();
        if (ordered.Length > 1)
            // A total order makes genuine circular waits impossible.
            Array.Sort(ordered, static (a, b) =>
            {
                var order = a.Kind.CompareTo(b.Kind);
                if (order == 0) order = string.CompareOrdinal(a.Id, b.Id);
                return order == 0 ? string.CompareOrdinal(a.Part, b.Part) : order;
            });
        // A quarantined operation still blocks anything that overlaps it, even though it no longer
        // appears in the held set.
        if (_recovery.Values.Any(held => held.Any(a => ordered.Any(a.Overlaps))))
            throw new InvalidOperationException(
                "An overlapping committed owner operation requires recovery.");
        var wantsRealm = ordered.Any(static key => key.Kind == ReservationKind.Realm);
        if (HeldOverlaps(ordered))
        {
            Conflicts++;
            var blocks = ReaderOnlyBlocks(ordered);
            // A committer blocked only by shared readers is recorded, so new shared readers of
            // that id stop being admitted and the committer can get in.
            if (blocks.Length != 0) _waitingWriters[operation] = blocks;
            else if (_waitingWriters.Remove(operation)) Signal();
            // TryAdd keeps the first timestamp, so retrying never resets a realm request's place
            // or its age.
            if (wantsRealm) _realmWaiting.TryAdd(operation, _clock.GetTimestamp());
            return false;
        }
        // An empty request never conflicts and never waits behind realm priority.
        if (ordered.Length != 0 && BehindRealm(operation))
        {
            Conflicts++;
            RealmHoldBacks++;
            _heldBack = true;
            if (wantsRealm) _realmWaiting.TryAdd(operation, _clock.GetTimestamp());
            return false;
        }
        // This gate keeps shared readers from streaming in ahead of a writer already recorded as
        // waiting on the same entity id.
        if (_waitingWriters.Count != 0 && ordered.Any(key =>
            key is { Kind: ReservationKind.Entity, Part: ReservationKey.SharedPart } &&
            _waitingWriters.Any(writer => writer.Key != operation && writer.Value.Contains(key.Id))))
        {
            Conflicts++;
            return false;
        }
        // A successful admission clears any earlier waiting-writer or realm-waiting entry for this
        // operation.
        _waitingWriters.Remove(operation);
        _realmWaiting.Remove(operation);
        _held.Add(operation, ordered);
        Index(operation, ordered, true);
        return true;
    }
    private static (int Family, string Id) Domain(ReservationKey key) => key.Kind switch
    {
        ReservationKind.RoleLifecycle or ReservationKind.RolePart => (0, key.Id),
        ReservationKind.AccountAttachment => (1, key.Id),
        _ => (2, key.Id),
    };

    // Realm is unroutable. Other holds enter only their identity family.
    private void Index(long operation, ReservationKey[] keys, bool add)
    {
        foreach (var key in keys)
        {
            _heldKeys += add ? 1 : -1;
            if (key.Kind == ReservationKind.Realm)
                _realmHolds += add ? 1 : -1;
            else
            {
                var domain = Domain(key);
                if (add)
                {
                    if (!_heldByDomain.TryGetValue(domain, out var family))
                        _heldByDomain[domain] = family = [];
                    family.Add((operation, key));
                }
                else if (_heldByDomain.TryGetValue(domain, out var family))
                {
                    family.Remove((operation, key));
                    if (family.Count == 0) _heldByDomain.Remove(domain);
                }
            }
        }
    }

    private bool HeldOverlaps(ReservationKey[] request)
    {
        if (request.Length == 0) return false;
        // A possible whole-realm request deliberately remains exact Realm vs Realm.
        if (request.Any(static key => key.Kind == ReservationKind.Realm))
            return _heldKeys > 0;
        // Narrow work fast-rejects behind a possible broad blocker and does
        // not let a parked realm scan monopolize these tiny admissions.
        if (_realmHolds > 0) return true;
        foreach (var key in request)
            if (_heldByDomain.TryGetValue(Domain(key), out var family))
                foreach (var (_, other) in family)
                    if (other.Overlaps(key)) return true;
        return false;
    }

    private IEnumerable<(long Operation, ReservationKey Key)> Candidates(
        IEnumerable<ReservationKey> request)
    {
        // A realm held or requested can overlap any key, so every hold is listed. Otherwise only
        // the request's own families are listed.
        if (_realmHolds > 0 || request.Any(static key => key.Kind == ReservationKind.Realm))
            foreach (var (operation, keys) in _held)
                foreach (var key in keys) yield return (operation, key);
        else
            foreach (var key in request)
                if (_heldByDomain.TryGetValue(Domain(key), out var family))
                    foreach (var held in family) yield return held;
    }
    /// A faulted lane never finishes; forget its request instead of retrying it.
    internal void Abandon(long operation)
    {
        // A non-short-circuit OR is used, so both entries are removed even when the first removal
        // succeeds.
        if (_waitingWriters.Remove(operation) | _realmWaiting.Remove(operation)) Signal();
    }
    public long RealmHoldBacks { get; private set; }
    internal int RealmWaiting => _realmWaiting.Count;
    private bool BehindRealm(long operation)
    {
        if (_realmWaiting.Count == 0) return false;
        // Only the earlier parked scan can apply backpressure; later arrivals
        // simply queue behind it and never extend one another's deadline.
        var (waiting, since) = _realmWaiting.First();
        return waiting < operation && _clock.GetElapsedTime(since) >= RealmPriorityAfter &&
               _clock.GetElapsedTime(_lastRelease) < StallGrace;
    }
    /// A safety net for bookkeeping that lacks a compatible release edge.
    internal bool Pulse()
    {
        // This fires only after holdback has actually rejected someone and releases have stopped
        // for StallGrace, so waiters wake up and can retry.
        if (_heldBack && _realmWaiting.Count != 0 &&
            _clock.GetElapsedTime(_lastRelease) >= StallGrace)
        {
            _heldBack = false;
            Signal();
            return true;
        }
        return false;
    }
    /// One committer named by every exact held key may be admitted with its
    /// readers while none blocks the committer's other requested part.
    private string[] ReaderOnlyBlocks(ReservationKey[] request)
    {
        var writers = new List<string>();
        foreach (var (_, key) in Candidates(request))
        {
            // Any blocker other than a shared entity hold, or a shared hold when the request wants
            // no exclusive part of that entity, makes the request an ordinary conflict.
            if (!request.Any(key.Overlaps)) continue;
            if (key is not { Kind: ReservationKind.Entity, Part: ReservationKey.SharedPart } ||
                !request.Any(r => r.Kind == ReservationKind.Entity && r.Id == key.Id &&
                                  r.Part != ReservationKey.SharedPart))
                return [];
            if (!writers.Contains(key.Id)) writers.Add(key.Id);
        }
        return [.. writers];
    }

    public void Release(long operation)
    {
        // A second release throws instead of decrementing the counters again.
        if (!_held.Remove(operation, out var keys))
            throw new InvalidOperationException("Reservation released twice.");
        Index(operation, keys, false);
        // Releasing an empty hold neither moves the stall clock nor wakes anyone.
        if (keys.Length != 0) _lastRelease = _clock.GetTimestamp();
        if (keys.Length != 0) SignalReleased(keys);
    }
    /// Exclusive sequential players use a domain fence; concurrency-capable
    /// resources keep the compatible global vector.
    internal Task SignalFor(ReservationKey[] keys)
    {
        // A held or waiting realm must be rechecked by every family release.
        if (keys.Length == 1 && keys[0].Kind != ReservationKind.Realm && _realmHolds == 0 &&
            _realmWaiting.Count == 0)
        {
            var domain = Domain(keys[0]);
            if (!_domainSignals.TryGetValue(domain, out var signal))
                _domainSignals[domain] = signal = NewSignal();
            return signal.Task;
        }
        return _changed.Task;
    }
    private void SignalReleased(ReservationKey[] released)
    {
        var whole = false;
        foreach (var key in released)
        {
            if (key.Kind == ReservationKind.Realm) { whole = true; break; }
            if (_domainSignals.Remove(Domain(key), out var signal)) signal.TrySetResult();
        }
        // A realm release wakes every domain waiter. A narrow release wakes its own domains and
        // the global waiters.
        if (whole) Signal(); else { var old = _changed; _changed = NewSignal(); old.TrySetResult(); }
    }
    private void Signal()
    {
        var old = _changed;
        _changed = NewSignal();
        old.TrySetResult();
        if (_domainSignals.Count != 0)
        {
            var signals = _domainSignals.Values.ToArray();
            _domainSignals.Clear();
            foreach (var signal in signals) signal.TrySetResult();
        }
    }
    internal (long Owner, ReservationKey Key)? Blocker(IEnumerable<ReservationKey> keys)
    {
        var request = keys as ReservationKey[] ?? keys.ToArray();
        foreach (var (operation, key) in Candidates(request))
            if (request.Any(key.Overlaps)) return (operation, key);
        return null;
    }
    /// <summary>
    /// True only when the operation holds keys that cover every requested key. An empty request
    /// counts as covered whenever the operation is held.
    /// </summary>
    internal bool Covers(long operation, IEnumerable<ReservationKey> keys) =>
        _held.TryGetValue(operation, out var held) &&
        keys.All(key => held.Any(x => x.Covers(key)));
}
