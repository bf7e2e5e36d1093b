using System.Collections.Frozen;
using System.Runtime.InteropServices;
using LansaNix.Server.Game;

namespace LansaNix.Server.Maps;

/// <summary>The client's per-map passability bitmap, one or more height
/// layers per cell.</summary>
public sealed class NavGrid
{
    /// <summary>How far a point may sit from the surface it walks on.</summary>
    public const float WalkHeightTolerance = 2;

    private const int HeaderSize = 48;

    private readonly byte[] _data;
    private readonly int _blockSize;
    private readonly int _blocksX;

    public int Width { get; }
    public int Height { get; }

    private NavGrid(byte[] data)
    {
        _data = data;
        // The header fields sit at fixed offsets: width at 20, height at 24, block edge length at
        // 28. Cell data starts after the 48-byte header.
        Width = BitConverter.ToInt32(data, 20);
        Height = BitConverter.ToInt32(data, 24);
        _blockSize = BitConverter.ToInt32(data, 28);
        // Round up, so a partial block at the right edge still gets its own record. Example: width
        // 100 with blocks of 16 gives 7 blocks per row.
        _blocksX = (Width + _blockSize - 1) / _blockSize;
    }

    /// <summary>
    /// Throws on a missing or short file rather than returning null. A file below 32 bytes fails
    /// inside the constructor.
    /// </summary>
    public static NavGrid? Load(string path) => new(File.ReadAllBytes(path));
    public IEnumerable<(bool Passable, float Y)> Layers(float x, float z)
    {
        var cx = (int)MathF.Floor(x);
        var cz = (int)MathF.Floor(z);
        // Cells off the grid yield no layers, so every walk test treats them as impassable.
        if (cx < 0 || cz < 0 || cx >= Width || cz >= Height) yield break;

        var block = cz / _blockSize * _blocksX + cx / _blockSize;
        // Each block record is 16 bytes: cell table offset at +0, extra-layer table offset at +8,
        // extra-layer count at +12.
        var record = HeaderSize + block * 16;
        var cells = BitConverter.ToInt32(_data, record);
        var otherPos = BitConverter.ToInt32(_data, record + 8);
        var otherCount = BitConverter.ToInt32(_data, record + 12);

        // Four bytes per cell, row-major inside the block. The high bit of the first byte marks it
        // passable, and bytes 2 and 3 hold the height in hundredths.
        var cell = cells + ((cz % _blockSize) * _blockSize + cx % _blockSize) * 4;
        yield return ((_data[cell] & 0x80) != 0, BitConverter.ToInt16(_data, cell + 2) * 0.01f);

        // Extra layers for the whole block share one list, so each 8-byte entry is matched to this
        // cell by its x and z at +4 and +6. The base layer is always index 0, which is what gives
        // NavReach keys a stable layer index.
        for (var i = 0; i < otherCount; i++)
        {
            var e = otherPos + i * 8;
            if (BitConverter.ToUInt16(_data, e + 4) == cx && BitConverter.ToUInt16(_data, e + 6) == cz)
            {
                yield return ((_data[e] & 0x80) != 0, BitConverter.ToInt16(_data, e + 2) * 0.01f);
            }
        }
    }

    // Only move-to RESULTS and route steps are graded against the map - never
    // live positions: a server the client has drifted off the map keeps it.

    public bool IsWalkable(float x, float y, float z) => Layers(x, z).Any(l => l.Passable && MathF.Abs(l.Y - y) <= WalkHeightTolerance);

    /// <summary>null when no layer at the cell is passable.</summary>
    public float? WalkHeight(float x, float z, float yHint)
    {
        float? best = null;
        foreach (var (passable, height) in Layers(x, z))
        {
            // Picks the passable layer nearest the hint in height, with no tolerance. Callers that
            // need a real step must check the difference themselves, as Cell and CanWalk do.
            if (passable && (best is null || MathF.Abs(height - yHint) < MathF.Abs(best.Value - yHint)))
            {
                best = height;
            }
        }
        return best;
    }

