using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;

namespace LansaNix.Setup.Install;

/// <summary>
/// Installs or updates the game's client files from a signed release manifest,
/// verifying SHA-256 for every package downloaded and every file written. Files that
/// already match are left alone; each missing file gets a package that holds it.
///
/// Packages are downloaded whole or in <see cref="ChunkBytes"/> ranges,
/// <see cref="Connections"/> at a time, and a failed or damaged download moves on to
/// the next mirror, <see cref="MaxAttempts"/> times over.
/// </summary>
public sealed class ClientInstaller
{
    public ClientInstaller(PublisherConfig config, HttpClient http, string cacheDir)
    {
        this.config = config;
        this.http = http;
        this.cacheDir = cacheDir;
    }

    private enum Present
    {
        /// <summary>The file is absent or has the wrong size or hash.</summary>
        No,
        /// <summary>The file is what the manifest says.</summary>
        Yes,
        /// <summary>
        /// The game's managed file is patched, with the original kept under
        /// lansanix-backup/ beside it; the backup matches the manifest.
        /// </summary>
        Patched
    }

    private readonly PublisherConfig config;
    private readonly HttpClient http;
    private readonly string cacheDir;

    /// <summary>Phase, bytes done in that phase, bytes of the whole job.</summary>
    public Action<string, long, long>? Progress { get; set; }
    public Action<string>? Log { get; set; }

    /// <summary>Tries per package, spread over the mirrors.</summary>
    public int MaxAttempts { get; set; } = 8;

    /// <summary>Parallel pieces per URL; set to 1 to stream each package whole instead.</summary>
    public int Connections { get; set; } = 1;

    /// <summary>The size of one piece when a package is split.</summary>
    public int ChunkBytes { get; set; } = 8 * 1024 * 1024;

    public Func<int, TimeSpan> Backoff { get; set; } = attempt =>
        TimeSpan.FromSeconds(Math.Min(30, 1 << Math.Min(attempt, 5)));

    /// <summary>The verified manifests and the mirror they came from.</summary>
    public sealed record Manifests(ReleaseManifest Full, ReleaseManifest? Delta, string Origin);

