/*
 * Dispatches the client's friend, applicant and blacklist methods by name. Each call runs through
 * the game loop and is refused unless the request's Uid is the role selected by the caller's
 * session. Reads hold one role reservation and answer from the cached social snapshot, or from
 * tombstone rows when there is none. Writes reserve every role the change touches and check that
 * the cache still agrees with the load; if it does not, they reload and retry. Commits go through
 * a role plan builder that expects each role's snapshot vector, and peer pushes and relation hooks
 * run only after the reservation is released.
 */
using System.Globalization;
using System.Runtime.ExceptionServices;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Micro;

/// <summary>
/// The client's relation service: friends, applicants and the blacklist in
/// both directions. A friend edge commits BOTH roles under the snapshots it was
/// planned against, a pair that changed beneath the plan is retried, and only a
/// published commit notifies.
/// Self-addressed (the selected role's own id) — nothing crosses roles.
/// </summary>
public sealed class FriendService(
    AccountStore accounts, SocialOwnerCache cache, OwnerRegistry owners, GameLoop loop, SessionRegistry sessions, MicroSessions micro,
    ILogger<FriendService> log) : IMicroService
{
    // Per-role limits: 500 friends, 50 applicant rows.
    private const int MaxFriends = 500;
    /// <summary>
    /// Checked against the peer's applicant list when applying, not against the caller's own.
    /// </summary>
    private const int MaxApplicants = 50;

    /// <summary>A peer's push, sent only after the reservation releases.</summary>
    private sealed record Push(long Role, string Method);

    /// <summary>
    /// The outcome of a single-peer write, computed INSIDE its reservation
    /// (the pushes are sent after the reservation releases).
    /// </summary>
    private sealed record Outcome(object Reply, Push[] Pushes);

    /// <summary>
    /// Sent as the service name on every push that PushAsync delivers.
    /// </summary>
    public string Name => "FriendService";

    /// <summary>Observers of a role's relation change.</summary>
    public List<Action<long>> RelationChanged { get; } = [];

    /// <summary>
    /// Runs every hook in registration order. A hook that throws is logged, and the hooks after it
    /// still run.
    /// </summary>
    private void NotifyRelation(long role)
    {
        foreach (var hook in RelationChanged)
        {
            try
            {
                hook(role);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Friend relation hook failed for {Role}", role);
            }
        }
    }

    /// <summary>
    /// Returns null for a method this service does not handle, so the caller can route it
    /// elsewhere.
    /// </summary>
    public async ValueTask<object?> InvokeAsync(MicroSession? session, string method, object? args) =>
        await loop.InvokeAsync(() => InvokeOnLoopAsync(session, method, args));

    /// <summary>The role selected by the session's account.</summary>
    private long? CallerRole(MicroSession? session)
    {
        // A null or empty account gives null. Otherwise the result is the first session with the
        // same account (ordinal match) that has a role selected.
        var account = session?.Account;
        return string.IsNullOrEmpty(account)
            ? null : sessions.All().FirstOrDefault(s => s.Role is not null &&
                string.Equals(s.Account, account, StringComparison.Ordinal))?.Role!.Id;
    }

    private async Task<object?> InvokeOnLoopAsync(MicroSession? session, string method, object? args)
    {
        // These three methods do nothing here and reply with a body that holds only the success
        // Ret.
        if (method is "queryNotification" or "readNotification" or "closeChat")
            return Ok(new Dictionary<string, object?>());
        var read = method is "fetchFriendsInfo" or "fetchApplicants" or "fetchBlacklist" or "fetchBeBlacklist";
        if (!read && method is not ("apply" or "accept" or "refuse" or "remove" or "acceptAll" or "refuseAll" or "refuseBatch"
            or "addBlacklist" or "delBlacklist"))
            return null;                                   // not a friend method
        // The caller IS the claimed role on every method (no peer argument is
        // honored against a foreign role).
        if (CallerRole(session) is not { } self) return MicroServiceRouter.Fail("no selected role");
        // A missing or malformed Uid reads as 0 and is compared like any other id.
        if (Uid(args, "Uid") != self)
        {
            log.LogWarning("Friend {Method} refused: Uid {Uid} is not the caller's role {Role}",
                MicroServiceRouter.Clip(method), Uid(args, "Uid"), self);
            return MicroServiceRouter.Fail("role mismatch");
        }

        if (read)
        {
            // Reads hold the role's reservation and recheck the selected role.
            using var pinned = await owners.EnterAsync("micro/friend/read",
                ReservationKey.Role(self, "WholeRole"));
            // Checked again after the reservation is awaited, because the session may have changed
            // its selected role while waiting.
            if (CallerRole(session) != self) return MicroServiceRouter.Fail("no selected role");
            var value = (await cache.LoadSocialAsync([self], false))[self];
            // The tombstone rows are used only when no cached snapshot exists, and each list below
            // falls back to empty.
            var tombstone = value is null ? await cache.TombstoneRowsAsync(self) : null;
            var friends = value?.Friends ?? tombstone?.Friends ?? [];
            var applicants = value?.Applicants ?? tombstone?.Applicants ?? [];
            var blacklist = value?.Blacklist ?? tombstone?.Blacklist ?? [];
            var beBlacklisted = value?.BlacklistedBy ?? tombstone?.BlacklistedBy ?? [];
            return method switch
            {
                "fetchFriendsInfo" => Ok(new Dictionary<string, object?>
                {
                    ["Friends"] = UidRows(friends), ["Blacklist"] = UidRows(blacklist),
                    ["BeBlacklist"] = beBlacklisted.Select(f => (object?)f.ToString()).ToArray(),
                    ["RelationData"] = friends.Select(f => (object?)new Dictionary<string, object?>
                    {
                        // Intimacy comes from the snapshot when one exists; otherwise the
                        // tombstone is assumed to be present.
                        ["Uid"] = f.ToString(), ["DataMap"] = new Dictionary<string, object?> { ["intimacy"] = value?.Intimacy[f] ?? tombstone!.Intimacy[f] },
                    }).ToArray(),
                }),
                "fetchApplicants" => Ok(new Dictionary<string, object?> { ["Applicants"] = UidRows(applicants) }),
                "fetchBlacklist" => Ok(new Dictionary<string, object?> { ["Blacklist"] = UidRows(blacklist) }),
                _ => Ok(new Dictionary<string, object?> { ["BeBlacklist"] = beBlacklisted.Select(f => (object?)f.ToString()).ToArray() }),
            };
        }

        // The write path: name the whole closure, reserve it, and commit
        // against the snapshots taken under the reservation; retry when the
        // closure changed between the load and the reservation.
        while (true)
        {
            // A missing caller snapshot throws here, outside the try, so nothing is pushed.
            var mine = (await cache.LoadSocialAsync([self], false))[self];
            if (mine is null) throw new OwnerRevisionConflictException();
            // The peer id comes from Target for apply, remove and the blacklist edits, and from
            // Applicant for accept and refuse. The bulk methods have no peer, so it is 0.
            var other = method is "apply" or "remove" or "addBlacklist" or "delBlacklist" ? Uid(args, "Target")
                : method is "accept" or "refuse" ? Uid(args, "Applicant") : 0;
            var bulk = method is "acceptAll" or "refuseAll" or "refuseBatch";
            // Example: self 7 with Target 9 gives [7, 9]. Target 0 is filtered out, and Target 7
            // collapses to [7]. A bulk call gives self plus every applicant in the loaded
            // snapshot.
            var closure = (bulk ? new[] { self }.Concat(mine.Applicants) : new[] { self, other })
                .Where(id => id > 0).Distinct().ToArray();
            // This second load is the baseline that the in-reservation check compares against.
            var loaded = await cache.LoadSocialAsync(closure, false);
            var pushes = new List<Push>();
            Exception? failure = null;
            object? reply = null;
            var settled = false;
            try
            {
                // Reserves every role in the closure. The reservation is disposed when the try
                // block ends, before any push is sent.
                using var publication = await owners.EnterAsync("micro/friend/" + method,
                    closure.Select(id => ReservationKey.Role(id, "WholeRole")).ToArray());
                if (CallerRole(session) != self)
                {
                    reply = MicroServiceRouter.Fail("no selected role");
                    settled = true;
                }
                else if (!(closure.Any(id => loaded[id] is not null && cache.Social(id) is null) ||
                    bulk && !mine.Applicants.SequenceEqual(cache.Social(self).Applicants)))
                {
                    // Snapshots are taken from the cache under the reservation. These, not the
                    // earlier loads, are what the commit expects.
                    var snapshots = closure.ToDictionary(id => id, cache.Social);
                    mine = snapshots[self];
                    if (bulk)
                    {
                        reply = await BulkAsync(method, self, mine, snapshots, pushes);
                    }
                    else
                    {
                        var outcome = await StageCommitAsync(method, self, other, mine, snapshots);
                        pushes.AddRange(outcome.Pushes);
                        reply = outcome.Reply;
                    }
                    settled = true;
                }
            }
            catch (Exception ex) { failure = ex; }
            // Push after settlement: the pushes follow the reservation release.
            foreach (var push in pushes)
                await PushAsync(push.Role, push.Method, self.ToString());
            // Each accepted peer fires the hooks for that peer and for the caller, so the caller's
            // hooks run once per accept.
            foreach (var push in pushes.Where(p => p.Method == "onFriendAccept"))
            {
                NotifyRelation(push.Role);
                NotifyRelation(self);
            }
            if (failure is not null) ExceptionDispatchInfo.Capture(failure).Throw();
            // When not settled, the loop reloads both the caller and the closure, then tries
            // again.
            if (settled) return reply;
        }
    }

    // Each role as a uid row.
    private static object?[] UidRows(IEnumerable<long> roles) =>
        roles.Select(id => (object?)new Dictionary<string, object?> { ["uid"] = id.ToString() }).ToArray();

    /// <summary>
    /// Checks the transition over the caller's locked snapshot, then commits
    /// both roles' sides under their expected snapshots.
    /// Rejections carry the TID the client raises: full 500 / 50-row caps,
    /// the blacklist (on either side), already there, nothing there.
    /// </summary>
    private async Task<Outcome> StageCommitAsync(string method, long self, long other, SocialSnapshot mine,
        IReadOnlyDictionary<long, SocialSnapshot> snapshots)
    {
        // Null when there is no peer id (0) or the peer has no cached snapshot.
        var peer = snapshots.GetValueOrDefault(other);
        // The first matching check wins. For example, an apply to a peer who blacklisted the
        // caller, when the two are already friends, reports the blacklist TID. Refuse, remove and
        // the blacklist edits have no checks here.
        string? result = method switch
        {
            "apply" => other == self || peer is null ? "TID_NO_DOCUMENT"
                : peer.Blacklist.Contains(self) || mine.Blacklist.Contains(other) ? "TID_MS_FRIEND_BLACKLIST_TARGET"
                : mine.Friends.Contains(other) ? "TID_MS_FRIEND_APPLY_ALREADY_IN_FRIENDS"
                : peer.Applicants.Contains(self) ? "TID_MS_FRIEND_APPLY_ALREADY_IN_APPLICATIONS"
                : mine.Friends.Length >= MaxFriends ? "TID_MS_FRIEND_APPLY_FRIEND_FULL"
                : peer.Applicants.Length >= MaxApplicants ? "TID_MS_FRIEND_APPLY_APPLICANT_FULL"
                : null,
            "accept" => !mine.Applicants.Contains(other) ? "TID_MS_FRIEND_ACCEPT_APPLICANT_NOT_IN"
                : mine.Friends.Length >= MaxFriends ? "TID_MS_FRIEND_ACCEPT_FRIEND_FULL_SELF"
                : peer?.Friends is { Length: >= MaxFriends } ? "TID_MS_FRIEND_ACCEPT_FRIEND_FULL_OTHER"
                : null,
            _ => null,
        };
        if (method is "apply" or "accept")
            log.LogInformation("Friend {Method} {Self} / {Other}: {Result}", method, self, other, result ?? "ok");
        if (result is not null) return new Outcome(MicroServiceRouter.Fail(result), []);
        // Any method that passes its checks without a peer snapshot throws a revision conflict,
        // which the caller's loop rethrows.
        if (peer is null) throw new OwnerRevisionConflictException();

        // Both roles commit before any publish.
        var plans = new List<FriendWritePlan>();
        // Unix seconds, stamped only on the Apply and Link plans.
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        switch (method)
        {
            // Apply names the peer first, because the application lands on the peer's applicant
            // list. Every other kind names the caller first.
            case "apply": plans.Add(new FriendWritePlan(FriendWriteKind.Apply, other, self, now)); break;
            case "accept": plans.Add(new FriendWritePlan(FriendWriteKind.Link, self, other, now)); break;
            case "refuse": plans.Add(new FriendWritePlan(FriendWriteKind.RemoveApplication, self, other)); break;
            case "remove": plans.Add(new FriendWritePlan(FriendWriteKind.Unlink, self, other)); break;
            case "addBlacklist": plans.Add(new FriendWritePlan(FriendWriteKind.Block, self, other)); break;
            case "delBlacklist": plans.Add(new FriendWritePlan(FriendWriteKind.Unblock, self, other)); break;
        }
        if (plans.Count != 0)
        {
            var builder = new RoleItemPlanBuilder(accounts);
            // Every snapshot's vector is registered as expected, so the commit is tied to the
            // state of both roles.
            foreach (var snapshot in snapshots.Values.OfType<SocialSnapshot>()) builder.ExpectRole(snapshot.Vector);
            foreach (var plan in plans) builder.Add(new SocialFriendWritePlan(plan, snapshots.Keys));
            // On commit, the first receipt is applied to the cache over the same snapshots that
            // were expected.
            await builder.CommitAsync(accounts, "micro/friend/" + method,
                receipts => cache.ApplyRelation(snapshots, (byte[])receipts[0]));   // only the published snapshot
        }
        // The reply echoes the peer id under Applicant for accept and refuse, and under Target for
        // the other edits.
        object reply = method switch
        {
            "accept" or "refuse" => Ok(new Dictionary<string, object?> { ["Applicant"] = other.ToString() }),
            "remove" or "addBlacklist" or "delBlacklist" => Ok(new Dictionary<string, object?> { ["Target"] = other.ToString() }),
            _ => Ok(new Dictionary<string, object?>()),
        };
        // Refuse sends no push, and both blacklist edits notify the peer with the same method.
        Push[] pushes = method switch
        {
            "apply" => [new Push(other, "onFriendApply")],
            "accept" => [new Push(other, "onFriendAccept")],
            "remove" => [new Push(other, "onFriendRemove")],
            "addBlacklist" or "delBlacklist" => [new Push(other, "onBeBlackListChange")],
            _ => [],
        };
        return new Outcome(reply, pushes);
    }

    /// <summary>
    /// acceptAll/refuseAll/refuseBatch: every applicant is committed on its own,
    /// the caller and that applicant under their expected snapshots.
    /// </summary>
    private async Task<object> BulkAsync(string method, long self, SocialSnapshot mine,
        IReadOnlyDictionary<long, SocialSnapshot> snapshots, List<Push> notices)
    {
        var accepted = new List<object?>();
        // The foreach enumerates the applicant array passed in. Reassigning mine inside the loop
        // does not change which applicants are visited.
        foreach (var applicant in mine.Applicants)
        {
            // Reread each pass so that the expected vector reflects the previous applicant's
            // commit.
            mine = cache.Social(self);   // drops resolved applicants per commit
            // Only acceptAll stops at the cap. Applicants after that point are left untouched and
            // are not reported.
            if (method == "acceptAll" && mine.Friends.Length >= MaxFriends) break;   // friend-exhausted batch
            // The applicant list was checked against the cache under the reservation, so every
            // applicant has a slot in snapshots, but that slot may be null.
            if (snapshots[applicant] is null) throw new OwnerRevisionConflictException();
            var builder = new RoleItemPlanBuilder(accounts);
            builder.ExpectRole(mine.Vector);
            var other = cache.Social(applicant);
            builder.ExpectRole(other.Vector);
            // Each commit covers only the caller and one applicant, so each applicant succeeds or
            // fails on its own.
            var published = new Dictionary<long, SocialSnapshot> { [self] = mine, [applicant] = other };
            var plan = method == "acceptAll"
                ? new FriendWritePlan(FriendWriteKind.Link, self, applicant, DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                : new FriendWritePlan(FriendWriteKind.RemoveApplication, self, applicant);
            builder.Add(new SocialFriendWritePlan(plan, published.Keys));
            // A failed commit throws out of the loop. Applicants already committed stay committed,
            // and their pushes remain in notices.
            await builder.CommitAsync(accounts, "micro/friend/" + method,
                receipts => cache.ApplyRelation(published, (byte[])receipts[0]));
            if (method == "acceptAll")
            {
                notices.Add(new Push(applicant, "onFriendAccept"));
                accepted.Add(applicant.ToString());
            }
        }
        // Candidates lists the applicant ids accepted in this call. The refuse methods return only
        // Ret.
        return method == "acceptAll"
            ? Ok(new Dictionary<string, object?> { ["Candidates"] = accepted.ToArray() })
            : Ok(new Dictionary<string, object?>());
    }

    /// <summary>A friend's online-state change, pushed to each of the role's friends.</summary>
    public async Task OnlineChangedAsync(long role, bool online)
    {
        // One payload object is shared by every friend's push.
        var status = new Dictionary<string, object?> { ["Uid"] = role.ToString(), ["Status"] = online ? "online" : "offline" };
        var rows = await cache.LoadSocialAsync([role], false);
        // A role with no cached snapshot has no friends to notify.
        foreach (var friend in rows[role]?.Friends ?? []) await PushAsync(friend, "onFriendSyncStatus", status);
    }

    /// <summary>A peer's live session, found through the active-session roster.</summary>
    private async Task PushAsync(long role, string method, object arg)
    {
        // Uses the first session that has this role selected. A role with no live session gets no
        // push, and no error is raised.
        if (sessions.All().FirstOrDefault(s => s.Role?.Id == role)?.Account is { } account)
            await micro.PushAsync(account, Name, method, arg);
    }

    /// <summary>A role's relation-data edit.</summary>
    public Task IntimacyChangedAsync(long role, long friend, int intimacy)
    {
        // The hooks fire before the push is sent.
        NotifyRelation(role);
        return IntimacyPushAsync(role, friend, intimacy);
    }

    /// <summary>
    /// Pushed to the role itself, carrying the friend's id and the new intimacy.
    /// </summary>
    private Task IntimacyPushAsync(long role, long friend, int intimacy) =>
        PushAsync(role, "onRelationDataChange", new Dictionary<string, object?>
        {
            ["Uid"] = friend.ToString(),
            ["Data"] = new Dictionary<string, object?> { ["intimacy"] = intimacy },
        });

    /// <summary>
    /// Adds Ret to the given dictionary and returns that same instance.
    /// </summary>
    private static Dictionary<string, object?> Ok(Dictionary<string, object?> body)
    {
        body["Ret"] = MicroServiceRouter.Ret(true);
        return body;
    }

    /// <summary>Reads a role id from the request arguments; 0 when absent or malformed.</summary>
    internal static long Uid(object? args, string key) => args is IDictionary<object, object?> dict
        && dict.TryGetValue(key, out var value) && value is not null
        && long.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), out var id) ? id : 0;
}
