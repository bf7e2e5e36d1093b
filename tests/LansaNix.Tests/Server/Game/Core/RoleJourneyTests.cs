using System.Globalization;
using System.Text.Json;
using LansaNix.Tests.Server.Game.Economy;
using LansaNix.Tests.Server.Host;
using Romsg;
using static LansaNix.Tests.Server.ServerFixture;

namespace LansaNix.Tests.Server.Game.Core;

/// <summary>
/// A player's way through the game gate with the stand-in client: a role made and chosen, its map, walking, other
/// players in view, combat with the stand-in monsters, death, revival, a flying mount's flight and logout.
/// </summary>
[Collection("server")]
public sealed class RoleJourneyTests(ServerFixture server)
{
    public const string Town = "10111", Meadow = "10211";

    /// <summary>The messages that select the role and report its map loaded.</summary>
    public static string[] Enter(string id, string scene = Town) =>
        ["1007", $$"""{"id":"{{id}}"}""", "30005", $$"""{"sceneId":{{scene}}}"""];

    private static string Walk(float x, float z, bool stop = false) => string.Create(CultureInfo.InvariantCulture,
        $$"""{"pos":{"x":{{x}},"z":{{z}}},"speedRate":1,"bStop":{{(stop ? "true" : "false")}}}""");

    internal static string Cast(long target, int skill = 100101) => $$"""{"skillId":{{skill}},"targetId":{{target}}}""";

    /// <summary>The entities the server showed the role.</summary>
    internal static IEnumerable<JsonElement> Seen(List<JsonElement> frames) =>
        ServerFixture.Replies(frames, 31037).SelectMany(v => v.TryGetProperty("bases", out var b) ? b.EnumerateArray() : []);

    [Fact]
    public async Task A_new_role_is_created_listed_selected_enters_its_map_walks_is_seen_saves_settings_and_logs_out()
    {
        var (exit, frames) = await server.ClientAsync("core-one", "1006", """{"career":1,"roleName":"x","sex":1}""",
            "1006", """{"career":1,"roleName":"Corwin","sex":1}""");
        Assert.Equal(0, exit);
        var created = ServerFixture.Replies(frames, 1006);
        Assert.Equal(32, Result(created[0]));
        string id = created[1].GetProperty("roleBaseInfo").GetProperty("id").GetString()!;
        string other = await server.CreateRoleAsync("core-two", "Cora");

        (exit, frames) = await server.ClientAsync("core-one", [.. Enter(id), "31082", Walk(16.5f, 15.5f, true), "31082", Walk(500, 500),
            "39000", """{"dbSettingInfo":{"guildSettingInfo":{"disableShowMyNews":true}}}"""]);
        Assert.Equal(0, exit);
        JsonElement roles = frames.Single(f => f.GetProperty("name").GetString() == "LoginService.getRoleInfo"
            && f.GetProperty("dir").GetString() == "reply").GetProperty("body").GetProperty("RoleInfos");
        Assert.Equal(1, roles.GetArrayLength());
        Assert.Equal(id, ServerFixture.Replies(frames, 1007).Single().GetProperty("roleAssets").GetProperty("basicInfo").GetProperty("id").GetString());
        Assert.Equal(0, Result(ServerFixture.Replies(frames, 30005).Single()));
        Assert.Equal(id, ServerFixture.Replies(frames, 31005).Single().GetProperty("base").GetProperty("uuid").GetString());
        Assert.Contains(Seen(frames), e => e.GetProperty("name").GetString() == "Storage Keeper");
        // The walk off the map is refused: the player is put back where the last walk ended.
        JsonElement back = ServerFixture.Replies(frames, 31081).Single();
        Assert.Equal("MoveTransForceTeleport", back.GetProperty("transType").GetString());
        Assert.Equal(15.5, back.GetProperty("movementInfo").GetProperty("pos").GetProperty("z").GetDouble());
        Assert.Equal(0, Result(ServerFixture.Replies(frames, 39000).Single()));

        // Another account cannot take the role. The role stays in the town a while after its client went: the next
        // role there sees it.
        (exit, frames) = await server.ClientAsync("core-two", ["1007", $$"""{"id":"{{id}}"}""", .. Enter(other)]);
        Assert.Equal(0, exit);
        Assert.Equal(1, Result(ServerFixture.Replies(frames, 1007)[0]));
        Assert.Equal(3, Seen(frames).Single(e => e.GetProperty("uuid").GetString() == id).GetProperty("entityType").GetInt32());

        // The settings come back with the role, and it logs out.
        (exit, frames) = await server.ClientAsync("core-one", "1007", $$"""{"id":"{{id}}"}""", "1036", "{}");
        Assert.Equal(0, exit);
        var settings = DBSettingInfoIncrement.Parser.ParseFrom(Convert.FromBase64String(ServerFixture.Replies(frames, 5061).Last().GetString()!));
        Assert.True(settings.GuildSettingInfo.All.DisableShowMyNews);
        Assert.Single(ServerFixture.Replies(frames, 1036));
    }

