/*
 * Defines the integer enums of a protobuf message schema in the Romsg namespace: function-call
 * kinds, entity states, equipment slots, error parameter kinds, and friend and chat categories.
 * Each member's number is the value written on the wire. Its OriginalName attribute keeps the
 * schema spelling, which protobuf reflection and JSON formatting use to map between the C# name
 * and the schema name. The enums hold no state and need no call order.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg;

#region Enums
/// <summary>
/// Values are sparse and fall in ranges (1–12, 50s, 70s, 110, 130s, 1000s, 2000s, 7000s, 8000s). A
/// gap such as 3 or 100 has no named member, yet a C# proto3 parser keeps an unknown wire number as
/// that integer instead of rejecting it, so a switch over this type needs a default branch.
/// </summary>
public enum FuncCallType {
  /// <summary>
  /// Zero is the proto3 default, so a field of this type that was never set reads as None.
  /// </summary>
  [pbr::OriginalName("None")] None = 0,
  [pbr::OriginalName("RefreshScript")] RefreshScript = 1,
  [pbr::OriginalName("LuaCommand")] LuaCommand = 2,
  [pbr::OriginalName("UserLogin")] UserLogin = 4,
  [pbr::OriginalName("UserLogout")] UserLogout = 5,
  [pbr::OriginalName("SessionDisconnect")] SessionDisconnect = 6,
  [pbr::OriginalName("InitWorldServer")] InitWorldServer = 10,
  [pbr::OriginalName("AfterInitWorldServer")] AfterInitWorldServer = 11,
  [pbr::OriginalName("UpdateWorldServer")] UpdateWorldServer = 12,
  [pbr::OriginalName("RoleAssetsGet")] RoleAssetsGet = 50,
  [pbr::OriginalName("DbPlayerInfoGet")] DbPlayerInfoGet = 51,
  [pbr::OriginalName("GetRoleGuildId")] GetRoleGuildId = 70,
  [pbr::OriginalName("SetRoleGuildId")] SetRoleGuildId = 71,
  [pbr::OriginalName("SyncGuildToScene")] SyncGuildToScene = 72,
  [pbr::OriginalName("GetRolePos")] GetRolePos = 73,
  [pbr::OriginalName("GetGuildMarkNum")] GetGuildMarkNum = 74,
  [pbr::OriginalName("RoleGuildMarkChange")] RoleGuildMarkChange = 75,
  [pbr::OriginalName("LuaCallBack")] LuaCallBack = 110,
  [pbr::OriginalName("MonoMsg")] MonoMsg = 130,
  [pbr::OriginalName("GetGmCreatePlayerInfo")] GetGmCreatePlayerInfo = 131,
  [pbr::OriginalName("EntityLoaded")] EntityLoaded = 1001,
  /// <summary>
  /// The C# name EntityAitick differs in case from the schema name EntityAITick; JSON output and
  /// reflection use the attribute's spelling, so search the schema by that form.
  /// </summary>
  [pbr::OriginalName("EntityAITick")] EntityAitick = 1002,
  [pbr::OriginalName("EntityDelete")] EntityDelete = 1004,
  [pbr::OriginalName("EntityInitFail")] EntityInitFail = 1006,
  [pbr::OriginalName("OnEnterView")] OnEnterView = 1007,
  [pbr::OriginalName("OnLeaveView")] OnLeaveView = 1008,
  [pbr::OriginalName("EntityFirstCreate")] EntityFirstCreate = 1009,
  /// <summary>
  /// Both flush members change case the same way: EntityFlushDBSucc becomes EntityFlushDbsucc.
  /// </summary>
  [pbr::OriginalName("EntityFlushDBSucc")] EntityFlushDbsucc = 1010,
  [pbr::OriginalName("EntityFlushDBFailed")] EntityFlushDbfailed = 1011,
  [pbr::OriginalName("SceneCreate")] SceneCreate = 2001,
  [pbr::OriginalName("SceneDestroyed")] SceneDestroyed = 2002,
  [pbr::OriginalName("GameCreate")] GameCreate = 2003,
  [pbr::OriginalName("GameDestroy")] GameDestroy = 2004,
  [pbr::OriginalName("OnEnterTrap")] OnEnterTrap = 7001,
  [pbr::OriginalName("OnLeaveTrap")] OnLeaveTrap = 7002,
  [pbr::OriginalName("OnMoveFinish")] OnMoveFinish = 8001,
  [pbr::OriginalName("OnMoveBreak")] OnMoveBreak = 8002,
  [pbr::OriginalName("OnMoveStart")] OnMoveStart = 8003,
  [pbr::OriginalName("OnMoveHit")] OnMoveHit = 8101,
  [pbr::OriginalName("NewMail")] NewMail = 8201,
}
/// <summary>
/// The schema prefix EntityState_ matches the enum name, so it is dropped from the C# names.
/// Invalid = 100 stands apart from 0–7, so a range test such as state &lt;= DeadWatch excludes it.
/// </summary>
public enum EntityState {
  [pbr::OriginalName("EntityState_Alive")] Alive = 0,
  [pbr::OriginalName("EntityState_Dead")] Dead = 1,
  [pbr::OriginalName("EntityState_UnWatch")] UnWatch = 2,
  /// <summary>
  /// The schema spells this SPAWN; only the C# name is Spawn.
  /// </summary>
  [pbr::OriginalName("EntityState_SPAWN")] Spawn = 3,
  [pbr::OriginalName("EntityState_Dying")] Dying = 4,
  [pbr::OriginalName("EntityState_Ghost")] Ghost = 5,
  [pbr::OriginalName("EntityState_DeadHideBody")] DeadHideBody = 6,
  [pbr::OriginalName("EntityState_DeadWatch")] DeadWatch = 7,
  [pbr::OriginalName("EntityState_Invalid")] Invalid = 100,
}
public enum EnumGlobalScenePoint {
  /// <summary>
  /// The schema names are lower camel case, and a JSON formatter writes "unReady" rather than
  /// "UnReady".
  /// </summary>
  [pbr::OriginalName("unReady")] UnReady = 0,
  [pbr::OriginalName("ready")] Ready = 1,
  [pbr::OriginalName("complete")] Complete = 2,
}
/// <summary>
/// With Zero as the only member, every field of this type reads as LeagueLabel unless an unknown
/// number arrives.
/// </summary>
public enum EnumLabelType {
  [pbr::OriginalName("LeagueLabel")] LeagueLabel = 0,
}
/// <summary>
/// Slots 1–7 use the EquipGridType_ prefix and 8–17 the AppearanceGridType_ prefix, with
/// CareerSpecial = 11 placed among the appearance values.
/// </summary>
public enum EquipGridType {
  [pbr::OriginalName("EquipGridType_None")] None = 0,
  [pbr::OriginalName("EquipGridType_MainHand")] MainHand = 1,
  [pbr::OriginalName("EquipGridType_ViceHand")] ViceHand = 2,
  [pbr::OriginalName("EquipGridType_Armor")] Armor = 3,
  [pbr::OriginalName("EquipGridType_Cloak")] Cloak = 4,
  [pbr::OriginalName("EquipGridType_Shoes")] Shoes = 5,
  [pbr::OriginalName("EquipGridType_LeftAccessory")] LeftAccessory = 6,
  [pbr::OriginalName("EquipGridType_RightAccessory")] RightAccessory = 7,
  /// <summary>
  /// AppearanceGridType_ does not match the enum name, so the prefix stays in the C# name.
  /// </summary>
  [pbr::OriginalName("AppearanceGridType_Head")] AppearanceGridTypeHead = 8,
  [pbr::OriginalName("AppearanceGridType_Face")] AppearanceGridTypeFace = 9,
  [pbr::OriginalName("AppearanceGridType_Mouth")] AppearanceGridTypeMouth = 10,
  [pbr::OriginalName("EquipGridType_CareerSpecial")] CareerSpecial = 11,
  [pbr::OriginalName("AppearanceGridType_Clothing")] AppearanceGridTypeClothing = 12,
  [pbr::OriginalName("AppearanceGridType_Back")] AppearanceGridTypeBack = 13,
  [pbr::OriginalName("AppearanceGridType_Mount")] AppearanceGridTypeMount = 14,
  [pbr::OriginalName("AppearanceGridType_Hair")] AppearanceGridTypeHair = 15,
  [pbr::OriginalName("AppearanceGridType_BodyEffects")] AppearanceGridTypeBodyEffects = 16,
  [pbr::OriginalName("AppearanceGridType_Foot")] AppearanceGridTypeFoot = 17,
}
/// <summary>
/// The schema prefix EquipOprType_ differs from the enum name EquipItemOprType, so it is kept, not
/// stripped.
/// </summary>
public enum EquipItemOprType {
  [pbr::OriginalName("EquipOprType_Equip")] EquipOprTypeEquip = 0,
  [pbr::OriginalName("EquipOprType_UnEquip")] EquipOprTypeUnEquip = 1,
}
/// <summary>
/// Same-named members carry different numbers here and in EquipGridType. For example, MainHand is 2
/// here and 1 there, and Armor is 4 here and 3 there, so casting one enum's integer to the other
/// selects a different slot.
/// </summary>
public enum EquipPosType {
  [pbr::OriginalName("EquipPosType_None")] None = 0,
  [pbr::OriginalName("EquipPosType_TwoHand")] TwoHand = 1,
  [pbr::OriginalName("EquipPosType_MainHand")] MainHand = 2,
  [pbr::OriginalName("EquipPosType_ViceHand")] ViceHand = 3,
  [pbr::OriginalName("EquipPosType_Armor")] Armor = 4,
  [pbr::OriginalName("EquipPosType_Cloak")] Cloak = 5,
  [pbr::OriginalName("EquipPosType_Shoes")] Shoes = 6,
  [pbr::OriginalName("EquipPosType_Accessory")] Accessory = 7,
  /// <summary>
  /// CareerSpecial = 11 and None = 0 are the only same-named members whose numbers match in both
  /// equipment enums.
  /// </summary>
  [pbr::OriginalName("EquipPosType_CareerSpecial")] CareerSpecial = 11,
}

/// <summary>
/// No underscore-separated prefix appears, so every C# name keeps ErrorParam. ErrorParamUnknown is
/// the zero default for an unset field.
/// </summary>
public enum ErrorParamType {
  [pbr::OriginalName("ErrorParamUnknown")] ErrorParamUnknown = 0,
  [pbr::OriginalName("ErrorParamString")] ErrorParamString = 1,
  [pbr::OriginalName("ErrorParamTenBoss")] ErrorParamTenBoss = 2,
  [pbr::OriginalName("ErrorParamStringList")] ErrorParamStringList = 3,
  [pbr::OriginalName("ErrorParamItem")] ErrorParamItem = 4,
  /// <summary>
  /// The schema spelling ErrorParamNPC becomes ErrorParamNpc in C#.
  /// </summary>
  [pbr::OriginalName("ErrorParamNPC")] ErrorParamNpc = 5,
  [pbr::OriginalName("ErrorParamMap")] ErrorParamMap = 6,
  [pbr::OriginalName("ErrorParamTask")] ErrorParamTask = 7,
  [pbr::OriginalName("ErrorParamSkill")] ErrorParamSkill = 8,
  [pbr::OriginalName("ErrorParamBuff")] ErrorParamBuff = 9,
  [pbr::OriginalName("ErrorParamTimeDate")] ErrorParamTimeDate = 10,
  [pbr::OriginalName("ErrorParamFunctionId")] ErrorParamFunctionId = 11,
  [pbr::OriginalName("ErrorParamRoleId")] ErrorParamRoleId = 12,
  [pbr::OriginalName("ErrorParamPunishTime")] ErrorParamPunishTime = 13,
}
public enum EscortMarkType {
  [pbr::OriginalName("EscortMarkNone")] EscortMarkNone = 0,
  [pbr::OriginalName("EscortMarkCommander")] EscortMarkCommander = 1,
  [pbr::OriginalName("EscortMarkTeamLeader")] EscortMarkTeamLeader = 2,
}
/// <summary>
/// The schema prefix FastSkillCast_ matches the enum name and is stripped, leaving Normal, Fast and
/// Intelligent.
/// </summary>
public enum FastSkillCast {
  [pbr::OriginalName("FastSkillCast_Normal")] Normal = 0,
  [pbr::OriginalName("FastSkillCast_Fast")] Fast = 1,
  [pbr::OriginalName("FastSkillCast_Intelligent")] Intelligent = 2,
}
public enum FinType {
  [pbr::OriginalName("FinType_NormalClose")] NormalClose = 0,
  /// <summary>
  /// The schema name msgIDNotExist becomes MsgIdnotExist, with lowercase "not", because the ID
  /// capitals are folded.
  /// </summary>
  [pbr::OriginalName("FinType_msgIDNotExist")] MsgIdnotExist = 1,
  [pbr::OriginalName("FinType_firstMsgNotTheSyn")] FirstMsgNotTheSyn = 2,
}
public enum FirstHeartPreTaskState {
  [pbr::OriginalName("FirstHeartPreTaskState_None")] None = 0,
  [pbr::OriginalName("FirstHeartPreTaskState_Accept")] Accept = 1,
}
public enum FirstHeartTaskState {
  [pbr::OriginalName("FirstHeartTaskState_None")] None = 0,
  [pbr::OriginalName("FirstHeartTaskState_Accept")] Accept = 1,
  [pbr::OriginalName("FirstHeartTaskState_GetReward")] GetReward = 2,
}
public enum FlyingDragonProductStatus {
  [pbr::OriginalName("FlyingDragonProductStatusIdle")] Idle = 0,
  [pbr::OriginalName("FlyingDragonProductStatusProduct")] Product = 1,
  [pbr::OriginalName("FlyingDragonProductStatusCeremony")] Ceremony = 2,
}
/// <summary>
/// Only the zero member carries the ForceField prefix; Target and Direction keep their bare schema
/// names.
/// </summary>
public enum ForceFieldType {
  [pbr::OriginalName("ForceFieldNone")] ForceFieldNone = 0,
  [pbr::OriginalName("Target")] Target = 1,
  [pbr::OriginalName("Direction")] Direction = 2,
}
/// <summary>
/// The prefix is stripped, so Join, Leave, Dismiss and Rename share the short names used by other
/// enums. Qualify them with the type name.
/// </summary>
public enum FriendChatGroupNotifyType {
  [pbr::OriginalName("FriendChatGroupNotifyType_None")] None = 0,
  [pbr::OriginalName("FriendChatGroupNotifyType_Join")] Join = 1,
  [pbr::OriginalName("FriendChatGroupNotifyType_Leave")] Leave = 2,
  [pbr::OriginalName("FriendChatGroupNotifyType_Dismiss")] Dismiss = 3,
  [pbr::OriginalName("FriendChatGroupNotifyType_Rename")] Rename = 4,
}
/// <summary>
/// None = 0 means an unset chat type reads as neither Friend nor Group.
/// </summary>
public enum FriendChatType {
  [pbr::OriginalName("FriendChatType_None")] None = 0,
  [pbr::OriginalName("FriendChatType_Friend")] Friend = 1,
  [pbr::OriginalName("FriendChatType_Group")] Group = 2,
}
/// <summary>
/// Zero is None, so Intimacy, Popularity and Charity are read only when a value was explicitly
/// written.
/// </summary>
public enum FriendIntimacyType {
  [pbr::OriginalName("FriendIntimacyType_None")] None = 0,
  [pbr::OriginalName("FriendIntimacyType_Intimacy")] Intimacy = 1,
  [pbr::OriginalName("FriendIntimacyType_Popularity")] Popularity = 2,
  [pbr::OriginalName("FriendIntimacyType_Charity")] Charity = 3,
}
#endregion
