using System.Buffers;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using LansaNix.ClientHooks;

namespace LansaNix.Server.Voice;

/// <summary>Thrown when a frame violates the protocol.</summary>
public sealed class VoiceProtocolException : Exception
{
    /// <summary>
    /// Carries only a message; there is no error code.
    /// </summary>
    public VoiceProtocolException(string message) : base(message) { }
}

/// <summary>One voice socket, split into an async read loop and a writer task fed
/// by two bounded queues: a slow peer may only lose or end its own frames, never
/// stall the relay loop.</summary>
public sealed class VoiceConnection : IDisposable
{
    /// <summary>Queue bounds: past <see cref="MaxQueuedAudio"/> the oldest audio frame is
    /// dropped (voice is lossy); past <see cref="MaxQueuedControl"/> the connection is
    /// closed, since silently losing control frames is worse.</summary>
    public const int MaxQueuedAudio = 64;
    /// <summary>
    /// Control frames get a much larger bound than audio because overflowing it ends the
    /// connection.
    /// </summary>
    public const int MaxQueuedControl = 256;

    private readonly Socket _socket;
    private readonly NetworkStream _stream;
    private readonly CancellationTokenSource _cts = new();
    // The writer signal and the StopToken share _cts so writer sends
    // abort immediately on drop.
    private readonly object _sync = new();
    private readonly Queue<(byte Type, byte[] Payload)> _control = new();
    private readonly Queue<(byte Type, byte[] Payload)> _audio = new();
    private readonly SemaphoreSlim _signal = new(0);
    private volatile bool _closed;
    /// <summary>
    /// Once set, new sends are refused and the writer ends the connection as soon as the queues are
    /// empty.
    /// </summary>
    private volatile bool _closeAfterDrain;
    /// <summary>
    /// Volatile because the cipher is installed from the read side while the writer task reads it.
    /// </summary>
    private volatile VoiceCipher? _cipher;
    private volatile bool _chatForbidden;

    public VoiceConnection(Socket socket)
    {
        _socket = socket;
        // ownsSocket is false, so disposing the stream leaves the socket alone; Dispose closes
        // both.
        _stream = new NetworkStream(socket, ownsSocket: false);
        // Throws if the socket has no remote endpoint, so only accepted, connected sockets may be
        // passed in.
        RemoteAddress = ((IPEndPoint)socket.RemoteEndPoint!).Address;
        SpeakerOn = true;
        // The activity clock starts at construction, so a peer that never sends a frame still ages
        // out.
        LastActivityAtMs = Environment.TickCount64;
    }

    public System.Net.IPAddress RemoteAddress { get; }

    /// <summary>The end condition for the relay loops: explicit connection teardown
    /// or shutdown.</summary>
    public CancellationToken StopToken => _cts.Token;

    /* ---- session state ---- */
    public bool Authed { get; set; }
    public string? Account { get; set; }
    /// <summary>Who the connection speaks as. Audio and channel authority use this, not names the peer sends.</summary>
    public long RoleId { get; set; }
    public VoiceRateLimiter? RateLimiter { get; set; }
    /// <summary>Installed once the ticket is authenticated; from then on frames are sealed and opened with it.</summary>
    public VoiceCipher? Cipher
    {
        get => _cipher;
        set => _cipher = value;
    }
    public VoiceRateLimiter? ControlLimiter { get; set; }
    public long RoomId { get; set; }
    public bool MicWanted { get; set; }
    public bool MicOn { get; set; }
    public bool ChatForbidden
    {
        get => _chatForbidden;
        set => _chatForbidden = value;
    }
    public bool SpeakerOn { get; set; }
    public bool Speaking { get; set; }
    /// <summary>Idle eviction is defined from the last valid frame the server
    /// actually processed, not socket bytes.</summary>
    public long LastAudioAtMs { get; set; }
    public long LastActivityAtMs { get; set; }
    public void Touch() => LastActivityAtMs = Environment.TickCount64;

    /* ---- read side ---- */

