using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Google.Protobuf;
using MessagePack;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Micro;

// Limits of the untrusted codec: arbitrary byte runs, long strings and wide maps or arrays are
// accepted; only nesting past depth 32 is refused.

/// <summary>Routes a <c>ms.request</c> to the addressed micro-service by its service and method names.</summary>
public sealed partial class MicroServiceRouter
{
    /// <summary>The parser limits for untrusted input, applied before the typed parse.</summary>
    public static readonly MessagePackSerializerOptions Untrusted = MessagePackSerializerOptions.Standard
        .WithSecurity(MessagePackSecurity.UntrustedData.WithMaximumObjectGraphDepth(32));

    private readonly Dictionary<string, IMicroService> _services;
    private readonly ILogger<MicroServiceRouter> _log;
    private readonly GameLoop? _loop;
    private readonly OwnerRegistry? _owners;
    private readonly SessionRegistry? _sessions;
    private readonly LogThrottle _unknownLog;

    /// <summary>Characters of <c>Params</c> kept in a log line; the rest summarises to a length.</summary>
    internal const int LoggedText = 128;

    /// <summary>Entries kept when a log line summarises a map or an array.</summary>
    internal const int LoggedEntries = 16;

    /// <summary>The router over every service, with the loop and owner registry the handlers run under.</summary>
    public MicroServiceRouter(IEnumerable<IMicroService> services, ILogger<MicroServiceRouter> log,
        GameLoop? loop = null, OwnerRegistry? owners = null, SessionRegistry? sessions = null)
    {
        _log = log;
        _loop = loop;
        _owners = owners;
        _sessions = sessions;
        // ToDictionary throws on a duplicate Name, so two services sharing a name fail
        // construction rather than one shadowing the other.
        _services = services.ToDictionary(s => s.Name);
        // Unknown service names come off the wire and are free to send; their lines must stay
        // bounded or the log drowns.
        _unknownLog = new LogThrottle(10000L);
    }

    /// <summary>
    /// The live key view: it reflects the dictionary rather than a copy taken at call time.
    /// </summary>
    internal IReadOnlyCollection<string> ServiceNames => _services.Keys;

    // The only calls served before an account is bound: the login calls.
    private static bool AllowedBeforeSignIn(string service, string method) =>
        (service, method) is ("LoginService", "verifySdk") or ("VelrozoGate", "bind");

