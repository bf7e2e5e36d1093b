namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed model for <c>Config/CardReturnCostConfig.json</c> records.
/// </summary>
[ConfigTable("CardReturnCostConfig")]
public readonly record struct CardReturnCostConfig(System.Text.Json.JsonElement Row)
{
    /// <summary>Source table name (<c>Config/{TableName}.json</c>).</summary>
    public const string TableName = "CardReturnCostConfig";

    /// <summary><c>_iCost</c></summary>
    [ConfigField("_iCost")]
    public long[][] Cost => ConfigValue.IntRows(Row, "_iCost");

    /// <summary><c>_iQuality</c></summary>
    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    /// <summary>Returns the row with the given record key, or null.</summary>
    public static CardReturnCostConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } r ? new CardReturnCostConfig(r) : null;

    /// <summary>Enumerates every row as a typed model.</summary>
    public static IEnumerable<CardReturnCostConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new CardReturnCostConfig(row));

    /// <summary>Schema descriptor for this table (field types, order, key).</summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: new ConfigFieldInfo[]
        {
            new("_iCost", ConfigKind.IntRows, false),
            new("_iQuality", ConfigKind.Integral, false),
        });
}
