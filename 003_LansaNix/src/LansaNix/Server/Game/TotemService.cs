/*
 * Manages totem items and the per-role DBTotemInfo plan state. On login it normalizes plans,
 * slots, attributes and deployment markers, then persists whatever changed. Requests then edit
 * plans (setup, swap, switch, rename) or change items (appraisal, attribute refinement, skill
 * learning, upgrade by consuming totems or currency, and combination). Each item's stats live in a
 * flat key-to-value dictionary: 220–229 hold attribute ids, 230–239 values, 240–249 skill ids,
 * 250–259 and 260–269 bounds, 270 a refine counter, and 10001–10003 deployment markers. Most
 * commit paths build cloned items or state and assign them to the session inside the persistence
 * callback, then notify CharacterService and resync. RunOwnedAsync serializes commands under the
 * character lock and first resets refine counters when the season epoch has moved.
 */
using System.Collections;
using System.Security.Cryptography;
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>
/// Owns totem lifecycle: plans, appraisal, refinement, skills and combination.
/// DBTotemInfo persists to the role's totems blob.
/// </summary>
public sealed class TotemService
{
    /// <summary>
    /// Identifier passed together with the cloned plan state to CharacterService.SyncAsync in
    /// SyncAsync.
    /// </summary>
    public const uint Sync = 5032;

    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly RoleStore _roles;
    private readonly ItemStore _items;
    private readonly FunctionService _functions;
    private readonly TotemEffects _effects;
    private readonly SeasonService _seasons;

    /// <summary>
    /// Callbacks invoked in list order after a combine commits, with the session and the entry of
    /// the newly created totem.
    /// </summary>
    public List<Action<GameSession, int>> Combined { get; } = [];

    public TotemService(
        GameData data,
        CharacterService character,
        RoleStore roles,
        ItemStore items,
        FunctionService functions,
        TotemEffects effects,
        SeasonService seasons
    )
    {
        _data = data;
        _character = character;
        _roles = roles;
        _items = items;
        _functions = functions;
        _effects = effects;
        _seasons = seasons;
        // Registers the attribute roller and the bonus enumerator with CharacterService, so totem
        // stats feed character attributes. Each construction appends one more delegate to
        // ExtraAttributes.
        character.TotemAttrFactory = CreateAttributes;
        character.ExtraAttributes.Add(Attributes);
    }

    /// <summary>
    /// A change to either the playbook or the season start produces a different string. That
    /// mismatch with the stored epoch is what triggers the refine counter (key 270) reset in Load
    /// and ReconcileEpochAsync.
    /// </summary>
    private string RefineEpoch => $"{_seasons.PlayBook}:{_seasons.Start.Ticks}";
    private static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    private JsonElement Param(string key) => _data.Table("PublicParamConfig").GetValueOrDefault(key);
    /// <summary>
    /// Uses the fallback when GameData.Number yields null; a fractional number is truncated by the
    /// int cast.
    /// </summary>
    private int ParamInt(string key, int fallback) => (int)(GameData.Number(Param(key)) ?? fallback);

    /// <summary>
    /// Turns a JSON array of arrays into a jagged long array. A non-array top value gives an empty
    /// result, non-array elements are skipped, and non-numeric cells become 0. For example,
    /// [[1,2,3],"x",[4]] becomes [[1,2,3],[4]].
    /// </summary>
    private static long[][] Rows(JsonElement value) =>
        value.ValueKind != JsonValueKind.Array ? [] : [.. value.EnumerateArray().Where(x => x.ValueKind == JsonValueKind.Array).Select(x => x.EnumerateArray().Select(y => (long)(GameData.Number(y) ?? 0)).ToArray())];

    private static long[][] Rows(JsonElement row, string key) =>
        row.TryGetProperty(key, out var value) ? Rows(value) : [];

    /// <summary>
    /// A null Attrs or a missing key both read as 0. The slot loops below rely on this, treating a
    /// 0 attribute id as the end of the list.
    /// </summary>
    private static long Value(InvItem item, int key) =>
        item.Attrs?.GetValueOrDefault(key) ?? 0;

    /// <summary>
    /// A missing ItemConfig row counts as not a totem.
    /// </summary>
    public static bool IsTotem(GameData data, int entry) =>
        data.Row("ItemConfig", entry) is { } item && GameData.Int(item, "_iType") == 7;

