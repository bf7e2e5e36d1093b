/*
 * Wraps one JSON row of the EmblemLvConfig table as a typed, read-only view. Each property reads
 * its column from Row through ConfigValue on every access, and Get and All pull rows out of
 * GameData by TableName. Info describes the same five integer columns for code that works from
 * table metadata.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EmblemLvConfig")]
public readonly record struct EmblemLvConfig(JsonElement Row)
{
    public const string TableName = "EmblemLvConfig";
    [ConfigField("_iExp")] public long Exp => ConfigValue.Integral(Row, "_iExp");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iLv")] public long Lv => ConfigValue.Integral(Row, "_iLv");
    [ConfigField("_iQuality")] public long Quality => ConfigValue.Integral(Row, "_iQuality");
    [ConfigField("_iSeasonPower")] public long SeasonPower => ConfigValue.Integral(Row, "_iSeasonPower");
    /// <summary>
    /// The property pattern matches only a non-null row, so an id for which GameData.Row returns
    /// nothing yields null rather than a wrapper.
    /// </summary>
    public static EmblemLvConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new EmblemLvConfig(row) : null;
    public static IEnumerable<EmblemLvConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EmblemLvConfig(row));
    public static ConfigTableInfo Info { get; } = new("EmblemLvConfig", false, false,
        [
            new ConfigFieldInfo("_iExp", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iLv", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iQuality", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iSeasonPower", ConfigKind.Integral, false),
        ]);
}
