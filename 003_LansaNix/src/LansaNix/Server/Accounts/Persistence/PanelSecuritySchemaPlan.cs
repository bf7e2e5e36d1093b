/*
 * Database plans for a staff panel on SQLite: one creates the tables for staff roles, login
 * history, TOTP data, feedback triage, notes and settings, and the rest read or write rows. Each
 * plan copies its constructor values into private fields, reports a Bytes size and a Label, and
 * does its work in Execute on the connection and optional transaction it is given. The role,
 * setting and news writes also add an audit row through AdminAudit.Insert, passing the same
 * connection and transaction along. The plans that use panel_role, account_login or panel_setting
 * rely on the schema plan having run first.
 */
using Microsoft.Data.Sqlite;
namespace LansaNix.Server.Accounts.Persistence;

internal sealed class PanelSecuritySchemaPlan(
    ) : DbPlan
{
    internal override int Bytes => 512;
    internal override string Label => "panel/security-schema";

    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        // Every statement uses IF NOT EXISTS, so running this plan again leaves existing tables,
        // indexes and rows as they are. The (account, id) index on account_login serves the
        // per-account lookups below, which filter by account and order by id.
        SchemaSql.Execute(db, tx, """
            CREATE TABLE IF NOT EXISTS panel_role (
                account TEXT PRIMARY KEY,
                role TEXT NOT NULL,
                granted_by TEXT NOT NULL,
                granted_utc INTEGER NOT NULL);
            CREATE TABLE IF NOT EXISTS account_login (
                id INTEGER PRIMARY KEY AUTOINCREMENT,
                account TEXT NOT NULL,
                utc INTEGER NOT NULL,
                source TEXT NOT NULL,
                address TEXT);
            CREATE INDEX IF NOT EXISTS account_login_account ON account_login(account, id);
            CREATE TABLE IF NOT EXISTS account_totp (
                account TEXT PRIMARY KEY,
                secret BLOB NOT NULL,
                enabled INTEGER NOT NULL DEFAULT 0,
                last_step INTEGER NOT NULL DEFAULT 0,
                recovery TEXT NOT NULL DEFAULT '',
                created_utc INTEGER NOT NULL);
            CREATE TABLE IF NOT EXISTS feedback_triage (
                report_id INTEGER PRIMARY KEY,
                status TEXT NOT NULL,
                assignee TEXT,
                updated_utc INTEGER NOT NULL,
                updated_by TEXT NOT NULL);
            CREATE TABLE IF NOT EXISTS feedback_note (
                id INTEGER PRIMARY KEY AUTOINCREMENT,
                report_id INTEGER NOT NULL,
                utc INTEGER NOT NULL,
                author TEXT NOT NULL,
                text TEXT NOT NULL);
            CREATE INDEX IF NOT EXISTS feedback_note_report ON feedback_note(report_id, id);
            CREATE TABLE IF NOT EXISTS panel_setting (key TEXT PRIMARY KEY, value TEXT NOT NULL);
            """);
        // The return value is always 1. Any SQL error ends the plan before this line is reached.
        return 1;
    }
}

/// <summary>
/// Fields follow panel_role's columns in the order the list query selects them.
/// </summary>
internal sealed record StaffRoleRow(
    string Account,
    string Role,
    string GrantedBy,
    long GrantedUtc);

internal sealed class PanelRolesListRead(
    ) : DbReadPlan
{
    internal override int Bytes => 4096;
    internal override string Label => "panel/staff";

    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        // There is no LIMIT, so every staff row is returned. Sorting by account keeps the listing
        // order stable.
        using var command = DbSql.Command(db, tx, """
            SELECT account,role,granted_by,granted_utc
            FROM panel_role ORDER BY account
            """);
        using var reader = command.ExecuteReader();
        List<StaffRoleRow> rows = [];
        while (reader.Read())
        {
            // The reader indexes match the SELECT column order, and all four columns are NOT NULL
            // in the schema.
            rows.Add(new StaffRoleRow(
                reader.GetString(0),
                reader.GetString(1),
                reader.GetString(2),
                reader.GetInt64(3)));
        }
        return rows;
    }
}

