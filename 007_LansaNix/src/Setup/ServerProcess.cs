using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;

namespace LansaNix.Setup;

/// <summary>
/// The game server (server/LansaNix.Server beside LansaNix.exe), run as its own process with the
/// ports and addresses given as its LansaNix: settings; what it prints goes to its RollingLog.
/// </summary>
internal sealed class ServerProcess : IDisposable
{
    /// <summary>The server's TCP ports; Voice 0 means no voice chat, Panel 0 no web panel.</summary>
    public sealed record Ports(int Http, int MicroGate, int GameGate, int Voice, int Panel);

    /// <summary>Exit code by which the server asks to be started again (a restart, an installed update).</summary>
    public const int RestartCode = 75;

    private readonly List<string> _args;
    private readonly int _httpPort;
    private RollingLog? _log;
    private Process? _process;

    public ServerProcess(string dataDir, Ports ports, string publicHost, IEnumerable<string> gmAccounts)
    {
        _httpPort = ports.Http;
        _args =
        [
            "--LansaNix:DataDir=" + dataDir,
            "--LansaNix:PublicHost=" + publicHost,
            "--LansaNix:HttpPort=" + ports.Http.ToString(CultureInfo.InvariantCulture),
            "--LansaNix:MicroGatePort=" + ports.MicroGate.ToString(CultureInfo.InvariantCulture),
            "--LansaNix:GameGatePort=" + ports.GameGate.ToString(CultureInfo.InvariantCulture),
            "--LansaNix:Voice:Port=" + ports.Voice.ToString(CultureInfo.InvariantCulture),
            ports.Panel > 0 ? "--LansaNix:Panel:Port=" + ports.Panel.ToString(CultureInfo.InvariantCulture) : "--LansaNix:Panel:Enabled=false",
            .. gmAccounts.Select((account, i) => $"--LansaNix:GmAccounts:{i}={account}"),
        ];
    }

    /// <summary>The server's folder, with its appsettings.json.</summary>
    public static string Folder => Path.Combine(SetupHome.AppDir, "server");

    public static string Executable => Path.Combine(Folder, OperatingSystem.IsWindows() ? "LansaNix.Server.exe" : "LansaNix.Server");

    public string? LogPath => _log?.Path;

    public bool HasExited => _process?.HasExited ?? true;

    public int ExitCode => _process?.ExitCode ?? 0;

    /// <summary>Starts the server, or starts it again after it stopped; the log goes on in the same file.</summary>
    public void Start()
    {
        if (!File.Exists(Executable))
        {
            throw new SetupException($"The server is missing ({Executable}).", "Extract the whole LansaNix zip again: the server folder belongs next to LansaNix.exe.");
        }

        if (Answers())
        {
            throw new SetupException($"Port {_httpPort} is already taken: is another LansaNix server running?", "Close it, or give this one other ports (--http-port, --micro-port, --game-port).");
        }

        _log ??= new RollingLog(SetupHome.LogDir);
        ProcessStartInfo start = new(Executable)
        {
            WorkingDirectory = Folder,
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        _args.ForEach(start.ArgumentList.Add);
        // Tells the server it runs under LansaNix.exe, which stops with it (its hosting mode "app").
        start.Environment["LANSANIX_STARTER"] = "LansaNix.exe";
        SetupLog.Write("server: " + Executable + " " + string.Join(' ', _args) + " (log " + _log.Path + ")");

        _process?.Dispose();
        _process = new Process { StartInfo = start };
        _process.OutputDataReceived += (_, e) => { if (e.Data != null) _log.WriteLine(e.Data); };
        _process.ErrorDataReceived += (_, e) => { if (e.Data != null) _log.WriteLine(e.Data); };
        _process.Start();
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
    }

    /// <summary>Waits until the server takes connections on its HTTP port.</summary>
    public async Task WaitReadyAsync(TimeSpan timeout)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!Answers())
        {
            if (HasExited)
            {
                throw new SetupException($"The server stopped while starting (exit code {ExitCode}).", "Its log says why: " + LogPath);
            }

            if (watch.Elapsed > timeout)
            {
                throw new SetupException($"The server did not answer on port {_httpPort} within {Ui.Duration(timeout)}.", "Its log says why: " + LogPath);
            }

            await Task.Delay(500);
        }
    }

    private bool Answers()
    {
        try
        {
            using TcpClient tcp = new();
            return tcp.ConnectAsync("127.0.0.1", _httpPort).Wait(TimeSpan.FromSeconds(1)) && tcp.Connected;
        }
        catch (AggregateException)
        {
            return false;
        }
    }

    /// <summary>Ends the server, if it still runs.</summary>
    public void Stop()
    {
        if (_process is { HasExited: false })
        {
            _process.Kill(entireProcessTree: true);
            _process.WaitForExit();
        }
    }

    public void Dispose()
    {
        Stop();
        _process?.Dispose();
        _log?.Dispose();
    }
}
