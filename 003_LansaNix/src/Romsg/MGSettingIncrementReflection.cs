#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>Holder for reflection information generated from MG_Setting_Increment.proto</summary>
  public static class MGSettingIncrementReflection {

    #region Descriptor
    /// <summary>File descriptor for MG_Setting_Increment.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the cached object, because the static constructor has always finished before this
      // getter runs. If that constructor threw, this access throws TypeInitializationException
      // instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, in the static constructor, and never written again, so every caller
    /// shares the same descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this once, under its type-initialization lock, before the first use of any
    /// static member. Concurrent first readers of Descriptor therefore wait for a single build
    /// rather than racing. If any step here throws, the class stays unusable for the rest of the
    /// process.
    /// </summary>
    static MGSettingIncrementReflection() {
      // string.Concat joins the short literals into one Base64 string, and
      // Convert.FromBase64String turns that string into the raw serialized descriptor bytes that
      // FromGeneratedCode expects. A corrupted literal throws FormatException here, which surfaces
      // as a type-initialization failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChpNR19TZXR0aW5nX0luY3JlbWVudC5wcm90bxIFcm9tc2caDkFQSUVycm9y",
            "LnByb3RvGhRjbGllbnQyc2VydmljZS5wcm90bxoRRmllbGRPcHRpb24ucHJv",
            "dG8aDUdNX0NoYXQucHJvdG8aFE1HX0FjaGlldmVtZW50LnByb3RvGhFNR19B",
            "Y3Rpdml0eS5wcm90bxoSTUdfQWR2ZW50dXJlLnByb3RvGhdNR19BZHZlbnR1",
            "cmVHcm91cC5wcm90bxoMTUdfQUZLLnByb3RvGhNNR19BcmVhQ29uY3VyLnBy",
            "b3RvGhBNR19BdWN0aW9uLnByb3RvGhBNR19CYXJyb29tLnByb3RvGg1NR19C",
            "YXNlLnByb3RvGhBNR19CYXNlTWdyLnByb3RvGhBNR19CbHVlRGJnLnByb3Rv",
            "GhJNR19Ccm9hZENhc3QucHJvdG8aDU1HX0NhcmQucHJvdG8aFk1HX0NhcmVl",
            "clNwZWNpYWwucHJvdG8aDU1HX0NlbGwucHJvdG8aEE1HX0NlbGxNZ3IucHJv",
            "dG8aDU1HX0NoYXQucHJvdG8aEE1HX0NoaWNrZW4ucHJvdG8aD01HX0NvbW1v",
            "bi5wcm90bxoLTUdfREIucHJvdG8aD01HX0RlZmluZS5wcm90bxoVTUdfRHJh",
            "Z29uSXNsYW5kLnByb3RvGhBNR19EdW5nZW9uLnByb3RvGg9NR19FbWJsZW0u",
            "cHJvdG8aEk1HX0Vtb2ppUGxheS5wcm90bxoPTUdfRW50aXR5LnByb3RvGhJN",
            "R19FcXVpcG1lbnQucHJvdG8aE01HX0ZpcnN0SGVhcnQucHJvdG8aFU1HX0Zs",
            "eWluZ0RyYWdvbi5wcm90bxoPTUdfRnJpZW5kLnByb3RvGhFNR19GdW5jdGlv",
            "bi5wcm90bxoQTUdfR2F0ZXdheS5wcm90bxoOTUdfR2VucmUucHJvdG8aFE1H",
            "X0dsb2JhbENhY2hlLnByb3RvGg5NR19HdWlkZS5wcm90bxoOTUdfR3VpbGQu",
            "cHJvdG8aGU1HX0d1aWxkQmxhY2tNYXJrZXQucHJvdG8aFk1HX0d1aWxkQ2Ft",
            "cEZpcmUucHJvdG8aIU1HX0d1aWxkRHJhY3VsYVdlZGRpbmdfSW5pdC5wcm90",
            "bxocTUdfR3VpbGREcmFjdWxhV2VkZGluZy5wcm90bxoUTUdfR3VpbGRMZWFn",
            "dWUucHJvdG8aGk1HX0d1aWxkVm9pY2VDaGFubmVsLnByb3RvGhVNR19IZXJv",
            "aWNTcGlyaXQucHJvdG8aF01HX0hpZGRlblRyZWFzdXJlLnByb3RvGg1NR19J",
            "RElQLnByb3RvGhlNR19JRElQU2VyaWFsTnVtYmVyLnByb3RvGhFNR19JbnRl",
            "cmFjdC5wcm90bxoaTUdfTGVhZGVyQm9hcmRDbGllbnQucHJvdG8aEE1HX0xp",
            "YnJhcnkucHJvdG8aEE1HX0xpZmVqb2IucHJvdG8aDk1HX0xvZ2luLnByb3Rv",
            "GhBNR19Mb3R0ZXJ5LnByb3RvGg1NR19NYWlsLnByb3RvGhBNR19NYXBEYXRh",
            "LnByb3RvGg5NR19NYXRjaC5wcm90bxoOTUdfTW91bnQucHJvdG8aDk1HX01v",
            "dmVyLnByb3RvGhVNR19NdWx0aUR1bmdlb24ucHJvdG8aDE1HX01WUC5wcm90",
            "bxoUTUdfTmV3QWN0aXZpdHkucHJvdG8aDU1HX1BhY2sucHJvdG8aEE1HX1Bh",
            "cmFnb24ucHJvdG8aDE1HX1BheS5wcm90bxoRTUdfUGVyc29uYWwucHJvdG8a",
            "DE1HX1BldC5wcm90bxoPTUdfUGxheWVyLnByb3RvGh1NR19QbGF5ZXJPZmZs",
            "aW5lTWVzc2FnZS5wcm90bxoTTUdfUGxheU1ldGhvZC5wcm90bxoTTUdfUGxv",
            "dEFjdGluZy5wcm90bxoTTUdfUHVibGljQ2hhdC5wcm90bxoVTUdfUHVibGlj",
            "U2VydmVyLnByb3RvGhhNR19SYWluYm93S29pX0luaXQucHJvdG8aFU1HX1Jl",
            "bGF0aW9uc2hpcC5wcm90bxoOTUdfU2NlbmUucHJvdG8aFE1HX1NjZW5lU3Ry",
            "ZWFtLnByb3RvGg9NR19TZWFzb24ucHJvdG8aE01HX1NlYXNvblBhZ2UucHJv",
            "dG8aFU1HX1NlYXNvblJlZmluZS5wcm90bxoVTUdfU2Vhc29uVGFsZW50LnBy",
            "b3RvGhhNR19TZXJ2ZXJDbGllbnRNc2cucHJvdG8aEE1HX1NldHRpbmcucHJv",
            "dG8aDU1HX1Nob3AucHJvdG8aDk1HX1NpZWdlLnByb3RvGg5NR19Ta2lsbC5w",
            "cm90bxoUTUdfU2tpbGxHcm93dGgucHJvdG8aFU1HX1NvY2lhbE91dGZpdC5w",
            "cm90bxoWTUdfU3BlY2lhbEVmZmVjdC5wcm90bxoVTUdfU3RhZ2VSZXdhcmRz",
            "LnByb3RvGg9NR19TdGFsbHMucHJvdG8aDk1HX1N0YXRlLnByb3RvGhNNR19T",
            "dGF0aXN0aWNzLnByb3RvGhRNR19TdG9yYWdlSG9sZS5wcm90bxoNTUdfVGFz",
            "ay5wcm90bxoNTUdfVGVhbS5wcm90bxoZTUdfVGVycml0b3J5QXVjdGlvbi5w",
            "cm90bxoWTUdfVGVycml0b3J5V2Fycy5wcm90bxoRTUdfVGhyZWVEYXkucHJv",
            "dG8aDk1HX1RpdGxlLnByb3RvGg5NR19Ub3RlbS5wcm90bxoUTUdfVHJhZGVD",
            "ZW50ZXIucHJvdG8aFE1HX1RyYWRlTWFya2V0LnByb3RvGhFNR19UcmFpbmlu",
            "Zy5wcm90bxoUTUdfVHJhbnNBY3Rpb24ucHJvdG8aE01HX1R5cGVXcml0ZXIu",
            "cHJvdG8aEU1HX1dhcmRSb2JlLnByb3RvGhlNR19Xb3JsZEV4cGxvcmF0aW9u",
            "LnByb3RvGg1NR19ab25lLnByb3RvIuMJChZEQlNldHRpbmdJbmZvSW5jcmVt",
            "ZW50Eg8KB3ZlcnNpb24YASABKAMSEwoLc3luY0FsbE1hcmsYAiABKAgSVgoQ",
            "Z3VpbGRTZXR0aW5nSW5mbxgeIAEoCzI8LnJvbXNnLkRCU2V0dGluZ0luZm9J",
            "bmNyZW1lbnQuZ3VpbGRTZXR0aW5nSW5mb0ZpZWxkSW5jcmVtZW50ElIKDnNo",
            "b3dEZXRhaWxJbmZvGCggASgLMjoucm9tc2cuREJTZXR0aW5nSW5mb0luY3Jl",
            "bWVudC5zaG93RGV0YWlsSW5mb0ZpZWxkSW5jcmVtZW50EkwKC3dpbGRBRktJ",
            "bmZvGDIgASgLMjcucm9tc2cuREJTZXR0aW5nSW5mb0luY3JlbWVudC53aWxk",
            "QUZLSW5mb0ZpZWxkSW5jcmVtZW50EkcKDWNsaWVudFNldHRpbmcYPCADKAsy",
            "MC5yb21zZy5EQlNldHRpbmdJbmZvSW5jcmVtZW50LkNsaWVudFNldHRpbmdF",
            "bnRyeRJHCg1jb21tb25TZXR0aW5nGEYgAygLMjAucm9tc2cuREJTZXR0aW5n",
            "SW5mb0luY3JlbWVudC5Db21tb25TZXR0aW5nRW50cnkaegoeZ3VpbGRTZXR0",
            "aW5nSW5mb0ZpZWxkSW5jcmVtZW50EiIKA2FsbBgBIAEoCzITLnJvbXNnLlNl",
            "dHRpbmdHdWlsZEgAEisKA2luYxgCIAEoCzIcLnJvbXNnLlNldHRpbmdHdWls",
            "ZEluY3JlbWVudEgAQgcKBXZhbHVlGooBChxzaG93RGV0YWlsSW5mb0ZpZWxk",
            "SW5jcmVtZW50EisKA2FsbBgBIAEoCzIcLnJvbXNnLlNldHRpbmdTaG93RGV0",
            "YWlsSW5mb0gAEjQKA2luYxgCIAEoCzIlLnJvbXNnLlNldHRpbmdTaG93RGV0",
            "YWlsSW5mb0luY3JlbWVudEgAQgcKBXZhbHVlGoEBChl3aWxkQUZLSW5mb0Zp",
            "ZWxkSW5jcmVtZW50EigKA2FsbBgBIAEoCzIZLnJvbXNnLlNldHRpbmdXaWxk",
            "QUZLSW5mb0gAEjEKA2luYxgCIAEoCzIiLnJvbXNnLlNldHRpbmdXaWxkQUZL",
            "SW5mb0luY3JlbWVudEgAQgcKBXZhbHVlGlMKG2NsaWVudFNldHRpbmdGaWVs",
            "ZEluY3JlbWVudBINCgNhbGwYASABKAxIABINCgNpbmMYAiABKAxIABINCgNk",
            "ZWwYAyABKAhIAEIHCgV2YWx1ZRpTChtjb21tb25TZXR0aW5nRmllbGRJbmNy",
            "ZW1lbnQSDQoDYWxsGAEgASgDSAASDQoDaW5jGAIgASgDSAASDQoDZGVsGAMg",
            "ASgISABCBwoFdmFsdWUabwoSQ2xpZW50U2V0dGluZ0VudHJ5EgsKA2tleRgB",
            "IAEoBRJICgV2YWx1ZRgCIAEoCzI5LnJvbXNnLkRCU2V0dGluZ0luZm9JbmNy",
            "ZW1lbnQuY2xpZW50U2V0dGluZ0ZpZWxkSW5jcmVtZW50OgI4ARpvChJDb21t",
            "b25TZXR0aW5nRW50cnkSCwoDa2V5GAEgASgFEkgKBXZhbHVlGAIgASgLMjku",
            "cm9tc2cuREJTZXR0aW5nSW5mb0luY3JlbWVudC5jb21tb25TZXR0aW5nRmll",
            "bGRJbmNyZW1lbnQ6AjgBIk0KFVNldHRpbmdHdWlsZEluY3JlbWVudBIeChFk",
            "aXNhYmxlU2hvd015TmV3cxgKIAEoCEgAiAEBQhQKEl9kaXNhYmxlU2hvd015",
            "TmV3cyKHAQoeU2V0dGluZ1Nob3dEZXRhaWxJbmZvSW5jcmVtZW50EjYKDnNo",
            "b3dEZXRhaWxJbmZvGAogASgOMhkucm9tc2cuU2hvd0RldGFpbEluZm9UeXBl",
            "SACIAQESEQoEaW5pdBgUIAEoCEgBiAEBQhEKD19zaG93RGV0YWlsSW5mb0IH",
            "CgVfaW5pdCLLAQobU2V0dGluZ1dpbGRBRktJbmZvSW5jcmVtZW50EiIKFWRp",
            "c0FibGVDb25zdW1lQUZLVGltZRgKIAEoCEgAiAEBEhUKCGF1dG9CYWNrGBQg",
            "ASgISAGIAQESFQoIdGltZUJhY2sYHiABKAhIAogBARIXCgphdXRvQ2FuY2Vs",
            "GCggASgISAOIAQFCGAoWX2Rpc0FibGVDb25zdW1lQUZLVGltZUILCglfYXV0",
            "b0JhY2tCCwoJX3RpbWVCYWNrQg0KC19hdXRvQ2FuY2VsYgZwcm90bzM="));
      // Links the parsed bytes to the imported files' descriptors; reading each X.Descriptor runs
      // that class's static constructor, and the array order must match the import order in the
      // bytes or the build throws. The GeneratedClrTypeInfo tree binds messages to CLR types by
      // position: top level has no enums or extensions; each entry gives type, parser, property
      // names, oneof names, enums, extensions, nested types. The five nested increment classes put
      // All and Inc (plus Del for two) in a oneof called Value, so at most one is set; the two
      // trailing nulls mark nested messages with no class of their own.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSettingInfoIncrement), global::Romsg.DBSettingInfoIncrement.Parser, new[]{ "Version", "SyncAllMark", "GuildSettingInfo", "ShowDetailInfo", "WildAFKInfo", "ClientSetting", "CommonSetting" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSettingInfoIncrement.Types.guildSettingInfoFieldIncrement), global::Romsg.DBSettingInfoIncrement.Types.guildSettingInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSettingInfoIncrement.Types.showDetailInfoFieldIncrement), global::Romsg.DBSettingInfoIncrement.Types.showDetailInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSettingInfoIncrement.Types.wildAFKInfoFieldIncrement), global::Romsg.DBSettingInfoIncrement.Types.wildAFKInfoFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSettingInfoIncrement.Types.clientSettingFieldIncrement), global::Romsg.DBSettingInfoIncrement.Types.clientSettingFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.DBSettingInfoIncrement.Types.commonSettingFieldIncrement), global::Romsg.DBSettingInfoIncrement.Types.commonSettingFieldIncrement.Parser, new[]{ "All", "Inc", "Del" }, new[]{ "Value" }, null, null, null),
            null,
            null,
          }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingGuildIncrement), global::Romsg.SettingGuildIncrement.Parser, new[]{ "DisableShowMyNews" }, new[]{ "DisableShowMyNews" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingShowDetailInfoIncrement), global::Romsg.SettingShowDetailInfoIncrement.Parser, new[]{ "ShowDetailInfo", "Init" }, new[]{ "ShowDetailInfo", "Init" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SettingWildAFKInfoIncrement), global::Romsg.SettingWildAFKInfoIncrement.Parser, new[]{ "DisAbleConsumeAFKTime", "AutoBack", "TimeBack", "AutoCancel" }, new[]{ "DisAbleConsumeAFKTime", "AutoBack", "TimeBack", "AutoCancel" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
