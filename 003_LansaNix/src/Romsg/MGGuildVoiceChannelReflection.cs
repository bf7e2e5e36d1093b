#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

/// <summary>
/// Holds no instance state. Its only field is written only by the static constructor. The runtime
/// runs that constructor once, before the first read of Descriptor, and locks type initialization
/// so that concurrent first readers all see the same finished descriptor. If the constructor
/// throws, for example on malformed base64 or a property name the runtime cannot bind, the class
/// stays unusable. Every later access then raises TypeInitializationException rather than returning
/// null, so a broken descriptor surfaces on first use instead of silently.
/// </summary>
public static class MGGuildVoiceChannelReflection {

  #region Descriptor
  /// <summary>
  /// Gives other code the descriptor for protobuf reflection, such as listing the messages, fields
  /// and enum it defines or finding one by name. Only the first read of any static member pays for
  /// decoding and linking. Later reads are a plain field load, so callers can read it repeatedly
  /// instead of caching it themselves.
  /// </summary>
  public static pbr::FileDescriptor Descriptor {
    // Returns the cached field with no lazy check or lock. The static constructor has already
    // assigned it before this getter can run, so it never sees the unassigned value while
    // initialization succeeds.
    get { return descriptor; }
  }
  /// <summary>
  /// Backing store for Descriptor. The static constructor assigns it once and nothing here changes
  /// it afterwards. Because it is private, nothing outside this class can replace it, so every
  /// caller shares one descriptor instance and reference comparisons between descriptors obtained
  /// here hold.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Runs its steps in a fixed order. First the base64 text becomes the serialized descriptor
  /// bytes, then FromGeneratedCode parses them, resolves references against the imported descriptor
  /// and binds the CLR types. The import must be built before this file's descriptor can refer to
  /// it. Reading FieldOptionReflection.Descriptor in the argument list guarantees this, because
  /// that read runs the other class's own static setup first.
  /// </summary>
  static MGGuildVoiceChannelReflection() {
    // The literal chunks are joined with string.Concat into one string before decoding, so the
    // split points between them carry no meaning. Only the joined text has to be valid base64 with
    // correct padding; otherwise FromBase64String throws FormatException and type initialization
    // fails. The resulting bytes must describe exactly the messages, fields and enum that the
    // binding table below expects, so the block and the table have to change together.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChpNR19HdWlsZFZvaWNlQ2hhbm5lbC5wcm90bxIFcm9tc2caEUZpZWxkT3B0",
          "aW9uLnByb3RvIkEKG0d1aWxkVm9pY2VDaGFubmVsTWVtYmVyRGF0YRIQCghw",
          "bGF5ZXJJZBgBIAEoAxIQCghqb2luVGltZRgCIAEoAyJcChVHdWlsZFZvaWNl",
          "SW52aXRlU3RhdGUSEAoIcGxheWVySWQYASABKAMSFgoObGFzdEludml0ZVRp",
          "bWUYAyABKAMSGQoRcmVqZWN0SW52aXRlVW50aWwYBCABKAMiSgoTR3VpbGRW",
          "b2ljZUFwcGx5SW5mbxIQCghwbGF5ZXJJZBgBIAEoAxIOCgZyZWFzb24YAiAB",
          "KAkSEQoJYXBwbHlUaW1lGAMgASgDIs8CChFHdWlsZFZvaWNlQWxsRGF0YRJC",
          "Cg12b2ljZUNoYW5uZWxzGAEgAygLMisucm9tc2cuR3VpbGRWb2ljZUFsbERh",
          "dGEuVm9pY2VDaGFubmVsc0VudHJ5EkoKEW1lbWJlclZvaWNlU3RhdGVzGAIg",
          "AygLMi8ucm9tc2cuR3VpbGRWb2ljZUFsbERhdGEuTWVtYmVyVm9pY2VTdGF0",
          "ZXNFbnRyeRpSChJWb2ljZUNoYW5uZWxzRW50cnkSCwoDa2V5GAEgASgFEisK",
          "BXZhbHVlGAIgASgLMhwucm9tc2cuR3VpbGRWb2ljZUNoYW5uZWxEYXRhOgI4",
          "ARpWChZNZW1iZXJWb2ljZVN0YXRlc0VudHJ5EgsKA2tleRgBIAEoAxIrCgV2",
          "YWx1ZRgCIAEoCzIcLnJvbXNnLkd1aWxkVm9pY2VJbnZpdGVTdGF0ZToCOAEi",
          "rgQKFUd1aWxkVm9pY2VDaGFubmVsRGF0YRIUCgxjaGFubmVsSW5kZXgYASAB",
          "KAUSPgoJYmxhY2tMaXN0GAIgAygLMisucm9tc2cuR3VpbGRWb2ljZUNoYW5u",
          "ZWxEYXRhLkJsYWNrTGlzdEVudHJ5EkgKDmN1cnJlbnRNZW1iZXJzGAMgAygL",
          "MjAucm9tc2cuR3VpbGRWb2ljZUNoYW5uZWxEYXRhLkN1cnJlbnRNZW1iZXJz",
          "RW50cnkSMQoJc3BlYWtNb2RlGAQgASgOMh4ucm9tc2cuR3VpbGRTcGVha0F1",
          "dGhvcml0eVR5cGUSEwoLc3BlYWtlckxpc3QYBSADKAMSPgoJYXBwbHlMaXN0",
          "GAYgAygLMisucm9tc2cuR3VpbGRWb2ljZUNoYW5uZWxEYXRhLkFwcGx5TGlz",
          "dEVudHJ5EhIKCmNyZWF0ZVRpbWUYByABKAMaMAoOQmxhY2tMaXN0RW50cnkS",
          "CwoDa2V5GAEgASgDEg0KBXZhbHVlGAIgASgDOgI4ARpZChNDdXJyZW50TWVt",
          "YmVyc0VudHJ5EgsKA2tleRgBIAEoAxIxCgV2YWx1ZRgCIAEoCzIiLnJvbXNn",
          "Lkd1aWxkVm9pY2VDaGFubmVsTWVtYmVyRGF0YToCOAEaTAoOQXBwbHlMaXN0",
          "RW50cnkSCwoDa2V5GAEgASgDEikKBXZhbHVlGAIgASgLMhoucm9tc2cuR3Vp",
          "bGRWb2ljZUFwcGx5SW5mbzoCOAEiMAoYR3VpbGRWb2ljZUNoYW5uZWxKb2lu",
          "UmVxEhQKDGNoYW5uZWxJbmRleBgBIAEoBSJgChhHdWlsZFZvaWNlQ2hhbm5l",
          "bEpvaW5Sc3ASEQoJZXJyb3JDb2RlGAEgASgFEjEKC2NoYW5uZWxJbmZvGAIg",
          "ASgLMhwucm9tc2cuR3VpbGRWb2ljZUNoYW5uZWxJbmZvIjEKGUd1aWxkVm9p",
          "Y2VDaGFubmVsTGVhdmVSZXESFAoMY2hhbm5lbEluZGV4GAEgASgFIi4KGUd1",
          "aWxkVm9pY2VDaGFubmVsTGVhdmVSc3ASEQoJZXJyb3JDb2RlGAEgASgFImsK",
          "IEd1aWxkVm9pY2VDaGFubmVsU2V0U3BlYWtNb2RlUmVxEhQKDGNoYW5uZWxJ",
          "bmRleBgBIAEoBRIxCglzcGVha01vZGUYAiABKA4yHi5yb21zZy5HdWlsZFNw",
          "ZWFrQXV0aG9yaXR5VHlwZSI1CiBHdWlsZFZvaWNlQ2hhbm5lbFNldFNwZWFr",
          "TW9kZVJzcBIRCgllcnJvckNvZGUYASABKAUiRAocR3VpbGRWb2ljZUNoYW5u",
          "ZWxBcHBseU1pY1JlcRIUCgxjaGFubmVsSW5kZXgYASABKAUSDgoGcmVhc29u",
          "GAIgASgJIjEKHEd1aWxkVm9pY2VDaGFubmVsQXBwbHlNaWNSc3ASEQoJZXJy",
          "b3JDb2RlGAEgASgFImAKH0d1aWxkVm9pY2VDaGFubmVsSGFuZGxlQXBwbHlS",
          "ZXESFAoMY2hhbm5lbEluZGV4GAEgASgFEhYKDnRhcmdldFBsYXllcklkGAIg",
          "ASgDEg8KB2lzQWdyZWUYAyABKAgiNAofR3VpbGRWb2ljZUNoYW5uZWxIYW5k",
          "bGVBcHBseVJzcBIRCgllcnJvckNvZGUYASABKAUiTgoeR3VpbGRWb2ljZUNo",
          "YW5uZWxLaWNrUGxheWVyUmVxEhQKDGNoYW5uZWxJbmRleBgBIAEoBRIWCg50",
          "YXJnZXRQbGF5ZXJJZBgCIAEoAyIzCh5HdWlsZFZvaWNlQ2hhbm5lbEtpY2tQ",
          "bGF5ZXJSc3ASEQoJZXJyb3JDb2RlGAEgASgFIk8KH0d1aWxkVm9pY2VDaGFu",
          "bmVsVW5iYW5QbGF5ZXJSZXESFAoMY2hhbm5lbEluZGV4GAEgASgFEhYKDnRh",
          "cmdldFBsYXllcklkGAIgASgDIkwKH0d1aWxkVm9pY2VDaGFubmVsVW5iYW5Q",
          "bGF5ZXJSc3ASEQoJZXJyb3JDb2RlGAEgASgFEhYKDnRhcmdldFBsYXllcklk",
          "GAIgASgDIksKGkd1aWxkVm9pY2VDaGFubmVsSW52aXRlUmVxEhQKDGNoYW5u",
          "ZWxJbmRleBgBIAEoBRIXCg90YXJnZXRQbGF5ZXJJZHMYAiADKAMiSgojR3Vp",
          "bGRWb2ljZUNoYW5uZWxJbnZpdGVGYWlsZWRQbGF5ZXISEAoIcGxheWVySWQY",
          "ASABKAMSEQoJZXJyb3JDb2RlGAIgASgFInIKGkd1aWxkVm9pY2VDaGFubmVs",
          "SW52aXRlUnNwEhEKCWVycm9yQ29kZRgBIAEoBRJBCg1QbGF5ZXJzUmVzdWx0",
          "GAIgAygLMioucm9tc2cuR3VpbGRWb2ljZUNoYW5uZWxJbnZpdGVGYWlsZWRQ",
          "bGF5ZXIidQoiR3VpbGRWb2ljZUNoYW5uZWxJbnZpdGVSZXNwb25zZVJlcRIU",
          "CgxjaGFubmVsSW5kZXgYASABKAUSEAoIaXNBY2NlcHQYAiABKAgSEQoJcmVq",
          "ZWN0QWxsGAMgASgIEhQKDGludml0ZVVzZXJJZBgEIAEoAyJqCiJHdWlsZFZv",
          "aWNlQ2hhbm5lbEludml0ZVJlc3BvbnNlUnNwEhEKCWVycm9yQ29kZRgBIAEo",
          "BRIxCgtjaGFubmVsSW5mbxgCIAEoCzIcLnJvbXNnLkd1aWxkVm9pY2VDaGFu",
          "bmVsSW5mbyI7CiNHdWlsZFZvaWNlQ2hhbm5lbEdldEludml0ZVN0YXRlc1Jl",
          "cRIUCgxjaGFubmVsSW5kZXgYASABKAUihAIKI0d1aWxkVm9pY2VDaGFubmVs",
          "R2V0SW52aXRlU3RhdGVzUnNwEhEKCWVycm9yQ29kZRgBIAEoBRIUCgxjaGFu",
          "bmVsSW5kZXgYAiABKAUSXAoRbWVtYmVyVm9pY2VTdGF0ZXMYAyADKAsyQS5y",
          "b21zZy5HdWlsZFZvaWNlQ2hhbm5lbEdldEludml0ZVN0YXRlc1JzcC5NZW1i",
          "ZXJWb2ljZVN0YXRlc0VudHJ5GlYKFk1lbWJlclZvaWNlU3RhdGVzRW50cnkS",
          "CwoDa2V5GAEgASgDEisKBXZhbHVlGAIgASgLMhwucm9tc2cuR3VpbGRWb2lj",
          "ZUludml0ZVN0YXRlOgI4ASI/ChxHdWlsZFZvaWNlVHlwZURvd25NZXNzYWdl",
          "UmVxEgwKBHR5cGUYASABKAUSEQoJY2hhbm5lbElkGAIgASgFIjIKHUd1aWxk",
          "Vm9pY2VUeXBlRG93bk1lc3NhZ2VSZXNwEhEKCWVycm9yQ29kZRgBIAEoBSIf",
          "Ch1HdWlsZFZvaWNlR2V0Tm90SW5DZFBsYXllclJlcSJECh5HdWlsZFZvaWNl",
          "R2V0Tm90SW5DZFBsYXllclJlc3ASEQoJZXJyb3JDb2RlGAEgASgFEg8KB3Vz",
          "ZXJJZHMYAiADKAMiOAogR3VpbGRWb2ljZUNoYW5uZWxHZXRCbGFja0xpc3RS",
          "ZXESFAoMY2hhbm5lbEluZGV4GAEgASgFIrIBCiBHdWlsZFZvaWNlQ2hhbm5l",
          "bEdldEJsYWNrTGlzdFJzcBIRCgllcnJvckNvZGUYASABKAUSSQoJYmxhY2tM",
          "aXN0GAIgAygLMjYucm9tc2cuR3VpbGRWb2ljZUNoYW5uZWxHZXRCbGFja0xp",
          "c3RSc3AuQmxhY2tMaXN0RW50cnkaMAoOQmxhY2tMaXN0RW50cnkSCwoDa2V5",
          "GAEgASgDEg0KBXZhbHVlGAIgASgDOgI4ASJXCiRHdWlsZFZvaWNlQ2hhbm5l",
          "bFNwZWFrUGVybWlzc2lvbkl0ZW0SFgoOdGFyZ2V0UGxheWVySWQYASABKAMS",
          "FwoPZ3JhbnRQZXJtaXNzaW9uGAIgASgIIrcBCiZHdWlsZFZvaWNlQ2hhbm5l",
          "bFNldFNwZWFrUGVybWlzc2lvblJlcRIUCgxjaGFubmVsSW5kZXgYASABKAUS",
          "RAoPcGVybWlzc2lvbkl0ZW1zGAIgAygLMisucm9tc2cuR3VpbGRWb2ljZUNo",
          "YW5uZWxTcGVha1Blcm1pc3Npb25JdGVtEjEKCXNwZWFrTW9kZRgDIAEoDjIe",
          "LnJvbXNnLkd1aWxkU3BlYWtBdXRob3JpdHlUeXBlIjsKJkd1aWxkVm9pY2VD",
          "aGFubmVsU2V0U3BlYWtQZXJtaXNzaW9uUnNwEhEKCWVycm9yQ29kZRgBIAEo",
          "BSInCiVHdWlsZFZvaWNlQ2hhbm5lbEdldEFsbE1lbWJlckNvdW50UmVxImwK",
          "JUd1aWxkVm9pY2VDaGFubmVsR2V0QWxsTWVtYmVyQ291bnRSc3ASEQoJZXJy",
          "b3JDb2RlGAEgASgFEjAKDWNoYW5uZWxDb3VudHMYAiADKAsyGS5yb21zZy5D",
          "aGFubmVsTWVtYmVyQ291bnQiaAodR3VpbGRWb2ljZUNoYW5uZWxVcGRhdGVO",
          "b3RpZnkSFAoMY2hhbm5lbEluZGV4GAEgASgFEjEKC2NoYW5uZWxJbmZvGAIg",
          "ASgLMhwucm9tc2cuR3VpbGRWb2ljZUNoYW5uZWxJbmZvIl0KI0d1aWxkVm9p",
          "Y2VDaGFubmVsTWVtYmVyQ2hhbmdlTm90aWZ5EhQKDGNoYW5uZWxJbmRleBgB",
          "IAEoBRIQCghwbGF5ZXJJZBgCIAEoAxIOCgZpc0pvaW4YBCABKAgiNQodR3Vp",
          "bGRWb2ljZUNoYW5uZWxLaWNrZWROb3RpZnkSFAoMY2hhbm5lbEluZGV4GAEg",
          "ASgFInEKJkd1aWxkVm9pY2VDaGFubmVsU3BlYWtNb2RlQ2hhbmdlTm90aWZ5",
          "EhQKDGNoYW5uZWxJbmRleBgBIAEoBRIxCglzcGVha01vZGUYAiABKA4yHi5y",
          "b21zZy5HdWlsZFNwZWFrQXV0aG9yaXR5VHlwZSJpChxHdWlsZFZvaWNlQ2hh",
          "bm5lbEFwcGx5Tm90aWZ5EhQKDGNoYW5uZWxJbmRleBgBIAEoBRIQCghwbGF5",
          "ZXJJZBgCIAEoAxIOCgZyZWFzb24YAyABKAkSEQoJYXBwbHlUaW1lGAQgASgD",
          "IksKIkd1aWxkVm9pY2VDaGFubmVsQXBwbHlSZXN1bHROb3RpZnkSFAoMY2hh",
          "bm5lbEluZGV4GAEgASgFEg8KB2lzQWdyZWUYAiABKAgiZwomR3VpbGRWb2lj",
          "ZUNoYW5uZWxTcGVha1Blcm1pc3Npb25Ob3RpZnkSFAoMY2hhbm5lbEluZGV4",
          "GAEgASgFEhAKCHBsYXllcklkGAIgASgDEhUKDWhhc1Blcm1pc3Npb24YAyAB",
          "KAgiZgodR3VpbGRWb2ljZUNoYW5uZWxJbnZpdGVOb3RpZnkSFAoMY2hhbm5l",
          "bEluZGV4GAEgASgFEhcKD2ludml0ZXJQbGF5ZXJJZBgCIAEoAxIWCg50aW1l",
          "b3V0U2Vjb25kcxgDIAEoBSJnCiVHdWlsZFZvaWNlQ2hhbm5lbEludml0ZVJl",
          "c3BvbnNlTm90aWZ5EhQKDGNoYW5uZWxJbmRleBgBIAEoBRIWCg50YXJnZXRQ",
          "bGF5ZXJJZBgCIAEoAxIQCghpc0FjY2VwdBgDIAEoCCLQAQoVR3VpbGRWb2lj",
          "ZUNoYW5uZWxJbmZvEhQKDGNoYW5uZWxJbmRleBgBIAEoBRIxCglzcGVha01v",
          "ZGUYAiABKA4yHi5yb21zZy5HdWlsZFNwZWFrQXV0aG9yaXR5VHlwZRIvCgdt",
          "ZW1iZXJzGAMgAygLMh4ucm9tc2cuR3VpbGRWb2ljZUNoYW5uZWxNZW1iZXIS",
          "IwoJYXBwbHlMaXN0GAQgAygLMhAucm9tc2cuQXBwbHlJbmZvEhgKEHRvdGFs",
          "TWVtYmVyQ291bnQYBSABKAUiWQoXR3VpbGRWb2ljZUNoYW5uZWxNZW1iZXIS",
          "EAoIcGxheWVySWQYASABKAMSEAoIam9pblRpbWUYAiABKAMSGgoSaGFzU3Bl",
          "YWtQZXJtaXNzaW9uGAMgASgIIkAKCUFwcGx5SW5mbxIQCghwbGF5ZXJJZBgB",
          "IAEoAxIOCgZyZWFzb24YAiABKAkSEQoJYXBwbHlUaW1lGAMgASgDIj8KEkNo",
          "YW5uZWxNZW1iZXJDb3VudBIUCgxjaGFubmVsSW5kZXgYASABKAUSEwoLbWVt",
          "YmVyQ291bnQYAiABKAUqXgoXR3VpbGRTcGVha0F1dGhvcml0eVR5cGUSIAoc",
          "R3VpbGRTcGVha0F1dGhvcml0eVR5cGVfRnJlZRAAEiEKHUd1aWxkU3BlYWtB",
          "dXRob3JpdHlUeXBlX09yZGVyEAFiBnByb3RvMw=="));
    // The arguments are the descriptor bytes, the imported files' descriptors and the CLR binding
    // table. The table's first array lists GuildSpeakAuthorityType as the only enum, and its null
    // means no extensions. Each nested entry pairs a message class with its parser and property
    // names, matched by position: the Nth entry binds the Nth message, and the Nth name binds that
    // message's Nth field. GuildVoiceChannelData's seven names must therefore keep its field
    // order. A null name list, as for GuildVoiceGetNotInCdPlayerReq, binds no properties. Arrays
    // of nulls, like GuildVoiceAllData's two, stand for nested types without a class of their own.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.GuildSpeakAuthorityType), }, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelMemberData), global::Romsg.GuildVoiceChannelMemberData.Parser, new[]{ "PlayerId", "JoinTime" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceInviteState), global::Romsg.GuildVoiceInviteState.Parser, new[]{ "PlayerId", "LastInviteTime", "RejectInviteUntil" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceApplyInfo), global::Romsg.GuildVoiceApplyInfo.Parser, new[]{ "PlayerId", "Reason", "ApplyTime" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceAllData), global::Romsg.GuildVoiceAllData.Parser, new[]{ "VoiceChannels", "MemberVoiceStates" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelData), global::Romsg.GuildVoiceChannelData.Parser, new[]{ "ChannelIndex", "BlackList", "CurrentMembers", "SpeakMode", "SpeakerList", "ApplyList", "CreateTime" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelJoinReq), global::Romsg.GuildVoiceChannelJoinReq.Parser, new[]{ "ChannelIndex" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelJoinRsp), global::Romsg.GuildVoiceChannelJoinRsp.Parser, new[]{ "ErrorCode", "ChannelInfo" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelLeaveReq), global::Romsg.GuildVoiceChannelLeaveReq.Parser, new[]{ "ChannelIndex" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelLeaveRsp), global::Romsg.GuildVoiceChannelLeaveRsp.Parser, new[]{ "ErrorCode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelSetSpeakModeReq), global::Romsg.GuildVoiceChannelSetSpeakModeReq.Parser, new[]{ "ChannelIndex", "SpeakMode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelSetSpeakModeRsp), global::Romsg.GuildVoiceChannelSetSpeakModeRsp.Parser, new[]{ "ErrorCode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelApplyMicReq), global::Romsg.GuildVoiceChannelApplyMicReq.Parser, new[]{ "ChannelIndex", "Reason" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelApplyMicRsp), global::Romsg.GuildVoiceChannelApplyMicRsp.Parser, new[]{ "ErrorCode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelHandleApplyReq), global::Romsg.GuildVoiceChannelHandleApplyReq.Parser, new[]{ "ChannelIndex", "TargetPlayerId", "IsAgree" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelHandleApplyRsp), global::Romsg.GuildVoiceChannelHandleApplyRsp.Parser, new[]{ "ErrorCode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelKickPlayerReq), global::Romsg.GuildVoiceChannelKickPlayerReq.Parser, new[]{ "ChannelIndex", "TargetPlayerId" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelKickPlayerRsp), global::Romsg.GuildVoiceChannelKickPlayerRsp.Parser, new[]{ "ErrorCode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelUnbanPlayerReq), global::Romsg.GuildVoiceChannelUnbanPlayerReq.Parser, new[]{ "ChannelIndex", "TargetPlayerId" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelUnbanPlayerRsp), global::Romsg.GuildVoiceChannelUnbanPlayerRsp.Parser, new[]{ "ErrorCode", "TargetPlayerId" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelInviteReq), global::Romsg.GuildVoiceChannelInviteReq.Parser, new[]{ "ChannelIndex", "TargetPlayerIds" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelInviteFailedPlayer), global::Romsg.GuildVoiceChannelInviteFailedPlayer.Parser, new[]{ "PlayerId", "ErrorCode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelInviteRsp), global::Romsg.GuildVoiceChannelInviteRsp.Parser, new[]{ "ErrorCode", "PlayersResult" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelInviteResponseReq), global::Romsg.GuildVoiceChannelInviteResponseReq.Parser, new[]{ "ChannelIndex", "IsAccept", "RejectAll", "InviteUserId" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelInviteResponseRsp), global::Romsg.GuildVoiceChannelInviteResponseRsp.Parser, new[]{ "ErrorCode", "ChannelInfo" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelGetInviteStatesReq), global::Romsg.GuildVoiceChannelGetInviteStatesReq.Parser, new[]{ "ChannelIndex" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelGetInviteStatesRsp), global::Romsg.GuildVoiceChannelGetInviteStatesRsp.Parser, new[]{ "ErrorCode", "ChannelIndex", "MemberVoiceStates" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceTypeDownMessageReq), global::Romsg.GuildVoiceTypeDownMessageReq.Parser, new[]{ "Type", "ChannelId" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceTypeDownMessageResp), global::Romsg.GuildVoiceTypeDownMessageResp.Parser, new[]{ "ErrorCode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceGetNotInCdPlayerReq), global::Romsg.GuildVoiceGetNotInCdPlayerReq.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceGetNotInCdPlayerResp), global::Romsg.GuildVoiceGetNotInCdPlayerResp.Parser, new[]{ "ErrorCode", "UserIds" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelGetBlackListReq), global::Romsg.GuildVoiceChannelGetBlackListReq.Parser, new[]{ "ChannelIndex" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelGetBlackListRsp), global::Romsg.GuildVoiceChannelGetBlackListRsp.Parser, new[]{ "ErrorCode", "BlackList" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelSpeakPermissionItem), global::Romsg.GuildVoiceChannelSpeakPermissionItem.Parser, new[]{ "TargetPlayerId", "GrantPermission" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelSetSpeakPermissionReq), global::Romsg.GuildVoiceChannelSetSpeakPermissionReq.Parser, new[]{ "ChannelIndex", "PermissionItems", "SpeakMode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelSetSpeakPermissionRsp), global::Romsg.GuildVoiceChannelSetSpeakPermissionRsp.Parser, new[]{ "ErrorCode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelGetAllMemberCountReq), global::Romsg.GuildVoiceChannelGetAllMemberCountReq.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelGetAllMemberCountRsp), global::Romsg.GuildVoiceChannelGetAllMemberCountRsp.Parser, new[]{ "ErrorCode", "ChannelCounts" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelUpdateNotify), global::Romsg.GuildVoiceChannelUpdateNotify.Parser, new[]{ "ChannelIndex", "ChannelInfo" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelMemberChangeNotify), global::Romsg.GuildVoiceChannelMemberChangeNotify.Parser, new[]{ "ChannelIndex", "PlayerId", "IsJoin" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelKickedNotify), global::Romsg.GuildVoiceChannelKickedNotify.Parser, new[]{ "ChannelIndex" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelSpeakModeChangeNotify), global::Romsg.GuildVoiceChannelSpeakModeChangeNotify.Parser, new[]{ "ChannelIndex", "SpeakMode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelApplyNotify), global::Romsg.GuildVoiceChannelApplyNotify.Parser, new[]{ "ChannelIndex", "PlayerId", "Reason", "ApplyTime" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelApplyResultNotify), global::Romsg.GuildVoiceChannelApplyResultNotify.Parser, new[]{ "ChannelIndex", "IsAgree" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelSpeakPermissionNotify), global::Romsg.GuildVoiceChannelSpeakPermissionNotify.Parser, new[]{ "ChannelIndex", "PlayerId", "HasPermission" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelInviteNotify), global::Romsg.GuildVoiceChannelInviteNotify.Parser, new[]{ "ChannelIndex", "InviterPlayerId", "TimeoutSeconds" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelInviteResponseNotify), global::Romsg.GuildVoiceChannelInviteResponseNotify.Parser, new[]{ "ChannelIndex", "TargetPlayerId", "IsAccept" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelInfo), global::Romsg.GuildVoiceChannelInfo.Parser, new[]{ "ChannelIndex", "SpeakMode", "Members", "ApplyList", "TotalMemberCount" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelMember), global::Romsg.GuildVoiceChannelMember.Parser, new[]{ "PlayerId", "JoinTime", "HasSpeakPermission" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ApplyInfo), global::Romsg.ApplyInfo.Parser, new[]{ "PlayerId", "Reason", "ApplyTime" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChannelMemberCount), global::Romsg.ChannelMemberCount.Parser, new[]{ "ChannelIndex", "MemberCount" }, null, null, null, null)
        }));
  }
  #endregion
}

}
#endregion Designer generated code
