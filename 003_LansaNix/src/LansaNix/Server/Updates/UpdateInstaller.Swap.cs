using System.IO.Compression;
using System.Text.Json;

namespace LansaNix.Server.Updates;

/// <summary>
/// Installs an installed, verified package over the install folder and keeps the previous one.
/// Every file is checked before any is moved, writability is checked before the first move, and
/// the previous folder and its inventory are written down before that. If that is not possible,
/// nothing is changed and the update says so.
/// </summary>
/// <param name="Previous">
/// The inventory of the previous version. It holds only what this version changes.
/// </param>
/// <param name="Kept">
/// The settings files of the new version that did not replace the existing copy. The new copy is
/// in the same folder as <c>&lt;name&gt;.new</c>.
/// </param>
public sealed record SwapResult(PreviousRecord Previous, List<string> Kept);

/// <summary>Replaces an install folder with an installed version. <see cref="Swap" />.</summary>
public static class UpdateInstaller
{
    internal static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { WriteIndented = false };

    /// <summary>
    /// Replaces the install folder with the folder in <paramref name="source" />: files that are
    /// not there any more are removed, files that are there are replaced. Settings files that
    /// already exist are not overwritten; a differing new copy is left next to them as <c>.new</c>.
    /// </summary>
    /// <param name="source">A whole installed package (<see cref="UpdatePackage.Install" />).</param>
    /// <param name="install">The folder that is replaced.</param>
    /// <param name="paths">Where the installs are kept.</param>
    /// <param name="runningVersion">The current version, written into the new inventory.</param>
    /// <param name="backup">Recorded in the inventory of the previous version.</param>
    /// <param name="remove">
    /// Files that were removed in this version but are not in the package (the previous inventory).
    /// </param>
    public static SwapResult Swap(string source, string install, UpdatePaths paths,
        string runningVersion, string backup, IReadOnlyCollection<string>? remove = null)
    {
        // Inside compares against this string, so it must be the normalised full path.
        install = Path.GetFullPath(install);
        var files = Directory.EnumerateFiles(source, "*", SearchOption.AllDirectories)
            .Select(f => Path.GetRelativePath(source, f).Replace('\\', '/'))
            .Order(StringComparer.Ordinal).ToList();
        if (files.Count == 0) throw new UpdateException("There are no files to install.");
        // Only removals the package does not bring back and that still exist are deleted, so each
        // one has a backup.
        var gone = (remove ?? Array.Empty<string>())
            .Where(r => !files.Contains(r) && File.Exists(Inside(install, r))).ToList();

        // Both checks run before the first move, so a failure here leaves the install folder
        // unchanged.
        CheckWritable(install, files);
        var record = SavePrevious(install, paths, runningVersion, backup, files, gone);

        // The first move. From here every step is undone if one fails, so the install folder
        // is again what it was.
        var done = new List<Moved>();
        var kept = new List<string>();
        try
        {
            foreach (var rel in files)
                Place(Path.Combine(source, rel), Inside(install, rel), rel, done, kept);
            foreach (var rel in gone)
                done.Add(new Moved(Inside(install, rel), MoveAside(Inside(install, rel)), null));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            try { Undo(done); }
            catch (UpdateException u)
            {
                throw new UpdateException($"A file of the install could not be replaced ({ex.Message}). {u.Message}");
            }
            throw new UpdateException(
                $"A file of the install could not be replaced ({ex.Message}). Every file is back as it was.");
        }
        return new SwapResult(record, kept);
    }

