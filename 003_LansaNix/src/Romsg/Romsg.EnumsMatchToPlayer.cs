#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Enums
  /// <summary>
  /// None is 0, so default(MatchReadyStatus) reads as no status; Ready and Cancel are the only
  /// non-zero members.
  /// </summary>
  public enum MatchReadyStatus {
    /// <summary>
    /// (JAVA)无状态, 变为无状态或者等待回复(默认无状态)
    /// </summary>
    [pbr::OriginalName("MatchReadyStatus_None")] None = 0,
    /// <summary>
    /// (JAVA)已准备, 点击已准备
    /// </summary>
    [pbr::OriginalName("MatchReadyStatus_Ready")] Ready = 1,
    /// <summary>
    /// (JAVA)已取消, 点击已取消
    /// </summary>
    [pbr::OriginalName("MatchReadyStatus_Cancel")] Cancel = 2,
  }

  /// <summary>
  /// The C# type is named MatchPunishReason, but every member name and OriginalName keeps the
  /// MatchPunishType prefix. For value 2, for example, JSON text reads
  /// "MatchPunishType_LeaveDungeon" while C# code writes MatchPunishTypeLeaveDungeon.
  /// </summary>
  public enum MatchPunishReason {
    /// <summary>
    ///无惩罚
    /// </summary>
    [pbr::OriginalName("MatchPunishType_None")] MatchPunishTypeNone = 0,
    /// <summary>
    ///拒绝就绪
    /// </summary>
    [pbr::OriginalName("MatchPunishType_ReadyRefuse")] MatchPunishTypeReadyRefuse = 1,
    /// <summary>
    ///退出副本
    /// </summary>
    [pbr::OriginalName("MatchPunishType_LeaveDungeon")] MatchPunishTypeLeaveDungeon = 2,
    /// <summary>
    /// The C# name changes the case of the suffix, so Enum.Parse needs "MatchPunishTypeAfk" while
    /// JSON uses "MatchPunishType_AFK"; both map to 3.
    /// </summary>
    [pbr::OriginalName("MatchPunishType_AFK")] MatchPunishTypeAfk = 3,
  }

  /// <summary>
  /// Members run 0 to 2 with no gap, and NotPass is default(MultiDungeonFirstPassState).
  /// </summary>
  public enum MultiDungeonFirstPassState {
    [pbr::OriginalName("MultiDungeonFirstPassState_NotPass")] NotPass = 0,
    [pbr::OriginalName("MultiDungeonFirstPassState_JustPass")] JustPass = 1,
    [pbr::OriginalName("MultiDungeonFirstPassState_PassLongTime")] PassLongTime = 2,
  }

  /// <summary>
  /// 运动类型
  /// </summary>
  public enum MovementType {
    /// <summary>
    /// MoveTypeNone holds 0, so an unassigned MovementType reads as MoveTypeNone rather than
    /// MoveTypeWalk. The real types are 0 through 7 and MoveTypeMax at 8 sits one past the last, so
    /// a check such as value &lt; MoveTypeMax admits 0 to 7 and refuses 8 or above.
    /// </summary>
    [pbr::OriginalName("MoveTypeNone")] MoveTypeNone = 0,
    [pbr::OriginalName("MoveTypeWalk")] MoveTypeWalk = 1,
    [pbr::OriginalName("MoveTypeMove")] MoveTypeMove = 2,
    [pbr::OriginalName("MoveTypeAroundPoint")] MoveTypeAroundPoint = 3,
    [pbr::OriginalName("MoveTypeAroundObject")] MoveTypeAroundObject = 4,
    [pbr::OriginalName("MoveTypeTrace")] MoveTypeTrace = 5,
    /// <summary>
    /// 阿基米德螺线
    /// </summary>
    [pbr::OriginalName("MoveTypeArchimedeanSpiral")] MoveTypeArchimedeanSpiral = 6,
    /// <summary>
    /// 等角螺线
    /// </summary>
    [pbr::OriginalName("MoveTypeEquiangularSpiral")] MoveTypeEquiangularSpiral = 7,
    /// <summary>
    ///最大移动类型
    /// </summary>
    [pbr::OriginalName("MoveTypeMax")] MoveTypeMax = 8,
  }

  /// <summary>
  /// 运动中生物和物体的互动类型
  /// </summary>
  public enum MovementTransitionType {
    /// <summary>
    /// Members run from 0 to 12 with no gap, and MoveTransNormal at 0 is the default. On every
    /// member OriginalName equals the C# name, so JSON text and Enum.Parse use the same string, for
    /// example "MoveTransFreeFall" for 11.
    /// </summary>
    [pbr::OriginalName("MoveTransNormal")] MoveTransNormal = 0,
    [pbr::OriginalName("MoveTransResetPos")] MoveTransResetPos = 1,
    [pbr::OriginalName("MoveTransForceTeleport")] MoveTransForceTeleport = 2,
    [pbr::OriginalName("MoveTransServerControl")] MoveTransServerControl = 3,
    [pbr::OriginalName("MoveTransBlockPush")] MoveTransBlockPush = 4,
    [pbr::OriginalName("MoveTransJumpWall")] MoveTransJumpWall = 5,
    [pbr::OriginalName("MoveTransFallDown")] MoveTransFallDown = 6,
    [pbr::OriginalName("MoveTransBeCarriedMove")] MoveTransBeCarriedMove = 7,
    [pbr::OriginalName("MoveTransFlyUp")] MoveTransFlyUp = 8,
    [pbr::OriginalName("MoveTransLanding")] MoveTransLanding = 9,
    [pbr::OriginalName("MoveTransCollectionDrop")] MoveTransCollectionDrop = 10,
    [pbr::OriginalName("MoveTransFreeFall")] MoveTransFreeFall = 11,
    /// <summary>
    /// 12 is the highest value. A larger number cast to this type keeps its integer but has no
    /// name, so ToString returns the digits and Enum.IsDefined returns false.
    /// </summary>
    [pbr::OriginalName("MoveTransFixClientLand")] MoveTransFixClientLand = 12,
  }

  /// <summary>
  /// 系统消息来源
  /// </summary>
  public enum MsgSource {
    /// <summary>
    /// OriginalName keeps a lowercase suffix, for example "MsgSource_gm" for Gm and "MsgSource_npc"
    /// for Npc. JSON output uses that exact text, while C# code uses the Pascal-case names.
    /// </summary>
    [pbr::OriginalName("MsgSource_none")] None = 0,
    [pbr::OriginalName("MsgSource_gm")] Gm = 1,
    /// <summary>
    ///固定消息 由服务器配置, 每隔一定时间发送给客户端
    /// </summary>
    [pbr::OriginalName("MsgSource_system")] System = 2,
    [pbr::OriginalName("MsgSource_player")] Player = 3,
    [pbr::OriginalName("MsgSource_npc")] Npc = 4,
  }

  /// <summary>
  /// Total is 0 and so is the default; the other four rank types follow at 1 to 4 with no gap.
  /// </summary>
  public enum MVPRankType {
    [pbr::OriginalName("MVPRankType_Total")] Total = 0,
    [pbr::OriginalName("MVPRankType_Attack")] Attack = 1,
    [pbr::OriginalName("MVPRankType_BeAttack")] BeAttack = 2,
    [pbr::OriginalName("MVPRankType_Cure")] Cure = 3,
    [pbr::OriginalName("MVPRankType_Dead")] Dead = 4,
  }

  /// <summary>
  /// Values jump from 2 straight to 6 for Reborn. Because 3, 4 and 5 have no member, a 3 cast to
  /// MVP_STATE has no name and fails Enum.IsDefined.
  /// </summary>
  public enum MVP_STATE {
    [pbr::OriginalName("MVP_STATE_INVALID")] Invalid = 0,
    [pbr::OriginalName("MVP_STATE_BORN")] Born = 1,
    [pbr::OriginalName("MVP_STATE_DEAD")] Dead = 2,
    [pbr::OriginalName("MVP_STATE_REBORN")] Reborn = 6,
  }

  /// <summary>
  /// Invalid is 0 and so is the default, and the award kinds run 1 to 5 with no gap. The type keeps
  /// its underscored name while the members drop the MVP_AWARD_TYPE_ prefix; only OriginalName
  /// keeps that prefix.
  /// </summary>
  public enum MVP_AWARD_TYPE {
    [pbr::OriginalName("MVP_AWARD_TYPE_INVALID")] Invalid = 0,
    [pbr::OriginalName("MVP_AWARD_TYPE_FIRST")] First = 1,
    [pbr::OriginalName("MVP_AWARD_TYPE_END")] End = 2,
    [pbr::OriginalName("MVP_AWARD_TYPE_JOIN")] Join = 3,
    [pbr::OriginalName("MVP_AWARD_TYPE_TEAM")] Team = 4,
    [pbr::OriginalName("MVP_AWARD_TYPE_PROBABILITY")] Probability = 5,
  }

  /// <summary>
  /// Numbers run 0 to 19 with no gap, and None is the default. Renaming a C# member changes neither
  /// its wire value nor its JSON text, because those come from the number and the OriginalName
  /// string. Changing either of those makes data already written read back differently.
  /// </summary>
  public enum ManifestType {
    [pbr::OriginalName("ManifestTypeNone")] None = 0,
    [pbr::OriginalName("ManifestTypeFloat")] Float = 1,
    [pbr::OriginalName("ManifestTypeCommon")] Common = 2,
    [pbr::OriginalName("ManifestTypeEquipment")] Equipment = 3,
    [pbr::OriginalName("ManifestTypeCard")] Card = 4,
    [pbr::OriginalName("ManifestTypeNewer")] Newer = 5,
    [pbr::OriginalName("ManifestTypeGrowth")] Growth = 6,
    [pbr::OriginalName("ManifestTypeSeason")] Season = 7,
    [pbr::OriginalName("ManifestTypeDrop")] Drop = 8,
    /// <summary>
    /// The three OnePiece members sit together at 9, 10 and 11. Their C# names drop the
    /// ManifestType prefix that OriginalName keeps, so "ManifestTypeOnePieceSuperBox" in JSON is
    /// OnePieceSuperBox in C#.
    /// </summary>
    [pbr::OriginalName("ManifestTypeOnePieceCommonBox")] OnePieceCommonBox = 9,
    [pbr::OriginalName("ManifestTypeOnePieceSuperBox")] OnePieceSuperBox = 10,
    [pbr::OriginalName("ManifestTypeOnePieceGift")] OnePieceGift = 11,
    [pbr::OriginalName("ManifestTypeChickenRank")] ChickenRank = 12,
    [pbr::OriginalName("ManifestTypeUnlockAppearance")] UnlockAppearance = 13,
    [pbr::OriginalName("ManifestTypeMiniGame")] MiniGame = 14,
    [pbr::OriginalName("ManifestTypeJourneyNodeAward")] JourneyNodeAward = 15,
    [pbr::OriginalName("ManifestTypeSeasonEveChapter")] SeasonEveChapter = 16,
    [pbr::OriginalName("ManifestTypeSeasonActivity")] SeasonActivity = 17,
    [pbr::OriginalName("ManifestTypeRunRing")] RunRing = 18,
    [pbr::OriginalName("ManifestTypeBattlePass")] BattlePass = 19,
  }

  /// <summary>
  /// OriginalName here has no prefix, so JSON text is the bare member name, for example "Payment"
  /// for 2. Normal at 0 is the default.
  /// </summary>
  public enum MailImportantTypeEnum {
    [pbr::OriginalName("Normal")] Normal = 0,
    [pbr::OriginalName("Important")] Important = 1,
    [pbr::OriginalName("Payment")] Payment = 2,
  }

  /// <summary>
  /// Invalid at 0 is the default and End at 4 sits one past Guild, so the real categories are 1 to
  /// 3. A check such as value &gt; Invalid &amp;&amp; value &lt; End admits exactly System, Person
  /// and Guild.
  /// </summary>
  public enum MailCategoryTypeEnum {
    /// <summary>
    /// 无效
    /// </summary>
    [pbr::OriginalName("Invalid")] Invalid = 0,
    [pbr::OriginalName("System")] System = 1,
    [pbr::OriginalName("Person")] Person = 2,
    [pbr::OriginalName("Guild")] Guild = 3,
    /// <summary>
    /// 类型上限
    /// </summary>
    [pbr::OriginalName("End")] End = 4,
  }

  /// <summary>
  /// Min at 0 is the default and names no operation kind; Switch, Thresholds and Medicine at 1 to 3
  /// are the only non-zero members.
  /// </summary>
  public enum MedicineAutoUseOpType {
    [pbr::OriginalName("MEDICINE_AUTOUSE_OP_TYPE_MIN")] Min = 0,
    [pbr::OriginalName("MEDICINE_AUTOUSE_OP_TYPE_SWITCH")] Switch = 1,
    [pbr::OriginalName("MEDICINE_AUTOUSE_OP_TYPE_THRESHOLDS")] Thresholds = 2,
    [pbr::OriginalName("MEDICINE_AUTOUSE_OP_TYPE_MEDICINE")] Medicine = 3,
  }

  /// <summary>
  /// Min at 0 is the default; Hp at 1 and Sp at 2 are the only non-zero kinds.
  /// </summary>
  public enum MedicineAutoUseType {
    [pbr::OriginalName("MEDICINE_AUTOUSE_TYPE_MIN")] Min = 0,
    [pbr::OriginalName("MEDICINE_AUTOUSE_TYPE_HP")] Hp = 1,
    [pbr::OriginalName("MEDICINE_AUTOUSE_TYPE_SP")] Sp = 2,
  }

  /// <summary>
  /// 小地图交互类型
  /// </summary>
  public enum MiniMapInfoSpecialType {
    /// <summary>
    /// 什么也没有
    /// </summary>
    [pbr::OriginalName("SpecialTypeNone")] SpecialTypeNone = 0,
    /// <summary>
    /// 镖车
    /// </summary>
    [pbr::OriginalName("SpecialTypeEscortCart")] SpecialTypeEscortCart = 1,
  }

  /// <summary>
  /// MoverAngle, MoverBlock and MoverRotate all start at 0. A value left unassigned therefore reads
  /// as angle None, block Ignore and rotate None.
  /// </summary>
  public enum MoverAngle {
    [pbr::OriginalName("MoverAngle_None")] None = 0,
    [pbr::OriginalName("MoverAngle_Fix")] Fix = 1,
    [pbr::OriginalName("MoverAngle_FollowFacing")] FollowFacing = 2,
  }

  public enum MoverBlock {
    [pbr::OriginalName("MoverBlock_Ignore")] Ignore = 0,
    [pbr::OriginalName("MoverBlock_Block")] Block = 1,
    [pbr::OriginalName("MoverBlock_Stop")] Stop = 2,
    /// <summary>
    /// OriginalName keeps the lowercase "MoverBlock_slip" though the C# member is Slip, so in JSON
    /// this name differs in case from the other MoverBlock names.
    /// </summary>
    [pbr::OriginalName("MoverBlock_slip")] Slip = 3,
  }

  public enum MoverRotate {
    [pbr::OriginalName("MoverRotate_None")] None = 0,
    [pbr::OriginalName("MoverRotate_Angular")] Angular = 1,
    [pbr::OriginalName("MoverRotate_Line")] Line = 2,
  }

  /// <summary>
  /// Numbers run 0 to 14 with no gap, and OpeNone is the default. C# names drop the underscores, so
  /// "Ope_Edit_NickName" in JSON is OpeEditNickName in C#.
  /// </summary>
  public enum OpeType {
    [pbr::OriginalName("Ope_None")] OpeNone = 0,
    [pbr::OriginalName("Ope_Agree")] OpeAgree = 1,
    [pbr::OriginalName("Ope_Reject")] OpeReject = 2,
    [pbr::OriginalName("Ope_Kick")] OpeKick = 3,
    [pbr::OriginalName("Ope_Apply")] OpeApply = 4,
    [pbr::OriginalName("Ope_Edit_NickName")] OpeEditNickName = 5,
    [pbr::OriginalName("Ope_Leave")] OpeLeave = 6,
    [pbr::OriginalName("Ope_Invite")] OpeInvite = 7,
    [pbr::OriginalName("Ope_Agree_Apply")] OpeAgreeApply = 8,
    [pbr::OriginalName("Ope_Change_Owner")] OpeChangeOwner = 9,
    [pbr::OriginalName("Ope_Change_Recruit")] OpeChangeRecruit = 10,
    [pbr::OriginalName("Ope_Helper_Apply")] OpeHelperApply = 11,
    [pbr::OriginalName("Ope_Helper_Cancel")] OpeHelperCancel = 12,
    [pbr::OriginalName("Ope_TakenLevelUpReward")] OpeTakenLevelUpReward = 13,
    [pbr::OriginalName("Ope_CancelApply")] OpeCancelApply = 14,
  }

  /// <summary>
  /// The enum has no Flags attribute and its values are consecutive integers, so each number names
  /// a single restriction. Combining members with | lands on another member: EObjectForbiddenSelect
  /// (1) | EObjectForbiddenEnemySelect (2) gives 3, which is EObjectForbiddenWalk.
  /// </summary>
  public enum ObjectForbidden {
    /// <summary>
    /// EObjectForbiddenNone at 0 is the default, and the members run 0 to 27 with no gap.
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenNone")] EObjectForbiddenNone = 0,
    /// <summary>
    /// 禁止选中
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenSelect")] EObjectForbiddenSelect = 1,
    /// <summary>
    /// 禁止被敌对选中（锁定）
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenEnemySelect")] EObjectForbiddenEnemySelect = 2,
    /// <summary>
    /// 禁止移动（客户端禁止位移）
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenWalk")] EObjectForbiddenWalk = 3,
    /// <summary>
    /// 禁止使用技能，包含本体与被动技能触发
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenCastSkill")] EObjectForbiddenCastSkill = 4,
    /// <summary>
    /// 禁止使用普通攻击（战斗状态使用技能）
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenNormalAttack")] EObjectForbiddenNormalAttack = 5,
    /// <summary>
    /// 禁止添加buff
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenAddBuff")] EObjectForbiddenAddBuff = 6,
    /// <summary>
    /// 禁止添加Debuff
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenAddDeBuff")] EObjectForbiddenAddDeBuff = 7,
    /// <summary>
    /// 禁止加血
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenHeal")] EObjectForbiddenHeal = 8,
    /// <summary>
    /// 禁止受到伤害
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenDamage")] EObjectForbiddenDamage = 9,
    /// <summary>
    /// 禁止受到击退
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenRepel")] EObjectForbiddenRepel = 10,
    /// <summary>
    /// 禁止目标锁定
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenEnemyLock")] EObjectForbiddenEnemyLock = 11,
    /// <summary>
    /// 禁止使用道具
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenUseItem")] EObjectForbiddenUseItem = 12,
    /// <summary>
    /// 禁止改变朝向
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenFace")] EObjectForbiddenFace = 13,
    /// <summary>
    /// 禁止吟唱技能
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenSkillChant")] EObjectForbiddenSkillChant = 14,
    /// <summary>
    /// 禁止技能逻辑
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenSkillLogic")] EObjectForbiddenSkillLogic = 15,
    /// <summary>
    /// 禁止被复活
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenRevive")] EObjectForbiddenRevive = 16,
    /// <summary>
    /// 禁止消失
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenRemove")] EObjectForbiddenRemove = 17,
    /// <summary>
    /// EObjectForbiddenUseSkill (18) is a separate member from EObjectForbiddenCastSkill (4). The
    /// two numbers are distinct, and nothing in this enum links one to the other.
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenUseSkill")] EObjectForbiddenUseSkill = 18,
    [pbr::OriginalName("eObjectForbiddenInteractive")] EObjectForbiddenInteractive = 19,
    /// <summary>
    /// 禁止在吟唱时被打断
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenInterruptSkillChant")] EObjectForbiddenInterruptSkillChant = 20,
    /// <summary>
    /// At 21 this pairs by name with EObjectForbiddenInterruptSkillChant at 20, just as
    /// EObjectForbiddenSkillLogic at 15 pairs with EObjectForbiddenSkillChant at 14.
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenInterruptSkillLogic")] EObjectForbiddenInterruptSkillLogic = 21,
    /// <summary>
    /// 禁止使用治疗类技能
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenCastHealSkill")] EObjectForbiddenCastHealSkill = 22,
    /// <summary>
    /// 禁止被友方目标选中
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenFriendSelect")] EObjectForbiddenFriendSelect = 23,
    /// <summary>
    /// 禁止使用药水
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenItemHeal")] EObjectForbiddenItemHeal = 24,
    /// <summary>
    /// 禁止受击动画
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenHitReaction")] EObjectForbiddenHitReaction = 25,
    /// <summary>
    /// 禁止生物升空
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenFly")] EObjectForbiddenFly = 26,
    /// <summary>
    /// 禁止战斗复活
    /// </summary>
    [pbr::OriginalName("eObjectForbiddenBattleRevive")] EObjectForbiddenBattleRevive = 27,
  }

  /// <summary>
  /// 玩家状态
  /// </summary>
  public enum ObjectState {
    /// <summary>
    /// 没有
    /// </summary>
    [pbr::OriginalName("eObjectStateNone")] EObjectStateNone = 0,
    /// <summary>
    /// Like ObjectForbidden, ObjectState is a list of numbers and not flags: EObjectStateRigidity
    /// (1) | EObjectStateInvisible (2) is 3, which is EObjectStateHitFly. EObjectStateNone at 0 is
    /// the default.
    /// </summary>
    [pbr::OriginalName("eObjectStateRigidity")] EObjectStateRigidity = 1,
    [pbr::OriginalName("eObjectStateInvisible")] EObjectStateInvisible = 2,
    /// <summary>
    /// 击飞
    /// </summary>
    [pbr::OriginalName("eObjectStateHitFly")] EObjectStateHitFly = 3,
    /// <summary>
    /// 【服务器设置】击退
    /// </summary>
    [pbr::OriginalName("eObjectStateHitRepel")] EObjectStateHitRepel = 4,
    /// <summary>
    /// 技能移动 
    /// </summary>
    [pbr::OriginalName("eObjectStateSkillMoving")] EObjectStateSkillMoving = 5,
    /// <summary>
    /// 【增加类型】隐身，但有效果
    /// </summary>
    [pbr::OriginalName("eObjectStateInvisibleHaveEffect")] EObjectStateInvisibleHaveEffect = 6,
    /// <summary>
    /// C# changes the case of the capital run, so "eObjectStateGVGCrystal" in JSON becomes
    /// EObjectStateGvgcrystal here, and a text search for the JSON name will not find the member.
    /// The same holds for SMIdle, SMEmojiPlay and GVGCrystalOutburst.
    /// </summary>
    [pbr::OriginalName("eObjectStateGVGCrystal")] EObjectStateGvgcrystal = 7,
    /// <summary>
    /// 【增加类型】不能被击退（服务器）
    /// </summary>
    [pbr::OriginalName("eObjectStateCanNotRepel")] EObjectStateCanNotRepel = 8,
    /// <summary>
    /// 【增加类型】 玩家可以控制 不能行动
    /// </summary>
    [pbr::OriginalName("eObjectStateCanNotMove")] EObjectStateCanNotMove = 9,
    /// <summary>
    /// 【增加类型】 玩家可以控制 不能施放技能
    /// </summary>
    [pbr::OriginalName("eObjectStateCanNotSkill")] EObjectStateCanNotSkill = 10,
    /// <summary>
    /// 冰冻
    /// </summary>
    [pbr::OriginalName("eObjectStateFreeze")] EObjectStateFreeze = 11,
    /// <summary>
    /// 石化
    /// </summary>
    [pbr::OriginalName("eObjectStateStone")] EObjectStateStone = 12,
    [pbr::OriginalName("eObjectStateSMIdle")] EObjectStateSmidle = 13,
    [pbr::OriginalName("eObjectStateSMEmojiPlay")] EObjectStateSmemojiPlay = 14,
    /// <summary>
    /// 技能吟唱
    /// </summary>
    [pbr::OriginalName("eObjectStateSkillChant")] EObjectStateSkillChant = 15,
    /// <summary>
    /// 战斗状态
    /// </summary>
    [pbr::OriginalName("eObjectStateBattling")] EObjectStateBattling = 16,
    /// <summary>
    /// 帧动画　准备中 其他玩家可以触发
    /// </summary>
    [pbr::OriginalName("eObjectStateSMEmojiPlayPrepare")] EObjectStateSmemojiPlayPrepare = 17,
    /// <summary>
    /// 眩晕
    /// </summary>
    [pbr::OriginalName("eObjectStateStun")] EObjectStateStun = 18,
    /// <summary>
    /// 睡眠
    /// </summary>
    [pbr::OriginalName("eObjectStateSleep")] EObjectStateSleep = 19,
    /// <summary>
    /// 沉默
    /// </summary>
    [pbr::OriginalName("eObjectStateSilence")] EObjectStateSilence = 20,
    /// <summary>
    /// 丁达尔
    /// </summary>
    [pbr::OriginalName("eObjectStateDing")] EObjectStateDing = 21,
    /// <summary>
    /// 免疫牵制（击飞、击退、拉近）
    /// </summary>
    [pbr::OriginalName("eObjectStateImmuneEndure")] EObjectStateImmuneEndure = 22,
    /// <summary>
    /// 免疫控制（冰冻、石化）
    /// </summary>
    [pbr::OriginalName("eObjectStateImmuneControl")] EObjectStateImmuneControl = 23,
    /// <summary>
    /// 免疫Debuff（减速、眩晕、冻住、石化、沉默、等）
    /// </summary>
    [pbr::OriginalName("eObjectStateImmuneDebuff")] EObjectStateImmuneDebuff = 24,
    /// <summary>
    /// 无敌
    /// </summary>
    [pbr::OriginalName("eObjectStateInvincible")] EObjectStateInvincible = 25,
    [pbr::OriginalName("eObjectStateCanNotSelect")] EObjectStateCanNotSelect = 26,
    [pbr::OriginalName("eObjectStateCanNotSelectFriend")] EObjectStateCanNotSelectFriend = 27,
    /// <summary>
    /// 交互状态
    /// </summary>
    [pbr::OriginalName("eObjectStateInteract")] EObjectStateInteract = 28,
    /// <summary>
    /// 载具 驾驶员
    /// </summary>
    [pbr::OriginalName("eObjectStateVehicleDriver")] EObjectStateVehicleDriver = 29,
    /// <summary>
    /// 载具 炮手
    /// </summary>
    [pbr::OriginalName("eObjectStateVehicleShooter")] EObjectStateVehicleShooter = 30,
    /// <summary>
    /// 载具 乘客
    /// </summary>
    [pbr::OriginalName("eObjectStateVehiclePassenger")] EObjectStateVehiclePassenger = 31,
    /// <summary>
    /// 观察其它玩家
    /// </summary>
    [pbr::OriginalName("eObjectStateWatchOtherPlayer")] EObjectStateWatchOtherPlayer = 32,
    /// <summary>
    /// 静坐冥想
    /// </summary>
    [pbr::OriginalName("eObjectStateMeditate")] EObjectStateMeditate = 33,
    /// <summary>
    /// 吟唱状态
    /// </summary>
    [pbr::OriginalName("eObjectStateChant")] EObjectStateChant = 34,
    /// <summary>
    /// 固定面向
    /// </summary>
    [pbr::OriginalName("eObjectStateFixedDir")] EObjectStateFixedDir = 35,
    [pbr::OriginalName("eObjectStateMaskFace")] EObjectStateMaskFace = 36,
    /// <summary>
    /// 炮台
    /// </summary>
    [pbr::OriginalName("eObjectStateOnCannon")] EObjectStateOnCannon = 37,
    /// <summary>
    /// 强制击飞，无视免疫牵制 
    /// </summary>
    [pbr::OriginalName("eObjectStateForceHitFly")] EObjectStateForceHitFly = 38,
    /// <summary>
    /// 强制击退，无视免疫牵制
    /// </summary>
    [pbr::OriginalName("eObjectStateForceHitRepel")] EObjectStateForceHitRepel = 39,
    /// <summary>
    /// 强制冰冻，无视免疫控制
    /// </summary>
    [pbr::OriginalName("eObjectStateForceFreeze")] EObjectStateForceFreeze = 40,
    /// <summary>
    /// 强制石化，无视免疫控制
    /// </summary>
    [pbr::OriginalName("eObjectStateForcePetrified")] EObjectStateForcePetrified = 41,
    /// <summary>
    /// 强制眩晕，无视免疫debuff
    /// </summary>
    [pbr::OriginalName("eObjectStateForceStun")] EObjectStateForceStun = 42,
    /// <summary>
    /// 升空
    /// </summary>
    [pbr::OriginalName("eObjectStateFly")] EObjectStateFly = 43,
    [pbr::OriginalName("eObjectStateGVGCrystalOutburst")] EObjectStateGvgcrystalOutburst = 44,
    /// <summary>
    /// 【增加类型】玩家可以控制 不能行动和施放技能
    /// </summary>
    [pbr::OriginalName("eObjectStatePlotSpecial")] EObjectStatePlotSpecial = 45,
    /// <summary>
    /// From EObjectStateNone through EObjectStateChatTyping the values run 0 to 48 with no gap.
    /// </summary>
    [pbr::OriginalName("eObjectStateStunOsiris")] EObjectStateStunOsiris = 46,
    /// <summary>
    /// 坐骑休闲动作
    /// </summary>
    [pbr::OriginalName("eObjectStateLeisureMount")] EObjectStateLeisureMount = 47,
    /// <summary>
    /// 正在聊天
    /// </summary>
    [pbr::OriginalName("eObjectStateChatTyping")] EObjectStateChatTyping = 48,
    /// <summary>
    /// After 48 the numbers jump to 88 and 89. Any value from 49 through 87 cast to ObjectState has
    /// no name, and ToString prints it as digits.
    /// </summary>
    [pbr::OriginalName("eObjectStateCanNotFace")] EObjectStateCanNotFace = 88,
    [pbr::OriginalName("eObjectStateCanNotRevive")] EObjectStateCanNotRevive = 89,
  }

  /// <summary>
  /// Values 0 to 5 are consecutive, then Currency sits at 20 and CareerSpecial at 100. An array
  /// indexed by PackType would need 101 slots to reach CareerSpecial.
  /// </summary>
  public enum PackType {
    [pbr::OriginalName("PackType_None")] None = 0,
    [pbr::OriginalName("PackType_Item")] Item = 1,
    [pbr::OriginalName("PackType_Equip")] Equip = 2,
    [pbr::OriginalName("PackType_Card")] Card = 3,
    [pbr::OriginalName("PackType_Totem")] Totem = 4,
    [pbr::OriginalName("PackType_Emblem")] Emblem = 5,
    [pbr::OriginalName("PackType_Currency")] Currency = 20,
    [pbr::OriginalName("PackType_CareerSpecial")] CareerSpecial = 100,
  }

  /// <summary>
  /// The type name keeps its underscore while the members carry the full PetStateSource prefix.
  /// PetStateSourceNone at 0 is the default.
  /// </summary>
  public enum PetStateSource_Type {
    [pbr::OriginalName("PetStateSource_None")] PetStateSourceNone = 0,
    [pbr::OriginalName("PetStateSource_SetUp")] PetStateSourceSetUp = 1,
    [pbr::OriginalName("PetStateSource_Support")] PetStateSourceSupport = 2,
  }

  /// <summary>
  /// BanTypeNone at 0 is the default. Each OriginalName matches its C# name exactly, so JSON writes
  /// "AccountLogin", "RoleChat" and so on.
  /// </summary>
  public enum PlayerBanType {
    [pbr::OriginalName("BanTypeNone")] BanTypeNone = 0,
    [pbr::OriginalName("AccountLogin")] AccountLogin = 1,
    [pbr::OriginalName("RoleLogin")] RoleLogin = 2,
    [pbr::OriginalName("RoleChat")] RoleChat = 3,
    [pbr::OriginalName("RoleKick")] RoleKick = 4,
  }

  /// <summary>
  /// OfflinePing holds 0, not a None member, so default(PlayerOfflineMsgID) and any unassigned
  /// value read as OfflinePing. Members run 0 to 22 with no gap.
  /// </summary>
  public enum PlayerOfflineMsgID {
    [pbr::OriginalName("OfflinePing")] OfflinePing = 0,
    /// <summary>
    /// OriginalName "GMT" becomes Gmt in C#, so the JSON text and the C# name differ in case.
    /// </summary>
    [pbr::OriginalName("GMT")] Gmt = 1,
    [pbr::OriginalName("Push")] Push = 2,
    [pbr::OriginalName("BarRoom")] BarRoom = 3,
    [pbr::OriginalName("Genre")] Genre = 4,
    [pbr::OriginalName("DeleteGenre")] DeleteGenre = 5,
    [pbr::OriginalName("TaskProgress")] TaskProgress = 6,
    /// <summary>
    /// 攻城战结算->攻城战的类型与结果
    /// </summary>
    [pbr::OriginalName("SiegeSettlement")] SiegeSettlement = 7,
    /// <summary>
    /// 拍卖分红
    /// </summary>
    [pbr::OriginalName("GuildAuctionBonus")] GuildAuctionBonus = 8,
    /// <summary>
    /// 防止收到礼物的时候没有公告
    /// </summary>
    [pbr::OriginalName("Trade")] Trade = 9,
    /// <summary>
    /// 申请状态变更通知
    /// </summary>
    [pbr::OriginalName("TradeApproval")] TradeApproval = 10,
    /// <summary>
    /// 拍卖拥有
    /// </summary>
    [pbr::OriginalName("GuildAuctionOwner")] GuildAuctionOwner = 11,
    /// <summary>
    /// 商城勇者战场冠军
    /// </summary>
    [pbr::OriginalName("BattleGloryRank")] BattleGloryRank = 12,
    /// <summary>
    /// 静默公会发送全服公告
    /// </summary>
    [pbr::OriginalName("SendReward")] SendReward = 13,
    /// <summary>
    /// 交易所发货 此时若铃铛已发则不走邮件
    /// </summary>
    [pbr::OriginalName("TradeSendReward")] TradeSendReward = 14,
    /// <summary>
    /// 竞拍
    /// </summary>
    [pbr::OriginalName("AuctionJoinBiddingHistory")] AuctionJoinBiddingHistory = 15,
    [pbr::OriginalName("FriendChatGroup")] FriendChatGroup = 16,
    [pbr::OriginalName("FriendGiftSend")] FriendGiftSend = 17,
    /// <summary>
    /// 战队变更
    /// </summary>
    [pbr::OriginalName("TeamIdChanged")] TeamIdChanged = 18,
    /// <summary>
    /// The next free number is 23. If an existing number is given to a new member, data already
    /// written with that number reads back as the new name.
    /// </summary>
    [pbr::OriginalName("TradeStrategyOrder")] TradeStrategyOrder = 19,
    /// <summary>
    /// 系统开关
    /// </summary>
    [pbr::OriginalName("SystemSwitch")] SystemSwitch = 20,
    /// <summary>
    /// 商城赠送
    /// </summary>
    [pbr::OriginalName("ShopPresent")] ShopPresent = 21,
    /// <summary>
    /// gm设置位置 物品 及日志
    /// </summary>
    [pbr::OriginalName("GmtSetPosition")] GmtSetPosition = 22,
  }

  #endregion

}

#endregion Designer generated code
