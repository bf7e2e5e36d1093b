/*
 * Backs every operator panel action: character actions, staff roles, two-factor sign-in, login
 * history, feedback triage, maintenance, backups and planned shutdowns or restarts. Character
 * actions first look for the character in the game and run a GM line through its own session on
 * the game loop. When it is not there, OfflineAsync makes the change on the loop under the
 * character's lifecycle reservation. Kick, teleport and item actions that succeed write an admin
 * audit row through AuditAsync. Planned stops share four fields guarded by _scheduleGate.
 * ScheduleAsync and ScheduleStep start RunScheduleAsync, which sends countdown notices, may run a
 * step, and then StopServer sets the exit code and stops the host.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Http;

/// <summary>Everything the operator panel's pages and API are allowed to do, in one place: the page model and the API both ask this, so they cannot disagree about what a button means.</summary>
public sealed partial class PanelOperations(
    IOptions<ServerOptions> options,
    AccountStore accounts,
    RoleStore roles,
    StaffRoles staff,
    MaintenanceMode maintenance,
    FeedbackService feedback,
    DatabaseBackup backups,
    GameData data,
    WorldData world,
    GameLoop loop,
    SessionRegistry sessions,
    ReconnectService reconnect,
    GmCommands gm,
    CharacterService characters,
    OwnerRegistry owners,
    Microsoft.Extensions.Hosting.IHostApplicationLifetime lifetime,
    TimeProvider clock,
    Microsoft.Extensions.Logging.ILogger<PanelOperations> log) : Panel.IPanelOperations, IDisposable
{
    /// <summary>
    /// Bounds used by RenameAsync after trimming; its refusal message quotes the same 2 and 16.
    /// </summary>
    private const int NameMin = 2;
    private const int NameMax = 16;
    /// <summary>
    /// Item id shown as "Zeny" in audit rows and refusals instead of its item table name.
    /// </summary>
    private const int Zeny = 1;
    /// <summary>
    /// NewRecovery makes ten codes of ten random characters, each shown with a hyphen after the
    /// fifth, as in XXXXX-XXXXX.
    /// </summary>
    private const int RecoveryCount = 10;
    private const int RecoveryLength = 10;
    /// <summary>
    /// Status of any report that has no triage row yet; also passed to the triage write.
    /// </summary>
    private const string NewStatus = "new";
    /// <summary>
    /// Inbox rows cut the report text to this many characters and add "..." when it is longer.
    /// </summary>
    private const int SummaryText = 200;
    /// <summary>
    /// Exit code for every planned stop except "shutdown", which exits with 0.
    /// </summary>
    public const int RestartExitCode = 75;

    /// <summary>
    /// Countdown points before the planned moment. Only those still more than a second ahead when
    /// the countdown starts are used: a plan 4 minutes ahead gives a "4 minutes" notice, then 3, 2
    /// and 1 minute, 30 seconds and 10 seconds.
    /// </summary>
    private static readonly TimeSpan[] Notices =
    [
        TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(3),
        TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(1), TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(10),
    ];

    /// <summary>
    /// Guards _scheduled, _scheduleCancel, _step and _stepping; they are read and written together
    /// under it.
    /// </summary>
    private readonly object _scheduleGate = new();
    /// <summary>
    /// The current plan. The countdown compares it by reference to learn whether its own plan is
    /// still current.
    /// </summary>
    private PanelScheduled? _scheduled;
    private CancellationTokenSource? _scheduleCancel;
    /// <summary>
    /// Set only by ScheduleStep. ScheduleAsync clears it, so a replaced plan's step never runs.
    /// </summary>
    private Func<Task<string?>>? _step;
    /// <summary>
    /// True while a step runs; ScheduleAsync and CancelScheduleAsync are refused then. It is
    /// cleared only when the step gives a reason.
    /// </summary>
    private bool _stepping;

    /// <summary>
    /// Dispatch on the action kind; an unknown kind is refused before anything is read. A null
    /// reason or name becomes an empty string, which makes an empty rename fail the length check.
    /// </summary>
    public Task<PanelActionResult> CharacterActionAsync(string admin, long character, PanelCharacterAction action)
        => action.Kind switch
        {
            "kick" => KickAsync(admin, character, action.Reason ?? ""),
            "teleport" => TeleportAsync(admin, character, action),
            "rename" => RenameAsync(admin, character, action.Name ?? ""),
            "item" => ItemAsync(admin, character, action.Item, action.Count),
            "restore" => RestoreAsync(admin, character),
            _ => Task.FromResult(Refused("Unknown action.")),
        };

    private static PanelActionResult Refused(string message) => new(false, message);

    private static string Target(long character, string name) => AdminAudit.Character(name, character);

    /// <summary>
    /// First session whose attached role has this id; sessions with no role are skipped. Every
    /// caller here runs it inside loop.InvokeAsync.
    /// </summary>
    private GameSession? Online(long character) => sessions.All().FirstOrDefault(s => s.Role is { } role && role.Id == character);

    /// <summary>Runs one GM line as the character's own session, on the game loop. Null when the character is not in the game.</summary>
    private async Task<List<string>?> RunLineAsync(long character, string line,
        Func<GameSession, string?>? refuse = null, StrongBox<bool>? refused = null)
    {
        try
        {
            return await loop.InvokeAsync<List<string>?>(async () =>
            {
                var session = Online(character);
                if (session?.Role is null) return null;
                // The refusal check runs on the loop against the live session, so what it sees is
                // the state the GM line would act on. The flag lets the caller tell refusal text
                // from a GM reply.
                if (refuse?.Invoke(session) is { } refusal)
                {
                    if (refused is not null) refused.Value = true;
                    return [refusal];
                }
                List<string> replies = [];
                // The GM command's replies land in this list while it runs; the finally step
                // detaches it so later commands do not write into it.
                session.GmReplies = replies;
                try
                {
                    await gm.RunForPanelAdminAsync(session, line);
                }
                finally
                {
                    session.GmReplies = null;
                }
                return replies;
            });
        }
        catch (OperationCanceledException)
        {
            // A cancelled loop (the server stopping) returns null, the same answer as "not in the
            // game".
            return null;
        }
    }

    private async Task<PanelActionResult> KickAsync(string admin, long character, string reason)
    {
        var role = await roles.GetAsync(character);
        if (role is null) return Refused("There is no such character.");
        bool online;
        try
        {
            // The lookup and the kick happen in one loop call, so the session found is the one
            // kicked.
            online = await loop.InvokeAsync(() =>
            {
                var session = Online(character);
                if (session is not null) reconnect.KickNow(session);
                return Task.FromResult(session is not null);
            });
        }
        catch (OperationCanceledException)
        {
            return Refused("The server is stopping.");
        }
        // Not online means refused, with no audit row written.
        if (!online) return Refused(role.Name + " is not in the game.");
        // An empty reason is audited as "kicked".
        await AuditAsync(admin, "char-kick", Target(character, role.Name), reason.Length > 0 ? reason : "kicked");
        return new PanelActionResult(true, role.Name + " was disconnected.");
    }

    /// <summary>Moves a character in the game when it is online, or changes where it logs in next when it is not.</summary>
    private async Task<PanelActionResult> TeleportAsync(string admin, long character, PanelCharacterAction action)
    {
        var role = await roles.GetAsync(character);
        if (role is null) return Refused("There is no such character.");
        // The map must exist in the world; the display name falls back to "map N" when the data
        // has no name for it.
        var map = world.Map(action.Map);
        if (map is null) return Refused("There is no map " + action.Map.ToString(CultureInfo.InvariantCulture) + ".");
        var mapName = data.MapName(action.Map) is { Length: > 0 } named
            ? named
            : "map " + action.Map.ToString(CultureInfo.InvariantCulture);
        if (world.WhyClientCannotEnter(action.Map) is { } why)
            return Refused("Cannot teleport to " + mapName + ": " + why + ".");
        // Coordinates are added only when both X and Z are given, in invariant culture with at
        // most two decimals: X = 12.5, Z = 7 gives " 12.5 7".
        var at = action.X is { } x && action.Z is { } z
            ? string.Create(CultureInfo.InvariantCulture, $" {x:0.##} {z:0.##}")
            : "";
        // Tries the online path first; null means the character is not in the game (or the loop is
        // stopping), so the offline path below is used.
        var replies = await RunLineAsync(character, "!warp " + action.Map.ToString(CultureInfo.InvariantCulture) + at);
        if (replies is not null)
        {
            // Failure is read from the GM reply text: a line starting with "Usage" or "Cannot
            // warp".
            if (replies.Any(r => r.StartsWith("Usage", StringComparison.Ordinal) || r.StartsWith("Cannot warp", StringComparison.Ordinal)))
                return Refused("The server could not move " + role.Name + " there.");
            await AuditAsync(admin, "char-teleport", Target(character, role.Name), mapName + at + " (in the game)");
            return new PanelActionResult(true, role.Name + " was moved to " + mapName + ".");
        }
        MapPoint? arrival;
        // Offline with coordinates keeps the character's stored Y and facing and lets the map
        // ground the point. Without coordinates the map's Born point is used, grounded too. A map
        // with neither is refused.
        if (action.X is { } ox && action.Z is { } oz)
            arrival = map.Grounded(new MapPoint(ox, role.Y, oz, role.Face));
        else
            arrival = map.Born is { } born ? map.Grounded(born) : null;
        if (arrival is not { } target) return Refused(mapName + " has no arrival point; give coordinates.");
        var refusal = await OfflineAsync(character, "Panel teleport", () =>
        {
            // The saved position is the grounded point; this change always reports Done.
            roles.SavePosition(character, action.Map, target.X, target.Y, target.Z, target.Face);
            return PanelRoleResult.Done;
        });
        if (refusal is not null) return refusal;
        await AuditAsync(admin, "char-teleport", Target(character, role.Name), mapName + at + " (offline)");
        return new PanelActionResult(true, role.Name + " will log in at " + mapName + ".");
    }

    /// <summary>Changes a character that must not be in the game, under its lifecycle reservation. Null when the change was made.</summary>
    private async Task<PanelActionResult?> OfflineAsync(long character, string origin, Func<PanelRoleResult> change,
        string taken = "That name is taken.")
    {
        try
        {
            return await loop.InvokeAsync<PanelActionResult?>(async () =>
            {
                // The reservation is taken first and the attachment is checked inside it, on the
                // loop, so the check and the change happen within the same scope.
                using var scope = await owners.EnterAsync(origin, [ReservationKey.Lifecycle(character)]);
                if (RoleAttachment.IsAttached(owners, sessions, character))
                    return Refused("The character is in the game; kick it first or try again when it has logged out.");
                // Done becomes null (success). NameTaken becomes the caller's taken text. Any
                // other result is read as a missing character.
                return change() switch
                {
                    PanelRoleResult.Done => null,
                    PanelRoleResult.NameTaken => Refused(taken),
                    _ => Refused("There is no such character."),
                };
            });
        }
        catch (OperationCanceledException)
        {
            return Refused("The server is stopping.");
        }
        catch (OwnerRevisionConflictException)
        {
            // Raised by the reservation when the character's owner revision moved; the admin is
            // asked to retry.
            return Refused("The character changed meanwhile. Try again.");
        }
    }

    private async Task<PanelActionResult> RenameAsync(string admin, long character, string name)
    {
        // Trimmed first, so "  Al  " is checked and stored as "Al". Control characters and '~' are
        // refused.
        name = name.Trim();
        if (name.Length < NameMin || name.Length > NameMax || name.Any(char.IsControl) || name.Contains('~'))
            return Refused("A character name has 2 to 16 characters.");
        var role = await roles.GetAsync(character);
        if (role is null) return Refused("There is no such character.");
        // Ordinal comparison, so a change of case alone is allowed as a rename.
        if (string.Equals(role.Name, name, StringComparison.Ordinal)) return Refused("That is already its name.");
        // The rename plan runs inside OfflineAsync; a NameTaken result gives the default "That
        // name is taken." refusal.
        var refusal = await OfflineAsync(character, "Panel rename",
            () => accounts.WriteLegacySync<PanelRoleResult>(new PanelRoleRenamePlan(character, name, admin, Now)));
        return refusal ?? new PanelActionResult(true, role.Name + " is now called " + name + ". The old name is free.");
    }

    private async Task<PanelActionResult> ItemAsync(string admin, long character, int item, long count)
    {
        var role = await roles.GetAsync(character);
        if (role is null) return Refused("There is no such character.");
        var itemId = item.ToString(CultureInfo.InvariantCulture);
        if (ItemConfig.Get(data, item) is null) return Refused("Item " + itemId + " is not in the item table.");
        // The amount is the absolute count, capped at int.MaxValue: count -5 for item 42 sends
        // "!delitem 42 5", count 5 sends "!item 42 5".
        var wanted = Math.Min(Math.Abs(count), int.MaxValue);
        var amount = wanted.ToString(CultureInfo.InvariantCulture);
        var line = (count > 0 ? "!item " : "!delitem ") + itemId + " " + amount;
        var name = item == Zeny ? "Zeny" : data.ItemName(item);
        var refused = new StrongBox<bool>();
        // Only removal is checked. It runs on the loop with the live session: holding 3 when 5 are
        // wanted returns the refusal and the GM line never runs.
        Func<GameSession, string?>? refuse = count > 0 ? null : session =>
        {
            var held = characters.CountOf(session, item);
            return held >= wanted
                ? null
                : role.Name + " holds only " + held.ToString("N0", CultureInfo.InvariantCulture) + " " + name + ", so nothing was taken.";
        };
        var replies = await RunLineAsync(character, line, refuse, refused);
        // Null also covers a stopping loop; both get the mail hint.
        if (replies is null)
            return Refused(role.Name + " is not in the game. Send items by mail (Mail & rewards) instead; they arrive at the next login.");
        // Only the first reply is used, both for the result and for the audit row.
        var reply = replies.Count > 0 ? replies[0] : "";
        // When the check refused, the reply is the refusal text itself.
        if (refused.Value) return Refused(reply);
        if (reply.StartsWith("Usage", StringComparison.Ordinal)) return Refused("The server refused it: " + reply);
        // Audit detail reads like "-5 Name (42) => reply"; the arrow part appears only when there
        // was a reply.
        await AuditAsync(admin, "char-item", Target(character, role.Name),
            (count > 0 ? "+" : "-") + amount + " " + name + " (" + itemId + ")" + (reply.Length > 0 ? " => " + reply : ""));
        return new PanelActionResult(true, reply.Length > 0 ? reply : "Done.");
    }

    private async Task<PanelActionResult> RestoreAsync(string admin, long character)
    {
        // Restore runs only while the character is offline. The owner registry is told only when
        // the write reports Done. NameTaken here means the old name now belongs to another
        // character.
        var refusal = await OfflineAsync(character, "Panel restore", () =>
        {
            var result = accounts.WriteLegacySync<PanelRoleResult>(new PanelRoleRestorePlan(character, admin, Now));
            if (result == PanelRoleResult.Done) owners.RoleRestored(character);
            return result;
        }, "Its old name belongs to another character now, so it cannot come back under it.");
        if (refusal is not null) return refusal;
        // The name is read after the restore; if none is found the message says "The character".
        // No audit row is written here.
        var role = await roles.GetAsync(character);
        return new PanelActionResult(true, (role?.Name ?? "The character") + " is back on its account.");
    }

    /// <summary>
    /// DeletedTime and the other row fields map one to one; the time is in Unix seconds.
    /// </summary>
    public async Task<IReadOnlyList<PanelDeletedCharacter>> DeletedCharactersAsync(string account)
        => [.. (await accounts.ReadAsync<List<DeletedRoleRow>>(new DeletedRolesRead(account)))
            .Select(r => new PanelDeletedCharacter(r.Id, r.Name, ClassName(r.Career), r.Level,
                DateTimeOffset.FromUnixTimeSeconds(r.DeletedTime), r.NameFree))];

    private string ClassName(long career)
    {
        // Uses the first entry of the job's Name list as a text key; an empty list, a missing job
        // or an empty text gives "Class N".
        if (JobConfig.Get(data, career)?.Name is [var first, ..] && data.Text(first) is { Length: > 0 } text)
            return text;
        return "Class " + career.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Unix seconds from the injected clock; every timestamp this class writes uses it.
    /// </summary>
    private long Now => clock.GetUtcNow().ToUnixTimeSeconds();

    private Task<bool> AuditAsync(string admin, string action, string target, string detail)
        => accounts.WriteAsync<bool>(new AdminAuditWritePlan(Now, admin, action, target, detail));

    public PanelRole RoleOf(string account) => staff.RoleOf(account);

    public PanelRole ListedRoleOf(string account) => staff.ListedRoleOf(account);

    public async Task<IReadOnlyList<PanelStaff>> StaffAsync()
    {
        // The two-factor set is read once, and each staff entry is checked against it.
        var withTwoFactor = await accounts.ReadAsync<HashSet<string>>(new TotpEnabledRead());
        return [.. staff.All().Select(s => new PanelStaff(s.Account, s.Role, s.Source, s.Row?.GrantedBy,
            s.Row is { } row ? DateTimeOffset.FromUnixTimeSeconds(row.GrantedUtc) : null,
            withTwoFactor.Contains(s.Account)))];
    }

    public async Task<PanelRoleChange> SetRoleAsync(string admin, string account, PanelRole role)
    {
        // A configured line is the operator's word, per account: a page that cannot write it
        // must not pretend it did, and the effective role says who really holds it.
        if (staff.Configured(account) is not null) return PanelRoleChange.Configured;
        var row = await accounts.ReadAsync<PanelAccountRow?>(new PanelAccountRead(account, Now));
        if (row is null) return PanelRoleChange.NoSuchAccount;
        // Checked again against the name the account row holds, which the role is then set on.
        if (staff.Configured(row.Name) is not null) return PanelRoleChange.Configured;
        // Compares the effective role, so asking for the role already held changes nothing and
        // writes nothing.
        if (staff.RoleOf(row.Name) == role) return PanelRoleChange.Unchanged;
        var logged = await staff.SetAsync(admin, row.Name, role);
        // A null log result from SetAsync is reported as a missing account.
        return logged is null ? PanelRoleChange.NoSuchAccount : PanelRoleChange.Changed;
    }

    /// <summary>
    /// The address is stored only while Panel.LoginAddresses is on.
    /// </summary>
    public Task RecordLoginAsync(string account, string source, IPAddress? address) => accounts.WriteAsync<bool>(new AccountLoginWritePlan(account, Now, source,
        options.Value.Panel.LoginAddresses ? address?.ToString() : null));

    /// <summary>
    /// With the option off, stored addresses are also left out on read.
    /// </summary>
    public async Task<IReadOnlyList<PanelLogin>> LoginsAsync(string account, int limit)
        => [.. (await accounts.ReadAsync<List<AccountLoginRow>>(new AccountLoginsRead(account, limit)))
            .Select(r => new PanelLogin(DateTimeOffset.FromUnixTimeSeconds(r.Utc), r.Source,
                options.Value.Panel.LoginAddresses ? r.Address : null))];

    private Task<TotpRow?> TotpAsync(string account) => accounts.ReadAsync<TotpRow?>(new TotpRead(account));

    private Task<bool> TotpWriteAsync(TotpWriteKind kind, string account, byte[]? secret = null,
        long step = 0, string recovery = "", string? admin = null) => accounts.WriteAsync<bool>(new TotpWritePlan(kind, account, Now, secret, step, recovery, admin));

    public async Task<PanelTwoFactor> TwoFactorAsync(string account)
    {
        var row = await TotpAsync(account);
        // The second flag is true when a row exists but is not enabled: setup begun and not yet
        // confirmed. Remaining codes are counted only when enabled.
        return row is not null
            ? new PanelTwoFactor(row.Enabled, !row.Enabled, row.Enabled ? row.Recovery.Count : 0)
            : new PanelTwoFactor(false, false, 0);
    }

    public async Task<byte[]?> BeginTwoFactorAsync(string account)
    {
        // The new secret is returned only when the Begin write succeeds, so the caller never shows
        // one that was not stored.
        var secret = Totp.NewSecret();
        return await TotpWriteAsync(TotpWriteKind.Begin, account, secret) ? secret : null;
    }

    public async Task<IReadOnlyList<string>?> EnableTwoFactorAsync(string account, string code)
    {
        var row = await TotpAsync(account);
        // Every refusal looks the same: an account with nothing pending, an account that
        // already has it (its one-time codes would reset), or a wrong code.
        if (row is null || row.Enabled || Totp.Match(row.Secret, code, clock.GetUtcNow(), row.LastStep) is not { } step)
            return null;
        // The plain codes go back to the caller once; only their comma-joined hashes are written.
        var (codes, hashes) = NewRecovery();
        return await TotpWriteAsync(TotpWriteKind.Enable, account, step: step, recovery: hashes) ? codes : null;
    }

    public async Task<bool> CheckTwoFactorAsync(string account, string code)
    {
        var row = await TotpAsync(account);
        if (row is not { Enabled: true }) return false;
        if (Totp.Match(row.Secret, code, clock.GetUtcNow(), row.LastStep) is { } step)
            return await TotpWriteAsync(TotpWriteKind.Use, account, step: step);
        var hash = RecoveryHash(code);
        var matched = false;
        // Every stored hash is compared with a fixed-time comparison, and the loop does not stop
        // at a match, so timing does not show which entry matched.
        foreach (var stored in row.Recovery)
            matched |= CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(stored), Encoding.ASCII.GetBytes(hash));
        // The matched hash is sent with UseRecovery.
        return matched && await TotpWriteAsync(TotpWriteKind.UseRecovery, account, recovery: hash);
    }

    public Task<bool> DisableTwoFactorAsync(string account, string admin)
        => TotpWriteAsync(TotpWriteKind.Disable, account, admin: admin);

    public async Task<IReadOnlyList<string>?> NewRecoveryCodesAsync(string account)
    {
        var (codes, hashes) = NewRecovery();
        return await TotpWriteAsync(TotpWriteKind.ReplaceRecovery, account, recovery: hashes) ? codes : null;
    }

    public Task RecordPanelLogoutAsync(string admin, string account, int ended)
        => AuditAsync(admin, "panel-logout", account,
            ended == 1 ? "1 panel session ended" : ended.ToString(CultureInfo.InvariantCulture) + " panel sessions ended");

    private static (IReadOnlyList<string> Codes, string Hashes) NewRecovery()
    {
        // The alphabet has no I, L, O, 0 or 1. Each code gets a hyphen at position RecoveryLength
        // / 2 = 5.
        var codes = Enumerable.Range(0, RecoveryCount)
            .Select(_ => RandomNumberGenerator.GetString("ABCDEFGHJKMNPQRSTUVWXYZ23456789", RecoveryLength).Insert(RecoveryLength / 2, "-")).ToList();
        return (codes, string.Join(',', codes.Select(RecoveryHash)));
    }

    /// <summary>
    /// Uppercases and keeps only ASCII letters and digits before hashing, so "abcde-fghjk" and
    /// "ABCDEFGHJK" give the same lowercase SHA-256 hex.
    /// </summary>
    private static string RecoveryHash(string code) => Convert.ToHexString(SHA256.HashData(
        Encoding.ASCII.GetBytes(new string([.. code.ToUpperInvariant().Where(char.IsAsciiLetterOrDigit)])))).ToLowerInvariant();

    private Task<Dictionary<long, FeedbackTriageRow>> TriageAsync()
        => accounts.ReadAsync<Dictionary<long, FeedbackTriageRow>>(new FeedbackTriageRead());

    private static string StatusOf(Dictionary<long, FeedbackTriageRow> triage, long id)
        => triage.TryGetValue(id, out var row) ? row.Status : NewStatus;

    /// <summary>The inbox, newest first: one page of the log, plus the per-status counts the page's filter links and empty line are built from. The scan (<c>FeedbackStore.Read</c>) opens the log, so it runs off the game thread.</summary>
    public async Task<PanelReportPage> ReportsAsync(string status, int page, int pageSize)
    {
        // Reads the whole log on a pool thread. The per-status counts cover every report, whatever
        // filter is chosen.
        var reports = await Task.Run(() => feedback.Store.Read(0, limit: int.MaxValue));
        var triage = await TriageAsync();
        Dictionary<string, int> counts = reports.GroupBy(r => StatusOf(triage, r.Id))
            .ToDictionary(g => g.Key, g => g.Count());
        // An empty status means no filter. Newest first means highest id first.
        List<FeedbackReport> matched = [.. reports.Where(r => status.Length == 0 || StatusOf(triage, r.Id) == status)
            .OrderByDescending(r => r.Id)];
        // Pages start at 1: page 2 with a size of 20 skips 20 rows.
        IEnumerable<PanelReportSummary> rows = matched.Skip((page - 1) * pageSize).Take(pageSize).Select(r =>
        {
            triage.TryGetValue(r.Id, out var row);
            var text = r.Text.Length > SummaryText ? r.Text[..SummaryText] + "..." : r.Text;
            return new PanelReportSummary(r.Id, r.Time, r.Source, r.Account, r.RoleName, r.Level, r.Map,
                text, row?.Status ?? NewStatus, row?.Assignee, row?.Notes ?? 0);
        });
        return new PanelReportPage([.. rows], matched.Count, page, pageSize, counts);
    }

    /// <summary>One entry, found by id.</summary>
    public async Task<PanelReport?> ReportAsync(long id)
    {
        // Reads one entry starting at position id - 1 and keeps it only if its id matches;
        // otherwise null.
        var report = await Task.Run(() => feedback.Store.Read(id - 1, limit: 1)
            .FirstOrDefault(r => r.Id == id));
        if (report is null) return null;
        var triage = await TriageAsync();
        triage.TryGetValue(id, out var row);
        var notes = await accounts.ReadAsync<List<FeedbackNoteRow>>(new FeedbackNotesRead(id));
        return new PanelReport(report.Id, report.Time, report.Source, report.Account, report.RoleId, report.RoleName,
            report.Level, report.Career, report.Scene, report.Map, report.Instance, report.Line, report.X, report.Y,
            report.Z, report.Text, report.Truncated, report.Context, row?.Status ?? NewStatus, row?.Assignee,
            row is null ? null : DateTimeOffset.FromUnixTimeSeconds(row.UpdatedUtc), row?.UpdatedBy,
            [.. notes.Select(n => new PanelReportNote(DateTimeOffset.FromUnixTimeSeconds(n.Utc), n.Author, n.Text))]);
    }

    /// <summary>Triage for one report, and when the note is not empty one more note. The row and the note go in one write.</summary>
    public async Task<bool> UpdateReportAsync(string admin, long id, PanelReportUpdate update)
    {
        // The report must be found the same way before any triage is written.
        var exists = await Task.Run(() => feedback.Store.Read(id - 1, limit: 1).Any(r => r.Id == id));
        if (!exists) return false;
        return await accounts.WriteAsync<bool>(new FeedbackTriageWritePlan(id, update.Status, update.Assignee,
            update.Note, admin, Now, NewStatus));
    }

    /// <summary>The kind of the planned action, if one is planned.</summary>
    internal string? PlannedKind
    {
        get
        {
            lock (_scheduleGate) return _scheduled?.Kind;
        }
    }

    public async Task<PanelServerState> ServerStateAsync()
    {
        var state = maintenance.Current;
        PanelScheduled? scheduled;
        // The plan is copied under the lock; the rest reads files and the database outside it.
        lock (_scheduleGate) scheduled = _scheduled;
        var resultPath = Path.Combine(options.Value.DataDir, "restore-result.txt");
        // restore-result.txt in the data directory is shown, trimmed, only when it exists.
        var restoreResult = File.Exists(resultPath) ? (await File.ReadAllTextAsync(resultPath)).Trim() : null;
        var maintenanceState = new PanelMaintenance(state.On, state.Note, state.By,
            state.Since <= 0 ? null : DateTimeOffset.FromUnixTimeSeconds(state.Since));
        var backupFiles = Backups();
        var hideStaff = await accounts.ReadAsync<string>(new PanelSettingRead("hide-staff-rankings"));
        // The setting counts as on only when its stored value is exactly "1".
        return new PanelServerState(maintenanceState, scheduled, backupFiles, restoreResult, hideStaff == "1");
    }

    public Task SetHideStaffRankingsAsync(string admin, bool enabled)
        => accounts.WriteAsync<bool>(new PanelSettingWritePlan("hide-staff-rankings", enabled ? "1" : "0", admin,
            "rankings.staff", enabled ? "Hide staff" : "Show staff", Now));

    public Task SetMaintenanceAsync(string admin, bool enabled, string note) => maintenance.SetAsync(admin, enabled, note);

    private List<PanelBackupFile> Backups()
    {
        // A missing backup directory lists nothing instead of failing.
        var directory = new DirectoryInfo(backups.Directory);
        if (!directory.Exists) return [];
        // Only files named lansanix-*.db or lansanix-*.db.gz are listed, newest first.
        return directory.EnumerateFiles("lansanix-*")
            .Where(f => f.Name.EndsWith(".db", StringComparison.Ordinal) || f.Name.EndsWith(".db.gz", StringComparison.Ordinal))
            .OrderByDescending(f => f.LastWriteTimeUtc)
            .Select(f => new PanelBackupFile(f.Name, f.Length, new DateTimeOffset(f.LastWriteTimeUtc, TimeSpan.Zero),
                f.Name.EndsWith(".db.gz", StringComparison.Ordinal)))
            .ToList();
    }

    /// <summary>The path of a listed backup; a name that is not in the list gets none.</summary>
    private string? BackupPath(string name)
        => Backups().Any(b => string.Equals(b.Name, name, StringComparison.Ordinal))
            ? Path.Combine(backups.Directory, name)
            : null;

    public async Task<string> BackupNowAsync(string admin)
    {
        string path;
        try
        {
            // The backup runs on a pool thread. Only IO, invalid-data and SQLite errors become a
            // panel refusal; any other exception propagates.
            path = await Task.Run(() => backups.Backup());
        }
        catch (Exception e) when (e is IOException or InvalidDataException or SqliteException)
        {
            LogBackupFailed(log, e);
            throw new PanelRefusalException("The backup failed; the server log says why.");
        }
        // Only the file name is returned and audited, not the full path.
        var name = Path.GetFileName(path);
        await AuditAsync(admin, "backup", "server", "backup made: " + name);
        return name;
    }

    public async Task<string?> BackupFileAsync(string admin, string name)
    {
        // Names come from FileInfo.Name, so a name with a directory part never matches and gets no
        // path.
        var path = BackupPath(name);
        if (path is null) return null;
        // Every download that finds a path is audited before the path is returned.
        await AuditAsync(admin, "backup", "server", "backup downloaded: " + name);
        return path;
    }

    public async Task<PanelActionResult> ScheduleAsync(string admin, PanelSchedule schedule)
    {
        string? backup = null;
        // Only a restore needs a backup, and it must be one the listing shows.
        if (schedule.Kind == "restore")
        {
            backup = schedule.Backup is { } file ? BackupPath(file) : null;
            if (backup is null) return Refused("There is no such backup.");
        }
        // The plan keeps the backup's name; the full path goes to the countdown only.
        var plan = new PanelScheduled(schedule.Kind, clock.GetUtcNow().AddMinutes(schedule.Minutes), schedule.Reason,
            admin, schedule.Backup, null);
        CancellationTokenSource cancel;
        lock (_scheduleGate)
        {
            // Unlike ScheduleStep, this replaces an existing plan. The old countdown's token is
            // cancelled so it exits without stopping the server.
            if (_stepping) return Refused("The server is installing an update and restarts now.");
            _scheduleCancel?.Cancel();
            _scheduled = plan;
            _step = null;
            cancel = _scheduleCancel = new CancellationTokenSource();
        }
        // The audit row is written before the countdown starts.
        await AuditAsync(admin, "schedule", "server", plan.Kind + (plan.Backup is not null ? " from " + plan.Backup : "")
            + " at " + plan.At.ToString("yyyy-MM-dd HH:mm:ss'Z'", CultureInfo.InvariantCulture)
            + (plan.Reason.Length > 0 ? ": " + plan.Reason : ""));
        // Not awaited; RunScheduleAsync catches its own exceptions.
        _ = RunScheduleAsync(plan, backup, cancel.Token);
        return new PanelActionResult(true, "Planned for " + plan.At.ToString("HH:mm:ss 'UTC'", CultureInfo.InvariantCulture) + ".");
    }

    /// <summary>Plans a restart that first runs <paramref name="step"/>; a step that answers with a reason cancels the restart.</summary>
    internal PanelActionResult ScheduleStep(string admin, string kind, int minutes, string reason, string? version,
        Func<Task<string?>> step)
    {
        // No audit row is written here; the version is recorded in the plan.
        var plan = new PanelScheduled(kind, clock.GetUtcNow().AddMinutes(minutes), reason, admin, null, version);
        CancellationTokenSource cancel;
        lock (_scheduleGate)
        {
            // Any existing plan blocks this one, including a plain restart or shutdown.
            if (_scheduled is { } planned)
                return Refused("A " + Word(planned.Kind) + " is already planned; cancel it first.");
            _scheduled = plan;
            _step = step;
            cancel = _scheduleCancel = new CancellationTokenSource();
        }
        _ = RunScheduleAsync(plan, null, cancel.Token);
        return new PanelActionResult(true, "Planned for " + plan.At.ToString("HH:mm:ss 'UTC'", CultureInfo.InvariantCulture) + ".");
    }

    public void Dispose()
    {
        // Cancel happens under the lock so a countdown checking its token sees it. Disposing
        // afterwards makes later Dispose calls find nothing.
        lock (_scheduleGate) _scheduleCancel?.Cancel();
        _scheduleCancel?.Dispose();
        // The host disposes this once as itself and once as IPanelOperations: the second finds none.
        _scheduleCancel = null;
    }

    public async Task<bool> CancelScheduleAsync(string admin)
    {
        PanelScheduled? plan;
        lock (_scheduleGate)
        {
            plan = _scheduled;
            // A running step cannot be cancelled; false is returned then, as it is when nothing is
            // planned.
            if (plan is null || _stepping) return false;
            _scheduleCancel?.Cancel();
            _scheduled = null;
            _scheduleCancel = null;
            _step = null;
        }
        // The notice and the audit row come after the lock is released, because both await.
        await MarqueeAsync("The planned " + Word(plan.Kind) + " is cancelled.");
        await AuditAsync(admin, "schedule", "server", "cancelled the " + plan.Kind + " planned for "
            + plan.At.ToString("yyyy-MM-dd HH:mm:ss'Z'", CultureInfo.InvariantCulture));
        return true;
    }

    /// <summary>Counts down to the planned moment with in-game notices, then runs the step, if any, and stops the server.</summary>
    private async Task RunScheduleAsync(PanelScheduled plan, string? backup, CancellationToken cancel)
    {
        try
        {
            // The first notice gives the real time left, so a 14 minute plan starts with "14
            // minutes".
            await MarqueeAsync(Notice(plan, plan.At - clock.GetUtcNow()));
            // The points are chosen once at the start; a point one second or less away is skipped.
            foreach (var before in Notices.Where(n => plan.At - n > clock.GetUtcNow() + TimeSpan.FromSeconds(1)))
            {
                // The delay runs on the injected TimeProvider, so the clock used for planning also
                // drives the waits. Cancellation throws and ends the countdown silently.
                await Task.Delay(plan.At - before - clock.GetUtcNow(), clock, cancel);
                await MarqueeAsync(Notice(plan, before));
            }
            var left = plan.At - clock.GetUtcNow();
            if (left > TimeSpan.Zero) await Task.Delay(left, clock, cancel);
            Func<Task<string?>>? step;
            lock (_scheduleGate)
            {
                // Checked again under the lock: a cancelled or replaced plan ends here without
                // stopping.
                if (cancel.IsCancellationRequested || !ReferenceEquals(_scheduled, plan)) return;
                step = _step;
                // Set before the step runs, so cancelling or rescheduling is refused while it
                // runs. On success it stays set until the process stops.
                _stepping = step is not null;
            }
            // A step that answers with a reason sends a notice and leaves the server running.
            if (step is not null && await RunStepAsync(plan, step) is { } refused)
            {
                LogStepRefused(log, plan.Kind, refused);
                await MarqueeAsync("The planned restart is cancelled.");
                return;
            }
            StopServer(plan, backup);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception e)
        {
            LogScheduleFailed(log, e, plan.Kind);
        }
    }

    /// <summary>Runs the step; a reason it gives, or its failure, clears the plan.</summary>
    private async Task<string?> RunStepAsync(PanelScheduled plan, Func<Task<string?>> step)
    {
        string? refused;
        try
        {
            // An exception other than cancellation becomes the reason, through its message, after
            // being logged.
            refused = await step();
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            LogScheduleFailed(log, e, plan.Kind);
            refused = e.Message;
        }
        if (refused is null) return null;
        lock (_scheduleGate)
        {
            _stepping = false;
            // The plan is cleared only if it is still the current one; _stepping is reset either
            // way.
            if (ReferenceEquals(_scheduled, plan))
            {
                _scheduled = null;
                _scheduleCancel = null;
                _step = null;
            }
        }
        return refused;
    }

    private void StopServer(PanelScheduled plan, string? backup)
    {
        // The restore is requested before the host is asked to stop.
        if (backup is not null) DatabaseRestore.Request(options.Value.DataDir, backup);
        // "shutdown" exits with 0 and every other kind with RestartExitCode.
        Environment.ExitCode = plan.Kind == "shutdown" ? 0 : RestartExitCode;
        LogStopping(log, plan.Kind, plan.By);
        lifetime.StopApplication();
    }

    private static string Word(string kind) => kind == "shutdown" ? "shutdown" : "restart";

    private static string Notice(PanelScheduled plan, TimeSpan left)
    {
        string when;
        if (left.TotalSeconds < 60)
        {
            // Under a minute, seconds are rounded and never shown below 1, so 0.3 seconds reads "1
            // second".
            var seconds = Math.Max(1, (int)Math.Round(left.TotalSeconds));
            when = seconds == 1 ? "1 second" : seconds.ToString(CultureInfo.InvariantCulture) + " seconds";
        }
        else
        {
            // Otherwise minutes are rounded: 2 minutes 40 seconds reads "3 minutes", 89 seconds
            // reads "1 minute".
            var minutes = (int)Math.Round(left.TotalMinutes);
            when = minutes == 1 ? "1 minute" : minutes.ToString(CultureInfo.InvariantCulture) + " minutes";
        }
        var lead = plan.Kind switch
        {
            "shutdown" => "The server shuts down in ",
            "update" => "The server restarts for an update in ",
            _ => "The server restarts in ",
        };
        // A non-empty reason is appended after the time.
        return lead + when + "." + (plan.Reason.Length > 0 ? " " + plan.Reason : "");
    }

    /// <summary>Sends a notice to every character in the game and returns how many were sent one.</summary>
    private async Task<int> MarqueeAsync(string text)
    {
        try
        {
            return await loop.InvokeAsync(async () =>
            {
                // Only sessions with a role are counted. The count includes sessions whose send
                // failed.
                var targets = sessions.All().Where(s => s.Role is not null).ToList();
                foreach (var session in targets)
                {
                    try
                    {
                        await GmCommands.ReplyAsync(session, text);
                    }
                    catch (Exception e) when (e is not OperationCanceledException)
                    {
                        // One failed send is logged and the rest still get the notice.
                        LogMarqueeFailed(log, e, session.Account ?? "");
                    }
                }
                return targets.Count;
            });
        }
        catch (OperationCanceledException)
        {
            // A stopping loop sends nothing and reports 0.
            return 0;
        }
    }

    /// <summary>
    /// Source-generated logging methods; the partial class lets the generator supply their bodies.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Error, Message = "Panel backup failed")]
    private static partial void LogBackupFailed(ILogger logger, Exception error);

    [LoggerMessage(Level = LogLevel.Error, Message = "Panel: the planned {Kind} failed")]
    private static partial void LogScheduleFailed(ILogger logger, Exception error, string kind);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Panel: the planned {Kind} is cancelled: {Reason}")]
    private static partial void LogStepRefused(ILogger logger, string kind, string reason);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Panel: planned {Kind} by {Admin}, the server stops now")]
    private static partial void LogStopping(ILogger logger, string kind, string admin);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Panel countdown notice to {Account} failed")]
    private static partial void LogMarqueeFailed(ILogger logger, Exception error, string account);
}
