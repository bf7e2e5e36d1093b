/*
 * Turns friend, blacklist, application, intimacy, chat-group and teammate operations into
 * FriendReadPlan and FriendWritePlan objects and runs them through a shared AccountStore. Reads
 * and plain writes pass straight to the store. Many async writes go through CommitOwnedAsync
 * instead. It builds a RoleItemPlanBuilder, records the current revision of every participating
 * role and, for group edits, of the group's state entity, and then commits the write as one plan.
 * SaveMetadata and SetIntimacy can also be queued into a builder the caller supplies, so they land
 * only when that builder commits.
 */
using Google.Protobuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Romsg;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Accounts;

public sealed class FriendStore
{
    /// <summary>
    /// Every read and write in this class goes through this one store.
    /// </summary>
    private readonly AccountStore _accounts;
    public FriendStore(AccountStore accounts) { _accounts = accounts; }
    /// <summary>
    /// Packs the kind, up to two ids, a row limit and a time cutoff into one read plan. Queries
    /// that need fewer values leave the defaults: b 0, max 100, cutoff 0.
    /// </summary>
    private T Read<T>(FriendReadKind kind, long a, long b = 0, int max = 100, long cutoff = 0) => _accounts.ReadSync<T>(new FriendReadPlan(kind, a, b, max, cutoff));
    private Task<T> ReadAsync<T>(FriendReadKind kind, long a, long b = 0, int max = 100, long cutoff = 0) => _accounts.ReadAsync<T>(new FriendReadPlan(kind, a, b, max, cutoff));
    /// <summary>
    /// The bool returned by the legacy write is discarded, so the sync write methods give the
    /// caller no result.
    /// </summary>
    private void Write(FriendWritePlan plan) => _accounts.WriteLegacySync<bool>(plan);
    private Task<bool> WriteAsync(FriendWritePlan plan) => _accounts.WriteLegacyAsync<bool>(plan);
    public List<long> Friends(long role) => Read<List<long>>(FriendReadKind.Friends, role);
    public Task<List<long>> FriendsAsync(long role) => ReadAsync<List<long>>(FriendReadKind.Friends, role);
    public List<long> Applicants(long role) => Read<List<long>>(FriendReadKind.Applicants, role);
    public Task<List<long>> ApplicantsAsync(long role) => ReadAsync<List<long>>(FriendReadKind.Applicants, role);
    public List<long> Blacklist(long role) => Read<List<long>>(FriendReadKind.Blacklist, role);
    public Task<List<long>> BlacklistAsync(long role) => ReadAsync<List<long>>(FriendReadKind.Blacklist, role);
    public List<long> BlacklistedBy(long role) => Read<List<long>>(FriendReadKind.BlacklistedBy, role);
    public Task<List<long>> BlacklistedByAsync(long role) => ReadAsync<List<long>>(FriendReadKind.BlacklistedBy, role);
    public bool AreFriends(long a, long b) => Read<bool>(FriendReadKind.AreFriends, a, b);
    public Task<bool> AreFriendsAsync(long a, long b) => ReadAsync<bool>(FriendReadKind.AreFriends, a, b);
    /// <summary>
    /// The argument order is target first, then applicant, the same as Apply and RemoveApplication.
    /// </summary>
    public bool HasApplied(long target, long applicant) => Read<bool>(FriendReadKind.HasApplied, target, applicant);
    public Task<bool> HasAppliedAsync(long target, long applicant) => ReadAsync<bool>(FriendReadKind.HasApplied, target, applicant);
    public bool Blocks(long owner, long other) => Read<bool>(FriendReadKind.Blocks, owner, other);
    public Task<bool> BlocksAsync(long owner, long other) => ReadAsync<bool>(FriendReadKind.Blocks, owner, other);
    /// <summary>
    /// Apply stores the current Unix time in seconds; RemoveApplication passes no timestamp.
    /// </summary>
    public void Apply(long target, long applicant) => Write(new FriendWritePlan(FriendWriteKind.Apply, target, applicant, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
    public Task ApplyAsync(long target, long applicant) => WriteAsync(new FriendWritePlan(FriendWriteKind.Apply, target, applicant, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
    public void RemoveApplication(long target, long applicant) => Write(new FriendWritePlan(FriendWriteKind.RemoveApplication, target, applicant));
    public Task RemoveApplicationAsync(long target, long applicant) => WriteAsync(new FriendWritePlan(FriendWriteKind.RemoveApplication, target, applicant));
    public void Link(long a, long b) => Write(new FriendWritePlan(FriendWriteKind.Link, a, b, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
    public Task LinkAsync(long a, long b) => WriteAsync(new FriendWritePlan(FriendWriteKind.Link, a, b, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
    public void Unlink(long a, long b) => Write(new FriendWritePlan(FriendWriteKind.Unlink, a, b));
    public Task UnlinkAsync(long a, long b) => WriteAsync(new FriendWritePlan(FriendWriteKind.Unlink, a, b));
    /// <summary>
    /// Blocking is one-directional: owner is the one who blocks, matching the order in Blocks and
    /// Blacklist.
    /// </summary>
    public void Block(long owner, long other) => Write(new FriendWritePlan(FriendWriteKind.Block, owner, other));
    public Task BlockAsync(long owner, long other) => WriteAsync(new FriendWritePlan(FriendWriteKind.Block, owner, other));
    public void Unblock(long owner, long other) => Write(new FriendWritePlan(FriendWriteKind.Unblock, owner, other));
    public Task UnblockAsync(long owner, long other) => WriteAsync(new FriendWritePlan(FriendWriteKind.Unblock, owner, other));
    public DBFriendSystemInfo LoadMetadata(long role)
    {
        // The metadata read returns the stored protobuf bytes, which may be null, together with
        // the role's chat groups. A null payload gives an empty message instead of a parse.
        var (payload, groups) = Read<(byte[]? Payload, IReadOnlyList<ChatGroup> Groups)>(FriendReadKind.Metadata, role); var data = payload is null ? new DBFriendSystemInfo() : DBFriendSystemInfo.Parser.ParseFrom(payload);
        // Missing nested messages are replaced with new instances, so callers can use these fields
        // without null checks.
        data.RecentlyChats ??= new();
        data.TopChats ??= new();
        data.FriendPartitions ??= new();
        data.RecentlyData ??= new();
        // Group id lists are always rebuilt from the group rows, never taken from the stored
        // payload. Example: role 7 is in groups 10 (owner 7) and 11 (owner 9), giving GroupIds
        // [10, 11] and OwnerGroupIds [10].
        data.GroupIds.Clear();
        data.OwnerGroupIds.Clear();
        foreach (var group in groups)
        {
            data.GroupIds.Add(group.Id);
            if (group.Owner == role)
            {
                data.OwnerGroupIds.Add(group.Id);
            }
        }

        return data;
    }
    public async Task<DBFriendSystemInfo> LoadMetadataAsync(long role)
    {
        // Mirrors LoadMetadata step for step, so a change to one must be made in the other.
        var (payload, groups) = await ReadAsync<(byte[]? Payload, IReadOnlyList<ChatGroup> Groups)>(FriendReadKind.Metadata, role); var data = payload is null ? new DBFriendSystemInfo() : DBFriendSystemInfo.Parser.ParseFrom(payload);
        data.RecentlyChats ??= new();
        data.TopChats ??= new();
        data.FriendPartitions ??= new();
        data.RecentlyData ??= new();
        data.GroupIds.Clear();
        data.OwnerGroupIds.Clear();
        foreach (var group in groups)
        {
            data.GroupIds.Add(group.Id);
            if (group.Owner == role)
            {
                data.OwnerGroupIds.Add(group.Id);
            }
        }

        return data;
    }
    /// <summary>
    /// With no builder the payload is written at once. With a builder it is only queued, and is
    /// stored when the caller commits that builder.
    /// </summary>
    public void SaveMetadata(long role, DBFriendSystemInfo data, RoleItemPlanBuilder? transaction = null)
    {
        var payload = data.ToByteArray();
        if (transaction is null)
        {
            Write(new FriendWritePlan(FriendWriteKind.SaveMetadata, role, 0, 0, 0, null, null, payload));
        }
        else
        {
            transaction.FriendMetadata(role, payload);
        }
    }
    /// <summary>
    /// The role is the only participant, so the save is committed against that role's revision as
    /// read just before.
    /// </summary>
    public Task<bool> SaveMetadataAsync(long role, DBFriendSystemInfo data) => CommitOwnedAsync<bool>(new FriendWritePlan(FriendWriteKind.SaveMetadata, role, 0, 0, 0, null, null, data.ToByteArray()), new[] { role });
    /// <summary>
    /// Builds a one-write plan tied to the revisions of its participants and, if groupId is
    /// positive, of the group's state entity. The result is looked up in the commit output by the
    /// handle that Add returned, then cast to T.
    /// </summary>
    private async Task<T> CommitOwnedAsync<T>(FriendWritePlan write, IEnumerable<long> participants, long groupId = 0)
    {
        var plan = new RoleItemPlanBuilder(_accounts);
        // Ids of zero or less are skipped and duplicates are read once. The revision reads are
        // awaited one after another.
        foreach (var role in participants.Where(role => role > 0).Distinct())
        {
            plan.ExpectRole(await _accounts.ReadAsync<RoleRevisionVector>(new RoleRevisionReadPlan(role)));
        }

        if (groupId > 0)
        {
            // The group's state key is built from the "friend_group" prefix, the numeric group id
            // and "state". Its owner revision is captured alongside the role revisions.
            var group = RevisionStore.Entity("friend_group", groupId, "state");
            plan.CaptureEntity(group, await _accounts.ReadAsync<OwnerRevisionValue>(new OwnerRevisionReadPlan(group)));
        }

        var result = plan.Add(write);
        var committed = await plan.CommitAsync(_accounts, write.Label);
        return (T)committed[result];
    }
    /// <summary>
    /// Id is a string, although lookups parse it as a positive long.
    /// </summary>
    public sealed record class ChatGroup(string Id, long Owner, string Name, long Created, IReadOnlyList<ChatMember> Members);
    public sealed record class ChatMember(long Role, bool Dnd);
    /// <summary>
    /// An id that is not a positive long, such as "0" or "abc", returns null without a read. A
    /// found row gets its Id replaced with the caller's string.
    /// </summary>
    public ChatGroup? Group(string id) => long.TryParse(id, out var value) && value > 0 ? Read<ChatGroup?>(FriendReadKind.Group, value) is { } row ? row with { Id = id } : null : null;
    public async Task<ChatGroup?> GroupAsync(string id) => long.TryParse(id, out var value) && value > 0 ? await ReadAsync<ChatGroup?>(FriendReadKind.Group, value) is { } row ? row with { Id = id } : null : null;
    public IReadOnlyList<ChatGroup> GroupsFor(long role) => Read<IReadOnlyList<ChatGroup>>(FriendReadKind.GroupsFor, role);
    public Task<IReadOnlyList<ChatGroup>> GroupsForAsync(long role) => ReadAsync<IReadOnlyList<ChatGroup>>(FriendReadKind.GroupsFor, role);
    /// <summary>
    /// The sync version writes directly with no revision checks. The async version uses the members
    /// collection alone as its participants.
    /// </summary>
    public ChatGroup CreateGroup(long owner, string name, IReadOnlyCollection<long> members) => _accounts.WriteLegacySync<ChatGroup>(new FriendWritePlan(FriendWriteKind.CreateGroup, owner, 0, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0, name, members));
    public Task<ChatGroup> CreateGroupAsync(long owner, string name, IReadOnlyCollection<long> members) => CommitOwnedAsync<ChatGroup>(new FriendWritePlan(FriendWriteKind.CreateGroup, owner, 0, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0, name, members), members);
    /// <summary>
    /// long.Parse throws on a non-numeric id here, while Group returns null for one.
    /// </summary>
    public void RenameGroup(string id, string name) => Write(new FriendWritePlan(FriendWriteKind.RenameGroup, long.Parse(id), 0, 0, 0, name));
    public void DismissGroup(string id) => Write(new FriendWritePlan(FriendWriteKind.DismissGroup, long.Parse(id)));
    /// <summary>
    /// The member roles go into the write plan and are also used as participants, and the group's
    /// state revision is captured.
    /// </summary>
    public Task<bool> RenameGroupAsync(ChatGroup group, string name) => CommitOwnedAsync<bool>(new FriendWritePlan(FriendWriteKind.RenameGroup, long.Parse(group.Id), 0, 0, 0, name, null, null, group.Members.Select(member => member.Role)), group.Members.Select(member => member.Role), long.Parse(group.Id));
    public Task<bool> DismissGroupAsync(ChatGroup group) => CommitOwnedAsync<bool>(new FriendWritePlan(FriendWriteKind.DismissGroup, long.Parse(group.Id), 0, 0, 0, null, null, null, group.Members.Select(member => member.Role)), group.Members.Select(member => member.Role), long.Parse(group.Id));
    public Task<bool> ChangeMembersAsync(ChatGroup group, IEnumerable<long> roles, bool add)
    {
        // The role list is copied once, so the caller's sequence is enumerated only once.
        // Participants are the current members plus the changed roles. For example, members [1, 2]
        // and roles [2, 3] give [1, 2, 3].
        var changed = roles.ToArray();
        var participants = group.Members.Select(member => member.Role).Concat(changed).Distinct().ToArray();
        // The add flag goes in the fourth numeric slot as 1 for add and 0 for remove.
        return CommitOwnedAsync<bool>(new FriendWritePlan(FriendWriteKind.ChangeMembers, long.Parse(group.Id), 0, 0, add ? 1 : 0, null, changed, null, participants), participants, long.Parse(group.Id));
    }
    /// <summary>
    /// The target role goes in the second slot and the flag as 1 or 0, and every current member is
    /// revision-checked.
    /// </summary>
    public Task<bool> SetDndAsync(ChatGroup group, long role, bool dnd) => CommitOwnedAsync<bool>(new FriendWritePlan(FriendWriteKind.SetDnd, long.Parse(group.Id), role, 0, dnd ? 1 : 0, null, null, null, group.Members.Select(member => member.Role)), group.Members.Select(member => member.Role), long.Parse(group.Id));
    public void ChangeMembers(string id, IEnumerable<long> roles, bool add) => Write(new FriendWritePlan(FriendWriteKind.ChangeMembers, long.Parse(id), 0, 0, add ? 1 : 0, null, roles));
    public void SetDnd(string id, long role, bool dnd) => Write(new FriendWritePlan(FriendWriteKind.SetDnd, long.Parse(id), role, 0, dnd ? 1 : 0));
    public int Intimacy(long owner, long other) => Read<int>(FriendReadKind.Intimacy, owner, other);
    public Task<int> IntimacyAsync(long owner, long other) => ReadAsync<int>(FriendReadKind.Intimacy, owner, other);
    /// <summary>
    /// Follows the same two modes as SaveMetadata: an immediate write, or queued into the caller's
    /// builder.
    /// </summary>
    public void SetIntimacy(long owner, long other, int value, RoleItemPlanBuilder? transaction = null)
    {
        if (transaction is null)
        {
            Write(new FriendWritePlan(FriendWriteKind.SetIntimacy, owner, other, 0, value));
        }
        else
        {
            transaction.FriendIntimacy(owner, other, value);
        }
    }
    public void RecordTeammates(long joined, IEnumerable<long> existing) => Write(new FriendWritePlan(FriendWriteKind.RecordTeammates, joined, 0, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0, null, existing));
    /// <summary>
    /// The ids are copied once and reused for the write. The joined role is added to the
    /// participants so its revision is checked as well.
    /// </summary>
    public Task<bool> RecordTeammatesAsync(long joined, IEnumerable<long> existing) { var ids = existing.ToArray(); return CommitOwnedAsync<bool>(new FriendWritePlan(FriendWriteKind.RecordTeammates, joined, 0, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0, null, ids), ids.Append(joined)); }
    /// <summary>
    /// Records each member as a recent teammate of all the others in one commit. For [1, 2, 3] it
    /// adds writes for 1 with [2, 3], 2 with [1, 3] and 3 with [1, 2].
    /// </summary>
    public async Task RecordMatchedTeammatesAsync(IReadOnlyList<long> members)
    {
        var plan = new RoleItemPlanBuilder(_accounts);
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        foreach (var role in members.Distinct())
        {
            plan.ExpectRole(await _accounts.ReadAsync<RoleRevisionVector>(new RoleRevisionReadPlan(role)));
        }

        foreach (var member in members)
        {
            // All writes share the timestamp taken once above.
            plan.Add(new FriendWritePlan(FriendWriteKind.RecordTeammates, member, 0, now, 0, null, members.Where(id => id != member)));
        }

        await plan.CommitAsync(_accounts, "friend/matched-teammates");
    }
    /// <summary>
    /// The cutoff is the current time minus one day, in Unix seconds, and at most max ids are
    /// requested.
    /// </summary>
    public IReadOnlyList<long> RecentTeammates(long role, int max = 100) => Read<IReadOnlyList<long>>(FriendReadKind.RecentTeammates, role, 0, max, DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds());
}
