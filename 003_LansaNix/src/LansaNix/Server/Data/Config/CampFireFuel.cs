namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed model for <c>Config/CampFireFuel.json</c> records.
/// </summary>
[ConfigTable("CampFireFuel")]
public readonly record struct CampFireFuel(System.Text.Json.JsonElement Row)
{
    /// <summary>Source table name (<c>Config/{TableName}.json</c>).</summary>
    public const string TableName = "CampFireFuel";

    /// <summary><c>_iId</c> record key.</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    /// <summary><c>_iInteractPerformId</c></summary>
    [ConfigField("_iInteractPerformId")]
    public long InteractPerformId => ConfigValue.Integral(Row, "_iInteractPerformId");

    /// <summary><c>_iItemId</c></summary>
    [ConfigField("_iItemId")]
    public long ItemId => ConfigValue.Integral(Row, "_iItemId");

    /// <summary><c>_iQuality</c></summary>
    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    /// <summary>Returns the row with the given record key, or null.</summary>
    public static CampFireFuel? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } r ? new CampFireFuel(r) : null;

    /// <summary>Enumerates every row as a typed model.</summary>
    public static IEnumerable<CampFireFuel> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new CampFireFuel(row));

    /// <summary>Schema descriptor for this table (field types, order, key).</summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: new ConfigFieldInfo[]
        {
            new("_iId", ConfigKind.Integral, false),
            new("_iInteractPerformId", ConfigKind.Integral, false),
            new("_iItemId", ConfigKind.Integral, false),
            new("_iQuality", ConfigKind.Integral, false),
        });
}
