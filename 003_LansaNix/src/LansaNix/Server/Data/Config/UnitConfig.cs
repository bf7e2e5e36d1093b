/*
 * Wraps one UnitConfig JSON row and reads each field from that row through ConfigValue on every
 * property access, since nothing is cached. DamageRadius combines the row's collision fields with
 * an NPC's prefab radius and model ratio to produce a hit radius. Get and All build wrappers from
 * rows held by GameData, and Info repeats the four field names and kinds declared in the
 * attributes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config;

[ConfigTable("UnitConfig")]
public readonly record struct UnitConfig(JsonElement Row) {

    public const string TableName = "UnitConfig";

    [ConfigField("_fSpeed")]    public double Speed         => ConfigValue.Number(Row, "_fSpeed");
    [ConfigField("_iCollisionType")]    public long CollisionType         => ConfigValue.Integral(Row, "_iCollisionType");
    [ConfigField("_kCollisionSize")]    public long[] CollisionSize         => ConfigValue.Ints(Row, "_kCollisionSize");
    [ConfigField("_iBulletBoxShape")]    public long BulletBoxShape         => ConfigValue.Integral(Row, "_iBulletBoxShape");

    /// <summary>
    /// BulletBoxShape wins first, then CollisionType picks the formula; for example type 1 with
    /// CollisionSize [300, 200] and ModelRatio 2 gives 200 * 0.5 * 0.01 * 2 = 2.0, while type 2
    /// with [150] and scale 1 gives 1.5, dropping to 0 when minCircleRadius is 150 or more.
    /// </summary>
    public float DamageRadius(NPCConfig npc, long minCircleRadius) {
        if (BulletBoxShape > 0) {
            return 0;
        }
        // A ModelRatio of zero or below falls back to 1, so the size is never zeroed or flipped in
        // sign.
        double scale = npc.ModelRatio > 0 ? npc.ModelRatio : 1;
        if (CollisionType == 0) {
            // Type 0 uses the NPC's own radius and ignores the scale.
            return npc.PrefabRadius * 0.01f;
        }
        long[] cs = CollisionSize;
        if (cs.Length == 0) {
            return 0;
        }
        if (CollisionType == 1) {
            if (cs.Length >= 2) {
                return (float)(System.Math.Min(cs[0], cs[1]) * 0.5 * 0.01 * scale);
            }
            return 0;
        }
        if (CollisionType != 2 && CollisionType != 3) {
            return 0;
        }
        float circleRadius = (float)(cs[0] * 0.01 * scale);
        return circleRadius <= minCircleRadius * 0.01f ? 0 : circleRadius;
    }

    public static UnitConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new UnitConfig(row) : null;

    public static IEnumerable<UnitConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new UnitConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [
        new ConfigFieldInfo("_fSpeed", ConfigKind.Number, false),
        new ConfigFieldInfo("_iCollisionType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kCollisionSize", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iBulletBoxShape", ConfigKind.Integral, false),
    ]);
}
