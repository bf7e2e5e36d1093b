using Microsoft.Extensions.Options;
using LansaNix.Panel;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;

namespace LansaNix.Server.Accounts;

/// <summary>
/// The effective panel permission of an account.
/// Configuration takes precedence; the database role table is the editable part.
/// </summary>
public sealed class StaffRoles
{
    private readonly IOptions<ServerOptions> _options;
    private readonly AccountStore _accounts;
    private readonly TimeProvider _clock;
    private volatile Dictionary<string, StaffRoleRow>? _panel;

    public StaffRoles(IOptions<ServerOptions> options, AccountStore accounts, TimeProvider clock)
    {
        _options = options;
        _accounts = accounts;
        _clock = clock;
    }

    /// <summary>The configured role (the GM allow-list, then <c>Panel:roles</c>), or none.</summary>
    public PanelRole? Configured(string account)
    {
        // Options are read per call, so configuration reloads apply without rebuilding this
        // service.
        var o = _options.Value;
        if (GmAdmin(o, account)) return PanelRole.Admin;
        // A Panel:roles entry that does not parse, or parses to None, falls through to null, so
        // the role table then decides.
        return o.Panel.Roles.TryGetValue(account, out var role) && PanelRoles.Parse(role) is { } r && r != PanelRole.None ? r : null;
    }

    /// <summary><c>Server:gm-accounts</c>, or the fresh-install fallback.</summary>
    internal static bool GmAdmin(ServerOptions o, string account)
        => o.GmAccounts.Length == 0 ? OpenGmAdmin(o) : GmCommands.Allowed(o, account, false);

    /// <summary>
    /// Needs all three: an empty GM list, GmOpenWhenEmpty not explicitly false (null counts as
    /// open), and a local-only server.
    /// </summary>
    internal static bool OpenGmAdmin(ServerOptions o)
        => o.GmAccounts.Length == 0 && o.GmOpenWhenEmpty != false && o.LocalOnly();

    /// <summary>The effective role. <see cref="PanelRole.None"/> closes the panel.</summary>
    public PanelRole RoleOf(string account)
        => Configured(account)
        ?? (Rows().TryGetValue(account, out var row) && PanelRoles.Parse(row.Role) is { } role ? role : PanelRole.None);

    /// <summary>
    /// The role shown on the staff list. While the open fresh-install GM administration
    /// applies, its promotion is not listed: only roles from <c>Panel:roles</c> or the
    /// role table are shown.
    /// </summary>
    public PanelRole ListedRoleOf(string account)
    {
        var o = _options.Value;
        // Outside the open fallback the listed role is the effective role.
        if (!OpenGmAdmin(o)) return RoleOf(account);

        // Same order as RoleOf minus the GM step, so a fresh-install promotion never appears on
        // the staff list.
        return o.Panel.Roles.TryGetValue(account, out var role) && PanelRoles.Parse(role) is { } r and not PanelRole.None ? r
            : Rows().TryGetValue(account, out var row) && PanelRoles.Parse(row.Role) is { } stored ? stored : PanelRole.None;
    }

    /// <summary>Every account with a role and where it comes from (staff page).</summary>
    internal IReadOnlyList<(string Account, PanelRole Role, string Source, StaffRoleRow? Row)> All()
    {
        var o = _options.Value;
        var roles = new Dictionary<string, (string, PanelRole, string, StaffRoleRow?)>(StringComparer.Ordinal);
        // Sources are written lowest-precedence first so later writes overwrite: table rows, then
        // Panel:roles, then gm-accounts. An account in both the table and config is listed once,
        // as "config".
        foreach (var row in Rows().Values)
        {
            if (PanelRoles.Parse(row.Role) is { } role and not PanelRole.None)
                roles[row.Account] = (row.Account, role, "panel", row);
        }
        foreach (var (account, key) in o.Panel.Roles)
        {
            if (PanelRoles.Parse(key) is { } role and not PanelRole.None)
                roles[account] = (account, role, "config", null);
        }
        // Every gm-accounts entry is listed as Admin, with no parsing of a role.
        foreach (var account in o.GmAccounts)
            roles[account] = (account, PanelRole.Admin, "gm-accounts", null);

        var list = new List<(string, PanelRole, string, StaffRoleRow?)>();
        // Keys are unique by ordinal comparison, so names differing only in case stay separate
        // entries, sorted together case-insensitively.
        list.AddRange(roles.Values.OrderBy(static s => s.Item1, StringComparer.OrdinalIgnoreCase));
        return list;
    }

    /// <summary>
    /// Sets an account's role. The caller has already established that the account
    /// exists: a stray write would keep counting as a staff member after deletion.
    /// </summary>
    public async Task<string?> SetAsync(string admin, string account, PanelRole role)
    {
        var stored = await _accounts.WriteAsync<string>(new PanelRoleWritePlan(account, PanelRoles.Key(role), admin, _clock.GetUtcNow().ToUnixTimeSeconds()));
        // The cache is rebuilt only when the write returned a value; a null result leaves the
        // cached table as it was.
        if (stored is not null) await LoadAsync();
        return stored;
    }

    /// <summary>Loads the role table synchronously.</summary>
    public void Load() => _panel = Index(_accounts.ReadSync<List<StaffRoleRow>>(new PanelRolesListRead()));

    private async Task LoadAsync()
    {
        var rows = await _accounts.ReadAsync<List<StaffRoleRow>>(new PanelRolesListRead());
        // The whole dictionary is replaced in one assignment, so readers of the volatile field see
        // either the old table or the new one, never a half-built one.
        _panel = Index(rows);
    }

    private Dictionary<string, StaffRoleRow> Rows()
    {
        // Read the field once so the null check and the return use the same snapshot.
        var rows = _panel;
        if (rows is not null) return rows;
        // Lazy first load is synchronous; concurrent first callers may each load, and the last
        // assignment wins.
        Load();
        return _panel!;
    }

    private static Dictionary<string, StaffRoleRow> Index(List<StaffRoleRow> rows)
        => rows.ToDictionary(static r => r.Account, static r => r, StringComparer.Ordinal);
}
