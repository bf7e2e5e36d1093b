/*
 * Writes one role's recurring purchase request to auction_prebuy, inserting it when the order has
 * no id and otherwise updating it only if every stored column still equals the copy captured in
 * Original. The constructor splits the order into the new values and that captured copy. Execute
 * binds both sets of values and treats anything other than one affected row as a conflict. The
 * plan declares the role's auction_order revision and, for an existing order, that order's own
 * entity revision.
 */
namespace LansaNix.Server.Accounts.Persistence;

/// <summary>CAS-conditioned replacement or insertion of one role's recurring request.</summary>
internal sealed class AuctionPrebuyWritePlan : DbPlan
{
    private readonly AuctionStore.Prebuy _order;
    private readonly AuctionStore.Prebuy _before;

    internal AuctionPrebuyWritePlan(AuctionStore.Prebuy order)
    {
        // Original is cleared on the stored copy so the new state does not carry the old one
        // along; the old state is kept separately in _before.
        _order = order with { Original = null };
        _before = order.Original;
        // An update with nothing to compare against is rejected at construction, which guarantees
        // _before is set whenever Execute runs the update.
        if (_order.Id != 0 && _before is null)
            throw new InvalidOperationException("Auction prebuy update needs its captured source row.");
    }

    /// <summary>
    /// Fixed size estimate, since the row holds only scalar fields.
    /// </summary>
    internal override int Bytes => 128;
    internal override string Label => "auction/prebuy";
    internal override System.Collections.Generic.IReadOnlyList<Persistence.RoleRevisionKey> RoleWrites =>
        [RevisionStore.Role(_order.Role, "auction_order")];
    /// <summary>
    /// A new order has no id to key an entity revision, so it declares none.
    /// </summary>
    internal override System.Collections.Generic.IReadOnlyList<Persistence.OwnerRevisionKey> EntityWrites =>
        _order.Id == 0 ? Array.Empty<Persistence.OwnerRevisionKey>() : [RevisionStore.Entity("auction_prebuy", _order.Id, "state")];

    /// <summary>Inserts a missing row or compares the exact captured state during replacement.</summary>
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        AuctionStore.Prebuy order = _order;
        // The update changes only quantity, price, revision, processed and paused; role, type,
        // source, item, currency and requested id are set at insert and afterwards appear only in
        // the WHERE clause.
        using var write = DbSql.Command(db, tx, order.Id == 0
            ? """
            INSERT INTO auction_prebuy(
                role_id,auction_type,src_type,item_id,quantity,unit_price,currency,
                revision,processed,requested_id,paused
            )
            VALUES($role,$type,$src,$entry,$qty,$price,$cur,
                   $revision,$done,$requested,$paused)
            """
            : """
            UPDATE auction_prebuy SET quantity=$qty,unit_price=$price,revision=$revision,
                                       processed=$done,paused=$paused
            WHERE id=$id AND role_id=$oldRole AND auction_type=$oldType AND
                  src_type=$oldSrc AND item_id=$oldEntry AND quantity=$oldQty AND
                  unit_price=$oldPrice AND currency=$oldCur AND
                  revision=$oldRevision AND processed=$oldDone AND
                  requested_id=$oldRequested AND paused=$oldPaused
            """);
        // The new-value parameters are bound for both statements, although only the update uses
        // $id.
        write.Parameters.AddWithValue("$id", order.Id);
        write.Parameters.AddWithValue("$role", order.Role);
        write.Parameters.AddWithValue("$type", (int)order.Type);
        write.Parameters.AddWithValue("$src", order.SrcType);
        write.Parameters.AddWithValue("$entry", order.Entry);
        write.Parameters.AddWithValue("$qty", order.Quantity);
        write.Parameters.AddWithValue("$price", order.UnitPrice);
        write.Parameters.AddWithValue("$cur", order.Currency);
        write.Parameters.AddWithValue("$revision", order.Revision);
        // Booleans are stored as 1 or 0 and compared the same way in the $old parameters below.
        write.Parameters.AddWithValue("$done", order.Processed ? 1 : 0);
        write.Parameters.AddWithValue("$requested", order.RequestedId);
        write.Parameters.AddWithValue("$paused", order.Paused ? 1 : 0);
        // For an update the constructor has already ensured _before is set, so every $old
        // parameter the WHERE clause names is bound.
        if (_before is not null)
        {
            write.Parameters.AddWithValue("$oldRole", _before.Role);
            write.Parameters.AddWithValue("$oldType", (int)_before.Type);
            write.Parameters.AddWithValue("$oldSrc", _before.SrcType);
            write.Parameters.AddWithValue("$oldEntry", _before.Entry);
            write.Parameters.AddWithValue("$oldQty", _before.Quantity);
            write.Parameters.AddWithValue("$oldPrice", _before.UnitPrice);
            write.Parameters.AddWithValue("$oldCur", _before.Currency);
            write.Parameters.AddWithValue("$oldRevision", _before.Revision);
            write.Parameters.AddWithValue("$oldDone", _before.Processed ? 1 : 0);
            write.Parameters.AddWithValue("$oldRequested", _before.RequestedId);
            write.Parameters.AddWithValue("$oldPaused", _before.Paused ? 1 : 0);
        }

        // An update that matches no row, because another write changed any compared column or the
        // row is gone, raises RolePlanConflictException.
        if (write.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
        DbWriter.AfterJob(WrittenCache.AuctionPrebuy);
        return 1;
    }
}
