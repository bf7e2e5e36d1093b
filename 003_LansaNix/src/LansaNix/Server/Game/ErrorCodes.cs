/*
 * Integer result codes, one named constant per outcome, declared in blocks by the feature named in
 * each prefix. The class holds no state and no methods, so callers only read these values. Because
 * they are const fields, each value is copied into every compiled caller, so changing a number
 * means rebuilding those callers. The compiler does not check that the numbers are unique, so a
 * new constant needs a number that no other constant here uses. Declaration order has no effect on
 * any value.
 */
namespace LansaNix.Server.Game
{
    /// <summary>
    /// RO3 protocol result values sent back to the client.
    /// </summary>
    public static class ErrorCodes
    {
        /// <summary>
        /// These two are written in hex while the rest are decimal: 0x52 is 82 and 0x9C is 156. No
        /// other constant here uses either number.
        /// </summary>
        public const int Parameter = 0x52;
        public const int PlayerLevelLow = 0x9C;
        /// <summary>
        /// The small general codes here range from 23 to 47 and are not declared in value order.
        /// </summary>
        public const int ActionInBattle = 47;
        public const int FeatureUnavailable = 28;
        public const int NameLengthInvalid = 32;
        public const int TextSensitive = 33;
        public const int DataNotFound = 23;
        public const int Unknown = 24;
        public const int NoRecommendedFriends = 31;
        /// <summary>
        /// 1108 lies outside the small general range. It does not collide with the top-up codes
        /// 1001 to 1003 or with the party codes that start at 1201.
        /// </summary>
        public const int TooManyRequests = 1108;

        /// <summary>
        /// Territory codes run from 6001 to 6130 with gaps. The auction-related ones form the
        /// unbroken run 6121 to 6130, while TerritoryLegacyBidLow (6052) and TerritoryBidLow (6122)
        /// are separate values.
        /// </summary>
        public const int TerritoryGuild = 6001;
        public const int TerritoryCampGuild = 6008;
        public const int TerritoryCampCooldown = 6009;
        public const int TerritoryCampFixed = 6011;
        public const int TerritoryCampCombat = 6012;
        public const int TerritoryWarClosed = 6031;
        public const int TerritoryInvalidPoint = 6035;
        public const int TerritoryAlreadyQualified = 6051;
        public const int TerritoryLegacyBidLow = 6052;
        public const int TerritoryNotQualified = 6071;
        public const int TerritoryAuctionClosed = 6121;
        public const int TerritoryBidLow = 6122;
        public const int TerritoryOtherRegion = 6123;
        public const int TerritoryBidChanged = 6124;
        public const int TerritoryInitialBidLow = 6125;
        public const int TerritoryOccupier = 6126;
        public const int TerritoryAuctionSettled = 6127;
        public const int TerritoryAuctionFunds = 6128;
        public const int TerritoryGuildMembers = 6129;
        public const int TerritoryMaxBidLow = 6130;

        /// <summary>
        /// The three activity codes come from unrelated ranges. 1511 sits just below the dragon run
        /// that starts at 1517.
        /// </summary>
        public const int ActivityClosed = 3902;
        public const int ActivityPeriod = 5801;
        public const int ActivityReward = 1511;

        /// <summary>
        /// Dragon codes are the unbroken run 1517 to 1526, one value per name.
        /// </summary>
        public const int DragonBusy = 1517;
        public const int DragonPlace = 1518;
        public const int DragonAssisted = 1519;
        public const int DragonItems = 1520;
        public const int DragonSelf = 1521;
        public const int DragonNoLike = 1522;
        public const int DragonLiked = 1523;
        public const int DragonDone = 1524;
        public const int DragonConfig = 1525;
        public const int DragonCooldown = 1526;

        /// <summary>
        /// Battle pass codes are the unbroken run 8260 to 8276, and the month card codes follow at
        /// 8300 to 8302. A battle pass code appended at 8277 would still stay below 8300.
        /// </summary>
        public const int BattlePassClosed = 8260;
        public const int BattlePassLevel = 8261;
        public const int BattlePassClaimed = 8262;
        public const int BattlePassLevelRequired = 8263;
        public const int BattlePassRewardType = 8264;
        public const int BattlePassPremium = 8265;
        public const int BattlePassNoRewards = 8266;
        public const int BattlePassMaxLevel = 8267;
        public const int BattlePassExpFull = 8268;
        public const int BattlePassCurrency = 8269;
        public const int BattlePassGiftSelf = 8270;
        public const int BattlePassGiftPending = 8271;
        public const int BattlePassGiftItem = 8272;
        public const int BattlePassGiftMessage = 8273;
        public const int BattlePassGiftCharacters = 8274;
        public const int BattlePassGiftDay = 8275;
        public const int BattlePassGiftFriend = 8276;

