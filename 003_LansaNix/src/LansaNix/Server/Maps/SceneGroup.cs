namespace LansaNix.Server.Maps;

/// <summary>A scene's landing points.</summary>
public sealed record SceneGroup(int Id, string Name, IReadOnlyList<long> Points);
