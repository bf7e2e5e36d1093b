/*
 * Keeps plain columns on auction_item in step with the JSON state blob, so SQL can filter and
 * order on settled, auction type, run id and end time without parsing the blob. Migrate adds the
 * four columns, backfills them from the existing blobs only when at least one column was new, and
 * then creates the indexes. Write is the per-row update that both the backfill and
 * AuctionItemWritePlan call after a lot is stored. Select pairs each lot blob with its
 * owner_revision revision.
 */
namespace LansaNix.Server.Accounts.Persistence;

using System.Data.Common;
using System.Text.Json;

/// <summary>Typed mirrors of the state root. Filtering and order live in SQL; blobs are fetched by id.</summary>
internal static class AuctionItemColumns
{
    /// <summary>
    /// The LEFT JOIN keeps lots that have no owner_revision row; their revision comes back NULL.
    /// </summary>
    internal const string Select =
        "SELECT a.state, r.revision FROM auction_item a " +
        "LEFT JOIN owner_revision r ON r.kind='auction_item' AND r.id=a.source_key AND r.part='state'";

    internal static void Migrate(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        // The AddColumn results are OR-ed so a single newly added column triggers the backfill;
        // when all four already exist, no row is rewritten.
        bool added = SchemaSql.AddColumn(db, tx, "auction_item", "settled", "INTEGER NOT NULL DEFAULT 0");
        added |= SchemaSql.AddColumn(db, tx, "auction_item", "auction_type", "INTEGER NOT NULL DEFAULT 0");
        added |= SchemaSql.AddColumn(db, tx, "auction_item", "run_id", "INTEGER NOT NULL DEFAULT 0");
        added |= SchemaSql.AddColumn(db, tx, "auction_item", "end_time", "INTEGER NOT NULL DEFAULT 0");
        if (added) Backfill(db, tx);
        SchemaSql.Execute(db, tx, """
            CREATE INDEX IF NOT EXISTS auction_item_open ON auction_item(settled, auction_type);
            CREATE INDEX IF NOT EXISTS auction_item_run ON auction_item(run_id);
            """);
    }

    private static void Backfill(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        var rows = new System.Collections.Generic.List<(long Id, AuctionStore.Item Item)>();
        // All rows are read into a list first and updated only after the reader is disposed, so no
        // update runs while the reader is still open.
        using (var query = DbSql.Command(db, tx, "SELECT id, state FROM auction_item"))
        using (var reader = query.ExecuteReader())
            while (reader.Read())
                if (reader[1] is byte[] bytes && bytes.Length > 0)
                    rows.Add((reader.GetInt64(0), JsonSerializer.Deserialize<AuctionStore.Item>(bytes)
                        ?? throw new InvalidDataException("Auction lot state must contain an item.")));
        foreach ((long id, AuctionStore.Item item) in rows) Write(db, tx, id, item);
    }

    internal static void Write(
        Microsoft.Data.Sqlite.SqliteConnection db,
        Microsoft.Data.Sqlite.SqliteTransaction tx,
        long id,
        AuctionStore.Item item)
    {
        using var update = DbSql.Command(db, tx,
            "UPDATE auction_item SET settled=$settled, auction_type=$type, run_id=$run, end_time=$end WHERE id=$id");
        // Only the Settled state maps to 1 and every other state to 0, which is the first column
        // of the auction_item_open index.
        update.Parameters.AddWithValue("$settled", item.State == Romsg.AuctionState.Settled ? 1 : 0);
        update.Parameters.AddWithValue("$type", (int)item.Type);
        update.Parameters.AddWithValue("$run", item.RunId);
        update.Parameters.AddWithValue("$end", item.End);
        update.Parameters.AddWithValue("$id", id);
        update.ExecuteNonQuery();
    }
}
