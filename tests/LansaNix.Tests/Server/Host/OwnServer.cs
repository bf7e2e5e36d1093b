using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace LansaNix.Tests.Server.Host;

/// <summary>What the tests of a server of their own do around it: the GM's panel session, and the program's
/// command-line runs (<c>--restore-backup</c>, <c>--rollback</c>).</summary>
internal static class OwnServer
{
    /// <summary>Signs the fixture's GM in on the panel (the account is made by its first SDK login); the client's
    /// requests carry the session cookie and its CSRF token.</summary>
    public static async Task<HttpClient> PanelAsync(ServerFixture server)
    {
        using (var http = new HttpClient())
            await http.PostAsync(server.Http + "/sdk/login", new FormUrlEncodedContent(
                new Dictionary<string, string> { ["identity"] = ServerFixture.Gm, ["credential"] = "pw-gm" }));
        var panel = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
            { BaseAddress = new Uri($"http://127.0.0.1:{server.PanelPort}") };
        panel.DefaultRequestHeaders.Add("X-CSRF-Token", (await panel.GetFromJsonAsync<JsonElement>("/api/session")).GetProperty("csrf").GetString());
        var login = await panel.PostAsJsonAsync("/api/login", new { account = ServerFixture.Gm, password = "pw-gm" });
        var csrf = (await login.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("csrf").GetString();
        panel.DefaultRequestHeaders.Remove("X-CSRF-Token");
        panel.DefaultRequestHeaders.Add("X-CSRF-Token", csrf);
        return panel;
    }

    /// <summary>Runs the server program with these arguments to its end; its exit code and what it printed.</summary>
    public static async Task<(int Exit, string Output)> RunAsync(params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "LansaNix.Server.dll"));
        foreach (var arg in args) start.ArgumentList.Add(arg);
        using var process = Process.Start(start)!;
        var output = await process.StandardOutput.ReadToEndAsync() + await process.StandardError.ReadToEndAsync();
        await process.WaitForExitAsync();
        return (process.ExitCode, output);
    }
}
