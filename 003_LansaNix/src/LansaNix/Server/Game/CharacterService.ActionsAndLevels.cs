using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Channels;
using System.Threading.Tasks;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    // Runs the server-side action of a use-item; null when the row names no action.
    private async Task<int?> UseItemActionAsync(GameSession session, Romsg.ItemUseReq req, InvItem item, JsonElement row, int count)
    {
        // A client-only action takes no parameters, so any parameter is rejected with 82 before
        // anything is spent.
        if (ClientOnlyActionOf(row) is { } clientOnly)
            return req.ItemParam.Count > 0 ? 82 : await UseClientOnlyItemAsync(session, req, item, row, count, clientOnly);
        if (ItemActionOf(row) is not { } action) return null;
        var handler = _itemActions[action];
        if (!handler.TakesParam && req.ItemParam.Count > 0) return 82;
        // The use is refused with 28 when the session's current ownership does not cover the keys
        // the handler needs.
        if (handler.Keys is { } keys && session.Owners is { } owners && !owners.CurrentCovers(keys(session)))
            return 28;
        // Only the effect tuples whose first number is this action are kept. Non-numeric entries
        // become 0.
        var effects = row.GetProperty("_iUseEffect").EnumerateArray()
            .Where(e => e.ValueKind == JsonValueKind.Array && e.GetArrayLength() > 0 && GameData.Number(e[0]) == action)
            .Select(e => e.EnumerateArray().Select(v => (long)GameData.Number(v).GetValueOrDefault()).ToArray())
            .ToList();
        var use = new ItemActionUse(session, req, item, row, count, effects);
        var result = await handler.Handler(use);
        // A follow-up is kept only when the action succeeded. A failed use leaves nothing to run
        // after the reply.
        if (result == 0 && use.AfterReply is not null)
            _itemActionAfterReply.AddOrUpdate(session, use.AfterReply);
        return result;
    }

    // Runs the follow-up an item action left behind, once the reply is out.
    private async Task AfterItemActionAsync(GameSession session)
    {
        // The follow-up is removed before it runs. If it throws, it is not run again on the next
        // reply.
        if (!_itemActionAfterReply.TryGetValue(session, out var afterReply)) return;
        _itemActionAfterReply.Remove(session);
        await afterReply();
    }

    private async Task<int> UseClientOnlyItemAsync(GameSession session, Romsg.ItemUseReq req, InvItem item, JsonElement row,
        int count, int action)
    {
        // An unflagged client-only action succeeds with 0 without spending the item. A flagged one
        // is committed, and a failed commit maps to 154.
        if (!ClientOnlyActions[action]) return 0;
        var use = new ItemActionUse(session, req, item, row, count, [[action]]);
        return await CommitItemActionAsync(use, null, null, new { action }) ? 0 : 154;
    }

    // Spends the used item and records the action in the family economy, in one plan.
    internal async Task<bool> CommitItemActionAsync(ItemActionUse use, Action<RoleItemPlanBuilder>? persist, Action? committed,
        object outcome, string kind = "cd13a/character-item-action")
    {
        var session = use.Session;
        var items = await ExchangeLockedAsync(session, [], [], new Dictionary<long, int> { [use.Item.Guid] = use.Count },
            false, false,
            tx =>
            {
                persist?.Invoke(tx);
                tx.WithEconomy(FamilyEconomy(session, kind, [(use.Item.Entry, (long)use.Count)], [],
                    new { entry = use.Item.Entry, count = use.Count, effects = use.Effects, outcome }));
            },
            0, null, null, null, null, null, 0, 0, committed, true);
        return items != null;
    }

    // Spends the used item as a plain sink, folding in an open life-item exchange of the same session.
    internal async Task<bool> CommitSharedItemActionAsync(ItemActionUse use, string kind, Action<RoleItemPlanBuilder> persist,
        Action? committed)
    {
        var session = use.Session;
        var bagItem = _data.Row("ItemConfig", use.Item.Entry) is { } itemRow && GameData.Int(itemRow, "_iType") == 1;
        var effect = new EconomyEffect(new EconomyAsset(EconomyAssetKind.Item, use.Item.Entry, ""),
            new EconomyOwner(EconomyOwnerKind.Role, session.Role.Id.ToString(CultureInfo.InvariantCulture)),
            EconomyCompartment.Inventory, -use.Count, EconomyLegKind.Sink, EconomyReason.ItemUse, 0);
        // The sink effect is built before this check so the throw happens before any lock or
        // persistence. A bag item must not go through the plain sink path.
        if (bagItem)
            throw new InvalidOperationException("An item action spends a bag item.");
        var operation = Guid.NewGuid().ToString("N");
        var envelope = new EconomyEnvelope(operation, session.Account, session.Role.Id, kind, kind, kind + ":" + operation,
            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), [effect], []);
        // An open life-item exchange of this session is folded into this plan. It is marked
        // inactive for the duration so that nothing else joins it while this plan runs.
        var scope = LifeItemExchange.Value is { Active: true, Committed: false } open && ReferenceEquals(open.Session, session)
            ? open : null;
        if (scope is not null) scope.Active = false;
        try
        {
            var items = await ExchangeLockedAsync(session, [], [], new Dictionary<long, int> { [use.Item.Guid] = use.Count },
                false, false,
                tx =>
                {
                    persist(tx);
                    scope?.Persist(tx);
                    tx.WithEconomy(envelope);
                },
                0, null, null, null, null, null, 0, 0,
                () =>
                {
                    // The folded exchange is published only after the plan has committed, so its
                    // notices never describe a plan that was rolled back.
                    if (scope is not null)
                    {
                        scope.Committed = true;
                        scope.Publish();
                    }
                    committed?.Invoke();
                },
                true);
            return items != null;
        }
        finally
        {
            // The scope is reopened whether the exchange commits, fails or throws. Only a
            // successful commit sets Committed, which keeps it from being reused afterwards.
            if (scope is not null) scope.Active = true;
        }
    }

    internal TimeProvider UseClock { get; set; } = TimeProvider.System;

    private long AcquireExpiry(int entry)
    {
        long? rule = ItemConfig.Get(_data, entry) switch
        {
            { TimeBoundEnum: AcquireTimeBound, TimeBoundPara: { Length: >= 1 } para } => para[0],
            _ => null,
        };
        // TimeBoundPara[0] is in minutes. For example, 90 gives now plus 5400 seconds. An item
        // without a time bound yields 0.
        return rule is { } minutes ? UseClock.GetUtcNow().ToUnixTimeSeconds() + minutes * 60 : 0;
    }

    // Returns the error code when the player cannot use a use-item now, 0 when they can.
    private int ItemRuleError(GameSession session, JsonElement row, int entry, int count)
    {
        var progress = session.Progress;
        if (progress.Level < GameData.Int(row, "_iLevelNeed"))
            return ErrLevelNeed;
        var jobs = Numbers(row, "_kJobNeed");
        // An empty job list, or one containing 0, admits every career.
        if (jobs.Length != 0 && !jobs.Contains(0) && !jobs.Contains(progress.Career))
            return ErrJobNeed;
        var sex = GameData.Int(row, "_iSexNeed");
        if (sex != 0 && sex != session.Role.Sex)
            return ErrSexNeed;
        if (!ItemMapLimit.Allows(_data, session.SceneEntry, row))
            return 178;
        var (period, limit) = UseTimesRule(row);
        // The count being used is included, so a limit of 3 with 2 already used rejects a use of
        // 2.
        if (period != 0 && (long)CurrentUseTimes(session.BagState.Info).GetValueOrDefault(entry) + count > limit)
            return ErrUseTimes;
        return 0;
    }

    private static long[] Numbers(JsonElement row, string field) =>
        row.TryGetProperty(field, out var array) && array.ValueKind == JsonValueKind.Array
            ? array.EnumerateArray().Select(value => (long)(GameData.Number(value) ?? 0)).ToArray() : [];

    // The `_kUseTimes` limit: (period, count) - 0 none, 1 daily, 2 weekly (Monday-based), 3 monthly.
    private static (int Period, int Limit) UseTimesRule(JsonElement row)
    {
        var rule = Numbers(row, "_kUseTimes");
        // Only periods 1 to 3 with a following limit form a rule. Anything else means no limit.
        return rule is [{ } period and >= 1 and <= 3, { } limit, ..] ? ((int)period, (int)limit) : (0, 0);
    }

    // The item rules run on the game day.
    private DateTime UseDay() => DailyActivityService.GameDay(UseClock.GetLocalNow().DateTime);

    private static int DayNumber(DateTime day) => (day.Date - DateTime.UnixEpoch).Days;

    // Whether two moments fall in the same use window (day / week / month).
    private static bool SamePeriod(int period, DateTime a, DateTime b) => period switch
    {
        1 => a.Date == b.Date,
        2 => WeekOf(a) == WeekOf(b),
        _ => a.Year == b.Year && a.Month == b.Month,
    };

    private static DateTime WeekOf(DateTime gameDay) =>
        gameDay.Date.AddDays(-(((int)gameDay.DayOfWeek + 6) % 7));

    // Per-item use counts that still belong to the current window - a stored counter whose
    // window has passed restarts.
    private Dictionary<int, int> CurrentUseTimes(Romsg.DBItemsInfo info)
    {
        Dictionary<int, int> current = [];
        // Key 0 holds the day number of the last stamp. Without it, no count is current.
        if (!info.UseTimes.TryGetValue(UseTimesStampKey, out var stamped)) return current;
        var stampDay = new DateTime(1970, 1, 1).AddDays(stamped);
        var today = UseDay();
        foreach (var (entry, count) in info.UseTimes)
        {
            if (entry == UseTimesStampKey || count <= 0) continue;
            if (_data.Row("ItemConfig", entry) is not { } row) continue;
            var (period, _) = UseTimesRule(row);
            // Each count is checked against its own item's period, measured from the single shared
            // stamp. Counts whose window has passed, or whose item lost its rule, are dropped.
            if (period != 0 && SamePeriod(period, stampDay, today)) current[entry] = count;
        }
        return current;
    }

    // Counts and restamps the item, in the staged bag record the plan will persist.
    private int StageUseTimes(Romsg.DBItemsInfo stored, JsonElement row, int entry, int count)
    {
        if (UseTimesRule(row).Period == 0) return 0;
        var current = CurrentUseTimes(stored);
        current[entry] = current.GetValueOrDefault(entry) + count;
        // The map is rewritten so expired counters are discarded and key 0 is restamped with
        // today's game day. The result is compared against the shared stamp on the next read.
        stored.UseTimes.Clear();
        foreach (var (item, times) in current) stored.UseTimes[item] = times;
        // Example: day 20000 counts as the 20000th day after 1970-01-01, matching how
        // CurrentUseTimes reads it back.
        stored.UseTimes[UseTimesStampKey] = DayNumber(UseDay());
        return current[entry];
    }

    // The client forgets these lockouts with every login, so keep the book re-aligned to what
    // was handed over for the rest of the session - it can no longer be the authority.
    internal async Task SyncUseTimesAsync(GameSession session)
    {
        using var _ = await LockAsync(session);
        if (session.Role is not null && session.Progress is not null)
            await SyncItemsAsync(session, null);
    }

    /// <summary>
    /// More than one key means at least one item counter exists besides the day stamp at key 0.
    /// </summary>
    internal bool HasUseTimes(GameSession session) => session.BagState.Info.UseTimes.Count > 1;

    internal bool IsAwardBox(JsonElement row) =>
        GameData.Int(row, "_iIsUse") == 1 && GameData.Int(row, "_iAward") > 0 &&
        GameData.Int(row, "_iSubType") != SubTypeSelfChoosePet &&
        UseActions(row).All(action => action == 0 || ClientHosted(action));

    internal bool IsChoiceBox(JsonElement row) => IsAwardBox(row) && GameData.Int(row, "_iSubType") == SubTypeChooseGift;

    private bool CarriesBoxParam(JsonElement row, Romsg.ItemUseReq req) =>
        IsAwardBox(row) && req.ItemParam.Count == 1 &&
        req.ItemParam[0].VarCase is Romsg.ItemUseParamInfo.VarOneofCase.SelfChooseGift
            or Romsg.ItemUseParamInfo.VarOneofCase.IsFirstHeartBox;

    internal Romsg.GetRewardNotify BoxRewardNotify(GameSession session,
        IReadOnlyList<(int Entry, int Count, int Bind)> goods, IReadOnlyList<InvItem> granted, int manifestType)
    {
        var notify = new Romsg.GetRewardNotify { TargetUid = session.Role.Id, RewardType = { manifestType } };
        foreach (var (entry, count, bind) in goods)
        {
            if (IsEquipment(entry))
            {
                foreach (var item in granted.Where(i => i.Entry == entry && i.BindType == bind))
                    notify.Rewards.Add(ItemInfo(item));
                continue;
            }
            notify.Rewards.Add(ItemInfo(new InvItem { Entry = entry, Stack = count, BindType = bind }));
        }
        return notify;
    }

    // Pays, once per role, the Job EXP its recorded progress owes.
    internal async Task CatchUpJobExpAsync(GameSession session)
    {
        var role = session.Role.Id;
        var recorded = _roles.LoadJobExpCatchUp(role);
        // A saved record means the first payment already happened. Later calls can pay only the
        // remainder, and only after a rank change.
        if (recorded is { Length: > 0 })
        {
            // A rest left over from an earlier payment waits for a new rank.
            if (JsonSerializer.Deserialize<JobExpCatchUpState>(recorded)?.Remaining > 0)
                await PayJobExpCatchUpAsync(session);
            return;
        }

        using var held = await LockAsync(session);
        var progress = session.Progress;
        var owed = JobExpOwed(progress);
        var granted = Math.Min(owed, JobExpRoom(progress));
        var state = new JobExpCatchUpState { Granted = granted, Remaining = owed - granted, Rank = JobRank(progress.Career) };
        try
        {
            // Nothing owed is still recorded, so the estimate is never recomputed for this role.
            if (granted <= 0)
            {
                _roles.SaveJobExpCatchUp(role, JsonSerializer.SerializeToUtf8Bytes(state));
                return;
            }
            await GrantJobExpCatchUpAsync(session, granted, $"job-exp-catchup/{role}", state);
        }
        catch (EconomyOperationConflictException)
        {
            // The grant key was already used: the catch-up was paid before.
            LogJobExpCaughtUp(_logger, role);
            _roles.SaveJobExpCatchUp(role, JsonSerializer.SerializeToUtf8Bytes(new JobExpCatchUpState()));
        }
    }

    // The payment paths share one allocation and one settlement; a rank-up retries the rest at
    // the new rank under a fresh key, because the grant key is rejected on replay.
    // The whole estimate of the history the assets say was earned: the base EXP of the reached
    // levels converted to Job EXP, minus what every job rank below the current one filled to its
    // own cap and the current rank have already banked.
    private long JobExpOwed(RoleProgress p)
    {
        var poolBase = p.Exp;
        for (var level = 1; level < p.Level; level++) poolBase += BaseExpNeed(level);
        var jobBase = p.JobExp;
        for (var rank = 1; rank < JobRank(p.Career); rank++)
            for (var level = 1; JobLvConfig.Get(_data, ((long)rank * 100) + level) is { } need && level < need.MaxJobLv; level++)
                jobBase += need.JobeExp;
        for (var level = 1; level < p.JobLevel; level++) jobBase += JobExpNeed(p.Career, level);
        return Math.Max(0, JobExpFromBase(poolBase) - jobBase);
    }

    // The Job EXP the current rank can still take before its max job level.
    private long JobExpRoom(RoleProgress p)
    {
        // Starting from minus the banked JobExp gives what is left of the current level, plus
        // every later level below the max.
        var room = -p.JobExp;
        for (var level = p.JobLevel; level < MaxJobLevel(p.Career); level++) room += JobExpNeed(p.Career, level);
        return Math.Max(0, room);
    }

    private async Task PayJobExpCatchUpAsync(GameSession session)
    {
        var role = session.Role.Id;
        try
        {
            using var held = await LockAsync(session);
            var recorded = _roles.LoadJobExpCatchUp(role);
            if (recorded is not { Length: > 0 }) return;
            var state = JsonSerializer.Deserialize<JobExpCatchUpState>(recorded) ?? new JobExpCatchUpState();
            var progress = session.Progress;
            var rank = JobRank(progress.Career);
            var granted = Math.Min(state.Remaining, JobExpRoom(progress));
            // The same rank would reuse the key of this rank's payment, so the rest waits for a
            // new rank.
            if (granted <= 0 || rank == state.Rank) return;
            await GrantJobExpCatchUpAsync(session, granted, $"job-exp-catchup/{role}/{rank}", new JobExpCatchUpState
            {
                Granted = checked(state.Granted + granted), Remaining = state.Remaining - granted, Rank = rank,
            });
        }
        catch (Exception ex) when (ex is EconomyOperationConflictException or PersistenceException)
        {
            LogJobExpCatchUpWaits(_logger, role, ex.Message);
        }
    }

    private async Task GrantJobExpCatchUpAsync(GameSession session, long paid, string sourceKey,
        JobExpCatchUpState next)
    {
        var role = session.Role.Id;
        var marker = JsonSerializer.SerializeToUtf8Bytes(next);
        var grantSource = new OwnedAwardSource("cd13e/grant", sourceKey,
            new { grant = 1, paid, remaining = next.Remaining });
        // Item 101 is granted here as Job EXP. The cast throws when the payment exceeds
        // int.MaxValue. The marker is saved inside the same plan, so the record and the grant
        // commit together.
        await ApplyAwardAsync(session, new AwardPlan(0, 0, [new AwardGrant(JobExpItem, checked((int)paid), 0)]), 0, null, null, null, 1,
            persist: builder => _roles.SaveJobExpCatchUp(role, marker, builder), ownedAward: grantSource);
    }

    [LoggerMessage(Level = LogLevel.Information, Message = "Role {Role} already had its Job EXP catch-up")]
    private static partial void LogJobExpCaughtUp(ILogger logger, long role);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Role {Role}: the rest of its Job EXP catch-up waits for a later login or rank: {Reason}")]
    private static partial void LogJobExpCatchUpWaits(ILogger logger, long role, string reason);

    // The current server day; without it there is no server level.
    internal Func<int>? ServerDay { get; set; }

    public int MaxLevel
    {
        get
        {
            if (_maxLevel > 0) return _maxLevel;
            return _maxLevel = ComputeMaxLevel();
        }
    }

    private int ComputeMaxLevel()
    {
        var guard = 0;
        foreach (var guardRow in _data.Table("BaseLvLimitConfig").Values)
            guard = Math.Max(guard, (int)GameData.Int(guardRow, "_iBaseLimit"));
        // A configured level guard takes precedence. Otherwise the cap is the lowest level whose
        // base EXP is 0.
        if (guard > 0) return guard;

        var max = int.MaxValue;
        foreach (var levelRow in _data.Table("BaseLvConfig").Values)
        {
            if (GameData.Int(levelRow, "_iBaseExp") == 0)
                max = Math.Min(max, (int)GameData.Int(levelRow, "_iID"));
        }
        return max != int.MaxValue ? max : 100;
    }

    // The server level on today's server day, 0 when no day source is set.
    public int ServerLevel()
    {
        var day = ServerDay;
        return day is null ? 0 : ServerLevelOn(day());
    }

    // The server level on a given server day; days outside the table yield 0. The table is built once.
    internal int ServerLevelOn(int day)
    {
        var levels = _serverLevels ??= BuildServerLevels();
        return day >= 1 && day < levels.Length ? levels[day] : 0;
    }

    private int[] BuildServerLevels()
    {
        var lastDay = 0;
        foreach (var guardRow in _data.Table("BaseLvLimitConfig").Values)
            lastDay = Math.Max(lastDay, (int)GameData.Int(guardRow, "_iDay"));
        // The array is indexed by day, so index 0 stays unused. Days without a row yield level 0.
        var levels = new int[lastDay + 1];
        for (var day = 1; day <= lastDay; day++)
            levels[day] = _data.Row("BaseLvLimitConfig", 10000 + day) is { } limitRow
                ? (int)GameData.Int(limitRow, "_iServerLv") : 0;
        return levels;
    }

    // The pursue table of BaseExpAddConfig: gap-minimum ascending, first row whose
    // gap admits the difference wins; no row = 0. The table is built once.
    public long PursueExpPercent(int level, int serverLevel)
    {
        // The lookup finds the first row, in gap order, whose gap is at least level minus server
        // level. A negative gap is a player below the server level. Example: gaps [-20, -10, -5]
        // and a player 12 below (gap -12) take the -10 row's percent; a player 3 below takes
        // nothing.
        var (gaps, percents) = _pursue ??= BuildPursue();
        var gap = (long)level - serverLevel;
        var low = 0;                                 // first row whose gap admits the difference
        var high = gaps.Length;
        while (low < high)
        {
            // The unsigned shift keeps the midpoint from overflowing when low plus high passes
            // int.MaxValue.
            var mid = (low + high) >>> 1;
            if (gaps[mid] < gap) low = mid + 1; else high = mid;
        }
        return low < gaps.Length ? percents[low] : 0;
    }

    private (long[] Gaps, long[] Percents) BuildPursue()
    {
        var rows = _data.Table("BaseExpAddConfig").Values
            .Select(r => (Gap: GameData.Int(r, "_iBaseLvGap"), Percent: GameData.Int(r, "_iPursueExpAdditionPercent")))
            .OrderBy(r => r.Gap).ToArray();
        return (rows.Select(r => r.Gap).ToArray(), rows.Select(r => r.Percent).ToArray());
    }

    // The base-EXP bonus of the pursuit: base * percent / 10000 on top of the base.
    public long WithPursueBonus(int level, long baseExp)
    {
        if (baseExp <= 0) return baseExp;
        var percent = PursueExpPercent(level, ServerLevel());
        // percent is in hundredths of a percent. For example, 1000 base EXP at 2500 gives 1000 +
        // 250 = 1250. checked throws on overflow.
        return percent > 0 ? checked(baseExp + (baseExp * percent) / 10000) : baseExp;
    }

    // Base EXP converted to Job EXP: base * BaseToJobConversionPercent / 10000.
    public long JobExpFromBase(long baseExp) =>
        baseExp > 0 && _data.Table("PublicParamConfig").TryGetValue("BaseToJobConversionPercent", out var conversion)
            ? checked(baseExp * (long)(GameData.Number(conversion) ?? 0)) / 10000 : 0;
}
