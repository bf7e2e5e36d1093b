using System.Diagnostics;
using System.Security.Cryptography;
using System.Text.Json;
using MessagePack;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Velrozo.Proto;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Micro;
using LansaNix.Server.Net;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

/// <summary>
/// Game reconnection after a transport failure (with Micro restarts that lose
/// bindings): a vanished game connection keeps its sessions, role and zone
/// claim for a grace window while the 10018 avatar ticket (the proven
/// <c>MicroSpawnIntent.ac</c> zoi-atom mailbox plus an auth material the server
/// kept) waits for the reconnect; the replacement connection resumes the
/// existing state, the client re-binds the live static Micro server by its id
/// and the server resyncs owned entities and scene state exactly once.
/// </summary>
public sealed class ReconnectService
{
    /// <summary>Close the previous half-open connection: reconnected elsewhere (e.g. this same client's switch to another deployed area).</summary>
    public const int ReasonBeReconnected = 10;

    /// <summary>Close a connection that cannot be resumed (expired or revoked reconnect): client retry budget 5.</summary>
    public const int ReasonLogicError = 16;

    public const long AvatarChannel = 2;

    private const string GraceKeyPrefix = "reconnect-grace:";
    private const string ReadyKeyPrefix = "reconnect-ready:";

    /// <summary>Refusals per client identity / address per window before the generic busy answer.</summary>
    internal static readonly TimeSpan RefusalWindow = TimeSpan.FromSeconds(10);
    internal const int RefusalLimit = 5;

    /// <summary>Resync fallback when the reconnecting client never sends SetReady (client: SetReady -> OnClientReadyInternal initializes the auth context).</summary>
    internal static readonly TimeSpan ReadyFallback = TimeSpan.FromSeconds(3);

    /// <summary>Grace for an old connection to finish its own close after a BeReconnected notice before the socket is aborted.</summary>
    internal static readonly TimeSpan RefusedCloseDelay = TimeSpan.FromSeconds(1);

    private static readonly MessagePackSerializerOptions Untrusted = MicroServiceRouter.Untrusted;

    private readonly ServerOptions _options;
    private readonly GameLoop _loop;
    private readonly Deadlines _deadlines;
    private readonly SessionRegistry _sessions;
    private readonly RoleHandover _handover;
    private readonly SceneService _scene;
    private readonly GateAuthRegistry _gateAuths;
    private readonly TimeProvider _clock;
    private readonly ILogger<ReconnectService> _log;
    private readonly Dictionary<string, ReconnectTicket> _byEntity = new(StringComparer.Ordinal);
    private readonly Dictionary<GameSession, ReconnectTicket> _bySession = new(ReferenceEqualityComparer.Instance);

    /// <summary>Refusal timestamps per client identity and per address (client ticket guard).</summary>
    private readonly Dictionary<string, Queue<DateTimeOffset>> _refusals = new(StringComparer.Ordinal);

    private bool _closed;

    public ReconnectService(IOptions<ServerOptions> options, GameLoop loop, Deadlines deadlines, SessionRegistry sessions,
        RoleHandover handover, SceneService scene, GateAuthRegistry gateAuths, GmCommands gm,
        TimeProvider clock, ILogger<ReconnectService> log)
    {
        _options = options.Value;
        _loop = loop;
        _deadlines = deadlines;
        _sessions = sessions;
        _handover = handover;
        _scene = scene;
        _gateAuths = gateAuths;
        _clock = clock;
        _log = log;
        handover.Beginning += Revoke;
        gm.Register("netdrop", "[fin|rst] (test aid: the server drops this game connection; the client reconnects)", NetDropAsync);
    }

    public long Reconnects { get; private set; }
    public long Refusals { get; private set; }
    public long GracesEntered { get; private set; }
    public long GracesExpired { get; private set; }

    internal ReconnectTicket? TicketOf(GameSession session) => _bySession.GetValueOrDefault(session);

    internal void ResetRefusalsForTest() => _refusals.Clear();

