/*
 * Typed view over a TotemLvConfig row with four required integer columns. A row is looked up by id
 * through GameData or enumerated with the rest of the table through All, and Info describes it
 * column by column.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TotemLvConfig")]
public readonly record struct TotemLvConfig(JsonElement Row)
{
    public const string TableName = "TotemLvConfig";

    [ConfigField("_iAttributeEnhance")]
    public long AttributeEnhance => ConfigValue.Integral(Row, "_iAttributeEnhance");

    [ConfigField("_iExp")]
    public long Exp => ConfigValue.Integral(Row, "_iExp");

    [ConfigField("_iLv")]
    public long Lv => ConfigValue.Integral(Row, "_iLv");

    [ConfigField("_iPower")]
    public long Power => ConfigValue.Integral(Row, "_iPower");

    public static TotemLvConfig? Get(GameData data, long id)
    {
        // Null means GameData returned no row for that id.
        return data.Row(TableName, id) is { } row ? new TotemLvConfig(row) : null;
    }

    public static IEnumerable<TotemLvConfig> All(GameData data)
    {
        // Each wrapper holds the row element it was built from, and its properties read from that
        // element on demand.
        return data.Table(TableName).Values.Select(row => new TotemLvConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        "TotemLvConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iAttributeEnhance", ConfigKind.Integral, false),
            new("_iExp", ConfigKind.Integral, false),
            new("_iLv", ConfigKind.Integral, false),
            new("_iPower", ConfigKind.Integral, false),
        });
}
