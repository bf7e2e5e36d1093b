/*
 * Fetches a signed launcher update description from an HTTPS folder and downloads the named
 * executable to a staging path, checking it against the signed size and SHA-256. FetchAsync and
 * DownloadAsync each run their core through RetryAsync, which makes up to three attempts when
 * Transient judges a failure temporary and the caller has not cancelled. Both cores revalidate the
 * feed and log through DownloadRead. The fetch passes the raw bytes to Verify together with the
 * key, channel, current time and minimum sequence.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace LansaNix.Patcher;

// Immutable signed metadata. Sequence and expiry prevent replay of an older valid feed.
public sealed record LauncherUpdateManifest(string Product, string Channel, string Version,
    long Sequence, long ExpiresUtc, string File, long Size, string Sha256);
public sealed record SignedUpdateEnvelope(string Payload, string Signature);

public static partial class SignedLauncherUpdate
{
    public const string Product = "ro3project-launcher";
    public const int MaxManifestBytes = 16 * 1024;
    public const long MaxLauncherBytes = 256L * 1024 * 1024;

    /// Validate a user's endpoint before any request or swap.
    public static Uri ValidateFeed(string? feed)
    {
        if (!Uri.TryCreate(feed, UriKind.Absolute, out var uri) || uri.Scheme != Uri.UriSchemeHttps ||
            uri.UserInfo.Length != 0 || uri.Query.Length != 0 || uri.Fragment.Length != 0 ||
            !uri.AbsolutePath.EndsWith('/'))
            throw new InvalidDataException("O endereço de atualização deve ser uma pasta HTTPS.");
        return uri;
    }

    // Do not automatically follow redirects: each added capability would widen the trusted path.
    public static HttpClient CreateClient() => new(new HttpClientHandler { AllowAutoRedirect = false })
        { Timeout = TimeSpan.FromSeconds(60) };

    public static Task<LauncherUpdateManifest> FetchAsync(
        HttpClient http, Uri feed, string publicKeyPem, string channel, long minimumSequence,
        CancellationToken ct, TimeSpan? readIdleTimeout = null) => RetryAsync("launcher-feed",
        () => FetchCoreAsync(http, feed, publicKeyPem, channel, minimumSequence, ct,
            readIdleTimeout ?? TimeSpan.FromSeconds(20)), ct);

    // Download to a fresh file and verify signed size and hash.
    public static async Task DownloadAsync(HttpClient http, Uri feed, LauncherUpdateManifest manifest,
        string stagePath, CancellationToken ct, TimeSpan? readIdleTimeout = null)
    {
        await RetryAsync("launcher-package", async () =>
        {
            await DownloadCoreAsync(http, feed, manifest, stagePath, ct,
                readIdleTimeout ?? TimeSpan.FromSeconds(20));
            return true;
        }, ct);
    }

    /// <summary>
    /// Counted as transient: stalled or dropped reads, cancellations that are not the caller's own
    /// (such as the client timeout), and HTTP failures with no status, 5xx, 408 or 429. Other
    /// statuses and InvalidDataException fail at once.
    /// </summary>
    private static bool Transient(Exception error, CancellationToken ct) => !ct.IsCancellationRequested && (
        error is DownloadReadException or OperationCanceledException ||
        error is HttpRequestException { StatusCode: null or >= HttpStatusCode.InternalServerError or
            HttpStatusCode.RequestTimeout or HttpStatusCode.TooManyRequests });

    private static async Task<T> RetryAsync<T>(string kind, Func<Task<T>> run, CancellationToken ct)
    {
        // Attempt 1 fails and waits 1 s, attempt 2 fails and waits 2 s, and a failing attempt 3 is
        // logged as failed and rethrown.
        for (var attempt = 1; ; attempt++)
        {
            ct.ThrowIfCancellationRequested();
            try { return await run(); }
            catch (Exception error) when (Transient(error, ct))
            {
                DownloadDiagnostics.Record(kind, attempt < 3 ? "retry" : "failed",
                    error: error.GetType().Name, attempt: attempt);
                if (attempt >= 3) throw;
                // Never fall back to a second host; preserve the configured trust boundary.
                await Task.Delay(TimeSpan.FromSeconds(attempt), ct);
            }
        }
    }

    private static async Task<LauncherUpdateManifest> FetchCoreAsync(
        HttpClient http, Uri feed, string publicKeyPem, string channel, long minimumSequence,
        CancellationToken ct, TimeSpan idleTimeout)
    {
        using var transfer = new DownloadRead("launcher-feed", idleTimeout);
        ValidateFeed(feed.AbsoluteUri);
        using var response = await http.GetAsync(
            new Uri(feed, "launcher.json"), HttpCompletionOption.ResponseHeadersRead, ct);
        transfer.Headers(response);
        response.EnsureSuccessStatusCode();
        // EnsureSuccessStatusCode accepts any 2xx, so this narrows it to exactly 200. A 3xx is not
        // followed and is already rejected by EnsureSuccessStatusCode.
        if (response.StatusCode != HttpStatusCode.OK)
            throw new InvalidDataException("Resposta de atualização inválida.");
        // The declared length is checked first, but the loop still caps the bytes actually read,
        // because the header may be absent or wrong.
        if (response.Content.Headers.ContentLength is > MaxManifestBytes)
            throw new InvalidDataException("Resposta de atualização inválida.");
        await using var input = await response.Content.ReadAsStreamAsync(ct);
        using var output = new MemoryStream();
        var buffer = new byte[4096]; int read;
        while ((read = await transfer.ReadAsync(input, buffer, ct)) != 0)
        {
            if (output.Length + read > MaxManifestBytes) throw new InvalidDataException("Manifesto muito grande.");
            output.Write(buffer, 0, read);
        }
        var verified = Verify(output.ToArray(), publicKeyPem, channel,
            DateTimeOffset.UtcNow, minimumSequence);
        // Complete is set only after Verify returns, so a rejected manifest is logged as
        // incomplete.
        transfer.Complete();
        return verified;
    }

    private static async Task DownloadCoreAsync(HttpClient http, Uri feed, LauncherUpdateManifest manifest,
        string stagePath, CancellationToken ct, TimeSpan idleTimeout)
    {
        using var transfer = new DownloadRead("launcher-package", idleTimeout);
        ValidateFeed(feed.AbsoluteUri);
        // The file name must equal the one built from the version, and the version must be three
        // dot-separated numbers. This means the name cannot hold a slash or point elsewhere under
        // the feed.
        if (manifest.Size is < 1 or > MaxLauncherBytes ||
            manifest.File != $"ro3project-launcher-{manifest.Version}-win-x64.exe" ||
            !Regex.IsMatch(manifest.Version, @"^\d+\.\d+\.\d+$"))
            throw new InvalidDataException("Pacote inválido.");
        using var response = await http.GetAsync(new Uri(feed, manifest.File),
            HttpCompletionOption.ResponseHeadersRead, ct);
        transfer.Headers(response);
        response.EnsureSuccessStatusCode();
        // A missing Content-Length, or one that differs from the signed size, is rejected before
        // any file is created.
        if (response.StatusCode != HttpStatusCode.OK ||
            response.Content.Headers.ContentLength is not { } contentLength ||
            contentLength != manifest.Size)
            throw new InvalidDataException("Tamanho do pacote não confere.");
        var created = false;
        try
        {
            // CreateNew fails if the stage path already exists, so an earlier file is never
            // overwritten. created records whether this call made the file and may delete it.
            await using var output = new FileStream(stagePath, FileMode.CreateNew,
                FileAccess.Write, FileShare.None);
            created = true;
            await using var input = await response.Content.ReadAsStreamAsync(ct);
            using var hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
            var buffer = new byte[64 * 1024]; long total = 0; int read;
            while ((read = await transfer.ReadAsync(input, buffer, ct)) != 0)
            {
                total += read;
                // Overflow is caught while streaming, so no more than Size bytes are ever written.
                if (total > manifest.Size) throw new InvalidDataException("Pacote maior que o manifesto.");
                hash.AppendData(buffer, 0, read);
                await output.WriteAsync(buffer.AsMemory(0, read), ct);
            }
            // A Sha256 that is not valid hex throws FormatException, which also ends in the
            // cleanup below.
            if (total != manifest.Size || !CryptographicOperations.FixedTimeEquals(
                    hash.GetHashAndReset(), Convert.FromHexString(manifest.Sha256)))
                throw new InvalidDataException("O pacote não corresponde à atualização assinada.");
            // The file is flushed to disk before the transfer is marked complete.
            await output.FlushAsync(ct); output.Flush(flushToDisk: true);
            transfer.Complete();
        }
        catch
        {
            // Any failure, including cancellation, removes the partial file, so a retry can create
            // it again with CreateNew.
            if (created) File.Delete(stagePath);
            throw;
        }
    }
}
