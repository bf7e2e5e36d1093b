using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>
/// Damage attributes folded into physical or magic damage.
/// </summary>
internal static class DamageAttributes
{
    // Each "dealt" attribute of the attacker is offset by the matching "taken" attribute of the target.
    private const int All = 215, AllTaken = 216;           // 全攻击 / 受到全攻击

    private const int Physical = 211, PhysicalTaken = 212;      // 物理攻击 / 受到物理攻击
    private const int Magic = 213, MagicTaken = 214;            // 魔法攻击 / 受到魔法攻击
    private const int MeleePhysical = 227, MeleePhysicalTaken = 228;
    private const int RangedPhysical = 229, RangedPhysicalTaken = 230;
    private const int MeleeMagic = 250, MeleeMagicTaken = 251;
    private const int RangedMagic = 252, RangedMagicTaken = 253;

    /// <summary>
    /// Adding 1000 to any general-group id gives its short-duration counterpart.
    /// </summary>
    private const int BuffGroup = 1000;                    // +1000 = the short-duration attributes
    private const int Skill = 225, SkillTaken = 226;       // 技能攻击 / 受到技能攻击

    private const int VsRace = 400;                        // 对种族攻击 (400 + race)
    private const int FromRace = 410;                      // 种族X攻击 (410 + race)
    private const int ElementDealt = 300;                  // 元素攻击(系)
    private const int ElementTaken = 310;                  // 元素防御(系)
    private const int VsElement = 320;                     // 对x系攻击 (320 + element)
    private const int FromElement = 330;                   // x系攻击 (330 + element)
    /// <summary>
    /// Dealt and taken sizes interleave: size 1 reads 501/502 and size 3 reads 505/506.
    /// </summary>
    private const int SizeBase = 499;                      // 体型攻击 at 499 + 2 × size,
                                                           // 受到体型攻击 one above it
    private const int HuntingMastery = 231;                // 增加摧伤
    private const int HuntingProtection = 232;             // 减少摧伤
    private const int VsBoss = 601, FromBoss = 602;        // 对Boss造成的伤害 / 受到的Boss伤害
    private const int VsNormal = 603, FromNormal = 604;    // 对非Boss生物造成的伤害 / 受到的非Boss生物伤害
    internal const int CritDamage = 209, CritDamageTaken = 210; // 暴击伤害 / 受到的暴击伤害
    internal const int CritChance = 237, CritChanceTaken = 238; // 暴击率 / 受到的暴击率
    internal const int IgnoreDef = 217, IgnoreDefPercent = 218; // PHY 무시 방어력 (flat / percent)
    internal const int IgnoreMdef = 219, IgnoreMdefPercent = 220; // MAG 무시 마법방어력
    /// <summary>
    /// Applies to the combined product, not to each step.
    /// </summary>
    private const double MinFactor = 0.1;                  // Negative attributes cannot heal a hit away
    private const double MaxFactor = 10.0;                  // Upper cap on the combined factor
    private const double BasisPoints = 10000.0;            // attributes are expressed in basis points
    private const int BonusAtk = 221, BonusMatk = 222;     // PHY / MAG flat attack bonus (「追加攻击力」 / 「追加魔法攻击力」)
    private const int BonusDef = 223, BonusMdef = 224;     // PHY / MAG flat defense bonus (「追加防御力」 / 「追加魔法防御力」)

