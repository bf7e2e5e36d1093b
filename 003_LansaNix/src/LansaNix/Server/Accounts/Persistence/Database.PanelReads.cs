/*
 * Admin-panel read plans that run SQLite queries on the caller's connection and optional
 * transaction and return plain row records. The holdings read collects item rows of live roles,
 * raw role mailboxes, market records for the requested kinds and open auctions, each optionally
 * narrowed to one item entry. The ledger read sums economy entries per asset and leg. The
 * starter-kit read counts roles holding a kit that no receipt covers. Both of the latter probe
 * sqlite_master first, so a missing table gives an empty or unfiltered result instead of a failing
 * query.
 */
namespace LansaNix.Server.Accounts.Persistence;

using System.Linq;

// Panel/admin read plans. They stay in the panel seam: the SQL and row shapes
// should not leak into gameplay-facing repositories.
internal sealed record PanelItemRow(
    long Guid,
    long RoleId,
    long Entry,
    long Stack,
    int Pack,
    int Grid,
    string Name,
    string Account);

internal sealed record PanelMailboxRow(
    long RoleId,
    string Name,
    string Account,
    byte[] Mailbox);

internal sealed record PanelHoldingsRows(
    List<PanelItemRow> Items,
    List<PanelMailboxRow> Mailboxes,
    List<(string kind, string itemsBlob)> Market,
    List<AuctionStore.Item> Auctions);
internal sealed class PanelHoldingsRead(long? entry, IReadOnlyList<string> marketKinds) : DbReadPlan
{
    internal override int Bytes => 64 * 1024;
    internal override string Label => "panel/holdings";

    /// <summary>
    /// The four reads run one after another on the same connection and transaction, so they see one
    /// consistent state when a transaction is passed; the auction part reuses the open-auction plan
    /// and casts its object result to the list it returns.
    /// </summary>
    internal override object Execute(
        Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction? tx) =>
        new PanelHoldingsRows(
            Items(db, tx),
            Mailboxes(db, tx),
            Market(db, tx),
            (List<AuctionStore.Item>)new AuctionReadPlan(AuctionReadKind.Open, 0).Execute(db, tx));

    private List<PanelItemRow> Items(
        Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction? tx)
    {
        // Only roles with deleted_time=0 and stacks above zero are included, and ordering by guid
        // keeps the output stable. The entry clause is appended and its parameter bound under the
        // same null check, so the two must stay in step.
        using var cmd = DbSql.Command(
            db,
            tx,
            "SELECT i.guid,i.role_id,i.entry,i.stack,i.pack,i.grid,r.name,r.account " +
            "FROM item i JOIN role r ON r.id=i.role_id AND r.deleted_time=0 WHERE i.stack>0" +
            (entry is not null ? " AND i.entry=$e" : "") +
            " ORDER BY i.guid");
        if (entry is not null) cmd.Parameters.AddWithValue("$e", entry.Value);
        using var reader = cmd.ExecuteReader();
        var result = new List<PanelItemRow>();
        while (reader.Read())
            result.Add(new PanelItemRow(
                reader.GetInt64(0),
                reader.GetInt64(1),
                reader.GetInt64(2),
                reader.GetInt64(3),
                reader.GetInt32(4),
                reader.GetInt32(5),
                reader.GetString(6),
                reader.GetString(7)));
        return result;
    }

    private List<PanelMailboxRow> Mailboxes(
        Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction? tx)
    {
        // The entry filter is a substring match on the mailbox blob read as text, so entry 12 also
        // matches a mailbox holding 123 or 512; it narrows rows but does not prove the item is
        // present.
        using var cmd = DbSql.Command(
            db,
            tx,
            "SELECT id,name,account,mailbox FROM role WHERE deleted_time=0 AND mailbox IS NOT NULL" +
            (entry is not null ? " AND instr(CAST(mailbox AS TEXT), $e) > 0" : ""));
        // The entry is rendered with the invariant culture so the searched text does not depend on
        // the server's locale.
        if (entry is not null) cmd.Parameters.AddWithValue("$e", entry.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        using var reader = cmd.ExecuteReader();
        var result = new List<PanelMailboxRow>();
        while (reader.Read())
            result.Add(new PanelMailboxRow(
                reader.GetInt64(0),
                reader.GetString(1),
                reader.GetString(2),
                (byte[])reader.GetValue(3)));
        return result;
    }

    /// <summary>
    /// Kinds are read in the given order with no record filter, and each record is tagged with its
    /// kind; an empty kind list yields an empty list.
    /// </summary>
    private List<(string kind, string itemsBlob)> Market(
        Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction? tx) =>
        marketKinds.SelectMany(kind =>
            MarketRecordReadPlan.Read(db, tx, kind, null)
                .Select(r => (kind, r.Data)))
            .ToList();
}

internal sealed record PanelLedgerRow(
    long Asset,
    int LegKind,
    long Sum,
    int Count,
    long FirstMs,
    long LastMs);

internal sealed class PanelLedgerTotalsRead(long? asset) : DbReadPlan<List<PanelLedgerRow>>
{
    internal override int Bytes => 4 * 1024;
    internal override string Label => "panel/ledger-totals";

    internal override object Execute(
        Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction? tx)
    {
        var result = new List<PanelLedgerRow>();
        using (var exists = DbSql.Command(
            db,
            tx,
            "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name='economy_entry'"))
        {
            // A missing economy_entry table returns the empty list rather than failing the query.
            if ((long)exists.ExecuteScalar()! == 0) return result;
        }

        // Rows are grouped per asset and leg kind, giving one row for each pair that has at least
        // one entry.
        using var cmd = DbSql.Command(
            db,
            tx,
            "SELECT asset_id,leg_kind,TOTAL(delta),COUNT(*),MIN(recorded_utc_ms),MAX(recorded_utc_ms) " +
            "FROM economy_entry WHERE asset_kind IN (1,2)" +
            (asset is not null ? " AND asset_id=$a" : "") +
            " GROUP BY asset_id,leg_kind");
        if (asset is not null) cmd.Parameters.AddWithValue("$a", asset.Value);
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
            result.Add(new PanelLedgerRow(
                reader.GetInt64(0),
                reader.GetInt32(1),
                (long)Math.Clamp(reader.GetDouble(2), long.MinValue, long.MaxValue),
                reader.GetInt32(3),
                reader.GetInt64(4),
                reader.GetInt64(5)));
        return result;
    }
}

internal sealed class PanelUnrecordedStarterKitsRead(string kitKind) : DbReadPlan<long>
{
    internal override int Bytes => 256;
    internal override string Label => "panel/unrecorded-starter-kits";

    internal override object Execute(
        Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction? tx)
    {
        bool table;
        // Without the receipt table every role with a nonzero starter_kit is counted; with it,
        // roles already acting in a receipt of this command kind are left out.
        using (var exists = DbSql.Command(
            db,
            tx,
            "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name='operation_receipt'"))
            table = (long)exists.ExecuteScalar()! > 0;
        using var cmd = DbSql.Command(
            db,
            tx,
            "SELECT COUNT(*) FROM role WHERE starter_kit<>0" +
            (table ? " AND id NOT IN (SELECT actor_role FROM operation_receipt WHERE command_kind=$kind)" : ""));
        cmd.Parameters.AddWithValue("$kind", kitKind);
        return (long)cmd.ExecuteScalar()!;
    }
}
