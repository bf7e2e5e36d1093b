namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Generated row view for `AttriBaseLvConfig`.</summary>
[ConfigTable("AttriBaseLvConfig")]
public readonly record struct AttriBaseLvConfig(JsonElement Row)
{
    /// <summary>
    /// This table declares no _iID field, so rows are only reachable by the key GameData stores
    /// them under.
    /// </summary>
    public const string TableName = "AttriBaseLvConfig";

    /// <summary>
    /// The only field; read as integer rows of varying length.
    /// </summary>
    [ConfigField("_kAttri")]
    public long[][] Attri => ConfigValue.IntRows(Row, "_kAttri");

    /// <summary>Gets a generated config row by primary key.</summary>
    public static AttriBaseLvConfig? Get(GameData data, long id)
    {
        // The id is the GameData row key, not a field of the row; a missing key gives null.
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    /// <summary>Enumerates every row in the source table.</summary>
    public static IEnumerable<AttriBaseLvConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new AttriBaseLvConfig(row));
    }

    /// <summary>
    /// Describes a single field, matching the one property.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("AttriBaseLvConfig", false, false, [new ConfigFieldInfo("_kAttri", ConfigKind.IntRows, false)]);
}
