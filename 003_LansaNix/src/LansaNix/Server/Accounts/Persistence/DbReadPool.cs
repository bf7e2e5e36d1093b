using System.Diagnostics;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using LansaNix.Server.Diagnostics;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>The read-only SQLite worker: one reader-affinity thread keeps one read-only
/// connection and runs every admitted read plan in its own read transaction, so a plan sees
/// one committed state and never the writer's open transaction.</summary>
public sealed class DbReadPool : IDisposable
{
    /// <summary>
    /// MaxBytes is 4,194,304. It bounds the summed Bytes of queued plans, next to the bound of 1024
    /// queued jobs.
    /// </summary>
    public const int Workers = 1, MaxJobs = 1024, MaxBytes = 4 * 1024 * 1024;
    private readonly object _gate = new();
    private readonly Queue<Job> _jobs = new();
    private readonly string _databasePath;
    private readonly DbAccessMetrics _metrics;
    private readonly ServerMetrics? _serverMetrics;
    private readonly ILogger _log;
    private readonly TimeSpan _stopTimeout;
    private readonly Task[] _exited;
    private int _bytes;
    private bool _stopping;

    public DbReadPool(string databasePath, DbAccessMetrics metrics, ServerMetrics? serverMetrics = null,
        ILogger? log = null, TimeSpan? stopTimeout = null)
    {
        _databasePath = databasePath;
        _metrics = metrics;
        _serverMetrics = serverMetrics;
        _log = log ?? NullLogger.Instance;
        _stopTimeout = stopTimeout ?? TimeSpan.FromSeconds(5);
        _exited = new Task[Workers];
        // Suppressing flow keeps the caller's ExecutionContext, including AsyncLocal values, from
        // being captured by the long-lived worker threads.
        using var suppress = ExecutionContext.SuppressFlow();
        for (int i = 0; i < Workers; i++)
        {
            // Asynchronous continuations keep awaiting code from running on the reader thread.
            var exited = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            _exited[i] = exited.Task;
            new Thread(() => Run(exited)) { IsBackground = true, Name = "ro3-db-reader-" + i }.Start();
        }
    }

    public Task WorkersExited => Task.WhenAll(_exited);

    public async Task<T> ExecuteAsync<T>(DbReadPlan plan) => (T)(await Enqueue(plan).ConfigureAwait(false))!;

    /// <summary>Blocks the caller until a worker has run the plan.</summary>
    public T ExecuteLegacySync<T>(DbReadPlan plan) => (T)Enqueue(plan).GetAwaiter().GetResult()!;

    private Task<object?> Enqueue(DbReadPlan plan)
    {
        // A negative size would shrink the byte counter and admit more than MaxBytes, so it is
        // refused.
        if (plan.Bytes < 0) throw new ArgumentOutOfRangeException(nameof(plan));
        var done = new TaskCompletionSource<object?>(TaskCreationOptions.RunContinuationsAsynchronously);
        lock (_gate)
        {
            if (_stopping)
            {
                _metrics.ReaderRefused();
                return Task.FromException<object?>(new ObjectDisposedException(nameof(DbReadPool)));
            }
            // The sum is taken as long so a large plan size cannot overflow int and slip past the
            // limit.
            if (_jobs.Count >= MaxJobs || (long)_bytes + plan.Bytes > MaxBytes)
            {
                _metrics.ReaderRefused();
                return Task.FromException<object?>(new DbQueueFullException("Database reader admission full."));
            }
            _bytes += plan.Bytes;
            _jobs.Enqueue(new(plan, done));
            _metrics.ReaderAdmitted();
            // Each admitted job wakes one waiting worker.
            Monitor.Pulse(_gate);
        }
        return done.Task;
    }

    private void Run(TaskCompletionSource exited)
    {
        SqliteConnection? db = null;
        try
        {
            while (true)
            {
                Job job;
                lock (_gate)
                {
                    while (_jobs.Count == 0 && !_stopping) Monitor.Wait(_gate);
                    // Queued reads drain before the worker stops.
                    if (_jobs.Count == 0) break;
                    job = _jobs.Dequeue();
                    // Bytes are released at dequeue, so the budget covers waiting plans, not
                    // running ones.
                    _bytes -= job.Plan.Bytes;
                }
                bool success = false;
                try
                {
                    db ??= Open();
                    // Labels the connection with the plan so the authorizer's metrics name the
                    // plan that touched the database.
                    DbWriteGuard.Plan(db, job.Plan.Label);
                    using var tx = db.BeginTransaction(deferred: true);
                    var result = job.Plan.Execute(db, tx);
                    // A read plan never commits. Rolling back ends the read transaction and its
                    // snapshot.
                    tx.Rollback();
                    success = true;
                    _metrics.ReaderFinished(true);
                    job.Done.TrySetResult(result);
                }
                catch (Exception failure)
                {
                    // If the success path throws after the result was counted, the failure is not
                    // counted again.
                    if (!success) _metrics.ReaderFinished(false);
                    // A broken connection is dropped; the next read opens a fresh one.
                    if (failure is SqliteException && db is not null) { db.Dispose(); db = null; }
                    job.Done.TrySetException(failure);
                }
            }
        }
        catch (Exception failure)
        {
            _log.LogCritical(failure, "Database reader worker failed");
        }
        finally
        {
            db?.Dispose();
            // WorkersExited completes even when the worker loop itself failed.
            exited.TrySetResult();
        }
    }

    private SqliteConnection Open()
    {
        using var measurement = _serverMetrics?.MeasureDatabaseOpen();
        // With pooling off, disposing really closes the handle, so a reopened connection after a
        // failure is new.
        var db = new SqliteConnection(new SqliteConnectionStringBuilder
        {
            DataSource = _databasePath,
            Mode = SqliteOpenMode.ReadOnly,
            Pooling = false,
        }.ToString());
        try
        {
            db.Open();
            SqliteMetrics.Attach(db, _serverMetrics);
            using (var query = db.CreateCommand())
            {
                // query_only blocks writes on top of the read-only open mode.
                query.CommandText = "PRAGMA query_only=ON";
                query.ExecuteNonQuery();
            }
            // The authorizer denies any writing statement on this connection.
            DbWriteGuard.AttachRead(db, _metrics, "reader");
            return db;
        }
        catch { db.Dispose(); throw; }
    }

    public void Dispose()
    {
        // PulseAll wakes every waiting worker so each sees _stopping. Queued reads still drain.
        lock (_gate) { _stopping = true; Monitor.PulseAll(_gate); }
        // On timeout the worker keeps running in the background; Dispose only records it and logs
        // the queue length.
        if (!WorkersExited.Wait(_stopTimeout))
        {
            _metrics.WorkerStopTimedOut(false);
            int queued;
            lock (_gate) queued = _jobs.Count;
            _log.LogError("Database reader shutdown timed out with {Queued} queued reads", queued);
        }
    }

    private sealed record Job(DbReadPlan Plan, TaskCompletionSource<object?> Done);
}
