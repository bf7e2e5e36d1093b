#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg;

#region Messages

/// <summary>
/// 切换场景原因
/// </summary>
public enum SwitchSceneReasonType {
  /// <summary>
  /// 普通
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_Normal")] SwitchSceneReasonNormal = 0,
  /// <summary>
  /// 切线切换场景
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_SwitchLine")] SwitchSceneReasonSwitchLine = 1,
  /// <summary>
  /// 组队冲锋
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_TeamRally")] SwitchSceneReasonTeamRally = 2,
  /// <summary>
  /// 进入了副本
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_EnterDungeon")] SwitchSceneReasonEnterDungeon = 3,
  /// <summary>
  /// 闯塔开始
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_ClimbTowerStart")] SwitchSceneReasonClimbTowerStart = 4,
  /// <summary>
  /// 跟随组队副本
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_ConfirmTeamDungeon")] SwitchSceneReasonConfirmTeamDungeon = 5,
  /// <summary>
  /// 由gmproc引起的场景切换
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_Gmproc")] SwitchSceneReasonGmproc = 6,
  /// <summary>
  /// 在登录的过程中
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_Login")] SwitchSceneReasonLogin = 7,
  /// <summary>
  /// 在呼唤的过程中
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_Convene")] SwitchSceneReasonConvene = 8,
  /// <summary>
  /// 跨集群传送
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_CrossCluster")] SwitchSceneReasonCrossCluster = 9,
  /// <summary>
  /// 切人
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_SwitchRole")] SwitchSceneReasonSwitchRole = 10,
  /// <summary>
  /// 跟随组队
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_TeamFollow")] SwitchSceneReasonTeamFollow = 11,
  /// <summary>
  /// 梅林跳转
  /// </summary>
  [pbr::OriginalName("SwitchSceneReason_HeroicSpirit")] SwitchSceneReasonHeroicSpirit = 12,
}

/// <summary>
/// None is 0, the system-initiated default. A message that leaves this field unset reads as a
/// system switch, not a follow or a manual one.
/// </summary>
public enum SwitchSceneSourceType {
  /// <summary>
  /// 系统
  /// </summary>
  [pbr::OriginalName("SwitchSceneSourceNone")] SwitchSceneSourceNone = 0,
  /// <summary>
  /// 跟随
  /// </summary>
  [pbr::OriginalName("SwitchSceneSourceFollow")] SwitchSceneSourceFollow = 1,
  /// <summary>
  /// 操作
  /// </summary>
  [pbr::OriginalName("SwitchSceneSourceManual")] SwitchSceneSourceManual = 2,
}

/// <summary>
/// These short C# names rely on OriginalName to keep the prefixed wire names such as
/// SwitchLayerReasonTask. Renaming an element in C# does not change the wire, but changing the
/// attribute does.
/// </summary>
public enum SwitchLayerReason {
  [pbr::OriginalName("SwitchLayerReasonNone")] None = 0,
  [pbr::OriginalName("SwitchLayerReasonTask")] Task = 1,
}

/// <summary>
/// The element names begin with a lowercase "tradeAttionType_", unlike the other enums here.
/// Because the wire name comes from OriginalName, its casing must stay as written.
/// </summary>
public enum TradeAttionType {
  /// <summary>
  /// 无
  /// </summary>
  [pbr::OriginalName("tradeAttionType_None")] None = 0,
  /// <summary>
  /// 道具
  /// </summary>
  [pbr::OriginalName("tradeAttionType_ItemId")] ItemId = 1,
  /// <summary>
  /// 卡牌
  /// </summary>
  [pbr::OriginalName("tradeAttionType_SkuId")] SkuId = 2,
}

