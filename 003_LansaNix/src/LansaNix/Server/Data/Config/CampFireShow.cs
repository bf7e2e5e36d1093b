namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed model for <c>Config/CampFireShow.json</c> records.
/// </summary>
[ConfigTable("CampFireShow")]
public readonly record struct CampFireShow(System.Text.Json.JsonElement Row)
{
    /// <summary>Source table name (<c>Config/{TableName}.json</c>).</summary>
    public const string TableName = "CampFireShow";

    /// <summary><c>_iShowId</c></summary>
    [ConfigField("_iShowId")]
    public long ShowId => ConfigValue.Integral(Row, "_iShowId");

    /// <summary>Returns the row with the given record key, or null.</summary>
    public static CampFireShow? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } r ? new CampFireShow(r) : null;

    /// <summary>Enumerates every row as a typed model.</summary>
    public static IEnumerable<CampFireShow> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new CampFireShow(row));

    /// <summary>Schema descriptor for this table (field types, order, key).</summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: new ConfigFieldInfo[]
        {
            new("_iShowId", ConfigKind.Integral, false),
        });
}
