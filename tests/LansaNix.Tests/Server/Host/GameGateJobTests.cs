using System.Net.Http.Json;
using LansaNix.Server.Http;

namespace LansaNix.Tests.Server.Host;

/// <summary>The game gate's reconnect: a dropped connection comes back on its ticket and keeps its role.</summary>
[Collection("server")]
public sealed class GameGateJobTests(ServerFixture server)
{
    [Fact]
    public async Task A_dropped_game_connection_reconnects_on_its_ticket_and_the_operator_reaches_the_role_after()
    {
        var role = await server.CreateRoleAsync(ServerFixture.Gm, "Rejoiner");
        // The GM's own command drops its game connection (the test aid of the reconnect).
        using var client = new LiveClient(server, ServerFixture.Gm, "1007", $$"""{"id":"{{role}}","areaId":1}""", "1031", """{"data":"!netdrop"}""");

        await client.FrameAsync(f => f.GetProperty("dir").GetString() == "reconnect");
        var back = await client.FrameAsync(f => f.GetProperty("dir").GetString() == "connect" && f.GetProperty("body").GetProperty("type").GetString() != "Connected");
        Assert.Equal("Reconnected", back.GetProperty("body").GetProperty("type").GetString());
        // The new connection is bound again, told that it is a reconnect of the same avatar.
        var auth = await client.FrameAsync(f => f.GetProperty("name").GetString() == "OnGetAuth" && f.GetProperty("body")[2].GetBoolean());
        Assert.Equal("ava-" + role, auth.GetProperty("body")[0].GetString());
        await client.FrameAsync(f => f.GetProperty("name").GetString() == "VelrozoGate.bind" && f.GetProperty("dir").GetString() == "reply"
            && f.GetProperty("body").GetProperty("Ret")[0].GetBoolean() && f.GetProperty("id").GetInt32() > 3);

        // The role is still in the game: the operator's GM command finds it.
        using var http = new HttpClient();
        var request = new HttpRequestMessage(HttpMethod.Post, server.Http + "/lansanix/gm?account=" + ServerFixture.Gm) { Content = new StringContent("level 5") };
        request.Headers.Add(OperatorToken.Header, ServerFixture.OperatorToken);
        Assert.Equal("done", await (await http.SendAsync(request)).Content.ReadFromJsonAsync<string>());
    }
}
