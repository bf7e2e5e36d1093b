/*
 * Typed view over a TitleBuffConfig row. It has three required integral columns, a lookup by id, a
 * lazy projection of the whole table, and an Info descriptor whose field list follows the
 * ConfigField attributes in the same order.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TitleBuffConfig")]
public readonly record struct TitleBuffConfig(JsonElement Row)
{
    public const string TableName = "TitleBuffConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_kIndex")]
    public long Index => ConfigValue.Integral(Row, "_kIndex");

    [ConfigField("_kTitleName")]
    public long DamageAdd => ConfigValue.Integral(Row, "_kTitleName");

    public static TitleBuffConfig? Get(GameData data, long id)
    {
        // Returns null when GameData has no row for the id.
        return data.Row(TableName, id) is { } row ? new TitleBuffConfig(row) : null;
    }

    public static IEnumerable<TitleBuffConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new TitleBuffConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        "TitleBuffConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iID", ConfigKind.Integral, false),
            new("_kIndex", ConfigKind.Integral, false),
            new("_kTitleName", ConfigKind.Integral, false),
        });
}