    [Fact]
    public async Task A_role_fights_a_monster_to_its_death_dies_to_another_is_revived_and_logs_out()
    {
        string id = await server.CreateRoleAsync("core-fighter", "Fighter");
        // Through the town's gate to the meadow, where the slimes and the slime king are.
        var (exit, frames) = await server.ClientAsync("core-fighter", [.. Enter(id),
            "31082", Walk(16.5f, 15.5f), "31082", Walk(16.5f, 18.5f, true),
            "32700", """{"npcUid":1100174262274,"interactionId":8}""", "30005", $$"""{"sceneId":{{Meadow}}}""",
            "31082", Walk(15.5f, 8.5f), "31082", Walk(13, 14.5f, true)]);
        Assert.Equal(0, exit);
        Assert.Equal(0, Result(ServerFixture.Replies(frames, 32700).Single()));
        (long Uid, float X, float Z) Monster(string template) => Seen(frames).Where(e => e.GetProperty("entityTemplateID").GetString() == template)
            .Select(e => (long.Parse(e.GetProperty("uuid").GetString()!), e.GetProperty("movementInfo").GetProperty("pos")))
            .Select(m => (m.Item1, m.Item2.GetProperty("x").GetSingle(), m.Item2.GetProperty("z").GetSingle())).First();
        var (slime, x, z) = Monster("20001");
        long king = Monster("20003").Uid;

        (exit, frames) = await server.ClientAsync("core-fighter", [.. Enter(id, Meadow), "31082", Walk(x + 1, z, true),
            "31102", Cast(slime, 999999), .. Enumerable.Repeat(new[] { "31102", Cast(slime) }, 4).SelectMany(m => m),
            "31082", Walk((x + 17.5f) / 2, (z + 25.5f) / 2), "31082", Walk(16.5f, 25.5f, true),
            .. Enumerable.Repeat(new[] { "31102", Cast(king) }, 5).SelectMany(m => m),
            "31013", "{}", "31013", "{}", "1036", "{}"]);
        Assert.Equal(0, exit);
        var casts = ServerFixture.Replies(frames, 31102);
        Assert.Equal(3001, Result(casts[0]));
        // The slime's hits take its health, it fights back, and the last hit kills it.
        Assert.Contains(ServerFixture.Replies(frames, 31101), h => h.GetProperty("dsts").EnumerateArray()
            .Any(d => d.GetProperty("dstID").GetString() == slime.ToString() && d.TryGetProperty("isDead", out var dead) && dead.GetBoolean()));
        Assert.Contains(ServerFixture.Replies(frames, 31100), u => u.GetProperty("srcID").GetString() == slime.ToString());
        // The king kills the player; a cast while dead is refused, the first revive answers and the second finds it alive.
        var life = ServerFixture.Replies(frames, 31024).Select(l => l.TryGetProperty("playerLifeStatus", out var s) ? s.GetString() : "alive").ToList();
        Assert.Contains("EPlayerLifeStatus_Dead", life);
        Assert.Equal("alive", life[^1]);
        Assert.Contains(casts, c => Result(c) == 3004);
        Assert.Equal([0, 551], ServerFixture.Replies(frames, 31013).Select(Result));
        Assert.Single(ServerFixture.Replies(frames, 1036));
    }

