#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_GuildVoiceChannel_Increment.proto</summary>
  public static partial class MGGuildVoiceChannelIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_GuildVoiceChannel_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter does no lazy work of its own. The runtime runs the static constructor before
      // the first access to any static member, so the field is already assigned when it is read
      // here. If that constructor threw, every later read surfaces as a
      // TypeInitializationException rather than a null.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor assigns this field in the code shown, and it does so exactly
    /// once. After that it holds the fully linked descriptor that every message type in the file
    /// relies on for reflection.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this type initializer at most once and serializes concurrent first
    /// accesses, so callers need no locking around Descriptor. Its body has two ordered steps:
    /// decode the bytes, then build the descriptor from them. The build step reads each
    /// dependency's Descriptor property, which forces the static constructors of those holder
    /// classes to run first, so the dependency descriptors exist before this one is linked against
    /// them.
    /// </summary>
    static MGGuildVoiceChannelIncrementReflection() {
      // The concatenated chunks form one base64 string, and decoding it yields a serialized
      // FileDescriptorProto, which is the input FromGeneratedCode expects. Splitting the text into
      // short literals has no effect on the result; only the joined string matters. Altering,
      // reordering or dropping any chunk either makes the base64 decoding throw or produces bytes
      // that fail to parse when the descriptor is built, and both failures happen during type
      // initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiRNR19HdWlsZFZvaWNlQ2hhbm5lbF9JbmNyZW1lbnQucHJvdG8SBXJvbXNn",
            "Gg5BUElFcnJvci5wcm90bxoUY2xpZW50MnNlcnZpY2UucHJvdG8aEUZpZWxk",
            "T3B0aW9uLnByb3RvGg1HTV9DaGF0LnByb3RvGhRNR19BY2hpZXZlbWVudC5w",
            "cm90bxoRTUdfQWN0aXZpdHkucHJvdG8aEk1HX0FkdmVudHVyZS5wcm90bxoX",
            "TUdfQWR2ZW50dXJlR3JvdXAucHJvdG8aDE1HX0FGSy5wcm90bxoTTUdfQXJl",
            "YUNvbmN1ci5wcm90bxoQTUdfQXVjdGlvbi5wcm90bxoQTUdfQmFycm9vbS5w",
            "cm90bxoNTUdfQmFzZS5wcm90bxoQTUdfQmFzZU1nci5wcm90bxoQTUdfQmx1",
            "ZURiZy5wcm90bxoSTUdfQnJvYWRDYXN0LnByb3RvGg1NR19DYXJkLnByb3Rv",
            "GhZNR19DYXJlZXJTcGVjaWFsLnByb3RvGg1NR19DZWxsLnByb3RvGhBNR19D",
            "ZWxsTWdyLnByb3RvGg1NR19DaGF0LnByb3RvGhBNR19DaGlja2VuLnByb3Rv",
            "Gg9NR19Db21tb24ucHJvdG8aC01HX0RCLnByb3RvGg9NR19EZWZpbmUucHJv",
            "dG8aFU1HX0RyYWdvbklzbGFuZC5wcm90bxoQTUdfRHVuZ2Vvbi5wcm90bxoP",
            "TUdfRW1ibGVtLnByb3RvGhJNR19FbW9qaVBsYXkucHJvdG8aD01HX0VudGl0",
            "eS5wcm90bxoSTUdfRXF1aXBtZW50LnByb3RvGhNNR19GaXJzdEhlYXJ0LnBy",
            "b3RvGhVNR19GbHlpbmdEcmFnb24ucHJvdG8aD01HX0ZyaWVuZC5wcm90bxoR",
            "TUdfRnVuY3Rpb24ucHJvdG8aEE1HX0dhdGV3YXkucHJvdG8aDk1HX0dlbnJl",
            "LnByb3RvGhRNR19HbG9iYWxDYWNoZS5wcm90bxoOTUdfR3VpZGUucHJvdG8a",
            "Dk1HX0d1aWxkLnByb3RvGhlNR19HdWlsZEJsYWNrTWFya2V0LnByb3RvGhZN",
            "R19HdWlsZENhbXBGaXJlLnByb3RvGiFNR19HdWlsZERyYWN1bGFXZWRkaW5n",
            "X0luaXQucHJvdG8aHE1HX0d1aWxkRHJhY3VsYVdlZGRpbmcucHJvdG8aFE1H",
            "X0d1aWxkTGVhZ3VlLnByb3RvGhpNR19HdWlsZFZvaWNlQ2hhbm5lbC5wcm90",
            "bxoVTUdfSGVyb2ljU3Bpcml0LnByb3RvGhdNR19IaWRkZW5UcmVhc3VyZS5w",
            "cm90bxoNTUdfSURJUC5wcm90bxoZTUdfSURJUFNlcmlhbE51bWJlci5wcm90",
            "bxoRTUdfSW50ZXJhY3QucHJvdG8aGk1HX0xlYWRlckJvYXJkQ2xpZW50LnBy",
            "b3RvGhBNR19MaWJyYXJ5LnByb3RvGhBNR19MaWZlam9iLnByb3RvGg5NR19M",
            "b2dpbi5wcm90bxoQTUdfTG90dGVyeS5wcm90bxoNTUdfTWFpbC5wcm90bxoQ",
            "TUdfTWFwRGF0YS5wcm90bxoOTUdfTWF0Y2gucHJvdG8aDk1HX01vdW50LnBy",
            "b3RvGg5NR19Nb3Zlci5wcm90bxoVTUdfTXVsdGlEdW5nZW9uLnByb3RvGgxN",
            "R19NVlAucHJvdG8aFE1HX05ld0FjdGl2aXR5LnByb3RvGg1NR19QYWNrLnBy",
            "b3RvGhBNR19QYXJhZ29uLnByb3RvGgxNR19QYXkucHJvdG8aEU1HX1BlcnNv",
            "bmFsLnByb3RvGgxNR19QZXQucHJvdG8aD01HX1BsYXllci5wcm90bxodTUdf",
            "UGxheWVyT2ZmbGluZU1lc3NhZ2UucHJvdG8aE01HX1BsYXlNZXRob2QucHJv",
            "dG8aE01HX1Bsb3RBY3RpbmcucHJvdG8aE01HX1B1YmxpY0NoYXQucHJvdG8a",
            "FU1HX1B1YmxpY1NlcnZlci5wcm90bxoYTUdfUmFpbmJvd0tvaV9Jbml0LnBy",
            "b3RvGhVNR19SZWxhdGlvbnNoaXAucHJvdG8aDk1HX1NjZW5lLnByb3RvGhRN",
            "R19TY2VuZVN0cmVhbS5wcm90bxoPTUdfU2Vhc29uLnByb3RvGhNNR19TZWFz",
            "b25QYWdlLnByb3RvGhVNR19TZWFzb25SZWZpbmUucHJvdG8aFU1HX1NlYXNv",
            "blRhbGVudC5wcm90bxoYTUdfU2VydmVyQ2xpZW50TXNnLnByb3RvGhBNR19T",
            "ZXR0aW5nLnByb3RvGg1NR19TaG9wLnByb3RvGg5NR19TaWVnZS5wcm90bxoO",
            "TUdfU2tpbGwucHJvdG8aFE1HX1NraWxsR3Jvd3RoLnByb3RvGhVNR19Tb2Np",
            "YWxPdXRmaXQucHJvdG8aFk1HX1NwZWNpYWxFZmZlY3QucHJvdG8aFU1HX1N0",
            "YWdlUmV3YXJkcy5wcm90bxoPTUdfU3RhbGxzLnByb3RvGg5NR19TdGF0ZS5w",
            "cm90bxoTTUdfU3RhdGlzdGljcy5wcm90bxoUTUdfU3RvcmFnZUhvbGUucHJv",
            "dG8aDU1HX1Rhc2sucHJvdG8aDU1HX1RlYW0ucHJvdG8aGU1HX1RlcnJpdG9y",
            "eUF1Y3Rpb24ucHJvdG8aFk1HX1RlcnJpdG9yeVdhcnMucHJvdG8aEU1HX1Ro",
            "cmVlRGF5LnByb3RvGg5NR19UaXRsZS5wcm90bxoOTUdfVG90ZW0ucHJvdG8a",
            "FE1HX1RyYWRlQ2VudGVyLnByb3RvGhRNR19UcmFkZU1hcmtldC5wcm90bxoR",
            "TUdfVHJhaW5pbmcucHJvdG8aFE1HX1RyYW5zQWN0aW9uLnByb3RvGhNNR19U",
            "eXBlV3JpdGVyLnByb3RvGhFNR19XYXJkUm9iZS5wcm90bxoZTUdfV29ybGRF",
            "eHBsb3JhdGlvbi5wcm90bxoNTUdfWm9uZS5wcm90byLqBQoaR3VpbGRWb2lj",
            "ZUFsbERhdGFJbmNyZW1lbnQSSwoNdm9pY2VDaGFubmVscxgKIAMoCzI0LnJv",
            "bXNnLkd1aWxkVm9pY2VBbGxEYXRhSW5jcmVtZW50LlZvaWNlQ2hhbm5lbHNF",
            "bnRyeRJTChFtZW1iZXJWb2ljZVN0YXRlcxgUIAMoCzI4LnJvbXNnLkd1aWxk",
            "Vm9pY2VBbGxEYXRhSW5jcmVtZW50Lk1lbWJlclZvaWNlU3RhdGVzRW50cnka",
            "mAEKG3ZvaWNlQ2hhbm5lbHNGaWVsZEluY3JlbWVudBIrCgNhbGwYASABKAsy",
            "HC5yb21zZy5HdWlsZFZvaWNlQ2hhbm5lbERhdGFIABI0CgNpbmMYAiABKAsy",
            "JS5yb21zZy5HdWlsZFZvaWNlQ2hhbm5lbERhdGFJbmNyZW1lbnRIABINCgNk",
            "ZWwYAyABKAhIAEIHCgV2YWx1ZRqcAQofbWVtYmVyVm9pY2VTdGF0ZXNGaWVs",
            "ZEluY3JlbWVudBIrCgNhbGwYASABKAsyHC5yb21zZy5HdWlsZFZvaWNlSW52",
            "aXRlU3RhdGVIABI0CgNpbmMYAiABKAsyJS5yb21zZy5HdWlsZFZvaWNlSW52",
            "aXRlU3RhdGVJbmNyZW1lbnRIABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRpz",
            "ChJWb2ljZUNoYW5uZWxzRW50cnkSCwoDa2V5GAEgASgFEkwKBXZhbHVlGAIg",
            "ASgLMj0ucm9tc2cuR3VpbGRWb2ljZUFsbERhdGFJbmNyZW1lbnQudm9pY2VD",
            "aGFubmVsc0ZpZWxkSW5jcmVtZW50OgI4ARp7ChZNZW1iZXJWb2ljZVN0YXRl",
            "c0VudHJ5EgsKA2tleRgBIAEoAxJQCgV2YWx1ZRgCIAEoCzJBLnJvbXNnLkd1",
            "aWxkVm9pY2VBbGxEYXRhSW5jcmVtZW50Lm1lbWJlclZvaWNlU3RhdGVzRmll",
            "bGRJbmNyZW1lbnQ6AjgBIogBChxHdWlsZFZvaWNlQXBwbHlJbmZvSW5jcmVt",
            "ZW50EhUKCHBsYXllcklkGAogASgDSACIAQESEwoGcmVhc29uGBQgASgJSAGI",
            "AQESFgoJYXBwbHlUaW1lGB4gASgDSAKIAQFCCwoJX3BsYXllcklkQgkKB19y",
            "ZWFzb25CDAoKX2FwcGx5VGltZSKDDAoeR3VpbGRWb2ljZUNoYW5uZWxEYXRh",
            "SW5jcmVtZW50EhkKDGNoYW5uZWxJbmRleBgKIAEoBUgAiAEBEkcKCWJsYWNr",
            "TGlzdBgUIAMoCzI0LnJvbXNnLkd1aWxkVm9pY2VDaGFubmVsRGF0YUluY3Jl",
            "bWVudC5CbGFja0xpc3RFbnRyeRJRCg5jdXJyZW50TWVtYmVycxgeIAMoCzI5",
            "LnJvbXNnLkd1aWxkVm9pY2VDaGFubmVsRGF0YUluY3JlbWVudC5DdXJyZW50",
            "TWVtYmVyc0VudHJ5EjYKCXNwZWFrTW9kZRgoIAEoDjIeLnJvbXNnLkd1aWxk",
            "U3BlYWtBdXRob3JpdHlUeXBlSAGIAQESVAoLc3BlYWtlckxpc3QYMiABKAsy",
            "Py5yb21zZy5HdWlsZFZvaWNlQ2hhbm5lbERhdGFJbmNyZW1lbnQuc3BlYWtl",
            "ckxpc3RGaWVsZEluY3JlbWVudBJHCglhcHBseUxpc3QYPCADKAsyNC5yb21z",
            "Zy5HdWlsZFZvaWNlQ2hhbm5lbERhdGFJbmNyZW1lbnQuQXBwbHlMaXN0RW50",
            "cnkSFwoKY3JlYXRlVGltZRhGIAEoA0gCiAEBGk8KF2JsYWNrTGlzdEZpZWxk",
            "SW5jcmVtZW50Eg0KA2FsbBgBIAEoA0gAEg0KA2luYxgCIAEoA0gAEg0KA2Rl",
            "bBgDIAEoCEgAQgcKBXZhbHVlGqUBChxjdXJyZW50TWVtYmVyc0ZpZWxkSW5j",
            "cmVtZW50EjEKA2FsbBgBIAEoCzIiLnJvbXNnLkd1aWxkVm9pY2VDaGFubmVs",
            "TWVtYmVyRGF0YUgAEjoKA2luYxgCIAEoCzIrLnJvbXNnLkd1aWxkVm9pY2VD",
            "aGFubmVsTWVtYmVyRGF0YUluY3JlbWVudEgAEg0KA2RlbBgDIAEoCEgAQgcK",
            "BXZhbHVlGioKGXNwZWFrZXJMaXN0UmVwZWF0ZWRPcmlnaW4SDQoFdmFsdWUY",
            "ASADKAMaLQocc3BlYWtlckxpc3RSZXBlYXRlZEluY3JlbWVudBINCgV2YWx1",
            "ZRgBIAMoAxrHAQoZc3BlYWtlckxpc3RGaWVsZEluY3JlbWVudBJOCgNhbGwY",
            "ASABKAsyPy5yb21zZy5HdWlsZFZvaWNlQ2hhbm5lbERhdGFJbmNyZW1lbnQu",
            "c3BlYWtlckxpc3RSZXBlYXRlZE9yaWdpbkgAElEKA2luYxgCIAEoCzJCLnJv",
            "bXNnLkd1aWxkVm9pY2VDaGFubmVsRGF0YUluY3JlbWVudC5zcGVha2VyTGlz",
            "dFJlcGVhdGVkSW5jcmVtZW50SABCBwoFdmFsdWUakAEKF2FwcGx5TGlzdEZp",
            "ZWxkSW5jcmVtZW50EikKA2FsbBgBIAEoCzIaLnJvbXNnLkd1aWxkVm9pY2VB",
            "cHBseUluZm9IABIyCgNpbmMYAiABKAsyIy5yb21zZy5HdWlsZFZvaWNlQXBw",
            "bHlJbmZvSW5jcmVtZW50SAASDQoDZGVsGAMgASgISABCBwoFdmFsdWUabwoO",
            "QmxhY2tMaXN0RW50cnkSCwoDa2V5GAEgASgDEkwKBXZhbHVlGAIgASgLMj0u",
            "cm9tc2cuR3VpbGRWb2ljZUNoYW5uZWxEYXRhSW5jcmVtZW50LmJsYWNrTGlz",
            "dEZpZWxkSW5jcmVtZW50OgI4ARp5ChNDdXJyZW50TWVtYmVyc0VudHJ5EgsK",
            "A2tleRgBIAEoAxJRCgV2YWx1ZRgCIAEoCzJCLnJvbXNnLkd1aWxkVm9pY2VD",
            "aGFubmVsRGF0YUluY3JlbWVudC5jdXJyZW50TWVtYmVyc0ZpZWxkSW5jcmVt",
            "ZW50OgI4ARpvCg5BcHBseUxpc3RFbnRyeRILCgNrZXkYASABKAMSTAoFdmFs",
            "dWUYAiABKAsyPS5yb21zZy5HdWlsZFZvaWNlQ2hhbm5lbERhdGFJbmNyZW1l",
            "bnQuYXBwbHlMaXN0RmllbGRJbmNyZW1lbnQ6AjgBQg8KDV9jaGFubmVsSW5k",
            "ZXhCDAoKX3NwZWFrTW9kZUINCgtfY3JlYXRlVGltZSJuCiRHdWlsZFZvaWNl",
            "Q2hhbm5lbE1lbWJlckRhdGFJbmNyZW1lbnQSFQoIcGxheWVySWQYCiABKANI",
            "AIgBARIVCghqb2luVGltZRgUIAEoA0gBiAEBQgsKCV9wbGF5ZXJJZEILCglf",
            "am9pblRpbWUiqgEKHkd1aWxkVm9pY2VJbnZpdGVTdGF0ZUluY3JlbWVudBIV",
            "CghwbGF5ZXJJZBgKIAEoA0gAiAEBEhsKDmxhc3RJbnZpdGVUaW1lGB4gASgD",
            "SAGIAQESHgoRcmVqZWN0SW52aXRlVW50aWwYKCABKANIAogBAUILCglfcGxh",
            "eWVySWRCEQoPX2xhc3RJbnZpdGVUaW1lQhQKEl9yZWplY3RJbnZpdGVVbnRp",
            "bGIGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor},
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceAllDataIncrement), global::Romsg.GuildVoiceAllDataIncrement.Parser, new[]{ "VoiceChannels", "MemberVoiceStates" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceAllDataIncrement.Types.voiceChannelsFieldIncrement), global::Romsg.GuildVoiceAllDataIncrement.Types.voiceChannelsFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceAllDataIncrement.Types.memberVoiceStatesFieldIncrement), global::Romsg.GuildVoiceAllDataIncrement.Types.memberVoiceStatesFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceApplyInfoIncrement), global::Romsg.GuildVoiceApplyInfoIncrement.Parser, new[]{ "PlayerId", "Reason", "ApplyTime" }, new[]{ "PlayerId", "Reason", "ApplyTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelDataIncrement), global::Romsg.GuildVoiceChannelDataIncrement.Parser, new[]{ "ChannelIndex", "BlackList", "CurrentMembers", "SpeakMode", "SpeakerList", "ApplyList", "CreateTime" }, new[]{ "ChannelIndex", "SpeakMode", "CreateTime" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelDataIncrement.Types.blackListFieldIncrement), global::Romsg.GuildVoiceChannelDataIncrement.Types.blackListFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelDataIncrement.Types.currentMembersFieldIncrement), global::Romsg.GuildVoiceChannelDataIncrement.Types.currentMembersFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelDataIncrement.Types.speakerListRepeatedOrigin), global::Romsg.GuildVoiceChannelDataIncrement.Types.speakerListRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelDataIncrement.Types.speakerListRepeatedIncrement), global::Romsg.GuildVoiceChannelDataIncrement.Types.speakerListRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelDataIncrement.Types.speakerListFieldIncrement), global::Romsg.GuildVoiceChannelDataIncrement.Types.speakerListFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelDataIncrement.Types.applyListFieldIncrement), global::Romsg.GuildVoiceChannelDataIncrement.Types.applyListFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null, null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceChannelMemberDataIncrement), global::Romsg.GuildVoiceChannelMemberDataIncrement.Parser, new[]{ "PlayerId", "JoinTime" }, new[]{ "PlayerId", "JoinTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.GuildVoiceInviteStateIncrement), global::Romsg.GuildVoiceInviteStateIncrement.Parser, new[]{ "PlayerId", "LastInviteTime", "RejectInviteUntil" }, new[]{ "PlayerId", "LastInviteTime", "RejectInviteUntil" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
