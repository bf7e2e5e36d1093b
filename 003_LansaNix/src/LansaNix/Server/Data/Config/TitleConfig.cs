/*
 * Typed view over a TitleConfig row that mixes scalar, nested-array, text and raw JSON columns.
 * Properties read straight from the wrapped element on each access. Get and All create wrappers
 * from GameData, and Info describes the columns for code that works from metadata rather than from
 * this type. Columns marked Optional on their attribute pass true as the third argument of their
 * Info entry, so the two must be edited together.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TitleConfig")]
public readonly record struct TitleConfig(JsonElement Row)
{
    public const string TableName = "TitleConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iLev", Optional = true)]
    public long Lev => ConfigValue.Integral(Row, "_iLev");

    [ConfigField("_iNextLev", Optional = true)]
    public long NextLev => ConfigValue.Integral(Row, "_iNextLev");

    [ConfigField("_kIndex")]
    public long Index => ConfigValue.Integral(Row, "_kIndex");

    /// <summary>
    /// Spend and Attr are read as arrays of integer rows through ConfigValue.IntRows on every
    /// property access, so a loop that reads them repeatedly repeats the call each time.
    /// </summary>
    [ConfigField("_kSpend", Optional = true)]
    public long[][] Spend => ConfigValue.IntRows(Row, "_kSpend");

    [ConfigField("_iPower")]
    public long Power => ConfigValue.Integral(Row, "_iPower");

    [ConfigField("_iPowerAdd")]
    public long PowerAdd => ConfigValue.Integral(Row, "_iPowerAdd");

    [ConfigField("_kAttr")]
    public long[][] Attr => ConfigValue.IntRows(Row, "_kAttr");

    /// <summary>
    /// TitleName is kept as a nullable raw JsonElement, which leaves its interpretation to the
    /// caller.
    /// </summary>
    [ConfigField("_iTitleName", Optional = true)]
    public JsonElement? TitleName => ConfigValue.Raw(Row, "_iTitleName");

    [ConfigField("_kTitleIcon02", Optional = true)]
    public string SmallIcon => ConfigValue.Text(Row, "_kTitleIcon02");

    [ConfigField("_kTitleLev", Optional = true)]
    public long TitleLev => ConfigValue.Integral(Row, "_kTitleLev");

    public static TitleConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new TitleConfig(row) : null;
    }

    public static IEnumerable<TitleConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new TitleConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        "TitleConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iID", ConfigKind.Integral, false),
            new("_iLev", ConfigKind.Integral, true),
            new("_iNextLev", ConfigKind.Integral, true),
            new("_kIndex", ConfigKind.Integral, false),
            new("_kSpend", ConfigKind.IntRows, true),
            new("_iPower", ConfigKind.Integral, false),
            new("_iPowerAdd", ConfigKind.Integral, false),
            new("_kAttr", ConfigKind.IntRows, false),
            new("_iTitleName", ConfigKind.Raw, true),
            new("_kTitleIcon02", ConfigKind.Text, true),
            new("_kTitleLev", ConfigKind.Integral, true),
        });
}
