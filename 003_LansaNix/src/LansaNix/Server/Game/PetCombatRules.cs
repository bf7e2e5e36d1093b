/*
 * Turns pet static-data rows into combat values. Attributes follows the pet's PetBaseConfig row to
 * its NPCConfig monster, then to AttriMonsterConfig rows keyed by variant times 1000 plus level.
 * It scales each stat by a per-10000 percentage taken from AttrChange or, failing that, from the
 * Star row. SupportFor and AttributeAmount read a single skill row, to classify it as a support
 * skill and to compute a stat-based amount.
 */
using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>
/// Small, explicit combat-rule adapters for pet static-data families: monster
/// attributes scaled by pet star and stage, and the support kind of pet skills.
/// </summary>
internal static class PetCombatRules
{
    /// <summary>
    /// Returns null if any required row is missing: base, NPC, attribute, star, or battle-rate when
    /// its key is positive.
    /// </summary>
    internal static Dictionary<int, double>? Attributes(GameData data, int id, Romsg.PetData pet)
    {
        if (data.Row("PetBaseConfig", id) is not { } pb)
            return null;

        if (data.Row("NPCConfig", GameData.Int(pb, "_iMonster")) is not { } npc)
            return null;

        // A level of zero or below is treated as 1, so the lookup still finds the level-1 row.
        var level = Math.Max(1, pet.Level);
        // Example: variant 12 at level 5 gives key 12005. The key stays unique per variant only
        // while the level is below 1000.
        if (data.Row("AttriMonsterConfig", GameData.Int(npc, "_iAttributeVariated") * 1_000L + level) is not { } attributes)
            return null;

        // The star row is required even when AttrChange supplies every percentage.
        if (Star(data, id, pet) is not { } star)
            return null;

        var result = GameData.Pairs(attributes, "_kAttri")
            .ToDictionary(p => (int)p.Key, p => p.Value);
        var rateKey = GameData.Int(npc, "_iBattleAttributeVariated");
        if (rateKey > 0)
        {
            if (data.Row("AttriMonsterConfig", rateKey * 1_000L + level) is not { } battleRates)
                return null;

            // Battle rates replace base values for the same stat and add stats the base row lacks.
            foreach (var (stat, rate) in GameData.Pairs(battleRates, "_kAttri"))
                result[(int)stat] = rate;
        }

        // A missing or non-array parameter yields an empty set. Non-numeric entries count as stat
        // 0.
        var excluded = data.Table("PublicParamConfig").GetValueOrDefault("PetNotImproveBaseAttr");
        var unimproved = excluded.ValueKind == JsonValueKind.Array
            ? excluded.EnumerateArray().Select(v => (int)(GameData.Number(v) ?? 0)).ToHashSet()
            : [];

        var variants = AttrChange(
            data,
            (int)GameData.Int(pb, "_iQuality"),
            pet.Star,
            pet.StarProgress);

        // Iterates a copy of the keys because values are rewritten inside the loop.
        foreach (var stat in result.Keys.ToArray())
        {
            if (unimproved.Contains(stat))
                continue;

            // The AttrChange percentage for the stat wins. Otherwise the star row's _iBaseAttr is
            // used, also when no AttrChange row matches.
            var percent = variants?.GetValueOrDefault((long)stat, GameData.Int(star, "_iBaseAttr")) ?? GameData.Int(star, "_iBaseAttr");

            // Example: percent 12000 turns 500 into 600. Percent 10000 leaves the value unchanged.
            result[stat] *= percent / 10_000D;
        }

        // TryAdd keeps any value the attribute rows already set. Only 113 is overwritten
        // unconditionally, with the NPC speed.
        result.TryAdd(109, level + 1);
        result.TryAdd(110, level);
        result.TryAdd(115, 100);
        result[113] = GameData.Int(npc, "_iSpeed");
        return result;
    }

