/*
 * Wraps one JSON row of the WorldConfig table as a typed struct, reading decay type and ID from
 * the row on each property access, and fetches rows from GameData by ID or as the whole table.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// World configuration (handles decay types).
/// </summary>
[ConfigTable("WorldConfig")]
public readonly record struct WorldConfig(JsonElement Row)
{
    public const string TableName = "WorldConfig";

    /// <summary>
    /// Lists the same two field keys that the properties below read from the row.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false,
    [
        new ConfigFieldInfo("_iDecayType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
    ]);

    [ConfigField("_iDecayType")] public long DecayType => ConfigValue.Integral(Row, "_iDecayType");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");

    public static WorldConfig? Get(GameData data, long id)
    {
        // Yields null when GameData returns no row for the id, so callers must check before use.
        return data.Row(TableName, id) is { } r ? new WorldConfig(r) : null;
    }

    public static IEnumerable<WorldConfig> All(GameData data)
    {
        // Select is deferred, so rows are wrapped lazily during enumeration, not when All returns.
        return data.Table(TableName).Values.Select(row => new WorldConfig(row));
    }
}
