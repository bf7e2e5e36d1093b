/*
 * Persists per-role caravan member state as JSON in a BLOB with its own revision column, plus a
 * per-guild counter that is tied to a day. Read plans return a deserialized member, the counter's
 * revision for a given day, or every stored role id. The member write is an optimistic
 * compare-and-set against the stored revision, and it can first confirm that the role still
 * belongs to the expected guild. Both failure cases raise CaravanMembershipChangedException, so
 * callers cannot tell them apart by type. The schema plan creates both tables and seeds revision-0
 * owner_revision entries for their existing rows.
 */
using System.Data.Common;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

// Caravan rows are revision-guarded by their subject role.
internal sealed class CaravanMembershipChangedException : Exception;

internal sealed class CaravanSchemaPlan : DbPlan
{
    internal override int Bytes => 128;
    internal override string Label => "guild-caravan/schema";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, """
            CREATE TABLE IF NOT EXISTS guild_caravan_member (role_id INTEGER PRIMARY KEY, state BLOB NOT NULL, revision INTEGER NOT NULL);
            CREATE TABLE IF NOT EXISTS guild_caravan_version (guild_id INTEGER PRIMARY KEY, day INTEGER NOT NULL, revision INTEGER NOT NULL);
            """);
        c.ExecuteNonQuery();
        SchemaSql.Execute(db, tx, """
            INSERT OR IGNORE INTO owner_revision(kind,id,part,revision) SELECT 'guild_caravan_member',role_id,'state',0 FROM guild_caravan_member;
            INSERT OR IGNORE INTO owner_revision(kind,id,part,revision) SELECT 'guild_caravan_version',guild_id,'state',0 FROM guild_caravan_version;
            """);
        return 1;
    }
}
internal sealed class CaravanMemberReadPlan<T> : DbReadPlan<T> where T : class
{
    private readonly long _roleId;
    public CaravanMemberReadPlan(long roleId) => _roleId = roleId;
    internal override int Bytes => 128;
    internal override string Label => "guild-caravan/read-Member";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, "SELECT state FROM guild_caravan_member WHERE role_id=$role");
        c.Parameters.AddWithValue("$role", _roleId); byte[]? b = c.ExecuteScalar() as byte[];
        // A missing row yields null; a stored blob is deserialized as T, the type chosen by the
        // caller.
        return b is null ? null : JsonSerializer.Deserialize<T>(b);
    }
}
internal sealed class CaravanVersionReadPlan : DbReadPlan<long>
{
    private readonly long _guildId, _day;
    public CaravanVersionReadPlan(long guildId, long day) { _guildId = guildId; _day = day; }
    internal override int Bytes => 128;
    internal override string Label => "guild-caravan/read-Version";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // The day is part of the filter, so a row left over from another day reads as absent.
        using var c = DbSql.Command(db, tx, "SELECT revision FROM guild_caravan_version WHERE guild_id=$guild AND day=$day");
        c.Parameters.AddWithValue("$guild", _guildId); c.Parameters.AddWithValue("$day", _day);
        // An absent row gives revision 0. For example, with day 5 and revision 3 stored, asking
        // for day 5 returns 3 and asking for day 6 returns 0.
        return Convert.ToInt64(c.ExecuteScalar() ?? 0L);
    }
}
// Reading the typed id column avoids deserializing member state.
internal sealed class CaravanRoleIdsReadPlan : DbReadPlan<List<long>>
{
    internal override int Bytes => 128;
    internal override string Label => "guild-caravan/read-RoleIds";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var c = DbSql.Command(db, tx, "SELECT role_id FROM guild_caravan_member");
        using var r = c.ExecuteReader(); var ids = new List<long>();
        while (r.Read()) ids.Add(r.GetInt64(0));
        return ids;
    }
}
internal sealed class CaravanMemberWritePlan : DbPlan
{
    /// <summary>
    /// _expected is the revision the caller read earlier; _next is the revision stored on success
    /// and returned.
    /// </summary>
    private readonly long _roleId, _guildId; private readonly bool _requireMembership; private readonly long _expected, _next;
    private readonly byte[] _state;
    public CaravanMemberWritePlan(long roleId, long guildId, bool requireMembership, long expected, long next, byte[] state)
    { _roleId = roleId; _guildId = guildId; _requireMembership = requireMembership; _expected = expected; _next = next; _state = (byte[])state.Clone(); }
    internal override int Bytes => 128 + _state.Length;
    internal override string Label => "guild-caravan/member";
    internal override IReadOnlyList<long> RolePins => new[] { _roleId };
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => new[] { RevisionStore.Entity("guild_caravan_member", _roleId, "state") };
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // When membership is required, the role's guild_member row must name _guildId. A missing
        // membership row reads as 0 and fails unless _guildId is also 0.
        if (_requireMembership)
        {
            using var membership = DbSql.Command(db, tx, "SELECT guild_id FROM guild_member WHERE role_id=$role");
            membership.Parameters.AddWithValue("$role", _roleId);
            if (Convert.ToInt64(membership.ExecuteScalar() ?? 0L) != _guildId) throw new CaravanMembershipChangedException();
        }
        // With no existing row, the insert happens whatever _expected is. With an existing row,
        // the update applies only if its revision equals _expected; otherwise the statement
        // changes nothing.
        using var c = DbSql.Command(db, tx, "INSERT INTO guild_caravan_member(role_id,state,revision) VALUES($role,$state,$next) ON CONFLICT(role_id) DO UPDATE SET state=excluded.state,revision=excluded.revision WHERE guild_caravan_member.revision=$expected");
        c.Parameters.AddWithValue("$role", _roleId); c.Parameters.AddWithValue("$state", _state); c.Parameters.AddWithValue("$next", _next); c.Parameters.AddWithValue("$expected", _expected);
        // Zero changed rows means the stored revision differed from _expected. For example,
        // expected 4 against stored 5 throws, and the row keeps revision 5.
        if (c.ExecuteNonQuery() != 1) throw new CaravanMembershipChangedException();
        return _next;
    }
}
internal sealed class CaravanVersionPlan : DbPlan
{
    private readonly long _guildId, _day;
    public CaravanVersionPlan(long guildId, long day) { _guildId = guildId; _day = day; }
    internal override int Bytes => 128;
    internal override string Label => "guild-caravan/version";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => new[] { RevisionStore.Entity("guild_caravan_version", _guildId, "state") };
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // On conflict, the unqualified day in the CASE reads the row's existing value. For
        // example, with day 5 and revision 3 stored, a call for day 5 sets revision 4, and a call
        // for day 6 sets revision 1 and day 6. A guild with no row starts at revision 1.
        using var c = DbSql.Command(db, tx, """
            INSERT INTO guild_caravan_version(guild_id,day,revision) VALUES($guild,$day,1)
            ON CONFLICT(guild_id) DO UPDATE SET revision=CASE WHEN day=$day THEN revision+1 ELSE 1 END,day=$day
            """);
        // The return value is the number of rows the upsert affected.
        c.Parameters.AddWithValue("$guild", _guildId); c.Parameters.AddWithValue("$day", _day); return c.ExecuteNonQuery();
    }
}
