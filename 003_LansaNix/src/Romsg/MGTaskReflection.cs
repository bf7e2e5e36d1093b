#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
  
  /// <summary>Holder for reflection information generated from MG_Task.proto</summary>
  public static partial class MGTaskReflection {
    #region Descriptor
    /// <summary>File descriptor for MG_Task.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // No null check or lazy build is needed here, because reaching this getter has already run
      // the static constructor. The runtime also makes that constructor run once even under
      // concurrent first access.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor below. It is not readonly, so any new code that
    /// writes it would replace the schema every message type reports.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs exactly once, before the first use of Descriptor. If the decode or the descriptor build
    /// throws, the runtime wraps the error in a TypeInitializationException. Every later use of
    /// this class fails the same way for the rest of the process, so a bad edit to the data shows
    /// up at first use, not at startup.
    /// </summary>
    static MGTaskReflection() {
      // The fragments are joined into one base64 string before decoding, since the split points
      // between fragments are not aligned to any field boundaries. The decoded bytes are a
      // serialized descriptor of the schema. Editing any fragment by hand changes the schema the
      // runtime sees, and it must still agree with the message classes and the type table below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg1NR19UYXNrLnByb3RvEgVyb21zZxoRRmllbGRPcHRpb24ucHJvdG8ipQEK",
            "CFRhc2tJbmZvEg4KBnRhc2tJZBgBIAEoAxIgCgZzdGF0dXMYAiABKA4yEC5y",
            "b21zZy5UYXNrU3RhdGUSEwoLY29tcGxldGVOdW0YAyADKAMSEQoJc3RhcnRU",
            "aW1lGAQgASgDEg4KBmZvbGxvdxgFIAEoCBIWCg5saW1pdFN0YXJ0VGltZRgG",
            "IAEoAxIXCg9pc0NoYXB0ZXJMb2NrZWQYByABKAgiPAoPVGFza0RlbGl2ZXJ5",
            "UmVxEikKA3JlcRgBIAMoCzIcLnJvbXNnLlRhc2tEZWxpdmVyeVNpbmdsZVJl",
            "cSIyChVUYXNrRGVsaXZlcnlTaW5nbGVSZXESCgoCaWQYASABKAMSDQoFbnBj",
            "SWQYAiABKAMiPwoQVGFza0RlbGl2ZXJ5UmVzcBIrCgRkYXRhGAEgAygLMh0u",
            "cm9tc2cuVGFza0RlbGl2ZXJ5U2luZ2xlUmVzcCJDChZUYXNrRGVsaXZlcnlT",
            "aW5nbGVSZXNwEg4KBnJlc3VsdBgBIAEoBRIKCgJpZBgCIAEoAxINCgVucGNJ",
            "ZBgDIAEoAyIbCg1UYXNrR2l2ZVVwUmVxEgoKAmlkGAEgASgDIiwKDlRhc2tH",
            "aXZlVXBSZXNwEg4KBnJlc3VsdBgBIAEoBRIKCgJpZBgCIAEoAyIqCg1UYXNr",
            "QWNjZXB0UmVxEgoKAmlkGAEgASgDEg0KBW5wY0lkGAIgASgDIjsKDlRhc2tB",
            "Y2NlcHRSZXNwEg4KBnJlc3VsdBgBIAEoBRIKCgJpZBgCIAEoAxINCgVucGNJ",
            "ZBgDIAEoAyIaCgxUYXNrUmVzZXRSZXESCgoCaWQYASABKAMiKwoNVGFza1Jl",
            "c2V0UmVzcBIOCgZyZXN1bHQYASABKAUSCgoCaWQYAiABKAMiKwoNVGFza0Zv",
            "bGxvd1JlcRIKCgJpZBgBIAEoAxIOCgZmb2xsb3cYAiABKAgiPAoOVGFza0Zv",
            "bGxvd1Jlc3ASDgoGcmVzdWx0GAEgASgFEgoKAmlkGAIgASgDEg4KBmZvbGxv",
            "dxgDIAEoCCJNChBUYXNrUmV3YXJkTm90aWZ5EikKCnJld2FyZFR5cGUYASAB",
            "KA4yFS5yb21zZy5FVGFza1Jld2FyZE51bRIOCgZ0YXNrSWQYAiABKAUiIAoO",
            "VGFza05wY0NoYXRSZXESDgoGY2hhdElkGAEgASgFIjEKD1Rhc2tOcGNDaGF0",
            "UmVzcBIOCgZyZXN1bHQYASABKAUSDgoGY2hhdElkGAIgASgFIhIKEEZpbmlz",
            "aFBZRFRhc2tSZXEiIwoRRmluaXNoUFlEVGFza1Jlc3ASDgoGcmVzdWx0GAEg",
            "ASgFIjgKE1RyaWdnZXJUYXNrRXZlbnRSZXESDgoGdGFza0lkGAEgASgFEhEK",
            "CWdvYWxDb3VudBgCIAEoBSJJChRUcmlnZ2VyVGFza0V2ZW50UmVzcBIOCgZy",
            "ZXN1bHQYASABKAUSDgoGdGFza0lkGAIgASgFEhEKCWdvYWxDb3VudBgDIAEo",
            "BSIsChhTZWxlY3RUYXNrUXVlc3RCcmFuY2hSZXESEAoIYnJhbmNoSWQYASAB",
            "KAMiSQoZU2VsZWN0VGFza1F1ZXN0QnJhbmNoUmVzcBIsCgNyZXEYASABKAsy",
            "Hy5yb21zZy5TZWxlY3RUYXNrUXVlc3RCcmFuY2hSZXEiHgoMVGFza1RyYWNr",
            "UmVxEg4KBnRhc2tJZBgBIAEoAyITChFUYXNrR29vZHNTdGFja1JlcSIkChJU",
            "YXNrR29vZHNTdGFja1Jlc3ASDgoGcmVzdWx0GAEgASgFIi0KDEx1Y2t5VHVy",
            "blJlcRIMCgR0eXBlGAEgASgFEg8KB3ZlcnNpb24YAiABKAUiMAoNTHVja3lU",
            "dXJuUmVzcBIOCgZyZXN1bHQYASABKAUSDwoHdmVyc2lvbhgCIAEoBSpzCg9U",
            "YXNrUmVjZWl2ZVR5cGUSGAoUVGFza1JlY2l2ZVR5cGVfT3RoZXIQABIXChNU",
            "YXNrUmVjaXZlVHlwZV9BdXRvEAESFgoSVGFza1JlY2l2ZVR5cGVfTnBjEAIS",
            "FQoRVGFza1JlY2l2ZVR5cGVfVUkQAyp2ChJUYXNrQXV0b0ZpbmlzaFR5cGUS",
            "GAoUVGFza0F1dG9GaW5pc2hfT3RoZXIQABIXChNUYXNrQXV0b0ZpbmlzaF9B",
            "dXRvEAESFgoSVGFza0F1dG9GaW5pc2hfTnBjEAISFQoRVGFza0F1dG9GaW5p",
            "c2hfVUkQAyqRAQoJVGFza1N0YXRlEhIKDlRhc2tTdGF0ZV9Ob25lEAASFwoT",
            "VGFza1N0YXRlX0NhbkFjY2VwdBABEhUKEVRhc2tTdGF0ZV9SdW5uaW5nEAIS",
            "FAoQVGFza1N0YXRlX0ZpbmlzaBADEhYKElRhc2tTdGF0ZV9EZWxpdmVyeRAE",
            "EhIKDlRhc2tTdGF0ZV9GYWlsEAUqRQoORVRhc2tSZXdhcmROdW0SFwoTRVRh",
            "c2tSZXdhcmROdW1fTm9uZRAAEhoKFkVUYXNrUmV3YXJkTnVtX0NoaWNrZW4Q",
            "AWIGcHJvdG8z"));
      // The dependency array must list the descriptors of the imported schema files in the order
      // the serialized data imports them. Reading FieldOptionReflection.Descriptor here runs that
      // class's static constructor first, so the dependency is built before this file. In the type
      // table, the first array holds the four enum CLR types, and the null that follows means the
      // file declares no extensions. The message array then has 27 entries, paired by position
      // with the messages declared in the schema, so inserting or reordering one entry shifts
      // every pairing after it. In each entry, the property-name array is matched to the message's
      // fields in declaration order. For example, TaskInfo's seven names line up with its seven
      // fields, so "Status" binds to the second field. The four trailing nulls say the message has
      // no oneofs, nested enums, extensions or nested messages. FinishPYDTaskReq and
      // TaskGoodsStackReq pass null instead of a name array because they have no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.TaskReceiveType), typeof(global::Romsg.TaskAutoFinishType), typeof(global::Romsg.TaskState), typeof(global::Romsg.ETaskRewardNum), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskInfo), global::Romsg.TaskInfo.Parser, new[]{ "TaskId", "Status", "CompleteNum", "StartTime", "Follow", "LimitStartTime", "IsChapterLocked" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskDeliveryReq), global::Romsg.TaskDeliveryReq.Parser, new[]{ "Req" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskDeliverySingleReq), global::Romsg.TaskDeliverySingleReq.Parser, new[]{ "Id", "NpcId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskDeliveryResp), global::Romsg.TaskDeliveryResp.Parser, new[]{ "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskDeliverySingleResp), global::Romsg.TaskDeliverySingleResp.Parser, new[]{ "Result", "Id", "NpcId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskGiveUpReq), global::Romsg.TaskGiveUpReq.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskGiveUpResp), global::Romsg.TaskGiveUpResp.Parser, new[]{ "Result", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskAcceptReq), global::Romsg.TaskAcceptReq.Parser, new[]{ "Id", "NpcId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskAcceptResp), global::Romsg.TaskAcceptResp.Parser, new[]{ "Result", "Id", "NpcId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskResetReq), global::Romsg.TaskResetReq.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskResetResp), global::Romsg.TaskResetResp.Parser, new[]{ "Result", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskFollowReq), global::Romsg.TaskFollowReq.Parser, new[]{ "Id", "Follow" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskFollowResp), global::Romsg.TaskFollowResp.Parser, new[]{ "Result", "Id", "Follow" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskRewardNotify), global::Romsg.TaskRewardNotify.Parser, new[]{ "RewardType", "TaskId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskNpcChatReq), global::Romsg.TaskNpcChatReq.Parser, new[]{ "ChatId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskNpcChatResp), global::Romsg.TaskNpcChatResp.Parser, new[]{ "Result", "ChatId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FinishPYDTaskReq), global::Romsg.FinishPYDTaskReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FinishPYDTaskResp), global::Romsg.FinishPYDTaskResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TriggerTaskEventReq), global::Romsg.TriggerTaskEventReq.Parser, new[]{ "TaskId", "GoalCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TriggerTaskEventResp), global::Romsg.TriggerTaskEventResp.Parser, new[]{ "Result", "TaskId", "GoalCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectTaskQuestBranchReq), global::Romsg.SelectTaskQuestBranchReq.Parser, new[]{ "BranchId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SelectTaskQuestBranchResp), global::Romsg.SelectTaskQuestBranchResp.Parser, new[]{ "Req" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskTrackReq), global::Romsg.TaskTrackReq.Parser, new[]{ "TaskId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskGoodsStackReq), global::Romsg.TaskGoodsStackReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskGoodsStackResp), global::Romsg.TaskGoodsStackResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.LuckyTurnReq), global::Romsg.LuckyTurnReq.Parser, new[]{ "Type", "Version" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.LuckyTurnResp), global::Romsg.LuckyTurnResp.Parser, new[]{ "Result", "Version" }, null, null, null, null)
          }));
    }
  #endregion
  
  }
}
#endregion Designer generated code
