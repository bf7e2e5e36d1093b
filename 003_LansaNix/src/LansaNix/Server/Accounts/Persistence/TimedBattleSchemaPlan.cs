/*
 * Creates the timed-battle obligation table and its pending index inside the given transaction,
 * then seeds a revision row for each existing obligation.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class TimedBattleSchemaPlan : DbPlan
{
    internal override int Bytes => 256;
    internal override string Label => "timed-battle/schema";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // IF NOT EXISTS lets this script run again, and INSERT OR IGNORE skips any revision row
        // that would break a constraint.
        SchemaSql.Execute(db, tx, """
CREATE TABLE IF NOT EXISTS timed_battle_obligation (
    source_key TEXT PRIMARY KEY, match_id INTEGER NOT NULL, entry INTEGER NOT NULL,
    role_id INTEGER NOT NULL, grants BLOB NOT NULL, costs BLOB NOT NULL,
    next_state BLOB NOT NULL, result BLOB NOT NULL,
    delivered INTEGER NOT NULL DEFAULT 0 CHECK(delivered IN (0,1)));
CREATE INDEX IF NOT EXISTS timed_battle_pending_role
    ON timed_battle_obligation(role_id,delivered);
INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
    SELECT 'timed_battle_obligation',source_key,'state',0 FROM timed_battle_obligation;
""");
        return 1;
    }
}
