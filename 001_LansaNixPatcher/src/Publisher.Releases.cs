/*
 * Publishes releases into a file-system repository and moves the channel pointers that name them.
 * Files are read in ordinal path order and split by ChunkReader; each chunk body is hashed with
 * SHA-256, and bodies not yet stored go through a bounded queue to compression workers that write
 * them under their hash. Once the workers finish, stored sizes are copied onto repeated
 * references, the compressed manifest is written under its version, and a channel JSON pointing at
 * it is replaced by rename. Each public method that writes to the repository holds an exclusive
 * lock file until it returns.
 */
using System.Buffers;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Channels;
using ZstdSharp;

namespace LansaNix.Patcher;

/// <summary>
/// Splits a payload directory into content-defined chunks and stores them compressed, with one
/// immutable manifest per release at <c>manifests/{version}.json.zst</c>. A channel is a small
/// pointer at a version.
/// </summary>
public static class Publisher
{
    /// <summary>Enumerates a directory as manifest entries, skipping what should never ship.</summary>
    public static List<KeyValuePair<string, string>> CollectDirectory(string directory, string destinationPrefix, Func<string, bool> exclude)
    {
        var result = new List<KeyValuePair<string, string>>();
        directory = Path.GetFullPath(directory);
        // System files and reparse points are skipped, so recursion does not follow links out of
        // the directory.
        var options = new EnumerationOptions { RecurseSubdirectories = true, AttributesToSkip = FileAttributes.System | FileAttributes.ReparsePoint };
        foreach (var path in Directory.EnumerateFiles(directory, "*", options))
        {
            // Separators become '/' so exclude predicates and manifest paths see one form; with
            // prefix "app/", "bin\game.exe" becomes "app/bin/game.exe".
            var relative = Path.GetRelativePath(directory, path).Replace('\\', '/');
            if (exclude(relative)) continue;
            var destination = string.IsNullOrEmpty(destinationPrefix) ? relative : destinationPrefix.TrimEnd('/') + "/" + relative;
            result.Add(new KeyValuePair<string, string>(destination, path));
        }
        return result;
    }

