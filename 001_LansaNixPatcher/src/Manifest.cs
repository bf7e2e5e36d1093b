using System.Text.Json.Serialization;
using ZstdSharp;

namespace LansaNix.Patcher;

/// <summary>
/// One content-addressed piece of a file; Hash names the stored chunk and must be 64 lowercase hex
/// characters.
/// </summary>
public sealed class ChunkRef
{
    [JsonPropertyName("h")] public string Hash { get; set; } = "";
    /// <summary>
    /// Size and StoredSize are rejected on load when negative; zero passes.
    /// </summary>
    [JsonPropertyName("s")] public int Size { get; set; } // raw
    [JsonPropertyName("c")] public int StoredSize { get; set; } // compressed
}

public sealed class ChunkingInfo
{
    [JsonPropertyName("min")] public int Min { get; set; }
    [JsonPropertyName("avg")] public int Avg { get; set; }
    [JsonPropertyName("max")] public int Max { get; set; }

    public ChunkingParameters ToParameters() => new(Min, Avg, Max);
    public static ChunkingInfo From(ChunkingParameters p) => new() { Min = p.Min, Avg = p.Avg, Max = p.Max };
}

public sealed class Manifest
{
    public const int CurrentFormat = 1;

    [JsonPropertyName("format")] public int Format { get; set; } = CurrentFormat;
    [JsonPropertyName("version")] public string Version { get; set; } = "";
    [JsonPropertyName("created")] public DateTimeOffset Created { get; set; }
    [JsonPropertyName("launch")] public LaunchInfo Launch { get; set; } = new();
    /// <summary>
    /// Defaults to the current chunking parameters so a manifest built in code records how its
    /// files were cut.
    /// </summary>
    [JsonPropertyName("chunking")] public ChunkingInfo Chunking { get; set; } = ChunkingInfo.From(ChunkingParameters.Default);
    [JsonPropertyName("files")] public List<ManifestFile> Files { get; set; } = [];

    public byte[] ToCompressedBytes()
    {
        var json = System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(this, Json.Compact);
        // Level 19 is a slow, high-ratio zstd setting; it is paid once when publishing and the
        // result is downloaded many times.
        using var compressor = new Compressor(19);
        return compressor.Wrap(json).ToArray();
    }

    /// <summary>True for a 64-character lowercase hex string.</summary>
    internal static bool IsSha256Hex(string value) =>
        value is { Length: 64 } && value.All(ch => ch is (>= '0' and <= '9') or (>= 'a' and <= 'f'));

    public static Manifest FromCompressedBytes(byte[] data)
    {
        using var decompressor = new Decompressor();
        // The decompressed size is capped only at int.MaxValue, so a large frame can still
        // allocate up to about 2 GB.
        var json = decompressor.Unwrap(data, maxDecompressedSize: int.MaxValue).ToArray();
        var manifest = System.Text.Json.JsonSerializer.Deserialize<Manifest>(json, Json.Compact)
            ?? throw new InvalidDataException("Empty manifest.");

        // The manifest is the trust anchor: check its shape here so the rest of the client can rely on it.
        if (manifest.Format != CurrentFormat)
        {
            throw new InvalidDataException($"Unsupported manifest format {manifest.Format}; update the launcher.");
        }
        foreach (var file in manifest.Files)
        {
            PathRules.ValidateRelative(file.Path);
            // An empty file hash is accepted and skips the check; a non-empty one must be
            // lowercase hex, so uppercase fails.
            if (file.Sha256.Length != 0 && !IsSha256Hex(file.Sha256))
            {
                throw new InvalidDataException("Bad file hash in the manifest: " + file.Path);
            }
            foreach (var chunk in file.Chunks)
            {
                // Every chunk hash later becomes a path under chunks/, so this check also keeps it
                // from carrying separators or dots.
                if (!IsSha256Hex(chunk.Hash) || chunk.Size < 0 || chunk.StoredSize < 0)
                {
                    throw new InvalidDataException("Bad chunk in the manifest: " + file.Path);
                }
            }
        }
        return manifest;
    }
}