    /// <summary>Login and area switch: a fresh ticket for the role, sent as the only (never snapshot-gated) channel-entity creation next to the OnGetAuth control RPC that starts the reconnect listeners.</summary>
    internal async Task CreateAvatarAsync(GameSession session, string entityId)
    {
        var ticket = Issue(session, entityId);
        await session.CreateChannelEntityAsync("ClientAvatar", entityId, AvatarChannel, Encode(ticket));
        await SendGetAuthAsync(session, ticket, relogin: false, reconnect: false);
    }

    private ReconnectTicket Issue(GameSession session, string entityId)
    {
        // The session's previous ticket and any ticket held by another session for this entity are
        // removed first, so each entity and each session maps to at most one ticket.
        Revoke(session);
        if (_byEntity.TryGetValue(entityId, out var previous)) Remove(previous);
        var ticket = new ReconnectTicket(entityId, session);
        _byEntity[entityId] = ticket;
        _bySession[session] = ticket;
        return ticket;
    }

    /// <summary>OnGetAuth(entityId, relogin, reconnect, bindMaterial): the client only uses it as the event start (OnGetAuthImp -> ResideChannelReadyHandleID -> OnClientReadyInternal); login restart failures retry and stop after fifteen.</summary>
    private Task SendGetAuthAsync(GameSession session, ReconnectTicket ticket, bool relogin, bool reconnect)
    {
        var bind = _gateAuths.Issue(ticket.EntityId, session.Account);
        return session.SendRpcAsync("OnGetAuth", ticket.EntityId, relogin, reconnect, bind);
    }

    /// <summary>The 10018 structure: Auth string, Mailbox {channel, mailbox kind, clusterMailboxId, synch flag}.</summary>
    internal byte[] Encode(ReconnectTicket ticket)
    {
        var fields = new Dictionary<string, byte[]>
        {
            ["Auth"] = MessagePackSerializer.Serialize(Convert.ToHexString(ticket.Auth).ToLowerInvariant()),
            ["Mailbox"] = MessagePackSerializer.Serialize<object[]>([ticket.EntityId, "game", _options.ClusterId, false]),
        };
        return MessagePackSerializer.Serialize<Dictionary<string, byte[]>>(fields);
    }

    // ---- grace

    /// <summary>Removes a ticket the server no longer trusts (child died, relogin restart, area switch).</summary>
    internal void Revoke(GameSession session)
    {
        if (_bySession.TryGetValue(session, out var ticket)) Remove(ticket);
    }

    private void Remove(ReconnectTicket ticket)
    {
        // Each index is cleared only when it still holds this exact ticket, so removing an old
        // ticket never unlinks a newer one issued for the same entity or session.
        if (_byEntity.TryGetValue(ticket.EntityId, out var indexed) && ReferenceEquals(indexed, ticket)) _byEntity.Remove(ticket.EntityId);
        if (_bySession.TryGetValue(ticket.Session, out var owned) && ReferenceEquals(owned, ticket))
        {
            _bySession.Remove(ticket.Session);
            _gateAuths.Revoke(ticket.EntityId);
        }
        _deadlines.CancelGlobal(GraceKeyPrefix + ticket.EntityId);
        _deadlines.CancelGlobal(ReadyKeyPrefix + ticket.EntityId);
        ticket.ResyncPending = false;
        // Clearing TransportLost means a removed ticket leaves no session marked as waiting for a
        // reconnect.
        ticket.Session.TransportLost = false;
    }

    private bool IsCurrent(ReconnectTicket ticket) => _byEntity.TryGetValue(ticket.EntityId, out var indexed) && ReferenceEquals(indexed, ticket);

    /// <summary>Client ready/establish for an attached role: a reconnect schedules the deterministic resync here, after normal initialization, outside naked tombstone locks and the listener's receive loop.</summary>
    internal async Task ClientReadyAsync(GameSession session, bool status, bool relogin, bool reconnect)
    {
        if (!_bySession.TryGetValue(session, out var ticket)) return;
        if (!status)
        {
            _log.LogWarning("{Account}: OnClientReadyInternal(false, {Relogin}, {Reconnect}); micro bind failed", session.Account, relogin, reconnect);
            // A failed bind on a reconnect cannot be retried on this connection, so the client is
            // closed with the logic-error reason and blocked from resuming.
            if (reconnect) Kick(session, ReasonLogicError);
            return;
        }
        ticket.ClientReady = true;
        // The resync runs here only for a reconnect that still has one pending; the ready fallback
        // timer is cancelled so it cannot run a second resync.
        if (reconnect && ticket.ResyncPending)
        {
            ticket.ResyncPending = false;
            _deadlines.CancelGlobal(ReadyKeyPrefix + ticket.EntityId);
            await ResyncAsync(session, ticket);
        }
    }

