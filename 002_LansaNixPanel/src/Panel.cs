namespace LansaNix.Panel;

/// <summary>
/// One timed broadcast: the message, who set it, its exact cadence, when it fires next, and how
/// many more timed fires remain for this installment — what the GM panel shows and edits.
/// </summary>
public sealed record PanelBroadcast(
    long Id, string Text, string Admin, int EveryMinutes, int Remaining, DateTimeOffset Next);

/// <summary>
/// The full live picture of one character behind the UIC modal: attributes, points, bars — every
/// figure the modal shows. <c>Live</c> says whether Stats/StatPoints are the running
/// values or derived from rows (an offline character has no connection to read).
/// </summary>
public sealed record PanelCharacterSheet(
    long Id, string Name, string Account, long ClassId, string Class, string ClassIcon, string Sex,
    int Level, int JobLevel, long Exp, long JobExp, int ParagonLevel,
    long MapId, string Map, string MapImage, double X, double Y, double Z,
    DateTimeOffset Created, DateTimeOffset? LastLogin, bool Online, bool Live,
    IReadOnlyList<PanelStat> Stats, int StatPoints,
    IReadOnlyList<PanelCurrency> Currencies,
    IReadOnlyList<PanelEquipped> Equipment,
    IReadOnlyList<PanelBag> Bags,
    IReadOnlyList<PanelSkill> Skills);
