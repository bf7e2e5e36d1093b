using System.Collections.Generic;

namespace LansaNix.Panel;

/// <summary>
/// Player row data shown by the panel online-role list.
/// </summary>
public sealed record PanelOnlineRole(string Name, string Class, int Level, string Map, string Account, string ClassIcon = "", long MapId = 0);

/// <summary>
/// Metadata for a panel ranking board.
/// </summary>
public sealed record PanelBoardInfo(string Id, string Title, string Score, bool Guild, bool ByClass);

/// <summary>
/// Character class summary.
/// </summary>
public sealed record PanelClass(long Id, string Name, string Icon = "");

/// <summary>
/// Ranking board payload.
/// </summary>
public sealed record PanelBoard(PanelBoardInfo Info, IReadOnlyList<PanelBoardRow> Rows);

/// <summary>
/// Single ranking row.
/// </summary>
public sealed record PanelBoardRow(int Rank, string Name, string Class, int Level, long Score, string ClassIcon = "");
