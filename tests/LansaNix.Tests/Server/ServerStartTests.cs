using System.Text.Json;

namespace LansaNix.Tests.Server;

[Collection("server")]
public sealed class ServerStartTests(ServerFixture server)
{
    [Fact]
    public async Task A_new_account_signs_in_through_the_sdk_the_micro_gate_and_the_game_gate()
    {
        // The client process signs in as the "starter" account; exit 0 means it got through every
        // step.
        var (exit, frames) = await server.ClientAsync("starter");

        Assert.Equal(0, exit);
        Assert.Contains(frames, f => f.GetProperty("name").GetString() == "LoginService.getRoleInfo" && f.GetProperty("dir").GetString() == "reply");
        // Single requires exactly one ConnectServerResp frame, so a repeated connect fails the
        // test just as a missing one does.
        JsonElement connect = Assert.Single(frames, f => f.GetProperty("name").GetString() == "ConnectServerResp");
        Assert.Equal("Connected", connect.GetProperty("body").GetProperty("type").GetString());
    }
}
