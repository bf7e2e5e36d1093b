#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGGenre.proto</summary>
  public static partial class MGGenreReflection {

    #region Descriptor
    /// <summary>File descriptor for MGGenre.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The CLR runs the static constructor before this getter first executes, so a caller never
      // sees the field unset. If that constructor throws, for example on malformed Base64 or a
      // failed descriptor build, every later access to this class throws
      // TypeInitializationException instead of returning null. A broken descriptor therefore shows
      // up at the first touch of reflection data, not when a message is parsed.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and never reassigned afterwards, so one descriptor
    /// instance is shared by all callers and threads. The runtime serializes static construction,
    /// which means two threads reading Descriptor for the first time at once both get the same
    /// fully built object, not a half-built one.
    /// </summary>
    static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Order matters here: the bytes must be decoded before FromGeneratedCode can parse them.
    /// Reading the Descriptor properties of the four dependency classes inside the array below
    /// triggers their own static constructors first. Those dependency descriptors are therefore
    /// complete before this one is cross-linked against them.
    /// </summary>
    static MGGenreReflection() {
      // The payload is stored as many short string pieces joined by string.Concat, so the Base64
      // alphabet and padding rules apply only to the joined whole, not to each piece. Editing,
      // dropping or reordering any single piece can make FromBase64String throw FormatException or
      // yield different bytes, and that failure surfaces as a type-initialization error. The bytes
      // are meant to be regenerated from the schema as a unit, never patched by hand.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5NR19HZW5yZS5wcm90bxIFcm9tc2caIGdvb2dsZS9wcm90b2J1Zi9kZXNj",
            "cmlwdG9yLnByb3RvGgtNR19EQi5wcm90bxoPTUdfQ29tbW9uLnByb3RvGhFG",
            "aWVsZE9wdGlvbi5wcm90byIQCg5HZW5yZVNlZWtlclJlcSJnCg9HZW5yZVNl",
            "ZWtlclJlc3ASDgoGcmVzdWx0GAEgASgFEgwKBG5hbWUYAiABKAkSDgoGem9u",
            "ZUlkGAMgASgFEhIKCnNlZWtlclRpbWUYBCABKAMSEgoKc2Vla2VyQ29kZRgF",
            "IAEoBSJHChFHZW5yZVJlc3BvbnNlclJlcRISCgpzZWVrVXNlcklkGAEgASgD",
            "Eg4KBmFyZWFJZBgCIAEoBRIOCgZjb2RlSWQYAyABKAUiTAoSR2VucmVSZXNw",
            "b25zZXJSZXNwEg4KBnJlc3VsdBgBIAEoBRISCgpyZXNwb25zZUlkGAIgASgF",
            "EhIKCnNlZWtVc2VySWQYAyABKAMiQwoZR2VucmVSZXNwb25zZXJTZW5kUGxh",
            "blJlcRISCgpyZXNwb25zZUlkGAEgASgFEhIKCnNlZWtVc2VySWQYAiABKAMi",
            "LAoaR2VucmVSZXNwb25zZXJTZW5kUGxhblJlc3ASDgoGcmVzdWx0GAEgASgF",
            "ImcKFUdlbnJlUmVzcG9uc2VyU2F2ZVJlcRISCgpzZWVrVXNlcklkGAEgASgD",
            "EhIKCnJlc3BvbnNlSWQYAiABKAUSJgoEcGxhbhgDIAEoCzIYLnJvbXNnLkdl",
            "bnJlUGxhbkNvbmNyZXRlIigKFkdlbnJlUmVzcG9uc2VyU2F2ZVJlc3ASDgoG",
            "cmVzdWx0GAEgASgFImoKGUdlbnJlUmVzcG9uc2VyTmFtZVNhdmVSZXESEgoK",
            "c2Vla1VzZXJJZBgBIAEoAxISCgpyZXNwb25zZUlkGAIgASgFEhAKCHBsYW5O",
            "YW1lGAQgASgJEhMKC3BsYW5FeHBsYWluGAUgASgJIiwKGkdlbnJlUmVzcG9u",
            "c2VyTmFtZVNhdmVSZXNwEg4KBnJlc3VsdBgBIAEoBSJDChdHZW5yZVJlc3Bv",
            "bnNlckRlbGV0ZVJlcRISCgpyZXNwb25zZUlkGAEgASgFEhQKDHNlZWtlclVz",
            "ZXJJZBgCIAEoAyIqChhHZW5yZVJlc3BvbnNlckRlbGV0ZVJlc3ASDgoGcmVz",
            "dWx0GAEgASgFIkIKFEdlbnJlU2Vla2VyRGVsZXRlUmVxEhIKCnJlc3BvbnNl",
            "SWQYASABKAUSFgoOcmVzcG9uc2VVc2VySWQYAiABKAMiJwoVR2VucmVTZWVr",
            "ZXJEZWxldGVSZXNwEg4KBnJlc3VsdBgBIAEoBSKuAQoSU3dpdGNoR2VucmVQ",
            "bGFuUmVxEhIKCnRhcmdldFBsYW4YASABKAUSPwoLY2hpbGRTeXN0ZW0YAiAD",
            "KAsyKi5yb21zZy5Td2l0Y2hHZW5yZVBsYW5SZXEuQ2hpbGRTeXN0ZW1FbnRy",
            "eRIPCgdpc0FwcGx5GAMgASgIGjIKEENoaWxkU3lzdGVtRW50cnkSCwoDa2V5",
            "GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ASLAAQoTU3dpdGNoR2VucmVQbGFu",
            "UmVzcBIOCgZyZXN1bHQYASABKAUSDwoHaXNBcHBseRgCIAEoCBJACgtjaGls",
            "ZFN5c3RlbRgDIAMoCzIrLnJvbXNnLlN3aXRjaEdlbnJlUGxhblJlc3AuQ2hp",
            "bGRTeXN0ZW1FbnRyeRISCgp0YXJnZXRQbGFuGAQgASgFGjIKEENoaWxkU3lz",
            "dGVtRW50cnkSCwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ASI7ChZH",
            "ZW5yZUNoYW5nZVBsYW5OYW1lUmVxEhMKC3RhcmdldEluZGV4GAEgASgFEgwK",
            "BG5hbWUYAiABKAkiKQoXR2VucmVDaGFuZ2VQbGFuTmFtZVJlc3ASDgoGcmVz",
            "dWx0GAEgASgFIhQKEkdlbnJlU2Vla2VyQ29kZVJlcSIzChNHZW5yZVNlZWtl",
            "ckNvZGVSZXNwEg4KBnJlc3VsdBgBIAEoBRIMCgRjb2RlGAIgASgJIhsKGUdl",
            "bnJlR2V0QWxsTXlSZWNvbW1lbmRSZXEiUAoaR2VucmVHZXRBbGxNeVJlY29t",
            "bWVuZFJlc3ASMgoLbXlSZWNvbW1lbmQYASABKAsyHS5yb21zZy5EQkdlbnJl",
            "TXlSZWNvbW1lbmRQbGFuIkgKHEdlbnJlR2V0TXlSZWNDb25jcmV0ZVBsYW5S",
            "ZXESFAoMc2Vla2VyVXNlcklkGAEgASgDEhIKCnJlc3BvbnNlSWQYAiABKAUi",
            "jgEKHUdlbnJlR2V0TXlSZWNDb25jcmV0ZVBsYW5SZXNwEjEKCHBsYW5JbmZv",
            "GAEgASgLMh8ucm9tc2cuUGxhbkdlbnJlQ29uY3JldGVBbmRJbmZvEioKCnNl",
            "ZWtlckluZm8YAiABKAsyFi5yb21zZy5EQlVzZXJHZW5yZURhdGESDgoGcmVz",
            "dWx0GAMgASgFIkoKHEdlbnJlR2V0QWxsT3RoZXJSZWNvbW1lbmRSZXESFgoO",
            "cmVzcG9uc2VVc2VySUQYASABKAMSEgoKcmVzcG9uc2VJZBgCIAEoBSIvCh1H",
            "ZW5yZUdldEFsbE90aGVyUmVjb21tZW5kUmVzcBIOCgZyZXN1bHQYASABKAUi",
            "JAoUR2VucmVSZXNwb25zZUNvZGVSZXESDAoEY29kZRgBIAEoCSJPChVHZW5y",
            "ZVJlc3BvbnNlQ29kZVJlc3ASDgoGcmVzdWx0GAEgASgFEhIKCnJlc3BvbnNl",
            "SWQYAiABKAUSEgoKc2Vla1VzZXJJZBgDIAEoAyLAAgoXR2VucmVTZWVrZXJB",
            "cHBseVBsYW5SZXESDgoGcGxhbklkGAEgASgFEkIKCnN5c3RlbVR5cGUYAiAD",
            "KAsyLi5yb21zZy5HZW5yZVNlZWtlckFwcGx5UGxhblJlcS5TeXN0ZW1UeXBl",
            "RW50cnkSQAoJY2hpbGRUeXBlGAMgAygLMi0ucm9tc2cuR2VucmVTZWVrZXJB",
            "cHBseVBsYW5SZXEuQ2hpbGRUeXBlRW50cnkSEgoKcmVzcG9uc2VJZBgEIAEo",
            "AxIWCg5yZXNwb25zZVVzZXJJZBgFIAEoAxoxCg9TeXN0ZW1UeXBlRW50cnkS",
            "CwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgFOgI4ARowCg5DaGlsZFR5cGVF",
            "bnRyeRILCgNrZXkYASABKAUSDQoFdmFsdWUYAiABKAU6AjgBIp8BChhHZW5y",
            "ZVNlZWtlckFwcGx5UGxhblJlc3ASDgoGcmVzdWx0GAEgASgFEkEKCWNoaWxk",
            "VHlwZRgCIAMoCzIuLnJvbXNnLkdlbnJlU2Vla2VyQXBwbHlQbGFuUmVzcC5D",
            "aGlsZFR5cGVFbnRyeRowCg5DaGlsZFR5cGVFbnRyeRILCgNrZXkYASABKAUS",
            "DQoFdmFsdWUYAiABKAU6AjgBIhAKDkdlbnJlVXBkYXRlTnRmIpABChdHZW5y",
            "ZUdldFBsYW5Qcm9wZXJ0eVJlcRJCCgpnZW5yZVBsYW5zGAEgAygLMi4ucm9t",
            "c2cuR2VucmVHZXRQbGFuUHJvcGVydHlSZXEuR2VucmVQbGFuc0VudHJ5GjEK",
            "D0dlbnJlUGxhbnNFbnRyeRILCgNrZXkYASABKAUSDQoFdmFsdWUYAiABKAU6",
            "AjgBIp8BChhHZW5yZUdldFBsYW5Qcm9wZXJ0eVJlc3ASQQoJcHJvcGVydHlz",
            "GAEgAygLMi4ucm9tc2cuR2VucmVHZXRQbGFuUHJvcGVydHlSZXNwLlByb3Bl",
            "cnR5c0VudHJ5Eg4KBnJlc3VsdBgCIAEoBRowCg5Qcm9wZXJ0eXNFbnRyeRIL",
            "CgNrZXkYASABKAUSDQoFdmFsdWUYAiABKAM6AjgBIoQBChFHZW5yZVBsYW5Q",
            "b3dlclJlcRI8CgpnZW5yZVBsYW5zGAEgAygLMigucm9tc2cuR2VucmVQbGFu",
            "UG93ZXJSZXEuR2VucmVQbGFuc0VudHJ5GjEKD0dlbnJlUGxhbnNFbnRyeRIL",
            "CgNrZXkYASABKAUSDQoFdmFsdWUYAiABKAU6AjgBIkUKEkdlbnJlUGxhblBv",
            "d2VyUmVzcBIfCgVwb3dlchgBIAEoCzIQLnJvbXNnLlBvd2VyVW5pdBIOCgZy",
            "ZXN1bHQYAiABKAUiEAoOR2VucmVTZWFzb25SZXEiIQoPR2VucmVTZWFzb25S",
            "ZXNwEg4KBnJlc3VsdBgBIAEoBSJFChlHZW5yZURlbGV0ZVJlbGF0ZWRJbmZv",
            "UmVxEhAKCHNlZWtlcklkGAEgASgDEhYKDnJlc3BvbnNlVXNlcklkGAIgASgD",
            "IhwKGkdlbnJlRGVsZXRlUmVsYXRlZEluZm9SZXNwIkYKGEdlbnJlQ2hlY2tD",
            "YW5TZW5kUGxhblJlcRISCgpzZWVrVXNlcklkGAEgASgDEhYKDnJlc3BvbnNl",
            "VXNlcklkGAIgASgDIisKGUdlbnJlQ2hlY2tDYW5TZW5kUGxhblJlc3ASDgoG",
            "cmVzdWx0GAEgASgFIkEKGUdlbnJlQXR0clNldHRpbmdTY2hvb2xSZXESDgoG",
            "cGxhbklkGAEgASgFEhQKDHByb2Zlc3Npb25JZBgCIAEoBSJSChpHZW5yZUF0",
            "dHJTZXR0aW5nU2Nob29sUmVzcBIOCgZyZXN1bHQYASABKAUSDgoGcGxhbklk",
            "GAIgASgFEhQKDHByb2Zlc3Npb25JZBgDIAEoBSIgCh5HZW5yZVF1ZXJ5QWxs",
            "T3RoZXJSZWNvbW1lbmRSZXEiIQofR2VucmVRdWVyeUFsbE90aGVyUmVjb21t",
            "ZW5kUmVzcGIGcHJvdG8z"));
      // FromGeneratedCode parses the bytes and resolves references against the dependency array,
      // which lists the standard descriptor.proto descriptor plus MGDB, MGCommon and FieldOption.
      // The outer GeneratedClrTypeInfo passes null for file-level enums and extensions, then one
      // entry per top-level message, 45 in all. These entries are matched by position to the
      // messages in the descriptor, so their order must follow the descriptor's declaration order.
      // Inside each entry, the property-name array pairs by position with that message's fields.
      // For example, "Result" in GenreSeekerResp binds to its first declared field. A null names
      // array, as on GenreSeekerReq, marks a message with no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { pbr::DescriptorReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeekerReq), global::Romsg.GenreSeekerReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeekerResp), global::Romsg.GenreSeekerResp.Parser, new[]{ "Result", "Name", "ZoneId", "SeekerTime", "SeekerCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserReq), global::Romsg.GenreResponserReq.Parser, new[]{ "SeekUserId", "AreaId", "CodeId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserResp), global::Romsg.GenreResponserResp.Parser, new[]{ "Result", "ResponseId", "SeekUserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserSendPlanReq), global::Romsg.GenreResponserSendPlanReq.Parser, new[]{ "ResponseId", "SeekUserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserSendPlanResp), global::Romsg.GenreResponserSendPlanResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserSaveReq), global::Romsg.GenreResponserSaveReq.Parser, new[]{ "SeekUserId", "ResponseId", "Plan" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserSaveResp), global::Romsg.GenreResponserSaveResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserNameSaveReq), global::Romsg.GenreResponserNameSaveReq.Parser, new[]{ "SeekUserId", "ResponseId", "PlanName", "PlanExplain" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserNameSaveResp), global::Romsg.GenreResponserNameSaveResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserDeleteReq), global::Romsg.GenreResponserDeleteReq.Parser, new[]{ "ResponseId", "SeekerUserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponserDeleteResp), global::Romsg.GenreResponserDeleteResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeekerDeleteReq), global::Romsg.GenreSeekerDeleteReq.Parser, new[]{ "ResponseId", "ResponseUserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeekerDeleteResp), global::Romsg.GenreSeekerDeleteResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SwitchGenrePlanReq), global::Romsg.SwitchGenrePlanReq.Parser, new[]{ "TargetPlan", "ChildSystem", "IsApply" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SwitchGenrePlanResp), global::Romsg.SwitchGenrePlanResp.Parser, new[]{ "Result", "IsApply", "ChildSystem", "TargetPlan" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreChangePlanNameReq), global::Romsg.GenreChangePlanNameReq.Parser, new[]{ "TargetIndex", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreChangePlanNameResp), global::Romsg.GenreChangePlanNameResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeekerCodeReq), global::Romsg.GenreSeekerCodeReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeekerCodeResp), global::Romsg.GenreSeekerCodeResp.Parser, new[]{ "Result", "Code" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreGetAllMyRecommendReq), global::Romsg.GenreGetAllMyRecommendReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreGetAllMyRecommendResp), global::Romsg.GenreGetAllMyRecommendResp.Parser, new[]{ "MyRecommend" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreGetMyRecConcretePlanReq), global::Romsg.GenreGetMyRecConcretePlanReq.Parser, new[]{ "SeekerUserId", "ResponseId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreGetMyRecConcretePlanResp), global::Romsg.GenreGetMyRecConcretePlanResp.Parser, new[]{ "PlanInfo", "SeekerInfo", "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreGetAllOtherRecommendReq), global::Romsg.GenreGetAllOtherRecommendReq.Parser, new[]{ "ResponseUserID", "ResponseId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreGetAllOtherRecommendResp), global::Romsg.GenreGetAllOtherRecommendResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponseCodeReq), global::Romsg.GenreResponseCodeReq.Parser, new[]{ "Code" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreResponseCodeResp), global::Romsg.GenreResponseCodeResp.Parser, new[]{ "Result", "ResponseId", "SeekUserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeekerApplyPlanReq), global::Romsg.GenreSeekerApplyPlanReq.Parser, new[]{ "PlanId", "SystemType", "ChildType", "ResponseId", "ResponseUserId" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeekerApplyPlanResp), global::Romsg.GenreSeekerApplyPlanResp.Parser, new[]{ "Result", "ChildType" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreUpdateNtf), global::Romsg.GenreUpdateNtf.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreGetPlanPropertyReq), global::Romsg.GenreGetPlanPropertyReq.Parser, new[]{ "GenrePlans" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreGetPlanPropertyResp), global::Romsg.GenreGetPlanPropertyResp.Parser, new[]{ "Propertys", "Result" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenrePlanPowerReq), global::Romsg.GenrePlanPowerReq.Parser, new[]{ "GenrePlans" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenrePlanPowerResp), global::Romsg.GenrePlanPowerResp.Parser, new[]{ "Power", "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeasonReq), global::Romsg.GenreSeasonReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreSeasonResp), global::Romsg.GenreSeasonResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreDeleteRelatedInfoReq), global::Romsg.GenreDeleteRelatedInfoReq.Parser, new[]{ "SeekerId", "ResponseUserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreDeleteRelatedInfoResp), global::Romsg.GenreDeleteRelatedInfoResp.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreCheckCanSendPlanReq), global::Romsg.GenreCheckCanSendPlanReq.Parser, new[]{ "SeekUserId", "ResponseUserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreCheckCanSendPlanResp), global::Romsg.GenreCheckCanSendPlanResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreAttrSettingSchoolReq), global::Romsg.GenreAttrSettingSchoolReq.Parser, new[]{ "PlanId", "ProfessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreAttrSettingSchoolResp), global::Romsg.GenreAttrSettingSchoolResp.Parser, new[]{ "Result", "PlanId", "ProfessionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreQueryAllOtherRecommendReq), global::Romsg.GenreQueryAllOtherRecommendReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GenreQueryAllOtherRecommendResp), global::Romsg.GenreQueryAllOtherRecommendResp.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
