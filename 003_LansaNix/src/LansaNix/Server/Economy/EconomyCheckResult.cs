/*
 * Immutable record of one economy check: its verdict, residuals per asset and location, issues,
 * and uncovered mutation families.
 */
namespace LansaNix.Server.Economy;

public sealed record EconomyCheckResult(
    EconomyVerdict Verdict,
    IReadOnlyList<EconomyResidual> Assets,
    IReadOnlyList<EconomyLocationResidual> Locations,
    IReadOnlyList<EconomyIssue> Issues,
    IReadOnlyList<string> UncoveredMutationFamilies);
