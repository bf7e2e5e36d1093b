using System.Text.Json.Serialization;

namespace LansaNix.Patcher;

/// <summary>One file of a release: its path, size, whole-file SHA-256 and its chunks in order.</summary>
public sealed class ManifestFile
{
    [JsonPropertyName("path")] public string Path { get; set; } = "";
    [JsonPropertyName("size")] public long Size { get; set; }
    [JsonPropertyName("sha256")] public string Sha256 { get; set; } = "";
    [JsonPropertyName("chunks")] public List<ChunkRef> Chunks { get; set; } = [];
}

/// <summary>What to start once a release is installed; Exe is a manifest path.</summary>
public sealed class LaunchInfo
{
    [JsonPropertyName("exe")] public string Exe { get; set; } = "";
    [JsonPropertyName("args")] public string Args { get; set; } = "";
}
