/*
 * Turns one auction lot into a database write that either creates a new lot row or replaces an
 * existing one only if its stored state still equals the bytes captured when the lot was loaded.
 * The constructor snapshots the before and after JSON and works out which roles to pin. Execute
 * inserts a placeholder row when the lot has no id, stamps the generated id into the state, writes
 * it with a compare, refreshes the mirror columns through AuctionItemColumns.Write and returns a
 * receipt holding the id and the final bytes.
 */
namespace LansaNix.Server.Accounts.Persistence;

using System.Text.Json;

/// <summary>Durably creates or replaces one captured auction lot root.</summary>
internal sealed class AuctionItemWritePlan : DbPlan
{
    /// <summary>The lot identity being targeted.</summary>
    internal string SourceKey { get => _source; }
    /// <summary>True for a recovered creation with no durable lot id yet.</summary>
    internal bool CreatesNew { get => _id == 0; }
    private readonly long _id;
    private readonly string _source;
    private readonly byte[] _before, _state;
    private readonly long[] _actors;
    /// <summary>Captures before/after bytes and the full explicit changed role set.</summary>
    internal AuctionItemWritePlan(AuctionStore.Item item)
    {
        _id = item.Id;
        _source = item.SourceKey;
        // The captured bytes are cloned so later changes to the item's array cannot alter the
        // value the update compares against.
        _before = item.OriginalBytes is null ? null : (byte[])item.OriginalBytes.Clone();
        // An existing lot (nonzero id) without captured bytes could not be compared, so it is
        // rejected here rather than written blindly.
        if (_id != 0 && _before is null)
            throw new InvalidOperationException("Auction item update needs its captured source row.");
        _state = JsonSerializer.SerializeToUtf8Bytes(item);
        // With no before bytes, original is null and every owner, winner and set member counts as
        // new. Example: owner unchanged at 7, winner changing from 0 to 9 and Eligible growing
        // from {3,4} to {3,4,5} pins 9 and 5; the 0 left by the unchanged owner slot is dropped by
        // the role > 0 filter.
        AuctionStore.Item original = _before is null
            ? null
            : JsonSerializer.Deserialize<AuctionStore.Item>(_before);
        // Only a changed owner/winner and newly added members are pinned.
        _actors = new[]
            {
                item.Owner == original?.Owner ? 0 : item.Owner,
                item.Winner == original?.Winner ? 0 : item.Winner
            }
            .Concat(item.Eligible.Except(original?.Eligible ?? new()))
            .Concat(item.GiveUp.Except(original?.GiveUp ?? new()))
            .Concat(item.Joined.Except(original?.Joined ?? new()))
            .Where(role => role > 0).Distinct().ToArray();
    }

    /// <summary>
    /// Size estimate is 128, plus two per source-key character, plus the lengths of both blobs.
    /// </summary>
    internal override int Bytes => 128 + (_source.Length * 2) + (_before?.Length ?? 0) + _state.Length;
    internal override string Label => "auction/item";
    internal override System.Collections.Generic.IReadOnlyList<Persistence.OwnerRevisionKey> EntityWrites =>
        [RevisionStore.Entity("auction_item", _source, "state")];
    internal override System.Collections.Generic.IReadOnlyList<long> RolePins => _actors;

    /// <summary>Inserts or replaces/compares the whole-lot state root.</summary>
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        long id = _id;
        // A zero id means the lot has no row yet; the insert stores an empty blob only to obtain
        // the generated id.
        if (id == 0)
        {
            using var create = DbSql.Command(db, tx,
                "INSERT INTO auction_item(source_key,state) VALUES ($source,$state) RETURNING id");
            create.Parameters.AddWithValue("$source", _source);
            create.Parameters.AddWithValue("$state", Array.Empty<byte>());
            id = (long)create.ExecuteScalar()!;
        }

        byte[] state = _state;
        // Tests _id rather than id because id now holds the generated value; the captured JSON
        // still carries Id 0, so it is rewritten with the real id.
        if (_id == 0)
        {
            AuctionStore.Item recovered = JsonSerializer.Deserialize<AuctionStore.Item>(_state)!;
            recovered.Id = id;
            state = JsonSerializer.SerializeToUtf8Bytes(recovered);
        }

        // Replacement compares with IS against the captured bytes, so a lot changed by another
        // write since it was loaded matches no row; a new lot needs no compare because its
        // placeholder row was just inserted in this transaction.
        using var update = DbSql.Command(db, tx, _id == 0
            ? "UPDATE auction_item SET state=$state WHERE id=$id"
            : "UPDATE auction_item SET state=$state WHERE id=$id AND state IS $before");
        update.Parameters.AddWithValue("$state", state);
        update.Parameters.AddWithValue("$id", id);
        if (_before is not null) update.Parameters.AddWithValue("$before", _before);
        // Anything other than exactly one updated row raises RolePlanConflictException.
        if (update.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
        DbWriter.AfterJob(WrittenCache.Auction);
        // The mirror columns are derived from the final bytes, including the assigned id, so they
        // agree with what was stored.
        AuctionItemColumns.Write(
            db,
            tx,
            id,
            JsonSerializer.Deserialize<AuctionStore.Item>(state)
                ?? throw new InvalidDataException("Auction lot state must contain an item."));
        return new AuctionItemWriteReceipt(id, state);
    }
}
