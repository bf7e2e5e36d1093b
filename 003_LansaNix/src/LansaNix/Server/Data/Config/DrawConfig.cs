/*
 * Wraps one parsed JSON row of the DrawConfig table and exposes each registered column as a
 * read-only property that looks its value up only when accessed. Get fetches a single row from
 * GameData by key, and All walks every row of the table. Info describes the same columns for code
 * that works from metadata rather than from properties. The row is held as a JsonElement, so the
 * struct keeps no separate copy of the data and caches nothing.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// DrawConfig 表的一行数据。行元素是 JSON 对象，列 <c>_X</c> 对应配置表
/// CONFIG_DEFINE 里的同名注册；访问器按需读取，因此启动时只解析 JSON。
/// </summary>
[ConfigTable("DrawConfig")]
public readonly record struct DrawConfig(JsonElement Row)
{
    /// <summary>
    /// The same name is also written literally in the ConfigTable attribute and in Info, so
    /// renaming the table means changing all three places.
    /// </summary>
    public const string TableName = "DrawConfig";

    [ConfigField("_iFunctionID")]
    public long FunctionId => ConfigValue.Integral(Row, "_iFunctionID");

    [ConfigField("_iGuaranteedCnt")]
    public long GuaranteedCnt => ConfigValue.Integral(Row, "_iGuaranteedCnt");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iNewAct")]
    public long NewAct => ConfigValue.Integral(Row, "_iNewAct");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    /// <summary>
    /// Array columns go through ConfigValue.Ints on every property read, so a caller that indexes
    /// one repeatedly should keep the result in a local.
    /// </summary>
    [ConfigField("_kGuaranteedBanner")]
    public long[] GuaranteedBanner => ConfigValue.Ints(Row, "_kGuaranteedBanner");

    [ConfigField("_kMaxCnt")]
    public long[] MaxCnt => ConfigValue.Ints(Row, "_kMaxCnt");

    [ConfigField("_kMaxRoll")]
    public long[] MaxRoll => ConfigValue.Ints(Row, "_kMaxRoll");

    [ConfigField("_kMidRoll")]
    public long[] MidRoll => ConfigValue.Ints(Row, "_kMidRoll");

    [ConfigField("_kMinRoll")]
    public long[] MinRoll => ConfigValue.Ints(Row, "_kMinRoll");

    [ConfigField("_kRollNum")]
    public long[] RollNum => ConfigValue.Ints(Row, "_kRollNum");

    [ConfigField("_kSubBanner")]
    public long[] SubBanner => ConfigValue.Ints(Row, "_kSubBanner");

    /// <summary>按游戏主键读取当前一行；无该行返回 null。</summary>
    public static DrawConfig? Get(GameData data, long id)
    {
        // A key with no row in GameData gives null rather than a struct around an empty element,
        // so callers need to check HasValue before reading any column.
        return data.Row(TableName, id) is { } row ? new DrawConfig(row) : null;
    }

    /// <summary>遍历整张表。</summary>
    public static IEnumerable<DrawConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(static row => new DrawConfig(row));
    }

    /// <summary>表名、是否分组以及各列的类型描述。</summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DrawConfig", false, false,
    [
        new ConfigFieldInfo("_iFunctionID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iGuaranteedCnt", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNewAct", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kGuaranteedBanner", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kMaxCnt", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kMaxRoll", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kMidRoll", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kMinRoll", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kRollNum", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kSubBanner", ConfigKind.Ints, false),
    ]);
}
