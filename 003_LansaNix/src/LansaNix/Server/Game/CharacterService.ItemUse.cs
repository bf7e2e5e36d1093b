/*
 * Grants items, clears the bag and runs item use for a character session. AddItemCore puts
 * currency into the progress currency map. For other items it first tops up compatible stacks and
 * then creates new ones, writing to _itemStore when asked to persist. UseItemCoreAsync runs a
 * request through an ordered chain of error checks and stages cooldowns on a cloned bag state. It
 * then offers the use to the special, life and treasure-map handlers. If none of them claims it,
 * the reduced bag and the cooldown blob are committed together, after which the client is replied
 * to, items are synced and the use effects run. The static predicates read the ItemConfig
 * _iUseEffect array, whose inner arrays begin with an action number.
 */
using System.Text.Json;
using ItemOneof = Romsg.ItemUseParamInfo.VarOneofCase;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Common;
using LansaNix.Server.Data;
using Google.Protobuf;
using Romsg;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LansaNix.Server.Game ;

public sealed partial class CharacterService
{
    /// <summary>
    /// Returns false when the entry has no ItemConfig row, so an unknown entry is never treated as
    /// currency.
    /// </summary>
    private bool IsCurrency(int entry) =>
        _data.Row("ItemConfig", entry) is { } row && GameData.Int(row, "_iType") == ItemTypeCurrency;

    /// <summary>
    /// Scalars are copied and the three maps are rebuilt key by key, so changing the clone's maps
    /// leaves the source's maps untouched.
    /// </summary>
    private static RoleProgress CloneProgress(RoleProgress source)
    {
        var clone = new RoleProgress
        {
            SourceRevision = source.SourceRevision,
            Career         = source.Career,
            Level          = source.Level,
            JobLevel       = source.JobLevel,
            Exp            = source.Exp,
            JobExp         = source.JobExp,
            BonusPoints    = source.BonusPoints,
            StarterKit     = source.StarterKit,
            ParagonLevel   = source.ParagonLevel,
            ParagonExp     = source.ParagonExp
        };
        // The clone's own Stats array must be at least as long as the source's, or Array.Copy
        // throws.
        Array.Copy(source.Stats, clone.Stats, source.Stats.Length);
        foreach (var (key, value) in source.Currency)
            clone.Currency[key] = value;
        foreach (var (entry, rank) in source.Skills)
            clone.Skills[entry] = rank;
        foreach (var (index, entry) in source.SkillBar)
            clone.SkillBar[index] = entry;
        return clone;
    }

    /// <summary>
    /// Overwrites the target in place; each map is cleared first, so keys missing from the source
    /// do not survive on the target.
    /// </summary>
    private static void CopyProgress(RoleProgress target, RoleProgress source)
    {
        target.SourceRevision = source.SourceRevision;
        target.Career = source.Career;
        target.Level = source.Level;
        target.JobLevel = source.JobLevel;
        target.Exp = source.Exp;
        target.JobExp = source.JobExp;
        target.BonusPoints = source.BonusPoints;
        target.StarterKit = source.StarterKit;
        target.ParagonLevel = source.ParagonLevel;
        target.ParagonExp = source.ParagonExp;
        Array.Copy(source.Stats, target.Stats, source.Stats.Length);
        target.Currency.Clear();
        foreach (var (key, value) in source.Currency) target.Currency[key] = value;
        target.Skills.Clear();
        foreach (var (entry, rank) in source.Skills) target.Skills[entry] = rank;
        target.SkillBar.Clear();
        foreach (var (index, entry) in source.SkillBar) target.SkillBar[index] = entry;
    }

    /// <summary>
    /// Guid is not copied, so the target keeps its own identity while taking every other field from
    /// the source.
    /// </summary>
    private static void CopyItem(InvItem target, InvItem source)
    {
        target.Entry = source.Entry;
        target.Stack = source.Stack;
        target.Pack = source.Pack;
        target.Sort = source.Sort;
        target.Grid = source.Grid;
        target.IsLocked = source.IsLocked;
        target.Attrs = source.Attrs;
        target.StringAttrs = source.StringAttrs;
        target.BindType = source.BindType;
        target.BindExpire = source.BindExpire;
        target.Enchantments = source.Enchantments;
    }

