/*
 * Maintains each player's per-activity calendar state. It builds and refreshes entries from
 * configuration rows, answers list and reward-claim requests, pushes projected activity data to
 * the client, and schedules the next moment the calendar must be recomputed. Refreshes work on a
 * clone of session.NewActivities, which SaveCalendarAsync writes to role storage and swaps into
 * the session only in the commit callback. Claim handling takes the session's activity gate,
 * refreshes and saves the calendar, validates with ActivityError, commits the reward on another
 * clone, then resyncs. After each await the deadline lease is rechecked, and the work stops
 * without a reply once it is no longer current.
 */
using System.Text.Json;

using Google.Protobuf;

using Romsg;

using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;
public sealed partial class NewActivityService
{
    /// <summary>
    /// Creates any missing type and activity records for each applicable definition, then rewrites
    /// each entry's window, state flags and timestamps at one captured time, so every entry in a
    /// pass agrees on now. It mutates the passed state in place, so callers hand it a clone.
    /// </summary>
    private void RefreshCalendar(GameSession session, DBNewActivityInfo state)
    {
        int playbook = Playbook(session);
        long now = Now;
        foreach (JsonElement definition in Definitions)
        {
            long id = GameData.Int(definition, "_iID"), type = GameData.Int(definition, "_iActivityType");
            if (!Applies(session, definition)) continue;
            // Type state is keyed by activity type, and activity state is keyed by id inside it,
            // so definitions of the same type share one type-state bucket.
            if (!state.ActivityTypeState.TryGetValue(type, out var typeState)) state.ActivityTypeState[type] = typeState = new PlayerActivityTypeState();
            if (!typeState.ActivityState.TryGetValue(id, out var rawState))
            {
                typeState.ActivityState[id] = rawState = new PlayerActivityState { SelfData = new PlayerActivitySelfData() };
                if (type == 2) rawState.SelfData.SeasonPre = new PlayerActivitySeasonPre();
            }
            if (!state.ActivityInfo.TryGetValue(id, out var info))
            {
                state.ActivityInfo[id] = info = new PlayerActivityInfo { ActivityParam = new PlayerActivityParam(), ActivityKey = id.ToString(), Playbook = playbook };
                // Type-specific payloads for types 3, 4 and 8 are created only when the entry is
                // first made; type 2 gets its SeasonPre on the activity state instead.
                if (type == 3) info.ActivityParam.LevelAward = new DBThreeDayData();
                if (type == 4) info.ActivityParam.FunctionPreview = new DBThreeDayData();
                if (type == 8) info.ActivityParam.SevenDay = new PlayerActivitySevenDay();
            }
            // Re-applied on every refresh so that records loaded from storage without these
            // sub-messages are still non-null for the code below.
            rawState.SelfData ??= new PlayerActivitySelfData();
            if (type == 2) rawState.SelfData.SeasonPre ??= new PlayerActivitySeasonPre();
            info.ActivityParam ??= new PlayerActivityParam();
            InitializeAdventure(session, definition, info);
            InitializePass(session, definition, info);
            InitializeMonthCard(session, definition, info);
            var window = _activityClock.ResolveActivity(definition, now, session.Role.CreateTime, playbook);
            bool gated = Gate(session, definition, state);
            // An activity counts as entered only when now is inside the resolved window and the
            // gate passes. A gated-out activity inside its window is reported as "_close" with
            // IsShielded set.
            bool entered = window.Contains(now) && gated;
            info.State = entered ? window.State : "_close";
            info.IsShielded = !gated;
            info.IsEnterComplete = entered;
            // Exit completion depends only on the window end, regardless of the gate.
            info.IsExitComplete = now >= window.End;
            info.CurStartTime = info.CycleStartTime = rawState.BeginTime = window.Start;
            info.CurEndTime = info.CycleEndTime = rawState.EndTime = window.End;
            info.StateInstance = info.ActivityInstance = window.Start;
            info.StateTimeStamps[window.State] = window.Start;
            // EnterTime keeps the first refresh at which the activity was entered and is not
            // overwritten later.
            if (entered && rawState.EnterTime == 0) rawState.EnterTime = now;
            // A seven-day login counts at most once per clock day. A zero LastLoginTime or a
            // stored day earlier than today adds one day, capped at 7, so 6 becomes 7 and 7 stays
            // 7. A clone is stored in SelfData so the two records do not share an instance.
            if (type == 8 && entered && info.ActivityParam.SevenDay is { } loginState && (loginState.LastLoginTime == 0 ||
                _activityClock.Day(loginState.LastLoginTime) < _activityClock.Day(now)))
            {
                loginState.LoginDays = Math.Min(7, loginState.LoginDays + 1);
                loginState.LastLoginTime = now;
                rawState.SelfData ??= new PlayerActivitySelfData();
                rawState.SelfData.SevenDay = loginState.Clone();
            }
            if (type == 20) info.ActivityParam.PronteraDefense = _defense.BuildPlayerState(session);
        }
    }

