/*
 * Wraps one row of the DailyActivityCustomConfig table, held as a JSON element, and exposes its
 * columns as typed properties. Each property reads its column from Row through ConfigValue on
 * every access, so nothing is parsed or cached when the struct is built. Get looks up one row by
 * id, All walks every row of the table, and Info describes the same columns for code that works
 * from metadata instead of from the properties.
 */
using LansaNix.Server;
namespace LansaNix.Server.Data.Config;
[ConfigTable("DailyActivityCustomConfig")]
public readonly record struct DailyActivityCustomConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "DailyActivityCustomConfig";
    [ConfigField("_iIsFriday")]
    public long IsFriday => ConfigValue.Integral(Row, "_iIsFriday");
    [ConfigField("_iIsMonday")]
    public long IsMonday => ConfigValue.Integral(Row, "_iIsMonday");
    [ConfigField("_iIsSaturday")]
    public long IsSaturday => ConfigValue.Integral(Row, "_iIsSaturday");
    [ConfigField("_iIsSunday")]
    public long IsSunday => ConfigValue.Integral(Row, "_iIsSunday");
    [ConfigField("_iIsThursday")]
    public long IsThursday => ConfigValue.Integral(Row, "_iIsThursday");
    [ConfigField("_iIsTuesday")]
    public long IsTuesday => ConfigValue.Integral(Row, "_iIsTuesday");
    [ConfigField("_iIsWednesday")]
    public long IsWednesday => ConfigValue.Integral(Row, "_iIsWednesday");
    [ConfigField("_iOpenedWeek")]
    public long OpenedWeek => ConfigValue.Integral(Row, "_iOpenedWeek");
    [ConfigField("_kWeeklyOpenActivity")]
    public long[][] WeeklyOpenActivity => ConfigValue.IntRows(Row, "_kWeeklyOpenActivity");
    public static DailyActivityCustomConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new DailyActivityCustomConfig(row) : null;
    public static IEnumerable<DailyActivityCustomConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new DailyActivityCustomConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DailyActivityCustomConfig", false, false,
        [
            new ConfigFieldInfo("_iIsFriday", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iIsMonday", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iIsSaturday", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iIsSunday", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iIsThursday", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iIsTuesday", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iIsWednesday", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iOpenedWeek", ConfigKind.Integral, false),
            new ConfigFieldInfo("_kWeeklyOpenActivity", ConfigKind.IntRows, false),
        ]);
}
