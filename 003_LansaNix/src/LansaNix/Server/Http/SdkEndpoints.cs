using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.Extensions.Options;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Net;

namespace LansaNix.Server.Http;

/// <summary>
/// The HTTPS calls that run before the game's own protocol starts: the gate key, a username and password to the SDK login,
/// and the list of gates to the serverlist. The client reads the login back as JSON and the serverlist as text that begins
/// with a marker.
/// </summary>
public static partial class SdkEndpoints
{
    /// <summary>The path the client sends its credential to, on the SDK's login host.</summary>
    public const string LoginPath = "/sdk/login";

    /// <summary>The serverlist's one path.</summary>
    public const string ServerListPath = "/serverlist/v2/168/serverlist.json";

    /// <summary>The marker the serverlist reply begins with; the JSON follows it.</summary>
    private const string RecoveryJsonPrefix = "RO3_RECOVERY_JSON:";

    /// <summary>The big area the serverlist and its birth list name.</summary>
    public const int BigArea = 168;

    /// <summary>The area the one cluster belongs to.</summary>
    public const int AreaId = 1;

    /// <summary>The longest credential the login accepts; this bounds the hashing a request can cost.</summary>
    internal const int MaxCredential = 1024;

    /// <summary>This server's public gate key, in PEM.</summary>
    public const string GateKeyPath = "/lansanix/gate-key.pem";

    public static void Map(WebApplication app)
    {
        app.MapGet(GateKeyPath, (GateCrypto crypto) => Results.Text(crypto.PublicKeyPem, "application/x-pem-file"));

        app.MapPost(LoginPath, async (HttpRequest request, CredentialLimiter limiter, AccountStore accounts, IPanelOperations panel, IOptions<ServerOptions> options, ILogger<AccountStore> log) =>
        {
            // Throttled before the body is read, so a refused client never costs form parsing or
            // password hashing.
            if (!limiter.TryAcquire(request.HttpContext))
            {
                return Results.StatusCode(StatusCodes.Status429TooManyRequests);
            }
            if (!request.HasFormContentType)
            {
                return Results.StatusCode(StatusCodes.Status400BadRequest);
            }
            // The SDK posts two fields, identity and credential.
            IFormCollection form;
            try
            {
                // Read with the tightened LoginForm limits; a body past them throws
                // InvalidDataException and becomes a 400 rather than a server error.
                form = await request.ReadFormAsync(LoginForm);
            }
            catch (InvalidDataException)
            {
                return Results.StatusCode(StatusCodes.Status400BadRequest);
            }
            string identity = form["identity"].ToString().Trim();
            string credential = form["credential"].ToString();
            // The credential is bounded before SignInAsync so an oversized password never reaches
            // the hash. The identity is trimmed but the credential is not, since spaces may be
            // part of a password.
            if (identity.Length == 0 || credential.Length == 0 || credential.Length > MaxCredential)
            {
                return Results.Json(new { retcode = 401 });
            }
            // Unknown names are registered on first sign-in, unless unknown accounts are refused or the name cannot be an account's.
            bool autoRegisterDisplayNames = !options.Value.RefuseUnknownAccounts && AccountNames.Problem(identity) is null;
            (AccountStore.LoginResult result, string account) = await accounts.SignInAsync(identity, credential, autoRegisterDisplayNames);
            // Only the clipped account name reaches the logs. An Unknown result is logged under
            // whichever refusal reason applies, so the messages tell apart a refused sign-up from
            // a name that cannot be an account's.
            string clip = Micro.MicroServiceRouter.Clip(account);
            if (result != AccountStore.LoginResult.Unknown) log.LogInformation("SDK login {Identity}: {Result}", clip, result);
            else if (options.Value.RefuseUnknownAccounts) LogUnknownRefused(log, clip);
            else LogBadNameRefused(log, clip);
            // Any result other than these three is treated as a successful sign-in, including a
            // fresh auto-registration.
            if (result == AccountStore.LoginResult.BadPassword || result == AccountStore.LoginResult.Banned || result == AccountStore.LoginResult.Unknown)
            {
                return Results.Json(new { retcode = 401 });
            }
            // The typed identity is recorded only after a successful sign-in, and before the token
            // is issued.
            accounts.RecordTypedName(account, identity);
            await panel.RecordLoginAsync(account, "game", limiter.ClientAddress(request.HttpContext));
            string token = await accounts.IssueSdkTokenAsync(account);
            return Results.Json(new { retcode = 0, param = new { value = token } });
        });

        app.MapGet(ServerListPath, (HttpContext context, IOptions<ServerOptions> options, TimeProvider clock) =>
        {
            ServerOptions settings = options.Value;
            // The same host serves both gates, so the client reaches them by the address it used
            // for this request.
            string host = GateHost(context.Request.Host.Host, settings.PublicHost);
            string gate = $"{host}:{settings.MicroGatePort}";
            string game = $"{host}:{settings.GameGatePort}";
            // The local offset in whole seconds, e.g. UTC+8 gives 28800. Checked, so an
            // out-of-range value throws instead of wrapping.
            int birthOffset = checked((int)clock.LocalTimeZone.GetUtcOffset(clock.GetUtcNow()).TotalSeconds);
            // props is a JSON string nested inside the outer JSON, so it is serialized separately
            // and escaped again by the outer serialization.
            string birthProps = JsonSerializer.Serialize(new
            {
                is_need_ac = 0,
                is_check = 1,
                is_birth_og_check = false,
                is_remote_birth_og = false,
                birth_og_time_zone = birthOffset,
                birth_og_time_zone_supplier_info = clock.LocalTimeZone.Id,
                birth_og_list = new[] { new { bgid = AreaId, big_area_name = settings.AreaName, big_area_id = BigArea } },
            });
            var serverList = new
            {
                retcode = 0,
                param = new
                {
                    big_area_id = BigArea,
                    tcp_gates = new[] { gate },
                    tls_gates = new[] { gate },
                    clusters_list = new[]
                    {
                        new
                        {
                            // The cluster's own id comes from settings, while op_clu_id and bgid
                            // must both equal AreaId for the birth list to match the cluster.
                            op_id = settings.ClusterId,
                            op_name = settings.ClusterName,
                            op_clu_id = AreaId,
                            gsgates = new[] { game },
                            props = birthProps,
                        },
                    },
                },
            };
            // The marker goes before the JSON with no separator; the reply is plain text, not
            // application/json.
            return Results.Text(RecoveryJsonPrefix + JsonSerializer.Serialize(serverList), "text/plain");
        });
    }

