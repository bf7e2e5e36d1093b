/*
 * Reads BaseExpAddConfig rows as typed structs whose three properties pull integral values from
 * the wrapped JsonElement. Rows come from GameData by id through Get or all at once through All.
 * Info records the table name and fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
namespace LansaNix.Server.Data.Config;

[ConfigTable("BaseExpAddConfig")]
public readonly record struct BaseExpAddConfig(JsonElement Row)
{
    public const string TableName = "BaseExpAddConfig";

    [ConfigField("_iBaseLvGap")] public long BaseLvGap => ConfigValue.Integral(Row, "_iBaseLvGap");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    /// <summary>
    /// Each property is evaluated on every get. Nothing is cached; the struct stores only Row.
    /// </summary>
    [ConfigField("_iPursueExpAdditionPercent")] public long PursueExpAdditionPercent => ConfigValue.Integral(Row, "_iPursueExpAdditionPercent");

    public static BaseExpAddConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BaseExpAddConfig(row) : null;

    public static IEnumerable<BaseExpAddConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BaseExpAddConfig(row));

    /// <summary>
    /// Info is created once, when the type is initialized. It lists the same three field names,
    /// each marked Integral.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false, false,
        [
            new ConfigFieldInfo("_iBaseLvGap", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iPursueExpAdditionPercent", ConfigKind.Integral, false)
        ]);
}
