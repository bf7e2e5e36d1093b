/*
 * Immutable records that carry market data: price history points with average, low, high and
 * quantity; a market overview of offers plus most-traded items, counts and guild material prices;
 * single offers; sales; and auction lots.
 */
using System;
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed record PanelPricePoint(
    DateTimeOffset Time,
    long Average,
    long Low,
    long High,
    long Quantity);

public sealed record PanelMarketOverview(
    IReadOnlyList<PanelMarketRow> Offers,
    int Total,
    int Page,
    int PageSize,
    IReadOnlyList<PanelMarketTraded> MostTraded,
    int Listings,
    int Stalls,
    int Sales,
    IReadOnlyList<PanelPricePoint> GuildMaterials);

/// <summary>
/// Expires and OnShowUntil are nullable, so an offer can have neither time set, while Listed is
/// always present.
/// </summary>
public sealed record PanelOffer(
    string Where,
    string Seller,
    string Map,
    long UnitPrice,
    string Currency,
    int Quantity,
    DateTimeOffset Listed,
    DateTimeOffset? Expires,
    DateTimeOffset? OnShowUntil);

public sealed record PanelSale(
    DateTimeOffset Time,
    int Quantity,
    long UnitPrice);

/// <summary>
/// Unlike an offer, an auction lot always has both a Start and an End time.
/// </summary>
public sealed record PanelAuctionLot(
    string Kind,
    long Price,
    string Currency,
    string State,
    DateTimeOffset Start,
    DateTimeOffset End);
