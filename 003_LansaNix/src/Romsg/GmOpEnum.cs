#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Romsg {

  #region Enums
  /// <summary>
  /// Values are sparse, with unassigned blocks such as 29, 39 to 49, 67 to 69 and 216 to 250. A
  /// range check like value &gt;= 0 &amp;&amp; value &lt;= 20006 therefore accepts many numbers
  /// that name nothing. Because the enum is int-backed, a cast from any int succeeds, so an
  /// unlisted code still yields a value; telling named codes from unnamed ones needs Enum.IsDefined
  /// or a switch with a default branch.
  /// </summary>
  public enum GmOpEnum {
    /// <summary>
    /// Zero is default(GmOpEnum), so a freshly constructed value, or a field that was never set,
    /// compares equal to this member rather than to any other code.
    /// </summary>
    [pbr::OriginalName("GmOpNone")] GmOpNone = 0,
    [pbr::OriginalName("GmOpAddItem")] GmOpAddItem = 1,
    [pbr::OriginalName("GmOpRemoveItem")] GmOpRemoveItem = 2,
    [pbr::OriginalName("GmOpBuildEquip")] GmOpBuildEquip = 3,
    [pbr::OriginalName("GmOpStrengthen")] GmOpStrengthen = 4,
    [pbr::OriginalName("GmOpRefine")] GmOpRefine = 5,
    /// <summary>
    /// The schema's names mix the GmOp and Gm prefixes, as here, so only the number identifies the
    /// code; a lookup by prefix would miss members like this one.
    /// </summary>
    [pbr::OriginalName("GmGetItem")] GmGetItem = 6,
    [pbr::OriginalName("GmOpTestEquip")] GmOpTestEquip = 7,
    [pbr::OriginalName("GmOpAddAttrPnt")] GmOpAddAttrPnt = 8,
    [pbr::OriginalName("GmOpResetAttrPnt")] GmOpResetAttrPnt = 9,
    [pbr::OriginalName("GmSetPlayerLevel")] GmSetPlayerLevel = 10,
    [pbr::OriginalName("GmAddMonster")] GmAddMonster = 11,
    [pbr::OriginalName("GmDumpPlayerAttr")] GmDumpPlayerAttr = 12,
    [pbr::OriginalName("GmSetPlayerCamp")] GmSetPlayerCamp = 13,
    [pbr::OriginalName("GmPerfSwitch")] GmPerfSwitch = 14,
    [pbr::OriginalName("GmDumpMemory")] GmDumpMemory = 15,
    [pbr::OriginalName("GmOpSendMail")] GmOpSendMail = 16,
    [pbr::OriginalName("GmOpForbiddenPlayer")] GmOpForbiddenPlayer = 17,
    [pbr::OriginalName("GmOpUnForbiddenPlayer")] GmOpUnForbiddenPlayer = 18,
    [pbr::OriginalName("GmOpFriendChangeMaxFriend")] GmOpFriendChangeMaxFriend = 19,
    [pbr::OriginalName("GmOpFriendChangeMaxBlacklist")] GmOpFriendChangeMaxBlacklist = 20,
    [pbr::OriginalName("GmOpFriendChangeExp")] GmOpFriendChangeExp = 21,
    [pbr::OriginalName("GmOpFriendChangeMaxApply")] GmOpFriendChangeMaxApply = 22,
    [pbr::OriginalName("GmChangeHp")] GmChangeHp = 23,
    [pbr::OriginalName("GmSetLevel")] GmSetLevel = 24,
    [pbr::OriginalName("GmAddExp")] GmAddExp = 25,
    [pbr::OriginalName("GmDropPool")] GmDropPool = 26,
    [pbr::OriginalName("GmAddNpc")] GmAddNpc = 27,
    [pbr::OriginalName("GmShowCl")] GmShowCl = 28,
    /// <summary>
    /// Numbering skips 29, so code that steps from one value to the next with value + 1 reaches an
    /// unnamed number after GmShowCl at 28.
    /// </summary>
    [pbr::OriginalName("GmKillEntity")] GmKillEntity = 30,
    [pbr::OriginalName("GmJumpMap")] GmJumpMap = 31,
    [pbr::OriginalName("GmDumpEntityAttr")] GmDumpEntityAttr = 32,
    [pbr::OriginalName("GmSetEntityAttr")] GmSetEntityAttr = 33,
    [pbr::OriginalName("GmChangeEntityAttr")] GmChangeEntityAttr = 34,
    [pbr::OriginalName("GmAddBuff")] GmAddBuff = 35,
    [pbr::OriginalName("GmRemoveBuff")] GmRemoveBuff = 36,
    [pbr::OriginalName("GmSetJobAdvanceLv")] GmSetJobAdvanceLv = 37,
    /// <summary>
    /// Casing differs from the schema: GMSkillQueue becomes GmskillQueue. Enum.Parse and ToString
    /// use the C# spelling, while protobuf JSON uses the attribute text, so the same code appears
    /// as two different strings depending on which path produced it.
    /// </summary>
    [pbr::OriginalName("GMSkillQueue")] GmskillQueue = 38,
    /// <summary>
    /// After GmskillQueue at 38 the numbers jump to 50, leaving 39 through 49 unnamed.
    /// </summary>
    [pbr::OriginalName("GmGVGActive")] GmGvgactive = 50,
    [pbr::OriginalName("GmGVGReset")] GmGvgreset = 51,
    [pbr::OriginalName("GmNoCD")] GmNoCd = 52,
    [pbr::OriginalName("GmDamageFix")] GmDamageFix = 53,
    [pbr::OriginalName("GmCreateMuiltRole")] GmCreateMuiltRole = 54,
    [pbr::OriginalName("GmCreateMonsterRobot")] GmCreateMonsterRobot = 55,
    [pbr::OriginalName("GmRobotBattleInit")] GmRobotBattleInit = 56,
    [pbr::OriginalName("GmRobotDebugCommand")] GmRobotDebugCommand = 57,
    [pbr::OriginalName("GmReloadSkillBlueprint")] GmReloadSkillBlueprint = 58,
    [pbr::OriginalName("GmPendantDebug")] GmPendantDebug = 59,
    [pbr::OriginalName("GmTradeMarketServer")] GmTradeMarketServer = 60,
    [pbr::OriginalName("GmTradeMarketScene")] GmTradeMarketScene = 61,
    [pbr::OriginalName("GmSetServerTime")] GmSetServerTime = 62,
    [pbr::OriginalName("GmSetServerOpenDay")] GmSetServerOpenDay = 63,
    [pbr::OriginalName("GmDumpServerLevelInfo")] GmDumpServerLevelInfo = 64,
    [pbr::OriginalName("GmSmServer")] GmSmServer = 65,
    [pbr::OriginalName("GmClearPack")] GmClearPack = 66,
    /// <summary>
    /// 67, 68 and 69 are unassigned; numbering resumes here at 70.
    /// </summary>
    [pbr::OriginalName("GmSendMailPerson")] GmSendMailPerson = 70,
    [pbr::OriginalName("GmSendMailSystemByCfgId")] GmSendMailSystemByCfgId = 71,
    [pbr::OriginalName("GmSendMailSystemByCustom")] GmSendMailSystemByCustom = 72,
    [pbr::OriginalName("GmRevokeSystemMail")] GmRevokeSystemMail = 73,
    [pbr::OriginalName("GmOperTimeStatistics")] GmOperTimeStatistics = 74,
    [pbr::OriginalName("GmOperBaseServerTimeStatistics")] GmOperBaseServerTimeStatistics = 75,
    [pbr::OriginalName("GmShowBuff")] GmShowBuff = 76,
    [pbr::OriginalName("GmShowAttr")] GmShowAttr = 77,
    [pbr::OriginalName("GmFullHpMp")] GmFullHpMp = 78,
    [pbr::OriginalName("GmShowLocation")] GmShowLocation = 79,
    [pbr::OriginalName("GmUnlimit")] GmUnlimit = 80,
    [pbr::OriginalName("GmCastSkill")] GmCastSkill = 81,
    [pbr::OriginalName("GmTargetCastSkill")] GmTargetCastSkill = 82,
    [pbr::OriginalName("GmFlyToTarget")] GmFlyToTarget = 83,
    [pbr::OriginalName("GmSendMailPersonByCfgId")] GmSendMailPersonByCfgId = 84,
    [pbr::OriginalName("GmSendMailNum")] GmSendMailNum = 85,
    [pbr::OriginalName("GmChangeMailNumMax")] GmChangeMailNumMax = 86,
    [pbr::OriginalName("GmChangeMailTextBytesMax")] GmChangeMailTextBytesMax = 87,
    [pbr::OriginalName("GmChangeMailTimeMax")] GmChangeMailTimeMax = 88,
    [pbr::OriginalName("GmChangeMailAttachmentTimeMax")] GmChangeMailAttachmentTimeMax = 89,
    [pbr::OriginalName("GmHpaServer")] GmHpaServer = 90,
    [pbr::OriginalName("GmListSystemMail")] GmListSystemMail = 91,
    [pbr::OriginalName("GmOpenLog")] GmOpenLog = 92,
    [pbr::OriginalName("GmDungeonCmd")] GmDungeonCmd = 93,
    [pbr::OriginalName("GmOpGuild")] GmOpGuild = 94,
    [pbr::OriginalName("GmSetEntityCamp")] GmSetEntityCamp = 95,
    [pbr::OriginalName("GmQueryRoleDetailInfo")] GmQueryRoleDetailInfo = 96,
    [pbr::OriginalName("GmPassClimTower")] GmPassClimTower = 97,
    [pbr::OriginalName("GmGetServerTime")] GmGetServerTime = 98,
    [pbr::OriginalName("GmTask")] GmTask = 99,
    [pbr::OriginalName("GmAchievement")] GmAchievement = 100,
    [pbr::OriginalName("GmSetJob")] GmSetJob = 101,
    [pbr::OriginalName("GmMVPTestRank")] GmMvptestRank = 102,
    [pbr::OriginalName("GmYoumiChatGuildRecruit")] GmYoumiChatGuildRecruit = 103,
    [pbr::OriginalName("GmGainStageReward")] GmGainStageReward = 104,
    [pbr::OriginalName("GmClearStageReward")] GmClearStageReward = 105,
    [pbr::OriginalName("GmSetHistoryMaxPower")] GmSetHistoryMaxPower = 106,
    [pbr::OriginalName("GmGveDungeon")] GmGveDungeon = 107,
    [pbr::OriginalName("GmEnterDungeon")] GmEnterDungeon = 108,
    [pbr::OriginalName("GmAuction")] GmAuction = 109,
    [pbr::OriginalName("GmCurAllSkillLevUpMax")] GmCurAllSkillLevUpMax = 110,
    [pbr::OriginalName("GmDeleteLeaderBoard")] GmDeleteLeaderBoard = 111,
    [pbr::OriginalName("GmLeaderBoardDeleteScore")] GmLeaderBoardDeleteScore = 112,
    [pbr::OriginalName("GmAddFriendRelationType")] GmAddFriendRelationType = 113,
    [pbr::OriginalName("GmDelFriendRelationType")] GmDelFriendRelationType = 114,
    [pbr::OriginalName("GmAddPetExp")] GmAddPetExp = 115,
    [pbr::OriginalName("GmLotterySim")] GmLotterySim = 116,
    [pbr::OriginalName("GmStalls")] GmStalls = 117,
    [pbr::OriginalName("GmBoardCastChat")] GmBoardCastChat = 118,
    [pbr::OriginalName("GmUpdateLeaderBoardUserData")] GmUpdateLeaderBoardUserData = 119,
    /// <summary>
    /// A run of capitals is lower-cased after its first letter in the C# name, so "GmUpdateAIJson"
    /// in JSON corresponds to GmUpdateAijson in code, and a text search for one spelling will not
    /// find the other.
    /// </summary>
    [pbr::OriginalName("GmUpdateAIJson")] GmUpdateAijson = 120,
    [pbr::OriginalName("GmAIBreakPoint")] GmAibreakPoint = 121,
    [pbr::OriginalName("GmAIResetRun")] GmAiresetRun = 122,
    [pbr::OriginalName("GmLightUpAppearance")] GmLightUpAppearance = 123,
    [pbr::OriginalName("GmChangeDefElement")] GmChangeDefElement = 124,
    [pbr::OriginalName("GmChangeBody")] GmChangeBody = 125,
    [pbr::OriginalName("GmChangeRace")] GmChangeRace = 126,
    [pbr::OriginalName("GmReLoadDungeonBlueprint")] GmReLoadDungeonBlueprint = 127,
    /// <summary>
    /// On the protobuf wire an enum value is a varint. Codes 0 to 127 take one byte, while this
    /// code, 128, and every code up to 16383 take two.
    /// </summary>
    [pbr::OriginalName("GmSendSavedMessagePing")] GmSendSavedMessagePing = 128,
    [pbr::OriginalName("GmAddLeaderBoardDungeonData")] GmAddLeaderBoardDungeonData = 129,
    [pbr::OriginalName("GmQueryConfig")] GmQueryConfig = 130,
    [pbr::OriginalName("GmEmblemTest")] GmEmblemTest = 131,
    [pbr::OriginalName("GmPersonalTest")] GmPersonalTest = 132,
    [pbr::OriginalName("GmBarrroom")] GmBarrroom = 133,
    [pbr::OriginalName("GmPrintBarrroom")] GmPrintBarrroom = 134,
    [pbr::OriginalName("GMActivityServer")] GmactivityServer = 135,
    [pbr::OriginalName("GmSetBarroomInfo")] GmSetBarroomInfo = 136,
    [pbr::OriginalName("GMSetBarroomRedBag")] GmsetBarroomRedBag = 137,
    [pbr::OriginalName("GMAddBarroomPopularity")] GmaddBarroomPopularity = 138,
    [pbr::OriginalName("GMAddBarroomTaskFinishTimes")] GmaddBarroomTaskFinishTimes = 139,
    [pbr::OriginalName("GMAddBarroomActDays")] GmaddBarroomActDays = 140,
    [pbr::OriginalName("GMAddBarroomToDayStayTimes")] GmaddBarroomToDayStayTimes = 141,
    /// <summary>
    /// Short all-capital prefixes collapse the same way: GMAfk becomes Gmafk, so the C# name no
    /// longer shows where the schema's word boundary was.
    /// </summary>
    [pbr::OriginalName("GMAfk")] Gmafk = 142,
    [pbr::OriginalName("GMJobResonanceTest")] GmjobResonanceTest = 143,
    [pbr::OriginalName("GMState")] Gmstate = 144,
    [pbr::OriginalName("GMChicken")] Gmchicken = 145,
    [pbr::OriginalName("GMStatistic")] Gmstatistic = 146,
    [pbr::OriginalName("GMPet")] Gmpet = 147,
    [pbr::OriginalName("GMSkill")] Gmskill = 148,
    [pbr::OriginalName("GMGenre")] Gmgenre = 149,
    [pbr::OriginalName("GMSeasonChange")] GmseasonChange = 150,
    [pbr::OriginalName("GMAutoMatchSeasonArea")] GmautoMatchSeasonArea = 151,
    [pbr::OriginalName("GMMatchEnterDungeon")] GmmatchEnterDungeon = 152,
    [pbr::OriginalName("GMSetPlayerListStronger")] GmsetPlayerListStronger = 153,
    [pbr::OriginalName("GMNewActivityPre")] GmnewActivityPre = 154,
    [pbr::OriginalName("GMSkillDict")] GmskillDict = 155,
    [pbr::OriginalName("GMQueryLeaderBoard")] GmqueryLeaderBoard = 156,
    [pbr::OriginalName("GMSeasonPage")] GmseasonPage = 157,
    [pbr::OriginalName("GMPatronLv")] GmpatronLv = 158,
    [pbr::OriginalName("GMTerritoryWars")] GmterritoryWars = 159,
    [pbr::OriginalName("GMTrade")] Gmtrade = 160,
    [pbr::OriginalName("GmAddItemLimitedBind")] GmAddItemLimitedBind = 161,
    [pbr::OriginalName("GmPrintItemLog")] GmPrintItemLog = 162,
    [pbr::OriginalName("GmGetThreeDayAward")] GmGetThreeDayAward = 163,
    [pbr::OriginalName("GMSiegeSettlement")] GmsiegeSettlement = 164,
    [pbr::OriginalName("GMTreasure")] Gmtreasure = 165,
    [pbr::OriginalName("GMCampFire")] GmcampFire = 166,
    [pbr::OriginalName("GMBroadCast")] GmbroadCast = 167,
    [pbr::OriginalName("GMAward")] Gmaward = 168,
    [pbr::OriginalName("GMLifeJobTest")] GmlifeJobTest = 169,
    [pbr::OriginalName("GMJobProfessSkill")] GmjobProfessSkill = 170,
    [pbr::OriginalName("GMJobProfessAttr")] GmjobProfessAttr = 171,
    [pbr::OriginalName("GMSetSkillWheel")] GmsetSkillWheel = 172,
    [pbr::OriginalName("GMEquipWeapon")] GmequipWeapon = 173,
    [pbr::OriginalName("GMCreateLvEmblem")] GmcreateLvEmblem = 174,
    [pbr::OriginalName("GMEquipMount")] GmequipMount = 175,
    [pbr::OriginalName("GMEquipPendant")] GmequipPendant = 176,
    [pbr::OriginalName("GMHiddenTreasure")] GmhiddenTreasure = 177,
    [pbr::OriginalName("GMBattleGlory")] GmbattleGlory = 178,
    [pbr::OriginalName("GMSetCheckWordOpen")] GmsetCheckWordOpen = 179,
    [pbr::OriginalName("GMSetPlayerBehavior")] GmsetPlayerBehavior = 180,
    [pbr::OriginalName("GMRestrict")] Gmrestrict = 181,
    [pbr::OriginalName("GMAdventure")] Gmadventure = 182,
    [pbr::OriginalName("GMShop")] Gmshop = 183,
    [pbr::OriginalName("GMSystemEnabled")] GmsystemEnabled = 184,
    [pbr::OriginalName("GMOpenNewActivity")] GmopenNewActivity = 185,
    [pbr::OriginalName("GmSetMoveVerify")] GmSetMoveVerify = 186,
    [pbr::OriginalName("GMSetSystemRefresh")] GmsetSystemRefresh = 187,
    [pbr::OriginalName("GMSkillFix")] GmskillFix = 188,
    [pbr::OriginalName("GMSocialOutfit")] GmsocialOutfit = 189,
    [pbr::OriginalName("GMSceneExpand")] GmsceneExpand = 190,
    [pbr::OriginalName("GMCustomEquip")] GmcustomEquip = 191,
    [pbr::OriginalName("GMJourney")] Gmjourney = 192,
    [pbr::OriginalName("GMGetPower")] GmgetPower = 193,
    [pbr::OriginalName("GMHeroicSpirit")] GmheroicSpirit = 194,
    [pbr::OriginalName("GMAreaConcur")] GmareaConcur = 195,
    /// <summary>
    /// Source order stops matching numeric order here, because 198 and 199 are declared before 196
    /// and 197. Enum.GetValues sorts by value, so a list built from it shows 196, 197, 198, 199.
    /// Any code that relies on declaration order sees a different sequence.
    /// </summary>
    [pbr::OriginalName("GMSeasonEve")] GmseasonEve = 198,
    [pbr::OriginalName("GMPronteraDefense")] GmpronteraDefense = 199,
    [pbr::OriginalName("GMSetSkillMsgRateLimit")] GmsetSkillMsgRateLimit = 196,
    [pbr::OriginalName("GMGetSkillMsgRateLimit")] GmgetSkillMsgRateLimit = 197,
    [pbr::OriginalName("GMMonthCard")] GmmonthCard = 200,
    [pbr::OriginalName("GmJobPosition")] GmJobPosition = 201,
    [pbr::OriginalName("GmGrowthClass")] GmGrowthClass = 202,
    [pbr::OriginalName("GmSkillGrowth")] GmSkillGrowth = 203,
    [pbr::OriginalName("GmEquipGrowth")] GmEquipGrowth = 204,
    [pbr::OriginalName("GmDumpPlayerPrettyAttr")] GmDumpPlayerPrettyAttr = 205,
    [pbr::OriginalName("GmSeasonRefine")] GmSeasonRefine = 206,
    [pbr::OriginalName("GmGetRace")] GmGetRace = 207,
    [pbr::OriginalName("GmGetBody")] GmGetBody = 208,
    [pbr::OriginalName("GmGetDefElement")] GmGetDefElement = 209,
    [pbr::OriginalName("GmMount")] GmMount = 210,
    [pbr::OriginalName("GmCareerSpecial")] GmCareerSpecial = 211,
    [pbr::OriginalName("GmOpSetHpPercent")] GmOpSetHpPercent = 212,
    [pbr::OriginalName("GmCondProgress")] GmCondProgress = 213,
    [pbr::OriginalName("GmEnterMultiDungeon")] GmEnterMultiDungeon = 214,
    [pbr::OriginalName("GmAchievementNew")] GmAchievementNew = 215,
    /// <summary>
    /// 216 through 250 are unassigned; numbering continues at 251.
    /// </summary>
    [pbr::OriginalName("GMWarRobe")] GmwarRobe = 251,
    [pbr::OriginalName("GmCard")] GmCard = 252,
    [pbr::OriginalName("GMFirstHeart")] GmfirstHeart = 253,
    [pbr::OriginalName("GMTestIMUserSig")] GmtestImuserSig = 254,
    /// <summary>
    /// 255 and 256 sit on a byte boundary, but that has no effect on encoding, since varint length
    /// changes only at 128 and 16384, so both take two bytes.
    /// </summary>
    [pbr::OriginalName("GMTestIMJoinChannel")] GmtestImjoinChannel = 255,
    [pbr::OriginalName("GMTestIMMute")] GmtestImmute = 256,
    [pbr::OriginalName("GMTestIMUnmute")] GmtestImunmute = 257,
    [pbr::OriginalName("GMTotem")] Gmtotem = 258,
    [pbr::OriginalName("GmStressTest")] GmStressTest = 259,
    [pbr::OriginalName("GmOpAdventureGroup")] GmOpAdventureGroup = 260,
    [pbr::OriginalName("GMSeasonTalent")] GmseasonTalent = 261,
    [pbr::OriginalName("GMRainbowKoi")] GmrainbowKoi = 262,
    [pbr::OriginalName("GmLibrary")] GmLibrary = 263,
    /// <summary>
    /// 264 through 300 are unassigned, so this block starts at 301.
    /// </summary>
    [pbr::OriginalName("GmSetRoleAttr")] GmSetRoleAttr = 301,
    [pbr::OriginalName("GmDropPoolVerify")] GmDropPoolVerify = 302,
    [pbr::OriginalName("GmNpcDropVerify")] GmNpcDropVerify = 303,
    [pbr::OriginalName("GmMixVerify")] GmMixVerify = 304,
    [pbr::OriginalName("GmHitPositionVerify")] GmHitPositionVerify = 305,
    /// <summary>
    /// Numbers jump from 305 to 997, and 1000 is left unused between GmPlayerAsset at 999 and
    /// GmTransToPublic at 1001.
    /// </summary>
    [pbr::OriginalName("GmSceneSystemWithResp")] GmSceneSystemWithResp = 997,
    [pbr::OriginalName("GmSceneSystem")] GmSceneSystem = 998,
    [pbr::OriginalName("GmPlayerAsset")] GmPlayerAsset = 999,
    [pbr::OriginalName("GmTransToPublic")] GmTransToPublic = 1001,
    [pbr::OriginalName("GmGrandMsgInfo")] GmGrandMsgInfo = 1002,
    [pbr::OriginalName("GmMatchCommon")] GmMatchCommon = 1003,
    [pbr::OriginalName("GmCombination")] GmCombination = 1004,
    [pbr::OriginalName("GmOpenBattleOptSwitch")] GmOpenBattleOptSwitch = 1005,
    [pbr::OriginalName("GmSpecialEffect")] GmSpecialEffect = 1006,
    [pbr::OriginalName("GmCasualBattle")] GmCasualBattle = 1007,
    [pbr::OriginalName("GmOpDragonIsland")] GmOpDragonIsland = 1008,
    /// <summary>
    /// 9999 and 10000 stand apart from the other blocks. At two varint bytes each, they cost the
    /// same on the wire as 128.
    /// </summary>
    [pbr::OriginalName("GmControl")] GmControl = 9999,
    [pbr::OriginalName("GmProgram")] GmProgram = 10000,
    /// <summary>
    /// From 20000 on, each code needs a three-byte varint, since 20000 exceeds 16383, the largest
    /// two-byte value.
    /// </summary>
    [pbr::OriginalName("GmBattle")] GmBattle = 20000,
    [pbr::OriginalName("GmSkillApiUnitTest")] GmSkillApiUnitTest = 20001,
    [pbr::OriginalName("GmBuffApiUnitTest")] GmBuffApiUnitTest = 20002,
    [pbr::OriginalName("GmAIApiUnitTest")] GmAiapiUnitTest = 20003,
    [pbr::OriginalName("GmConditionTest")] GmConditionTest = 20004,
    [pbr::OriginalName("GmDirtyDataTest")] GmDirtyDataTest = 20005,
    /// <summary>
    /// GmSyncRobotData, at 20006, is the largest value, so any upper-bound check for this type tops
    /// out here, though most numbers below it are unnamed.
    /// </summary>
    [pbr::OriginalName("GmSyncRobotData")] GmSyncRobotData = 20006,
  }

  #endregion
}

#endregion Designer generated code