    /// <summary>
    /// Dispatches a <b>ms.request</b>: unpacks its MessagePack arguments, invokes the addressed
    /// service and packs the service's reply.
    /// </summary>
    public async ValueTask<byte[]> InvokeAsync(MicroSession session, string service, string method,
        ReadOnlyMemory<byte> packedArgs)
    {
        // Before sign-in only the login calls are served; any other call is refused, and only the
        // first refusal on a session is logged.
        if (session.Account is null && !AllowedBeforeSignIn(service, method))
        {
            // The flag is per session, so a client looping on refused calls costs one warning line
            // in total.
            if (!session.RefusalLogged)
            {
                session.RefusalLogged = true;
                LogUnverifiedCall(_log, Clip(service), Clip(method), session.Id);
            }
            // A refusal is still a normal reply with a false Ret, so the client sees a failure
            // rather than a dropped call.
            return MessagePackSerializer.Serialize(Fail("not verified"));
        }
        // Empty arguments become null without a decode; anything else goes through the
        // depth-limited options, and a malformed packet throws out of this method.
        var args = packedArgs.IsEmpty ? null : MessagePackSerializer.Deserialize<object?>(packedArgs, Untrusted);
        // Describe walks the whole argument graph, so it is only built when debug is on.
        if (_log.IsEnabled(LogLevel.Debug))
            LogCall(_log, Clip(service), Clip(method), Describe(args));
        object? result = null;
        if (_services.TryGetValue(service, out var handler))
        {
            if (_loop is null || _owners is null)
            {
                // Headless wiring (no loop or owner registry): the handler runs directly.
                result = await handler.InvokeAsync(session, method, args);
            }
            else if (service is "FriendService" or "UserDataService" or "MailService" or "VelrozoGate"
                or "RankService" or "NameService" or "ClusterRecommendService" or "PlatformProxyService"
                or "PartyService")
            {
                // These services run directly, off the game loop.
                result = await handler.InvokeAsync(session, method, args);
            }
            else
            {
                // Every other service runs on the game loop under an owner scope: the account's key
                // for the login service, the selected role's for mail, the realm's otherwise.
                result = await _loop.InvokeAsync<object?>(async () =>
                {
                    // The current session is looked up again by account inside the loop call,
                    // because the caller's session may no longer be the one bound to that account.
                    var current = _sessions?.All().FirstOrDefault(s =>
                        string.Equals(s.Account, session.Account, StringComparison.Ordinal));
                    var roleId = current?.Role?.Id;
                    var attachment = current?.Attachment;
                    // A session with no account falls back to a key made from its own id, so two
                    // unsigned login calls on different sessions do not share a scope.
                    ReservationKey[] keys = service == "LoginService"
                        ? [ReservationKey.Account(session.Account ?? "micro-session:" + session.Id)]
                        : service == "MailService" && current?.Role is { } role
                            ? [ReservationKey.Role(role.Id, "WholeRole")]
                            : [ReservationKey.Realm];
                    // The scope name carries the service so that contention on an owner key can be
                    // traced to the caller.
                    using (await _owners!.EnterAsync("micro/" + service, keys))
                    {
                        // Mail acts on the selected character: if the role, the attachment or the
                        // account's session changed while the scope was awaited, the call is refused.
                        if (service == "MailService" && (current?.Role?.Id != roleId
                            || !ReferenceEquals(current?.Attachment, attachment)
                            || !ReferenceEquals(current, _sessions?.All().FirstOrDefault(s =>
                                string.Equals(s.Account, session.Account, StringComparison.Ordinal)))))
                            return Fail("no selected role");
                        // The handler runs inside the scope, so its whole await chain holds the
                        // keys until it returns.
                        return await handler.InvokeAsync(session, method, args);
                    }
                });
            }
        }
        // A null result covers both an unknown service and a handler that answers null for a
        // method it does not know; both share the throttled warning.
        if (result is null)
        {
            // Allow is called even when warnings are off, so the suppressed count keeps advancing
            // either way.
            if (_unknownLog.Allow(out var suppressed) && _log.IsEnabled(LogLevel.Warning))
                LogNotImplemented(_log, Clip(service), Clip(method), suppressed);
            result = Fail(Clip(service) + "." + Clip(method) + " not implemented");
        }
        return MessagePackSerializer.Serialize(result);
    }

    /// <summary>The <c>Ret</c> pair of a reply: success and a message.</summary>
    public static object?[] Ret(bool ok = true, string message = "") => [ok, message];

    /// <summary>
    /// Every failure reply has the same shape, a map with only Ret = [false, message].
    /// </summary>
    public static Dictionary<string, object?> Fail(string message) => new() { ["Ret"] = Ret(false, message) };

    /// <summary>A named string of the <c>Param</c> map, or null when the arguments are no map, the key is
    /// missing or its value is no string. The map holds arbitrary client input, so it is read rather than cast.</summary>
    public static string? MapString(object? args, string key)
    {
        // The decoder yields maps keyed by object, so a non-string key or a non-string value gives
        // null instead of an invalid cast.
        if (args is not IDictionary<object, object> map || !map.TryGetValue(key, out var value))
            return null;
        return value as string;
    }

    // What a packet may reach the log line as: its text length-bounded, its control characters
    // quoted out, so a carried newline cannot forge a record of its own.
    public static string Clip(string? text)
    {
        if (string.IsNullOrEmpty(text)) return "";
        // Only the first 128 characters are escaped; a 300-char text renders as its escaped head
        // plus "...(300 chars)".
        var head = Printable(text.Length <= LoggedText ? text : text[..LoggedText]);
        return text.Length <= LoggedText ? head : $"{head}...({text.Length} chars)";
    }

