using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Maps;

/// <summary>A point NPC / portal / interactable the player can find and talk to.</summary>
public sealed record WorldNpc(
    long Uid,
    long SceneEntry,
    WorldNpcKind Kind,
    int NpcId,
    string Name,
    int Camp,
    float X, float Y, float Z, float Face,
    JsonElement Entry = default)
{
    /// <summary>Portal destination (map id + travel point), when this is a portal.</summary>
    public (long Map, int Travel)? Target
    {
        get
        {
            // Non-portals, a missing array, a non-array value or an empty array all give null.
            if (Kind != WorldNpcKind.Portal ||
                !Entry.TryGetProperty("TravelTargetInfoArray", out JsonElement a) ||
                a.ValueKind != JsonValueKind.Array || a.GetArrayLength() <= 0)
            {
                return null;
            }

            // Only the first entry of TravelTargetInfoArray is read; any later entries are
            // ignored. The TravelPointID value is narrowed to int.
            return (GameData.Int(a[0], "MapID"), (int)GameData.Int(a[0], "TravelPointID"));
        }
    }

    /// <summary>Where <see cref="Target"/>-bound players appear, placed near this NPC.</summary>
    public MapPoint Arrival => new(
        X + Float(Entry, "FootholdPos_x"),
        Y + Float(Entry, "FootholdPos_y"),
        Z + Float(Entry, "FootholdPos_z"),
        Float(Entry, "FootholdPosRot"));

    /// <summary>
    /// A missing or non-numeric field reads as 0, so Arrival falls back to this NPC's own position
    /// and a zero facing.
    /// </summary>
    internal static float Float(JsonElement e, string field) =>
        e.TryGetProperty(field, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0;
}