    /// <summary>
    /// The order of checks decides the error returned: readiness, then config existence and type
    /// match, then Applies, then Gate, then the time window, then the calendar entry. Because
    /// &amp;&amp; binds tighter than ||, allowInitializing waives only the ActivitiesReady check; a
    /// missing role, progress or activity data still fails. An expectedType of 0 skips the type
    /// check.
    /// </summary>
    private int ActivityError(GameSession session, long activityId, int expectedType = 0,
        bool allowInitializing = false)
    {
        if (!allowInitializing && !session.ActivitiesReady || session.Role is null ||
            session.Progress is null || session.NewActivities is null) return (int)ErrorCode.ActivityDataNotInit;
        if (_data.Row("NewActivityConfig", activityId) is not { } definition ||
            expectedType != 0 && GameData.Int(definition, "_iActivityType") != expectedType) return (int)ErrorCode.ActivityIllegality;
        if (!Applies(session, definition)) return (int)ErrorCode.ActivityNotOpen;
        if (!Gate(session, definition)) return (int)ErrorCode.ConditionNotMeet;
        if (!_activityClock.ResolveActivity(definition, Now, session.Role.CreateTime, Playbook(session)).Contains(Now))
            return (int)ErrorCode.ActivityRewardOutOfTime;
        // A valid, open activity still fails until RefreshCalendar has created its entry, so after
        // Success callers can index ActivityInfo directly.
        if (!session.NewActivities.ActivityInfo.ContainsKey(activityId)) return (int)ErrorCode.ActivityNotOpen;
        return (int)ErrorCode.Success;
    }

    /// <summary>
    /// Reconciles first so the listed times reflect the current calendar. Definitions that apply
    /// but have no entry yet are left out of the response.
    /// </summary>
    public async Task ListAsync(GameSession session)
    {
        await ReconcileAsync(session);
        GetActivityListResp response = new();
        if (!session.ActivitiesReady || session.NewActivities is null) response.Result = (int)ErrorCode.ActivityDataNotInit;
        else foreach (JsonElement definition in Definitions.Where(row => Applies(session, row)))
            {
                long id = GameData.Int(definition, "_iID");
                if (!session.NewActivities.ActivityInfo.TryGetValue(id, out var info)) continue;
                response.ActivityList.Add(new NewActivityBaseInfo { Id = id, BeginTime = info.CycleStartTime, EndTime = info.CycleEndTime });
            }
        await session.SendGameAsync(GetList, response);
    }

