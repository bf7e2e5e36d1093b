/*
 * Builds per-role social views on one connection and transaction. Each view is a list of friends,
 * applicants, blacklist entries and reverse blacklist entries, plus an intimacy value per friend.
 * The snapshot read adds the role projection and its revision vector, and turns a missing or
 * deleted role into null. The friend write wrapper runs another plan first and then returns the
 * affected roles' relation rows as JSON. The tombstone read returns the raw rows for a single
 * role. Every path shares ReadRows.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed record SocialSnapshot(Role Role, RoleRevisionVector Vector,
    long[] Friends, long[] Applicants, long[] Blacklist, long[] BlacklistedBy,
    IReadOnlyDictionary<long, int> Intimacy);
internal sealed record SocialRelationRows(
    long[] Friends, long[] Applicants, long[] Blacklist, long[] BlacklistedBy,
    Dictionary<long, int> Intimacy);

internal sealed class SocialSnapshotReadPlan : DbReadPlan<Dictionary<long, SocialSnapshot?>>
{
    private readonly long[] _roles;
    public SocialSnapshotReadPlan(IEnumerable<long> roles) => _roles = roles.Distinct().ToArray();
    internal override int Bytes => 128 + _roles.Length * 8;
    internal override string Label => "social/snapshot";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        var result = new Dictionary<long, SocialSnapshot?>();
        foreach (var role in _roles)
        {
            var found = new RoleProjectionRead(RoleProjectionKind.ById, null, role).Execute(db, tx) as List<Role>;
            var projection = found?.FirstOrDefault();
            // A role with no projection maps to null and skips the revision and relation reads.
            if (projection is null) { result[role] = null; continue; }
            var vector = (RoleRevisionVector)new RoleRevisionReadPlan(role).Execute(db, tx);
            // A role that still has a projection but whose revision vector is flagged Deleted also
            // maps to null.
            if (vector.Deleted) { result[role] = null; continue; }
            var rows = SocialFriendWritePlan.ReadRows(db, tx, role);
            result[role] = new SocialSnapshot(projection, vector,
                rows.Friends, rows.Applicants, rows.Blacklist, rows.BlacklistedBy, rows.Intimacy);
        }
        return result;
    }
}

internal sealed class SocialFriendWritePlan : DbPlan
{
    private DbPlan _inner;
    private readonly long[] _roles;
    public SocialFriendWritePlan(DbPlan inner, IEnumerable<long> roles)
    {
        _inner = inner;
        _roles = roles.Distinct().ToArray();
    }
    /// <summary>
    /// The size estimate is the inner plan's estimate plus 128 plus 8 per role. For example, an
    /// inner estimate of 200 with 3 roles gives 552.
    /// </summary>
    internal override int Bytes => _inner.Bytes + 128 + _roles.Length * 8;
    internal override string Label => "social/friend-write";
    /// <summary>
    /// Role-write tracking is delegated entirely to the wrapped plan, and the wrapper adds no keys
    /// of its own.
    /// </summary>
    internal override void ResolveRoleWrites(AccountStore accounts) => _inner.ResolveRoleWrites(accounts);
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => _inner.RoleWrites;
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        _inner.Execute(db, tx);
        // The inner plan has already executed, so these reads see its changes within the same
        // transaction.
        var beforeMutation = _roles.ToDictionary(role => role, role => ReadRows(db, tx, role));
        // The returned value is UTF-8 JSON of a role-to-rows dictionary, and the inner plan's own
        // result is discarded.
        return System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(beforeMutation);
    }
    internal static SocialRelationRows ReadRows(SqliteConnection db, SqliteTransaction tx, long role)
    {
        // All four lists use the same fixed FriendReadPlan arguments. Intimacy is read once per
        // friend, so cost grows with the friend count.
        long[] read(FriendReadKind kind) => ((List<long>)new FriendReadPlan(kind, role, 0L, 100, 0L).Execute(db, tx)).ToArray();
        var friends = read(FriendReadKind.Friends);
        var intimacy = friends.ToDictionary(friend => friend,
            friend => (int)new FriendReadPlan(FriendReadKind.Intimacy, role, friend, 100, 0L).Execute(db, tx));
        return new SocialRelationRows(friends, read(FriendReadKind.Applicants),
            read(FriendReadKind.Blacklist), read(FriendReadKind.BlacklistedBy), intimacy);
    }
}

internal sealed class TombstoneSocialReadPlan : DbReadPlan<SocialRelationRows>
{
    private readonly long _role;
    public TombstoneSocialReadPlan(long role) => _role = role;
    internal override int Bytes => 128;
    internal override string Label => "social/tombstone-read";
    /// <summary>
    /// Reads the rows without the projection and deletion checks that the snapshot read applies.
    /// </summary>
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
        => SocialFriendWritePlan.ReadRows(db, tx, _role);
}
