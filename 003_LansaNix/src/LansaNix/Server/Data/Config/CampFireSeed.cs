namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed model for <c>Config/CampFireSeed.json</c> records.
/// </summary>
[ConfigTable("CampFireSeed")]
public readonly record struct CampFireSeed(System.Text.Json.JsonElement Row)
{
    /// <summary>Source table name (<c>Config/{TableName}.json</c>).</summary>
    public const string TableName = "CampFireSeed";

    /// <summary><c>_iExp</c></summary>
    [ConfigField("_iExp")]
    public long Exp => ConfigValue.Integral(Row, "_iExp");

    /// <summary><c>_iId</c> record key.</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    /// <summary>Returns the row with the given record key, or null.</summary>
    public static CampFireSeed? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } r ? new CampFireSeed(r) : null;

    /// <summary>Enumerates every row as a typed model.</summary>
    public static IEnumerable<CampFireSeed> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new CampFireSeed(row));

    /// <summary>Schema descriptor for this table (field types, order, key).</summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: new ConfigFieldInfo[]
        {
            new("_iExp", ConfigKind.Integral, false),
            new("_iId", ConfigKind.Integral, false),
        });
}
