// Stand-in for the game's connection to a running server (HooksHost --server): the stand-in client
// ro3 of the game folder carries it, signed in as LANSANIX_TEST_LOGIN. It first sends the messages
// it is given (a role to play, a team), then what the game sends; the messages it prints in base64
// (those the stand-in's message table does not name, LansaNix's own among them) come back to the game.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text.Json;
using HappyEngine.Base;

namespace Host;

public sealed class Wire
{
    const uint TeamCreate = 42000, LansaNixOwn = 77000;

    readonly Process _ro3;
    readonly ConcurrentQueue<(uint Id, byte[] Body)> _inbound = new();

    /// <summary>What came back to the game, by message id.</summary>
    public readonly HashSet<uint> Delivered = new();

    /// <summary>The team the server made for the role: its voice channel.</summary>
    public volatile string Team;

    public Wire(string gameDir, string server, IEnumerable<string> messages)
    {
        var start = new ProcessStartInfo(Path.Combine(gameDir, OperatingSystem.IsWindows() ? "ro3.exe" : "ro3"))
        {
            WorkingDirectory = gameDir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true,
        };
        foreach (var arg in new[] { "--server", server, "--wait", "200" }.Concat(messages).Append("-")) start.ArgumentList.Add(arg);
        _ro3 = Process.Start(start);
        _ro3.OutputDataReceived += (_, e) => Read(e.Data);
        _ro3.BeginOutputReadLine();
    }

    void Read(string line)
    {
        if (line == null) return;
        var frame = JsonDocument.Parse(line).RootElement;
        if (frame.GetProperty("dir").GetString() != "s2c" || frame.GetProperty("id").ValueKind != JsonValueKind.Number) return;
        var id = frame.GetProperty("id").GetUInt32();
        var body = frame.GetProperty("body");
        if (body.ValueKind == JsonValueKind.String) _inbound.Enqueue((id, Convert.FromBase64String(body.GetString())));
        else if (id == TeamCreate && body.TryGetProperty("teamId", out var team)) Team = team.GetString();
    }

    /// <summary>Carries what the game sent to the server and hands the game what came back.</summary>
    public void Carry(HappyEngineClient client)
    {
        while (client.Outbound.Count > 0)
        {
            var (id, body) = client.Outbound.Dequeue();
            Console.WriteLine("host: game sent " + id + " to the server");
            _ro3.StandardInput.WriteLine(id + " \"" + Convert.ToBase64String(body) + "\"");
        }
        while (_inbound.TryDequeue(out var message))
        {
            if (message.Id >= LansaNixOwn) Console.WriteLine("host: server sent " + message.Id + " (" + message.Body.Length + " bytes)");
            Delivered.Add(message.Id);
            client.Receive(message.Id, message.Body);
        }
    }

    /// <summary>The game quits: the role logs out and the connection ends.</summary>
    public int Close()
    {
        _ro3.StandardInput.WriteLine("1036 {}");
        _ro3.StandardInput.Close();
        _ro3.WaitForExit();
        return _ro3.ExitCode;
    }
}
