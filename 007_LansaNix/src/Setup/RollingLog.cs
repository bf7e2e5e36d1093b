using System.Globalization;
using System.Text;

namespace LansaNix.Setup;

/// <summary>The server's own log, kept between runs so a long-running server never fills the disk.</summary>
/// <remarks>
/// One file per run (server-yyyyMMdd-HHmmss.log); when a file reaches MaxBytes the run goes on in a new part
/// (server-yyyyMMdd-HHmmss-2.log and so on). Only the newest KeepFiles files are kept, and the file currently
/// being written to is never deleted.
/// </remarks>
internal sealed class RollingLog : IDisposable
{
    /// <summary>50 MB per file.</summary>
    internal const long MaxBytes = 50L * 1024 * 1024;

    /// <summary>How many log files are kept, the current one included.</summary>
    internal const int KeepFiles = 5;

    private readonly string _dir;
    private readonly string _stamp;
    private readonly long _maxBytes;
    private readonly int _keep;
    private readonly object _gate = new();
    private StreamWriter _writer;
    private int _part = 1;

    public RollingLog(string dir, long maxBytes = MaxBytes, int keep = KeepFiles)
    {
        _dir = dir;
        _maxBytes = maxBytes;
        _keep = keep;
        // The stamp is local time to the second, and every part of this run shares it.
        _stamp = DateTime.Now.ToString("yyyyMMdd-HHmmss", CultureInfo.InvariantCulture);
        Directory.CreateDirectory(dir);
        (_writer, Path) = Open();
    }

    /// <summary>The file being written to right now.</summary>
    public string Path { get; private set; }

    public void WriteLine(string line)
    {
        lock (_gate)
        {
            // Size is checked before writing, so a part can run one line past the limit.
            if (_writer.BaseStream.Length >= _maxBytes)
            {
                _writer.Dispose();
                // Parts count up from 2, giving server-<stamp>-2.log, then -3, and so on.
                _part++;
                (_writer, Path) = Open();
            }

            _writer.WriteLine(line);
        }
    }

    public void Flush()
    {
        lock (_gate)
        {
            _writer.Flush();
        }
    }

    public void Dispose()
    {
        lock (_gate)
        {
            _writer.Dispose();
        }
    }

    private (StreamWriter Writer, string Path) Open()
    {
        string name = _part == 1 ? $"server-{_stamp}.log" : $"server-{_stamp}-{_part.ToString(CultureInfo.InvariantCulture)}.log";
        string path = System.IO.Path.Combine(_dir, name);

        // AutoFlush, so every line is on disk right away.
        StreamWriter writer = new(new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite), new UTF8Encoding(false)) { AutoFlush = true };
        // Pruning happens after the new file exists, so the current file is excluded by path and
        // never deleted.
        Prune(path);
        return (writer, path);
    }

    private void Prune(string current)
    {
        DirectoryInfo dir = new(_dir);
        // Because the current file is left out, skipping _keep - 1 keeps the 4 newest older files
        // plus the current one at the default of 5.
        string? currentPath = System.IO.Path.GetFullPath(current);

        // Only server-*.log files are touched; the newest ones besides the current file are kept.
        foreach (FileInfo file in dir.GetFiles("server-*.log")
                     .Where(f => !string.Equals(f.FullName, currentPath, StringComparison.OrdinalIgnoreCase))
                     .OrderByDescending(f => f.LastWriteTimeUtc)
                     .Skip(_keep - 1))
        {
            try
            {
                // A file that cannot be deleted is left for a later run.
                file.Delete();
            }
            catch (IOException)
            {
                // Still open somewhere; left for a later run.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
