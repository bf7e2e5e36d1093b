#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg;

#region Enums

/// <summary>
/// Here each C# member name equals its OriginalName string, so ToString() and the JSON spelling
/// give the same text.
/// </summary>
public enum GuildCampFireHurrayType {
    /// <summary>
    /// HurrayMin is the zero member and therefore the default, so a field holds it until Cheering
    /// (1), Appauding (2) or Fireworks (3) is assigned.
    /// </summary>
    [pbr::OriginalName("HurrayMin")] HurrayMin = 0,
    /// <summary>
    ///欢呼
    /// </summary>
    [pbr::OriginalName("Cheering")] Cheering = 1,
    /// <summary>
    ///鼓掌
    /// </summary>
    [pbr::OriginalName("Appauding")] Appauding = 2,
    /// <summary>
    ///烟花
    /// </summary>
    [pbr::OriginalName("Fireworks")] Fireworks = 3,
  }

/// <summary>
/// The C# names drop the GuildCampFireShowType_ prefix that the OriginalName strings keep, and JSON
/// reads and writes the prefixed form. Renaming a member here leaves its JSON spelling unchanged,
/// but editing the attribute string changes it.
/// </summary>
public enum GuildCampFireShowType {
    [pbr::OriginalName("GuildCampFireShowType_None")] None = 0,
    [pbr::OriginalName("GuildCampFireShowType_Show")] Show = 1,
    [pbr::OriginalName("GuildCampFireShowType_Draw")] Draw = 2,
  }

/// <summary>
/// 公会猫咪商店商品状态
/// </summary>
public enum GuildCatShopItemStatu {
    /// <summary>
    /// The member names gain an S prefix and lose the type prefix, while OriginalName keeps
    /// GuildCatShopItemStatus_. Code that maps strings to these values must use the attribute text,
    /// because ToString() returns SNone, SDone or SHelp.
    /// </summary>
    [pbr::OriginalName("GuildCatShopItemStatus_None")] SNone = 0,
    [pbr::OriginalName("GuildCatShopItemStatus_Done")] SDone = 1,
    [pbr::OriginalName("GuildCatShopItemStatus_Help")] SHelp = 2,
  }

/// <summary>
/// 公会联赛晋级结果
/// </summary>
public enum GuildLeagueRankLift {
    /// <summary>
    /// None (0) is the default, so a value that is never filled in reads as None rather than as Up
    /// or Down.
    /// </summary>
    [pbr::OriginalName("GuildLeagueRankLift_None")] None = 0,
    [pbr::OriginalName("GuildLeagueRankLift_Up")] Up = 1,
    [pbr::OriginalName("GuildLeagueRankLift_Down")] Down = 2,
  }

/// <summary>
/// 公会联赛战斗结果
/// </summary>
public enum GuildLeagueResult {
    /// <summary>
    /// BlueWin is the zero member, so by value alone an unset or default result cannot be told
    /// apart from BlueWin.
    /// </summary>
    [pbr::OriginalName("GuildLeagueResult_BlueWin")] BlueWin = 0,
    [pbr::OriginalName("GuildLeagueResult_RedWin")] RedWin = 1,
  }

/// <summary>
/// 公会联赛状态
/// </summary>
public enum GuildLeagueStatus {
    /// <summary>
    /// The values rise in declaration order from None (0) to Reward (6), so a numeric comparison
    /// such as status &gt;= FightOne follows that order.
    /// </summary>
    [pbr::OriginalName("GuildLeagueStatus_None")] None = 0,
    [pbr::OriginalName("GuildLeagueStatus_NotOpen")] NotOpen = 1,
    [pbr::OriginalName("GuildLeagueStatus_Init")] Init = 2,
    /// <summary>
    /// FightOne, FightTwo and FightThree are consecutive (3, 4, 5), so subtracting FightOne gives
    /// 0, 1 and 2 for them; for example, FightThree minus FightOne is 2.
    /// </summary>
    [pbr::OriginalName("GuildLeagueStatus_FightOne")] FightOne = 3,
    [pbr::OriginalName("GuildLeagueStatus_FightTwo")] FightTwo = 4,
    [pbr::OriginalName("GuildLeagueStatus_FightThree")] FightThree = 5,
    [pbr::OriginalName("GuildLeagueStatus_Reward")] Reward = 6,
  }

