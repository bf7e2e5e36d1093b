using System.Text;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Creates the account-ban table when an ordinary account store opens.</summary>
internal sealed class AccountBanSchemaPlan : DbPlan
{
    internal override int Bytes => 256;
    internal override string Label => "account-ban/schema";

    internal override object? Execute(SqliteConnection db, SqliteTransaction tx)
    {
        SchemaSql.Execute(db, tx, """
            CREATE TABLE IF NOT EXISTS account_ban (
                account TEXT NOT NULL PRIMARY KEY,
                reason TEXT NOT NULL DEFAULT '',
                banned_utc INTEGER NOT NULL,
                until_utc INTEGER,
                banned_by TEXT);
            """);
        // The return value carries no meaning; IF NOT EXISTS makes repeated opens harmless.
        return 1;
    }
}

/// <summary>True while the account has an unexpired ban.</summary>
internal sealed class AccountBanRead(string account, long now, bool anyCase = false) : DbReadPlan
{
    internal override int Bytes => 128 + Encoding.UTF8.GetByteCount(account);
    internal override string Label => "account-ban/read";

    internal override object? Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using var cmd = DbSql.Command(db, tx,
            "SELECT EXISTS(SELECT 1 FROM account_ban WHERE account=$account " + (anyCase ? "COLLATE NOCASE " : "") + "AND (until_utc IS NULL OR until_utc > $now))");
        cmd.Parameters.AddWithValue("$account", account);
        cmd.Parameters.AddWithValue("$now", now);
        return (long)cmd.ExecuteScalar()! != 0;
    }
}

/// <summary>One live ban row, or null when the account is not banned at `now`.</summary>
internal sealed class AccountBanRowRead(string account, long now) : DbReadPlan<AccountBanRow?>
{
    internal override int Bytes => 256 + Encoding.UTF8.GetByteCount(account);
    internal override string Label => "account-ban/row";

    internal override object? Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using var cmd = DbSql.Command(db, tx,
            "SELECT reason,banned_utc,until_utc,banned_by FROM account_ban WHERE account=$account AND (until_utc IS NULL OR until_utc > $now)");
        cmd.Parameters.AddWithValue("$account", account);
        cmd.Parameters.AddWithValue("$now", now);
        using var r = cmd.ExecuteReader();
        return !r.Read() ? null : new AccountBanRow(
            account,
            r.GetString(0),
            r.GetInt64(1),
            r.IsDBNull(2) ? null : r.GetInt64(2),
            r.IsDBNull(3) ? null : r.GetString(3));
    }
}

/// <summary>A live ban as stored in the account-ban table.</summary>
public sealed record AccountBanRow(string Account, string Reason, long BannedUtc, long? UntilUtc, string? BannedBy);

/// <summary>
/// Upserts a ban (re-banning replaces reason/expiry/admin). The account must
/// exist so moderation traffic cannot mint ban rows for names that never
/// registered. The ban and its audit row are written in the same transaction.
/// </summary>
internal sealed class AccountBanWritePlan(string account, string reason, long now, long? until, string admin) : DbPlan<bool>
{
    internal override int Bytes => 512 + Encoding.UTF8.GetByteCount(account + reason + admin);
    internal override string Label => "account-ban/ban";

    internal override object? Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using (var exists = DbSql.Command(db, tx, "SELECT EXISTS(SELECT 1 FROM account WHERE name=$account)"))
        {
            exists.Parameters.AddWithValue("$account", account);
            // Returning false before any write leaves neither a ban row nor an audit row for an
            // unknown name.
            if ((long)exists.ExecuteScalar()! == 0) return false;
        }

        using var cmd = DbSql.Command(db, tx,
            "INSERT OR REPLACE INTO account_ban(account,reason,banned_utc,until_utc,banned_by) VALUES($account,$reason,$now,$until,$admin)");
        cmd.Parameters.AddWithValue("$account", account);
        cmd.Parameters.AddWithValue("$reason", reason);
        cmd.Parameters.AddWithValue("$now", now);
        cmd.Parameters.AddWithValue("$until", (object?)until ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$admin", admin);
        cmd.ExecuteNonQuery();
        // Expiry is rendered in invariant "u" format, e.g. 0 becomes "until 1970-01-01 00:00:00Z";
        // the audit text is "<expiry>: <reason>".
        var until_desc = until is { } u
            ? "until " + DateTimeOffset.FromUnixTimeSeconds(u).ToString("u", System.Globalization.CultureInfo.InvariantCulture)
            : "no end";
        AdminAudit.Insert(db, tx, now, admin, "ban", account, until_desc + ": " + reason);
        return true;
    }
}

/// <summary>
/// Clears an active ban (a ban that already lapsed is treated as absent) and
/// records the action. Nothing is recorded when no active ban was removed.
/// </summary>
internal sealed class AccountUnbanPlan(string account, string reason, long now, string admin) : DbPlan<bool>
{
    internal override int Bytes => 512 + Encoding.UTF8.GetByteCount(account + reason + admin);
    internal override string Label => "account-ban/unban";

    internal override object? Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using var cmd = DbSql.Command(db, tx,
            "DELETE FROM account_ban WHERE account=$account AND (until_utc IS NULL OR until_utc > $now)");
        cmd.Parameters.AddWithValue("$account", account);
        cmd.Parameters.AddWithValue("$now", now);
        // Zero deleted rows means nothing was lifted, so no audit row is written.
        if (cmd.ExecuteNonQuery() == 0) return false;
        AdminAudit.Insert(db, tx, now, admin, "unban", account, reason);
        return true;
    }
}
