using System.Net;
using LansaNix.Server.Http;
using Microsoft.AspNetCore.Http;

namespace LansaNix.Tests.Server.Host;

public class OperatorTests
{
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
        var dir = Path.Combine(Path.GetTempPath(), "lansanix-op-" + Guid.NewGuid().ToString("N"));
        var token = OperatorToken.LoadOrCreate(dir, null);
        var secret = OperatorToken.Read(dir)!;
        // The token persists: a second load answers to the same secret.
        Assert.True(OperatorToken.LoadOrCreate(dir, null).Matches(secret));

        Assert.True(OpsEndpoints.Operator(Request("127.0.0.1", "127.0.0.1:5380", secret), token));
        Assert.False(OpsEndpoints.Operator(Request("127.0.0.1", "127.0.0.1:5380", null), token));
        Assert.False(OpsEndpoints.Operator(Request("127.0.0.1", "127.0.0.1:5380", secret + "x"), token));
        Assert.False(OpsEndpoints.Operator(Request("192.168.1.5", "127.0.0.1:5380", secret), token));
        Assert.False(OpsEndpoints.Operator(Request("127.0.0.1", "example.org", secret), token));
        Assert.False(OpsEndpoints.Operator(Request("127.0.0.1", "127.0.0.1:5380", secret, "10.0.0.1"), token));
        Directory.Delete(dir, true);
    }
}
