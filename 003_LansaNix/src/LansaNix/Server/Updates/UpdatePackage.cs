/*
 * Downloads a release asset into a ".part" file while hashing it, checks its length and SHA-256
 * against the release listing, and only then moves it onto the target path. Extract wipes a
 * staging directory and unpacks either a gzip tarball or a zip, sending every entry name through
 * Target so that it lands under the platform folder, and charging each entry to one shared Budget.
 * The folder that Extract returns is the root that Check takes; Check then confirms the required
 * files are present and that the server's embedded version equals the expected release.
 */
using System.IO.Compression;
using System.Formats.Tar;
using System.Security.Cryptography;

namespace LansaNix.Server.Updates;

/// Moves a release archive in and unpacks it where the files can be judged.
public static class UpdatePackage
{
    /// <summary>
    /// ArchiveMax is 1 GiB (1,073,741,824 bytes) for the download, and UnpackedMax is 2 GiB for the
    /// sum of the declared entry lengths.
    /// </summary>
    public const long ArchiveMax = 1L << 30;
    public const long UnpackedMax = 2L << 30;
    public const int EntriesMax = 1000;

    /// <summary>
    /// Refuses before any request is made when the listing has no digest or its size is outside
    /// 1..ArchiveMax.
    /// </summary>
    public static async Task DownloadAsync(
        HttpClient http, ReleaseAsset asset, string target,
        string userAgent, IProgress<long>? progress, CancellationToken ct)
    {
        var expected = asset.Sha256;
        if (expected is null)
            throw new UpdateException($"GitHub lists no SHA-256 digest for {asset.Name}, so the download could not be checked. It was not downloaded.");
        if (asset.Size <= 0 || asset.Size > ArchiveMax)
            throw new UpdateException($"{asset.Name} is not the size of a release package.");

        // Bytes go to target + ".part", so the target is replaced only after both the length check
        // and the hash check pass.
        var partial = target + ".part";
        Directory.CreateDirectory(Path.GetDirectoryName(target)!);
        try
        {
            // CopyAsync already stops as soon as more than asset.Size bytes arrive, so this length
            // check catches a download that is too short.
            var sha = await CopyAsync(http, asset, partial, userAgent, progress, ct);
            var length = new FileInfo(partial).Length;
            if (length != asset.Size)
                throw new UpdateException($"The download has {length} bytes, the release lists {asset.Size}. It was deleted.");
            // CopyAsync returns lowercase hex, so the comparison ignores case in the listed
            // digest.
            if (!string.Equals(sha, expected, StringComparison.OrdinalIgnoreCase))
                throw new UpdateException($"The download's SHA-256 is not the one GitHub lists for {asset.Name}. It was deleted.");
            File.Move(partial, target, overwrite: true);
        }
        finally
        {
            // The finally block also runs after a successful Move, when the part file is already
            // gone; it runs after a failed check too, so a rejected download never stays on disk.
            TryDelete(partial);
        }
    }

