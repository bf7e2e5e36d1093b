/*
 * Reads one filtered page of economy ledger entries for the admin panel, together with totals over
 * every matching entry. Execute first confirms that both ledger tables exist. It then builds a
 * single WHERE clause from the filter and runs it twice: once for the count and the credit and
 * debit sums, and once for the page ordered newest first. Bind attaches the same parameters to
 * both commands, so the clause text and the bound values must stay in step. The sums are rounded
 * and saturated into long values through Clamp.
 */
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;
using CareerPlan = LansaNix.Server.Accounts.Persistence.DbReadPlan;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// The result tuple holds the matching count, the credit total, the debit total (zero or negative)
/// and the page rows.
/// </summary>
internal sealed class PanelEconomyRead(PanelEconomyFilter filter, int offset, int limit) : DbReadPlan<(int, long, long, List<PanelEconomyRow>)>
{
    /// <summary>
    /// The size estimate grows with the page size, at 384 bytes per requested row.
    /// </summary>
    internal override int Bytes => 512 + Encoding.UTF8.GetByteCount(filter.Account + filter.Character)
        + filter.Assets.Count * 16 + limit * 384;
    internal override string Label => "panel/economy";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // If either economy_entry or operation_receipt is missing, an empty page with zero totals
        // is returned.
        using (var cmd0 = DbSql.Command(db, tx,
                   "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name IN ('economy_entry','operation_receipt')"))
            if ((long)cmd0.ExecuteScalar()! < 2)
                return (0, 0L, 0L, new List<PanelEconomyRow>());
        // Starting from "WHERE 1=1" lets every optional filter append its own " AND ..." the same
        // way.
        var where = new StringBuilder("WHERE 1=1");
        // An account matches either the acting account on the receipt or the account of the owning
        // role, ignoring case.
        if (filter.Account.Length > 0) where.Append(" AND (o.actor_account=$account COLLATE NOCASE OR r.account=$account COLLATE NOCASE)");
        if (filter.Character.Length > 0) where.Append(" AND r.name=$character COLLATE NOCASE");
        // One placeholder is made per asset; for example, three assets give "IN ($a0,$a1,$a2)",
        // matching the names Bind adds.
        if (filter.Assets.Count > 0) where.Append(" AND e.asset_id IN (")
                .Append(string.Join(',', filter.Assets.Select((_, i) => "$a" + i.ToString(CultureInfo.InvariantCulture)))).Append(')');
        if (filter.FromMs is not null) where.Append(" AND e.recorded_utc_ms >= $from");
        // Together with $from, this forms the half-open range from <= recorded_utc_ms < to.
        if (filter.ToMs is not null) where.Append(" AND e.recorded_utc_ms < $to");
        long count, creditSum, debitSum;
        using (var cmd = Bind(DbSql.Command(db, tx,
                   "SELECT COUNT(*), TOTAL(CASE WHEN e.delta>0 THEN e.delta END), TOTAL(CASE WHEN e.delta<0 THEN e.delta END) "
                   + "FROM economy_entry e JOIN operation_receipt o ON o.operation_id=e.operation_id "
                   + "LEFT JOIN role r ON e.owner_kind=1 AND r.id=CAST(e.owner_id AS INTEGER) "
                   + "LEFT JOIN role c ON e.counterparty_owner_kind=1 AND c.id=CAST(e.counterparty_owner_id AS INTEGER) "
                   + where)))
        using (var reader = cmd.ExecuteReader())
        {
            // An aggregate query without GROUP BY always returns exactly one row, so a single Read
            // suffices.
            reader.Read();
            count = reader.GetInt64(0);
            // Aggregate on a double view and saturate only the display total on outliers; row values stay exact.
            creditSum = Clamp(reader.GetDouble(1));
            debitSum = Clamp(reader.GetDouble(2));
        }
        using var cmd2 = Bind(DbSql.Command(db, tx,
            "SELECT e.entry_id,e.recorded_utc_ms,o.actor_account,e.owner_kind,e.owner_id,COALESCE(r.name,''),"
            + "o.command_kind,e.reason_code,e.leg_kind,e.asset_kind,e.asset_id,e.delta,e.compartment_kind,"
            + "e.counterparty_owner_kind,e.counterparty_owner_id,COALESCE(c.name,''),e.operation_id "
            + "FROM economy_entry e JOIN operation_receipt o ON o.operation_id=e.operation_id "
            + "LEFT JOIN role r ON e.owner_kind=1 AND r.id=CAST(e.owner_id AS INTEGER) "
            + "LEFT JOIN role c ON e.counterparty_owner_kind=1 AND c.id=CAST(e.counterparty_owner_id AS INTEGER) "
            + where + " ORDER BY e.entry_id DESC LIMIT $limit OFFSET $offset"));
        // The limit and offset are bound only on the page command, because the aggregate query has
        // no paging.
        cmd2.Parameters.AddWithValue("$limit", limit);
        cmd2.Parameters.AddWithValue("$offset", offset);
        using var r2 = cmd2.ExecuteReader();
        var rows = new List<PanelEconomyRow>();
        while (r2.Read())
            rows.Add(new PanelEconomyRow(r2.GetInt64(0), r2.GetInt64(1), r2.GetString(2), r2.GetInt32(3), r2.GetString(4),
                r2.GetString(5), r2.GetString(6), r2.GetInt32(7), r2.GetInt32(8), r2.GetInt32(9), r2.GetInt64(10),
                r2.GetInt64(11), r2.GetInt32(12), r2.IsDBNull(13) ? null : r2.GetInt32(13),
                r2.IsDBNull(14) ? null : r2.GetString(14), r2.GetString(15), r2.GetString(16)));
        // A count above int.MaxValue is capped to fit the int in the result.
        return ((int)Math.Min(count, int.MaxValue), creditSum, debitSum, rows);
    }
    /// <summary>
    /// Parameters are added only for the filters that contributed a condition to the WHERE clause
    /// built in Execute.
    /// </summary>
    private SqliteCommand Bind(SqliteCommand command)
    {
        if (filter.Account.Length > 0) command.Parameters.AddWithValue("$account", filter.Account);
        if (filter.Character.Length > 0) command.Parameters.AddWithValue("$character", filter.Character);
        for (int i = 0; i < filter.Assets.Count; i++)
            command.Parameters.AddWithValue("$a" + i.ToString(CultureInfo.InvariantCulture), filter.Assets[i]);
        if (filter.FromMs is { } from) command.Parameters.AddWithValue("$from", from);
        if (filter.ToMs is { } to) command.Parameters.AddWithValue("$to", to);
        return command;
    }
    /// <summary>
    /// Sums at or beyond ±2^63 saturate to long.MaxValue or long.MinValue. Other sums are rounded
    /// half to even, so 1e19 becomes long.MaxValue and 12.5 becomes 12.
    /// </summary>
    private static long Clamp(double sum) => sum >= 9.223372036854776E+18 ? long.MaxValue : sum <= -9.223372036854776E+18 ? long.MinValue : (long)Math.Round(sum);
}
