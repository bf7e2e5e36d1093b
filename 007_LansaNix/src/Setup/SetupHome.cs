namespace LansaNix.Setup;

/// <summary>Where LansaNix keeps its data, logs, downloads and settings: next to LansaNix.exe unless --home says otherwise.</summary>
internal static class SetupHome
{
    private static string? _root;

    /// <summary>The folder LansaNix.exe runs from; LansaNix.download.json and the server folder sit here.</summary>
    public static string AppDir => AppContext.BaseDirectory;

    public static string Root
    {
        get => _root ?? AppDir;
        set => _root = Path.GetFullPath(value);
    }

    /// <summary>The game data the export writes and the server reads (its LansaNix:DataDir).</summary>
    public static string DataDir => Path.Combine(Root, "data");

    public static string LogDir => Path.Combine(Root, "logs");

    /// <summary>Game packages while they download.</summary>
    public static string DownloadDir => Path.Combine(Root, "downloads");
}
