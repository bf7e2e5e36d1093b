/*
 * Handles the adventure-style activity requests of a game session: season pre-donations and their
 * rewards, fragment gathering (asks, status checks, crafting, progress rewards, sends), journey
 * dungeon victories and world exploration fills. Most handlers serialize on the session's
 * ActivityGate, check the activity with ActivityError, apply changes to a clone of
 * session.NewActivities and hand that clone to CommitAdventureAsync. CommitAdventureAsync forwards
 * to CommitAsync and attaches an escrow economy intent named after the calling method. Replies go
 * out by numeric message id after the gate is released, and a failed fragment request first sends
 * a common error notice on id 2.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    /// <summary>
    /// Returns true when the victory is already recorded or the act completion returns 0, and false
    /// when activity 112 is not loaded or the victory does not match its current state.
    /// </summary>
    private async Task<bool> JourneyDungeonWonAsync(
        GameSession session, DungeonService.JourneyVictory victory,
        Action<RoleItemPlanBuilder> persist, Action committed)
    {
        // With an owner registry, the gate is entered together with a whole-role reservation;
        // without one, owner stays null and the gate is awaited directly below. The inner finally
        // releases ActivityGate on both paths.
        var owner = session.Owners is null ? null :
            await session.Owners.EnterWithGateAsync(
                "dungeon/journey-activity", session.ActivityGate,
                [ReservationKey.Role(session.Role.Id, "WholeRole")]);
        try
        {
            if (owner is null) await session.ActivityGate.WaitAsync();
            try
            {
                if (!session.ActivitiesReady ||
                    session.NewActivities?.ActivityInfo.TryGetValue(112, out var info) != true)
                    return false;
                // The victory must carry the same playbook and the same start and end times as the
                // live activity, so a victory tied to another activity window is rejected.
                if (info.Playbook != victory.PlayBook ||
                    info.CurStartTime != victory.ActivityStart ||
                    info.CurEndTime != victory.ActivityEnd) return false;
                var progress = Journey(session, 112);
                // An act that is already completed is only acknowledged. The persist callback runs
                // in its own transaction and committed fires after the commit, so a repeated
                // victory report still returns true without a second completion.
                if (progress.CompleteAct.ContainsKey(victory.ActId))
                {
                    var acknowledge = _roles.NewTransaction(); persist(acknowledge);
                    await _roles.CommitAsync(
                        acknowledge, "dungeon/journey-acknowledge",
                        _ => committed());
                    return true;
                }
                // The player must still be on the reported node, the act must be one of the
                // current acts, and the act's boss scene must equal the scene the victory came
                // from.
                if (progress.CurNodeId != victory.NodeId ||
                    !progress.CurActIds.ContainsKey(victory.ActId) ||
                    _data.Row("JourneyActConfig", victory.ActId) is not { } act ||
                    JourneyBossScene(act) != victory.SceneEntry) return false;
                var result = await CompleteJourneyAsync(
                    session, 112, new()
                    {
                        CompleteId = victory.ActId,
                        Type = Romsg.EJourneyCompleteType.Act
                    }, true, persist, committed, victory.Source);
                return result == 0;
            }
            finally { session.ActivityGate.Release(); }
        }
        finally { owner?.Dispose(); }
    }

    private void InitializeAdventureServices(
        AccountStore accountStore, ItemStore itemStore)
    {
    }

    /// <summary>
    /// The donation bucket key is the activity's cycle start time, the role's area and today's
    /// local date as a DayNumber. The indexer throws if the id is missing, so callers run
    /// ActivityError first.
    /// </summary>
    private (long Cycle, int Area, long Day) PreKey(GameSession session, long id) =>
        (session.NewActivities!.ActivityInfo[id].CycleStartTime, session.Role.Area,
         DateOnly.FromDateTime(_clock.GetLocalNow().Date).DayNumber);

    private (long Score, long Today, long Submitters) PreTotals(GameSession session, long id)
    {
        var (cycle, area, day) = PreKey(session, id);
        // Score is read as area progress, Today as the role's own progress today, and Submitters
        // as today's submitter count, as PreGetDataAsync maps them.
        var totals = _accounts.ReadSync(new AdventurePreTotalsReadPlan(
            id, cycle, area, day, session.Role.Id));
        return (totals.Score, totals.Today, totals.Submitters);
    }

    public async Task PreSubmitAsync(GameSession session, Romsg.NewActivityPreSubmitItemReq req)
    {
        var res = new Romsg.NewActivityPreSubmitItemResp();
        await session.ActivityGate.WaitAsync();
        try
        {
            res.Result = ActivityError(session, req.ActivityID, 2, false);
            if (res.Result == 0)
            {
                // Only 1 to 1,000,000 items per request are accepted, which bounds the product
                // with PreCrystalScore computed below.
                if (req.Num < 1 || req.Num > 1_000_000) res.Result = ErrorCodes.Parameter;
                else
                {
                    var next = session.NewActivities!.Clone();
                    var state = next.ActivityTypeState[2]
                        .ActivityState[req.ActivityID].SelfData.SeasonPre;
                    // checked makes an overflowing score throw OverflowException instead of
                    // wrapping to a negative value.
                    state.Score = checked(state.Score + req.Num * PreCrystalScore);
                    var (cycle, area, day) = PreKey(session, req.ActivityID);
                    // Removes Num PreCrystal items and records the donation under the same cycle,
                    // area and day tuple that PreTotals reads, with the added score and the item
                    // count.
                    res.Result = await CommitAdventureAsync(session, next, costs: new[]
                    {
                        (PreCrystal, checked((int)req.Num))
                    }, extra: null, runtime: null, persist: tx => tx.Add(
                        new ActivityPreDonationPlan(req.ActivityID, cycle, area, day,
                            session.Role.Id, req.Num * PreCrystalScore, req.Num)));
                    // Num is echoed only when the commit returned 0.
                    if (res.Result == 0) res.Num = req.Num;
                }
            }
        }
        finally { session.ActivityGate.Release(); }
        await session.SendGameAsync(82960, res);
    }

    public async Task PreGetDataAsync(GameSession session, Romsg.NewActivityPreGetDataReq req)
    {
        var res = new Romsg.NewActivityPreGetDataResp();
        await session.ActivityGate.WaitAsync();
        try
        {
            res.Result = ActivityError(session, req.ActivityID, 2, false);
            if (res.Result == 0)
            {
                var (score, today, submitters) = PreTotals(session, req.ActivityID);
                res.AreaProgress = score;
                res.SelfTodayProgress = today;
                res.TodaySubmitRoleNum = submitters;
                // Whether the role submitted today is inferred from its own progress today being
                // positive.
                res.IsTodaySubmit = today > 0;
            }
        }
        finally { session.ActivityGate.Release(); }
        await session.SendGameAsync(82961, res);
    }

    public async Task PreReceiveAsync(GameSession session, Romsg.NewActivityPreReceiveRewardReq req)
    {
        var res = new Romsg.NewActivityPreReceiveRewardResp();
        await session.ActivityGate.WaitAsync();
        try
        {
            res.Result = ActivityError(session, req.ActivityID, 2, false);
            if (res.Result == 0)
            {
                // Reward thresholds are compared against the area-wide score, not the role's own.
                var score = PreTotals(session, req.ActivityID).Score;
                // Duplicates are dropped here and then rejected below through the length check:
                // [5, 5] gives one distinct id against a request count of 2, so the result is
                // DataNotFound.
                var requested = req.RewardIDs.Distinct().ToArray();
                var configs = requested.Select(id => _data.Row("SeasonPreProgressRewardConfig", id)).ToArray();
                var current = session.NewActivities!.ActivityTypeState[2]
                    .ActivityState[req.ActivityID].SelfData.SeasonPre;
                // Every listed condition produces DataNotFound: an empty request, duplicate ids,
                // an unknown row, a row for another activity, an area score below the row's
                // _iEndType, or a reward already received.
                if (requested.Length == 0 || requested.Length != req.RewardIDs.Count ||
                    configs.Any(r => r is not { } row || GameData.Int(row, "_iActivityid") != req.ActivityID ||
                        score < GameData.Int(row, "_iEndType")) ||
                    requested.Any(id => current.ReceivedRewardIDs.ContainsKey(id)))
                    res.Result = ErrorCodes.DataNotFound;
                else
                {
                    var next = session.NewActivities.Clone();
                    var state = next.ActivityTypeState[2]
                        .ActivityState[req.ActivityID].SelfData.SeasonPre;
                    // Each received reward id is stamped with the current time, so a repeat claim
                    // is caught by the ReceivedRewardIDs check above.
                    foreach (var id in requested) state.ReceivedRewardIDs[id] = Now;
                    res.Result = await CommitAdventureAsync(session, next,
                        configs.Select(r => GameData.Int(r!.Value, "_iReward")));
                    if (res.Result == 0) res.ReceiveSuccessIDs.AddRange(requested);
                }
            }
        }
        finally { session.ActivityGate.Release(); }
        await session.SendGameAsync(82962, res);
    }

    public Task FragmentAskAsync(GameSession session, Romsg.NewActivityFragmentGatherAskReq req) =>
        FragmentDirectAsync(session, 82963, req, new Romsg.NewActivityFragmentGatherAskResp(),
            async r => await FragmentAskCoreAsync(session, 105, req, r));

    private async Task<int> FragmentAskCoreAsync(GameSession session, long activityId,
        Romsg.NewActivityFragmentGatherAskReq req, Romsg.NewActivityFragmentGatherAskResp res)
    {
        var err = ActivityError(session, activityId, 5, false);
        if (err != 0) return err;
        // Only item ids listed in FragmentItems can be asked for.
        if (!FragmentItems.Any(i => i == req.ItemConfigID)) return ErrorCodes.Parameter;
        var next = session.NewActivities!.Clone();
        var fragment = next.ActivityInfo[activityId].ActivityParam.FragmentGather;
        // Next local midnight as Unix seconds. The UTC offset is taken for that midnight itself,
        // so a daylight-saving change during the day still yields the correct instant.
        var expire = new DateTimeOffset(_clock.GetLocalNow().Date.AddDays(1),
            _clock.LocalTimeZone.GetUtcOffset(_clock.GetLocalNow().Date.AddDays(1))).ToUnixTimeSeconds();
        // Once the stored day has expired, the daily counters are replaced with a fresh record
        // that expires at the next midnight.
        if (fragment.DailyData.ExpireTs <= Now)
            fragment.DailyData = new Romsg.FragmentGatherDaily { ExpireTs = expire };
        // At most 20 asks are allowed per day; the 21st returns 161 and changes nothing.
        if (fragment.DailyData.AskTimes >= 20) return 161;
        var nextRuntime = CloneRuntime(session);
        // A random positive id is drawn and redrawn until it is not already a key in the runtime
        // asks.
        var ask = Random.Shared.NextInt64(1, long.MaxValue);
        while (nextRuntime.AdventureFragmentAsks.ContainsKey(ask))
            ask = Random.Shared.NextInt64(1, long.MaxValue);
        nextRuntime.AdventureFragmentAsks[ask] = new()
        {
            Owner = session.Role.Id, Item = checked((int)req.ItemConfigID), Created = Now
        };
        fragment.ReqID++;
        fragment.DailyData.AskTimes++;
        // The activity clone and the runtime clone are committed together, and the ask id and item
        // are written into the reply only after that commit succeeds.
        err = await CommitAdventureAsync(session, next, runtime: nextRuntime);
        if (err != 0) return err;
        res.AskID = ask;
        res.ItemConfigID = req.ItemConfigID;
        return err;
    }

    public async Task FragmentAskFinishedAsync(
        GameSession session, Romsg.NewActivityFragmentGatherAskFinishedReq req)
    {
        // Without loaded activities, an owner or an attachment, the request goes through the plain
        // gated path. Otherwise it runs inside the social scope keyed on the target user and the
        // ask id.
        if (!session.ActivitiesReady || session.Owner is null || session.Attachment is null)
        {
            await FragmentDirectAsync(session, 82967, req, new Romsg.NewActivityFragmentGatherAskFinishedResp(),
                async r => await FragmentAskFinishedCoreAsync(
                    session, 105, req, r));
            return;
        }
        var scope = await EnterSocialWithGateAsync(
            session, req.UserID, "activity/fragment-status", req.AskID);
        var response = new Romsg.NewActivityFragmentGatherAskFinishedResp();
        int error;
        try
        {
            error = await FragmentAskFinishedCoreAsync(
                session, 105, req, response);
        }
        finally { session.ActivityGate.Release(); scope.Dispose(); }
        if (error != 0)
            await session.SendGameAsync(2,
                new Romsg.CommonErrorNtf { ErrorCode = error });
        await session.SendGameAsync(82967, response);
    }

    private async Task<int> FragmentAskFinishedCoreAsync(
        GameSession session, long activityId,
        Romsg.NewActivityFragmentGatherAskFinishedReq req,
        Romsg.NewActivityFragmentGatherAskFinishedResp res)
    {
        var err = ActivityError(session, activityId, 5, false);
        if (err != 0) return err;
        // Both the target user id and the ask id must be positive.
        if (req.UserID <= 0 || req.AskID <= 0) return ErrorCodes.Parameter;
        var owner = await PinSocialRecipientAsync(req.UserID);
        // The target must resolve as a social recipient, exist as a role, and share the asking
        // role's area.
        if (owner is null || await _roles.GetAsync(req.UserID) is not { } target ||
            target.Area != session.Role.Area) return ErrorCodes.Parameter;
        byte[]? raw;
        var online = AttachedSocialSession(owner);
        // If the target's session is attached, its in-memory runtime is used. Otherwise the stored
        // activity_runtime blob is read, and a missing blob or a JSON null gives an empty state.
        raw = online is null
            ? (await _accounts.ReadAsync(new RoleBlobSnapshotRead(
                req.UserID, "activity_runtime"))).Value
            : null;
        var loaded = online?.ActivityRuntime ?? (raw is null ? new() :
            JsonSerializer.Deserialize<ActivityRuntimeState>(raw) ?? new());
        // The ask must exist and belong to the named user. Only its Finished flag is reported, and
        // nothing is committed.
        if (!loaded.AdventureFragmentAsks.TryGetValue(
            req.AskID, out var fragmentAsk) ||
            fragmentAsk.Owner != req.UserID) return ErrorCodes.Parameter;
        res.IsFinished = fragmentAsk.Finished;
        return 0;
    }

    public Task FragmentCraftAsync(GameSession session, Romsg.NewActivityFragmentGatherCraftReq req) =>
        FragmentDirectAsync(session, 82965, req, new Romsg.NewActivityFragmentGatherCraftResp(),
            r => FragmentCraftCoreAsync(session, 105, r));

    /// <summary>
    /// Consumes one of each FragmentItems entry, counts one finished craft and rerolls the seed. On
    /// success Level is always set to 1.
    /// </summary>
    private async Task<int> FragmentCraftCoreAsync(GameSession session, long activityId,
        Romsg.NewActivityFragmentGatherCraftResp res)
    {
        var err = ActivityError(session, activityId, 5, false);
        if (err != 0) return err;
        var next = session.NewActivities!.Clone();
        var fragment = next.ActivityInfo[activityId].ActivityParam.FragmentGather;
        fragment.ProgressFinish++;
        fragment.Seed = Random.Shared.Next();
        err = await CommitAdventureAsync(session, next,
            costs: [.. FragmentItems.Select(i => (i, 1))]);
        if (err == 0) res.Level = 1;
        return err;
    }

    public Task FragmentProgressAsync(GameSession session, Romsg.NewActivityFragmentGatherProgressReq req) =>
        FragmentDirectAsync(session, 82966, req, new Romsg.NewActivityFragmentGatherProgressResp(),
            _ => FragmentProgressCoreAsync(session, 105, req));

    private async Task<int> FragmentProgressCoreAsync(GameSession session, long activityId,
        Romsg.NewActivityFragmentGatherProgressReq req)
    {
        var err = ActivityError(session, activityId, 5, false);
        if (err != 0) return err;
        // GatherTimes is used as the id of a progress reward row, and the row must belong to this
        // activity.
        if (_data.Row("SeasonPrepProgressReward", req.GatherTimes) is not { } rowValue ||
            GameData.Int(rowValue, "_iActivityid") != activityId) return ErrorCodes.Parameter;
        var next = session.NewActivities!.Clone();
        var fragment = next.ActivityInfo[activityId].ActivityParam.FragmentGather;
        var target = GameData.Int(rowValue, "_iEndType");
        // A claim needs ProgressFinish at or above the row's target and ProgressAward below it.
        // With finish 5 and award 3, a target-4 row is granted and award becomes 4; a target-3 row
        // is then refused, so claiming a higher target first blocks the lower ones.
        if (fragment.ProgressFinish < target || fragment.ProgressAward >= target)
            return ErrorCodes.DataNotFound;
        fragment.ProgressAward = checked((int)target);
        return await CommitAdventureAsync(session, next,
            awardIds: [GameData.Int(rowValue, "_iReward")]);
    }

    public async Task FragmentSendAsync(GameSession session, Romsg.NewActivityFragmentGatherSendReq req)
    {
        if (!session.ActivitiesReady || session.Owner is null || session.Attachment is null)
        {
            await FragmentDirectAsync(session, 82964, req, new Romsg.NewActivityFragmentGatherSendResp(),
                async _ => await FragmentSendCoreAsync(
                    session, 105, req));
            return;
        }
        var scope = await EnterSocialWithGateAsync(
            session, req.ToUserID, "activity/fragment-send", req.AskID);
        // The finally first disposes the notices and releases the gate and the scope, then flushes
        // the collected notices. A flush failure is only logged, so the reply is still sent.
        var notices = new OwnerNotices(scope.Context);
        int error;
        try
        { error = await FragmentSendCoreAsync(
            session, 105, req); }
        finally
        {
            notices.Dispose();
            session.ActivityGate.Release();
            scope.Dispose();
            try { await notices.FlushAsync(); }
            catch (Exception ex)
            { _log.LogWarning(ex, "Committed fragment notice failed for {Role}",
                session.Role?.Id); }
        }
        if (error != 0)
            await session.SendGameAsync(2,
                new Romsg.CommonErrorNtf { ErrorCode = error });
        // The reply is always an empty message; a failure is reported only through the error
        // notice above.
        await session.SendGameAsync(82964, new Romsg.NewActivityFragmentGatherSendResp());
    }

    public async Task WorldFillAsync(GameSession session, Romsg.WorldExplorationFillPhaseNodeReq req)
    {
        var res = new Romsg.WorldExplorationFillPhaseNodeRes();
        await session.ActivityGate.WaitAsync();
        try { res.Err = await WorldFillCoreAsync(session, ExplorationActivity, req); }
        finally { session.ActivityGate.Release(); }
        await session.SendGameAsync(83450, res);
    }

    /// <summary>
    /// Adventure rewards are not granted through the common claim path: the result is the activity
    /// error, or Parameter when the activity itself is valid.
    /// </summary>
    private Task<int> ClaimAdventureAsync(GameSession session, Romsg.NewActivityGetRewardCommonReq req)
    {
        var err = ActivityError(session, req.ActivityID, 0, false);
        return Task.FromResult(err != 0 ? err : ErrorCodes.Parameter);
    }

    /// <summary>
    /// An ItemConfig row with _iType 1 maps to a currency asset and any other type to an item. A
    /// missing row throws instead of guessing.
    /// </summary>
    private EconomyAsset AdventureAsset(int entry) =>
        new(GameData.Int(_data.Row("ItemConfig", entry) ??
            throw new InvalidOperationException(
                $"Adventure economy entry {entry} is not configured."), "_iType") == 1
                ? EconomyAssetKind.Currency
                : EconomyAssetKind.Item, entry);

    /// <summary>
    /// CallerMemberName names the intent after the caller, so FragmentCraftCoreAsync produces
    /// "activity/adventure/FragmentCraftCoreAsync". Journey commits pass journeySource and get no
    /// escrow intent. A missing account becomes an empty string and a missing role becomes 0.
    /// </summary>
    private Task<int> CommitAdventureAsync(
        GameSession session, Romsg.DBNewActivityInfo next,
        IEnumerable<long>? awardIds = null,
        IReadOnlyList<(int Key, int Value)>? costs = null,
        IEnumerable<AwardGrant>? extra = null,
        ActivityRuntimeState? runtime = null,
        Action<RoleItemPlanBuilder>? persist = null,
        bool stateLockHeld = false,
        Func<Task>? beforeSync = null,
        Action? committed = null,
        string? journeySource = null,
        [System.Runtime.CompilerServices.CallerMemberName] string command = "")
        => CommitAsync(session, next, awardIds, costs, extra, runtime, persist,
            stateLockHeld, beforeSync, committed, journeySource, null, journeySource is null ?
            new EscrowEconomyIntent("activity/adventure/" + command,
                session.Account ?? "", session.Role?.Id ?? 0, null, 0,
                EconomyReason.TradeEscrow) : null);

    /// <summary>
    /// A fragment request answered on its own id: the work runs under the activity gate, a
    /// failure is reported as a common error, and the reply follows either way.
    /// </summary>
    private async Task FragmentDirectAsync<TResp>(GameSession session, uint msgId, IMessage req, TResp resp,
        Func<TResp, Task<int>> work) where TResp : IMessage
    {
        int error;
        await session.ActivityGate.WaitAsync();
        try { error = await work(resp); }
        finally { session.ActivityGate.Release(); }
        if (error != 0)
            await session.SendGameAsync(2, new Romsg.CommonErrorNtf { ErrorCode = error });
        await session.SendGameAsync(msgId, resp);
    }

    private IReadOnlyList<MailService.Attachment> ResolveEveMailAttachments(
        GameSession session, IReadOnlyList<long> awardGroups)
    {
        // Each award group is resolved against the session's playbook, and all resulting grants
        // are flattened into one list.
        var grants = awardGroups.SelectMany(group => _awards.Resolve(
            session, group, Playbook(session)).Grants).ToArray();
        // Mail attachments carry only entry and count, so any grant with a bind type or an expiry
        // aborts the whole mail.
        if (grants.Any(g => g.BindType != 0 || g.ExpireTimeStamp != 0))
            throw new InvalidOperationException("Season Eve mail requires plain configured item rewards.");
        // Grants are merged per entry: two grants of entry 7 with counts 2 and 3 become a single
        // attachment of 5.
        return grants.GroupBy(g => g.Entry).Select(g =>
            new MailService.Attachment(g.Key, g.Sum(item => item.Count), 0)).ToArray();
    }

    /// <summary>
    /// The logging attribute generates the body of this partial method, which logs a failed
    /// treasure mail at warning level with its template and role.
    /// </summary>
    [Microsoft.Extensions.Logging.LoggerMessageAttribute(
        Level = Microsoft.Extensions.Logging.LogLevel.Warning,
        Message = "Treasure award mail {Template} for role {Role} failed")]
    private static partial void LogTreasureMailFailed(
        Microsoft.Extensions.Logging.ILogger logger, Exception error,
        int template, long role);
    internal long? TreasureOutcomeForTest { get; set; }
}
