using System.Diagnostics;
using System.Text.Json;

namespace LansaNix.Tests.Server.Host;

/// <summary>The stand-in client kept signed in (ro3 <c>-</c>): it takes more messages from its input while its
/// frames are collected as they come, for a job that needs a player online while something else happens.</summary>
internal sealed class LiveClient : IDisposable
{
    private readonly Process _process;
    private readonly List<JsonElement> _frames = [];

    public LiveClient(ServerFixture server, string account, params string[] messages)
    {
        var start = new ProcessStartInfo(Path.Combine(ServerFixture.Root, "stubs", "game", "ro3"))
            { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var arg in new[] { "--server", server.Http, "--account", account, "--password", "pw-" + account, "--wait", "200" }
                     .Concat(messages).Append("-"))
            start.ArgumentList.Add(arg);
        _process = Process.Start(start)!;
        _process.OutputDataReceived += (_, e) =>
        {
            if (e.Data is null) return;
            lock (_frames) _frames.Add(JsonDocument.Parse(e.Data).RootElement.Clone());
        };
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
    }

    public void Send(string message, string json) => _process.StandardInput.WriteLine(message + " " + json);

    /// <summary>The first frame that matches, once it has come.</summary>
    public async Task<JsonElement> FrameAsync(Func<JsonElement, bool> match)
    {
        for (var i = 0; i < 300; i++)
        {
            lock (_frames)
                foreach (var frame in _frames)
                    if (match(frame)) return frame;
            await Task.Delay(50);
        }
        throw new TimeoutException("no such frame from the server");
    }

    /// <summary>The body of the first frame the server sent with this message id that matches.</summary>
    public async Task<JsonElement> ReplyAsync(int id, Func<JsonElement, bool>? match = null) =>
        (await FrameAsync(f => f.GetProperty("dir").GetString() != "c2s" && f.GetProperty("id").ValueKind == JsonValueKind.Number
            && f.GetProperty("id").GetInt32() == id && (match?.Invoke(f.GetProperty("body")) ?? true))).GetProperty("body");

    public void Dispose()
    {
        if (!_process.HasExited) _process.Kill();
        _process.Dispose();
    }
}
