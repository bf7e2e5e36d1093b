#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGMultiDungeon.proto</summary>
  public static partial class MGMultiDungeonReflection {

    #region Descriptor
    /// <summary>
    /// Set exactly once, by the static constructor. Because the runtime finishes that constructor
    /// before any static member is read, callers never see it unset. If the constructor throws, the
    /// class stays unusable and every later access throws TypeInitializationException instead.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Read-only entry point shared by the generated message classes and by reflection-based tools.
    /// Each caller gets the same instance, so anything derived from it (message descriptors, field
    /// lists) is consistent across the process.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // No lazy check is needed here; the static constructor has already filled the field by the
      // time this getter runs.
      get { return descriptor; }
    }
    /// <summary>
    /// Runs once per application domain, and the runtime makes concurrent first callers wait for
    /// it. The order matters: the bytes must be decoded before FromGeneratedCode can parse them.
    /// The dependency descriptors are read inside the argument list, which first runs those
    /// classes' own static constructors, so imported types are ready before this file's fields that
    /// refer to them are resolved.
    /// </summary>
    static MGMultiDungeonReflection() {
      // string.Concat joins the fixed-width chunks into one Base64 string, and FromBase64String
      // then yields the serialized file descriptor. A malformed chunk throws FormatException here,
      // which fails the whole type initializer.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChVNR19NdWx0aUR1bmdlb24ucHJvdG8SBXJvbXNnGg9NR19Db21tb24ucHJv",
            "dG8aC01HX0RCLnByb3RvGhVNR19QdWJsaWNTZXJ2ZXIucHJvdG8aEUZpZWxk",
            "T3B0aW9uLnByb3RvIrYBChhEQk11bHRpRHVuZ2VvbkhhbGxPZkZhbWUSGgoS",
            "bXVsdGlEdW5nZW9uQm9zc0lkGAEgASgFEhAKCHBhc3NUaW1lGAIgASgFEicK",
            "CHJvbGVJbmZvGAMgAygLMhUucm9tc2cuUm9sZURldGFpbEluZm8SFQoNcGFz",
            "c1RpbWVzdGFtcBgEIAEoAxIWCg50ZWFtTGVhZGVyTmFtZRgFIAEoCRIUCgx0",
            "ZWFtTGVhZGVySWQYBiABKAMilgcKGERCTXVsdGlEdW5nZW9uU2VydmVySW5m",
            "bxIeChVybzNEZWZpbmVfU2F2ZVZlcnNpb24Yj04gASgDEhkKEHJvM0RlZmlu",
            "ZV9EYlRlcm0YkE4gASgDEgwKBHdlZWsYASABKAUSIAoYZml2ZVBlYWtDaGFs",
            "bGVuZ2VCb3NzSWRzGAIgAygFEhwKFGRpZmZpY3VsdEJ1ZmZCb3NzSWRzGAMg",
            "AygFEkMKCmhhbGxPZkZhbWUYBiADKAsyLy5yb21zZy5EQk11bHRpRHVuZ2Vv",
            "blNlcnZlckluZm8uSGFsbE9mRmFtZUVudHJ5EksKDmZpcnN0QnJvYWRDYXN0",
            "GAcgAygLMjMucm9tc2cuREJNdWx0aUR1bmdlb25TZXJ2ZXJJbmZvLkZpcnN0",
            "QnJvYWRDYXN0RW50cnkSTQoPc2FjcmVkQmxlc3NpbmdzGAggAygLMjQucm9t",
            "c2cuREJNdWx0aUR1bmdlb25TZXJ2ZXJJbmZvLlNhY3JlZEJsZXNzaW5nc0Vu",
            "dHJ5ElMKEmZpdmVEdW5nZW9uTWF4TWFyaxgJIAMoCzI3LnJvbXNnLkRCTXVs",
            "dGlEdW5nZW9uU2VydmVySW5mby5GaXZlRHVuZ2Vvbk1heE1hcmtFbnRyeRJZ",
            "ChVndmVEaWZmaWN1bHR5UGFzc1RpbWUYCiADKAsyOi5yb21zZy5EQk11bHRp",
            "RHVuZ2VvblNlcnZlckluZm8uR3ZlRGlmZmljdWx0eVBhc3NUaW1lRW50cnka",
            "UgoPSGFsbE9mRmFtZUVudHJ5EgsKA2tleRgBIAEoBRIuCgV2YWx1ZRgCIAEo",
            "CzIfLnJvbXNnLkRCTXVsdGlEdW5nZW9uSGFsbE9mRmFtZToCOAEaNQoTRmly",
            "c3RCcm9hZENhc3RFbnRyeRILCgNrZXkYASABKAUSDQoFdmFsdWUYAiABKAg6",
            "AjgBGlwKFFNhY3JlZEJsZXNzaW5nc0VudHJ5EgsKA2tleRgBIAEoBRIzCgV2",
            "YWx1ZRgCIAEoCzIkLnJvbXNnLkRCTXVsdGlEdW5nZW9uU2FjcmVkQmxlc3Np",
            "bmdzOgI4ARo5ChdGaXZlRHVuZ2Vvbk1heE1hcmtFbnRyeRILCgNrZXkYASAB",
            "KAUSDQoFdmFsdWUYAiABKAU6AjgBGjwKGkd2ZURpZmZpY3VsdHlQYXNzVGlt",
            "ZUVudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1ZRgCIAEoBToCOAEiZQocRHVu",
            "Z2VvblBsYXllckxlYWRlckJvYXJkSW5mbxIQCghwbGF5ZXJJZBgBIAEoAxIS",
            "CgpmaWdodFBvd2VyGAIgASgDEgsKA2pvYhgDIAEoBRISCgpwbGF5ZXJOYW1l",
            "GAQgASgJIpcBCiNVcExvYWREdW5nZW9uUGFzc0xlYWRlckJvYXJkSW5mb050",
            "ZhIyCgVpbmZvcxgBIAMoCzIjLnJvbXNnLkR1bmdlb25QbGF5ZXJMZWFkZXJC",
            "b2FyZEluZm8SFgoOdGVhbUxlYWRlck5hbWUYAiABKAkSFAoMcGFzc0Nvc3RU",
            "aW1lGAMgASgDEg4KBmJvc3NJZBgEIAEoBSI0ChZRdWVyeUhhbGxPZkZhbWVJ",
            "bmZvUmVxEhoKEm11bHRpRHVuZ2VvbkJvc3NJZBgBIAEoBSJ+ChdRdWVyeUhh",
            "bGxPZkZhbWVJbmZvUmVzcBIOCgZyZXN1bHQYASABKAUSGgoSbXVsdGlEdW5n",
            "ZW9uQm9zc0lkGAIgASgFEjcKDmhhbGxPZkZhbWVJbmZvGAMgASgLMh8ucm9t",
            "c2cuREJNdWx0aUR1bmdlb25IYWxsT2ZGYW1lIlcKHE11bHRpRHVuZ2Vvbkhh",
            "bGxPZkZhbWVVcGxvYWQSNwoOaGFsbE9mRmFtZUluZm8YASABKAsyHy5yb21z",
            "Zy5EQk11bHRpRHVuZ2VvbkhhbGxPZkZhbWUiXAodU3luY011bHRpRHVuZ2Vv",
            "blNlcnZlckluZm9OdGYSDAoEYXJlYRgBIAEoBRItCgRpbmZvGAIgASgLMh8u",
            "cm9tc2cuREJNdWx0aUR1bmdlb25TZXJ2ZXJJbmZvIvEBChtTeW5jTXVsdGlE",
            "dW5nZW9uQXdhcmROb3RpZnkSFAoMaXNGYXN0UmVjb3JkGAEgASgIEhAKCHBh",
            "c3NUaW1lGAIgASgDEigKC25vcm1hbEF3YXJkGAMgAygLMhMucm9tc2cuSXRl",
            "bUJhc2VJbmZvEigKC2F1dGlvbkF3YXJkGAQgAygLMhMucm9tc2cuSXRlbUJh",
            "c2VJbmZvEisKDmZpcnN0UGFzc0F3YXJkGAUgAygLMhMucm9tc2cuSXRlbUJh",
            "c2VJbmZvEikKBWhvbm9yGAYgASgLMhoucm9tc2cuREJNdWx0aUR1bmdlb25I",
            "b25vciIwChVNdWx0aUR1bmdlb25QcmFpc2VSZXESFwoPdGFyZ2V0UGxheWVy",
            "SWRzGAEgAygDIqQBChZNdWx0aUR1bmdlb25QcmFpc2VSZXNwEg4KBnJlc3Vs",
            "dBgBIAEoBRJFCgxwcmFpc2VSZXN1bHQYAiADKAsyLy5yb21zZy5NdWx0aUR1",
            "bmdlb25QcmFpc2VSZXNwLlByYWlzZVJlc3VsdEVudHJ5GjMKEVByYWlzZVJl",
            "c3VsdEVudHJ5EgsKA2tleRgBIAEoAxINCgV2YWx1ZRgCIAEoBToCOAEizwIK",
            "GE11bHRpRHVuZ2VvblByYWlzZU5vdGlmeRIRCglkdW5nZW9uSWQYASABKAUS",
            "QwoKcHJhaXNlSW5mbxgCIAMoCzIvLnJvbXNnLk11bHRpRHVuZ2VvblByYWlz",
            "ZU5vdGlmeS5QcmFpc2VJbmZvRW50cnkSQwoKbGlrZVBsYXllchgDIAMoCzIv",
            "LnJvbXNnLk11bHRpRHVuZ2VvblByYWlzZU5vdGlmeS5MaWtlUGxheWVyRW50",
            "cnkSFgoOcHJhaXNlUGxheWVySWQYBCABKAMSGAoQcHJhaXNlZFBsYXllcklk",
            "cxgFIAMoAxoxCg9QcmFpc2VJbmZvRW50cnkSCwoDa2V5GAEgASgDEg0KBXZh",
            "bHVlGAIgASgFOgI4ARoxCg9MaWtlUGxheWVyRW50cnkSCwoDa2V5GAEgASgD",
            "Eg0KBXZhbHVlGAIgASgIOgI4ASJAChZDbGFpbUZpcnN0UGFzc0F3YXJkUmVx",
            "EhYKDm11bHRpRHVuZ2VvbklkGAEgASgFEg4KBm1hcmtJZBgCIAEoBSJRChdD",
            "bGFpbUZpcnN0UGFzc0F3YXJkUmVzcBIOCgZyZXN1bHQYASABKAUSFgoObXVs",
            "dGlEdW5nZW9uSWQYAiABKAUSDgoGbWFya0lkGAMgASgFIrMBChRNdWx0aUR1",
            "bmdlb25Jbml0RGF0YRIWCg5tdWx0aUR1bmdlb25JZBgBIAEoBRIOCgZtYXJr",
            "SWQYAiABKAUSEQoJZHVuZ2VvbklkGAMgASgDEg8KB2lzTWF0Y2gYBCABKAgS",
            "DgoGdGVhbUlEGAUgASgDEhYKDm5lZWRDcmVhdGVUZWFtGAYgASgIEicKBm9y",
            "aWdpbhgHIAEoCzIXLnJvbXNnLk11bHRpRHVuZ2VvbkluZm8iJQoOQ2xpbWJU",
            "b3dlckluaXQSEwoLbGF5ZXJDb25mSUQYASABKAMiTAoiTXVsdGlEdW5nZW9u",
            "TWFya1NhY3JlZEJsZXNzaW5nc1JlcRIWCg5tdWx0aUR1bmdlb25JZBgBIAEo",
            "BRIOCgZtYXJrSWQYAiABKAUiNQojTXVsdGlEdW5nZW9uTWFya1NhY3JlZEJs",
            "ZXNzaW5nc1Jlc3ASDgoGcmVzdWx0GAEgASgFIloKHk11bHRpRHVuZ2VvbkNs",
            "YWltSG9ub3JBd2FyZFJlcRIWCg5tdWx0aUR1bmdlb25JZBgBIAEoBRIOCgZt",
            "YXJrSWQYAiABKAUSEAoIaG9ub3JJZHMYAyADKAMiMQofTXVsdGlEdW5nZW9u",
            "Q2xhaW1Ib25vckF3YXJkUmVzcBIOCgZyZXN1bHQYASABKAUiNAodTXVsdGlE",
            "dW5nZW9uU2V0Sm9iUG9zaXRpb25SZXESEwoLam9iUG9zaXRpb24YASABKAMi",
            "MAoeTXVsdGlEdW5nZW9uU2V0Sm9iUG9zaXRpb25SZXNwEg4KBnJlc3VsdBgB",
            "IAEoBSI7CiZNdWx0aUR1bmdlb25TZXRKb2JQb3NpdGlvbkd1aWRlRmxhZ1Jl",
            "cRIRCglndWlkZUZsYWcYASABKAgiTAonTXVsdGlEdW5nZW9uU2V0Sm9iUG9z",
            "aXRpb25HdWlkZUZsYWdSZXNwEg4KBnJlc3VsdBgBIAEoBRIRCglndWlkZUZs",
            "YWcYAiABKAgiOgoQTXVsdGlEdW5nZW9uSW5mbxIWCg5tdWx0aUR1bmdlb25J",
            "ZBgBIAEoAxIOCgZtYXJrSWQYAiABKAUiegoTUmFuZG9tRHVuZ2Vvbk5vdGlm",
            "eRInCgZvcmlnaW4YASABKAsyFy5yb21zZy5NdWx0aUR1bmdlb25JbmZvEicK",
            "BnJhbmRvbRgCIAEoCzIXLnJvbXNnLk11bHRpRHVuZ2VvbkluZm8SEQoJZW50",
            "ZXJUaW1lGAMgASgDYgZwcm90bzM="));
      // FromGeneratedCode matches entries by position. The dependency array must follow the import
      // order inside the bytes, and each GeneratedClrTypeInfo must follow the message order there.
      // Within one entry, the arguments are the class, its parser, property names in field order,
      // oneofs, nested enums, extensions and nested types, and null means none. For example,
      // MultiDungeonSetJobPositionGuideFlagResp lists Result then GuideFlag for its first two
      // fields. A null slot in a nested array stands for a nested type with no class of its own;
      // DBMultiDungeonServerInfo has five.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonHallOfFame), global::Romsg.DBMultiDungeonHallOfFame.Parser, new[]{ "MultiDungeonBossId", "PassTime", "RoleInfo", "PassTimestamp", "TeamLeaderName", "TeamLeaderId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBMultiDungeonServerInfo), global::Romsg.DBMultiDungeonServerInfo.Parser, new[]{ "Ro3DefineSaveVersion", "Ro3DefineDbTerm", "Week", "FivePeakChallengeBossIds", "DifficultBuffBossIds", "HallOfFame", "FirstBroadCast", "SacredBlessings", "FiveDungeonMaxMark", "GveDifficultyPassTime" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, null, null }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DungeonPlayerLeaderBoardInfo), global::Romsg.DungeonPlayerLeaderBoardInfo.Parser, new[]{ "PlayerId", "FightPower", "Job", "PlayerName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UpLoadDungeonPassLeaderBoardInfoNtf), global::Romsg.UpLoadDungeonPassLeaderBoardInfoNtf.Parser, new[]{ "Infos", "TeamLeaderName", "PassCostTime", "BossId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryHallOfFameInfoReq), global::Romsg.QueryHallOfFameInfoReq.Parser, new[]{ "MultiDungeonBossId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QueryHallOfFameInfoResp), global::Romsg.QueryHallOfFameInfoResp.Parser, new[]{ "Result", "MultiDungeonBossId", "HallOfFameInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonHallOfFameUpload), global::Romsg.MultiDungeonHallOfFameUpload.Parser, new[]{ "HallOfFameInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SyncMultiDungeonServerInfoNtf), global::Romsg.SyncMultiDungeonServerInfoNtf.Parser, new[]{ "Area", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SyncMultiDungeonAwardNotify), global::Romsg.SyncMultiDungeonAwardNotify.Parser, new[]{ "IsFastRecord", "PassTime", "NormalAward", "AutionAward", "FirstPassAward", "Honor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonPraiseReq), global::Romsg.MultiDungeonPraiseReq.Parser, new[]{ "TargetPlayerIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonPraiseResp), global::Romsg.MultiDungeonPraiseResp.Parser, new[]{ "Result", "PraiseResult" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonPraiseNotify), global::Romsg.MultiDungeonPraiseNotify.Parser, new[]{ "DungeonId", "PraiseInfo", "LikePlayer", "PraisePlayerId", "PraisedPlayerIds" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ClaimFirstPassAwardReq), global::Romsg.ClaimFirstPassAwardReq.Parser, new[]{ "MultiDungeonId", "MarkId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ClaimFirstPassAwardResp), global::Romsg.ClaimFirstPassAwardResp.Parser, new[]{ "Result", "MultiDungeonId", "MarkId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonInitData), global::Romsg.MultiDungeonInitData.Parser, new[]{ "MultiDungeonId", "MarkId", "DungeonId", "IsMatch", "TeamID", "NeedCreateTeam", "Origin" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ClimbTowerInit), global::Romsg.ClimbTowerInit.Parser, new[]{ "LayerConfID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonMarkSacredBlessingsReq), global::Romsg.MultiDungeonMarkSacredBlessingsReq.Parser, new[]{ "MultiDungeonId", "MarkId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonMarkSacredBlessingsResp), global::Romsg.MultiDungeonMarkSacredBlessingsResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonClaimHonorAwardReq), global::Romsg.MultiDungeonClaimHonorAwardReq.Parser, new[]{ "MultiDungeonId", "MarkId", "HonorIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonClaimHonorAwardResp), global::Romsg.MultiDungeonClaimHonorAwardResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonSetJobPositionReq), global::Romsg.MultiDungeonSetJobPositionReq.Parser, new[]{ "JobPosition" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonSetJobPositionResp), global::Romsg.MultiDungeonSetJobPositionResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonSetJobPositionGuideFlagReq), global::Romsg.MultiDungeonSetJobPositionGuideFlagReq.Parser, new[]{ "GuideFlag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonSetJobPositionGuideFlagResp), global::Romsg.MultiDungeonSetJobPositionGuideFlagResp.Parser, new[]{ "Result", "GuideFlag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonInfo), global::Romsg.MultiDungeonInfo.Parser, new[]{ "MultiDungeonId", "MarkId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RandomDungeonNotify), global::Romsg.RandomDungeonNotify.Parser, new[]{ "Origin", "Random", "EnterTime" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