    /// <summary>GM kick: during a grace window the role logs out without an online client.</summary>
    internal void KickNow(GameSession session)
    {
        // During grace there is no client to send a close to, so the role is expired directly
        // instead.
        if (_bySession.TryGetValue(session, out var ticket) && ticket.GraceUntil != null)
        {
            Expire(ticket, "kicked");
            return;
        }
        Kick(session, 21);
    }

    private void Kick(GameSession session, int reason)
    {
        Revoke(session);
        // Blocking the session makes both TryEnterGrace and Refuse reject it, so a kicked client
        // cannot resume through its old ticket.
        session.ReconnectBlocked = true;
        var channel = session.Channel;
        _ = Task.Run(() => CloseAsync(channel, reason));
    }

    private async Task CloseAsync(VelrozoChannel channel, int reason)
    {
        try
        {
            await channel.SendAsync(GameGateServer.DisconnectClient, new DisconnectClientInfo { Reason = reason });
            await channel.DisposeAsync();
        }
        catch (Exception ex)
        {
            _log.LogDebug("Closing {Remote} failed: {Error}", channel.Remote, ex.Message);
        }
    }

    /// <summary>Called from the listener's receive-closure path: the transport vanished while the session was still attached. Returns whether a grace window started (and the failure path must therefore not log out).</summary>
    internal bool TryEnterGrace(GameSession session)
    {
        if (!_bySession.TryGetValue(session, out var ticket)) return false;
        var role = session.Role;
        var owner = session.Owner;
        // A grace window starts only when every ownership link still points at this ticket's
        // attachment and this session won the account; otherwise the ticket is dropped and the
        // caller logs the role out normally.
        var resumable = !_closed && _loop.Phase == default && _options.ReconnectGraceSeconds > 0 &&
            ticket.ClientReady && !session.ReconnectBlocked && !session.SceneRecoveryRequired &&
            role != null && owner is { State: RoleOwnerState.Attached, Detaching: null } && ticket.Attachment != null &&
            ReferenceEquals(session.Attachment, ticket.Attachment) && !ticket.Attachment.Cancelled && _sessions.IsWinner(session) &&
            session.AccountGeneration == ticket.AccountGeneration;
        if (!resumable)
        {
            Remove(ticket);
            return false;
        }
        // A resync still waiting from an earlier reconnect is dropped, because the transport it
        // targeted is gone.
        ticket.ResyncPending = false;
        _deadlines.CancelGlobal(ReadyKeyPrefix + ticket.EntityId);
        var deadline = _clock.GetUtcNow().AddSeconds(_options.ReconnectGraceSeconds);
        ticket.GraceUntil = deadline;
        ticket.LostAt = Stopwatch.GetTimestamp();
        session.TransportLost = true;
        // Combat and target state tied to the lost connection are cleared, so the resumed session
        // does not carry on an attack it can no longer answer.
        session.Attack = null; // no attack responses can be sent; the reconnect starts from a clean session
        session.LockTarget = 0;
        _deadlines.SetGlobal(GraceKeyPrefix + ticket.EntityId, deadline, (_, _, _) =>
        {
            // The timer may fire after the ticket was replaced or resumed; IsCurrent and the
            // GraceUntil check make a stale timer do nothing.
            if (IsCurrent(ticket) && ticket.GraceUntil != null) Expire(ticket, "grace expired");
            return Task.CompletedTask;
        });
        GracesEntered++;
        _log.LogInformation("{Account} ({Entity}) lost its game connection; role kept for {Seconds} s", session.Account, ticket.EntityId, _options.ReconnectGraceSeconds);
        return true;
    }

