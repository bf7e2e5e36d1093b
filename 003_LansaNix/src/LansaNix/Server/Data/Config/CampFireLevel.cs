namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed model for <c>Config/CampFireLevel.json</c> records.
/// </summary>
[ConfigTable("CampFireLevel")]
public readonly record struct CampFireLevel(System.Text.Json.JsonElement Row)
{
    /// <summary>Source table name (<c>Config/{TableName}.json</c>).</summary>
    public const string TableName = "CampFireLevel";

    /// <summary><c>_iExp</c></summary>
    [ConfigField("_iExp")]
    public long Exp => ConfigValue.Integral(Row, "_iExp");

    /// <summary><c>_iId</c> record key.</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    /// <summary><c>_iLevel</c></summary>
    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    /// <summary>Returns the row with the given record key, or null.</summary>
    public static CampFireLevel? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } r ? new CampFireLevel(r) : null;

    /// <summary>Enumerates every row as a typed model.</summary>
    public static IEnumerable<CampFireLevel> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new CampFireLevel(row));

    /// <summary>Schema descriptor for this table (field types, order, key).</summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: new ConfigFieldInfo[]
        {
            new("_iExp", ConfigKind.Integral, false),
            new("_iId", ConfigKind.Integral, false),
            new("_iLevel", ConfigKind.Integral, false),
        });
}
