/*
 * Wraps a BasePointConfig JSON row and reads its one integral field on demand. Rows are found
 * through GameData by id or across the whole table, and Info describes the field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
namespace LansaNix.Server.Data.Config;

[ConfigTable("BasePointConfig")]
public readonly record struct BasePointConfig(JsonElement Row)
{
    public const string TableName = "BasePointConfig";

    [ConfigField("_iStatusPoint")] public long StatusPoint => ConfigValue.Integral(Row, "_iStatusPoint");

    public static BasePointConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BasePointConfig(row) : null;

    /// <summary>
    /// Enumeration is deferred, and each new pass over the result wraps the table's rows again.
    /// </summary>
    public static IEnumerable<BasePointConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BasePointConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false, false,
        [
            new ConfigFieldInfo("_iStatusPoint", ConfigKind.Integral, false)
        ]);
}
