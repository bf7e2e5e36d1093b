namespace LansaNix.Panel;

/// <summary>One item's standing offers on the market, aggregated.</summary>
/// <param name="Item">The list's item, hydrated from the node map.</param>
/// <param name="Offers">Number of open listings.</param>
/// <param name="Quantity">Total amount across them.</param>
/// <param name="Lowest">The lowest asking price before fees, in <paramref name="Currency"/> units.</param>
/// <param name="Currency">Zen or Cash.</param>
/// <param name="LastPrice">The most recent recorded transfer price, zero when none has traded.</param>
/// <param name="LastSold">When that price was recorded, null when never.</param>
public sealed record PanelMarketRow(
    PanelItemSummary Item, int Offers, long Quantity, long Lowest, string Currency,
    long LastPrice, DateTimeOffset? LastSold);

/// <summary>An item's traded volume over the ledger window, derived from recorded
/// market transfers — there is no auction house in this emulator, so this is the
/// only volume signal there is.</summary>
/// <param name="Item">The traded item.</param>
/// <param name="Sales">Number of transfers.</param>
/// <param name="Quantity">Total amount traded.</param>
/// <param name="Average">Quantity-weighted average price, zero when nothing traded.</param>
public sealed record PanelMarketTraded(PanelItemSummary Item, int Sales, long Quantity, long Average);