    /// <summary>Reads one whole frame, unsealed when a cipher is installed.</summary>
    public async Task<(byte Type, byte[] Payload)> ReadFrameAsync(int maxPayload, CancellationToken ct)
    {
        // The cipher is read once, so the size limit and the decryption use the same key even if
        // one is installed during the read.
        VoiceCipher? cipher = _cipher;
        (byte type, byte[] payload) = await VoiceFrame.ReadAsync(_stream, maxPayload + (cipher is null ? 0 : 24), ct);
        // Before a cipher is installed, frames are taken as plaintext.
        if (cipher is null) return (type, payload);
        byte[]? opened = cipher.Open(type, payload);
        // A frame that fails authentication proves the two ends do not share a key, so nothing after it is worth reading.
        return opened is null ? throw new VoiceProtocolException("frame failed authentication") : (type, opened);
    }

    /* ---- outgoing frames (enqueue is cheap and never blocks the relay loop) ---- */

    public void SendAuthOk() => Enqueue(129, []);

    /// <summary>The result code is paired with a channel name so the client
    /// can log what it is in. Name cannot exceed
    /// what the wire carries anyway, so an over length name is cut, not wrapped.</summary>
    public void SendJoinResult(byte code, string channel)
    {
        // Non-ASCII characters become '?'. The name is cut to 255 characters to fit the one-byte
        // length prefix; for example, 300 characters are sent as 255.
        byte[] name = System.Text.Encoding.ASCII.GetBytes(channel.Length > 255
            ? channel[..255]
            : channel);
        byte[] payload = new byte[2 + name.Length];
        payload[0] = code;
        payload[1] = (byte)name.Length;
        name.CopyTo(payload, 2);
        Enqueue(130, payload);
    }

    public void SendMemberChange(long roleId, bool joined)
    {
        byte[] p = new byte[9];
        BinaryPrimitives.WriteInt64LittleEndian(p, roleId);
        p[8] = (byte)(joined ? 1 : 0);
        Enqueue(131, p);
    }

    public void SendMicState(long roleId, bool on)
    {
        byte[] p = new byte[9];
        BinaryPrimitives.WriteInt64LittleEndian(p, roleId);
        p[8] = (byte)(on ? 1 : 0);
        Enqueue(133, p);
    }

    /// <summary>A peer's start/stop speaking transition, so the client can show who
    /// is talking.</summary>
    public void SendVad(long roleId, bool speaking)
    {
        byte[] p = new byte[9];
        BinaryPrimitives.WriteInt64LittleEndian(p, roleId);
        p[8] = (byte)(speaking ? 1 : 0);
        Enqueue(134, p);
    }

    public void SendPong() => Enqueue(135, []);

    /// <summary>Graceful sibling of Close: the kick notice and everything queued ahead
    /// of it still arrive, then the send side is shut down and the socket closed
    /// after a short delay. No-op once closed or already kicked.</summary>
    public bool Kicked => _closeAfterDrain;

    public void Kick(byte code)
    {
        // The check and the flag are set together under the lock, so a second Kick or a racing
        // Close cannot queue a second notice.
        lock (_sync)
        {
            if (_closed || _closeAfterDrain) return;
            _audio.Clear(); // speech nobody is left to hear would only stand in the path
            // The notice bypasses MaxQueuedControl, so a full control queue cannot stop a kick
            // from being sent.
            _control.Enqueue(((byte)136, [code]));
            _closeAfterDrain = true;
        }
        // The signal is released outside the lock; this one wakes the writer to send the notice.
        _signal.Release();
    }

    /* Audio payload: speaker role id (int64 LE), sequence (uint16 LE), then the
     * Opus frame. Seq is the sender's frame counter, so gaps must be survived
     * rather than assumed away. */
    public static byte[] BuildAudioPayload(long speaker, ushort seq, ReadOnlySpan<byte> opus)
    {
        // Layout is the 8-byte speaker, 2-byte sequence, then Opus. For example, a 60-byte Opus
        // frame gives a 70-byte payload.
        byte[] p = new byte[10 + opus.Length];
        BinaryPrimitives.WriteInt64LittleEndian(p, speaker);
        BinaryPrimitives.WriteUInt16LittleEndian(p.AsSpan(8, 2), seq);
        opus.CopyTo(p.AsSpan(10));
        return p;
    }

    public void SendAudio(byte[] payload)
    {
        lock (_sync)
        {
            if (_closed || _closeAfterDrain) return;
            // Dropping the oldest frame keeps the newest speech and holds the queue at 64 entries.
            if (_audio.Count >= MaxQueuedAudio) _audio.Dequeue(); // room voice is lossy
            _audio.Enqueue(((byte)132, payload));
        }
        _signal.Release();
    }

