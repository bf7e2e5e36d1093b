/*
 * Tracks which players and world units each session can see inside a scene, and sends the enter,
 * leave, move, turn and pet notifications that keep clients in step. Sessions are bucketed into
 * square grid cells per scene, so neighbour searches scan only the nine cells around a point. The
 * Visible/Observers pairs form a capped, mutual view mesh guarded by one monitor lock, while units
 * use their own per-unit gates and Viewers sets. Each public session operation first takes a
 * per-scene dispatch gate, changes the mesh inside the lock, and collects notifications to send
 * after the lock is dropped. A ticker spreads rebalancing over slots so nearer players can replace
 * far ones in a full view.
 */
using System.Net.Sockets;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Game;
using Romsg;

namespace LansaNix.Server.Maps;

/// <summary>
/// Callers hold a per-scene dispatch gate for the session operations, and `_sync` for every read or
/// write of the session mesh and grid dictionaries.
/// </summary>
public sealed class World
{
    /// <summary>
    /// Receives every outgoing enter, leave, move, turn and unit-change notification that this
    /// class produces.
    /// </summary>
    private IAoiSink _sink;
    /// <summary>
    /// Runs the per-scene map instances and the rebalancer as tickers, and runs detached background
    /// work.
    /// </summary>
    private GameLoop _loop;
    private ILogger<World> _log;

    public World(IAoiSink sink, GameLoop loop, ILogger<World> log)
    {
        _sink = sink;
        _loop = loop;
        _log = log;
        _scenes = new Dictionary<long, List<GameSession>>();
        _grids = new Dictionary<long, Dictionary<(int, int), List<GameSession>>>();
        _cells = new Dictionary<GameSession, (long, int, int)>();
        _maps = new Dictionary<long, MapInstance>();
        _sync = new object();
        _dispatch = new Dictionary<long, SceneDispatch>();
        UnitEntered = new List<Func<GameSession, WorldUnit, Task>>();
        PlayerEntered = new List<Func<GameSession, GameSession, Task>>();
        UnitRemoved = new List<Func<WorldUnit, Task>>();
    }

    /// <summary>
    /// Hands a named async job to the game loop, so it runs outside the ticker that started it.
    /// </summary>
    internal void TrackDetached(string name, Func<Task> work) => _loop.TrackRuntimeDetached(name, work);

    /// <summary>
    /// Scene id to the sessions placed in that scene. A session's presence in these lists is what
    /// "placed" means to RemoveLocked, ReplayViewCoreAsync and SetPetCoreAsync.
    /// </summary>
    private readonly Dictionary<long, List<GameSession>> _scenes;

    /// <summary>
    /// Scene id to grid cell to the sessions whose position falls in that cell. Empty cells and
    /// empty scenes are removed by Unindex, so a missing key means no indexed players there.
    /// </summary>
    private readonly Dictionary<long, Dictionary<(int X, int Z), List<GameSession>>> _grids;

    /// <summary>
    /// Reverse index of `_grids`: the scene and cell each indexed session is filed under.
    /// Membership here is the test for "still in the mesh" in several methods.
    /// </summary>
    private readonly Dictionary<GameSession, (long Scene, int X, int Z)> _cells;

    /// <summary>
    /// One map instance per scene, created on first use by Map and registered with the game loop.
    /// </summary>
    private readonly Dictionary<long, MapInstance> _maps;

    /// <summary>
    /// Guards `_scenes`, `_grids`, `_cells`, `_dispatch` and every Visible/Observers/pet Viewers
    /// change made by this class.
    /// </summary>
    private readonly object _sync;

    /// <summary>
    /// Per-scene dispatch state. Its gate lets only one mesh operation at a time run in a scene,
    /// and its scratch lists are reused by that holder.
    /// </summary>
    private readonly Dictionary<long, SceneDispatch> _dispatch;

    /// <summary>
    /// A candidate must be at least this much nearer than the held subject it would replace, which
    /// stops two near-equal players from swapping back and forth.
    /// </summary>
    internal const float RebalanceMargin = 5f;

    /// <summary>
    /// Caps how many replacements one viewer can get in a single rebalance pass.
    /// </summary>
    internal const int RebalanceSwapsPerPass = 10;

    /// <summary>
    /// Sessions are split by Key modulo this count, so each tick's pass looks at roughly a
    /// twentieth of them.
    /// </summary>
    private const int RebalanceSlots = 20;

    /// <summary>
    /// Set once the Rebalancer has been added to the loop, so the first join registers it and later
    /// joins do not add more.
    /// </summary>
    private bool _rebalancing;

    /// <summary>
    /// True while a detached rebalance pass is in flight; ticks that arrive during it skip starting
    /// another.
    /// </summary>
    private bool _rebalanceRunning;

    /// <summary>
    /// Slot the next tick will rebalance. It cycles 0..19 and advances even when a tick is skipped,
    /// so a skipped slot waits a full cycle.
    /// </summary>
    private int _rebalanceSlot;

    /// <summary>
    /// Game-loop ticker that runs one slot of rebalancing per tick in the background. With 20
    /// slots, a session whose Key is 43 is handled on slot 3.
    /// </summary>
    private sealed class Rebalancer(World world) : IGameTicker
    {
        public void Tick(GameTime time)
        {
            var slot = world._rebalanceSlot;
            // The slot is captured before advancing so the lambda below filters on this tick's
            // slot, not on a later value.
            world._rebalanceSlot = (slot + 1) % RebalanceSlots;
            if (world._rebalanceRunning)
            {
                return;
            }

            world._rebalanceRunning = true;
            world.TrackDetached("aoi rebalance", async () =>
            {
                try
                {
                    // Key is cast to ulong before the modulo, so a negative id still maps into
                    // 0..19 instead of giving a negative remainder that never matches.
                    await world.RebalanceAsync(s => (int)((ulong)Key(s) % RebalanceSlots) == slot);
                }
                finally
                {
                    // Cleared in finally so a failed pass does not block all later ones.
                    world._rebalanceRunning = false;
                }
            });
        }
    }

    /// <summary>
    /// Per-scene serialisation point; the three lists are scratch buffers reused by MoveCoreAsync
    /// and are valid only while Gate is held.
    /// </summary>
    private sealed class SceneDispatch
    {
        public readonly SemaphoreSlim Gate = new(1, 1);

        public readonly List<(GameSession Viewer, GameSession Subject, Change)> MoveWork = [];

        public readonly List<GameSession> MoveEdges = [];

        public readonly List<GameSession> MoveMovers = [];
    }

    /// <summary>
    /// Gates held by one operation: the scene it works in and, for a scene change, the scene it is
    /// coming from. Release frees both.
    /// </summary>
    private readonly struct DispatchHold
    {
        private readonly SceneDispatch _first;

        private readonly SceneDispatch _second;

        public DispatchHold(SceneDispatch dispatch, SceneDispatch other)
        {
            _first = dispatch;
            _second = other;
        }

        public SceneDispatch Dispatch => _first;

        public void Release()
        {
            // The second gate may be null when only one scene is involved.
            _second?.Gate.Release();
            _first.Gate.Release();
        }
    }

    /// <summary>
    /// Handlers run after a unit becomes visible to a player; AfterUnitEnteredAsync runs them one
    /// by one and stops once that view no longer holds.
    /// </summary>
    public List<Func<GameSession, WorldUnit, Task>> UnitEntered { get; }

    /// <summary>
    /// Handlers run from EnterPlayerAsync for every viewer/subject pair that becomes visible, each
    /// wrapped in Safe.
    /// </summary>
    public List<Func<GameSession, GameSession, Task>> PlayerEntered { get; }

