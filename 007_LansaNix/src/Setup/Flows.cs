using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using LansaNix.ClientTools;
using LansaNix.DataExport;

namespace LansaNix.Setup;

/// <summary>What each command of LansaNix.exe does; Program.Main hands them here.</summary>
internal static class Flows
{
    /// <summary>How long a panel is given to answer.</summary>
    private static readonly TimeSpan Probe = TimeSpan.FromSeconds(5);

    /// <summary>start and host: find the game, export its data, patch it, start the server, start the game and wait for it.</summary>
    public static async Task<int> PlayLocalAsync(Options options, bool host)
    {
        Ui.Title(host ? "LansaNix - host a server for your friends" : "LansaNix - play on your own server");
        string client = await ResolveClientAsync(options, ask: true);
        string data = SetupHome.DataDir;
        if (options.Reexport || !GameDataExport.UpToDate(data, client))
        {
            RunExport(client, data);
        }
        else
        {
            Ui.Ok($"the game data in {data} is up to date (--reexport exports it again)");
        }

        // Without the game there is nothing to patch: a server host may hold only what the export reads.
        string loc = Path.Combine(data, "loc_en.tsv");
        // --no-launch skips patching as well as starting the game.
        if (!options.NoLaunch)
        {
            Patch(client, File.Exists(loc) ? loc : null, options);
        }

        // host: the given public host, else this PC's LAN address. start: loopback.
        string publicHost = host ? options.PublicHost ?? LanAddress() : IPAddress.Loopback.ToString();
        using ServerProcess server = new(data, options.Ports, publicHost, options.GmAccounts);
        Ui.Step("Starting the server");
        server.Start();
        await server.WaitReadyAsync(TimeSpan.FromMinutes(3));
        Ui.Ok($"the server runs on port {options.Ports.Http} (its log: {server.LogPath})");
        if (LocalPanel(options.Ports) is { } panel)
        {
            Ui.Info("Its web panel: " + panel);
        }

        if (host)
        {
            // The port is shown only when it is not 5380.
            Ui.Info($"Friends join with: LansaNix.exe join {publicHost}{(options.Ports.Http == 5380 ? "" : ":" + options.Ports.Http)}");
        }

        // The game always talks to the server on this PC through loopback, even when hosting.
        Process? game = options.NoLaunch ? null : StartGame(client, $"http://127.0.0.1:{options.Ports.Http}");
        Ui.Info(game == null ? "The server runs until you press Q or Ctrl+C." : "Close the game to stop the server (or press Q or Ctrl+C here).");
        await WaitAsync(game, server);
        server.Stop();
        Ui.Ok("the server stopped");
        return 0;
    }

    /// <summary>join: patch the game and start it pointed at someone else's server.</summary>
    public static async Task<int> JoinAsync(Options options)
    {
        Ui.Title("LansaNix - join a server");
        // Exactly one address is accepted.
        if (options.Positional.Count != 1 || ServerUrl(options.Positional[0], options.Ports.Http) is not { } server)
        {
            throw new SetupException("join needs the server's address: host, host:port or http://host:port.", "Run LansaNix.exe join <address>, for example LansaNix.exe join 192.168.1.20.");
        }

        string client = await ResolveClientAsync(options, ask: true);
        // The game's text goes through the English text map; the map alone is enough to join.
        string loc = Path.Combine(SetupHome.DataDir, "loc_en.tsv");
        // Only the text map is written here, not the whole export.
        if (!GameDataExport.UpToDate(SetupHome.DataDir, client))
        {
            Ui.Step("Writing the game's English text map");
            int texts = Exported(() => GameDataExport.WriteLocMap(client, loc, new GameDataExport.Options { Log = SetupLog.Write }));
            Ui.Ok($"{texts} texts");
        }

        Patch(client, loc, options);
        Process game = StartGame(client, server);
        Ui.Info("Playing on " + server + ". Close the game to end (or press Q or Ctrl+C here).");
        await WaitAsync(game, null);
        return 0;
    }

