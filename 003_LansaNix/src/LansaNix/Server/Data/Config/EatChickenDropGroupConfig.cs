/*
 * Reads EatChickenDropGroupConfig, where each id maps to a JSON array of rows rather than to a
 * single row. Get returns the rows of one group as a list, and All flattens every group into one
 * sequence. Each element is wrapped in the struct, and its four integer fields are read on access.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName, Grouped = true)]
public readonly record struct EatChickenDropGroupConfig(JsonElement Row)
{
    public const string TableName = "EatChickenDropGroupConfig";
    /// <summary>
    /// All four fields are marked Optional both here and in Info.
    /// </summary>
    [ConfigField("_iDropItem", Optional = true)] public long DropItem => ConfigValue.Integral(Row, "_iDropItem");
    [ConfigField("_iWeights", Optional = true)] public long Weights => ConfigValue.Integral(Row, "_iWeights");
    [ConfigField("_iMaxNumber", Optional = true)] public long MaxNumber => ConfigValue.Integral(Row, "_iMaxNumber");
    [ConfigField("_iMinNumber", Optional = true)] public long MinNumber => ConfigValue.Integral(Row, "_iMinNumber");
    /// <summary>
    /// A missing id and a non-array value both give an empty list. A three-row array gives a list
    /// of three entries, built eagerly by ToList.
    /// </summary>
    public static IReadOnlyList<EatChickenDropGroupConfig> Get(GameData data, long id) => data.Row(TableName, id) is { ValueKind: JsonValueKind.Array } group ? group.EnumerateArray().Select(row => new EatChickenDropGroupConfig(row)).ToList() : [];
    /// <summary>
    /// Groups whose value is not an array add nothing to the sequence.
    /// </summary>
    public static IEnumerable<EatChickenDropGroupConfig> All(GameData data) => data.Table(TableName).Values.SelectMany(group => group.ValueKind == JsonValueKind.Array ? group.EnumerateArray().Select(row => new EatChickenDropGroupConfig(row)) : []);
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, true,
    [
        new ConfigFieldInfo("_iDropItem", ConfigKind.Integral, true),
        new ConfigFieldInfo("_iWeights", ConfigKind.Integral, true),
        new ConfigFieldInfo("_iMaxNumber", ConfigKind.Integral, true),
        new ConfigFieldInfo("_iMinNumber", ConfigKind.Integral, true)
    ]);
}
