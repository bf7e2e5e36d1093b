/*
 * Accepts connections on the Micro gate port and handles each frame by its index. A token request
 * and a key confirmation set up an encrypted channel. After that, request frames are parsed and
 * passed to the service router, and its reply is sent back under the request's id. Every frame
 * except heartbeats is first charged against a per-session rate bucket chosen by sign-in state;
 * going over closes sessions that have not signed in and refuses calls from signed-in ones. A
 * session is created on a channel's first frame and removed from the shared session set on
 * disconnect.
 */
using System.Collections.Immutable;
using System.Threading;
using Google.Protobuf;
using MessagePack;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Velrozo.Proto;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Game;
using LansaNix.Server.Net;

namespace LansaNix.Server.Micro;

/// <summary>The Micro gate: runs its own encrypted handshake, then hands Micro requests to the service router under a per-session
/// request budget.</summary>
public sealed partial class MicroGateServer : GateListener
{
    private const ushort RequestEncryptToken = 1;
    private const ushort ConfirmEncryptKey = 2;
    private const ushort ClientHeartbeat = 6;
    private const ushort ReplyHeartbeat = 16;
    private const ushort MicroRequest = 33;
    private const ushort ResponseEncryptToken = 10;
    private const ushort ConfirmEncryptKeyAck = 11;
    private const ushort MicroResponse = 34;
    private readonly IOptions<ServerOptions> _options;
    private readonly GateCrypto _crypto;
    private readonly MicroServiceRouter _router;
    private readonly MicroSessions _sessions;
    private readonly GameLoop? _loop;
    /// <summary>
    /// Last issued session id; it is incremented atomically, so the first session gets 1 and
    /// concurrent connections never share an id.
    /// </summary>
    private long _nextSessionId;
    /// <summary>
    /// Throttles the connection-closed warning, so a burst of bad clients yields one line plus a
    /// count of the suppressed ones.
    /// </summary>
    private readonly LogThrottle _closedLog;

    public MicroGateServer(IOptions<ServerOptions> options, GateCrypto crypto, MicroServiceRouter router,
        MicroSessions sessions, ILogger<MicroGateServer> log, GameLoop? loop = null, ServerMetrics? metrics = null)
        : base(options.Value.ListenAddress(), options.Value.MicroGatePort, log, metrics)
    {
        _options = options;
        _crypto = crypto;
        _router = router;
        _sessions = sessions;
        _loop = loop;
        _closedLog = new LogThrottle();
    }

    protected override string Name => "MicroGate";
    /// <summary>
    /// A session counts as signed in once its account is set; a channel with no MicroSession yet
    /// does not.
    /// </summary>
    protected override bool IsSignedIn(VelrozoChannel channel) => (channel.Session as MicroSession)?.Account != null;

    protected override ValueTask OnDisconnectedAsync(VelrozoChannel channel)
    {
        if (channel.Session is MicroSession session)
        {
            // A channel that never sent a frame has no session, so there is nothing to remove.
            _sessions.Remove(session);
        }

        return ValueTask.CompletedTask;
    }