    /// <summary>Adds a release to a repository and, unless <see cref="PublishOptions.SkipChannel"/>, points a channel at it.</summary>
    public static async Task<PublishResult> PublishAsync(PublishOptions options, IProgress<string>? log = null, CancellationToken ct = default)
    {
        options.Chunking.Validate();
        // The version must start with a letter or digit and may not contain '/', so "1.4.0-rc1"
        // passes but "../x" fails, keeping the manifest path inside manifests/.
        if (!Regex.IsMatch(options.Version, "^[0-9A-Za-z][0-9A-Za-z._+-]*$"))
            throw new ArgumentException($"Invalid version '{options.Version}'.");
        if (!Regex.IsMatch(options.Channel, "^[a-z0-9-]+$"))
            throw new ArgumentException($"Invalid channel '{options.Channel}'.");

        var repo = Path.GetFullPath(options.RepoDirectory);
        Directory.CreateDirectory(repo);
        // The lock stays held across every await below and is released, and its file deleted, when
        // the method exits.
        using var repoLock = AcquireLock(repo);

        var manifestRelative = $"manifests/{options.Version}.json.zst";
        var manifestPath = Path.Combine(repo, manifestRelative);
        // This check runs under the lock, so two publishers cannot both pass it for the same
        // version.
        if (File.Exists(manifestPath))
            throw new InvalidOperationException($"Release {options.Version} already exists; releases are immutable, pick a new version.");

        // Destinations are compared case-insensitively because "Game.exe" and "game.exe" would
        // name one file on a case-insensitive file system.
        var duplicates = options.Files.GroupBy(f => f.Key, StringComparer.OrdinalIgnoreCase).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
        if (duplicates.Count > 0) throw new ArgumentException("Duplicate destination paths: " + string.Join(", ", duplicates));
        if (!options.Files.Any(f => string.Equals(f.Key, options.LaunchExe, StringComparison.OrdinalIgnoreCase)))
            throw new ArgumentException($"The launch exe '{options.LaunchExe}' is not part of the release.");

        var manifest = new Manifest
        {
            Version = options.Version,
            Created = DateTimeOffset.UtcNow,
            Launch = new LaunchInfo { Exe = options.LaunchExe, Args = options.LaunchArgs },
            Chunking = ChunkingInfo.From(options.Chunking),
        };

        // Compression fans out over threads; files are chunked in a deterministic order.
        var queue = Channel.CreateBounded<(string Hash, byte[] Bytes, int Length, ChunkRef Ref)>(Math.Max(1, options.Workers) * 2);
        // newChunks and reused change only in the producer loop; newBytes is added by the workers
        // and so uses Interlocked.
        var newChunks = 0;
        var reused = 0;
        long newBytes = 0;

        // Queue capacity is twice the worker count, so with 4 workers the producer waits once 8
        // rented buffers are queued.
        var workers = Enumerable.Range(0, Math.Max(1, options.Workers)).Select(_ => Task.Run(async () =>
        {
            // One compressor per worker, so no instance is shared between threads.
            using var compressor = new Compressor(options.CompressionLevel);
            await foreach (var item in queue.Reader.ReadAllAsync(ct))
            {
                try
                {
                    // Only the first Length bytes are compressed, because a rented array can be
                    // larger than the chunk.
                    var compressed = compressor.Wrap(item.Bytes.AsSpan(0, item.Length)).ToArray();
                    var target = Path.Combine(repo, PathRules.ChunkRelative(item.Hash));
                    Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                    // Same content, same name: concurrent publishers converge instead of corrupting.
                    var temp = target + "." + Guid.NewGuid().ToString("N") + ".tmp";
                    await File.WriteAllBytesAsync(temp, compressed, ct);
                    MoveIntoPlace(temp, target);
                    // Only the first reference of a body gets its size here; the loop after
                    // WhenAll copies it to the others.
                    item.Ref.StoredSize = compressed.Length;
                    Interlocked.Add(ref newBytes, compressed.Length);
                }
                catch (Exception e)
                {
                    // Faulting the queue makes the producer's pending WriteAsync throw instead of
                    // waiting on a full queue that fewer workers drain.
                    queue.Writer.TryComplete(e);
                    throw;
                }
                finally
                {
                    // The rented buffer goes back to the pool whether compression succeeded or
                    // not.
                    ArrayPool<byte>.Shared.Return(item.Bytes);
                }
            }
        }, ct)).ToArray();

        // Chunks that repeat within this release reference the first occurrence, so each body is
        // compressed and stored once.
        var pendingRefs = new Dictionary<string, List<ChunkRef>>();
        try
        {
            // Sorting by ordinal path makes the manifest's file order independent of the order of
            // the input list.
            foreach (var (destination, source) in options.Files.OrderBy(f => f.Key, StringComparer.Ordinal))
            {
                ct.ThrowIfCancellationRequested();
                PathRules.ValidateRelative(destination);
                log?.Report("  " + destination);

                var file = new ManifestFile { Path = destination };
                using var stream = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read, 1 << 20, FileOptions.SequentialScan);
                // The whole-file hash is fed from the same chunk bodies, so each file is read only
                // once.
                using var whole = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
                var reader = new ChunkReader(stream, options.Chunking);
                while (reader.Next(out _, out var body))
                {
                    whole.AppendData(body.Span);
                    var hash = Hashing.Sha256Hex(body.Span);
                    var chunkRef = new ChunkRef { Hash = hash, Size = body.Length };
                    file.Chunks.Add(chunkRef);
                    file.Size += body.Length;

                    // A body already queued in this release is not compressed again; this
                    // reference waits in the list for the size copy.
                    if (pendingRefs.TryGetValue(hash, out var siblings))
                    {
                        siblings.Add(chunkRef);
                        continue;
                    }

                    // A chunk stored by an earlier release is reused, and its stored size is read
                    // from disk; checked makes a file over int.MaxValue bytes throw.
                    var existing = new FileInfo(Path.Combine(repo, PathRules.ChunkRelative(hash)));
                    if (existing.Exists)
                    {
                        chunkRef.StoredSize = checked((int)existing.Length);
                        reused++;
                        continue;
                    }

                    // The hash is registered before queueing, so later repeats in this release
                    // take the branch above.
                    pendingRefs[hash] = new List<ChunkRef> { chunkRef };
                    newChunks++;
                    // The body is copied into a buffer that the worker owns and returns, so the
                    // queued item does not rest on the reader's memory after Next runs again.
                    var owned = ArrayPool<byte>.Shared.Rent(body.Length);
                    body.Span.CopyTo(owned);
                    await queue.Writer.WriteAsync((hash, owned, body.Length, chunkRef), ct);
                }

                file.Sha256 = Convert.ToHexStringLower(whole.GetHashAndReset());
                manifest.Files.Add(file);
            }
        }
        finally
        {
            // Completing the writer in finally lets the workers' loops end even when the producer
            // throws; if a worker already faulted the queue, this call does nothing.
            queue.Writer.TryComplete();
        }

        // Any worker exception is rethrown here, and StoredSize is not read until every worker has
        // finished.
        await Task.WhenAll(workers);

        // A chunk's worker wrote the compressed size onto the first handle only; the other handles
        // of the same body get the same value.
        foreach (var refs in pendingRefs.Values)
        {
            // If a body appears in three files and its worker wrote 12345, all three references
            // end with 12345.
            var size = refs[0].StoredSize;
            foreach (var handle in refs) handle.StoredSize = size;
        }

        var manifestBytes = manifest.ToCompressedBytes();
        Directory.CreateDirectory(Path.GetDirectoryName(manifestPath)!);
        await File.WriteAllBytesAsync(manifestPath, manifestBytes, ct);

        var channel = new ChannelInfo
        {
            Channel = options.Channel,
            Version = options.Version,
            Manifest = manifestRelative,
            ManifestSha256 = Hashing.Sha256Hex(manifestBytes),
            Published = DateTimeOffset.UtcNow,
            Launcher = options.Launcher,
        };
        // With SkipChannel the chunks and manifest are still written, and the returned channel
        // info is built but not saved.
        if (!options.SkipChannel) await WriteChannelAsync(repo, channel, ct);

