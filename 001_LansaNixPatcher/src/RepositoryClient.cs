using System.Net;

namespace LansaNix.Patcher;

/// <summary>
/// Read side of the repository, over plain HTTP. Everything served is immutable except the
/// channel pointers, which are fetched with no-cache.
/// </summary>
public sealed class RepositoryClient : IDisposable
{
    private readonly HttpClient _http;
    private readonly bool _ownsClient;

    public RepositoryClient(Uri baseUri, HttpMessageHandler? handler = null)
    {
        if (!baseUri.AbsoluteUri.EndsWith('/')) baseUri = new Uri(baseUri.AbsoluteUri + "/");
        if (handler is null)
        {
            _http = new HttpClient(new SocketsHttpHandler
            {
                AutomaticDecompression = DecompressionMethods.None, // chunks are already zstd-compressed
                MaxConnectionsPerServer = 16,
                PooledConnectionLifetime = TimeSpan.FromMinutes(5),
            });
        }
        else
        {
            // The caller keeps ownership of a supplied handler, so disposing this client leaves it
            // open.
            _http = new HttpClient(handler, disposeHandler: false);
        }
        _ownsClient = true;
        _http.BaseAddress = baseUri;
        _http.Timeout = TimeSpan.FromSeconds(60);
        _http.DefaultRequestHeaders.UserAgent.ParseAdd("LansaNixLauncher/1.0");
    }

    public Uri BaseUri => _http.BaseAddress!;

    /// <summary>Fetched with no-cache so a republished channel is seen right away.</summary>
    public async Task<ChannelInfo> GetChannelAsync(string channel, CancellationToken ct)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, $"channels/{channel}.json");
        request.Headers.CacheControl = new() { NoCache = true };
        using var response = await _http.SendAsync(request, ct);
        if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            throw new PatcherException($"Channel '{channel}' does not exist on the update server.");
        response.EnsureSuccessStatusCode();
        await using var stream = await response.Content.ReadAsStreamAsync(ct);
        return await System.Text.Json.JsonSerializer.DeserializeAsync<ChannelInfo>(stream, Json.Compact, ct)
               ?? throw new PatcherException("The update server returned an empty channel.");
    }

    /// <summary>Downloads and hash-checks a release manifest; the hash in the channel guards against truncation.</summary>
    public async Task<(Manifest Manifest, byte[] Raw)> GetManifestAsync(ChannelInfo channel, CancellationToken ct)
    {
        PathRules.ValidateRelative(channel.Manifest);
        var bytes = await _http.GetByteArrayAsync(channel.Manifest, ct);
        // The hex is compared case-insensitively, so either casing from the channel matches.
        if (!string.Equals(Hashing.Sha256Hex(bytes), channel.ManifestSha256, StringComparison.OrdinalIgnoreCase))
            throw new PatcherException("The release manifest is corrupt (hash mismatch). Try again in a moment.");
        return (Manifest.FromCompressedBytes(bytes), bytes);
    }

    /// <summary>Downloads one compressed chunk; streams in 64 KiB pieces so <paramref name="onBytes"/> can drive a progress bar.</summary>
    public async Task<byte[]> GetChunkAsync(string hash, int storedSize, Action<int>? onBytes, CancellationToken ct)
    {
        using var response = await _http.GetAsync(PathRules.ChunkRelative(hash), HttpCompletionOption.ResponseHeadersRead, ct);
        response.EnsureSuccessStatusCode();
        await using var stream = await response.Content.ReadAsStreamAsync(ct);

        var buffer = new byte[storedSize];
        int total = 0;
        while (total < storedSize)
        {
            // Each read is capped at 64 KiB or the bytes still missing, so the buffer never
            // overflows. For storedSize 100000, the reads ask for at most 65536 and then 34464.
            var read = await stream.ReadAsync(buffer.AsMemory(total, Math.Min(64 * 1024, storedSize - total)), ct);
            // Zero means the body ended early; the size check below turns that into an error.
            if (read == 0) break;
            total += read;
            onBytes?.Invoke(read);
        }
        // A short body leaves total below storedSize. The extra one-byte read catches a body
        // longer than storedSize, which the loop alone would never notice.
        if (total != storedSize || await stream.ReadAsync(new byte[1], ct) != 0)
            throw new IOException($"Chunk {hash[..12]} has the wrong size.");
        return buffer;
    }

    /// <summary>Raw bytes of a sidecar file (e.g. <c>version.txt</c>); the target is allowed to be absent.</summary>
    public async Task<byte[]?> TryGetBytesAsync(string relative, CancellationToken ct)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, relative);
        request.Headers.CacheControl = new() { NoCache = true };
        using var response = await _http.SendAsync(request, ct);
        // Any non-success status yields null, not only 404.
        return response.IsSuccessStatusCode ? await response.Content.ReadAsByteArrayAsync(ct) : null;
    }

    public void Dispose()
    {
        if (_ownsClient) _http.Dispose();
    }
}

