/*
 * Tracks per-connection traffic and send progress, and keeps fixed-bucket latency histograms for
 * server diagnostics. Each ConnectionMetrics adds its counts both to its own fields and to the
 * owner's current epoch. It follows outgoing frames through a queue of stamps: Enqueued adds a
 * stamp, Sending or SentBatch takes stamps off in order, and Sent or SentBatch releases their
 * bytes and wakes anyone in WaitForDrainAsync. Outgoing and Enqueued share a thread-static reply
 * candidate, so a frame queued on the thread that answers a request can carry that request's
 * receive time. FixedHistogram records values into buckets with lock-free updates and turns them
 * into a HistogramSnapshot with approximate percentiles.
 */
using System.Collections.Concurrent;
using System.Diagnostics;

namespace LansaNix.Server.Diagnostics;

public sealed class ConnectionMetrics(ServerMetrics owner, long id)
{
    /// <summary>
    /// Set by Outgoing and consumed by the next Enqueued on the same thread; being thread-static, a
    /// reply is only matched when both calls happen on that thread. ReplyScope puts back the
    /// earlier value, so nested Outgoing calls don't lose an outer candidate.
    /// </summary>
    [ThreadStatic] private static RequestMeasurement? _replyCandidate;
    /// <summary>
    /// Stamps of queued frames in enqueue order; each one is removed once, either by Sending or by
    /// SentBatch.
    /// </summary>
    private readonly ConcurrentQueue<FrameStamp> _frames = new();
    /// <summary>
    /// Stamp taken by Sending for the frame that the next Sent call finishes; reset to default
    /// afterwards.
    /// </summary>
    private FrameStamp _sending;
    /// <summary>
    /// Bytes queued but not yet sent. Closed sets it to -1, which makes Enqueued drop later frames
    /// and Release stop, and CurrentBytes reports that as 0.
    /// </summary>
    private long _currentBytes;
    private long _peakBytes;
    private int _closed;
    /// <summary>
    /// Together with _completedFrames, lets WaitForDrainAsync tell when every frame queued before
    /// the call has been sent.
    /// </summary>
    private long _enqueuedFrames;
    private long _completedFrames;
    private long _receivedBytes;
    private long _sentBytes;
    private Exception? _sendFailure;
    /// <summary>
    /// Source a drain waiter parks on; each send outcome or close swaps it out and completes it, so
    /// every waiter loops and checks state again.
    /// </summary>
    private TaskCompletionSource? _sendProgress;

    public long Id { get; } = id;
    public long CurrentBytes => Math.Max(0, Volatile.Read(ref _currentBytes));
    public long PeakBytes => Volatile.Read(ref _peakBytes);
    public long BytesReceived => Volatile.Read(ref _receivedBytes);
    public long BytesSent => Volatile.Read(ref _sentBytes);

    public void ReceivedBytes(int bytes)
    {
        Interlocked.Add(ref _receivedBytes, bytes);
        Interlocked.Add(ref owner.Current.BytesIn, bytes);
    }

    public void ReceivedFrame() =>
        Interlocked.Increment(ref owner.Current.FramesIn);

    /// <summary>
    /// Counts one outgoing message by id in the current epoch and marks the matching active request
    /// as this thread's reply candidate. Disposing the returned scope brings the earlier candidate
    /// back.
    /// </summary>
    public ReplyScope Outgoing(uint messageId, int bytes)
    {
        var epoch = owner.Current;
        // Known ids are reused; once the map holds 4096 entries, new ids all go to the
        // uint.MaxValue bucket, which keeps the map bounded.
        var message = epoch.Outbound.TryGetValue(messageId, out var existing)
            ? existing
            : epoch.Outbound.GetOrAdd(epoch.Outbound.Count < 4096
                ? messageId
                : uint.MaxValue, _ => new ServerMetrics.OutboundMetrics());
        Interlocked.Increment(ref message.Count);
        Interlocked.Add(ref message.Bytes, bytes);
        var request = ServerMetrics.Request.Value;
        var previous = _replyCandidate;
        // Only a request that is still active, belongs to this connection and has the message's id
        // becomes the candidate; otherwise the candidate is cleared.
        _replyCandidate = request is { Active: true } &&
            ReferenceEquals(request.Connection, this) &&
            request.Id == messageId
                ? request : null;
        return new ReplyScope(previous);
    }

