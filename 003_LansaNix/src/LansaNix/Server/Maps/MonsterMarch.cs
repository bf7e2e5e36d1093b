namespace LansaNix.Server.Maps;

/// <summary>A roaming escort's route and tether (EscortService) -
/// <see cref="Arrived"/> is owned by whichever task calls MarchTick, so
/// the one-shot detonation cannot race itself.</summary>
public sealed class MonsterMarch(float goalX, float goalZ, float arriveRadius)
{
    /// <summary>
    /// A tuple of the goal and the arrival radius, fixed for the whole escort. Only Arrived and the
    /// route state change.
    /// </summary>
    public float GoalX { get; } = goalX;
    public float GoalZ { get; } = goalZ;
    public float ArriveRadius { get; } = arriveRadius;
    public bool Arrived { get; set; }
    /// <summary>The plotted detour, consumed a movement at a time - replanning
    /// every beat restarts every glide and the client rubber-bands it.</summary>
    public List<(float X, float Y, float Z)> Route { get; } = [];
    /// <summary>Where the step to here should strain away from. Waypoints are
    /// cells, and the walk settles on the cell *centre* - repelling from that
    /// drifts it off the cell it was told to reach. Zero = retired.</summary>
    public float LeashX { get; set; }
    public float LeashZ { get; set; }
    /// <summary>
    /// Failures and Halted are plain counters and flags. Nothing here resets them.
    /// </summary>
    public int Failures { get; set; }
    public bool Halted { get; set; }
}
