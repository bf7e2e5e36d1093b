namespace LansaNix.Server.Accounts;

using System.Data;
using System.Globalization;
using System.IO.Compression;
using Microsoft.Data.Sqlite;

/// <summary>
/// Passing <c>--restore-backup</c> puts the named backup over the live database.
/// No server may be running.
/// </summary>
public static class DatabaseRestore
{
    /// <summary>
    /// The copy is built under this suffix and only moved onto the live name once it has passed
    /// validation.
    /// </summary>
    internal const string IncomingSuffix = ".restoring";
    internal const string MarkerName = "lansanix.db.restore-pending";
    public const string RequestName = "restore-request.txt";
    public const string ResultName = "restore-result.txt";

    // The headers only: a file without them is not a backup.
    private static readonly string[] CoreTables = ["account", "role"];

    // The database and what the write-ahead log keeps beside it.
    private static readonly string[] Sidecars = ["", "-wal", "-shm"];

    public static string MarkerPath(string dataDir) => Path.Combine(dataDir, MarkerName);

    /// <summary>Leaves a request for the named backup to be restored by <see cref="RunRequested"/>.</summary>
    public static void Request(string dataDir, string backup)
    {
        var request = Path.Combine(dataDir, RequestName);
        File.WriteAllText(request + ".partial", Path.GetFullPath(backup));
        // Written aside and then moved, so a reader never finds a half-written request; a later
        // request replaces an earlier one.
        File.Move(request + ".partial", request, overwrite: true);
    }

    /// <summary>Carries out a pending request, if there is one, and writes its outcome beside it.</summary>
    public static void RunRequested(ServerOptions options, TextWriter output)
    {
        var request = Path.Combine(options.DataDir, RequestName);
        if (!File.Exists(request))
            return;
        var backup = File.ReadAllText(request).Trim();
        // Deleted before the restore runs, so a restore that crashes or throws is never retried by
        // the next start.
        File.Delete(request);
        using var captured = new StringWriter();
        var code = RunCli(backup, options, captured);
        // The outcome line is always written, refused or not, and carries whatever the restore
        // printed.
        var result = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss'Z'", CultureInfo.InvariantCulture)
            + (code == 0 ? " restored " : " not restored ") + Path.GetFileName(backup) + ". " + captured.ToString().Trim();
        File.WriteAllText(Path.Combine(options.DataDir, ResultName), result);
        output.WriteLine(result);
    }

    public static int RunCli(string backup, ServerOptions options, TextWriter output)
    {
        try
        {
            var saved = Restore(options.DataDir, backup);
            output.WriteLine($"Restored {backup} into {Path.Combine(options.DataDir, "lansanix.db")}");
            if (saved != null)
                output.WriteLine($"The replaced database is kept in {saved}");
            return 0;
        }
        catch (Exception e) when (e is IOException or InvalidDataException or InvalidOperationException
            or SqliteException or UnauthorizedAccessException)
        {
            output.WriteLine($"Restore refused: {e.Message}");
            return 1;
        }
    }

    /// <summary>
    /// Leaves the database as the file holds it: copies it aside as <c>.restoring</c>,
    /// checks it there, and only then moves the copy in. A failure at any point rolls
    /// back and leaves the database the restore found untouched.
    ///
    /// The files the previous run left are moved into <c>restore-saved/&lt;date&gt;/</c>
    /// beside the displaced database, for an operator to recover.
    /// </summary>
    public static string? Restore(string dataDir, string backup)
        => Restore(dataDir, backup, stepForTest: null);

