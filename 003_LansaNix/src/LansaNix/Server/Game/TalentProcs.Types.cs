/*
 * Holds the private data shapes behind TalentProcs: immutable records with optional settings, and
 * small mutable classes whose fields are changed in place.
 */
namespace LansaNix.Server.Game;

public sealed partial class TalentProcs
{
    /// <summary>
    /// Only Counted is required; every other setting defaults to null or false when omitted.
    /// </summary>
    private sealed record Charge(int[] Counted, int? Every = null, bool Timed = false, int? Uses = null, int? Ratio = null, int? Flat = null);

    private sealed class ChargeState
    {
        /// <summary>
        /// Readonly fixes the dictionary instances, not their contents, which stay mutable and
        /// start empty.
        /// </summary>
        public readonly Dictionary<long, int> Casts = [];
        public readonly Dictionary<long, int> Left = [];
        public readonly Dictionary<long, SkillParameterRules.Modifier[]> Bonuses = [];
        public long SneakUntil, EmberUntil;
    }

    /// <summary>
    /// Unset options default to null, false or zero, except Element, which defaults to 1.
    /// </summary>
    private sealed record Rule(int[] Groups, bool NormalAttack = false, long Weapon = 0, int? Chance = null, int? Cooldown = null, int? Radius = null, int? Count = null, int? Others = null, bool OthersOnly = false, bool RowArea = false, bool Buff = false, long Active = 0, bool AroundCaster = false, int Logic = 0, bool Recast = false, bool TargetBuff = false, int? BuffSeconds = null, bool HitTargets = false, int? Ratio = null, int? Flat = null, int? Hits = null, long Element = 1, int? HpBelow = null, bool RandomHit = false, long Status = 0, int? StatusChance = null, int? StatusSeconds = null, int ResetCooldown = 0, bool CastArea = false);

    private sealed class Reaper
    {
        public double Matk;
        public long SceneGeneration;
    }
}