    /// <summary>
    /// Grants count of entry and returns the stacks it touched. Example: limit 20, an existing
    /// compatible stack of 15, count 30: 5 go onto the old stack, then new stacks of 20 and 5 are
    /// created. Reading .Value throws when the entry has no ItemConfig row.
    /// </summary>
    private List<InvItem> AddItemCore(
        GameSession session,
        int entry,
        int count,
        out bool currency,
        bool persist = true,
        bool notifyItemGained = true,
        int bind = 0)
    {
        List<InvItem> changed = [];
        var row = _data.Row("ItemConfig", entry).Value;
        currency = GameData.Int(row, "_iType") == ItemTypeCurrency;
        var progress = session.Progress;
        if (currency)
        {
            // Currency is floored at zero, so a negative count deducts without going below zero: 5
            // + (-8) stores 0. No stacks change, so the list returns empty.
            progress.Currency[entry] = Math.Max(0, progress.Currency.GetValueOrDefault(entry) + count);
            return changed;
        }
        // Decided and captured before count is consumed, so the notification reports the full
        // requested amount.
        bool notifyGain = persist && notifyItemGained && count > 0;
        int requested = count;
        // The totem and emblem checks take precedence over the pack named in the config row.
        int pack   = TotemService.IsTotem(_data, entry) ? ItemPack.Totem
                   : EmblemService.IsEmblem(_data, entry) ? ItemPack.Emblem
                   : ConfigPack(row);
        // Equipment never stacks; other items floor _iStackLimit at 1, so a zero or negative limit
        // still lets the loops below finish.
        int stackLimit = GameData.Int(row, "_iType") == ItemTypeEquip ? 1
            : (int)Math.Max(1, GameData.Int(row, "_iStackLimit"));
        // CanStackGrant is called with its default bindExpire of 0, so stacks with an expiry never
        // receive more items.
        foreach (var stack in session.Items.Where(i => CanStackGrant(
                     i, entry, stackLimit, bind)))
        {
            if (count == 0) break;
            int take = Math.Min(count, stackLimit - stack.Stack);
            stack.Stack += take;
            count -= take;
            if (persist) _itemStore.Update(stack);
            changed.Add(stack);
        }
        // The remainder is split into new stacks of at most stackLimit each.
        while (count > 0)
        {
            int amount = Math.Min(count, stackLimit);
            var item = new InvItem
            {
                Entry      = entry,
                Stack      = amount,
                Pack       = pack,
                Sort       = NextSort(session, pack),
                Attrs      = TotemAttrFactory?.Invoke(entry)
                             ?? EmblemAttrFactory?.Invoke(entry) ?? RollAttrs(entry),
                BindType   = bind,
                BindExpire = AcquireExpiry(entry)
            };
            if (persist) _itemStore.Insert(session.Role!.Id, item);
            session.Items.Add(item);
            changed.Add(item);
            count -= amount;
        }
        // Currency never reaches this point, and grants that are not persisted or have no positive
        // count raise no notification.
        if (notifyGain)
            foreach (var notify in ItemGained)
                notify(session, entry, requested);
        return changed;
    }

    /// <summary>
    /// Only a plain grid-0 stack can be merged into: unlocked, same entry, below the limit, with no
    /// attributes or enchantments, and the same bind type and expiry.
    /// </summary>
    private static bool CanStackGrant(InvItem item, int entry, int limit, int bind,
        long bindExpire = 0L) => item.Grid is 0 && !item.IsLocked && item.Entry == entry &&
        item.Stack < limit && (item.Attrs?.Count ?? 0) is 0 &&
        (item.StringAttrs?.Count ?? 0) is 0 &&
        item.Enchantments.Count is 0 && item.BindType == bind &&
        item.BindExpire == bindExpire;