    public async Task ClaimAsync(GameSession session, NewActivityGetRewardCommonReq req)
    {
        // Without a role there is no lease or gate to take, so the failure is answered at once.
        if (session.Role is null) { await session.SendGameAsync(NewActivityService.GetReward, new NewActivityGetRewardCommonResp { Result = (int)ErrorCode.ActivityDataNotInit }); return; }
        var lease = _deadlines.Capture(session);
        // When owners are configured the scoped entry is used; otherwise the session's activity
        // gate is awaited directly. The finally block releases the gate on both paths.
        var ownerScope = _loop.Owners is null ? null : await EnterLocalWithGateAsync(session, "activity/claim");
        if (ownerScope is null)
            await session.ActivityGate.WaitAsync();
        try
        {
            // Each return on a lease that is no longer current ends the request without sending
            // any response.
            if (!_deadlines.IsCurrent(session, lease)) return;
            if (session.ActivitiesReady && session.NewActivities is not null)
            {
                await SettleEveExpiredAsync(session, lease);
                if (!_deadlines.IsCurrent(session, lease)) return;
                // The calendar is refreshed and saved before validation, so ActivityError sees the
                // windows and entries as of this request.
                await RefreshCalendarAndSaveAsync(session);
            }
            int result = ActivityError(session, req.ActivityID);
            // The claim runs only on Success; otherwise the validation code itself becomes the
            // result.
            if (result == (int)ErrorCode.Success) result = await ClaimCoreAsync(session, req);
            if (!_deadlines.IsCurrent(session, lease)) return;
            // When activities are ready, a resync pushes the updated projection before the result
            // is sent, whether or not the claim succeeded.
            if (session.ActivitiesReady) await SyncAsync(session);
            if (!_deadlines.IsCurrent(session, lease)) return;
            await session.SendGameAsync(GetReward, new NewActivityGetRewardCommonResp { Result = result });
        }
        finally { session.ActivityGate.Release(); ownerScope?.Dispose(); }
    }

    /// <summary>
    /// Chooses the claim path by payload: an entry carrying seven-day data is a sign-in claim, and
    /// anything else goes to ClaimAdventureAsync. Indexing ActivityInfo here relies on
    /// ActivityError having confirmed the entry exists.
    /// </summary>
    private async Task<int> ClaimCoreAsync(GameSession session, NewActivityGetRewardCommonReq req)
    {
        PlayerActivitySevenDay? login = session.NewActivities!.ActivityInfo[req.ActivityID].ActivityParam.SevenDay;
        if (login is not null)
        {
            // Checks run in order: a missing reward row, an index already claimed, then too few
            // login days.
            if (_data.Row("SevenDaySignUpConfig", req.Index) is not { } loginReward) return 1511;
            if (login.RewardStatus.GetValueOrDefault(req.Index)) return (int)ErrorCode.ActivityTimeLimit;
            if (login.LoginDays < GameData.Int(loginReward, "_iRewardDate")) return (int)ErrorCode.ParamError;
            // The claim is applied to a clone and handed to CommitAsync together with the reward,
            // so session state changes only through that commit. The sign-in data is also copied
            // into the SevenLogin type state, keeping both records equal.
            DBNewActivityInfo next = session.NewActivities.Clone();
            next.ActivityInfo[req.ActivityID].ActivityParam.SevenDay.RewardStatus[req.Index] = true;
            next.ActivityTypeState[(long)ENewActivityType.SevenLogin].ActivityState[req.ActivityID].SelfData.SevenDay =
                next.ActivityInfo[req.ActivityID].ActivityParam.SevenDay.Clone();
            // The source key includes the cycle start, so the same index claimed in a later cycle
            // gives a different key. For activity 5, cycle start 1000 and index 3 the key is
            // "seven/5/1000/3".
            return await CommitAsync(session, next, [GameData.Int(loginReward, "_iRewardID")],
                source: $"seven/{req.ActivityID}/{next.ActivityInfo[req.ActivityID].CycleStartTime}/{req.Index}");
        }
        return await ClaimAdventureAsync(session, req);
    }

