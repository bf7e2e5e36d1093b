#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velrozo.Proto {

  /// <summary>Holder for reflection information generated from common.proto</summary>
  public static class CommonReflection {

    #region Descriptor
    /// <summary>File descriptor for common.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field that the static constructor assigned. C# runs that constructor before
      // any static member of the class is first used, so a caller never reaches this getter ahead
      // of initialization. If the constructor throws, every later access to this property throws
      // TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Has no initializer and is assigned only in the static constructor below, so its value after
    /// initialization is the single FileDescriptor instance for this file. The field is not
    /// readonly, but no shown code writes it again, and any code that does would leave older and
    /// newer descriptors in use side by side.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this constructor at most once per application domain and blocks other
    /// threads until it finishes, so no extra locking is needed. Any failure here, such as a
    /// FormatException from the base64 decode or an error from descriptor building, makes the whole
    /// class unusable for the rest of the process. The decode must come before the
    /// FromGeneratedCode call, which needs the finished byte array.
    /// </summary>
    static CommonReflection() {
      // The chunks are only a way to spread one long base64 text over many source lines.
      // string.Concat joins them in order, and Convert.FromBase64String decodes the joined result
      // as one stream. Reordering, dropping or editing a single chunk changes every byte after
      // that point, and FromGeneratedCode would then reject the data or build a wrong descriptor.
      // A character outside the base64 alphabet, or a total length that base64 cannot accept,
      // makes the decode throw FormatException before any descriptor is built.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cgxjb21tb24ucHJvdG8SDXBob25lc3QucHJvdG8iBgoEVm9pZCJaCg1FbnRp",
            "dHlNYWlsYm94EhEKCWVudGl0eV9pZBgBIAIoDBITCgtzZXJ2ZXJfbmFtZRgC",
            "IAIoCRISCgpjbHVzdGVyX2lkGAMgASgFEg0KBWV4dHJhGAQgASgMIjQKClNl",
            "cnZlckluZm8SEwoLc2VydmVyX25hbWUYASABKAkSEQoJY2x1c3RlcklkGAIg",
            "ASgFIm0KCEdhdGVJbmZvEg4KBmdhdGVJZBgBIAIoDBIKCgJpcBgCIAIoDBIQ",
            "CghwdWJsaWNJcBgDIAIoDBIMCgRwb3J0GAQgAigFEhIKCnB1YmxpY1BvcnQY",
            "BSACKAUSEQoJY2x1c3RlcklkGAYgAigFIkkKCkNsaWVudEluZm8SCgoCaXAY",
            "ASABKAwSDAoEcG9ydBgCIAEoBRIRCglzZXNzaW9uSWQYAyACKAwSDgoGZ2F0",
            "ZUlkGAQgASgMIq0BChFDaGFubmVsRW50aXR5SW5mbxIMCgR0eXBlGAEgASgM",
            "EgwKBGluZm8YAiABKAwSEAoIZW50aXR5SWQYAyABKAwSEAoIbGF6eWxvYWQY",
            "BCABKAgSFQoJY2hhbm5lbElkGAUgASgDOgItMRIXCgtjaGFubmVsTW9kZRgG",
            "IAEoAzoCLTESEQoJc2Vzc2lvbklkGAcgASgMEhUKDXJlY29ubmVjdEluZm8Y",
            "CCABKAwiZQoQQ2xpZW50RW50aXR5SW5mbxIMCgR0eXBlGAEgASgMEgwKBGlu",
            "Zm8YAiABKAwSEAoIZW50aXR5SWQYAyABKAwSEAoIbGF6eWxvYWQYBCABKAgS",
            "EQoJc2Vzc2lvbklkGAUgASgMIlIKGFJlY292ZXJDaGFubmVsRW50aXR5SW5m",
            "bxIQCghlbnRpdHlJZBgBIAIoDBIRCgljaGFubmVsSWQYAiACKAMSEQoJc2Vz",
            "c2lvbklkGAMgASgMIlMKDEJpbmRTb3VsSW5mbxITCgtzb3VsTWFpbGJveBgB",
            "IAIoDBIMCgRhdXRoGAIgAigMEg0KBWdhdGVzGAMgAigMEhEKCXNlc3Npb25J",
            "ZBgEIAEoDCIjCg5VbmJpbmRTb3VsSW5mbxIRCglzZXNzaW9uSWQYASABKAwi",
            "lQEKDkJpbmRBdmF0YXJJbmZvEhIKCmF2dE1haWxib3gYASACKAwSDAoEYXV0",
            "aBgCIAIoDBIRCgljbHVzdGVySWQYAyACKAUSEgoKb25saW5lSW5mbxgEIAEo",
            "DBIRCglzZXNzaW9uSWQYBSABKAwSFQoNcmVjb25uZWN0R2F0ZRgGIAEoCBIQ",
            "Cghpc0FjdGl2ZRgHIAEoCCJtCg9CaW5kQWNjb3VudEluZm8SEgoKYWN0TWFp",
            "bGJveBgBIAIoDBIMCgRhdXRoGAIgAigMEhEKCWNsdXN0ZXJJZBgDIAIoBRIS",
            "CgpvbmxpbmVJbmZvGAQgASgMEhEKCXNlc3Npb25JZBgFIAEoDCLZAgoQQ29u",
            "bmVjdFNlcnZlclJlcRI1CgR0eXBlGAEgAigOMicucGhvbmVzdC5wcm90by5D",
            "b25uZWN0U2VydmVyUmVxLlJlcVR5cGUSEAoIZGV2aWNlSWQYAiABKAwSEgoK",
            "Y2xpZW50SW5mbxgDIAEoDBIMCgRhdXRoGAQgASgMEhIKCmVudGl0eUluZm8Y",
            "BSABKAwSDwoHdmVyc2lvbhgGIAEoDBINCgV0b2tlbhgHIAEoDBIPCgdpc0Ny",
            "b3NzGAggASgIEhAKCGlzQWN0aXZlGAkgASgIIoIBCgdSZXFUeXBlEhEKDU5l",
            "d0Nvbm5lY3Rpb24QABIQCgxSZUNvbm5lY3Rpb24QARIMCghCaW5kU291bBAC",
            "Eg4KCkJpbmRBdmF0YXIQAxIPCgtCaW5kQWNjb3VudBAEEg4KClJlQmluZFNv",
            "dWwQBRITCg9Td2l0Y2hUb0FjY291bnQQBiKNAgoRQ29ubmVjdFNlcnZlclJl",
            "c3ASNwoEdHlwZRgBIAIoDjIpLnBob25lc3QucHJvdG8uQ29ubmVjdFNlcnZl",
            "clJlc3AuUmVzcFR5cGUSEQoJc2Vzc2lvbklkGAIgASgMIqsBCghSZXNwVHlw",
            "ZRIICgRCdXN5EAASDQoJQ29ubmVjdGVkEAESEgoOQ29ubmVjdFJlZnVzZWQQ",
            "AhIPCgtSZWNvbm5lY3RlZBADEhQKEFJlY29ubmVjdFJlZnVzZWQQBBINCglG",
            "b3JiaWRkZW4QBRISCg5NYXhDb25uZWN0aW9ucxAGEhMKD1N3aXRjaFRvQWNj",
            "b3VudBAHEhMKD0NsdXN0ZXJTaHV0ZG93bhAIInwKDUVudGl0eU1lc3NhZ2US",
            "EAoIZW50aXR5SWQYASABKAwSEgoKbWV0aG9kTmFtZRgCIAEoDBINCgVpbmRl",
            "eBgDIAEoBRISCgpwYXJhbWV0ZXJzGAQgAigMEhEKCXNlc3Npb25JZBgFIAEo",
            "DBIPCgdjb250ZXh0GAYgASgMIlwKD0VudGl0eU1lc3NhZ2UyQxIQCghlbnRp",
            "dHlJZBgBIAEoDBIQCghwcm90b2NvbBgCIAIoBRISCgpwYXJhbWV0ZXJzGAMg",
            "AigMEhEKCXNlc3Npb25JZBgEIAEoDCJmChRGb3J3YXJkRW50aXR5TWVzc2Fn",
            "ZRIVCg1lbnRpdHlNYWlsYm94GAEgAigMEhIKCm1ldGhvZE5hbWUYAiABKAwS",
            "EgoKcGFyYW1ldGVycxgDIAIoDBIPCgdjb250ZXh0GAQgASgMIkYKF0NoYW5u",
            "ZWxIZWFydEJlYXRNZXNzYWdlEhcKD2VudGl0eU1haWxib3hlcxgBIAMoDBIS",
            "CgpwYXJhbWV0ZXJzGAIgAigMIr4ECg1SZWxpYWJsZVF1ZXVlEjcKCXNuZF9x",
            "dWV1ZRgBIAMoCzIkLnBob25lc3QucHJvdG8uUmVsaWFibGVRdWV1ZS5TZWdt",
            "ZW50EjcKCXJjdl9xdWV1ZRgCIAMoCzIkLnBob25lc3QucHJvdG8uUmVsaWFi",
            "bGVRdWV1ZS5TZWdtZW50EjUKB3NuZF9idWYYAyADKAsyJC5waG9uZXN0LnBy",
            "b3RvLlJlbGlhYmxlUXVldWUuU2VnbWVudBI1CgdyY3ZfYnVmGAQgAygLMiQu",
            "cGhvbmVzdC5wcm90by5SZWxpYWJsZVF1ZXVlLlNlZ21lbnQSEAoIbnNuZF9x",
            "dWUYBSABKA0SEAoIbnNuZF9idWYYBiABKA0SEAoIbnJjdl9idWYYByABKA0S",
            "EQoJZGVhZF9saW5rGAggASgNEg4KBnJ4X3J0bxgJIAEoDRIOCgZyZXNlbnQY",
            "CiABKA0SDwoHc25kX3VuYRgLIAEoDRIPCgdzbmRfbnh0GAwgASgNEg8KB3Jj",
            "dl9ueHQYDSABKA0SDwoHc25kX3duZBgOIAEoDRIPCgdyY3Zfd25kGA8gASgN",
            "Go4BCgdTZWdtZW50EgoKAnRzGAEgASgNEgoKAnNuGAIgASgNEgsKA3VuYRgD",
            "IAEoDRIQCghyZXNlbmR0cxgEIAEoDRILCgNydG8YBSABKA0SDwoHZmFzdGFj",
            "axgGIAEoDRIMCgR4bWl0GAcgASgNEg8KB2NvbnRleHQYCCABKAwSDwoHbWVz",
            "c2FnZRgJIAEoDCKaAQoOQ2hhbm5lbE1lc3NhZ2USLwoEdHlwZRgBIAIoDjIh",
            "LnBob25lc3QucHJvdG8uQ2hhbm5lbE1lc3NhZ2VUeXBlEhEKCWNoYW5uZWxJ",
            "ZBgCIAIoAxIPCgdtZXNzYWdlGAMgASgMEhEKCXNlc3Npb25JZBgEIAEoDBIP",
            "Cgdjb250ZXh0GAUgASgMEg8KB3ZlcnNpb24YBiABKAkilAEKFUZvcndhcmRD",
            "aGFubmVsTWVzc2FnZRIVCg1lbnRpdHlNYWlsYm94GAEgAigMEi8KBHR5cGUY",
            "AiACKA4yIS5waG9uZXN0LnByb3RvLkNoYW5uZWxNZXNzYWdlVHlwZRIRCglj",
            "aGFubmVsSWQYAyACKAwSDwoHbWVzc2FnZRgEIAEoDBIPCgdjb250ZXh0GAUg",
            "ASgMIqoBChJDaGFubmVsTWVzc2FnZURhdGESEgoKbWV0aG9kTmFtZRgBIAEo",
            "DBISCgpwYXJhbWV0ZXJzGAIgAigMEgsKA3JpZBgDIAIoAxI4CgR0eXBlGAQg",
            "AigOMioucGhvbmVzdC5wcm90by5DaGFubmVsTWVzc2FnZURhdGEuRGF0YVR5",
            "cGUiJQoIRGF0YVR5cGUSCwoHUmVxdWVzdBAAEgwKCFJlc3BvbnNlEAEingEK",
            "E1JlbGlhYmxlTWVzc2FnZURhdGESDAoEZGF0YRgBIAEoDBILCgN1bmEYAiAC",
            "KAUSCgoCc24YAyACKAUSPQoEdHlwZRgEIAIoDjIvLnBob25lc3QucHJvdG8u",
            "UmVsaWFibGVNZXNzYWdlRGF0YS5SZWxpYWJsZVR5cGUiIQoMUmVsaWFibGVU",
            "eXBlEggKBERhdGEQABIHCgNBY2sQASJSChFBdHRhY2hDaGFubmVsSW5mbxIN",
            "CgVzcmNtYhgBIAIoDBINCgVkc3RtYhgCIAIoDBIMCgRuYW1lGAMgAigMEhEK",
            "CWNoYW5uZWxJZBgEIAIoDCLVAQoRQXR0YWNoQ2hhbm5lbFJlc3ASRAoEdHlw",
            "ZRgBIAIoDjI2LnBob25lc3QucHJvdG8uQXR0YWNoQ2hhbm5lbFJlc3AuQXR0",
            "YWNoQ2hhbm5lbFJlc3BUeXBlEg0KBXNyY21iGAIgAigMEg0KBWRzdGlkGAMg",
            "AigMEhEKCWNoYW5uZWxJZBgEIAIoDCJJChVBdHRhY2hDaGFubmVsUmVzcFR5",
            "cGUSDwoLRHN0QXR0YWNoZWQQABIPCgtEc3ROb3RGb3VuZBABEg4KCkRzdFRp",
            "bWVvdXQQAiJPCgtNaWdyYXRlSW5mbxINCgVkc3RtYhgBIAIoDBIQCghlbnRp",
            "dHlJZBgCIAIoDBINCgVtaW5mbxgDIAIoDBIQCghsYXp5bG9hZBgEIAEoCCJP",
            "CglIZWFydGJlYXQSDAoEdGltZRgBIAEoAxIXCg9jb25uZWN0aW9uUXVvdGEY",
            "AiABKAMSGwoTY29ubmVjdGlvbkFsbG9jYXRlZBgDIAEoAyKVAQoZUHJvcGVy",
            "dHlTeW5jQ2xpZW50TWVzc2FnZRIPCgdvd25lcmlkGAEgASgMEhIKCnByb3Bl",
            "cnR5aWQYAiACKAMSDgoGb3B0eXBlGAMgAigFEgwKBG5hbWUYBCACKAwSDQoF",
            "dmFsdWUYBSABKAwSEQoJc2Vzc2lvbklkGAYgASgMEhMKC2lzQnJvYWRjYXN0",
            "GAcgASgIImsKIVByb3BlcnR5U3RyYXRlZ3lTeW5jQ2xpZW50TWVzc2FnZRIQ",
            "CghzeW5jTW9kZRgBIAIoBRIPCgdvd25lcmlkGAIgASgMEhAKCHN5bmNkYXRh",
            "GAMgAigMEhEKCXNlc3Npb25JZBgEIAEoDCJyChtQcm9wZXJ0eUlkU3luY0Ns",
            "aWVudE1lc3NhZ2USDwoHb3duZXJpZBgBIAEoDBISCgpwcm9wZXJ0eWlkGAIg",
            "AigDEgwKBG5hbWUYAyACKAwSDQoFdmFsdWUYBCACKAwSEQoJc2Vzc2lvbklk",
            "GAUgASgMKigKDkdhbWVTZXJ2ZXJUeXBlEgkKBVNjZW5lEAASCwoHU2Vydmlj",
            "ZRABKl4KEkNoYW5uZWxNZXNzYWdlVHlwZRIICgREYXRhEAASDQoJS2VlcEFs",
            "aXZlEAESCQoFQ2xvc2UQAhIRCg1NaWdyYXRlTm90aWZ5EAMSEQoNUmVjb3Zl",
            "ck5vdGlmeRAE"));
      // FromGeneratedCode gets three things: the decoded bytes, an empty dependency array (this
      // file imports no other descriptor), and a type table. In the table, the first array lists
      // the file's top-level enums and the null means it has no extensions. Google.Protobuf pairs
      // each message entry with the descriptor's messages by position, and pairs each
      // property-name list with that message's fields by position. Because of this, the order of
      // entries and names must match the descriptor bytes exactly. Adding, removing or reordering
      // a field therefore means changing both the bytes and the matching name list here.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Velrozo.Proto.GameServerType), typeof(global::Velrozo.Proto.ChannelMessageType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.Void), global::Velrozo.Proto.Void.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.EntityMailbox), global::Velrozo.Proto.EntityMailbox.Parser, new[]{ "EntityId", "ServerName", "ClusterId", "Extra" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ServerInfo), global::Velrozo.Proto.ServerInfo.Parser, new[]{ "ServerName", "ClusterId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.GateInfo), global::Velrozo.Proto.GateInfo.Parser, new[]{ "GateId", "Ip", "PublicIp", "Port", "PublicPort", "ClusterId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ClientInfo), global::Velrozo.Proto.ClientInfo.Parser, new[]{ "Ip", "Port", "SessionId", "GateId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ChannelEntityInfo), global::Velrozo.Proto.ChannelEntityInfo.Parser, new[]{ "Type", "Info", "EntityId", "Lazyload", "ChannelId", "ChannelMode", "SessionId", "ReconnectInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ClientEntityInfo), global::Velrozo.Proto.ClientEntityInfo.Parser, new[]{ "Type", "Info", "EntityId", "Lazyload", "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.RecoverChannelEntityInfo), global::Velrozo.Proto.RecoverChannelEntityInfo.Parser, new[]{ "EntityId", "ChannelId", "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.BindSoulInfo), global::Velrozo.Proto.BindSoulInfo.Parser, new[]{ "SoulMailbox", "Auth", "Gates", "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.UnbindSoulInfo), global::Velrozo.Proto.UnbindSoulInfo.Parser, new[]{ "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.BindAvatarInfo), global::Velrozo.Proto.BindAvatarInfo.Parser, new[]{ "AvtMailbox", "Auth", "ClusterId", "OnlineInfo", "SessionId", "ReconnectGate", "IsActive" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.BindAccountInfo), global::Velrozo.Proto.BindAccountInfo.Parser, new[]{ "ActMailbox", "Auth", "ClusterId", "OnlineInfo", "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ConnectServerReq), global::Velrozo.Proto.ConnectServerReq.Parser, new[]{ "Type", "DeviceId", "ClientInfo", "Auth", "EntityInfo", "Version", "Token", "IsCross", "IsActive" }, null, new[]{ typeof(global::Velrozo.Proto.ConnectServerReq.Types.ReqType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ConnectServerResp), global::Velrozo.Proto.ConnectServerResp.Parser, new[]{ "Type", "SessionId" }, null, new[]{ typeof(global::Velrozo.Proto.ConnectServerResp.Types.RespType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.EntityMessage), global::Velrozo.Proto.EntityMessage.Parser, new[]{ "EntityId", "MethodName", "Index", "Parameters", "SessionId", "Context" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.EntityMessage2C), global::Velrozo.Proto.EntityMessage2C.Parser, new[]{ "EntityId", "Protocol", "Parameters", "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ForwardEntityMessage), global::Velrozo.Proto.ForwardEntityMessage.Parser, new[]{ "EntityMailbox", "MethodName", "Parameters", "Context" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ChannelHeartBeatMessage), global::Velrozo.Proto.ChannelHeartBeatMessage.Parser, new[]{ "EntityMailboxes", "Parameters" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ReliableQueue), global::Velrozo.Proto.ReliableQueue.Parser, new[]{ "SndQueue", "RcvQueue", "SndBuf", "RcvBuf", "NsndQue", "NsndBuf", "NrcvBuf", "DeadLink", "RxRto", "Resent", "SndUna", "SndNxt", "RcvNxt", "SndWnd", "RcvWnd" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ReliableQueue.Types.Segment), global::Velrozo.Proto.ReliableQueue.Types.Segment.Parser, new[]{ "Ts", "Sn", "Una", "Resendts", "Rto", "Fastack", "Xmit", "Context", "Message" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ChannelMessage), global::Velrozo.Proto.ChannelMessage.Parser, new[]{ "Type", "ChannelId", "Message", "SessionId", "Context", "Version" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ForwardChannelMessage), global::Velrozo.Proto.ForwardChannelMessage.Parser, new[]{ "EntityMailbox", "Type", "ChannelId", "Message", "Context" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ChannelMessageData), global::Velrozo.Proto.ChannelMessageData.Parser, new[]{ "MethodName", "Parameters", "Rid", "Type" }, null, new[]{ typeof(global::Velrozo.Proto.ChannelMessageData.Types.DataType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.ReliableMessageData), global::Velrozo.Proto.ReliableMessageData.Parser, new[]{ "Data", "Una", "Sn", "Type" }, null, new[]{ typeof(global::Velrozo.Proto.ReliableMessageData.Types.ReliableType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.AttachChannelInfo), global::Velrozo.Proto.AttachChannelInfo.Parser, new[]{ "Srcmb", "Dstmb", "Name", "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.AttachChannelResp), global::Velrozo.Proto.AttachChannelResp.Parser, new[]{ "Type", "Srcmb", "Dstid", "ChannelId" }, null, new[]{ typeof(global::Velrozo.Proto.AttachChannelResp.Types.AttachChannelRespType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.MigrateInfo), global::Velrozo.Proto.MigrateInfo.Parser, new[]{ "Dstmb", "EntityId", "Minfo", "Lazyload" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.Heartbeat), global::Velrozo.Proto.Heartbeat.Parser, new[]{ "Time", "ConnectionQuota", "ConnectionAllocated" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.PropertySyncClientMessage), global::Velrozo.Proto.PropertySyncClientMessage.Parser, new[]{ "Ownerid", "Propertyid", "Optype", "Name", "Value", "SessionId", "IsBroadcast" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.PropertyStrategySyncClientMessage), global::Velrozo.Proto.PropertyStrategySyncClientMessage.Parser, new[]{ "SyncMode", "Ownerid", "Syncdata", "SessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velrozo.Proto.PropertyIdSyncClientMessage), global::Velrozo.Proto.PropertyIdSyncClientMessage.Parser, new[]{ "Ownerid", "Propertyid", "Name", "Value", "SessionId" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