        public const int MonthCardNotOwned = 8300;
        public const int MonthCardExpired = 8301;
        public const int MonthCardClaimed = 8302;

        /// <summary>
        /// Top-up codes are 1001 to 1003. AlreadyPurchased (6019) is declared here but falls
        /// numerically between TerritoryCampCombat (6012) and TerritoryWarClosed (6031).
        /// </summary>
        public const int TopUpType = 1001;
        public const int TopUpOption = 1002;
        public const int TopUpLimit = 1003;
        public const int AlreadyPurchased = 6019;

        /// <summary>
        /// Auction codes span 2100 to 2119, leaving 2108 and 2111 to 2116 unused. They end below
        /// the stall codes, which start at 2201.
        /// </summary>
        public const int AuctionGuild = 2100;
        public const int AuctionSold = 2101;
        public const int AuctionParameter = 2102;
        public const int AuctionPriceChanged = 2103;
        public const int AuctionCurrencyShort = 2104;
        public const int AuctionBonusPending = 2105;
        public const int AuctionNoBonus = 2106;
        public const int AuctionBonusClaimed = 2107;
        public const int AuctionAlreadyBought = 2109;
        public const int AuctionBatchFailed = 2110;
        public const int AuctionNotForSale = 2117;
        public const int AuctionMaxPrice = 2118;
        public const int AuctionAutoExists = 2119;

        /// <summary>
        /// Afk codes run from 2651 to 2661, with 2652 unused.
        /// </summary>
        public const int AfkCollectionInvalid = 2651;
        public const int AfkToggleCooldown = 2653;
        public const int AfkNotActive = 2654;
        public const int AfkTimeEmpty = 2655;
        public const int AfkAlreadyActive = 2656;
        public const int AfkCollectionFull = 2657;
        public const int AfkCollectionExists = 2658;
        public const int AfkCollectionMissing = 2659;
        public const int AfkNoSummary = 2660;
        public const int AfkDungeon = 2661;

        /// <summary>
        /// Mail codes here are 351 to 359. MailError (355) and MailNoConfig (362) are declared
        /// further down but fall in the same numeric span.
        /// </summary>
        public const int MailMissing = 351;
        public const int MailExpired = 352;
        public const int MailUnclaimed = 353;
        public const int MailNoAttachments = 358;
        public const int MailAlreadyClaimed = 359;

        /// <summary>
        /// Dungeon codes mix unrelated ranges. NotPartyLeader (274) is declared here but
        /// numerically sits between SceneMissing (266) and SwitchingScenes (284).
        /// </summary>
        public const int DungeonDeclined = 1250;
        public const int DungeonPreparing = 1253;
        public const int DungeonTeamSize = 3507;
        public const int DungeonDataMissing = 3720;
        public const int DungeonBusy = 7107;
        public const int NotPartyLeader = 274;

        /// <summary>
        /// Rift codes are 6751 to 6759, with 6752 and 6756 unused. TreasurePointNotOnMap (6502) is
        /// declared among them but lies outside that run.
        /// </summary>
        public const int RiftMemberIneligible = 6751;
        public const int RiftStoneTaken = 6753;
        public const int RiftPartyTooLarge = 6754;
        public const int RiftPartyTooSmall = 6755;
        public const int RiftNoParty = 6757;
        public const int RiftMemberLocked = 6758;
        public const int TreasurePointNotOnMap = 6502;
        public const int RiftMemberInVault = 6759;

        /// <summary>
        /// Task codes run from 100 to 107, with 106 unused. The item codes start at 150.
        /// </summary>
        public const int TaskMissing = 100;
        public const int TaskExists = 101;
        public const int TaskNoConfig = 102;
        public const int TaskStatus = 103;
        public const int TaskPrerequisite = 104;
        public const int TaskRequirements = 105;
        public const int TaskNoGiveUp = 107;

