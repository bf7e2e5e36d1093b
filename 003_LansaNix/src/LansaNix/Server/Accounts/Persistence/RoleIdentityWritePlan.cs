/*
 * Carries one identity-level change to a role row and runs it as SQL inside the caller's
 * transaction: allocating an instance number, creating, soft-deleting, stamping login time or
 * saving position. The kind chosen at construction decides which constructor arguments are used,
 * which revision keys RoleWrites claims and which branch Execute takes. Create is the only kind
 * allowed to change a role without claiming a revision, since the role and its revision rows do
 * not exist until it runs; it then writes a lifecycle row and a version-0 revision row for each
 * part. Execute returns a number, a bool, a Role or null, depending on the kind.
 */
namespace LansaNix.Server.Accounts.Persistence;

internal sealed class RoleIdentityWritePlan : DbPlan
{
    private readonly RoleIdentityWriteKind _kind;
    private readonly long _id, _now, _scene;
    private readonly string? _account, _name;
    private readonly int _area, _sex, _career, _hair;
    private readonly float _x, _y, _z, _face;

    /// <summary>
    /// Arguments that a kind does not use keep their defaults and are ignored.
    /// </summary>
    internal RoleIdentityWritePlan(
        RoleIdentityWriteKind kind, long id = 0, long now = 0, long scene = 0,
        string? account = null, string? name = null, int area = 0, int sex = 0,
        int career = 0, int hair = 0, float x = 0, float y = 0, float z = 0, float face = 0)
        => (_kind, _id, _now, _scene, _account, _name, _area, _sex, _career, _hair, _x, _y, _z, _face)
           = (kind, id, now, scene, account, name, area, sex, career, hair, x, y, z, face);

    /// <summary>
    /// Size estimate: 192 plus two per character of account and name.
    /// </summary>
    internal override int Bytes
        => 192 + (_account?.Length ?? 0) * 2 + (_name?.Length ?? 0) * 2;

    internal override string Label => $"role/{_kind}";

    internal override bool AllowsUnversionedRoleMutation
        => _kind == RoleIdentityWriteKind.Create;

