using LansaNix.Server.Game;

namespace LansaNix.Server.Maps;

/// <summary>One scene's entities, with a spatial grid over their current positions.</summary>
public sealed class MapInstance : IGameTicker
{
    /// Grid cell edge in world units. A downtown around one player is
    /// a few thousand units across, so near-queries touch a few
    /// hundred entities rather than the whole set.
    public const int CellSize = 32;

    /// <summary>
    /// _units keeps insertion order for ticking; _members gives O(1) reference membership; _cells
    /// is the spatial grid. Add and Remove must keep all three in step.
    /// </summary>
    private readonly List<WorldUnit> _units = new();
    private readonly HashSet<WorldUnit> _members = new(ReferenceEqualityComparer.Instance);
    private readonly Dictionary<(int X, int Z), List<WorldUnit>> _cells = new();

    /// Units this scene's viewers are told about in compact form
    /// instead of each frame.
    private readonly List<WorldUnit> _far = new();
    internal IReadOnlyList<WorldUnit> Far => _far;
    internal void AddFar(WorldUnit unit) => _far.Add(unit);

    /// How many game-clock ticks pass between simulations of a
    /// resting map, and between steps of resting units on a busy map.
    internal const int RestingTickEvery = 20;

    private readonly List<WorldUnit> _ticking = new();
    private bool _resting;
    private int _skipped;

    /// Phase of the slower cadence at which resting units on a busy
    /// map still step.
    private int _dormantPhase;

    public MapInstance(long sceneEntry, World world)
    {
        SceneEntry = sceneEntry;
        this.World = world;
    }

    public long SceneEntry { get; }
    public World World { get; }
    public IReadOnlyList<WorldUnit> Units => _units;
    public bool Contains(WorldUnit unit) => _members.Contains(unit);

    /// <summary>
    /// Math.Floor keeps negative coordinates in their own cell: x = -1 gives cell -1, not 0 as a
    /// plain cast would. x = 70 gives cell 2.
    /// </summary>
    private static (int, int) CellOf(float x, float z)
        => ((int)Math.Floor(x / CellSize), (int)Math.Floor(z / CellSize));

    /// <summary>
    /// Adding a unit already present would list it twice in _units and its cell.
    /// </summary>
    internal void Add(WorldUnit unit)
    {
        // A new body is new life in the scene: the map wakes up so
        // whatever it brought along (a hunter walking in) gets
        // simulated, and then decides for itself.
        _resting = false;
        _units.Add(unit);
        _members.Add(unit);
        unit.Cell = CellOf(unit.X, unit.Z);
        // Cells are created lazily and never removed when they empty.
        if (!_cells.TryGetValue(unit.Cell, out var cell)) _cells[unit.Cell] = cell = new List<WorldUnit>();
        cell.Add(unit);
    }

    internal void Remove(WorldUnit unit)
    {
        _units.Remove(unit);
        _members.Remove(unit);
        if (unit.SeenFromAfar) _far.Remove(unit);
        // Uses the stored Cell, not the current position, so a unit moved without a Moved call is
        // still found.
        if (_cells.TryGetValue(unit.Cell, out var cell)) cell.Remove(unit);
    }

    /// Call after a unit's position changes.
    public void Moved(WorldUnit unit)
    {
        var cell = CellOf(unit.X, unit.Z);
        // Most moves stay inside one 32-unit cell and cost nothing.
        if (cell == unit.Cell) return;
        if (_cells.TryGetValue(unit.Cell, out var old)) old.Remove(unit);
        unit.Cell = cell;
        if (!_cells.TryGetValue(cell, out var into)) _cells[cell] = into = new List<WorldUnit>();
        into.Add(unit);
    }

    /// Units within square range r of (x, z).
    public IEnumerable<WorldUnit> Near(float x, float z, float r)
    {
        // Square query over whole cells, so results can lie up to one cell beyond r; callers that
        // need a circle use CollectNear.
        var (x0, z0) = CellOf(x - r, z - r);
        var (x1, z1) = CellOf(x + r, z + r);
        for (int cx = x0; cx <= x1; cx++)
            for (int cz = z0; cz <= z1; cz++)
                if (_cells.TryGetValue((cx, cz), out var cell))
                    foreach (var u in cell) yield return u;
    }

    /// Units strictly within radius r of (x, z), writing into a buffer
    /// owned by the caller. The runtime queries the grid at the 50 ms
    /// heartbeat; allocating a fresh list and LINQ chain for each live
    /// player turns a small server into one with constant full-heap GC.
    /// Callers that write to another list while iterating may use one
    /// buffer here and a second one for their cross-thread handoff.
    public void CollectNear(float x, float z, float r, List<WorldUnit> into)
    {
        // Compares squared distances to avoid a square root; the test is inclusive at exactly r.
        // The buffer is appended to, never cleared here.
        float r2 = r * r;
        var (x0, z0) = CellOf(x - r, z - r);
        var (x1, z1) = CellOf(x + r, z + r);
        for (int cx = x0; cx <= x1; cx++)
        for (int cz = z0; cz <= z1; cz++)
        {
            if (!_cells.TryGetValue((cx, cz), out var cell)) continue;
            foreach (var u in cell)
            {
                float dx = u.X - x, dz = u.Z - z;
                if (dx * dx + dz * dz <= r2) into.Add(u);
            }
        }
    }

    /// Advances the scene's units by one game-clock step; resting units
    /// on a busy map step only at a cadence.
    public void Tick(GameTime time)
    {
        // A map with nobody in it changes nothing anyone can see, so a
        // map that already reached rest is simulated only at a cadence.
        // The first simulation on becoming empty still runs: mobs idle
        // there, and must be able to fall asleep rather than churn forever.
        bool empty = !World.HasPlayers(SceneEntry);
        // Only an empty map that already rested skips; it runs once every RestingTickEvery calls,
        // i.e. every 20th tick.
        if (empty && _resting)
        {
            // The sleep still takes RestingTickEvery ticks to notice
            // that a player is in the map again — a second of lag when
            // a player walks in, which is what the cadence trades away.
            if (++_skipped < RestingTickEvery) return;
        }
        // Reset whenever the map runs, so the next sleep counts a fresh 20 ticks.
        _skipped = 0;

        // Resting units on a busy map step by cadence; on an empty map
        // every unit steps whenever the map is simulated.
        bool due = empty || _dormantPhase == 0;
        // Cycles 0..19; resting units on a busy map step only when it was 0, once in 20 ticks.
        _dormantPhase = (_dormantPhase + 1) % RestingTickEvery;

        // On a busy map this stays false, so the map never enters rest while a player is present.
        bool allResting = empty;

        // Unit behavior may spawn another unit or perform nested outbound
        // packet handoffs. Let those inherited queues grow during the
        // outermost pass without invalidating this enumeration; draining
        // also prevents one caller's snapshot from carrying into the next.
        _ticking.AddRange(_units);
        // Clear in finally so an exception from one unit does not leave a stale snapshot for the
        // next tick.
        try
        {
            foreach (var unit in _ticking)
                // Resting units are skipped only by the cadence:
                // on a due tick (and on an empty map) they step as always.
                if (due || !unit.Resting)
                {
                    unit.Tick(this, time);
                    // Sampled after the unit's own Tick, so a unit that falls asleep this step
                    // counts as resting.
                    if (allResting) allResting = unit.Resting;
                }
        }
        finally
        {
            _ticking.Clear();
        }

        // A unit added during this tick resets _resting in Add, but this assignment may overwrite
        // it.
        _resting = allResting;
    }
}
