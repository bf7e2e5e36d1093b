/*
 * Wraps one JSON row of the monster attribute table in a typed, read-only struct. Get and All pull
 * rows out of GameData by table name. Each property reads its field from the wrapped element every
 * time it is used, so the struct caches nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct AttriMonsterConfig(JsonElement Row)
{
    public const string TableName = "AttriMonsterConfig";

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [
            new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false),
            new ConfigFieldInfo("_kAttri", ConfigKind.IntRows, false)
        ]);

    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    [ConfigField("_kAttri")]
    public long[][] Attri => ConfigValue.IntRows(Row, "_kAttri");

    public static AttriMonsterConfig? Get(GameData data, long id)
    {
        // When GameData has no row under this id, the result is null rather than a wrapper around
        // a default element.
        return data.Row(TableName, id) is { } row ? new AttriMonsterConfig(row) : null;
    }

    public static IEnumerable<AttriMonsterConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new AttriMonsterConfig(row));
    }
}
