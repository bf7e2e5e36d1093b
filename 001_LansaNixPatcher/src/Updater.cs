/*
 * Brings an installed file tree up to a release manifest by reusing chunks already on disk,
 * downloading the rest into a cache, assembling the changed files in a staging tree and then
 * swapping them in. UpdateAsync runs its stages in order: load the manifest and local state, sort
 * files into unchanged and changed, collect local chunk sources, download missing chunks in
 * parallel, assemble and verify staged files, then write the next state, next manifest and journal
 * before calling ApplyJournal. The metadata directory holds the state, the installed manifest,
 * their next copies, the journal and the chunk cache. A journal left behind is replayed first by
 * LoadState, CheckAsync and UpdateAsync. ReadChunkAsync, DownloadToCacheAsync and TryReadCached
 * share the cache, and each checks a chunk's SHA-256 against its hash before the bytes are used.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using ZstdSharp;

namespace LansaNix.Patcher;

/// <summary>The file-by-file update engine.</summary>
/// <remarks>
/// Downloads the channel manifest, plans which bytes differ (reusing every chunk that is
/// already on disk), fetches and verifies those chunks, assembles each changed file in a
/// staging tree, and only then swaps the staged files in and records the new state.
/// Every commit is journalled, so an interrupted or crashed update is rolled forward on the
/// next run rather than leaving the game half-updated.
/// </remarks>
public sealed class Updater
{
    private readonly InstallLayout _layout;
    /// <summary>
    /// Captured once at construction, so every metadata path below stays in one directory even if
    /// the layout object later reports another.
    /// </summary>
    private readonly string _metaDir;
    private readonly RepositoryClient _repo;

    public Updater(InstallLayout layout, RepositoryClient repository)
    {
        _layout = layout;
        _metaDir = layout.MetaDirectory;
        _repo = repository;
        // Default parallelism for the download stage; callers may change it before UpdateAsync
        // runs.
        DownloadConcurrency = 8;
    }

    public InstallLayout Layout => _layout;

    /// <summary>Maximum number of file chunks fetched at the same time.</summary>
    public int DownloadConcurrency { get; set; }

    string StatePath => Path.Combine(_metaDir, "state.json");
    /// <summary>
    /// The "next" state and manifest are written before the journal and promoted over the live
    /// copies by ApplyJournal, so a crash leaves either the old pair or a journal that finishes the
    /// swap.
    /// </summary>
    string NextStatePath => Path.Combine(_metaDir, "state.next.json");
    string ManifestPath => Path.Combine(_metaDir, "installed.json.zst");
    string NextManifestPath => Path.Combine(_metaDir, "installed.next.json.zst");
    string JournalPath => Path.Combine(_metaDir, "journal.json");
    string CacheDir => Path.Combine(_metaDir, "cache");

    public LocalState? LoadState()
    {
        // Replaying a leftover journal first means the state read next reflects a finished commit
        // rather than the one before it.
        RecoverInterruptedCommit();
        return LocalState.Load(StatePath);
    }

    /// <summary>Finds out whether the channel has something newer than what is installed.</summary>
    public async Task<UpdateCheck> CheckAsync(string channel, CancellationToken ct)
    {
        var state = LoadState();
        var info = await _repo.GetChannelAsync(channel, ct);
        // Counts as installed only when state exists and its launch executable is present;
        // otherwise the state is passed on as null, so a tree with state but no executable looks
        // like a fresh install.
        bool installed = state != null && File.Exists(_layout.Resolve(state.Launch.Exe));
        return new UpdateCheck(info, installed ? state : null, installed);
    }

    /// <summary>
    /// Size/mtime check that needs no network and no hashing - enough to decide the cheap
    /// launch-time integrity pass. Returns the paths that failed it.
    /// </summary>
    public List<string> QuickVerify(LocalState state)
    {
        var suspect = new List<string>();
        // Only files recorded in the state are checked; a missing file fails because Exists is
        // false, and any size or tick difference, even one newer timestamp, marks the path
        // suspect.
        foreach (var (relative, installed) in state.Files)
        {
            var info = new FileInfo(_layout.Resolve(relative));
            bool ok = info.Exists && info.Length == installed.Size
                      && info.LastWriteTimeUtc.Ticks == installed.MtimeTicks;
            if (!ok) suspect.Add(relative);
        }
        return suspect;
    }

    /// <summary>
    /// Brings the installation up to <paramref name="channel"/> and returns what was done.
    /// When this returns successfully the install matches that channel snapshot exactly;
    /// any failure is either retried transparently (downloads) or rolled forward (commit),
    /// never left half-applied.
    /// </summary>
    public async Task<UpdateSummary> UpdateAsync(
        ChannelInfo channel, bool verifyAll, IProgress<UpdateProgress>? progress, CancellationToken ct)
    {
        RecoverInterruptedCommit();
        Directory.CreateDirectory(_metaDir);

        // 1. The release manifest, together with its compressed bytes for the commit.
        var (manifest, compressedManifest) = await _repo.GetManifestAsync(channel, ct);
        // The chunking parameters come from the manifest and are validated before ChunkReader uses
        // them to re-chunk local files in step 3.
        ChunkingParameters chunking = manifest.Chunking.ToParameters();
        chunking.Validate();

        var state = LocalState.Load(StatePath);

        // The manifest that the installed files were built from.
        Manifest? built = null;
        // The previous manifest is read only when state exists, and a file that is corrupt,
        // unreadable or bad JSON is treated as absent, which pushes changed files onto the slower
        // re-chunking path.
        if (state != null && File.Exists(ManifestPath))
        {
            try { built = Manifest.FromCompressedBytes(await File.ReadAllBytesAsync(ManifestPath, ct)); }
            catch (Exception ex) when (ex is InvalidDataException or IOException or JsonException) { built = null; }
        }

        // Keyed case-insensitively like every path map here; two old paths differing only by case
        // would make ToDictionary throw.
        var oldChunksByFile = built?.Files.ToDictionary(f => f.Path, StringComparer.OrdinalIgnoreCase);
        var plans = manifest.Files.Select(f => new FilePlan(f, _layout.Resolve(f.Path))).ToList();

        // 2. Everything already on disk that we can prove is correct is reused for free.
        var installed = new Dictionary<string, InstalledFile>(StringComparer.OrdinalIgnoreCase);
        long scanTotal = 0;
        var unverified = new List<FilePlan>();
        foreach (var plan in plans)
        {
            var info = new FileInfo(plan.LocalPath);
            // A missing file is changed but has neither an old layout nor the unknown flag, so it
            // donates nothing in step 3.
            if (!info.Exists) { plan.Changed = true; continue; }

            InstalledFile? known = null;
            state?.Files.TryGetValue(plan.File.Path, out known);
            // Size and modification ticks both equal to the recorded values are taken as proof
            // that the file still holds the recorded hash, with no hashing.
            bool metadataMatches = known != null && info.Length == known.Size
                && info.LastWriteTimeUtc.Ticks == known.MtimeTicks;

            if (metadataMatches && !verifyAll)
            {
                // Recorded hash equals the new one: the file is unchanged and its recorded entry
                // is reused as is.
                if (string.Equals(known!.Sha256, plan.File.Sha256, StringComparison.OrdinalIgnoreCase))
                    installed[plan.File.Path] = known;
                else
                {
                    // Still the previously installed version; its old chunk layout tells
                    // which chunks can be reused.
                    plan.Changed = true;
                    // The old chunk list is trusted only if the previous manifest describes the
                    // exact bytes recorded in the state, compared by hash; otherwise the file must
                    // be re-chunked to find reusable pieces.
                    if (oldChunksByFile != null && oldChunksByFile.TryGetValue(plan.File.Path, out var was)
                        && string.Equals(was.Sha256, known.Sha256, StringComparison.OrdinalIgnoreCase))
                        plan.OldLayout = was.Chunks;
                    else plan.OldLayoutUnknown = true;
                }
                continue;
            }

            // Metadata didn't prove it (new, damaged, or verify-all): hash the whole file if
            // its size fits.
            if (info.Length != plan.File.Size) { plan.Changed = true; plan.OldLayoutUnknown = true; continue; }
            unverified.Add(plan);
            // scanTotal is the byte count of files to hash, used as the denominator for Scanning
            // progress.
            scanTotal += info.Length;
        }

        // Hashing the local files is the slowest part of a big update, so report it like the
        // other stages instead of pinning at 0% while it runs.
        long scanned = 0;
        progress?.Report(new UpdateProgress(UpdateStage.Scanning, 0, scanTotal, null));
        foreach (var plan in unverified)
        {
            var info = new FileInfo(plan.LocalPath);
            // The callback adds each block's byte count to scanned; for example two files of 10
            // and 30 bytes report up to 40 of 40.
            string sha = Hashing.Sha256File(plan.LocalPath,
                n => { scanned += n; progress?.Report(new UpdateProgress(UpdateStage.Scanning, scanned, scanTotal, plan.File.Path)); }, ct);
            if (string.Equals(sha, plan.File.Sha256, StringComparison.OrdinalIgnoreCase))
                installed[plan.File.Path] = new InstalledFile { Size = info.Length, MtimeTicks = info.LastWriteTimeUtc.Ticks, Sha256 = sha };
            else
            {
                plan.Changed = true;
                plan.OldLayoutUnknown = true;
            }
        }

        // Every plan not marked changed has an entry in installed; the commit step relies on that.
        var changed = plans.Where(p => p.Changed).ToList();

        // 3. Gather every byte we can get without the network, remembering where it came from.
        var local = new Dictionary<string, ChunkSource>(StringComparer.OrdinalIgnoreCase);
        // Hashes of every chunk the changed files need; re-chunked spans are kept only if their
        // hash is in this set.
        var wanted = new HashSet<string>(changed.SelectMany(p => p.File.Chunks).Select(c => c.Hash), StringComparer.OrdinalIgnoreCase);

        void Remember(string path, IEnumerable<ChunkRef> chunks)
        {
            long offset = 0;
            foreach (var chunk in chunks)
            {
                // TryAdd keeps the first source seen for a hash, and unchanged files are
                // registered first, so they win over old layouts and re-chunk results. Offsets
                // accumulate: chunk sizes 4 and 6 give offsets 0 and 4.
                local.TryAdd(chunk.Hash, new ChunkSource(path, offset, chunk.Size));
                offset += chunk.Size;
            }
        }

        // Unchanged files are laid out exactly as the new manifest says.
        foreach (var plan in plans.Where(p => !p.Changed))
            Remember(plan.LocalPath, plan.File.Chunks);

        // Changed plans knowing their old layout still donate every chunk that survived.
        foreach (var plan in changed.Where(p => p.OldLayout != null))
            Remember(plan.LocalPath, plan.OldLayout!);

        // A file whose old layout is unknown is re-chunked to find any chunks the new files
        // still need.
        var partial = changed.Where(p => p.OldLayoutUnknown && File.Exists(p.LocalPath)).ToList();
        // Scanning progress restarts here with the byte total of the files to re-chunk.
        long partialTotal = partial.Sum(p => new FileInfo(p.LocalPath).Length);
        long partialDone = 0;
        foreach (var plan in partial)
        {
            using var stream = new FileStream(plan.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read,
                1 << 20, FileOptions.SequentialScan);
            // The file is cut with the manifest's own chunking parameters, so any span identical
            // to a new chunk yields the same SHA-256 and can be matched.
            var reader = new ChunkReader(stream, chunking);
            while (reader.Next(out long offset, out var span))
            {
                // Checked per span so cancelling stops a long re-chunk between chunks.
                ct.ThrowIfCancellationRequested();
                string sha = Hashing.Sha256Hex(span.Span);
                if (wanted.Contains(sha)) local.TryAdd(sha, new ChunkSource(plan.LocalPath, offset, span.Length));
                partialDone += span.Length;
                progress?.Report(new UpdateProgress(UpdateStage.Scanning, partialDone, partialTotal, plan.File.Path));
            }
        }

        // 4. Fetch the rest into the content cache.
        Directory.CreateDirectory(CacheDir);
        var needed = new Dictionary<string, ChunkRef>(StringComparer.OrdinalIgnoreCase);
        long reusedBytes = 0;
        foreach (var chunk in changed.SelectMany(p => p.File.Chunks))
        {
            // Chunks with a local source are counted as reused once per occurrence, so a chunk
            // used twice adds its size twice.
            if (local.ContainsKey(chunk.Hash)) { reusedBytes += chunk.Size; continue; }
            var cached = new FileInfo(CachePath(chunk.Hash));
            // A cached chunk whose length equals StoredSize is kept as is and verified later when
            // read; anything else is queued once per hash, so duplicates download once.
            if (!cached.Exists || cached.Length != chunk.StoredSize) needed.TryAdd(chunk.Hash, chunk);
        }

        long assembleTotal = changed.Sum(p => p.File.Size);
        long downloadBytes = needed.Values.Sum(c => c.StoredSize);

        // Disk-space preflight, per drive: the download lands in the cache and every changed
        // file is staged whole. Where both share a drive, the larger of the two plus the
        // largest single file is needed.
        var incoming = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        var outgoing = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        // Bump keys by path root, so the cache and each install root are summed per drive.
        Bump(incoming, CacheDir, downloadBytes);
        foreach (var plan in changed)
            Bump(outgoing, _layout.RootOf(plan.File.Path), plan.File.Size);
        long largest = changed.Count == 0 ? 0 : changed.Max(p => p.File.Size);
        foreach (var root in incoming.Keys.Union(outgoing.Keys, StringComparer.OrdinalIgnoreCase))
        {
            long inBytes = incoming.GetValueOrDefault(root);
            long outBytes = outgoing.GetValueOrDefault(root);
            // Example: cache and files on one drive with 3 GB incoming, 5 GB outgoing and a
            // largest file of 2 GB need max(3, 5) + 2 = 7 GB plus the reserve; on separate drives
            // each needs only its own total.
            EnsureFreeSpace(root, inBytes > 0 && outBytes > 0 ? Math.Max(inBytes, outBytes) + largest : inBytes + outBytes);
        }

        long downloadTotal = needed.Values.Sum(c => c.StoredSize);
        long downloaded = 0;
        progress?.Report(new UpdateProgress(UpdateStage.Downloading, 0, downloadTotal, null));
        // Each chunk is downloaded independently with at most DownloadConcurrency in flight, and
        // the caller's token stops the whole loop.
        await Parallel.ForEachAsync(needed.Values,
            new ParallelOptions { MaxDegreeOfParallelism = DownloadConcurrency, CancellationToken = ct },
            async (chunk, token) =>
            {
                await DownloadToCacheAsync(chunk, n =>
                {
                    // Interlocked because callbacks run on several threads at once; a failed
                    // attempt reports a negative count, which takes its bytes back out of the
                    // total.
                    long done = Interlocked.Add(ref downloaded, n);
                    progress?.Report(new UpdateProgress(UpdateStage.Downloading, done, downloadTotal, null));
                }, token);
            });

        // Cached chunks are removed once the last file using them has been assembled.
        var cacheUses = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        // Counts how many times each non-local chunk is written across all changed files, so a
        // cache file is deleted right after its last use and the cache never needs to hold every
        // chunk at once.
        foreach (var chunk in changed.SelectMany(p => p.File.Chunks).Where(c => !local.ContainsKey(c.Hash)))
            cacheUses[chunk.Hash] = cacheUses.GetValueOrDefault(chunk.Hash) + 1;

        // 5. Assemble each changed file in the staging tree and verify it.
        long assembled = 0;
        progress?.Report(new UpdateProgress(UpdateStage.Assembling, 0, assembleTotal, null));
        // Open read streams to local source files, reused across chunks and closed in the finally
        // block even when assembly throws.
        var sources = new Dictionary<string, FileStream>(StringComparer.OrdinalIgnoreCase);
        var stagedFiles = new Dictionary<string, InstalledFile>(StringComparer.OrdinalIgnoreCase);
        try
        {
            foreach (var plan in changed)
            {
                string stagingPath = _layout.StagingPath(plan.File.Path);
                Directory.CreateDirectory(Path.GetDirectoryName(stagingPath)!);
                // FileShare.None keeps other writers off the staged file while it is built.
                using (var output = new FileStream(stagingPath, FileMode.Create, FileAccess.Write, FileShare.None, 1 << 20))
                using (var hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256))
                {
                    // Sizing the file to its final length first claims the space up front; the
                    // sequential writes that follow fill it from offset zero.
                    output.SetLength(plan.File.Size);
                    foreach (var chunk in plan.File.Chunks)
                    {
                        ct.ThrowIfCancellationRequested();
                        // Bytes come from a local file, the cache or a fresh download, in that
                        // order, and are hash-checked against the chunk before use.
                        byte[] data = await ReadChunkAsync(chunk, local, sources, ct);
                        hash.AppendData(data);
                        await output.WriteAsync(data, ct);
                        if (cacheUses.TryGetValue(chunk.Hash, out int uses))
                        {
                            // Decrement until the last use; then the cache file is removed since
                            // no later changed file needs it.
                            if (uses > 1) cacheUses[chunk.Hash] = uses - 1;
                            else
                            {
                                cacheUses.Remove(chunk.Hash);
                                File.Delete(CachePath(chunk.Hash));
                            }
                        }
                        assembled += data.Length;
                        progress?.Report(new UpdateProgress(UpdateStage.Assembling, assembled, assembleTotal, plan.File.Path));
                    }

                    // Both the SHA-256 over the concatenated chunks and the final length must
                    // match the manifest, or the update stops before anything is swapped.
                    if (!string.Equals(Convert.ToHexStringLower(hash.GetHashAndReset()), plan.File.Sha256, StringComparison.OrdinalIgnoreCase)
                        || output.Length != plan.File.Size)
                        throw new PatcherException(plan.File.Path + " did not verify after the update. Use Repair to try again.", null);
                }

                // The staged file's own size and ticks are recorded as the installed metadata for
                // the next quick check.
                var staged = new FileInfo(stagingPath);
                stagedFiles[plan.File.Path] = new InstalledFile
                {
                    Size = staged.Length,
                    MtimeTicks = staged.LastWriteTimeUtc.Ticks,
                    Sha256 = plan.File.Sha256,
                };
            }
        }
        finally
        {
            foreach (var stream in sources.Values) stream.Dispose();
        }

        // 6. Record the new state and journal the swap, then apply it.
        progress?.Report(new UpdateProgress(UpdateStage.Committing, 0, 1, null));
        // Records the channel's manifest hash and launch entry along with the new version.
        var nextState = new LocalState
        {
            Version = manifest.Version,
            Channel = channel.Channel,
            ManifestSha256 = channel.ManifestSha256,
            Launch = manifest.Launch,
        };
        // Each manifest file takes its staged entry if it changed, else the entry from the scan;
        // unchanged plans always have one there.
        foreach (var plan in plans)
            nextState.Files[plan.File.Path] = stagedFiles.TryGetValue(plan.File.Path, out var stagedFile)
                ? stagedFile
                : installed[plan.File.Path];

        var releasePaths = new HashSet<string>(manifest.Files.Select(f => f.Path), StringComparer.OrdinalIgnoreCase);
        var previousPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (state != null) previousPaths.UnionWith(state.Files.Keys);
        // Paths known from either the old state or the old manifest count as previous, so files
        // from either source that the release drops are deleted.
        if (built != null) previousPaths.UnionWith(built.Files.Select(f => f.Path));

        var journal = new CommitJournal
        {
            Moves = changed.Select(p => p.File.Path).ToList(),
            Deletes = previousPaths.Where(p => !releasePaths.Contains(p)).ToList(),
        };

        // The next state and manifest are written before the journal exists, so a replayed journal
        // always finds them.
        nextState.Save(NextStatePath);
        await File.WriteAllBytesAsync(NextManifestPath, compressedManifest, ct);
        string journalTemp = JournalPath + ".tmp";
        // Written to a temporary name and moved into place so the journal is either complete or
        // absent; this write ignores cancellation.
        await File.WriteAllBytesAsync(journalTemp, JsonSerializer.SerializeToUtf8Bytes(journal, Json.Compact), CancellationToken.None);
        File.Move(journalTemp, JournalPath, true);
        // Once the journal is in place the swap proceeds; if it fails, the journal remains and the
        // next run replays it.
        ApplyJournal(journal);

        progress?.Report(new UpdateProgress(UpdateStage.Committing, 1, 1, null));
        // downloaded counts only bytes fetched by the parallel stage; rollbacks from failed
        // attempts are already subtracted.
        return new UpdateSummary(manifest.Version, journal.Moves.Count, journal.Deletes.Count, downloaded, reusedBytes);
    }

    string CachePath(string hash) => Path.Combine(CacheDir, hash);

    private async Task DownloadToCacheAsync(ChunkRef chunk, Action<int> onBytes, CancellationToken ct)
    {
        // Up to five attempts; waits are 1, 2, 4 and 8 seconds after attempts one to four, and the
        // fifth failure throws.
        for (int attempt = 1; ; attempt++)
        {
            long reported = 0;
            try
            {
                byte[] stored = await _repo.GetChunkAsync(chunk.Hash, chunk.StoredSize, n =>
                {
                    reported += n;
                    onBytes(n);
                }, ct);
                // The chunk's hash is of the uncompressed bytes, so the download is decompressed
                // and hashed before it is stored compressed.
                if (!string.Equals(Hashing.Sha256Hex(Decompress(stored, chunk.Size)), chunk.Hash, StringComparison.OrdinalIgnoreCase))
                    throw new IOException("Chunk " + chunk.Hash.Substring(0, 12) + " is corrupt.");

                string path = CachePath(chunk.Hash);
                // The thread id in the temporary name keeps concurrent writers on different
                // threads from sharing one temp file; the move then replaces any existing cache
                // entry.
                string temp = path + "." + Environment.CurrentManagedThreadId + ".tmp";
                await File.WriteAllBytesAsync(temp, stored, ct);
                File.Move(temp, path, true);
                return;
            }
            catch (Exception ex) when (ex is IOException or HttpRequestException or InvalidDataException
                                       || ex is TaskCanceledException && !ct.IsCancellationRequested)
            {
                // Rolls back the bytes this attempt reported, so progress does not count a failed
                // download twice.
                onBytes(checked((int)-reported));
                if (attempt >= 5)
                    throw new PatcherException("Downloading the update failed. Check your connection and try again.", ex);
                await Task.Delay(TimeSpan.FromSeconds(Math.Pow(2, attempt - 1)), ct);
            }
        }
    }

    private static byte[] Decompress(byte[] stored, int expectedSize)
    {
        try
        {
            using var decompressor = new Decompressor();
            // Output length is limited only by int.MaxValue; the exact expected size is enforced
            // right after.
            byte[] data = decompressor.Unwrap(stored, int.MaxValue).ToArray();
            if (data.Length != expectedSize)
                throw new InvalidDataException("Chunk size mismatch after decompression.");
            return data;
        }
        catch (ZstdException ex)
        {
            // Zstd errors are rethrown as InvalidDataException so the download retry and
            // TryReadCached treat them like any other bad chunk.
            throw new InvalidDataException("Chunk does not decompress.", ex);
        }
    }

    private async Task<byte[]> ReadChunkAsync(ChunkRef chunk, Dictionary<string, ChunkSource> local,
        Dictionary<string, FileStream> sources, CancellationToken ct)
    {
        // A local source is used only if the full span reads back and hashes correctly; otherwise
        // the entry is dropped so later chunks with this hash skip straight to the cache.
        if (local.TryGetValue(chunk.Hash, out var source))
        {
            if (!sources.TryGetValue(source.Path, out var stream))
            {
                // Opened once per source file and kept in the caller's dictionary; RandomAccess
                // because reads jump to each chunk's offset.
                stream = new FileStream(source.Path, FileMode.Open, FileAccess.Read, FileShare.Read, 1 << 16, FileOptions.RandomAccess);
                sources[source.Path] = stream;
            }

            var data = new byte[chunk.Size];
            stream.Position = source.Offset;
            int total = 0;
            while (total < data.Length)
            {
                int read = await stream.ReadAsync(data.AsMemory(total), ct);
                // A zero-byte read means the file ended early, so total stays short and the hash
                // check below is skipped.
                if (read == 0) break;
                total += read;
            }
            if (total == data.Length && string.Equals(Hashing.Sha256Hex(data), chunk.Hash, StringComparison.OrdinalIgnoreCase))
                return data;
            local.Remove(chunk.Hash);
        }

        string cachePath = CachePath(chunk.Hash);
        if (File.Exists(cachePath))
        {
            // An unreadable or mismatching cache file is deleted and replaced by a fresh download.
            var cached = TryReadCached(await File.ReadAllBytesAsync(cachePath, ct), chunk);
            if (cached != null) return cached;
            File.Delete(cachePath);
        }

        // Progress is not reported for downloads made here during assembly.
        await DownloadToCacheAsync(chunk, _ => { }, ct);
        return TryReadCached(await File.ReadAllBytesAsync(cachePath, ct), chunk)
               ?? throw new PatcherException("Chunk " + chunk.Hash.Substring(0, 12) + " is corrupt after download.", null);
    }

    private static byte[]? TryReadCached(byte[] stored, ChunkRef chunk)
    {
        try
        {
            var data = Decompress(stored, chunk.Size);
            // Null for data that fails to decompress, has the wrong size or hashes differently, so
            // callers can fall back.
            return string.Equals(Hashing.Sha256Hex(data), chunk.Hash, StringComparison.OrdinalIgnoreCase) ? data : null;
        }
        catch (InvalidDataException)
        {
            return null;
        }
    }

    private static void EnsureFreeSpace(string root, long bytes)
    {
        // An empty root, as Bump produces for a relative path, skips the check.
        if (string.IsNullOrEmpty(root)) return;
        // Keeps 200 MiB free beyond the computed need.
        const long reserve = 200L * 1024 * 1024;
        try
        {
            long free = new DriveInfo(root).AvailableFreeSpace;
            if (free < bytes + reserve)
                throw new PatcherException(
                    $"Not enough disk space: the update needs {Format(bytes + reserve)} free on {root}, there is {Format(free)}.", null);
        }
        catch (ArgumentException)
        {
        }
    }

    private static string Format(long bytes)
    {
        // Below 1 GiB shows whole megabytes, for example 524288000 bytes gives "500 MB"; from 1
        // GiB up, one decimal of gigabytes, 1610612736 bytes giving "1.5 GB".
        if (bytes < 1L << 30) return $"{bytes / 1048576.0:0} MB";
        return $"{bytes / 1073741824.0:0.0} GB";
    }

    /// <summary>Rolls forward a commit that was journalled but not finished.</summary>
    public void RecoverInterruptedCommit()
    {
        if (!File.Exists(JournalPath)) return;
        // A journal that deserializes to null is treated as empty, which still promotes the next
        // state and manifest and removes the journal.
        var journal = JsonSerializer.Deserialize<CommitJournal>(File.ReadAllBytes(JournalPath), Json.Compact) ?? new CommitJournal();
        ApplyJournal(journal);
    }

    private void ApplyJournal(CommitJournal journal)
    {
        // Moves are skipped when the staged file is gone, so replaying a partly applied journal
        // only moves what is left.
        foreach (var relative in journal.Moves)
        {
            string staged = _layout.StagingPath(relative);
            string target = _layout.Resolve(relative);
            if (!File.Exists(staged)) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            try
            {
                File.Move(staged, target, true);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                // A failed move aborts before the state is promoted and before the journal is
                // deleted, so the next run retries the rest.
                throw new PatcherException("Could not replace " + relative + ". Close the game and try again.", ex);
            }
        }

        foreach (var relative in journal.Deletes)
        {
            string target = _layout.Resolve(relative);
            try
            {
                // Delete failures are ignored; a stale file left behind does not block the commit.
                if (File.Exists(target)) File.Delete(target);
                DeleteEmptyParents(Path.GetDirectoryName(target), _layout.RootOf(relative));
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
            }
        }

        // Promotion happens only after every move, so the live state never describes files that
        // are not yet in place.
        if (File.Exists(NextManifestPath)) File.Move(NextManifestPath, ManifestPath, true);
        if (File.Exists(NextStatePath)) File.Move(NextStatePath, StatePath, true);
        // Removing the journal marks the commit finished; staging and cache cleanup after it is
        // best effort.
        File.Delete(JournalPath);

        foreach (var directory in _layout.StagingDirectories())
            TryDeleteDirectory(directory);
        TryDeleteDirectory(CacheDir);
    }

    private static void DeleteEmptyParents(string? directory, string rootDirectory)
    {
        string root = rootDirectory.TrimEnd(Path.DirectorySeparatorChar);
        // Walks upward only while strictly inside the root and empty; with root D:\Game and a
        // deleted D:\Game\a\b\x.pak it removes b, then a if empty, and stops at D:\Game.
        while (directory != null
               && directory.Length > root.Length
               && directory.StartsWith(root, StringComparison.OrdinalIgnoreCase)
               && Directory.Exists(directory)
               && !Directory.EnumerateFileSystemEntries(directory).Any())
        {
            Directory.Delete(directory);
            directory = Path.GetDirectoryName(directory);
        }
    }

    private static void TryDeleteDirectory(string path)
    {
        try
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }

    internal static void Bump(Dictionary<string, long> needs, string path, long bytes)
    {
        // Groups by drive root, for example "C:\" for C:\Game\data.pak; a relative path gives the
        // empty key.
        string root = Path.GetPathRoot(path) ?? "";
        needs[root] = needs.GetValueOrDefault(root) + bytes;
    }

    /// <summary>
    /// Where a chunk's bytes lie inside an existing local file.
    /// </summary>
    private sealed record ChunkSource(string Path, long Offset, int Size);

    private sealed class FilePlan
    {
        /// <summary>
        /// True when the local file does not already match the manifest and must be assembled.
        /// </summary>
        public bool Changed;
        /// <summary>
        /// Chunk list of the previous version, set only when that file still holds exactly those
        /// bytes.
        /// </summary>
        public List<ChunkRef>? OldLayout;
        /// <summary>
        /// Set when the old bytes may still be useful but their chunk boundaries are not known, so
        /// step 3 re-chunks the file.
        /// </summary>
        public bool OldLayoutUnknown;

        public FilePlan(ManifestFile file, string localPath)
        {
            File = file;
            LocalPath = localPath;
        }

        public ManifestFile File { get; }
        public string LocalPath { get; }
    }
}
