/*
 * Wraps one FirstHeartGroupConfig row, held as a JsonElement, and exposes its columns as typed
 * properties that read from the row on every access instead of caching. Get fetches one row by id
 * from GameData, All wraps every row of the table, and Info describes the same five columns for
 * code that handles tables generically.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("FirstHeartGroupConfig")]
public readonly record struct FirstHeartGroupConfig(JsonElement Row)
{
    public const string TableName = "FirstHeartGroupConfig";

    [ConfigField("_iActivityID")]
    public long ActivityId => ConfigValue.Integral(Row, "_iActivityID");

    [ConfigField("_iActivityType")]
    public long ActivityType => ConfigValue.Integral(Row, "_iActivityType");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_kStage")]
    public long[] Stage => ConfigValue.Ints(Row, "_kStage")!;

    [ConfigField("_kTasklist")]
    public long[] Tasklist => ConfigValue.Ints(Row, "_kTasklist")!;

    public static FirstHeartGroupConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    public static IEnumerable<FirstHeartGroupConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new FirstHeartGroupConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        "FirstHeartGroupConfig",
        false,
        false,
        [
            new("_iActivityID", ConfigKind.Integral, false),
            new("_iActivityType", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_kStage", ConfigKind.Ints, false),
            new("_kTasklist", ConfigKind.Ints, false)
        ]);
}
