/*
 * Wraps one NpcLevelRegionRespawnConfig row as a typed read-only view. Each property reads its
 * column from Row through ConfigValue every time it is used, so no value is cached. Get and All
 * find rows through GameData by TableName, and Info lists the same five columns.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("NpcLevelRegionRespawnConfig")]
public readonly record struct NpcLevelRegionRespawnConfig(JsonElement Row)
{
    public const string TableName = "NpcLevelRegionRespawnConfig";

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    [ConfigField("_iMapid")]
    public long Mapid => ConfigValue.Integral(Row, "_iMapid");

    /// <summary>
    /// Unlike the other columns here, _iNpcrespawngroup is read as a list through Ints, matching
    /// its Ints kind in Info.
    /// </summary>
    [ConfigField("_iNpcrespawngroup")]
    public long[] Npcrespawngroup => ConfigValue.Ints(Row, "_iNpcrespawngroup");

    [ConfigField("_iRespawnregionid")]
    public long Respawnregionid => ConfigValue.Integral(Row, "_iRespawnregionid");

    /// <summary>
    /// The `{ } row` pattern matches only a non-null result, so when GameData.Row yields null, Get
    /// returns null instead of a wrapper.
    /// </summary>
    public static NpcLevelRegionRespawnConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new NpcLevelRegionRespawnConfig(row) : null;

    public static IEnumerable<NpcLevelRegionRespawnConfig> All(GameData data) => data.Table(TableName).Values.Select(static row => new NpcLevelRegionRespawnConfig(row));

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[]
    {
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMapid", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNpcrespawngroup", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iRespawnregionid", ConfigKind.Integral, false)
    });
}
