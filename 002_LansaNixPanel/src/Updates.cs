/*
 * Immutable records for panel text runs, item amounts and card summaries.
 */
namespace LansaNix.Panel;

/// <summary>
/// Mark is false unless a caller passes it.
/// </summary>
public sealed record PanelRun(string Text, bool Mark = false);
public sealed record PanelAmount(long ItemId, string Item, int Quality, string Icon, long Count);
public sealed record PanelCardSummary(long Id, string Name, int Quality, string QualityName,
    int Part, string PartName, string Icon, string Picture, string Summary, bool Library);
