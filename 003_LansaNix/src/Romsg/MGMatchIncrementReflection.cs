#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System.Linq;

namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Match_Increment.proto</summary>
  public static class MGMatchIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Match_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Never returns null after a normal first access, because the runtime runs the static
      // constructor before this getter can execute. If building the descriptor throws, for example
      // because a dependency cannot be resolved, callers get a TypeInitializationException on this
      // and every later access to the class. They do not get a partly built descriptor.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only once, at the end of the static constructor, and never reassigned. Every
    /// message type that refers back to this file shares this one FileDescriptor instance, so
    /// descriptors compared by reference stay consistent across the program.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs a static constructor at most once per application domain and serializes
    /// concurrent first accesses. That makes building the descriptor lazy and thread-safe without
    /// an explicit lock. Anything that triggers initialization of this class pays the cost of
    /// decoding and linking the descriptor, and so does everything the constructor reads, which
    /// includes every dependency's reflection class.
    /// </summary>
    static MGMatchIncrementReflection() {
      // The serialized descriptor is stored as Base64 text split into many short literals that
      // string.Concat joins back together before decoding. Its content must stay byte-for-byte in
      // step with the message classes and the type table below. Editing a chunk by hand can
      // corrupt the bytes or make them disagree with the C# types, and in both cases
      // initialization fails.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChhNR19NYXRjaF9JbmNyZW1lbnQucHJvdG8SBXJvbXNnGg5BUElFcnJvci5w",
            "cm90bxoUY2xpZW50MnNlcnZpY2UucHJvdG8aEUZpZWxkT3B0aW9uLnByb3Rv",
            "Gg1HTV9DaGF0LnByb3RvGhRNR19BY2hpZXZlbWVudC5wcm90bxoRTUdfQWN0",
            "aXZpdHkucHJvdG8aEk1HX0FkdmVudHVyZS5wcm90bxoXTUdfQWR2ZW50dXJl",
            "R3JvdXAucHJvdG8aDE1HX0FGSy5wcm90bxoTTUdfQXJlYUNvbmN1ci5wcm90",
            "bxoQTUdfQXVjdGlvbi5wcm90bxoQTUdfQmFycm9vbS5wcm90bxoNTUdfQmFz",
            "ZS5wcm90bxoQTUdfQmFzZU1nci5wcm90bxoQTUdfQmx1ZURiZy5wcm90bxoS",
            "TUdfQnJvYWRDYXN0LnByb3RvGg1NR19DYXJkLnByb3RvGhZNR19DYXJlZXJT",
            "cGVjaWFsLnByb3RvGg1NR19DZWxsLnByb3RvGhBNR19DZWxsTWdyLnByb3Rv",
            "Gg1NR19DaGF0LnByb3RvGhBNR19DaGlja2VuLnByb3RvGg9NR19Db21tb24u",
            "cHJvdG8aC01HX0RCLnByb3RvGg9NR19EZWZpbmUucHJvdG8aFU1HX0RyYWdv",
            "bklzbGFuZC5wcm90bxoQTUdfRHVuZ2Vvbi5wcm90bxoPTUdfRW1ibGVtLnBy",
            "b3RvGhJNR19FbW9qaVBsYXkucHJvdG8aD01HX0VudGl0eS5wcm90bxoSTUdf",
            "RXF1aXBtZW50LnByb3RvGhNNR19GaXJzdEhlYXJ0LnByb3RvGhVNR19GbHlp",
            "bmdEcmFnb24ucHJvdG8aD01HX0ZyaWVuZC5wcm90bxoRTUdfRnVuY3Rpb24u",
            "cHJvdG8aEE1HX0dhdGV3YXkucHJvdG8aDk1HX0dlbnJlLnByb3RvGhRNR19H",
            "bG9iYWxDYWNoZS5wcm90bxoOTUdfR3VpZGUucHJvdG8aDk1HX0d1aWxkLnBy",
            "b3RvGhlNR19HdWlsZEJsYWNrTWFya2V0LnByb3RvGhZNR19HdWlsZENhbXBG",
            "aXJlLnByb3RvGiFNR19HdWlsZERyYWN1bGFXZWRkaW5nX0luaXQucHJvdG8a",
            "HE1HX0d1aWxkRHJhY3VsYVdlZGRpbmcucHJvdG8aFE1HX0d1aWxkTGVhZ3Vl",
            "LnByb3RvGhpNR19HdWlsZFZvaWNlQ2hhbm5lbC5wcm90bxoVTUdfSGVyb2lj",
            "U3Bpcml0LnByb3RvGhdNR19IaWRkZW5UcmVhc3VyZS5wcm90bxoNTUdfSURJ",
            "UC5wcm90bxoZTUdfSURJUFNlcmlhbE51bWJlci5wcm90bxoRTUdfSW50ZXJh",
            "Y3QucHJvdG8aGk1HX0xlYWRlckJvYXJkQ2xpZW50LnByb3RvGhBNR19MaWJy",
            "YXJ5LnByb3RvGhBNR19MaWZlam9iLnByb3RvGg5NR19Mb2dpbi5wcm90bxoQ",
            "TUdfTG90dGVyeS5wcm90bxoNTUdfTWFpbC5wcm90bxoQTUdfTWFwRGF0YS5w",
            "cm90bxoOTUdfTWF0Y2gucHJvdG8aDk1HX01vdW50LnByb3RvGg5NR19Nb3Zl",
            "ci5wcm90bxoVTUdfTXVsdGlEdW5nZW9uLnByb3RvGgxNR19NVlAucHJvdG8a",
            "FE1HX05ld0FjdGl2aXR5LnByb3RvGg1NR19QYWNrLnByb3RvGhBNR19QYXJh",
            "Z29uLnByb3RvGgxNR19QYXkucHJvdG8aEU1HX1BlcnNvbmFsLnByb3RvGgxN",
            "R19QZXQucHJvdG8aD01HX1BsYXllci5wcm90bxodTUdfUGxheWVyT2ZmbGlu",
            "ZU1lc3NhZ2UucHJvdG8aE01HX1BsYXlNZXRob2QucHJvdG8aE01HX1Bsb3RB",
            "Y3RpbmcucHJvdG8aE01HX1B1YmxpY0NoYXQucHJvdG8aFU1HX1B1YmxpY1Nl",
            "cnZlci5wcm90bxoYTUdfUmFpbmJvd0tvaV9Jbml0LnByb3RvGhVNR19SZWxh",
            "dGlvbnNoaXAucHJvdG8aDk1HX1NjZW5lLnByb3RvGhRNR19TY2VuZVN0cmVh",
            "bS5wcm90bxoPTUdfU2Vhc29uLnByb3RvGhNNR19TZWFzb25QYWdlLnByb3Rv",
            "GhVNR19TZWFzb25SZWZpbmUucHJvdG8aFU1HX1NlYXNvblRhbGVudC5wcm90",
            "bxoYTUdfU2VydmVyQ2xpZW50TXNnLnByb3RvGhBNR19TZXR0aW5nLnByb3Rv",
            "Gg1NR19TaG9wLnByb3RvGg5NR19TaWVnZS5wcm90bxoOTUdfU2tpbGwucHJv",
            "dG8aFE1HX1NraWxsR3Jvd3RoLnByb3RvGhVNR19Tb2NpYWxPdXRmaXQucHJv",
            "dG8aFk1HX1NwZWNpYWxFZmZlY3QucHJvdG8aFU1HX1N0YWdlUmV3YXJkcy5w",
            "cm90bxoPTUdfU3RhbGxzLnByb3RvGg5NR19TdGF0ZS5wcm90bxoTTUdfU3Rh",
            "dGlzdGljcy5wcm90bxoUTUdfU3RvcmFnZUhvbGUucHJvdG8aDU1HX1Rhc2su",
            "cHJvdG8aDU1HX1RlYW0ucHJvdG8aGU1HX1RlcnJpdG9yeUF1Y3Rpb24ucHJv",
            "dG8aFk1HX1RlcnJpdG9yeVdhcnMucHJvdG8aEU1HX1RocmVlRGF5LnByb3Rv",
            "Gg5NR19UaXRsZS5wcm90bxoOTUdfVG90ZW0ucHJvdG8aFE1HX1RyYWRlQ2Vu",
            "dGVyLnByb3RvGhRNR19UcmFkZU1hcmtldC5wcm90bxoRTUdfVHJhaW5pbmcu",
            "cHJvdG8aFE1HX1RyYW5zQWN0aW9uLnByb3RvGhNNR19UeXBlV3JpdGVyLnBy",
            "b3RvGhFNR19XYXJkUm9iZS5wcm90bxoZTUdfV29ybGRFeHBsb3JhdGlvbi5w",
            "cm90bxoNTUdfWm9uZS5wcm90byL3AwoZQ2hpY2tlbk1hdGNoRGF0YUluY3Jl",
            "bWVudBIUCgdvd25lcklkGAogASgDSACIAQESTwoLcGxheWVyR3VpZHMYFCAB",
            "KAsyOi5yb21zZy5DaGlja2VuTWF0Y2hEYXRhSW5jcmVtZW50LnBsYXllckd1",
            "aWRzRmllbGRJbmNyZW1lbnQSEgoFc2NvcmUYHiABKAVIAYgBARIbCg5pc0Zp",
            "cnN0Q2hpY2tlbhgoIAEoCEgCiAEBGioKGXBsYXllckd1aWRzUmVwZWF0ZWRP",
            "cmlnaW4SDQoFdmFsdWUYASADKAMaLQoccGxheWVyR3VpZHNSZXBlYXRlZElu",
            "Y3JlbWVudBINCgV2YWx1ZRgBIAMoAxq9AQoZcGxheWVyR3VpZHNGaWVsZElu",
            "Y3JlbWVudBJJCgNhbGwYASABKAsyOi5yb21zZy5DaGlja2VuTWF0Y2hEYXRh",
            "SW5jcmVtZW50LnBsYXllckd1aWRzUmVwZWF0ZWRPcmlnaW5IABJMCgNpbmMY",
            "AiABKAsyPS5yb21zZy5DaGlja2VuTWF0Y2hEYXRhSW5jcmVtZW50LnBsYXll",
            "ckd1aWRzUmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZUIKCghfb3duZXJJ",
            "ZEIICgZfc2NvcmVCEQoPX2lzRmlyc3RDaGlja2VuItQDChJNYXRjaERhdGFJ",
            "bmNyZW1lbnQSQAoHY2hpY2tlbhgKIAEoCzIvLnJvbXNnLk1hdGNoRGF0YUlu",
            "Y3JlbWVudC5jaGlja2VuRmllbGRJbmNyZW1lbnQSSgoMbXVsdGlEdW5nZW9u",
            "GBQgASgLMjQucm9tc2cuTWF0Y2hEYXRhSW5jcmVtZW50Lm11bHRpRHVuZ2Vv",
            "bkZpZWxkSW5jcmVtZW50EhkKDG1hdGNoRW50cnlJZBgeIAEoA0gAiAEBGnkK",
            "FWNoaWNrZW5GaWVsZEluY3JlbWVudBImCgNhbGwYASABKAsyFy5yb21zZy5D",
            "aGlja2VuTWF0Y2hEYXRhSAASLwoDaW5jGAIgASgLMiAucm9tc2cuQ2hpY2tl",
            "bk1hdGNoRGF0YUluY3JlbWVudEgAQgcKBXZhbHVlGogBChptdWx0aUR1bmdl",
            "b25GaWVsZEluY3JlbWVudBIrCgNhbGwYASABKAsyHC5yb21zZy5NdWx0aUR1",
            "bmdlb25NYXRjaERhdGFIABI0CgNpbmMYAiABKAsyJS5yb21zZy5NdWx0aUR1",
            "bmdlb25NYXRjaERhdGFJbmNyZW1lbnRIAEIHCgV2YWx1ZUIPCg1fbWF0Y2hF",
            "bnRyeUlkIpsBChlNYXRjaFBlbmFsdHlEYXRhSW5jcmVtZW50EhIKBWNvdW50",
            "GAogASgDSACIAQESFwoKdW5sb2NrVGltZRgUIAEoA0gBiAEBEiAKE3JlbWFp",
            "bmluZ1B1bmlzaFRpbWUYHiABKANIAogBAUIICgZfY291bnRCDQoLX3VubG9j",
            "a1RpbWVCFgoUX3JlbWFpbmluZ1B1bmlzaFRpbWUilgEKHk11bHRpRHVuZ2Vv",
            "bk1hdGNoRGF0YUluY3JlbWVudBIWCglkdW5nZW9uSWQYCiABKANIAIgBARIb",
            "Cg5tdWx0aUR1bmdlb25JZBgUIAEoA0gBiAEBEhMKBm1hcmtJZBgeIAEoA0gC",
            "iAEBQgwKCl9kdW5nZW9uSWRCEQoPX211bHRpRHVuZ2VvbklkQgkKB19tYXJr",
            "SWRiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves imports against the dependency array,
      // which must list the descriptors in the same order and number as the imports recorded in
      // the bytes. Otherwise building fails. In the outer GeneratedClrTypeInfo, the two nulls mean
      // this file declares no top-level enums and no extensions. The message entries must follow
      // the order of the messages in the descriptor, and each property-name list must follow field
      // order. The second name list holds oneof names. All and Inc share the oneof Value, so
      // setting one clears the other. Fields listed there on their own, such as Count or MarkId,
      // get per-field presence tracking.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor }, new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
              new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenMatchDataIncrement), global::Romsg.ChickenMatchDataIncrement.Parser, new[]{ "OwnerId", "PlayerGuids", "Score", "IsFirstChicken" }, new[]{ "OwnerId", "Score", "IsFirstChicken" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenMatchDataIncrement.Types.playerGuidsRepeatedOrigin), global::Romsg.ChickenMatchDataIncrement.Types.playerGuidsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenMatchDataIncrement.Types.playerGuidsRepeatedIncrement), global::Romsg.ChickenMatchDataIncrement.Types.playerGuidsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenMatchDataIncrement.Types.playerGuidsFieldIncrement), global::Romsg.ChickenMatchDataIncrement.Types.playerGuidsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
              new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchDataIncrement), global::Romsg.MatchDataIncrement.Parser, new[]{ "Chicken", "MultiDungeon", "MatchEntryId" }, new[]{ "MatchEntryId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchDataIncrement.Types.chickenFieldIncrement), global::Romsg.MatchDataIncrement.Types.chickenFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchDataIncrement.Types.multiDungeonFieldIncrement), global::Romsg.MatchDataIncrement.Types.multiDungeonFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
              new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MatchPenaltyDataIncrement), global::Romsg.MatchPenaltyDataIncrement.Parser, new[]{ "Count", "UnlockTime", "RemainingPunishTime" }, new[]{ "Count", "UnlockTime", "RemainingPunishTime" }, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.MultiDungeonMatchDataIncrement), global::Romsg.MultiDungeonMatchDataIncrement.Parser, new[]{ "DungeonId", "MultiDungeonId", "MarkId" }, new[]{ "DungeonId", "MultiDungeonId", "MarkId" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
