using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>
/// Damage formulas a skill declares: <c>DamageFormulaExtra</c> names one formula per branch and
/// <c>DamageParamExtra</c> carries that branch's parameters. With a single formula every branch
/// uses it; unknown formulas or mismatched parameters leave damage unscaled.
/// </summary>
internal static class DamageFormula
{
    private const long Caster = 1, FactorMode = 1;
    private const long AspdShare = 114; // read from the 攻击速度 total
    private const int Aspd = 115;
    private const double BasisPoints = 10000.0;

    /// <summary>Multiplier of the formula group matching <paramref name="branch"/>.</summary>
    internal static double Factor(LansaNix.Server.Data.Config.SkillConfig skill, int branch, Func<int, long> stat)
    {
        var formulas = skill.DamageFormulaExtra;
        var groups = skill.DamageParamExtra;
        // A single formula serves every branch. With several formulas, an out-of-range branch
        // falls back to 0 rather than failing.
        var group = formulas.Length > 1 && branch < formulas.Length ? branch : 0;
        // If the parameter groups are shorter than the formulas, the result is 1 and no index
        // error occurs.
        if (formulas.Length == 0 || group >= groups.Length) return 1;
        switch (formulas[group], groups[group])
        {
            // 1 + X × stat(B) / Z.
            case ("AXaddBplus1", { Length: 3 } p):
                // A zero or negative divisor leaves damage unscaled and avoids division by zero.
                // For example, p = [5, 29, 100] with stat 40 gives 1 + 5×40/100 = 3.
                return p[2] > 0
                    ? 1 + p[0] * Stat(stat, p[1]) / (double)p[2] : 1;
            // 1 + X × min(stat(B), W) / Z.
            case ("AXaddBplus1_withlimit", { Length: 4 } p):
                return p[0] is var x && p[2] is var y && y > 0
                    ? 1 + x * Math.Min(Stat(stat, p[1]), p[3]) / (double)y : 1;
            // 1 + X × stat(B) in basis points, caster and factor mode only.
            case ("T_AXadd0_etc", { Length: 4 } p) when p[0] == Caster && p[3] == FactorMode:
                return 1 + p[1] * Stat(stat, p[2]) / BasisPoints;
            // Same with stat(B) capped by the last parameter.
            case ("T_AXadd0_etc_withlimit", { Length: 4 } p) when p[0] == Caster:
                return 1 + p[1] * Math.Min(Stat(stat, p[2]), p[3]) / BasisPoints;
            case ("T_AXadd0_etc_withlimit", { Length: 5 } p) when p[0] == Caster && p[3] == FactorMode:
                return 1 + p[1] * Math.Min(Stat(stat, p[2]), p[4]) / BasisPoints;
            default:
                return 1;
        }
    }

    /// <summary>Flat damage of a T_AXaddBadd3_etc formula whose second parameter is zero; 0 otherwise.</summary>
    internal static long Flat(LansaNix.Server.Data.Config.SkillConfig skill, int branch)
    {
        var formulas = skill.DamageFormulaExtra;
        var group = formulas.Length > 1 && branch < formulas.Length ? branch : 0;
        // Every length is checked before indexing, so malformed config yields 0 flat damage.
        return formulas.Length > group && formulas[group] == "T_AXaddBadd3_etc" && skill.DamageParamExtra.Length > group
            && skill.DamageParamExtra[group] is { Length: 4 } p
            && p[1] == 0 ? p[3] : 0;
    }

    /// <summary>Heal factor at a given caster level — T_AXadd0_Xisskilllv only, otherwise the branch 0 factor.</summary>
    internal static double HealFactor(LansaNix.Server.Data.Config.SkillConfig skill, Func<int, long> stat, long level)
    {
        var f = skill.DamageFormulaExtra;
        if (f is { Length: >= 1 } && f[0] == "T_AXadd0_Xisskilllv" && skill.DamageParamExtra is { Length: >= 1 } g && g[0] is { Length: 4 } p
            && p[0] == Caster && p[2] == 0 && p[3] == FactorMode)
            // Scales with the caster's own level, never below zero.
            return 1 + p[1] * Math.Max(0, level) / BasisPoints;
        // Any other shape uses branch 0 of the damage formulas.
        return Factor(skill, 0, stat);
    }

    // AspdShare (114) is read from the 攻击速度 total (115).
    private static long Stat(Func<int, long> stat, long attr)
        => Math.Max(0, stat(attr == AspdShare ? Aspd : (int)attr));
}
