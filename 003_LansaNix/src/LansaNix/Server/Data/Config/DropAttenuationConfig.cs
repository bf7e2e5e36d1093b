/*
 * Gives typed, lazily evaluated access to rows of the DropAttenuationConfig table held as JSON.
 * Get returns one keyed row, All scans the whole table, and Info lists each column with its kind.
 * Nothing is cached, so every property read goes back to the underlying JsonElement.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// DropAttenuationConfig 表的一行数据。行元素是 JSON 对象，列 <c>_X</c> 对应配置表
/// CONFIG_DEFINE 里的同名注册；访问器按需读取，因此启动时只解析 JSON。
/// </summary>
[ConfigTable("DropAttenuationConfig")]
public readonly record struct DropAttenuationConfig(JsonElement Row)
{
    public const string TableName = "DropAttenuationConfig";

    [ConfigField("_iAttenuationRatio")]
    public long AttenuationRatio => ConfigValue.Integral(Row, "_iAttenuationRatio");

    [ConfigField("_iPlanID")]
    public long PlanId => ConfigValue.Integral(Row, "_iPlanID");

    /// <summary>
    /// Both level-difference limits are read as separate arrays, and any pairing of their elements
    /// by index is left to the caller.
    /// </summary>
    [ConfigField("_kLvDiffLowerlimit")]
    public long[] LvDiffLowerlimit => ConfigValue.Ints(Row, "_kLvDiffLowerlimit");

    [ConfigField("_kLvDiffUpLimit")]
    public long[] LvDiffUpLimit => ConfigValue.Ints(Row, "_kLvDiffUpLimit");

    /// <summary>按游戏主键读取当前一行；无该行返回 null。</summary>
    public static DropAttenuationConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new DropAttenuationConfig(row) : null;
    }

    /// <summary>遍历整张表。</summary>
    public static IEnumerable<DropAttenuationConfig> All(GameData data)
    {
        // Rows come out in whatever order the table's Values collection yields them.
        return data.Table(TableName).Values.Select(static row => new DropAttenuationConfig(row));
    }

    /// <summary>表名、是否分组以及各列的类型描述。</summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DropAttenuationConfig", false, false,
    [
        new ConfigFieldInfo("_iAttenuationRatio", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPlanID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kLvDiffLowerlimit", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kLvDiffUpLimit", ConfigKind.Ints, false),
    ]);
}
