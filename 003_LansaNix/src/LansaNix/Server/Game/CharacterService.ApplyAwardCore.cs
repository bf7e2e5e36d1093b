using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    async Task<bool> ApplyAwardCoreAsync(GameSession session, Ownership.OwnerContext context, AwardPlan plan, long taskBaseExp,
        IReadOnlyList<(int Entry, int Count)> costs, byte[] deliveredTaskState, byte[] taskRuntimeState, int manifestType,
        byte[] expectedDaily, byte[] nextDaily, byte[] expectedTasks, Action<RoleItemPlanBuilder> persist, Action committed,
        EconomyMutation familyEconomy, OwnedAwardSource ownedAward, bool suppressRewardNotice, IReadOnlyList<int> rewardIndexes = null)
    {
        var role = session.Role!;
        var items = DecodeItems(session.Items, role);
        // Costs are taken before anything is granted. If any cost cannot be met, the call returns
        // false before it saves.
        foreach (var (entry, count) in costs ?? [])
            if (!TakeById(session, items, entry, count)) return false;

        var rewards = new GetRewardNotify();
        var gained = new List<(int Entry, int Count)>();
        // The stack sizes before granting, keyed by Guid, serve as the baseline for rows added
        // with explicit indexes.
        var past = new Dictionary<long, int>(items.ToDictionary(x => x.Guid, x => x.Stack));
        var progress = DecodeProgress(session.Progress);
        if (expectedDaily != null)
        {
            var current = session.Daily == null ? null : JsonSerializer.SerializeToUtf8Bytes(session.Daily);
            if (current == null || !expectedDaily.AsSpan().SequenceEqual(current)) return false;
        }

        if (expectedTasks != null
            && (session.Tasks == null || !expectedTasks.AsSpan().SequenceEqual(session.Tasks.ToByteArray())))
            return false;
        // Drops clamped to this role's holdings, in one place. The same grant selected twice is one reward.
        var granted = plan.Grants.Concat(plan.JobBaseRewards.SelectMany(T => T.Grants))
            .Where(x => x.Count > 0 && _data.Row("ItemConfig", x.Entry) != null).Distinct()
            .Select(x =>
            {
                EmblemService.EmblemProgress(session, x.Entry, () => CharacterItem(progress, x.Entry));
                // Zeny and experience are capped so the held total stays within int.MaxValue.
                // Items are capped at their free room: stack limit (1 to 999) times the allowed
                // stacks, minus what is held. A result of 0 or less drops the grant.
                return new AwardGrant(x.Entry, (int)Math.Clamp(x.Count, 1, x.Entry == ZenyId || IsExp(x.Entry)
                    ? int.MaxValue - CharacterItem(progress, x.Entry)
                    : Math.Clamp(GameData.Int(_data.Row("ItemConfig", x.Entry)!.Value, "_iStackLimit"), 1, 999)
                        * UncheckedEconomy.MaxStacks(items, x.Entry, 0) - UncheckedEconomy.Held(items, x.Entry, 0)), x.ItemLimitCount);
            }).Where(x => x.Count > 0).ToList();

        int[] explicitIndexes = rewardIndexes == null ? [] : [.. rewardIndexes.Distinct()];
        // With explicit reward indexes, rows are added straight into the decoded list and
        // AddItemCore is skipped below.
        if (explicitIndexes.Length > 0)
        {
            foreach (var (Entry, Count, LimitCount) in granted)
                AddRow(items, new AwardGrant(Entry, Count, LimitCount), role, session, past);
        }
        if (granted.Count > 0)
        {
            rewards.RewardData = new Reward();
            foreach (var (entry, count, limitCount) in granted)
            {
                if (explicitIndexes.Length == 0)
                {
                    var added = AddItemCore(session, entry, count, out var pending, networked: false, manageGrantRow: true,
                        limitCount: limitCount);
                    // A pending add aborts the whole award without saving.
                    if (pending) return false;
                    foreach (var item in added) session.NewItems.Add(item.Guid);
                }
                gained.Add((entry, count));
            }

            // The claim's rewards travel as their own notify rather than as an inventory update.
            if (explicitIndexes.Length == 0 && !suppressRewardNotice) AddRewardNotice(session, rewards);

            // Tasks whose required items are satisfied by the granted or held first-class items advance here.
            if (TaskService.InventoryRequired(context, session.Progress, role, out _,
                plan.Grants.Concat(plan.JobBaseRewards.SelectMany(T => T.Grants)).Where(x => x.Count > 0)
                    .Concat(items.Where(x => x.Pack == ItemPack.FirstClass && x.Stack > 0).Select(x => new AwardGrant(x.Entry, x.Stack, x.Meta?.LimitCount ?? 0))).ToArray()))
                session.Notify(GameMsg.TaskProgressUpdateNtf, session.Progress);
        }

        // After both delivery paths, reconcile task rewards against the final progress state.
        TaskStateSyncer.ReconcileRewards(session, session.Progress, role,
            reclaimed => CompleteReclaimedStage(session, applyGrants: false), deliveredTaskState);
        // The delivered-task snapshot is taken after reconciliation, so it reflects the final task
        // state.
        session.DeliveredTasks = session.Tasks.Clone();

        plan.Currency.TryGetValue(ZenyId, out var totalZeny);
        plan.Currency.TryGetValue(BaseExpItem, out var totalBaseExp);

        progress.Zeny += totalZeny;
        // MinExpChange is the defaults row's per-task base experience, added unless the reward table scored experience itself.
        var effectiveTaskExp = totalBaseExp == 0 ? taskBaseExp + GameData.Int(_data.Defaults(), "MinExpChange") : taskBaseExp;
        ApplyNotifiedExp(session, progress, totalBaseExp, claimedQuestExp: effectiveTaskExp);

        byte[] nextProgress = null;
        // Progress is written only when experience or zeny changed. Otherwise null is passed and
        // the progress row is left as it is.
        var expChanged = gained.Any(x => IsExp(x.Entry)) || taskBaseExp != 0;
        var forwardStamp = false;
        if (expChanged)
        {
            // When a task-accept stamp is produced, its release replaces the caller's committed
            // callback.
            var stamped = StampTaskAccept(session, progress);
            forwardStamp = stamped is not null;
            nextProgress = stamped ?? progress.toByteArray();
        }
        else if (granted.Any(x => x.Entry == ZenyId)) nextProgress = progress.toByteArray();

        // A conflict returns false. Any other result throws, since the owned row must exist inside
        // the transaction.
        return OwnedStateWrites.Save(session.Db, session.RoleId, items, context, nextProgress,
            deliveredTaskState, expectedDaily, nextDaily, expectedTasks, persist,
            committed: forwardStamp ? () => ReleaseTaskAcceptStamp(session) : committed,
            tasks: taskRuntimeState ?? session.Tasks?.ToByteArray(), economy: familyEconomy,
            ownedAward: ownedAward) switch
        {
            OwnedStateWrite.Applied => true, OwnedStateWrite.Conflict => false,
            _ => throw new InvalidOperationException("Owned state row is missing during transaction.")
        };
    }
}
