using System.Collections.Immutable;
using System.Data.Common;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Single SQLite writer.  Submission-order execution preserves the domain's existing
/// ordering while allowing grouped transactions and durability-aware lanes.</summary>
public sealed class DbWriter : IDisposable
{
    /// <summary>
    /// Byte caps compare against each plan's declared Bytes, so a single plan larger than 4 MiB is
    /// always refused, even by an empty lane.
    /// </summary>
    public const int MaxDurableJobs = 1024, MaxDurableBytes = 4 * 1024 * 1024, MaxLazyBytes = MaxDurableBytes;
    private const int MaxLazyJobs = 1024;
    private readonly object _gate = new();
    private readonly Queue<Job> _durable = new(), _lazy = new();
    // Not a protocol or persistence deadline: this only keeps the opt-in diagnostic lane from
    // being starved outright under sustained login bursts.
    internal TimeSpan LazyMaxWait { get; set; } = TimeSpan.FromSeconds(2);
    private readonly TaskCompletionSource _exited = new(TaskCreationOptions.RunContinuationsAsynchronously);
    public CacheGenerations Caches { get; init; } = new();
    internal TimeSpan MaxGroupExecution { get; set; } = TimeSpan.FromMilliseconds(25);
    private readonly Thread _thread;
    private readonly string _connectionString;
    private readonly ServerMetrics? _serverMetrics;
    private readonly DbAccessMetrics _metrics;
    private readonly ILogger _log;
    private readonly TimeSpan _stopTimeout;
    private Job? _active;
    private int _durableJobs, _durableBytes, _lazyJobs, _lazyBytes;
    private bool _stopping, _lastWasOverdueLazy;
    private Exception? _terminalError;
    [ThreadStatic]
    private static List<WrittenCache>? _afterJob;
    [ThreadStatic]
    private static DbWriter? _onThread;
    internal const int MaxGroupJobs = 64;

    /// <summary>
    /// Per-job state for one group; Executed marks a released savepoint, and only executed entries
    /// count toward the commit.
    /// </summary>
    private sealed class Pending(Job job)
    {
        public readonly Job Job = job;
        public object? Result;
        public Exception? Error;
        public bool ReplayValidated;
        public bool Executed;
        public List<WrittenCache>? AfterJob;
    }

    public DbWriter(string connectionString, DbAccessMetrics metrics,
        ServerMetrics? serverMetrics = null, ILogger? log = null, TimeSpan? stopTimeout = null)
    {
        _connectionString = connectionString;
        _serverMetrics = serverMetrics;
        _metrics = metrics;
        _log = log ?? NullLogger.Instance;
        _stopTimeout = stopTimeout ?? TimeSpan.FromSeconds(5);
        _thread = new(Run) { IsBackground = true, Name = "ro3-db-writer" };
        // Suppressing flow keeps the caller's ambient context (async locals, activity) from
        // leaking into the long-lived writer thread.
        using var suppress = ExecutionContext.SuppressFlow();
        _thread.Start();
    }

    public Task WorkerExited => _exited.Task;

    internal Action<string>? BeforeCommitForTest { get; set; }
    internal Action<string>? AfterCommitForTest { get; set; }
    // Post-commit hook with the role set the commit just wrote (the snapshot consumer):
    // owner workers may demand a rebase before their NEXT plan.  Runs on the writer thread,
    // before the plan's own AfterCommit, only for role_* writes; a failure is logged and counted.
    internal Action<IReadOnlyList<RoleRevisionKey>>? RoleWritesCommitted { get; set; }
    internal bool StopRequested { get { lock (_gate) return _stopping; } }

    /// <summary>Enqueue one plan; the task completes by this owner only.</summary>
    public Task<T> ExecuteAsync<T>(DbPlan plan, bool lazy = false) => Cast<T>(Enqueue(plan, lazy));

