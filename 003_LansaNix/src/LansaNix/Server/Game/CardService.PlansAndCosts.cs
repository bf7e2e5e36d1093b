using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>
/// StorageHole — named card plans recording which cards socket into each grid. Switching a plan
/// rearranges the socketed cards; costs paid into a card are ledgered on the item itself.
/// </summary>
public sealed partial class CardService
{
    internal int StageGenrePlan(GameSession session, DBStorageHoleInfo plans,
        List<InvItem> stagedItems, int index, bool replaceCurrent = false)
    {
        if (!plans.StoragePlans.TryGetValue(index, out var plan))
            return 82;
        // Re-staging the active plan is a no-op unless replaceCurrent asks to rebuild it from the
        // staged items.
        if (index == plans.CurrentPlan && !replaceCurrent) return 0;
        var originalItems = session.Items;
        // Helpers read session.Items, so they are pointed at the staged list for the duration; the
        // finally puts the live list back even on an early return.
        session.Items = stagedItems;
        try
        {
            var cards = plan.CardInfo
                .SelectMany(g => g.Value.CardSlotInfo.Select(s => (grid: g.Key, socket: s.Key, choice: s.Value)))
                .Where(x => x.choice.ItemId > 0).OrderBy(x => x.grid).ThenBy(x => x.socket).ToList();
            // Slot validity and grid fit for every card of the plan.
            foreach (var (grid, socket, choice) in cards)
                if (SocketError(session, grid, socket) != 0 || !CardFitsGrid(session, choice.ItemId, grid))
                    return 654;
            // Switching rearranges the current grid's cards: displaced ones go back to the backpack
            // before the target's are placed.
            if (!replaceCurrent || index != plans.CurrentPlan) CaptureActive(session, plans);
            // New backpack sort numbers continue after the highest existing one in pack 3; with no
            // items there, DefaultIfEmpty starts the count at 0, so the first card gets 1.
            var sort = stagedItems.Where(i => i.Pack == 3).Select(i => i.Sort).DefaultIfEmpty().Max();
            foreach (var card in stagedItems.Where(i => i.Grid < 0).ToArray())
            {
                card.Grid = 0;
                card.Sort = ++sort;
            }
            foreach (var (grid, socket, choice) in cards)
            {
                // Ordering by Guid makes the choice among identical copies repeatable.
                var pick = stagedItems.Where(i => i.Grid == 0 && i.Stack > 0).OrderBy(i => i.Guid)
                    .FirstOrDefault(i => Matches(i, choice));
                // A missing or rule-blocked card leaves that socket empty rather than failing the
                // switch.
                if (pick is null || InsertRuleError(pick.Entry, SocketedExcept(stagedItems)) != 0) continue;
                // A stacked pick is split: the stack keeps the rest and a single-copy clone goes
                // into the socket, so one choice never sockets a whole stack.
                if (pick.Stack > 1)
                {
                    pick.Stack--;
                    stagedItems.Add(pick = CloneOne(pick));
                }
                pick.Grid = CharacterService.CardGrid(grid, socket);
            }
            plans.CurrentPlan = index;
            // Captures again after placement so the plan stores the cards actually socketed, which
            // can be fewer than requested.
            CaptureActive(session, plans);
            return 0;
        }
        finally { session.Items = originalItems; }
    }

    internal async Task SyncGenrePlanAsync(GameSession session)
    {
        await CharacterService.SyncAsync(session, StorageHoleSync, session.CardPlans.Clone());
        await NotifySocketsChangedAsync(session);
    }