    /// <param name="stepForTest">
    /// Called at each step of the restore, so a test can fail it there and prove the rollback.
    /// </param>
    internal static string? Restore(string dataDir, string backup, Action<string>? stepForTest)
    {
        backup = Path.GetFullPath(backup);
        if (!File.Exists(backup))
            throw new IOException($"No backup at {backup}");

        // A compressed backup is read straight through rather than checked first:
        // the copy is checked once it is plainly there.
        var compressed = DatabaseBackup.IsCompressed(backup);
        // A plain backup is checked in place before anything is touched; a compressed one can only
        // be checked after it is copied out.
        if (!compressed)
            Validate(backup);

        var live = Path.Combine(dataDir, "lansanix.db");
        // Restoring the live file onto itself would move it away and then find no copy to put in
        // its place.
        if (string.Equals(Path.GetFullPath(live), backup, StringComparison.OrdinalIgnoreCase))
            throw new InvalidOperationException("The backup is the live database.");

        // Held until the method returns, so no realm can open the database while files are being
        // moved.
        using var realm = RealmLock.Acquire(dataDir);

        // Aside first, in full, and only then moved; a failure removes the copy and
        // leaves what is there untouched.
        var incoming = live + IncomingSuffix;
        try
        {
            CopyDurably(backup, incoming, compressed);
            stepForTest?.Invoke("copied");
            Validate(incoming);
        }
        catch
        {
            DeleteQuietly(incoming);
            throw;
        }
        finally
        {
            // Validating the copy may leave write-ahead files beside it, and these must not sit
            // next to the live name once the copy is moved there.
            DeleteQuietly(incoming + "-wal");
            DeleteQuietly(incoming + "-shm");
        }

        // An interrupted restore wrote a marker naming the folder it filled: the sidecars
        // that folder still lacks join the database already saved there.
        var marker = MarkerPath(dataDir);
        var markedBefore = File.Exists(marker);
        // Only when the live database is already gone does an earlier folder still wait for its
        // -wal and -shm files.
        var earlierSaved = markedBefore && !File.Exists(live) ? LastSavedFolder(marker) : null;
        var now = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff");
        // Minted once: another minute rolling over between the sidecar moves and the
        // marker write would send the marker to a folder the files are not in.
        var fresh = Path.Combine(dataDir, "restore-saved", now);
        var relocations = Sidecars
            .Where(suffix => File.Exists(live + suffix))
            .Select(suffix => (Suffix: suffix, Folder:
                suffix.Length > 0 && earlierSaved != null && File.Exists(Path.Combine(earlierSaved, "lansanix.db")) && !File.Exists(Path.Combine(earlierSaved, "lansanix.db" + suffix))
                    ? earlierSaved : fresh))
            .ToList();
        // Fresh if anything goes there, else the earlier folder, else null when no live file
        // existed at all.
        var destination = relocations.Any(p => p.Folder == fresh)
            ? fresh : relocations.Count > 0 ? earlierSaved : null;

        // On disk before anything is taken, so a crash from here is a restore to find
        // unfinished.
        WriteMarker(marker, backup, destination);

        var moved = new List<(string Suffix, string Folder)>();
        try
        {
            foreach (var (suffix, folder) in relocations)
            {
                Directory.CreateDirectory(folder);
                // The database is moved before its -wal and -shm, in the order Sidecars lists
                // them.
                File.Move(live + suffix, Path.Combine(folder, "lansanix.db" + suffix));
                moved.Add((suffix, folder));
                stepForTest?.Invoke("moved" + suffix);
            }
            stepForTest?.Invoke("swap");
            // Fails if a live database is still here, which rolls the moved files back.
            File.Move(incoming, live);
        }
        catch (Exception failed)
        {
            try
            {
                stepForTest?.Invoke("rollback");
                // Only the files this run actually moved are put back.
                foreach (var (suffix, folder) in moved)
                {
                    File.Move(Path.Combine(folder, "lansanix.db" + suffix), live + suffix);
                }
            }
            catch (Exception rollbackFailed)
            {
                // The database is neither, and the marker is what says where the parts are.
                throw new IOException($"The restore failed ({failed.Message}) and putting the previous database back failed too " +
                    $"({rollbackFailed.Message}). {RecoveryHelp(marker)}", failed);
            }
            // A marker this restore wrote is removed with it; one it found stays.
            if (!markedBefore)
                File.Delete(marker);
            DeleteQuietly(incoming);
            throw;
        }

        // Complete only once the swap held.
        stepForTest?.Invoke("swapped");
        // The marker is removed last, after the swap, so a crash before this line still blocks the
        // realm at the next start.
        File.Delete(marker);
        return destination;
    }

