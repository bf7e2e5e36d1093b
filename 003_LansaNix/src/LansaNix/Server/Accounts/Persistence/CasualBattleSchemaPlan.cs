/*
 * Creates the casual battle obligation table, an index on role and delivered status, and an
 * owner_revision row at revision 0 for each existing obligation. The IF NOT EXISTS and OR IGNORE
 * clauses let the plan run again without changing anything.
 */
namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Adds the retry-safe per-role obligation table without the old process-local queue.</summary>
internal sealed class CasualBattleSchemaPlan : DbPlan
{
    internal override int Bytes => 256;
    internal override string Label => "casual-battle/schema";
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        // A CHECK constraint limits delivered to 0 or 1, and it defaults to 0 when a row is
        // inserted.
        SchemaSql.Execute(db, tx, """
            CREATE TABLE IF NOT EXISTS casual_battle_obligation (
                source_key TEXT PRIMARY KEY, match_id INTEGER NOT NULL, role_id INTEGER NOT NULL,
                payout BLOB NOT NULL,
                delivered INTEGER NOT NULL DEFAULT 0 CHECK(delivered IN (0,1)));
            CREATE INDEX IF NOT EXISTS casual_battle_pending_role
                ON casual_battle_obligation(role_id,delivered);
            INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                SELECT 'casual_battle_obligation',source_key,'state',0 FROM casual_battle_obligation;
            """);
        return 1;
    }
}