    public void Enqueued(int bytes)
    {
        // The CAS loop adds the bytes only while the counter is non-negative, so a frame arriving
        // after Closed is not counted; e.g. current 300 plus 100 gives 400, while -1 exits the
        // loop and returns.
        long current = Volatile.Read(ref _currentBytes), observed;
        while (current >= 0)
        {
            observed = Interlocked.CompareExchange(ref _currentBytes,
                current + bytes, current);
            if (observed == current) break;
            current = observed;
        }
        if (current < 0) return;
        owner.EgressDelta(bytes);
        FixedHistogram.UpdateMax(ref _peakBytes, current + bytes);
        owner.ConnectionPeak(current + bytes);
        // Cleared whether or not it is used, so a candidate applies to at most the first frame
        // queued after Outgoing.
        var request = _replyCandidate;
        _replyCandidate = null;
        long receivedAt = 0; uint replyId = 0;
        // ReplyStamped moves from 0 to 1 at most once, so only one frame per request gets the
        // receive time; frames without it keep ReceivedAt 0, which Sent and SentBatch read as no
        // latency to record.
        if (request is { Active: true } &&
            ReferenceEquals(request.Connection, this) && Interlocked.CompareExchange(
                ref request.ReplyStamped, 1, 0) == 0)
        {
            receivedAt = request.ReceivedAt;
            replyId = request.Id;
        }
        _frames.Enqueue(new FrameStamp(bytes, replyId, receivedAt));
        Interlocked.Increment(ref _enqueuedFrames);
    }

    public void Sending() => _frames.TryDequeue(out _sending);

    /// <summary>
    /// Finishes the frame taken by Sending. bytes is what the socket wrote and expected what the
    /// frame needed; any mismatch counts as a partial send and sets a failure that
    /// WaitForDrainAsync throws.
    /// </summary>
    public void Sent(int bytes, int expected)
    {
        var epoch = owner.Current;
        Interlocked.Increment(ref epoch.SocketSends);
        Interlocked.Add(ref epoch.BytesOut, bytes);
        Interlocked.Add(ref _sentBytes, bytes);
        if (bytes == expected)
        {
            Interlocked.Increment(ref epoch.FramesOut);
            if (_sending.ReceivedAt != 0)
                epoch.Message(_sending.ReplyId).WireReplyMs.RecordSince(
                    _sending.ReceivedAt);
        }
        else
        {
            Interlocked.Increment(ref epoch.PartialSends);
            Volatile.Write(ref _sendFailure,
                new IOException("Partial socket send"));
        }
        // Bytes are released even after a partial send, so CurrentBytes drops by the queued size
        // either way.
        Release(_sending.Bytes);
        _sending = default;
        Interlocked.Increment(ref _completedFrames);
        Interlocked.Exchange(ref _sendProgress, null)?.TrySetResult();
    }

    /// <summary>
    /// Settles several frames at once by taking stamps straight from the queue, without Sending; if
    /// fewer stamps are queued than frames, the loop stops early. Partial sends are only counted
    /// here and set no failure.
    /// </summary>
    public void SentBatch(int frames, int bytes, int calls, int @partial)
    {
        var epoch = owner.Current;
        Interlocked.Add(ref epoch.SocketSends, calls);
        Interlocked.Add(ref epoch.PartialSends, @partial);
        Interlocked.Add(ref epoch.BytesOut, bytes);
        Interlocked.Add(ref _sentBytes, bytes);
        for (var i = 0; i < frames; i++)
        {
            if (!_frames.TryDequeue(out var stamp)) break;
            Interlocked.Increment(ref epoch.FramesOut);
            if (stamp.ReceivedAt != 0)
                epoch.Message(stamp.ReplyId).WireReplyMs.RecordSince(
                    stamp.ReceivedAt);
            Release(stamp.Bytes);
            Interlocked.Increment(ref _completedFrames);
        }
        Interlocked.Exchange(ref _sendProgress, null)?.TrySetResult();
    }

