using System.Formats.Tar;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using LansaNix.Server;
using LansaNix.Server.Updates;

namespace LansaNix.Tests.Server.Updates;

public class UpdateTests
{
    /// <summary>
    /// It answers every request from the given function, so no network is used.
    /// </summary>
    private sealed class Handler(Func<HttpRequestMessage, HttpResponseMessage> answer) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct) =>
            Task.FromResult(answer(request));
    }

    private static string TempDir()
    {
        var dir = Path.Combine(Path.GetTempPath(), "lansanix-update-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public async Task Feed_lists_releases_newest_first_and_answers_not_modified_and_refusals()
    {
        // There are three releases: one with a digest, one whose tag is no version, and one where
        // string order and version order disagree (1.10.0 vs 1.2.0).
        const string json = """
            [{"tag_name":"v1.2.0","name":"one","published_at":"2026-01-02T00:00:00Z","body":"b","html_url":"h",
              "assets":[{"name":"a.tar.gz","url":"https://host/a/1","size":10,"digest":"sha256:ab"}]},
             {"tag_name":"nightly","assets":[]},
             {"tag_name":"v1.10.0","assets":[{"name":"a.tar.gz","url":"u","size":1}]}]
            """;
        var calls = 0;
        // The calls counter decides the answer. Call 1 gets 200 with ETag "e1". Call 2 gets 304
        // only if If-None-Match echoes "e1". Later calls get 403 with Retry-After of 2 minutes.
        // ApiUrl and Repository decide which download URLs pass below.
        var feed = new ReleaseFeed(new HttpClient(new Handler(request => ++calls switch
        {
            1 => new HttpResponseMessage(HttpStatusCode.OK)
                { Content = new StringContent(json), Headers = { ETag = new("\"e1\"") } },
            2 => new HttpResponseMessage(request.Headers.IfNoneMatch.ToString() == "\"e1\""
                ? HttpStatusCode.NotModified : HttpStatusCode.OK),
            _ => new HttpResponseMessage(HttpStatusCode.Forbidden)
                { Headers = { RetryAfter = new(TimeSpan.FromMinutes(2)) } },
        })), new UpdateOptions { ApiUrl = "http://127.0.0.1:9/", Repository = "o/r" }, TimeProvider.System);

        var first = await feed.FetchAsync(null, "test", default);
        // The tag that is no version is left out, and 1.10.0 sorts above 1.2.0.
        Assert.Equal(["v1.10.0", "v1.2.0"], first.Releases!.Select(r => r.Tag));
        // v1.10.0 sorts first and has no digest, so its Sha256 is null; the "sha256:" prefix is
        // stripped from the other.
        Assert.Null(first.Releases[0].Assets[0].Sha256);
        Assert.Equal("ab", first.Releases[1].Assets[0].Sha256);
        // Sending the first answer's ETag makes call 2 a 304.
        Assert.True((await feed.FetchAsync(first.ETag, "test", default)).NotModified);
        var refused = await feed.FetchAsync(null, "test", default);
        Assert.Null(refused.Releases);
        Assert.NotNull(refused.Error);
        // RetryAt comes from the 2-minute Retry-After, so it lies after now.
        Assert.True(refused.RetryAt > DateTimeOffset.UtcNow);

        // An https URL passes, and so does the API's own releases/assets path over http. Plain
        // http to another host does not.
        Assert.True(feed.AllowedDownload("https://host/a/1"));
        Assert.True(feed.AllowedDownload("http://127.0.0.1:9/repos/o/r/releases/assets/1"));
        Assert.False(feed.AllowedDownload("http://host/a/1"));
    }

    [Fact]
    public async Task Downloaded_package_is_checked_installed_over_the_release_and_rolled_back()
    {
        var dir = TempDir();
        var platform = UpdatePlatform.Linux;
        // The package carries this very server assembly as its server, so its version is known.
        var server = File.ReadAllBytes(typeof(ReleaseVersion).Assembly.Location);
        // The expected version is read from that same assembly, so Check compares the package
        // against its own server.
        Assert.True(ReleaseVersion.TryParse(BundleVersion.Read(typeof(ReleaseVersion).Assembly.Location), out var version));
        var archive = Path.Combine(dir, "built.tar.gz");
        using (var gzip = new GZipStream(File.Create(archive), CompressionLevel.Fastest))
        using (var tar = new TarWriter(gzip))
        {
            foreach (var (name, content) in new[] { (platform.ServerFile, server), (platform.ToolFile, "tool 2"u8.ToArray()),
                         (UpdatePlatform.Settings[0], "{}"u8.ToArray()) })
            {
                tar.WriteEntry(new PaxTarEntry(TarEntryType.RegularFile, platform.Folder + "/" + name)
                    { DataStream = new MemoryStream(content) });
            }
        }
        var bytes = File.ReadAllBytes(archive);
        var http = new HttpClient(new Handler(_ => new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(bytes) }));
        // The digest is the lowercase hex SHA-256 of exactly the bytes the handler serves.
        var asset = new ReleaseAsset(platform.Asset, "http://127.0.0.1:9/a", bytes.Length, Convert.ToHexStringLower(SHA256.HashData(bytes)));
        var target = Path.Combine(dir, "downloads", platform.Asset);

        // A digest that does not match is refused, and no file is left under the name.
        await Assert.ThrowsAsync<UpdateException>(() => UpdatePackage.DownloadAsync(http,
            asset with { Sha256 = new string('0', 64) }, target, "test", null, default));
        Assert.False(File.Exists(target));

        await UpdatePackage.DownloadAsync(http, asset, target, "test", null, default);
        var staged = UpdatePackage.Extract(target, platform, Path.Combine(dir, "staging"));
        // Check gets the version read above, the one the staged server carries.
        UpdatePackage.Check(staged, platform, version);

        var install = Path.Combine(dir, "release");
        Directory.CreateDirectory(Path.Combine(install, "server"));
        File.WriteAllText(Path.Combine(install, platform.ServerFile), "server 1");
        File.WriteAllText(Path.Combine(install, platform.ToolFile), "tool 1");
        var data = Path.Combine(dir, "data");
        // Rollback below is given the same data directory and install directory as this swap.
        UpdateInstaller.Swap(staged, install, new UpdatePaths(data), "1.0.0", "backup.db");
        Assert.Equal(server, File.ReadAllBytes(Path.Combine(install, platform.ServerFile)));
        Assert.Equal("tool 2", File.ReadAllText(Path.Combine(install, platform.ToolFile)));

        var options = new ServerOptions { DataDir = data, Updates = { InstallDir = install } };
        Assert.Equal(0, UpdateCli.Rollback(options, new StringWriter()));
        Assert.Equal("server 1", File.ReadAllText(Path.Combine(install, platform.ServerFile)));
        Assert.Equal("tool 1", File.ReadAllText(Path.Combine(install, platform.ToolFile)));
        // The settings file came only with the package, so rollback removes it as well.
        Assert.False(File.Exists(Path.Combine(install, UpdatePlatform.Settings[0])));
        Directory.Delete(dir, true);
    }
}
