/*
 * Nested helper classes for CharacterService that hold captured state and expose small predicates,
 * projections and callbacks for award publication, item placement, commits and item exchanges.
 * Awards stage new progress, items and related state in an AwardPublication. ProgressCommit and
 * ItemCommit take a receipts array, apply the item GUIDs it carries and then call Apply.
 * FailRecovery is the path that moves the role into recovery. ExchangeScope carries one exchange
 * from cost checks through OnCommitted, which copies staged data back into live objects and rolls
 * back if that fails, to PublishAsync, which sends notifications afterwards.
 */
using System.Reflection;
using System.Buffers.Binary;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    private sealed partial class Projections
    {
        /// <summary>
        /// Widens the count to long so that int pairs match the (int, long) input that
        /// AwardEconomy.Quantities takes.
        /// </summary>
        internal ValueTuple<int, long> WidenPair(ValueTuple<int, int> g) => (g.Item1, (long)g.Item2);
        internal ValueTuple<int, long> WidenEntry(KeyValuePair<int, int> x) => (x.Key, (long)x.Value);
        /// <summary>
        /// Exposes the notice's ItemInfo as key/value pairs so WidenGain can turn each pair into an
        /// (entry, long) tuple.
        /// </summary>
        internal IEnumerable<KeyValuePair<int, int>> DecomposeGains(ItemAutoDecomposeGainItems x) => x.ItemInfo;
        internal ValueTuple<int, long> WidenGain(KeyValuePair<int, int> x) => (x.Key, (long)x.Value);
        /// <summary>
        /// The with-expression returns a copy with the sign flipped and the asset unchanged; a
        /// quantity of 5 becomes -5.
        /// </summary>
        internal EconomyQuantity Negate(EconomyQuantity q) => q with { Quantity = -q.Quantity };
        internal EconomyAsset AssetOf(EconomyQuantity q) => q.Asset;
        /// <summary>
        /// Collapses one asset's group into a single quantity. A group holding +5 and -5 sums to 0,
        /// which IsNonZero then rejects.
        /// </summary>
        internal EconomyQuantity SumGroup(IGrouping<EconomyAsset, EconomyQuantity> g) => new EconomyQuantity(g.Key, g.Sum(q => q.Quantity));
        internal bool IsNonZero(EconomyQuantity q) => q.Quantity != 0;
    }
    /// <summary>
    /// Staged award state. The session fields are replaced only when Apply runs, so the live
    /// session is not touched before then.
    /// </summary>
    private sealed class AwardPublication
    {
        public GameSession session = null!;
        public RoleProgress staged = null!;
        public List<InvItem> items = null!;
        public DBTaskInfo? nextTasks;
        public TaskRuntimeState? nextRuntime;
        public DailyActivityService.DailyState? nextDailyState;
        public FirstCardSightPlan? cardSight;
        public Action? committed;
        public Action<LansaNix.Server.Accounts.Persistence.RoleItemPlanBuilder>? persist;
        public CharacterService owner = null!;
        public HashSet<long> oldItemGuids = null!;
        public Func<InvItem, bool> persistedFilter = null!;
        public Func<InvItem, bool> newItemFilter = null!;
        /// <summary>
        /// Progress and Items are always replaced, while a null task, runtime or daily field means
        /// the current session value is kept. DailyRows is parsed again from the new daily state's
        /// Rows bytes so the two stay in step. Card sight is applied before the committed callback
        /// runs.
        /// </summary>
        internal void Apply()
        {
            session.Progress = staged;
            session.Items = items;
            if (nextTasks is not null) { session.Tasks = nextTasks; }
            if (nextRuntime is not null) { session.TaskRuntime = nextRuntime; }
            if (nextDailyState is not null)
            {
                session.Daily = nextDailyState;
                session.DailyRows = DBDailyActivityInfo.Parser.ParseFrom(nextDailyState.Rows);
            }
            cardSight?.Apply();
            committed?.Invoke();
        }
        /// <summary>
        /// The owner, when present, is marked RecoveryRequired before pending intents are cancelled
        /// and the session is aborted. The error is logged together with the role id.
        /// </summary>
        internal void FailRecovery(Exception error)
        {
            if (session.Owner is { } lost) { lost.State = LansaNix.Server.Game.Ownership.RoleOwnerState.RecoveryRequired; }
            session.CancelPendingCharacterIntents();
            session.AbortForRecovery();
            owner._logger.LogError(error, "Committed E03 award publication is unresolved; role {Role} requires recovery", session.Role.Id);
        }
        /// <summary>
        /// Items with a Guid of 0 or less never count, even if they are in the staged list.
        /// </summary>
        internal bool IsPersistedItem(InvItem i) => i.Guid > 0 && items.Contains(i);
        /// <summary>
        /// An item is new when it has a positive Guid that was not in the set of GUIDs captured
        /// before the award.
        /// </summary>
        internal bool IsNewItem(InvItem i) => i.Guid > 0 && !oldItemGuids.Contains(i.Guid);
    }
    private sealed class StackableEntryFilter
    {
        public int entry;
        public AwardPublication publication = null!;
        /// <summary>
        /// Only loose items (Grid 0) of this entry count, and only if neither the emblem nor the
        /// totem service reserves them.
        /// </summary>
        internal bool Matches(InvItem i) => i.Grid == 0 && i.Entry == entry &&
                !EmblemService.IsReserved(publication.session, i) && !TotemService.IsReserved(publication.session, i);
    }
    private sealed class EntryFilter
    {
        public int entry;
        public AwardPublication publication = null!;
        public Func<InvItem, bool> matcher = null!;
        internal bool Matches(InvItem i) => i.Grid == 0 && i.Entry == entry &&
                !EmblemService.IsReserved(publication.session, i) && !TotemService.IsReserved(publication.session, i);
    }
    private sealed class GrantScope
    {
        public AwardGrant grant = null!;
        /// <summary>
        /// Compares the entry only; grid and reservation are not checked here.
        /// </summary>
        internal bool MatchesEntry(InvItem i) => i.Entry == grant.Entry;
    }
    private sealed class GrantPlacement
    {
        public int stackLimit;
        public int pack;
        public GrantScope grantScope = null!;
        public Func<InvItem, bool> stackFilter = null!;
        public Func<InvItem, bool> packFilter = null!;
        /// <summary>
        /// Passes the grant's entry, bind type and expiry, together with this placement's stack
        /// limit, to CanStackGrant.
        /// </summary>
        internal bool CanStack(InvItem i) => CanStackGrant(i, grantScope.grant.Entry, stackLimit, grantScope.grant.BindType, grantScope.grant.ExpireTimeStamp);
        /// <summary>
        /// Matches loose items (Grid 0) in the chosen pack.
        /// </summary>
        internal bool IsInPack(InvItem i) => i.Grid == 0 && i.Pack == pack;
    }
    private sealed class ProgressCommit
    {
        public int itemReceipt;
        public RoleItemPlanBuilder builder = null!;
        public AwardPublication publication = null!;
        /// <summary>
        /// receipts[itemReceipt] must be a long[] of GUIDs, or the cast throws. The GUIDs go onto
        /// the staged items before Apply, and SourceRevision is set from the committed "progress"
        /// vector before the staged progress becomes session.Progress.
        /// </summary>
        internal void OnCommitted(object[] receipts)
        {
            ItemSnapshotWritePlan.ApplyGuids(publication.items, (long[])receipts[itemReceipt]);
            publication.staged.SourceRevision = builder.CommittedVector(publication.session.Role.Id, "progress");
            publication.Apply();
        }
    }
    private sealed class ItemCommit
    {
        public int itemReceipt;
        public AwardPublication publication = null!;
        /// <summary>
        /// Same sequence as ProgressCommit, but without a progress revision.
        /// </summary>
        internal void OnCommitted(object[] receipts)
        {
            ItemSnapshotWritePlan.ApplyGuids(publication.items, (long[])receipts[itemReceipt]);
            publication.Apply();
        }
    }
    private sealed class AwardPersistence
    {
        public bool escrowAward;
        public AwardPublication publication = null!;
        /// <summary>
        /// HasEscrowEconomy is read only after the persist callback and card sight have both
        /// written to the builder.
        /// </summary>
        internal void Persist(RoleItemPlanBuilder builder)
        {
            publication.persist?.Invoke(builder);
            publication.cardSight?.Persist(builder);
            escrowAward = builder.HasEscrowEconomy;
        }
    }
    private sealed class AwardEconomy
    {
        public CharacterService owner = null!;
        public RoleProgress before = null!;
        internal EconomyAsset AssetFor(int entry)
        {
            // Throws if the entry has no ItemConfig row. The asset is built with an empty string
            // as its third argument.
            var cfg = owner._data.Row("ItemConfig", entry) ?? throw new InvalidOperationException($"Missing award item configuration: {entry}");
            // An item type of 1 counts as currency; every other type counts as an item.
            return new EconomyAsset(GameData.Int(cfg, "_iType") == CharacterService.ItemTypeCurrency ? EconomyAssetKind.Currency : EconomyAssetKind.Item, entry, "");
        }
        /// <summary>
        /// The entries for base and job experience (BaseExpItem and JobExpItem) and any non-positive
        /// amounts are dropped, and duplicate entries are summed. For example, (5,2), (5,3) and
        /// (101,40) give one quantity of 5 for entry 5.
        /// </summary>
        internal EconomyQuantity[] Quantities(IEnumerable<ValueTuple<int, long>> values)
            => values.Where(static x => x.Item1 != CharacterService.BaseExpItem && x.Item1 != CharacterService.JobExpItem && x.Item2 > 0).GroupBy(static x => x.Item1).Select(x => new EconomyQuantity(AssetFor(x.Key), x.Sum(static v => v.Item2))).ToArray();
        /// <summary>
        /// Uses the career from the progress captured before the award, not from the staged
        /// progress.
        /// </summary>
        internal long JobExpNeedAt(int level) => owner.JobExpNeed(before.Career, level);
    }
    private sealed class KillShareAccumulator
    {
        public Dictionary<int, double> raw = null!;
        /// <summary>
        /// The id is cast to int to form the key, and shares add up. Calling Add(7, 1.5) twice
        /// leaves raw[7] at 3.0.
        /// </summary>
        internal void Add(long id, double v) => raw[(int)id] = raw.GetValueOrDefault((int)id) + v;
    }

    private sealed class SessionEntryFilter
    {
        public int entry;
        public GameSession session = null!;
        /// <summary>
        /// Same eligibility rule as StackableEntryFilter, but it reads the session directly.
        /// </summary>
        internal bool Matches(InvItem i) => i.Grid == 0 && i.Entry == entry && !EmblemService.IsReserved(session, i) && !TotemService.IsReserved(session, i);
    }
    /// <summary>
    /// Mutable state for one exchange, shared by the cost predicates, the commit callback and the
    /// publish step.
    /// </summary>
    private sealed class ExchangeScope
    {
        public CharacterService owner = null!;
        public GameSession session = null!;
        public long reservedGuid;
        public List<(InvItem, int)> picked = null!;
        public (InvItem, Dictionary<int, long>) update;
        public List<InvItem> stagedItems = null!;
        public int itemReceipt;
        public List<InvItem> originalItems = null!;
        public List<InvItem> granted = null!;
        public RoleProgress p = null!;
        public RoleProgress stagedProgress = null!;
        public long baseExp;
        public long jobExp;
        public RewardSettlement? rewardSettlement;
        public FirstCardSightPlan? cardSight;
        public DBEquipInfo? prunedPlans;
        public LifeItemExchangeScope? lifeUse;
        public Action? committed;
        public Action? appliedBeforeNotify;
        public InvItem[] originalItemReferences = null!;
        public InvItem[] beforeItems = null!;
        public RoleProgress beforeProgress = null!;
        public long[] originalNewItems = null!;
        public LansaNix.Server.Game.Ownership.AttachmentLease? attachment;
        public List<(int Entry, int Number)> postCommitHooks = null!;
        public bool sync;
        public ItemAutoDecomposeTipsNtf decomposed = null!;
        public List<ShownGood> shown = null!;
        public GetRewardNotify reward = null!;
        public IReadOnlyDictionary<int, long>? currencyGoods;
        public (int, long, int, long) originalProgress;
        public bool popup;

        /// <summary>
        /// The reserved item cannot be spent. If it is a loose, unreserved item of this entry, it
        /// is subtracted from the count; a CountOf of 4 then gives 3.
        /// </summary>
        internal long AvailableCount(int entry) => owner.CountOf(session, entry) - (session.Items.Any(i => i.Guid == reservedGuid &&
            i.Grid == 0 && i.Entry == entry && !EmblemService.IsReserved(session, i) && !TotemService.IsReserved(session, i)) ? 1 : 0);
        /// <summary>
        /// A negative cost counts as short, just like a shortfall in the available count.
        /// </summary>
        internal bool IsShort((int, long) c) => c.Item2 < 0 || AvailableCount(c.Item1) < c.Item2;
        /// <summary>
        /// Subtracts what has already been picked of the same entry. With 5 available, 3 picked and
        /// a cost of 3, 2 &lt; 3 means short.
        /// </summary>
        internal bool IsShortAfterPicks((int, long) c) => AvailableCount(c.Item1) - picked.Where(p => p.Item1.Entry == c.Item1).Sum(p => (long)p.Item2) < c.Item2;
        /// <summary>
        /// Gives false when the entry has no ItemConfig row.
        /// </summary>
        internal bool IsCurrencyCost((int, long) c) => owner._data.Row("ItemConfig", c.Item1) is { } cfg && GameData.Int(cfg, "_iType") == CharacterService.ItemTypeCurrency;
        internal bool IsUpdatedPick((InvItem, int) selected) => selected.Item1.Guid == update.Item1.Guid;
        internal bool IsUpdatedCost((int, long) c) => c.Item1 == update.Item1.Entry && c.Item2 > 0;
        /// <summary>
        /// Maps a pick onto the staged copy with the same Guid. Single throws unless exactly one
        /// staged item has that Guid.
        /// </summary>
        internal ValueTuple<InvItem, int> ToStaged((InvItem, int) choice) => (stagedItems.Single(item => item.Guid == choice.Item1.Guid), choice.Item2);
        internal bool IsDropped(InvItem item) => !stagedItems.Contains(item);
        /// <summary>
        /// Staged items whose Guid matches an original are copied into the original instance, so
        /// existing references stay live. Unmatched items are kept as they are. Duplicate GUIDs
        /// among the originals make ToDictionary throw, which takes the rollback path.
        /// </summary>
        internal void OnCommitted(object[] receipts)
        {
            try
            {
                ItemSnapshotWritePlan.ApplyGuids(stagedItems, (long[])receipts[itemReceipt]);
                var originalByGuid = originalItems.ToDictionary(item => item.Guid);
                // Compares by reference so each staged instance maps to its own replacement,
                // whatever equality InvItem defines.
                var replacements = new Dictionary<InvItem, InvItem>(ReferenceEqualityComparer.Instance);
                originalItems.Clear();
                foreach (var item in stagedItems)
                {
                    if (originalByGuid.TryGetValue(item.Guid, out var original)) { CopyItem(original, item); replacements[item] = original; originalItems.Add(original); }
                    else { replacements[item] = item; originalItems.Add(item); }
                }
                // Repoints granted entries at the surviving instances. A granted item that is
                // missing from stagedItems throws a KeyNotFoundException here and triggers the
                // rollback.
                for (var i = 0; i < granted.Count; i++) { granted[i] = replacements[granted[i]]; }
                CopyProgress(p, stagedProgress);
                // Experience credit callbacks run only when some base or job experience was
                // gained.
                if (baseExp > 0 || jobExp > 0) { foreach (var credit in owner.ExpCredited) { credit(session, baseExp, jobExp); } }
                if (rewardSettlement is not null) { rewardSettlement.Committed = true; }
                foreach (var item in granted) { session.NewItems.Add(item.Guid); }
                cardSight?.Apply();
                if (prunedPlans is not null) { session.EquipmentPlans = prunedPlans; }
                if (lifeUse is not null) { lifeUse.Committed = true; lifeUse.Publish(); }
                committed?.Invoke();
                appliedBeforeNotify?.Invoke();
            }
            catch
            {
                originalItems.Clear();
                // originalItemReferences and beforeItems are parallel arrays: each live instance
                // gets back its snapshot from the same index.
                for (var i = 0; i < originalItemReferences.Length; i++) { CopyItem(originalItemReferences[i], beforeItems[i]); originalItems.Add(originalItemReferences[i]); }
                CopyProgress(p, beforeProgress);
                session.NewItems.Clear();
                // NewItems is reset to exactly the GUIDs it held before the exchange.
                foreach (var guid in originalNewItems) { session.NewItems.Add(guid); }
                throw;
            }
        }

        internal async Task PublishAsync()
        {
            // Skips publishing if the attachment was cancelled or the session now has a different
            // attachment. When both are null, publishing goes ahead.
            if ((attachment?.Cancelled ?? false) || !ReferenceEquals(session.Attachment, attachment)) { return; }
            // A failing ItemGained hook is logged and the remaining hooks and entries still run.
            foreach (var (entry, number) in postCommitHooks) { foreach (var hook in owner.ItemGained) { try { hook(session, entry, number); } catch (Exception ex) { owner._logger.LogError(ex, "ItemGained hook failed after committed exchange for item {Entry}", entry); } } }
            if (sync) { await owner.SyncItemsAsync(session); }
            if (decomposed.DecomposeItemInfo.Count > 0) { await session.SendGameAsync(EquipmentService.ItemAutoDecomposeNotice, decomposed); }
            // Builds the reward lines for each shown good from the granted items.
            foreach (var good in shown) { reward.Rewards.AddRange(owner.GainedInfos(granted, good)); }
            foreach (var (id, v) in currencyGoods ?? new Dictionary<int, long>()) { owner.AddVirtualReward(reward, id, v); }
            // A reward with lines but no type defaults to type 1.
            if (reward.Rewards.Count > 0 && reward.RewardType.Count == 0) { reward.RewardType.Add(1); } // 1: goods
            if (baseExp > 0 || jobExp > 0)
            {
                // A monster kill also gets a separate notification that carries only the two
                // experience amounts.
                if (rewardSettlement?.CommandKind == "monster-kill")
                {
                    var kill = new GetRewardNotify { TargetUid = session.Role.Id, RewardType = { 1 } };
                    owner.AddVirtualReward(kill, CharacterService.BaseExpItem, baseExp); owner.AddVirtualReward(kill, CharacterService.JobExpItem, jobExp);
                    await session.SendGameAsync(MsgId.GetRewardNotify, kill);
                }
                // Compares the updated progress with the level (Item1) and job level (Item3)
                // captured earlier. A change runs the level-change handling; otherwise only the
                // base info is synced.
                if (p.Level != originalProgress.Item1 || p.JobLevel != originalProgress.Item3) { await owner.AfterLevelChangeAsync(session); } else { await SyncAsync(session, MsgId.RoleBaseInfoSync, BuildBaseInfo(session)); }
                owner.AddVirtualReward(reward, CharacterService.BaseExpItem, baseExp); owner.AddVirtualReward(reward, CharacterService.JobExpItem, jobExp);
                if (reward.RewardType.Count == 0) { reward.RewardType.Add(1); } // 1: goods
            }
            // The combined reward is sent only when popup is set and there is something to show.
            if (popup && reward.Rewards.Count > 0) { await session.SendGameAsync(MsgId.GetRewardNotify, reward); }
            // For a life-item use, the state-changed callbacks are stored as a snapshot array
            // instead of being called now.
            if (lifeUse is not null) { lifeUse.PendingStateChanged = owner.StateChanged.ToArray(); } else { foreach (var stateChanged in owner.StateChanged) { stateChanged(session); } }
        }
    }
    private sealed class ReservedEntryFilter
    {
        public int entry;
        public ExchangeScope scope = null!;
        /// <summary>
        /// Matches only the reserved item, and only while it still fits the loose, unreserved rule.
        /// </summary>
        internal bool Matches(InvItem i) => i.Guid == scope.reservedGuid && i.Grid == 0 && i.Entry == entry &&
                !EmblemService.IsReserved(scope.session, i) && !TotemService.IsReserved(scope.session, i);
    }
    private sealed class CostEntryFilter
    {
        public (int, long) cost;
        /// <summary>
        /// Matches a pick whose entry is the cost's entry.
        /// </summary>
        internal bool Matches((InvItem, int) p) => p.Item1.Entry == cost.Item1;
    }
    private sealed partial class ItemUseScope
    {
        public ItemUseReq req = null!;
        public GameSession session = null!;
        public byte[] cooldownBytes = null!;
        public DBItemsInfo stored = null!;
        public long itemCd;
        public int entry;
        public long shareCd;
        public int group;
        public InvItem item = null!;
        /// <summary>
        /// The target is the requested Guid, and only when it sits loose (Grid 0).
        /// </summary>
        internal bool IsTarget(InvItem i) => i.Guid == req.ItemGuid && i.Grid == 0;
        /// <summary>
        /// Writes the cooldown bytes as the role's "bag_state" blob in the same plan.
        /// </summary>
        internal void PersistCooldowns(RoleItemPlanBuilder builder) => builder.RoleBlob(session.Role.Id, "bag_state", cooldownBytes);
    }
}
