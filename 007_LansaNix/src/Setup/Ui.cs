using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

namespace LansaNix.Setup;

/// <summary>
/// What the user sees: messages, one live progress line, questions. Every message also goes to
/// the setup log. A <see cref="Sink"/>, when set, receives them in place of the console.
/// </summary>
internal static class Ui
{
    private static bool _ownConsole;
    private static int _progressWidth;

    /// <summary>False with --yes: every question takes its default.</summary>
    public static bool Interactive { get; set; } = true;

    /// <summary>Receives the messages and progress in place of the console.</summary>
    public static IUiSink? Sink { get; set; }

    [DllImport("kernel32.dll")]
    private static extern uint GetConsoleProcessList(uint[] processes, uint count);

    /// <summary>
    /// Whether the console window is this program's alone (started from Explorer), so it closes
    /// when the program ends and <see cref="PauseIfOwnConsole"/> keeps it open to be read.
    /// </summary>
    public static bool OwnsConsole()
    {
        _ownConsole = OperatingSystem.IsWindows() && !Console.IsInputRedirected && GetConsoleProcessList(new uint[2], 2) == 1;
        return _ownConsole;
    }

    public static void PauseIfOwnConsole()
    {
        if (_ownConsole && Interactive && Sink == null)
        {
            Console.WriteLine();
            Console.WriteLine("Press any key to close this window.");
            Console.ReadKey(true);
        }
    }

    public static void Title(string text) => Message(UiKind.Title, text);
    public static void Step(string text) => Message(UiKind.Step, text);
    public static void Info(string text) => Message(UiKind.Info, text);
    public static void Ok(string text) => Message(UiKind.Ok, text);
    public static void Warn(string text) => Message(UiKind.Warn, text);
    public static void Error(string text) => Message(UiKind.Error, text);

    private static void Message(UiKind kind, string text)
    {
        SetupLog.Write(kind.ToString().ToLowerInvariant() + ": " + text);
        if (Sink != null)
        {
            Sink.Message(kind, text);
            return;
        }

        EndProgress();
        string line = kind switch
        {
            UiKind.Title => Environment.NewLine + text + Environment.NewLine + new string('=', text.Length),
            UiKind.Step => Environment.NewLine + "> " + text,
            UiKind.Ok => "  ok: " + text,
            UiKind.Warn => "  warning: " + text,
            UiKind.Error => "  error: " + text,
            _ => "  " + text,
        };
        (kind == UiKind.Error ? Console.Error : Console.Out).WriteLine(line);
    }

    /// <summary>Redraws the live line of a long step; text is the whole line.</summary>
    public static void Progress(string stage, long done, long total, string text)
    {
        if (Sink != null)
        {
            Sink.Progress(stage, done, total);
            return;
        }

        // A redirected output gets no live line, only the messages.
        if (Console.IsOutputRedirected)
        {
            return;
        }

        Console.Write("\r  " + text.PadRight(_progressWidth));
        _progressWidth = text.Length;
    }

    /// <summary>Ends the live line, if one is drawn, so the next message starts on its own line.</summary>
    public static void EndProgress()
    {
        if (_progressWidth > 0)
        {
            _progressWidth = 0;
            Console.WriteLine();
        }
    }

    /// <summary>The answer typed, or the suggestion when nothing is typed or nobody is asked.</summary>
    public static string Ask(string question, string suggestion)
    {
        if (!Interactive)
        {
            return suggestion;
        }

        EndProgress();
        Console.Write(suggestion.Length > 0 ? $"  {question} [{suggestion}] " : $"  {question} ");
        string? answer = Console.ReadLine()?.Trim();
        return string.IsNullOrEmpty(answer) ? suggestion : answer;
    }

    /// <summary>Yes or no; <paramref name="yes"/> is the default, taken when nobody is asked.</summary>
    public static bool Confirm(string question, bool yes)
    {
        if (!Interactive)
        {
            return yes;
        }

        EndProgress();
        Console.Write($"  {question} {(yes ? "[Y/n]" : "[y/N]")} ");
        string? answer = Console.ReadLine()?.Trim().ToLowerInvariant();
        return string.IsNullOrEmpty(answer) ? yes : answer is "y" or "yes";
    }

    /// <summary>Shows a file in Explorer (Windows); elsewhere its path is all.</summary>
    public static void Reveal(string path)
    {
        if (OperatingSystem.IsWindows() && Interactive)
        {
            Process.Start("explorer.exe", "/select,\"" + path + "\"")?.Dispose();
        }
    }

    /// <summary>1536 gives "1.5 KB".</summary>
    public static string Size(long bytes)
    {
        string[] units = ["B", "KB", "MB", "GB", "TB"];
        double value = bytes;
        int unit = 0;
        while (value >= 1024 && unit < units.Length - 1)
        {
            value /= 1024;
            unit++;
        }

        return unit == 0 ? $"{bytes} B" : value.ToString("0.0", CultureInfo.InvariantCulture) + " " + units[unit];
    }

    /// <summary>"12 s", "3 min 05 s" or "1 h 02 min".</summary>
    public static string Duration(TimeSpan time) =>
        time.TotalHours >= 1 ? $"{(int)time.TotalHours} h {time.Minutes:00} min"
        : time.TotalMinutes >= 1 ? $"{time.Minutes} min {time.Seconds:00} s"
        : $"{Math.Max(0, (int)time.TotalSeconds)} s";
}