    private static string Printable(string text)
    {
        // Control and format characters carried in the wire — NEL and PARAGRAPH SEPARATOR break a
        // line as CR/LF do; the BiDi controls are format characters — are quoted out.
        if (!text.Any(Unprintable)) return text;
        // The extra capacity covers a few escapes, and each escape adds five characters; more
        // escapes just grow the builder.
        var builder = new System.Text.StringBuilder(text.Length + LoggedEntries);
        foreach (var ch in text)
            if (Unprintable(ch)) builder.Append(CultureInfo.InvariantCulture, $"\\u{(int)ch:x4}");
            else builder.Append(ch);
        return builder.ToString();
    }

    /// <summary>
    /// Surrogates are not in these categories, so pairs pass through untouched.
    /// </summary>
    private static bool Unprintable(char c) =>
        char.GetUnicodeCategory(c) is UnicodeCategory.Control or UnicodeCategory.Format
            or UnicodeCategory.LineSeparator or UnicodeCategory.ParagraphSeparator;

    // The arguments rendered for a log line: strings clipped, binaries by length, credentials
    // redacted. The decoder accepts deep nesting, so maps and arrays past depth 4 summarise to "...".
    public static string Describe(object? value, int depth = 0) => value switch
    {
        null => "nil",
        byte[] bytes => $"bin[{bytes.Length}]",
        string text => "\"" + Clip(text) + "\"",
        IDictionary<object, object?> dictionary => depth < 4
            ? "{" + Entries(dictionary.Select(kv =>
                Clip(kv.Key?.ToString()) + "=" + (kv.Key is string name && SecretKeys.Contains(name)
                    ? "<redacted>" : Describe(kv.Value, depth + 1))), dictionary.Count) + "}"
            : "...",
        object?[] array => depth < 4
            ? "[" + Entries(array.Select(v => Describe(v, depth + 1)), array.Length) + "]"
            : "...",
        _ => value.ToString() is { Length: > 0 } text ? Clip(text) : "?",
    };

    // A credential in a packet renders redacted, whatever the packet.
    private static readonly HashSet<string> SecretKeys = new(StringComparer.OrdinalIgnoreCase)
        { "Ticket", "Token", "Sign", "Auth", "OldAuth", "NewAuth", "Password", "Credential", "Secret",
            "SessionKey", "LoginToken", "MixedLoginToken", "AccessToken", "RefreshToken" };

    /// <summary>
    /// Take is lazy, so entries past the 16th are never described; 20 entries render 16 then ",
    /// ...(+4)".
    /// </summary>
    private static string Entries(IEnumerable<string> entries, int count) =>
        string.Join(", ", entries.Take(LoggedEntries)) + (count > LoggedEntries ? $", ...(+{count - LoggedEntries})" : "");

    // A call refused before sign-in, once per session: later ones on the same session are not logged.
    [LoggerMessage(Level = LogLevel.Warning,
        Message = "Micro {Service}.{Method} from session {Id} refused: no account is bound; later ones not logged")]
    private static partial void LogUnverifiedCall(ILogger logger, string service, string method, long id);

    // The call's arguments on one line, at debug and off by default.
    [LoggerMessage(Level = LogLevel.Debug, Message = "Micro {Service}.{Method} {Args}")]
    private static partial void LogCall(ILogger logger, string service, string method, string args);

    // An unknown service or method, throttled, with the count of lines suppressed since the last one.
    [LoggerMessage(Level = LogLevel.Warning,
        Message = "Micro {Service}.{Method} is not implemented ({Suppressed} more since the last such line)")]
    private static partial void LogNotImplemented(ILogger logger, string service, string method, long suppressed);
}