    /// <summary>
    /// Serves both level awards and function previews. The preview flag selects the expected
    /// activity type, the config table, the payload and the availability rule.
    /// </summary>
    private async Task<int> ClaimSimpleAsync(GameSession session, long activityId, long rewardId, bool preview = false)
    {
        int error = ActivityError(session, activityId, preview ? (int)ENewActivityType.FunctionPreview : (int)ENewActivityType.LevelAward);
        if (error != (int)ErrorCode.Success) return error;
        if (_data.Row(preview ? "FunctionPreviewConfig" : "LevelAwardConfig", rewardId) is not { } config) return 1511;
        var param = session.NewActivities!.ActivityInfo[activityId].ActivityParam;
        var state = preview ? param.FunctionPreview : param.LevelAward;
        if (state.AwardData.ContainsKey(rewardId)) return (int)ErrorCode.ActivityTimeLimit;
        // A preview row with a positive _iFunction is available once that function is open;
        // otherwise it falls back to a level check against _iLv. Level-award rows compare against
        // _iLevel, so at level 30 a row with _iLevel 30 qualifies and one with 31 does not.
        bool available = preview
            ? GameData.Int(config, "_iFunction") is > 0 and var function
                ? _functions.IsOpen(session, function)
                : session.Progress!.Level >= GameData.Int(config, "_iLv")
            : session.Progress!.Level >= GameData.Int(config, "_iLevel");
        if (!available) return (int)ErrorCode.ParamError;
        // The claim time is stored as the value, and the key's presence is what blocks a repeat
        // claim above.
        DBNewActivityInfo next = session.NewActivities.Clone();
        (preview ? next.ActivityInfo[activityId].ActivityParam.FunctionPreview : next.ActivityInfo[activityId].ActivityParam.LevelAward)
            .AwardData[rewardId] = Now;
        return await CommitAsync(session, next, [GameData.Int(config, "_iAwardID")],
            source: $"simple/{activityId}/{next.ActivityInfo[activityId].CycleStartTime}/{rewardId}");
    }

    /// <summary>
    /// Deep-copies the runtime state by a JSON round trip, so the copy shares no references with
    /// the session's instance.
    /// </summary>
    private static ActivityRuntimeState CloneRuntime(GameSession session) =>
        JsonSerializer.Deserialize<ActivityRuntimeState>(
            JsonSerializer.SerializeToUtf8Bytes(session.ActivityRuntime))!;

    /// <summary>
    /// Writes the calendar only when its serialized bytes differ from before, or when before is
    /// null. With initializeRuntime, the runtime blob is written even if the calendar is unchanged.
    /// </summary>
    private async Task SaveCalendarAsync(GameSession session, DBNewActivityInfo next,
        byte[]? before, bool initializeRuntime = false)
    {
        bool chapterChanged = false;
        // Chapter progress is updated for every exploration phase before serializing, so the saved
        // bytes include it. Using |= keeps processing every phase instead of stopping at the first
        // change.
        if (next.ActivityInfo.GetValueOrDefault(ExplorationActivity)?.ActivityParam
            ?.WorldExploration is { } exploration)
            foreach (var phase in exploration.PhaseInfos.Values)
                chapterChanged |= UpdateChapterProgress(session, phase);

        byte[]? bytes = next.ToByteArray();
        bool changed = before is null || !bytes.AsSpan().SequenceEqual(before);
        if (!changed && !initializeRuntime) return;

        var tx = _roles.NewTransaction();
        if (changed) tx.RoleBlob(session.Role!.Id, "new_activities", bytes);
        if (initializeRuntime) tx.RoleBlob(session.Role!.Id, "activity_runtime",
            JsonSerializer.SerializeToUtf8Bytes(session.ActivityRuntime));
        // session.NewActivities is replaced only inside the commit callback, so a failed
        // transaction leaves the live state as it was.
        await _roles.CommitAsync(tx, "activity/calendar", _ => session.NewActivities = next);
        // Task listeners hear of chapter changes only after the save, and only when activities are
        // ready.
        if (chapterChanged && session.ActivitiesReady) _tasks.OnStateChanged(session);
    }

    private async Task RefreshCalendarAndSaveAsync(GameSession session)
    {
        // The byte snapshot is taken before the clone is refreshed, giving SaveCalendarAsync a
        // baseline for detecting whether anything changed.
        byte[] before = session.NewActivities!.ToByteArray();
        DBNewActivityInfo next = session.NewActivities.Clone();
        RefreshCalendar(session, next);
        await SaveCalendarAsync(session, next, before);
    }

