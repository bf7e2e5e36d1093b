/*
 * Wraps rows of the AdventureGroupLevelAwardConfig table, exposing four integer columns read from
 * the JSON row on each access. Get resolves one row by id or returns null, All lazily wraps the
 * whole table, and Info lists the same four columns in property order.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("AdventureGroupLevelAwardConfig")]
public readonly record struct AdventureGroupLevelAwardConfig(JsonElement Row)
{
    public const string TableName = "AdventureGroupLevelAwardConfig";

    [ConfigField("_iConveneNum")] public long ConveneNum => ConfigValue.Integral(Row, "_iConveneNum");

    [ConfigField("_iLevel")] public long Level => ConfigValue.Integral(Row, "_iLevel");

    [ConfigField("_iLevelAward")] public long LevelAward => ConfigValue.Integral(Row, "_iLevelAward");

    [ConfigField("_iNum")] public long Num => ConfigValue.Integral(Row, "_iNum");

    public static AdventureGroupLevelAwardConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new AdventureGroupLevelAwardConfig(row) : null;

    public static IEnumerable<AdventureGroupLevelAwardConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new AdventureGroupLevelAwardConfig(row));

    /// <summary>
    /// Each column name here must match both its ConfigField attribute and the string its property
    /// passes to ConfigValue.Integral.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iConveneNum", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLevelAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNum", ConfigKind.Integral, false),
    ]);
}
