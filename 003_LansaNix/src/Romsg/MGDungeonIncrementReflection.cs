#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Dungeon_Increment.proto</summary>
  public static class MGDungeonIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Dungeon_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter only returns the cached field; it never rebuilds anything. The runtime runs the
      // static constructor before this getter is first used, so a caller never sees the field
      // before it has been set. If that constructor throws, for example on bad base64 or a
      // mismatched dependency, the type stays unusable and every access raises a
      // TypeInitializationException.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor assigns this field, and it does so once. Nothing else in the
    /// class writes to it, so every reader shares the same FileDescriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this constructor once per application domain, in a thread-safe way, when
    /// the class is first touched. The work must happen in a fixed order: decode the bytes, collect
    /// the dependency descriptors, then build this file's descriptor from both. Reading each
    /// dependency's Descriptor property triggers that class's own static constructor first, so one
    /// first access can start a chain of descriptor builds across the imported schema files.
    /// </summary>
    static MGDungeonIncrementReflection() {
      // The pieces are joined with string.Concat before decoding, because base64 only decodes
      // correctly as one continuous text; the line breaks between pieces carry no meaning.
      // Convert.FromBase64String throws a FormatException if the joined text has invalid
      // characters or bad padding. The bytes that come out are the serialized schema description
      // that FromGeneratedCode reads below, so changing any piece changes the schema this class
      // reports.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChpNR19EdW5nZW9uX0luY3JlbWVudC5wcm90bxIFcm9tc2caDkFQSUVycm9y",
            "LnByb3RvGhRjbGllbnQyc2VydmljZS5wcm90bxoRRmllbGRPcHRpb24ucHJv",
            "dG8aDUdNX0NoYXQucHJvdG8aFE1HX0FjaGlldmVtZW50LnByb3RvGhFNR19B",
            "Y3Rpdml0eS5wcm90bxoSTUdfQWR2ZW50dXJlLnByb3RvGhdNR19BZHZlbnR1",
            "cmVHcm91cC5wcm90bxoMTUdfQUZLLnByb3RvGhNNR19BcmVhQ29uY3VyLnBy",
            "b3RvGhBNR19BdWN0aW9uLnByb3RvGhBNR19CYXJyb29tLnByb3RvGg1NR19C",
            "YXNlLnByb3RvGhBNR19CYXNlTWdyLnByb3RvGhBNR19CbHVlRGJnLnByb3Rv",
            "GhJNR19Ccm9hZENhc3QucHJvdG8aDU1HX0NhcmQucHJvdG8aFk1HX0NhcmVl",
            "clNwZWNpYWwucHJvdG8aDU1HX0NlbGwucHJvdG8aEE1HX0NlbGxNZ3IucHJv",
            "dG8aDU1HX0NoYXQucHJvdG8aGk1HX0NoaWNrZW5fSW5jcmVtZW50LnByb3Rv",
            "GhBNR19DaGlja2VuLnByb3RvGhlNR19Db21tb25fSW5jcmVtZW50LnByb3Rv",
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
            "eHBsb3JhdGlvbi5wcm90bxoNTUdfWm9uZS5wcm90byKRAgofUm91bmREdW5n",
            "ZW9uRXh0ZW5kSW5mb0luY3JlbWVudBJjChJjaGlja2VuRHVuZ2VvbkluZm8Y",
            "CiABKAsyRy5yb21zZy5Sb3VuZER1bmdlb25FeHRlbmRJbmZvSW5jcmVtZW50",
            "LmNoaWNrZW5EdW5nZW9uSW5mb0ZpZWxkSW5jcmVtZW50GogBCiBjaGlja2Vu",
            "RHVuZ2VvbkluZm9GaWVsZEluY3JlbWVudBIoCgNhbGwYASABKAsyGS5yb21z",
            "Zy5DaGlja2VuRHVuZ2VvbkluZm9IABIxCgNpbmMYAiABKAsyIi5yb21zZy5D",
            "aGlja2VuRHVuZ2VvbkluZm9JbmNyZW1lbnRIAEIHCgV2YWx1ZSL2CgoZUm91",
            "bmREdW5nZW9uSW5mb0luY3JlbWVudBIPCgd2ZXJzaW9uGAEgASgDEhMKC3N5",
            "bmNBbGxNYXJrGAIgASgIEhMKBnRlYW1JZBgKIAEoA0gAiAEBEkwKDnRlYW1N",
            "ZW1iZXJJbmZvGBQgAygLMjQucm9tc2cuUm91bmREdW5nZW9uSW5mb0luY3Jl",
            "bWVudC5UZWFtTWVtYmVySW5mb0VudHJ5EhUKCGNhcmVlcklkGCggASgFSAGI",
            "AQESUAoQaXRlbUNkRXhwaXJlVGltZRgyIAMoCzI2LnJvbXNnLlJvdW5kRHVu",
            "Z2VvbkluZm9JbmNyZW1lbnQuSXRlbUNkRXhwaXJlVGltZUVudHJ5Ek0KCmV4",
            "dGVuZEluZm8YPCABKAsyOS5yb21zZy5Sb3VuZER1bmdlb25JbmZvSW5jcmVt",
            "ZW50LmV4dGVuZEluZm9GaWVsZEluY3JlbWVudBIXCgpwYWNrV2VpZ2h0GEYg",
            "ASgDSAKIAQESIAoTZnJlZVJlbGlmZUNvdW50TGVmdBhQIAEoBUgDiAEBEkIK",
            "CXBhY2tJbmZvcxhaIAMoCzIvLnJvbXNnLlJvdW5kRHVuZ2VvbkluZm9JbmNy",
            "ZW1lbnQuUGFja0luZm9zRW50cnkalQEKHHRlYW1NZW1iZXJJbmZvRmllbGRJ",
            "bmNyZW1lbnQSKQoDYWxsGAEgASgLMhoucm9tc2cuUm91bmRUZWFtTWVtYmVy",
            "SW5mb0gAEjIKA2luYxgCIAEoCzIjLnJvbXNnLlJvdW5kVGVhbU1lbWJlcklu",
            "Zm9JbmNyZW1lbnRIABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRpWCh5pdGVt",
            "Q2RFeHBpcmVUaW1lRmllbGRJbmNyZW1lbnQSDQoDYWxsGAEgASgDSAASDQoD",
            "aW5jGAIgASgDSAASDQoDZGVsGAMgASgISABCBwoFdmFsdWUaiAEKGGV4dGVu",
            "ZEluZm9GaWVsZEluY3JlbWVudBIsCgNhbGwYASABKAsyHS5yb21zZy5Sb3Vu",
            "ZER1bmdlb25FeHRlbmRJbmZvSAASNQoDaW5jGAIgASgLMiYucm9tc2cuUm91",
            "bmREdW5nZW9uRXh0ZW5kSW5mb0luY3JlbWVudEgAQgcKBXZhbHVlGoIBChdw",
            "YWNrSW5mb3NGaWVsZEluY3JlbWVudBIiCgNhbGwYASABKAsyEy5yb21zZy5J",
            "dGVtQmFzZUluZm9IABIrCgNpbmMYAiABKAsyHC5yb21zZy5JdGVtQmFzZUlu",
            "Zm9JbmNyZW1lbnRIABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRp0ChNUZWFt",
            "TWVtYmVySW5mb0VudHJ5EgsKA2tleRgBIAEoAxJMCgV2YWx1ZRgCIAEoCzI9",
            "LnJvbXNnLlJvdW5kRHVuZ2VvbkluZm9JbmNyZW1lbnQudGVhbU1lbWJlcklu",
            "Zm9GaWVsZEluY3JlbWVudDoCOAEaeAoVSXRlbUNkRXhwaXJlVGltZUVudHJ5",
            "EgsKA2tleRgBIAEoBRJOCgV2YWx1ZRgCIAEoCzI/LnJvbXNnLlJvdW5kRHVu",
            "Z2VvbkluZm9JbmNyZW1lbnQuaXRlbUNkRXhwaXJlVGltZUZpZWxkSW5jcmVt",
            "ZW50OgI4ARpqCg5QYWNrSW5mb3NFbnRyeRILCgNrZXkYASABKAMSRwoFdmFs",
            "dWUYAiABKAsyOC5yb21zZy5Sb3VuZER1bmdlb25JbmZvSW5jcmVtZW50LnBh",
            "Y2tJbmZvc0ZpZWxkSW5jcmVtZW50OgI4AUIJCgdfdGVhbUlkQgsKCV9jYXJl",
            "ZXJJZEINCgtfcGFja1dlaWdodEIWChRfZnJlZVJlbGlmZUNvdW50TGVmdCKV",
            "BQocUm91bmRUZWFtTWVtYmVySW5mb0luY3JlbWVudBIXCgptZW1iZXJHdWlk",
            "GAogASgDSACIAQESEwoGY2FyZWVyGBQgASgFSAGIAQESRwoKYmF0dGxlQXR0",
            "chgeIAMoCzIzLnJvbXNnLlJvdW5kVGVhbU1lbWJlckluZm9JbmNyZW1lbnQu",
            "QmF0dGxlQXR0ckVudHJ5EkIKA3BvcxgoIAEoCzI1LnJvbXNnLlJvdW5kVGVh",
            "bU1lbWJlckluZm9JbmNyZW1lbnQucG9zRmllbGRJbmNyZW1lbnQSKgoFc3Rh",
            "dGUYMiABKA4yFi5yb21zZy5Sb3VuZFJvbGVTdGF0dXNIAogBARIWCgl0ZWFt",
            "SW5kZXgYPCABKAVIA4gBARIVCghpbkFyZWFJZBhGIAEoBUgEiAEBGlAKGGJh",
            "dHRsZUF0dHJGaWVsZEluY3JlbWVudBINCgNhbGwYASABKANIABINCgNpbmMY",
            "AiABKANIABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRpdChFwb3NGaWVsZElu",
            "Y3JlbWVudBIaCgNhbGwYASABKAsyCy5yb21zZy5WZWMzSAASIwoDaW5jGAIg",
            "ASgLMhQucm9tc2cuVmVjM0luY3JlbWVudEgAQgcKBXZhbHVlGm8KD0JhdHRs",
            "ZUF0dHJFbnRyeRILCgNrZXkYASABKAUSSwoFdmFsdWUYAiABKAsyPC5yb21z",
            "Zy5Sb3VuZFRlYW1NZW1iZXJJbmZvSW5jcmVtZW50LmJhdHRsZUF0dHJGaWVs",
            "ZEluY3JlbWVudDoCOAFCDQoLX21lbWJlckd1aWRCCQoHX2NhcmVlckIICgZf",
            "c3RhdGVCDAoKX3RlYW1JbmRleEILCglfaW5BcmVhSWRiBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenIncrementReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonIncrementReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundDungeonExtendInfoIncrement), global::Romsg.RoundDungeonExtendInfoIncrement.Parser, new[]{ "ChickenDungeonInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundDungeonExtendInfoIncrement.Types.chickenDungeonInfoFieldIncrement), global::Romsg.RoundDungeonExtendInfoIncrement.Types.chickenDungeonInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundDungeonInfoIncrement), global::Romsg.RoundDungeonInfoIncrement.Parser, new[]{ "Version", "SyncAllMark", "TeamId", "TeamMemberInfo", "CareerId", "ItemCdExpireTime", "ExtendInfo", "PackWeight", "FreeRelifeCountLeft", "PackInfos" }, new[]{ "TeamId", "CareerId", "PackWeight", "FreeRelifeCountLeft" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundDungeonInfoIncrement.Types.teamMemberInfoFieldIncrement), global::Romsg.RoundDungeonInfoIncrement.Types.teamMemberInfoFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundDungeonInfoIncrement.Types.itemCdExpireTimeFieldIncrement), global::Romsg.RoundDungeonInfoIncrement.Types.itemCdExpireTimeFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundDungeonInfoIncrement.Types.extendInfoFieldIncrement), global::Romsg.RoundDungeonInfoIncrement.Types.extendInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundDungeonInfoIncrement.Types.packInfosFieldIncrement), global::Romsg.RoundDungeonInfoIncrement.Types.packInfosFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null, null, null}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundTeamMemberInfoIncrement), global::Romsg.RoundTeamMemberInfoIncrement.Parser, new[]{ "MemberGuid", "Career", "BattleAttr", "Pos", "State", "TeamIndex", "InAreaId" }, new[]{ "MemberGuid", "Career", "State", "TeamIndex", "InAreaId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundTeamMemberInfoIncrement.Types.battleAttrFieldIncrement), global::Romsg.RoundTeamMemberInfoIncrement.Types.battleAttrFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.RoundTeamMemberInfoIncrement.Types.posFieldIncrement), global::Romsg.RoundTeamMemberInfoIncrement.Types.posFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            null})
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
