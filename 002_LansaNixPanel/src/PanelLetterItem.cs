namespace LansaNix.Panel;

/// <summary>An item attachment on a <see cref="PanelLetter"/>.</summary>
public sealed record PanelLetterItem(
    long ItemId,
    string Name,
    string Icon,
    int Quality,
    long Count);
