/*
 * Immutable records for a guide to classes and skills: a class detail nests its skill trees and
 * its line and next classes, while a skill detail nests per-level data, reusing the requirement
 * record for both each level's prerequisites and the skill's unlocks.
 */
namespace LansaNix.Panel;

public sealed record PanelSkillTree(
    PanelClassSummary Class,
    int Rows,
    IReadOnlyList<PanelSkillCell> Cells);

public sealed record PanelClassDetail(
    PanelClassSummary Class,
    string BigIcon,
    IReadOnlyList<PanelRun> Description,
    IReadOnlyList<PanelClassSummary> Line,
    IReadOnlyList<PanelClassSummary> Next,
    IReadOnlyList<PanelSkillTree> Trees);

public sealed record PanelSkillRequirement(
    long SkillId,
    string Name,
    string Icon,
    int Level);

public sealed record PanelSkillLevel(
    int Level,
    IReadOnlyList<PanelRun> Description,
    double CooldownSeconds,
    double CastSeconds,
    string Cost,
    IReadOnlyList<PanelSkillRequirement> Requires);

/// <summary>
/// Class is nullable, so a skill detail may have no class attached.
/// </summary>
public sealed record PanelSkillDetail(
    PanelSkillSummary Skill,
    PanelClassSummary? Class,
    string Element,
    string DamageType,
    double RangeMeters,
    IReadOnlyList<PanelSkillLevel> Levels,
    IReadOnlyList<PanelSkillRequirement> Unlocks);