/// <summary>
/// 公会发言权
/// </summary>
public enum GuildSpeakAuthorityType {
    /// <summary>
    /// Free is the zero member, so default(GuildSpeakAuthorityType) is Free, not Order.
    /// </summary>
    [pbr::OriginalName("GuildSpeakAuthorityType_Free")] Free = 0,
    [pbr::OriginalName("GuildSpeakAuthorityType_Order")] Order = 1,
  }

/// <summary>
/// 公会状态
/// </summary>
public enum GuildStatus {
    /// <summary>
    ///不存在
    /// </summary>
    [pbr::OriginalName("GuildStatus_None")] None = 0,
    /// <summary>
    ///预创建
    /// </summary>
    [pbr::OriginalName("GuildStatus_PreCreate")] PreCreate = 1,
    /// <summary>
    ///正常
    /// </summary>
    [pbr::OriginalName("GuildStatus_Normal")] Normal = 2,
    /// <summary>
    ///革命中，表示有人申请了换会长
    /// </summary>
    [pbr::OriginalName("GuildStatus_Revolution")] Revolution = 3,
  }

/// <summary>
/// 区域类型
/// </summary>
public enum INFO_AREA_TYPE {
    /// <summary>
    ///无区域信息
    /// </summary>
    [pbr::OriginalName("INFO_AREA_TYPE_NULL")] Null = 0,
    /// <summary>
    ///公共大地图信息
    /// </summary>
    [pbr::OriginalName("INFO_AREA_TYPE_BIG_REGION")] BigRegion = 1,
    /// <summary>
    ///公共副区域
    /// </summary>
    [pbr::OriginalName("INFO_AREA_TYPE_SUB_REGION")] SubRegion = 2,
    /// <summary>
    ///转场区域进入
    /// </summary>
    [pbr::OriginalName("INFO_AREA_TYPE_TRANSITION_REGION_IN")] TransitionRegionIn = 3,
    /// <summary>
    ///转场区域离开
    /// </summary>
    [pbr::OriginalName("INFO_AREA_TYPE_TRANSITION_REGION_OUT")] TransitionRegionOut = 4,
  }

/// <summary>
/// Attr常量数据定义
/// </summary>
public enum ItemAttrConst {
    /// <summary>
    /// These members are read as plain numbers: (int)EntryMaxNum is 10 and (int)HoleMaxNum is 4.
    /// Declaration order does not follow value order, so Enum.GetValues returns them sorted as Min,
    /// HoleMaxNum, EntryMaxNum (0, 4, 10).
    /// </summary>
    [pbr::OriginalName("ItemAttrConstMin")] Min = 0,
    [pbr::OriginalName("ItemAttrConstEntryMaxNum")] EntryMaxNum = 10,
    [pbr::OriginalName("ItemAttrConstHoleMaxNum")] HoleMaxNum = 4,
  }

