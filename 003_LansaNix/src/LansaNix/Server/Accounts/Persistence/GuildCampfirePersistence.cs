/*
 * Stores each guild's campfire state as one opaque BLOB row keyed by guild id, using a schema
 * plan, a read plan and an upsert plan that share the guild_campfire table. The schema plan has to
 * run before the other two. It needs an owner_revision table to exist already, and it seeds a
 * revision-0 entry there for every guild that has a stored row.
 */
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

// One guild owns its whole revisioned campfire document.
internal sealed class CampfireSchemaPlan : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "guild-campfire/schema";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, "CREATE TABLE IF NOT EXISTS guild_campfire (guild_id INTEGER PRIMARY KEY, state BLOB NOT NULL)");
        c.ExecuteNonQuery();
        // INSERT OR IGNORE leaves revisions that are already recorded untouched, so rerunning the
        // schema plan only adds entries for guilds that lack one.
        SchemaSql.Execute(db, tx, "INSERT OR IGNORE INTO owner_revision(kind,id,part,revision) SELECT 'guild_campfire',guild_id,'state',0 FROM guild_campfire");
        return 1;
    }
}
internal sealed class CampfireReadPlan : DbReadPlan
{
    private readonly long _guild;
    public CampfireReadPlan(long guild) => _guild = guild;
    internal override int Bytes => 128;
    internal override string Label => "guild-campfire/read";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, "SELECT state FROM guild_campfire WHERE guild_id=$guild");
        c.Parameters.AddWithValue("$guild", _guild);
        // A guild with no row yields null; otherwise the caller receives a copy of the stored
        // bytes.
        return c.ExecuteScalar() is byte[] state ? (byte[])state.Clone() : null;
    }
}
internal sealed class CampfireWritePlan : DbPlan
{
    private readonly long _guild;
    private readonly byte[] _state;
    /// <summary>
    /// The state is cloned on construction, so later changes to the caller's array do not reach the
    /// write.
    /// </summary>
    public CampfireWritePlan(long guild, byte[] state) { _guild = guild; _state = (byte[])state.Clone(); }
    internal override int Bytes => 128 + _state.Length;
    internal override string Label => "guild-campfire/save";
    /// <summary>
    /// The declared key uses the same kind, id and part that the schema plan seeds for this table.
    /// </summary>
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => new[] { RevisionStore.Entity("guild_campfire", _guild, "state") };
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // The first save inserts a row and later saves replace the whole state; this statement
        // makes no revision comparison.
        using var c = DbSql.Command(db, tx,
            "INSERT INTO guild_campfire(guild_id,state) VALUES($guild,$state) ON CONFLICT(guild_id) DO UPDATE SET state=excluded.state");
        c.Parameters.AddWithValue("$guild", _guild); c.Parameters.AddWithValue("$state", _state);
        return c.ExecuteNonQuery();
    }
}