    /// <summary>
    /// Handlers run after a unit is removed and its viewers notified. They are not wrapped in Safe,
    /// so their exceptions reach the caller of RemoveUnitAsync.
    /// </summary>
    public List<Func<WorldUnit, Task>> UnitRemoved { get; }

    /// <summary>
    /// Runs the UnitEntered handlers for one viewer. Before each handler it checks that the viewer
    /// has not changed scene generation, that the unit still exists, and that the viewer still sees
    /// it, because earlier awaited handlers may have changed any of these.
    /// </summary>
    private async Task AfterUnitEnteredAsync(GameSession viewer, WorldUnit unit)
    {
        var generation = viewer.SceneGeneration;
        foreach (var handler in UnitEntered)
        {
            if (viewer.SceneGeneration != generation || unit.Removed || !viewer.VisibleUnits.Contains(unit))
            {
                return;
            }

            await Safe(viewer, () => handler(viewer, unit));
        }
    }

    /// <summary>
    /// Distance inside which something becomes visible. Compared as squared values, so 60 means
    /// 3600.
    /// </summary>
    public const float ViewRadius = 60f;

    /// <summary>
    /// Distance beyond which something already visible is dropped. The 8-unit gap above ViewRadius
    /// keeps a player pacing at the edge from flickering in and out.
    /// </summary>
    private const float LeaveRadius = 68f;

    public const int MaxViewLimit = 149;

    /// <summary>
    /// Cells are as wide as the leave radius, so the 3x3 block around any point covers every
    /// position within 68 of it. At x = 100 the cell is 1, and cells 0..2 span x from 0 to 204,
    /// which covers 32..168.
    /// </summary>
    private const float CellSize = LeaveRadius;

    /// <summary>
    /// Returns the scene's map instance, creating it and adding it to the game loop as a ticker on
    /// first access. Any unit operation can therefore create a map for a new scene id.
    /// </summary>
    public MapInstance Map(long sceneEntry)
    {
        if (!_maps.TryGetValue(sceneEntry, out var map))
        {
            _maps[sceneEntry] = map = new MapInstance(sceneEntry, this);
            _loop.Add(map);
        }

        return map;
    }

    /// <summary>
    /// Flattens the Units of every map instance currently known.
    /// </summary>
    public IEnumerable<WorldUnit> AllUnits()
        => _maps.Values.SelectMany(static m => m.Units);

    /// <summary>
    /// Returns an empty array for a scene that has no map instance, so this never creates one.
    /// </summary>
    public IEnumerable<WorldUnit> UnitsIn(long worldScene)
        => _maps.TryGetValue(worldScene, out var map) ? map.Units : Array.Empty<WorldUnit>();

    /// <summary>
    /// Places a unit on its map and shows it to every player near it within ViewRadius. Visibility
    /// changes and sends happen under the unit's gate, and the entered handlers run after it is
    /// released.
    /// </summary>
    public async Task AddUnitAsync(WorldUnit unit)
    {
        List<GameSession> entered = [];
        await unit.PresentationGate.WaitAsync();
        try
        {
            // Cleared so a unit removed earlier can be added again and pass the Removed checks
            // below.
            unit.Removed = false;
            Map(unit.WorldScene).Add(unit);
            List<GameSession> near;
            // NearLocked is a lazy iterator over the grid, so it is materialised while `_sync` is
            // held.
            lock (_sync) near = NearLocked(unit.WorldScene, unit.X, unit.Z).ToList();
            foreach (var player in near.Where(p => InRange(p, unit, ViewRadius)))
            {
                unit.Viewers.Add(player);
                player.VisibleUnits.Add(unit);
                // Each new viewer gets its own single-unit change message.
                await Safe(player, () => _sink.UnitsChangedAsync(player, [unit], Array.Empty<long>()));
                entered.Add(player);
            }
        }
        finally
        {
            unit.PresentationGate.Release();
        }

        // Each player is rechecked here because after the gate is released the unit may be removed
        // or may leave that player's view before the handlers run.
        foreach (var player in entered)
        {
            if (!unit.Removed && player.VisibleUnits.Contains(unit))
            {
                await AfterUnitEnteredAsync(player, unit);
            }
        }
    }

    /// <summary>
    /// Makes a unit visible to every player in its scene regardless of distance. It does this once
    /// per unit, and only if the unit has not been removed.
    /// </summary>
    public async Task ShowFromAfarAsync(WorldUnit unit)
    {
        List<GameSession> entered = [];
        await unit.PresentationGate.WaitAsync();
        try
        {
            if (unit.Removed || unit.SeenFromAfar)
            {
                return;
            }

            // Once set, InRange treats the unit as within any radius, so move and refresh passes
            // never drop it for distance.
            unit.SeenFromAfar = true;
            Map(unit.WorldScene).AddFar(unit);
            List<GameSession> players;
            lock (_sync)
            {
                // The grid holds every indexed player of the scene, so flattening all buckets
                // yields the whole scene, not only nearby cells.
                players = _grids.TryGetValue(unit.WorldScene, out var grid)
                    ? grid.Values.SelectMany(list => list).ToList()
                    : [];
            }

            foreach (var player in players)
            {
                // HashSet-style Add returns false for a player who already sees the unit; that
                // player gets no second enter message.
                if (!unit.Viewers.Add(player))
                {
                    continue;
                }

                player.VisibleUnits.Add(unit);
                await Safe(player, () => _sink.UnitsChangedAsync(player, [unit], Array.Empty<long>()));
                entered.Add(player);
            }
        }
        finally
        {
            unit.PresentationGate.Release();
        }

        foreach (var player in entered)
        {
            if (!unit.Removed && player.VisibleUnits.Contains(unit))
            {
                await AfterUnitEnteredAsync(player, unit);
            }
        }
    }

    /// <summary>
    /// Removes a unit from its map and tells each current viewer it is gone. A second call finds
    /// Removed already set and does nothing, so the UnitRemoved handlers also run at most once per
    /// removal.
    /// </summary>
    public async Task RemoveUnitAsync(WorldUnit unit)
    {
        await unit.PresentationGate.WaitAsync();
        try
        {
            if (unit.Removed)
            {
                return;
            }

            unit.Removed = true;
            if (_maps.TryGetValue(unit.WorldScene, out var map))
            {
                map.Remove(unit);
            }

            // The viewer set is copied because it is cleared after the loop, and the awaits let
            // other code run in between.
            foreach (var player in unit.Viewers.ToList())
            {
                player.VisibleUnits.Remove(unit);
                await Safe(player, () => _sink.UnitsChangedAsync(player, Array.Empty<WorldUnit>(), [unit.Uid]));
            }

            unit.Viewers.Clear();
        }
        finally
        {
            unit.PresentationGate.Release();
        }

        // Handlers run after the gate is released, with the viewer sets already empty.
        foreach (var handler in UnitRemoved)
        {
            await handler(unit);
        }
    }

