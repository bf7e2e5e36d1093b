/*
 * Reads scene map link JSON. Key strips a trailing "_sceneeditor" from an entry name, Neighbours
 * collects each entry's numeric m_kFixTravelPoints, and KafraDestinations gathers the numeric keys
 * under Capra. Both readers return an empty collection when the input is not a JSON object.
 */
using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

public static class SceneEditorLinks
{
    /// <summary>
    /// Key matches this suffix case-insensitively, so "Town_SceneEditor" becomes "Town", and names
    /// without it come back unchanged.
    /// </summary>
    private const string Suffix = "_sceneeditor";

    /// <summary>The scene key for a scene editor entry name.</summary>
    public static string Key(string sceneEditorName) =>
        sceneEditorName.EndsWith(Suffix, StringComparison.OrdinalIgnoreCase)
            ? sceneEditorName[..^Suffix.Length]
            : sceneEditorName;

    /// <summary>
    /// Scene keys mapped to the numeric ids listed in their <c>m_kFixTravelPoints</c>.
    /// </summary>
    public static IReadOnlyDictionary<string, long[]> Neighbours(JsonElement mapLinkData)
    {
        // The case-insensitive comparer lets callers look up with any casing. Entry names are
        // stored as they stand, not passed through Key, and names that differ only by case
        // collapse, with the later one kept.
        var byScene = new Dictionary<string, long[]>(StringComparer.OrdinalIgnoreCase);
        if (mapLinkData.ValueKind != JsonValueKind.Object) return byScene;
        foreach (var entry in mapLinkData.EnumerateObject())
        {
            if (entry.Value.ValueKind != JsonValueKind.Object) continue;
            if (!entry.Value.TryGetProperty("m_kFixTravelPoints", out var fix) ||
                fix.ValueKind != JsonValueKind.Array) continue;
            // Non-number elements are dropped, so [3, "x", 7] becomes [3, 7].
            byScene[entry.Name] = fix.EnumerateArray()
                .Where(p => p.ValueKind == JsonValueKind.Number)
                .Select(p => p.GetInt64())
                .ToArray();
        }
        return byScene;
    }

    /// <summary>The numeric keys of the map link data's <c>Capra</c> entry.</summary>
    public static IReadOnlySet<long> KafraDestinations(JsonElement mapLinkData)
    {
        // The set collapses duplicate ids, and non-numeric keys under Capra are skipped.
        var ids = new HashSet<long>();
        if (mapLinkData.ValueKind == JsonValueKind.Object &&
            mapLinkData.TryGetProperty("Capra", out var kafra) &&
            kafra.ValueKind == JsonValueKind.Object)
        {
            foreach (var entry in kafra.EnumerateObject())
                if (long.TryParse(entry.Name, NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out var id)) ids.Add(id);
        }
        return ids;
    }
}