internal sealed class PanelRoleWritePlan(
    string account,
    string role,
    string admin,
    long now
    ) : DbPlan
{
    private string _account = account;
    private string _role = role;
    private string _admin = admin;
    private long _now = now;
    /// <summary>
    /// The size grows with the UTF-8 length of the account and admin names. For example, "alice"
    /// and "root" give 9 bytes, so the size is 265.
    /// </summary>
    internal override int Bytes =>
        256 + System.Text.Encoding.UTF8.GetByteCount(_account + _admin);
    internal override string Label => "panel/role-write";
    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        // The name match ignores case. ORDER BY name=$name DESC puts an exact-case match first,
        // and rowid breaks ties. For example, with "Bob" at rowid 3 and "bob" at rowid 5, the
        // input "bob" returns "bob", while "BOB" returns "Bob".
        using var find = DbSql.Command(db, tx, """
            SELECT name FROM account WHERE name=$name COLLATE NOCASE
            ORDER BY name=$name DESC, rowid LIMIT 1
            """);
        find.Parameters.AddWithValue("$name", _account);
        var canonical = find.ExecuteScalar() as string;
        // When the account does not exist, nothing is written and no audit row is added. The
        // caller gets null.
        if (canonical is null)
        {
            return null!;
        }
        // An empty role means revoke, so the account's row is deleted. Any other role is an upsert
        // that replaces the role, the grantor and the grant time.
        var command = DbSql.Command(db, tx, _role.Length == 0
            ? "DELETE FROM panel_role WHERE account=$account"
            : """
              INSERT INTO panel_role(account,role,granted_by,granted_utc)
              VALUES($account,$role,$admin,$now)
              ON CONFLICT(account) DO UPDATE SET role=$role,
                  granted_by=$admin, granted_utc=$now
              """);
        // The command is built outside a using statement, so the finally block is what disposes it
        // on success and on failure.
        try
        {
            command.Parameters.AddWithValue("$account", canonical);
            command.Parameters.AddWithValue("$role", _role);
            command.Parameters.AddWithValue("$admin", _admin);
            command.Parameters.AddWithValue("$now", _now);
            command.ExecuteNonQuery();
            // The audit target is the stored spelling of the name, not the spelling the caller
            // typed.
            AdminAudit.Insert(db, tx, _now, _admin, "role", canonical, _role.Length == 0
                ? "no staff role"
                : "role " + _role);
            // Returning the stored spelling lets the caller show the name exactly as it exists in
            // the account table.
            return canonical;
        }
        finally
        {
            command.Dispose();
        }
    }
}

internal sealed record AccountLoginRow(
    long Utc,
    string Source,
    string? Address);

internal sealed class AccountLoginWritePlan(
    string account,
    long now,
    string? source,
    string? address
    ) : DbPlan<bool>
{
    /// <summary>
    /// This is the number of login rows kept for each account after every insert.
    /// </summary>
    internal const int Keep = 100;
    private string _account = account;
    private long _now = now;
    private string? _source = source;
    private string? _address = address;
    internal override int Bytes =>
        256 + System.Text.Encoding.UTF8.GetByteCount(_account);
    internal override string Label => "panel/login-record";
    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        using (var insert = DbSql.Command(db, tx, """
            INSERT INTO account_login(account,utc,source,address)
            VALUES($account,$now,$source,$address)
            """))
        {
            insert.Parameters.AddWithValue("$account", _account);
            insert.Parameters.AddWithValue("$now", _now);
            insert.Parameters.AddWithValue("$source", _source);
            // A null address is stored as SQL NULL.
            insert.Parameters.AddWithValue("$address", _address ?? (object)DBNull.Value);
            insert.ExecuteNonQuery();
        }
        // Pruning runs after the insert, so the new row counts toward the limit. It keeps the 100
        // highest ids, and AUTOINCREMENT makes these the newest logins. For example, the 101st
        // login causes that account's lowest-id row to be deleted.
        using var prune = DbSql.Command(db, tx, """
            DELETE FROM account_login WHERE account=$account
              AND id NOT IN (SELECT id FROM account_login WHERE account=$account
                ORDER BY id DESC LIMIT $keep)
            """);
        prune.Parameters.AddWithValue("$account", _account);
        prune.Parameters.AddWithValue("$keep", Keep);
        prune.ExecuteNonQuery();
        return true;
    }
}

internal sealed class AccountLoginsRead(
    string account,
    int limit
    ) : DbReadPlan<List<AccountLoginRow>>
{
    private string _account = account;
    private int _limit = limit;
    /// <summary>
    /// The size scales with the requested row count. For example, a limit of 20 gives 128 + 20 × 96
    /// = 2048.
    /// </summary>
    internal override int Bytes =>
        128 + (_limit * 96);
    internal override string Label => "panel/logins";
    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        // Rows come back newest first by id, capped at the limit.
        using var command = DbSql.Command(db, tx, """
            SELECT utc,source,address FROM account_login
            WHERE account=$account ORDER BY id DESC LIMIT $limit
            """);
        command.Parameters.AddWithValue("$account", _account);
        command.Parameters.AddWithValue("$limit", _limit);
        using var reader = command.ExecuteReader();
        List<AccountLoginRow> rows = [];
        while (reader.Read())
        {
            rows.Add(new AccountLoginRow(
                reader.GetInt64(0),
                reader.GetString(1),
                reader.IsDBNull(2) ? null : reader.GetString(2)));
        }
        return rows;
    }
}

internal sealed class PanelSettingRead(
    string key
    ) : DbReadPlan<string?>
{
    private string _key = key;
    internal override int Bytes => 256;
    internal override string Label => "panel/setting";
    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        using var command = DbSql.Command(db, tx, "SELECT value FROM panel_setting WHERE key=$key");
        command.Parameters.AddWithValue("$key", _key);
        // ExecuteScalar returns null when no row has the key, so a missing setting comes back as
        // null. The ! only quiets the nullable warning.
        return (command.ExecuteScalar() as string)!;
    }
}

