/*
 * Builds and exposes the protobuf reflection descriptor for the TaskInfoIncrement message and its
 * three nested message types. A static constructor decodes an embedded serialized file descriptor
 * and links it to the descriptors of the files it imports. It then binds the message and its
 * nested types to their CLR classes, parsers and property names. Descriptor returns that single
 * shared instance. Nothing else in the class holds state, and no call order is needed, because the
 * runtime runs the constructor before the first access.
 */
using System;
using System.Linq;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg
{
    /// <summary>
    /// Being static, the schema it exposes is one process-wide value shared by every caller; the
    /// class has no instance state and cannot be constructed.
    /// </summary>
    public static class MGTaskIncrementReflection
    {
        #region Schema

        /// <summary>
        /// Assigned once, by the static constructor. It is left unset only if that constructor
        /// threw, and in that case the runtime rejects every later access to the class with a
        /// TypeInitializationException instead of handing out null.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        /// <summary>
        /// Returns the shared descriptor without locking or lazy checks. Touching this property
        /// triggers the static constructor first, and the runtime lets that constructor finish on
        /// one thread before any caller reads the field.
        /// </summary>
        public static pbr::FileDescriptor Descriptor {
            // Always the same object on every call, so callers may cache it or compare it by
            // reference against descriptors reached through dependent files.
            get { return descriptor; }
        }
        /// <summary>
        /// Runs once per application domain. Each dependency's Descriptor is read while the
        /// dependency array is built, which initializes those reflection classes first, so their
        /// descriptors exist before this one is linked to them. The dependency array must match the
        /// imports recorded in the serialized bytes, entry for entry and in the same order, because
        /// the library checks them by position. A malformed string, a mismatched dependency or a
        /// failed dependency initializer surfaces as a TypeInitializationException on first use of
        /// this class.
        /// </summary>
        static MGTaskIncrementReflection() {
            // The chunks are concatenated before decoding, so chunk boundaries need not line up
            // with four-character Base64 groups; only the joined string must be valid Base64,
            // otherwise FromBase64String throws FormatException. The decoded bytes are a
            // serialized protobuf file descriptor carrying the field numbers, types and
            // declaration order. They have to stay consistent with the dependency list and the
            // type info passed alongside them, since nothing here cross-checks names beyond what
            // the library does.
            byte[] descriptorData = global::System.Convert.FromBase64String(
                 string.Concat(
            "ChdNR19UYXNrX0luY3JlbWVudC5wcm90bxIFcm9tc2ca",
            "DkFQSUVycm9yLnByb3RvGhRjbGllbnQyc2VydmljZS5wcm90bxoR",
            "RmllbGRPcHRpb24ucHJvdG8aDUdNX0NoYXQucHJvdG8aFE1HX0Fj",
            "aGlldmVtZW50LnByb3RvGhFNR19BY3Rpdml0eS5wcm90bxoSTUdf",
            "QWR2ZW50dXJlLnByb3RvGhdNR19BZHZlbnR1cmVHcm91cC5wcm90",
            "bxoMTUdfQUZLLnByb3RvGhNNR19BcmVhQ29uY3VyLnByb3RvGhBN",
            "R19BdWN0aW9uLnByb3RvGhBNR19CYXJyb29tLnByb3RvGg1NR19C",
            "YXNlLnByb3RvGhBNR19CYXNlTWdyLnByb3RvGhBNR19CbHVlRGJn",
            "LnByb3RvGhJNR19Ccm9hZENhc3QucHJvdG8aDU1HX0NhcmQucHJv",
            "dG8aFk1HX0NhcmVlclNwZWNpYWwucHJvdG8aDU1HX0NlbGwucHJv",
            "dG8aEE1HX0NlbGxNZ3IucHJvdG8aDU1HX0NoYXQucHJvdG8aEE1H",
            "X0NoaWNrZW4ucHJvdG8aD01HX0NvbW1vbi5wcm90bxoLTUdfREIu",
            "cHJvdG8aD01HX0RlZmluZS5wcm90bxoVTUdfRHJhZ29uSXNsYW5k",
            "LnByb3RvGhBNR19EdW5nZW9uLnByb3RvGg9NR19FbWJsZW0ucHJv",
            "dG8aEk1HX0Vtb2ppUGxheS5wcm90bxoPTUdfRW50aXR5LnByb3Rv",
            "GhJNR19FcXVpcG1lbnQucHJvdG8aE01HX0ZpcnN0SGVhcnQucHJv",
            "dG8aFU1HX0ZseWluZ0RyYWdvbi5wcm90bxoPTUdfRnJpZW5kLnBy",
            "b3RvGhFNR19GdW5jdGlvbi5wcm90bxoQTUdfR2F0ZXdheS5wcm90",
            "bxoOTUdfR2VucmUucHJvdG8aFE1HX0dsb2JhbENhY2hlLnByb3Rv",
            "Gg5NR19HdWlkZS5wcm90bxoOTUdfR3VpbGQucHJvdG8aGU1HX0d1",
            "aWxkQmxhY2tNYXJrZXQucHJvdG8aFk1HX0d1aWxkQ2FtcEZpcmUu",
            "cHJvdG8aIU1HX0d1aWxkRHJhY3VsYVdlZGRpbmdfSW5pdC5wcm90",
            "bxocTUdfR3VpbGREcmFjdWxhV2VkZGluZy5wcm90bxoUTUdfR3Vp",
            "bGRMZWFndWUucHJvdG8aGk1HX0d1aWxkVm9pY2VDaGFubmVsLnBy",
            "b3RvGhVNR19IZXJvaWNTcGlyaXQucHJvdG8aF01HX0hpZGRlblRy",
            "ZWFzdXJlLnByb3RvGg1NR19JRElQLnByb3RvGhlNR19JRElQU2Vy",
            "aWFsTnVtYmVyLnByb3RvGhFNR19JbnRlcmFjdC5wcm90bxoaTUdf",
            "TGVhZGVyQm9hcmRDbGllbnQucHJvdG8aEE1HX0xpYnJhcnkucHJv",
            "dG8aEE1HX0xpZmVqb2IucHJvdG8aDk1HX0xvZ2luLnByb3RvGhBN",
            "R19Mb3R0ZXJ5LnByb3RvGg1NR19NYWlsLnByb3RvGhBNR19NYXBE",
            "YXRhLnByb3RvGg5NR19NYXRjaC5wcm90bxoOTUdfTW91bnQucHJv",
            "dG8aDk1HX01vdmVyLnByb3RvGhVNR19NdWx0aUR1bmdlb24ucHJv",
            "dG8aDE1HX01WUC5wcm90bxoUTUdfTmV3QWN0aXZpdHkucHJvdG8a",
            "DU1HX1BhY2sucHJvdG8aEE1HX1BhcmFnb24ucHJvdG8aDE1HX1Bh",
            "eS5wcm90bxoRTUdfUGVyc29uYWwucHJvdG8aDE1HX1BldC5wcm90",
            "bxoPTUdfUGxheWVyLnByb3RvGh1NR19QbGF5ZXJPZmZsaW5lTWVz",
            "c2FnZS5wcm90bxoTTUdfUGxheU1ldGhvZC5wcm90bxoTTUdfUGxv",
            "dEFjdGluZy5wcm90bxoTTUdfUHVibGljQ2hhdC5wcm90bxoVTUdf",
            "UHVibGljU2VydmVyLnByb3RvGhhNR19SYWluYm93S29pX0luaXQu",
            "cHJvdG8aFU1HX1JlbGF0aW9uc2hpcC5wcm90bxoOTUdfU2NlbmUu",
            "cHJvdG8aFE1HX1NjZW5lU3RyZWFtLnByb3RvGg9NR19TZWFzb24u",
            "cHJvdG8aE01HX1NlYXNvblBhZ2UucHJvdG8aFU1HX1NlYXNvblJl",
            "ZmluZS5wcm90bxoVTUdfU2Vhc29uVGFsZW50LnByb3RvGhhNR19T",
            "ZXJ2ZXJDbGllbnRNc2cucHJvdG8aEE1HX1NldHRpbmcucHJvdG8a",
            "DU1HX1Nob3AucHJvdG8aDk1HX1NpZWdlLnByb3RvGg5NR19Ta2ls",
            "bC5wcm90bxoUTUdfU2tpbGxHcm93dGgucHJvdG8aFU1HX1NvY2lh",
            "bE91dGZpdC5wcm90bxoWTUdfU3BlY2lhbEVmZmVjdC5wcm90bxoV",
            "TUdfU3RhZ2VSZXdhcmRzLnByb3RvGg9NR19TdGFsbHMucHJvdG8a",
            "Dk1HX1N0YXRlLnByb3RvGhNNR19TdGF0aXN0aWNzLnByb3RvGhRN",
            "R19TdG9yYWdlSG9sZS5wcm90bxoNTUdfVGFzay5wcm90bxoNTUdf",
            "VGVhbS5wcm90bxoZTUdfVGVycml0b3J5QXVjdGlvbi5wcm90bxoW",
            "TUdfVGVycml0b3J5V2Fycy5wcm90bxoRTUdfVGhyZWVEYXkucHJv",
            "dG8aDk1HX1RpdGxlLnByb3RvGg5NR19Ub3RlbS5wcm90bxoUTUdf",
            "VHJhZGVDZW50ZXIucHJvdG8aFE1HX1RyYWRlTWFya2V0LnByb3Rv",
            "GhFNR19UcmFpbmluZy5wcm90bxoUTUdfVHJhbnNBY3Rpb24ucHJv",
            "dG8aE01HX1R5cGVXcml0ZXIucHJvdG8aEU1HX1dhcmRSb2JlLnBy",
            "b3RvGhlNR19Xb3JsZEV4cGxvcmF0aW9uLnByb3RvGg1NR19ab25l",
            "LnByb3RvIuEEChFUYXNrSW5mb0luY3JlbWVudBITCgZ0YXNrSWQY",
            "CiABKANIAIgBARIlCgZzdGF0dXMYFCABKA4yEC5yb21zZy5UYXNr",
            "U3RhdGVIAYgBARJHCgtjb21wbGV0ZU51bRgeIAEoCzIyLnJvbXNn",
            "LlRhc2tJbmZvSW5jcmVtZW50LmNvbXBsZXRlTnVtRmllbGRJbmNy",
            "ZW1lbnQSFgoJc3RhcnRUaW1lGCggASgDSAKIAQESEwoGZm9sbG93",
            "GDIgASgISAOIAQESGwoObGltaXRTdGFydFRpbWUYPCABKANIBIgB",
            "ARIcCg9pc0NoYXB0ZXJMb2NrZWQYRiABKAhIBYgBARoqChljb21w",
            "bGV0ZU51bVJlcGVhdGVkT3JpZ2luEg0KBXZhbHVlGAEgAygDGi0K",
            "HGNvbXBsZXRlTnVtUmVwZWF0ZWRJbmNyZW1lbnQSDQoFdmFsdWUY",
            "ASADKAMarQEKGWNvbXBsZXRlTnVtRmllbGRJbmNyZW1lbnQSQQoD",
            "YWxsGAEgASgLMjIucm9tc2cuVGFza0luZm9JbmNyZW1lbnQuY29t",
            "cGxldGVOdW1SZXBlYXRlZE9yaWdpbkgAEkQKA2luYxgCIAEoCzI1",
            "LnJvbXNnLlRhc2tJbmZvSW5jcmVtZW50LmNvbXBsZXRlTnVtUmVw",
            "ZWF0ZWRJbmNyZW1lbnRIAEIHCgV2YWx1ZUIJCgdfdGFza0lkQgkK",
            "B19zdGF0dXNCDAoKX3N0YXJ0VGltZUIJCgdfZm9sbG93QhEKD19s",
            "aW1pdFN0YXJ0VGltZUISChBfaXNDaGFwdGVyTG9ja2VkYgZwcm90",
            "bzM="));

            // FromGeneratedCode parses the bytes, resolves imported types against the dependency
            // array, then binds CLR types by position. At file level the two nulls mean no
            // top-level enums and no extensions, and the single entry is TaskInfoIncrement, whose
            // seven property names map to its fields in declaration order. The second list names
            // each oneof; its six entries cover every property except CompleteNum. Nested entries
            // map in order to completeNumRepeatedOrigin, completeNumRepeatedIncrement and
            // completeNumFieldIncrement, the last having properties All and Inc and one oneof,
            // Value. Reordering any list silently misbinds accessors.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, global::Romsg.FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, global::Romsg.MGAchievementReflection.Descriptor, global::Romsg.MGActivityReflection.Descriptor, global::Romsg.MGAdventureReflection.Descriptor, global::Romsg.MGAdventureGroupReflection.Descriptor, global::Romsg.MGAFKReflection.Descriptor, global::Romsg.MGAreaConcurReflection.Descriptor, global::Romsg.MGAuctionReflection.Descriptor, global::Romsg.MGBarroomReflection.Descriptor, global::Romsg.MGBaseReflection.Descriptor, global::Romsg.MGBaseMgrReflection.Descriptor, global::Romsg.MGBlueDbgReflection.Descriptor, global::Romsg.MGBroadCastReflection.Descriptor, global::Romsg.MGCardReflection.Descriptor, global::Romsg.MGCareerSpecialReflection.Descriptor, global::Romsg.MGCellReflection.Descriptor, global::Romsg.MGCellMgrReflection.Descriptor, global::Romsg.MGChatReflection.Descriptor, global::Romsg.MGChickenReflection.Descriptor, global::Romsg.MGCommonReflection.Descriptor, global::Romsg.MGDBReflection.Descriptor, global::Romsg.MGDefineReflection.Descriptor, global::Romsg.MGDragonIslandReflection.Descriptor, global::Romsg.MGDungeonReflection.Descriptor, global::Romsg.MGEmblemReflection.Descriptor, global::Romsg.MGEmojiPlayReflection.Descriptor, global::Romsg.MGEntityReflection.Descriptor, global::Romsg.MGEquipmentReflection.Descriptor, global::Romsg.MGFirstHeartReflection.Descriptor, global::Romsg.MGFlyingDragonReflection.Descriptor, global::Romsg.MGFriendReflection.Descriptor, global::Romsg.MGFunctionReflection.Descriptor, global::Romsg.MGGatewayReflection.Descriptor, global::Romsg.MGGenreReflection.Descriptor, global::Romsg.MGGlobalCacheReflection.Descriptor, global::Romsg.MGGuideReflection.Descriptor, global::Romsg.MGGuildReflection.Descriptor, global::Romsg.MGGuildBlackMarketReflection.Descriptor, global::Romsg.MGGuildCampFireReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingInitReflection.Descriptor, global::Romsg.MGGuildDraculaWeddingReflection.Descriptor, global::Romsg.MGGuildLeagueReflection.Descriptor, global::Romsg.MGGuildVoiceChannelReflection.Descriptor, global::Romsg.MGHeroicSpiritReflection.Descriptor, global::Romsg.MGHiddenTreasureReflection.Descriptor, global::Romsg.MGIDIPReflection.Descriptor, global::Romsg.MGIDIPSerialNumberReflection.Descriptor, global::Romsg.MGInteractReflection.Descriptor, global::Romsg.MGLeaderBoardClientReflection.Descriptor, global::Romsg.MGLibraryReflection.Descriptor, global::Romsg.MGLifejobReflection.Descriptor, global::Romsg.MGLoginReflection.Descriptor, global::Romsg.MGLotteryReflection.Descriptor, global::Romsg.MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, global::Romsg.MGMatchReflection.Descriptor, global::Romsg.MGMountReflection.Descriptor, global::Romsg.MGMoverReflection.Descriptor, global::Romsg.MGMultiDungeonReflection.Descriptor, global::Romsg.MGMVPReflection.Descriptor, global::Romsg.MGNewActivityReflection.Descriptor, global::Romsg.MGPackReflection.Descriptor, global::Romsg.MGParagonReflection.Descriptor, global::Romsg.MGPayReflection.Descriptor, global::Romsg.MGPersonalReflection.Descriptor, global::Romsg.MGPetReflection.Descriptor, global::Romsg.MGPlayerReflection.Descriptor, global::Romsg.MGPlayerOfflineMessageReflection.Descriptor, global::Romsg.MGPlayMethodReflection.Descriptor, global::Romsg.MGPlotActingReflection.Descriptor, global::Romsg.MGPublicChatReflection.Descriptor, global::Romsg.MGPublicServerReflection.Descriptor, global::Romsg.MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, global::Romsg.MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, global::Romsg.MGSeasonReflection.Descriptor, global::Romsg.MGSeasonPageReflection.Descriptor, global::Romsg.MGSeasonRefineReflection.Descriptor, global::Romsg.MGSeasonTalentReflection.Descriptor, global::Romsg.MGServerClientMsgReflection.Descriptor, global::Romsg.MGSettingReflection.Descriptor, global::Romsg.MGShopReflection.Descriptor, global::Romsg.MGSiegeReflection.Descriptor, global::Romsg.MGSkillReflection.Descriptor, global::Romsg.MGSkillGrowthReflection.Descriptor, global::Romsg.MGSocialOutfitReflection.Descriptor, global::Romsg.MGSpecialEffectReflection.Descriptor, global::Romsg.MGStageRewardsReflection.Descriptor, global::Romsg.MGStallsReflection.Descriptor, global::Romsg.MGStateReflection.Descriptor, global::Romsg.MGStatisticsReflection.Descriptor, global::Romsg.MGStorageHoleReflection.Descriptor, global::Romsg.MGTaskReflection.Descriptor, global::Romsg.MGTeamReflection.Descriptor, global::Romsg.MGTerritoryAuctionReflection.Descriptor, global::Romsg.MGTerritoryWarsReflection.Descriptor, global::Romsg.MGThreeDayReflection.Descriptor, global::Romsg.MGTitleReflection.Descriptor, global::Romsg.MGTotemReflection.Descriptor, global::Romsg.MGTradeCenterReflection.Descriptor, global::Romsg.MGTradeMarketReflection.Descriptor, global::Romsg.MGTrainingReflection.Descriptor, global::Romsg.MGTransActionReflection.Descriptor, global::Romsg.MGTypeWriterReflection.Descriptor, global::Romsg.MGWardRobeReflection.Descriptor, global::Romsg.MGWorldExplorationReflection.Descriptor, global::Romsg.MGZoneReflection.Descriptor },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskInfoIncrement), global::Romsg.TaskInfoIncrement.Parser, new[]{ "TaskId", "Status", "CompleteNum", "StartTime", "Follow", "LimitStartTime", "IsChapterLocked" }, new[]{ "TaskId", "Status", "StartTime", "Follow", "LimitStartTime", "IsChapterLocked" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskInfoIncrement.Types.completeNumRepeatedOrigin), global::Romsg.TaskInfoIncrement.Types.completeNumRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskInfoIncrement.Types.completeNumRepeatedIncrement), global::Romsg.TaskInfoIncrement.Types.completeNumRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TaskInfoIncrement.Types.completeNumFieldIncrement), global::Romsg.TaskInfoIncrement.Types.completeNumFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)})
                }));
        }

        #endregion
    }
}
