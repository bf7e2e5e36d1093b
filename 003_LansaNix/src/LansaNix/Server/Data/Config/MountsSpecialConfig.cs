/*
 * Wraps one JSON row of the MountsSpecialConfig table in a read-only struct whose level, value and
 * award properties call ConfigValue on every access, so nothing is cached. Get and All fetch rows
 * from GameData by TableName, and Info repeats the same three columns with their kinds.
 */
using System.Linq;
using LansaNix.Server.Data.Config;

#nullable enable

namespace LansaNix.Server.Data.Config;

/// <summary>Config table <c>MountsSpecialConfig</c>.</summary>
[ConfigTable("MountsSpecialConfig")]
public readonly record struct MountsSpecialConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "MountsSpecialConfig";

    public System.Text.Json.JsonElement Row { get; init; } = Row;

    [ConfigField("_iSLev")]
    public long SLev => ConfigValue.Integral(Row, "_iSLev");
    [ConfigField("_iSValue")]
    public long SValue => ConfigValue.Integral(Row, "_iSValue");
    [ConfigField("_kAward")]
    public long[][] Award => ConfigValue.IntRows(Row, "_kAward");

    /// <summary>
    /// Yields null when data.Row finds nothing for id, so callers must check before reading any
    /// field.
    /// </summary>
    public static MountsSpecialConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new MountsSpecialConfig(row) : null;
    public static System.Collections.Generic.IEnumerable<MountsSpecialConfig> All(GameData data)
        => data.Table(TableName).Values.Select(static row => new MountsSpecialConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        "MountsSpecialConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iSLev", ConfigKind.Integral, false),
            new("_iSValue", ConfigKind.Integral, false),
            new("_kAward", ConfigKind.IntRows, false),
        });
}
