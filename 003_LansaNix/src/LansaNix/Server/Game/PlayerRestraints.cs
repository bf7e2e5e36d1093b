using LansaNix.Server.Accounts;

namespace LansaNix.Server.Game;

/// <summary>
/// What players' jobs do to the damage dealt between them, as one factor —
/// &lt;c&gt;job resonance multiplier * (1 + totem bonus)&lt;/c&gt;, both in basis points.
/// The result is never below 1 for positive damage.
/// </summary>
public static class PlayerRestraints
{
    public static long Apply(JobResonance resonance, TotemRestraint totems, RoleProgress attacker, RoleProgress target, long damage)
    {
        if (damage <= 0)
            return damage;
        // Both sides resolve their own resonance, so the pairing is directional: A against B can
        // differ from B against A.
        var job = resonance.Multiplier(resonance.ResonanceId(attacker), resonance.ResonanceId(target));
        var totem = 10000 + totems.Bonus(attacker.Career, target.Career);
        // Each division truncates; 1000 damage at 12000 and a 500 totem bonus gives 1200, then
        // 1260.
        return Math.Max(1, damage * job / 10000 * totem / 10000);
    }
}
