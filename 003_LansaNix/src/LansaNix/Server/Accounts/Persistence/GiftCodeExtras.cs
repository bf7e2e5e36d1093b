/*
 * Holds the admin panel's database plans for gift codes: listing them with redemption counts,
 * creating a batch, switching one off or on, and listing mail recipients. Each class supplies a
 * size figure in Bytes, a Label, and an Execute method that runs its SQL on the connection and
 * transaction it is given. The two write plans add an AdminAudit row in the same transaction as
 * their change, and only after that change succeeds.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>A gift code as the admin panel reads it, with its redemption count.</summary>
internal sealed record GiftCodeRow(string Code, string Items, long MaxUses, long PerAccount, long? StartsUtc, long? ExpiresUtc, bool Disabled, string? CreatedBy, long CreatedUtc, string? Note, long Uses);

/// <summary>
/// Lists codes newest first, breaking ties by code, and counts each code's rows in
/// gift_code_redemption with a correlated subquery, so a code with no redemptions reports 0 uses.
/// </summary>
internal sealed class GiftCodeListRead : DbReadPlan<List<GiftCodeRow>>
{
    private readonly int limit;
    public GiftCodeListRead(int limit) => this.limit = limit;
    /// <summary>
    /// Grows by 256 per allowed row; a limit of 50 gives 128 + 50 * 256 = 12928.
    /// </summary>
    internal override int Bytes => 128 + limit * 256;
    internal override string Label => "panel/gift-codes";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using SqliteCommand command = DbSql.Command(
            db, tx, "SELECT g.code, g.items, CAST(g.max_uses AS INTEGER), CAST(g.per_account AS INTEGER), CAST(g.starts_utc AS INTEGER), CAST(g.expires_utc AS INTEGER), CAST(g.disabled AS INTEGER), g.created_by, CAST(g.created_utc AS INTEGER), g.note, (SELECT COUNT(*) FROM gift_code_redemption r WHERE r.code=g.code) FROM gift_code g ORDER BY g.created_utc DESC, g.code LIMIT $limit");
        command.Parameters.AddWithValue("$limit", limit);
        using SqliteDataReader rows = command.ExecuteReader();
        List<GiftCodeRow> result = [];
        while (rows.Read())
        {
            // NULL columns fall back to defaults: items becomes "", max_uses 0, per_account 1, and
            // created_utc 0. Disabled is true only when the stored value is exactly 1. The COUNT
            // column is never NULL, so it is read directly.
            result.Add(new GiftCodeRow(rows.GetString(0), rows.IsDBNull(1) ? "" : rows.GetString(1), Number(rows, 2) ?? 0, Number(rows, 3) ?? 1, Number(rows, 4), Number(rows, 5), Number(rows, 6) == 1, rows.IsDBNull(7) ? null : rows.GetString(7), Number(rows, 8) ?? 0, rows.IsDBNull(9) ? null : rows.GetString(9), rows.GetInt64(10)));
        }

        return result;
    }

    /// <summary>
    /// CAST keeps NULL as NULL, so this maps such columns to null rather than letting GetInt64
    /// fail.
    /// </summary>
    private static long? Number(SqliteDataReader rows, int column) => rows.IsDBNull(column) ? null : rows.GetInt64(column);
}

/// <summary>Creates one gift code per code in the batch, refusing if any already exists, and audits the batch.</summary>
internal sealed class GiftCodeCreatePlan : DbPlan<string[]>
{
    private readonly IReadOnlyList<string> codes;
    private readonly string items;
    private readonly long maxUses;
    private readonly long perAccount;
    private readonly long? starts;
    private readonly long? expires;
    private readonly string? note;
    private readonly string admin;
    private readonly long now;

    public GiftCodeCreatePlan(IReadOnlyList<string> codes, string items, long maxUses, long perAccount, long? starts, long? expires, string? note, string admin, long now)
    {
        this.codes = codes;
        this.items = items;
        this.maxUses = maxUses;
        this.perAccount = perAccount;
        this.starts = starts;
        this.expires = expires;
        this.note = note;
        this.admin = admin;
        this.now = now;
    }

    /// <summary>
    /// The sum adds 64 per code plus its length. Concatenating a null note adds nothing, so two
    /// 8-character codes, items "x:1" and admin "root" give 512 + 144 + 7 = 663.
    /// </summary>
    internal override int Bytes => 512 + codes.Sum(c => c.Length + 64) + System.Text.Encoding.UTF8.GetByteCount(items + note + admin);
    internal override string Label => "panel/gift-code-create";
    /// <summary>
    /// Returns the codes that already exist, refusing the batch, or an empty array once every code
    /// is inserted and audited.
    /// </summary>
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // Precheck every code so a duplicate refuses the whole batch, never half of it.
        List<string> existing = [];
        foreach (string code in this.codes)
        {
            using SqliteCommand check = DbSql.Command(db, tx, "SELECT code FROM gift_code WHERE code=$code");
            check.Parameters.AddWithValue("$code", code);
            // ExecuteScalar returns null when no row matches, so only a found code passes this
            // test.
            if (check.ExecuteScalar() is string found)
            {
                existing.Add(found);
            }
        }

        if (existing.Count > 0)
        {
            return existing.ToArray();
        }

        foreach (string code in this.codes)
        {
            using SqliteCommand insert = DbSql.Command(db, tx, "INSERT INTO gift_code(code,items,max_uses,per_account,starts_utc,expires_utc,disabled,created_by,created_utc,note) VALUES($code,$items,$max,$per,$starts,$expires,0,$admin,$now,$note)");
            insert.Parameters.AddWithValue("$code", code);
            insert.Parameters.AddWithValue("$items", items);
            insert.Parameters.AddWithValue("$max", maxUses);
            insert.Parameters.AddWithValue("$per", perAccount);
            // A missing start or expiry is stored as NULL, which the list read returns as null.
            insert.Parameters.AddWithValue("$starts", starts ?? (object)DBNull.Value);
            insert.Parameters.AddWithValue("$expires", expires ?? (object)DBNull.Value);
            insert.Parameters.AddWithValue("$admin", admin);
            insert.Parameters.AddWithValue("$now", now);
            // An empty note is stored as NULL, the same as no note.
            insert.Parameters.AddWithValue("$note", string.IsNullOrEmpty(note) ? DBNull.Value : note);
            insert.ExecuteNonQuery();
        }

        // A single code is its own audit subject; a batch of 3 becomes "3 codes", formatted with
        // the invariant culture.
        string subject = codes.Count == 1 ? codes[0] : $"{codes.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)} codes";
        // For a batch, the detail appends the first 20 codes to the items text, so 25 codes list
        // 20 followed by ", ...".
        AdminAudit.Insert(db, tx, now, admin, "gift-code-create", subject, items + (codes.Count > 1 ? ": " + string.Join(", ", codes.Take(20)) + (codes.Count > 20 ? ", ..." : "") : ""));
        return Array.Empty<string>();
    }
}

/// <summary>Turns a code off or back on (soft delete), audited.</summary>
internal sealed class GiftCodeDisablePlan : DbPlan<bool>
{
    private readonly string code;
    private readonly bool disabled;
    private readonly string admin;
    private readonly long now;
    public GiftCodeDisablePlan(string code, bool disabled, string admin, long now)
    {
        this.code = code;
        this.disabled = disabled;
        this.admin = admin;
        this.now = now;
    }

    internal override int Bytes => 256 + System.Text.Encoding.UTF8.GetByteCount(code + admin);
    internal override string Label => "panel/gift-code-disable";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using SqliteCommand update = DbSql.Command(db, tx, "UPDATE gift_code SET disabled=$disabled WHERE code=$code");
        update.Parameters.AddWithValue("$disabled", disabled ? 1 : 0);
        update.Parameters.AddWithValue("$code", code);
        // Any count other than one, such as an unknown code, returns false and writes no audit
        // row. SQLite counts a matched row even when its value is unchanged, so repeating a
        // disable still returns true and audits again.
        if (update.ExecuteNonQuery() != 1)
        {
            return false;
        }

        AdminAudit.Insert(db, tx, now, admin, disabled ? "gift-code-disable" : "gift-code-enable", code, "");
        return true;
    }
}

/// <summary>
/// People who can receive account mail: every character that is not deleted and
/// is at or above a level, with its account.
/// </summary>
internal sealed class PanelRecipientsRead : DbReadPlan<List<(long Id, string Name, string Account)>>
{
    private readonly int minLevel;
    public PanelRecipientsRead(int minLevel) => this.minLevel = minLevel;
    internal override int Bytes => 4096;
    internal override string Label => "panel/recipients";
    /// <summary>
    /// Treats deleted_time = 0 as not deleted, keeps characters whose level is at least minLevel,
    /// and orders the result by id.
    /// </summary>
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using SqliteCommand command = DbSql.Command(db, tx, "SELECT id,name,account FROM role WHERE deleted_time=0 AND level >= $level ORDER BY id");
        command.Parameters.AddWithValue("$level", minLevel);
        using SqliteDataReader rows = command.ExecuteReader();
        List<(long Id, string Name, string Account)> result = [];
        while (rows.Read())
        {
            result.Add((rows.GetInt64(0), rows.GetString(1), rows.GetString(2)));
        }

        return result;
    }
}