    // Kestrel's defaults for a form, tightened so a login request cannot make the parser buffer much.
    internal static readonly FormOptions LoginForm = new()
    {
        BufferBody = false,
        ValueCountLimit = 16,
        KeyLengthLimit = 64,
        ValueLengthLimit = 4096,
        MultipartBodyLengthLimit = 16384,
        MultipartHeadersLengthLimit = 4096,
    };

    /// <summary>
    /// The host the serverlist answers with: the host the client dialled, when it is an address,
    /// otherwise the configured <c>public_host</c>. A loopback or wildcard address is not wanted by a client that is
    /// not on this machine. An IPv6 address comes back in brackets.
    /// </summary>
    public static string GateHost(string requestHost, string publicHost)
    {
        // Brackets are stripped so an IPv6 literal such as [::1] parses. A null host is treated as
        // empty and falls through to publicHost.
        string host = (requestHost ?? "").Trim('[', ']');
        if (!IPAddress.TryParse(host, out IPAddress? address)
            || IPAddress.IsLoopback(address) || address.Equals(IPAddress.Any) || address.Equals(IPAddress.IPv6Any))
        {
            return publicHost;
        }
        // An IPv6 address is bracketed again so that appending ":port" stays unambiguous, e.g.
        // [2001:db8::1]:port.
        if (address.AddressFamily != AddressFamily.InterNetworkV6) return host;
        return "[" + host + "]";
    }

    [LoggerMessage(Level = LogLevel.Information, Message = "SDK login {Identity}: refused, no such account (LansaNix:RefuseUnknownAccounts: accounts come from the panel's sign-up)")]
    private static partial void LogUnknownRefused(ILogger logger, string identity);

    [LoggerMessage(Level = LogLevel.Information, Message = "SDK login {Identity}: refused, no such account and the name cannot be a new account's")]
    private static partial void LogBadNameRefused(ILogger logger, string identity);
}
