/*
 * Builds, once per process, the protobuf file descriptor for seven Romsg "Increment" message types
 * and exposes it through the read-only Descriptor property. The static constructor first decodes
 * an embedded serialized descriptor. It then links that descriptor to the descriptors of the files
 * it imports and attaches each message's CLR class and parser, so that reflection can map
 * descriptor fields to C# properties. Reading Descriptor triggers that constructor, which in turn
 * reads every imported file's Descriptor, so each dependency is fully built before this one. No
 * other state is shared, and callers need no particular call order.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGPack_Increment.proto</summary>
  public static partial class MGPackIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MGPack_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field that the static constructor assigns. C# runs the static constructor
      // before the first access to any static member, so a caller can never read this property
      // before the field is set. If the constructor threw, for example on bad Base64 or a
      // dependency mismatch, this property never returns null. Every access then raises
      // TypeInitializationException, wrapping the original failure, for the rest of the process.
      get { return descriptor; }
    }
    /// <summary>
    /// Written exactly once, as the last step of the static constructor, and never reassigned
    /// afterwards. It holds the single file-level descriptor to which the seven message classes
    /// registered in the constructor are bound. Its message order follows the serialized bytes, not
    /// the order of this file's text.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The constructor runs two steps that depend on each other and must stay in this order: it
    /// decodes the bytes, then builds the descriptor from them. The runtime runs a static
    /// constructor at most once per application domain. Its type-initialization lock makes
    /// concurrent first readers wait for that single run rather than build the descriptor twice.
    /// Any exception thrown here leaves the type permanently unusable in that process.
    /// </summary>
    static MGPackIncrementReflection() {
      // Joins the pieces with no separator and decodes them as one Base64 text. The split into
      // lines is therefore only for source layout: pieces may be re-wrapped freely as long as the
      // joined string stays identical. Every four characters become three bytes, so a 60-character
      // piece adds 45 bytes, and the final 8-character piece ending in one '=' adds 5. A changed
      // character or wrong padding makes FromBase64String throw FormatException, which then fails
      // type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdNR19QYWNrX0luY3JlbWVudC5wcm90bxIFcm9tc2caDkFQSUVycm9yLnBy",
            "b3RvGhRjbGllbnQyc2VydmljZS5wcm90bxoRRmllbGRPcHRpb24ucHJvdG8a",
            "DUdNX0NoYXQucHJvdG8aFE1HX0FjaGlldmVtZW50LnByb3RvGhFNR19BY3Rp",
            "dml0eS5wcm90bxoSTUdfQWR2ZW50dXJlLnByb3RvGhdNR19BZHZlbnR1cmVH",
            "cm91cC5wcm90bxoMTUdfQUZLLnByb3RvGhNNR19BcmVhQ29uY3VyLnByb3Rv",
            "GhBNR19BdWN0aW9uLnByb3RvGhBNR19CYXJyb29tLnByb3RvGg1NR19CYXNl",
            "LnByb3RvGhBNR19CYXNlTWdyLnByb3RvGhBNR19CbHVlRGJnLnByb3RvGhJN",
            "R19Ccm9hZENhc3QucHJvdG8aDU1HX0NhcmQucHJvdG8aFk1HX0NhcmVlclNw",
            "ZWNpYWwucHJvdG8aDU1HX0NlbGwucHJvdG8aEE1HX0NlbGxNZ3IucHJvdG8a",
            "DU1HX0NoYXQucHJvdG8aEE1HX0NoaWNrZW4ucHJvdG8aD01HX0NvbW1vbi5w",
            "cm90bxoLTUdfREIucHJvdG8aD01HX0RlZmluZS5wcm90bxoVTUdfRHJhZ29u",
            "SXNsYW5kLnByb3RvGhBNR19EdW5nZW9uLnByb3RvGg9NR19FbWJsZW0ucHJv",
            "dG8aEk1HX0Vtb2ppUGxheS5wcm90bxoPTUdfRW50aXR5LnByb3RvGhJNR19F",
            "cXVpcG1lbnQucHJvdG8aE01HX0ZpcnN0SGVhcnQucHJvdG8aFU1HX0ZseWlu",
            "Z0RyYWdvbi5wcm90bxoPTUdfRnJpZW5kLnByb3RvGhFNR19GdW5jdGlvbi5w",
            "cm90bxoQTUdfR2F0ZXdheS5wcm90bxoOTUdfR2VucmUucHJvdG8aFE1HX0ds",
            "b2JhbENhY2hlLnByb3RvGg5NR19HdWlkZS5wcm90bxoOTUdfR3VpbGQucHJv",
            "dG8aGU1HX0d1aWxkQmxhY2tNYXJrZXQucHJvdG8aFk1HX0d1aWxkQ2FtcEZp",
            "cmUucHJvdG8aIU1HX0d1aWxkRHJhY3VsYVdlZGRpbmdfSW5pdC5wcm90bxoc",
            "TUdfR3VpbGREcmFjdWxhV2VkZGluZy5wcm90bxoUTUdfR3VpbGRMZWFndWUu",
            "cHJvdG8aGk1HX0d1aWxkVm9pY2VDaGFubmVsLnByb3RvGhVNR19IZXJvaWNT",
            "cGlyaXQucHJvdG8aF01HX0hpZGRlblRyZWFzdXJlLnByb3RvGg1NR19JRElQ",
            "LnByb3RvGhlNR19JRElQU2VyaWFsTnVtYmVyLnByb3RvGhFNR19JbnRlcmFj",
            "dC5wcm90bxoaTUdfTGVhZGVyQm9hcmRDbGllbnQucHJvdG8aEE1HX0xpYnJh",
            "cnkucHJvdG8aEE1HX0xpZmVqb2IucHJvdG8aDk1HX0xvZ2luLnByb3RvGhBN",
            "R19Mb3R0ZXJ5LnByb3RvGg1NR19NYWlsLnByb3RvGhBNR19NYXBEYXRhLnBy",
            "b3RvGg5NR19NYXRjaC5wcm90bxoOTUdfTW91bnQucHJvdG8aDk1HX01vdmVy",
            "LnByb3RvGhVNR19NdWx0aUR1bmdlb24ucHJvdG8aDE1HX01WUC5wcm90bxoU",
            "TUdfTmV3QWN0aXZpdHkucHJvdG8aDU1HX1BhY2sucHJvdG8aEE1HX1BhcmFn",
            "b24ucHJvdG8aDE1HX1BheS5wcm90bxoRTUdfUGVyc29uYWwucHJvdG8aDE1H",
            "X1BldC5wcm90bxoPTUdfUGxheWVyLnByb3RvGh1NR19QbGF5ZXJPZmZsaW5l",
            "TWVzc2FnZS5wcm90bxoTTUdfUGxheU1ldGhvZC5wcm90bxoTTUdfUGxvdEFj",
            "dGluZy5wcm90bxoTTUdfUHVibGljQ2hhdC5wcm90bxoVTUdfUHVibGljU2Vy",
            "dmVyLnByb3RvGhhNR19SYWluYm93S29pX0luaXQucHJvdG8aFU1HX1JlbGF0",
            "aW9uc2hpcC5wcm90bxoOTUdfU2NlbmUucHJvdG8aFE1HX1NjZW5lU3RyZWFt",
            "LnByb3RvGg9NR19TZWFzb24ucHJvdG8aE01HX1NlYXNvblBhZ2UucHJvdG8a",
            "FU1HX1NlYXNvblJlZmluZS5wcm90bxoVTUdfU2Vhc29uVGFsZW50LnByb3Rv",
            "GhhNR19TZXJ2ZXJDbGllbnRNc2cucHJvdG8aEE1HX1NldHRpbmcucHJvdG8a",
            "DU1HX1Nob3AucHJvdG8aDk1HX1NpZWdlLnByb3RvGg5NR19Ta2lsbC5wcm90",
            "bxoUTUdfU2tpbGxHcm93dGgucHJvdG8aFU1HX1NvY2lhbE91dGZpdC5wcm90",
            "bxoWTUdfU3BlY2lhbEVmZmVjdC5wcm90bxoVTUdfU3RhZ2VSZXdhcmRzLnBy",
            "b3RvGg9NR19TdGFsbHMucHJvdG8aDk1HX1N0YXRlLnByb3RvGhNNR19TdGF0",
            "aXN0aWNzLnByb3RvGhRNR19TdG9yYWdlSG9sZS5wcm90bxoNTUdfVGFzay5w",
            "cm90bxoNTUdfVGVhbS5wcm90bxoZTUdfVGVycml0b3J5QXVjdGlvbi5wcm90",
            "bxoWTUdfVGVycml0b3J5V2Fycy5wcm90bxoRTUdfVGhyZWVEYXkucHJvdG8a",
            "Dk1HX1RpdGxlLnByb3RvGg5NR19Ub3RlbS5wcm90bxoUTUdfVHJhZGVDZW50",
            "ZXIucHJvdG8aFE1HX1RyYWRlTWFya2V0LnByb3RvGhFNR19UcmFpbmluZy5w",
            "cm90bxoUTUdfVHJhbnNBY3Rpb24ucHJvdG8aE01HX1R5cGVXcml0ZXIucHJv",
            "dG8aEU1HX1dhcmRSb2JlLnByb3RvGhlNR19Xb3JsZEV4cGxvcmF0aW9uLnBy",
            "b3RvGg1NR19ab25lLnByb3RvIp0DCh1BdXRvRGVjb21wb3NlU2V0dGluZ0lu",
            "Y3JlbWVudBJUChB0YWJPcHRpb25TZXR0aW5nGAogAygLMjoucm9tc2cuQXV0",
            "b0RlY29tcG9zZVNldHRpbmdJbmNyZW1lbnQuVGFiT3B0aW9uU2V0dGluZ0Vu",
            "dHJ5GqcBCh50YWJPcHRpb25TZXR0aW5nRmllbGRJbmNyZW1lbnQSMQoDYWxs",
            "GAEgASgLMiIucm9tc2cuSXRlbUF1dG9EZWNvbXBvc2VTZXR0aW5nUmVxSAAS",
            "OgoDaW5jGAIgASgLMisucm9tc2cuSXRlbUF1dG9EZWNvbXBvc2VTZXR0aW5n",
            "UmVxSW5jcmVtZW50SAASDQoDZGVsGAMgASgISABCBwoFdmFsdWUafAoVVGFi",
            "T3B0aW9uU2V0dGluZ0VudHJ5EgsKA2tleRgBIAEoBRJSCgV2YWx1ZRgCIAEo",
            "CzJDLnJvbXNnLkF1dG9EZWNvbXBvc2VTZXR0aW5nSW5jcmVtZW50LnRhYk9w",
            "dGlvblNldHRpbmdGaWVsZEluY3JlbWVudDoCOAEiwQMKJEl0ZW1BdXRvRGVj",
            "b21wb3NlU2V0dGluZ1JlcUluY3JlbWVudBISCgV0YWJJZBgKIAEoBUgAiAEB",
            "ElUKDW9wdGlvblNldHRpbmcYFCADKAsyPi5yb21zZy5JdGVtQXV0b0RlY29t",
            "cG9zZVNldHRpbmdSZXFJbmNyZW1lbnQuT3B0aW9uU2V0dGluZ0VudHJ5EhMK",
            "BmlzT3BlbhgeIAEoCEgBiAEBGoQBChtvcHRpb25TZXR0aW5nRmllbGRJbmNy",
            "ZW1lbnQSIQoDYWxsGAEgASgLMhIucm9tc2cuT3B0aW9uR3JvdXBIABIqCgNp",
            "bmMYAiABKAsyGy5yb21zZy5PcHRpb25Hcm91cEluY3JlbWVudEgAEg0KA2Rl",
            "bBgDIAEoCEgAQgcKBXZhbHVlGn0KEk9wdGlvblNldHRpbmdFbnRyeRILCgNr",
            "ZXkYASABKAUSVgoFdmFsdWUYAiABKAsyRy5yb21zZy5JdGVtQXV0b0RlY29t",
            "cG9zZVNldHRpbmdSZXFJbmNyZW1lbnQub3B0aW9uU2V0dGluZ0ZpZWxkSW5j",
            "cmVtZW50OgI4AUIICgZfdGFiSWRCCQoHX2lzT3BlbiLGAwoZTWVkaWNpbmVz",
            "QXV0b1VzZUluY3JlbWVudBITCgZpc09wZW4YCiABKAhIAIgBARIWCgljb25k",
            "aXRpb24YFCABKAVIAYgBARJNCgppdGVtRW50cnlzGB4gASgLMjkucm9tc2cu",
            "TWVkaWNpbmVzQXV0b1VzZUluY3JlbWVudC5pdGVtRW50cnlzRmllbGRJbmNy",
            "ZW1lbnQaKQoYaXRlbUVudHJ5c1JlcGVhdGVkT3JpZ2luEg0KBXZhbHVlGAEg",
            "AygFGiwKG2l0ZW1FbnRyeXNSZXBlYXRlZEluY3JlbWVudBINCgV2YWx1ZRgB",
            "IAMoBRq6AQoYaXRlbUVudHJ5c0ZpZWxkSW5jcmVtZW50EkgKA2FsbBgBIAEo",
            "CzI5LnJvbXNnLk1lZGljaW5lc0F1dG9Vc2VJbmNyZW1lbnQuaXRlbUVudHJ5",
            "c1JlcGVhdGVkT3JpZ2luSAASSwoDaW5jGAIgASgLMjwucm9tc2cuTWVkaWNp",
            "bmVzQXV0b1VzZUluY3JlbWVudC5pdGVtRW50cnlzUmVwZWF0ZWRJbmNyZW1l",
            "bnRIAEIHCgV2YWx1ZUIJCgdfaXNPcGVuQgwKCl9jb25kaXRpb24isgMKHE1l",
            "ZGljaW5lc0F1dG9Vc2VTZXRJbmNyZW1lbnQSTAoIaHBDb25maWcYCiABKAsy",
            "Oi5yb21zZy5NZWRpY2luZXNBdXRvVXNlU2V0SW5jcmVtZW50LmhwQ29uZmln",
            "RmllbGRJbmNyZW1lbnQSTAoIc3BDb25maWcYFCABKAsyOi5yb21zZy5NZWRp",
            "Y2luZXNBdXRvVXNlU2V0SW5jcmVtZW50LnNwQ29uZmlnRmllbGRJbmNyZW1l",
            "bnQaegoWaHBDb25maWdGaWVsZEluY3JlbWVudBImCgNhbGwYASABKAsyFy5y",
            "b21zZy5NZWRpY2luZXNBdXRvVXNlSAASLwoDaW5jGAIgASgLMiAucm9tc2cu",
            "TWVkaWNpbmVzQXV0b1VzZUluY3JlbWVudEgAQgcKBXZhbHVlGnoKFnNwQ29u",
            "ZmlnRmllbGRJbmNyZW1lbnQSJgoDYWxsGAEgASgLMhcucm9tc2cuTWVkaWNp",
            "bmVzQXV0b1VzZUgAEi8KA2luYxgCIAEoCzIgLnJvbXNnLk1lZGljaW5lc0F1",
            "dG9Vc2VJbmNyZW1lbnRIAEIHCgV2YWx1ZSLXAgoUT3B0aW9uR3JvdXBJbmNy",
            "ZW1lbnQSQgoHb3B0aW9ucxgKIAEoCzIxLnJvbXNnLk9wdGlvbkdyb3VwSW5j",
            "cmVtZW50Lm9wdGlvbnNGaWVsZEluY3JlbWVudBomChVvcHRpb25zUmVwZWF0",
            "ZWRPcmlnaW4SDQoFdmFsdWUYASADKAUaKQoYb3B0aW9uc1JlcGVhdGVkSW5j",
            "cmVtZW50Eg0KBXZhbHVlGAEgAygFGqcBChVvcHRpb25zRmllbGRJbmNyZW1l",
            "bnQSQAoDYWxsGAEgASgLMjEucm9tc2cuT3B0aW9uR3JvdXBJbmNyZW1lbnQu",
            "b3B0aW9uc1JlcGVhdGVkT3JpZ2luSAASQwoDaW5jGAIgASgLMjQucm9tc2cu",
            "T3B0aW9uR3JvdXBJbmNyZW1lbnQub3B0aW9uc1JlcGVhdGVkSW5jcmVtZW50",
            "SABCBwoFdmFsdWUiawoZUXVpY2tVc2VTYXZlSW5mb0luY3JlbWVudBIYCgts",
            "aWVRdWlja1VzZRgKIAEoBUgAiAEBEhYKCWl0ZW1FbnRyeRgUIAEoBUgBiAEB",
            "Qg4KDF9saWVRdWlja1VzZUIMCgpfaXRlbUVudHJ5ImQKGFNob3J0Y3V0QmFy",
            "SW5mb0luY3JlbWVudBIWCglzbG90SW5kZXgYCiABKAVIAIgBARIVCghpdGVt",
            "R3VpZBgUIAEoA0gBiAEBQgwKCl9zbG90SW5kZXhCCwoJX2l0ZW1HdWlkYgZw",
            "cm90bzM="));
      // Parses the bytes and resolves their imports against this dependency array. The array is
      // matched by position to the imports recorded in the bytes, so reordering, adding or
      // dropping an entry makes the build throw. The type tree declares no file-level enums or
      // extensions (the two leading nulls) and lists top-level messages in declaration order. Each
      // entry gives the class, parser, property names, then oneof names. Value is the oneof
      // holding All, Inc and, for the decompose types, Del. TabId, IsOpen and similar names appear
      // as oneofs because they are proto3 optional fields. A null nested slot stands for a type
      // without a CLR class, such as a map entry.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AutoDecomposeSettingIncrement), global::Romsg.AutoDecomposeSettingIncrement.Parser, new[]{ "TabOptionSetting" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.AutoDecomposeSettingIncrement.Types.tabOptionSettingFieldIncrement), global::Romsg.AutoDecomposeSettingIncrement.Types.tabOptionSettingFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null), null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ItemAutoDecomposeSettingReqIncrement), global::Romsg.ItemAutoDecomposeSettingReqIncrement.Parser, new[]{ "TabId", "OptionSetting", "IsOpen" }, new[]{ "TabId", "IsOpen" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ItemAutoDecomposeSettingReqIncrement.Types.optionSettingFieldIncrement), global::Romsg.ItemAutoDecomposeSettingReqIncrement.Types.optionSettingFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null), null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MedicinesAutoUseIncrement), global::Romsg.MedicinesAutoUseIncrement.Parser, new[]{ "IsOpen", "Condition", "ItemEntrys" }, new[]{ "IsOpen", "Condition" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MedicinesAutoUseIncrement.Types.itemEntrysRepeatedOrigin), global::Romsg.MedicinesAutoUseIncrement.Types.itemEntrysRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MedicinesAutoUseIncrement.Types.itemEntrysRepeatedIncrement), global::Romsg.MedicinesAutoUseIncrement.Types.itemEntrysRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MedicinesAutoUseIncrement.Types.itemEntrysFieldIncrement), global::Romsg.MedicinesAutoUseIncrement.Types.itemEntrysFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MedicinesAutoUseSetIncrement), global::Romsg.MedicinesAutoUseSetIncrement.Parser, new[]{ "HpConfig", "SpConfig" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MedicinesAutoUseSetIncrement.Types.hpConfigFieldIncrement), global::Romsg.MedicinesAutoUseSetIncrement.Types.hpConfigFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MedicinesAutoUseSetIncrement.Types.spConfigFieldIncrement), global::Romsg.MedicinesAutoUseSetIncrement.Types.spConfigFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OptionGroupIncrement), global::Romsg.OptionGroupIncrement.Parser, new[]{ "Options" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OptionGroupIncrement.Types.optionsRepeatedOrigin), global::Romsg.OptionGroupIncrement.Types.optionsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OptionGroupIncrement.Types.optionsRepeatedIncrement), global::Romsg.OptionGroupIncrement.Types.optionsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.OptionGroupIncrement.Types.optionsFieldIncrement), global::Romsg.OptionGroupIncrement.Types.optionsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.QuickUseSaveInfoIncrement), global::Romsg.QuickUseSaveInfoIncrement.Parser, new[]{ "LieQuickUse", "ItemEntry" }, new[]{ "LieQuickUse", "ItemEntry" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ShortcutBarInfoIncrement), global::Romsg.ShortcutBarInfoIncrement.Parser, new[]{ "SlotIndex", "ItemGuid" }, new[]{ "SlotIndex", "ItemGuid" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