    private Task<object?> Enqueue(DbPlan plan, bool lazy)
    {
        // A negative size would lower the lane's byte counters and let later plans past the caps.
        if (plan.Bytes < 0) throw new ArgumentOutOfRangeException(nameof(plan));
        var done = new TaskCompletionSource<object?>(TaskCreationOptions.RunContinuationsAsynchronously);
        lock (_gate)
        {
            if (_stopping)
            {
                _metrics.WriterRefused();
                return Task.FromException<object?>(_terminalError is not null
                    ? new InvalidOperationException("Database writer failed and cannot admit more work.", _terminalError)
                    : new ObjectDisposedException(nameof(DbWriter)));
            }
            // The sum is widened to long so a large declared size cannot overflow int and slip
            // under the byte cap.
            bool full = lazy
                ? _lazyJobs >= MaxLazyJobs || (long)_lazyBytes + plan.Bytes > MaxLazyBytes
                : _durableJobs >= MaxDurableJobs || (long)_durableBytes + plan.Bytes > MaxDurableBytes;
            if (full)
            {
                _metrics.WriterRefused();
                return Task.FromException<object?>(new DbQueueFullException("Database writer admission closed or full."));
            }
            if (lazy)
            {
                _lazyJobs++;
                _lazyBytes += plan.Bytes;
                // Counters rise at admission and fall only in Finish, so a job counts against its
                // lane from enqueue until its task is about to complete.
                _lazy.Enqueue(new(plan, true, done, Stopwatch.GetTimestamp()));
            }
            else
            {
                _durableJobs++;
                _durableBytes += plan.Bytes;
                _durable.Enqueue(new(plan, false, done, Stopwatch.GetTimestamp()));
            }
            _metrics.WriterAdmitted(lazy, plan.Bytes);
            Monitor.Pulse(_gate);
        }
        return done.Task;
    }

    private static async Task<T> Cast<T>(Task<object?> task) => (T)(await task.ConfigureAwait(false))!;

    /// <summary>Names a cache to bump once the ambient plan actually commits (§2.3).</summary>
    internal static void AfterJob(WrittenCache cache)
    {
        (_afterJob ??= []).Add(cache);
    }

    /// <summary>How an in-form writer surfaces an anomaly it cannot roll back (§7.8):
    /// the writer binds this to its standing, drains the rows, and re-admits; only a
    /// commit failure carries the anomaly back.  Unbound outside the daemon.</summary>
    internal Action<EconomyIssue>? StandingIssue { get; init; }

    /// <summary>Ambient form: an anomaly inside an in-form writer, or anywhere on the
    /// writer thread.  A silent drop here is the original defect; name it to the one
    /// bound standing so the next transaction drains it (§7.8).</summary>
    internal static void ReportStandingIssue(EconomyIssue issue) => _onThread?.StandingIssue?.Invoke(issue);

    /// <summary>One synchronous, no-retry wait for an accepted legacy request.  Callers choose
    /// the exact `onLoop` value even though production code runs off the NetCoreServer loop.</summary>
    public T ExecuteLegacySync<T>(DbPlan plan, bool onLoop)
    {
        long start = Stopwatch.GetTimestamp();
        try
        {
            var enqueued = Enqueue(plan, false);
            // Blocks the calling thread; calling this on the writer thread would wait on a job
            // that thread can never reach.
            return (T)enqueued.GetAwaiter().GetResult()!;
        }
        finally { _metrics.LegacyWait(start, onLoop, true, plan.Label); }
    }

    private void Run()
    {
        // Binds the thread-static so ReportStandingIssue on this thread reaches this instance's
        // StandingIssue.
        _onThread = this;
        try
        {
            var builder = new SqliteConnectionStringBuilder(_connectionString);
            // A single physical connection is opened here and reused for every accepted plan and
            // group.  Do not let ADO.NET mint extra handles on first use or after reclaim/respawn.
            builder.Pooling = false;
            using var db = new SqliteConnection(builder.ToString());
            using (_serverMetrics?.MeasureDatabaseOpen()) db.Open();
            SqliteMetrics.Attach(db, _serverMetrics);
            DbWriteGuard.AttachWriter(db, _metrics);
            // Fully durable by default; NORMAL only on an explicit environment opt-in.
            string synchronous = string.Equals(Environment.GetEnvironmentVariable("LANSANIX_DB_SYNCHRONOUS"), "NORMAL",
                StringComparison.OrdinalIgnoreCase) ? "NORMAL" : "FULL";
            // Negative cache_size is in KiB, so -32000 asks for about 32 MB of page cache rather
            // than 32000 pages.
            using (var s = db.CreateCommand()) { s.CommandText = $"PRAGMA synchronous={synchronous}; PRAGMA cache_size=-32000; PRAGMA temp_store=MEMORY;"; s.ExecuteNonQuery(); }
            _metrics.WriterThread(Environment.CurrentManagedThreadId);
            while (true)
            {
                Job job;
                lock (_gate)
                {
                    while (_durable.Count == 0 && _lazy.Count == 0 && !_stopping) Monitor.Wait(_gate);
                    // Reached only when stopping; queued work drains first, so Dispose lets every
                    // admitted plan finish.
                    if (_durable.Count == 0 && _lazy.Count == 0) break;
                    job = NextJob();
                    _active = job;
                }
                RunGroup(db, job);
            }
        }
        catch (Exception failure)
        {
            _metrics.WriterTerminal();
            _log.LogCritical(failure, "Database writer worker failed; queued plans will fail and no write is admitted");
            lock (_gate)
            {
                _stopping = true;
                _terminalError = failure;
                // Jobs already taken into a group are not in these queues; their tasks are
                // completed by Finish, not here.
                foreach (var job in _durable.Concat(_lazy))
                {
                    job.Done.TrySetException(failure);
                    _metrics.WriterFinished(job.Lazy, job.Plan.Bytes, false);
                }
                _durable.Clear();
                _lazy.Clear();
                // Counters reset wholesale because the drained jobs never pass through Finish.
                _durableJobs = _durableBytes = _lazyJobs = _lazyBytes = 0;
            }
        }
        finally { _exited.TrySetResult(); }
    }

