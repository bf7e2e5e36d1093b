/*
 * Typed read-only view over one FirstHeartScoreConfig row, with four integral columns each read
 * through ConfigValue when its property is accessed. Instances come from Get or All, and Info
 * lists the columns in the same order as the properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("FirstHeartScoreConfig")]
public readonly record struct FirstHeartScoreConfig(JsonElement Row)
{
    public const string TableName = "FirstHeartScoreConfig";

    [ConfigField("_iActivityType")]
    public long ActivityType => ConfigValue.Integral(Row, "_iActivityType");

    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iScore")]
    public long Score => ConfigValue.Integral(Row, "_iScore");

    /// <summary>
    /// The `is { } row` pattern matches only a non-null result, so an id with no row yields null
    /// rather than a wrapper.
    /// </summary>
    public static FirstHeartScoreConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    public static IEnumerable<FirstHeartScoreConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new FirstHeartScoreConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        "FirstHeartScoreConfig",
        false,
        false,
        [
            new("_iActivityType", ConfigKind.Integral, false),
            new("_iAward", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_iScore", ConfigKind.Integral, false)
        ]);
}
