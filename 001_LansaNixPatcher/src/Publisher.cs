using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZstdSharp;

namespace LansaNix.Patcher;

/// <summary>
/// NewStoredBytes counts only the compressed bytes of chunks written by this publish; reused chunks
/// are counted in ReusedChunks.
/// </summary>
public sealed record PublishResult(Manifest Manifest, ChannelInfo Channel, int NewChunks, long NewStoredBytes, int ReusedChunks);

public sealed class PublishOptions
{
    /// <summary>
    /// Keys are manifest paths using '/', values are source files on the publishing machine.
    /// </summary>
    public required IReadOnlyList<KeyValuePair<string, string>> Files { get; init; } // relative path → local path
    public required string RepoDirectory { get; init; }
    public required string Version { get; init; }
    public required string Channel { get; init; }
    public required string LaunchExe { get; init; }
    public string LaunchArgs { get; init; } = "";
    public ChunkingParameters Chunking { get; init; } = ChunkingParameters.Default;
    public int CompressionLevel { get; init; } = 19;
    public int Workers { get; init; } = Environment.ProcessorCount;
    /// <summary>
    /// When set, the release is published without updating the channel.
    /// </summary>
    public bool SkipChannel { get; init; }
    public LauncherRelease? Launcher { get; init; }
}