        /// <summary>
        /// Item codes mostly lie between 150 and 200 but are declared out of value order (183
        /// before 161, 179 after 181). ItemLocked is 3357, two above UnlockRequirement (3355) in
        /// the card block.
        /// </summary>
        public const int ItemMissing = 150;
        public const int ItemNoConfig = 151;
        public const int ItemsShort = 154;
        public const int BagFull = 159;
        public const int DecomposeTabMissing = 183;
        public const int ItemLocked = 3357;
        public const int Cooldown = 161;
        public const int UseWhileDead = 181;
        public const int ItemCannotBeUsed = 179;
        public const int ItemUseForbidden = 180;
        public const int ItemUseAreaForbidden = 178;
        public const int CurrencyShort = 192;
        public const int NothingToDismantle = 193;
        public const int StatPointsShort = 200;

        /// <summary>
        /// The first four scene and teleport codes lie between 266 and 293. TeleportDead (828) and
        /// TeleportRiding (5203) come from separate ranges.
        /// </summary>
        public const int SceneMissing = 266;
        public const int SwitchingScenes = 284;
        public const int TeleportExpired = 292;
        public const int TeleportFull = 293;
        public const int TeleportDead = 828;
        public const int TeleportRiding = 5203;

        /// <summary>
        /// LevelTooLow is 31016, far outside the 307 to 341 run it is declared in. It is distinct
        /// from PlayerLevelLow (156) and PetOwnerLevel (1855).
        /// </summary>
        public const int SkillPointsShort = 307;
        public const int SkillMaxLevel = 319;
        public const int LevelTooLow = 31016;
        public const int SkillPrerequisite = 333;
        public const int SkillNotInTree = 341;
        public const int TalentInvalid = 6258;
        public const int TalentLocked = 6265;

        /// <summary>
        /// SeasonRankReward is 3900, the same value as NoRankReward. The refine codes that follow
        /// are 6251 to 6255, just below TalentInvalid at 6258.
        /// </summary>
        public const int SeasonRankReward = 3900;
        public const int SeasonRefineMaterials = 6251;
        public const int SeasonRefineLevel = 6252;
        public const int SeasonRefinePending = 6253;
        public const int SeasonRefineChoice = 6254;
        public const int SeasonRefineConfig = 6255;

        /// <summary>
        /// Revive codes run from 551 to 572 with gaps. 551 directly follows AlreadyInGuildHome at
        /// 550.
        /// </summary>
        public const int TargetAlive = 551;
        public const int ReviveInvitationExpired = 563;
        public const int SkillReviveNotAllowed = 566;
        public const int ItemReviveNotAllowed = 567;
        public const int PartyRevivesUsedUp = 570;
        public const int ReviveHelpCooldown = 571;
        public const int ReviveNotAwaited = 572;

        /// <summary>
        /// Equipment codes span 651 to 673, and CraftMaterialsShort (662) is declared after
        /// CannotDismantleEquipped (663). The last six pair a parameter code with a materials code:
        /// 668/669, 670/671 and 672/673.
        /// </summary>
        public const int AppraiseParameter = 651;
        public const int EquipNotAppraised = 653;
        public const int EquipSlot = 654;
        public const int NotEquipment = 659;
        public const int EquipNotInBag = 660;
        public const int CraftParameter = 661;
        public const int CannotDismantleEquipped = 663;
        public const int CraftMaterialsShort = 662;
        public const int StrengthenParameter = 668;
        public const int StrengthenMaterials = 669;
        public const int RefineParameter = 670;
        public const int RefineMaterials = 671;
        public const int EnchantParameter = 672;
        public const int EnchantMaterials = 673;

        /// <summary>
        /// Trade codes are mostly 703 to 740 and are declared out of order. TradeQuantity is 6026,
        /// and TradeRepriceGone is 35030150. Like TradeLowCredit (35030149), that value still fits
        /// in an int, whose maximum is 2147483647.
        /// </summary>
        public const int TradePrice = 703;
        public const int TradeSpace = 704;
        public const int TradeSaleQuantity = 705;
        public const int TradeItemMissing = 706;
        public const int TradeDelisted = 710;
        public const int TradeRefreshCooldown = 711;
        public const int TradeCardDeveloped = 718;
        public const int TradeEmblemDeveloped = 719;
        public const int TradeCurrencyShort = 722;
        public const int TradeAppraised = 735;
        public const int TradePublicity = 738;
        public const int TradeOwnListing = 739;
        public const int TradeBuyFailed = 740;
        public const int TradeRequest = 716;
        public const int TradeStallFull = 717;
        public const int TradeBound = 734;
        public const int TradeQuantity = 6026;
        public const int TradeRepriceGone = 35030150;

