using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Windows;
using LansaNix.Gui;
using LansaNix.Patcher;
using Path = System.IO.Path;

namespace LansaNix.Player;

/// <summary>
/// The member's whole life: a server address, a Play button, and an update that asks first.
/// LansaNix shows its own console window; this only waits until the game is up, then closes.
/// </summary>
public partial class MainWindow
{
    readonly GuiSettings _settings;
    readonly string _settingsPath = GuiSettings.DefaultPath;

    public MainWindow()
    {
        InitializeComponent();
        _settings = GuiSettings.Load(_settingsPath);
        // The build default can itself be empty, which leaves the field blank.
        if (_settings.JoinAddress.Length == 0) _settings.JoinAddress = PlayerUpdate.DefaultJoinAddress;
        JoinAddress.Text = _settings.JoinAddress;
        GameFolder.Text = _settings.GameFolder;
        _settings.LansaNixPath = LansaNixExe.Find(_settings.LansaNixPath);
        Status.Text = _settings.LansaNixPath == null ? "LansaNix.exe not found: put this launcher next to it." : "Ready.";
        BundleUpdate.DeleteLeftovers(PlayerUpdate.AppDir);

        // The check waits for Loaded so its dialogs have a shown owner window.
        Loaded += async (_, _) => await CheckForUpdateAsync();
    }

    /// <summary>
    /// Asks the member's own server at the address that is already being used, nothing hard-wired.
    /// </summary>
    async Task CheckForUpdateAsync()
    {
        Uri? descriptor = PlayerUpdate.DescriptorUrl(_settings);
        if (descriptor == null) return;

        using HttpClient http = PlayerUpdate.CreateClient();
        BundleRelease? release;
        try
        {
            using CancellationTokenSource timeout = new(TimeSpan.FromSeconds(10));
            // The 10-second token bounds only the descriptor fetch. The client's own 30-minute
            // timeout is sized for the download that may follow.
            release = BundleUpdate.Newer(await http.GetStringAsync(descriptor, timeout.Token), PlayerUpdate.Current);
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
        {
            // With no network or a slow server, the Player just starts without offering an update.
            return;
        }

        if (release == null) return;
        // 1,048,576 bytes make a MiB, so 52,428,800 bytes show as "50 MB".
        string size = $"{release.Size / 1_048_576.0:0} MB";
        if (!Dialogs.Confirm(this, $"LansaNix Player {release.Version} is available ({size}). Update now?")) return;
        await UpdateAsync(http, new Uri(descriptor, release.FileName), release);
    }

    /// <summary>
    /// Downloads the release, installs it into the bundle this Player runs from, and restarts the Player.
    /// </summary>
    async Task UpdateAsync(HttpClient http, Uri zipUrl, BundleRelease release)
    {
        // This stays disabled on success because the app shuts down. Only the failure branch turns
        // it back on.
        IsEnabled = false;
        string zip = Path.Combine(Path.GetTempPath(), $"LansaNix-player-{Guid.NewGuid():N}.zip");
        try
        {
            Progress<double> show = new(done =>
                Status.Text = $"Downloading LansaNix Player {release.Version}: {done:P0}");
            await BundleUpdate.DownloadAsync(http, zipUrl, release, zip, show, CancellationToken.None);

            Status.Text = "Installing the update...";
            BundleUpdate.Apply(zip, PlayerUpdate.BundleRoot, PlayerUpdate.AppDir);
            Read();
            // Settings are saved before Restart so the new process, which may start before this
            // one exits, loads the member's current values.
            _settings.Save(_settingsPath);
            try
            {
                SelfUpdate.Restart(Environment.ProcessPath!, "");
            }
            catch (Win32Exception)
            {
                // The files are already replaced at this point, so only the restart failed and the
                // member is told to start it by hand.
                Dialogs.Warn(this, "Updated to " + release.Version + ". Start LansaNix-Player.exe again.");
            }
            Application.Current.Shutdown();
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or IOException
                                       or UnauthorizedAccessException or InvalidDataException)
        {
            IsEnabled = true;
            Warn("The update did not install, the Player is unchanged: " + e.Message);
        }
        finally
        {
            // The temp file is removed on every path. A file still in use is left behind rather
            // than failing the update.
            try { File.Delete(zip); } catch (IOException) { }
        }
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        Read();
        _settings.Save(_settingsPath);
        base.OnClosing(e);
    }

    void OnJoin(object sender, RoutedEventArgs e)
    {
        Read();
        if (_settings.JoinAddress.Length == 0) { Warn("Enter the server address (ask the server owner)."); JoinAddress.Focus(); return; }
        Run(CommandLine.Build("join", _settings));
    }

    void OnInstall(object sender, RoutedEventArgs e)
    {
        Read();
        string where = _settings.GameFolder.Length > 0 ? _settings.GameFolder : "the folder LansaNix suggests";
        if (!Dialogs.Confirm(this, "Download the game (about 24 GB) into " + where + "?")) return;

        List<string> args = CommandLine.Build("install", _settings);
        // The member has just confirmed here, so LansaNix's own prompt is skipped.
        args.Add("--yes");
        Run(args);
    }

    void OnBrowseGame(object sender, RoutedEventArgs e)
    {
        string? folder = Dialogs.PickFolder(this, "Folder for the game", GameFolder.Text);
        if (folder != null) GameFolder.Text = folder;
    }

    void OnBrowseExe(object sender, RoutedEventArgs e)
    {
        string? exe = Dialogs.PickExe(this);
        if (exe == null) return;
        _settings.LansaNixPath = exe;
        Status.Text = exe;
    }

    /// <summary>
    /// Starts LansaNix with its own console visibly in front of the member and, for a verb that starts the
    /// game, closes this window once the game is up.
    /// </summary>
    void Run(List<string> args)
    {
        // A null path also fails this check, so a LansaNix.exe that was never found ends up here
        // too.
        if (!File.Exists(_settings.LansaNixPath))
        {
            Warn("Pick LansaNix.exe (it comes in the LansaNix zip).");
            _settings.LansaNixPath = Dialogs.PickExe(this);
            if (_settings.LansaNixPath == null) return;
        }

        string lansaNix = _settings.LansaNixPath!;
        // The executable path is checked together with the arguments.
        if (CommandLine.Unsafe([lansaNix, .. args]) is { } bad)
        {
            Warn("This can't contain \" or %: " + bad);
            return;
        }

        _settings.Save(_settingsPath);
        // The set of games already running is taken before the start, so the wait can tell them
        // apart from the one started now.
        HashSet<int> before = LansaNixExe.RunningGames();
        System.Diagnostics.Process console;
        try { console = LansaNixExe.StartInConsole(lansaNix, args); }
        catch (Exception e) when (e is Win32Exception or IOException)
        {
            Warn("Could not start LansaNix: " + e.Message);
            return;
        }

        Status.Text = "Started: LansaNix.exe " + CommandLine.Join(args);
        // For a game verb, CloseWhenGameStarts takes ownership of the process and disposes it.
        // Otherwise it is disposed here.
        if (CommandLine.StartsGame(args)) CloseWhenGameStarts(console, before);
        else console.Dispose();
    }

    async void CloseWhenGameStarts(System.Diagnostics.Process console, HashSet<int> before)
    {
        bool maybeGame;
        using (console) maybeGame = await LansaNixExe.WaitForGameAsync(console, before);
        // Close runs OnClosing, which saves the settings.
        if (maybeGame) Close();
    }

    void Read()
    {
        _settings.JoinAddress = JoinAddress.Text.Trim();
        _settings.GameFolder = GameFolder.Text.Trim();
    }

    void Warn(string text)
    {
        Status.Text = text;
        Dialogs.Warn(this, text);
    }
}

/// <summary>
/// Where this copy of the Player runs, the version it carries, and the server address it was built for.
/// </summary>
static partial class PlayerUpdate
{
    // The folder the bundle ships in.
    public const string BundleRoot = "LansaNix";
    // Where a server publishes the Player's release descriptor.
    const string DescriptorPath = "/downloads/player.json";

