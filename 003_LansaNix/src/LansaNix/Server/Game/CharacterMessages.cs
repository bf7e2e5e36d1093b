/*
 * Binds numeric client message ids to the character-side game services. Map first registers
 * admission predicates over sets of ids, then a life-job interceptor, then one handler per id.
 * Most handlers decode the raw body with the protobuf parser of their request type and await a
 * single service call. A few run a short chain in which several services may claim the same
 * message in a fixed priority. Every handler receives the session, the message id and the body
 * bytes, and most of them ignore the id.
 */
using LansaNix.Server.Game;
using LansaNix.Server.Game.Messaging;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Character routes.
/// </summary>
public sealed class CharacterMessages(CharacterService character, SkillService skills,
    CombatService combat, SceneService scene, TaskService tasks, GuideService guides,
    EmojiService emoji,
    AchievementService achievements, CardService cards, EquipmentService equipment,
    AppraisalService appraisal, EnchantService enchants, SeasonPageService seasonPage,
    SeasonRefineService seasonRefine, SeasonTalentService talents, PetService pets,
    DungeonService dungeons, LifeJobService life, GatheringService gathering,
    TimedBattleService timedBattles, GuildCampfireService campfire,
    NewActivityService activities, MountService mounts, CareerSpecialService careerSpecial,
    WardrobeService wardrobe, TotemService totems, GrowthClassService growthClass,
    ParagonService paragon, TitleService titles) : IMessageModule
{
    /// <summary>
    /// Each primary-constructor parameter is captured once into a readonly field. The handler
    /// lambdas in Map close over these fields, so the same service instances serve every message
    /// and can never be reassigned after construction.
    /// </summary>
    private readonly CharacterService _character = character;
    private readonly SkillService _skills = skills;
    private readonly CombatService _combat = combat;
    private readonly SceneService _scene = scene;
    private readonly TaskService _tasks = tasks;
    private readonly GuideService _guides = guides;
    private readonly EmojiService _emoji = emoji;
    private readonly AchievementService _achievements = achievements;
    private readonly CardService _cards = cards;
    private readonly EquipmentService _equipment = equipment;
    private readonly AppraisalService _appraisal = appraisal;
    private readonly EnchantService _enchants = enchants;
    private readonly SeasonPageService _seasonPage = seasonPage;
    private readonly SeasonRefineService _seasonRefine = seasonRefine;
    private readonly SeasonTalentService _talents = talents;
    private readonly PetService _pets = pets;
    private readonly DungeonService _dungeons = dungeons;
    private readonly LifeJobService _life = life;
    private readonly GatheringService _gathering = gathering;
    private readonly TimedBattleService _timedBattles = timedBattles;
    private readonly GuildCampfireService _campfire = campfire;
    private readonly NewActivityService _activities = activities;
    private readonly MountService _mounts = mounts;
    private readonly CareerSpecialService _careerSpecial = careerSpecial;
    private readonly WardrobeService _wardrobe = wardrobe;
    private readonly TotemService _totems = totems;
    private readonly GrowthClassService _growthClass = growthClass;
    private readonly ParagonService _paragon = paragon;
    private readonly TitleService _titles = titles;

    /// <summary>
    /// Every lambda registered here is a closure over the service fields, and it runs when a
    /// matching message arrives, not when Map runs. Handlers decode with Parser.ParseFrom on
    /// body.Span. A malformed body throws from ParseFrom before the service method is reached.
    /// </summary>
    public void Map(MessageRoutes routes)
    {
        // Economic admission for 33516, the gathering mini-game finish. It needs its own predicate
        // because 33516 lies just outside the 33501–33515 role span further down, even though it
        // sits inside the life interceptor's 33501–33516 range.
        routes.AdmitEconomic(id => id == 33516u);
        // The growth-class rank reward (33830) and the library monster unlock (82407) share one
        // economic predicate. Both are mapped further down with their own handlers.
        routes.AdmitEconomic(id => id == 33830u || id == 82407u);
        // Role predicate covering 31176, the inclusive span 31301–31501, and the two stat-plan ids
        // 31504 and 31505. The span takes in many character, equipment and card routes. For
        // example, 31400 (equip), 31323 (item use) and 31500 (allocate) fall inside it, while
        // 31502 falls outside.
        routes.AdmitRole(id => id is 31176u or (>= 31301u and <= 31501u) or 31504u or 31505u);
        routes.AdmitRole(id => id is 82404u or 82405u);
        // Item use is admitted as economic only when ItemUseWidens agrees for this session and
        // body. The && tests the id first, so ItemUseWidens is invoked for 31323 alone. Because
        // 31323 is also inside the role span above, item use is matched by both kinds of
        // predicate.
        routes.AdmitEconomic((session, id, body) => id == 31323u
            && _character.ItemUseWidens(session, body));
        // Covers the cast id 31102, the id 31124, and the whole inclusive block 31151–31160. That
        // block holds the skill plan update, switch, load, reset, rename, queue and genre routes
        // mapped below.
        routes.AdmitRole(id => id is 31102u or 31124u or (>= 31151u and <= 31160u));
        // The NPC interaction id, whose handler further down fans out to several services in turn.
        routes.AdmitRole(id => id == 32700u);
        // The life-job span 33501–33515, the same ids the interceptor below gates, except 33516.
        routes.AdmitRole(id => id is >= 33501u and <= 33515u);
        routes.AdmitRole(id => id is >= 82901u and <= 82903u);
        // Two inclusive spans: the season refine ids (83220–83222) and the season talent ids
        // (83550–83553).
        routes.AdmitRole(id => id is (>= 83220u and <= 83222u) or (>= 83550u and <= 83553u));
        routes.AdmitRole(id => id is >= 31183u and <= 31189u);
        routes.AdmitRole(id => id is >= 83101u and <= 83105u);
        routes.AdmitRole(id => id == 43102u);
        // Pet ids 33302–33325 as one span. This includes the ids routed to UnsupportedAsync and
        // the ones with normal handlers.
        routes.AdmitRole(id => id is >= 33302u and <= 33325u);
        routes.AdmitRole(id => id is >= 32743u and <= 32750u);
        routes.AdmitRole(id => id is 32721u or 32722u);
        routes.AdmitRole(id => id is >= 82362u and <= 82370u);
        // Only the idle emoji and the add and remove collection ids are covered here. Start, stop,
        // invite, accept, refuse and the dungeon emoji routes match none of the predicates in this
        // method.
        routes.AdmitRole(id => id is 82603u or 82608u or 82609u);
        // Achievement claim, tier claim, hint seen and claim all, listed individually rather than
        // as a range.
        routes.AdmitRole(id => id is 76002u or 76003u or 76009u or 76010u);

        // Life-job messages are rejected until the life job is loaded.
        routes.Intercept("life", id => id is >= 33501u and <= 33516u,
            async (session, msgId, _) =>
        {
            // A message passes only when Role, Progress, LifeJob and Restrictions are all
            // non-null; the empty property pattern on Progress is just a null test. If any one is
            // missing, RejectUnloadedAsync is awaited with the same id and the delegate returns
            // true. For example, a session with Role set but LifeJob still null is rejected. The
            // range is 33501–33516, so the gathering finish route is gated too, even though it is
            // labelled gathering.
            if (session.Role is not null && session.Progress is { } && session.LifeJob is not null
                && session.Restrictions is not null)
                return false;
            await _life.RejectUnloadedAsync(session, msgId);
            return true;
        });

        // Wardrobe ids 31183–31188 map one-to-one onto WardrobeService methods. Each request type
        // is parsed inline and passed straight through, with no other service involved.
        routes.Map(31183u, "wardrobe",
            async (session, _, body) => await _wardrobe.UseAsync(
                session, WardRobeUseAppearanceReq.Parser.ParseFrom(body.Span)));
        routes.Map(31184u, "wardrobe",
            async (session, _, body) => await _wardrobe.UseAttrAsync(
                session, WardRobeUseAppearanceAttrReq.Parser.ParseFrom(body.Span)));
        routes.Map(31185u, "wardrobe",
            async (session, _, body) => await _wardrobe.SavePlanAsync(
                session, WardRobeSaveAppearancePlanReq.Parser.ParseFrom(body.Span)));
        routes.Map(31186u, "wardrobe",
            async (session, _, body) => await _wardrobe.ApplyPlanAsync(
                session, WardRobeApplyAppearancePlanReq.Parser.ParseFrom(body.Span)));
        routes.Map(31187u, "wardrobe",
            async (session, _, body) => await _wardrobe.SetLikeAsync(
                session, WardRobeSetLikeReq.Parser.ParseFrom(body.Span)));
        routes.Map(31188u, "wardrobe",
            async (session, _, body) => await _wardrobe.RedeemAsync(
                session, WardRobeRedeemUnlockAppearanceReq.Parser.ParseFrom(body.Span)));

        // Mount configuration, riding, score award and the three etchant operations each await one
        // MountService method. The ids are registered out of numeric order (32745 comes before
        // 32744).
        routes.Map(32743u, "mounts",
            async (session, _, body) => await _mounts.SetAsync(
                session, PlayerMountsSetCfgReq.Parser.ParseFrom(body.Span)));
        routes.Map(32745u, "mounts",
            async (session, _, body) => await _mounts.RideAsync(
                session, PlayerRiderMountReq.Parser.ParseFrom(body.Span)));
        routes.Map(32744u, "mounts",
            async (session, _, body) => await _mounts.ClaimScoreAsync(
                session, PlayerGetMountScoreAwardReq.Parser.ParseFrom(body.Span)));
        routes.Map(32748u, "mounts",
            async (session, _, body) => await _mounts.RefreshEtchantAsync(
                session, MountEtchantRefreshReq.Parser.ParseFrom(body.Span)));
        routes.Map(32749u, "mounts",
            async (session, _, body) => await _mounts.SaveEtchantAsync(
                session, MountEtchantSaveReq.Parser.ParseFrom(body.Span)));
        routes.Map(32750u, "mounts",
            async (session, _, body) => await _mounts.SetEtchantPlanAsync(
                session, MountSetEtchantPlanReq.Parser.ParseFrom(body.Span)));
        // The career-special lease and cancel routes go to CareerSpecialService but use the mounts
        // label. They are admitted by their own 32721/32722 role predicate, not by the 32743–32750
        // mount span.
        routes.Map(32721u, "mounts",
            async (session, _, body) => await _careerSpecial.LeaseAsync(
                session, LeaseCareerSpecialItemReq.Parser.ParseFrom(body.Span)));
        routes.Map(32722u, "mounts",
            async (session, _, body) => await _careerSpecial.CancelAsync(
                session, CancelLeaseCareerSpecialItemReq.Parser.ParseFrom(body.Span)));

        // Each totem route parses its request first, then hands RunOwnedAsync a delegate rather
        // than an already started task. The SetupAsync call therefore begins only if and when
        // RunOwnedAsync invokes it, and it uses the session and request captured by the closure. A
        // body that fails to parse throws before RunOwnedAsync is entered.
        routes.Map(82362u, "totems", async (session, _, body) =>
        {
            var request = SetUpTotemReq.Parser.ParseFrom(body.Span);
            await _totems.RunOwnedAsync(session, () => _totems.SetupAsync(session, request));
        });
        // The same parse-then-wrap pattern is used for refine, learn, upgrade, combine, switch,
        // rename, swap and appraise. Each captures its own request in the closure passed to
        // RunOwnedAsync.
        routes.Map(82363u, "totems", async (session, _, body) =>
        {
            var request = RefineTotemAttrReq.Parser.ParseFrom(body.Span);
            await _totems.RunOwnedAsync(session, () => _totems.RefineAsync(session, request));
        });
        routes.Map(82364u, "totems", async (session, _, body) =>
        {
            var request = RefineTotemSkillReq.Parser.ParseFrom(body.Span);
            await _totems.RunOwnedAsync(session, () => _totems.LearnAsync(session, request));
        });
        routes.Map(82365u, "totems", async (session, _, body) =>
        {
            var request = UpgradeTotemSystemReq.Parser.ParseFrom(body.Span);
            await _totems.RunOwnedAsync(session, () => _totems.UpgradeAsync(session, request));
        });
        routes.Map(82366u, "totems", async (session, _, body) =>
        {
            var request = CombineTotemReq.Parser.ParseFrom(body.Span);
            await _totems.RunOwnedAsync(session, () => _totems.CombineAsync(session, request));
        });
        routes.Map(82367u, "totems", async (session, _, body) =>
        {
            var request = TotemSwitchPlanReq.Parser.ParseFrom(body.Span);
            await _totems.RunOwnedAsync(session, () => _totems.SwitchAsync(session, request));
        });
        routes.Map(82368u, "totems", async (session, _, body) =>
        {
            var request = TotemChangeTotemNameReq.Parser.ParseFrom(body.Span);
            await _totems.RunOwnedAsync(session, () => _totems.RenameAsync(session, request));
        });
        routes.Map(82369u, "totems", async (session, _, body) =>
        {
            var request = TotemSwapReq.Parser.ParseFrom(body.Span);
            await _totems.RunOwnedAsync(session, () => _totems.SwapAsync(session, request));
        });
        routes.Map(82370u, "totems", async (session, _, body) =>
        {
            var request = TotemAppraiseReq.Parser.ParseFrom(body.Span);
            await _totems.RunOwnedAsync(session, () => _totems.AppraiseAsync(session, request));
        });

        // Quick-use, medicine auto-use, arrow switch, career-special transfer and shortcut bar
        // routes all go to CharacterService with their parsed request.
        routes.Map(31314u, "character",
            async (session, _, body) => await _character.QuickUseSaveAsync(
                session, QuickUseSaveReq.Parser.ParseFrom(body.Span)));
        routes.Map(31320u, "character",
            async (session, _, body) => await _character.SetMedicineAutoUseAsync(
                session, MedicinesAutoUseSetReq.Parser.ParseFrom(body.Span)));
        routes.Map(31324u, "character",
            async (session, _, body) => await _character.ArrowSwitchAsync(
                session, ItemArrowSwitchReq.Parser.ParseFrom(body.Span)));
        routes.Map(31335u, "character",
            async (session, _, body) => await _character.CareerSpecialTransferAsync(
                session, CareerSpecialTransferItemsReq.Parser.ParseFrom(body.Span)));
        routes.Map(31336u, "character",
            async (session, _, body) => await _character.ShortcutBarSaveAsync(
                session, ShortcutBarSaveReq.Parser.ParseFrom(body.Span)));
        routes.Map(31337u, "character",
            async (session, _, body) => await _character.ShortcutBarUseAsync(
                session, ShortcutBarUseReq.Parser.ParseFrom(body.Span)));

        // The two stat-plan routes sit outside the 31301–31501 span, which is why 31504 and 31505
        // are named separately in the role predicate.
        routes.Map(31504u, "character",
            async (session, _, body) => await _character.ChangeStatPlanAsync(
                session, PlanAttrPointChangeReq.Parser.ParseFrom(body.Span)));
        routes.Map(31505u, "character",
            async (session, _, body) => await _character.RenameStatPlanAsync(
                session, PlanAttrPointNameChangeReq.Parser.ParseFrom(body.Span)));

        // The life-job switch, the first life route. Like every route up to 33516, it reaches this
        // handler only after the interceptor has let it through.
        routes.Map(33501u, "life",
            async (session, _, body) => await _life.SwitchAsync(
                session, SwitchLifeJobReq.Parser.ParseFrom(body.Span)));
        // 33502 and 33511 decode the same ChooseTitlePointReq and call the same method. Only the
        // final flag differs: false here and true for 33511.
        routes.Map(33502u, "life", async (session, _, body) =>
            await _life.ChooseTitleAsync(session,
                ChooseTitlePointReq.Parser.ParseFrom(body.Span), false));
        routes.Map(33511u, "life", async (session, _, body) =>
            await _life.ChooseTitleAsync(session,
                ChooseTitlePointReq.Parser.ParseFrom(body.Span), true));
        // The plain and extended refresh use different request types but are unpacked to the same
        // two values, LifejobId and Level. The trailing flag tells RefreshTitleAsync which variant
        // arrived: false for 33503, true for 33512.
        routes.Map(33503u, "life", async (session, _, body) =>
        {
            var request = RefreshTitlePointReq.Parser.ParseFrom(body.Span);
            await _life.RefreshTitleAsync(session, request.LifejobId, request.Level, false);
        });
        routes.Map(33512u, "life", async (session, _, body) =>
        {
            var request = RefreshTitlePointExReq.Parser.ParseFrom(body.Span);
            await _life.RefreshTitleAsync(session, request.LifejobId, request.Level, true);
        });
        // Forging, title upgrade, recipe, collection and drop study, and forge time each parse
        // their own request type and call one LifeJobService method.
        routes.Map(33504u, "life",
            async (session, _, body) => await _life.ForgeAsync(
                session, StartForgeReq.Parser.ParseFrom(body.Span)));
        routes.Map(33505u, "life",
            async (session, _, body) => await _life.UpgradeTitleAsync(
                session, UpGradeJobTileReq.Parser.ParseFrom(body.Span)));
        routes.Map(33506u, "life",
            async (session, _, body) => await _life.LearnRecipeAsync(
                session, StudyRecipeReq.Parser.ParseFrom(body.Span)));
        routes.Map(33507u, "life",
            async (session, _, body) => await _life.LearnCollectionAsync(
                session, StudyCollectionReq.Parser.ParseFrom(body.Span)));
        routes.Map(33508u, "life",
            async (session, _, body) => await _life.LearnDropAsync(
                session, StudyCollectionDropReq.Parser.ParseFrom(body.Span)));
        routes.Map(33510u, "life",
            async (session, _, body) => await _life.ForgeTimeAsync(
                session, GetForgeCostTimeReq.Parser.ParseFrom(body.Span)));
        // 33513 decodes no body and passes null, while 33514 passes a parsed GetHealthCostReq to
        // the same HealthAsync. That method is therefore called with both a null and a non-null
        // request.
        routes.Map(33513u, "life",
            async (session, _, _) => await _life.HealthAsync(session, null));
        routes.Map(33514u, "life",
            async (session, _, body) => await _life.HealthAsync(
                session, GetHealthCostReq.Parser.ParseFrom(body.Span)));

        // Finishing the gathering mini-game. It is admitted as economic, not role, and is still
        // subject to the life interceptor's loaded-state check.
        routes.Map(33516u, "gathering",
            async (session, _, body) => await _gathering.FinishMiniGameAsync(
                session, FinishLifeJobGameReq.Parser.ParseFrom(body.Span)));

        // Season page data needs no request fields, so the body is discarded. The claim and badge
        // routes do parse theirs.
        routes.Map(82901u, "seasonPage",
            async (session, _, _) => await _seasonPage.GetDataAsync(session));
        routes.Map(82902u, "seasonPage",
            async (session, _, body) => await _seasonPage.ClaimAsync(
                session, SeasonPageReceiveRankRewardReq.Parser.ParseFrom(body.Span)));
        routes.Map(82903u, "seasonPage",
            async (session, _, body) => await _seasonPage.WearAsync(
                session, SeasonPagePutOnHonorBadgeReq.Parser.ParseFrom(body.Span)));
        // Season refine recast, attribute selection and give-up, matching the 83220–83222 role
        // span.
        routes.Map(83220u, "seasonRefine",
            async (session, _, body) => await _seasonRefine.RecastAsync(
                session, SeasonRefineRecastReq.Parser.ParseFrom(body.Span)));
        routes.Map(83221u, "seasonRefine",
            async (session, _, body) => await _seasonRefine.SelectAttrAsync(
                session, SeasonRefineSelectAttrReq.Parser.ParseFrom(body.Span)));
        routes.Map(83222u, "seasonRefine",
            async (session, _, body) => await _seasonRefine.GiveUpAsync(
                session, SeasonRefineGiveUpReq.Parser.ParseFrom(body.Span)));

        // Equipment plan switch and rename belong to CharacterService, not EquipmentService,
        // although their ids sit among the equipment routes.
        routes.Map(31413u, "character",
            async (session, _, body) => await _character.SwitchEquipmentPlanAsync(
                session, EquipSwitchPlanReq.Parser.ParseFrom(body.Span)));
        routes.Map(31414u, "character",
            async (session, _, body) => await _character.RenameEquipmentPlanAsync(
                session, EquipChangePlanNameReq.Parser.ParseFrom(body.Span)));
        // Decompose lock, auto-decompose setting, strengthen, refine, craft, combine and decompose
        // all go to EquipmentService. Appraisal and enchanting go to their own services.
        routes.Map(31329u, "equipment",
            async (session, _, body) => await _equipment.LockDecomposeAsync(
                session, ItemLockDecomposeReq.Parser.ParseFrom(body.Span)));
        routes.Map(31328u, "equipment",
            async (session, _, body) => await _equipment.AutoDecomposeSettingAsync(
                session, ItemAutoDecomposeSettingReq.Parser.ParseFrom(body.Span)));
        routes.Map(31401u, "appraisal",
            async (session, _, body) => await _appraisal.AppraiseAsync(
                session, EquipAppraiseReq.Parser.ParseFrom(body.Span)));
        routes.Map(31415u, "enchants",
            async (session, _, body) => await _enchants.EnchantAsync(
                session, EnchantReq.Parser.ParseFrom(body.Span)));
        routes.Map(31404u, "equipment",
            async (session, _, body) => await _equipment.StrengthenAsync(
                session, StrengthenEquipmentReq.Parser.ParseFrom(body.Span)));
        routes.Map(31405u, "equipment",
            async (session, _, body) => await _equipment.RefineAsync(
                session, RefineEquipmentReq.Parser.ParseFrom(body.Span)));
        routes.Map(31409u, "equipment",
            async (session, _, body) => await _equipment.CraftAsync(
                session, EquipCraftReq.Parser.ParseFrom(body.Span)));
        routes.Map(31326u, "equipment",
            async (session, _, body) => await _equipment.CombineAsync(
                session, ItemCombineReq.Parser.ParseFrom(body.Span)));
        routes.Map(31327u, "equipment",
            async (session, _, body) => await _equipment.DecomposeAsync(
                session, ItemDecomposeReq.Parser.ParseFrom(body.Span)));

        // Season talent upgrade, current plan and plan name. These are three of the four ids in
        // the 83550–83553 role span.
        routes.Map(83550u, "talents",
            async (session, _, body) => await _talents.UpgradeAsync(
                session, SeasonTalentUpgradeReq.Parser.ParseFrom(body.Span)));
        routes.Map(83552u, "talents",
            async (session, _, body) => await _talents.SetPlanAsync(
                session, SeasonTalentSetCurPlanReq.Parser.ParseFrom(body.Span)));
        routes.Map(83553u, "talents",
            async (session, _, body) => await _talents.RenameAsync(
                session, SeasonTalentSetPlanNameReq.Parser.ParseFrom(body.Span)));

        // The pet routes each parse a distinct request type, except where noted below.
        routes.Map(33308u, "pets",
            async (session, _, body) => await _pets.CombineAsync(
                session, PetCombineReq.Parser.ParseFrom(body.Span)));
        routes.Map(33302u, "pets",
            async (session, _, body) => await _pets.LevelAsync(
                session, PetLvUpReq.Parser.ParseFrom(body.Span)));
        // Advance and star-up share AdvanceAsync. Only PetId is read from each request, and the
        // flag is false for advancing and true for starring up.
        routes.Map(33303u, "pets",
            async (session, _, body) => await _pets.AdvanceAsync(
                session, PetProgressUpReq.Parser.ParseFrom(body.Span).PetId, false));
        routes.Map(33304u, "pets",
            async (session, _, body) => await _pets.AdvanceAsync(
                session, PetStarUpReq.Parser.ParseFrom(body.Span).PetId, true));
        routes.Map(33311u, "pets",
            async (session, _, body) => await _pets.LineupAsync(
                session, PetStateUpdateReq.Parser.ParseFrom(body.Span)));
        routes.Map(33314u, "pets",
            async (session, _, body) => await _pets.SwitchAsync(
                session, PetSwitchPlanReq.Parser.ParseFrom(body.Span)));
        routes.Map(33315u, "pets",
            async (session, _, body) => await _pets.RenameAsync(
                session, PetChangePlanNameReq.Parser.ParseFrom(body.Span)));
        routes.Map(33324u, "pets",
            async (session, _, body) => await _pets.ActivateAsync(
                session, PetCollectActiveReq.Parser.ParseFrom(body.Span)));
        routes.Map(33312u, "pets",
            async (session, _, body) => await _pets.DecomposeAsync(
                session, PetFragmentsBrokenReq.Parser.ParseFrom(body.Span)));
        routes.Map(33318u, "pets",
            async (session, _, body) => await _pets.GenerateAsync(
                session, PetGenEggReq.Parser.ParseFrom(body.Span)));
        routes.Map(33322u, "pets",
            async (session, _, body) => await _pets.AccelerateAsync(
                session, PetEggAccReq.Parser.ParseFrom(body.Span)));
        routes.Map(33319u, "pets",
            async (session, _, body) => await _pets.CollectAsync(
                session, PetEggRewardReq.Parser.ParseFrom(body.Span)));
        // 33320 passes the client's Status to PreferenceAsync, while 33317 passes null. The same
        // method therefore serves both a call with a value and a call with none.
        routes.Map(33320u, "pets", async (session, _, body) =>
            await _pets.PreferenceAsync(session,
                PetSetSkipAnimReq.Parser.ParseFrom(body.Span).Status));
        routes.Map(33317u, "pets",
            async (session, _, _) => await _pets.PreferenceAsync(session, null));
        // The room level query takes no request body.
        routes.Map(33316u, "pets",
            async (session, _, _) => await _pets.RoomLevelAsync(session));
        routes.Map(33325u, "pets",
            async (session, _, body) => await _pets.FastAsync(
                session, FastIncubateReq.Parser.ParseFrom(body.Span)));
        // Three pet ids go to UnsupportedAsync with their own message id. These are the only pet
        // routes that forward msgId instead of a parsed request.
        routes.Map(33323u, "pets",
            async (session, msgId, _) => await _pets.UnsupportedAsync(session, msgId));
        routes.Map(33305u, "pets",
            async (session, msgId, _) => await _pets.UnsupportedAsync(session, msgId));
        routes.Map(33307u, "pets",
            async (session, msgId, _) => await _pets.UnsupportedAsync(session, msgId));
        // Pet rebirth, the last pet route. Like all the others, its id lies within the 33302–33325
        // role span.
        routes.Map(33310u, "pets",
            async (session, _, body) => await _pets.RebirthAsync(
                session, PetRebirthReq.Parser.ParseFrom(body.Span)));

        // Card insert, remove and transfer, plan switch and name change, and card level, star,
        // revert and treasured flag are each one CardService call.
        routes.Map(31406u, "cards",
            async (session, _, body) => await _cards.InsertAsync(
                session, EquipmentCardInsertReq.Parser.ParseFrom(body.Span)));
        routes.Map(31407u, "cards",
            async (session, _, body) => await _cards.RemoveAsync(
                session, EquipmentCardRemoveReq.Parser.ParseFrom(body.Span)));
        routes.Map(31408u, "cards",
            async (session, _, body) => await _cards.TransferAsync(
                session, EquipmentCardTransferReq.Parser.ParseFrom(body.Span)));
        routes.Map(31411u, "cards",
            async (session, _, body) => await _cards.SwitchPlanAsync(
                session, CardSwitchPlanReq.Parser.ParseFrom(body.Span)));
        routes.Map(31412u, "cards",
            async (session, _, body) => await _cards.ChangeNameAsync(
                session, StorageholeChangeNameReq.Parser.ParseFrom(body.Span)));
        routes.Map(31461u, "cards",
            async (session, _, body) => await _cards.LevelUpAsync(
                session, CardLevelUpReq.Parser.ParseFrom(body.Span)));
        routes.Map(31462u, "cards",
            async (session, _, body) => await _cards.StarUpAsync(
                session, CardStarUpReq.Parser.ParseFrom(body.Span)));
        routes.Map(31463u, "cards",
            async (session, _, body) => await _cards.RevertAsync(
                session, CardRevertReq.Parser.ParseFrom(body.Span)));
        routes.Map(31469u, "cards",
            async (session, _, body) => await _cards.TreasuredAsync(
                session, CardTreasuredReq.Parser.ParseFrom(body.Span)));
        // The library card unlock and theme switch are role-admitted. The library monster unlock
        // (82407) is admitted through the economic predicate.
        routes.Map(82404u, "cards",
            async (session, _, body) => await _cards.UnlockAsync(
                session, LibraryCardUnlockReq.Parser.ParseFrom(body.Span)));
        routes.Map(82405u, "cards",
            async (session, _, body) => await _cards.SwitchThemeAsync(
                session, LibrarySwitchThemeReq.Parser.ParseFrom(body.Span)));
        routes.Map(82407u, "cards",
            async (session, _, body) => await _cards.UnlockMonsterAsync(
                session, LibraryMonsterUnlockReq.Parser.ParseFrom(body.Span)));
        // Title level ignores the body entirely; receiving the message id alone triggers
        // LevelAsync.
        routes.Map(43102u, "titles",
            async (session, _, body) => await _titles.LevelAsync(session));
        // Paragon point allocation and rune install and removal parse their requests. Reset-all
        // takes no body, and reset-single names its target in the request.
        routes.Map(83101u, "paragon",
            async (session, _, body) => await _paragon.AllocateAsync(
                session, ParagonLevelAllocatePointReq.Parser.ParseFrom(body.Span)));
        routes.Map(83102u, "paragon",
            async (session, _, body) => await _paragon.InstallAsync(
                session, ParagonLevelRuneInstallReq.Parser.ParseFrom(body.Span)));
        routes.Map(83103u, "paragon",
            async (session, _, body) => await _paragon.RemoveAsync(
                session, ParagonLevelRuneRemoveReq.Parser.ParseFrom(body.Span)));
        routes.Map(83104u, "paragon",
            async (session, _, _) => await _paragon.ResetAllAsync(session));
        routes.Map(83105u, "paragon",
            async (session, _, body) => await _paragon.ResetSingleAsync(
                session, ParagonLevelResetSingleReq.Parser.ParseFrom(body.Span)));
        // The growth-class rank reward claim, one of the two ids on the shared economic predicate.
        routes.Map(33830u, "growthClass",
            async (session, _, body) => await _growthClass.ClaimAsync(
                session, GrowthClassGetRankRewardReq.Parser.ParseFrom(body.Span)));

        // Attribute allocation and reset, both at the top of the 31301–31501 role span.
        routes.Map(31500u, "character",
            async (session, _, body) => await _character.AllocateAsync(
                session, AllocateAttrPointReq.Parser.ParseFrom(body.Span)));
        routes.Map(31501u, "character",
            async (session, _, body) => await _character.ResetStatsAsync(
                session, ResetAttrPointReq.Parser.ParseFrom(body.Span)));
        // Skill plan switch and rename, inside the 31151–31160 span.
        routes.Map(31152u, "skills",
            async (session, _, body) => await _skills.SwitchPlanAsync(
                session, SwitchPlanReq.Parser.ParseFrom(body.Span)));
        routes.Map(31157u, "skills",
            async (session, _, body) => await _skills.RenamePlanAsync(
                session, SkillPlanChangeNameReq.Parser.ParseFrom(body.Span)));

        // Equip, item use, bag sort and job transform all go to CharacterService. Item use is the
        // one route here with a conditional economic admission as well.
        routes.Map(31400u, "character",
            async (session, _, body) => await _character.EquipAsync(
                session, EquipItemOprReq.Parser.ParseFrom(body.Span)));
        routes.Map(31323u, "character",
            async (session, _, body) => await _character.UseItemAsync(
                session, ItemUseReq.Parser.ParseFrom(body.Span)));
        routes.Map(31301u, "character",
            async (session, _, body) => await _character.SortAsync(
                session, ArrangeItemReq.Parser.ParseFrom(body.Span)));
        routes.Map(31176u, "character",
            async (session, _, body) => await _character.TransformJobAsync(
                session, PlayerTransformJobReq.Parser.ParseFrom(body.Span)));

        // Before a cast, the conch activity and then gathering are interrupted, both before the
        // body is parsed, so they end even if parsing then throws. The timed-battle dragon pickup
        // gets first claim on the parsed request. If TryDragonPickupAsync returns true, CastAsync
        // is skipped; otherwise the same request goes on to combat.
        routes.Map(31102u, "gathering", async (session, _, body) =>
        {
            await _activities.InterruptConchAsync(session);
            await _gathering.InterruptAsync(session, true);
            var cast = CastSkillReq.Parser.ParseFrom(body.Span);
            if (!await _timedBattles.TryDragonPickupAsync(session, cast))
                await _combat.CastAsync(session, cast);
        });
        // Skill plan update, loadout, reset, queue update and genre switch each parse their own
        // request and call one SkillService method.
        routes.Map(31151u, "skills",
            async (session, _, body) => await _skills.PlanUpdateAsync(
                session, SkillGrowthSkillPlanUpdateReq.Parser.ParseFrom(body.Span)));
        routes.Map(31153u, "skills",
            async (session, _, body) => await _skills.LoadAsync(
                session, SkillLoadReq.Parser.ParseFrom(body.Span)));
        routes.Map(31156u, "skills",
            async (session, _, body) => await _skills.ResetAsync(
                session, SkillResetReq.Parser.ParseFrom(body.Span)));
        routes.Map(31159u, "skills",
            async (session, _, body) => await _skills.QueueUpdateAsync(
                session, SkillQueueUpdateReq.Parser.ParseFrom(body.Span)));
        routes.Map(31160u, "skills",
            async (session, _, body) => await _skills.SwitchGenreAsync(
                session, SkillSwitchGenreReq.Parser.ParseFrom(body.Span)));

        // TryConchAsync gets the interaction first, and if it claims it the handler returns before
        // any conch interrupt. Otherwise the conch is interrupted, and dungeons, gathering, timed
        // battles and campfire are tried in turn. The && chain stops at the first one that returns
        // true. SceneService.InteractAsync runs only when all four return false.
        routes.Map(32700u, "gathering", async (session, _, body) =>
        {
            var npcInteraction = NpcInteractionReq.Parser.ParseFrom(body.Span);
            if (await _activities.TryConchAsync(session, npcInteraction)) return;
            await _activities.InterruptConchAsync(session);
            if (!await _dungeons.TryInteractAsync(session, npcInteraction)
                && !await _gathering.TryInteractAsync(session, npcInteraction)
                && !await _timedBattles.TryInteractAsync(session, npcInteraction)
                && !await _campfire.TryInteractAsync(session, npcInteraction))
                await _scene.InteractAsync(session, npcInteraction);
        });
        // Emoji start and stop. Stop ignores the body and needs only the session.
        routes.Map(82602u, "emoji",
            async (session, _, body) => await _emoji.StartAsync(
                session, EmojiStartPlayReq.Parser.ParseFrom(body.Span)));
        routes.Map(82607u, "emoji",
            async (session, _, _) => await _emoji.StopAsync(session));
        routes.Map(82603u, "emoji", async (session, _, body) =>
            await _emoji.SetIdleAsync(session, SetIdleEmojiReq.Parser.ParseFrom(body.Span)));
        // Adding and removing a collected emoji share CollectionAsync. Only EmojiId is read, with
        // true for add and false for remove.
        routes.Map(82608u, "emoji",
            async (session, _, body) => await _emoji.CollectionAsync(
                session, AddEmojiCollectionReq.Parser.ParseFrom(body.Span).EmojiId, true));
        routes.Map(82609u, "emoji",
            async (session, _, body) => await _emoji.CollectionAsync(
                session, DelEmojiCollectionReq.Parser.ParseFrom(body.Span).EmojiId, false));
        // The emoji invite, accept and refuse flow, each with its own request type.
        routes.Map(82601u, "emoji",
            async (session, _, body) => await _emoji.InviteAsync(
                session, EmojiInviteReq.Parser.ParseFrom(body.Span)));
        routes.Map(82605u, "emoji",
            async (session, _, body) => await _emoji.AcceptAsync(
                session, EmojiInviteAcceptReq.Parser.ParseFrom(body.Span)));
        routes.Map(82606u, "emoji",
            async (session, _, body) => await _emoji.RefuseAsync(
                session, EmojiInviteRefuseReq.Parser.ParseFrom(body.Span)));
        routes.Map(43304u, "emoji",
            async (session, _, body) => await _emoji.InstallDungeonEmojiAsync(
                session, DungeonEmojiInstallReq.Parser.ParseFrom(body.Span)));
        // PlayEmojiAsync receives the parsed EmojiId and a predicate it can call. The predicate is
        // true only when the id is in the session's emoji wheel and WheelEmoji also returns true
        // for it. The && skips WheelEmoji whenever Contains is false.
        routes.Map(83304u, "timedBattles",
            async (session, _, body) => await _timedBattles.PlayEmojiAsync(session, DungeonModuleEmojiPlayReq.Parser
                .ParseFrom(body.Span).EmojiId, id => _emoji.Wheel(session).Contains(id)
                && _emoji.WheelEmoji(session, id)));

        // Achievement reward claim, tier reward claim and claim-all parse requests. The hint-seen
        // route uses the session alone.
        routes.Map(76002u, "achievements",
            async (session, _, body) => await _achievements.ClaimAsync(
                session, GetAchievementRewardReq.Parser.ParseFrom(body.Span)));
        routes.Map(76003u, "achievements",
            async (session, _, body) => await _achievements.ClaimTierAsync(
                session, GetAchievementPointRewardReq.Parser.ParseFrom(body.Span)));
        routes.Map(76009u, "achievements",
            async (session, _, _) => await _achievements.HintSeenAsync(session));
        routes.Map(76010u, "achievements",
            async (session, _, body) => await _achievements.ClaimAllAsync(
                session, GetAchievementAllRewardReq.Parser.ParseFrom(body.Span)));
        // A guide update is a single GuideService call. Unlike completion below, it does not
        // notify TaskService.
        routes.Map(84000u, "guides",
            async (session, _, body) => await _guides.UpdateAsync(
                session, UpdateGuideReq.Parser.ParseFrom(body.Span)));
        // Guide completion runs in two ordered steps: CompleteAsync first, then TaskService is
        // told using the request's GuildId field. If CompleteAsync throws, the task hook is never
        // reached.
        routes.Map(31210u, "guides", async (session, _, body) =>
        {
            var guideReq = ClientCompleteGuideReq.Parser.ParseFrom(body.Span);
            await _guides.CompleteAsync(session, guideReq);
            await _tasks.OnGuideCompleteAsync(session, guideReq.GuildId);
        });
    }
}
