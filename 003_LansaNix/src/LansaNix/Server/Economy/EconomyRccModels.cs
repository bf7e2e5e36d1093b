/*
 * Immutable records that describe an economy snapshot. EconomySnapshot bundles a cut (the realm
 * and versions at capture time) with holdings, issues, uncovered mutation families and
 * per-repository decode metrics; the progress maps are set only through init properties.
 */
using System;
using System.Collections.Generic;

namespace LansaNix.Server.Economy;

public sealed record EconomyHolding(
    EconomyAsset Asset,
    EconomyLocation Location,
    long Quantity,
    string Fingerprint = "");

public sealed record EconomyIssue(
    EconomyIssueKind Kind,
    string Key,
    string Detail);

public sealed record EconomyDecodeMetric(
    string Repository,
    long Rows,
    long Blobs,
    long Bytes);

public sealed record EconomyCut(
    string RealmId,
    string SchemaVersion,
    string CatalogVersion,
    string CoverageVersion,
    long? CommitSequence,
    DateTimeOffset CapturedUtc);

public sealed record EconomySnapshot(
    EconomyCut Cut,
    IReadOnlyList<EconomyHolding> Holdings,
    IReadOnlyList<EconomyIssue> Issues,
    IReadOnlyList<string> UncoveredMutationFamilies,
    IReadOnlyList<EconomyDecodeMetric> Metrics,
    double DecodeMilliseconds)
{
    /// <summary>
    /// Defaults to an empty dictionary, so a snapshot built without an initializer still exposes an
    /// empty map.
    /// </summary>
    public IReadOnlyDictionary<long, EconomyProgress> Progress { get; init; } =
        new Dictionary<long, EconomyProgress>();

    public IReadOnlyDictionary<long, long> ProgressRevisions { get; init; } =
        new Dictionary<long, long>();
}