    [Fact]
    public async Task A_role_rides_its_flying_mount_flies_up_flies_on_and_falls_to_the_ground_and_cannot_fly_on_foot()
    {
        const int Voucher = 1510100, Mount = 1500100;
        using var rider = new LiveClient(server, ServerFixture.Gm, "1006", """{"career":1,"roleName":"Skyrider","sex":1}""");
        string id = (await rider.ReplyAsync(1006)).GetProperty("roleBaseInfo").GetProperty("id").GetString()!;
        string[] messages = [.. Enter(id), "31083", """{"isFly":true,"height":5}""", "1031", $$"""{"data":"!item {{Voucher}} 1"}"""];
        for (int i = 0; i < messages.Length; i += 2) rider.Send(messages[i], messages[i + 1]);
        rider.Send("31323", $$"""{"itemGuid":"{{await EconomyJobTests.GuidAsync(rider, Voucher)}}","itemCount":1}""");
        // The ride's flight buff lets it fly up (5 above the town's ground) and on; it falls back to the ground.
        messages = ["32743", $$"""{"mountId":{{Mount}}}""", "32745", """{"tp":1}""", "31083", """{"isFly":true,"height":5}""",
            "31084", """{"pos":{"x":17.5,"y":6,"z":12.5},"dir":{"x":1}}""", "31102", """{"skillId":950201}""",
            "31102", """{"skillId":950101}""", "31087", """{"toPos":{"x":18,"y":0,"z":12.5}}"""];
        for (int i = 0; i < messages.Length; i += 2) rider.Send(messages[i], messages[i + 1]);
        Assert.Equal(Voucher, (await rider.ReplyAsync(31323)).GetProperty("itemId").GetInt32());
        Assert.Equal(0, Result(await rider.ReplyAsync(32743)));
        Assert.Equal(0, Result(await rider.ReplyAsync(32745)));
        JsonElement Moved(JsonElement move) => move.GetProperty("movementInfo").GetProperty("pos");
        Assert.Equal(5, Moved(await rider.ReplyAsync(31081, m => m.TryGetProperty("transType", out var t) && t.GetString() == "MoveTransFlyUp")).GetProperty("y").GetDouble());
        Assert.Equal(6, Moved(await rider.ReplyAsync(31081, m => !m.TryGetProperty("transType", out _))).GetProperty("y").GetDouble());
        Assert.Equal(18, Moved(await rider.ReplyAsync(31081, m => m.TryGetProperty("transType", out var t) && t.GetString() == "MoveTransLanding")).GetProperty("x").GetDouble());
        Assert.Equal(id, FixLandNtf.Parser.ParseFrom(Convert.FromBase64String((await rider.ReplyAsync(31088)).GetString()!)).Uuid.ToString());
        // The mount's own landing skill carries it down, and its take-off skill 5 up again.
        SkillStartMoveNotify Carried(JsonElement move) => SkillStartMoveNotify.Parser.ParseFrom(Convert.FromBase64String(move.GetString()!));
        Assert.Equal(0, Carried(await rider.ReplyAsync(31112, m => Carried(m).SkillConfigId == 950201)).EndPos.Y);
        Assert.Equal(5, Carried(await rider.ReplyAsync(31112, m => Carried(m).SkillConfigId == 950101)).EndPos.Y);
        // On foot it had no flight: 82.
        var refused = APIErrorMsg.Parser.ParseFrom(Convert.FromBase64String((await rider.ReplyAsync(99999)).GetString()!));
        Assert.Equal((82, 31083u), (refused.ErrorCode, refused.OriginMsgId));
    }
}