public enum TradeSearchType {
  /// <summary>
  /// 无
  /// </summary>
  [pbr::OriginalName("TradeSearchType_None")] None = 0,
  /// <summary>
  /// 职业
  /// </summary>
  [pbr::OriginalName("TradeSearchType_Job")] Job = 1,
  /// <summary>
  /// 级别
  /// </summary>
  [pbr::OriginalName("TradeSearchType_Grade")] Grade = 2,
  /// <summary>
  /// 品质
  /// </summary>
  [pbr::OriginalName("TradeSearchType_Quality")] Quality = 3,
  /// <summary>
  /// 装备位置
  /// </summary>
  [pbr::OriginalName("TradeSearchType_Part")] Part = 4,
  /// <summary>
  /// 技能数量
  /// </summary>
  [pbr::OriginalName("TradeSearchType_SkillNum")] SkillNum = 5,
  /// <summary>
  /// 特效技能
  /// </summary>
  [pbr::OriginalName("TradeSearchType_SpSkills")] SpSkills = 6,
  /// <summary>
  /// 基础属性
  /// </summary>
  [pbr::OriginalName("TradeSearchType_BaseAttr")] BaseAttr = 7,
  /// <summary>
  /// 词条
  /// </summary>
  [pbr::OriginalName("TradeSearchType_Entry")] Entry = 8,
  /// <summary>
  /// 子类型
  /// </summary>
  [pbr::OriginalName("TradeSearchType_SubType")] SubType = 9,
  /// <summary>
  /// 转物品评价
  /// </summary>
  [pbr::OriginalName("TradeSearchType_Apprise")] Apprise = 10,
  /// <summary>
  /// 转物评分
  /// </summary>
  [pbr::OriginalName("TradeSearchType_Score")] Score = 11,
  /// <summary>
  /// 转物价格
  /// </summary>
  [pbr::OriginalName("TradeSearchType_Price")] Price = 12,
  /// <summary>
  /// 类型
  /// </summary>
  [pbr::OriginalName("TradeSearchType_Type")] Type = 13,
}

/// <summary>
/// 交易物品类型
/// </summary>
public enum TRADE_ITEM_TYPE {
  /// <summary>
  /// 空
  /// </summary>
  [pbr::OriginalName("TRADE_ITEM_TYPE_NONE")] None = 0,
  /// <summary>
  /// 顶级稀有
  /// </summary>
  [pbr::OriginalName("TRADE_ITEM_TYPE_TOP")] Top = 1,
  /// <summary>
  /// 普通稀有
  /// </summary>
  [pbr::OriginalName("TRADE_ITEM_TYPE_HIGH")] High = 2,
  /// <summary>
  /// 普通
  /// </summary>
  [pbr::OriginalName("TRADE_ITEM_TYPE_NORMAL")] Normal = 3,
}

/// <summary>
/// 任务自动完成方式
/// </summary>
public enum TaskAutoFinishType {
  /// <summary>
  /// 其他
  /// </summary>
  [pbr::OriginalName("TaskAutoFinish_Other")] TaskAutoFinishOther = 0,
  /// <summary>
  /// 自动完成
  /// </summary>
  [pbr::OriginalName("TaskAutoFinish_Auto")] TaskAutoFinishAuto = 1,
  /// <summary>
  /// 通过交付给NPC任务来完成
  /// </summary>
  [pbr::OriginalName("TaskAutoFinish_Npc")] TaskAutoFinishNpc = 2,
  /// <summary>
  /// 通过交付UI任务来完成
  /// </summary>
  [pbr::OriginalName("TaskAutoFinish_UI")] TaskAutoFinishUi = 3,
}

/// <summary>
/// The states advance CanAccept, Running, Finish, Delivery. Fail is numbered last, after Delivery,
/// so a check like state &gt;= Finish also counts failed tasks as done.
/// </summary>
public enum TaskState {
  /// <summary>
  /// 无效
  /// </summary>
  [pbr::OriginalName("TaskState_None")] None = 0,
  /// <summary>
  /// 可以接取
  /// </summary>
  [pbr::OriginalName("TaskState_CanAccept")] CanAccept = 1,
  /// <summary>
  /// 进行中
  /// </summary>
  [pbr::OriginalName("TaskState_Running")] Running = 2,
  /// <summary>
  /// 已完成，可以交付
  /// </summary>
  [pbr::OriginalName("TaskState_Finish")] Finish = 3,
  /// <summary>
  /// 交付（已成功完成的任务）
  /// </summary>
  [pbr::OriginalName("TaskState_Delivery")] Delivery = 4,
  /// <summary>
  /// 任务失败（没有完成的任务）
  /// </summary>
  [pbr::OriginalName("TaskState_Fail")] Fail = 5,
}

