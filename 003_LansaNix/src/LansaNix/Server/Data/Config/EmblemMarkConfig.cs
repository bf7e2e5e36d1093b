/*
 * Gives typed access to one EmblemMarkConfig JSON row: integer columns come back as long, two
 * columns stay as unparsed JsonElement values, and one is read as a long array. Nothing is cached,
 * so each property access reads Row again. Get and All locate rows in GameData by TableName, and
 * Info lists the columns for metadata-driven code.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EmblemMarkConfig")]
public readonly record struct EmblemMarkConfig(JsonElement Row)
{
    public const string TableName = "EmblemMarkConfig";
    [ConfigField("_iEmblemMarkID")] public long EmblemMarkId => ConfigValue.Integral(Row, "_iEmblemMarkID");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iMarkNum")] public long MarkNum => ConfigValue.Integral(Row, "_iMarkNum");
    [ConfigField("_iMarkStage")] public long MarkStage => ConfigValue.Integral(Row, "_iMarkStage");
    [ConfigField("_iSeasonPower")] public long SeasonPower => ConfigValue.Integral(Row, "_iSeasonPower");
    /// <summary>
    /// Raw hands the column back as nullable JSON, so the caller parses its shape.
    /// </summary>
    [ConfigField("_kBasicAttribute")] public JsonElement? BasicAttribute => ConfigValue.Raw(Row, "_kBasicAttribute");
    [ConfigField("_kMultiverseArray")] public JsonElement? MultiverseArray => ConfigValue.Raw(Row, "_kMultiverseArray");
    /// <summary>
    /// Ints is called on each read, so hold the returned array if it is used more than once.
    /// </summary>
    [ConfigField("_kSpecialAttribute")] public long[] SpecialAttribute => ConfigValue.Ints(Row, "_kSpecialAttribute");
    public static EmblemMarkConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new EmblemMarkConfig(row) : null;
    public static IEnumerable<EmblemMarkConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EmblemMarkConfig(row));
    /// <summary>
    /// The field entries match the ConfigField attributes above in key, order and kind (Integral,
    /// Raw, Ints), so keep both in step when a column changes.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("EmblemMarkConfig", false, false,
        [
            new ConfigFieldInfo("_iEmblemMarkID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iMarkNum", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iMarkStage", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iSeasonPower", ConfigKind.Integral, false),
            new ConfigFieldInfo("_kBasicAttribute", ConfigKind.Raw, false),
            new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Raw, false),
            new ConfigFieldInfo("_kSpecialAttribute", ConfigKind.Ints, false),
        ]);
}
