/*
 * Turns a command word and the saved GuiSettings into the argument list for LansaNix.exe, then
 * back into one command-line string. Build always puts the command first and `--yes` last, with
 * the options for that command in between; StartsGame reads that first entry. Join quotes each
 * argument with Quote, and StartInConsole in LansaNixExe builds the cmd.exe line from it. Unsafe
 * finds an argument holding a quote, a percent sign or a control character, since Quote does not
 * escape any of these.
 */
using System.Globalization;

namespace LansaNix.Gui;

/// <summary>The arguments that start LansaNix.exe with what the player ticked.</summary>
internal static class CommandLine
{
    public static List<string> Build(string command, GuiSettings s)
    {
        // The command is always entry 0, which StartsGame and StartInConsole's window title both
        // read.
        var args = new List<string>(capacity: 1) { command };
        switch (command)
        {
            case "start" or "host":
                // Start and host share the client and port options; only host goes on to add
                // `--public` and `--gm`.
                AddServerOptions(args, s, host: command == "host");
                break;

            case "join":
                // The address is a positional argument straight after the command, ahead of
                // `--client`.
                args.Add(s.JoinAddress.Trim());
                AddClient(args, s);
                break;

            case "install" or "update":
                if (!string.IsNullOrWhiteSpace(s.GameFolder))
                {
                    args.Add(s.GameFolder.Trim());
                }

                break;

            // Any other command word gets only the client folder.
            default:
                AddClient(args, s);
                break;
        }

        // `--yes` goes last for every command, including ones the switch does not know.
        if (s.Yes)
        {
            args.Add("--yes");
        }

        return args;
    }

    /// <summary>
    /// args must not be empty, because args[0] is read without a check.
    /// </summary>
    public static bool StartsGame(IReadOnlyList<string> args)
        => (args[0] == "start" || args[0] == "host" || args[0] == "join")
            && !args.Contains("--no-launch");

    private static void AddServerOptions(List<string> args, GuiSettings s, bool host)
    {
        AddClient(args, s);
        if (s.Reexport)
        {
            args.Add("--reexport");
        }

        // Host and start each have their own no-launch tick box.
        if (host ? s.HostNoLaunch : s.NoLaunch)
        {
            args.Add("--no-launch");
        }

        AddPort(args, "--http-port", s.HttpPort);
        AddPort(args, "--micro-port", s.MicroPort);
        AddPort(args, "--game-port", s.GamePort);
        AddPort(args, "--voice-port", s.VoicePort);

        // A plain start stops here, after the ports.
        if (!host)
        {
            return;
        }

        if (!string.IsNullOrWhiteSpace(s.PublicAddress))
        {
            args.AddRange(["--public", s.PublicAddress.Trim()]);
        }

        // Each account gets its own flag pair, e.g. "ann, bob" gives `--gm ann --gm bob`.
        foreach (var account in s.GmAccountList())
        {
            args.AddRange(["--gm", account]);
        }
    }

    private static void AddClient(List<string> args, GuiSettings s)
    {
        if (!string.IsNullOrWhiteSpace(s.GameFolder))
        {
            args.AddRange(["--client", s.GameFolder.Trim()]);
        }
    }

    private static void AddPort(List<string> args, string name, int? port)
    {
        // A null port is left out, so LansaNix.exe uses its own default; the invariant culture keeps
        // digits plain, e.g. 8080 and not 8,080.
        if (port is { } value)
        {
            args.AddRange([name, value.ToString(CultureInfo.InvariantCulture)]);
        }
    }

    /// <summary>
    /// Argument text Windows would quote differently once "shown as run" becomes
    /// text.  Players do put quotes around folders.
    /// </summary>
    public static string? Unsafe(IEnumerable<string> args)
        => args.FirstOrDefault(a => a.Contains('"') || a.Contains('%') || a.Any(char.IsControl));

    public static string Join(IEnumerable<string> args)
        => string.Join(' ', args.Select(Quote));

    private static string Quote(string arg)
    {
        // An argument left bare must be non-empty and use only these characters; an empty string
        // becomes "".
        if (arg.Length > 0 && arg.All(c => char.IsAsciiLetterOrDigit(c) || c is '-' or '.' or '/' or ':' or '\\' or '_'))
        {
            return arg;
        }

        var quoted = new System.Text.StringBuilder("\"").Append(arg);
        // Each trailing backslash is doubled so that it does not escape the closing quote, e.g.
        // C:\Games\ becomes "C:\Games\\".
        for (int i = arg.Length - 1; i >= 0 && arg[i] == '\\'; i--)
        {
            quoted.Append('\\');
        }

        return quoted.Append('"').ToString();
    }
}
