using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Maps;

public sealed record MapRegion(
    long Id, float X, float Y, float Z, float Width, float Length, string Actions, int Shape = 2,
    float Direction = 0f)
{
    public bool Contains(float x, float z)
    {
        float dx = x - X;
        float dz = z - Z;
        if (Shape == 1)
        {
            // Shape 1 is a circle whose radius is Length; Width is ignored and the boundary itself
            // counts as outside.
            return dx * dx + dz * dz < Length * Length;
        }
        // Rotating the offset by minus Direction puts it in the region's own frame, where Length
        // runs along local and Width across.
        double degree = -Direction * Math.PI / 180.0;
        double local = dx * Math.Cos(degree) + dz * Math.Sin(degree);
        double across = -dx * Math.Sin(degree) + dz * Math.Cos(degree);
        return Math.Abs(local) < Length / 2f && Math.Abs(across) < Width / 2f;
    }
}

public sealed record GatheringSpawnPoint(
    int Id, int GroupId, int RefreshId, MapPoint Position, IReadOnlyList<(int EntryId, int Weight)> Candidates,
    int MinimumPopulation, int TargetPopulation, int RefreshParameter);

public sealed class MapWorld
{
    private const float SunkTolerance = 0.3f;

    public required long SceneEntry { get; init; }

    /// <summary>Where a fresh character lands — the scene's own born point.</summary>
    public MapPoint? Born { get; init; }
    public MapPoint? Revive { get; init; }
    /// <summary>NPC placements from SceneNpc_&lt;scene&gt;.cfg — portals, Kafras.</summary>
    public IReadOnlyList<WorldNpc> Npcs { get; init; } = Array.Empty<WorldNpc>();
    public WorldNpc? Portal(int travelPointId) => Npcs.FirstOrDefault(
        n => n.Kind == WorldNpcKind.Portal && GameData.Int(n.Entry, "TravelPointID") == travelPointId);

    /// <summary>Where a Kafra delivers you — her own stand-in spot, moved onto
    /// standable ground.</summary>
    public MapPoint? KafraArrival => Npcs.FirstOrDefault(n => n.Kind == WorldNpcKind.Kafra
        && n.Entry.TryGetProperty("IsKaPuLaPos", out var f) && f.ValueKind == System.Text.Json.JsonValueKind.True)
        ?.Arrival is { } arrival ? Standable(arrival) : null;

    public NavGrid? Nav { get; init; }

    /// <summary>Pulls a point onto the ground of the nav mesh. The XZ the point
    /// carries is kept as it is: this only corrects the height, where the nav mesh
    /// has ground.</summary>
    public MapPoint Grounded(MapPoint p) => Nav?.WalkHeight(p.X, p.Z, p.Y) is { } y ? p with { Y = y } : p;
    /// <summary>Points whose authored height is kept as it is, whatever ground the
    /// nav mesh finds under them.</summary>
    internal HashSet<long> OffGroundPoints { get; init; } = [];

    /// <summary>
    /// The NPC's authored height is kept when the point is marked off-ground, when there is no
    /// ground under it, or when the ground is no more than 0.3 above it; only a point sunk deeper
    /// is lifted.
    /// </summary>
    internal float RaisedGroundNpcHeight(long pointId, float x, float y, float z)
        => OffGroundPoints.Contains(pointId)
           || Nav?.WalkHeight(x, z, y) is not { } ground
           || ground - y <= SunkTolerance
            ? y
            : ground;

    /// <summary>Whether a spot is somewhere a character can stand on the nav mesh.
    /// With nothing loaded every spot counts as walkable.</summary>
    public bool IsWalkable(float x, float y, float z) => Nav?.IsWalkable(x, y, z) ?? true;

    /// <summary>Ready to send: the spot itself, or the spot at the ground height
    /// close below or above it — and when the spot is off the ground altogether,
    /// the nearest walkable cell within the radius.</summary>
    public MapPoint Standable(MapPoint p, int radius = 8)
    {
        // With no nav mesh loaded there is nothing to test against, so the point goes back
        // unchanged, matching IsWalkable treating every spot as walkable.
        if (Nav is not { } g || g.IsWalkable(p.X, p.Y, p.Z))
        {
            return p;
        }
        // A spot off the mesh but within 2 units of ground directly under or over it only has its
        // height corrected, keeping the authored XZ.
        if (g.WalkHeight(p.X, p.Z, p.Y) is { } onThere && MathF.Abs(onThere - p.Y) <= 2f)
        {
            return p with { Y = onThere };
        }
        int cx = (int)MathF.Floor(p.X), cz = (int)MathF.Floor(p.Z);

        // Rings grow one cell at a time and the first ring that yields any ground wins, so a
        // nearer ring always beats a farther one even when a farther cell has a closer height.
        for (int r = 1; r <= radius; r++)
        {
            MapPoint? best = null;
            float bestDist = float.MaxValue;
            for (int dx = -r; dx <= r; dx++)
            {
                for (int dz = -r; dz <= r; dz++)
                {
                    // Only cells on the edge of the square of half-width r are tested; the inner
                    // cells were covered by earlier rings. With r = 2 that is 16 of the 25 cells.
                    if (Math.Max(Math.Abs(dx), Math.Abs(dz)) != r)
                    {
                        continue;
                    }
                    // Candidates sit at cell centres: for p.X = 10.3 and dx = 1 the tested X is
                    // 11.5.
                    float sx = cx + dx + 0.5f, sz = cz + dz + 0.5f;
                    if (g.WalkHeight(sx, sz, p.Y) is not { } sy)
                    {
                        continue;
                    }
                    // Squared distance includes height, so within one ring a cell on ground near
                    // the point's level beats one on a floor above or below.
                    float d = (sx - p.X) * (sx - p.X) + (sz - p.Z) * (sz - p.Z) + (sy - p.Y) * (sy - p.Y);
                    if (d < bestDist)
                    {
                        bestDist = d;
                        best = p with { X = sx, Y = sy, Z = sz };
                    }
                }
            }
            if (best is not null)
            {
                return best.Value;
            }
        }
        // When no ground turns up within the radius the original point is returned, so the result
        // can still be off the mesh.
        return p;
    }