    // CD13A/CardSwitchPlanReq -> CD13A/CardSwitchPlanResp.
    // Swaps which physical cards socket into the weapons and armor to match the chosen plan.
    public async Task SwitchPlanAsync(GameSession session, CardSwitchPlanReq req)
    {
        using var _ = await CharacterService.Lock(session);
        // Works on a clone so a rejected request never touches the live plans; they only change
        // through CommitCardStateAsync.
        var plans = session.CardPlans.Clone();
        var error = !plans.StoragePlans.ContainsKey(req.TargetIndex) ? 82 : 0;
        if (error == 0 && req.TargetIndex != plans.CurrentPlan)
        {
            var target = plans.StoragePlans[req.TargetIndex];
            var choices = target.CardInfo
                .SelectMany(g => g.Value.CardSlotInfo.Select(s => (grid: g.Key, socket: s.Key, choice: s.Value)))
                .Where(x => x.choice.ItemId > 0).OrderBy(x => x.grid).ThenBy(x => x.socket).ToList();
            if (choices.Any(x => SocketError(session, x.grid, x.socket) != 0 || !CardFitsGrid(session, x.choice.ItemId, x.grid))) error = 654;
            if (error == 0)
            {
                // Cards are moved on cloned items; the session's list stays unchanged until the
                // commit.
                var items = session.Items.Select(i => i.Clone()).ToList();
                var originalItems = session.Items;
                session.Items = items;
                try
                {
                    // Saves the outgoing plan's current sockets before unsocketing, so switching
                    // back restores them.
                    CaptureActive(session, plans);
                    foreach (var card in items.Where(i => i.Grid < 0).ToList()) StageToBag(items, card);
                    // Each assignment pulls one copy of the chosen card.
                    foreach (var (grid, socket, choice) in choices)
                    {
                        var pick = items.Where(i => i.Grid == 0 && i.Stack > 0).OrderBy(i => i.Guid)
                            .FirstOrDefault(i => Matches(i, choice));
                        if (pick is null || InsertRuleError(pick.Entry, SocketedExcept(items)) != 0) continue;
                        var one = StageTakeOne(items, pick);
                        one.Grid = CharacterService.CardGrid(grid, socket);
                    }
                    plans.CurrentPlan = req.TargetIndex;
                    CaptureActive(session, plans);
                }
                finally { session.Items = originalItems; }
                await CommitCardStateAsync(session, items, plans, "cd13a/card-switch-plan", new { req.TargetIndex });
                await _character.ItemsChangedAsync(session, stats: true);
                await CharacterService.SyncAsync(session, StorageHoleSync, plans.Clone());
            }
        }
        // Reports CurrentPlan from the session, which reflects the committed state whether or not
        // the switch succeeded.
        await session.SendGameAsync(SwitchPlan, new CardSwitchPlanResp
        {
            Result = error, CurrentPlan = session.CardPlans.CurrentPlan
        });
        if (error == 0) await NotifySocketsChangedAsync(session);
    }

    static bool Matches(InvItem item, DBSlotItemInfo choice) =>
        item.Entry == choice.ItemId
        && (item.Attrs?.GetValueOrDefault(502) ?? 0) == choice.StarLevel
        && (item.Attrs?.GetValueOrDefault(530) ?? 0) == choice.Treasured
        && item.BindType == (int)(choice.ItemBindInfo?.ItemBindType ?? ItemBindType.EitemBindTypeNotBind)
        && item.BindExpire == (choice.ItemBindInfo?.ExpireTimeStamp ?? 0);

    // CD13A/StorageholeChangeNameReq -> CD13A/StorageholeChangeNameResp.
    // Renames a saved plan (at most eight characters) — persisted in the storage hole.
    public async Task ChangeNameAsync(GameSession session, StorageholeChangeNameReq req)
    {
        using var _ = await CharacterService.Lock(session);
        // The length limit counts Unicode runes, so a character outside the BMP counts once, not
        // as two UTF-16 units.
        var error = !session.CardPlans.StoragePlans.ContainsKey(req.TargetIndex)
            || string.IsNullOrWhiteSpace(req.Name) || req.Name.EnumerateRunes().Count() > 8
            ? 82 : 0;
        if (error == 0)
        {
            var plans = session.CardPlans.Clone();
            plans.StoragePlans[req.TargetIndex].PlanName = req.Name;
            // Items are committed unchanged alongside the renamed plans, since the commit takes
            // both.
            await CommitCardStateAsync(session, session.Items.Select(i => i.Clone()).ToList(), plans, "cd13a/card-rename", new { req.TargetIndex, req.Name });
            await CharacterService.SyncAsync(session, StorageHoleSync, plans.Clone());
        }
        await session.SendGameAsync(ChangePlanName, new StorageholeChangeNameResp { Result = error });
    }

