#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// Static holder with no instances; its only state is the descriptor built once in the type
  /// initializer.
  /// </summary>
  public static class MGSiegeReflection {

    #region Descriptor
    /// <summary>
    /// Reading this property is what triggers the static constructor, so the first access pays the
    /// decode and link cost, and every later access returns the same object.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Set once by the static constructor and never reassigned, so every reader sees the same
    /// descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// If any step here throws, for example a FormatException from a malformed Base64 string, the
    /// type fails to initialize, and every later access to Descriptor throws
    /// TypeInitializationException rather than retrying.
    /// </summary>
    static MGSiegeReflection() {
      // The chunks are concatenated before decoding, so they must stay in this order and
      // unchanged; editing any chunk by hand changes the decoded descriptor bytes or makes
      // decoding fail.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5NR19TaWVnZS5wcm90bxIFcm9tc2caEUZpZWxkT3B0aW9uLnByb3RvGg9N",
            "R19Db21tb24ucHJvdG8aDk1HX0d1aWxkLnByb3RvItgDChRTaWVnZUVudGl0",
            "eVRvdGFsSW5mbxJBCgtiYXR0bGVJbmZvcxgBIAMoCzIsLnJvbXNnLlNpZWdl",
            "RW50aXR5VG90YWxJbmZvLkJhdHRsZUluZm9zRW50cnkSSQoPY2l0eUhpc3Rv",
            "cnlJbmZvGAIgAygLMjAucm9tc2cuU2llZ2VFbnRpdHlUb3RhbEluZm8uQ2l0",
            "eUhpc3RvcnlJbmZvRW50cnkSDAoEd2VlaxgDIAEoBRJFCg1ndWlsZFNjZW5l",
            "TWFwGAQgAygLMi4ucm9tc2cuU2llZ2VFbnRpdHlUb3RhbEluZm8uR3VpbGRT",
            "Y2VuZU1hcEVudHJ5Gk4KEEJhdHRsZUluZm9zRW50cnkSCwoDa2V5GAEgASgF",
            "EikKBXZhbHVlGAIgASgLMhoucm9tc2cuU2llZ2VDaXR5QmF0dGxlSW5mbzoC",
            "OAEaVwoUQ2l0eUhpc3RvcnlJbmZvRW50cnkSCwoDa2V5GAEgASgFEi4KBXZh",
            "bHVlGAIgASgLMh8ucm9tc2cuU2llZ2VDaXR5SGlzdG9yeUluZm9MaXN0OgI4",
            "ARo0ChJHdWlsZFNjZW5lTWFwRW50cnkSCwoDa2V5GAEgASgDEg0KBXZhbHVl",
            "GAIgASgDOgI4ASK4AQoQU2llZ2VCYXNlSW5mb050ZhIVCg1jdXJyZW50Q2l0",
            "eUlkGAMgASgFEj0KC2JhdHRsZUluZm9zGAQgAygLMigucm9tc2cuU2llZ2VC",
            "YXNlSW5mb050Zi5CYXR0bGVJbmZvc0VudHJ5Gk4KEEJhdHRsZUluZm9zRW50",
            "cnkSCwoDa2V5GAEgASgFEikKBXZhbHVlGAIgASgLMhoucm9tc2cuU2llZ2VD",
            "aXR5QmF0dGxlSW5mbzoCOAEiOAoTR2V0U2llZ2VCYXNlSW5mb1JlcRIQCghw",
            "bGF5ZXJJZBgBIAEoAxIPCgdndWlsZElkGAIgASgDIlUKE0dldFNpZWdlQmFz",
            "ZUluZm9Sc3ASDgoGcmVzdWx0GAEgASgFEi4KDXNpZWdlQmFzZUluZm8YAiAB",
            "KAsyFy5yb21zZy5TaWVnZUJhc2VJbmZvTnRmIt4BChNTaWVnZUNpdHlCYXR0",
            "bGVJbmZvEg4KBmNpdHlJZBgBIAEoBRItCg9hdHRhY2tHdWlsZEluZm8YAiAB",
            "KAsyFC5yb21zZy5HdWlsZFNuYXBJbmZvEi4KEGRlZmVuc2VHdWlsZEluZm8Y",
            "AyABKAsyFC5yb21zZy5HdWlsZFNuYXBJbmZvEhEKCXN0YXJ0VGltZRgEIAEo",
            "AxIPCgdlbmRUaW1lGAUgASgDEjQKDWFjdGl2aXR5U3RhdGUYBiABKA4yHS5y",
            "b21zZy5TaWVnZUNpdHlBY3Rpdml0eVN0YXRlIjoKF1NpZWdlQ2l0eUhpc3Rv",
            "cnlJbmZvUmVxEg4KBmNpdHlJZBgBIAEoBRIPCgdjaXR5SWRzGAIgAygFImYK",
            "GFNpZWdlQ2l0eUhpc3RvcnlJbmZvUmVzcBIOCgZyZXN1bHQYASABKAUSDgoG",
            "Y2l0eUlkGAIgASgFEioKBWluZm9zGAMgAygLMhsucm9tc2cuU2llZ2VDaXR5",
            "SGlzdG9yeUluZm8iRgoYU2llZ2VDaXR5SGlzdG9yeUluZm9MaXN0EioKBWlu",
            "Zm9zGAEgAygLMhsucm9tc2cuU2llZ2VDaXR5SGlzdG9yeUluZm8iigIKFFNp",
            "ZWdlQ2l0eUhpc3RvcnlJbmZvEg4KBmNpdHlJZBgBIAEoBRIMCgR3ZWVrGAIg",
            "ASgFEkMKDHNpZWdlV2luSW5mbxgDIAMoCzItLnJvbXNnLlNpZWdlQ2l0eUhp",
            "c3RvcnlJbmZvLlNpZWdlV2luSW5mb0VudHJ5EicKCWd1aWxkSW5mbxgEIAEo",
            "CzIULnJvbXNnLkd1aWxkU25hcEluZm8SMQoKYmF0dGxlSW5mbxgFIAEoCzId",
            "LnJvbXNnLlNpZWdlSGlzdG9yeUJhdHRsZUluZm8aMwoRU2llZ2VXaW5JbmZv",
            "RW50cnkSCwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ASKIAQoPU2ll",
            "Z2VSZXN1bHRJbmZvEg4KBnJlc3VsdBgBIAEoBRIMCgR0aW1lGAIgASgDEioK",
            "DHdpbkd1aWxkSW5mbxgDIAEoCzIULnJvbXNnLkd1aWxkU25hcEluZm8SKwoN",
            "bG9zZUd1aWxkSW5mbxgEIAEoCzIULnJvbXNnLkd1aWxkU25hcEluZm8ieAoW",
            "U2llZ2VIaXN0b3J5QmF0dGxlSW5mbxIqCgpyZXN1bHRJbmZvGAEgASgLMhYu",
            "cm9tc2cuU2llZ2VSZXN1bHRJbmZvEjIKEGNvbW1vblJlc3VsdEluZm8YAiAB",
            "KAsyGC5yb21zZy5EdW5nZW9uUmVzdWx0SW5mbyJnChVTaWVnZUR1bmdlb25S",
            "ZXN1bHROdGYSDgoGcmVzdWx0GAEgASgFEg4KBmNpdHlJZBgCIAEoBRIuCgdo",
            "aXN0b3J5GAMgASgLMh0ucm9tc2cuU2llZ2VIaXN0b3J5QmF0dGxlSW5mbyJj",
            "ChJTaWVnZUd1aWxkQXBwbHlSZXESKwoNZ3VpbGRTbmFwSW5mbxgBIAEoCzIU",
            "LnJvbXNnLkd1aWxkU25hcEluZm8SDgoGY2l0eUlkGAIgASgFEhAKCGlzQXR0",
            "YWNrGAMgASgIIiQKElNpZWdlR3VpbGRBcHBseVJzcBIOCgZyZXN1bHQYASAB",
            "KAUigAEKDFNpZWdlV2luSW5mbxI7CgxzaWVnZVdpbkluZm8YBCADKAsyJS5y",
            "b21zZy5TaWVnZVdpbkluZm8uU2llZ2VXaW5JbmZvRW50cnkaMwoRU2llZ2VX",
            "aW5JbmZvRW50cnkSCwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ASIo",
            "ChVTaWVnZUd1aWxkRHVuZ2VvbkRhdGESDwoHZ3VpbGRJZBgBIAEoAyKOAQoN",
            "U2llZ2VJbml0RGF0YRI1Cg9hdHRhY2tHdWlsZERhdGEYASABKAsyHC5yb21z",
            "Zy5TaWVnZUd1aWxkRHVuZ2VvbkRhdGESNgoQZGVmZW5zZUd1aWxkRGF0YRgC",
            "IAEoCzIcLnJvbXNnLlNpZWdlR3VpbGREdW5nZW9uRGF0YRIOCgZjaXR5SWQY",
            "AyABKAUiWAoZR2V0R3VpbGRNYXRjaFNpZWdlSW5mb1JzcBIOCgZyZXN1bHQY",
            "ASABKAUSKwoNZ3VpbGRJbmZvTGlzdBgCIAMoCzIULnJvbXNnLkd1aWxkU25h",
            "cEluZm8qngEKFlNpZWdlQ2l0eUFjdGl2aXR5U3RhdGUSHgoaU2llZ2VDaXR5",
            "QWN0aXZpdHlTdGF0ZU5vbmUQABIhCh1TaWVnZUNpdHlBY3Rpdml0eVN0YXRl",
            "Tm90T3BlbhABEiIKHlNpZWdlQ2l0eUFjdGl2aXR5U3RhdGVGaWdodGluZxAC",
            "Eh0KGVNpZWdlQ2l0eUFjdGl2aXR5U3RhdGVFbmQQA2IGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.SiegeCityActivityState), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeEntityTotalInfo), global::Romsg.SiegeEntityTotalInfo.Parser, new[]{ "BattleInfos", "CityHistoryInfo", "Week", "GuildSceneMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeBaseInfoNtf), global::Romsg.SiegeBaseInfoNtf.Parser, new[]{ "CurrentCityId", "BattleInfos" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetSiegeBaseInfoReq), global::Romsg.GetSiegeBaseInfoReq.Parser, new[]{ "PlayerId", "GuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetSiegeBaseInfoRsp), global::Romsg.GetSiegeBaseInfoRsp.Parser, new[]{ "Result", "SiegeBaseInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeCityBattleInfo), global::Romsg.SiegeCityBattleInfo.Parser, new[]{ "CityId", "AttackGuildInfo", "DefenseGuildInfo", "StartTime", "EndTime", "ActivityState" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeCityHistoryInfoReq), global::Romsg.SiegeCityHistoryInfoReq.Parser, new[]{ "CityId", "CityIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeCityHistoryInfoResp), global::Romsg.SiegeCityHistoryInfoResp.Parser, new[]{ "Result", "CityId", "Infos" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeCityHistoryInfoList), global::Romsg.SiegeCityHistoryInfoList.Parser, new[]{ "Infos" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeCityHistoryInfo), global::Romsg.SiegeCityHistoryInfo.Parser, new[]{ "CityId", "Week", "SiegeWinInfo", "GuildInfo", "BattleInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeResultInfo), global::Romsg.SiegeResultInfo.Parser, new[]{ "Result", "Time", "WinGuildInfo", "LoseGuildInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeHistoryBattleInfo), global::Romsg.SiegeHistoryBattleInfo.Parser, new[]{ "ResultInfo", "CommonResultInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeDungeonResultNtf), global::Romsg.SiegeDungeonResultNtf.Parser, new[]{ "Result", "CityId", "History" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeGuildApplyReq), global::Romsg.SiegeGuildApplyReq.Parser, new[]{ "GuildSnapInfo", "CityId", "IsAttack" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeGuildApplyRsp), global::Romsg.SiegeGuildApplyRsp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeWinInfo), global::Romsg.SiegeWinInfo.Parser, new[]{ "SiegeWinInfo_" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeGuildDungeonData), global::Romsg.SiegeGuildDungeonData.Parser, new[]{ "GuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SiegeInitData), global::Romsg.SiegeInitData.Parser, new[]{ "AttackGuildData", "DefenseGuildData", "CityId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetGuildMatchSiegeInfoRsp), global::Romsg.GetGuildMatchSiegeInfoRsp.Parser, new[]{ "Result", "GuildInfoList" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
