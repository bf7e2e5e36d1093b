namespace LansaNix.Server.Updates;

/// <summary>One downloadable release asset.</summary>
public sealed record ReleaseAsset(string Name, string Url, long Size, string Sha256);
