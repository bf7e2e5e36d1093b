namespace LansaNix.Server.Maps;

/// <summary>A single floor spawn: world position plus facing angle.</summary>
public readonly record struct MapPoint(float X, float Y, float Z, float Face);
