using System.Diagnostics;
using LansaNix.Patcher;
using LansaNix.Tests.Patcher;
using LansaNix.Tests.Server;

namespace LansaNix.Tests.NorneLin;

/// <summary>NorneLin (net48, WinForms) run under Mono with Xvfb, against a manifest host on loopback.</summary>
[System.Runtime.Versioning.UnsupportedOSPlatform("windows")]
public class NorneLinTests
{
    static string Exe() => Path.Combine(ServerFixture.Root, "006_NorneLin", "bin", ServerFixture.Configuration, "net48", "NorneLin.exe");

    /// <summary>
    /// Serves a manifest of (path, sha256) pairs, runs NorneLin on its own Xvfb display, and returns
    /// its log and whether its error box showed (its "OK" button, which no other window has). Mono at
    /// times lingers after a download once Main has returned, so the run also counts as done once the
    /// launcher has started.
    /// </summary>
    static (string Log, bool Box) Run(string site, string launcher, params (string Path, string Sha256)[] files)
    {
        // Hashes and paths go into the JSON as they are; the tests pass only hex and plain paths.
        var items = files.Select(f => $$"""{"path":"{{f.Path}}","sha256":"{{f.Sha256}}"}""");
        File.WriteAllText(Path.Combine(site, "launcher", "manifest.json"), $$"""{"version":"2","files":[{{string.Join(",", items)}}]}""");
        // NorneLin's log goes under this folder through XDG_DATA_HOME, so runs do not share a log.
        var home = Temp.Folder();
        var started = Path.Combine(Path.GetDirectoryName(launcher)!, "started.txt");
        using var server = new FolderServer(site);
        // -displayfd 1 makes Xvfb choose a free display and write its number as the first line of
        // stdout, so parallel tests do not collide.
        using var xvfb = Process.Start(new ProcessStartInfo("Xvfb", ["-displayfd", "1", "-nolisten", "tcp"]) { RedirectStandardOutput = true })!;
        var display = ":" + xvfb.StandardOutput.ReadLine();
        var start = new ProcessStartInfo("mono", [Exe(), "--launcher", launcher, "--manifest", new Uri(server.Uri, "launcher/manifest.json").ToString()])
            { Environment = { ["DISPLAY"] = display, ["XDG_DATA_HOME"] = home }, RedirectStandardError = true };
        Process mono;
        var box = false;
        // On a loaded machine Mono's WinForms at times fails to open the display; that start is made again.
        for (var attempt = 1; ; attempt++)
        {
            mono = Process.Start(start)!;
            // Polls every 200 ms, at most 300 times (60 s), until Mono exits, the launcher writes
            // started.txt, or a window titled "OK" exists. box is only updated once the earlier
            // checks are false.
            for (var i = 0; i < 300 && !mono.HasExited && !File.Exists(started) && !(box = Windows(display).Contains("\"OK\"")); i++)
                Thread.Sleep(200);
            // A start is retried only after Mono exited without a box and wrote "Could not open
            // display"; at most three attempts.
            if (box || attempt == 3 || !mono.HasExited || !mono.StandardError.ReadToEnd().Contains("Could not open display")) break;
        }
        if (!mono.HasExited) mono.Kill();
        xvfb.Kill();
        // The log is read even when Mono was killed; by then the updater has written it.
        return (File.ReadAllText(Path.Combine(home, "CyroVio3Launcher", "updater.log")), box);
    }

    static string Windows(string display)
    {
        using var xwininfo = Process.Start(new ProcessStartInfo("xwininfo", ["-root", "-tree", "-display", display]) { RedirectStandardOutput = true })!;
        return xwininfo.StandardOutput.ReadToEnd();
    }

    static (string Site, string App, string Launcher) Folders()
    {
        string site = Temp.Folder(), app = Temp.Folder();
        Directory.CreateDirectory(Path.Combine(site, "launcher", "data"));
        File.WriteAllText(Path.Combine(site, "launcher", "data", "new.txt"), "new");
        File.WriteAllText(Path.Combine(app, "same.txt"), "same");
        var launcher = Path.Combine(app, "launcher.sh");
        File.WriteAllText(launcher, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/started.txt\"\n");
        File.SetUnixFileMode(launcher, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        return (site, app, launcher);
    }

    static string Started(string app)
    {
        var started = Path.Combine(app, "started.txt");
        // Waits up to 5 s for a non-empty file, since the shell creates it before writing; it then
        // reads whatever is there.
        SpinWait.SpinUntil(() => File.Exists(started) && new FileInfo(started).Length > 0, 5000);
        return File.ReadAllText(started).Trim();
    }

    static readonly string NewSha = Hashing.Sha256Hex("new"u8), SameSha = Hashing.Sha256Hex("same"u8);

    [Fact]
    public void Updates_the_files_that_differ_then_starts_the_launcher()
    {
        var (site, app, launcher) = Folders();
        // The upper-case hash must still match. same.txt already matches, so only one file is
        // updated.
        var (log, _) = Run(site, launcher, ("data/new.txt", NewSha.ToUpperInvariant()), ("same.txt", SameSha));
        Assert.Equal("new", File.ReadAllText(Path.Combine(app, "data", "new.txt")));
        Assert.Contains("1 fichier(s) à mettre à jour", log);
        Assert.Contains("Mis à jour : data/new.txt", log);
        Assert.Equal("--skip-updater", Started(app));
    }

    [Fact]
    public void Refuses_a_wrong_hash_or_an_unsafe_path_and_shows_its_box_without_a_launcher()
    {
        var (site, app, launcher) = Folders();
        // A wrong hash leaves the file unwritten, yet the launcher is still started.
        var (log, _) = Run(site, launcher, ("data/new.txt", SameSha));
        Assert.Contains("SHA-256 incorrect pour data/new.txt", log);
        Assert.False(File.Exists(Path.Combine(app, "data", "new.txt")));
        Assert.Equal("--skip-updater", Started(app));

        // Removed so the next Started waits for the next run's file, not this one's.
        File.Delete(Path.Combine(app, "started.txt"));
        (log, _) = Run(site, launcher, ("../new.txt", NewSha));
        Assert.Contains("Chemin de fichier interdit", log);
        Assert.Equal("--skip-updater", Started(app));

        // With no launcher to start, NorneLin shows its error box instead.
        var (_, box) = Run(site, Path.Combine(Temp.Folder(), "missing.exe"));
        Assert.True(box);
    }
}
