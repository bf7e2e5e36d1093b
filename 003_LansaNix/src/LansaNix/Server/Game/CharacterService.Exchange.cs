/*
 * Carries out an owned exchange for a character. It validates the summed cost and the offered item
 * instances, then stages the payment and every kind of grant on cloned items and progress. It
 * records the change in one role transaction, commits it and publishes the result. During staging
 * the session's item list and progress are swapped for the clones, so shared helpers such as
 * PayExchange, AddItemCore and NextSort act on copies, and a finally block puts the originals back
 * whether staging succeeds or throws. The staged state reaches the commit callback inside an
 * ExchangeScope, and GainedInfos turns a shown good into the stacks to report.
 */
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    /// <summary>
    /// Take the cost, hand over the goods, tell the client.
    /// Returns null where a cost or an offered instance fails validation.
    /// </summary>
    private async Task<List<InvItem>> ExchangeOwnedCoreAsync(GameSession session, OwnerContext context,
        IReadOnlyList<(int Entry, long Price)> cost, IReadOnlyList<(int Entry, int Count)> goods,
        IReadOnlyDictionary<long, int> instances, bool popup, bool sync,
        Action<RoleItemPlanBuilder> persist, long reservedGuid,
        IReadOnlyList<AttributedGood> attributedGoods,
        (InvItem Item, Dictionary<int, long> Attrs)? itemUpdate,
        IReadOnlyList<(int Entry, int Count, int Bind)> boundGoods,
        IReadOnlyList<InvItem> exactGoods,
        IReadOnlyDictionary<int, long> currencyGoods,
        long baseExp, long jobExp, Action committed,
        bool asyncCommit, Action appliedBeforeNotify,
        RewardSettlement rewardSettlement,
        Action<List<InvItem>> stageItems,
        Action<List<InvItem>> stageAfterGoods,
        EconomyMutation economy)
    {
        context.AssertRole(session.Role.Id);
        context.BindPresentation(session);
        var attachment = session.Attachment;
        // An ambient life-item exchange is used only if it is active, belongs to this same session
        // and has not committed yet. Otherwise it is treated as absent, so nothing of it is
        // persisted.
        var lifeUse = LifeItemExchange.Value;
        if (lifeUse is null || !lifeUse.Active ||
            !ReferenceEquals(lifeUse.Session, session) || lifeUse.Committed)
            lifeUse = null;
        if (baseExp < 0 || jobExp < 0) throw new ArgumentOutOfRangeException(nameof(baseExp));
        // Experience is applied once to a clone here. The staged progress later copies only the
        // four level and experience fields from it.
        var nextProgress = CloneProgress(session.Progress);
        if (baseExp > 0 || jobExp > 0) ApplyExp(nextProgress, baseExp, jobExp);
        // Costs for the same entry are summed, so [(5,100),(5,50),(7,1)] becomes [(5,150),(7,1)]
        // and each entry is checked and paid once.
        var need = cost.GroupBy(c => c.Entry).Select(g => (g.Key, g.Sum(c => c.Price))).ToList();
        // This first pass checks the cost entries with no item row against currency. The type-aware
        // pass below then checks currency entries against currency and item entries against GoodsCount.
        if (need.Any(n => _data.Row("ItemConfig", n.Key) is null && session.Progress.Currency.GetValueOrDefault(n.Key) < n.Item2)) return null;
        List<(InvItem, int)> picked = [];
        // A null map means no offered instances. Each instance must be a bag item (Grid 0) of this
        // session, not reserved by an emblem or a totem, with a count of at least 1. On the
        // reserved serial item one unit must stay behind, so a reserved stack of 3 allows at most
        // 2.
        foreach (var (guid, n) in instances ?? new Dictionary<long, int>())
        {
            var it = session.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0);
            if (it is null || EmblemService.IsReserved(session, it) || TotemService.IsReserved(session, it) ||
                n < 1 || n > it.Stack - (guid == reservedGuid ? 1 : 0)) return null;
            picked.Add((it, n));
        }
        // Currency costs remain presence checks only, while item costs above are
        // exact rows/stacks owned by this session and excluding the serial item
        // reserved by the current equipment operation.
        if (need.Any(n =>
        {
            // 1 == NoticeCategory.Money in COOK, and the only cost that is here
            // rather than in the inventory.
            var row = _data.Row("ItemConfig", n.Key);
            return row is { } r && GameData.Int(r, "_iType") switch
            {
                ItemTypeCurrency => session.Progress.Currency.GetValueOrDefault(n.Key) < n.Item2,
                _ => session.GoodsCount(n.Key) < n.Item2,
            };
        })) return null;
        // An item update may only sit alongside item costs; any goods, currency or experience
        // makes the call invalid, and so does a synchronous commit that carries a persist
        // callback.
        if ((itemUpdate is not null) &&
            (!asyncCommit && persist is not null || goods.Count > 0 ||
             (attributedGoods is not null && attributedGoods.Count > 0) ||
             (boundGoods is not null && boundGoods.Count > 0) ||
             (exactGoods is not null && exactGoods.Count > 0) ||
             (currencyGoods is not null && currencyGoods.Count > 0) ||
             baseExp != 0 || jobExp != 0))
            throw new InvalidOperationException("An item update requires an item-only exchange.");
        // The item being updated must still be in the session by reference and must not also be
        // offered as payment; otherwise the exchange is refused.
        if (itemUpdate is { } update &&
            (!session.Items.Contains(update.Item) ||
             picked.Any(p => ReferenceEquals(p.Item1, update.Item))))
            return null;
        // A synchronous item update skips staging and the role transaction. It applies directly to
        // the live session and reports no granted items.
        if (itemUpdate is not null && !asyncCommit)
        {
            ApplyItemExchange(session, need, picked, itemUpdate.Value);
            if (sync) await SyncItemsAsync(session);
            return [];
        }

        var p = session.Progress;
        // Goods are staged into one transaction. Any post-delta validation or
        // mutation exception leaves memory unchanged.
        var reward = new Romsg.GetRewardNotify { TargetUid = session.Role.Id };
        List<InvItem> granted = [];
        List<ShownGood> shown = [];
        var postCommitHooks = new List<(int Entry, int Count)>();
        var decomposed = new ItemAutoDecomposeTipsNtf();
        // originalItems keeps the live list object for the finally block to restore. beforeItems
        // is the untouched baseline that ItemDelta diffs against stagedItems.
        var originalItems = session.Items;
        var originalItemReferences = originalItems.ToArray();
        var originalNewItems = session.NewItems.ToArray();
        var beforeProgress = CloneProgress(p);
        var beforeItems = originalItems.Select(item => item.Clone()).ToArray();
        var stagedItems = originalItems.Select(item => item.Clone()).ToList();
        var stagedProgress = CloneProgress(p);
        // Picks are remapped by guid onto the cloned items so payment consumes the clones; Single
        // throws unless the guid appears exactly once.
        var staged = picked.Select(pick => (stagedItems.Single(item => item.Guid == pick.Item1.Guid), pick.Item2)).ToList();
        var originalProgress = (p.Level, p.Exp, p.JobLevel, p.JobExp);
        IMessage prunedPlans = null;
        RoleItemPlanBuilder builder;
        // What the commit applies and the presentation then tells, once staging is done.
        ExchangeScope scope;
        // With the clones swapped in, every helper that reads session.Items or session.Progress
        // stages against copies instead of live state.
        session.Items = stagedItems;
        session.Progress = stagedProgress;
        try
        {
            // EXCHANGE/EXCHANGESCROLL bodies are staged atomically.
            PayExchange(session, need, staged, reservedGuid, persist: false);
            stageItems?.Invoke(stagedItems);
            if (itemUpdate is { } stagedUpdate)
            {
                var stagedTarget = stagedItems.Single(item => item.Guid == stagedUpdate.Item.Guid);
                // The attributes are copied into a new dictionary, so the staged item does not
                // share the caller's map.
                stagedTarget.Attrs = new Dictionary<int, long>(stagedUpdate.Attrs);
            }
            // Plain goods are given bind 0 and merged with the bound goods. Entries with a zero or
            // negative count are skipped.
            foreach (var g in goods
                .Select(g => (g.Entry, g.Count, Bind: 0))
                .Concat(boundGoods ?? []).Where(g => g.Count > 0))
            {
                // The out flag separates currency grants, which get no post-commit hook, from item
                // grants.
                var added = AddItemCore(session, g.Entry, g.Count, out var currency, persist: false, bind: g.Bind);
                granted.AddRange(added);
                // A grant that is not currency is recorded for the post-commit hooks, and those
                // hook entries also feed the first-card-sight check.
                if (!currency) postCommitHooks.Add((g.Entry, g.Count));
                shown.Add(new ShownGood(g.Entry, g.Count, g.Bind,
                    IsEquipment(g.Entry) ? added : []));
                reward.RewardType.Add(1); // Goods
            }
            foreach (var good in attributedGoods ?? [])
            {
                foreach (var item in AddAttributedCore(session, good, false)) granted.Add(item);
                if (good.Count > 0)
                {
                    var row = _data.Row("ItemConfig", good.Entry);
                    if (row.HasValue && GameData.Int(row.Value, "_iType") != ItemTypeCurrency)
                        postCommitHooks.Add((good.Entry, good.Count));
                }
            }
            foreach (var exact in exactGoods ?? [])
            {
                // .Value throws when the entry has no ItemConfig row, which aborts staging. The
                // copy is reset to guid 0 and grid 0, and it takes the emblem pack or the
                // configured pack plus the next sort slot in that pack.
                var row = _data.Row("ItemConfig", exact.Entry).Value;
                var packType = EmblemService.IsEmblem(_data, exact.Entry)
                    ? ItemPack.Emblem
                    : ConfigPack(row);
                var copy = exact.Clone();
                copy.Guid = 0; copy.Grid = 0; copy.Pack = packType;
                copy.Sort = NextSort(session, packType); session.Items.Add(copy);
                granted.Add(copy);
                postCommitHooks.Add((copy.Entry, copy.Stack));
                shown.Add(new ShownGood(copy.Entry, copy.Stack, copy.BindType, [copy]));
            }
            foreach (var (entry, count) in currencyGoods ?? new Dictionary<int, long>())
                stagedProgress.Currency[entry] = checked(stagedProgress.Currency.GetValueOrDefault(entry) + count);
            if (baseExp > 0 || jobExp > 0)
                (stagedProgress.Level, stagedProgress.Exp, stagedProgress.JobLevel, stagedProgress.JobExp) =
                    (nextProgress.Level, nextProgress.Exp, nextProgress.JobLevel, nextProgress.JobExp);
            if (rewardSettlement?.AutoDecompose == true)
            {
                decomposed = StageAutoDecomposeAward(session, stagedItems, stagedProgress,
                    granted, beforeItems.ToDictionary(i => i.Guid, i => i.Stack), postCommitHooks);
                // Granted items whose guid no longer appears among the staged items are dropped,
                // so the returned list holds only items that survived decomposition.
                granted.RemoveAll(g => granted.Count != 0 && stagedItems.All(i => i.Guid != g.Guid));
            }
            rewardSettlement?.BeforeAdditionalGoods?.Invoke();
            foreach (var (entry, count) in rewardSettlement?.AdditionalGoods ?? [])
            {
                foreach (var added in AddItemCore(session, entry, count, out _, persist: false))
                    granted.Add(added);
                if (!IsCurrency(entry)) postCommitHooks.Add((entry, count));
            }
            stageAfterGoods?.Invoke(stagedItems);
            builder = _roles.NewTransaction();
            // The receipt comes from diffing the untouched baseline against the fully staged list,
            // so every grant and payment above lands in one delta.
            var itemReceipt = builder.ItemDelta(session.Role.Id, beforeItems, stagedItems);
            builder.Progress(session.Role.Id, stagedProgress);
            persist?.Invoke(builder);
            lifeUse?.Persist(builder);
            var cardSight = StageFirstCardSight?.Invoke(
                session,
                [.. postCommitHooks.Select(g => g.Entry)],
                rewardSettlement?.LibraryMonster ?? 0);
            cardSight?.Persist(builder);
            // Equipment plans are pruned and stored only when the transaction already carries a
            // character-family economy entry.
            if (builder.HasCharacterFamilyEconomy &&
                (prunedPlans = PrunedEquipmentPlans(session, stagedItems)) is not null)
                builder.RoleBlob(session.Role.Id, "equip_plans", prunedPlans.ToByteArray());
            rewardSettlement?.EnlistAfterCards?.Invoke(builder);
            // A reward settlement and an explicit economy are mutually exclusive, because each
            // supplies the transaction's economy envelope.
            if (rewardSettlement is not null && economy is not null)
                throw new InvalidOperationException("Reward settlement already supplies its economy envelope.");
            if (economy is not null) builder.WithEconomy(economy);
            if (rewardSettlement is not null)
                builder.WithEconomy(RewardMutation(session, rewardSettlement,
                    beforeProgress, stagedProgress, need,
                    [.. goods, .. (boundGoods ?? []).Select(g => (g.Entry, g.Count)), .. rewardSettlement.AdditionalGoods],
                    baseExp, jobExp, decomposed));
            scope = new ExchangeScope
            {
                owner = this, session = session, reservedGuid = reservedGuid, picked = picked, update = itemUpdate ?? default,
                stagedItems = stagedItems, itemReceipt = itemReceipt, originalItems = originalItems, granted = granted, p = p,
                stagedProgress = stagedProgress, baseExp = baseExp, jobExp = jobExp, rewardSettlement = rewardSettlement,
                cardSight = cardSight, prunedPlans = prunedPlans as DBEquipInfo, lifeUse = lifeUse, committed = committed,
                appliedBeforeNotify = appliedBeforeNotify, originalItemReferences = originalItemReferences,
                beforeItems = beforeItems, beforeProgress = beforeProgress, originalNewItems = originalNewItems,
                attachment = attachment, postCommitHooks = postCommitHooks, sync = sync, decomposed = decomposed,
                shown = shown, reward = reward, currencyGoods = currencyGoods, originalProgress = originalProgress,
                popup = popup,
            };
        }
        finally
        {
            // This runs on success too. The staged results are not left on the session; they
            // travel in the scope to the commit callback.
            session.Items = originalItems;
            session.Progress = p;
        }
        try
        {
            // An asynchronous commit may carry a life exchange only when the transaction belongs
            // to an asynchronous owner family.
            if (asyncCommit && lifeUse is not null && !builder.HasAsyncFamilyEconomy)
                throw new InvalidOperationException("Life exchange is not an asynchronous owner family.");
            // Only a transaction with an economy entry, no asynchronous family, no asynchronous
            // commit, no reward settlement and no supplied economy commits synchronously, with
            // OnCommitted run inline. Every other case goes through CommitAsync with OnCommitted
            // as its callback.
            if (builder.HasEconomy && !builder.HasAsyncFamilyEconomy && !asyncCommit &&
                rewardSettlement is null && economy is null)
            {
                var lease = _roles.Commit(builder, "character/exchange");
                try { scope.OnCommitted(lease); }
                catch (Exception ex)
                {
                    // The commit has already succeeded when publication fails. The role is
                    // therefore marked for recovery and its pending intents are cancelled before
                    // rethrowing.
                    if (session.Owner is { } owner) owner.State = RoleOwnerState.RecoveryRequired;
                    session.CancelPendingCharacterIntents(); session.AbortForRecovery();
                    _logger.LogError(ex, "Committed NPC purchase publication failed; role {Role} requires recovery", session.Role.Id);
                    throw;
                }
            }
            else await _roles.CommitAsync(builder, "character/exchange", scope.OnCommitted);
        }
        catch (EconomyOutcomeUnknownException ex)
        {
            // When the durable outcome is unknown, the same recovery steps run, because memory
            // cannot be assumed to match storage.
            if (session.Owner is { } owner) owner.State = RoleOwnerState.RecoveryRequired;
            session.CancelPendingCharacterIntents(); session.AbortForRecovery();
            _logger.LogError(ex, "NPC purchase {Operation} has an unresolved durable outcome; role {Role} requires recovery",
                ex.OperationId, session.Role.Id);
            throw;
        }
        // With deferred presentation, the publish step is stored on the settlement for the caller
        // to run later instead of running now.
        if (rewardSettlement?.DeferPresentation == true)
            rewardSettlement.Presentation = () => scope.PublishAsync();
        else await scope.PublishAsync();
        // The list holds the items granted to the staged clones, after any auto-decompose
        // filtering.
        return granted;
    }

    /// <summary>
    /// Reports a shown good as the granted pieces it produced, plus a remainder. For a good of 10
    /// with granted pieces of 6 and 3, it yields 6, 3 and a synthesized 1. If none of its pieces
    /// are still granted, it yields one stack of 10.
    /// </summary>
    private IEnumerable<ItemBaseInfo> GainedInfos(List<InvItem> granted, ShownGood good)
    {
        var left = good.Count;
        // A hand over is reported once per GETITEM, and a stack that had to
        // split into two pickup cells counts as the two acts it was, so the
        // stacks shown are what GETITEM actually produced rather than one
        // summed stack for an amount that never fit in one.
        foreach (var piece in good.Pieces.Where(piece => granted.Any(item => ReferenceEquals(item, piece))))
        {
            // Pieces are matched by reference against granted, so a piece that decomposition
            // removed from granted falls into the remainder.
            left -= piece.Stack;
            yield return ItemInfo(piece);
        }
        if (left > 0) yield return ItemInfo(new InvItem { Entry = good.Entry, Stack = left, BindType = good.Bind });
    }

    /// <summary>
    /// Here it runs with persist false on staged clones. Offered instances are taken before
    /// itemised costs, so a cost on the same entry draws from whatever the picks left.
    /// </summary>
    private void PayExchange(GameSession session, List<(int Entry, long Price)> need, List<(InvItem It, int N)> picked,
        long reservedGuid = 0, bool persist = true)
    {
        List<InvItem> changed = [], deleted = [];
        foreach (var (it, n) in picked)
            TakeFromStack(session, it, n, changed, deleted, persist);
        foreach (var (entry, price) in need)
        {
            // Zero-priced entries neither touch currency nor look up bag stacks.
            if (price == 0) continue;
            var row = _data.Row("ItemConfig", entry);
            // 1 == NoticeCategory.Money in COOK: charged off the character, not
            // out of the bag.
            if (row is { } r && GameData.Int(r, "_iType") == ItemTypeCurrency)
                session.Progress.Currency[entry] -= price;
            else
            {
                var left = price;
                // The reserved serial item sorts last (false before true), and the remaining
                // stacks go smallest first. For a cost of 5 with stacks of 2 and 4 and a reserved
                // 3, the code takes 2 and then 3 of the 4, and the reserved item stays untouched.
                foreach (var it in session.Items.Where(i => i.Grid == 0 && i.Entry == entry &&
                             !EmblemService.IsReserved(session, i) && !TotemService.IsReserved(session, i))
                             .OrderBy(i => i.Guid == reservedGuid).ThenBy(i => i.Stack).ToList())
                {
                    if (left <= 0) break;
                    // The cast cannot overflow because the value is capped by an int stack. On the
                    // reserved item one unit is kept, so a reserved stack of 1 yields 0 and is
                    // skipped.
                    var n = (int)Math.Min(left, it.Stack - (it.Guid == reservedGuid ? 1 : 0));
                    if (n == 0) continue;
                    left -= n;
                    TakeFromStack(session, it, n, changed, deleted, persist);
                }
                // Validation ran before staging. A shortfall here means stacks changed in between,
                // and throwing aborts the whole staged exchange.
                if (left != 0) throw new InvalidOperationException("Exchange cost changed after validation.");
            }
        }
    }
}
