/*
 * Reads rows of the DrawPoolConfig table on demand from their JSON form: Get looks up one row by
 * key, All enumerates the table, and each property pulls its column only when read. Info mirrors
 * the four columns and their kinds.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// DrawPoolConfig 表的一行数据。行元素是 JSON 对象，列 <c>_X</c> 对应配置表
/// CONFIG_DEFINE 里的同名注册；访问器按需读取，因此启动时只解析 JSON。
/// </summary>
[ConfigTable("DrawPoolConfig")]
public readonly record struct DrawPoolConfig(JsonElement Row)
{
    public const string TableName = "DrawPoolConfig";

    [ConfigField("_iGroupID")]
    public long GroupId => ConfigValue.Integral(Row, "_iGroupID");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iWeight")]
    public long Weight => ConfigValue.Integral(Row, "_iWeight");

    /// <summary>
    /// Item is read as a two-level array through IntRows, unlike the flat Ints columns in the other
    /// tables, and its kind in Info is IntRows to match.
    /// </summary>
    [ConfigField("_kItem")]
    public long[][] Item => ConfigValue.IntRows(Row, "_kItem");

    /// <summary>按游戏主键读取当前一行；无该行返回 null。</summary>
    public static DrawPoolConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new DrawPoolConfig(row) : null;
    }

    /// <summary>遍历整张表。</summary>
    public static IEnumerable<DrawPoolConfig> All(GameData data)
    {
        // The Select is deferred, so rows are wrapped only while the returned sequence is being
        // enumerated.
        return data.Table(TableName).Values.Select(static row => new DrawPoolConfig(row));
    }

    /// <summary>表名、是否分组以及各列的类型描述。</summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DrawPoolConfig", false, false,
    [
        new ConfigFieldInfo("_iGroupID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iWeight", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kItem", ConfigKind.IntRows, false),
    ]);
}