    /// <summary>
    /// Removes every grid-0 item that neither the emblem nor the totem service reserves. Items in
    /// other grids and reserved items are kept.
    /// </summary>
    public async Task<string> ClearBagAsync(GameSession session)
    {
        using var _ = await LockAsync(session);
        var removed = session.Items.Where(i =>
            i.Grid is 0 && !EmblemService.IsReserved(session, i) &&
            !TotemService.IsReserved(session, i)).ToList();
        // The commit receives clones of the surviving bag as snapshots, and each removed stack's
        // entry and count as costs.
        var snapshots = session.Items.Except(removed).Select(i => i.Clone()).ToList();
        await CommitCharacterAsync(
            session,
            "gm-clear",
            snapshots,
            costs: [.. removed.Select(i => (i.Entry, (long)i.Stack))]);
        await SyncItemsAsync(session);
        // Listeners hear of a state change only when something was actually removed.
        if (removed.Count > 0)
            foreach (var notify in StateChanged)
                notify(session);
        return $"Removed {removed.Count} item(s).";
    }

    /// <summary>
    /// Subtracts take from the stack. A positive remainder is updated and listed as changed; at
    /// zero or below the item is deleted and listed as removed. Example: stack 3, take 3 leads to
    /// removal.
    /// </summary>
    private void TakeFromStack(GameSession session, InvItem item, int take,
        List<InvItem> changed, List<InvItem> removed, bool persist = true)
    {
        item.Stack -= take;
        if (item.Stack > 0)
        {
            if (persist) _itemStore.Update(item);
            changed.Add(item);
            return;
        }
        if (persist) _itemStore.Delete(item.Guid);
        session.Items.Remove(item);
        removed.Add(item);
    }

    public Task UseItemAsync(GameSession session, ItemUseReq req)  =>
        UseItemCoreAsync(session, req, reply: true);

    // Server-initiated use; no client reply.
    internal Task<int> AutoUseItemAsync(GameSession session, long guid) =>
        UseItemCoreAsync(
            session,
            new ItemUseReq { ItemGuid = guid, ItemCount = 1 },
            false);

    /// <summary>
    /// When set and it returns true, an otherwise valid use fails with 180 before the cooldown
    /// check.
    /// </summary>
    public Func<GameSession, bool> IsItemUseForbidden { get; set; }

