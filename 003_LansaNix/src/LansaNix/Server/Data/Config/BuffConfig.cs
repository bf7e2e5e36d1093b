/*
 * Wraps one BuffConfig row, held as a JsonElement, in a read-only record struct whose properties
 * each look up one key of that row through ConfigValue every time they are read, so nothing is
 * parsed or cached when the struct is created. The static Info lists the table's keys and their
 * kinds for code that handles the table as a whole. Get and All fetch rows from a GameData
 * instance and wrap them. The ConfigTable and ConfigField attributes tie the type to its table
 * name and each property to its row key.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct BuffConfig(JsonElement Row)
{
    public const string TableName = "BuffConfig";

    /// <summary>
    /// Each entry pairs a row key with the ConfigKind that its property below reads it as. For
    /// example, _kChangeAttri is IntRows here and backs the long[][] ChangeAttri, so a key or kind
    /// changed here should be changed in the matching property too.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false,
    [
        new ConfigFieldInfo("_iBuffID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDeadClear", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDescription", ConfigKind.Raw, false),
        new ConfigFieldInfo("_iDisperse", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDmgType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iEleType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iHandRemove", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMaxStack", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMultiSource", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iName", ConfigKind.Numbers, false),
        new ConfigFieldInfo("_iOffline", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSceneClear", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iShowIcon", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iStackType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTargetMax", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kBuffAttributeList", ConfigKind.Raw, false),
        new ConfigFieldInfo("_kBuffCategory", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kChangeAttri", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_kDamageFormulaExtra", ConfigKind.Texts, false),
        new ConfigFieldInfo("_kDamageParamExtra", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_kData1", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kDescData", ConfigKind.Texts, false),
        new ConfigFieldInfo("_kLogicData", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kSkillAttributeList", ConfigKind.Raw, false),
    ]);

    /// <summary>
    /// Property names drop the underscore and type letters of the key. The string passed to
    /// ConfigValue, not the property name, decides which JSON member is read.
    /// </summary>
    [ConfigField("_iBuffID")]
    public long BuffId => ConfigValue.Integral(Row, "_iBuffID");

    [ConfigField("_iDeadClear")]
    public long DeadClear => ConfigValue.Integral(Row, "_iDeadClear");

    /// <summary>
    /// Raw keys come back as a nullable JsonElement, still JSON, for the caller to interpret.
    /// </summary>
    [ConfigField("_iDescription")]
    public JsonElement? Description => ConfigValue.Raw(Row, "_iDescription");

    [ConfigField("_iDisperse")]
    public long Disperse => ConfigValue.Integral(Row, "_iDisperse");

    [ConfigField("_iDmgType")]
    public long DmgType => ConfigValue.Integral(Row, "_iDmgType");

    [ConfigField("_iEleType")]
    public long EleType => ConfigValue.Integral(Row, "_iEleType");

    [ConfigField("_iHandRemove")]
    public long HandRemove => ConfigValue.Integral(Row, "_iHandRemove");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    [ConfigField("_iMaxStack")]
    public long MaxStack => ConfigValue.Integral(Row, "_iMaxStack");

    [ConfigField("_iMultiSource")]
    public long MultiSource => ConfigValue.Integral(Row, "_iMultiSource");

    /// <summary>
    /// _iName is read with Numbers and so yields a double[], unlike the long-valued _i keys around
    /// it.
    /// </summary>
    [ConfigField("_iName")]
    public double[] Name => ConfigValue.Numbers(Row, "_iName");

    [ConfigField("_iOffline")]
    public long Offline => ConfigValue.Integral(Row, "_iOffline");

    [ConfigField("_iSceneClear")]
    public long SceneClear => ConfigValue.Integral(Row, "_iSceneClear");

    [ConfigField("_iShowIcon")]
    public long ShowIcon => ConfigValue.Integral(Row, "_iShowIcon");

    [ConfigField("_iStackType")]
    public long StackType => ConfigValue.Integral(Row, "_iStackType");

    [ConfigField("_iTargetMax")]
    public long TargetMax => ConfigValue.Integral(Row, "_iTargetMax");

    [ConfigField("_iTime")]
    public long Time => ConfigValue.Integral(Row, "_iTime");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    [ConfigField("_kBuffAttributeList")]
    public JsonElement? BuffAttributeList => ConfigValue.Raw(Row, "_kBuffAttributeList");

    [ConfigField("_kBuffCategory")]
    public long[] BuffCategory => ConfigValue.Ints(Row, "_kBuffCategory");

    /// <summary>
    /// IntRows yields an array of long[] rows rather than one flat array.
    /// </summary>
    [ConfigField("_kChangeAttri")]
    public long[][] ChangeAttri => ConfigValue.IntRows(Row, "_kChangeAttri");

    [ConfigField("_kDamageFormulaExtra")]
    public string[] DamageFormulaExtra => ConfigValue.Texts(Row, "_kDamageFormulaExtra");

    [ConfigField("_kDamageParamExtra")]
    public long[][] DamageParamExtra => ConfigValue.IntRows(Row, "_kDamageParamExtra");

    [ConfigField("_kData1")]
    public long[] Data1 => ConfigValue.Ints(Row, "_kData1");

    [ConfigField("_kDescData")]
    public string[] DescData => ConfigValue.Texts(Row, "_kDescData");

    [ConfigField("_kLogicData")]
    public long[] LogicData => ConfigValue.Ints(Row, "_kLogicData");

    [ConfigField("_kSkillAttributeList")]
    public JsonElement? SkillAttributeList => ConfigValue.Raw(Row, "_kSkillAttributeList");

    /// <summary>
    /// Looks the id up through GameData.Row and wraps the match. When Row gives null, the pattern
    /// fails and Get returns null, so callers must handle a missing buff.
    /// </summary>
    public static BuffConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new BuffConfig(row) : null;

    /// <summary>
    /// Table and its Values are fetched when All is called, but the Select is deferred. Rows are
    /// wrapped only as the result is enumerated, with fresh wrappers on each enumeration, in the
    /// order Values yields them.
    /// </summary>
    public static IEnumerable<BuffConfig> All(GameData data)
        => from row in data.Table(TableName).Values select new BuffConfig(row);
}
