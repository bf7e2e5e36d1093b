/*
 * Schedules keyed callbacks per game session and realm-wide, and fires them from the game loop in
 * due-time order. One increasing counter stamps every attachment and every schedule, so a
 * replaced, cancelled or detached schedule cannot run its callback. Set and SetGlobal store an
 * Entry both in a keyed map and in the due-ordered set. Tick pops due entries and posts RunAsync
 * to the loop, which checks the lease again before and after entering an ownership scope. Attach
 * and Detach retire the session's owner row, so leases captured earlier stop matching. Dispose
 * clears every entry, deferring the clearing until the loop worker exits when another thread is
 * still running it.
 */
using System.Runtime.CompilerServices;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

/// <summary>Owner-affine generation-guarded timers.</summary>
public sealed class Deadlines : IGameTicker, IDisposable {
  private readonly GameLoop _loop;
  private readonly TimeProvider _clock;
  private readonly int _perTickLimit;
  /// <summary>
  /// Keyed by reference identity, so two distinct session objects never share one owner row, even
  /// if GameSession overrides equality.
  /// </summary>
  private readonly Dictionary<GameSession, Owner> _owners = new(ReferenceEqualityComparer.Instance);
  /// <summary>
  /// Tombstones for detached sessions; the weak table does not keep the session alive, and while a
  /// tombstone exists Set and Capture return a default lease.
  /// </summary>
  private readonly ConditionalWeakTable<GameSession, Detached> _detached = [];
  private readonly Dictionary<string, Entry> _global = new(StringComparer.Ordinal);
  /// <summary>
  /// Ordered by due time, then generation; the generation tiebreak keeps two entries with equal
  /// DueUtc distinct, because SortedSet drops items that compare equal.
  /// </summary>
  private readonly SortedSet<Entry> _due = new(EntryComparer.Instance);
  private readonly TaskCompletionSource _disposalComplete = new(TaskCreationOptions.RunContinuationsAsynchronously);
  /// <summary>
  /// Shared by attachment and schedule generations and only ever pre-incremented, so issued values
  /// start at 1 and 0 can mean "none" inside a lease.
  /// </summary>
  private long _nextGeneration;
  private int _disposed;

  internal Task DisposalComplete => _disposalComplete.Task;
  public Deadlines(
    GameLoop loop,
    TimeProvider? clock = null,
    int perTickLimit = 4
  ) {
    // A limit of zero would make Tick dispatch nothing.
    ArgumentOutOfRangeException.ThrowIfNegativeOrZero(perTickLimit);
    _loop = loop;
    _clock = clock ?? TimeProvider.System;
    _perTickLimit = perTickLimit;
  }
  /// <summary>Start a fresh attachment generation, retiring every lease of the previous one.</summary>
  public void Attach(GameSession session) {
    ObjectDisposedException.ThrowIf(Volatile.Read(ref _disposed) != 0, this);
    // Retiring any existing owner row first cancels its schedules and keeps the Add below from
    // throwing on a duplicate session.
    DetachEntries(session);
    _detached.Remove(session);
    _owners.Add(session, new(session, ++_nextGeneration));
  }
  /// <summary>Retire every session lease and leave a tombstone for as long as the session object lives.</summary>
  public void Detach(GameSession session) {
    DetachEntries(session);
    _detached.Remove(session);
    // ConditionalWeakTable.Add throws on an existing key, hence the Remove just before it.
    _detached.Add(session, new());
  }
  public DeadlineLease Set(
    GameSession session,
    string key,
    DateTimeOffset dueUtc,
    Func<GameSession, DateTimeOffset, DeadlineLease, CancellationToken, Task> callback,
    bool realmScope = false,
    bool callbackOwnsScope = false
  ) {
    ObjectDisposedException.ThrowIf(Volatile.Read(ref _disposed) != 0, this);
    ArgumentException.ThrowIfNullOrEmpty(key);
    ArgumentNullException.ThrowIfNull(callback);
    if (realmScope && callbackOwnsScope) throw new ArgumentException("A deadline cannot request both a realm scope and a callback-owned scope.");
    // A default lease has AttachmentGeneration 0, which IsCurrent always rejects.
    if (_detached.TryGetValue(session, out _)) return default;
    var owner = GetOrAttach(session);
    // Re-setting a key cancels the earlier entry, so it leaves the due set and its callback is
    // dropped.
    if (owner.Entries.Remove(key, out var current)) CancelEntry(current);
    // Role id and account serial are recorded so IsCurrent rejects the lease if either changes on
    // the session before the callback runs.
    var lease = new DeadlineLease(owner.Generation, ++_nextGeneration, session.Role?.Id, session.AccountEntitySerial, key);
    var entry = new Entry(dueUtc, lease.ScheduleGeneration, owner, key, lease, callback, null) {
      RealmScope = realmScope,
      CallbackOwnsScope = callbackOwnsScope,
    };
    owner.Entries.Add(key, entry);
    _due.Add(entry);
    return lease;
  }
  /// <summary>Cancel an old attempt. A new attempt must allocate a fresh generation in Set.</summary>
  public void Cancel(GameSession session, string key) {
    if (_owners.TryGetValue(session, out var owner) && owner.Entries.Remove(key, out var entry)) CancelEntry(entry);
  }
  /// <summary>Schedule a realm-owned callback that is not bound to any connected session.</summary>
  public DeadlineLease SetGlobal(
    string key,
    DateTimeOffset dueUtc,
    Func<DateTimeOffset, DeadlineLease, CancellationToken, Task> callback
  ) {
    ObjectDisposedException.ThrowIf(Volatile.Read(ref _disposed) != 0, this);
    ArgumentException.ThrowIfNullOrEmpty(key);
    ArgumentNullException.ThrowIfNull(callback);
    if (_global.Remove(key, out var current)) CancelEntry(current);
    // AttachmentGeneration 0 with IsGlobal true means IsCurrent rejects this lease and only
    // IsGlobalCurrent can accept it.
    var lease = new DeadlineLease(0, ++_nextGeneration, null, 0, key, true);
    var entry = new Entry(dueUtc, lease.ScheduleGeneration, null, key, lease, null, callback);
    _global.Add(key, entry);
    _due.Add(entry);
    return lease;
  }

