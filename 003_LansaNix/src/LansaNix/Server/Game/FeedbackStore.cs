using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Server.Game;

public sealed class FeedbackReport
{
    public long Id { get; set; }
    public DateTimeOffset Time { get; set; }
    /// <summary>Account key. Empty for a player who submitted before logging in.</summary>
    public string? Account { get; set; }
    public long RoleId { get; set; }
    public string? RoleName { get; set; }
    public int Level { get; set; }
    public int Career { get; set; }
    public long Scene { get; set; }
    public string? Map { get; set; }
    public long Instance { get; set; }
    public int Line { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
    /// <summary>
    /// Read by both output paths to add "(text truncated)".
    /// </summary>
    public bool Truncated { get; set; }

    public string Source { get; set; } = "";
    public string Text { get; set; } = "";

    /// <summary>
    /// The account's recent server log, which is the part that makes a two-word report useful:
    /// exceptions, handler names, navigation and pet state around the time the player wrote it.
    /// </summary>
    public IReadOnlyList<string> Context { get; set; } = Array.Empty<string>();
}

/// <summary>
/// The report store. One JSON object per line, the same append pattern as the maintainer's own
/// activity log: it survives a crash mid-write, and reading it back is a file read away for anyone
/// with shell access.
/// </summary>
public sealed class FeedbackStore
{
    /// <summary>
    /// Relaxed escaping keeps non-ASCII names and text readable in the file; null fields are left
    /// out of each line.
    /// </summary>
    public static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    private readonly object _sync = new();
    /// <summary>
    /// -1 marks an id not yet read from disk; the first Append scans the file once and then counts
    /// from memory.
    /// </summary>
    private long _lastId = -1;

    public FeedbackStore(string path)
    {
        Path = path;
    }

    public string Path { get; }

    public long Append(FeedbackReport report)
    {
        lock (_sync)
        {
            if (_lastId < 0)
            {
                // An empty or missing file gives 0, so the first report is #1. Lines that fail to
                // parse are skipped and their ids are not seen.
                _lastId = ReadAll().Select(r => r.Id).DefaultIfEmpty(0).Max();
            }
            report.Id = _lastId + 1;

            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path)!);
            // FileShare.Read lets the file be read from the shell while a record is being written.
            using var stream = new FileStream(Path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);

            // A file that was never closed in the middle of a line - it should not happen with a
            // single appending writer, but is cheap to cover: the next record starts a fresh line.
            bool midLine = false;
            if (stream.Length > 0)
            {
                stream.Seek(-1, SeekOrigin.End);
                midLine = stream.ReadByte() != '\n';
            }
            // The one-byte read moved the position, so the position goes back to the end before
            // writing.
            stream.Seek(0, SeekOrigin.End);
            byte[] bytes = new UTF8Encoding(false).GetBytes(
                (midLine ? "\n" : "") + JsonSerializer.Serialize(report, Json) + "\n");
            stream.Write(bytes);
            // Flushing to disk before the id is committed means a returned id always refers to a
            // stored line.
            stream.Flush(true);

            // The counter moves on only after a successful write, so a failed write reuses the id
            // on the next attempt.
            _lastId = report.Id;
            return report.Id;
        }
    }

    /// <param name="afterId">Only reports with a larger id - the client's own way of paging.</param>
    public IReadOnlyList<FeedbackReport> Read(long afterId = 0, DateTimeOffset? since = null, int limit = int.MaxValue)
    {
        lock (_sync)
        {
            var reports = new List<FeedbackReport>();
            // Filtering and the limit run while the file is streamed, so a small page stops
            // reading early; the lock keeps an append from landing mid-read.
            foreach (FeedbackReport report in ReadAll().Where(r => r.Id > afterId && (since == null || r.Time >= since)).Take(limit))
            {
                reports.Add(report);
            }
            return reports;
        }
    }

    private IEnumerable<FeedbackReport> ReadAll()
    {
        if (!File.Exists(Path))
        {
            yield break;
        }
        // Skipping blank lines also covers the empty line that a mid-line repair leaves behind.
        foreach (string line in File.ReadLines(Path, Encoding.UTF8))
        {
            if (string.IsNullOrWhiteSpace(line))
            {
                continue;
            }
            FeedbackReport? report;
            try
            {
                report = JsonSerializer.Deserialize<FeedbackReport>(line, Json);
            }
            catch (JsonException)
            {
                // One torn or hand-edited line is never a reason to lose the rest.
                continue;
            }
            if (report is not null)
            {
                yield return report;
            }
        }
    }

    public static string Format(IEnumerable<FeedbackReport> reports)
    {
        var builder = new StringBuilder();
        foreach (FeedbackReport r in reports)
        {
            // The time is printed as stored; a report written with a non-zero offset would print
            // local time with a trailing Z.
            builder.Append(CultureInfo.InvariantCulture, $"#{r.Id} {r.Time:yyyy-MM-dd HH:mm:ss}Z {r.Source} {r.Account} / {r.RoleName} ({r.RoleId}) Lv{r.Level} job {r.Career}\n");
            builder.Append(CultureInfo.InvariantCulture, $"   scene {r.Scene} {r.Map}{(r.Instance != 0 ? $" instance {r.Instance}" : "")} line {r.Line} at {r.X:F1} {r.Y:F1} {r.Z:F1}\n");
            // Each line of the text gets its own prefix so a multi-line report stays indented
            // under its header.
            foreach (string line in r.Text.Split('\n'))
            {
                builder.Append("   > ").Append(line).Append('\n');
            }
            if (r.Truncated)
            {
                builder.Append("   (text truncated)\n");
            }
            foreach (string line in r.Context)
            {
                builder.Append("   | ").Append(line).Append('\n');
            }
            builder.Append('\n');
        }
        return builder.ToString();
    }
}
