/*
 * Wraps one Heroic Spirit layer row, reading floor, prerequisite layer, level limit and id from
 * the JSON by key on each access. Get and All fetch rows from GameData, and Info mirrors the four
 * keys as integral fields.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>HeroicSpiritLayerConfig — Heroic Spirit layer configurations: floor, prerequisite layer, and level limit.</summary>
[ConfigTable(TableName)]
public readonly record struct HeroicSpiritLayerConfig(JsonElement Row)
{
    public const string TableName = "HeroicSpiritLayerConfig";

    [ConfigField("_iFloor")] public long Floor => ConfigValue.Integral(Row, "_iFloor");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iLevelLimit")] public long LevelLimit => ConfigValue.Integral(Row, "_iLevelLimit");
    /// <summary>
    /// Every field is read with ConfigValue.Integral as a long; none is resolved to another row
    /// here.
    /// </summary>
    [ConfigField("_iPreLayer")] public long PreLayer => ConfigValue.Integral(Row, "_iPreLayer");

    /// <summary>
    /// Null when GameData holds no row for id; All is deferred and wraps the rows anew on each
    /// enumeration.
    /// </summary>
    public static HeroicSpiritLayerConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new HeroicSpiritLayerConfig(row) : null;
    public static IEnumerable<HeroicSpiritLayerConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new HeroicSpiritLayerConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iFloor", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLevelLimit", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPreLayer", ConfigKind.Integral, false),
    ]);
}