    /// <summary>
    /// Returns 0 on success or the error code; when reply is false, no response is sent for either
    /// result.
    /// </summary>
    private async Task<int> UseItemCoreAsync(GameSession session, ItemUseReq req, bool reply)
    {
        if (session.Role == null)
        {
            if (reply) await session.SendGameAsync(ItemUse,
                new ItemUseResp { Result = 28, ItemGuid = req.ItemGuid });
            return 28;
        }
        // The three scopes are entered in this order and released in reverse by the using
        // declarations, with the session lock held innermost.
        using var ownerScope = await EnterItemUseScopeAsync(session, req);
        using var activityGate = await LockTreasureUseAsync(session, req);
        using var _ = await LockAsync(session);
        var item = session.Items.FirstOrDefault(i => i.Guid == req.ItemGuid);
        int count = req.ItemCount;
        var row = item is null ? null : _data.Row("ItemConfig", item.Entry);
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // The cooldown group is the first number in _kCDGroup; a missing or empty array gives 0,
        // which skips the group cooldown check.
        int group = row is { } groupRow && groupRow.TryGetProperty("_kCDGroup",
            out var groups) && groups.ValueKind is JsonValueKind.Array &&
            groups.GetArrayLength() > 0
            ? (int)(GameData.Number(groups[0]) ?? 0)
            : 0;
        // The first failing check sets the code: count must be 1 to 999, then come item presence
        // and reservation, stack size and config row. Multi-use needs _iGroupUse, a life handler
        // or a choice box, and parameters need a consumer that recognises them. Bind expiry is
        // compared in seconds, while now is in milliseconds.
        int error = count is <= 0 or > 999 ? 82 :
            item is null || EmblemService.IsEmblem(_data, item.Entry) ||
            EmblemService.IsReserved(session, item) ||
            TotemService.IsReserved(session, item) ? 150 :
            item.Stack < count ? 154 :
            row is null ? 151 :
            count > 1 && GameData.Int(row.Value, "_iGroupUse") == 0 &&
            (LifeItemUse is null || !HandlesLifeItem(row.Value)) &&
            !IsChoiceBox(row.Value) ? 82 :
            req.ItemParam.Count > 0 && WingDestination(row.Value, req) is null &&
            !CarriesPetChoice(row.Value, req) && !CarriesBoxParam(row.Value, req) &&
            !AcceptsItemActionParam(row.Value, req) ? 28 :
            item.BindExpire > 0 &&
            item.BindExpire <= UseClock.GetUtcNow().ToUnixTimeSeconds() ?
            150 :
            session.Dead ? 181 :
            IsItemUseForbidden?.Invoke(session) == true ?
            180 :
            session.ItemCds.GetValueOrDefault(item.Entry) <= now &&
            (group <= 0 || session.ItemGroupCds.GetValueOrDefault(group) <= now) ?
            0 : ErrItemInCd;
        // Reached only when every check above passed, so row and item are non-null here.
        if (error is 0) error = ItemRuleError(session, row!.Value, item!.Entry, count);
        if (error is not 0)
        {
            if (reply) await session.SendGameAsync(ItemUse,
                new ItemUseResp { Result = error, ItemGuid = req.ItemGuid });
            return error;
        }
        int entry = item!.Entry;
        // _iCD is added to millisecond now as is, whereas the shared value is scaled by 1000: now
        // 1,000,000 with shared 5 gives shareCd 1,005,000.
        long itemCd = GameData.Int(row!.Value, "_iCD") is var cd and > 0
            ? now + cd : 0;
        long shareCd = 0;
        if (group > 0 && row.Value.TryGetProperty(
                "_kCDGroup", out var groupValues) && groupValues.GetArrayLength() > 1 &&
            GameData.Number(groupValues[1]) is { } sharedSeconds and > 0)
            shareCd = now + (long)(sharedSeconds * 1000);
        // Cooldowns and use counts are staged on a clone, so the live bag state changes only when
        // a commit applies it or PublishUse runs.
        var stored = session.BagState.Info.Clone();
        int useTimes = StageUseTimes(stored, row.Value, entry, count);
        if (itemCd > 0 || shareCd > 0)
        {
            stored.ItemCds ??= new();
            stored.ShareCds ??= new();
            if (itemCd > 0) stored.ItemCds.Data[entry] = itemCd;
            if (shareCd > 0) stored.ShareCds.Data[group] = shareCd;
        }
        // Serialized once, so the handler path and the default commit write identical bag_state
        // bytes.
        var cooldownBytes = stored.ToByteArray();
        // A handler that claims the use pays the used stack itself (as an exchange instance);
        // the cooldowns are staged with its own writes and applied once its commit went through.
        void PersistUse(RoleItemPlanBuilder? builder) => builder?.RoleBlob(session.Role.Id, "bag_state", cooldownBytes);
        void PublishUse() => session.BagState.Info = stored;
        int? specialized = null;
        if (SpecialItemUse.Count > 0 || LifeItemUse != null)
        {
            // The scope is installed ambiently so handlers can reach PersistUse and PublishUse.
            // The finally block marks it inactive and restores the previous value even when a
            // handler throws.
            var lifeUse = new LifeItemExchangeScope(
                session, PersistUse, PublishUse);
            var previous = LifeItemExchange.Value;
            LifeItemExchange.Value = lifeUse;
            try
            {
                // The first non-null result wins; the life handler runs only when no special
                // handler claimed the use.
                foreach (var handle in SpecialItemUse)
                {
                    specialized = await handle(session, req, item, row!.Value, count);
                    if (specialized is not null) break;
                }
                if (specialized is null && LifeItemUse != null)
                    specialized = await LifeItemUse(session, item, row!.Value, count);
            }
            finally
            {
                lifeUse.Active = false;
                LifeItemExchange.Value = previous;
            }
        }
        // Treasure maps own their consumption; the use effects below do not run.
        if (specialized is null && IsTreasureMapUse(row.Value))
            specialized = StartTreasureMap is { } startMap
                ? await startMap(session, req, PersistUse, PublishUse)
                : 28;
        // A handler's result is final, with 0 meaning handled. Otherwise rows without applicable
        // effects fail with 28, and wing rows get their own checks.
        error = specialized ?? (CanApplyUseEffects(row.Value) ? WingError(session, row.Value, req) : 28);
        if (error is not 0)
        {
            if (reply) await session.SendGameAsync(ItemUse,
                new ItemUseResp { Result = error, ItemGuid = req.ItemGuid });
            return error;
        }
        // Default path: a full-bag snapshot with the used stack reduced, dropped entirely at zero.
        // For example, using 5 of 5 omits it from the snapshot.
        if (specialized is null)
        {
            // The item and cooldown states commit together.
            var snapshots = session.Items.Select(i => i.Clone()).ToList();
            var used = snapshots.Single(i => i.Guid == item.Guid);
            used.Stack -= count;
            if (used.Stack == 0) snapshots.Remove(used);
            await CommitCharacterAsync(
                session,
                "use",
                snapshots,
                blobs: new Dictionary<string, byte[]> { ["bag_state"] = cooldownBytes },
                apply: () => session.BagState.Info = stored,
                costs: [(entry, count)]);
        }
        // The reply goes out before the item sync and the cooldown notice.
        if (reply) await session.SendGameAsync(ItemUse, new ItemUseResp
        {
            Result = 0, ItemGuid = item.Guid, ItemCount = count, ItemId = entry,
            ItemCd = itemCd, ShareCd = shareCd, ItemTimes = useTimes
        });
        await SyncItemsAsync(session);
        if (itemCd > 0 || shareCd > 0)
        {
            ItemsCDNotify cdNotify = new();
            cdNotify.Items.Add(new ItemCDInfo { ItemId = entry, ItemCd = itemCd, ShareCd = shareCd });
            await session.SendGameAsync(ItemsCdNotify, cdNotify);
        }
        // Use effects run only on the default path; a claimed use gets AfterItemActionAsync
        // instead.
        if (specialized is null)
            await ApplyUseEffectsAsync(session, row.Value, count, req);
        else
            await AfterItemActionAsync(session);
        foreach (var notify in ItemUsed)
            notify(session, entry, count);
        foreach (var notify in StateChanged)
            notify(session);
        return 0;
    }

