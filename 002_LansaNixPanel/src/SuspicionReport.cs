namespace LansaNix.Panel;

// Cross-account suspicion read model: precomputed, scored findings per character that the panel
// only filters and sorts for the Suspicious view.

public sealed record PanelSuspicionRow(
    string Kind,
    string Account,
    long CharacterId,
    string Character,
    long Value,
    long Threshold,
    string Detail,
    DateTimeOffset? Last,
    IReadOnlyList<PanelSuspicionCount> Counts,
    long ItemId = 0);

// Per-character tally of raw suspicious events, broken down by `Kind`.
public sealed record PanelSuspicionCount(string Kind, long Count);

// The thresholds the detectors ran with, echoed to the panel so every flag is explainable inline.
public sealed record PanelSuspicionThresholds(
    int WindowHours,
    long Refusals,
    double GainFactor,
    long ZenyFloor,
    long ItemFloor,
    long ExpFloor,
    long ZenyMedian,
    long ItemMedian,
    long ExpMedian);

// One precomputed derivation pass: the finding rows, the thresholds used, and the window start.
public sealed record PanelSuspicionReport(
    IReadOnlyList<PanelSuspicionRow> Rows,
    PanelSuspicionThresholds Thresholds,
    DateTimeOffset Since,
    int Accounts,
    bool Duplication);
