/*
 * Exposes one AppearanceEtchConfig table row, held as a JsonElement, through typed long
 * properties. Each property calls ConfigValue.Integral on the row every time it is read, so
 * nothing is cached. Get fetches a single row by key and All wraps each row of the table; both
 * find the table through TableName.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Generated row view for `AppearanceEtchConfig`; primary key: `_iID`.</summary>
[ConfigTable("AppearanceEtchConfig")]
public readonly record struct AppearanceEtchConfig(JsonElement Row)
{
    public const string TableName = "AppearanceEtchConfig";

    [ConfigField("_iAppearanceID")]
    public long AppearanceId => ConfigValue.Integral(Row, "_iAppearanceID");

    [ConfigField("_iDefault")]
    public long Default => ConfigValue.Integral(Row, "_iDefault");

    [ConfigField("_iFashionScore")]
    public long FashionScore => ConfigValue.Integral(Row, "_iFashionScore");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iPart")]
    public long Part => ConfigValue.Integral(Row, "_iPart");

    [ConfigField("_iWeight")]
    public long Weight => ConfigValue.Integral(Row, "_iWeight");

    /// <summary>Gets a generated config row by primary key.</summary>
    public static AppearanceEtchConfig? Get(GameData data, long id)
    {
        // The property pattern matches only a non-null row, so a key with no row gives null
        // instead of a wrapper around an empty element.
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    /// <summary>Enumerates every row in the source table.</summary>
    public static IEnumerable<AppearanceEtchConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new AppearanceEtchConfig(row));
    }

    /// <summary>
    /// Lists the same six columns in the order they are declared above, each tagged Integral to
    /// match the reader its property calls.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("AppearanceEtchConfig", false, false, [new ConfigFieldInfo("_iAppearanceID", ConfigKind.Integral, false), new ConfigFieldInfo("_iDefault", ConfigKind.Integral, false), new ConfigFieldInfo("_iFashionScore", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iPart", ConfigKind.Integral, false), new ConfigFieldInfo("_iWeight", ConfigKind.Integral, false)]);
}