        /// <summary>
        /// Stall codes span 2201 to 2220, leaving 2202, 2206 and 2216 to 2219 unused.
        /// TradeLowCredit is declared here but is one below TradeRepriceGone.
        /// </summary>
        public const int StallExists = 2201;
        public const int StallArea = 2203;
        public const int StallTooClose = 2204;
        public const int StallCurrency = 2205;
        public const int StallMissing = 2207;
        public const int StallNotOpen = 2208;
        public const int StallFull = 2209;
        public const int StallItemMissing = 2210;
        public const int StallName = 2211;
        public const int StallClosed = 2212;
        public const int StallDistance = 2213;
        public const int StallPriceChanged = 2214;
        public const int StallQuantity = 2215;
        public const int StallShareCooldown = 2220;
        public const int TradeLowCredit = 35030149;

        /// <summary>
        /// These are declared apart from the mail block above. 355 lies between MailUnclaimed (353)
        /// and MailNoAttachments (358), and 362 is three above MailAlreadyClaimed (359).
        /// </summary>
        public const int MailError = 355;
        public const int MailNoConfig = 362;

        /// <summary>
        /// NPC codes are 801, 804 and 806, with TeleportDead (828) the nearest other value.
        /// </summary>
        public const int NpcMissing = 801;
        public const int NpcTooFar = 804;
        public const int NpcParameter = 806;

        /// <summary>
        /// These party codes are 1201 to 1204, and the later party block holds 1206 to 1225. The
        /// two sets do not overlap.
        /// </summary>
        public const int AlreadyInParty = 1201;
        public const int PartyMissing = 1202;
        public const int NoPermission = 1204;

        /// <summary>
        /// Guild codes fall in two ranges, 453 to 550 and 10000 to 10078, with GuildHunting alone
        /// at 5840. They are declared in neither value order nor range order; for example,
        /// GuildInviteInvalid (481) precedes GuildApplicationLimit (468).
        /// </summary>
        public const int AlreadyInGuild = 463;
        public const int GuildMissing = 464;
        public const int GuildPermission = 466;
        public const int GuildNameTaken = 470;
        public const int GuildPositionFull = 471;
        public const int GuildApplicationMissing = 482;
        public const int GuildInviteInvalid = 481;
        public const int GuildApplicationLimit = 468;
        public const int GuildApplicationListFull = 469;
        public const int GuildCannonPlace = 530;
        public const int GuildSupplies = 535;
        public const int LeagueClosed = 516;
        public const int LeagueTemporary = 517;
        public const int LeagueElite = 518;
        public const int LeagueMainFull = 523;
        public const int EliteNotMember = 10046;
        public const int EliteChanged = 10047;
        public const int ElitePosition = 10048;
        public const int EliteTeamShort = 10059;
        public const int GuildOfficerKick = 10068;
        public const int GuildInviteRefused = 10069;
        public const int GuildTextNumbers = 10066;
        public const int GuildMemberMissing = 454;
        public const int NotInGuild = 462;
        public const int GuildFull = 453;
        public const int AlreadyInGuildHome = 550;
        public const int GuildHunting = 5840;
        public const int GuildNameInvalid = 10000;
        public const int GuildNameNumbers = 10001;
        public const int GuildLevelCreate = 10002;
        public const int GuildIconLocked = 10003;
        public const int GuildFrameLocked = 10004;
        public const int GuildJoinLevel = 10008;
        public const int GuildTextLength = 10027;
        public const int GuildMailDaily = 10025;
        public const int GuildMailContent = 10026;

        /// <summary>
        /// Impeach codes are the unbroken run 472 to 479, between GuildPositionFull (471) and
        /// GuildInviteInvalid (481).
        /// </summary>
        public const int ImpeachCooldown = 472;
        public const int ImpeachNoGrounds = 473;
        public const int ImpeachRequirements = 474;
        public const int ImpeachSelf = 475;
        public const int ImpeachCancelState = 476;
        public const int ImpeachRepeat = 477;
        public const int ImpeachInProgress = 478;
        public const int ImpeachNotInProgress = 479;

