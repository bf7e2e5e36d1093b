/*
 * Builds the protobuf file descriptor for the Romsg message types and enums registered below, and
 * exposes it through a read-only static property. The static constructor joins an embedded base64
 * text, decodes it to bytes, and passes those bytes to FileDescriptor.FromGeneratedCode. Along
 * with the bytes it passes the descriptors this file depends on and a table that links each
 * descriptor entry to its CLR class, parser and property names. Reading Descriptor first runs the
 * static constructor, which the runtime does once per process, so every caller gets the same
 * cached instance. The dependency descriptors are read inside that constructor, so their own type
 * initializers finish before this one builds its descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGPublicServer.proto</summary>
  public static class MGPublicServerReflection {

    #region Descriptor
    /// <summary>File descriptor for MGPublicServer.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The trimming suppression is needed because code that walks this descriptor reaches message
      // types by reflection. A trimmer that removed those types would break that lookup silently,
      // so the warning is muted rather than resolved. This getter only returns the cached field
      // and does no work of its own.
      [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming on descriptor is unsupported.")]
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once, in the static constructor, and never written again. Because the runtime
    /// finishes the type initializer before any static member is read, callers never see it as
    /// null. If the initializer throws, every later access to the class fails with
    /// TypeInitializationException instead.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The constructor builds descriptors and binds CLR types by reflection, so it carries the same
    /// trimming suppression as the getter. It runs once, before the first use of any static member
    /// of this class.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming on descriptor is unsupported.")]
    static MGPublicServerReflection() {
      // The embedded text holds the serialized descriptor and is split into short chunks only to
      // keep source lines bounded. string.Concat rejoins the chunks before decoding, so they must
      // stay in their exact order and be left unedited. A malformed chunk makes
      // Convert.FromBase64String throw FormatException, which turns into a permanent
      // type-initialization failure for this class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChVNR19QdWJsaWNTZXJ2ZXIucHJvdG8SBXJvbXNnGgtNR19EQi5wcm90bxoP",
            "TUdfQ29tbW9uLnByb3RvGhFGaWVsZE9wdGlvbi5wcm90byKDAQoNUm9sZUJy",
            "aWVmSW5mbxIrCghyb2xlYmFzZRgBIAEoCzIZLnJvbXNnLlJvbGVQdWJsaWNC",
            "YXNlSW5mbxISCgp0ZWFtc3RhdHVzGAIgASgFEg8KB3RlYW1udW0YAyABKAUS",
            "EAoIdGVhbU5hbWUYBCABKAkSDgoGdGVhbUlkGAUgASgDIo4BCg5Sb2xlRGV0",
            "YWlsSW5mbxIrCghyb2xlYmFzZRgBIAEoCzIZLnJvbXNnLlJvbGVQdWJsaWNC",
            "YXNlSW5mbxIlCgllcXVpcEluZm8YAiABKAsyEi5yb21zZy5EQkVxdWlwSW5m",
            "bxIoCgxzZWxmcHJvcGVydHkYAyABKAsyEi5yb21zZy5BbGxQcm9wZXJ0eSI6",
            "ChVHbVNldFNlcnZlck9wZW5EYXlOdGYSIQoEaW5mbxgBIAEoCzITLnJvbXNn",
            "LkRCU2VydmVySW5mbyJjChNSZWNvbW1lbmRQbGF5ZXJEYXRhEhAKCHBsYXll",
            "cklkGAEgASgDEgwKBGFyZWEYAiABKAMSDQoFbGV2ZWwYAyABKAUSDQoFam9i",
            "SWQYBCABKAUSDgoGZ2VuZGVyGAUgASgFImMKF1B1bGxSZWNvbW1lbmRQbGF5",
            "ZXJzUmVxEiIKBHR5cGUYASABKA4yFC5yb21zZy5SZWNvbW1lbmRUeXBlEiQK",
            "BWxhYmVsGAIgASgOMhUucm9tc2cuUmVjb21tZW5kTGFiZWwiSAoTUmVjb21t",
            "ZW5kUGxheWVySW5mbxIQCghwbGF5ZXJJZBgBIAEoAxIMCgRhcmVhGAIgASgD",
            "EhEKCWlzSW52aXRlZBgDIAEoCCKmAQoXUHVsbFJlY29tbWVuZFBsYXllcnNS",
            "ZXMSDgoGcmVzdWx0GAEgASgFEiIKBHR5cGUYAiABKA4yFC5yb21zZy5SZWNv",
            "bW1lbmRUeXBlEiQKBWxhYmVsGAMgASgOMhUucm9tc2cuUmVjb21tZW5kTGFi",
            "ZWwSMQoNcmVjb21tZW5kTGlzdBgEIAMoCzIaLnJvbXNnLlJlY29tbWVuZFBs",
            "YXllckluZm8i6QEKFERCUHVibGljUmVzdHJpY3RJbmZvEh4KFXJvM0RlZmlu",
            "ZV9TYXZlVmVyc2lvbhiPTiABKAMSGQoQcm8zRGVmaW5lX0RiVGVybRiQTiAB",
            "KAMSSQoPcmVzdHJpY3RJbmZvTWFwGAEgAygLMjAucm9tc2cuREJQdWJsaWNS",
            "ZXN0cmljdEluZm8uUmVzdHJpY3RJbmZvTWFwRW50cnkaSwoUUmVzdHJpY3RJ",
            "bmZvTWFwRW50cnkSCwoDa2V5GAEgASgFEiIKBXZhbHVlGAIgASgLMhMucm9t",
            "c2cuUmVzdHJpY3RJbmZvOgI4ASL0AQoQUHJlc2VudE9yZGVySW5mbxIPCgdv",
            "cmRlcklkGAEgASgDEhAKCHNlbmRlcklkGAIgASgDEhIKCnJlY2VpdmVySWQY",
            "AyABKAMSEgoKYXBwcmFuY2VJZBgEIAEoAxIXCg9hcHByYW5jZUF3YXJkSWQY",
            "BSABKAMSEgoKY3VycmVuY3lJZBgGIAEoAxIVCg1jdXJyZW5jeUNvdW50GAcg",
            "ASgFEhIKCmNyZWF0ZVRpbWUYCCABKAMSKAoFc3RhdGUYCSABKA4yGS5yb21z",
            "Zy5FUHJlc2VudE9yZGVyU3RhdGUSEwoLZ2lmdENvbnRlbnQYCiABKAkigwQK",
            "DURCUHJlc2VudEluZm8SHgoVcm8zRGVmaW5lX1NhdmVWZXJzaW9uGI9OIAEo",
            "AxIZChBybzNEZWZpbmVfRGJUZXJtGJBOIAEoAxIwCgZvcmRlcnMYASADKAsy",
            "IC5yb21zZy5EQlByZXNlbnRJbmZvLk9yZGVyc0VudHJ5EkYKEXJlY2VpdmVy",
            "T3JkZXJzTWFwGAIgAygLMisucm9tc2cuREJQcmVzZW50SW5mby5SZWNlaXZl",
            "ck9yZGVyc01hcEVudHJ5EhMKC25leHRPcmRlcklkGAMgASgDEkIKD3NlbmRl",
            "ck9yZGVyc01hcBgEIAMoCzIpLnJvbXNnLkRCUHJlc2VudEluZm8uU2VuZGVy",
            "T3JkZXJzTWFwRW50cnkaRgoLT3JkZXJzRW50cnkSCwoDa2V5GAEgASgDEiYK",
            "BXZhbHVlGAIgASgLMhcucm9tc2cuUHJlc2VudE9yZGVySW5mbzoCOAEaTwoW",
            "UmVjZWl2ZXJPcmRlcnNNYXBFbnRyeRILCgNrZXkYASABKAMSJAoFdmFsdWUY",
            "AiABKAsyFS5yb21zZy5SZWNlaXZlck9yZGVyczoCOAEaSwoUU2VuZGVyT3Jk",
            "ZXJzTWFwRW50cnkSCwoDa2V5GAEgASgDEiIKBXZhbHVlGAIgASgLMhMucm9t",
            "c2cuU2VuZGVyT3JkZXJzOgI4ASIiCg5SZWNlaXZlck9yZGVycxIQCghvcmRl",
            "cklkcxgBIAMoAyIgCgxTZW5kZXJPcmRlcnMSEAoIb3JkZXJJZHMYASADKAMi",
            "2gEKE0RCUHVibGljT25saW5lQ291bnQSHgoVcm8zRGVmaW5lX1NhdmVWZXJz",
            "aW9uGI9OIAEoAxIZChBybzNEZWZpbmVfRGJUZXJtGJBOIAEoAxI6Cghob3Vy",
            "SW5mbxgBIAMoCzIoLnJvbXNnLkRCUHVibGljT25saW5lQ291bnQuSG91cklu",
            "Zm9FbnRyeRpMCg1Ib3VySW5mb0VudHJ5EgsKA2tleRgBIAEoAxIqCgV2YWx1",
            "ZRgCIAEoCzIbLnJvbXNnLlB1YmxpY09ubGluZUhvdXJJbmZvOgI4ASJSChRQ",
            "dWJsaWNPbmxpbmVIb3VySW5mbxIOCgZob3VySWQYASABKAMSFAoMbWF4T25s",
            "aW5lTnVtGAIgASgDEhQKDG1pbk9ubGluZU51bRgDIAEoAyKcAQoPRmlyc3RQ",
            "YXNzUmVjb3JkEg0KBWxheWVyGAEgASgDEhAKCHBsYXllcklkGAIgASgDEhIK",
            "CnBsYXllck5hbWUYAyABKAkSEAoIcGFzc1RpbWUYBCABKAMSEgoKcmVjb3Jk",
            "VGltZRgFIAEoAxIRCgloZWFkSW1hZ2UYBiABKAUSCwoDam9iGAcgASgFEg4K",
            "BmdlbmRlchgIIAEoBSLcAQoVREJDbGltYlRvd2VyRmlyc3RQYXNzEh4KFXJv",
            "M0RlZmluZV9TYXZlVmVyc2lvbhiPTiABKAMSGQoQcm8zRGVmaW5lX0RiVGVy",
            "bRiQTiABKAMSPgoJcmVjb3JkTWFwGAEgAygLMisucm9tc2cuREJDbGltYlRv",
            "d2VyRmlyc3RQYXNzLlJlY29yZE1hcEVudHJ5GkgKDlJlY29yZE1hcEVudHJ5",
            "EgsKA2tleRgBIAEoAxIlCgV2YWx1ZRgCIAEoCzIWLnJvbXNnLkZpcnN0UGFz",
            "c1JlY29yZDoCOAEqWwoNUmVjb21tZW5kVHlwZRIWChJSZWNvbW1lbmRUeXBl",
            "X05vbmUQABIYChRSZWNvbW1lbmRUeXBlX0ZyaWVuZBABEhgKFFJlY29tbWVu",
            "ZFR5cGVfTm9ybWFsEAIqtwEKDlJlY29tbWVuZExhYmVsEhcKE1JlY29tbWVu",
            "ZExhYmVsX05vbmUQABIdChlSZWNvbW1lbmRMYWJlbF9SZWNlbnRUZWFtEAES",
            "HwobUmVjb21tZW5kTGFiZWxfTGV2ZWxTaW1pbGFyEAISIgoeUmVjb21tZW5k",
            "TGFiZWxfSW52aXRlSm9pbkd1aWxkEAMSKAokUmVjb21tZW5kTGFiZWxfSW52",
            "aXRlSm9pbkd1aWxkSGVscGVyEAQqmgEKEkVQcmVzZW50T3JkZXJTdGF0ZRIe",
            "ChpFUHJlc2VudE9yZGVyU3RhdGVfUGVuZGluZxAAEh0KGUVQcmVzZW50T3Jk",
            "ZXJTdGF0ZV9QaWNrZWQQARIkCiBFUHJlc2VudE9yZGVyU3RhdGVfV2FpdGlu",
            "Z1JlZnVuZBACEh8KG0VQcmVzZW50T3JkZXJTdGF0ZV9SZWZ1bmRlZBADYgZw",
            "cm90bzM="));
      // The second argument lists the dependency descriptors MGDB, MGCommon and FieldOption.
      // Reading each one's Descriptor property forces that file to initialize first, so its types
      // can be resolved while this file is built. The outer GeneratedClrTypeInfo lists the three
      // top-level enums, passes null for extensions, and then gives sixteen message entries. These
      // entries are matched to descriptor messages by position, not by name, so reordering them
      // would pair a descriptor with the wrong class and parser. Within each entry, the
      // property-name array is matched by position to that message's fields. For example,
      // PullRecommendPlayersReq's fields bind in order to Type and then Label. The trailing arrays
      // of nulls hold one slot per nested message type that has no generated class of its own.
      // DBPresentInfo has three such slots, and DBPublicRestrictInfo, DBPublicOnlineCount and
      // DBClimbTowerFirstPass have one each. Adding or removing a nested type therefore means
      // changing the number of nulls to match.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.RecommendType), typeof(global::Romsg.RecommendLabel), typeof(global::Romsg.EPresentOrderState), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoleBriefInfo), global::Romsg.RoleBriefInfo.Parser, new[]{ "Rolebase", "Teamstatus", "Teamnum", "TeamName", "TeamId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoleDetailInfo), global::Romsg.RoleDetailInfo.Parser, new[]{ "Rolebase", "EquipInfo", "Selfproperty" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GmSetServerOpenDayNtf), global::Romsg.GmSetServerOpenDayNtf.Parser, new[]{ "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RecommendPlayerData), global::Romsg.RecommendPlayerData.Parser, new[]{ "PlayerId", "Area", "Level", "JobId", "Gender" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullRecommendPlayersReq), global::Romsg.PullRecommendPlayersReq.Parser, new[]{ "Type", "Label" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RecommendPlayerInfo), global::Romsg.RecommendPlayerInfo.Parser, new[]{ "PlayerId", "Area", "IsInvited" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PullRecommendPlayersRes), global::Romsg.PullRecommendPlayersRes.Parser, new[]{ "Result", "Type", "Label", "RecommendList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBPublicRestrictInfo), global::Romsg.DBPublicRestrictInfo.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "RestrictInfoMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PresentOrderInfo), global::Romsg.PresentOrderInfo.Parser, new[]{ "OrderId", "SenderId", "ReceiverId", "AppranceId", "AppranceAwardId", "CurrencyId", "CurrencyCount", "CreateTime", "State", "GiftContent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBPresentInfo), global::Romsg.DBPresentInfo.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "Orders", "ReceiverOrdersMap", "NextOrderId", "SenderOrdersMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ReceiverOrders), global::Romsg.ReceiverOrders.Parser, new[]{ "OrderIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SenderOrders), global::Romsg.SenderOrders.Parser, new[]{ "OrderIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBPublicOnlineCount), global::Romsg.DBPublicOnlineCount.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "HourInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PublicOnlineHourInfo), global::Romsg.PublicOnlineHourInfo.Parser, new[]{ "HourId", "MaxOnlineNum", "MinOnlineNum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FirstPassRecord), global::Romsg.FirstPassRecord.Parser, new[]{ "Layer", "PlayerId", "PlayerName", "PassTime", "RecordTime", "HeadImage", "Job", "Gender" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBClimbTowerFirstPass), global::Romsg.DBClimbTowerFirstPass.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "RecordMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
