#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

/// <summary>
/// Declared static, so it cannot be instantiated, and every caller of Descriptor gets the same
/// object reference. Its type table registers a single top-level message,
/// SeasonPageExternalDataIncrement. Its nested honorBadgeDataFieldIncrement, currentFieldIncrement
/// and historyFieldIncrement each group their properties in a oneof named Value, so at most one of
/// All, Inc or, for the first, Del is set at a time; setting Inc after All, for instance, clears
/// All. The null at the end of the nested list tells the library that the fourth nested descriptor
/// has no dedicated CLR class.
/// </summary>
public static class MGGlobalCacheIncrementReflection {

  #region Descriptor
  /// <summary>File descriptor for MG_GlobalCache_Increment.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // The getter does no work of its own. C# runs the static constructor before the first access
    // to any static member, so descriptor is already assigned when this returns. If that
    // constructor threw, for example because one imported schema failed to build, every later read
    // raises TypeInitializationException instead of returning null.
    get { return descriptor; }
  }
  /// <summary>
  /// Backing field written once in the static constructor and never reassigned afterward; it is
  /// unset only while that constructor is still running.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// The runtime runs this at most once and makes other threads wait until it finishes, so no lock
  /// is needed here. The steps must stay in this order. The bytes are decoded first because
  /// FromGeneratedCode parses them. Each dependency's Descriptor is then read while the argument
  /// array is built, which runs that class's own static constructor first, so every imported schema
  /// is complete before this one links against it.
  /// </summary>
  static MGGlobalCacheIncrementReflection() {
    // The text is split into short literals only to keep lines short, and Concat rejoins them
    // before decoding, so chunk boundaries carry no meaning. The decoded bytes are a serialized
    // FileDescriptorProto. FromBase64String throws FormatException if any chunk is changed into
    // invalid base64, and that exception then fails type initialization as described on
    // Descriptor.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
            "Ch5NR19HbG9iYWxDYWNoZV9JbmNyZW1lbnQucHJvdG8SBXJvbXNnGg5BUElF",
            "cnJvci5wcm90bxoUY2xpZW50MnNlcnZpY2UucHJvdG8aEUZpZWxkT3B0aW9u",
            "LnByb3RvGg1HTV9DaGF0LnByb3RvGhRNR19BY2hpZXZlbWVudC5wcm90bxoR",
            "TUdfQWN0aXZpdHkucHJvdG8aEk1HX0FkdmVudHVyZS5wcm90bxoXTUdfQWR2",
            "ZW50dXJlR3JvdXAucHJvdG8aDE1HX0FGSy5wcm90bxoTTUdfQXJlYUNvbmN1",
            "ci5wcm90bxoQTUdfQXVjdGlvbi5wcm90bxoQTUdfQmFycm9vbS5wcm90bxoN",
            "TUdfQmFzZS5wcm90bxoQTUdfQmFzZU1nci5wcm90bxoQTUdfQmx1ZURiZy5w",
            "cm90bxoSTUdfQnJvYWRDYXN0LnByb3RvGg1NR19DYXJkLnByb3RvGhZNR19D",
            "YXJlZXJTcGVjaWFsLnByb3RvGg1NR19DZWxsLnByb3RvGhBNR19DZWxsTWdy",
            "LnByb3RvGg1NR19DaGF0LnByb3RvGhBNR19DaGlja2VuLnByb3RvGg9NR19D",
            "b21tb24ucHJvdG8aC01HX0RCLnByb3RvGg9NR19EZWZpbmUucHJvdG8aFU1H",
            "X0RyYWdvbklzbGFuZC5wcm90bxoQTUdfRHVuZ2Vvbi5wcm90bxoPTUdfRW1i",
            "bGVtLnByb3RvGhJNR19FbW9qaVBsYXkucHJvdG8aD01HX0VudGl0eS5wcm90",
            "bxoSTUdfRXF1aXBtZW50LnByb3RvGhNNR19GaXJzdEhlYXJ0LnByb3RvGhVN",
            "R19GbHlpbmdEcmFnb24ucHJvdG8aD01HX0ZyaWVuZC5wcm90bxoRTUdfRnVu",
            "Y3Rpb24ucHJvdG8aEE1HX0dhdGV3YXkucHJvdG8aDk1HX0dlbnJlLnByb3Rv",
            "GhRNR19HbG9iYWxDYWNoZS5wcm90bxoOTUdfR3VpZGUucHJvdG8aDk1HX0d1",
            "aWxkLnByb3RvGhlNR19HdWlsZEJsYWNrTWFya2V0LnByb3RvGhZNR19HdWls",
            "ZENhbXBGaXJlLnByb3RvGiFNR19HdWlsZERyYWN1bGFXZWRkaW5nX0luaXQu",
            "cHJvdG8aHE1HX0d1aWxkRHJhY3VsYVdlZGRpbmcucHJvdG8aFE1HX0d1aWxk",
            "TGVhZ3VlLnByb3RvGhpNR19HdWlsZFZvaWNlQ2hhbm5lbC5wcm90bxoVTUdf",
            "SGVyb2ljU3Bpcml0LnByb3RvGhdNR19IaWRkZW5UcmVhc3VyZS5wcm90bxoN",
            "TUdfSURJUC5wcm90bxoZTUdfSURJUFNlcmlhbE51bWJlci5wcm90bxoRTUdf",
            "SW50ZXJhY3QucHJvdG8aGk1HX0xlYWRlckJvYXJkQ2xpZW50LnByb3RvGhBN",
            "R19MaWJyYXJ5LnByb3RvGhBNR19MaWZlam9iLnByb3RvGg5NR19Mb2dpbi5w",
            "cm90bxoQTUdfTG90dGVyeS5wcm90bxoNTUdfTWFpbC5wcm90bxoQTUdfTWFw",
            "RGF0YS5wcm90bxoOTUdfTWF0Y2gucHJvdG8aDk1HX01vdW50LnByb3RvGg5N",
            "R19Nb3Zlci5wcm90bxoVTUdfTXVsdGlEdW5nZW9uLnByb3RvGgxNR19NVlAu",
            "cHJvdG8aFE1HX05ld0FjdGl2aXR5LnByb3RvGg1NR19QYWNrLnByb3RvGhBN",
            "R19QYXJhZ29uLnByb3RvGgxNR19QYXkucHJvdG8aEU1HX1BlcnNvbmFsLnBy",
            "b3RvGgxNR19QZXQucHJvdG8aD01HX1BsYXllci5wcm90bxodTUdfUGxheWVy",
            "T2ZmbGluZU1lc3NhZ2UucHJvdG8aE01HX1BsYXlNZXRob2QucHJvdG8aE01H",
            "X1Bsb3RBY3RpbmcucHJvdG8aE01HX1B1YmxpY0NoYXQucHJvdG8aFU1HX1B1",
            "YmxpY1NlcnZlci5wcm90bxoYTUdfUmFpbmJvd0tvaV9Jbml0LnByb3RvGhVN",
            "R19SZWxhdGlvbnNoaXAucHJvdG8aDk1HX1NjZW5lLnByb3RvGhRNR19TY2Vu",
            "ZVN0cmVhbS5wcm90bxoPTUdfU2Vhc29uLnByb3RvGh1NR19TZWFzb25QYWdl",
            "X0luY3JlbWVudC5wcm90bxoTTUdfU2Vhc29uUGFnZS5wcm90bxoVTUdfU2Vh",
            "c29uUmVmaW5lLnByb3RvGhVNR19TZWFzb25UYWxlbnQucHJvdG8aGE1HX1Nl",
            "cnZlckNsaWVudE1zZy5wcm90bxoQTUdfU2V0dGluZy5wcm90bxoNTUdfU2hv",
            "cC5wcm90bxoOTUdfU2llZ2UucHJvdG8aDk1HX1NraWxsLnByb3RvGhRNR19T",
            "a2lsbEdyb3d0aC5wcm90bxoVTUdfU29jaWFsT3V0Zml0LnByb3RvGhZNR19T",
            "cGVjaWFsRWZmZWN0LnByb3RvGhVNR19TdGFnZVJld2FyZHMucHJvdG8aD01H",
            "X1N0YWxscy5wcm90bxoOTUdfU3RhdGUucHJvdG8aE01HX1N0YXRpc3RpY3Mu",
            "cHJvdG8aFE1HX1N0b3JhZ2VIb2xlLnByb3RvGg1NR19UYXNrLnByb3RvGg1N",
            "R19UZWFtLnByb3RvGhlNR19UZXJyaXRvcnlBdWN0aW9uLnByb3RvGhZNR19U",
            "ZXJyaXRvcnlXYXJzLnByb3RvGhFNR19UaHJlZURheS5wcm90bxoOTUdfVGl0",
            "bGUucHJvdG8aDk1HX1RvdGVtLnByb3RvGhRNR19UcmFkZUNlbnRlci5wcm90",
            "bxoUTUdfVHJhZGVNYXJrZXQucHJvdG8aEU1HX1RyYWluaW5nLnByb3RvGhRN",
            "R19UcmFuc0FjdGlvbi5wcm90bxoTTUdfVHlwZVdyaXRlci5wcm90bxoRTUdf",
            "V2FyZFJvYmUucHJvdG8aGU1HX1dvcmxkRXhwbG9yYXRpb24ucHJvdG8aDU1H",
            "X1pvbmUucHJvdG8i8QYKH1NlYXNvblBhZ2VFeHRlcm5hbERhdGFJbmNyZW1l",
            "bnQSUgoOaG9ub3JCYWRnZURhdGEYCiADKAsyOi5yb21zZy5TZWFzb25QYWdl",
            "RXh0ZXJuYWxEYXRhSW5jcmVtZW50Lkhvbm9yQmFkZ2VEYXRhRW50cnkSTQoH",
            "Y3VycmVudBgUIAEoCzI8LnJvbXNnLlNlYXNvblBhZ2VFeHRlcm5hbERhdGFJ",
            "bmNyZW1lbnQuY3VycmVudEZpZWxkSW5jcmVtZW50Ek0KB2hpc3RvcnkYHiAB",
            "KAsyPC5yb21zZy5TZWFzb25QYWdlRXh0ZXJuYWxEYXRhSW5jcmVtZW50Lmhp",
            "c3RvcnlGaWVsZEluY3JlbWVudBqfAQocaG9ub3JCYWRnZURhdGFGaWVsZElu",
            "Y3JlbWVudBIuCgNhbGwYASABKAsyHy5yb21zZy5TZWFzb25QYWdlSG9ub3JC",
            "YWRnZURhdGFIABI3CgNpbmMYAiABKAsyKC5yb21zZy5TZWFzb25QYWdlSG9u",
            "b3JCYWRnZURhdGFJbmNyZW1lbnRIABINCgNkZWwYAyABKAhIAEIHCgV2YWx1",
            "ZRqdAQoVY3VycmVudEZpZWxkSW5jcmVtZW50EjgKA2FsbBgBIAEoCzIpLnJv",
            "bXNnLlNlYXNvblBhZ2VIaXN0b3J5RnVuY3Rpb25TY29yZURhdGFIABJBCgNp",
            "bmMYAiABKAsyMi5yb21zZy5TZWFzb25QYWdlSGlzdG9yeUZ1bmN0aW9uU2Nv",
            "cmVEYXRhSW5jcmVtZW50SABCBwoFdmFsdWUanQEKFWhpc3RvcnlGaWVsZElu",
            "Y3JlbWVudBI4CgNhbGwYASABKAsyKS5yb21zZy5TZWFzb25QYWdlSGlzdG9y",
            "eUZ1bmN0aW9uU2NvcmVEYXRhSAASQQoDaW5jGAIgASgLMjIucm9tc2cuU2Vh",
            "c29uUGFnZUhpc3RvcnlGdW5jdGlvblNjb3JlRGF0YUluY3JlbWVudEgAQgcK",
            "BXZhbHVlGnoKE0hvbm9yQmFkZ2VEYXRhRW50cnkSCwoDa2V5GAEgASgDElIK",
            "BXZhbHVlGAIgASgLMkMucm9tc2cuU2Vhc29uUGFnZUV4dGVybmFsRGF0YUlu",
            "Y3JlbWVudC5ob25vckJhZGdlRGF0YUZpZWxkSW5jcmVtZW50OgI4AWIGcHJv",
            "dG8z"));
    // The dependency array must list the imported schemas in the same order as the imports
    // recorded in the bytes. The library checks this and throws on a differing name or count, so
    // reordering or dropping an entry breaks startup. The GeneratedClrTypeInfo tree binds
    // descriptors to CLR types by position. The two leading nulls mean no file-level enums or
    // extensions. Each message entry then gives its type, its parser and its property names in
    // field order, for example HonorBadgeData, Current and History for the outer message's three
    // fields.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageIncrementReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonPageExternalDataIncrement), global::Romsg.SeasonPageExternalDataIncrement.Parser, new[]{ "HonorBadgeData", "Current", "History" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonPageExternalDataIncrement.Types.honorBadgeDataFieldIncrement), global::Romsg.SeasonPageExternalDataIncrement.Types.honorBadgeDataFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonPageExternalDataIncrement.Types.currentFieldIncrement), global::Romsg.SeasonPageExternalDataIncrement.Types.currentFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonPageExternalDataIncrement.Types.historyFieldIncrement), global::Romsg.SeasonPageExternalDataIncrement.Types.historyFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            null, })
        }));
  }
  #endregion
}

}
#endregion Designer generated code
