namespace LansaNix.Panel;

/// <summary>The full detail of one guild on the lobby page, plus the guild's merit.</summary>
public sealed record PanelGuildPage(PanelGuildSummary Summary, string Announcement, DateTimeOffset Created,
    IReadOnlyList<PanelGuildMember> Members, IReadOnlyList<PanelHeldZone> Zones, IReadOnlyList<string> Castles,
    PanelLeagueStanding Standing, IReadOnlyList<PanelRankPosition> Ranks, long Merit);