    /// <summary>
    /// Updates a unit's position on its map and reconciles who sees it. Players newly within
    /// ViewRadius get an enter, players beyond LeaveRadius get a leave, and the rest get one
    /// batched move that skips the `except` session.
    /// </summary>
    public async Task MoveUnitAsync(WorldUnit unit, MovementChangeNtf? movement, GameSession? except = null)
    {
        List<GameSession> entered = [];
        List<GameSession> movers;
        await unit.PresentationGate.WaitAsync();
        try
        {
            if (unit.Removed)
            {
                return;
            }

            // The map is told first, so later lookups see the new position.
            Map(unit.WorldScene).Moved(unit);
            List<GameSession> watchers;
            lock (_sync)
            {
                // Current viewers are added to the nearby set because a viewer who has moved out
                // of the 3x3 cells must still be found to receive its leave.
                watchers = NearLocked(unit.WorldScene, unit.X, unit.Z).Concat(unit.Viewers).Distinct().ToList();
            }

            movers = [];
            foreach (var player in watchers)
            {
                var saw = unit.Viewers.Contains(player);
                if (!saw && InRange(player, unit, ViewRadius))
                {
                    unit.Viewers.Add(player);
                    player.VisibleUnits.Add(unit);
                    await Safe(player, () => _sink.UnitsChangedAsync(player, [unit], Array.Empty<long>()));
                    entered.Add(player);
                }
                else if (saw && !InRange(player, unit, LeaveRadius))
                {
                    unit.Viewers.Remove(player);
                    player.VisibleUnits.Remove(unit);
                    await Safe(player, () => _sink.UnitsChangedAsync(player, Array.Empty<WorldUnit>(), [unit.Uid]));
                }
                else if (saw && player != except)
                {
                    movers.Add(player);
                }
            }

            if (movers.Count > 0)
            {
                // One send covers every mover. The first mover is passed only so a failure has a
                // name to log.
                await Safe(movers[0], () => _sink.UnitMoveManyAsync(movers, movement));
            }
        }
        finally
        {
            unit.PresentationGate.Release();
        }

        foreach (var player in entered)
        {
            if (!unit.Removed && player.VisibleUnits.Contains(unit))
            {
                await AfterUnitEnteredAsync(player, unit);
            }
        }
    }

    /// <summary>
    /// Sends one message to everyone currently viewing the unit. The viewer set is copied before
    /// any await, and the message is prepared once for all of them.
    /// </summary>
    public async Task ToUnitViewersAsync(WorldUnit unit, uint msgId, IMessage body)
    {
        var viewers = unit.Viewers.ToList();
        if (viewers.Count == 0)
        {
            return;
        }

        var prepared = new PreparedMessage(msgId, body);
        foreach (var player in viewers)
        {
            await Safe(player, () => player.SendPreparedAsync(prepared));
        }
    }

    /// <summary>
    /// Recomputes which units the player sees and sends a single combined change, appending new
    /// units to `entered` for the caller's handlers. Candidates are nearby units, units already
    /// visible and units shown from afar.
    /// </summary>
    private async Task RefreshUnitsAsync(GameSession player, List<WorldUnit> entered)
    {
        if (!_maps.TryGetValue(player.WorldScene, out var map))
        {
            return;
        }

        var left = new List<long>();
        // Near uses LeaveRadius so units between 60 and 68 that are already visible are rechecked
        // here too.
        var candidates = map.Near(player.Position.X, player.Position.Z, LeaveRadius)
            .Concat(player.VisibleUnits)
            .Concat(map.Far)
            .Distinct()
            .OrderBy(static unit => unit.Uid)
            .ToArray();
        // Only gates actually acquired are recorded, so the finally block releases exactly those
        // if an await throws partway.
        List<WorldUnit> held = [];
        try
        {
            foreach (var unit in candidates)
            {
                await unit.PresentationGate.WaitAsync();
                held.Add(unit);
            }
            foreach (var unit in candidates)
            {
                if (unit.Removed)
                {
                    continue;
                }

                var saw = player.VisibleUnits.Contains(unit);
                // A unit that moved to another scene or left the map is dropped from view without
                // a range test.
                if (unit.WorldScene != player.WorldScene
                    || player.WorldScene != map.SceneEntry
                    || !map.Contains(unit))
                {
                    if (saw)
                    {
                        player.VisibleUnits.Remove(unit);
                        unit.Viewers.Remove(player);
                        left.Add(unit.Uid);
                    }

                    continue;
                }

                if (!saw && InRange(player, unit, ViewRadius))
                {
                    player.VisibleUnits.Add(unit);
                    unit.Viewers.Add(player);
                    entered.Add(unit);
                }
                else if (saw && !InRange(player, unit, LeaveRadius))
                {
                    player.VisibleUnits.Remove(unit);
                    unit.Viewers.Remove(player);
                    left.Add(unit.Uid);
                }
            }

            if (entered.Count > 0 || left.Count > 0)
            {
                await Safe(player, () => _sink.UnitsChangedAsync(player, entered, left));
            }
        }
        finally
        {
            // Gates are released in reverse order of acquisition.
            for (var index = held.Count - 1; index >= 0; index--)
            {
                held[index].PresentationGate.Release();
            }
        }
    }

    /// <summary>
    /// Runs the unit-entered handlers for a batch of units gathered while gates were held. It stops
    /// at the first scene-generation change and skips units that were removed or hidden meanwhile.
    /// </summary>
    private async Task AfterUnitsEnteredAsync(GameSession player, List<WorldUnit> entered)
    {
        var generation = player.SceneGeneration;
        foreach (var unit in entered)
        {
            // Checked per unit because AfterUnitEnteredAsync awaits handlers that may move the
            // player to another scene.
            if (player.SceneGeneration != generation)
            {
                return;
            }

            if (!unit.Removed && player.VisibleUnits.Contains(unit))
            {
                await AfterUnitEnteredAsync(player, unit);
            }
        }
    }

    /// <summary>
    /// Range test for a unit; a unit shown from afar counts as in range at any distance and radius.
    /// </summary>
    private static bool InRange(GameSession player, WorldUnit unit, float radius)
    {
        if (unit.SeenFromAfar)
        {
            return true;
        }

        var dx = player.Position.X - unit.X;
        var dz = player.Position.Z - unit.Z;
        return dx * dx + dz * dz <= radius * radius;
    }

    /// <summary>
    /// Places a session in its current WorldScene. It holds the dispatch gates of both its old
    /// indexed scene and the target scene, and runs only while `current` is null or returns true.
    /// </summary>
    public async Task JoinAsync(GameSession session, Func<bool>? current = null)
    {
        List<WorldUnit> entered = [];
        var hold = await HoldAsync(session, joining: true);
        try
        {
            // `current?.Invoke()` is null when no predicate was given, and null != false, so a
            // missing predicate proceeds.
            if (current?.Invoke() != false)
            {
                await JoinCoreAsync(session, entered);
            }
        }
        finally
        {
            hold.Release();
        }

        // Unit handlers run after both scene gates are released.
        await AfterUnitsEnteredAsync(session, entered);
    }

    /// <summary>
    /// Moves the session into the mesh of its WorldScene. Inside the lock it drops old links, pairs
    /// the session with nearby players both ways within view limits, indexes it and refills old
    /// watchers. Outside the lock it sends leaves to old watchers, enters for new pairs, the
    /// session's own pet and units.
    /// </summary>
    private async Task JoinCoreAsync(GameSession session, List<WorldUnit> entered)
    {
        List<(GameSession viewer, GameSession subject)> pairs = [];
        List<GameSession> watchers;
        if (!_rebalancing)
        {
            _rebalancing = true;
            _loop.Add(new Rebalancer(this));
        }

        PetFollowerActor? pet;
        lock (_sync)
        {
            // RemoveLocked also unindexes the session, so the NearLocked search below cannot
            // return the session itself.
            RemoveLocked(session, out watchers);
            // The pet is placed at the owner and its viewer set emptied; later EnterPetAsync calls
            // rebuild that set.
            session.PetActor?.AtOwner(session);
            session.PetActor?.Viewers.Clear();
            var members = Members(session.WorldScene);
            var near = NearLocked(session.WorldScene, session.Position.X, session.Position.Z);
            // Nearest first, ties by Key, so a full view fills with the closest players.
            foreach (var mate in ByDistance(session, near))
            {
                if (!InRange(session, mate, ViewRadius))
                {
                    continue;
                }

                // The two directions are checked separately, so A may see B while B's full view
                // leaves A out.
                if (session.Visible.Count < session.ViewLimit && Observable(session, mate))
                {
                    See(session, mate);
                    pairs.Add((session, mate));
                }

                if (mate.Visible.Count < mate.ViewLimit && Observable(mate, session))
                {
                    See(mate, session);
                    pairs.Add((mate, session));
                }
            }

            members.Add(session);
            Index(session);
            // Old watchers refill their view after the neighbour pairs, each entered below.
            foreach (var watcher in watchers)
            {
                foreach (var refill in RefillLocked(watcher))
                    pairs.Add((watcher, refill));
            }
        }

        _log.LogInformation("{Name} joins scene {Scene}; sees {Count}", session.Role?.Name, session.SceneEntry, session.Visible.Count);
        // Leaves go out before enters, so a watcher refilled with this same session still receives
        // the leave first and then a fresh enter.
        foreach (var watcher in watchers)
        {
            await LeavePlayerAsync(watcher, session);
        }

        foreach (var pair in pairs)
        {
            await EnterPlayerAsync(pair.viewer, pair.subject);
        }

        pet = session.PetActor;
        if (pet is not null)
        {
            await EnterPetAsync(session, pet);
        }

        await RefreshUnitsAsync(session, entered);
    }

