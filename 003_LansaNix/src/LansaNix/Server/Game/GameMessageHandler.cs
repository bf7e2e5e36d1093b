using System.Globalization;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Game.Messaging;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// The front door for game messages: who's allowed to send this one
/// (<see cref="MessageRoutes"/>), then what it may do once they are
/// (<see cref="GameOwners"/>). <see cref="HandleAsync"/> takes the
/// owner's lock, decided from the body up here and from the session
/// and what it named in the handler; dispatch itself is a table lookup.
/// </summary>
public sealed partial class GameMessageHandler
{
    private readonly MsgCatalog _catalog;
    private readonly IEnumerable<IMessageModule> _modules;
    private readonly ILogger<GameMessageHandler> _log;
    private readonly IOptions<ServerOptions> _options;
    private readonly CheatMonitor _cheats;
    private readonly System.TimeProvider _clock;
    private MessageRoutes? _routes;
    private Dictionary<uint, (double PerSecond, double Burst)>? _limits;

    public GameMessageHandler(MsgCatalog catalog, IEnumerable<IMessageModule> modules,
        ILogger<GameMessageHandler> log, IOptions<ServerOptions> options, CheatMonitor cheats, System.TimeProvider clock)
    {
        _catalog = catalog;
        _modules = modules;
        _log = log;
        _options = options;
        _cheats = cheats;
        _clock = clock;
    }

    // The table is built on first use rather than in the constructor, from
    // every registered message module.
    internal MessageRoutes Routes => _routes ??= BuildRoutes();

    private MessageRoutes BuildRoutes()
    {
        MessageRoutes routes = new();
        foreach (IMessageModule module in _modules)
        {
            module.Map(routes);
        }
        return routes;
    }

    public Task HandleAsync(GameSession session, uint msgId, ReadOnlyMemory<byte> body)
    {
        if (!Routes.Accepts(session, msgId))
        {
            Refuse(session, msgId);
            return Task.CompletedTask;
        }
        // Past the route, nothing below is for free: it reads the body to
        // decide who owns it, which is the work a flood wants to spend the CPU on.
        if (!WithinRate(session, msgId))
        {
            return AnswerOverRate(session, msgId);
        }
        // Cancelled once the message has passed both the route and the rate check, so a refused or
        // throttled message leaves pending intents as they were.
        if (msgId == (uint)MsgId.PutOnoffReq)
        {
            session.CancelPendingCharacterIntents();
        }
        // No owners in this handler (a test built without them) -> run inline.
        if (session.Owners is null)
        {
            return HandleCoreAsync(session, msgId, body);
        }
        // The admission is decided from the body before any lock is taken, and that decision picks
        // the owner the work runs under.
        Admission caught = Admit(session, msgId, body);
        Task work = caught.Mode switch
        {
            AdmissionMode.Economic => session.Owners.RunEconomicRequestAsync(session,
                () => HandleCoreAsync(session, msgId, body)),
            AdmissionMode.Runtime => session.Owners.RunRuntimeAsync(caught.Origin, () => HandleCoreAsync(session, msgId, body)),
            _ => session.Owners.RunSessionAsync(caught.Origin, caught.Keys, session,
                () => HandleCoreAsync(session, msgId, body), caught.RealmLabel),
        };
        return work;
    }

    /// <summary>A message the session's stage doesn't allow yet is turned
    /// away before it charges a rate or claims an owner; only the first one
    /// per session is logged.</summary>
    private void Refuse(GameSession session, uint msgId)
    {
        // The flag stays set for the session's life, so a client that keeps sending too early
        // produces one warning, not one per message.
        if (session.EarlyMessageRefused)
        {
            return;
        }
        session.EarlyMessageRefused = true;
        LogEarlyMessage(_log, msgId, _catalog.Name(msgId), session.Channel.Remote,
            session.Account ?? "not signed in", SessionStages.Of(session));
    }

    [LoggerMessage(Level = LogLevel.Warning, Message =
        "Game msg {MsgId} {Name} from {Remote} ({Account}) refused at stage {Stage}; later ones not logged")]
    private static partial void LogEarlyMessage(ILogger logger, uint msgId, string name, string remote, string account,
        SessionStage stage);

    /// <summary>
    /// The router's word on this message for this session.
    /// </summary>
    internal Admission Admit(GameSession session, uint msgId, ReadOnlyMemory<byte> body) =>
        Routes.Admit(session, msgId, body, IsUnknownMessage);

    /// <summary>True when no route handles the id and the catalog doesn't
    /// know it either.</summary>
    internal bool IsUnknownMessage(uint id) => !Routes.TryGet(id, out _) && _catalog.UnknownToClient(id);

    private async Task HandleCoreAsync(GameSession session, uint msgId, ReadOnlyMemory<byte> body)
    {
        // Counted once the message is under its owner's lock, so refused or throttled messages
        // aren't recorded as received.
        MessageCoverage.Received(msgId);
        await Routes.DispatchAsync(session, msgId, body, UnroutedAsync);
    }