    public async Task<Manifests> FetchAsync(CancellationToken ct = default)
    {
        Exception? last = null;
        foreach (var origin in config.Origins)
        {
            try
            {
                var fullBytes = await GetBytesAsync(origin + config.FullManifest, ct);
                var fullSig = await GetBytesAsync(origin + config.FullSignature, ct);
                var full = ReleaseManifest.Verify(fullBytes, fullSig, config);
                Log?.Invoke($"manifest from {origin}: {full.Release.Id} sequence {full.Release.Sequence}, {full.TargetFiles.Count} files");

                // The delta is an optimization over a download we can already do; a
                // failure fetching it costs the delta, not the install.
                ReleaseManifest? delta = null;
                if (!string.IsNullOrEmpty(config.DeltaManifest) && !string.IsNullOrEmpty(config.DeltaSignature))
                {
                    try
                    {
                        var da = await GetBytesAsync(origin + config.DeltaManifest, ct);
                        var ds = await GetBytesAsync(origin + config.DeltaSignature, ct);
                        delta = ReleaseManifest.Verify(da, ds, config);
                        // A delta is kept only if it builds the same content as the full manifest;
                        // otherwise its packages could disagree with the full file list.
                        if (delta.Release.TargetBuild.ContentSha256 != full.Release.TargetBuild.ContentSha256)
                            delta = null;
                    }
                    catch (Exception ex) when (ex is HttpRequestException or InstallException or TaskCanceledException)
                    {
                        Log?.Invoke($"delta manifest from {origin} skipped: {ex.Message}");
                    }
                }
                return new Manifests(full, delta, origin);
            }
            catch (InstallException ex)
            {
                last = ex;
                Log?.Invoke($"{origin}: {ex.Message}");
            }
            catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or IOException)
            {
                last = ex;
                Log?.Invoke($"{origin}: {ex.Message}");
            }
        }
        // The last manifest error is reported as it is; only network-type failures get the general
        // message.
        throw last as InstallException ?? new InstallException(
            "Genesis' download servers could not be reached.",
            "Check the internet connection and try again. Some internet providers block Genesis' mirror: connecting through Cloudflare WARP (or another VPN) helps, or install the game with the Genesis launcher and pick its folder instead. If the servers moved, a newer LansaNix (or LansaNix.download.json) has the new addresses.");
    }

    private async Task<byte[]> GetBytesAsync(string url, CancellationToken ct)
    {
        using var response = await http.GetAsync(url, ct);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsByteArrayAsync(ct);
    }

    /// <summary>A manifest file missing from the game folder and the package it comes from.</summary>
    public sealed record Need(ReleaseManifest.TargetFile File, ReleaseManifest.Package Package);

    public sealed record Plan(
        IReadOnlyList<Need> Needed,
        int Present,
        int KeptPatched,
        long NeededBytes,
        IReadOnlyList<ReleaseManifest.Package> Packages)
    {
        /// <summary>The whole wire bill: every package this plan needs, taken whole.</summary>
        public long DownloadBytes => Packages.Sum(p => (long)p.Length);

        /// <summary>The largest package in the plan.</summary>
        public long LargestPackage => Packages.Count == 0 ? 0 : Packages.Max(p => (long)p.Length);
    }

    public Plan MakePlan(Manifests manifests, string folder, Func<string, bool>? include = null)
    {
        var files = manifests.Full.TargetFiles.Where(t => include is null || include(t.Path)).ToList();
        var toHash = files.Sum(t => t.Length);
        long hashed = 0;
        var missing = new List<ReleaseManifest.TargetFile>();
        var keptPatched = 0;
        var gate = new object();
        var watch = Stopwatch.StartNew();
        // Hashing runs on 2 to 6 threads, whatever the processor count.
        Parallel.ForEach(files, new ParallelOptions { MaxDegreeOfParallelism = Math.Clamp(Environment.ProcessorCount, 2, 6) }, t =>
        {
            var state = FileState(folder, t);
            // The lists and counters are shared by the parallel workers, so every update happens
            // under the lock.
            lock (gate)
            {
                if (state == Present.No) missing.Add(t);
                else if (state == Present.Patched) keptPatched++;
                hashed += t.Length;
                // Progress is reported at most about every 250 ms; the call after the loop always
                // reports completion.
                if (watch.ElapsedMilliseconds > 250)
                {
                    watch.Restart();
                    Progress?.Invoke("Checking the game files", hashed, toHash);
                }
            }
        });
        Progress?.Invoke("Checking the game files", toHash, toHash);

        // When the full and delta manifests share a package id, the full manifest's entry is used.
        var packages = manifests.Full.Packages.Concat(manifests.Delta?.Packages ?? [])
            .GroupBy(p => p.Id)
            .ToDictionary(g => g.Key, g => g.First());
        // Each file version, keyed by path and hash, maps to its packages sorted smallest first.
        // Operations naming an unknown package are ignored.
        var sources = manifests.Full.Operations.Concat(manifests.Delta?.Operations ?? [])
            .Where(o => o.Action is "add" or "replace" && packages.ContainsKey(o.PackageId))
            .GroupBy(o => (o.Path, o.Sha256))
            .ToDictionary(g => g.Key, g => g.Select(o => packages[o.PackageId])
                .DistinctBy(p => p.Id).OrderBy(p => p.Length).ToList());
        // Each file joins a package some other missing file needs already, or the
        // smallest one holding it; files with the fewest sources are placed first.
        var chosen = new Dictionary<string, ReleaseManifest.Package>();
        var needs = new List<Need>();
        // Files with no source sort first (count 0), so a missing package fails the plan before
        // any choice is made. Ordinal path order keeps the plan the same from run to run.
        foreach (var t in missing.OrderBy(t => sources.TryGetValue((t.Path, t.Sha256), out var c) ? c.Count : 0)
                     .ThenBy(t => t.Path, StringComparer.Ordinal))
        {
            if (!sources.TryGetValue((t.Path, t.Sha256), out var candidates) || candidates.Count == 0)
                throw new InstallException($"Genesis' release has no package for {t.Path}.", "Try again later.");
            // Reusing a package already chosen keeps the package count down; otherwise the
            // smallest candidate is taken.
            var package = candidates.FirstOrDefault(c => chosen.ContainsKey(c.Id)) ?? candidates[0];
            chosen.TryAdd(package.Id, package);
            needs.Add(new Need(t, package));
        }
        // Packages are downloaded in manifest order, full first, then delta.
        var order = manifests.Full.Packages.Concat(manifests.Delta?.Packages ?? [])
            .Select(p => p.Id).Distinct().ToList();
        return new Plan(needs, files.Count - missing.Count, keptPatched,
            missing.Sum(t => t.Length), [.. chosen.Values.OrderBy(p => order.IndexOf(p.Id))]);
    }

    /// <summary>Whether a file is as the manifest describes, or is a patched managed
    /// file whose original in the backup folder is (<see cref="Present.Patched"/>).</summary>
    private static Present FileState(string folder, ReleaseManifest.TargetFile t)
    {
        var path = Path.Combine(folder, t.Path);
        if (Matches(path, t)) return Present.Yes;
        // A managed file counts as patched only if some file is in place and its backup matches
        // the manifest; the file's own content is not checked.
        if (t.Path.StartsWith("ro3_Data/Managed/", StringComparison.OrdinalIgnoreCase)
            && File.Exists(path)
            && Matches(Path.Combine(folder, "lansanix-backup", Path.GetFileName(t.Path)), t))
            return Present.Patched;
        return Present.No;
    }

    private static bool Matches(string path, ReleaseManifest.TargetFile t)
    {
        var fi = new FileInfo(path);
        return fi.Exists && fi.Length == t.Length && string.Equals(Sha256(path), t.Sha256, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Applies a plan: one whole-package download per package needed, extracted
    /// in place.</summary>
    public async Task ApplyAsync(Plan plan, string folder, CancellationToken ct = default)
    {
        Directory.CreateDirectory(folder);
        Directory.CreateDirectory(cacheDir);

        var total = plan.DownloadBytes;
        long before = 0;
        foreach (var package in plan.Packages)
        {
            var files = plan.Needed.Where(n => n.Package.Id == package.Id).Select(n => n.File).ToList();
            // The offset is captured per package because before changes before the progress
            // callback runs.
            var offset = before;
            var zip = await DownloadAsync(package,
                (done, _) => Progress?.Invoke("Downloading", offset + done, total), ct);
            before += package.Length;

            // If extraction throws, the verified zip stays in the cache and is reused on the next
            // run.
            Extract(zip, files, folder);
            File.Delete(zip);
            Log?.Invoke($"package {package.Id[..12]}: {files.Count} files written");
        }
    }

    /// <summary>Downloads one package into the cache, resuming a partial file on disk;
    /// with more than one <see cref="Connections"/> a large package is fetched in
    /// <see cref="ChunkBytes"/> pieces, a few at a time. A cached file that verifies is
    /// returned as it is. Mirrors take turns, <see cref="MaxAttempts"/> times over, with
    /// a pause between.</summary>
    public async Task<string> DownloadAsync(ReleaseManifest.Package package,
        Action<long, long>? progress = null, CancellationToken ct = default)
    {
        // The id becomes a cache file name, so only 64 lowercase hex characters are accepted;
        // nothing with separators or dots can reach Path.Combine.
        if (!System.Text.RegularExpressions.Regex.IsMatch(package.Id, "^[0-9a-f]{64}$"))
            throw new InstallException($"The manifest has a malformed package id ({package.Id}).",
                "Do not use this download source.");

        Directory.CreateDirectory(cacheDir);
        var final = Path.Combine(cacheDir, package.Id + ".zip");
        var part = final + ".part";
        // A cached package is reused only when both its size and SHA-256 match; anything else is
        // deleted and downloaded again.
        if (File.Exists(final))
        {
            if (new FileInfo(final).Length == package.Length
                && string.Equals(Sha256(final), package.Sha256, StringComparison.OrdinalIgnoreCase))
                return final;
            File.Delete(final);
        }

        var urls = config.PackageUrls(package.Url);
        Exception? last = null;
        for (var attempt = 0; attempt < MaxAttempts; attempt++)
        {
            // Mirrors take turns by attempt number. With 3 URLs and 8 attempts, the order is
            // 0,1,2,0,1,2,0,1.
            var url = urls[attempt % urls.Count];
            try
            {
                var have = File.Exists(part) ? new FileInfo(part).Length : 0L;
                // A part longer than the package cannot be a prefix of it, so it is dropped and
                // the download starts from zero.
                if (have > package.Length)
                {
                    File.Delete(part);
                    have = 0;
                }
                // Ranges are only used when more than two chunks remain. With the default 8 MiB
                // chunks, that means over 16 MiB still to fetch.
                if (have < package.Length && Connections > 1 && package.Length - have > 2L * ChunkBytes)
                {
                    try { await FetchPartsAsync(url, part, have, package.Length, progress, ct); }
                    catch (RangesNotServedException) // a mirror without ranges: one connection
                    {
                        Log?.Invoke($"package {package.Id[..12]} from {url}: no ranges, using one connection");
                        // Chunks already appended before the refusal stay on disk, so one
                        // connection resumes from the part's current length, not from have.
                        await FetchRangeAsync(url, part, new FileInfo(part).Length, package.Length, progress, ct);
                    }
                }
                else if (have < package.Length)
                    await FetchRangeAsync(url, part, have, package.Length, progress, ct);
                progress?.Invoke(package.Length, package.Length);
                Progress?.Invoke("Checking the download", 0, 0);
                // The hash covers the whole part, resumed bytes included. A mismatch deletes it so
                // the next attempt starts afresh instead of resuming damaged bytes.
                if (string.Equals(Sha256(part), package.Sha256, StringComparison.OrdinalIgnoreCase))
                {
                    File.Move(part, final, overwrite: true);
                    return final;
                }
                Log?.Invoke($"package {package.Id[..12]} from {url}: wrong SHA-256, downloading it again");
                File.Delete(part);
                last = new InstallException("A downloaded package was damaged.", "Try again.");
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested) { throw; }
            catch (Exception ex) when (ex is HttpRequestException or IOException or TaskCanceledException or InvalidDataException)
            {
                last = ex;
                Log?.Invoke($"package {package.Id[..12]} from {url}: {ex.Message} (attempt {attempt + 1})");
            }
            // The default pause is 1, 2, 4, 8, 16 s for attempts 0 to 4, then 30 s; 1 << 5 is 32,
            // which Math.Min caps.
            await Task.Delay(Backoff(attempt), ct);
        }
        throw new InstallException(
            "A game package could not be downloaded (" + last?.Message + ").",
            "Check the internet connection and run the same command again: the download resumes where it stopped.");
    }

    /// <summary>Several pieces at once, appended to <paramref name="part"/> in order;
    /// a file already partly written resumes where it ended.</summary>
    private async Task FetchPartsAsync(string url, string part, long have, long length,
        Action<long, long>? progress, CancellationToken ct)
    {
        using var stop = CancellationTokenSource.CreateLinkedTokenSource(ct);
        var running = new Queue<Task<byte[]>>();
        long next = have;
        long done = have;
        try
        {
            // Append keeps the bytes already on disk; Create truncates any stray file when
            // starting from zero.
            await using var file = new FileStream(part,
                have > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.None, 1 << 20);
            while (done < length)
            {
                // At most Connections chunks are in flight, and none are started past the end of
                // the package.
                while (running.Count < Connections && next < length)
                {
                    // The last chunk is clipped to the package. With next = 16 MiB, ChunkBytes = 8
                    // MiB and length = 20 MiB, the range is 16 MiB to 20 MiB − 1.
                    var to = Math.Min(next + ChunkBytes, length) - 1;
                    running.Enqueue(FetchChunkAsync(url, next, to, stop.Token));
                    next = to + 1;
                }
                // Chunks are awaited in the order they were queued, so bytes reach the file in
                // order even if a later chunk finishes first.
                var data = await running.Dequeue();
                await file.WriteAsync(data, stop.Token);
                done += data.Length;
                progress?.Invoke(done, length);
            }
        }
        finally
        {
            // Leaving early, by failure or cancellation, stops the chunks still running and waits
            // for them. WhenAny waits without rethrowing, so the first error is the one that
            // propagates.
            await stop.CancelAsync();
            foreach (var still in running)
                await Task.WhenAny(still); // its exception, if it had one, is its own
        }
    }

    private async Task<byte[]> FetchChunkAsync(string url, long from, long to, CancellationToken ct)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Range = new RangeHeaderValue(from, to);
        using var response = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct);
        response.EnsureSuccessStatusCode();
        // A 200 reply to a range request would carry the whole file, not the requested slice, so
        // it is reported as no range support.
        if (response.StatusCode != HttpStatusCode.PartialContent)
            throw new RangesNotServedException();
        // The buffer is exactly the range size; ReadExactlyAsync throws if the body ends short.
        var data = new byte[to - from + 1];
        await using var body = await response.Content.ReadAsStreamAsync(ct);
        await body.ReadExactlyAsync(data, ct);
        return data;
    }

    /// <summary>One connection from <paramref name="have"/>, into <paramref name="part"/>,
    /// resuming by range when the server keeps them and the file on disk has bytes.</summary>
    private async Task FetchRangeAsync(string url, string part, long have, long length,
        Action<long, long>? progress, CancellationToken ct)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        // An open-ended range asks for everything from have to the end.
        if (have > 0) request.Headers.Range = new RangeHeaderValue(have, null);
        using var response = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct);
        // A 416 means the part on disk does not fit the server's file.
        if (response.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
        {
            // The part on disk does not fit what the server has; the next try starts afresh.
            File.Delete(part);
            throw new InvalidDataException("range not satisfiable");
        }
        response.EnsureSuccessStatusCode();

        var resumed = have > 0 && response.StatusCode == HttpStatusCode.PartialContent;
        // Without a 206 the body starts at byte 0, so counting restarts and the file is opened
        // with Create, which truncates it.
        if (have > 0 && !resumed) have = 0; // a server without ranges always sends the whole file

        await using var body = await response.Content.ReadAsStreamAsync(ct);
        await using var file = new FileStream(part, resumed ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.None, 1 << 20);
        var buffer = new byte[1 << 20];
        var done = have;
        int read;
        while ((read = await body.ReadAsync(buffer, ct)) > 0)
        {
            // Writing stops before the file can grow past the package size.
            if (done + read > length)
                throw new InvalidDataException("the server sent more than the package size");
            await file.WriteAsync(buffer.AsMemory(0, read), ct);
            done += read;
            progress?.Invoke(done, length);
        }
        // A body that ends early raises IOException, which the retry loop catches and resumes
        // from.
        if (done != length)
            throw new IOException($"the download stopped at {done} of {length} bytes");
    }

    /// <summary>The server answered a range request with something other than a
    /// partial response.</summary>
    private sealed class RangesNotServedException : Exception
    {
        public RangesNotServedException() : base("the server does not serve ranges")
        { }
    }

    public static string Sha256(string path)
    {
        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1 << 20);
        return Convert.ToHexStringLower(SHA256.HashData(stream));
    }

    /// <summary>Writes the listed files from a package: verified against the manifest,
    /// written atomically (a temporary file and a move), and an existing backup of a
    /// managed assembly refreshed with the new copy.</summary>
    public static void Extract(string zipPath, IEnumerable<ReleaseManifest.TargetFile> files, string folder)
    {
        using var zip = ZipFile.OpenRead(zipPath);
        var entries = new Dictionary<string, ZipArchiveEntry>(StringComparer.Ordinal);
        foreach (var entry in zip.Entries)
            entries.TryAdd(entry.FullName.Replace('\\', '/'), entry);

        foreach (var t in files)
        {
            // The path is checked before it is combined with the folder, so nothing is written
            // outside it.
            if (!ReleaseManifest.SafePath(t.Path))
                throw new InstallException($"Unsafe path {t.Path}.", "Do not use this download source.");
            if (!entries.TryGetValue(t.Path, out var entry))
                throw new InstallException($"The package lacks {t.Path}.", "Try again later.");

            var dest = Path.GetFullPath(Path.Combine(folder, t.Path));
            Directory.CreateDirectory(Path.GetDirectoryName(dest)!);
            // The temporary file sits beside the destination, so the move stays on one volume, and
            // the old file is replaced only after size and hash match.
            var temp = dest + ".lansanix-new";
            using (var src = entry.Open())
            using (var dst = new FileStream(temp, FileMode.Create, FileAccess.Write, FileShare.None, 1 << 20))
            {
                using var hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
                var buffer = new byte[1 << 20];
                long size = 0;
                int read;
                while ((read = src.Read(buffer)) > 0)
                {
                    hash.AppendData(buffer, 0, read);
                    dst.Write(buffer, 0, read);
                    size += read;
                }
                if (size != t.Length || !string.Equals(Convert.ToHexStringLower(hash.GetHashAndReset()), t.Sha256, StringComparison.OrdinalIgnoreCase))
                {
                    // The stream is closed first so the temporary file can be deleted.
                    dst.Dispose();
                    File.Delete(temp);
                    throw new InstallException($"{t.Path} in the package does not match the manifest.", "Try again later.");
                }
            }
            File.Move(temp, dest, overwrite: true);

            if (t.Path.StartsWith("ro3_Data/Managed/", StringComparison.OrdinalIgnoreCase))
            {
                var backup = Path.Combine(folder, "lansanix-backup", Path.GetFileName(t.Path));
                // Only an existing backup is refreshed, so a file shown as Patched keeps a backup
                // matching the new manifest.
                if (File.Exists(backup)) File.Copy(dest, backup, overwrite: true);
            }
        }
    }
}
