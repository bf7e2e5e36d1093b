/*
 * Keeps an in-memory copy of all adventure groups and rebuilds it from one full list read whenever
 * the account store's adventure-group cache generation changes. Each group is held as UTF-8 JSON
 * plus the revision captured when it was read, and every lookup deserializes a fresh State, so
 * callers can edit results without touching the cache. A role-to-group index is rebuilt with it.
 * Saves and deletes are not run here; they are enlisted into a caller's transaction builder
 * together with a revision capture.
 */
using System.Text.Json;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Accounts;

public sealed class AdventureGroupStore
{
    internal const string Table = "adventure_group";

    readonly AccountStore _accounts;
    readonly object _cacheLock = new();
    /// <summary>
    /// Generation the dictionaries were built for; set to -1 when the snapshot may already be
    /// stale.
    /// </summary>
    long _cachedGeneration = -1;
    Dictionary<long, (byte[] Json, OwnerRevisionValue? Revision)> _byId = [];
    /// <summary>
    /// Maps role id to group id; if a role appears in the Members of two groups, the later group in
    /// the list wins.
    /// </summary>
    Dictionary<long, long> _groupOfRole = [];

    public AdventureGroupStore(AccountStore accounts) => _accounts = accounts;

    /// <summary>
    /// Compares generations under the lock, but runs the database read outside it, so other lookups
    /// are not blocked while the list loads.
    /// </summary>
    void Refresh()
    {
        var generation = _accounts.Caches.Current(WrittenCache.AdventureGroup);
        lock (_cacheLock)
        {
            if (_cachedGeneration == generation)
                return;
        }
        var states = _accounts.ReadSync<List<State>>(new AdventureGroupReadPlan(AdventureGroupReadKind.List, 0, ""));
        var byId = new Dictionary<long, (byte[] Json, OwnerRevisionValue? Revision)>();
        var groups = new Dictionary<long, long>();
        foreach (var state in states)
        {
            byId[state.Id] = (JsonSerializer.SerializeToUtf8Bytes(state), state.CapturedRevision);
            foreach (var roleId in state.Members.Keys) groups[roleId] = state.Id;
        }
        lock (_cacheLock)
        {
            // The generation moved during the read, so the new data is kept but marked -1 and the
            // next call reads again.
            if (_accounts.Caches.Current(WrittenCache.AdventureGroup) != generation)
            {
                _byId = byId;
                _groupOfRole = groups;
                _cachedGeneration = -1;
            }
            else
            {
                _byId = byId;
                _groupOfRole = groups;
                _cachedGeneration = generation;
            }
        }
    }

    /// <summary>
    /// The JSON round trip gives a deep copy; CapturedRevision is internal, which System.Text.Json
    /// skips by default, so it is set back by hand.
    /// </summary>
    static State Copy((byte[] Json, OwnerRevisionValue? Revision) cached)
    {
        var state = JsonSerializer.Deserialize<State>(cached.Json)!;
        state.CapturedRevision = cached.Revision;
        return state;
    }

    public State? Get(long id)
    {
        Refresh();
        lock (_cacheLock)
            return _byId.TryGetValue(id, out var cached) ? Copy(cached) : null;
    }

    public State? ForRole(long roleId)
    {
        Refresh();
        lock (_cacheLock)
            return _groupOfRole.TryGetValue(roleId, out var id)
                && _byId.TryGetValue(id, out var cached)
                ? Copy(cached) : null;
    }

    public IReadOnlyList<State> List()
    {
        Refresh();
        lock (_cacheLock)
            return [.. _byId.OrderBy(static p => p.Key).Select(static p => Copy(p.Value))];
    }

    /// <summary>
    /// Goes to the store rather than the cache; exceptId lets a rename check skip the group being
    /// renamed.
    /// </summary>
    public bool NameExists(string name, long exceptId = 0)
        => _accounts.ReadSync<bool>(new AdventureGroupReadPlan(AdventureGroupReadKind.NameExists, exceptId, name));

