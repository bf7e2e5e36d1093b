using System.Globalization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace LansaNix.Panel;

/// <summary>The panel's JSON API: the public pages, a player's own account and the staff tools.</summary>
public sealed partial class PanelSite
{
    private const int PageSize = 25;
    private const int ReasonMax = 300;
    /// <summary>
    /// 24 × 365 × 10 = 87,600 hours. This must stay in step with the "1 hour to 10 years" message
    /// in BanAsync.
    /// </summary>
    private const int BanHoursMax = 24 * 365 * 10;

    /// <summary>Limits for an account name.</summary>
    internal const int NameMax = 64;

    /// <summary>Bounds of a password: the upper one refuses a body that would spend
    /// the CPU on hashing before the account is checked.</summary>
    internal const int PasswordMin = 6, PasswordMax = 128;

    private const string WrongCredentials = "Wrong account name or password.";
    private const string TooManyAttempts = "Too many attempts from your address. Wait a minute and try again.";
    internal const int SignUpNameMin = 4;
    internal const int SignUpNameMax = 24;
    private const string LogoPath = "/brand/logo";
    private const int MailPageSize = 10;
    internal const string SessionCookie = "ro3p_session";
    internal const string VisitorCookie = "ro3p_visitor";
    internal const string CsrfHeader = "X-CSRF-Token";
    private const int MaxBody = 16384;
    private const string ContentSecurityPolicy = "default-src 'none'; script-src 'self'; style-src 'self'; img-src 'self' data:; font-src 'self'; connect-src 'self'; manifest-src 'self'; base-uri 'none'; form-action 'self'; frame-ancestors 'none'";
    private readonly PanelOptions _options;
    private readonly IPanelBackend _backend;
    private readonly IPanelAdminTools _tools;
    private readonly IPanelOperations _ops;
    private readonly IPanelUpdates _updates;
    private readonly TimeProvider _clock;
    private readonly ILogger<PanelSite> _log;
    private readonly PanelSessions _sessions;
    private readonly PanelSignUps _signUps;
    private readonly ClientAddresses _clients;
    private readonly Route[] _routes;

    const string ImagePrefix = "/img/";
    private long _hostRefusalLogged;

    private const int DatabasePageSize = 50;
    private const int QueryMax = 64;
    private const int MarketPageSize = 50;
    private const int NoteMax = 1000;
    private const int LoginHistory = 30;

    private const string WrongCode = "That code is not right. Try the current one from your app, or a recovery code.";
    private const string TooManyCodes = "Too many wrong codes. Wait a few minutes and try again.";
    private const int ScheduleMinutesMax = 24 * 60;
    private const int SuspicionMaxHours = 24 * 30;
    private const int TitleMax = 60;
    private const int TextMax = 1000;
    private const int SenderMax = 24;
    private const int AttachmentsMax = 10;
    private const int CountMax = 1000000000;
    private const int GmLineMax = 500;
    private const int NewsTitleMax = 120;
    private const int NewsBodyMax = 10_000;
    private const int BroadcastMax = 200;
    private const int BatchMax = 500;
    /// <summary>
    /// Letters and digits that are easily read as one another are left out, so a code typed by hand
    /// is less often mistyped.
    /// </summary>
    private const string CodeAlphabet = "ABCDEFGHJKMNPQRSTUVWXYZ23456789";

    private IEnumerable<Route> AdminRoutes() =>
    [
        Get("/api/admin/dashboard", Access.Moderator, async _ =>
            Reply.Ok(await _backend.DashboardAsync())),

        Get("/api/admin/accounts", Access.Moderator, FindAccountsAsync),

        Get("/api/admin/accounts/{}", Access.Moderator, AdminAccountAsync),

        Post("/api/admin/accounts/{}/ban", Access.Moderator, BanAsync),
        Post("/api/admin/accounts/{}/unban", Access.Moderator, UnbanAsync),

        Get("/api/admin/audit", Access.Moderator, async call =>
            Reply.Ok(await _backend.AuditAsync(call.Page(), PageSize))),
    ];

