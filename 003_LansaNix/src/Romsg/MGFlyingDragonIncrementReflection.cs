/*
 * Builds, once per process, the protobuf file descriptor for three message types
 * (DBCeremonyInfoIncrement, DBFlyingDragonProduceInfoIncrement and DBProductInfoIncrement) and
 * exposes it through the Descriptor property. The static constructor decodes an embedded
 * serialized descriptor, links it to the descriptors of every file it depends on, and binds each
 * message and its nested FieldIncrement types to their C# classes and parsers. The first read of
 * Descriptor triggers that build, so no explicit initialization call is needed. The backing field
 * is assigned only during construction, so afterwards the descriptor is shared read-only state.
 */
#region Designer generated code
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MGFlyingDragonIncrement.proto</summary>
  public static class MGFlyingDragonIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MGFlyingDragonIncrement.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the descriptor built by the static constructor. C# runs that constructor before
      // the first access to any static member, so callers never see the field unset. If
      // construction threw, for example on malformed data or a dependency mismatch, every access
      // instead throws TypeInitializationException.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only in the static constructor and read only through Descriptor. The runtime runs a
    /// type initializer once, even under concurrent first access, so no locking is needed around
    /// this field.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The order of steps matters. The serialized bytes are decoded first, and then every
    /// dependency's Descriptor is read. Reading each one forces that reflection class to finish its
    /// own static initialization before this file's descriptor is built against it.
    /// </summary>
    static MGFlyingDragonIncrementReflection() {
      // The literals are joined in order into one Base64 string before decoding. Reordering,
      // dropping or editing a chunk changes the decoded bytes. Text that is no longer valid Base64
      // makes Convert.FromBase64String throw FormatException, which surfaces as a failed type
      // initialization rather than at a later call.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch9NR19GbHlpbmdEcmFnb25fSW5jcmVtZW50LnByb3RvEgVyb21zZxoOQVBJ",
            "RXJyb3IucHJvdG8aFGNsaWVudDJzZXJ2aWNlLnByb3RvGhFGaWVsZE9wdGlv",
            "bi5wcm90bxoNR01fQ2hhdC5wcm90bxoUTUdfQWNoaWV2ZW1lbnQucHJvdG8a",
            "EU1HX0FjdGl2aXR5LnByb3RvGhJNR19BZHZlbnR1cmUucHJvdG8aF01HX0Fk",
            "dmVudHVyZUdyb3VwLnByb3RvGgxNR19BRksucHJvdG8aE01HX0FyZWFDb25j",
            "dXIucHJvdG8aEE1HX0F1Y3Rpb24ucHJvdG8aEE1HX0JhcnJvb20ucHJvdG8a",
            "DU1HX0Jhc2UucHJvdG8aEE1HX0Jhc2VNZ3IucHJvdG8aEE1HX0JsdWVEYmcu",
            "cHJvdG8aEk1HX0Jyb2FkQ2FzdC5wcm90bxoNTUdfQ2FyZC5wcm90bxoWTUdf",
            "Q2FyZWVyU3BlY2lhbC5wcm90bxoNTUdfQ2VsbC5wcm90bxoQTUdfQ2VsbE1n",
            "ci5wcm90bxoNTUdfQ2hhdC5wcm90bxoQTUdfQ2hpY2tlbi5wcm90bxoPTUdf",
            "Q29tbW9uLnByb3RvGgtNR19EQi5wcm90bxoPTUdfRGVmaW5lLnByb3RvGhVN",
            "R19EcmFnb25Jc2xhbmQucHJvdG8aEE1HX0R1bmdlb24ucHJvdG8aD01HX0Vt",
            "YmxlbS5wcm90bxoSTUdfRW1vamlQbGF5LnByb3RvGg9NR19FbnRpdHkucHJv",
            "dG8aEk1HX0VxdWlwbWVudC5wcm90bxoTTUdfRmlyc3RIZWFydC5wcm90bxoV",
            "TUdfRmx5aW5nRHJhZ29uLnByb3RvGg9NR19GcmllbmQucHJvdG8aEU1HX0Z1",
            "bmN0aW9uLnByb3RvGhBNR19HYXRld2F5LnByb3RvGg5NR19HZW5yZS5wcm90",
            "bxoUTUdfR2xvYmFsQ2FjaGUucHJvdG8aDk1HX0d1aWRlLnByb3RvGg5NR19H",
            "dWlsZC5wcm90bxoZTUdfR3VpbGRCbGFja01hcmtldC5wcm90bxoWTUdfR3Vp",
            "bGRDYW1wRmlyZS5wcm90bxohTUdfR3VpbGREcmFjdWxhV2VkZGluZ19Jbml0",
            "LnByb3RvGhxNR19HdWlsZERyYWN1bGFXZWRkaW5nLnByb3RvGhRNR19HdWls",
            "ZExlYWd1ZS5wcm90bxoaTUdfR3VpbGRWb2ljZUNoYW5uZWwucHJvdG8aFU1H",
            "X0hlcm9pY1NwaXJpdC5wcm90bxoXTUdfSGlkZGVuVHJlYXN1cmUucHJvdG8a",
            "DU1HX0lESVAucHJvdG8aGU1HX0lESVBTZXJpYWxOdW1iZXIucHJvdG8aEU1H",
            "X0ludGVyYWN0LnByb3RvGhpNR19MZWFkZXJCb2FyZENsaWVudC5wcm90bxoQ",
            "TUdfTGlicmFyeS5wcm90bxoQTUdfTGlmZWpvYi5wcm90bxoOTUdfTG9naW4u",
            "cHJvdG8aEE1HX0xvdHRlcnkucHJvdG8aDU1HX01haWwucHJvdG8aEE1HX01h",
            "cERhdGEucHJvdG8aDk1HX01hdGNoLnByb3RvGg5NR19Nb3VudC5wcm90bxoO",
            "TUdfTW92ZXIucHJvdG8aFU1HX011bHRpRHVuZ2Vvbi5wcm90bxoMTUdfTVZQ",
            "LnByb3RvGhRNR19OZXdBY3Rpdml0eS5wcm90bxoNTUdfUGFjay5wcm90bxoQ",
            "TUdfUGFyYWdvbi5wcm90bxoMTUdfUGF5LnByb3RvGhFNR19QZXJzb25hbC5w",
            "cm90bxoMTUdfUGV0LnByb3RvGg9NR19QbGF5ZXIucHJvdG8aHU1HX1BsYXll",
            "ck9mZmxpbmVNZXNzYWdlLnByb3RvGhNNR19QbGF5TWV0aG9kLnByb3RvGhNN",
            "R19QbG90QWN0aW5nLnByb3RvGhNNR19QdWJsaWNDaGF0LnByb3RvGhVNR19Q",
            "dWJsaWNTZXJ2ZXIucHJvdG8aGE1HX1JhaW5ib3dLb2lfSW5pdC5wcm90bxoV",
            "TUdfUmVsYXRpb25zaGlwLnByb3RvGg5NR19TY2VuZS5wcm90bxoUTUdfU2Nl",
            "bmVTdHJlYW0ucHJvdG8aD01HX1NlYXNvbi5wcm90bxoTTUdfU2Vhc29uUGFn",
            "ZS5wcm90bxoVTUdfU2Vhc29uUmVmaW5lLnByb3RvGhVNR19TZWFzb25UYWxl",
            "bnQucHJvdG8aGE1HX1NlcnZlckNsaWVudE1zZy5wcm90bxoQTUdfU2V0dGlu",
            "Zy5wcm90bxoNTUdfU2hvcC5wcm90bxoOTUdfU2llZ2UucHJvdG8aDk1HX1Nr",
            "aWxsLnByb3RvGhRNR19Ta2lsbEdyb3d0aC5wcm90bxoVTUdfU29jaWFsT3V0",
            "Zml0LnByb3RvGhZNR19TcGVjaWFsRWZmZWN0LnByb3RvGhVNR19TdGFnZVJl",
            "d2FyZHMucHJvdG8aD01HX1N0YWxscy5wcm90bxoOTUdfU3RhdGUucHJvdG8a",
            "E01HX1N0YXRpc3RpY3MucHJvdG8aFE1HX1N0b3JhZ2VIb2xlLnByb3RvGg1N",
            "R19UYXNrLnByb3RvGg1NR19UZWFtLnByb3RvGhlNR19UZXJyaXRvcnlBdWN0",
            "aW9uLnByb3RvGhZNR19UZXJyaXRvcnlXYXJzLnByb3RvGhFNR19UaHJlZURh",
            "eS5wcm90bxoOTUdfVGl0bGUucHJvdG8aDk1HX1RvdGVtLnByb3RvGhRNR19U",
            "cmFkZUNlbnRlci5wcm90bxoUTUdfVHJhZGVNYXJrZXQucHJvdG8aEU1HX1Ry",
            "YWluaW5nLnByb3RvGhRNR19UcmFuc0FjdGlvbi5wcm90bxoTTUdfVHlwZVdy",
            "aXRlci5wcm90bxoRTUdfV2FyZFJvYmUucHJvdG8aGU1HX1dvcmxkRXhwbG9y",
            "YXRpb24ucHJvdG8aDU1HX1pvbmUucHJvdG8ixgMKF0RCQ2VyZW1vbnlJbmZv",
            "SW5jcmVtZW50EhgKC0NhblRodW1ic1VwGAogASgISACIAQESIQoUVGh1bWJz",
            "VXBFbmRUaW1lU3RhbXAYFCABKANIAYgBARJICg1UaHVtYnNVcFJvbGVzGB4g",
            "AygLMjEucm9tc2cuREJDZXJlbW9ueUluZm9JbmNyZW1lbnQuVGh1bWJzVXBS",
            "b2xlc0VudHJ5Eh4KEUNlcmVtb255U3RhcnRUaW1lGCggASgDSAKIAQEaUwob",
            "VGh1bWJzVXBSb2xlc0ZpZWxkSW5jcmVtZW50Eg0KA2FsbBgBIAEoCEgAEg0K",
            "A2luYxgCIAEoCEgAEg0KA2RlbBgDIAEoCEgAQgcKBXZhbHVlGnAKElRodW1i",
            "c1VwUm9sZXNFbnRyeRILCgNrZXkYASABKAMSSQoFdmFsdWUYAiABKAsyOi5y",
            "b21zZy5EQkNlcmVtb255SW5mb0luY3JlbWVudC5UaHVtYnNVcFJvbGVzRmll",
            "bGRJbmNyZW1lbnQ6AjgBQg4KDF9DYW5UaHVtYnNVcEIXChVfVGh1bWJzVXBF",
            "bmRUaW1lU3RhbXBCFAoSX0NlcmVtb255U3RhcnRUaW1lIsMGCiJEQkZseWlu",
            "Z0RyYWdvblByb2R1Y2VJbmZvSW5jcmVtZW50ElgKC3Byb2R1Y3RJbmZvGAog",
            "ASgLMkMucm9tc2cuREJGbHlpbmdEcmFnb25Qcm9kdWNlSW5mb0luY3JlbWVu",
            "dC5wcm9kdWN0SW5mb0ZpZWxkSW5jcmVtZW50EloKDGNlcmVtb255SW5mbxgU",
            "IAEoCzJELnJvbXNnLkRCRmx5aW5nRHJhZ29uUHJvZHVjZUluZm9JbmNyZW1l",
            "bnQuY2VyZW1vbnlJbmZvRmllbGRJbmNyZW1lbnQSHAoPUHJvY2Vzc1VuaXF1",
            "ZUlkGB4gASgDSACIAQESGAoLT3duZXJSb2xlSWQYKCABKANIAYgBARJNCgpT",
            "dGFydFJvbGVzGDIgAygLMjkucm9tc2cuREJGbHlpbmdEcmFnb25Qcm9kdWNl",
            "SW5mb0luY3JlbWVudC5TdGFydFJvbGVzRW50cnkadwoZcHJvZHVjdEluZm9G",
            "aWVsZEluY3JlbWVudBIjCgNhbGwYASABKAsyFC5yb21zZy5EQlByb2R1Y3RJ",
            "bmZvSAASLAoDaW5jGAIgASgLMh0ucm9tc2cuREJQcm9kdWN0SW5mb0luY3Jl",
            "bWVudEgAQgcKBXZhbHVlGnoKGmNlcmVtb255SW5mb0ZpZWxkSW5jcmVtZW50",
            "EiQKA2FsbBgBIAEoCzIVLnJvbXNnLkRCQ2VyZW1vbnlJbmZvSAASLQoDaW5j",
            "GAIgASgLMh4ucm9tc2cuREJDZXJlbW9ueUluZm9JbmNyZW1lbnRIAEIHCgV2",
            "YWx1ZRpQChhTdGFydFJvbGVzRmllbGRJbmNyZW1lbnQSDQoDYWxsGAEgASgD",
            "SAASDQoDaW5jGAIgASgDSAASDQoDZGVsGAMgASgISABCBwoFdmFsdWUadQoP",
            "U3RhcnRSb2xlc0VudHJ5EgsKA2tleRgBIAEoAxJRCgV2YWx1ZRgCIAEoCzJC",
            "LnJvbXNnLkRCRmx5aW5nRHJhZ29uUHJvZHVjZUluZm9JbmNyZW1lbnQuU3Rh",
            "cnRSb2xlc0ZpZWxkSW5jcmVtZW50OgI4AUISChBfUHJvY2Vzc1VuaXF1ZUlk",
            "Qg4KDF9Pd25lclJvbGVJZCL4BQoWREJQcm9kdWN0SW5mb0luY3JlbWVudBIc",
            "Cg9SZWxlYXNlUHJvZ3Jlc3MYCiABKAVIAIgBARIgChNQcm9jZXNzRW5kVGlt",
            "ZVN0YW1wGBQgASgDSAGIAQESSQoOQXNzaXN0YW50Um9sZXMYHiADKAsyMS5y",
            "b21zZy5EQlByb2R1Y3RJbmZvSW5jcmVtZW50LkFzc2lzdGFudFJvbGVzRW50",
            "cnkSHQoQRXh0cmFSZXdhcmRJbmRleBgoIAEoBUgCiAEBEj0KCE9yaUl0ZW1z",
            "GDIgAygLMisucm9tc2cuREJQcm9kdWN0SW5mb0luY3JlbWVudC5PcmlJdGVt",
      "c0VudHJ5Eh4KEUhhc1NlbGZBY2NlbGVyYXRlGDwgASgISAOIAQEaVAocQXNz",
      "aXN0YW50Um9sZXNGaWVsZEluY3JlbWVudBINCgNhbGwYASABKAhIABINCgNp",
      "bmMYAiABKAhIABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRpOChZPcmlJdGVt",
      "c0ZpZWxkSW5jcmVtZW50Eg0KA2FsbBgBIAEoBUgAEg0KA2luYxgCIAEoBUgA",
      "Eg0KA2RlbBgDIAEoCEgAQgcKBXZhbHVlGnEKE0Fzc2lzdGFudFJvbGVzRW50",
      "cnkSCwoDa2V5GAEgASgDEkkKBXZhbHVlGAIgASgLMjoucm9tc2cuREJQcm9k",
      "dWN0SW5mb0luY3JlbWVudC5Bc3Npc3RhbnRSb2xlc0ZpZWxkSW5jcmVtZW50",
      "OgI4ARplCg1PcmlJdGVtc0VudHJ5EgsKA2tleRgBIAEoBRJDCgV2YWx1ZRgC",
      "IAEoCzI0LnJvbXNnLkRCUHJvZHVjdEluZm9JbmNyZW1lbnQuT3JpSXRlbXNG",
      "aWVsZEluY3JlbWVudDoCOAFCEgoQX1JlbGVhc2VQcm9ncmVzc0IWChRfUHJv",
      "Y2Vzc0VuZFRpbWVTdGFtcEITChFfRXh0cmFSZXdhcmRJbmRleEIUChJfSGFz",
      "U2VsZkFjY2VsZXJhdGViBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves imports against the dependency array,
      // which must list the same files in the same order as the imports recorded in the data, or
      // the build fails. The GeneratedClrTypeInfo tree mirrors the message order in the data: the
      // outer entry has no enums or extensions (the two nulls) and three messages. For each
      // message, the first name array lists C# property names bound by reflection and the second
      // lists oneof names. The nested entries cover the FieldIncrement types, each with properties
      // All, Inc and sometimes Del, and one oneof named Value. Null slots stand for nested types
      // with no generated class.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBCeremonyInfoIncrement), global::Romsg.DBCeremonyInfoIncrement.Parser, new[]{ "CanThumbsUp", "ThumbsUpEndTimeStamp", "ThumbsUpRoles", "CeremonyStartTime" }, new[]{ "CanThumbsUp", "ThumbsUpEndTimeStamp", "CeremonyStartTime" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBCeremonyInfoIncrement.Types.ThumbsUpRolesFieldIncrement), global::Romsg.DBCeremonyInfoIncrement.Types.ThumbsUpRolesFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null), null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFlyingDragonProduceInfoIncrement), global::Romsg.DBFlyingDragonProduceInfoIncrement.Parser, new[]{ "ProductInfo", "CeremonyInfo", "ProcessUniqueId", "OwnerRoleId", "StartRoles" }, new[]{ "ProcessUniqueId", "OwnerRoleId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFlyingDragonProduceInfoIncrement.Types.productInfoFieldIncrement), global::Romsg.DBFlyingDragonProduceInfoIncrement.Types.productInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFlyingDragonProduceInfoIncrement.Types.ceremonyInfoFieldIncrement), global::Romsg.DBFlyingDragonProduceInfoIncrement.Types.ceremonyInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBFlyingDragonProduceInfoIncrement.Types.StartRolesFieldIncrement), global::Romsg.DBFlyingDragonProduceInfoIncrement.Types.StartRolesFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null), null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBProductInfoIncrement), global::Romsg.DBProductInfoIncrement.Parser, new[]{ "ReleaseProgress", "ProcessEndTimeStamp", "AssistantRoles", "ExtraRewardIndex", "OriItems", "HasSelfAccelerate" }, new[]{ "ReleaseProgress", "ProcessEndTimeStamp", "ExtraRewardIndex", "HasSelfAccelerate" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBProductInfoIncrement.Types.AssistantRolesFieldIncrement), global::Romsg.DBProductInfoIncrement.Types.AssistantRolesFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBProductInfoIncrement.Types.OriItemsFieldIncrement), global::Romsg.DBProductInfoIncrement.Types.OriItemsFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null), null, null, })
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
