namespace LansaNix.Server.Maps;

/// <summary>A monster floor spawn: world position and facing angle.</summary>
public sealed record SpawnPoint(int Id, float X, float Y, float Z, float Face, int ConfigId);

/// <summary>
/// One monster spawn group.
/// </summary>
public sealed record SpawnGroup(
    int Id,
    bool Pool,
    int Total,
    int RespawnSeconds,
    IReadOnlyList<(int Type, int MaxAlive, int SpawnAtOnce)> Limits,
    IReadOnlyList<SpawnPoint> Points);
