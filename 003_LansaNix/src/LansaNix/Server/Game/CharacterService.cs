/*
 * Part of the character service: numeric message ids, error codes and table caches, plus the paths
 * that put items and experience on a role. Newly received recyclable items are first planned for
 * auto-dismantling by PlanAutoDecompose. That plan is then applied either to the live bag
 * (AutoDecomposeLoot) or to lists staged for a transaction (StageAutoDecomposeAward). Bound grants
 * and daily-stage grants take the session lock, build an AwardPlan and settle through
 * ApplyAwardAsync, which hands off to AwardOwnedRolePlanAsync. GM grants settle through
 * ExchangeLockedAsync instead. ApplyExp turns experience into levels, and AddVirtualReward splits
 * large amounts into reward entries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    /// <summary>Add-to-bag rejection: the "item in use, try again in a moment" notice.</summary>
    const int ErrItemInCd = 161;

    /// <summary>Portal pass answers: 101 when the target lands on the same map, 102 when it crosses to another map.</summary>
    const int JumpSameMap = 101, JumpOtherMap = 102;

    const int PackItem = 1, PackCard = 3;

    /// <summary>ItemConfig _iType of cards.</summary>
    const int ItemTypeCard = 4;

    /// <summary>
    /// Collaborators used by this part: role and item stores, config tables, the world, seasons and
    /// logging.
    /// </summary>
    LansaNix.Server.Accounts.RoleStore _roles;
    LansaNix.Server.Accounts.ItemStore _itemStore;
    LansaNix.Server.Data.GameData _data;
    LansaNix.Server.Maps.World _world;
    SeasonService _seasons;
    Microsoft.Extensions.Logging.ILogger<CharacterService> _logger;

    /// <summary>
    /// Numeric message ids, public so other code can match incoming or outgoing messages against
    /// them.
    /// </summary>
    public const uint RoleBaseInfoSync = 5066;
    public const uint BaseAttrSync = 5067;
    public const uint ItemsSync = 5009;
    public const uint EquipSync = 5007;
    public const uint OnePropertyChange = 31008;
    public const uint AoiAttrChange = 31048;
    public const uint EntityBaseChange = 31049;
    public const uint GetRewardNotify = 31322;
    public const uint ItemUse = 31323;
    public const uint PackItems = 31301;
    public const uint EquipItemOpr = 31400;
    public const uint AllocateAttrPoints = 31500;
    public const uint ResetAttrPoints = 31501;
    public const int StartingStatPoints = 48;
    public const int MaxStat = 99;

    private const int StatPlan = 0;

    private const int ItemTypeCurrency = 1;
    private const int ItemTypeEquip = 5;

    /// <summary>Zeny (gold) coin id.</summary>
    internal const int ZenyId = 1;

    /// <summary>The two reward-table experience entries: base experience and job experience.</summary>
    const int BaseExpItem = 100, JobExpItem = 101;

    /// <summary>
    /// True only for the two reward-table experience entries, 100 and 101.
    /// </summary>
    static bool IsExp(int entry) => entry is BaseExpItem or JobExpItem;

    internal const int AttrAppraise = 3;

    const int AttrSetUpSource = 10001;
    const int EquipInfoSlots = 7;

    const int MaxHp = 101, MaxSp = 102, Atk = 103, Matk = 104, Speed = 113, BaseAspd = 115, Hp = 2000, Sp = 2001, Lv = 2002;
    internal const string StarterKitEconomyKind = "cd13a/character-starter-kit";
    const long StatsMemoMaxTickAge = 4;
    const int AttrModTypeBase = 0;

    /// <summary>
    /// Keyed case-insensitively by a string, each value maps (entryId, level) to a JSON row; the
    /// concurrent dictionary allows entries to be added from several threads at once.
    /// </summary>
    readonly ConcurrentDictionary<string, Dictionary<(long entryId, long level), JsonElement>> _levelRows =
        new(StringComparer.OrdinalIgnoreCase);

    Dictionary<(long entryId, long cardId, long awakenLevel), JsonElement> _cardUpgradeRows;
    /// <summary>
    /// Plain dictionary with case-insensitive string keys; each value is an array of rows with
    /// their rarity and quality.
    /// </summary>
    readonly Dictionary<string, (JsonElement Row, long Rarity, long Quality)[]> _resonanceRows = new(StringComparer.OrdinalIgnoreCase);

    const int AttrKeyStart = 30, AttrValueStart = 60, AttrSlots = 20;
    const int AttrCardLevel = 501;
    const int AttrCardStar = 502;
    const int AttrCardType = 530;

    Dictionary<(long entryId, long cardId), JsonElement> _cardRows;

    public const uint EquipSwitchPlan = 31413;
    public const uint EquipChangePlanName = 31414;

    public const int EquipmentPlanCount = 3;

    const int EquipmentPlanNameLimit = 8;

    readonly Dictionary<int, ItemAction> _itemActions = new();
    /// <summary>
    /// Holds at most one follow-up task per session; ConditionalWeakTable does not keep the session
    /// alive, so an entry goes away with its session.
    /// </summary>
    readonly ConditionalWeakTable<GameSession, Func<Task>> _itemActionAfterReply = new();

    internal const int ErrUseTimes = 157;
    internal const int ErrLevelNeed = 172;
    internal const int ErrJobNeed = 173;
    internal const int ErrSexNeed = 174;
    const int SubTypeChooseGift = 303;
    const int SubTypeSelfChoosePet = 912;
    const long AcquireTimeBound = 1;
    const int UseTimesStampKey = 0;

    int _maxLevel;
    int[] _serverLevels;
    (long[] Levels, long[] Exp)? _pursue;
    (long[] Levels, long[] Exp)? _paragonPursue;

    const int ErrJobNotExist = 2051;
    const int ErrJobCannotAdvance = 2054;
    const int ErrJobBaseLevel = 2058;
    const int ErrJobJobLevel = 2059;

    public const uint PlayerTransformJob = 31176;
    public const uint CareerSpecialSizeChange = 31308;
    public const uint QuickUseSave = 31314;
    public const uint MedicinesAutoUseSet = 31320;
    public const uint ArrowSwitch = 31324;
    public const uint ItemsCdNotify = 31325;
    public const uint CareerSpecialTransfer = 31335;
    public const uint ShortcutBarSave = 31336;
    public const uint ShortcutBarUse = 31337;
    public const uint ChangeStatPlan = 31504;
    public const uint RenameStatPlan = 31505;

    const int StatPlanCount = 5;
    const int StatPlanNameLimit = 8;
    const int ShortcutSlotLimit = 6;
    const int MedicineSlots = 3;
    const int DefaultMedicineCondition = 60;

    /// <summary>
    /// Hook returning an item's dismantle returns; while it is null, PlanAutoDecompose finds no
    /// returns and converts nothing.
    /// </summary>
    internal Func<GameSession, InvItem, IReadOnlyList<(int Entry, long Amount)>> AutoDecomposeReturns { get; set; }

    /// <summary>
    /// Computes the conversion without touching the inventory: for each received item it takes only
    /// the newly arrived part of the stack, scales the returns by that count and records the result
    /// in the notice and in the gains totals. Example: stack 5 with 2 before gives count 3; returns
    /// [(7,2),(7,1),(9,4)] give refund {7:9, 9:12}.
    /// </summary>
    AutoDecomposePlan PlanAutoDecompose(GameSession session, IEnumerable<InvItem> received,
        IReadOnlyDictionary<long, int> before)
    {
        // The notice tallies per source entry how many were taken and what each gave; gains totals
        // every return entry across all sources.
        var notice = new ItemAutoDecomposeTipsNtf();
        var gains = new Dictionary<int, int>();
        var sources = new List<(InvItem Item, int Count)>();

        // One stack shared by two drop rows (a redundant boss table) arrives in both; convert it once.
        foreach (var item in received.Distinct())
        {
            // A guid missing from before counts as 0, so a brand-new stack counts in full; locked
            // items and items with a non-zero Grid are never converted.
            var count = item.Stack - before.GetValueOrDefault(item.Guid);
            if (count <= 0 || item.IsLocked || item.Grid != 0) continue;

            // Recyclable only: a piece with no returns stays as it is.
            var returns = AutoDecomposeReturns?.Invoke(session, item);
            // Null or empty returns both skip the item.
            if (returns is not { Count: > 0 }) continue;

            // The conversion replaces the drop: if any return or the tally would overflow, the piece stays, whole and unchanged.
            var refund = returns.GroupBy(r => r.Entry)
                .ToDictionary(g => g.Key, g => g.Sum(x => x.Amount) * count);
            // Both checks compare in long against int.MaxValue, so the int casts when tallying
            // below cannot wrap.
            if ((long)notice.DecomposeItemInfo.GetValueOrDefault(item.Entry) + count > int.MaxValue
                || refund.Any(pair => pair.Value <= 0 || pair.Value + gains.GetValueOrDefault(pair.Key) > int.MaxValue)) continue;

            sources.Add((item, count));
            notice.DecomposeItemInfo[item.Entry] = notice.DecomposeItemInfo.GetValueOrDefault(item.Entry) + count;
            // Several stacks of the same entry share one gain record in the notice.
            if (!notice.DecomposeGainItemInfo.TryGetValue(item.Entry, out var gained))
                notice.DecomposeGainItemInfo[item.Entry] = gained = new ItemAutoDecomposeGainItems();
            foreach (var (entry, amount) in refund)
            {
                // gains sums each return entry across all converted items; it drives the grants
                // that follow.
                gains[entry] = gains.GetValueOrDefault(entry) + (int)amount;
                gained.ItemInfo[entry] = gained.ItemInfo.GetValueOrDefault(entry) + (int)amount;
            }
        }

        // The plan carries the notice, the (item, count) sources to remove and the per-entry gains
        // to add.
        return new(notice, sources, gains);
    }

    /// <summary>Auto-dismantle: recyclable gear that just arrived is converted on the spot – removed
    /// from the bag, its returns added as managed grant rows – and the returned notice names what has been taken.</summary>
    ItemAutoDecomposeTipsNtf AutoDecomposeLoot(GameSession session, IEnumerable<InvItem> received,
        IReadOnlyDictionary<long, int> before)
    {
        // Planning happens before any change, so the remove-then-add steps below work from one
        // consistent snapshot of counts.
        var plan = PlanAutoDecompose(session, received, before);

        foreach (var (item, count) in plan.Sources)
            TakeFromStack(session, item, count, [], []);
        foreach (var (entry, count) in plan.Gains)
            foreach (var item in AddItemCore(session, entry, count, out _))
                session.NewItems.Add(item.Guid);
        return plan.Notice;
    }

    /// <summary>The staged twin of AutoDecomposeLoot: converts the received items inside the given item list and progress,
    /// merging returns into existing stacks up to their limit and adding fresh stacks for the rest.</summary>
    ItemAutoDecomposeTipsNtf StageAutoDecomposeAward(GameSession session, List<InvItem> items, RoleProgress progress,
        IEnumerable<InvItem> received, IReadOnlyDictionary<long, int> before, List<(int Entry, int Count)> gained)
    {
        var plan = PlanAutoDecompose(session, received, before);

        foreach (var (item, count) in plan.Sources)
        {
            // Only the converted part is subtracted; a stack that reaches zero is removed from the
            // staged list.
            item.Stack -= count;
            if (item.Stack == 0) items.Remove(item);
        }

        foreach (var (entry, count) in plan.Gains)
        {
            // A return missing from ItemConfig throws, so the whole staging fails instead of
            // granting only part of it.
            var config = _data.Row("ItemConfig", entry)
                ?? throw new InvalidOperationException($"Missing dismantle return {entry}");
            if (GameData.Int(config, "_iType") == ItemTypeCurrency)
            {
                // Currency returns go straight into the staged balance; the checked addition
                // throws OverflowException rather than wrapping.
                progress.Currency[entry] = checked(progress.Currency.GetValueOrDefault(entry) + count);
                continue;
            }

            // Equipment never stacks (limit 1); other items use their stack limit, raised to at
            // least 1. Example: limit 99, existing stacks 95 and 99, count 10: the 95 stack takes
            // 4, the full stack is skipped, and 6 go into one fresh stack.
            var limit = GameData.Int(config, "_iType") == ItemTypeEquip ? 1 : (int)Math.Max(1, GameData.Int(config, "_iStackLimit"));
            // Emblems go to the emblem pack; everything else uses the pack of its config.
            var pack = EmblemService.IsEmblem(_data, entry) ? ItemPack.Emblem : ConfigPack(config);
            var remaining = count;
            foreach (var item in items.Where(x => x.Entry == entry && x.Pack == pack && x.Stack < limit))
            {
                var fill = Math.Min(remaining, limit - item.Stack);
                item.Stack += fill;
                remaining -= fill;
                if (remaining == 0) break;
            }

            while (remaining > 0)
            {
                var stack = Math.Min(remaining, limit);
                var fresh = new InvItem
                {
                    Entry = entry, Stack = stack, Pack = pack,
                    Sort = items.Where(x => x.Pack == pack).Select(x => x.Sort).DefaultIfEmpty(0).Max() + 1,
                    Attrs = EmblemAttrFactory?.Invoke(entry) ?? RollAttrs(entry)
                };
                items.Add(fresh);
                remaining -= stack;
            }
            // Only non-currency returns reach this line, since currency ones leave the loop
            // iteration early.
            gained.Add((entry, count));
        }
        return plan.Notice;
    }

    /// <summary>GM grant entry point. Folds into the session's loaded role and saves under the session lock.</summary>
    public async Task<string> AddItemAsync(GameSession session, int entry, int count)
    {
        // Experience entries go through the same AddExp path as every other experience grant.
        var config = _data.Row("ItemConfig", entry) ?? throw new ArgumentException("unknown item");
        // Experience entries hand off before the lock is taken, and AddExpAsync's text is
        // returned.
        if (entry == BaseExpItem) return await AddExpAsync(session, count, 0);
        if (entry == JobExpItem) return await AddExpAsync(session, 0, count);

        using var seat = await LockAsync(session);
        // Zero or negative counts become 1; currency may go up to int.MaxValue, anything else is
        // capped at 999.
        count = Math.Clamp(count, 1, GameData.Int(config, "_iType") == ItemTypeCurrency ? int.MaxValue : 999);
        // No costs and one grant, with a popup and a sync, persisted together with an economy
        // record of the GM grant.
        await ExchangeLockedAsync(session, [], [(entry, count)], null, popup: true, sync: true, persist: tx =>
            tx.WithEconomy(FamilyEconomy(session, "cd13a/character-gm-grant", [], [(entry, count)],
                new { entry, count })));

        // The message reports the clamped count, not the requested one.
        return $"+{count} {_data.ItemName(entry)} ({entry})";
    }

    /// <summary>Encounter/task rewards: grants without an item limit, through GrantBoundAsync.</summary>
    public Task GrantAsync(GameSession session, IReadOnlyList<(int Entry, int Count)> items,
        Func<bool> stillOwner = null)
        => GrantBoundAsync(session, [.. items.Select(i => (i.Entry, i.Count, 0))], stillOwner);

    /// <summary>Owned grants accept an item limit count; zero keeps the classic stack behaviour for ordinary rewards.</summary>
    public async Task GrantBoundAsync(GameSession session,
        IReadOnlyList<(int Entry, int Count, int ItemLimitCount)> items,
        Func<bool> stillOwner = null)
    {
        // Ownership is checked before and after waiting for the lock, since it can change while
        // the call waits; a null hold also ends the call quietly.
        if (stillOwner?.Invoke() == false) return;
        using var held = await LockIntentAsync(session, stillOwner);
        if (held == null || stillOwner?.Invoke() == false) return;
        // Entries with a count of zero or less are dropped; if none remain, no transaction is
        // started.
        var plan = new AwardPlan(0, 0, items.Where(x => x.Count > 0)
            .Select(x => new AwardGrant(x.Entry, x.Count, x.ItemLimitCount)).ToList());
        if (plan.Grants.Count == 0) return;
        // The random Guid makes every call's source id distinct.
        var source = new OwnedAwardSource("cd13e/grant", $"grant/{session.Role.Id}/{Guid.NewGuid():N}", new
        {
            schemaVersion = 1,
            items
        });
        // A grant that does not commit is raised as an exception rather than returned.
        if (!await ApplyAwardAsync(session, plan, stateLockHeld: true, ownedAward: source, suppressRewardNotice: true))
            throw new InvalidOperationException("Owned bound grant was not committed.");
    }

    /// <summary>Daily delivery and the task-progress advance settle together in one transaction. Both the daily and the task rows are compared against what was read:
    /// a concurrent writer falsifies the staged advance and the attempt returns false.</summary>
    public async Task<bool> GrantDailyStageAsync(GameSession session,
        IReadOnlyList<(int Entry, int Count, int ItemLimitCount)> goods, byte[] previousDaily, byte[] nextDaily,
        DBTaskInfo nextTasks = null, byte[] expectedTasks = null, long questExp = 0)
    {
        // Under the lock, the serialized current daily state must match previousDaily byte for
        // byte, and the task bytes must match expectedTasks when given; otherwise nothing is
        // applied.
        using var seat = await LockAsync(session);
        if (session.Daily == null
            || !previousDaily.AsSpan().SequenceEqual(JsonSerializer.SerializeToUtf8Bytes(session.Daily))
            || expectedTasks != null
            && (session.Tasks == null || !expectedTasks.AsSpan().SequenceEqual(session.Tasks.ToByteArray())))
            return false;
        var before = JsonSerializer.Deserialize<DailyActivityService.DailyState>(previousDaily);
        var after = JsonSerializer.Deserialize<DailyActivityService.DailyState>(nextDaily);
        int[] newClaims;
        // The advance must only add claims within the same daily epoch, never remove any.
        if (before?.Claims == null || after?.Claims == null || before.DailyEpoch != after.DailyEpoch
            || (newClaims = after.Claims.Except(before.Claims).Order().ToArray()) is not { Length: > 0 } || before.Claims.Except(after.Claims).Any()
            || questExp < 0 || goods.Any(g => g.Count <= 0 || _data.Row("ItemConfig", g.Entry) == null)) return false;
        // Unlike GrantBoundAsync, counts are not filtered here, because the check above already
        // rejected non-positive ones.
        var plan = new AwardPlan(0, 0, goods.Select(g => new AwardGrant(g.Entry, g.Count, g.ItemLimitCount)).ToList());
        // A single new claim is recorded by its entry id; two or more new claims keep the whole claim list.
        object source = newClaims.Length == 1
            ? new
            {
                schemaVersion = 1, entryId = newClaims[0], dailyEpoch = after.DailyEpoch,
                goods,
                questExp
            }
            : new
            {
                schemaVersion = 1, claims = newClaims, dailyEpoch = after.DailyEpoch,
                goods,
                questExp
            };
        // The id joins role, epoch and the sorted new claims, e.g. role 42, epoch 7 and claims 3
        // and 5 give daily-stage/42/7/3,5.
        var stagedSource = new OwnedAwardSource("cd13e/daily-stage",
            $"daily-stage/{session.Role.Id}/{after.DailyEpoch}/{string.Join(",", newClaims)}", source);
        try
        {
            // Quest experience goes in as task base experience and nextTasks as the delivered task
            // state, with manifest type 1; the daily and task bytes go along for the
            // in-transaction comparison.
            return await ApplyAwardAsync(session, plan, questExp, null, nextTasks?.ToByteArray(), null, 1,
                previousDaily, nextDaily, expectedTasks, stateLockHeld: true, ownedAward: stagedSource);
        }
        catch (Microsoft.Data.Sqlite.SqliteException ex)
        {
            // Only SQLite errors are logged and reported as false; other exceptions propagate to
            // the caller.
            _logger.LogError(ex, "Daily stage transaction failed for {Role}", session.Role?.Id);
            return false;
        }
    }

    /// <summary>Owned award settlement uses one transaction for row-backed inventory grants, experience, task delivery and staged rows. Callers that already hold
    /// the session lock pass stateLockHeld; all others take it here.</summary>
    public async Task<bool> ApplyAwardAsync(GameSession session, AwardPlan plan, long taskBaseExp = 0,
        IReadOnlyList<(int Entry, int Count)> costs = null, byte[] deliveredTaskState = null, byte[] taskRuntimeState = null,
        int manifestType = 1,
        byte[] expectedDaily = null, byte[] nextDaily = null,
        byte[] expectedTasks = null,
        Action<RoleItemPlanBuilder> persist = null, bool stateLockHeld = false, Action committed = null,
        EconomyMutation familyEconomy = null, OwnedAwardSource ownedAward = null,
        bool suppressRewardNotice = false, IReadOnlyList<int> rewardIndexes = null)
    {
        // A using declaration on null is allowed, so the lock is taken and released only when the
        // caller does not already hold it.
        using var seat = stateLockHeld ? null : await LockAsync(session);
        var context = RequireOwnedRole(session);
        return await AwardOwnedRolePlanAsync(session, context, ownedAward, plan, committed, persist, manifestType, rewardIndexes,
            costs, expectedDaily, expectedTasks, deliveredTaskState, taskRuntimeState, taskBaseExp, nextDaily, familyEconomy,
            suppressRewardNotice);
    }

    /// <summary>
    /// Adds base experience with overflow checking and levels up while the next need is positive
    /// and met; a need of 0 stops levelling. Example: level 10 with exp 50, add 200, needs 100 then
    /// 120, gives level 11 with 150 and then level 12 with 30.
    /// </summary>
    void ApplyExp(RoleProgress p, long baseExp, long jobExp)
    {
        p.Exp = checked(p.Exp + baseExp);
        while (p.Level < MaxLevel && BaseExpNeed(p.Level) > 0 && p.Exp >= BaseExpNeed(p.Level))
        {
            p.Exp -= BaseExpNeed(p.Level); p.Level++;
        }

        // At the level cap all remaining base experience moves to paragon experience, and base
        // experience resets to 0.
        if (p.Level >= MaxLevel)
        {
            var beyond = p.Exp;
            p.Exp = 0;
            if (beyond > 0) AddParagonExp(p, beyond);
        }

        p.JobExp = checked(p.JobExp + jobExp);
        // Free job levels are skipped before the job experience loop runs.
        SkipFreeJobLevels(p);
        var ceiling = MaxJobLevel(p.Career);
        while (p.JobLevel < ceiling && JobExpNeed(p.Career, p.JobLevel) > 0 && p.JobExp >= JobExpNeed(p.Career, p.JobLevel))
        {
            p.JobExp -= JobExpNeed(p.Career, p.JobLevel); p.JobLevel++;
        }

        // At the job ceiling, job experience is capped at that level's need, and never below 0.
        if (p.JobLevel >= ceiling)
            p.JobExp = Math.Min(p.JobExp, Math.Max(0, JobExpNeed(p.Career, p.JobLevel)));
    }

    /// <summary>
    /// Splits a long amount into int-sized reward entries: 5,000,000,000 becomes 2147483647,
    /// 2147483647 and 705032706; zero or negative amounts add nothing.
    /// </summary>
    void AddVirtualReward(GetRewardNotify notification, int entry, long amount)
    {
        while (amount > 0)
        {
            var stack = (int)Math.Min(amount, int.MaxValue);
            notification.Rewards.Add(ItemInfo(new InvItem { Entry = entry, Stack = stack }));
            amount -= stack;
        }
    }
}
