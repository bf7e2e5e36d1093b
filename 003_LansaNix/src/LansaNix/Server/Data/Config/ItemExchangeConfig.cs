/*
 * Exposes one ItemExchangeConfig row as five integer properties, each read from the JsonElement by
 * ConfigValue.Integral on every access. Get returns null when data.Row has no row for the key, and
 * All wraps every value of the table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("ItemExchangeConfig")]
public readonly record struct ItemExchangeConfig(JsonElement Row) {
    public const string TableName = "ItemExchangeConfig";

    [ConfigField("_iFunction")]
    public long Function => ConfigValue.Integral(Row, "_iFunction");
    /// <summary>
    /// The key is _iID with upper-case ID, matching ItemConfig's spelling; the same string must
    /// appear in the attribute, the accessor and Info.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iRate")]
    public long Rate => ConfigValue.Integral(Row, "_iRate");
    [ConfigField("_iSingleLimit")]
    public long SingleLimit => ConfigValue.Integral(Row, "_iSingleLimit");
    [ConfigField("_iTargetID")]
    public long TargetId => ConfigValue.Integral(Row, "_iTargetID");

    public static ItemExchangeConfig? Get(GameData data, long id) { JsonElement? row = data.Row(TableName, id); return row is null ? null : new(row.Value); }
    public static IEnumerable<ItemExchangeConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new ItemExchangeConfig(row));
    /// <summary>
    /// Lists the five keys in property order, each as Integral, matching the accessors above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] {
        new("_iFunction", ConfigKind.Integral),
        new("_iID", ConfigKind.Integral),
        new("_iRate", ConfigKind.Integral),
        new("_iSingleLimit", ConfigKind.Integral),
        new("_iTargetID", ConfigKind.Integral)
    });
}
