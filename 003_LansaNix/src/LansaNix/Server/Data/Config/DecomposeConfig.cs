/*
 * Gives typed access to one DecomposeConfig row, reading three integer columns from the JSON
 * element whenever a property is used. Get returns null for an id the table lacks, and All wraps
 * every row the table holds.
 */
using LansaNix.Server;
namespace LansaNix.Server.Data.Config;
[ConfigTable("DecomposeConfig")]
public readonly record struct DecomposeConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "DecomposeConfig";
    [ConfigField("_iSubType")]
    public long[][] SubType => ConfigValue.IntRows(Row, "_iSubType");
    [ConfigField("_iType")]
    public long[] Type => ConfigValue.Ints(Row, "_iType");
    [ConfigField("_kAutomatic")]
    public long[] Automatic => ConfigValue.Ints(Row, "_kAutomatic");
    public static DecomposeConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new DecomposeConfig(row) : null;
    public static IEnumerable<DecomposeConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new DecomposeConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DecomposeConfig", false, false,
        [
            new ConfigFieldInfo("_iSubType", ConfigKind.IntRows, false),
            new ConfigFieldInfo("_iType", ConfigKind.Ints, false),
            new ConfigFieldInfo("_kAutomatic", ConfigKind.Ints, false),
        ]);
}