    private void Expire(ReconnectTicket ticket, string why)
    {
        var session = ticket.Session;
        Remove(ticket);
        GracesExpired++;
        _log.LogInformation("{Account} ({Entity}): {Why}; logging the role out", session.Account, ticket.EntityId, why);
        _loop.TrackDetached("reconnect grace expiry", async () =>
        {
            try { await _handover.Begin(session); }
            finally { _sessions.Unregister(session); }
        });
    }

    internal Task ShutdownAsync()
    {
        // Setting _closed first stops TryEnterGrace from opening new windows while the existing
        // ones are expired.
        _closed = true;
        // ToArray takes a snapshot because Expire removes entries from _byEntity while the loop
        // runs.
        foreach (var ticket in _byEntity.Values.Where(t => t.GraceUntil != null).ToArray()) Expire(ticket, "server stopping");
        return Task.CompletedTask;
    }

    // ---- new connection

    /// <summary>ConnectServerReq on a new socket: resume the kept session or send the generic refusal and force-abort. Returns once the listener must stop serving the connection.</summary>
    internal async Task ReconnectAsync(GameSession incoming, ConnectServerReq request)
    {
        var channel = incoming.Channel;
        var now = _clock.GetUtcNow();
        var remote = Address(channel.Remote);
        var entityId = MailboxId(request.EntityInfo.Memory);
        var reason = incoming.Account != null ? "connection already in use"
            : Limited("ip:" + remote, now) ? "rate limited (address)"
            : entityId == null ? "malformed mailbox"
            : Limited("entity:" + entityId, now) ? "rate limited (entity)" : null;
        ReconnectTicket? ticket = null;
        var auth = reason == null ? AuthBytes(request.Auth.Memory) : null;
        // The ticket is looked up only after the address and entity limits pass, so a rate-limited
        // caller never reaches the auth comparison; FixedTimeEquals keeps the comparison time
        // independent of how many leading bytes match.
        reason ??= !_byEntity.TryGetValue(entityId!, out ticket) ? "unknown entity"
            : auth == null || !CryptographicOperations.FixedTimeEquals(auth, ticket.Auth) ? "auth mismatch"
            : Refuse(ticket, now);
        if (reason != null || ticket == null)
        {
            Refusals++;
            // Account enumeration limiting; a refusal that is already rate limited is not counted again.
            if (!reason!.StartsWith("rate limited", StringComparison.Ordinal)) { Count("ip:" + remote, now); if (entityId != null) Count("entity:" + entityId, now); }
            _log.LogWarning("GameGate: reconnect of {Entity} from {Remote} refused: {Why}", entityId ?? "?", channel.Remote, reason);
            await channel.SendAsync(GameGateServer.ConnectResponse, new ConnectServerResp { Type = ConnectServerResp.Types.RespType.ReconnectRefused });
            // The socket is aborted after a delay so the refusal frame can leave first; the check
            // runs on the loop because the channel may have been claimed by another session in the
            // meantime.
            _loop.Schedule(RefusedCloseDelay, () =>
            {
                // A session that regained the same client identity in the meantime (e.g. a quickly reissued auth on a fresh connection) must not be disconnected.
                if (channel.Session is not GameSession current || !ReferenceEquals(current.Channel, channel) || current.Account == null) channel.Abort();
                return Task.CompletedTask;
            });
            return;
        }
        var session = ticket.Session;
        var old = session.Channel;
        // A half-open case is a reconnect while the old transport was never reported lost; that
        // old channel still has to be told it was replaced.
        var halfOpen = !session.TransportLost && !ReferenceEquals(old, channel);
        // The session is moved to the new channel before anything is sent, so any send from here
        // on goes to the replacement connection.
        session.Channel = channel;
        channel.Session = session;
        _deadlines.CancelGlobal(GraceKeyPrefix + ticket.EntityId);
        var lostAt = ticket.LostAt;
        ticket.LostAt = 0;
        ticket.GraceUntil = null;
        session.TransportLost = false;
        session.SentPropertyIds.Clear(); // the resync resends everything; the per-connection skip set must not suppress it
        // The auth is rotated on every successful resume, which makes each ticket one-time: a
        // second resume with the same material fails as an auth mismatch.
        ticket.Auth = RandomNumberGenerator.GetBytes(16);
        if (halfOpen) _ = Task.Run(() => CloseAsync(old, ReasonBeReconnected));
        // The resync waits for the client's ready call; if it never arrives, the fallback below
        // runs it after ReadyFallback (3 s). Both paths clear ResyncPending first, so the resync
        // runs at most once per reconnect.
        ticket.ResyncPending = true;
        _deadlines.SetGlobal(ReadyKeyPrefix + ticket.EntityId, now + ReadyFallback, (_, _, _) =>
        {
            if (IsCurrent(ticket) && ticket.ResyncPending)
            {
                ticket.ResyncPending = false;
                _loop.TrackDetached("reconnect resync fallback", () => ResyncAsync(session, ticket));
            }
            return Task.CompletedTask;
        });
        _log.LogInformation("{Account} ({Entity}) reconnected from {Remote} after {Ms:F0} ms{HalfOpen}", session.Account, ticket.EntityId, channel.Remote, lostAt == 0 ? 0 : Stopwatch.GetElapsedTime(lostAt).TotalMilliseconds, halfOpen ? " (old connection still open)" : "");
        await channel.SendAsync(GameGateServer.ConnectResponse, new ConnectServerResp { Type = ConnectServerResp.Types.RespType.Reconnected });
        await session.CreateChannelEntityAsync("ClientAvatar", ticket.EntityId, AvatarChannel, Encode(ticket));
        await SendGetAuthAsync(session, ticket, relogin: true, reconnect: true);
    }

