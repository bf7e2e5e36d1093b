/*
 * Gives a typed view over one InteractPerformance row, with four integer fields each read by
 * ConfigValue.Integral whenever it is accessed. Rows come from GameData through Get, by key, or
 * All, over every row, while Info repeats the keys and kinds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("InteractPerformance")]
public readonly record struct InteractPerformance(JsonElement Row) {
    public const string TableName = "InteractPerformance";

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");
    [ConfigField("_iGameStatusId")]
    public long GameStatusId => ConfigValue.Integral(Row, "_iGameStatusId");
    [ConfigField("_iAnimId")]
    public long AnimId => ConfigValue.Integral(Row, "_iAnimId");
    [ConfigField("_iAnimTime")]
    public long AnimTime => ConfigValue.Integral(Row, "_iAnimTime");

    public static InteractPerformance? Get(GameData data, long id) { JsonElement? row = data.Row(TableName, id); return row is null ? null : new(row.Value); }
    public static IEnumerable<InteractPerformance> All(GameData data) => data.Table(TableName).Values.Select(row => new InteractPerformance(row));
    /// <summary>
    /// Entries repeat the attribute keys and kinds in property order, so a renamed or added field
    /// changes in three places: the attribute, the accessor's string and this list.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] {
        new("_iId", ConfigKind.Integral),
        new("_iGameStatusId", ConfigKind.Integral),
        new("_iAnimId", ConfigKind.Integral),
        new("_iAnimTime", ConfigKind.Integral)
    });
}
