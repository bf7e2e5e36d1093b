/*
 * Builds the protobuf reflection descriptor for MG_Pet_Increment.proto once per process and
 * exposes it through a static property. The static constructor turns an embedded base64 block into
 * the serialized descriptor bytes. It passes those bytes to FileDescriptor.FromGeneratedCode,
 * together with the descriptors of every file the bytes import and a table that ties message types
 * to CLR classes. Each dependency is read through its own reflection class's Descriptor property,
 * so the first access here also initializes those classes. The only message type registered is
 * PetDataIncrement with its nested breakLvFieldIncrement type, and reflection or parsing code that
 * needs their descriptors reaches them through Descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  #region Messages

  /// <summary>
  /// A static holder whose only state is the descriptor field; it has no instances and no public
  /// members besides Descriptor.
  /// </summary>
  public static class MGPetIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Pet_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The C# runtime runs the static constructor before this getter's first use, so callers
      // never see the field before it is assigned. If that constructor throws, every later access
      // to the class raises TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and never replaced afterwards, so all callers share
    /// the same FileDescriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this type initializer at most once, even when several threads touch
    /// Descriptor at the same time. Its steps must run in order: the bytes are decoded first, then
    /// each dependency descriptor is fetched while the array argument is built, and only then are
    /// the bytes parsed and linked against those dependencies.
    /// </summary>
    static MGPetIncrementReflection() {
      // The chunks are joined into one string before decoding, so a split may fall in the middle
      // of a base64 group without harm. Only the joined text has to be valid base64, or
      // Convert.FromBase64String throws FormatException and the type fails to initialize.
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
      // FromGeneratedCode parses the bytes as a FileDescriptorProto and resolves type references
      // against the dependency array. That array has to match the imports recorded in the bytes
      // one to one and in the same order, or descriptor building throws. The dependencies come
      // from several namespaces but are all used the same way, through their Descriptor
      // properties. The outer GeneratedClrTypeInfo passes null for file-level enums and extensions
      // and lists only message types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetDataIncrement), global::Romsg.PetDataIncrement.Parser, new[]{ "PetId", "Level", "Star", "StarProgress", "LevelExp", "BreakLv", "IsActiveCollect" }, new[]{ "PetId", "Level", "Star", "StarProgress", "LevelExp", "IsActiveCollect" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.PetDataIncrement.Types.breakLvFieldIncrement), global::Romsg.PetDataIncrement.Types.breakLvFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null), null })
          }));
    }
    #endregion

  }
#endregion


}

#endregion Designer generated code