/// <summary>
/// 属性类型
/// </summary>
public enum ItemAttrTypeEnum {
    /// <summary>
    /// Each member numbers an attribute slot. Single attributes take one number, and paired
    /// _Start/_End members bound a block of numbers. The gaps between blocks, such as 7 to 29 and
    /// 90 to 99, have no members.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeMin")] ItemAttrTypeMin = 0,
    /// <summary>
    ///打孔数
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeHoleNum")] ItemAttrTypeHoleNum = 1,
    /// <summary>
    ///评分
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeScore")] ItemAttrTypeScore = 2,
    /// <summary>
    ///附加属性鉴定
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeAppraise")] ItemAttrTypeAppraise = 3,
    /// <summary>
    ///制作者名字
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCraftName")] ItemAttrTypeCraftName = 4,
    /// <summary>
    ///制作者ID
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCraftRoleID")] ItemAttrTypeCraftRoleId = 5,
    /// <summary>
    ///制作地区
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCraftArea")] ItemAttrTypeCraftArea = 6,
    /// <summary>
    /// The key block 30–49 and the value block 60–79 are both 20 numbers wide, so the same offset
    /// from each start stays inside both blocks; offset 5 gives key 35 and value 65.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeAttrKey_Start")] ItemAttrTypeAttrKeyStart = 30,
    [pbr::OriginalName("ItemAttrTypeAttrKey_End")] ItemAttrTypeAttrKeyEnd = 49,
    [pbr::OriginalName("ItemAttrTypeAttrValue_Start")] ItemAttrTypeAttrValueStart = 60,
    [pbr::OriginalName("ItemAttrTypeAttrValue_End")] ItemAttrTypeAttrValueEnd = 79,
    /// <summary>
    /// The special block 80–89 is 10 numbers wide and sits between the end of the value block at 79
    /// and the entry key start at 100.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeSpecial_Start")] ItemAttrTypeSpecialStart = 80,
    [pbr::OriginalName("ItemAttrTypeSpecial_End")] ItemAttrTypeSpecialEnd = 89,
    /// <summary>
    /// Entry keys span 100–119 and entry values span 140–159, 20 numbers each, with 120–139
    /// unassigned between them; offset 3 gives 103 and 143.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEntryKey_Start")] ItemAttrTypeEntryKeyStart = 100,
    [pbr::OriginalName("ItemAttrTypeEntryKey_End")] ItemAttrTypeEntryKeyEnd = 119,
    [pbr::OriginalName("ItemAttrTypeEntryValue_Start")] ItemAttrTypeEntryValueStart = 140,
    [pbr::OriginalName("ItemAttrTypeEntryValue_End")] ItemAttrTypeEntryValueEnd = 159,
    /// <summary>
    /// The totem blocks lie end to end in steps of ten: keys 220–229, values 230–239, skills
    /// 240–249, value-lower 250–259 and value-upper 260–269. Each start is the previous end plus
    /// one, so block k begins at 220 + 10·k.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeTotemAttrKey_Start")] ItemAttrTypeTotemAttrKeyStart = 220,
    [pbr::OriginalName("ItemAttrTypeTotemAttrKey_End")] ItemAttrTypeTotemAttrKeyEnd = 229,
    [pbr::OriginalName("ItemAttrTypeTotemAttrValue_Start")] ItemAttrTypeTotemAttrValueStart = 230,
    [pbr::OriginalName("ItemAttrTypeTotemAttrValue_End")] ItemAttrTypeTotemAttrValueEnd = 239,
    [pbr::OriginalName("ItemAttrTypeTotemSkill_Start")] ItemAttrTypeTotemSkillStart = 240,
    [pbr::OriginalName("ItemAttrTypeTotemSkill_End")] ItemAttrTypeTotemSkillEnd = 249,
    [pbr::OriginalName("ItemAttrTypeTotemAttrValueLower_Start")] ItemAttrTypeTotemAttrValueLowerStart = 250,
    [pbr::OriginalName("ItemAttrTypeTotemAttrValueLower_End")] ItemAttrTypeTotemAttrValueLowerEnd = 259,
    [pbr::OriginalName("ItemAttrTypeTotemAttrValueUpper_Start")] ItemAttrTypeTotemAttrValueUpperStart = 260,
    /// <summary>
    /// UpperEnd at 269 is followed at once by the single remaining-times slot at 270, so widening
    /// the upper block would collide with that number.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeTotemAttrValueUpper_End")] ItemAttrTypeTotemAttrValueUpperEnd = 269,
    /// <summary>
    ///图腾剩余次数
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeTotemAttrRemainingTimes")] ItemAttrTypeTotemAttrRemainingTimes = 270,
    /// <summary>
    ///卡片等级
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCardLevel")] ItemAttrTypeCardLevel = 501,
    /// <summary>
    ///卡片星级
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCardStar")] ItemAttrTypeCardStar = 502,
    /// <summary>
    ///升级花费物品
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCardLevelCost1")] ItemAttrTypeCardLevelCost1 = 510,
    /// <summary>
    /// Level costs 1 to 4 take 510 + (n − 1), so Cost1 is 510 and Cost4 is 513, which leaves
    /// 514–519 free before the star costs.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCardLevelCost2")] ItemAttrTypeCardLevelCost2 = 511,
    [pbr::OriginalName("ItemAttrTypeCardLevelCost3")] ItemAttrTypeCardLevelCost3 = 512,
    [pbr::OriginalName("ItemAttrTypeCardLevelCost4")] ItemAttrTypeCardLevelCost4 = 513,
    /// <summary>
    ///升星花费物品
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCardStarCost1")] ItemAttrTypeCardStarCost1 = 520,
    /// <summary>
    /// Star costs 1 to 10 run from 520 to 529 as 520 + (n − 1), so Cost7 is 526. The treasured flag
    /// follows directly at 530.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCardStarCost2")] ItemAttrTypeCardStarCost2 = 521,
    [pbr::OriginalName("ItemAttrTypeCardStarCost3")] ItemAttrTypeCardStarCost3 = 522,
    [pbr::OriginalName("ItemAttrTypeCardStarCost4")] ItemAttrTypeCardStarCost4 = 523,
    [pbr::OriginalName("ItemAttrTypeCardStarCost5")] ItemAttrTypeCardStarCost5 = 524,
    [pbr::OriginalName("ItemAttrTypeCardStarCost6")] ItemAttrTypeCardStarCost6 = 525,
    [pbr::OriginalName("ItemAttrTypeCardStarCost7")] ItemAttrTypeCardStarCost7 = 526,
    [pbr::OriginalName("ItemAttrTypeCardStarCost8")] ItemAttrTypeCardStarCost8 = 527,
    [pbr::OriginalName("ItemAttrTypeCardStarCost9")] ItemAttrTypeCardStarCost9 = 528,
    [pbr::OriginalName("ItemAttrTypeCardStarCost10")] ItemAttrTypeCardStarCost10 = 529,
    /// <summary>
    ///卡片是否珍藏
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeCardIsTreasured")] ItemAttrTypeCardIsTreasured = 530,
    /// <summary>
    ///盟徽等级
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemLevel")] ItemAttrTypeEmblemLevel = 1001,
    /// <summary>
    ///盟徽当前经验值
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemExp")] ItemAttrTypeEmblemExp = 1002,
    /// <summary>
    ///盟徽总计经验值
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemTotalExp")] ItemAttrTypeEmblemTotalExp = 1003,
    /// <summary>
    ///盟徽印章属性
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemMark_Start")] ItemAttrTypeEmblemMarkStart = 1021,
    /// <summary>
    /// The emblem blocks are contiguous from 1021 to 1100: mark 1021–1030, primary key 1031–1040,
    /// primary value 1041–1050, sub key 1051–1070, sub value 1071–1090 and special effect
    /// 1091–1100. Resizing any block here pushes it into its neighbour.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemMark_End")] ItemAttrTypeEmblemMarkEnd = 1030,
    /// <summary>
    ///盟徽主属性KEY
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemPrimaryAttrKey_Start")] ItemAttrTypeEmblemPrimaryAttrKeyStart = 1031,
    /// <summary>
    /// The primary key and value blocks are 10 numbers each, so key 1031 + n and value 1041 + n
    /// share offset n; n = 4 gives 1035 and 1045.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemPrimaryAttrKey_End")] ItemAttrTypeEmblemPrimaryAttrKeyEnd = 1040,
    /// <summary>
    ///盟徽主属性值
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemPrimaryAttrValue_Start")] ItemAttrTypeEmblemPrimaryAttrValueStart = 1041,
    [pbr::OriginalName("ItemAttrTypeEmblemPrimaryAttrValue_End")] ItemAttrTypeEmblemPrimaryAttrValueEnd = 1050,
    /// <summary>
    ///盟徽副属性KEY
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemSubAttrKey_Start")] ItemAttrTypeEmblemSubAttrKeyStart = 1051,
    /// <summary>
    /// The sub key and value blocks are 20 numbers each, twice the primary width; offset 7 gives
    /// key 1058 and value 1078.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemSubAttrKey_End")] ItemAttrTypeEmblemSubAttrKeyEnd = 1070,
    /// <summary>
    ///盟徽副属性值
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemSubAttrValue_Start")] ItemAttrTypeEmblemSubAttrValueStart = 1071,
    [pbr::OriginalName("ItemAttrTypeEmblemSubAttrValue_End")] ItemAttrTypeEmblemSubAttrValueEnd = 1090,
    /// <summary>
    ///盟徽宝石特效
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeEmblemSpecialEffect_Start")] ItemAttrTypeEmblemSpecialEffectStart = 1091,
    [pbr::OriginalName("ItemAttrTypeEmblemSpecialEffect_End")] ItemAttrTypeEmblemSpecialEffectEnd = 1100,
    /// <summary>
    ///小鸡玩家Id
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeChickenPlayerId")] ItemAttrTypeChickenPlayerId = 1200,
    /// <summary>
    ///小鸡玩家名字
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeChickenPlayerName")] ItemAttrTypeChickenPlayerName = 1201,
    /// <summary>
    ///摆放物品属性
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeSetUpSource")] ItemAttrTypeSetUpSource = 10001,
    /// <summary>
    /// The setup entries 10001–10003 sit far above every other number in this enum. Each is below
    /// 16384, so each still encodes as a two-byte varint.
    /// </summary>
    [pbr::OriginalName("ItemAttrTypeSetUpPos")] ItemAttrTypeSetUpPos = 10002,
    [pbr::OriginalName("ItemAttrTypeSetUpTime")] ItemAttrTypeSetUpTime = 10003,
  }

