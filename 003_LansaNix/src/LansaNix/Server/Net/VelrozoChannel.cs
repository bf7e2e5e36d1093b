using System.Buffers;
using System.Buffers.Binary;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Channels;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Diagnostics;

namespace LansaNix.Server.Net;

/// <summary>One connection. Reads run in RunAsync; sends are queued and drained by one
/// writer task per connection, batched per drain.</summary>
public sealed class VelrozoChannel : IAsyncDisposable
{
    public delegate ValueTask FrameHandler(VelrozoChannel channel, ushort index, ReadOnlyMemory<byte> body);

    private const int MaxFrame = 1024 * 1024;

    /// <summary>
    /// Checked before each frame is added, so one large frame can push a batch past this.
    /// </summary>
    private const int MaxSendBatch = 256 * 1024;

    private readonly Socket _socket;
    private readonly ILogger? _log;
    private readonly Task _writer;
    private long _queuedBytes;
    private int _overflowed;
    private int _closing;
    private StreamConvertor? _convertor;
    private bool _inboundConverted;
    private bool _switchInboundAfterCurrentFrame;
    private int _inflatedFromRead;
    private bool _plaintextNextSend;

    /// <summary>
    /// A Due of 0 means the frame is ready at once. WriteLoopAsync is the only reader.
    /// </summary>
    private readonly Channel<(byte[] Frame, StreamConvertor? Convertor, long Due)> _outbound =
        Channel.CreateUnbounded<(byte[] Frame, StreamConvertor? Convertor, long Due)>(new UnboundedChannelOptions { SingleReader = true });

    private readonly MemoryStream _pending = new();

    public string Remote { get; }

    /// <summary>The address this connection came in on, with IPv4-mapped addresses unwrapped.</summary>
    public IPAddress? LocalAddress { get; }

    public ConnectionMetrics? Metrics { get; init; }

    /// <summary>How long a queued frame waits before it is due for sending. 0 (default)
    /// sends whatever is queued at once.</summary>
    public TimeSpan SendDelay { get; set; }

    public VelrozoChannel(Socket socket, ILogger? log)
    {
        _socket = socket;
        _log = log;
        Remote = socket.RemoteEndPoint?.ToString() ?? "?";
        LocalAddress = (socket.LocalEndPoint as IPEndPoint)?.Address is { } local
            && local.IsIPv4MappedToIPv6 ? local.MapToIPv4() : (socket.LocalEndPoint as IPEndPoint)?.Address;
        // Started here so that when the writer ends, its finally aborts the connection.
        _writer = Task.Run(WriteLoopAsync);
    }

    /// <summary>State the host attaches to this connection.</summary>
    public object? Session { get; set; }

    /// <summary>True once EnableConvertor has been called.</summary>
    public bool Encrypted => _convertor is not null;

    /// <summary>Converts the connection to transport encryption: outbound packets are deflated
    /// and RC4'd with the mirrored key, inbound bytes after the current frame inflate first.</summary>
    /// <param name="plaintextNextSend">Leaves the next queued frame unconverted.</param>
    public void EnableConvertor(byte[] sessionKey, bool plaintextNextSend = false)
    {
        _convertor = new StreamConvertor(sessionKey);
        // The inbound switch waits until the current frame's handler returns. Bytes behind that
        // frame are then treated as ciphertext.
        _switchInboundAfterCurrentFrame = true;
        // Only the first frame queued after this call skips conversion.
        _plaintextNextSend = plaintextNextSend;
    }

    /// <summary>Outbound backlog above this means the peer is not reading; the connection
    /// is reset instead.</summary>
    private const long MaxQueuedBytes = 8 * 1024 * 1024;

    /// <summary>Upper bound on inflated bytes per socket read; a zlib stream that expands
    /// past this is dropped rather than ballooning server memory.</summary>
    private const int MaxInflatedPerRead = 4 * 1024 * 1024;

