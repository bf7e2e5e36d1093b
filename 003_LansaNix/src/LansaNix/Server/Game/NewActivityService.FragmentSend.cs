/*
 * Moves one fragment item from a sender to another role who has an open ask in a fragment-gather
 * activity, and retries activity deadlines that fail. FragmentSendCoreAsync checks the request,
 * then locks the sender and any online receiver. It reads revision vectors and stored blobs, and
 * builds the new inventories and activity state on copies. It then queues every write, with
 * guards, in one transaction plan that it commits. Callbacks given to the plan and to the commit
 * assign the copies to the live sessions. OnDeadlineAsync reconciles a session when its deadline
 * lease fires, and re-arms the deadline when reconciliation throws.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    /// <summary>
    /// Returns 0 on success, otherwise an error code: 82 for a bad recipient or item, 161 when the
    /// receiver is busy, 105 when the ask or activity state does not match, 154 when the sender has
    /// no matching stack.
    /// </summary>
    private async Task<int> FragmentSendCoreAsync(GameSession sender, long activityId, NewActivityFragmentGatherSendReq req)
    {
        var error = ActivityError(sender, activityId, 5, false);
        if (error != 0)
            return error;
        // The checked cast throws OverflowException if ItemID does not fit in an int, rather than
        // wrapping to another item id.
        if (req.ToUserID <= 0 || req.ToUserID == sender.Role.Id || req.AskID <= 0
            || !FragmentItems.Any(item => item == req.ItemID)
            || _character.CountOf(sender, checked((int)req.ItemID)) < 1)
            return 82;

        var owner = await PinSocialRecipientAsync(req.ToUserID);
        if (owner == null)
            return 82;
        var targetRole = await _roles.GetAsync(req.ToUserID);
        if (targetRole == null || targetRole.Area != sender.Role.Area)
            return 82;

        var receiver = AttachedSocialSession(owner);
        // Wait(0) does not block, so a receiver already inside an activity operation gives 161 at
        // once. The finally block releases the gate only in this acquired case.
        if (receiver != null && !receiver.ActivityGate.Wait(0))
            return 161;
        try
        {
            // Sorting by role id means two sends between the same pair always lock in the same
            // order. For ids 9 and 4, both lock 4 first and then 9.
            var sessions = receiver != null
                ? new[] { sender, receiver }.OrderBy(s => s.Role.Id).ToArray()
                : new[] { sender };
            using var firstLock = await CharacterService.Lock(sessions[0]);
            using var secondLock = sessions.Length == 2 ? await CharacterService.Lock(sessions[1]) : null;

            // The revisions and blob snapshots read here go into the plan through ExpectRole and
            // Guard, so the commit is tied to this state.
            var senderRevision = await _roles.ReadRevisionVectorAsync(sender.Role.Id);
            var targetRevision = await _roles.ReadRevisionVectorAsync(req.ToUserID);
            var plan = _accounts.NewTransaction();
            plan.ExpectRole(senderRevision);
            plan.ExpectRole(targetRevision);
            var newSnapshot = await _accounts.ReadAsync<RoleBlobSnapshot>(new RoleBlobSnapshotRead(req.ToUserID, "new_activities"));
            var runtimeSnapshot = await _accounts.ReadAsync<RoleBlobSnapshot>(new RoleBlobSnapshotRead(req.ToUserID, "activity_runtime"));
            plan.Guard(new RoleBlobGuardPlan(req.ToUserID, "new_activities", newSnapshot));
            plan.Guard(new RoleBlobGuardPlan(req.ToUserID, "activity_runtime", runtimeSnapshot));
            var newBytes = newSnapshot.Value;
            var runtimeBytes = runtimeSnapshot.Value;

            // An online receiver's state is cloned, so no change reaches the live session before
            // the commit callback. An offline receiver's state is parsed from the stored bytes,
            // and runtime state falls back to empty.
            var targetNew = receiver?.NewActivities?.Clone()
                ?? (newBytes != null ? DBNewActivityInfo.Parser.ParseFrom(newBytes) : null);
            var targetRuntime = receiver != null
                ? CloneRuntime(receiver)
                : runtimeBytes != null
                    ? JsonSerializer.Deserialize<ActivityRuntimeState>(runtimeBytes) ?? new ActivityRuntimeState()
                    : new ActivityRuntimeState();

            // An ask created before the sender's current cycle start counts as stale and is
            // rejected like a finished one.
            if (targetNew == null
                || !targetNew.ActivityInfo.TryGetValue(activityId, out var activity)
                || activity.ActivityParam?.FragmentGather == null
                || !targetRuntime.AdventureFragmentAsks.TryGetValue(req.AskID, out var ask)
                || ask.Owner != req.ToUserID
                || ask.Item != req.ItemID
                || ask.Finished
                || ask.Created < sender.NewActivities.ActivityInfo[activityId].CycleStartTime)
                return 105;

            // senderItems stays unchanged as the guard copy of the sender's inventory. sourceItems
            // is a second clone that is edited.
            var senderItems = sender.Items.Select(i => i.Clone()).ToList();
            var sourceItems = senderItems.Select(i => i.Clone()).ToList();
            var source = sourceItems.FirstOrDefault(i => i.Guid == req.ItemID);
            if (source == null)
                return 154;

            var targetBefore = receiver?.Items.Select(i => i.Clone()).ToList()
                ?? await _accounts.ReadAsync<List<InvItem>>(new ActivityInventoryReadPlan(req.ToUserID));
            var targetItems = targetBefore.Select(i => i.Clone()).ToList();

            source.Stack--;
            if (source.Stack == 0)
                sourceItems.Remove(source);

            // The item is merged into a target stack with the same Guid and Pack. The checked add
            // throws on overflow instead of wrapping.
            var existing = targetItems.FirstOrDefault(i => i.Guid == source.Guid && i.Pack == source.Pack);
            if (existing != null)
            {
                existing.Stack = checked(existing.Stack + 1);
            }
            else
            {
                var gift = source.Clone();
                gift.Guid = 0;
                gift.Stack = 1;
                gift.Grid = 0;
                // Places the new entry after the last one in its pack, so sorts 3 and 7 give 8. An
                // empty pack gives 0 from DefaultIfEmpty, so the sort is 1.
                gift.Sort = targetItems.Where(i => i.Pack == gift.Pack).Select(i => i.Sort).DefaultIfEmpty().Max() + 1;
                targetItems.Add(gift);
            }
            ask.Finished = true;

            var gather = activity.ActivityParam.FragmentGather;
            if (gather.DailyData == null)
                gather.DailyData = new FragmentGatherDaily();
            var tomorrow = _clock.GetLocalNow().Date.AddDays(1);
            // nextReset is next local midnight in Unix seconds, using the zone's offset at that
            // moment. An expired daily counter is replaced by a fresh one that expires then, and
            // the receive count goes up by one.
            var nextReset = new DateTimeOffset(tomorrow, _clock.LocalTimeZone.GetUtcOffset(_clock.GetLocalNow().Date.AddDays(1))).ToUnixTimeSeconds();
            if (gather.DailyData.ExpireTs <= Now)
                gather.DailyData = new FragmentGatherDaily { ExpireTs = nextReset };
            gather.DailyData.ReceiveTimes++;

            // The guards hold the inventories as they were before the change, and the writes hold
            // the edited lists.
            plan.Guard(new ActivityInventoryGuardPlan(sender.Role.Id, senderItems));
            plan.Guard(new ActivityInventoryGuardPlan(req.ToUserID, targetBefore));
            plan.Add(new ItemSnapshotWritePlan(sender.Role.Id, sourceItems), _ => sender.Items = sourceItems);
            plan.Add(new ItemSnapshotWritePlan(req.ToUserID, targetItems), _ =>
            {
                if (receiver != null)
                    receiver.Items = targetItems;
            });
            plan.RoleBlob(req.ToUserID, "new_activities", targetNew.ToByteArray());
            plan.RoleBlob(req.ToUserID, "activity_runtime", JsonSerializer.SerializeToUtf8Bytes(targetRuntime));
            // Logs the move as an InventoryRelocation with amount 0. Its key is built from the
            // recipient and ask id, and a null account becomes an empty string.
            plan.WithEscrowEconomy(new EscrowEconomyIntent(
                    "activity/fragment-transfer",
                    sender.Account ?? "",
                    sender.Role.Id,
                    $"activity/fragment-ask/{req.ToUserID}/{req.AskID}",
                    0,
                    EconomyReason.InventoryRelocation)
                .Evidence(new
                {
                    AskId = req.AskID,
                    From = sender.Role.Id,
                    To = req.ToUserID,
                    Item = req.ItemID,
                    source.Guid,
                    Escrowed = true,
                }));

            await _roles.CommitAsync(plan, "activity/fragment-transfer", _ =>
            {
                if (receiver != null)
                {
                    receiver.NewActivities = targetNew;
                    receiver.ActivityRuntime = targetRuntime;
                }
            });
            // Item-change notices are sent only after the commit returns.
            await _character.ItemsChangedAsync(sender, false);
            if (receiver != null)
            {
                await _character.ItemsChangedAsync(receiver, false);
                await SyncAsync(receiver);
            }
            return 0;
        }
        finally
        {
            if (receiver != null)
                receiver.ActivityGate.Release();
        }
    }

    private async Task OnDeadlineAsync(GameSession session, DateTimeOffset due, DeadlineLease lease, CancellationToken cancellation)
    {
        // Returns without action if cancelled or if this lease is no longer current.
        if (cancellation.IsCancellationRequested || !_deadlines.IsCurrent(session, lease))
            return;
        try
        {
            await ReconcileAsync(session, lease);
        }
        catch (OperationCanceledException ex) when (ex.CancellationToken.IsCancellationRequested)
        {
        }
        catch (Exception ex)
        {
            // Re-checks with a copy of the lease whose ScheduleGeneration is 0 and Key is null.
            // Only if that copy is current is the error logged and the deadline set again one
            // second later with this method as callback.
            var current = lease with { ScheduleGeneration = 0, Key = null };
            if (_deadlines.IsCurrent(session, current))
            {
                _log.LogError(ex, "Activity deadline failed for role {Role}; retrying", session.Role?.Id);
                _deadlines.Set(session, DeadlineKey, _clock.GetUtcNow().AddSeconds(1), OnDeadlineAsync, false, true);
            }
        }
    }
}