    public static Version Current => Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0);

    // Set at build time as assembly metadata; empty when the build names no server.
    public static string DefaultJoinAddress =>
        Assembly.GetEntryAssembly()?.GetCustomAttributes<AssemblyMetadataAttribute>()
            .FirstOrDefault(a => a.Key == "DefaultJoinAddress")?.Value ?? "";
    public static string AppDir => Path.GetDirectoryName(Environment.ProcessPath) ?? AppContext.BaseDirectory;

    /// <summary>
    /// The settings' update URL when one is set, otherwise the descriptor on the server the member joins.
    /// Null when neither gives a usable http or https address.
    /// </summary>
    public static Uri? DescriptorUrl(GuiSettings settings)
    {
        // A set UpdateUrl wins outright: if it isn't an absolute http or https address, the result
        // is null and the join address is not tried.
        if (settings.UpdateUrl.Length > 0) return settings.UpdateUrl is var singleUrl
            && Uri.TryCreate(singleUrl, UriKind.Absolute, out Uri? uri)
            && uri.Scheme is "http" or "https" ? uri : null;
        return ServerUrl(settings.JoinAddress) is not { } server ? null : new Uri(server + DescriptorPath);
    }

    public static HttpClient CreateClient()
    {
        // The same client downloads the release, so the timeout must cover a large file.
        HttpClient client = new() { Timeout = TimeSpan.FromMinutes(30) };
        client.DefaultRequestHeaders.UserAgent.ParseAdd($"LansaNix-Player/{Current}");
        return client;
    }

    /// <summary>
    /// Reduces what the member typed to scheme, host and port, the default port unless one was written;
    /// null when it is not a plain server address (a path or a query makes it one that isn't).
    /// </summary>
    internal static string? ServerUrl(string address)
    {
        address = address.Trim().TrimEnd('/');
        if (address.Length == 0) return null;
        string url = address.Contains("://") ? address : "http://" + address;
        // Any path other than "/" or any query means the text isn't a plain server address, so it
        // is rejected rather than silently cut down.
        if (!Uri.TryCreate(url, UriKind.Absolute, out Uri? uri) || uri.Scheme is not ("http" or "https")
            || uri.Host.Length == 0 || uri.AbsolutePath != "/" || uri.Query.Length > 0) return null;
        return $"{uri.Scheme}://{uri.Host}:{(PortWritten().IsMatch(url) ? uri.Port : 5380)}";
    }

    // Whether the address spells out a port after the host.
    [System.Text.RegularExpressions.GeneratedRegex("^[A-Za-z]+://(\\[[^\\]]+\\]|[^/:\\[]+):\\d+")]
    private static partial System.Text.RegularExpressions.Regex PortWritten();
}
