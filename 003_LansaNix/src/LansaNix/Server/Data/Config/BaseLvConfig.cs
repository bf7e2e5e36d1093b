/*
 * Maps BaseLvConfig rows to a read-only struct with four integral properties, each read from the
 * wrapped JsonElement through ConfigValue.Integral. GameData provides rows to Get by id and to All
 * for the whole table. Info mirrors the same fields as metadata.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
namespace LansaNix.Server.Data.Config;

[ConfigTable("BaseLvConfig")]
public readonly record struct BaseLvConfig(JsonElement Row)
{
    public const string TableName = "BaseLvConfig";

    [ConfigField("_iBaseExp")] public long BaseExp => ConfigValue.Integral(Row, "_iBaseExp");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iPower")] public long Power => ConfigValue.Integral(Row, "_iPower");
    [ConfigField("_iStatusPoint")] public long StatusPoint => ConfigValue.Integral(Row, "_iStatusPoint");

    /// <summary>
    /// The pattern `is { } row` matches only a non-null row, so a missing id yields null rather
    /// than a wrapper.
    /// </summary>
    public static BaseLvConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BaseLvConfig(row) : null;

    public static IEnumerable<BaseLvConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BaseLvConfig(row));

    /// <summary>
    /// These field names must match the ConfigField attributes and the Integral keys above.
    /// Otherwise the metadata and the properties describe different fields.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false, false,
        [
            new ConfigFieldInfo("_iBaseExp", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iPower", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iStatusPoint", ConfigKind.Integral, false)
        ]);
}