  public void CancelGlobal(string key) {
    if (_global.Remove(key, out var entry)) CancelEntry(entry);
  }

  /// <summary>Mint an attachment lease without scheduling an expiration, for bounded request fences.</summary>
  public DeadlineLease Capture(GameSession session) {
    ObjectDisposedException.ThrowIf(Volatile.Read(ref _disposed) != 0, this);
    // A captured lease has ScheduleGeneration 0 and no key, so IsCurrent checks only attachment,
    // role and account serial; it may create an owner row for a session seen for the first time.
    return _detached.TryGetValue(session, out _)
      ? default
      : new(GetOrAttach(session).Generation, 0, session.Role?.Id, session.AccountEntitySerial);
  }

  /// <summary>True only while the session attachment, role/bootstrap reservation, and keyed schedule all match.</summary>
  public bool IsCurrent(GameSession session, DeadlineLease lease) =>
    Volatile.Read(ref _disposed) == 0
    && !lease.IsGlobal && lease.AttachmentGeneration != 0
    && _owners.TryGetValue(session, out var owner) && owner.Generation == lease.AttachmentGeneration
    && session.Role?.Id == lease.RoleId && session.AccountEntitySerial == lease.AccountEntitySerial
    && (lease.Key is null || (owner.Entries.TryGetValue(lease.Key, out var entry) && entry.Generation == lease.ScheduleGeneration && !entry.Cancellation.IsCancellationRequested));

  /// <summary>
  /// Accepts only a global lease whose key still maps to an entry with the same schedule generation
  /// that has not been cancelled.
  /// </summary>
  public bool IsGlobalCurrent(DeadlineLease lease) =>
    Volatile.Read(ref _disposed) == 0 && lease.IsGlobal && lease.Key is not null
    && _global.TryGetValue(lease.Key, out var entry)
    && entry.Generation == lease.ScheduleGeneration && !entry.Cancellation.IsCancellationRequested;

  public void Tick(GameTime time) {
    if (Volatile.Read(ref _disposed) != 0) return;
    var now = _clock.GetUtcNow();
    // Bounds dispatch per tick: with a limit of 4 and 10 entries due, 4 are posted now and the
    // rest on later ticks, still in due order.
    for (var i = 0; i < _perTickLimit && _due.Count > 0; i++) {
      var entry = _due.Min!;
      // Min is the earliest entry, so if it is not yet due nothing after it is either.
      if (entry.DueUtc > now) break;
      // Removed before posting so the next iteration sees the next earliest entry.
      _due.Remove(entry);
      _loop.Post(() => RunAsync(entry));
    }
  }

  /// <summary>
  /// Counts keyed entries, including ones already popped from the due set whose RunAsync has not
  /// yet finished; WaitingCount counts only undispatched ones.
  /// </summary>
  public int Count => _owners.Values.Sum(owner => owner.Entries.Count) + _global.Count;
  internal int WaitingCount => _due.Count;
  internal DateTimeOffset? ScheduledDue(GameSession session, string key) =>
    _owners.TryGetValue(session, out var owner) && owner.Entries.TryGetValue(key, out var entry) ? entry.DueUtc : null;
  internal DeadlineLease? ScheduledLease(GameSession session, string key) =>
    _owners.TryGetValue(session, out var owner) && owner.Entries.TryGetValue(key, out var entry) ? entry.Lease : null;

