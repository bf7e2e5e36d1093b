/*
 * Defines the integer-backed enumerations used by Protocol Buffers messages in the Romsg
 * namespace. They cover asset categories, auction and chat settings, card slots, base attributes,
 * setting sizes and database modules. Each member carries an OriginalName attribute, which
 * Google.Protobuf reflection and its JSON formatter use to map the C# identifier to the schema
 * name. Renaming a C# member therefore leaves the wire and JSON forms alone, but changing a number
 * or an OriginalName string changes what other parties read. On the binary wire only the numbers
 * travel, so they must match on every side that exchanges these messages.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Collections.Generic;
using global::Google.Protobuf;
using global::Google.Protobuf.Collections;
using global::Google.Protobuf.Reflection;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

namespace Romsg {

  #region Enums
  /// <summary>
  /// Numbers run from 0 to 85 but skip 49, 50, 74 and 77. A loop from 0 up to AssetMax, or an array
  /// indexed by it, meets those four indices, and casting them to Asset_Type gives values with no
  /// name.
  /// </summary>
  public enum Asset_Type {
    /// <summary>
    /// As the zero member, AssetSeason is what an unset Asset_Type field reads as, so "not set" and
    /// "season" cannot be told apart by value alone.
    /// </summary>
    [pbr::OriginalName("Asset_Season")] AssetSeason = 0,
    [pbr::OriginalName("Asset_PlayerBasic")] AssetPlayerBasic = 1,
    [pbr::OriginalName("Asset_Scene")] AssetScene = 2,
    [pbr::OriginalName("Asset_FunctionOpen")] AssetFunctionOpen = 3,
    [pbr::OriginalName("Asset_Mount")] AssetMount = 4,
    [pbr::OriginalName("Asset_SkillGrowth")] AssetSkillGrowth = 5,
    [pbr::OriginalName("Asset_Pack")] AssetPack = 6,
    [pbr::OriginalName("Asset_StorageHole")] AssetStorageHole = 7,
    [pbr::OriginalName("Asset_Equip")] AssetEquip = 8,
    [pbr::OriginalName("Asset_Guild")] AssetGuild = 9,
    [pbr::OriginalName("Asset_Title")] AssetTitle = 10,
    [pbr::OriginalName("Asset_AFK")] AssetAfk = 11,
    [pbr::OriginalName("Asset_StageReward")] AssetStageReward = 12,
    [pbr::OriginalName("Asset_PublicChat")] AssetPublicChat = 13,
    [pbr::OriginalName("Asset_ClientSetting")] AssetClientSetting = 14,
    [pbr::OriginalName("Asset_Achievement")] AssetAchievement = 15,
    [pbr::OriginalName("Asset_Activity")] AssetActivity = 16,
    [pbr::OriginalName("Asset_ClimbTower")] AssetClimbTower = 17,
    [pbr::OriginalName("Asset_DailyActivity")] AssetDailyActivity = 18,
    [pbr::OriginalName("Asset_CardBinding")] AssetCardBinding = 19,
    [pbr::OriginalName("Asset_Team")] AssetTeam = 20,
    [pbr::OriginalName("Asset_Pet")] AssetPet = 21,
    [pbr::OriginalName("Asset_Lottery")] AssetLottery = 22,
    [pbr::OriginalName("Asset_Task")] AssetTask = 23,
    [pbr::OriginalName("Asset_OfflineInfo")] AssetOfflineInfo = 24,
    [pbr::OriginalName("Asset_ActivityTask")] AssetActivityTask = 25,
    [pbr::OriginalName("Asset_WardRobe")] AssetWardRobe = 26,
    [pbr::OriginalName("Asset_Stalls")] AssetStalls = 27,
    [pbr::OriginalName("Asset_NpcInterAction")] AssetNpcInterAction = 28,
    [pbr::OriginalName("Asset_SystemReset")] AssetSystemReset = 29,
    [pbr::OriginalName("Asset_Wizard")] AssetWizard = 30,
    [pbr::OriginalName("Asset_BaseAttr")] AssetBaseAttr = 31,
    [pbr::OriginalName("Asset_BattleBuff")] AssetBattleBuff = 32,
    [pbr::OriginalName("Asset_SpecialEffect")] AssetSpecialEffect = 33,
    [pbr::OriginalName("Asset_AttrAddon")] AssetAttrAddon = 34,
    [pbr::OriginalName("Asset_Shop")] AssetShop = 35,
    [pbr::OriginalName("Asset_Totem")] AssetTotem = 36,
    [pbr::OriginalName("Asset_Library")] AssetLibrary = 37,
    [pbr::OriginalName("Asset_Emblem")] AssetEmblem = 38,
    [pbr::OriginalName("Asset_MultiDungeon")] AssetMultiDungeon = 39,
    [pbr::OriginalName("Asset_Personal")] AssetPersonal = 40,
    [pbr::OriginalName("Asset_BarRoom")] AssetBarRoom = 41,
    [pbr::OriginalName("Asset_Popularity")] AssetPopularity = 42,
    [pbr::OriginalName("Asset_EmojiPlay")] AssetEmojiPlay = 43,
    [pbr::OriginalName("Asset_Chicken")] AssetChicken = 44,
    [pbr::OriginalName("Asset_Match")] AssetMatch = 45,
    [pbr::OriginalName("Asset_Genre")] AssetGenre = 46,
    [pbr::OriginalName("Asset_SeasonPage")] AssetSeasonPage = 47,
    [pbr::OriginalName("Asset_NewActivity")] AssetNewActivity = 48,
    [pbr::OriginalName("Asset_PatronLv")] AssetPatronLv = 51,
    [pbr::OriginalName("Asset_Trade")] AssetTrade = 52,
    [pbr::OriginalName("Asset_ThreeDay")] AssetThreeDay = 53,
    [pbr::OriginalName("Asset_Refine")] AssetRefine = 54,
    [pbr::OriginalName("Asset_Restrict")] AssetRestrict = 55,
    [pbr::OriginalName("Asset_Siege")] AssetSiege = 56,
    [pbr::OriginalName("Asset_Treasure")] AssetTreasure = 57,
    [pbr::OriginalName("Asset_Auction")] AssetAuction = 58,
    [pbr::OriginalName("Asset_Lifejob")] AssetLifejob = 59,
    [pbr::OriginalName("Asset_BattleGlory")] AssetBattleGlory = 60,
    [pbr::OriginalName("Asset_PayInfo")] AssetPayInfo = 61,
    [pbr::OriginalName("Asset_Friend")] AssetFriend = 62,
    [pbr::OriginalName("Asset_CareerSpecial")] AssetCareerSpecial = 63,
    [pbr::OriginalName("Asset_OnePiece")] AssetOnePiece = 64,
    [pbr::OriginalName("Asset_Adventure")] AssetAdventure = 65,
    [pbr::OriginalName("Asset_WorldExploration")] AssetWorldExploration = 66,
    [pbr::OriginalName("Asset_BattleData")] AssetBattleData = 67,
    [pbr::OriginalName("Asset_SocialOutfit")] AssetSocialOutfit = 68,
    [pbr::OriginalName("Asset_GrowthClass")] AssetGrowthClass = 69,
    [pbr::OriginalName("Asset_Function_Ban")] AssetFunctionBan = 70,
    [pbr::OriginalName("Asset_HeroicSpirit")] AssetHeroicSpirit = 71,
    [pbr::OriginalName("Asset_FirstHeart")] AssetFirstHeart = 72,
    [pbr::OriginalName("Asset_SeasonTalent")] AssetSeasonTalent = 73,
    [pbr::OriginalName("Asset_Questionnaire")] AssetQuestionnaire = 75,
    [pbr::OriginalName("Asset_AreaConcur")] AssetAreaConcur = 76,
    [pbr::OriginalName("Asset_Guide")] AssetGuide = 78,
    [pbr::OriginalName("Asset_AdventureGroup")] AssetAdventureGroup = 79,
    [pbr::OriginalName("Asset_BattlePass")] AssetBattlePass = 80,
    [pbr::OriginalName("Asset_TrainingGround")] AssetTrainingGround = 81,
    [pbr::OriginalName("Asset_CasualBattle")] AssetCasualBattle = 82,
    [pbr::OriginalName("Asset_Gmt")] AssetGmt = 83,
    [pbr::OriginalName("Asset_DragonIsland")] AssetDragonIsland = 84,
    /// <summary>
    /// At 85, AssetMax is one above the largest named entry, AssetDragonIsland at 84. Used as a
    /// count it covers 85 slots, although only 81 real entries precede it because of the gaps.
    /// </summary>
    [pbr::OriginalName("Asset_Max")] AssetMax = 85,
  }

  /// <summary>
  /// None at zero is the value of an unset paging field. Down and up are 1 and 2.
  /// </summary>
  public enum AuctionPagingType {
    [pbr::OriginalName("NONE")] None = 0,
    [pbr::OriginalName("PAGEDOWN")] Pagedown = 1,
    [pbr::OriginalName("PAGEUP")] Pageup = 2,
  }

  /// <summary>
  /// NewUpload, AllSettled, NewRecord and NewPrice take 1 through 4, leaving zero as the value an
  /// unset field carries.
  /// </summary>
  public enum AuctionReddotType {
    [pbr::OriginalName("AuctionReddotType_Nont")] Nont = 0,
    [pbr::OriginalName("AuctionReddotType_NewUpload")] NewUpload = 1,
    [pbr::OriginalName("AuctionReddotType_AllSettled")] AllSettled = 2,
    [pbr::OriginalName("AuctionReddotType_NewRecord")] NewRecord = 3,
    [pbr::OriginalName("AuctionReddotType_NewPrice")] NewPrice = 4,
  }

  /// <summary>
  /// Protobuf enum value names share one scope across sibling enums. That is why this zero member's
  /// schema name is SNONE, distinct from NONE, TNONE and BNONE in the neighbouring auction enums.
  /// </summary>
  public enum AuctionState {
    /// <summary>
    /// Snone is zero, so an unset state field reads as Snone rather than as any of Public, Bidding
    /// or Settled.
    /// </summary>
    [pbr::OriginalName("SNONE")] Snone = 0,
    [pbr::OriginalName("PUBLIC")] Public = 1,
    [pbr::OriginalName("BIDDING")] Bidding = 2,
    [pbr::OriginalName("SETTLED")] Settled = 3,
  }

  /// <summary>
  /// The zero member is Tnone, and Guild through Territory take 1 to 5 with no gaps.
  /// </summary>
  public enum AuctionType {
    [pbr::OriginalName("TNONE")] Tnone = 0,
    [pbr::OriginalName("GUILD")] Guild = 1,
    [pbr::OriginalName("WORLD")] World = 2,
    [pbr::OriginalName("ACT")] Act = 3,
    [pbr::OriginalName("DUNGEON")] Dungeon = 4,
    [pbr::OriginalName("TERRITORY")] Territory = 5,
  }

  /// <summary>
  /// Only the zero member has a prefixed schema name, BaseAttrDefineNone. The six attributes use
  /// bare names Str through Luk, and the JSON formatter writes those bare names.
  /// </summary>
  public enum BaseAttrDefine {
    [pbr::OriginalName("BaseAttrDefineNone")] None = 0,
    [pbr::OriginalName("Str")] Str = 1,
    [pbr::OriginalName("Agi")] Agi = 2,
    [pbr::OriginalName("Vit")] Vit = 3,
    [pbr::OriginalName("Dex")] Dex = 4,
    [pbr::OriginalName("Int")] Int = 5,
    [pbr::OriginalName("Luk")] Luk = 6,
  }

  /// <summary>
  /// An unset operation reads as None. Pause and CancelPause are 1 and 2.
  /// </summary>
  public enum BattleTrainingGroundOpType {
    [pbr::OriginalName("BattleTrainingGroundOpType_None")] None = 0,
    [pbr::OriginalName("BattleTrainingGroundOpType_Pause")] Pause = 1,
    [pbr::OriginalName("BattleTrainingGroundOpType_CancelPause")] CancelPause = 2,
  }

  /// <summary>
  /// Bnone at zero marks an unset bidding mode. Fixed, Manual and Auto follow as 1, 2 and 3.
  /// </summary>
  public enum BiddingType {
    [pbr::OriginalName("BNONE")] Bnone = 0,
    [pbr::OriginalName("FIXED")] Fixed = 1,
    [pbr::OriginalName("MANUAL")] Manual = 2,
    [pbr::OriginalName("AUTO")] Auto = 3,
  }

  /// <summary>
  /// Min at 0 and Max at 4 bracket the real broadcast kinds. A check of Min &lt; v &lt; Max accepts
  /// exactly System, Marquee and Battle, which are 1 to 3.
  /// </summary>
  public enum BroadCastType {
    [pbr::OriginalName("BROADCAST_TYPE_MIN")] Min = 0,
    [pbr::OriginalName("BROADCAST_TYPE_SYSTEM")] System = 1,
    [pbr::OriginalName("BROADCAST_TYPE_MARQUEE")] Marquee = 2,
    [pbr::OriginalName("BROADCAST_TYPE_BATTLE")] Battle = 3,
    [pbr::OriginalName("BROADCAST_TYPE_MAX")] Max = 4,
  }

  /// <summary>
  /// BuildTypeNone is zero, so an unset build type reads as none. Normal and Strengthen are 1 and
  /// 2.
  /// </summary>
  public enum BuildTypeEnum {
    [pbr::OriginalName("BuildTypeNone")] BuildTypeNone = 0,
    [pbr::OriginalName("BuildTypeNormal")] BuildTypeNormal = 1,
    [pbr::OriginalName("BuildTypeStrengthen")] BuildTypeStrengthen = 2,
  }

  /// <summary>
  /// Slot numbers run without gaps from None at 0 to Foot at 15, so 16 values in all.
  /// </summary>
  public enum CardPartType {
    [pbr::OriginalName("CardPartType_None")] None = 0,
    [pbr::OriginalName("CardPartType_MainHand")] MainHand = 1,
    [pbr::OriginalName("CardPartType_ViceHand")] ViceHand = 2,
    [pbr::OriginalName("CardPartType_Armor")] Armor = 3,
    [pbr::OriginalName("CardPartType_Cloak")] Cloak = 4,
    [pbr::OriginalName("CardPartType_Shoes")] Shoes = 5,
    [pbr::OriginalName("CardPartType_Accessory")] Accessory = 6,
    [pbr::OriginalName("CardPartType_Hand")] Hand = 7,
    [pbr::OriginalName("CardPartType_Face")] Face = 8,
    [pbr::OriginalName("CardPartType_Mouth")] Mouth = 9,
    [pbr::OriginalName("CardPartType_Clothing")] Clothing = 10,
    [pbr::OriginalName("CardPartType_Back")] Back = 11,
    [pbr::OriginalName("CardPartType_Mount")] Mount = 12,
    [pbr::OriginalName("CardPartType_Hair")] Hair = 13,
    [pbr::OriginalName("CardPartType_BodyEffects")] BodyEffects = 14,
    [pbr::OriginalName("CardPartType_Foot")] Foot = 15,
  }

  /// <summary>
  /// ToNone at zero is the unset value. ToNormal and ToCart are 1 and 2.
  /// </summary>
  public enum CareerSpecialTransferItemsType {
    [pbr::OriginalName("ToNone")] ToNone = 0,
    [pbr::OriginalName("ToNormal")] ToNormal = 1,
    [pbr::OriginalName("ToCart")] ToCart = 2,
  }

  /// <summary>
  /// No none entry exists here. Zero is ChangeApplyAdd, so an unset change field reads as an
  /// apply-add change.
  /// </summary>
  public enum ChangeType {
    [pbr::OriginalName("Change_Apply_Add")] ChangeApplyAdd = 0,
    [pbr::OriginalName("Change_Apply_Del")] ChangeApplyDel = 1,
    [pbr::OriginalName("Change_Member_Add")] ChangeMemberAdd = 2,
    [pbr::OriginalName("Change_Member_Del")] ChangeMemberDel = 3,
    [pbr::OriginalName("Change_BaseData")] ChangeBaseData = 4,
    [pbr::OriginalName("Change_PlayerChange")] ChangePlayerChange = 5,
  }

  /// <summary>
  /// These are three plain choices, not bit flags. The combined entry is 2, which is not the
  /// bitwise OR of 0 and 1 (that gives 1), and SkillLockRange at zero is what an unset field reads
  /// as.
  /// </summary>
  public enum ChaseType {
    [pbr::OriginalName("ChaseType_SkillLockRange")] SkillLockRange = 0,
    [pbr::OriginalName("ChaseType_UserSetLockRange")] UserSetLockRange = 1,
    [pbr::OriginalName("ChaseType_SkillAndUserSetLockRange")] SkillAndUserSetLockRange = 2,
  }

  /// <summary>
  /// As with broadcasts, Min at 0 and Max at 12 bracket the channels. Only 1 through 11, World to
  /// Topluxury, name actual channels.
  /// </summary>
  public enum ChatChannelType {
    [pbr::OriginalName("CHATCHANNEL_TYPE_MIN")] Min = 0,
    [pbr::OriginalName("CHATCHANNEL_TYPE_WORLD")] World = 1,
    [pbr::OriginalName("CHATCHANNEL_TYPE_GUILD")] Guild = 2,
    [pbr::OriginalName("CHATCHANNEL_TYPE_TEAM")] Team = 3,
    [pbr::OriginalName("CHATCHANNEL_TYPE_NEARBY")] Nearby = 4,
    [pbr::OriginalName("CHATCHANNEL_TYPE_SECRETCHAT")] Secretchat = 5,
    [pbr::OriginalName("CHATCHANNEL_TYPE_SCHOOL")] School = 6,
    [pbr::OriginalName("CHATCHANNEL_TYPE_TREEHOLE")] Treehole = 7,
    [pbr::OriginalName("CHATCHANNEL_TYPE_RECRUIT")] Recruit = 8,
    [pbr::OriginalName("CHATCHANNEL_TYPE_SYSTEM")] System = 9,
    [pbr::OriginalName("CHATCHANNEL_TYPE_BARROOM")] Barroom = 10,
    [pbr::OriginalName("CHATCHANNEL_TYPE_TOPLUXURY")] Topluxury = 11,
    [pbr::OriginalName("CHATCHANNEL_TYPE_MAX")] Max = 12,
  }

  /// <summary>
  /// None is zero, Master is 1 and Member is 2.
  /// </summary>
  public enum ChatGroupTitle {
    [pbr::OriginalName("ChatGroupTitle_None")] None = 0,
    [pbr::OriginalName("ChatGroupTitle_Master")] Master = 1,
    [pbr::OriginalName("ChatGroupTitle_Member")] Member = 2,
  }

  /// <summary>
  /// Values run without gaps from 0 to 28. The zero entry, ChatParamString, is what an unset
  /// parameter type reads as.
  /// </summary>
  public enum ChatParamType {
    [pbr::OriginalName("CHAT_PARAM_STRING")] ChatParamString = 0,
    [pbr::OriginalName("CHAT_PARAM_TENBOSS")] ChatParamTenboss = 1,
    [pbr::OriginalName("CHAT_PARAM_STRING_LIST")] ChatParamStringList = 2,
    [pbr::OriginalName("CHAT_PARAM_ITEM")] ChatParamItem = 3,
    [pbr::OriginalName("CHAT_PARAM_NPC_NAME")] ChatParamNpcName = 4,
    [pbr::OriginalName("CHAT_PARAM_INT64_LIST")] ChatParamInt64List = 5,
    [pbr::OriginalName("CHAT_PARAM_MAP")] ChatParamMap = 6,
    [pbr::OriginalName("CHAT_PARAM_INT64")] ChatParamInt64 = 7,
    /// <summary>
    /// This member has the same name as its enum, so code outside refers to it as
    /// ChatParamType.ChatParamType, with the value 8.
    /// </summary>
    [pbr::OriginalName("CHAT_PARAM_TYPE")] ChatParamType = 8,
    [pbr::OriginalName("CHAT_PARAM_PLAYER_ID")] ChatParamPlayerId = 9,
    [pbr::OriginalName("CHAT_PARAM_PLAYER_CAMP")] ChatParamPlayerCamp = 10,
    [pbr::OriginalName("CHAT_PARAM_NPC_ICON")] ChatParamNpcIcon = 11,
    [pbr::OriginalName("CHAT_PARAM_NPC_POINT_ICON")] ChatParamNpcPointIcon = 12,
    [pbr::OriginalName("CHAT_PARAM_NPC_CAMP")] ChatParamNpcCamp = 13,
    [pbr::OriginalName("CHAT_PARAM_PLAYER_NAME_CAMP")] ChatParamPlayerNameCamp = 14,
    /// <summary>
    /// The schema spelling PICTRUE is kept in both the C# identifier and the OriginalName, and the
    /// JSON formatter emits the string as written.
    /// </summary>
    [pbr::OriginalName("CHAT_PARAM_GUILD_PICTRUE_NAME")] ChatParamGuildPictrueName = 15,
    [pbr::OriginalName("CHAT_PARAM_GUILD_AREA_ID")] ChatParamGuildAreaId = 16,
    [pbr::OriginalName("CHAT_PARAM_MESSAGE_COUNTDOWN")] ChatParamMessageCountdown = 17,
    [pbr::OriginalName("CHAT_PARAM_GATHER")] ChatParamGather = 18,
    [pbr::OriginalName("CHAT_PARAM_MAP_LIST")] ChatParamMapList = 19,
    [pbr::OriginalName("CHAT_PARAM_CAMPFIRE_SHOW")] ChatParamCampfireShow = 20,
    [pbr::OriginalName("CHAT_PARAM_LIFEJOB_GAME")] ChatParamLifejobGame = 21,
    [pbr::OriginalName("CHAT_PARAM_GUILD_OFFICIAL")] ChatParamGuildOfficial = 22,
    [pbr::OriginalName("CHAT_PARAM_CAMPFIRE_AFFIX_ID")] ChatParamCampfireAffixId = 23,
    [pbr::OriginalName("CHAT_PARAM_ONEPIECE_SCENELINE")] ChatParamOnepieceSceneline = 24,
    [pbr::OriginalName("CHAT_PARAM_TIMESTAMP")] ChatParamTimestamp = 25,
    [pbr::OriginalName("CHAT_PARAM_WORLD_POSITION")] ChatParamWorldPosition = 26,
    [pbr::OriginalName("CHAT_PARAM_PLAYER_PLACEHOLDER")] ChatParamPlayerPlaceholder = 27,
    [pbr::OriginalName("CHAT_PARAM_PLAYER_NAME")] ChatParamPlayerName = 28,
  }

  /// <summary>
  /// None at zero, then Item through Currency as 1 to 6.
  /// </summary>
  public enum ChickenItemType {
    [pbr::OriginalName("ChickenItemType_None")] None = 0,
    [pbr::OriginalName("ChickenItemType_Item")] Item = 1,
    [pbr::OriginalName("ChickenItemType_Skill")] Skill = 2,
    [pbr::OriginalName("ChickenItemType_Equip")] Equip = 3,
    [pbr::OriginalName("ChickenItemType_Occupation")] Occupation = 4,
    [pbr::OriginalName("ChickenItemType_IdentityCard")] IdentityCard = 5,
    [pbr::OriginalName("ChickenItemType_Currency")] Currency = 6,
  }

  /// <summary>
  /// The schema names are lower camel case, such as childSystemType_skill, while the C# names are
  /// Pascal case. JSON output uses the lower camel forms.
  /// </summary>
  public enum ChildSystemType {
    [pbr::OriginalName("childSystemType_none")] None = 0,
    [pbr::OriginalName("childSystemType_skill")] Skill = 1,
    [pbr::OriginalName("childSystemType_attrpoint")] Attrpoint = 2,
    [pbr::OriginalName("childSystemType_equip")] Equip = 3,
    [pbr::OriginalName("childSystemType_card")] Card = 4,
    [pbr::OriginalName("childSystemType_totem")] Totem = 5,
    [pbr::OriginalName("childSystemType_emblem")] Emblem = 6,
    [pbr::OriginalName("childSystemType_pet")] Pet = 7,
    [pbr::OriginalName("childSystemType_seasontalent")] Seasontalent = 8,
  }

  /// <summary>
  /// Open is zero, so a field that was never set reads as Open and not as Close.
  /// </summary>
  public enum ClickNormalAttack {
    [pbr::OriginalName("ClickNormalAttack_Open")] Open = 0,
    [pbr::OriginalName("ClickNormalAttack_Close")] Close = 1,
  }

  /// <summary>
  /// Add and Remove here share the numbers 1 and 2 with CommandMarkUpdateType, but the two are
  /// separate C# types. Moving a value between them needs an explicit cast through int.
  /// </summary>
  public enum CollectOperateType {
    [pbr::OriginalName("CollectOperateType_None")] None = 0,
    [pbr::OriginalName("CollectOperateType_Add")] Add = 1,
    [pbr::OriginalName("CollectOperateType_Remove")] Remove = 2,
  }

  /// <summary>
  /// Clear, at 3, is the only member beyond the add and remove pair. None at zero is the unset
  /// value.
  /// </summary>
  public enum CommandMarkUpdateType {
    [pbr::OriginalName("CommandMarkUpdateType_None")] None = 0,
    [pbr::OriginalName("CommandMarkUpdateType_Add")] Add = 1,
    [pbr::OriginalName("CommandMarkUpdateType_Remove")] Remove = 2,
    [pbr::OriginalName("CommandMarkUpdateType_Clear")] Clear = 3,
  }

  /// <summary>
  /// This enum carries a size rather than a set of choices. Reading it as a number takes a cast, so
  /// (int)CommonSettingSize.StringLen gives 16000.
  /// </summary>
  public enum CommonSettingSize {
    [pbr::OriginalName("CommonSettingSize_None")] None = 0,
    [pbr::OriginalName("CommonSettingSize_StringLen")] StringLen = 16000,
  }

  /// <summary>
  /// ConsumeItemBindFirst is zero, so an unset field picks it by default. ConsumeItemBind and
  /// ConsumeItemNotBind are 1 and 2.
  /// </summary>
  public enum ConsumeItemBindType {
    [pbr::OriginalName("ConsumeItemBindFirst")] ConsumeItemBindFirst = 0,
    [pbr::OriginalName("ConsumeItemBind")] ConsumeItemBind = 1,
    [pbr::OriginalName("ConsumeItemNotBind")] ConsumeItemNotBind = 2,
  }

  /// <summary>
  /// The nonzero values 1, 2, 4 and 8 each occupy a single distinct bit. ORing any set of them
  /// gives a unique integer, for example Login | Mail = 9, though no Flags attribute is present.
  /// </summary>
  public enum DBModule_Type {
    [pbr::OriginalName("DBModule_None")] DbmoduleNone = 0,
    [pbr::OriginalName("DBModule_Login")] DbmoduleLogin = 1,
    [pbr::OriginalName("DBModule_Base")] DbmoduleBase = 2,
    /// <summary>
    /// The number 3 is not skipped by accident of order. Cell takes 4 so that it does not overlap
    /// the bits of Login (1) and Base (2), whose OR is exactly 3.
    /// </summary>
    [pbr::OriginalName("DBModule_Cell")] DbmoduleCell = 4,
    [pbr::OriginalName("DBModule_Mail")] DbmoduleMail = 8,
  }

  /// <summary>
  /// The states ascend from NotFinish at 0 to Finish at 1 and Received at 2, and an unset state
  /// reads as NotFinish.
  /// </summary>
  public enum DBMultiDungeonHonorState {
    [pbr::OriginalName("DBMultiDungeonHonorState_NotFinish")] NotFinish = 0,
    [pbr::OriginalName("DBMultiDungeonHonorState_Finish")] Finish = 1,
    [pbr::OriginalName("DBMultiDungeonHonorState_Received")] Received = 2,
  }

  #endregion

}

#endregion Designer generated code
