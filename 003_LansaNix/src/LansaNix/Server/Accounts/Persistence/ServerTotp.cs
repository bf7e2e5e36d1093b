/*
 * Reads and writes each account's second-factor row in account_totp. The read plans return one
 * account's row, or the set of enabled accounts. TotpWritePlan chooses one SQL statement by kind
 * and returns true only when exactly one row changed. The statements expect Begin to store a
 * secret while the row is disabled, Enable to switch it on with a first step and recovery codes,
 * then Use and UseRecovery to consume steps and codes, and Disable to delete the row.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>An account's second-factor state.</summary>
internal sealed record TotpRow(byte[] Secret, bool Enabled, long LastStep, IReadOnlyList<string> Recovery);

/// <summary>
/// Parsing for the <c>account_totp</c> columns: the recovery codes are stored
/// as one comma-separated list.
/// </summary>
internal static class TotpColumns
{
    /// <summary>
    /// Empty entries are dropped, so "" gives an empty list and "a,,b" gives two codes.
    /// </summary>
    internal static IReadOnlyList<string> Recovery(string text) => text.Split(',', StringSplitOptions.RemoveEmptyEntries);
}

/// <summary>An account's second-factor row, or null when it has none.</summary>
internal sealed class TotpRead : DbReadPlan<TotpRow?>
{
    private readonly string account;
    public TotpRead(string account) => this.account = account;
    internal override int Bytes => 512;
    internal override string Label => "panel/totp";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using SqliteCommand command = DbSql.Command(db, tx, "SELECT secret,enabled,last_step,recovery FROM account_totp WHERE account=$account");
        command.Parameters.AddWithValue("$account", account);
        using SqliteDataReader rows = command.ExecuteReader();
        if (!rows.Read())
        {
            return null;
        }

        string recovery = rows.GetString(3);
        IReadOnlyList<string> codes = TotpColumns.Recovery(recovery);
        // Enabled is true for any nonzero value, and the secret is read as the stored byte array.
        return new TotpRow((byte[])rows.GetValue(0), rows.GetInt64(1) != 0, rows.GetInt64(2), codes);
    }
}

/// <summary>The accounts that have two-step sign-in turned on, for the player list.</summary>
internal sealed class TotpEnabledRead : DbReadPlan<HashSet<string>>
{
    internal override int Bytes => 4096;
    internal override string Label => "panel/totp-enabled";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using SqliteCommand command = DbSql.Command(db, tx, "SELECT account FROM account_totp WHERE enabled=1");
        using SqliteDataReader rows = command.ExecuteReader();
        // The ordinal comparer makes account lookups case-sensitive.
        HashSet<string> result = new(StringComparer.Ordinal);
        while (rows.Read())
        {
            result.Add(rows.GetString(0));
        }

        return result;
    }
}

/// <summary>Creates, enables, uses, and disables two-step sign-in; turning it off for an admin is audited.</summary>
internal sealed class TotpWritePlan : DbPlan<bool>
{
    private readonly TotpWriteKind kind;
    private readonly string account;
    private readonly long now;
    private readonly byte[]? secret;
    private readonly long step;
    private readonly string recovery;
    private readonly string? admin;

    public TotpWritePlan(TotpWriteKind kind, string account, long now, byte[]? secret = null, long step = 0, string recovery = "", string? admin = null)
    {
        this.kind = kind;
        this.account = account;
        this.now = now;
        this.secret = secret;
        this.step = step;
        this.recovery = recovery;
        this.admin = admin;
    }

    internal override int Bytes => 512 + System.Text.Encoding.UTF8.GetByteCount(account + recovery);
    /// <summary>
    /// The label is the lowercased kind, for example "panel/totp-userecovery".
    /// </summary>
    internal override string Label => "panel/totp-" + kind.ToString().ToLowerInvariant();
    /// <summary>
    /// Begin replaces the secret only while the row is disabled, so it cannot change an enabled
    /// row. Use succeeds only for a step above last_step, so a repeated step returns false.
    /// UseRecovery wraps the list in commas and removes the code: for "a,b,c" and "b", ",a,b,c,"
    /// becomes ",a,c," and then "a,c". Any other kind deletes the row.
    /// </summary>
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using SqliteCommand command = DbSql.Command(
            db,
            tx,
            kind switch
            {
                TotpWriteKind.Begin => "INSERT INTO account_totp(account,secret,enabled,last_step,recovery,created_utc) VALUES($account,$secret,0,0,'',$now) ON CONFLICT(account) DO UPDATE SET secret=$secret, created_utc=$now WHERE enabled=0",
                TotpWriteKind.Enable => "UPDATE account_totp SET enabled=1, last_step=$step, recovery=$recovery WHERE account=$account AND enabled=0",
                TotpWriteKind.Use => "UPDATE account_totp SET last_step=$step WHERE account=$account AND enabled=1 AND last_step<$step",
                TotpWriteKind.UseRecovery => "UPDATE account_totp SET recovery=TRIM(REPLACE(','||recovery||',',','||$recovery||',',','),',') WHERE account=$account AND enabled=1 AND $recovery<>'' AND instr(','||recovery||',',','||$recovery||',')>0",
                TotpWriteKind.ReplaceRecovery => "UPDATE account_totp SET recovery=$recovery WHERE account=$account AND enabled=1",
                _ => "DELETE FROM account_totp WHERE account=$account",
            });
        command.Parameters.AddWithValue("$account", account);
        // All five parameters are bound for every kind, and a statement ignores the ones it does
        // not name; a null secret becomes an empty byte array.
        command.Parameters.AddWithValue("$secret", secret ?? Array.Empty<byte>());
        command.Parameters.AddWithValue("$now", now);
        command.Parameters.AddWithValue("$step", step);
        command.Parameters.AddWithValue("$recovery", recovery);
        bool changed = command.ExecuteNonQuery() == 1;
        // Only a Disable that deleted a row and was given an admin is audited.
        if (changed && kind == TotpWriteKind.Disable && admin is not null)
        {
            AdminAudit.Insert(db, tx, now, admin, "2fa-reset", account, "two-factor authentication turned off");
        }

        return changed;
    }
}
