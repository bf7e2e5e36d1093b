/*
 * Runs game work on one dedicated background thread that alternates between fixed-interval rounds
 * and a queue of posted callbacks. Each admitted operation gets a WorkPermit that counts against
 * an ordinary or a cleanup budget. Queued callbacks carry their permit, and a per-permit
 * LoopContext sends awaited continuations back into the queue under that same permit. Each round
 * runs due timers within a count and time budget, then every registered ticker, then a scan for
 * long-running permits. Shutdown moves the phase from Accepting through Quiescing and Draining to
 * Stopped, which normally happens once no permit is outstanding and the queue is empty.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Reflection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class GameLoop : IHostedService, IDisposable
{
    /// <summary>
    /// Spacing of rounds. Run advances its next deadline by this amount and skips whole missed
    /// intervals when a round finishes late.
    /// </summary>
    public static readonly TimeSpan TickInterval = TimeSpan.FromMilliseconds(50);
    /// <summary>
    /// Permits older than this that are not LongLived are logged once each. The scan itself repeats
    /// at the smaller of this value and 5 s.
    /// </summary>
    internal TimeSpan StuckWorkAge { get; set; } = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Caps the wall time spent starting timers in one round. Only each timer's synchronous part
    /// counts, because RunGuarded returns at its first incomplete await.
    /// </summary>
    internal const double TimerBudgetMs = 10;

    /// <summary>
    /// One admitted operation. RefCount starts at 1, and each nested child permit adds one to its
    /// parent, so a parent closes only after its own release and every child's. When RefCount
    /// reaches 0, Close marks it closed, removes it from _outstanding and frees its budget slot.
    /// </summary>
    internal sealed class WorkPermit(GameLoop owner, long id, string name, bool cleanup, long startedAt)
    {
        public readonly GameLoop Owner = owner;
        public readonly long Id = id;
        public readonly string Name = name;
        public readonly bool Cleanup = cleanup;
        public readonly long StartedAt = startedAt;
        private LoopContext? _context;
        /// <summary>
        /// True only for a top-level ordinary permit counted in _ordinaryWork. Nested and cleanup
        /// permits leave it false, so Close decrements the right counter.
        /// </summary>
        public bool OrdinarySlot;
        /// <summary>
        /// Set for completion reservations, which may legitimately stay open for a long time.
        /// ReportStuckWork skips them.
        /// </summary>
        public bool LongLived;
        /// <summary>
        /// Ensures ReportStuckWork logs a given permit at most once.
        /// </summary>
        public bool StuckReported;
        /// <summary>
        /// Set only for nested permits. Release walks this chain, decrementing each ancestor for as
        /// long as the one below it actually closed.
        /// </summary>
        public WorkPermit? Parent;
        internal OwnerContext? Ownership;
        internal Dictionary<GameSession, AttachmentLease>? PresentationLeases;
        /// <summary>
        /// PendingCallbacks counts queue entries billed to this permit that have not finished
        /// executing. DrainStatus reports it as debt.
        /// </summary>
        public int RefCount = 1, PendingCallbacks;
        public bool IsOpen = true;
        /// <summary>
        /// Created on first use and then reused, so every continuation of one permit posts through
        /// the same context instance.
        /// </summary>
        internal LoopContext Context => _context ??= new LoopContext(Owner, this);
    }

    /// <summary>
    /// SynchronizationContext whose Post puts the callback on the loop queue billed to its permit.
    /// The loop-wide instance has no permit, so anything posted through it takes the orphan path in
    /// EnqueueContinuation.
    /// </summary>
    internal sealed class LoopContext(GameLoop loop, WorkPermit? permit = null) : SynchronizationContext
    {
        private readonly GameLoop _loop = loop;
        private readonly WorkPermit? _permit = permit;

        internal WorkPermit? Permit => _permit;

        public override void Post(SendOrPostCallback d, object? state) => _loop.EnqueueContinuation(d, state, _permit);

        /// <summary>
        /// Runs inline only when already on the loop thread. From any other thread it throws
        /// instead of blocking until the loop is free.
        /// </summary>
        public override void Send(SendOrPostCallback d, object? state)
        {
            if (_loop.IsOnLoop)
            {
                d(state);
                return;
            }
            throw new InvalidOperationException("synchronous Send to the game loop from another thread");
        }

        /// <summary>
        /// Returning this keeps copies bound to the same permit, so captured contexts still bill
        /// the same operation.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;
    }

    /// <summary>
    /// Each entry holds the callback, its state, the enqueue timestamp (used for queue-latency
    /// metrics) and the permit it is billed to.
    /// </summary>
    private readonly BlockingCollection<(SendOrPostCallback Callback, object? State, long EnqueuedAt, WorkPermit Permit)> _queue = new();
    private readonly ServerMetrics? _metrics;
    /// <summary>
    /// Wakes the worker's wait early whenever work is enqueued or the phase changes, so it does not
    /// sleep out the rest of the tick interval.
    /// </summary>
    private readonly AutoResetEvent _workAvailable = new(false);
    private readonly ILogger<GameLoop> _log;
    private readonly List<IGameTicker> _tickers = [];
    /// <summary>
    /// Replaced wholesale on every change. The round iterates the snapshot, so a ticker that adds
    /// or removes tickers during its Tick does not disturb the enumeration.
    /// </summary>
    private IGameTicker[] _tickersSnapshot = [];
    /// <summary>
    /// Ordered by due time on the loop clock. After the worker starts it is touched only on the
    /// loop thread, because off-thread Schedule calls are posted.
    /// </summary>
    private readonly PriorityQueue<Func<Task>, TimeSpan> _timers = new();
    private readonly Stopwatch _clock = new();
    private readonly TaskCompletionSource _workerExited = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly Thread _thread;
    private readonly LoopContext _context;
    /// <summary>
    /// Guards phase, budgets, _outstanding, rejection counters and every queue Add. Monitor is
    /// reentrant, so TryRemove can call Post while holding it.
    /// </summary>
    private readonly object _lifecycle = new();
    private readonly Dictionary<long, WorkPermit> _outstanding = [];
    private readonly List<string> _failedObligations = [];
    /// <summary>
    /// Flows the executing permit into awaits started under it. TryAdmit uses it to decide whether
    /// new work nests under an open permit.
    /// </summary>
    private readonly AsyncLocal<WorkPermit?> _currentPermit = new();
    private long _nextOperationId, _rejected;
    /// <summary>
    /// Top-level ordinary permits beyond this count are refused. Nested permits do not consume
    /// these slots.
    /// </summary>
    private const int MaxOrdinaryWork = 4096;
    private const int MaxCleanupWork = 4096;
    private int _ordinaryWork, _cleanupWork;
    private GameLoopPhase _phase;
    private bool _drainFailed;
    private long _orphanContinuations;
    private WorkPermit _orphan;
    private bool _started, _disposeRequested, _queueDisposed;
    private TimeSpan _lastTick;
    private TimeSpan _nextStuckScan;
    private const double SlowItemMs = 10;
    private const int BurstQueueLength = 200;
    private long _lastBurst;
    private readonly HashSet<string> _orphanSites = [];

    public GameLoop(ILogger<GameLoop> log, ServerMetrics? metrics = null)
    {
        _log = log;
        _metrics = metrics;
        // Catch-all permit for continuations whose own permit has closed. Its huge RefCount keeps
        // it open indefinitely, and its Id 0 never collides with admitted ids, which start at 1.
        _orphan = new WorkPermit(this, 0, "orphan continuation", false, 0) { RefCount = int.MaxValue / 2 };
        // The worker thread's ambient context, installed in Run. It carries no permit.
        _context = new LoopContext(this, null);
        // Background thread, so it does not keep the process alive on its own.
        _thread = new Thread(Run) { IsBackground = true, Name = "game-loop" };
    }

    /// <summary>
    /// Loop clock. It starts in StartAsync and reads zero before then, so timers scheduled before
    /// start are due relative to zero.
    /// </summary>
    public TimeSpan Now => _clock.Elapsed;

    internal OwnerRegistry? Owners { get; set; }

    /// <summary>
    /// Null off the loop thread or when the ambient context is not a LoopContext. The loop-wide
    /// context also yields null.
    /// </summary>
    internal WorkPermit? CurrentWork => IsOnLoop && SynchronizationContext.Current is LoopContext context ? context.Permit : null;

    public bool IsOnLoop => ReferenceEquals(Thread.CurrentThread, _thread);
    public Task WorkerExited => _workerExited.Task;
    public bool IsWorkerActive => _started && !_workerExited.Task.IsCompleted;

    public GameLoopPhase Phase
    {
        get
        {
            lock (_lifecycle) return _phase;
        }
    }

    /// <summary>
    /// Snapshot taken under the lock. Drained is true only in Stopped with no recorded cleanup
    /// failure, and Queued reads 0 once the queue has been disposed.
    /// </summary>
    public GameLoopDrainStatus DrainStatus
    {
        get
        {
            lock (_lifecycle)
            {
                var phase = _phase;
                var outstanding = _outstanding.Count;
                var queued = _queueDisposed ? 0 : _queue.Count;
                var rejected = _rejected;
                var drained = phase == GameLoopPhase.Stopped && !_drainFailed;
                var debt = new List<GameLoopDrainDebt>();
                // One debt entry per outstanding permit, with its age since admission and its
                // queued callback count.
                debt.AddRange(_outstanding.Values.Select(p => new GameLoopDrainDebt(
                    p.Id,
                    p.Name,
                    Stopwatch.GetElapsedTime(p.StartedAt),
                    p.PendingCallbacks)));
                return new GameLoopDrainStatus(phase, outstanding, queued, rejected, drained, [.. debt], [.. _failedObligations]);
            }
        }
    }

    /// <summary>
    /// While the worker runs, an off-thread call is posted as ordinary work so only the loop thread
    /// mutates the list. That Post throws when admission is closed or full. Before start, or on the
    /// loop thread, the change applies immediately.
    /// </summary>
    public void Add(IGameTicker ticker)
    {
        if (_thread.IsAlive && !IsOnLoop)
        {
            Post(() =>
            {
                _tickers.Add(ticker);
                _tickersSnapshot = [.. _tickers];
                return Task.CompletedTask;
            });
            return;
        }
        _tickers.Add(ticker);
        _tickersSnapshot = [.. _tickers];
    }

    public void Remove(IGameTicker ticker) => TryRemove(ticker, null);

    /// <summary>
    /// Off the loop thread, this returns false without posting unless the phase is Accepting;
    /// otherwise onRemoved runs on the loop thread after the removal. On the loop thread or before
    /// start, removal and onRemoved happen immediately and it returns true.
    /// </summary>
    internal bool TryRemove(IGameTicker ticker, Action? onRemoved)
    {
        if (_thread.IsAlive && !IsOnLoop)
        {
            lock (_lifecycle)
            {
                if (_phase != GameLoopPhase.Accepting) return false;
                Post(() =>
                {
                    _tickers.Remove(ticker);
                    _tickersSnapshot = [.. _tickers];
                    onRemoved?.Invoke();
                    return Task.CompletedTask;
                });
                return true;
            }
        }
        _tickers.Remove(ticker);
        _tickersSnapshot = [.. _tickers];
        onRemoved?.Invoke();
        return true;
    }

    /// <summary>
    /// Silently dropped unless Accepting. The due time is on the loop clock: a 200 ms delay at Now
    /// = 1.0 s is due at 1.2 s and runs in the first round that starts at or after that.
    /// </summary>
    public void Schedule(TimeSpan delay, Func<Task> work)
    {
        if (Phase != GameLoopPhase.Accepting) return;
        if (IsOnLoop || !_thread.IsAlive)
        {
            _timers.Enqueue(work, Now + delay);
            return;
        }
        Post(() =>
        {
            _timers.Enqueue(work, Now + delay);
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Throws when admission is refused. The permit is released by RunGuarded when the work's task
    /// finishes, not when this callback returns, so awaited parts stay billed.
    /// </summary>
    public void Post(Func<Task> work)
    {
        if (!TryAdmit("post", false, out var permit)) throw new InvalidOperationException("Game loop ordinary work admission is closed or full.");
        EnqueueAdmitted(o =>
        {
            _ = RunGuarded(work, permit!);
        }, null, permit!);
    }

    /// <summary>
    /// Stops top-level ordinary and cleanup admission, while work nested under an open permit is
    /// still admitted. In Run, timers are cleared and tickers skipped once the phase leaves
    /// Accepting. Repeating the call changes nothing but wakes the worker.
    /// </summary>
    public void Quiesce()
    {
        lock (_lifecycle)
        {
            if (_phase == GameLoopPhase.Accepting) _phase = GameLoopPhase.Quiescing;
            _metrics?.RecordLoopLifecycle((int)_phase, _outstanding.Count, _rejected, _drainFailed);
            if (!_queueDisposed) _workAvailable.Set();
        }
    }

    /// <summary>
    /// Makes the drain report failure; only the first 64 obligation names are kept.
    /// </summary>
    public void ReportCleanupFailure(string obligation)
    {
        lock (_lifecycle)
        {
            _drainFailed = true;
            if (_failedObligations.Count < 64) _failedObligations.Add(obligation);
            _metrics?.RecordLoopLifecycle((int)_phase, _outstanding.Count, _rejected, true);
        }
    }

    /// <summary>
    /// Nested means running on the loop thread under an open permit of this loop. Refusals happen
    /// in four cases: always in Stopped; cleanup outside Accepting or at 4096 cleanup permits;
    /// top-level ordinary outside Accepting or at 4096 slots. Nested ordinary work is admitted
    /// during Quiescing and Draining without a slot. Every refusal increments _rejected.
    /// </summary>
    private bool TryAdmit(string name, bool cleanup, out WorkPermit? permit)
    {
        lock (_lifecycle)
        {
            var parent = _currentPermit.Value;
            bool nested = IsOnLoop && parent is { IsOpen: true } && ReferenceEquals(parent.Owner, this);
            if (_phase == GameLoopPhase.Stopped || cleanup && _phase != GameLoopPhase.Accepting || !cleanup && !nested && _phase != GameLoopPhase.Accepting || (cleanup ? _cleanupWork >= MaxCleanupWork : !nested && _ordinaryWork >= MaxOrdinaryWork))
            {
                _rejected++;
                _metrics?.RecordLoopLifecycle((int)_phase, _outstanding.Count, _rejected, _drainFailed);
                permit = null;
                return false;
            }
            permit = new WorkPermit(this, ++_nextOperationId, name, cleanup, Stopwatch.GetTimestamp()) { OrdinarySlot = !cleanup && !nested };
            // The parent gains a reference, so it cannot close before this child does. A parent at
            // RefCount 1 goes to 2; the child's release closes the child and brings the parent
            // back to 1.
            if (nested) { permit.Parent = parent; parent!.RefCount++; }
            _outstanding.Add(permit.Id, permit);
            if (cleanup) _cleanupWork++; else if (permit.OrdinarySlot) _ordinaryWork++;
            _metrics?.RecordLoopLifecycle((int)_phase, _outstanding.Count, _rejected, _drainFailed);
        }
        return true;
    }

    private void EnqueueContinuation(SendOrPostCallback callback, object? state, WorkPermit? permit)
    {
        // An incomplete awaiter does not retain an admitted operation: finishing
        // that operation may close its permit before the continuation arrives.
        // Spent work is still run, not lost, because accepted legacy and
        // timeout continuations must finish their existing cleanup. This
        // compatibility path is deliberately outside operation admission and the
        // normal ordinary budget; profiling below keeps such roots visible so
        // their caller can give the continuation an explicit owner.
        lock (_lifecycle)
        {
            // Billed to the caller's permit only while that permit is open and the loop has not
            // stopped.
            if (permit is not null && permit.IsOpen && _phase != GameLoopPhase.Stopped)
            {
                permit.PendingCallbacks++;
                _queue.Add((callback, state, Stopwatch.GetTimestamp(), permit));
                _workAvailable.Set();
                return;
            }
            // Anything else is counted as an orphan and labelled by site. After Stopped it is
            // dropped, because the queue no longer accepts items; otherwise it is warned about
            // once per site and runs under the shared orphan permit.
            _orphanContinuations++;
            var site = Describe(callback, state);
            var firstObservation = _orphanSites.Add(site);
            if (_phase == GameLoopPhase.Stopped)
            {
                _log.LogError("Game loop continuation {Site} arrived after the loop stopped and is dropped", site);
                return;
            }
            if (firstObservation) _log.LogWarning("Untracked game loop continuation {Site} (permit {Permit}) runs as an orphan; track its root", site, permit?.Name ?? "none");
            _orphan.PendingCallbacks++;
            _queue.Add((callback, state, Stopwatch.GetTimestamp(), _orphan));
            _workAvailable.Set();
        }
    }

    public long OrphanContinuations
    {
        get
        {
            lock (_lifecycle) return _orphanContinuations;
        }
    }

    // A caller that could not create an outer async root must reserve before
    // starting the operation. Work already inside this loop nests under the
    // executing continuation's permit, so its awaited follow-up does not consume
    // another pending slot or a permit that closes before that follow-up.
    private void EnqueueAdmitted(SendOrPostCallback callback, object? state, WorkPermit permit)
    {
        lock (_lifecycle)
        {
            // Unlike continuations, admitted work never falls back to the orphan permit; a closed
            // permit or a stopped loop throws.
            if (_phase == GameLoopPhase.Stopped || !permit.IsOpen) throw new InvalidOperationException($"A game loop continuation {Describe(callback, state)} lost permit {permit.Id}:{permit.Name} in {_phase}.");
            permit.PendingCallbacks++;
            _queue.Add((callback, state, Stopwatch.GetTimestamp(), permit));
            _workAvailable.Set();
        }
    }

    public Task InvokeAsync(Func<Task> work) => InvokeAsync(async () => { await work(); return true; });
    public Task<T> InvokeAsync<T>(Func<Task<T>> work)
    {
        // On the loop thread the work runs inline through TrackAsync instead of waiting behind the
        // queue. It is cancelled only when the loop is no longer accepting and no open permit is
        // current.
        if (IsOnLoop)
        {
            if (Phase != GameLoopPhase.Accepting && _currentPermit.Value is not { IsOpen: true }) return Task.FromCanceled<T>(new CancellationToken(true));
            // Own the result task before first awaiting: the synchronous part of
            // this work is no longer implicitly billed to its caller's permit.
            // Cleanup is ordinary here and competes with the bounded backlog.
            return TrackAsync("invoke inline", work);
        }
        // Asynchronous continuations keep off-thread awaiters from running inside TrySetResult on
        // the loop thread. A refused admission yields a cancelled task here rather than the
        // exception Post throws.
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        if (!TryAdmit("invoke", false, out var permit)) { done.TrySetCanceled(); return done.Task; }
        EnqueueAdmitted(o =>
        {
            _ = Complete(work, done, permit!);
        }, null, permit!);
        return done.Task;
    }

    /// <summary>
    /// Holds a cleanup-budget permit open until the reservation is disposed. Returns null outside
    /// Accepting or when 4096 cleanup permits are outstanding.
    /// </summary>
    public CompletionReservation? ReserveCompletion(string name)
    {
        if (!TryAdmit(name, true, out var permit)) return null;
        permit!.LongLived = true;
        return new CompletionReservation(this, permit);
    }

    public sealed class CompletionReservation : IDisposable
    {
        private readonly GameLoop _owner;
        private WorkPermit? _permit;

        internal CompletionReservation(GameLoop owner, WorkPermit permit)
        {
            _owner = owner;
            _permit = permit;
        }

        /// <summary>
        /// Throws once the reservation is disposed, so InvokeCleanupAsync cannot run work under a
        /// released permit.
        /// </summary>
        internal WorkPermit Permit => _permit ?? throw new ObjectDisposedException(nameof(CompletionReservation));

        public void Dispose()
        {
            // The exchange lets only the first of any concurrent Dispose calls release the permit.
            var permit = Interlocked.Exchange(ref _permit, null);
            if (permit is not null) _owner.Release(permit);
        }
    }

    /// <summary>
    /// Bypasses TryAdmit, so cleanup still runs during Quiescing and Draining as long as the
    /// reservation's permit is open. Each call adds a reference that CompleteCleanup releases,
    /// keeping the permit open until both the work and the reservation have let go.
    /// </summary>
    public Task InvokeCleanupAsync(CompletionReservation reservation, Func<Task> work)
    {
        var permit = reservation.Permit;
        var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        lock (_lifecycle)
        {
            if (!ReferenceEquals(permit.Owner, this) || !permit.IsOpen || _phase == GameLoopPhase.Stopped) throw new InvalidOperationException("Connection cleanup has no live completion reservation.");
            permit.RefCount++;
        }
        EnqueueAdmitted(o =>
        {
            _ = CompleteCleanup(work, done, permit);
        }, null, permit);
        return done.Task;
    }

    /// <summary>
    /// Starts work on the loop under a new ordinary permit, nested when one is current. The permit
    /// inherits the current work's Ownership, and the work runs synchronously up to its first
    /// incomplete await.
    /// </summary>
    public Task<T> TrackAsync<T>(string name, Func<Task<T>> work)
    {
        if (!IsOnLoop) throw new InvalidOperationException("Tracked game work must start on the loop.");
        if (Phase != GameLoopPhase.Accepting && _currentPermit.Value is not { IsOpen: true }) return Task.FromCanceled<T>(new CancellationToken(true));
        if (!TryAdmit(name, false, out var permit)) return Task.FromCanceled<T>(new CancellationToken(true));
        permit!.Ownership = CurrentWork?.Ownership;
        return StartTracked(work, permit);
    }

    public Task TrackAsync(string name, Func<Task> work)
        => TrackAsync(name, async () => { await work(); return true; });

    /// <summary>
    /// A refused admission is recorded as a cleanup failure, so the drain reports failure.
    /// Exceptions from the work are logged and never reach the caller.
    /// </summary>
    public void TrackDetached(string name, Func<Task> work)
    {
        if (!IsOnLoop) throw new InvalidOperationException("Detached game work must start on the loop.");
        if (!TryAdmit(name, false, out var permit))
        {
            ReportCleanupFailure($"detached work admission refused: {name}");
            _log.LogError("Detached game loop work {Name} was refused admission", name);
            return;
        }
        _ = StartTracked(async () =>
        {
            try { await work(); }
            catch (Exception ex) { _log.LogError(ex, "Detached game loop work {Name} failed", name); }
            return true;
        }, permit!);
    }

    /// <summary>
    /// The permit's context and AsyncLocal value are installed before FinishTracked starts, so
    /// awaits inside the work capture them and return under this permit. Both are restored even if
    /// the synchronous part throws.
    /// </summary>
    private Task<T> StartTracked<T>(Func<Task<T>> work, WorkPermit permit)
    {
        var ambient = SynchronizationContext.Current;
        var parent = _currentPermit.Value;
        SynchronizationContext.SetSynchronizationContext(permit.Context);
        _currentPermit.Value = permit;
        try
        {
            return FinishTracked(work, permit);
        }
        finally
        {
            _currentPermit.Value = parent;
            SynchronizationContext.SetSynchronizationContext(ambient);
        }
    }

    /// <summary>
    /// The permit is released only once the awaited work has completed or faulted.
    /// </summary>
    private async Task<T> FinishTracked<T>(Func<Task<T>> work, WorkPermit permit)
    {
        try
        {
            return await work();
        }
        finally { Release(permit); }
    }

    private async Task Complete<T>(Func<Task<T>> work, TaskCompletionSource<T> done, WorkPermit permit)
    {
        // The outcome goes to the caller's task before Release, so the result is already set when
        // the permit closes.
        try { done.TrySetResult(await work()); } catch (Exception ex) { done.TrySetException(ex); } finally { Release(permit); }
    }

    private async Task CompleteCleanup(Func<Task> work, TaskCompletionSource done, WorkPermit permit)
    {
        try { await work(); done.TrySetResult(); } catch (Exception ex) { done.TrySetException(ex); } finally { Release(permit); }
    }

    private async Task RunGuarded(Func<Task> work, WorkPermit permit)
    {
        // Failures are logged and swallowed; Release still runs.
        try { await work(); } catch (Exception ex) { _log.LogError(ex, "Game loop work failed"); } finally { Release(permit); }
    }

    /// <summary>
    /// Closes the permit and keeps closing ancestors while each reaches zero references. It then
    /// checks whether a drain can finish, since this may have been the last outstanding permit.
    /// </summary>
    private void Release(WorkPermit permit)
    {
        lock (_lifecycle)
        {
            for (var scope = permit; scope is not null && Close(scope); scope = scope.Parent) { }
            TryFinishDrain();
        }
    }

    private bool Close(WorkPermit permit)
    {
        // Releasing a closed permit, or driving RefCount below zero, throws.
        if (!permit.IsOpen || --permit.RefCount < 0) throw new InvalidOperationException("Game loop completion released twice.");
        // Returns true only when this release dropped the last reference, which tells Release to
        // continue to the parent.
        if (permit.RefCount != 0) return false;
        permit.IsOpen = false;
        _outstanding.Remove(permit.Id);
        if (permit.Cleanup) _cleanupWork--;
        else if (permit.OrdinarySlot) _ordinaryWork--;
        _metrics?.RecordLoopLifecycle((int)_phase, _outstanding.Count, _rejected, _drainFailed);
        return true;
    }

    /// <summary>
    /// Finishes only from Draining, with no outstanding permits and an empty queue; queued orphan
    /// continuations also hold it back. Completing the queue makes Run's loop exit once the queue
    /// is empty.
    /// </summary>
    private void TryFinishDrain()
    {
        if (_phase == GameLoopPhase.Draining && _outstanding.Count == 0 && _queue.Count == 0)
        {
            _phase = GameLoopPhase.Stopped;
            // The worker owns any further queue reads/writes. Completion markers
            // (rather than a timed poll) let StopAsync wait for the real stop.
            _queue.CompleteAdding();
            _workAvailable.Set();
            _metrics?.RecordLoopLifecycle((int)_phase, 0, _rejected, _drainFailed);
        }
    }

    /// <summary>
    /// Allowed once, only while Accepting and not disposed. The clock starts before the thread, so
    /// Now is already running when the first round begins.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken)
    {
        lock (_lifecycle)
        {
            ObjectDisposedException.ThrowIf(_disposeRequested, this);
            if (_phase != GameLoopPhase.Accepting) throw new InvalidOperationException("The game loop has stopped.");
            if (_started) throw new InvalidOperationException("The game loop has already started.");
            _clock.Start();
            _thread.Start();
            _started = true;
        }
        return Task.CompletedTask;
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        lock (_lifecycle)
        {
            // Enters Draining and tries to finish immediately, in case nothing is outstanding.
            if (_phase is GameLoopPhase.Accepting or GameLoopPhase.Quiescing)
            {
                _phase = GameLoopPhase.Draining;
                _workAvailable.Set();
                TryFinishDrain();
                _metrics?.RecordLoopLifecycle((int)_phase, _outstanding.Count, _rejected, _drainFailed);
            }
            // A loop that never started has no worker to run admitted work, so it is forced to
            // Stopped and marked failed.
            if (!_started && _outstanding.Count > 0 && _phase != GameLoopPhase.Stopped)
            {
                _drainFailed = true;
                _failedObligations.Add("unstarted loop stopped with admitted work");
                _phase = GameLoopPhase.Stopped;
                _queue.CompleteAdding();
                _metrics?.RecordLoopLifecycle((int)_phase, _outstanding.Count, _rejected, true);
            }
        }
        if (!_started)
        {
            if (DrainStatus.Outstanding > 0) _log.LogError("Unstarted game loop stopped with {Count} admitted operations; drain failed", DrainStatus.Outstanding);
            return;
        }
        // On the loop thread it returns without waiting, because the loop cannot wait for its own
        // exit.
        if (IsOnLoop) return;
        // Waits up to 5 s for the worker to exit. On timeout, or when the caller cancels, the
        // drain is marked failed and the outstanding debt is logged; the permits themselves are
        // left as they are.
        try { await _workerExited.Task.WaitAsync(TimeSpan.FromSeconds(5), cancellationToken); }
        catch (Exception ex) when (ex is TimeoutException || ex is OperationCanceledException && cancellationToken.IsCancellationRequested)
        {
            lock (_lifecycle)
            {
                _drainFailed = true;
                _metrics?.RecordLoopLifecycle((int)_phase, _outstanding.Count, _rejected, true);
            }
            var status = DrainStatus;
            _log.LogError("Game loop drain incomplete: phase={Phase}, outstanding={Outstanding}, queued={Queued}, debt={Debt}", status.Phase, status.Outstanding, status.Queued, string.Join(", ", status.Debt.Select(d => $"{d.Id}:{d.Name}:{d.Age.TotalMilliseconds:F0}ms")));
        }
    }

    /// <summary>
    /// Worker body. Each iteration runs a round when the tick deadline has passed, then executes at
    /// most one queued item, or waits until the next deadline or a wake-up signal.
    /// </summary>
    private void Run()
    {
        try
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            ServerMetrics.LoopOwner = _metrics;
            using var waiter = new HighResolutionWaiter(_workAvailable);
            var nextTick = TickInterval;
            // Stopwatch ticks spent on queued items since the last round. They are added to the
            // round's own time for the tick metric, then reset.
            long workingTicks = 0;
            var queuedThisWait = 0;
            // Ends after CompleteAdding once the queue has been emptied.
            while (!_queue.IsCompleted)
            {
                var now = _clock.Elapsed;
                if (now >= nextTick)
                {
                    // Ready timers form part of the work admitted to this round.
                    var timerStarted = Stopwatch.GetTimestamp();
                    var timerRuns = 0;
                    // Stops at 64 timers, at TimerBudgetMs, at the first timer not yet due, or
                    // when admission is refused; remaining due timers wait for the next round.
                    // Only a timer that was admitted is dequeued.
                    while (Phase == GameLoopPhase.Accepting && timerRuns < 64 && Stopwatch.GetElapsedTime(timerStarted).TotalMilliseconds < TimerBudgetMs && _timers.TryPeek(out var timer, out var due) && due <= now && TryAdmit("timer", false, out var permit))
                    {
                        _timers.Dequeue();
                        var runStarted = Stopwatch.GetTimestamp();
                        // How late the timer started relative to its due time on the loop clock.
                        var ageMs = (Now - due).TotalMilliseconds;
                        // Legacy timer bodies have not yet been converted into runtime
                        // intents. They retain the historical loop anchor internally,
                        // but every behavioral Map/global acquisition now goes through
                        // an awaited realm reservation (here or at their public role
                        // method). A body that later enters avatar/combat/session work
                        // must declare that authority instead of widening this shim.
                        var previousContext = SynchronizationContext.Current;
                        var previousPermit = _currentPermit.Value;
                        SynchronizationContext.SetSynchronizationContext(permit!.Context);
                        _currentPermit.Value = permit;
                        WorkSerial++;
                        try { _ = RunGuarded(timer, permit); }
                        finally
                        {
                            _currentPermit.Value = previousPermit;
                            SynchronizationContext.SetSynchronizationContext(previousContext);
                        }
                        _metrics?.RecordTimer(ageMs, Stopwatch.GetElapsedTime(runStarted).TotalMilliseconds);
                        timerRuns++;
                    }
                    // Once the phase leaves Accepting, timers not yet run are discarded.
                    if (Phase != GameLoopPhase.Accepting) _timers.Clear();
                    // The delta is measured from the previous round; for the first round it is
                    // measured from zero.
                    var time = new GameTime(now, now - _lastTick);
                    _lastTick = now;
                    if (Owners?.Reservations.Pulse() == true) LogRealmPriorityStoodAside(_log, ReservationCoordinator.StallGrace.TotalSeconds, Owners.LongHeld(TimeSpan.Zero));
                    var tickerStarted = Stopwatch.GetTimestamp();
                    ++TickSerial;
                    // Tickers are skipped entirely outside Accepting.
                    var tickers = Phase == GameLoopPhase.Accepting ? _tickersSnapshot : [];
                    foreach (var ticker in tickers)
                    {
                        // A refused admission skips the remaining tickers for this round.
                        if (!TryAdmit($"ticker {ticker.GetType().Name}", false, out var tickPermit)) break;
                        var t = Stopwatch.GetTimestamp();
                        var previousContext = SynchronizationContext.Current;
                        var previousPermit = _currentPermit.Value;
                        SynchronizationContext.SetSynchronizationContext(tickPermit!.Context);
                        _currentPermit.Value = tickPermit;
                        WorkSerial++;
                        // Tick runs synchronously and its permit is released right after it
                        // returns. Continuations it posts later find a closed permit and take the
                        // orphan path.
                        try { TickOwned(ticker, time); }
                        catch (Exception ex) { _log.LogError(ex, "Ticker {Ticker} failed", ticker.GetType().Name); }
                        finally
                        {
                            _currentPermit.Value = previousPermit;
                            SynchronizationContext.SetSynchronizationContext(previousContext);
                            Release(tickPermit);
                        }
                        _metrics?.RecordTicker(ticker.GetType().Name, Stopwatch.GetElapsedTime(t).TotalMilliseconds);
                    }
                    try { ReportStuckWork(now); }
                    catch (Exception ex) { LogStuckReportFailed(_log, ex); }
                    var finished = Stopwatch.GetTimestamp();
                    _metrics?.RecordTick((workingTicks + finished - timerStarted) * 1000.0 / Stopwatch.Frequency, time.Delta.TotalMilliseconds, Stopwatch.GetElapsedTime(tickerStarted, finished).TotalMilliseconds, finished - timerStarted, queuedThisWait, _queue.Count);
                    if (_metrics is not null && _queue.Count > BurstQueueLength) RecordBurst();
                    queuedThisWait = 0;
                    workingTicks = 0;
                    nextTick += TickInterval;
                    // Skips whole missed intervals instead of running rounds back to back.
                    // Example: the deadline was 1.00 s and the round ended at 1.23 s; +50 ms gives
                    // 1.05 s, then (1.23 − 1.05) / 0.05 truncates to 3, plus 1 adds 200 ms, giving
                    // 1.25 s.
                    if (nextTick <= _clock.Elapsed) nextTick += TimeSpan.FromTicks(((_clock.Elapsed - nextTick).Ticks / TickInterval.Ticks + 1) * TickInterval.Ticks);
                }
                // Only one item runs per iteration, so the tick deadline is checked between items.
                if (_queue.TryTake(out var queued))
                {
                    var started = Stopwatch.GetTimestamp();
                    Execute(queued);
                    // Executing this item may have emptied both the queue and the outstanding set.
                    lock (_lifecycle) TryFinishDrain();
                    var finished = Stopwatch.GetTimestamp();
                    workingTicks += finished - started;
                    queuedThisWait++;
                    _metrics?.RecordQueueItem(queued.EnqueuedAt, started, finished);
                    if (_metrics is not null && Stopwatch.GetElapsedTime(started, finished).TotalMilliseconds >= SlowItemMs)
                        _metrics.RecordSlowItem(Describe(queued.Callback, queued.State), Stopwatch.GetElapsedTime(started, finished).TotalMilliseconds);
                }
                else if (!_queue.IsCompleted)
                {
                    waiter.Wait(nextTick - _clock.Elapsed);
                }
            }
        }
        finally
        {
            // When Dispose ran while the worker was alive, the worker disposes the queue here.
            // Exit is signalled under the lock so Dispose sees a consistent state.
            ServerMetrics.LoopOwner = null;
            lock (_lifecycle)
            {
                if (_disposeRequested) DisposeQueue();
                _workerExited.TrySetResult();
            }
        }
    }

    /// <summary>
    /// Records at most once every 5 s. It groups the queued items by description and reports the
    /// five largest groups with their counts.
    /// </summary>
    private void RecordBurst()
    {
        // Group the whole backlog, not only headlines that arrived after it.
        // A bottleneck may have been queued thousands of items earlier.
        var now = Stopwatch.GetTimestamp();
        if (_lastBurst != 0 && Stopwatch.GetElapsedTime(_lastBurst, now).TotalSeconds < 5) return;
        _lastBurst = now;
        foreach (var group in _queue.ToArray().GroupBy(i => Describe(i.Callback, i.State)).OrderByDescending(g => g.Count()).Take(5))
            _metrics!.RecordSlowItem($"queue burst: {group.Key}", group.Count());
    }

    /// <summary>
    /// Builds a label from the state, or else the callback's target. A delegate gives its method
    /// name, unless it wraps an async state machine, in which case the state machine type names the
    /// awaited method. Other objects give the first delegate field not declared in GameLoop, so
    /// this class's wrapper lambdas are skipped.
    /// </summary>
    private static string Describe(SendOrPostCallback callback, object? state)
    {
        var method = state ?? callback.Target;
        if (method is null) return callback.Method.DeclaringType?.Name + "." + callback.Method.Name;
        if (method is Delegate inner)
        {
            if (!IsStateMachine(inner.Target?.GetType()))
                return (inner.Method.DeclaringType?.FullName?.Split('.').Last() ?? "?") + "." + inner.Method.Name;
            method = inner.Target!;
        }
        var type = method.GetType();
        if (IsStateMachine(type)) return type.GetGenericArguments().Last().FullName?.Split('.').Last() ?? type.Name;
        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            if (field.GetValue(method) is Delegate del && del.Method.DeclaringType != typeof(GameLoop))
                return (del.Method.DeclaringType?.FullName?.Split('.').Last() ?? "?") + "." + del.Method.Name;
        return type.FullName?.Split('.').Last() ?? type.Name;
    }
    /// <summary>
    /// Async state machine boxes are recognised by a generic type whose name starts with
    /// AsyncStateMachineBox.
    /// </summary>
    private static bool IsStateMachine(Type? type) => type is { IsGenericType: true } && type.Name.StartsWith("AsyncStateMachineBox");

    /// <summary>
    /// WorkSerial counts queued items, timers and tickers run; TickSerial counts rounds.
    /// </summary>
    public long WorkSerial { get; private set; }
    public long TickSerial { get; private set; }

    [LoggerMessage(Level = LogLevel.Error, Message = "Stuck game loop work report failed")]
    private static partial void LogStuckReportFailed(ILogger logger, Exception exception);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Game loop work stuck: {Count} item(s) older than {Age:0.#} s, oldest {Id}:{Name}:{Ms:F0}ms under {Scope}; by name {Names}; reservations held as long: {Held}")]
    private static partial void LogStuckWork(ILogger logger, int count, double age, long id, string name, double ms, string scope, string names, string held);

    private void ReportStuckWork(TimeSpan now)
    {
        if (now < _nextStuckScan) return;
        // With the default 30 s age, the scan repeats every 5 s; with a 2 s age it repeats every 2
        // s.
        _nextStuckScan = now + (StuckWorkAge < TimeSpan.FromSeconds(5) ? StuckWorkAge : TimeSpan.FromSeconds(5));
        List<WorkPermit> stuck;
        lock (_lifecycle)
        {
            // Candidates are collected under the lock, then flagged and logged outside it.
            stuck = [.. _outstanding.Values.Where(p => !p.LongLived && !p.StuckReported && Stopwatch.GetElapsedTime(p.StartedAt) >= StuckWorkAge)];
        }
        if (stuck.Count == 0) return;
        foreach (var permit in stuck) permit.StuckReported = true;
        var oldest = stuck.MinBy(p => p.StartedAt)!;
        LogStuckWork(_log, stuck.Count, StuckWorkAge.TotalSeconds, oldest.Id, oldest.Name, Stopwatch.GetElapsedTime(oldest.StartedAt).TotalMilliseconds, oldest.Ownership?.Origin ?? "no scope", string.Join(", ", stuck.GroupBy(p => p.Name).OrderByDescending(g => g.Count()).Take(6).Select(g => $"{g.Key} x{g.Count()}")), Owners?.LongHeld(StuckWorkAge) ?? "none");
    }

    private void Execute((SendOrPostCallback Callback, object? State, long EnqueuedAt, WorkPermit Permit) item)
    {
        WorkSerial++;
        var ambient = SynchronizationContext.Current;
        var parent = _currentPermit.Value;
        SynchronizationContext.SetSynchronizationContext(item.Permit.Context);
        _currentPermit.Value = item.Permit;
        // The callback runs under the item's permit context and AsyncLocal, so awaits inside it
        // stay billed to that permit.
        try { item.Callback(item.State); }
        catch (Exception ex)
        {
            _log.LogError(ex, "Game loop callback failed");
            // A synchronous throw releases the permit if it is still open.
            if (item.Permit.IsOpen) Release(item.Permit);
        }
        finally
        {
            Interlocked.Decrement(ref item.Permit.PendingCallbacks);
            _currentPermit.Value = parent;
            SynchronizationContext.SetSynchronizationContext(ambient);
        }
    }

    /// <summary>
    /// Does nothing once the queue is disposed. Otherwise it drains like StopAsync, and disposes
    /// the queue directly only if the worker never started or has exited; a live worker disposes it
    /// on its way out.
    /// </summary>
    public void Dispose()
    {
        lock (_lifecycle)
        {
            if (_queueDisposed) return;
            _disposeRequested = true;
            // The worker is exclusively responsible for the concurrent queue
            // while it is alive. Dispose merely records a request to drain it;
            // a stopped or never-started loop may be disposed directly.
            var phase = _phase;
            if (phase is GameLoopPhase.Accepting or GameLoopPhase.Quiescing)
            {
                _phase = GameLoopPhase.Draining;
                _workAvailable.Set();
                TryFinishDrain();
            }
            if (!_started && _outstanding.Count > 0 && _phase != GameLoopPhase.Stopped)
            {
                _drainFailed = true;
                _failedObligations.Add("unstarted loop disposed with admitted work");
                _phase = GameLoopPhase.Stopped;
                _queue.CompleteAdding();
                _metrics?.RecordLoopLifecycle((int)_phase, _outstanding.Count, _rejected, true);
                _log.LogError("Unstarted game loop disposed with {Count} admitted operations; drain failed", _outstanding.Count);
            }
            if (!_started || _workerExited.Task.IsCompleted) DisposeQueue();
        }
    }

    private void DisposeQueue()
    {
        if (_queueDisposed) return;
        _queue.Dispose();
        _workAvailable.Dispose();
        _queueDisposed = true;
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Realm priority stood aside: nothing was released for {Grace} s while a realm request waited. Holders: {Held}")]
    private static partial void LogRealmPriorityStoodAside(ILogger logger, double grace, string held);

    /// <summary>
    /// Legacy work runs under a realm reservation from Owners, runtime work through
    /// RunRuntimeAsync; without Owners, both run the work directly. CallerMemberName supplies the
    /// origin label.
    /// </summary>
    public void PostLegacy(Func<Task> work, [System.Runtime.CompilerServices.CallerMemberName] string origin = "legacy") => Post(() => RunLegacyAsync(origin, work));
    public void ScheduleLegacy(TimeSpan delay, Func<Task> work, [System.Runtime.CompilerServices.CallerMemberName] string origin = "legacy") => Schedule(delay, () => RunLegacyAsync(origin, work));
    public void TrackLegacyDetached(string name, Func<Task> work) => TrackDetached(name, () => RunLegacyAsync(name, work));
    public void ScheduleRuntime(TimeSpan delay, Func<Task> work, [CallerMemberName] string origin = "runtime") => Schedule(delay, () => RunRuntimeIntentAsync(origin, work));
    public void PostRuntime(Func<Task> work, [CallerMemberName] string origin = "runtime") => Post(() => RunRuntimeIntentAsync(origin, work));
    public void TrackRuntimeDetached(string name, Func<Task> work) => TrackDetached(name, () => RunRuntimeIntentAsync(name, work));
    private Task RunRuntimeIntentAsync(string origin, Func<Task> work) => Owners?.RunRuntimeAsync($"runtime/{origin}", work) ?? work();

    private Task RunLegacyAsync(string origin, Func<Task> work) =>
        Owners?.RunAsync($"timer/{origin}", [ReservationKey.Realm], work) ?? work();

    /// <summary>
    /// Runs role work only while it still belongs to this exact character. A character may
    /// log out and another may reuse its id before a loop-queued timer or ticker executes.
    /// </summary>
    public void PostOwned(GameSession session, Func<Task> work, [System.Runtime.CompilerServices.CallerMemberName] string origin = "role timer", Action? discarded = null) =>
        PostOwned(session, [], work, origin, discarded);

    /// <summary>
    /// Captures role, attachment and owner when called. Owns requires the same role id, the same
    /// owner and attachment, a lease that is not cancelled, and an owner still Loading or Attached.
    /// It is checked before and again after the role reservation is acquired, because ownership can
    /// change while waiting. Each failed check calls discarded.
    /// </summary>
    public void PostOwned(GameSession session, ReservationKey[] additionalKeys, Func<Task> work, [System.Runtime.CompilerServices.CallerMemberName] string origin = "role timer", Action? discarded = null)
    {
        var role = session.Role;
        var lease = session.Attachment;
        var owner = session.Owner;
        bool Owns()
        {
            return session.Role?.Id == role?.Id && ReferenceEquals(session.Owner, owner) && ReferenceEquals(session.Attachment, lease) && lease?.Cancelled != true &&
                (owner is null ? lease is null : lease is not null && ReferenceEquals(owner.Attachment, lease) && owner.State is RoleOwnerState.Loading or RoleOwnerState.Attached);
        }
        Post(async () =>
        {
            if (!Owns()) { discarded?.Invoke(); return; }
            var registry = Owners;
            if (registry is null || role is null) { await work(); return; }
            // The keys are the additional keys plus this role's WholeRole key, with duplicates
            // removed.
            using var scope = await registry.EnterAsync($"timer/{origin}", [.. additionalKeys.Append(ReservationKey.Role(role.Id, "WholeRole")).Distinct()]);
            if (Owns()) { if (owner is not null) scope.Context.Pin(owner); await work(); } else discarded?.Invoke();
        });
    }

    /// <summary>
    /// Tickers run directly when no registry exists or for the listed types. Every other ticker
    /// runs inside a runtime scope and is waited on synchronously on the loop thread.
    /// </summary>
    private void TickOwned(IGameTicker ticker, GameTime time)
    {
        var registry = Owners;
        // Account-scoped services cannot claim an arbitrary narrow world avatar.
        if (registry is null || ticker is Deadlines) { ticker.Tick(time); return; }
        // These tickers bind their permit as the ambient owner before any work.
        if (ticker is FestivalService or MvpService or TrainingService or PronteraDefenseService or TimedEventService or TimedBattleService or TerritoryWarsService or TerritoryEscortService) { ticker.Tick(time); return; }
        registry.RunRuntimeAsync($"ticker/{ticker.GetType().Name}", () => { ticker.Tick(time); return Task.CompletedTask; }).GetAwaiter().GetResult();
    }

}
