using System.Text.Json;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

// Shield-family buffs carry buff category 30; the high-energy shield is matched by its buff id.
internal static class SkillShieldRules
{
	/// <summary>
	/// Buff ids are compared against buff.BuffId; only the category constant is matched against
	/// BuffCategory.
	/// </summary>
	internal const long
		ShieldCategory = 30,
		HighEnergyShieldGroup = 16346,
		KyrieEleisonGroup = 14117;
	private const int ShieldBonus = 1205;
	private const long MagicDamage = 2; // DmgType of magic attacks.
	private const double BasisPoints = 10000d;

	internal static bool IsShield(BuffConfig buff) => buff.BuffCategory.Contains(ShieldCategory) || buff.BuffId == HighEnergyShieldGroup;

	// Kyrie Eleison absorbs physical attacks only.
	internal static bool AbsorbsPhysicalOnly(BuffConfig buff) => buff.BuffId == KyrieEleisonGroup;

	// Uses the damage type of the incoming skill.
	internal static bool IsMagic(JsonElement? incoming) => incoming is { } value && new SkillConfig(value).DmgType == MagicDamage;
	/// <summary>
	/// Non-shield buffs always absorb 0.
	/// </summary>
	internal static long Amount(BuffConfig buff, StatSheet caster, StatSheet recipient)
	{
		if (!IsShield(buff)) return 0;
		// A positive attribute amount wins; the magic ratio is only a fallback.
		var absolute = PetCombatRules.AttributeAmount(buff.Row, caster, recipient);
		var magic = absolute > 0 ? absolute : MagicRatio(buff, caster);
		// The caster's bonus stat scales the base in basis points, floored at zero, so 2500 turns
		// 1000 into 1250 and -20000 gives 0.
		return (long)Math.Floor(magic * Math.Max(0, 1 + caster[ShieldBonus] / BasisPoints));
	}
	/// <summary>
	/// Only magic buffs with a positive first Data1 entry use this; ratio 5000 on stat 104 of 800
	/// gives 400.
	/// </summary>
	private static long MagicRatio(BuffConfig buff, StatSheet caster) => buff.DmgType == MagicDamage && buff.Data1 is [var ratio, .. ] && ratio > 0 ? Math.Max(0L, (long)Math.Floor(caster[104] * ratio / BasisPoints)) : 0;

	// Adds one pile to the held amount, capped at perPile times the pile count; both sums saturate on overflow.
	internal static long Stacked(long held, long perPile, int pile) => perPile <= 0
		? 0
		: Math.Min(held > long.MaxValue - perPile ? long.MaxValue : Math.Max(0, held) + perPile, perPile > long.MaxValue / Math.Max(1, pile) ? long.MaxValue : perPile * Math.Max(1, pile));
}
