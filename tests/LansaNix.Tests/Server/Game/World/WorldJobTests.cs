using System.Text.Json;
using static LansaNix.Tests.Server.ServerFixture;
using static LansaNix.Tests.Server.Game.Core.RoleJourneyTests;

namespace LansaNix.Tests.Server.Game.World;

/// <summary>
/// A role's quest, dungeon and activity reward with the stand-in client on the stand-in game: quest 10101020, the
/// Slime Cave (dungeon 5000101, its monster from the reconstructed dungeon monsters), training aim 1, login
/// activity 8001 and stage reward 1.
/// </summary>
[Collection("server")]
public sealed class WorldJobTests(ServerFixture server)
{
    private const string Cave = "5000101";

    [Fact]
    public async Task A_role_accepts_and_delivers_a_quest_and_cannot_take_it_again_or_an_unknown_one()
    {
        string id = await server.CreateRoleAsync("world-quest", "Questa");
        var (exit, frames) = await server.ClientAsync("world-quest", "1007", $$"""{"id":"{{id}}"}""",
            "31202", """{"id":10101020}""", "31205", """{"req":[{"id":10101020}]}""",
            "31202", """{"id":10101020}""", "31202", """{"id":99}""");
        Assert.Equal(0, exit);
        // 103: delivered already; 102: no such quest.
        Assert.Equal([0, 103, 102], ServerFixture.Replies(frames, 31202).Select(Result));
        JsonElement delivered = Assert.Single(ServerFixture.Replies(frames, 31205).Single().GetProperty("data").EnumerateArray());
        Assert.Equal("10101020", delivered.GetProperty("id").GetString());
    }

    [Fact]
    public async Task A_role_enters_the_slime_cave_meets_its_monster_and_leaves_and_cannot_enter_again_while_loading()
    {
        string id = await server.CreateRoleAsync("world-cave", "Delver");
        var (exit, frames) = await server.ClientAsync("world-cave", [.. Enter(id),
            "30400", $$"""{"sceneEntry":{{Cave}}}""", "30400", $$"""{"sceneEntry":{{Cave}}}""", "30005", $$"""{"sceneId":{{Cave}}}""",
            "30402", "{}"]);
        Assert.Equal(0, exit);
        // 284: the role is still loading the cave.
        Assert.Equal([0, 284], ServerFixture.Replies(frames, 30400).Select(Result));
        Assert.Equal([Town, Cave, Town], ServerFixture.Replies(frames, 70010).Select(s => s.GetProperty("sceneEntry").GetString()));
        Assert.All(ServerFixture.Replies(frames, 30401), info => Assert.Equal(Cave, info.GetProperty("dungeonEntry").GetString()));
        Assert.Contains(Seen(frames), b => b.GetProperty("entityTemplateID").GetString() == "20003");
        Assert.Equal(0, Result(ServerFixture.Replies(frames, 30402).Single()));
    }

    [Fact]
    public async Task A_role_claims_a_training_aim_a_login_reward_and_its_stage_reward_once_each()
    {
        string id = await server.CreateRoleAsync("world-stage", "Claimant");
        // The stage reward first: the awards after it build on the progress it saved.
        var (exit, frames) = await server.ClientAsync("world-stage", "1007", $$"""{"id":"{{id}}"}""",
            "31178", """{"stageId":1}""", "31178", """{"stageId":1}""", "31178", """{"stageId":9}""",
            "84062", """{"aimAwardIds":[1]}""", "84062", """{"aimAwardIds":[1]}""",
            "82951", "{}", "82975", """{"activityID":8001,"index":1}""", "82975", """{"activityID":8001,"index":1}""");
        Assert.Equal(0, exit);
        // 2062: claimed already; 5: the day's login reward taken already; 2061: no such stage.
        Assert.Equal([0, 2062], ServerFixture.Replies(frames, 84062).Select(Result));
        Assert.Equal("8001", ServerFixture.Replies(frames, 82951).Single().GetProperty("activityList")[0].GetProperty("id").GetString());
        Assert.Equal([0, 5], ServerFixture.Replies(frames, 82975).Select(Result));
        Assert.Equal([0, 2062, 2061], ServerFixture.Replies(frames, 31178).Select(Result));
        // Each award (100 gold) is announced once.
        var rewards = ServerFixture.Replies(frames, 31322).Select(r => Romsg.GetRewardNotify.Parser.ParseFrom(Convert.FromBase64String(r.GetString()!)));
        Assert.Equal(3, rewards.Count(reward => reward.Rewards.Any(i => i.ItemEntry == 1 && i.Stack == 100)));
    }
}