/// <summary>
/// 绑定类型
/// </summary>
public enum ItemBindType {
    /// <summary>
    /// The C# names read Eitem while OriginalName keeps EItem, and JSON uses the EItemBindType
    /// spelling. NotBind is the zero member and therefore the default.
    /// </summary>
    [pbr::OriginalName("EItemBindTypeNotBind")] EitemBindTypeNotBind = 0,
    [pbr::OriginalName("EItemBindTypeIsBind")] EitemBindTypeIsBind = 1,
    /// <summary>
    ///限时绑定
    /// </summary>
    [pbr::OriginalName("EItemBindTypeTimeLimitedBind")] EitemBindTypeTimeLimitedBind = 2,
  }

/// <summary>
/// 道具品质
/// </summary>
public enum ItemQualityType {
    /// <summary>
    /// The values climb from White (1) to Red (6) in declaration order, with None (0) as the
    /// default. Comparing two qualities numerically follows that order; for example, Purple (4) is
    /// greater than Blue (3).
    /// </summary>
    [pbr::OriginalName("ItemQualityType_None")] None = 0,
    [pbr::OriginalName("ItemQualityType_White")] White = 1,
    [pbr::OriginalName("ItemQualityType_Green")] Green = 2,
    [pbr::OriginalName("ItemQualityType_Blue")] Blue = 3,
    [pbr::OriginalName("ItemQualityType_Purple")] Purple = 4,
    [pbr::OriginalName("ItemQualityType_Orange")] Orange = 5,
    [pbr::OriginalName("ItemQualityType_Red")] Red = 6,
  }

