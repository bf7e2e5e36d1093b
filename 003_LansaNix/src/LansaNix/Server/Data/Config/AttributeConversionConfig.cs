/*
 * Gives a typed, read-only view of one row of the attribute conversion table. Both of its fields
 * are jagged arrays of doubles, read through ConfigValue.NumberRows. Get looks up a single row by
 * id in GameData, and All wraps every row of the table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct AttributeConversionConfig(JsonElement Row)
{
    public const string TableName = "AttributeConversionConfig";

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [
            new ConfigFieldInfo("_kAttribute1", ConfigKind.NumberRows, false),
            new ConfigFieldInfo("_kAttribute2", ConfigKind.NumberRows, false)
        ]);

    [ConfigField("_kAttribute1")]
    public double[][] Attribute1 => ConfigValue.NumberRows(Row, "_kAttribute1");

    [ConfigField("_kAttribute2")]
    public double[][] Attribute2 => ConfigValue.NumberRows(Row, "_kAttribute2");

    public static AttributeConversionConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new AttributeConversionConfig(row) : null;
    }

    public static IEnumerable<AttributeConversionConfig> All(GameData data)
    {
        // The sequence is lazy: rows are wrapped only as it is enumerated, and each enumeration
        // makes fresh wrappers.
        return data.Table(TableName).Values.Select(row => new AttributeConversionConfig(row));
    }
}
