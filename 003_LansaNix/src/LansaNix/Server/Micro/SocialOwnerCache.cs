/*
 * Keeps per-role friend and profile snapshots read from the account store, and serves one only
 * while its revision vector still agrees with the role's owner record. Readers call Social or
 * Profile for a cache hit. The load methods re-read stale or absent roles, check each fresh
 * snapshot against its owner, and only then write it into the dictionaries. ApplyRelation folds a
 * friend receipt into cached snapshots without a store read, and every entry point first checks it
 * is running on the game loop.
 */
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Micro;

/// <summary>In-memory projection cache for friends and role profiles. An entry is served
/// only while its revision vector still matches the role owner; stale or unknown entries
/// are reloaded from the account store.</summary>
public sealed class SocialOwnerCache
{
    private readonly AccountStore accounts;
    private readonly OwnerRegistry owners;
    private readonly GameLoop loop;
    /// <summary>
    /// Keyed by role id; entries are replaced, removed when a read returns null, or ignored once
    /// their vector falls behind the owner.
    /// </summary>
    private readonly Dictionary<long, SocialSnapshot> _social = new();
    private readonly Dictionary<long, ProfileSnapshot> _profiles = new();

    public SocialOwnerCache(AccountStore accounts, OwnerRegistry owners, GameLoop loop)
    {
        this.accounts = accounts;
        this.owners = owners;
        this.loop = loop;
    }

    /// <summary>
    /// Incremented only after the post-reservation re-check still finds missing roles, so callers
    /// satisfied by another load add nothing.
    /// </summary>
    internal long SocialSnapshotLoads { get; private set; }

    internal SocialSnapshot? Social(long role)
    {
        AssertLoop();
        return _social.TryGetValue(role, out var social)
            && Current(social.Vector, "friend_relation") ? social : null;
    }

    internal async Task<IReadOnlyDictionary<long, SocialSnapshot>> LoadSocialAsync(
        IEnumerable<long> roles, bool force = false)
    {
        AssertLoop();
        var ids = roles.Distinct().ToArray();
        // A first, unreserved check avoids taking owner reservations when every role is already
        // current.
        var missing = ids.Where(id => force || Social(id) is null).ToArray();
        if (missing.Length is not 0)
        {
            // Reserves every requested role, not just the missing ones, and stays held until the
            // enclosing block is left.
            using var _ = await owners.EnterAsync("social/snapshot",
                ids.Select(id => ReservationKey.Role(id, "WholeRole")).ToArray());
            // Re-checks after the await because another load may have filled these roles
            // meanwhile; with force set the list stays the full set.
            missing = ids.Where(id => force || Social(id) is null).ToArray();
            if (missing.Length is 0) return ids.ToDictionary(id => id, Social);
            SocialSnapshotLoads++;
            var snapshots = await accounts.ReadAsync(new SocialSnapshotReadPlan(missing));
            // All snapshots are validated before any is stored, so a revision conflict throws and
            // leaves the cache unchanged.
            foreach (var social in snapshots.Values.OfType<SocialSnapshot>())
            {
                var owner = owners.GetOrRegister(social.Vector);
                if (!Matches(owner, social.Vector, "friend_relation"))
                    throw new OwnerRevisionConflictException();
            }
            // A null value drops any old entry for that role.
            foreach (var (id, social) in snapshots)
                if (social is null) _social.Remove(id); else _social[id] = social;
        }
        // Roles whose snapshot is absent or not current map to null rather than being left out.
        return ids.ToDictionary(id => id, Social);
    }

    internal ProfileSnapshot? Profile(long role)
    {
        AssertLoop();
        return _profiles.TryGetValue(role, out var profile)
            && Current(profile.Vector, "identity", "progress", "wardrobe", "guild_info",
                "personal", "personal_upvote", "popularity", "social_outfit",
                "guild_membership") ? profile : null;
    }

    internal async Task<IReadOnlyDictionary<long, ProfileSnapshot>> LoadProfilesAsync(
        IEnumerable<long> roles, IReadOnlyDictionary<long, GuildStamp> currentGuilds) =>
        await TryProfilesAsync(roles, currentGuilds)
            ?? throw new OwnerRevisionConflictException();

