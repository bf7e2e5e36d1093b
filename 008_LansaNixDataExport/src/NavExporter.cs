/*
 * Reads the distinct nav data names from a map resource JSON file and turns each one into a VFS
 * blob name. It extracts the blobs it finds into an output folder and reports how many were found
 * and which names were missing. Export can use a Vfs passed in by the caller or open its own from
 * vfsDir, and it disposes only one it opened itself.
 */
using System.Text.Json;

namespace LansaNix.DataExport;

/// <summary>
/// Extracts PC navmesh (<c>_dynamicmapdata.bytes</c>) blobs from the client VFS.
/// MiniClient's <c>DynamicMapData</c> references the <c>.bytes</c> while the VFS stores
/// the <c>_dynamicmapdata.bytes</c> blob.
/// </summary>
public static class NavExporter
{
    public sealed record Result(int Names, int Extracted, IReadOnlyList<string> Missing);

    public static Result Export(
        string mapResourceJson, string vfsDir, string outDir,
        Action<int, int>? progress = null, Vfs? vfs = null)
    {
        // The names are parsed before the output folder is created, so bad JSON throws before
        // anything is written.
        List<string> navs = NavNames(mapResourceJson);
        Directory.CreateDirectory(outDir);
        bool owns = vfs is null;
        vfs ??= new Vfs(vfsDir);
        try
        {
            int extracted = 0, done = 0;
            List<string> missing = new();
            foreach (string nav in navs)
            {
                string file = FileName(nav);
                byte[]? data = vfs.Extract(file);
                if (data is not null)
                {
                    extracted++;
                    // The file is saved under the converted blob name, not the original nav name.
                    File.WriteAllBytes(Path.Combine(outDir, file), data);
                }
                else
                {
                    // Missing holds the original nav names, not the converted file names.
                    missing.Add(nav);
                }
                // Progress is reported after every name, whether it was found or not, with the
                // count done so far and the total.
                progress?.Invoke(++done, navs.Count);
            }
            return new Result(navs.Count, extracted, missing);
        }
        finally
        {
            if (owns) vfs.Dispose();
        }
    }

    /// <summary>The map's <c>_kNavDataName</c> values in file order, deduplicated ordinally.</summary>
    public static List<string> NavNames(string mapResourceJson)
    {
        using JsonDocument document = JsonDocument.Parse(File.ReadAllBytes(mapResourceJson));
        // The root can be an array of entries or an object whose property values are the entries.
        var entries = document.RootElement.ValueKind == JsonValueKind.Array
            ? document.RootElement.EnumerateArray().ToList()
            : document.RootElement.EnumerateObject().Select(p => p.Value).ToList();
        List<string> names = new();
        HashSet<string> seen = new(StringComparer.Ordinal);
        foreach (JsonElement entry in entries)
        {
            if (entry.ValueKind != JsonValueKind.Object
                || !entry.TryGetProperty("_kNavDataName", out JsonElement value)
                || value.ValueKind != JsonValueKind.String)
            {
                continue;
            }
            string? name = value.GetString();
            // Empty names are dropped. seen.Add returns false for a repeat, so the first
            // occurrence keeps its place.
            if (!string.IsNullOrEmpty(name) && seen.Add(name))
                names.Add(name);
        }
        return names;
    }

    /// <summary>The VFS blob file name for a map's <c>_kNavDataName</c>.</summary>
    public static string FileName(string navName)
    {
        // A name that already has the suffix is returned unchanged; without this check the
        // "data.bytes" inside it would be replaced a second time.
        if (navName.Contains("_dynamicmapdata.bytes", StringComparison.Ordinal))
            return navName;
        // Only the first "data.bytes" is replaced. For example, "m01data.bytes" becomes
        // "m01_dynamicmapdata.bytes", and a name without "data.bytes" is returned as it is.
        int position = navName.IndexOf("data.bytes", StringComparison.Ordinal);
        return position < 0
            ? navName
            : navName[..position] + "_dynamicmapdata.bytes" + navName[(position + "data.bytes".Length)..];
    }
}
