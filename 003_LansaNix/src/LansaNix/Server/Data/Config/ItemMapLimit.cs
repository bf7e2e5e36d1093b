using System.Text.Json;
namespace LansaNix.Server.Data.Config;

// Whether a map or dungeon would let an item through to the player. The
// scene row's _iLimitType forbids or allows the listed kinds of item;
// the map and dungeon tables' columns line up one for one, so the same
// check serves both.
internal static class ItemMapLimit
{
    // _iLimitType's two limiting values; any other value limits nothing.
    private const long ForbidsListed = 1;

    /// <summary>
    /// With AllowsOnlyListed, an item that matches no entry is refused.
    /// </summary>
    private const long AllowsOnlyListed = 2;

    // The scene id's range decides which table the scene row comes from.
    private static JsonElement? SceneRow(GameData data, long scene) => scene switch
    {
        >= 1_000_001 and <= 9_999_999 => data.Row("DungeonConfig", scene),
        >= 1 and <= 99_999 => data.Row("MapConfig", scene),
        _ => null,
    };

    public static bool Allows(GameData data, long scene, JsonElement item)
    {
        // An unknown scene, or an id out of range, allows every item.
        if (SceneRow(data, scene) is not { } map)
            return true;

        var limit = GameData.Int(map, "_iLimitType");
        // A limiting type whose item list is missing allows everything, even AllowsOnlyListed.
        if (limit is not (ForbidsListed or AllowsOnlyListed)
            || !map.TryGetProperty("_kLimitItem", out var list))
        {
            return true;
        }

        var rule = new ItemConfig(item);
        // An entry of kind 1 matches on the item's Type and one of kind 2 on its SubType. Other
        // kinds and malformed entries never match. If the list is not an array, nothing is listed.
        var listed = list.ValueKind == JsonValueKind.Array
            && list.EnumerateArray().Any(entry =>
                entry.ValueKind == JsonValueKind.Array
                && entry.GetArrayLength() >= 2
                && GameData.Number(entry[0]) is { } kind
                && GameData.Number(entry[1]) is { } value
                && (kind == 1 ? value == rule.Type : kind == 2 && value == rule.SubType));

        return limit == ForbidsListed ? !listed : listed;
    }
}