    /// <summary>
    /// Re-sends the subjects already inside this viewer's radius.
    /// </summary>
    public async Task ReplayViewAsync(GameSession session, Func<bool>? current = null)
    {
        // Fills with units resent to the session; their handlers run after the gate is released.
        List<WorldUnit> units = [];
        var hold = await HoldAsync(session);
        try
        {
            if (current?.Invoke() != false)
            {
                await ReplayViewCoreAsync(session, units);
            }
        }
        finally
        {
            hold.Release();
        }

        await AfterUnitsEnteredAsync(session, units);
    }

    /// <summary>
    /// Resends enters for every player, the own pet and the units the session already sees, without
    /// changing the mesh. It does nothing when the session is not a member of its WorldScene.
    /// </summary>
    private async Task ReplayViewCoreAsync(GameSession session, List<WorldUnit> units)
    {
        PetFollowerActor? ownPet;
        List<GameSession> subjects;
        lock (_sync)
        {
            if (!_scenes.TryGetValue(session.WorldScene, out var scene) || !scene.Contains(session))
            {
                return;
            }

            // The view is copied nearest first, then each entry is rechecked before sending, since
            // a mesh change may land during the awaits.
            subjects = ByDistance(session, session.Visible).ToList();
            var pet = session.PetActor;
            // The own pet is resent only when the session is already registered as one of its
            // viewers.
            ownPet = pet is not null && pet.Viewers.Contains(session) ? pet : null;
        }

        foreach (var subject in subjects)
        {
            bool keep;
            lock (_sync)
            {
                keep = session.Visible.Contains(subject);
            }

            if (keep)
            {
                await EnterPlayerAsync(session, subject);
            }
        }

        if (ownPet is not null)
        {
            await Safe(session, () => _sink.PetEnterAsync(session, ownPet));
        }

        // Unit gates are taken in Uid order, as in RefreshUnitsAsync, and the units are rechecked
        // once all gates are held.
        var candidates = session.VisibleUnits.OrderBy(static unit => unit.Uid).ToArray();
        List<WorldUnit> held = [];
        try
        {
            foreach (var unit in candidates)
            {
                await unit.PresentationGate.WaitAsync();
                held.Add(unit);
            }
            foreach (var unit in candidates)
            {
                // Units in another scene, removed, or no longer visible are skipped, but stay in
                // VisibleUnits.
                if (!unit.Removed && session.VisibleUnits.Contains(unit) && unit.WorldScene == session.WorldScene)
                {
                    units.Add(unit);
                }
            }
            if (units.Count > 0)
            {
                await Safe(session, () => _sink.UnitsChangedAsync(session, units, Array.Empty<long>()));
            }
        }
        finally
        {
            for (var index = held.Count - 1; index >= 0; index--)
            {
                held[index].PresentationGate.Release();
            }
        }
    }

    /// <summary>
    /// Replaces the owner's pet under the owner's scene gate.
    /// </summary>
    public async Task SetPetAsync(GameSession owner, PetFollowerActor? next)
    {
        var hold = await HoldAsync(owner);
        try
        {
            await SetPetCoreAsync(owner, next);
        }
        finally
        {
            hold.Release();
        }
    }

    /// <summary>
    /// Swaps the owner's pet and moves the viewers over. The old pet's viewers get a leave; the new
    /// pet, when the owner is a member of its scene, is placed at the owner and shown to the owner
    /// plus everyone observing the owner.
    /// </summary>
    private async Task SetPetCoreAsync(GameSession owner, PetFollowerActor? next)
    {
        PetFollowerActor? previous;
        List<GameSession> watchers;
        List<GameSession> placed;
        lock (_sync)
        {
            previous = owner.PetActor;
            // Setting the same pet again, including null to null, sends nothing.
            if (previous == next)
            {
                return;
            }

            watchers = previous?.Viewers.ToList() ?? [];
            previous?.Viewers.Clear();
            owner.PetActor = next;
            var scene = _scenes.TryGetValue(owner.WorldScene, out var members)
                && members.Contains(owner);
            // With no scene membership the pet is still assigned, but no one is told;
            // JoinCoreAsync shows it on the next join.
            if (!scene || next is null)
            {
                placed = [];
            }
            else
            {
                next.AtOwner(owner);

                placed = [owner, .. owner.Observers];
                foreach (var viewer in placed)
                    next.Viewers.Add(viewer);
            }
        }

        if (previous is not null)
        {
            foreach (var viewer in watchers)
                await Safe(viewer, () => _sink.PetLeaveAsync(viewer, previous));
        }

        if (next is not null)
        {
            foreach (var viewer in placed)
                await Safe(viewer, () => _sink.PetEnterAsync(viewer, next));
        }
    }

    /// <summary>
    /// Shows a subject to a viewer: the player itself, then the PlayerEntered handlers, then the
    /// subject's pet if it has one.
    /// </summary>
    private async Task EnterPlayerAsync(GameSession viewer, GameSession subject)
    {
        await Safe(viewer, () => _sink.EnterAsync(viewer, subject));
        foreach (var handler in PlayerEntered)
        {
            await Safe(viewer, () => handler(viewer, subject));
        }

        var pet = subject.PetActor;
        if (pet is not null)
        {
            await EnterPetAsync(viewer, pet);
        }
    }

    /// <summary>
    /// The viewer is registered with the pet under the lock before the send, so a concurrent pet
    /// leave or turn sees it.
    /// </summary>
    private async Task EnterPetAsync(GameSession viewer, PetFollowerActor pet)
    {
        lock (_sync) pet.Viewers.Add(viewer);
        await Safe(viewer, () => _sink.PetEnterAsync(viewer, pet));
    }

    /// <summary>
    /// The reverse of EnterPlayerAsync: the pet goes first, then the player.
    /// </summary>
    private async Task LeavePlayerAsync(GameSession viewer, GameSession subject)
    {
        var pet = subject.PetActor;
        if (pet is not null)
        {
            lock (_sync) pet.Viewers.Remove(viewer);
            await Safe(viewer, () => _sink.PetLeaveAsync(viewer, pet));
        }

        await Safe(viewer, () => _sink.LeaveAsync(viewer, subject));
    }

