/*
 * Immutable positional records for maps, their monster and player entries, and an economy query;
 * the detail record nests a map summary with two read-only lists.
 */
using System.Text.Json.Nodes;

namespace LansaNix.Panel;

public sealed record PanelMapSummary(long Id, string Name, string Image, int MinLevel, int MaxLevel, int Monsters, int Players, bool Enterable);

public sealed record PanelMapMonster(PanelMonsterSummary Monster, int Count, int RespawnSeconds);

public sealed record PanelMapPlayer(string Name, string Class, string ClassIcon, int Level);

public sealed record PanelMapDetail(PanelMapSummary Map, IReadOnlyList<PanelMapMonster> Monsters, IReadOnlyList<PanelMapPlayer> Players);

/// <summary>
/// The string filters and the From/To range are nullable, so they may be left unset, while Asset,
/// Page and PageSize must always be given.
/// </summary>
public sealed record PanelEconomyQuery(string? Account, string? Character, long Asset, string? AssetText, DateTimeOffset? From, DateTimeOffset? To, int Page, int PageSize);
