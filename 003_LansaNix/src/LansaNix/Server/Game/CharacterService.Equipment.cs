/*
 * Equips and unequips items and switches saved equipment plans for a character. EquipAsync works
 * on cloned copies of the session's items. It picks a grid from the item's equip part via GridsFor
 * and moves blocking gear back to the bag. It then rewrites the current plan from that staged
 * layout, and only after that commits, syncs and notifies viewers. StageEquipmentPlan applies a
 * saved plan to a caller-supplied staged list after checking every entry and the bag capacity,
 * returning 0 on success or a numeric result code. LoadEquipmentPlans fills missing plan slots,
 * mirrors worn gear into the current plan and drops GUIDs the character no longer owns.
 */
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using Microsoft.Extensions.Logging;
#pragma warning disable SA1600
namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    /// <summary>
    /// True only when the entry exists in ItemConfig and its _iType equals ItemTypeEquip.
    /// </summary>
    private bool IsEquipment(int entry) =>
        _data.Row("ItemConfig", entry) is { } row && GameData.Int(row, "_iType") == ItemTypeEquip;

    // Attribute 3 marks an appraised item.
    internal static bool IsAppraised(InvItem item) =>
        item.Attrs?.GetValueOrDefault(AttrAppraise) == 1;

    /// <summary>
    /// Counts any pack with a positive grid, without the Pack == 2 and grid ≤ 8 filter used when
    /// plans are rebuilt elsewhere.
    /// </summary>
    private static IEnumerable<InvItem> Equipped(GameSession session) =>
        session.Items.Where(i => i.Grid > 0);

    /// <summary>
    /// The `is var` pattern always matches, so the result is null only when the item row is missing
    /// or _iEquipId is zero or negative.
    /// </summary>
    private JsonElement? EquipRow(int entry) =>
        _data.Row("ItemConfig", entry) is { } item &&
        GameData.Int(item, "_iEquipId") is var equipId && equipId > 0
            ? _data.Row("EquipConfig", equipId) : null;

    // Grids an equip part can use. Dual wield widens part 2 to grids 1-2.
    private static int[] GridsFor(int part, bool dualWield) => (part, dualWield) switch
    {
        (1, _)     => [1],
        (2, false) => [1],
        (2, true)  => [1, 2],
        (3, _)     => [2],
        (4, _)     => [3],
        (5, _)     => [4],
        (6, _)     => [5],
        (7, _)     => [6, 7],
        (8 or 9 or 10, _) => [part],
        _ => [],
    };

    private int[] GridsFor(int entry, RoleProgress progress)
    {
        // An unknown entry yields no grids, which EquipAsync leaves at result 654 and
        // StageEquipmentPlan rejects with 654.
        if (ItemConfig.Get(_data, entry) is not { } item) return [];
        return GridsFor((int)item.EquipPart, DualWields(progress.Career));
    }

    /// <summary>
    /// True when the job's WeaponForm list contains 3 but not 1; a job missing from JobConfig never
    /// dual wields.
    /// </summary>
    private bool DualWields(long career) =>
        JobConfig.Get(_data, career) is { } job && Array.Exists(job.WeaponForm, w => w == 3) &&
        !Array.Exists(job.WeaponForm, w => w == 1);

    // Off-hand copy of a dual-wielded pair carries no refine lines.
    internal bool IsDualWieldOffHand(GameSession session, int grid) =>
        grid == 2 && DualWields(session.Progress.Career) &&
        session.Items.Any(i => i.Pack == 2 && i.Grid == grid &&
                               ItemConfig.Get(_data, i.Entry) is { EquipPart: 2 });

    // Equip or unequip one item in the current plan.
    public async Task EquipAsync(GameSession session, EquipItemOprReq req)
    {
        using var _ = await LockAsync(session);
        // All edits happen on clones, so any failure below returns without touching session.Items.
        var staged = session.Items.Select(i => i.Clone()).ToList();
        var item = staged.FirstOrDefault(i => i.Guid == req.ItemGUID);
        // Default result: 150 when the GUID is not found, otherwise 82, which remains for an
        // unequip of an item that has no grid.
        int result = item == null ? 150 : 82;
        List<InvItem> displaced = [];
        List<InvItem> changed = [];
        int grid = (int)req.Pos;
        // Pre-sets the failure code for an equip request; the branch below replaces it with 0 only
        // if a grid can be assigned.
        if (item is { } staging && req.Opr == EquipItemOprType.EquipOprTypeEquip)
        {
            var equipment = _data.Row("ItemConfig", staging.Entry);
            result = staging.Grid != 0 ? 660
                : equipment is null ? 151
                : GameData.Int(equipment.Value, "_iType") != ItemTypeEquip ? 659
                : 654;
        }
        // Appraisal is checked before placement, so an unappraised item keeps 653 and never
        // reaches grid selection.
        if (item is not null && req.Opr == EquipItemOprType.EquipOprTypeEquip &&
            IsEquipment(item.Entry) && !IsAppraised(item))
        {
            result = 653;   // unappraised gear must be identified first
        }
        else if (item is { } equipping && req.Opr == EquipItemOprType.EquipOprTypeEquip &&
            equipping.Grid == 0 && _data.Row("ItemConfig", equipping.Entry) is { } itemRow &&
            GameData.Int(itemRow, "_iType") == ItemTypeEquip)
        {
            int part = (int)GameData.Int(itemRow, "_iEquipPart");
            // If this is empty, result keeps the 654 set above.
            int[] allowed = GridsFor(equipping.Entry, session.Progress);
            if (allowed.Length > 0)
            {
                // A requested grid the part cannot use is replaced by the first allowed grid that
                // no worn pack-2 item holds, else allowed[0]; for part 7 with grid 6 taken, grid 7
                // is chosen.
                if (!allowed.Contains(grid))
                    grid = allowed.FirstOrDefault(g =>
                        staged.Where(i => i.Grid > 0 && i.Pack == 2 && i.Grid <= 8)
                              .All(e => e.Grid != g),
                        allowed[0]);
                // swap out anything in any grid this item occupies
                var blockers = staged.Where(i => i.Grid > 0 && i.Pack == 2)
                    .Where(e => e.Grid == grid ||
                                (part == 1 && e.Grid == 2) ||
                                (grid == 2 && e.Grid == 1 && PartOf(e.Entry) == 1)).ToList();
                // Blockers are the item at the target grid, anything at grid 2 when equipping part
                // 1, and a part-1 item at grid 1 when targeting grid 2.
                foreach (var old in blockers)   // unequip to bag first
                {
                    old.Grid = 0;
                    // Each blocker goes after the highest bag sort in its pack; bag sorts 3 and 5
                    // give 6, and a second blocker then sees 6 and gets 7.
                    old.Sort = staged.Where(i => i.Grid == 0 && i.Pack == old.Pack).Select(i => i.Sort)
                        .DefaultIfEmpty(0).Max() + 1;
                    displaced.Add(old);
                }
                equipping.Grid = grid;
                changed.Add(equipping);
                result = 0;
            }
        }
        else if (item is { } unequipping && req.Opr == EquipItemOprType.EquipOprTypeUnEquip &&
                 unequipping.Grid > 0)
        {
            // The grid is captured before clearing so the log and response report where the item
            // was.
            grid = unequipping.Grid;
            unequipping.Grid = 0;
            unequipping.Sort = staged.Where(i => i.Grid == 0 && i.Pack == unequipping.Pack)
                .Select(i => i.Sort).DefaultIfEmpty(0).Max() + 1;
            displaced.Add(unequipping);
            result = 0;
        }
        _logger.LogInformation("{Name} {Op} {Item} ({Entry}) grid {Grid}: {Result}",
            session.Role.Name, req.Opr == EquipItemOprType.EquipOprTypeEquip ? "equips" : "unequips",
            req.ItemGUID, item?.Entry, grid, result);
        // Failures answer with the request's own Pos rather than the chosen grid.
        if (result != 0)
        {
            await session.SendGameAsync(EquipItemOpr, new EquipItemOprResp
            {
                Result = result, Opr = req.Opr, Pos = req.Pos, ItemGUID = req.ItemGUID,
            });
            return;
        }
        // The plans are cloned so the session keeps its old plans unless the commit goes through
        // the callback below.
        var plans = session.EquipmentPlans.Clone();
        var current = plans.EquipPlans[plans.CurrentEquipPlan];
        current.ItemsEquipGrid.Clear();
        // Only pack-2 items in grids 1 to 8 are recorded in the plan.
        foreach (var i in staged.Where(i => i.Grid > 0 && i.Pack == 2 && i.Grid <= 8))
            current.ItemsEquipGrid[i.Grid] = i.Guid;
        await CommitCharacterAsync(session, "equip", staged, null,
            new Dictionary<string, byte[]> { ["equip_plans"] = plans.ToByteArray() },
            () => session.EquipmentPlans = plans);
        // Item and equip syncs follow the commit so clients see the saved state.
        await SyncItemsAsync(session);
        await SyncAsync(session, EquipSync, BuildEquip(session));
        await session.SendGameAsync(EquipItemOpr, new EquipItemOprResp
        {
            Result = 0, Opr = req.Opr, Pos = (EquipGridType)grid,
            ItemGUID = item!.Guid, Item = ItemInfo(item),
            RefineEffectLv = Resonance(session, "RefiningEffectTable"),
            StrengthenEffectLv = Resonance(session, "StrengthenEffectTable"),
        });
        // Appearance broadcast and stats run before the synchronous StateChanged hooks.
        await EquipmentAppearanceChangedAsync(session);
        foreach (var hook in StateChanged) hook(session);
    }

    /// <summary>
    /// Returns 0 for entries without an ItemConfig row.
    /// </summary>
    private int PartOf(int entry) =>
        _data.Row("ItemConfig", entry) is { } r ? (int)GameData.Int(r, "_iEquipPart") : 0;

    // Stage a saved plan's gear onto the staged items.
    internal int StageEquipmentPlan(DBEquipInfo state, List<InvItem> stagedItems, int index, RoleProgress progress, bool replaceCurrent = false)
    {
        // Result codes mirror EquipAsync: 82 when the plan index is missing, 0 as a no-op when it
        // is already current unless replaceCurrent is set.
        if (!state.EquipPlans.TryGetValue(index, out var target)) return 82;
        if (index == state.CurrentEquipPlan && !replaceCurrent) return 0;
        // Keyed by GUID so the same item listed in two grids is rejected with 654.
        var incoming = new Dictionary<long, (InvItem Item, int Grid)>();
        foreach (var (grid, guid) in target.ItemsEquipGrid)
        {
            var item = stagedItems.FirstOrDefault(i => i.Guid == guid);
            if (item is null) return 150;
            if (!IsEquipment(item.Entry)) return 659;
            // The item must be a single, non-negative-grid pack-2 item; items already worn
            // elsewhere are accepted and moved.
            if (item.Grid < 0 || item.Pack != 2 || item.Stack != 1) return 660;
            if (!GridsFor(item.Entry, progress).Contains(grid) ||
                !incoming.TryAdd(guid, (item, grid)))
                return 654;
        }
        // A part-1 item at grid 1 cannot be combined with anything at grid 2, matching the blocker
        // rule in EquipAsync.
        if (incoming.Values.Any(i => i.Grid == 1 && PartOf(i.Item.Entry) == 1) &&
            incoming.Values.Any(i => i.Grid == 2))
            return 654;
        var displaced = stagedItems.Where(i => i.Grid > 0 && i.Pack == 2 && i.Grid <= 8 && !incoming.ContainsKey(i.Guid)).ToList();
        int occupied = stagedItems.Count(i => i.Grid == 0 && i.Pack == 2);
        // Bag count after the switch: worn items leaving plus current bag items minus bag items
        // being equipped; with 48 in the bag, 3 leaving and 1 equipped from the bag, 50 results.
        int resulting = occupied + displaced.Count - incoming.Values.Count(i => i.Item.Grid == 0);
        // An already-overcapacity bag may stay as-is as long as it doesn't grow.
        if (resulting > PackCapacity(2) && resulting > occupied) return 159;
        // The outgoing plan is saved from the pre-switch layout so switching back restores it;
        // this is skipped when reloading the current index.
        if (!replaceCurrent || index != state.CurrentEquipPlan)
        {
            var current = state.EquipPlans[state.CurrentEquipPlan];
            current.ItemsEquipGrid.Clear();
            foreach (var item in stagedItems.Where(i => i.Grid > 0 && i.Pack == 2 && i.Grid <= 8))
                current.ItemsEquipGrid[item.Grid] = item.Guid;
        }
        // New sorts continue from the highest sort of any pack-2 item, worn or not.
        long sort = stagedItems.Where(i => i.Pack == 2).Select(i => i.Sort).DefaultIfEmpty(0).Max();
        foreach (var item in displaced)
        {
            item.Grid = 0; item.Sort = ++sort;
        }
        foreach (var (item, grid) in incoming.Values)
        {
            // Incoming grids are set after displaced ones are cleared, so an item moving between
            // grids is never reset to the bag.
            item.Grid = grid;
        }
        state.CurrentEquipPlan = index;
        return 0;
    }

    // Load the saved plans and make sure all three plan slots exist.
    private void LoadEquipmentPlans(GameSession session)
    {
        // A role with no saved blob starts with an empty DBEquipInfo.
        var saved = _roles.LoadEquipPlans(session.Role.Id);
        session.EquipmentPlans = saved != null ? DBEquipInfo.Parser.ParseFrom(saved) : new DBEquipInfo();
        var plans = session.EquipmentPlans;
        for (int i = 0; i < EquipmentPlanCount; i++)
            if (!plans.EquipPlans.ContainsKey(i)) plans.EquipPlans[i] = new DBEquipPlan();
        // An out-of-range current index falls back to plan 0.
        if (!plans.EquipPlans.ContainsKey(plans.CurrentEquipPlan)) plans.CurrentEquipPlan = 0;
        plans.Inited = true;
        // Mirroring happens before pruning so the current plan reflects worn gear and then loses
        // only unowned GUIDs.
        RememberEquipment(session);
        PruneEquipmentPlans(session);
        // The normalised plans are written back on every load.
        _roles.SaveEquipPlans(session.Role.Id, plans.ToByteArray());
    }

    // Current plan mirrors session.Items.
    private static void RememberEquipment(GameSession session)
    {
        var current = session.EquipmentPlans.EquipPlans[session.EquipmentPlans.CurrentEquipPlan];
        current.ItemsEquipGrid.Clear();
        foreach (var i in Equipped(session)) current.ItemsEquipGrid[i.Grid] = i.Guid;
    }

    // Sold and consumed gear is dropped from every plan.
    private static bool PruneEquipmentPlans(GameSession session)
    {
        var owned = session.Items.Select(i => i.Guid).ToHashSet();
        bool changed = false;
        // The keys are copied with ToArray before removal because the map cannot change while it
        // is enumerated.
        foreach (var plan in session.EquipmentPlans.EquipPlans.Values)
            foreach (int grid in plan.ItemsEquipGrid.Where(p => !owned.Contains(p.Value)).Select(p => p.Key).ToArray())
                changed |= plan.ItemsEquipGrid.Remove(grid);
        return changed;
    }

    /// <summary>
    /// Resends the equip sync without committing anything.
    /// </summary>
    internal Task SyncEquipmentAsync(GameSession session) =>
        SyncAsync(session, EquipSync, BuildEquip(session));

    /// <summary>
    /// Hooks are awaited one at a time after each appearance change.
    /// </summary>
    public List<Func<GameSession, Task>> WornGearChanged { get; } = [];
    private async Task EquipmentAppearanceChangedAsync(GameSession session)
    {
        // Refresh runs first so EquipInfo and the stats sent below reflect the new gear.
        Refresh(session);
        EntityBase entity = new()
        {
            Uuid = (ulong)session.Role.Id,
            NotifyType = EntityBase.Types.NotifyType.Equip,
        };
        entity.EquipInfo.Add(EquipInfo(session));
        await ToSelfAndViewersAsync(session, EntityBaseChange, entity);
        await SendStatsAsync(session);
        foreach (var hook in WornGearChanged) await hook(session);
    }
}