    private async Task<Reply> FindAccountsAsync(Call call)
    {
        string query = call.Query("q").Trim();
        // The query is trimmed first, then cut to 64 characters, so an overlong search is narrowed
        // rather than refused.
        if (query.Length > QueryMax) query = query[..QueryMax];
        return Reply.Ok(await _backend.FindAccountsAsync(query, call.Page(), PageSize));
    }

    private async Task<Reply> AdminAccountAsync(Call call)
    {
        // The route argument is looked up as given. Role checks below use the stored account name
        // it resolves to.
        var account = await _backend.AccountAsync(call.Args[0]);
        // The account's own staff role with it, so the panel can offer to move
        // staff up or down without asking which account that was.
        return account is null ? Reply.Error(StatusCodes.Status404NotFound, "There is no such account.")
                               : Reply.Ok(new
                               {
                                   account,
                                   canManage = _ops.RoleOf(account.Name) is not PanelRole.None,
                                   role = PanelRoles.Key(_ops.RoleOf(account.Name)),
                               });
    }

    private async Task<Reply> BanAsync(Call call)
    {
        var form = await BodyAsync<BanForm>(call);
        // A ban must give a reason, while lifting one may leave it empty. Both are capped at
        // ReasonMax after trimming.
        string reason = form?.Reason?.Trim() ?? "";
        if (reason.Length == 0 || reason.Length > ReasonMax)
            return Reply.Error(StatusCodes.Status400BadRequest, "Give a reason of at most 300 characters.");
        // A missing Hours passes this pattern and means a ban with no end. Zero, negatives and
        // anything past 87,600 hours (24 × 365 × 10) are refused.
        if (form?.Hours is < 1 or > BanHoursMax)
            return Reply.Error(StatusCodes.Status400BadRequest, "A timed ban lasts 1 hour to 10 years.");

        var account = await _backend.AccountAsync(call.Args[0]);
        if (account is null) return Reply.Error(StatusCodes.Status404NotFound, "There is no such account.");
        // Compared ordinally, so only an exact match of the stored name counts as the caller's own
        // account.
        if (string.Equals(account.Name, call.Account, StringComparison.Ordinal))
            return Reply.Error(StatusCodes.Status400BadRequest, "You cannot ban your own account.");
        // Equal roles refuse too: one moderator cannot ban another, and nobody can ban an account
        // that is listed at or above their own role.
        if (_ops.ListedRoleOf(account.Name) >= call.Role)
            return Reply.Error(StatusCodes.Status403Forbidden, "You can only ban accounts with a lower staff role than yours.");

        // Null here is a permanent ban. A timed ban ends at the current UTC time plus the given
        // hours, e.g. 48 gives two days from now.
        DateTimeOffset? until = form?.Hours is { } hours ? _clock.GetUtcNow().AddHours(hours) : null;
        string admin = call.Signed;
        var result = await _backend.BanAsync(admin, account.Name, reason, until);
        if (!result.Found) return Reply.Error(StatusCodes.Status404NotFound, "There is no such account.");

        _sessions.EndAll(account.Name, null);          // a banned player's panel session dies at once
        LogBanned(_log, admin, account.Name, until, result.Kicked);
        return Reply.Ok(new { banned = true, until, kicked = result.Kicked });
    }

