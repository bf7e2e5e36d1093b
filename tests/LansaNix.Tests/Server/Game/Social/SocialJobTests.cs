using System.Text.Json;
using Google.Protobuf;
using LansaNix.Tests.Server.Game.Core;
using LansaNix.Tests.Server.Game.World;
using LansaNix.Tests.Server.Host;
using Tencent.IM;
using static LansaNix.Tests.Server.ServerFixture;

namespace LansaNix.Tests.Server.Game.Social;

/// <summary>Two players in the game together: a private chat line, a team, a guild founded and joined, a tavern room, an
/// adventure group, the guild's letter, its voice
/// channel, caravan and campfire.</summary>
[Collection("server")]
public sealed class SocialJobTests(ServerFixture server)
{
    /// <summary>Signed in with the role, on its map once loaded, as the game does.</summary>
    private async Task<LiveClient> EnterAsync(string account, string role)
    {
        var client = new LiveClient(server, account, RoleJourneyTests.Enter(role));
        await client.ReplyAsync(30005);
        return client;
    }

    /// <summary>A message the stand-in's table does not name, as its raw body.</summary>
    private static string Raw(IMessage message) => JsonSerializer.Serialize(Convert.ToBase64String(message.ToByteArray()));

    [Fact]
    public async Task Two_players_chat_team_up_found_a_guild_share_a_tavern_room_and_an_adventure_group_and_get_the_guild_letter()
    {
        var names = await Task.WhenAll(server.CreateRoleAsync("social-a", "Alpha"), server.CreateRoleAsync("social-b", "Beta"));
        var (alpha, beta) = (names[0], names[1]);
        var clients = await Task.WhenAll(EnterAsync("social-a", alpha), EnterAsync("social-b", beta));
        using var a = clients[0];
        using var b = clients[1];

        // A private line through the IM tunnel (send-text command 3) is pushed to the partner (new-text command 4).
        a.Send("77010", GmCommandTests.Chat("Hello Beta", beta, chatType: 1));
        var pushed = Convert.FromBase64String((await b.FrameAsync(f => f.GetProperty("id").ValueKind == JsonValueKind.Number
            && f.GetProperty("id").GetInt32() == 77011 && Convert.FromBase64String(f.GetProperty("body").GetString()!)[0] == 4)).GetProperty("body").GetString()!);
        var line = NotifyNewTextChatMessage.Parser.ParseFrom(pushed.AsSpan(8)).Msg;
        Assert.Equal((alpha, "Hello Beta"), (line.SenderId, line.Content));

        // A team: created, the partner invited, the invite accepted, the leader told of the new member.
        a.Send("42000", """{"teamType":"TeamType_Five"}""");
        var team = (await a.ReplyAsync(42000)).GetProperty("teamId").GetString();
        a.Send("42004", $$"""{"guid":"{{beta}}"}""");
        Assert.Equal(alpha, (await b.ReplyAsync(42005)).GetProperty("inviteGuid").GetString());
        b.Send("42006", $$"""{"isAgree":true,"teamId":"{{team}}"}""");
        Assert.Equal(0, Result(await b.ReplyAsync(42006)));
        await a.ReplyAsync(42026, m => m.GetProperty("detailInfo").GetProperty("guid").GetString() == beta);

        // The guild challenge is not for one outside a guild.
        a.Send("83301", "\"\"");
        Assert.Equal(464, Romsg.GuildDungeonChallengeResp.Parser.ParseFrom((await a.ReplyAsync(83301)).GetBytesFromBase64()).Result);

        // A guild founded with responders taken at once; its name is then taken; the partner's response forms it.
        const string guild = """{"name":"Wolves","icon":{"backgroundType":1,"iconType":2},"announce":"Hunters","autoCreateHelper":true}""";
        a.Send("32210", guild);
        Assert.Equal(0, Result(await a.ReplyAsync(32210)));
        var id = (await a.ReplyAsync(32213)).GetProperty("guid").GetString();
        b.Send("32210", guild);
        Assert.Equal(51, Result(await b.ReplyAsync(32210)));
        b.Send("32220", $$"""{"guildIds":["{{id}}"]}""");
        Assert.True((await b.ReplyAsync(32220)).GetProperty("helperResult")[0].GetProperty("success").GetBoolean());
        Assert.True((await b.ReplyAsync(32213, g => g.TryGetProperty("isJoin", out _))).GetProperty("isJoin").GetBoolean());

        // A tavern room opened (topic 1, language 2) and entered by the partner.
        a.Send("82481", Raw(new Romsg.CreateBarRoomReq { BarRoomType = 1, LanguageType = 2, BarRoomName = "Inn" }));
        var room = Romsg.CreateBarRoomResp.Parser.ParseFrom((await a.ReplyAsync(82481)).GetBytesFromBase64()).Info.BarRoomSummary.BarRoomGuid;
        // Invited with room id 0, which names the inviter's own room, the partner is told that room.
        a.Send("82484", Raw(new Romsg.InviteEnterBarRoomReq { TargetGuidList = { long.Parse(beta) } }));
        Assert.Equal(room, Romsg.InviteEnterBarRoomNotify.Parser.ParseFrom((await b.ReplyAsync(82485)).GetBytesFromBase64()).BarRoomGuid);
        b.Send("82482", Raw(new Romsg.EnterBarRoomReq { BarRoomGuid = room }));
        var entered = Romsg.EnterBarRoomResp.Parser.ParseFrom((await b.ReplyAsync(82482)).GetBytesFromBase64());
        Assert.Equal(new[] { long.Parse(alpha), long.Parse(beta) }.Order(), entered.Info.BarRoomSummary.MemberList.Select(m => m.MemberId).Order());

        // An adventure group founded by recruitment; the partner's help is asked for and taken.
        a.Send("34000", """{"name":"Rovers","announce":"Together","createType":"CreateType_Recruit"}""");
        Assert.False((await a.ReplyAsync(34000)).TryGetProperty("Result", out _));
        long group = Romsg.AdventureGroupDataNotify.Parser.ParseFrom((await a.ReplyAsync(34011)).GetBytesFromBase64()).Data.Uuid;
        b.Send("34005", $$"""{"op":"Ope_Helper_Apply","adventureGroupId":"{{group}}"}""");
        Assert.False((await b.ReplyAsync(34005)).TryGetProperty("Result", out _));
        a.Send("34005", $$"""{"op":"Ope_Agree","targetPlayerid":"{{beta}}"}""");
        Assert.False((await a.ReplyAsync(34005)).TryGetProperty("Result", out _));

        // The leader's letter to the guild reaches the member's mailbox; it holds nothing to claim.
        a.Send("32241", """{"req":{"content":"Meet at noon"}}""");
        Assert.Equal(1, (await a.ReplyAsync(32241)).GetProperty("broadEmailLimit").GetInt32());
        await b.FrameAsync(f => f.GetProperty("name").GetString() == "MailService.newGroupMailNotice");
        b.Send("MailService.getUserMailList", $$"""{"Uid":"{{beta}}","MailType":3,"Start":0,"Limit":10}""");
        var letter = Assert.Single((await b.FrameAsync(f => f.GetProperty("name").GetString() == "MailService.getUserMailList"
            && f.GetProperty("dir").GetString() == "reply")).GetProperty("body").GetProperty("MailList").EnumerateArray());
        Assert.Equal(("Alpha", "Meet at noon"), (letter.GetProperty("SrcName").GetString(), letter.GetProperty("Content").GetString()));
        b.Send("31602", $$"""{"mailUid":["{{letter.GetProperty("MailId").GetString()}}"]}""");
        Assert.Equal(358, Result(await b.ReplyAsync(31602)));

        // The member takes a seat in the guild's first voice channel, and is refused it a second time.
        b.Send("83700", "\"\"");
        var voice = Romsg.GuildVoiceChannelJoinRsp.Parser.ParseFrom((await b.ReplyAsync(83700)).GetBytesFromBase64());
        Assert.Equal(long.Parse(beta), Assert.Single(voice.ChannelInfo.Members).PlayerId);
        b.Send("83700", "\"\"");
        await b.ReplyAsync(83700, r => Romsg.GuildVoiceChannelJoinRsp.Parser.ParseFrom(r.GetBytesFromBase64()).ErrorCode == 12);

        // The member's caravan board: the potions asked for are handed in once (paid), a second time refused.
        b.Send("32247", "\"\"");
        var board = Romsg.GuildCatShopShowResp.Parser.ParseFrom((await b.ReplyAsync(32247)).GetBytesFromBase64());
        var potions = board.SkuData.Single(k => k.CfgId == 102).Index;
        var submit = Raw(new Romsg.GuildCatShopItemSubmitReq { DayVersion = board.DayVersion, SkuIndex = potions });
        b.Send("32249", submit);
        var handed = Romsg.GuildCatShopItemSubmitResp.Parser.ParseFrom((await b.ReplyAsync(32249)).GetBytesFromBase64());
        Assert.Equal((0, 1, 100), (handed.Result, handed.SubmittedCount, handed.Award.Rewards.Single(i => i.ItemEntry == 1).Stack));
        b.Send("32249", submit);
        await b.ReplyAsync(32249, r => Romsg.GuildCatShopItemSubmitResp.Parser.ParseFrom(r.GetBytesFromBase64()).Result == 489);

        // The campfire, asked from the guild home: its stage is told; fuel out of its stages is refused.
        b.Send("32256", "\"\"");
        b.Send("30005", """{"sceneId":"4000101"}""");
        await b.ReplyAsync(30005, r => r.GetProperty("sceneId").GetString() == "4000101");
        b.Send("83242", "\"\"");
        Assert.True(Romsg.GetGuildCampFireRsp.Parser.ParseFrom((await b.ReplyAsync(83242)).GetBytesFromBase64()).NowStageInfo.StartTime > 0);
        b.Send("83243", Raw(new Romsg.GuildCampFireAddAccelerantReq { AcceleantCfgId = 1 }));
        Assert.Equal(28, Romsg.GuildCampFireAddAccelerantRsp.Parser.ParseFrom((await b.ReplyAsync(83243)).GetBytesFromBase64()).Result);
    }

    [Fact]
    public async Task A_share_code_no_one_holds_is_answered_with_a_refusal()
    {
        string id = await server.CreateRoleAsync("social-code", "Seeker");
        var (exit, frames) = await server.ClientAsync("social-code", "1007", $$"""{"id":"{{id}}"}""",
            "82812", """{"code":"NOSUCHCODE"}""");
        Assert.Equal(0, exit);
        Assert.NotEqual(0, Result(ServerFixture.Replies(frames, 82812).Single()));
    }
}
