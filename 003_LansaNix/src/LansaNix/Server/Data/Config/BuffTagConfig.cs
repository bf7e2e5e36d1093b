/*
 * Exposes BuffTagConfig rows as a record struct over a JsonElement, with four integral columns
 * read on demand through ConfigValue and the same Get and All lookups against GameData as the
 * other config tables.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct BuffTagConfig(JsonElement Row)
{
    public const string TableName = "BuffTagConfig";

    public static ConfigTableInfo Info { get; } = new(TableName, false, false,
    [
        new ConfigFieldInfo("_iAtkAttrID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDefAttrID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iFormula", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
    ]);

    /// <summary>
    /// Like every accessor here, this reads the row again each time it is used.
    /// </summary>
    [ConfigField("_iAtkAttrID")]
    public long AtkAttrId => ConfigValue.Integral(Row, "_iAtkAttrID");

    [ConfigField("_iDefAttrID")]
    public long DefAttrId => ConfigValue.Integral(Row, "_iDefAttrID");

    [ConfigField("_iFormula")]
    public long Formula => ConfigValue.Integral(Row, "_iFormula");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Returns null when GameData has no row for the id.
    /// </summary>
    public static BuffTagConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new BuffTagConfig(row) : null;

    public static IEnumerable<BuffTagConfig> All(GameData data)
        => from row in data.Table(TableName).Values select new BuffTagConfig(row);
}
