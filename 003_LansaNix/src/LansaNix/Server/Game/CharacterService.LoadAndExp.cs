/*
 * Loads a role's saved state into a GameSession, repairs legacy inventory rows, grants the starter
 * kit, sends the login sync, and applies base, job and paragon (Astral) experience and levels.
 * Load fills session.Progress and session.Items, which FinishLoadAsync and the experience methods
 * then read. The two inventory migrations each commit their own transaction and then rebuild
 * session.Items, so each later step sees the repaired rows. Experience and GM level changes work
 * on a cloned RoleProgress, commit it with an economy record, and only then change the live
 * progress and notify the client.
 */
using System.Runtime.InteropServices;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    /// <summary>
    /// Capture the committed role snapshot. Project aggregates are installed by
    /// WorldConnector only after the resident generation is selected.
    /// </summary>
    public void Load(GameSession session)
    {
        // These aggregates are cleared so that nothing from an earlier load stays on the session;
        // they are null until they are set elsewhere.
        var role = session.Role;
        session.SeasonTalent = null;
        session.SeasonRefine = null;
        session.SeasonPage = null;
        session.SeasonState = null;
        session.Tasks = null;
        session.Dungeons = null;
        session.GuildChallenge = null;
        session.DungeonSyncMinute = 0;
        session.Progress = _roles.LoadProgress(role.Id);
        // The flag is true only when a non-empty GM state is stored and it deserializes with
        // AllFunctionsOpen set; a missing state, an empty state or a null result all give false.
        session.GmAllFunctionsOpen = _roles.LoadGmState(role.Id) is { Length: > 0 } gmState && JsonSerializer.Deserialize<GmCommands.RoleGmState>(gmState)?.AllFunctionsOpen == true;
        session.Pets = null;
        session.Items = _itemStore.Load(role.Id);
        session.BagState = new(_roles.LoadBagState(role.Id));
        // Both cooldown maps are emptied first, so they hold only what the loop below restores
        // from this bag state.
        session.ItemCds.Clear();
        session.ItemGroupCds.Clear();
        var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // A missing ItemCds falls back to an empty map. An entry is kept only if its key fits a
        // positive int and its expiry in Unix milliseconds is still in the future, so key 0, or an
        // expiry equal to now, is dropped.
        foreach (var (key, expires) in session.BagState.Info.ItemCds?.Data ?? new CdData().Data)
        {
            if (key is > 0 and <= int.MaxValue && expires > now)
                session.ItemCds[(int)key] = expires;
        }
        foreach (var (group, expires) in session.BagState.Info.ShareCds?.Data ?? new CdData().Data)
        {
            if (group is > 0 and <= int.MaxValue && expires > now)
                session.ItemGroupCds[(int)group] = expires;
        }
        session.StatPlans = new(_roles.LoadStatPlans(role.Id));
        LoadStatPlans(session);
        // The migrations must run in this order. Extra rows split off by the equipment migration
        // get their real Guids from its commit, and the acquire-time migration needs those Guids
        // because it keys rows by Guid.
        MigrateEquipmentInstances(session);
        MigrateCardPackItems(session);
        MigrateAcquireTimeBoundItems(session);
        // Both a missing value and a null deserialization result give default EquipLevels.
        session.EquipLevels = _roles.LoadEquipLevels(role.Id) is { } raw
            ? JsonSerializer.Deserialize<EquipLevels>(raw) ?? new() : new();
        LoadEquipmentPlans(session);
        session.AutoDecompose = _roles.LoadAutoDecompose(role.Id) is { } saved ? AutoDecomposeSetting.Parser.ParseFrom(saved) : new AutoDecomposeSetting();
        // The sync bookkeeping is cleared so that no tracking from earlier state carries into
        // Refresh.
        session.Synced.Clear();
        session.SyncedPacked.Clear();
        session.SentPropertyIds.Clear();
        session.NewItems.Clear();
        session.SyncVersions.Clear();
        Refresh(session);
    }

    /// <summary>Persist the GM all-functions-open flag for the role.</summary>
    internal void OpenAllFunctions(GameSession session)
    {
        // The flag is written to storage before it is set on the session.
        _roles.SaveGmState(session.Role.Id, JsonSerializer.SerializeToUtf8Bytes(new GmCommands.RoleGmState { AllFunctionsOpen = true }));
        session.GmAllFunctionsOpen = true;
    }

    /// <summary>
    /// Grant the one-time starter kit once item configuration is available.
    /// </summary>
    public async Task FinishLoadAsync(GameSession session)
    {
        var role = session.Role;
        var progress = session.Progress;
        // Seed once. Without item configuration the kit is deferred rather
        // than marked as granted.
        if (!progress.StarterKit && _data.Row("ItemConfig", 1) is not null)
        {
            // The rows are cloned before the grant, so ItemDelta can compare the old rows with the
            // rows after the grant.
            var beforeRoleItemRows = session.Items.Select(item => item.Clone()).ToList();
            var awarded = new List<(int Entry, int Stack)>();
            foreach (var (entry, stack) in StarterKit)
            {
                // With persist: false nothing is written per item; every grant goes into the
                // single transaction below.
                AddItemCore(session, entry, stack, out var currency, persist: false);
                // Currency grants are left out of the ItemGained notifications, but they are
                // still credited.
                if (!currency) awarded.Add((entry, stack));
            }
            // The kit flag is committed in the same transaction as the granted items, so the two
            // are stored together.
            progress.StarterKit = true;
            var tx = _roles.NewTransaction();
            var receipt = tx.ItemDelta(role.Id, beforeRoleItemRows, session.Items);
            tx.Progress(role.Id, progress);
            tx.WithEconomy(FamilyEconomy(session, StarterKitEconomyKind, [], StarterKit,
                ("starter-kit", session.Items, progress)));
            var grantedItems = session.Items;
            // The receipt is a long[] of Guids in the same order as session.Items, and the
            // callback assigns each row its Guid by position.
            await _roles.CommitAsync(tx, "character/starter-kit", receipts =>
            {
                var guids = (long[])receipts[receipt];
                for (var index = 0; index < grantedItems.Count; index++) grantedItems[index].Guid = guids[index];
            });
            // ItemGained handlers run only after the commit, and only for grants that were not
            // currency.
            foreach (var (entry, stack) in awarded)
                foreach (var action in ItemGained)
                    action(session, entry, stack);
            Refresh(session);
        }
    }

    /// <summary>
    /// Split stacked equipment into single rows and repair missing evolution
    /// attributes or legacy affixes.
    /// </summary>
    void MigrateEquipmentInstances(GameSession session)
    {
        // An equipment row needs repair if it is stacked, has no attrs, lacks the appraise attr,
        // or still needs legacy affix entries.
        var invalid = session.Items
            .Where(i => IsEquipment(i.Entry) && (i.Stack > 1 || i.Attrs is null || !i.Attrs.ContainsKey(AttrAppraise) ||
                EquipmentAffixes.NeedsLegacyEntries(i, _data)))
            .ToList();
        if (invalid.Count == 0) return;
        // Re-appraising a legacy equipment row rolls genuinely random affixes.
        // Populate attrs first, then persist every new/repaired row as one unit.
        var replacements = new Dictionary<long, InvItem>();
        var additions = new List<InvItem>();
        // For each pack, this is the highest Sort among rows with Grid 0. For example, if pack 2
        // has sorts 3 and 7, its split-off rows get 8, then 9. A pack with no Grid-0 rows starts
        // from the default of 0, so its first new row gets 1.
        var nextSort = session.Items.Where(i => i.Grid == 0).GroupBy(i => i.Pack).ToDictionary(g => g.Key, g => g.Max(i => i.Sort));
        foreach (var row in invalid)
        {
            var repaired = row.Clone();
            if (repaired.Attrs is null || !repaired.Attrs.ContainsKey(AttrAppraise))
                (repaired.Attrs ??= RollAttrs(row.Entry) ?? [])[AttrAppraise] = 1;
            if (EquipmentAffixes.NeedsLegacyEntries(repaired, _data))
                EquipmentAffixes.Appraise(repaired, _data);
            if (repaired.Stack > 1) repaired.Stack = 1;
            replacements[repaired.Guid] = repaired;
            // For a stack of 3, the repaired row keeps its Guid with Stack 1, and two extra rows
            // are cloned from it, so they carry the same attrs and affixes. The extras have Guid
            // 0, Grid 0 and new sort values.
            for (var n = 1; n < row.Stack; n++)
            {
                var extra = repaired.Clone();
                extra.Guid = 0;
                extra.Grid = 0;
                extra.Sort = nextSort[extra.Pack] = nextSort.GetValueOrDefault(extra.Pack) + 1;
                additions.Add(extra);
            }
        }
        var tx = _roles.NewTransaction();
        foreach (var repaired in replacements.Values) tx.ItemUpdate(repaired);
        // Each extra row gets its own insert plan, and the receipt for that plan is a long[] whose
        // first element is the new Guid.
        var added = additions.Select(item => tx.Add(new ItemWritePlan(ItemWriteKind.Insert, session.Role.Id, 0, [item]))).ToArray();
        var receipts = _roles.Commit(tx, "character/equipment-migration");
        for (var index = 0; index < additions.Count; index++) additions[index].Guid = ((long[])receipts[added[index]])[0];
        // Repaired rows replace the originals at the same positions by Guid, and the split-off
        // rows are appended at the end.
        session.Items = [.. session.Items.Select(i => replacements.GetValueOrDefault(i.Guid, i)), .. additions];
    }

    /// <summary>
    /// Stamp the acquire-time expiry on rows that lack one, persisting every
    /// stamped row as one unit.
    /// </summary>
    void MigrateAcquireTimeBoundItems(GameSession session)
    {
        var stamped = new Dictionary<long, InvItem>();
        // Only rows with no expiry are looked at. The value from AcquireExpiry is stored as it is,
        // and rows for which it returns 0 are left unchanged.
        foreach (var row in session.Items.Where(i => i.BindExpire == 0))
        {
            var lifespan = AcquireExpiry(row.Entry);
            if (lifespan != 0)
            {
                var bound = row.Clone();
                bound.BindExpire = lifespan;
                stamped[bound.Guid] = bound;
            }
        }
        if (stamped.Count == 0) return;
        var tx = _roles.NewTransaction();
        foreach (var bound in stamped.Values) tx.ItemUpdate(bound);
        _roles.Commit(tx, "character/time-bound-migration");
        session.Items = [.. session.Items.Select(i => stamped.GetValueOrDefault(i.Guid, i))];
    }


    /// <summary>
    /// The sync is sent in this order: base info, stat plan, items, cart size, then equipment. An
    /// empty bag is only logged and is still sent.
    /// </summary>
    public async Task SendLoginSyncAsync(GameSession session)
    {
        await SyncAsync(session, RoleBaseInfoSync, BuildBaseInfo(session));
        await SendStatPlanAsync(session);
        var itemsInfo = BuildItems(session);
        if (itemsInfo.PackInfo.Count == 0)
            _logger.LogWarning("{Name} has an empty bag; the client may not build it", session.Role.Name);
        await SyncAsync(session, ItemsSync, itemsInfo);
        // Tell the client the cart capacity and remember what was sent.
        var cartSize = CareerPackCapacity(session);
        // The cart size is sent and recorded in LastNotifiedCartSize only when it is positive.
        if (cartSize > 0)
        {
            await session.SendGameAsync(CareerSpecialSizeChange,
                new NotifyCareerSpecialPackSizeChange { Size = cartSize });
            session.BagState.LastNotifiedCartSize = cartSize;
        }
        await SyncAsync(session, EquipSync, BuildEquip(session));
    }

    internal Task SyncBaseInfoAsync(GameSession session) => SyncAsync(session, RoleBaseInfoSync, BuildBaseInfo(session));

    /// <summary>
    /// A level with no config row needs 0, and this stops the level-up loop in AddParagonExp, so
    /// that level is a cap.
    /// </summary>
    static long ParagonNeed(GameData data, int level) =>
        data.Row("PatronLevelConfig", level) is { } row ? new PatronLevelConfig(row).PatronExp : 0;

    /// <summary>
    /// This adds up StatusPoint for levels 1 through level. Missing rows add nothing, and a level
    /// of 0 or less gives 0.
    /// </summary>
    internal long ParagonPointsEarned(int level)
    {
        var points = 0L;
        for (var target = 1; target <= level; target++)
            if (_data.Row("PatronLevelConfig", target) is { } row)
                points += new PatronLevelConfig(row).StatusPoint;
        return points;
    }

    internal long ParagonExpBonus(int level)
    {
        // The gap and bonus arrays are built once and cached. value is the role's level minus the
        // server level, and the bonus comes from the first gap that is at least value. For
        // example, with gaps [-10, 0, 10], a role at 45 and a server at 50 gives -5, which matches
        // gap 0. A value above every gap gives 0.
        var (gap, bonus) = _paragonPursue ??= BuildParagonPursue();
        var value = level - ServerParagonLevel();
        for (var index = 0; index < gap.Length; index++)
            if (gap[index] >= value) return bonus[index];
        return 0;
    }

    (long[] Gap, long[] Bonus) BuildParagonPursue()
    {
        // The rows are sorted by ascending gap, so the scan above finds the smallest gap that
        // qualifies.
        var rows = _data.Table("PatronExpAddConfig").Values.Select(row => new PatronExpAddConfig(row))
            .Select(row => (row.BaseLvGap, row.PursueExpAdditionPercent))
            .OrderBy(row => row.BaseLvGap).ToArray();
        return (rows.Select(row => row.BaseLvGap).ToArray(), rows.Select(row => row.PursueExpAdditionPercent).ToArray());
    }

    int ServerParagonLevel()
    {
        // With no ServerDay delegate the day is 1. If no row matches the day, or the matching
        // level is 0, the highest level in the table is used.
        var serverDay = ServerDay?.Invoke() ?? 1;
        var highest = 0; var matching = 0;
        foreach (var row in _data.Table("PatronWordLvConfig").Values)
        {
            var typed = new PatronWordLvConfig(row);
            var level = (int)typed.ServerPatronLv;
            highest = Math.Max(highest, level);
            if (typed.Day == serverDay) matching = level;
        }
        return matching > 0 ? matching : highest;
    }

    void AddParagonExp(RoleProgress p, long exp)
    {
        var level = Math.Max(1, p.ParagonLevel);
        var bonus = ParagonExpBonus(level);
        // The bonus is in parts per million, so 1000 exp with a bonus of 200000 gives 1200. The
        // checked arithmetic throws on overflow instead of wrapping.
        exp = checked(exp + exp * bonus / 1_000_000L);
        p.ParagonExp = checked(p.ParagonExp + exp);
        // Each level's need is subtracted while the exp covers it. For example, at level 3 with a
        // need of 500, 1200 exp leaves level 4 with 700, which stays there if level 4 needs 800.
        for (long need; (need = ParagonNeed(_data, level)) > 0 && p.ParagonExp >= need; level++) p.ParagonExp -= need;
        p.ParagonLevel = level;
    }

    public async Task<string> SetParagonLevelAsync(GameSession session, int level)
    {
        using var _ = await LockAsync(session);
        var p = CloneProgress(session.Progress);
        // The highest PatronLv in the table is the cap, with 1 used when the table is empty. The
        // exp is reset to 0 when the level is set.
        var max = _data.Table("PatronLevelConfig").Values.Select(row => (int)new PatronLevelConfig(row).PatronLv).DefaultIfEmpty(1).Max();
        p.ParagonLevel = Math.Clamp(level, 1, max); p.ParagonExp = 0;
        await CommitCharacterAsync(session, "gm-paragon", null, p);
        foreach (var action in StateChanged) action(session);
        return $"Astral Level {p.ParagonLevel}.";
    }

    int MaxJobLevel(int career)
    {
        var rowJson = JobLvRow(career, 1);
        // The maximum is read from the job-level-1 row for the career's rank; if that row is
        // missing, it is 10.
        return rowJson is null ? 10 : (int)GameData.Int(rowJson.Value, "_iMaxJobLv");
    }

    int JobRank(int career)
    {
        var row = _data.Row("JobConfig", career);
        // A missing JobConfig row gives rank 1, and stored ranks below 1 are raised to 1.
        return row is null ? 1 : (int)Math.Max(1L, GameData.Int(row.Value, "_iJobRank"));
    }

    /// <summary>
    /// The key is rank * 100 + job level, so rank 2 at job level 15 reads row 215.
    /// </summary>
    JsonElement? JobLvRow(int career, int jobLevel) => _data.Row("JobLvConfig", JobRank(career) * 100L + jobLevel);

    long BaseExpNeed(int level) => _data.Row("BaseLvConfig", level) is { } row ? GameData.Int(row, "_iBaseExp") : 0;

    long JobExpNeed(int career, int jobLevel) => JobLvRow(career, jobLevel) is { } row ? GameData.Int(row, "_iJobeExp") : 0;

    /// <summary>
    /// This adds StatusPoint for base levels 2 through Level, so level 1 earns only the fixed
    /// amounts, and level 5 adds the rows for levels 2 to 5.
    /// </summary>
    public int TotalPoints(RoleProgress p) =>
        StartingStatPoints + p.BonusPoints + Enumerable.Range(2, Math.Max(0, p.Level - 1))
            .Sum(lv => (int)(_data.Row("BaseLvConfig", lv) is { } row ? GameData.Int(row, "_iStatusPoint") : 0));

    /// <summary>
    /// This is the total cost of raising a stat from 1 to value, adding up the BasePointConfig rows
    /// 2 through value. A value of 1 or less costs 0.
    /// </summary>
    public int StatCost(int value) => Enumerable.Range(2, Math.Max(0, value - 1))
        .Sum(v => (int)(_data.Row("BasePointConfig", v) is { } row ? GameData.Int(row, "_iStatusPoint") : 0));

    int UsedPoints(RoleProgress p) => p.Stats.Sum(StatCost);

    public int SpentStatPoints(RoleProgress p) => UsedPoints(p);

    PlanBaseProperty CurrentPlan(RoleProgress p, PlanBaseProperty? saved = null)
    {
        var used = UsedPoints(p);
        // The saved plan is cloned so its other fields are kept. Free points are never negative,
        // and BaseProperty keys 1 to 6 take Stats[0] to Stats[5].
        var plan = saved?.Clone() ?? new PlanBaseProperty();
        plan.AttrPoints = Math.Max(0, TotalPoints(p) - used);
        plan.UsedAttrPoints = used;
        for (var index = 0; index < 6; index++) plan.BaseProperty[index + 1] = p.Stats[index];
        return plan;
    }

    Task SendStatPlanAsync(GameSession session) => SyncAsync(session, BaseAttrSync, BuildAttr(session));

    public async Task<string> SetLevelAsync(GameSession session, int level, int? jobLevel)
    {
        using var _ = await LockAsync(session);
        var p = CloneProgress(session.Progress);
        p.Level = Math.Clamp(level, 1, MaxLevel);
        p.Exp = 0;
        // The job level changes only when one is given; otherwise the job level and job exp are
        // left as they are.
        if (jobLevel is { } j)
        {
            p.JobLevel = Math.Clamp(j, 1, MaxJobLevel(p.Career));
            p.JobExp = 0;
        }
        SkipFreeJobLevels(p);
        await CommitCharacterAsync(session, "gm-level", null, p);
        await AfterLevelChangeAsync(session);
        return $"Base level {p.Level}, job level {p.JobLevel}.";
    }

    /// <summary>Raised after an experience grant is committed.</summary>
    public List<Action<GameSession, long, long>> ExpCredited { get; } = [];

    public async Task<string> AddExpAsync(GameSession session, long baseExp, long jobExp,
        Func<bool>? stillOwner = null)
    {
        RoleProgress p;
        // Ownership is checked before and after the lock. If it is lost, the method returns an
        // empty string without changing anything.
        if (stillOwner?.Invoke() == false) return "";
        using var held = await LockIntentAsync(session, stillOwner);
        if (held is null || stillOwner?.Invoke() == false) return "";
        p = session.Progress;
        var oldLevel = p.Level; var oldJob = p.JobLevel;
        // Negative grants are clamped to 0. Base exp gets the pursue bonus, and job exp gains a
        // share derived from the boosted base exp.
        baseExp = WithPursueBonus(p.Level, Math.Max(0, baseExp));
        jobExp = checked(Math.Max(0, jobExp) + JobExpFromBase(baseExp));
        var staged = CloneProgress(p);
        ApplyExp(staged, baseExp, jobExp);
        var tx = _roles.NewTransaction();
        tx.ItemDelta(session.Role.Id, session.Items, session.Items);
        tx.Progress(session.Role.Id, staged);
        var settlement = new RewardSettlement($"exp/{session.Role.Id}/{Guid.NewGuid():N}", "cd13e/character-exp", false);
        tx.WithEconomy(RewardMutation(session, settlement, p, staged, [], [], Math.Max(0, baseExp), jobExp, new()));
        // The grant is applied to the staged clone, and the live progress p changes only in the
        // commit callback through CopyProgress.
        await _roles.CommitAsync(tx, "character/exp", _ => CopyProgress(p, staged));
        // ExpCredited handlers run right after the commit, before ownership or cancellation is
        // checked again.
        foreach (var credit in ExpCredited) credit(session, baseExp, jobExp);
        if (stillOwner?.Invoke() == false || session.Attachment?.Cancelled == true) return "";
        var notify = new GetRewardNotify { TargetUid = session.Role.Id };
        // Stack is an int, so the amounts shown are capped; 5,000,000,000 exp shows as
        // 2,147,483,647.
        if (baseExp > 0)
            notify.Rewards.Add(ItemInfo(new()
            {
                Entry = BaseExpItem,
                Stack = (int)Math.Min(baseExp, int.MaxValue)
            }));
        if (jobExp > 0)
            notify.Rewards.Add(ItemInfo(new()
            {
                Entry = JobExpItem,
                Stack = (int)Math.Min(jobExp, int.MaxValue)
            }));
        notify.RewardType.Add(1);
        if (notify.Rewards.Count > 0) await session.SendGameAsync(GetRewardNotify, notify);
        if (stillOwner?.Invoke() == false) return "";
        // A base or job level change goes through AfterLevelChangeAsync. Otherwise only the base
        // info is synced and the StateChanged handlers run.
        if (p.Level != oldLevel || p.JobLevel != oldJob) await AfterLevelChangeAsync(session, stillOwner, false, p.Level > oldLevel);
        else { await SyncAsync(session, RoleBaseInfoSync, BuildBaseInfo(session)); if (stillOwner?.Invoke() == false) return ""; foreach (var action in StateChanged) action(session); }
        // The summary reads the live progress, which the commit callback has already updated.
        return $"Base {p.Level} ({p.Exp}/{BaseExpNeed(p.Level)}), job {p.JobLevel} ({p.JobExp}/{JobExpNeed(p.Career, p.JobLevel)}).";
    }
}