    private async Task<Reply> UnbanAsync(Call call)
    {
        var form = await BodyAsync<UnbanForm>(call);
        string reason = form?.Reason?.Trim() ?? "";
        if (reason.Length > ReasonMax)
            return Reply.Error(StatusCodes.Status400BadRequest, "Give a reason of at most 300 characters.");

        var account = await _backend.AccountAsync(call.Args[0]);
        if (account is null) return Reply.Error(StatusCodes.Status404NotFound, "There is no such account.");
        // The target's own role is checked first, before the role of whoever placed the ban.
        if (_ops.ListedRoleOf(account.Name) >= call.Role)
            return Reply.Error(StatusCodes.Status403Forbidden, "You can only lift the ban of accounts with a lower staff role than yours.");

        // A ban made by a person is lifted by that person's role or a higher one.
        if (account.Ban?.By is { } placedBy && _ops.ListedRoleOf(placedBy) > call.Role)
            return Reply.Error(StatusCodes.Status403Forbidden, "Only a role as high as the one who placed this ban can lift it.");

        string admin = call.Signed;
        // False from the backend means there was no ban to lift, reported as a conflict rather
        // than as a missing account.
        if (!await _backend.UnbanAsync(admin, account.Name, reason))
            return Reply.Error(StatusCodes.Status409Conflict, "This account is not banned.");

        LogUnbanned(_log, admin, account.Name);
        return Reply.Ok(new { banned = false });
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Panel: {Admin} banned {Account} until {Until} ({Kicked} game sessions closed)")]
    private static partial void LogBanned(ILogger logger, string admin, string account, DateTimeOffset? until, int kicked);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Panel: {Admin} lifted the ban of {Account}")]
    private static partial void LogUnbanned(ILogger logger, string admin, string account);

    private IEnumerable<Route> PublicRoutes() =>
    [
        Get("/api/session", Access.Public, SessionAsync),

        Post("/api/login", Access.Public, LoginAsync),
        Post("/api/logout", Access.Public, LogoutAsync),
        Post("/api/register", Access.Public, RegisterAsync),

        Get("/api/status", Access.Public, StatusAsync),
        Get("/api/news", Access.Public, NewsAsync),
        Get("/api/online", Access.Public, OnlineAsync),
        Get("/api/rankings", Access.Public, BoardsAsync),
        Get("/api/rankings/{}", Access.Public, BoardAsync),
    ];

    private IEnumerable<Route> PlayerRoutes() =>
    [
        Get("/api/account", Access.Player, AccountAsync),
        Post("/api/account/password", Access.Player, ChangePasswordAsync),
    ];

    /// <summary>Who the panel believes is signed in, and whether this caller may act.</summary>
    private object SessionBody(string? account, PanelRole role, string csrf) => new
    {
        account,
        admin = role != PanelRole.None,
        role = PanelRoles.Key(role),
        // A staff account whose second factor is not yet given carries no role here.
        twoFactor = account is not null && role == PanelRole.None
                               && NeedsTwoFactor(_ops.RoleOf(account)),
        csrf,
        registration = _options.Registration,
        brand = BrandBody(),
    };

    private Task<Reply> SessionAsync(Call call)
    {
        // A live session gets a token bound to the session id, not to the visitor cookie.
        if (call.SessionId is not null)
            return Task.FromResult(Reply.Ok(SessionBody(call.Account, call.Role,
                                                  _sessions.Csrf("session", call.SessionId))));

        // Without a session, the CSRF token is bound to this visitor id, which is issued here when
        // it is absent.
        var visitor = call.Context.Request.Cookies[VisitorCookie];
        // A forged id too long to be ours is replaced, bounding what a browser can
        // make the panel store.
        if (string.IsNullOrEmpty(visitor) || visitor.Length > 64)
        {
            visitor = PanelSessions.NewId();
            SetCookie(call.Context, VisitorCookie, visitor);
        }
        // A cookie for a session that has ended is dead weight on every request.
        if (call.Context.Request.Cookies.ContainsKey(SessionCookie))
            ClearCookie(call.Context, SessionCookie);

        return Task.FromResult(Reply.Ok(SessionBody(null, PanelRole.None,
                                                    _sessions.Csrf("visitor", visitor))));
    }

    private async Task<Reply> SignInAsync(Call call, string account)
    {
        // The session the request arrived with is ended before a new id is issued, so an id that
        // existed before sign-in never ends up carrying the account.
        _sessions.End(call.SessionId);
        string sessionId = _sessions.Create(account, _options.LoginAddresses ? call.Client?.ToString() : null,
                                            call.Context.Request.Headers.UserAgent.ToString());
        SetCookie(call.Context, SessionCookie, sessionId);
        // The visitor cookie only served the signed-out CSRF token. Once a session exists, the
        // session token replaces it.
        ClearCookie(call.Context, VisitorCookie);
        await _ops.RecordLoginAsync(account, "panel", call.Client);
        LogLogin(_log, account);

        // The role is worked out after the session exists, so a staff account still owing its
        // second factor gets a session body with no role.
        var role = await StaffRoleAsync(account, call.Context.Request);
        return Reply.Ok(SessionBody(account, role, _sessions.Csrf("session", sessionId)));
    }

#if false // kept out: an earlier copy; LoginAsync in PanelSite.Login.cs (with the second factor) is the one compiled
    private async Task<Reply> LoginAsync(Call call)
    {
        var form = await BodyAsync<Credentials>(call);

        // One clock for a name no account carries and for a wrong password on one
        // that does, so neither is longer: the difference would say which is which.
        if (!_backend.TryAcquireCredentialCheck(call.From))
            return Reply.Error(StatusCodes.Status429TooManyRequests, TooManyAttempts);
        // An empty name or password still goes through the credential check. It is refused there
        // as wrong credentials, after the throttle has counted the attempt.
        if (await _backend.CredentialsAsync(form?.Account?.Trim() ?? "", form?.Password ?? "") is not { } account)
            return Reply.Error(StatusCodes.Status401Unauthorized, WrongCredentials);

        return await SignInAsync(call, account);
    }
#endif

    private Task<Reply> LogoutAsync(Call call)
    {
        _sessions.End(call.SessionId);
        ClearCookie(call.Context, SessionCookie);
        // Logging out always answers 200, even when there was no session to end.
        return Task.FromResult(new Reply(StatusCodes.Status200OK, new { account = (string?)null }));
    }

    private async Task<Reply> RegisterAsync(Call call)
    {
        if (!_options.Registration)
            return Reply.Error(StatusCodes.Status403Forbidden,
                "Sign-up is closed here. Your first login in the game creates your account.");

        var form = await BodyAsync<Credentials>(call);
        string name = form?.Account?.Trim() ?? "";
        string password = form?.Password ?? "";
        if ((NameProblem(name) ?? PasswordProblem(password)) is { } problem)
            return Reply.Error(StatusCodes.Status400BadRequest, problem);

        // The shape of the name and password is checked before this point, so a malformed body is
        // refused without spending an attempt from the caller's allowance.
        if (!_backend.TryAcquireCredentialCheck(call.From))
            return Reply.Error(StatusCodes.Status429TooManyRequests, TooManyAttempts);

        // Spent before the account is opened, so these throw the request away without
        // hashing it.
        var refused = _signUps.TryReserve(call.Client, out var slot);
        if (refused != PanelSignUps.Refusal.None)
        {
            LogSignUpLimited(_log, name, _options.LoginAddresses ? call.Client?.ToString() : null,
                             refused == PanelSignUps.Refusal.Address ? "per address" : "per hour");
            return Reply.Error(StatusCodes.Status429TooManyRequests, refused == PanelSignUps.Refusal.Address
                ? "Too many accounts were made from your network today. Try again tomorrow."
                : "Sign-up is busy right now. Try again in an hour.");
        }

        // The slot is held while the account is opened. A name that is taken or invalid hands the
        // slot back just below.
        var result = await _backend.RegisterAsync(name, password);
        // Only the refusals: what was opened keeps the quota, which is the point.
        if (result is not PanelRegistration.Created) _signUps.Release(slot);
        LogRegistration(_log, name, result);

        // Only a created account signs in. Every result other than Created or Invalid is reported
        // as a taken name.
        return result switch
        {
            PanelRegistration.Created => await SignInAsync(call, name),
            PanelRegistration.Invalid => Reply.Error(StatusCodes.Status400BadRequest, "This account name cannot be used."),
            _ => Reply.Error(StatusCodes.Status409Conflict, "This account name is taken."),
        };
    }

    /// <summary>Why an account name cannot be registered, or <see langword="null"/> when it can.</summary>
    /// <remarks>
    /// The game's own rule first, except that a name longer than the sign-up ceiling
    /// is told that ceiling.
    /// </remarks>
    internal static string? NameProblem(string name)
    {
        // A name over the sign-up ceiling skips the game's own message and falls through to the
        // length rule. A 30-character name is told "4 to 24 characters", whatever else the game
        // would say about it.
        if (AccountNames.Problem(name) is { } problem && name.Length <= SignUpNameMax) return problem;
        // The sign-up bounds, 4 to 24, are narrower than NameMax.
        if (name.Length is < SignUpNameMin or > SignUpNameMax)
            return $"An account name has {SignUpNameMin} to {SignUpNameMax} characters.";
        // Only ASCII letters, digits and underscores pass. Accented or other non-ASCII letters are
        // refused.
        return name.All(c => char.IsAsciiLetterOrDigit(c) || c == '_')
            ? null
            : "An account name has only letters (A to Z), digits and underscores.";
    }

    /// <summary>Why a password cannot be set, or <see langword="null"/> when it can.</summary>
    internal static string? PasswordProblem(string password) =>
        password.Length < PasswordMin ? $"A password has at least {PasswordMin} characters."
      : password.Length > PasswordMax ? $"A password has at most {PasswordMax} characters."
      : null;

#if false // kept out: an earlier copy; ChangePasswordAsync in PanelSite.ChangePassword.cs is the one compiled
    private async Task<Reply> ChangePasswordAsync(Call call)
    {
        var form = await BodyAsync<PasswordChange>(call);

        // A missing field or session answers 200 with changed false, not an error. The client
        // reads that flag.
        if (call.Account is null || form?.Current is null || form.New is null)
            return Reply.Ok(new { changed = false });
        // The new password's length is checked before the throttle, so a too-short or too-long one
        // costs no attempt.
        if (PasswordProblem(form.New) is { } weak)
            return Reply.Error(StatusCodes.Status400BadRequest, weak);

        // Changing the password shares the sign-in throttle, because it also checks the current
        // password.
        if (!_backend.TryAcquireCredentialCheck(call.From))
            return Reply.Error(StatusCodes.Status429TooManyRequests, TooManyAttempts);
        if (!await _backend.ChangePasswordAsync(call.Account, form.Current, form.New))
            return Reply.Error(StatusCodes.Status401Unauthorized, WrongCredentials);

        LogPasswordChanged(_log, call.Account);
        return Reply.Ok(new { changed = true });
    }
#endif

    /// <summary>The public face of the game, for anyone visiting.</summary>
    private async Task<Reply> StatusAsync(Call call)
    {
        var info = _backend.Info;
        var counts = await _backend.CountsAsync();

        // Uptime is held at 0 when the clock reads earlier than the recorded start, so it is never
        // negative.
        return Reply.Ok(new
        {
            brand = ServerName,
            tagline = Trimmed(Brand.Tagline, 160),
            area = info.Area,
            version = info.Version,

            online = _backend.PlayersOnline(),
            accounts = counts.Accounts,
            characters = counts.Characters,

            started = info.StartedUtc,
            uptimeSeconds = (long)Math.Max(0, (_clock.GetUtcNow() - info.StartedUtc).TotalSeconds),
        });
    }

    private async Task<Reply> NewsAsync(Call call)
    {
        // NumberStyles.None refuses signs and spaces, so "-5" or " 5" fall back to 20. Parsed
        // values are clamped: "0" gives 1 and "999" gives 50.
        int limit = int.TryParse(call.Query("limit"), NumberStyles.None, CultureInfo.InvariantCulture, out int parsed)
            ? Math.Clamp(parsed, 1, 50) : 20;
        return Reply.Ok(new { news = await _backend.NewsAsync(limit) });
    }

    /// <remarks>The account behind a character is shown to a signed-in admin only.</remarks>
    private async Task<Reply> OnlineAsync(Call call)
    {
        var online = await _backend.OnlineAsync();
        return Reply.Ok(new
        {
            characters = online.Select(r => new
            {
                r.Name,
                r.Class,
                r.ClassIcon,
                r.Level,
                r.Map,
                r.MapId,
                account = call.Admin ? r.Account : null,
            }),
        });
    }

    /// <summary>
    /// Boards and classes are read without waiting on the backend, so this handler completes at
    /// once.
    /// </summary>
    private Task<Reply> BoardsAsync(Call _) =>
        Task.FromResult(Reply.Ok(new { boards = _backend.Boards(), classes = _backend.Classes() }));

    private async Task<Reply> BoardAsync(Call call)
    {
        // A missing or unparsable class, including a negative one, becomes 0 and is passed on as
        // that.
        long classId = long.TryParse(call.Query("class"), NumberStyles.None, CultureInfo.InvariantCulture, out long parsed) ? parsed : 0;
        var board = await _backend.BoardAsync(call.Args[0], classId);
        return board is null ? Reply.Error(StatusCodes.Status404NotFound, "There is no such ranking.")
                             : Reply.Ok(board);
    }

    /// <remarks>The account the session cookie carries.</remarks>
    private async Task<Reply> AccountAsync(Call call)
    {
        // Signed is the session's account, so a player can only ever read their own record here.
        var account = await _backend.AccountAsync(call.Signed);
        return account is null ? Reply.Error(StatusCodes.Status404NotFound, "Your account was not found.")
                               : Reply.Ok(new
                               {
                                   account.Name,
                                   account.Created,
                                   account.LastLogin,
                                   account.Characters,
                                   admin = call.Admin,
                               });
    }

    [LoggerMessage(Level = LogLevel.Information, Message = "Panel login {Account}")]
    private static partial void LogLogin(ILogger logger, string account);

    [LoggerMessage(Level = LogLevel.Information, Message = "Panel sign-up {Account}: {Result}")]
    private static partial void LogRegistration(ILogger logger, string account, PanelRegistration result);

    /// <summary>Told apart from <see cref="TooManyAttempts"/>: that one is a guessing
    /// limit; this is a cap on how many accounts are made.</summary>
    [LoggerMessage(Level = LogLevel.Information, Message = "Panel sign-up {Account} from {Address}: refused, the {Budget} sign-up limit is used up")]
    private static partial void LogSignUpLimited(ILogger logger, string account, string? address, string budget);

    [LoggerMessage(Level = LogLevel.Information, Message = "Panel password change {Account}")]
    private static partial void LogPasswordChanged(ILogger logger, string account);

    /// <summary>
    /// An accent colour of the form <c>#rrggbb</c>: the value is pasted into a
    /// stylesheet, so nothing else may reach it.
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex(@"^#[0-9a-fA-F]{6}$")]
    private static partial System.Text.RegularExpressions.Regex HexColour();

