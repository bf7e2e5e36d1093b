/*
 * Builds a database write that records a role's claimed auction bonus for a group key with claimed
 * set to 1, and declares the role's auction_bonus revision as the one it changes; INSERT OR IGNORE
 * means a repeated claim that hits a constraint leaves the first row as it was.
 */
namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Records one role's claimed bonus for a group key once.</summary>
internal sealed class AuctionBonusWritePlan : DbPlan
{
    private readonly long _role;
    private readonly string _key;
    private readonly int _amount;
    private readonly long _guild;

    public AuctionBonusWritePlan(long role, string key, int amount, long guild)
    {
        _role = role;
        _key = key;
        _amount = amount;
        _guild = guild;
    }

    /// <summary>
    /// Size estimate is a fixed 128 plus two per key character, so a 10-character key gives 148.
    /// </summary>
    internal override int Bytes => 128 + _key.Length * 2;
    internal override string Label => "auction/bonus";
    internal override System.Collections.Generic.IReadOnlyList<Persistence.RoleRevisionKey> RoleWrites =>
        [RevisionStore.Role(_role, "auction_bonus")];

    /// <summary>Inserts the claimed bonus row unless it already exists.</summary>
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        using var insert = DbSql.Command(db, tx,
            "INSERT OR IGNORE INTO auction_bonus(role_id,group_key,amount,guild_id,claimed) " +
            "VALUES ($role,$key,$amount,$guild,1)");
        insert.Parameters.AddWithValue("$role", _role);
        insert.Parameters.AddWithValue("$key", _key);
        insert.Parameters.AddWithValue("$amount", _amount);
        insert.Parameters.AddWithValue("$guild", _guild);
        // Returns the affected row count: 1 when the row was inserted, 0 when SQLite ignored the
        // insert on a constraint conflict.
        return insert.ExecuteNonQuery();
    }
}
