/*
 * Describes one listed monster; if omitted, the icon defaults to empty, maximum level and HP to
 * zero, and variants to one.
 */
namespace LansaNix.Panel;

public sealed record PanelMonsterSummary(
    long Id,
    string Name,
    int Level,
    long Hp,
    int Element,
    string ElementName,
    string Race,
    string Size,
    string Rank,
    string Icon = "",
    int MaxLevel = 0,
    long MaxHp = 0,
    int Variants = 1);
