/*
 * Read-only SQLite queries for an admin panel: account search and lookup, character listings,
 * staff character ids, character names, totals and raw character columns. Each class is a
 * DbReadPlan that reports a Bytes estimate and a Label, and does its work in Execute on a
 * connection and optional transaction supplied by the caller. Values are bound as named
 * parameters; only fixed SQL, generated placeholders and validated column names become part of the
 * command text. PanelAccountSearch maps its rows with PanelAccountRead.Rows, so its select must
 * return the same five columns in the same order. A live character has role.deleted_time=0, and a
 * ban counts when until_utc is null or later than the caller's now.
 */
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>One account-browser row, reconstructed from ordered scalar columns.</summary>
internal sealed record PanelAccountRow(
    string Name, string CreatedUtc, int Characters, long? LastLogin, bool Banned);

/// <summary>Paged account directory search by name substring, plus the total match count,
/// inside one read-only SQLite plan.</summary>
internal sealed class PanelAccountSearch(string query, int offset, int limit, long now)
    : DbReadPlan<(int, List<PanelAccountRow>)>
{
    /// <summary>
    /// The estimate is 128 plus the UTF-8 length of the query plus 256 per requested row; for
    /// example, query "ab" with limit 20 gives 128+2+5120=5250.
    /// </summary>
    internal override int Bytes =>
        128 + System.Text.Encoding.UTF8.GetByteCount(query) + limit * 256;

    internal override string Label => "panel/account-search";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // Backslash is escaped first so the escapes added for % and _ are not doubled again;
        // "a_b%" becomes "%a\_b\%%", which matches those characters literally anywhere in a name.
        // An empty query becomes "%%" and matches every account.
        var pattern = "%" + query.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%";
        int total;
        using (var count = DbSql.Command(db, tx,
                   @"SELECT COUNT(*) FROM account WHERE name LIKE $pattern ESCAPE '\'"))
        {
            count.Parameters.AddWithValue("$pattern", pattern);
            // SQLite returns COUNT(*) as a boxed long, so it is unboxed as long before narrowing
            // to int. The count ignores offset and limit and gives the total number of matches for
            // paging.
            total = (int)(long)count.ExecuteScalar()!;
        }
        // The columns are name, created_utc, the live character count, the latest login among live
        // characters (NULL when there are none) and the active-ban flag. Sorting without regard to
        // case, with rowid as the tiebreak, gives names that differ only in case a fixed order
        // across pages.
        using var select = DbSql.Command(db, tx, @"SELECT a.name, a.created_utc,
(SELECT COUNT(*) FROM role r WHERE r.account=a.name AND r.deleted_time=0),
(SELECT MAX(r.last_login_time) FROM role r WHERE r.account=a.name AND r.deleted_time=0),
EXISTS(SELECT 1 FROM account_ban b WHERE b.account=a.name
    AND (b.until_utc IS NULL OR b.until_utc > $now))
FROM account a WHERE a.name LIKE $pattern ESCAPE '\'
ORDER BY a.name COLLATE NOCASE, a.rowid LIMIT $limit OFFSET $offset");
        select.Parameters.AddWithValue("$pattern", pattern);
        select.Parameters.AddWithValue("$now", now);
        select.Parameters.AddWithValue("$limit", limit);
        select.Parameters.AddWithValue("$offset", offset);
        return (total, PanelAccountRead.Rows(select));
    }
}

/// <summary>Direct account lookup by name, case-insensitive; an exact-case match is preferred,
/// otherwise the lowest rowid wins.</summary>
internal sealed class PanelAccountRead(string name, long now) : DbReadPlan<PanelAccountRow?>
{
    /// <summary>
    /// This list is shared text that references $now, so any command built from it must bind $now.
    /// </summary>
    internal const string Columns =
        "a.name, a.created_utc, "
        + "(SELECT COUNT(*) FROM role r WHERE r.account=a.name AND r.deleted_time=0), "
        + "(SELECT MAX(r.last_login_time) FROM role r WHERE r.account=a.name AND r.deleted_time=0), "
        + "EXISTS(SELECT 1 FROM account_ban b WHERE b.account=a.name "
        + "AND (b.until_utc IS NULL OR b.until_utc > $now))";

