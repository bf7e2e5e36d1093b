/*
 * Builds, once per process, the protobuf file descriptor for the match messages and for the
 * MatchReadyStatus and MatchPunishReason enums. It joins the base64 pieces, decodes them, and
 * passes the bytes to FileDescriptor.FromGeneratedCode along with the descriptor of
 * FieldOptionReflection and a table that links each message to its CLR class, parser and property
 * names. Message classes such as MatchPenaltyData find their own descriptor by position in
 * Descriptor.MessageTypes. The message order in the encoded bytes, the order of this table, and
 * those indices must therefore all agree.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information.</summary>
  public static class MGMatchReflection {
    /// <summary>
    /// Assigned only in the static constructor and never changed afterwards. Reading Descriptor
    /// triggers that constructor first, so callers see either the finished descriptor or a
    /// TypeInitializationException if construction failed.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    #pragma warning disable CS0169, CS8618
    /// <summary>
    /// Returns the same shared descriptor instance on every call. Its MessageTypes are indexed by
    /// the message classes; MatchPenaltyData uses index 0, which is the first entry in the type
    /// table below.
    /// </summary>
    public static pbr::FileDescriptor Descriptor
    {
      get { return descriptor; }
    }
    #pragma warning restore CS0169, CS8618
    #pragma warning restore CS8618
    /// <summary>
    /// The CLR runs this constructor at most once and blocks other threads until it finishes. Every
    /// consumer therefore shares a single descriptor, with no locking needed here.
    /// </summary>
    static
    #pragma warning disable CS8618
    #pragma warning disable CS0169
        MGMatchReflection() {
      // The pieces are concatenated with no separator, so a base64 group may be split across two
      // pieces. Reordering, trimming or editing any piece either breaks decoding or yields a
      // different descriptor that no longer matches the type table below.
      string[] descriptorData =
          [
          "Cg5NR19NYXRjaC5wcm90bxIFcm9tc2caEUZpZWxkT3B0aW9uLnByb3RvIlIK",
          "EE1hdGNoUGVuYWx0eURhdGESDQoFY291bnQYASABKAMSEgoKdW5sb2NrVGlt",
          "ZRgCIAEoAxIbChNyZW1haW5pbmdQdW5pc2hUaW1lGAMgASgDIl0KDVN0YXJ0",
          "TWF0Y2hSZXESFAoMbWF0Y2hFbnRyeUlkGAEgASgFEhEKCW9wZXJhdGVJZBgC",
          "IAEoAxIjCgltYXRjaERhdGEYAyABKAsyEC5yb21zZy5NYXRjaERhdGEifwoJ",
          "TWF0Y2hEYXRhEigKB2NoaWNrZW4YASABKAsyFy5yb21zZy5DaGlja2VuTWF0",
          "Y2hEYXRhEjIKDG11bHRpRHVuZ2VvbhgCIAEoCzIcLnJvbXNnLk11bHRpRHVu",
          "Z2Vvbk1hdGNoRGF0YRIUCgxtYXRjaEVudHJ5SWQYAyABKAMiXwoQQ2hpY2tl",
          "bk1hdGNoRGF0YRIPCgdvd25lcklkGAEgASgDEhMKC3BsYXllckd1aWRzGAIg",
          "AygDEg0KBXNjb3JlGAMgASgFEhYKDmlzRmlyc3RDaGlja2VuGAQgASgIIlIK",
          "FU11bHRpRHVuZ2Vvbk1hdGNoRGF0YRIRCglkdW5nZW9uSWQYASABKAMSFgoO",
          "bXVsdGlEdW5nZW9uSWQYAiABKAMSDgoGbWFya0lkGAMgASgDInMKDlN0YXJ0",
          "TWF0Y2hSZXNwEg4KBnJlc3VsdBgBIAEoBRIUCgxtYXRjaEVudHJ5SWQYAiAB",
          "KAUSIwoJbWF0Y2hEYXRhGAQgASgLMhAucm9tc2cuTWF0Y2hEYXRhEhYKDm1h",
          "dGNoU3RhcnRUaW1lGAYgASgDIr8BCgxGYWlsTWF0Y2hOdGYSDgoGcmVzdWx0",
          "GAEgASgFEhQKDG1hdGNoRW50cnlJZBgCIAEoBRIZChFwZW5hbHR5TWVtYmVy",
          "R3VpZBgDIAEoAxIjCgltYXRjaERhdGEYBCABKAsyEC5yb21zZy5NYXRjaERh",
          "dGESHQoVcGVuYWx0eU1lbWJlclVubG9ja1RzGAUgASgDEhYKDm1hdGNoU3Rh",
          "cnRUaW1lGAYgASgDEhIKCmZhaWxQbGF5ZXIYByABKAMiaAoQU3RhcnRNYXRj",
          "aE5vdGlmeRIUCgxtYXRjaEVudHJ5SWQYASABKAUSGQoRcGVuYWx0eU1lbWJl",
          "ckd1aWQYAiABKAMSIwoJbWF0Y2hEYXRhGAMgASgLMhAucm9tc2cuTWF0Y2hE",
          "YXRhIp8BCg5DYW5jZWxNYXRjaFJlcRIUCgxtYXRjaEVudHJ5SWQYASABKAUS",
          "EQoJb3BlcmF0ZUlkGAIgASgDEiMKCW1hdGNoRGF0YRgDIAEoCzIQLnJvbXNn",
          "Lk1hdGNoRGF0YRIWCg5uZXh0TWF0Y2hFbnRyeRgEIAEoBRInCg1uZXh0TWF0",
          "Y2hEYXRhGAUgASgLMhAucm9tc2cuTWF0Y2hEYXRhImIKD0NhbmNlbE1hdGNo",
          "UmVzcBIOCgZyZXN1bHQYASABKAUSFAoMbWF0Y2hFbnRyeUlkGAIgASgFEhMK",
          "C2NhbmNlbEVycm9yGAMgASgFEhQKDGNhbmNlbFBsYXllchgEIAEoAyI/ChFD",
          "YW5jZWxNYXRjaE5vdGlmeRIUCgxtYXRjaEVudHJ5SWQYASABKAUSFAoMbWFu",
          "dWFsQ2FuY2VsGAIgASgIIpQBChNNYXRjaFJlYWR5UmVtaW5kZXJzEkYKDnJl",
          "YWR5UmVtaW5kZXJzGAEgAygLMi4ucm9tc2cuTWF0Y2hSZWFkeVJlbWluZGVy",
          "cy5SZWFkeVJlbWluZGVyc0VudHJ5GjUKE1JlYWR5UmVtaW5kZXJzRW50cnkS",
          "CwoDa2V5GAEgASgDEg0KBXZhbHVlGAIgASgDOgI4ASJPChJNYXRjaFJvbGVS",
          "ZWFkeUluZm8SEAoIcGxheWVySWQYASABKAMSJwoGc3RhdHVzGAIgASgOMhcu",
          "cm9tc2cuTWF0Y2hSZWFkeVN0YXR1cyJGChlEcmFnb25Jc2xhbmRSZWFkeVBy",
          "b2dyZXNzEhIKCnJlYWR5Q291bnQYASABKAUSFQoNZXhwZWN0ZWRDb3VudBgC",
          "IAEoBSKAAwoQTWF0Y2hSZWFkeU5vdGlmeRIUCgxtYXRjaEVudHJ5SWQYASAB",
          "KAUSQwoOcmVhZHlSZW1pbmRlcnMYAyADKAsyKy5yb21zZy5NYXRjaFJlYWR5",
          "Tm90aWZ5LlJlYWR5UmVtaW5kZXJzRW50cnkSLQoKcmVhZHlJbmZvcxgEIAMo",
          "CzIZLnJvbXNnLk1hdGNoUm9sZVJlYWR5SW5mbxIPCgdlbmRUaW1lGAUgASgD",
          "EhEKCWR1bmdlb25JZBgGIAEoAxIWCg5tdWx0aUR1bmdlb25JZBgHIAEoAxIO",
          "CgZtYXJrSWQYCCABKAMSQwoZZHJhZ29uSXNsYW5kUmVhZHlQcm9ncmVzcxgJ",
          "IAEoCzIgLnJvbXNnLkRyYWdvbklzbGFuZFJlYWR5UHJvZ3Jlc3MaUQoTUmVh",
          "ZHlSZW1pbmRlcnNFbnRyeRILCgNrZXkYASABKAMSKQoFdmFsdWUYAiABKAsy",
          "Gi5yb21zZy5NYXRjaFJlYWR5UmVtaW5kZXJzOgI4ASJICg1NYXRjaFJlYWR5",
          "UmVxEhQKDG1hdGNoRW50cnlJZBgBIAEoBRIQCghwbGF5ZXJJZBgCIAEoAxIP",
          "Cgdpc1JlYWR5GAMgASgIIlkKDk1hdGNoUmVhZHlSZXNwEg4KBnJlc3VsdBgB",
          "IAEoBRIUCgxtYXRjaEVudHJ5SWQYAiABKAUSEAoIcGxheWVySWQYAyABKAMS",
          "DwoHaXNSZWFkeRgEIAEoCCJZChVNYXRjaFJlYWR5UmVtaW5kZXJSZXESFAoM",
          "bWF0Y2hFbnRyeUlkGAEgASgFEhAKCHBsYXllcklkGAIgASgDEhgKEHJlbWlu",
          "ZGVkUGxheWVySWQYAyABKAMiagoWTWF0Y2hSZWFkeVJlbWluZGVyUmVzcBIO",
          "CgZyZXN1bHQYASABKAUSFAoMbWF0Y2hFbnRyeUlkGAIgASgFEhAKCHBsYXll",
          "cklkGAMgASgDEhgKEHJlbWluZGVkUGxheWVySWQYBCABKAMiSgoYTWF0Y2hS",
          "ZWFkeVJlbWluZGVyTm90aWZ5EhQKDG1hdGNoRW50cnlJZBgBIAEoBRIYChBy",
          "ZW1pbmRlclBsYXllcklkGAIgASgDKmYKEE1hdGNoUmVhZHlTdGF0dXMSGQoV",
          "TWF0Y2hSZWFkeVN0YXR1c19Ob25lEAASGgoWTWF0Y2hSZWFkeVN0YXR1c19S",
          "ZWFkeRABEhsKF01hdGNoUmVhZHlTdGF0dXNfQ2FuY2VsEAIqiQEKEU1hdGNo",
          "UHVuaXNoUmVhc29uEhgKFE1hdGNoUHVuaXNoVHlwZV9Ob25lEAASHwobTWF0",
          "Y2hQdW5pc2hUeXBlX1JlYWR5UmVmdXNlEAESIAocTWF0Y2hQdW5pc2hUeXBl",
          "X0xlYXZlRHVuZ2VvbhACEhcKE01hdGNoUHVuaXNoVHlwZV9BRksQA2IGcHJv",
          "dG8z"
          ];

      // Convert.FromBase64String throws FormatException if the joined text is not valid base64.
      // The exception would surface as a TypeInitializationException on the first use of this
      // class or of any message descriptor that depends on it.
      var bytes = global::System.Convert.FromBase64String(string.Concat(descriptorData));
      // The dependency array must hold the descriptors of the files this one builds on; reading
      // FieldOptionReflection.Descriptor runs that class's static constructor first. In the type
      // info, the first array lists the two enums and null means no extensions. Each following
      // entry pairs a message class with its parser and its property names, and those names must
      // match the descriptor's fields in order. The trailing [null] on MatchReadyReminders and
      // MatchReadyNotify fills the nested-types slot with one nested message that has no CLR class
      // of its own.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(bytes,
          [FieldOptionReflection.Descriptor],
          new pbr::GeneratedClrTypeInfo([typeof(global::Romsg.MatchReadyStatus), typeof(global::Romsg.MatchPunishReason), ], null, [
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchPenaltyData), global::Romsg.MatchPenaltyData.Parser, ["Count", "UnlockTime", "RemainingPunishTime"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StartMatchReq), global::Romsg.StartMatchReq.Parser, ["MatchEntryId", "OperateId", "MatchData"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchData), global::Romsg.MatchData.Parser, ["Chicken", "MultiDungeon", "MatchEntryId"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenMatchData), global::Romsg.ChickenMatchData.Parser, ["OwnerId", "PlayerGuids", "Score", "IsFirstChicken"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonMatchData), global::Romsg.MultiDungeonMatchData.Parser, ["DungeonId", "MultiDungeonId", "MarkId"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StartMatchResp), global::Romsg.StartMatchResp.Parser, ["Result", "MatchEntryId", "MatchData", "MatchStartTime"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FailMatchNtf), global::Romsg.FailMatchNtf.Parser, ["Result", "MatchEntryId", "PenaltyMemberGuid", "MatchData", "PenaltyMemberUnlockTs", "MatchStartTime", "FailPlayer"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.StartMatchNotify), global::Romsg.StartMatchNotify.Parser, ["MatchEntryId", "PenaltyMemberGuid", "MatchData"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CancelMatchReq), global::Romsg.CancelMatchReq.Parser, ["MatchEntryId", "OperateId", "MatchData", "NextMatchEntry", "NextMatchData"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CancelMatchResp), global::Romsg.CancelMatchResp.Parser, ["Result", "MatchEntryId", "CancelError", "CancelPlayer"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CancelMatchNotify), global::Romsg.CancelMatchNotify.Parser, ["MatchEntryId", "ManualCancel"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchReadyReminders), global::Romsg.MatchReadyReminders.Parser, ["ReadyReminders"], null, null, null, [null]),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchRoleReadyInfo), global::Romsg.MatchRoleReadyInfo.Parser, ["PlayerId", "Status"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DragonIslandReadyProgress), global::Romsg.DragonIslandReadyProgress.Parser, ["ReadyCount", "ExpectedCount"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchReadyNotify), global::Romsg.MatchReadyNotify.Parser, ["MatchEntryId", "ReadyReminders", "ReadyInfos", "EndTime", "DungeonId", "MultiDungeonId", "MarkId", "DragonIslandReadyProgress"], null, null, null, [null]),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchReadyReq), global::Romsg.MatchReadyReq.Parser, ["MatchEntryId", "PlayerId", "IsReady"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchReadyResp), global::Romsg.MatchReadyResp.Parser, ["Result", "MatchEntryId", "PlayerId", "IsReady"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchReadyReminderReq), global::Romsg.MatchReadyReminderReq.Parser, ["MatchEntryId", "PlayerId", "RemindedPlayerId"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchReadyReminderResp), global::Romsg.MatchReadyReminderResp.Parser, ["Result", "MatchEntryId", "PlayerId", "RemindedPlayerId"], null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchReadyReminderNotify), global::Romsg.MatchReadyReminderNotify.Parser, ["MatchEntryId", "ReminderPlayerId"], null, null, null, null)
          ]));
    }
    #pragma warning restore CS0169, CS8618
  }
}

#endregion Designer generated code