    internal void EnlistSave(State state, RoleItemPlanBuilder transaction)
    {
        // A new group (Id 0) has no row to guard, so no revision is captured; an existing one
        // captures its entity against the revision it was read with.
        var revision = state.Id == 0
            ? null as OwnerRevisionValue?
            : transaction.CaptureEntity(RevisionStore.Entity(Table, state.Id, "state"),
                state.CapturedRevision);
        // Rejects a State for an existing group that was not loaded through this store while a
        // stored revision exists, since it cannot be checked for conflicts.
        if (state.Id != 0 && state.CapturedRevision is null && revision is not null
            && revision.Value.Exists)
        {
            throw new InvalidOperationException("Adventure group state lacks a source revision.");
        }
        transaction.Add(new AdventureGroupSavePlan(state), receipt =>
        {
            // The receipt carries the saved id, which fills in the id of a new group.
            state.Id = (long)receipt!;
            // Tracks the revision the save produces: a captured revision 3 becomes 4, and a group
            // with no prior revision starts at 1.
            state.CapturedRevision = revision is { } previous
                ? new(previous.Key, previous.Revision + 1, true)
                : new(RevisionStore.Entity(Table, state.Id, "state"), 1, true);
        });
    }

    internal void EnlistDelete(State state, RoleItemPlanBuilder transaction)
    {
        transaction.CaptureEntity(RevisionStore.Entity(Table, state.Id, "state"),
            state.CapturedRevision);
        transaction.Add(new AdventureGroupDeletePlan(state.Id), null);
    }

    /// <summary>
    /// Error code 19 is SQLite's constraint failure, such as a duplicate; a missing row in this
    /// table or a revision mismatch also counts as a conflict.
    /// </summary>
    internal static bool IsConflict(Exception e)
        => e is Microsoft.Data.Sqlite.SqliteException { SqliteErrorCode: 19 } or RowMissingException
        { Table: Table } or OwnerRevisionConflictException;

    /// <summary>
    /// Every public settable property is part of the JSON copy, so a new field survives Copy only
    /// if it is public with a setter.
    /// </summary>
    public sealed class State
    {
        internal OwnerRevisionValue? CapturedRevision { get; set; }
        public long Id { get; set; }
        public string Name { get; set; } = "";
        public string Announce { get; set; } = "";
        public long CreateTime { get; set; }
        public long RecruitTime { get; set; }
        public long Owner { get; set; }
        public bool AutoAgreeApply { get; set; }
        public bool AutoAgreeHelperApply { get; set; }
        public long ChangeOwnerTime { get; set; }
        public List<int> Labels { get; set; } = [];
        public int Background { get; set; } = 1;
        public int Status { get; set; } = 1;
        public int CreateType { get; set; } = 1;
        public bool CanSeeMemberAnnounce { get; set; } = true;
        public int Level { get; set; } = 1;
        public long Money { get; set; }
        public int WeekMoney { get; set; }
        public long WeekResetTime { get; set; }
        public long DayResetTime { get; set; }
        public List<int> AvailableBackgrounds { get; set; } = [];
        public int SaplingId { get; set; }
        public int SaplingWatering { get; set; }
        public int SaplingUpvote { get; set; }
        public int ConveneUseTime { get; set; }
        public long LastConveneTime { get; set; }
        public long LastUpdateTime { get; set; }
        public Dictionary<long, Member> Members { get; set; } = [];
        public Dictionary<long, Applicant> Applications { get; set; } = [];
        public List<GroupEvent> Events { get; set; } = [];
    }

    public sealed class Member
    {
        public long RoleId { get; set; }
        public long EnterTime { get; set; }
        public string Name { get; set; } = "";
        public string Nickname { get; set; } = "";
        public Declaration? Declaration { get; set; }
        public int WateringCount { get; set; }
        public long WaterDay { get; set; }
    }

    public sealed class Declaration
    {
        public int Type { get; set; }
        public string Content { get; set; } = "";
        public byte[]? Voice { get; set; }
        public int VoiceDuration { get; set; }
    }

    public sealed class Applicant
    {
        public long RoleId { get; set; }
        public string Name { get; set; } = "";
        public long Time { get; set; }
    }

    public sealed class GroupEvent
    {
        public int Type { get; set; }
        public long Time { get; set; }
        public long First { get; set; }
        public long Second { get; set; }
        public string Third { get; set; } = "";
    }
}
