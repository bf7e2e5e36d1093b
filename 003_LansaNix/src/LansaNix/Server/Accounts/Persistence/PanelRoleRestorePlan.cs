/*
 * Restores a soft-deleted role. It reads the stored name and owning account and recovers the
 * pre-deletion name, then refuses if another role now holds that name. Otherwise it clears
 * deleted_time while writing the recovered name back, bumps the role's lifecycle epoch, and writes
 * an audit entry naming the role and its owner.
 */
using Microsoft.Data.Sqlite;
using System.Text;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class PanelRoleRestorePlan(long role, string admin, long now) : DbPlan<PanelRoleResult>
{
    internal override int Bytes => 256 + Encoding.UTF8.GetByteCount(admin);
    internal override string Label => "panel/role-restore";
    internal override bool AllowsUnversionedRoleMutation => true;
    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var find = DbSql.Command(db, tx, "SELECT name,account FROM role WHERE id=$id AND deleted_time>0");
        find.Parameters.AddWithValue("$id", role);
        string stored, owner;
        // The reader is disposed at the end of this block, before the update commands run on the
        // same connection.
        using (var reader = find.ExecuteReader())
        {
            if (!reader.Read()) return PanelRoleResult.Missing;
            var current = reader.GetString(0);
            owner = reader.GetString(1);
            stored = current;
        }
        var name = PanelRoleNames.Original(stored, role);
        if (PanelRoleNames.Taken(db, tx, name, role)) return PanelRoleResult.NameTaken;
        using var q = DbSql.Command(db, tx, "UPDATE role SET deleted_time=0, name=$name WHERE id=$id AND deleted_time>0");
        q.Parameters.AddWithValue("$name", name); q.Parameters.AddWithValue("$id", role); q.ExecuteNonQuery();
        using var bump = DbSql.Command(db, tx, "UPDATE role_lifecycle SET epoch=epoch+1, deleted=0 WHERE role_id=$id AND deleted=1");
        bump.Parameters.AddWithValue("$id", role);
        // Exactly one lifecycle row must flip from deleted to live; any other count throws instead
        // of returning Done.
        if (bump.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
        AdminAudit.Insert(db, tx, now, admin, AdminAudit.CharacterRestore, AdminAudit.Character(name, role), name + " of " + owner);
        return PanelRoleResult.Done;
    }
}