/// <summary>
/// 任务接取方式
/// </summary>
public enum TaskReceiveType {
  /// <summary>
  /// 其他方式
  /// </summary>
  [pbr::OriginalName("TaskReciveType_Other")] TaskReciveTypeOther = 0,
  /// <summary>
  /// 通过完成前置任务接取
  /// </summary>
  [pbr::OriginalName("TaskReciveType_Auto")] TaskReciveTypeAuto = 1,
  /// <summary>
  /// 通过NPC对话接取
  /// </summary>
  [pbr::OriginalName("TaskReciveType_Npc")] TaskReciveTypeNpc = 2,
  /// <summary>
  /// 通过UI界面接取
  /// </summary>
  [pbr::OriginalName("TaskReciveType_UI")] TaskReciveTypeUi = 3,
}

public enum TaskExceedKey {
  /// <summary>
  /// 空
  /// </summary>
  [pbr::OriginalName("TaskExceedKey_None")] None = 0,
  /// <summary>
  /// 地盘战
  /// </summary>
  [pbr::OriginalName("TaskExceedKey_TerritoryWar")] TerritoryWar = 1,
}

/// <summary>
/// 组队类型
/// </summary>
public enum TeamType {
  /// <summary>
  /// 空
  /// </summary>
  [pbr::OriginalName("TeamTypeNone")] None = 0,
  /// <summary>
  /// 多人队五人
  /// </summary>
  [pbr::OriginalName("TeamTypeFive")] Five = 1,
  /// <summary>
  /// 40人团队（n个五人队）
  /// </summary>
  [pbr::OriginalName("TeamTypeForty")] Forty = 2,
}

/// <summary>
/// 队伍标题
/// </summary>
public enum TeamTitleType {
  /// <summary>
  /// 队员
  /// </summary>
  [pbr::OriginalName("TeamTitleTypeNone")] None = 0,
  /// <summary>
  /// 副队长
  /// </summary>
  [pbr::OriginalName("TeamTitleTypeViceLeader")] ViceLeader = 1,
  /// <summary>
  /// 队长
  /// </summary>
  [pbr::OriginalName("TeamTitleTypeLeader")] Leader = 2,
}

/// <summary>
/// 队伍操作类型
/// </summary>
public enum TeamOperationType {
  /// <summary>
  /// 无效操作
  /// </summary>
  [pbr::OriginalName("TeamOperTypeNone")] TeamOperTypeNone = 0,
  /// <summary>
  /// 踢人
  /// </summary>
  [pbr::OriginalName("TeamOperTypeKick")] TeamOperTypeKick = 1,
  /// <summary>
  /// 转队长
  /// </summary>
  [pbr::OriginalName("TeamOperTypeChangeLeader")] TeamOperTypeChangeLeader = 2,
  /// <summary>
  /// 任命副队长
  /// </summary>
  [pbr::OriginalName("TeamOperTypeAppointViceLeader")] TeamOperTypeAppointViceLeader = 3,
  /// <summary>
  /// 罢免副队长
  /// </summary>
  [pbr::OriginalName("TeamOperTypeRemovalViceLeader")] TeamOperTypeRemovalViceLeader = 4,
  /// <summary>
  /// 禁止发言
  /// </summary>
  [pbr::OriginalName("TeamOperTypeForbiddenChat")] TeamOperTypeForbiddenChat = 5,
}

/// <summary>
/// 队员聊天状态
/// </summary>
public enum TeamMemberChatState {
  /// <summary>
  /// 未知
  /// </summary>
  [pbr::OriginalName("TeamMemberChatStateNone")] None = 0,
  /// <summary>
  /// 监听
  /// </summary>
  [pbr::OriginalName("TeamMemberChatStateListen")] Listen = 1,
  /// <summary>
  /// 关闭
  /// </summary>
  [pbr::OriginalName("TeamMemberChatStateClose")] Close = 2,
}

