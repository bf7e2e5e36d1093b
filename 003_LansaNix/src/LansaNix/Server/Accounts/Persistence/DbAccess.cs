using Microsoft.Data.Sqlite;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace LansaNix.Server.Accounts.Persistence;

public sealed class DbAccessMetrics
{
    /// <summary>
    /// These are fields rather than properties so Interlocked can update them by reference.
    /// </summary>
    private sealed class LoopWait
    {
        internal long Count, Ticks, MaxTicks;
    }

    private readonly object _denialGate = new();
    private readonly Queue<object?> _writeDenials = new();
    private readonly Dictionary<(string Authority, string Source, int Thread), long> _writeOrigins = new();
    readonly ConcurrentDictionary<string, LoopWait> _loopWaits = new(StringComparer.Ordinal);
    long _writerAdmitted, _writerCompleted, _writerFailed, _writerRefused, _writerExecutionCount, _writerExecutionTicks, _revisionConflicts,
        _readerAdmitted, _readerCompleted, _readerFailed, _readerRefused, _legacySync, _legacyLoopSync, _legacyBlockedTicks, _legacyLoopBlockedTicks,
        _writerStopTimedOut, _readerStopTimedOut, _legacyWriterSync, _legacyWriterLoopSync, _legacyWriterBlockedTicks, _legacyWriterLoopBlockedTicks,
        _writerAuthorizations, _bootstrapAuthorizations, _backupAuthorizations, _nonWriterWriteAttempts, _writeGuardErrors, _unlistedWriteOrigins;
    int _writerJobs, _writerBytes, _lazyJobs, _lazyBytes, _readerJobs, _writerThreadId;
    long _maxWriterQueueTicks, _lazyPromoted, _postCommitFailures, _writerTerminal, _writerCommits, _writerGroupedJobs;

    /// <summary>
    /// Tracks only the worst wait seen; the loop retries only while this wait still beats the
    /// stored maximum. For example, a job enqueued at 1,000 and dequeued at 4,000 offers 3,000
    /// ticks, which is kept only if no larger value is stored.
    /// </summary>
    internal void WriterDequeued(long enqueuedAt)
    {
        long waited = Stopwatch.GetTimestamp() - enqueuedAt, old;
        do
            old = Interlocked.Read(ref _maxWriterQueueTicks);
        while (waited > old && Interlocked.CompareExchange(ref _maxWriterQueueTicks, waited, old) != old);
    }

    /// <summary>
    /// Must be paired with WriterFinished using the same lazy flag and byte count. Otherwise the
    /// queue-length and byte gauges drift and never return to zero.
    /// </summary>
    internal void WriterAdmitted(bool lazy, int bytes)
    {
        Interlocked.Increment(ref _writerAdmitted);
        if (lazy)
        {
            Interlocked.Increment(ref _lazyJobs);
            Interlocked.Add(ref _lazyBytes, bytes);
        }
        else
        {
            Interlocked.Increment(ref _writerJobs);
            Interlocked.Add(ref _writerBytes, bytes);
        }
    }

    /// <summary>
    /// Reverses WriterAdmitted's gauge changes. A failure still counts as completed, so
    /// writerCompleted includes writerFailed.
    /// </summary>
    internal void WriterFinished(bool lazy, int bytes, bool success)
    {
        Interlocked.Increment(ref _writerCompleted);
        if (!success) Interlocked.Increment(ref _writerFailed);
        if (lazy)
        {
            Interlocked.Decrement(ref _lazyJobs);
            Interlocked.Add(ref _lazyBytes, -bytes);
        }
        else
        {
            Interlocked.Decrement(ref _writerJobs);
            Interlocked.Add(ref _writerBytes, -bytes);
        }
    }

    internal void WriterRefused() => Interlocked.Increment(ref _writerRefused);

    internal void LazyPromoted() => Interlocked.Increment(ref _lazyPromoted);

    internal void WriterCommitted(int jobs)
    {
        Interlocked.Increment(ref _writerCommits);
        Interlocked.Add(ref _writerGroupedJobs, jobs);
    }

    internal void PostCommitFailure() => Interlocked.Increment(ref _postCommitFailures);

    /// <summary>
    /// This is a latch: it only ever stores 1, so repeated calls have no further effect and nothing
    /// here clears it.
    /// </summary>
    internal void WriterTerminal() => Interlocked.Exchange(ref _writerTerminal, 1);

