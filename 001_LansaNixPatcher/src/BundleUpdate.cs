using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;

namespace LansaNix.Patcher;

/// <summary>A release of a zipped program bundle, as its descriptor (JSON) names it.</summary>
public sealed record BundleRelease(string Version, long Size, string FileName, string Sha256);

/// <summary>
/// Updates a program that ships as a zip holding one folder: finds a newer release in a descriptor,
/// downloads and checks it, and unpacks it over the folder the program runs from.
/// </summary>
public static class BundleUpdate
{
    private static readonly JsonSerializerOptions DescriptorJson = new(JsonSerializerDefaults.Web);

    /// <summary>The release the descriptor names when it is newer than <paramref name="current"/>; otherwise null.</summary>
    public static BundleRelease? Newer(string descriptor, Version current)
    {
        BundleRelease? release;
        try { release = JsonSerializer.Deserialize<BundleRelease>(descriptor, DescriptorJson); }
        catch (JsonException) { return null; }
        return release is { FileName.Length: > 0, Sha256.Length: > 0 }
               && Version.TryParse(release.Version, out var version) && version > current ? release : null;
    }

    /// <summary>Downloads the release to <paramref name="path"/>; a size or SHA-256 that differs deletes it and throws.</summary>
    public static async Task DownloadAsync(HttpClient http, Uri url, BundleRelease release, string path,
        IProgress<double>? progress, CancellationToken ct)
    {
        using var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct);
        response.EnsureSuccessStatusCode();
        try
        {
            using var hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
            long total = 0;
            using (var output = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            using (var input = await response.Content.ReadAsStreamAsync(ct))
            {
                var buffer = new byte[64 * 1024];
                int read;
                while ((read = await input.ReadAsync(buffer, ct)) > 0)
                {
                    total += read;
                    if (total > release.Size) break;
                    hash.AppendData(buffer, 0, read);
                    await output.WriteAsync(buffer.AsMemory(0, read), ct);
                    progress?.Report((double)total / release.Size);
                }
            }
            if (total != release.Size)
                throw new InvalidDataException($"The download has {total} bytes, the release {release.Size}.");
            if (!string.Equals(Convert.ToHexStringLower(hash.GetHashAndReset()), release.Sha256, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("The download does not match the release's SHA-256.");
        }
        catch
        {
            File.Delete(path);
            throw;
        }
    }

    /// <summary>
    /// Unpacks the zip's folder <paramref name="bundleRoot"/> over <paramref name="appDir"/>. Every
    /// file is unpacked beside its target first; only then is each file in use renamed to .old
    /// (Windows lets a running program be renamed) and the new one moved into place.
    /// </summary>
    public static void Apply(string zip, string bundleRoot, string appDir)
    {
        var prefix = bundleRoot.TrimEnd('/') + "/";
        var staged = new List<string>();
        try
        {
            using var archive = ZipFile.OpenRead(zip);
            foreach (var entry in archive.Entries)
            {
                if (!entry.FullName.StartsWith(prefix, StringComparison.Ordinal) || entry.Name.Length == 0) continue;
                var target = PathRules.ToLocal(appDir, entry.FullName[prefix.Length..]);
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                entry.ExtractToFile(target + ".new", overwrite: true);
                staged.Add(target);
            }
            if (staged.Count == 0) throw new InvalidDataException($"The update holds no {bundleRoot} folder.");
        }
        catch
        {
            foreach (var target in staged) File.Delete(target + ".new");
            throw;
        }

        foreach (var target in staged)
        {
            if (File.Exists(target))
            {
                File.Delete(target + ".old");
                File.Move(target, target + ".old");
            }
            File.Move(target + ".new", target);
        }
    }

    /// <summary>Removes the .old files a previous Apply left; a file still in use stays for the next start.</summary>
    public static void DeleteLeftovers(string appDir)
    {
        foreach (var old in Directory.EnumerateFiles(appDir, "*.old", SearchOption.AllDirectories))
        {
            try { File.Delete(old); }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }
}