    /// <summary>panel: print (and open) the web panel of the server on this PC, or of the server at the address.</summary>
    public static async Task<int> PanelAsync(Options options)
    {
        Ui.Title("LansaNix - web panel");
        PanelLink.Entry? entry;
        if (options.Positional.Count > 0)
        {
            string server = ServerUrl(options.Positional[0], options.Ports.Http)
                ?? throw new SetupException($"'{options.Positional[0]}' is not a server address.", "Run LansaNix.exe panel <address>: host, host:port or http://host:port.");
            Ui.Step("Looking for the web panel of " + server);
            string? found = await PanelLink.FirstAnsweringAsync(await PanelLink.JoinCandidatesAsync(server, Probe), Probe);
            entry = PanelLink.ForLauncher(null, lansanixMode: true, joined: true, joinedPanel: found, joinProbing: false, localUrl: null, localRunning: false);
        }
        else
        {
            string? local = LocalPanel(options.Ports);
            using HttpClient http = new() { Timeout = Probe };
            // Counted as running only when the panel answers within the probe time.
            bool running = local != null && await PanelLink.AnswersAsync(http, local);
            entry = PanelLink.ForLauncher(null, lansanixMode: true, joined: false, joinedPanel: null, joinProbing: false, localUrl: local, localRunning: running);
        }

        switch (entry?.State)
        {
            case PanelLink.Open:
                Ui.Ok("the web panel: " + entry.Url);
                OpenInBrowser(entry.Url!);
                return 0;
            case PanelLink.Start:
                Ui.Info($"Your server is not running. Its web panel will be at {entry.Url} once it runs: LansaNix.exe start (or host).");
                return 1;
            default:
                Ui.Info(entry?.Hint ?? "There is no web panel.");
                return 1;
        }
    }

    /// <summary>restore: the game's own modules back, as they came.</summary>
    public static int Restore(Options options)
    {
        Ui.Title("LansaNix - undo the patch");
        // Unlike check, this never searches: only a given or remembered folder is restored.
        string client = KnownClient(options) ?? throw NoClient();
        int restored;
        try
        {
            restored = ClientPatch.Restore(client);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            throw new SetupException("The game's files could not be put back: " + e.Message, "Close the game and run LansaNix.exe restore again.");
        }

        Ui.Ok(restored == 0 ? $"{client} is not patched: nothing to undo" : $"{restored} game file(s) put back in {client}: the game talks to Genesis' servers again");
        return 0;
    }

    /// <summary>check: whether the game folder fits this LansaNix, changing nothing in it.</summary>
    public static int Check(Options options)
    {
        Ui.Title("LansaNix - check the game folder");
        string client = KnownClient(options) ?? ClientLocator.Find() ?? throw NoClient();
        Ui.Info("The game folder: " + client);
        List<string> problems = [];
        if (!ClientLocator.IsClient(client))
        {
            problems.Add("it holds no game (ro3_Data/Managed and ro3_Data/StreamingAssets)");
        }
        else
        {
            if (!File.Exists(ClientLocator.Exe(client)))
            {
                problems.Add(Path.GetFileName(ClientLocator.Exe(client)) + " is missing");
            }

            List<string> missing = GameDataExport.Missing(client);
            problems.AddRange(missing.Select(m => m + " is missing"));
            if (missing.Count == 0)
            {
                Ui.Info(GameDataExport.UpToDate(SetupHome.DataDir, client)
                    ? "Its game data in " + SetupHome.DataDir + " is up to date."
                    : "Its game data is not exported yet, or the game changed since: start exports it.");
            }

            // Patches a copy, so check changes nothing in the game folder.
            if (TryPatch(client) is { } patch)
            {
                problems.Add("the patches do not fit this game build (" + patch + ")");
            }
            else
            {
                Ui.Ok("the patches fit this game build");
            }

            Ui.Info(ClientPatch.IsPatched(client) ? "It is patched by LansaNix (LansaNix.exe restore undoes it)." : "It is not patched.");
        }

        if (problems.Count > 0)
        {
            throw new SetupException($"{client} does not fit this LansaNix: {string.Join("; ", problems)}.", "Run LansaNix.exe update to repair the game, or give the game folder with --client <folder>.");
        }

        Ui.Ok(client + " fits this LansaNix");
        return 0;
    }