    public (float X, float Y, float Z)? NearestWalkable(float x, float z, float yHint, int cells = 1)
    {
        // An exact hit returns the original point. Otherwise the result snaps to a neighbouring
        // cell centre.
        if (WalkHeight(x, z, yHint) is { } here)
        {
            return (x, here, z);
        }

        var cx = (int)MathF.Floor(x);
        var cz = (int)MathF.Floor(z);

        (float X, float Y, float Z)? best = null;
        var bestDistance = float.MaxValue;
        // Searches a square of (2 * cells + 1) cells on a side, ranked by flat distance alone. It
        // returns null when none of them has a passable layer.
        for (var i = -cells; i <= cells; i++)
        {
            for (var j = -cells; j <= cells; j++)
            {
                float ox = cx + i + 0.5f, oz = cz + j + 0.5f;
                var distance = (ox - x) * (ox - x) + (oz - z) * (oz - z);
                if (distance < bestDistance && WalkHeight(ox, oz, yHint) is { } y)
                {
                    best = (ox, y, oz);
                    bestDistance = distance;
                }
            }
        }
        return best;
    }

    /// <summary>Plotted distance from <paramref name="ax"/> through the route -
    /// the same sum patrols optimize, so the two agree on what a route costs.</summary>
    public static float RouteLength(float ax, float az, IReadOnlyList<(float X, float Y, float Z)> route)
    {
        float total = 0;
        float px = ax, pz = az;
        foreach (var p in route)
        {
            total += MathF.Sqrt((p.X - px) * (p.X - px) + (p.Z - pz) * (p.Z - pz));
            (px, pz) = (p.X, p.Z);
        }
        return total;
    }

    /// <summary>What a group could possibly reach, by BFS from its seeds over
    /// the walkable layers: a patrol centre is nudged off its waypoint, and
    /// aggro chases past a wall - but never onto a plot the seeds cannot walk
    /// to, which is what strings them against the client's own bitmap.</summary>
    public NavReach Reachable(IEnumerable<(float X, float Y, float Z)> seeds)
    {
        var layers = new HashSet<long>();
        var queue = new Queue<(int X, int Z, float Y)>();
        foreach (var (x, y, z) in seeds)
        {
            // Seeds on no walkable layer are dropped. If every seed is dropped, the result is
            // empty.
            if (Layer(x, y, z) is { } l && layers.Add(NavReach.Key(l.X, l.Z, l.Index, Width)))
            {
                queue.Enqueue((l.X, l.Z, l.Y));
            }
        }
        while (queue.TryDequeue(out var at))
        {
            for (var dx = -1; dx <= 1; dx++)
            {
                for (var dz = -1; dz <= 1; dz++)
                {
                    // Each neighbour is tested against the current layer's height. That is what
                    // keeps a flood along a bridge from falling onto the water beneath it, and the
                    // layer index in the key keeps the two surfaces apart.
                    if (Layer(at.X + dx + 0.5f, at.Y, at.Z + dz + 0.5f) is { } l && layers.Add(NavReach.Key(l.X, l.Z, l.Index, Width)))
                    {
                        queue.Enqueue((l.X, l.Z, l.Y));
                    }
                }
            }
        }
        return new NavReach(this, layers);
    }

    /// <summary>The same walkability test the client runs (_IsWalkable):
    /// the cell's passable layer closest to <paramref name="y"/>, if any
    /// layer's surface is within <see cref="WalkHeightTolerance"/> of it.</summary>
    internal (int X, int Z, int Index, float Y)? Layer(float x, float y, float z)
    {
        (int X, int Z, int Index, float Y)? best = null;
        var index = 0;
        foreach (var (passable, layer) in Layers(x, z))
        {
            // Index counts every layer, passable or not, so it stays the layer's position in
            // Layers and matches its key.
            if (passable && MathF.Abs(layer - y) <= WalkHeightTolerance
                && (best is null || MathF.Abs(layer - y) < MathF.Abs(best.Value.Y - y)))
            {
                best = ((int)MathF.Floor(x), (int)MathF.Floor(z), index, layer);
            }
            index++;
        }
        return best;
    }

