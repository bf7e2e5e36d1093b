namespace LansaNix.Patcher;

public static class PathRules
{
    /// <summary>Rejects anything that is not a plain relative path under the install dir.</summary>
    public static void ValidateRelative(string path)
    {
        // Backslashes, leading slashes, colons and empty, "." or ".." segments are all refused, so
        // "a//b" and "a/./b" fail as well as "../x".
        if (string.IsNullOrWhiteSpace(path)
            || path.Contains('\\') || path.StartsWith('/') || path.Contains(':')
            || path.Split('/').Any(part => part is "" or "." or ".."))
        {
            throw new InvalidDataException($"Invalid path in manifest: '{path}'.");
        }
    }

    public static string ToLocal(string root, string relative)
    {
        ValidateRelative(relative);
        var combined = Path.GetFullPath(Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar)));
        var basePath = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // A second guard after full resolution; the comparison ignores case, and the trailing
        // separator stops "root2" from matching "root".
        if (!combined.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidDataException($"Path escapes the install directory: '{relative}'.");
        }
        return combined;
    }

    /// <summary>
    /// Expects a hash of at least two characters; for example "ab12…" maps to chunks/ab/ab12….zst.
    /// </summary>
    public static string ChunkRelative(string hash) => $"chunks/{hash[..2]}/{hash}.zst";
}
