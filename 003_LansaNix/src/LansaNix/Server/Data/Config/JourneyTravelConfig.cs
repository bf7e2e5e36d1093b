/*
 * Exposes a JourneyTravelConfig row as typed properties over its JsonElement, with Info listing
 * the four columns the properties read: three integral columns and one integer list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One travel (_iID / _iGroup / _iTime / _kEventGroup).</summary>
[ConfigTable("JourneyTravelConfig")]
public readonly record struct JourneyTravelConfig(JsonElement Row)
{
    public const string TableName = "JourneyTravelConfig";

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]
    {
        new("_iGroup", ConfigKind.Integral, false),
        new("_iID", ConfigKind.Integral, false),
        new("_iTime", ConfigKind.Integral, false),
        new("_kEventGroup", ConfigKind.Ints, false),
    });

    [ConfigField("_iGroup")]
    public long Group => ConfigValue.Integral(Row, "_iGroup");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iTime")]
    public long Time => ConfigValue.Integral(Row, "_iTime");

    /// <summary>
    /// Unlike the other columns, _kEventGroup is read as an integer array through ConfigValue.Ints,
    /// matching its Ints kind in Info.
    /// </summary>
    [ConfigField("_kEventGroup")]
    public long[] EventGroup => ConfigValue.Ints(Row, "_kEventGroup");

    public static JourneyTravelConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new JourneyTravelConfig(row) : null;

    /// <summary>
    /// Enumeration is deferred, so each pass over the result wraps the table's current rows again.
    /// </summary>
    public static IEnumerable<JourneyTravelConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new JourneyTravelConfig(row));
}