/// <summary>
/// 队员在线状态
/// </summary>
public enum TeamMemberOnlineState {
  [pbr::OriginalName("TeamMemberOnlineStateNone")] None = 0,
  [pbr::OriginalName("TeamMemberOnlineStateOffline")] Offline = 1,
  [pbr::OriginalName("TeamMemberOnlineStateSavePower")] SavePower = 2,
  [pbr::OriginalName("TeamMemberOnlineStateFaraway")] Faraway = 3,
}

/// <summary>
/// Each kind names the data that goes with it: Position uses InstanceId and Pos, while Npc and
/// Player use Id. Choosing a kind means filling in the matching fields.
/// </summary>
public enum TeamFlagType {
  /// <summary>
  /// 空
  /// </summary>
  [pbr::OriginalName("TeamFlagTypeNone")] None = 0,
  /// <summary>
  /// 自定义坐标(InstanceId,Pos)
  /// </summary>
  [pbr::OriginalName("TeamFlagTypePosition")] Position = 1,
  /// <summary>
  /// NPC标签(Id)
  /// </summary>
  [pbr::OriginalName("TeamFlagTypeNpc")] Npc = 2,
  /// <summary>
  /// 玩家(Id)
  /// </summary>
  [pbr::OriginalName("TeamFlagTypePlayer")] Player = 3,
}

/// <summary>
/// 队长询问队员位置结果
/// </summary>
public enum TeamConfirmPosType {
  /// <summary>
  /// 删除操作
  /// </summary>
  [pbr::OriginalName("TeamConfirmPosTypeDel")] Del = 0,
  /// <summary>
  /// 空
  /// </summary>
  [pbr::OriginalName("TeamConfirmPosTypeNone")] None = 1,
  /// <summary>
  /// 确定
  /// </summary>
  [pbr::OriginalName("TeamConfirmPosTypeYes")] Yes = 2,
  /// <summary>
  /// 不确定
  /// </summary>
  [pbr::OriginalName("TeamConfirmPosTypeNo")] No = 3,
}

/// <summary>
/// 地盘战状态
/// </summary>
public enum TerritoryWarsBattleState {
  /// <summary>
  /// The auction states come before Fighting and End in numeric order, the same order the battle
  /// moves through. Inserting a new state in the middle would renumber nothing but would break any
  /// range check based on that order.
  /// </summary>
  [pbr::OriginalName("TerritoryWarsBattleState_None")] None = 0,
  [pbr::OriginalName("TerritoryWarsBattleState_NotOpen")] NotOpen = 1,
  [pbr::OriginalName("TerritoryWarsBattleState_OnAuction")] OnAuction = 2,
  [pbr::OriginalName("TerritoryWarsBattleState_OnLastAuction")] OnLastAuction = 3,
  [pbr::OriginalName("TerritoryWarsBattleState_AuctionEnd")] AuctionEnd = 4,
  [pbr::OriginalName("TerritoryWarsBattleState_Fighting")] Fighting = 5,
  [pbr::OriginalName("TerritoryWarsBattleState_End")] End = 6,
}

/// <summary>
/// 地盘战护送阶段
/// </summary>
public enum TerritoryWarsEscortStage {
  /// <summary>
  /// 不存在护送
  /// </summary>
  [pbr::OriginalName("TerritoryWarsEscortStage_None")] None = 0,
  /// <summary>
  /// 等待交易
  /// </summary>
  [pbr::OriginalName("TerritoryWarsEscortStage_WaitTrading")] WaitTrading = 1,
  /// <summary>
  /// 交易中
  /// </summary>
  [pbr::OriginalName("TerritoryWarsEscortStage_Trading")] Trading = 2,
  /// <summary>
  /// 等待开始
  /// </summary>
  [pbr::OriginalName("TerritoryWarsEscortStage_WaitPlaying")] WaitPlaying = 3,
  /// <summary>
  /// 运送中
  /// </summary>
  [pbr::OriginalName("TerritoryWarsEscortStage_Playing")] Playing = 4,
}

