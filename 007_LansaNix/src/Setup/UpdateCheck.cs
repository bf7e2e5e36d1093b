using System.Net.Http;
using System.Text.Json;
using LansaNix.DataExport;
using LansaNix.Setup.Install;
using static LansaNix.Setup.Flows;

namespace LansaNix.Setup;

/// <summary>
/// Compares a client folder with the official servers and tells when the
/// game data has to be diffed.
/// </summary>
/// <remarks>
/// Connects through <see cref="InstallFlow.Connect"/>. The outcome is also
/// written to an atomic JSON file (temp + rename) for make/monitoring :
///   3 = the server's game data may change (diff the data), 0 otherwise.
/// </remarks>
internal static class UpdateCheck
{
    /// <summary>Exit code of a check where the server's game data may change.</summary>
    public const int Behind = 3;

    /// <summary>
    /// Runs check / report / file; returns the process exit code.
    /// Behind = <see cref="Behind"/> when the check result is "behind", 0 otherwise.
    /// </summary>
    public static async Task<int> LatestAsync(Options options)
    {
        Status status;
        try
        {
            // Only a failing check reaches the catch below; the filter lets the exception pass
            // untouched when no status file was asked for.
            status = await CheckAsync(options);
        }
        catch (Exception ex) when (options.Status != null)
        {
            // Monitoring must see a failed official check as failed, not as unknown.
            WriteStatus(options.Status, new Status(DateTime.UtcNow, "error", Error: ex.Message));
            // The error status is written first, then the exception is rethrown so the exit code
            // still reflects the failure.
            throw;
        }

        if (options.Status != null) WriteStatus(options.Status, status);
        return status.Result == "behind" ? Behind : 0;
    }

    private static async Task<Status> CheckAsync(Options options)
    {
        Ui.Title("LansaNix - official release");
        var (http, installer) = InstallFlow.Connect();
        using var _ = http;

        var manifests = await InstallFlow.FetchReleaseAsync(installer);
        var official = manifests.Full.Release;

        // A positional folder wins over the known client; with neither, the check ends as
        // "no-folder" and still records the official release.
        var folder = options.Positional.Count > 0
            ? Path.GetFullPath(options.Positional[0])
            : KnownClient(options);
        if (folder == null)
        {
            Ui.Info("No game folder given, so nothing to compare: LansaNix.exe latest <folder>.");
            return new Status(DateTime.UtcNow, "no-folder", official.Sequence, official.Id);
        }

        var recorded = RecordedSequence(folder);
        Ui.Info($"{folder}: {(recorded is { } r ? $"release {r}" : "release unknown")}");

        Ui.Step("Comparing the game data files with the official release");
        var plan = installer.MakePlan(manifests, folder, InstallFlow.IsGameData);
        var changed = plan.Needed.Count > 0;
        // Data counts as behind when any game data file differs, or when the recorded release is
        // older, e.g. recorded 41 against official 42 with zero changed files still reports
        // "behind".
        var dataBehind = changed || recorded is { } rr && rr < official.Sequence;
        var status = new Status(DateTime.UtcNow, dataBehind ? "behind" : "up-to-date",
            official.Sequence, official.Id, recorded, plan.Needed.Count);

        if (status.Result == "up-to-date")
        {
            Ui.Ok($"up to date ({plan.Present} game data files match release {official.Sequence})");
        }
        else
        {
            // changed goes in as dataBehind, so a folder behind only by release number gets the
            // "data does not change" advice.
            Report(official.Sequence, recorded, plan.Needed.Count, changed);
        }

        // Export is skipped while files differ, since the folder does not yet hold the official
        // data.
        if (options.Export != null && !changed)
            StageExport(folder, Path.GetFullPath(options.Export));
        return status;
    }

    /// <summary>
    /// Exports the game data to the export folder when it differs from the export
    /// already there.
    /// </summary>
    private static void StageExport(string folder, string exportDir)
    {
        if (GameDataExport.UpToDate(exportDir, folder))
        {
            Ui.Ok($"{exportDir} already holds this game data");
            return;
        }

        Ui.Step($"Exporting the game data to {exportDir} for comparison");
        RunExport(folder, exportDir, false);
    }