    /// <summary>
    /// Delete and TouchLogin claim the identity revision, and Position claims public_position.
    /// AllocateInstance and Create claim none.
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites
        => _kind switch
        {
            RoleIdentityWriteKind.Delete or RoleIdentityWriteKind.TouchLogin
                => [RevisionStore.Role(_id, "identity")],
            RoleIdentityWriteKind.Position
                => [RevisionStore.Role(_id, "public_position")],
            _ => [],
        };

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        switch (_kind)
        {
            case RoleIdentityWriteKind.AllocateInstance:
            {
                using Microsoft.Data.Sqlite.SqliteCommand allocation = DbSql.Command(db, tx,
                    "INSERT INTO server_state(key,value) VALUES ('instance_sequence',$first)\r\nON CONFLICT(key) DO UPDATE SET value=CAST(value AS INTEGER)+1 RETURNING value");
                // The first allocation stores $first and returns it. Every later allocation adds
                // one to the stored value and returns the new value, so the numbers count up from
                // $first.
                allocation.Parameters.AddWithValue("$first", 1125899906842625L);
                return Convert.ToInt64(allocation.ExecuteScalar());
            }
            case RoleIdentityWriteKind.Delete:
            {
                using Microsoft.Data.Sqlite.SqliteCommand command = DbSql.Command(db, tx, "UPDATE role SET deleted_time=$now,name=name || '~' || id WHERE id=$id AND account=$account AND deleted_time=0");
                command.Parameters.AddWithValue("$now", _now);
                command.Parameters.AddWithValue("$id", _id);
                command.Parameters.AddWithValue("$account", _account!);
                // No match means the role is missing, belongs to another account or is already
                // deleted, and this is reported as false.
                if (command.ExecuteNonQuery() != 1)
                    return false;
                using Microsoft.Data.Sqlite.SqliteCommand lifecycle = DbSql.Command(db, tx,
                    "UPDATE role_lifecycle SET epoch=epoch+1,deleted=1 WHERE role_id=$id AND deleted=0");
                lifecycle.Parameters.AddWithValue("$id", _id);
                // The role row is already marked deleted at this point, so a lifecycle row that is
                // missing or already deleted is raised as a conflict rather than reported as
                // success.
                if (lifecycle.ExecuteNonQuery() != 1)
                    throw new RolePlanConflictException();
                return true;
            }
            case RoleIdentityWriteKind.Create:
            {
                using var command = DbSql.Command(
                    db,
                    tx,
                    _scene > 0
                        ? "INSERT INTO role(account,area,name,sex,career,level,hair,create_time,last_login_time,\r\n    scene_entry,pos_x,pos_y,pos_z,face)\r\nVALUES($account,$area,$name,$sex,$career,1,$hair,$now,$now,$scene,$x,$y,$z,$face) RETURNING *"
                        : "INSERT INTO role(account,area,name,sex,career,level,hair,create_time,last_login_time)\r\nVALUES($account,$area,$name,$sex,$career,1,$hair,$now,$now) RETURNING *"
                );
                if (_scene > 0)
                {
                    command.Parameters.AddWithValue("$scene", _scene);
                    command.Parameters.AddWithValue("$x", _x);
                    command.Parameters.AddWithValue("$y", _y);
                    command.Parameters.AddWithValue("$z", _z);
                    command.Parameters.AddWithValue("$face", _face);
                }
                command.Parameters.AddWithValue("$account", _account!);
                command.Parameters.AddWithValue("$area", _area);
                command.Parameters.AddWithValue("$name", _name!);
                command.Parameters.AddWithValue("$sex", _sex);
                command.Parameters.AddWithValue("$career", _career);
                command.Parameters.AddWithValue("$hair", _hair);
                command.Parameters.AddWithValue("$now", _now);
                Role row;
                try
                {
                    // RETURNING * gives back the inserted row, and Single requires exactly one.
                    row = RoleStore.Read(command).Single();
                }
                catch (Microsoft.Data.Sqlite.SqliteException exception)
                            when (exception.SqliteErrorCode == 19)
                    // SQLITE_CONSTRAINT: the create raced another insert
                    // past the availability read.
                    { return null!; }

                // A fresh lifecycle and fresh keyspace: every part's first
                // version is 0.
                using var lifecycle = DbSql.Command(
                    db, tx,
                    "INSERT INTO role_lifecycle(role_id,epoch,deleted) VALUES($id,1,0)");
                // Epoch starts at 1 for the new role, and Delete later increments it.
                lifecycle.Parameters.AddWithValue("$id", row.Id);
                lifecycle.ExecuteNonQuery();
                // One revision row is written per blob column and per additional part, so each
                // part a later write can claim already has a revision row.
                foreach (string part in RoleColumns.Blobs.Concat(RevisionStore.AdditionalParts))
                {
                    using var revision = DbSql.Command(
                        db, tx,
                        "INSERT INTO owner_revision(kind,id,part,revision) VALUES('role',$id,$part,0)");
                    revision.Parameters.AddWithValue("$id", row.Id);
                    revision.Parameters.AddWithValue("$part", part);
                    revision.ExecuteNonQuery();
                }
                return row;
            }
            case RoleIdentityWriteKind.TouchLogin:
            {
                using Microsoft.Data.Sqlite.SqliteCommand command = DbSql.Command(db, tx, "UPDATE role SET last_login_time=$now WHERE id=$id");
                command.Parameters.AddWithValue("$now", _now);
                command.Parameters.AddWithValue("$id", _id);
                // Returns the number of rows changed, which is 0 when no role has this id. Unlike
                // Delete, no account or deleted_time filter applies.
                return command.ExecuteNonQuery();
            }
            case RoleIdentityWriteKind.Position:
            {
                using Microsoft.Data.Sqlite.SqliteCommand command = DbSql.Command(db, tx, "UPDATE role SET scene_entry=$scene,pos_x=$x,pos_y=$y,pos_z=$z,face=$face WHERE id=$id");
                command.Parameters.AddWithValue("$scene", _scene);
                command.Parameters.AddWithValue("$x", _x);
                command.Parameters.AddWithValue("$y", _y);
                command.Parameters.AddWithValue("$z", _z);
                command.Parameters.AddWithValue("$face", _face);
                command.Parameters.AddWithValue("$id", _id);
                // Returns the number of rows changed, which is 0 for an unknown id. A deleted role
                // is still updated.
                return command.ExecuteNonQuery();
            }
            default:
                // Reached only for a kind value that has no branch here.
                throw new ArgumentOutOfRangeException();
        }
    }
}