/// <summary>
/// 道具子类型
/// </summary>
public enum ItemSubTypeEnum {
    /// <summary>
    /// The members are grouped by hundreds: currency summaries in 1xx, consumables in 2xx, gifts in
    /// 3xx and materials in 9xx. For several groups the value divided by 100 equals an ItemTypeEnum
    /// value, as 201 / 100 = 2 = ItemTypeConsume and 1401 / 100 = 14 = ItemTypeSiege. The 10xx
    /// mount entries give 10, which ItemTypeEnum does not have.
    /// </summary>
    [pbr::OriginalName("ItemSubTypeMin")] ItemSubTypeMin = 0,
    /// <summary>
    ///货币-苗券
    /// </summary>
    [pbr::OriginalName("ItemSubTypeMiao")] ItemSubTypeMiao = 101,
    /// <summary>
    ///货币-金币
    /// </summary>
    [pbr::OriginalName("ItemSubTypeZeny")] ItemSubTypeZeny = 102,
    /// <summary>
    ///货币-钻石
    /// </summary>
    [pbr::OriginalName("ItemSubTypeDiamond")] ItemSubTypeDiamond = 103,
    /// <summary>
    /// CreditPoint at 104 has no summary. Within the currency group, the numbers 105–109, 115, 117
    /// and 118 have no member.
    /// </summary>
    [pbr::OriginalName("ItemSubTypeCreditPoint")] ItemSubTypeCreditPoint = 104,
    /// <summary>
    ///货币-基本经验
    /// </summary>
    [pbr::OriginalName("ItemSubTypeBaseExp")] ItemSubTypeBaseExp = 110,
    /// <summary>
    ///货币-职业经验
    /// </summary>
    [pbr::OriginalName("ItemSubTypeJobExp")] ItemSubTypeJobExp = 111,
    /// <summary>
    ///货币-公会贡献度
    /// </summary>
    [pbr::OriginalName("ItemSubTypeGuildUserContribute")] ItemSubTypeGuildUserContribute = 112,
    /// <summary>
    ///货币-公会会员技巧点数
    /// </summary>
    [pbr::OriginalName("ItemSubTypeGuildUserSkillPoint")] ItemSubTypeGuildUserSkillPoint = 113,
    /// <summary>
    ///货币-公会金币
    /// </summary>
    [pbr::OriginalName("ItemSubTypeGuildMoney")] ItemSubTypeGuildMoney = 114,
    /// <summary>
    ///货币-新手活跃点数
    /// </summary>
    [pbr::OriginalName("ItemSubTypeNoviceLiveness")] ItemSubTypeNoviceLiveness = 116,
    /// <summary>
    ///货币-成长之鸡
    /// </summary>
    [pbr::OriginalName("ItemSubTypeChicken")] ItemSubTypeChicken = 119,
    /// <summary>
    ///货币-小鸡进化的宝石鸡-小鸡等级经验
    /// </summary>
    [pbr::OriginalName("ItemSubTypeChickenLevel")] ItemSubTypeChickenLevel = 120,
    /// <summary>
    ///货币-小鸡守护能力道具
    /// </summary>
    [pbr::OriginalName("ItemSubTypeChickenProtect")] ItemSubTypeChickenProtect = 121,
    /// <summary>
    ///货币-公会币
    /// </summary>
    [pbr::OriginalName("ItemSubTypeGuildCoin")] ItemSubTypeGuildCoin = 122,
    /// <summary>
    ///货币-个性印章
    /// </summary>
    [pbr::OriginalName("ItemSubTypePersonalDecal")] ItemSubTypePersonalDecal = 123,
    /// <summary>
    ///货币-侠魂印记
    /// </summary>
    [pbr::OriginalName("ItemSubTypeHonorBadge")] ItemSubTypeHonorBadge = 124,
    /// <summary>
    ///货币-活力值
    /// </summary>
    [pbr::OriginalName("ItemSubTypeVitality")] ItemSubTypeVitality = 125,
    /// <summary>
    ///消耗品-料理
    /// </summary>
    [pbr::OriginalName("ItemSubTypeCook")] ItemSubTypeCook = 201,
    /// <summary>
    ///消耗品-药物
    /// </summary>
    [pbr::OriginalName("ItemSubTypeMedicine")] ItemSubTypeMedicine = 202,
    /// <summary>
    ///消耗品-表情上翅膀
    /// </summary>
    [pbr::OriginalName("ItemSubTypeWings")] ItemSubTypeWings = 203,
    /// <summary>
    ///消耗品-表情上树叶
    /// </summary>
    [pbr::OriginalName("ItemSubTypeLeaves")] ItemSubTypeLeaves = 204,
    /// <summary>
    ///消耗品-表情道具
    /// </summary>
    [pbr::OriginalName("ItemSubTypeEmoji")] ItemSubTypeEmoji = 205,
    /// <summary>
    ///消耗品-小喇叭
    /// </summary>
    [pbr::OriginalName("ItemSubTypeTrumpet")] ItemSubTypeTrumpet = 206,
    /// <summary>
    ///消耗品-导航道具
    /// </summary>
    [pbr::OriginalName("ItemSubTypeArrow")] ItemSubTypeArrow = 207,
    /// <summary>
    ///消耗品-友情商店购买道具
    /// </summary>
    [pbr::OriginalName("ItemSubTypeFriend")] ItemSubTypeFriend = 208,
    /// <summary>
    ///消耗品-限时外装
    /// </summary>
    [pbr::OriginalName("ItemSubTypeLimitedTimeAppearance")] ItemSubTypeLimitedTimeAppearance = 209,
    /// <summary>
    ///消耗品-装饰-外装消耗品
    /// </summary>
    [pbr::OriginalName("ItemSubTypeAppearance")] ItemSubTypeAppearance = 210,
    /// <summary>
    /// GuildMarket jumps to 216 after Appearance at 210, leaving 211–215 without members in this
    /// enum.
    /// </summary>
    [pbr::OriginalName("ItemSubTypeGuildMarket")] ItemSubTypeGuildMarket = 216,
    /// <summary>
    ///礼包-小礼包
    /// </summary>
    [pbr::OriginalName("ItemSubTypeSmallGift")] ItemSubTypeSmallGift = 301,
    /// <summary>
    ///礼包-随机礼包
    /// </summary>
    [pbr::OriginalName("ItemSubTypeRandomGift")] ItemSubTypeRandomGift = 302,
    /// <summary>
    ///礼包-可选礼包
    /// </summary>
    [pbr::OriginalName("ItemSubTypeChooseGift")] ItemSubTypeChooseGift = 303,
    /// <summary>
    ///礼包-一疯箱
    /// </summary>
    [pbr::OriginalName("ItemSubTypeOnePieceCommonBox")] ItemSubTypeOnePieceCommonBox = 304,
    /// <summary>
    ///礼包-一疯宝箱
    /// </summary>
    [pbr::OriginalName("ItemSubTypeOnePieceSuperBox")] ItemSubTypeOnePieceSuperBox = 305,
    /// <summary>
    ///礼包-礼物
    /// </summary>
    [pbr::OriginalName("ItemSubTypeOnePieceGift")] ItemSubTypeOnePieceGift = 306,
    /// <summary>
    /// CardDefault (400) is the only member in the 4xx range, and Emblem (800) is the only one in
    /// the 8xx range.
    /// </summary>
    [pbr::OriginalName("ItemSubTypeCardDefault")] ItemSubTypeCardDefault = 400,
    /// <summary>
    ///盟徽
    /// </summary>
    [pbr::OriginalName("ItemSubTypeEmblem")] ItemSubTypeEmblem = 800,
    /// <summary>
    ///材料-装备强化-武器
    /// </summary>
    [pbr::OriginalName("ItemSubTypeWeaponStrengthen")] ItemSubTypeWeaponStrengthen = 901,
    /// <summary>
    ///材料-装备强化-防具
    /// </summary>
    [pbr::OriginalName("ItemSubTypeArmorStrengthen")] ItemSubTypeArmorStrengthen = 902,
    /// <summary>
    ///材料-装备精炼-武器
    /// </summary>
    [pbr::OriginalName("ItemSubTypeWeaponRefine")] ItemSubTypeWeaponRefine = 903,
    /// <summary>
    ///材料-装备精炼-防具
    /// </summary>
    [pbr::OriginalName("ItemSubTypeArmorRefine")] ItemSubTypeArmorRefine = 904,
    /// <summary>
    ///材料-装备鉴定
    /// </summary>
    [pbr::OriginalName("ItemSubTypeEquipAppraise")] ItemSubTypeEquipAppraise = 905,
    /// <summary>
    ///材料-宠物-碎片
    /// </summary>
    [pbr::OriginalName("ItemSubTypePetPiece")] ItemSubTypePetPiece = 906,
    /// <summary>
    ///材料-宠物-经验书
    /// </summary>
    [pbr::OriginalName("ItemSubTypePetExpBook")] ItemSubTypePetExpBook = 908,
    /// <summary>
    ///材料-盟徽-升级材料
    /// </summary>
    [pbr::OriginalName("ItemSubTypeEmblemUpgradeMaterial")] ItemSubTypeEmblemUpgradeMaterial = 914,
    /// <summary>
    ///材料-坐骑-飞马
    /// </summary>
    [pbr::OriginalName("ItemSubTypeBirdHorse")] ItemSubTypeBirdHorse = 1001,
    /// <summary>
    ///材料-坐骑-战车
    /// </summary>
    [pbr::OriginalName("ItemSubTypeCart")] ItemSubTypeCart = 1002,
    /// <summary>
    ///材料-坐骑-猎鹰
    /// </summary>
    [pbr::OriginalName("ItemSubTypeFalcon")] ItemSubTypeFalcon = 1003,
    /// <summary>
    ///材料-坐骑-幻兽
    /// </summary>
    [pbr::OriginalName("ItemSubTypeWorf")] ItemSubTypeWorf = 1004,
    /// <summary>
    ///材料-攻城-载具
    /// </summary>
    [pbr::OriginalName("ItemSubTypeVehicle")] ItemSubTypeVehicle = 1401,
    /// <summary>
    ///材料-攻城-枪械
    /// </summary>
    [pbr::OriginalName("ItemSubTypeFirearm")] ItemSubTypeFirearm = 1402,
  }

