#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages

  /// <summary>
  /// Holds the reflection descriptor for PetDataIncrement and its nested types. Parsing,
  /// serialization and JSON or reflection-based access to those messages all depend on it being
  /// built correctly.
  /// </summary>
  public static class MGPetIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Pet_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Never null to callers, because the static constructor has finished before this getter can
      // run.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never replaced afterwards, so every reader sees
    /// the same instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, on first access to Descriptor or to any message that reads it. All dependency
    /// descriptors are touched first through their own static members, so a failure in any of them
    /// surfaces here as a TypeInitializationException.
    /// </summary>
    static MGPetIncrementReflection() {
      // The string is a serialized FileDescriptorProto and must stay byte-for-byte as generated;
      // changing it here without regenerating the matching message classes breaks the field
      // mapping passed to FromGeneratedCode below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZNR19QZXRfSW5jcmVtZW50LnByb3RvEgVyb21zZxoOQVBJRXJyb3IucHJv",
            "dG8aFGNsaWVudDJzZXJ2aWNlLnByb3RvGhFGaWVsZE9wdGlvbi5wcm90bxoN",
            "R01fQ2hhdC5wcm90bxoUTUdfQWNoaWV2ZW1lbnQucHJvdG8aEU1HX0FjdGl2",
            "aXR5LnByb3RvGhJNR19BZHZlbnR1cmUucHJvdG8aF01HX0FkdmVudHVyZUdy",
            "b3VwLnByb3RvGgxNR19BRksucHJvdG8aE01HX0FyZWFDb25jdXIucHJvdG8a",
            "EE1HX0F1Y3Rpb24ucHJvdG8aEE1HX0JhcnJvb20ucHJvdG8aDU1HX0Jhc2Uu",
            "cHJvdG8aEE1HX0Jhc2VNZ3IucHJvdG8aEE1HX0JsdWVEYmcucHJvdG8aEk1H",
            "X0Jyb2FkQ2FzdC5wcm90bxoNTUdfQ2FyZC5wcm90bxoWTUdfQ2FyZWVyU3Bl",
            "Y2lhbC5wcm90bxoNTUdfQ2VsbC5wcm90bxoQTUdfQ2VsbE1nci5wcm90bxoN",
            "TUdfQ2hhdC5wcm90bxoQTUdfQ2hpY2tlbi5wcm90bxoPTUdfQ29tbW9uLnBy",
            "b3RvGgtNR19EQi5wcm90bxoPTUdfRGVmaW5lLnByb3RvGhVNR19EcmFnb25J",
            "c2xhbmQucHJvdG8aEE1HX0R1bmdlb24ucHJvdG8aD01HX0VtYmxlbS5wcm90",
            "bxoSTUdfRW1vamlQbGF5LnByb3RvGg9NR19FbnRpdHkucHJvdG8aEk1HX0Vx",
            "dWlwbWVudC5wcm90bxoTTUdfRmlyc3RIZWFydC5wcm90bxoVTUdfRmx5aW5n",
            "RHJhZ29uLnByb3RvGg9NR19GcmllbmQucHJvdG8aEU1HX0Z1bmN0aW9uLnBy",
            "b3RvGhBNR19HYXRld2F5LnByb3RvGg5NR19HZW5yZS5wcm90bxoUTUdfR2xv",
            "YmFsQ2FjaGUucHJvdG8aDk1HX0d1aWRlLnByb3RvGg5NR19HdWlsZC5wcm90",
            "bxoZTUdfR3VpbGRCbGFja01hcmtldC5wcm90bxoWTUdfR3VpbGRDYW1wRmly",
            "ZS5wcm90bxohTUdfR3VpbGREcmFjdWxhV2VkZGluZ19Jbml0LnByb3RvGhxN",
            "R19HdWlsZERyYWN1bGFXZWRkaW5nLnByb3RvGhRNR19HdWlsZExlYWd1ZS5w",
            "cm90bxoaTUdfR3VpbGRWb2ljZUNoYW5uZWwucHJvdG8aFU1HX0hlcm9pY1Nw",
            "aXJpdC5wcm90bxoXTUdfSGlkZGVuVHJlYXN1cmUucHJvdG8aDU1HX0lESVAu",
            "cHJvdG8aGU1HX0lESVBTZXJpYWxOdW1iZXIucHJvdG8aEU1HX0ludGVyYWN0",
            "LnByb3RvGhpNR19MZWFkZXJCb2FyZENsaWVudC5wcm90bxoQTUdfTGlicmFy",
            "eS5wcm90bxoQTUdfTGlmZWpvYi5wcm90bxoOTUdfTG9naW4ucHJvdG8aEE1H",
            "X0xvdHRlcnkucHJvdG8aDU1HX01haWwucHJvdG8aEE1HX01hcERhdGEucHJv",
            "dG8aDk1HX01hdGNoLnByb3RvGg5NR19Nb3VudC5wcm90bxoOTUdfTW92ZXIu",
            "cHJvdG8aFU1HX011bHRpRHVuZ2Vvbi5wcm90bxoMTUdfTVZQLnByb3RvGhRN",
            "R19OZXdBY3Rpdml0eS5wcm90bxoNTUdfUGFjay5wcm90bxoQTUdfUGFyYWdv",
            "bi5wcm90bxoMTUdfUGF5LnByb3RvGhFNR19QZXJzb25hbC5wcm90bxoMTUdf",
            "UGV0LnByb3RvGg9NR19QbGF5ZXIucHJvdG8aHU1HX1BsYXllck9mZmxpbmVN",
            "ZXNzYWdlLnByb3RvGhNNR19QbGF5TWV0aG9kLnByb3RvGhNNR19QbG90QWN0",
            "aW5nLnByb3RvGhNNR19QdWJsaWNDaGF0LnByb3RvGhVNR19QdWJsaWNTZXJ2",
            "ZXIucHJvdG8aGE1HX1JhaW5ib3dLb2lfSW5pdC5wcm90bxoVTUdfUmVsYXRp",
            "b25zaGlwLnByb3RvGg5NR19TY2VuZS5wcm90bxoUTUdfU2NlbmVTdHJlYW0u",
            "cHJvdG8aD01HX1NlYXNvbi5wcm90bxoTTUdfU2Vhc29uUGFnZS5wcm90bxoV",
            "TUdfU2Vhc29uUmVmaW5lLnByb3RvGhVNR19TZWFzb25UYWxlbnQucHJvdG8a",
            "GE1HX1NlcnZlckNsaWVudE1zZy5wcm90bxoQTUdfU2V0dGluZy5wcm90bxoN",
            "TUdfU2hvcC5wcm90bxoOTUdfU2llZ2UucHJvdG8aDk1HX1NraWxsLnByb3Rv",
            "GhRNR19Ta2lsbEdyb3d0aC5wcm90bxoVTUdfU29jaWFsT3V0Zml0LnByb3Rv",
            "GhZNR19TcGVjaWFsRWZmZWN0LnByb3RvGhVNR19TdGFnZVJld2FyZHMucHJv",
            "dG8aD01HX1N0YWxscy5wcm90bxoOTUdfU3RhdGUucHJvdG8aE01HX1N0YXRp",
            "c3RpY3MucHJvdG8aFE1HX1N0b3JhZ2VIb2xlLnByb3RvGg1NR19UYXNrLnBy",
            "b3RvGg1NR19UZWFtLnByb3RvGhlNR19UZXJyaXRvcnlBdWN0aW9uLnByb3Rv",
            "GhZNR19UZXJyaXRvcnlXYXJzLnByb3RvGhFNR19UaHJlZURheS5wcm90bxoO",
            "TUdfVGl0bGUucHJvdG8aDk1HX1RvdGVtLnByb3RvGhRNR19UcmFkZUNlbnRl",
            "ci5wcm90bxoUTUdfVHJhZGVNYXJrZXQucHJvdG8aEU1HX1RyYWluaW5nLnBy",
            "b3RvGhRNR19UcmFuc0FjdGlvbi5wcm90bxoTTUdfVHlwZVdyaXRlci5wcm90",
            "bxoRTUdfV2FyZFJvYmUucHJvdG8aGU1HX1dvcmxkRXhwbG9yYXRpb24ucHJv",
            "dG8aDU1HX1pvbmUucHJvdG8i0QMKEFBldERhdGFJbmNyZW1lbnQSEgoFcGV0",
            "SWQYCiABKAVIAIgBARISCgVsZXZlbBgUIAEoBUgBiAEBEhEKBHN0YXIYHiAB",
            "KAVIAogBARIZCgxzdGFyUHJvZ3Jlc3MYKCABKAVIA4gBARIVCghsZXZlbEV4",
            "cBgyIAEoA0gEiAEBEjUKB2JyZWFrTHYYPCADKAsyJC5yb21zZy5QZXREYXRh",
            "SW5jcmVtZW50LkJyZWFrTHZFbnRyeRIcCg9pc0FjdGl2ZUNvbGxlY3QYRiAB",
            "KAhIBYgBARpNChVicmVha0x2RmllbGRJbmNyZW1lbnQSDQoDYWxsGAEgASgD",
            "SAASDQoDaW5jGAIgASgDSAASDQoDZGVsGAMgASgISABCBwoFdmFsdWUaXQoM",
            "QnJlYWtMdkVudHJ5EgsKA2tleRgBIAEoAxI8CgV2YWx1ZRgCIAEoCzItLnJv",
            "bXNnLlBldERhdGFJbmNyZW1lbnQuYnJlYWtMdkZpZWxkSW5jcmVtZW50OgI4",
            "AUIICgZfcGV0SWRCCAoGX2xldmVsQgcKBV9zdGFyQg8KDV9zdGFyUHJvZ3Jl",
            "c3NCCwoJX2xldmVsRXhwQhIKEF9pc0FjdGl2ZUNvbGxlY3RiBnByb3RvMw=="));
      // The dependency array must list every file that the encoded descriptor imports, in the same
      // order; FromGeneratedCode resolves imports against it, so a missing, extra or reordered
      // entry makes the static constructor throw and leaves every type in this file unusable.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::MGAchievementReflection.Descriptor, global::MGActivityReflection.Descriptor, global::MGAdventureReflection.Descriptor, global::MGAdventureGroupReflection.Descriptor, global::MGAFKReflection.Descriptor, global::MGAreaConcurReflection.Descriptor, global::MGAuctionReflection.Descriptor, global::MGBarroomReflection.Descriptor, global::MGBaseReflection.Descriptor, global::MGBaseMgrReflection.Descriptor, global::MGBlueDbgReflection.Descriptor, global::MGBroadCastReflection.Descriptor, global::MGCardReflection.Descriptor, global::MGCareerSpecialReflection.Descriptor, global::MGCellReflection.Descriptor, global::MGCellMgrReflection.Descriptor, global::MGChatReflection.Descriptor, global::MGChickenReflection.Descriptor, global::MGCommonReflection.Descriptor, global::MGDBReflection.Descriptor, global::MGDefineReflection.Descriptor, global::MGDragonIslandReflection.Descriptor, global::MGDungeonReflection.Descriptor, global::MGEmblemReflection.Descriptor, global::MGEmojiPlayReflection.Descriptor, global::MGEntityReflection.Descriptor, global::MGEquipmentReflection.Descriptor, global::MGFirstHeartReflection.Descriptor, global::MGFlyingDragonReflection.Descriptor, global::MGFriendReflection.Descriptor, global::MGFunctionReflection.Descriptor, global::MGGatewayReflection.Descriptor, global::MGGenreReflection.Descriptor, global::MGGlobalCacheReflection.Descriptor, global::MGGuideReflection.Descriptor, global::MGGuildReflection.Descriptor, global::MGGuildBlackMarketReflection.Descriptor, global::MGGuildCampFireReflection.Descriptor, global::MGGuildDraculaWeddingInitReflection.Descriptor, global::MGGuildDraculaWeddingReflection.Descriptor, global::MGGuildLeagueReflection.Descriptor, global::MGGuildVoiceChannelReflection.Descriptor, global::MGHeroicSpiritReflection.Descriptor, global::MGHiddenTreasureReflection.Descriptor, global::MGIDIPReflection.Descriptor, global::MGIDIPSerialNumberReflection.Descriptor, global::MGInteractReflection.Descriptor, global::MGLeaderBoardClientReflection.Descriptor, global::MGLibraryReflection.Descriptor, global::MGLifejobReflection.Descriptor, global::MGLoginReflection.Descriptor, global::MGLotteryReflection.Descriptor, global::MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::MGMatchReflection.Descriptor, global::MGMountReflection.Descriptor, global::MGMoverReflection.Descriptor, global::MGMultiDungeonReflection.Descriptor, global::MGMVPReflection.Descriptor, global::MGNewActivityReflection.Descriptor, global::MGPackReflection.Descriptor, global::MGParagonReflection.Descriptor, global::MGPayReflection.Descriptor, global::MGPersonalReflection.Descriptor, global::MGPetReflection.Descriptor, global::MGPlayerReflection.Descriptor, global::MGPlayerOfflineMessageReflection.Descriptor, global::MGPlayMethodReflection.Descriptor, global::MGPlotActingReflection.Descriptor, global::MGPublicChatReflection.Descriptor, global::MGPublicServerReflection.Descriptor, global::MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::MGSeasonReflection.Descriptor, global::MGSeasonPageReflection.Descriptor, global::MGSeasonRefineReflection.Descriptor, global::MGSeasonTalentReflection.Descriptor, global::MGServerClientMsgReflection.Descriptor, global::MGSettingReflection.Descriptor, global::MGShopReflection.Descriptor, global::MGSiegeReflection.Descriptor, global::MGSkillReflection.Descriptor, global::MGSkillGrowthReflection.Descriptor, global::MGSocialOutfitReflection.Descriptor, global::MGSpecialEffectReflection.Descriptor, global::MGStageRewardsReflection.Descriptor, global::MGStallsReflection.Descriptor, global::MGStateReflection.Descriptor, global::MGStatisticsReflection.Descriptor, global::MGStorageHoleReflection.Descriptor, global::MGTaskReflection.Descriptor, global::MGTeamReflection.Descriptor, global::MGTerritoryAuctionReflection.Descriptor, global::MGTerritoryWarsReflection.Descriptor, global::MGThreeDayReflection.Descriptor, global::MGTitleReflection.Descriptor, global::MGTotemReflection.Descriptor, global::MGTradeCenterReflection.Descriptor, global::MGTradeMarketReflection.Descriptor, global::MGTrainingReflection.Descriptor, global::MGTransActionReflection.Descriptor, global::MGTypeWriterReflection.Descriptor, global::MGWardRobeReflection.Descriptor, global::MGWorldExplorationReflection.Descriptor, global::MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetDataIncrement), global::Romsg.PetDataIncrement.Parser, new[]{ "PetId", "Level", "Star", "StarProgress", "LevelExp", "BreakLv", "IsActiveCollect" }, new[]{ "PetId", "Level", "Star", "StarProgress", "LevelExp", "IsActiveCollect" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetDataIncrement.Types.breakLvFieldIncrement), global::Romsg.PetDataIncrement.Types.breakLvFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null), null })
          }));
    }
    #endregion

  }
#endregion


}

#endregion Designer generated code
