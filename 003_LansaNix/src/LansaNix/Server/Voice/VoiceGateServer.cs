using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.ClientHooks;
using LansaNix.Server.Game;

namespace LansaNix.Server.Voice;

/// The voice gate: a single port, concurrent per-connection tasks. Each handshake consumes one
/// single-use login ticket for a role still in the game; the connection then joins and leaves
/// rooms, sets its mic and speaker, and has its audio relayed to the listeners of its own room.
public sealed class VoiceGateServer(
    IOptions<ServerOptions> options,
    VoiceTicketRegistry tickets,
    VoiceRooms rooms,
    SessionRegistry sessions,
    GameLoop loop,
    GmCommands gm,
    ILogger<VoiceGateServer> log) : BackgroundService
{
    /// <summary>
    /// Live connection count per source address; entries are removed when they fall back to zero.
    /// </summary>
    private readonly ConcurrentDictionary<IPAddress, int> _perIp = new();
    /// <summary>
    /// Consecutive connections per address that ended without a valid Auth; cleared on the first
    /// success.
    /// </summary>
    private readonly ConcurrentDictionary<IPAddress, int> _failedAuth = new();
    /// Addresses temporarily refused, mapped to when the ban lapses. Only ever spent on
    /// quota-burning abuse.
    private readonly ConcurrentDictionary<IPAddress, long> _bannedUntilMs = new();
    private int _connectionCount;
    private static readonly TimeSpan DrainTimeout = TimeSpan.FromSeconds(5);
    /// One minute: well past a client retry, short enough to never look like a real ban.
    private const long IpBanDurationMs = 60_000;
    private const int BanMapPurgeSize = 256;
    /// Every admitted connection's serve task, so shutdown closes and drains them instead of
    /// dropping their sockets unsent.
    private readonly ConcurrentDictionary<VoiceConnection, Task> _serves = new();
    private readonly CancellationTokenSource _stopping = new();
    private Socket? _listener;

    public override Task StartAsync(CancellationToken cancellationToken)
    {
        var cfg = options.Value;
        // A non-positive port disables the gate: no listener, so ExecuteAsync returns at once.
        if (cfg.Voice.Port <= 0) return base.StartAsync(cancellationToken);
        var address = cfg.ListenAddress();
        var listener = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            listener.Bind(new IPEndPoint(address, cfg.Voice.Port));
            listener.Listen(128);
        }
        catch
        {
            // The socket is disposed on bind or listen failure so a failed start does not leak it.
            listener.Dispose();
            throw;
        }
        _listener = listener;
        gm.Register("voicedrop", "(voice relay test aid: drops your voice connection; the client reconnects)",
            async (GameSession session, string[] _) =>
            {
                var connection = session.Account == null ? null : rooms.ConnectionOf(session.Account);
                connection?.Close();
                await GmCommands.ReplyAsync(session, connection == null ? "No voice connection." : "Voice connection dropped.");
            });
        log.LogInformation("VoiceGate listening on {Address}:{Port}", address, cfg.Voice.Port);
        return base.StartAsync(cancellationToken);
    }

    protected override async Task ExecuteAsync(CancellationToken ct)
    {
        if (_listener == null) return;
        // The accept loop owns the listener from here and disposes it when the loop ends.
        using var listener = _listener;
        while (!ct.IsCancellationRequested)
        {
            Socket? socket;
            try
            {
                socket = await listener.AcceptAsync(ct);
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                return;
            }
            catch (SocketException ex)
            {
                // Accept failed with the process staying up: log it and retry rather than let the
                // exception surface and take the host down over one failed accept.
                log.LogWarning("VoiceGate accept failed: {Error}", ex.SocketErrorCode);
                // A short pause keeps a persistent accept error from spinning the loop.
                try { await Task.Delay(100, ct); }
                catch (OperationCanceledException) { return; }
                continue;
            }
            // A peer that reset right after connecting can fail the option; it ends only itself.
            try { socket.NoDelay = true; }
            catch (SocketException) { socket.Dispose(); continue; }
            Admit(socket);
            // Ownership has passed to Admit, which disposes or hands the socket to a connection.
            socket = null;
        }
    }

    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        // Set before the base stop so Admit refuses sockets accepted during shutdown.
        _stopping.Cancel();
        await base.StopAsync(cancellationToken);
        // Every serve task sees its connection closed: the peer learns the gate is gone, and
        // nothing server-side outlives the host.
        foreach (var connection in _serves.Keys) connection.Close();
        // The host waits at most the drain timeout for the serve tasks to finish.
        var drained = Task.WhenAll(_serves.Values);
        // Returns after the drain timeout even if serve tasks are still running; they are only
        // logged.
        if (await Task.WhenAny(drained, Task.Delay(DrainTimeout, cancellationToken)) != drained)
            log.LogWarning("VoiceGate drain timed out with {Count} connection(s) left", _serves.Count);
    }

    /// Per-IP and global caps. Over a cap the socket closes immediately so the accept loop answers
    /// at once; over budget it never occupies a worker. A peer sitting pre-Auth is dropped by the
    /// first-frame timeout, freeing its slot.
    private void Admit(Socket socket)
    {
        var remote = (socket.RemoteEndPoint as IPEndPoint)?.Address ?? IPAddress.None;
        var opts = options.Value.Voice;
        // Both counters are incremented before checking, so every refusal path must call Release
        // to undo them.
        var perIp = _perIp.AddOrUpdate(remote, static _ => 1, static (_, n) => n + 1) > opts.MaxConnectionsPerIp;
        var total = Interlocked.Increment(ref _connectionCount) > opts.MaxConnections;
        // A banned address still counted above; Release below balances it.
        if (IsBanned(remote) || perIp || total || _stopping.IsCancellationRequested)
        {
            Release(remote);
            socket.Dispose();
            return;
        }
        var connection = new VoiceConnection(socket)
        {
            RateLimiter = new VoiceRateLimiter(opts.FramesPerSecond, opts.Burst),
            ControlLimiter = new VoiceRateLimiter(opts.ControlPerSecond, opts.ControlBurst),
        };
        // The task is created unstarted so it is in _serves before it can run and remove itself in
        // its finally.
        var work = new Task<Task>(() => RunAsync(connection, remote));
        _serves[connection] = work.Unwrap();
        work.Start(TaskScheduler.Default);
    }

    private async Task RunAsync(VoiceConnection connection, IPAddress remote)
    {
        // The writer first, so anything failing mid-serve is answered through the same queue.
        var writer = Task.Run(connection.RunWriterAsync);
        try
        {
            await ServeAsync(connection);
        }
        catch (Exception ex) when (ex is VoiceProtocolException or IOException or SocketException or OperationCanceledException or ObjectDisposedException)
        {
            // A hostile or vanished peer is normal, ever-present traffic.
        }
        catch (Exception ex)
        {
            log.LogError(ex, "VoiceGate: {Remote} failed", remote);
        }
        finally
        {
            // Room presence first, so teammates hear the departure even if the socket teardown
            // then fails.
            Cleanup(connection);
            connection.Close();
            // Drain the writer's lingering close queue from outside, whatever it is doing.
            try { await writer; } catch (Exception ex) { log.LogError(ex, "VoiceGate: writer for {Remote} faulted", remote); }
            connection.Dispose();
            // A successful Auth forgives earlier failures from the same address.
            if (connection.Authed) _failedAuth.TryRemove(remote, out _);
            // Skipped during shutdown, so closing connections are not counted as failed logins.
            else if (!_stopping.IsCancellationRequested) CountFailedAuth(remote);
            // Release runs after the writer has drained, so the slot frees only once the socket is
            // fully done.
            Release(remote);
            // Removed last, so StopAsync's drain also waits for this cleanup.
            _serves.TryRemove(connection, out _);
        }
    }

    private async Task ServeAsync(VoiceConnection connection)
    {
        var opts = options.Value.Voice;
        // Headroom over the configured payload cap.
        var maxPayload = opts.MaxPayload + 64;
        using var idle = StartIdleWatchdog(connection, TimeSpan.FromSeconds(opts.IdleTimeoutSeconds));

        using var live = CancellationTokenSource.CreateLinkedTokenSource(connection.StopToken, _stopping.Token);
        (byte Type, byte[] Payload) frame;
        using (var firstFrame = CancellationTokenSource.CreateLinkedTokenSource(live.Token))
        {
            // Only the first frame has this deadline; later reads are bounded by the idle
            // watchdog.
            firstFrame.CancelAfter(TimeSpan.FromSeconds(opts.FirstFrameTimeoutSeconds));
            try
            {
                frame = await connection.ReadFrameAsync(maxPayload, firstFrame.Token);
            }
            catch (OperationCanceledException)
            {
                // Idle on Auth: the connection is dropped.
                return;
            }
        }
        connection.Touch();
        // Any first frame other than Auth (type 0x01) ends the connection without a reply.
        if (frame.Type != 0x01 || !await HandleAuthAsync(connection, frame.Payload)) return;

        while (!live.IsCancellationRequested)
        {
            frame = await connection.ReadFrameAsync(maxPayload, live.Token);
            // A kick in flight must not let queued control frames re-join a room the client just
            // left: the loop ends at the reader's next read, but this iteration may already be here.
            if (connection.Kicked) break;
            connection.Touch();
            // Audio bypasses the control bucket: it has its own flood kick, so a control burst must
            // not starve the relay.
            if (frame.Type != 0x05 && !TakeControl(connection)) continue;
            switch (frame.Type)
            {
                case 0x02:
                    await HandleJoinAsync(connection, frame.Payload);
                    break;
                case 0x03:
                    HandleLeave(connection);
                    break;
                case 0x04:
                    HandleMic(connection, frame.Payload);
                    break;
                case 0x08:
                    HandleSpeaker(connection, frame.Payload);
                    break;
                case 0x05:
                    HandleAudio(connection, frame.Payload);
                    break;
                case 0x06:
                    connection.SendPong();
                    break;
            }
        }
    }

    /// Validates and consumes the login ticket, sets the connection's cipher from the ticket's
    /// client secret, and answers AuthOk. Returns false, and so drops the connection, on anything wrong.
    private async Task<bool> HandleAuthAsync(VoiceConnection connection, byte[] payload)
    {
        // Layout: 1 version + 8 roleId + 16 ticket + 16 key blob = 41 bytes; only version 2 is
        // accepted.
        if (payload.Length != 41 || payload[0] != 2) return false; // version, roleId i64, ticket[16], key blob[16]
        var roleId = BinaryPrimitives.ReadInt64LittleEndian(payload.AsSpan(1, 8));
        var nonce = payload[9..25];
        // Consume spends the ticket, so a replayed handshake with the same ticket is refused here.
        var claim = tickets.Consume(roleId, nonce, payload[25..]);
        if (claim == null) return false;
        // The role must still own the handshake across the game thread. A takeover landing
        // between the two steps cannot revoke this ticket from the old GameSession, but it
        // fails here instead.
        var account = claim.Account;
        // Both the account and the role id must match a live session; the lookup runs on the game
        // thread.
        if (!await loop.InvokeAsync(() => Task.FromResult(sessions.All().Any(s =>
                string.Equals(s.Account, account, StringComparison.Ordinal) && s.Role?.Id == roleId))))
            return false;
        // Single active connection per role: a handshake's arrival names the "first" over any
        // leftover socket, so the superseded one is closed and its room evicted.
        var superseded = rooms.Authenticate(account, roleId, connection);
        if (superseded != null)
        {
            // The superseded connection's roommates are told it left before it is kicked.
            Cleanup(superseded);
            superseded.Kick(1);
        }
        // The cipher is set before AuthOk is queued.
        connection.Cipher = VoiceCipher.ForServer(claim.Secret);
        connection.SendAuthOk();
        return true;
    }

    private async Task HandleJoinAsync(VoiceConnection connection, byte[] payload)
    {
        var channel = ReadLengthPrefixedAscii(payload, out var wellFormed);
        if (!wellFormed) return;
        if (!VoiceRoomKey.TryParse(channel, out var key))
        {
            connection.SendJoinResult(2, channel);
            return;
        }
        // Re-joining the room already entered is answered as success without re-checking.
        if (rooms.IsIn(connection, key.Value)) { connection.SendJoinResult(0, channel); return; }
        // Membership and the held state are checked and read on the game thread, so a roster
        // change landing between the two cannot leave the connection outside its own room while
        // silently losing the mic hold-off it was logged in with.
        var (gate, heldOff) = await loop.InvokeAsync(() =>
        {
            var live = sessions.All().Any(s => s.Role?.Id == connection.RoleId);
            var ok = live && rooms.Belongs(connection.RoleId, key) ? (byte)0 : (byte)1;
            return Task.FromResult((ok, rooms.MicHeldOff(connection.RoleId, key.Value)));
        });
        // Code 1 means not a live role or not a member of that room; code 2 (above) means an
        // unparsable key.
        if (gate != 0) { connection.SendJoinResult(gate, channel); return; }
        var result = rooms.Join(connection, key.Value, heldOff);
        connection.SendJoinResult(result.Code, channel);
        // Nothing is broadcast on failure or when Join found the connection already in the room.
        if (result.Code != 0 || result.AlreadyIn) return;
        // Roster before-and-after: the old roster hears this connection leave, the new one hears it join.
        foreach (var other in result.PreviousRoomOthers) other.SendMemberChange(connection.RoleId, joined: false);
        foreach (var member in result.ExistingMembers)
        {
            connection.SendMemberChange(member.RoleId, joined: true);
            connection.SendMicState(member.RoleId, member.MicOn);
            member.SendMemberChange(connection.RoleId, joined: true);
            // Others learn this connection's mic only when it is on; off is the default they
            // assume.
            if (result.MicOn) member.SendMicState(connection.RoleId, on: true);
        }
        if (result.MicOn) connection.SendMicState(connection.RoleId, on: true);
    }

    private void HandleLeave(VoiceConnection connection)
    {
        var others = rooms.Leave(connection);
        foreach (var other in others) other.SendMemberChange(connection.RoleId, joined: false);
    }

    private void HandleMic(VoiceConnection connection, byte[] payload)
    {
        if (payload.Length < 1) return;
        VoiceRooms.BroadcastMic(connection, rooms.SetMic(connection, payload[0] != 0));
    }

    /// Records whether the app's speaker selector is set. Room presence is not speaker consent: audio
    /// is forwarded only to a listener that has turned its speaker on.
    private void HandleSpeaker(VoiceConnection connection, byte[] payload)
    {
        if (payload.Length < 1) return;
        rooms.SetSpeaker(connection, payload[0] != 0);
    }

    private void HandleAudio(VoiceConnection connection, byte[] payload)
    {
        var limiter = connection.RateLimiter;
        // Flood detection first: a sustained flood is escalated to a disconnect-and-ban on
        // arrival, whether or not its frames clear the bucket. Audio that does clear it is
        // still refused while the mic is off.
        if (limiter.RecordAndCheckFlood())
        {
            KickForFlood(connection, "audio");
            return;
        }
        if (!limiter.TryTake()) return;
        // Audio still costs a token when it is then discarded for mic, chat ban, no room or too
        // short.
        if (!connection.MicOn || connection.ChatForbidden || connection.RoomId == 0 || payload.Length < 2) return;
        // The first two bytes carry the bundle's sequence number.
        var sequence = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(0, 2));
        var bundle = payload.AsSpan(2);
        // The first bundle of a talk spurt announces speaking to every member of the speaker's
        // own room, the sender included.
        if (rooms.MarkSpeaking(connection))
            foreach (var member in rooms.MembersOf(connection.RoomId)) member.SendVad(connection.RoleId, true);
        var listeners = rooms.ListenersFor(connection);
        // No reframing work when nobody has the speaker on.
        if (listeners.Length == 0) return;
        // Reframed once, then the identical bytes go to each listener.
        var frame = VoiceConnection.BuildAudioPayload(connection.RoleId, sequence, bundle);
        foreach (var listener in listeners) listener.SendAudio(frame);
    }

    private bool TakeControl(VoiceConnection connection)
    {
        var limiter = connection.ControlLimiter;
        if (limiter.RecordAndCheckFlood()) { KickForFlood(connection, "control"); return false; }
        return limiter.TryTake();
    }

    /// The flood-limiter escalation: drop the link at once and refuse its source address for a
    /// while, so a flooder cannot reconnect under a fresh role id.
    private void KickForFlood(VoiceConnection connection, string what)
    {
        Cleanup(connection);
        connection.Kick(4);
        // Banning by address means reconnects from that source are refused at accept until the ban
        // lapses.
        Ban(connection.RemoteAddress);
        log.LogWarning("VoiceGate: {Remote} disconnected for a sustained {What} flood", connection.RemoteAddress, what);
    }

    /// Disconnect handling: tells the remaining room members that the connection left.
    private void Cleanup(VoiceConnection connection)
    {
        foreach (var other in rooms.Disconnect(connection)) other.SendMemberChange(connection.RoleId, joined: false);
    }

    private void Release(IPAddress remote)
    {
        Interlocked.Decrement(ref _connectionCount);
        // AddOrUpdate with seed 0 covers an entry already removed; the conditional remove only
        // drops it if still at zero.
        if (_perIp.AddOrUpdate(remote, static _ => 0, static (_, n) => n - 1) <= 0)
            _perIp.TryRemove(new KeyValuePair<IPAddress, int>(remote, 0));
    }

    /// Failed-auth burst detection: a source that keeps connecting without ever pushing a valid
    /// Auth is refused at accept for a while.
    private void CountFailedAuth(IPAddress remote)
    {
        // Example: with MaxFailedAuthPerIp 5, the fifth failed connection bans; the counter resets
        // so a later ban needs five more.
        if (_failedAuth.AddOrUpdate(remote, 1, static (_, n) => n + 1) < options.Value.Voice.MaxFailedAuthPerIp)
            return;
        _failedAuth.TryRemove(remote, out _);
        Ban(remote);
        log.LogWarning("VoiceGate: {Remote} refused for a minute after repeated connections without a valid Auth", remote);
    }

    /// Opportunistic expiry: stale entries are swept once the map grows past a few hundred, so a
    /// /24 of distinct sources cannot make it unbounded.
    private void Ban(IPAddress address)
    {
        var now = Environment.TickCount64;
        // The sweep runs only on adding a ban, and only past 256 entries; expired entries below
        // that stay until IsBanned meets them.
        if (_bannedUntilMs.Count >= BanMapPurgeSize)
            foreach (var entry in _bannedUntilMs)
                if (entry.Value <= now) _bannedUntilMs.TryRemove(entry);
        _bannedUntilMs[address] = now + IpBanDurationMs;
    }

    private bool IsBanned(IPAddress address)
    {
        if (!_bannedUntilMs.TryGetValue(address, out var until)) return false;
        // TickCount64 is monotonic, so clock changes cannot shorten or extend a ban.
        if (Environment.TickCount64 < until) return true;
        _bannedUntilMs.TryRemove(address, out _);
        return false;
    }

    /// Closes the connection when no read for the idle window: peers that vanish without a FIN
    /// (sleep, network loss) would otherwise hold slots and ports forever.
    private static IDisposable StartIdleWatchdog(VoiceConnection connection, TimeSpan idleTimeout)
    {
        // Checks five times per window, at least every 100 ms; example: a 30 s timeout checks
        // every 6 s.
        var checkEvery = TimeSpan.FromMilliseconds(Math.Max(100, idleTimeout.TotalMilliseconds / 5));
        var idleTimeoutMs = (long)idleTimeout.TotalMilliseconds;
        return new Timer(_ =>
        {
            // Close only; RunAsync's finally does the room cleanup and slot release.
            if (Environment.TickCount64 - connection.LastActivityAtMs >= idleTimeoutMs) connection.Close();
        }, null, checkEvery, checkEvery);
    }

    /// Reads a length-prefixed ASCII name. A payload shorter than its length byte claims is
    /// refused outright rather than guessed at.
    private static string ReadLengthPrefixedAscii(byte[] payload, out bool wellFormed)
    {
        // Both checks avoid reading past the payload: an empty payload, or a length byte larger
        // than the remaining bytes.
        if (payload.Length < 1 || payload.Length < 1 + payload[0]) { wellFormed = false; return ""; }
        wellFormed = true;
        return Encoding.ASCII.GetString(payload, 1, payload[0]);
    }

    public override void Dispose()
    {
        _stopping.Dispose();
        base.Dispose();
    }
}
