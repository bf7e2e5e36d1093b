/*
 * Serves the panel's own port. HandleAsync puts security headers on every response, sends /api/
 * paths to ApiAsync, and serves other GET or HEAD requests as game images, the logo, embedded
 * assets or the single page document. The constructor builds one route table from the partial
 * class's route groups. ApiAsync takes the first route whose segments and method fit and checks
 * the Host. DispatchAsync then resolves the session and role, checks a POST's origin and token,
 * and calls the handler with a Call. The handler's Reply is written back as JSON, and most
 * handlers here turn a bad id or a missing record into a 404.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http.Extensions;

namespace LansaNix.Panel;

/// <summary>
/// Serves the control panel on its own listening port: its pages, game images and its JSON API,
/// through a small route table, gated by HandleAsync.
/// </summary>
public sealed partial class PanelSite
{
    private readonly PanelAssets _assets = new();

    public PanelSite(
        PanelOptions options,
        IPanelBackend backend,
        IPanelAdminTools tools,
        IPanelOperations ops,
        IPanelUpdates updates,
        TimeProvider clock,
        ILogger<PanelSite> log)
    {
        _options = options;
        _backend = backend;
        _tools = tools;
        _ops = ops;
        _updates = updates;
        _clock = clock;
        _log = log;
        // Session lifetime comes from SessionHours but is floored at one hour, so 0 or a negative
        // setting still gives sessions that last an hour.
        _sessions = new PanelSessions(clock, TimeSpan.FromHours(Math.Max(1, options.SessionHours)));
        _signUps = new PanelSignUps(options, clock);
        _clients = new ClientAddresses(options.TrustedProxies);

        // ApiAsync uses the first route in this list that fits a request's shape and method, so
        // where two patterns could match the same path, the group added earlier wins.
        var all = new List<Route>();
        all.AddRange(PublicRoutes());
        all.AddRange(PlayerRoutes());
        all.AddRange(AdminRoutes());
        all.AddRange(ToolRoutes());
        all.AddRange(DatabaseRoutes());
        all.AddRange(CharacterRoutes());
        all.AddRange(SecurityRoutes());
        all.AddRange(StaffRoutes());
        all.AddRange(ReportRoutes());
        all.AddRange(CharacterActionRoutes());
        all.AddRange(ServerRoutes());
        all.AddRange(UpdateRoutes());
        all.AddRange(PlayerPageRoutes());
        all.AddRange(WikiRoutes());
        all.AddRange(SuspicionRoutes());
        // The table is fixed here; later requests only read it.
        _routes = [.. all];
    }

    /// <summary>Maps the panel's own pages into the shared app, for the one port that owns them.</summary>
    public static void Map(IApplicationBuilder app, int port)
        => app.MapWhen(context => context.Connection.LocalPort == port, branch =>
            branch.Run(context => context.RequestServices.GetRequiredService<PanelSite>().HandleAsync(context)));

    /// <summary>
    /// Serves a page from the panel's own port. Any other path is a 404 from the same branch, so a
    /// panel page and a game endpoint never resolve each other's routes.
    /// </summary>
    public async Task HandleAsync(HttpContext context)
    {
        // Set before any branching, so 404s, 405s, images and API errors all carry these headers.
        Secure(context.Response.Headers);
        var path = context.Request.Path.Value ?? "/";
        // API paths are handled before the method check because the API has POST routes and
        // answers unknown methods with its own JSON 405.
        if (path.StartsWith("/api/", StringComparison.Ordinal))
        {
            await ApiAsync(context, path);
            return;
        }
        // Outside the API only reads are served; a POST to a page address gets a bare 405 with no
        // body.
        if (!HttpMethods.IsGet(context.Request.Method) && !HttpMethods.IsHead(context.Request.Method))
        {
            context.Response.StatusCode = StatusCodes.Status405MethodNotAllowed;
            return;
        }
        if (path.StartsWith(ImagePrefix, StringComparison.Ordinal))
        {
            await SendImageAsync(context, path);
            return;
        }
        if (path == LogoPath)
        {
            await SendLogoAsync(context, _backend.BrandLogoFile);
            return;
        }

        // /index.html is not served under its own name; it falls through to the page check like
        // any unknown path, and Pages decides its status.
        var asset = path == "/index.html" ? null : _assets.Find(path);
        var status = StatusCodes.Status200OK;
        if (asset is null)
        {
            // Every panel page is the same document.
            var first = path.TrimStart('/').Split('/')[0];
            // For example, "/reports/7" gives "reports" and "/" gives an empty first segment. A
            // name in Pages gets 200; anything else still receives the same document, but with a
            // 404 status.
            status = Pages.Contains(first) ? StatusCodes.Status200OK : StatusCodes.Status404NotFound;
            asset = _assets.Find("/index.html");
        }
        await SendAssetAsync(context, asset, status);
    }

    private static void Secure(IHeaderDictionary headers)
    {
        headers.ContentSecurityPolicy = ContentSecurityPolicy;
        headers.XContentTypeOptions = "nosniff";
        headers.XFrameOptions = "DENY";
        headers["Referrer-Policy"] = "same-origin";
        headers["Permissions-Policy"] = "camera=(), microphone=(), geolocation=(), payment=()";
        headers["Cross-Origin-Opener-Policy"] = "same-origin";
        headers["Cross-Origin-Resource-Policy"] = "same-origin";
    }

    /// <summary>
    /// The 304 shortcut applies only to a 200 page, so a 404 page always sends its body. Because of
    /// no-cache, the browser revalidates with If-None-Match on every load.
    /// </summary>
    private static async Task SendAssetAsync(HttpContext context, PanelAssets.Asset asset, int status)
    {
        var response = context.Response;
        response.Headers.CacheControl = "no-cache";
        response.Headers.ETag = asset.ETag;
        // The header is compared as one whole string, so an If-None-Match listing several tags
        // does not produce a 304.
        if (status == StatusCodes.Status200OK && context.Request.Headers.IfNoneMatch == asset.ETag)
        {
            response.StatusCode = StatusCodes.Status304NotModified;
            return;
        }
        response.StatusCode = status;
        response.ContentType = asset.ContentType;
        response.ContentLength = asset.Body.Length;
        // HEAD gets the same status, type and length as GET, but no body.
        if (!HttpMethods.IsHead(context.Request.Method))
        {
            await response.Body.WriteAsync(asset.Body, context.RequestAborted);
        }
    }

    /// <summary>
    /// Only the listed folders and a single .png name of letters, digits, underscores and hyphens
    /// are accepted, so the combined file path stays one level inside the chosen folder.
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex("^/img/(items|monsters|classes|maps|skills|pets|npcs|mounts|events|guilds|titles|achievements)/[A-Za-z0-9_\\-]+\\.png$")]
    private static partial System.Text.RegularExpressions.Regex ImagePath();

    // Game art. An address that names the file revision (?v=...) need never be asked of the
    // server again.
    private async Task SendImageAsync(HttpContext context, string path)
    {
        var response = context.Response;
        // A path that fails the pattern gets no directory and ends in the 404 below.
        var dir = ImagePath().IsMatch(path) ? _backend.ImageDir : null;
        // Slicing off the prefix leaves the folder and file name, for example "items/501.png",
        // which is joined under the backend's image directory.
        var file = dir is null ? null : Path.Combine(dir, path[ImagePrefix.Length..]);
        if (file is null || !File.Exists(file))
        {
            response.StatusCode = StatusCodes.Status404NotFound;
            response.Headers.CacheControl = "no-cache";
            return;
        }
        var info = new FileInfo(file);
        // The tag joins the file size and its last write time, both in hex; a 2048-byte file
        // starts as "800-…". Replacing or rewriting the file changes the tag.
        var etag = "\"" + info.Length.ToString("x", CultureInfo.InvariantCulture)
            + "-" + info.LastWriteTimeUtc.Ticks.ToString("x", CultureInfo.InvariantCulture) + "\"";
        // Only the presence of "v" matters, not its value: with it the image is cached for a year
        // (31536000 seconds), and without it for one day (86400 seconds).
        response.Headers.CacheControl = context.Request.Query.ContainsKey("v")
            ? "public, max-age=31536000, immutable"
            : "public, max-age=86400";
        response.Headers.ETag = etag;
        if (context.Request.Headers.IfNoneMatch == etag)
        {
            response.StatusCode = StatusCodes.Status304NotModified;
            return;
        }
        response.ContentType = "image/png";
        response.ContentLength = info.Length;
        if (!HttpMethods.IsHead(context.Request.Method))
        {
            await response.SendFileAsync(file, context.RequestAborted);
        }
    }

    private static Route Get(string path, Access access, Func<Call, Task<Reply>> handler)
        => new("GET", Split(path), access, handler);

    private static Route Post(string path, Access access, Func<Call, Task<Reply>> handler)
        => new("POST", Split(path), access, handler);

    /// <summary>
    /// Both ends are trimmed before splitting, so "/api/items/{}" becomes ["api","items","{}"] and
    /// a trailing slash does not add an empty segment.
    /// </summary>
    private static string[] Split(string path) => path.Trim('/').Split('/');

    private async Task ApiAsync(HttpContext context, string path)
    {
        var response = context.Response;
        // API answers are never stored by the browser or proxies, whatever the route.
        response.Headers.CacheControl = "no-store";
        var segments = Split(path);

        // Every route of the right shape is kept, whatever its method, so that a wrong method can
        // be told apart from an unknown path.
        var matching = _routes.Where(r => Matches(r.Segments, segments)).ToList();
        var route = matching.FirstOrDefault(r => string.Equals(r.Method, context.Request.Method, StringComparison.OrdinalIgnoreCase));
        Reply reply;
        // The Host check runs before any handler, and a refused Host gets the same 404 as a path
        // that does not exist.
        if (!HostAllowed(context))
        {
            // A proxy serving the panel under a name that was never configured here is refused
            // before any handler runs.
            NoteRefusedHost(context.Request);
            reply = Reply.Error(StatusCodes.Status404NotFound, "Not found.");
        }
        else if (route is null)
        {
            // Example: a PUT to "/api/admin/reports/3" matches both the GET and the POST pattern
            // but neither method, so it gets 405.
            reply = matching.Count == 0
                ? Reply.Error(StatusCodes.Status404NotFound, "Not found.")
                : Reply.Error(StatusCodes.Status405MethodNotAllowed, "Method not allowed.");
        }
        else
        {
            try
            {
                reply = await DispatchAsync(context, route, segments);
            }
            catch (OperationCanceledException) when (context.RequestAborted.IsCancellationRequested)
            {
                return;
            }
            catch (PanelRefusalException refusal)
            {
                // The refusals are the handlers' own sentences and are always safe to show.
                reply = Reply.Error(StatusCodes.Status400BadRequest, refusal.Message);
            }
            catch (Exception error)
            {
                // The full exception goes to the log only; the caller gets a fixed sentence.
                LogFailed(_log, error, route.Method, path);
                reply = Reply.Error(StatusCodes.Status500InternalServerError, "The server could not finish this request.");
            }
        }
        // A reply with status 0 leaves the response exactly as the handler left it, and nothing
        // more is written here.
        if (reply.Status == 0)
        {
            return;
        }
        response.StatusCode = reply.Status;
        if (reply.Body is not null)
        {
            // Serializing by the runtime type makes all properties of anonymous reply objects get
            // written, not just those of the declared type.
            await response.WriteAsJsonAsync(reply.Body, reply.Body.GetType(), Json, context.RequestAborted);
        }
    }

    /// <summary>
    /// A request from a remote peer is always allowed. One that arrives over loopback (a reverse
    /// proxy's) is allowed under a loopback Host, under the host of the configured PublicUrl, or,
    /// when no PublicUrl is set, when a trusted proxy forwarded it.
    /// </summary>
    private bool HostAllowed(HttpContext context)
    {
        var remote = context.Connection.RemoteIpAddress;
        // A missing remote address, or any non-loopback one after normalizing, passes at once.
        if (remote is null || !IPAddress.IsLoopback(ClientAddresses.Normalize(remote)))
        {
            return true;
        }
        if (ClientAddresses.LoopbackHost(context.Request))
        {
            return true;
        }
        // When PublicUrl parses as an absolute URI, only its host is accepted. The trusted-proxy
        // test is used only when PublicUrl is absent or unreadable.
        return Uri.TryCreate(_options.PublicUrl, UriKind.Absolute, out var own)
            ? string.Equals(context.Request.Host.Host, own.Host, StringComparison.OrdinalIgnoreCase)
            : _clients.FromTrustedProxy(context) && ClientAddresses.IsForwarded(context.Request);
    }

    private void NoteRefusedHost(HttpRequest request)
    {
        // Warnings are throttled to one per ten minutes. Zero means none has been logged yet, and
        // the CompareExchange lets exactly one of several racing threads claim the slot and log.
        var now = Environment.TickCount64;
        var logged = Interlocked.Read(ref _hostRefusalLogged);
        if (logged != 0 && unchecked(now - logged) < TimeSpan.FromMinutes(10).TotalMilliseconds
            || Interlocked.CompareExchange(ref _hostRefusalLogged, now, logged) != logged)
        {
            return;
        }
        // The Host header is whatever the caller sent; keep the log to a sane size even when the
        // refused request named something very long.
        var host = request.Host.Host;
        // Cut to 100 characters, so a very long Host still yields one short log line.
        LogHostRefused(_log, host.Length <= 100 ? host : host[..100]);
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Panel: refused API requests for Host '{Host}'. If a proxy serves the panel under that name, set LansaNix:Panel:PublicUrl or LansaNix:Panel:TrustedProxies (docs/guide/panel.md)")]
    private static partial void LogHostRefused(ILogger logger, string host);

    /// <summary>Exactly the segments, with {} matching any one.</summary>
    private static bool Matches(string[] pattern, string[] segments) =>
        pattern.Length == segments.Length && pattern.Zip(segments).All(p => p.First == "{}" || string.Equals(p.First, p.Second, StringComparison.Ordinal));

    private async Task<Reply> DispatchAsync(HttpContext context, Route route, string[] segments)
    {
        // A cookie that names no live session yields no account, and the request goes on as
        // anonymous.
        var cookie = context.Request.Cookies[SessionCookie];
        var account = _sessions.Account(cookie);
        if (account is not null && await _backend.IsBannedAsync(account))
        {
            // A banned account loses every session it holds, and this request then continues as
            // logged out.
            _sessions.EndAll(account);
            account = null;
        }
        var sessionId = account is null ? null : cookie;
        var role = account is null ? PanelRole.None : await StaffRoleAsync(account, context.Request);
        // A non-public route with no account is refused with 401 before any role is compared.
        if (route.Access != Access.Public && account is null)
        {
            return Reply.Error(StatusCodes.Status401Unauthorized, "Please log in.");
        }
        // Needed gives the lowest role a route demands, or null when being logged in is enough;
        // roles are compared by their order.
        var needed = Needed(route.Access);
        if (needed is { } required && role < required)
        {
            return Reply.Error(StatusCodes.Status403Forbidden, Refusal(required));
        }
        if (route.Method == "POST")
        {
            // A POST needs an Origin that is this panel's own, and the logged-in form's token,
            // or a page open in some other tab could drive the account behind it.
            if (!SameOrigin(context.Request) || !PanelSessions.Matches(context.Request.Headers[CsrfHeader], ExpectedCsrf(context, sessionId)))
            {
                return Reply.Error(StatusCodes.Status403Forbidden, "This form has expired. Reload the page and try again.");
            }
            // Nothing is taken once the server has begun to stop.
            if (!_backend.Accepting)
            {
                return Reply.Error(StatusCodes.Status503ServiceUnavailable, "The server is stopping.");
            }
        }
        // Placeholder segments are unescaped in order, so "/api/profiles/Ann%20Lee" passes "Ann
        // Lee" as Args[0].
        var values = route.Segments.Zip(segments).Where(p => p.First == "{}").Select(p => Uri.UnescapeDataString(p.Second)).ToArray();
        return await route.Handler(new Call(context, account, role, sessionId, values, _clients.Of(context)));
    }

    /// <summary>What a POST must echo as its token. Its session's own while there is one; the
    /// visitor token otherwise, and a constant none when there is neither to check.</summary>
    private string ExpectedCsrf(HttpContext context, string? sessionId)
    {
        // sessionId is only set when the cookie resolved to an unbanned account, so a dead session
        // cookie falls back to the visitor token.
        if (sessionId is not null) return _sessions.Csrf("session", sessionId);
        var visitor = context.Request.Cookies[VisitorCookie];
        return string.IsNullOrEmpty(visitor) ? "\0" : _sessions.Csrf("visitor", visitor);
    }

    private static bool SameOrigin(HttpRequest request)
    {
        var origin = request.Headers.Origin.ToString();
        return origin.Length == 0
            || Uri.TryCreate(origin, UriKind.Absolute, out var uri) && string.Equals(uri.Authority, request.Host.Value, StringComparison.OrdinalIgnoreCase);
    }

    private bool Https(HttpContext context) => _clients.Https(context);

    private void SetCookie(HttpContext context, string name, string value)
        => context.Response.Cookies.Append(name, value, new CookieOptions
        {
            HttpOnly = true,
            SameSite = SameSiteMode.Strict,
            Secure = Https(context),
            Path = "/",
            IsEssential = true,
        });

    private void ClearCookie(HttpContext context, string name)
        => context.Response.Cookies.Delete(name, new CookieOptions
        {
            HttpOnly = true,
            SameSite = SameSiteMode.Strict,
            Secure = Https(context),
            Path = "/",
        });

    /// <summary>
    /// Returns null when the declared length or the bytes actually read exceed MaxBody, or when the
    /// JSON does not parse. The body is read in 4096-byte chunks and reading stops as soon as the
    /// total would pass the limit.
    /// </summary>
    private static async Task<T?> BodyAsync<T>(Call call) where T : class
    {
        var request = call.Context.Request;
        if (request.ContentLength > MaxBody)
        {
            return null;
        }
        using var buffer = new MemoryStream();
        var chunk = new byte[4096];
        int read;
        while ((read = await request.Body.ReadAsync(chunk, call.Context.RequestAborted)) > 0)
        {
            if (buffer.Length + read > MaxBody)
            {
                return null;
            }
            buffer.Write(chunk, 0, read);
        }
        try
        {
            // GetBuffer avoids copying the buffer, so only the first Length bytes are parsed.
            return JsonSerializer.Deserialize<T>(buffer.GetBuffer().AsSpan(0, (int)buffer.Length), Json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    [LoggerMessage(Level = LogLevel.Error, Message = "Panel {Method} {Path} failed")]
    private static partial void LogFailed(ILogger logger, Exception error, string method, string path);

    private IEnumerable<Route> CharacterRoutes()
    {
        return
        [
            Get("/api/characters/{}", Access.Player, CharacterAsync),
            Get("/api/admin/characters/{}/mail", Access.Moderator, CharacterMailAsync),
        ];
    }

    private async Task<Reply> CharacterAsync(Call call)
    {
        // NumberStyles.None accepts digits only, so "-3" or " 3" is a miss. A player asking for
        // someone else's character gets the same 404 as for a missing one.
        if (!long.TryParse(call.Args[0], NumberStyles.None, CultureInfo.InvariantCulture, out var character)
            || await _backend.CharacterAsync(character) is not { } sheet
            || (!call.Admin && !string.Equals(sheet.Account, call.Signed, StringComparison.Ordinal)))
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such character.");
        }
        // Only the staff may be told whose account a name belongs to; a player's own view never
        // names anyone else's account.
        return Reply.Ok(new { sheet, staff = call.Admin, account = call.Admin ? sheet.Account : null });
    }

    private async Task<Reply> CharacterMailAsync(Call call)
    {
        // A non-numeric id or no page from the backend gives 404; the page number comes from the
        // query and MailPageSize sets its size.
        if (!long.TryParse(call.Args[0], NumberStyles.None, CultureInfo.InvariantCulture, out var character)
            || await _backend.MailAsync(character, call.Page(), MailPageSize) is not { } page)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such character.");
        }
        return Reply.Ok(page);
    }

    private IEnumerable<Route> DatabaseRoutes()
    {
        return
        [
            Get("/api/items", Access.Public, FindItemsAsync),
            Get("/api/items/{}", Access.Public, ItemAsync),
            Get("/api/monsters", Access.Public, FindMonstersAsync),
            Get("/api/monsters/{}", Access.Public, MonsterAsync),
            Get("/api/maps", Access.Public, async _ => Reply.Ok(new { maps = await _backend.MapsAsync() })),
            Get("/api/maps/{}", Access.Public, MapAsync),
            Get("/api/admin/economy", Access.Gm, EconomyAsync),
        ];
    }

    /// <summary>A whole number from the query, between 0 and max; 0 when absent or unreadable.</summary>
    private static int Number(Call call, string key, int max)
        => int.TryParse(call.Query(key), NumberStyles.None, CultureInfo.InvariantCulture, out var value)
            ? Math.Clamp(value, 0, max)
            : 0;

    /// <summary>A trimmed text from the query, at most 64 characters.</summary>
    private static string Text(Call call, string key)
    {
        // Trimmed before cutting, so surrounding spaces never use up the QueryMax characters.
        var text = call.Query(key).Trim();
        return text.Length <= QueryMax ? text : text[..QueryMax];
    }

    private async Task<Reply> FindItemsAsync(Call call)
        => Reply.Ok(await _backend.FindItemsAsync(new PanelItemQuery(
            Text(call, "q"),
            Number(call, "type", 1000),
            Number(call, "quality", 10),
            Number(call, "min", NewsBodyMax),
            Number(call, "max", NewsBodyMax),
            call.Page(),
            DatabasePageSize)));

    private async Task<Reply> ItemAsync(Call call)
    {
        if (!TryId(call, out var id) || await _backend.ItemAsync(id) is not { } item)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such item.");
        }
        return Reply.Ok(item);
    }

    private async Task<Reply> FindMonstersAsync(Call call)
        => Reply.Ok(await _backend.FindMonstersAsync(new PanelMonsterQuery(
            Text(call, "q"),
            Number(call, "element", 100),
            Number(call, "race", 100),
            Number(call, "size", 100),
            Text(call, "rank"),
            Number(call, "min", NewsBodyMax),
            Number(call, "max", NewsBodyMax),
            call.Page(),
            DatabasePageSize)));

    private async Task<Reply> MonsterAsync(Call call)
    {
        if (!TryId(call, out var id) || await _backend.MonsterAsync(id) is not { } monster)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such monster.");
        }
        return Reply.Ok(monster);
    }

    private async Task<Reply> MapAsync(Call call)
    {
        if (!TryId(call, out var id) || await _backend.MapAsync(id) is not { } map)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such map.");
        }
        return Reply.Ok(map);
    }

    private async Task<Reply> EconomyAsync(Call call)
    {
        // The asset is either an item number or a currency's name.
        var asset = Text(call, "asset");
        // A numeric asset is sent as an id with an empty name; anything else is sent as a name
        // with id 0, so "0" itself goes through as the name "0".
        var assetId = long.TryParse(asset, NumberStyles.None, CultureInfo.InvariantCulture, out var parsed) ? parsed : 0;
        // An unreadable or absent date becomes null, which leaves that side of the range unset.
        var to = Date("to");
        // The last day counts whole.
        return Reply.Ok(await _backend.EconomyAsync(new PanelEconomyQuery(
            Text(call, "account"),
            Text(call, "character"),
            assetId,
            assetId == 0 ? asset : "",
            Date("from"),
            to?.AddDays(1),
            call.Page(),
            PageSize)));

        DateTimeOffset? Date(string key)
            => DateTimeOffset.TryParseExact(Text(call, key), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var value)
                ? value
                : null;
    }

    private IEnumerable<Route> PlayerPageRoutes()
    {
        return
        [
            Get("/api/profiles/{}", Access.Public, ProfileAsync),
            Get("/api/guilds", Access.Public, async _ => Reply.Ok(new { guilds = await _backend.GuildsAsync() })),
            Get("/api/guilds/{}", Access.Public, GuildAsync),
            Get("/api/territory", Access.Public, async _ => Reply.Ok(await _backend.TerritoryAsync())),
            Get("/api/market", Access.Public, async call => Reply.Ok(await _backend.MarketAsync(Text(call, "q"), call.Page(), MarketPageSize))),
            Get("/api/market/{}", Access.Public, MarketItemAsync),
            Get("/api/admin/items/dupes", Access.Admin, async _ => Reply.Ok(await _backend.DupeCheckAsync())),
            Get("/api/admin/items/{}/trace", Access.Admin, TraceItemAsync),
        ];
    }

    /// <summary>
    /// Reads the route's first placeholder, with the same digits-only rule as the character
    /// handlers.
    /// </summary>
    private static bool TryId(Call call, out long id)
        => long.TryParse(call.Args[0], NumberStyles.None, CultureInfo.InvariantCulture, out id);

    private async Task<Reply> ProfileAsync(Call call)
    {
        var name = call.Args[0].Trim();
        // An empty name, or one longer than 64 characters after trimming, gets a 404 without
        // asking the backend.
        if (name.Length is 0 or > 64 || await _backend.ProfileAsync(name) is not { } profile)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such character.");
        }
        return Reply.Ok(profile);
    }

    private async Task<Reply> GuildAsync(Call call)
    {
        if (!TryId(call, out var id) || await _backend.GuildAsync(id) is not { } guild)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such guild.");
        }
        return Reply.Ok(guild);
    }

    private async Task<Reply> MarketItemAsync(Call call)
    {
        if (!TryId(call, out var id) || await _backend.MarketItemAsync(id) is not { } item)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such item.");
        }
        return Reply.Ok(item);
    }

    private async Task<Reply> TraceItemAsync(Call call)
    {
        if (!TryId(call, out var id) || await _backend.TraceItemAsync(id) is not { } trace)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such item.");
        }
        return Reply.Ok(trace);
    }

    private IEnumerable<Route> ReportRoutes()
    {
        return
        [
            Get("/api/admin/reports", Access.Moderator, ReportsAsync),
            Get("/api/admin/reports/{}", Access.Moderator, ReportAsync),
            Post("/api/admin/reports/{}", Access.Moderator, UpdateReportAsync),
        ];
    }

    private async Task<Reply> ReportsAsync(Call call)
    {
        // The status list is fixed; anything else is plainly a caller's mistake, so it is the same
        // as asking for every report rather than an error.
        var status = call.Query("status");
        // The comparison is exact, so a status in a different letter case also falls back to all
        // reports.
        if (status.Length > 0 && !ReportStatuses.Contains(status))
        {
            status = "";
        }
        return Reply.Ok(await _ops.ReportsAsync(status, call.Page(), PageSize));
    }
}
