/*
 * Handles character setting requests: switching and renaming stat plans, cart capacity notices,
 * the quick-use item, the selected arrow, transfers into and out of the cart pack, and the
 * shortcut bar, plus helpers that skip resending unchanged sync messages. Each handler holds the
 * session lock, or a role-wide reservation for shortcut use, while it reduces validation to a
 * numeric result where 0 means success. Changes to plans, bag settings and items are built on
 * clones and passed to a Commit call. The handler then sends its response, and only on success
 * sends follow-up syncs.
 */
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    /// <summary>
    /// Accepts a destination index in [0, StatPlanCount) whose plan has exactly six stats. Each
    /// value must be in 1..MaxStat, and the summed StatCost must stay within TotalPoints. Picking
    /// the plan that is already current returns 0 but commits and syncs nothing.
    /// </summary>
    public async Task ChangeStatPlanAsync(GameSession session, PlanAttrPointChangeReq req)
    {
        using var gate = await LockAsync(session);
        var old = session.StatPlans.Info;
        var dest = req.DestPlanIndex;
        // On a miss, plan stays null, and the next line turns that into 82.
        old.AllPlanBaseProperty.TryGetValue(dest, out var plan);
        var result = dest is < 0 or >= StatPlanCount || plan == null ? 82 : 0;
        if (result == 0 && plan!.BaseProperty.Count != 6) result = 82;
        // Values are read for keys 1 to 6 in order. A missing key yields 0, which then fails the
        // range check with 200. For example, keys 1–5 plus 7 pass the count check, but stat 6
        // reads 0.
        var values = result == 0 ? Enumerable.Range(1, 6).Select(i => plan!.BaseProperty.GetValueOrDefault(i)).ToArray() : [];
        if (result == 0 && (values.Any(v => v is < 1 or > MaxStat) || values.Sum(StatCost) > TotalPoints(session.Progress)))
            result = 200;
        if (result == 0 && dest != old.CurPlanIndex)
        {
            // The new stats go into a cloned progress, so session.Progress is untouched until the
            // commit.
            var source = CloneProgress(session.Progress);
            values.CopyTo(source.Stats, 0);
            var plans = old.Clone();
            // The plan being left is rebuilt by CurrentPlan from the live progress and its stored
            // entry. The destination entry is then rebuilt from the new progress.
            var currentPlan = CurrentPlan(session.Progress, plans.AllPlanBaseProperty[plans.CurPlanIndex]);
            plans.AllPlanBaseProperty[plans.CurPlanIndex] = currentPlan;
            plans.CurPlanIndex = dest;
            var next = CurrentPlan(source, plans.AllPlanBaseProperty[dest]);
            plans.AllPlanBaseProperty[dest] = next;
            await CommitStatsAsync(session, "stat-switch", source, plans);
        }
        // On failure the response echoes the current index with Flag 1. On success it echoes dest
        // with Flag 0.
        await session.SendGameAsync(ChangeStatPlan, new PlanAttrPointChangeResq
        {
            Result = result,
            DestPlanIndex = result == 0 ? dest : old.CurPlanIndex,
            Flag = result == 0 ? 0 : 1
        });
        // Follow-ups go out after the response. Progress handlers are awaited one after another,
        // and StateChanged handlers are called synchronously.
        if (result == 0 && dest != old.CurPlanIndex)
        {
            await SendStatPlanAsync(session);
            await SendStatsAsync(session, true);
            foreach (var handler in ProgressHandlers) await handler(session);
            foreach (var handler in StateChanged) handler(session);
        }
    }

    /// <summary>
    /// A name must be non-blank, contain no control characters, and have at most StatPlanNameLimit
    /// runes, so a surrogate-pair character counts once. An unknown index is answered with an
    /// APIErrorMsg carrying 82, not with the normal response.
    /// </summary>
    public async Task RenameStatPlanAsync(GameSession session, PlanAttrPointNameChangeReq req)
    {
        using var gate = await LockAsync(session);
        var found = session.StatPlans.Info.AllPlanBaseProperty.TryGetValue(req.PlanIndex, out var plan);
        var result = found && !string.IsNullOrWhiteSpace(req.PlanName) && !req.PlanName.Any(char.IsControl) && req.PlanName.EnumerateRunes().Count() <= StatPlanNameLimit ? 0 : 82;
        if (!found)
        {
            await session.SendGameAsync(TaskService.ApiError, new APIErrorMsg { ErrorCode = result, OriginMsgId = RenameStatPlan });
            return;
        }
        if (result == 0)
        {
            var plans = session.StatPlans.Info.Clone();
            plans.AllPlanBaseProperty[req.PlanIndex].PlanName = req.PlanName;
            // Only the plan names change, so the progress is committed as an unchanged clone.
            await CommitStatsAsync(session, "stat-rename", CloneProgress(session.Progress), plans);
            // Re-pointing plan makes the response carry the new name. A rejected rename echoes the
            // stored name.
            plan = plans.AllPlanBaseProperty[req.PlanIndex];
        }
        await session.SendGameAsync(RenameStatPlan, new PlanAttrPointNameChangeResq { Result = result, PlanIndex = req.PlanIndex, PlanName = plan!.PlanName });
        if (result == 0) await SendStatPlanAsync(session);
    }

    /// <summary>
    /// Walks the _iParentId chain in JobConfig, starting with the career itself, and returns true
    /// if any step equals 6100. A missing row ends the walk, and the cap of eight steps bounds the
    /// loop even on cyclic data.
    /// </summary>
    private bool IsMerchantCareer(int career)
    {
        for (var i = 0; i < 8 && career > 0; i++)
        {
            if (career == 6100) return true;
            career = _data.Row("JobConfig", career) is { } row ? (int)GameData.Int(row, "_iParentId") : 0;
        }
        return false;
    }

    /// <summary>
    /// Non-merchant careers get no cart. Otherwise each CartSizes entry packs a skill id and a
    /// required level as Skill / 100 and Skill % 100, and the largest size among
    /// met entries wins; none met gives 0.
    /// </summary>
    private int CareerPackCapacity(GameSession session) => !IsMerchantCareer(session.Progress.Career) ? 0 : CartSizes.Where(t => session.Progress.Skills.GetValueOrDefault(t.Skill / 100) >= t.Skill % 100).Select(t => t.Size).DefaultIfEmpty().Max();

    /// <summary>
    /// Sends only a positive size that differs from the last one notified. The size is recorded
    /// after sending, so repeated calls stay silent until the capacity changes.
    /// </summary>
    public async Task NotifyCareerCapacityAsync(GameSession session)
    {
        using var gate = await LockAsync(session);
        var size = CareerPackCapacity(session);
        if (size <= 0 || size == session.BagState.LastNotifiedCartSize) return;
        await session.SendGameAsync(CareerSpecialSizeChange, new NotifyCareerSpecialPackSizeChange { Size = size });
        session.BagState.LastNotifiedCartSize = size;
        // If any grid-0 item sits in the cart pack 100, items are resynced.
        if (session.Items.Any(i => i.Grid == 0 && i.Pack == 100)) await SyncItemsAsync(session);
    }

    public async Task QuickUseSaveAsync(GameSession session, QuickUseSaveReq req)
    {
        using var gate = await LockAsync(session);
        // A nonzero LieQuickUse gives 82. An item not held with a positive stack in grid 0 gives
        // 150. Entry 0 clears the setting. Otherwise the config row must allow effect use, and a
        // missing row or disallowed use gives 28.
        var result = req.LieQuickUse != 0 ? 82
            : req.EntryItem != 0 && !session.Items.Any(i => i.Grid == 0 && i.Entry == req.EntryItem && i.Stack > 0) ? 150
            : req.EntryItem == 0 || _data.Row("ItemConfig", req.EntryItem) is { } item && CanUseItemEffects(item) ? 0 : 28;
        if (result == 0)
        {
            var bag = session.BagState.Info.Clone();
            // The stored list is replaced by a single entry.
            bag.QuickUseInfos.Clear();
            bag.QuickUseInfos.Add(new QuickUseSaveInfo { LieQuickUse = 0, ItemEntry = req.EntryItem });
            await CommitBagAsync(session, "bag-setting", bag);
        }
        var response = new QuickUseSaveRes { Result = result };
        // The response reads the stored bag state, which is the committed entry on success and the
        // previous entries on failure.
        response.QuickSaveInfos.Add(session.BagState.Info.QuickUseInfos);
        await session.SendGameAsync(QuickUseSave, response);
        if (result == 0) await SyncItemsAsync(session);
    }

    /// <summary>
    /// The saved set is cloned so padding never mutates it. A missing HP or SP config gets
    /// DefaultMedicineCondition, and each item list is padded with zeros up to MedicineSlots. For
    /// example, if MedicineSlots were 3, [5] would become [5,0,0]. Longer lists are kept as they
    /// are.
    /// </summary>
    internal static MedicinesAutoUseSet WithMedicineDefaults(MedicinesAutoUseSet? saved)
    {
        var full = saved?.Clone() ?? new MedicinesAutoUseSet();
        full.HpConfig = PadMedicineSlots(full.HpConfig ?? new MedicinesAutoUse { Condition = DefaultMedicineCondition });
        full.SpConfig = PadMedicineSlots(full.SpConfig ?? new MedicinesAutoUse { Condition = DefaultMedicineCondition });
        return full;
    }

    private static MedicinesAutoUse PadMedicineSlots(MedicinesAutoUse config)
    {
        while (config.ItemEntrys.Count < MedicineSlots) config.ItemEntrys.Add(0);
        return config;
    }

    public async Task ArrowSwitchAsync(GameSession session, ItemArrowSwitchReq req)
    {
        using var gate = await LockAsync(session);
        var owned = session.Items.Where(i => i.Grid == 0 && i.Entry == req.ItemId).Sum(i => i.Stack);
        // An id of 0 or less gives 82. A row that is not _iType 2 with _iSubType 207 gives 151. An
        // arrow that is neither held in grid 0 nor unlimited gives 150.
        var result = req.ItemId <= 0 ? 82
            : _data.Row("ItemConfig", req.ItemId) is { } arrow && GameData.Int(arrow, "_iType") == 2 && GameData.Int(arrow, "_iSubType") == 207
                ? owned != 0 || UnlimitedArrow(session, req.ItemId) ? 0 : 150
                : 151;
        if (result == 0)
        {
            var bag = session.BagState.Info.Clone();
            bag.CurrentArrowID = req.ItemId;
            await CommitBagAsync(session, "bag-setting", bag);
        }
        // On failure the response echoes the arrow already selected.
        var echoed = result == 0 ? req.ItemId : (int)session.BagState.Info.CurrentArrowID;
        // Unlimited arrows report a count of -1. Others report the summed stacks of the echoed
        // arrow in grid 0.
        var count = UnlimitedArrow(session, echoed) ? -1 : session.Items.Where(i => i.Grid == 0 && i.Entry == echoed).Sum(i => i.Stack);
        await session.SendGameAsync(ArrowSwitch, new ItemArrowSwitchResp { Result = result, ItemId = echoed, ItemCount = count });
        if (result == 0) await SyncItemsAsync(session);
    }

    /// <summary>
    /// Both PublicParamConfig arrays must exist. The item must be listed in ArrowsItemId, and the
    /// character's career must be listed in ArrowsCanUseJob.
    /// </summary>
    private bool UnlimitedArrow(GameSession session, long item) => _data.Table("PublicParamConfig").TryGetValue("ArrowsItemId", out var ids) && ids.ValueKind == System.Text.Json.JsonValueKind.Array && ids.EnumerateArray().Any(v => GameData.Number(v) == item)
        && _data.Table("PublicParamConfig").TryGetValue("ArrowsCanUseJob", out var jobs) && jobs.ValueKind == System.Text.Json.JsonValueKind.Array && jobs.EnumerateArray().Any(v => GameData.Number(v) == session.Progress?.Career);

    public async Task CareerSpecialTransferAsync(GameSession session, CareerSpecialTransferItemsReq req)
    {
        using var gate = await LockAsync(session);
        var capacity = CareerPackCapacity(session);
        // ToCart moves from the bag packs into the cart pack 100; ToNormal moves the
        // reverse way.
        var source = req.TransType == CareerSpecialTransferItemsType.ToCart ? 0 : 100;
        // An unknown transfer type or an empty map gives 82. A cart capacity of zero gives 2057.
        var result = req.TransType is CareerSpecialTransferItemsType.ToNormal or CareerSpecialTransferItemsType.ToCart && req.ItemGuidCountMap.Count != 0 ? capacity <= 0 ? 2057 : 0 : 82;
        // Work happens on cloned items, so breaking out of the loop with an error leaves
        // session.Items untouched.
        var items = session.Items.Select(i => i.Clone()).ToList();
        if (result == 0)
        {
            foreach (var (guid, quantity) in req.ItemGuidCountMap)
            {
                // ToCart takes a grid-0 item from any pack other than 100. ToNormal takes one only
                // from pack 100.
                var item = items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0 && (source == 0 ? i.Pack != 100 : i.Pack == 100));
                if (item == null) { result = 150; break; }
                // Rejecting quantities above Stack keeps the later int casts in range.
                if (quantity <= 0 || quantity > item.Stack) { result = quantity <= 0 ? 82 : 154; break; }
                if (item.IsLocked || TotemService.IsReserved(session, item)) { result = 3357; break; }
                if (_data.Row("ItemConfig", item.Entry) is not { } config) { result = 151; break; }
                if (source == 0 && GameData.Int(config, "_kCanCart") == 0) { result = 82; break; }
                // ToNormal chooses Totem, then Emblem, then the pack from the item's config.
                var destination = source == 0 ? 100 : TotemService.IsTotem(_data, item.Entry) ? ItemPack.Totem : EmblemService.IsEmblem(_data, item.Entry) ? ItemPack.Emblem : ConfigPack(config);
                if (quantity == item.Stack)
                {
                    item.Pack = destination;
                    // The moved item is sorted after the destination's highest Sort. With sorts 1
                    // and 3 it gets 4, and an empty pack gives 1.
                    item.Sort = items.Where(i => i.Grid == 0 && i.Pack == destination && !ReferenceEquals(i, item)).Select(i => i.Sort).DefaultIfEmpty().Max() + 1;
                }
                else
                {
                    // For a partial move, a stack of 10 moving 4 leaves 6 in place. A new item
                    // with Guid 0 and a stack of 4 is added to the destination.
                    item.Stack -= (int)quantity;
                    var split = item.Clone();
                    split.Guid = 0;
                    split.Stack = (int)quantity;
                    split.Pack = destination;
                    split.Sort = items.Where(i => i.Grid == 0 && i.Pack == destination).Select(i => i.Sort).DefaultIfEmpty().Max() + 1;
                    items.Add(split);
                }
            }
        }
        if (result == 0)
        {
            // Every grid-0 pack is checked after all moves, including packs the transfer did not
            // touch. Cart pack 100 uses the career capacity. Any pack with a zero limit or more
            // items than its limit rejects the whole request with 159.
            var packs = items.Where(i => i.Grid == 0).GroupBy(i => i.Pack);
            foreach (var pack in packs)
            {
                var limit = pack.Key == 100 ? capacity : PackCapacity(pack.Key);
                if (limit <= 0 || pack.Count() > limit) { result = 159; break; }
            }
        }
        if (result == 0)
            await CommitCharacterAsync(session, "career-transfer", items, null, null, null, null, null);
        await session.SendGameAsync(CareerSpecialTransfer, new CareerSpecialTransferItemsRsp { Result = result });
        if (result == 0) await SyncItemsAsync(session);
    }

    /// <summary>
    /// Yields exactly ShortcutSlotLimit entries in slot order. Out-of-range slots are dropped, the
    /// last entry wins for a duplicate slot, and empty slots get guid 0. The iterator is lazy, so
    /// saved is read only when the result is enumerated.
    /// </summary>
    internal static IEnumerable<ShortcutBarInfo> FullShortcutBar(IEnumerable<ShortcutBarInfo> saved)
    {
        var bySlot = saved.Where(i => i.SlotIndex is >= 0 and < ShortcutSlotLimit).GroupBy(i => i.SlotIndex).ToDictionary(g => g.Key, g => g.Last().ItemGuid);
        for (var slot = 0; slot < ShortcutSlotLimit; slot++)
            yield return new ShortcutBarInfo { SlotIndex = slot, ItemGuid = bySlot.GetValueOrDefault(slot) };
    }

    public async Task ShortcutBarSaveAsync(GameSession session, ShortcutBarSaveReq req)
    {
        using var gate = await LockAsync(session);
        // A bad slot gives 82. A guid that is not in grid 0 gives 150. Guid 0 clears the slot.
        // Otherwise the item's config must allow effect use, or the result is 28.
        var result = req.SlotIndex is < 0 or >= ShortcutSlotLimit ? 82
            : req.ItemGuid != 0 && !session.Items.Any(i => i.Guid == req.ItemGuid && i.Grid == 0) ? 150
            : req.ItemGuid == 0 || session.Items.First(i => i.Guid == req.ItemGuid) is var saved && (saved == null || _data.Row("ItemConfig", saved.Entry) is { } config && CanUseItemEffects(config)) ? 0 : 28;
        if (result == 0)
        {
            var bag = session.BagState.Info.Clone();
            // Entries on the target slot, and any other slot holding the same guid, are removed,
            // so an item occupies at most one slot.
            foreach (var info in bag.ShortcutBarInfos.Where(i => i.SlotIndex == req.SlotIndex || req.ItemGuid != 0 && i.ItemGuid == req.ItemGuid).ToList()) bag.ShortcutBarInfos.Remove(info);
            if (req.ItemGuid != 0) bag.ShortcutBarInfos.Add(new ShortcutBarInfo { SlotIndex = req.SlotIndex, ItemGuid = req.ItemGuid });
            await CommitBagAsync(session, "bag-setting", bag);
        }
        await session.SendGameAsync(ShortcutBarSave, new ShortcutBarSaveRes { Result = result });
        if (result == 0) await SyncItemsAsync(session);
    }

    public async Task ShortcutBarUseAsync(GameSession session, ShortcutBarUseReq req)
    {
        // Instead of the session lock, this takes a role-wide ownership reservation when
        // session.Owners is set.
        using var owner = session.Owners == null ? null : await session.Owners.EnterAsync("character shortcut use", ReservationKey.Role(session.Role.Id, "WholeRole"));
        var result = req.SlotIndex is >= 0 and < ShortcutSlotLimit ? 0 : 82;
        var guid = session.BagState.Info.ShortcutBarInfos.FirstOrDefault(i => i.SlotIndex == req.SlotIndex)?.ItemGuid ?? 0;
        if (result == 0 && guid == 0) result = 150;
        // Uses one unit of the first item saved for the slot. An empty slot gives 150, and the use
        // result becomes the response result.
        if (result == 0) result = await UseItemCoreAsync(session, new ItemUseReq { ItemGuid = guid, ItemCount = 1 }, false);
        await session.SendGameAsync(ShortcutBarUse, new ShortcutBarUseRes { Result = result, SlotIndex = req.SlotIndex });
    }

    internal static Task SyncAsync(GameSession session, uint msgId, Google.Protobuf.IMessage live, Func<Google.Protobuf.IMessage> snapshot, Action<Google.Protobuf.IMessage>? prepare)
    {
        // Message ids in Packed are compared by their serialized bytes. All other ids are compared
        // with message Equals against the last message stored.
        if (Packed.Contains(msgId) ? session.SyncedPacked.TryGetValue(msgId, out var bytes) && live.ToByteString().Span.SequenceEqual(bytes) : session.Synced.TryGetValue(msgId, out var sent) && sent.Equals(live))
        {
            // When nothing changed, only the version advances, and snapshot is never called.
            NextVersion(session, msgId); return Task.CompletedTask;
        }
        return SyncAsync(session, msgId, snapshot(), prepare);
    }

    /// <summary>
    /// For packed ids, the stored bytes are parsed back with the current message's parser. Returns
    /// null when nothing has been stored.
    /// </summary>
    private static Google.Protobuf.IMessage? LastSent(GameSession session, uint msgId, Google.Protobuf.IMessage now) => Packed.Contains(msgId) ? session.SyncedPacked.TryGetValue(msgId, out var bytes) ? now.Descriptor.Parser.ParseFrom(bytes) : null : session.Synced.GetValueOrDefault(msgId);
}
