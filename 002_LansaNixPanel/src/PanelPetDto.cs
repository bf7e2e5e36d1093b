using System.Collections.Generic;

namespace LansaNix.Panel;

// DTOs for the /panel/pet endpoint. The payload carries each pet's growth
// (level curve), its star tiers (stat multipliers + upgrade costs) and the
// skills of every star tier. Each skill's role is carried as PanelPetSkill.Role.

public sealed record PanelPetSummary(
    long Id,
    string Name,
    int Quality,
    string QualityName,
    string Icon,
    string Picture,
    int Camp
);

/// <summary>
/// One entry per level of the pet's growth curve; the stats, experience and both power figures
/// belong to that level.
/// </summary>
public sealed record PanelPetGrowth(
    int Level,
    IReadOnlyList<PanelStat> Stats,
    long Exp,
    int FightPower,
    int AssistPower
);

public sealed record PanelPetSkill(
    string Role,
    long SkillId,
    string Name,
    string Icon,
    IReadOnlyList<PanelRun> Description
);

/// <summary>
/// One entry per star tier. Multiplier is the tier's stat multiplier, Cost is the upgrade cost, and
/// Skills lists every skill held at that tier.
/// </summary>
public sealed record PanelPetStar(
    int Star,
    int Stage,
    double Multiplier,
    int FightPower,
    int AssistPower,
    IReadOnlyList<PanelStat> Fight,
    IReadOnlyList<PanelStat> Collection,
    PanelAmount Cost,
    IReadOnlyList<PanelPetSkill> Skills
);

/// <summary>
/// Wild names the monster the pet comes from; Fragment is the fragment amount it needs.
/// </summary>
public sealed record PanelPet(
    PanelPetSummary Pet,
    IReadOnlyList<PanelPetGrowth> Growth,
    IReadOnlyList<PanelPetStar> Stars,
    PanelMonsterSummary Wild,
    PanelAmount Fragment
);
