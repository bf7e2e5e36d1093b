using System.Security.Cryptography;

namespace LansaNix.Patcher;

public static class Hashing
{
    public static string Sha256Hex(ReadOnlySpan<byte> data) =>
        Convert.ToHexStringLower(SHA256.HashData(data));

    /// <summary>
    /// Reads in 1 MiB blocks; onBytes gets each block's byte count for progress, and cancellation
    /// is checked once per block.
    /// </summary>
    public static string Sha256File(string path, Action<long>? onBytes = null, CancellationToken ct = default)
    {
        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1 << 20, FileOptions.SequentialScan);
        using var hasher = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
        var buffer = new byte[1 << 20];
        int read;
        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
        {
            ct.ThrowIfCancellationRequested();
            hasher.AppendData(buffer, 0, read);
            onBytes?.Invoke(read);
        }
        // Lowercase hex, matching what the manifest loader requires.
        return Convert.ToHexStringLower(hasher.GetHashAndReset());
    }
}