        /// <summary>
        /// Merge codes lie between 10050 and 10078, inside the guild's upper range. The Our and
        /// Their variants of the same check have separate values, for example MergeOurImpeach 10060
        /// and MergeTheirImpeach 10075.
        /// </summary>
        public const int MergeExpired = 10050;
        public const int MergeTheirInvitesFull = 10051;
        public const int MergeOurInvitesFull = 10052;
        public const int MergeTooMany = 10053;
        public const int MergeRepeat = 10055;
        public const int MergeAnnounce = 10056;
        public const int MergeNoInvite = 10057;
        public const int MergeOurImpeach = 10060;
        public const int MergeImpossible = 10061;
        public const int MergeOurCooldown = 10063;
        public const int MergeTheirImpeach = 10075;
        public const int MergeTheirCooldown = 10078;

        /// <summary>
        /// GuildContributeShort is 10040, outside the 484 to 487 run of the other four.
        /// </summary>
        public const int GuildFundsShort = 484;
        public const int GuildContributeShort = 10040;
        public const int GuildBuildBusy = 485;
        public const int GuildHallLow = 486;
        public const int GuildBuildMax = 487;

        /// <summary>
        /// Guild voice codes run from 97001 to 97032, above 65535, so they need more than 16 bits.
        /// Declaration jumps from 97028 back to 97016, and 97009, 97010, 97012 to 97015, 97022,
        /// 97023 and 97031 are unused.
        /// </summary>
        public const int GuildVoiceNotInGuild = 97001;
        public const int GuildVoiceBadChannel = 97002;
        public const int GuildVoiceBlocked = 97003;
        public const int GuildVoiceAlreadyInChannel = 97004;
        public const int GuildVoiceNotInChannel = 97005;
        public const int GuildVoiceNoPermission = 97006;
        public const int GuildVoiceCannotKickLeader = 97007;
        public const int GuildVoiceNotBlocked = 97008;
        public const int GuildVoiceTargetNotInGuild = 97011;
        public const int GuildVoiceInviteCooldown = 97025;
        public const int GuildVoiceInviteDeclined = 97026;
        public const int GuildVoiceTargetOffline = 97027;
        public const int GuildVoiceTargetInChannel = 97028;
        public const int GuildVoiceFreeMode = 97016;
        public const int GuildVoiceManagerNeedsNoApply = 97017;
        public const int GuildVoiceAlreadyCanSpeak = 97018;
        public const int GuildVoiceAlreadyApplied = 97019;
        public const int GuildVoiceNotApplied = 97020;
        public const int GuildVoiceNotOrderMode = 97021;
        public const int GuildVoiceReasonTooLong = 97024;
        public const int GuildVoiceInAnotherChannel = 97029;
        public const int GuildVoiceLeaderCannotMute = 97030;
        public const int GuildVoiceCannotKickSelf = 97032;

        /// <summary>
        /// Tavern codes run from 2551 to 2580 in value order, with only 2565 unused.
        /// </summary>
        public const int TavernCleared = 2551;
        public const int TavernNotFound = 2552;
        public const int TavernBlocked = 2553;
        public const int TavernNoPermission = 2554;
        public const int TavernRecipientLeft = 2555;
        public const int TavernDataError = 2556;
        public const int TavernTransferBlocked = 2557;
        public const int TavernMuted = 2558;
        public const int TavernMicFull = 2559;
        public const int TavernAlreadyOnMic = 2560;
        public const int TavernOwnerKeepsMic = 2561;
        public const int TavernNotOnMic = 2562;
        public const int TavernRecipientOffline = 2563;
        public const int TavernOtherServer = 2564;
        public const int TavernNotBlocked = 2566;
        public const int TavernNoApplyNeeded = 2567;
        public const int TavernAlreadyApplied = 2568;
        public const int TavernNotApplied = 2569;
        public const int TavernNotMuted = 2570;
        public const int TavernAlreadyIn = 2571;
        public const int TavernFull = 2572;
        public const int TavernTooQuick = 2573;
        public const int TavernGiftSelf = 2574;
        public const int TavernTransferCooldown = 2575;
        public const int TavernNameTooLong = 2576;
        public const int TavernNameInvalid = 2577;
        public const int TavernNotInRoom = 2578;
        public const int TavernBadType = 2579;
        public const int TavernBadLanguage = 2580;