/// <summary>
/// 地盘战护送物品状态
/// </summary>
public enum TerritoryWarsEscortGoodsState {
  /// <summary>
  /// 交易中
  /// </summary>
  [pbr::OriginalName("TerritoryWarsEscortGoodsState_Selling")] Selling = 0,
  /// <summary>
  /// 交易完成
  /// </summary>
  [pbr::OriginalName("TerritoryWarsEscortGoodsState_Finished")] Finished = 1,
  /// <summary>
  /// 停止交易
  /// </summary>
  [pbr::OriginalName("TerritoryWarsEscortGoodsState_TakeDown")] TakeDown = 2,
}

/// <summary>
/// 地盘战护送交易拒绝原因
/// </summary>
public enum TerritoryWarsEscortTradeRejectReason {
  [pbr::OriginalName("TerritoryWarsEscortTradeRejectReason_None")] None = 0,
  [pbr::OriginalName("TerritoryWarsEscortTradeRejectReason_TakeDown")] TakeDown = 1,
  [pbr::OriginalName("TerritoryWarsEscortTradeRejectReason_Modified")] Modified = 2,
  [pbr::OriginalName("TerritoryWarsEscortTradeRejectReason_Finished")] Finished = 3,
  [pbr::OriginalName("TerritoryWarsEscortTradeRejectReason_Reject")] Reject = 4,
}

/// <summary>
/// The numbers do not follow the order in which stages run. The final-auction stages were given 16
/// to 18, after SiegeEndType at 15, and OffSeasonType jumps to 99. Compare stages by name, never by
/// numeric order, and leave the gap below 99 unused so existing values keep their meaning on the
/// wire.
/// </summary>
public enum TerritoryWarStageType {
  [pbr::OriginalName("None_Type")] NoneType = 0,
  [pbr::OriginalName("Escort_Pre_Type")] EscortPreType = 1,
  [pbr::OriginalName("Escort_Type")] EscortType = 2,
  [pbr::OriginalName("Point_Auction_Pre_Type")] PointAuctionPreType = 3,
  [pbr::OriginalName("Point_Free_Auction_Type")] PointFreeAuctionType = 4,
  [pbr::OriginalName("Point_War_Pre_Type")] PointWarPreType = 5,
  [pbr::OriginalName("Point_War_Type")] PointWarType = 6,
  [pbr::OriginalName("Capital_Auction_Pre_Type")] CapitalAuctionPreType = 7,
  [pbr::OriginalName("Capital_Free_Auction_Type")] CapitalFreeAuctionType = 8,
  [pbr::OriginalName("Capital_War_Pre_Type")] CapitalWarPreType = 9,
  [pbr::OriginalName("Capital_War_Type")] CapitalWarType = 10,
  [pbr::OriginalName("Siege_Auction_Pre_Type")] SiegeAuctionPreType = 11,
  [pbr::OriginalName("Siege_Free_Auction_Type")] SiegeFreeAuctionType = 12,
  [pbr::OriginalName("Siege_War_Pre_Type")] SiegeWarPreType = 13,
  [pbr::OriginalName("Siege_War_Type")] SiegeWarType = 14,
  [pbr::OriginalName("Siege_End_Type")] SiegeEndType = 15,
  [pbr::OriginalName("Point_Final_Auction_Type")] PointFinalAuctionType = 16,
  [pbr::OriginalName("Capital_Final_Auction_Type")] CapitalFinalAuctionType = 17,
  [pbr::OriginalName("Siege_Final_Auction_Type")] SiegeFinalAuctionType = 18,
  [pbr::OriginalName("Off_Season_Type")] OffSeasonType = 99,
}

