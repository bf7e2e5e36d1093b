/*
 * Builds guardian pet skill rows from JSON configuration and supplies the helpers that run them.
 * Child picks the single effect row under a recognised wrapper skill, and Classify gives that
 * effect a Kind from its script. Prepare copies the active and effect rows and applies the
 * passives of the other non-primary guardians to the copies: parameter modifiers, damage and heal
 * factors, critical and control fields, and longer buff durations. DirectDamage, DirectHealing,
 * CriticalChance, CriticalAtHp and PlayerBuffTuple read the extra fields that Prepare writes.
 * ReactiveBuff and ReactionTriggered find the buff a passive grants and decide whether a cast's
 * categories fire it, and Pulses with PulseRow split one cast into timed hits.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;
/// <summary>
/// Every member is static, and the only shared data are the constant tables, so no call changes
/// state seen by another. The "_ro3Guardian" fields read by the runtime helpers are the ones
/// Prepare writes into the effect copy.
/// </summary>
internal static class GuardianPetRules
{
    /// <summary>
    /// None is the zero value, so Reactions.GetValueOrDefault yields it for any script that is not
    /// in the table.
    /// </summary>
    internal enum Reaction
    {
        None,
        BuffDuration,
        Heal,
        Slow,
        Defence,
        ShieldDuration,
        CastSpeed,
        Damage,
        DirectHeal,
        DirectDamageHeal,
        DamageCoefficient,
        FoxTargets,
        WatcherTargets,
        HealCooldown,
        DebuffDuration,
        ControlDuration,
        ImmunityDuration,
        WaterResistance,
        PhysicalAttackBuff,
        DamageBuff,
        DefenceBuff,
        KillHeal,
        DispelHeal,
        ControlShield,
        PeriodicHeal,
        Immunity,
        Endure,
        FairyShield,
        Stun,
        WanderSlash,
        MarionetteDebuff,
        NightmareDebuff,
        IsisReduction,
        DaedreDebuff,
        PiametteTargets,
        SuccubusSilence,
        ChimeraDebuff,
        WildcatShield,
        SoheeReduction,
        ShinobiDispel,
        IncubusAura,
        AliotHealingWindow,
        DullahanWindow,
        LolaWindow,
        ElenaBurst,
        MiguelCritical,
        RetributionControl,
        RainbowExtraHit,
        SarahExtraHit,
        MummyCurse,
        MedusaPetrify,
        NightmareControl,
        SilverVulnerability,
        ScoutDetection,
        OwlLightning,
        CatVulnerability,
        HealRadius,
        ShieldRadius
    }

    internal const int PetSkillType = 4;
    /// <summary>
    /// Child compares these two with "_iSystemType": the active row must be WrapperType and each
    /// child must be EffectType.
    /// </summary>
    internal const int WrapperType = 8;
    internal const int EffectType = 41;
    internal const int PrimarySlot = 1;
    /// <summary>
    /// Category IDs, matched against the numbers in a row's "_kSkillCategory" array by Category.
    /// </summary>
    internal const int OffensiveCategory = 3010;
    internal const int BuffCategory = 3011;
    internal const int DebuffCategory = 3012;
    internal const int RecoveryCategory = 3013;
    internal const int ShieldCategory = 3014;
    internal const int ControlCategory = 3015;
    internal const int ImmunityCategory = 3016;
    internal const int DispelCategory = 3017;
    internal const int StunBuff = 901601;
    internal const int KnockUpBuff = 901801;
    internal const int PetrifyBuff = 902101;
    internal const int RootBuff = 902401;
    internal const int BlindBuff = 902501;
    internal const int EndureBuff = 903101;
    internal const int ControlImmunityBuff = 903201;
    /// <summary>
    /// Caps repeat counts taken from description data in Pulses, so a bad value cannot create an
    /// unbounded number of pulses.
    /// </summary>
    internal const int MaxRepeats = 50;
    internal const int MaxCoreHits = 20;
    internal const int MaxAuraPulses = 100;
    /// <summary>
    /// Upper clamp in BuffMultiplier, also reused by Pulses as the largest split count for
    /// "Pet_Bolkoba_23292".
    /// </summary>
    internal const double MaxBuffMultiplier = 10;
    /// <summary>
    /// Field names that Prepare adds to the effect copy and that Scale reads back through
    /// DirectDamage and DirectHealing.
    /// </summary>
    private const string DamageFactor = "_ro3GuardianDamageFactor";
    private const string HealFactor = "_ro3GuardianHealFactor";
    /// <summary>
    /// Modifier type and operation codes, compared with SkillParameterRules.Modifier fields in
    /// ApplyScalarModifiers and PiametteModifiers.
    /// </summary>
    private const int CdFixedType = 0;
    private const int TargetMaxType = 27;
    private const int DamageParam1Type = 29;
    private const int TagScope = 1;
    private const int AddOperation = 1;
    private const int BasisPointOperation = 5;
    /// <summary>
    /// Tag codes found at index 3 of each buff tuple, used by AdjustDurations and PlayerBuffTuple
    /// to choose which entries to lengthen.
    /// </summary>
    private const int BuffTag = 3001;
    private const int DebuffTag = 3002;
    private const int ShieldTag = 3004;
    private const int ControlTag = 3005;
    private const int ImmunityTag = 3006;
    /// <summary>
    /// HasCost treats a row as having a cost when either field holds a non-empty value.
    /// </summary>
    private static readonly string[] GuardianCostFields = ["_kCost", "_kEnergyInfo"];

    /// <summary>
    /// Keyed by the effect row's "_kScriptLogic". Two scripts share DebuffDuration, so more than
    /// one guardian can drive the same reaction.
    /// </summary>
    private static readonly Dictionary<string, Reaction> Reactions = new()
    {
        ["PetSkill_2_2_QiaoKeHou"] = Reaction.BuffDuration,
        ["YaoGun"] = Reaction.Heal,
        ["Pet_WildRose_23552"] = Reaction.Slow,
        ["BoLiPaoPao"] = Reaction.Defence,
        ["yemanhudun"] = Reaction.ShieldDuration,
        ["SenLinCiFu"] = Reaction.CastSpeed,
        ["Pet_Salamander_23462"] = Reaction.Damage,
        ["Alice_Huzhu"] = Reaction.DirectHeal,
        ["xuesefengbao"] = Reaction.DirectDamageHeal,
        ["PetSkill_2_2_ShouRenZhanShiZhang"] = Reaction.DamageCoefficient,
        ["QingFeng"] = Reaction.FoxTargets,
        ["Observation_Huzhu"] = Reaction.WatcherTargets,
        ["ShengGuangJiangLin"] = Reaction.HealCooldown,
        ["KuangFengXiJuan"] = Reaction.DebuffDuration,
        ["XieXinLianRen"] = Reaction.DebuffDuration,
        ["GarmBaby_Huzhu"] = Reaction.ControlDuration,
        ["PetSkill_2_2_GuZhongMo"] = Reaction.ImmunityDuration,
        ["ChaoXiSongGe"] = Reaction.WaterResistance,
        ["AiLiSe_HuZhu"] = Reaction.PhysicalAttackBuff,
        ["yemujuechang"] = Reaction.DamageBuff,
        ["PetSkill_2_2_QiWangNvShen"] = Reaction.DefenceBuff,
        ["PetSkill_2_2_YaoDao"] = Reaction.KillHeal,
        ["Siwanliandao"] = Reaction.DispelHeal,
        ["Pet_AncientTree_23452"] = Reaction.ControlShield,
        ["GuoShuGui_HuZhu"] = Reaction.PeriodicHeal,
        ["Pet_Hodremlin_23052"] = Reaction.Immunity,
        ["MiYaBi_Huzhu"] = Reaction.Endure,
        ["YaoXianNv_HuZhu"] = Reaction.FairyShield,
        ["PetSkill_2_2_BuChongJin"] = Reaction.Stun,
        ["Pet_Wanderman_23172"] = Reaction.WanderSlash,
        ["Pet_Marionette_23392"] = Reaction.MarionetteDebuff,
        ["Pet_Tikbalang_23212"] = Reaction.NightmareDebuff,
        ["SerpentGuard"] = Reaction.IsisReduction,
        ["MingYingLieXi"] = Reaction.DaedreDebuff,
        ["tutujianglin"] = Reaction.PiametteTargets,
        ["XieEJiQu2"] = Reaction.SuccubusSilence,
        ["shengguanglingyu"] = Reaction.ChimeraDebuff,
        ["xianzhenchongfeng"] = Reaction.WildcatShield,
        ["GuiNv_HuZhu"] = Reaction.SoheeReduction,
        ["renfamizong"] = Reaction.ShinobiDispel,
        ["moqihuanrao"] = Reaction.IncubusAura,
        ["JingZhunShouShu"] = Reaction.AliotHealingWindow,
        ["WuShiZhiNu"] = Reaction.DullahanWindow,
        ["NvZhanShiLuoLa_HuZhu"] = Reaction.LolaWindow,
        ["Pet_Bolkoba_23292"] = Reaction.ElenaBurst,
        ["huxiaolieduan"] = Reaction.MiguelCritical,
        ["xingxingshike"] = Reaction.RetributionControl,
        ["Deleter_Huzhu"] = Reaction.RainbowExtraHit,
        ["Pet_MmSarah_23342"] = Reaction.SarahExtraHit,
        ["Pet_AncientMummy_23122"] = Reaction.MummyCurse,
        ["PetrifyingGaze"] = Reaction.MedusaPetrify,
        ["Pet_NightmareTerror_23302"] = Reaction.NightmareControl,
        ["BlueprintYinYueJiangLin2"] = Reaction.SilverVulnerability,
        ["BaXiLiSiKe_HuZhu"] = Reaction.ScoutDetection,
        ["PetSkill_2_2_EXiaoNanJue"] = Reaction.OwlLightning,
        ["PetSkill_2_2_KuangBaoYueYeMao"] = Reaction.CatVulnerability
    };

    /// <summary>
    /// Active is the skill as cast and Effect is the row that does the work. Passive is an optional
    /// descriptor row whose "_kDescData" numbers feed Description, and Core is an optional extra
    /// row read only by the DamageBuff reaction and CoreDescription.
    /// </summary>
    internal sealed record Skill(int Slot, int PetId, int Star, int Stage, int Plan,
        JsonElement Active, JsonElement Effect, JsonElement? Passive, Kind Kind)
    {
        /// <summary>
        /// Computed from the row on every access and truncated to int, so a Skill made with `with`
        /// and a new Active reports the new ID.
        /// </summary>
        public int Id => (int)GameData.Int(Active, "_iID");
        public int EffectId => (int)GameData.Int(Effect, "_iID");
        public bool IsPrimary => Slot == PrimarySlot;
        public JsonElement? Core { get; init; }
        /// <summary>
        /// Derived from the effect script each time, so changing Effect in a `with` copy can change
        /// the reaction.
        /// </summary>
        public Reaction Reactive => Reactions.GetValueOrDefault(Script(Effect));
    }

    /// <summary>
    /// Classify returns null instead of Unsupported for scripts it does not list.
    /// </summary>
    internal enum Kind { Buff, Heal, Damage, Shield, Debuff, Unsupported }

    /// <summary>
    /// Reparses the raw text into a detached, mutable JsonObject so edits never reach the source
    /// element. A row that is an array, a scalar or JSON null throws instead.
    /// </summary>
    internal static JsonObject CopyObject(JsonElement row) => JsonNode.Parse(row.GetRawText()) as JsonObject ?? throw new InvalidOperationException("Guardian configuration must be an object.");
    /// <summary>
    /// A missing property or a JSON null gives "". JsonElement.GetString throws if the property
    /// holds a number or another non-string kind.
    /// </summary>
    internal static string Script(JsonElement row) => row.TryGetProperty("_kScriptLogic", out JsonElement value) ? value.GetString() ?? "" : "";
    /// <summary>
    /// Entries that GameData.Number cannot convert become 0 instead of being dropped, which keeps
    /// positions aligned for the index-based reads elsewhere. A missing or non-array field gives an
    /// empty array.
    /// </summary>
    internal static double[] Numbers(JsonElement row, string key) => row.TryGetProperty(key, out JsonElement value) && value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().Select(n => GameData.Number(n) ?? 0).ToArray() : [];
    /// <summary>
    /// A field counts as a cost if it is an object with at least one property, an array with at
    /// least one item, or any other kind. For example, "_kCost": [] or {} counts as no cost, while
    /// "_kCost": 0 counts as a cost.
    /// </summary>
    internal static bool HasCost(JsonElement row) => GuardianCostFields.Any(key => row.TryGetProperty(key, out JsonElement value) && (value.ValueKind == JsonValueKind.Object ? value.EnumerateObject().Any() : value.ValueKind != JsonValueKind.Array || value.GetArrayLength() > 0));

    /// <summary>
    /// Returns null unless the active row is a known wrapper and exactly one child qualifies. A
    /// child comes from the "_kAutoLearnSkill" IDs looked up in SkillConfig, must be an effect row,
    /// and must have its "_iSkillID" among the wrapper's "_kLogicData" numbers. The one exception
    /// is a "GuiNv_Enter" wrapper, which also accepts a "GuiNv_HuZhu" child whatever its skill ID.
    /// </summary>
    internal static JsonElement? Child(GameData data, JsonElement active)
    {
        if (GameData.Int(active, "_iSystemType") != WrapperType || !KnownWrapper(Script(active))) return null;
        double[] groups = Numbers(active, "_kLogicData");
        JsonElement?[] children = Numbers(active, "_kAutoLearnSkill")
            .Select(id => data.Row("SkillConfig", (long)id))
            .Where(r => r is { } row && GameData.Int(row, "_iSystemType") == EffectType
                && (groups.Contains((double)GameData.Int(row, "_iSkillID"))
                    || Script(active) == "GuiNv_Enter" && Script(row) == "GuiNv_HuZhu")).ToArray();
        // Two matching children give null just as none does, so an ambiguous wrapper is never
        // unwrapped.
        return children.Length == 1 ? children[0] : null;
    }

    /// <summary>
    /// Reactions and this switch are separate lists: a script can have a reaction and a Kind, or
    /// only one of them, and scripts missing here give null.
    /// </summary>
    internal static Kind? Classify(JsonElement effect) => Script(effect) switch
    {
        "PetSkill_2_2_QiaoKeHou" or "Pet_Tikbalang_23212" or "MiYaBi_Huzhu" or "tutujianglin" or "moqihuanrao" or "renfamizong" or "shengguanglingyu" or "BaXiLiSiKe_HuZhu"
            => Kind.Buff,
        "ChaoXiSongGe" or "SerpentGuard" or "Alice_Huzhu" or "YaoGun" or "SenLinCiFu" or "ShengGuangJiangLin" => Kind.Heal,
        "Pet_AncientMummy_23122" or "Pet_Wanderman_23172" or "Pet_Hodremlin_23052" or "PetSkill_2_2_YaoDao"
            or "AiLiSe_HuZhu" or "yemujuechang" or "Siwanliandao" or "xuesefengbao" or "WuShiZhiNu" or "Pet_WildRose_23552" or "Pet_Salamander_23462"
            or "NvZhanShiLuoLa_HuZhu" or "Observation_Huzhu" or "xianzhenchongfeng" or "Pet_Bolkoba_23292" or "Pet_MmSarah_23342" or "PetSkill_2_2_QiWangNvShen"
            or "Pet_NightmareTerror_23302" or "PetSkill_2_2_BuChongJin" or "Pet_AncientTree_23452" or "XieEJiQu2" or "QingFeng" or "MingYingLieXi" or "Deleter_Huzhu"
            or "huxiaolieduan" or "xingxingshike" or "XieXinLianRen" or "PetSkill_2_2_ShouRenZhanShiZhang" or "GarmBaby_Huzhu" or "PetrifyingGaze" or "GuoShuGui_HuZhu"
            or "KuangFengXiJuan" or "JingZhunShouShu" or "BlueprintYinYueJiangLin2" or "PetSkill_2_2_EXiaoNanJue" or "PetSkill_2_2_KuangBaoYueYeMao" => Kind.Damage,
        "GuiNv_HuZhu" or "BoLiPaoPao" or "yemanhudun" or "YaoXianNv_HuZhu" => Kind.Shield,
        "PetSkill_2_2_GuZhongMo" or "Pet_Marionette_23392" => Kind.Debuff,
        _ => null
    };

    /// <summary>
    /// Only Damage skills whose effect has "_iRangeType" 1 change, getting "_iRelease" 1 on the
    /// copy. Any other skill comes back as a plain reserialised copy of Active.
    /// </summary>
    internal static JsonElement TargetRow(Skill skill)
    {
        JsonObject active = CopyObject(skill.Active);
        if (skill.Kind == Kind.Damage && GameData.Int(skill.Effect, "_iRangeType") == 1)
        {
            active["_iRelease"] = 1;
        }
        return JsonSerializer.SerializeToElement(active);
    }

    /// <summary>
    /// Child unwraps only the wrapper scripts named here. Any other wrapper script makes Child
    /// return null.
    /// </summary>
    private static bool KnownWrapper(string script) => script is "petyinyue" or "Deleter_Huzhu1" or "MingYingLieXi2" or "Pet_SiWangNvWu" or "Alice_Huzhu1"
        or "Pet_HuXian" or "Pet_XiaoBaFengTe" or "GuoShuGui_HuZhu2" or "GarmBaby_Huzhu1" or "BaXiLiSiKe_HuZhu2" or "Pet_MmSarah_AimLock"
        or "QiWangNvShen_Huzhu1" or "Pet_AimLock" or "GuiNv_Enter" or "NvZhanShiLuoLa_HuZhu2" or "Observation_Huzhu1" or "petmove" or "MiYaBi_Huzhu1";

    /// <summary>
    /// "_iDmgType" becomes 2 when Def is strictly greater than Mdef and 1 otherwise, so equal
    /// values pick 1. Two scripts take "_iRelease" from the active row, the copy's "_kBuff1" list
    /// is emptied, and Debuff skills also lose both damage parameter arrays.
    /// </summary>
    internal static JsonElement DamageRow(Skill skill, StatSheet stats)
    {
        JsonObject row = JsonNode.Parse(skill.Effect.GetRawText()) as JsonObject ?? throw new InvalidOperationException("Guardian effect must be a configuration object.");
        row["_iDmgType"] = stats[AttributeId.Def] > stats[AttributeId.Mdef] ? 2 : 1;
        if (Script(skill.Effect) is "Pet_AncientMummy_23122" or "Pet_Bolkoba_23292")
        {
            row["_iRelease"] = GameData.Int(skill.Active, "_iRelease");
        }
        row["_kBuff1"] = new JsonArray();
        if (skill.Kind == Kind.Debuff)
        {
            row["_kDamageParam1"] = new JsonArray();
            row["_kDamageParam2"] = new JsonArray();
        }
        return JsonSerializer.SerializeToElement(row);
    }

    /// <summary>
    /// True for exactly four effect scripts, whatever the skill's Kind.
    /// </summary>
    internal static bool DispelsControl(Skill skill)
        => Script(skill.Effect) is "PetSkill_2_2_GuZhongMo" or "XieEJiQu2" or "Siwanliandao" or "renfamizong";

    /// <summary>
    /// Gives 0 when there is no passive row or the index is past the end. For example, with
    /// "_kDescData" [5, 12], index 1 gives 12 and index 3 gives 0.
    /// </summary>
    internal static double Description(Skill skill, int index)
    {
        if (skill.Passive is not { } description) return 0;
        return Numbers(description, "_kDescData").ElementAtOrDefault(index);
    }

    /// <summary>
    /// Same lookup as Description but on Core, with 0 when Core is unset or the index is out of
    /// range.
    /// </summary>
    internal static double CoreDescription(Skill skill, int index)
    {
        if (skill.Core is not { } row) return 0;
        return Numbers(row, "_kDescData").ElementAtOrDefault(index);
    }

    /// <summary>
    /// Drops the first element, then keeps only string entries that GameData.Number converts, in
    /// their original order. Numeric JSON entries are skipped, so Pulses and PulseRow index the
    /// surviving strings by position.
    /// </summary>
    internal static double[] DescriptionLiterals(JsonElement row)
        => row.TryGetProperty("_iDescription", out JsonElement value) && value.ValueKind == JsonValueKind.Array
            ? value.EnumerateArray().Skip(1).Where(v => v.ValueKind == JsonValueKind.String && GameData.Number(v).HasValue).Select(v => GameData.Number(v)!.Value).ToArray()
            : [];

    /// <summary>
    /// Compares each double in "_kSkillCategory" with the integer code, so 3010.0 matches
    /// OffensiveCategory.
    /// </summary>
    internal static bool Category(JsonElement row, int category)
        => Numbers(row, "_kSkillCategory").Contains(category);

    /// <summary>
    /// A missing or unconvertible value gives 1, and any other value is clamped to 0..10. For
    /// example, 25 gives 10 and -3 gives 0.
    /// </summary>
    internal static double BuffMultiplier(JsonElement row)
        => row.TryGetProperty("_ro3GuardianBuffMultiplier", out JsonElement value)
            ? Math.Clamp(GameData.Number(value) ?? 1, 0, MaxBuffMultiplier)
            : 1;

    /// <summary>
    /// Returns the buff's ID only when the group and star give exactly one row. Zero or several
    /// rows give 0, which ReactiveBuff rejects through its id &lt;= 0 check.
    /// </summary>
    internal static int BuffAtStar(GameData data, int group, int star)
    {
        IReadOnlyList<JsonElement> buffs = GuardianTables.Of(data).Buffs(group, star);
        return buffs.Count == 1 ? (int)GameData.Int(buffs[0], "_iID") : 0;
    }

    /// <summary>
    /// Finds the buff ID a reactive passive applies, then confirms that the buff's "_kChangeAttri"
    /// matches the attribute changes expected from the descriptor numbers. Any mismatch or missing
    /// row returns 0. Slow and Defence are handled here, and the other attribute reactions are
    /// delegated to ReactionAttributeBuff.
    /// </summary>
    internal static int ReactiveBuff(GameData data, Skill skill)
    {
        int id = 0;
        (long Attribute, double Value)[] expected;
        if (skill.Reactive == Reaction.Slow)
        {
            id = skill.Id;
            // For example, a first description value of 0.2 expects attribute 1131 with value -20
            // on the skill's own ID.
            expected = [(1131, -Description(skill, 0) * 100)];
        }
        else if (skill.Reactive == Reaction.Defence
            && skill.Passive is { } descriptor
            && data.Row("BuffConfig", GameData.Int(descriptor, "_iID")) is { } grant)
        {
            double[] logic = Numbers(grant, "_kLogicData");
            // The grant row needs at least three logic numbers and a first number equal to the
            // first description value. Its second number is then taken as the buff ID.
            if (logic.Length < 3 || logic[0] != Description(skill, 0)) return 0;
            id = (int)logic[1];
            expected = [(1052, Description(skill, 1) * 100), (1062, Description(skill, 1) * 100)];
        }
        else if (ReactionAttributeBuff(data, skill) is { } action)
        {
            id = action.Id;
            expected = action.Attributes;
        }
        else return 0;

        // Both lists are sorted by attribute, so the order in the configuration does not matter
        // when they are paired up below.
        if (id <= 0 || data.Row("BuffConfig", id) is not { } buff) return 0;
        (long Attribute, double Value)[] applied = GameData.Pairs(buff!, "_kChangeAttri").OrderBy(p => p.Key).ToArray();
        (long Attribute, double Value)[] configured = expected.OrderBy(p => p.Attribute).ToArray();
        // A zero expected value rejects the buff, which catches description indexes that fell back
        // to 0. Counts must match and values must agree within 1e-6. For example, expected (1052,
        // 15) and (1062, 15) match applied {1062: 15.0000001, 1052: 15}.
        return expected.All(static p => p.Value != 0)
            && applied.Length == configured.Length
            && applied.Zip(configured).All(static pair => pair.First.Attribute == pair.Second.Attribute
                && Math.Abs(pair.First.Value - pair.Second.Value) < 0.000001)
            ? id : 0;
    }

    /// <summary>
    /// Returns the buff ID and expected attribute changes for each remaining reaction, or null. A
    /// case whose `when` guard fails falls through to default, so a descriptor whose "_kLogicData"
    /// has an unexpected length gives null. Cases without a guard ignore the logic numbers.
    /// </summary>
    private static (int Id, (long Attribute, double Value)[] Attributes)? ReactionAttributeBuff(GameData data, Skill skill)
    {
        if (skill.Passive is not { } descriptorValue) return null;
        int descriptor = (int)GameData.Int(descriptorValue, "_iID");
        double[] logic = data.Row("BuffConfig", descriptor) is { } descriptorRow
            ? Numbers(descriptorRow, "_kLogicData") : [];
        switch (skill.Reactive)
        {
            // The second logic number must equal the first description value times 1000. For
            // example, a description value of 1.5 needs logic [id, 1500].
            case Reaction.CastSpeed when logic.Length == 2 && logic[1] == Description(skill, 0) * 1000:
                return ((int)logic[0], [(116, Description(skill, 1))]);
            case Reaction.PhysicalAttackBuff when logic.Length == 1:
                return ((int)logic[0], [(1032, Description(skill, 0) * 100)]);
            // Here the descriptor row itself is the buff, so its own ID is returned.
            case Reaction.WaterResistance:
                return (descriptor, [(315, Description(skill, 0) * 100)]);
            case Reaction.DamageBuff:
                // The buff link and value come from Core when it is set and from the passive
                // descriptor otherwise. The level passed to the link lookup is the skill's Star.
                return (LinkedDescriptionBuff(data, skill.Core ?? descriptorValue, skill.Star), [(1215, (skill.Core.HasValue ? CoreDescription(skill, 0) : Description(skill, 0)) * 100)]);
            case Reaction.DefenceBuff when logic.Length == 2:
                return ((int)logic[1], [(1052, Description(skill, 0) * 100), (1062, Description(skill, 0) * 100)]);
            case Reaction.MarionetteDebuff:
                // The first pair uses the raw description value without the usual factor of 100.
                return (BuffAtStar(data, 23392, skill.Star), [(116, -Description(skill, 0)), (1232, Description(skill, 1) * 100)]);
            case Reaction.NightmareDebuff:
                return (BuffAtStar(data, 23212, skill.Star),
                    [(1131, -Description(skill, 3) * 100), (1032, -Description(skill, 2) * 100), (1042, -Description(skill, 2) * 100)]);
            case Reaction.IsisReduction when logic.Length == 1:
                return ((int)logic[0], [(216, Description(skill, 3) * 100)]);
            case Reaction.DaedreDebuff:
                // Builds eleven pairs: attribute 1132 from description index 5, and attributes 311
                // through 320 each from index 4. For example, an index 4 value of 0.1 gives -10
                // for each of those ten attributes.
                return (BuffAtStar(data, 23194, skill.Star),
                    Enumerable.Range(311, 10).Select(id => ((long)id, -Description(skill, 4) * 100))
                        .Prepend((1132, -Description(skill, 5) * 100)).ToArray());
            case Reaction.SilverVulnerability:
                return (BuffAtStar(data, 23035, skill.Star),
                    [(1230, -Description(skill, 1) * 100)]);
            default:
                return null;
        }
    }

    /// <summary>
    /// Scans "_iDescription" for entries of the form &lt;link="buff/N"&gt;. For each N it looks up
    /// BuffConfig N, takes that row's "_iBuffID" group, and returns the first link whose group has
    /// exactly one buff at the given level. Unparsable IDs, missing rows and ambiguous groups are
    /// skipped, and no hit gives 0.
    /// </summary>
    internal static int LinkedDescriptionBuff(GameData data, JsonElement row, int level)
    {
        if (!row.TryGetProperty("_iDescription", out JsonElement values) || values.ValueKind != JsonValueKind.Array) return 0;
        foreach (JsonElement value in values.EnumerateArray())
        {
            string text = value.ToString();
            // The slice starts after the 12-character prefix and stops before the closing quote
            // and bracket, so <link="buff/123"> parses as 123.
            if (text.StartsWith("<link=\"buff/", StringComparison.Ordinal)
                && text.EndsWith("\">", StringComparison.Ordinal)
                && int.TryParse(text.AsSpan("<link=\"buff/".Length, text.Length - "<link=\"buff/".Length - 2), out int id)
                && data.Row("BuffConfig", id) is { } descriptor)
            {
                long group = GameData.Int(descriptor, "_iBuffID");
                IReadOnlyList<JsonElement> buffs = GuardianTables.Of(data).Buffs(group, level);
                if (buffs.Count == 1) return (int)GameData.Int(buffs[0], "_iID");
            }
        }
        return 0;
    }

    /// <summary>
    /// Guardians in the primary slot or without a passive row contribute nothing. The filter does
    /// not exclude the skill itself if it is also listed as a non-primary guardian.
    /// </summary>
    internal static Skill Prepare(GameData data, Skill skill, IEnumerable<Skill> guardians)
    {
        Skill[] utility = guardians.Where(g => !g.IsPrimary && g.Passive.HasValue).ToArray();
        JsonObject effect = CopyObject(skill.Effect);
        JsonObject active = CopyObject(skill.Active);
        // Runs first because it can rewrite the whole effect and active objects. Replace refills
        // the same JsonObject instances, so the later steps and the serialisation below see those
        // rewrites.
        ApplyScalarModifiers(data, skill, utility, effect, active);
        (double damage, double heal) = Multipliers(data, skill, utility, effect);
        effect[DamageFactor] = damage;
        effect[HealFactor] = heal;
        ApplyReactionFields(skill, utility, effect);
        AdjustDurations(skill.Effect, utility, effect, "_kBuff1");
        AdjustDurations(skill.Effect, utility, effect, "_kBuff2");
        // The `with` copy keeps Slot, Star, Passive, Core and Kind unchanged and swaps in the
        // modified rows.
        return skill with
        {
            Active = JsonSerializer.SerializeToElement(active),
            Effect = JsonSerializer.SerializeToElement(effect)
        };
    }

    /// <summary>
    /// Both factors start at 1, and each matching passive adds its first description value divided
    /// by 100. For example, two Damage passives with values 10 and 15 on an offensive effect give a
    /// damage factor of 1.25. An effect in both offensive and recovery categories gets
    /// DirectDamageHeal bonuses in both factors.
    /// </summary>
    private static (double Damage, double Heal) Multipliers(GameData data, Skill skill, Skill[] utility, JsonObject effect)
    {
        bool offensive = Category(skill.Effect, OffensiveCategory), recovery = Category(skill.Effect, RecoveryCategory);
        double damage = 1, heal = 1;
        foreach (Skill passive in utility)
        {
            double bonus = Description(passive, 0) / 100;
            if (offensive && passive.Reactive is Reaction.Damage or Reaction.DirectDamageHeal) damage += bonus;
            if (recovery && passive.Reactive is Reaction.DirectHeal or Reaction.DirectDamageHeal) heal += bonus;
            if ((offensive || recovery) && passive.Reactive == Reaction.PiametteTargets)
            {
                double affected = PiametteModifiers(data, skill, passive, effect);
                if (offensive) damage += affected;
                if (recovery) heal += affected;
            }
            // Each coefficient is rebuilt from the unmodified source value plus the passive value
            // times 100. A second DamageCoefficient passive therefore replaces the first one's
            // addition instead of adding to it. For example, source [150, 200] with a value of 0.3
            // gives [180, 230].
            if (offensive && passive.Reactive == Reaction.DamageCoefficient && effect["_kDamageParam1"] is JsonArray coefficients)
            {
                for (int i = 0; i < coefficients.Count; i++)
                    coefficients[i] = (GameData.Number(skill.Effect.GetProperty("_kDamageParam1")[i]) ?? 0) + Description(passive, 0) * 100;
            }
        }
        return (damage, heal);
    }

    /// <summary>
    /// Reads the buff for group 23322 at the passive's star. For area effects ("_iRangeType" 2) it
    /// adds the largest additive target-max modifier to "_iTargetMax". It returns a basis-point
    /// damage modifier as a fraction only when that modifier is negative: -1500 gives -0.15, and a
    /// positive value gives 0.
    /// </summary>
    private static double PiametteModifiers(GameData data, Skill skill, Skill passive, JsonObject effect)
    {
        if (data.Row("BuffConfig", BuffAtStar(data, 23322, passive.Star)) is not { } row
            || !row.TryGetProperty("_kSkillAttributeList", out JsonElement attributes)
            || attributes.ValueKind != JsonValueKind.Array)
        {
            return 0;
        }
        SkillParameterRules.Modifier[] modifiers = attributes.EnumerateArray()
            .Select(SkillParameterRules.Parse).OfType<SkillParameterRules.Modifier>().ToArray();
        if (GameData.Int(skill.Effect, "_iRangeType") == 2)
        {
            // Serialises the current effect so that GameData.Int reads "_iTargetMax" after any
            // earlier changes. Each Piamette passive adds again, so the increases stack.
            effect["_iTargetMax"] = (int)GameData.Int(JsonSerializer.SerializeToElement(effect), "_iTargetMax")
                + (int)modifiers.Where(m => m.Type == TargetMaxType && m.Operation == AddOperation).Select(m => m.Value).DefaultIfEmpty(0).Max();
        }
        SkillParameterRules.Modifier damage = modifiers.FirstOrDefault(m => m.Type == DamageParam1Type && m.Operation == BasisPointOperation);
        return damage.Value >= 0 ? 0 : damage.Value / 10000d;
    }

    /// <summary>
    /// Critical chance is the sum of the MiguelCritical first values divided by 100, and the HP
    /// threshold is the largest second value. For example, passives (20, 30) and (10, 50) give 0.3
    /// and 50. Effects outside the offensive category get neither field, so the readers fall back
    /// to 0 and false.
    /// </summary>
    private static void ApplyReactionFields(Skill skill, Skill[] utility, JsonObject effect)
    {
        if (Category(skill.Effect, OffensiveCategory))
        {
            effect["_ro3GuardianCritChance"] = utility.Where(p => p.Reactive == Reaction.MiguelCritical).Sum(p => Description(p, 0) / 100);
            effect["_ro3GuardianCritHpThreshold"] = utility.Where(p => p.Reactive == Reaction.MiguelCritical).Select(p => Description(p, 1)).DefaultIfEmpty(0).Max();
        }
        if (Category(skill.Effect, ControlCategory))
        {
            // The sum of the first values is converted to milliseconds and truncated. For example,
            // 0.5 and 1 give 1500.
            effect["_ro3GuardianPlayerControlMs"] = (int)utility.Where(p => p.Reactive == Reaction.RetributionControl).Sum(p => Description(p, 0) * 1000);
        }
    }

    /// <summary>
    /// Each Fox, Watcher or HealCooldown passive keeps the tag-scoped CD, target-max and damage
    /// parameter modifiers from its descriptor buff. The effect gets those modifiers, dropping
    /// target-max on non-area effects, and the active row gets only the CD ones. Passives are
    /// applied one after another on the running result.
    /// </summary>
    private static void ApplyScalarModifiers(GameData data, Skill skill, Skill[] utility, JsonObject effect, JsonObject active)
    {
        foreach (Skill passive in utility.Where(g => g.Reactive is Reaction.FoxTargets or Reaction.WatcherTargets or Reaction.HealCooldown))
        {
            // A passive without a descriptor, buff row or attribute array is skipped, and the
            // others still apply.
            if (passive.Passive is not { } descriptor
                || data.Row("BuffConfig", GameData.Int(descriptor, "_iID")) is not { } row
                || !row.TryGetProperty("_kSkillAttributeList", out JsonElement attributes)
                || attributes.ValueKind != JsonValueKind.Array)
            {
                continue;
            }
            SkillParameterRules.Modifier[] configured = attributes.EnumerateArray()
                .Select(SkillParameterRules.Parse).OfType<SkillParameterRules.Modifier>()
                .Where(m => m.Scope == TagScope && m.Type is CdFixedType or TargetMaxType or DamageParam1Type
                    && m.Operation is AddOperation or BasisPointOperation).ToArray();
            SkillParameterRules.Modifier[] parameters = configured
                .Where(m => m.Type != TargetMaxType || GameData.Int(skill.Effect, "_iRangeType") == 2).ToArray();
            // A Fox passive keeps at most one target-max modifier: the first one that
            // SkillParameterRules.Matches accepts for this effect's skill ID and categories.
            // Watcher and HealCooldown passives pass every kept target-max modifier.
            if (passive.Reactive == Reaction.FoxTargets)
            {
                parameters = [.. parameters.Where(m => m.Type != TargetMaxType), .. parameters.Where(m => m.Type == TargetMaxType
                    && SkillParameterRules.Matches(m, (int)GameData.Int(skill.Effect, "_iSkillID"),
                    [.. Numbers(skill.Effect, "_kSkillCategory").Select(n => (int)n)])).Take(1)];
            }
            effect = Replace(effect, SkillParameterRules.Effective(JsonSerializer.SerializeToElement(effect), parameters,
                [.. Numbers(skill.Effect, "_kSkillCategory").Select(n => (int)n)]));
            active = Replace(active, SkillParameterRules.Effective(JsonSerializer.SerializeToElement(active),
                [.. configured.Where(m => m.Type == CdFixedType)],
                [.. Numbers(skill.Active, "_kSkillCategory").Select(n => (int)n)]));
        }
        // Runs even when no passive applied, so a configured cooldown of 0 or below always leaves
        // here as 1.
        active["_iCD"] = Math.Max(1, GameData.Int(JsonSerializer.SerializeToElement(active), "_iCD"));
    }


    /// <summary>
    /// Clears and refills the same object, so references held by the caller stay valid. Each value
    /// is reparsed into its own node because a JsonNode can belong to only one parent.
    /// </summary>
    private static JsonObject Replace(JsonObject target, JsonElement row)
    {
        target.Clear();
        foreach (JsonProperty property in row.EnumerateObject()) target[property.Name] = JsonNode.Parse(property.Value.GetRawText());
        return target;
    }

    /// <summary>
    /// Lengthens element 2 of each buff tuple in one list ("_kBuff1" or "_kBuff2"). A reaction
    /// counts only when the list, the tag at element 3 and the source effect's category all match
    /// it. Tuples with fewer than four elements or a null tag are skipped.
    /// </summary>
    private static void AdjustDurations(JsonElement source, Skill[] utility, JsonObject effect, string field)
    {
        if (effect[field] is not JsonArray values) return;
        foreach (JsonNode? value in values)
        {
            if (value is JsonArray fields && fields.Count >= 4 && fields[3] is { } tagNode)
            {
                int tag = tagNode.GetValue<int>();
                double extra = utility.Where(p => p.Reactive switch
                {
                    Reaction.BuffDuration => field == "_kBuff1" && tag == BuffTag && Category(source, BuffCategory),
                    Reaction.ShieldDuration => field == "_kBuff1" && tag == ShieldTag && Category(source, ShieldCategory),
                    Reaction.ImmunityDuration => field == "_kBuff1" && tag == ImmunityTag && Category(source, ImmunityCategory),
                    Reaction.DebuffDuration => field == "_kBuff2" && tag == DebuffTag && Category(source, DebuffCategory),
                    Reaction.ControlDuration => field == "_kBuff2" && tag == ControlTag && Category(source, ControlCategory),
                    _ => false
                }).Sum(p => Description(p, 0) * 1000);
                // Only a positive extra changes the tuple, and the result is clamped to at least
                // 1.
                if (extra > 0 && fields[2] is { } duration) fields[2] = (int)Math.Clamp(duration.GetValue<int>() + extra, 1, int.MaxValue);
            }
        }
    }

    /// <summary>
    /// Scales a damage amount by the stored damage factor, and DirectHealing does the same with the
    /// heal factor.
    /// </summary>
    internal static long DirectDamage(JsonElement row, long amount) => Scale(row, DamageFactor, amount);
    internal static double CriticalChance(JsonElement row) => row.TryGetProperty("_ro3GuardianCritChance", out JsonElement value) ? GameData.Number(value) ?? 0 : 0;
    /// <summary>
    /// False when the maximum is 0 or below or no threshold is stored. For example, a threshold of
    /// 30 and a maximum of 1000 give true only when HP is below 300.
    /// </summary>
    internal static bool CriticalAtHp(JsonElement row, long hp, long maximum)
        => maximum > 0 && row.TryGetProperty("_ro3GuardianCritHpThreshold", out JsonElement value) && hp < maximum * (GameData.Number(value) ?? 0) / 100;
    /// <summary>
    /// Returns the same tuple unless it has at least four entries, a ControlTag tag and a positive
    /// stored control time. In that case a copy gets the time added to element 2: a duration of
    /// 2000 with 1500 stored becomes 3500.
    /// </summary>
    internal static JsonElement PlayerBuffTuple(JsonElement row, JsonElement tuple)
    {
        if (tuple.GetArrayLength() < 4 || GameData.Number(tuple[3]) != ControlTag || !row.TryGetProperty("_ro3GuardianPlayerControlMs", out JsonElement value) || value.GetInt32() <= 0)
            return tuple;
        JsonArray mutable = JsonNode.Parse(tuple.GetRawText()) as JsonArray ?? throw new InvalidOperationException("Guardian buff entry must be an array.");
        mutable[2] = (int)(GameData.Number(tuple[2]) ?? 0) + value.GetInt32();
        return JsonSerializer.SerializeToElement(mutable);
    }
    internal static long DirectHealing(JsonElement row, long amount) => Scale(row, HealFactor, amount);

    /// <summary>
    /// A zero or negative amount gives 0, and a missing or unconvertible factor returns the amount
    /// unchanged. Otherwise the scaled value is floored and clamped at 0: 999 × 1.25 gives 1248,
    /// and a negative factor gives 0.
    /// </summary>
    private static long Scale(JsonElement row, string field, long amount)
    {
        if (amount <= 0) return 0;
        if (!row.TryGetProperty(field, out JsonElement value) || GameData.Number(value) is not { } factor) return amount;
        return (long)Math.Clamp(Math.Floor(amount * factor), 0, long.MaxValue);
    }

    internal static bool OffensiveOrControl(JsonElement row) => Category(row, OffensiveCategory) || Category(row, ControlCategory);

    /// <summary>
    /// Decides whether a cast whose row carries the given categories fires a passive reaction.
    /// DamageBuff, DefenceBuff, FairyShield and WanderSlash fire on any row, and reactions not
    /// listed never fire.
    /// </summary>
    internal static bool ReactionTriggered(Reaction reaction, JsonElement row) => reaction switch
    {
        Reaction.Heal or Reaction.WaterResistance => Category(row, RecoveryCategory),
        Reaction.DispelHeal => Category(row, DispelCategory),
        Reaction.CastSpeed => Category(row, OffensiveCategory) || Category(row, RecoveryCategory),
        Reaction.PhysicalAttackBuff => Category(row, OffensiveCategory) || Category(row, DebuffCategory),
        Reaction.Defence => Category(row, ShieldCategory),
        Reaction.DamageBuff or Reaction.DefenceBuff => true,
        Reaction.ControlShield => Category(row, ControlCategory),
        Reaction.PeriodicHeal or Reaction.Immunity => Category(row, ShieldCategory) || Category(row, BuffCategory),
        Reaction.Endure => Category(row, ShieldCategory) || Category(row, ImmunityCategory),
        Reaction.FairyShield or Reaction.WanderSlash => true,
        Reaction.NightmareDebuff => Category(row, RecoveryCategory) || Category(row, BuffCategory),
        Reaction.IsisReduction or Reaction.DaedreDebuff or Reaction.IncubusAura => Category(row, BuffCategory),
        Reaction.SuccubusSilence => Category(row, DispelCategory) || Category(row, ImmunityCategory),
        Reaction.ChimeraDebuff => Category(row, ShieldCategory) || Category(row, ImmunityCategory),
        Reaction.WildcatShield or Reaction.SoheeReduction => Category(row, ShieldCategory) || Category(row, DispelCategory),
        Reaction.ShinobiDispel => Category(row, OffensiveCategory) || Category(row, RecoveryCategory),
        Reaction.AliotHealingWindow => Category(row, RecoveryCategory) || Category(row, DispelCategory),
        Reaction.DullahanWindow or Reaction.LolaWindow => Category(row, DebuffCategory) || Category(row, ControlCategory),
        Reaction.ElenaBurst => Category(row, ShieldCategory),
        Reaction.ScoutDetection or Reaction.OwlLightning => Category(row, OffensiveCategory) || Category(row, BuffCategory),
        Reaction.CatVulnerability => Category(row, BuffCategory),
        _ => false
    };

    /// <summary>
    /// Attack points come from the template's "m_kAtkPoints", deduplicated and sorted, and the
    /// first point defaults to 0.4 when there are none. Each script has a guard, and a script whose
    /// guard fails falls through to one plain pulse at the first point, which PulseRow leaves
    /// unchanged. Here "description" is the active row's "_kDescData", not the passive's.
    /// </summary>
    internal static Pulse[] Pulses(GameData data, Skill skill)
    {
        double[] points = data.SkillTemplate(GameData.Int(skill.Effect, "_iScriptShow")) is { } template
            ? [.. Numbers(template, "m_kAtkPoints").Distinct().Order()] : [];
        double first = points.FirstOrDefault(0.4);
        double[] coefficients = Numbers(skill.Effect, "_kDamageParam1"), description = Numbers(skill.Active, "_kDescData");
        double[] literals = DescriptionLiterals(skill.Active);
        return Script(skill.Effect) switch
        {
            "Deleter_Huzhu" or "GarmBaby_Huzhu" or "PetrifyingGaze" or "BlueprintYinYueJiangLin2" when points.Length > 0 && coefficients.Length == 1
                => points.Select(p => new Pulse(p, coefficients[0])).ToArray(),
            "huxiaolieduan" or "xingxingshike" or "yemujuechang" or "PetSkill_2_2_KuangBaoYueYeMao" when coefficients.Length > 1 && points.Length >= coefficients.Length
                => [.. coefficients.Select((c, i) => new Pulse(points[points.Length - coefficients.Length + i], c))],
            "WuShiZhiNu" when points.Length > 0 && coefficients.Length == 1
                => points.Where(p => p > 0).Select(p => new Pulse(p, coefficients[0] / points.Count(v => v > 0))).ToArray(),
            "JingZhunShouShu" when points.Length > 0 && coefficients.Length > 0 => points.Select(p => new Pulse(p, coefficients[0])).ToArray(),
            "Pet_MmSarah_23342" when literals.Length > 0 && points.Length >= (int)literals[0] && coefficients.Length > 0
                => [.. points.TakeLast((int)literals[0]).Select(p => new Pulse(p, coefficients[0]))],
            "Siwanliandao" when points.Length > 0 && coefficients.Length > 0 && description.Length >= 5
                => points.Select(p => new Pulse(p, coefficients[0], HealCoefficient: description[4])).ToArray(),
            "XieXinLianRen" when coefficients.Length == 3 && points.Length >= 3
                => [.. coefficients.Select((c, i) => new Pulse(points[points.Length - 3 + i], c, Rectangle: i == 2))],
            "PetSkill_2_2_EXiaoNanJue" when description.Length >= 6 && description[4] is > 0 and <= MaxRepeats
                => Enumerable.Range(0, (int)description[4]).Select(i => new Pulse(first, description[5] * 100, DelayMs: (int)(i * description[1] * 1000))).ToArray(),
            "Pet_Bolkoba_23292" when points.Length > 0 && literals.Length >= 2 && literals[1] is > 0 and <= MaxBuffMultiplier && coefficients.Length > 0
                => points.SelectMany(p => Enumerable.Range(0, (int)literals[1]).Select(_ => new Pulse(p, coefficients[0] / literals[1]))).ToArray(),
            "xuesefengbao" when points.Length >= 2 && description.Length >= 8 && description[5] is > 0 and <= MaxRepeats
                => [.. Enumerable.Range(0, (int)description[5])
                        .Select(i => {
                            // For example, a first point of 0.2, a last point of 1.0 and a count
                            // of 4 give points 0.2, 0.4, 0.6 and 0.8 before the last pulse at 1.0.
                            double point = first + (points[^1] - first) * i / description[5];
                            return new Pulse(point, description[3] * 100, HealCoefficient: description[4]);
                        }), new(points[^1], description[6] * 100, HealCoefficient: description[7])],
            "PetSkill_2_2_YaoDao" when coefficients.Length == 2
                => [new(first, coefficients[0]), new(first, coefficients[1], Element: 6)],
            _ => [new(first)]
        };
    }

    /// <summary>
    /// Returns the input row itself when the pulse changes nothing. Otherwise a copy gets a
    /// one-element damage coefficient array and/or an element type. A rectangle pulse turns into a
    /// forward area only when the active row has at least three description numbers and two
    /// literals. Without those, the copy is returned without the area fields.
    /// </summary>
    internal static JsonElement PulseRow(JsonElement row, Pulse pulse, JsonElement? active = null)
    {
        if (pulse.Coefficient is null && pulse.Element is null && !pulse.Rectangle) return row;
        JsonObject copy = CopyObject(row);
        if (pulse.Coefficient is double coefficient) copy["_kDamageParam1"] = new JsonArray(coefficient);
        if (pulse.Element is int element) copy["_iEleType"] = element;
        if (pulse.Rectangle && active is { } skill)
        {
            double[] description = Numbers(skill, "_kDescData");
            double[] literals = DescriptionLiterals(skill);
            if (description.Length >= 3 && literals.Length >= 2)
            {
                copy["_iRangeType"] = 2;
                copy["_iRelease"] = 3;
                copy["_iTargetMax"] = (int)literals[1];
                // The range is built from description indexes 1 and 2, each times 100, and the
                // target cap is the second literal number.
                copy["_kRange"] = new JsonArray(description[1] * 100, description[2] * 100);
                copy["_ro3GuardianForwardRectangle"] = true;
            }
        }
        return JsonSerializer.SerializeToElement(copy);
    }
    /// <summary>
    /// PulseRow reads only Coefficient, Element and Rectangle, so HealCoefficient and DelayMs pass
    /// through to whoever consumes the pulse list.
    /// </summary>
    internal readonly record struct Pulse(double Point, double? Coefficient = null, int? Element = null,
        double? HealCoefficient = null, int? DelayMs = null, bool Rectangle = false);
}
