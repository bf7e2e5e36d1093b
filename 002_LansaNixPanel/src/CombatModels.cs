/*
 * Immutable records holding combat rules: element rows per defender, experience percentages per
 * level-gap range, party bonuses per member count, and experience ranges.
 */
using System.Collections.Generic;

namespace LansaNix.Panel;

public sealed record PanelElementRow(int Defender, string Name, IReadOnlyList<PanelElementFactor> Attacks);

public sealed record PanelExpGap(int FromGap, int ToGap, int Percent);

public sealed record PanelPartyBonus(int Members, int Percent);

/// <summary>
/// Groups the three rule tables into one value.
/// </summary>
public sealed record PanelCombatRules(IReadOnlyList<PanelElementRow> Elements, IReadOnlyList<PanelExpGap> LevelGap,
    IReadOnlyList<PanelPartyBonus> Party);

public sealed record PanelExpRow(string Kind, long Min, long Max, int MinPlayerLevel, int MaxPlayerLevel,
    IReadOnlyList<string> Maps);
