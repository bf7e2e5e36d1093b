/*
 * Exposes the grouped DropGroupConfig table, where one key maps to a JSON array of rows instead of
 * a single row. Get returns that key's whole group as a list, and All flattens every group into
 * one sequence of rows. Both wrap each array element in this struct, whose properties read their
 * columns only on access. The Grouped attribute flag and the true third argument to
 * ConfigTableInfo both mark the table as grouped and have to agree with this array layout.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// DropGroupConfig 表的一行数据。行元素是 JSON 对象，列 <c>_X</c> 对应配置表
/// CONFIG_DEFINE 里的同名注册；访问器按需读取，因此启动时只解析 JSON。
/// </summary>
[ConfigTable("DropGroupConfig", Grouped = true)]
public readonly record struct DropGroupConfig(JsonElement Row)
{
    public const string TableName = "DropGroupConfig";

    [ConfigField("_iActivityid")]
    public long Activityid => ConfigValue.Integral(Row, "_iActivityid");

    [ConfigField("_iBind")]
    public long Bind => ConfigValue.Integral(Row, "_iBind");

    /// <summary>
    /// Column kinds follow Info, not the name prefix: this _i column is read as an array, while
    /// _kCoefficient and _kDropItem below are read as single integers.
    /// </summary>
    [ConfigField("_iJobLimit")]
    public long[] JobLimit => ConfigValue.Ints(Row, "_iJobLimit");

    [ConfigField("_iMaxLevelLimit")]
    public long MaxLevelLimit => ConfigValue.Integral(Row, "_iMaxLevelLimit");

    [ConfigField("_iMaxNumber")]
    public long MaxNumber => ConfigValue.Integral(Row, "_iMaxNumber");

    [ConfigField("_iMinLevelLimit")]
    public long MinLevelLimit => ConfigValue.Integral(Row, "_iMinLevelLimit");

    [ConfigField("_iMinNumber")]
    public long MinNumber => ConfigValue.Integral(Row, "_iMinNumber");

    [ConfigField("_iQuestLimit")]
    public long QuestLimit => ConfigValue.Integral(Row, "_iQuestLimit");

    [ConfigField("_iWeights")]
    public long Weights => ConfigValue.Integral(Row, "_iWeights");

    [ConfigField("_kCoefficient")]
    public long Coefficient => ConfigValue.Integral(Row, "_kCoefficient");

    [ConfigField("_kDropItem")]
    public long DropItem => ConfigValue.Integral(Row, "_kDropItem");

    [ConfigField("_kIsBindGive")]
    public long[] IsBindGive => ConfigValue.Ints(Row, "_kIsBindGive");

    /// <summary>
    /// ServerLevel is handed back as raw JSON, so interpreting its structure is left to the caller.
    /// </summary>
    [ConfigField("_kServerLevel")]
    public JsonElement? ServerLevel => ConfigValue.Raw(Row, "_kServerLevel");

    /// <summary>按游戏主键读取它的整组行（一个分组表每个主键有多行）；无该行返回空序列。</summary>
    public static IReadOnlyList<DropGroupConfig> Get(GameData data, long id)
    {
        // A missing key and a value that is not an array both end here with an empty list, so
        // callers cannot tell the two cases apart.
        if (data.Row(TableName, id) is not { ValueKind: JsonValueKind.Array } group)
            return [];
        // The spread builds the list at call time, unlike All, which stays lazy.
        return [.. group.EnumerateArray().Select(static row => new DropGroupConfig(row))];
    }

    /// <summary>遍历整张表（所有分组的所有行）。</summary>
    public static IEnumerable<DropGroupConfig> All(GameData data)
    {
        // Values that are not arrays are skipped without an error, matching what Get does for a
        // single key.
        return data.Table(TableName).Values
            .Where(static group => group.ValueKind == JsonValueKind.Array)
            .SelectMany(static group =>
                group.EnumerateArray().Select(static row => new DropGroupConfig(row)));
    }

    /// <summary>表名、是否分组以及各列的类型描述。</summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DropGroupConfig", false, true,
    [
        new ConfigFieldInfo("_iActivityid", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBind", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iJobLimit", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iMaxLevelLimit", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMaxNumber", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMinLevelLimit", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMinNumber", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iQuestLimit", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iWeights", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kCoefficient", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kDropItem", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kIsBindGive", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kServerLevel", ConfigKind.Raw, false),
    ]);
}
