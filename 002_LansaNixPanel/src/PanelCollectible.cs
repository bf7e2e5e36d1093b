/*
 * Immutable records carry panel data: mounts with their stats and source items, shops with their
 * priced goods, and element percentages, with PanelShop pairing one shop summary with its goods
 * list.
 */
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed record PanelMountSource(
    long ItemId,
    string Item,
    int Quality,
    string Icon,
    long DurationSeconds);

public sealed record PanelMount(
    long Id,
    string Name,
    int Quality,
    string QualityName,
    string Icon,
    double SpeedPercent,
    IReadOnlyList<PanelStat> Stats,
    IReadOnlyList<PanelMountSource> Items,
    long FashionScore);

/// <summary>
/// Goods here is a plain int, while PanelShop.Goods holds the actual good records.
/// </summary>
public sealed record PanelShopSummary(long Id, string Name, int Goods, string Currency);

public sealed record PanelShopGood(
    PanelAmount Item,
    long CurrencyId,
    string Currency,
    string CurrencyIcon,
    long Price);

public sealed record PanelShop(PanelShopSummary Shop, IReadOnlyList<PanelShopGood> Goods);

public sealed record PanelElementFactor(int Element, string Name, int Percent);
