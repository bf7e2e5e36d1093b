/*
 * Typed view over one DungeonQuestConfig row, exposing three integer fields that are read from the
 * JSON on each access. It offers the same id lookup, full-table wrapping and field description as
 * the other config structs.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct DungeonQuestConfig(JsonElement Row)
{
    public const string TableName = "DungeonQuestConfig";
    [ConfigField("_iDungeonID")] public long DungeonId => ConfigValue.Integral(Row, "_iDungeonID");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iQuestID")] public long QuestId => ConfigValue.Integral(Row, "_iQuestID");
    /// <summary>
    /// Gives null when the table has no row for the id.
    /// </summary>
    public static DungeonQuestConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new DungeonQuestConfig(row) : null;
    public static IEnumerable<DungeonQuestConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new DungeonQuestConfig(row));
    /// <summary>
    /// Must list the same three keys and kinds as the properties above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iDungeonID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iQuestID", ConfigKind.Integral, false)
    ]);
}
