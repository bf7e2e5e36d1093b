namespace LansaNix.Panel;

/// <summary>
/// One player report as the panel sees it: the posted line, the pose it was
/// filed from, and—once someone takes it—ownership, a status, and internal
/// notes.
/// </summary>
public sealed record PanelReport(
    long Id,
    DateTimeOffset Time,
    string? Source,
    string? Account,
    long CharacterId,
    string? Character,
    int Level,
    int Career,
    long Scene,
    string? Map,
    long Instance,
    int Line,
    double X,
    double Y,
    double Z,
    string Text,
    bool Truncated,
    IReadOnlyList<string> Context,
    string Status,
    string? Assignee,
    DateTimeOffset? Updated,
    string? UpdatedBy,
    IReadOnlyList<PanelReportNote> Notes);

/// <summary>What an operator writes back: a new status, who owns it, and/or a note—any subset.</summary>
/// <param name="Status">New status.</param>
/// <param name="Assignee">Panel account to own it; <c>null</c>/empty leaves ownership alone.</param>
/// <param name="Note">Internal note.</param>
public sealed record PanelReportUpdate(string? Status, string? Assignee, string? Note);

/// <summary>
/// A character action the panel is asking the game to perform.
/// </summary>
/// <param name="Reason">Why, for a kill.</param>
/// <param name="Map">Relocate only: the destination map id.</param>
/// <param name="X">Relocate only: where to go.</param>
/// <param name="Z">Relocate only: that position's Z.</param>
/// <param name="Name">Grant only: the item's definition name.</param>
/// <param name="Item">Grant only: its table id.</param>
/// <param name="Count">Grant only: how many.</param>
public sealed record PanelCharacterAction(
    string Kind,
    string? Reason = null,
    long Map = 0,
    float? X = null,
    float? Z = null,
    string? Name = null,
    int Item = 0,
    long Count = 0);

/// <summary>
/// What a character action worked out.
/// </summary>
/// <param name="Done">Whether anything was done.</param>
/// <param name="Message">One line explaining the outcome, success or failure alike.</param>
public sealed record PanelActionResult(bool Done, string Message);