  /// <summary>
  /// Invoked from RunAsync's finally block for every dispatched entry, whether its callback ran or
  /// not.
  /// </summary>
  internal Action<DeadlineLease>? CallbackCompletedForTest { get; set; }

  /// <summary>Return the session's attachment row, creating one with a fresh generation when missing.</summary>
  private Owner GetOrAttach(GameSession session) {
    if (_owners.TryGetValue(session, out var owner)) return owner;
    owner = new(session, ++_nextGeneration);
    _owners.Add(session, owner);
    return owner;
  }

  private async Task RunAsync(Entry entry) {
    // Captured up front because cancelling or clearing the entry nulls Owner, and the finally
    // block still needs the row.
    var entryOwner = entry.Owner;
    try {
      if (entry.Cancellation.IsCancellationRequested) return;
      var session = entryOwner?.Session;
      // Session is null once DetachEntries has retired the row; the currency check here skips
      // entering a scope for a stale entry.
      if (session is not null && entry.SessionCallback is not null && IsCurrent(session, entry.Lease)) {
        try {
          var registry = _loop.Owners;
          if (entry.CallbackOwnsScope && registry is not null) {
            // Runs the callback through the registry's runtime call; the check is repeated inside
            // because other loop work may have replaced or detached the schedule during the await.
            await registry.RunRuntimeAsync($"deadline/{entry.Key}", async () => {
              if (IsCurrent(session, entry.Lease)) await entry.SessionCallback(session, entry.DueUtc, entry.Lease, entry.Cancellation.Token);
            });
            return;
          }
          // Reserves the whole realm when asked for or when the session has no role, otherwise the
          // whole of that role; disposing the scope releases the reservation after the callback.
          using var scope = registry is null ? null : await registry.EnterAsync($"deadline/{entry.Key}", [
            entry.RealmScope || session.Role is not { } role ? ReservationKey.Realm : ReservationKey.Role(role.Id, "WholeRole"),
          ]);
          // Checked again because awaiting EnterAsync can let a detach or re-set happen first.
          if (IsCurrent(session, entry.Lease)) await entry.SessionCallback(session, entry.DueUtc, entry.Lease, entry.Cancellation.Token);
          return;
        } catch (OperationCanceledException) when (entry.Cancellation.IsCancellationRequested) {
          return;
        }
      }
      // Session entries have no global callback, so only global entries take this path.
      if (entry.GlobalCallback is not null && IsGlobalCurrent(entry.Lease)) {
        try {
          using var scope = _loop.Owners is null ? null : await _loop.Owners.EnterAsync($"deadline/{entry.Key}", [ReservationKey.Realm]);
          if (IsGlobalCurrent(entry.Lease)) await entry.GlobalCallback(entry.DueUtc, entry.Lease, entry.Cancellation.Token);
          return;
        } catch (OperationCanceledException) when (entry.Cancellation.IsCancellationRequested) {
          return;
        }
      }
    } finally {
      // Removes the keyed row only if it is still this entry; if Set already replaced the key, the
      // newer entry stays.
      if (entryOwner is { } owner && owner.Entries.TryGetValue(entry.Key, out var current) && ReferenceEquals(current, entry)) owner.Entries.Remove(entry.Key);
      // The reference check also stops a session entry whose owner was cleared from removing a
      // global entry that has the same key.
      if (entryOwner is null && _global.TryGetValue(entry.Key, out var global) && ReferenceEquals(global, entry)) _global.Remove(entry.Key);
      // Drops the owner and callback references so they can be collected while the entry object is
      // still referenced.
      ClearEntry(entry);
      CallbackCompletedForTest?.Invoke(entry.Lease);
    }
  }

  /// <summary>Remove the current attachment generation and cancel its unfired schedules.</summary>
  private void DetachEntries(GameSession session) {
    if (!_owners.Remove(session, out var owner)) return;
    // Cancelling removes queued entries from the due set and signals the token to any entry
    // already posted.
    foreach (var entry in owner.Entries.Values.ToArray()) CancelEntry(entry);
    owner.Entries.Clear();
    // A nulled Session makes any in-flight RunAsync for this row skip its callback.
    owner.Session = null;
  }

  private void CancelEntry(Entry entry) {
    // DueUtc and Generation never change, so the comparer still finds the entry's place in the
    // set.
    _due.Remove(entry);
    entry.Cancellation.Cancel();
    ClearEntry(entry);
  }

