/*
 * Read-only view of one GVG land activity row: award, NPC, owner range and respawn values are
 * pulled from the wrapped JSON by key on each property access. Get and All fetch rows from
 * GameData under TableName, and Info lists the same keys with their kinds.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>GVGLandActivityConfig — GVG land activity points: awards, NPC, owner range and respawn cooldown.</summary>
[ConfigTable(TableName)]
public readonly record struct GVGLandActivityConfig(JsonElement Row)
{
    public const string TableName = "GVGLandActivityConfig";

    /// <summary>
    /// No property reads an "_iID" key, so the id given to Get is matched by GameData's row lookup
    /// rather than by any field exposed here.
    /// </summary>
    [ConfigField("_iAward")] public long Award => ConfigValue.Integral(Row, "_iAward");
    [ConfigField("_iExtraAward")] public long ExtraAward => ConfigValue.Integral(Row, "_iExtraAward");
    [ConfigField("_iGamePlayType")] public long GamePlayType => ConfigValue.Integral(Row, "_iGamePlayType");
    [ConfigField("_iMapResourceID")] public long MapResourceId => ConfigValue.Integral(Row, "_iMapResourceID");
    /// <summary>
    /// The key is spelled "_iNPCid", unlike "_iNPCID" in the cannon table; the attribute, the
    /// getter and Info all use this spelling.
    /// </summary>
    [ConfigField("_iNPCid")] public long NPCid => ConfigValue.Integral(Row, "_iNPCid");
    [ConfigField("_iOwnerRange")] public long OwnerRange => ConfigValue.Integral(Row, "_iOwnerRange");
    [ConfigField("_iPointID")] public long PointId => ConfigValue.Integral(Row, "_iPointID");
    [ConfigField("_iRespawnCD")] public long RespawnCD => ConfigValue.Integral(Row, "_iRespawnCD");
    [ConfigField("_iRestrictId")] public long RestrictId => ConfigValue.Integral(Row, "_iRestrictId");

    /// <summary>
    /// Null when no row exists for id; All is deferred through Select and wraps the rows anew each
    /// time it is enumerated.
    /// </summary>
    public static GVGLandActivityConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new GVGLandActivityConfig(row) : null;
    public static IEnumerable<GVGLandActivityConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new GVGLandActivityConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iExtraAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iGamePlayType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMapResourceID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNPCid", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iOwnerRange", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPointID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRespawnCD", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRestrictId", ConfigKind.Integral, false),
    ]);
}
