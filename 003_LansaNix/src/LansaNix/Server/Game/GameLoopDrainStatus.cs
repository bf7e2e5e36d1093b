/*
 * Immutable record grouping a loop phase, three counters, a clean flag, and read-only lists of
 * debt entries and failed obligations.
 */
namespace LansaNix.Server.Game;

public sealed record GameLoopDrainStatus(
    GameLoopPhase Phase,
    int Outstanding,
    int Queued,
    long Rejected,
    bool Clean,
    IReadOnlyList<GameLoopDrainDebt> Debt,
    IReadOnlyList<string> FailedObligations)
{
}
