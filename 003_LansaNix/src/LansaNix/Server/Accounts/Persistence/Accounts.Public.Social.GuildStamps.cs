/*
 * Looks up, for each distinct role, the guild it belongs to and that guild's stored state
 * revision. It returns a map from role id to GuildStamp.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal readonly record struct GuildStamp(long Id, long Revision);

internal sealed class GuildStampReadPlan : DbReadPlan<Dictionary<long, GuildStamp>>
{
    private readonly long[] _roles;
    public GuildStampReadPlan(IEnumerable<long> roles) => _roles = roles.Distinct().ToArray();
    internal override int Bytes => 128 + _roles.Length * 8;
    internal override string Label => "social/guild-stamps";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        var result = new Dictionary<long, GuildStamp>();
        foreach (var role in _roles)
        {
            using var cmd = DbSql.Command(db, tx, """
SELECT m.guild_id, COALESCE(v.revision,0)
FROM guild_member m LEFT JOIN owner_revision v
    ON v.kind='guild' AND v.id=CAST(m.guild_id AS TEXT) AND v.part='state'
WHERE m.role_id=$role
""");
            cmd.Parameters.AddWithValue("$role", role);
            using var r = cmd.ExecuteReader();
            // Only the first row is read. A role with no guild_member row maps to default, Id 0
            // and Revision 0. A member guild with no revision row gets Revision 0 from COALESCE.
            result[role] = r.Read() ? new GuildStamp(r.GetInt64(0), r.GetInt64(1)) : default;
        }
        return result;
    }
}
