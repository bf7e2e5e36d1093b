/*
 * Wraps one JSON row of the JourneyNodeConfig table as a typed, read-only view. Info describes the
 * table's five integral columns. Each property reads its column from Row whenever it is accessed.
 * The static Get and All helpers turn GameData rows into views. No values are cached, so the
 * struct is only as heavy as the JsonElement it holds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One node of a journey (_iID / _iChapter / _iFirstAct / _iNext /
/// _iAward).</summary>
[ConfigTable("JourneyNodeConfig")]
public readonly record struct JourneyNodeConfig(JsonElement Row)
{
    public const string TableName = "JourneyNodeConfig";

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]
    {
        new("_iAward", ConfigKind.Integral, false),
        new("_iChapter", ConfigKind.Integral, false),
        new("_iFirstAct", ConfigKind.Integral, false),
        new("_iID", ConfigKind.Integral, false),
        new("_iNext", ConfigKind.Integral, false),
    });

    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    [ConfigField("_iChapter")]
    public long Chapter => ConfigValue.Integral(Row, "_iChapter");

    [ConfigField("_iFirstAct")]
    public long FirstAct => ConfigValue.Integral(Row, "_iFirstAct");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iNext")]
    public long Next => ConfigValue.Integral(Row, "_iNext");

    /// <summary>
    /// Returns null when GameData has no row for the id, rather than an empty view.
    /// </summary>
    public static JourneyNodeConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new JourneyNodeConfig(row) : null;

    public static IEnumerable<JourneyNodeConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new JourneyNodeConfig(row));
}
