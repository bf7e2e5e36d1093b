namespace LansaNix.Server.Game;

/// <summary>
///     Configured minion summon: what lands where the boss stands when the Minions skill fires.
///     Plain world-space spawn on the boss's row - none of mob skillgroups' Y sorting or stage
///     rows, by design.
/// </summary>
internal sealed record MinionPlan(int Npc, int Count, int LifeMs, int BlastSkill, float BlastRadius, int BlastTargets);

/// <summary>
///     Configured hazard field: a skill-execute marks a spot (buff + flare over the chosen
///     players), and after MarkMs a client-visible NPC lands there and ticks for LifeMs.
/// </summary>
internal sealed record FieldPlan(
   int Npc, int MarkSkill, int MarkBuff, int MarkMs, int Targets, float SelectRadius,
   int LifeMs, int TickMs, float Radius);

/// <summary>
/// One skill entry for a boss. The optional members pair with Kind: Minions needs a MinionPlan,
/// Field needs a FieldPlan, and BuffSelf needs a non-zero Buff id, with BuffMs as its duration.
/// Other kinds leave these at their null or zero defaults. CdMs, ActionMs and PublicCdMs are all in
/// milliseconds. PublicCdMs is kept separate from this skill's own CdMs.
/// </summary>
internal sealed record BossSkillPlan(int Skill, BossSkillKind Kind, int CdMs, int ActionMs, int PublicCdMs,
   MinionPlan Minions = null, FieldPlan Field = null, int Buff = 0, int BuffMs = 0);
