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

    /// <summary>The install folder that LansaNix.exe install suggests, when it holds the game.</summary>
    public static string? Find() => InstallFlow.SuggestedFolder() is var folder && IsClient(folder) ? folder : null;
}
