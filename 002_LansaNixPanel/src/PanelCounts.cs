namespace LansaNix.Panel;

/// <summary>Aggregate row counts displayed across the panel.</summary>
public sealed record PanelCounts(int Accounts, int Characters);
