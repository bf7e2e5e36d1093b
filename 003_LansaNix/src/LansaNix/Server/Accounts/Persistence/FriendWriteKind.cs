/*
 * FriendWritePlan turns one friend or chat-group request into SQL run inside the caller's SQLite
 * transaction, and also reports which role and entity revision keys that write touches.
 * ResolveRoleWrites must be called before RoleWrites is read. For group kinds given no
 * participants, it loads the group's owner and members through FriendGroupRolesReadPlan with
 * accounts.ReadSync. Execute dispatches on the kind and shares small helpers that bind $a, $b and
 * $time. FriendGroupRolesReadPlan returns the owner followed by the members, or an empty array
 * when the group row is absent.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class FriendWritePlan : DbPlan
{
    /// <summary>
    /// The meaning of _a and _b depends on the kind: group kinds use _a as the group id, and pair
    /// kinds use _a and _b as the two roles.
    /// </summary>
    private readonly FriendWriteKind _kind;
    private readonly long _a;
    private readonly long _b;
    private readonly long _time;
    private readonly int _value;
    private readonly string? _name;
    /// <summary>
    /// Members and participants are copied into arrays and the blob is cloned at construction, so
    /// later changes to the caller's objects do not reach the plan.
    /// </summary>
    private readonly long[] _members;
    private readonly long[] _participants;
    private readonly byte[]? _blob;
    /// <summary>
    /// Stays null until ResolveRoleWrites runs; RoleWrites throws while it is null.
    /// </summary>
    private long[]? _roles;
    internal FriendWritePlan(
        FriendWriteKind kind, long a, long b = 0, long time = 0, int value = 0, string? name = null,
        IEnumerable<long>? members = null, byte[]? blob = null, IEnumerable<long>? participants = null)
    { _kind = kind; _a = a; _b = b; _time = time; _value = value; _name = name; _members = members?.ToArray() ?? []; _participants = participants?.ToArray() ?? []; _blob = blob is null ? null : (byte[])blob.Clone(); }
    /// <summary>
    /// This is a size estimate: 192 base bytes, two per name character, eight per id and the blob
    /// length. For example, name "abc" with 2 members and no blob gives 192+6+16=214.
    /// </summary>
    internal override int Bytes => 192 + (_name?.Length ?? 0) * 2 + (_members.Length + _participants.Length) * 8 + (_blob?.Length ?? 0);
    internal override string Label => "friend/" + _kind;
    internal override void ResolveRoleWrites(AccountStore accounts)
    {
        // A second call keeps the first result, so the group lookup runs at most once per plan.
        if (_roles is not null) return;
        // Group kinds use explicit participants when given. Otherwise they use the stored owner
        // and members, plus _members for ChangeMembers (so newly added roles are included) and
        // plus _b for SetDnd. All other pair kinds keep only positive ids, so (5,0) yields [5].
        _roles = _kind switch
        {
            FriendWriteKind.SaveMetadata => [_a],
            FriendWriteKind.CreateGroup or FriendWriteKind.RecordTeammates => new[] { _a }.Concat(_members).Distinct().ToArray(),
            FriendWriteKind.RenameGroup or FriendWriteKind.DismissGroup or FriendWriteKind.ChangeMembers or FriendWriteKind.SetDnd => _participants.Length != 0 ? _participants.Distinct().ToArray() : accounts.ReadSync<long[]>(new FriendGroupRolesReadPlan(_a)).Concat(_kind == FriendWriteKind.ChangeMembers ? _members : _kind == FriendWriteKind.SetDnd ? [_b] : []).Distinct().ToArray(),
            _ => new[] { _a, _b }.Where(role => role > 0).Distinct().ToArray()
        };
    }
    /// <summary>
    /// SaveMetadata bumps each role's "friend_metadata" revision; every other kind bumps
    /// "friend_relation".
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => new List<RoleRevisionKey>((_roles ?? throw new InvalidOperationException("Friend role participants were not resolved before submission."))
        .Select(role => RevisionStore.Role(role, _kind == FriendWriteKind.SaveMetadata ? "friend_metadata" : "friend_relation")));
    /// <summary>
    /// Group edits also bump the group's "state" revision under id _a. CreateGroup is not listed,
    /// because Execute inserts that row directly at revision 1 once the id exists.
    /// </summary>
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => _kind is FriendWriteKind.RenameGroup or FriendWriteKind.DismissGroup or FriendWriteKind.ChangeMembers or FriendWriteKind.SetDnd
        ? new List<OwnerRevisionKey> { RevisionStore.Entity("friend_group", _a, "state") } : Array.Empty<OwnerRevisionKey>();
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        switch (_kind)
        {
            // On a uniqueness conflict, the older application row is replaced, which refreshes its
            // time.
            case FriendWriteKind.Apply: Exec(db, tx, "INSERT OR REPLACE INTO friend_apply(target,applicant,time) VALUES($a,$b,$time)", _a, _b, _time); break;
            case FriendWriteKind.RemoveApplication: RemoveApplication(db, tx, _a, _b); break;
            case FriendWriteKind.Link:
                // The friendship is stored in both directions. OR IGNORE keeps an existing since
                // value, and pending applications in either direction are cleared.
                Exec(db, tx, "INSERT OR IGNORE INTO friend(owner,other,since) VALUES($a,$b,$time)", _a, _b, _time); Exec(db, tx, "INSERT OR IGNORE INTO friend(owner,other,since) VALUES($a,$b,$time)", _b, _a, _time); RemoveApplication(db, tx, _a, _b); RemoveApplication(db, tx, _b, _a); break;
            case FriendWriteKind.Unlink: Unlink(db, tx, _a, _b); break;
            // The blacklist entry is one-way. The friendship is removed both ways, but only _b's
            // application to _a is deleted.
            case FriendWriteKind.Block: Exec(db, tx, "INSERT OR IGNORE INTO blacklist(owner,other) VALUES($a,$b)", _a, _b); Unlink(db, tx, _a, _b); RemoveApplication(db, tx, _a, _b); break;
            // This removes only the blacklist row; a friendship removed by Block is not restored.
            case FriendWriteKind.Unblock: Exec(db, tx, "DELETE FROM blacklist WHERE owner=$a AND other=$b", _a, _b); break;
            case FriendWriteKind.SaveMetadata:
                // This is an upsert keyed on role, so a second save overwrites the stored data.
                using (var save = DbSql.Command(db, tx, "INSERT INTO friend_metadata(role,data) VALUES($a,$data) ON CONFLICT(role) DO UPDATE SET data=excluded.data"))
                { save.Parameters.AddWithValue("$a", _a); save.Parameters.AddWithValue("$data", _blob); save.ExecuteNonQuery(); }
                break;
            case FriendWriteKind.CreateGroup:
                using (var create = DbSql.Command(db, tx, "INSERT INTO friend_chat_group(owner,name,created) VALUES($a,$name,$time)")) { create.Parameters.AddWithValue("$a", _a); create.Parameters.AddWithValue("$name", _name); create.Parameters.AddWithValue("$time", _time); create.ExecuteNonQuery(); }
                // last_insert_rowid reports the row just inserted on this connection, so it must
                // follow the group insert with no other insert in between.
                long id; using (var last = DbSql.Command(db, tx, "SELECT last_insert_rowid()")) id = (long)last.ExecuteScalar()!;
                using (var revision = DbSql.Command(db, tx, "INSERT INTO owner_revision(kind,id,part,revision) VALUES('friend_group',$id,'state',1)")) { revision.Parameters.AddWithValue("$id", id); revision.ExecuteNonQuery(); }
                // The owner _a becomes a member row only if listed in _members;
                // FriendGroupRolesReadPlan adds the owner separately.
                foreach (var member in _members) MemberChange(db, tx, id, member, true);
                // CreateGroup returns the new group as read back in this transaction, not true.
                return FriendReadPlan.Group(db, tx, id);
            case FriendWriteKind.RenameGroup: using (var rename = DbSql.Command(db, tx, "UPDATE friend_chat_group SET name=$name WHERE id=$a")) { rename.Parameters.AddWithValue("$name", _name); rename.Parameters.AddWithValue("$a", _a); rename.ExecuteNonQuery(); } break;
            // Member rows are deleted before the group row, and both statements run in one
            // command. The 0 fills the unused $b.
            case FriendWriteKind.DismissGroup: Exec(db, tx, "DELETE FROM friend_chat_member WHERE group_id=$a; DELETE FROM friend_chat_group WHERE id=$a", _a, 0); break;
            // A nonzero _value adds every listed member; zero removes them.
            case FriendWriteKind.ChangeMembers: foreach (var member in _members) MemberChange(db, tx, _a, member, _value != 0); break;
            // This changes nothing when _b has no member row in group _a.
            case FriendWriteKind.SetDnd: using (var dnd = DbSql.Command(db, tx, "UPDATE friend_chat_member SET dnd=$value WHERE group_id=$a AND role=$b")) { dnd.Parameters.AddWithValue("$value", _value); dnd.Parameters.AddWithValue("$a", _a); dnd.Parameters.AddWithValue("$b", _b); dnd.ExecuteNonQuery(); } break;
            // Intimacy is updated only for the _a-to-_b direction.
            case FriendWriteKind.SetIntimacy: using (var score = DbSql.Command(db, tx, "UPDATE friend SET intimacy=$value WHERE owner=$a AND other=$b")) { score.Parameters.AddWithValue("$value", _value); score.Parameters.AddWithValue("$a", _a); score.Parameters.AddWithValue("$b", _b); score.ExecuteNonQuery(); } break;
            case FriendWriteKind.RecordTeammates:
                foreach (var member in _members)
                {
                    // Each teammate pair is written in both directions, and an existing pair just
                    // gets the newer last_seen.
                    Exec(db, tx, "INSERT INTO recent_team_peer(owner,other,last_seen) VALUES($a,$b,$time) ON CONFLICT(owner,other) DO UPDATE SET last_seen=excluded.last_seen", _a, member, _time);
                    Exec(db, tx, "INSERT INTO recent_team_peer(owner,other,last_seen) VALUES($a,$b,$time) ON CONFLICT(owner,other) DO UPDATE SET last_seen=excluded.last_seen", member, _a, _time);
                }
                break;
            default: throw new ArgumentOutOfRangeException();
        }
        // Every kind except CreateGroup returns true.
        return true;
    }
    /// <summary>
    /// All three parameters are always bound; statements that do not use $time or $b ignore them.
    /// </summary>
    private static void Exec(SqliteConnection db, SqliteTransaction tx, string sql, long a, long b, long time = 0)
    { using var command = DbSql.Command(db, tx, sql); command.Parameters.AddWithValue("$a", a); command.Parameters.AddWithValue("$b", b); command.Parameters.AddWithValue("$time", time); command.ExecuteNonQuery(); }
    private static void RemoveApplication(SqliteConnection db, SqliteTransaction tx, long target, long applicant) => Exec(db, tx, "DELETE FROM friend_apply WHERE target=$a AND applicant=$b", target, applicant);
    private static void Unlink(SqliteConnection db, SqliteTransaction tx, long a, long b)
    { Exec(db, tx, "DELETE FROM friend WHERE owner=$a AND other=$b", a, b); Exec(db, tx, "DELETE FROM friend WHERE owner=$a AND other=$b", b, a); }
    private static void MemberChange(SqliteConnection db, SqliteTransaction tx, long id, long role, bool add)
    { Exec(db, tx, add ? "INSERT OR IGNORE INTO friend_chat_member(group_id,role) VALUES($a,$b)" : "DELETE FROM friend_chat_member WHERE group_id=$a AND role=$b", id, role); }
}

/// <summary>
/// Used by ResolveRoleWrites to find the roles to notify for a group change.
/// </summary>
internal sealed class FriendGroupRolesReadPlan : DbReadPlan
{
    private long _group;
    public FriendGroupRolesReadPlan(long group) => _group = group;
    internal override int Bytes => 128;
    internal override string Label => "friend/read-group-roles";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using var owner = DbSql.Command(db, tx, "SELECT owner FROM friend_chat_group WHERE id=$group"); owner.Parameters.AddWithValue("$group", _group);
        // A missing group yields an empty array, so the caller ends up with only the explicit
        // extra roles.
        if (owner.ExecuteScalar() is not long ownerRole) return Array.Empty<long>();
        using var command = DbSql.Command(db, tx, "SELECT role FROM friend_chat_member WHERE group_id=$group");
        command.Parameters.AddWithValue("$group", _group);
        using var reader = command.ExecuteReader();
        var roles = new List<long> { ownerRole };
        while (reader.Read()) roles.Add(reader.GetInt64(0));
        // Distinct removes the owner when it also appears as a member, keeping the owner first.
        return roles.Distinct().ToArray();
    }
}