    /// <summary>export: the game data alone, into the folder given.</summary>
    public static int Export(Options options)
    {
        Ui.Title("LansaNix - export the game data");
        if (options.Positional.Count != 2)
        {
            throw new SetupException("export needs the game folder and the data folder.", "Run LansaNix.exe export <game> <data>.");
        }

        string client = Path.GetFullPath(options.Positional[0]);
        string data = Path.GetFullPath(options.Positional[1]);
        // A game with missing files is always exported again, whatever the stamp says.
        if (!options.Reexport && GameDataExport.Missing(client).Count == 0 && GameDataExport.UpToDate(data, client))
        {
            Ui.Ok($"{data} is up to date with {client} (--reexport exports it again)");
            return 0;
        }

        GameDataExport.Result result = RunExport(client, data);
        if (options.ListInputs)
        {
            Ui.Info("The game files it read:");
            foreach (string file in result.ClientFilesRead)
            {
                Console.WriteLine(file);
            }
        }

        return 0;
    }

    /// <summary>diag: LansaNix-diagnostics.zip for a bug report.</summary>
    public static int Diag(Options options)
    {
        Ui.Title("LansaNix - diagnostics");
        string zip = DiagnosticsZip.Write(KnownClient(options));
        Ui.Ok("written: " + zip);
        Ui.Info("If you need help, open an issue at " + Program.IssuesUrl + " and attach that file.");
        Ui.Reveal(zip);
        return 0;
    }

    /// <summary>The game folder given with --client, else the one remembered; null when neither.</summary>
    public static string? KnownClient(Options options) =>
        options.ClientDir != null ? Path.GetFullPath(options.ClientDir) : Settings.Load().ClientDir;

    /// <summary>
    /// The game folder: given, remembered or found where LansaNix installs it; else, when it may
    /// ask, downloaded or picked by the user. It is remembered for the next run.
    /// </summary>
    public static async Task<string> ResolveClientAsync(Options options, bool ask)
    {
        string? client = KnownClient(options);
        // A folder given with --client that holds no game is an error. A remembered one is dropped
        // with a warning, and the search goes on.
        if (client != null && !ClientLocator.IsClient(client))
        {
            if (options.ClientDir != null)
            {
                throw new SetupException($"'{client}' holds no game.", "Give the game folder, the one with ro3.exe: --client <folder>.");
            }

            Ui.Warn("the game is no longer in " + client);
            client = null;
        }

        client ??= ClientLocator.Find();
        if (client == null)
        {
            if (!ask || !Ui.Interactive)
            {
                throw NoClient();
            }

            if (Ui.Confirm("LansaNix did not find the game. Download it now (about 24 GB)?", false))
            {
                client = await InstallFlow.InstallNewAsync(options);
            }
            else
            {
                string picked = FolderPicker.Pick("The game folder (the one with ro3.exe)") ?? Ui.Ask("The game folder (the one with ro3.exe):", "");
                // Quotes around a pasted path are trimmed. An empty answer means no game.
                client = picked.Trim('"').Length > 0 ? Path.GetFullPath(picked.Trim('"')) : throw NoClient();
            }

            if (!ClientLocator.IsClient(client))
            {
                throw new SetupException($"'{client}' holds no game.", "Give the game folder, the one with ro3.exe: --client <folder>.");
            }
        }

        Settings settings = Settings.Load();
        // Saved only when the folder changed.
        if (settings.ClientDir != client)
        {
            settings.ClientDir = client;
            settings.Save();
        }

        Ui.Ok("the game: " + client);
        return client;
    }

    private static SetupException NoClient() => new(
        "LansaNix does not know where the game is.",
        "Give the game folder (the one with ro3.exe) with --client <folder>, or download the game with LansaNix.exe install.");