    protected override async ValueTask OnFrameAsync(VelrozoChannel channel, ushort index, ReadOnlyMemory<byte> body)
    {
        // While the game loop is in any phase other than 0, every frame is rejected by throwing
        // instead of being handled.
        if (_loop != null && _loop.Phase != 0)
        {
            throw new OperationCanceledException("Micro gate is quiescing.");
        }
        var session = channel.Session as MicroSession ?? new MicroSession(channel, Interlocked.Increment(ref _nextSessionId));
        // Storing the session on the channel makes later frames from the same connection reuse it,
        // keeping its token, account and budgets.
        var microSession = (MicroSession)(channel.Session = session);
        // Heartbeats (6 and 16) skip the budget; any other frame is charged one request, and a
        // refused frame is never processed further.
        if (index is not 6 and not 16 && !WithinBudget(microSession))
        {
            if (microSession.Account == null)
            {
                throw Close(channel, "went over its request budget before signing in");
            }

            // A signed-in client is tolerated while over budget until it is refused more than
            // MaxRefusedFrames times within one refusal window.
            if (microSession.RefusedTooOften(Environment.TickCount64))
            {
                throw Close(channel, "stayed far over its request budget");
            }

            if (!microSession.OverBudgetLogged)
            {
                microSession.OverBudgetLogged = true;
                LogOverBudget(Log, microSession.Account);
            }

            // A refused request still gets an error response under its id, so the pending call
            // completes; a request with Rid 0, or one that does not parse, gets nothing.
            if (index == 33)
            {
                var refusedRequest = Parse(body);
                if (refusedRequest != null && refusedRequest.Rid != 0)
                {
                    await channel.SendAsync(34, new MsResponse
                    {
                        Rid = refusedRequest.Rid,
                        Params = ByteString.CopyFrom(MessagePackSerializer.Serialize(MicroServiceRouter.Fail("too many requests")))
                    });
                }
            }
            return;
        }
        switch (index)
        {
            case 1:
                {
                    // The token is kept on the session because the key confirmation in case 2 is
                    // opened against it.
                    microSession.HandshakeToken = GateCrypto.NewHandshakeToken();
                    await channel.SendAsync(10, new EncryptToken
                    {
                        Token = microSession.HandshakeToken
                    });
                    break;
                }
            case 2:
                {
                    byte[] sharedKey;
                    try
                    {
                        // A malformed message or a key that fails to open against the session's
                        // token closes the connection instead of leaving it half set up.
                        sharedKey = _crypto.OpenSessionKey(EncryptKeyString.Parser.ParseFrom(body.Span), microSession.HandshakeToken);
                    }
                    catch (Exception ex) when (ex is InvalidProtocolBufferException or System.Security.Cryptography.CryptographicException)
                    {
                        throw Close(channel, "failed the key exchange: " + MicroServiceRouter.Clip(ex.Message));
                    }

                    // The shared key is installed on the channel before the acknowledgement is
                    // sent; request frames are accepted only once the channel reports itself
                    // encrypted.
                    channel.EnableConvertor(sharedKey, false);
                    await channel.SendAsync(11, new Velrozo.Proto.Void());
                    Log.LogDebug("MicroGate: {Remote} encrypted session up", channel.Remote);
                    break;
                }
            case 33:
                {
                    if (!channel.Encrypted)
                    {
                        throw Close(channel, "sent a request before the encrypted session was up");
                    }

                    var request = Parse(body) ?? throw Close(channel, "sent a request that does not parse");
                    byte[] reply;
                    try
                    {
                        // Only a MessagePack failure in the arguments closes the connection; other
                        // exceptions from the router propagate unchanged.
                        reply = await _router.InvokeAsync(microSession, request.Service, request.Method, request.Params.Memory);
                    }
                    catch (Exception ex) when (ex is MessagePackSerializationException)
                    {
                        throw Close(channel, "sent arguments that do not parse");
                    }
                    // For Rid 0 no response is sent and the router's reply is discarded.
                    if (request.Rid != 0)
                    {
                        await channel.SendAsync(34, new MsResponse
                        {
                            Rid = request.Rid,
                            Params = ByteString.CopyFrom(reply)
                        });
                    }
                    break;
                }
            case 6:
            case 16:
                break;
            default:
                // Unknown indexes are ignored; only the first one per session is logged, so a
                // misbehaving client cannot flood the log.
                if (!microSession.UnknownIndexLogged)
                {
                    microSession.UnknownIndexLogged = true;
                    LogUnknownIndex(Log, channel.Remote, index, body.Length);
                }
                break;
        }
    }

    /// <summary>Charges one request against the session's budget - the bucket for its sign-in state. Heartbeats are exempted by the
    /// caller, so they are never charged.</summary>
    private bool WithinBudget(MicroSession session)
    {
        AntiCheatOptions antiCheat = _options.Value.AntiCheat;
        // Each sign-in state has its own bucket, parsed from options on first use and then cached
        // on the session, so signing in starts a fresh bucket instead of continuing the earlier
        // one.
        RateBucket? budget = session.Account != null ? session.Budget ?? (session.Budget = RateBucket.Parse(antiCheat.MicroRequests)) : session.BudgetBeforeSignIn ?? (session.BudgetBeforeSignIn = RateBucket.Parse(antiCheat.MicroRequestsBeforeSignIn));
        // A null bucket means no limit, so the request is allowed.
        return budget == null || budget.TryTake(Environment.TickCount64);
    }

    private static MsRequest? Parse(ReadOnlyMemory<byte> body)
    {
        try
        {
            return MsRequest.Parser.ParseFrom(body.Span);
        }
        catch (InvalidProtocolBufferException)
        {
            // Returning null lets each caller choose: the over-budget path stays silent, while
            // case 33 closes the connection.
            return null;
        }
    }

    /// <summary>
    /// Returns the exception instead of throwing it, so call sites can write throw Close(...),
    /// including inside a ?? expression; the warning is written only when the throttle allows and
    /// reports how many were suppressed since the last one.
    /// </summary>
    private OperationCanceledException Close(VelrozoChannel channel, string why)
    {
        if (_closedLog.Allow(out var suppressed))
        {
            LogClosed(Log, channel.Remote, why, suppressed);
        }

        return new OperationCanceledException("Micro gate closed the connection.");
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "MicroGate: {Account} went over its request budget; refused calls are not logged")]
    private static partial void LogOverBudget(ILogger logger, string account);

    [LoggerMessage(Level = LogLevel.Warning, Message = "MicroGate: {Remote} sent unknown rpc index {Index} ({Length} bytes); later ones not logged")]
    private static partial void LogUnknownIndex(ILogger logger, string remote, ushort index, int length);

    [LoggerMessage(Level = LogLevel.Warning, Message = "MicroGate: {Remote} {Why}; closing ({Suppressed} more since the last such line)")]
    private static partial void LogClosed(ILogger logger, string remote, string why, long suppressed);
}
