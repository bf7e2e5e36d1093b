using pbr = global::Google.Protobuf.Reflection;

namespace Romsg {

  /// <summary>
  /// 功能注册枚举
  /// </summary>
  public enum FunctionEnum {
    /// <summary>
    /// 空
    /// </summary>
    [pbr::OriginalNameAttribute("Function_None")] FunctionNone = 0,
    /// <summary>
    /// 交易
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Trade")] FunctionTrade = 2,
    /// <summary>
    /// The number is what goes on the wire, not the member name. Renumbering breaks messages
    /// exchanged with any peer built from the old numbering, so only the C# member name can change
    /// safely. The pattern here is parent code times 100 plus a sequence number: 201 sits under
    /// FunctionTrade (2). The OriginalNameAttribute string is the name Google.Protobuf reflection
    /// and JSON formatting use, so it has to keep matching the schema name even if the member is
    /// renamed.
    /// </summary>
    [pbr::OriginalNameAttribute("Function_TradeMarket")] FunctionTradeMarket = 201,
    /// <summary>
    /// 205 follows the same parent-times-100 pattern under FunctionTrade (2). The sequence skips
    /// from 01 to 05, so codes 202 to 204 are unused in this enum. Reusing one of them later would
    /// not collide with anything shown here.
    /// </summary>
    [pbr::OriginalNameAttribute("Function_TradeMarketPrePurchase")] FunctionTradeMarketPrePurchase = 205,
    /// <summary>
    /// 摆摊
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Stalls")] FunctionStalls = 3,
    /// <summary>
    /// 拍卖
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Auction")] FunctionAuction = 4,
    /// <summary>
    /// 401 is FunctionAuction (4) times 100 plus 1, matching the two-level numbering used for
    /// sub-features. Code that derives a parent by integer division by 100 would map 401 back to 4.
    /// </summary>
    [pbr::OriginalNameAttribute("Function_AuctionDungeon")] FunctionAuctionDungeon = 401,
    /// <summary>
    /// 402 is the second auction sub-code under FunctionAuction (4). Under integer division by 100
    /// it maps to the same parent as 401.
    /// </summary>
    [pbr::OriginalNameAttribute("Function_AuctionWorld")] FunctionAuctionWorld = 402,
    /// <summary>
    /// Unlike its auction neighbours, this value does not follow the 4xx pattern. 1332 sits in the
    /// 13xx block with the guild codes, between FunctionGuildRedPackage (1331) and
    /// FunctionGuildActivtyBonus (1333). Dividing by 100 gives 13, which is FunctionGuild, not
    /// FunctionAuction. Any grouping by numeric range therefore puts it with guild features.
    /// </summary>
    [pbr::OriginalNameAttribute("Function_AuctionGuild")] FunctionAuctionGuild = 1332,
    /// <summary>
    /// 活动
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Activity")] FunctionActivity = 5,
    /// <summary>
    /// 道具
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Item")] FunctionItem = 6,
    /// <summary>
    /// 强化
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Strengthen")] FunctionStrengthen = 7,
    /// <summary>
    /// 精炼
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Refine")] FunctionRefine = 8,
    /// <summary>
    /// 职业共鸣
    /// </summary>
    [pbr::OriginalNameAttribute("Function_JobResonance")] FunctionJobResonance = 1001,
    /// <summary>
    /// 队伍
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Team")] FunctionTeam = 12,
    /// <summary>
    /// 公会
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Guild")] FunctionGuild = 13,
    /// <summary>
    /// 称号
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Title")] FunctionTitle = 14,
    /// <summary>
    /// 卡册
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Card")] FunctionCard = 15,
    /// <summary>
    /// 职业特色道具
    /// </summary>
    [pbr::OriginalNameAttribute("Function_CareerSpecialItem")] FunctionCareerSpecialItem = 16,
    /// <summary>
    /// MVP击杀申请
    /// </summary>
    [pbr::OriginalNameAttribute("Function_MVP")] FunctionMvp = 17,
    /// <summary>
    /// 野外挂机
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WildAFK")] FunctionWildAfk = 18,
    /// <summary>
    /// 公会GVE
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildGVE")] FunctionGuildGve = 1323,
    /// <summary>
    /// 公会挑战
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildChallenge")] FunctionGuildChallenge = 1324,
    /// <summary>
    /// 公会GVE狩猎
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildGveHunting")] FunctionGuildGveHunting = 1329,
    /// <summary>
    /// 赛季天赋
    /// </summary>
    [pbr::OriginalNameAttribute("Function_SeasonTalent")] FunctionSeasonTalent = 1003,
    /// <summary>
    /// 1320 is the lowest value in the 13xx block shown here. Integer division by 100 gives 13,
    /// which is FunctionGuild. Enum members are declared out of numeric order throughout this file,
    /// so declaration position says nothing about the code. Always check a new value against every
    /// existing one before adding it, because C# allows duplicate enum values without any error.
    /// </summary>
    [pbr::OriginalNameAttribute("Function_CatShop")] FunctionCatShop = 1320,
    /// <summary>
    /// 公会集结
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildCampfire")] FunctionGuildCampfire = 1321,
    /// <summary>
    /// 公会加入
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildJoin")] FunctionGuildJoin = 1325,
    /// <summary>
    /// 公会创建
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildCreate")] FunctionGuildCreate = 1326,
    /// <summary>
    /// 公会创建辅助
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildCreateHelper")] FunctionGuildCreateHelper = 1327,
    /// <summary>
    /// 1330 falls in the run 1329 to 1331, which sits inside the 13xx block. Integer division by
    /// 100 maps it to FunctionGuild (13).
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildConvene")] FunctionGuildConvene = 1330,
    /// <summary>
    /// 公会红包
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildRedPackage")] FunctionGuildRedPackage = 1331,
    /// <summary>
    /// 公会活跃度加成
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildActivtyBonus")] FunctionGuildActivtyBonus = 1333,
    /// <summary>
    /// 公会拍卖加成
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildAuctionBonus")] FunctionGuildAuctionBonus = 1334,
    /// <summary>
    /// 公会财富排行
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildMoneyRank")] FunctionGuildMoneyRank = 1335,
    /// <summary>
    /// 公会广播邮件
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildBroadMail")] FunctionGuildBroadMail = 1336,
    /// <summary>
    /// 公会招募
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildRecruit")] FunctionGuildRecruit = 1337,
    /// <summary>
    /// 公会推荐
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildRecommen")] FunctionGuildRecommen = 1338,
    /// <summary>
    /// 公会事件
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildEvent")] FunctionGuildEvent = 1339,
    /// <summary>
    /// 公会科技
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildTech")] FunctionGuildTech = 1340,
    /// <summary>
    /// 公会时光之流
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildTimeStra")] FunctionGuildTimeStra = 1341,
    /// <summary>
    /// 公会商店
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildShop")] FunctionGuildShop = 1342,
    /// <summary>
    /// 公会交易
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildMarket")] FunctionGuildMarket = 1343,
    /// <summary>
    /// 公会黑市
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildBlackMarket")] FunctionGuildBlackMarket = 1344,
    /// <summary>
    /// 公会修改名称
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildEditName")] FunctionGuildEditName = 1360,
    /// <summary>
    /// 公会修改宣言
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildEditAnnounce")] FunctionGuildEditAnnounce = 1361,
    /// <summary>
    /// 公会邀请
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildInvite")] FunctionGuildInvite = 1362,
    /// <summary>
    /// 公会踢人
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildKick")] FunctionGuildKick = 1363,
    /// <summary>
    /// 公会更换官员
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildChangeOfficial")] FunctionGuildChangeOfficial = 1364,
    /// <summary>
    /// 公会管理
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildManage")] FunctionGuildManage = 1365,
    /// <summary>
    /// 公会精英团
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildElite")] FunctionGuildElite = 1366,
    /// <summary>
    /// 公会合并
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildMerge")] FunctionGuildMerge = 1367,
    /// <summary>
    /// 公会部门设施
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildFacilities")] FunctionGuildFacilities = 1368,
    /// <summary>
    /// 公会弹劾会长
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildImpeach")] FunctionGuildImpeach = 1369,
    /// <summary>
    /// 公会解散
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildDissmiss")] FunctionGuildDissmiss = 1370,
    /// <summary>
    /// GVE
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Gve")] FunctionGve = 20,
    /// <summary>
    /// 成就
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Achievement")] FunctionAchievement = 21,
    /// <summary>
    /// 属性面板
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Attr")] FunctionAttr = 2202,
    /// <summary>
    /// 副本
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Dungeon")] FunctionDungeon = 23,
    /// <summary>
    /// 聊天
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Chat")] FunctionChat = 24,
    /// <summary>
    /// 酒馆
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Barroom")] FunctionBarroom = 2410,
    /// <summary>
    /// 背包
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Pack")] FunctionPack = 26,
    /// <summary>
    /// 合并物品
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PackCombineItem")] FunctionPackCombineItem = 2601,
    /// <summary>
    /// 分解
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PackDecompose")] FunctionPackDecompose = 2602,
    /// <summary>
    /// 装备
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Equip")] FunctionEquip = 2603,
    /// <summary>
    /// 坐骑
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Mount")] FunctionMount = 27,
    /// <summary>
    /// 驯养
    /// </summary>
    [pbr::OriginalNameAttribute("Function_CommonMount")] FunctionCommonMount = 2701,
    /// <summary>
    /// 战宠
    /// </summary>
    [pbr::OriginalNameAttribute("Function_BattleMount")] FunctionBattleMount = 2702,
    /// <summary>
    /// 坐骑评分
    /// </summary>
    [pbr::OriginalNameAttribute("Function_MountScore")] FunctionMountScore = 2703,
    /// <summary>
    /// 火徽
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Emblem")] FunctionEmblem = 28,
    /// <summary>
    /// 图腾
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Totem")] FunctionTotem = 29,
    /// <summary>
    /// 技能
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Skill")] FunctionSkill = 2902,
    /// <summary>
    /// 衣橱
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobe")] FunctionWardRobe = 32,
    /// <summary>
    /// 时尚
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeFashion")] FunctionWardRobeFashion = 3201,
    /// <summary>
    /// 时尚方案
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeAppearancePlan")] FunctionWardRobeAppearancePlan = 3202,
    /// <summary>
    /// 头
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeHead")] FunctionWardRobeHead = 3203,
    /// <summary>
    /// 脸
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeFace")] FunctionWardRobeFace = 3204,
    /// <summary>
    /// 嘴巴
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeMouth")] FunctionWardRobeMouth = 3205,
    /// <summary>
    /// 衣服
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeClothing")] FunctionWardRobeClothing = 3206,
    /// <summary>
    /// 背
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeBack")] FunctionWardRobeBack = 3207,
    /// <summary>
    /// 发型
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeHair")] FunctionWardRobeHair = 3208,
    /// <summary>
    /// 身体特效
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeBodyEffects")] FunctionWardRobeBodyEffects = 3209,
    /// <summary>
    /// 脚底
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WardRobeFoot")] FunctionWardRobeFoot = 3210,
    /// <summary>
    /// 宠物
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Pet")] FunctionPet = 33,
    /// <summary>
    /// 许愿
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PetGacha")] FunctionPetGacha = 3302,
    /// <summary>
    /// 时装许愿
    /// </summary>
    [pbr::OriginalNameAttribute("Function_FashionGacha")] FunctionFashionGacha = 3303,
    /// <summary>
    /// 生活
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Life")] FunctionLife = 36,
    /// <summary>
    /// 烹饪
    /// </summary>
    [pbr::OriginalNameAttribute("Function_LifeCook")] FunctionLifeCook = 3614,
    /// <summary>
    /// 卡住出来
    /// </summary>
    [pbr::OriginalNameAttribute("Function_StuckEscape")] FunctionStuckEscape = 42,
    /// <summary>
    /// 合成装备
    /// </summary>
    [pbr::OriginalNameAttribute("Function_CraftEquipment")] FunctionCraftEquipment = 43,
    /// <summary>
    /// 转职
    /// </summary>
    [pbr::OriginalNameAttribute("Function_TransformJob")] FunctionTransformJob = 44,
    /// <summary>
    /// 好友
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Friend")] FunctionFriend = 45,
    /// <summary>
    /// 好友聊天
    /// </summary>
    [pbr::OriginalNameAttribute("Function_FriendChat")] FunctionFriendChat = 4501,
    /// <summary>
    /// 添加好友
    /// </summary>
    [pbr::OriginalNameAttribute("Function_FriendAdd")] FunctionFriendAdd = 4502,
    /// <summary>
    /// 好友赠礼
    /// </summary>
    [pbr::OriginalNameAttribute("Function_FriendGift")] FunctionFriendGift = 4503,
    /// <summary>
    /// 好友黑名单
    /// </summary>
    [pbr::OriginalNameAttribute("Function_FriendBlack")] FunctionFriendBlack = 4504,
    /// <summary>
    /// 好友聊天组
    /// </summary>
    [pbr::OriginalNameAttribute("Function_FriendFriendChatGroup")] FunctionFriendFriendChatGroup = 4505,
    /// <summary>
    /// 排行榜
    /// </summary>
    [pbr::OriginalNameAttribute("Function_LeaderBoard")] FunctionLeaderBoard = 46,
    /// <summary>
    /// 综合排行
    /// </summary>
    [pbr::OriginalNameAttribute("Function_TotalLeaderBoard")] FunctionTotalLeaderBoard = 4601,
    /// <summary>
    /// 剑士
    /// </summary>
    [pbr::OriginalNameAttribute("Function_SwordsmanLeaderBoard")] FunctionSwordsmanLeaderBoard = 4602,
    /// <summary>
    /// 4603 sits in the 46xx leaderboard block between 4602 and 4604. Integer division by 100 gives
    /// 46, which is FunctionLeaderBoard. The neighbouring values, from 4601 to 4607, are
    /// contiguous, so a new leaderboard entry would go at 4608 to avoid a clash.
    /// </summary>
    [pbr::OriginalNameAttribute("Function_ServeLeaderBoard")] FunctionServeLeaderBoard = 4603,
    /// <summary>
    /// 魔法师
    /// </summary>
    [pbr::OriginalNameAttribute("Function_MagicianLeaderBoard")] FunctionMagicianLeaderBoard = 4604,
    /// <summary>
    /// 弓箭手
    /// </summary>
    [pbr::OriginalNameAttribute("Function_ArcherLeaderBoard")] FunctionArcherLeaderBoard = 4605,
    /// <summary>
    /// 盗贼
    /// </summary>
    [pbr::OriginalNameAttribute("Function_ThiefLeaderBoard")] FunctionThiefLeaderBoard = 4606,
    /// <summary>
    /// 商人
    /// </summary>
    [pbr::OriginalNameAttribute("Function_MerchantLeaderBoard")] FunctionMerchantLeaderBoard = 4607,
    /// <summary>
    /// 邮件
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Mail")] FunctionMail = 47,
    /// <summary>
    /// 当前版本进度
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Stage")] FunctionStage = 48,
    /// <summary>
    /// 成长手册
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GrowthHandBook")] FunctionGrowthHandBook = 55,
    /// <summary>
    /// 职业活动
    /// </summary>
    [pbr::OriginalNameAttribute("Function_LifeJob")] FunctionLifeJob = 52,
    /// <summary>
    /// 爬塔
    /// </summary>
    [pbr::OriginalNameAttribute("Function_ClimbTower")] FunctionClimbTower = 5001,
    /// <summary>
    /// 公会联盟
    /// </summary>
    [pbr::OriginalNameAttribute("Function_GuildLeague")] FunctionGuildLeague = 60,
    /// <summary>
    /// 多人副本
    /// </summary>
    [pbr::OriginalNameAttribute("Function_MultiDungeon")] FunctionMultiDungeon = 61,
    /// <summary>
    /// 5人副本
    /// </summary>
    [pbr::OriginalNameAttribute("Function_FiveDungeon")] FunctionFiveDungeon = 62,
    /// <summary>
    /// 个人中心
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Personal")] FunctionPersonal = 63,
    /// <summary>
    /// 吃鸡
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Chicken")] FunctionChicken = 65,
    /// <summary>
    /// 龙岛
    /// </summary>
    [pbr::OriginalNameAttribute("Function_DragonIsland")] FunctionDragonIsland = 6401,
    /// <summary>
    /// 小游戏
    /// </summary>
    [pbr::OriginalNameAttribute("Function_EmojiPlay")] FunctionEmojiPlay = 66,
    /// <summary>
    /// 攻城
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Siege")] FunctionSiege = 67,
    /// <summary>
    /// 个人卡册
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalCard")] FunctionPersonalCard = 6301,
    /// <summary>
    /// 个人页面
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalPage")] FunctionPersonalPage = 6302,
    /// <summary>
    /// 个人荣誉
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalHonor")] FunctionPersonalHonor = 6307,
    /// <summary>
    /// 个人页面-编辑
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalEdit")] FunctionPersonalEdit = 630310,
    /// <summary>
    /// 个人页面-编辑-头像
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalAvatarEdit")] FunctionPersonalAvatarEdit = 630311,
    /// <summary>
    /// 个人页面-编辑-主题
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalThemeEdit")] FunctionPersonalThemeEdit = 630312,
    /// <summary>
    /// 个人页面-编辑-头像框
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalAvatarFrameEdit")] FunctionPersonalAvatarFrameEdit = 630313,
    /// <summary>
    /// 个人页面-编辑-称号
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalPersonalTitleEdit")] FunctionPersonalPersonalTitleEdit = 630314,
    /// <summary>
    /// 个人页面-编辑-心情
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalMoodEdit")] FunctionPersonalMoodEdit = 630315,
    /// <summary>
    /// 个人页面-编辑-签名
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalSignEdit")] FunctionPersonalSignEdit = 630316,
    /// <summary>
    /// 个人页面-场景
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalSceneEdit")] FunctionPersonalSceneEdit = 630320,
    /// <summary>
    /// 个人页面-背景
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalBackgroundEdit")] FunctionPersonalBackgroundEdit = 630321,
    /// <summary>
    /// 个人页面-角色
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalRoleEdit")] FunctionPersonalRoleEdit = 630322,
    /// <summary>
    /// 个人页面-宠物
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalPetEdit")] FunctionPersonalPetEdit = 630323,
    /// <summary>
    /// 个人页面-饰品
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalDecalEdit")] FunctionPersonalDecalEdit = 630324,
    /// <summary>
    /// 个人页面-展示柜
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalShowcaseEdit")] FunctionPersonalShowcaseEdit = 630330,
    /// <summary>
    /// 个人页面-展示柜-卡册
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalShowcaseCardEdit")] FunctionPersonalShowcaseCardEdit = 630331,
    /// <summary>
    /// 个人页面-展示柜-页面
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PersonalShowcasePageEdit")] FunctionPersonalShowcasePageEdit = 630332,
    /// <summary>
    /// 商店
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Shop")] FunctionShop = 70,
    /// <summary>
    /// 7005 sits in the 70xx block under FunctionShop (70). Integer division by 100 gives 70. Codes
    /// 7001 to 7004 are not used in this enum.
    /// </summary>
    [pbr::OriginalNameAttribute("Function_CrystalToZeny")] FunctionCrystalToZeny = 7005,
    /// <summary>
    /// 7006 directly follows 7005 in the same 70xx block under FunctionShop.
    /// FunctionSeasonPreviewShop (70117) has five digits and does not fit this four-digit pattern,
    /// so range checks on 7000 to 7099 would not include it.
    /// </summary>
    [pbr::OriginalNameAttribute("Function_ZenyToCoin")] FunctionZenyToCoin = 7006,
    /// <summary>
    /// 恩泽等级
    /// </summary>
    [pbr::OriginalNameAttribute("Function_PatronLv")] FunctionPatronLv = 71,
    /// <summary>
    /// 领地战
    /// </summary>
    [pbr::OriginalNameAttribute("Function_TerritoryWar")] FunctionTerritoryWar = 72,
    /// <summary>
    /// 领地场景
    /// </summary>
    [pbr::OriginalNameAttribute("Function_TerritoryWarScene")] FunctionTerritoryWarScene = 7201,
    /// <summary>
    /// 领地任务
    /// </summary>
    [pbr::OriginalNameAttribute("Function_TerritoryWarTask")] FunctionTerritoryWarTask = 7202,
    /// <summary>
    /// 领地据点
    /// </summary>
    [pbr::OriginalNameAttribute("Function_TerritoryWarPoint")] FunctionTerritoryWarPoint = 7203,
    /// <summary>
    /// 领地护送
    /// </summary>
    [pbr::OriginalNameAttribute("Function_TerritoryWarEscort")] FunctionTerritoryWarEscort = 7204,
    /// <summary>
    /// 战场荣耀
    /// </summary>
    [pbr::OriginalNameAttribute("Function_BattleGlory")] FunctionBattleGlory = 7205,
    /// <summary>
    /// 附魔
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Enchant")] FunctionEnchant = 83,
    /// <summary>
    /// 世界探索
    /// </summary>
    [pbr::OriginalNameAttribute("Function_WorldExploration")] FunctionWorldExploration = 91,
    /// <summary>
    /// 区域征服
    /// </summary>
    [pbr::OriginalNameAttribute("FunctionEnum_AreaConcur")] AreaConcur = 92,
    /// <summary>
    /// 海贼王
    /// </summary>
    [pbr::OriginalNameAttribute("Function_OnePiece")] FunctionOnePiece = 95,
    /// <summary>
    /// 英灵
    /// </summary>
    [pbr::OriginalNameAttribute("Function_HeroicSpirit")] FunctionHeroicSpirit = 96,
    /// <summary>
    /// 初心直到最后
    /// </summary>
    [pbr::OriginalNameAttribute("Function_FirstHeart")] FunctionFirstHeart = 99,
    /// <summary>
    /// 海贼王寻宝
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Onepiece_Treasure")] FunctionOnepieceTreasure = 9501,
    /// <summary>
    /// 海贼王MVP派对
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Onepiece_MVPParty")] FunctionOnepieceMvpparty = 9502,
    /// <summary>
    /// 海贼王虚景5
    /// </summary>
    [pbr::OriginalNameAttribute("Function_Onepiece_BlackHole")] FunctionOnepieceBlackHole = 9503,
    /// <summary>
    /// 赛季时装预览
    /// </summary>
    [pbr::OriginalNameAttribute("Function_SeasonPreviewShop")] FunctionSeasonPreviewShop = 70117,
    /// <summary>
    /// 冒险团
    /// </summary>
    [pbr::OriginalNameAttribute("Function_AdventureGroup")] FunctionAdventureGroup = 1000000,
  }

}
