/*
 * Terminates game client connections: it runs the encryption handshake, signs accounts in, and
 * routes entity messages to the game message handler. OnFrameAsync dispatches each frame by its
 * index. Connect and entity traffic are handed to the game loop with InvokeAsync, so session work
 * runs there and not on the socket task. A session is created lazily on a connection's first frame
 * and kept on the channel. Disconnect cleanup runs on the loop under a reservation taken when
 * serving starts, and may park the session in a reconnect grace period instead of tearing it down.
 */
using System.Buffers;
using Google.Protobuf;
using MessagePack;
using Velrozo.Proto;
using LansaNix.Server.Accounts;
using LansaNix.Server.Net;
using Romsg;
using MicroServiceRouter = LansaNix.Server.Micro.MicroServiceRouter;

namespace LansaNix.Server.Game;

public sealed class GameGateServer(
    Microsoft.Extensions.Options.IOptions<ServerOptions> options,
    GateCrypto gate, AccountStore accounts, GameMessageHandler handler, RoleSessionService roleSessions, TrafficLog log,
    SessionRegistry registry, GameLoop loop, ReconnectService reconnects, MaintenanceMode maintenance,
    Microsoft.Extensions.Logging.ILogger<GameGateServer> logger, LansaNix.Server.Diagnostics.ServerMetrics metrics)
    : GateListener(options.Value.ListenAddress(), options.Value.GameGatePort, logger, metrics)
{
    private const ushort RequestEncryptToken = 1;
    private const ushort ConfirmEncryptKey = 2;
    private const ushort ConnectServer = 3;
    private const ushort EntityMessageIn = 4;
    private const ushort ChannelMessageIn = 5;
    public const ushort ConnectResponse = 1;
    public const ushort EntityMessageOut = 2;
    public const ushort CreateChannelEntity = 4;
    public const ushort DisconnectClient = 5;
    private const ushort ResponseEncryptToken = 10;
    private const ushort ConfirmEncryptKeyAck = 11;
    protected override string Name => "GameGate";

    /// <summary>
    /// Serving a connection requires a loop cleanup slot up front, so the disconnect work can
    /// always be queued; running out throws instead of accepting an untracked connection.
    /// </summary>
    protected override GameLoop.CompletionReservation? ReserveServeCompletion() =>
        loop.ReserveCompletion("game connection")
        ?? throw new InvalidOperationException("Game loop has no connection cleanup capacity.");

    protected override void OnCleanupFailed(VelrozoChannel channel, Exception error) =>
        loop.ReportCleanupFailure($"game disconnect {channel.Remote}: {error.GetType().Name}");

    private GameSession NewSession(VelrozoChannel channel)
    {
        // Adds an artificial delay to every send on this channel when a positive debug delay is
        // configured.
        if (options.Value.DebugSendDelayMs > 0)
        {
            channel.SendDelay = TimeSpan.FromMilliseconds(options.Value.DebugSendDelayMs);
        }
        return new GameSession(channel, log);
    }

    protected override async ValueTask OnFrameAsync(VelrozoChannel channel, ushort index, ReadOnlyMemory<byte> body)
    {
        // Frames are rejected once the loop leaves the Accepting phase; the thrown cancellation
        // ends handling of the connection.
        if (loop.Phase != GameLoopPhase.Accepting)
        {
            throw new OperationCanceledException("Game gate is quiescing.");
        }
        var session = channel.Session as GameSession ?? (GameSession)(channel.Session = NewSession(channel));
        // If the session has been attached to a different channel, frames from this one are
        // dropped.
        if (!ReferenceEquals(session.Channel, channel))
        {
            return;
        }
        switch (index)
        {
            case RequestEncryptToken:
                // The token is kept on the session because ConfirmEncryptKey needs it to open the
                // session key.
                session.HandshakeToken = GateCrypto.NewHandshakeToken();
                await channel.SendAsync(ResponseEncryptToken, new EncryptToken { Token = session.HandshakeToken });
                break;
            case ConfirmEncryptKey:
                // From here the channel transforms traffic with the negotiated key, and
                // Encrypted-dependent checks in OnConnectServerAsync start to pass.
                channel.EnableConvertor(gate.OpenSessionKey(EncryptKeyString.Parser.ParseFrom(body.Span), session.HandshakeToken), plaintextNextSend: false);
                await channel.SendAsync(ConfirmEncryptKeyAck, new Velrozo.Proto.Void());
                Log.LogInformation("GameGate: {Remote} encrypted session up", channel.Remote);
                break;
            case ConnectServer:
                var connect = ConnectServerReq.Parser.ParseFrom(body.Span);
                await loop.InvokeAsync(() => OnConnectServerAsync(session, connect));
                break;
            case EntityMessageIn:
                // The timestamp is taken before parsing so the request metric covers parsing and
                // the wait for the loop.
                var receivedAt = System.Diagnostics.Stopwatch.GetTimestamp();
                var entityMessage = EntityMessage.Parser.ParseFrom(body.Span);
                await loop.InvokeAsync(() => OnEntityMessageAsync(session, entityMessage, receivedAt));
                break;
            // Channel messages are accepted and ignored.
            case ChannelMessageIn:
                break;
            default:
                Log.LogWarning("GameGate: {Remote} sent unknown rpc index {Index} ({Length} bytes)", channel.Remote, index, body.Length);
                break;
        }
    }

    private async Task OnConnectServerAsync(GameSession session, ConnectServerReq request)
    {
        var type = request.Type;
        // Connecting before the key exchange is refused, with the refusal type matching the
        // request type.
        if (!session.Channel.Encrypted)
        {
            Log.LogWarning("GameGate: {Remote} connectServer {Type} before the encryption handshake", session.Channel.Remote, type);

            await session.Channel.SendAsync(ConnectResponse, new ConnectServerResp
            {
                Type = type == ConnectServerReq.Types.ReqType.ReConnection
                    ? ConnectServerResp.Types.RespType.ReconnectRefused
                    : ConnectServerResp.Types.RespType.ConnectRefused,
            });
            return;
        }
        if (type == ConnectServerReq.Types.ReqType.ReConnection)
        {
            await reconnects.ReconnectAsync(session, request);
            return;
        }
        string? account = null;
        // `is` binds tighter than `&&`: the token is read only for new or switch requests that
        // carry one. Its MessagePack map's "Sign" string resolves to the account; otherwise
        // account stays null.
        if (type is ConnectServerReq.Types.ReqType.NewConnection or ConnectServerReq.Types.ReqType.SwitchToAccount && request.HasToken)
        {
            var args = MessagePackSerializer.Deserialize<Dictionary<string, object?>>(request.Token.Memory, MicroServiceRouter.Untrusted);
            account = accounts.ResolveEngineSign(args.GetValueOrDefault("Sign") as string);
        }
        Log.LogInformation("GameGate: {Remote} connectServer {Type} account={Account}", session.Channel.Remote, type, account ?? "?");
        // A switch must resolve to the account already on the session; a missing account refuses
        // either kind of request.
        if (account == null || (type == ConnectServerReq.Types.ReqType.SwitchToAccount && account != session.Account))
        {
            await session.Channel.SendAsync(ConnectResponse, new ConnectServerResp { Type = ConnectServerResp.Types.RespType.ConnectRefused });
            return;
        }
        // Maintenance refusals apply only to new connections, so an existing session can still
        // switch.
        if (type == ConnectServerReq.Types.ReqType.NewConnection && maintenance.Refuses(account))
        {
            await session.Channel.SendAsync(ConnectResponse, new ConnectServerResp { Type = ConnectServerResp.Types.RespType.ClusterShutdown });
            return;
        }
        var signedIn = await registry.SignInAsync(session, account, type == ConnectServerReq.Types.ReqType.NewConnection);
        if (!signedIn)
        {
            await session.Channel.SendAsync(ConnectResponse, new ConnectServerResp { Type = ConnectServerResp.Types.RespType.ConnectRefused });
            return;
        }
        session.ClientAccount = accounts.ClientAccount(account);
        // A session that lost the sign-in contest, or whose peer already closed, gets no reply at
        // all.
        if (!registry.IsWinner(session) || session.Channel.PeerClosed)
        {
            return;
        }
        var resp = type == ConnectServerReq.Types.ReqType.SwitchToAccount
            ? ConnectServerResp.Types.RespType.SwitchToAccount
            : ConnectServerResp.Types.RespType.Connected;
        await session.Channel.SendAsync(ConnectResponse, new ConnectServerResp { Type = resp });

        // The serial is incremented before use, so each ClientAccount entity created on this
        // session gets a distinct id.
        await session.CreateChannelEntityAsync("ClientAccount", $"acc-{account}-{++session.AccountEntitySerial}", channelId: 1);
        await session.SendRpcAsync("OnQueueFinishedNotify");
    }

    private async Task OnEntityMessageAsync(GameSession session, EntityMessage message, long receivedAt)
    {
        string? methodName = null;
        // Entity messages come in two forms: a named method, or a raw body whose first four bytes
        // are the message id.
        if (message.HasMethodName)
        {
            methodName = message.MethodName.ToStringUtf8();
            // Named RPCs other than EZAdaptorCS are only logged, apart from the two handled below;
            // unparseable parameters are logged as a null description.
            if (methodName != "EZAdaptorCS")
            {
                object? trusted = null;
                try
                {
                    trusted = MessagePackSerializer.Deserialize<object?>(message.Parameters.Memory, MicroServiceRouter.Untrusted);
                }
                catch (MessagePackSerializationException)
                {
                }
                var described = MicroServiceRouter.Describe(trusted);
                log.Rpc(session.Account, "c2s-rpc", methodName, () => described);
                Log.LogInformation("GameGate: {Account} rpc {Method} {Args}", session.Account, methodName, described);
                if (methodName == "SwitchToAccount")
                {
                    await roleSessions.SwitchToAccountAsync(session);
                }
                else if (methodName == "OnClientReadyInternal")
                {
                    await ClientReadyAsync(session, message.Parameters.Memory);
                }
                return;
            }
            // EZAdaptorCS parameters are a MessagePack uint id followed by a byte string; a nil
            // byte string gives an empty payload.
            var reader = new MessagePackReader(message.Parameters.Memory);
            var msgId = reader.ReadUInt32();
            var payload = reader.ReadBytes()?.ToArray() ?? [];
            await Dispatch(session, msgId, payload, receivedAt);
            return;
        }
        // A body too short for the id is dropped.
        if (message.Parameters.Length < 4)
        {
            return;
        }
        // BitConverter reads the id in the machine's byte order; the remaining bytes are the
        // message body.
        var msgId2 = BitConverter.ToUInt32(message.Parameters.Span);
        await Dispatch(session, msgId2, message.Parameters.Memory[4..], receivedAt);
    }

    private Task ClientReadyAsync(GameSession session, ReadOnlyMemory<byte> parameters)
    {
        // Up to three booleans are read; any the client omits stay false. Malformed parameters
        // skip the ready notification entirely.
        var flags = new bool[3];
        try
        {
            var reader = new MessagePackReader(parameters);
            for (var i = 0; i < flags.Length && !reader.End; i++)
            {
                flags[i] = reader.ReadBoolean();
            }
        }
        catch (Exception e) when (e is MessagePackSerializationException or EndOfStreamException)
        {
            return Task.CompletedTask;
        }
        return reconnects.ClientReadyAsync(session, flags[0], flags[1], flags[2]);
    }

    protected override bool IsSignedIn(VelrozoChannel channel) => (channel.Session as GameSession)?.Account != null;

    protected override async ValueTask OnDisconnectedAsync(VelrozoChannel channel)
    {
        if (channel.Session is GameSession session)
        {
            // Cleanup runs on the loop under this connection's reservation; lacking one is treated
            // as a bug and throws.
            await loop.InvokeCleanupAsync(CurrentServeCompletion ?? throw new InvalidOperationException("Game connection has no cleanup reservation."), async () =>
            {
                // A session already attached to a newer channel is left alone.
                if (!ReferenceEquals(session.Channel, channel))
                {
                    return;
                }
                // A session entering reconnect grace stays registered and is not cleaned up.
                if (reconnects.TryEnterGrace(session))
                {
                    return;
                }
                try
                {
                    await roleSessions.OnDisconnectedAsync(session);
                }
                finally
                {
                    // Unregistering sits in finally, so the session leaves the registry even if
                    // role cleanup throws.
                    registry.Unregister(session);
                }
            });
        }
    }

    private async Task Dispatch(GameSession session, uint msgId, ReadOnlyMemory<byte> body, long receivedAt)
    {
        using var measurement = Metrics.BeginRequest(session.Channel.Metrics, msgId, receivedAt);
        log.ClientToServer(session.Account, msgId, body);
        await handler.HandleAsync(session, msgId, body);
        // Complete is reached only when the handler returns; an exception disposes the measurement
        // without completing it.
        measurement.Complete();
    }
}
