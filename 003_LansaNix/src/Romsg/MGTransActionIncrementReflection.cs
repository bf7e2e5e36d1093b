/*
 * Builds the Google.Protobuf reflection descriptor for five message types in Romsg and exposes it
 * through Descriptor: ActionOneStepIncrement, BuyTransActionIncrement, ResourceOperateIncrement,
 * SaleTransActionIncrement and TransActionIncrement, with eleven nested types among them. The
 * static constructor decodes an embedded serialized file descriptor. It links that descriptor
 * against the descriptors of many other reflection classes and attaches CLR type information, so
 * the runtime can map each descriptor field to a generated property and parser. The first read of
 * Descriptor runs this work once. Reading each dependency's Descriptor makes those classes
 * initialize first.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Romsg {

/// <summary>Holder for reflection information generated from MG_TransAction_Increment.proto</summary>
public static partial class MGTransActionIncrementReflection {

	#region Descriptor
	/// <summary>File descriptor for MG_TransAction_Increment.proto</summary>
	public static pbr::FileDescriptor Descriptor {
		// Reading this property runs the static constructor before the getter body if the class is
		// not yet initialized, so a caller never sees the field unassigned. If construction threw,
		// every access fails with a TypeInitializationException rather than returning null.
		get { return descriptor; }
	}
	/// <summary>
	/// Assigned exactly once, at the end of the static constructor, and never changed afterwards.
	/// It is shared by all code that asks for reflection data on these message types, including
	/// dynamic field access and JSON formatting of them.
	/// </summary>
	private static pbr::FileDescriptor descriptor;

	/// <summary>
	/// The runtime runs a static constructor once per application domain and blocks other threads
	/// until it finishes, so concurrent first readers of Descriptor all get the same fully built
	/// instance without extra locking here. Decoding, linking and type registration all happen in
	/// this single pass.
	/// </summary>
	static MGTransActionIncrementReflection() {
		// The serialized descriptor is stored as many short Base64 chunks that string.Concat joins
		// back into one string before decoding. Chunk boundaries carry no meaning; only the joined
		// text matters. A damaged chunk makes FromBase64String throw a FormatException, which
		// surfaces as a TypeInitializationException and leaves the class unusable for the rest of
		// the process.
		byte[] descriptorData = global::System.Convert.FromBase64String(
			string.Concat(
				"Ch5NR19UcmFuc0FjdGlvbl9JbmNyZW1lbnQucHJvdG8SBXJvbXNnGg5BUElF",
				"cnJvci5wcm90bxoUY2xpZW50MnNlcnZpY2UucHJvdG8aEUZpZWxkT3B0aW9u",
				"LnByb3RvGg1HTV9DaGF0LnByb3RvGhRNR19BY2hpZXZlbWVudC5wcm90bxoR",
				"TUdfQWN0aXZpdHkucHJvdG8aEk1HX0FkdmVudHVyZS5wcm90bxoXTUdfQWR2",
				"ZW50dXJlR3JvdXAucHJvdG8aDE1HX0FGSy5wcm90bxoTTUdfQXJlYUNvbmN1",
				"ci5wcm90bxoQTUdfQXVjdGlvbi5wcm90bxoQTUdfQmFycm9vbS5wcm90bxoN",
				"TUdfQmFzZS5wcm90bxoQTUdfQmFzZU1nci5wcm90bxoQTUdfQmx1ZURiZy5w",
				"cm90bxoSTUdfQnJvYWRDYXN0LnByb3RvGg1NR19DYXJkLnByb3RvGhZNR19D",
				"YXJlZXJTcGVjaWFsLnByb3RvGg1NR19DZWxsLnByb3RvGhBNR19DZWxsTWdy",
				"LnByb3RvGg1NR19DaGF0LnByb3RvGhBNR19DaGlja2VuLnByb3RvGhlNR19D",
				"b21tb25fSW5jcmVtZW50LnByb3RvGg9NR19Db21tb24ucHJvdG8aC01HX0RC",
				"LnByb3RvGg9NR19EZWZpbmUucHJvdG8aFU1HX0RyYWdvbklzbGFuZC5wcm90",
				"bxoQTUdfRHVuZ2Vvbi5wcm90bxoPTUdfRW1ibGVtLnByb3RvGhJNR19FbW9q",
				"aVBsYXkucHJvdG8aD01HX0VudGl0eS5wcm90bxoSTUdfRXF1aXBtZW50LnBy",
				"b3RvGhNNR19GaXJzdEhlYXJ0LnByb3RvGhVNR19GbHlpbmdEcmFnb24ucHJv",
				"dG8aD01HX0ZyaWVuZC5wcm90bxoRTUdfRnVuY3Rpb24ucHJvdG8aEE1HX0dh",
				"dGV3YXkucHJvdG8aDk1HX0dlbnJlLnByb3RvGhRNR19HbG9iYWxDYWNoZS5w",
				"cm90bxoOTUdfR3VpZGUucHJvdG8aDk1HX0d1aWxkLnByb3RvGhlNR19HdWls",
				"ZEJsYWNrTWFya2V0LnByb3RvGhZNR19HdWlsZENhbXBGaXJlLnByb3RvGiFN",
				"R19HdWlsZERyYWN1bGFXZWRkaW5nX0luaXQucHJvdG8aHE1HX0d1aWxkRHJh",
				"Y3VsYVdlZGRpbmcucHJvdG8aFE1HX0d1aWxkTGVhZ3VlLnByb3RvGhpNR19H",
				"dWlsZFZvaWNlQ2hhbm5lbC5wcm90bxoVTUdfSGVyb2ljU3Bpcml0LnByb3Rv",
				"GhdNR19IaWRkZW5UcmVhc3VyZS5wcm90bxoNTUdfSURJUC5wcm90bxoZTUdf",
				"SURJUFNlcmlhbE51bWJlci5wcm90bxoRTUdfSW50ZXJhY3QucHJvdG8aGk1H",
				"X0xlYWRlckJvYXJkQ2xpZW50LnByb3RvGhBNR19MaWJyYXJ5LnByb3RvGhBN",
				"R19MaWZlam9iLnByb3RvGg5NR19Mb2dpbi5wcm90bxoQTUdfTG90dGVyeS5w",
				"cm90bxoNTUdfTWFpbC5wcm90bxoQTUdfTWFwRGF0YS5wcm90bxoOTUdfTWF0",
				"Y2gucHJvdG8aDk1HX01vdW50LnByb3RvGg5NR19Nb3Zlci5wcm90bxoVTUdf",
				"TXVsdGlEdW5nZW9uLnByb3RvGgxNR19NVlAucHJvdG8aFE1HX05ld0FjdGl2",
				"aXR5LnByb3RvGg1NR19QYWNrLnByb3RvGhBNR19QYXJhZ29uLnByb3RvGgxN",
				"R19QYXkucHJvdG8aEU1HX1BlcnNvbmFsLnByb3RvGgxNR19QZXQucHJvdG8a",
				"D01HX1BsYXllci5wcm90bxodTUdfUGxheWVyT2ZmbGluZU1lc3NhZ2UucHJv",
				"dG8aE01HX1BsYXlNZXRob2QucHJvdG8aE01HX1Bsb3RBY3RpbmcucHJvdG8a",
				"E01HX1B1YmxpY0NoYXQucHJvdG8aFU1HX1B1YmxpY1NlcnZlci5wcm90bxoY",
				"TUdfUmFpbmJvd0tvaV9Jbml0LnByb3RvGhVNR19SZWxhdGlvbnNoaXAucHJv",
				"dG8aDk1HX1NjZW5lLnByb3RvGhRNR19TY2VuZVN0cmVhbS5wcm90bxoPTUdf",
				"U2Vhc29uLnByb3RvGhNNR19TZWFzb25QYWdlLnByb3RvGhVNR19TZWFzb25S",
				"ZWZpbmUucHJvdG8aFU1HX1NlYXNvblRhbGVudC5wcm90bxoYTUdfU2VydmVy",
				"Q2xpZW50TXNnLnByb3RvGhBNR19TZXR0aW5nLnByb3RvGg1NR19TaG9wLnBy",
				"b3RvGg5NR19TaWVnZS5wcm90bxoOTUdfU2tpbGwucHJvdG8aFE1HX1NraWxs",
				"R3Jvd3RoLnByb3RvGhVNR19Tb2NpYWxPdXRmaXQucHJvdG8aFk1HX1NwZWNp",
				"YWxFZmZlY3QucHJvdG8aFU1HX1N0YWdlUmV3YXJkcy5wcm90bxoPTUdfU3Rh",
				"bGxzLnByb3RvGg5NR19TdGF0ZS5wcm90bxoTTUdfU3RhdGlzdGljcy5wcm90",
				"bxoUTUdfU3RvcmFnZUhvbGUucHJvdG8aDU1HX1Rhc2sucHJvdG8aDU1HX1Rl",
				"YW0ucHJvdG8aGU1HX1RlcnJpdG9yeUF1Y3Rpb24ucHJvdG8aFk1HX1RlcnJp",
				"dG9yeVdhcnMucHJvdG8aEU1HX1RocmVlRGF5LnByb3RvGg5NR19UaXRsZS5w",
				"cm90bxoOTUdfVG90ZW0ucHJvdG8aFE1HX1RyYWRlQ2VudGVyLnByb3RvGhRN",
				"R19UcmFkZU1hcmtldC5wcm90bxoRTUdfVHJhaW5pbmcucHJvdG8aFE1HX1Ry",
				"YW5zQWN0aW9uLnByb3RvGhNNR19UeXBlV3JpdGVyLnByb3RvGhFNR19XYXJk",
				"Um9iZS5wcm90bxoZTUdfV29ybGRFeHBsb3JhdGlvbi5wcm90bxoNTUdfWm9u",
				"ZS5wcm90byKgBAoWQWN0aW9uT25lU3RlcEluY3JlbWVudBIXCgphY3Rpb25O",
				"YW1lGAogASgJSACIAQESVAoPcmVzb3VyY2VPcGVyYXRlGBQgASgLMjsucm9t",
				"c2cuQWN0aW9uT25lU3RlcEluY3JlbWVudC5yZXNvdXJjZU9wZXJhdGVGaWVs",
				"ZEluY3JlbWVudBIXCgpjaGVja1BhcmFtGB4gASgJSAGIAQEaRgodcmVzb3Vy",
				"Y2VPcGVyYXRlUmVwZWF0ZWRPcmlnaW4SJQoFdmFsdWUYASADKAsyFi5yb21z",
				"Zy5SZXNvdXJjZU9wZXJhdGUaUgogcmVzb3VyY2VPcGVyYXRlUmVwZWF0ZWRJ",
				"bmNyZW1lbnQSLgoFdmFsdWUYASADKAsyHy5yb21zZy5SZXNvdXJjZU9wZXJh",
				"dGVJbmNyZW1lbnQawwEKHXJlc291cmNlT3BlcmF0ZUZpZWxkSW5jcmVtZW50",
				"EkoKA2FsbBgBIAEoCzI7LnJvbXNnLkFjdGlvbk9uZVN0ZXBJbmNyZW1lbnQu",
				"cmVzb3VyY2VPcGVyYXRlUmVwZWF0ZWRPcmlnaW5IABJNCgNpbmMYAiABKAsy",
				"Pi5yb21zZy5BY3Rpb25PbmVTdGVwSW5jcmVtZW50LnJlc291cmNlT3BlcmF0",
				"ZVJlcGVhdGVkSW5jcmVtZW50SABCBwoFdmFsdWVCDQoLX2FjdGlvbk5hbWVC",
				"DQoLX2NoZWNrUGFyYW0i3QEKF0J1eVRyYW5zQWN0aW9uSW5jcmVtZW50Ek0K",
				"C3RyYW5zYWN0aW9uGAogASgLMjgucm9tc2cuQnV5VHJhbnNBY3Rpb25JbmNy",
				"ZW1lbnQudHJhbnNhY3Rpb25GaWVsZEluY3JlbWVudBpzChl0cmFuc2FjdGlv",
				"bkZpZWxkSW5jcmVtZW50EiEKA2FsbBgBIAEoCzISLnJvbXNnLlRyYW5zQWN0",
				"aW9uSAASKgoDaW5jGAIgASgLMhsucm9tc2cuVHJhbnNBY3Rpb25JbmNyZW1l",
				"bnRIAEIHCgV2YWx1ZSKvAwoYUmVzb3VyY2VPcGVyYXRlSW5jcmVtZW50EkAK",
				"BGl0ZW0YCiABKAsyMi5yb21zZy5SZXNvdXJjZU9wZXJhdGVJbmNyZW1lbnQu",
				"aXRlbUZpZWxkSW5jcmVtZW50EhgKC3RhclBsYXllcklkGBQgASgDSACIAQEa",
				"OAoSaXRlbVJlcGVhdGVkT3JpZ2luEiIKBXZhbHVlGAEgAygLMhMucm9tc2cu",
				"SXRlbUJhc2VJbmZvGkQKFWl0ZW1SZXBlYXRlZEluY3JlbWVudBIrCgV2YWx1",
				"ZRgBIAMoCzIcLnJvbXNnLkl0ZW1CYXNlSW5mb0luY3JlbWVudBqmAQoSaXRl",
				"bUZpZWxkSW5jcmVtZW50EkEKA2FsbBgBIAEoCzIyLnJvbXNnLlJlc291cmNl",
				"T3BlcmF0ZUluY3JlbWVudC5pdGVtUmVwZWF0ZWRPcmlnaW5IABJECgNpbmMY",
				"AiABKAsyNS5yb21zZy5SZXNvdXJjZU9wZXJhdGVJbmNyZW1lbnQuaXRlbVJl",
				"cGVhdGVkSW5jcmVtZW50SABCBwoFdmFsdWVCDgoMX3RhclBsYXllcklkIt8B",
				"ChhTYWxlVHJhbnNBY3Rpb25JbmNyZW1lbnQSTgoLdHJhbnNhY3Rpb24YCiAB",
				"KAsyOS5yb21zZy5TYWxlVHJhbnNBY3Rpb25JbmNyZW1lbnQudHJhbnNhY3Rp",
				"b25GaWVsZEluY3JlbWVudBpzChl0cmFuc2FjdGlvbkZpZWxkSW5jcmVtZW50",
				"EiEKA2FsbBgBIAEoCzISLnJvbXNnLlRyYW5zQWN0aW9uSAASKgoDaW5jGAIg",
				"ASgLMhsucm9tc2cuVHJhbnNBY3Rpb25JbmNyZW1lbnRIAEIHCgV2YWx1ZSLy",
				"AwoUVHJhbnNBY3Rpb25JbmNyZW1lbnQSGgoNdHJhbnNBY3Rpb25JZBgKIAEo",
				"CUgAiAEBEhEKBG5hbWUYFCABKAlIAYgBARI+CgVzdGVwcxgeIAEoCzIvLnJv",
				"bXNnLlRyYW5zQWN0aW9uSW5jcmVtZW50LnN0ZXBzRmllbGRJbmNyZW1lbnQS",
				"GAoLb3duZXJSb2xlSUQYKCABKANIAogBARo6ChNzdGVwc1JlcGVhdGVkT3Jp",
				"Z2luEiMKBXZhbHVlGAEgAygLMhQucm9tc2cuQWN0aW9uT25lU3RlcBpGChZz",
				"dGVwc1JlcGVhdGVkSW5jcmVtZW50EiwKBXZhbHVlGAEgAygLMh0ucm9tc2cu",
				"QWN0aW9uT25lU3RlcEluY3JlbWVudBqhAQoTc3RlcHNGaWVsZEluY3JlbWVu",
				"dBI+CgNhbGwYASABKAsyLy5yb21zZy5UcmFuc0FjdGlvbkluY3JlbWVudC5z",
				"dGVwc1JlcGVhdGVkT3JpZ2luSAASQQoDaW5jGAIgASgLMjIucm9tc2cuVHJh",
				"bnNBY3Rpb25JbmNyZW1lbnQuc3RlcHNSZXBlYXRlZEluY3JlbWVudEgAQgcK",
				"BXZhbHVlQhAKDl90cmFuc0FjdGlvbklkQgcKBV9uYW1lQg4KDF9vd25lclJv",
				"bGVJRGIGcHJvdG8z"));
		// FromGeneratedCode cross-links the bytes with the dependency array, whose count and order
		// must match the dependencies recorded in the serialized descriptor. The outer
		// GeneratedClrTypeInfo passes null for file-level enums and extensions and lists the five
		// message types in descriptor order. Each entry gives a type, a parser, property names,
		// oneof names, nested enums, extensions and nested types, all aligned by position with the
		// descriptor. For example, TransActionIncrement lists four properties and three oneofs,
		// leaving Steps as the only one without a same-named oneof. Each FieldIncrement type
		// places All and Inc in oneof Value, so setting one clears the other.
		descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
			new pbr::FileDescriptor[] { APIErrorReflection.Descriptor, global::Norviro.Client2ServiceReflection.Descriptor, FieldOptionReflection.Descriptor, global::Tencent.IM.GMChatReflection.Descriptor, MGAchievementReflection.Descriptor, MGActivityReflection.Descriptor, MGAdventureReflection.Descriptor, MGAdventureGroupReflection.Descriptor, MGAFKReflection.Descriptor, MGAreaConcurReflection.Descriptor, MGAuctionReflection.Descriptor, MGBarroomReflection.Descriptor, MGBaseReflection.Descriptor, MGBaseMgrReflection.Descriptor, MGBlueDbgReflection.Descriptor, MGBroadCastReflection.Descriptor, MGCardReflection.Descriptor, MGCareerSpecialReflection.Descriptor, MGCellReflection.Descriptor, MGCellMgrReflection.Descriptor, MGChatReflection.Descriptor, MGChickenReflection.Descriptor, MGCommonIncrementReflection.Descriptor, MGCommonReflection.Descriptor, MGDBReflection.Descriptor, MGDefineReflection.Descriptor, MGDragonIslandReflection.Descriptor, MGDungeonReflection.Descriptor, MGEmblemReflection.Descriptor, MGEmojiPlayReflection.Descriptor, MGEntityReflection.Descriptor, MGEquipmentReflection.Descriptor, MGFirstHeartReflection.Descriptor, MGFlyingDragonReflection.Descriptor, MGFriendReflection.Descriptor, MGFunctionReflection.Descriptor, MGGatewayReflection.Descriptor, MGGenreReflection.Descriptor, MGGlobalCacheReflection.Descriptor, MGGuideReflection.Descriptor, MGGuildReflection.Descriptor, MGGuildBlackMarketReflection.Descriptor, MGGuildCampFireReflection.Descriptor, MGGuildDraculaWeddingInitReflection.Descriptor, MGGuildDraculaWeddingReflection.Descriptor, MGGuildLeagueReflection.Descriptor, MGGuildVoiceChannelReflection.Descriptor, MGHeroicSpiritReflection.Descriptor, MGHiddenTreasureReflection.Descriptor, MGIDIPReflection.Descriptor, MGIDIPSerialNumberReflection.Descriptor, MGInteractReflection.Descriptor, MGLeaderBoardClientReflection.Descriptor, MGLibraryReflection.Descriptor, MGLifejobReflection.Descriptor, MGLoginReflection.Descriptor, MGLotteryReflection.Descriptor, MGMailReflection.Descriptor, global::MapProto.MGMapDataReflection.Descriptor, MGMatchReflection.Descriptor, MGMountReflection.Descriptor, MGMoverReflection.Descriptor, MGMultiDungeonReflection.Descriptor, MGMVPReflection.Descriptor, MGNewActivityReflection.Descriptor, MGPackReflection.Descriptor, MGParagonReflection.Descriptor, MGPayReflection.Descriptor, MGPersonalReflection.Descriptor, MGPetReflection.Descriptor, MGPlayerReflection.Descriptor, MGPlayerOfflineMessageReflection.Descriptor, MGPlayMethodReflection.Descriptor, MGPlotActingReflection.Descriptor, MGPublicChatReflection.Descriptor, MGPublicServerReflection.Descriptor, MGRainbowKoiInitReflection.Descriptor, global::EZ.MGRelationshipReflection.Descriptor, MGSceneReflection.Descriptor, global::Clientromsg.MGSceneStreamReflection.Descriptor, MGSeasonReflection.Descriptor, MGSeasonPageReflection.Descriptor, MGSeasonRefineReflection.Descriptor, MGSeasonTalentReflection.Descriptor, MGServerClientMsgReflection.Descriptor, MGSettingReflection.Descriptor, MGShopReflection.Descriptor, MGSiegeReflection.Descriptor, MGSkillReflection.Descriptor, MGSkillGrowthReflection.Descriptor, MGSocialOutfitReflection.Descriptor, MGSpecialEffectReflection.Descriptor, MGStageRewardsReflection.Descriptor, MGStallsReflection.Descriptor, MGStateReflection.Descriptor, MGStatisticsReflection.Descriptor, MGStorageHoleReflection.Descriptor, MGTaskReflection.Descriptor, MGTeamReflection.Descriptor, MGTerritoryAuctionReflection.Descriptor, MGTerritoryWarsReflection.Descriptor, MGThreeDayReflection.Descriptor, MGTitleReflection.Descriptor, MGTotemReflection.Descriptor, MGTradeCenterReflection.Descriptor, MGTradeMarketReflection.Descriptor, MGTrainingReflection.Descriptor, MGTransActionReflection.Descriptor, MGTypeWriterReflection.Descriptor, MGWardRobeReflection.Descriptor, MGWorldExplorationReflection.Descriptor, MGZoneReflection.Descriptor },
			new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
				new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ActionOneStepIncrement), global::Romsg.ActionOneStepIncrement.Parser, new[]{ "ActionName", "ResourceOperate", "CheckParam" }, new[]{ "ActionName", "CheckParam" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ActionOneStepIncrement.Types.resourceOperateRepeatedOrigin), global::Romsg.ActionOneStepIncrement.Types.resourceOperateRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ActionOneStepIncrement.Types.resourceOperateRepeatedIncrement), global::Romsg.ActionOneStepIncrement.Types.resourceOperateRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ActionOneStepIncrement.Types.resourceOperateFieldIncrement), global::Romsg.ActionOneStepIncrement.Types.resourceOperateFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
				new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BuyTransActionIncrement), global::Romsg.BuyTransActionIncrement.Parser, new[]{ "Transaction" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.BuyTransActionIncrement.Types.transactionFieldIncrement), global::Romsg.BuyTransActionIncrement.Types.transactionFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
				new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResourceOperateIncrement), global::Romsg.ResourceOperateIncrement.Parser, new[]{ "Item", "TarPlayerId" }, new[]{ "TarPlayerId" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResourceOperateIncrement.Types.itemRepeatedOrigin), global::Romsg.ResourceOperateIncrement.Types.itemRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResourceOperateIncrement.Types.itemRepeatedIncrement), global::Romsg.ResourceOperateIncrement.Types.itemRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.ResourceOperateIncrement.Types.itemFieldIncrement), global::Romsg.ResourceOperateIncrement.Types.itemFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
				new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SaleTransActionIncrement), global::Romsg.SaleTransActionIncrement.Parser, new[]{ "Transaction" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.SaleTransActionIncrement.Types.transactionFieldIncrement), global::Romsg.SaleTransActionIncrement.Types.transactionFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)}),
				new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TransActionIncrement), global::Romsg.TransActionIncrement.Parser, new[]{ "TransActionId", "Name", "Steps", "OwnerRoleID" }, new[]{ "TransActionId", "Name", "OwnerRoleID" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TransActionIncrement.Types.stepsRepeatedOrigin), global::Romsg.TransActionIncrement.Types.stepsRepeatedOrigin.Parser, new[]{ "Value" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TransActionIncrement.Types.stepsRepeatedIncrement), global::Romsg.TransActionIncrement.Types.stepsRepeatedIncrement.Parser, new[]{ "Value" }, null, null, null, null),
					new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.TransActionIncrement.Types.stepsFieldIncrement), global::Romsg.TransActionIncrement.Types.stepsFieldIncrement.Parser, new[]{ "All", "Inc" }, new[]{ "Value" }, null, null, null)})
			}));
	}
	#endregion
}

}

#endregion
