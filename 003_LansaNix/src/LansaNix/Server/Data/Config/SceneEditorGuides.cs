/*
 * Reads route point lists out of a scene editor JSON object: guide routes under m_kGuidePoints and
 * patrol routes under kPatrolList. Each is returned as a dictionary from route id to its ordered
 * x, y, z points. Every public method returns an empty result when its top-level node is missing
 * or of the wrong kind. RouteIds applies the same id and two-point checks as Paths but not the
 * per-point coordinate check, so it can list ids that Paths leaves out.
 */
using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

public static class SceneEditorGuides
{
    /// <summary>
    /// HasCoordinates requires all three names, while Component is called once per axis with the
    /// same names.
    /// </summary>
    private static readonly string[] Axes = { "x", "y", "z" };

    /// <summary>
    /// Guide routes the map ships, keyed by route id -- the numeric keys of the
    /// scene editor's <c>m_kGuidePoints</c>. Only routes of at least two points, each
    /// with numeric coordinates, are kept.
    /// </summary>
    public static IReadOnlyDictionary<long, IReadOnlyList<(float X, float Y, float Z)>> Paths(
        JsonElement sceneEditor)
    {
        var routes = new Dictionary<long, IReadOnlyList<(float X, float Y, float Z)>>();
        if (!sceneEditor.TryGetProperty("m_kGuidePoints", out var guides) ||
            guides.ValueKind != JsonValueKind.Object)
            return routes;

        foreach (var guide in guides.EnumerateObject())
        {
            // Guide keys are route ids in text form, so "12" becomes id 12 and a key such as
            // "start" is skipped.
            if (!long.TryParse(guide.Name, NumberStyles.Integer,
                    CultureInfo.InvariantCulture, out var id)) continue;
            // A route is dropped whole if any point lacks a numeric x, y or z. For example, a
            // two-point list whose second point has "z": "1" is skipped rather than zero-filled.
            if (!guide.Value.TryGetProperty("pointList", out var points) ||
                points.ValueKind != JsonValueKind.Array ||
                points.GetArrayLength() < 2 ||
                !points.EnumerateArray().All(HasCoordinates))
                continue;
            // Because HasCoordinates has already passed, Component's 0f fallback cannot apply
            // here. Keys such as "12" and "012" parse to the same id, and the later one overwrites
            // the earlier.
            routes[id] = [.. points.EnumerateArray()
                .Select(p => (X: Component(p, "x"), Y: Component(p, "y"), Z: Component(p, "z")))];
        }
        return routes;
    }

    /// <summary>
    /// The patrol paths (<c>kPatrolList</c>), keyed by route id.
    /// </summary>
    public static IReadOnlyDictionary<long, IReadOnlyList<(float X, float Y, float Z)>> Patrols(
        JsonElement sceneEditor)
    {
        var routes = new Dictionary<long, IReadOnlyList<(float X, float Y, float Z)>>();
        if (!sceneEditor.TryGetProperty("kPatrolList", out var list) ||
            list.ValueKind != JsonValueKind.Array)
            return routes;

        foreach (var row in list.EnumerateArray())
        {
            // Unlike Paths, the id must be a JSON integer for GetInt64, and each point is read by
            // position as an [x, y, z] array without shape checks. A later row with the same id
            // replaces an earlier one.
            if (!row.TryGetProperty("id", out var id) ||
                !row.TryGetProperty("pathPoints", out var points) ||
                points.ValueKind != JsonValueKind.Array ||
                points.GetArrayLength() < 2)
                continue;
            routes[id.GetInt64()] = [.. points.EnumerateArray()
                .Select(p => (X: p[0].GetSingle(), Y: p[1].GetSingle(), Z: p[2].GetSingle()))];
        }
        return routes;
    }

    /// <summary>
    /// A coordinate given as a string, such as "1.5", fails this check.
    /// </summary>
    private static bool HasCoordinates(JsonElement point) =>
        Axes.All(n => point.TryGetProperty(n, out var value) &&
                      value.ValueKind == JsonValueKind.Number);

    /// <summary>
    /// Returns 0f for a missing or non-numeric axis.
    /// </summary>
    private static float Component(JsonElement point, string name) =>
        point.TryGetProperty(name, out var value) &&
        value.ValueKind == JsonValueKind.Number
            ? value.GetSingle()
            : 0f;

    /// <summary>
    /// Guide route ids the map ships, sorted. Only routes with enough points to
    /// be walked along count; point-sized guides carry nothing to follow.
    /// </summary>
    public static IReadOnlyList<long> RouteIds(JsonElement sceneEditor)
    {
        if (!sceneEditor.TryGetProperty("m_kGuidePoints", out var guides) ||
            guides.ValueKind != JsonValueKind.Object)
            return Array.Empty<long>();

        var ids = new List<long>();
        foreach (var guide in guides.EnumerateObject())
        {
            if (!long.TryParse(guide.Name, NumberStyles.Integer,
                    CultureInfo.InvariantCulture, out var id)) continue;
            if (!guide.Value.TryGetProperty("pointList", out var points)
                || points.ValueKind != JsonValueKind.Array || points.GetArrayLength() < 2)
                continue;
            ids.Add(id);
        }
        // Sorting gives callers an ascending order that does not depend on JSON property order,
        // which the dictionary from Paths does not guarantee.
        ids.Sort();
        return ids;
    }
}
