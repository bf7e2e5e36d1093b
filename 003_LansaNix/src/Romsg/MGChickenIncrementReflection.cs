#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg
{
    /// <summary>
    /// Static class with no instance members. Its only state is the descriptor built by the type
    /// initializer, and that descriptor is shared by all code in the process that reads Descriptor.
    /// </summary>
    public static class MGChickenIncrementReflection
    {
        #region Descriptor
        /// <summary>
        /// Returns the cached descriptor and builds nothing itself. The first read of any static
        /// member of this class triggers the static constructor, so callers never see the field
        /// before it is assigned. If construction throws, this read and every later one fails with
        /// a TypeInitializationException instead of returning null.
        /// </summary>
        public static pbr::FileDescriptor Descriptor
        {
            get
            {
                return descriptor;
            }
        }
        /// <summary>
        /// Assigned exactly once, by the static constructor. Nothing else in the class writes it,
        /// so it never changes after type initialization.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        /// <summary>
        /// The runtime runs this type initializer at most once and makes other threads wait until
        /// it finishes, so the descriptor is built a single time even when first accesses happen at
        /// the same time. The dependency array below is evaluated left to right. Reading each
        /// listed class's static Descriptor therefore triggers that class's own initialization, in
        /// array order, before this descriptor is built.
        /// </summary>
        static MGChickenIncrementReflection()
        {
            // The serialized descriptor is stored as base64 split across many literals that are
            // joined before decoding. The split points carry no meaning; only the joined text has
            // to be valid base64. Otherwise FromBase64String throws FormatException and the whole
            // type initializer fails. These bytes hold the schema that the dependency list and
            // type-info tree below must match, so changing one side alone breaks construction.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                    "ChpNR19DaGlja2VuX0luY3JlbWVudC5wcm90bxIFcm9tc2caDkFQSUVycm9y",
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
                    "LnByb3RvGg1NR19ab25lLnByb3RvIsUIChtDaGlja2VuRHVuZ2VvbkluZm9J",
                    "bmNyZW1lbnQSHAoPY2hpY2tlbk9wZW5UaW1lGAogASgDSACIAQESPgoGc2tp",
                    "bGxzGBQgAygLMi4ucm9tc2cuQ2hpY2tlbkR1bmdlb25JbmZvSW5jcmVtZW50",
                    "LlNraWxsc0VudHJ5EjwKBWl0ZW1zGB4gAygLMi0ucm9tc2cuQ2hpY2tlbkR1",
                    "bmdlb25JbmZvSW5jcmVtZW50Lkl0ZW1zRW50cnkSPgoGZXF1aXBzGCggAygL",
                    "Mi4ucm9tc2cuQ2hpY2tlbkR1bmdlb25JbmZvSW5jcmVtZW50LkVxdWlwc0Vu",
                    "dHJ5EkwKDWlkZW50aXR5Q2FyZHMYMiADKAsyNS5yb21zZy5DaGlja2VuRHVu",
                    "Z2VvbkluZm9JbmNyZW1lbnQuSWRlbnRpdHlDYXJkc0VudHJ5GkwKFHNraWxs",
                    "c0ZpZWxkSW5jcmVtZW50Eg0KA2FsbBgBIAEoA0gAEg0KA2luYxgCIAEoA0gA",
                    "Eg0KA2RlbBgDIAEoCEgAQgcKBXZhbHVlGksKE2l0ZW1zRmllbGRJbmNyZW1l",
                    "bnQSDQoDYWxsGAEgASgFSAASDQoDaW5jGAIgASgFSAASDQoDZGVsGAMgASgI",
                    "SABCBwoFdmFsdWUaTAoUZXF1aXBzRmllbGRJbmNyZW1lbnQSDQoDYWxsGAEg",
                    "ASgDSAASDQoDaW5jGAIgASgDSAASDQoDZGVsGAMgASgISABCBwoFdmFsdWUa",
                    "UwobaWRlbnRpdHlDYXJkc0ZpZWxkSW5jcmVtZW50Eg0KA2FsbBgBIAEoA0gA",
                    "Eg0KA2luYxgCIAEoA0gAEg0KA2RlbBgDIAEoCEgAQgcKBXZhbHVlGmYKC1Nr",
                    "aWxsc0VudHJ5EgsKA2tleRgBIAEoBRJGCgV2YWx1ZRgCIAEoCzI3LnJvbXNn",
                    "LkNoaWNrZW5EdW5nZW9uSW5mb0luY3JlbWVudC5za2lsbHNGaWVsZEluY3Jl",
                    "bWVudDoCOAEaZAoKSXRlbXNFbnRyeRILCgNrZXkYASABKAUSRQoFdmFsdWUY",
                    "AiABKAsyNi5yb21zZy5DaGlja2VuRHVuZ2VvbkluZm9JbmNyZW1lbnQuaXRl",
                    "bXNGaWVsZEluY3JlbWVudDoCOAEaZgoLRXF1aXBzRW50cnkSCwoDa2V5GAEg",
                    "ASgFEkYKBXZhbHVlGAIgASgLMjcucm9tc2cuQ2hpY2tlbkR1bmdlb25JbmZv",
                    "SW5jcmVtZW50LmVxdWlwc0ZpZWxkSW5jcmVtZW50OgI4ARp0ChJJZGVudGl0",
                    "eUNhcmRzRW50cnkSCwoDa2V5GAEgASgDEk0KBXZhbHVlGAIgASgLMj4ucm9t",
                    "c2cuQ2hpY2tlbkR1bmdlb25JbmZvSW5jcmVtZW50LmlkZW50aXR5Q2FyZHNG",
                    "aWVsZEluY3JlbWVudDoCOAFCEgoQX2NoaWNrZW5PcGVuVGltZWIGcHJvdG8z"));
            // Combines the bytes, the dependency array and the type-info tree. The dependency
            // entries must match, in count and order, the imports recorded in the bytes. No
            // top-level enums or extensions are registered, and the one message maps to
            // ChickenDungeonInfoIncrement. Its five property names are listed, and ChickenOpenTime
            // also appears as a oneof name, the form proto3 optional fields take. The eight nested
            // entries are positional. First come four classes, each with All, Inc and Del in a
            // oneof named Value, so at most one is set at a time. Then come four nulls for nested
            // types with no generated class.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[]
                {
                    APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor,
                    MGAchievementReflection.Descriptor, MGActivityReflection.Descriptor, MGAdventureReflection.Descriptor, MGAdventureGroupReflection.Descriptor,
                    MGAFKReflection.Descriptor, MGAreaConcurReflection.Descriptor, MGAuctionReflection.Descriptor, MGBarroomReflection.Descriptor,
                    MGBaseReflection.Descriptor, MGBaseMgrReflection.Descriptor, MGBlueDbgReflection.Descriptor, MGBroadCastReflection.Descriptor,
                    MGCardReflection.Descriptor, MGCareerSpecialReflection.Descriptor, MGCellReflection.Descriptor, MGCellMgrReflection.Descriptor,
                    MGChatReflection.Descriptor, MGChickenReflection.Descriptor, MGCommonReflection.Descriptor, MGDBReflection.Descriptor,
                    MGDefineReflection.Descriptor, MGDragonIslandReflection.Descriptor, MGDungeonReflection.Descriptor, MGEmblemReflection.Descriptor,
                    MGEmojiPlayReflection.Descriptor, MGEntityReflection.Descriptor, MGEquipmentReflection.Descriptor, MGFirstHeartReflection.Descriptor,
                    MGFlyingDragonReflection.Descriptor, MGFriendReflection.Descriptor, MGFunctionReflection.Descriptor, MGGatewayReflection.Descriptor,
                    MGGenreReflection.Descriptor, MGGlobalCacheReflection.Descriptor, MGGuideReflection.Descriptor, MGGuildReflection.Descriptor,
                    MGGuildBlackMarketReflection.Descriptor, MGGuildCampFireReflection.Descriptor, MGGuildDraculaWeddingInitReflection.Descriptor, MGGuildDraculaWeddingReflection.Descriptor,
                    MGGuildLeagueReflection.Descriptor, MGGuildVoiceChannelReflection.Descriptor, MGHeroicSpiritReflection.Descriptor, MGHiddenTreasureReflection.Descriptor,
                    MGIDIPReflection.Descriptor, MGIDIPSerialNumberReflection.Descriptor, MGInteractReflection.Descriptor, MGLeaderBoardClientReflection.Descriptor,
                    MGLibraryReflection.Descriptor, MGLifejobReflection.Descriptor, MGLoginReflection.Descriptor, MGLotteryReflection.Descriptor,
                    MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, MGMatchReflection.Descriptor, MGMountReflection.Descriptor,
                    MGMoverReflection.Descriptor, MGMultiDungeonReflection.Descriptor, MGMVPReflection.Descriptor, MGNewActivityReflection.Descriptor,
                    MGPackReflection.Descriptor, MGParagonReflection.Descriptor, MGPayReflection.Descriptor, MGPersonalReflection.Descriptor,
                    MGPetReflection.Descriptor, MGPlayerReflection.Descriptor, MGPlayerOfflineMessageReflection.Descriptor, MGPlayMethodReflection.Descriptor,
                    MGPlotActingReflection.Descriptor, MGPublicChatReflection.Descriptor, MGPublicServerReflection.Descriptor, MGRainbowKoiInitReflection.Descriptor,
                    global::EZ.MGRelationshipReflection.Descriptor, MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, MGSeasonReflection.Descriptor,
                    MGSeasonPageReflection.Descriptor, MGSeasonRefineReflection.Descriptor, MGSeasonTalentReflection.Descriptor, MGServerClientMsgReflection.Descriptor,
                    MGSettingReflection.Descriptor, MGShopReflection.Descriptor, MGSiegeReflection.Descriptor, MGSkillReflection.Descriptor,
                    MGSkillGrowthReflection.Descriptor, MGSocialOutfitReflection.Descriptor, MGSpecialEffectReflection.Descriptor, MGStageRewardsReflection.Descriptor,
                    MGStallsReflection.Descriptor, MGStateReflection.Descriptor, MGStatisticsReflection.Descriptor, MGStorageHoleReflection.Descriptor,
                    MGTaskReflection.Descriptor, MGTeamReflection.Descriptor, MGTerritoryAuctionReflection.Descriptor, MGTerritoryWarsReflection.Descriptor,
                    MGThreeDayReflection.Descriptor, MGTitleReflection.Descriptor, MGTotemReflection.Descriptor, MGTradeCenterReflection.Descriptor,
                    MGTradeMarketReflection.Descriptor, MGTrainingReflection.Descriptor, MGTransActionReflection.Descriptor, MGTypeWriterReflection.Descriptor,
                    MGWardRobeReflection.Descriptor, MGWorldExplorationReflection.Descriptor, MGZoneReflection.Descriptor,
                },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[]
                {
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenDungeonInfoIncrement), global::Romsg.ChickenDungeonInfoIncrement.Parser, new[] { "ChickenOpenTime", "Skills", "Items", "Equips", "IdentityCards" }, new[] { "ChickenOpenTime" }, null, null, new pbr::GeneratedClrTypeInfo[]
                    {
                        new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenDungeonInfoIncrement.Types.skillsFieldIncrement), global::Romsg.ChickenDungeonInfoIncrement.Types.skillsFieldIncrement.Parser, new[] { "All", "Inc", "Del" }, new[] { "Value" }, null, null, null),
                        new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenDungeonInfoIncrement.Types.itemsFieldIncrement), global::Romsg.ChickenDungeonInfoIncrement.Types.itemsFieldIncrement.Parser, new[] { "All", "Inc", "Del" }, new[] { "Value" }, null, null, null),
                        new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenDungeonInfoIncrement.Types.equipsFieldIncrement), global::Romsg.ChickenDungeonInfoIncrement.Types.equipsFieldIncrement.Parser, new[] { "All", "Inc", "Del" }, new[] { "Value" }, null, null, null),
                        new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ChickenDungeonInfoIncrement.Types.identityCardsFieldIncrement), global::Romsg.ChickenDungeonInfoIncrement.Types.identityCardsFieldIncrement.Parser, new[] { "All", "Inc", "Del" }, new[] { "Value" }, null, null, null),
                        null, null, null, null
                    })
                }));
        }
        #endregion
    }
}

#endregion Designer generated code
