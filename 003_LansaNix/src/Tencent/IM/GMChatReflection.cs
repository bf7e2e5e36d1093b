#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Tencent.IM {

  /// <summary>Holder for reflection information generated from GM_Chat.proto</summary>
  public static class GMChatReflection {

    #region Descriptor
    /// <summary>File descriptor for GM_Chat.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the cached descriptor assigned by the static constructor. The CLR runs that
      // constructor before the first access to any static member, so callers never see the field
      // before assignment. If initialization threw, every later access instead throws
      // TypeInitializationException.
      get { return descriptor; }
    }
    /// <summary>
    /// Holds the single descriptor instance for the lifetime of the AppDomain. It is written only
    /// once, in the static constructor, and is then only read through the Descriptor property, so
    /// all callers share one object.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this constructor exactly once and serializes it across threads, so the
    /// decode-and-build below never runs twice or concurrently. Any exception thrown here makes the
    /// whole class unusable for the rest of the process.
    /// </summary>
    static GMChatReflection() {
      // The chunks are joined back into one Base64 string and decoded into the serialized
      // descriptor bytes. Splitting the text into chunks only affects layout: the chunks must be
      // concatenated in the given order with nothing between them. A damaged chunk makes
      // FromBase64String throw FormatException, which surfaces as a TypeInitializationException on
      // first use of the class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg1HTV9DaGF0LnByb3RvEgpUZW5jZW50LklNIoUBCg9UZXh0Q2hhdE1lc3Nh",
            "Z2USEgoKbWVzc2FnZV9pZBgBIAEoCRIRCglzZW5kZXJfaWQYAiABKAkSEgoK",
            "cmVjZWl2ZV9pZBgDIAEoCRIRCglzZW5kX3RpbWUYBCABKAQSDwoHY29udGVu",
            "dBgFIAEoCRITCgtleHRyYV9wYXJhbRgGIAEoCSLRAQoQQXVkaW9DaGF0TWVz",
            "c2FnZRISCgptZXNzYWdlX2lkGAEgASgJEhEKCXNlbmRlcl9pZBgCIAEoCRIS",
            "CgpyZWNlaXZlX2lkGAMgASgJEhEKCXNlbmRfdGltZRgEIAEoBBISCgphdWRp",
            "b19maWxlGAUgASgJEhMKC2V4dHJhX3BhcmFtGAYgASgJEhYKDmF1ZGlvX2R1",
            "cmF0aW9uGAcgASgNEhYKDnJlY29nbml6ZV90ZXh0GAggASgJEhYKDmlzX2Zy",
            "b21fc2VydmVyGAkgASgIIisKF0pvaW5NdWx0aUNoYW5uZWxSZXF1ZXN0EhAK",
            "CGNoYW5uZWxzGAEgAygJIi8KGEpvaW5NdWx0aUNoYW5uZWxSZXNwb25zZRIT",
            "CgtjaGF0X3Jlc3VsdBgBIAEoCCJEChhOb3RpZnlOZXdUZXh0Q2hhdE1lc3Nh",
            "Z2USKAoDbXNnGAEgASgLMhsuVGVuY2VudC5JTS5UZXh0Q2hhdE1lc3NhZ2Ui",
            "QgoVTm90aWZ5TmV3QXVkaW9NZXNzYWdlEikKA21zZxgBIAEoCzIcLlRlbmNl",
            "bnQuSU0uQXVkaW9DaGF0TWVzc2FnZSIZChdMZWF2ZUFsbENoYW5uZWxzUmVx",
            "dWVzdCIuChdMZWF2ZUFsbENoYW5uZWxSZXNwb25zZRITCgtjaGF0X3Jlc3Vs",
            "dBgBIAEoCCIrChdTd2l0Y2hUb0NoYW5uZWxzUmVxdWVzdBIQCghjaGFubmVs",
            "cxgBIAMoCSIvChhTd2l0Y2hUb0NoYW5uZWxzUmVzcG9uc2USEwoLY2hhdF9y",
            "ZXN1bHQYASABKAgiKAoSSm9pbkNoYW5uZWxSZXF1ZXN0EhIKCmNoYW5uZWxf",
            "aWQYASABKAkiPgoTSm9pbkNoYW5uZWxSZXNwb25zZRITCgtjaGF0X3Jlc3Vs",
            "dBgBIAEoCBISCgpjaGFubmVsX2lkGAIgASgJIigKElF1aXRDaGFubmVsUmVx",
            "dWVzdBISCgpjaGFubmVsX2lkGAEgASgJIj4KE1F1aXRDaGFubmVsUmVzcG9u",
            "c2USEwoLY2hhdF9yZXN1bHQYASABKAgSEgoKY2hhbm5lbF9pZBgCIAEoCSIZ",
            "ChdHZXRKb2luZWRDaGFubmVsUmVxdWVzdCJFChhHZXRKb2luZWRDaGFubmVs",
            "UmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgSFAoMY2hhbm5lbF9saXN0",
            "GAIgAygJImkKGlNlbmRUZXh0Q2hhdE1lc3NhZ2VSZXF1ZXN0EhIKCnJlY2Vp",
            "dmVfaWQYASABKAkSEQoJY2hhdF90eXBlGAIgASgNEg8KB2NvbnRlbnQYAyAB",
            "KAkSEwoLZXh0cmFfcGFyYW0YBCABKAkiXAobU2VuZFRleHRDaGF0TWVzc2Fn",
            "ZVJlc3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgIEigKA21zZxgCIAEoCzIb",
            "LlRlbmNlbnQuSU0uVGV4dENoYXRNZXNzYWdlIlgKI1Jvb21IaXN0b3J5TWVz",
            "c2FnZUZyb21TZXJ2ZXJSZXF1ZXN0Eg8KB3Jvb21faWQYASABKAkSDQoFY291",
            "bnQYAiABKA0SEQoJZGlyZWN0aW9uGAMgASgNIqABCiRSb29tSGlzdG9yeU1l",
            "c3NhZ2VGcm9tU2VydmVyUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgS",
            "LQoIbXNnX2xpc3QYAiADKAsyGy5UZW5jZW50LklNLlRleHRDaGF0TWVzc2Fn",
            "ZRI0Cg5hdWRpb19tc2dfbGlzdBgDIAMoCzIcLlRlbmNlbnQuSU0uQXVkaW9D",
            "aGF0TWVzc2FnZSJsChdTdGFydFJlY29yZEF1ZGlvUmVxdWVzdBISCgpyZWNl",
            "aXZlX2lkGAEgASgJEhEKCWNoYXRfdHlwZRgCIAEoDRITCgtleHRyYV9wYXJh",
            "bRgDIAEoCRIVCg1yZWNvZ25pemVUZXh0GAQgASgIIi8KGFN0YXJ0UmVjb3Jk",
            "QXVkaW9SZXNwb25zZRITCgtjaGF0X3Jlc3VsdBgBIAEoCCIfCh1TdG9wUmVj",
            "b3JkQW5kU2VuZEF1ZGlvUmVxdWVzdCJgCh5TdG9wUmVjb3JkQW5kU2VuZEF1",
            "ZGlvUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgSKQoDbXNnGAIgASgL",
            "MhwuVGVuY2VudC5JTS5BdWRpb0NoYXRNZXNzYWdlIhoKGENhbmNlbFJlY29y",
            "ZEF1ZGlvUmVxdWVzdCIwChlDYW5jZWxSZWNvcmRBdWRpb1Jlc3BvbnNlEhMK",
            "C2NoYXRfcmVzdWx0GAEgASgIIiYKEFBsYXlBdWRpb1JlcXVlc3QSEgoKYXVk",
            "aW9fZmlsZRgBIAEoCSIoChFQbGF5QXVkaW9SZXNwb25zZRITCgtjaGF0X3Jl",
            "c3VsdBgBIAEoCCISChBTdG9wQXVkaW9SZXF1ZXN0IigKEVN0b3BBdWRpb1Jl",
            "c3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgIIkkKFFRyYW5zbGF0ZVRleHRS",
            "ZXF1ZXN0EgwKBHRleHQYASABKAkSEQoJZGVzdF9jb2RlGAIgASgNEhAKCHNy",
            "Y19jb2RlGAMgASgNIjoKFVRyYW5zbGF0ZVRleHRSZXNwb25zZRITCgtjaGF0",
            "X3Jlc3VsdBgBIAEoCBIMCgR0ZXh0GAIgASgJIkQKIlNldFJvb21IaXN0b3J5",
            "TWVzc2FnZVN3aXRjaFJlcXVlc3QSEAoIY2hhbm5lbHMYASADKAkSDAoEc2F2",
            "ZRgCIAEoCCI6CiNTZXRSb29tSGlzdG9yeU1lc3NhZ2VTd2l0Y2hSZXNwb25z",
            "ZRITCgtjaGF0X3Jlc3VsdBgBIAEoCCJ8ChhHZXRIaXN0b3J5TWVzc2FnZVJl",
            "cXVlc3QSEQoJdGFyZ2V0X2lkGAEgASgJEhEKCWNoYXRfdHlwZRgCIAEoDRIY",
            "ChBzdGFydF9tZXNzYWdlX2lkGAMgASgNEg0KBWNvdW50GAQgASgNEhEKCWRp",
            "cmVjdGlvbhgFIAEoDSLPAQoZR2V0SGlzdG9yeU1lc3NhZ2VSZXNwb25zZRIT",
            "CgtjaGF0X3Jlc3VsdBgBIAEoCBIRCgl0YXJnZXRfaWQYAiABKAkSEgoKcmVt",
            "YWluX2NudBgDIAEoDRItCghtc2dfbGlzdBgEIAMoCzIbLlRlbmNlbnQuSU0u",
            "VGV4dENoYXRNZXNzYWdlEjQKDmF1ZGlvX21zZ19saXN0GAUgAygLMhwuVGVu",
            "Y2VudC5JTS5BdWRpb0NoYXRNZXNzYWdlEhEKCWNoYXRfdHlwZRgGIAEoDSJs",
            "ChtEZWxldGVIaXN0b3J5TWVzc2FnZVJlcXVlc3QSEQoJdGFyZ2V0X2lkGAEg",
            "ASgJEhEKCWNoYXRfdHlwZRgCIAEoDRIYChBzdGFydF9tZXNzYWdlX2lkGAMg",
            "ASgNEg0KBWNvdW50GAQgASgNIkYKHERlbGV0ZUhpc3RvcnlNZXNzYWdlUmVz",
            "cG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgSEQoJY2hhdF90eXBlGAIgASgN",
            "Im0KG1NlbmRBdWRpb0NoYXRNZXNzYWdlUmVxdWVzdBISCgphdWRpb19maWxl",
            "GAEgASgJEhIKCnJlY2VpdmVfaWQYAiABKAkSEQoJY2hhdF90eXBlGAMgASgN",
            "EhMKC2V4dHJhX3BhcmFtGAQgASgJIkYKHFNlbmRBdWRpb0NoYXRNZXNzYWdl",
            "UmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgSEQoJY2hhdF90eXBlGAIg",
            "ASgNYgZwcm90bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.TextChatMessage), global::Tencent.IM.TextChatMessage.Parser, new[]{ "MessageId", "SenderId", "ReceiveId", "SendTime", "Content", "ExtraParam" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.AudioChatMessage), global::Tencent.IM.AudioChatMessage.Parser, new[]{ "MessageId", "SenderId", "ReceiveId", "SendTime", "AudioFile", "ExtraParam", "AudioDuration", "RecognizeText", "IsFromServer" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.JoinMultiChannelRequest), global::Tencent.IM.JoinMultiChannelRequest.Parser, new[]{ "Channels" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.JoinMultiChannelResponse), global::Tencent.IM.JoinMultiChannelResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.NotifyNewTextChatMessage), global::Tencent.IM.NotifyNewTextChatMessage.Parser, new[]{ "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.NotifyNewAudioMessage), global::Tencent.IM.NotifyNewAudioMessage.Parser, new[]{ "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.LeaveAllChannelsRequest), global::Tencent.IM.LeaveAllChannelsRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.LeaveAllChannelResponse), global::Tencent.IM.LeaveAllChannelResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.SwitchToChannelsRequest), global::Tencent.IM.SwitchToChannelsRequest.Parser, new[]{ "Channels" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.SwitchToChannelsResponse), global::Tencent.IM.SwitchToChannelsResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.JoinChannelRequest), global::Tencent.IM.JoinChannelRequest.Parser, new[]{ "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.JoinChannelResponse), global::Tencent.IM.JoinChannelResponse.Parser, new[]{ "ChatResult", "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.QuitChannelRequest), global::Tencent.IM.QuitChannelRequest.Parser, new[]{ "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.QuitChannelResponse), global::Tencent.IM.QuitChannelResponse.Parser, new[]{ "ChatResult", "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.GetJoinedChannelRequest), global::Tencent.IM.GetJoinedChannelRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.GetJoinedChannelResponse), global::Tencent.IM.GetJoinedChannelResponse.Parser, new[]{ "ChatResult", "ChannelList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.SendTextChatMessageRequest), global::Tencent.IM.SendTextChatMessageRequest.Parser, new[]{ "ReceiveId", "ChatType", "Content", "ExtraParam" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.SendTextChatMessageResponse), global::Tencent.IM.SendTextChatMessageResponse.Parser, new[]{ "ChatResult", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.RoomHistoryMessageFromServerRequest), global::Tencent.IM.RoomHistoryMessageFromServerRequest.Parser, new[]{ "RoomId", "Count", "Direction" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.RoomHistoryMessageFromServerResponse), global::Tencent.IM.RoomHistoryMessageFromServerResponse.Parser, new[]{ "ChatResult", "MsgList", "AudioMsgList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.StartRecordAudioRequest), global::Tencent.IM.StartRecordAudioRequest.Parser, new[]{ "ReceiveId", "ChatType", "ExtraParam", "RecognizeText" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.StartRecordAudioResponse), global::Tencent.IM.StartRecordAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.StopRecordAndSendAudioRequest), global::Tencent.IM.StopRecordAndSendAudioRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.StopRecordAndSendAudioResponse), global::Tencent.IM.StopRecordAndSendAudioResponse.Parser, new[]{ "ChatResult", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.CancelRecordAudioRequest), global::Tencent.IM.CancelRecordAudioRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.CancelRecordAudioResponse), global::Tencent.IM.CancelRecordAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.PlayAudioRequest), global::Tencent.IM.PlayAudioRequest.Parser, new[]{ "AudioFile" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.PlayAudioResponse), global::Tencent.IM.PlayAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.StopAudioRequest), global::Tencent.IM.StopAudioRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.StopAudioResponse), global::Tencent.IM.StopAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.TranslateTextRequest), global::Tencent.IM.TranslateTextRequest.Parser, new[]{ "Text", "DestCode", "SrcCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.TranslateTextResponse), global::Tencent.IM.TranslateTextResponse.Parser, new[]{ "ChatResult", "Text" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.SetRoomHistoryMessageSwitchRequest), global::Tencent.IM.SetRoomHistoryMessageSwitchRequest.Parser, new[]{ "Channels", "Save" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.SetRoomHistoryMessageSwitchResponse), global::Tencent.IM.SetRoomHistoryMessageSwitchResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.GetHistoryMessageRequest), global::Tencent.IM.GetHistoryMessageRequest.Parser, new[]{ "TargetId", "ChatType", "StartMessageId", "Count", "Direction" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.GetHistoryMessageResponse), global::Tencent.IM.GetHistoryMessageResponse.Parser, new[]{ "ChatResult", "TargetId", "RemainCnt", "MsgList", "AudioMsgList", "ChatType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.DeleteHistoryMessageRequest), global::Tencent.IM.DeleteHistoryMessageRequest.Parser, new[]{ "TargetId", "ChatType", "StartMessageId", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.DeleteHistoryMessageResponse), global::Tencent.IM.DeleteHistoryMessageResponse.Parser, new[]{ "ChatResult", "ChatType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.SendAudioChatMessageRequest), global::Tencent.IM.SendAudioChatMessageRequest.Parser, new[]{ "AudioFile", "ReceiveId", "ChatType", "ExtraParam" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Tencent.IM.SendAudioChatMessageResponse), global::Tencent.IM.SendAudioChatMessageResponse.Parser, new[]{ "ChatResult", "ChatType" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
