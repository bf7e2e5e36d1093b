using System.Formats.Tar;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using Google.Protobuf;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Data.Sqlite;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using System.Diagnostics.CodeAnalysis;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Messaging;

namespace LansaNix.Server.Game;

/// <summary>
/// Mutates a character: stats, stat plans, items, currencies, exchanges and item-use actions.
/// </summary>
public sealed partial class CharacterService
{
    private List<InvItem> AddAttributedCore(
        GameSession session, AttributedGood grant, bool persist = true)
    {
        // A zero or negative grant adds nothing and returns an empty list.
        if (grant.Count <= 0) return [];
        // Currency is a counter, not an item instance.
        var config = _data.Row("ItemConfig", grant.Entry)!.Value;
        // Type 1 entries are currency: the count goes onto the counter and no item is returned.
        if (GameData.Int(config, "_iType") == ItemTypeCurrency)
        {
            session.Progress.Currency[grant.Entry] = session.Progress.Currency.GetValueOrDefault(grant.Entry) + grant.Count;
            return [];
        }

        int pack = ConfigPack(config);
        // A stack limit of zero or less is treated as 1, so every unit becomes its own item.
        int limit = (int)Math.Max(1, GameData.Int(config, "_iStackLimit"));
        int remaining = grant.Count;
        var added = new List<InvItem>();
        foreach (var stack in session.Items.Where(i => i.Grid == 0 && !i.IsLocked
            && i.Enchantments.Count == 0 // a piece carrying attunement stones owns its stack: never topped off or packed into
            && i.Entry == grant.Entry && i.BindType == grant.BindType && i.BindExpire == grant.BindExpire
            && i.Stack < limit
            && (i.StringAttrs?.Count ?? 0) == 0
            && (i.Attrs?.GetValueOrDefault(AttrCardType) ?? 0) == grant.CardType
            // Only stacks whose attributes are exactly this grant's card attributes are topped off.
            && (i.Attrs == null || i.Attrs.All(a => a.Key is AttrCardLevel or AttrCardStar or AttrCardType && a.Value == (a.Key == AttrCardType ? grant.CardType : 0L)))))
        {
            // Existing matching stacks are topped off first; for example limit 10, stack 7 and 5
            // remaining adds 3 here and leaves 2 for a new stack.
            int add = Math.Min(remaining, limit - stack.Stack);
            stack.Stack += add;
            remaining -= add;
            if (persist) _itemStore.Update(stack);
            added.Add(stack);
            if (remaining == 0) break;
        }
        // Whatever is left is split into new stacks of at most the limit; 25 remaining with limit
        // 10 gives stacks of 10, 10 and 5.
        while (remaining > 0)
        {
            int add = Math.Min(remaining, limit);
            var fresh = new InvItem
            {
                Entry = grant.Entry, Stack = add, Pack = pack, Sort = NextSort(session, pack),
                BindType = grant.BindType, BindExpire = grant.BindExpire,
                Attrs = grant.CardType == 0 ? null : new Dictionary<int, long>
                {
                    [AttrCardLevel] = 0, [AttrCardStar] = 0, [AttrCardType] = grant.CardType,
                },
            };
            // With persist off the item exists only in memory, and the caller is responsible for
            // saving it.
            if (persist) _itemStore.Insert(session.Role.Id, fresh);
            session.Items.Add(fresh);
            added.Add(fresh);
            remaining -= add;
        }
        return added;
    }