    private PanelBranding Brand => _options.Branding;

    /// <summary>The name the page wears: the operator's own, else the game's.</summary>
    private string ServerName => Trimmed(Brand.ServerName, 64) ?? _backend.Info.Name;

    /// <summary>The page's face, for the script to paint before anyone signs in.</summary>
    private object BrandBody()
    {
        // A changed file gets a changed address, so a freshly uploaded logo is not
        // the one a cache still holds.
        string? logo = _backend.BrandLogoFile is { } file && File.Exists(file)
            ? "/brand/logo?v=" + File.GetLastWriteTimeUtc(file).Ticks.ToString("x", CultureInfo.InvariantCulture)
            : null;

        return new
        {
            serverName = ServerName,
            region = _backend.Info.Area,
            tagline = Trimmed(Brand.Tagline, 160),
            footer = Trimmed(Brand.FooterText, 300),
            // Only a colour that cannot break the stylesheet reaches it.
            accent = Brand.AccentColor is { } hex && HexColour().IsMatch(hex) ? hex : null,
            logo,
        };
    }

    /// <summary>The operator's text, trimmed and clipped here rather than at every reader.</summary>
    private static string? Trimmed(string? text, int max) =>
        string.IsNullOrWhiteSpace(text) ? null
                                        : (text.Trim().Length <= max ? text.Trim() : text.Trim()[..max]);