    /// <summary>
    /// True when any of the handling paths in this file could take the row, whether default
    /// effects, collection, item action, life, treasure map or award box.
    /// </summary>
    private bool CanUseItemEffects(JsonElement row) =>
        CanApplyUseEffects(row) ||
        (SpecialItemUse.Count > 0 && HandlesCollectionItem(row)) ||
        HandlesItemAction(row) ||
        (LifeItemUse != null && HandlesLifeItem(row)) ||
        (StartTreasureMap != null && IsTreasureMapUse(row)) ||
        (SpecialItemUse.Count > 0 && IsAwardBox(row));

    /// <summary>
    /// Matches rows with exactly one effect whose action number is 200 or 201.
    /// </summary>
    private static bool HandlesCollectionItem(JsonElement row) =>
        row.TryGetProperty("_iUseEffect", out var e) && e.ValueKind is JsonValueKind.Array &&
        e.GetArrayLength() is 1 && e[0] is { ValueKind: JsonValueKind.Array } effect &&
        effect.GetArrayLength() != 0 &&
        GameData.Number(effect[0]) is 200 or 201;

    /// <summary>
    /// Matches a single effect whose first number is 607, or 315 with 1004 second; missing or
    /// non-numeric positions read as 0.
    /// </summary>
    private static bool HandlesLifeItem(JsonElement row) =>
        row.TryGetProperty("_iUseEffect", out var effects) &&
        effects.ValueKind == JsonValueKind.Array && effects.GetArrayLength() == 1 &&
        effects[0].ValueKind == JsonValueKind.Array && effects[0] is JsonElement effect &&
        new Func<int, long>(n =>
            effect.GetArrayLength() > n ? (long)(GameData.Number(effect[n]) ?? 0) : 0L)
        is var Arg && (Arg(0) == 607 ||
                  Arg(0) == 315 && Arg(1) == 1004);

