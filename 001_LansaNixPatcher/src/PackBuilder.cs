/*
 * Packs every distinct chunk named by a manifest into pack files of at most maxBytes each, named
 * by their SHA-256. It then records in each ChunkRef the pack and offset that hold its bytes.
 * Chunks are grouped by hash and visited in ordinal hash order, so each loose chunk file is copied
 * once and every reference sharing that hash gets the same Offset and Pack. The local FlushAsync
 * shares pending and size with the loop, writes the batch to a temporary file, moves it to its
 * hash name and resets both. manifest.Format is set to 3 only after the last batch is written.
 */
using System.Runtime.CompilerServices;

namespace LansaNix.Patcher;

public static class PackBuilder
{
    public const int MaxBytes = 64 * 1024 * 1024;

    public static async Task GroupAsync(
        string repository, Manifest manifest, CancellationToken ct,
        int maxBytes = MaxBytes)
    {
        if (maxBytes <= 0 || maxBytes > MaxBytes)
            throw new ArgumentOutOfRangeException(nameof(maxBytes));
        var chunks = manifest.Files.SelectMany(f => f.Chunks)
            .GroupBy(c => c.Hash, StringComparer.Ordinal)
            .OrderBy(g => g.Key, StringComparer.Ordinal).ToList();
        var pending = new List<IGrouping<string, ChunkRef>>(); long size = 0;
        foreach (var group in chunks)
        {
            ct.ThrowIfCancellationRequested();
            var length = group.First().StoredSize;
            if (length <= 0 || length > maxBytes) throw new InvalidDataException("Invalid chunk size for pack.");
            // Example with maxBytes 10: sizes 4, 4 and 3 put 4 and 4 in one batch (8). Adding 3
            // would make 11, so the first two are flushed and 3 starts the next pack.
            if (size + length > maxBytes) await FlushAsync();
            pending.Add(group);
            size += length;
        }
        await FlushAsync();
        manifest.Format = 3;
        return;

        async Task FlushAsync()
        {
            if (pending.Count == 0) return;
            Directory.CreateDirectory(Path.Combine(repository, "packs"));
            var temporary = Path.Combine(repository, "packs", Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                await using (var output = File.Create(temporary))
                {
                    foreach (var group in pending)
                    {
                        var first = group.First(); var offset = output.Position;
                        await using var input = File.OpenRead(Path.Combine(
                            repository, PathRules.ChunkRelative(first.Hash, first.Encoding)));
                        if (input.Length != first.StoredSize)
                            throw new InvalidDataException("Chunk size changed during packaging.");
                        await input.CopyToAsync(output, ct);
                        // Offset is taken before copying, so it marks where this chunk's bytes
                        // begin in the pack.
                        foreach (var chunk in group) chunk.Offset = offset;
                    }
                }
                var packHash = Hashing.Sha256File(temporary, null, ct);
                var packRelative = "packs/" + packHash + ".bin";
                File.Move(temporary, Path.Combine(repository, packRelative), true);
                foreach (var group in pending)
                    foreach (var chunk in group) chunk.Pack = packRelative;
            }
            finally { if (File.Exists(temporary)) File.Delete(temporary); }
            pending.Clear(); size = 0;
        }
    }
}
