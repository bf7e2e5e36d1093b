/*
 * Gives typed read access to PowerSuppressConfig rows, each held as a raw JsonElement and read
 * through ConfigValue.Ints every time a property is used, so nothing is cached.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PowerSuppressConfig")]
public readonly record struct PowerSuppressConfig(JsonElement Row)
{
    public const string TableName = "PowerSuppressConfig";

    [ConfigField("_kApplicableBuff")]
    public long[] ApplicableBuff => ConfigValue.Ints(Row, "_kApplicableBuff");
    [ConfigField("_kApplicableLevel")]
    public long[] ApplicableLevel => ConfigValue.Ints(Row, "_kApplicableLevel");

    /// <summary>
    /// Looks the row up in GameData by table name and id, and returns null when no row matches.
    /// </summary>
    public static PowerSuppressConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PowerSuppressConfig(row) : null;

    public static IEnumerable<PowerSuppressConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PowerSuppressConfig(row));

    /// <summary>
    /// Describes the table with the same two fields and kinds as the ConfigField attributes above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new ConfigFieldInfo("_kApplicableBuff", ConfigKind.Ints),
            new ConfigFieldInfo("_kApplicableLevel", ConfigKind.Ints),
        ]
    );
}
