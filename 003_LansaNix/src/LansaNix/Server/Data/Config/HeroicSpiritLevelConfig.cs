/*
 * Wraps one row of the HeroicSpiritLevelConfig table as a typed view whose properties read the
 * JsonElement through ConfigValue on every access. Get and All draw rows from GameData, and Info
 * lists the same three keys with their kinds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("HeroicSpiritLevelConfig")]
public readonly record struct HeroicSpiritLevelConfig(JsonElement Row) {
    public const string TableName = "HeroicSpiritLevelConfig";

    [ConfigField("_iExp")]
    public long Exp => ConfigValue.Integral(Row, "_iExp");
    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");
    [ConfigField("_kAttributes")]
    public (long Id, double Value)[] Attributes => ConfigValue.Pairs(Row, "_kAttributes");

    /// <summary>
    /// The record has no id property, so the key handed to data.Row can't be read back from the
    /// result.
    /// </summary>
    public static HeroicSpiritLevelConfig? Get(GameData data, long id) { JsonElement? row = data.Row(TableName, id); return row is null ? null : new(row.Value); }
    public static IEnumerable<HeroicSpiritLevelConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new HeroicSpiritLevelConfig(row));
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] {
        new("_iExp", ConfigKind.Integral),
        new("_iLevel", ConfigKind.Integral),
        new("_kAttributes", ConfigKind.Pairs)
    });
}
