/*
 * Handles equipment plan switching and renaming, GM item removal, and the counting, shortage
 * checks and payment of mixed item and currency costs. The plan and removal methods take the
 * session lock and build cloned plans, progress or item lists. They commit these through
 * CommitCharacterAsync, whose apply callback swaps in the new state, then sync the client and
 * notify StateChanged listeners. An entry counts as currency when its ItemConfig row has _iType
 * equal to ItemTypeCurrency; such entries live in Progress.Currency, while other entries are
 * inventory stacks. The Exchange overloads differ only in lock handling and parameters, and all of
 * them end in ExchangeOwnedCoreAsync.
 */
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    /// <summary>
    /// Switching to the plan already active skips every item move but still answers with result 0,
    /// refreshes appearance and fires StateChanged.
    /// </summary>
    public async Task SwitchEquipmentPlanAsync(GameSession session, EquipSwitchPlanReq req)
    {
        using var _ = await LockAsync(session);
        var state = session.EquipmentPlans;
        // An unknown target index yields 82, and the item checks below then never run.
        var result = state.EquipPlans.TryGetValue(req.TargetIndex, out var plan) ? 0 : 82;
        var incoming = new Dictionary<long, (InvItem item, int grid)>();
        if (result == 0)
            foreach (var (grid, guid) in plan.ItemsEquipGrid)
            {
                var item = session.Items.FirstOrDefault(i => i.Guid == guid);
                if (item == null) { result = 150; break; }
                if (!IsEquipment(item.Entry)) { result = 659; break; }
                // Each plan item must sit in pack 2 at a non-negative grid with a stack of exactly
                // 1, so it is either in the bag (grid 0) or already equipped.
                if (item.Grid < 0 || item.Pack != 2 || item.Stack != 1) { result = 660; break; }
                // The grid must be one allowed for the entry at the current progress, and TryAdd
                // rejects a plan that lists the same guid twice.
                if (!GridsFor(item.Entry, session.Progress).Contains(grid) || !incoming.TryAdd(guid, (item, grid))) { result = 654; break; }
            }
        // An incoming item in grid 1 whose PartOf is 1 cannot be combined with anything in grid 2.
        // This check runs even after an earlier failure and then replaces that code with 654.
        if (incoming.Values.Any(i => i.grid == 1 && PartOf(i.item.Entry) == 1) && incoming.Values.Any(i => i.grid == 2))
            result = 654;
        if (result == 0 && req.TargetIndex != state.CurrentEquipPlan)
        {
            // Outgoing items are equipped items that the target plan does not keep; they go back
            // to the bag.
            var outgoing = Equipped(session).Where(i => !incoming.ContainsKey(i.Guid)).ToList();
            var emptyBags = session.Items.Count(i => i.Grid == 0 && i.Pack == 2);
            // Projected bag size: for example, 98 bag items, plus 3 outgoing, minus 1 incoming
            // taken from the bag gives 100. A switch fails with 159 only if it exceeds capacity
            // and also grows the bag, so a switch that does not add items passes even when the bag
            // is already over capacity.
            var newBags = emptyBags + outgoing.Count - incoming.Values.Count(i => i.item.Grid == 0);
            if (newBags > PackCapacity(2) && newBags > emptyBags) result = 159;
            else
            {
                // The changes are made on clones, and the live session only receives them through
                // apply once the commit succeeds.
                var next = state.Clone();
                var list = session.Items.Select(i => i.Clone()).ToList();
                var current = next.EquipPlans[next.CurrentEquipPlan];
                current.ItemsEquipGrid.Clear();
                // The current equipped layout is saved into the plan being left, so switching back
                // restores it.
                foreach (var item in Equipped(session)) current.ItemsEquipGrid[item.Grid] = item.Guid;
                foreach (var old in outgoing)
                {
                    var moved = list.Single(i => i.Guid == old.Guid);
                    moved.Grid = 0;
                    // Each returned item gets a Sort value one above the highest Sort among bag
                    // items in its pack. DefaultIfEmpty makes this 1 for an empty bag, and
                    // recomputing per item gives successive values.
                    moved.Sort = list.Where(i => i.Grid == 0 && i.Pack == moved.Pack).Select(i => i.Sort).DefaultIfEmpty().Max() + 1;
                }
                foreach (var (selected, grid) in incoming.Values)
                    list.Single(i => i.Guid == selected.Guid).Grid = grid;
                next.CurrentEquipPlan = req.TargetIndex;
                await CommitCharacterAsync(session, "equip-plan-switch", list,
                    blobs: new Dictionary<string, byte[]>
                    {
                        ["equip_plans"] = next.ToByteArray()
                    },
                    apply: () => session.EquipmentPlans = next);
                // The new plan state is kept here so the response reports the new CurrentPlan.
                state = next;
                await SyncItemsAsync(session);
                await SyncEquipmentAsync(session);
            }
        }
        // The response is sent on both success and failure; only a success goes on to refresh
        // appearance and notify listeners.
        await session.SendGameAsync(EquipSwitchPlan, new EquipSwitchPlanResp { Result = result, CurrentPlan = state.CurrentEquipPlan });
        if (result != 0) return;
        await EquipmentAppearanceChangedAsync(session);
        foreach (var change in StateChanged) change(session);
    }

    public async Task RenameEquipmentPlanAsync(GameSession session, EquipChangePlanNameReq req)
    {
        using var _ = await LockAsync(session);
        // A valid name is not blank, has no control characters and is at most
        // EquipmentPlanNameLimit runes long, so a surrogate-pair character counts as one.
        var result = session.EquipmentPlans.EquipPlans.ContainsKey(req.TargetIndex)
            && !string.IsNullOrWhiteSpace(req.Name) && !req.Name.Any(char.IsControl) && req.Name.EnumerateRunes().Count() <= EquipmentPlanNameLimit ? 0 : 82;
        if (result == 0)
        {
            var next = session.EquipmentPlans.Clone();
            next.EquipPlans[req.TargetIndex].PlanName = req.Name;
            await CommitCharacterAsync(session, "equip-plan-rename",
                blobs: new Dictionary<string, byte[]>
                {
                    ["equip_plans"] = next.ToByteArray()
                },
                apply: () => session.EquipmentPlans = next);
            await SyncEquipmentAsync(session);
        }
        await session.SendGameAsync(EquipChangePlanName, new EquipChangePlanNameResp { Result = result });
    }

    public async Task<string> RemoveItemAsync(GameSession session, int entry, int count)
    {
        using var _ = await LockAsync(session);
        var progress = CloneProgress(session.Progress);
        if (_data.Row("ItemConfig", entry) is { } row && GameData.Int(row, "_iType") == ItemTypeCurrency)
        {
            var previous = progress.Currency.GetValueOrDefault(entry);
            // The balance is clamped at zero: removing 500 from 300 leaves 0, and 300 is reported
            // as removed.
            var next = Math.Max(0, previous - count);
            progress.Currency[entry] = next;
            await CommitCharacterAsync(session, "gm-remove", null, progress, null, null,
                previous > next ? [(entry, previous - next)] : [], next > previous ? [(entry, checked((int)(next - previous)))] : []);
            await SyncItemsAsync(session);
            if (next != previous) foreach (var change in StateChanged) change(session);
            return previous <= next ? $"{_data.ItemName(entry)}: {next}" : $"Removed {(previous - next).ToString("N0", System.Globalization.CultureInfo.InvariantCulture)} {_data.ItemName(entry)}; {next.ToString("N0", System.Globalization.CultureInfo.InvariantCulture)} left.";
        }
        var list = session.Items.Select(i => i.Clone()).ToList();
        var stacks = 0; long consumed = 0;
        // Only unreserved bag stacks (grid 0) are drained, in list order. ToArray takes a
        // snapshot, so removing from list inside the loop does not disturb the enumeration.
        foreach (var item in list.Where(i => i.Grid == 0 && i.Entry == entry && !EmblemService.IsReserved(session, i) && !TotemService.IsReserved(session, i)).ToArray())
        {
            if (count <= 0) break;
            var removed = Math.Min(count, item.Stack);
            count -= removed; consumed += removed;
            item.Stack -= removed;
            if (item.Stack == 0) list.Remove(item);
            stacks++;
        }
        // A commit happens even when nothing was consumed, with an empty debit list.
        await CommitCharacterAsync(session, "gm-remove", list, null, null, null, consumed <= 0 ? [] : [(entry, consumed)], null);
        await SyncItemsAsync(session);
        // Listeners fire only if at least one stack was touched.
        if (stacks > 0) foreach (var change in StateChanged) change(session);
        return consumed > 0 ? $"Removed {consumed.ToString("N0", System.Globalization.CultureInfo.InvariantCulture)} {_data.ItemName(entry)}." : "No " + _data.ItemName(entry) + " to remove.";
    }

    public long CountOf(GameSession session, int entry)
    {
        // For items this sums every stack of the entry, including equipped and reserved ones.
        return _data.Row("ItemConfig", entry) is { } row && GameData.Int(row, "_iType") == ItemTypeCurrency
            ? session.Progress.Currency.GetValueOrDefault(entry)
            : session.Items.Where(i => i.Entry == entry).Sum(i => (long)i.Stack);
    }

    /// <summary>
    /// Returns the code of the first group found short: 82 for a negative total, 192 for currency
    /// and 154 for items. When nothing is short it still returns 154, so 0 never comes back.
    /// </summary>
    public int ShortageOf(GameSession session, IReadOnlyList<(int Entry, long Count)> cost)
    {
        foreach (var group in cost.GroupBy(c => c.Entry))
        {
            var required = group.Sum(c => c.Count);
            if (required < 0) return 82;
            if (CountOf(session, group.Key) < required)
                return _data.Row("ItemConfig", group.Key) is { } row && GameData.Int(row, "_iType") == ItemTypeCurrency
                    ? 192
                    : 154;
        }
        return 154;
    }

    internal bool PayTalentLocked(GameSession session, IReadOnlyList<(int Entry, long Count)> cost, DBSeasonTalent next)
    {
        // Duplicate entries are merged first, so two costs of 3 for one entry must be covered as
        // 6.
        var required = cost.GroupBy(c => c.Entry).Select(g => (Entry: g.Key, Count: g.Sum(c => c.Count))).ToList();
        // The whole cost is checked before anything changes; a zero or negative amount or an
        // insufficient count rejects it.
        if (required.Any(c => c.Count <= 0 || CountOf(session, c.Entry) < c.Count)) return false;
        var currency = new Dictionary<int, long>(session.Progress.Currency);
        var updates = new Dictionary<long, int>(); var removals = new HashSet<long>();
        foreach (var (entry, amount) in required)
        {
            if (_data.Row("ItemConfig", entry) is { } config && GameData.Int(config, "_iType") == ItemTypeCurrency)
            {
                currency[entry] = currency.GetValueOrDefault(entry) - amount;
                continue;
            }
            var remaining = amount;
            // Stacks are consumed smallest first. For example, with stacks of 2 and 5 and a need
            // of 4, the 2-stack is removed and the 5-stack keeps 3.
            foreach (var item in session.Items.Where(i => i.Grid == 0 && i.Entry == entry && !EmblemService.IsReserved(session, i) && !TotemService.IsReserved(session, i)).OrderBy(i => i.Stack))
            {
                if (remaining == 0) break;
                var consumed = (int)Math.Min(remaining, item.Stack);
                var left = item.Stack - consumed;
                if (left == 0) removals.Add(item.Guid);
                else updates[item.Guid] = left;
                remaining -= consumed;
            }
            // CountOf also counted equipped and reserved stacks, which this loop skips, so the bag
            // may still fall short here.
            if (remaining != 0) return false;
        }
        // The purchase is persisted first; the in-memory currency and items below are then updated
        // to match what was written.
        _roles.CommitTalentPurchase(session.Role.Id, next.ToByteArray(), currency, updates, removals, _itemStore, session.Progress);
        session.Progress.Currency.Clear();
        foreach (var (entry, count) in currency) session.Progress.Currency[entry] = count;
        foreach (var item in session.Items.ToList())
            if (removals.Contains(item.Guid)) session.Items.Remove(item);
            else if (updates.TryGetValue(item.Guid, out var left)) item.Stack = left;
        return true;
    }

    /// <summary>
    /// Public entry point that takes the session lock before exchanging.
    /// </summary>
    public async Task<List<InvItem>> ExchangeAsync(GameSession session, IReadOnlyList<(int Entry, long Count)> cost, IReadOnlyList<(int Entry, int Count)> goods,
        IReadOnlyDictionary<long, int>? instances = null, bool popup = true, bool sync = true,
        Action<RoleItemPlanBuilder>? persist = null, Action? committed = null,
        RewardSettlement? rewardSettlement = null, EconomyMutation? economy = null)
    {
        using var _ = await LockAsync(session);
        return await ExchangeLockedAsync(session, cost, goods, instances, popup, sync, persist,
            committed: committed, rewardSettlement: rewardSettlement, economy: economy);
    }

    /// <summary>
    /// For callers that already hold the session lock; it goes through the same locked path without
    /// taking the lock again.
    /// </summary>
    internal Task<List<InvItem>> ExchangeUnderLockAsync(GameSession session, IReadOnlyList<(int Entry, long Count)> cost,
        IReadOnlyList<(int Entry, int Count)> goods, IReadOnlyDictionary<long, int>? instances = null,
        bool popup = true, bool sync = true, (InvItem Item, Dictionary<int, long>)? itemUpdate = null)
        => ExchangeLockedAsync(session, cost, goods, instances, popup, sync, itemUpdate: itemUpdate);

    /// <summary>
    /// Resolves the owned role with RequireOwnedRole and forwards every option unchanged to the
    /// core exchange.
    /// </summary>
    internal async Task<List<InvItem>> ExchangeLockedAsync(GameSession session, IReadOnlyList<(int Entry, long Count)> cost,
        IReadOnlyList<(int Entry, int Count)> goods, IReadOnlyDictionary<long, int>? instances = null,
        bool popup = true, bool sync = true,
        Action<RoleItemPlanBuilder>? persist = null, long reservedGuid = 0,
        IReadOnlyList<AttributedGood>? attributedGoods = null,
        (InvItem Item, Dictionary<int, long> Attributes)? itemUpdate = null,
        IReadOnlyList<(int Entry, int Count, int Flags)>? boundGoods = null,
        IReadOnlyList<InvItem>? exactGoods = null,
        IReadOnlyDictionary<int, long>? currencyGoods = null,
        long baseExp = 0, long jobExp = 0,
        Action? committed = null, bool asyncCommit = false, Action? appliedBeforeNotify = null,
        RewardSettlement? rewardSettlement = null,
        Action<List<InvItem>>? stageItems = null,
        Action<List<InvItem>>? stageAfterGoods = null,
        EconomyMutation? economy = null)
        => await ExchangeOwnedCoreAsync(session, RequireOwnedRole(session), cost, goods, instances, popup, sync,
            persist, reservedGuid, attributedGoods, itemUpdate, boundGoods, exactGoods, currencyGoods,
            baseExp, jobExp, committed, asyncCommit, appliedBeforeNotify, rewardSettlement,
            stageItems, stageAfterGoods, economy);
}