    /// <summary>The generic refusal reason when the kept session is no longer resumable; null when it is.</summary>
    private string? Refuse(ReconnectTicket ticket, DateTimeOffset now)
    {
        var session = ticket.Session;
        if (ticket.GraceUntil is { } until && now > until) return "grace expired";
        if (session.ReconnectBlocked || session.SceneRecoveryRequired) return "recovery required";
        if (session.Role == null || session.Owner is not { State: RoleOwnerState.Attached, Detaching: null } || ticket.Attachment == null ||
            !ReferenceEquals(session.Attachment, ticket.Attachment) || ticket.Attachment.Cancelled) return "role no longer attached";
        if (!_sessions.IsWinner(session) || session.AccountGeneration != ticket.AccountGeneration) return "replaced by a newer login";
        return null;
    }

    /// <summary>OnReconnectReq success path: resend the user record, then the staged bind-scene resync (owned entities, area map, chunks, movable devices). A fresh login that never created a scene simply has nothing staged.</summary>
    private async Task ResyncAsync(GameSession session, ReconnectTicket ticket)
    {
        var role = session.Role;
        var lease = session.Attachment;
        var channel = session.Channel;
        // Stable is checked again after each await, because the ticket, role, lease or channel may
        // change while this method is suspended; any change stops the resync.
        if (role == null || !IsCurrent(ticket)) return;
        var owners = session.Owners;
        using var scope = owners == null ? null : await owners.EnterAsync("reconnect resync",
            ReservationKey.Role(role.Id), ReservationKey.Lifecycle(role.Id));
        bool Stable() => IsCurrent(ticket) && ReferenceEquals(session.Role, role) && ReferenceEquals(session.Attachment, lease) && lease?.Cancelled != true && ReferenceEquals(session.Channel, channel) && !session.TransportLost;
        if (!Stable()) return;
        // Once the client has started loading a staged map, the bind-scene handoff owns reconstruction;
        // racing it sends the same AOI and chunk dataset twice.
        var handoffPending = session.SceneLoading && session.Handoff is { Completing: false };
        await session.SendGameAsync(MsgId.LoginReconnect, new UserLoginReconnectRsp
        {
            Result = 0, RoleID = role.Id, Account = session.ClientAccount ?? session.Account ?? "", NewToken = "", AreaID = role.Area,
            SceneId = session.SceneEntry,
        });
        if (!Stable()) return;
        if (handoffPending)
        {
            // The client wipes the loaded map when the reconnect message arrives; ask again once it reports
            // that the bind-scene reload is complete, rather than racing the load or doing nothing.
            session.ReconnectAoiPending = true;
        }
        else await _scene.ResyncAsync(session, Stable);
        Reconnects++;
        _log.LogInformation("{Account} resynced after reconnect (scene {Scene}{Pending})", session.Account, session.SceneEntry, handoffPending ? ", map load pending" : "");
    }