    /// <summary>
    /// Applies a session's walk and reconciles both sides of its view. Unit handlers for units that
    /// came into view run after the gate is released.
    /// </summary>
    public async Task MoveAsync(GameSession session, WalkReq walk,
        bool forceTeleport = false, MovementChangeNtf? movement = null)
    {
        List<WorldUnit> entered = [];
        var hold = await HoldAsync(session);
        try
        {
            await MoveCoreAsync(hold.Dispatch, session, walk, forceTeleport, movement, entered);
        }
        finally
        {
            hold.Release();
        }

        await AfterUnitsEnteredAsync(session, entered);
    }

    /// <summary>
    /// All edge decisions are made under the lock and recorded in `work`; every notification is
    /// sent afterwards in that order. The dispatch scratch lists are reused, and only the gate
    /// holder touches them.
    /// </summary>
    private async Task MoveCoreAsync(SceneDispatch dispatch, GameSession session, WalkReq walk,
        bool forceTeleport, MovementChangeNtf? movement, List<WorldUnit> entered)
    {
        var work = dispatch.MoveWork;
        work.Clear();
        lock (_sync)
        {
            // A session that is not a member of its WorldScene is not moved in the mesh, and no
            // notification is sent.
            if (!_scenes.TryGetValue(session.WorldScene, out var scene) || !scene.Contains(session))
            {
                return;
            }

            session.PetActor?.Follow(session, walk, forceTeleport);
            // The session is reindexed first so the NearLocked search below uses its new cell.
            Index(session);
            List<GameSession>? dustbin = null;
            dispatch.MoveEdges.Clear();
            // Observers are copied into a scratch list because Unsee changes the Observers set
            // during the loop.
            dispatch.MoveEdges.AddRange(session.Observers);
            foreach (var viewer in dispatch.MoveEdges)
            {
                // Viewers beyond 68 or no longer allowed to observe lose sight. The rest receive
                // the move, including those between 60 and 68.
                if (Distance2(session, viewer) > LeaveRadius * LeaveRadius || !Observable(viewer, session))
                {
                    Unsee(viewer, session);
                    work.Add((viewer, session, Change.Leave));
                    (dustbin ??= []).Add(viewer);
                }
                else
                {
                    work.Add((viewer, session, Change.Move));
                }
            }

            dispatch.MoveEdges.Clear();
            dispatch.MoveEdges.AddRange(session.Visible);
            foreach (var subject in dispatch.MoveEdges)
            {
                if (Distance2(session, subject) > LeaveRadius * LeaveRadius || !Observable(session, subject))
                {
                    Unsee(session, subject);
                    work.Add((session, subject, Change.Leave));
                    (dustbin ??= []).Add(session);
                }
            }

            // Room is measured once, before any enter; the loop below rechecks live counts before
            // each See.
            var roomToSee = session.Visible.Count < session.ViewLimit;
            List<(GameSession Player, float Distance)>? candidates = null;
            foreach (var mate in NearLocked(session.WorldScene, session.Position.X, session.Position.Z))
            {
                if (mate == session) continue;
                // A neighbour counts only if one side has room, does not yet see the other, and is
                // allowed to.
                var mateNeeds = mate.Visible.Count < mate.ViewLimit
                    && !mate.Visible.Contains(session) && Observable(mate, session);
                var sessionNeeds = roomToSee
                    && !session.Visible.Contains(mate) && Observable(session, mate);
                if (!mateNeeds && !sessionNeeds) continue;
                var distance = Distance2(session, mate);
                // Squared ViewRadius: candidates must be within 60.
                if (distance > 60f * 60f) continue;
                (candidates ??= []).Add((mate, distance));
            }

            if (candidates is not null)
            {
                // Nearest first, ties by Key, so when a limit fills the closest players are the
                // ones seen.
                foreach (var (mate, _) in candidates.OrderBy(static x => x.Distance).ThenBy(x => Key(x.Player)))
                {
                    if (mate.Visible.Count < mate.ViewLimit
                        && !mate.Visible.Contains(session) && Observable(mate, session))
                    {
                        See(mate, session);
                        work.Add((mate, session, Change.Enter));
                    }

                    if (session.Visible.Count < session.ViewLimit
                        && !session.Visible.Contains(mate) && Observable(session, mate))
                    {
                        See(session, mate);
                        work.Add((session, mate, Change.Enter));
                    }
                }
            }

            if (dustbin is not null)
            {
                // Distinct because the session itself can be added once per subject it dropped.
                foreach (var viewer in dustbin.Distinct())
                {
                    foreach (var subject in RefillLocked(viewer))
                        work.Add((viewer, subject, Change.Enter));
                }
            }
        }

        // Units are refreshed before players, so this runs before any player notification.
        await RefreshUnitsAsync(session, entered);
        var movers = dispatch.MoveMovers;
        movers.Clear();
        // Enter and Leave are sent per pair in decision order; Move entries are only collected, so
        // all viewers get one batched move.
        foreach (var (target, subject, change) in work)
        {
            switch (change)
            {
                case Change.Enter:
                    await EnterPlayerAsync(target, subject);
                    break;
                case Change.Move:
                    movers.Add(target);
                    break;
                default:
                    await LeavePlayerAsync(target, subject);
                    break;
            }
        }

        if (movers.Count > 0)
        {
            try
            {
                await _sink.MoveManyAsync(movers, session, walk, movement);
            }
            catch (Exception ex) when (ex is IOException or SocketException or ObjectDisposedException)
            {
                _log.LogDebug("AOI move fan-out from {Name} failed: {Error}", session.Role?.Name, ex.Message);
            }

            var movedPet = session.PetActor;
            // Pet moves go only to viewers that got the owner's move, and only when the pet
            // reports a change.
            if (movedPet is not null && movedPet.HasUpdate)
            {
                foreach (var viewer in movers)
                    await Safe(viewer, () => _sink.PetMoveAsync(viewer, session, movedPet, walk));
            }
        }

        var selfPet = session.PetActor;
        if (selfPet is not null && selfPet.HasUpdate)
        {
            // The owner always receives its own pet's move, since it is not one of its own
            // observers.
            await Safe(session, () => _sink.PetMoveAsync(session, session, selfPet, walk));
        }
    }

    public async Task TurnAsync(GameSession session, float face)
    {
        var hold = await HoldAsync(session);
        try
        {
            await TurnCoreAsync(session, face);
        }
        finally
        {
            hold.Release();
        }
    }

    /// <summary>
    /// Sends the new facing to everyone observing the session. The pet's turn is sent only when
    /// Turn reports a change, and then to the pet's viewers.
    /// </summary>
    private async Task TurnCoreAsync(GameSession session, float face)
    {
        List<GameSession> viewers;
        PetFollowerActor? pet;
        bool petTurned;
        lock (_sync)
        {
            viewers = session.Observers.ToList();
            pet = session.PetActor;
            petTurned = pet?.Turn(face) ?? false;
        }

        foreach (var viewer in viewers)
        {
            await Safe(viewer, () => _sink.TurnAsync(viewer, session, face));
        }

        if (pet is null || !petTurned)
        {
            return;
        }

        foreach (var viewer in pet.Viewers.ToList())
        {
            await Safe(viewer, () => _sink.PetTurnAsync(viewer, pet, face));
        }
    }

    /// <summary>
    /// Takes the session out of the mesh under its scene gate; the `current` predicate works as in
    /// JoinAsync.
    /// </summary>
    public async Task LeaveAsync(GameSession session, Func<bool>? current = null)
    {
        var hold = await HoldAsync(session);
        try
        {
            if (current?.Invoke() != false)
            {
                await LeaveCoreAsync(session);
            }
        }
        finally
        {
            hold.Release();
        }
    }

