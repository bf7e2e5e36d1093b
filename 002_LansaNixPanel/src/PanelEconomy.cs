using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace LansaNix.Panel;

/// <summary>
/// One ledger entry, shaped for the panel: placement and memo parsed back into the fields the
/// server wrote at emit time, with the owner's display casing resolved against the roster.
/// </summary>
/// <param name="Id">Monotonic ledger sequence.</param>
/// <param name="Utc">When the move was applied (UTC).</param>
/// <param name="Account">Owner key the move was applied against.</param>
/// <param name="Owner">Display casing of <paramref name="Account"/>; falls back to it when unclaimed.</param>
/// <param name="Command">The wire command that produced the move.</param>
/// <param name="Reason">Why it happened; empty when the command did not say.</param>
/// <param name="Leg">The operation's leg: a <see cref="LansaNix.Core.Inventory.LedgerLegs"/> value, empty for older entries.</param>
/// <param name="AssetId">The asset's id.</param>
/// <param name="Asset">Display name of the asset.</param>
/// <param name="Delta">Signed quantity; positive is a credit.</param>
/// <param name="Place">Display name of the non-bank location; empty when it was the bank or unknown.</param>
/// <param name="Counterparty">Display casing of the counterparty owner; empty when the move was unilateral.</param>
/// <param name="Operation">
/// The committed operation's identifier: the pair of legs on one event shares a value, which is what makes the
/// two rows reassembleable into a single event (trade, transfer, grant …). Empty for an uncommitted move and for
/// operations committed before identifiers existed, so the panel groups those on their rowid instead.
/// </param>
public sealed record PanelEconomyEntry(
    long Id,
    DateTimeOffset Utc,
    string Account,
    string Owner,
    string Command,
    string Reason,
    string Leg,
    long AssetId,
    string Asset,
    long Delta,
    string Place,
    string Counterparty,
    string Operation);

/// <summary>One server's asset ledger for the panel: in/out totals, the entries for the current view, and the filter options.</summary>
/// <param name="In">Sum of positive deltas over everything matching the filter (all pages, not just this one).</param>
/// <param name="Out">Sum of the magnitudes of negative deltas over the same set.</param>
/// <param name="Assets">Every distinct asset the ledger has recorded — the asset filter's options.</param>
/// <param name="Total">How many entries match the filter altogether.</param>
public sealed record PanelEconomyPage(
    IReadOnlyList<PanelEconomyEntry> Entries,
    int Total,
    long In,
    long Out,
    IReadOnlyList<PanelOption> Assets,
    int Page,
    int PageSize);

/// <summary>
/// One GG bucket's holdings: a specific place each character has a GG amount held at, under the currency's display
/// name. The <see cref="Owner"/> is the character's display name, falling back to the account that owns it — the
/// held account heads the bank page's roster either way.
/// </summary>
/// <param name="Place">Display name of the placed asset — "Election slip", never "SlipElection".</param>
/// <param name="Count">GG held there (positive; zero buckets are not listed).</param>
/// <param name="Instances">Individually-instanced copies inside; empty for a stackable asset.</param>
public sealed record PanelHolding(
    string Place,
    string Owner,
    long CharacterId,
    string Account,
    long Count,
    IReadOnlyList<long> Instances);

/// <summary>
/// What one count by the ledger rows says, for the panel to set against every other count of the same state.
/// </summary>
/// <param name="Entered">Sum of the positive deltas — what <see cref="AssetLedgerSlice"/> reports as deposits.</param>
/// <param name="Left">Sum of the negative deltas — what <see cref="AssetLedgerSlice"/> reports as withdrawals.</param>
/// <param name="First">When the earliest row was applied; <c>null</c> over nothing.</param>
/// <param name="Last">When the latest row was applied.</param>
/// <param name="StarterKits">
/// GG drawn down to fund a character's season starter kit over the same period. The kit moves gold out of the
/// bank without ever reaching the ledger — it is charged to the character's carried balance before the state
/// document is saved — so it has to be carried alongside the rows for the panel to be able to account for a
/// balance that differs from the ledger's own movement.
/// </param>
public sealed record PanelLedgerTotals(
    long Entered,
    long Left,
    int Entries,
    DateTimeOffset? First,
    DateTimeOffset? Last,
    long StarterKits = 0)
{
    /// <summary>The net movement of the rows: what entered plus what left.</summary>
    public long Net => Entered + Left;

    /// <summary>
    /// What the rows and the starter kits together say changed, which is what the panel set against the holdings'
    /// own movement of the same state: on a settled period the difference is zero, and on a date range this is
    /// what lets the rows shown and the balance moved agree to the last candy.
    /// </summary>
    public long Explained => Net + StarterKits;
}