    /// <summary>Every plan carries its writes' contract (§5.2) and is admitted in one
    /// savepoint — a raw SQL statement outside a plan cannot appear here.</summary>
    private void RunGroup(SqliteConnection db, Job first)
    {
        var pending = new List<Pending>();
        Exception? groupError = null;
        long groupStart = Stopwatch.GetTimestamp();
        SqliteTransaction? tx = null;
        try
        {
            tx = db.BeginTransaction();
            var next = first;
            while (true)
            {
                var entry = new Pending(next);
                pending.Add(entry);
                _metrics.WriterDequeued(next.EnqueuedAt);
                // A false return means the savepoint could not be restored, so the shared
                // transaction is unusable and nothing more joins it.
                if (!Execute(db, tx, entry, "g" + pending.Count, out groupError)) break;
                lock (_gate)
                {
                    // A group closes at 64 jobs, after 25 ms of execution, or once both lanes are
                    // empty; the check follows each job, so one slow plan can run past the time
                    // limit.
                    if (pending.Count >= MaxGroupJobs || Stopwatch.GetElapsedTime(groupStart) > MaxGroupExecution
                        || (_durable.Count == 0 && _lazy.Count == 0)) break;
                    next = NextJob();
                    _active = next;
                }
            }
            if (groupError is null)
            {
                int executed = pending.Count(p => p.Executed);
                // A group whose every plan failed rolls back instead of committing empty work.
                if (executed == 0) tx.Rollback(); else { tx.Commit(); _metrics.WriterCommitted(executed); }
            }
        }
        catch (Exception failure)
        {
            groupError ??= failure;
            // A failure in BeginTransaction leaves the list empty; adding the first job makes sure
            // its task still completes.
            if (pending.Count == 0) pending.Add(new(first));
        }
        finally { tx?.Dispose(); }
        // Finish runs after the transaction is disposed so post-commit hooks and the read-only
        // resolve never see an open writer transaction.
        foreach (var entry in pending) Finish(db, entry, groupError);
    }

