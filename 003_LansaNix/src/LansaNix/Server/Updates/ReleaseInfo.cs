namespace LansaNix.Server.Updates;

/// <summary>One release of the feed: its tag and version, what GitHub says of it, and its
/// downloadable assets.</summary>
public sealed record ReleaseInfo(string Tag, ReleaseVersion Version, string Name, DateTimeOffset Published,
    string Notes, string Page, List<ReleaseAsset> Assets);