/// <summary>
/// 道具类型
/// </summary>
public enum ItemTypeEnum {
    /// <summary>
    /// ItemTypeNone is the default. The numbers 6 and 10–13 have no member, so a received 6 casts
    /// into the enum but matches no name.
    /// </summary>
    [pbr::OriginalName("ItemTypeNone")] ItemTypeNone = 0,
    [pbr::OriginalName("ItemTypeCurrency")] ItemTypeCurrency = 1,
    [pbr::OriginalName("ItemTypeConsume")] ItemTypeConsume = 2,
    [pbr::OriginalName("ItemTypeGift")] ItemTypeGift = 3,
    [pbr::OriginalName("ItemTypeCard")] ItemTypeCard = 4,
    [pbr::OriginalName("ItemTypeEquip")] ItemTypeEquip = 5,
    [pbr::OriginalName("ItemTypeTotem")] ItemTypeTotem = 7,
    [pbr::OriginalName("ItemTypeEmblem")] ItemTypeEmblem = 8,
    /// <summary>
    ///材料
    /// </summary>
    [pbr::OriginalName("ItemTypeMaterial")] ItemTypeMaterial = 9,
    [pbr::OriginalName("ItemTypeSiege")] ItemTypeSiege = 14,
  }

/// <summary>
/// 道具效果类型
/// </summary>
public enum ItemUseEffectType {
    /// <summary>
    /// There are only two members, None (0) and Soundtransmission (105), and every number between
    /// them is unnamed.
    /// </summary>
    [pbr::OriginalName("ItemUseEffectType_None")] None = 0,
    [pbr::OriginalName("ItemUseEffectType_Soundtransmission")] Soundtransmission = 105,
  }