        return new PublishResult(manifest, channel, newChunks, newBytes, reused);
    }


    /// <summary>Re-points a channel at a release that is already published.</summary>
    public static async Task<ChannelInfo> SetChannelAsync(string repoDirectory, string channelName, string version, LauncherRelease? launcher, CancellationToken ct = default)
    {
        var repo = Path.GetFullPath(repoDirectory);
        using var repoLock = AcquireLock(repo);
        var manifestRelative = $"manifests/{version}.json.zst";
        // A missing version makes this read throw, so a channel is never pointed at an absent
        // manifest.
        var bytes = await File.ReadAllBytesAsync(Path.Combine(repo, manifestRelative), ct);
        Manifest.FromCompressedBytes(bytes); // proves the release exists and is readable
        var channel = new ChannelInfo
        {
            Channel = channelName,
            Version = version,
            Manifest = manifestRelative,
            ManifestSha256 = Hashing.Sha256Hex(bytes),
            Published = DateTimeOffset.UtcNow,
            Launcher = launcher,
        };
        await WriteChannelAsync(repo, channel, ct);
        return channel;
    }

    /// <summary>Updates the self-update entry of a channel — the old launcher fetches this on its next start.</summary>
    public static async Task<ChannelInfo> PublishLauncherAsync(string repoDirectory, string channelName, string exePath, string version, CancellationToken ct = default)
    {
        // Version.TryParse needs two to four numeric parts: "1.2.3" passes and "1.2.3-beta" fails,
        // which also keeps the path segment below free of separators.
        if (!Version.TryParse(version, out _))
            throw new ArgumentException($"Launcher version must look like 1.2.3, got '{version}'.");
        var repo = Path.GetFullPath(repoDirectory);
        using var repoLock = AcquireLock(repo);
        var channelPath = Path.Combine(repo, "channels", channelName + ".json");
        if (!File.Exists(channelPath)) throw new InvalidOperationException($"Channel '{channelName}' has no release yet; publish the game first.");
        // The existing channel is kept, so only its Launcher entry changes.
        var channel = JsonSerializer.Deserialize<ChannelInfo>(await File.ReadAllBytesAsync(channelPath, ct), Json.Compact)!;

        var exe = await File.ReadAllBytesAsync(exePath, ct);
        var relative = $"launcher/{version}/LansaNixLauncher.exe";
        var target = Path.Combine(repo, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(target)!);
        await File.WriteAllBytesAsync(target, exe, ct); // immutable: the version is part of the path
        // Url is relative to the repository root; SelfUpdate.ApplyAsync compares this hash and
        // version before replacing the exe.
        channel.Launcher = new LauncherRelease { Version = version, Url = relative, Sha256 = Hashing.Sha256Hex(exe) };
        await WriteChannelAsync(repo, channel, ct);
        return channel;
    }

    private static async Task WriteChannelAsync(string repo, ChannelInfo channel, CancellationToken ct)
    {
        // A game-only publish keeps the launcher pointer the channel already had.
        var path = Path.Combine(repo, "channels", channel.Channel + ".json");
        // When Launcher is null, as in PublishAsync or SetChannelAsync without a launcher, the
        // previous file's launcher entry is carried over.
        if (channel.Launcher is null && File.Exists(path))
        {
            var previous = JsonSerializer.Deserialize<ChannelInfo>(await File.ReadAllBytesAsync(path, ct), Json.Compact);
            channel.Launcher = previous?.Launcher;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        // Written to a temp file and renamed so readers never see a half-written channel.
        var temp = path + ".tmp";
        await File.WriteAllBytesAsync(temp, JsonSerializer.SerializeToUtf8Bytes(channel, Json.Indented), ct);
        // Overwriting rename replaces the old channel in one step.
        File.Move(temp, path, overwrite: true);
    }

    /// <summary>One publisher per repository; a second one would otherwise re-chunk concurrently.</summary>
    private static FileStream AcquireLock(string repo)
    {
        try
        {
            // FileShare.None makes a second open throw IOException; DeleteOnClose removes the file
            // when the stream is disposed.
            return new FileStream(Path.Combine(repo, ".publish.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, bufferSize: 1, FileOptions.DeleteOnClose);
        }
        catch (IOException e)
        {
            throw new InvalidOperationException("Another publish is running on this repository.", e);
        }
    }

    /// <summary>Renames over the target; on Windows that fails if a reader holds it, falling back to
    /// dropping the temp copy since the competing write is byte-identical.</summary>
    private static void MoveIntoPlace(string temp, string target)
    {
        try
        {
            // When the target file exists, its content has the same hash, so overwriting it or
            // keeping it gives the same bytes.
            File.Move(temp, target, overwrite: true);
        }
        catch (Exception e) when ((e is IOException or UnauthorizedAccessException) && File.Exists(target))
        {
            // The filter applies only when the target exists; otherwise the exception propagates
            // and faults the worker.
            File.Delete(temp);
        }
    }
}
