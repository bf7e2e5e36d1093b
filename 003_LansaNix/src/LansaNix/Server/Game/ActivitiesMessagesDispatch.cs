/*
 * Wires activity-related client message ids to their services: the constructor stores nineteen
 * services, and Map registers admission predicates through AdmitRole and AdmitEconomic, then binds
 * each id to a handler. Most handlers parse the body with the matching request parser and await
 * one service call with the session. Some ids are shared and resolved at runtime: match start,
 * cancel and ready go to dungeonMatches or timedBattles, team reminders and confirmations try
 * timedBattles before dungeons, client dungeon events try training first, and 43504 is split by
 * which request field is set. The timed-battle admission predicate lives in the other part of this
 * partial class and repeats the match checks.
 */
using LansaNix.Server.Game.Messaging;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class ActivitiesMessages : IMessageModule
{
    /// <summary>
    /// Used twice near the end of Map: once to admit the id as a role request and once to bind its
    /// handler.
    /// </summary>
    const uint SetAutoBattle = 31054;

    private PraiseService praise;
    /// <summary>
    /// Serves the casual sign-up branch of 43504 and the dungeon team ids 30442 to 30451.
    /// </summary>
    private CasualBattleService casual;
    private DailyActivityService daily;
    private TowerService tower;
    private ValhallaService valhalla;
    private FlyingDragonService flyingDragon;
    private MonsterHuntService monsterHunt;
    private FirstHeartService firstHeart;
    /// <summary>
    /// Gets its own statistics and multi-dungeon ids, and also receives reminders, confirmations
    /// and client events that timedBattles or training decline.
    /// </summary>
    private DungeonService dungeons;
    /// <summary>
    /// Consulted through WantsEntry and Owns, both in Map and in IsTimedBattleOwnerRequest, to
    /// decide whether a shared match message goes here or to timedBattles.
    /// </summary>
    private DungeonMatchService dungeonMatches;
    private WildAfkService afk;
    /// <summary>
    /// Supplies two admission predicates as well as the pass panel and the activity handlers.
    /// </summary>
    private NewActivityService activities;
    private TimedEventService timedEvents;
    /// <summary>
    /// Receives match messages that dungeonMatches declines and gets first refusal on team
    /// reminders and confirmations before dungeons does.
    /// </summary>
    private TimedBattleService timedBattles;
    /// <summary>
    /// Used both as an admission predicate and for the RainbowKoiBet branch of 43504.
    /// </summary>
    private FestivalService festival;
    /// <summary>
    /// Supplies its own admission predicate and gets first refusal on client dungeon events.
    /// </summary>
    private TrainingService training;
    private LotteryService lottery;
    /// <summary>
    /// Filled from the constructor's genre parameter; it serves every genre id mapped below, all
    /// inside 82800 to 82828.
    /// </summary>
    private GenreService missionPlanner;
    /// <summary>
    /// Reached only through the GveHuntingQueryResult branch of 43504.
    /// </summary>
    private GuildHuntingService guildHunting;

    /// <summary>
    /// Only stores the services; no route exists until Map is called. Three parameters are stored
    /// under other names: dragon into flyingDragon, genre into missionPlanner and hunting into
    /// guildHunting.
    /// </summary>
    public ActivitiesMessages(
        PraiseService praise,
        CasualBattleService casual,
        DailyActivityService daily,
        TowerService tower,
        ValhallaService valhalla,
        FlyingDragonService dragon,
        MonsterHuntService monsterHunt,
        FirstHeartService firstHeart,
        DungeonService dungeons,
        DungeonMatchService dungeonMatches,
        WildAfkService afk,
        NewActivityService activities,
        TimedEventService timedEvents,
        TimedBattleService timedBattles,
        FestivalService festival,
        TrainingService training,
        LotteryService lottery,
        GenreService genre,
        GuildHuntingService hunting)
    {
        this.praise = praise;
        this.casual = casual;
        this.daily = daily;
        this.tower = tower;
        this.valhalla = valhalla;
        this.flyingDragon = dragon;
        this.monsterHunt = monsterHunt;
        this.firstHeart = firstHeart;
        this.dungeons = dungeons;
        this.dungeonMatches = dungeonMatches;
        this.afk = afk;
        this.activities = activities;
        this.timedEvents = timedEvents;
        this.timedBattles = timedBattles;
        this.festival = festival;
        this.training = training;
        this.lottery = lottery;
        this.missionPlanner = genre;
        this.guildHunting = hunting;
    }

    /// <summary>
    /// Each handler receives the session, the message id and the raw body and parses the body
    /// itself, so a body that fails to parse throws inside that handler, not at registration.
    /// </summary>
    public void Map(MessageRoutes routes)
    {
        // Inclusive range covering the whole genre block mapped below, including 82812, which does
        // not go through RunOwnedAsync.
        routes.AdmitEconomic(static id => id >= 82800 && id <= 82828);
        // 77014 is admitted as a role request and bound on the next line to the pass panel, which
        // ignores the body.
        routes.AdmitRole(static id => id == 77014);
        routes.Map(77014, "pass", (session, _, _) => activities.PassPanelAsync(session));
        // Inclusive range of the seven training ids mapped further down, 84061 to 84067.
        routes.AdmitEconomic(static id => id >= 84061 && id <= 84067);
        routes.AdmitEconomic(static id => id == 83410);
        // Predicate form with the body: activities decides from id and body whether it owns the
        // request, either as an offline request or as an event request.
        routes.AdmitEconomic((_, id, body) => activities.IsOfflineOwnerRequest(id, body) || activities.IsEventOwnerRequest(id, body));
        routes.AdmitEconomic((_, id, body) => festival.IsOwnerRequest(id, body));
        // A method group can be passed directly because the service predicate already takes
        // session, id and body, the same shape as IsTimedBattleOwnerRequest; the festival
        // predicate above is wrapped so that the session is dropped.
        routes.AdmitEconomic(timedEvents.IsOwnerRequest);
        // Defined in the other part of this class; it withholds match start, cancel and ready from
        // timedBattles when dungeonMatches would handle them.
        routes.AdmitEconomic(IsTimedBattleOwnerRequest);
        routes.AdmitEconomic(training.IsOwnerRequest);
        // The valhalla challenge is admitted as a role request, while pray, 83491 on the next
        // line, is admitted as economic.
        routes.AdmitRole(static id => id == 83490);
        routes.AdmitEconomic(static id => id == 83491);
        routes.AdmitEconomic(static id => id is 83622 or 83623);
        routes.AdmitEconomic(static id => id is 83500 or 83501);
        // Reads as the range 32801 to 32805, or 32807, or 32808, because 'and' binds tighter than
        // 'or' in the pattern; the tower routes below use ids from this set.
        routes.AdmitRole(static id => id is >= 32801 and <= 32805 or 32807 or 32808);
        // Dungeon statistics, hall of fame, blessing, job position and guide ids, plus the praise
        // id 82585, are role requests; the two claim ids 82587 and 82589 go to the economic
        // predicate on the next statement instead.
        routes.AdmitRole(static id => id is 30110 or 30114 or 30116 or 30117 or 30128 or 82583 or 82585 or
            82588 or 82590 or 82592);
        routes.AdmitEconomic(static id => id is 82587 or 82589);
        // Calls with codes: true pass no counterpart user id, unlike the calls that forward one
        // of the request's user ids.
        routes.Map(82800, "genre", async (session, msgId, body) =>
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.SeekAsync(session), codes: true));
        // The third argument to RunOwnedAsync is the counterpart id from the request, and its
        // field differs by request type: SeekUserId here and for 82802, 82803 and 82824,
        // SeekerUserId for 82804 and 82810, ResponseUserId for 82805 and 82813, and ResponseUserID
        // for 82809.
        routes.Map(82801, "genre", async (session, msgId, body) =>
        {
            // The request is parsed before RunOwnedAsync so the counterpart id can be passed in,
            // while the service call itself is deferred inside the lambda.
            var req = GenreResponserReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.RespondAsync(session, req), req.SeekUserId);
        });
        routes.Map(82802, "genre", async (session, msgId, body) =>
        {
            var req = GenreResponserSendPlanReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.SendRecommendationAsync(session, req), req.SeekUserId);
        });
        routes.Map(82803, "genre", async (session, msgId, body) =>
        {
            var req = GenreResponserSaveReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.SaveRecommendationAsync(session, req), req.SeekUserId);
        });
        routes.Map(82804, "genre", async (session, msgId, body) =>
        {
            var req = GenreResponserDeleteReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.DeleteRecommendationAsync(session, req), req.SeekerUserId);
        });
        routes.Map(82805, "genre", async (session, msgId, body) =>
        {
            var req = GenreSeekerDeleteReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.DeleteSeekerAsync(session, req), req.ResponseUserId);
        });
        routes.Map(82806, "genre", async (session, msgId, body) =>
        {
            // Plan switching passes neither a counterpart id nor codes, as do 82808, 82816, 82823
            // and 82825 to 82828.
            var req = SwitchGenrePlanReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.SwitchAsync(session, req));
        });
        // Like 82800, the code request runs with codes: true and no counterpart id.
        routes.Map(82807, "genre", async (session, msgId, body) =>
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.CodeAsync(session), codes: true));
        routes.Map(82808, "genre", async (session, msgId, body) =>
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.MyRecommendationsAsync(session)));
        routes.Map(82809, "genre", async (session, msgId, body) =>
        {
            var req = GenreGetAllOtherRecommendReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.OthersAsync(session, req), req.ResponseUserID);
        });
        routes.Map(82810, "genre", async (session, msgId, body) =>
        {
            var req = GenreGetMyRecConcretePlanReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.ConcreteAsync(session, req), req.SeekerUserId);
        });
        routes.Map(82813, "genre", async (session, msgId, body) =>
        {
            var req = GenreSeekerApplyPlanReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.ApplyRecommendationAsync(session, req), req.ResponseUserId);
        });
        routes.Map(82816, "genre", async (session, msgId, body) =>
        {
            var req = GenreChangePlanNameReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.RenameAsync(session, req));
        });
        routes.Map(82823, "genre", async (session, msgId, body) =>
        {
            var req = GenreGetPlanPropertyReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.PropertyAsync(session, req));
        });
        routes.Map(82824, "genre", async (session, msgId, body) =>
        {
            var req = GenreResponserNameSaveReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.RenameRecommendationAsync(session, req), req.SeekUserId);
        });
        routes.Map(82825, "genre", async (session, msgId, body) =>
        {
            var req = GenrePlanPowerReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.PowerAsync(session, req));
        });
        routes.Map(82826, "genre", async (session, msgId, body) =>
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.SeasonAsync(session)));
        routes.Map(82827, "genre", async (session, msgId, body) =>
        {
            var req = GenreAttrSettingSchoolReq.Parser.ParseFrom(body.Span);
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.SchoolAsync(session, req));
        });
        routes.Map(82828, "genre", async (session, msgId, body) =>
            await missionPlanner.RunOwnedAsync(session, () => missionPlanner.QueryRecommendationsAsync(session)));
        // 82812 is the only genre id not wrapped in RunOwnedAsync; its parsed request goes
        // straight to RespondCodeRequestAsync.
        routes.Map(82812, "genre", async (session, msgId, body) => await missionPlanner.RespondCodeRequestAsync(session,
            GenreResponseCodeReq.Parser.ParseFrom(body.Span)));

        // Listing needs no request body; the activity handlers below each parse their own request
        // type and hand it to one activities method.
        routes.Map(82951, "activities", async (session, msgId, body) => await activities.ListAsync(session));
        routes.Map(82975, "activities", async (session, msgId, body) => await activities.ClaimAsync(session,
            NewActivityGetRewardCommonReq.Parser.ParseFrom(body.Span)));
        routes.Map(82976, "activities", async (session, msgId, body) => await activities.CommonAsync(session,
            CommonActivityReq.Parser.ParseFrom(body.Span)));
        // Ids 2001 to 2003 cover order creation, the payment result and first recharge awards, all
        // on the activities service.
        routes.Map(2001, "activities", async (session, msgId, body) => await activities.CreateOrderAsync(session,
            CreateOrderReq.Parser.ParseFrom(body.Span)));
        routes.Map(2002, "activities", async (session, msgId, body) => await activities.PayResultAsync(session,
            PayResultReq.Parser.ParseFrom(body.Span)));
        routes.Map(2003, "activities", async (session, msgId, body) => await activities.FirstRechargeAwardsAsync(session));
        routes.Map(2004, "activities", async (session, msgId, body) => { });
        routes.Map(83200, "activities", async (session, msgId, body) => await activities.LevelAwardAsync(session,
            GetThreeDayLevelAwardReq.Parser.ParseFrom(body.Span)));
        routes.Map(83201, "activities", async (session, msgId, body) => await activities.FunctionPreviewAsync(session,
            GetThreeDayFunctionPreviewAwardReq.Parser.ParseFrom(body.Span)));
        // Pre-submit, pre-get-data and pre-receive, followed by the fragment gather ids 82963 to
        // 82967, each map to one activities method with its own request type.
        routes.Map(82960, "activities", async (session, msgId, body) => await activities.PreSubmitAsync(session,
            NewActivityPreSubmitItemReq.Parser.ParseFrom(body.Span)));
        routes.Map(82961, "activities", async (session, msgId, body) => await activities.PreGetDataAsync(session,
            NewActivityPreGetDataReq.Parser.ParseFrom(body.Span)));
        routes.Map(82962, "activities", async (session, msgId, body) => await activities.PreReceiveAsync(session,
            NewActivityPreReceiveRewardReq.Parser.ParseFrom(body.Span)));
        routes.Map(82963, "activities", async (session, msgId, body) => await activities.FragmentAskAsync(session,
            NewActivityFragmentGatherAskReq.Parser.ParseFrom(body.Span)));
        routes.Map(82964, "activities", async (session, msgId, body) => await activities.FragmentSendAsync(session,
            NewActivityFragmentGatherSendReq.Parser.ParseFrom(body.Span)));
        routes.Map(82965, "activities", async (session, msgId, body) => await activities.FragmentCraftAsync(session,
            NewActivityFragmentGatherCraftReq.Parser.ParseFrom(body.Span)));
        routes.Map(82966, "activities", async (session, msgId, body) => await activities.FragmentProgressAsync(session,
            NewActivityFragmentGatherProgressReq.Parser.ParseFrom(body.Span)));
        routes.Map(82967, "activities", async (session, msgId, body) => await activities.FragmentAskFinishedAsync(session,
            NewActivityFragmentGatherAskFinishedReq.Parser.ParseFrom(body.Span)));
        routes.Map(83450, "activities", async (session, msgId, body) => await activities.WorldFillAsync(session,
            WorldExplorationFillPhaseNodeReq.Parser.ParseFrom(body.Span)));

        // dungeonMatches takes a start when it wants the entry id or the request carries
        // MultiDungeon data, and timedBattles takes everything else. For example, an entry
        // dungeonMatches does not want, with no MatchData, starts a timed battle.
        routes.Map(82681, "dungeonMatches", async (session, msgId, body) =>
        {
            var start = StartMatchReq.Parser.ParseFrom(body.Span);
            if (dungeonMatches.WantsEntry(start.MatchEntryId) ||
                start.MatchData?.MultiDungeon != null)
                await dungeonMatches.StartMatchAsync(session, start);
            else
                await timedBattles.StartMatchAsync(session, start);
        });
        routes.Map(82682, "dungeonMatches", async (session, msgId, body) =>
        {
            // dungeonMatches handles the cancel and the handler returns when it owns the session,
            // wants the entry, or MatchData carries MultiDungeon.
            var cancel = CancelMatchReq.Parser.ParseFrom(body.Span);
            if (dungeonMatches.Owns(session) || dungeonMatches.WantsEntry(cancel.MatchEntryId) ||
                cancel.MatchData?.MultiDungeon != null)
            {
                await dungeonMatches.CancelMatchAsync(session, cancel);
                return;
            }

            // Otherwise timedBattles cancels, and only a reported success can chain into a new
            // dungeon match. The chain runs when dungeonMatches wants NextMatchEntry or
            // NextMatchData has MultiDungeon, and the new match is built from those next fields. A
            // failed cancel starts nothing.
            var cancelled = await timedBattles.CancelMatchAsync(session, cancel);
            // The null-conditional Clone gives null MatchData when NextMatchData is absent;
            // otherwise the new request gets a clone, not the cancel's own instance.
            if (cancelled && (dungeonMatches.WantsEntry(cancel.NextMatchEntry) ||
                cancel.NextMatchData?.MultiDungeon != null))
                await dungeonMatches.StartMatchAsync(session, new StartMatchReq
                {
                    MatchEntryId = cancel.NextMatchEntry,
                    MatchData = cancel.NextMatchData?.Clone()
                });
        });
        routes.Map(82637, "dungeonMatches", async (session, msgId, body) =>
        {
            // Ready checks only ownership and the wanted entry, with no MultiDungeon test. A ready
            // for an unwanted entry from a session that dungeonMatches does not own therefore goes
            // to timedBattles.
            var ready = MatchReadyReq.Parser.ParseFrom(body.Span);
            if (dungeonMatches.Owns(session) || dungeonMatches.WantsEntry(ready.MatchEntryId))
                await dungeonMatches.ReadyAsync(session, ready);
            else
                await timedBattles.ReadyAsync(session, ready);
        });
        // Reminders always go to dungeonMatches, with no timedBattles fallback.
        routes.Map(82634, "dungeonMatches", async (session, msgId, body) =>
            await dungeonMatches.RemindAsync(session, MatchReadyReminderReq.Parser.ParseFrom(body.Span)));

        // The timed battle handlers forward their parsed request straight to timedBattles; 82641,
        // 82650 and 82679 take no body.
        routes.Map(84071, "timedBattles", async (session, msgId, body) => await timedBattles.ClaimDragonAsync(session,
            DragonIslandClaimRankRewardReq.Parser.ParseFrom(body.Span)));
        routes.Map(82622, "timedBattles", async (session, msgId, body) => await timedBattles.SelectCareerAsync(
            session, SelectRoleCareerReq.Parser.ParseFrom(body.Span)));
        routes.Map(82623, "timedBattles", async (session, msgId, body) => await timedBattles.SelectPositionAsync(
            session, SelectRolePositionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82625, "timedBattles", async (session, msgId, body) => await timedBattles.InsertAsync(
            session, InsertChickenItemReq.Parser.ParseFrom(body.Span)));
        routes.Map(82626, "timedBattles", async (session, msgId, body) => await timedBattles.UseAsync(
            session, UseChickenItemReq.Parser.ParseFrom(body.Span)));
        routes.Map(82627, "timedBattles", async (session, msgId, body) => await timedBattles.DiscardAsync(
            session, DiscardChickenItemReq.Parser.ParseFrom(body.Span)));
        routes.Map(82631, "timedBattles", async (session, msgId, body) => await timedBattles.PickupAsync(
            session, PickUpChickenItemReq.Parser.ParseFrom(body.Span)));
        routes.Map(82632, "timedBattles", async (session, msgId, body) => await timedBattles.PickupAllAsync(
            session, PickUpAllChickenItemReq.Parser.ParseFrom(body.Span)));
        routes.Map(82641, "timedBattles", async (session, msgId, body) => await timedBattles.ForceDeadAsync(session));
        routes.Map(82650, "timedBattles", async (session, msgId, body) => await timedBattles.StartReviveAsync(session));
        routes.Map(82661, "timedBattles", async (session, msgId, body) => await timedBattles.RelifeAsync(
            session, ChickenRelifeReq.Parser.ParseFrom(body.Span)));
        routes.Map(82662, "timedBattles", async (session, msgId, body) => await timedBattles.RelifeOtherAsync(
            session, ChickenRelifeOtherReq.Parser.ParseFrom(body.Span)));
        routes.Map(82678, "timedBattles", async (session, msgId, body) => await timedBattles.UpgradeAsync(
            session, ChickenItemUpgradeReq.Parser.ParseFrom(body.Span)));
        routes.Map(82679, "timedBattles", async (session, msgId, body) => await timedBattles.UpgradeAllAsync(session));
        routes.Map(83421, "timedBattles", async (session, msgId, body) => await timedBattles.SelectAdventureAsync(
            session, AdventureEventSelectReq.Parser.ParseFrom(body.Span)));
        routes.Map(83422, "timedBattles", async (session, msgId, body) => await timedBattles.RefreshAdventureAsync(
            session, AdventureRefreshReq.Parser.ParseFrom(body.Span)));
        routes.Map(82628, "timedBattles", async (session, msgId, body) => await timedBattles.SelectFollowAsync(
            session, SelectFollowReq.Parser.ParseFrom(body.Span)));
        routes.Map(82640, "timedBattles", async (session, msgId, body) => await timedBattles.ChangeWatchAsync(
            session, ChickenChangeWatchPlayerReq.Parser.ParseFrom(body.Span)));
        routes.Map(82672, "timedBattles", async (session, msgId, body) => await timedBattles.OpenPanelAsync(
            session, ChickenOpenPanelReq.Parser.ParseFrom(body.Span)));
        routes.Map(83351, "timedBattles", async (session, msgId, body) => await timedBattles.OnePieceInfoAsync(
            session, HiddenTreasureRoundInfoReq.Parser.ParseFrom(body.Span)));

        routes.Map(83410, "lottery", async (session, msgId, body) => await lottery.DrawAsync(session,
            LotteryReq.Parser.ParseFrom(body.Span)));
        // The mode call is shared by two ids, with true for 84061 and false for 84063; reconnect
        // likewise gets false for 84065 and true for 84066.
        routes.Map(84061, "training", async (session, msgId, body) => await training.ModeAsync(session, true));
        routes.Map(84062, "training", async (session, msgId, body) => await training.ClaimAsync(session,
            TrainingAimAwardReq.Parser.ParseFrom(body.Span)));
        routes.Map(84063, "training", async (session, msgId, body) => await training.ModeAsync(session, false));
        routes.Map(84064, "training", async (session, msgId, body) => await training.UpdateAsync(session,
            TrainingUpdateWoodNpcAttrReq.Parser.ParseFrom(body.Span)));
        routes.Map(84065, "training", async (session, msgId, body) => await training.ReconnectAsync(session, false));
        routes.Map(84066, "training", async (session, msgId, body) => await training.ReconnectAsync(session, true));
        routes.Map(84067, "training", async (session, msgId, body) => await training.ResetAsync(session));

        routes.Map(43502, "timedEvents", async (session, msgId, body) => await timedEvents.CommonAsync(session,
            ActivityReq.Parser.ParseFrom(body.Span)));
        routes.Map(43503, "timedEvents", async (session, msgId, body) => await timedEvents.UploadAsync(session,
            ActivityDataUploadReq.Parser.ParseFrom(body.Span)));

        routes.Map(42047, "dungeons", async (session, msgId, body) =>
        {
            var remind = TeamConfirmRemindersReq.Parser.ParseFrom(body.Span);
            // TryRemindRiftAsync gets first refusal, and dungeons.RemindAsync sees the same parsed
            // request only when it returns false.
            if (!await timedBattles.TryRemindRiftAsync(session, remind))
                await dungeons.RemindAsync(session, remind);
        });

        routes.Map(43504, "festival", async (session, msgId, body) =>
        {
            // The request fans out by which field is set, checked in this order: RainbowKoiBet to
            // festival, GveHuntingQueryResult to guildHunting, CasualBattleSignUp to casual, and
            // anything else to daily.AcceptRingAsync. A request carrying both a bet and a sign-up
            // goes only to festival. This local shadows the daily field, so the fallback reaches
            // the service through this.daily.
            var daily = CommonDailyActivityReq.Parser.ParseFrom(body.Span);
            if (daily.RainbowKoiBet != null) await festival.BetAsync(session, daily);
            else if (daily.GveHuntingQueryResult != null) await guildHunting.QueryResultAsync(session, daily);
            else if (daily.CasualBattleSignUp != null)
                await casual.SignUpAsync(session, daily);
            else await this.daily.AcceptRingAsync(session, daily);
        });
        // No local shadows daily here, so the name refers to the service field.
        routes.Map(31178, "daily", async (session, msgId, body) => await daily.ClaimAsync(session,
            StageRewardGainReq.Parser.ParseFrom(body.Span)));
        routes.Map(31175, "daily", async (session, msgId, body) => await daily.BatchClaimAsync(session,
            StageRewardBatchGainReq.Parser.ParseFrom(body.Span)));
        routes.Map(83500, "firstHeart", async (session, msgId, body) => await firstHeart.ClaimTaskAsync(session,
            FirstHeartGetTaskRewardReq.Parser.ParseFrom(body.Span)));
        routes.Map(83501, "firstHeart", async (session, msgId, body) => await firstHeart.ClaimScoreAsync(session,
            FirstHeartGetScoreRewardReq.Parser.ParseFrom(body.Span)));
        // 83623 claims the monster award and 83622 the area award; both ids are admitted as
        // economic above.
        routes.Map(83623, "monsterHunt", async (session, msgId, body) => await monsterHunt.ClaimMonsterAsync(session,
            AreaConcurGainMonsterAwardReq.Parser.ParseFrom(body.Span)));
        routes.Map(83622, "monsterHunt", async (session, msgId, body) => await monsterHunt.ClaimAreaAsync(session,
            AreaConcurGainAreaAwardReq.Parser.ParseFrom(body.Span)));
        // Only starting production parses a request; the other five flying dragon ids call the
        // service with just the session.
        routes.Map(82968, "flyingDragon", async (session, msgId, body) => await flyingDragon.StartAsync(session,
            FlyingDragonStartProduceReq.Parser.ParseFrom(body.Span)));
        routes.Map(82969, "flyingDragon", async (session, msgId, body) => await flyingDragon.AssistAsync(session));
        routes.Map(82970, "flyingDragon", async (session, msgId, body) => await flyingDragon.QueryAsync(session));
        routes.Map(82971, "flyingDragon", async (session, msgId, body) => await flyingDragon.AccelerateAsync(session));
        routes.Map(82972, "flyingDragon", async (session, msgId, body) => await flyingDragon.CompleteAsync(session));
        routes.Map(82973, "flyingDragon", async (session, msgId, body) => await flyingDragon.ThumbsUpAsync(session));
        routes.Map(83490, "valhalla", async (session, msgId, body) => await valhalla.ChallengeAsync(session,
            HeroicSpiritChallengeReq.Parser.ParseFrom(body.Span)));
        routes.Map(83491, "valhalla", async (session, msgId, body) => await valhalla.PrayAsync(session));
        routes.Map(30406, "dungeons", async (session, msgId, body) =>
        {
            var confirm = ConfirmTeamDungeonReq.Parser.ParseFrom(body.Span);
            // Uses the same first-refusal order as 42047: TryConfirmRiftAsync runs first, and
            // dungeons.ConfirmAsync runs only when it returns false.
            if (!await timedBattles.TryConfirmRiftAsync(session, confirm))
                await dungeons.ConfirmAsync(session, confirm);
        });
        routes.Map(30106, "training", async (session, msgId, body) =>
        {
            var dungeonEvent = ClientDungeonEvent.Parser.ParseFrom(body.Span);
            // Listed under the training label, but the event falls through to
            // dungeons.ClientEventAsync whenever TryEventAsync returns false.
            if (!await training.TryEventAsync(session, dungeonEvent)) await dungeons.ClientEventAsync(session, dungeonEvent);
        });
        // Of the statistics ids, only the history query parses a request; 30110, 30116 and 30117
        // need no body.
        routes.Map(30110, "dungeons", async (session, msgId, body) => await dungeons.StatisticsAsync(session));
        routes.Map(30114, "dungeons", async (session, msgId, body) => await dungeons.StatisticsHistoryAsync(session,
            DungeonStatisticsInfoWithDungeonReq.Parser.ParseFrom(body.Span)));
        routes.Map(30117, "dungeons", async (session, msgId, body) => await dungeons.StatisticsCurrentAsync(session));
        routes.Map(30116, "dungeons", async (session, msgId, body) => await dungeons.StatisticsModuleAsync(session));
        routes.Map(30128, "dungeons", async (session, msgId, body) => await dungeons.QueryResultAsync(session,
            QueryDungeonResultReq.Parser.ParseFrom(body.Span)));
        // The multi-dungeon position, guide, first pass, hall of fame, blessing and honor ids each
        // parse their own request for one dungeons method.
        routes.Map(82590, "dungeons", async (session, msgId, body) => await dungeons.SetPositionAsync(session,
            MultiDungeonSetJobPositionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82592, "dungeons", async (session, msgId, body) => await dungeons.SetGuideAsync(session,
            MultiDungeonSetJobPositionGuideFlagReq.Parser.ParseFrom(body.Span)));
        routes.Map(82587, "dungeons", async (session, msgId, body) => await dungeons.ClaimFirstPassAsync(session,
            ClaimFirstPassAwardReq.Parser.ParseFrom(body.Span)));
        routes.Map(82583, "dungeons", async (session, msgId, body) => await dungeons.HallOfFameAsync(session,
            QueryHallOfFameInfoReq.Parser.ParseFrom(body.Span)));
        routes.Map(82588, "dungeons", async (session, msgId, body) => await dungeons.MarkBlessingsAsync(session,
            MultiDungeonMarkSacredBlessingsReq.Parser.ParseFrom(body.Span)));
        routes.Map(82589, "dungeons", async (session, msgId, body) => await dungeons.ClaimHonorAsync(session,
            MultiDungeonClaimHonorAwardReq.Parser.ParseFrom(body.Span)));

        // Team transfer, follow, swap, flag, rally and rally reply carry the dungeons label but
        // are served by the casual battle service.
        routes.Map(30451, "dungeons", async (session, msgId, body) => await casual.TransferAsync(session,
            DungeonTeamTransferReq.Parser.ParseFrom(body.Span)));
        routes.Map(30448, "dungeons", async (session, msgId, body) => await casual.FollowAsync(session,
            DungeonTeamFollowReq.Parser.ParseFrom(body.Span)));
        routes.Map(30450, "dungeons", async (session, msgId, body) => await casual.SwapPositionAsync(session,
            DungeonTeamSwapPositionReq.Parser.ParseFrom(body.Span)));
        routes.Map(30442, "dungeons", async (session, msgId, body) => await casual.SetFlagAsync(session,
            DungeonTeamSetFlagReq.Parser.ParseFrom(body.Span)));
        routes.Map(30444, "dungeons", async (session, msgId, body) => await casual.RallyAsync(session,
            DungeonTeamRallyReq.Parser.ParseFrom(body.Span)));
        routes.Map(30446, "dungeons", async (session, msgId, body) => await casual.RallyReplyAsync(session,
            DungeonTeamRallyReplyReq.Parser.ParseFrom(body.Span)));
        // Praise takes a multi-dungeon request type but is handled by its own praise service.
        routes.Map(82585, "praise", async (session, msgId, body) => await praise.PraiseAsync(session,
            MultiDungeonPraiseReq.Parser.ParseFrom(body.Span)));
        routes.Map(30125, "dungeons", async (session, msgId, body) => await dungeons.ModuleButtonAsync(session,
            DungeonModuleButtonReq.Parser.ParseFrom(body.Span)));
        // All tower ids here fall in the role set admitted above; 32805 and 32808 ignore the body.
        routes.Map(32801, "tower", async (session, msgId, body) => await tower.StartAsync(session,
            ClimTowerStartReq.Parser.ParseFrom(body.Span)));
        routes.Map(32805, "tower", async (session, msgId, body) => await tower.InfoAsync(session));
        routes.Map(32803, "tower", async (session, msgId, body) => await tower.SetPetsAsync(session,
            SetClimTowerPetsReq.Parser.ParseFrom(body.Span)));
        routes.Map(32807, "tower", async (session, msgId, body) => await tower.FirstPassRangeAsync(session,
            QueryClimbTowerFirstPassRangeReq.Parser.ParseFrom(body.Span)));
        routes.Map(32808, "tower", async (session, msgId, body) => await tower.ClaimFirstPassAsync(session));
        // The id is admitted as a role request just before its handler is bound, and only the
        // IsAutoBattle flag from the request reaches the afk service.
        routes.AdmitRole(id => id == SetAutoBattle);
        routes.Map(SetAutoBattle, "afk", async (session, msgId, body) =>
        {
            var req = SetAutoBattleReq.Parser.ParseFrom(body.Span);
            await afk.SetAutoBattleAsync(session, req.IsAutoBattle);
        });
        routes.Map(43401, "afk", async (session, msgId, body) => await afk.InfoAsync(session));
        routes.Map(43404, "afk", async (session, msgId, body) =>
        {
            var req = SetMonsterCollectionReq.Parser.ParseFrom(body.Span);
            await afk.CollectAsync(session, req);
        });
        // 43409 and 43410 call ToggleAsync with true and false respectively and a second flag of
        // false. 43406 instead passes the request's Status as the first flag and true as the
        // second.
        routes.Map(43409, "afk", async (session, msgId, body) => await afk.ToggleAsync(session, true, false));
        routes.Map(43410, "afk", async (session, msgId, body) => await afk.ToggleAsync(session, false, false));
        routes.Map(43406, "afk", async (session, msgId, body) =>
        {
            var req = SetHighMagnificationReq.Parser.ParseFrom(body.Span);
            await afk.ToggleAsync(session, req.Status, true);
        });
        // Snapshot takes only the session.
        routes.Map(43411, "afk", async (session, msgId, body) => await afk.SnapshotAsync(session));
    }
}
