/*
 * Builds protocol snapshots of a role's live state and pushes them to the client as versioned
 * updates. The snapshots cover base info, attribute plans, bag and storage items, and equipment.
 * SyncAsync compares each new message with the last one recorded for its message id and sends
 * either a change set or the full message, each tagged with a per-id version number. It then
 * records the new message as the latest sent state. SyncItemsAsync builds the item snapshot and
 * rebuilds it with no prior state when new packs or a storage pack appear. It then prunes
 * equipment plans, saving and resyncing them if any changed.
 */
using System.Collections.Frozen;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

/// <summary>
/// Apply the persisted role state to the live protocol state. The game decides what belongs where: <c>Progress</c> decides what each level grants,
/// <c>StatPlans</c> decides the points left to place, and <c>BagState</c> decides which protocol fields the packed item map fills.
/// </summary>
public sealed partial class CharacterService
{
    internal Func<GameSession, ItemUseReq, Action<RoleItemPlanBuilder?>, Action?, Task<int>>? StartTreasureMap { get; set; }

    /// <summary>
    /// Returns null, not a releaser, when the item is not in the bag (Grid 0), has no ItemConfig
    /// row, or is not a treasure map use, so callers must check before disposing. Otherwise it
    /// waits on the session's ActivityGate and hands back a Releaser for it.
    /// </summary>
    async Task<IDisposable> LockTreasureUseAsync(GameSession session, ItemUseReq req)
    {
        var item = session.Items.FirstOrDefault(i => i.Guid == req.ItemGuid && i.Grid == 0);
        if (item is null || _data.Row("ItemConfig", item.Entry) is not { } row || !IsTreasureMapUse(row))
            return null!;
        await session.ActivityGate.WaitAsync();
        return new Releaser(session.ActivityGate, null);
    }

    /// <summary>
    /// Matches only an _iUseEffect holding exactly one effect that is itself a two-element array.
    /// For example, [[304,2]] passes, while [[304,3]] and [[304,1],[5,1]] fail.
    /// </summary>
    internal static bool IsTreasureMapUse(System.Text.Json.JsonElement row)
    {
        if (!row.TryGetProperty("_iUseEffect", out var effects) || effects.ValueKind != System.Text.Json.JsonValueKind.Array ||
            effects.GetArrayLength() != 1 || effects[0].ValueKind != System.Text.Json.JsonValueKind.Array || effects[0].GetArrayLength() != 2)
            return false;
        var effect = effects[0];
        return GameData.Number(effect[0]) == 304 && GameData.Number(effect[1]) is 1 or 2;
    }

    private static readonly int[] SelfProperties = [1, 2, 3, 4, 5, 6, 101, 102, 103, 104, 105,
        106, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 2000, 2001, 2002];
    private static readonly int[] AoiProperties = [101, 2000, 102, 2001, 113, 2002, 2003];
    internal static readonly (int Entry, int Amount)[] StarterKit = [(1000000, 20), (2010121, 1), (2550120, 1), (1, 1000)];
    private static readonly AsyncLocal<LifeItemExchangeScope?> LifeItemExchange = new();
    private static readonly int[] GroupedAttributes = [23, 24, 30, 31];
    private static readonly Dictionary<int, bool> ClientOnlyActions = new() { [1] = false, [2] = true };
    private static readonly Dictionary<int, (int Required, int Cap)> TransformJobLevelLimit = new() { [2] = (10, 10), [3] = (30, 40), [4] = (40, 40), [5] = (50, 40) };
    private static readonly (int Skill, int Size)[] CartSizes = [(1600301, 50), (1600501, 55), (1600502, 60), (1600503, 70), (1600504, 80), (1600505, 90)];

    /// <summary>
    /// For these message ids the last sent state is stored as serialized bytes in SyncedPacked
    /// instead of as the message object in Synced.
    /// </summary>
    private static readonly FrozenSet<uint> Packed = new uint[] { 5050 }.ToFrozenSet();

    /// <summary>
    /// The version counter advances whether a change set or a full message is built, and the new
    /// message is recorded before sending. When the delta is null, nothing is sent and prepare is
    /// not called.
    /// </summary>
    internal static async Task SyncAsync(GameSession session, uint msgId, IMessage now, Action<IMessage>? prepare = null)
    {
        session.PlanPowers?.Invoke(msgId, now);
        var delta = LastSent(session, msgId, now) is { } prev ? AutoSync.Changes(prev, now, NextVersion(session, msgId)) : AutoSync.Full(now, NextVersion(session, msgId));
        if (Packed.Contains(msgId)) session.SyncedPacked[msgId] = now.ToByteArray(); else session.Synced[msgId] = now;
        if (delta is not null) { prepare?.Invoke(delta); await session.SendGameAsync(msgId, delta); }
    }

    private async Task SyncItemsAsync(GameSession session, Func<bool>? stillOwner = null)
    {
        var now = BuildItems(session);
        // After the stored entry is removed, the rebuild no longer carries packs or a storage pack
        // that were kept only because they had been sent before.
        if (ResendItemsWholeIfNeeded(session, now)) now = BuildItems(session);
        await SyncAsync(session, ItemsSync, now);
        // If ownership was lost during the send, plan pruning and saving are skipped.
        if (stillOwner?.Invoke() is false) return;
        if (PruneEquipmentPlans(session))
        {
            _roles.SaveEquipPlans(session.Role.Id, session.EquipmentPlans.ToByteArray());
            await SyncEquipmentAsync(session);
        }
    }

