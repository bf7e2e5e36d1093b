/*
 * Downloads, updates or partly installs the game client into a folder, driven by the publisher's
 * signed release manifests. RunAsync picks the target folder and then calls InstallAsync. For the
 * server-files option it installs only the files the data export reads, in two rounds. Otherwise
 * it installs everything, saves the folder as the known client and may start local play.
 * InstallAsync fetches the manifests, refuses a downgrade, plans and checks disk space, asks for
 * confirmation, then downloads with Ctrl+C support. It records the installed release sequence per
 * folder in Settings, and ProgressLine turns the installer's progress callbacks into a throttled
 * console line.
 */
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using LansaNix.DataExport;
using LansaNix.Setup.Install;

namespace LansaNix.Setup;

/// <summary>Install, update and partial download of the game client from the published release.</summary>
internal static class InstallFlow
{
    /// <summary>
    /// The folder comes from the first positional argument when given. Otherwise an update uses the
    /// remembered or resolved client and a fresh download asks the user. Returns the process exit
    /// code, 0 on success.
    /// </summary>
    public static async Task<int> RunAsync(Options options, bool update)
    {
        Ui.Title(update ? "LansaNix - update the game" : "LansaNix - download the game");
        string folder;
        if (options.Positional.Count > 0)
        {
            folder = Path.GetFullPath(options.Positional[0]);
        }
        else if (update)
        {
            string? known = Flows.KnownClient(options);
            folder = known ?? await Flows.ResolveClientAsync(options, ask: false);
        }
        else
        {
            folder = AskFolder();
        }
        // Updating needs an existing client, but the server-files mode may fill an empty folder,
        // so that mode skips the check.
        if (update && !options.ServerFiles && !ClientLocator.IsClient(folder))
        {
            throw new SetupException($"'{folder}' has no game to update.", "Run LansaNix.exe install to download it.");
        }
        if (options.ServerFiles)
        {
            // First the recovery payload and the VFS index the export reads.
            await InstallAsync(folder, options, only: path => path.StartsWith(
                    "ro3_Data/StreamingAssets/Recovery/LuaPayload/", StringComparison.Ordinal)
                || path == "ro3_Data/StreamingAssets/VFS/assetmeta.data");
            // Then the VFS files the export names; a second pass picks up what the newly
            // downloaded files add. Stop as soon as nothing new turns up.
            HashSet<string> covered = new(StringComparer.OrdinalIgnoreCase);
            // Each round re-reads which VFS files the export needs, because files downloaded in
            // the previous round can name more. For example, round 0 finds {A, B} and installs
            // them; round 1 finds {A, B, C}, and since C is new it installs again; if round 1 had
            // found only {A, B}, the loop stops early. There are at most two rounds.
            for (int round = 0; round < 2; round++)
            {
                List<string> sources = GameDataExport.ServerSourceFiles(folder, walkMapIcons: !options.NoIcons);
                if (sources.All(covered.Contains))
                {
                    break;
                }
                covered.UnionWith(sources);
                Ui.Info($"The walk maps{(options.NoIcons ? "" : " and the panel's pictures")} are in {covered.Count} VFS file(s).");
                await InstallAsync(folder, options, path => covered.Contains(path));
            }
            Ui.Ok($"{folder} has what the server export needs.");
            return 0;
        }
        await InstallAsync(folder, options);
        Settings settings = Settings.Load();
        // The folder is remembered as the client only if it now looks like a complete client; a
        // partial install with the only-pattern option may not.
        if (ClientLocator.IsClient(folder))
        {
            settings.ClientDir = folder;
            settings.Save();
        }
        // Offering to play is limited to a fresh full download in an interactive session; an
        // update or a partial install just returns.
        if (!update && options.Only == null && Ui.Interactive && Ui.Confirm("Start playing on your own server now?", true))
        {
            return await Flows.PlayLocalAsync(new OptionsWithClient(options, folder).Value, host: false);
        }
        Ui.PauseIfOwnConsole();
        return 0;
    }

    public static async Task<string> InstallNewAsync(Options options)
    {
        string folder = AskFolder();
        await InstallAsync(folder, options);
        return folder;
    }

    public static string SuggestedFolder()
    {
        // Picks the ready fixed drive with the most free space; for example, C: with 20 GB free
        // and D: with 300 GB free gives D:\Games\Ragnarok3. With no such drive it falls back under
        // SetupHome.Root.
        DriveInfo? drive = DriveInfo.GetDrives()
            .Where(d => d.DriveType == DriveType.Fixed && d.IsReady)
            .OrderByDescending(d => d.AvailableFreeSpace)
            .FirstOrDefault();
        return Path.Combine(drive?.RootDirectory.FullName ?? SetupHome.Root, "Games", "Ragnarok3");
    }

    private static string AskFolder()
    {
        string answer = Ui.Ask("Folder to install the game into:", SuggestedFolder());
        // Quotes are trimmed so that a pasted quoted path is accepted, and the answer is made
        // absolute, which keeps the folder keys in Settings consistent.
        return Path.GetFullPath(answer.Trim('"'));
    }

    /// <summary>
    /// Fetch the publisher's signed manifests, compare the install with them, download what is
    /// missing or corrupt, and verify the written files.
    /// </summary>
    /// <param name="only">
    /// Restrict the whole operation - comparison, download and verification - to a subset of the
    /// release's files; <c>null</c> means the complete game. The server export installs only the
    /// files it reads.
    /// </param>
    public static async Task InstallAsync(string folder, Options options, Func<string, bool>? only = null, CancellationToken stop = default)
    {
        PublisherConfig publisher = PublisherConfig.Load(SetupHome.AppDir);
        using HttpClient http = new(new SocketsHttpHandler
        {
            AutomaticDecompression = DecompressionMethods.All,
            ConnectTimeout = TimeSpan.FromSeconds(20)
        })
        {
            // The overall request timeout is disabled because single package downloads can run for
            // a long time; a stalled connect is still bounded by ConnectTimeout, and the manifest
            // fetch by its own three-minute token.
            Timeout = Timeout.InfiniteTimeSpan
        };
        http.DefaultRequestHeaders.UserAgent.ParseAdd($"LansaNix/{typeof(InstallFlow).Assembly.GetName().Version}");

        ClientInstaller installer = new(publisher, http, SetupHome.DownloadDir) { Log = SetupLog.Write, Connections = 4 };

        Ui.Step("Asking Genesis' update servers for the current release");
        ClientInstaller.Manifests each;
        using (CancellationTokenSource c = new(TimeSpan.FromMinutes(3)))
        {
            each = await installer.FetchAsync(c.Token);
        }
        ReleaseManifest.ReleaseInfo release = each.Full.Release;
        Ui.Ok($"{release.Id} (release {release.Sequence}), signature checked ({publisher.KeyId})");
        // InstalledSequence is keyed by the folder path. A lower sequence than the recorded one is
        // refused, while an equal one is allowed so that re-running repairs and verifies the same
        // release.
        if (Settings.Load().InstalledSequence.TryGetValue(folder, out long installed) && installed > release.Sequence)
        {
            throw new InstallException(
                $"The servers offer release {release.Sequence}, older than the {installed} already installed here.",
                "Try again later; LansaNix does not install an older release over a newer one.");
        }

        // An explicit only filter from the caller takes precedence over the user's glob; null in
        // both means the whole release.
        Func<string, bool>? mask = only ?? (options.Only == null ? null : Glob(options.Only));
        Ui.Step(mask == null ? $"Comparing {each.Full.TargetFiles.Count} files with {folder}" : $"Comparing the needed files with {folder}");
        ProgressLine line = new();
        // The progress callback is attached before MakePlan so that hashing the existing files
        // also shows on the live line.
        installer.Progress = line.Report;
        ClientInstaller.Plan plan = installer.MakePlan(each, folder, mask);
        Ui.EndProgress();
        Ui.Ok($"{plan.Present} files are already right"
            + (plan.KeptPatched > 0 ? $" ({plan.KeptPatched} patched by LansaNix, originals kept)" : "")
            + $", {plan.Needed.Count} to get ({Ui.Size(plan.NeededBytes)})");
        // When nothing is missing, the release is still recorded and the method returns without
        // any space check, prompt or download.
        if (plan.Needed.Count == 0)
        {
            Record(folder, release.Sequence);
            Ui.Ok(mask == null ? "the game is complete and up to date" : "the needed files are complete and up to date");
            return;
        }

        CheckSpace(folder, plan);
        Ui.Info($"Download: {Ui.Size(plan.DownloadBytes)} in {plan.Packages.Count} package(s) from {each.Origin}");
        if (!Ui.Confirm("Download now?", yes: true))
        {
            throw new SetupException("Download cancelled.", "Run the same command again when you are ready.");
        }

        Ui.Step("Downloading the game");
        using CancellationTokenSource cancel = CancellationTokenSource.CreateLinkedTokenSource(stop);
        // Setting e.Cancel keeps the process alive on Ctrl+C and turns the key into a cancellation
        // of the download token. The handler is only hooked when output goes to the console (no
        // Sink).
        ConsoleCancelEventHandler ctrlC = (_, e) => { e.Cancel = true; cancel.Cancel(); };
        if (Ui.Sink == null)
        {
            Console.CancelKeyPress += ctrlC;
        }
        Stopwatch watch = Stopwatch.StartNew();
        try
        {
            await installer.ApplyAsync(plan, folder, cancel.Token);
        }
        catch (OperationCanceledException) when (stop.IsCancellationRequested)
        {
            throw;
        }
        catch (OperationCanceledException)
        {
            throw new SetupException("Download stopped.", "Run the same command again: it continues where it stopped.");
        }
        finally
        {
            // Unhooking in finally stops later Ctrl+C presses from calling into the disposed token
            // source.
            if (Ui.Sink == null)
            {
                Console.CancelKeyPress -= ctrlC;
            }
        }
        Ui.EndProgress();
        Record(folder, release.Sequence);
        Ui.Ok($"{plan.Needed.Count} files written and checked in {Ui.Duration(watch.Elapsed)}");
    }

    private static void Record(string folder, long sequence)
    {
        Settings s = Settings.Load();
        // Loading fresh settings before writing keeps changes saved elsewhere since the earlier
        // load at the start of InstallAsync.
        s.InstalledSequence[folder] = sequence;
        s.Save();
    }

    private static void CheckSpace(string folder, ClientInstaller.Plan plan)
    {
        Directory.CreateDirectory(SetupHome.DownloadDir);
        DriveInfo game = new(Path.GetPathRoot(Path.GetFullPath(folder))!);
        DriveInfo downloads = new(Path.GetPathRoot(SetupHome.DownloadDir)!);
        bool sameDrive = string.Equals(game.Name, downloads.Name, StringComparison.OrdinalIgnoreCase);
        // The game drive needs the new file bytes plus 1 GiB of headroom, and also the largest
        // package when downloads share that drive. For example, 40 GiB needed with a 2 GiB largest
        // package needs 43 GiB on one drive; on separate drives it needs 41 GiB on the game drive
        // and 3 GiB on the downloads drive.
        long gameNeed = plan.NeededBytes + (sameDrive ? plan.LargestPackage : 0) + (1L << 30);
        if (game.AvailableFreeSpace < gameNeed)
        {
            throw new InstallException(
                $"Drive {game.Name} has {Ui.Size(game.AvailableFreeSpace)} free; the game needs {Ui.Size(gameNeed)}.",
                "Free some space or choose a folder on another drive.");
        }
        if (!sameDrive && downloads.AvailableFreeSpace < plan.LargestPackage + (1L << 30))
        {
            throw new InstallException(
                $"Drive {downloads.Name} (downloads) has {Ui.Size(downloads.AvailableFreeSpace)} free; a package needs {Ui.Size(plan.LargestPackage + (1L << 30))}.",
                "Free some space there, or move LansaNix to the game's drive.");
        }
    }

    /// <summary>Shell-style patterns (<c>*</c>, <c>**</c>, <c>?</c>) over forward-slash paths.</summary>
    public static Func<string, bool> Glob(string pattern)
    {
        string body = pattern.Replace('\\', '/');
        string regex = "^" + Regex.Escape(body).Replace(@"\*\*", ".*").Replace(@"\*", "[^/]*").Replace(@"\?", "[^/]") + "$";
        Regex match = new(regex, RegexOptions.IgnoreCase);
        return path => match.IsMatch(path);
    }

    /// <summary>One live line for a multi-gigabyte stage: percent, rate, remaining.</summary>
    private sealed class ProgressLine
    {
        private readonly Stopwatch _watch = Stopwatch.StartNew();
        private readonly Stopwatch _shown = Stopwatch.StartNew();
        /// <summary>
        /// Holds (seconds, bytes done) samples covering roughly the last ten seconds; the rate is
        /// measured from the oldest sample, so it reflects recent speed rather than the average
        /// since the start.
        /// </summary>
        private readonly Queue<(double T, long Done)> _window = new();
        private string _stage = "";

        public void Report(string stage, long done, long total)
        {
            if (stage != _stage)
            {
                _stage = stage;
                _window.Clear();
            }
            double now = _watch.Elapsed.TotalSeconds;
            _window.Enqueue((now, done));
            // At least two samples are always kept, so a long gap between reports still leaves a
            // span to measure against.
            while (_window.Count > 2 && now - _window.Peek().T > 10)
            {
                _window.Dequeue();
            }
            // Redraws happen at most every 250 ms, but a report with done at or past total always
            // draws, so the final state is shown.
            if (_shown.ElapsedMilliseconds < 250 && done < total)
            {
                return;
            }
            _shown.Restart();
            if (total <= 0)
            {
                Ui.Progress(stage, 0, 0, stage + "...");
                return;
            }
            (double t0, long d0) = _window.Peek();
            // The rate is only trusted once the window spans over half a second. For example, an
            // oldest sample at 2 s with 100 MB done and now at 12 s with 600 MB gives 50 MB/s, so
            // with 1100 MB total the line shows 45% and 10 s left.
            double speed = now - t0 > .5 ? (done - d0) / (now - t0) : 0;
            string eta = speed > 0 ? Ui.Duration(TimeSpan.FromSeconds((total - done) / speed)) : "...";
            Ui.Progress(stage, done, total,
                $"{stage}: {Ui.Size(done)} of {Ui.Size(total)} ({done * 100 / total}%)  {Ui.Size((long)speed)}/s  {eta} left");
        }
    }
}

/// <summary>The caller's options with the resolved client folder filled in.</summary>
internal sealed class OptionsWithClient
{
    /// <summary>
    /// Builds a start command line and parses it again, so the resulting Options go through the
    /// same parsing as typed arguments. Only the options listed in Rebuild carry over.
    /// </summary>
    public OptionsWithClient(Options options, string client)
    {
        Value = Options.Parse(Rebuild(options, client));
    }

    public Options Value { get; }

    private static string[] Rebuild(Options o, string client)
    {
        List<string> argv = ["start", "--client", client];
        if (o.Reexport) argv.Add("--reexport");
        if (o.NoLaunch) argv.Add("--no-launch");
        if (o.Yes) argv.Add("--yes");
        if (o.Home != null) argv.AddRange(["--home", o.Home]);
        argv.AddRange(["--http-port", o.Ports.Http.ToString(), "--micro-port", o.Ports.MicroGate.ToString(),
            "--game-port", o.Ports.GameGate.ToString()]);
        if (o.Ports.Voice > 0) argv.AddRange(["--voice-port", o.Ports.Voice.ToString()]);
        // A panel port of zero or less is expressed as --no-panel rather than a port value.
        if (o.Ports.Panel > 0) argv.AddRange(["--panel-port", o.Ports.Panel.ToString(CultureInfo.InvariantCulture)]);
        else argv.Add("--no-panel");
        if (o.PurchaseUrl != null) argv.AddRange(["--purchase-url", o.PurchaseUrl]);
        return [.. argv];
    }
}
