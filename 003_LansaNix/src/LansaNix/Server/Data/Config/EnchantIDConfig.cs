/*
 * Typed view over an EnchantIDConfig row with two columns: _iEnchantIDs is read as a single long
 * and _kAttrs as a long array. Rows come from GameData by TableName, through Get for one id or All
 * for every row.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EnchantIDConfig")]
public readonly record struct EnchantIDConfig(JsonElement Row)
{
    public const string TableName = "EnchantIDConfig";
    [ConfigField("_iEnchantIDs")] public long EnchantIDs => ConfigValue.Integral(Row, "_iEnchantIDs");
    /// <summary>
    /// Attrs calls ConfigValue.Ints again on every read.
    /// </summary>
    [ConfigField("_kAttrs")] public long[] Attrs => ConfigValue.Ints(Row, "_kAttrs");
    public static EnchantIDConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new EnchantIDConfig(row) : null;
    public static IEnumerable<EnchantIDConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EnchantIDConfig(row));
    public static ConfigTableInfo Info { get; } = new("EnchantIDConfig", false, false,
        [
            new ConfigFieldInfo("_iEnchantIDs", ConfigKind.Integral, false),
            new ConfigFieldInfo("_kAttrs", ConfigKind.Ints, false),
        ]);
}
