/*
 * Exposes the single integral field of a BackpackConfig row as a property over the wrapped
 * JsonElement. It also provides lookup by id, enumeration of the whole table, and a static
 * metadata description of both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
namespace LansaNix.Server.Data.Config;

[ConfigTable("BackpackConfig")]
public readonly record struct BackpackConfig(JsonElement Row)
{
    public const string TableName = "BackpackConfig";

    [ConfigField("_iTabCapacity")] public long TabCapacity => ConfigValue.Integral(Row, "_iTabCapacity");

    /// <summary>
    /// Returns null when GameData has no row for the id; otherwise it wraps the row without reading
    /// any of its fields.
    /// </summary>
    public static BackpackConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BackpackConfig(row) : null;

    public static IEnumerable<BackpackConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BackpackConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false, false,
        [
            new ConfigFieldInfo("_iTabCapacity", ConfigKind.Integral, false)
        ]);
}