    internal async Task<IReadOnlyDictionary<long, ProfileSnapshot>?> TryProfilesAsync(
        IEnumerable<long> roles, IReadOnlyDictionary<long, GuildStamp> currentGuilds)
    {
        AssertLoop();
        var ids = roles.Distinct().ToArray();
        var missing = ids.Where(id =>
        {
            var profile = Profile(id);
            // A profile is also reloaded when its guild stamp differs from the caller's, so
            // currentGuilds needs an entry for every requested role.
            return profile is null || profile.GuildStamp != currentGuilds[id];
        }).ToArray();
        if (missing.Length is not 0)
        {
            // Unlike the social load, this read takes no owner reservation.
            var snapshots = await accounts.ReadAsync(new ProfileSnapshotReadPlan(missing));
            foreach (var profile in snapshots.Values.OfType<ProfileSnapshot>())
            {
                var owner = owners.GetOrRegister(profile.Vector);
                // A mismatch returns null before anything is written to _profiles, and
                // LoadProfilesAsync turns that null into a conflict exception.
                if (!Matches(owner, profile.Vector, "identity", "progress",
                    "wardrobe", "guild_info", "personal", "personal_upvote", "popularity",
                    "social_outfit", "guild_membership")) return null;
            }
            foreach (var (id, profile) in snapshots)
                if (profile is null) _profiles.Remove(id); else _profiles[id] = profile;
        }
        return ids.ToDictionary(id => id, Profile);
    }

    internal Task<Dictionary<long, GuildStamp>> GuildStampsAsync(IEnumerable<long> roles)
    {
        AssertLoop();
        return accounts.ReadAsync(new GuildStampReadPlan(roles));
    }

    internal Task<SocialRelationRows> TombstoneRowsAsync(long role)
    {
        AssertLoop();
        return accounts.ReadAsync(new TombstoneSocialReadPlan(role));
    }

    internal void ApplyRelation(
        IReadOnlyDictionary<long, SocialSnapshot> participants, byte[] receipt)
    {
        AssertLoop();
        var relation = JsonSerializer.Deserialize<Dictionary<long, SocialRelationRows>>(receipt)
            ?? throw new InvalidOperationException("Friend receipt has no relation rows.");
        // Collected separately so that a missing participant throws before any cached snapshot
        // changes.
        var applied = new Dictionary<long, SocialSnapshot>();
        foreach (var (role, rows) in relation)
        {
            var social = participants[role] ?? throw new InvalidOperationException(
                "Friend receipt lost a participant.");
            applied[role] = social with
            {
                Vector = social.Vector.WithRevision("friend_relation",
                    owners.Get(role).Revisions["friend_relation"]),
                Friends = rows.Friends, Applicants = rows.Applicants, Blacklist = rows.Blacklist,
                BlacklistedBy = rows.BlacklistedBy, Intimacy = rows.Intimacy
            };
        }
        foreach (var (role, social) in applied) _social[role] = social;
    }

    private bool Current(RoleRevisionVector vector, params string[] parts)
    {
        // Cached does not register an owner, so a role absent from the registry counts as stale.
        var owner = owners.Cached(vector.RoleId);
        return owner is not null && Matches(owner, vector, parts);
    }

    /// <summary>
    /// Example: an owner friend_relation revision of 5 against a vector holding 4 fails, as does an
    /// epoch change or a deleting, deleted or recovery-required owner.
    /// </summary>
    private static bool Matches(RoleOwner owner, RoleRevisionVector vector, params string[] parts) =>
        owner.State
            is not RoleOwnerState.Deleting and not RoleOwnerState.Deleted
            and not RoleOwnerState.RecoveryRequired
        && owner.LifecycleEpoch == vector.Epoch && !vector.Deleted
        && parts.All(part => owner.Revisions.TryGetValue(part, out var actual)
            && actual == vector.Revision(part));

    private void AssertLoop()
    {
        if (!loop.IsOnLoop)
            throw new InvalidOperationException("Social cache belongs to the game loop.");
    }
}
