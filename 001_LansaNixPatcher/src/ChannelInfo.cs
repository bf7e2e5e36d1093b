using System.Text.Json.Serialization;

namespace LansaNix.Patcher;

/// <summary>
/// The small mutable pointer at <c>channels/{channel}.json</c>: which release a channel serves, the
/// SHA-256 of its compressed manifest, and the launcher build that goes with it.
/// </summary>
public sealed class ChannelInfo
{
    [JsonPropertyName("channel")] public string Channel { get; set; } = "";
    [JsonPropertyName("version")] public string Version { get; set; } = "";
    /// <summary>Repository-relative path of the manifest, e.g. manifests/1.0.json.zst.</summary>
    [JsonPropertyName("manifest")] public string Manifest { get; set; } = "";
    [JsonPropertyName("manifestSha256")] public string ManifestSha256 { get; set; } = "";
    [JsonPropertyName("published")] public DateTimeOffset Published { get; set; }
    [JsonPropertyName("launcher")] public LauncherRelease? Launcher { get; set; }
}

/// <summary>The launcher build a channel points at; Url is relative to the repository.</summary>
public sealed class LauncherRelease
{
    [JsonPropertyName("version")] public string Version { get; set; } = "";
    [JsonPropertyName("url")] public string Url { get; set; } = "";
    [JsonPropertyName("sha256")] public string Sha256 { get; set; } = "";
}