    /// <summary>Run one plan inside its own savepoint.  A recorded operation replays its
    /// outcome without re-executing (§4.3); after a failure the savepoint releases and the
    /// group commits past it, so the conflicting key retries from a fresh base (§4.4.3).
    /// Returns false on a structural failure of the shared transaction.</summary>
    private bool Execute(SqliteConnection db, SqliteTransaction tx, Pending pending, string savepoint, out Exception? groupError)
    {
        groupError = null;
        var plan = pending.Job.Plan;
        long admitted = Stopwatch.GetTimestamp(); bool saved = false;
        try
        {
            DbWriteGuard.Plan(db, plan);
            tx.Save(savepoint);
            saved = true; // from here a rollback must restore the savepoint
            // ReplayValidated is set only after TryReplay returns, so a plan that failed before or
            // during replay is never resolved from receipts in Finish.
            bool replayed = plan.TryReplay(db, tx, out pending.Result);
            pending.ReplayValidated = true;
            if (!replayed)
            {
                // §4.3 replay: an operation whose receipt is already recorded returns that outcome.
                bool recorded = !plan.OwnsOperationReceipt && plan.OperationId is { } key
                    && OperationReceipts.TryRead(db, tx, key, out pending.Result);
                if (!recorded)
                {
                    // Frontiers are read before Execute so the bump compares against the revision
                    // state the plan was based on.
                    IReadOnlyDictionary<OwnerRevisionKey, OwnerRevisionValue> frontiers =
                        RevisionStore.Check(db, tx, plan);
                    pending.Result = plan.Execute(db, tx);
                    RevisionStore.Bump(db, tx, plan, pending.Result, frontiers);
                    if (plan.OperationId is not null && !plan.OwnsOperationReceipt)
                        OperationReceipts.Save(db, tx, plan, pending.Result);
                }
            }
            BeforeCommitForTest?.Invoke(plan.Label);
            tx.Release(savepoint); saved = false;
            pending.Executed = true;
        }
        catch (Exception failure)
        {
            if (failure is OwnerRevisionConflictException) _metrics.RevisionConflict();
            pending.Error = failure;
            // Rollback to the savepoint undoes only this plan; the release lets the group continue
            // and commit the other plans.
            if (saved) try { tx.Rollback(savepoint); tx.Release(savepoint); } catch (Exception rollback) { groupError = rollback; }
        }
        finally
        {
            // AfterJob caches are collected even on failure so Finish can bump them whatever the
            // outcome.
            var written = _afterJob;
            if (written is { Count: > 0 })
            {
                pending.AfterJob = [.. written]; // bumped once the job's transaction commits (§2.3)
                written.Clear();
            }
            _metrics.WriterExecuted(Stopwatch.GetTimestamp() - admitted);
            // Resets the guard's plan label so statements between plans are not attributed to the
            // last one.
            DbWriteGuard.Plan(db, "writer/idle");
        }
        return groupError is null;
    }

    private void Finish(SqliteConnection db, Pending pending, Exception? groupError)
    {
        var job = pending.Job;
        bool committed = false;
        try
        {
            // A structural failure fails every plan in the group, including those that executed
            // cleanly.
            if (pending.Error is null && groupError is not null) pending.Error = groupError;
            if (pending.Error is null)
            {
                if (job.Plan.RoleWrites.Count > 0) InvalidateCommitted(job.Plan);
                try
                {
                    // The failover's post-commit-before-ack fence (f07 §8.7), ahead of the
                    // plan's own AfterCommit.
                    if (job.Plan.OperationId is not null) AfterCommitForTest?.Invoke(job.Plan.Label);
                    // committed is set before AfterCommit, and a throw there clears it and fails
                    // the task even though the rows are durable.
                    committed = true;
                    job.Plan.AfterCommit();
                }
                catch (Exception failure) { committed = false; pending.Error = failure; }
            }
            // f07 §8.4, narrowly: a failed result validation may conceal that the first
            // writer's atomic operation committed before the automatic takeover resolved its
            // ownership.  Re-read only the durable key/fingerprint/outcome truth, outside this
            // transaction; never guess success from the exception or from an open writer transaction.
            if (pending.Error is not null && pending.ReplayValidated && !job.Plan.OwnsOperationReceipt &&
                // Typed business/validation outcomes have no other terminal meaning.  I/O, timeout and
                // writer-thread failures remain eligible for this bounded read of committed truth.
                pending.Error is not EconomyOperationConflictException &&
                (job.Plan is not EventEconomyTransactionPlan || pending.Error is not InvalidDataException))
            {
                string? key = job.Plan.OperationId;
                if (key is not null) try
                {
                    // A separate read-only, non-pooled connection reads committed receipts, never
                    // this writer's own uncommitted state.
                    var readBuilder = new SqliteConnectionStringBuilder(_connectionString);
                    readBuilder.Mode = SqliteOpenMode.ReadOnly;
                    readBuilder.Pooling = false;
                    using var readDb = new SqliteConnection(readBuilder.ToString());
                    readDb.Open(); DbWriteGuard.AttachRead(readDb, _metrics, "writer/resolve-operation");
                    if (OperationReceipts.TryRead(readDb, null, key, out var recorded))
                    {
                        pending.Result = recorded; pending.Error = null; committed = true;
                    }
                }
                catch (Exception resolveFailure) { pending.Error = new OwnerOutcomeUnknownException(key, resolveFailure); }
            }
        }
        finally
        {
            // Cache bumps follow the transaction's fate, never its request (§2.3): a failed or
            // failed-commit plan must read back its durable truth, not an unbumped stale entry.
            if (pending.AfterJob is { } written) foreach (var cache in written) Caches.Bump(cache);
            lock (_gate)
            {
                // Clears _active only if it still points at this job; the group loop may already
                // have moved it to a later job.
                if (ReferenceEquals(_active, job)) _active = null;
                if (job.Lazy) { _lazyJobs--; _lazyBytes -= job.Plan.Bytes; }
                else { _durableJobs--; _durableBytes -= job.Plan.Bytes; }
            }
            _metrics.WriterFinished(job.Lazy, job.Plan.Bytes, committed);
        }
        // Tasks complete last, after counters and caches, so a continuation sees the freed
        // capacity and the bumped caches.
        if (pending.Error is null) job.Done.TrySetResult(pending.Result);
        else job.Done.TrySetException(pending.Error);
    }