  private static void ClearEntry(Entry entry) {
    entry.Owner = null;
    entry.SessionCallback = null;
    entry.GlobalCallback = null;
  }

  public void Dispose() {
    // Only the first caller proceeds; later calls return at once.
    if (Interlocked.Exchange(ref _disposed, 1) != 0) return;
    try {
      // When the loop accepts the removal, clearing is handed to it as a callback; if removal
      // throws, clearing is still arranged before the exception is rethrown.
      if (_loop.TryRemove(this, CompleteClear)) return;
    } catch {
      DeferClearUntilWorkerExited();
      throw;
    }
    DeferClearUntilWorkerExited();
  }

  /// <summary>Prevent lease-holding entries from making a stopped loop's ownership-group count permanently positive.</summary>
  private void DeferClearUntilWorkerExited() {
    // Clears immediately on the loop thread or when no worker is running; otherwise waits for the
    // worker to exit so clearing does not race loop-thread work.
    if (_loop.IsOnLoop || !_loop.IsWorkerActive) {
      CompleteClear();
      return;
    }
    _loop.WorkerExited.ContinueWith(
      _ => CompleteClear(),
      CancellationToken.None,
      TaskContinuationOptions.ExecuteSynchronously,
      TaskScheduler.Default
    );
  }

  private void CompleteClear() {
    try {
      ClearEntries();
      // TrySetResult and TrySetException leave an already completed task unchanged.
      _disposalComplete.TrySetResult();
    } catch (Exception exception) {
      // Failures are reported to the loop and surfaced through DisposalComplete instead of
      // escaping the continuation.
      _loop.ReportCleanupFailure($"deadline disposal: {exception}");
      _disposalComplete.TrySetException(exception);
    }
  }

  private void ClearEntries() {
    // Keys are copied because DetachEntries removes from the dictionary being iterated.
    foreach (var session in _owners.Keys.ToArray()) DetachEntries(session);
    foreach (var entry in _global.Values.ToArray()) CancelEntry(entry);
    _global.Clear();
  }

  private sealed class Owner(GameSession session, long generation) {
    /// <summary>
    /// Mutable so that detaching can null it while entries still reference the row.
    /// </summary>
    public GameSession? Session = session;
    public long Generation { get; } = generation;
    public Dictionary<string, Entry> Entries { get; } = new(StringComparer.Ordinal);
  }

  /// <summary>
  /// Empty marker type; only its presence in the weak table matters.
  /// </summary>
  private sealed class Detached;

  /// <summary>
  /// Owner and the callbacks are mutable so ClearEntry can drop them; every other member is fixed,
  /// so the entry's position in the due set never changes.
  /// </summary>
  private sealed class Entry(
    DateTimeOffset dueUtc,
    long generation,
    Owner? owner,
    string key,
    DeadlineLease lease,
    Func<GameSession, DateTimeOffset, DeadlineLease, CancellationToken, Task>? sessionCallback,
    Func<DateTimeOffset, DeadlineLease, CancellationToken, Task>? globalCallback
  ) {
    public Owner? Owner = owner;
    public Func<GameSession, DateTimeOffset, DeadlineLease, CancellationToken, Task>? SessionCallback = sessionCallback;
    public Func<DateTimeOffset, DeadlineLease, CancellationToken, Task>? GlobalCallback = globalCallback;
    public DateTimeOffset DueUtc { get; } = dueUtc;
    public bool RealmScope { get; init; }
    public bool CallbackOwnsScope { get; init; }
    public long Generation { get; } = generation;
    public string Key { get; } = key;
    public DeadlineLease Lease { get; } = lease;
    public CancellationTokenSource Cancellation { get; } = new();
  }

  private sealed class EntryComparer : IComparer<Entry> {
    public static EntryComparer Instance { get; } = new();
    public int Compare(Entry? x, Entry? y) {
      if (ReferenceEquals(x, y)) return 0;
      if (x is null) return -1;
      if (y is null) return 1;
      var byTime = x.DueUtc.CompareTo(y.DueUtc);
      // Example: two entries both due at the same instant with generations 7 and 9 sort 7 first;
      // only the same instance compares as 0.
      return byTime != 0 ? byTime : x.Generation.CompareTo(y.Generation);
    }
  }
}

/// <summary>A cancellable handle. ScheduleGeneration invalidates old timers; AttachmentGeneration invalidates leases across detach and reattach.</summary>
public readonly record struct DeadlineLease(long AttachmentGeneration, long ScheduleGeneration, long? RoleId, int AccountEntitySerial, string? Key = null, bool IsGlobal = false);
