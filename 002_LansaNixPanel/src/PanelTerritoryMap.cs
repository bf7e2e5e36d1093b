/*
 * Immutable snapshot, taken at one time, of the current and next war stage, battle stages, zones,
 * castles and the siege window.
 */
namespace LansaNix.Panel;

public sealed record PanelTerritoryMap(
    DateTimeOffset Now,
    PanelWarStage Stage,
    PanelWarStage Next,
    IReadOnlyList<PanelWarStage> Battles,
    IReadOnlyList<PanelZone> Zones,
    IReadOnlyList<PanelCastle> Castles,
    PanelSiegeWindow Siege);