    /// <summary>
    /// Applies an exchange's outcome: the cost is debited from the bag on top of the amounts already
    /// <paramref name="picked"/> from each stack, <paramref name="update"/>'s item takes its new attributes, all
    /// changes are persisted in one step and the in-memory list is rewritten to match. A stack taken whole leaves
    /// the bag.
    /// </summary>
    private void ApplyItemExchange(GameSession session, IReadOnlyList<(int Entry, long Count)> cost,
        IReadOnlyList<(InvItem Item, int Count)> picked, (InvItem Item, Dictionary<int, long>? Attrs) update)
    {
        // Amounts already picked from each stack, keyed by item guid; cost debits below add onto
        // these so a stack is never debited past its count.
        var taken = picked.ToDictionary(p => p.Item.Guid, p => p.Count);
        foreach (var (entry, count) in cost)
        {
            long remaining = count;
            foreach (var stack in session.Items
                .Where(i => i.Grid == 0 && i.Entry == entry
                    && !EmblemService.IsReserved(session, i) && !TotemService.IsReserved(session, i))
                .OrderBy(i => i.Stack))
            {
                if (remaining == 0) break;
                int already = taken.GetValueOrDefault(stack.Guid);
                // Only what is left in the stack after earlier picks can be taken; zero means this
                // stack is already fully claimed.
                int take = (int)Math.Min(remaining, stack.Stack - already);
                if (take == 0) continue;
                taken[stack.Guid] = already + take;
                remaining -= take;
            }
        }
        var changes = new List<InvItem>();
        foreach (var (guid, count) in taken)
        {
            if (guid == update.Item.Guid) continue;
            var item = session.Items.Single(i => i.Guid == guid);
            changes.Add(WithStack(item, item.Stack - count, item.Attrs));
        }
        // The updated item is always added last, as one change carrying both its new attributes
        // and any count picked or debited from it.
        changes.Add(WithStack(update.Item, update.Item.Stack - taken.GetValueOrDefault(update.Item.Guid), update.Attrs));
        // All changes are persisted together before any in-memory item is touched, so a failing
        // store call leaves the session list as it was.
        _itemStore.ApplyChanges(session.Role.Id, changes);
        foreach (var change in changes)
        {
            var live = session.Items.Single(i => i.Guid == change.Guid);
            // A stack debited to exactly zero leaves the bag instead of staying as an empty entry.
            if (change.Stack == 0)
            {
                session.Items.Remove(live);
            }
            else
            {
                live.Stack = change.Stack;
                live.Attrs = change.Attrs;
            }
        }
    }

    /// <summary>
    /// Debits <paramref name="cost"/>, grants <paramref name="goods"/> and saves them together with
    /// <paramref name="nextPets"/> in one step; the bag and currencies are restored if anything throws. Returns null
    /// when the cost can't be paid or a good is unknown.
    /// </summary>
    internal Task<List<InvItem>?> ExchangeAsync(
        GameSession session,
        IReadOnlyList<(int Entry, long Count)> cost,
        IReadOnlyList<(int Entry, int Count)> goods,
        DBPetInfo nextPets)
    {
        // Duplicate cost entries are merged so each entry's total is checked and debited once; for
        // example two rows of 3 and 4 of the same entry become one debit of 7.
        var debits = cost.GroupBy(c => c.Entry).Select(g => (g.Key, g.Sum(c => c.Count))).ToList();
        // Every check runs before anything is mutated, so a null return leaves the session
        // untouched.
        if (debits.Any(c => c.Item2 < 0 || _data.Row("ItemConfig", c.Item1) is null || CountOf(session, c.Item1) < c.Item2)
            || goods.Any(g => g.Count <= 0 || _data.Row("ItemConfig", g.Entry) is null))
            return Task.FromResult<List<InvItem>?>(null);
        // The old list is kept and the session works on clones, so restoring on failure is a
        // reference swap and the store receives both the before and after lists.
        var previous = session.Items;
        // A copy of the currency counters is kept because they are changed in place and must be
        // restored entry by entry.
        var currency = session.Progress.Currency.ToDictionary();
        session.Items = previous.Select(i => i.Clone()).ToList();
        var added = new List<InvItem>();
        try
        {
            foreach (var (entry, count) in debits)
            {
                // Currency entries are debited from the counter, not from bag stacks.
                if (GameData.Int(_data.Row("ItemConfig", entry)!.Value, "_iType") == ItemTypeCurrency)
                {
                    session.Progress.Currency[entry] = session.Progress.Currency.GetValueOrDefault(entry) - count;
                    continue;
                }
                long remaining = count;
                foreach (var stack in session.Items
                    .Where(i => i.Grid == 0 && i.Entry == entry
                        && !EmblemService.IsReserved(session, i) && !TotemService.IsReserved(session, i))
                    .OrderBy(i => i.Stack).ToList())
                {
                    if (remaining == 0) break;
                    var picked = (int)Math.Min(remaining, stack.Stack);
                    TakeFromStack(session, stack, picked, [], [], persist: false);
                    remaining -= picked;
                }
            }
            foreach (var (entry, count) in goods)
                added.AddRange(AddItemCore(session, entry, count, out _, persist: false));
            // Pets, currency, bag and progress are saved in one step; only after it succeeds are
            // pets replaced and new items announced.
            _roles.SavePetExchange(session.Role.Id, nextPets.ToByteArray(), session.Progress.Currency,
                previous, session.Items, session.Progress);
        }
        catch
        {
            session.Items = previous;
            session.Progress.Currency.Clear();
            foreach (var (entry, count) in currency) session.Progress.Currency[entry] = count;
            // The exception is rethrown after restoring, so callers see the failure rather than a
            // null result.
            throw;
        }
        session.Pets = nextPets;
        foreach (var item in added)
            session.NewItems.Add(item.Guid);
        // Observers are told each requested good with its requested count, not per created item.
        foreach (var (entry, count) in goods)
            foreach (var observer in ItemGained)
                observer(session, entry, count);
        return Task.FromResult<List<InvItem>?>(added);
    }

