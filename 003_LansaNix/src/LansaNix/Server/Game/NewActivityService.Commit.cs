/*
 * Settles an activity state change by resolving the requested award groups into grants, optionally
 * recording them and the costs in an economy intent, and passing everything to the character
 * service's award application. The activity info, runtime state and caller rows are written in
 * that same transaction. A deadline lease and role id captured at the start are rechecked after
 * each await, so a session that has moved on aborts with OperationCanceledException instead of
 * syncing stale state. Session fields change only in the committed callback, and an optional hook
 * runs before the client projection is synced.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    /// <summary>Commits an activity state change with its awards, costs and rows (see <see cref="AttachAsync"/>).</summary>
    private Task<int> CommitAsync(GameSession session, DBNewActivityInfo next, IEnumerable<long>? awardIds = null,
        IReadOnlyList<(int ItemId, int Count)>? costs = null, IEnumerable<AwardGrant>? extra = null,
        ActivityRuntimeState? runtime = null, Action<RoleItemPlanBuilder>? persist = null, bool stateLockHeld = false,
        Func<Task>? beforeSync = null, Action? committed = null, string? journeySource = null, string? source = null,
        EscrowEconomyIntent? economy = null)
        => AttachAsync(session, persist, economy, awardIds, source, costs, next, runtime, committed, journeySource, extra,
            stateLockHeld, beforeSync);

    /// <summary>The grants an activity award (a multiverse group) resolves to under the role's play book.</summary>
    private IEnumerable<AwardGrant> AwardGrants(GameSession session, long awardId) =>
        _awards.Resolve(session, awardId, Playbook(session)).Grants;

    /// <summary>
    /// Returns 0 on success, the character service's shortage result when the award is not
    /// authoritative, and 2061 when an award group fails to resolve.
    /// </summary>
    public async Task<int> AttachAsync(
        GameSession session,
        Action<RoleItemPlanBuilder>? persist,
        EscrowEconomyIntent? economy,
        IEnumerable<long>? awardIds,
        string? source,
        IReadOnlyList<(int ItemId, int Count)>? costs,
        DBNewActivityInfo next,
        ActivityRuntimeState? runtime,
        Action? committed,
        string? journeySource,
        IEnumerable<AwardGrant>? extra,
        bool stateLockHeld,
        Func<Task>? beforeSync)
    {
        // An economy intent cannot be combined with a journey or source tag, so passing both
        // throws before any state is touched.
        if (economy is not null && (journeySource is not null || source is not null))
        {
            throw new InvalidOperationException("Activity settlement has more than one economic family.");
        }

        // The lease and role id are taken before any await so that later checks can detect a
        // session that changed underneath this call; a missing role reads as 0.
        var commitLease = _deadlines.Capture(session);
        var roleId = session.Role?.Id ?? 0L;
        try
        {
            var requestedAwardIds = (awardIds ?? []).ToArray();
            // Grants are materialized once so the economy, the evidence and the owned-source
            // payload all see the same array, with extra grants placed after the resolved ones.
            var grants = requestedAwardIds.SelectMany(id => AwardGrants(session, id)).Concat(extra ?? []).ToArray();
            if (economy is not null)
            {
                // Zero and negative counts are skipped, and repeated items are summed as long:
                // costs (5,2) and (5,3) become one sink of 5 for item 5.
                foreach (var group in (costs ?? []).Where(c => c.Count > 0).GroupBy(c => c.ItemId))
                {
                    economy.Sink(AdventureAsset(group.Key), group.Sum(c => (long)c.Count), EconomyReason.ItemUse);
                }

                // Grants are merged per item entry in the same way before being recorded as a
                // reward source.
                foreach (var group in grants.Where(g => g.Count > 0).GroupBy(g => g.Entry))
                {
                    economy.Source(AdventureAsset(group.Key), group.Sum(g => (long)g.Count), EconomyReason.ActivityReward);
                }
                economy.Evidence(new
                {
                    awards = requestedAwardIds,
                    costs = costs ?? [],
                    grants = grants.Select(g => new { item_id = g.Entry, item_count = g.Count, bind_type = g.BindType, expire = g.ExpireTimeStamp }).ToArray(),
                    instances = grants.Where(g => g.ExpireTimeStamp > 0).Select(g => new { item_id = g.Entry, expire = g.ExpireTimeStamp }).ToArray()
                });
            }
            var infoBytes = next.ToByteArray();
            // Without a new runtime, the session's current runtime is serialized, so the stored
            // blob is rewritten even when it is unchanged.
            var runtimeBytes = JsonSerializer.SerializeToUtf8Bytes(runtime ?? session.ActivityRuntime);
            var ownedSource = journeySource is null ? null : new CharacterService.OwnedAwardSource(
                "cd13e/journey-victory",
                journeySource,
                new
                {
                    source_id = journeySource,
                    activity_info = Convert.ToBase64String(infoBytes),
                    awards = grants
                });
            var authoritative = await _character.ApplyAwardAsync(
                session,
                new AwardPlan(0, 0, grants),
                0,
                costs,
                persist: tx =>
                {
                    // The activity info and runtime ride the award's own transaction, with the
                    // caller's rows and the economy intent.
                    tx.RoleBlob(roleId, "new_activities", infoBytes);
                    tx.RoleBlob(roleId, "activity_runtime", runtimeBytes);
                    persist?.Invoke(tx);
                    if (economy is not null) tx.WithEscrowEconomy(economy);
                },
                stateLockHeld: stateLockHeld,
                committed: () =>
                {
                    session.NewActivities = next;
                    // The session runtime is replaced only when a new one was passed, which
                    // matches the fallback used for the stored blob.
                    if (runtime is not null) session.ActivityRuntime = runtime;
                    committed?.Invoke();
                },
                ownedAward: ownedSource);
            // The role is compared as well, because a role switch during delivery would leave this
            // result belonging to another role.
            if (!_deadlines.IsCurrent(session, commitLease)
                || session.Role?.Id != roleId)
            {
                throw new OperationCanceledException("Activity attachment changed during award delivery.");
            }

            if (!authoritative)
            {
                // A non-authoritative award is answered with the shortage computed from the costs,
                // and nothing is synced.
                return _character.ShortageOf(session, [.. (costs ?? []).Select(c => (c.ItemId, (long)c.Count))]);
            }
            if (beforeSync is not null)
            {
                await beforeSync();
            }

            // The lease is checked again because the beforeSync hook can await arbitrary work.
            if (!_deadlines.IsCurrent(session, commitLease))
            {
                throw new OperationCanceledException("Activity attachment changed before projection delivery.");
            }

            await SyncAsync(session);
            if (!_deadlines.IsCurrent(session, commitLease))
            {
                throw new OperationCanceledException("Activity attachment changed during projection delivery.");
            }
            return 0;
        }
        catch (AwardResolutionException ex)
        {
            // Only award resolution failures are logged and turned into a result code; any other
            // exception propagates to the caller.
            _log.LogWarning("Activity award rejected for {Role}: {Reason}", session.Role?.Id, ex.Message);
            return 2061;
        }
    }
}
