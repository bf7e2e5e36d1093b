/*
 * Immutable value record that bundles one item's details with the monsters that drop it, the shops
 * that sell it and its variants.
 */
namespace LansaNix.Panel;

public sealed record PanelItem(
    PanelItemSummary Item, string Description, int StackLimit, string Trade, bool Usable,
    IReadOnlyList<string> Classes, IReadOnlyList<PanelStat> Stats, IReadOnlyList<PanelItemDrop> DroppedBy,
    IReadOnlyList<PanelShopOffer> Shops, IReadOnlyList<long> Ids, IReadOnlyList<PanelItemSummary> Variants,
    string Picture = "");
