#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

/// <summary>
/// Holds no per-instance state; the only state is the shared descriptor field, which the static
/// constructor writes once.
/// </summary>
public static class MGLoginReflection {
  #region Descriptor

  /// <summary>
  /// Written once by the static constructor and read-only afterwards, so every reader shares the
  /// same descriptor instance.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Reading this property is what triggers the static constructor, so the returned descriptor is
  /// always fully built rather than null.
  /// </summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }

  /// <summary>
  /// The runtime runs this type initializer once, before Descriptor is first read, and blocks other
  /// threads until it finishes. If any step throws, the class becomes unusable for the rest of the
  /// process, because later accesses raise TypeInitializationException.
  /// </summary>
  static MGLoginReflection() {
    // The fragments are concatenated and then decoded as one unit, because splitting them only
    // keeps source lines short and a fragment on its own is not valid. The resulting bytes are a
    // serialized descriptor, so changing any character breaks parsing or alters the message
    // schema.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
            "Cg5NR19Mb2dpbi5wcm90bxIFcm9tc2caD01HX0NvbW1vbi5wcm90bxoLTUdf",
            "REIucHJvdG8aEUZpZWxkT3B0aW9uLnByb3RvIucCChlBY2NvdW50TG9naW5D",
            "cmVhdGVSb2xlUmVxEg0KBXRva2VuGAEgASgJEhAKCHJlZ2lvbklEGAIgASgF",
            "Eg4KBmFyZWFJZBgDIAEoBRIOCgZjYXJlZXIYBCABKAUSEAoIcm9sZU5hbWUY",
            "BSABKAkSDwoHYWNjb3VudBgGIAEoCRILCgNzZXgYByABKAUSEwoLYWNjb3Vu",
            "dE5pY2sYCCABKAkSEAoIZGV2aWNlSWQYCSABKAkSEwoLZXZlbnRMaWZlSWQY",
            "CiABKAkSEAoIY2xpZW50SXAYCyABKAkSRgoLYXBwZWFyYW5jZXMYDCADKAsy",
            "MS5yb21zZy5BY2NvdW50TG9naW5DcmVhdGVSb2xlUmVxLkFwcGVhcmFuY2Vz",
            "RW50cnkSDwoHY291bnRyeRgNIAEoCRoyChBBcHBlYXJhbmNlc0VudHJ5EgsK",
            "A2tleRgBIAEoBRINCgV2YWx1ZRgCIAEoBToCOAEi1AEKGkFjY291bnRMb2dp",
            "bkNyZWF0ZVJvbGVSZXNwEg4KBnJlc3VsdBgBIAEoBRIpCgxyb2xlQmFzZUlu",
            "Zm8YAiABKAsyEy5yb21zZy5Sb2xlQmFzZUluZm8SRwoLYXBwZWFyYW5jZXMY",
            "AyADKAsyMi5yb21zZy5BY2NvdW50TG9naW5DcmVhdGVSb2xlUmVzcC5BcHBl",
            "YXJhbmNlc0VudHJ5GjIKEEFwcGVhcmFuY2VzRW50cnkSCwoDa2V5GAEgASgF",
            "Eg0KBXZhbHVlGAIgASgFOgI4ASK8AQoZQWNjb3VudExvZ2luU2VsZWN0Um9s",
            "ZVJlcRINCgV0b2tlbhgBIAEoCRIOCgZhcmVhSWQYAiABKAUSCgoCaWQYAyAB",
            "KAMSDwoHYWNjb3VudBgEIAEoCRITCgthY2NvdW50TmljaxgFIAEoCRIQCghk",
            "ZXZpY2VJZBgGIAEoCRITCgtldmVudExpZmVJZBgHIAEoCRIQCghjbGllbnRJ",
            "cBgIIAEoCRIVCg1jbGllbnRTREtJbmZvGAkgASgMIp0BChpBY2NvdW50TG9n",
            "aW5TZWxlY3RSb2xlUmVzcBIOCgZyZXN1bHQYASABKAUSJQoKcm9sZUFzc2V0",
            "cxgCIAEoCzIRLnJvbXNnLlJvbGVBc3NldHMSFwoPcmVjb25uZWN0X3Rva2Vu",
            "GAMgASgJEhQKDHByb3RvVmVyc2lvbhgEIAEoBRIZChFwcm90b192ZXJzaW9u",
            "X3N0chgFIAEoCSISChBQcmVTd2l0Y2hSb2xlUmVxIiMKEVByZVN3aXRjaFJv",
            "bGVSZXNwEg4KBnJlc3VsdBgBIAEoBSKyAQoUQWNjb3VudERlbGV0ZVJvbGVS",
            "ZXESDQoFdG9rZW4YASABKAkSDgoGYXJlYUlkGAIgASgFEgoKAmlkGAMgASgD",
            "Eg8KB2FjY291bnQYBCABKAkSEAoIaXNDYW5jZWwYBSABKAgSEwoLYWNjb3Vu",
            "dE5pY2sYBiABKAkSEAoIZGV2aWNlSWQYByABKAkSEwoLZXZlbnRMaWZlSWQY",
            "CCABKAkSEAoIY2xpZW50SXAYCSABKAkiJwoVQWNjb3VudERlbGV0ZVJvbGVS",
            "ZXNwEg4KBnJlc3VsdBgBIAEoBSIsCgRQaW5nEhMKC3N0ckRlYnVnVGFnGAEg",
            "ASgJEg8KB2FjY291bnQYAiABKAkiTAoEUG9uZxIUCgxzZXJ2ZXJUaW1lTXMY",
            "ASABKAQSEwoLc3RyRGVidWdUYWcYAiABKAkSGQoRc2NlbmVTZXJ2ZXJUaW1l",
            "TXMYAyABKAQibgoVVXNlckxvZ2luUmVjb25uZWN0UmVxEg4KBnJvbGVJRBgB",
            "IAEoAxINCgV0b2tlbhgCIAEoCRIOCgZhcmVhSUQYAyABKAUSDwoHYWNjb3Vu",
            "dBgEIAEoCRIVCg1jbGllbnRTZXNzaW9uGAUgASgJInsKFVVzZXJMb2dpblJl",
            "Y29ubmVjdFJzcBIOCgZyZXN1bHQYASABKAUSDgoGcm9sZUlEGAIgASgDEg8K",
            "B2FjY291bnQYAyABKAkSEAoIbmV3VG9rZW4YBCABKAkSDgoGYXJlYUlEGAUg",
            "ASgFEg8KB3NjZW5lSWQYBiABKAMipgIKEU9ubGluZUFjY291bnRJbmZvEg8K",
            "B2FjY291bnQYASABKAkSEgoKcmVjb25Ub2tlbhgCIAEoCRIWCgljdXJSb2xl",
            "SUQYAyABKARIAIgBARIWCglzY2VuZU5vZGUYBCABKAlIAYgBARIaCg1jbGll",
            "bnRTZXNzaW9uGAUgASgJSAKIAQESLQoOcm9sZVNjZW5lU3RhdGUYBiABKA4y",
            "FS5yb21zZy5Sb2xlU2NlbmVTdGF0ZRISCgpzdGF0ZU1vZFRzGAcgASgDEi8K",
            "D3N3aXRjaFNjZW5lSW5mbxgIIAEoCzIWLnJvbXNnLlN3aXRjaFNjZW5lSW5m",
            "b0IMCgpfY3VyUm9sZUlEQgwKCl9zY2VuZU5vZGVCEAoOX2NsaWVudFNlc3Np",
            "b24ieQoPU3dpdGNoU2NlbmVJbmZvEjIKDnNvdXJjZUxvY2F0aW9uGAEgASgL",
            "Mhoucm9tc2cuUGxheWVyU2NlbmVMb2NhdGlvbhIyCg50YXJnZXRMb2NhdGlv",
            "bhgCIAEoCzIaLnJvbXNnLlBsYXllclNjZW5lTG9jYXRpb24iRQoVT25saW5l",
            "Q2xpZW50SGVhcnRSZXNwEiwKB2FsbEluZm8YASABKAsyGy5yb21zZy5Pbmxp",
            "bmVTdGF0dUNoYW5nZU50ZiJRCg5vbmxpbmVCYXNlSW5mbxIQCghwbGF5ZXJJ",
            "ZBgBIAEoAxIOCgZhcmVhSWQYAiABKAUSDQoFbGV2ZWwYAyABKAUSDgoGY2Fy",
            "ZWVyGAQgASgFIqMCChRPbmxpbmVTdGF0dUNoYW5nZU50ZhIRCglvZmZsaW5l",
            "SWQYASADKAMSEAoIb25saW5lSWQYAiADKAMSEwoLYWxsT25saW5lSWQYAyAD",
            "KAMSOwoKY2hhbmdlVHlwZRgEIAEoDjInLnJvbXNnLk9ubGluZVN0YXR1Q2hh",
            "bmdlTnRmLmVDaGFuZ2VUeXBlEhMKC3RhckVudGl0eUlkGAUgASgDEi0KDm9u",
            "bGluZUJhc2VEYXRhGAYgAygLMhUucm9tc2cub25saW5lQmFzZUluZm8iUAoL",
            "ZUNoYW5nZVR5cGUSFAoQZUNoYW5nZVR5cGVfTm9uZRAAEhYKEmVDaGFuZ2VU",
            "eXBlX0NoYW5nZRABEhMKD2VDaGFuZ2VUeXBlX0FsbBACIh8KDkNsaWVudEVu",
            "dGVyUmVzEg0KBW5ld0x2GAEgASgDKjUKCkVRdWV1ZVR5cGUSEQoNRVF1ZXVl",
            "VHlwZU1pbhAAEhQKD0VRdWV1ZVR5cGVMb2dpbhDpB2IGcHJvdG8z"));
    // The dependency array reads the Descriptor of each imported file, which first forces those
    // classes to build their own descriptors. The type-info tree is matched by position:
    // EQueueType is the top-level enum, and the message entries follow the descriptor's message
    // order. Each name list follows that message's field order, so reordering either one binds
    // properties to the wrong fields. PreSwitchRoleReq passes null names because it has no fields.
    // The two role-creation messages list one null nested type, the form used for the map entry
    // behind Appearances. OnlineAccountInfo also names three oneof properties.
    // OnlineStatuChangeNtf registers its nested eChangeType enum.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { MGCommonReflection.Descriptor, MGDBReflection.Descriptor, FieldOptionReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.EQueueType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AccountLoginCreateRoleReq), global::Romsg.AccountLoginCreateRoleReq.Parser, new[]{ "Token", "RegionID", "AreaId", "Career", "RoleName", "Account", "Sex", "AccountNick", "DeviceId", "EventLifeId", "ClientIp", "Appearances", "Country" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AccountLoginCreateRoleResp), global::Romsg.AccountLoginCreateRoleResp.Parser, new[]{ "Result", "RoleBaseInfo", "Appearances" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AccountLoginSelectRoleReq), global::Romsg.AccountLoginSelectRoleReq.Parser, new[]{ "Token", "AreaId", "Id", "Account", "AccountNick", "DeviceId", "EventLifeId", "ClientIp", "ClientSDKInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AccountLoginSelectRoleResp), global::Romsg.AccountLoginSelectRoleResp.Parser, new[]{ "Result", "RoleAssets", "ReconnectToken", "ProtoVersion", "ProtoVersionStr" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PreSwitchRoleReq), global::Romsg.PreSwitchRoleReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PreSwitchRoleResp), global::Romsg.PreSwitchRoleResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AccountDeleteRoleReq), global::Romsg.AccountDeleteRoleReq.Parser, new[]{ "Token", "AreaId", "Id", "Account", "IsCancel", "AccountNick", "DeviceId", "EventLifeId", "ClientIp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AccountDeleteRoleResp), global::Romsg.AccountDeleteRoleResp.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.Ping), global::Romsg.Ping.Parser, new[]{ "StrDebugTag", "Account" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.Pong), global::Romsg.Pong.Parser, new[]{ "ServerTimeMs", "StrDebugTag", "SceneServerTimeMs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UserLoginReconnectReq), global::Romsg.UserLoginReconnectReq.Parser, new[]{ "RoleID", "Token", "AreaID", "Account", "ClientSession" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.UserLoginReconnectRsp), global::Romsg.UserLoginReconnectRsp.Parser, new[]{ "Result", "RoleID", "Account", "NewToken", "AreaID", "SceneId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OnlineAccountInfo), global::Romsg.OnlineAccountInfo.Parser, new[]{ "Account", "ReconToken", "CurRoleID", "SceneNode", "ClientSession", "RoleSceneState", "StateModTs", "SwitchSceneInfo" }, new[]{ "CurRoleID", "SceneNode", "ClientSession" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SwitchSceneInfo), global::Romsg.SwitchSceneInfo.Parser, new[]{ "SourceLocation", "TargetLocation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OnlineClientHeartResp), global::Romsg.OnlineClientHeartResp.Parser, new[]{ "AllInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.onlineBaseInfo), global::Romsg.onlineBaseInfo.Parser, new[]{ "PlayerId", "AreaId", "Level", "Career" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OnlineStatuChangeNtf), global::Romsg.OnlineStatuChangeNtf.Parser, new[]{ "OfflineId", "OnlineId", "AllOnlineId", "ChangeType", "TarEntityId", "OnlineBaseData" }, null, new[]{ typeof(global::Romsg.OnlineStatuChangeNtf.Types.eChangeType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ClientEnterRes), global::Romsg.ClientEnterRes.Parser, new[]{ "NewLv" }, null, null, null, null)
          }));
  }
  #endregion

}

}
#endregion Designer generated code
