using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;

namespace LansaNix.Server.Updates;

/// <summary>
/// The releases of <see cref="UpdateOptions.Repository"/> from GitHub's releases API at
/// <see cref="UpdateOptions.ApiUrl"/>, newest version first. Tags that do not read as a
/// <see cref="ReleaseVersion"/> are left out.
/// </summary>
public sealed class ReleaseFeed(HttpClient http, UpdateOptions options, TimeProvider clock)
{
    /// <summary>One look at the feed: a new list, "not modified", or an error with the time
    /// the host asked to be left alone until.</summary>
    public sealed record Result(List<ReleaseInfo>? Releases, string? ETag, bool NotModified, string? Error,
        DateTimeOffset? RetryAt);

    private string Api => options.ApiUrl.TrimEnd('/');

    public async Task<Result> FetchAsync(string? etag, string userAgent, CancellationToken ct)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get,
            $"{Api}/repos/{options.Repository}/releases?per_page=30");
        request.Headers.UserAgent.ParseAdd(userAgent);
        request.Headers.Accept.ParseAdd("application/vnd.github+json");
        if (etag != null)
        {
            request.Headers.TryAddWithoutValidation("If-None-Match", etag);
        }
        try
        {
            using var response = await http.SendAsync(request, ct);
            if (response.StatusCode == HttpStatusCode.NotModified)
            {
                return new Result(null, etag, true, null, null);
            }
            if (!response.IsSuccessStatusCode)
            {
                return new Result(null, null, false, $"HTTP {(int)response.StatusCode} from {Api}", RetryAt(response));
            }
            using var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync(ct));
            var releases = json.RootElement.EnumerateArray()
                .Select(Release).OfType<ReleaseInfo>()
                .OrderByDescending(r => r.Version).ToList();
            return new Result(releases, response.Headers.ETag?.ToString(), false, null, null);
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException or InvalidOperationException
                                       or KeyNotFoundException or FormatException
                                       or TaskCanceledException { CancellationToken.IsCancellationRequested: false })
        {
            return new Result(null, null, false, ex.Message, null);
        }
    }

    /// <summary>
    /// An asset is fetched over https, or from the releases API that was configured (which serves
    /// an asset's bytes at its API address).
    /// </summary>
    public bool AllowedDownload(string url) =>
        Uri.TryCreate(url, UriKind.Absolute, out var uri) &&
        (uri.Scheme == Uri.UriSchemeHttps || url.StartsWith(Api + "/", StringComparison.Ordinal));

    private static ReleaseInfo? Release(JsonElement r)
    {
        var tag = r.GetProperty("tag_name").GetString() ?? "";
        if (!ReleaseVersion.TryParse(tag, out var version))
        {
            return null;
        }
        var assets = r.TryGetProperty("assets", out var list)
            ? list.EnumerateArray().Select(a => new ReleaseAsset(
                a.GetProperty("name").GetString() ?? "",
                a.GetProperty("url").GetString() ?? "",
                a.GetProperty("size").GetInt64(),
                // GitHub lists the digest as "sha256:<hex>"; an asset without one has none.
                Text(a, "digest") is { } digest && digest.StartsWith("sha256:", StringComparison.Ordinal)
                    ? digest["sha256:".Length..] : null!)).ToList()
            : [];
        return new ReleaseInfo(tag, version, Text(r, "name") ?? tag,
            Text(r, "published_at") is { } published
                ? DateTimeOffset.Parse(published, CultureInfo.InvariantCulture) : default,
            Text(r, "body") ?? "", Text(r, "html_url") ?? "", assets);
    }

    private static string? Text(JsonElement e, string name) =>
        e.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

    /// <summary>When a refusing host said to come back: Retry-After, or the rate limit's reset.</summary>
    private DateTimeOffset? RetryAt(HttpResponseMessage response)
    {
        if (response.Headers.RetryAfter is { } after)
        {
            return after.Date ?? clock.GetUtcNow() + (after.Delta ?? TimeSpan.Zero);
        }
        return response.Headers.TryGetValues("x-ratelimit-reset", out var reset) &&
               long.TryParse(reset.FirstOrDefault(), NumberStyles.None, CultureInfo.InvariantCulture, out var seconds)
            ? DateTimeOffset.FromUnixTimeSeconds(seconds)
            : null;
    }
}