/// <summary>
/// 加入限制
/// </summary>
public enum JoinLimit {
    /// <summary>
    /// JoinNone is the zero member, so a field left at its default holds JoinNone.
    /// </summary>
    [pbr::OriginalName("Join_None")] JoinNone = 0,
    [pbr::OriginalName("Join_GreaterThanLevelFive")] JoinGreaterThanLevelFive = 1,
    [pbr::OriginalName("Join_LessThanFive")] JoinLessThanFive = 2,
  }

/// <summary>
/// 语言数据体参数
/// </summary>
public enum LanguageParamType {
    /// <summary>
    /// Str is the zero member, so a parameter type that was never set reads as Str rather than Int.
    /// </summary>
    [pbr::OriginalName("LanguageParamType_Str")] Str = 0,
    [pbr::OriginalName("LanguageParamType_Int")] Int = 1,
  }

/// <summary>
/// The values run 0–3 without gaps, and the C# names match their OriginalName strings exactly, so
/// ToString() and JSON give the same text. LdUserId is zero and therefore the default.
/// </summary>
public enum LeaderBoardSelfDefineDataType {
    [pbr::OriginalName("LdUserId")] LdUserId = 0,
    [pbr::OriginalName("LdBossId")] LdBossId = 1,
    [pbr::OriginalName("LdCarrer")] LdCarrer = 2,
    [pbr::OriginalName("LdTime")] LdTime = 3,
  }

