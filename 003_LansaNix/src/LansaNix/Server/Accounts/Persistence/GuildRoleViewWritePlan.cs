/*
 * Overwrites a role's guild_info column with a protobuf DBRoleGuildInfo that is serialized when
 * the plan is built. When generated is set, the stored GuildId is replaced at execution time. The
 * new value is the guild_id that guild_member currently holds for the role. The plan declares the
 * role's guild_info revision key as its only role write.
 */
using Google.Protobuf;

namespace LansaNix.Server.Accounts.Persistence;

sealed class GuildRoleViewWritePlan(
    long role,
    Romsg.DBRoleGuildInfo view,
    bool generated) : DbPlan
{
    long _role = role;
    bool _generated = generated;
    readonly byte[] value = view.ToByteArray();

    internal override int Bytes => 128 + value.Length;
    internal override string Label => "guild/role-view";
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites
        => [RevisionStore.Role(_role, "guild_info")];

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        var output = value;
        if (_generated)
        {
            // This lookup runs only on the generated path; otherwise the constructed bytes are
            // written unchanged.
            using var read = DbSql.Command(db, tx, "SELECT guild_id FROM guild_member WHERE role_id=$role");
            read.Parameters.AddWithValue("$role", _role);
            var projected = Romsg.DBRoleGuildInfo.Parser.ParseFrom(value);
            // ExecuteScalar gives null when the role has no membership row, and the cast then
            // sends it to the throw.
            projected.GuildId = (long?)read.ExecuteScalar()
                ?? throw new InvalidOperationException("Created guild lost membership.");
            output = projected.ToByteArray();
        }
        using var cmd = DbSql.Command(db, tx, "UPDATE role SET guild_info=$state WHERE id=$role");
        cmd.Parameters.AddWithValue("$role", _role);
        cmd.Parameters.AddWithValue("$state", output);
        // A missing role row is an error rather than a silent no-op.
        if (cmd.ExecuteNonQuery() != 1)
            throw new InvalidOperationException("Guild member role disappeared.");
        return 1;
    }
}
