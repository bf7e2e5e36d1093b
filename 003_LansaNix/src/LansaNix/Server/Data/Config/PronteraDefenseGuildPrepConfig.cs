/*
 * Reads the Id, Exp and BuffId columns of a PronteraDefenseGuildPrepConfig row straight from its
 * JsonElement. Static helpers find one row by id, wrap every row, or describe the table.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PronteraDefenseGuildPrepConfig")]
public readonly record struct PronteraDefenseGuildPrepConfig(JsonElement Row)
{
    public const string TableName = "PronteraDefenseGuildPrepConfig";

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");
    [ConfigField("_iExp")]
    public long Exp => ConfigValue.Integral(Row, "_iExp");
    [ConfigField("_iBuffId")]
    public long BuffId => ConfigValue.Integral(Row, "_iBuffId");

    /// <summary>
    /// Returns null rather than throwing when GameData has no row under that id, so callers must
    /// handle a missing entry.
    /// </summary>
    public static PronteraDefenseGuildPrepConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PronteraDefenseGuildPrepConfig(row) : null;

    public static IEnumerable<PronteraDefenseGuildPrepConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PronteraDefenseGuildPrepConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new ConfigFieldInfo("_iId", ConfigKind.Integral),
            new ConfigFieldInfo("_iExp", ConfigKind.Integral),
            new ConfigFieldInfo("_iBuffId", ConfigKind.Integral),
        ]
    );
}
