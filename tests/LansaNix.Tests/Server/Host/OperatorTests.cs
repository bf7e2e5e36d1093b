using System.Net;
using System.Net.Http.Json;
using LansaNix.Server.Http;
using Microsoft.AspNetCore.Http;

namespace LansaNix.Tests.Server.Host;

public class OperatorTests
{
    /// <summary>
    /// Builds a request as the operator check sees it, with no server running.
    /// </summary>
    private static HttpContext Request(string remote, string host, string? token, string? forwarded = null)
    {
        var context = new DefaultHttpContext();
        context.Connection.RemoteIpAddress = IPAddress.Parse(remote);
        context.Request.Host = new HostString(host);
        if (token != null) context.Request.Headers[OperatorToken.Header] = token;
        if (forwarded != null) context.Request.Headers["X-Forwarded-For"] = forwarded;
        return context;
    }

    [Fact]
    public void Operator_endpoints_need_the_token_from_this_machine_and_nothing_else()
    {
        // A fresh folder, so LoadOrCreate makes a new token there.
        var dir = Path.Combine(Path.GetTempPath(), "lansanix-op-" + Guid.NewGuid().ToString("N"));
        var token = OperatorToken.LoadOrCreate(dir, null);
        var secret = OperatorToken.Read(dir)!;
        // The token persists: a second load answers to the same secret.
        Assert.True(OperatorToken.LoadOrCreate(dir, null).Matches(secret));

        // Only a loopback caller with the exact token and a loopback Host passes; a missing or
        // altered token, a remote address, a foreign Host or a forwarded header each fails.
        Assert.True(OpsEndpoints.Operator(Request("127.0.0.1", "127.0.0.1:5380", secret), token));
        Assert.False(OpsEndpoints.Operator(Request("127.0.0.1", "127.0.0.1:5380", null), token));
        Assert.False(OpsEndpoints.Operator(Request("127.0.0.1", "127.0.0.1:5380", secret + "x"), token));
        Assert.False(OpsEndpoints.Operator(Request("192.168.1.5", "127.0.0.1:5380", secret), token));
        Assert.False(OpsEndpoints.Operator(Request("127.0.0.1", "example.org", secret), token));
        Assert.False(OpsEndpoints.Operator(Request("127.0.0.1", "127.0.0.1:5380", secret, "10.0.0.1"), token));
        Directory.Delete(dir, true);
    }

    [Fact]
    public async Task Shutdown_with_the_token_stops_the_server_cleanly()
    {
        // A server of its own: the shutdown stops it.
        using var server = new ServerFixture([]);
        var request = new HttpRequestMessage(HttpMethod.Post, server.Http + "/lansanix/shutdown");
        request.Headers.Add(OperatorToken.Header, ServerFixture.OperatorToken);
        using var http = new HttpClient();
        Assert.Equal("stopping", await (await http.SendAsync(request)).Content.ReadFromJsonAsync<string>());
        using (var wait = new CancellationTokenSource(TimeSpan.FromSeconds(30))) await server.Process.WaitForExitAsync(wait.Token);
        // Exit code 0 marks a clean stop, unlike the 75 that a restore ends with.
        Assert.Equal(0, server.Process.ExitCode);
    }
}