    /// <summary>The places a kept NPC's rove may end: the authored walkable points,
    /// narrowed, once warmed, to those reachable from the scene's born and revive
    /// points and its portal and Kafra arrivals.</summary>
    public IReadOnlyList<MapPoint> RandomSpots => _randomSpots ?? WalkableSpots;

    private volatile IReadOnlyList<MapPoint>? _randomSpots;

    /// <summary>
    /// Built lazily without a lock, so two threads racing can each build the list; both results
    /// hold the same points.
    /// </summary>
    private IReadOnlyList<MapPoint> WalkableSpots => _walkableSpots ?? (_walkableSpots = [
        ..Points.Values
            .Concat(SpawnGroups.SelectMany(g => g.Points).Select(p => new MapPoint(p.X, p.Y, p.Z, p.Face)))
            .Select(Grounded)
            .Where(p => IsWalkable(p.X, p.Y, p.Z))]);

    public Task<IReadOnlyList<MapPoint>> WarmRandomSpots()
    {
        lock (_warmSync)
        {
            // The first call starts the pass and every later call gets the same task; RandomSpots
            // serves WalkableSpots until the task stores its result.
            return _warming ??= Task.Run(() => _randomSpots = FindRandomSpots());
        }
    }

    // One warm pass per world: a second caller waits on the first pass rather than
    // starting its own.
    private readonly object _warmSync = new();
    private IReadOnlyList<MapPoint>? _walkableSpots;
    private Task<IReadOnlyList<MapPoint>>? _warming;

    private IReadOnlyList<MapPoint> FindRandomSpots()
    {
        IReadOnlyList<MapPoint> points = WalkableSpots;
        if (Nav is not { } nav)
        {
            return points;
        }
        IEnumerable<MapPoint> foothold = new MapPoint?[] { Born, Revive }.OfType<MapPoint>()
            .Concat(Npcs.Where(n => n.Kind is WorldNpcKind.Portal or WorldNpcKind.Kafra)
                .Select(n => n.Arrival))
            .Select(Grounded);
        var reach = nav.Reachable(foothold.Select(p => (p.X, p.Y, p.Z)));
        // When nothing is reachable from any foothold, all walkable spots are kept rather than
        // leaving roving NPCs with no target.
        return reach.IsEmpty ? points : [.. points.Where(p => reach.Contains(p.X, p.Y, p.Z))];
    }

    public IReadOnlyDictionary<long, MapPoint> Points { get; init; } = new Dictionary<long, MapPoint>();
    public IReadOnlyList<SpawnGroup> SpawnGroups { get; init; } = Array.Empty<SpawnGroup>();
    public IReadOnlyList<GatheringSpawnPoint> GatheringPoints { get; init; } = Array.Empty<GatheringSpawnPoint>();
    public IReadOnlyDictionary<long, MapRegion> Regions { get; init; } = new Dictionary<long, MapRegion>();
    /// <summary>Air walls keyed by their global id.</summary>
    public IReadOnlyDictionary<long, SceneAirWall> AirWalls { get; init; } = new Dictionary<long, SceneAirWall>();
    public IReadOnlyList<long> GuideRoutes { get; init; } = Array.Empty<long>();
    /// <summary>Authored ground route points by route id, in order.</summary>
    public IReadOnlyDictionary<long, IReadOnlyList<(float X, float Y, float Z)>> GuidePaths { get; init; }
        = new Dictionary<long, IReadOnlyList<(float X, float Y, float Z)>>();
    /// <summary>Scripted NPC waypoint paths by RouteID, in authored order.</summary>
    public IReadOnlyDictionary<long, IReadOnlyList<(float X, float Y, float Z)>> PatrolPaths { get; init; }
        = new Dictionary<long, IReadOnlyList<(float X, float Y, float Z)>>();
    public IReadOnlyList<SceneGroup> SceneGroups { get; init; } = Array.Empty<SceneGroup>();
    /// <summary>The living creatures the client's level definition places in a dungeon
    /// scene, grouped by SpawnGroupID. See SceneGroup.</summary>
    public IReadOnlyDictionary<int, IReadOnlyList<SpawnPoint>> DungeonGroups { get; init; } = new Dictionary<int, IReadOnlyList<SpawnPoint>>();
}
