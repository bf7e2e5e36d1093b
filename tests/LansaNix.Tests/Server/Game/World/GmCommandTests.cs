using System.Text.Json;
using Google.Protobuf;
using static LansaNix.Tests.Server.Game.Core.RoleJourneyTests;
using static LansaNix.Tests.Server.ServerFixture;

namespace LansaNix.Tests.Server.Game.World;

/// <summary>
/// GM commands as the client sends them: "!" lines in chat (the IM tunnel, 77010), the GM panel (30300), the transmit
/// (1031) and the old op (30310), and the field MVP they test with (43009, 43012); the fixture's GM account is
/// <see cref="ServerFixture.Gm"/>.
/// </summary>
[Collection("server")]
public sealed class GmCommandTests(ServerFixture server)
{
    /// <summary>A chat line as the client's IM tunnel carries it: the send-text command, no error, the request.</summary>
    internal static string Chat(string line, string receiver = "1", uint chatType = 2) => JsonSerializer.Serialize(Convert.ToBase64String(
        [.. BitConverter.GetBytes(3u), .. BitConverter.GetBytes(0u),
         .. new Tencent.IM.SendTextChatMessageRequest { ReceiveId = receiver, ChatType = chatType, Content = line }.ToByteArray()]));

    private static List<string> Notices(List<JsonElement> frames) =>
        [.. ServerFixture.Replies(frames, 83270).Select(n => n.GetProperty("content").GetString()!)];

    private static List<string> Panel(List<JsonElement> frames) =>
        [.. ServerFixture.Replies(frames, 30300).Select(p => p.GetProperty("errInfo").GetString()!)];

    [Fact]
    public async Task A_gm_gives_an_item_sets_the_level_warps_and_fells_the_field_mvp_in_chat_the_panel_and_the_transmit()
    {
        string id = await server.CreateRoleAsync(ServerFixture.Gm, "Gamemaster");
        var (exit, frames) = await server.ClientAsync(ServerFixture.Gm, [.. Enter(id),
            "77010", Chat("!item 1000000 3"), "77010", Chat("!lvl 5"), "77010", Chat("!warp"), "77010", Chat("!nosuch"),
            "77010", Chat("!warp 10211"),
            "30300", """{"gmType":"GmOpAddItem","paramString":"1000000,2"}""", "30300", """{"gmType":"GmOpAddItem","paramString":"red"}""",
            "1031", """{"data":"!zeny 500"}""", "30310", "{}"]);
        Assert.Equal(0, exit);
        var notices = Notices(frames);
        Assert.Equal(["+3 Red Potion (1000000)", "Base level 5, job level 1.", "Usage: !warp <sceneEntry> [x z]"], notices[..3]);
        Assert.StartsWith("Unknown command. !help", notices[3]);
        Assert.Equal("+500 Gold (1)", notices[4]);
        Assert.Equal("10211", ServerFixture.Replies(frames, 70010).Last().GetProperty("sceneEntry").GetString());
        Assert.Equal(["+2 Red Potion (1000000)", "Bad parameters for op 1 GmOpAddItem: The input string 'red' was not in a correct format."], Panel(frames));
        Assert.Single(ServerFixture.Replies(frames, 1031));
        Assert.Equal(28, Result(ServerFixture.Replies(frames, 30310).Single()));

        // The role comes back at its new level, on the map it was warped to, where the meadow's MVP (MVPConfig 1) lives.
        (exit, frames) = await server.ClientAsync(ServerFixture.Gm, [.. Enter(id, Meadow),
            "1031", """{"data":"!mvp goto 1"}""", "30005", """{"sceneId":10211}""", "43009", "{}"]);
        Assert.Equal(0, exit);
        Assert.Equal(5, ServerFixture.Replies(frames, 1007).Single().GetProperty("roleAssets").GetProperty("basicInfo").GetProperty("level").GetInt32());
        Assert.Equal("10211", ServerFixture.Replies(frames, 70010)[0].GetProperty("sceneEntry").GetString());
        Assert.Equal(["Warped next to MVP 1"], Notices(frames));
        Assert.Equal("MVP_STATE_BORN", ServerFixture.Replies(frames, 43009).Single().GetProperty("infos")[0].GetProperty("state").GetString());
        string mvp = Seen(frames).First(e => e.GetProperty("entityTemplateID").GetString() == "20004").GetProperty("uuid").GetString()!;

        // Brought to 1 HP, it falls to a blow (three are cast, as one may miss); the GM is the last hitter, its death is
        // reported, and it waits to be reborn.
        (exit, frames) = await server.ClientAsync(ServerFixture.Gm, [.. Enter(id, Meadow),
            "1031", """{"data":"!mvp weaken 1"}""", .. Enumerable.Repeat(new[] { "31102", Cast(long.Parse(mvp)) }, 3).SelectMany(m => m),
            "43012", """{"cfgId":1}""",
            "1031", """{"data":"!mvp where"}""", "1031", """{"data":"!mvp weaken 1"}"""]);
        Assert.Equal(0, exit);
        Assert.Equal("1", ServerFixture.Replies(frames, 43013).Single().GetProperty("cfgId").GetString());
        Assert.Equal(id, ServerFixture.Replies(frames, 43012).Single().GetProperty("info").GetProperty("endPlayerId").GetString());
        notices = Notices(frames);
        Assert.Equal("MVP 1 has 1 HP.", notices[0]);
        Assert.StartsWith("1 Slime King @10211 Reborn in ", notices[1]);
        Assert.Equal("MVP 1 is not alive.", notices[2]);
    }

    [Fact]
    public async Task Another_account_is_refused_in_chat_the_panel_the_transmit_and_the_old_op()
    {
        string id = await server.CreateRoleAsync("gm-not", "Plainfolk");
        var (exit, frames) = await server.ClientAsync("gm-not", "1007", $$"""{"id":"{{id}}"}""",
            "77010", Chat("!item 1000000 3"), "30300", """{"gmType":"GmOpAddItem","paramString":"1000000,2"}""",
            "1031", """{"data":"!zeny 500"}""", "30310", "{}");
        Assert.Equal(0, exit);
        Assert.Equal(["GM commands are not enabled for this account.", "GM transmit denied: local !command required."], Notices(frames));
        Assert.Equal(["GM commands are not enabled for this account."], Panel(frames));
        Assert.Empty(ServerFixture.Replies(frames, 31322));
        Assert.Equal(1204, Result(ServerFixture.Replies(frames, 30310).Single()));
    }
}