    /// <summary>The CardConfig row for a card at a tier, null when it has none.</summary>
    JsonElement? CardRow(int entry, long tier) => _data.Table("CardConfig").Values.FirstOrDefault(r =>
        GameData.Int(r, "_iCardID") == entry && GameData.Int(r, "_iTier") == tier) is { ValueKind: JsonValueKind.Object } row
        ? row : null;

    /// <summary>The upgrade row behind a (level, part, quality) card, null when it has none.</summary>
    JsonElement? UpgradeRow(InvItem card, long level) =>
        _data.Row("ItemConfig", card.Entry) is { } item &&
        _data.Table("CardUpgradeConfig").Values.FirstOrDefault(r =>
            GameData.Int(r, "_iLevel") == level && GameData.Int(r, "_iParts") == GameData.Int(item, "_iCardPart") &&
            GameData.Int(r, "_iQuality") == GameData.Int(item, "_iQuality")) is { ValueKind: JsonValueKind.Object } row
            ? row : null;

    /// <summary>
    /// The card named by a progress request. Source type 1 is a loose card in the backpack;
    /// type 4 is a card socketed at a grid slot.
    /// </summary>
    InvItem? ProgressTarget(GameSession session, int sourceType, long guid, int grid, int socket) => sourceType switch
    {
        1 => session.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0 && _character.IsCard(i.Entry)),
        4 => ValidSocket(grid, socket) && Socketed(session, grid, socket) is { } card
            && _character.IsCard(card.Entry) && (card.Guid == guid || session.Items.Any(i => i.Guid == guid && i.Grid == grid)) ? card : null,
        _ => null,
    };

    /// <summary>
    /// Source types 2 and 3 map to 28, types 1 and 4 to 150, anything else to 82.
    /// </summary>
    static int MissingTarget(int sourceType) => sourceType is 2 or 3 ? 28
        : sourceType is 1 or 4 ? 150 : 82;

    /// <summary>
    /// Drops non-positive ids and counts and merges repeats, so a row listing the same item twice
    /// is charged once with the summed count.
    /// </summary>
    static List<(int entry, long count)> Cost(JsonElement row, string name) => GameData.Pairs(row, name)
        .Select(p => ((int)p.Item1, (long)p.Item2)).Where(p => p.Item1 > 0 && p.Item2 > 0)
        .GroupBy(p => p.Item1).Select(g => (g.Key, g.Sum(p => p.Item2))).ToList();

    /// <summary>
    /// The items paying each material, without moving anything yet. Money costs are collected to be
    /// checked against the wallet; other materials are taken from loose backpack stacks (only
    /// pristine ones when normalCards is set), the target itself last and never its own last copy.
    /// </summary>
    (int code, List<(int entry, long count)> costs, Dictionary<long, int> picks, List<PaidCost> ledger) PickCosts(
        GameSession session, InvItem target, IReadOnlyList<(int entry, long count)> cost, bool normalCards)
    {
        var costs = new List<(int entry, long count)>();
        var picks = new Dictionary<long, int>();
        // What was paid, in order, with the binding and treasured note of each source.
        var ledger = new List<PaidCost>();
        foreach (var (entry, count) in cost)
        {
            if (_data.Row("ItemConfig", entry) is not { } item) return (151, costs, picks, ledger);
            // Type 1 items are currency: only totalled here for the wallet check, never picked
            // from stacks, and ledgered with no binding or note.
            if (GameData.Int(item, "_iType") == 1) { costs.Add((entry, count)); ledger.Add(new(entry, count, 0, 0, 0)); continue; }
            var left = count;
            // Sorting on Guid == target.Guid puts false first, so every other stack is drained
            // before the target's own spare copies.
            foreach (var source in session.Items.Where(i => i.Grid == 0 && i.Entry == entry && (!normalCards || Pristine(i)))
                         .OrderBy(i => i.Guid == target.Guid).ThenBy(i => i.Guid))
            {
                // One copy of the target is held back so the card being upgraded can never pay for
                // itself; amounts already picked from this stack in earlier materials are
                // subtracted too.
                var available = source.Stack - (source.Guid == target.Guid ? 1 : 0)
                    - picks.GetValueOrDefault(source.Guid);
                var take = (int)Math.Min(left, available);
                if (take <= 0) continue;
                picks[source.Guid] = picks.GetValueOrDefault(source.Guid) + take;
                ledger.Add(new(entry, take, source.BindType, source.BindExpire,
                    (int)(source.Attrs?.GetValueOrDefault(530) ?? 0)));
                left -= take;
                if (left == 0) break;
            }
            // Not enough loose copies fails with 154 before the wallet is checked.
            if (left > 0) return (154, costs, picks, ledger);
        }
        var shortage = _character.ShortageOf(session, costs);
        // Currency shortfall is judged per entry against CountOf; the code from ShortageOf is what
        // gets returned.
        if (costs.Any(c => _character.CountOf(session, c.entry) < c.count)) return (shortage, costs, picks, ledger);
        return (0, costs, picks, ledger);
    }

    /// <summary>
    /// Appends the settled cost to the target's ledger in slots start..end, adding to the slot that
    /// already holds the same item, binding and note, or taking the first free one.
    /// </summary>
    static int RecordCost(InvItem target, IEnumerable<PaidCost> cost, int start, int end)
    {
        var ledger = target.StringAttrs ??= new();
        foreach (var (entry, count, bindType, bindExpire, note) in cost)
        {
            var slot = 0;
            // Scans the whole range even after a free slot is found, because a later slot with the
            // same entry, binding, expiry and note must win so one material never splits across
            // two slots.
            for (var candidate = start; candidate <= end; candidate++)
                if (!ledger.TryGetValue(candidate, out var existing)) { if (slot == 0) slot = candidate; }
                else
                {
                    var fields = existing.Split('|');
                    if (fields.Length >= 5 && fields[0] == entry.ToString() && fields[2] == bindType.ToString()
                        && fields[3] == bindExpire.ToString() && fields[4] == note.ToString()) { slot = candidate; break; }
                }
            // A zero slot means the range is full and nothing matched; entries already written for
            // this cost stay on the target, which is why LedgerFits runs this on a draft first.
            if (slot == 0) return 82;
            long recorded = 0;
            // An existing slot whose count will not parse fails the whole record rather than being
            // overwritten; an empty slot starts at zero.
            if (ledger.TryGetValue(slot, out var current) && !long.TryParse(current.Split('|').ElementAtOrDefault(1), out recorded)) return 82;
            // Rejects a sum past long.MaxValue before adding, so a recorded total never wraps
            // negative and the slot keeps a parseable count.
            if (count > long.MaxValue - recorded) return 82;
            ledger[slot] = $"{entry}|{recorded + count}|{bindType}|{bindExpire}|{note}";
        }
        return 0;
    }

    /// <summary>Whether settling this cost would stay inside the card's readable ledger.</summary>
    static bool LedgerFits(InvItem card, IEnumerable<PaidCost> cost, int start, int end)
    {
        // Works on a copy so a failed or overflowing record leaves the real card's ledger
        // untouched.
        var draft = CloneOne(card);
        // A ledger that cannot be read counts as not fitting instead of letting the exception
        // escape.
        try { ReadLedger(draft); return RecordCost(draft, cost, start, end) == 0; }
        catch (InvalidDataException) { return false; }
    }
}