    internal static string Inside(string install, string rel)
    {
        var full = Path.GetFullPath(Path.Combine(install, rel));
        // The separator is appended so a sibling such as "<install>2" does not pass, and so a path
        // equal to the install folder itself fails. This requires install to be a full path
        // already.
        if (!full.StartsWith(install + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            throw new UpdateException($"The path {rel} leaves the install folder.");
        return full;
    }

    private static void CheckWritable(string install, List<string> files)
    {
        foreach (var dir in files.Select(f => Path.GetDirectoryName(Inside(install, f))!).Distinct(StringComparer.Ordinal))
        {
            // An empty probe file is written and deleted in each target folder. This proves write
            // access without touching real files.
            var probe = Path.Combine(dir, ".lansanix-update-probe");
            try
            {
                Directory.CreateDirectory(dir);
                File.WriteAllText(probe, "");
                File.Delete(probe);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                throw new UpdateException($"The server cannot write to {dir} ({ex.Message}). Nothing was changed.");
            }
        }
    }

    /// <summary>
    /// Copies the current files that this version changes, and writes the inventory down. Done
    /// before anything is changed, so there is something to restore with.
    /// </summary>
    private static PreviousRecord SavePrevious(string install, UpdatePaths paths, string version,
        string backup, List<string> files, List<string> gone)
    {
        // The previous version of an earlier update is replaced. Only one level of going back is
        // kept.
        if (Directory.Exists(paths.Previous)) Directory.Delete(paths.Previous, true);
        UpdatePackage.TryDelete(paths.PreviousRecord);
        var changed = new List<string>();
        var added = new List<string>();
        foreach (var rel in files.Concat(gone))
        {
            var from = Inside(install, rel);
            // A file that does not exist yet is recorded as added, so Restore can remove it again.
            if (!File.Exists(from)) { added.Add(rel); continue; }
            var to = Path.Combine(paths.Previous, rel);
            Directory.CreateDirectory(Path.GetDirectoryName(to)!);
            File.Copy(from, to);
            changed.Add(rel);
        }
        var record = new PreviousRecord(version, DateTimeOffset.UtcNow, changed, added, backup);
        WriteJson(paths.PreviousRecord, record);
        return record;
    }

    /// <summary>Puts a new file into place: settings files are not overwritten.</summary>
    private static void Place(string from, string target, string rel, List<Moved> done, List<string> kept)
    {
        // A settings file that already exists is never put into done. Its .new copy stays after a
        // rollback, and the user's file is untouched either way.
        if (UpdatePlatform.Settings.Contains(rel) && File.Exists(target))
        {
            if (!SameContent(from, target))
            {
                File.Move(from, target + ".new", overwrite: true);
                kept.Add(rel);
            }
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(target)!);
        var aside = File.Exists(target) ? MoveAside(target) : null;
        done.Add(new Moved(target, aside, null));
        File.Move(from, target);
        // From is set only after the move succeeded. Undo then moves a new file back only if it
        // really arrived, and the entry made before the move still lets Undo restore the set-aside
        // file when the move itself throws.
        done[^1] = done[^1] with { From = from };
    }

    /// <summary>
    /// Moves the existing file out of the way (overwriting the same name again when possible)
    /// and returns the name it is kept as. If that is not possible, the name is given up for a
    /// fresh one.
    /// </summary>
    private static string MoveAside(string target)
    {
        var old = target + ".old";
        if (File.Exists(old))
            try { File.Delete(old); }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            { old = target + "." + Guid.NewGuid().ToString("N")[..8] + ".old"; }
        File.Move(target, old);
        return old;
    }

    private static void Undo(List<Moved> done)
    {
        // Entries are undone newest first, so a file set aside goes back only after the new file
        // on its name has been moved away.
        var failed = new List<string>();
        for (var i = done.Count - 1; i >= 0; i--)
        {
            var (target, old, from) = done[i];
            try
            {
                // The new file goes back to where it came from in the source folder, so the source
                // stays whole for a later try.
                if (from is not null && File.Exists(target)) File.Move(target, from, overwrite: true);
                if (old is not null && File.Exists(old)) File.Move(old, target);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                // Anti-virus, the OS inspecting a file. The file stays next to its neighbour
                // under its old name, it is not hidden.
                failed.Add(target);
            }
        }
        if (failed.Count > 0)
            throw new UpdateException($"Not every file could be put back: {string.Join(", ", failed)}.");
    }

    /// <summary>
    /// Comparing the lengths first avoids reading both files when they plainly differ.
    /// </summary>
    private static bool SameContent(string a, string b)
        => new FileInfo(a).Length == new FileInfo(b).Length
            && File.ReadAllBytes(a).AsSpan().SequenceEqual(File.ReadAllBytes(b));

    /// <summary>
    /// The inventory of the previous version, or null when there is none or not all of its
    /// files are kept in the folder in <paramref name="paths" />.
    /// </summary>
    public static PreviousRecord? ReadPrevious(UpdatePaths paths)
    {
        var record = ReadJson<PreviousRecord>(paths.PreviousRecord);
        return record is not null && record.Files.All(f => File.Exists(Path.Combine(paths.Previous, f)))
            ? record
            : null;
    }

    /// <summary>Goes back to the previous version. The swap in <see cref="Swap" /> is done the other way round.</summary>
    public static SwapResult Restore(string install, UpdatePaths paths, string runningVersion)
    {
        var record = ReadPrevious(paths) ?? throw new UpdateException("No previous version is kept.");
        // Swap rebuilds paths.Previous through SavePrevious, which deletes it first. The previous
        // version is therefore moved aside as the source, or it would be deleted while being
        // installed.
        var swap = paths.Previous + ".restoring";
        if (Directory.Exists(swap)) Directory.Delete(swap, true);
        Directory.Move(paths.Previous, swap);
        try
        {
            return Swap(swap, install, paths, runningVersion, null, record.Added);
        }
        catch
        {
            // The swap failed: the folder with the previous version is put back for next time.
            if (Directory.Exists(paths.Previous)) Directory.Delete(paths.Previous, true);
            Directory.Move(swap, paths.Previous);
            WriteJson(paths.PreviousRecord, record);
            throw;
        }
        finally
        {
            // After success the old previous files are no longer needed. After failure the folder
            // was moved back, so nothing is left here.
            if (Directory.Exists(swap)) Directory.Delete(swap, true);
        }
    }

    /// <summary>Next to a running process the <c>.old</c> name may still be in use, so it is retried at start.</summary>
    public static void DeleteLeftovers(string install)
    {
        // Only these three folders are searched, without subfolders. Each delete may fail quietly
        // and is tried again at the next start.
        foreach (var dir in new[] { install, Path.Combine(install, "server"), Path.Combine(install, "client") })
            if (Directory.Exists(dir))
                foreach (var f in Directory.EnumerateFiles(dir, "*.old"))
                    UpdatePackage.TryDelete(f);
    }

    internal static void WriteJson<T>(string file, T value)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        // Writing to .partial and then moving it means a reader sees either the old inventory or
        // the whole new one, never half a file.
        File.WriteAllText(file + ".partial", JsonSerializer.Serialize(value, Json));
        File.Move(file + ".partial", file, overwrite: true);
    }

    internal static T? ReadJson<T>(string file) where T : class
    {
        try
        {
            // A missing, unreadable or malformed inventory gives null, which callers treat as no
            // record.
            return File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file), Json) : null;
        }
        catch (Exception ex) when (ex is JsonException or IOException) { return null; }
    }

    private sealed record Moved(string Target, string? Old, string? From);
}
