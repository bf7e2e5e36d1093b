/*
 * Creates the market_record table if needed, then seeds revision rows at 0 for existing records
 * and kinds.
 */
namespace LansaNix.Server.Accounts.Persistence;

using Microsoft.Data.Sqlite;

internal sealed class MarketSchemaPlan : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "market/schema";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using (var c = DbSql.Command(db, tx, "CREATE TABLE IF NOT EXISTS market_record (kind TEXT NOT NULL, id TEXT NOT NULL, data TEXT NOT NULL, PRIMARY KEY(kind,id))")) c.ExecuteNonQuery();
        // INSERT OR IGNORE leaves any revision already present untouched. Only missing keys start
        // at 0, so the seeding can be rerun.
        SchemaSql.Execute(db, tx, """
INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
    SELECT 'market_record:' || kind,id,'state',0 FROM market_record
""");
        // GROUP BY yields one "market_kind" entry per distinct kind.
        SchemaSql.Execute(db, tx, """
INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
    SELECT 'market_kind',kind,'state',0 FROM market_record GROUP BY kind
""");
        return 1;
    }
}
