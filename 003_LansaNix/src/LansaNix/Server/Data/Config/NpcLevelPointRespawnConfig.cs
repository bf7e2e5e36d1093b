#nullable enable

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One row of the game's <c>NpcLevelPointRespawnConfig</c> table: the map and respawn point of an NPC at a given level.</summary>
[ConfigTable(TableName)]
public readonly record struct NpcLevelPointRespawnConfig(JsonElement Row)
{
    /// <summary>
    /// Used by the attribute, by Get and All, and by Info. This table keys rows by _iId, unlike
    /// NPCConfig's _iID, so a shared key name cannot be assumed across tables. The Npcid column
    /// holds NPCConfig ids, and each row ties one NPC level to a map and a respawn point.
    /// </summary>
    public const string TableName = "NpcLevelPointRespawnConfig";

    /// <summary><c>_iId</c> — row id.</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    /// <summary><c>_iLevel</c> — NPC level this row applies to.</summary>
    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    /// <summary><c>_iMapid</c> — map id.</summary>
    [ConfigField("_iMapid")]
    public long Mapid => ConfigValue.Integral(Row, "_iMapid");

    /// <summary><c>_iNpcid</c> — <c>NPCConfig</c> id.</summary>
    [ConfigField("_iNpcid")]
    public long Npcid => ConfigValue.Integral(Row, "_iNpcid");

    /// <summary><c>_iNotGroundBorn</c> — when set, the NPC does not spawn on the ground.</summary>
    [ConfigField("_iNotGroundBorn")]
    public long NotGroundBorn => ConfigValue.Integral(Row, "_iNotGroundBorn");

    /// <summary><c>_iRespawnpointid</c> — respawn point id.</summary>
    [ConfigField("_iRespawnpointid")]
    public long Respawnpointid => ConfigValue.Integral(Row, "_iRespawnpointid");

    /// <summary>Reads the row with <paramref name="id"/> from the loaded <c>NpcLevelPointRespawnConfig</c> table.</summary>
    public static NpcLevelPointRespawnConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new NpcLevelPointRespawnConfig(row) : null;

    /// <summary>Enumerates every row in the loaded <c>NpcLevelPointRespawnConfig</c> table.</summary>
    public static IEnumerable<NpcLevelPointRespawnConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new NpcLevelPointRespawnConfig(row));

    /// <summary>Describes the table and its fields.</summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMapid", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNpcid", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNotGroundBorn", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRespawnpointid", ConfigKind.Integral, false),
    ]);
}
