/*
 * Holds the storage for adventure activity progress, keyed by activity and cycle start. It covers
 * per-area scores, per-role daily donations and one global blob per cycle. The schema plan creates
 * the three tables and backfills owner_revision rows for existing global blobs. The read plans
 * return an area's donation totals for one role and day, and a copy of the global blob.
 */
using Microsoft.Data.Sqlite;
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class AdventureSchemaPlan : DbPlan
{
    internal override int Bytes => 128;

    internal override string Label => "adventure/schema";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using (SqliteCommand command = DbSql.Command(db, tx, """
CREATE TABLE IF NOT EXISTS activity_pre_progress (
    activity_id INTEGER NOT NULL, cycle_start INTEGER NOT NULL, area INTEGER NOT NULL,
    score INTEGER NOT NULL DEFAULT 0,
    PRIMARY KEY(activity_id, cycle_start, area));
CREATE TABLE IF NOT EXISTS activity_pre_donation_area (
    activity_id INTEGER NOT NULL, cycle_start INTEGER NOT NULL, area INTEGER NOT NULL, day INTEGER NOT NULL,
    role_id INTEGER NOT NULL, amount INTEGER NOT NULL DEFAULT 0,
    PRIMARY KEY(activity_id, cycle_start, area, day, role_id));
CREATE TABLE IF NOT EXISTS activity_eve_global (
    activity_id INTEGER NOT NULL, cycle_start INTEGER NOT NULL, blob BLOB NOT NULL,
    PRIMARY KEY(activity_id, cycle_start));
"""))
        {
            command.ExecuteNonQuery();
        }
        SchemaSql.Execute(
            db,
            tx,
            """
            INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                SELECT 'activity_eve_global',activity_id || ':' || cycle_start,'state',0 FROM activity_eve_global
            """);
        return 1;
    }
}
internal sealed record AdventurePreTotals(long Score, long Today, long Submitters);
internal sealed class AdventurePreTotalsReadPlan(long activity, long cycle, int area, long day, long role) : DbReadPlan<AdventurePreTotals>
{
    internal override int Bytes => 128;

    internal override string Label => "adventure/pre-totals";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // A SELECT with no FROM always yields exactly one row, so the unchecked reader.Read()
        // below is sound. The columns are the area score (0 if absent), this role's amount for the
        // day (0 if absent), and the number of roles that donated more than 0 that day.
        const string Sql = "SELECT COALESCE((SELECT score FROM activity_pre_progress WHERE activity_id=$activity AND cycle_start=$cycle AND area=$area),0),\r\n       COALESCE((SELECT amount FROM activity_pre_donation_area WHERE activity_id=$activity AND cycle_start=$cycle AND area=$area AND day=$day AND role_id=$role),0),\r\n       (SELECT COUNT(*) FROM activity_pre_donation_area WHERE activity_id=$activity AND cycle_start=$cycle AND area=$area AND day=$day AND amount>0)";
        using SqliteCommand command = DbSql.Command(db, tx, Sql);
        command.Parameters.AddWithValue("$activity", activity);
        command.Parameters.AddWithValue("$cycle", cycle);
        command.Parameters.AddWithValue("$area", area);
        command.Parameters.AddWithValue("$day", day);
        command.Parameters.AddWithValue("$role", role);
        using SqliteDataReader reader = command.ExecuteReader();
        reader.Read();
        return new AdventurePreTotals(reader.GetInt64(0), reader.GetInt64(1), reader.GetInt64(2));
    }
}
internal sealed class AdventureEveGlobalReadPlan(long activity, long cycle) : DbReadPlan
{
    internal override int Bytes => 128;

    internal override string Label => "adventure/eve-global";

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using SqliteCommand command = DbSql.Command(db, tx, "SELECT blob FROM activity_eve_global WHERE activity_id=$activity AND cycle_start=$cycle");
        command.Parameters.AddWithValue("$activity", activity);
        command.Parameters.AddWithValue("$cycle", cycle);
        // The blob is cloned before it is returned. A missing row yields null.
        return command.ExecuteScalar() is byte[] data ? (byte[])data.Clone() : null;
    }
}