    /// <summary>The logo, streamed once it has been checked.</summary>
    /// <remarks>
    /// Only a known image extension is served, with its own <c>Content-Type</c>.
    /// </remarks>
    private static async Task SendLogoAsync(HttpContext context, string? file)
    {
        var response = context.Response;
        // The extension is lowercased before matching, so "logo.PNG" is served as image/png. Any
        // other extension gets 404.
        string? type = Path.GetExtension(file ?? "").ToLowerInvariant() switch
        {
            ".png" => "image/png",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".webp" => "image/webp",
            _ => null,
        };

        if (file is null || type is null || !File.Exists(file))
        {
            response.StatusCode = StatusCodes.Status404NotFound;
            return;
        }

        // Versioned files are immutable under their address; an unversioned one
        // may be replaced at any time.
        response.Headers.CacheControl = context.Request.Query.ContainsKey("v")
            ? "public, max-age=31536000, immutable"
            : "no-cache";
        // The length comes from the file on disk, so a HEAD request reports the same
        // Content-Length a GET would send.
        response.ContentType = type;
        response.ContentLength = new FileInfo(file).Length;

        // HEAD gets only the headers set above. The file is streamed for other methods only, and
        // stops when the client goes away.
        if (!HttpMethods.IsHead(context.Request.Method))
            await response.SendFileAsync(file, context.RequestAborted);
    }

