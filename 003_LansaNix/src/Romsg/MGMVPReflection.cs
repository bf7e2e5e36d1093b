#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_MVP.proto</summary>
  public static partial class MGMVPReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_MVP.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor has already finished by the time this getter runs, so the getter
      // does no work of its own. It returns null only if a descriptor was never built. If the
      // constructor threw, a TypeInitializationException is raised here instead, and it is raised
      // again on every later access for the life of the process. The getter gives no way to retry
      // or rebuild.
      get { return descriptor; }
    }
    /// <summary>
    /// The constructor writes this field exactly once, and nothing else assigns it. Every reader of
    /// Descriptor shares the same FileDescriptor instance. Generated message classes can reach
    /// their own MessageDescriptor through it. Because the CLR runs a static constructor once under
    /// a lock, no other thread can see this field half built.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, the first time the class is touched. The work happens in a fixed order: decode
    /// the bytes, build the file descriptor, then store it. Reading
    /// FieldOptionReflection.Descriptor and MGCommonReflection.Descriptor in the argument list runs
    /// their static initializers first, so the imported schemas exist before this one is linked.
    /// Any exception thrown here is wrapped in a TypeInitializationException, and the class then
    /// stays unusable for the rest of the process.
    /// </summary>
    static MGMVPReflection() {
      // string.Concat joins the pieces with no separator, so where the string is split into pieces
      // has no effect on the decoded bytes. Convert.FromBase64String throws FormatException if any
      // piece is malformed or the padding is wrong. The bytes are a serialized schema, and their
      // message and field order must match the CLR type list and property-name arrays passed next.
      // If the string is changed by hand while those arrays are not, the types no longer line up.
      // Such a change should come from regenerating this code, not from editing the string.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgxNR19NVlAucHJvdG8SBXJvbXNnGhFGaWVsZE9wdGlvbi5wcm90bxoPTUdf",
            "Q29tbW9uLnByb3RvIrwCChdNVlBQbGF5ZXJTdGF0aXN0aWNzSW5mbxIRCglw",
            "bGF5ZXJfaWQYASABKAMSDwoHdGVhbV9pZBgCIAEoAxIQCgh0ZWFtX2lkeBgD",
            "IAEoBRIOCgZhdHRhY2sYBCABKAMSEwoLYXR0YWNrX3RpbWUYBSABKAMSEQoJ",
            "YmVfYXR0YWNrGAYgASgDEhYKDmJlX2F0dGFja190aW1lGAcgASgDEgwKBGN1",
            "cmUYCCABKAMSEQoJY3VyZV90aW1lGAkgASgDEgwKBGRlYWQYCiABKAMSDQoF",
            "bGV2ZWwYCyABKAUSCwoDam9iGAwgASgFEioKBnBhcmFtcxgNIAEoCzIaLnJv",
            "bXNnLkF3YXJkQ29uZGl0aW9uUGFyYW0SFAoMc2NlbmVFbnRyeUlkGA4gASgD",
            "Eg4KBmxpbmVJZBgPIAEoBSLRAwoHTVZQSW5mbxIeChVybzNEZWZpbmVfU2F2",
            "ZVZlcnNpb24Yj04gASgDEhkKEHJvM0RlZmluZV9EYlRlcm0YkE4gASgDEhgK",
            "EHNlcnZlcl9vcGVuX3RpbWUYAiABKAMSDgoGY2ZnX2lkGAMgASgDEg0KBWxl",
            "dmVsGAQgASgFEg4KBm1hcF9pZBgFIAEoAxIKCgJocBgGIAEoAxIOCgZtYXhf",
            "aHAYByABKAMSHwoFc3RhdGUYCCABKA4yEC5yb21zZy5NVlBfU1RBVEUSEwoL",
            "Y2hhbmdlX3RpbWUYCSABKAMSFwoPZmlyc3RfcGxheWVyX2lkGAogASgDEhUK",
            "DWVuZF9wbGF5ZXJfaWQYCyABKAMSMwoLcGxheWVyX2luZm8YDCADKAsyHi5y",
            "b21zZy5NVlBJbmZvLlBsYXllckluZm9FbnRyeRITCgtjcmVhdGVfdGltZRgN",
            "IAEoAxISCgpzZWFzb25BcmVhGA8gASgDEg8KB2RlYWRfbXMYECADKAMaUQoP",
            "UGxheWVySW5mb0VudHJ5EgsKA2tleRgBIAEoAxItCgV2YWx1ZRgCIAEoCzIe",
            "LnJvbXNnLk1WUFBsYXllclN0YXRpc3RpY3NJbmZvOgI4ASK4AQoNTVZQUGxh",
            "eWVySW5mbxIeChVybzNEZWZpbmVfU2F2ZVZlcnNpb24Yj04gASgDEhkKEHJv",
            "M0RlZmluZV9EYlRlcm0YkE4gASgDEhEKCXBsYXllcl9pZBgBIAEoAxIRCglm",
            "aXJzdF9udW0YAiABKAMSDwoHZW5kX251bRgDIAEoAxIQCghqb2luX251bRgE",
            "IAEoAxIQCgh0ZWFtX251bRgFIAEoAxIRCglsYXN0X3RpbWUYBiABKAMiVwoS",
            "TVZQUGxheWVyQXdhcmRJdGVtEg8KB2l0ZW1faWQYASABKAMSDQoFY291bnQY",
            "AiABKAMSIQoCdHAYAyABKA4yFS5yb21zZy5NVlBfQVdBUkRfVFlQRSI6ChFN",
            "VlBQbGF5ZXJIdXJ0SW5mbxIRCglwbGF5ZXJfaWQYASABKAMSEgoKaHVydF92",
            "YWx1ZRgCIAEoAyLdAgoZTVZQU3RhdGlzdGljc1JlcG9ydE5vdGlmeRISCgpz",
            "Y2VuZV91dWlkGAEgASgDEhQKDHNjZW5lRW50cnlJZBgCIAEoAxIOCgZsaW5l",
            "SWQYAyABKAUSLAoKaHVydF9pbmZvcxgEIAMoCzIYLnJvbXNnLk1WUFBsYXll",
            "ckh1cnRJbmZvEkUKC290aGVyX2luZm9zGAUgAygLMjAucm9tc2cuTVZQU3Rh",
            "dGlzdGljc1JlcG9ydE5vdGlmeS5PdGhlckluZm9zRW50cnkSDgoGY2ZnX2lk",
            "GAYgASgDEhgKEHNlcnZlcl9vcGVuX3RpbWUYByABKAMSFAoMYm9zc0luQmF0",
            "dGxlGAkgASgIGlEKD090aGVySW5mb3NFbnRyeRILCgNrZXkYASABKAMSLQoF",
            "dmFsdWUYAiABKAsyHi5yb21zZy5NVlBQbGF5ZXJTdGF0aXN0aWNzSW5mbzoC",
            "OAEidQoPTVZQQ3JlYXRlTXZwUmVxEhIKCnNjZW5lX3V1aWQYASABKAMSFAoM",
            "c2NlbmVFbnRyeUlkGAIgASgDEg4KBmxpbmVJZBgDIAEoAxIOCgZjZmdfaWQY",
            "BCABKAMSGAoQc2VydmVyX29wZW5fdGltZRgFIAEoAyKSAQoPTVZQQ3JlYXRl",
            "TXZwUnNwEg4KBnJlc3VsdBgBIAEoBRIjCgNyZXEYAiABKAsyFi5yb21zZy5N",
            "VlBDcmVhdGVNdnBSZXESDgoGbWF4X2hwGAMgASgDEg0KBWxldmVsGAQgASgF",
            "Eh8KBXN0YXRlGAUgASgOMhAucm9tc2cuTVZQX1NUQVRFEgoKAmhwGAYgASgD",
            "IqMBCg9NVlBTdGF0dXNOb3RpZnkSDgoGbWFwX2lkGAEgASgDEg4KBmNmZ19p",
            "ZBgCIAEoAxIKCgJocBgDIAEoAxIfCgVzdGF0ZRgEIAEoDjIQLnJvbXNnLk1W",
            "UF9TVEFURRISCgpzdGF0ZV90aW1lGAUgASgDEg0KBWxldmVsGAcgASgFEg4K",
            "Bm1heF9ocBgIIAEoAxIQCghzY2VuZV9pZBgJIAEoAyJdChRQMlNNVlBQbGF5",
            "ZXJBd2FyZFJlcRIRCglwbGF5ZXJfaWQYASABKAMSDwoHZHJvcF9pZBgCIAEo",
            "BRIhCgJ0cBgDIAEoDjIVLnJvbXNnLk1WUF9BV0FSRF9UWVBFIlAKFFAyU01W",
            "UFBsYXllckF3YXJkUnNwEg4KBnJlc3VsdBgBIAEoBRIoCgVpdGVtcxgCIAMo",
            "CzIZLnJvbXNnLk1WUFBsYXllckF3YXJkSXRlbSJGChJNVlBSYXJlQXdhcmRO",
            "b3RpZnkSDgoGY2ZnX2lkGAEgASgDEg4KBm1hcF9pZBgCIAEoAxIQCghzY2Vu",
            "ZV9pZBgEIAEoAyIfCg9NVlBCcmllZkluZm9SZXESDAoEYXJlYRgBIAEoAyJi",
            "CgxNVlBCcmllZkluZm8SDgoGY2ZnX2lkGAEgASgDEh8KBXN0YXRlGAIgASgO",
            "MhAucm9tc2cuTVZQX1NUQVRFEhIKCnN0YXRlX3RpbWUYAyABKAMSDQoFbGV2",
            "ZWwYBCABKAUiRQoPTVZQQnJpZWZJbmZvUnNwEg4KBnJlc3VsdBgBIAEoBRIi",
            "CgVpbmZvcxgCIAMoCzITLnJvbXNnLk1WUEJyaWVmSW5mbyIiCg9NVlBBd2Fy",
            "ZERyb3BOdGYSDwoHZHJvcF9pZBgBIAEoBSIxCg5NVlBBd2FyZE51bVJlcRIR",
            "CglwbGF5ZXJfaWQYASABKAMSDAoEYXJlYRgCIAEoAyJECg5NVlBBd2FyZE51",
            "bVJzcBIOCgZyZXN1bHQYASABKAUSIgoEaW5mbxgCIAEoCzIULnJvbXNnLk1W",
            "UFBsYXllckluZm8icgoTTVZQUmVwb3J0UGxheWVySW5mbxIRCglwbGF5ZXJf",
            "aWQYASABKAMSKAoFaXRlbXMYAiADKAsyGS5yb21zZy5NVlBQbGF5ZXJBd2Fy",
            "ZEl0ZW0SDgoGcGFyYW0xGAMgASgDEg4KBnBhcmFtMhgEIAEoAyKEAQoRTVZQ",
            "UmVwb3J0VGVhbUluZm8SDwoHdGVhbV9pZBgBIAEoAxIRCglsZWFkZXJfaWQY",
            "AiABKAMSKwoHcGxheWVycxgDIAMoCzIaLnJvbXNnLk1WUFJlcG9ydFBsYXll",
            "ckluZm8SDgoGcGFyYW0xGAQgASgDEg4KBnBhcmFtMhgFIAEoAyKqAgoRTVZQ",
            "UmVwb3J0UmFua0luZm8SHgoVcm8zRGVmaW5lX1NhdmVWZXJzaW9uGI9OIAEo",
            "AxIZChBybzNEZWZpbmVfRGJUZXJtGJBOIAEoAxIOCgZjZmdfaWQYASABKAMS",
            "HgoCdHAYAiABKA4yEi5yb21zZy5NVlBSYW5rVHlwZRIXCg9maXJzdF9wbGF5",
            "ZXJfaWQYAyABKAMSFQoNZW5kX3BsYXllcl9pZBgEIAEoAxISCgp0aW1lX3N0",
            "YW1wGAUgASgDEicKBXRlYW1zGAYgAygLMhgucm9tc2cuTVZQUmVwb3J0VGVh",
            "bUluZm8SDwoHZGVhZF9tcxgHIAEoAxIWCg5yYXJlX3BsYXllcl9pZBgIIAEo",
            "AxIUCgxyYXJlX3RlYW1faWQYCSABKAMiaAoQTVZQUmVwb3J0UmFua1JlcRIO",
            "CgZjZmdfaWQYASABKAMSHgoCdHAYAiABKA4yEi5yb21zZy5NVlBSYW5rVHlw",
            "ZRIMCgRhcmVhGAMgASgDEhYKDnJlcG9ydF92ZXJzaW9uGAQgASgDImAKEE1W",
            "UFJlcG9ydFJhbmtSc3ASDgoGcmVzdWx0GAEgASgFEiYKBGluZm8YAiABKAsy",
            "GC5yb21zZy5NVlBSZXBvcnRSYW5rSW5mbxIUCgx2ZXJzaW9uX2xpc3QYAyAD",
            "KAMiMAoMTVZQUDJTTm90aWNlEg4KBmNmZ19pZBgBIAEoAxIQCghzY2VuZV9p",
            "ZBgCIAEoAyJzCgxNVlBSZXN1bHROdGYSDgoGY2ZnX2lkGAEgASgDEikKBmF3",
            "YXJkcxgCIAMoCzIZLnJvbXNnLk1WUFBsYXllckF3YXJkSXRlbRIoCgpwbGF5",
            "ZXJJbmZvGAMgASgLMhQucm9tc2cuTVZQUGxheWVySW5mbyIfCg1NVlBEZWFk",
            "Tm90aWZ5Eg4KBmNmZ19pZBgBIAEoAypgCglNVlBfU1RBVEUSFQoRTVZQX1NU",
            "QVRFX0lOVkFMSUQQABISCg5NVlBfU1RBVEVfQk9SThABEhIKDk1WUF9TVEFU",
            "RV9ERUFEEAISFAoQTVZQX1NUQVRFX1JFQk9SThAGKrABCg5NVlBfQVdBUkRf",
            "VFlQRRIaChZNVlBfQVdBUkRfVFlQRV9JTlZBTElEEAASGAoUTVZQX0FXQVJE",
            "X1RZUEVfRklSU1QQARIWChJNVlBfQVdBUkRfVFlQRV9FTkQQAhIXChNNVlBf",
            "QVdBUkRfVFlQRV9KT0lOEAMSFwoTTVZQX0FXQVJEX1RZUEVfVEVBTRAEEh4K",
            "Gk1WUF9BV0FSRF9UWVBFX1BST0JBQklMSVRZEAUqggEKC01WUFJhbmtUeXBl",
            "EhUKEU1WUFJhbmtUeXBlX1RvdGFsEAASFgoSTVZQUmFua1R5cGVfQXR0YWNr",
            "EAESGAoUTVZQUmFua1R5cGVfQmVBdHRhY2sQAhIUChBNVlBSYW5rVHlwZV9D",
            "dXJlEAMSFAoQTVZQUmFua1R5cGVfRGVhZBAEYgZwcm90bzM="));
      // FromGeneratedCode parses the bytes and resolves imports against the two dependency
      // descriptors. It then pairs the three enums and 26 message entries with the schema's types
      // by position, in declaration order. Each message entry gives the class, its parser, and one
      // property name per field in field order. For example, MVPBriefInfoReq has a single field
      // bound to Area, and MVPInfo has 16 fields. The three nulls say the message has no oneofs,
      // nested enums or extensions. The trailing { null } on MVPInfo and MVPStatisticsReportNotify
      // fills the one nested-type slot with no generated class. The top-level null means the file
      // defines no extensions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.MVP_STATE), typeof(global::Romsg.MVP_AWARD_TYPE), typeof(global::Romsg.MVPRankType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPPlayerStatisticsInfo), global::Romsg.MVPPlayerStatisticsInfo.Parser, new[]{ "PlayerId", "TeamId", "TeamIdx", "Attack", "AttackTime", "BeAttack", "BeAttackTime", "Cure", "CureTime", "Dead", "Level", "Job", "Params", "SceneEntryId", "LineId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPInfo), global::Romsg.MVPInfo.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "ServerOpenTime", "CfgId", "Level", "MapId", "Hp", "MaxHp", "State", "ChangeTime", "FirstPlayerId", "EndPlayerId", "PlayerInfo", "CreateTime", "SeasonArea", "DeadMs" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPPlayerInfo), global::Romsg.MVPPlayerInfo.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "PlayerId", "FirstNum", "EndNum", "JoinNum", "TeamNum", "LastTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPPlayerAwardItem), global::Romsg.MVPPlayerAwardItem.Parser, new[]{ "ItemId", "Count", "Tp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPPlayerHurtInfo), global::Romsg.MVPPlayerHurtInfo.Parser, new[]{ "PlayerId", "HurtValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPStatisticsReportNotify), global::Romsg.MVPStatisticsReportNotify.Parser, new[]{ "SceneUuid", "SceneEntryId", "LineId", "HurtInfos", "OtherInfos", "CfgId", "ServerOpenTime", "BossInBattle" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPCreateMvpReq), global::Romsg.MVPCreateMvpReq.Parser, new[]{ "SceneUuid", "SceneEntryId", "LineId", "CfgId", "ServerOpenTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPCreateMvpRsp), global::Romsg.MVPCreateMvpRsp.Parser, new[]{ "Result", "Req", "MaxHp", "Level", "State", "Hp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPStatusNotify), global::Romsg.MVPStatusNotify.Parser, new[]{ "MapId", "CfgId", "Hp", "State", "StateTime", "Level", "MaxHp", "SceneId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.P2SMVPPlayerAwardReq), global::Romsg.P2SMVPPlayerAwardReq.Parser, new[]{ "PlayerId", "DropId", "Tp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.P2SMVPPlayerAwardRsp), global::Romsg.P2SMVPPlayerAwardRsp.Parser, new[]{ "Result", "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPRareAwardNotify), global::Romsg.MVPRareAwardNotify.Parser, new[]{ "CfgId", "MapId", "SceneId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPBriefInfoReq), global::Romsg.MVPBriefInfoReq.Parser, new[]{ "Area" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPBriefInfo), global::Romsg.MVPBriefInfo.Parser, new[]{ "CfgId", "State", "StateTime", "Level" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPBriefInfoRsp), global::Romsg.MVPBriefInfoRsp.Parser, new[]{ "Result", "Infos" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPAwardDropNtf), global::Romsg.MVPAwardDropNtf.Parser, new[]{ "DropId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPAwardNumReq), global::Romsg.MVPAwardNumReq.Parser, new[]{ "PlayerId", "Area" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPAwardNumRsp), global::Romsg.MVPAwardNumRsp.Parser, new[]{ "Result", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportPlayerInfo), global::Romsg.MVPReportPlayerInfo.Parser, new[]{ "PlayerId", "Items", "Param1", "Param2" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportTeamInfo), global::Romsg.MVPReportTeamInfo.Parser, new[]{ "TeamId", "LeaderId", "Players", "Param1", "Param2" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportRankInfo), global::Romsg.MVPReportRankInfo.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "CfgId", "Tp", "FirstPlayerId", "EndPlayerId", "TimeStamp", "Teams", "DeadMs", "RarePlayerId", "RareTeamId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportRankReq), global::Romsg.MVPReportRankReq.Parser, new[]{ "CfgId", "Tp", "Area", "ReportVersion" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPReportRankRsp), global::Romsg.MVPReportRankRsp.Parser, new[]{ "Result", "Info", "VersionList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPP2SNotice), global::Romsg.MVPP2SNotice.Parser, new[]{ "CfgId", "SceneId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPResultNtf), global::Romsg.MVPResultNtf.Parser, new[]{ "CfgId", "Awards", "PlayerInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MVPDeadNotify), global::Romsg.MVPDeadNotify.Parser, new[]{ "CfgId" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
