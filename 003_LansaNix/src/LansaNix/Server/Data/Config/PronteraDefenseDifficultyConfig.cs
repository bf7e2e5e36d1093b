/*
 * Exposes the seven integer columns of a PronteraDefenseDifficultyConfig row over its raw
 * JsonElement. No value is cached: every property call goes back to ConfigValue.Integral on the
 * row. Get returns one wrapped row or null, All lazily wraps every table value, and Info gives the
 * table's name, flags and fields.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PronteraDefenseDifficultyConfig")]
public readonly record struct PronteraDefenseDifficultyConfig(JsonElement Row)
{
    public const string TableName = "PronteraDefenseDifficultyConfig";

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");
    /// <summary>
    /// The property name follows the column name _iKillAcive exactly as it is spelled.
    /// </summary>
    [ConfigField("_iKillAcive")]
    public long KillAcive => ConfigValue.Integral(Row, "_iKillAcive");
    [ConfigField("_iKillAward")]
    public long KillAward => ConfigValue.Integral(Row, "_iKillAward");
    [ConfigField("_iKillPoint")]
    public long KillPoint => ConfigValue.Integral(Row, "_iKillPoint");
    [ConfigField("_iRefreshCount")]
    public long RefreshCount => ConfigValue.Integral(Row, "_iRefreshCount");
    /// <summary>
    /// Returned as stored. Nothing here checks its range, so a zero or negative value reaches the
    /// caller unchanged.
    /// </summary>
    [ConfigField("_iRefreshDivisor")]
    public long RefreshDivisor => ConfigValue.Integral(Row, "_iRefreshDivisor");
    [ConfigField("_iRefreshInterval")]
    public long RefreshInterval => ConfigValue.Integral(Row, "_iRefreshInterval");

    public static PronteraDefenseDifficultyConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PronteraDefenseDifficultyConfig(row) : null;

    public static IEnumerable<PronteraDefenseDifficultyConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PronteraDefenseDifficultyConfig(row));

    /// <summary>
    /// The field entries match the seven ConfigField attributes one for one, and all are
    /// ConfigKind.Integral.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new ConfigFieldInfo("_iId", ConfigKind.Integral),
            new ConfigFieldInfo("_iKillAcive", ConfigKind.Integral),
            new ConfigFieldInfo("_iKillAward", ConfigKind.Integral),
            new ConfigFieldInfo("_iKillPoint", ConfigKind.Integral),
            new ConfigFieldInfo("_iRefreshCount", ConfigKind.Integral),
            new ConfigFieldInfo("_iRefreshDivisor", ConfigKind.Integral),
            new ConfigFieldInfo("_iRefreshInterval", ConfigKind.Integral),
        ]
    );
}