    /// <summary>
    /// Removes the session from the mesh and scene lists, and under the lock precomputes refills
    /// for everyone who saw it. It then sends the pet leave, the player leave and the refill enters
    /// in that order. A session that was not placed returns before any send or log.
    /// </summary>
    private async Task LeaveCoreAsync(GameSession session)
    {
        List<GameSession> watchers;
        List<GameSession> petWatchers;
        List<(GameSession viewer, GameSession subject)> refills = [];
        bool removed;
        PetFollowerActor? pet;
        lock (_sync)
        {
            removed = RemoveLocked(session, out watchers);
            if (!removed)
            {
                return;
            }

            pet = session.PetActor;
            petWatchers = pet?.Viewers.ToList() ?? [];
            pet?.Viewers.Clear();
            foreach (var watcher in watchers)
            {
                foreach (var refill in RefillLocked(watcher))
                    refills.Add((watcher, refill));
            }
        }

        _log.LogInformation("{Name} leaves scene {Scene}", session.Role?.Name, session.SceneEntry);
        if (pet is not null)
        {
            foreach (var viewer in petWatchers)
                await Safe(viewer, () => _sink.PetLeaveAsync(viewer, pet));
        }

        foreach (var viewer in watchers)
        {
            await Safe(viewer,
                () => _sink.LeaveAsync(viewer, session));
        }

        foreach (var pair in refills)
        {
            await EnterPlayerAsync(pair.viewer, pair.subject);
        }
    }

    /// <summary>
    /// Changes how many players a viewer may see, clamped to 1..149 since a request of zero is
    /// ignored, and sheds or refills to match.
    /// </summary>
    public async Task SetViewLimitAsync(GameSession viewer, ulong requested)
    {
        if (requested == 0ul) return;
        var hold = await HoldAsync(viewer);
        try
        {
            List<GameSession> dismissed = [];
            List<GameSession> added = [];
            lock (_sync)
            {
                // requested is compared as ulong against 149, so any huge value clamps to 149
                // before the cast to int.
                viewer.ViewLimit = (int)Math.Min(requested, MaxViewLimit);
                // A session not in the mesh keeps the new limit, and it applies when it next
                // joins.
                if (!_cells.ContainsKey(viewer)) return;
                // Sheds the farthest subjects, ties by higher Key. With 30 seen and a new limit of
                // 20, Take receives 10; with room to spare, Math.Max gives 0.
                foreach (var subject in viewer.Visible.OrderByDescending(p => Distance2(viewer, p))
                    .ThenByDescending(Key).Take(Math.Max(0, viewer.Visible.Count - viewer.ViewLimit)).ToList())
                {
                    Unsee(viewer, subject);
                    dismissed.Add(subject);
                }

                // When the limit was raised, this fills the new room with the nearest eligible
                // players.
                added.AddRange(RefillLocked(viewer));
            }

            foreach (var subject in dismissed)
                await LeavePlayerAsync(viewer, subject);
            foreach (var subject in added)
                await EnterPlayerAsync(viewer, subject);
        }
        finally
        {
            hold.Release();
        }
    }

    /// <summary>
    /// Runs one rebalance pass over every scene with indexed players, in ascending id order, and
    /// returns the total number of swaps.
    /// </summary>
    internal async Task<int> RebalanceAsync(Func<GameSession, bool> include)
    {
        long[] scenes;
        lock (_sync)
        {
            scenes = _grids.Keys.Order().ToArray();
        }

        var swapped = 0;
        foreach (var scene in scenes)
        {
            swapped += await RebalanceSceneAsync(scene, include);
        }

        return swapped;
    }

    /// <summary>
    /// Rebalances one scene under its dispatch gate. Only viewers in that scene that are at their
    /// view limit and pass `include` are considered, and each swap's leave is sent before its
    /// enter.
    /// </summary>
    private async Task<int> RebalanceSceneAsync(long scene, Func<GameSession, bool> include)
    {
        var hold = await HoldSceneAsync(scene);
        try
        {
        var swaps = new List<(GameSession, GameSession, GameSession)>();
        lock (_sync)
        {
            foreach (var (subject, cell) in _cells)
            {
                if (cell.Scene != scene || subject.Visible.Count < subject.ViewLimit || !include(subject))
                {
                    continue;
                }

                RebalanceLocked(subject, scene, swaps);
            }
        }

        foreach (var (viewer, left, came) in swaps)
        {
            await LeavePlayerAsync(viewer, left);
            await EnterPlayerAsync(viewer, came);
        }

        return swaps.Count;
        }
        finally
        {
            hold.Release();
        }
    }

    /// <summary>
    /// Swaps the viewer's farthest seen players for nearer unseen ones. Candidates must be within
    /// 60 and closer than the farthest seen minus the margin. Up to 10 nearest candidates are
    /// paired in order with the same number of farthest held players, stopping at the first pair
    /// that does not gain more than the margin.
    /// </summary>
    private void RebalanceLocked(GameSession viewer, long scene,
        List<(GameSession Viewer, GameSession Left, GameSession Came)> swaps)
    {
        float farthest = 0f;
        foreach (var seen in viewer.Visible)
            farthest = MathF.Max(farthest, Distance2(viewer, seen));

        // With the farthest seen at 50, reach is 45, so only unseen players nearer than 45 are
        // candidates.
        var reach = MathF.Sqrt(farthest) - RebalanceMargin;
        if (reach <= 0f)
        {
            return;
        }

        List<(GameSession Player, float Distance)>? candidates = null;
        foreach (var near in NearLocked(scene, viewer.Position.X, viewer.Position.Z))
        {
            if (near == viewer || viewer.Visible.Contains(near) || !Observable(viewer, near)) continue;
            var squared = Distance2(viewer, near);
            if (squared > 60f * 60f || squared >= reach * reach) continue;
            (candidates ??= []).Add((near, MathF.Sqrt(squared)));
        }
        if (candidates is null) return;

        var wanted = candidates.OrderBy(x => x.Distance).ThenBy(x => Key(x.Player))
            .Take(RebalanceSwapsPerPass).ToList();
        var held = viewer.Visible.Select(p => (Player: p, Distance: MathF.Sqrt(Distance2(viewer, p))))
            .OrderByDescending(x => x.Distance).ThenByDescending(x => Key(x.Player))
            .Take(wanted.Count).ToList();
        for (var index = 0; index < wanted.Count && index < held.Count; index++)
        {
            // Candidate at 20 against held at 50: 25 < 50, so swap. Candidate at 46: 51 >= 50, so
            // stop. Lists are sorted, so later pairs cannot gain more.
            if (wanted[index].Distance + RebalanceMargin >= held[index].Distance)
                break;

            Unsee(viewer, held[index].Player);
            See(viewer, wanted[index].Player);
            swaps.Add((viewer, held[index].Player, wanted[index].Player));
        }
    }

    /// <summary>
    /// Returns a copy of the session's observers made under the lock, so the caller can iterate it
    /// freely.
    /// </summary>
    public List<GameSession> Viewers(GameSession session)
    {
        lock (_sync) return session.Observers.ToList();
    }

    public bool HasPlayers(long worldScene)
    {
        // A scene id with no entry counts as having no players.
        lock (_sync) return _scenes.TryGetValue(worldScene, out var list) && list.Count > 0;
    }

    public IReadOnlyList<GameSession> PlayersIn(long sceneEntry)
    {
        // Returns a copy, or an empty list for an unknown scene.
        lock (_sync) return _scenes.TryGetValue(sceneEntry, out var list) ? list.ToList() : [];
    }

    /// <summary>
    /// Same as TryRemoveInstance, with the result discarded.
    /// </summary>
    public void RemoveInstance(long instanceId) => TryRemoveInstance(instanceId);