    /// <summary>
    /// Prepares a captured family command for the atomic economy committer. The adapters deliberately keep this
    /// as a payload builder rather than a live-mutation hook: a future DB step can reuse the same debits, grants and
    /// inventory operations without rewriting RPC-specific code.
    /// </summary>
    internal EconomyMutation FamilyEconomy(GameSession session, string kind,
        IReadOnlyList<(int Entry, long Count)> costs, IReadOnlyList<(int Entry, int Count)> goods, object outcome)
    {
        if (!EconomyMutation.IsFamilyKind(kind))
            throw new ArgumentException("Expected a converted C/D family command.", nameof(kind));
        var summary = System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(outcome);
        string summaryHash = Convert.ToHexString(SHA256.HashData(summary));
        // Summaries above 15360 bytes are replaced by a small record holding their hash and
        // length; the hash always covers the full summary.
        var embeddedSummary = summary.Length <= 15360
            ? summary
            : JsonSerializer.SerializeToUtf8Bytes(
                new { Oversized = 1, Sha256 = summaryHash, Bytes = summary.Length });
        string operation = Guid.NewGuid().ToString("N");
        return new EconomyMutation(operation, session.Account, session.Role.Id, kind,
            summaryHash, kind + "/" + session.Role.Id + "/" + operation, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            costs.Where(c => c.Count > 0).GroupBy(c => c.Entry)
                .Select(g => new EconomyQuantity(AssetOf(g.Key), g.Sum(c => c.Count))).ToArray(),
            goods.Where(g => g.Count > 0).GroupBy(g => g.Entry)
                .Select(g => new EconomyQuantity(AssetOf(g.Key), g.Sum(c => c.Count))).ToArray(), embeddedSummary, null, null, null);
    }