        /// <summary>
        /// Caravan codes span 489 to 504, with 500 unused. 489 follows GuildBuildMax (487), leaving
        /// 488 free.
        /// </summary>
        public const int CaravanLoaded = 489;
        public const int CaravanExpired = 490;
        public const int CaravanOrderExpired = 491;
        public const int CaravanNotAsking = 492;
        public const int CaravanCannotAsk = 493;
        public const int CaravanRequestMissing = 494;
        public const int CaravanHelpUnavailable = 495;
        public const int CaravanHelpLimit = 496;
        public const int CaravanCargoExpired = 497;
        public const int CaravanLoadShort = 498;
        public const int CaravanDeparted = 499;
        public const int CaravanSelfHelp = 501;
        public const int CaravanRefreshLimit = 502;
        public const int CaravanRefreshUnavailable = 503;
        public const int CaravanRefreshExpired = 504;

        public const int NotInParty = 1206;
        public const int PartyFull = 1209;
        public const int MemberLeft = 1213;
        public const int PlayerOffline = 1224;
        public const int InviteeInParty = 1225;

        /// <summary>
        /// Reward codes are 2061, 2062 and 2065, just above FunctionLocked (2057).
        /// </summary>
        public const int RewardMissing = 2061;
        public const int RewardClaimed = 2062;
        public const int AttemptsExhausted = 2065;

        /// <summary>
        /// Card codes run from 1801 to 1822, and CardStarReturn (1822) is declared before the lower
        /// slot codes. CodexUnavailable, UnlockRequirement and NoRankReward come from other ranges.
        /// </summary>
        public const int CardMaxLevel = 1801;
        public const int CardMaxStar = 1802;
        public const int CardRankFirst = 1803;
        public const int CardLevelReturn = 1804;
        public const int CardStarReturn = 1822;
        public const int SlotIndex = 1806;
        public const int SlotEmpty = 1810;
        public const int SlotSealed = 1811;
        public const int AlreadyUnlocked = 1813;
        public const int CardSameName = 1816;
        public const int CardSameElement = 1818;
        public const int CodexUnavailable = 3802;
        public const int UnlockRequirement = 3355;
        /// <summary>
        /// Same value as SeasonRankReward, so returning either name sends 3900 and a receiver
        /// cannot tell which was meant.
        /// </summary>
        public const int NoRankReward = 3900;

        /// <summary>
        /// Pet codes span 1848 to 1878 with gaps, above the card codes ending at 1822.
        /// </summary>
        public const int PetFastRoomLevel = 1848;
        public const int PetAlreadyOwned = 1851;
        public const int PetCombineMaterials = 1852;
        public const int PetNotOwned = 1853;
        public const int PetLevelConditions = 1854;
        public const int PetOwnerLevel = 1855;
        public const int PetLevelMaterials = 1856;
        public const int PetMaxProgress = 1857;
        public const int PetProgressMaterials = 1858;
        public const int PetMaxStar = 1859;
        public const int PetNeedsProgress = 1860;
        public const int PetStarMaterials = 1861;
        public const int PetSetupSlot = 1862;
        public const int PetNoConfig = 1867;
        public const int PetAlreadyAssigned = 1873;
        public const int PetSourceSlot = 1874;
        public const int PetOperation = 1875;
        public const int PetSupportSlot = 1876;
        public const int PetPlan = 1878;

        /// <summary>
        /// Shop codes run from 2301 to 2327. FunctionLocked (2057) is declared here but numerically
        /// sits just below the reward codes 2061 to 2065.
        /// </summary>
        public const int ShopNoConfig = 2301;
        public const int ShopClosed = 2302;
        public const int NotForSale = 2303;
        public const int PurchaseLimit = 2304;
        public const int PurchaseRequirements = 2311;
        public const int ShopGiftFriendsOnly = 2312;
        public const int ShopGiftOrderMissing = 2314;
        public const int ShopAppearanceMissing = 2315;
        public const int ShopAppearanceOwned = 2316;
        public const int ShopGiftNotAllowed = 2317;
        public const int ShopGiftDuplicate = 2318;
        public const int ShopMissing = 2323;
        public const int ShopRewardMissing = 2324;
        public const int ShopGiftSelf = 2325;
        public const int ShopGiftMessageLength = 2327;
        public const int FunctionLocked = 2057;