    /// <remarks>
    /// Acts on a single character, open to a GM, and the list of an account's
    /// deleted characters, open to a moderator.
    /// </remarks>
    private IEnumerable<Route> CharacterActionRoutes() =>
    [
        Post("/api/admin/characters/{}/kick", Access.Gm,
            call => CharacterActionAsync(call, "kick")),
        Post("/api/admin/characters/{}/teleport", Access.Gm,
            call => CharacterActionAsync(call, "teleport")),
        Post("/api/admin/characters/{}/rename", Access.Gm,
            call => CharacterActionAsync(call, "rename")),
        Post("/api/admin/characters/{}/items", Access.Gm,
            call => CharacterActionAsync(call, "item")),
        Post("/api/admin/characters/{}/restore", Access.Gm,
            call => CharacterActionAsync(call, "restore")),
        Get("/api/admin/accounts/{}/deleted", Access.Moderator, DeletedCharactersAsync),
    ];

    private async Task<Reply> CharacterActionAsync(Call call, string kind)
    {
        // NumberStyles.None means "-1", "+1" or " 1" are treated as no such character, not as a
        // bad request.
        if (!long.TryParse(call.Args[0], NumberStyles.None, CultureInfo.InvariantCulture, out long character))
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such character.");

        // A missing body becomes an empty form. Kick and restore need nothing more; teleport,
        // rename and item are then refused by ActionProblem.
        var form = await BodyAsync<CharacterActionForm>(call) ?? new(null, 0, null, null, null, 0, 0);
        string reason = form.Reason?.Trim() ?? "";
        if (reason.Length > ReasonMax)
            return Bad("Give a reason of at most 300 characters.");

        // The shape of the act, checked before the game is asked.
        if (ActionProblem(kind, form) is { } problem) return Bad(problem);

        // The name is trimmed here to match the check in ActionProblem, so the game gets the same
        // text that was validated.
        var result = await _ops.CharacterActionAsync(call.Signed, character, new PanelCharacterAction(
            kind, reason, form.Map, form.X, form.Z, form.Name?.Trim(), form.Item, form.Count));
        return result.Done ? Reply.Ok(result)
                            : Reply.Error(StatusCodes.Status409Conflict, result.Message);
    }

