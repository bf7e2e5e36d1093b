using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Patcher;

/// <summary>What is installed (state.json): the release, and each file's size, mtime and hash as committed.</summary>
public sealed class LocalState
{
    [JsonPropertyName("version")] public string Version { get; set; } = "";
    [JsonPropertyName("channel")] public string Channel { get; set; } = "";
    [JsonPropertyName("manifestSha256")] public string ManifestSha256 { get; set; } = "";
    [JsonPropertyName("launch")] public LaunchInfo Launch { get; set; } = new();
    /// <summary>
    /// Keys compare case-insensitively, matching the publisher's refusal of paths that differ only
    /// in case.
    /// </summary>
    [JsonPropertyName("files")] public Dictionary<string, InstalledFile> Files { get; set; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The saved state, or null when there is none yet.</summary>
    public static LocalState? Load(string path)
    {
        if (!File.Exists(path)) return null;
        // A file holding just "null" gives a null state.
        var state = JsonSerializer.Deserialize<LocalState>(File.ReadAllBytes(path), Json.Compact);
        // The deserializer replaces the initialized dictionary with its own, so the
        // case-insensitive comparer is restored here. Keys that differ only in case make this copy
        // throw.
        if (state != null) state.Files = new Dictionary<string, InstalledFile>(state.Files, StringComparer.OrdinalIgnoreCase);
        return state;
    }

    public void Save(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllBytes(path, JsonSerializer.SerializeToUtf8Bytes(this, Json.Indented));
    }
}

public sealed class InstalledFile
{
    [JsonPropertyName("size")] public long Size { get; set; }
    /// <summary>
    /// Stored as a raw number, compared against the file's current value.
    /// </summary>
    [JsonPropertyName("mtime")] public long MtimeTicks { get; set; }
    [JsonPropertyName("sha256")] public string Sha256 { get; set; } = "";
}