    public void WriterFailed()
    {
        Interlocked.Increment(ref owner.Current.WriterErrors);
        Volatile.Write(ref _sendFailure,
            new IOException("Socket writer failed"));
        Interlocked.Exchange(ref _sendProgress, null)?.TrySetResult();
    }

    public void Closed()
    {
        // Only the first call runs; later calls return at once.
        if (Interlocked.Exchange(ref _closed, 1) != 0) return;
        // Swapping in -1 reads the bytes still queued, so they are taken off the owner's egress
        // total, and blocks further Enqueued and Release updates.
        owner.EgressDelta(-Math.Max(0, Interlocked.Exchange(ref _currentBytes,
            -1)));
        owner.Disconnect(id);
        Interlocked.Exchange(ref _sendProgress, null)?.TrySetResult();
    }

    private readonly record struct FrameStamp(int Bytes, uint ReplyId,
        long ReceivedAt);

    public readonly struct ReplyScope : IDisposable
    {
        private readonly RequestMeasurement? _previous;

        internal ReplyScope(RequestMeasurement? previous) =>
            _previous = previous;

        public void Dispose() =>
            _replyCandidate = _previous;
    }

    /// <summary>
    /// Waits until all frames queued before the call are sent, throwing IOException on a send
    /// failure or close and TimeoutException when the timeout passes first.
    /// </summary>
    public async Task WaitForDrainAsync(TimeSpan timeout,
        CancellationToken cancellationToken = default)
    {
        var target = Volatile.Read(ref _enqueuedFrames);
        using var deadline = CancellationTokenSource
            .CreateLinkedTokenSource(cancellationToken);
        deadline.CancelAfter(timeout);
        try
        {
            while (true)
            {
                if (Volatile.Read(ref _sendFailure) is { } error)
                    throw new IOException("Socket send did not complete",
                        error);
                if (Volatile.Read(ref _closed) != 0)
                    throw new IOException(
                        "Connection closed before send completed");
                if (Volatile.Read(ref _completedFrames) >= target) return;
                var source = Volatile.Read(ref _sendProgress);
                if (source is null)
                {
                    // RunContinuationsAsynchronously keeps waiter continuations off the thread
                    // calling Sent or SentBatch. If another waiter published a source first,
                    // CompareExchange returns it and that one is shared.
                    var created = new TaskCompletionSource(
                        TaskCreationOptions.RunContinuationsAsynchronously);
                    source = Interlocked.CompareExchange(ref _sendProgress,
                        created, null) ?? created;
                }
                // State is read again after publishing the source, because a send finishing
                // between the first checks and publishing would have completed an older source or
                // none, and the wait would miss it.
                if (Volatile.Read(ref _completedFrames) < target &&
                    Volatile.Read(ref _sendFailure) is null &&
                    Volatile.Read(ref _closed) == 0)
                    await source.Task.WaitAsync(deadline.Token)
                        .ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException error) when (
            !cancellationToken.IsCancellationRequested)
        {
            // Only cancellation from the deadline becomes a TimeoutException; if the caller's own
            // token was cancelled, the OperationCanceledException passes through.
            throw new TimeoutException("Socket send deadline expired",
                error);
        }
    }

    /// <summary>
    /// Subtracts up to bytes from the queued total without going below zero, and does nothing when
    /// the counter is 0 or -1; e.g. 50 queued and a release of 80 takes off 50 and reports -50 to
    /// the owner.
    /// </summary>
    private void Release(int bytes)
    {
        long observed = Volatile.Read(ref _currentBytes);
        while (observed > 0)
        {
            var released = Math.Min(observed, bytes);
            var current = Interlocked.CompareExchange(ref _currentBytes,
                observed - released, observed);
            if (current == observed)
            {
                owner.EgressDelta(-released);
                break;
            }
            observed = current;
        }
    }
}

/// <summary>
/// Histogram with fixed upper bounds; RecordSince feeds it milliseconds, and sum, min and max are
/// kept as whole thousandths of the recorded value.
/// </summary>
public sealed class FixedHistogram
{
    /// <summary>
    /// The last bound is double.MaxValue, so with these bounds every finite value has a bucket.
    /// </summary>
    public static readonly double[] DefaultBounds = [
        .001, .002, .005, .01, .02, .05, .1, .2, .5, 1, 2, 3, 5, 8, 10, 15, 20,
        30, 40, 50, 60, 80, 100, 150, 200, 300, 500, 750, 1000, 2000, 3000,
        5000, 10000, 30000, 60000, double.MaxValue];
    private readonly double[] _bounds;
    private readonly long[] _buckets;
    private long _sumMicros;
    private long _maxMicros;
    private long _minMicros = long.MaxValue;