    /// <summary>
    /// Builds a client-facing projection from a clone of the saved calendar. Unconfigured or
    /// non-applicable entries are dropped and live defense and territory-war data are filled in,
    /// none of which touches session.NewActivities. The pushes then go out in a fixed order and
    /// stop as soon as the lease is no longer current.
    /// </summary>
    private async Task SyncAsync(GameSession session)
    {
        if (session.NewActivities is null) return;
        var lease = _deadlines.Capture(session);
        if (!_deadlines.IsCurrent(session, lease)) return;
        DBNewActivityInfo state = session.NewActivities.Clone();
        // Activity 118 has its defense state rebuilt on each sync instead of using the stored
        // copy.
        if (state.ActivityInfo.TryGetValue(118, out var defenseActivity))
            defenseActivity.ActivityParam.PronteraDefense = _defense.BuildPlayerState(session);
        // The keys are copied to an array first because entries are removed from the map inside
        // the loop.
        foreach (long id in state.ActivityInfo.Keys.ToArray())
            if (_data.Row("NewActivityConfig", id) is not { } definition || !Applies(session, definition))
                state.ActivityInfo.Remove(id);
        if (TerritoryWarState is { } buildWarState)
            foreach (var (id, info) in state.ActivityInfo)
                if (_data.Row("NewActivityConfig", id) is { } definition &&
                    GameData.Int(definition, "_iActivityType") == (long)ENewActivityType.TerritoryWar)
                    (info.ActivityParam ??= new PlayerActivityParam()).TerritoryWar = buildWarState(session);

        await SyncProjectionAsync(session, state, lease);
        if (!_deadlines.IsCurrent(session, lease)) return;

        // Only the first entry carrying exploration data, and likewise month-card data, is synced.
        // Clones are sent so the projection object is not shared.
        DBWorldExploration? exploration = state.ActivityInfo.Values.Select(info =>
            info.ActivityParam?.WorldExploration).FirstOrDefault(info => info is not null);
        if (exploration is not null)
            await CharacterService.SyncAsync(session, WorldExplorationSync, exploration.Clone());
        if (!_deadlines.IsCurrent(session, lease)) return;
        DBMonthCardInfo? monthCard = state.ActivityInfo.Values.Select(info =>
            info.ActivityParam?.MonthCard).FirstOrDefault(info => info is not null);
        if (monthCard is not null)
            await CharacterService.SyncAsync(session, MonthCardSync, monthCard.Clone());
        if (!_deadlines.IsCurrent(session, lease)) return;
        await SyncTreasureAsync(session, lease);
        if (!_deadlines.IsCurrent(session, lease)) return;
        if (session.ActivitiesReady)
        {
            await SyncConchesAsync(session);
            if (exploration is not null) await _life.SyncRestrictionsAsync(session);
            // Rescheduling happens only when activities are ready and after all pushes, so the
            // deadline matches the state just sent.
            ScheduleDeadline(session);
        }
        // Change listeners run even when activities are not ready, but only if every lease check
        // above passed.
        foreach (var changed in ProjectionChanged) changed(session);
    }

    public Task ReconcileAsync(GameSession session)
        => ReconcileAsync(session, null);

    private async Task SyncServerDayAsync(GameSession session)
    {
        // Server days are 1-based whole days since ServerOpen. With ServerOpen 0 and Now 90000,
        // 90000/86400 is about 1.04, which floors to 1 and gives day 2. The client message and
        // function sync go out only when this number changes.
        long day = (long)Math.Floor((Now - _activityClock.ServerOpen) / (double)TimeSpan.SecondsPerDay) + 1;
        if (session.ActivityServerDay == day) return;
        session.ActivityServerDay = day;
        await session.SendGameAsync(30130, new ServerBasicInfo
        {
            ServerOpenTime = (ulong)_activityClock.ServerOpen,
            ServerLogicTime = (ulong)Now
        });
        await _functions.SyncAsync(session);
    }