    /// <summary>The check result as the JSON file the make targets read (atomic).</summary>
    internal static void WriteStatus(string path, Status status)
    {
        path = Path.GetFullPath(path);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        // Writing to a temp file and renaming over the target keeps readers from seeing a
        // half-written status file.
        var tmp = path + ".tmp";
        File.WriteAllText(tmp, JsonSerializer.Serialize(status, StatusJson));
        // Overwrite is required because the status file normally exists from an earlier check.
        File.Move(tmp, path, true);
    }

    /// <summary>
    /// The client's release number : the one LansaNix recorded when it managed the folder,
    /// else the one the client folder itself names.
    /// </summary>
    private static long? RecordedSequence(string folder) =>
        Settings.Load().InstalledSequence.TryGetValue(folder, out var number)
            ? number
            : ClientLocator.InstalledSequence(folder);

    private static void Report(long official, long? recorded, int changedFiles, bool dataBehind)
    {
        Ui.Warn($"the official servers offer release {official}" +
                (recorded is { } r ? $"; this folder has {r}" : ""));

        if (dataBehind)
        {
            Ui.Warn($"{changedFiles} game data file(s) differ: the server's game data changes with this release");
            Ui.Info("What to do: LansaNix.exe update <folder>, export into a new data folder (LansaNix.exe export <folder> <new data>),");
            Ui.Info("then LansaNix.exe diff <old data> <new data> and review the report before the server runs on it.");
        }
        else
        {
            Ui.Ok("the game data files already match: the server's game data does not change");
            Ui.Info("What to do: LansaNix.exe update <folder>, then publish a new client for players (docs/guide/launcher.md).");
        }
    }

    /// <summary>
    /// Web defaults give camelCase property names, so the file holds checkedUtc, result,
    /// officialRelease and so on.
    /// </summary>
    private static readonly JsonSerializerOptions StatusJson =
        new(JsonSerializerDefaults.Web) { WriteIndented = true };

    /// <summary>latest.status.json : check time and result.</summary>
    internal sealed record Status(
        DateTime CheckedUtc, string Result,
        long? OfficialRelease = null, string? OfficialId = null,
        long? FolderRelease = null, int? ChangedDataFiles = null,
        string? Error = null);

    /// <summary>Compares two data folders and writes the report ; exit code is always 0.</summary>
    public static int Diff(Options options)
    {
        // Exactly two folders are required, old first, then new.
        if (options.Positional.Count != 2)
            throw new SetupException(
                "diff needs two data folders.",
                "Run LansaNix.exe diff <old data> <new data>.");
        var before = Path.GetFullPath(options.Positional[0]);
        var after = Path.GetFullPath(options.Positional[1]);
        foreach (var folder in new[] { before, after })
        {
            // Only the config subfolder is checked for; export.json is not checked here.
            if (!Directory.Exists(Path.Combine(folder, "config")))
                throw new SetupException(
                    $"'{folder}' holds no exported game data.",
                    "Give the data folders the export wrote (each has config/ and export.json).");
        }

        Ui.Title("LansaNix - game data changes");
        var views = options.Views != null
            ? DataDiff.ReadViews(Path.GetFullPath(options.Views))
            : null;
        Ui.Step($"Comparing {before} with {after}");
        var report = DataDiff.Compare(before, after);

        // Without --out the report goes under the setup home, named by local time to the second,
        // so two runs within one second write to the same file.
        var output = options.Out
            ?? Path.Combine(SetupHome.Root,
                $"data-diff-{DateTime.Now:yyyyMMdd-HHmmss}.md");
        var path = Path.GetFullPath(output);
        File.WriteAllText(path, DataDiff.ToMarkdown(report, views));

        if (!report.Any)
            Ui.Ok("no differences");
        else
            Ui.Warn($"{report.Files.Sum(f => f.Added.Count + f.Removed.Count + f.Changed.Count)} " +
                    $"file(s) differ, {report.Tables.Count} table(s) " +
                    $"and {report.Messages.Count} message id(s) changed");
        if (views == null)
            Ui.Info("Tip: --views <file> from LansaNix.Server --config-views marks what the server reads.");
        Ui.Info($"Report: {path}");
        // Differences do not change the exit code; the report is the output.
        return 0;
    }
}