    /// <summary>
    /// Teleport needs a map above 0 and either both finite coordinates or neither. Rename needs a
    /// trimmed name of 1 to 64 characters with no control characters. Item needs a positive id and
    /// a nonzero count within ±1,000,000,000. Any other kind passes.
    /// </summary>
    private static string? ActionProblem(string kind, CharacterActionForm form) => kind switch
    {
        "teleport" when form.Map <= 0 => "Choose a map.",
        "teleport" when form.X is { } x && !float.IsFinite(x)
                     || form.Z is { } z && !float.IsFinite(z)
                     || form.X is null != (form.Z is null) =>
            "Give both coordinates, or neither for the map's arrival point.",
        "rename" when string.IsNullOrWhiteSpace(form.Name) || form.Name.Trim().Length > 64
                                                            || form.Name.Any(char.IsControl) =>
            "Type the new name.",
        "item" when form.Item <= 0 || form.Count == 0 || Math.Abs(form.Count) > CountMax =>
            "Choose an item and a count from 1 to 1,000,000,000 (negative removes).",
        _ => null,
    };

    private async Task<Reply> DeletedCharactersAsync(Call call)
    {
        var account = await _backend.AccountAsync(call.Args[0]);
        return account is null
            ? Reply.Error(StatusCodes.Status404NotFound, "There is no such account.")
            : Reply.Ok(new { deleted = await _ops.DeletedCharactersAsync(account.Name) });
    }
}
