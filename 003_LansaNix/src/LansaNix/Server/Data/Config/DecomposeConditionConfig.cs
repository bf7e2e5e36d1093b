/*
 * Gives typed access to one DecomposeConditionConfig row: a single integral type and an integer
 * parameter list, both read from the JSON element on each access. Get returns null for an unknown
 * id, and All yields one wrapper per table row.
 */
using LansaNix.Server;
namespace LansaNix.Server.Data.Config;
[ConfigTable("DecomposeConditionConfig")]
public readonly record struct DecomposeConditionConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "DecomposeConditionConfig";
    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");
    [ConfigField("_kParam")]
    public long[] Param => ConfigValue.Ints(Row, "_kParam");
    public static DecomposeConditionConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new DecomposeConditionConfig(row) : null;
    public static IEnumerable<DecomposeConditionConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new DecomposeConditionConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DecomposeConditionConfig", false, false,
        [
            new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
            new ConfigFieldInfo("_kParam", ConfigKind.Ints, false),
        ]);
}
