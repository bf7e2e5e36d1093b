#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
/// <summary>
///*
///消息/协议号定义
/// </summary>
public enum MSG_Type {
  /// <summary>
  /// Zero is the default value, so a MSG_Type field that was never set reads back as TtNone. In
  /// proto3 the first declared value must be 0, so this member has to stay first and keep that
  /// number. The C# name comes from "TT_None" by splitting on underscores, upper-casing the first
  /// letter of each part and lower-casing the rest: TT becomes Tt and None stays None, giving
  /// TtNone. Every other name below follows this same rule.
  /// </summary>
  [pbr::OriginalName("TT_None")] TtNone = 0,
  /// <summary>
  /// Protobuf writes an enum field as a varint holding 7 bits per byte. Codes 0 to 127, such as
  /// this one, take one byte. Codes 128 to 16383, such as 1006, 2001 and 10003, take two bytes.
  /// Codes 16384 to 2097151, which covers everything from 30005 to 101000, take three. Changing any
  /// number here breaks exchange with a peer that still uses the old number, because only the
  /// number travels on the wire.
  /// </summary>
  [pbr::OriginalName("TT_HEARTBEAT")] TtHeartbeat = 1,
  [pbr::OriginalName("TT_COMMON_ERROR_NTF")] TtCommonErrorNtf = 2,
  /// <summary>
  /// The codes jump from 2 to 1006, and this group also skips 1010, 1012, 1013, 1017, 1020 and
  /// 1021. A cast such as (MSG_Type)1010 still compiles and gives a value with no name. Its
  /// ToString() returns "1010" and Enum.IsDefined returns false. A switch over MSG_Type therefore
  /// needs a default branch to handle numbers that have no member.
  /// </summary>
  [pbr::OriginalName("TT_LOGIN_ROLE_CREATE")] TtLoginRoleCreate = 1006,
  [pbr::OriginalName("TT_LOGIN_ROLE_SELECT")] TtLoginRoleSelect = 1007,
  /// <summary>
  /// This OriginalName starts with "T_" instead of "TT_", and the C# name follows it exactly,
  /// giving TLoginRoleDelete. The descriptor stores only the spelling in the attribute. A lookup by
  /// proto name, or a JSON value naming this code, must use "T_LOGIN_ROLE_DELETE";
  /// "TT_LOGIN_ROLE_DELETE" will not match. The member also sorts apart from the other Tt-prefixed
  /// names in alphabetical member lists.
  /// </summary>
  [pbr::OriginalName("T_LOGIN_ROLE_DELETE")] TLoginRoleDelete = 1008,
  [pbr::OriginalName("TT_NOTIFY_USER_OFFLINE")] TtNotifyUserOffline = 1009,
  [pbr::OriginalName("TT_LOGIN_RECONNECT")] TtLoginReconnect = 1011,
  [pbr::OriginalName("TT_DEBUG_ERROR_NTF")] TtDebugErrorNtf = 1014,
  [pbr::OriginalName("TT_PLAYER_LOGIN_NTF")] TtPlayerLoginNtf = 1015,
  [pbr::OriginalName("TT_PLAYER_SYNC_VISITMAP_NTF")] TtPlayerSyncVisitmapNtf = 1016,
  /// <summary>
  /// For numeric searches, note that the TT_ login-group codes running 1006 to 1038 are declared in
  /// ascending order. Several bands further down are not, so a value's place in this list does not
  /// tell you its number. When adding a code, search the whole enum for that number rather than
  /// checking only its neighbours.
  /// </summary>
  [pbr::OriginalName("TT_SYNC_DATA")] TtSyncData = 1018,
  [pbr::OriginalName("TT_UPLOAD_CLIENT_SDK_INFO")] TtUploadClientSdkInfo = 1019,
  [pbr::OriginalName("TT_SYSTEM_BOARDCAST_MSG_NTF")] TtSystemBoardcastMsgNtf = 1022,
  [pbr::OriginalName("TT_PLAYER_ASSET")] TtPlayerAsset = 1023,
  [pbr::OriginalName("TT_ONLINE_STATU_HEART")] TtOnlineStatuHeart = 1027,
  /// <summary>
  /// Only underscores split a name into words, so "GMCOMMAND" stays one token and becomes
  /// Gmcommand, giving TtGmcommandTransmit. Code that searches C# names for this code must look for
  /// "Gmcommand", not "GmCommand". The same goes for names below such as TtPlayerinsceneDetail,
  /// TtEntityself and TtOnepropertychange, whose joined words are lower-cased after their first
  /// letter.
  /// </summary>
  [pbr::OriginalName("TT_GMCOMMAND_TRANSMIT")] TtGmcommandTransmit = 1031,
  [pbr::OriginalName("TT_INSPECT_COMMAND")] TtInspectCommand = 1034,
  [pbr::OriginalName("TT_HOTFIX_CLIENT_NTF")] TtHotfixClientNtf = 1035,
  [pbr::OriginalName("TT_LOGOUT")] TtLogout = 1036,
  [pbr::OriginalName("TT_PRE_SWITCH_ROLE")] TtPreSwitchRole = 1037,
  [pbr::OriginalName("TT_CLIENT_ENTER_MAIN_UI")] TtClientEnterMainUi = 1038,
  /// <summary>
  /// A second small group runs from 2001 to 2005 with no gaps. Each of these five codes fits a
  /// two-byte varint. Between 2005 and 30005 the enum declares only TtCheckSensitiveWord at 10003,
  /// so the rest of that range has no names.
  /// </summary>
  [pbr::OriginalName("TT_CREATE_ORDER")] TtCreateOrder = 2001,
  [pbr::OriginalName("TT_PAY_RESULT")] TtPayResult = 2002,
  [pbr::OriginalName("TT_GET_RECHARGE_FIRST_AWARD_RESULT")] TtGetRechargeFirstAwardResult = 2003,
  [pbr::OriginalName("TT_UPDATE_RECHARGE_FIRST_AWARD_RESULT")] TtUpdateRechargeFirstAwardResult = 2004,
  [pbr::OriginalName("TT_ITEM_EXCHANGE")] TtItemExchange = 2005,
  /// <summary>
  /// This member stands alone between 2005 and 30005. A check that treats every code below 30000 as
  /// part of one group would also catch this value, so such a check has to account for it.
  /// </summary>
  [pbr::OriginalName("TT_CHECK_SENSITIVE_WORD")] TtCheckSensitiveWord = 10003,
  /// <summary>
  /// The scene group starts here and runs from 30005 to 30016, skipping 30008 to 30011.
  /// TtTaskTrackTeleport at 30016 sits in this group even though its name starts with TT_TASK_, so
  /// grouping by prefix and grouping by number give different answers for it.
  /// </summary>
  [pbr::OriginalName("TT_SCENE_LOADED_REQ")] TtSceneLoadedReq = 30005,
  [pbr::OriginalName("TT_CELL_SWITCH_LAYER_NOTIFY")] TtCellSwitchLayerNotify = 30006,
  [pbr::OriginalName("TT_CHANGE_VIEW_CFG")] TtChangeViewCfg = 30007,
  [pbr::OriginalName("TT_SCENE_TELEPORT")] TtSceneTeleport = 30012,
  [pbr::OriginalName("TT_PLAYERINSCENE_DETAIL")] TtPlayerinsceneDetail = 30013,
  [pbr::OriginalName("TT_SCENE_QUEUING")] TtSceneQueuing = 30014,
  [pbr::OriginalName("TT_SCENE_QUEUING_CANCEL")] TtSceneQueuingCancel = 30015,
  [pbr::OriginalName("TT_TASK_TRACK_TELEPORT")] TtTaskTrackTeleport = 30016,
  /// <summary>
  /// The dungeon-event codes run from 30106 to 30132 and skip 30109. Their prefixes are mixed:
  /// TT_CELL_, TT_DUNGEON_, TT_GET_, TT_SYNC_, TT_GLOBAL_, TT_SERVER_ and TT_CLIENT_ all appear.
  /// The shared thing is the number range, not the name.
  /// </summary>
  [pbr::OriginalName("TT_CELL_CLIENT_DUNGEON_EVENT")] TtCellClientDungeonEvent = 30106,
  [pbr::OriginalName("TT_CELL_CREATE_DUNGEON_RESULT_NOTIFY")] TtCellCreateDungeonResultNotify = 30107,
  [pbr::OriginalName("TT_CELL_TO_SCENE_ENTER_DUNGEON_RESULT_NOTIFY")] TtCellToSceneEnterDungeonResultNotify = 30108,
  [pbr::OriginalName("TT_CELL_DUNGEON_STATISTICS")] TtCellDungeonStatistics = 30110,
  [pbr::OriginalName("TT_CELL_TEAM_TARGET_ENEMY_NOTIFY")] TtCellTeamTargetEnemyNotify = 30111,
  [pbr::OriginalName("TT_SYNC_CLIENT_PLAYER_REVIVEINFO_NTF")] TtSyncClientPlayerReviveinfoNtf = 30112,
  [pbr::OriginalName("TT_SYNC_MULTI_DUNGEONSERVER_INFO_NTF")] TtSyncMultiDungeonserverInfoNtf = 30113,
  [pbr::OriginalName("TT_GET_DUNGEON_STATISTICS")] TtGetDungeonStatistics = 30114,
  [pbr::OriginalName("TT_GLOBAL_OBJECT_DATA_NOTIFTY")] TtGlobalObjectDataNotifty = 30115,
  [pbr::OriginalName("TT_CELL_DUNGEON_STATISTIC_MODULE")] TtCellDungeonStatisticModule = 30116,
  [pbr::OriginalName("TT_GET_DUNGEON_STATISTICS_INDUNGEON")] TtGetDungeonStatisticsIndungeon = 30117,
  [pbr::OriginalName("TT_DUNGEON_TELEPORT_INVITE_NOTIFY")] TtDungeonTeleportInviteNotify = 30118,
  [pbr::OriginalName("TT_DUNGEON_TELEPORT_INVITE_RESPONSE")] TtDungeonTeleportInviteResponse = 30119,
  [pbr::OriginalName("TT_DUNGEON_TELEPORT_INVITE_CLEAR_NOTIFY")] TtDungeonTeleportInviteClearNotify = 30120,
  [pbr::OriginalName("TT_DUNGEON_INIT_DATA_NOTIFY")] TtDungeonInitDataNotify = 30121,
  [pbr::OriginalName("TT_DUNGEON_TELEPORT_ACCEPT_COUNT_NOTIFY")] TtDungeonTeleportAcceptCountNotify = 30122,
  [pbr::OriginalName("TT_DUNGEON_PLAYER_STATISTICS_NTF")] TtDungeonPlayerStatisticsNtf = 30123,
  [pbr::OriginalName("TT_DUNGEON_RESET_NTF")] TtDungeonResetNtf = 30124,
  [pbr::OriginalName("TT_DUNGEON_MODULE_BUTTON")] TtDungeonModuleButton = 30125,
  [pbr::OriginalName("TT_DUNGEON_TASK_SCORE_NTF")] TtDungeonTaskScoreNtf = 30126,
  [pbr::OriginalName("TT_DUNGEON_SNAPSHOT_NTF")] TtDungeonSnapshotNtf = 30127,
  [pbr::OriginalName("TT_DUNGEON_RESULT_QUERY")] TtDungeonResultQuery = 30128,
  [pbr::OriginalName("TT_GLOBAL_SCENE_POINT_DATA_NOTIFTY")] TtGlobalScenePointDataNotifty = 30129,
  [pbr::OriginalName("TT_SERVER_BASIC_INFO_NOTIFY")] TtServerBasicInfoNotify = 30130,
  [pbr::OriginalName("TT_CLIENT_CUSTOM_JUMP_MAP")] TtClientCustomJumpMap = 30131,
  [pbr::OriginalName("TT_DUNGEON_RESULT_NTF")] TtDungeonResultNtf = 30132,
  /// <summary>
  /// TtProcGm (30310) is declared before TtGmSetServerOpenDayNtf (30301). Declaration order does
  /// not change any value. It does set the order of EnumDescriptor.Values and of the members that
  /// reflection over the C# enum lists, so code that walks members in order gets 30300, 30310,
  /// 30301, 30302 here rather than ascending numbers.
  /// </summary>
  [pbr::OriginalName("TT_GENERAL_PROC_GM")] TtGeneralProcGm = 30300,
  [pbr::OriginalName("TT_PROC_GM")] TtProcGm = 30310,
  [pbr::OriginalName("TT_GM_SET_SERVER_OPEN_DAY_NTF")] TtGmSetServerOpenDayNtf = 30301,
  [pbr::OriginalName("TT_DEBUG_SHOW_HEIGHT_NTF")] TtDebugShowHeightNtf = 30302,
  /// <summary>
  /// When a digit is followed by a letter inside a part, the generator upper-cases that letter.
  /// "3DBOX" becomes "3Dbox", giving TtDebugShow3Dbox. The same rule turns "3C" into "3C" in
  /// TtChange3CNtf and "P2S" into "P2S" in TtMvpP2SNotice. Searches for these C# names have to
  /// match the capital after the digit.
  /// </summary>
  [pbr::OriginalName("TT_DEBUG_SHOW_3DBOX")] TtDebugShow3Dbox = 30303,
  [pbr::OriginalName("TT_DEBUG_SHOW_CYLINDER")] TtDebugShowCylinder = 30304,
  [pbr::OriginalName("TT_DEBUG_SHOW_FAN")] TtDebugShowFan = 30305,
  /// <summary>
  /// The group starting at 30400 runs to 30452. It skips 30405, 30413 and the whole span from 30416
  /// to 30430. TT_DUNGEON_, TT_CELL_, TT_GET_GUILDLEAGUE_, TT_GUILD_LEAGUE_ and TT_GVGWAR_ members
  /// all share it. A new code placed in one of those gaps would sit among these numbers whatever
  /// its prefix.
  /// </summary>
  [pbr::OriginalName("TT_CELL_ENTER_DUNGEON")] TtCellEnterDungeon = 30400,
  [pbr::OriginalName("TT_DUNGEON_BASEINFO_NOTIFY")] TtDungeonBaseinfoNotify = 30401,
  [pbr::OriginalName("TT_CELL_LEAVE_DUNGEON")] TtCellLeaveDungeon = 30402,
  [pbr::OriginalName("TT_CELL_DUNGEON_RES_NOTIFY")] TtCellDungeonResNotify = 30403,
  [pbr::OriginalName("TT_CELL_DUNGEON_EVENT_NOTIFY")] TtCellDungeonEventNotify = 30404,
  [pbr::OriginalName("TT_CELL_CONFIRM_ENTER_TEAM_DUNGEON")] TtCellConfirmEnterTeamDungeon = 30406,
  [pbr::OriginalName("TT_DUNGEON_SET_MARKPOS")] TtDungeonSetMarkpos = 30407,
  [pbr::OriginalName("TT_DUNGEON_MARKPOS_NTF")] TtDungeonMarkposNtf = 30408,
  [pbr::OriginalName("TT_DUNGEON_SYNC_PLAYER_NEWGVE_NTF")] TtDungeonSyncPlayerNewgveNtf = 30409,
  /// <summary>
  /// TtGetGuildleagueMgrData, TtGetGuildleagueInfo and TtGetGuildleagueGroupInfo take the three
  /// consecutive codes 30410 to 30412. The next guild-league code, TtGuildleagueDungeonResultNtf,
  /// is 30414, so 30413 has no member.
  /// </summary>
  [pbr::OriginalName("TT_GET_GUILDLEAGUE_MGR_DATA")] TtGetGuildleagueMgrData = 30410,
  [pbr::OriginalName("TT_GET_GUILDLEAGUE_INFO")] TtGetGuildleagueInfo = 30411,
  [pbr::OriginalName("TT_GET_GUILDLEAGUE_GROUP_INFO")] TtGetGuildleagueGroupInfo = 30412,
  [pbr::OriginalName("TT_GUILDLEAGUE_DUNGEON_RESULT_NTF")] TtGuildleagueDungeonResultNtf = 30414,
  [pbr::OriginalName("TT_SYNC_PLAYER_GUILDLEAGUE_DUNGEON_NTF")] TtSyncPlayerGuildleagueDungeonNtf = 30415,
  [pbr::OriginalName("TT_DUNGEON_GATHER_MARKPOS")] TtDungeonGatherMarkpos = 30431,
  [pbr::OriginalName("TT_GUILD_LEAGUE_BATTLE_POINT_TITLE_NTF")] TtGuildLeagueBattlePointTitleNtf = 30432,
  [pbr::OriginalName("TT_GUILD_LEAGUE_EVENT_NTF")] TtGuildLeagueEventNtf = 30433,
  [pbr::OriginalName("TT_DUNGEON_UIMODE_DATA_NOTIFY")] TtDungeonUimodeDataNotify = 30434,
  [pbr::OriginalName("TT_GVGWAR_UPDATE_COMMAND_MARK")] TtGvgwarUpdateCommandMark = 30436,
  [pbr::OriginalName("TT_GVGWAR_COMMAND_NOTIFY")] TtGvgwarCommandNotify = 30437,
  [pbr::OriginalName("TT_DUNGEON_GATHER_MARKPOS_NTF")] TtDungeonGatherMarkposNtf = 30438,
  [pbr::OriginalName("TT_DUNGEON_COMMAND_SKILL_NOTIFY")] TtDungeonCommandSkillNotify = 30439,
  [pbr::OriginalName("TT_GM_GUILDLEAGUE_DUNGEON_STATE_NOTIFY")] TtGmGuildleagueDungeonStateNotify = 30440,
  [pbr::OriginalName("TT_DUNGEON_TEAM_INFO_NOTIFY")] TtDungeonTeamInfoNotify = 30441,
  [pbr::OriginalName("TT_DUNGEON_TEAM_SET_FLAG")] TtDungeonTeamSetFlag = 30442,
  [pbr::OriginalName("TT_DUNGEON_TEAM_FLAG_NTF")] TtDungeonTeamFlagNtf = 30443,
  [pbr::OriginalName("TT_DUNGEON_TEAM_RALLY")] TtDungeonTeamRally = 30444,
  [pbr::OriginalName("TT_DUNGEON_TEAM_RALLY_NTF")] TtDungeonTeamRallyNtf = 30445,
  [pbr::OriginalName("TT_DUNGEON_TEAM_RALLY_REPLY")] TtDungeonTeamRallyReply = 30446,
  [pbr::OriginalName("TT_DUNGEON_TEAM_RALLY_REPLY_NTF")] TtDungeonTeamRallyReplyNtf = 30447,
  [pbr::OriginalName("TT_DUNGEON_TEAM_FOLLOW")] TtDungeonTeamFollow = 30448,
  [pbr::OriginalName("TT_DUNGEON_TEAM_FOLLOW_NTF")] TtDungeonTeamFollowNtf = 30449,
  [pbr::OriginalName("TT_DUNGEON_TEAM_SWAP_POSITION")] TtDungeonTeamSwapPosition = 30450,
  [pbr::OriginalName("TT_DUNGEON_TEAM_TRANSFER")] TtDungeonTeamTransfer = 30451,
  [pbr::OriginalName("TT_DUNGEON_WATCH_CHANGE_TARGET_REQ")] TtDungeonWatchChangeTargetReq = 30452,
  /// <summary>
  /// The TT_BLUE_DBG_AI_ members take five consecutive codes from 30501 to 30505 with no gaps.
  /// </summary>
  [pbr::OriginalName("TT_BLUE_DBG_AI_LIST")] TtBlueDbgAiList = 30501,
  [pbr::OriginalName("TT_BLUE_DBG_AI_NODE")] TtBlueDbgAiNode = 30502,
  [pbr::OriginalName("TT_BLUE_DBG_AI_RUN")] TtBlueDbgAiRun = 30503,
  [pbr::OriginalName("TT_BLUE_DBG_AI_SET_BREAK_POINT")] TtBlueDbgAiSetBreakPoint = 30504,
  [pbr::OriginalName("TT_BLUE_DBG_AI_CONSUME_RUN")] TtBlueDbgAiConsumeRun = 30505,
  /// <summary>
  /// The four codes 30600 to 30603 are consecutive. Scene and zone alternate as a BASEINFO code
  /// followed by an EVENT code. A switch over MSG_Type has to list each of the four separately,
  /// since they share no value.
  /// </summary>
  [pbr::OriginalName("TT_SCENE_BASEINFO_NOTIFY")] TtSceneBaseinfoNotify = 30600,
  [pbr::OriginalName("TT_SCENE_EVENT_NOTIFY")] TtSceneEventNotify = 30601,
  [pbr::OriginalName("TT_ZONE_BASEINFO_NOTIFY")] TtZoneBaseinfoNotify = 30602,
  [pbr::OriginalName("TT_ZONE_EVENT_NOTIFY")] TtZoneEventNotify = 30603,
  /// <summary>
  /// The 31000 group starts here. The TT_ENTITY_ and related members then run from 31005 to 31055
  /// with gaps at 31006, 31007, 31016, 31017 and 31021. Every value in this stretch needs a
  /// three-byte varint.
  /// </summary>
  [pbr::OriginalName("TT_CALL_CELL_LUA_INTERFACE")] TtCallCellLuaInterface = 31000,
  [pbr::OriginalName("TT_ENTITYSELF")] TtEntityself = 31005,
  [pbr::OriginalName("TT_ONEPROPERTYCHANGE")] TtOnepropertychange = 31008,
  [pbr::OriginalName("TT_ENTITY_RELIVE_INVITE_ACCEPT")] TtEntityReliveInviteAccept = 31009,
  [pbr::OriginalName("TT_ENTITY_RELIVE_INVITE_ACCEPT_INFO_NOTIFY")] TtEntityReliveInviteAcceptInfoNotify = 31010,
  [pbr::OriginalName("TT_ENTITY_RELIVE_HELP")] TtEntityReliveHelp = 31011,
  [pbr::OriginalName("TT_ENTITY_RELIVE_RECEIVE_INVITE_NOTIFY")] TtEntityReliveReceiveInviteNotify = 31012,
  [pbr::OriginalName("TT_ENTITY_RELIVE")] TtEntityRelive = 31013,
  [pbr::OriginalName("TT_ENTITY_FACCETOALL")] TtEntityFaccetoall = 31014,
  [pbr::OriginalName("TT_PENDANT_UPDATE")] TtPendantUpdate = 31015,
  [pbr::OriginalName("TT_CUSTOM_DATA_CHANGE")] TtCustomDataChange = 31018,
  [pbr::OriginalName("TT_ENTITY_RELIVE_COST_ITEM")] TtEntityReliveCostItem = 31019,
  [pbr::OriginalName("TT_CHANGE_FACE_REQ")] TtChangeFaceReq = 31020,
  [pbr::OriginalName("TT_SYNC_MOVE_STATE_NOTIFY")] TtSyncMoveStateNotify = 31022,
  [pbr::OriginalName("TT_HIT_DECORATE_RULES_NOTIFY")] TtHitDecorateRulesNotify = 31023,
  [pbr::OriginalName("TT_PLAYER_LIFE_STATUS_NOTIFY")] TtPlayerLifeStatusNotify = 31024,
  [pbr::OriginalName("TT_FORCE_FIELDS_NOTIFY")] TtForceFieldsNotify = 31025,
  [pbr::OriginalName("TT_UPDATE_ANIMATION")] TtUpdateAnimation = 31026,
  [pbr::OriginalName("TT_SKILL_SLOT_MODIFY")] TtSkillSlotModify = 31027,
  [pbr::OriginalName("TT_BOSS_SHOUT_NOTIFY")] TtBossShoutNotify = 31028,
  [pbr::OriginalName("TT_PLAYER_LOCK_ENEMY")] TtPlayerLockEnemy = 31029,
  [pbr::OriginalName("TT_MOVER_STOP")] TtMoverStop = 31030,
  [pbr::OriginalName("TT_MOVER_CUSTOM_START")] TtMoverCustomStart = 31031,
  [pbr::OriginalName("TT_MOVER_LINE_START")] TtMoverLineStart = 31032,
  [pbr::OriginalName("TT_MOVER_TARGET_START")] TtMoverTargetStart = 31033,
  [pbr::OriginalName("TT_MOVER_TARGET_PULSE")] TtMoverTargetPulse = 31034,
  [pbr::OriginalName("TT_MOVER_FOLLOW_START")] TtMoverFollowStart = 31035,
  /// <summary>
  /// TtSyncAoiInfo through TtSyncAoiSelf take 31036 to 31044 with no gaps. Three members here end
  /// in VIEW: TtSyncAoiView, TtSyncAoiUnview and TtSyncAoiViewToGate. They are different values, so
  /// a case written for one of them does not catch the others.
  /// </summary>
  [pbr::OriginalName("TT_SYNC_AOI_INFO")] TtSyncAoiInfo = 31036,
  [pbr::OriginalName("TT_SYNC_AOI_VIEW")] TtSyncAoiView = 31037,
  [pbr::OriginalName("TT_SYNC_AOI_UNVIEW")] TtSyncAoiUnview = 31038,
  [pbr::OriginalName("TT_SYNC_AOI_VIEW_TO_GATE")] TtSyncAoiViewToGate = 31039,
  [pbr::OriginalName("TT_SYNC_AOI_POS_TEST")] TtSyncAoiPosTest = 31040,
  [pbr::OriginalName("TT_SYNC_AOI_CHANGE_GATE")] TtSyncAoiChangeGate = 31041,
  [pbr::OriginalName("TT_SYNC_MINI_MAP")] TtSyncMiniMap = 31042,
  [pbr::OriginalName("TT_SYNC_MINI_MAP_STATUS")] TtSyncMiniMapStatus = 31043,
  [pbr::OriginalName("TT_SYNC_AOI_SELF")] TtSyncAoiSelf = 31044,
  [pbr::OriginalName("TT_NAMEBOARD_LIST_NOTIFY")] TtNameboardListNotify = 31045,
  [pbr::OriginalName("TT_SPEED_VAR_INFO_NOTIFY")] TtSpeedVarInfoNotify = 31046,
  [pbr::OriginalName("TT_QUERY_NPC")] TtQueryNpc = 31047,
  [pbr::OriginalName("TT_AOI_ATTR_CHANGE")] TtAoiAttrChange = 31048,
  [pbr::OriginalName("TT_SYNC_ENTITY_BASE_CHANGE")] TtSyncEntityBaseChange = 31049,
  [pbr::OriginalName("TT_PLAYER_FIGHT_STATUS_NOTIFY")] TtPlayerFightStatusNotify = 31050,
  [pbr::OriginalName("TT_PLAYER_BE_HATRED_NOTIFY")] TtPlayerBeHatredNotify = 31051,
  [pbr::OriginalName("TT_PLAYER_BE_MONSTER_LOCKED_NOTIFY")] TtPlayerBeMonsterLockedNotify = 31052,
  [pbr::OriginalName("TT_SELF_INFO_END_FRAME_NOTIFY")] TtSelfInfoEndFrameNotify = 31053,
  [pbr::OriginalName("TT_SKILL_SET_AUTO_BATTLE")] TtSkillSetAutoBattle = 31054,
  [pbr::OriginalName("TT_ENTITY_WATCH_STATE_NOTIFY")] TtEntityWatchStateNotify = 31055,
  /// <summary>
  /// The numbers jump from 31055 to 31070 here, so 31056 to 31069 have no member. The codes from
  /// 31070 to 31091 then run without gaps.
  /// </summary>
  [pbr::OriginalName("TT_ENTITY_CHANGE_CAMP_NOTIFY")] TtEntityChangeCampNotify = 31070,
  [pbr::OriginalName("TT_CUSTOM_DATA_ALL")] TtCustomDataAll = 31071,
  [pbr::OriginalName("TT_MONITOR_CUSTOM_DATA_ENTITY")] TtMonitorCustomDataEntity = 31072,
  [pbr::OriginalName("TT_SYNC_MONITOR_CUSTOM_DATA")] TtSyncMonitorCustomData = 31073,
  [pbr::OriginalName("TT_SYNC_VEHICLE_REQ")] TtSyncVehicleReq = 31074,
  [pbr::OriginalName("TT_ENTITY_ENFORCE_CHANGE_NTF")] TtEntityEnforceChangeNtf = 31075,
  [pbr::OriginalName("TT_ENTITY_BE_ENFORCED_CHANGE_NTF")] TtEntityBeEnforcedChangeNtf = 31076,
  [pbr::OriginalName("TT_TEMP_LEAVE")] TtTempLeave = 31077,
  [pbr::OriginalName("TT_FORCE_LEAVE")] TtForceLeave = 31078,
  /// <summary>
  /// TtTerritorywarsEscortCartInfoChange (31079) shares the TT_TERRITORYWARS_ESCORT_ prefix with
  /// the large group at 83050 to 83100 but sits here at 31079. Grouping by prefix and grouping by
  /// number disagree for this member.
  /// </summary>
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_CART_INFO_CHANGE")] TtTerritorywarsEscortCartInfoChange = 31079,
  [pbr::OriginalName("TT_RECURE_TEMP_LEAVE")] TtRecureTempLeave = 31080,
  [pbr::OriginalName("TT_MOVEMENT_CHANGE")] TtMovementChange = 31081,
  /// <summary>
  /// The movement codes TtMovementChange to TtMovementConfigSync take 31081 to 31091 in ascending
  /// order. TtMovementConfigSync at 31091 is the last value below the skill group, which starts at
  /// 31100.
  /// </summary>
  [pbr::OriginalName("TT_WALK")] TtWalk = 31082,
  [pbr::OriginalName("TT_FLY_SWITCH")] TtFlySwitch = 31083,
  [pbr::OriginalName("TT_FLY_MOVE")] TtFlyMove = 31084,
  [pbr::OriginalName("TT_CONTINUE_TURNING_CHANGE")] TtContinueTurningChange = 31085,
  [pbr::OriginalName("TT_LOCAL_PLAYER_FACE_CHANGE")] TtLocalPlayerFaceChange = 31086,
  [pbr::OriginalName("TT_FREE_FALL_JUMP")] TtFreeFallJump = 31087,
  [pbr::OriginalName("TT_FIX_LAND_NTF")] TtFixLandNtf = 31088,
  [pbr::OriginalName("TT_CLIENT_TELEPORT_OBJECT")] TtClientTeleportObject = 31089,
  [pbr::OriginalName("TT_SCENE_PERFORMANCE_WATCH")] TtScenePerformanceWatch = 31090,
  [pbr::OriginalName("TT_MOVEMENT_CONFIG_SYNC")] TtMovementConfigSync = 31091,
  /// <summary>
  /// The skill codes start at 31100 and reach 31136, with no member at 31123. TtUseinskill (31100)
  /// and TtUseinskillHighLevel (31106) are different codes, as are TtExtraUseinskill (31121) and
  /// TtExtraUseinskillHighLevel (31107). A case handling one code of a pair does not receive the
  /// other.
  /// </summary>
  [pbr::OriginalName("TT_USEINSKILL")] TtUseinskill = 31100,
  [pbr::OriginalName("TT_SKILLHIT")] TtSkillhit = 31101,
  [pbr::OriginalName("TT_USE_SKILL_REQ")] TtUseSkillReq = 31102,
  [pbr::OriginalName("TT_SKILL_END_NOTIFY")] TtSkillEndNotify = 31103,
  [pbr::OriginalName("TT_BUFF_UPDATE_NOTIFY")] TtBuffUpdateNotify = 31104,
  [pbr::OriginalName("TT_REMOVE_BUFF_NOTIFY")] TtRemoveBuffNotify = 31105,
  [pbr::OriginalName("TT_USEINSKILL_HIGH_LEVEL")] TtUseinskillHighLevel = 31106,
  [pbr::OriginalName("TT_EXTRA_USEINSKILL_HIGH_LEVEL")] TtExtraUseinskillHighLevel = 31107,
  /// <summary>
  /// Two more plain and HighLevel pairs appear here. TtSkillFixtimeBulletNotifyHighLevel is 31108
  /// and its plain form TtSkillFixtimeBulletNotify is 31120. TtSkillEffectDisplayNotifyHighLevel is
  /// 31109 and TtSkillEffectDisplayNotify is 31119. Within each pair the HighLevel form has the
  /// lower number.
  /// </summary>
  [pbr::OriginalName("TT_SKILL_FIXTIME_BULLET_NOTIFY_HIGH_LEVEL")] TtSkillFixtimeBulletNotifyHighLevel = 31108,
  [pbr::OriginalName("TT_SKILL_EFFECT_DISPLAY_NOTIFY_HIGH_LEVEL")] TtSkillEffectDisplayNotifyHighLevel = 31109,
  [pbr::OriginalName("TT_ADD_SPECIAL_STATE_NOTIFY")] TtAddSpecialStateNotify = 31110,
  [pbr::OriginalName("TT_REMOVE_SPECIAL_STATE_NOTIFY")] TtRemoveSpecialStateNotify = 31111,
  [pbr::OriginalName("TT_SKILL_START_MOVE_NOTIFY")] TtSkillStartMoveNotify = 31112,
  [pbr::OriginalName("TT_SKILL_CD_NOTIFY")] TtSkillCdNotify = 31113,
  [pbr::OriginalName("TT_SYNC_SPECIAL_STATE_NOTIFY")] TtSyncSpecialStateNotify = 31114,
  [pbr::OriginalName("TT_SYNC_FOBBIDEN_NOTIFY")] TtSyncFobbidenNotify = 31115,
  [pbr::OriginalName("TT_ADD_FOBBIDEN_NOTIFY")] TtAddFobbidenNotify = 31116,
  [pbr::OriginalName("TT_REMOVE_FOBBIDEN_NOTIFY")] TtRemoveFobbidenNotify = 31117,
  [pbr::OriginalName("TT_SKILL_BE_AFFECT_PARAM_NOTIFY")] TtSkillBeAffectParamNotify = 31118,
  [pbr::OriginalName("TT_SKILL_EFFECT_DISPLAY_NOTIFY")] TtSkillEffectDisplayNotify = 31119,
  [pbr::OriginalName("TT_SKILL_FIXTIME_BULLET_NOTIFY")] TtSkillFixtimeBulletNotify = 31120,
  [pbr::OriginalName("TT_EXTRA_USEINSKILL")] TtExtraUseinskill = 31121,
  [pbr::OriginalName("TT_SKILL_WHITE_LIST_CHANGE_NOTIFY")] TtSkillWhiteListChangeNotify = 31122,
  [pbr::OriginalName("TT_SKILL_INTERRUPT")] TtSkillInterrupt = 31124,
  [pbr::OriginalName("TT_BOSS_SHOW_SKILL_CD_NOTIFY")] TtBossShowSkillCdNotify = 31125,
  [pbr::OriginalName("TT_BOSS_CLEAR_ALL_SKILL_SHOW_CD_NOTIFY")] TtBossClearAllSkillShowCdNotify = 31126,
  [pbr::OriginalName("TT_GET_BOSS_ALL_SKILL_SHOW_CD")] TtGetBossAllSkillShowCd = 31127,
  [pbr::OriginalName("TT_TRAP_DAMAGE_NTF")] TtTrapDamageNtf = 31128,
  [pbr::OriginalName("TT_DAMAGE_STATISTICS_NOTIFY")] TtDamageStatisticsNotify = 31129,
  [pbr::OriginalName("TT_WIDGET_UPDATE_NOTIFY")] TtWidgetUpdateNotify = 31130,
  [pbr::OriginalName("TT_WIDGET_REMOVE_NOTIFY")] TtWidgetRemoveNotify = 31131,
  [pbr::OriginalName("TT_SKILL_BE_AFFECT_PARAM_EX_NOTIFY")] TtSkillBeAffectParamExNotify = 31132,
  [pbr::OriginalName("TT_BATTLE_TRAINING_GROUND_OP_REQ")] TtBattleTrainingGroundOpReq = 31133,
  [pbr::OriginalName("TT_PLAYER_ON_ENTER_IMMUNE_DEAD_NOTIFY")] TtPlayerOnEnterImmuneDeadNotify = 31134,
  [pbr::OriginalName("TT_PLAYER_CONFIRM_IMMUNE_DEAD")] TtPlayerConfirmImmuneDead = 31135,
  [pbr::OriginalName("TT_STUCK_ESCAPE_REQ")] TtStuckEscapeReq = 31136,
  /// <summary>
  /// The skill-plan codes run from 31151 to 31160 and skip 31154, 31155 and 31158. TtSkillReset is
  /// 31156, not the 31154 that its position after TtSkillLoad (31153) might suggest.
  /// </summary>
  [pbr::OriginalName("TT_SKILLGROWTH_PLAN_UPDATE")] TtSkillgrowthPlanUpdate = 31151,
  [pbr::OriginalName("TT_SWITCH_PLAN")] TtSwitchPlan = 31152,
  [pbr::OriginalName("TT_SKILL_LOAD")] TtSkillLoad = 31153,
  [pbr::OriginalName("TT_SKILL_RESET")] TtSkillReset = 31156,
  [pbr::OriginalName("TT_SKILL_PLAN_NAME_CHANGE")] TtSkillPlanNameChange = 31157,
  [pbr::OriginalName("TT_SKILL_QUEUE_UPDATE")] TtSkillQueueUpdate = 31159,
  [pbr::OriginalName("TT_SKILL_SWITCH_GENRE")] TtSkillSwitchGenre = 31160,
  [pbr::OriginalName("TT_PLAYER_TRANSFORM_JOB")] TtPlayerTransformJob = 31176,
  [pbr::OriginalName("TT_PLAYER_STAGEREWARDGAIN")] TtPlayerStagerewardgain = 31178,
  /// <summary>
  /// TtPlayerStagerewardbatchgain is 31175 but is declared after 31176 and 31178. The lowest code
  /// in this run is therefore the third one listed, and members enumerated in declaration order
  /// will not come out ascending here.
  /// </summary>
  [pbr::OriginalName("TT_PLAYER_STAGEREWARDBATCHGAIN")] TtPlayerStagerewardbatchgain = 31175,
  [pbr::OriginalName("TT_PLAYER_SPECIALEFFECT_NTF")] TtPlayerSpecialeffectNtf = 31180,
  [pbr::OriginalName("TT_PLAYER_WARDROBE_NTF")] TtPlayerWardrobeNtf = 31181,
  [pbr::OriginalName("TT_PLAYER_WARDROBE_APPEARANCEUPDATE_NTF")] TtPlayerWardrobeAppearanceupdateNtf = 31182,
  [pbr::OriginalName("TT_PLAYER_WARDROBE_USEAPPEARANCE")] TtPlayerWardrobeUseappearance = 31183,
  [pbr::OriginalName("TT_PLAYER_WARDROBE_USEAPPEARANCEATTR")] TtPlayerWardrobeUseappearanceattr = 31184,
  [pbr::OriginalName("TT_PLAYER_WARDROBE_SAVEAPPEARANCEPLAN")] TtPlayerWardrobeSaveappearanceplan = 31185,
  [pbr::OriginalName("TT_PLAYER_WARDROBE_APPLYAPPEARANCEPLAN")] TtPlayerWardrobeApplyappearanceplan = 31186,
  [pbr::OriginalName("TT_PLAYER_WARDROBE_SETLIKE")] TtPlayerWardrobeSetlike = 31187,
  [pbr::OriginalName("TT_PLAYER_WARDROBE_REDEEMUNLOCKAPPEARANCE")] TtPlayerWardrobeRedeemunlockappearance = 31188,
  [pbr::OriginalName("TT_PLAYER_WARDROBE_UNLOCKNTF")] TtPlayerWardrobeUnlockntf = 31189,
  /// <summary>
  /// The task codes take 31202 to 31217 and then TtTaskEnd at 31299. TtClientNpcinteract (31208) is
  /// declared before TtDialogueActionTrigger (31207), so this run is not in ascending order at that
  /// point.
  /// </summary>
  [pbr::OriginalName("TT_TASK_ACCEPT")] TtTaskAccept = 31202,
  [pbr::OriginalName("TT_TASK_GIVEUP")] TtTaskGiveup = 31203,
  [pbr::OriginalName("TT_TASK_RESET")] TtTaskReset = 31204,
  [pbr::OriginalName("TT_TASK_DELIVERY")] TtTaskDelivery = 31205,
  [pbr::OriginalName("TT_TASK_FOLLOW")] TtTaskFollow = 31206,
  [pbr::OriginalName("TT_CLIENT_NPCINTERACT")] TtClientNpcinteract = 31208,
  [pbr::OriginalName("TT_DIALOGUE_ACTION_TRIGGER")] TtDialogueActionTrigger = 31207,
  [pbr::OriginalName("TT_CLIENT_ENTERAREA")] TtClientEnterarea = 31209,
  [pbr::OriginalName("TT_CLIENT_COMPLETE_GUIDE")] TtClientCompleteGuide = 31210,
  [pbr::OriginalName("TT_TASK_REWARD_NOTIFY")] TtTaskRewardNotify = 31211,
  [pbr::OriginalName("TT_TASK_NPC_CHAT")] TtTaskNpcChat = 31212,
  [pbr::OriginalName("TT_TASK_FINISH_PYD")] TtTaskFinishPyd = 31213,
  [pbr::OriginalName("TT_TASK_TRIGGER_EVENT")] TtTaskTriggerEvent = 31214,
  [pbr::OriginalName("TT_TASK_SELECT_QUEST_BRANCH")] TtTaskSelectQuestBranch = 31215,
  [pbr::OriginalName("TT_TASK_TRACK")] TtTaskTrack = 31216,
  [pbr::OriginalName("TT_TASK_LUCKY_TURN")] TtTaskLuckyTurn = 31217,
  /// <summary>
  /// Every TT_TASK_ member from 31202 to 31217 lies below this 31299 value. TtTaskTrackTeleport
  /// (30016) and TtTaskGoodsTask (83651) do not. A test such as code &gt; 31200 &amp;&amp; code
  /// &lt; 31299 would miss those two even though their names start with TT_TASK_.
  /// </summary>
  [pbr::OriginalName("TT_TASK_END")] TtTaskEnd = 31299,
  /// <summary>
  /// The item and pack group runs from 31301 to 31337. Its early values are sparse (31301, 31308,
  /// 31314, 31320, 31322), and from 31322 to 31337 every number is used.
  /// </summary>
  [pbr::OriginalName("TT_PACK_ITEMS")] TtPackItems = 31301,
  [pbr::OriginalName("TT_PACK_CAREERSPECIAL_SIZE_CHANGE")] TtPackCareerspecialSizeChange = 31308,
  [pbr::OriginalName("TT_QUICK_USE_SAVE")] TtQuickUseSave = 31314,
  [pbr::OriginalName("TT_MEDICINES_AUTO_USE_SET")] TtMedicinesAutoUseSet = 31320,
  [pbr::OriginalName("TT_GET_REWARD_NOTIFY")] TtGetRewardNotify = 31322,
  [pbr::OriginalName("TT_ITEM_USE")] TtItemUse = 31323,
  [pbr::OriginalName("TT_ITEM_ARROW_SWITCH")] TtItemArrowSwitch = 31324,
  /// <summary>
  /// This OriginalName mixes case as "TT_ITEMS_CD_Notify". The C# name still comes out as
  /// TtItemsCdNotify, because each part is lower-cased after its first letter. The proto name
  /// looked up through reflection or written by the JSON formatter keeps the mixed case, so text
  /// comparisons must use it exactly.
  /// </summary>
  [pbr::OriginalName("TT_ITEMS_CD_Notify")] TtItemsCdNotify = 31325,
  [pbr::OriginalName("TT_ITEM_COMBINE")] TtItemCombine = 31326,
  [pbr::OriginalName("TT_ITEM_DECOMPOSE")] TtItemDecompose = 31327,
  [pbr::OriginalName("TT_ITEM_AUTO_DECOMPOSE_SETTING")] TtItemAutoDecomposeSetting = 31328,
  [pbr::OriginalName("TT_ITEM_LOCK_DECOMPOSE")] TtItemLockDecompose = 31329,
  [pbr::OriginalName("TT_ITEM_AUTO_DECOMPOSE_NTF")] TtItemAutoDecomposeNtf = 31330,
  [pbr::OriginalName("TT_ITEM_WORLD_TREE_REVIVE_NTF")] TtItemWorldTreeReviveNtf = 31331,
  [pbr::OriginalName("TT_CLIENT_REMOVE_BUFF")] TtClientRemoveBuff = 31332,
  [pbr::OriginalName("TT_BUFF_EFFECT_CD_NOTIFY")] TtBuffEffectCdNotify = 31333,
  [pbr::OriginalName("TT_PLAYER_ENERGY_NOTIFY")] TtPlayerEnergyNotify = 31334,
  [pbr::OriginalName("TT_CAREERSPECIAL_TRANSFERITEMS")] TtCareerspecialTransferitems = 31335,
  [pbr::OriginalName("TT_SHORTCUT_BAR_SAVE")] TtShortcutBarSave = 31336,
  [pbr::OriginalName("TT_SHORTCUT_BAR_USE")] TtShortcutBarUse = 31337,
  /// <summary>
  /// The equipment codes run from 31400 to 31415 with no gaps. TtEquipGetRank sits apart at 31470,
  /// inside the TT_CARD_ group.
  /// </summary>
  [pbr::OriginalName("TT_EQUIPITEMOPR")] TtEquipitemopr = 31400,
  [pbr::OriginalName("TT_EQUIPAPPRAISE")] TtEquipappraise = 31401,
  [pbr::OriginalName("TT_EQUIPBASE_NTF")] TtEquipbaseNtf = 31402,
  [pbr::OriginalName("TT_EQUIPITEM_UPDATE")] TtEquipitemUpdate = 31403,
  [pbr::OriginalName("TT_STRENGTHEN_EQUIPMENTS")] TtStrengthenEquipments = 31404,
  [pbr::OriginalName("TT_REFINE_EQUIPMENTS")] TtRefineEquipments = 31405,
  [pbr::OriginalName("TT_EQUIP_SLOT_INSERT")] TtEquipSlotInsert = 31406,
  [pbr::OriginalName("TT_EQUIP_SLOT_REMOVE")] TtEquipSlotRemove = 31407,
  [pbr::OriginalName("TT_EQUIP_SLOT_TRANSFER")] TtEquipSlotTransfer = 31408,
  [pbr::OriginalName("TT_EQUIP_CRAFT")] TtEquipCraft = 31409,
  [pbr::OriginalName("TT_STORAGEHOLE_INFO_NTF")] TtStorageholeInfoNtf = 31410,
  [pbr::OriginalName("TT_STORAGEHOLE_SWITCH_PLAN")] TtStorageholeSwitchPlan = 31411,
  [pbr::OriginalName("TT_STORAGEHOLE_CHANGE_NAME")] TtStorageholeChangeName = 31412,
  [pbr::OriginalName("TT_EQUIP_SWITCH_PLAN")] TtEquipSwitchPlan = 31413,
  [pbr::OriginalName("TT_EQUIP_CHANGE_PLAN_NAME")] TtEquipChangePlanName = 31414,
  [pbr::OriginalName("TT_EQUIP_ENCHANT")] TtEquipEnchant = 31415,
  /// <summary>
  /// The card codes run from 31460 to 31469. TtEquipGetRank then takes 31470 right after
  /// TtCardTreasured, whose OriginalName "TT_CARD_Treasured" mixes case but still becomes
  /// TtCardTreasured under the usual rule.
  /// </summary>
  [pbr::OriginalName("TT_CARD_INFO_NTF")] TtCardInfoNtf = 31460,
  [pbr::OriginalName("TT_CARD_LEVELUP")] TtCardLevelup = 31461,
  [pbr::OriginalName("TT_CARD_STARUP")] TtCardStarup = 31462,
  [pbr::OriginalName("TT_CARD_REVERT")] TtCardRevert = 31463,
  [pbr::OriginalName("TT_CARD_BONDS_INSERT")] TtCardBondsInsert = 31464,
  [pbr::OriginalName("TT_CARD_BONDS_REMOVE")] TtCardBondsRemove = 31465,
  [pbr::OriginalName("TT_CARD_BONDS_SETUP")] TtCardBondsSetup = 31466,
  [pbr::OriginalName("TT_CARD_BONDS_SETDOWN")] TtCardBondsSetdown = 31467,
  [pbr::OriginalName("TT_CARD_BONDS_TRANSFER")] TtCardBondsTransfer = 31468,
  [pbr::OriginalName("TT_CARD_Treasured")] TtCardTreasured = 31469,
  [pbr::OriginalName("TT_EQUIP_GET_RANK")] TtEquipGetRank = 31470,
  /// <summary>
  /// The attribute-point codes take 31500 to 31505 with no gaps. TtMailClaimMail follows alone at
  /// 31602.
  /// </summary>
  [pbr::OriginalName("TT_ALLOCATE_ATTR_POINTS")] TtAllocateAttrPoints = 31500,
  [pbr::OriginalName("TT_RESET_ATTR_POINTS")] TtResetAttrPoints = 31501,
  [pbr::OriginalName("TT_PLAYER_CHANGEPOWER_NTF")] TtPlayerChangepowerNtf = 31502,
  [pbr::OriginalName("TT_PLAYER_POWERPACKAGE_NTF")] TtPlayerPowerpackageNtf = 31503,
  [pbr::OriginalName("TT_CHANGE_ATTR_POINTS_PLAN")] TtChangeAttrPointsPlan = 31504,
  [pbr::OriginalName("TT_CHANGE_ATTR_POINTS_PLAN_NAME")] TtChangeAttrPointsPlanName = 31505,
  [pbr::OriginalName("TT_MAIL_CLAIM_MAIL")] TtMailClaimMail = 31602,
  /// <summary>
  /// The guild group runs from 32210 to 32323. It skips 32216 to 32219, 32240, 32244 to 32246,
  /// 32248, 32253, 32254, 32258 to 32265, 32274 and 32276 to 32280. Before reusing a number in
  /// those gaps, search the whole enum for it, since another prefix may already hold it.
  /// </summary>
  [pbr::OriginalName("TT_GUILD_CREATE")] TtGuildCreate = 32210,
  [pbr::OriginalName("TT_GUILD_RECOMMEND_LIST")] TtGuildRecommendList = 32211,
  [pbr::OriginalName("TT_GUILD_CREATHELPER_LIST")] TtGuildCreathelperList = 32212,
  [pbr::OriginalName("TT_GUILD_FULL_NTF")] TtGuildFullNtf = 32213,
  [pbr::OriginalName("TT_GUILD_MEMBER_CHANGE_NTF")] TtGuildMemberChangeNtf = 32214,
  [pbr::OriginalName("TT_GUILD_CANCLE_CREATE")] TtGuildCancleCreate = 32215,
  [pbr::OriginalName("TT_GUILD_CREATEHELPER_OPE")] TtGuildCreatehelperOpe = 32220,
  [pbr::OriginalName("TT_GUILD_CREATEHELPER_LEAVE")] TtGuildCreatehelperLeave = 32221,
  [pbr::OriginalName("TT_GUILD_CREATEHELPER_NTF")] TtGuildCreatehelperNtf = 32222,
  [pbr::OriginalName("TT_GUILD_ENTER_APPLY")] TtGuildEnterApply = 32223,
  [pbr::OriginalName("TT_GUILD_ENTER_OPE")] TtGuildEnterOpe = 32224,
  [pbr::OriginalName("TT_GUILD_ENTER_APPLY_NTF")] TtGuildEnterApplyNtf = 32225,
  [pbr::OriginalName("TT_GUILD_NEWS")] TtGuildNews = 32226,
  [pbr::OriginalName("TT_GUILD_NEWS_NTF")] TtGuildNewsNtf = 32227,
  [pbr::OriginalName("TT_GUILD_EVENT")] TtGuildEvent = 32228,
  [pbr::OriginalName("TT_GUILD_EVENT_NTF")] TtGuildEventNtf = 32229,
  [pbr::OriginalName("TT_GUILD_EDIT")] TtGuildEdit = 32230,
  [pbr::OriginalName("TT_GUILD_BASE_INFO_CHANGE_NTF")] TtGuildBaseInfoChangeNtf = 32231,
  [pbr::OriginalName("TT_GUILD_CHANGE_OFFICIAL")] TtGuildChangeOfficial = 32232,
  [pbr::OriginalName("TT_GUILD_MEMBER_KICK")] TtGuildMemberKick = 32233,
  [pbr::OriginalName("TT_GUILD_MEMBER_LEAVE")] TtGuildMemberLeave = 32234,
  [pbr::OriginalName("TT_GUILD_PEACH")] TtGuildPeach = 32235,
  [pbr::OriginalName("TT_GUILD_PEACH_APPLY")] TtGuildPeachApply = 32236,
  [pbr::OriginalName("TT_GUILD_INVITE")] TtGuildInvite = 32237,
  [pbr::OriginalName("TT_GUILD_INVITE_SYN")] TtGuildInviteSyn = 32238,
  [pbr::OriginalName("TT_GUILD_INVITE_ACK")] TtGuildInviteAck = 32239,
  /// <summary>
  /// TtGuildBroadEmail is 32241, so 32240 has no member between it and TtGuildInviteAck at 32239.
  /// Guild codes from 32287 to 32323 then run with no gaps.
  /// </summary>
  [pbr::OriginalName("TT_GUILD_BROAD_EMAIL")] TtGuildBroadEmail = 32241,
  [pbr::OriginalName("TT_GUILD_BUILDING_LEVELUP")] TtGuildBuildingLevelup = 32242,
  [pbr::OriginalName("TT_GUILD_PRAY_SHOW")] TtGuildPrayShow = 32243,
  [pbr::OriginalName("TT_GUILD_CATSHOP_SHOW")] TtGuildCatshopShow = 32247,
  [pbr::OriginalName("TT_GUILD_CATSHOP_SUBMIT")] TtGuildCatshopSubmit = 32249,
  [pbr::OriginalName("TT_GUILD_CATSHOP_WANT_HELP")] TtGuildCatshopWantHelp = 32250,
  [pbr::OriginalName("TT_GUILD_CATSHOP_HELP_OTHER")] TtGuildCatshopHelpOther = 32251,
  [pbr::OriginalName("TT_GUILD_CATSHOP_HELPLIST_SHOW")] TtGuildCatshopHelplistShow = 32252,
  [pbr::OriginalName("TT_GUILD_CATSHOP_DEPART")] TtGuildCatshopDepart = 32255,
  [pbr::OriginalName("TT_GUILD_ENTER_HOME")] TtGuildEnterHome = 32256,
  [pbr::OriginalName("TT_GUILD_RECRUIT")] TtGuildRecruit = 32257,
  [pbr::OriginalName("TT_GUILD_DUNGEON_CALLMEMBER")] TtGuildDungeonCallmember = 32266,
  [pbr::OriginalName("TT_GUILD_DUNGEON_CALLMEMBER_NTF")] TtGuildDungeonCallmemberNtf = 32267,
  [pbr::OriginalName("TT_GUILD_DUNGEON_INFO_NTF")] TtGuildDungeonInfoNtf = 32268,
  [pbr::OriginalName("TT_GUILD_MEMBER_ID_LIST")] TtGuildMemberIdList = 32269,
  [pbr::OriginalName("TT_GUILD_WARTIME_STORE_PREPAY")] TtGuildWartimeStorePrepay = 32270,
  [pbr::OriginalName("TT_GUILD_ATTACK_CITY_BUILD")] TtGuildAttackCityBuild = 32271,
  [pbr::OriginalName("TT_GUILD_WARTIME_STORE_CANCEL_USE")] TtGuildWartimeStoreCancelUse = 32272,
  [pbr::OriginalName("TT_GUILD_WARTIME_STORE_NTF")] TtGuildWartimeStoreNtf = 32273,
  [pbr::OriginalName("TT_GUILD_WARTIME_STORE_ITEM_ADD")] TtGuildWartimeStoreItemAdd = 32275,
  [pbr::OriginalName("TT_GUILD_VEHICLE_USE")] TtGuildVehicleUse = 32281,
  [pbr::OriginalName("TT_GUILD_WARTIME_TOOL_BELONG_OPER")] TtGuildWartimeToolBelongOper = 32282,
  [pbr::OriginalName("TT_GUILD_WARTIME_TOOL_EXCHANGE_OPER")] TtGuildWartimeToolExchangeOper = 32283,
  [pbr::OriginalName("TT_GUILD_WARTIME_GET_TOOL_BELONG_LIST")] TtGuildWartimeGetToolBelongList = 32284,
  [pbr::OriginalName("TT_GUILD_WARTIME_ROLE_TOOL_PERMISSION_NTF")] TtGuildWartimeRoleToolPermissionNtf = 32285,
  [pbr::OriginalName("TT_GUILD_WARTIME_TOOL_BELONG_INFO_CHANGE_NTF")] TtGuildWartimeToolBelongInfoChangeNtf = 32286,
  [pbr::OriginalName("TT_GUILD_GET_ITEM_DATA")] TtGuildGetItemData = 32287,
  [pbr::OriginalName("TT_GUILD_CATSHOP_REFRESH")] TtGuildCatshopRefresh = 32288,
  [pbr::OriginalName("TT_GUILD_CATSHOP_HELP_NOTIFY")] TtGuildCatshopHelpNotify = 32289,
  [pbr::OriginalName("TT_GUILD_DETAIL_DATA")] TtGuildDetailData = 32290,
  [pbr::OriginalName("TT_GUILD_MONEY_RANK")] TtGuildMoneyRank = 32291,
  [pbr::OriginalName("TT_GUILD_PULL_CREATE_HELPER_APPLY")] TtGuildPullCreateHelperApply = 32292,
  [pbr::OriginalName("TT_GUILD_CREATE_HELPER_APPLY_OPE")] TtGuildCreateHelperApplyOpe = 32293,
  [pbr::OriginalName("TT_GUILD_INVITE_CREATE_HELPER_TOKEN")] TtGuildInviteCreateHelperToken = 32294,
  [pbr::OriginalName("TT_GUILD_INVITE_CREATE_HELPER_OPE")] TtGuildInviteCreateHelperOpe = 32295,
  [pbr::OriginalName("TT_GUILD_INVITE_FORBID")] TtGuildInviteForbid = 32296,
  [pbr::OriginalName("TT_GUILD_CONVENE")] TtGuildConvene = 32297,
  [pbr::OriginalName("TT_GUILD_CONVENE_NOTIFY")] TtGuildConveneNotify = 32298,
  [pbr::OriginalName("TT_GUILD_CONFIRM_CONVENE")] TtGuildConfirmConvene = 32299,
  [pbr::OriginalName("TT_GUILD_TAKE_ACTIVITY_BONUS")] TtGuildTakeActivityBonus = 32300,
  [pbr::OriginalName("TT_GUILD_BUY_GUILD_COMMODITY")] TtGuildBuyGuildCommodity = 32301,
  [pbr::OriginalName("TT_GUILD_QUICK_JOIN_ELITE_GROUP")] TtGuildQuickJoinEliteGroup = 32302,
  [pbr::OriginalName("TT_GUILD_GET_ELITE_GROUP_DATA")] TtGuildGetEliteGroupData = 32303,
  [pbr::OriginalName("TT_GUILD_QUERY_TECH")] TtGuildQueryTech = 32304,
  [pbr::OriginalName("TT_GUILD_OPERATE_TECH")] TtGuildOperateTech = 32305,
  [pbr::OriginalName("TT_GUILD_QUERY_TIMED_STRATEGY")] TtGuildQueryTimedStrategy = 32306,
  [pbr::OriginalName("TT_GUILD_REFRESH_TIMED_STRATEGY_POOL")] TtGuildRefreshTimedStrategyPool = 32307,
  [pbr::OriginalName("TT_GUILD_ACTIVATE_TIMED_STRATEGY")] TtGuildActivateTimedStrategy = 32308,
  [pbr::OriginalName("TT_GUILD_UNLOAD_TIMED_STRATEGY")] TtGuildUnloadTimedStrategy = 32309,
  [pbr::OriginalName("TT_GUILD_INVITE_HELPER_NOTIFY")] TtGuildInviteHelperNotify = 32310,
  [pbr::OriginalName("TT_GUILD_RECEIVE_WEEK_ACTIVE_REWARD")] TtGuildReceiveWeekActiveReward = 32311,
  [pbr::OriginalName("TT_GUILD_REQUEST_TERRITORY_WARS_TECH_WAREHOUSE")] TtGuildRequestTerritoryWarsTechWarehouse = 32312,
  [pbr::OriginalName("TT_GUILD_QUICK_CREATE_ELITE_TEAM")] TtGuildQuickCreateEliteTeam = 32313,
  [pbr::OriginalName("TT_GUILD_PULL_MERGE_GUILD_DATA")] TtGuildPullMergeGuildData = 32314,
  [pbr::OriginalName("TT_GUILD_PULL_RECOMMEND_MERGE_GUILD")] TtGuildPullRecommendMergeGuild = 32315,
  [pbr::OriginalName("TT_GUILD_MERGE_GUILD_DETAIL_DATA")] TtGuildMergeGuildDetailData = 32316,
  [pbr::OriginalName("TT_GUILD_SAVE_MERGE_MEMBER")] TtGuildSaveMergeMember = 32317,
  [pbr::OriginalName("TT_GUILD_MERGE_GUILD_OPE")] TtGuildMergeGuildOpe = 32318,
  [pbr::OriginalName("TT_GUILD_INVITE_MERGE_GUILD")] TtGuildInviteMergeGuild = 32319,
  [pbr::OriginalName("TT_GUILD_RED_DOT_NOTIFY")] TtGuildRedDotNotify = 32320,
  [pbr::OriginalName("TT_GUILD_ELITE_GROUP_CHANGE_NOTIFY")] TtGuildEliteGroupChangeNotify = 32321,
  [pbr::OriginalName("TT_GUILD_SWITCH_SCENE_SYNC_GUILDID")] TtGuildSwitchSceneSyncGuildid = 32322,
  [pbr::OriginalName("TT_GUILD_SYNC_GUILD_DATA_ONCE")] TtGuildSyncGuildDataOnce = 32323,
  /// <summary>
  /// TtFunctionBanNotify (32402) is declared before TtFunctionErrorNotify (32401). Reflection over
  /// the members lists them in that reversed order, but each member's value is set only by the
  /// number written after it.
  /// </summary>
  [pbr::OriginalName("TT_FUNCTION_BAN_NOTIFY")] TtFunctionBanNotify = 32402,
  [pbr::OriginalName("TT_FUNCTION_ERROR_NOTIFY")] TtFunctionErrorNotify = 32401,
  /// <summary>
  /// The TT_TM_ codes run from 32502 to 32530 and skip 32504, 32509, 32519 and 32523. Several steps
  /// come as three codes in a row ending REQ, CHECK and SURE, for example TtTmSaleReq 32506,
  /// TtTmSaleCheck 32507 and TtTmSaleSure 32508.
  /// </summary>
  [pbr::OriginalName("TT_TM_PLAYER_CARE")] TtTmPlayerCare = 32502,
  [pbr::OriginalName("TT_TM_MENU_INFO")] TtTmMenuInfo = 32503,
  [pbr::OriginalName("TT_TM_ALL_SKU_INFO")] TtTmAllSkuInfo = 32505,
  [pbr::OriginalName("TT_TM_SALE_REQ")] TtTmSaleReq = 32506,
  [pbr::OriginalName("TT_TM_SALE_CHECK")] TtTmSaleCheck = 32507,
  [pbr::OriginalName("TT_TM_SALE_SURE")] TtTmSaleSure = 32508,
  [pbr::OriginalName("TT_TM_BUY_REQ")] TtTmBuyReq = 32510,
  [pbr::OriginalName("TT_TM_BUY_CHECK")] TtTmBuyCheck = 32511,
  [pbr::OriginalName("TT_TM_BUY_SURE")] TtTmBuySure = 32512,
  [pbr::OriginalName("TT_TM_TAKE_DOWN")] TtTmTakeDown = 32513,
  [pbr::OriginalName("TT_TM_PRICE_QUERY")] TtTmPriceQuery = 32514,
  [pbr::OriginalName("TT_TM_SHOW_MY_SALE")] TtTmShowMySale = 32515,
  [pbr::OriginalName("TT_TM_BUY_SALE_POSITION")] TtTmBuySalePosition = 32516,
  [pbr::OriginalName("TT_TM_BUY_SALE_POSITION_CHECK")] TtTmBuySalePositionCheck = 32517,
  [pbr::OriginalName("TT_TM_BUY_SALE_POSITION_SURE")] TtTmBuySalePositionSure = 32518,
  [pbr::OriginalName("TT_TM_NOTIFY_VIP_INFO")] TtTmNotifyVipInfo = 32520,
  [pbr::OriginalName("TT_TM_REFLESH")] TtTmReflesh = 32521,
  [pbr::OriginalName("TT_TM_REFLESH_CHECK")] TtTmRefleshCheck = 32522,
  [pbr::OriginalName("TT_TM_BUY_PUBLICITY_CHECK")] TtTmBuyPublicityCheck = 32524,
  [pbr::OriginalName("TT_TM_BUY_PUBLICITY_NTF")] TtTmBuyPublicityNtf = 32525,
  [pbr::OriginalName("TT_TM_QUERY_ITEMINFO")] TtTmQueryIteminfo = 32526,
  [pbr::OriginalName("TT_TM_GET_CARE_LIST")] TtTmGetCareList = 32527,
  [pbr::OriginalName("TT_TM_GET_RECORD")] TtTmGetRecord = 32528,
  [pbr::OriginalName("TT_TM_FILTER_QUERY")] TtTmFilterQuery = 32529,
  [pbr::OriginalName("TT_TM_ALL_MENUS")] TtTmAllMenus = 32530,
  /// <summary>
  /// The TT_TRADE_ codes run from 32601 to 32630 and skip 32624 and 32627. TtTradeCommonNotify at
  /// 32630 is the highest code in the trade group.
  /// </summary>
  [pbr::OriginalName("TT_TRADE_COUNT_PRODUCT")] TtTradeCountProduct = 32601,
  [pbr::OriginalName("TT_TRADE_QUERY_PRODUCT")] TtTradeQueryProduct = 32602,
  [pbr::OriginalName("TT_TRADE_QUERY_ITEM_INVENTORY")] TtTradeQueryItemInventory = 32603,
  [pbr::OriginalName("TT_TRADE_FIND_ITEM_PRICE")] TtTradeFindItemPrice = 32604,
  [pbr::OriginalName("TT_TRADE_BUY_INFO")] TtTradeBuyInfo = 32605,
  [pbr::OriginalName("TT_TRADE_SALE_INFO")] TtTradeSaleInfo = 32606,
  [pbr::OriginalName("TT_TRADE_QUERY_PLAYER_BOOTH")] TtTradeQueryPlayerBooth = 32607,
  [pbr::OriginalName("TT_TRADE_FIND_USER_CREDIT_SCORE")] TtTradeFindUserCreditScore = 32608,
  [pbr::OriginalName("TT_TRADE_FIND_RECENT_PRICE")] TtTradeFindRecentPrice = 32609,
  [pbr::OriginalName("TT_TRADE_SEARCH_TOP_PROPS")] TtTradeSearchTopProps = 32610,
  [pbr::OriginalName("TT_TRADE_QUERY_ALL_ITEM_INVENTORY")] TtTradeQueryAllItemInventory = 32611,
  [pbr::OriginalName("TT_TRADE_BUY_ITEM")] TtTradeBuyItem = 32612,
  [pbr::OriginalName("TT_TRADE_PUT_ON_ITEM")] TtTradePutOnItem = 32613,
  [pbr::OriginalName("TT_TRADE_UNLOCK_CUBE")] TtTradeUnlockCube = 32614,
  [pbr::OriginalName("TT_TRADE_PUT_OFF_ITEM")] TtTradePutOffItem = 32615,
  [pbr::OriginalName("TT_TRADE_CONCENTRADE")] TtTradeConcentrade = 32616,
  [pbr::OriginalName("TT_TRADE_REFRESH")] TtTradeRefresh = 32617,
  [pbr::OriginalName("TT_TRADE_GETITEMINFO_BY_SKUID")] TtTradeGetiteminfoBySkuid = 32618,
  [pbr::OriginalName("TT_TRADE_BUY_NORMAL_ITEM")] TtTradeBuyNormalItem = 32619,
  [pbr::OriginalName("TT_TRADE_CHANGE_ITEM_PRICE")] TtTradeChangeItemPrice = 32620,
  [pbr::OriginalName("TT_TRADE_QUERY_ALL_ITEM")] TtTradeQueryAllItem = 32621,
  [pbr::OriginalName("TT_TRADE_IN_QUEUE")] TtTradeInQueue = 32622,
  [pbr::OriginalName("TT_TRADE_QUERY_PENALTY_ORDERS")] TtTradeQueryPenaltyOrders = 32623,
  [pbr::OriginalName("TT_TRADE_QUERY_MULTI_PRODUCT")] TtTradeQueryMultiProduct = 32625,
  [pbr::OriginalName("TT_TRADE_PRE_TRADE_TOP")] TtTradePreTradeTop = 32626,
  [pbr::OriginalName("TT_TRADE_GET_PRE_TRADE_TOP_BY_PAGE")] TtTradeGetPreTradeTopByPage = 32628,
  [pbr::OriginalName("TT_TRADE_REFUND_PRE_TRADE_TOP")] TtTradeRefundPreTradeTop = 32629,
  [pbr::OriginalName("TT_TRADE_COMMON_NOTIFY")] TtTradeCommonNotify = 32630,
  /// <summary>
  /// The NPC and interaction codes take 32700 to 32709, skipping 32706 and 32707. The career-lease
  /// codes follow at 32721 and 32722.
  /// </summary>
  [pbr::OriginalName("TT_NPC_INTERACTION")] TtNpcInteraction = 32700,
  [pbr::OriginalName("TT_NPC_UPDATE_CANNON")] TtNpcUpdateCannon = 32701,
  [pbr::OriginalName("TT_INTERACT_CHANGE_NTF")] TtInteractChangeNtf = 32702,
  [pbr::OriginalName("TT_USE_INTERACT_ACTION")] TtUseInteractAction = 32703,
  [pbr::OriginalName("TT_CHANGE_3C_NTF")] TtChange3CNtf = 32704,
  [pbr::OriginalName("TT_NPC_SKILLS_CD")] TtNpcSkillsCd = 32705,
  [pbr::OriginalName("TT_CHANGE_VEHICLE_SEAT")] TtChangeVehicleSeat = 32708,
  [pbr::OriginalName("TT_EXIT_CUT_SCENE_STATE")] TtExitCutSceneState = 32709,
  [pbr::OriginalName("TT_LEASE_CAREER_SPECIAL_ITEM")] TtLeaseCareerSpecialItem = 32721,
  [pbr::OriginalName("TT_CANCEL_LEASE_CAREER_SPECIAL_ITEM")] TtCancelLeaseCareerSpecialItem = 32722,
  /// <summary>
  /// The mount codes take 32741 to 32750 with no gaps. TtRidermountChangeNtf (32746) sits among
  /// them even though its prefix is TT_RIDERMOUNT_ rather than TT_MOUNT_.
  /// </summary>
  [pbr::OriginalName("TT_MOUNT_FULL_NTF")] TtMountFullNtf = 32741,
  [pbr::OriginalName("TT_MOUNT_CHANGE_NTF")] TtMountChangeNtf = 32742,
  [pbr::OriginalName("TT_MOUNT_SETCONFIG")] TtMountSetconfig = 32743,
  [pbr::OriginalName("TT_MOUNT_GETSCOREAWARD")] TtMountGetscoreaward = 32744,
  [pbr::OriginalName("TT_MOUNT_RIDER")] TtMountRider = 32745,
  [pbr::OriginalName("TT_RIDERMOUNT_CHANGE_NTF")] TtRidermountChangeNtf = 32746,
  [pbr::OriginalName("TT_MOUNT_UNLOCK_NTF")] TtMountUnlockNtf = 32747,
  [pbr::OriginalName("TT_MOUNT_ETCHANT_REFRESH")] TtMountEtchantRefresh = 32748,
  [pbr::OriginalName("TT_MOUNT_ETCHANT_SAVE")] TtMountEtchantSave = 32749,
  [pbr::OriginalName("TT_MOUNT_SET_ETCHANT_PLAN")] TtMountSetEtchantPlan = 32750,
  /// <summary>
  /// The climb-tower codes take 32801 to 32809 and skip 32806. Their prefixes differ:
  /// TT_CLIM_TOWER_, TT_QUERY_CLIMBOWER_, TT_CLIMBOWER_ and TT_CLIMBTOWER_. A search by name prefix
  /// will not find the whole group at once.
  /// </summary>
  [pbr::OriginalName("TT_CLIM_TOWER_START")] TtClimTowerStart = 32801,
  [pbr::OriginalName("TT_CLIM_TOWER_END")] TtClimTowerEnd = 32802,
  [pbr::OriginalName("TT_CLIM_TOWER_SET_PETS")] TtClimTowerSetPets = 32803,
  [pbr::OriginalName("TT_CLIM_TOWER_SWEEP")] TtClimTowerSweep = 32804,
  [pbr::OriginalName("TT_CLIM_TOWER_INFO")] TtClimTowerInfo = 32805,
  [pbr::OriginalName("TT_QUERY_CLIMBOWER_FIRST_PASS")] TtQueryClimbowerFirstPass = 32807,
  [pbr::OriginalName("TT_CLIMBOWER_CLAIM_FIRST_PASS_REWARD")] TtClimbowerClaimFirstPassReward = 32808,
  [pbr::OriginalName("TT_CLIMBTOWER_SYNC_PET_DEAD_STATE")] TtClimbtowerSyncPetDeadState = 32809,
  [pbr::OriginalName("TT_AFTER_REFRESH_NOTIFY")] TtAfterRefreshNotify = 32820,
  /// <summary>
  /// TtGrowthclassGetRankReward is 33830, yet it is declared just before the pet codes that start
  /// at 33302. Its number lies above TtLifejobEnd (33600) and below the relation group at 34000, so
  /// it falls outside the pet, stalls and lifejob ranges that surround it in this list.
  /// </summary>
  [pbr::OriginalName("TT_GROWTHCLASS_GET_RANK_REWARD")] TtGrowthclassGetRankReward = 33830,
  /// <summary>
  /// The TT_PET_ codes run from 33302 to 33325 and skip 33306 and 33321. This number 33302 is
  /// different from TtGuildChallengeOpenReq at 83302, so a mistyped leading digit gives a valid but
  /// unrelated code.
  /// </summary>
  [pbr::OriginalName("TT_PET_LV_UP")] TtPetLvUp = 33302,
  [pbr::OriginalName("TT_PET_PROGRESS_UP")] TtPetProgressUp = 33303,
  [pbr::OriginalName("TT_PET_STAR_UP")] TtPetStarUp = 33304,
  [pbr::OriginalName("TT_PET_BROKEN_DECOMPOSE")] TtPetBrokenDecompose = 33305,
  [pbr::OriginalName("TT_PET_LOTTERY")] TtPetLottery = 33307,
  [pbr::OriginalName("TT_PET_COMBINE")] TtPetCombine = 33308,
  [pbr::OriginalName("TT_PET_LIST_UPDATE")] TtPetListUpdate = 33309,
  [pbr::OriginalName("TT_PET_REBIRTH")] TtPetRebirth = 33310,
  [pbr::OriginalName("TT_PET_STATE_UPDATE")] TtPetStateUpdate = 33311,
  [pbr::OriginalName("TT_PET_FRAGMENTS_BROKEN")] TtPetFragmentsBroken = 33312,
  [pbr::OriginalName("TT_PET_SELF_CHOSSE")] TtPetSelfChosse = 33313,
  [pbr::OriginalName("TT_PET_SWITCH_PLAN")] TtPetSwitchPlan = 33314,
  [pbr::OriginalName("TT_PET_CHANGE_PLAN_NAME")] TtPetChangePlanName = 33315,
  [pbr::OriginalName("TT_PET_INCUBATION_LEVEL_UP")] TtPetIncubationLevelUp = 33316,
  [pbr::OriginalName("TT_PET_INCUBATION_OPENUI_LV")] TtPetIncubationOpenuiLv = 33317,
  [pbr::OriginalName("TT_PET_GENERATE_EGG")] TtPetGenerateEgg = 33318,
  [pbr::OriginalName("TT_PET_EGG_REWARD")] TtPetEggReward = 33319,
  [pbr::OriginalName("TT_PET_SET_SKIP_ANIM")] TtPetSetSkipAnim = 33320,
  [pbr::OriginalName("TT_PET_INCUBATION_EGG_ACCELERATE")] TtPetIncubationEggAccelerate = 33322,
  [pbr::OriginalName("TT_PET_BREAK")] TtPetBreak = 33323,
  [pbr::OriginalName("TT_PET_COLLECT_ACTIVE")] TtPetCollectActive = 33324,
  [pbr::OriginalName("TT_PET_INCUBATION_FAST_EGG")] TtPetIncubationFastEgg = 33325,
  /// <summary>
  /// TtPetEnd is 33400, and every TT_PET_ member listed above it falls between 33302 and 33325.
  /// That gap of 75 unused numbers below 33400 is where new pet codes can go without reaching the
  /// stalls codes that start at 33401.
  /// </summary>
  [pbr::OriginalName("TT_PET_END")] TtPetEnd = 33400,
  /// <summary>
  /// "TT_STALLS_STARTStalls" becomes TtStallsStartstalls, because the part "STARTStalls" is not
  /// split at the case change and is lower-cased after its first letter. The TT_STALLS_ members
  /// below with mixed-case OriginalNames, such as "TT_STALLS_QueryStallsLine", become
  /// TtStallsQueryStallsLine the same way: each underscore part keeps only its first letter
  /// capitalized.
  /// </summary>
  [pbr::OriginalName("TT_STALLS_STARTStalls")] TtStallsStartstalls = 33401,
  [pbr::OriginalName("TT_STALLS_QueryStallsLine")] TtStallsQueryStallsLine = 33402,
  [pbr::OriginalName("TT_STALLS_PutItem")] TtStallsPutItem = 33403,
  [pbr::OriginalName("TT_STALLS_RemoveItem")] TtStallsRemoveItem = 33404,
  [pbr::OriginalName("TT_STALLS_UpdateItemPrice")] TtStallsUpdateItemPrice = 33405,
  [pbr::OriginalName("TT_STALLS_BuyItem")] TtStallsBuyItem = 33406,
  [pbr::OriginalName("TT_STALLS_EndStalls")] TtStallsEndStalls = 33407,
  [pbr::OriginalName("TT_STALLS_StallsInfo")] TtStallsStallsInfo = 33408,
  [pbr::OriginalName("TT_STALLS_SyncBuyerStallsInfo")] TtStallsSyncBuyerStallsInfo = 33409,
  [pbr::OriginalName("TT_STALLS_UpdateStallsName")] TtStallsUpdateStallsName = 33410,
  [pbr::OriginalName("TT_STALLS_ChangeNtf")] TtStallsChangeNtf = 33411,
  [pbr::OriginalName("TT_STALLS_SyncBuyerStallsInfoNtf")] TtStallsSyncBuyerStallsInfoNtf = 33413,
  [pbr::OriginalName("TT_STALLS_StallsBuyerLeaveStalls")] TtStallsStallsBuyerLeaveStalls = 33414,
  [pbr::OriginalName("TT_STALLS_QueryItemPrice")] TtStallsQueryItemPrice = 33415,
  [pbr::OriginalName("TT_STALLS_EndStallsInfoNtf")] TtStallsEndStallsInfoNtf = 33416,
  [pbr::OriginalName("TT_STALLS_TopItem")] TtStallsTopItem = 33417,
  [pbr::OriginalName("TT_STALLS_ShareCheck")] TtStallsShareCheck = 33418,
  [pbr::OriginalName("TT_STALLS_SyncPlayerAvatarInfo")] TtStallsSyncPlayerAvatarInfo = 33422,
  /// <summary>
  /// TtStallsEnd is 33500. The TT_STALLS_ codes above it run from 33401 to 33422 and skip 33412 and
  /// 33419 to 33421, so every one of them is below 33500.
  /// </summary>
  [pbr::OriginalName("TT_STALLS_END")] TtStallsEnd = 33500,
  /// <summary>
  /// The TT_LIFEJOB_ codes run from 33501 to 33516 with no gaps, and TtLifejobEnd is 33600. All
  /// sixteen lie between TtStallsEnd (33500) and TtLifejobEnd.
  /// </summary>
  [pbr::OriginalName("TT_LIFEJOB_SwitchLife")] TtLifejobSwitchLife = 33501,
  [pbr::OriginalName("TT_LIFEJOB_ChooseTitlePoint")] TtLifejobChooseTitlePoint = 33502,
  [pbr::OriginalName("TT_LIFEJOB_RefreshTitlePoint")] TtLifejobRefreshTitlePoint = 33503,
  [pbr::OriginalName("TT_LIFEJOB_StartForge")] TtLifejobStartForge = 33504,
  [pbr::OriginalName("TT_LIFEJOB_UpGradeJobTile")] TtLifejobUpGradeJobTile = 33505,
  [pbr::OriginalName("TT_LIFEJOB_StudyRecipe")] TtLifejobStudyRecipe = 33506,
  [pbr::OriginalName("TT_LIFEJOB_StudyCollection")] TtLifejobStudyCollection = 33507,
  [pbr::OriginalName("TT_LIFEJOB_StudyCollectionDrop")] TtLifejobStudyCollectionDrop = 33508,
  [pbr::OriginalName("TT_LIFEJOB_CheckCanCollect")] TtLifejobCheckCanCollect = 33509,
  [pbr::OriginalName("TT_LIFEJOB_GetForgeCostTime")] TtLifejobGetForgeCostTime = 33510,
  [pbr::OriginalName("TT_LIFEJOB_ChooseTitlePointEx")] TtLifejobChooseTitlePointEx = 33511,
  [pbr::OriginalName("TT_LIFEJOB_RefreshTitlePointEx")] TtLifejobRefreshTitlePointEx = 33512,
  [pbr::OriginalName("TT_LIFEJOB_GetHealthCostAll")] TtLifejobGetHealthCostAll = 33513,
  [pbr::OriginalName("TT_LIFEJOB_GetHealthCost")] TtLifejobGetHealthCost = 33514,
  [pbr::OriginalName("TT_LIFEJOB_GetHealthCostNtf")] TtLifejobGetHealthCostNtf = 33515,
  [pbr::OriginalName("TT_LIFEJOB_MiniGame")] TtLifejobMiniGame = 33516,
  [pbr::OriginalName("TT_LIFEJOB_END")] TtLifejobEnd = 33600,
  /// <summary>
  /// The TT_RELATION_ codes run from 34000 to 34024 and skip 34003. TtRelationEnd is 36000, so
  /// every relation code here lies below it, leaving 34025 to 35999 unassigned.
  /// </summary>
  [pbr::OriginalName("TT_RELATION_ADVENTURE_GROUP_CREATE")] TtRelationAdventureGroupCreate = 34000,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_GROUP_DELETE")] TtRelationAdventureGroupDelete = 34001,
  [pbr::OriginalName("TT_RELATION_PULL_HELPER_ADVENTURE_GROUP_LIST")] TtRelationPullHelperAdventureGroupList = 34002,
  [pbr::OriginalName("TT_RELATION_PULL_HELPER_ADVENTURE_GROUP_HELPER_APPLY")] TtRelationPullHelperAdventureGroupHelperApply = 34004,
  [pbr::OriginalName("TT_RELATION_HELPER_ADVENTURE_GROUP_APPLYER_OPE")] TtRelationHelperAdventureGroupApplyerOpe = 34005,
  [pbr::OriginalName("TT_RELATION_START_BECOME_BROTHERS")] TtRelationStartBecomeBrothers = 34006,
  [pbr::OriginalName("TT_RELATION_EDIT_ADVENTURE_GROUP_INFO")] TtRelationEditAdventureGroupInfo = 34007,
  [pbr::OriginalName("TT_RELATION_PULL_ADVENTURE_GROUP_LIST")] TtRelationPullAdventureGroupList = 34008,
  [pbr::OriginalName("TT_RELATION_NORMAL_ADVENTURE_GROUP_OPE")] TtRelationNormalAdventureGroupOpe = 34009,
  [pbr::OriginalName("TT_RELATION_NORMAL_ADVENTURE_MEMBER_DATA")] TtRelationNormalAdventureMemberData = 34010,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_FULL_DATA")] TtRelationAdventureFullData = 34011,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_DATA_CHANGE_NOTIFY")] TtRelationAdventureDataChangeNotify = 34012,
  [pbr::OriginalName("TT_RELATION_CHECK_START_BECOME_BROTHERS")] TtRelationCheckStartBecomeBrothers = 34013,
  [pbr::OriginalName("TT_RELATION_ENTER_BECOME_BROTHERS_DUNGEON")] TtRelationEnterBecomeBrothersDungeon = 34014,
  [pbr::OriginalName("TT_RELATION_SELECT_SAPLING")] TtRelationSelectSapling = 34015,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_DECLARATION")] TtRelationAdventureDeclaration = 34016,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_CONVENE")] TtRelationAdventureConvene = 34017,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_CONVENE_NOTIFY")] TtRelationAdventureConveneNotify = 34018,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_CONFIRM_CONVENE")] TtRelationAdventureConfirmConvene = 34019,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_COMMEMORATE")] TtRelationAdventureCommemorate = 34020,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_WATERING_SAPLING")] TtRelationAdventureWateringSapling = 34021,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_GET_SAPLING_DATA")] TtRelationAdventureGetSaplingData = 34022,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_DETAIL_DATA")] TtRelationAdventureDetailData = 34023,
  [pbr::OriginalName("TT_RELATION_ADVENTURE_DATA_CREATE_SUCCESS_NOTIFY")] TtRelationAdventureDataCreateSuccessNotify = 34024,
  [pbr::OriginalName("TT_RELATION_END")] TtRelationEnd = 36000,
  [pbr::OriginalName("TT_SETTING_SAVE_SETTING_INFO")] TtSettingSaveSettingInfo = 39000,
  /// <summary>
  /// TtCellEnd is 39999. Every member declared above it has a value at or below 39000, and every
  /// member declared after it is 42000 or higher. The enum itself does not enforce this split; it
  /// holds only because of how the numbers were assigned.
  /// </summary>
  [pbr::OriginalName("TT_CELL_END")] TtCellEnd = 39999,
  /// <summary>
  /// The TT_TEAM_ codes run from 42000 to 42052 with gaps at 42016, 42019 to 42022, 42024, 42025,
  /// 42028 to 42030, 42032, 42035 and 42038 to 42045. The codes from 42046 to 42052 run with no
  /// gaps.
  /// </summary>
  [pbr::OriginalName("TT_TEAM_CREATE")] TtTeamCreate = 42000,
  [pbr::OriginalName("TT_TEAM_LEAVE")] TtTeamLeave = 42001,
  [pbr::OriginalName("TT_TEAM_CHANGETYPE")] TtTeamChangetype = 42002,
  [pbr::OriginalName("TT_TEAM_CHANGEINFO")] TtTeamChangeinfo = 42003,
  [pbr::OriginalName("TT_TEAM_INVITE")] TtTeamInvite = 42004,
  [pbr::OriginalName("TT_TEAM_NOTIFY_INVITEE")] TtTeamNotifyInvitee = 42005,
  [pbr::OriginalName("TT_TEAM_INVITEE_RESP")] TtTeamInviteeResp = 42006,
  [pbr::OriginalName("TT_TEAM_OPERATE_MEMEBER")] TtTeamOperateMemeber = 42007,
  [pbr::OriginalName("TT_TEAM_OPERATE_BROADCAST")] TtTeamOperateBroadcast = 42008,
  [pbr::OriginalName("TT_TEAM_RALLY")] TtTeamRally = 42009,
  [pbr::OriginalName("TT_TEAM_RALLY_BROADCAST")] TtTeamRallyBroadcast = 42010,
  [pbr::OriginalName("TT_TEAM_RALLY_RESP")] TtTeamRallyResp = 42011,
  [pbr::OriginalName("TT_TEAM_Editor")] TtTeamEditor = 42012,
  [pbr::OriginalName("TT_TEAM_GETLIST")] TtTeamGetlist = 42013,
  [pbr::OriginalName("TT_TEAM_ENTER")] TtTeamEnter = 42014,
  [pbr::OriginalName("TT_TEAM_SETFLAG")] TtTeamSetflag = 42015,
  [pbr::OriginalName("TT_TEAM_INVITE_LIST")] TtTeamInviteList = 42017,
  [pbr::OriginalName("TT_TEAM_APPLY_LIST")] TtTeamApplyList = 42018,
  [pbr::OriginalName("TT_TEAM_RALLY_RESP_NOTIFY")] TtTeamRallyRespNotify = 42023,
  [pbr::OriginalName("TT_TEAM_NEWMEMBER_BROADCAST")] TtTeamNewmemberBroadcast = 42026,
  [pbr::OriginalName("TT_TEAM_CHANGETYPE_NOTIFY")] TtTeamChangetypeNotify = 42027,
  [pbr::OriginalName("TT_TEAM_FOLLOW_OPER")] TtTeamFollowOper = 42031,
  [pbr::OriginalName("TT_TEAM_ENTER_READY_QUEUE_NOTIFY")] TtTeamEnterReadyQueueNotify = 42033,
  [pbr::OriginalName("TT_TEAM_RECRUIT")] TtTeamRecruit = 42034,
  [pbr::OriginalName("TT_TEAM_CHANGE_MEMBER_STATE")] TtTeamChangeMemberState = 42036,
  [pbr::OriginalName("TT_TEAM_BROADCAST_LEAVE")] TtTeamBroadcastLeave = 42037,
  [pbr::OriginalName("TT_TEAM_CONFIRM_REMINDERS_NOTIFY")] TtTeamConfirmRemindersNotify = 42046,
  [pbr::OriginalName("TT_TEAM_CONFIRM_REMINDERS")] TtTeamConfirmReminders = 42047,
  [pbr::OriginalName("TT_TEAM_ALL")] TtTeamAll = 42048,
  [pbr::OriginalName("TT_TEAM_BASE_UPDATE")] TtTeamBaseUpdate = 42049,
  [pbr::OriginalName("TT_TEAM_MEMBER_UPDATE")] TtTeamMemberUpdate = 42050,
  [pbr::OriginalName("TT_TEAM_MEMBER_BATTLE_UPDATE")] TtTeamMemberBattleUpdate = 42051,
  [pbr::OriginalName("TT_TEAM_MEMBER_INDEX_UPDATE")] TtTeamMemberIndexUpdate = 42052,
  /// <summary>
  /// The TT_MVP_ codes take 43008 to 43014 with no gaps. The title codes 43102 and 43103 and the
  /// chat-emoji codes 43302 to 43304 follow, each group alone in its own hundred.
  /// </summary>
  [pbr::OriginalName("TT_MVP_P2S_NOTICE")] TtMvpP2SNotice = 43008,
  [pbr::OriginalName("TT_MVP_CLIENT_BRIEF_INFO")] TtMvpClientBriefInfo = 43009,
  [pbr::OriginalName("TT_MVP_CLIENT_AWARD_DROP_NTF")] TtMvpClientAwardDropNtf = 43010,
  [pbr::OriginalName("TT_MVP_CLIENT_AWARD_NUM")] TtMvpClientAwardNum = 43011,
  [pbr::OriginalName("TT_MVP_CLIENT_REPORT_RANK")] TtMvpClientReportRank = 43012,
  [pbr::OriginalName("TT_MVP_DEAD_NOTIFY")] TtMvpDeadNotify = 43013,
  [pbr::OriginalName("TT_MVP_CLIENT_RESULT_NTF")] TtMvpClientResultNtf = 43014,
  [pbr::OriginalName("TT_TITLE_LEVEL")] TtTitleLevel = 43102,
  [pbr::OriginalName("TT_TITLEINFO_NTF")] TtTitleinfoNtf = 43103,
  [pbr::OriginalName("TT_PUBLIC_CHAT_NEW_EMOJI_NTF")] TtPublicChatNewEmojiNtf = 43302,
  [pbr::OriginalName("TT_PUBLIC_CHAT_EMOJI")] TtPublicChatEmoji = 43303,
  [pbr::OriginalName("TT_PUBLIC_CHAT_EMOJI_INSTALL")] TtPublicChatEmojiInstall = 43304,
  /// <summary>
  /// The AFK group uses 43401 to 43412 with no gaps. TtSetHighMagnification holds 43406 but is
  /// declared last, after 43412. Only by reading the numbers can you see that the run is complete.
  /// </summary>
  [pbr::OriginalName("TT_WILD_AFK_INFO")] TtWildAfkInfo = 43401,
  [pbr::OriginalName("TT_WILD_AFK_NTF")] TtWildAfkNtf = 43402,
  [pbr::OriginalName("TT_WILD_SAVE_CHARGE")] TtWildSaveCharge = 43403,
  [pbr::OriginalName("TT_SET_MONSTER_COLLECTION")] TtSetMonsterCollection = 43404,
  [pbr::OriginalName("TT_RECEIVE_OFFLINE_REWARD")] TtReceiveOfflineReward = 43405,
  [pbr::OriginalName("TT_AFK_DUNGEON_RESULT")] TtAfkDungeonResult = 43407,
  [pbr::OriginalName("TT_AFK_DUNGEON_START")] TtAfkDungeonStart = 43408,
  [pbr::OriginalName("TT_START_HIGH_MULTIPLIER_TIME")] TtStartHighMultiplierTime = 43409,
  [pbr::OriginalName("TT_PAUSE_HIGH_MULTIPLIER_TIME")] TtPauseHighMultiplierTime = 43410,
  [pbr::OriginalName("TT_GENERATE_AFK_DROP_SNAPSHOT")] TtGenerateAfkDropSnapshot = 43411,
  [pbr::OriginalName("TT_SUSPEND_REASON")] TtSuspendReason = 43412,
  [pbr::OriginalName("TT_SET_HIGH_MAGNIFICATION")] TtSetHighMagnification = 43406,
  /// <summary>
  /// The activity codes take 43501 to 43505, and the TT_GVE_HUNTING_ codes take 43510 to 43516.
  /// TtUseHuntingSkillNtf (43512) sits among the hunting codes although its prefix is TT_USE_.
  /// </summary>
  [pbr::OriginalName("TT_ACTIVITY_DATA_NTF")] TtActivityDataNtf = 43501,
  [pbr::OriginalName("TT_ACTIVITY_COMMON_RPC")] TtActivityCommonRpc = 43502,
  [pbr::OriginalName("TT_ACTIVITY_UPLOAD_DATA")] TtActivityUploadData = 43503,
  [pbr::OriginalName("TT_DAILY_ACTIVITY_COMMON")] TtDailyActivityCommon = 43504,
  [pbr::OriginalName("TT_DAILY_ACTIVITY_COMMON_NOTIFY")] TtDailyActivityCommonNotify = 43505,
  [pbr::OriginalName("TT_GVE_HUNTING_MATCHED_NOTIFY")] TtGveHuntingMatchedNotify = 43510,
  [pbr::OriginalName("TT_GVE_HUNTING_LIVE_RANK_NOTIFY")] TtGveHuntingLiveRankNotify = 43511,
  [pbr::OriginalName("TT_USE_HUNTING_SKILL_NTF")] TtUseHuntingSkillNtf = 43512,
  [pbr::OriginalName("TT_GVE_HUNTING_MATCH_RESULT_NOTIFY")] TtGveHuntingMatchResultNotify = 43513,
  [pbr::OriginalName("TT_USE_GVE_HUNTING_SKILL_REQ")] TtUseGveHuntingSkillReq = 43514,
  [pbr::OriginalName("TT_GVE_HUNTING_SKILLS_NOTIFY")] TtGveHuntingSkillsNotify = 43515,
  [pbr::OriginalName("TT_GVE_HUNTING_HISTORY_QUERY")] TtGveHuntingHistoryQuery = 43516,
  /// <summary>
  /// The siege codes are 44402, 44403 and 44404. Nothing is declared between 44404 and 70000, so
  /// that span of numbers has no members.
  /// </summary>
  [pbr::OriginalName("TT_SIEGE_GET_BASE_INFO")] TtSiegeGetBaseInfo = 44402,
  [pbr::OriginalName("TT_SIEGE_CITY_HISTORY_INFO")] TtSiegeCityHistoryInfo = 44403,
  [pbr::OriginalName("TT_SIEGE_DUNGEON_RESULT_NTF")] TtSiegeDungeonResultNtf = 44404,
  /// <summary>
  /// TtScemgrStart (70000) and TtScemgrEnd (74999) bracket the two TT_SCEMGR_SCENE_ codes at 70009
  /// and 70010. Everything from 70000 upward is above 65535 and needs 17 or more bits. That is no
  /// problem for an int-based enum, but it means these codes cannot be stored in a 16-bit field
  /// without losing the high bits.
  /// </summary>
  [pbr::OriginalName("TT_SCEMGR_START")] TtScemgrStart = 70000,
  [pbr::OriginalName("TT_SCEMGR_SCENE_GET_LINEINFO")] TtScemgrSceneGetLineinfo = 70009,
  [pbr::OriginalName("TT_SCEMGR_SCENE_SWITCHSCENELINE")] TtScemgrSceneSwitchsceneline = 70010,
  [pbr::OriginalName("TT_SCEMGR_END")] TtScemgrEnd = 74999,
  /// <summary>
  /// The TT_ACHIEVEMENT_ codes 76002, 76003, 76004, 76009 and 76010 all lie between
  /// TtAchievementStart (76000) and TtAchievementEnd (76999).
  /// </summary>
  [pbr::OriginalName("TT_ACHIEVEMENT_START")] TtAchievementStart = 76000,
  [pbr::OriginalName("TT_ACHIEVEMENT_GET_REWARD")] TtAchievementGetReward = 76002,
  [pbr::OriginalName("TT_ACHIEVEMENT_GET_POINT_REWARD")] TtAchievementGetPointReward = 76003,
  [pbr::OriginalName("TT_ACHIEVEMENT_SHARE_INFO")] TtAchievementShareInfo = 76004,
  [pbr::OriginalName("TT_ACHIEVEMENT_UPDATE_ACHIEVEMENT_HINTLEVEL")] TtAchievementUpdateAchievementHintlevel = 76009,
  [pbr::OriginalName("TT_ACHIEVEMENT_GET_ALL_REWARD")] TtAchievementGetAllReward = 76010,
  [pbr::OriginalName("TT_ACHIEVEMENT_END")] TtAchievementEnd = 76999,
  /// <summary>
  /// The IM_SDK group spans 77000 to 77099. It has two members with other prefixes:
  /// TtJoinChatChannel (77002) and TtMutePlayerInChannel (77003). A range test against 77000 and
  /// 77099 catches them, and a prefix test on TT_IM_SDK_ does not.
  /// </summary>
  [pbr::OriginalName("TT_IM_SDK_START")] TtImSdkStart = 77000,
  [pbr::OriginalName("TT_IM_SDK_USERSIG")] TtImSdkUsersig = 77001,
  [pbr::OriginalName("TT_JOIN_CHAT_CHANNEL")] TtJoinChatChannel = 77002,
  [pbr::OriginalName("TT_MUTE_PLAYER_IN_CHANNEL")] TtMutePlayerInChannel = 77003,
  [pbr::OriginalName("TT_IM_SDK_END")] TtImSdkEnd = 77099,
  /// <summary>
  /// The auction codes run from 82000 to 82020 and skip 82003 and 82008. Their names start with
  /// TT_QUERY_, TT_BIDDING_, TT_GET_, TT_CANCEL_, TT_DUNGEON_, TT_BATCH_ and others, so the number
  /// range is what gathers them.
  /// </summary>
  [pbr::OriginalName("TT_QUERY_AUCTION")] TtQueryAuction = 82000,
  [pbr::OriginalName("TT_BIDDING_AUCTION")] TtBiddingAuction = 82001,
  [pbr::OriginalName("TT_AUCTION_ITEM_CHANGE")] TtAuctionItemChange = 82002,
  [pbr::OriginalName("TT_QUERY_HISTORY_AUCTION")] TtQueryHistoryAuction = 82004,
  [pbr::OriginalName("TT_QUERY_SELF_AUCTION")] TtQuerySelfAuction = 82005,
  [pbr::OriginalName("TT_QUERY_AUCTION_BONUS")] TtQueryAuctionBonus = 82006,
  [pbr::OriginalName("TT_GET_AUCTION_BONUS")] TtGetAuctionBonus = 82007,
  [pbr::OriginalName("TT_GET_AUCTION")] TtGetAuction = 82009,
  [pbr::OriginalName("TT_CANCEL_BIDDING_AUCTION")] TtCancelBiddingAuction = 82010,
  [pbr::OriginalName("TT_CANCEL_DUNGEON_AUCTION")] TtCancelDungeonAuction = 82011,
  [pbr::OriginalName("TT_DUNGEON_AUCTION_NTF")] TtDungeonAuctionNtf = 82012,
  [pbr::OriginalName("TT_DUNGEON_AUCTIONITEM_NTF")] TtDungeonAuctionitemNtf = 82013,
  [pbr::OriginalName("TT_BATCH_BIDDING_AUCTION")] TtBatchBiddingAuction = 82014,
  [pbr::OriginalName("TT_HAS_AUTO_BIDDING_AUCTION_NTF")] TtHasAutoBiddingAuctionNtf = 82015,
  [pbr::OriginalName("TT_RESUME_AUTO_BIDDING_AUCTION")] TtResumeAutoBiddingAuction = 82016,
  [pbr::OriginalName("TT_PRE_AUCTION_ITEM_STACK_QUERY")] TtPreAuctionItemStackQuery = 82017,
  [pbr::OriginalName("TT_BATCH_CANCEL_BIDDING_AUCTION")] TtBatchCancelBiddingAuction = 82018,
  [pbr::OriginalName("TT_QUERY_AUCTION_COUNT")] TtQueryAuctionCount = 82019,
  [pbr::OriginalName("TT_AUCTION_REDDOT_NTF")] TtAuctionReddotNtf = 82020,
  /// <summary>
  /// The friend chat-group codes take 82200 to 82211 with no gaps. The two notify codes sit apart
  /// at 82250 and 82251. TtSoundtransmission follows alone at 82301.
  /// </summary>
  [pbr::OriginalName("TT_CREATE_FRIEND_CHATGROUP")] TtCreateFriendChatgroup = 82200,
  [pbr::OriginalName("TT_RENAME_FRIEND_CHATGROUP")] TtRenameFriendChatgroup = 82201,
  [pbr::OriginalName("TT_INVITE_FRIEND_CHATGROUP")] TtInviteFriendChatgroup = 82202,
  [pbr::OriginalName("TT_KICK_FRIEND_CHATGROUP")] TtKickFriendChatgroup = 82203,
  [pbr::OriginalName("TT_DISMISS_FRIEND_CHATGROUP")] TtDismissFriendChatgroup = 82204,
  [pbr::OriginalName("TT_LEAVE_FRIEND_CHATGROUP")] TtLeaveFriendChatgroup = 82205,
  [pbr::OriginalName("TT_SET_FRIEND_CHATGROUP_DND")] TtSetFriendChatgroupDnd = 82206,
  [pbr::OriginalName("TT_FETCH_FRIEND_SYSTEM_METADATA")] TtFetchFriendSystemMetadata = 82207,
  [pbr::OriginalName("TT_SET_FRIEND_SYSTEM_METADATA")] TtSetFriendSystemMetadata = 82208,
  [pbr::OriginalName("TT_GIVE_FRIEND_GIFT")] TtGiveFriendGift = 82209,
  [pbr::OriginalName("TT_FETCH_RECOMMEND_FRIENDS")] TtFetchRecommendFriends = 82210,
  [pbr::OriginalName("TT_PULLRECOMMENDPLAYERS")] TtPullrecommendplayers = 82211,
  [pbr::OriginalName("TT_FRIEND_CHATGROUP_NOTIFY")] TtFriendChatgroupNotify = 82250,
  [pbr::OriginalName("TT_RECEIVE_FRIEND_GIFT_NOTIFY")] TtReceiveFriendGiftNotify = 82251,
  [pbr::OriginalName("TT_SOUNDTRANSMISSION")] TtSoundtransmission = 82301,
  /// <summary>
  /// The commodity and shop codes take 82332 to 82342 with no gaps. TtDungeonShop (82334) and
  /// TtSentGiftsListNtf (82339) sit among them under other prefixes.
  /// </summary>
  [pbr::OriginalName("TT_BUY_COMMODITY")] TtBuyCommodity = 82332,
  [pbr::OriginalName("TT_COMMODITY_COLLECT")] TtCommodityCollect = 82333,
  [pbr::OriginalName("TT_DUNGEON_SHOP")] TtDungeonShop = 82334,
  [pbr::OriginalName("TT_COMMODITY_PRESENT")] TtCommodityPresent = 82335,
  [pbr::OriginalName("TT_COMMODITY_PICK")] TtCommodityPick = 82336,
  [pbr::OriginalName("TT_COMMODITY_PRESENT_LIST_NTF")] TtCommodityPresentListNtf = 82337,
  [pbr::OriginalName("TT_COMMODITY_GET_INFO")] TtCommodityGetInfo = 82338,
  [pbr::OriginalName("TT_SENT_GIFTS_LIST_NTF")] TtSentGiftsListNtf = 82339,
  [pbr::OriginalName("TT_BATCH_BUY_COMMODITY")] TtBatchBuyCommodity = 82340,
  [pbr::OriginalName("TT_SHOPPING_CART_ADD")] TtShoppingCartAdd = 82341,
  [pbr::OriginalName("TT_SHOPPING_CART_REMOVE")] TtShoppingCartRemove = 82342,
  /// <summary>
  /// The totem codes run from 82361 to 82370 with no gaps. TtUpgradeTotemSystem (82365) sits among
  /// them even though its name starts with TT_UPGRADE_.
  /// </summary>
  [pbr::OriginalName("TT_TOTEM_INFO_NOTIFY")] TtTotemInfoNotify = 82361,
  [pbr::OriginalName("TT_TOTEM_SETUP")] TtTotemSetup = 82362,
  [pbr::OriginalName("TT_TOTEM_REFINE_ATTR")] TtTotemRefineAttr = 82363,
  [pbr::OriginalName("TT_TOTEM_REFINE_SKILL")] TtTotemRefineSkill = 82364,
  [pbr::OriginalName("TT_UPGRADE_TOTEM_SYSTEM")] TtUpgradeTotemSystem = 82365,
  [pbr::OriginalName("TT_TOTEM_COMBINE")] TtTotemCombine = 82366,
  [pbr::OriginalName("TT_TOTEM_SWITCH_PLAN")] TtTotemSwitchPlan = 82367,
  [pbr::OriginalName("TT_TOTEM_CHANGE_PLAN_NAME")] TtTotemChangePlanName = 82368,
  [pbr::OriginalName("TT_TOTEM_SWAP")] TtTotemSwap = 82369,
  [pbr::OriginalName("TT_TOTEM_APPRAISE")] TtTotemAppraise = 82370,
  /// <summary>
  /// The library codes take 82403 to 82407, and the emblem codes take 82422 to 82426. Each group is
  /// gap-free, with unused numbers between them.
  /// </summary>
  [pbr::OriginalName("TT_LIBRARY_BORROW_PAGE")] TtLibraryBorrowPage = 82403,
  [pbr::OriginalName("TT_LIBRARY_CARD_UNLOCK")] TtLibraryCardUnlock = 82404,
  [pbr::OriginalName("TT_LIBRARY_SWITCH_THEME")] TtLibrarySwitchTheme = 82405,
  [pbr::OriginalName("TT_LIBRARY_CLAIM_BOOK_REWARD")] TtLibraryClaimBookReward = 82406,
  [pbr::OriginalName("TT_LIBRARY_MONSTER_UNLOCK")] TtLibraryMonsterUnlock = 82407,
  [pbr::OriginalName("TT_EMBLEM_SETUP")] TtEmblemSetup = 82422,
  [pbr::OriginalName("TT_EMBLEM_SETDOWN")] TtEmblemSetdown = 82423,
  [pbr::OriginalName("TT_EMBLEM_UPGRADE")] TtEmblemUpgrade = 82424,
  [pbr::OriginalName("TT_EMBLEM_SWITCH_PLAN")] TtEmblemSwitchPlan = 82425,
  [pbr::OriginalName("TT_EMBLEM_CHANGE_NAME")] TtEmblemChangeName = 82426,
  /// <summary>
  /// The barroom codes run from 82481 to 82514. They skip 82495 to 82497, 82502, 82503 and 82509 to
  /// 82512. Several of these members have no BARROOM in their name, for example TtApplyOpenMic,
  /// TtDownMic and TtTransferOwner.
  /// </summary>
  [pbr::OriginalName("TT_CREATE_BARROOM")] TtCreateBarroom = 82481,
  [pbr::OriginalName("TT_ENTER_BARROOM")] TtEnterBarroom = 82482,
  [pbr::OriginalName("TT_EXIT_BARROOM")] TtExitBarroom = 82483,
  [pbr::OriginalName("TT_INVITE_ENTER_BARROOM")] TtInviteEnterBarroom = 82484,
  [pbr::OriginalName("TT_INVITE_ENTER_BARROOM_NOTIFY")] TtInviteEnterBarroomNotify = 82485,
  [pbr::OriginalName("TT_RESPONSE_INVITE_ENTER_BARROOM")] TtResponseInviteEnterBarroom = 82486,
  [pbr::OriginalName("TT_APPLY_OPEN_MIC")] TtApplyOpenMic = 82487,
  [pbr::OriginalName("TT_DOWN_MIC")] TtDownMic = 82488,
  [pbr::OriginalName("TT_TRANSFER_OWNER")] TtTransferOwner = 82489,
  [pbr::OriginalName("TT_MODIFY_CONTROL_MIC_TYPE")] TtModifyControlMicType = 82490,
  [pbr::OriginalName("TT_PRESENT_GIFT")] TtPresentGift = 82491,
  [pbr::OriginalName("TT_OWNER_HANDLE_APPLY_OPEN_MIC")] TtOwnerHandleApplyOpenMic = 82492,
  [pbr::OriginalName("TT_OWNER_SET_MIC_ORDER")] TtOwnerSetMicOrder = 82493,
  [pbr::OriginalName("TT_OWNER_SET_BARROOMINFO")] TtOwnerSetBarroominfo = 82494,
  [pbr::OriginalName("TT_FORBIDDEN_USERTALK")] TtForbiddenUsertalk = 82498,
  [pbr::OriginalName("TT_CANCEL_FORBIDDEN_USERTALK")] TtCancelForbiddenUsertalk = 82499,
  [pbr::OriginalName("TT_KCIKOUT_USER")] TtKcikoutUser = 82500,
  [pbr::OriginalName("TT_CANCEL_KCIKOUT_USER")] TtCancelKcikoutUser = 82501,
  [pbr::OriginalName("TT_BARROOM_SHUTUPALL")] TtBarroomShutupall = 82504,
  [pbr::OriginalName("TT_BARROOM_CANCEL_SHUTUPALL")] TtBarroomCancelShutupall = 82505,
  [pbr::OriginalName("TT_BARROOM_INFOCHANGE_NOTIFY")] TtBarroomInfochangeNotify = 82506,
  [pbr::OriginalName("TT_BARROOM_USER_ENTER")] TtBarroomUserEnter = 82507,
  [pbr::OriginalName("TT_BARROOM_GET")] TtBarroomGet = 82508,
  [pbr::OriginalName("TT_BARROOM_GM_SET_BARROOMINFO")] TtBarroomGmSetBarroominfo = 82513,
  [pbr::OriginalName("TT_MUTE_BARROOM_PLAYER")] TtMuteBarroomPlayer = 82514,
  [pbr::OriginalName("TT_PERSONAL_UPDATE_APPEARANCE")] TtPersonalUpdateAppearance = 82553,
  [pbr::OriginalName("TT_PERSONAL_UPVOTE")] TtPersonalUpvote = 82554,
  [pbr::OriginalName("TT_PERSONAL_UPDATE_CUR_PLAN")] TtPersonalUpdateCurPlan = 82559,
  [pbr::OriginalName("TT_PERSONAL_UPDATE_PLANNAME")] TtPersonalUpdatePlanname = 82560,
  /// <summary>
  /// TtQueryHallOfFameInfo (82583) opens a run that continues with the TT_MULTI_DUNGEON_ codes
  /// through 82592 with no gaps.
  /// </summary>
  [pbr::OriginalName("TT_QUERY_HALL_OF_FAME_INFO")] TtQueryHallOfFameInfo = 82583,
  [pbr::OriginalName("TT_SYNC_MULTI_DUNGEON_AWARD_NOTIFY")] TtSyncMultiDungeonAwardNotify = 82584,
  [pbr::OriginalName("TT_MULTI_DUNGEON_PRAISE")] TtMultiDungeonPraise = 82585,
  [pbr::OriginalName("TT_MULTI_DUNGEON_PRAISE_NOTIFY")] TtMultiDungeonPraiseNotify = 82586,
  [pbr::OriginalName("TT_MULTI_DUNGEON_CLAIM_FIRST_PASS_AWARD")] TtMultiDungeonClaimFirstPassAward = 82587,
  [pbr::OriginalName("TT_MULTI_DUNGEON_MARK_SACRED_BLESSINGS")] TtMultiDungeonMarkSacredBlessings = 82588,
  [pbr::OriginalName("TT_MULTI_DUNGEON_CLAIM_HONOR_AWARD")] TtMultiDungeonClaimHonorAward = 82589,
  [pbr::OriginalName("TT_MULTI_DUNGEON_SET_JOB_POSITION")] TtMultiDungeonSetJobPosition = 82590,
  [pbr::OriginalName("TT_MULTI_DUNGEON_RANDOM_DUNGEON")] TtMultiDungeonRandomDungeon = 82591,
  [pbr::OriginalName("TT_MULTI_DUNGEON_SET_JOB_POSITION_GUIDE_FLAG")] TtMultiDungeonSetJobPositionGuideFlag = 82592,
  /// <summary>
  /// The emoji codes take 82601 to 82610 with no gaps. TtSetIdleEmoji, TtAddEmojiCollection and
  /// TtDelEmojiCollection are part of this range even though EMOJI is not the first word after TT_.
  /// </summary>
  [pbr::OriginalName("TT_EMOJI_INVITE")] TtEmojiInvite = 82601,
  [pbr::OriginalName("TT_EMOJI_START_PLAY")] TtEmojiStartPlay = 82602,
  [pbr::OriginalName("TT_SET_IDLE_EMOJI")] TtSetIdleEmoji = 82603,
  [pbr::OriginalName("TT_EMOJI_INVITE_NTF")] TtEmojiInviteNtf = 82604,
  [pbr::OriginalName("TT_EMOJI_INVITE_ACCEPT")] TtEmojiInviteAccept = 82605,
  [pbr::OriginalName("TT_EMOJI_INVITE_REFUSE")] TtEmojiInviteRefuse = 82606,
  [pbr::OriginalName("TT_EMOJI_STOP_PLAY")] TtEmojiStopPlay = 82607,
  [pbr::OriginalName("TT_ADD_EMOJI_COLLECTION")] TtAddEmojiCollection = 82608,
  [pbr::OriginalName("TT_DEL_EMOJI_COLLECTION")] TtDelEmojiCollection = 82609,
  [pbr::OriginalName("TT_EMOJI_INVITE_RESPONSE_NTF")] TtEmojiInviteResponseNtf = 82610,
  /// <summary>
  /// The TT_CHICKEN_ codes start at 82622 and reach 82680. The TT_MATCH_ codes are woven through
  /// this range: 82634 to 82639 and 82643 belong to TT_MATCH_ members, while 82640 to 82642 belong
  /// to TT_CHICKEN_ members. A range test on chicken numbers would also catch those match codes.
  /// </summary>
  [pbr::OriginalName("TT_CHICKEN_SELECT_ROLE_CAREER")] TtChickenSelectRoleCareer = 82622,
  [pbr::OriginalName("TT_CHICKEN_SELECT_ROLE_POSITION")] TtChickenSelectRolePosition = 82623,
  [pbr::OriginalName("TT_CHICKEN_NPC_BUY_ITEM")] TtChickenNpcBuyItem = 82624,
  [pbr::OriginalName("TT_CHICKEN_INSERT_CHICKEN_ITEM")] TtChickenInsertChickenItem = 82625,
  [pbr::OriginalName("TT_CHICKEN_USE_CHICKEN_ITEM")] TtChickenUseChickenItem = 82626,
  [pbr::OriginalName("TT_CHICKEN_DISCARD_CHICKEN_ITEM")] TtChickenDiscardChickenItem = 82627,
  [pbr::OriginalName("TT_CHICKEN_SELECT_FOLLOW")] TtChickenSelectFollow = 82628,
  [pbr::OriginalName("TT_CHICKEN_SELECT_FOLLOW_NOTIFY")] TtChickenSelectFollowNotify = 82629,
  [pbr::OriginalName("TT_CHICKEN_SELECT_POSITON_NOTIFY")] TtChickenSelectPositonNotify = 82630,
  [pbr::OriginalName("TT_CHICKEN_PICKUP_CHICKEN_ITEM")] TtChickenPickupChickenItem = 82631,
  [pbr::OriginalName("TT_CHICKEN_PICKUP_ALL_CHICKEN_ITEM")] TtChickenPickupAllChickenItem = 82632,
  [pbr::OriginalName("TT_CHICKEN_RESULT_NOTIFY")] TtChickenResultNotify = 82633,
  [pbr::OriginalName("TT_CHICKEN_CHANGE_WATCH_PLAYER_REQ")] TtChickenChangeWatchPlayerReq = 82640,
  [pbr::OriginalName("TT_CHICKEN_PLAYER_FORCE_DEAD")] TtChickenPlayerForceDead = 82641,
  [pbr::OriginalName("TT_CHICKEN_PICKUP_CHICKEN_ITEM_NOTIFY")] TtChickenPickupChickenItemNotify = 82642,
  [pbr::OriginalName("TT_CHICKEN_START_REVIVE")] TtChickenStartRevive = 82650,
  [pbr::OriginalName("TT_CHICKEN_READ_LIBRARY")] TtChickenReadLibrary = 82660,
  [pbr::OriginalName("TT_CHICKEN_RELIFE")] TtChickenRelife = 82661,
  [pbr::OriginalName("TT_CHICKEN_RELIFE_OTHER")] TtChickenRelifeOther = 82662,
  [pbr::OriginalName("TT_CHICKEN_RELIFE_NOTIFY")] TtChickenRelifeNotify = 82663,
  [pbr::OriginalName("TT_CHICKEN_SELECT_TASK")] TtChickenSelectTask = 82671,
  [pbr::OriginalName("TT_CHICKEN_OPEN_PANEL")] TtChickenOpenPanel = 82672,
  [pbr::OriginalName("TT_CHICKEN_FOLLOW")] TtChickenFollow = 82673,
  [pbr::OriginalName("TT_CHICKEN_INVITE_FOLLOW_NOTIFY")] TtChickenInviteFollowNotify = 82674,
  [pbr::OriginalName("TT_CHICKEN_WATCH_NOTIFY")] TtChickenWatchNotify = 82675,
  [pbr::OriginalName("TT_CHICKEN_TEAM_SELECT_POSITON_NOTIFY")] TtChickenTeamSelectPositonNotify = 82676,
  [pbr::OriginalName("TT_CHICKEN_MATCH_PLAYER_NUM_NOTIFY")] TtChickenMatchPlayerNumNotify = 82677,
  [pbr::OriginalName("TT_CHICKEN_ITEM_UPGRADE")] TtChickenItemUpgrade = 82678,
  [pbr::OriginalName("TT_CHICKEN_ITEM_UPGRADE_ALL")] TtChickenItemUpgradeAll = 82679,
  [pbr::OriginalName("TT_CHICKEN_OTHER_REVIVING_NOTIFY")] TtChickenOtherRevivingNotify = 82680,
  /// <summary>
  /// TtMatchStartMatch (82681) and TtMatchCancelMatch (82682) are declared first among the match
  /// codes. The other match codes that follow are lower (82634 to 82639, then 82643), so this run
  /// is not in ascending order.
  /// </summary>
  [pbr::OriginalName("TT_MATCH_START_MATCH")] TtMatchStartMatch = 82681,
  [pbr::OriginalName("TT_MATCH_CANCEL_MATCH")] TtMatchCancelMatch = 82682,
  [pbr::OriginalName("TT_MATCH_READY_REMINDER")] TtMatchReadyReminder = 82634,
  [pbr::OriginalName("TT_MATCH_READY_REMINDER_NOTIFY")] TtMatchReadyReminderNotify = 82635,
  [pbr::OriginalName("TT_MATCH_READY_NOTIFY")] TtMatchReadyNotify = 82636,
  [pbr::OriginalName("TT_MATCH_READY")] TtMatchReady = 82637,
  [pbr::OriginalName("TT_MATCH_START_MATCH_NOTIFY")] TtMatchStartMatchNotify = 82638,
  [pbr::OriginalName("TT_MATCH_CANCEL_MATCH_NOTIFY")] TtMatchCancelMatchNotify = 82639,
  [pbr::OriginalName("TT_MATCH_FAIL_MATCH_NOTIFY")] TtMatchFailMatchNotify = 82643,
  /// <summary>
  /// The season codes take 82701 to 82708 with no gaps. The TT_GENRE_ codes that follow run from
  /// 82800 to 82828 and skip 82811, 82814, 82815 and 82817 to 82821.
  /// </summary>
  [pbr::OriginalName("TT_FETCH_SEASON_INFO")] TtFetchSeasonInfo = 82701,
  [pbr::OriginalName("TT_START_MATCH_SEASON")] TtStartMatchSeason = 82702,
  [pbr::OriginalName("TT_QUERY_MATCH_SEASON")] TtQueryMatchSeason = 82703,
  [pbr::OriginalName("TT_EXECUTE_MATCH_SEASON")] TtExecuteMatchSeason = 82704,
  [pbr::OriginalName("TT_ADJUST_MATCH_SRASON")] TtAdjustMatchSrason = 82705,
  [pbr::OriginalName("TT_SET_SEASON_BREAK")] TtSetSeasonBreak = 82706,
  [pbr::OriginalName("TT_SEASON_TIME_INFO_NOTIFY")] TtSeasonTimeInfoNotify = 82707,
  [pbr::OriginalName("TT_SEASON_STATE_CHANGE_NOTIFY")] TtSeasonStateChangeNotify = 82708,
  [pbr::OriginalName("TT_GENRE_SEEKER")] TtGenreSeeker = 82800,
  [pbr::OriginalName("TT_GENRE_RESPONSE")] TtGenreResponse = 82801,
  [pbr::OriginalName("TT_GENRE_SEND_PLAN")] TtGenreSendPlan = 82802,
  [pbr::OriginalName("TT_GENRE_SAVE_PLAN")] TtGenreSavePlan = 82803,
  [pbr::OriginalName("TT_GENRE_DELETE_PLAN")] TtGenreDeletePlan = 82804,
  [pbr::OriginalName("TT_GENRE_DELETE_SEEKER")] TtGenreDeleteSeeker = 82805,
  [pbr::OriginalName("TT_GENRE_SWITCH_PLAN")] TtGenreSwitchPlan = 82806,
  [pbr::OriginalName("TT_GENRE_GENERATE_CODE")] TtGenreGenerateCode = 82807,
  [pbr::OriginalName("TT_GENRE_GET_MY_RECOMMENDATIONS")] TtGenreGetMyRecommendations = 82808,
  [pbr::OriginalName("TT_GENRE_GET_OTHERS_RECOMMENDATIONS")] TtGenreGetOthersRecommendations = 82809,
  [pbr::OriginalName("TT_GENRE_GET_MY_RECMMEND_CONCRETE")] TtGenreGetMyRecmmendConcrete = 82810,
  [pbr::OriginalName("TT_GENRE_RESPONSE_CODE")] TtGenreResponseCode = 82812,
  [pbr::OriginalName("TT_GENRE_APPLY_SEEKER_PLAN")] TtGenreApplySeekerPlan = 82813,
  [pbr::OriginalName("TT_GENRE_SWITCH_CHANGE_PLANNAME")] TtGenreSwitchChangePlanname = 82816,
  [pbr::OriginalName("TT_GENRE_UPDATE_NTF")] TtGenreUpdateNtf = 82822,
  [pbr::OriginalName("TT_GENRE_GET_PLAN_PROPERY")] TtGenreGetPlanPropery = 82823,
  [pbr::OriginalName("TT_GENRE_CHANGE_PLAN_NAME")] TtGenreChangePlanName = 82824,
  [pbr::OriginalName("TT_GENRE_GET_PLAN_POWER")] TtGenreGetPlanPower = 82825,
  [pbr::OriginalName("TT_GENRE_SEASON_NTF")] TtGenreSeasonNtf = 82826,
  [pbr::OriginalName("TT_GENRE_SETTING_SCHOOL")] TtGenreSettingSchool = 82827,
  [pbr::OriginalName("TT_GENRE_QUERY_OTHERS_RECOMMENDATIONS")] TtGenreQueryOthersRecommendations = 82828,
  /// <summary>
  /// The TT_SEASONPAGE_ codes take 82901 to 82903. The TT_NEW_ACTIVITY_ codes start at 82951, jump
  /// to 82960 and continue to 82967, with more at 82975 to 82977.
  /// </summary>
  [pbr::OriginalName("TT_SEASONPAGE_GET_DATA")] TtSeasonpageGetData = 82901,
  [pbr::OriginalName("TT_SEASONPAGE_RECEIVE_RANK_REWARD")] TtSeasonpageReceiveRankReward = 82902,
  [pbr::OriginalName("TT_SEASONPAGE_PUT_ON_HONOR_BADGE")] TtSeasonpagePutOnHonorBadge = 82903,
  [pbr::OriginalName("TT_NEW_ACTIVITY_GET_ACTIVITY_LIST")] TtNewActivityGetActivityList = 82951,
  [pbr::OriginalName("TT_NEW_ACTIVITY_PRE_SUBMIT_ITEM")] TtNewActivityPreSubmitItem = 82960,
  [pbr::OriginalName("TT_NEW_ACTIVITY_PRE_GET_DATA")] TtNewActivityPreGetData = 82961,
  [pbr::OriginalName("TT_NEW_ACTIVITY_PRE_RECEIVE_REWARD")] TtNewActivityPreReceiveReward = 82962,
  [pbr::OriginalName("TT_NEW_ACTIVITY_FRAGMENT_GATHER_ASK")] TtNewActivityFragmentGatherAsk = 82963,
  [pbr::OriginalName("TT_NEW_ACTIVITY_FRAGMENT_GATHER_SEND")] TtNewActivityFragmentGatherSend = 82964,
  [pbr::OriginalName("TT_NEW_ACTIVITY_FRAGMENT_GATHER_CRAFT")] TtNewActivityFragmentGatherCraft = 82965,
  [pbr::OriginalName("TT_NEW_ACTIVITY_FRAGMENT_GATHER_PROGRESS")] TtNewActivityFragmentGatherProgress = 82966,
  [pbr::OriginalName("TT_NEW_ACTIVITY_FRAGMENT_GATHER_ASK_FINISHED")] TtNewActivityFragmentGatherAskFinished = 82967,
  /// <summary>
  /// The TT_FLYINGDRAGON_ codes take 82968 to 82974. They sit between
  /// TtNewActivityFragmentGatherAskFinished (82967) and TtNewActivityPreGetRewardCommon (82975), so
  /// the new-activity codes do not form one unbroken range.
  /// </summary>
  [pbr::OriginalName("TT_FLYINGDRAGON_START_PRODUCE")] TtFlyingdragonStartProduce = 82968,
  [pbr::OriginalName("TT_FLYINGDRAGON_ASSIST_PRODUCE")] TtFlyingdragonAssistProduce = 82969,
  [pbr::OriginalName("TT_FLYINGDRAGON_QUERY_PRODUCE")] TtFlyingdragonQueryProduce = 82970,
  [pbr::OriginalName("TT_FLYINGDRAGON_SELF_ACCELERATE")] TtFlyingdragonSelfAccelerate = 82971,
  [pbr::OriginalName("TT_FLYINGDRAGON_COMPLETE_PRODUCE")] TtFlyingdragonCompleteProduce = 82972,
  [pbr::OriginalName("TT_FLYINGDRAGON_CEREMONY_THUMBSUP")] TtFlyingdragonCeremonyThumbsup = 82973,
  [pbr::OriginalName("TT_FLYINGDRAGON_PRODUCT_NOTIFY")] TtFlyingdragonProductNotify = 82974,
  [pbr::OriginalName("TT_NEW_ACTIVITY_PRE_GET_REWARD_COMMON")] TtNewActivityPreGetRewardCommon = 82975,
  [pbr::OriginalName("TT_NEW_ACTIVITY_COMMON")] TtNewActivityCommon = 82976,
  [pbr::OriginalName("TT_NEW_ACTIVITY_COMMON_NOTIFY")] TtNewActivityCommonNotify = 82977,
  /// <summary>
  /// The TT_TERRITORYWARS_ codes run from 83001 up to 83100 with many gaps. TtPvpSetRoleCamp
  /// (83007) and the TT_ESCORT_ codes at 83095 to 83097 sit inside this range under other prefixes.
  /// </summary>
  [pbr::OriginalName("TT_TERRITORYWARS_GET_MAP_DATA")] TtTerritorywarsGetMapData = 83001,
  [pbr::OriginalName("TT_TERRITORYWARS_MAP_DATA_NOTIFY")] TtTerritorywarsMapDataNotify = 83002,
  [pbr::OriginalName("TT_TERRITORYWARS_NOTIFY_SIEGE_CAMP_CHANGE")] TtTerritorywarsNotifySiegeCampChange = 83003,
  [pbr::OriginalName("TT_PVP_SET_ROLE_CAMP")] TtPvpSetRoleCamp = 83007,
  [pbr::OriginalName("TT_TERRITORYWARS_GET_GUILD_DATA")] TtTerritorywarsGetGuildData = 83008,
  [pbr::OriginalName("TT_TERRITORYWARS_AUCTION")] TtTerritorywarsAuction = 83010,
  [pbr::OriginalName("TT_TERRITORYWARS_GET_AUCTION")] TtTerritorywarsGetAuction = 83011,
  [pbr::OriginalName("TT_TERRITORYWARS_GET_BATTLE_STATE")] TtTerritorywarsGetBattleState = 83012,
  [pbr::OriginalName("TT_TERRITORYWARS_NOTIFY_BATTLE_STATE")] TtTerritorywarsNotifyBattleState = 83013,
  [pbr::OriginalName("TT_TERRITORYWARS_GET_STATISTIC")] TtTerritorywarsGetStatistic = 83014,
  [pbr::OriginalName("TT_TERRITORYWARS_DUNGEON_RESULT_NOTIFY")] TtTerritorywarsDungeonResultNotify = 83015,
  [pbr::OriginalName("TT_TERRITORYWARS_AUCTION_FINISH_TIME_NOTIFY")] TtTerritorywarsAuctionFinishTimeNotify = 83016,
  [pbr::OriginalName("TT_TERRITORYWARS_MAP_NOTIFY")] TtTerritorywarsMapNotify = 83017,
  [pbr::OriginalName("TT_TERRITORYWARS_OPEN_MINIMAP_STATUS")] TtTerritorywarsOpenMinimapStatus = 83018,
  [pbr::OriginalName("TT_TERRITORYWARS_FATIGUE_TELEPORT_NOTIFY")] TtTerritorywarsFatigueTeleportNotify = 83019,
  [pbr::OriginalName("TT_TERRITORYWARS_QUEUE_NOTIFY")] TtTerritorywarsQueueNotify = 83020,
  [pbr::OriginalName("TT_TERRITORYWARS_QUEUE_ENTER_NOTIFY")] TtTerritorywarsQueueEnterNotify = 83021,
  [pbr::OriginalName("TT_TERRITORYWARS_QUEUE_CANCEL")] TtTerritorywarsQueueCancel = 83022,
  [pbr::OriginalName("TT_TERRITORYWARS_QUEUE_AREA_STATUS_NOTIFY")] TtTerritorywarsQueueAreaStatusNotify = 83023,
  [pbr::OriginalName("TT_TERRITORYWARS_SUBMIT_DROP_ITEMS")] TtTerritorywarsSubmitDropItems = 83024,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_USE_NPC_SKILL")] TtTerritorywarsEscortUseNpcSkill = 83050,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_NPC_SKILL_NTF")] TtTerritorywarsEscortNpcSkillNtf = 83051,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_NPC_SKILL_SUCCESSFUL_NTF")] TtTerritorywarsEscortNpcSkillSuccessfulNtf = 83052,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_DETECT_MINI_MAP_NTF")] TtTerritorywarsEscortDetectMiniMapNtf = 83053,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_CART_ALL_NTF")] TtTerritorywarsEscortCartAllNtf = 83054,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_QUERY_GUILD_BY_OWNER")] TtTerritorywarsEscortQueryGuildByOwner = 83055,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_SELLING_GOODS")] TtTerritorywarsEscortSellingGoods = 83070,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_TRADE_HISTORY")] TtTerritorywarsEscortGuildTradeHistory = 83071,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_BUY")] TtTerritorywarsEscortGuildBuy = 83072,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_ORDER_LIST")] TtTerritorywarsEscortGuildOrderList = 83073,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_SELL")] TtTerritorywarsEscortGuildSell = 83074,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_TAKE_DOWN")] TtTerritorywarsEscortGuildTakeDown = 83075,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_SELL_ORDER_LIST")] TtTerritorywarsEscortGuildSellOrderList = 83076,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_OPERATE_APPLY")] TtTerritorywarsEscortOperateApply = 83077,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_INFO_NTF")] TtTerritorywarsEscortInfoNtf = 83078,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_PLAY_TIME")] TtTerritorywarsEscortPlayTime = 83079,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_PLAY_INFO")] TtTerritorywarsEscortGuildPlayInfo = 83080,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_PLAYERS_PLAY_INFO")] TtTerritorywarsEscortGuildPlayersPlayInfo = 83081,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_CART")] TtTerritorywarsEscortCart = 83082,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_SUCCESS")] TtTerritorywarsEscortSuccess = 83083,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILDS")] TtTerritorywarsEscortGuilds = 83084,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_STAGE")] TtTerritorywarsEscortStage = 83085,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_PLAY_TIMELIST")] TtTerritorywarsEscortPlayTimelist = 83086,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_TO_OPERATE")] TtTerritorywarsEscortToOperate = 83087,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_PLAYER_SCORE")] TtTerritorywarsEscortGuildPlayerScore = 83088,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_CART_NTF")] TtTerritorywarsEscortCartNtf = 83089,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_START_PLAY")] TtTerritorywarsEscortGuildStartPlay = 83090,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GUILD_PLAYER_GET_SCORE_AWARD")] TtTerritorywarsEscortGuildPlayerGetScoreAward = 83091,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_SUBMIT")] TtTerritorywarsEscortSubmit = 83092,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_DROP_SUBMIT")] TtTerritorywarsEscortDropSubmit = 83093,
  [pbr::OriginalName("TT_TERRITORYWARS_GUILD_SCENE_PLAYER_COUNT_NTF")] TtTerritorywarsGuildScenePlayerCountNtf = 83094,
  /// <summary>
  /// TtEscortSetMarkPos, TtEscortMarkPosNtf and TtEscortGather take 83095 to 83097 in the middle of
  /// the TT_TERRITORYWARS_ESCORT_ codes. Their C# names lack the Territorywars part, so a search
  /// for TtTerritorywarsEscort will not find them.
  /// </summary>
  [pbr::OriginalName("TT_ESCORT_SET_MARK_POS")] TtEscortSetMarkPos = 83095,
  [pbr::OriginalName("TT_ESCORT_MARK_POS_NTF")] TtEscortMarkPosNtf = 83096,
  [pbr::OriginalName("TT_ESCORT_GATHER")] TtEscortGather = 83097,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GROUP_TRANSFER_NTF")] TtTerritorywarsEscortGroupTransferNtf = 83098,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_GROUP_TRANSFER")] TtTerritorywarsEscortGroupTransfer = 83099,
  [pbr::OriginalName("TT_TERRITORYWARS_ESCORT_RANK")] TtTerritorywarsEscortRank = 83100,
  /// <summary>
  /// The TT_PARAGONLEVEL_ codes take 83101 to 83105 with no gaps, right after
  /// TtTerritorywarsEscortRank at 83100.
  /// </summary>
  [pbr::OriginalName("TT_PARAGONLEVEL_ALLOCATE_POINT")] TtParagonlevelAllocatePoint = 83101,
  [pbr::OriginalName("TT_PARAGONLEVEL_RUNE_INSTALL")] TtParagonlevelRuneInstall = 83102,
  [pbr::OriginalName("TT_PARAGONLEVEL_RUNE_REMOVE")] TtParagonlevelRuneRemove = 83103,
  [pbr::OriginalName("TT_PARAGONLEVEL_RESET_ALL")] TtParagonlevelResetAll = 83104,
  [pbr::OriginalName("TT_PARAGONLEVEL_RESET_SINGLE")] TtParagonlevelResetSingle = 83105,
  [pbr::OriginalName("TT_THREEDAY_LEVELAWARD")] TtThreedayLevelaward = 83200,
  [pbr::OriginalName("TT_THREEDAY_FUNCTIONPREVIEWAWARD")] TtThreedayFunctionpreviewaward = 83201,
  [pbr::OriginalName("TT_SEASON_REFINE_RECAST")] TtSeasonRefineRecast = 83220,
  [pbr::OriginalName("TT_SEASON_REFINE_SELECT_ATTR")] TtSeasonRefineSelectAttr = 83221,
  [pbr::OriginalName("TT_SEASON_REFINE_GIVEUP")] TtSeasonRefineGiveup = 83222,
  /// <summary>
  /// The guild campfire codes run from 83240 to 83248 with no gaps. They are separate from the main
  /// guild group that ends at 32323.
  /// </summary>
  [pbr::OriginalName("TT_GUILD_CAMPFIRE_LUCKYPLAYER_NOTIFY")] TtGuildCampfireLuckyplayerNotify = 83240,
  [pbr::OriginalName("TT_GUILD_CAMPFIRE_STAGECHANGE_NOTIFY")] TtGuildCampfireStagechangeNotify = 83241,
  [pbr::OriginalName("TT_GUILD_CAMPFIRE_INFO")] TtGuildCampfireInfo = 83242,
  [pbr::OriginalName("TT_GUILD_CAMPFIRE_ADD_ACCELERANT")] TtGuildCampfireAddAccelerant = 83243,
  [pbr::OriginalName("TT_GUILD_CAMPFIRE_PLAYERINFO")] TtGuildCampfirePlayerinfo = 83244,
  [pbr::OriginalName("TT_GUILD_CAMPFIRE_CREATE_MONSTERFRUIT")] TtGuildCampfireCreateMonsterfruit = 83245,
  [pbr::OriginalName("TT_GUILD_CAMPFIRE_HURRAY")] TtGuildCampfireHurray = 83246,
  [pbr::OriginalName("TT_GUILD_CAMPFIRE_BOSSDEADNOTIFY")] TtGuildCampfireBossdeadnotify = 83247,
  [pbr::OriginalName("TT_GUILD_CAMPFIRE_FINISH")] TtGuildCampfireFinish = 83248,
  [pbr::OriginalName("TT_TREASURE_EVENT_NOTIFY")] TtTreasureEventNotify = 83251,
  [pbr::OriginalName("TT_QUESTIONNAIRE_UNFINISHED_NOTIFY")] TtQuestionnaireUnfinishedNotify = 83260,
  [pbr::OriginalName("TT_BROADCAST_NOTIFY")] TtBroadcastNotify = 83270,
  [pbr::OriginalName("TT_POPUPIMAGE")] TtPopupimage = 83271,
  [pbr::OriginalName("TT_PLAYER_BAN_NOTIFY")] TtPlayerBanNotify = 83272,
  /// <summary>
  /// TtGuildChallengeOpenReq is 83302, which shares its last four digits with TtPetLvUp (33302).
  /// The two are separate codes about 50000 apart.
  /// </summary>
  [pbr::OriginalName("TT_GUILD_CHALLENGE_NOTIFY")] TtGuildChallengeNotify = 83300,
  [pbr::OriginalName("TT_GUILD_CHALLENGE_REQ")] TtGuildChallengeReq = 83301,
  [pbr::OriginalName("TT_GUILD_CHALLENGE_OPEN_REQ")] TtGuildChallengeOpenReq = 83302,
  [pbr::OriginalName("TT_DUNGEON_MODULE_EMOJI_PLAY_REQ")] TtDungeonModuleEmojiPlayReq = 83304,
  [pbr::OriginalName("TT_HIDDENTREASURE_MAP_INFO_NOTIFY")] TtHiddentreasureMapInfoNotify = 83350,
  [pbr::OriginalName("TT_HIDDENTREASURE_ROUND_INFO_REQ")] TtHiddentreasureRoundInfoReq = 83351,
  [pbr::OriginalName("TT_BATTLEGLORY_RANK_REWARD")] TtBattlegloryRankReward = 83400,
  [pbr::OriginalName("TT_LOTTERY_REQ")] TtLotteryReq = 83410,
  [pbr::OriginalName("TT_ADVENTURE_SELECT_REQ")] TtAdventureSelectReq = 83421,
  [pbr::OriginalName("TT_ADVENTURE_REFRESH_REQ")] TtAdventureRefreshReq = 83422,
  [pbr::OriginalName("TT_WORLDEXPLORATION_FILLPHASENODE_REQ")] TtWorldexplorationFillphasenodeReq = 83450,
  [pbr::OriginalName("TT_SOCIALOUTFIT_EQUIP")] TtSocialoutfitEquip = 83480,
  [pbr::OriginalName("TT_SOCIALOUTFIT_REFRESH")] TtSocialoutfitRefresh = 83481,
  [pbr::OriginalName("TT_HEROICSPIRIT_CHALLENGE")] TtHeroicspiritChallenge = 83490,
  [pbr::OriginalName("TT_HEROICSPIRIT_PRAY")] TtHeroicspiritPray = 83491,
  [pbr::OriginalName("TT_FIRSTHEART_GETTASKREWARD")] TtFirstheartGettaskreward = 83500,
  [pbr::OriginalName("TT_FIRSTHEART_GETSCOREREWARD")] TtFirstheartGetscorereward = 83501,
  [pbr::OriginalName("TT_SEASONTALENT_UPGRADE")] TtSeasontalentUpgrade = 83550,
  [pbr::OriginalName("TT_SEASONTALENT_SETPLAN")] TtSeasontalentSetplan = 83552,
  [pbr::OriginalName("TT_SEASONTALENT_SETPLANNAME")] TtSeasontalentSetplanname = 83553,
  [pbr::OriginalName("TT_AREACONCUR_GAIN_MAP_AWARD")] TtAreaconcurGainMapAward = 83621,
  [pbr::OriginalName("TT_AREACONCUR_GAIN_AREA_AWARD")] TtAreaconcurGainAreaAward = 83622,
  [pbr::OriginalName("TT_AREACONCUR_GAIN_MONSTER_AWARD")] TtAreaconcurGainMonsterAward = 83623,
  [pbr::OriginalName("TT_GUILD_DRACULA_SELECT_BRIDE")] TtGuildDraculaSelectBride = 83640,
  [pbr::OriginalName("TT_GUILD_DRACULA_WEDDING_STATE")] TtGuildDraculaWeddingState = 83641,
  [pbr::OriginalName("TT_GUILD_DRACULA_WEDDING_COMPLETE")] TtGuildDraculaWeddingComplete = 83642,
  [pbr::OriginalName("TT_TASK_GOODS_TASK")] TtTaskGoodsTask = 83651,
  /// <summary>
  /// The guild voice-channel codes run from 83700 to 83723 with no gaps. TtGuildVoiceTypedown
  /// (83718), TtGuildVoiceGetNotInCdPlayer (83720) and TtGuildVoiceGetBlacklistPlayer (83721) are
  /// among them even though CHANNEL does not appear in their names.
  /// </summary>
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_JOIN")] TtGuildVoiceChannelJoin = 83700,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_LEAVE")] TtGuildVoiceChannelLeave = 83701,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_SET_SPEAK_MODE")] TtGuildVoiceChannelSetSpeakMode = 83702,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_APPLY_MIC")] TtGuildVoiceChannelApplyMic = 83703,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_HANDLE_APPLY")] TtGuildVoiceChannelHandleApply = 83704,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_KICK_PLAYER")] TtGuildVoiceChannelKickPlayer = 83705,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_UNBAN_PLAYER")] TtGuildVoiceChannelUnbanPlayer = 83706,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_INVITE")] TtGuildVoiceChannelInvite = 83707,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_INVITE_RESPONSE")] TtGuildVoiceChannelInviteResponse = 83708,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_UPDATE_NOTIFY")] TtGuildVoiceChannelUpdateNotify = 83709,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_MEMBER_CHANGE_NOTIFY")] TtGuildVoiceChannelMemberChangeNotify = 83710,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_KICKED_NOTIFY")] TtGuildVoiceChannelKickedNotify = 83711,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_SPEAK_MODE_CHANGE_NOTIFY")] TtGuildVoiceChannelSpeakModeChangeNotify = 83712,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_APPLY_NOTIFY")] TtGuildVoiceChannelApplyNotify = 83713,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_APPLY_RESULT_NOTIFY")] TtGuildVoiceChannelApplyResultNotify = 83714,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_SPEAK_PERMISSION_NOTIFY")] TtGuildVoiceChannelSpeakPermissionNotify = 83715,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_INVITE_NOTIFY")] TtGuildVoiceChannelInviteNotify = 83716,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_INVITE_RESPONSE_NOTIFY")] TtGuildVoiceChannelInviteResponseNotify = 83717,
  [pbr::OriginalName("TT_GUILD_VOICE_TYPEDOWN")] TtGuildVoiceTypedown = 83718,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_GET_INVITE_STATES")] TtGuildVoiceChannelGetInviteStates = 83719,
  [pbr::OriginalName("TT_GUILD_VOICE_GET_NOT_IN_CD_PLAYER")] TtGuildVoiceGetNotInCdPlayer = 83720,
  [pbr::OriginalName("TT_GUILD_VOICE_GET_BLACKLIST_PLAYER")] TtGuildVoiceGetBlacklistPlayer = 83721,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_SET_SPEAK_PERMISSION")] TtGuildVoiceChannelSetSpeakPermission = 83722,
  [pbr::OriginalName("TT_GUILD_VOICE_CHANNEL_GET_ALL_MEMBER_COUNT")] TtGuildVoiceChannelGetAllMemberCount = 83723,
  /// <summary>
  /// The black-market codes take 83900 to 83908 with no gaps. Their prefixes vary (TT_GET_,
  /// TT_LIST_, TT_UNLIST_, TT_BUY_, TT_BLACK_, TT_UPDATE_), so the number range is what groups
  /// them.
  /// </summary>
  [pbr::OriginalName("TT_GET_BLACK_MARKET_BOOTH")] TtGetBlackMarketBooth = 83900,
  [pbr::OriginalName("TT_LIST_ON_BLACK_MARKET")] TtListOnBlackMarket = 83901,
  [pbr::OriginalName("TT_UNLIST_FROM_BLACK_MARKET")] TtUnlistFromBlackMarket = 83902,
  [pbr::OriginalName("TT_GET_BLACK_MARKET_ITEMS")] TtGetBlackMarketItems = 83903,
  [pbr::OriginalName("TT_BUY_BLACK_MARKET_ITEM")] TtBuyBlackMarketItem = 83904,
  [pbr::OriginalName("TT_GET_BLACK_MARKET_SELL_RECORDS")] TtGetBlackMarketSellRecords = 83905,
  [pbr::OriginalName("TT_GET_BLACK_MARKET_BUY_RECORDS")] TtGetBlackMarketBuyRecords = 83906,
  [pbr::OriginalName("TT_BLACK_MARKET_SELL_RECORD_NTF")] TtBlackMarketSellRecordNtf = 83907,
  [pbr::OriginalName("TT_UPDATE_BLACK_MARKET_BOOTH")] TtUpdateBlackMarketBooth = 83908,
  /// <summary>
  /// TtUpdateGuide (84000), the plot-acting codes (84011 and 84012) and TtTypeWriterEnd (84021)
  /// each take a separate step of ten. That leaves unnamed codes between them.
  /// </summary>
  [pbr::OriginalName("TT_UPDATE_GUIDE")] TtUpdateGuide = 84000,
  [pbr::OriginalName("TT_PLOT_ACTING_END")] TtPlotActingEnd = 84011,
  [pbr::OriginalName("TT_PLOT_ACTING_TRIGGER_SCENE_EVENT")] TtPlotActingTriggerSceneEvent = 84012,
  [pbr::OriginalName("TT_TYPE_WRITER_END")] TtTypeWriterEnd = 84021,
  /// <summary>
  /// The territory auction and auto-bid codes take 84031 to 84037 with no gaps. The training codes
  /// that follow take 84061 to 84067, also with no gaps.
  /// </summary>
  [pbr::OriginalName("TT_TERRITORY_AUCTION_BID")] TtTerritoryAuctionBid = 84031,
  [pbr::OriginalName("TT_TERRITORY_AUCTION_QUERY")] TtTerritoryAuctionQuery = 84032,
  [pbr::OriginalName("TT_TERRITORY_AUTOBID_SET")] TtTerritoryAutobidSet = 84033,
  [pbr::OriginalName("TT_TERRITORY_AUTOBID_CANCEL")] TtTerritoryAutobidCancel = 84034,
  [pbr::OriginalName("TT_TERRITORY_AUTOBID_QUERY")] TtTerritoryAutobidQuery = 84035,
  [pbr::OriginalName("TT_TERRITORY_AUTOBID_SETTING_CHANGE_NTF")] TtTerritoryAutobidSettingChangeNtf = 84036,
  [pbr::OriginalName("TT_TERRITORY_AUCTION_RANK_DATA_NTF")] TtTerritoryAuctionRankDataNtf = 84037,
  [pbr::OriginalName("TT_TRAINING_CHALLENGE_MODE")] TtTrainingChallengeMode = 84061,
  [pbr::OriginalName("TT_TRAINING_AIM_AWARD")] TtTrainingAimAward = 84062,
  [pbr::OriginalName("TT_TRAINING_EXIT_CHALLENGE_MODE")] TtTrainingExitChallengeMode = 84063,
  [pbr::OriginalName("TT_TRAINING_UPDATE_WOOD_NPC_ATTR")] TtTrainingUpdateWoodNpcAttr = 84064,
  [pbr::OriginalName("TT_TRAINING_RECONNECT")] TtTrainingReconnect = 84065,
  [pbr::OriginalName("TT_TRAINING_CHALLENGE_RECONNECT")] TtTrainingChallengeReconnect = 84066,
  [pbr::OriginalName("TT_TRAINING_CHALLENGE_RESET")] TtTrainingChallengeReset = 84067,
  /// <summary>
  /// TtTerritorywarsWarhallGetInfo is 84081 but is declared before the dragon-island codes 84071 to
  /// 84074. Like the other out-of-order entries, it changes only the order of enumeration, not any
  /// value.
  /// </summary>
  [pbr::OriginalName("TT_TERRITORYWARS_WARHALL_GET_INFO")] TtTerritorywarsWarhallGetInfo = 84081,
  /// <summary>
  /// TtDragonIslandClaimRankRewardReq (84071) and TtDragonIslandClaimRankRewardRes (84072) are
  /// separate codes ending REQ and RES. A switch needs a case for each, because neither value
  /// matches the other.
  /// </summary>
  [pbr::OriginalName("TT_DRAGON_ISLAND_CLAIM_RANK_REWARD_REQ")] TtDragonIslandClaimRankRewardReq = 84071,
  [pbr::OriginalName("TT_DRAGON_ISLAND_CLAIM_RANK_REWARD_RES")] TtDragonIslandClaimRankRewardRes = 84072,
  [pbr::OriginalName("TT_DRAGON_ISLAND_SYNC_RANK_INFO_NTF")] TtDragonIslandSyncRankInfoNtf = 84073,
  [pbr::OriginalName("TT_DRAGON_ISLAND_SETTLE_NTF")] TtDragonIslandSettleNtf = 84074,
  /// <summary>
  /// TtApiErrMessage takes 99999, far above the 84074 that precedes it. Still, it is not the
  /// largest value, because TtQaTestPushNtf follows at 101000.
  /// </summary>
  [pbr::OriginalName("TT_API_ERR_MESSAGE")] TtApiErrMessage = 99999,
  /// <summary>
  /// At 101000 this is the largest code in the enum. It fits a three-byte varint, which holds
  /// values up to 2097151. The trailing comma after the last member is allowed in C#, so a new
  /// member can be added below without editing this line.
  /// </summary>
  [pbr::OriginalName("TT_QA_TEST_PUSH_NTF")] TtQaTestPushNtf = 101000,
}

#endregion

}

#endregion Designer generated code
