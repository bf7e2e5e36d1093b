using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Accounts;

// Copies the database. The copy is taken while the server is running, without
// closing the live connection. Completed backups are named by time, kept up to
// a configured count, verified before being put in place and written to a
// partial file until then.
public sealed partial class DatabaseBackup(IOptions<ServerOptions> options, AccountStore accounts, ILogger<DatabaseBackup> log,
    ServerMetrics? metrics = null) : BackgroundService
{
    internal const string Prefix = "lansanix-";
    internal const string Extension = ".db";
    internal const string CompressedExtension = ".db.gz";
    internal const string PartialExtension = ".partial";
    internal const string CorruptExtension = ".corrupt";
    // The newest backups kept when disk space runs short.
    private const int KeepWhenShort = 2;
    private const string IntegrityMarker = ".backup-integrity-checked";
    private readonly object _backupGate = new();
    private string? _lastName;
    private int _sameNameCount;
    private long _backups, _failures;
    private long _lastBytes;
    private double _lastMs;
    private DateTime? _lastAt;

    private BackupOptions Settings => options.Value.Backup;
    private TimeSpan Interval => TimeSpan.FromHours(Settings.IntervalHours > 0 ? Settings.IntervalHours : 6);

    // The folder backups are written to.
    public string Directory => Path.Combine(options.Value.DataDir, "backups");

    // Free disk space on a directory's drive, overridable for tests.
    internal Func<string, long> FreeBytes { get; set; } = dir =>
    {
        try { return new DriveInfo(Path.GetFullPath(dir)).AvailableFreeSpace; }
        catch (Exception error) when (error is ArgumentException or IOException or UnauthorizedAccessException) { return long.MaxValue; }
    };

    // The live database's size, overridable for tests.
    internal Func<long> DatabaseBytes { get; set; } = () => new FileInfo(accounts.DatabasePath).Length;

    /// <summary>
    /// Example: BigDatabaseMegabytes 512 counts a database of 536870912 bytes or more as big; zero
    /// or less turns the rule off.
    /// </summary>
    private bool BigDatabase => Settings.BigDatabaseMegabytes > 0
        && DatabaseBytes() >= Settings.BigDatabaseMegabytes * 1024L * 1024L;

    // How long to wait before the first backup. A big database's scheduling
    // does more: a copy normally sits at least one interval after the newest
    // one, however the process restarted, so a crash-loop does not copy the
    // database over and over.
    internal TimeSpan UntilNextBackup(DateTime utcNow)
    {
        // A small database, or no backup folder yet, copies at once; only a big one is worth
        // delaying after a restart.
        if (!BigDatabase || !System.IO.Directory.Exists(Directory)) return TimeSpan.Zero;
        var newest = Completed(Directory).FirstOrDefault();
        if (newest is null) return TimeSpan.Zero;
        var due = File.GetLastWriteTimeUtc(newest) + Interval - utcNow;
        // Clamped to [0, Interval] so a newest backup dated in the future (clock change, copied
        // file) delays the first copy by at most one interval. Example: newest written 2 h ago
        // with a 6 h interval gives a 4 h wait.
        return due <= TimeSpan.Zero ? TimeSpan.Zero : due > Interval ? Interval : due;
    }

    // Full integrity checks of a big database run only when one is needed,
    // and a marker file records when the last one was.
    internal bool IntegrityCheckDue(DateTime utcNow)
    {
        var marker = new FileInfo(Path.Combine(options.Value.DataDir, IntegrityMarker));
        return !BigDatabase || !marker.Exists
            || utcNow - marker.LastWriteTimeUtc >= TimeSpan.FromHours(Math.Max(1, Settings.BigDatabaseCheckHours));
    }

    // Test hook: runs after the copy's connection is open, before the copy.
    internal Action<SqliteConnection>? BeforeCopyForTest { get; set; }

    // The free space a backup needs: the database and its WAL plus the
    // configured reserve.
    internal long RequiredFreeBytes()
    {
        var log = new FileInfo(accounts.DatabasePath + "-wal");
        // Example: a 100 MB database, a 20 MB WAL and a 50 MB reserve need 170 MB free.
        return new FileInfo(accounts.DatabasePath).Length
            + (log.Exists ? log.Length : 0)
            + Math.Max(0L, Settings.ReserveMegabytes) * 1024L * 1024L;
    }

    public override Task StartAsync(CancellationToken ct)
    {
        // Runs under the backup lock so it cannot delete the partial of a Backup called at the
        // same moment.
        lock (_backupGate) RemoveStalePartials();
        return base.StartAsync(ct);
    }

    protected override async Task ExecuteAsync(CancellationToken ct)
    {
        var wait = UntilNextBackup(DateTime.UtcNow);
        if (wait > TimeSpan.Zero)
        {
            LogFirstBackupWaits(log, wait.TotalMinutes);
            try { await Task.Delay(wait, ct); } catch (OperationCanceledException) { return; }
        }
        while (!ct.IsCancellationRequested)
        {
            // Only I/O, SQLite and integrity failures are logged and retried next interval; any
            // other exception ends the loop.
            try { Backup(IntegrityCheckDue(DateTime.UtcNow)); }
            catch (Exception error) when (error is IOException or SqliteException or InvalidDataException) { log.LogError(error, "Database backup failed"); }
            try { await Task.Delay(Interval, ct); } catch (OperationCanceledException) { return; }
        }
    }

    // Copies the database. Returns the backup file or throws.
    public string Backup() => Backup(verify: true);

    // verify false skips the integrity check of the copy.
    internal string Backup(bool verify)
    {
        // Scheduled and on-demand backups share one lock, so two never write, rotate or compress
        // at once.
        lock (_backupGate)
        {
            try { return BackupCore(verify); }
            catch { Interlocked.Increment(ref _failures); throw; }
        }
    }

    [LoggerMessage(Level = LogLevel.Information, Message = "Big database: the newest backup is recent, the first copy of this run waits {Minutes:F0} minutes")]
    private static partial void LogFirstBackupWaits(ILogger logger, double minutes);

    [LoggerMessage(Level = LogLevel.Information, Message = "Big database: the backup {Target} was not integrity checked, a check ran within the last day")]
    private static partial void LogNotChecked(ILogger logger, string target);

    private string BackupCore(bool verify)
    {
        var dir = Directory;
        PrivateFiles.Directory(dir);
        MakeRoom(dir);
        var target = Path.Combine(dir, NextName());
        var partial = target + PartialExtension;
        var started = Stopwatch.GetTimestamp();
        try { Copy(partial, target, verify); }
        catch
        {
            // The partial is removed on failure so it cannot fill the disk; a failing delete is
            // ignored so the original error is the one rethrown.
            try { File.Delete(partial); }
            catch (Exception error) when (error is IOException or UnauthorizedAccessException)
            {}
            throw;
        }
        // The move happens only after the copy and its check succeeded, so a file with the backup
        // extension is always complete; a failed copy stays partial or corrupt and is never
        // listed.
        File.Move(partial, target);
        PrivateFiles.Files(target);
        if (!verify)
            LogNotChecked(log, target);
        else
            try { File.WriteAllBytes(Path.Combine(options.Value.DataDir, IntegrityMarker), []); }
            catch (Exception error) when (error is IOException or UnauthorizedAccessException)
            { LogMarkerFailed(log, error); }
        _lastMs = Stopwatch.GetElapsedTime(started).TotalMilliseconds;
        _lastBytes = new FileInfo(target).Length;
        _lastAt = DateTime.UtcNow;
        Interlocked.Increment(ref _backups);
        log.LogInformation("Database backed up to {Target} ({Bytes} bytes, {Ms:F0} ms)", target, _lastBytes, _lastMs);
        // At least one backup is kept even when Keep is zero or negative, so the one just made is
        // never deleted.
        var retained = Math.Max(1, Settings.Keep);
        foreach (var old in Completed(dir).Skip(retained)) File.Delete(old);
        // Compression is a storage detail and a failure to compress one
        // backup costs nothing: it stays uncompressed and is retried after
        // the next backup.
        CompressOlder(dir, Math.Clamp(Settings.Uncompressed, 1, retained));
        return target;
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Could not record the backup integrity check")]
    private static partial void LogMarkerFailed(ILogger logger, Exception exception);

    // The WAL is the portion of committed writes not yet copied into the
    // database file; copying only the .db file would miss them.
    private void Copy(string partial, string target, bool verify)
    {
        using var live = accounts.Open("Copy");
        using var copy = new SqliteConnection($"Data Source={partial};Pooling=False");
        copy.Open();
        SqliteMetrics.Attach(copy, metrics);
        DbWriteGuard.AttachBackup(copy, accounts.AccessMetrics, accounts.DatabasePath);
        BeforeCopyForTest?.Invoke(copy);
        live.BackupDatabase(copy);
        if (verify)
        {
            var problem = QuickCheck(copy);
            if (problem is not null)
            {
                // The copy's connection is closed first so the file is not held open when it is
                // moved.
                copy.Close();
                var corrupt = target + CorruptExtension;
                // The partial is renamed to the corrupt name, whose extension IsBackup does not
                // match, so retention and compression never treat it as a backup; overwrite
                // replaces a corrupt copy left under the same name.
                File.Move(partial, corrupt, overwrite: true);
                log.LogCritical("Database backup failed its integrity check ({Problem}); the copy is kept as {Corrupt}", problem, corrupt);
                throw new InvalidDataException("Backup integrity check failed: " + problem);
            }
        }
    }

    [LoggerMessage(Level = LogLevel.Critical, Message = "Database backup skipped: {Free} bytes free, a copy and the live database's reserve need {Required}")]
    private static partial void LogNoRoom(ILogger logger, long free, long required);

    private void MakeRoom(string dir)
    {
        var required = RequiredFreeBytes();
        var free = FreeBytes(dir);
        if (free >= required) return;
        // Old copies go before the live database's disk does, oldest first.
        // The newest copies are never removed for room.
        var candidates = Completed(dir).Skip(KeepWhenShort).Reverse().ToList();
        // Fails before deleting anything when even removing every candidate would not free enough,
        // so a backup that cannot happen never costs old copies.
        if (free + candidates.Sum(f => new FileInfo(f).Length) < required)
        {
            LogNoRoom(log, free, required);
            throw new IOException($"Not enough free disk space for a backup: {free} bytes free, {required} needed");
        }
        foreach (var old in candidates)
        {
            // Free space is re-read after each delete, so removal stops at the oldest copies that
            // suffice rather than clearing every candidate.
            if (FreeBytes(dir) >= required) return;
            LogRemovedForRoom(log, old);
            File.Delete(old);
        }
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Removing the old backup {Backup} to keep disk space for the live database")]
    private static partial void LogRemovedForRoom(ILogger logger, string backup);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Could not compress the backup {Backup}; it stays uncompressed")]
    private static partial void LogCompressFailed(ILogger logger, Exception exception, string backup);

    // Backups from `uncompressed` on are gzipped; `uncompressed` <= Keep.
    // Each compression writes a partial file and replaces it into place
    // only once the whole stream is written and flushed, and then removes
    // the source.

    private void CompressOlder(string dir, int uncompressed)
    {
        // Only plain .db files qualify, so a backup already compressed is skipped.
        var old = Completed(dir).Skip(uncompressed).Where(f => f.EndsWith(Extension, StringComparison.Ordinal)).ToList();
        foreach (var source in old)
        {
            var target = source[..^Extension.Length] + CompressedExtension;
            var partial = target + PartialExtension;
            try
            {
                using (var input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var output = new FileStream(partial, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // The gzip stream is disposed before the flush so its trailer is written;
                    // leaveOpen keeps the output open for the flush that follows.
                    using (var zip = new GZipStream(output, CompressionLevel.Fastest, leaveOpen: true))
                    {
                        input.CopyTo(zip);
                    }
                    // Flushing to disk before the move means a renamed .db.gz holds the whole
                    // stream; only then is the source deleted.
                    output.Flush(true);
                }
                // The compressed copy keeps the backup's time, so it sorts
                // as the backup did.
                File.SetLastWriteTimeUtc(partial, File.GetLastWriteTimeUtc(source));
                File.Move(partial, target, overwrite: true);
                PrivateFiles.Files(target);
                // The source is deleted last, so a failure earlier leaves the uncompressed backup
                // in place.
                File.Delete(source);
            }
            catch (Exception error) when (error is IOException or UnauthorizedAccessException or InvalidDataException)
            {
                try { File.Delete(partial); }
                catch (Exception cleanup) when (cleanup is IOException or UnauthorizedAccessException)
                {}
                LogCompressFailed(log, error, source);
            }
        }
    }

    // Names sort as the local time they were taken. Another backup inside
    // the same second gets a counter before its extension rather than
    // overwriting the earlier one.
    private string NextName()
    {
        var stamp = $"{Prefix}{DateTime.Now:yyyyMMdd-HHmmss}";
        // Example: two backups at 12:00:05 give lansanix-20250101-120005.db then
        // lansanix-20250101-120005-1.db. The counter only compares with the last name of this
        // process.
        if (stamp == _lastName) return $"{stamp}-{++_sameNameCount}{Extension}";
        _lastName = stamp;
        _sameNameCount = 0;
        return stamp + Extension;
    }

    // Completed backups, newest first. Partial copies are not backups.
    internal static IEnumerable<string> Completed(string dir) =>
        System.IO.Directory.GetFiles(dir, $"{Prefix}*")
           .Where(IsBackup).OrderByDescending(File.GetLastWriteTimeUtc).ThenByDescending(f => f, StringComparer.Ordinal);

    private static bool IsBackup(string file) =>
        file.EndsWith(Extension, StringComparison.Ordinal)
        || file.EndsWith(CompressedExtension, StringComparison.Ordinal);

    internal static bool IsCompressed(string file) =>
        file.EndsWith(CompressedExtension, StringComparison.OrdinalIgnoreCase);

    // Partial copies left by an interrupted run are removed at start.
    private void RemoveStalePartials()
    {
        if (!System.IO.Directory.Exists(Directory)) return;
        // Only prefixed .partial files are removed; corrupt copies are kept.
        foreach (var partial in System.IO.Directory.GetFiles(Directory, $"{Prefix}*{PartialExtension}"))
        {
            log.LogWarning("Removing an unfinished backup {Partial}", partial);
            File.Delete(partial);
        }
    }

    // Runs SQLite's quick_check; returns its problems, or null when the database is ok.
    internal static string? QuickCheck(SqliteConnection db)
    {
        using var cmd = db.CreateCommand();
        cmd.CommandText = "PRAGMA quick_check(5)";
        using var reader = cmd.ExecuteReader();
        var problems = new List<string>();
        while (reader.Read()) problems.Add(reader.GetString(0));
        // Only a single "ok" row means a sound copy; anything else, at most five problems, is
        // joined into the message.
        return problems is ["ok"] ? null : string.Join("; ", problems);
    }

    public object Snapshot() => new
    {
        Backups = Interlocked.Read(ref _backups),
        Failures = Interlocked.Read(ref _failures),
        LastAt = _lastAt,
        LastMs = _lastMs,
        LastBytes = _lastBytes
    };
}
