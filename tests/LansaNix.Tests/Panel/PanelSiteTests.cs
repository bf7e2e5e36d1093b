using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using LansaNix.Panel;

namespace LansaNix.Tests.Panel;

public class PanelSiteTests
{
    private static async Task<JsonElement> Json(HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

    private static async Task<string> Csrf(HttpClient client) =>
        (await Json(await client.GetAsync("/api/session"))).GetProperty("csrf").GetString()!;

    private static Task<HttpResponseMessage> Post(HttpClient client, string path, object body, string? csrf)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = JsonContent.Create(body) };
        if (csrf is not null) request.Headers.Add("X-CSRF-Token", csrf);
        return client.SendAsync(request);
    }

    [Fact]
    public async Task Staff_routes_refuse_a_player_and_a_post_needs_the_page_token()
    {
        await using var panel = new FakePanel();
        panel.Ops.On["RoleOf"] = a => (string)a[0]! == "boss" ? PanelRole.Moderator : PanelRole.None;
        using var player = panel.Client();

        Assert.Equal(HttpStatusCode.Unauthorized, (await player.GetAsync("/api/admin/dashboard")).StatusCode);
        var csrf = await Csrf(player);
        var login = new { account = "player", password = "secret" };
        Assert.Equal(HttpStatusCode.Forbidden, (await Post(player, "/api/login", login, null)).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await Post(player, "/api/login", login, "forged")).StatusCode);
        var signedIn = await Post(player, "/api/login", login, csrf);
        Assert.Equal(HttpStatusCode.OK, signedIn.StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await player.GetAsync("/api/admin/dashboard")).StatusCode);
        // The visitor's token dies with sign-in; the session's own one takes its place.
        Assert.Equal(HttpStatusCode.Forbidden, (await Post(player, "/api/logout", new { }, csrf)).StatusCode);

        using var moderator = panel.Client();
        await Post(moderator, "/api/login", new { account = "boss", password = "secret" }, await Csrf(moderator));
        Assert.Equal(HttpStatusCode.OK, (await moderator.GetAsync("/api/admin/dashboard")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await moderator.GetAsync("/api/admin/economy")).StatusCode);
    }

    [Fact]
    public async Task Login_with_a_second_factor_asks_for_the_code_first()
    {
        await using var panel = new FakePanel();
        panel.Ops.On["TwoFactorAsync"] = _ => new PanelTwoFactor(true, false, 10);
        panel.Ops.On["CheckTwoFactorAsync"] = a => (string)a[1]! == "123456";
        using var client = panel.Client();
        var csrf = await Csrf(client);

        var challenge = await Json(await Post(client, "/api/login", new { account = "player", password = "secret" }, csrf));
        Assert.True(challenge.GetProperty("challenge").GetBoolean());
        var token = challenge.GetProperty("challengeToken").GetString();
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/api/account")).StatusCode);

        Assert.Equal(HttpStatusCode.Unauthorized,
            (await Post(client, "/api/login/2fa", new { challenge = token, code = "000000" }, csrf)).StatusCode);
        var signedIn = await Post(client, "/api/login/2fa", new { challenge = token, code = "123456" }, csrf);
        var session = await Json(signedIn);
        Assert.Equal("player", session.GetProperty("account").GetString());
        // A challenge signs in once.
        Assert.Equal(HttpStatusCode.Unauthorized, (await Post(client, "/api/login/2fa",
            new { challenge = token, code = "123456" }, session.GetProperty("csrf").GetString())).StatusCode);
    }

    [Fact]
    public async Task Every_page_gets_the_shell_and_the_status_answers_the_launchers_probe()
    {
        await using var panel = new FakePanel();
        using var client = panel.Client();

        var page = await client.GetAsync("/items/5");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains("/app.js", await page.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/nowhere")).StatusCode);

        var script = await client.GetAsync("/app.js");
        Assert.Equal("text/javascript", script.Content.Headers.ContentType!.MediaType);
        var again = new HttpRequestMessage(HttpMethod.Get, "/app.js");
        again.Headers.TryAddWithoutValidation("If-None-Match", script.Headers.ETag!.ToString());
        Assert.Equal(HttpStatusCode.NotModified, (await client.SendAsync(again)).StatusCode);

        // The launcher takes a port for a panel only when its status carries uptimeSeconds.
        Assert.True((await Json(await client.GetAsync("/api/status"))).TryGetProperty("uptimeSeconds", out _));
    }
}