    public FixedHistogram() : this(DefaultBounds)
    {
    }

    public FixedHistogram(double[] bounds)
    {
        // Sorting and removing duplicates leaves the array unchanged only if it is already
        // strictly increasing; e.g. [1, 1, 2] fails because Distinct gives [1, 2].
        if (bounds.Length == 0 || bounds.Any(x => !double.IsFinite(x) || x <= 0)
            || !bounds.SequenceEqual(bounds.Order().Distinct()))
            throw new ArgumentException("Bounds must be positive, finite and strictly increasing.", nameof(bounds));
        _bounds = (double[])bounds.Clone();
        _buckets = new long[bounds.Length];
    }

    public void Record(double value)
    {
        if (!double.IsFinite(value) || value < 0) throw new ArgumentOutOfRangeException(nameof(value));
        // Capped at 2^53 before the cast to long.
        var micros = (long)Math.Min(value * 1000, 9.007199254740992e15);
        // A miss gives the complement of the first larger bound, so each bucket holds values up to
        // and including its bound; e.g. 0.003 lands in the .005 bucket at index 2. Values above
        // the last bound go into the last bucket.
        var index = Array.BinarySearch(_bounds, value);
        if (index < 0) index = ~index;
        Interlocked.Increment(ref _buckets[Math.Min(index, _buckets.Length - 1)]);
        Interlocked.Add(ref _sumMicros, micros);
        UpdateMin(ref _minMicros, micros);
        UpdateMax(ref _maxMicros, micros);
    }

    public void RecordSince(long start) =>
        Record(Stopwatch.GetElapsedTime(start).TotalMilliseconds);

    /// <summary>
    /// Raises target with a CAS loop, retrying only while value is still larger than what another
    /// thread stored.
    /// </summary>
    internal static void UpdateMax(ref long target, long value)
    {
        for (var observed = Volatile.Read(ref target); value > observed;)
        {
            var current = Interlocked.CompareExchange(ref target, value, observed);
            if (current == observed) break;
            observed = current;
        }
    }

    private static void UpdateMin(ref long target, long value)
    {
        for (var observed = Volatile.Read(ref target); value < observed;)
        {
            var current = Interlocked.CompareExchange(ref target, value, observed);
            if (current == observed) break;
            observed = current;
        }
    }

    public HistogramSnapshot Snapshot()
    {
        var counts = new long[_buckets.Length];
        for (var i = 0; i < counts.Length; i++) counts[i] = Volatile.Read(ref _buckets[i]);
        var count = counts.Sum();
        var max = Volatile.Read(ref _maxMicros) / 1000.0;
        double Quantile(double q)
        {
            if (count == 0) return 0;
            // Returns the upper bound of the first bucket whose running count reaches
            // ceil(count*q), capped by the max seen; e.g. 10 values with q .99 need all 10, and a
            // max of 7 in the bucket bounded by 8 gives 7.
            var target = (long)Math.Ceiling(count * q);
            var seen = 0L;
            for (var i = 0; i < counts.Length; i++)
                if ((seen += counts[i]) >= target) return Math.Min(_bounds[i], max);
            return max;
        }
        // With no values Min reports 0 instead of the long.MaxValue start value.
        return new HistogramSnapshot(count,
            Volatile.Read(ref _sumMicros) / 1000.0, count == 0
                ? 0
                : Volatile.Read(ref _minMicros) / 1000.0, max, Quantile(.5),
            Quantile(.99), (double[])_bounds.Clone(), counts);
    }
}

public sealed record HistogramSnapshot(long Count, double Sum, double Min,
    double Max, double P50, double P99, double[] Bounds, long[] Buckets);