    /// <summary>
    /// Requests a reconcile on the runtime loop. A call from off the loop is reposted and proceeds
    /// only if the session still has the same role and account entity serial, so a later login does
    /// not inherit the request.
    /// </summary>
    private void QueueRefresh(GameSession session)
    {
        if (!session.ActivitiesReady) return;
        if (!_loop.IsOnLoop)
        {
            var role = session.Role; int serial = session.AccountEntitySerial;
            _loop.PostRuntime(() =>
            {
                if (ReferenceEquals(session.Role, role) && session.AccountEntitySerial == serial) QueueRefresh(session);
                return Task.CompletedTask;
            }, nameof(QueueRefresh));
            return;
        }
        var lease = _deadlines.Capture(session);
        // A zero attachment generation means there is nothing attached to refresh.
        if (lease.AttachmentGeneration == 0) return;
        var queuedKey = (session, lease.AttachmentGeneration);
        // The key is the session and its attachment generation, so repeated requests before the
        // posted reconcile runs collapse into one. Removing it in finally lets a later request
        // queue again even if the reconcile throws.
        lock (_queued) { if (!_queued.Add(queuedKey)) return; }
        _loop.PostRuntime(async () =>
        {
            try { if (_deadlines.IsCurrent(session, lease)) await ReconcileAsync(session); }
            finally { lock (_queued) _queued.Remove(queuedKey); }
        }, nameof(QueueRefresh));
    }

    public void InvalidateProjection(GameSession session) => QueueRefresh(session);