    private async Task NetDropAsync(GameSession session, string[] args)
    {
        var reset = args.Length != 0 && args[0].Equals("rst", StringComparison.OrdinalIgnoreCase);
        await GmCommands.ReplyAsync(session, "Dropping this game connection (" + (reset ? "RST" : "FIN") + ").");
        var channel = session.Channel;
        // The 300 ms delay lets the reply frame leave before the drop; the channel check skips the
        // drop if the session already moved to another connection.
        _loop.Schedule(TimeSpan.FromMilliseconds(300), () => // let the reply frame leave first
        {
            if (ReferenceEquals(session.Channel, channel))
            {
                if (reset) channel.AbortReset();
                else channel.Abort();
            }
            return Task.CompletedTask;
        });
    }

    // ---- abuse limiter

    private bool Limited(string key, DateTimeOffset now) => _refusals.TryGetValue(key, out var times) && Prune(times, now) >= RefusalLimit;
    private void Count(string key, DateTimeOffset now)
    {
        if (!_refusals.TryGetValue(key, out var times))
        {
            // Once more than 4096 keys are held, keys with no refusal left in the window are
            // dropped before a new key is added, which bounds the dictionary for idle addresses.
            if (_refusals.Count > 4096)
                foreach (var (k, q) in _refusals.ToArray()) if (Prune(q, now) == 0) _refusals.Remove(k);
            _refusals[key] = times = [];
        }
        Prune(times, now);
        times.Enqueue(now);
    }
    private static int Prune(Queue<DateTimeOffset> times, DateTimeOffset now)
    {
        while (times.Count > 0 && now - times.Peek() > RefusalWindow) times.Dequeue();
        return times.Count;
    }

    private static string Address(string remote)
    {
        var colon = remote.LastIndexOf(':');
        return colon <= 0 ? remote : remote[..colon];
    }

    /// <summary>The client sends the ticket mailbox as a two-element array; diagnostics may see it as a keyed object. Best effort in both shapes.</summary>
    internal static string? MailboxId(ReadOnlyMemory<byte> bytes)
    {
        if (bytes.IsEmpty) return null;
        try
        {
            return MessagePackSerializer.Deserialize<object?>(bytes, Untrusted) switch
            {
                object[] { Length: > 0 } array => array[0] as string,
                IDictionary<object, object> dictionary when dictionary.TryGetValue("Id", out var id) || dictionary.TryGetValue((byte)0, out id) => id as string,
                _ => null,
            };
        }
        catch (MessagePackSerializationException) { return null; }
    }

    /// <summary>The client binds hex ASCII auth text (32 chars); raw 16 bytes are accepted as well.</summary>
    internal static byte[]? AuthBytes(ReadOnlyMemory<byte> bytes)
    {
        if (bytes.IsEmpty) return null;
        try
        {
            return MessagePackSerializer.Deserialize<object?>(bytes, Untrusted) switch
            {
                string { Length: 32 } hex => Convert.FromHexString(hex),
                byte[] { Length: 16 } raw => raw,
                _ => null,
            };
        }
        catch (Exception ex) when (ex is MessagePackSerializationException or FormatException) { return null; }
    }
}

internal sealed class ReconnectShutdownService(GameLoop loop, ReconnectService reconnects) : IHostedService
{
    public Task StartAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    public async Task StopAsync(CancellationToken cancellationToken)
    {
        // Expiry runs on the game loop so it does not race loop work; if the host's stop token
        // fires first, the wait is abandoned.
        try { await loop.InvokeAsync(reconnects.ShutdownAsync).WaitAsync(cancellationToken); }
        catch (OperationCanceledException) { } // shutdown budget exceeded; the host moves on
    }
}