    /// <summary>The progression record of an exchange, in FamilyEconomy's form; a given
    /// source key names the exchange instead of a fresh one per call.</summary>
    internal EconomyMutation ProgressionEconomy(GameSession session, string kind,
        IReadOnlyList<(int Entry, long Count)> costs, IReadOnlyList<(int Entry, int Count)> goods, object outcome,
        string? sourceKey = null)
    {
        if (!EconomyMutation.IsProgressionKind(kind))
            throw new ArgumentException("Expected a converted C/D progression command.", nameof(kind));
        var summary = JsonSerializer.SerializeToUtf8Bytes(outcome);
        string summaryHash = Convert.ToHexString(SHA256.HashData(summary));
        var embeddedSummary = summary.Length <= 15360 ? summary
            : JsonSerializer.SerializeToUtf8Bytes(new { Oversized = 1, Sha256 = summaryHash, Bytes = summary.Length });
        string operation = Guid.NewGuid().ToString("N");
        return new EconomyMutation(operation, session.Account, session.Role.Id, kind, summaryHash,
            sourceKey ?? kind + "/" + session.Role.Id + "/" + operation, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            costs.Where(c => c.Count > 0).GroupBy(c => c.Entry).Select(g => new EconomyQuantity(AssetOf(g.Key), g.Sum(c => c.Count))).ToArray(),
            goods.Where(g => g.Count > 0).GroupBy(g => g.Entry).Select(g => new EconomyQuantity(AssetOf(g.Key), g.Sum(c => c.Count))).ToArray(),
            embeddedSummary);
    }

    /// <summary>
    /// The reward record of a settlement: what it took and gave, with the progress it moved
    /// as evidence. Experience entries travel in the evidence, not as goods.
    /// </summary>
    private EconomyMutation RewardMutation(GameSession session, RewardSettlement settlement, RoleProgress before,
        RoleProgress after, IReadOnlyList<(int Entry, long Count)> costs, IReadOnlyList<(int Entry, int Count)> goods,
        long baseExp, long jobExp, ItemAutoDecomposeTipsNtf conversion)
    {
        EconomyQuantity[] Quantities(IEnumerable<(int Entry, long Count)> values) => values
            .Where(v => v.Count > 0 && v.Entry is not (BaseExpItem or JobExpItem)).GroupBy(v => v.Entry)
            .Select(g => new EconomyQuantity(AssetOf(g.Key), g.Sum(v => v.Count))).ToArray();
        var given = Quantities(goods.Select(g => (g.Entry, (long)g.Count)));
        var immature = Quantities(conversion.DecomposeItemInfo.Select(p => ((int)p.Key, (long)p.Value)));
        var mature = Quantities(conversion.DecomposeGainItemInfo.Values.SelectMany(i => i.ItemInfo)
            .Select(p => ((int)p.Key, (long)p.Value)));
        var baseNeeds = Enumerable.Range(before.Level, after.Level - before.Level).Select(BaseExpNeed).ToArray();
        var jobNeeds = Enumerable.Range(before.JobLevel, after.JobLevel - before.JobLevel)
            .Select(level => JobExpNeed(after.Career, level)).ToArray();
        var evidence = checked(new EconomyRewardEvidence(before.Level, before.Exp, after.Level, after.Exp,
            before.JobLevel, before.JobExp, after.JobLevel, after.JobExp, baseExp, jobExp, baseNeeds, jobNeeds,
            before.Exp + baseExp - baseNeeds.Sum() - after.Exp, before.JobExp + jobExp - jobNeeds.Sum() - after.JobExp,
            given, immature, mature));
        var outcome = JsonSerializer.SerializeToUtf8Bytes(new { settlement.SourceKey, baseExp, jobExp });
        return new EconomyMutation(settlement.OperationId, session.Account, session.Role.Id, settlement.CommandKind,
            Convert.ToHexString(SHA256.HashData(outcome)), settlement.SourceKey, settlement.EffectiveUtcMs,
            Quantities(costs), [.. given.Concat(mature).GroupBy(q => q.Asset).Select(g => new EconomyQuantity(g.Key, g.Sum(q => q.Quantity)))],
            outcome, evidence);
    }

    /// <summary>A copy of an item with another stack size and attributes, for a staged write.</summary>
    private static InvItem WithStack(InvItem item, int stack, Dictionary<int, long>? attrs)
    {
        var copy = item.Clone();
        copy.Stack = stack;
        copy.Attrs = attrs is null ? null : new Dictionary<int, long>(attrs);
        return copy;
    }