    /// <summary>A straight walk, sampled every half cell: each sample must
    /// stand on a passable layer within <see cref="WalkHeightTolerance"/>
    /// of the previous one.</summary>
    public bool CanWalk(float ax, float ay, float az, float bx, float bz)
    {
        var dx = bx - ax;
        var dz = bz - az;
        // One sample per half cell, at least one. Example: a 3-unit walk takes 6 samples.
        var steps = Math.Max(1, (int)MathF.Ceiling(MathF.Sqrt(dx * dx + dz * dz) / 0.5f));
        var y = ay;
        for (var i = 1; i <= steps; i++)
        {
            var t = (float)i / steps;
            if (WalkHeight(ax + dx * t, az + dz * t, y) is not { } h || MathF.Abs(h - y) > WalkHeightTolerance)
            {
                return false;
            }
            // The height reference moves with each sample, so a gentle slope can climb well past
            // the tolerance overall as long as no single half-cell step goes past it.
            y = h;
        }
        return true;
    }

    /// <summary>Straight line between two points, else grid A* around the
    /// walls, else null - and null means HOLD, not go straight. A coast
    /// crossing the void carries entities kilometres off the map, and
    /// every spawn calls ResetAllDamages.
    ///
    /// <paramref name="maxLeg"/> is the widest single straight walk allowed
    /// between consecutive points on the returned route.</summary>
    public List<(float X, float Y, float Z)>? FindPath(
        float ax, float ay, float az, float bx, float bz,
        float maxLeg = float.MaxValue, int maxNodes = 60000)
    {
        var gx = (int)MathF.Floor(bx);
        var gz = (int)MathF.Floor(bz);
        int sx = (int)MathF.Floor(ax), sz = (int)MathF.Floor(az);
        // The goal height comes from the start's height hint, so on stacked layers the goal lands
        // on the surface nearest the start's level.
        if (!Inside(sx, sz) || !Inside(gx, gz) || WalkHeight(bx, bz, ay) is not { } endY)
        {
            return null;
        }
        if (Within(ax, az, bx, bz, maxLeg) && CanWalk(ax, ay, az, bx, bz))
        {
            return [(bx, endY, bz)];
        }

        var start = sz * Width + sx;
        var goal = gz * Width + gx;
        var parent = new Dictionary<int, int> { [start] = -1 };
        var gScore = new Dictionary<int, float> { [start] = 0 };
        var yAt = new Dictionary<int, float> { [start] = ay };
        var closed = new HashSet<int>();
        var open = new PriorityQueue<int, float>();
        open.Enqueue(start, Heuristic(sx, sz, gx, gz));

        while (open.TryDequeue(out var node, out _))
        {
            // The queue can hold duplicate entries for a node. Stale ones are skipped here instead
            // of being removed when a node gets a better score.
            if (!closed.Add(node))
            {
                continue;
            }
            if (node == goal)
            {
                return Pull(ax, ay, az, (bx, endY, bz), goal, parent, yAt, maxLeg);
            }
            // Caps the work done on an unreachable or distant goal. Giving up here returns null,
            // which the callers read as hold.
            if (closed.Count > maxNodes)
            {
                return null;
            }

            var x = node % Width;
            var z = node / Width;
            var score = gScore[node];
            var y = yAt[node];
            for (var ox = -1; ox <= 1; ox++)
            {
                for (var oz = -1; oz <= 1; oz++)
                {
                    if (ox == 0 && oz == 0)
                    {
                        continue;
                    }
                    var diagonal = ox != 0 && oz != 0;
                    // A diagonal needs both of its side cells walkable, so a path never cuts
                    // through the corner of a wall.
                    if (diagonal && (!Cell(x + ox, z, y, out _) || !Cell(x, z + oz, y, out _)))
                    {
                        continue;
                    }
                    if (!Cell(x + ox, z + oz, y, out var height))
                    {
                        continue;
                    }

                    // Nodes are keyed by cell alone, not by layer. Two surfaces in the same cell
                    // share one score.
                    var next = (z + oz) * Width + x + ox;
                    var step = score + (diagonal ? 1.41421356f : 1f);
                    if (closed.Contains(next)
                        || (gScore.TryGetValue(next, out var known) && known <= step))
                    {
                        continue;
                    }
                    gScore[next] = step;
                    parent[next] = node;
                    yAt[next] = height;
                    open.Enqueue(next, step + Heuristic(x + ox, z + oz, gx, gz));
                }
            }
        }
        return null;
    }

