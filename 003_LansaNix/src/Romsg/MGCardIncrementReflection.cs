#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Card_Increment.proto</summary>
  public static partial class MGCardIncrementReflection {

    #region Descriptor
    /// <summary>
    /// Holds the built descriptor. In the code here it is written in one place only, the static
    /// constructor, and it is never reassigned after that, so every caller shares the same
    /// instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The C# runtime runs the static constructor before this getter's first use, so the getter
    /// never returns the field before it has been assigned. If building the descriptor throws, the
    /// runtime wraps the error in a TypeInitializationException, and every later access to this
    /// class fails the same way instead of retrying.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Runs exactly once, on first touch of the class, and the CLR serializes type initialization
    /// across threads. The order inside matters: the bytes must be decoded before FromGeneratedCode
    /// can parse them, and the field is assigned only after the descriptor is fully built and
    /// cross-linked, so no reader sees a partial result.
    /// </summary>
    static MGCardIncrementReflection() {
      // The literal is split into many short pieces that string.Concat joins back into one Base64
      // string before decoding. Removing, reordering or altering any piece changes the bytes. That
      // can make Convert.FromBase64String throw a FormatException, or it can produce a descriptor
      // that fails to parse or link in the next step. Either failure surfaces through the
      // type-initialization behaviour noted on the Descriptor property.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdNR19DYXJkX0luY3JlbWVudC5wcm90bxIFcm9tc2caDkFQSUVycm9yLnBy",
            "b3RvGhRjbGllbnQyc2VydmljZS5wcm90bxoRRmllbGRPcHRpb24ucHJvdG8a",
            "DUdNX0NoYXQucHJvdG8aFE1HX0FjaGlldmVtZW50LnByb3RvGhFNR19BY3Rp",
            "dml0eS5wcm90bxoSTUdfQWR2ZW50dXJlLnByb3RvGhdNR19BZHZlbnR1cmVH",
            "cm91cC5wcm90bxoMTUdfQUZLLnByb3RvGhNNR19BcmVhQ29uY3VyLnByb3Rv",
            "GhBNR19BdWN0aW9uLnByb3RvGhBNR19CYXJyb29tLnByb3RvGg1NR19CYXNl",
            "LnByb3RvGhBNR19CYXNlTWdyLnByb3RvGhBNR19CbHVlRGJnLnByb3RvGhJN",
            "R19Ccm9hZENhc3QucHJvdG8aDU1HX0NhcmQucHJvdG8aFk1HX0NhcmVlclNw",
            "ZWNpYWwucHJvdG8aDU1HX0NlbGwucHJvdG8aEE1HX0NlbGxNZ3IucHJvdG8a",
            "DU1HX0NoYXQucHJvdG8aEE1HX0NoaWNrZW4ucHJvdG8aGU1HX0NvbW1vbl9J",
            "bmNyZW1lbnQucHJvdG8aD01HX0NvbW1vbi5wcm90bxoLTUdfREIucHJvdG8a",
            "D01HX0RlZmluZS5wcm90bxoVTUdfRHJhZ29uSXNsYW5kLnByb3RvGhBNR19E",
            "dW5nZW9uLnByb3RvGg9NR19FbWJsZW0ucHJvdG8aEk1HX0Vtb2ppUGxheS5w",
            "cm90bxoPTUdfRW50aXR5LnByb3RvGhJNR19FcXVpcG1lbnQucHJvdG8aE01H",
            "X0ZpcnN0SGVhcnQucHJvdG8aFU1HX0ZseWluZ0RyYWdvbi5wcm90bxoPTUdf",
            "RnJpZW5kLnByb3RvGhFNR19GdW5jdGlvbi5wcm90bxoQTUdfR2F0ZXdheS5w",
            "cm90bxoOTUdfR2VucmUucHJvdG8aFE1HX0dsb2JhbENhY2hlLnByb3RvGg5N",
            "R19HdWlkZS5wcm90bxoOTUdfR3VpbGQucHJvdG8aGU1HX0d1aWxkQmxhY2tN",
            "YXJrZXQucHJvdG8aFk1HX0d1aWxkQ2FtcEZpcmUucHJvdG8aIU1HX0d1aWxk",
            "RHJhY3VsYVdlZGRpbmdfSW5pdC5wcm90bxocTUdfR3VpbGREcmFjdWxhV2Vk",
            "ZGluZy5wcm90bxoUTUdfR3VpbGRMZWFndWUucHJvdG8aGk1HX0d1aWxkVm9p",
            "Y2VDaGFubmVsLnByb3RvGhVNR19IZXJvaWNTcGlyaXQucHJvdG8aF01HX0hp",
            "ZGRlblRyZWFzdXJlLnByb3RvGg1NR19JRElQLnByb3RvGhlNR19JRElQU2Vy",
            "aWFsTnVtYmVyLnByb3RvGhFNR19JbnRlcmFjdC5wcm90bxoaTUdfTGVhZGVy",
            "Qm9hcmRDbGllbnQucHJvdG8aEE1HX0xpYnJhcnkucHJvdG8aEE1HX0xpZmVq",
            "b2IucHJvdG8aDk1HX0xvZ2luLnByb3RvGhBNR19Mb3R0ZXJ5LnByb3RvGg1N",
            "R19NYWlsLnByb3RvGhBNR19NYXBEYXRhLnByb3RvGg5NR19NYXRjaC5wcm90",
            "bxoOTUdfTW91bnQucHJvdG8aDk1HX01vdmVyLnByb3RvGhVNR19NdWx0aUR1",
            "bmdlb24ucHJvdG8aDE1HX01WUC5wcm90bxoUTUdfTmV3QWN0aXZpdHkucHJv",
            "dG8aDU1HX1BhY2sucHJvdG8aEE1HX1BhcmFnb24ucHJvdG8aDE1HX1BheS5w",
            "cm90bxoRTUdfUGVyc29uYWwucHJvdG8aDE1HX1BldC5wcm90bxoPTUdfUGxh",
            "eWVyLnByb3RvGh1NR19QbGF5ZXJPZmZsaW5lTWVzc2FnZS5wcm90bxoTTUdf",
            "UGxheU1ldGhvZC5wcm90bxoTTUdfUGxvdEFjdGluZy5wcm90bxoTTUdfUHVi",
            "bGljQ2hhdC5wcm90bxoVTUdfUHVibGljU2VydmVyLnByb3RvGhhNR19SYWlu",
            "Ym93S29pX0luaXQucHJvdG8aFU1HX1JlbGF0aW9uc2hpcC5wcm90bxoOTUdf",
            "U2NlbmUucHJvdG8aFE1HX1NjZW5lU3RyZWFtLnByb3RvGg9NR19TZWFzb24u",
            "cHJvdG8aE01HX1NlYXNvblBhZ2UucHJvdG8aFU1HX1NlYXNvblJlZmluZS5w",
            "cm90bxoVTUdfU2Vhc29uVGFsZW50LnByb3RvGhhNR19TZXJ2ZXJDbGllbnRN",
            "c2cucHJvdG8aEE1HX1NldHRpbmcucHJvdG8aDU1HX1Nob3AucHJvdG8aDk1H",
            "X1NpZWdlLnByb3RvGg5NR19Ta2lsbC5wcm90bxoUTUdfU2tpbGxHcm93dGgu",
            "cHJvdG8aFU1HX1NvY2lhbE91dGZpdC5wcm90bxoWTUdfU3BlY2lhbEVmZmVj",
            "dC5wcm90bxoVTUdfU3RhZ2VSZXdhcmRzLnByb3RvGg9NR19TdGFsbHMucHJv",
            "dG8aDk1HX1N0YXRlLnByb3RvGhNNR19TdGF0aXN0aWNzLnByb3RvGhRNR19T",
            "dG9yYWdlSG9sZS5wcm90bxoNTUdfVGFzay5wcm90bxoNTUdfVGVhbS5wcm90",
            "bxoZTUdfVGVycml0b3J5QXVjdGlvbi5wcm90bxoWTUdfVGVycml0b3J5V2Fy",
            "cy5wcm90bxoRTUdfVGhyZWVEYXkucHJvdG8aDk1HX1RpdGxlLnByb3RvGg5N",
            "R19Ub3RlbS5wcm90bxoUTUdfVHJhZGVDZW50ZXIucHJvdG8aFE1HX1RyYWRl",
            "TWFya2V0LnByb3RvGhFNR19UcmFpbmluZy5wcm90bxoUTUdfVHJhbnNBY3Rp",
            "b24ucHJvdG8aE01HX1R5cGVXcml0ZXIucHJvdG8aEU1HX1dhcmRSb2JlLnBy",
            "b3RvGhlNR19Xb3JsZEV4cGxvcmF0aW9uLnByb3RvGg1NR19ab25lLnByb3Rv",
            "ItgCChJCb25kc0luZm9JbmNyZW1lbnQSFAoHZW50cnlJZBgKIAEoBUgAiAEB",
            "EjkKCGNhcmRMaXN0GBQgAygLMicucm9tc2cuQm9uZHNJbmZvSW5jcmVtZW50",
            "LkNhcmRMaXN0RW50cnkagQEKFmNhcmRMaXN0RmllbGRJbmNyZW1lbnQSIgoD",
            "YWxsGAEgASgLMhMucm9tc2cuSXRlbUJhc2VJbmZvSAASKwoDaW5jGAIgASgL",
            "Mhwucm9tc2cuSXRlbUJhc2VJbmZvSW5jcmVtZW50SAASDQoDZGVsGAMgASgI",
            "SABCBwoFdmFsdWUaYQoNQ2FyZExpc3RFbnRyeRILCgNrZXkYASABKAUSPwoF",
            "dmFsdWUYAiABKAsyMC5yb21zZy5Cb25kc0luZm9JbmNyZW1lbnQuY2FyZExp",
            "c3RGaWVsZEluY3JlbWVudDoCOAFCCgoIX2VudHJ5SWRiBnByb3RvMw=="));
      // The dependency array must list the imported files' descriptors in the same order, and with
      // the same names, as the dependency list inside the serialized bytes. FileDescriptor checks
      // this and throws on a mismatch. Each entry's Descriptor access also runs that file's static
      // constructor. In the outer GeneratedClrTypeInfo, the two nulls mean there are no file-level
      // enums or extensions. Each nested entry pairs a message with its CLR type and parser, then
      // lists property names by field position. For example, field index 0 of BondsInfoIncrement
      // binds to EntryId and index 1 to CardList. The oneof names follow: "EntryId" for the outer
      // message and "Value" for cardListFieldIncrement, whose All, Inc and Del properties share
      // that one case. After those come nested enums, extensions and nested types. The trailing
      // null in the nested-type array fills a nested descriptor slot that has no CLR class of its
      // own. Renaming a property without updating these strings breaks reflection lookups at
      // startup.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonIncrementReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BondsInfoIncrement), global::Romsg.BondsInfoIncrement.Parser, new[]{ "EntryId", "CardList" }, new[]{ "EntryId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BondsInfoIncrement.Types.cardListFieldIncrement), global::Romsg.BondsInfoIncrement.Types.cardListFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null), null, })
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
