#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGPlayer.proto</summary>
  public static class MGPlayerReflection {

    #region Descriptor
    /// <summary>File descriptor for MGPlayer.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter does no work of its own. The runtime runs the static constructor before the
      // first access to any static member, so the field is already built when this returns. If
      // that constructor threw, every access here throws TypeInitializationException instead of
      // returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once, inside the static constructor, and never written anywhere else in this class.
    /// It is therefore effectively read-only after type initialization, and concurrent readers all
    /// see the same descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The order is fixed: the bytes must be decoded before FromGeneratedCode can parse them.
    /// Reading the three dependency Descriptor properties runs those classes' static constructors
    /// first, so their files are ready before this one refers to their types. A malformed base64
    /// string or a mismatch between the bytes and the type list makes this constructor throw. That
    /// failure leaves the whole class unusable for the rest of the AppDomain.
    /// </summary>
    static MGPlayerReflection() {
      // string.Concat joins the chunks in order into one base64 text, and Convert.FromBase64String
      // turns it into the serialized descriptor bytes. The split into chunks is only for line
      // length and has no meaning of its own. Changing, dropping or reordering any chunk changes
      // the decoded bytes. It can also break the 4-character base64 grouping, which makes
      // FromBase64String throw FormatException during type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg9NR19QbGF5ZXIucHJvdG8SBXJvbXNnGg9NR19Db21tb24ucHJvdG8aC01H",
            "X0RCLnByb3RvGhFGaWVsZE9wdGlvbi5wcm90byKRAQoUQWxsb2NhdGVBdHRy",
            "UG9pbnRSZXESEQoJcGxhbkluZGV4GAEgASgFEjcKBnBvaW50cxgCIAMoCzIn",
            "LnJvbXNnLkFsbG9jYXRlQXR0clBvaW50UmVxLlBvaW50c0VudHJ5Gi0KC1Bv",
            "aW50c0VudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1ZRgCIAEoBToCOAEibAoU",
            "QWxsb2NhdGVBdHRyUG9pbnRSc3ASDgoGcmVzdWx0GAEgASgFEhEKCXBsYW5J",
            "bmRleBgCIAEoBRIxChBwbGFuQmFzZVByb3BlcnR5GAMgASgLMhcucm9tc2cu",
            "UGxhbkJhc2VQcm9wZXJ0eSIvChZQbGFuQXR0clBvaW50Q2hhbmdlUmVxEhUK",
            "DWRlc3RQbGFuSW5kZXgYASABKAUiTgoXUGxhbkF0dHJQb2ludENoYW5nZVJl",
            "c3ESDgoGcmVzdWx0GAEgASgFEhUKDWRlc3RQbGFuSW5kZXgYAiABKAUSDAoE",
            "ZmxhZxgDIAEoBSJBChpQbGFuQXR0clBvaW50TmFtZUNoYW5nZVJlcRIRCglw",
            "bGFuSW5kZXgYASABKAUSEAoIcGxhbk5hbWUYAiABKAkiUgobUGxhbkF0dHJQ",
            "b2ludE5hbWVDaGFuZ2VSZXNxEg4KBnJlc3VsdBgBIAEoBRIRCglwbGFuSW5k",
            "ZXgYAiABKAUSEAoIcGxhbk5hbWUYAyABKAkiJgoRUmVzZXRBdHRyUG9pbnRS",
            "ZXESEQoJcGxhbkluZGV4GAEgASgFImoKElJlc2V0QXR0clBvaW50UmVzcBIO",
            "CgZyZXN1bHQYASABKAUSEQoJcGxhbkluZGV4GAIgASgFEjEKEHBsYW5CYXNl",
            "UHJvcGVydHkYAyABKAsyFy5yb21zZy5QbGFuQmFzZVByb3BlcnR5IsQDChJQ",
            "bGF5ZXJQb3dlclBhY2thZ2USLgoUbGV2ZWxVcEFkZFBvaW50U2NvcmUYASAB",
            "KAsyEC5yb21zZy5Qb3dlclVuaXQSLAoSU2tpbGxBZGRQb2ludFNjb3JlGAIg",
            "ASgLMhAucm9tc2cuUG93ZXJVbml0EiQKCnRpdGxlU2NvcmUYAyABKAsyEC5y",
            "b21zZy5Qb3dlclVuaXQSKAoOZXF1aXBSYW5rU2NvcmUYBCABKAsyEC5yb21z",
            "Zy5Qb3dlclVuaXQSKgoQZXF1aXBSZWZpbmVTY29yZRgFIAEoCzIQLnJvbXNn",
            "LlBvd2VyVW5pdBIuChRlcXVpcFN0cmVuZ3RoZW5TY29yZRgGIAEoCzIQLnJv",
            "bXNnLlBvd2VyVW5pdBInCg1jYXJkU3VpdFNjb3JlGAcgASgLMhAucm9tc2cu",
            "UG93ZXJVbml0Ei4KFGNhcmRGaWxsSW5FcXVpcFNjb3JlGAggASgLMhAucm9t",
            "c2cuUG93ZXJVbml0EiQKCnRvdGVtU2NvcmUYCSABKAsyEC5yb21zZy5Qb3dl",
            "clVuaXQSJQoLRW1ibGVtU2NvcmUYCiABKAsyEC5yb21zZy5Qb3dlclVuaXQi",
            "SAoVUGxheWVyUG93ZXJQYWNrYWdlTnRmEi8KDHBvd2VyUGFja2FnZRgBIAEo",
            "CzIZLnJvbXNnLlBsYXllclBvd2VyUGFja2FnZSK9AQoUUGxheWVyQ2hhbmdl",
            "UG93ZXJOdGYSIgoIY3VyUG93ZXIYASABKAsyEC5yb21zZy5Qb3dlclVuaXQS",
            "JQoLY2hhbmdlUG93ZXIYAiABKAsyEC5yb21zZy5Qb3dlclVuaXQSKQoPbWF4",
            "SGlzdG9yeVBvd2VyGAMgASgLMhAucm9tc2cuUG93ZXJVbml0Ei8KDHBvd2Vy",
            "UGFja2FnZRgEIAEoCzIZLnJvbXNnLlBsYXllclBvd2VyUGFja2FnZSIoChdT",
            "eW5jUm9sZVZpc2l0TWFwSW5mb050ZhINCgVtYXBpZBgBIAMoAyJCChFQbGF5",
            "ZXJMb2dpbk5vdGlmeRIPCgdvZmZsaW5lGAEgASgIEg4KBnJvbGVpZBgCIAEo",
            "AxIMCgRhcmVhGAMgASgFIqABChNBZGRJdGVtc1RvUGxheWVyUmVxEiIKBWF3",
            "YXJkGAEgAygLMhMucm9tc2cuSXRlbUJhc2VJbmZvEhAKCHBsYXllcklkGAIg",
            "ASgDEhEKCWZpcnN0VHlwZRgDIAEoBRIUCgxleHRlbmRQYXJhbXMYBCADKAMS",
            "GQoRZXh0ZW5kU3RyaW5nUGFyYW0YBSABKAkSDwoHc3ViVHlwZRgGIAEoBSK0",
            "AQoTQWRkQXdhcmRUb1BsYXllclJlcRIQCghhd2FyZElkcxgBIAMoAxIQCghw",
            "bGF5ZXJJZBgCIAEoAxIRCglmaXJzdFR5cGUYAyABKAUSFAoMZXh0ZW5kUGFy",
            "YW1zGAQgAygDEhkKEWV4dGVuZFN0cmluZ1BhcmFtGAUgASgJEg8KB3N1YlR5",
            "cGUYBiABKAUSEAoIc2Vhc29uSWQYByABKAMSEgoKcGxheWJvb2tJZBgIIAEo",
            "AyImChVQbGF5ZXJUcmFuc2Zvcm1Kb2JSZXESDQoFam9iSWQYASABKAUiNwoW",
            "UGxheWVyVHJhbnNmb3JtSm9iUmVzcBIOCgZyZXN1bHQYASABKAUSDQoFam9i",
            "SWQYAiABKAUiUAoXUGxheWVyRmlnaHRTdGF0dXNOb3RpZnkSEAoIcGxheWVy",
            "SWQYASABKAMSIwoGc3RhdHVzGAIgASgOMhMucm9tc2cuRUZpZ2h0U3RhdHVz",
            "IkUKFFBsYXllckJlSGF0cmVkTm90aWZ5EhQKDEFkZEVuZW15TGlzdBgBIAMo",
            "AxIXCg9SZW1vdmVFbmVteUxpc3QYAiADKAMiRAobUGxheWVyQmVNb25zdGVy",
            "TG9ja2VkTm90aWZ5EhAKCEFkZEVuZW15GAEgASgDEhMKC1JlbW92ZUVuZW15",
            "GAIgASgDIh8KDExvY2tFbmVteVJlcRIPCgdlbmVteUlkGAEgASgDIpoBCg5Q",
            "bGF5ZXJBc3NldFJlcRIRCglhc3NldFR5cGUYASADKAMSPwoNYXNzZXRWZXJz",
            "aW9ucxgCIAMoCzIoLnJvbXNnLlBsYXllckFzc2V0UmVxLkFzc2V0VmVyc2lv",
            "bnNFbnRyeRo0ChJBc3NldFZlcnNpb25zRW50cnkSCwoDa2V5GAEgASgDEg0K",
            "BXZhbHVlGAIgASgDOgI4ASIkCg9QbGF5ZXJBc3NldFJlc3ASEQoJYXNzZXRU",
            "eXBlGAEgAygDIi8KFlVwbG9hZENsaWVudFNES0luZm9SZXESFQoNY2xpZW50",
            "U0RLSW5mbxgBIAEoDCIoChBTZXRBdXRvQmF0dGxlUmVxEhQKDGlzQXV0b0Jh",
            "dHRsZRgBIAEoCCIfCg5TdHVja0VzY2FwZVJlcRINCgVwYXJhbRgBIAEoBSIg",
            "Cg5TdHVja0VzY2FwZVJzcBIOCgZyZXN1bHQYASABKAUqLQoMRUZpZ2h0U3Rh",
            "dHVzEggKBElkbGUQABIJCgVGaWdodBABEggKBERlYWQQAmIGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.EFightStatus), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AllocateAttrPointReq), global::Romsg.AllocateAttrPointReq.Parser, new[]{ "PlanIndex", "Points" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AllocateAttrPointRsp), global::Romsg.AllocateAttrPointRsp.Parser, new[]{ "Result", "PlanIndex", "PlanBaseProperty" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlanAttrPointChangeReq), global::Romsg.PlanAttrPointChangeReq.Parser, new[]{ "DestPlanIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlanAttrPointChangeResq), global::Romsg.PlanAttrPointChangeResq.Parser, new[]{ "Result", "DestPlanIndex", "Flag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlanAttrPointNameChangeReq), global::Romsg.PlanAttrPointNameChangeReq.Parser, new[]{ "PlanIndex", "PlanName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlanAttrPointNameChangeResq), global::Romsg.PlanAttrPointNameChangeResq.Parser, new[]{ "Result", "PlanIndex", "PlanName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResetAttrPointReq), global::Romsg.ResetAttrPointReq.Parser, new[]{ "PlanIndex" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResetAttrPointResp), global::Romsg.ResetAttrPointResp.Parser, new[]{ "Result", "PlanIndex", "PlanBaseProperty" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerPowerPackage), global::Romsg.PlayerPowerPackage.Parser, new[]{ "LevelUpAddPointScore", "SkillAddPointScore", "TitleScore", "EquipRankScore", "EquipRefineScore", "EquipStrengthenScore", "CardSuitScore", "CardFillInEquipScore", "TotemScore", "EmblemScore" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerPowerPackageNtf), global::Romsg.PlayerPowerPackageNtf.Parser, new[]{ "PowerPackage" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerChangePowerNtf), global::Romsg.PlayerChangePowerNtf.Parser, new[]{ "CurPower", "ChangePower", "MaxHistoryPower", "PowerPackage" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SyncRoleVisitMapInfoNtf), global::Romsg.SyncRoleVisitMapInfoNtf.Parser, new[]{ "Mapid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerLoginNotify), global::Romsg.PlayerLoginNotify.Parser, new[]{ "Offline", "Roleid", "Area" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AddItemsToPlayerReq), global::Romsg.AddItemsToPlayerReq.Parser, new[]{ "Award", "PlayerId", "FirstType", "ExtendParams", "ExtendStringParam", "SubType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AddAwardToPlayerReq), global::Romsg.AddAwardToPlayerReq.Parser, new[]{ "AwardIds", "PlayerId", "FirstType", "ExtendParams", "ExtendStringParam", "SubType", "SeasonId", "PlaybookId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerTransformJobReq), global::Romsg.PlayerTransformJobReq.Parser, new[]{ "JobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerTransformJobResp), global::Romsg.PlayerTransformJobResp.Parser, new[]{ "Result", "JobId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerFightStatusNotify), global::Romsg.PlayerFightStatusNotify.Parser, new[]{ "PlayerId", "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerBeHatredNotify), global::Romsg.PlayerBeHatredNotify.Parser, new[]{ "AddEnemyList", "RemoveEnemyList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerBeMonsterLockedNotify), global::Romsg.PlayerBeMonsterLockedNotify.Parser, new[]{ "AddEnemy", "RemoveEnemy" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.LockEnemyReq), global::Romsg.LockEnemyReq.Parser, new[]{ "EnemyId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerAssetReq), global::Romsg.PlayerAssetReq.Parser, new[]{ "AssetType", "AssetVersions" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PlayerAssetResp), global::Romsg.PlayerAssetResp.Parser, new[]{ "AssetType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UploadClientSDKInfoReq), global::Romsg.UploadClientSDKInfoReq.Parser, new[]{ "ClientSDKInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetAutoBattleReq), global::Romsg.SetAutoBattleReq.Parser, new[]{ "IsAutoBattle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StuckEscapeReq), global::Romsg.StuckEscapeReq.Parser, new[]{ "Param" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StuckEscapeRsp), global::Romsg.StuckEscapeRsp.Parser, new[]{ "Result" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
