#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  ///   MG_Barroom
  /// </summary>
  public static class MGBarroomReflection {

    #region Descriptor
    /// <summary>
    /// This is the only public member and the read-only entry point to the description. Once the
    /// static constructor has finished normally, the value is never null, because the constructor
    /// assigns it without any condition. If the constructor threw, every later access to this class
    /// raises TypeInitializationException instead of returning a descriptor.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter does no lazy work of its own. The CLR runs the static constructor before the
      // first member access, so by the time this line executes the field is already set. The CLR
      // also makes that one-time build safe when several threads touch the class at once.
      get { return descriptor; }
    }
    /// <summary>
    /// This backing field is written exactly once, by the static constructor, and nothing else in
    /// the class assigns it. Treat it as immutable after type initialization.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this constructor at most once per application domain, before the first use of
    /// any member of the class. The order of its two steps matters. The bytes must be fully decoded
    /// before FromGeneratedCode parses them. The dependency array must hold a finished descriptor,
    /// and reading FieldOptionReflection.Descriptor guarantees this by triggering that class's own
    /// static constructor. If that dependency fails to initialize, this constructor fails with it.
    /// </summary>
    static MGBarroomReflection() {
      // The serialized file description is stored as Base64 text split into many short literals.
      // string.Concat joins them back into one string, which is then decoded into the raw bytes
      // that FromGeneratedCode parses. Changing any single chunk changes the decoded bytes. A
      // malformed string makes FromBase64String throw FormatException, which surfaces as
      // TypeInitializationException on the first access to the class. The decoded content must
      // stay in step with the type table passed below, entry for entry.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChBNR19CYXJyb29tLnByb3RvEgVyb21zZxoRRmllbGRPcHRpb24ucHJvdG8i",
            "QAoLUm9vbVRhZ0luZm8SIAoEdHlwZRgBIAEoDjISLnJvbXNnLlJvb21UYWdU",
            "eXBlEg8KB2VuZHRpbWUYAiABKAMiMQoNQ3VyU3BlYWtVc2VycxIOCgZ1c2Vy",
            "SWQYASABKAMSEAoIbWljT3JkZXIYAiABKAUiNQoOSGlzdG9yeUhvdEluZm8S",
            "DwoHbGFzdEhvdBgBIAEoBRISCgpsYXN0SG90QWRkGAIgASgFIkAKCk1lbWJl",
            "ckluZm8SEAoIbWVtYmVySWQYASABKAMSDgoGYXJlYUlkGAIgASgDEhAKCGpv",
            "aW5UaW1lGAMgASgDItkBCg5CYXJSb29tU3VtbWFyeRITCgtiYXJSb29tR3Vp",
            "ZBgBIAEoAxITCgtiYXJSb29tVHlwZRgCIAEoBRIUCgxsYW5ndWFnZVR5cGUY",
            "AyABKAUSEwoLYmFyUm9vbU5hbWUYBCABKAkSJwoLYmFyUm9vbVRhZ3MYBSAD",
            "KAsyEi5yb21zZy5Sb29tVGFnSW5mbxIQCghob3RWYWx1ZRgGIAEoBRIQCghy",
            "ZWdpb25JZBgHIAEoBRIlCgptZW1iZXJMaXN0GAggAygLMhEucm9tc2cuTWVt",
            "YmVySW5mbyKVBQoSQmFyUm9vbVRvdGFsRGV0YWlsEi0KDmJhclJvb21TdW1t",
            "YXJ5GAEgASgLMhUucm9tc2cuQmFyUm9vbVN1bW1hcnkSOwoJYmxhY2tMaXN0",
            "GAIgAygLMigucm9tc2cuQmFyUm9vbVRvdGFsRGV0YWlsLkJsYWNrTGlzdEVu",
            "dHJ5EkkKEGZvcmJpZGRlblNwZWFrZXIYAyADKAsyLy5yb21zZy5CYXJSb29t",
            "VG90YWxEZXRhaWwuRm9yYmlkZGVuU3BlYWtlckVudHJ5Ej0KCmFwcGx5VXNl",
            "cnMYBCADKAsyKS5yb21zZy5CYXJSb29tVG90YWxEZXRhaWwuQXBwbHlVc2Vy",
            "c0VudHJ5EicKCWN1clNwZWFrcxgGIAMoCzIULnJvbXNnLkN1clNwZWFrVXNl",
            "cnMSKQoKaGlzdG9yeUhvdBgHIAEoCzIVLnJvbXNnLkhpc3RvcnlIb3RJbmZv",
            "EjEKDmNvbnRyb2xNaWNUeXBlGAggASgOMhkucm9tc2cuU3BlYWtBdXRob3Jp",
            "dHlUeXBlEhIKCmlzQ2xvc2VNaWMYCSABKAgSEQoJb3duZXJHdWlkGAogASgD",
            "EhIKCmNyZWF0ZVRpbWUYCyABKAMSEgoKdHJhbnNmZXJDZBgMIAEoAxIVCg1n",
            "bVNwUm9vbUNvdW50GA0gASgFGjAKDkJsYWNrTGlzdEVudHJ5EgsKA2tleRgB",
            "IAEoAxINCgV2YWx1ZRgCIAEoAzoCOAEaNwoVRm9yYmlkZGVuU3BlYWtlckVu",
            "dHJ5EgsKA2tleRgBIAEoAxINCgV2YWx1ZRgCIAEoAzoCOAEaMQoPQXBwbHlV",
            "c2Vyc0VudHJ5EgsKA2tleRgBIAEoAxINCgV2YWx1ZRgCIAEoCToCOAEiLgoX",
            "QmFyUm9vbUluZm9VcGRhdGVOb3RpZnkSEwoLYmFyUm9vbUd1aWQYASABKAMi",
            "OQoWQmFyUm9vbVVzZXJFbnRlck5vdGlmeRIOCgZ1c2VySWQYASABKAMSDwoH",
            "c3B4VHlwZRgCIAEoBSJiChBDcmVhdGVCYXJSb29tUmVxEhMKC2JhclJvb21U",
            "eXBlGAEgASgFEhQKDGxhbmd1YWdlVHlwZRgCIAEoBRITCgtiYXJSb29tTmFt",
            "ZRgDIAEoCRIOCgZhcmVhSWQYBCABKAMiTAoRQ3JlYXRlQmFyUm9vbVJlc3AS",
            "DgoGcmVzdWx0GAEgASgFEicKBGluZm8YAiABKAsyGS5yb21zZy5CYXJSb29t",
            "VG90YWxEZXRhaWwiaAoRU2V0QmFyUm9vbUluZm9SZXESEwoLYmFyUm9vbVR5",
            "cGUYASABKAUSFAoMbGFuZ3VhZ2VUeXBlGAIgASgFEhMKC2JhclJvb21OYW1l",
            "GAMgASgJEhMKC2JhclJvb21HdWlkGAQgASgDIiQKElNldEJhclJvb21JbmZv",
            "UmVzcBIOCgZyZXN1bHQYASABKAUiNgoPRW50ZXJCYXJSb29tUmVxEhMKC2Jh",
            "clJvb21HdWlkGAEgASgDEg4KBmFyZWFJZBgCIAEoAyJLChBFbnRlckJhclJv",
            "b21SZXNwEg4KBnJlc3VsdBgBIAEoBRInCgRpbmZvGAIgASgLMhkucm9tc2cu",
            "QmFyUm9vbVRvdGFsRGV0YWlsIiUKDkV4aXRCYXJSb29tUmVxEhMKC2JhclJv",
            "b21HdWlkGAEgASgDIiEKD0V4aXRCYXJSb29tUmVzcBIOCgZyZXN1bHQYASAB",
            "KAUilQEKFUludml0ZUVudGVyQmFyUm9vbVJlcRITCgtiYXJSb29tR3VpZBgB",
            "IAEoAxIWCg50YXJnZXRHdWlkTGlzdBgCIAMoAxIQCghyb29tTmFtZRgDIAEo",
            "CRITCgtpbnZpdGVyTmFtZRgEIAEoCRISCgppbnZpdGVySm9iGAUgASgFEhQK",
            "DGludml0ZXJMZXZlbBgGIAEoBSJVChZJbnZpdGVFbnRlckJhclJvb21SZXNw",
            "Eg4KBnJlc3VsdBgBIAEoBRITCgtiYXJSb29tR3VpZBgCIAEoAxIWCg50YXJn",
            "ZXRHdWlkTGlzdBgDIAMoAyKVAQoYSW52aXRlRW50ZXJCYXJSb29tTm90aWZ5",
            "EhMKC2JhclJvb21HdWlkGAEgASgDEhMKC2ludml0ZXJHdWlkGAIgASgDEhAK",
            "CHJvb21OYW1lGAMgASgJEhMKC2ludml0ZXJOYW1lGAQgASgJEhIKCmludml0",
            "ZXJKb2IYBSABKAUSFAoMaW52aXRlckxldmVsGAYgASgFIlsKHVJlc3BvbnNl",
            "SW52aXRlRW50ZXJCYXJSb29tUmVxEhMKC2JhclJvb21HdWlkGAEgASgDEhMK",
            "C2ludml0ZXJHdWlkGAIgASgDEhAKCGlzQWNjZXB0GAMgASgIIpUBCh5SZXNw",
            "b25zZUludml0ZUVudGVyQmFyUm9vbVJlc3ASDgoGcmVzdWx0GAEgASgFEhMK",
            "C2JhclJvb21HdWlkGAIgASgDEhMKC2ludml0ZXJHdWlkGAMgASgDEhAKCGlz",
            "QWNjZXB0GAQgASgIEicKBGluZm8YBSABKAsyGS5yb21zZy5CYXJSb29tVG90",
            "YWxEZXRhaWwiTwoOU2V0TWljT3JkZXJSZXESKAoKU3BlYWtVc2VycxgBIAMo",
            "CzIULnJvbXNnLkN1clNwZWFrVXNlcnMSEwoLYmFyUm9vbUd1aWQYAiABKAMi",
            "IQoPU2V0TWljT3JkZXJSZXNwEg4KBnJlc3VsdBgBIAEoBSI2Cg9BcHBseU9w",
            "ZW5NaWNSZXESEwoLYmFyUm9vbUd1aWQYASABKAMSDgoGcmVhc29uGAIgASgJ",
            "IiIKEEFwcGx5T3Blbk1pY1Jlc3ASDgoGcmVzdWx0GAEgASgFIlAKFU93bmVy",
            "SGFuZGxlT3Blbk1pY1JlcRIRCglhcHBseWVySWQYASABKAMSEwoLYmFyUm9v",
            "bUd1aWQYAiABKAMSDwoHSXNBZ3JlZRgDIAEoCCI5ChZPd25lckhhbmRsZU9w",
            "ZW5NaWNSZXNwEg4KBnJlc3VsdBgBIAEoBRIPCgdJc0FncmVlGAIgASgIIiEK",
            "CkRvd25NaWNSZXESEwoLYmFyUm9vbUd1aWQYASABKAMiHQoLRG93bk1pY1Jl",
            "c3ASDgoGcmVzdWx0GAEgASgFIooBChdNb2RpZnlDb250cm9sTWljVHlwZVJl",
            "cRIxCg5jb250cm9sTWljVHlwZRgBIAEoDjIZLnJvbXNnLlNwZWFrQXV0aG9y",
            "aXR5VHlwZRITCgtiYXJSb29tR3VpZBgCIAEoAxInCghtaWNPcmRlchgDIAEo",
            "CzIVLnJvbXNnLlNldE1pY09yZGVyUmVxIlMKGE1vZGlmeUNvbnRyb2xNaWNU",
            "eXBlUmVzcBIOCgZyZXN1bHQYASABKAUSJwoIbWljT3JkZXIYAiABKAsyFS5y",
            "b21zZy5TZXRNaWNPcmRlclJlcSI7ChBUcmFuc2Zlck93bmVyUmVxEhIKCnRh",
            "cmdldEd1aWQYASABKAMSEwoLYmFyUm9vbUd1aWQYAiABKAMiIwoRVHJhbnNm",
            "ZXJPd25lclJlc3ASDgoGcmVzdWx0GAEgASgFIloKDlByZXNlbnRHaWZ0UmVx",
            "EhIKCnRhcmdldEd1aWQYASABKAMSDgoGZ2lmdElkGAIgASgFEg8KB2dpZnRO",
            "dW0YAyABKAUSEwoLYmFyUm9vbUd1aWQYBCABKAMikwEKD1ByZXNlbnRHaWZ0",
            "UmVzcBIOCgZyZXN1bHQYASABKAUSDgoGaXRlbUlkGAIgASgFEg8KB2l0ZW1O",
            "dW0YAyABKAUSEgoKZ2lmdGVyVXNlchgEIAEoCRITCgtyZWNlaXZlVXNlchgF",
            "IAEoAxIWCg51c2VyQmFyUm9vbUhvdBgGIAEoBRIOCgZob3RBZGQYByABKAUi",
            "RQoUQWRkVXNlclBvcHVsYXJpdHlSZXESHAoUYmFyUm9vbVBvcHVsYXJpdHlO",
            "dW0YASABKAUSDwoHU3Rhck51bRgCIAEoBSI7ChBGb3JiaWRkZW5Vc2VyUmVx",
            "EhMKC2JhclJvb21HdWlkGAEgASgDEhIKCnRhcmdldEd1aWQYAiABKAMiIwoR",
            "Rm9yYmlkZGVuVXNlclJlc3ASDgoGcmVzdWx0GAEgASgFIkIKF0NhbmVjZWxG",
            "b3JiaWRkZW5Vc2VyUmVxEhMKC2JhclJvb21HdWlkGAEgASgDEhIKCnRhcmdl",
            "dEd1aWQYAiABKAMiKgoYQ2FuZWNlbEZvcmJpZGRlblVzZXJSZXNwEg4KBnJl",
            "c3VsdBgBIAEoBSI2CgtLaWNrVXNlclJlcRITCgtiYXJSb29tR3VpZBgBIAEo",
            "AxISCgp0YXJnZXRHdWlkGAIgASgDIh4KDEtpY2tVc2VyUmVzcBIOCgZyZXN1",
            "bHQYASABKAUiPAoRQ2FuY2VsS2lja1VzZXJSZXESEwoLYmFyUm9vbUd1aWQY",
            "ASABKAMSEgoKdGFyZ2V0R3VpZBgCIAEoAyIkChJDYW5jZWxLaWNrVXNlclJl",
            "c3ASDgoGcmVzdWx0GAEgASgFIiMKDFNodXRVcEFsbFJlcRITCgtiYXJSb29t",
            "R3VpZBgBIAEoAyIfCg1TaHV0VXBBbGxSZXNwEg4KBnJlc3VsdBgBIAEoBSIp",
            "ChJDYW5jZWxTaHV0VXBBbGxSZXESEwoLYmFyUm9vbUd1aWQYASABKAMiJQoT",
            "Q2FuY2VsU2h1dFVwQWxsUmVzcBIOCgZyZXN1bHQYASABKAUiDwoNQmFyUm9v",
            "bUdldFJlcSJJCg5CYXJSb29tR2V0UmVzcBIOCgZyZXN1bHQYASABKAUSJwoE",
            "aW5mbxgCIAEoCzIZLnJvbXNnLkJhclJvb21Ub3RhbERldGFpbCJYChBBZGRC",
            "YXJSb29tVGFnUmVxEhMKC2JhclJvb21HdWlkGAEgASgDEh8KA3RhZxgCIAEo",
            "CzISLnJvbXNnLlJvb21UYWdJbmZvEg4KBm9wVHlwZRgDIAEoBSIjChFBZGRC",
            "YXJSb29tVGFnUmVzcBIOCgZyZXN1bHQYASABKAUiaAoTU2V0R21CYXJSb29t",
            "SW5mb1JlcRITCgtiYXJSb29tR3VpZBgBIAEoAxIQCghob3R2YWx1ZRgCIAEo",
            "BRITCgtob3R2YWx1ZUFkZBgDIAEoBRIVCg1nbVNwUm9vbUNvdW50GAQgASgF",
            "IiYKFFNldEdtQmFyUm9vbUluZm9SZXNwEg4KBnJlc3VsdBgBIAEoBSJTChRN",
            "dXRlQmFyUm9vbVBsYXllclJlcRISCgpiYXJSb29tVWlkGAEgASgDEhcKD3Rh",
            "cmdldFBsYXllclVpZBgCIAEoAxIOCgZpc011dGUYAyABKAgiYQoVTXV0ZUJh",
            "clJvb21QbGF5ZXJSZXNwEg4KBnJlc3VsdBgBIAEoBRIPCgdncm91cElkGAIg",
            "ASgJEg4KBmlzTXV0ZRgDIAEoCBIXCg90YXJnZXRQbGF5ZXJVaWQYBCABKAMq",
            "NQoSU3BlYWtBdXRob3JpdHlUeXBlEggKBEZyZWUQABIKCgZNYW51YWwQARIJ",
            "CgVPcmRlchACKjwKC1Jvb21UYWdUeXBlEgoKBlJlZEJhZxAAEgwKCEFjdGl2",
            "aXR5EAESCQoFU3BhcmsQAhIICgRCb29tEANiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes, resolves references against the dependency descriptor,
      // and pairs descriptor items with CLR types by position. The enum array pairs
      // SpeakAuthorityType, then RoomTagType. Each message entry gives the class, its parser and
      // its property names in field order. For example, BarRoomTotalDetail lists twelve names,
      // from BarRoomSummary to GmSpRoomCount. Reordering entries or names would attach the wrong
      // class or property. The null second argument registers no extensions. The trailing nulls
      // mean no oneofs, nested enums, extensions or nested types. Two entries differ:
      // BarRoomTotalDetail has three nested types without classes, and BarRoomGetReq has no
      // fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.SpeakAuthorityType), typeof(global::Romsg.RoomTagType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoomTagInfo), global::Romsg.RoomTagInfo.Parser, new[]{ "Type", "Endtime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CurSpeakUsers), global::Romsg.CurSpeakUsers.Parser, new[]{ "UserId", "MicOrder" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HistoryHotInfo), global::Romsg.HistoryHotInfo.Parser, new[]{ "LastHot", "LastHotAdd" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MemberInfo), global::Romsg.MemberInfo.Parser, new[]{ "MemberId", "AreaId", "JoinTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BarRoomSummary), global::Romsg.BarRoomSummary.Parser, new[]{ "BarRoomGuid", "BarRoomType", "LanguageType", "BarRoomName", "BarRoomTags", "HotValue", "RegionId", "MemberList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BarRoomTotalDetail), global::Romsg.BarRoomTotalDetail.Parser, new[]{ "BarRoomSummary", "BlackList", "ForbiddenSpeaker", "ApplyUsers", "CurSpeaks", "HistoryHot", "ControlMicType", "IsCloseMic", "OwnerGuid", "CreateTime", "TransferCd", "GmSpRoomCount" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BarRoomInfoUpdateNotify), global::Romsg.BarRoomInfoUpdateNotify.Parser, new[]{ "BarRoomGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BarRoomUserEnterNotify), global::Romsg.BarRoomUserEnterNotify.Parser, new[]{ "UserId", "SpxType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CreateBarRoomReq), global::Romsg.CreateBarRoomReq.Parser, new[]{ "BarRoomType", "LanguageType", "BarRoomName", "AreaId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CreateBarRoomResp), global::Romsg.CreateBarRoomResp.Parser, new[]{ "Result", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetBarRoomInfoReq), global::Romsg.SetBarRoomInfoReq.Parser, new[]{ "BarRoomType", "LanguageType", "BarRoomName", "BarRoomGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetBarRoomInfoResp), global::Romsg.SetBarRoomInfoResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EnterBarRoomReq), global::Romsg.EnterBarRoomReq.Parser, new[]{ "BarRoomGuid", "AreaId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.EnterBarRoomResp), global::Romsg.EnterBarRoomResp.Parser, new[]{ "Result", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ExitBarRoomReq), global::Romsg.ExitBarRoomReq.Parser, new[]{ "BarRoomGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ExitBarRoomResp), global::Romsg.ExitBarRoomResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InviteEnterBarRoomReq), global::Romsg.InviteEnterBarRoomReq.Parser, new[]{ "BarRoomGuid", "TargetGuidList", "RoomName", "InviterName", "InviterJob", "InviterLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InviteEnterBarRoomResp), global::Romsg.InviteEnterBarRoomResp.Parser, new[]{ "Result", "BarRoomGuid", "TargetGuidList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.InviteEnterBarRoomNotify), global::Romsg.InviteEnterBarRoomNotify.Parser, new[]{ "BarRoomGuid", "InviterGuid", "RoomName", "InviterName", "InviterJob", "InviterLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResponseInviteEnterBarRoomReq), global::Romsg.ResponseInviteEnterBarRoomReq.Parser, new[]{ "BarRoomGuid", "InviterGuid", "IsAccept" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResponseInviteEnterBarRoomResp), global::Romsg.ResponseInviteEnterBarRoomResp.Parser, new[]{ "Result", "BarRoomGuid", "InviterGuid", "IsAccept", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetMicOrderReq), global::Romsg.SetMicOrderReq.Parser, new[]{ "SpeakUsers", "BarRoomGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetMicOrderResp), global::Romsg.SetMicOrderResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ApplyOpenMicReq), global::Romsg.ApplyOpenMicReq.Parser, new[]{ "BarRoomGuid", "Reason" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ApplyOpenMicResp), global::Romsg.ApplyOpenMicResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OwnerHandleOpenMicReq), global::Romsg.OwnerHandleOpenMicReq.Parser, new[]{ "ApplyerId", "BarRoomGuid", "IsAgree" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OwnerHandleOpenMicResp), global::Romsg.OwnerHandleOpenMicResp.Parser, new[]{ "Result", "IsAgree" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DownMicReq), global::Romsg.DownMicReq.Parser, new[]{ "BarRoomGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DownMicResp), global::Romsg.DownMicResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ModifyControlMicTypeReq), global::Romsg.ModifyControlMicTypeReq.Parser, new[]{ "ControlMicType", "BarRoomGuid", "MicOrder" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ModifyControlMicTypeResp), global::Romsg.ModifyControlMicTypeResp.Parser, new[]{ "Result", "MicOrder" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TransferOwnerReq), global::Romsg.TransferOwnerReq.Parser, new[]{ "TargetGuid", "BarRoomGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TransferOwnerResp), global::Romsg.TransferOwnerResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PresentGiftReq), global::Romsg.PresentGiftReq.Parser, new[]{ "TargetGuid", "GiftId", "GiftNum", "BarRoomGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PresentGiftResp), global::Romsg.PresentGiftResp.Parser, new[]{ "Result", "ItemId", "ItemNum", "GifterUser", "ReceiveUser", "UserBarRoomHot", "HotAdd" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AddUserPopularityReq), global::Romsg.AddUserPopularityReq.Parser, new[]{ "BarRoomPopularityNum", "StarNum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ForbiddenUserReq), global::Romsg.ForbiddenUserReq.Parser, new[]{ "BarRoomGuid", "TargetGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ForbiddenUserResp), global::Romsg.ForbiddenUserResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CanecelForbiddenUserReq), global::Romsg.CanecelForbiddenUserReq.Parser, new[]{ "BarRoomGuid", "TargetGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CanecelForbiddenUserResp), global::Romsg.CanecelForbiddenUserResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.KickUserReq), global::Romsg.KickUserReq.Parser, new[]{ "BarRoomGuid", "TargetGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.KickUserResp), global::Romsg.KickUserResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CancelKickUserReq), global::Romsg.CancelKickUserReq.Parser, new[]{ "BarRoomGuid", "TargetGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CancelKickUserResp), global::Romsg.CancelKickUserResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShutUpAllReq), global::Romsg.ShutUpAllReq.Parser, new[]{ "BarRoomGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShutUpAllResp), global::Romsg.ShutUpAllResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CancelShutUpAllReq), global::Romsg.CancelShutUpAllReq.Parser, new[]{ "BarRoomGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.CancelShutUpAllResp), global::Romsg.CancelShutUpAllResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BarRoomGetReq), global::Romsg.BarRoomGetReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BarRoomGetResp), global::Romsg.BarRoomGetResp.Parser, new[]{ "Result", "Info" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AddBarRoomTagReq), global::Romsg.AddBarRoomTagReq.Parser, new[]{ "BarRoomGuid", "Tag", "OpType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AddBarRoomTagResp), global::Romsg.AddBarRoomTagResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetGmBarRoomInfoReq), global::Romsg.SetGmBarRoomInfoReq.Parser, new[]{ "BarRoomGuid", "Hotvalue", "HotvalueAdd", "GmSpRoomCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SetGmBarRoomInfoResp), global::Romsg.SetGmBarRoomInfoResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MuteBarRoomPlayerReq), global::Romsg.MuteBarRoomPlayerReq.Parser, new[]{ "BarRoomUid", "TargetPlayerUid", "IsMute" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MuteBarRoomPlayerResp), global::Romsg.MuteBarRoomPlayerResp.Parser, new[]{ "Result", "GroupId", "IsMute", "TargetPlayerUid" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