    /// <summary>An item's binding as it stands now: a timed binding (2) that has run out no longer binds.</summary>
    private static int EffectiveBindType(GameSession session, InvItem item, GameData data) =>
        item.BindType == 2 && item.BindExpire > 0 && item.BindExpire <= DateTimeOffset.UtcNow.ToUnixTimeSeconds()
            ? 0 : item.BindType;

    /// <summary>The economy asset of an item entry: ItemConfig _iType 1 is currency, anything else an item.</summary>
    internal EconomyAsset AssetOf(long entry) =>
        new(_data.Row("ItemConfig", entry) is { } row && GameData.Int(row, "_iType") == ItemTypeCurrency
            ? EconomyAssetKind.Currency : EconomyAssetKind.Item, entry);

    /// <summary>Refreshes the equipment appearance after a genre switch.</summary>
    internal Task GenreAppearanceChangedAsync(GameSession session)
        => EquipmentAppearanceChangedAsync(session);

    /// <summary>
    /// Switches the role's stat plan to <paramref name="index"/> after validating it, saving the current stats into
    /// the plan being left.
    /// </summary>
    internal int StageStatPlan(BaseAttrInfo state, RoleProgress progress, int index)
    {
        // A plan must exist, have an index of 0 to 4 and hold exactly stats 1 to 6; otherwise code
        // 82 is returned.
        if (!state.AllPlanBaseProperty.TryGetValue(index, out var plan) || index is < 0 or >= StatPlanCount
            || plan.BaseProperty.Count != 6 || plan.BaseProperty.Keys.Any(k => k is < 1 or > 6))
            return 82;
        var values = Enumerable.Range(1, 6).Select(k => plan.BaseProperty[k]).ToArray();
        if (values.Any(v => v is < 1 or > MaxStat)) return 82;
        // Code 200 means the plan costs more points than the role has.
        if (values.Sum(StatCost) > TotalPoints(progress)) return 200;
        // Switching to the same plan skips saving, so the current stats are simply overwritten by
        // that plan's values.
        if (index != state.CurPlanIndex)
        {
            /* Save the current stats into the plan being left. */
            var current = CurrentPlan(progress, state.AllPlanBaseProperty[state.CurPlanIndex]);
            state.AllPlanBaseProperty[state.CurPlanIndex] = current;
        }
        state.CurPlanIndex = index;
        // Stats are copied in key order 1 to 6 into the first six slots.
        values.CopyTo(progress.Stats, 0);
        return 0;
    }

    /// <summary>Re-sends the stat plans after an out-of-band change to the role's stats.</summary>
    internal Task SyncStatPlansAsync(GameSession session) => SendStatPlanAsync(session);

    internal static RoleProgress GenreCloneProgress(RoleProgress p) => CloneProgress(p);