    /// <summary>
    /// Needs _iIsUse set and a non-empty effect list in which every action is supported.
    /// Client-hosted actions count only on wing rows, 203 needs GiveBuff, and 101 or 102 need
    /// WingJump.
    /// </summary>
    private bool CanApplyUseEffects(JsonElement row) =>
        GameData.Int(row, "_iIsUse") != 0 && row.TryGetProperty("_iUseEffect", out var effects) &&
        effects.ValueKind == JsonValueKind.Array && effects.GetArrayLength() > 0 &&
        effects.EnumerateArray().All(e => e.ValueKind == JsonValueKind.Array &&
            e.GetArrayLength() > 0 && GameData.Number(e[0]) is { } action &&
            (IsWing(row) && ClientHosted((int)action) || action == 100 ||
             action == 203 && GiveBuff != null || (action is 101 or 102 && WingJump != null)));

    /// <summary>
    /// Accepted only when the row has action 204 and the request carries exactly one parameter, of
    /// the SelfChoosePet case.
    /// </summary>
    private static bool CarriesPetChoice(JsonElement row, ItemUseReq req) =>
        UseActions(row).Contains(204) && req.ItemParam is [{ VarCase: ItemOneof.SelfChoosePet }];

    public Func<GameSession, long, Task<bool>> WingJump { get; set; }

    /// <summary>
    /// A missing ActionConfig row counts as not client-hosted.
    /// </summary>
    private bool ClientHosted(int action) =>
        _data.Row("ActionConfig", action) is { } config &&
        GameData.Int(config, "_iEXECHost") == 0;

    // Butterfly wings.
    private static bool IsWing(JsonElement row) =>
        UseActions(row).Any(a => a is 101 or 102);

    /// <summary>
    /// Yields the first number of each non-empty inner array, with non-numeric values giving 0. A
    /// missing or non-array _iUseEffect yields nothing.
    /// </summary>
    private static IEnumerable<int> UseActions(JsonElement row) =>
        row.TryGetProperty("_iUseEffect", out var effects) &&
        effects.ValueKind == JsonValueKind.Array
        ? effects.EnumerateArray().Where(e => e.ValueKind == JsonValueKind.Array &&
              e.GetArrayLength() > 0)
            .Select(e => (int)(GameData.Number(e[0]) ?? 0))
        : [];

    /// <summary>
    /// Returns the requested map only for an action 102 row with exactly one ButterflyWings
    /// parameter, and only if that map's _iFly is 1; otherwise null.
    /// </summary>
    private long? WingDestination(JsonElement row, ItemUseReq req) =>
        UseActions(row).Contains(102) && req.ItemParam is [{
            VarCase: ItemOneof.ButterflyWings }] &&
        req.ItemParam[0].ButterflyWings.MapId is var map &&
        _data.Row("MapConfig", map) is { } config && GameData.Int(config, "_iFly") == 1
            ? map : null;

    /// <summary>
    /// Rows without action 101 or 102 pass. Wing use fails inside an instance or while a scene
    /// loads, and needs a flyable destination for 102 and a flyable current map for 101.
    /// </summary>
    private int WingError(GameSession session, JsonElement row, ItemUseReq req)
    {
        var actions = UseActions(row).ToList();
        if (!actions.Any(a => a is 101 or 102)) return 0;
        if (session.InstanceId != 0 || session.SceneLoading) return 28;
        if (actions.Contains(102) && WingDestination(row, req) is null)
            return 82;
        if (actions.Contains(101) &&
            (_data.Row("MapConfig", session.SceneEntry) is not { } here ||
             GameData.Int(here, "_iFly") != 1))
            return 28;
        return 0;
    }
}