    internal void WriterExecuted(long elapsedTicks)
    {
        Interlocked.Increment(ref _writerExecutionCount);
        Interlocked.Add(ref _writerExecutionTicks, elapsedTicks);
    }

    internal void RevisionConflict() => Interlocked.Increment(ref _revisionConflicts);

    internal void ReaderAdmitted()
    {
        Interlocked.Increment(ref _readerAdmitted);
        Interlocked.Increment(ref _readerJobs);
    }

    /// <summary>
    /// A failed read counts as completed as well. The reader queue gauge drops either way.
    /// </summary>
    internal void ReaderFinished(bool success)
    {
        Interlocked.Increment(ref _readerCompleted);
        if (!success) Interlocked.Increment(ref _readerFailed);
        Interlocked.Decrement(ref _readerJobs);
    }

    internal void ReaderRefused() => Interlocked.Increment(ref _readerRefused);

    internal void WriterThread(int id) => Volatile.Write(ref _writerThreadId, id);

    internal void WriteAuthorized(bool writer, bool bootstrap, string source, int thread)
    {
        if (writer) Interlocked.Increment(ref _writerAuthorizations);
        else if (bootstrap) Interlocked.Increment(ref _bootstrapAuthorizations);
        else Interlocked.Increment(ref _backupAuthorizations);

        // Dictionary is not thread-safe, so every access to the origin map shares this lock with
        // the denial ring and the snapshot copies.
        lock (_denialGate)
        {
            var key = (writer ? "writer" : bootstrap ? "bootstrap" : "backup", source, thread);
            // At most 128 distinct (authority, source, thread) keys are kept. Keys already listed
            // keep counting, and any new key after that only bumps the overflow counter, so memory
            // stays bounded.
            if (_writeOrigins.TryGetValue(key, out var count)) _writeOrigins[key] = count + 1;
            else if (_writeOrigins.Count < 128) _writeOrigins.Add(key, 1);
            else _unlistedWriteOrigins++;
        }
    }

    internal void WriteDenied(string source, int action, string target, int thread)
    {
        // Metrics: non-writer persistence touched the database, regardless of
        // whether migration/backup authority intentionally permitted it.
        Interlocked.Increment(ref _nonWriterWriteAttempts);
        lock (_denialGate)
        {
            // This is a ring of the 8 most recent denials: the oldest is dropped before the ninth
            // is added.
            if (_writeDenials.Count == 8) _writeDenials.Dequeue();
            // Targets are cut to their first 96 characters, so a 200-character target is stored as
            // 96.
            _writeDenials.Enqueue(new { source, action, target = target.Length <= 96 ? target : target[..96], thread });
        }
    }

    internal void WriteGuardError() => Interlocked.Increment(ref _writeGuardErrors);

    /// <summary>
    /// Copies under the lock so the snapshot never enumerates the queue while WriteDenied changes
    /// it.
    /// </summary>
    private object?[] WriteDenials()
    {
        lock (_denialGate)
        {
            int n = 0;
            var result = new object?[_writeDenials.Count];
            foreach (var item in _writeDenials) result[n++] = item;
            return result;
        }
    }

    private object?[] WriteOrigins()
    {
        // Metrics-only snapshot: copy/group under a brief metrics lock and
        // exclude this row from persistence-performance conclusions.
        lock (_denialGate)
            return _writeOrigins.Select(p => (object?)new { authority = p.Key.Authority, source = p.Key.Source, thread = p.Key.Thread, count = p.Value }).ToArray();
    }

    internal void WorkerStopTimedOut(bool writer)
    {
        if (writer) Interlocked.Increment(ref _writerStopTimedOut);
        else Interlocked.Increment(ref _readerStopTimedOut);
    }

