using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Net.Codecrete.QrCodeGenerator;

namespace LansaNix.Panel;

public sealed partial class PanelSite
{
    /// <summary>A report's current state.</summary>
    private async Task<Reply> ReportAsync(Call call)
    {
        if (!long.TryParse(call.Args[0], NumberStyles.None, CultureInfo.InvariantCulture, out var id)
            || await _ops.ReportAsync(id) is not { } report)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such report.");
        }
        return Reply.Ok(report);
    }

    private async Task<Reply> UpdateReportAsync(Call call)
    {
        if (!long.TryParse(call.Args[0], NumberStyles.None, CultureInfo.InvariantCulture, out var id))
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such report.");
        }
        var form = await BodyAsync<ReportForm>(call);
        // An empty status is treated as no status, so it is neither validated nor sent on.
        var status = string.IsNullOrEmpty(form?.Status) ? null : form!.Status;
        var assignee = form?.Assignee?.Trim();
        var rawNote = form?.Note?.Trim();
        var note = rawNote is { Length: > 0 } ? rawNote : null;

        if (status is not null && !ReportStatuses.Contains(status))
        {
            return Bad("The status is new, in-progress, done or wont-fix.");
        }
        if (assignee is { Length: > NameMax }
            || assignee?.Any(char.IsControl) == true)
        {
            return Bad("Give an account name of at most 64 characters.");
        }
        if (note is { Length: > NoteMax })
        {
            return Bad("A note has at most 1000 characters.");
        }
        // An empty assignee is not null, so a form holding only an empty assignee passes this
        // check.
        if (status is null && assignee is null && note is null)
        {
            return Bad("Nothing to change.");
        }
        // Assigned by a name that exists, written back as that exact account's name.
        if (assignee is { Length: > 0 })
        {
            if (await _backend.AccountAsync(assignee) is not { } holder)
            {
                return Bad("There is no such account to assign it to.");
            }
            // The stored name replaces what was typed, so a name given in another case or with
            // different spacing is saved as the account's own spelling.
            assignee = holder.Name;
        }
        if (!await _ops.UpdateReportAsync(call.Signed, id, new PanelReportUpdate(status, assignee, note)))
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such report.");
        }
        return Reply.Ok(new { id });
    }

    // -----------------------------------------------------------------
    // Security
    // -----------------------------------------------------------------

    /// <summary>Every door a second factor can come in at, and the security area's own routes.</summary>
    private IEnumerable<Route> SecurityRoutes() =>
    [
        Post("/api/login/2fa", Access.Public, LoginCodeAsync),
        Get("/api/account/security", Access.Player, SecurityAsync),
        Post("/api/account/2fa/begin", Access.Player, BeginTwoFactorAsync),
        Post("/api/account/2fa/enable", Access.Player, EnableTwoFactorAsync),
        Post("/api/account/2fa/disable", Access.Player, DisableTwoFactorAsync),
        Post("/api/account/2fa/recovery", Access.Player, RecoveryCodesAsync),
        Post("/api/account/sessions/{}/end", Access.Player, EndSessionAsync),
        Post("/api/account/sessions/end-others", Access.Player, EndOtherSessionsAsync),
        Get("/api/admin/accounts/{}/logins", Access.Moderator, AccountLoginsAsync),
        Post("/api/admin/accounts/{}/logout", Access.Admin, LogOutAccountAsync),
        Post("/api/admin/accounts/{}/2fa-reset", Access.Admin, ResetTwoFactorAsync),
    ];

    /// <summary>The second step of a page sign-in: the code for a password that was already
    /// called right, on the challenge it was called right under. Retrying the password here
    /// would let a guess at the code re-roll the guess at the password.</summary>
    private async Task<Reply> LoginCodeAsync(Call call)
    {
        var form = await BodyAsync<CodeForm>(call);
        // A missing, unknown or expired challenge all answer the same 401, and nothing is counted
        // against any account, because without a challenge there is no account to count against.
        if (_sessions.TryChallenge(form?.Challenge) is not { } account)
        {
            return Reply.Error(StatusCodes.Status401Unauthorized, "This login has expired. Enter your password again.");
        }
        if (await CheckCodeAsync(call, account, form?.Code) is { } failed)
        {
            return failed;
        }
        // The challenge is ended only after the code passed, so a wrong code leaves it open for
        // another try within the limits, and a right one cannot be used twice to sign in.
        _sessions.EndChallenge(form!.Challenge);
        return await SignInAsync(call, account);
    }

    /// <summary>Checks a second-factor code for an account, and answers the reply to give when
    /// what it was sent is no use — or null, all is well. The person's own limit on codes comes
    /// first, then the address's, and only then the check itself.</summary>
    private async Task<Reply?> CheckCodeAsync(Call call, string account, string? code)
    {
        if (string.IsNullOrWhiteSpace(code) || code.Length > 64)
        {
            return Bad("Enter the 6-digit code from your app, or a recovery code.");
        }
        // The account's own limit is asked first and short-circuits, so a request refused by it
        // never takes from the address's allowance; only a code that reaches the check and fails
        // is counted against the account.
        if (!_sessions.MayTryCode(account) || !_backend.TryAcquireCredentialCheck(call.From))
        {
            return Reply.Error(StatusCodes.Status429TooManyRequests, TooManyCodes);
        }
        if (await _ops.CheckTwoFactorAsync(account, code))
        {
            return null;
        }
        // Only a code that was checked and found wrong counts as a failure: an empty, overlong or
        // rate-limited attempt never adds to the account's count.
        _sessions.CodeFailed(account);
        LogCodeRefused(_log, account);
        return Reply.Error(StatusCodes.Status401Unauthorized, WrongCode);
    }

    /// <summary>What the security area shows: whether two-factor authentication is on for the
    /// account, whether it is waiting for its first code, how many recovery codes remain, the
    /// browsers and clients the account is signed in at, and its sign-in history.</summary>
    private async Task<Reply> SecurityAsync(Call call)
    {
        var account = call.Signed;
        var factor = await _ops.TwoFactorAsync(account);
        var sessions = _sessions.List(account, call.SessionId)
            .Select(s => new
            {
                // The handle names the session to end in a request of its own.
                s.Handle,
                s.Created,
                s.LastSeen,
                address = _options.LoginAddresses ? s.Address : null,
                agent = s.Agent,
                current = s.Current,
            });
        var logins = await _ops.LoginsAsync(account, LoginHistory);
        return Reply.Ok(new
        {
            twoFactor = new
            {
                enabled = factor.Enabled,
                pending = factor.Pending,
                recoveryLeft = factor.RecoveryLeft,
                required = NeedsTwoFactor(_ops.RoleOf(account)),
            },
            sessions,
            logins,
            showAddress = _options.LoginAddresses,
        });
    }

    /// <summary>Starts two-factor authentication and hands over the secret.</summary>
    private async Task<Reply> BeginTwoFactorAsync(Call call)
    {
        var account = call.Signed;
        if (await _ops.BeginTwoFactorAsync(account) is not { } secret)
        {
            return Reply.Error(StatusCodes.Status409Conflict, "Two-factor authentication is already on.");
        }
        var key = Totp.ToBase32(secret);
        var link = Totp.Uri(ServerName, account, secret);
        return Reply.Ok(new
        {
            // Shown so it can be added by hand when the phone has no camera.
            key,
            link,
            // The same link a second time, drawn for the camera to read.
            qr = QrCodeOf(link),
        });
    }

    /// <summary>The text drawn as a QR code for the page: its size with a border of four modules
    /// on each side, and the path of its dark modules. The rendering is the library's.</summary>
    internal static object QrCodeOf(string text)
    {
        var code = QrCode.EncodeText(text, QrCode.Ecc.Medium);
        // The library's path is drawn with a border of 4 modules on each side, so the drawing is 8
        // modules wider than the code: a 25-module code gives a size of 33.
        return new { size = code.Size + 8, path = code.ToGraphicsPath(4) };
    }

    /// <summary>Checks the first code and switches two-factor authentication on. This is the
    /// change: it signs the account's other sessions out, and shows the recovery codes.</summary>
    private async Task<Reply> EnableTwoFactorAsync(Call call)
    {
        var form = await BodyAsync<CodeForm>(call);
        var account = call.Signed;
        if (string.IsNullOrWhiteSpace(form?.Code))
        {
            return Bad("Enter the 6-digit code your app shows.");
        }
        // A first code is held to the same counts on the account and the address as any other.
        if (!_sessions.MayTryCode(account) || !_backend.TryAcquireCredentialCheck(call.From))
        {
            return Reply.Error(StatusCodes.Status429TooManyRequests, TooManyCodes);
        }
        // A null answer is read as a wrong first code; it counts against the account like any
        // other failed code.
        if (await _ops.EnableTwoFactorAsync(account, form!.Code) is not { } codes)
        {
            _sessions.CodeFailed(account);
            return Reply.Error(StatusCodes.Status400BadRequest, "That code is not right. Check the time on your phone and try the current one.");
        }
        // Every other session of the account ends once the factor is on, keeping only the one
        // making this request, so a browser signed in before the change no longer rides on a
        // password alone.
        _sessions.EndAll(account, call.SessionId);
        LogTwoFactor(_log, account, "on");
        return Reply.Ok(new { enabled = true, recoveryCodes = codes });
    }

    /// <summary>Switches two-factor authentication off, for a code that is entered now: a
    /// stolen browser session is not also a second key.</summary>
    private async Task<Reply> DisableTwoFactorAsync(Call call)
    {
        var form = await BodyAsync<CodeForm>(call);
        var account = call.Signed;
        if (await CheckCodeAsync(call, account, form?.Code) is { } failed)
        {
            return failed;
        }
        // No acting staff member is passed here, since the player turns it off on their own
        // account.
        await _ops.DisableTwoFactorAsync(account, null);
        LogTwoFactor(_log, account, "off");
        return Reply.Ok(new { enabled = false });
    }

    /// <summary>New recovery codes: for codes that were shown and then lost.</summary>
    private async Task<Reply> RecoveryCodesAsync(Call call)
    {
        var form = await BodyAsync<CodeForm>(call);
        var account = call.Signed;
        if (await CheckCodeAsync(call, account, form?.Code) is { } failed)
        {
            return failed;
        }
        // The code check comes before this, so an account without two-factor authentication is
        // still asked for a code and, with none that passes, never reaches this 409.
        if (await _ops.NewRecoveryCodesAsync(account) is not { } codes)
        {
            return Reply.Error(StatusCodes.Status409Conflict, "Two-factor authentication is off.");
        }
        return Reply.Ok(new { recoveryCodes = codes });
    }

    /// <summary>Signs one of this account's browsers out, so a login on somebody else's machine
    /// does not have to be waited out.</summary>
    private Task<Reply> EndSessionAsync(Call call) =>
        Task.FromResult(_sessions.EndByHandle(call.Signed, call.Args[0])
            ? Reply.Ok(new { ended = 1 })
            : Reply.Error(StatusCodes.Status404NotFound, "That browser is no longer signed in."));

    private Task<Reply> EndOtherSessionsAsync(Call call) =>
        Task.FromResult(Reply.Ok(new { ended = _sessions.EndAll(call.Signed, call.SessionId) }));

    /// <summary>A player's sign-in history and whether it has two-factor authentication — read
    /// for staff, never the secret or the recovery codes.</summary>
    private async Task<Reply> AccountLoginsAsync(Call call)
    {
        if (await _backend.AccountAsync(call.Args[0]) is not { } account)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such account.");
        }
        var logins = await _ops.LoginsAsync(account.Name, LoginHistory);
        var factor = await _ops.TwoFactorAsync(account.Name);
        return Reply.Ok(new
        {
            logins,
            twoFactor = factor,
            openSessions = _sessions.List(account.Name).Count,
            showAddress = _options.LoginAddresses,
        });
    }

    /// <summary>Signs every browser one account is signed in at out: to put somebody right out
    /// after closing their account, or when their login was learned somewhere else. The account
    /// itself is left alone.</summary>
    private async Task<Reply> LogOutAccountAsync(Call call)
    {
        var name = call.Args[0];
        if (await _backend.AccountAsync(name) is not { } account)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such account.");
        }
        // Signing your own account out keeps the session you are using.
        var ended = _sessions.EndAll(account.Name, account.Name == call.Signed ? call.SessionId : null);
        await _ops.RecordPanelLogoutAsync(call.Signed, account.Name, ended);
        return Reply.Ok(new { ended });
    }

    /// <summary>Turns two-factor authentication off on an account that has lost its own key.
    /// Every session of the account is signed out with it.</summary>
    private async Task<Reply> ResetTwoFactorAsync(Call call)
    {
        if (await _backend.AccountAsync(call.Args[0]) is not { } account)
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such account.");
        }
        // The false answer is read as there being nothing to turn off; sessions are ended and the
        // change logged only when it was on.
        if (!await _ops.DisableTwoFactorAsync(account.Name, call.Signed))
        {
            return Reply.Error(StatusCodes.Status409Conflict, "This account has no two-factor authentication.");
        }
        // No session is kept here, even when staff reset their own account, unlike a sign-out of
        // one's own account.
        _sessions.EndAll(account.Name);
        LogTwoFactor(_log, account.Name, "reset by " + call.Signed);
        return Reply.Ok(new { enabled = false });
    }

    [LoggerMessage(Level = LogLevel.Information, Message = "Panel: a wrong second-factor code for {Account}")]
    private static partial void LogCodeRefused(ILogger logger, string account);

    [LoggerMessage(Level = LogLevel.Information, Message = "Panel: two-factor authentication of {Account} {State}")]
    private static partial void LogTwoFactor(ILogger logger, string account, string state);

    /// <summary>The one shape a backup's name may take: the server's prefix, then letters, digits,
    /// dashes and underscores, so a name taken from a request cannot point outside the backups.</summary>
    [System.Text.RegularExpressions.GeneratedRegex(@"^lansanix-[0-9A-Za-z_\-]{1,64}\.db(\.gz)?$")]
    private static partial System.Text.RegularExpressions.Regex BackupName();

    private IEnumerable<Route> ServerRoutes() =>
    [
        Get("/api/admin/server", Access.Admin, async _ => Reply.Ok(await _ops.ServerStateAsync())),

        Post("/api/admin/server/schedule", Access.Admin, ScheduleAsync),
        Post("/api/admin/server/cancel", Access.Admin, async call =>
            await _ops.CancelScheduleAsync(call.Signed)
                ? Reply.Ok(new { ok = true })
                : Reply.Error(StatusCodes.Status404NotFound, "Nothing is scheduled.")),
        // Whether staff are hidden from the rankings: a request that says neither is refused
        // rather than read as either.
        Post("/api/admin/server/rankings", Access.Admin, async call =>
        {
            var form = await BodyAsync<RankingVisibilityForm>(call);
            // A missing form, or one without the field, leaves it null, which is refused here
            // rather than read as false.
            if (form?.HideStaff is not { } enabled)
            {
                return Bad("Choose whether to hide staff.");
            }
            await _ops.SetHideStaffRankingsAsync(call.Signed, enabled);
            return Reply.Ok(new { hideStaff = enabled });
        }),
        Post("/api/admin/server/maintenance", Access.Admin, MaintenanceAsync),

        Post("/api/admin/backups", Access.Admin, async call =>
            Reply.Ok(new { name = await _ops.BackupNowAsync(call.Signed) })),
        Get("/api/admin/backups/{}", Access.Admin, DownloadBackupAsync),
    ];

    private async Task<Reply> ScheduleAsync(Call call)
    {
        var form = await BodyAsync<ScheduleForm>(call);
        var kind = form?.Kind ?? "";
        var reason = form?.Reason?.Trim() ?? "";
        if (!ScheduleKinds.Contains(kind))
        {
            return Bad("Choose restart, shutdown or restore.");
        }
        // The unsigned cast makes a negative number of minutes wrap to a large value, so one
        // comparison refuses both below 0 and above the maximum.
        if (form is null || (uint)form.Minutes > (uint)ScheduleMinutesMax)
        {
            return Bad("Start the countdown 0 to 1440 minutes from now.");
        }
        if (reason.Length > BroadcastMax || reason.Any(char.IsControl))
        {
            return Bad("Give a reason of at most 200 characters on one line.");
        }
        // A backup name is only taken for a restore; for a restart or shutdown anything sent in it
        // is dropped.
        var backup = kind == "restore" ? form.Backup : null;
        // The name must match the backup shape before it reaches the scheduler, the same rule a
        // download is held to.
        if (kind == "restore" && (backup is null || !BackupName().IsMatch(backup)))
        {
            return Bad("Choose the backup to restore.");
        }
        var result = await _ops.ScheduleAsync(call.Signed, new PanelSchedule(kind, form.Minutes, reason, backup));
        return result.Done ? Reply.Ok(result) : Reply.Error(StatusCodes.Status409Conflict, result.Message);
    }

    /// <summary>Turns maintenance on or off, with a note of at most 300 characters.</summary>
    private async Task<Reply> MaintenanceAsync(Call call)
    {
        var form = await BodyAsync<MaintenanceForm>(call);
        var note = form?.Note?.Trim() ?? "";
        // A missing body is refused, so maintenance is never switched off merely because the flag
        // could not be read.
        if (form is null || note.Length > ReasonMax)
        {
            return Bad("Give a note of at most 300 characters.");
        }
        await _ops.SetMaintenanceAsync(call.Signed, form.On, note);
        return Reply.Ok(new { on = form.On });
    }

    /// <summary>A backup file for download. Only a name of the backup's shape is looked up, so no
    /// name taken from the URL can point outside the backups.</summary>
    private async Task<Reply> DownloadBackupAsync(Call call)
    {
        var name = call.Args[0];
        // The shape is checked before any lookup, and a name the lookup knows but whose file has
        // gone answers the same 404 as an unknown one.
        if (!BackupName().IsMatch(name) || await _ops.BackupFileAsync(call.Signed, name) is not { } path
            || !File.Exists(path))
        {
            return Reply.Error(StatusCodes.Status404NotFound, "There is no such backup.");
        }
        var response = call.Context.Response;
        response.StatusCode = StatusCodes.Status200OK;
        response.ContentType = "application/octet-stream";
        // The name can be quoted into the header as it stands because the pattern admits no quote,
        // space or control character.
        response.Headers.ContentDisposition = $"attachment; filename=\"{name}\"";
        response.ContentLength = new FileInfo(path).Length;
        await response.SendFileAsync(path, call.Context.RequestAborted);
        // The body has already been written to the response, so the reply says nothing more is to
        // be sent.
        return Reply.Sent;
    }

    // -----------------------------------------------------------------
    // Staff
    // -----------------------------------------------------------------

    private IEnumerable<Route> StaffRoutes() =>
    [
        Get("/api/admin/roles", Access.Admin, async _ =>
            Reply.Ok(new { staff = (await _ops.StaffAsync()).Select(StaffBody) })),
        Post("/api/admin/roles", Access.Admin, SetRoleAsync),
    ];

    /// <summary>The rank each area of the panel asks for; a public or player area asks for none.</summary>
    private static PanelRole? Needed(Access access) => access switch
    {
        Access.Moderator => PanelRole.Moderator,
        Access.Gm => PanelRole.Gm,
        Access.Admin => PanelRole.Admin,
        _ => null,
    };

    /// <summary>
    /// Any rank below GM gets the staff wording, which also covers a moderator area.
    /// </summary>
    private static string Refusal(PanelRole needed) => needed == PanelRole.Admin
        ? "Only an Admin can open this page."
        : needed == PanelRole.Gm
            ? "Only a GM or an Admin can do this."
            : "Only staff can open this page.";

    /// <summary>Whether the posture requires a second factor for this rank to act.</summary>
    private bool NeedsTwoFactor(PanelRole role) =>
        role >= PanelRole.Admin && _options.RequireAdmin2FA is true;

    /// <summary>An account's own standing, as the server sees it. Read per request rather than
    /// stored, so a grant, a demotion or a closed account takes effect on the next request rather
    /// than at the next sign-in. A rank that needs a second factor counts for nothing without one.</summary>
    private async Task<PanelRole> StaffRoleAsync(string account, HttpRequest request)
    {
        // A relayed request is read against the listed roles only.
        var role = ClientAddresses.IsForwarded(request)
            ? _ops.ListedRoleOf(account) : _ops.RoleOf(account);
        // A rank that needs a second factor falls to no rank at all while the account lacks one,
        // not to the next rank down.
        return NeedsTwoFactor(role) && !(await _ops.TwoFactorAsync(account)).Enabled
            ? PanelRole.None : role;
    }

    private static object StaffBody(PanelStaff s) => new
    {
        s.Account,
        role = PanelRoles.Key(s.Role),
        s.Source,
        s.GrantedBy,
        s.Granted,
        twoFactor = s.TwoFactor,
    };

    /// <summary>Grants, changes or removes a panel role.</summary>
    private async Task<Reply> SetRoleAsync(Call call)
    {
        var form = await BodyAsync<RoleForm>(call);
        var account = form?.Account?.Trim() ?? "";
        if (account.Length is 0 or > NameMax || PanelRoles.Parse(form?.Role) is not { } role)
        {
            return Bad("Choose an account and a role: none, moderator, gm or admin.");
        }
        // The comparison ignores case, so one's own account cannot be reached by typing its name
        // in another case.
        if (string.Equals(account, call.Signed, StringComparison.OrdinalIgnoreCase))
        {
            return Bad("You cannot change your own role.");
        }

        var result = await _ops.SetRoleAsync(call.Signed, account, role);
        // Only an actual change is logged; setting a role an account already has answers the same
        // success without a log line.
        if (result == PanelRoleChange.Changed)
        {
            LogRoleChanged(_log, call.Signed, account, PanelRoles.Key(role));
        }
        return result switch
        {
            PanelRoleChange.Changed or PanelRoleChange.Unchanged => Reply.Ok(new { account, role = PanelRoles.Key(role) }),
            PanelRoleChange.NoSuchAccount => Reply.Error(StatusCodes.Status404NotFound, "There is no such account."),
            _ => Reply.Error(StatusCodes.Status409Conflict, "This role is set in the server's configuration; change it there."),
        };
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Panel: {Admin} set the staff role of {Account} to '{Role}'")]
    private static partial void LogRoleChanged(ILogger logger, string admin, string account, string role);

    // -----------------------------------------------------------------
    // Suspicious logins
    // -----------------------------------------------------------------

    private IEnumerable<Route> SuspicionRoutes() =>
    [
        Get("/api/admin/suspicious", Access.Moderator, SuspiciousAsync),
    ];

    private async Task<Reply> SuspiciousAsync(Call call)
    {
        // How far back the search looks: unset, the implementation's own window decides; set, it
        // is clamped to between an hour and a month.
        int? windowHours = int.TryParse(call.Query("hours"), NumberStyles.None, CultureInfo.InvariantCulture, out var hours)
            ? Math.Clamp(hours, 1, SuspicionMaxHours) : null;
        // The duplicates search is for an Admin only.
        var dupes = call.Query("dupes") == "1" && call.Role == PanelRole.Admin;
        return Reply.Ok(await _backend.SuspicionAsync(windowHours, dupes));
    }

    // -----------------------------------------------------------------
    // Game tools: items, mail, gift codes
    // -----------------------------------------------------------------

    /// <summary>Three to 32 letters, digits, underscores or dashes: the shape a gift code may take.</summary>
    [System.Text.RegularExpressions.GeneratedRegex(@"^[A-Za-z0-9_-]{3,32}$")]
    private static partial System.Text.RegularExpressions.Regex CodePattern();

    private IEnumerable<Route> ToolRoutes() =>
    [
        Get("/api/admin/items", Access.Gm, call => Task.FromResult(
            Reply.Ok(new { items = _tools.FindItems(call.Query("q").Trim(), 20) }))),

        Post("/api/admin/mail/recipients", Access.Gm, MailRecipientsAsync),
        Post("/api/admin/mail", Access.Gm, SendMailAsync),

        Get("/api/admin/gift-codes", Access.Gm, async _ => Reply.Ok(new { codes = await _tools.GiftCodesAsync() })),
        Post("/api/admin/gift-codes", Access.Gm, CreateGiftCodesAsync),
        Post("/api/admin/gift-codes/{}/disable", Access.Gm, call => SetGiftCodeAsync(call, disabled: true)),
        Post("/api/admin/gift-codes/{}/enable", Access.Gm, call => SetGiftCodeAsync(call, disabled: false)),

        Post("/api/admin/gm", Access.Gm, RunGmAsync),
        Get("/api/admin/gm/history", Access.Gm, async call =>
            Reply.Ok(await _tools.GmHistoryAsync(call.Signed, call.Page(), PageSize))),

        Get("/api/admin/news", Access.Gm, async _ => Reply.Ok(new { news = await _tools.AllNewsAsync() })),
        Post("/api/admin/news", Access.Gm, SaveNewsAsync),
        Post("/api/admin/news/{}/delete", Access.Gm, DeleteNewsAsync),

        Get("/api/admin/broadcasts", Access.Gm, _ =>
            Task.FromResult(Reply.Ok(new { broadcasts = _tools.Broadcasts() }))),
        Post("/api/admin/broadcasts", Access.Gm, BroadcastAsync),
        Post("/api/admin/broadcasts/{}/cancel", Access.Gm, CancelBroadcastAsync),
    ];

    private static Reply Bad(string message) => Reply.Error(StatusCodes.Status400BadRequest, message);
}
