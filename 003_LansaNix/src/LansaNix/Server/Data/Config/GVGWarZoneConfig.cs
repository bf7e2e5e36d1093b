/*
 * Exposes one GVG war zone row as typed properties read lazily from the wrapped JSON. Get and All
 * fetch rows from GameData, and Info describes the keys and their kinds.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>GVGWarZoneConfig — GVG war zone metadata (dungeon, map, zone type, display name).</summary>
[ConfigTable(TableName)]
public readonly record struct GVGWarZoneConfig(JsonElement Row)
{
    public const string TableName = "GVGWarZoneConfig";

    [ConfigField("_iBelongID")] public long BelongId => ConfigValue.Integral(Row, "_iBelongID");
    [ConfigField("_iDungeonID")] public long DungeonId => ConfigValue.Integral(Row, "_iDungeonID");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    [ConfigField("_iMapID")] public long MapId => ConfigValue.Integral(Row, "_iMapID");
    /// <summary>
    /// Name comes back as an unconverted, nullable JsonElement through ConfigValue.Raw, listed as
    /// ConfigKind.Raw, so callers decide how to read its contents.
    /// </summary>
    [ConfigField("_iName")] public JsonElement? Name => ConfigValue.Raw(Row, "_iName");

    /// <summary>
    /// Yields null, not a wrapper, when GameData has no row for id.
    /// </summary>
    public static GVGWarZoneConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new GVGWarZoneConfig(row) : null;
    public static IEnumerable<GVGWarZoneConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new GVGWarZoneConfig(row));

    /// <summary>
    /// The field entries follow the same order as the properties above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iBelongID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDungeonID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMapID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iName", ConfigKind.Raw, false),
    ]);
}
