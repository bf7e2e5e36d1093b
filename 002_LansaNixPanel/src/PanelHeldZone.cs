namespace LansaNix.Panel;

/// <summary>One zone a guild held.</summary>
public sealed record PanelHeldZone(int Id, string Name, string Kind, long MapId, string Image);
