/*
 * Wraps an EmoticonTabConfig row whose only column, _iIndex, is read as a long array through
 * ConfigValue.Ints on each access. Get and All find rows in GameData by TableName.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EmoticonTabConfig")]
public readonly record struct EmoticonTabConfig(JsonElement Row)
{
    public const string TableName = "EmoticonTabConfig";
    [ConfigField("_iIndex")] public long[] Index => ConfigValue.Ints(Row, "_iIndex");
    /// <summary>
    /// This table has no id column, so the id passed here serves only as GameData's row key.
    /// </summary>
    public static EmoticonTabConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new EmoticonTabConfig(row) : null;
    public static IEnumerable<EmoticonTabConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EmoticonTabConfig(row));
    public static ConfigTableInfo Info { get; } = new("EmoticonTabConfig", false, false,
        [
            new ConfigFieldInfo("_iIndex", ConfigKind.Ints, false),
        ]);
}
