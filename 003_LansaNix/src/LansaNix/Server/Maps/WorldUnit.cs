using System.Diagnostics.CodeAnalysis;
using Romsg;

namespace LansaNix.Server.Maps;

/// An entity that lives in a scene (player, monster, NPC, drop, …).
public abstract class WorldUnit
{
    /// <summary>
    /// Null unless set at init; the getter then derives the key from SceneEntry, LineNumber,
    /// InstanceId and RuntimeKind on every read.
    /// </summary>
    private RuntimeMapKey? _runtimeMap;

    /// The unit as the entity message sent to clients.
    public abstract EntityBase Entity();

    public long Uid { get; init; }
    /// <summary>
    /// Settable, so a derived RuntimeMap follows it; a unit built with an explicit RuntimeMap does
    /// not.
    /// </summary>
    public long SceneEntry { get; set; }
    public long InstanceId { get; init; }

    public RuntimeMapKind RuntimeKind { get; init; }

    /// <summary>
    /// InstanceId 0 means a public line keyed by scene and LineNumber; any other id selects an
    /// event or private key, with RuntimeKind deciding which. An explicit init value always wins.
    /// </summary>
    public RuntimeMapKey RuntimeMap
    {
        get => _runtimeMap
            ?? (InstanceId == 0
                ? RuntimeMapKey.Public(SceneEntry, LineNumber)
                : RuntimeKind == RuntimeMapKind.Event
                    ? RuntimeMapKey.Event(SceneEntry, InstanceId)
                    : RuntimeMapKey.Private(SceneEntry, InstanceId));
        init => _runtimeMap = value;
    }

    /// The runtime world this unit presently belongs to. Keeping this
    /// separate from <see cref="SceneEntry"/> makes migration explicit:
    /// old commands and visibility decisions must not cross memberships.
    public long WorldScene => RuntimeMap.WorldScene;
    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }
    public float Face { get; set; }
    public Vec3 Pos => new() { X = X, Y = Y, Z = Z };

    // Spatial index bookkeeping (maintained by MapInstance).
    internal (int X, int Z) Cell { get; set; }
    /// <summary>
    /// Set by the map's owner; MapInstance only reads SeenFromAfar to decide whether to prune the
    /// far list.
    /// </summary>
    internal bool Removed { get; set; }
    internal bool SeenFromAfar { get; set; }
    /// Advances the unit's own simulation by one game-clock step.
    public virtual void Tick(MapInstance map, Game.GameTime time)
    {
    }

    /// True while the unit is parked at peace (idle, full, far from
    /// any threat). The map-tick then runs its simulation at a cadence
    /// instead of every tick. See Monster.Resting.
    internal virtual bool Resting => false;

    /// Every unit owns a local index and its own presentation gate.
    /// A viewer stamps all presentation work into a session-scoped
    /// order, while this gate serializes duplicate or re-entrant work
    /// for the same unit without reverting newer state.
    public int LineNumber { get; init; } = 1;
    /// <summary>
    /// Not synchronized here; callers coordinate access themselves.
    /// </summary>
    public HashSet<Game.GameSession> Viewers { get; } = new();
    /// <summary>
    /// One permit: at most one presentation pass per unit runs at a time.
    /// </summary>
    internal SemaphoreSlim PresentationGate { get; } = new(1, 1);
}