        /// <summary>
        /// Mount codes run from 2033 to 2045, below FunctionLocked (2057).
        /// </summary>
        public const int MountNotOwned = 2033;
        public const int MountStateInvalid = 2035;
        public const int MountAlreadyOwned = 2036;
        public const int MountExpired = 2037;
        public const int MountArea = 2038;
        public const int MountJob = 2039;
        public const int MountConfig = 2040;
        public const int MountCombat = 2042;
        public const int MountFlying = 2045;

        /// <summary>
        /// Totem codes run from 2401 to 2412, just above the shop range.
        /// </summary>
        public const int TotemInvalid = 2401;
        public const int TotemSlotEmpty = 2402;
        public const int TotemMismatch = 2404;
        public const int TotemAttribute = 2405;
        public const int TotemSkillExists = 2406;
        public const int TotemCombine = 2409;
        public const int TotemJob = 2410;
        public const int TotemPlan = 2412;

        /// <summary>
        /// Genre codes are 5004, 5009, 5012 and 5023; TeleportRiding (5203) is the closest other
        /// value.
        /// </summary>
        public const int GenreInvalid = 5004;
        public const int GenreChildInvalid = 5009;
        public const int GenreCooldown = 5012;
        public const int GenreExpired = 5023;

        /// <summary>
        /// Emblem codes run from 3301 to 3315, below UnlockRequirement (3355) and ItemLocked
        /// (3357).
        /// </summary>
        public const int EmblemInvalid = 3301;
        public const int EmblemSlot = 3302;
        public const int EmblemDeploy = 3303;
        public const int EmblemRemove = 3304;
        public const int EmblemSlotEmpty = 3305;
        public const int EmblemAlreadyDeployed = 3306;
        public const int EmblemCannotLevel = 3307;
        public const int EmblemOtherSeason = 3315;

        /// <summary>
        /// Skill codes run from 3001 to 3033, and SkillNotLearned (3002) is declared before
        /// SkillUnknown (3001).
        /// </summary>
        public const int SkillNotLearned = 3002;
        public const int SkillUnknown = 3001;
        public const int SkillBadState = 3004;
        public const int SkillBusy = 3005;
        public const int SkillCooldown = 3012;
        public const int SkillCostShort = 3013;
        public const int SkillBuffCostShort = 3015;
        public const int SkillRequirements = 3018;
        public const int SkillTargetInvalid = 3022;
        public const int SkillDistance = 3024;
        public const int SkillHeight = 3025;
        public const int SkillBlocked = 3026;
        public const int SkillPassive = 3032;
        public const int SkillEnergyShort = 3033;

        /// <summary>
        /// Life codes span 6601 to 6627 with gaps, above TreasurePointNotOnMap (6502) and below the
        /// rift run that starts at 6751.
        /// </summary>
        public const int LifeInactive = 6601;
        public const int LifeLevel = 6602;
        public const int LifeTitleLevel = 6603;
        public const int LifeSkillMissing = 6605;
        public const int LifeConfig = 6606;
        public const int LifeTitleRequirements = 6608;
        public const int LifeTitleMissing = 6609;
        public const int LifeRecipe = 6610;
        public const int LifeVigor = 6611;
        public const int LifeWrongJob = 6613;
        public const int LifeCollectionLocked = 6614;
        public const int LifeRequirements = 6618;
        public const int LifeAlreadyLearned = 6619;
        public const int LifeCollectionLearned = 6623;
        public const int LifeInvalidJob = 6624;
        public const int LifeVigorOverflow = 6627;

        /// <summary>
        /// Gift card codes are the unbroken run 1959 to 1972. The first two name successful
        /// outcomes, so not every constant in this class is an error.
        /// </summary>
        public const int GiftCardUseSuccess = 1959;
        public const int GiftCardUseSuccessLeft = 1960;
        public const int GiftCardBadRequest = 1961;
        public const int GiftCardBadCredentials = 1962;
        public const int GiftCardRoleNotOwned = 1963;
        public const int GiftCardUnknown = 1964;
        public const int GiftCardDisabled = 1965;
        public const int GiftCardNotStarted = 1966;
        public const int GiftCardExpired = 1967;
        public const int GiftCardExhausted = 1968;
        public const int GiftCardAlreadyRedeemed = 1969;
        public const int GiftCardInvalidItems = 1970;
        public const int GiftCardRateLimited = 1971;
        public const int GiftCardFailed = 1972;
    }
}
