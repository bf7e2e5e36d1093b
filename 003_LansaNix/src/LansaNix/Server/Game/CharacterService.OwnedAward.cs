/*
 * Stages an award on copies of the role's progress and inventory, persists it, and only then lets
 * the copies replace the session's state. The steps are: validate the arguments, and return false
 * if the daily or task state no longer matches the caller's snapshot. Then check and deduct costs,
 * add grants into item stacks, currencies or EXP counters, and optionally auto-decompose. The
 * write takes one of three paths: an owned-award transaction with its economy envelope, a
 * pet-lottery family economy transaction, or a plain award save. Each path reaches
 * CommitAppliedProgress only after storage accepts the write. Unless the session's attachment was
 * cancelled or replaced meanwhile, the method then syncs items and base info, sends the reward and
 * decompose notices, and runs the gained, awarded and state-changed handlers.
 */
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Romsg;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using System;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    public async Task<bool> AwardOwnedRolePlanAsync(
        GameSession session,
        Ownership.OwnerContext context,
        OwnedAwardSource? ownedAward,
        AwardPlan plan,
        Action? committed,
        Action<RoleItemPlanBuilder>? persist,
        int manifestType,
        IReadOnlyList<int>? rewardIndexes,
        IReadOnlyList<(int Entry, int Count)>? costs,
        byte[]? expectedDaily,
        byte[]? expectedTasks,
        byte[]? deliveredTaskState,
        byte[]? taskRuntimeState,
        long taskBaseExp,
        byte[]? nextDaily,
        EconomyMutation? familyEconomy,
        bool suppressRewardNotice)
    {
        context.AssertRole(session.Role.Id);
        context.BindPresentation(session);
        // The attachment is captured before any await so that the check after the write can tell
        // whether it was cancelled or swapped while storage was busy.
        var attachment = session.Attachment;
        ArgumentOutOfRangeException.ThrowIfNegative(taskBaseExp);
        // Accepted manifest types are 1 to 19 except 15, and type 18 also needs at least one
        // reward index: 15, 20, or 18 with null or empty indexes all throw.
        if (manifestType is < 1 or > 19 or 15 ||
            (manifestType == 18 && rewardIndexes is not { Count: > 0 }))
        {
            throw new ArgumentOutOfRangeException(nameof(manifestType));
        }
        // The daily before and after states come as a pair: both null means no daily change, and
        // both set means a compare-and-replace.
        if ((expectedDaily == null) != (nextDaily == null))
        {
            throw new ArgumentException("Daily award requires before and after state");
        }
        if (expectedTasks != null && deliveredTaskState == null)
        {
            throw new ArgumentException("Task comparison requires next task state");
        }
        // The current daily state is serialized to JSON and compared byte for byte with the
        // caller's snapshot. A missing daily state or any byte difference means the award was
        // built against stale state, so it returns false before anything is staged.
        if (expectedDaily != null &&
            (session.Daily == null ||
             !JsonSerializer.SerializeToUtf8Bytes(session.Daily).AsSpan()
                 .SequenceEqual(expectedDaily)))
        {
            return false;
        }
        // The same stale-state check for tasks, comparing the protobuf encoding of the session's
        // task info with the expected bytes.
        if (expectedTasks != null &&
            (session.Tasks == null ||
             !session.Tasks.ToByteArray().AsSpan().SequenceEqual(expectedTasks)))
        {
            return false;
        }
        // The next task, runtime and daily states are parsed up front, so a malformed payload
        // throws before any write; a JSON null for runtime or daily throws instead of giving null.
        var nextTasks = deliveredTaskState == null
            ? null : Romsg.DBTaskInfo.Parser.ParseFrom(deliveredTaskState);
        TaskRuntimeState? nextRuntime = taskRuntimeState == null
            ? null
            : JsonSerializer.Deserialize<TaskRuntimeState>(taskRuntimeState) ??
                throw new InvalidOperationException("invalid task runtime award state");
        DailyActivityService.DailyState? nextDailyState = nextDaily == null
            ? null
            : JsonSerializer.Deserialize<DailyActivityService.DailyState>(nextDaily) ??
                throw new InvalidOperationException("invalid daily award state");
        var from = session.Progress ??
            throw new InvalidOperationException("award requires role progress");
        // All changes go to a cloned progress and a copied item list with its own Attrs
        // collections. A shortfall or a rejected write therefore leaves the session untouched, and
        // oldItemGuids later shows which stored items are new.
        var staged = CloneProgress(from);
        var oldItemGuids = session.Items.Select(item => item.Guid).ToHashSet();
        var items = session.Items
            .Select(item => new InvItem
            {
                Guid = item.Guid,
                Entry = item.Entry,
                Stack = item.Stack,
                Pack = item.Pack,
                Sort = item.Sort,
                BindType = item.BindType,
                BindExpire = item.BindExpire,
                Attrs = item.Attrs == null ? null : new(item.Attrs)
            }).ToList();
        // Costs for the same entry are merged and summed as long. For example, (E,5) and (E,3)
        // become one check for 8, not two checks that would each pass against a stack of 6.
        var costGroups = (from cost in costs ?? []
                          group cost by cost.Entry into grouped
                          select (Entry: grouped.Key, Count: grouped.Sum(x => (long)x.Count)))
            .ToList();
        // This first pass only checks: a negative total or an unknown entry throws, and a
        // shortfall returns false before anything is deducted.
        foreach (var group in costGroups)
        {
            if (group.Count < 0 || _data.Row("ItemConfig", group.Entry) is null)
            {
                throw new InvalidOperationException(
                    $"invalid award cost {group.Entry} x{group.Count}");
            }
            var amount = IsCurrency(group.Entry)
                ? staged.Currency.GetValueOrDefault(group.Entry)
                : items.Where(item => item.Entry == group.Entry).Sum(item => (long)item.Stack);
            if (amount < group.Count)
            {
                return false;
            }
        }
        // The second pass deducts currency directly and takes items from the lowest Sort upward,
        // removing emptied stacks. A cost of 8 against stacks of 5 (Sort 1) and 6 (Sort 2) removes
        // the first and leaves 3 in the second. ToList is needed because items changes during the
        // loop.
        foreach (var group in costGroups)
        {
            if (IsCurrency(group.Entry))
            {
                staged.Currency[group.Entry] -= group.Count;
                continue;
            }

            var remaining = group.Count;
            foreach (var item in items.Where(item => item.Entry == group.Entry)
                         .OrderBy(item => item.Sort).ToList())
            {
                if (remaining == 0)
                {
                    break;
                }
                // Taking the minimum with the stack size keeps the long remainder within int range
                // for the subtraction.
                var consume = (int)Math.Min(remaining, item.Stack);
                item.Stack -= consume;
                remaining -= consume;
                if (item.Stack == 0)
                {
                    items.Remove(item);
                }
            }
        }
        // Pack per stored guid, taken after costs and before grants, so it covers only existing
        // items that survived the costs; auto-decompose receives it.
        var byGuid = items.Where(item => item.Guid > 0)
            .ToDictionary(item => item.Guid, item => item.Pack);
        var baseExp = taskBaseExp;
        var jobExp = 0L;
        var notice = new Romsg.GetRewardNotify { TargetUid = session.Role.Id };
        var noticeRows = new List<(int Entry, int Count)>();
        var changedEquipment = new List<(int Index, InvItem Item)>();
        var touchedItems = new HashSet<InvItem>();
        foreach (var grant in plan.Grants)
        {
            // Grant rules: positive entry and count, an ItemConfig row, bind type 0 to 2,
            // non-negative expiry, and bind type 2 only with a nonzero expiry.
            if (grant.Entry <= 0 || grant.Count <= 0 ||
                _data.Row("ItemConfig", grant.Entry) is null ||
                grant.BindType is < 0 or > 2 ||
                grant.ExpireTimeStamp < 0 ||
                (grant.BindType == 2 && grant.ExpireTimeStamp == 0))
            {
                throw new InvalidOperationException($"invalid award grant {grant.Entry}");
            }
            // The two virtual EXP entries cannot be bound or expiring. They only add to the
            // counters, starting from taskBaseExp, and checked addition throws on overflow.
            if (grant.Entry is BaseExpItem or JobExpItem && (
                    grant.BindType != 0 ||
                    grant.ExpireTimeStamp != 0))
            {
                throw new InvalidOperationException("bound or expiring virtual EXP award");
            }
            if (grant.Entry == BaseExpItem)
            {
                baseExp = checked(baseExp + grant.Count);
                continue;
            }
            if (grant.Entry == JobExpItem)
            {
                jobExp = checked(jobExp + grant.Count);
                continue;
            }
            if (IsCurrency(grant.Entry))
            {
                var currencyRow = _data.Row("ItemConfig", grant.Entry)!.Value;
                // A currency grant needs no expiry and bind type 0, or bind type 1 when the
                // config's _iTrade is 0; bind type 2 is always rejected.
                var currencyAllowed = grant.ExpireTimeStamp == 0 &&
                    grant.BindType != 2 &&
                    (grant.BindType != 1 ||
                     currencyRow.TryGetProperty("_iTrade", out var tradeElement) &&
                     GameData.Number(tradeElement) == 0);
                if (!currencyAllowed)
                {
                    throw new InvalidOperationException(
                        "unsupported bound or expiring currency award");
                }
                staged.Currency[grant.Entry] = checked(
                    staged.Currency.GetValueOrDefault(grant.Entry) + grant.Count);
            }
            else
            {
                var configuredSource = _data.Row("ItemConfig", grant.Entry)!.Value;
                // Equipment never stacks (limit 1). Other items use _iStackLimit, floored at 1, so
                // a zero or negative config acts as 1. The pack is totem, emblem, or whatever the
                // config says.
                var stackLimit = GameData.Int(configuredSource, "_iType") == ItemTypeEquip
                    ? 1 : (int)Math.Max(1, GameData.Int(configuredSource, "_iStackLimit"));
                var configuredPack = TotemService.IsTotem(_data, grant.Entry) ? ItemPack.Totem
                    : EmblemService.IsEmblem(_data, grant.Entry) ? ItemPack.Emblem
                    : ConfigPack(configuredSource);
                var remaining = grant.Count;
                var changed = new List<InvItem>();
                // Existing stacks are topped up only when pack, binding and expiry match; a grant
                // with no expiry matches only stacks without expiry. For limit 99, a stack of 95 and a grant of 10
                // become 99 plus a new stack of 6.
                foreach (var item in items.Where(item => item.Entry == grant.Entry &&
                                                        item.Pack == configuredPack &&
                                                        item.Stack < stackLimit &&
                                                        item.BindType == grant.BindType &&
                                                        item.BindExpire == grant.ExpireTimeStamp))
                {
                    var amount = Math.Min(remaining, stackLimit - item.Stack);
                    item.Stack += amount;
                    remaining -= amount;
                    touchedItems.Add(item);
                    if (remaining == 0)
                    {
                        break;
                    }
                }
                // The remainder fills new stacks of at most stackLimit each. Each new stack takes
                // a Sort one past the highest in its pack, which is 1 in an empty pack because
                // DefaultIfEmpty yields 0. Expiry is the grant's own or AcquireExpiry's, and attrs
                // come from the totem factory, then the emblem factory, then RollAttrs.
                while (remaining > 0)
                {
                    var amount = Math.Min(remaining, stackLimit);
                    var add = new InvItem
                    {
                        Entry = grant.Entry,
                        Stack = amount,
                        Pack = configuredPack,
                        Sort = items.Where(item => item.Pack == configuredPack)
                                   .Select(item => item.Sort).DefaultIfEmpty().Max() + 1,
                        BindType = grant.BindType,
                        BindExpire = grant.ExpireTimeStamp != 0 ? grant.ExpireTimeStamp :
                            AcquireExpiry(grant.Entry),
                        Attrs = TotemAttrFactory?.Invoke(grant.Entry) ??
                            EmblemAttrFactory?.Invoke(grant.Entry) ?? RollAttrs(grant.Entry),
                    };
                    items.Add(add);
                    changed.Add(add);
                    touchedItems.Add(add);
                    remaining -= amount;
                }
                // noticeRows holds one row per grant with its full count, for card sight and the
                // handlers. Equipment instead gets one notice row per new stack, with its index
                // recorded so the row can be rebuilt from the stored item once it has a guid.
                noticeRows.Add((grant.Entry, grant.Count));
                if (IsEquipment(grant.Entry))
                {
                    foreach (var item in changed)
                    {
                        changedEquipment.Add((notice.Rewards.Count, item));
                        notice.Rewards.Add(ItemInfo(item));
                    }
                    continue;
                }
            }
            // Currency and stackable items get one notice row per grant, carrying the full granted
            // count and the attrs of the last matching stack.
            notice.Rewards.Add(ItemInfo(new InvItem
            {
                Entry = grant.Entry,
                Stack = grant.Count,
                BindType = grant.BindType,
                ExpireTimeStamp = grant.ExpireTimeStamp,
                Attrs = items.LastOrDefault(item => item.Entry == grant.Entry)?.Attrs,
            }));
        }
        // Auto-decompose runs only for task deliveries and cd13e/grant awards; other awards get an
        // empty notice, so nothing counts as decomposed.
        var decompose = deliveredTaskState != null || ownedAward?.CommandKind == "cd13e/grant"
            ? StageAutoDecomposeAward(session, items, staged, touchedItems, byGuid,
                noticeRows)
            : new ItemAutoDecomposeTipsNtf();
        // Job EXP derived from the total base EXP is added to any explicit job EXP before
        // applying. The levels are recorded first so a level-up can be detected afterwards.
        jobExp = checked(jobExp + JobExpFromBase(baseExp));
        AddVirtualReward(notice, BaseExpItem, baseExp);
        AddVirtualReward(notice, JobExpItem, jobExp);
        var levelBefore = staged.Level;
        var jobLevelBefore = staged.JobLevel;
        if (baseExp > 0 || jobExp > 0)
        {
            ApplyExp(staged, baseExp, jobExp);
        }
        // Stored task bytes are loaded only when a task comparison was requested, and go to the
        // write together with that flag.
        byte[]? taskSnapshot = expectedTasks == null ? null : _roles.LoadTasks(session.Role.Id);
        var cardSight = StageFirstCardSight?.Invoke(session, [.. noticeRows.Select(row => row.Entry)], 0);
        if (ownedAward is not null)
        {
            if (familyEconomy is not null)
            {
                throw new InvalidOperationException(
                    "Award cannot carry two economy envelopes.");
            }
            // An owned award carries exactly one economy envelope, so combining it with a family
            // economy throws. A plan conflict returns false. On success the commit callback stores
            // the revision and guids, then applies the staged state to the session.
            var economy = EconomyForOwnedAward(
                session, ownedAward, plan, from, staged,
                costGroups,
                baseExp, jobExp, decompose);
            var commit = _roles.NewTransaction();
            var itemReceipt = commit.ItemDelta(session.Role.Id, session.Items, items);
            commit.Add(new RoleAwardStatePlan(
                session.Role.Id, staged,
                deliveredTaskState, taskRuntimeState,
                expectedDaily, nextDaily,
                taskSnapshot, expectedTasks != null));
            persist?.Invoke(commit);
            cardSight?.Persist(commit);
            commit.WithEconomy(economy);
            try
            {
                _ = await _roles.CommitAsync(commit, "character/owned-award",
                    results => CommitStoredProgress(commit, itemReceipt, results));
            }
            catch (RolePlanConflictException)
            {
                return false;
            }
        }
        else if (familyEconomy is not null)
        {
            // The family envelope is only for the pet lottery, and only when no task, daily or EXP
            // state changes with it.
            if (familyEconomy.CommandKind != "cd13b/pet-lottery" ||
                deliveredTaskState != null || taskRuntimeState != null ||
                expectedDaily != null || expectedTasks != null ||
                baseExp != 0 || jobExp != 0)
            {
                throw new InvalidOperationException(
                    "The pet lottery envelope cannot enlist unrelated award boundaries.");
            }
            var commit = _roles.NewTransaction();
            var itemReceipt = commit.ItemDelta(session.Role.Id, session.Items, items);
            commit.Progress(session.Role.Id, staged);
            persist?.Invoke(commit);
            cardSight?.Persist(commit);
            commit.WithEconomy(familyEconomy);
            _ = await _roles.CommitAsync(commit, familyEconomy.CommandKind,
                results => CommitStoredProgress(commit, itemReceipt, results));
        }
        else
        {
            bool saved;
            var escrowAward = false;
            try
            {
                // Plain path: a false result from the save returns false with the session
                // unchanged. The persist and card-sight steps are enlisted through the builder
                // callback so they are written along with the award.
                saved = await _roles.SaveAwardStateAsync(session.Role.Id,
                    staged, deliveredTaskState, taskRuntimeState,
                    items, builder =>
                    {
                        persist?.Invoke(builder);
                        cardSight?.Persist(builder);
                    }, expectedDaily, nextDaily,
                    taskSnapshot, expectedTasks != null);
                if (!saved)
                {
                    return false;
                }
            }
            catch (EconomyOutcomeUnknownException ex) when (escrowAward)
            {
                LogEconomyException(ex);
                throw;
            }
            try
            {
                // Reached only after the save reported success.
                CommitAppliedProgress();
            }
            catch (Exception ex) when (escrowAward)
            {
                LogEconomyException(ex);
                throw;
            }
        }

        // Past this point the award is stored and applied to the session. If the attachment was
        // cancelled or replaced, it still returns true but sends no syncs, notices or handlers.
        if ((attachment?.Cancelled ?? false) || !ReferenceEquals(session.Attachment, attachment))
        {
            return true;
        }
        // For cd13e grants, every touched stack with a guid is flagged new, including topped-up
        // existing ones; for other awards, only guids absent before the award are flagged.
        if (ownedAward?.CommandKind is "cd13e/grant" or "cd13e/gm-grant")
        {
            foreach (var item in touchedItems.Where(item => item.Guid > 0))
            {
                session.NewItems.Add(item.Guid);
            }
        }
        else
        {
            foreach (var item in items.Where(item => item.Guid > 0 && !oldItemGuids.Contains(item.Guid)))
            {
                session.NewItems.Add(item.Guid);
            }
        }

        var anyDecomposed = decompose.DecomposeItemInfo.Count > 0;
        // Full item sync is needed when costs removed or shrank items or auto-decompose took
        // granted items apart, because the reward notice carries only additions.
        if (costGroups.Count > 0 || anyDecomposed)
        {
            await SyncItemsAsync(session, null);
        }
        if (baseExp > 0 || jobExp > 0)
        {
            await SyncAsync(session, RoleBaseInfoSync, BuildBaseInfo(session));
            // The stat plan, stats and progress handlers are refreshed only when the base or job
            // level actually changed.
            if (staged.Level != levelBefore || staged.JobLevel != jobLevelBefore)
            {
                await SendStatPlanAsync(session);
                await SendStatsAsync(session, false);
                foreach (var handler in ProgressHandlers)
                {
                    await handler(session);
                }
            }
        }

        // A notice is sent when there are reward rows, or when reward indexes exist even with no
        // rows.
        if (!suppressRewardNotice &&
            (notice.Rewards.Count > 0 || rewardIndexes is { Count: > 0 }))
        {
            // Equipment rows are rebuilt from the stored item once it has a guid and is still in
            // the session's list.
            foreach (var reward in changedEquipment)
            {
                if (reward.Item.Guid > 0 && session.Items.Contains(reward.Item))
                {
                    notice.Rewards[reward.Index] = ItemInfo(reward.Item);
                }
            }
            notice.RewardType.Add(manifestType);
            if (rewardIndexes != null)
            {
                notice.RewardIndexes.Add(rewardIndexes);
            }
            await session.SendGameAsync(GetRewardNotify, notice);
        }
        if (decompose.DecomposeItemInfo.Count > 0)
        {
            await session.SendGameAsync(EquipmentService.ItemAutoDecomposeNotice, decompose);
        }
        // Every ItemGained handler sees each notice row, ItemsAwarded handlers get the whole list
        // once, and StateChanged runs last.
        foreach (var award in noticeRows)
        {
            foreach (var gained in ItemGained)
            {
                gained(session, award.Entry, award.Count);
            }
        }
        foreach (var granted in ItemsAwarded)
        {
            granted(session, noticeRows);
        }
        foreach (var changed in StateChanged)
        {
            changed(session);
        }
        return true;

        // The staged copies become the session's state only once the write went through.
        void CommitAppliedProgress()
        {
            // Brings the session's progress object in line with the staged copy and swaps in the
            // staged items. Task, runtime and daily state change only when new values were given.
            // Card sight and the caller's committed callback follow.
            CopyProgress(from, staged);
            session.Items = items;
            if (nextTasks != null) session.Tasks = nextTasks;
            if (nextRuntime != null) session.TaskRuntime = nextRuntime;
            if (nextDailyState != null) session.Daily = nextDailyState;
            cardSight?.Apply();
            committed?.Invoke();
        }

        // The session takes the revision and item guids storage now holds, as a plain save does.
        void CommitStoredProgress(RoleItemPlanBuilder commit, int itemReceipt, object[] results)
        {
            // The committed progress revision is stored on the staged copy before it is applied,
            // so the session carries the revision storage now holds. The receipt slot of the
            // results holds the guids for the written items.
            staged.SourceRevision = commit.CommittedVector(session.Role.Id, "progress");
            ItemSnapshotWritePlan.ApplyGuids(items, (long[])results[itemReceipt]);
            CommitAppliedProgress();
        }

        // Role may be null here, so the logged role id is read with null propagation.
        void LogEconomyException(Exception error) =>
            _logger.LogError(error, "Award for role {Role} has an unresolved economy outcome", session.Role?.Id);
    }
}