    // Post-commit snapshot refresh for role_* writes (the transaction wrote these exact rows).
    // A failure here is counted and logged; it never changes the committed plan's outcome.
    private void InvalidateCommitted(DbPlan plan)
    {
        try { RoleWritesCommitted?.Invoke(plan.RoleWrites); }
        catch (Exception failure) { _metrics.PostCommitFailure(); _log.LogCritical(failure, "Snapshot invalidation after the commit of {Label} failed", plan.Label); }
    }

    /// <summary>Durable first, except one admitted diagnostic may be promoted after its maximum
    /// wait while already-admitted durable work remains.  This saturation rule does NOT delay a
    /// lazy item waiting for drained durable work.</summary>
    private Job NextJob()
    {
        if (_durable.Count == 0)
        {
            _lastWasOverdueLazy = false;
            return _lazy.Dequeue();
        }
        // _lastWasOverdueLazy makes durable and promoted lazy plans alternate, so an overdue lazy
        // backlog cannot starve durable work.
        if (_lazy.Count > 0 && !_lastWasOverdueLazy && Stopwatch.GetElapsedTime(_lazy.Peek().EnqueuedAt) > LazyMaxWait)
        {
            // At most one lazy plan crosses the urgency boundary before durable work resumes.
            _lastWasOverdueLazy = true;
            _metrics.LazyPromoted();
            return _lazy.Dequeue();
        }
        _lastWasOverdueLazy = false;
        return _durable.Dequeue();
    }

    public void Dispose()
    {
        lock (_gate) { _stopping = true; Monitor.PulseAll(_gate); }
        // Disposing from the writer thread skips the wait, since that thread cannot wait for its
        // own exit.
        if (!ReferenceEquals(Thread.CurrentThread, _thread) && !_exited.Task.Wait(_stopTimeout))
        {
            _metrics.WorkerStopTimedOut(true);
            int queuedJobs, queuedBytes, lazyJobs, lazyBytes;
            string labels;
            lock (_gate)
            {
                queuedJobs = _durableJobs; queuedBytes = _durableBytes; lazyJobs = _lazyJobs; lazyBytes = _lazyBytes;
                labels = string.Join(",", (_active is null ? Enumerable.Empty<DbPlan>() : new[] { _active.Plan })
                    .Concat(_durable.Select(x => x.Plan)).Concat(_lazy.Select(x => x.Plan)).Select(x => x.Label.Length > MaxGroupJobs ? x.Label[..MaxGroupJobs] : x.Label).Distinct().Take(8));
            }
            _log.LogError("Database writer shutdown timed out with durableJobs={DurableJobs}, durableBytes={DurableBytes}, lazyJobs={LazyJobs}, lazyBytes={LazyBytes}, labels={Labels}; worker retains its connection until accepted plans finish", queuedJobs, queuedBytes, lazyJobs, lazyBytes, labels);
        }
    }

    private sealed record Job(DbPlan Plan, bool Lazy, TaskCompletionSource<object?> Done, long EnqueuedAt);
}

/// <summary>Typed admission refusal: the reserved durable lanes are full, and no SQLite
/// transaction was admitted.  Callers handle this without changing accepted-job ordering.</summary>
public sealed class DbQueueFullException(string message) : PersistenceException(message);
