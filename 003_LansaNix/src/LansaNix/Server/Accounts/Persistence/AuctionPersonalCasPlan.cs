namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Compares and swaps exactly role.auction so personal cooldowns cannot erase balances.</summary>
internal sealed class AuctionPersonalCasPlan : DbPlan
{
    private readonly long _role;
    private readonly byte[] _before, _after;

    internal AuctionPersonalCasPlan(long role, byte[] before, byte[] after)
    {
        _role = role;
        // A null before means the role has no stored auction field yet.
        _before = before is null ? null : (byte[])before.Clone();
        _after = (byte[])after.Clone();
    }

    internal override int Bytes => 128 + (_before?.Length ?? 0) + _after.Length;
    internal override string Label => "auction/personal-cas";
    internal override System.Collections.Generic.IReadOnlyList<Persistence.RoleRevisionKey> RoleWrites => [RevisionStore.Role(_role, "auction")];

    /// <summary>Writes the new personal blob only when the current blob still matches.</summary>
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        // Only the auction column is touched, so other writes to the role row are left alone.
        using var update = DbSql.Command(db, tx,
            "UPDATE role SET auction=$after WHERE id=$role AND auction IS $before");
        update.Parameters.AddWithValue("$role", _role);
        // DBNull spells "no stored field" (NULL `auction` column); IS DBNull.Value matches it.
        update.Parameters.AddWithValue("$before", _before ?? (object)System.DBNull.Value);
        update.Parameters.AddWithValue("$after", _after);
        // A mismatch means the blob changed since capture; writing anyway could overwrite a
        // concurrent balance change.
        if (update.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
        return 1;
    }
}
