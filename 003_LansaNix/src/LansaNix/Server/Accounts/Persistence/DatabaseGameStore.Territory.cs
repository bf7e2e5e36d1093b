/*
 * Plans for the singleton realm tables of territory wars, territory escort and guild league. One
 * plan upserts a realm's state blob into the row with id 1. The other creates the realm's tables
 * if they are missing and backfills revision rows at 0 for data already present. Both map
 * RealmStateKind to a fixed table name and throw ArgumentOutOfRangeException for any other kind.
 */
using Microsoft.Data.Sqlite;
using System.Runtime.InteropServices;
using LansaNix.Server.Game;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class RealmStatePlan(RealmStateKind kind, byte[] state) : DbPlan
{
    private readonly byte[] _state = (byte[])state.Clone();
    internal override int Bytes => 128 + _state.Length;
    internal override string Label => "realm/" + kind;
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites =>
        [RevisionStore.Entity("realm", kind, "state")];
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // The table name comes from a fixed set and is interpolated into the SQL, because SQLite
        // parameters cannot stand for table names.
        string table = kind switch
        {
            RealmStateKind.TerritoryWars => "territory_wars",
            RealmStateKind.TerritoryEscort => "territory_escort",
            RealmStateKind.GuildLeague => "guild_league",
            _ => throw new ArgumentOutOfRangeException()
        };
        using SqliteCommand c = DbSql.Command(db, tx,
            $"INSERT INTO {table}(id,state) VALUES(1,$state) ON CONFLICT(id) DO UPDATE SET state=excluded.state");
        c.Parameters.AddWithValue("$state", _state);
        return c.ExecuteNonQuery();
    }
}

internal sealed class TerritorySchemaPlan(RealmStateKind kind) : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "territory/schema-" + kind;
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // CHECK(id=1) limits each realm table to one row. Territory wars also gets the per-epoch
        // seasons archive table.
        string sql = kind switch
        {
            RealmStateKind.TerritoryWars => """
CREATE TABLE IF NOT EXISTS territory_wars(id INTEGER PRIMARY KEY CHECK(id=1),state BLOB NOT NULL);
CREATE TABLE IF NOT EXISTS territory_wars_seasons(epoch TEXT PRIMARY KEY,state BLOB NOT NULL)
""",
            RealmStateKind.TerritoryEscort => "CREATE TABLE IF NOT EXISTS territory_escort(id INTEGER PRIMARY KEY CHECK(id=1),state BLOB NOT NULL)",
            RealmStateKind.GuildLeague => "CREATE TABLE IF NOT EXISTS guild_league(id INTEGER PRIMARY KEY CHECK(id=1),state BLOB NOT NULL)",
            _ => throw new ArgumentOutOfRangeException(nameof(kind))
        };
        using SqliteCommand c = DbSql.Command(db, tx, sql);
        // The table-creation result is what the plan returns, and the backfill row counts below
        // are discarded.
        int r = c.ExecuteNonQuery();
        // An unknown kind never reaches this point because the switch above already threw, so the
        // default branch here only ever means guild league.
        string singleton = kind switch { RealmStateKind.TerritoryWars => "territory_wars", RealmStateKind.TerritoryEscort => "territory_escort", _ => "guild_league" };
        // INSERT OR IGNORE seeds revision 0 for an existing realm row without touching a revision
        // that is already present. An empty table inserts nothing.
        using (SqliteCommand backfill = DbSql.Command(db, tx, "INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n" + "    SELECT 'realm',$kind,'state',0 FROM " + singleton + " WHERE id=1"))
        {
            backfill.Parameters.AddWithValue("$kind", kind.ToString());
            backfill.ExecuteNonQuery();
        }
        // Each archived season epoch also gets a revision-0 entry, matching the territory_season
        // keys that the season transition writes.
        if (kind == RealmStateKind.TerritoryWars)
            SchemaSql.Execute(db, tx, "INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n" +
                "    SELECT 'territory_season',epoch,'state',0 FROM territory_wars_seasons");
        return r;
    }
}