    internal void LegacyWait(long started, bool onLoop, bool writer = false, string? label = null)
    {
        long ticks = Stopwatch.GetTimestamp() - started;
        if (onLoop && label is not null)
        {
            // The key is prefixed "W " or "R ", so one label used by both writer and reader waits
            // gives two separate sites. Sites are recorded only for loop waits that carry a label,
            // but every call still feeds the totals below.
            var site = _loopWaits.GetOrAdd((writer ? "W " : "R ") + label, static _ => new LoopWait());
            Interlocked.Increment(ref site.Count);
            Interlocked.Add(ref site.Ticks, ticks);
            long old;
            // Same max-only rule as WriterDequeued, applied per site. A losing CompareExchange
            // rereads and stops once another thread has stored a larger value.
            do
                old = Interlocked.Read(ref site.MaxTicks);
            while (ticks > old && Interlocked.CompareExchange(ref site.MaxTicks, ticks, old) != old);
        }
        Interlocked.Increment(ref _legacySync); Interlocked.Add(ref _legacyBlockedTicks, ticks);
        if (writer) { Interlocked.Increment(ref _legacyWriterSync); Interlocked.Add(ref _legacyWriterBlockedTicks, ticks); if (onLoop) { Interlocked.Increment(ref _legacyWriterLoopSync); Interlocked.Add(ref _legacyWriterLoopBlockedTicks, ticks); } }
        if (onLoop) { Interlocked.Increment(ref _legacyLoopSync); Interlocked.Add(ref _legacyLoopBlockedTicks, ticks); }
    }

    /// <summary>
    /// Each counter is read on its own, so the result is not one consistent moment, and counters
    /// may disagree slightly. Ticks become milliseconds as ticks × 1000 / Stopwatch.Frequency. At a
    /// frequency of 10,000,000, 25,000,000 ticks is 2,500 ms.
    /// </summary>
    public object Snapshot() => new
    {
        writerAdmitted = Interlocked.Read(ref _writerAdmitted),
        writerCompleted = Interlocked.Read(ref _writerCompleted),
        writerFailed = Interlocked.Read(ref _writerFailed),
        writerRefused = Interlocked.Read(ref _writerRefused),
        writerExecutionCount = Interlocked.Read(ref _writerExecutionCount),
        writerExecutionMs = Interlocked.Read(ref _writerExecutionTicks) * 1000.0 / Stopwatch.Frequency,
        revisionConflicts = Interlocked.Read(ref _revisionConflicts),
        writerQueueLength = Volatile.Read(ref _writerJobs),
        writerQueueBytes = Volatile.Read(ref _writerBytes),
        maxWriterQueueWaitMs = Interlocked.Read(ref _maxWriterQueueTicks) * 1000.0 / Stopwatch.Frequency,
        lazyQueueLength = Volatile.Read(ref _lazyJobs),
        lazyQueueBytes = Volatile.Read(ref _lazyBytes),
        dedicatedWriterThreadId = Volatile.Read(ref _writerThreadId),
        writerAuthorizations = Interlocked.Read(ref _writerAuthorizations),
        bootstrapAuthorizations = Interlocked.Read(ref _bootstrapAuthorizations),
        backupAuthorizations = Interlocked.Read(ref _backupAuthorizations),
        nonWriterWriteAttempts = Interlocked.Read(ref _nonWriterWriteAttempts),
        writeGuardErrors = Interlocked.Read(ref _writeGuardErrors),
        recentWriteDenials = WriteDenials(), // source/action/96-char-bounded target/thread only
        writeOriginCounts = WriteOrigins(),
        unlistedWriteOrigins = Interlocked.Read(ref _unlistedWriteOrigins),
        readerAdmitted = Interlocked.Read(ref _readerAdmitted),
        readerCompleted = Interlocked.Read(ref _readerCompleted),
        readerFailed = Interlocked.Read(ref _readerFailed),
        readerRefused = Interlocked.Read(ref _readerRefused),
        readerQueueLength = Volatile.Read(ref _readerJobs),
        writerStopTimedOut = Interlocked.Read(ref _writerStopTimedOut),
        readerStopTimedOut = Interlocked.Read(ref _readerStopTimedOut),
        legacySync = Interlocked.Read(ref _legacySync),
        legacyLoopSync = Interlocked.Read(ref _legacyLoopSync),
        legacyBlockedMs = Interlocked.Read(ref _legacyBlockedTicks) * 1000.0 / Stopwatch.Frequency,
        legacyLoopBlockedMs = Interlocked.Read(ref _legacyLoopBlockedTicks) * 1000.0 / Stopwatch.Frequency,
        legacyWriterSync = Interlocked.Read(ref _legacyWriterSync),
        legacyWriterLoopSync = Interlocked.Read(ref _legacyWriterLoopSync),
        legacyWriterBlockedMs = Interlocked.Read(ref _legacyWriterBlockedTicks) * 1000.0 / Stopwatch.Frequency,
        legacyWriterLoopBlockedMs = Interlocked.Read(ref _legacyWriterLoopBlockedTicks) * 1000.0 / Stopwatch.Frequency,
        legacyLoopSites = _loopWaits.Count,
        legacyLoopWaits = LoopWaits(20),
        lazyPromoted = Interlocked.Read(ref _lazyPromoted),
        postCommitFailures = Interlocked.Read(ref _postCommitFailures),
        completedGroupCommits = Interlocked.Read(ref _writerCommits),
        completedGroupedJobs = Interlocked.Read(ref _writerGroupedJobs),
        writerTerminal = Interlocked.Read(ref _writerTerminal) != 0
    };

