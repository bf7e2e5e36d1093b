/*
 * Declares the enumerations that Romsg protocol messages use for enum-typed fields, covering
 * battle-pass privileges, buffs, match and season statistics, settings, guild modes, items,
 * journeys, kick-off and login results, mail cache states, activities, personal profiles and pets.
 * Each member binds a C# name to a fixed integer, which is what the binary protobuf encoding
 * carries. Through pbr::OriginalName it also binds to the proto name that Google.Protobuf
 * reflection and its JSON formatter read and write. Renaming a C# member leaves both encodings
 * intact, but changing a number or an attribute string changes how stored or transmitted data
 * decodes. Every enum defines a member at zero, the value a proto3 field holds when it was never
 * set.
 */
using pbc = global::Google.Protobuf.Collections;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Enums
  /// <summary>
  /// / EBattlePassPrivilegeType
  /// </summary>
  public enum EBattlePassPrivilegeType {
    /// <summary>
    /// Zero is the proto3 default, so a privilege field that was never set reads back as None
    /// rather than as any privilege.
    /// </summary>
    [pbr::OriginalName("EBattlePassPrivilegeType_None")] None = 0,
    /// <summary>
    /// The C# name drops the "EBattlePassPrivilegeType_" prefix that the attribute keeps. JSON and
    /// lookups by name use the full attribute string, so renaming only the member leaves the text
    /// form unchanged, while changing the number 1 changes the binary form.
    /// </summary>
    [pbr::OriginalName("EBattlePassPrivilegeType_StallSlotAdd")] StallSlotAdd = 1,
    [pbr::OriginalName("EBattlePassPrivilegeType_TradeFavAdd")] TradeFavAdd = 2,
    [pbr::OriginalName("EBattlePassPrivilegeType_CopperEffAdd")] CopperEffAdd = 3,
  }

  /// <summary>
  /// / EBuffAffectValueType
  /// </summary>
  public enum EBuffAffectValueType {
    /// <summary>
    /// Unlike most enums here, the proto names in this type carry no type prefix, so each attribute
    /// string is identical to its C# member name.
    /// </summary>
    [pbr::OriginalName("BuffAffectNone")] BuffAffectNone = 0,
    [pbr::OriginalName("BuffMaxPile")] BuffMaxPile = 1,
    [pbr::OriginalName("BuffAttr")] BuffAttr = 2,
    [pbr::OriginalName("BuffAttrTransform")] BuffAttrTransform = 3,
    [pbr::OriginalName("BuffLogicData")] BuffLogicData = 4,
  }

  /// <summary>
  /// / ECareerSpecialType
  /// </summary>
  public enum ECareerSpecialType {
    /// <summary>
    /// Proto names here use a bare "E" prefix, and the C# names lower-case what follows the first
    /// letter (EInvalid becomes Einvalid, EBirdHorse becomes EbirdHorse). A lookup by text has to
    /// use the attribute string, not the C# spelling.
    /// </summary>
    [pbr::OriginalName("EInvalid")] Einvalid = 0,
    [pbr::OriginalName("EBirdHorse")] EbirdHorse = 1,
    [pbr::OriginalName("ECart")] Ecart = 2,
    [pbr::OriginalName("EFalcon")] Efalcon = 3,
  }

  /// <summary>
  /// / EChickenFollowNotifyType
  /// </summary>
  public enum EChickenFollowNotifyType {
    /// <summary>
    /// Zero is Cancle, not a neutral None, so a notify-type field that was never set decodes as
    /// Cancle. A receiver cannot tell an explicit Cancle from a missing value.
    /// </summary>
    [pbr::OriginalName("EChickenFollowNotifyType_Cancle")] Cancle = 0,
    [pbr::OriginalName("EChickenFollowNotifyType_Invite")] Invite = 1,
    [pbr::OriginalName("EChickenFollowNotifyType_Followed")] Followed = 2,
  }

  /// <summary>
  /// / EChickenLibraryReadState
  /// </summary>
  public enum EChickenLibraryReadState {
    /// <summary>
    /// None at zero keeps an unset read state apart from Unread (1), so a comparison against Unread
    /// does not match entries whose state was never written.
    /// </summary>
    [pbr::OriginalName("EChickenLibraryReadState_None")] None = 0,
    [pbr::OriginalName("EChickenLibraryReadState_Unread")] Unread = 1,
    [pbr::OriginalName("EChickenLibraryReadState_Read")] Read = 2,
  }

  /// <summary>
  /// / EChickenOpenPanel
  /// </summary>
  public enum EChickenOpenPanel {
    /// <summary>
    /// The panel values sit far from zero (5000008 to 5000010) with nothing between them and None,
    /// so they cannot serve as a dense array index; None stays the unset default.
    /// </summary>
    [pbr::OriginalName("EChickenOpenPanel_None")] None = 0,
    [pbr::OriginalName("EChickenOpenPanel_Shop")] Shop = 5000008,
    [pbr::OriginalName("EChickenOpenPanel_Adventure")] Adventure = 5000009,
    [pbr::OriginalName("EChickenOpenPanel_Ambulance")] Ambulance = 5000010,
  }

  /// <summary>
  /// / EChickenSeasonStatisticNum
  /// </summary>
  public enum EChickenSeasonStatisticNum {
    /// <summary>
    /// GameCount through Praise are consecutive from 1 to 5. RankOne is 2 and RankFive is 3, so the
    /// numeric value is a slot number, never the rank itself.
    /// </summary>
    [pbr::OriginalName("EChickenSeasonStatisticNum_None")] None = 0,
    [pbr::OriginalName("EChickenSeasonStatisticNum_GameCount")] GameCount = 1,
    [pbr::OriginalName("EChickenSeasonStatisticNum_RankOne")] RankOne = 2,
    [pbr::OriginalName("EChickenSeasonStatisticNum_RankFive")] RankFive = 3,
    [pbr::OriginalName("EChickenSeasonStatisticNum_Kill")] Kill = 4,
    [pbr::OriginalName("EChickenSeasonStatisticNum_Praise")] Praise = 5,
  }

  /// <summary>
  /// / EChickenUpdateDataNum
  /// </summary>
  public enum EChickenUpdateDataNum {
    /// <summary>
    /// Members are not declared in numeric order: OutCurrency (6) comes after 1053 and 1054.
    /// Enum.GetValues sorts by value and returns None, OutCurrency, LeaderBoardKill,
    /// LeaderBoardChicken, which differs from the declaration order.
    /// </summary>
    [pbr::OriginalName("EChickenUpdateDataNum_None")] None = 0,
    /// <summary>
    /// 生存战
    /// </summary>
    [pbr::OriginalName("EChickenUpdateDataNum_LeaderBoardKill")] LeaderBoardKill = 1053,
    /// <summary>
    /// LeaderBoardChicken is 1054, one after LeaderBoardKill at 1053; these two are the only
    /// adjacent numbers in the type.
    /// </summary>
    [pbr::OriginalName("EChickenUpdateDataNum_LeaderBoardChicken")] LeaderBoardChicken = 1054,
    /// <summary>
    /// *外部*登录后推送外部货币
    /// </summary>
    [pbr::OriginalName("EChickenUpdateDataNum_OutCurrency")] OutCurrency = 6,
  }

  /// <summary>
  /// / EClientCustomJumpMapType
  /// </summary>
  public enum EClientCustomJumpMapType {
    /// <summary>
    /// TaskTrace sits at zero, so an unset jump-type field decodes as TaskTrace; no None member
    /// separates a missing value from a real trace request.
    /// </summary>
    [pbr::OriginalName("EClientCustomJumpMapType_TaskTrace")] TaskTrace = 0,
    [pbr::OriginalName("EClientCustomJumpMapType_TaskAccept")] TaskAccept = 1,
    [pbr::OriginalName("EClientCustomJumpMapType_TaskDelivery")] TaskDelivery = 2,
    /// <summary>
    /// JSON parsing by name matches the attribute string "EClientCustomJumpMapType_TypeWritterEnd"
    /// exactly, so giving the attribute any other spelling would stop existing text payloads that
    /// carry this name from parsing.
    /// </summary>
    [pbr::OriginalName("EClientCustomJumpMapType_TypeWritterEnd")] TypeWritterEnd = 3,
    [pbr::OriginalName("EClientCustomJumpMapType_DialogueEnd")] DialogueEnd = 4,
  }

  /// <summary>
  /// / client first
  /// </summary>
  public enum EClientSettingNum {
    /// <summary>
    /// None is the only member, so any nonzero number received for this type stays an unnamed
    /// integer value of the enum, and Enum.IsDefined returns false for it.
    /// </summary>
    [pbr::OriginalName("EClientSettingNum_None")] None = 0,
  }

  /// <summary>
  /// / ECommonSettingNum
  /// </summary>
  public enum ECommonSettingNum {
    /// <summary>
    /// Values are sparse (0, 100, 120 to 123, 140, 141), so the type cannot index a dense array.
    /// Giving an unassigned number a meaning later changes how any existing data already carrying
    /// that number reads.
    /// </summary>
    [pbr::OriginalName("ECommonSettingNum_None")] None = 0,
    [pbr::OriginalName("ECommonSettingNum_DisableShowMyNews")] DisableShowMyNews = 100,
    /// <summary>
    /// The attribute spells "DisAbleConsumeAFKTime", while the C# member is DisAbleConsumeAfktime;
    /// lookups by name must use the attribute string exactly.
    /// </summary>
    [pbr::OriginalName("ECommonSettingNum_DisAbleConsumeAFKTime")] DisAbleConsumeAfktime = 120,
    /// <summary>
    /// AutoBack, TimeBack and AutoCancel are 121 to 123, directly after 120, so a range test from
    /// 120 to 123 inclusive covers exactly these four settings.
    /// </summary>
    [pbr::OriginalName("ECommonSettingNum_AutoBack")] AutoBack = 121,
    [pbr::OriginalName("ECommonSettingNum_TimeBack")] TimeBack = 122,
    [pbr::OriginalName("ECommonSettingNum_AutoCancel")] AutoCancel = 123,
    /// <summary>
    /// 140 and 141 form a block separate from the 120s; no value from 124 to 139 is assigned.
    /// </summary>
    [pbr::OriginalName("ECommonSettingNum_FirstEquipCraftDone")] FirstEquipCraftDone = 140,
    [pbr::OriginalName("ECommonSettingNum_FirstEquipIdentifyDone")] FirstEquipIdentifyDone = 141,
  }

  /// <summary>
  /// / EDailyActivityState
  /// </summary>
  public enum EDailyActivityState {
    /// <summary>
    /// The proto prefix "EAS_" does not match the type name, so it stays on the C# names as "Eas".
    /// </summary>
    [pbr::OriginalName("EAS_Invalid")] EasInvalid = 0,
    /// <summary>
    /// NotStart (1) and Running (2) are distinct from EasInvalid (0), which is what an unset field
    /// yields.
    /// </summary>
    [pbr::OriginalName("EAS_NotStart")] EasNotStart = 1,
    [pbr::OriginalName("EAS_Running")] EasRunning = 2,
  }

  /// <summary>
  /// / EDailyState
  /// </summary>
  public enum EDailyState {
    /// <summary>
    /// The proto names carry the prefix "EDailyActivityState_", which is not this type's name, so
    /// it stays on the C# names. This type puts its running state at 1, while EDailyActivityState
    /// puts EasRunning at 2, so a value cast between the two types without remapping changes
    /// meaning.
    /// </summary>
    [pbr::OriginalName("EDailyActivityState_None")] EdailyActivityStateNone = 0,
    [pbr::OriginalName("EDailyActivityState_Running")] EdailyActivityStateRunning = 1,
    [pbr::OriginalName("EDailyActivityState_Finish")] EdailyActivityStateFinish = 2,
  }

  /// <summary>
  ///【龙族幻境】赛季统计数据枚举
  /// </summary>
  public enum EDragonIslandSeasonStatisticNum {
    /// <summary>
    /// The numbers 1 to 5 match EChickenSeasonStatisticNum in count but not in meaning. Here 2 is
    /// DragonIslandSeasonWinGames, while there 2 is RankOne, so a number from one type cannot be
    /// read as the other.
    /// </summary>
    [pbr::OriginalName("DragonIslandSeasonNone")] DragonIslandSeasonNone = 0,
    /// <summary>
    ///赛季总场数
    /// </summary>
    [pbr::OriginalName("DragonIslandSeasonTotalGames")] DragonIslandSeasonTotalGames = 1,
    /// <summary>
    ///赛季胜利场数
    /// </summary>
    [pbr::OriginalName("DragonIslandSeasonWinGames")] DragonIslandSeasonWinGames = 2,
    /// <summary>
    ///赛季MVP次数
    /// </summary>
    [pbr::OriginalName("DragonIslandSeasonMvpCount")] DragonIslandSeasonMvpCount = 3,
    /// <summary>
    ///赛季总击杀数
    /// </summary>
    [pbr::OriginalName("DragonIslandSeasonTotalKills")] DragonIslandSeasonTotalKills = 4,
    /// <summary>
    ///赛季点赞数
    /// </summary>
    [pbr::OriginalName("DragonIslandSeasonPraiseCount")] DragonIslandSeasonPraiseCount = 5,
  }

  /// <summary>
  /// / EFightStatus
  /// </summary>
  public enum EFightStatus {
    /// <summary>
    /// Idle is zero, so a fight status that was never set reads as Idle.
    /// </summary>
    [pbr::OriginalName("Idle")] Idle = 0,
    [pbr::OriginalName("Fight")] Fight = 1,
    [pbr::OriginalName("Dead")] Dead = 2,
  }

  /// <summary>
  ///------------- 全局数据扩展枚举类型声明 -------------
  /// 外部不直接使用的key，传输录用不暴露全称
  /// </summary>
  public enum EGlobalCacheExtDataKey {
    /// <summary>
    /// The attribute strings here are short lowercase or camelCase keys rather than prefixed names.
    /// JSON output and name lookups therefore use keys such as "base" or "mountInfo", while C# code
    /// sees Base and MountInfo.
    /// </summary>
    [pbr::OriginalName("EGlobalCacheExtDataKey_None")] None = 0,
    [pbr::OriginalName("base")] Base = 1,
    [pbr::OriginalName("extra")] Extra = 2,
    [pbr::OriginalName("personal")] Personal = 3,
    /// <summary>
    ///个性化点赞列表
    /// </summary>
    [pbr::OriginalName("personal_upvote_list")] PersonalUpvoteList = 4,
    /// <summary>
    /// PersonalUpvoteCount (5) directly follows PersonalUpvoteList (4); the two are separate keys
    /// with separate attribute strings.
    /// </summary>
    [pbr::OriginalName("personal_upvote_count")] PersonalUpvoteCount = 5,
    [pbr::OriginalName("library")] Library = 6,
    /// <summary>
    /// 风格
    /// </summary>
    [pbr::OriginalName("genre")] Genre = 7,
    /// <summary>
    /// 赛季界面加速
    /// </summary>
    [pbr::OriginalName("season_page")] SeasonPage = 8,
    /// <summary>
    /// Numbers 9 to 16 run consecutively; 17 is unassigned before Name at 18.
    /// </summary>
    [pbr::OriginalName("guild_snap")] GuildSnap = 9,
    [pbr::OriginalName("team")] Team = 10,
    [pbr::OriginalName("popularity_star")] PopularityStar = 11,
    [pbr::OriginalName("appearance")] Appearance = 12,
    [pbr::OriginalName("mountInfo")] MountInfo = 13,
    [pbr::OriginalName("social_outfit")] SocialOutfit = 14,
    [pbr::OriginalName("season")] Season = 15,
    [pbr::OriginalName("playbook")] Playbook = 16,
    /// <summary>
    /// Name is 18 and no member uses 17; the numbers continue 19, 20, 21 and then skip to 25.
    /// </summary>
    [pbr::OriginalName("name")] Name = 18,
    [pbr::OriginalName("level")] Level = 19,
    [pbr::OriginalName("clusterId")] ClusterId = 20,
    [pbr::OriginalName("online")] Online = 21,
    /// <summary>
    /// Journey at 25 follows Online at 21, leaving 22 to 24 unassigned.
    /// </summary>
    [pbr::OriginalName("journey")] Journey = 25,
    [pbr::OriginalName("offline_time")] OfflineTime = 26,
    [pbr::OriginalName("battle_pass")] BattlePass = 27,
    [pbr::OriginalName("dungeon_team")] DungeonTeam = 28,
    [pbr::OriginalName("country")] Country = 29,
    /// <summary>
    /// 创建时间
    /// </summary>
    [pbr::OriginalName("create_time")] CreateTime = 30,
    /// <summary>
    /// UserType jumps to 100, far past CreateTime at 30, so a test that a key is at most 30
    /// excludes it.
    /// </summary>
    [pbr::OriginalName("user_type")] UserType = 100,
  }

  /// <summary>
  /// / EGmtLeaderBoardBanType
  /// </summary>
  public enum EGmtLeaderBoardBanType {
    /// <summary>
    /// None at zero stands for no ban category; Item, Player and Guild are 1 to 3.
    /// </summary>
    [pbr::OriginalName("EGmtLeaderBoardBanType_None")] None = 0,
    [pbr::OriginalName("EGmtLeaderBoardBanType_Item")] Item = 1,
    [pbr::OriginalName("EGmtLeaderBoardBanType_Player")] Player = 2,
    [pbr::OriginalName("EGmtLeaderBoardBanType_Guild")] Guild = 3,
  }

  /// <summary>
  /// / EGuildPlayMode
  /// </summary>
  public enum EGuildPlayMode {
    /// <summary>
    /// desc:无
    /// </summary>
    [pbr::OriginalName("EGuildPlayMode_None")] None = 0,
    /// <summary>
    /// desc:普通模式
    /// </summary>
    [pbr::OriginalName("EGuildPlayMode_Common")] Common = 1,
    /// <summary>
    /// desc:攻城模式
    /// </summary>
    [pbr::OriginalName("EGuildPlayMode_TerritoryWar")] TerritoryWar = 1000,
    /// <summary>
    /// desc:护送模式
    /// </summary>
    [pbr::OriginalName("EGuildPlayMode_Escort")] Escort = 1001,
    /// <summary>
    /// desc:公会守城
    /// </summary>
    [pbr::OriginalName("EGuildPlayMode_Siege")] Siege = 1002,
    /// <summary>
    /// desc:占位
    /// </summary>
    [pbr::OriginalName("EGuildPlayMode_Max")] Max = 1003,
  }

  /// <summary>
  /// / EGuildSpecialSkillType
  /// </summary>
  public enum EGuildSpecialSkillType {
    /// <summary>
    /// /< 无特点
    /// </summary>
    [pbr::OriginalName("EGuildSpecialSkillType_None")] None = 0,
    /// <summary>
    /// /< 战术研发
    /// </summary>
    [pbr::OriginalName("EGuildSpecialSkillType_WarTech")] WarTech = 1,
    /// <summary>
    /// /< 时间策略
    /// </summary>
    [pbr::OriginalName("EGuildSpecialSkillType_TimedStrategy")] TimedStrategy = 2,
  }

  /// <summary>
  /// / EHiddenTreasureNpcState
  /// </summary>
  public enum EHiddenTreasureNpcState {
    /// <summary>
    /// None (0) keeps an unset NPC state apart from Idle (1); CantEnter and Destroy follow at 2 and
    /// 3.
    /// </summary>
    [pbr::OriginalName("EHiddenTreasureNpcState_None")] None = 0,
    [pbr::OriginalName("EHiddenTreasureNpcState_Idle")] Idle = 1,
    [pbr::OriginalName("EHiddenTreasureNpcState_CantEnter")] CantEnter = 2,
    [pbr::OriginalName("EHiddenTreasureNpcState_Destroy")] Destroy = 3,
  }

  /// <summary>
  /// / EHiddenTreasureRoundState
  /// </summary>
  public enum EHiddenTreasureRoundState {
    /// <summary>
    /// NotOpen is zero, so a round state that was never set reads as not open.
    /// </summary>
    [pbr::OriginalName("EHiddenTreasureRoundState_NotOpen")] NotOpen = 0,
    [pbr::OriginalName("EHiddenTreasureRoundState_Open")] Open = 1,
  }

  /// <summary>
  /// 物品使用道具表生成类型
  /// </summary>
  public enum EItemInUseSourceType {
    /// <summary>
    /// None at zero marks an item with no recorded source; TotemSetup and EmblemSetup are 1 and 2.
    /// </summary>
    [pbr::OriginalName("EItemInUseSourceTypeNone")] None = 0,
    /// <summary>
    /// 图腾插槽生成
    /// </summary>
    [pbr::OriginalName("EItemInUseSourceTypeTotemSetup")] TotemSetup = 1,
    /// <summary>
    /// 纹章插槽生成
    /// </summary>
    [pbr::OriginalName("EItemInUseSourceTypeEmblemSetup")] EmblemSetup = 2,
  }

  /// <summary>
  /// / EItemSeasonResetType
  /// </summary>
  public enum EItemSeasonResetType {
    /// <summary>
    /// Lapse (1) and Clear (2) are distinct reset modes; an unset field reads as None and matches
    /// neither.
    /// </summary>
    [pbr::OriginalName("EItemSeasonResetTypeNone")] None = 0,
    [pbr::OriginalName("EItemSeasonResetTypeLapse")] Lapse = 1,
    [pbr::OriginalName("EItemSeasonResetTypeClear")] Clear = 2,
  }

  /// <summary>
  /// / EItemValidityType
  /// </summary>
  public enum EItemValidityType {
    /// <summary>
    /// Four validity modes follow None. OldActivityEnd (3) and NewActivityEnd (4) are separate
    /// values, so a test for activity-end expiry covers both only if it checks both 3 and 4.
    /// </summary>
    [pbr::OriginalName("EItemValidityTypeNone")] None = 0,
    [pbr::OriginalName("EItemValidityTypeValidTime")] ValidTime = 1,
    [pbr::OriginalName("EItemValidityTypeFixedTime")] FixedTime = 2,
    [pbr::OriginalName("EItemValidityTypeOldActivityEnd")] OldActivityEnd = 3,
    [pbr::OriginalName("EItemValidityTypeNewActivityEnd")] NewActivityEnd = 4,
  }

  /// <summary>
  /// / EJourneyCompleteType
  /// </summary>
  public enum EJourneyCompleteType {
    /// <summary>
    /// The completion kinds run 1 to 8 with no gaps after None, so any value above 8 lies outside
    /// the declared set.
    /// </summary>
    [pbr::OriginalName("EJourneyCompleteType_None")] None = 0,
    /// <summary>
    /// 完成了幕
    /// </summary>
    [pbr::OriginalName("EJourneyCompleteType_Act")] Act = 1,
    /// <summary>
    /// 完成了行程
    /// </summary>
    [pbr::OriginalName("EJourneyCompleteType_Travel")] Travel = 2,
    /// <summary>
    /// 完成了节点
    /// </summary>
    [pbr::OriginalName("EJourneyCompleteType_Node")] Node = 3,
    /// <summary>
    /// 完成了事件
    /// </summary>
    [pbr::OriginalName("EJourneyCompleteType_Event")] Event = 4,
    /// <summary>
    /// 完成了一局行程
    /// </summary>
    [pbr::OriginalName("EJourneyCompleteType_TravelDay")] TravelDay = 5,
    /// <summary>
    /// 完成了奖励节点
    /// </summary>
    [pbr::OriginalName("EJourneyCompleteType_AwardNode")] AwardNode = 6,
    /// <summary>
    /// 完成了小游戏 比如地图冒险 奕棋
    /// </summary>
    [pbr::OriginalName("EJourneyCompleteType_Game")] Game = 7,
    /// <summary>
    /// 完成了副本
    /// </summary>
    [pbr::OriginalName("EJourneyCompleteType_Dungeon")] Dungeon = 8,
  }

  /// <summary>
  /// / EJourneyGameType
  /// </summary>
  public enum EJourneyGameType {
    /// <summary>
    /// PlaceGame and Othello are 1 and 2; None marks an unset game type.
    /// </summary>
    [pbr::OriginalName("EJourneyGameType_None")] None = 0,
    [pbr::OriginalName("EJourneyGameType_PlaceGame")] PlaceGame = 1,
    [pbr::OriginalName("EJourneyGameType_Othello")] Othello = 2,
  }

  /// <summary>
  /// / EKickOffType
  /// </summary>
  public enum EKickOffType {
    /// <summary>
    /// Replace through Normal run 1 to 8 with no gaps. Normal is the highest value, not the zero
    /// default, so an unset kick-off reason reads as None rather than Normal.
    /// </summary>
    [pbr::OriginalName("EKickOffTypeNone")] None = 0,
    [pbr::OriginalName("EKickOffTypeReplace")] Replace = 1,
    [pbr::OriginalName("EKickOffTypeOther")] Other = 2,
    [pbr::OriginalName("EKickOffTypeForbidden")] Forbidden = 3,
    [pbr::OriginalName("EKickOffTypeDelete")] Delete = 4,
    [pbr::OriginalName("EKickOffTypeCloseServer")] CloseServer = 5,
    [pbr::OriginalName("EKickOffTypeOverTime")] OverTime = 6,
    [pbr::OriginalName("EKickOffTypeReconnect")] Reconnect = 7,
    [pbr::OriginalName("EKickOffTypeNormal")] Normal = 8,
  }

  /// <summary>
  /// / ELeaderBoardSendRewardType
  /// </summary>
  public enum ELeaderBoardSendRewardType {
    /// <summary>
    /// Daily, Weekly and AfterActivity are 1 to 3; None is what an unset reward type reads as.
    /// </summary>
    [pbr::OriginalName("ELeaderBoardSendRewardTypeNone")] None = 0,
    [pbr::OriginalName("ELeaderBoardSendRewardTypeDaily")] Daily = 1,
    [pbr::OriginalName("ELeaderBoardSendRewardTypeWeekly")] Weekly = 2,
    [pbr::OriginalName("ELeaderBoardSendRewardTypeAfterActivity")] AfterActivity = 3,
  }

  /// <summary>
  /// / 战斗-离开战场原因
  /// </summary>
  public enum ELeaveType {
    /// <summary>
    /// Kick (1) and OfflineKick (2) are separate values; None (0) is what an unset leave reason
    /// reads as.
    /// </summary>
    [pbr::OriginalName("ELeaveTypeNone")] None = 0,
    /// <summary>
    /// 踢出
    /// </summary>
    [pbr::OriginalName("ELeaveTypeKick")] Kick = 1,
    /// <summary>
    /// 离线踢出
    /// </summary>
    [pbr::OriginalName("ELeaveTypeOfflineKick")] OfflineKick = 2,
  }

  /// <summary>
  ///------------- 数据校验枚举类型 -------------
  /// </summary>
  public enum ELoginVerifyType {
    /// <summary>
    /// 成功
    /// </summary>
    [pbr::OriginalName("ELoginVerifyTypeSuc")] Suc = 0,
    /// <summary>
    /// 其它
    /// </summary>
    [pbr::OriginalName("ELoginVerifyTypeOther")] Other = 1,
    /// <summary>
    /// 用户名或密码非法
    /// </summary>
    [pbr::OriginalName("ELoginVerifyTypeInvalidParam")] InvalidParam = 2,
    /// <summary>
    /// 该账号已经被注册
    /// </summary>
    [pbr::OriginalName("ELoginVerifyTypeAlreadyRegist")] AlreadyRegist = 3,
    /// <summary>
    /// 账号名或密码不正确
    /// </summary>
    [pbr::OriginalName("ELoginVerifyTypePwdErro")] PwdErro = 4,
    /// <summary>
    /// token过期
    /// </summary>
    [pbr::OriginalName("ELoginVerifyTypeTokenExpired")] TokenExpired = 5,
  }

  /// <summary>
  /// / ELotteryPoolType
  /// </summary>
  public enum ELotteryPoolType {
    /// <summary>
    /// None at zero sits below the three ordered pool tiers at 1, 2 and 3, so a comparison such as
    /// value &gt;= GachaCountMin excludes an unset pool type.
    /// </summary>
    [pbr::OriginalName("ELotteryPoolTypeNone")] None = 0,
    /// <summary>
    /// 采集次数少
    /// </summary>
    [pbr::OriginalName("ELotteryPoolTypeGachaCountMin")] GachaCountMin = 1,
    /// <summary>
    /// 采集次数中
    /// </summary>
    [pbr::OriginalName("ELotteryPoolTypeGachaCountMid")] GachaCountMid = 2,
    /// <summary>
    /// 采集次数多
    /// </summary>
    [pbr::OriginalName("ELotteryPoolTypeGachaCountMax")] GachaCountMax = 3,
  }

  /// <summary>
  /// / EMailCacheStatus
  /// </summary>
  public enum EMailCacheStatus {
    /// <summary>
    /// 收到邮件
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusNew")] New = 0,
    /// <summary>
    /// 返回平台结果成功
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusPlatformBack")] PlatformBack = 1,
    /// <summary>
    /// 推送邮件通知
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusNotify")] Notify = 2,
    /// <summary>
    /// 正在读取邮件
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusReading")] Reading = 3,
    /// <summary>
    /// 已经读取邮件
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusReaded")] Readed = 4,
    /// <summary>
    /// 正在领取邮件
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusClaiming")] Claiming = 5,
    /// <summary>
    /// 已经领取邮件
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusClaimed")] Claimed = 6,
    /// <summary>
    /// 正在删除邮件
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusDeleting")] Deleting = 7,
    /// <summary>
    /// 已经删除邮件
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusDeleted")] Deleted = 8,
    /// <summary>
    /// 正在回退邮件
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusRevoking")] Revoking = 9,
    /// <summary>
    /// 已经回退邮件
    /// </summary>
    [pbr::OriginalName("EMailCacheStatusRevoked")] Revoked = 10,
  }

  /// <summary>
  /// / EMatchType
  /// </summary>
  public enum EMatchType {
    /// <summary>
    /// The match kinds are consecutive from 1 to 3 after None.
    /// </summary>
    [pbr::OriginalName("EMatchTypeNone")] None = 0,
    /// <summary>
    /// 吃鸡
    /// </summary>
    [pbr::OriginalName("EMatchTypeEatChicken")] EatChicken = 1,
    /// <summary>
    /// 组队副本
    /// </summary>
    [pbr::OriginalName("EMatchTypeMultiDungeon")] MultiDungeon = 2,
    /// <summary>
    /// 新匹配类型
    /// </summary>
    [pbr::OriginalName("EMatchTypeDragonIsland")] DragonIsland = 3,
  }

  /// <summary>
  /// / ENewActivityFeature
  /// </summary>
  public enum ENewActivityFeature {
    /// <summary>
    /// desc:普通活动
    /// </summary>
    [pbr::OriginalName("ENewActivityFeature_Normal")] Normal = 0,
    /// <summary>
    /// desc:赛季
    /// </summary>
    [pbr::OriginalName("ENewActivityFeature_Season")] Season = 1,
  }

  /// <summary>
  /// desc : 阶段
  /// </summary>
  public enum ENewActivityState {
    /// <summary>
    /// WaitStart is zero, so an unset activity state reads as not yet started rather than as ended;
    /// Start and End follow at 1 and 2.
    /// </summary>
    [pbr::OriginalName("ENewActivityState_WaitStart")] WaitStart = 0,
    [pbr::OriginalName("ENewActivityState_Start")] Start = 1,
    [pbr::OriginalName("ENewActivityState_End")] End = 2,
  }

  /// <summary>
  /// / ENewActivityType
  /// </summary>
  public enum ENewActivityType {
    /// <summary>
    /// Numbering skips 1 and 9 to 11, so Pre is 2 and MiddleSeason is 12. A value cast from 1 or 10
    /// matches no named member.
    /// </summary>
    [pbr::OriginalName("ENewActivityType_None")] None = 0,
    /// <summary>
    /// desc:预告
    /// </summary>
    [pbr::OriginalName("ENewActivityType_Pre")] Pre = 2,
    /// <summary>
    /// desc:升级豪礼
    /// </summary>
    [pbr::OriginalName("ENewActivityType_LevelAward")] LevelAward = 3,
    /// <summary>
    /// desc:功能预告
    /// </summary>
    [pbr::OriginalName("ENewActivityType_FunctionPreview")] FunctionPreview = 4,
    /// <summary>
    /// desc:碎片收集
    /// </summary>
    [pbr::OriginalName("ENewActivityType_FragmentGather")] FragmentGather = 5,
    /// <summary>
    /// desc:三色宝箱
    /// </summary>
    [pbr::OriginalName("ENewActivityType_Treasure")] Treasure = 6,
    /// <summary>
    /// desc:好运宝箱
    /// </summary>
    [pbr::OriginalName("ENewActivityType_Gacha")] Gacha = 7,
    /// <summary>
    /// desc: 七日登录
    /// </summary>
    [pbr::OriginalName("ENewActivityType_SevenLogin")] SevenLogin = 8,
    /// <summary>
    /// desc:半赛季
    /// </summary>
    [pbr::OriginalName("ENewActivityType_MiddleSeason")] MiddleSeason = 12,
    /// <summary>
    /// desc:竞速
    /// </summary>
    [pbr::OriginalName("ENewActivityType_Racing")] Racing = 13,
    /// <summary>
    /// desc:世界探索
    /// </summary>
    [pbr::OriginalName("ENewActivityType_WorldExploration")] WorldExploration = 14,
    /// <summary>
    /// desc:旅行小游戏
    /// </summary>
    [pbr::OriginalName("ENewActivityType_Journey")] Journey = 15,
    /// <summary>
    /// desc:公共入口
    /// </summary>
    [pbr::OriginalName("ENewActivityType_CommonEntrance")] CommonEntrance = 16,
    /// <summary>
    /// desc:纹章点赞
    /// </summary>
    [pbr::OriginalName("ENewActivityType_EmblemPraise")] EmblemPraise = 17,
    /// <summary>
    /// desc:前十公会
    /// </summary>
    [pbr::OriginalName("ENewActivityType_TopTenGuild")] TopTenGuild = 18,
    /// <summary>
    /// desc:赛季前夜
    /// </summary>
    [pbr::OriginalName("ENewActivityType_SeasonEve")] SeasonEve = 19,
    /// <summary>
    /// desc:【自定义】龙牙原野的士兵
    /// </summary>
    [pbr::OriginalName("ENewActivityType_PronteraDefense")] PronteraDefense = 20,
    /// <summary>
    /// desc:月卡类型兼容处理
    /// </summary>
    [pbr::OriginalName("ENewActivityType_MonthCard")] MonthCard = 21,
    /// <summary>
    /// desc: 攻城
    /// </summary>
    [pbr::OriginalName("ENewActivityType_TerritoryWar")] TerritoryWar = 22,
    /// <summary>
    /// desc: 战令活动
    /// </summary>
    [pbr::OriginalName("ENewActivityType_BattlePass")] BattlePass = 23,
    /// <summary>
    /// desc:训练场
    /// </summary>
    [pbr::OriginalName("ENewActivityType_TrainingGround")] TrainingGround = 24,
  }

  /// <summary>
  /// / EPersonalEditorType
  /// </summary>
  public enum EPersonalEditorType {
    /// <summary>
    /// None (0) stands apart from the three editor targets, Decals, Role and Pet, at 1 to 3.
    /// </summary>
    [pbr::OriginalName("EPersonalEditorType_None")] None = 0,
    /// <summary>
    ///贴纸
    /// </summary>
    [pbr::OriginalName("EPersonalEditorType_Decals")] Decals = 1,
    /// <summary>
    ///玩家
    /// </summary>
    [pbr::OriginalName("EPersonalEditorType_Role")] Role = 2,
    /// <summary>
    ///宠物
    /// </summary>
    [pbr::OriginalName("EPersonalEditorType_Pet")] Pet = 3,
  }

  /// <summary>
  /// / EPersonalShowcaseType
  /// </summary>
  public enum EPersonalShowcaseType {
    /// <summary>
    /// Card, Page and Honor are 1 to 3 after the zero default.
    /// </summary>
    [pbr::OriginalName("EPersonalShowcaseType_None")] None = 0,
    /// <summary>
    ///卡片
    /// </summary>
    [pbr::OriginalName("EPersonalShowcaseType_Card")] Card = 1,
    /// <summary>
    ///页面
    /// </summary>
    [pbr::OriginalName("EPersonalShowcaseType_Page")] Page = 2,
    /// <summary>
    ///荣耀
    /// </summary>
    [pbr::OriginalName("EPersonalShowcaseType_Honor")] Honor = 3,
  }

  /// <summary>
  /// / EPersonalUnlockType
  /// </summary>
  public enum EPersonalUnlockType {
    /// <summary>
    /// The unlock kinds run 1 to 7 with no gaps after None.
    /// </summary>
    [pbr::OriginalName("EPersonalUnlockType_None")] None = 0,
    [pbr::OriginalName("EPersonalUnlockType_Avatar")] Avatar = 1,
    [pbr::OriginalName("EPersonalUnlockType_AvatarFrame")] AvatarFrame = 2,
    [pbr::OriginalName("EPersonalUnlockType_PersonalTitle")] PersonalTitle = 3,
    [pbr::OriginalName("EPersonalUnlockType_Theme")] Theme = 4,
    [pbr::OriginalName("EPersonalUnlockType_Background")] Background = 5,
    [pbr::OriginalName("EPersonalUnlockType_Action")] Action = 6,
    /// <summary>
    /// This attribute string begins "Epersonal" with a lowercase p, unlike the other entries, and
    /// name lookups and JSON match this exact spelling.
    /// </summary>
    [pbr::OriginalName("EpersonalUnlockType_Showcase")] Showcase = 7,
  }

  /// <summary>
  /// / EPetCamp_Type
  /// </summary>
  public enum EPetCamp_Type {
    /// <summary>
    /// The proto prefix "EPetCamp_" is not this type's name, so it stays on the C# members as
    /// "EpetCamp".
    /// </summary>
    [pbr::OriginalName("EPetCamp_None")] EpetCampNone = 0,
    [pbr::OriginalName("EPetCamp_Destiny")] EpetCampDestiny = 1,
    [pbr::OriginalName("EPetCamp_Growth")] EpetCampGrowth = 2,
    [pbr::OriginalName("EPetCamp_Order")] EpetCampOrder = 3,
    [pbr::OriginalName("EPetCamp_Perception")] EpetCampPerception = 4,
  }

  /// <summary>
  /// / EPetLvUpType
  /// </summary>
  public enum EPetLvUpType {
    /// <summary>
    /// One is 1 but Ten is 2, so the numeric value is a mode code, not a level count; using it as a
    /// multiplier would give 2 levels for the ten-level option.
    /// </summary>
    [pbr::OriginalName("EPetLvUpTypeNone")] None = 0,
    [pbr::OriginalName("EPetLvUpTypeOne")] One = 1,
    [pbr::OriginalName("EPetLvUpTypeTen")] Ten = 2,
  }

  #endregion

}