public enum TerritoryWarStageAction {
  [pbr::OriginalName("None_Action")] NoneAction = 0,
  [pbr::OriginalName("Escort_Start")] EscortStart = 1,
  [pbr::OriginalName("Escort_End")] EscortEnd = 2,
  [pbr::OriginalName("Auction_Start")] AuctionStart = 3,
  [pbr::OriginalName("Auction_End")] AuctionEnd = 4,
  [pbr::OriginalName("Point_War_Start")] PointWarStart = 5,
  [pbr::OriginalName("Point_War_End")] PointWarEnd = 6,
  [pbr::OriginalName("Capital_War_Start")] CapitalWarStart = 7,
  [pbr::OriginalName("Capital_War_End")] CapitalWarEnd = 8,
  [pbr::OriginalName("Siege_War_Start")] SiegeWarStart = 9,
  [pbr::OriginalName("Siege_War_End")] SiegeWarEnd = 10,
}

/// <summary>
/// 地盘战决策竞拍阶段
/// </summary>
public enum TerritoryAuctionPhase {
  /// <summary>
  /// Unknown is 0, so an auction phase that was never set reads as unknown and not as Preparation.
  /// </summary>
  [pbr::OriginalName("TERRITORY_PHASE_UNKNOWN")] TerritoryPhaseUnknown = 0,
  [pbr::OriginalName("TERRITORY_PHASE_PREPARATION")] TerritoryPhasePreparation = 1,
  [pbr::OriginalName("TERRITORY_PHASE_FREE_AUCTION")] TerritoryPhaseFreeAuction = 2,
  [pbr::OriginalName("TERRITORY_PHASE_FINAL_AUCTION")] TerritoryPhaseFinalAuction = 3,
  [pbr::OriginalName("TERRITORY_PHASE_SETTLING")] TerritoryPhaseSettling = 4,
}

/// <summary>
/// 地盘战决策竞拍自动出价风格
/// </summary>
public enum TerritoryAutoBidStyle {
  /// <summary>
  /// 空
  /// </summary>
  [pbr::OriginalName("TABS_NONE")] TabsNone = 0,
  /// <summary>
  /// 激进
  /// </summary>
  [pbr::OriginalName("TABS_AGGRESSIVE")] TabsAggressive = 1,
  /// <summary>
  /// 稳健
  /// </summary>
  [pbr::OriginalName("TABS_STEADY")] TabsSteady = 2,
  /// <summary>
  /// TabsStealth has no description, unlike the other bidding styles. Its wire name TABS_STEALTH is
  /// the only fixed point for it.
  /// </summary>
  [pbr::OriginalName("TABS_STEALTH")] TabsStealth = 3,
}

/// <summary>
/// 地盘战决策竞拍自动出价状态
/// </summary>
public enum TerritoryAutoBidState {
  /// <summary>
  /// Evicted is a separate state from None. An auto-bid that was pushed out stays distinct from one
  /// that never existed.
  /// </summary>
  [pbr::OriginalName("TerritoryAutoBidState_None")] None = 0,
  [pbr::OriginalName("TerritoryAutoBidState_Active")] Active = 1,
  [pbr::OriginalName("TerritoryAutoBidState_Evicted")] Evicted = 2,
}

/// <summary>
/// SetFollow is 0, so a change reason that was never set decodes as SetFollow, not as "no change".
/// </summary>
public enum TerritoryWarEscortCartChangeReason {
  [pbr::OriginalName("SetFollow")] SetFollow = 0,
  [pbr::OriginalName("RemoveFollow")] RemoveFollow = 1,
  [pbr::OriginalName("Submit")] Submit = 2,
  [pbr::OriginalName("Destroy")] Destroy = 3,
}

