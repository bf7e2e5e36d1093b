using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using LansaNix.Patcher;

namespace LansaNix.Tests.Patcher;

public class LauncherUpdateTests
{
    [Fact]
    public async Task Replaces_the_launcher_the_channel_points_at()
    {
        string source = Temp.Folder(), repo = Temp.Folder(), app = Temp.Folder();
        File.WriteAllText(Path.Combine(source, "game.exe"), "game");
        await Publisher.PublishAsync(new PublishOptions
        {
            Files = Publisher.CollectDirectory(source, "", _ => false),
            RepoDirectory = repo, Version = "1.0", Channel = "live", LaunchExe = "game.exe",
        });
        File.WriteAllText(Path.Combine(source, "new.exe"), "launcher 1.2.0");
        await Publisher.PublishLauncherAsync(repo, "live", Path.Combine(source, "new.exe"), "1.2.0");

        var exe = Path.Combine(app, "LansaNixLauncher.exe");
        File.WriteAllText(exe, "launcher 1.0.0");
        using var server = new FolderServer(repo);
        using var client = new RepositoryClient(server.Uri);
        var release = (await client.GetChannelAsync("live", default)).Launcher!;
        // True means the file was replaced. Run again with the current version equal to the
        // release's 1.2.0, it returns false and leaves the file alone.
        Assert.True(await SelfUpdate.ApplyAsync(client, release, "1.0.0", exe, default));
        Assert.Equal("launcher 1.2.0", File.ReadAllText(exe));
        Assert.False(await SelfUpdate.ApplyAsync(client, release, "1.2.0", exe, default));
        // Replacing leaves the previous launcher at exe + ".old"; this call is what removes it.
        SelfUpdate.DeleteLeftovers(exe);
        Assert.False(File.Exists(exe + ".old"));
    }

    /// <summary>
    /// The returned PEM is always the fresh key's, so passing another signer yields a feed that
    /// fails against that PEM. The signature covers the exact UTF-8 payload string, serialized with
    /// Web (camelCase) options.
    /// </summary>
    static (string Pem, byte[] Feed) Sign(LauncherUpdateManifest manifest, RSA? signer = null)
    {
        using var rsa = RSA.Create(3072);
        var payload = JsonSerializer.Serialize(manifest, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        var signature = (signer ?? rsa).SignData(Encoding.UTF8.GetBytes(payload), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var envelope = new SignedUpdateEnvelope(payload, Convert.ToBase64String(signature));
        return (rsa.ExportSubjectPublicKeyInfoPem(), JsonSerializer.SerializeToUtf8Bytes(envelope, new JsonSerializerOptions(JsonSerializerDefaults.Web)));
    }

    /// <summary>
    /// The default expiry of 4_000_000_000 Unix seconds lies after the "now" of 3_000_000_000 used
    /// below. The hash is uppercase hex from Convert.ToHexString.
    /// </summary>
    static LauncherUpdateManifest Manifest(byte[] package, long sequence = 7, long expires = 4_000_000_000) =>
        new(SignedLauncherUpdate.Product, "stable", "1.4.0", sequence, expires, "ro3project-launcher-1.4.0-win-x64.exe",
            package.Length, Convert.ToHexString(SHA256.HashData(package)));

    /// <summary>The feed's host: its files by name, as an HTTPS folder would serve them.</summary>
    sealed class Feed(Dictionary<string, byte[]> files) : HttpMessageHandler
    {
        /// <summary>
        /// Only the last URI segment is matched, so any folder prefix in the feed address serves
        /// the same files.
        /// </summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct) =>
            Task.FromResult(files.TryGetValue(request.RequestUri!.Segments[^1], out var body)
                ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(body) }
                : new HttpResponseMessage(HttpStatusCode.NotFound));
    }

    [Fact]
    public async Task Fetches_and_downloads_a_signed_launcher()
    {
        var package = Encoding.UTF8.GetBytes("launcher 1.4.0");
        var (pem, feed) = Sign(Manifest(package));
        using var http = new HttpClient(new Feed(new() { ["launcher.json"] = feed, ["ro3project-launcher-1.4.0-win-x64.exe"] = package }));
        var uri = SignedLauncherUpdate.ValidateFeed("https://127.0.0.1/updates/");

        // The last argument, 7, equals the manifest's sequence. The stale checks below show that
        // an equal sequence passes.
        var manifest = await SignedLauncherUpdate.FetchAsync(http, uri, pem, "stable", 7, default);
        var stage = Path.Combine(Temp.Folder(), "launcher.new");
        await SignedLauncherUpdate.DownloadAsync(http, uri, manifest, stage, default);
        Assert.Equal(package, File.ReadAllBytes(stage));
    }

    [Fact]
    public void Refuses_a_feed_that_is_badly_signed_stale_or_expired()
    {
        var package = new byte[] { 1 };
        // 3_000_000_000 sits between the expired feed (2_999_999_999) and the default expiry
        // (4_000_000_000).
        var now = DateTimeOffset.FromUnixTimeSeconds(3_000_000_000);
        using var stranger = RSA.Create(3072);
        var (pem, forged) = Sign(Manifest(package), stranger);
        Assert.Throws<InvalidDataException>(() => SignedLauncherUpdate.Verify(forged, pem, "stable", now, 0));

        (pem, var stale) = Sign(Manifest(package, sequence: 6));
        // With a minimum of 6, sequence 6 is accepted; only a minimum above the feed's sequence
        // rejects it.
        Assert.Equal(6, SignedLauncherUpdate.Verify(stale, pem, "stable", now, 6).Sequence);
        Assert.Throws<InvalidDataException>(() => SignedLauncherUpdate.Verify(stale, pem, "stable", now, 7));
        // A correctly signed, fresh feed is still refused when its channel ("stable") differs from
        // the one asked for.
        Assert.Throws<InvalidDataException>(() => SignedLauncherUpdate.Verify(stale, pem, "beta", now, 0));

        (pem, var expired) = Sign(Manifest(package, expires: 2_999_999_999));
        Assert.Throws<InvalidDataException>(() => SignedLauncherUpdate.Verify(expired, pem, "stable", now, 0));
    }
}
