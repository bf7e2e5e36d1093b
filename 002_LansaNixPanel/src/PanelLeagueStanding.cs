namespace LansaNix.Panel;

/// <summary>The guild's league rank line.</summary>
public sealed record PanelLeagueStanding(int Rank, string Tier, int Group, int Place, long Strength);
