/*
 * Typed read-only view over an NpcNormalDropConfig row whose only declared column, _iMapId, is
 * read as a list.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("NpcNormalDropConfig")]
public readonly record struct NpcNormalDropConfig(JsonElement Row)
{
    public const string TableName = "NpcNormalDropConfig";

    [ConfigField("_iMapId")]
    public long[] MapId => ConfigValue.Ints(Row, "_iMapId");

    /// <summary>
    /// No id column is declared, so the id given here serves only as GameData's row key.
    /// </summary>
    public static NpcNormalDropConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new NpcNormalDropConfig(row) : null;

    public static IEnumerable<NpcNormalDropConfig> All(GameData data) => data.Table(TableName).Values.Select(static row => new NpcNormalDropConfig(row));

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[]
    {
        new ConfigFieldInfo("_iMapId", ConfigKind.Ints, false)
    });
}
