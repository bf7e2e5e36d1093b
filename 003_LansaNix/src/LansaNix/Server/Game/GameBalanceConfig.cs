using System.Numerics;

namespace LansaNix.Server.Game;

/// <summary>Behavior shape of a monster skill: what the NPC does with it once it fires.</summary>
public enum BossSkillKind
{
   /// <summary>Needs a target; when that target is a player, range-steps into melee first.</summary>
   Melee,

   /// <summary>Casts on its current target when in range; the right call for a ranged mage.</summary>
   Ranged,

   /// <summary>Plays its animation/VFX only (needs a hostile target present) - no damage aura.</summary>
   Effect,

   /// <summary>Ignores the target's location, centered on the boss: binds nearby players.</summary>
   SelfCast,

   /// <summary>Summons monster offspring around the boss. Needs a Minions plan.</summary>
   Minions,

   /// <summary>Hazard that lands on the chosen player(s) over a point and lingers. Needs a Field plan.</summary>
   Field,

   /// <summary>Self-buff only: grants the monster a buff, deals no damage. Needs a Buff (buff UUID) id.</summary>
   BuffSelf
}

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