    /// <summary>A message the route table let through but no handler
    /// claimed: logged with its name and body, and answered with an empty
    /// response where the catalog has one.</summary>
    private async Task UnroutedAsync(GameSession session, uint msgId, ReadOnlyMemory<byte> body)
    {
        MessageCoverage.Unanswered(msgId);
        IMessage? reply = _catalog.EmptyResponse(msgId);

        _log.LogInformation("Game msg {MsgId} {Name} from {Account} not handled{Reply}: {Body}", msgId, _catalog.Name(msgId), session.Account, reply is not null ? " (empty reply)" : "", _catalog.Describe(msgId, body));

        if (reply is not null)
        {
            // Without a catalog reply the message gets no answer at all; only the log records it.
            await session.SendGameAsync(msgId, reply);
        }
    }

    /// <summary>
    /// The flood guard: this id's own bucket, if it has a configured limit,
    /// then the session's message bucket. Over either, the cheat monitor is
    /// told. The ping (<see cref="MsgId.TimeSyncQuery"/>) is never charged.
    /// </summary>
    private bool WithinRate(GameSession session, uint msgId)
    {
        AntiCheatOptions settings = _options.Value.AntiCheat;
        // The ping returns before the session's buckets are created, so it never draws on either
        // allowance.
        if (msgId == (uint)MsgId.TimeSyncQuery)
        {
            return true;
        }
        // The buckets are made on the first charged message of a session. A non-positive
        // MessagesPerSecond leaves the overall bucket null, so only per-id limits apply, and the
        // burst is at least 1.
        SessionRates rates = session.MessageRates ??= new SessionRates(
            settings.MessagesPerSecond > 0 ? new RateBucket(settings.MessagesPerSecond, Math.Max(1, settings.MessageBurst)) : null);
        // Milliseconds from the clock's ticks: at a frequency of 10,000,000 ticks per second the
        // divisor is 10,000, so 25,000,000 ticks become 2,500 ms. Going through the provider lets
        // a fake clock drive the buckets.
        long now = (long)(_clock.GetTimestamp() / (_clock.TimestampFrequency / 1000d));
        bool within = true;
        // Only ids named in MessageLimits get a bucket of their own; every other id is charged to
        // the overall bucket alone.
        if (Limits(settings).TryGetValue(msgId, out (double PerSecond, double Burst) limit))
        {
            if (!rates.ById.TryGetValue(msgId, out RateBucket? bucket))
            {
                rates.ById[msgId] = bucket = new RateBucket(limit.PerSecond, limit.Burst);
            }
            within = bucket.TryTake(now);
        }

        // The overall bucket is only charged when the id's own bucket let the message through, so
        // a message refused by its own limit doesn't also spend the session's allowance.
        if (within && rates.All is { } overall)
        {
            within = overall.TryTake(now);
        }
        if (!within)
        {
            _cheats.Refused(session, "flood", $"msg {msgId} {_catalog.Name(msgId)} over its rate");
        }
        return within;
    }

    /// <summary>What a flood costs in replies: the name screen's create and
    /// select get the game's "try again later" result, so the client isn't
    /// left waiting; anything else over its rate is just dropped.</summary>
    private static Task AnswerOverRate(GameSession session, uint msgId) => msgId switch
    {
        (uint)MsgId.AccountLoginCreateRole =>
            session.SendGameAsync(msgId, new AccountLoginCreateRoleResp { Result = (int)PhoneLoginResult.ResultMessageFaq }),
        (uint)MsgId.AccountLoginSelectRoleReq =>
            session.SendGameAsync(msgId, new AccountLoginSelectRoleResp { Result = (int)PhoneLoginResult.ResultMessageFaq }),
        _ => Task.CompletedTask,
    };

    /// <summary>The configured overrides, by message id, parsed once.</summary>
    private Dictionary<uint, (double PerSecond, double Burst)> Limits(AntiCheatOptions settings)
    {
        if (_limits is not null)
        {
            return _limits;
        }
        Dictionary<uint, (double PerSecond, double Burst)> limits = new();
        // A key that isn't a plain unsigned decimal (no sign, spaces or separators) is skipped, as
        // is a limit RateBucket.Parse rejects, so a bad entry leaves that id with the overall
        // limit only.
        foreach ((string name, string limit) in settings.MessageLimits)
        {
            if (!uint.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out uint id))
            {
                continue;
            }
            RateBucket? parsed = RateBucket.Parse(limit);
            if (parsed is not null)
            {
                limits[id] = (parsed.PerSecond, parsed.Burst);
            }
        }
        // Parsed on the first call and kept for the handler's life, so later changes to the
        // options don't reach these overrides.
        return _limits = limits;
    }

}

/// <summary>One session's message buckets: the overall allowance, if one is
/// configured, and one per message id that has a configured limit.</summary>
internal sealed class SessionRates(RateBucket? all)
{
    internal RateBucket? All => all;
    internal Dictionary<uint, RateBucket> ById { get; } = new();
}