    /// <summary>Refuses to open the realm while a restore marker is left behind.</summary>
    public static void ThrowIfUnfinished(string dataDir)
    {
        var marker = MarkerPath(dataDir);
        if (!File.Exists(marker))
            return;
        string contents;
        try
        {
            // An unreadable marker still blocks the realm; only its contents are replaced by the
            // read error.
            contents = File.ReadAllText(marker).Trim();
        }
        catch (IOException e)
        {
            contents = $"(unreadable: {e.Message})";
        }
        throw new InvalidOperationException($"An unfinished database restore was found in {dataDir}; the server will not open the realm. " +
            $"{RecoveryHelp(marker)}{Environment.NewLine}{contents}");
    }

    private static string RecoveryHelp(string marker) =>
        "To recover, either run the restore again (LansaNix.Server --restore-backup <file>), or move the previous database " +
        $"(lansanix.db with its -wal/-shm) back from the restore-saved folder named in {marker} into the data dir; then delete {marker}.";

    private static string? LastSavedFolder(string marker)
    {
        string[] lines;
        try
        {
            lines = File.ReadAllLines(marker);
        }
        catch (IOException)
        {
            return null;
        }
        return lines
            .Where(l => l.StartsWith("previous database saved in: ", StringComparison.Ordinal))
            .Select(l => l["previous database saved in: ".Length..].Trim())
            .LastOrDefault(Directory.Exists);
    }

    private static void WriteMarker(string marker, string backup, string? saved)
    {
        // Earlier attempts are kept, and the new lines are added after them.
        var earlier = File.Exists(marker) ? File.ReadAllText(marker) : "";
        using var file = new FileStream(marker, FileMode.Create, FileAccess.Write, FileShare.None);
        using (var writer = new StreamWriter(file, encoding: null, bufferSize: -1, leaveOpen: true))
        {
            writer.Write(earlier);
            writer.WriteLine($"started: {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
            writer.WriteLine($"backup: {backup}");
            writer.WriteLine($"previous database saved in: {saved ?? "(there was no live database)"}");
        }
        // Forced to disk before any file is moved, so the record survives a power loss.
        file.Flush(flushToDisk: true);
    }

    private static void CopyDurably(string source, string target, bool compressed)
    {
        using var input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read);
        using Stream content = compressed ? new GZipStream(input, CompressionMode.Decompress) : input;
        using var output = new FileStream(target, FileMode.Create, FileAccess.Write, FileShare.None);
        content.CopyTo(output);
        // Flushed to disk before validation and the swap, so the live name never points at data
        // still held in the cache.
        output.Flush(flushToDisk: true);
    }

    private static void DeleteQuietly(string path)
    {
        try
        {
            File.Delete(path);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
        }
    }

    /// <summary>
    /// Refuses a file that fails its integrity check or lacks the realm's core tables.
    /// </summary>
    public static void Validate(string path)
    {
        using var connection = new SqliteConnection(new SqliteConnectionStringBuilder
        {
            DataSource = path,
            Mode = SqliteOpenMode.ReadOnly,
            Pooling = false,
        }.ToString());
        connection.Open();
        // A database that fails here is truncated or was copied in the middle of being
        // changed, and refusing is what keeps it from standing.
        var check = DatabaseBackup.QuickCheck(connection);
        if (check != null)
            throw new InvalidDataException($"{path} fails its integrity check: {check}");
        using var command = connection.CreateCommand();
        command.CommandText = "SELECT name FROM sqlite_master WHERE type='table'";
        var present = new HashSet<string>(StringComparer.Ordinal);
        // Table names are compared by exact case.
        using (var found = command.ExecuteReader())
            while (found.Read())
                present.Add(found.GetString(0));

        var missing = CoreTables.Where(t => !present.Contains(t)).ToArray();
        if (missing.Length > 0)
            throw new InvalidDataException($"{path} is not a realm database (missing {string.Join(", ", missing)})");
    }
}
