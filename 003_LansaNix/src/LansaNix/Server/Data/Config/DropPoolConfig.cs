/*
 * Wraps rows of the DropPoolConfig table, which registers only the _iID column. Get returns one
 * keyed row, All returns every row, and Info holds the column metadata.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// DropPoolConfig 表的一行数据。行元素是 JSON 对象，列 <c>_X</c> 对应配置表
/// CONFIG_DEFINE 里的同名注册；访问器按需读取，因此启动时只解析 JSON。
/// </summary>
[ConfigTable("DropPoolConfig")]
public readonly record struct DropPoolConfig(JsonElement Row)
{
    public const string TableName = "DropPoolConfig";

    /// <summary>
    /// Id is read from the row's own _iID column, not taken from the key passed to Get.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>按游戏主键读取当前一行；无该行返回 null。</summary>
    public static DropPoolConfig? Get(GameData data, long id)
    {
        // An absent key yields null, not a struct around a default JsonElement.
        return data.Row(TableName, id) is { } row ? new DropPoolConfig(row) : null;
    }

    /// <summary>遍历整张表。</summary>
    public static IEnumerable<DropPoolConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(static row => new DropPoolConfig(row));
    }

    /// <summary>表名、是否分组以及各列的类型描述。</summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DropPoolConfig", false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
    ]);
}
