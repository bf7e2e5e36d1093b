namespace LansaNix.Server.Data;

// Finds one data file in a directory, falling back to a case-insensitive name match. Not a loader.
public static class DataFiles
{
    public static string? Find(string dir, string fileName)
    {
        var exact = Path.Combine(dir, fileName);
        // The exact path is tried first so the usual case needs no directory scan.
        if (File.Exists(exact)) return exact;
        if (!Directory.Exists(dir)) return null;
        foreach (var path in Directory.EnumerateFiles(dir))
            if (string.Equals(Path.GetFileName(path), fileName, StringComparison.OrdinalIgnoreCase)) return path;
        return null;
    }
}