    /// <summary>
    /// Finds the earliest future boundary at which this session's projection could change and arms
    /// one deadline for it. If the stored projection already disagrees with the clock, the deadline
    /// is set to now instead; with nothing ahead it is cancelled.
    /// </summary>
    private void ScheduleDeadline(GameSession session)
    {
        if (session.Role is null || session.NewActivities is null || session.ActivityRuntime is null)
        {
            _deadlines.Cancel(session, DeadlineKey);
            return;
        }
        long now = Now, next = long.MaxValue;
        // Only strictly future times are kept, and the smallest one wins.
        void Consider(long seconds) { if (seconds > now && seconds < next) next = seconds; }
        bool recalculate = false;
        // A server day different from the one last sent means a refresh is already due.
        if (session.ActivityServerDay != (long)Math.Floor((now - _activityClock.ServerOpen) / (double)TimeSpan.SecondsPerDay) + 1)
            recalculate = true;
        int playbook = Playbook(session);
        if (session.NewActivities.ActivityInfo.ContainsKey(ExplorationActivity)) next = NoteDrops.Day().End;
        bool dailyLimits = false;
        // Definitions outside the current playbook are skipped. The exception is the TerritoryWar
        // definition whose id is OverflowChestExp, in playbook 101, when territory-war state is
        // available.
        foreach (JsonElement definition in Definitions.Where(row => InBook(row, playbook) ||
            (TerritoryWarState is not null && playbook == 101 && GameData.Int(row, "_iID") == OverflowChestExp && GameData.Int(row, "_iActivityType") == (long)ENewActivityType.TerritoryWar)))
        {
            bool hasLiveActivity = Applies(session, definition);
            long id = GameData.Int(definition, "_iID"), type = GameData.Int(definition, "_iActivityType");
            var window = _activityClock.ResolveActivity(definition, now, session.Role.CreateTime, playbook);
            Consider(window.Start); Consider(window.End);
            if (hasLiveActivity)
            {
                // For an applicable activity, a missing entry, a moved window or a different state
                // string all mark the projection as out of date.
                if (!session.NewActivities.ActivityInfo.TryGetValue(id, out var projected)) recalculate = true;
                else
                {
                    bool entered = window.Contains(now) && Gate(session, definition);
                    if (projected.CycleStartTime != window.Start || projected.CycleEndTime != window.End ||
                        projected.State != (entered ? window.State : "_close")) recalculate = true;
                    // A new clock day since the last counted seven-day login also makes
                    // recalculation due at once.
                    if (type == (long)ENewActivityType.SevenLogin && entered && projected.ActivityParam?.SevenDay is { } login &&
                        _activityClock.Day(login.LastLoginTime) < _activityClock.Day(now)) recalculate = true;
                    if (type == (long)ENewActivityType.PronteraDefense &&
                        projected.ActivityParam?.PronteraDefense?.GlobalInfo is { } projectedDefense)
                    {
                        var phase = _defense.ProjectionPhase(now);
                        if (projectedDefense.CurRound != phase.Round || projectedDefense.CurIntensity != phase.Intensity)
                            recalculate = true;
                    }
                }
            }
            // World-exploration phase windows add boundaries unless open content runs with
            // perpetual windows. The end is considered one second past worldEnd.
            if (id == ExplorationActivity)
            {
                if (!_seasons.OpenContent.Enabled || !_seasons.OpenContent.PerpetualWindows)
                    foreach (var phase in ExplorePhaseConfig.All(_data))
                        if (phase.Activityid == id && WorldPhaseWindow(session, phase.Row, out long worldStart, out long worldEnd))
                        { Consider(worldStart); Consider(worldEnd + 1); }
            }
            if (type == (long)ENewActivityType.BattlePass || type == (long)ENewActivityType.SevenLogin || type == (long)ENewActivityType.MonthCard)
            {
                // While any battle pass, seven-login or month-card window is still running, the
                // start of the next local day becomes a boundary.
                if (window.End > now) dailyLimits = true;
            }
            long segmentConfig = GameData.Int(definition, "_iTimeLimitId");
            if (segmentConfig > 0) foreach (var segment in _activityClock.Segments(segmentConfig, now, playbook)) { Consider(segment.Start); Consider(segment.End); }
        }
        if (dailyLimits) Consider(StartOfLocalDay(_activityClock.Day(now) + 1));
        long serverDay = (long)Math.Floor((now - _activityClock.ServerOpen) / (double)TimeSpan.SecondsPerDay) + 1;
        // This is the next server-day boundary: on day 2 it is ServerOpen + 172800, the start of
        // day 3.
        Consider(_activityClock.ServerOpen + serverDay * TimeSpan.SecondsPerDay);
        // For activity 117, a cycle not yet settled schedules its end, and an end already passed
        // forces immediate recalculation.
        if (session.NewActivities.ActivityInfo.TryGetValue(117, out var eve) && eve.CycleStartTime > 0 &&
            session.ActivityRuntime.EveSettledCycleStart != eve.CycleStartTime)
        {
            Consider(eve.CycleEndTime);
            if (eve.CycleEndTime <= now) recalculate = true;
        }
        foreach (var card in session.NewActivities.ActivityInfo.Values.Select(info => info.ActivityParam?.MonthCard).OfType<DBMonthCardInfo>().SelectMany(cards => cards.Infos.Values))
        {
            Consider(card.ExpireTs);
            // An expired card that still has days left or an unclaimed daily award forces
            // recalculation, but only while the month-card activity validates. Passing
            // allowInitializing lets that check pass before activities are marked ready.
            if (card.ExpireTs <= now && (card.LastDays != 0 || !card.DayAward) &&
                ActivityError(session, MonthCardActivity, MonthCardType, true) == (int)ErrorCode.Success) recalculate = true;
        }
        var treasure = session.ActivityRuntime.AdventureTreasure;
        // A treasure run lasts three hours (10800 seconds) from Began. Its end is a boundary, and
        // an end already passed makes recalculation due now.
        if (treasure.PointId != 0) { Consider(treasure.Began + 3 * 60 * 60); if (treasure.Began + 3 * 60 * 60 <= now) recalculate = true; }
        if (session.NewActivities.ActivityInfo.ContainsKey(118)) Consider(_defense.NextProjectionBoundary(now));
        if (recalculate) next = now;
        if (next == long.MaxValue) { _deadlines.Cancel(session, DeadlineKey); return; }
        _deadlines.Set(session, DeadlineKey, DateTimeOffset.FromUnixTimeSeconds(next), OnDeadlineAsync, false, true);
    }

    /// <summary>
    /// Forces each ready session with a role to recompute at once by setting its deadline to the
    /// current time. When called off the loop, the work is reposted onto it.
    /// </summary>
    private void InvalidateAllSchedules()
    {
        if (!_loop.IsOnLoop)
        {
            _loop.PostRuntime(() => { InvalidateAllSchedules(); return Task.CompletedTask; }, nameof(InvalidateAllSchedules));
            return;
        }
        var now = _clock.GetUtcNow();
        foreach (var session in _sessions.All())
            if (session.ActivitiesReady && session.Role is not null)
                _deadlines.Set(session, DeadlineKey, now, OnDeadlineAsync, false, true);
    }
}
