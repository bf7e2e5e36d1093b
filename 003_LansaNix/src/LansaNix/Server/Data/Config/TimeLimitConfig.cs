/*
 * Wraps one JSON row of the TimeLimitConfig table and exposes its columns as typed properties,
 * each read again from the row through ConfigValue on every access. Get and All build wrappers
 * from the rows GameData holds. Info lists the same columns with their kinds, so the table can be
 * described without reading the attributes.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TimeLimitConfig")]
public readonly record struct TimeLimitConfig(JsonElement Row)
{
    public const string TableName = "TimeLimitConfig";

    [ConfigField("_iCycleCount")]
    public long CycleCount => ConfigValue.Integral(Row, "_iCycleCount");

    [ConfigField("_iMonthRefreshCount")]
    public long MonthRefreshCount => ConfigValue.Integral(Row, "_iMonthRefreshCount");

    [ConfigField("_iTimeLimitId")]
    public long TimeLimitId => ConfigValue.Integral(Row, "_iTimeLimitId");

    [ConfigField("_iWeekRefreshCount")]
    public long WeekRefreshCount => ConfigValue.Integral(Row, "_iWeekRefreshCount");

    [ConfigField("_iWeekEnd")]
    public long WeekEnd => ConfigValue.Integral(Row, "_iWeekEnd");

    [ConfigField("_iWeekStart")]
    public long WeekStart => ConfigValue.Integral(Row, "_iWeekStart");

    /// <summary>
    /// The property name TrStateName does not follow the column name, but the attribute and the
    /// Info entry both key on "_strStateName".
    /// </summary>
    [ConfigField("_strStateName")]
    public string TrStateName => ConfigValue.Text(Row, "_strStateName");

    public static TimeLimitConfig? Get(GameData data, long id)
    {
        // The property pattern matches only a non-null row, so an id with no row yields null
        // instead of a wrapper.
        return data.Row(TableName, id) is { } row ? new TimeLimitConfig(row) : null;
    }

    public static IEnumerable<TimeLimitConfig> All(GameData data)
    {
        // Select is deferred, so wrappers are created only as the caller enumerates.
        return data.Table(TableName).Values.Select(row => new TimeLimitConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        "TimeLimitConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iCycleCount", ConfigKind.Integral, false),
            new("_iMonthRefreshCount", ConfigKind.Integral, false),
            new("_iTimeLimitId", ConfigKind.Integral, false),
            new("_iWeekRefreshCount", ConfigKind.Integral, false),
            new("_iWeekEnd", ConfigKind.Integral, false),
            new("_iWeekStart", ConfigKind.Integral, false),
            new("_strStateName", ConfigKind.Text, false),
        });
}
