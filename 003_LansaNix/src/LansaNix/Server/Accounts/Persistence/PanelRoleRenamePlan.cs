/*
 * Renames a live role from the admin panel. It checks that the role exists and is not deleted,
 * rejects the name if any other role holds it, updates the row, and writes an audit entry with the
 * old and new names, all within the given transaction.
 */
using Microsoft.Data.Sqlite;
using System.Text;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class PanelRoleRenamePlan(long role, string name, string admin, long now) : DbPlan<PanelRoleResult>
{
    internal override int Bytes => 256 + Encoding.UTF8.GetByteCount(name + admin);
    internal override string Label => "panel/role-rename";
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => [RevisionStore.Role(role, "identity")];
    /// <summary>
    /// The identity revision key is reported as written only when the rename happened; Missing and
    /// NameTaken report none.
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey> MutatedRoleWrites(object? result) => result is PanelRoleResult.Done ? RoleWrites : [];
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var find = DbSql.Command(db, tx, "SELECT name FROM role WHERE id=$id AND deleted_time=0");
        find.Parameters.AddWithValue("$id", role);
        // The old name is read first because the audit detail needs it, for example "Aria =>
        // Bren".
        if (find.ExecuteScalar() is not string old) return PanelRoleResult.Missing;
        if (PanelRoleNames.Taken(db, tx, name, role)) return PanelRoleResult.NameTaken;
        using var q = DbSql.Command(db, tx, "UPDATE role SET name=$name WHERE id=$id AND deleted_time=0");
        q.Parameters.AddWithValue("$name", name); q.Parameters.AddWithValue("$id", role); q.ExecuteNonQuery();
        AdminAudit.Insert(db, tx, now, admin, AdminAudit.CharacterRename, AdminAudit.Character(name, role), old + " => " + name);
        return PanelRoleResult.Done;
    }
}
