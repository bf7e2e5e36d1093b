/*
 * Lists up to 100 deleted roles of one account with their pre-deletion names, then marks for each
 * whether that name is still free, so a panel can show which roles can be restored without a name
 * clash.
 */
using Microsoft.Data.Sqlite;
using System.Collections.Generic;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class DeletedRolesRead(string account) : DbReadPlan<List<DeletedRoleRow>>
{
    internal override int Bytes => 4096;
    internal override string Label => "panel/deleted-roles";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var q = DbSql.Command(db, tx, "SELECT id,name,career,level,deleted_time FROM role WHERE account=$account AND deleted_time>0 ORDER BY deleted_time DESC, id DESC LIMIT 100");
        q.Parameters.AddWithValue("$account", account);
        var roles = new List<DeletedRoleRow>();
        using (var reader = q.ExecuteReader())
            while (reader.Read())
                roles.Add(new(reader.GetInt64(0), PanelRoleNames.Original(reader.GetString(1), reader.GetInt64(0)), reader.GetInt32(2), reader.GetInt32(3), reader.GetInt64(4), false));
        // NameFree starts false and is set here with one extra lookup per row; the lookup skips
        // the row's own id, so the role's own record never blocks it.
        return roles.Select(r => r with { NameFree = !PanelRoleNames.Taken(db, tx, r.Name, r.Id) }).ToList();
    }
}
