/*
 * Deletes a guild after keeping a recovery snapshot of it. The current state is read, the escrowed
 * materials are added back into it, and the result is inserted into guild_recovery with a
 * millisecond UTC timestamp. The actual delete is then delegated to an inner GuildDeletePlan.
 * Revision keys and role write resolution are forwarded to that inner plan, so ResolveRoleWrites
 * must run before RoleWrites is read.
 */
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

sealed class GuildRecoverDeletePlan(long guild, long escrowMaterials) : DbPlan
{
    long _guild = guild;
    long _escrowMaterials = escrowMaterials;
    readonly GuildDeletePlan deletion = new(guild);
    internal override int Bytes => 256;
    internal override string Label => "guild/recover-delete";
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => deletion.EntityWrites;
    internal override void ResolveRoleWrites(AccountStore accounts)
        => deletion.ResolveRoleWrites(accounts);
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => deletion.RoleWrites;
    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        DbWriter.AfterJob(WrittenCache.Guild);
        using var read = DbSql.Command(db, tx,
            "SELECT state FROM guild WHERE id=$id");
        read.Parameters.AddWithValue("$id", _guild);
        // If the guild row is already gone, the plan throws before any capture or delete is
        // attempted.
        if (read.ExecuteScalar() is not byte[] bytes)
            throw new InvalidOperationException(
                "Guild disappeared before recovery capture.");
        var state = JsonSerializer.Deserialize<GuildStore.State>(bytes)!;
        // For example, 500 stored materials plus 120 in escrow are captured as 620; on long
        // overflow, checked throws instead of wrapping.
        state.Materials = checked(state.Materials + _escrowMaterials);
        // guild_id is the primary key of guild_recovery, so a second capture for the same guild
        // fails on the constraint.
        using var capture = DbSql.Command(db, tx, """
            INSERT INTO guild_recovery(guild_id,state,created_ms)
            VALUES($id,$state,$now)
            """);
        capture.Parameters.AddWithValue("$id", _guild);
        capture.Parameters.AddWithValue("$state", JsonSerializer.SerializeToUtf8Bytes(state));
        capture.Parameters.AddWithValue("$now", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        if (capture.ExecuteNonQuery() != 1)
            throw new InvalidOperationException(
                "Guild disappeared before recovery capture.");
        // The result is whatever the inner delete returns.
        return deletion.Execute(db, tx);
    }
}