    private static bool ResendItemsWholeIfNeeded(GameSession session, DBItemsInfo now)
    {
        // Triggers when a storage pack appears that was absent last time, or when any pack id is
        // new compared with the last sent message.
        if (session.Synced.GetValueOrDefault(ItemsSync) is DBItemsInfo sent && (now.StoragePack is not null && sent.StoragePack is null || now.PackInfo.Keys.Any(k => !sent.PackInfo.ContainsKey(k))))
        { session.Synced.Remove(ItemsSync); return true; }
        return false;
    }

    private static RoleBaseInfo BuildBaseInfo(GameSession session)
    {
        var p = session.Progress; var r = session.Role;
        return new() { Id = r.Id, Name = r.Name, Sex = r.Sex, Career = p.Career, Level = p.Level, JobLevel = p.JobLevel, Exp = p.Exp, JobExp = p.JobExp, CreateTime = r.CreateTime,
            CurPower = PowerService.Current(session), HistoryMaxPower = PowerService.History(session) };
    }

    private BaseAttrInfo BuildAttr(GameSession session)
    {
        // Works on a clone so the stored plans are not changed. The total points are recomputed
        // from progress each time, and a missing stored plan reaches CurrentPlan as null.
        var p = session.Progress; var info = session.StatPlans.Info.Clone();
        info.AllAttrPoints = TotalPoints(p);
        RefreshPlanBudgets(info, p);
        info.AllPlanBaseProperty.TryGetValue(info.CurPlanIndex, out var storedPlan);
        var plan = CurrentPlan(p, storedPlan);
        info.AllPlanBaseProperty[info.CurPlanIndex] = plan;
        return info;
    }

    private DBItemsInfo BuildItems(GameSession session)
    {
        var p = session.Progress;
        var info = new DBItemsInfo { AutoDecomposeSetting = session.AutoDecompose.Clone() };
        var layout = session.BagState.Info;
        info.QuickUseInfos.Add(layout.QuickUseInfos); info.ShortcutBarInfos.Add(FullShortcutBar(layout.ShortcutBarInfos));
        info.MedicinesAutoUse = WithMedicineDefaults(layout.MedicinesAutoUse);
        info.CurrentArrowID = layout.CurrentArrowID; info.ItemCds = layout.ItemCds?.Clone(); info.ShareCds = layout.ShareCds?.Clone();
        foreach (var (key, count) in CurrentUseTimes(layout)) { info.UseTimes[key] = count; }
        var bag = session.Items.Where(i => i.Grid == 0).ToList();
        var packs = bag.Select(i => i.Pack).ToHashSet();
        // Pack ids sent before are kept, so a pack emptied since the last sync is sent as an empty
        // pack instead of being left out.
        if (session.Synced.GetValueOrDefault(ItemsSync) is DBItemsInfo previous) packs.UnionWith(previous.PackInfo.Keys);
        foreach (var pack in packs.Order())
        {
            var saved = FullPack(bag.Where(i => i.Pack == pack));
            // Pack 100 takes its capacity from the session's career, and every other pack from a
            // fixed per-pack value.
            saved.PackCapacity = pack == 100 ? CareerPackCapacity(session) : PackCapacity(pack);
            info.PackInfo[pack] = saved;
        }
        // Currency types 1, 2, 3 and 5 are always present, with 0 when not held, followed by any
        // other held types in ascending order.
        foreach (var type in new[] { 1, 2, 3, 5 }.Concat(p.Currency.Keys).Distinct().Order()) info.Currency[type] = p.Currency.GetValueOrDefault(type);
        var equipment = session.Items.Where(i => i.Grid < 0).ToList();
        // Equipped items have a negative Grid. The storage pack is also sent when nothing is
        // equipped but the previous message had one, so the client can see it emptied.
        if (equipment.Count > 0 || session.Synced.GetValueOrDefault(ItemsSync) is DBItemsInfo { StoragePack: not null })
        {
            info.StoragePack = new DBStoragePack();
            foreach (var item in equipment)
            {
                var (cardId, slot) = CardSocket(item);
                if (!info.StoragePack.CardInfo.TryGetValue(cardId, out var group)) info.StoragePack.CardInfo[cardId] = group = new DBStoragePackCardInfo();
                group.CardSlotInfo[slot] = ItemInfo(item);
            }
        }
        // Drops new-item marks for guids no longer in the bag, which changes the session state
        // itself.
        session.NewItems.IntersectWith(bag.Select(i => i.Guid));
        foreach (var id in session.NewItems) info.GuidToNew[id] = true;
        return info;
    }

    private DBEquipInfo BuildEquip(GameSession session)
    {
        var info = session.EquipmentPlans.Clone(); var levels = session.EquipLevels;
        // Refine and strength are written for parts 1 to 7 even when zero. Luck is written only
        // when positive.
        for (var part = 1; part <= 7; part++)
        {
            info.ItemsRefine[part] = levels.Refine.GetValueOrDefault(part);
            info.ItemsStrength[part] = levels.Strength.GetValueOrDefault(part);
            var luck = levels.Luck.GetValueOrDefault(part);
            if (luck > 0) info.RefineLuckyAdd[part] = luck;
        }
        info.RefineEffectLv = Resonance(session, "RefiningEffectTable");
        foreach (var item in Equipped(session)) info.Items[item.Guid] = ItemInfo(item);
        return info;
    }

    /// <summary>
    /// The lock keeps concurrent syncs from reusing a number. Each message id counts from 1 on its
    /// own.
    /// </summary>
    private static long NextVersion(GameSession session, uint msgId)
    {
        lock (session.SyncVersions)
        {
            var version = session.SyncVersions.GetValueOrDefault(msgId) + 1;
            session.SyncVersions[msgId] = version;
            return version;
        }
    }

    private sealed record AutoDecomposePlan(ItemAutoDecomposeTipsNtf Notice, List<(InvItem Source, int Count)> Sources, Dictionary<int, int> Gains);

}