    /// <summary>
    /// Linear scan in which the first row matching quality, star and stage wins. Returns null when
    /// none match.
    /// </summary>
    internal static Dictionary<long, long>? AttrChange(
        GameData data, int quality, int star, int stage)
    {
        foreach (var row in data.Table("PetAttrChangeConfig").Values)
            if (GameData.Int(row, "_iQuality") == quality &&
                GameData.Int(row, "_iStar") == star &&
                GameData.Int(row, "_iStage") == stage)
                return GameData.Pairs(row, "_kAttrPerc")
                    .ToDictionary(p => p.Key, p => (long)p.Value);
        return null;
    }

    internal static JsonElement? Star(GameData data, int id, Romsg.PetData pet)
    {
        // FirstOrDefault yields a default JsonElement whose kind is Undefined when nothing
        // matches.
        var row = data.Table("PetStarConfig").Values.FirstOrDefault(r =>
            GameData.Int(r, "_iPetID") == id &&
            GameData.Int(r, "_iStar") == pet.Star &&
            GameData.Int(r, "_iStage") == pet.StarProgress);
        return row.ValueKind != JsonValueKind.Undefined ? row : null;
    }

    internal enum SupportKind
    {
        Buff,
        AttributeHeal,
        MagicHeal,
    }

    /// <summary>
    /// SelfOnly marks a buff the caller should apply only to the caster.
    /// </summary>
    internal sealed record Support(SupportKind Kind, bool SelfOnly = false);

    /// <summary>
    /// A missing _kScriptLogic is treated as an empty string. That, like any unlisted name, gives
    /// null: not a support skill.
    /// </summary>
    internal static Support? SupportFor(JsonElement skill) =>
        (skill.TryGetProperty("_kScriptLogic", out var logic) ? logic.GetString() : "") switch
        {
            "BoLiPaoPaoTower" or "BaXiLiSiKe_PaTa" or "manzushouhu" or "PhantomHeal" or
            "MiYaBi_PaTa" or "YaoXianNv_PaTa" or "PetSkill_1_QiaoKeHou" =>
                new(SupportKind.Buff),
            "HarvestSickle" => new(SupportKind.Buff, SelfOnly: true),
            "YaoGunPT" or "SenLinYaoJingPaTa" => new(SupportKind.AttributeHeal),
            "Alice_Huzhu" or "ChaoXiSongGe" => new(SupportKind.MagicHeal),
            _ => null,
        };

    // Reads a single {T_AXadd0_etc} extra formula with the parameter list
    // {target, percent, stat, 3}: target 2 takes the stat from the recipient,
    // 0 and 1 from the caster.
    internal static long AttributeAmount(JsonElement row, StatSheet caster, StatSheet recipient)
    {
        // Any mismatch in shape (not exactly one formula, a different formula name, or not exactly
        // one four-element parameter list) yields 0.
        if (!row.TryGetProperty("_kDamageFormulaExtra", out var formulas) ||
            formulas.ValueKind != JsonValueKind.Array || formulas.GetArrayLength() != 1 ||
            formulas[0].GetString() != "T_AXadd0_etc" ||
            !row.TryGetProperty("_kDamageParamExtra", out var lists) ||
            lists.ValueKind != JsonValueKind.Array || lists.GetArrayLength() != 1 ||
            lists[0].ValueKind != JsonValueKind.Array || lists[0].GetArrayLength() != 4)
            return 0;

        var p = lists[0];
        int mode = (int)(GameData.Number(p[0]) ?? -1), stat = (int)(GameData.Number(p[2]) ?? 0);
        // A mode outside 0 to 2, or a fourth parameter other than 3, also yields 0.
        if (mode is < 0 or > 2 || GameData.Number(p[3]) != 3)
            return 0;
        var target = mode == 2 ? recipient : caster;
        // Example: stat value 1000 with percent 2500 gives floor(250) = 250. A negative result is
        // clamped to 0.
        return Math.Max(0L, (long)Math.Floor(target[stat] * (GameData.Number(p[1]) ?? 0) / 10_000D));
    }
}
