using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using LansaNix.DataExport;

namespace LansaNix.Tests.Server;

/// <summary>
/// The server as its user starts it: its own process, on loopback ports of its own, on the data the
/// export writes from the stand-in game folder. One server is shared by the tests of the "server"
/// collection; <see cref="ClientAsync"/> runs the stand-in game client (stubs/game/ro3) against it.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    public const string Gm = "gm", OperatorToken = "operator-token-for-tests-0123456789";

    public static readonly string Root = FindRoot();
    /// <summary>The build configuration these tests run from (Debug, Release): the stand-ins' builds are in its folder.</summary>
    public static readonly string Configuration = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent!.Name;
    public string DataDir { get; } = Directory.CreateTempSubdirectory("lansanix-server-").FullName;
    public int HttpPort { get; } = FreePort();
    public int MicroPort { get; } = FreePort();
    public int GamePort { get; } = FreePort();
    public int PanelPort { get; } = FreePort();
    public int VoicePort { get; } = FreePort();
    public string Http => $"http://127.0.0.1:{HttpPort}";

    private readonly Process _server;
    private readonly StringBuilder _log = new();

    public ServerFixture() : this([]) { }

    /// <summary>A server of a test's own, with these settings besides the shared ones: for a job that needs other
    /// settings or stops the server.</summary>
    internal ServerFixture(params string[] settings)
    {
        GameDataExport.Run(Path.Combine(Root, "stubs", "game"), DataDir);
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string arg in new[]
        {
            Path.Combine(AppContext.BaseDirectory, "LansaNix.Server.dll"),
            $"--LansaNix:DataDir={DataDir}", $"--LansaNix:HttpPort={HttpPort}", $"--LansaNix:MicroGatePort={MicroPort}",
            $"--LansaNix:GameGatePort={GamePort}", $"--LansaNix:Panel:Port={PanelPort}", $"--LansaNix:Voice:Port={VoicePort}",
            $"--LansaNix:GmAccounts:0={Gm}", $"--LansaNix:OperatorToken={OperatorToken}",
            // The update check asks this server itself rather than GitHub: no run reaches beyond this machine.
            $"--LansaNix:Updates:ApiUrl={Http}",
        }.Concat(settings))
            start.ArgumentList.Add(arg);
        var started = new TaskCompletionSource();
        _server = Process.Start(start)!;
        DataReceivedEventHandler read = (_, e) =>
        {
            if (e.Data is null) return;
            lock (_log) _log.AppendLine(e.Data);
            if (e.Data.Contains("Application started")) started.TrySetResult();
        };
        _server.OutputDataReceived += read;
        _server.ErrorDataReceived += read;
        _server.BeginOutputReadLine();
        _server.BeginErrorReadLine();
        if (!started.Task.Wait(TimeSpan.FromSeconds(90)))
            throw new InvalidOperationException("The server did not start:\n" + Log);
    }

    /// <summary>The server's process, for a test that stops it.</summary>
    public Process Process => _server;

    /// <summary>What the server has printed so far.</summary>
    public string Log { get { lock (_log) return _log.ToString(); } }

    /// <summary>
    /// Signs in as <paramref name="account"/> with the stand-in client and sends each message (id or call,
    /// then its JSON); returns the client's exit code and every frame it printed.
    /// </summary>
    public async Task<(int Exit, List<JsonElement> Frames)> ClientAsync(string account, params string[] messages)
    {
        var start = new ProcessStartInfo(Path.Combine(Root, "stubs", "game", "ro3")) { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string arg in new[] { "--server", Http, "--account", account, "--password", "pw-" + account, "--wait", "500" }.Concat(messages))
            start.ArgumentList.Add(arg);
        using var client = Process.Start(start)!;
        Task<string> error = client.StandardError.ReadToEndAsync();
        List<JsonElement> frames = [];
        while (await client.StandardOutput.ReadLineAsync() is { } line)
            frames.Add(JsonDocument.Parse(line).RootElement.Clone());
        await client.WaitForExitAsync();
        if (client.ExitCode != 0) Console.Error.WriteLine(await error);
        return (client.ExitCode, frames);
    }

    /// <summary>Makes a role (the server makes every new role a novice) for the account with the stand-in client
    /// and returns its id.</summary>
    public async Task<string> CreateRoleAsync(string account, string name)
    {
        var (exit, frames) = await ClientAsync(account, "1006", $$"""{"roleName":"{{name}}","sex":1,"areaId":1}""");
        Assert.Equal(0, exit);
        return Replies(frames, 1006).Single().GetProperty("roleBaseInfo").GetProperty("id").GetString()!;
    }

    /// <summary>The bodies of the frames the server sent with this message id.</summary>
    public static List<JsonElement> Replies(List<JsonElement> frames, int id) =>
        [.. frames.Where(f => f.GetProperty("dir").GetString() != "c2s" && f.GetProperty("id").ValueKind == JsonValueKind.Number
            && f.GetProperty("id").GetInt32() == id).Select(f => f.GetProperty("body"))];

    /// <summary>A reply's result code (protobuf JSON leaves out a zero).</summary>
    public static int Result(JsonElement reply) => reply.TryGetProperty("result", out var r) ? r.GetInt32() : 0;

    public void Dispose()
    {
        if (!_server.HasExited) _server.Kill(entireProcessTree: true);
        _server.WaitForExit();
        _server.Dispose();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }

    private static int _nextPort = 20000 + Random.Shared.Next(10000);

    /// <summary>A free port below the kernel's ephemeral range, so that no outgoing connection takes it before the
    /// server binds it; each is handed out once.</summary>
    internal static int FreePort()
    {
        while (true)
        {
            int port = Interlocked.Increment(ref _nextPort);
            try
            {
                using var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                return port;
            }
            catch (SocketException) { }
        }
    }

    private static string FindRoot()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir is not null; dir = dir.Parent)
            if (File.Exists(Path.Combine(dir.FullName, "LansaNix.slnx"))) return dir.FullName;
        throw new DirectoryNotFoundException("LansaNix.slnx not found above " + AppContext.BaseDirectory);
    }
}

[CollectionDefinition("server")]
public sealed class ServerCollection : ICollectionFixture<ServerFixture>;