    private bool Inside(int x, int z) => x >= 0 && z >= 0 && x < Width && z < Height;

    private static bool Within(float ax, float az, float bx, float bz, float distance)
        => (bx - ax) * (bx - ax) + (bz - az) * (bz - az) <= distance * distance;

    private List<(float X, float Y, float Z)> Pull(
        float ax, float ay, float az, (float X, float Y, float Z) end, int goal,
        Dictionary<int, int> parent, Dictionary<int, float> height, float maxLeg)
    {
        // Reversed from the goal, without the start cell: the funnel starts at
        // the mob, and handing it the cell it stands on reversed the whole path.
        var cells = new List<(float X, float Y, float Z)> { end };
        // Stops before the start cell, whose parent is -1, so the route begins at the first cell
        // after the mob.
        for (var node = parent[goal]; node >= 0 && parent[node] >= 0; node = parent[node])
        {
            // Mid-cell grid entries pulled the path off dead straight exits by
            // up to np.floor's quarter-cell (the OneWays south leg); the walk
            // toward a cell-centre destination is the same either way.
            cells.Add((node % Width + 0.5f, height[node], node / Width + 0.5f));
        }
        cells.Reverse();

        // The native funnel's leash: the walk round a blocked cell only
        // happens while it is needed - the cell-centre staircase A*
        // chooses straightens to its farthest clear target (incl. the
        // true destination) the moment that line is walkable again.
        var result = new List<(float X, float Y, float Z)>();
        var from = (X: ax, Y: ay, Z: az);
        // The mob is 0.33 wide and the final step on to the destination
        // is axis-aligned and short, so a door only 0.32 clear would
        // leave a corner the walk cannot round - snap to the cell centre
        // once, when the start is measurably off it.
        if (!CanWalk(ax, ay, az, cells[0].X, cells[0].Z))
        {
            from = (MathF.Floor(ax) + 0.5f, ay, MathF.Floor(az) + 0.5f);
            result.Add(from);
        }
        var i = 0;
        while (i < cells.Count)
        {
            var far = i;
            // Greedy string-pulling: from the current point, jump to the farthest cell still in a
            // straight walkable line and within maxLeg. The final entry is always the exact
            // destination.
            while (far + 1 < cells.Count
                   && Within(from.X, from.Z, cells[far + 1].X, cells[far + 1].Z, maxLeg)
                   && CanWalk(from.X, from.Y, from.Z, cells[far + 1].X, cells[far + 1].Z))
            {
                far++;
            }
            result.Add(cells[far]);
            from = cells[far];
            i = far + 1;
        }
        return result;
    }

    private static float Heuristic(int x, int z, int gx, int gz)
    {
        var dx = Math.Abs(x - gx);
        var dz = Math.Abs(z - gz);
        // The octile distance matches the step costs of 1 and sqrt 2, so it never overestimates.
        // Example: dx 3, dz 1 gives 3 + 0.414 = 3.414.
        return Math.Max(dx, dz) + 0.41421357f * Math.Min(dx, dz);
    }

    private bool Cell(int x, int z, float y, out float height)
    {
        height = 0;
        if (!Inside(x, z) || WalkHeight(x + 0.5f, z + 0.5f, y) is not { } h || MathF.Abs(h - y) > WalkHeightTolerance)
        {
            return false;
        }
        height = h;
        return true;
    }
}

/// <summary>The cells a group can reach - a route's probes search outward from
/// their anchor, so a goal only a few cells away is fine, and it carries its
/// own height: a cell is not always one walkable surface (bridge over water,
/// deck over sea).</summary>
public sealed class NavReach(NavGrid nav, HashSet<long> layers)
{
    public bool IsEmpty => layers.Count == 0;

    public bool Contains(float x, float y, float z)
        => nav.Layer(x, y, z) is { } l && layers.Contains(Key(l.X, l.Z, l.Index, nav.Width));

    /// <summary>
    /// Packs the cell index with the layer index in the low 8 bits, which assumes fewer than 256
    /// layers per cell.
    /// </summary>
    internal static long Key(int x, int z, int index, int width) => (long)z * width + x << 8 | (uint)index;
}
