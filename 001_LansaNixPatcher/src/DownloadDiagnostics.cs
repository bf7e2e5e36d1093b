/*
 * Appends one JSON line per download event to a size-rotated log, and does nothing until
 * Initialize supplies a directory. Record holds one lock while it creates the directory, rotates
 * the file and appends, so concurrent callers cannot interleave lines or race the rotation.
 * Free-text fields pass through SafeText first. Every exception inside Record is swallowed, so
 * logging cannot break a download.
 */
using System.Text.Json;
using System.Text.RegularExpressions;

namespace LansaNix.Patcher;

// This local diagnostic exists only to troubleshoot bad Cloudflare routes. It is plain text and
// rotates in the current user's profile; no client identifier is persistent. Do not upload it.
public static class DownloadDiagnostics
{
    private static readonly object Gate = new();
    private static string? _directory;
    /// <summary>
    /// A random value made once per process and written into every entry, so events from one run
    /// can be grouped together.
    /// </summary>
    private static readonly string Session = Guid.NewGuid().ToString("N");
    public static string DefaultDirectory => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "ro3project", "Diagnostics");

    public static void Initialize(string directory)
    {
        lock (Gate)
            _directory = directory;
    }

    public static void Record(
        string kind, string phase, long bytes = 0, long milliseconds = 0,
        int? status = null, string? ray = null, string? error = null,
        int? attempt = null, string? transfer = null, string? serverRequest = null)
    {
        try
        {
            lock (Gate)
            {
                if (_directory is null) return;
                Directory.CreateDirectory(_directory);
                var path = Path.Combine(_directory, "downloads.jsonl");
                // At 1 MiB the .2 file is dropped, .1 becomes .2 and the live file becomes .1. At
                // most three files exist, and the append below starts a fresh downloads.jsonl.
                if (File.Exists(path) && new FileInfo(path).Length >= 1_048_576)
                {
                    var previous = path + ".2"; var current = path + ".1";
                    if (File.Exists(previous)) File.Delete(previous);
                    if (File.Exists(current)) File.Move(current, previous);
                    File.Move(path, current);
                }
                var entry = new
                {
                    at = DateTimeOffset.UtcNow, session = Session,
                    version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString(),
                    kind = SafeText(kind), phase = SafeText(phase), bytes, milliseconds, status,
                    ray = SafeText(ray), error = SafeText(error),
                    attempt, transfer = SafeText(transfer), serverRequest = SafeText(serverRequest)
                };
                File.AppendAllText(path, JsonSerializer.Serialize(entry) + "\n");
            }
        }
        catch { }
    }

    /// <summary>
    /// Example: "abc-1.2" passes unchanged, while an empty string, an 81-character string, or text
    /// with a space or slash becomes null.
    /// </summary>
    internal static string? SafeText(string? value) =>
        value is not null && Regex.IsMatch(value, "^[a-zA-Z0-9_.-]{1,80}$") ? value : null;
}