/// <summary>
/// 图书馆界面状态
/// </summary>
public enum LibraryPageState {
    /// <summary>
    /// None (0) is the default, and Read (1) and Gain (2) are the only other members.
    /// </summary>
    [pbr::OriginalName("LibraryPageState_None")] None = 0,
    [pbr::OriginalName("LibraryPageState_Read")] Read = 1,
    [pbr::OriginalName("LibraryPageState_Gain")] Gain = 2,
  }

/// <summary>
/// 锻造制作结果
/// </summary>
public enum LifeJobForgeProductType {
    /// <summary>
    /// None (0) is the default, so a forge result that is never assigned reads as None, not
    /// Failure; Failure has the value 3.
    /// </summary>
    [pbr::OriginalName("LifeJobForgeProductType_None")] None = 0,
    [pbr::OriginalName("LifeJobForgeProductType_Success")] Success = 1,
    [pbr::OriginalName("LifeJobForgeProductType_BigSuccess")] BigSuccess = 2,
    [pbr::OriginalName("LifeJobForgeProductType_Failure")] Failure = 3,
  }

/// <summary>
/// 生活职业类型
/// </summary>
public enum LifeJobType {
    /// <summary>
    /// None (0) is the default, and the six jobs take 1–6 in declaration order, so any value
    /// outside 0–6 names no member.
    /// </summary>
    [pbr::OriginalName("LifeJobType_None")] None = 0,
    [pbr::OriginalName("LifeJobType_Miner")] Miner = 1,
    [pbr::OriginalName("LifeJobType_Cooker")] Cooker = 2,
    [pbr::OriginalName("LifeJobType_Gardener")] Gardener = 3,
    [pbr::OriginalName("LifeJobType_Carver")] Carver = 4,
    [pbr::OriginalName("LifeJobType_Tailor")] Tailor = 5,
    [pbr::OriginalName("LifeJobType_Blacksmith")] Blacksmith = 6,
  }

/// <summary>
/// 锁技能选择类型
/// </summary>
public enum LockSkillSelectType {
    /// <summary>
    /// LockTarget is the zero member, so default(LockSkillSelectType) and an unset field both read
    /// as LockTarget, not Free.
    /// </summary>
    [pbr::OriginalName("LockSkillSelectType_LockTarget")] LockTarget = 0,
    [pbr::OriginalName("LockSkillSelectType_Free")] Free = 1,
  }
#endregion
#endregion