    internal override int Bytes => 256 + System.Text.Encoding.UTF8.GetByteCount(name);

    internal override string Label => "panel/account";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // COLLATE NOCASE in the WHERE clause matches any casing. The ORDER BY places rows where
        // a.name=$name holds under the column's own collation first, then the lowest rowid, and
        // LIMIT 1 keeps only that row.
        using var select = DbSql.Command(db, tx,
            $"SELECT {Columns} FROM account a WHERE a.name=$name COLLATE NOCASE "
            + "ORDER BY a.name=$name DESC, a.rowid LIMIT 1");
        select.Parameters.AddWithValue("$name", name);
        select.Parameters.AddWithValue("$now", now);
        return Rows(select).FirstOrDefault();
    }

    /// <summary>
    /// Columns are read by position. LastLogin is null when MAX finds no live character. EXISTS
    /// returns 0 or 1, which is read as a long and turned into Banned.
    /// </summary>
    internal static List<PanelAccountRow> Rows(SqliteCommand select)
    {
        using var reader = select.ExecuteReader();
        var rows = new List<PanelAccountRow>();
        while (reader.Read())
            rows.Add(new(reader.GetString(0), reader.GetString(1), reader.GetInt32(2),
                reader.IsDBNull(3) ? null : reader.GetInt64(3), reader.GetInt64(4) != 0));
        return rows;
    }
}

/// <summary>One role-board row, reconstructed from SQLite's ordered scalar columns.</summary>
internal sealed record PanelRoleRow(
    long Id, string Account, string Name, int Career, int Level, int JobLevel,
    long Exp, long SceneEntry, long CreateTime, long LastLoginTime, string Guild);

/// <summary>One account's live characters — or the whole board, ordered by level — with guild
/// as a <c>LEFT JOIN</c> (a character in no guild keeps the row, named "").</summary>
internal sealed class PanelRolesRead(string? account, int limit) : DbReadPlan<List<PanelRoleRow>>
{
    internal override int Bytes => 256 + limit * 256;

    /// <summary>
    /// A null account switches to whole-board mode. This changes the label and also the SQL below.
    /// </summary>
    internal override string Label => account == null ? "panel/level-board" : "panel/roles";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // The LEFT JOINs keep characters that have no guild_member or guild row, and COALESCE
        // turns the missing guild name into "". The board sorts by level, then exp, and the
        // per-account list puts the most recent login first. In both, r.id breaks ties so the
        // order is fixed.
        var sql = "SELECT r.id,r.account,r.name,r.career,r.level,r.job_level,"
            + "r.exp,r.scene_entry,r.create_time,r.last_login_time,"
            + "COALESCE(g.name,'') FROM role r "
            + "LEFT JOIN guild_member m ON m.role_id=r.id LEFT JOIN guild g ON g.id=m.guild_id "
            + "WHERE r.deleted_time=0 " + (account == null
                ? "ORDER BY r.level DESC, r.exp DESC, r.id LIMIT $limit"
                : "AND r.account=$account ORDER BY r.last_login_time DESC, r.id LIMIT $limit");
        using var select = DbSql.Command(db, tx, sql);
        select.Parameters.AddWithValue("$limit", limit);
        // $account is bound only in the per-account mode, which is the only mode whose SQL
        // references it.
        if (account != null) select.Parameters.AddWithValue("$account", account);
        using var reader = select.ExecuteReader();
        var rows = new List<PanelRoleRow>();
        while (reader.Read())
            rows.Add(new(
                reader.GetInt64(0), reader.GetString(1), reader.GetString(2),
                reader.GetInt32(3), reader.GetInt32(4), reader.GetInt32(5),
                reader.GetInt64(6), reader.GetInt64(7), reader.GetInt64(8), reader.GetInt64(9),
                reader.GetString(10)));
        return rows;
    }
}

/// <summary>Ids of the live characters owned by any of <paramref name="accounts"/>, answered in
/// one query. An empty set means none of the accounts owns a character.</summary>
internal sealed class PanelStaffCharactersRead(string[] accounts) : DbReadPlan<HashSet<long>>
{
    internal override int Bytes => 256 + accounts.Length * 64;

