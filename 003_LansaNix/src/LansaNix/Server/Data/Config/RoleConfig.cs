using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// One JSON row of this table, read on demand.
/// </summary>
[ConfigTable("RoleConfig")]
public readonly record struct RoleConfig(JsonElement Row)
{
    public const string TableName = "RoleConfig";

    /// <summary>Whether everything in the unit can be picked up at once.</summary>
    [ConfigField("_iPickAble")] public long PickAble => ConfigValue.Integral(Row, "_iPickAble");

    /// <summary>
    /// Returns null when no row with this id exists.
    /// </summary>
    public static RoleConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new RoleConfig(row) : null;

    public static IEnumerable<RoleConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new RoleConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iPickAble", ConfigKind.Integral, false),
    ]);
}
