/*
 * Reads a role's progression columns and stamps them with the role's revision vector, both within
 * the same transaction.
 */
namespace LansaNix.Server.Accounts.Persistence;

internal sealed class RoleProgressReadPlan(long role) : DbReadPlan<RoleProgress>
{
    internal override int Bytes => 128;
    internal override string Label => "role/read-progress";

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        using var command = DbSql.Command(
            db,
            tx,
            "SELECT career,level,job_level,exp,job_exp,stats,bonus_points,currency,starter_kit,skills,skill_bar,paragon_level,paragon_exp FROM role WHERE id=$id"
        );
        command.Parameters.AddWithValue("$id", role);
        using var reader = command.ExecuteReader();
        // A missing role is an error, not an empty result.
        if (!reader.Read())
            throw new InvalidOperationException($"no role {role}");
        var progress = RoleStore.ReadProgress(reader);
        // The reader is closed before the nested revision read runs its own command on the same
        // connection and transaction.
        reader.Close();
        progress.SourceRevision = (RoleRevisionVector)new RoleRevisionReadPlan(role).Execute(db, tx);
        return progress;
    }
}
