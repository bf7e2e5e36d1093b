/*
 * Wraps one DragonIslandLevelConfig row and exposes five integral columns as long properties, each
 * read from the JSON element when accessed. Get maps an id to a wrapper or null, All wraps each
 * row the table holds, and Info lists the same five columns with the optional flag cleared on
 * each.
 */
using LansaNix.Server;
namespace LansaNix.Server.Data.Config;
[ConfigTable("DragonIslandLevelConfig")]
public readonly record struct DragonIslandLevelConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "DragonIslandLevelConfig";
    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");
    [ConfigField("_iCompensate")]
    public long Compensate => ConfigValue.Integral(Row, "_iCompensate");
    [ConfigField("_iPointLimit")]
    public long PointLimit => ConfigValue.Integral(Row, "_iPointLimit");
    [ConfigField("_iSettleCurrencyLimit")]
    public long SettleCurrencyLimit => ConfigValue.Integral(Row, "_iSettleCurrencyLimit");
    [ConfigField("_iUpgradesClear")]
    public long UpgradesClear => ConfigValue.Integral(Row, "_iUpgradesClear");
    /// <summary>
    /// The pattern matches only a non-null row, so an unknown id yields null, not a default struct.
    /// </summary>
    public static DragonIslandLevelConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new DragonIslandLevelConfig(row) : null;
    public static IEnumerable<DragonIslandLevelConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new DragonIslandLevelConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DragonIslandLevelConfig", false, false,
        [
            new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iCompensate", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iPointLimit", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iSettleCurrencyLimit", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iUpgradesClear", ConfigKind.Integral, false),
        ]);
}
