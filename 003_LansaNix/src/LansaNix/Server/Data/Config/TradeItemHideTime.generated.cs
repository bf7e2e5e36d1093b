/*
 * Wraps one JSON row of the TradeItemHideTime table as a typed view. Each property reads the hide
 * time or server level from the row every time it is accessed, instead of storing the value.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TradeItemHideTime")]
public readonly record struct TradeItemHideTime(JsonElement Row)
{
    public const string TableName = "TradeItemHideTime";

    [ConfigField("_kHideTimeMin")]
    public long HideTimeMin => ConfigValue.Integral(Row, "_kHideTimeMin");

    [ConfigField("_kServerLev")]
    public long ServerLev => ConfigValue.Integral(Row, "_kServerLev");

    /// <summary>
    /// Returns null when GameData has no row for the id, because the property pattern only matches
    /// a non-null row.
    /// </summary>
    public static TradeItemHideTime? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TradeItemHideTime(row) : null;

    public static IEnumerable<TradeItemHideTime> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TradeItemHideTime(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_kHideTimeMin", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kServerLev", ConfigKind.Integral, false),
    ]);
}
