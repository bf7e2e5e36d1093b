namespace LansaNix.Setup;

/// <summary>LansaNix.exe's own log (logs/setup.log under the home): every message shown, and the details behind them.</summary>
internal static class SetupLog
{
    private static readonly object Gate = new();

    public static string Path => System.IO.Path.Combine(SetupHome.LogDir, "setup.log");

    public static void Write(string line)
    {
        lock (Gate)
        {
            try
            {
                Directory.CreateDirectory(SetupHome.LogDir);
                File.AppendAllText(Path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {line}{Environment.NewLine}");
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                // A log that cannot be written never stops a command.
            }
        }
    }
}
