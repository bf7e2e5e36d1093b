/*
 * Wraps one ProductConfig row and exposes four integer columns, read on demand through
 * ConfigValue.Integral. Get and All build wrappers from GameData, and Info describes the table's
 * layout.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("ProductConfig")]
public readonly record struct ProductConfig(JsonElement Row)
{
    public const string TableName = "ProductConfig";

    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");
    /// <summary>
    /// Read from the row's _iID column. Get looks rows up by the key GameData holds, and nothing
    /// here checks that key against this value.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iPlatform")]
    public long Platform => ConfigValue.Integral(Row, "_iPlatform");
    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    public static ProductConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new ProductConfig(row) : null;

    /// <summary>
    /// Select is lazy, so each enumeration of the result wraps the table's current values again.
    /// </summary>
    public static IEnumerable<ProductConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new ProductConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new ConfigFieldInfo("_iAward", ConfigKind.Integral),
            new ConfigFieldInfo("_iID", ConfigKind.Integral),
            new ConfigFieldInfo("_iPlatform", ConfigKind.Integral),
            new ConfigFieldInfo("_iType", ConfigKind.Integral),
        ]
    );
}
