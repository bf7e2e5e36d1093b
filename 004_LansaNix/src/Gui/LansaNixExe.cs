using System.Diagnostics;
using System.IO;
using System.Text;

namespace LansaNix.Gui;

/// <summary>
/// Finds LansaNix.exe, runs it, and watches the game start and stop.
/// </summary>
internal static class LansaNixExe
{
    public const string FileName = "LansaNix.exe";

    /// <summary>The program: wherever the remembered one is, else next to the GUI.</summary>
    public static string? Find(string? remembered)
    {
        // A remembered path that no longer exists is ignored in favour of the copy next to the
        // GUI.
        if (!string.IsNullOrWhiteSpace(remembered) && File.Exists(remembered))
        {
            return remembered;
        }

        var beside = Path.Combine(AppContext.BaseDirectory, FileName);
        return File.Exists(beside) ? beside : null;
    }

    /// <summary>
    /// Runs it in its own window.  It runs for as long as the game runs; the window
    /// closed on its way out, and every message went with it.  It stays open until a
    /// key is pressed, so the player can read it.
    /// </summary>
    public static Process StartInConsole(string exe, IReadOnlyList<string> args)
    {
        // The exe path leads, so the console window runs exactly what CommandLine.Join quoted for
        // it.
        var command = CommandLine.Join([ exe, .. args ]);
        // The console is started by full path from the system folder, and a quoted /s /c string
        // keeps cmd's own quote handling predictable; pause keeps the window open after the
        // program ends.
        var start = new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "cmd.exe"))
        {
            Arguments = $"/s /c \"title LansaNix {args[0]} & {command} & echo. & pause\"",
            UseShellExecute = false,
            WorkingDirectory = Path.GetDirectoryName(exe),
        };
        // Process.Start can return null; that is turned into an exception so callers always get a
        // process.
        return Process.Start(start) ?? throw new InvalidOperationException("cmd.exe did not start.");
    }

    /// <summary>Every running game, by process id.</summary>
    public static HashSet<int> RunningGames()
    {
        // Each Process returned holds an OS handle, so only the ids are kept and every object is
        // disposed.
        var all = Process.GetProcessesByName("ro3");
        var ids = new HashSet<int>(all.Select(p => p.Id));
        foreach (var p in all)
        {
            p.Dispose();
        }

        return ids;
    }

    /// <summary>
    /// Waits until the console process exits (the game never started) or a game
    /// appears that was not running before.
    /// </summary>
    public static async Task<bool> WaitForGameAsync(Process console, IReadOnlySet<int> before)
    {
        // Polls once a second; a game id not in the snapshot taken before launch counts as
        // started, so a game already running does not end the wait.
        while (!console.HasExited)
        {
            if (RunningGames().Any(id => !before.Contains(id)))
            {
                return true;
            }

            await Task.Delay(TimeSpan.FromSeconds(1));
        }

        return false;
    }

    /// <summary>LansaNix.exe help, for the Help button.</summary>
    public static async Task<string> HelpAsync(string exe)
    {
        var start = new ProcessStartInfo(exe, "help")
        {
            UseShellExecute = false,
            CreateNoWindow = true,
            RedirectStandardOutput = true,
            RedirectStandardInput = true,
            StandardOutputEncoding = Encoding.UTF8,
            WorkingDirectory = Path.GetDirectoryName(exe),
        };
        using var process = Process.Start(start) ?? throw new InvalidOperationException("LansaNix.exe did not start.");
        // Closing stdin right away means the program cannot block waiting for input that will
        // never come.
        process.StandardInput.Close();
        // Output is read to the end before waiting for exit, so a full pipe cannot leave both
        // sides waiting.
        var text = await process.StandardOutput.ReadToEndAsync();
        await process.WaitForExitAsync();
        return text;
    }
}
