/*
 * Wraps one JSON row of the AchievementConfig table and exposes its columns as typed properties,
 * each read from the row through ConfigValue on every access rather than cached. Get finds a
 * single row by id through GameData, and All wraps every row of the table in turn. Info describes
 * the same nine columns with their kinds, for code that works from table metadata instead of the
 * properties.
 */
using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Data.Config;

[ConfigTable("AchievementConfig")]
public readonly record struct AchievementConfig(JsonElement Row)
{
    /// <summary>
    /// Get, All and Info all find the table by this name, while the attribute above repeats it as a
    /// literal.
    /// </summary>
    public const string TableName = "AchievementConfig";

    [ConfigField("_iAward")] public long Award => ConfigValue.Integral(Row, "_iAward");
    [ConfigField("_iGroup")] public long Group => ConfigValue.Integral(Row, "_iGroup");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iPoint")] public long Point => ConfigValue.Integral(Row, "_iPoint");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    [ConfigField("_kProgressTarget")] public long[][] ProgressTarget => ConfigValue.IntRows(Row, "_kProgressTarget");
    [ConfigField("_iName")] public JsonElement? Name => ConfigValue.Raw(Row, "_iName");
    [ConfigField("_iDesc")] public JsonElement? Desc => ConfigValue.Raw(Row, "_iDesc");
    [ConfigField("_iIsHide")] public long IsHide => ConfigValue.Integral(Row, "_iIsHide");

    public static AchievementConfig? Get(GameData data, long id)
    {
        // Yields null when GameData has no row for the id, so a missing achievement stays
        // distinguishable from a present one.
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<AchievementConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new AchievementConfig(row));

    /// <summary>
    /// The names and kinds here mirror the properties above, so a new column needs an entry in both
    /// places.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iGroup", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPoint", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kProgressTarget", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_iName", ConfigKind.Raw, false),
        new ConfigFieldInfo("_iDesc", ConfigKind.Raw, false),
        new ConfigFieldInfo("_iIsHide", ConfigKind.Integral, false),
    ]);
}
