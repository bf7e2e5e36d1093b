/*
 * Holds plans for three guild stores: a per-guild event journal trimmed to a cap, hunting records
 * keyed by cycle start, and a presence check on guild_recovery. The append plan resolves the guild
 * by name when given id 0, numbers new events after the current highest index, and deletes older
 * ones beyond the cap. The event read plan returns the journal newest first, with each index
 * serving as its cursor. Hunting reads return the most recent cycles first, and hunting saves
 * upsert both blobs of a cycle.
 */
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

// Event history is guild-local and capped independently of guild cardinality.
internal sealed class GuildEventAppendPlan : DbPlan
{
    private readonly long _guild;
    private readonly string _name;
    private readonly byte[][] _events;
    private readonly int _cap;
    public GuildEventAppendPlan(long guild, string name, byte[][] events, int cap) { _guild = guild; _name = name; _events = events; _cap = cap; }
    internal override int Bytes => 128 + _name.Length * 2 + _events.Sum(e => e.Length + 16);
    internal override string Label => "guild/event-append";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // An id of 0 means the guild is known only by name; the lookup throws if no guild has that
        // name.
        long id = _guild;
        if (id == 0)
        {
            using var c = DbSql.Command(db, tx, "SELECT id FROM guild WHERE name=$name");
            c.Parameters.AddWithValue("$name", _name);
            id = c.ExecuteScalar() is long found ? found : throw new InvalidOperationException("Journal guild vanished.");
        }
        long next;
        // Indexes continue from the guild's current maximum, so an empty journal starts at 1.
        using (var max = DbSql.Command(db, tx, "SELECT COALESCE(MAX(idx),0) FROM guild_event WHERE guild_id=$id"))
        {
            max.Parameters.AddWithValue("$id", id);
            next = (long)(max.ExecuteScalar() ?? 0L);
        }
        foreach (var data in _events)
        {
            using var add = DbSql.Command(db, tx, "INSERT INTO guild_event(guild_id,idx,data) VALUES($id,$idx,$data)");
            // ++next assigns consecutive indexes, and next finishes as the highest index written.
            add.Parameters.AddWithValue("$id", id); add.Parameters.AddWithValue("$idx", ++next); add.Parameters.AddWithValue("$data", data);
            add.ExecuteNonQuery();
        }
        using var trim = DbSql.Command(db, tx, "DELETE FROM guild_event WHERE guild_id=$id AND idx<=$floor");
        // Rows at or below next minus the cap are deleted, with the cap clamped to at least 1. For
        // example, a maximum of 10 plus three events gives indexes 11, 12 and 13; with cap 5 the
        // floor is 8, leaving 9 to 13. With cap 0 only the newest row survives, and an empty event
        // array still trims against the existing maximum.
        trim.Parameters.AddWithValue("$id", id); trim.Parameters.AddWithValue("$floor", next - Math.Max(1, _cap));
        trim.ExecuteNonQuery();
        return next;
    }
}
internal sealed class GuildEventReadPlan : DbReadPlan
{
    private readonly long _guild;
    public GuildEventReadPlan(long guild) { _guild = guild; }
    internal override int Bytes => 128;
    internal override string Label => "guild/event-read";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // Rows come newest first. Unlike the append plan, this plan does not resolve guild id 0 by
        // name.
        using var c = DbSql.Command(db, tx, "SELECT idx,data FROM guild_event WHERE guild_id=$id ORDER BY idx DESC");
        c.Parameters.AddWithValue("$id", _guild);
        using var r = c.ExecuteReader();
        var rows = new List<(long cursor, byte[] data)>();
        while (r.Read()) rows.Add((r.GetInt64(0), (byte[])r[1]));
        return rows;
    }
}

internal sealed class GuildHuntingSchemaPlan : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "guild-hunting/schema";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, "CREATE TABLE IF NOT EXISTS guild_hunting (cycle_start INTEGER PRIMARY KEY, data BLOB NOT NULL, runtime BLOB NOT NULL)");
        // Unlike the other schema plans shown, this one seeds no owner_revision entries; it
        // returns the statement's result directly.
        return c.ExecuteNonQuery();
    }
}
internal sealed class GuildHuntingReadPlan : DbReadPlan<List<(long cycle, byte[] data, byte[] runtime)>>
{
    private readonly int _limit;
    public GuildHuntingReadPlan(int limit) { _limit = limit; }
    internal override int Bytes => 128;
    internal override string Label => "guild-hunting/read";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, "SELECT cycle_start,data,runtime FROM guild_hunting ORDER BY cycle_start DESC LIMIT $limit");
        // A limit below 1 is raised to 1, so the query returns at most max(1, limit) rows, with
        // the newest cycle_start first.
        c.Parameters.AddWithValue("$limit", Math.Max(1, _limit));
        using var r = c.ExecuteReader();
        var rows = new List<(long cycle, byte[] data, byte[] runtime)>();
        while (r.Read()) rows.Add((r.GetInt64(0), (byte[])r[1], (byte[])r[2]));
        return rows;
    }
}
internal sealed class GuildHuntingSavePlan : DbPlan<int>
{
    private readonly long _cycle;
    private readonly byte[] _data;
    private readonly byte[] _runtime;
    /// <summary>
    /// Both blobs are cloned, so later changes to the caller's arrays do not affect the save.
    /// </summary>
    public GuildHuntingSavePlan(long cycle, byte[] data, byte[] runtime) { _cycle = cycle; _data = (byte[])data.Clone(); _runtime = (byte[])runtime.Clone(); }
    internal override int Bytes => 128 + _data.Length + _runtime.Length;
    internal override string Label => "guild-hunting/save";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // Saving an existing cycle_start replaces data and runtime together in one statement.
        using var c = DbSql.Command(db, tx, """
            INSERT INTO guild_hunting(cycle_start,data,runtime) VALUES($cycle,$data,$runtime)
            ON CONFLICT(cycle_start) DO UPDATE SET data=excluded.data, runtime=excluded.runtime
            """);
        c.Parameters.AddWithValue("$cycle", _cycle); c.Parameters.AddWithValue("$data", _data); c.Parameters.AddWithValue("$runtime", _runtime);
        return c.ExecuteNonQuery();
    }
}
internal sealed class GuildRecoveryExistsPlan : DbReadPlan
{
    private readonly long _guild;
    public GuildRecoveryExistsPlan(long guild) { _guild = guild; }
    internal override int Bytes => 128;
    internal override string Label => "guild/recovery-exists";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, "SELECT 1 FROM guild_recovery WHERE guild_id=$guild");
        c.Parameters.AddWithValue("$guild", _guild);
        // The result is true when at least one row exists for the guild; the selected value itself
        // is not used.
        return c.ExecuteScalar() is not null;
    }
}
