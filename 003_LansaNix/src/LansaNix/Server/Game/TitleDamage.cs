using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>
/// Title damage — the title's level from &lt;c&gt;TitleConfig&lt;/c&gt; selects a damage term from
/// &lt;c&gt;TitleBuffConfig&lt;/c&gt;; the attacker's term raises and the target's term lowers the damage.
/// </summary>
public sealed class TitleDamage
{
    private GameData _data;

    public TitleDamage(GameData data) => _data = data;

    /// <summary>The term for a title — zero for unknown titles or levels without a buff config row.</summary>
    public long Term(long titleId)
    {
        var cfg = TitleConfig.Get(_data, titleId);
        // The lookup by level is cached on first use; a duplicate Index throws there.
        return cfg is null ? 0 : (_byLevel ??= TitleBuffConfig.All(_data).ToDictionary(r => r.Index, r => r.DamageAdd))
            .GetValueOrDefault(cfg.Value.TitleLev);
    }
    private Dictionary<long, long>? _byLevel;

    public long Apply(long attackerTitle, long targetTitle, long damage)
    {
        if (damage <= 0)
            return damage;
        // The factor is 10000 + term(attacker) - term(target) in basis points, never below zero;
        // positive damage never drops below 1.
        var term = Math.Max(0, 10000 + Term(attackerTitle) - Term(targetTitle));
        // With a term of 1500 against 500, 1000 damage becomes 1000 * 11000 / 10000 = 1100.
        return Math.Max(1, damage * term / 10_000);
    }
}
