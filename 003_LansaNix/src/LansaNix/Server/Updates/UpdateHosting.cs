using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using LansaNix.Server.Accounts;

namespace LansaNix.Server.Updates;

/// <summary>
/// What this server is running under, and so whether it may install an update for itself.
/// </summary>
/// <param name="Problem">
/// Why <see cref="InstallDir"/> is not usable when the operator named one.
/// <c>null</c> when it was found rather than named.
/// </param>
public sealed record UpdateHosting(UpdateHostingMode Mode, string? InstallDir, string? Problem)
{
    /// <summary>Set in the environment by the launchers that start this server.</summary>
    public const string StarterVariable = "LANSANIX_STARTER";

    /// <summary>A release folder was found to point at, so an update can be installed for this
    /// server and not merely downloaded.</summary>
    public bool CanInstall => Mode is UpdateHostingMode.Systemd or UpdateHostingMode.Service && InstallDir != null && Problem == null;

    /// <summary>An update can at least be downloaded, by anything but a source checkout.</summary>
    public bool CanDownload => Mode != UpdateHostingMode.Source;

    /// <summary>The form a server reports this as: the daemons, a managed service, a container,
    /// the launchers, a foreground console, or a source checkout nothing was found for at all.</summary>
    public string Key => Mode switch
    {
        UpdateHostingMode.Systemd => "systemd",
        UpdateHostingMode.Service => "service",
        UpdateHostingMode.Docker  => "docker",
        UpdateHostingMode.App     => "app",
        UpdateHostingMode.Manual  => "manual",
        _                         => "source",
    };

    /// <summary>
    /// Where and under what this server is running.
    /// </summary>
    public static UpdateHosting Detect(UpdateOptions options, Probe probe)
    {
        // Installing is the thing that needs to know where the files are, so it is found
        // whether or not the operator said what is hosting this server.
        var folder = InstallFolder(options, probe);
        // A hosting value the operator wrote wins. Anything unrecognised, including blank, falls
        // back to detection.
        var mode = Named(options.Hosting) ?? Found(probe);

        // Docker keeps its mode even with no release folder, because CanDownload only needs a mode
        // other than Source. Any other mode without a folder becomes Source.
        if (mode == UpdateHostingMode.Docker || folder != null)
        {
            // Problem is null here even when the operator named the folder. Only a named folder
            // that failed is reported below.
            return new UpdateHosting(mode, folder, Problem: null);
        }

        // Only reached when no folder was found. A non-empty setting means the named folder failed
        // the file check.
        var config = options.InstallDir;
        var stated = config is not null && config.Length > 0;
        return new UpdateHosting(UpdateHostingMode.Source, null,
                                 stated ? $"LansaNix:Updates:InstallDir ({config}) is not a release folder." : null);
    }

    /// <summary>
    /// Only what the operator wrote.
    /// </summary>
    private static UpdateHostingMode? Named(string? hosting) => (hosting ?? "").Trim().ToLowerInvariant() switch
    {
        "systemd" => UpdateHostingMode.Systemd,
        "service" => UpdateHostingMode.Service,
        "docker"  => UpdateHostingMode.Docker,
        "app"     => UpdateHostingMode.App,
        "manual"  => UpdateHostingMode.Manual,
        _         => null,
    };

    /// <summary>
    /// What the process can see of itself.
    /// </summary>
    /// <remarks>
    /// Ordered most specific first: a docker container also has no console and may have
    /// <c>INVOCATION_ID</c> set by some init.
    /// </remarks>
    private static UpdateHostingMode Found(Probe probe)
    {
        // Container markers come first: a container may also lack a console or carry
        // INVOCATION_ID, and would otherwise be taken for a service or systemd.
        if ((probe.Linux && (probe.FileExists("/.dockerenv") || probe.FileExists("/run/.containerenv"))) ||
            string.Equals(probe.Environment("DOTNET_RUNNING_IN_CONTAINER"), "true", StringComparison.OrdinalIgnoreCase))
        {
            return UpdateHostingMode.Docker;
        }

        // The launcher variable is checked before INVOCATION_ID, so a launcher started under
        // systemd still reports App.
        if (!string.IsNullOrEmpty(probe.Environment(StarterVariable)))
        {
            return UpdateHostingMode.App;
        }

        if (probe.Linux && !string.IsNullOrEmpty(probe.Environment("INVOCATION_ID")))
        {
            return UpdateHostingMode.Systemd;
        }

        // Windows has no equivalent environment name. A process with no console cannot be
        // underneath anything that keeps one for it, so that is the service.
        if (probe.Windows && !probe.Interactive)
        {
            return UpdateHostingMode.Service;
        }

        return UpdateHostingMode.Manual;
    }

    /// <summary>
    /// The folder these binaries are running out of, when it is a release folder at all.
    /// </summary>
    /// <remarks>
    /// The configured folder, or else the parent of the <c>server</c> folder the process runs
    /// from. It counts only when both the server and the tool of this platform are in it.
    /// </remarks>
    private static string? InstallFolder(UpdateOptions options, Probe probe)
    {
        // The platform picks which server and tool file names must be present. It is Linux
        // whenever the process is not on Windows.
        var platform = probe.Windows ? UpdatePlatform.Windows : UpdatePlatform.Linux;
        var configured = options.InstallDir;
        string? running = null;
        if (configured is { Length: > 0 })
        {
            // A configured folder is used as given, made absolute against the current directory.
            // The process path is then not consulted at all.
            running = Path.GetFullPath(configured);
        }
        else
        {
            var binary = probe.ProcessPath;
            if (binary != null)
            {
                var folder = Path.GetDirectoryName(Path.GetFullPath(binary));
                // The binary must sit in a folder named exactly server, matched case-sensitively.
                // The release folder is that folder's parent, so /opt/x/server/bin gives /opt/x.
                running = folder != null && string.Equals(Path.GetFileName(folder), "server", StringComparison.Ordinal)
                    ? Path.GetDirectoryName(folder)
                    : null;
            }
        }

        var found = running;
        if (found == null)
        {
            return null;
        }

        // Both files must exist. A configured folder missing either one yields null, and Detect
        // turns that into a Problem.
        return probe.FileExists(Path.Combine(found, platform.ServerFile)) &&
               probe.FileExists(Path.Combine(found, platform.ToolFile))
            ? found
            : null;
    }

    /// <summary>
    /// What the process can see of itself, passed in so that it can be replaced.
    /// </summary>
    public sealed record Probe(bool Windows, bool Linux, string? ProcessPath, bool Interactive,
                               Func<string, string?> Environment, Func<string, bool> FileExists)
    {
        /// <summary>
        /// Reads the live process. Tests can build a Probe with their own environment and file
        /// lookups instead.
        /// </summary>
        public static Probe Current() => new(
            Windows: OperatingSystem.IsWindows(),
            Linux: OperatingSystem.IsLinux(),
            ProcessPath: System.Environment.ProcessPath,
            Interactive: System.Environment.UserInteractive,
            Environment: System.Environment.GetEnvironmentVariable,
            FileExists: File.Exists);
    }
}
