/*
 * Wraps one PendantConfig row from GameData and exposes its integral _iType field. Get wraps the
 * row for an id, and All wraps every row.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

[ConfigTable("PendantConfig")]
public readonly record struct PendantConfig(JsonElement Row)
{
    public const string TableName = "PendantConfig";

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    public static PendantConfig? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is JsonElement row) return new PendantConfig(row);
        return null;
    }

    public static IEnumerable<PendantConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PendantConfig(row));

    /// <summary>
    /// The table and field names here repeat the strings above by hand and must be kept in step
    /// with them.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PendantConfig", false, false,
    [
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
    ]);
}
