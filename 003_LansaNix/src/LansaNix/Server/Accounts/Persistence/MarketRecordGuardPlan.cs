/*
 * Reads, guards and writes generic market records stored as (kind, id, data) text rows. Read plans
 * return rows for a whole kind ordered by id, or for a single id. The snapshot plan pairs those
 * rows with the kind's revision from the same transaction. The guard plan re-reads one key later
 * and fails if its rows differ. The write plan upserts or deletes a row, declares the per-record
 * and per-kind revision keys it changes, and then calls DbWriter.AfterJob for the market cache.
 */
namespace LansaNix.Server.Accounts.Persistence;

using Microsoft.Data.Sqlite;

internal sealed record MarketRecordSnapshot(List<(string Id, string Data)> Rows, OwnerRevisionValue KindRevision);

internal sealed class MarketRecordSnapshotReadPlan(string kind, string? key = null) : DbReadPlan<MarketRecordSnapshot>
{
    internal override int Bytes => 128 + kind.Length * 2 + (key?.Length ?? 0) * 2;
    internal override string Label => "market/read-versioned-records";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // Reads the "market_kind" revision in the same transaction as the rows, so the two
        // describe one consistent state.
        var revision = (OwnerRevisionValue)new OwnerRevisionReadPlan(RevisionStore.Entity("market_kind", kind)).Execute(db, tx);
        return new MarketRecordSnapshot(MarketRecordReadPlan.Read(db, tx, kind, key), revision);
    }
}

internal sealed class MarketRecordReadPlan(string kind, string? key = null) : DbReadPlan
{
    internal override int Bytes => 128 + kind.Length * 2 + (key?.Length ?? 0) * 2;
    internal override string Label => "market/read-records";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx) => Read(db, tx, kind, key);
    internal static List<(string Id, string Data)> Read(SqliteConnection db, SqliteTransaction tx, string kind, string? key)
    {
        // A null key selects every row of the kind sorted by id. A given key selects at most one
        // row, because (kind, id) is the primary key.
        using var c = DbSql.Command(db, tx, key is null
            ? "SELECT id,data FROM market_record WHERE kind=$k ORDER BY id"
            : "SELECT id,data FROM market_record WHERE kind=$k AND id=$i");
        c.Parameters.AddWithValue("$k", kind);
        if (key is not null) c.Parameters.AddWithValue("$i", key);
        using var r = c.ExecuteReader();
        var result = new List<(string, string)>();
        while (r.Read()) result.Add((r.GetString(0), r.GetString(1)));
        return result;
    }
}

internal sealed class MarketRecordGuardPlan : DbPlan
{
    private readonly string _kind, _key;
    /// <summary>
    /// Compared in order against a fresh Read, so it must list rows in the order Read returns them.
    /// </summary>
    private readonly (string Id, string Data)[] _expected;
    /// <summary>
    /// This overload leaves CapturedRevision null. Only the snapshot overload records a revision.
    /// </summary>
    internal MarketRecordGuardPlan(string kind, string key, IEnumerable<(string Id, string Data)> expected) { _kind = kind; _key = key; _expected = expected.ToArray(); }
    internal MarketRecordGuardPlan(string kind, string key, MarketRecordSnapshot snapshot) { _kind = kind; _key = key; _expected = snapshot.Rows.ToArray(); CapturedRevision = snapshot.KindRevision; }
    internal OwnerRevisionValue? CapturedRevision { get; }
    /// <summary>
    /// Sizes are estimated at two bytes per character.
    /// </summary>
    internal override int Bytes => 128 + _expected.Sum(x => (x.Id.Length + x.Data.Length) * 2);
    internal override string Label => "market/guard-records";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // Tuple equality compares both Id and Data in sequence. An empty expectation passes only
        // while the record is still absent, and any added, removed or edited row throws.
        if (!MarketRecordReadPlan.Read(db, tx, _kind, _key).SequenceEqual(_expected)) throw new InvalidOperationException("Market source changed during transaction capture.");
        return true;
    }
}

internal sealed class MarketRecordWritePlan(string kind, string key, string? data) : DbPlan
{
    internal override int Bytes => 128 + (kind.Length + key.Length + (data?.Length ?? 0)) * 2;
    internal override string Label => "market/write-record";
    /// <summary>
    /// Each write reports both the record's own revision key and its kind's key, so snapshot
    /// readers of the whole kind see the change.
    /// </summary>
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => [RevisionStore.Entity("market_record:" + kind, key), RevisionStore.Entity("market_kind", kind)];
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // A null data value deletes the record. Otherwise an insert on an existing (kind, id)
        // replaces only its data.
        using var c = DbSql.Command(db, tx, data == null
            ? "DELETE FROM market_record WHERE kind=$k AND id=$i"
            : "INSERT INTO market_record(kind,id,data) VALUES($k,$i,$d) ON CONFLICT(kind,id) DO UPDATE SET data=excluded.data");
        c.Parameters.AddWithValue("$k", kind);
        c.Parameters.AddWithValue("$i", key);
        if (data != null) c.Parameters.AddWithValue("$d", data);
        var value = c.ExecuteNonQuery();
        // Runs after every statement, whether or not any row was affected.
        DbWriter.AfterJob(WrittenCache.Market);
        // Returns the affected row count, which is 0 when deleting a missing record.
        return value;
    }
}