    /// <summary>
    /// Yields each distinct item referenced by the current plan that sits in the Totem pack at grid
    /// 0. Guids with no matching item are silently skipped, and a missing state or plan yields
    /// nothing.
    /// </summary>
    internal static IEnumerable<InvItem> Deployed(GameSession s, GameData data)
    {
        if (s.Totems?.TotemPlans.TryGetValue(s.Totems.CurrentPlan, out var plan) != true)
        {
            yield break;
        }
        foreach (var guid in plan.SetUpTotem.Values.Where(g => g != 0).Distinct())
        {
            if (s.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0 && i.Pack == ItemPack.Totem && IsTotem(data, i.Entry)) is { } item)
            {
                yield return item;
            }
        }
    }

    /// <summary>
    /// Counts attribute slots whose value has reached its cap, stopping at the first empty
    /// attribute slot. The cap is the stored key 260+i, else column 2 of the TotemAttrLimits row
    /// for that attribute, else unbounded. For example, 220=5, 230=100, 260=100 gives a count of 1.
    /// </summary>
    internal static int MaxedAttributes(GameData data, InvItem item)
    {
        var limits = data.Table("PublicParamConfig").TryGetValue("TotemAttrLimits", out var value) ? Rows(value) : [];
        int count = 0;
        for (int i = 0; i < 10; i++)
        {
            long attr = Value(item, 220 + i);
            if (attr == 0)
            {
                break;
            }
            long max = item.Attrs.TryGetValue(260 + i, out var stored) ? stored : limits.FirstOrDefault(r => r.Length >= 3 && r[0] == attr)?[2] ?? long.MaxValue;
            if (Value(item, 230 + i) >= max)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Checks every plan, not only the current one, so a totem equipped in any plan cannot be
    /// consumed.
    /// </summary>
    public static bool IsReserved(GameSession s, InvItem item) =>
        s.Totems?.TotemPlans.Values.Any(p => p.SetUpTotem.Values.Contains(item.Guid)) == true;

    public void Load(GameSession s)
    {
        // A missing epoch blob decodes to an empty string. That is not treated as interrupted, but
        // it still differs from RefineEpoch, so the epoch is saved below.
        string epoch = System.Text.Encoding.UTF8.GetString(_roles.LoadTotemRefineEpoch(s.Role.Id) ?? []);
        bool interruptedEpoch = epoch.Length > 0 && epoch != RefineEpoch;
        var original = _roles.LoadTotems(s.Role.Id);
        // A role with no stored blob starts from a fresh, initialized state.
        s.Totems = original is null ? new() { Inited = true } : DBTotemInfo.Parser.ParseFrom(original);
        // Ensures plans 0 to SchemeNum−1 exist (5 by default), each named "Plan n" when created.
        // Plans beyond that count that are already stored are kept.
        for (int i = 0; i < ParamInt("SchemeNum", 5); i++)
        {
            if (!s.Totems.TotemPlans.ContainsKey(i))
            {
                s.Totems.TotemPlans[i] = new() { PlanName = $"Plan {i + 1}" };
            }
            var plan = s.Totems.TotemPlans[i];
            // Every plan always carries slots 1 to 3, and 0 marks an empty slot.
            for (int slot = 1; slot <= 3; slot++)
            {
                if (!plan.SetUpTotem.ContainsKey(slot))
                {
                    plan.SetUpTotem[slot] = 0;
                }
            }
            // Iterates a snapshot because slots are rewritten in the loop. A guid is cleared when
            // no totem with that guid exists outside the CoreEquipment pack.
            foreach (var (slot, guid) in plan.SetUpTotem.ToArray())
            {
                if (guid != 0 && !s.Items.Any(i => i.Guid == guid && i.Pack != ItemPack.CoreEquipment && IsTotem(_data, i.Entry)))
                {
                    plan.SetUpTotem[slot] = 0;
                }
            }
        }
        // A stored current plan that no longer exists falls back to plan 0, which the loop above
        // guarantees exists.
        if (!s.Totems.TotemPlans.ContainsKey(s.Totems.CurrentPlan))
        {
            s.Totems.CurrentPlan = 0;
        }
        // Clears the plan switch cooldown for the new session.
        s.TotemSwitchUtc = default;
        // Works on clones in the same order as s.Items, so the index-based comparison below can
        // detect which totems were changed.
        var inventory = s.Items.Select(i => i.Clone()).ToList();
        foreach (var item in inventory.Where(i => IsTotem(_data, i.Entry)))
        {
            // Totems outside CoreEquipment are moved into the Totem pack, where Find and Deployed
            // look for them.
            if (item.Pack != ItemPack.CoreEquipment)
            {
                item.Pack = ItemPack.Totem;
            }
            // Items lacking key 220 get freshly rolled attributes. If the entry has no TotemConfig
            // row, CreateAttributes returns null and Attrs stays null.
            if (item.Attrs is null || !item.Attrs.ContainsKey(220))
            {
                item.Attrs = CreateAttributes(item.Entry);
            }
            // After a season change while offline, the per-epoch refine counter restarts at 0.
            if (interruptedEpoch && item.Attrs is not null)
            {
                item.Attrs[270] = 0;
            }
        }
        ApplyMarkers(inventory, s.Totems, Now);
        // Pairs each clone with its original by position, keeping only totems whose pack or
        // attributes differ.
        var changed = inventory.Where((item, i) => IsTotem(_data, item.Entry) && !SameTotemState(s.Items[i], item)).ToList();
        byte[] totems = s.Totems.ToByteArray();
        // Compares the serialized bytes, so any normalization above (new plans, cleared slots,
        // plan reset) causes a save.
        bool totemsChanged = original is null || !original.AsSpan().SequenceEqual(totems);
        bool epochChanged = epoch != RefineEpoch;
        // New account bootstrap is not complete until the client is authenticated. Avoid
        // making the pre-auth login transaction wait behind the persistence writer.
        if (changed.Count == 0 && _roles.IsLoginStaging(s.Role.Id))
        {
            // During login staging with no item changes, writes go directly, without a
            // transaction. Any item change forces the transactional branch instead.
            if (totemsChanged)
            {
                _roles.SaveTotems(s.Role.Id, totems);
            }
            if (epochChanged)
            {
                _roles.SaveTotemRefineEpoch(s.Role.Id, System.Text.Encoding.UTF8.GetBytes(RefineEpoch));
            }
        }
        else if (changed.Count > 0 || totemsChanged || epochChanged)
        {
            // Item updates, the totems blob and the epoch are written in one transaction, so they
            // are persisted together.
            _roles.WithTransaction(tx =>
            {
                foreach (var item in changed)
                {
                    _items.Update(item, tx);
                }
                if (totemsChanged)
                {
                    _roles.SaveTotems(s.Role.Id, totems, tx);
                }
                if (epochChanged)
                {
                    _roles.SaveTotemRefineEpoch(s.Role.Id, System.Text.Encoding.UTF8.GetBytes(RefineEpoch), tx);
                }
            });
        }
        // The session only switches to the normalized items after the writes above have returned.
        s.Items = inventory;
        s.TotemRefineEpoch = RefineEpoch;
    }

    public Task RefreshEffectsAsync(GameSession s) => _effects.RefreshAsync(s);

    /// <summary>
    /// Does nothing until Load has populated the state.
    /// </summary>
    public async Task SyncAsync(GameSession s)
    {
        if (s.Totems is null)
        {
            return;
        }
        await RefreshEffectsAsync(s);
        // Works on a clone so the computed Power values are sent but never stored in s.Totems.
        // Every plan gets a power figure, not only the current one.
        var state = s.Totems.Clone();
        foreach (var plan in state.TotemPlans.Values)
        {
            plan.Power = new PowerUnit { NormalPower = Power(s, plan) };
        }
        await CharacterService.SyncAsync(s, Sync, state);
    }

    internal PowerUnit CurrentPlanPower(GameSession s, DBTotemInfo state)
    {
        if (!state.TotemPlans.TryGetValue(state.CurrentPlan, out var plan))
        {
            // An unknown current plan reports an empty PowerUnit.
            return new();
        }
        return new()
        {
            NormalPower = Power(s, plan),
        };
    }

    /// <summary>
    /// Compares only pack and attribute contents, ignoring fields such as lock or binding. A null
    /// dictionary and an empty one compare as equal.
    /// </summary>
    private static bool SameTotemState(InvItem before, InvItem after) =>
        before.Pack == after.Pack &&
        (before.Attrs?.Count ?? 0) == (after.Attrs?.Count ?? 0) &&
        (before.Attrs is null || before.Attrs.All(kv => after.Attrs!.TryGetValue(kv.Key, out var value) && value == kv.Value));

    /// <summary>Refreshes the current-plan deployment markers on each item.</summary>
    public static void ApplyMarkers(IEnumerable<InvItem> inventory, DBTotemInfo state, long now)
    {
        // The Key of a missing entry defaults to 0, so 0 means "not deployed in the current plan".
        // The ?? only covers a missing plan.
        var planDeployed = state.TotemPlans.GetValueOrDefault(state.CurrentPlan)?.SetUpTotem;
        foreach (var item in inventory)
        {
            int slot = planDeployed?.FirstOrDefault(p => p.Value != 0 && p.Value == item.Guid).Key ?? 0;
            if (slot > 0)
            {
                item.Attrs ??= [];
                // The since time (10003) is refreshed only when deployment or slot changes, so
                // re-committing an unchanged plan keeps each totem's original timestamp.
                if (Value(item, 10001) != 1 || Value(item, 10002) != slot)
                {
                    item.Attrs[10003] = now;
                }
                item.Attrs[10001] = 1;
                item.Attrs[10002] = slot;
            }
            else if (Value(item, 10001) == 1)
            {
                // Attrs is non-null here because Value returned 1. Only items previously marked
                // are cleared, so untouched items are not rewritten.
                item.Attrs[10001] = 0;
                item.Attrs[10002] = 0;
                item.Attrs[10003] = 0;
            }
        }
    }

    /// <summary>
    /// Checks run in this order: duplicate non-zero guids (2404), then, per slot in map order, an
    /// out-of-range slot (1806), then the slot unlock level, then the item checks. Empty slots are
    /// skipped. For example, {1:A, 2:A} fails with 2404 before any slot is inspected.
    /// </summary>
    public int ValidateSelection(GameSession s, TotemPlan plan)
    {
        if (plan.SetUpTotem.Values.Where(id => id != 0).Distinct().Count() != plan.SetUpTotem.Values.Count(id => id != 0))
        {
            return 2404;
        }
        foreach (var (slot, guid) in plan.SetUpTotem)
        {
            if (slot is < 1 or > 3)
            {
                return 1806;
            }
            if (guid == 0)
            {
                continue;
            }
            if (SlotError(s, slot) is var slotError && slotError != 0)
            {
                return slotError;
            }
            if (ItemError(s, guid) is var itemError && itemError != 0)
            {
                return itemError;
            }
        }
        return 0;
    }

    /// <summary>
    /// A missing plan index or missing state yields 2412.
    /// </summary>
    public int ValidatePlan(GameSession s, int index) =>
        s.Totems?.TotemPlans.TryGetValue(index, out var plan) == true ? ValidateSelection(s, plan) : 2412;

    private int SlotError(GameSession s, int slot)
    {
        var levels = Param("TotemHoleUnlockLv");
        if (slot is < 1 or > 3)
        {
            return 1806;
        }
        // TotemHoleUnlockLv is read as the required level per slot at index slot−1. Slots beyond
        // the array, a missing parameter, or a non-numeric entry (the comparison with null is
        // false) leave the slot unlocked.
        return levels.ValueKind == JsonValueKind.Array && slot <= levels.GetArrayLength() && s.Progress.Level < GameData.Number(levels[slot - 1]) ? 1811 : 0;
    }

    /// <summary>
    /// Only loose totems in the Totem pack at grid 0 qualify. Core equipment and items placed
    /// elsewhere are never found.
    /// </summary>
    private InvItem? Find(GameSession s, long guid) =>
        s.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0 && i.Pack == ItemPack.Totem && IsTotem(_data, i.Entry));

    /// <summary>
    /// Checks run in this order: missing item or TotemConfig (2401), then not appraised, meaning
    /// key 3 is not 1 (653). With consume set, a locked item gives 3357 and an item reserved by any
    /// plan gives 663. Last, a config job rank above the role's gives 2410, where a role with no
    /// JobConfig row counts as rank 1.
    /// </summary>
    private int ItemError(GameSession s, long guid, bool consume = false)
    {
        var item = Find(s, guid);
        if (item is null || _data.Row("TotemConfig", item.Entry) is not { } cfg)
        {
            return 2401;
        }
        if (Value(item, 3) != 1)
        {
            return 653;
        }
        if (consume && (item.IsLocked || IsReserved(s, item)))
        {
            return item.IsLocked ? 3357 : 663;
        }
        long rank = _data.Row("JobConfig", s.Progress.Career) is { } job ? GameData.Int(job, "_iJobRank") : 1;
        return GameData.Int(cfg, "_iJobRank") > rank ? 2410 : 0;
    }

    private async Task CommitAsync(GameSession s, DBTotemInfo next, IReadOnlyList<InvItem>? updates = null)
    {
        // Items present in updates replace their session counterparts by guid, and all others are
        // cloned. Updates whose guid is not in s.Items are ignored.
        var copies = s.Items.Select(i => updates?.FirstOrDefault(u => u.Guid == i.Guid) ?? i.Clone()).ToList();
        ApplyMarkers(copies, next, Now);
        byte[] updated = MessageExtensions.ToByteArray(next);
        var transaction = _roles.NewTransaction();
        // ItemDelta diffs the current items against the copies. Its receipt index is used in the
        // callback to learn the guids assigned by the write.
        int itemReceipt = transaction.ItemDelta(s.Role.Id, s.Items, copies);
        transaction.RoleBlob(s.Role.Id, "totems", updated);
        // The economy record carries a SHA-256 of the serialized state and the marker triple of
        // every totem, matching what is written.
        transaction.WithEconomy(_character.FamilyEconomy(s, "cd13b/totem-state", [], [], new
        {
            Hash = Convert.ToHexString(SHA256.HashData(updated)),
            Markers = copies.Where(i => IsTotem(_data, i.Entry)).Select(i => new { i.Guid, Deployed = Value(i, 10001), Slot = Value(i, 10002), Since = Value(i, 10003) }).ToArray(),
        }));
        await _roles.CommitAsync(transaction, "totem/state", receipts =>
        {
            // Session state is replaced only inside the commit callback, after guids are applied
            // to the copies.
            ItemSnapshotWritePlan.ApplyGuids(copies, (long[])receipts[itemReceipt]);
            s.Items = copies;
            s.Totems = next;
        });
        await _character.ItemsChangedAsync(s, true);
        await SyncAsync(s);
    }

    internal async Task RunOwnedAsync(GameSession s, Func<Task> command)
    {
        // The lock is held across reconciliation and the command, so the command never runs
        // against refine counters from a previous epoch.
        using var gate = await CharacterService.Lock(s);
        if (s.TotemRefineEpoch != RefineEpoch)
        {
            await ReconcileEpochAsync(s);
        }
        await command();
    }

    /// <summary>
    /// Zeroes key 270 on every totem, refreshes the markers, and persists the new epoch, all in one
    /// transaction. The session epoch is updated only in the commit callback.
    /// </summary>
    private async Task ReconcileEpochAsync(GameSession s)
    {
        string epoch = RefineEpoch;
        var copies = s.Items.Select(i => i.Clone()).ToList();
        foreach (var item in copies.Where(i => IsTotem(_data, i.Entry)))
        {
            if (item.Attrs is not null)
            {
                item.Attrs[270] = 0;
            }
        }
        ApplyMarkers(copies, s.Totems!, Now);
        var transaction = _roles.NewTransaction();
        int itemReceipt = transaction.ItemDelta(s.Role.Id, s.Items, copies);
        transaction.RoleBlob(s.Role.Id, "totem_refine_epoch", System.Text.Encoding.UTF8.GetBytes(epoch));
        transaction.WithEconomy(_character.FamilyEconomy(s, "cd13b/totem-epoch", [], [], new
        {
            Epoch = epoch,
            Refines = copies.Where(i => IsTotem(_data, i.Entry)).Select(i => new { i.Guid, Count = Value(i, 270) }).ToArray(),
        }));
        await _roles.CommitAsync(transaction, "totem/epoch", receipts =>
        {
            ItemSnapshotWritePlan.ApplyGuids(copies, (long[])receipts[itemReceipt]);
            s.Items = copies;
            s.TotemRefineEpoch = epoch;
        });
        await _character.ItemsChangedAsync(s, false);
        await SyncAsync(s);
    }

    /// <summary>
    /// Every request handler first requires function 29 to be open, else it returns 2057.
    /// </summary>
    private int Gate(GameSession s) => _functions.IsOpen(s, 29) ? 0 : 2057;

    /// <summary>
    /// A TotemGuid of 0 clears the slot. A non-zero guid is first removed from any other slot of
    /// the current plan, so a totem occupies at most one slot. For example, {1:A, 2:B, 3:0} with A
    /// set to slot 3 becomes {1:0, 2:B, 3:A}, with the old guid reported as 0.
    /// </summary>
    internal async Task SetupAsync(GameSession s, SetUpTotemReq req)
    {
        int result = Gate(s);
        if (result == 0)
        {
            result = SlotError(s, req.TotemPos);
        }
        if (result == 0 && req.TotemGuid != 0)
        {
            result = ItemError(s, req.TotemGuid);
        }
        long old = 0;
        if (result == 0)
        {
            // Relies on s.Totems being loaded and the current plan existing, both of which Load
            // ensures.
            var next = s.Totems!.Clone();
            var plan = next.TotemPlans[next.CurrentPlan];
            old = plan.SetUpTotem.GetValueOrDefault(req.TotemPos);
            foreach (var entry in plan.SetUpTotem.ToArray())
            {
                if (entry.Value == req.TotemGuid && req.TotemGuid != 0)
                {
                    plan.SetUpTotem[entry.Key] = 0;
                }
            }
            plan.SetUpTotem[req.TotemPos] = req.TotemGuid;
            await CommitAsync(s, next);
        }
        // A response is always sent. On failure, the old guid stays 0 and nothing is committed.
        await s.SendGameAsync(82362u, new SetUpTotemResp { Result = result, TotemPos = req.TotemPos, TotemGuid = req.TotemGuid, OldTotemGuid = old });
    }

    /// <summary>
    /// Beyond the gate and item checks, the totem must sit in the current plan at exactly the
    /// requested position, else 2404.
    /// </summary>
    private int TargetError(GameSession s, int pos, long guid)
    {
        int result = Gate(s);
        if (result != 0)
        {
            return result;
        }
        if ((result = ItemError(s, guid)) != 0)
        {
            return result;
        }
        // When the guid is not deployed, the default Key of 0 is compared with pos.
        int slot = s.Totems!.TotemPlans[s.Totems.CurrentPlan].SetUpTotem.FirstOrDefault(p => p.Value == guid).Key;
        return pos == slot ? 0 : 2404;
    }

    internal async Task RefineAsync(GameSession s, RefineTotemAttrReq req)
    {
        int result = TargetError(s, req.TotemPos, req.TotemGuid);
        var item = Find(s, req.TotemGuid);
        int attrItem = 0, cost = 0;
        // With AttrId 0, every attribute is refined using the material and cost pair from
        // TotemRefineAttrItem. Otherwise, the TotemReAttrItem row whose third column equals AttrId
        // supplies the material and cost.
        if (req.AttrId == 0 && Param("TotemRefineAttrItem") is { ValueKind: JsonValueKind.Array } def && def.GetArrayLength() >= 2)
        {
            attrItem = (int)(GameData.Number(def[0]) ?? 0);
            cost = (int)(GameData.Number(def[1]) ?? 0);
        }
        else if (Rows(Param("TotemReAttrItem")).FirstOrDefault(r => r.Length >= 3 && r[2] == req.AttrId) is { } spec)
        {
            attrItem = (int)spec[0];
            cost = (int)spec[1];
        }
        // Fails with 2405 when no material was configured, or when the requested attribute id is
        // not on the totem.
        if (result == 0 && (attrItem == 0 || (req.AttrId != 0 && !Enumerable.Range(220, 10).Any(k => Value(item!, k) == req.AttrId))))
        {
            result = 2405;
        }
        // Refinements per epoch are capped by TotemRefineNumPerMultiverse (10 by default), which
        // is counted in key 270.
        if (result == 0 && Value(item!, 270) >= ParamInt("TotemRefineNumPerMultiverse", 10))
        {
            result = 2065;
        }
        if (result == 0)
        {
            var next = item!.Clone();
            // The material's _iUseEffect row with code 205 supplies an inclusive multiplier range,
            // in units of 1/10000, in columns 1 and 2.
            if (_data.Row("ItemConfig", attrItem) is not { } row || Rows(row, "_iUseEffect").FirstOrDefault(r => r.Length >= 3 && r[0] == 205) is not { } range)
            {
                result = 151;
            }
            else
            {
                for (int i = 0; i < 10 && Value(next, 220 + i) != 0; i++)
                {
                    if (req.AttrId != 0 && Value(next, 220 + i) != req.AttrId)
                    {
                        continue;
                    }

                    long currentValue = Value(next, 230 + i);
                    long minimum = Value(next, 250 + i);
                    long maximum = Value(next, 260 + i);
                    // For example, a value of 200 with a roll of 9500 gives floor(200 × 9500 /
                    // 10000) = 190. That result is then clamped to the slot's stored bounds
                    // (250+i, 260+i).
                    next.Attrs![230 + i] = Math.Clamp((long)Math.Floor(currentValue * Random.Shared.NextInt64(range[1], range[2] + 1) / 10000.0), minimum, maximum);
                }
                // The counter goes up once per request, whether one attribute or all were refined.
                next.Attrs![270] = Value(next, 270) + 1;
                result = await PayForUpdate(s, next, [(attrItem, cost)]);
            }
        }
        await s.SendGameAsync(82363u, new RefineTotemAttrResp { Result = result, TotemPos = req.TotemPos, TotemGuid = req.TotemGuid, AttrId = req.AttrId });
    }

    private async Task<int> PayForUpdate(GameSession s, InvItem next, IReadOnlyList<(int Entry, long Quantity)> cost, IReadOnlyDictionary<long, int>? instances = null)
    {
        // Single throws if the target guid is missing from the session or occurs twice.
        var target = s.Items.Single(i => i.Guid == next.Guid);
        // For the economy record only, instance-consumed items are expressed by their entry with a
        // quantity.
        var semanticCost = cost.Concat((instances ?? new Dictionary<long, int>()).Select(p => (s.Items.Single(i => i.Guid == p.Key).Entry, (long)p.Value))).ToList();
        var paid = await _character.ExchangeLockedAsync(s, cost, [], instances, false, false, tx =>
            tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/totem-item-update", semanticCost, [], new { next.Entry, next.Guid, next.Attrs })),
            0, null, (target, next.Attrs!), null, null, null, 0, 0, null, true);
        // A null result means the exchange failed. With a material cost, the shortage code is
        // reported, else 154.
        if (paid is null)
        {
            return cost.Count > 0 ? _character.ShortageOf(s, cost) : 154;
        }
        await _character.ItemsChangedAsync(s, true);
        await SyncAsync(s);
        return 0;
    }

    internal async Task LearnAsync(GameSession s, RefineTotemSkillReq req)
    {
        int result = TargetError(s, req.TotemPos, req.TotemGuid);
        var item = Find(s, req.TotemGuid);
        // The skill book must be at grid 0 and unlocked. Its pack is not checked.
        var book = s.Items.FirstOrDefault(i => i.Guid == req.SkillBookGuid && i.Grid == 0 && !i.IsLocked);
        var bookCfg = book is null ? null : _data.Row("ItemConfig", book.Entry);
        // The learned skill id is column 1 of the book's _iUseEffect row with code 206, or 0 when
        // there is none.
        int skill = bookCfg is null ? 0 : (int)(Rows(bookCfg.Value, "_iUseEffect").FirstOrDefault(r => r.Length >= 2 && r[0] == 206)?[1] ?? 0);
        var list = item is null ? [] : Skills(item).ToList();
        var itemCfg = item is null ? null : _data.Row("ItemConfig", item.Entry);
        long quality = itemCfg is null ? 0 : GameData.Int(itemCfg.Value, "_iQuality");
        // TotemSkillInitMax maps item quality to a skill cap. A quality with no row gives 0, which
        // is rejected as 2401.
        int max = (int)(Rows(Param("TotemSkillInitMax")).FirstOrDefault(r => r.Length >= 2 && r[0] == quality)?[1] ?? 0);
        if (result == 0 && max == 0)
        {
            result = 2401;
        }

        if (result == 0)
        {
            if (skill == 0 || _data.Row("TotemSkillConfig", skill) is null)
            {
                result = 150;
            }
        }
        // Rejects a skill already known, as well as a skill when a superior version of it is
        // already present.
        if (result == 0 && (list.Contains(skill) || list.Any(id => Superior(skill).Contains(id))))
        {
            result = 2406;
        }

        int maximum = max;
        if (result == 0)
        {
            var next = item!.Clone();
            var cfg = _data.Row("TotemConfig", item.Entry)!.Value;
            // Born skills from the config are never replaced by the branches below.
            var born = Rows(cfg, "_kBornSkill").Select(r => (int)r[0]).ToHashSet();
            // The TotemNewGridPerConfig row matching the current skill count can lower the cap and
            // gives the chance, in units of 1/10000, of opening a new slot. Without a row the
            // chance is 0.
            var grid = _data.Table("TotemNewGridPerConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iSkillNum") == list.Count);
            if (grid.ValueKind == JsonValueKind.Object)
            {
                maximum = Math.Min(maximum, (int)GameData.Int(grid, "_iSkillMaxNum"));
            }
            long percentage = grid.ValueKind == JsonValueKind.Object ? GameData.Int(grid, "_iNewGridPer") : 0;
            // If an existing non-born skill has the new skill in its superior chain, it is
            // upgraded in place. Otherwise the skill is added with the configured chance while
            // under the cap, or else it overwrites a random non-born skill. For example, with [A,
            // B], a cap of 3 and a chance of 3000, the skill is added about 30% of the time.
            int superior = list.FindIndex(id => Superior(id).Contains(skill));
            if (superior >= 0 && !born.Contains(list[superior]))
            {
                list[superior] = skill;
            }
            else if (list.Count < maximum && Random.Shared.Next(10000) < percentage)
            {
                list.Add(skill);
            }
            else
            {
                var replaceable = list.Select((id, i) => (id, i)).Where(x => !born.Contains(x.id)).ToArray();
                if (replaceable.Length == 0)
                {
                    // Every skill is born, so nothing can be overwritten.
                    result = 2406;
                }
                else
                {
                    list[replaceable[Random.Shared.Next(replaceable.Length)].i] = skill;
                }
            }
            if (result == 0)
            {
                WriteSkills(next.Attrs!, list);
                // The book is consumed as one instance by guid, with no material cost.
                result = await PayForUpdate(s, next, [], new Dictionary<long, int> { [book!.Guid] = 1 });
            }
        }
        await s.SendGameAsync(82364u, new RefineTotemSkillResp { Result = result, TotemPos = req.TotemPos, TotemGuid = req.TotemGuid, SkillBookGuid = req.SkillBookGuid });
    }

    internal async Task UpgradeAsync(GameSession s, UpgradeTotemSystemReq req)
    {
        int result = Gate(s);
        // Rejects a request that consumes nothing, or that lists a totem guid twice.
        if (result == 0 && ((req.TotemGuids.Count == 0 && req.ConsumeItems.Count == 0) || req.TotemGuids.Distinct().Count() != req.TotemGuids.Count))
        {
            result = 82;
        }
        long gained = 0;
        foreach (long guid in req.TotemGuids)
        {
            if (result != 0)
            {
                break;
            }

            // Consumed totems must be appraised, unlocked and absent from every plan. Each one
            // yields experience by quality from TotemQualityExp.
            result = ItemError(s, guid, consume: true);
            if (result == 0)
            {
                long quality = GameData.Int(_data.Row("ItemConfig", Find(s, guid)!.Entry)!.Value, "_iQuality");
                gained += Rows(Param("TotemQualityExp")).FirstOrDefault(r => r[0] == quality)?[1] ?? 0;
            }
        }
        foreach (var (entry, countValue) in req.ConsumeItems)
        {
            int count = countValue;
            // TotemCurrencyExp rows are [entry, exp per unit]. An unknown entry or a non-positive
            // count gives 82, but the loop still runs to the end.
            var currency = Rows(Param("TotemCurrencyExp")).FirstOrDefault(r => r[0] == entry);
            if (count <= 0 || currency is null)
            {
                result = 82;
            }
            else
            {
                gained += currency[1] * count;
            }
        }

        // The experience cap is the sum of _iExp over all levels.
        long total = _data.Table("TotemLvConfig").Values.Sum(r => GameData.Int(r, "_iExp"));
        var refund = new List<(int Entry, int Count)>();
        // Experience beyond the cap is refunded greedily, starting with the currency worth the
        // most experience. For example, cap 1000, current 900 and gained 250 leave 150 over. With
        // rates [X,100] and [Y,10], that refunds 1 X and 5 Y. Any remainder below the smallest
        // rate is not refunded.
        long remaining = Math.Max(0, gained - (total - s.Totems!.TotemTotalExp));
        foreach (var conversion in Rows(Param("TotemCurrencyExp")).OrderByDescending(r => r[1]))
        {
            long count = remaining / conversion[1];
            // A refund count that does not fit an int rejects the request with 82.
            if (count > int.MaxValue)
            {
                result = 82;
                break;
            }
            if (count > 0)
            {
                refund.Add(((int)conversion[0], (int)count));
            }
            remaining %= conversion[1];
        }
        // A system already at the cap rejects any upgrade with 1401.
        if (result == 0 && s.Totems.TotemTotalExp >= total)
        {
            result = 1401;
        }
        if (result == 0)
        {
            var next = s.Totems.Clone();
            next.TotemTotalExp = Math.Min(total, next.TotemTotalExp + gained);
            var cost = req.ConsumeItems.Select(p => (p.Key, (long)p.Value)).ToList();
            var semanticCost = cost.Concat(req.TotemGuids.Select(g => (Find(s, g)!.Entry, 1L))).ToList();
            // In one exchange, consumes the currencies, grants the refund and destroys the listed
            // totems, and adds the new blob and economy record to its transaction. The passed
            // callback assigns next to s.Totems.
            var paid = await _character.ExchangeLockedAsync(s, cost, refund, req.TotemGuids.ToDictionary(g => g, _ => 1), true, true,
                tx =>
                {
                    tx.RoleBlob(s.Role.Id, "totems", MessageExtensions.ToByteArray(next));
                    tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/totem-upgrade", semanticCost, refund, new
                    {
                        next.TotemTotalExp,
                        Hash = Convert.ToHexString(SHA256.HashData(MessageExtensions.ToByteArray(next))),
                    }));
                }, 0, null, null, null, null, null, 0, 0, () => s.Totems = next, true);
            if (paid is null)
            {
                result = _character.ShortageOf(s, cost);
            }
            else
            {
                await SyncAsync(s);
                // Stats are refreshed because the total experience drives the level multiplier
                // used in Attributes.
                await _character.RefreshStatsAsync(s);
            }
        }
        var response = new UpgradeTotemSystemResp { Result = result };
        if (result == 0)
        {
            // Refunded items are reported only on success.
            foreach (var (entry, count) in refund)
            {
                response.GainItems[entry] = count;
            }
        }
        await s.SendGameAsync(82365u, response);
    }

    internal int PlanSwitchCooldownError(GameSession s) =>
        s.TotemSwitchUtc != default && DateTime.UtcNow - s.TotemSwitchUtc < TimeSpan.FromSeconds(ParamInt("SchemeCD", 3)) ? 5012 : 0;

    internal async Task SwitchAsync(GameSession s, TotemSwitchPlanReq req)
    {
        int result = Gate(s);
        if (result == 0)
        {
            // Switching requires every slot of the target plan to still pass selection validation.
            result = ValidatePlan(s, req.TargetIndex);
        }
        if (result == 0)
        {
            result = PlanSwitchCooldownError(s);
        }
        if (result == 0)
        {
            var next = s.Totems!.Clone();
            next.CurrentPlan = req.TargetIndex;
            await CommitAsync(s, next);
            // The cooldown starts only after a successful commit.
            s.TotemSwitchUtc = DateTime.UtcNow;
        }
        // CurrentPlan is reported either way, so on failure it is the unchanged plan.
        await s.SendGameAsync(82367u, new TotemSwitchPlanResp { Result = result, CurrentPlan = s.Totems!.CurrentPlan });
    }

    internal async Task RenameAsync(GameSession s, TotemChangeTotemNameReq req)
    {
        int result = Gate(s);
        if (result == 0 && !s.Totems!.TotemPlans.ContainsKey(req.TargetIndex))
        {
            result = 2412;
        }
        // Rejects empty or whitespace-only names, control characters, and names longer than
        // SchemeNameNumMax runes (8 by default), so a surrogate pair counts as one.
        if (result == 0 && (string.IsNullOrWhiteSpace(req.Name) || req.Name.EnumerateRunes().Count() > ParamInt("SchemeNameNumMax", 8) || req.Name.Any(char.IsControl)))
        {
            result = 32;
        }
        if (result == 0)
        {
            var next = s.Totems!.Clone();
            next.TotemPlans[req.TargetIndex].PlanName = req.Name;
            await CommitAsync(s, next);
        }
        await s.SendGameAsync(82368u, new TotemChangeTotemNameResp { Result = result });
    }

    internal async Task SwapAsync(GameSession s, TotemSwapReq req)
    {
        int result = Gate(s);
        var next = s.Totems!.Clone();
        var plan = next.TotemPlans[next.CurrentPlan];
        // from must be a deployed slot in the current plan. to is 0 when the target totem is not
        // deployed.
        int from = plan.SetUpTotem.FirstOrDefault(x => x.Value == req.SwapFromGuid && x.Value != 0).Key;
        int to = plan.SetUpTotem.FirstOrDefault(x => x.Value == req.SwapToGuid && x.Value != 0).Key;
        if (result == 0 && (from == 0 || req.SwapFromGuid == req.SwapToGuid))
        {
            result = 2402;
        }
        if (result == 0)
        {
            result = ItemError(s, req.SwapToGuid);
        }
        if (result == 0)
        {
            // For example, {1:A, 2:B} swapping A with B gives {1:B, 2:A}, and swapping A with an
            // undeployed C gives {1:C, 2:B}.
            plan.SetUpTotem[from] = req.SwapToGuid;
            if (to != 0)
            {
                plan.SetUpTotem[to] = req.SwapFromGuid;
            }
            await CommitAsync(s, next);
        }
        await s.SendGameAsync(82369u, new TotemSwapResp { Result = result });
    }

    internal async Task AppraiseAsync(GameSession s, TotemAppraiseReq req)
    {
        int result = Gate(s);
        var updates = new List<InvItem>();
        // An empty or duplicated guid list is rejected with 82.
        if (result == 0 && (req.ItemGuids.Count == 0 || req.ItemGuids.Distinct().Count() != req.ItemGuids.Count))
        {
            result = 82;
        }
        foreach (long guid in req.ItemGuids)
        {
            if (result != 0)
            {
                break;
            }
            var item = Find(s, guid);
            if (item is null || _data.Row("TotemConfig", item.Entry) is not { } cfg)
            {
                result = 2401;
                break;
            }
            // Only unappraised totems (key 3 not 1) whose config has _iIfAppraise equal to 1
            // qualify, else 651. The first failure stops the loop and nothing is committed.
            if (Value(item, 3) == 1 || GameData.Int(cfg, "_iIfAppraise") != 1)
            {
                result = 651;
                break;
            }
            var copy = item.Clone();
            // The whole attribute dictionary is replaced by a fresh appraised roll, including its
            // skills.
            copy.Attrs = Roll(cfg, true);
            updates.Add(copy);
        }
        var response = new TotemAppraiseResp { Result = result };
        if (result == 0)
        {
            // The plan state is committed unchanged, and only the rolled items are replaced.
            await CommitAsync(s, s.Totems!.Clone(), updates);
            foreach (var item in updates)
            {
                response.AppraiseResult.Add(_character.ItemInfoOf(item));
            }
        }
        await s.SendGameAsync(82370u, response);
    }

    internal async Task CombineAsync(GameSession s, CombineTotemReq req)
    {
        int result = Gate(s);
        var left = Find(s, req.LeftTotemGuid);
        var right = Find(s, req.RightTotemGuid);
        if (result == 0)
        {
            // Both inputs must pass the consume checks: appraised, unlocked and in no plan.
            result = ItemError(s, req.LeftTotemGuid, true);
        }
        if (result == 0)
        {
            result = ItemError(s, req.RightTotemGuid, true);
        }
        if (result == 0 && req.LeftTotemGuid == req.RightTotemGuid)
        {
            result = 2409;
        }
        // A totem whose _iIfCompose is non-zero cannot be combined (2409).
        if (result == 0 && (GameData.Int(_data.Row("TotemConfig", left!.Entry)!.Value, "_iIfCompose") != 0 || GameData.Int(_data.Row("TotemConfig", right!.Entry)!.Value, "_iIfCompose") != 0))
        {
            result = 2409;
        }
        long quality = left is null ? 0 : GameData.Int(_data.Row("ItemConfig", left.Entry)!.Value, "_iQuality");
        // Both inputs must share item quality and config job rank, else 2404.
        if (result == 0 && (quality != GameData.Int(_data.Row("ItemConfig", right!.Entry)!.Value, "_iQuality") || GameData.Int(_data.Row("TotemConfig", left!.Entry)!.Value, "_iJobRank") != GameData.Int(_data.Row("TotemConfig", right.Entry)!.Value, "_iJobRank")))
        {
            result = 2404;
        }

        long newGuid = 0;
        if (result == 0)
        {
            if (left is null || right is null)
            {
                throw new InvalidOperationException("Validated totem inputs disappeared.");
            }

            // The result keeps the left totem's entry, attribute ids and bounds. Guid 0 lets the
            // item write assign a new guid.
            var next = left.Clone();
            next.Guid = 0;
            next.IsLocked = false;
            next.Attrs = new Dictionary<int, long>(left.Attrs!);
            // If either input is bound, the result is bound. Otherwise the higher bind type wins,
            // and a time-limited bind keeps the later expiry.
            next.BindType = left.BindType == (int)ItemBindType.EitemBindTypeIsBind || right.BindType == (int)ItemBindType.EitemBindTypeIsBind
                ? (int)ItemBindType.EitemBindTypeIsBind
                : Math.Max(left.BindType, right.BindType);
            next.BindExpire = next.BindType == (int)ItemBindType.EitemBindTypeTimeLimitedBind ? Math.Max(left.BindExpire, right.BindExpire) : 0;
            var limits = Rows(Param("TotemAttrLimits"));
            var range = Param("TotemComposeAttrRange");
            for (int i = 0; i < 10 && Value(left, 220 + i) != 0; i++)
            {
                long attr = Value(left, 220 + i), value = Value(left, 230 + i);
                int rightSlot = Enumerable.Range(0, 10).FirstOrDefault(n => Value(right, 220 + n) == attr, -1);
                // For each left attribute, the source is the left value, or its integer average
                // with the right's same attribute. For example, 100 and 120 give 110, and a range
                // of [1000, 2000] then gives bounds floor(110 × 0.9) = 99 and floor(110 × 1.2) =
                // 132.
                long source = rightSlot < 0 ? value : (value + Value(right, 230 + rightSlot)) / 2;
                var limit = limits.FirstOrDefault(r => r[0] == attr);
                long lower = Math.Max(limit is null ? 0 : limit[1], (long)Math.Floor(source * (1 - (GameData.Number(range[0]) ?? 0) / 10000)));
                long upper = Math.Min(limit is null ? long.MaxValue : limit[2], (long)Math.Floor(source * (1 + (GameData.Number(range[1]) ?? 0) / 10000)));
                // Bounds are also clamped by TotemAttrLimits columns 1 and 2. Math.Max keeps the
                // inclusive roll valid when the clamped upper bound falls below the lower one.
                next.Attrs[230 + i] = Random.Shared.NextInt64(lower, Math.Max(lower, upper) + 1);
            }
            var pool = Skills(left).Concat(Skills(right)).Distinct().ToList();
            var cfg = _data.Row("TotemConfig", left.Entry)!.Value;
            var rules = _data.Table("TotemSkillNumRandom").Values.Where(r => GameData.Int(r, "_iJobRank") == GameData.Int(cfg, "_iJobRank") && GameData.Int(r, "_iQuality") == quality && GameData.Int(r, "_iTotalSkills") == pool.Count).ToArray();
            // The TotemSkillNumRandom row matching job rank, quality and pool size gives a
            // weighted target skill count. With no row, the target is the pool size.
            int target = rules.Length == 0 ? pool.Count : (int)GameData.Int(Weighted(rules, "_iWeight"), "_iSkillNum");
            var born = Rows(cfg, "_kBornSkill").Select(r => (int)r[0]).ToList();
            // The left config's born skills are always kept, even if that exceeds the target.
            // Other pooled skills are then added in random order until the target is reached.
            var chosen = new List<int>(born);
            foreach (int id in pool.OrderBy(_ => Random.Shared.Next()).Where(x => !chosen.Contains(x)))
            {
                if (chosen.Count >= target)
                {
                    break;
                }
                chosen.Add(id);
            }
            WriteSkills(next.Attrs, chosen.Take(10));
            // The refine counter carries over the larger value of the two inputs.
            next.Attrs[270] = Math.Max(Value(left, 270), Value(right, 270));
            // Both inputs are dropped from the item set and the new item is appended, so the diff
            // deletes two items and creates one.
            var copies = s.Items.Where(i => i.Guid != left.Guid && i.Guid != right.Guid).Select(i => i.Clone()).Append(next).ToList();
            var transaction = _roles.NewTransaction();
            int itemReceipt = transaction.ItemDelta(s.Role.Id, s.Items, copies);
            transaction.WithEconomy(_character.FamilyEconomy(s, "cd13b/totem-combine", [(left.Entry, 1), (right.Entry, 1)], [(next.Entry, 1)], new
            {
                Left = left.Entry,
                Right = right.Entry,
                Result = next.Entry,
                next.BindType,
                next.BindExpire,
                next.Attrs,
            }));
            await _roles.CommitAsync(transaction, "totem/combine", receipts =>
            {
                ItemSnapshotWritePlan.ApplyGuids(copies, (long[])receipts[itemReceipt]);
                s.Items = copies;
                newGuid = next.Guid;
            });
            await _character.ItemsChangedAsync(s, true);
            await SyncAsync(s);
            foreach (var callback in Combined)
            {
                callback(s, next.Entry);
            }
        }
        // NewTotemGuid stays 0 unless the combine committed.
        await s.SendGameAsync(82366u, new CombineTotemResp { Result = result, NewTotemGuid = newGuid });
    }

    /// <summary>Rolls base attributes and, for items that need no appraisal, their skills.</summary>
    public Dictionary<int, long>? CreateAttributes(int entry) =>
        _data.Row("TotemConfig", entry) is { } item ? Roll(item, GameData.Int(item, "_iIfAppraise") == 0) : null;

    private Dictionary<int, long> Roll(JsonElement row, bool appraised)
    {
        // Key 3 records the appraisal flag and the refine counter starts at 0. Unappraised rolls
        // get base attributes but no skills.
        var attrs = new Dictionary<int, long> { [3] = appraised ? 1 : 0, [270] = 0 };
        int slot = 0;
        foreach (var basic in Rows(row, "_kBasicAttribute").Where(r => r.Length >= 3).Take(10))
        {
            var limit = Rows(Param("TotemAttrLimits")).FirstOrDefault(x => x[0] == basic[0]);
            attrs[220 + slot] = basic[0];
            // The value is rolled inclusively from columns 1 and 2 of the _kBasicAttribute row.
            // The stored bounds come from TotemAttrLimits when present, else from that row.
            attrs[230 + slot] = Random.Shared.NextInt64(basic[1], basic[2] + 1);
            attrs[250 + slot] = limit?[1] ?? basic[1];
            attrs[260 + slot] = limit?[2] ?? basic[2];
            slot++;
        }
        if (!appraised)
        {
            return attrs;
        }
        // Each born skill is included with probability column 1 / 10000.
        var skills = Rows(row, "_kBornSkill").Where(r => r.Length >= 2 && Random.Shared.Next(10000) < r[1]).Select(r => (int)r[0]).ToList();
        var initRows = Rows(row, "_kSkillNumInit");
        // _kSkillNumInit rows are [count, weight]. The weighted count is the number of draws from
        // _kSkillGroup, which are made without replacement. A draw that repeats a born skill still
        // uses up a draw.
        int target = (int)WeightedPair(initRows);
        var group = Rows(row, "_kSkillGroup").Where(r => r.Length >= 2).ToList();
        while (target-- > 0 && group.Count > 0)
        {
            int selected = (int)WeightedPair(group.ToArray());
            if (!skills.Contains(selected))
            {
                skills.Add(selected);
            }
            group.RemoveAll(r => r[0] == selected);
        }
        WriteSkills(attrs, skills.Take(10));
        return attrs;
    }

    /// <summary>
    /// Rows are [value, weight], with negative weights treated as 0, and a zero total returns 0.
    /// For example, with [[1,30],[2,70]], a roll of 45 passes row 1 (45−30 = 15) and stops at row 2
    /// (15−70 &lt; 0).
    /// </summary>
    private static long WeightedPair(long[][] rows)
    {
        long total = rows.Where(r => r.Length >= 2).Sum(r => Math.Max(0, r[1]));
        if (total == 0)
        {
            return 0;
        }
        long roll = Random.Shared.NextInt64(total);
        foreach (var row in rows)
        {
            if (row.Length < 2)
            {
                continue;
            }
            roll -= Math.Max(0, row[1]);
            if (roll < 0)
            {
                return row[0];
            }
        }
        return 0;
    }

    private static JsonElement Weighted(JsonElement[] rows, string field)
    {
        // When all weights are zero, the roll is 0 and the first row is returned. Callers must
        // pass a non-empty array.
        long roll = Random.Shared.NextInt64(rows.Sum(r => GameData.Int(r, field)));
        foreach (var row in rows)
        {
            roll -= GameData.Int(row, field);
            if (roll < 0)
            {
                return row;
            }
        }
        return rows[0];
    }

    /// <summary>
    /// Reads skill ids from keys 240 upward and stops at the first zero or negative value, so the
    /// skill list must stay contiguous.
    /// </summary>
    internal static IEnumerable<int> Skills(InvItem item) =>
        Enumerable.Range(240, 10).Select(k => (int)Value(item, k)).TakeWhile(x => x > 0);

    /// <summary>
    /// Clears all ten skill keys, then writes the given skills contiguously from 240. It expects at
    /// most ten skills, since keys continue past 249 otherwise.
    /// </summary>
    private static void WriteSkills(Dictionary<int, long> attrs, IEnumerable<int> skills)
    {
        for (int i = 240; i < 250; i++)
        {
            attrs.Remove(i);
        }
        int index = 240;
        foreach (int skill in skills)
        {
            attrs[index++] = skill;
        }
    }

    /// <summary>
    /// Follows _iSuperiorSkillID upward and excludes the starting skill. It stops at a non-positive
    /// id, a missing row, or a repeated id, so cycles terminate. For example, A→B→C returns {B, C}.
    /// </summary>
    private HashSet<int> Superior(int skill)
    {
        var result = new HashSet<int>();
        while (_data.Row("TotemSkillConfig", skill) is { } row)
        {
            long superior = GameData.Int(row, "_iSuperiorSkillID");
            if (superior <= 0 || !result.Add((int)superior))
            {
                break;
            }
            skill = (int)superior;
        }
        return result;
    }

    /// <summary>
    /// Walks levels in order, accumulating _iExp, and returns the highest level whose cumulative
    /// requirement is within exp. For example, with 100 for level 1 and 200 for level 2, exp 250
    /// gives level 1, exp 300 gives level 2, and exp 50 gives level 0.
    /// </summary>
    public int Level(long exp)
    {
        int level = 0;
        long total = 0;
        foreach (var row in _data.Table("TotemLvConfig").Values.OrderBy(r => GameData.Int(r, "_iLv")))
        {
            total += GameData.Int(row, "_iExp");
            if (total > exp)
            {
                break;
            }

            level = (int)GameData.Int(row, "_iLv");
        }
        return level;
    }

    public IEnumerable<(long Attribute, double Value)> Attributes(GameSession s)
    {
        if (s.Totems?.TotemPlans.TryGetValue(s.Totems.CurrentPlan, out var plan) != true)
        {
            yield break;
        }
        int level = Level(s.Totems.TotemTotalExp);
        var levelRow = _data.Table("TotemLvConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iLv") == level);
        // _iAttributeEnhance is in units of 1/10000, so 500 gives a multiplier of 1.05, which
        // turns a value of 200 into 210. A level with no row gets a multiplier of 1.
        double multiplier = 1 + (levelRow.ValueKind == JsonValueKind.Object ? GameData.Int(levelRow, "_iAttributeEnhance") / 10000.0 : 0);
        var totems = plan.SetUpTotem.Values.Where(x => x != 0).Select(id => Find(s, id)).OfType<InvItem>().ToArray();
        var allSkills = totems.SelectMany(Skills).ToHashSet();
        var used = new HashSet<int>();
        foreach (var item in totems)
        {
            for (int i = 0; i < 10 && Value(item, 220 + i) != 0; i++)
            {
                yield return (Value(item, 220 + i), Value(item, 230 + i) * multiplier);
            }
            foreach (int skill in Skills(item))
            {
                // A skill is skipped when any deployed totem holds one of its superior versions.
                if (_data.Row("TotemSkillConfig", skill) is not { } skillRow || Superior(skill).Overlaps(allSkills))
                {
                    continue;
                }
                // Coexisting skills apply on every totem. Others apply only for their first
                // occurrence across the plan, since Add is not reached for coexisting skills.
                if (GameData.Int(skillRow, "_iIsCoexist") != 0 || used.Add(skill))
                {
                    foreach (var bonus in _effects.Attributes(s, item, skill))
                    {
                        yield return bonus;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums each deployed totem's attribute values times AttributeConfig _iPower, plus each skill's
    /// _iPower, and rounds up per totem. Unlike Attributes, it applies no level multiplier and no
    /// skill deduplication. For example, a value of 100 at 0.5 plus a skill worth 30 gives 80.
    /// </summary>
    private long Power(GameSession s, TotemPlan plan)
    {
        long sum = 0;
        foreach (long guid in plan.SetUpTotem.Values.Where(g => g != 0))
        {
            if (Find(s, guid) is not { } item)
            {
                continue;
            }
            double entryPower = 0;
            for (int i = 0; i < 10 && Value(item, 220 + i) != 0; i++)
            {
                if (_data.Row("AttributeConfig", Value(item, 220 + i)) is { } row && row.TryGetProperty("_iPower", out var p))
                {
                    entryPower += Value(item, 230 + i) * (GameData.Number(p) ?? 0);
                }
            }
            foreach (int skill in Skills(item))
            {
                if (_data.Row("TotemSkillConfig", skill) is { } row)
                {
                    entryPower += GameData.Int(row, "_iPower");
                }
            }
            sum += (long)Math.Ceiling(entryPower);
        }
        return sum;
    }
}
