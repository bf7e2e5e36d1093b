/*
 * Exposes one EmblemSubAttriGroupConfig JSON row as typed properties: seven integer columns and
 * one left as raw JSON. Each getter reads from Row through ConfigValue when called, with no stored
 * copy. Get fetches a single row by id, All wraps every row of the table lazily, and Info carries
 * the same column list as metadata.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EmblemSubAttriGroupConfig")]
public readonly record struct EmblemSubAttriGroupConfig(JsonElement Row)
{
    public const string TableName = "EmblemSubAttriGroupConfig";
    [ConfigField("_iGroup")] public long Group => ConfigValue.Integral(Row, "_iGroup");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    /// <summary>
    /// Max and Min are read as independent columns, and any ordering between them is left to the
    /// table data.
    /// </summary>
    [ConfigField("_iMax")] public long Max => ConfigValue.Integral(Row, "_iMax");
    [ConfigField("_iMin")] public long Min => ConfigValue.Integral(Row, "_iMin");
    [ConfigField("_iSeasonPower")] public long SeasonPower => ConfigValue.Integral(Row, "_iSeasonPower");
    [ConfigField("_iSubAttriID")] public long SubAttriId => ConfigValue.Integral(Row, "_iSubAttriID");
    [ConfigField("_iWeight")] public long Weight => ConfigValue.Integral(Row, "_iWeight");
    [ConfigField("_kMultiverseArray")] public JsonElement? MultiverseArray => ConfigValue.Raw(Row, "_kMultiverseArray");
    public static EmblemSubAttriGroupConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new EmblemSubAttriGroupConfig(row) : null;
    /// <summary>
    /// Select is deferred, so rows are read from GameData.Table only when the result is enumerated,
    /// and each enumeration builds new wrappers.
    /// </summary>
    public static IEnumerable<EmblemSubAttriGroupConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EmblemSubAttriGroupConfig(row));
    public static ConfigTableInfo Info { get; } = new("EmblemSubAttriGroupConfig", false, false,
        [
            new ConfigFieldInfo("_iGroup", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iMax", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iMin", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iSeasonPower", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iSubAttriID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iWeight", ConfigKind.Integral, false),
            new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Raw, false),
        ]);
}
