/*
 * Collects game-server measurements into a replaceable epoch object: counters and fixed histograms
 * for loop ticks, queued items, timers, tickers, database statements, inbound and outbound
 * messages and transport. A few gauges live outside the epoch: egress bytes, the connection table
 * and the loop lifecycle. Recording methods read Current once and write into that epoch with
 * interlocked or volatile operations, while Reset swaps in a fresh epoch whose constructor
 * captures GC, allocation and CPU baselines for later subtraction. Snapshot builds a full
 * anonymous report object from the current epoch and the gauges, and Headline reads a small
 * subset. A process-wide runtime event listener measures GC pauses and records them into every
 * registered instance's current epoch.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Diagnostics;

/// <summary>Fixed, copy-free measurements. Runtime/GC events are coarse; game callbacks are exact.</summary>
public sealed class ServerMetrics : IDisposable
{
    /// <summary>
    /// Optional source for the report's database.routedAccess field; while null, that field is
    /// null.
    /// </summary>
    internal DbAccessMetrics? DbAccess;
    /// <summary>
    /// Optional source for the report's routedRequests field; while null, that field is null.
    /// </summary>
    internal OwnerRegistry? Owners;
    /// <summary>
    /// AsyncLocal value flows with the async execution context, so each logical request chain sees
    /// its own value.
    /// </summary>
    internal static readonly AsyncLocal<RequestMeasurement?> Request = new();
    /// <summary>
    /// Each thread has its own slot, which starts null on every thread.
    /// </summary>
    [ThreadStatic]
    internal static ServerMetrics? LoopOwner;
    /// <summary>
    /// The volatile read pairs with Reset's Interlocked.Exchange, so a reader sees a fully
    /// constructed epoch.
    /// </summary>
    internal Epoch Current => Volatile.Read(in _epoch);
    // Replaced only by Reset. Readers keep the object they captured, so a report cannot mix epochs.
    private Epoch _epoch = new();
    /// <summary>
    /// Keyed by the id from Connect and kept outside the epoch, so Reset does not drop open
    /// connections.
    /// </summary>
    private readonly ConcurrentDictionary<long, ConnectionMetrics> _connections = new();
    /// <summary>
    /// Lifetime gauges, not reset with the epoch; the peaks only ever rise through UpdateMax.
    /// </summary>
    private long _connectionId, _egressBytes, _peakEgressBytes, _peakConnectionEgressBytes;
    /// <summary>
    /// Zero means this instance is not registered, because Register hands out ids starting at 1.
    /// </summary>
    private readonly long _runtimeRegistration;
    /// <summary>
    /// These hold the last values passed to RecordLoopLifecycle; each call overwrites them.
    /// </summary>
    private int _loopPhase, _loopOutstanding;
    private long _loopRejected;
    private int _loopDrainFailed;

    /// <summary>
    /// Passing false skips the shared runtime listener, so PauseDurationMs stays empty for this
    /// instance and Dispose does nothing.
    /// </summary>
    public ServerMetrics(bool observeRuntime = true)
    {
        if (observeRuntime) _runtimeRegistration = RuntimeEvents.Shared.Value.Register(this);
    }

    public void Dispose()
    {
        // Unregistering stops pause recording into this instance; the shared listener itself stays
        // alive for other owners.
        if (_runtimeRegistration != 0) RuntimeEvents.Shared.Value.Unregister(_runtimeRegistration);
    }

    /// <summary>
    /// Field initializers capture the GC, allocation and CPU baselines at construction; the
    /// counters are public fields so callers can update them by ref with Interlocked.
    /// </summary>
    internal sealed class Epoch
    {
        /// <summary>
        /// Returned by Reset and reported as the epoch id, so two reports can be matched to the
        /// same or different epochs.
        /// </summary>
        public readonly string Id = Guid.NewGuid().ToString("N");
        public readonly long StartedAt = Stopwatch.GetTimestamp();
        public readonly long Allocated = GC.GetTotalAllocatedBytes(false);
        public readonly int Gen0 = GC.CollectionCount(0), Gen1 = GC.CollectionCount(1), Gen2 = GC.CollectionCount(2);
        public readonly TimeSpan Pause = GC.GetTotalPauseDuration();
        /// <summary>
        /// The Process handle is disposed as soon as the CPU time is read.
        /// </summary>
        public readonly TimeSpan Cpu = ReadCpu();
        private static TimeSpan ReadCpu()
        {
            using var p = Process.GetCurrentProcess();
            return p.TotalProcessorTime;
        }
        public long BusyTicks, Overruns, FramesIn, FramesOut, SocketSends, BytesIn, BytesOut, PartialSends, WriterErrors, Commits, Exceptions, ErrorLogs, DatabaseProfileErrors;
        public int QueueLengthCurrent;
        public readonly FixedHistogram TickDurationMs = new(), CadenceMs = new(), QueueLength = new(), QueueAgeMs = new(), ItemDurationMs = new(), ItemsPerTick = new();
        public readonly FixedHistogram TimerLatenessMs = new(), TimerDurationMs = new(), TickerDurationMs = new(), PauseDurationMs = new(), CommitStatementMs = new();
        public readonly ConcurrentDictionary<uint, InboundMetrics> Inbound = new();
        public readonly ConcurrentDictionary<uint, OutboundMetrics> Outbound = new();
        public readonly ConcurrentDictionary<string, DatabaseMetrics> Database = new();
        public readonly ConcurrentDictionary<string, FixedHistogram> Tickers = new(), SlowItems = new();
        public readonly ConcurrentDictionary<string, long> DbCallSites = new();
        /// <summary>
        /// Existing ids take the TryGetValue path. A new id gets its own entry only while fewer
        /// than 4096 exist; otherwise it shares the uint.MaxValue entry. For example, with 4096 ids
        /// stored, a first message with id 7 is counted under uint.MaxValue.
        /// </summary>
        public InboundMetrics Message(uint id) => Inbound.TryGetValue(id, out var message) ? message :
            Inbound.GetOrAdd(Inbound.Count < 4096 ? id : uint.MaxValue, static _ => new());
    }
    internal sealed class InboundMetrics
    {
        /// <summary>
        /// The count of WireReplyMs samples is reported as awaitedWireReplies.
        /// </summary>
        public long Count, Completed, Failed;
        public readonly FixedHistogram HandlingMs = new(), WireReplyMs = new();
    }
    internal sealed class OutboundMetrics { public long Count, Bytes; }
    internal sealed class DatabaseMetrics
    {
        /// <summary>
        /// RecordDatabase raises Count together with exactly one of LoopCount or OtherCount, so
        /// Count equals their sum.
        /// </summary>
        public long Count, LoopCount, OtherCount, Commits, LoopCommits;
        public readonly FixedHistogram DurationMs = new(), LoopDurationMs = new(), OtherDurationMs = new();
        /// <summary>
        /// Keyed by thread id; ids beyond the first 128 share the -1 entry.
        /// </summary>
        public readonly ConcurrentDictionary<int, ThreadCounter> Threads = new();
    }
    /// <summary>
    /// A class, so the counter can be incremented in place by ref while it sits in the dictionary.
    /// </summary>
    internal sealed class ThreadCounter { public long Count; }

    /// <summary>Exchanges the epoch before callbacks can record into the retired object.</summary>
    public string Reset()
    {
        // Building the replacement first means its baselines are read before it is published. A
        // recorder that captured the old epoch just before the swap writes into the retired
        // object, and later reports never show that write.
        var replacement = new Epoch();
        Interlocked.Exchange(ref _epoch, replacement);
        return replacement.Id;
    }

    public ConnectionMetrics Connect()
    {
        // Ids start at 1 and are never reused, so Disconnect can remove by id without touching a
        // newer connection.
        long id = Interlocked.Increment(ref _connectionId);
        var connection = new ConnectionMetrics(this, id);
        _connections[id] = connection;
        return connection;
    }
    internal void Disconnect(long id) => _connections.TryRemove(id, out _);
    /// <summary>
    /// Interlocked.Add returns the new total, which is what the peak is compared against. For
    /// example, a total of 100 plus 50 gives 150 and raises the peak to 150; a later -150 drops the
    /// total to 0 while the peak stays 150.
    /// </summary>
    internal void EgressDelta(long delta) => FixedHistogram.UpdateMax(ref _peakEgressBytes,
        Interlocked.Add(ref _egressBytes, delta));
    /// <summary>
    /// Each connection's own peak feeds a single maximum across all connections.
    /// </summary>
    internal void ConnectionPeak(long bytes) => FixedHistogram.UpdateMax(ref _peakConnectionEgressBytes, bytes);

    public RequestMeasurement BeginRequest(ConnectionMetrics connection, uint id, long receivedAt) =>
        new(this, connection, id, receivedAt);
    /// <summary>
    /// All three arguments are Stopwatch timestamps. With Frequency 10,000,000, queued 0, started
    /// 20,000 and finished 50,000, queue age is 2 ms, item duration is 3 ms and BusyTicks gains
    /// 30,000.
    /// </summary>
    public void RecordQueueItem(long queuedAt, long startedAt, long finishedAt)
    {
        // Reading Current once keeps all three records in the same epoch even if Reset runs during
        // the call.
        var epoch = Current;
        epoch.QueueAgeMs.Record(Stopwatch.GetElapsedTime(queuedAt, startedAt).TotalMilliseconds);
        epoch.ItemDurationMs.Record(Stopwatch.GetElapsedTime(startedAt, finishedAt).TotalMilliseconds);
        Interlocked.Add(ref epoch.BusyTicks, finishedAt - startedAt);
    }
    public void RecordLoopLifecycle(int phase, int outstanding, long rejected, bool drainFailed)
    {
        // The four fields are written separately, so a concurrent reader can see some new values
        // alongside some old ones.
        Volatile.Write(ref _loopPhase, phase);
        Volatile.Write(ref _loopOutstanding, outstanding);
        Volatile.Write(ref _loopRejected, rejected);
        Volatile.Write(ref _loopDrainFailed, drainFailed ? 1 : 0);
    }
    internal void RecordDbCallSite(string operation, string site)
    {
        string key = operation + " @ " + site;
        var sites = Current.DbCallSites;
        // Once the dictionary holds 512 keys, calls are counted under "(other)".
        sites.AddOrUpdate(sites.Count < 512 ? key : "(other)", 1L, (_, n) => n + 1);
    }
    /// <summary>
    /// Slow items share "(other)" once 256 names exist, following the same count-based cap as the
    /// call sites.
    /// </summary>
    public void RecordSlowItem(string name, double durationMs) => Current.SlowItems.GetOrAdd(
        Current.SlowItems.Count < 256 ? name : "(other)", static _ => new()).Record(durationMs);
    /// <summary>
    /// One histogram per ticker type, created on first use.
    /// </summary>
    public void RecordTicker(string type, double durationMs) => Current.Tickers.GetOrAdd(
        type, static _ => new()).Record(durationMs);
    public void RecordTimer(double latenessMs, double durationMs)
    {
        var epoch = Current;
        // Negative lateness, from a timer running early, is clamped to 0 before recording.
        epoch.TimerLatenessMs.Record(Math.Max(0, latenessMs));
        epoch.TimerDurationMs.Record(durationMs);
    }
    /// <summary>
    /// Called once per loop tick. timerAndTickerTicks adds to the same BusyTicks that
    /// RecordQueueItem feeds, so busy time covers both items and timer/ticker work.
    /// </summary>
    public void RecordTick(double durationMs, double cadenceMs, double tickerMs,
        long timerAndTickerTicks, int items, int queueLength)
    {
        var epoch = Current;
        epoch.TickDurationMs.Record(durationMs);
        epoch.CadenceMs.Record(cadenceMs);
        epoch.TickerDurationMs.Record(tickerMs);
        epoch.ItemsPerTick.Record(items);
        epoch.QueueLength.Record(queueLength);
        // The last tick's queue length is reported as the queueLengthCurrent gauge, separately
        // from the histogram.
        Volatile.Write(ref epoch.QueueLengthCurrent, queueLength);
        Interlocked.Add(ref epoch.BusyTicks, timerAndTickerTicks);
        // Strictly greater than 50 ms counts as an overrun, so a 50.0 ms tick does not count and a
        // 50.1 ms tick does.
        if (durationMs > 50) Interlocked.Increment(ref epoch.Overruns);
    }

    /// <summary>
    /// start is a Stopwatch timestamp, and the duration runs from it to this call. Operation names
    /// are capped at 2048 entries, with later new names going to "other/overflow"; names already
    /// present use the TryGetValue path.
    /// </summary>
    internal void RecordDatabase(string operation, long start, bool onLoop, int threadId, bool commit)
    {
        var epoch = Current;
        if (!epoch.Database.TryGetValue(operation, out var op)) op = epoch.Database.GetOrAdd(
            epoch.Database.Count < 2048 ? operation : "other/overflow", static _ => new());
        // The duration is computed once, so the overall, loop/other and commit histograms all
        // record the same value.
        double duration = Stopwatch.GetElapsedTime(start).TotalMilliseconds;
        op.DurationMs.Record(duration);
        Interlocked.Increment(ref op.Count);
        if (onLoop) { Interlocked.Increment(ref op.LoopCount); op.LoopDurationMs.Record(duration); }
        else { Interlocked.Increment(ref op.OtherCount); op.OtherDurationMs.Record(duration); }
        if (!op.Threads.TryGetValue(threadId, out var thread)) thread = op.Threads.GetOrAdd(
            op.Threads.Count < 128 ? threadId : -1, static _ => new());
        Interlocked.Increment(ref thread.Count);
        // A commit also records the statement's full duration into CommitStatementMs, so the
        // commit time includes the statement itself.
        if (commit)
        {
            Interlocked.Increment(ref epoch.Commits);
            Interlocked.Increment(ref op.Commits);
            if (onLoop) Interlocked.Increment(ref op.LoopCommits);
            epoch.CommitStatementMs.Record(duration);
        }
    }

    public DatabaseOpenMeasurement MeasureDatabaseOpen() => new(this);

    /// <summary>
    /// Each value is read separately while recorders keep writing, so sections of one report can be
    /// slightly out of step. A null census is reported as the empty census.
    /// </summary>
    public object Snapshot(SessionCensus.Snapshot? census = null, PublicLineManager? publicLines = null)
    {
        var e = Current;
        // Rates divide by Math.Max(seconds, .001), which avoids division by zero in a report taken
        // right after Reset.
        double seconds = Stopwatch.GetElapsedTime(e.StartedAt).TotalSeconds;
        var tick = e.TickDurationMs.Snapshot();
        using var process = Process.GetCurrentProcess();
        census ??= SessionCensus.Snapshot.Empty;
        // Copying the connections once keeps the connection count and the perConnection list
        // consistent.
        var connections = _connections.Values.ToArray();
        var database = e.Database.ToDictionary(x => x.Key, x => new
        {
            count = Volatile.Read(in x.Value.Count), loopCount = Volatile.Read(in x.Value.LoopCount), otherCount = Volatile.Read(in x.Value.OtherCount),
            duration = x.Value.DurationMs.Snapshot(), loopDurationMs = x.Value.LoopDurationMs.Snapshot(), otherDurationMs = x.Value.OtherDurationMs.Snapshot(),
            commits = Volatile.Read(in x.Value.Commits), loopCommits = Volatile.Read(in x.Value.LoopCommits),
            threads = x.Value.Threads.ToDictionary(t => t.Key, t => Volatile.Read(in t.Value.Count)),
        });
        // This converts Stopwatch ticks to busy seconds, and the percent is their share of the
        // epoch's elapsed time. For example, 2 × Frequency ticks gives 2 busy seconds.
        double busySeconds = Volatile.Read(in e.BusyTicks) / (double)Stopwatch.Frequency;
        double busyPercent = busySeconds * 100.0 / Math.Max(seconds, .001);
        // Statement totals exclude the "connection/OPEN" operation, which is reported separately
        // as connectionOpens and connectionLoopOpens.
        var report = new
        { schema = 1, epoch = e.Id, capturedUtc = DateTimeOffset.UtcNow, durationSeconds = seconds,
          note = "Cumulative epoch counters; database.routedAccess is cumulative for the AccountStore lifetime and requires start/end subtraction. Histogram buckets are disjoint upper bounds; snapshots are weakly consistent. Wire replies cover the first same-id response on the originating connection, after a full socket send. Egress gauges include the frame currently being sent and are lifetime gauges. DB commitStatementMs includes the statement causing an implicit commit, not only fsync. Sessions are the game loop's census, taken once a second (sessions.capturedUtc).",
          loop = new
          {
              gameLoop = new { phase = ((GameLoopPhase)Volatile.Read(in _loopPhase)).ToString(),
                  outstanding = Volatile.Read(in _loopOutstanding), rejected = Volatile.Read(in _loopRejected),
                  drainFailed = Volatile.Read(in _loopDrainFailed) != 0 },
              ticks = tick.Count, hz = tick.Count / Math.Max(seconds, .001),
              busyPercent, busySeconds,
              overruns = Volatile.Read(in e.Overruns), tickMs = tick, cadenceMs = e.CadenceMs.Snapshot(),
              queueLength = e.QueueLength.Snapshot(), queueLengthCurrent = Volatile.Read(in e.QueueLengthCurrent),
              queueAgeMs = e.QueueAgeMs.Snapshot(), itemMs = e.ItemDurationMs.Snapshot(), itemsPerTick = e.ItemsPerTick.Snapshot(),
              timerLatenessMs = e.TimerLatenessMs.Snapshot(), timerMs = e.TimerDurationMs.Snapshot(), tickerMs = e.TickerDurationMs.Snapshot(),
              tickers = e.Tickers.ToDictionary(x => x.Key, x => x.Value.Snapshot()), slowItems = e.SlowItems.ToDictionary(x => x.Key, x => x.Value.Snapshot()), dbCallSites = e.DbCallSites.ToDictionary(x => x.Key, x => x.Value)
          },
          inbound = e.Inbound.ToDictionary(x => x.Key, x => new { count = Volatile.Read(in x.Value.Count), completed = Volatile.Read(in x.Value.Completed), failed = Volatile.Read(in x.Value.Failed), handlingMs = x.Value.HandlingMs.Snapshot(), awaitedWireReplies = x.Value.WireReplyMs.Snapshot().Count, wireReplyMs = x.Value.WireReplyMs.Snapshot() }),
          outbound = e.Outbound.ToDictionary(x => x.Key, x => new { count = Volatile.Read(in x.Value.Count), bytes = Volatile.Read(in x.Value.Bytes), routed = Volatile.Read(in x.Value.Count) }),
          transport = new { framesIn = Volatile.Read(in e.FramesIn), framesOut = Volatile.Read(in e.FramesOut), socketSends = Volatile.Read(in e.SocketSends), bytesIn = Volatile.Read(in e.BytesIn), bytesOut = Volatile.Read(in e.BytesOut), partialSends = Volatile.Read(in e.PartialSends), writerErrors = Volatile.Read(in e.WriterErrors),
              connections = connections.Length, currentBytes = Volatile.Read(in _egressBytes), peakBytes = Volatile.Read(in _peakEgressBytes), peakConnectionBytes = Volatile.Read(in _peakConnectionEgressBytes), perConnection = connections.Select(c => new { id = c.Id, currentBytes = c.CurrentBytes, peakBytes = c.PeakBytes }).ToArray() },
          database = new { statements = database.Where(x => x.Key != "connection/OPEN").Sum(x => x.Value.count), commits = Volatile.Read(in e.Commits), loopStatements = database.Where(x => x.Key != "connection/OPEN").Sum(x => x.Value.loopCount), otherStatements = database.Where(x => x.Key != "connection/OPEN").Sum(x => x.Value.otherCount), connectionOpens = database.Where(x => x.Key == "connection/OPEN").Sum(x => x.Value.count), connectionLoopOpens = database.Where(x => x.Key == "connection/OPEN").Sum(x => x.Value.loopCount),
              commitStatementMs = e.CommitStatementMs.Snapshot(), operations = database, profileErrors = Volatile.Read(in e.DatabaseProfileErrors), fsyncMs = (double?)null, routedAccess = DbAccess?.Snapshot() },
          routedRequests = (object?)Owners?.Snapshot(),
          sessions = new
          {
              capturedUtc = census.CapturedUtc, login = census.Login,
              loading = census.Roles.Count(s => s.Loading), ready = census.Roles.Count(s => !s.Loading),
              byMap = census.Roles.GroupBy(s => s.Map).Select(g => new
              {
                  sceneEntry = g.Key.SceneEntry, line = g.Key.LineNumber, kind = g.Key.Kind.ToString(), id = g.Key.Id,
                  sceneId = g.Key.WorldScene, count = g.Count(), loading = g.Count(s => s.Loading)
              }).ToArray(),
              // Authoritative fixed-schema admission view; unlike byMap, this retains empty/restored lines.
              publicLines = publicLines == null ? null : census.Roles.Select(s => s.Map.SceneEntry).Distinct().SelectMany(publicLines.Snapshot).Select(
                  l => new { sceneEntry = l.Map.SceneEntry, line = l.Map.LineNumber, sceneId = l.Map.WorldScene,
                      occupied = l.Players, reserved = l.Reservations, soft = l.SoftLimit, hard = l.HardLimit }).ToArray(),
              publicLinesNote = "byMap is approximate registered-session locality, including provisional/loading roles; line is public line number (private/event line is 1), kind + runtimeId distinguish rooms; sceneId is RuntimeMap.WorldScene. publicLines is the admission manager's occupied players + reservations, used for capacity checks"
          },
          runtime = new { gc0 = GC.CollectionCount(0) - e.Gen0, gc1 = GC.CollectionCount(1) - e.Gen1,
              gc2 = GC.CollectionCount(2) - e.Gen2, pauseMs = (GC.GetTotalPauseDuration() - e.Pause).TotalMilliseconds,
              pauseDurationMs = e.PauseDurationMs.Snapshot(), allocatedBytes = GC.GetTotalAllocatedBytes(false) - e.Allocated,
              allocatedBytesPerSecond = (GC.GetTotalAllocatedBytes(false) - e.Allocated) / Math.Max(seconds, .001),
              workingSet = process.WorkingSet64, threadPoolPending = ThreadPool.PendingWorkItemCount,
              cpuSeconds = (process.TotalProcessorTime - e.Cpu).TotalSeconds },
          diagnostics = new { exceptions = Volatile.Read(in e.Exceptions), errorLogs = Volatile.Read(in e.ErrorLogs) } };
        // Returned as object; its shape comes only from the anonymous types above.
        return report;
    }

    /// <summary>A loop-thread read for periodic logs; it deliberately omits dictionaries/census.</summary>
    internal MetricsHeadline Headline()
    {
        var epoch = Current;
        double seconds = Stopwatch.GetElapsedTime(epoch.StartedAt).TotalSeconds;
        var tick = epoch.TickDurationMs.Snapshot();
        using var process = Process.GetCurrentProcess();
        // The connection count is the live dictionary count and is not tied to the epoch.
        return new(((GameLoopPhase)Volatile.Read(in _loopPhase)).ToString(), tick,
            tick.Count / Math.Max(seconds, .001), Volatile.Read(in epoch.Overruns),
            Volatile.Read(in epoch.QueueLengthCurrent), _connections.Count,
            process.WorkingSet64, (process.TotalProcessorTime - epoch.Cpu).TotalSeconds,
            GC.CollectionCount(2) - epoch.Gen2, Volatile.Read(in epoch.Exceptions),
            Volatile.Read(in epoch.ErrorLogs), Volatile.Read(in epoch.Commits));
    }

    /// <summary>Receives the process's fixed GC/allocation events and routes them to its current owner.</summary>
    private sealed class RuntimeEvents : EventListener
    {
        /// <summary>
        /// One listener for the whole process, created on first Register and shared by every
        /// registered instance.
        /// </summary>
        internal static readonly Lazy<RuntimeEvents> Shared = new(() => new());
        private readonly ConcurrentDictionary<long, ServerMetrics> _owners = new();
        /// <summary>
        /// _suspended holds the timestamp ticks of the pending GC suspend-begin event, or 0 when
        /// none is pending.
        /// </summary>
        private long _nextOwner, _suspended;
        /// <summary>
        /// Set to 1 by the first EnableRuntime call, so runtime events are enabled at most once.
        /// </summary>
        private int _enabled;
        public long Register(ServerMetrics owner)
        {
            long id = Interlocked.Increment(ref _nextOwner);
            _owners[id] = owner;
            return id;
        }
        /// <summary>
        /// Removing an id that is not present has no effect.
        /// </summary>
        public void Unregister(long id) => _owners.TryRemove(id, out _);
        protected override void OnEventSourceCreated(EventSource source)
        {
            // EnableEvents executes arbitrary listener callbacks. Defer it until the
            // runtime source is fully published (and never hold EventListener.Instance),
            // otherwise enabling/first-write can race another source's creation: both
            // may subscribe, or callbacks may see the listener before construction ends.
            if (source.Name == "Microsoft-Windows-DotNETRuntime")
                ThreadPool.UnsafeQueueUserWorkItem(static runtime =>
                    Shared.Value.EnableRuntime(runtime), source, false);
        }
        /// <summary>
        /// Runs on a thread-pool thread queued from OnEventSourceCreated.
        /// </summary>
        private void EnableRuntime(EventSource source)
        {
            // The exchange lets only the first caller enable events, even if the runtime source is
            // reported more than once.
            if (Interlocked.Exchange(ref _enabled, 1) == 0)
                EnableEvents(source, EventLevel.Informational, (EventKeywords)0x1); // GCKeyword
        }
        protected override void OnEventWritten(EventWrittenEventArgs data)
        {
            // Both the versioned and unversioned event names are accepted.
            if (data.EventName is "GCSuspendEEBegin_V1" or "GCSuspendEEBegin")
            {
                Interlocked.Exchange(ref _suspended, data.TimeStamp.Ticks);
            }
            else if (data.EventName is "GCRestartEEEnd_V1" or "GCRestartEEEnd")
            {
                // Exchanging to 0 consumes the start, so a second restart event without a new
                // suspend records nothing.
                long started = Interlocked.Exchange(ref _suspended, 0);
                // TimeStamp ticks are 100 ns, so dividing by 10,000 gives milliseconds; 25,000
                // ticks record as 2.5 ms in each owner's current epoch.
                if (started > 0 && data.TimeStamp.Ticks >= started)
                    foreach (var owner in _owners) owner.Value.Current.PauseDurationMs.Record((data.TimeStamp.Ticks - started) / 10_000.0);
            }
        }
    }
}
