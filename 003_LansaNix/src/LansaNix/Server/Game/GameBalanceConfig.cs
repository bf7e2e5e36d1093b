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
