/*
 * Holds the admin audit trail and the panel news reads. AdminAudit defines the action strings and
 * writes one audit row per call; the role plans call it inside their own transaction.
 * AdminAuditRead pages that table newest first with optional filters, and PanelNewsRead lists news
 * with pinned items first. Action strings are stored exactly as given, so filters must pass the
 * same constants.
 */
using Microsoft.Data.Sqlite;
using System.Globalization;

namespace LansaNix.Server.Accounts.Persistence;

internal static class AdminAudit
{
    /// <summary>
    /// These strings are the stored action values; changing one would split old rows from new ones
    /// when filtering by action.
    /// </summary>
    internal const string Ban="ban",Unban="unban",Mail="mail",Gm="gm",Broadcast="broadcast",NewsSave="news-save",NewsDelete="news-delete",GiftCodeCreate="gift-code-create",GiftCodeDisable="gift-code-disable",GiftCodeEnable="gift-code-enable",Role="role",TwoFactorReset="2fa-reset",Report="report";
    internal const string CharacterKick="char-kick",CharacterTeleport="char-teleport",CharacterRename="char-rename",CharacterItem="char-item",CharacterRestore="char-restore",Maintenance="maintenance",Schedule="schedule",Backup="backup",PanelLogout="panel-logout",Update="update";
    /// <summary>
    /// Formats a target as a name plus an id: ("Aria", 42) gives "Aria (42)", and a null name gives
    /// "? (42)".
    /// </summary>
    internal static string Character(string name, long id) => (name ?? "?") + " (" + id.ToString(CultureInfo.InvariantCulture) + ")";
    internal static void Insert(SqliteConnection db, SqliteTransaction? tx, long now, string admin, string action, string target, string detail)
    {
        using var q = DbSql.Command(db, tx, "INSERT INTO admin_audit(utc,admin,action,target,detail) VALUES($utc,$admin,$action,$target,$detail)");
        q.Parameters.AddWithValue("$utc", now); q.Parameters.AddWithValue("$admin", admin); q.Parameters.AddWithValue("$action", action); q.Parameters.AddWithValue("$target", target); q.Parameters.AddWithValue("$detail", detail);
        q.ExecuteNonQuery();
    }
}

internal sealed record AdminAuditRow(long Id,long Utc,string Admin,string Action,string Target,string Detail);

internal sealed class AdminAuditRead(int offset, int limit, string? action = null, string? admin = null) : DbReadPlan<(int, List<AdminAuditRow>)>
{
    /// <summary>
    /// A null parameter makes its clause true, so passing no action or admin turns that filter off.
    /// Both queries share this text, so the total matches the paged rows.
    /// </summary>
    private const string Filter = " WHERE ($action IS NULL OR action=$action) AND ($admin IS NULL OR admin=$admin)";
    /// <summary>
    /// The size estimate grows with the page size: a limit of 50 gives 128 + 12800 = 12928.
    /// </summary>
    internal override int Bytes => 128 + limit * 256;
    internal override string Label => "panel/audit";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var count = DbSql.Command(db, tx, "SELECT COUNT(*) FROM admin_audit" + Filter);
        count.Parameters.AddWithValue("$action", (object?)action ?? DBNull.Value);
        count.Parameters.AddWithValue("$admin", (object?)admin ?? DBNull.Value);
        // The total counts every matching row, regardless of offset and limit, so it can be used
        // for page counts.
        var total = (int)(long)count.ExecuteScalar()!;
        // Rows come newest id first: an offset of 20 with a limit of 10 returns the 21st to 30th
        // most recent matching entries.
        using var q = DbSql.Command(db, tx, "SELECT id,utc,admin,action,target,detail FROM admin_audit" + Filter + " ORDER BY id DESC LIMIT $limit OFFSET $offset");
        q.Parameters.AddWithValue("$action", (object?)action ?? DBNull.Value);
        q.Parameters.AddWithValue("$admin", (object?)admin ?? DBNull.Value);
        q.Parameters.AddWithValue("$limit", limit);
        q.Parameters.AddWithValue("$offset", offset);
        using var reader = q.ExecuteReader();
        var rows = new List<AdminAuditRow>();
        while (reader.Read()) rows.Add(new(
            reader.GetInt64(0),
            reader.GetInt64(1),
            reader.GetString(2),
            reader.GetString(3),
            reader.GetString(4),
            reader.GetString(5)));
        return (total, rows);
    }
}

internal sealed record PanelNewsRow(long Id,string Title,string Body,string Tag,long PublishedUtc,string Author,bool Pinned);

internal sealed class PanelNewsRead(int limit, long now, bool scheduled = false) : DbReadPlan<List<PanelNewsRow>>
{
    internal override int Bytes => 128 + limit * 1024;
    internal override string Label => "panel/news";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var q = DbSql.Command(db, tx,
            "SELECT id,title,body,tag,published_utc,author,pinned FROM panel_news " +
            (scheduled ? "" : "WHERE published_utc <= $now ") +
            "ORDER BY pinned DESC, published_utc DESC, id DESC LIMIT $limit");
        q.Parameters.AddWithValue("$now", now);
        q.Parameters.AddWithValue("$limit", limit);
        using var reader = q.ExecuteReader();
        var rows = new List<PanelNewsRow>();
        while (reader.Read()) rows.Add(new(
            reader.GetInt64(0), reader.GetString(1), reader.GetString(2), reader.GetString(3), reader.GetInt64(4), reader.GetString(5),
            reader.GetInt64(6) != 0));
        return rows;
    }
}
