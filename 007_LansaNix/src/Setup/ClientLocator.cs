namespace LansaNix.Setup;

/// <summary>Tells a game folder from any other, and finds one where LansaNix installs the game.</summary>
internal static class ClientLocator
{
    /// <summary>The game's program in its folder: ro3.exe on Windows, ro3 elsewhere.</summary>
    public static string Exe(string folder) => Path.Combine(folder, OperatingSystem.IsWindows() ? "ro3.exe" : "ro3");

    /// <summary>
    /// A folder holds the game when it has the game's managed modules and its streaming assets;
    /// a folder with only what the server export reads (update --server-files) does not.
    /// </summary>
    public static bool IsClient(string folder) =>
        Directory.Exists(Path.Combine(folder, "ro3_Data", "Managed"))
        && Directory.Exists(Path.Combine(folder, "ro3_Data", "StreamingAssets"));

    /// <summary>The first drive whose install folder (as LansaNix.exe install suggests it) holds the game.</summary>
    public static string? Find() => DriveInfo.GetDrives()
        .Where(d => d.DriveType == DriveType.Fixed && d.IsReady)
        .Select(d => Path.Combine(d.RootDirectory.FullName, "Games", "Ragnarok3"))
        .FirstOrDefault(IsClient);
}
