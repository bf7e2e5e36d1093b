/*
 * Wraps one DragonIslandMatchConfig row, whose two columns have _k keys but are still read as
 * single integral values, not arrays. Get returns null when the id is absent, and All wraps every
 * row.
 */
using LansaNix.Server;
namespace LansaNix.Server.Data.Config;
[ConfigTable("DragonIslandMatchConfig")]
public readonly record struct DragonIslandMatchConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "DragonIslandMatchConfig";
    [ConfigField("_kStartQuantity")]
    public long StartQuantity => ConfigValue.Integral(Row, "_kStartQuantity");
    [ConfigField("_kTeamQuantity")]
    public long TeamQuantity => ConfigValue.Integral(Row, "_kTeamQuantity");
    public static DragonIslandMatchConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new DragonIslandMatchConfig(row) : null;
    /// <summary>
    /// Each call reads data.Table again and builds new wrappers lazily; nothing is cached between
    /// calls.
    /// </summary>
    public static IEnumerable<DragonIslandMatchConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new DragonIslandMatchConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DragonIslandMatchConfig", false, false,
        [
            new ConfigFieldInfo("_kStartQuantity", ConfigKind.Integral, false),
            new ConfigFieldInfo("_kTeamQuantity", ConfigKind.Integral, false),
        ]);
}
