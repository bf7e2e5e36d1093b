/*
 * Wraps rows of the AdventureGroupCardConfig table around their JSON, reading the single
 * _iDefaultUnlock column through ConfigValue.Integral whenever the property is accessed.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("AdventureGroupCardConfig")]
public readonly record struct AdventureGroupCardConfig(JsonElement Row)
{
    public const string TableName = "AdventureGroupCardConfig";

    [ConfigField("_iDefaultUnlock")]
    public long DefaultUnlock => ConfigValue.Integral(Row, "_iDefaultUnlock");

    /// <summary>
    /// An id with no row gives null, not a default struct, so the nullable result must be checked
    /// before use.
    /// </summary>
    public static AdventureGroupCardConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new AdventureGroupCardConfig(row) : null;

    public static IEnumerable<AdventureGroupCardConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new AdventureGroupCardConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iDefaultUnlock", ConfigKind.Integral, false),
    ]);
}
