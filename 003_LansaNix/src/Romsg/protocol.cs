#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Enums
  /// <summary>
  /// Pre-trade status runs from 0 to 5 with no gaps. Init is 0, which is the C# default for any
  /// enum, so a new or unset value reads as Init rather than as an outcome.
  /// </summary>
  public enum PreTradeStatusEnums {
    [pbr::OriginalName("PreTradeStatusEnums_Init")] Init = 0,
    [pbr::OriginalName("PreTradeStatusEnums_Offline")] Offline = 1,
    [pbr::OriginalName("PreTradeStatusEnums_Success")] Success = 2,
    [pbr::OriginalName("PreTradeStatusEnums_Refunded")] Refunded = 3,
    /// <summary>异常退款，没有人通知（服务器感知）</summary>
    [pbr::OriginalName("PreTradeStatusEnums_ExceptionNotNotified")] ExceptionNotNotified = 4,
    /// <summary>交易未选中(不进行预处理交易)</summary>
    [pbr::OriginalName("PreTradeStatusEnums_NotSelected")] NotSelected = 5,
  }

  /// <summary>PublicVar</summary>
  public enum PublicVarChangeType {
    /// <summary>无同步类型</summary>
    [pbr::OriginalName("PublicVarChangeType_None")] None = 0,
    /// <summary>同步部分</summary>
    [pbr::OriginalName("PublicVarChangeType_Change")] Change = 1,
    /// <summary>全部同步</summary>
    [pbr::OriginalName("PublicVarChangeType_All")] All = 2,
  }

  /// <summary>1127 阵营战错误码分割段</summary>
  public enum PvpSetRoleCampErrorCode {
    /// <summary>
    /// Ok is 0, so an unset code reads as success. The only failure member is 6012, far from 0, so
    /// checks must compare against named members and not assume a small, unbroken range.
    /// </summary>
    [pbr::OriginalName("PvpSetRoleCampErrorCode_Ok")] Ok = 0,
    [pbr::OriginalName("PvpSetRoleCampErrorCode_ATK_TIME")] AtkTime = 6012,
  }

  /// <summary>状态</summary>
  public enum QuestionnaireStatus {
    /// <summary>
    /// None is the 0 default. The names suggest the order Complete then Received, but nothing in
    /// this enum stops a value from moving backwards.
    /// </summary>
    [pbr::OriginalName("QuestionnaireStatus_None")] None = 0,
    [pbr::OriginalName("QuestionnaireStatus_Complete")] Complete = 1,
    [pbr::OriginalName("QuestionnaireStatus_Received")] Received = 2,
  }

  /// <summary>问卷类型</summary>
  public enum QuestionnaireType {
    /// <summary>
    /// None is 0, so a questionnaire whose type was never set counts as neither Once nor Repeated.
    /// </summary>
    [pbr::OriginalName("QuestionnaireType_None")] None = 0,
    [pbr::OriginalName("QuestionnaireType_Once")] Once = 1,
    [pbr::OriginalName("QuestionnaireType_Repeated")] Repeated = 2,
  }

  /// <summary>队伍类型</summary>
  public enum RallyTeamType {
    /// <summary>无效类型</summary>
    [pbr::OriginalName("RallyTeamTypeNone")] None = 0,
    /// <summary>组成普通队伍</summary>
    [pbr::OriginalName("RallyTeamTypeTeam")] Team = 1,
    /// <summary>组成组队队伍</summary>
    [pbr::OriginalName("RallyTeamTypeGroup")] Group = 2,
    /// <summary>位置斥候发起，跟随的队伍</summary>
    [pbr::OriginalName("RallyTeamTypePos")] Pos = 3,
    /// <summary>召唤</summary>
    [pbr::OriginalName("RallyTeamTypeBeckon")] Beckon = 4,
  }

  /// <summary>范围类型</summary>
  public enum RangeType {
    /// <summary>
    /// None is 0 and is separate from Map, so an unset range reads as no range and not as a
    /// whole-map range. The schema names for Map, Rect, Circle and CircularSector have no RangeType
    /// prefix, unlike RangeTypeNone, so lookups by name must use those exact strings.
    /// </summary>
    [pbr::OriginalName("RangeTypeNone")] None = 0,
    [pbr::OriginalName("Map")] Map = 1,
    [pbr::OriginalName("Rect")] Rect = 2,
    [pbr::OriginalName("Circle")] Circle = 3,
    [pbr::OriginalName("CircularSector")] CircularSector = 4,
  }

  /// <summary>推荐原因的枚举</summary>
  public enum RecommendLabel {
    /// <summary>
    /// A label gives the reason an entry was recommended. None at 0 lets an unset label mean that
    /// no reason was given.
    /// </summary>
    [pbr::OriginalName("RecommendLabel_None")] None = 0,
    [pbr::OriginalName("RecommendLabel_RecentTeam")] RecentTeam = 1,
    [pbr::OriginalName("RecommendLabel_LevelSimilar")] LevelSimilar = 2,
    /// <summary>公会邀请</summary>
    [pbr::OriginalName("RecommendLabel_InviteJoinGuild")] InviteJoinGuild = 3,
    /// <summary>公会助理</summary>
    [pbr::OriginalName("RecommendLabel_InviteJoinGuildHelper")] InviteJoinGuildHelper = 4,
  }

  /// <summary>推荐的类型枚举</summary>
  public enum RecommendType {
    /// <summary>
    /// Friend (1) and Normal (2) are the two kinds of recommendation. 0 stays None, so a default
    /// value picks neither kind.
    /// </summary>
    [pbr::OriginalName("RecommendType_None")] None = 0,
    [pbr::OriginalName("RecommendType_Friend")] Friend = 1,
    [pbr::OriginalName("RecommendType_Normal")] Normal = 2,
  }

  /// <summary>Care: 发放的结果写在csv里， 避免被修改</summary>
  public enum RestrictRecoverType {
    /// <summary>
    /// Never is the 0 value, so an unset recover type reads as Never and not as Daily.
    /// </summary>
    [pbr::OriginalName("RestrictRecoverType_Never")] Never = 0,
    [pbr::OriginalName("RestrictRecoverType_Daily")] Daily = 1,
    /// <summary>wday必须等于1，表示周末(太平洋时间)</summary>
    [pbr::OriginalName("RestrictRecoverType_Weekly")] Weekly = 2,
    /// <summary>mday必须等于1，表示月初(太平洋时间)</summary>
    [pbr::OriginalName("RestrictRecoverType_Monthly")] Monthly = 3,
    /// <summary>
    /// Hourly is 4 and comes after Monthly (3), so the numbers do not grow with the length of the
    /// period. Do not compare these values to rank periods, because Hourly &gt; Monthly
    /// numerically.
    /// </summary>
    [pbr::OriginalName("RestrictRecoverType_Hourly")] Hourly = 4,
    /// <summary>分钟刷新时长，每分钟随机刷新一次 0~59</summary>
    [pbr::OriginalName("RestrictRecoverType_MiniuteRandom")] MiniuteRandom = 5,
  }

  /// <summary>复活扩展类型</summary>
  public enum ReviveParamType {
    /// <summary>
    /// Default is 0 and TerritoryPoint is 2. No member has the value 1, so a 1 received here has no
    /// name, and Enum.IsDefined returns false for it.
    /// </summary>
    [pbr::OriginalName("ReviveParamType_Default")] Default = 0,
    /// <summary>棋盘玩法复活</summary>
    [pbr::OriginalName("ReviveParamType_TerritoryPoint")] TerritoryPoint = 2,
  }

  /// <summary>复活请求类型</summary>
  public enum ReviveReqType {
    /// <summary>
    /// Revive is the 0 default, so a request whose type was never set asks for a revive and not for
    /// the dungeon message.
    /// </summary>
    [pbr::OriginalName("ReviveReqType_Revive")] Revive = 0,
    [pbr::OriginalName("ReviveReqType_SendDungeonMsg")] SendDungeonMsg = 1,
  }

  /// <summary>角色的坐骑类型</summary>
  public enum Ro3RiderType {
    /// <summary>未上坐骑</summary>
    [pbr::OriginalName("Ro3RiderType_None")] None = 0,
    /// <summary>
    /// System and Battle are the two mounted kinds. None at 0 means not mounted, so a default value
    /// reads as unmounted.
    /// </summary>
    [pbr::OriginalName("Ro3RiderType_System")] System = 1,
    [pbr::OriginalName("Ro3RiderType_Battle")] Battle = 2,
  }

  /// <summary>RoleBaseFlags1 位表示</summary>
  public enum RoleBaseFlags1_Type {
    /// <summary>默认为0</summary>
    [pbr::OriginalName("RoleBaseFlags1_None")] RoleBaseFlags1None = 0,
    /// <summary>是否第一次登陆，只在第一次登陆有效，不是第一次则修改成false</summary>
    [pbr::OriginalName("RoleBaseFlags1_IsFirstLogin")] RoleBaseFlags1IsFirstLogin = 1,
    /// <summary>角色是否领取每日奖励</summary>
    [pbr::OriginalName("RoleBaseFlags1_IsReceivedDayRewards")] RoleBaseFlags1IsReceivedDayRewards = 2,
  }

  /// <summary>角色场景状态</summary>
  public enum RoleSceneState {
    /// <summary>
    /// Scene states run from 0 to 6 with no gaps, and Offline is the 0 default. SwitchLeave and
    /// SwitchEnter sit between InScene and Logout, but nothing in this enum enforces any order of
    /// moves between states.
    /// </summary>
    [pbr::OriginalName("RoleSceneStateOffline")] Offline = 0,
    [pbr::OriginalName("RoleSceneStateConnect")] Connect = 1,
    [pbr::OriginalName("RoleSceneStateLogin")] Login = 2,
    [pbr::OriginalName("RoleSceneStateInScene")] InScene = 3,
    [pbr::OriginalName("RoleSceneStateSwitchLeave")] SwitchLeave = 4,
    [pbr::OriginalName("RoleSceneStateSwitchEnter")] SwitchEnter = 5,
    [pbr::OriginalName("RoleSceneStateLogout")] Logout = 6,
  }

  /// <summary>地图标签</summary>
  public enum RoomTagType {
    /// <summary>
    /// RedBag is 0, and this enum has no None member. An unset tag therefore reads as RedBag, and
    /// "no tag" cannot be expressed with this enum alone.
    /// </summary>
    [pbr::OriginalName("RedBag")] RedBag = 0,
    [pbr::OriginalName("Activity")] Activity = 1,
    [pbr::OriginalName("Spark")] Spark = 2,
    [pbr::OriginalName("Boom")] Boom = 3,
  }

  /// <summary>新的消灭团队,CD相关变化</summary>
  public enum RoundRoleStatus {
    /// <summary>作战中</summary>
    [pbr::OriginalName("RoundRoleStatus_InWar")] InWar = 0,
    /// <summary>
    /// InWar is the 0 value, so a default status reads as still fighting and not as absent. Weak
    /// (1) has no remark.
    /// </summary>
    [pbr::OriginalName("RoundRoleStatus_Weak")] Weak = 1,
    /// <summary>死亡</summary>
    [pbr::OriginalName("RoundRoleStatus_Death")] Death = 2,
    /// <summary>观战</summary>
    [pbr::OriginalName("RoundRoleStatus_Watch")] Watch = 3,
    /// <summary>已离开</summary>
    [pbr::OriginalName("RoundRoleStatus_Leave")] Leave = 4,
  }

  /// <summary>地图实例状态</summary>
  public enum SceneMapStateType {
    /// <summary>
    /// Initializing is 0, so a default map state reads as initializing. States 0 to 4 are
    /// contiguous and named in lifecycle order, but nothing here prevents a jump between them.
    /// </summary>
    [pbr::OriginalName("SceneMapStateType_Initializing")] Initializing = 0,
    [pbr::OriginalName("SceneMapStateType_Running")] Running = 1,
    [pbr::OriginalName("SceneMapStateType_Settling")] Settling = 2,
    [pbr::OriginalName("SceneMapStateType_PreDestroy")] PreDestroy = 3,
    [pbr::OriginalName("SceneMapStateType_Destroying")] Destroying = 4,
  }

  /// <summary>位置传送原因, 修改sSceneTeleportReasonStrs，保持一致</summary>
  public enum SceneTeleportReasonType {
    /// <summary>
    /// Values run from 0 to 4 with no gaps. Add new members at the end so that the existing
    /// numbers, which are what protobuf sends, keep their meaning.
    /// </summary>
    [pbr::OriginalName("SceneTeleportReason_None")] SceneTeleportReasonNone = 0,
    [pbr::OriginalName("SceneTeleportReason_Task")] SceneTeleportReasonTask = 1,
    [pbr::OriginalName("SceneTeleportReason_TerritoryWar")] SceneTeleportReasonTerritoryWar = 2,
    [pbr::OriginalName("SceneTeleportReason_TaskOnlyTemp")] SceneTeleportReasonTaskOnlyTemp = 3,
    [pbr::OriginalName("SceneTeleportReason_CliLeaveAuto")] SceneTeleportReasonCliLeaveAuto = 4,
  }

  /// <summary>选择目标策略的悲剧值</summary>
  public enum SelectTargetTragedy {
    /// <summary>
    /// All is 0, the default, so an unset tragedy value selects All. HighDouble is the only other
    /// choice.
    /// </summary>
    [pbr::OriginalName("SelectTargetTragedy_All")] All = 0,
    [pbr::OriginalName("SelectTargetTragedy_HighDouble")] HighDouble = 1,
  }

  /// <summary>选择目标策略类型</summary>
  public enum SelectTargetWeight {
    /// <summary>
    /// Hp is 0, so a default weight picks targets by HP. The C# names change the casing (Hp,
    /// AutoDps) while the schema names keep HP and AutoDPS, which matters for lookups by name.
    /// </summary>
    [pbr::OriginalName("SelectTargetWeight_HP")] Hp = 0,
    [pbr::OriginalName("SelectTargetWeight_Distance")] Distance = 1,
    [pbr::OriginalName("SelectTargetWeight_AutoDPS")] AutoDps = 2,
    [pbr::OriginalName("SelectTargetWeight_AutoHeal")] AutoHeal = 3,
  }

  /// <summary>消息的类型定义</summary>
  public enum SendMsgType {
    /// <summary>
    /// ChatNone at 0 is the default. PrivateChat and ChannelChat have schema names without a
    /// prefix.
    /// </summary>
    [pbr::OriginalName("ChatNone")] ChatNone = 0,
    [pbr::OriginalName("PrivateChat")] PrivateChat = 1,
    [pbr::OriginalName("ChannelChat")] ChannelChat = 2,
  }

  /// <summary>聊天模版定义，特殊约定9000-9999属于GM私聊聊天</summary>
  public enum ServerChatTemplate {
    /// <summary>
    /// Templates 1 to 7 are contiguous, and then the numbering jumps to 100. The remark reserves
    /// 9000 to 9999 for GM private chat, but no member lies in that range, so those values have no
    /// name in this enum.
    /// </summary>
    [pbr::OriginalName("CHAT_TEMPLATE_NONE")] ChatTemplateNone = 0,
    /// <summary>招募(挑战任务，英雄召唤)</summary>
    [pbr::OriginalName("CHAT_TEMPLATE_RECRUIT")] ChatTemplateRecruit = 1,
    /// <summary>声波传送</summary>
    [pbr::OriginalName("CHAT_TEMPLATE_SOUNDTRANSMISSION")] ChatTemplateSoundtransmission = 2,
    /// <summary>日记(副本通关)</summary>
    [pbr::OriginalName("CHAT_TEMPLATE_DUNGEONCLEAR")] ChatTemplateDungeonclear = 3,
    /// <summary>物品(高品质物品)</summary>
    [pbr::OriginalName("CHAT_TEMPLATE_ITEMSHARE")] ChatTemplateItemshare = 4,
    /// <summary>
    /// Members 5 to 7 end the low block. A new low template would take 8 and leave 100 onward to
    /// the second block.
    /// </summary>
    [pbr::OriginalName("CHAT_TEMPLATE_NORMAL")] ChatTemplateNormal = 5,
    [pbr::OriginalName("CHAT_TEMPLATE_LOCATIONSHARE")] ChatTemplateLocationshare = 6,
    [pbr::OriginalName("CHAT_TEMPLATE_MENTIONED")] ChatTemplateMentioned = 7,
    /// <summary>创角助手</summary>
    [pbr::OriginalName("CHAT_TEMPLATE_CREATE_HELPER")] ChatTemplateCreateHelper = 100,
    /// <summary>公会招募</summary>
    [pbr::OriginalName("CHAT_TEMPLATE_GUILD_RECRUIT")] ChatTemplateGuildRecruit = 101,
    /// <summary>分组-精英团队</summary>
    [pbr::OriginalName("CHAT_TEMPLATE_ELITE_TEAM")] ChatTemplateEliteTeam = 102,
    /// <summary>分组-冒险小队</summary>
    [pbr::OriginalName("CHAT_TEMPLATE_ADVENTUREGROUP")] ChatTemplateAdventuregroup = 103,
  }

  /// <summary>设置类型</summary>
  public enum SettingType {
    /// <summary>
    /// AutoBattle is 0, so a default setting type refers to the auto battle settings. Types run
    /// from 0 to 21 with no gaps.
    /// </summary>
    [pbr::OriginalName("SettingType_AutoBattle")] AutoBattle = 0,
    [pbr::OriginalName("SettingType_BaseBattle")] BaseBattle = 1,
    [pbr::OriginalName("SettingType_GuildSetting")] GuildSetting = 2,
    /// <summary>总设置/显示/详细数据显示</summary>
    [pbr::OriginalName("SettingType_ShowDetailInfo")] ShowDetailInfo = 3,
    /// <summary>总设置/显示/公共聊天显示</summary>
    [pbr::OriginalName("SettingType_PublicChatInfo")] PublicChatInfo = 4,
    /// <summary>挂机自动取消次数）</summary>
    [pbr::OriginalName("SettingType_WildAFK")] WildAfk = 5,
    /// <summary>玩家指引</summary>
    [pbr::OriginalName("SettingType_GuideData")] GuideData = 6,
    /// <summary>装备打造过滤器</summary>
    [pbr::OriginalName("SettingType_EquipMakeFilterData")] EquipMakeFilterData = 7,
    /// <summary>职业列表设置</summary>
    [pbr::OriginalName("SettingType_Profession")] Profession = 8,
    /// <summary>新的操作方式</summary>
    [pbr::OriginalName("SettingType_NewOperation")] NewOperation = 9,
    /// <summary>选择战斗模式</summary>
    [pbr::OriginalName("SettingType_GameMode")] GameMode = 10,
    /// <summary>图鉴设置</summary>
    [pbr::OriginalName("SettingType_Library")] Library = 11,
    /// <summary>窗口设置，全屏，窗口全屏，窗口</summary>
    [pbr::OriginalName("SettingType_PCWindow")] Pcwindow = 12,
    /// <summary>自动战斗</summary>
    [pbr::OriginalName("SettingType_AutoAttack")] AutoAttack = 13,
    /// <summary>技能锁定状态</summary>
    [pbr::OriginalName("SettingType_SkillLockState")] SkillLockState = 14,
    /// <summary>键位写入</summary>
    [pbr::OriginalName("SettingType_KeyBoard")] KeyBoard = 15,
    /// <summary>地图目标显示单位</summary>
    [pbr::OriginalName("SettingType_MapTarget")] MapTarget = 16,
    /// <summary>显示与相机设置</summary>
    [pbr::OriginalName("SettingType_ShowSetting")] ShowSetting = 17,
    /// <summary>过场动画开关</summary>
    [pbr::OriginalName("SettingType_CutScene")] CutScene = 18,
    /// <summary>界面布局（目前仅量子发电使用）</summary>
    [pbr::OriginalName("SettingType_Layout")] Layout = 19,
    /// <summary>记录缩放比例（支持方向键缩放）</summary>
    [pbr::OriginalName("SettingType_CanvasScale")] CanvasScale = 20,
    /// <summary>UI窗口聊天页签使用情况</summary>
    [pbr::OriginalName("SettingType_WindowChatTab")] WindowChatTab = 21,
  }

  /// <summary>详细数据设置</summary>
  public enum ShowDetailInfoType {
    /// <summary>不显示详细数据信息</summary>
    [pbr::OriginalName("ShowDetailInfoType_NoShow")] NoShow = 0,
    /// <summary>详细数据信息全都显示</summary>
    [pbr::OriginalName("ShowDetailInfoType_ShowAll")] ShowAll = 1,
  }

  /// <summary>6006国战</summary>
  public enum SiegeCityActivityState {
    /// <summary>
    /// None at 0 is separate from NotOpen at 1. This lets an unset state be told apart from an
    /// activity that is known not to have opened.
    /// </summary>
    [pbr::OriginalName("SiegeCityActivityStateNone")] None = 0,
    /// <summary>未开启</summary>
    [pbr::OriginalName("SiegeCityActivityStateNotOpen")] NotOpen = 1,
    /// <summary>进行中</summary>
    [pbr::OriginalName("SiegeCityActivityStateFighting")] Fighting = 2,
    /// <summary>已结束</summary>
    [pbr::OriginalName("SiegeCityActivityStateEnd")] End = 3,
  }

  /// <summary>Attr/SimpleActionFlag定义</summary>
  public enum SimpleAction {
    /// <summary>
    /// The C# names keep the e of the schema names (ESimpleActionNone for eSimpleActionNone).
    /// Values are the consecutive integers 0 to 3, not powers of two, so they cannot be combined as
    /// a mask: 1 | 2 gives 3, which reads as StopSkillLogic.
    /// </summary>
    [pbr::OriginalName("eSimpleActionNone")] ESimpleActionNone = 0,
    [pbr::OriginalName("eSimpleActionStopMove")] ESimpleActionStopMove = 1,
    [pbr::OriginalName("eSimpleActionStopChant")] ESimpleActionStopChant = 2,
    [pbr::OriginalName("eSimpleActionStopSkillLogic")] ESimpleActionStopSkillLogic = 3,
  }

  /// <summary>这是value的类型定义</summary>
  public enum SkillAffectValueType {
    /// <summary>冷却时间(ms)定值修正</summary>
    [pbr::OriginalName("SkillCdFixed")] SkillCdFixed = 0,
    /// <summary>冷却时间(ms)百分比修正(/10000)</summary>
    [pbr::OriginalName("SkillCdRatio")] SkillCdRatio = 1,
    /// <summary>伤害百分比固定数值修正(修正设置的伤害百分比)</summary>
    [pbr::OriginalName("SkillDamageRatioFixed")] SkillDamageRatioFixed = 2,
    /// <summary>伤害百分比随机数值修正(系数放大：修正设置的伤害百分比)</summary>
    [pbr::OriginalName("SkillDamageRatioRatio")] SkillDamageRatioRatio = 3,
    /// <summary>最终伤害完全定值修改(修正总伤害)</summary>
    [pbr::OriginalName("SkillDamageFixed")] SkillDamageFixed = 4,
    /// <summary>附加几发子弹</summary>
    [pbr::OriginalName("SkillGunshot")] SkillGunshot = 5,
    /// <summary>触发免消耗概率(/100000)</summary>
    [pbr::OriginalName("SkillCostExemptProb")] SkillCostExemptProb = 6,
    /// <summary>触发免道具概率(/100000)</summary>
    [pbr::OriginalName("SkillItemExemptProb")] SkillItemExemptProb = 7,
    /// <summary>消耗系数(/10000)，先移除</summary>
    [pbr::OriginalName("SkillCostReduceRatio")] SkillCostReduceRatio = 8,
    /// <summary>命中率修改(/100000)，先移除</summary>
    [pbr::OriginalName("SkillHitProb")] SkillHitProb = 9,
    /// <summary>暴击率修改(/100000)</summary>
    [pbr::OriginalName("SkillCriticalProb")] SkillCriticalProb = 10,
    /// <summary>技能最终伤害加成数值(其它数值之后最后加成)</summary>
    [pbr::OriginalName("SkillDamageAdd")] SkillDamageAdd = 11,
    /// <summary>限制技发光持续时间(ms)</summary>
    [pbr::OriginalName("SkillHighlight")] SkillHighlight = 12,
    /// <summary>吟唱时间系数(/100000)</summary>
    [pbr::OriginalName("SkillChantTimeRatio")] SkillChantTimeRatio = 13,
    /// <summary>吟唱时间增加固定值(ms)</summary>
    [pbr::OriginalName("SkillChantTimeFixed")] SkillChantTimeFixed = 14,
    /// <summary>特殊技能范围修改（技能范围修改对范围类为半径，对直线类为直线长度，对矩形为边长）</summary>
    [pbr::OriginalName("SkillModeParam")] SkillModeParam = 15,
    /// <summary>
    /// The low block runs without gaps from 0 to 44. Several entries, such as this one,
    /// SkillTargetMax, SkillShowDmg, SkillCost and SkillRange, have no remark, so nothing here
    /// gives their units.
    /// </summary>
    [pbr::OriginalName("SkillModeParamGrowth")] SkillModeParamGrowth = 16,
    /// <summary>限制技充能持续时间(ms)</summary>
    [pbr::OriginalName("SkillHighlight1")] SkillHighlight1 = 17,
    /// <summary>技能范围修改（技能范围修改对范围类为半径，对直线类为直线长度，对矩形为边长）</summary>
    [pbr::OriginalName("SkillRangeParam1")] SkillRangeParam1 = 18,
    /// <summary>技能范围修改（技能范围修改对范围类为半径，对直线类为直线长度，对矩形为边长）</summary>
    [pbr::OriginalName("SkillRangeParam2")] SkillRangeParam2 = 19,
    /// <summary>技能目标数量上限追加 int32</summary>
    [pbr::OriginalName("SkillTargetMaxExtra")] SkillTargetMaxExtra = 20,
    /// <summary>技能动作持续时间追加 int32(us)</summary>
    [pbr::OriginalName("SkillActionTimeMsExtra")] SkillActionTimeMsExtra = 21,
    /// <summary>技能主动暴击继承伤害提升 int32 /10000</summary>
    [pbr::OriginalName("SkillCriticalInheritRate")] SkillCriticalInheritRate = 22,
    /// <summary>吟唱固定增加时间（how many： 时间类型单位为MS）</summary>
    [pbr::OriginalName("SkillChantFix")] SkillChantFix = 23,
    /// <summary>吟唱变量增加时间（info1： 时间类型单位为MS）</summary>
    [pbr::OriginalName("SkillChantVar")] SkillChantVar = 24,
    /// <summary>最小施法距离 int32</summary>
    [pbr::OriginalName("SkillDistanceMin")] SkillDistanceMin = 25,
    /// <summary>最大施法距离 int32</summary>
    [pbr::OriginalName("SkillDistanceMax")] SkillDistanceMax = 26,
    /// <summary>
    /// SkillTargetMax (27) is separate from SkillTargetMaxExtra (20), whose remark describes it as
    /// an amount added on top of an upper limit.
    /// </summary>
    [pbr::OriginalName("SkillTargetMax")] SkillTargetMax = 27,
    /// <summary>召唤兽动作属性AI走位（how many：服务器功能，这是用来影响召唤兽技能什么时候使用的；how many和几级，技能的额外范围什么的，是另外的属性变化，和职业类似；然后召唤兽技能使用要看召唤兽身上通过召唤技能加载的那些技能对为什么技能使用，召唤兽走位用的哪里的走位还是玩家且走位）</summary>
    [pbr::OriginalName("SkillMovement")] SkillMovement = 28,
    /// <summary>伤害倍率参数1</summary>
    [pbr::OriginalName("SkillDamageParam1")] SkillDamageParam1 = 29,
    /// <summary>伤害倍率参数2</summary>
    [pbr::OriginalName("SkillDamageParam2")] SkillDamageParam2 = 30,
    /// <summary>SkillLogicData是个buffae resid</summary>
    [pbr::OriginalName("SkillLogicData")] SkillLogicData = 31,
    /// <summary>
    /// SkillShowDmg (32) comes just before the two entries marked as abandoned. Those entries still
    /// hold 33 and 34, so those numbers stay taken and cannot be given to new members.
    /// </summary>
    [pbr::OriginalName("SkillShowDmg")] SkillShowDmg = 32,
    /// <summary>BUG630[CSV]职业重制 买量更新对接 2022.05.16 废弃</summary>
    [pbr::OriginalName("SkillBuff1")] SkillBuff1 = 33,
    /// <summary>BUG630[CSV]职业重制 买量更新对接 2022.05.16 废弃</summary>
    [pbr::OriginalName("SkillBuff2")] SkillBuff2 = 34,
    /// <summary>
    /// SkillCost and SkillRange (35, 36) have no remark. SkillRange is separate from
    /// SkillRangeParam1 and SkillRangeParam2 at 18 and 19.
    /// </summary>
    [pbr::OriginalName("SkillCost")] SkillCost = 35,
    [pbr::OriginalName("SkillRange")] SkillRange = 36,
    /// <summary>伤害倍率额外参数（参考 SkillDamageParam{N}，该处只有数值，无公式）</summary>
    [pbr::OriginalName("SkillDamageParamExtra")] SkillDamageParamExtra = 37,
    /// <summary>技能渐进阶段状态 int32arr（对应 EnumSkillStageStates）</summary>
    [pbr::OriginalName("SkillStageStates")] SkillStageStates = 38,
    /// <summary>技能可否使用 int32 1可使用 0都不可使用</summary>
    [pbr::OriginalName("SkillCanUse")] SkillCanUse = 39,
    /// <summary>技能使用等级限制 int32 高于多少级玩家不能装配限制技</summary>
    [pbr::OriginalName("SkillEnableLevel")] SkillEnableLevel = 40,
    /// <summary>动作时间对特殊技的影响 int32 1： 开启(20%增加动作时间等于10%增加攻速)； 0：关闭</summary>
    [pbr::OriginalName("SkillActionTimeInfluence")] SkillActionTimeInfluence = 41,
    /// <summary>动作持续上限ms int32(0-不设上限，单位ms)</summary>
    [pbr::OriginalName("SkillActionUpperLimit")] SkillActionUpperLimit = 42,
    /// <summary>CD繁忙时是否使用内cd</summary>
    [pbr::OriginalName("SkillUseInnerCd")] SkillUseInnerCd = 43,
    /// <summary>技能使用队列主技能,队列编号0-8，同一个痕迹中相同队列只能装配一个，其他队列装配的就仅作为触发器放技能。</summary>
    [pbr::OriginalName("SkillQueue")] SkillQueue = 44,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam1")] SkillSetCsvLogicParam1 = 201,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam2")] SkillSetCsvLogicParam2 = 202,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam3")] SkillSetCsvLogicParam3 = 203,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam4")] SkillSetCsvLogicParam4 = 204,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam5")] SkillSetCsvLogicParam5 = 205,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam6")] SkillSetCsvLogicParam6 = 206,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam7")] SkillSetCsvLogicParam7 = 207,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam8")] SkillSetCsvLogicParam8 = 208,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam9")] SkillSetCsvLogicParam9 = 209,
    /// <summary>真实技能设置哪个Attr1-10中的参数。 附属技能读取Attr1-10中的参数并不进行存储。真实技能填{#}数据来自from字段，附属技能填写{@}数据来自真实技能attr设置字段。</summary>
    [pbr::OriginalName("SkillSetCsvLogicParam10")] SkillSetCsvLogicParam10 = 210,
    /// <summary>占位</summary>
    [pbr::OriginalName("SkillSetCsvLogicParamMax")] SkillSetCsvLogicParamMax = 211,
    /// <summary>通过这里的设置，将取出来的值【乘以】这个设置的倍数，存入参数中。参数1（设置CSV参数）乘以参数2（元素倍数）等于参数3，参数4（设置CSV参数）乘以参数5（元素倍数）等于参数6... 以此类推， 以达到在csv中配置一个参数，可以倍增、减少等计算到另一个参数中。</summary>
    [pbr::OriginalName("SkillComputeCsvLogicParam1")] SkillComputeCsvLogicParam1 = 301,
    /// <summary>通过这里的设置，将取出来的值【乘以】这个设置的倍数，存入参数中。参数1（设置CSV参数）乘以参数2（元素倍数）等于参数3，参数4（设置CSV参数）乘以参数5（元素倍数）等于参数6... 以此类推， 以达到在csv中配置一个参数，可以倍增、减少等计算到另一个参数中。</summary>
    [pbr::OriginalName("SkillComputeCsvLogicParam2")] SkillComputeCsvLogicParam2 = 302,
    /// <summary>通过这里的设置，将取出来的值【乘以】这个设置的倍数，存入参数中。参数1（设置CSV参数）乘以参数2（元素倍数）等于参数3，参数4（设置CSV参数）乘以参数5（元素倍数）等于参数6... 以此类推， 以达到在csv中配置一个参数，可以倍增、减少等计算到另一个参数中。</summary>
    [pbr::OriginalName("SkillComputeCsvLogicParam3")] SkillComputeCsvLogicParam3 = 303,
    /// <summary>
    /// Members 301 to 310 form a block parallel to 201 to 210: param N here has the value 300 + N,
    /// so SkillComputeCsvLogicParam4 is 304. Following the block's remark, entries are read in
    /// threes. Params 1, 2 and 3 mean the value set by param 1 times the multiple in param 2 is
    /// stored into param 3, and params 4, 5 and 6 repeat this.
    /// </summary>
    [pbr::OriginalName("SkillComputeCsvLogicParam4")] SkillComputeCsvLogicParam4 = 304,
    [pbr::OriginalName("SkillComputeCsvLogicParam5")] SkillComputeCsvLogicParam5 = 305,
    [pbr::OriginalName("SkillComputeCsvLogicParam6")] SkillComputeCsvLogicParam6 = 306,
    [pbr::OriginalName("SkillComputeCsvLogicParam7")] SkillComputeCsvLogicParam7 = 307,
    [pbr::OriginalName("SkillComputeCsvLogicParam8")] SkillComputeCsvLogicParam8 = 308,
    [pbr::OriginalName("SkillComputeCsvLogicParam9")] SkillComputeCsvLogicParam9 = 309,
    /// <summary>
    /// SkillComputeCsvLogicParam10 ends the block at 310. The Max entry at 311, like 211 for the
    /// 201 block, is one past the last member, so a loop from 301 up to but not including 311
    /// covers exactly ten values.
    /// </summary>
    [pbr::OriginalName("SkillComputeCsvLogicParam10")] SkillComputeCsvLogicParam10 = 310,
    /// <summary>占位</summary>
    [pbr::OriginalName("SkillComputeCsvLogicParamMax")] SkillComputeCsvLogicParamMax = 311,
  }

  /// <summary>技能加载操作(具体值)</summary>
  public enum SkillLoadOperation {
    /// <summary>
    /// None is 0. These operations are separate values, not bit flags: 1 | 2 gives 3, which reads
    /// as Replace, so combining Load and Unload with OR gives a different operation.
    /// </summary>
    [pbr::OriginalName("SKILL_LOAD_OP_NONE")] SkillLoadOpNone = 0,
    [pbr::OriginalName("SKILL_LOAD_OP_LOAD")] SkillLoadOpLoad = 1,
    [pbr::OriginalName("SKILL_LOAD_OP_UNLOAD")] SkillLoadOpUnload = 2,
    [pbr::OriginalName("SKILL_LOAD_OP_REPLACE")] SkillLoadOpReplace = 3,
  }

  /// <summary>技能槽位类型</summary>
  public enum SkillWheelSlotType {
    /// <summary>
    /// Slot types run from 0 to 14 with no gaps, and None at 0 means no slot. Normal1 to Normal6
    /// take 1 to 6, so a zero-based index i among them maps to the value i + 1; for example, index
    /// 2 is SkillWheelNormal3.
    /// </summary>
    [pbr::OriginalName("SkillWheelNone")] SkillWheelNone = 0,
    [pbr::OriginalName("SkillWheelNormal1")] SkillWheelNormal1 = 1,
    [pbr::OriginalName("SkillWheelNormal2")] SkillWheelNormal2 = 2,
    [pbr::OriginalName("SkillWheelNormal3")] SkillWheelNormal3 = 3,
    [pbr::OriginalName("SkillWheelNormal4")] SkillWheelNormal4 = 4,
    [pbr::OriginalName("SkillWheelNormal5")] SkillWheelNormal5 = 5,
    [pbr::OriginalName("SkillWheelNormal6")] SkillWheelNormal6 = 6,
    /// <summary>
    /// SkillWheelSkillQueue at 7 sits between the normal slots and the mount slots, so the mount
    /// slots are 8 and 9, not 7 and 8.
    /// </summary>
    [pbr::OriginalName("SkillWheelSkillQueue")] SkillWheelSkillQueue = 7,
    [pbr::OriginalName("SkillWheelMount1")] SkillWheelMount1 = 8,
    [pbr::OriginalName("SkillWheelMount2")] SkillWheelMount2 = 9,
    [pbr::OriginalName("SkillWheelExtraSkill1")] SkillWheelExtraSkill1 = 10,
    [pbr::OriginalName("SkillWheelPet")] SkillWheelPet = 11,
    /// <summary>
    /// SkillGamePlay1 to 3 take 12 to 14. Unlike the other members, they leave out Wheel in both
    /// the C# names and the schema names.
    /// </summary>
    [pbr::OriginalName("SkillGamePlay1")] SkillGamePlay1 = 12,
    [pbr::OriginalName("SkillGamePlay2")] SkillGamePlay2 = 13,
    [pbr::OriginalName("SkillGamePlay3")] SkillGamePlay3 = 14,
  }

  /// <summary>套装状态(对应 MSDKCSV/system/outfit.csv ConditionTypeName)</summary>
  public enum SocialOutfitStatus {
    /// <summary>
    /// Lock is 0, so an outfit with no status set reads as locked. The four statuses are contiguous
    /// from 0 to 3.
    /// </summary>
    [pbr::OriginalName("Lock")] Lock = 0,
    [pbr::OriginalName("Condition")] Condition = 1,
    [pbr::OriginalName("TimeLimit")] TimeLimit = 2,
    [pbr::OriginalName("Permanent")] Permanent = 3,
  }

  /// <summary>GM发言权限</summary>
  public enum SpeakAuthorityType {
    /// <summary>
    /// Free is 0, so a default authority reads as Free and not as restricted. This enum has no None
    /// member.
    /// </summary>
    [pbr::OriginalName("Free")] Free = 0,
    [pbr::OriginalName("Manual")] Manual = 1,
    [pbr::OriginalName("Order")] Order = 2,
  }

  /// <summary>
  ///装备大类
  /// </summary>
  public enum StorageHoleCategory {
    /// <summary>
    /// None at 0 lets an unset category mean that no category applies. Equip, CareerSpecial and
    /// WardRobe take 1 to 3.
    /// </summary>
    [pbr::OriginalName("StorageHoleCategory_None")] None = 0,
    [pbr::OriginalName("StorageHoleCategory_Equip")] Equip = 1,
    /// <summary>特殊装备，预留</summary>
    [pbr::OriginalName("StorageHoleCategory_CareerSpecial")] CareerSpecial = 2,
    /// <summary>风采</summary>
    [pbr::OriginalName("StorageHoleCategory_WardRobe")] WardRobe = 3,
  }

  #endregion

}

#endregion Designer generated code