public sealed class PatcherException : Exception
{
    public PatcherException(string message, Exception? inner = null) : base(message, inner)
    {
    }

    /// <summary>Set when the update was refused because it could not be trusted.</summary>
    public bool Trust { get; init; }
}

public static class SelfUpdate
{
    /// <summary>Removes a previous version's swap leftover; the running process no longer holds it.</summary>
    public static void DeleteLeftovers(string exePath)
    {
        try
        {
            var old = exePath + ".old";
            if (File.Exists(old)) File.Delete(old);
            var staged = exePath + ".new";
            if (File.Exists(staged)) File.Delete(staged);
        }
        catch (IOException) { }          // an instance is still running; the next start cleans up
        catch (UnauthorizedAccessException) { }
    }

    /// <summary>True when <paramref name="remote"/> names a strictly newer version than the running one.</summary>
    public static bool IsNewer(string? remote, string current) =>
        Version.TryParse(remote, out var r) && Version.TryParse(current, out var c) && r > c;

    /// <summary>
    /// Replaces the running executable with the one the channel points at. Windows lets a running
    /// image be renamed, so the trick is: download next to the exe, rename the old aside, rename
    /// the new one into place, then ask the caller to start it via <see cref="Restart"/>.
    /// </summary>
    public static async Task<bool> ApplyAsync(RepositoryClient repo, LauncherRelease release, string currentVersion, string exePath, CancellationToken ct)
    {
        // An unparseable or equal version counts as not newer, so no swap happens.
        if (!IsNewer(release.Version, currentVersion) || string.IsNullOrEmpty(release.Url)) return false;
        PathRules.ValidateRelative(release.Url);

        var bytes = await repo.TryGetBytesAsync(release.Url, ct);
        if (bytes is null || !string.Equals(Hashing.Sha256Hex(bytes), release.Sha256, StringComparison.OrdinalIgnoreCase))
            return false; // truncated or corrupt download: keep the current launcher rather than break it

        var staged = exePath + ".new";
        // The new build is fully written before the running exe is touched, so a failed download
        // or write leaves the current launcher in place.
        await File.WriteAllBytesAsync(staged, bytes, ct);

        var old = exePath + ".old";
        // File.Move throws when the destination exists, so a stale .old must go first.
        if (File.Exists(old)) File.Delete(old);
        File.Move(exePath, old);
        try
        {
            File.Move(staged, exePath);
        }
        catch
        {
            // If the new build cannot be moved in, the old one is put back before the error
            // propagates, so exePath is never left missing.
            File.Move(old, exePath); // put the previous launcher back
            throw;
        }
        return true;
    }

    /// <summary>Starts a freshly applied launcher build; the caller exits afterwards.</summary>
    public static void Restart(string exePath, string arguments = "")
    {
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(exePath, arguments)
        {
            UseShellExecute = false,
            WorkingDirectory = Path.GetDirectoryName(exePath),
        });
    }
}