    /// <summary>
    /// Multiplier of a hit from the attacker's dealt and the target's taken attributes: the general
    /// groups (permanent and short-duration), skill, race, element, size and boss/normal modifiers.
    /// HuntingMastery / HuntingProtection apply only when the other side is not a player.
    /// </summary>
    internal static double Factor(Func<int, long>? attacker, Func<int, long>? target, Hit hit)
    {
        long A(int id) => attacker?.Invoke(id) ?? 0;
        long B(int id) => target?.Invoke(id) ?? 0;
        // Every id is shifted together, so the short-duration group reads the same pairs 1000
        // higher, with All at 1215 and AllTaken at 1216.
        double Group(int shift) =>
            (A(All + shift) - B(AllTaken + shift)
            + (hit.MagicHit ? A(Magic + shift) - B(MagicTaken + shift)
                            : A(Physical + shift) - B(PhysicalTaken + shift))
            + (hit.MagicHit
                ? (hit.Ranged ? A(RangedMagic + shift) - B(RangedMagicTaken + shift)
                              : A(MeleeMagic + shift) - B(MeleeMagicTaken + shift))
                : (hit.Ranged ? A(RangedPhysical + shift) - B(RangedPhysicalTaken + shift)
                              : A(MeleePhysical + shift) - B(MeleePhysicalTaken + shift)))) / BasisPoints;
        // Both groups multiply rather than add, so 2000 in each gives 1.2 × 1.2 = 1.44, not 1.4. A
        // missing attacker or target getter reads as 0 for every attribute.
        var factor = Math.Max(0.0, 1.0 + Group(0)) * Math.Max(0.0, 1.0 + Group(BuffGroup));
        if (hit.SkillHit) factor *= Math.Max(0.0, 1.0 + (A(Skill) - B(SkillTaken)) / BasisPoints);
        // Race ids outside 1–10 add nothing on that side, so the other side's term still applies
        // alone.
        factor *= Math.Max(0.0, 1.0 + ((hit.TargetRace is >= 1 and <= 10 ? A(VsRace + hit.TargetRace) : 0)
                       - (hit.AttackerRace is >= 1 and <= 10 ? B(FromRace + hit.AttackerRace) : 0)) / BasisPoints);
        // The whole element step is skipped unless the dealt element is in 1–10. Both dealt and
        // taken are looked up by that same element.
        if (hit.DealtElement is >= 1 and <= 10)
            factor *= Math.Max(0.0, 1.0 + (A(ElementDealt + hit.DealtElement) - B(ElementTaken + hit.DealtElement)) / BasisPoints);
        factor *= Math.Max(0.0, 1.0 + ((hit.TargetElement is >= 1 and <= 10 ? A(VsElement + hit.TargetElement) : 0)
                       - (hit.AttackerElement is >= 1 and <= 10 ? B(FromElement + hit.AttackerElement) : 0)) / BasisPoints);
        // Size 2 reads 503 as dealt and 504 as taken. Sizes outside 1–3 contribute nothing.
        factor *= Math.Max(0.0, 1.0 + ((hit.TargetSize is >= 1 and <= 3 ? A(SizeBase + 2 * hit.TargetSize) : 0)
                       - (hit.AttackerSize is >= 1 and <= 3 ? B(SizeBase + 2 * hit.AttackerSize + 1) : 0)) / BasisPoints);
        factor *= Math.Max(0.0, 1.0 + ((hit.Target == Kind.Boss ? A(VsBoss) : hit.Target == Kind.Normal ? A(VsNormal) : 0)
                       - (hit.Attacker == Kind.Boss ? B(FromBoss) : hit.Attacker == Kind.Normal ? B(FromNormal) : 0)) / BasisPoints);
        // PveShare is hyperbolic: 10000 gives 0.5 and 30000 gives 0.75. Protection can therefore
        // never reach a full 1 and zero out the factor.
        if (hit.Target != Kind.Player) factor *= 1.0 + PveShare(A(HuntingMastery));
        if (hit.Attacker != Kind.Player) factor *= 1.0 - PveShare(B(HuntingProtection));
        // The clamp comes after every step, so a single large modifier cannot go past 10× or below
        // 0.1×. A net dealt − taken of −10000 or less in any step drives that term to zero
        // before the clamp.
        return Math.Clamp(factor, MinFactor, MaxFactor);
    }

    /// <summary>
    /// Element, race and size ids use 0 or out-of-range values to mean "no such property". Attacker
    /// and Target default to Player, so both PvE steps are skipped unless they are set.
    /// </summary>
    internal readonly record struct Hit(
        bool MagicHit, bool Ranged, bool SkillHit,
        int DealtElement, int AttackerRace, int AttackerSize, int AttackerElement,
        int TargetRace, int TargetSize, int TargetElement,
        Kind Attacker = Kind.Player, Kind Target = Kind.Player);

    internal enum Kind { Player, Normal, Boss }

    /// <summary>PvE intensity from an accrued attribute: hyperbolic share of damage dealt/mitigated.</summary>
    internal static double PveShare(long value) => value > 0 ? value / (value + BasisPoints) : 0;

    /// <summary>Defense left after ignore attributes: flat first, then percentage (in basis points).</summary>
    internal static double DefenseAfterPenetration(double defense, long flat, long percent) =>
        Math.Max(0, defense - flat) * Math.Max(0, 1 - percent / BasisPoints);

    /// <summary>Flat damage modifier: attacker's bonus attack − target's bonus defense.</summary>
    internal static long FlatBonus(Func<int, long>? attacker, Func<int, long>? target, bool magic) =>
        (attacker?.Invoke(magic ? BonusMatk : BonusAtk) ?? 0)
        - (target?.Invoke(magic ? BonusMdef : BonusDef) ?? 0);

    /// <summary>暴击伤害 damage multiplier for a critical hit, net of 受到的暴击伤害:
    /// 1.5 + (dealt − taken) / 10000, floor 1.0.</summary>
    internal static double CritMultiplier(long dealt, long taken) => Math.Max(1.0, 1.5 + (dealt - taken) / BasisPoints);
}
