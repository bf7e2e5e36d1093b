/*
 * Creates the anti-cheat tables. One counts refusals per account, role, kind and hour and keeps
 * the latest time and detail. The other records base and job experience per role and hour. Each
 * table gets an hour index, and an index is added on economy_entry.recorded_utc_ms.
 */
using Microsoft.Data.Sqlite;
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class AntiCheatSchemaPlan : DbPlan
{
    internal override int Bytes => 512;

    internal override string Label => "anticheat/schema";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        SchemaSql.Execute(
            db,
            tx,
            """
            CREATE TABLE IF NOT EXISTS anticheat_refusal (
                account TEXT NOT NULL,
                role_id INTEGER NOT NULL,
                kind TEXT NOT NULL,
                hour INTEGER NOT NULL,
                count INTEGER NOT NULL,
                last_utc INTEGER NOT NULL,
                last_detail TEXT NOT NULL DEFAULT '',
                PRIMARY KEY(account, role_id, kind, hour));
            CREATE INDEX IF NOT EXISTS anticheat_refusal_hour ON anticheat_refusal(hour);
            CREATE TABLE IF NOT EXISTS anticheat_exp (
                role_id INTEGER NOT NULL,
                hour INTEGER NOT NULL,
                account TEXT NOT NULL,
                base_exp INTEGER NOT NULL,
                job_exp INTEGER NOT NULL,
                PRIMARY KEY(role_id, hour));
            CREATE INDEX IF NOT EXISTS anticheat_exp_hour ON anticheat_exp(hour);
            CREATE INDEX IF NOT EXISTS economy_entry_recorded ON economy_entry(recorded_utc_ms);
            """
        );
        return 1;
    }
}
