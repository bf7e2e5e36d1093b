using System.Net.Http.Json;
using System.Text.Json;
using LansaNix.Server.Http;
using MessagePack;

namespace LansaNix.Tests.Server.Host;

/// <summary>What a player does over plain HTTP beside the game: deleting an own character, redeeming a gift code.</summary>
[Collection("server")]
public sealed class AccountJobTests(ServerFixture server)
{
    /// <summary>
    /// Each test instance has one client on the server's HTTP base address.
    /// </summary>
    private readonly HttpClient _http = new() { BaseAddress = new Uri(server.Http) };

    private async Task<int> DeleteAsync(string account, string password, string role)
    {
        var reply = await _http.PostAsync("/lansanix/account/delete-role", new FormUrlEncodedContent(
            new Dictionary<string, string> { ["identity"] = account, ["credential"] = password, ["role"] = role }));
        // The result is the JSON code in the body, not the HTTP status.
        return (await reply.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32();
    }

    [Fact]
    public async Task A_character_is_deleted_with_its_account_password_and_not_while_it_plays()
    {
        await server.CreateRoleAsync("deleter", "Deletable");
        var playing = await server.CreateRoleAsync("deleter", "Playing");
        // While this session is open the role counts as playing, so its deletion is refused with
        // 409.
        using (var client = new LiveClient(server, "deleter", "1007", $$"""{"id":"{{playing}}","areaId":1}"""))
        {
            await client.ReplyAsync(1007);
            Assert.Equal(409, await DeleteAsync("deleter", "pw-deleter", "Playing"));
        }
        Assert.Equal(401, await DeleteAsync("deleter", "wrong", "Deletable"));
        Assert.Equal(404, await DeleteAsync("deleter", "pw-deleter", "Nobody"));
        Assert.Equal(0, await DeleteAsync("deleter", "pw-deleter", "Deletable"));
        // A role that has been deleted is not found a second time.
        Assert.Equal(404, await DeleteAsync("deleter", "pw-deleter", "Deletable"));
    }

    [Fact]
    public async Task A_gift_code_made_on_the_panel_is_redeemed_once_into_the_role_mailbox()
    {
        var panel = await OwnServer.PanelAsync(server);
        // Only the one named code, HOST-GIFT, is made, and perAccount is 1. The repeated redeem
        // below relies on that.
        var made = await panel.PostAsJsonAsync("/api/admin/gift-codes", new
        {
            codes = "HOST-GIFT", generateCount = 0, prefix = "", rewards = new[] { new { item = 2010121, count = 1 } },
            maxUses = 0, perAccount = 1, note = "",
        });
        // On failure the response body is shown as the assertion message.
        Assert.True(made.IsSuccessStatusCode, await made.Content.ReadAsStringAsync());
        var role = await server.CreateRoleAsync("gifted", "Gifted");
        // The account's engine sign, which the client holds from its sign-in token.
        var (_, frames) = await server.ClientAsync("gifted");
        var token = frames.Single(f => f.GetProperty("name").GetString() == "LoginService.verifySdk" && f.GetProperty("dir").GetString() == "reply")
            .GetProperty("body").GetProperty("Token").GetBytesFromBase64();
        // The token is a MessagePack map, and its "Sign" entry is what redeeming checks.
        var sign = (string)MessagePackSerializer.Deserialize<Dictionary<string, object>>(token)["Sign"];

        async Task<int> RedeemAsync(string accountToken) => (await (await _http.PostAsJsonAsync(GiftCodeEndpoints.UsePath,
                new { account_id = "gifted", account_token = accountToken, role_id = long.Parse(role), gift_card_code = "HOST-GIFT" }))
            .Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32();
        // Only the sign differs between the first two calls. The third repeats the second and is
        // answered with a different code.
        Assert.Equal(1962, await RedeemAsync("not-a-sign"));
        Assert.Equal(1959, await RedeemAsync(sign));
        Assert.Equal(1969, await RedeemAsync(sign));

        (_, frames) = await server.ClientAsync("gifted", "1007", $$"""{"id":"{{role}}","areaId":1}""",
            "MailService.getUserMailList", $$"""{"Uid":"{{role}}","MailType":1,"Start":0,"Limit":10}""");
        var mail = frames.Single(f => f.GetProperty("name").GetString() == "MailService.getUserMailList" && f.GetProperty("dir").GetString() == "reply");
        var letter = Assert.Single(mail.GetProperty("body").GetProperty("MailList").EnumerateArray());
        Assert.Equal("Gift code reward", letter.GetProperty("Title").GetString());

        // The rewards are claimed once; the second claim is refused as claimed already.
        string claim = $$"""{"mailUid":["{{letter.GetProperty("MailId").GetString()}}"]}""";
        (_, frames) = await server.ClientAsync("gifted", "1007", $$"""{"id":"{{role}}","areaId":1}""", "31602", claim, "31602", claim);
        var claims = ServerFixture.Replies(frames, 31602);
        Assert.Equal(letter.GetProperty("MailId").GetString(), claims[0].GetProperty("mailUid")[0].GetString());
        Assert.Equal(359, claims[1].GetProperty("result").GetInt32());
    }
}
