/*
 * Immutable records that carry one realm's ledger window of legs, receipts and issues, and
 * per-asset and per-location residual results held as text amounts.
 */
namespace LansaNix.Server.Economy;

using System.Collections.Generic;

public sealed record EconomySourceClaim(string SourceKey, string OperationId);

/// <summary>
/// Covers positions after FromExclusive up to and including ThroughInclusive, so 10 and 20 span 11
/// through 20.
/// </summary>
public sealed record EconomyLedgerWindow(
    string RealmId,
    string CatalogVersion,
    string CoverageVersion,
    long FromExclusive,
    long ThroughInclusive,
    bool CompleteHistory,
    IReadOnlyList<EconomyLeg> Legs,
    IReadOnlyList<EconomyReceipt> Receipts,
    IReadOnlyList<EconomySourceClaim> PriorSourceClaims,
    IReadOnlyList<EconomyIssue> Issues,
    IReadOnlyList<string> UncoveredMutationFamilies)
{
    public string ReasonVersion { get; init; } = "economy-reasons-v16";
    /// <summary>
    /// Stays zero unless an object initializer sets it.
    /// </summary>
    public int CompactedReceipts { get; init; }
}

public sealed record EconomyResidual(
    EconomyAsset Asset,
    string Opening,
    string Closing,
    string Sources,
    string Sinks,
    string RealOwnerLegs,
    string Residual,
    string LegResidual);

public sealed record EconomyLocationResidual(
    EconomyAsset Asset,
    EconomyLocation Location,
    string Residual);