    private static GameDataExport.Result RunExport(string client, string data)
    {
        Ui.Step($"Exporting the game data to {data} (the first time takes a few minutes)");
        Stopwatch watch = Stopwatch.StartNew();
        GameDataExport.Result result = Exported(() => GameDataExport.Run(client, data, new GameDataExport.Options
        {
            Log = SetupLog.Write,
            Progress = (stage, done, total) => Ui.Progress(stage, done, total, total > 0 ? $"{stage}: {done} of {total}" : stage + "..."),
        }));
        Ui.EndProgress();
        Ui.Ok($"{result.ConfigTables} tables, {result.Messages} messages, {result.NavFiles} walk maps and {result.LocEntries} texts in {Ui.Duration(watch.Elapsed)}");
        return result;
    }

    /// <summary>The export's own errors become what the user can do about them.</summary>
    private static T Exported<T>(Func<T> export)
    {
        try
        {
            return export();
        }
        catch (ExportException e)
        {
            // Ends the progress line so the error does not print over it.
            Ui.EndProgress();
            throw new SetupException(e.Message, "Check the game folder (LansaNix.exe check); LansaNix.exe update repairs a damaged game.", e);
        }
    }

    private static void Patch(string client, string? locMap, Options options)
    {
        Ui.Step("Patching the game");
        List<string> lines;
        try
        {
            // The voice UI is turned on when a voice port is set.
            lines = ClientPatch.Apply(client, ClientPatch.DefaultHooksDll, locMap, options.PurchaseUrl, voice: options.Ports.Voice > 0);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or InvalidOperationException or BadImageFormatException)
        {
            throw new SetupException("The game could not be patched: " + e.Message, "Close the game if it runs and try again; after a game update, run LansaNix.exe check.", e);
        }

        lines.ForEach(line => SetupLog.Write("patch: " + line));
        Ui.Ok($"{lines.Count} changes in place; the game's own files are kept in {Path.Combine(client, ClientPatch.BackupFolder)}");
    }

    /// <summary>Patches a copy of the game's modules, so nothing in the game changes; the error when they do not fit.</summary>
    private static string? TryPatch(string client)
    {
        DirectoryInfo temp = Directory.CreateTempSubdirectory("lansanix-check-");
        try
        {
            // The backup folder is copied too, so Apply starts from the originals just as it would
            // in the game folder.
            foreach (string folder in new[] { Path.Combine("ro3_Data", "Managed"), ClientPatch.BackupFolder })
            {
                string from = Path.Combine(client, folder);
                string to = Directory.CreateDirectory(Path.Combine(temp.FullName, folder)).FullName;
                // The hooks come from LansaNix, not from the game.
                foreach (string file in (Directory.Exists(from) ? Directory.GetFiles(from) : []).Where(f => Path.GetFileName(f) != ClientPatch.HooksFile))
                {
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
                }
            }

            // No text map, no purchase address, voice off: only the module patches are tried.
            ClientPatch.Apply(temp.FullName, ClientPatch.DefaultHooksDll);
            return null;
        }
        catch (Exception e)
        {
            SetupLog.Write("check: " + e);
            return e.Message;
        }
        finally
        {
            // The copy is deleted whether the patch fit or not.
            temp.Delete(true);
        }
    }

    private static Process StartGame(string client, string server)
    {
        string exe = ClientLocator.Exe(client);
        if (!File.Exists(exe))
        {
            throw new SetupException($"The game's program is missing ({exe}).", "Run LansaNix.exe update to repair the game, or give the game folder with --client <folder>.");
        }

        Ui.Step("Starting the game");
        ProcessStartInfo start = new(exe) { WorkingDirectory = client, UseShellExecute = false };
        // The game's server: the HTTP address it logs in and gets its server list from.
        start.ArgumentList.Add("-server");
        start.ArgumentList.Add(server);
        Process game = Process.Start(start) ?? throw new SetupException("The game did not start.", "Start it again; if it keeps failing, run LansaNix.exe check.");
        SetupLog.Write($"game: {exe} -server {server} (process {game.Id})");
        return game;
    }