    /// <summary>
    /// Sites are ranked by total blocked ticks, not by count or maximum. A top of 0 gives an empty
    /// list.
    /// </summary>
    public IReadOnlyList<object> LoopWaits(int top)
    {
        var rows = new List<object>();
        rows.AddRange(_loopWaits.Select(p => (Site: p.Key, Count: Interlocked.Read(ref p.Value.Count), Ticks: Interlocked.Read(ref p.Value.Ticks), Max: Interlocked.Read(ref p.Value.MaxTicks)))
            .OrderByDescending(w => w.Ticks).Take(top).Select(w => (object)new { site = w.Site, count = w.Count, totalMs = w.Ticks * 1000.0 / Stopwatch.Frequency, maxMs = w.Max * 1000.0 / Stopwatch.Frequency }));
        return rows;
    }

    /// <summary>
    /// Returns a copy, so later waits do not change the returned counts.
    /// </summary>
    internal IReadOnlyDictionary<string, long> LoopWaitCounts() => _loopWaits.ToDictionary(p => p.Key, p => Interlocked.Read(ref p.Value.Count), StringComparer.Ordinal);
}


/// <summary>
/// A unit of work owned exclusively by the single database writer thread.
/// The captured values must be reconstructed from SQLite by the caller before
/// scheduling this plan.
/// </summary>
public abstract class DbPlan
{
    /// <summary>
    /// Runs inside the writer's transaction. The returned value is what the Mutated*Writes methods
    /// inspect to decide whether any fence applies.
    /// </summary>
    internal abstract object? Execute(SqliteConnection connection, SqliteTransaction transaction);
    internal abstract int Bytes { get; }
    internal abstract string Label { get; }

    /// <summary>Optional identity for exactly-once SQLite execution.</summary>
    internal virtual string? OperationId => null;

    /// <summary>Durable ownership is distinct from payload replayability: object
    /// operations may persist an account-keyed receipt while sharing the
    /// container unit of work.</summary>
    internal virtual bool OwnsOperationReceipt => false;

    /// <summary>Roles written by this plan.  Entity-only plans leave this empty.</summary>
    internal virtual IReadOnlyList<RoleRevisionKey> RoleWrites
        => Array.Empty<RoleRevisionKey>();

    /// <summary>
    /// Distinct roles whose row or member rows this unit writes.  Deadlock
    /// recovery may re-enqueue only a transaction proven to have none of those
    /// pins.
    /// </summary>
    internal virtual IReadOnlyList<long> RolePins
        => RoleWrites.Select(static key => key.RoleId).Distinct().ToList();

    /// <summary>Entity owner version written by a revision-protected std/crate unit.</summary>
    internal virtual IReadOnlyList<OwnerRevisionKey> EntityWrites
        => Array.Empty<OwnerRevisionKey>();

    /// <summary>Promoted dirty entities only; bootstrap uses EntityWrites for a global cursor.</summary>
    internal virtual IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites
        => Array.Empty<OwnerRevisionKey>();

    /// <summary>Mutated-role fence derived while the database writer still owns
    /// the currently committed result. Callers abort when they are stale.</summary>
    internal virtual IReadOnlyList<RoleRevisionKey> MutatedRoleWrites(object? result)
        => result is false or 0 or 0L ? Array.Empty<RoleRevisionKey>() : RoleWrites;

    /// <summary>Entity-version fence derived from the committed outcome.</summary>
    internal virtual IReadOnlyList<OwnerRevisionKey> MutatedEntityWrites(object? result)
        => result is false or 0 or 0L ? Array.Empty<OwnerRevisionKey>() : EntityWrites;

    /// <summary>Dirty entities freshly queued by the exclusive selector.</summary>
    internal virtual IReadOnlyList<OwnerRevisionKey> MutatedEntityDeltaWrites(object? result)
        => result is false or 0 or 0L ? Array.Empty<OwnerRevisionKey>() : EntityDeltaWrites;