    private void Enqueue(byte type, byte[] payload)
    {
        lock (_sync)
        {
            if (_closed || _closeAfterDrain) return;
            // Closes under the lock already held, so the overflow close cannot interleave with
            // another enqueue.
            if (_control.Count >= MaxQueuedControl) { CloseLocked(); return; } // silent loss is worse
            _control.Enqueue((type, payload));
        }
        _signal.Release();
    }

    /* ---- write side: the single writer task owns stream output ---- */

    public async Task RunWriterAsync()
    {
        try
        {
            // Each release of the signal corresponds to one queued frame, so each pass takes one
            // frame; passes for frames dropped from the queue find nothing.
            while (!_cts.IsCancellationRequested)
            {
                await _signal.WaitAsync(_cts.Token);
                (byte Type, byte[] Payload)? next;
                bool drained;
                lock (_sync)
                {
                    // Control frames always go first, so audio never delays state changes or the
                    // kick notice.
                    next = _control.Count > 0 ? _control.Dequeue()
                        : _audio.Count > 0 ? _audio.Dequeue() : null;
                    // drained is taken under the same lock as the dequeue, so a frame enqueued
                    // later is not overlooked.
                    drained = _control.Count == 0 && _audio.Count == 0 && _closeAfterDrain;
                }
                if (next is var (type, payload))
                {
                    // A fresh read of the cipher, so frames queued before authentication go out
                    // sealed once a key is installed.
                    VoiceCipher? cipher = _cipher;
                    await _stream.WriteAsync(VoiceFrame.Write(
                        type, cipher is null ? payload : cipher.Seal(type, payload)), _cts.Token);
                }
                // Graceful exit only once drained past the notice: abortive
                // close while it was still queued is exactly the hard reset
                // the kick notice exists to avoid.
                if (drained && _closeAfterDrain) { EndAfterKick(); return; }
            }
        }
        catch (Exception ex) when (
            ex is OperationCanceledException or IOException or SocketException or ObjectDisposedException) { }
    }

    /// <summary>Half-close the write side so the already queued notice and everything
    /// ahead of it still reach the peer, then close the socket after
    /// <see cref="KickedCloseDelay"/> unless the connection closes first. A failed
    /// shutdown takes the abortive path.</summary>
    public static readonly TimeSpan KickedCloseDelay = TimeSpan.FromSeconds(2);
    /// <summary>
    /// Runs on the writer task after the kick notice has been written.
    /// </summary>
    private void EndAfterKick()
    {
        // Closing only the send side delivers everything already written, then end-of-stream,
        // instead of a reset.
        try { _socket.Shutdown(SocketShutdown.Send); }
        catch (Exception ex) when (ex is SocketException or ObjectDisposedException)
        {
            Close();
            return;
        }
        // Cancelling _cts through Close ends the delayed close early.
        _ = CloseAfterDelayAsync(_cts.Token);
    }

    private async Task CloseAfterDelayAsync(CancellationToken closed)
    {
        // A cancelled delay means the connection already closed, so nothing is left to do.
        try { await Task.Delay(KickedCloseDelay, closed); }
        catch (OperationCanceledException) { return; }
        Close();
    }

    /// <summary>
    /// Idempotent close: cancels the writer/wait loops, closes the socket.
    /// Enqueues racing a close drop under the queue lock -- an Opus frame
    /// queued into a closed connection is simply gone.
    /// </summary>
    public void Close()
    {
        lock (_sync)
            CloseLocked();
    }

    private void CloseLocked()
    {
        // Idempotent: later calls return here, so Close can be called from any path.
        if (_closed) return;
        _closed = true;
        // Cancellation wakes the writer's WaitAsync and any pending read or write using StopToken.
        try { _cts.Cancel(); } catch (ObjectDisposedException) { }
        try { _socket.Close(); } catch { /* already gone */ }
    }

    /// <summary>
    /// Close runs first so the loops are cancelled before their resources are disposed.
    /// </summary>
    public void Dispose()
    {
        Close();
        _stream.Dispose();
        _socket.Dispose();
        _cts.Dispose();
        _signal.Dispose();
        _cipher?.Dispose();
    }
}
