/*
 * Syncs activity state to the client, creates orders for free products, lists first-recharge
 * awards and decides which requests need an owner scope or a reservation key. CreateOrderAsync
 * captures a deadline lease, holds the session's activity gate and calls PurchaseAsync.
 * PurchaseAsync prices the request through Recharge or Product, which run the month-card or pass
 * capacity checks. It then commits cloned state with an updated purchase record and reconciles
 * pass and month-card state. The lease is checked again after each await, and a stale lease ends
 * the handler without a reply.
 */
using System.Globalization;
using Google.Protobuf;
using Google.Protobuf.Collections;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    /// <summary>
    /// On the first sync for a session, a padded clone goes out before the real state, and the
    /// stored state is never changed. Each empty map that gets padding receives a single key 0
    /// entry. The real state is sent on every call unless the lease expired after the padded send.
    /// </summary>
    private async Task SyncProjectionAsync(GameSession session, DBNewActivityInfo state, DeadlineLease lease)
    {
        if (!session.Synced.ContainsKey(ActivitySync))
        {
            var snapshot = state.Clone();
            var changed = false;
            // Activity 118 gets a key 0 entry in its guild info and in each map's defense-guild
            // and contribution-board maps when those are empty.
            if (snapshot.ActivityInfo.TryGetValue(118, out var defenseActivity)
                && defenseActivity.ActivityParam?.PronteraDefense?.GlobalInfo is { } frontierGlobal)
            {
                if (frontierGlobal.GuildInfo.Count == 0)
                {
                    frontierGlobal.GuildInfo[0] = new();
                    changed = true;
                }

                foreach (var frontierMap in frontierGlobal.MapInfo.Values)
                {
                    if (frontierMap.DefenseGuilds.Count == 0)
                    {
                        frontierMap.DefenseGuilds[0] = false;
                        changed = true;
                    }

                    if (frontierMap.GuildContributionBoard.Count == 0)
                    {
                        frontierMap.GuildContributionBoard[0] = new();
                        changed = true;
                    }
                }
            }

            // Each world-exploration node with no items gets a key 0 with value 0.
            foreach (var explorationState in snapshot.ActivityInfo.Values.Select(a => a.ActivityParam?.WorldExploration).OfType<DBWorldExploration>())
            foreach (var node in explorationState.PhaseInfos.Values.SelectMany(p => p.NodeInfos.Values))
            {
                if (node.Items.Count > 0)
                    continue;

                node.Items[0] = 0;
                changed = true;
            }

            if (changed)
                await CharacterService.SyncAsync(session, ActivitySync, snapshot);
            // If the lease went stale during the padded send, the real state is skipped.
            if (!_deadlines.IsCurrent(session, lease))
                return;
        }

        await CharacterService.SyncAsync(session, ActivitySync, state);
    }

    public async Task LevelAwardAsync(GameSession session, GetThreeDayLevelAwardReq req)
    {
        // Without an owner scope the gate is waited on directly, and the finally releases it
        // whichever path was taken.
        using var scope = _loop.Owners == null ? null : await EnterLocalWithGateAsync(session, "activity/level-award");
        if (scope == null) await session.ActivityGate.WaitAsync();
        try
        {
            // The claim result code is returned to the client in the Placeholder field.
            int result = await ClaimSimpleAsync(session, 103, req.LevelAwardCfgId);
            await session.SendGameAsync(LevelAward, new GetThreeDayLevelAwardRsp { Placeholder = result });
        }
        finally { session.ActivityGate.Release(); }
    }

    public async Task FunctionPreviewAsync(GameSession session, GetThreeDayFunctionPreviewAwardReq req)
    {
        using var scope = _loop.Owners == null ? null : await EnterLocalWithGateAsync(session, "activity/function-preview");
        if (scope == null) await session.ActivityGate.WaitAsync();
        try
        {
            var result = await ClaimSimpleAsync(session, 104, req.FunctionPreviewCfgId, true);
            await session.SendGameAsync(FunctionPreviewAward, new GetThreeDayFunctionPreviewAwardRsp { Placeholder = result });
        }
        finally { session.ActivityGate.Release(); }
    }

    public async Task CreateOrderAsync(GameSession session, CreateOrderReq req)
    {
        var response = new CreateOrderResp { ChargeId = req.ChargeId, ChargeType = req.ChargeType };
        long firstCharge = 0;
        // Code 28 is sent when free products are off or no role is loaded.
        if (!_freeProducts || session.Role is null) response.Result = 28;
        else
        {
            var lease = _deadlines.Capture(session);
            using var scope = _loop.Owners == null ? null : await EnterLocalWithGateAsync(session, "activity/purchase");
            if (scope == null) await session.ActivityGate.WaitAsync();
            try
            {
                // With a stale lease the method returns and sends nothing at all.
                if (!_deadlines.IsCurrent(session, lease)) return;
                // The order id embeds the role id in invariant culture. PayResultAsync accepts
                // only ids with this exact "lansanix-{roleId}-" prefix.
                var order = $"lansanix-{session.Role.Id.ToString(CultureInfo.InvariantCulture)}-{Guid.NewGuid():N}";
                (response.Result, firstCharge) = await PurchaseAsync(session, req, order);
                if (response.Result == 0)
                {
                    response.OrderId = order;
                    response.OrderData = "{}";
                }
                // Here a stale lease drops the replies even though the purchase may already be
                // committed.
                if (!_deadlines.IsCurrent(session, lease)) return;
            }
            finally { session.ActivityGate.Release(); }
        }
        if (response.Result != 0) response.ErrMsg = ErrorText(response.Result);
        await session.SendGameAsync(CreateOrder, response);
        // A nonzero value comes only from Recharge, when this purchase earned a first-charge
        // award.
        if (firstCharge > 0) await session.SendGameAsync(FirstRechargeUpdate, new UpdateRechargeFirstAwardResp { RechargeId = firstCharge });
    }

    /// <summary>
    /// Role 42 gives the prefix "lansanix-42-". The trailing hyphen makes "lansanix-421-…" fail
    /// with code 2314.
    /// </summary>
    public Task PayResultAsync(GameSession session, PayResultReq req) => session.SendGameAsync(PayResult, new PayResultResp
    {
        Result = !_freeProducts ? 28 : session.Role != null && req.OrderId.StartsWith("lansanix-" + session.Role.Id.ToString(CultureInfo.InvariantCulture) + "-", StringComparison.Ordinal) ? 0 : 2314,
        OrderId = req.OrderId,
    });

    public Task FirstRechargeAwardsAsync(GameSession session)
    {
        var rsp = new GetRechargeFirstAwardResp();
        // Lists the PC recharge rows that have a first-charge award pair and no purchase with a
        // Total above zero, with ids in ascending order.
        if (_freeProducts && session.ActivityRuntime is { } runtime)
            rsp.IdList.AddRange(RechargeConfig.All(_data).Where(r => r.Platform == PcPlatform && r.FirstChargeAward.Length >= 2 && runtime.Purchases.GetValueOrDefault(PurchaseKey(ChargeRecharge, r.Id)) is not { Total: > 0 }).Select(r => r.Id).Order());
        else
            rsp.Result = 28;
        return session.SendGameAsync(FirstRechargeAward, rsp);
    }

    /// <summary>
    /// Charge type 2 with id 7 gives the key "2:7".
    /// </summary>
    private static string PurchaseKey(long chargeType, long id) => $"{chargeType}:{id}";
    /// <summary>
    /// Uses the first text key of the error row, then falls back to the code as an invariant string
    /// when the row, message or text is missing or empty.
    /// </summary>
    private string ErrorText(long code) => ErrorCodeConfig.Get(_data, code) is { Message: [{ } text, ..] } ? _data.Text(text) is { Length: > 0 } value ? value : code.ToString(CultureInfo.InvariantCulture) : code.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// The day number of the game day at the local clock time, which is what the purchase records
    /// store in Day.
    /// </summary>
    private long GameDayNumber => DateOnly.FromDateTime(DailyActivityService.GameDay(_clock.GetLocalNow().DateTime)).DayNumber;

    private async Task<(int, long)> PurchaseAsync(GameSession session, CreateOrderReq req, string order)
    {
        // Code 28 is returned when any activity state on the session is still unloaded.
        if (!session.ActivitiesReady || session.NewActivities == null || session.ActivityRuntime == null || session.Progress == null)
            return (28, 0);
        var key = PurchaseKey(req.ChargeType, req.ChargeId);
        var bought = session.ActivityRuntime.Purchases.GetValueOrDefault(key) ?? new();
        var today = GameDayNumber;
        // The daily count applies only when the record's Day is today. A record with Day 100 and
        // DayCount 3, read on day 101, counts as 0.
        var topUps = bought.Day == today ? bought.DayCount : 0;
        (int Result, List<AwardGrant> Grants, long FirstCharge) priced = req.ChargeType switch
        {
            ChargeRecharge => Recharge(req.ChargeId, bought, topUps),
            ChargeProduct => Product(session, req.ChargeId, bought, topUps),
            _ => (1001, [], 0),
        };
        if (priced.Result != 0) return (priced.Result, 0);
        // The new record goes into a runtime copy, and CommitAsync receives that copy, a clone of
        // NewActivities and the priced grants.
        var mutated = CloneRuntime(session);
        // A new day restarts DayCount at 1, because topUps was reset to 0.
        mutated.Purchases[key] = new PurchaseRecord { Total = bought.Total + 1, Day = today, DayCount = topUps + 1 };
        var result = await CommitAsync(session, session.NewActivities.Clone(), runtime: mutated, extra: priced.Grants, source: "purchase/" + order);
        // When the commit fails, reconciliation is skipped and no first charge is reported.
        if (result != 0) return (result, 0);
        await ReconcilePassAsync(session);
        await ReconcileMonthCardAsync(session);
        return (0, priced.FirstCharge);
    }

    /// <summary>
    /// The parameter today is the number of top-ups already made this game day, not a date.
    /// </summary>
    private (int Result, List<AwardGrant>, long FirstCharge) Recharge(long id, PurchaseRecord bought, int today)
    {
        // Code 1002 is returned when the row is missing, is not for the PC platform, or has an
        // invalid base award.
        if (RechargeConfig.Get(_data, id) is not { Platform: PcPlatform } price || Grant(price.Award) is not { } award)
            return (1002, [], 0);
        // The daily limit is at least 1. With a limit of 3 and 3 top-ups today, the result is
        // 1003. A configured 0 still allows one top-up.
        if (today >= Math.Max(1, _freeTopUpsPerDay)) return (1003, [], 0);
        // The first-charge award applies only when no purchase has ever been made and its pair is
        // valid.
        var first = bought.Total == 0 && Grant(price.FirstChargeAward) is not null;
        var grants = new List<AwardGrant>(1) { award };
        // The second grant is the first-charge award on the first purchase and the bonus
        // afterwards. Each is added only when valid.
        if (Grant(first ? price.FirstChargeAward : price.AwardBonus) is { } points) grants.Add(points);
        return (0, grants, first ? price.Id : 0);
    }

    /// <summary>
    /// The array needs at least two entries, both from 1 to int.MaxValue, and an ItemConfig row for
    /// the first. [5, 10] gives (5, 10), while [5, 0] or null gives null. Extra entries are
    /// ignored.
    /// </summary>
    private AwardGrant? Grant(long[]? pair) => pair is [{ } entry, { } value, ..] && entry is > 0 and <= int.MaxValue && value is > 0 and <= int.MaxValue && _data.Row("ItemConfig", pair[0]) is not null ? new((int)entry, (int)value) : null;

    private (int Result, List<AwardGrant> Grants, long FirstCharge) Product(GameSession session, long id, PurchaseRecord bought, int today)
    {
        if (ProductConfig.Get(_data, id) is not { Platform: PcPlatform } product) return (1002, [], 0);
        List<AwardGrant> grants;
        // A resolution exception and an empty grant list both map to code 2061.
        try { grants = [.. _awards.ResolveTask(session, product.Award, Playbook(session)).Grants]; }
        catch (AwardResolutionException) { return (2061, [], 0); }
        if (grants.Count == 0) return (2061, [], 0);
        // A gift pack can be bought once ever. Month cards and passes add capacity checks, and an
        // unknown type gives 1001.
        var result = product.Type switch
        {
            ProductGiftPack => bought.Total > 0 ? 6019 : 0,
            ProductMonthCard => MonthCardRoom(session, grants),
            ProductPass => PassRoom(session, grants, today),
            _ => 1001,
        };
        return (result, grants, 0);
    }

    private int MonthCardRoom(GameSession session, List<AwardGrant> grants)
    {
        var error = ActivityError(session, MonthCardActivity, MonthCardType);
        if (error != 0) return error;
        // Only cards whose item appears among the resolved grants are checked.
        var cards = MonthCardConfig.All(_data).Where(c => grants.Any(g => g.Entry == c.Item)).ToList();
        if (cards.Count == 0) return 1002;
        var state = session.NewActivities!.ActivityInfo[MonthCardActivity].ActivityParam.MonthCard.Infos;
        foreach (var card in cards)
        {
            // Remaining days count the unexpired stored days plus unused card items times their
            // days.
            var remaining = state.GetValueOrDefault(card.Id) is { } info && info.ExpireTs > Now ? info.LastDays : 0;
            remaining += Owned(session, (int)card.Item) * card.Day;
            // The total must stay below the limit. With 30 days remaining, a 30-day card and a
            // limit of 60, 60 >= 60 gives 1003, while 20 remaining passes.
            if (remaining + card.Day >= card.DayLimit) return 1003;
        }
        try
        {
            // Buy awards are appended to the caller's grant list, so they are committed with the
            // purchase.
            foreach (var card in cards.Where(c => c.BuyAward > 0))
                grants.AddRange(_awards.Resolve(session, card.BuyAward, Playbook(session)).Grants);
        }
        catch (AwardResolutionException) { return 2061; }
        return 0;
    }

    private int PassRoom(GameSession session, List<AwardGrant> grants, int today)
    {
        // Only passes whose activity is open for this session (ActivityError is 0) are considered.
        var eligible = BattlePassConfig.All(_data).Where(p => ActivityError(session, p.Id, PassType) == 0).ToList();
        var premium = eligible.Where(p => grants.Any(g => g.Entry == p.PremiumItemId)).ToList();
        var gifts = eligible.Where(p => grants.Any(g => g.Entry == p.GiftItemId)).ToList();
        if (premium.Count == 0 && gifts.Count == 0) return 8260;
        // Code 6019 is returned only when every matched premium pass is already held as an item or
        // flagged Premium.
        if (premium.Count > 0 && premium.All(p => Owned(session, (int)p.PremiumItemId) > 0 || session.NewActivities!.ActivityInfo[p.Id].ActivityParam.BattlePass.Premium)) return 6019;
        // A gift is refused once any top-up happened today or any matched gift item is held, so at
        // most one is allowed per game day.
        if (gifts.Count > 0 && (today > 0 || gifts.Any(p => Owned(session, (int)p.GiftItemId) > 0))) return 1003;
        return 0;
    }

    internal bool IsOfflineOwnerRequest(uint message, ReadOnlyMemory<byte> body)
    {
        if (message is 82964 or 82967)
            return true;
        if (message != Common)
            return false;

        // ParseFrom throws on malformed bytes. Only the three listed Common sub-requests count.
        var request = CommonActivityReq.Parser.ParseFrom(body.Span);
        return request.FragmentGatherSend is not null
            || request.FragmentGatherAskFinished is not null
            || request.BattlePassGift is not null;
    }

    internal bool IsEventOwnerRequest(uint message, ReadOnlyMemory<byte> body)
    {
        if (message is GetList or GetReward
            || message is LevelAward or FunctionPreviewAward)
            return true;
        if (message != Common)
            return false;

        var request = CommonActivityReq.Parser.ParseFrom(body.Span);

        // For activity 118, only donations, guild defense or an empty request qualify. Any other
        // 118 request returns false without the checks below.
        if (request.ActivityId == 118)
            return request.PronteraDefenseDonate is not null
                || request.PronteraDefenseGuildDefense is not null
                || request.ActivityCase == CommonActivityReq.ActivityOneofCase.None;

        // Because && binds tighter than ||, the NewActivityConfig type check applies only to
        // GetRewardCommon, which must target a type-8 activity.
        return request.LevelAwardGetReward is not null
            || request.FunctionPreviewGetReward is not null
            || request.GetRewardCommon is not null
                && _data.Row("NewActivityConfig", request.ActivityId) is { } definition
                && GameData.Int(definition, "_iActivityType") == 8
            || request.BattlePassClaimReward is not null
            || request.BattlePassMarkUnlockViewed is not null
            || request.BattlePassBuyLevel is not null
            || request.GainMonthCardDailyAward is not null;
    }

    internal ReservationKey[] LoginKeys(long roleId)
    {
        var saved = _roles.LoadNewActivities(roleId);
        // An unsaved role is read as empty state, which yields no keys.
        var state = saved == null ? new DBNewActivityInfo() : DBNewActivityInfo.Parser.ParseFrom(saved);
        // A single key is returned only when activity 117 has a started cycle. It is the write
        // form when settlement is near.
        return state.ActivityInfo.TryGetValue(117, out var eve) && eve.CycleStartTime > 0
            ? [EveKey(eve.CycleStartTime, EveSettlementNear(eve))]
            : [];
    }

    /// <summary>
    /// With an end of 1000 and a lead of 60, this is true from 940. An end of 0 is never near.
    /// </summary>
    private bool EveSettlementNear(PlayerActivityInfo eve) =>
        eve.CycleEndTime > 0 && Now >= eve.CycleEndTime - EveWriteLeadSeconds;

    /// <summary>
    /// The write form adds a "state" part to the entity key, and the read form is a shared entity
    /// key for the same cycle.
    /// </summary>
    private static ReservationKey EveKey(long cycle, bool writes) =>
        writes
            ? ReservationKey.Entity("activity_eve_global", $"117:{cycle}", "state")
            : ReservationKey.SharedEntity("activity_eve_global", $"117:{cycle}");

    /// <summary>
    /// Any activity 117 request writes. Otherwise a supplied loadedEnded decides. Failing both, the
    /// answer is true near settlement when the runtime's settled cycle differs, and that includes a
    /// null runtime.
    /// </summary>
    private bool EveWrites(GameSession session, CommonActivityReq? request, bool? loadedEnded) =>
        request?.ActivityId == 117 || (loadedEnded ?? (session.NewActivities?.ActivityInfo.TryGetValue(117, out var eve) == true && EveSettlementNear(eve)
            && session.ActivityRuntime?.EveSettledCycleStart != eve.CycleStartTime));

    internal ReservationKey? EveKeyFor(GameSession session, CommonActivityReq? request = null, long? loadedCycle = null, bool? loadedEnded = null)
    {
        // A cycle of 0, whether none was loaded or none was stored, gives no key.
        var cycle = loadedCycle ?? (session.NewActivities?.ActivityInfo.TryGetValue(117, out var eve) == true ? eve.CycleStartTime : 0);
        return cycle > 0 ? EveKey(cycle, EveWrites(session, request, loadedEnded)) : null;
    }
}
