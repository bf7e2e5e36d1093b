/*
 * Immutable records that carry territory-war data: war stages with start and end times, zones with
 * an optional owning guild and a battle summary of guild scores, and castles.
 */
namespace LansaNix.Panel;

public sealed record PanelWarStage(int Id, int Round, string Name, string Kind, DateTimeOffset Start, DateTimeOffset End);

public sealed record PanelGuildScore(PanelGuildRef Guild, long Score);

public sealed record PanelZoneBattle(
    DateTimeOffset Start,
    DateTimeOffset End,
    IReadOnlyList<PanelGuildScore> Scores,
    int Players);

public sealed record PanelZone(
    int Id,
    int Parent,
    string Kind,
    string Name,
    long MapId,
    string Image,
    PanelGuildRef? Owner,
    PanelZoneBattle Battle);

/// <summary>
/// Defender, Attacker and Winner are nullable, so a castle can have any of them missing.
/// </summary>
public sealed record PanelCastle(
    int City,
    string Name,
    string Kind,
    int Zone,
    PanelGuildRef? Defender,
    PanelGuildRef? Attacker,
    string State,
    string Stage,
    PanelGuildRef? Winner);
