/*
 * Immutable records hold world-map data (level range, NPCs, and adjacent, parent and floor links)
 * and event schedules with their time windows. They carry values only.
 */
namespace LansaNix.Panel;

/// <summary>
/// Map adjacency edge.
/// </summary>
public sealed record PanelMapLink(long MapId, string Map, string Image, IReadOnlyList<string> Via);

/// <summary>
/// World-overview map.
/// </summary>
public sealed record PanelMapWorld(
	long Id,
	string Type,
	int MinLevel,
	int MaxLevel,
	bool Kafra,
	IReadOnlyList<PanelMapNpc> Npcs,
	IReadOnlyList<PanelMapLink> Links,
	PanelMapLink Parent,
	IReadOnlyList<PanelMapLink> Floors);

/// <summary>
/// One start-to-end window of an event. Nothing here checks that End comes after Start.
/// </summary>
public sealed record PanelEventTime(DateTimeOffset Start, DateTimeOffset End);

public sealed record PanelEvent(
	long Id,
	string Name,
	string Icon,
	int Level,
	string Period,
	IReadOnlyList<PanelEventTime> Times);

public sealed record PanelSeasonEvent(long Id, string Name, DateTimeOffset Start, DateTimeOffset End);
