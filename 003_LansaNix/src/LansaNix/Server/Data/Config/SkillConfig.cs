/*
 * Wraps one row of the SkillConfig table, held as a JsonElement, and reads each column through
 * ConfigValue helpers. Each getter has a ConfigField attribute that matches an entry in the Info
 * list. Get and All build wrappers from GameData. The As* and With* methods parse a copy of the
 * row's raw JSON, overwrite some columns and serialize it to a new element, so the wrapped Row
 * never changes. IsNormalAttack checks the row's own flag and also a set of JobAttackConfig skill
 * ids, which is built once for each GameData instance and cached.
 */
namespace LansaNix.Server.Data.Config;

using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// The ConfigTable attribute, Get, All and Info all use the TableName constant, so renaming the
/// table means changing that one constant.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct SkillConfig(JsonElement Row)
{
    /// <summary>Stage field flagging StillHit: when nonzero the attack always
    /// lands rather than rolling crit/block/miss.</summary>
    public const string StillHitField = "stillHit";

    /// <summary>
    /// The same constant is used by the ConfigField attribute and by the LogicData getter, so both
    /// always name one column.
    /// </summary>
    public const string LogicDataField = "_kLogicData";
    /// <summary>
    /// The Cost attribute and the Cost getter share this constant, so they stay on the same column.
    /// </summary>
    public const string CostField = "_kCost";

    /// <summary>_kDamageParam2[0] is the flat bonus added after the ratio term.</summary>
    public const string FlatDamageField = "_kDamageParam2";
    /// <summary>
    /// Only AsStage writes this column, and it has no entry in Info.
    /// </summary>
    public const string GuaranteedStatusField = "guaranteedStatus";
    public const string TableName = "SkillConfig";

    /// <summary>
    /// CancelCast is the only column read as Bool. _bMovement has the same _b prefix but is read as
    /// Integral, which matches its Info entry.
    /// </summary>
    [ConfigField("_bCancelCast")]
    public bool CancelCast => ConfigValue.Bool(Row, "_bCancelCast");

    [ConfigField("_bMovement")]
    public long Movement => ConfigValue.Integral(Row, "_bMovement");

    [ConfigField("_iActionTime")]
    public long ActionTime => ConfigValue.Integral(Row, "_iActionTime");

    [ConfigField("_iActionTimeInfluence")]
    public long ActionTimeInfluence => ConfigValue.Integral(Row, "_iActionTimeInfluence");

    [ConfigField("_iActivateCondition")]
    public long ActivateCondition => ConfigValue.Integral(Row, "_iActivateCondition");

    [ConfigField("_iAffectByArrow")]
    public long AffectByArrow => ConfigValue.Integral(Row, "_iAffectByArrow");

    [ConfigField("_iAutoAssembly")]
    public long AutoAssembly => ConfigValue.Integral(Row, "_iAutoAssembly");

    [ConfigField("_iBasicType")]
    public long BasicType => ConfigValue.Integral(Row, "_iBasicType");

    [ConfigField("_iCD")]
    public long Cd => ConfigValue.Integral(Row, "_iCD");

    [ConfigField("_iCdModeGroup")]
    public long CdModeGroup => ConfigValue.Integral(Row, "_iCdModeGroup");

    [ConfigField("_iChantFix")]
    public long ChantFix => ConfigValue.Integral(Row, "_iChantFix");

    [ConfigField("_iChantVar")]
    public long ChantVar => ConfigValue.Integral(Row, "_iChantVar");

    /// <summary>
    /// Raw keeps the column as untyped JSON and converts nothing.
    /// </summary>
    [ConfigField("_iDescription")]
    public JsonElement? Description => ConfigValue.Raw(Row, "_iDescription");

    [ConfigField("_iDistanceMax")]
    public long DistanceMax => ConfigValue.Integral(Row, "_iDistanceMax");

    [ConfigField("_iDistanceMin")]
    public long DistanceMin => ConfigValue.Integral(Row, "_iDistanceMin");

    [ConfigField("_iDistanceType")]
    public long DistanceType => ConfigValue.Integral(Row, "_iDistanceType");

    [ConfigField("_iDmgType")]
    public long DmgType => ConfigValue.Integral(Row, "_iDmgType");

    [ConfigField("_iAreaHeightRange")]
    public long AreaHeightRange => ConfigValue.Integral(Row, "_iAreaHeightRange");

    /// <summary>
    /// AsDescribedHit and AsStage overwrite this column, but only when they are given an element
    /// above zero.
    /// </summary>
    [ConfigField("_iEleType")]
    public long EleType => ConfigValue.Integral(Row, "_iEleType");

    [ConfigField("_iExtraType")]
    public long ExtraType => ConfigValue.Integral(Row, "_iExtraType");

    [ConfigField("_iHeightRange")]
    public long HeightRange => ConfigValue.Integral(Row, "_iHeightRange");

    /// <summary>
    /// IsNormalAttack compares this _iID value, not SkillId, against the JobAttackConfig skill ids.
    /// AsDescribedHit zeroes _iSkillID and leaves _iID as it is.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iIfAutoAtk")]
    public long IfAutoAtk => ConfigValue.Integral(Row, "_iIfAutoAtk");

    [ConfigField("_iImportantSkill")]
    public long ImportantSkill => ConfigValue.Integral(Row, "_iImportantSkill");

    [ConfigField("_iInitialLevel")]
    public long InitialLevel => ConfigValue.Integral(Row, "_iInitialLevel");

    [ConfigField("_iInterruptedType")]
    public long InterruptedType => ConfigValue.Integral(Row, "_iInterruptedType");

    /// <summary>
    /// IsNormalAttack tests for exactly 1, so a value such as 2 does not mark a normal attack by
    /// itself.
    /// </summary>
    [ConfigField("_iIsNormalAtk")]
    public long IsNormalAtk => ConfigValue.Integral(Row, "_iIsNormalAtk");

    /// <summary>True when an attack skill performs a normal attack. Few static
    /// SkillConfig rows carry the flag, so class normal attacks are also
    /// recognized through JobAttackConfig.</summary>
    public bool IsNormalAttack(GameData data) => IsNormalAtk == 1 || CareerAttacks(data).Contains(Id);

    /// <summary>
    /// The table is keyed on the GameData instance, so each loaded data set gets its own id set.
    /// The set stays alive only while that instance is reachable.
    /// </summary>
    private static readonly ConditionalWeakTable<GameData, HashSet<long>> CareerAttackSets = new();

    /// <summary>
    /// GetValue runs the factory only when it sees a GameData instance for the first time. Later
    /// calls return the cached set, so the set holds the JobAttackConfig rows as they were on that
    /// first call.
    /// </summary>
    private static HashSet<long> CareerAttacks(GameData data) =>
        CareerAttackSets.GetValue(data, d =>
        {
            // A HashSet merges SkillIds that repeat across job rows and makes the Contains check
            // in IsNormalAttack cheap.
            var ids = new HashSet<long>();
            foreach (var row in JobAttackConfig.All(d))
                ids.Add(row.SkillId);
            return ids;
        });

    [ConfigField("_iJob")]
    public long Job => ConfigValue.Integral(Row, "_iJob");

    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    [ConfigField("_iMaxLevel")]
    public long MaxLevel => ConfigValue.Integral(Row, "_iMaxLevel");

    [ConfigField("_iMode")]
    public long Mode => ConfigValue.Integral(Row, "_iMode");

    [ConfigField("_iName")]
    public long[] Name => ConfigValue.Ints(Row, "_iName");

    [ConfigField("_kIcon")]
    public string Icon => ConfigValue.Text(Row, "_kIcon");

    [ConfigField("_iPassBlock")]
    public long PassBlock => ConfigValue.Integral(Row, "_iPassBlock");

    [ConfigField("_iPubCD")]
    public long[] PubCD => ConfigValue.Ints(Row, "_iPubCD");

    [ConfigField("_iPubCDGroup")]
    public long[] PubCDGroup => ConfigValue.Ints(Row, "_iPubCDGroup");

    [ConfigField("_iQueue")]
    public long Queue => ConfigValue.Integral(Row, "_iQueue");

    [ConfigField("_iRangeType")]
    public long RangeType => ConfigValue.Integral(Row, "_iRangeType");

    [ConfigField("_kSkilltag")]
    public long[] Skilltag => ConfigValue.Ints(Row, "_kSkilltag");

    /// <summary>
    /// Optional here matches the true flag on the _iSkillCondition entry in Info. The two must be
    /// changed together.
    /// </summary>
    [ConfigField("_iSkillCondition", Optional = true)]
    public long SkillCondition => ConfigValue.Integral(Row, "_iSkillCondition");

    [ConfigField("_iRelease")]
    public long Release => ConfigValue.Integral(Row, "_iRelease");

    [ConfigField("_iScriptShow")]
    public long ScriptShow => ConfigValue.Integral(Row, "_iScriptShow");

    [ConfigField("_iSkillAdvanced")]
    public long SkillAdvanced => ConfigValue.Integral(Row, "_iSkillAdvanced");

    [ConfigField("_iSkillCri")]
    public long SkillCri => ConfigValue.Integral(Row, "_iSkillCri");

    [ConfigField("_kDamageFormulaExtra")]
    public string[] DamageFormulaExtra => ConfigValue.Texts(Row, "_kDamageFormulaExtra");

    [ConfigField("_kDamageParamExtra")]
    public long[][] DamageParamExtra => ConfigValue.IntRows(Row, "_kDamageParamExtra");

    [ConfigField("_iSkillEffectLevel")]
    public long SkillEffectLevel => ConfigValue.Integral(Row, "_iSkillEffectLevel");

    [ConfigField("_iSkillHit")]
    public long SkillHit => ConfigValue.Integral(Row, "_iSkillHit");

    [ConfigField("_iSkillID")]
    public long SkillId => ConfigValue.Integral(Row, "_iSkillID");

    [ConfigField("_iSpecialEffect")]
    public long[] SpecialEffect => ConfigValue.Ints(Row, "_iSpecialEffect");

    [ConfigField("_iSystemType")]
    public long SystemType => ConfigValue.Integral(Row, "_iSystemType");

    /// <summary>
    /// AsDescribedHit replaces this only when targetMax is above zero. Its default of 0 keeps the
    /// row's own value.
    /// </summary>
    [ConfigField("_iTargetMax")]
    public long TargetMax => ConfigValue.Integral(Row, "_iTargetMax");

    [ConfigField("_kAttri")]
    public long[][] Attri => ConfigValue.IntRows(Row, "_kAttri");

    [ConfigField("_kAutoLearnSkill")]
    public long[] AutoLearnSkill => ConfigValue.Ints(Row, "_kAutoLearnSkill");

    /// <summary>
    /// WithoutBuff1 and AsDescribedHit empty this column. AsStage never touches it.
    /// </summary>
    [ConfigField("_kBuff1")]
    public long[][] Buff1 => ConfigValue.IntRows(Row, "_kBuff1");

    /// <summary>
    /// AsStage replaces this column whole when it is given statuses. AsDescribedHit empties it.
    /// </summary>
    [ConfigField("_kBuff2")]
    public long[][] Buff2 => ConfigValue.IntRows(Row, "_kBuff2");

    [ConfigField(CostField)]
    public long[][] Cost => ConfigValue.IntRows(Row, CostField);

    /// <summary>
    /// AsDescribedHit, AsFixedHit and WithDamage replace this ratio array on their copies.
    /// </summary>
    [ConfigField("_kDamageParam1")]
    public long[] DamageParam1 => ConfigValue.Ints(Row, "_kDamageParam1");

    [ConfigField(FlatDamageField)]
    public long[] DamageParam2 => ConfigValue.Ints(Row, FlatDamageField);

    /// <summary>
    /// DescInt parses these texts with invariant culture and then truncates toward zero. For
    /// example, "12.9" gives 12 and "-3.5" gives -3. An index past the end, or a text that does not
    /// parse, gives 0.
    /// </summary>
    [ConfigField("_kDescData")]
    public string[] DescData => ConfigValue.Texts(Row, "_kDescData");

    /// <summary>The <paramref name="index"/>th description value as a whole number; 0 when it is missing or not a number.</summary>
    public long DescInt(int index) =>
        DescData is var values && index < values.Length
            && double.TryParse(values[index], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value)
            ? (long)value
            : 0;

    [ConfigField("_kEnergyInfo")]
    public JsonElement? EnergyInfo => ConfigValue.Raw(Row, "_kEnergyInfo");

    [ConfigField(LogicDataField)]
    public long[] LogicData => ConfigValue.Ints(Row, LogicDataField);

    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    [ConfigField("_kPreSkillRequired")]
    public long[][] PreSkillRequired => ConfigValue.IntRows(Row, "_kPreSkillRequired");

    [ConfigField("_kRange")]
    public long[] Range => ConfigValue.Ints(Row, "_kRange");

    [ConfigField("_kScriptLogic")]
    public string ScriptLogic => ConfigValue.Text(Row, "_kScriptLogic");

    /// <summary>
    /// AsStage replaces this with a one-element array. AsDescribedHit empties it.
    /// </summary>
    [ConfigField("_kShowDmg")]
    public long[] ShowDmg => ConfigValue.Ints(Row, "_kShowDmg");

    /// <summary>
    /// This is the second optional column. Its Info entry also carries true.
    /// </summary>
    [ConfigField("_kSkillHighParam", Optional = true)]
    public JsonElement? SkillHighParam => ConfigValue.Raw(Row, "_kSkillHighParam");

    [ConfigField("_kSkillCategory")]
    public long[] SkillCategory => ConfigValue.Ints(Row, "_kSkillCategory");

    [ConfigField("_kSpSkillParam")]
    public long[] SpSkillParam => ConfigValue.Ints(Row, "_kSpSkillParam");

    /// <summary>Returns the row with its four effect columns replaced by a single
    /// fixed hit - the script StillHit path's damage := the described ratio.flat.</summary>
    public JsonElement AsDescribedHit(long ratio, long flat, long element, long targetMax = 0)
    {
        // A JsonElement is read-only, so the raw text is parsed into a mutable JsonObject. Row
        // itself stays untouched. AsObject throws if the row is not a JSON object.
        var row = JsonNode.Parse(Row.GetRawText())!.AsObject();
        // The two damage columns become single-entry arrays. For example, ratio 150 and flat 20
        // give _kDamageParam1 [150] and _kDamageParam2 [20].
        row["_kDamageParam1"] = new JsonArray(ratio);
        row["_kDamageParam2"] = new JsonArray(flat);
        // Element and targetMax overwrite the row's values only when they are positive. A zero
        // keeps what the row already has.
        if (element > 0) row["_iEleType"] = element;
        if (targetMax > 0) row["_iTargetMax"] = targetMax;
        // The skill id, category list, script, both buff lists and ShowDmg are cleared. The
        // returned row therefore carries only the damage, element and target fields set above.
        row["_iSkillID"] = 0;
        row["_kSkillCategory"] = new JsonArray();
        row["_kScriptLogic"] = "";
        row["_kBuff1"] = new JsonArray();
        row["_kBuff2"] = new JsonArray();
        row["_kShowDmg"] = new JsonArray();
        // The result is a separate element. A SkillConfig that wraps it reads the replaced values,
        // while the original wrapper still reads the old ones.
        return JsonSerializer.SerializeToElement(row);
    }

    /// <summary>True for rows carrying a `_ro3GuardianFixedHit` marker - the
    /// Guardian's channel skills, whose static hit fields are replaced with a
    /// single fixed hit.</summary>
    public bool IsFixedHit => Row.TryGetProperty("_ro3GuardianFixedHit", out _);

    /// <summary>Replaces the guardian row's ratio fields with a single fixed hit,
    /// recording `damage` in the `_ro3GuardianFixedHit` marker.</summary>
    public JsonElement AsFixedHit(long damage)
    {
        // Ratio 0 and flat 1 leave the ratio term at zero. The real amount goes only into the
        // marker. For example, AsFixedHit(500) gives [0], [1] and a marker of 500.
        var row = JsonNode.Parse(Row.GetRawText())!.AsObject();
        row["_kDamageParam1"] = new JsonArray(0);
        row["_kDamageParam2"] = new JsonArray(1);
        // Writing the marker is what makes IsFixedHit true on a wrapper around the result. This
        // holds even when damage is 0, because IsFixedHit tests only whether the property is
        // present.
        row["_ro3GuardianFixedHit"] = damage;
        return JsonSerializer.SerializeToElement(row);
    }

    /// <summary>Returns the row with its runtime status cast removed, while keeping
    /// its damage block. Used when the client's pre-packet self cast vetoes the
    /// server status yet still sends damage sets that must not become flat damage.</summary>
    public JsonElement WithoutBuff1()
    {
        // Only _kBuff1 is emptied. _kBuff2, the damage arrays and every other column are copied as
        // they are.
        var row = JsonNode.Parse(Row.GetRawText())!.AsObject();
        row["_kBuff1"] = new JsonArray();
        return JsonSerializer.SerializeToElement(row);
    }

    /// <summary>Returns the row with channel-stage overrides for one hit - the
    /// stage table's ShowDmg words per client slot, its status tuples, and
    /// (via <paramref name="statuses"/>) the stage's simple self status
    /// ({id, level, pct[, duration-select]}).</summary>
    public JsonElement AsStage(
        long words = 0, long element = 0, long[][]? statuses = null, long[]? guaranteed = null,
        bool still = false)
    {
        // Each override applies only when its argument is positive, non-null or true. A call with
        // all defaults returns an unchanged copy of the row.
        var row = JsonNode.Parse(Row.GetRawText())!.AsObject();
        // The words value replaces the whole ShowDmg list with one entry. For example, words 7
        // gives _kShowDmg [7].
        if (words > 0) row["_kShowDmg"] = ToJsonArray([words]);
        if (element > 0) row["_iEleType"] = element;
        // The statuses replace _kBuff2 whole, and each tuple becomes an inner array. A non-null
        // empty array clears the column.
        if (statuses != null)
            row["_kBuff2"] = new JsonArray(statuses.Select(tuple => (JsonNode)ToJsonArray(tuple)).ToArray());
        // The guaranteed tuple is stored under a column that Info does not list, so it exists only
        // on stage copies made here.
        if (guaranteed != null) row[GuaranteedStatusField] = ToJsonArray(guaranteed);
        // StillHit: nonzero = the attack always lands instead of rolling crit/block/miss.
        if (still) row[StillHitField] = 1;
        // The stillHit flag is written only when still is true. A false value never clears a flag
        // that the row already carries.
        return JsonSerializer.SerializeToElement(row);
    }

    /// <summary>Returns the row with its damage expressions replaced by the
    /// client-decoded arrays (ratio/flat).</summary>
    public JsonElement WithDamage(long[] ratios, long[] flats)
    {
        // Both arrays are replaced whole, and their lengths need not match. A null argument makes
        // Select throw ArgumentNullException.
        var row = JsonNode.Parse(Row.GetRawText())!.AsObject();
        row["_kDamageParam1"] = new JsonArray(ratios.Select(v => (JsonNode)v).ToArray());
        // FlatDamageField names the same _kDamageParam2 column that AsDescribedHit and AsFixedHit
        // write by its literal name.
        row[FlatDamageField] = new JsonArray(flats.Select(v => (JsonNode)v).ToArray());
        return JsonSerializer.SerializeToElement(row);
    }

    /// <summary>
    /// The property pattern matches only a non-null row, so a missing row gives null rather than a
    /// wrapper.
    /// </summary>
    public static SkillConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new SkillConfig(row) : null;

    /// <summary>
    /// The wrappers are created lazily, so each enumeration of the result wraps the table's values
    /// again.
    /// </summary>
    public static IEnumerable<SkillConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new SkillConfig(row));

    /// <summary>
    /// The column list has the name, kind and optional flag of each column. Only _iSkillCondition
    /// and _kSkillHighParam are marked true. When a getter is added, a matching entry belongs here.
    /// The stillHit, guaranteedStatus and _ro3GuardianFixedHit columns written above are not
    /// listed.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false,
    [
        new("_bCancelCast", ConfigKind.Bool, false),
        new("_bMovement", ConfigKind.Integral, false),
        new("_iActionTime", ConfigKind.Integral, false),
        new("_iActionTimeInfluence", ConfigKind.Integral, false),
        new("_iActivateCondition", ConfigKind.Integral, false),
        new("_iAffectByArrow", ConfigKind.Integral, false),
        new("_iAutoAssembly", ConfigKind.Integral, false),
        new("_iBasicType", ConfigKind.Integral, false),
        new("_iCD", ConfigKind.Integral, false),
        new("_iCdModeGroup", ConfigKind.Integral, false),
        new("_iChantFix", ConfigKind.Integral, false),
        new("_iChantVar", ConfigKind.Integral, false),
        new("_iDescription", ConfigKind.Raw, false),
        new("_iDistanceMax", ConfigKind.Integral, false),
        new("_iDistanceMin", ConfigKind.Integral, false),
        new("_iDistanceType", ConfigKind.Integral, false),
        new("_iDmgType", ConfigKind.Integral, false),
        new("_iAreaHeightRange", ConfigKind.Integral, false),
        new("_iEleType", ConfigKind.Integral, false),
        new("_iExtraType", ConfigKind.Integral, false),
        new("_iHeightRange", ConfigKind.Integral, false),
        new("_iID", ConfigKind.Integral, false),
        new("_iIfAutoAtk", ConfigKind.Integral, false),
        new("_iImportantSkill", ConfigKind.Integral, false),
        new("_iInitialLevel", ConfigKind.Integral, false),
        new("_iInterruptedType", ConfigKind.Integral, false),
        new("_iIsNormalAtk", ConfigKind.Integral, false),
        new("_iJob", ConfigKind.Integral, false),
        new("_iLevel", ConfigKind.Integral, false),
        new("_iMaxLevel", ConfigKind.Integral, false),
        new("_iMode", ConfigKind.Integral, false),
        new("_iName", ConfigKind.Ints, false),
        new("_kIcon", ConfigKind.Text, false),
        new("_iPassBlock", ConfigKind.Integral, false),
        new("_iPubCD", ConfigKind.Ints, false),
        new("_iPubCDGroup", ConfigKind.Ints, false),
        new("_iQueue", ConfigKind.Integral, false),
        new("_iRangeType", ConfigKind.Integral, false),
        new("_kSkilltag", ConfigKind.Ints, false),
        new("_iSkillCondition", ConfigKind.Integral, true),
        new("_iRelease", ConfigKind.Integral, false),
        new("_iScriptShow", ConfigKind.Integral, false),
        new("_iSkillAdvanced", ConfigKind.Integral, false),
        new("_iSkillCri", ConfigKind.Integral, false),
        new("_kDamageFormulaExtra", ConfigKind.Texts, false),
        new("_kDamageParamExtra", ConfigKind.IntRows, false),
        new("_iSkillEffectLevel", ConfigKind.Integral, false),
        new("_iSkillHit", ConfigKind.Integral, false),
        new("_iSkillID", ConfigKind.Integral, false),
        new("_iSpecialEffect", ConfigKind.Ints, false),
        new("_iSystemType", ConfigKind.Integral, false),
        new("_iTargetMax", ConfigKind.Integral, false),
        new("_kAttri", ConfigKind.IntRows, false),
        new("_kAutoLearnSkill", ConfigKind.Ints, false),
        new("_kBuff1", ConfigKind.IntRows, false),
        new("_kBuff2", ConfigKind.IntRows, false),
        new("_kCost", ConfigKind.IntRows, false),
        new("_kDamageParam1", ConfigKind.Ints, false),
        new("_kDamageParam2", ConfigKind.Ints, false),
        new("_kDescData", ConfigKind.Texts, false),
        new("_kEnergyInfo", ConfigKind.Raw, false),
        new("_kLogicData", ConfigKind.Ints, false),
        new("_kMultiverseArray", ConfigKind.Ints, false),
        new("_kPreSkillRequired", ConfigKind.IntRows, false),
        new("_kRange", ConfigKind.Ints, false),
        new("_kScriptLogic", ConfigKind.Text, false),
        new("_kShowDmg", ConfigKind.Ints, false),
        new("_kSkillHighParam", ConfigKind.Raw, true),
        new("_kSkillCategory", ConfigKind.Ints, false),
        new("_kSpSkillParam", ConfigKind.Ints, false),
    ]);

    /// <summary>
    /// Each long becomes a JsonNode through its implicit conversion, and ToArray evaluates the
    /// sequence at once. For example, [3, 5] gives the JSON array [3,5]. AsStage uses it for
    /// ShowDmg, status tuples and the guaranteed tuple.
    /// </summary>
    internal static JsonArray ToJsonArray(IEnumerable<long> values) =>
        new(values.Select(v => (JsonNode)v).ToArray());
}
