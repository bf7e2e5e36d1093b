using System.Text.Json;
using LansaNix.Tests.Server.Host;

namespace LansaNix.Tests.Server.Micro;

/// <summary>The micro gate's services as a signed-in player calls them, with a second player online for the pushes.</summary>
[Collection("server")]
public sealed class MicroJobTests(ServerFixture server)
{
    /// <summary>
    /// Single: each call in the run is expected to have exactly one reply.
    /// </summary>
    private static JsonElement Reply(List<JsonElement> frames, string call) =>
        frames.Single(f => f.GetProperty("name").GetString() == call && f.GetProperty("dir").GetString() == "reply").GetProperty("body");

    private static async Task<JsonElement> CallReplyAsync(LiveClient client, string call) =>
        (await client.FrameAsync(f => f.GetProperty("name").GetString() == call && f.GetProperty("dir").GetString() == "reply")).GetProperty("body");

    private static bool Ok(JsonElement reply) => reply.GetProperty("Ret")[0].GetBoolean();

    [Fact]
    public async Task A_player_looks_up_ranks_parties_and_mail_and_asks_a_friend_who_is_pushed_the_request()
    {
        var me = await server.CreateRoleAsync("micro-a", "MicroA");
        var friend = await server.CreateRoleAsync("micro-b", "MicroB");
        // The second player stays online to receive the friend request push and to answer it
        // later.
        using var online = new LiveClient(server, "micro-b", "1007", $$"""{"id":"{{friend}}","areaId":1}""");
        // Waiting for the enter reply makes sure the friend is online before the request is sent.
        await online.ReplyAsync(1007);

        // One client run sends all calls in this order and returns every frame once it exits.
        var (exit, frames) = await server.ClientAsync("micro-a", "1007", $$"""{"id":"{{me}}","areaId":1}""",
            "NameService.getUidByName", """{"Name":"MicroB"}""",
            "FriendService.apply", $$"""{"Uid":"{{me}}","Target":"{{friend}}"}""",
            "FriendService.fetchFriendsInfo", $$"""{"Uid":"{{friend}}"}""",
            "RankService.queryUserRank", $$"""{"RankId":"1:1101","UserIds":["{{me}}"]}""",
            "PartyService.getPartysSummary", "[0,[],[],0,0,10]",
            "UserDataService.getAttributeBatchByVersion", "{\"UidFieldVersions\":{\"" + friend + "\":{}}}",
            "PlatformProxyService.sensitiveCheck", """{"Text":"hello"}""",
            "ClusterRecommendService.getRecommendCluster", "{}",
            "MailService.getUserMailList", $$"""{"Uid":"{{me}}","MailType":1,"Start":0,"Limit":10}""");
        Assert.Equal(0, exit);

        Assert.Equal(friend, Reply(frames, "NameService.getUidByName").GetProperty("Uid").GetString());
        Assert.True(Ok(Reply(frames, "FriendService.apply")));
        // The caller is its own role on every friend call: another role's list is refused.
        Assert.Equal("role mismatch", Reply(frames, "FriendService.fetchFriendsInfo").GetProperty("Ret")[1].GetString());
        // The push reaches the other client, naming the applicant as its first item.
        var push = await online.FrameAsync(f => f.GetProperty("name").GetString() == "FriendService.onFriendApply");
        Assert.Equal(me, push.GetProperty("body")[0].GetString());

        // The rank query asked only about this role, so exactly one entry comes back.
        Assert.Equal(me, Assert.Single(Reply(frames, "RankService.queryUserRank").GetProperty("RankList").EnumerateArray()).GetProperty("UserId").GetString());
        Assert.True(Ok(Reply(frames, "PartyService.getPartysSummary")));
        Assert.Equal("MicroB", Reply(frames, "UserDataService.getAttributeBatchByVersion").GetProperty("Results")[0].GetProperty("Data").GetProperty("Name").GetString());
        Assert.False(Reply(frames, "PlatformProxyService.sensitiveCheck").GetProperty("Detected").GetBoolean());
        Assert.Equal(1, Reply(frames, "ClusterRecommendService.getRecommendCluster").GetProperty("Cluster").GetInt32());
        // A new role has no mail.
        Assert.Empty(Reply(frames, "MailService.getUserMailList").GetProperty("MailList").EnumerateArray());

        // The friend accepts the request, and the two are friends.
        online.Send("FriendService.accept", $$"""{"Uid":"{{friend}}","Applicant":"{{me}}"}""");
        // Each reply is awaited before the next call, so the list below already contains the
        // accepted friend.
        Assert.True(Ok(await CallReplyAsync(online, "FriendService.accept")));
        online.Send("FriendService.fetchFriendsInfo", $$"""{"Uid":"{{friend}}"}""");
        var friends = (await CallReplyAsync(online, "FriendService.fetchFriendsInfo")).GetProperty("Friends").EnumerateArray();
        Assert.Equal(me, Assert.Single(friends).GetProperty("uid").GetString());
    }
}
