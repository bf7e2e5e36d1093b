/*
 * Reads a TreasureHuntResultRateConfig row. The action column stays raw JSON, while type, id,
 * group probability and a list of group ids come out as integers. Get and All wrap rows fetched
 * from GameData, and Info describes the same columns with their kinds.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TreasureHuntResultRateConfig")]
public readonly record struct TreasureHuntResultRateConfig(JsonElement Row)
{
    public const string TableName = "TreasureHuntResultRateConfig";

    /// <summary>
    /// Action is returned as a nullable JsonElement rather than a typed value, so callers must
    /// interpret its shape themselves. Its field entry uses ConfigKind.Raw to match.
    /// </summary>
    [ConfigField("_iAction")]
    public JsonElement? Action => ConfigValue.Raw(Row, "_iAction");

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    /// <summary>
    /// GroupId is a flat array read with Ints, unlike nested IntRows columns. Its kind in Info is
    /// Ints to match.
    /// </summary>
    [ConfigField("_kGroupId")]
    public long[] GroupId => ConfigValue.Ints(Row, "_kGroupId");

    /// <summary>
    /// GroupProbability is a single integer per row, while GroupId can hold several ids.
    /// </summary>
    [ConfigField("_kGroupProbability")]
    public long GroupProbability => ConfigValue.Integral(Row, "_kGroupProbability");

    public static TreasureHuntResultRateConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TreasureHuntResultRateConfig(row) : null;

    public static IEnumerable<TreasureHuntResultRateConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TreasureHuntResultRateConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iAction", ConfigKind.Raw, false),
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kGroupId", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kGroupProbability", ConfigKind.Integral, false),
    ]);
}
