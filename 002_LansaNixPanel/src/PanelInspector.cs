namespace LansaNix.Panel;

/// <summary>One flagged conservation finding on an item or currency. Flags are
/// investigative leads, not accusations — a legitimate cause (GM tool, raid
/// drop) reads the same from the ledger as a dupe.</summary>
/// <param name="Kind">Machine name, for example <c>negative</c>,
/// <c>unattributed-gain</c>, <c>gain-only</c>.</param>
/// <param name="Detail">Human sentence shown in the panel.</param>
/// <param name="Instance">For item flags, the single instance the finding traces
/// to; zero for currency flags, never null either.</param>
public sealed record PanelDupeFlag(string Kind, string Detail, long Instance = 0);

/// <summary>Everything known about one item or currency, stitched from the
/// account store, the ledger, and the market.</summary>
/// <param name="Item">The item's summary, hydrated from the node map when the id
/// is unknown.</param>
/// <param name="Currency">True when this is one of the two currencies.</param>
/// <param name="Holders">Who holds it, biggest stack first.</param>
/// <param name="Held">Total held as recorded, instances or amount.</param>
/// <param name="Ledger">Attributed totals over the ledger window.</param>
/// <param name="Recent">The most recent entries for the item, newest first.</param>
/// <param name="Flags">Conservation findings, possibly empty.</param>
public sealed record PanelItemTrace(
    PanelItemSummary Item, bool Currency, IReadOnlyList<PanelHolding> Holders,
    long Held, PanelLedgerTotals Ledger, IReadOnlyList<PanelEconomyEntry> Recent,
    IReadOnlyList<PanelDupeFlag> Flags);

/// <summary>One row of the instance-conservation report: an item's recorded
/// holdings against its ledger net, with any findings.</summary>
/// <param name="Item">The item.</param>
/// <param name="Held">Total instances or amount recorded across all holders.</param>
/// <param name="Net">Ledger net over the same window.</param>
/// <param name="Flags">Findings, empty for a clean row.</param>
public sealed record PanelDupeRow(PanelItemSummary Item, long Held, long Net, IReadOnlyList<PanelDupeFlag> Flags);

/// <summary>The instance-conservation report: items whose books do not close,
/// plus how much was checked so the operator knows the signal is real.</summary>
/// <param name="Items">Flagged items only, ordered by findings then volume.</param>
/// <param name="Checked">How many distinct items were reconciled.</param>
/// <param name="LedgerSince">Start of the ledger window, null for all time.</param>
public sealed record PanelDupeReport(IReadOnlyList<PanelDupeRow> Items, int Checked, DateTimeOffset? LedgerSince);