    /// <summary>
    /// Forgets a scene's map, membership, grid and dispatch state, and returns false without
    /// changing anything when the id is 0, when the scene still has players, or when its map still
    /// has units.
    /// </summary>
    public bool TryRemoveInstance(long instanceId)
    {
        lock (_sync)
        {
        // Parsed as `instanceId == 0 || (found && Count != 0)`, so an unknown or empty scene list
        // does not block removal.
        if (instanceId == 0 || _scenes.TryGetValue(instanceId, out var members)
            && members.Count != 0)
        {
            return false;
        }

        if (_maps.TryGetValue(instanceId, out var map))
        {
            if (map.Units.Count != 0) return false;
            _maps.Remove(instanceId);
            // The map is taken off the game loop so it no longer ticks.
            _loop.Remove(map);
        }

        _scenes.Remove(instanceId);
        _grids.Remove(instanceId);
        // ForgetDispatch locks `_sync` again; Monitor locks are reentrant, so this nested lock
        // succeeds on the same thread.
        ForgetDispatch(instanceId);
        return true;
        }
    }

    /// <summary>
    /// Removes a session from the AOI mesh while holding the caller's lock. Returns the
    /// viewers that used to see it (who must be told it left) and whether it was ever placed.
    /// </summary>
    private bool RemoveLocked(GameSession session, out List<GameSession> watchers)
    {
        watchers = session.Observers.ToList();
        // Both directions of every edge are cut, so no other session keeps the removed one in
        // Visible or Observers.
        foreach (var watcher in watchers) watcher.Visible.Remove(session);
        session.Observers.Clear();
        foreach (var subject in session.Visible)
        {
            subject.Observers.Remove(session);
            // Pets of the subjects it saw forget it as a viewer too.
            subject.PetActor?.Viewers.Remove(session);
        }
        session.Visible.Clear();
        Unindex(session);
        foreach (var unit in session.VisibleUnits)
            unit.Viewers.Remove(session);
        session.VisibleUnits.Clear();
        var placed = false;
        // Every scene list is searched, because the session may sit in a scene other than its
        // current WorldScene.
        foreach (var members in _scenes.Values) placed |= members.Remove(session);
        return placed;
    }

    /// <summary>
    /// Keeps the two sides of an edge mirrored; every view change in this class goes through See or
    /// Unsee.
    /// </summary>
    private static void See(GameSession viewer, GameSession subject)
    {
        viewer.Visible.Add(subject);
        subject.Observers.Add(viewer);
    }

    /// <summary>
    /// Cuts both sides of an edge.
    /// </summary>
    private static void Unsee(GameSession viewer, GameSession subject)
    {
        viewer.Visible.Remove(subject);
        subject.Observers.Remove(viewer);
    }

    /// <summary>
    /// Tops a viewer's visible set back up to its limit from whoever is inside its view window, so that
    /// shedding someone pulls in the next-nearest character instead of stranding
    /// the viewer below its limit. Returns the characters newly shown; the caller fires their appear notify.
    /// </summary>
    private List<GameSession> RefillLocked(GameSession viewer)
    {
        List<GameSession> refilled = [];
        // A viewer that is not indexed gets no refill, and the search uses the indexed scene,
        // which can differ from WorldScene.
        if (viewer.Visible.Count >= viewer.ViewLimit
            || !_cells.TryGetValue(viewer, out var cell))
        {
            return refilled;
        }

        foreach (var player in ByDistance(viewer, NearLocked(cell.Scene, viewer.Position.X, viewer.Position.Z)))
        {
            if (viewer.Visible.Count >= viewer.ViewLimit)
            {
                break;
            }

            if (player != viewer && !viewer.Visible.Contains(player)
                && InRange(viewer, player, ViewRadius)
                && Observable(viewer, player))
            {
                See(viewer, player);
                refilled.Add(player);
            }
        }

        return refilled;
    }

    /// <summary>
    /// Orders by squared distance, then by Key, so equal distances still give a repeatable order.
    /// </summary>
    private static IEnumerable<GameSession> ByDistance(GameSession from, IEnumerable<GameSession> players)
        => players.OrderBy(p => Distance2(from, p)).ThenBy(Key);

    /// <summary>
    /// Stable character handle a session is ordered by.
    /// </summary>
    private static long Key(GameSession p) => p.Role?.Id ?? 0;

    /// <summary>
    /// Floor instead of a cast keeps negative coordinates in their own cell: x = -1 gives cell -1,
    /// whereas truncation would merge it into cell 0.
    /// </summary>
    private static (int X, int Z) Cell(float x, float z)
        => ((int)MathF.Floor(x / CellSize), (int)MathF.Floor(z / CellSize));

    /// <summary>
    /// Files the session under its current scene and cell. When the cell is unchanged nothing
    /// moves; otherwise the old entry is unfiled first, so a session is never in two buckets.
    /// </summary>
    private void Index(GameSession session)
    {
        var scene = session.WorldScene;
        var (cx, cz) = Cell(session.Position.X, session.Position.Z);
        if (_cells.TryGetValue(session, out var old))
        {
            if (old is { Scene: var s, X: var ox, Z: var oz } && s == scene && ox == cx && oz == cz)
            {
                return;
            }
            Unindex(session);
        }
        if (!_grids.TryGetValue(scene, out var grid)) _grids[scene] = grid = [];
        if (!grid.TryGetValue((cx, cz), out var bucket)) grid[(cx, cz)] = bucket = [];
        bucket.Add(session);
        _cells[session] = (scene, cx, cz);
    }

    /// <summary>
    /// Unfiles the session and drops buckets and scene grids that become empty. A session that is
    /// not indexed is left as is.
    /// </summary>
    private void Unindex(GameSession session)
    {
        if (!_cells.Remove(session, out var cell)) return;
        if (_grids.TryGetValue(cell.Scene, out var grid) && grid.TryGetValue((cell.X, cell.Z), out var bucket))
        {
            bucket.Remove(session);
            if (bucket.Count == 0)
            {
                grid.Remove((cell.X, cell.Z));
            }

            if (grid.Count == 0)
            {
                _grids.Remove(cell.Scene);
            }
        }
    }

