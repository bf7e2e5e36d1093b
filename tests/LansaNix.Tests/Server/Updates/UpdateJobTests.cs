using System.Diagnostics;
using System.Formats.Tar;
using System.IO.Compression;
using System.Net.Http.Json;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.Json;
using LansaNix.Server.Updates;
using LansaNix.Tests.Server.Host;

namespace LansaNix.Tests.Server.Updates;

/// <summary>The update as the panel runs it, against the stand-in releases feed (stubs/GitHubReleases): check,
/// download, stage, install on restart; then <c>--rollback</c>.</summary>
public sealed class UpdateJobTests
{
    /// <summary>A server assembly that says it is release 9.9.9, as the package's server.</summary>
    private static byte[] ServerOfRelease(string version)
    {
        // The assembly holds one empty type and carries only an informational version attribute.
        // The staged version the panel reports (9.9.9 below) comes from that attribute.
        var assembly = new PersistedAssemblyBuilder(new AssemblyName("LansaNix.Server"), typeof(object).Assembly,
            [new CustomAttributeBuilder(typeof(AssemblyInformationalVersionAttribute).GetConstructor([typeof(string)])!, [version])]);
        assembly.DefineDynamicModule("LansaNix.Server").DefineType("Release").CreateType();
        using var image = new MemoryStream();
        assembly.Save(image);
        return image.ToArray();
    }

    [Fact]
    public async Task A_newer_release_is_checked_downloaded_staged_installed_as_the_server_restarts_and_rolled_back()
    {
        var dir = Directory.CreateTempSubdirectory("lansanix-update-job-").FullName;
        var platform = UpdatePlatform.Linux;
        var server = ServerOfRelease("9.9.9");
        // The feed root is laid out as owner, repository and tag folders, so v9.9.9 is the only
        // release served.
        var feed = Path.Combine(dir, "feed", "zalmelor", "lansanix-server", "v9.9.9");
        Directory.CreateDirectory(feed);
        // Each entry sits under platform.Folder: the server, the tool, and the first settings
        // file.
        using (var tar = new TarWriter(new GZipStream(File.Create(Path.Combine(feed, platform.Asset)), CompressionLevel.Fastest)))
            foreach (var (name, content) in new[] { (platform.ServerFile, server), (platform.ToolFile, "tool 2"u8.ToArray()), (UpdatePlatform.Settings[0], "{}"u8.ToArray()) })
                tar.WriteEntry(new PaxTarEntry(TarEntryType.RegularFile, platform.Folder + "/" + name) { DataStream = new MemoryStream(content) });
        // The current install holds "server 1" and "tool 1", so the swap and the rollback can each
        // be told apart by file text.
        var install = Path.Combine(dir, "release");
        Directory.CreateDirectory(Path.Combine(install, "server"));
        File.WriteAllText(Path.Combine(install, platform.ServerFile), "server 1");
        File.WriteAllText(Path.Combine(install, platform.ToolFile), "tool 1");

        var api = $"http://127.0.0.1:{ServerFixture.FreePort()}";
        using var releases = Process.Start(new ProcessStartInfo("dotnet",
            [Path.Combine(ServerFixture.Root, "stubs/GitHubReleases/bin", ServerFixture.Configuration, "net10.0/GitHubReleases.dll"), "--urls", api, "--root", Path.Combine(dir, "feed")])
            { RedirectStandardOutput = true })!;
        // This polls the releases process up to 100 times, 100 ms apart (about 10 s), and any HTTP
        // answer means it is listening. If it never answers, the loop ends silently and the check
        // below fails instead.
        using (var http = new HttpClient())
            for (var i = 0; i < 100; i++)
                try { await http.GetAsync(api); break; }
                catch (HttpRequestException) { await Task.Delay(100); }
        // The same settings go to the server and to the later --rollback run, so both act on the
        // same feed and install directory.
        string[] updates = [$"--LansaNix:Updates:ApiUrl={api}", $"--LansaNix:Updates:InstallDir={install}", "--LansaNix:Updates:Hosting=systemd"];
        try
        {
            using var host = new ServerFixture(updates);
            var panel = await OwnServer.PanelAsync(host);
            var state = await (await panel.PostAsJsonAsync("/api/admin/updates/check", new { })).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal("v9.9.9", state.GetProperty("latest").GetProperty("tag").GetString());

            // Only a tag from the last check's list may be downloaded, and v9.9.8 was never
            // offered.
            var refused = await (await panel.PostAsJsonAsync("/api/admin/updates/download", new { tag = "v9.9.8" })).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Contains("not in the list", refused.GetProperty("error").GetString());
            Assert.True((await (await panel.PostAsJsonAsync("/api/admin/updates/download", new { tag = "v9.9.9" })).Content.ReadFromJsonAsync<JsonElement>()).GetProperty("done").GetBoolean());
            // The download answers done before staging ends. This polls up to 100 times at 100 ms
            // until something is staged, failing at once if the job reports failed.
            for (var i = 0; i < 100 && state.GetProperty("staged").ValueKind == JsonValueKind.Null; i++)
            {
                await Task.Delay(100);
                state = await panel.GetFromJsonAsync<JsonElement>("/api/admin/updates");
                Assert.NotEqual("failed", state.GetProperty("job").GetProperty("phase").GetString());
            }
            Assert.Equal("9.9.9", state.GetProperty("staged").GetProperty("version").GetString());

            // With minutes = 0 the install happens at once, and the server exits by itself.
            Assert.True((await (await panel.PostAsJsonAsync("/api/admin/updates/install", new { minutes = 0, reason = "" })).Content.ReadFromJsonAsync<JsonElement>()).GetProperty("done").GetBoolean());
            // This waits at most 30 s for the exit; on timeout it throws instead of hanging.
            using (var wait = new CancellationTokenSource(TimeSpan.FromSeconds(30))) await host.Process.WaitForExitAsync(wait.Token);
            // Whatever runs the server starts the installed release.
            Assert.Equal(75, host.Process.ExitCode);
            Assert.Equal(server, File.ReadAllBytes(Path.Combine(install, platform.ServerFile)));
            Assert.Equal("tool 2", File.ReadAllText(Path.Combine(install, platform.ToolFile)));

            // Rollback is given the server's data directory along with the same update settings.
            var (exit, output) = await OwnServer.RunAsync(["--rollback", $"--LansaNix:DataDir={host.DataDir}", .. updates]);
            Assert.Equal(0, exit);
            Assert.Contains("--restore-backup", output);
            Assert.Equal("server 1", File.ReadAllText(Path.Combine(install, platform.ServerFile)));
            Assert.Equal("tool 1", File.ReadAllText(Path.Combine(install, platform.ToolFile)));
        }
        finally
        {
            // The releases process is killed and the temp tree deleted even when an assertion
            // fails.
            releases.Kill();
            Directory.Delete(dir, true);
        }
    }
}