    /// <summary>
    /// Admin stat setter: applies the profession's recommended stats for the highest configured level up to the
    /// role's level to the current plan, then re-pushes the stat plan and stats like every other in-session stat
    /// change.
    /// </summary>
    internal async Task<string> SetProfessionStatsAsync(GameSession session, long profession)
    {
        using var _ = await LockAsync(session);
        var p = CloneProgress(session.Progress);
        // Levels are tried from the role's level downward, so the highest configured level at or
        // below it wins; the config key is profession times 1000 plus level, for example 2005 for
        // profession 2 at level 5.
        var build = Enumerable.Range(1, p.Level).Reverse()
            .Select(level => JobProfessPointConfig.Get(_data, profession * 1000 + level))
            .FirstOrDefault(r => r is not null);
        if (build is not { } chosen)
            return $"Profession {profession} has no recommended stats up to level {p.Level}.";
        var stats = chosen.Stats;
        // Range and cost are checked before any change, so a rejected profession leaves the role
        // untouched.
        if (stats.Any(v => v is < 1 or > MaxStat))
            return $"Recommended stats {string.Join('/', stats)} are out of range.";
        if (stats.Sum(StatCost) > TotalPoints(p))
            return $"Recommended stats {string.Join('/', stats)} cost more than the role's {TotalPoints(p)} points.";
        stats.CopyTo(p.Stats, 0);
        var plans = session.StatPlans.Info.Clone();
        // The stats are changed on a cloned progress and plan set and only applied through the
        // commit.
        plans.AllPlanBaseProperty[plans.CurPlanIndex] = CurrentPlan(p, plans.AllPlanBaseProperty[plans.CurPlanIndex]);
        await CommitStatsAsync(session, "gm-profession-stats", p, plans);
        await SendStatPlanAsync(session);
        await SendStatsAsync(session, true);
        foreach (var observer in ProgressHandlers) await observer(session);
        foreach (var observer in StateChanged) observer(session);
        return $"Stats {string.Join('/', stats)} (profession {profession}, level {chosen.BaseLv}), {TotalPoints(p) - UsedPoints(p)} points left.";
    }

    /// <summary>Registers a special-use handler for one use-action code. <paramref name="keys"/> declares the reservations the action mutates.</summary>
    internal void RegisterItemAction(int action, Func<ItemActionUse, Task<int>> handler, bool takesParam = false,
        Func<GameSession, ReservationKey[]>? keys = null)
    {
        // The dispatcher is registered on the first action only, so it is added to the special-use
        // list once.
        if (_itemActions.Count == 0) SpecialItemUse.Add(UseItemActionAsync);
        // Registering the same action code twice throws, as the dictionary rejects duplicate keys.
        _itemActions.Add(action, new ItemAction(handler, takesParam, keys));
    }

    /// <summary>The single relevant action of a row, or null if no (or several conflicting) actions are on its list.</summary>
    private int? ItemActionOf(JsonElement row)
    {
        if (GameData.Int(row, "_iIsUse") == 0) return null;
        // Client-hosted actions are ignored; duplicates collapse, and more than one distinct
        // action means none is chosen.
        var actions = UseActions(row).Where(a => !ClientHosted(a)).Distinct().ToList();
        return actions.Count == 1 && _itemActions.ContainsKey(actions[0]) ? actions[0] : null;
    }

    private int? ClientOnlyActionOf(JsonElement row)
    {
        // Client-only actions are recognised only once at least one server action is registered.
        if (GameData.Int(row, "_iIsUse") == 0 || _itemActions.Count == 0) return null;
        var actions = UseActions(row).Distinct().ToList();
        return actions.Count == 1 && ClientOnlyActions.ContainsKey(actions[0]) ? actions[0] : null;
    }

    private bool HandlesItemAction(JsonElement row) =>
        ItemActionOf(row) != null || ClientOnlyActionOf(row) != null;

    private bool AcceptsItemActionParam(JsonElement row, ItemUseReq req) =>
        ItemActionOf(row) is { } action && _itemActions[action].TakesParam && req.ItemParam.Count == 1;

    private ReservationKey[] ItemUseKeys(GameSession session, long guid)
    {
        if (session.Role == null) return null!;
        var item = session.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0);
        if (item is null || _data.Row("ItemConfig", item.Entry) is not { } row || ItemActionOf(row) is not { } action)
            return null!;
        // Null is returned when the action declares no reservation keys.
        return _itemActions[action].Keys?.Invoke(session)!;
    }

    /// <summary>Whether the bag item named by this use request has an action that declares reservation keys.</summary>
    internal bool ItemUseWidens(GameSession session, ReadOnlyMemory<byte> body)
    {
        try
        {
            // A body that isn't a valid use request counts as not widening rather than failing.
            return ItemUseKeys(session, ItemUseReq.Parser.ParseFrom(body.Span).ItemGuid) != null;
        }
        catch (InvalidProtocolBufferException)
        {
            return false;
        }
    }
}