    /// <summary>
    /// Waits for the game to close (or, without one, for Q or Ctrl+C), starting the server again
    /// when it asks to be; then the game is stopped if it still runs.
    /// </summary>
    private static async Task WaitAsync(Process? game, ServerProcess? server)
    {
        // Lets Program stop the game and the server when the console closes. It is cleared in the
        // finally block.
        Program.OnClose = () =>
        {
            Stop(game);
            server?.Stop();
        };
        Program.Waiting = true;
        try
        {
            while (!Program.StopRequested && !QuitPressed())
            {
                // When the game closes, the wait ends and the server is left for the caller to
                // stop.
                if (game is { HasExited: true })
                {
                    Ui.Info($"The game closed (exit code {game.ExitCode}).");
                    return;
                }

                if (server is { HasExited: true })
                {
                    // Only RestartCode restarts the server. Any other exit ends the wait, and the
                    // game is stopped below.
                    if (server.ExitCode != ServerProcess.RestartCode)
                    {
                        Ui.Warn($"the server stopped (exit code {server.ExitCode}); its log: {server.LogPath}");
                        break;
                    }

                    Ui.Step("The server asked to be started again");
                    server.Start();
                    await server.WaitReadyAsync(TimeSpan.FromMinutes(3));
                }

                // Game, server and keys are polled every 250 ms.
                await Task.Delay(250);
            }

            Stop(game);
        }
        finally
        {
            Program.Waiting = false;
            Program.OnClose = null;
        }
    }

    /// <summary>
    /// With redirected input, Q can never be read. Other keys are read without echo and ignored.
    /// </summary>
    private static bool QuitPressed() =>
        !Console.IsInputRedirected && Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.Q;

    private static void Stop(Process? game)
    {
        if (game is { HasExited: false })
        {
            Ui.Info("Stopping the game.");
            // Kills the whole process tree, so processes the game started go too.
            game.Kill(entireProcessTree: true);
        }
    }

    /// <summary>host, host:port or http(s)://host:port as the server's address; the port defaults to the HTTP port.</summary>
    internal static string? ServerUrl(string address, int defaultPort)
    {
        // Trailing slashes are trimmed so that "host/" passes the path check below.
        address = address.Trim().TrimEnd('/');
        string url = address.Contains("://", StringComparison.Ordinal) ? address : "http://" + address;
        // Anything with a path or a query is not a server address.
        if (!Uri.TryCreate(url, UriKind.Absolute, out Uri? uri) || uri.Scheme is not ("http" or "https") || uri.Host.Length == 0
            || uri.AbsolutePath != "/" || uri.Query.Length > 0)
        {
            return null;
        }

        string authority = url[(url.IndexOf("://", StringComparison.Ordinal) + 3)..];
        bool portWritten = authority.LastIndexOf(':') > authority.LastIndexOf(']');
        return $"{uri.Scheme}://{uri.Host}:{(portWritten ? uri.Port : defaultPort)}";
    }

    /// <summary>The panel of the server on this PC, where its settings bind it.</summary>
    private static string? LocalPanel(ServerProcess.Ports ports) => PanelLink.Local(ports, PanelLink.BindAddress(ServerProcess.Folder,
        Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT") ?? Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") ?? "Production",
        Environment.GetEnvironmentVariable));

    /// <summary>This PC's address on its network, for friends to join; loopback when it has none.</summary>
    private static string LanAddress() =>
        NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Select(a => a.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a))?.ToString()
        ?? IPAddress.Loopback.ToString();

    private static void OpenInBrowser(string url)
    {
        try
        {
            // Shell execute opens the default browser. The process handle is released at once, and
            // a failure is only logged.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true })?.Dispose();
        }
        catch (Exception e) when (e is Win32Exception or InvalidOperationException)
        {
            SetupLog.Write("browser: " + e.Message);
        }
    }
}
