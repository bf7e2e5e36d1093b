#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg {
  /// <summary>Holder for reflection information generated from MG_SeasonIncrement.proto</summary>
  public static class MGSeasonIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_SeasonIncrement.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The first read of this property forces the static constructor to run, so it never hands
      // back an unset field. If that constructor throws, for instance because an imported file's
      // descriptor cannot be built, every later read throws TypeInitializationException rather
      // than returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written once, as the last act of the static constructor, and by nothing else in this class.
    /// After type initialisation it stays fixed and is shared by every caller of Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime calls this at most once per application domain. Reading each imported file's
    /// Descriptor inside it starts the static constructors of those reflection classes first.
    /// Dependencies are therefore fully built before this file's descriptor links against them, and
    /// the order in which callers touch these classes does not matter.
    /// </summary>
    static MGSeasonIncrementReflection() {
      // The chunks are joined into one Base64 text before decoding. If an edit leaves the text
      // with invalid characters or a bad length, Convert.FromBase64String throws FormatException.
      // If the text stays valid Base64 but no longer agrees with the dependency list or the type
      // bindings below, the error can instead surface inside FromGeneratedCode. Either way the
      // whole type fails to initialise.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChlNR19TZWFzb25fSW5jcmVtZW50LnByb3RvEgVyb21zZxoOQVBJRXJyb3Iu",
            "cHJvdG8aFGNsaWVudDJzZXJ2aWNlLnByb3RvGhFGaWVsZE9wdGlvbi5wcm90",
            "bxoNR01fQ2hhdC5wcm90bxoUTUdfQWNoaWV2ZW1lbnQucHJvdG8aEU1HX0Fj",
            "dGl2aXR5LnByb3RvGhJNR19BZHZlbnR1cmUucHJvdG8aF01HX0FkdmVudHVy",
            "ZUdyb3VwLnByb3RvGgxNR19BRksucHJvdG8aE01HX0FyZWFDb25jdXIucHJv",
            "dG8aEE1HX0F1Y3Rpb24ucHJvdG8aEE1HX0JhcnJvb20ucHJvdG8aDU1HX0Jh",
            "c2UucHJvdG8aEE1HX0Jhc2VNZ3IucHJvdG8aEE1HX0JsdWVEYmcucHJvdG8a",
            "Ek1HX0Jyb2FkQ2FzdC5wcm90bxoNTUdfQ2FyZC5wcm90bxoWTUdfQ2FyZWVy",
            "U3BlY2lhbC5wcm90bxoNTUdfQ2VsbC5wcm90bxoQTUdfQ2VsbE1nci5wcm90",
            "bxoNTUdfQ2hhdC5wcm90bxoQTUdfQ2hpY2tlbi5wcm90bxoPTUdfQ29tbW9u",
            "LnByb3RvGgtNR19EQi5wcm90bxoPTUdfRGVmaW5lLnByb3RvGhVNR19EcmFn",
            "b25Jc2xhbmQucHJvdG8aEE1HX0R1bmdlb24ucHJvdG8aD01HX0VtYmxlbS5w",
            "cm90bxoSTUdfRW1vamlQbGF5LnByb3RvGg9NR19FbnRpdHkucHJvdG8aEk1H",
            "X0VxdWlwbWVudC5wcm90bxoTTUdfRmlyc3RIZWFydC5wcm90bxoVTUdfRmx5",
            "aW5nRHJhZ29uLnByb3RvGg9NR19GcmllbmQucHJvdG8aEU1HX0Z1bmN0aW9u",
            "LnByb3RvGhBNR19HYXRld2F5LnByb3RvGg5NR19HZW5yZS5wcm90bxoUTUdf",
            "R2xvYmFsQ2FjaGUucHJvdG8aDk1HX0d1aWRlLnByb3RvGg5NR19HdWlsZC5w",
            "cm90bxoZTUdfR3VpbGRCbGFja01hcmtldC5wcm90bxoWTUdfR3VpbGRDYW1w",
            "RmlyZS5wcm90bxohTUdfR3VpbGREcmFjdWxhV2VkZGluZ19Jbml0LnByb3Rv",
            "GhxNR19HdWlsZERyYWN1bGFXZWRkaW5nLnByb3RvGhRNR19HdWlsZExlYWd1",
            "ZS5wcm90bxoaTUdfR3VpbGRWb2ljZUNoYW5uZWwucHJvdG8aFU1HX0hlcm9p",
            "Y1NwaXJpdC5wcm90bxoXTUdfSGlkZGVuVHJlYXN1cmUucHJvdG8aDU1HX0lE",
            "SVAucHJvdG8aGU1HX0lESVBTZXJpYWxOdW1iZXIucHJvdG8aEU1HX0ludGVy",
            "YWN0LnByb3RvGhpNR19MZWFkZXJCb2FyZENsaWVudC5wcm90bxoQTUdfTGli",
            "cmFyeS5wcm90bxoQTUdfTGlmZWpvYi5wcm90bxoOTUdfTG9naW4ucHJvdG8a",
            "EE1HX0xvdHRlcnkucHJvdG8aDU1HX01haWwucHJvdG8aEE1HX01hcERhdGEu",
            "cHJvdG8aDk1HX01hdGNoLnByb3RvGg5NR19Nb3VudC5wcm90bxoOTUdfTW92",
            "ZXIucHJvdG8aFU1HX011bHRpRHVuZ2Vvbi5wcm90bxoMTUdfTVZQLnByb3Rv",
            "GhRNR19OZXdBY3Rpdml0eS5wcm90bxoNTUdfUGFjay5wcm90bxoQTUdfUGFy",
            "YWdvbi5wcm90bxoMTUdfUGF5LnByb3RvGhFNR19QZXJzb25hbC5wcm90bxoM",
            "TUdfUGV0LnByb3RvGg9NR19QbGF5ZXIucHJvdG8aHU1HX1BsYXllck9mZmxp",
            "bmVNZXNzYWdlLnByb3RvGhNNR19QbGF5TWV0aG9kLnByb3RvGhNNR19QbG90",
            "QWN0aW5nLnByb3RvGhNNR19QdWJsaWNDaGF0LnByb3RvGhVNR19QdWJsaWNT",
            "ZXJ2ZXIucHJvdG8aGE1HX1JhaW5ib3dLb2lfSW5pdC5wcm90bxoVTUdfUmVs",
            "YXRpb25zaGlwLnByb3RvGg5NR19TY2VuZS5wcm90bxoUTUdfU2NlbmVTdHJl",
            "YW0ucHJvdG8aD01HX1NlYXNvbi5wcm90bxoTTUdfU2Vhc29uUGFnZS5wcm90",
            "bxoVTUdfU2Vhc29uUmVmaW5lLnByb3RvGhVNR19TZWFzb25UYWxlbnQucHJv",
            "dG8aGE1HX1NlcnZlckNsaWVudE1zZy5wcm90bxoQTUdfU2V0dGluZy5wcm90",
            "bxoNTUdfU2hvcC5wcm90bxoOTUdfU2llZ2UucHJvdG8aDk1HX1NraWxsLnBy",
            "b3RvGhRNR19Ta2lsbEdyb3d0aC5wcm90bxoVTUdfU29jaWFsT3V0Zml0LnBy",
            "b3RvGhZNR19TcGVjaWFsRWZmZWN0LnByb3RvGhVNR19TdGFnZVJld2FyZHMu",
            "cHJvdG8aD01HX1N0YWxscy5wcm90bxoOTUdfU3RhdGUucHJvdG8aE01HX1N0",
            "YXRpc3RpY3MucHJvdG8aFE1HX1N0b3JhZ2VIb2xlLnByb3RvGg1NR19UYXNr",
            "LnByb3RvGg1NR19UZWFtLnByb3RvGhlNR19UZXJyaXRvcnlBdWN0aW9uLnBy",
            "b3RvGhZNR19UZXJyaXRvcnlXYXJzLnByb3RvGhFNR19UaHJlZURheS5wcm90",
            "bxoOTUdfVGl0bGUucHJvdG8aDk1HX1RvdGVtLnByb3RvGhRNR19UcmFkZUNl",
            "bnRlci5wcm90bxoUTUdfVHJhZGVNYXJrZXQucHJvdG8aEU1HX1RyYWluaW5n",
            "LnByb3RvGhRNR19UcmFuc0FjdGlvbi5wcm90bxoTTUdfVHlwZVdyaXRlci5w",
            "cm90bxoRTUdfV2FyZFJvYmUucHJvdG8aGU1HX1dvcmxkRXhwbG9yYXRpb24u",
            "cHJvdG8aDU1HX1pvbmUucHJvdG8iswQKGkRCU2Vhc29uU3RhZ2VJbmZvSW5j",
            "cmVtZW50EhQKB3N0YWdlSWQYCiABKANIAIgBARIXCgpzZWFzb25BcmVhGBQg",
            "ASgDSAGIAQESFQoIcGxheWJvb2sYHiABKANIAogBARJMCglib3JuQXJlYXMY",
            "KCABKAsyOS5yb21zZy5EQlNlYXNvblN0YWdlSW5mb0luY3JlbWVudC5ib3Ju",
            "QXJlYXNGaWVsZEluY3JlbWVudBIVCghjYW5NYXRjaBgyIAEoCEgDiAEBEhUK",
            "CGZpbmlzaGVkGDwgASgISASIAQEaKAoXYm9ybkFyZWFzUmVwZWF0ZWRPcmln",
            "aW4SDQoFdmFsdWUYASADKAMaKwoaYm9ybkFyZWFzUmVwZWF0ZWRJbmNyZW1l",
            "bnQSDQoFdmFsdWUYASADKAMauQEKF2Jvcm5BcmVhc0ZpZWxkSW5jcmVtZW50",
            "EkgKA2FsbBgBIAEoCzI5LnJvbXNnLkRCU2Vhc29uU3RhZ2VJbmZvSW5jcmVt",
            "ZW50LmJvcm5BcmVhc1JlcGVhdGVkT3JpZ2luSAASSwoDaW5jGAIgASgLMjwu",
            "cm9tc2cuREJTZWFzb25TdGFnZUluZm9JbmNyZW1lbnQuYm9ybkFyZWFzUmVw",
            "ZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZUIKCghfc3RhZ2VJZEINCgtfc2Vh",
            "c29uQXJlYUILCglfcGxheWJvb2tCCwoJX2Nhbk1hdGNoQgsKCV9maW5pc2hl",
            "ZCKIAwoeU2Vhc29uQXJlYU1hdGNoUmVzdWx0SW5jcmVtZW50Ek0KDG1hdGNo",
            "UmVzdWx0cxgKIAMoCzI3LnJvbXNnLlNlYXNvbkFyZWFNYXRjaFJlc3VsdElu",
            "Y3JlbWVudC5NYXRjaFJlc3VsdHNFbnRyeRqfAQoabWF0Y2hSZXN1bHRzRmll",
            "bGRJbmNyZW1lbnQSLwoDYWxsGAEgASgLMiAucm9tc2cuU2Vhc29uQXJlYU1h",
            "dGNoUmVzdWx0SXRlbUgAEjgKA2luYxgCIAEoCzIpLnJvbXNnLlNlYXNvbkFy",
            "ZWFNYXRjaFJlc3VsdEl0ZW1JbmNyZW1lbnRIABINCgNkZWwYAyABKAhIAEIH",
            "CgV2YWx1ZRp1ChFNYXRjaFJlc3VsdHNFbnRyeRILCgNrZXkYASABKAkSTwoF",
            "dmFsdWUYAiABKAsyQC5yb21zZy5TZWFzb25BcmVhTWF0Y2hSZXN1bHRJbmNy",
            "ZW1lbnQubWF0Y2hSZXN1bHRzRmllbGRJbmNyZW1lbnQ6AjgBIo0ECiJTZWFz",
            "b25BcmVhTWF0Y2hSZXN1bHRJdGVtSW5jcmVtZW50EhkKDHNlYXNvbkFyZWFJ",
            "ZBgKIAEoA0gAiAEBEhMKBnNlYXNvbhgUIAEoA0gBiAEBEhUKCHBsYXlib29r",
            "GB4gASgDSAKIAQESVAoJYm9ybkFyZWFzGCggASgLMkEucm9tc2cuU2Vhc29u",
            "QXJlYU1hdGNoUmVzdWx0SXRlbUluY3JlbWVudC5ib3JuQXJlYXNGaWVsZElu",
            "Y3JlbWVudBooChdib3JuQXJlYXNSZXBlYXRlZE9yaWdpbhINCgV2YWx1ZRgB",
            "IAMoAxorChpib3JuQXJlYXNSZXBlYXRlZEluY3JlbWVudBINCgV2YWx1ZRgB",
            "IAMoAxrJAQoXYm9ybkFyZWFzRmllbGRJbmNyZW1lbnQSUAoDYWxsGAEgASgL",
            "MkEucm9tc2cuU2Vhc29uQXJlYU1hdGNoUmVzdWx0SXRlbUluY3JlbWVudC5i",
            "b3JuQXJlYXNSZXBlYXRlZE9yaWdpbkgAElMKA2luYxgCIAEoCzJELnJvbXNn",
            "LlNlYXNvbkFyZWFNYXRjaFJlc3VsdEl0ZW1JbmNyZW1lbnQuYm9ybkFyZWFz",
            "UmVwZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZUIPCg1fc2Vhc29uQXJlYUlk",
            "QgkKB19zZWFzb25CCwoJX3BsYXlib29rIqkFCiVTZWFzb25BcmVhTWF0Y2hW",
            "ZXJzaW9uUmVzdWx0SW5jcmVtZW50ElYKDXZlcnNpb25SZXN1bHQYCiADKAsy",
            "Py5yb21zZy5TZWFzb25BcmVhTWF0Y2hWZXJzaW9uUmVzdWx0SW5jcmVtZW50",
            "LlZlcnNpb25SZXN1bHRFbnRyeRJKCgdjb3VudGVyGBQgAygLMjkucm9tc2cu",
            "U2Vhc29uQXJlYU1hdGNoVmVyc2lvblJlc3VsdEluY3JlbWVudC5Db3VudGVy",
            "RW50cnkamAEKG3ZlcnNpb25SZXN1bHRGaWVsZEluY3JlbWVudBIrCgNhbGwY",
            "ASABKAsyHC5yb21zZy5TZWFzb25BcmVhTWF0Y2hSZXN1bHRIABI0CgNpbmMY",
            "AiABKAsyJS5yb21zZy5TZWFzb25BcmVhTWF0Y2hSZXN1bHRJbmNyZW1lbnRI",
            "ABINCgNkZWwYAyABKAhIAEIHCgV2YWx1ZRpNChVjb3VudGVyRmllbGRJbmNy",
            "ZW1lbnQSDQoDYWxsGAEgASgFSAASDQoDaW5jGAIgASgFSAASDQoDZGVsGAMg",
            "ASgISABCBwoFdmFsdWUafgoSVmVyc2lvblJlc3VsdEVudHJ5EgsKA2tleRgB",
            "IAEoCRJXCgV2YWx1ZRgCIAEoCzJILnJvbXNnLlNlYXNvbkFyZWFNYXRjaFZl",
            "cnNpb25SZXN1bHRJbmNyZW1lbnQudmVyc2lvblJlc3VsdEZpZWxkSW5jcmVt",
            "ZW50OgI4ARpyCgxDb3VudGVyRW50cnkSCwoDa2V5GAEgASgFElEKBXZhbHVl",
            "GAIgASgLMkIucm9tc2cuU2Vhc29uQXJlYU1hdGNoVmVyc2lvblJlc3VsdElu",
            "Y3JlbWVudC5jb3VudGVyRmllbGRJbmNyZW1lbnQ6AjgBIoQBChRTZWFzb25T",
            "dGF0ZUluY3JlbWVudBIVCghzZWFzb25JZBgKIAEoA0gAiAEBEhcKCnBsYXlC",
            "b29rSWQYFCABKANIAYgBARIUCgdzdGFnZUlkGB4gASgDSAKIAQFCCwoJX3Nl",
            "YXNvbklkQg0KC19wbGF5Qm9va0lkQgoKCF9zdGFnZUlkYgZwcm90bzM="));
      // The dependency array must name the imported files in the same count and order as the
      // serialized descriptor. Google.Protobuf checks this and throws
      // DescriptorValidationException on a mismatch. The root GeneratedClrTypeInfo has null enum
      // and extension slots, then one entry per message, matched to the descriptor by position.
      // Each entry gives the type, its parser, property names in field order, then oneof names.
      // For DBSeasonStageInfoIncrement, five of its six properties reappear as oneof names, the
      // per-field oneofs proto3 uses for optional scalars, so BornAreas alone has none. In
      // bornAreasFieldIncrement, All and Inc share the oneof Value, so setting one clears the
      // other. A null nested slot marks a nested message that has no class of its own.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSeasonStageInfoIncrement), global::Romsg.DBSeasonStageInfoIncrement.Parser, new[]{ "StageId", "SeasonArea", "Playbook", "BornAreas", "CanMatch", "Finished" }, new[]{ "StageId", "SeasonArea", "Playbook", "CanMatch", "Finished" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSeasonStageInfoIncrement.Types.bornAreasRepeatedOrigin), global::Romsg.DBSeasonStageInfoIncrement.Types.bornAreasRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSeasonStageInfoIncrement.Types.bornAreasRepeatedIncrement), global::Romsg.DBSeasonStageInfoIncrement.Types.bornAreasRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSeasonStageInfoIncrement.Types.bornAreasFieldIncrement), global::Romsg.DBSeasonStageInfoIncrement.Types.bornAreasFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonAreaMatchResultIncrement), global::Romsg.SeasonAreaMatchResultIncrement.Parser, new[]{ "MatchResults" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonAreaMatchResultIncrement.Types.matchResultsFieldIncrement), global::Romsg.SeasonAreaMatchResultIncrement.Types.matchResultsFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonAreaMatchResultItemIncrement), global::Romsg.SeasonAreaMatchResultItemIncrement.Parser, new[]{ "SeasonAreaId", "Season", "Playbook", "BornAreas" }, new[]{ "SeasonAreaId", "Season", "Playbook" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedOrigin), global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedIncrement), global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasFieldIncrement), global::Romsg.SeasonAreaMatchResultItemIncrement.Types.bornAreasFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonAreaMatchVersionResultIncrement), global::Romsg.SeasonAreaMatchVersionResultIncrement.Parser, new[]{ "VersionResult", "Counter" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonAreaMatchVersionResultIncrement.Types.versionResultFieldIncrement), global::Romsg.SeasonAreaMatchVersionResultIncrement.Types.versionResultFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonAreaMatchVersionResultIncrement.Types.counterFieldIncrement), global::Romsg.SeasonAreaMatchVersionResultIncrement.Types.counterFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SeasonStateIncrement), global::Romsg.SeasonStateIncrement.Parser, new[]{ "SeasonId", "PlayBookId", "StageId" }, new[]{ "SeasonId", "PlayBookId", "StageId" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