    static async Task<string> CopyAsync(
        HttpClient http, ReleaseAsset asset, string file,
        string userAgent, IProgress<long>? progress, CancellationToken ct)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, asset.Url);
        request.Headers.UserAgent.ParseAdd(userAgent);
        request.Headers.Accept.ParseAdd("application/octet-stream");
        // ResponseHeadersRead streams the body instead of buffering all of it, which lets the size
        // cap and the progress reports act while the bytes arrive.
        using var response = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct);
        if (!response.IsSuccessStatusCode)
            throw new UpdateException($"The download failed: HTTP {(int)response.StatusCode}.");

        using var hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
        await using var input = await response.Content.ReadAsStreamAsync(ct);
        await using var output = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None, 1 << 16, useAsync: true);
        var buffer = new byte[1 << 16];
        long total = 0;
        int read;
        while ((read = await input.ReadAsync(buffer, ct)) > 0)
        {
            total += read;
            // The check comes before AppendData and WriteAsync, so bytes past the listed size are
            // neither hashed nor written. The exception reaches DownloadAsync, whose finally block
            // deletes the part file.
            if (total > asset.Size)
                throw new UpdateException("The download is larger than the release lists. It was deleted.");
            hash.AppendData(buffer, 0, read);
            await output.WriteAsync(buffer.AsMemory(0, read), ct);
            progress?.Report(total);
        }
        await output.FlushAsync(ct);
        // The result is 64 lowercase hex characters, the same form that Sha256 returns.
        return Convert.ToHexStringLower(hash.GetHashAndReset());
    }

    public static string Sha256(string file)
    {
        using var stream = File.OpenRead(file);
        return Convert.ToHexStringLower(SHA256.HashData(stream));
    }

    /// <summary>
    /// Unpacks the release's folder for this platform as <paramref name="staging"/>/&lt;folder&gt;/...
    /// and returns that folder. Anything that is not a plain file inside the folder is refused.
    /// </summary>
    public static string Extract(string archive, UpdatePlatform platform, string staging)
    {
        // Staging is wiped first because the extractors open files with CreateNew or overwrite:
        // false and would fail on files left by an earlier run.
        if (Directory.Exists(staging)) Directory.Delete(staging, recursive: true);
        Directory.CreateDirectory(staging);
        var root = Path.Combine(staging, platform.Folder);
        var budget = new Budget();
        if (platform.IsTarball) ExtractTar(archive, platform, root, budget);
        else ExtractZip(archive, platform, root, budget);
        // Target throws on every entry outside the folder, so root is missing here only when the
        // archive held no file entries at all.
        if (!Directory.Exists(root))
            throw new UpdateException($"The package has no {platform.Folder} folder.");
        return root;
    }

    /// <summary>
    /// One Budget is shared across a single Extract. Each file entry adds 1 to Entries and adds its
    /// declared length, with negative lengths counted as 0, so a 1,001st entry throws even if it is
    /// empty.
    /// </summary>
    sealed class Budget
    {
        public long Bytes;
        public int Entries;
        public void Take(long bytes)
        {
            Bytes += Math.Max(0, bytes);
            if (++Entries > EntriesMax || Bytes > UnpackedMax)
                throw new UpdateException("The package holds more than a release does; it was not unpacked.");
        }
    }

    /// <summary>
    /// The only plain files under <paramref name="platform"/>'s folder, each given a place where
    /// it cannot leave the folder. Dropping anything outside the folder instead would let a
    /// package with no folder look clean by accident.
    /// </summary>
    internal static string Target(string root, UpdatePlatform platform, string name)
    {
        // Backslashes become '/' so that names written Windows-style pass the same segment checks.
        var entry = name.Replace('\\', '/');
        if (entry.StartsWith("./", StringComparison.Ordinal)) entry = entry[2..];
        var prefix = platform.Folder + "/";
        // A name that is not under "<Folder>/" becomes the empty string and is refused just below.
        var inside = entry.StartsWith(prefix, StringComparison.Ordinal) ? entry[prefix.Length..] : "";
        var parts = inside.Split('/');
        // Empty, "." and ".." segments, and any ':' (a drive or stream name on Windows), are
        // refused before the path is built. For example "LansaNix/a//b" and "LansaNix/../x" both
        // throw.
        if (inside.Length == 0 || parts.Any(p => p.Length == 0 || p == "." || p == ".." || p.Contains(':')))
            throw new UpdateException($"The package holds an entry outside its {platform.Folder} folder: {name}");
        // GetFullPath normalizes the combined path before the containment test.
        var target = Path.GetFullPath(Path.Combine([root, .. parts]));
        // The separator appended to root keeps a sibling such as "LansaNix-old" from passing the
        // prefix test.
        if (!target.StartsWith(Path.GetFullPath(root) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            throw new UpdateException($"The package holds an entry outside its {platform.Folder} folder: {name}");
        return target;
    }

    static void ExtractTar(string archive, UpdatePlatform platform, string root, Budget budget)
    {
        try
        {
            using var input = File.OpenRead(archive);
            using var gzip = new GZipStream(input, CompressionMode.Decompress);
            using var tar = new TarReader(gzip, leaveOpen: false);
            // GetNextEntry returns null at the end of the archive, which ends the loop.
            while (tar.GetNextEntry() is { } entry)
            {
                switch (entry.EntryType)
                {
                    case TarEntryType.Directory or TarEntryType.GlobalExtendedAttributes:
                        continue;
                    case TarEntryType.RegularFile or TarEntryType.V7RegularFile:
                        break;
                    // Any other type, such as a link or a device entry, throws instead of being
                    // skipped.
                    default:
                        throw new UpdateException($"The package holds {entry.Name}, which is not a plain file.");
                }
                // The budget is charged before anything is written, so an entry that is too large
                // fails without leaving its bytes behind.
                budget.Take(entry.Length);
                var target = Target(root, platform, entry.Name);
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                // CreateNew throws if the same name appears twice in the tarball.
                using (var output = new FileStream(target, FileMode.CreateNew, FileAccess.Write))
                    entry.DataStream?.CopyTo(output);
                // The mode is masked to the nine rwx bits, which drops setuid, setgid and sticky.
                if (!OperatingSystem.IsWindows())
                    File.SetUnixFileMode(target, entry.Mode & (
                        UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute |
                        UnixFileMode.GroupRead | UnixFileMode.GroupWrite | UnixFileMode.GroupExecute |
                        UnixFileMode.OtherRead | UnixFileMode.OtherWrite | UnixFileMode.OtherExecute));
            }
        }
        catch (Exception ex) when (ex is InvalidDataException or FormatException or EndOfStreamException)
        {
            // Only reader and format errors are rewrapped; I/O errors from writing pass through
            // unchanged.
            throw new UpdateException("The package is not a readable archive: " + ex.Message);
        }
    }

    static void ExtractZip(string archive, UpdatePlatform platform, string root, Budget budget)
    {
        try
        {
            using var zip = ZipFile.OpenRead(archive);
            foreach (var entry in zip.Entries)
            {
                // Entries whose names end in '/' with zero length are directory markers; parent
                // folders are created on demand for files instead.
                if (entry.FullName.EndsWith('/') && entry.Length == 0) continue;
                budget.Take(entry.Length);
                var target = Target(root, platform, entry.FullName);
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                // overwrite: false makes a duplicate entry name fail instead of replacing the
                // first copy.
                entry.ExtractToFile(target, overwrite: false);
            }
        }
        catch (InvalidDataException ex)
        {
            throw new UpdateException("The package is not a readable archive: " + ex.Message);
        }
    }

    public static string Check(string root, UpdatePlatform platform, ReleaseVersion expected)
    {
        // Only the first Settings entry must be present; the second is optional.
        foreach (var file in (string[]) [platform.ServerFile, platform.ToolFile, UpdatePlatform.Settings[0]])
            if (!File.Exists(Path.Combine(root, file)))
                throw new UpdateException($"The package has no {file}.");
        // The version comes from LansaNix.Server.dll inside the server bundle, not from the archive
        // name.
        var version = BundleVersion.Read(Path.Combine(root, platform.ServerFile), "LansaNix.Server.dll");
        if (!ReleaseVersion.TryParse(version, out var parsed))
            throw new UpdateException("The package's server does not say which version it is.");
        if (parsed != expected)
            throw new UpdateException($"The package's server is version {parsed}, not the release's {expected}.");
        // Returns the version string as it was read, not the parsed value.
        return version;
    }

    /// <summary>
    /// Swallows only I/O and access errors; any other exception still propagates.
    /// </summary>
    internal static void TryDelete(string file)
    {
        try { File.Delete(file); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
        }
    }
}
