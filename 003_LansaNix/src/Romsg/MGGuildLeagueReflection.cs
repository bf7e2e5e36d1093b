#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

/// <summary>Holder for reflection information of the guild league protocol</summary>
public static class MGGuildLeagueReflection {

  #region Descriptor
  /// <summary>
  /// Written only by the static constructor. Because the CLR runs that constructor before the first
  /// access to any static member, callers going through Descriptor never see this field while it is
  /// still null.
  /// </summary>
  private static pbr::FileDescriptor descriptor;
  /// <summary>
  /// The first read of this property triggers the static constructor. That constructor in turn
  /// reads the Descriptor properties of the three dependency files, so their descriptors are built
  /// first. Later reads return the same cached instance without rebuilding anything.
  /// </summary>
  public static pbr::FileDescriptor Descriptor {
    // This getter does no work and holds no lock. The thread safety of initialization comes from
    // the CLR's static constructor guarantee, not from this getter.
    get { return descriptor; }
   }
   /// <summary>
   /// The CLR runs this constructor at most once and blocks other threads until it finishes. If it
   /// throws, for example on malformed base64 or a descriptor that does not match the type info
   /// below, the type stays unusable. Every later access then raises TypeInitializationException
   /// rather than retrying.
   /// </summary>
   static MGGuildLeagueReflection() {
    // The string chunks are concatenated before decoding, so where the text is split has no effect
    // on the resulting bytes. Convert.FromBase64String throws FormatException if the joined text
    // is not valid base64. The decoded bytes are a serialized FileDescriptorProto. Their message,
    // field and enum layout must stay in step with the type info passed to FromGeneratedCode
    // below, so neither side can be edited alone.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChRNR19HdWlsZExlYWd1ZS5wcm90bxIFcm9tc2ca", "D01HX0NvbW1vbi5wcm90bxoOTUdfR3VpbGQucHJvdG8a",
          "EUZpZWxkT3B0aW9uLnByb3RvItQCChJMZWFndWVB", "Y3Rpdml0eUluZm8SDAoEb3BlbhgBIAEoCBIRCglzdGFy",
          "dFRpbWUYAiABKAMSDwoHZW5kVGltZRgDIAEoAxIpCgdl", "U3RhdHVzGAQgASgOMhgucm9tc2cuR3VpbGRMZWFn",
          "dWVTdGF0dXMSEAoIaW5pdFRpbWUYBSABKAMSFwoPcHJl", "bGltaW5hcnlUaW1lGAcgASgDEhUKDXNlbWlGaW5h",
          "bFRpbWUYCCABKAMSEQoJZmluYWxUaW1lGAkgASgDEg4K",
          "BmVyck1zZxgKIAEoCRINCgVpbmRleBgLIAEoBRIb", "ChNuZXh0UHJlbGltaW5hcnlUaW1lGAwgASgDEhoK",
          "EnByZWxpbWluYXJ5RW5kVGltZRgNIAEoAxIYChBz", "ZW1pRmluYWxFbmRUaW1lGA4gASgDEhQKDGZpbmFs",
          "RW5kVGltZRgPIAEoA0oECAYQByI/ChRHdWlsZExl", "YWd1ZU1hdGNoUGFpchITCgtibHVlR3VpbGRJZBgB",
          "IAEoAxISCgpyZWRHdWlsZElkGAIgASgDIqwBChlH", "dWlsZExlYWd1ZUd1aWxkTWF0Y2hJbmZvEg8KB2d1",
          "aWxkSUQYASABKAMSDQoFcG93ZXIYAiABKAMSDAoE", "cmFuaxgDIAEoBRIRCglyYW5rT3JkZXIYBCABKAUS",
          "EQoJbWF0Y2hhcmVhGAUgASgFEg0KBXNjb3JlGAYg", "ASgFEiwKCHJhbmtMaWZ0GAcgASgOMhoucm9tc2cuR3Vp",
          "bGRMZWFndWVSYW5rTGlmdCKDAgoZR3VpbGRMZWFn", "dWVNYXRjaEdyb3VwSW5mbxIMCgRyYW5rGAEgASgD",
          "EhEKCXJhbmtvcmRlchgCIAEoAxIzCglndWlsZERh", "dGEYAyADKAsyIC5yb21zZy5HdWlsZExlYWd1ZUd1",
          "aWxkTWF0Y2hJbmZvEi4KCW1hdGNocGFpchgEIAMo", "CzIbLnJvbXNnLkd1aWxkTGVhZ3VlTWF0Y2hQYWly",
          "EisKCnJlc3VsdEluZm8YBSADKAsyFy5yb21zZy5M", "ZWFndWVSZXN1bHRJbmZvEjMKDnByZWxpTWF0Y2hwYWly",
          "GAYgAygLMhsucm9tc2cuR3VpbGRMZWFndWVNYXRj", "aFBhaXIi7wEKFEd1aWxkTGVhZ3VlR3VpbGRJbmZv",
          "Eg8KB2d1aWxkSUQYASABKAMSDQoFcG93ZXIYAiAB", "KAMSDAoEbmFtZRgDIAEoCRIiCgRpY29uGAQgASgL",
          "MhQucm9tc2cuR3VpbGRIZWFkSWNvbhITCgttZW1iZXJD", "b3VudBgFIAEoBRIZChFndWlsZFdlZWtBY3Rpdml0",
          "eRgGIAEoBRIPCgdXYXJuTnVtGAcgASgFEgsKA2RlbBgIIAEo",
          "CBIOCgZhcmVhSWQYCSABKAUSJwoFaG9ub3IYCiABKAsyGC5y", "b21zZy5HdWlsZEhpc3RvcnlIb25vciKZAQoUR3Vp",
          "bGRTY2VuZUR1bmdlb25NYXASSQoPZHVuZ2VvblNjZW5l", "TWFwGAEgAygLMjAucm9tc2cuR3VpbGRTY2VuZUR1",
          "bmdlb25NYXAuRHVuZ2VvblNjZW5lTWFwRW50cnkaNgoU", "RHVuZ2VvblNjZW5lTWFwRW50cnkSCwoDa2V5GAEg",
          "ASgDEg0KBXZhbHVlGAIgASgDOgI4ASLGAgoUR3VpbGRM", "ZWFndWVUb3RhbEluZm8SLwoMYWN0aXZpdHlJbmZv",
          "GAEgASgLMhkucm9tc2cuTGVhZ3VlQWN0aXZpdHlJbmZv", "EjMKCW1hdGNoSW5mbxgCIAMoCzIgLnJvbXNnLkd1",
          "aWxkTGVhZ3VlTWF0Y2hHcm91cEluZm8SLgoJZ3VpbGRJ", "bmZvGAMgAygLMhsucm9tc2cuR3VpbGRMZWFndWVH",
          "dWlsZEluZm8SRQoNZ3VpbGRTY2VuZU1hcBgEIAMoCzIu", "LnJvbXNnLkd1aWxkTGVhZ3VlVG90YWxJbmZvLkd1",
          "aWxkU2NlbmVNYXBFbnRyeRpRChJHdWlsZFNjZW5lTWFw", "RW50cnkSCwoDa2V5GAEgASgDEioKBXZhbHVlGAIg",
          "ASgLMhsucm9tc2cuR3VpbGRTY2VuZUR1bmdlb25NYXA6", "AjgBIj0KGEdldEd1aWxkTGVhZ3VlTWdyRGF0YVJl",
          "cRIQCghwbGF5ZXJpZBgBIAEoAxIPCgdndWlsZElkGAIg", "ASgDIs8BChhHZXRHdWlsZExlYWd1ZU1nckRhdGFS",
          "c3ASDgoGcmVzdWx0GAEgASgFEjcKC215R3VpbGRJbmZv", "GAIgASgLMiIucm9tc2cuR3VpbGRMZWFndWVHdWls",
          "ZER1bmdlb25EYXRhEjkKDXJhbmtHdWlsZEluZm8YAyAD", "KAsyIi5yb21zZy5HdWlsZExlYWd1ZUd1aWxkRHVu",
          "Z2VvbkRhdGESLwoMYWN0aXZpdHlJbmZvGAQgASgLMhku", "cm9tc2cuTGVhZ3VlQWN0aXZpdHlJbmZvIikKFUdl",
          "dEd1aWxkTGVhZ3VlSW5mb1JlcRIQCghwbGF5ZXJpZBgB", "IAEoAyJNChVHZXRHdWlsZExlYWd1ZUluZm9Sc3AS",
          "DgoGcmVzdWx0GAEgASgFEiQKBGluZm8YAiABKAsyFi5y", "b21zZy5HdWlsZExlYWd1ZUluZm8igwEKFEd1aWxk",
          "TGVhZ3VlTWF0Y2hJbmZvEjUKCWJsdWVHdWlsZBgBIAEo", "CzIiLnJvbXNnLkd1aWxkTGVhZ3VlR3VpbGREdW5n",
          "ZW9uRGF0YRI0CghyZWRHdWlsZBgCIAEoCzIiLnJvbXNn", "Lkd1aWxkTGVhZ3VlR3VpbGREdW5nZW9uRGF0YSI/",
          "ChpHZXRHdWlsZExlYWd1ZUdyb3VwSW5mb1JlcRIQCghw", "bGF5ZXJpZBgBIAEoAxIPCgdndWlsZElkGAIgASgD",
          "IoIBChpHZXRHdWlsZExlYWd1ZUdyb3VwSW5mb1JzcBIO", "CgZyZXN1bHQYASABKAUSKQoHZVN0YXR1cxgCIAEo",
          "DjIYLnJvbXNnLkd1aWxkTGVhZ3VlU3RhdHVzEikKBGlu", "Zm8YAyADKAsyGy5yb21zZy5HdWlsZExlYWd1ZU1h",
          "dGNoSW5mbyJRChJHdWlsZExlYWd1ZUluaXRTdHISKQoEaW5m",
          "bxgBIAEoCzIbLnJvbXNnLkd1aWxkTGVhZ3VlTWF0", "Y2hJbmZvEhAKCGN1clN0YWdlGAIgASgFIkwKH1N5bmNQ",
          "bGF5ZXJHdWlsZExlYWd1ZUR1bmdlb25OdGYSKQoEaW5m", "bxgBIAEoCzIbLnJvbXNnLkd1aWxkTGVhZ3VlTWF0",
          "Y2hJbmZvIlkKG0d1aWxkTGVhZ3VlRHVuZ2VvblJlc3Vs", "dE50ZhIOCgZyZXN1bHQYASABKAUSKgoHaGlzdG9y",
          "eRgCIAEoCzIZLnJvbXNnLkd1aWxkTGVhZ3VlSGlzdG9y", "eSJrChtHZXRHdWlsZExlYWd1ZUd1aWxkSW5mb1Jl",
          "c3ASDgoGcmVzdWx0GAEgASgFEi0KCGluZm9MaXN0GAIg", "AygLMhsucm9tc2cuR3VpbGRMZWFndWVHdWlsZElu",
          "Zm8SDQoFcmV0cnkYAyABKAgiegodU3luY0d1aWxkTGVh", "Z3VlR3VpbGRDaGFuZ2VSZXESDwoHZ3VpbGRJZBgBIAEo",
          "AxITCgtyZW1vdmVHdWlsZBgCIAEoCBIzCg5jaGFuZ2VJ", "bmZvTGlzdBgDIAMoCzIbLnJvbXNnLkd1aWxkTGVh",
          "Z3VlR3VpbGRJbmZvIkkKIEd1aWxkTGVhZ3VlQmF0dGxl", "UG9pbnRUaXRsZVBhcmFtEhAKCGludFZhbHVlGAEg",
          "ASgFEhMKC3N0cmluZ1ZhbHVlGAIgASgJIoEBCh5HdWls", "ZExlYWd1ZUJhdHRsZVBvaW50VGl0bGVOdGYSDwoH",
          "dGl0bGVJZBgBIAEoBRI6CglwYXJhbUxpc3QYAiADKAsy", "Jy5yb21zZy5HdWlsZExlYWd1ZUJhdHRsZVBvaW50",
          "VGl0bGVQYXJhbRISCgpwbGF5ZXJHdWlkGAMgASgDIjIK", "E0d1aWxkTGVhZ3VlRXZlbnROdGYSDwoHZXZlbnRJ",
          "RBgBIAEoBRIKCgJpZBgCIAEoAyIqChhHbUd1aWxkTGVh", "Z3VlU3RhdGVOb3RpZnkSDgoGSXNPcGVuGAEgASgI",
          "KuoBChFHdWlsZExlYWd1ZVN0YXR1cxIaChZHdWlsZExl", "YWd1ZVN0YXR1c19Ob25lEAASHQoZR3VpbGRMZWFn",
          "dWVTdGF0dXNfTm90T3BlbhABEhoKFkd1aWxkTGVhZ3Vl", "U3RhdHVzX0luaXQQAhIeChpHdWlsZExlYWd1ZVN0",
          "YXR1c19GaWdodE9uZRADEh4KGkd1aWxkTGVhZ3VlU3Rh", "dHVzX0ZpZ2h0VHdvEAQSIAocR3VpbGRMZWFndWVT",
          "dGF0dXNfRmlnaHRUaHJlZRAFEhwKGEd1aWxkTGVhZ3Vl", "U3RhdHVzX1Jld2FyZBAGKlAKEUd1aWxkTGVhZ3Vl",
          "UmVzdWx0Eh0KGUd1aWxkTGVhZ3VlUmVzdWx0X0JsdWVX", "aW4QABIcChhHdWlsZExlYWd1ZVJlc3VsdF9SZWRX",
          "aW4QAWIGcHJvdG8z"));
    // FromGeneratedCode parses the bytes and checks the dependency array against the dependencies
    // listed in the descriptor. That check makes the order of MGCommon, MGGuild and FieldOption
    // significant. The two enum types come first, and the null after them means the file declares
    // no extensions. Each message entry must appear in the same order as its message in the
    // descriptor, with property names listed in field order. The four nulls per entry mean no
    // oneofs, nested enums, extensions or nested types. GuildSceneDungeonMap and
    // GuildLeagueTotalInfo instead pass one null nested entry, because their map fields use nested
    // map-entry messages that have no C# class.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.GuildLeagueStatus), typeof(global::Romsg.GuildLeagueResult), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.LeagueActivityInfo), global::Romsg.LeagueActivityInfo.Parser, new[]{ "Open", "StartTime", "EndTime", "EStatus", "InitTime", "PreliminaryTime", "SemiFinalTime", "FinalTime", "ErrMsg", "Index", "NextPreliminaryTime", "PreliminaryEndTime", "SemiFinalEndTime", "FinalEndTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueMatchPair), global::Romsg.GuildLeagueMatchPair.Parser, new[]{ "BlueGuildId", "RedGuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueGuildMatchInfo), global::Romsg.GuildLeagueGuildMatchInfo.Parser, new[]{ "GuildID", "Power", "Rank", "RankOrder", "Matcharea", "Score", "RankLift" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueMatchGroupInfo), global::Romsg.GuildLeagueMatchGroupInfo.Parser, new[]{ "Rank", "Rankorder", "GuildData", "Matchpair", "ResultInfo", "PreliMatchpair" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueGuildInfo), global::Romsg.GuildLeagueGuildInfo.Parser, new[]{ "GuildID", "Power", "Name", "Icon", "MemberCount", "GuildWeekActivity", "WarnNum", "Del", "AreaId", "Honor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildSceneDungeonMap), global::Romsg.GuildSceneDungeonMap.Parser, new[]{ "DungeonSceneMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueTotalInfo), global::Romsg.GuildLeagueTotalInfo.Parser, new[]{ "ActivityInfo", "MatchInfo", "GuildInfo", "GuildSceneMap" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetGuildLeagueMgrDataReq), global::Romsg.GetGuildLeagueMgrDataReq.Parser, new[]{ "Playerid", "GuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetGuildLeagueMgrDataRsp), global::Romsg.GetGuildLeagueMgrDataRsp.Parser, new[]{ "Result", "MyGuildInfo", "RankGuildInfo", "ActivityInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetGuildLeagueInfoReq), global::Romsg.GetGuildLeagueInfoReq.Parser, new[]{ "Playerid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetGuildLeagueInfoRsp), global::Romsg.GetGuildLeagueInfoRsp.Parser, new[]{ "Result", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueMatchInfo), global::Romsg.GuildLeagueMatchInfo.Parser, new[]{ "BlueGuild", "RedGuild" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetGuildLeagueGroupInfoReq), global::Romsg.GetGuildLeagueGroupInfoReq.Parser, new[]{ "Playerid", "GuildId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetGuildLeagueGroupInfoRsp), global::Romsg.GetGuildLeagueGroupInfoRsp.Parser, new[]{ "Result", "EStatus", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueInitStr), global::Romsg.GuildLeagueInitStr.Parser, new[]{ "Info", "CurStage" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SyncPlayerGuildLeagueDungeonNtf), global::Romsg.SyncPlayerGuildLeagueDungeonNtf.Parser, new[]{ "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueDungeonResultNtf), global::Romsg.GuildLeagueDungeonResultNtf.Parser, new[]{ "Result", "History" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GetGuildLeagueGuildInfoResp), global::Romsg.GetGuildLeagueGuildInfoResp.Parser, new[]{ "Result", "InfoList", "Retry" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SyncGuildLeagueGuildChangeReq), global::Romsg.SyncGuildLeagueGuildChangeReq.Parser, new[]{ "GuildId", "RemoveGuild", "ChangeInfoList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueBattlePointTitleParam), global::Romsg.GuildLeagueBattlePointTitleParam.Parser, new[]{ "IntValue", "StringValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueBattlePointTitleNtf), global::Romsg.GuildLeagueBattlePointTitleNtf.Parser, new[]{ "TitleId", "ParamList", "PlayerGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildLeagueEventNtf), global::Romsg.GuildLeagueEventNtf.Parser, new[]{ "EventID", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GmGuildLeagueStateNotify), global::Romsg.GmGuildLeagueStateNotify.Parser, new[]{ "IsOpen" }, null, null, null, null)
          }));
  }
  #endregion

}

}

#endregion Designer generated code