    internal override string Label => "panel/staff-characters";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // json_each expands the bound JSON array into rows, so any number of accounts passes as a
        // single parameter. An empty array matches nothing and yields an empty set.
        using var select = DbSql.Command(db, tx,
            "SELECT id FROM role WHERE deleted_time=0 AND account IN (SELECT value FROM json_each($accounts))");
        // The accounts are serialized as a JSON string array, for example ["a","b"].
        select.Parameters.AddWithValue("$accounts", JsonSerializer.Serialize(accounts));
        using var reader = select.ExecuteReader();
        var ids = new HashSet<long>();
        while (reader.Read()) ids.Add(reader.GetInt64(0));
        return ids;
    }
}

/// <summary>Name, class and level of live characters by id. Missing ids (deleted/unknown) are
/// just absent from the result.</summary>
internal sealed class PanelRoleNamesRead(IReadOnlyList<long> ids) : DbReadPlan<Dictionary<long, (string Name, int Career, int Level)>>
{
    internal override int Bytes => 128 + ids.Count * 64;

    internal override string Label => "panel/role-names";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        var names = new Dictionary<long, (string, int, int)>();
        // With no ids the method returns an empty map without running a query.
        if (ids.Count == 0) return names;
        // Placeholders are generated constants — ids bind as parameters.
        var placeholders = string.Join(',', ids.Select((_, i) =>
            "$p" + i.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        using var select = DbSql.Command(db, tx,
            $"SELECT id,name,career,level FROM role WHERE deleted_time=0 AND id IN ({placeholders})");
        // Parameter names are built the same way as the placeholders, so ids [7,9] give "$p0,$p1"
        // bound to 7 and 9.
        for (var i = 0; i < ids.Count; i++)
            select.Parameters.AddWithValue(
                "$p" + i.ToString(System.Globalization.CultureInfo.InvariantCulture), ids[i]);
        using var reader = select.ExecuteReader();
        // Results are keyed by id, so a duplicated input id yields one entry. Ids with no live row
        // simply do not appear.
        while (reader.Read())
            names[reader.GetInt64(0)] = (
                reader.GetString(1), reader.GetInt32(2), reader.GetInt32(3));
        return names;
    }
}

/// <summary>Aggregate totals — all accounts, live characters.</summary>
internal sealed class PanelCountsRead : DbReadPlan
{
    internal override int Bytes => 128;

    internal override string Label => "panel/counts";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var select = DbSql.Command(db, tx,
            "SELECT (SELECT COUNT(*) FROM account), (SELECT COUNT(*) FROM role WHERE deleted_time=0)");
        using var reader = select.ExecuteReader();
        // A SELECT made only of scalar subqueries always returns exactly one row, so the result of
        // Read is not checked.
        reader.Read();
        // The result is a boxed (accounts, live characters) tuple, with each COUNT read as an int.
        return (reader.GetInt32(0), reader.GetInt32(1));
    }
}

/// <summary>Selected columns of one live character, each column name validated before use.
/// Missing or deleted reads as an empty dictionary.</summary>
internal sealed class PanelRoleBlobsRead(long role, IReadOnlyList<string> columns) : DbReadPlan<Dictionary<string, byte[]?>>
{
    internal override int Bytes => 128 + columns.Count * 32;

    internal override string Label => "panel/role-blobs";

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // Every name is validated before any SQL is built, because column names are spliced into
        // the SELECT text and cannot be bound as parameters.
        foreach (var column in columns) RoleColumns.Validate(column);
        var blobs = new Dictionary<string, byte[]?>(StringComparer.Ordinal);
        using var select = DbSql.Command(db, tx,
            $"SELECT {string.Join(',', columns)} FROM role WHERE id=$id AND deleted_time=0");
        select.Parameters.AddWithValue("$id", role);
        using var reader = select.ExecuteReader();
        // When no row comes back, the character is missing or deleted and the dictionary stays
        // empty.
        if (!reader.Read()) return blobs;
        for (var i = 0; i < columns.Count; i++)
            blobs[columns[i]] = reader.IsDBNull(i) ? null : (byte[])reader.GetValue(i);
        return blobs;
    }
}