internal sealed class PanelSettingWritePlan(
    string key,
    string value,
    string admin,
    string action,
    string detail,
    long now
    ) : DbPlan<bool>
{
    private string _key = key;
    private string _value = value;
    private string _admin = admin;
    private string _action = action;
    private string _detail = detail;
    private long _now = now;
    internal override int Bytes =>
        256 + System.Text.Encoding.UTF8.GetByteCount(_value + _detail);
    internal override string Label => "panel/setting-write";
    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        // This upsert creates the key or overwrites its value. No history of earlier values is
        // kept except what the audit detail records.
        using var command = DbSql.Command(db, tx, """
            INSERT INTO panel_setting(key,value) VALUES($key,$value)
            ON CONFLICT(key) DO UPDATE SET value=$value
            """);
        command.Parameters.AddWithValue("$key", _key);
        command.Parameters.AddWithValue("$value", _value);
        command.ExecuteNonQuery();
        // The audit target is always "server". The action and detail come from the caller.
        AdminAudit.Insert(db, tx, _now, _admin, _action, "server", _detail);
        return true;
    }
}

/// <summary>
/// Writes one audit row on its own, for actions that have no data change in these plans.
/// </summary>
internal sealed class AdminAuditWritePlan(
    long now,
    string admin,
    string action,
    string target,
    string detail
    ) : DbPlan<bool>
{
    private long _now = now;
    private string _admin = admin;
    private string _action = action;
    private string _target = target;
    private string _detail = detail;
    internal override int Bytes =>
        256 + System.Text.Encoding.UTF8.GetByteCount(_admin + _action + _target + _detail);
    internal override string Label => "panel/audit-write";
    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        AdminAudit.Insert(db, tx, _now, _admin, _action, _target, _detail);
        return true;
    }
}

internal sealed class PanelNewsSavePlan(
    long id,
    string title,
    string body,
    string tag,
    long published,
    bool pinned,
    string admin,
    long now
    ) : DbPlan<long>
{
    private long _id = id;
    private string _title = title;
    private string _body = body;
    private string _tag = tag;
    private long _published = published;
    private bool _pinned = pinned;
    private string _admin = admin;
    private long _now = now;
    internal override int Bytes =>
        512 + System.Text.Encoding.UTF8.GetByteCount(_title + _body + _admin);
    internal override string Label => "panel/news-save";
    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        // An id of 0 means insert a new item, and any other id updates that item. The author is
        // set only on insert, so an update keeps the original author.
        using var command = DbSql.Command(db, tx, _id == 0
            ? "INSERT INTO panel_news(title,body,tag,published_utc,author,pinned) VALUES($title,$body,$tag,$published,$admin,$pinned)"
            : "UPDATE panel_news SET title=$title, body=$body, tag=$tag, published_utc=$published, pinned=$pinned WHERE id=$id");
        command.Parameters.AddWithValue("$id", _id);
        command.Parameters.AddWithValue("$title", _title);
        command.Parameters.AddWithValue("$body", _body);
        command.Parameters.AddWithValue("$tag", _tag);
        command.Parameters.AddWithValue("$published", _published);
        command.Parameters.AddWithValue("$admin", _admin);
        command.Parameters.AddWithValue("$pinned", _pinned ? 1 : 0);
        // When an update matches no row, the plan returns 0 and writes no audit row. A returned 0
        // therefore means nothing was saved.
        if (command.ExecuteNonQuery() != 1)
        {
            return 0L;
        }
        var result = _id;
        if (_id == 0L)
        {
            // last_insert_rowid is read on the same connection right after the insert, so it gives
            // the new item's id.
            using var identity = DbSql.Command(db, tx, "SELECT last_insert_rowid()");
            result = (long)identity.ExecuteScalar()!;
        }
        // The target is "news:" plus the id in invariant culture, for example "news:42". The
        // detail is the title.
        AdminAudit.Insert(db, tx, _now, _admin, "news-save", "news:" +
            result.ToString(System.Globalization.CultureInfo.InvariantCulture), _title);
        return result;
    }
}

internal sealed class PanelNewsDeletePlan(
    long id,
    string admin,
    long now
    ) : DbPlan<bool>
{
    private long _id = id;
    private string _admin = admin;
    private long _now = now;
    internal override int Bytes =>
        256 + System.Text.Encoding.UTF8.GetByteCount(_admin);
    internal override string Label => "panel/news-delete";
    internal override object Execute(
        SqliteConnection db,
        SqliteTransaction? tx)
    {
        // The title is read before the delete so the audit row can record it. A missing id returns
        // false without a delete or an audit row.
        using var find = DbSql.Command(db, tx, "SELECT title FROM panel_news WHERE id=$id");
        find.Parameters.AddWithValue("$id", _id);
        var title = find.ExecuteScalar() as string;
        if (title is null)
        {
            return false;
        }
        using var command = DbSql.Command(db, tx, "DELETE FROM panel_news WHERE id=$id");
        command.Parameters.AddWithValue("$id", _id);
        command.ExecuteNonQuery();
        AdminAudit.Insert(db, tx, _now, _admin, "news-delete", "news:" +
            _id.ToString(System.Globalization.CultureInfo.InvariantCulture), title);
        // True means a row existed and was deleted.
        return true;
    }
}