    /// <summary>Allows same-SQLite-version identity migration without including
    /// the role in the target article's pessimistic row set.</summary>
    internal virtual void ResolveRoleWrites(AccountStore accounts) { }

    /// <summary>
    /// Returns true only when <see cref="OperationId"/> is durably complete.
    /// Called on the sole writer immediately after SAVEPOINT; success must
    /// release that savepoint while retaining the enclosing write WAL handle.
    /// </summary>
    internal virtual bool TryReplay(SqliteConnection connection, SqliteTransaction transaction,
        out object? result)
    {
        // By default there is never a receipt, so the plan always executes normally.
        result = null;
        return false;
    }

    /// <summary>Called on the sole writer only after SQLite has durably committed.</summary>
    internal virtual void AfterCommit() { }

    /// <summary>True after an operation-id receipt replay, including on first execution.</summary>
    internal virtual bool IsReplay => false;

    /// <summary>
    /// Startup installation/backfill may touch role SIDs before 4.9.8 metadata
    /// exists. Ordinary operations must observe the profile schema and use
    /// PlayerRoles.
    /// </summary>
    internal virtual bool AllowsUnversionedRoleMutation => false;

    /// <summary>
    /// Expected versions are captured during process-serial identity resolution.
    /// The sole database writer verifies them after claiming the transaction.
    /// </summary>
    internal IReadOnlyDictionary<long, RoleRevisionVector>? ExpectedRevisions { get; private set; }

    /// <summary>Entity expectation and monotonicity baseline.</summary>
    internal IReadOnlyDictionary<OwnerRevisionKey, OwnerRevisionValue>? ExpectedEntities { get; private set; }

    /// <summary>
    /// May be set only once per plan. ResetExpectations must run before a second capture. Duplicate
    /// role ids make ToDictionary throw.
    /// </summary>
    internal void Expect(IEnumerable<RoleRevisionVector> vectors)
    {
        if (ExpectedRevisions is not null)
            throw new InvalidOperationException("Revision expectation already captured.");
        // Cloned/frozen so submitter mutation cannot change validation input.
        ExpectedRevisions = vectors.Select(static v => v with
        {
            Parts = v.Parts.ToFrozenDictionary(StringComparer.Ordinal)
        }).ToDictionary(static v => v.RoleId);
    }

    /// <summary>
    /// Clears both role and entity expectations together, so the next Expect or ExpectEntities call
    /// is allowed.
    /// </summary>
    internal void ResetExpectations()
    {
        ExpectedRevisions = null;
        ExpectedEntities = null;
    }

    /// <summary>
    /// Also set-once. Two values with the same key make ToDictionary throw.
    /// </summary>
    internal void ExpectEntities(IEnumerable<OwnerRevisionValue> values)
    {
        if (ExpectedEntities is not null)
            throw new InvalidOperationException("Entity expectation already captured.");
        ExpectedEntities = values.ToDictionary(static value => value.Key);
    }
}

/// <summary>
/// A bounded read-only operation executed by the sole reader-affinity thread.
/// It must not reuse the write connection or emit an append-WAL frame.
/// </summary>
public abstract class DbReadPlan
{
    /// <summary>
    /// Runs against the reader's connection and transaction, never the writer's.
    /// </summary>
    internal abstract object? Execute(SqliteConnection connection, SqliteTransaction transaction);
    internal abstract int Bytes { get; }
    internal abstract string Label { get; }
}

/// <summary>A write plan whose Execute result is a <typeparamref name="T"/>, so a caller's
/// Write call takes its result type from the plan.</summary>
public abstract class DbPlan<T> : DbPlan;

/// <summary>A read plan whose Execute result is a <typeparamref name="T"/>.</summary>
public abstract class DbReadPlan<T> : DbReadPlan;

internal static class DbSql
{
    /// <summary>
    /// The command is returned undisposed and the caller owns disposal. Microsoft.Data.Sqlite
    /// requires the command's transaction to be the connection's active one, so it is assigned here
    /// rather than left to each caller.
    /// </summary>
    internal static SqliteCommand Command(SqliteConnection db, SqliteTransaction tx, string sql)
    {
        var cmd = db.CreateCommand();
        cmd.Transaction = tx;
        cmd.CommandText = sql;
        return cmd;
    }
}
