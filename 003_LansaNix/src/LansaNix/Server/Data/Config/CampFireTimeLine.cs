namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed model for <c>Config/CampFireTimeLine.json</c> records.
/// </summary>
[ConfigTable("CampFireTimeLine")]
public readonly record struct CampFireTimeLine(System.Text.Json.JsonElement Row)
{
    /// <summary>Source table name (<c>Config/{TableName}.json</c>).</summary>
    public const string TableName = "CampFireTimeLine";

    /// <summary><c>_iId</c> record key.</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    /// <summary><c>_iTimeLine</c></summary>
    [ConfigField("_iTimeLine")]
    public long TimeLine => ConfigValue.Integral(Row, "_iTimeLine");

    /// <summary>Returns the row with the given record key, or null.</summary>
    public static CampFireTimeLine? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } r ? new CampFireTimeLine(r) : null;

    /// <summary>Enumerates every row as a typed model.</summary>
    public static IEnumerable<CampFireTimeLine> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new CampFireTimeLine(row));

    /// <summary>Schema descriptor for this table (field types, order, key).</summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: new ConfigFieldInfo[]
        {
            new("_iId", ConfigKind.Integral, false),
            new("_iTimeLine", ConfigKind.Integral, false),
        });
}