    public bool PeerClosed
    {
        get
        {
            if (Volatile.Read(ref _closing) != 0)
            {
                return true;
            }
            try
            {
                // Readable-with-zero-available is EOF.
                return _socket.Poll(0, SelectMode.SelectRead) && _socket.Available == 0;
            }
            catch (Exception exception) when (exception is SocketException or ObjectDisposedException)
            {
                return true;
            }
        }
    }

    /// <summary>The read loop. Awaits readability with a zero-byte receive before renting
    /// a buffer.</summary>
    public async Task RunAsync(FrameHandler handler, CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            // A zero-byte receive waits for data without holding a pooled buffer while the
            // connection is idle.
            await _socket.ReceiveAsync(Memory<byte>.Empty, SocketFlags.None, ct);
            byte[] buffer = ArrayPool<byte>.Shared.Rent(16384);
            int read;
            try
            {
                read = await _socket.ReceiveAsync(buffer.AsMemory(0, 16384), SocketFlags.None, ct);
                Metrics?.ReceivedBytes(read);
                if (read == 0)
                {
                    // A zero-byte read means the peer closed.
                    Volatile.Write(ref _closing, 1);
                    break;
                }
                if (_inboundConverted)
                {
                    BeginConverted(buffer.AsSpan(0, read));
                }
                else
                {
                    _pending.Write(buffer, 0, read);
                }
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(buffer);
            }
            // Runs after the buffer is returned, because draining only reads _pending.
            await DrainFramesAsync(handler);
        }
    }

    /// <summary>Splits every complete frame out of the staging buffer and dispatches it.
    /// Frame bodies stay copies: handlers decode them after we compact the buffer under later
    /// reads, so spans into it would corrupt.</summary>
    private async Task DrainFramesAsync(FrameHandler handler)
    {
        int offset = 0;
        try
        {
            while (true)
            {
                // Re-read on every pass, since InflateMore can grow and replace the backing array.
                byte[] staging = _pending.GetBuffer(); int available = (int)_pending.Length - offset;
                // A frame is a 4-byte LE size, a 2-byte LE index, then the body. Size 10 means an
                // 8-byte body in a 14-byte frame.
                int size = available < 4 ? 0 : BinaryPrimitives.ReadInt32LittleEndian(staging.AsSpan(offset));
                if (available >= 4)
                {
                    // A bad size throws out of RunAsync and ends the read loop.
                    if (size is < 2 or > MaxFrame) throw new InvalidDataException($"bad frame size {size} from {Remote}");
                }
                if (available < 4 || available < 4 + size)
                {
                    // For plaintext, wait for the next socket read. For converted input, keep
                    // pulling from the inflater until it is dry.
                    if (!_inboundConverted) break;
                    // Compacting first makes the inflated bytes land right after the partial
                    // frame.
                    offset = Compact(offset); if (InflateMore()) continue; break;
                }
                // size counts the index and the body.
                ushort index = BinaryPrimitives.ReadUInt16LittleEndian(staging.AsSpan(offset + 4));
                byte[] body = staging.AsSpan(offset + 6, size - 2).ToArray();
                offset += 4 + size;
                Metrics?.ReceivedFrame();
                await handler(this, index, body);
                if (_switchInboundAfterCurrentFrame)
                {
                    _switchInboundAfterCurrentFrame = false;
                    // Bytes still in _pending after the switch frame were never inflated, so they
                    // go through the decrypt and inflate path.
                    _inboundConverted = true;
                    // Only bytes that arrived after the switch frame take the zlib path.
                    byte[] withheld = _pending.GetBuffer().AsSpan(offset, (int)_pending.Length - offset).ToArray();
                    _pending.SetLength(0);
                    offset = 0;
                    BeginConverted(withheld);
                }
            }
        }
        finally
        {
            // Consumed bytes are dropped even if a handler or a size check throws.
            Compact(offset);
        }
    }

    private void BeginConverted(ReadOnlySpan<byte> received)
    {
        _convertor!.BeginInput(received);
        // The limit counts per socket read, so a 16 KiB read that inflates past 4 MiB throws.
        _inflatedFromRead = 0;
    }

    private bool InflateMore()
    {
        ReadOnlySpan<byte> inflated = _convertor!.ReadInput();
        if (inflated.IsEmpty) return false;
        _inflatedFromRead += inflated.Length;
        if (_inflatedFromRead > MaxInflatedPerRead)
        {
            throw new InvalidDataException($"one read inflates past {MaxInflatedPerRead} bytes from {Remote}");
        }
        _pending.Write(inflated);
        return true;
    }
    private int Compact(int offset)
    {
        if (offset > 0)
        {
            byte[] staging = _pending.GetBuffer(); int tail = (int)_pending.Length - offset;
            Buffer.BlockCopy(staging, offset, staging, 0, tail); _pending.SetLength(tail);
        }
        // With Position at the end, later writes append.
        _pending.Position = _pending.Length; return 0;
    }

    public Task SendAsync(ushort index, IMessage message) => SendRawAsync(index, message.ToByteArray());

    public Task SendRawAsync(ushort index, ReadOnlyMemory<byte> body) => SendFrameAsync(Frame(index, body.Span));

    public static byte[] Frame(ushort index, ReadOnlySpan<byte> body)
    {
        byte[] framed = new byte[6 + body.Length];
        BinaryPrimitives.WriteInt32LittleEndian(framed, body.Length + 2);
        BinaryPrimitives.WriteUInt16LittleEndian(framed.AsSpan(4), index);
        body.CopyTo(framed.AsSpan(6));
        return framed;
    }

    /// <summary>Queues a frame for the writer task. Past MaxQueuedBytes we fail visibly
    /// (the connection is reset) rather than dropping silently.</summary>
    public Task SendFrameAsync(byte[] frame)
    {
        // Reserve first and undo on overflow, so concurrent senders cannot both slip under the
        // limit.
        if (Interlocked.Add(ref _queuedBytes, frame.Length) > MaxQueuedBytes)
        {
            Interlocked.Add(ref _queuedBytes, -frame.Length);
            // Only the first overflow logs and resets. The frame itself is dropped.
            if (Interlocked.Exchange(ref _overflowed, 1) == 0)
            {
                _log?.LogWarning("{Remote}: {Bytes} bytes queued, the client is not reading; resetting the connection", Remote, Interlocked.Read(in _queuedBytes));
                AbortReset();
            }
            return Task.CompletedTask;
        }
        // Deflate happens at dequeue, so consecutive dequeues sharing one zlib state stay in
        // send order. The synchronous section keeps the pairing tie-free, and the
        // timestamp is computed here so the batching window measures from the send.
        lock (_outbound)
        {
            StreamConvertor? convertor = _plaintextNextSend ? null : _convertor;
            _plaintextNextSend = false;
            Metrics?.Enqueued(frame.Length);
            // With SendDelay 5 ms and a frequency of 10,000,000, this is now plus 50,000 ticks.
            long due = SendDelay > TimeSpan.Zero
                ? Stopwatch.GetTimestamp() + (long)(SendDelay.TotalSeconds * Stopwatch.Frequency)
                : 0;
            // Writes to an unbounded channel fail only once the writer is completed, so the
            // reserved bytes are released.
            if (!_outbound.Writer.TryWrite((frame, convertor, due)))
            {
                Interlocked.Add(ref _queuedBytes, -frame.Length);
            }
        }
        return Task.CompletedTask;
    }

    public long QueuedBytes => Interlocked.Read(in _queuedBytes);

    public void Abort()
    {
        Volatile.Write(ref _closing, 1);
        _outbound.Writer.TryComplete();
        try { _socket.Shutdown(SocketShutdown.Both); } catch (Exception exception) when (exception is SocketException or ObjectDisposedException) { }
    }

    /// <summary>Close without resetting anything queued: the queue drains first, and the
    /// connection is reset only if it has not flushed within two seconds.</summary>
    public void AbortAfterFlush()
    {
        Volatile.Write(ref _closing, 1);
        _outbound.Writer.TryComplete();
        _ = ResetUnlessFlushedAsync();
    }

    private async Task ResetUnlessFlushedAsync()
    {
        // If the writer ends within two seconds, the queue was flushed.
        if (await Task.WhenAny(_writer, Task.Delay(TimeSpan.FromSeconds(2))) != _writer) AbortReset();
    }

    /// <summary>Close that discards queued output and sends RST instead of FIN: an error
    /// banner still sitting in the queue would otherwise be flushed ahead of the close.</summary>
    public void AbortReset()
    {
        Volatile.Write(ref _closing, 1);
        _outbound.Writer.TryComplete();
        try
        {
            // A zero linger makes Close send RST and discard unsent data.
            _socket.LingerState = new LingerOption(true, 0);
            _socket.Close();
        }
        catch (Exception exception) when (exception is SocketException or ObjectDisposedException) { }
    }

    private async Task WriteLoopAsync()
    {
        try
        {
            var batch = new MemoryStream();
            var reader = _outbound.Reader;
            while (await reader.WaitToReadAsync())
            {
                // Read once per batch, so a change to SendDelay applies from the next batch.
                bool delayed = SendDelay > TimeSpan.Zero;
                if (delayed && reader.TryPeek(out var head)) await WaitUntilAsync(head.Due);
                batch.SetLength(0);
                int frames = 0;
                // TryRead comes last so that a frame is not consumed when the size or due check
                // stops the batch.
                while (batch.Length < MaxSendBatch && (!delayed || IsDue(reader)) && reader.TryRead(out var next))
                {
                    Interlocked.Add(ref _queuedBytes, -next.Frame.Length);
                    // Conversion happens at dequeue, in queue order, because the deflate and RC4
                    // state is sequential.
                    if (next.Convertor is not null) next.Convertor.ConvertOutput(next.Frame, batch); else batch.Write(next.Frame);
                    ++frames;
                }
                Memory<byte> offered = batch.GetBuffer().AsMemory(0, (int)batch.Length);
                int calls = 0, partial = 0, sent = 0;
                while (sent < offered.Length)
                {
                    int wrote = await _socket.SendAsync(offered[sent..], SocketFlags.None);
                    // A send of zero bytes is treated as a reset.
                    if (wrote <= 0) throw new SocketException((int)SocketError.ConnectionReset);
                    ++calls;
                    if (wrote < offered.Length - sent) ++partial;
                    sent += wrote;
                }
                Metrics?.SentBatch(frames, offered.Length, calls, partial);
                // One rare oversized packet should not pin a large scratch buffer
                // for the connection's lifetime (batches stay cleared, so nothing gets copied).
                if (batch.Capacity > 32 * 1024) batch = new MemoryStream();
            }
        }
        catch (Exception exception) when (exception is SocketException or ObjectDisposedException)
        {
            Metrics?.WriterFailed();
            _log?.LogDebug("send to {Remote} stopped: {Error}", Remote, exception.Message);
        }
        catch (Exception exception)
        {
            Metrics?.WriterFailed();
            _log?.LogWarning(exception, "send to {Remote} failed", Remote);
        }
        finally
        {
            // However the writer ends, the socket is shut down.
            Abort();
        }
    }

    private static async Task WaitUntilAsync(long dueTimestamp)
    {
        // This is due minus now, so it is zero or negative once the head frame is already due.
        TimeSpan wait = Stopwatch.GetElapsedTime(Stopwatch.GetTimestamp(), dueTimestamp);
        if (wait > TimeSpan.Zero) await Task.Delay(wait);
    }

    /// <summary>Whether the queue's head frame's send time has arrived.</summary>
    private static bool IsDue(ChannelReader<(byte[] Frame, StreamConvertor? Convertor, long Due)> reader) =>
        reader.TryPeek(out var head) && head.Due <= Stopwatch.GetTimestamp();

    public async ValueTask DisposeAsync()
    {
        Volatile.Write(ref _closing, 1);
        _outbound.Writer.TryComplete();
        // Waits at most two seconds for queued output before shutting down.
        await Task.WhenAny(_writer, Task.Delay(TimeSpan.FromSeconds(2)));
        try
        {
            _socket.Shutdown(SocketShutdown.Both);
        }
        catch (Exception exception) when (exception is SocketException or ObjectDisposedException) { }
        _socket.Dispose();
        Metrics?.Closed();
    }
}
