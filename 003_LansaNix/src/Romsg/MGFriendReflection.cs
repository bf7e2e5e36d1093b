#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGFriend.proto</summary>
  public static partial class MGFriendReflection {

    #region Descriptor
    /// <summary>File descriptor for MGFriend.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the cached descriptor without rebuilding it, so every call gets the same
      // FileDescriptor instance. Reading this property is what triggers the static constructor on
      // first use, so callers never see the field unset through this path.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never changed after that. The runtime runs a
    /// static constructor once and blocks other threads until it finishes, so the field needs no
    /// lock. It stays null only if construction threw, and then the type cannot be used at all.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per process, before the first access to any static member of this class. If the
    /// base64 decode or the descriptor build throws, the runtime wraps the error in a
    /// TypeInitializationException and throws it on every later use of the class, so a corrupt blob
    /// makes every message type here unreadable rather than just one.
    /// </summary>
    static MGFriendReflection() {
      // string.Concat joins the literal pieces in the order written, and Convert.FromBase64String
      // turns the result into the raw serialized descriptor bytes. Reordering, dropping or editing
      // a piece changes those bytes. Characters outside the base64 alphabet or bad padding make
      // FromBase64String throw FormatException, and that surfaces through the static constructor
      // as described above.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg9NR19GcmllbmQucHJvdG8SBXJvbXNnGhFGaWVsZE9wdGlvbi5wcm90byLs",
            "AgoSREJGcmllbmRTeXN0ZW1JbmZvEhAKCGdyb3VwSWRzGAEgAygJEjIKDXJl",
            "Y2VudGx5Q2hhdHMYAiABKAsyGy5yb21zZy5GcmllbmRDaGF0UmVjb3JkTGlz",
            "dBItCgh0b3BDaGF0cxgDIAEoCzIbLnJvbXNnLkZyaWVuZENoYXRSZWNvcmRM",
            "aXN0EjAKEGZyaWVuZFBhcnRpdGlvbnMYBCABKAsyFi5yb21zZy5GcmllbmRH",
            "cm91cExpc3QSMAoPc2VuZEdpZnRSZWNvcmRzGAUgAygLMhcucm9tc2cuRnJp",
            "ZW5kR2lmdFJlY29yZBIzChJyZWNlaXZlR2lmdFJlY29yZHMYBiADKAsyFy5y",
            "b21zZy5GcmllbmRHaWZ0UmVjb3JkEjEKDHJlY2VudGx5RGF0YRgHIAEoCzIb",
            "LnJvbXNnLkZyaWVuZENoYXRSZWNvcmRMaXN0EhUKDW93bmVyR3JvdXBJZHMY",
            "CCADKAkiUQoTQ2hhdEdyb3VwTWVtYmVyRGF0YRIkCgV0aXRsZRgBIAEoDjIV",
            "LnJvbXNnLkNoYXRHcm91cFRpdGxlEhQKDGRvTm90RGlzdHVyYhgCIAEoCCI5",
            "Cg1DaGF0R3JvdXBEYXRhEhEKCWdyb3VwTmFtZRgBIAEoCRIVCg1jcmVhdGVU",
            "aW1lU2VjGAIgASgDIj4KD0ZyaWVuZEdyb3VwTGlzdBIrCg9jdXN0b21Hcm91",
            "cExpc3QYASADKAsyEi5yb21zZy5GcmllbmRHcm91cCI0CgtGcmllbmRHcm91",
            "cBIRCglncm91cE5hbWUYASABKAkSEgoKbWVtYmVyTGlzdBgCIAMoAyJCChhD",
            "cmVhdGVGcmllbmRDaGF0R3JvdXBSZXESEQoJZ3JvdXBOYW1lGAEgASgJEhMK",
            "C2ludml0ZUd1aWRzGAIgAygDIjgKGUNyZWF0ZUZyaWVuZENoYXRHcm91cFJl",
            "c3ASDgoGcmVzdWx0GAEgASgFEgsKA3VpZBgCIAEoCSI8ChhSZW5hbWVGcmll",
            "bmRDaGF0R3JvdXBSZXESDwoHZ3JvdXBJZBgBIAEoCRIPCgduZXdOYW1lGAIg",
            "ASgJIisKGVJlbmFtZUZyaWVuZENoYXRHcm91cFJlc3ASDgoGcmVzdWx0GAEg",
            "ASgFIkIKGEludml0ZUZyaWVuZENoYXRHcm91cFJlcRIPCgdncm91cElkGAEg",
            "ASgJEhUKDWludml0ZVJvbGVJZHMYAiADKAMiKwoZSW52aXRlRnJpZW5kQ2hh",
            "dEdyb3VwUmVzcBIOCgZyZXN1bHQYASABKAUiPgoWS2lja0ZyaWVuZENoYXRH",
            "cm91cFJlcRIPCgdncm91cElkGAEgASgJEhMKC2tpY2tSb2xlSWRzGAIgAygD",
            "IikKF0tpY2tGcmllbmRDaGF0R3JvdXBSZXNwEg4KBnJlc3VsdBgBIAEoBSIs",
            "ChlEaXNtaXNzRnJpZW5kQ2hhdEdyb3VwUmVxEg8KB2dyb3VwSWQYASABKAki",
            "LAoaRGlzbWlzc0ZyaWVuZENoYXRHcm91cFJlc3ASDgoGcmVzdWx0GAEgASgF",
            "IioKF0xlYXZlRnJpZW5kQ2hhdEdyb3VwUmVxEg8KB2dyb3VwSWQYASABKAki",
            "KgoYTGVhdmVGcmllbmRDaGF0R3JvdXBSZXNwEg4KBnJlc3VsdBgBIAEoBSJB",
            "ChhTZXRGcmllbmRDaGF0R3JvdXBETkRSZXESDwoHZ3JvdXBJZBgBIAEoCRIU",
            "Cgxkb05vdERpc3R1cmIYAiABKAgiUgoZU2V0RnJpZW5kQ2hhdEdyb3VwRE5E",
            "UmVzcBIOCgZyZXN1bHQYASABKAUSDwoHZ3JvdXBJZBgCIAEoCRIUCgxkb05v",
            "dERpc3R1cmIYAyABKAgiWgoSRnJpZW5kQ2hhdExpc3RJdGVtEiMKBHR5cGUY",
            "ASABKA4yFS5yb21zZy5GcmllbmRDaGF0VHlwZRIOCgZyb2xlSWQYAiABKAMS",
            "DwoHZ3JvdXBJZBgDIAEoCSJAChRGcmllbmRDaGF0UmVjb3JkTGlzdBIoCgVp",
            "dGVtcxgBIAMoCzIZLnJvbXNnLkZyaWVuZENoYXRMaXN0SXRlbSKLAQoVRnJp",
            "ZW5kQ2hhdEdyb3VwTm90aWZ5Ei4KBHR5cGUYASABKA4yIC5yb21zZy5Gcmll",
            "bmRDaGF0R3JvdXBOb3RpZnlUeXBlEg8KB2dyb3VwSWQYAiABKAkSEQoJZ3Jv",
            "dXBOYW1lGAMgASgJEg4KBnJvbGVJZBgEIAMoAxIOCgZpc1NlbGYYBSABKAgi",
            "HgocRmV0Y2hGcmllbmRTeXN0ZW1NZXRhZGF0YVJlcSLwAgodRmV0Y2hGcmll",
            "bmRTeXN0ZW1NZXRhZGF0YVJlc3ASDgoGcmVzdWx0GAEgASgFEhAKCGdyb3Vw",
            "SWRzGAIgAygJEjIKDXJlY2VudGx5Q2hhdHMYAyABKAsyGy5yb21zZy5Gcmll",
            "bmRDaGF0UmVjb3JkTGlzdBItCgh0b3BDaGF0cxgEIAEoCzIbLnJvbXNnLkZy",
            "aWVuZENoYXRSZWNvcmRMaXN0EjAKEGZyaWVuZFBhcnRpdGlvbnMYBSABKAsy",
            "Fi5yb21zZy5GcmllbmRHcm91cExpc3QSMAoPc2VuZEdpZnRSZWNvcmRzGAYg",
            "AygLMhcucm9tc2cuRnJpZW5kR2lmdFJlY29yZBIzChJyZWNlaXZlR2lmdFJl",
            "Y29yZHMYByADKAsyFy5yb21zZy5GcmllbmRHaWZ0UmVjb3JkEjEKDHJlY2Vu",
            "dGx5RGF0YRgIIAEoCzIbLnJvbXNnLkZyaWVuZENoYXRSZWNvcmRMaXN0IuQB",
            "ChpTZXRGcmllbmRTeXN0ZW1NZXRhZGF0YVJlcRIyCg1yZWNlbnRseUNoYXRz",
            "GAEgASgLMhsucm9tc2cuRnJpZW5kQ2hhdFJlY29yZExpc3QSLQoIdG9wQ2hh",
            "dHMYAiABKAsyGy5yb21zZy5GcmllbmRDaGF0UmVjb3JkTGlzdBIwChBmcmll",
            "bmRQYXJ0aXRpb25zGAMgASgLMhYucm9tc2cuRnJpZW5kR3JvdXBMaXN0EjEK",
            "DHJlY2VudGx5RGF0YRgEIAEoCzIbLnJvbXNnLkZyaWVuZENoYXRSZWNvcmRM",
            "aXN0IvUBChtTZXRGcmllbmRTeXN0ZW1NZXRhZGF0YVJlc3ASDgoGcmVzdWx0",
            "GAEgASgFEjIKDXJlY2VudGx5Q2hhdHMYAiABKAsyGy5yb21zZy5GcmllbmRD",
            "aGF0UmVjb3JkTGlzdBItCgh0b3BDaGF0cxgDIAEoCzIbLnJvbXNnLkZyaWVu",
            "ZENoYXRSZWNvcmRMaXN0EjAKEGZyaWVuZFBhcnRpdGlvbnMYBCABKAsyFi5y",
            "b21zZy5GcmllbmRHcm91cExpc3QSMQoMcmVjZW50bHlEYXRhGAUgASgLMhsu",
            "cm9tc2cuRnJpZW5kQ2hhdFJlY29yZExpc3QiaAoRR2l2ZUZyaWVuZEdpZnRS",
            "ZXESDgoGcm9sZUlkGAEgASgDEg4KBml0ZW1JZBgCIAEoAxINCgVjb3VudBgD",
            "IAEoBRIPCgdtZXNzYWdlGAQgASgJEhMKC2lzQW5vbnltb3VzGAUgASgIIlcK",
            "EkdpdmVGcmllbmRHaWZ0UmVzcBIOCgZyZXN1bHQYASABKAUSMQoQZnJpZW5k",
            "R2lmdFJlY29yZBgCIAEoCzIXLnJvbXNnLkZyaWVuZEdpZnRSZWNvcmQiGgoY",
            "RmV0Y2hSZWNvbW1lbmRGcmllbmRzUmVxInUKGUZldGNoUmVjb21tZW5kRnJp",
            "ZW5kc1Jlc3ASDgoGcmVzdWx0GAEgASgFEhIKCnJlY2VudFRlYW0YAiADKAMS",
            "DwoHZGlmZlNleBgDIAMoAxIPCgdzYW1lSm9iGAQgAygDEhIKCmxldmVsUmFu",
            "Z2UYBSADKAMixAEKEEZyaWVuZEdpZnRSZWNvcmQSDgoGc2VuZGVyGAEgASgD",
            "EhAKCHJlY2VpdmVyGAIgASgDEg4KBml0ZW1JZBgDIAEoAxINCgVjb3VudBgE",
            "IAEoBRITCgtpc0Fub255bW91cxgFIAEoCBIPCgdtZXNzYWdlGAYgASgJEhAK",
            "CHNlbmRUaW1lGAcgASgDEhEKCWFmZmVjdGlvbhgIIAEoBRISCgpwb3B1bGFy",
            "aXR5GAkgASgFEhAKCGludGltYWN5GAogASgFInoKElBvcHVsYXJpdHlTdGFy",
            "RGF0YRIRCglhZmZlY3Rpb24YASABKAUSEgoKcG9wdWxhcml0eRgCIAEoBRIY",
            "ChBwb3B1bGFyaXR5V2Vla2x5GAMgASgFEhIKCnVwZGF0ZVRpbWUYBCABKAMS",
            "DwoHYmFyU3RhchgFIAEoBSpfCg5DaGF0R3JvdXBUaXRsZRIXChNDaGF0R3Jv",
            "dXBUaXRsZV9Ob25lEAASGQoVQ2hhdEdyb3VwVGl0bGVfTWFzdGVyEAESGQoV",
            "Q2hhdEdyb3VwVGl0bGVfTWVtYmVyEAIqXgoORnJpZW5kQ2hhdFR5cGUSFwoT",
            "RnJpZW5kQ2hhdFR5cGVfTm9uZRAAEhkKFUZyaWVuZENoYXRUeXBlX0ZyaWVu",
            "ZBABEhgKFEZyaWVuZENoYXRUeXBlX0dyb3VwEAIq1QEKGUZyaWVuZENoYXRH",
            "cm91cE5vdGlmeVR5cGUSIgoeRnJpZW5kQ2hhdEdyb3VwTm90aWZ5VHlwZV9O",
            "b25lEAASIgoeRnJpZW5kQ2hhdEdyb3VwTm90aWZ5VHlwZV9Kb2luEAESIwof",
            "RnJpZW5kQ2hhdEdyb3VwTm90aWZ5VHlwZV9MZWF2ZRACEiUKIUZyaWVuZENo",
            "YXRHcm91cE5vdGlmeVR5cGVfRGlzbWlzcxADEiQKIEZyaWVuZENoYXRHcm91",
            "cE5vdGlmeVR5cGVfUmVuYW1lEARiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes, resolves the listed dependency (reading
      // FieldOptionReflection.Descriptor, which initializes that class first), and matches the CLR
      // types to the declared types by position. The three enum types and the message entries must
      // therefore stay in the same order as their declarations in the descriptor. Within each
      // entry, the property names map to fields in declaration order. For example,
      // DBFriendSystemInfo lists eight names from GroupIds to OwnerGroupIds, one for each of its
      // eight fields. FetchFriendSystemMetadataReq and FetchRecommendFriendsReq pass null because
      // they have no fields. The four trailing nulls in each entry mean it has no oneofs, nested
      // enums, extensions or nested messages, and the null after the enum array means the file
      // declares no extensions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.ChatGroupTitle), typeof(global::Romsg.FriendChatType), typeof(global::Romsg.FriendChatGroupNotifyType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFriendSystemInfo), global::Romsg.DBFriendSystemInfo.Parser, new[]{ "GroupIds", "RecentlyChats", "TopChats", "FriendPartitions", "SendGiftRecords", "ReceiveGiftRecords", "RecentlyData", "OwnerGroupIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChatGroupMemberData), global::Romsg.ChatGroupMemberData.Parser, new[]{ "Title", "DoNotDisturb" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChatGroupData), global::Romsg.ChatGroupData.Parser, new[]{ "GroupName", "CreateTimeSec" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroupList), global::Romsg.FriendGroupList.Parser, new[]{ "CustomGroupList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGroup), global::Romsg.FriendGroup.Parser, new[]{ "GroupName", "MemberList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CreateFriendChatGroupReq), global::Romsg.CreateFriendChatGroupReq.Parser, new[]{ "GroupName", "InviteGuids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CreateFriendChatGroupResp), global::Romsg.CreateFriendChatGroupResp.Parser, new[]{ "Result", "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RenameFriendChatGroupReq), global::Romsg.RenameFriendChatGroupReq.Parser, new[]{ "GroupId", "NewName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RenameFriendChatGroupResp), global::Romsg.RenameFriendChatGroupResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InviteFriendChatGroupReq), global::Romsg.InviteFriendChatGroupReq.Parser, new[]{ "GroupId", "InviteRoleIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InviteFriendChatGroupResp), global::Romsg.InviteFriendChatGroupResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.KickFriendChatGroupReq), global::Romsg.KickFriendChatGroupReq.Parser, new[]{ "GroupId", "KickRoleIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.KickFriendChatGroupResp), global::Romsg.KickFriendChatGroupResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DismissFriendChatGroupReq), global::Romsg.DismissFriendChatGroupReq.Parser, new[]{ "GroupId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DismissFriendChatGroupResp), global::Romsg.DismissFriendChatGroupResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.LeaveFriendChatGroupReq), global::Romsg.LeaveFriendChatGroupReq.Parser, new[]{ "GroupId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.LeaveFriendChatGroupResp), global::Romsg.LeaveFriendChatGroupResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetFriendChatGroupDNDReq), global::Romsg.SetFriendChatGroupDNDReq.Parser, new[]{ "GroupId", "DoNotDisturb" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetFriendChatGroupDNDResp), global::Romsg.SetFriendChatGroupDNDResp.Parser, new[]{ "Result", "GroupId", "DoNotDisturb" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendChatListItem), global::Romsg.FriendChatListItem.Parser, new[]{ "Type", "RoleId", "GroupId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendChatRecordList), global::Romsg.FriendChatRecordList.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendChatGroupNotify), global::Romsg.FriendChatGroupNotify.Parser, new[]{ "Type", "GroupId", "GroupName", "RoleId", "IsSelf" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FetchFriendSystemMetadataReq), global::Romsg.FetchFriendSystemMetadataReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FetchFriendSystemMetadataResp), global::Romsg.FetchFriendSystemMetadataResp.Parser, new[]{ "Result", "GroupIds", "RecentlyChats", "TopChats", "FriendPartitions", "SendGiftRecords", "ReceiveGiftRecords", "RecentlyData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetFriendSystemMetadataReq), global::Romsg.SetFriendSystemMetadataReq.Parser, new[]{ "RecentlyChats", "TopChats", "FriendPartitions", "RecentlyData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetFriendSystemMetadataResp), global::Romsg.SetFriendSystemMetadataResp.Parser, new[]{ "Result", "RecentlyChats", "TopChats", "FriendPartitions", "RecentlyData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GiveFriendGiftReq), global::Romsg.GiveFriendGiftReq.Parser, new[]{ "RoleId", "ItemId", "Count", "Message", "IsAnonymous" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GiveFriendGiftResp), global::Romsg.GiveFriendGiftResp.Parser, new[]{ "Result", "FriendGiftRecord" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FetchRecommendFriendsReq), global::Romsg.FetchRecommendFriendsReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FetchRecommendFriendsResp), global::Romsg.FetchRecommendFriendsResp.Parser, new[]{ "Result", "RecentTeam", "DiffSex", "SameJob", "LevelRange" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.FriendGiftRecord), global::Romsg.FriendGiftRecord.Parser, new[]{ "Sender", "Receiver", "ItemId", "Count", "IsAnonymous", "Message", "SendTime", "Affection", "Popularity", "Intimacy" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PopularityStarData), global::Romsg.PopularityStarData.Parser, new[]{ "Affection", "Popularity", "PopularityWeekly", "UpdateTime", "BarStar" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
