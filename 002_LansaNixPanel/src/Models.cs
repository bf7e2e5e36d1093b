/*
 * Immutable records carrying panel data: a market item with its offers, sales, daily price points
 * and auction lots, plus guild references with emblems, titles, ranking positions and achievement
 * summaries.
 */
using System.Collections.Generic;

namespace LansaNix.Panel;

/// <summary>
/// Record equality compares these lists by reference, not by contents, so two items holding equal
/// but separate lists are unequal.
/// </summary>
public sealed record PanelMarketItem(
	PanelItemSummary Item,
	IReadOnlyList<PanelOffer> Offers,
	IReadOnlyList<PanelSale> Sales,
	IReadOnlyList<PanelPricePoint> Daily,
	IReadOnlyList<PanelAuctionLot> Auctions);

public sealed record PanelEmblem(string Frame, string Design);

public sealed record PanelGuildRef(long Id, string Name, int Level, PanelEmblem Emblem);

public sealed record PanelTitle(long Id, string Name, string Icon, int Level);

public sealed record PanelRankPosition(
	string Board,
	string Title,
	int Rank,
	long Score,
	string ScoreName);

public sealed record PanelAchievements(
	int Level,
	string LevelName,
	string Icon,
	long Points,
	int Reached,
	int Total,
	IReadOnlyList<PanelAchievementType> Types,
	IReadOnlyList<PanelAchievement> Recent);