public enum TerritoryWarQueueExitReason {
  /// <summary>
  /// 无/未知
  /// </summary>
  [pbr::OriginalName("TerritoryWarQueueExitReason_None")] None = 0,
  /// <summary>
  /// 断线
  /// </summary>
  [pbr::OriginalName("TerritoryWarQueueExitReason_Disconnect")] Disconnect = 1,
  /// <summary>
  /// 进入比赛
  /// </summary>
  [pbr::OriginalName("TerritoryWarQueueExitReason_EnterMatch")] EnterMatch = 2,
  /// <summary>
  /// 取消
  /// </summary>
  [pbr::OriginalName("TerritoryWarQueueExitReason_Cancel")] Cancel = 3,
  /// <summary>
  /// 组队解散
  /// </summary>
  [pbr::OriginalName("TerritoryWarQueueExitReason_GroupDisbanded")] GroupDisbanded = 4,
  /// <summary>
  /// 场景销毁
  /// </summary>
  [pbr::OriginalName("TerritoryWarQueueExitReason_SceneDestroyed")] SceneDestroyed = 5,
  /// <summary>
  /// 死亡
  /// </summary>
  [pbr::OriginalName("TerritoryWarQueueExitReason_Dead")] Dead = 6,
  /// <summary>
  /// 离开区域
  /// </summary>
  [pbr::OriginalName("TerritoryWarQueueExitReason_LeaveArea")] LeaveArea = 7,
  /// <summary>
  /// 离开场景
  /// </summary>
  [pbr::OriginalName("TerritoryWarQueueExitReason_LeaveScene")] LeaveScene = 8,
}

/// <summary>
/// 地盘战关注状态
/// </summary>
public enum WatchState {
  /// <summary>
  /// 空，没有关注
  /// </summary>
  [pbr::OriginalName("WatchState_None")] None = 0,
  /// <summary>
  /// 关注中
  /// </summary>
  [pbr::OriginalName("WatchState_Watching")] Watching = 1,
}

/// <summary>
/// Unlike the other enums here, this one starts at a nonzero-meaning value: 0 is OffSystem, not a
/// "none" entry. Protobuf decodes an absent or unset field as 0, so a message that never set this
/// field reads as OffSystem.
/// </summary>
public enum eRiderType {
  [pbr::OriginalName("eRiderType_OffSystem")] OffSystem = 0,
  [pbr::OriginalName("eRiderType_OnSystem")] OnSystem = 1,
  [pbr::OriginalName("eRiderType_OffBattle")] OffBattle = 2,
  [pbr::OriginalName("eRiderType_OnBattle")] OnBattle = 3,
}

/// <summary>
/// The values are sparse: 4 and 6 are in use, and 1 to 3 and 5 are not defined here. A peer that
/// sends one of those numbers gets it through as an unnamed integer value of this enum. Reuse a gap
/// only if no peer still sends its old meaning.
/// </summary>
public enum ZoneEventType {
  /// <summary>
  /// 無
  /// </summary>
  [pbr::OriginalName("ZoneEventTypeNone")] None = 0,
  /// <summary>
  /// 地图变量值改变.
  /// </summary>
  [pbr::OriginalName("ZoneEventDungeonVarChange")] ZoneEventDungeonVarChange = 4,
  /// <summary>
  /// 让前端调用一个方法
  /// </summary>
  [pbr::OriginalName("ZoneEventInvokeClientFunc")] ZoneEventInvokeClientFunc = 6,
}

public enum WartimeToolType {
  /// <summary>
  /// 无
  /// </summary>
  [pbr::OriginalName("WartimeToolTypeNone")] None = 0,
  /// <summary>
  /// 枪支
  /// </summary>
  [pbr::OriginalName("WartimeToolTypeFirearm")] Firearm = 1,
  /// <summary>
  /// 载具
  /// </summary>
  [pbr::OriginalName("WartimeToolTypeVehicle")] Vehicle = 2,
}

/// <summary>
/// Min and Max bracket the real view groups, Guild through GvgCastle (1 to 3). A range check
/// written as value &gt; Min and value &lt; Max stays correct only while new groups are inserted
/// before Max and Max keeps the largest number.
/// </summary>
public enum ViewGroupType {
  [pbr::OriginalName("VIEWGROUP_TYPE_MIN")] Min = 0,
  [pbr::OriginalName("VIEWGROUP_TYPE_GUILD")] Guild = 1,
  [pbr::OriginalName("VIEWGROUP_TYPE_GVG_BATTLE")] GvgBattle = 2,
  [pbr::OriginalName("VIEWGROUP_TYPE_GVG_CASTLE")] GvgCastle = 3,
  [pbr::OriginalName("VIEWGROUP_TYPE_MAX")] Max = 4,
}

#endregion

#endregion