    /// <summary>
    /// Appends to `into`, without clearing it, every indexed player within `radius` of the point in
    /// that scene. It scans every cell covering the bounding square, so unlike NearLocked it works
    /// for any radius.
    /// </summary>
    public void CollectPlayers(long scene, float x, float z, float radius, List<GameSession> into)
    {
        var squared = radius * radius;
        lock (_sync)
        {
            if (!_grids.TryGetValue(scene, out var grid))
            {
                return;
            }
            // Cells spanning the square from point minus radius to point plus radius, inclusive.
            var (lx, lz) = Cell(x - radius, z - radius);
            var (hx, hz) = Cell(x + radius, z + radius);
            for (var cx = lx; cx <= hx; cx++)
            {
                for (var cz = lz; cz <= hz; cz++)
                {
                    if (!grid.TryGetValue((cx, cz), out var bucket)) continue;
                    foreach (var player in bucket)
                    {
                        var dx = player.Position.X - x;
                        var dz = player.Position.Z - z;
                        if (dx * dx + dz * dz <= squared)
                        {
                            into.Add(player);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Yields every player in the 3x3 cells around a point, unfiltered by distance and including
    /// the querying session if it is indexed there. It is lazy, so callers must enumerate it while
    /// holding `_sync`.
    /// </summary>
    private IEnumerable<GameSession> NearLocked(long scene, float x, float z)
    {
        if (!_grids.TryGetValue(scene, out var grid))
        {
            yield break;
        }
        var (cx, cz) = Cell(x, z);
        for (var dx = -1; dx <= 1; dx++)
        {
            for (var dz = -1; dz <= 1; dz++)
            {
                if (!grid.TryGetValue((cx + dx, cz + dz), out var bucket)) continue;
                foreach (var player in bucket) yield return player;
            }
        }
    }

    /// <summary>
    /// Squared planar distance on X and Z; callers compare it with squared radii, so no square root
    /// is taken.
    /// </summary>
    private static float Distance2(GameSession a, GameSession b)
    {
        var dx = a.Position.X - b.Position.X;
        var dz = a.Position.Z - b.Position.Z;
        return dx * dx + dz * dz;
    }

    /// <summary>
    /// Returns the scene's member list, creating an empty one on first use.
    /// </summary>
    private List<GameSession> Members(long sceneEntry)
    {
        if (!_scenes.TryGetValue(sceneEntry, out var list))
        {
            _scenes[sceneEntry] = list = [];
        }
        return list;
    }

    /// <summary>
    /// Same squared test as the unit overload, with no far-sight exception.
    /// </summary>
    private static bool InRange(GameSession a, GameSession b, float radius)
    {
        var dx = a.Position.X - b.Position.X;
        var dz = a.Position.Z - b.Position.Z;
        return dx * dx + dz * dz <= radius * radius;
    }

    /// <summary>
    /// Sends to one session and logs at debug level, without rethrowing, the IO, socket or disposed
    /// failures of a dropped connection. Any other exception propagates.
    /// </summary>
    private async Task Safe(GameSession viewer, Func<Task> send)
    {
        try
        {
            await send();
        }
        catch (Exception ex) when (ex is IOException or SocketException or ObjectDisposedException)
        {
            _log.LogDebug("AOI send to {Name} failed: {Error}", viewer.Role?.Name, ex.Message);
        }
    }

    /// <summary>
    /// Returns the scene's dispatch state, creating it on first use; callers hold `_sync`.
    /// </summary>
    private SceneDispatch DispatchLocked(long scene)
    {
        if (!_dispatch.TryGetValue(scene, out var dispatch))
            _dispatch[scene] = dispatch = new();
        return dispatch;
    }

    /// <summary>
    /// Prefers the scene the session is indexed under, falling back to WorldScene for a session not
    /// in the mesh.
    /// </summary>
    private long SceneOfLocked(GameSession session)
        => _cells.TryGetValue(session, out var cell) ? cell.Scene : session.WorldScene;

    /// <summary>
    /// Acquires the dispatch gate for the session's current scene, plus the target scene when
    /// joining a different one. Gates are waited on in ascending scene id, so two crossing joins
    /// cannot each hold one and wait for the other. After acquiring, it rechecks that the scene and
    /// dispatch objects are unchanged and otherwise releases and retries.
    /// </summary>
    private async Task<DispatchHold> HoldAsync(GameSession session, bool joining = false)
    {
        while (true)
        {
            long here;
            long there;
            SceneDispatch own;
            SceneDispatch? old;
            lock (_sync)
            {
                here = SceneOfLocked(session);
                there = joining ? session.WorldScene : here;
                own = DispatchLocked(there);
                old = here == there ? null : DispatchLocked(here);
            }
            // With here = 7 and there = 3, own (scene 3) is taken first; with here = 3 and there =
            // 7, old (scene 3) is taken first.
            var (first, second) = old is not null && there >= here ? (old, own) : (own, old);
            await first.Gate.WaitAsync();
            if (second is not null)
            {
                await second.Gate.WaitAsync();
            }

            var hold = new DispatchHold(own, old);
            bool stable;
            lock (_sync)
            {
                // The dispatch entries are compared by reference because ForgetDispatch may have
                // replaced a scene's entry while this call was waiting.
                stable = SceneOfLocked(session) == here
                    && (!joining || session.WorldScene == there)
                    && _dispatch.GetValueOrDefault(there) == own
                    && (old is null || _dispatch.GetValueOrDefault(here) == old);
            }

            if (stable)
            {
                return hold;
            }

            hold.Release();
        }
    }

    /// <summary>
    /// Acquires one scene's gate and retries when its dispatch entry was forgotten and replaced
    /// during the wait.
    /// </summary>
    private async Task<DispatchHold> HoldSceneAsync(long scene)
    {
        while (true)
        {
            SceneDispatch dispatch;
            lock (_sync)
            {
                dispatch = DispatchLocked(scene);
            }
            await dispatch.Gate.WaitAsync();
            bool established;
            lock (_sync)
            {
                established = _dispatch.GetValueOrDefault(scene) == dispatch;
            }
            if (established)
            {
                return new DispatchHold(dispatch, null);
            }
            dispatch.Gate.Release();
        }
    }

    /// <summary>
    /// Drops a scene's dispatch entry only when its gate is free, so a current holder keeps a valid
    /// object.
    /// </summary>
    private void ForgetDispatch(long scene)
    {
        lock (_sync)
        {
            if (_dispatch.TryGetValue(scene, out var dispatch)
                && dispatch.Gate.CurrentCount == 1)
                _dispatch.Remove(scene);
        }
    }

    /// <summary>
    /// Optional rule for whether one session may see another. With none set, every pair is allowed.
    /// </summary>
    internal Func<GameSession, GameSession, bool>? CanObserve { get; set; }

    private bool Observable(GameSession viewer, GameSession subject)
        => CanObserve?.Invoke(viewer, subject) ?? true;

    /// <summary>
    /// Re-files the pair the changed affordance governs: the changed session's viewers
    /// under refused peers leave, and fresh peers become eligible again.
    /// </summary>
    internal async Task RefreshVisibilityAsync(GameSession changed)
    {
        var hold = await HoldAsync(changed);
        try
        {
            List<(GameSession, GameSession)> leaves = [];
            List<(GameSession, GameSession)> enters = [];
            lock (_sync)
            {
                // A session not in the mesh has nothing to refresh.
                if (!_cells.ContainsKey(changed))
                    return;

                // The changed session is included as a viewer, and its observers are included even
                // if they are outside the nearby cells.
                var peers = NearLocked(changed.WorldScene, changed.Position.X, changed.Position.Z)
                    .Concat(changed.Observers)
                    .Append(changed)
                    .Distinct()
                    .ToArray();
                foreach (var viewer in peers)
                {
                    // The view is copied because Unsee changes it during the loop.
                    foreach (var seen in viewer.Visible.Where(p => !Observable(viewer, p)).ToArray())
                    {
                        Unsee(viewer, seen);
                        leaves.Add((viewer, seen));
                    }

                    foreach (var refill in RefillLocked(viewer))
                        enters.Add((viewer, refill));
                }
            }

            foreach (var (viewer, subject) in leaves)
                await LeavePlayerAsync(viewer, subject);
            foreach (var (viewer, subject) in enters)
                await EnterPlayerAsync(viewer, subject);
        }
        finally
        {
            hold.Release();
        }
    }

    /// <summary>
    /// Re-sends every viewer's leave/enter for a subject whose affordance-visible identity changed.
    /// </summary>
    internal async Task ReshowPlayerAsync(GameSession subject)
    {
        var hold = await HoldAsync(subject);
        try
        {
            GameSession[] viewers;
            lock (_sync)
            {
                if (!_cells.ContainsKey(subject) || subject.Observers.Count == 0)
                    return;
                viewers = subject.Observers.ToArray();
            }

            foreach (var viewer in viewers)
            {
                await LeavePlayerAsync(viewer, subject);
                await EnterPlayerAsync(viewer, subject);
            }
        }
        finally
        {
            hold.Release();
        }
    }

    /// <summary>
    /// Kind of notification recorded in MoveCoreAsync's work list; Leave is handled by the switch's
    /// default branch.
    /// </summary>
    private enum Change
    {
        Enter,
        Move,
        Leave,
    }
}
