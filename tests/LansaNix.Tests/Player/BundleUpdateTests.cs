using System.IO.Compression;
using LansaNix.Patcher;
using LansaNix.Tests.Patcher;

namespace LansaNix.Tests.Player;

public class BundleUpdateTests
{
    /// <summary>
    /// With $$, single braces stay literal JSON. fileName is always player.zip.
    /// </summary>
    static string Descriptor(string version, long size, string sha) =>
        $$"""{"version":"{{version}}","size":{{size}},"fileName":"player.zip","sha256":"{{sha}}"}""";

    [Fact]
    public async Task Downloads_a_newer_bundle_and_unpacks_it_over_the_running_one()
    {
        string site = Temp.Folder(), app = Temp.Folder();
        var zip = Path.Combine(site, "player.zip");
        using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry("LansaNix/LansaNix-Player.exe").Open())) writer.Write("player 1.1");
        File.WriteAllText(Path.Combine(app, "LansaNix-Player.exe"), "player 1.0");
        var descriptor = Descriptor("1.1.0", new FileInfo(zip).Length, Hashing.Sha256File(zip));

        Assert.Null(BundleUpdate.Newer(descriptor, new Version(1, 1, 0, 0)));
        var release = BundleUpdate.Newer(descriptor, new Version(1, 0, 0, 0));
        Assert.NotNull(release);

        using var server = new FolderServer(site);
        using var http = new HttpClient();
        var download = Path.Combine(Temp.Folder(), "update.zip");
        await BundleUpdate.DownloadAsync(http, new Uri(server.Uri, release.FileName), release, download, null, default);
        BundleUpdate.Apply(download, "LansaNix", app);
        Assert.Equal("player 1.1", File.ReadAllText(Path.Combine(app, "LansaNix-Player.exe")));
        BundleUpdate.DeleteLeftovers(app);
        // After cleanup only the player exe remains; leftovers from the swap are gone.
        Assert.Single(Directory.GetFiles(app));

        // The size is right but the hash is all zeros. The download must throw and leave no file
        // behind.
        var wrong = BundleUpdate.Newer(Descriptor("1.2.0", release.Size, new string('0', 64)), new Version(1, 0))!;
        var bad = Path.Combine(Temp.Folder(), "bad.zip");
        await Assert.ThrowsAsync<InvalidDataException>(() => BundleUpdate.DownloadAsync(http, new Uri(server.Uri, "player.zip"), wrong, bad, null, default));
        Assert.False(File.Exists(bad));
    }
}
