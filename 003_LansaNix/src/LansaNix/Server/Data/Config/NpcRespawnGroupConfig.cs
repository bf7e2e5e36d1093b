/*
 * Exposes NpcRespawnGroupConfig rows as typed read-only views. _iByweightnum and _iId are read as
 * single integers and _kNpcgroup as a list, each time a property is used; rows come from GameData
 * through Get or All.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("NpcRespawnGroupConfig")]
public readonly record struct NpcRespawnGroupConfig(JsonElement Row)
{
    public const string TableName = "NpcRespawnGroupConfig";

    [ConfigField("_iByweightnum")]
    public long Byweightnum => ConfigValue.Integral(Row, "_iByweightnum");

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_kNpcgroup")]
    public long[] Npcgroup => ConfigValue.Ints(Row, "_kNpcgroup");

    public static NpcRespawnGroupConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new NpcRespawnGroupConfig(row) : null;

    public static IEnumerable<NpcRespawnGroupConfig> All(GameData data) => data.Table(TableName).Values.Select(static row => new NpcRespawnGroupConfig(row));

    /// <summary>
    /// Info must keep the same column names and kinds as the accessors; a rename in only one place
    /// leaves them describing different columns.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[]
    {
        new ConfigFieldInfo("_iByweightnum", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kNpcgroup", ConfigKind.Ints, false)
    });
}
