/*
 * Reads the airwalls from a scene's editor JSON, keyed by numeric id, each reduced to the set of
 * whole-number grid cells its wall points fall in. Read skips any entry whose name is not an
 * integer or that has no wallPoints array. Contains then tests a position by flooring it onto the
 * same cell grid.
 */
using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;
// One airwall reconstructed from a scene's editor JSON.
public sealed record SceneAirWall(
    long Id,
    int GridLevel,
    long GroupId,
    string Name,
    IReadOnlySet<(int X, int Z)> Cells)
{
    public bool Contains(float x, float z)
    {
        // Flooring rather than casting keeps negative coordinates in the right cell: x = -0.5
        // lands in cell -1, where a plain cast would give 0.
        var cell = ((int)MathF.Floor(x), (int)MathF.Floor(z));
        return Cells.Contains(cell);
    }
}

public static class SceneEditorAirWalls
{
    public static IReadOnlyDictionary<long, SceneAirWall> Read(JsonElement sceneEditor)
    {
        var walls = new Dictionary<long, SceneAirWall>();
        if (!sceneEditor.TryGetProperty("m_kAirWalls", out var airWalls)
            || airWalls.ValueKind != JsonValueKind.Object)
        {
            return walls;
        }

        foreach (var wall in airWalls.EnumerateObject())
        {
            if (!long.TryParse(
                wall.Name,
                NumberStyles.Integer,
                CultureInfo.InvariantCulture,
                out var id)
                || !wall.Value.TryGetProperty("wallPoints", out var points)
                || points.ValueKind != JsonValueKind.Array)
            {
                continue;
            }

            var cells = new HashSet<(int X, int Z)>();
            foreach (var point in points.EnumerateArray())
            {
                // Points without a numeric x and z are dropped, and points sharing a cell count
                // once in the set.
                if (point.TryGetProperty("x", out var x)
                    && x.ValueKind == JsonValueKind.Number
                    && point.TryGetProperty("z", out var z)
                    && z.ValueKind == JsonValueKind.Number)
                {
                    cells.Add(((int)MathF.Floor(x.GetSingle()), (int)MathF.Floor(z.GetSingle())));
                }
            }

            // Names that parse to the same id, such as "7" and "07", collide, and the later entry
            // replaces the earlier one.
            walls[id] = new SceneAirWall(
                id,
                (int)GameData.Int(wall.Value, "gridLevel"),
                GameData.Int(wall.Value, "GroupId"),
                wall.Value.TryGetProperty("name", out var name)
                    && name.ValueKind == JsonValueKind.String
                    ? name.GetString() ?? ""
                    : "",
                cells);
        }

        return walls;
    }
}
