/*
 * Wraps rows of the AdventureEventConfig table, whose only described column is _iFunctionId,
 * reading it on demand from the stored JSON row. Get returns null for an id with no row, and All
 * lazily wraps every row of the table.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("AdventureEventConfig")]
public readonly record struct AdventureEventConfig(JsonElement Row)
{
    public const string TableName = "AdventureEventConfig";

    [ConfigField("_iFunctionId")] public long FunctionId => ConfigValue.Integral(Row, "_iFunctionId");

    public static AdventureEventConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new AdventureEventConfig(row) : null;

    public static IEnumerable<AdventureEventConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new AdventureEventConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iFunctionId", ConfigKind.Integral, false),
    ]);
}
