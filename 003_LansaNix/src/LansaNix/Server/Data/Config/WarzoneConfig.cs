/*
 * Wraps one WarzoneConfig JSON row and exposes only its type field, with Get, All and Info
 * following the same pattern as the other config tables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config;

[ConfigTable("WarzoneConfig")]
public readonly record struct WarzoneConfig(JsonElement Row) {

    public const string TableName = "WarzoneConfig";

    [ConfigField("_iType")]    public long Type         => ConfigValue.Integral(Row, "_iType");

    /// <summary>
    /// Returns null when GameData has no row for this id.
    /// </summary>
    public static WarzoneConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new WarzoneConfig(row) : null;

    public static IEnumerable<WarzoneConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new WarzoneConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
    ]);
}
