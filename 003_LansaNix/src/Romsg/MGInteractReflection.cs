#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Interact.proto</summary>
  public static class MGInteractReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Interact.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Does no work of its own and only returns the field that the static constructor filled in,
      // so repeated reads give the same descriptor instance.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only inside the static constructor. If that constructor throws, the CLR marks the
    /// type as failed, and every later access to Descriptor raises TypeInitializationException
    /// instead of returning null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs a static constructor at most once per type and blocks other threads until it
    /// finishes, so no locking is needed around building the descriptor. Reading the three
    /// dependency Descriptor properties below triggers their own static constructors first.
    /// </summary>
    static MGInteractReflection() {
      // The string fragments are joined in the order written before decoding, and a fragment
      // boundary can fall in the middle of an encoded unit. Reordering, dropping or editing any
      // fragment changes the decoded bytes, and invalid Base64 makes Convert.FromBase64String
      // throw FormatException during type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChFNR19JbnRlcmFjdC5wcm90bxIFcm9tc2caDk1HX1NraWxsLnByb3RvGg9N",
            "R19Db21tb24ucHJvdG8aEUZpZWxkT3B0aW9uLnByb3RvIrgBChBCdWlsZENh",
            "bm5vblN0YXRlEjcKCHByb2dyZXNzGAEgASgOMiUucm9tc2cuQnVpbGRDYW5u",
            "b25TdGF0ZS5FQnVpbGRQcm9jZXNzEhkKEWd2Z0Nhbm5vbkNvbmZpZ0lkGAIg",
            "ASgDEhQKDGNvbXBsZXRlVGltZRgDIAEoAyI6Cg1FQnVpbGRQcm9jZXNzEggK",
            "BE5vbmUQABIMCghCdWlsZGluZxABEhEKDUJ1aWxkQ29tcGxldGUQAiJAChBF",
            "bnRlckNhbm5vblN0YXRlEhkKEWd2Z0Nhbm5vbkNvbmZpZ0lkGAEgASgDEhEK",
            "CWNhbm5vblVJZBgCIAEoAyI3ChJDaGlja2VuUmV2aXZlU3RhdGUSDwoHc3Rh",
            "cnRUcxgBIAEoAxIQCghkdXJhdGlvbhgCIAEoBSJuCg9Db2xsZWN0aW9uU3Rh",
            "dGUSKQoIcGxheUluZm8YASABKAsyFy5yb21zZy5JbnRlcmFjdFBsYXlJbmZv",
            "EjAKDG1pbmlnYW1lSW5mbxgCIAEoCzIaLnJvbXNnLkNvbGxlY3RNaW5pZ2Ft",
            "ZUluZm8iVgoTQ29sbGVjdE1pbmlnYW1lSW5mbxISCgptaW5pR2FtZUlkGAEg",
            "ASgFEg0KBXJvdW5kGAIgASgFEg0KBW5wY0lkGAMgASgDEg0KBWpvYklkGAQg",
            "ASgFIiYKEFVwcGVyQ2Fubm9uU3RhdGUSEgoKY2Fubm9uR3VJZBgBIAEoAyJC",
            "ChBJbnRlcmFjdFBsYXlJbmZvEhQKDHBsYXlDb25maWdJZBgBIAEoBRIYChBw",
            "bGF5RW5kVGltZVN0YW1wGAIgASgDIkIKFUNhbXBGaXJlSW50ZXJhY3RTdGF0",
            "ZRIpCghwbGF5SW5mbxgBIAEoCzIXLnJvbXNnLkludGVyYWN0UGxheUluZm8i",
            "dAoMVHJhcEJvc3NJbmZvEikKBXN0YWdlGAEgASgOMhoucm9tc2cuRVRlcnJp",
            "dG9yeUJvc3NTdGFnZRIVCg1hY3RpdmVFbmRUaW1lGAIgASgDEhEKCWNkRW5k",
            "VGltZRgDIAEoAxIPCgdib3NzVWlkGAQgASgDImIKEUJsYWNrSG9sZUJvc3NJ",
            "bmZvEikKBXN0YWdlGAEgASgOMhoucm9tc2cuRVRlcnJpdG9yeUJvc3NTdGFn",
            "ZRIRCgljZEVuZFRpbWUYAiABKAMSDwoHYm9zc1VpZBgDIAEoAyL0BgoMSW50",
            "ZXJhY3RJbmZvEikKBWVUeXBlGAEgASgOMhoucm9tc2cuSW50ZXJhY3RJbmZv",
            "LkVTdGF0ZRIPCgdzdGF0ZUlkGAIgASgDEjAKD2J1aWxkQ2Fubm9uSW5mbxgD",
            "IAEoCzIXLnJvbXNnLkJ1aWxkQ2Fubm9uU3RhdGUSMAoPZW50ZXJDYW5ub25J",
            "bmZvGAQgASgLMhcucm9tc2cuRW50ZXJDYW5ub25TdGF0ZRIuCg5jb2xsZWN0",
            "aW9uSW5mbxgFIAEoCzIWLnJvbXNnLkNvbGxlY3Rpb25TdGF0ZRIyCgxjYW1w",
            "RmlyZUluZm8YBiABKAsyHC5yb21zZy5DYW1wRmlyZUludGVyYWN0U3RhdGUS",
            "MAoPdXBwZXJDYW5ub25JbmZvGAcgASgLMhcucm9tc2cuVXBwZXJDYW5ub25T",
            "dGF0ZRIYChBpbnRlcmFjdENvbmZpZ0lkGAggASgFEikKDHRyYXBCb3NzSW5m",
            "bxgJIAEoCzITLnJvbXNnLlRyYXBCb3NzSW5mbxIzChFibGFja0hvbGVCb3Nz",
            "SW5mbxgKIAEoCzIYLnJvbXNnLkJsYWNrSG9sZUJvc3NJbmZvEjQKEWNoaWNr",
            "ZW5SZXZpdmVJbmZvGAsgASgLMhkucm9tc2cuQ2hpY2tlblJldml2ZVN0YXRl",
            "EhMKC2FjdGl2ZU9iaklkGAwgASgDIugCCgZFU3RhdGUSCAoESWRsZRAAEhIK",
            "DkJ1aWxkaW5nQ2Fubm9uEAESDQoJR1ZHQ2Fubm9uEAISCwoHVmVoaWNsZRAD",
            "EgcKA1NpdBAEEg4KCkNvbGxlY3Rpb24QBRIXChNDYW1wRmlyZUNvbGxlY3RT",
            "ZWVkEAYSDAoIQ2FtcEZpcmUQBxIMCghUcmVhc3VyZRAJEg8KC1VwcGVyQ2Fu",
            "bm9uEAoSEgoOVGFrZUVzY29ydENhcnQQCxIVChFHZW5lcmFsQ29sbGVjdGlv",
            "bhANEhUKEUV4cGxvcmVDb2xsZWN0aW9uEA4SHQoZRXhwbG9yZUNvbGxlY3Rp",
            "b25NaW5pR2FtZRAPEhEKDUJsYWNrSG9sZUJvc3MQEBIMCghUcmFwQm9zcxAR",
            "EhcKE011bHRpUGVyc29uUHJvZ3Jlc3MQEhIRCg1DaGlja2VuUmV2aXZlEBQS",
            "CQoFU2tpbGwQGBIMCghDdXRTY2VuZRAZIjsKGEludGVyYWN0U3ViU3RhdGVF",
            "bnRlclJlcRINCgVzdGF0ZRgBIAEoBRIQCghzdWJTdGF0ZRgCIAEoBSIqChhJ",
            "bnRlcmFjdFN1YlN0YXRlRW50ZXJSZXMSDgoGcmVzdWx0GAEgASgFIloKEUlu",
            "dGVyYWN0Q2hhbmdlTnRmEgsKA1VpZBgBIAEoAxIlCghkYXRhSW5mbxgCIAEo",
            "CzITLnJvbXNnLkludGVyYWN0SW5mbxIRCglJbnRlcnJ1cHQYAyABKAgi5QEK",
            "FFVzZUludGVyYWN0QWN0aW9uUmVxEhAKCGJ1dHRvbklkGAEgASgDEkMKDGFj",
            "dGlvblBhcmFtcxgCIAMoCzItLnJvbXNnLlVzZUludGVyYWN0QWN0aW9uUmVx",
            "LkFjdGlvblBhcmFtc0VudHJ5Ei0KDmNhbm5vblVzZVNraWxsGAMgASgLMhUu",
            "cm9tc2cuQ2Fubm9uVXNlU2tpbGwaRwoRQWN0aW9uUGFyYW1zRW50cnkSCwoD",
            "a2V5GAEgASgDEiEKBXZhbHVlGAIgASgLMhIucm9tc2cuQWN0aW9uUGFyYW06",
            "AjgBIlUKEEJ1bGxldEV4dHJhUGFyYW0SDwoHZ3Jhdml0eRgBIAEoAhINCgVz",
            "cGVlZBgCIAEoBRIhCgxmYWNlVmVjdG9yM0QYAyABKAsyCy5yb21zZy5WZWMz",
            "Im8KDkNhbm5vblVzZVNraWxsEioKDXVzZVNraWxsUGFyYW0YASABKAsyEy5y",
            "b21zZy5DYXN0U2tpbGxSZXESMQoQYnVsbGV0RXh0cmFQYXJhbRgCIAMoCzIX",
            "LnJvbXNnLkJ1bGxldEV4dHJhUGFyYW0iOQoLQWN0aW9uUGFyYW0SKgoNdXNl",
            "U2tpbGxQYXJhbRgBIAEoCzITLnJvbXNnLkNhc3RTa2lsbFJlcSImChRVc2VJ",
            "bnRlcmFjdEFjdGlvblJlcxIOCgZyZXN1bHQYASABKAUiHAoLQ2hhbmdlM0NO",
            "dGYSDQoFY2ZnSWQYASABKAUiogEKEU5wY1NraWxsc0NkTm90aWZ5Eg4KBm5w",
            "Y1VpZBgBIAEoAxI4Cghza2lsbENkcxgCIAMoCzImLnJvbXNnLk5wY1NraWxs",
            "c0NkTm90aWZ5LlNraWxsQ2RzRW50cnkaQwoNU2tpbGxDZHNFbnRyeRILCgNr",
            "ZXkYASABKAMSIQoFdmFsdWUYAiABKAsyEi5yb21zZy5Ta2lsbENkSW5mbzoC",
            "OAEiJwoUQ2hhbmdlVmVoaWNsZVNlYXRSZXESDwoHc2VhdElkeBgBIAEoBSI3",
            "ChRDaGFuZ2VWZWhpY2xlU2VhdFJlcxIPCgdzZWF0SWR4GAEgASgFEg4KBnJl",
            "c3VsdBgCIAEoBSIWChRFeGl0Q3V0U2NlbmVTdGF0ZVJlcSpbChNFVGVycml0",
            "b3J5Qm9zc1N0YWdlEgoKBkVDbG9zZRAAEg4KCkVOb3RBY3RpdmUQARIPCgtF",
            "QWN0aXZhdGluZxACEg4KCkVBY3RpdmF0ZWQQAxIHCgNFQ2QQBGIGcHJvdG8z"));
      // The protobuf runtime parses the bytes, resolves type references against the dependency
      // descriptors, and pairs each message declared in the file with the GeneratedClrTypeInfo at
      // the same index, so this list must follow the file's message order exactly. The first
      // GeneratedClrTypeInfo lists the single top-level enum, ETerritoryBossStage, and passes null
      // for extensions. Each nested entry gives the CLR type, its parser, property names in field
      // order, oneof names, nested enums, extensions and nested messages. For example,
      // BuildCannonState has three property names and one nested enum, EBuildProcess, while
      // InteractInfo lists twelve property names plus its nested EState enum. UseInteractActionReq
      // and NpcSkillsCdNotify each pass a one-element nested array holding null, which stands for
      // the map-entry message behind ActionParams and SkillCds; a map entry has no CLR class of
      // its own. ExitCutSceneStateReq passes null for property names because it declares no
      // fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.ETerritoryBossStage), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BuildCannonState), global::Romsg.BuildCannonState.Parser, new[]{ "Progress", "GvgCannonConfigId", "CompleteTime" }, null, new[]{ typeof(global::Romsg.BuildCannonState.Types.EBuildProcess) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EnterCannonState), global::Romsg.EnterCannonState.Parser, new[]{ "GvgCannonConfigId", "CannonUId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenReviveState), global::Romsg.ChickenReviveState.Parser, new[]{ "StartTs", "Duration" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CollectionState), global::Romsg.CollectionState.Parser, new[]{ "PlayInfo", "MinigameInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CollectMinigameInfo), global::Romsg.CollectMinigameInfo.Parser, new[]{ "MiniGameId", "Round", "NpcId", "JobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UpperCannonState), global::Romsg.UpperCannonState.Parser, new[]{ "CannonGuId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InteractPlayInfo), global::Romsg.InteractPlayInfo.Parser, new[]{ "PlayConfigId", "PlayEndTimeStamp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CampFireInteractState), global::Romsg.CampFireInteractState.Parser, new[]{ "PlayInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TrapBossInfo), global::Romsg.TrapBossInfo.Parser, new[]{ "Stage", "ActiveEndTime", "CdEndTime", "BossUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BlackHoleBossInfo), global::Romsg.BlackHoleBossInfo.Parser, new[]{ "Stage", "CdEndTime", "BossUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InteractInfo), global::Romsg.InteractInfo.Parser, new[]{ "EType", "StateId", "BuildCannonInfo", "EnterCannonInfo", "CollectionInfo", "CampFireInfo", "UpperCannonInfo", "InteractConfigId", "TrapBossInfo", "BlackHoleBossInfo", "ChickenReviveInfo", "ActiveObjId" }, null, new[]{ typeof(global::Romsg.InteractInfo.Types.EState) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InteractSubStateEnterReq), global::Romsg.InteractSubStateEnterReq.Parser, new[]{ "State", "SubState" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InteractSubStateEnterRes), global::Romsg.InteractSubStateEnterRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InteractChangeNtf), global::Romsg.InteractChangeNtf.Parser, new[]{ "Uid", "DataInfo", "Interrupt" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UseInteractActionReq), global::Romsg.UseInteractActionReq.Parser, new[]{ "ButtonId", "ActionParams", "CannonUseSkill" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BulletExtraParam), global::Romsg.BulletExtraParam.Parser, new[]{ "Gravity", "Speed", "FaceVector3D" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CannonUseSkill), global::Romsg.CannonUseSkill.Parser, new[]{ "UseSkillParam", "BulletExtraParam" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ActionParam), global::Romsg.ActionParam.Parser, new[]{ "UseSkillParam" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UseInteractActionRes), global::Romsg.UseInteractActionRes.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.Change3CNtf), global::Romsg.Change3CNtf.Parser, new[]{ "CfgId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.NpcSkillsCdNotify), global::Romsg.NpcSkillsCdNotify.Parser, new[]{ "NpcUid", "SkillCds" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChangeVehicleSeatReq), global::Romsg.ChangeVehicleSeatReq.Parser, new[]{ "SeatIdx" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChangeVehicleSeatRes), global::Romsg.ChangeVehicleSeatRes.Parser, new[]{ "SeatIdx", "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ExitCutSceneStateReq), global::Romsg.ExitCutSceneStateReq.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
