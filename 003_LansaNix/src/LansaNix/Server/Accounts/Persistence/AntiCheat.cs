/*
 * Stores hourly anti-cheat tallies in SQLite and reads them back. A flush plan upserts per-hour
 * refusal counts and experience gains inside the caller's transaction, adding them to any existing
 * row for the same key. It then prunes both tables below a retention hour. A read plan sums
 * refusals per account, role and kind from a starting hour. It attaches the role's name and the
 * detail of the latest refusal in that window.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed record AntiCheatRefusalCount(string Account, long RoleId, string Kind, long Hour, long Count,
    long LastUtc, string LastDetail);
internal sealed record AntiCheatExpCount(long RoleId, long Hour, string Account, long BaseExp, long JobExp);

internal sealed class AntiCheatFlushPlan(IReadOnlyList<AntiCheatRefusalCount> refusals,
    IReadOnlyList<AntiCheatExpCount> exp, long keepFromHour) : DbPlan<int>
{
    /// <summary>
    /// Size estimate grows with the batch: for example, 2 refusals and 3 exp rows give 256 + 2*192
    /// + 3*64 = 832.
    /// </summary>
    internal override int Bytes => 256 + refusals.Count * 192 + exp.Count * 64;
    internal override string Label => "anticheat/flush";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // On a key clash the count adds up and last_utc keeps the larger value. last_detail is
        // always overwritten with the incoming text, even when the incoming last_utc is older.
        using (var command = DbSql.Command(db, tx,
                   @"INSERT INTO anticheat_refusal(account,role_id,kind,hour,count,last_utc,last_detail) VALUES($account,$role,$kind,$hour,$count,$last,$detail)
ON CONFLICT(account,role_id,kind,hour) DO UPDATE SET count=count+excluded.count, last_utc=MAX(last_utc,excluded.last_utc), last_detail=excluded.last_detail"))
            foreach (var row in refusals)
            {
                // The one command is reused for every row, so the previous row's parameters are
                // removed before binding the next.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("$account", row.Account);
                command.Parameters.AddWithValue("$role", row.RoleId);
                command.Parameters.AddWithValue("$kind", row.Kind);
                command.Parameters.AddWithValue("$hour", row.Hour);
                command.Parameters.AddWithValue("$count", row.Count);
                command.Parameters.AddWithValue("$last", row.LastUtc);
                command.Parameters.AddWithValue("$detail", row.LastDetail);
                command.ExecuteNonQuery();
            }
        using (var command = DbSql.Command(db, tx,
                   @"INSERT INTO anticheat_exp(role_id,hour,account,base_exp,job_exp) VALUES($role,$hour,$account,$base,$job)
ON CONFLICT(role_id,hour) DO UPDATE SET base_exp=base_exp+excluded.base_exp, job_exp=job_exp+excluded.job_exp"))
            foreach (var row in exp)
            {
                command.Parameters.Clear();
                command.Parameters.AddWithValue("$role", row.RoleId);
                command.Parameters.AddWithValue("$hour", row.Hour);
                command.Parameters.AddWithValue("$account", row.Account);
                command.Parameters.AddWithValue("$base", row.BaseExp);
                command.Parameters.AddWithValue("$job", row.JobExp);
                command.ExecuteNonQuery();
            }
        // Pruning runs after both upserts, so any row just written with an hour below keepFromHour
        // is deleted in the same transaction. Only the hour is a parameter. The table names come
        // from this fixed array.
        foreach (var table in new[] { "anticheat_refusal", "anticheat_exp" })
            using (var command = DbSql.Command(db, tx, $"DELETE FROM {table} WHERE hour < $keep"))
            {
                command.Parameters.AddWithValue("$keep", keepFromHour);
                command.ExecuteNonQuery();
            }
        // Reports how many input rows were sent, not how many database rows changed or remain
        // after pruning.
        return refusals.Count + exp.Count;
    }
}

internal sealed record AntiCheatRefusalRow(string Account, long RoleId, string RoleName, string Kind, long Count,
    long LastUtc, string LastDetail);

/// <summary>
/// A null account reads every account. Otherwise the account is matched without regard to case.
/// </summary>
internal sealed class AntiCheatRefusalsRead(long fromHour, string account = null) : DbReadPlan
{
    internal override int Bytes => 4096;
    internal override string Label => "anticheat/refusals";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // The subquery takes last_detail from the in-window row with the highest last_utc.
        // COALESCE yields an empty role name when no role row matches.
        using var command = DbSql.Command(db, tx,
            @"SELECT a.account,a.role_id,COALESCE(r.name,''),a.kind,SUM(a.count),MAX(a.last_utc),
(SELECT b.last_detail FROM anticheat_refusal b WHERE b.account=a.account AND b.role_id=a.role_id AND b.kind=a.kind AND b.hour>=$from ORDER BY b.last_utc DESC LIMIT 1)
FROM anticheat_refusal a LEFT JOIN role r ON r.id=a.role_id WHERE a.hour>=$from" +
            (account == null ? "" : " AND a.account=$account COLLATE NOCASE") +
            " GROUP BY a.account,a.role_id,a.kind ORDER BY a.account,a.role_id,a.kind");
        command.Parameters.AddWithValue("$from", fromHour);
        if (account != null)
            command.Parameters.AddWithValue("$account", account);
        using var reader = command.ExecuteReader();
        var rows = new List<AntiCheatRefusalRow>();
        while (reader.Read())
            rows.Add(new AntiCheatRefusalRow(reader.GetString(0), reader.GetInt64(1), reader.GetString(2), reader.GetString(3),
                reader.GetInt64(4), reader.GetInt64(5), reader.IsDBNull(6) ? "" : reader.GetString(6)));
        return rows;
    }
}

internal sealed record AntiCheatGainRow(long RoleId, string RoleName, string Account, long Zeny, long Items,
    long BaseExp);
