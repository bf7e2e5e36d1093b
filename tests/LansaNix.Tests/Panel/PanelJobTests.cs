using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using LansaNix.Panel;
using LansaNix.Tests.Server;
using LansaNix.Tests.Server.Game.Core;
using LansaNix.Tests.Server.Host;

namespace LansaNix.Tests.Panel;

/// <summary>One browser on the panel of the running server: its cookies, and the CSRF token and
/// Origin each POST carries, as the page's script sends them.</summary>
public sealed class Browser(ServerFixture server) : IDisposable
{
    /// <summary>
    /// Each Browser has its own cookie container, so each one is a separate panel session.
    /// </summary>
    private readonly HttpClient _http = new(new HttpClientHandler { CookieContainer = new CookieContainer() })
    { BaseAddress = new Uri($"http://127.0.0.1:{server.PanelPort}") };

    public async Task<(HttpStatusCode Status, JsonElement Body)> GetAsync(string path)
    {
        using var response = await _http.GetAsync(path);
        return (response.StatusCode, await BodyAsync(response));
    }

    public async Task<(HttpStatusCode Status, JsonElement Body)> PostAsync(string path, object? body = null, bool token = true)
    {
        // With no body, an empty JSON object is sent.
        var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = JsonContent.Create(body ?? new { }) };
        // Origin is the panel's scheme, host and port, as a browser on the page would send it.
        request.Headers.Add("Origin", _http.BaseAddress!.GetLeftPart(UriPartial.Authority));
        // A fresh token is read from /api/session before every POST. token: false sends none, to
        // check the refusal.
        if (token) request.Headers.Add("X-CSRF-Token", (await GetAsync("/api/session")).Body.GetProperty("csrf").GetString());
        using var response = await _http.SendAsync(request);
        return (response.StatusCode, await BodyAsync(response));
    }

    public Task<HttpResponseMessage> RawAsync(HttpRequestMessage request) => _http.SendAsync(request);

    public async Task<Browser> LogInAsync(string account, string password)
    {
        Assert.Equal(HttpStatusCode.OK, (await PostAsync("/api/login", new { account, password })).Status);
        return this;
    }

    /// <summary>
    /// Only JSON responses are parsed. Others give a default JsonElement, whose ValueKind is
    /// Undefined. Clone keeps the element usable apart from its document.
    /// </summary>
    private static async Task<JsonElement> BodyAsync(HttpResponseMessage response) =>
        response.Content.Headers.ContentType?.MediaType == "application/json"
            ? JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.Clone() : default;

    public void Dispose() => _http.Dispose();
}

[Collection("server")]
public sealed class PanelJobTests(ServerFixture server)
{
    private const HttpStatusCode Ok = HttpStatusCode.OK;

    /// <summary>The admin of the fixture's GmAccounts, its account made by its first SDK login.</summary>
    private async Task<Browser> AdminAsync()
    {
        // The account must exist before the panel login; the SDK login creates it. Its response is
        // not checked.
        var admin = new Browser(server);
        using (var http = new HttpClient())
            await http.PostAsync(server.Http + "/sdk/login", new FormUrlEncodedContent(
                new Dictionary<string, string> { ["identity"] = ServerFixture.Gm, ["credential"] = "pw-gm" }));
        return await admin.LogInAsync(ServerFixture.Gm, "pw-gm");
    }

    private async Task<Browser> RegisteredAsync(string account)
    {
        var browser = new Browser(server);
        // Every account made here has the password "pw-" plus its name, which the later logins
        // rely on.
        Assert.Equal(Ok, (await browser.PostAsync("/api/register", new { account, password = "pw-" + account })).Status);
        return browser;
    }

    /// <summary>A new character of the account, made by the stand-in client (TT_LOGIN_ROLE_CREATE).</summary>
    private async Task<long> CharacterAsync(string account, string name) => long.Parse(await server.CreateRoleAsync(account, name));

    [Fact]
    public async Task The_public_pages_and_the_database_answer_anyone()
    {
        using var visitor = new Browser(server);
        // A panel route with no file behind it is answered with the app's page, which loads
        // /app.js.
        var page = await visitor.RawAsync(new HttpRequestMessage(HttpMethod.Get, "/monsters/20001"));
        Assert.Contains("/app.js", await page.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.NotFound, (await visitor.RawAsync(new HttpRequestMessage(HttpMethod.Get, "/nowhere"))).StatusCode);
        var script = await visitor.RawAsync(new HttpRequestMessage(HttpMethod.Get, "/app.js"));
        // Sending the ETag back must give 304.
        var again = new HttpRequestMessage(HttpMethod.Get, "/app.js");
        again.Headers.TryAddWithoutValidation("If-None-Match", script.Headers.ETag!.ToString());
        Assert.Equal(HttpStatusCode.NotModified, (await visitor.RawAsync(again)).StatusCode);

        // The launcher takes a port for a panel only when its status carries uptimeSeconds.
        Assert.True((await visitor.GetAsync("/api/status")).Body.TryGetProperty("uptimeSeconds", out _));
        var items = (await visitor.GetAsync("/api/items?q=Potion")).Body.GetProperty("items");
        Assert.Equal("Red Potion", Assert.Single(items.EnumerateArray()).GetProperty("name").GetString());
        Assert.Equal("Slime", (await visitor.GetAsync("/api/monsters/20001")).Body.GetProperty("monster").GetProperty("name").GetString());
        Assert.Equal("Meadow", (await visitor.GetAsync("/api/maps/10211")).Body.GetProperty("map").GetProperty("name").GetString());
        Assert.Equal("Novice", (await visitor.GetAsync("/api/skills/1002")).Body.GetProperty("class").GetProperty("name").GetString());
        Assert.NotEmpty((await visitor.GetAsync("/api/rankings")).Body.GetProperty("boards").EnumerateArray());
        Assert.Equal(HttpStatusCode.NotFound, (await visitor.GetAsync("/api/rankings/nosuch")).Status);
    }

    [Fact]
    public async Task A_player_registers_sees_its_own_characters_changes_its_password_and_ends_sessions()
    {
        using var player = await RegisteredAsync("panelplayer");
        using var taken = new Browser(server);
        // A second registration of the same name gives 409.
        Assert.Equal(HttpStatusCode.Conflict, (await taken.PostAsync("/api/register", new { account = "panelplayer", password = "another" })).Status);
        long hero = await CharacterAsync("panelplayer", "Panelhero");

        var account = (await player.GetAsync("/api/account")).Body;
        Assert.Equal(hero, Assert.Single(account.GetProperty("characters").EnumerateArray()).GetProperty("id").GetInt64());
        Assert.Equal("Panelhero", (await player.GetAsync($"/api/characters/{hero}")).Body.GetProperty("sheet").GetProperty("name").GetString());
        using var stranger = await RegisteredAsync("panelstranger");
        // A character of another account answers 404.
        Assert.Equal(HttpStatusCode.NotFound, (await stranger.GetAsync($"/api/characters/{hero}")).Status);

        using var other = await new Browser(server).LogInAsync("panelplayer", "pw-panelplayer");
        // Two sessions of the same account: the one not marked current is ended by its handle, and
        // that browser then gets 401.
        var sessions = (await player.GetAsync("/api/account/security")).Body.GetProperty("sessions").EnumerateArray().ToList();
        var handle = sessions.Single(s => !s.GetProperty("current").GetBoolean()).GetProperty("handle").GetString();
        Assert.Equal(Ok, (await player.PostAsync($"/api/account/sessions/{handle}/end")).Status);
        Assert.Equal(HttpStatusCode.Unauthorized, (await other.GetAsync("/api/account")).Status);

        // A wrong current password gives 400. After the change, only the new password is used to
        // sign in.
        Assert.Equal(HttpStatusCode.BadRequest, (await player.PostAsync("/api/account/password", new { current = "wrong1", next = "newsecret" })).Status);
        Assert.Equal(Ok, (await player.PostAsync("/api/account/password", new { current = "pw-panelplayer", next = "newsecret" })).Status);
        using var again = await new Browser(server).LogInAsync("panelplayer", "newsecret");
    }

    [Fact]
    public async Task A_login_with_two_factor_asks_for_the_code_and_an_admin_can_reset_it()
    {
        using var player = await RegisteredAsync("paneltwofa");
        // The key is base32; codes are made locally from it for the current 30-second step.
        var secret = Totp.FromBase32((await player.PostAsync("/api/account/2fa/begin")).Body.GetProperty("key").GetString()!);
        long step = Totp.TimeStep(DateTimeOffset.UtcNow);
        Assert.Equal(Ok, (await player.PostAsync("/api/account/2fa/enable", new { code = Totp.Code(secret, step) })).Status);
        await player.PostAsync("/api/logout");

        // With two-factor on, the password alone gives a challenge token and no session, so
        // /api/account stays 401.
        var challenge = (await player.PostAsync("/api/login", new { account = "paneltwofa", password = "pw-paneltwofa" })).Body;
        var token = challenge.GetProperty("challengeToken").GetString();
        Assert.Equal(HttpStatusCode.Unauthorized, (await player.GetAsync("/api/account")).Status);
        Assert.Equal(HttpStatusCode.Unauthorized, (await player.PostAsync("/api/login/2fa", new { challenge = token, code = "000000" })).Status);
        // The step the first code used is spent; the next one, still in the window, signs in.
        var signedIn = await player.PostAsync("/api/login/2fa", new { challenge = token, code = Totp.Code(secret, step + 1) });
        Assert.Equal("paneltwofa", signedIn.Body.GetProperty("account").GetString());

        using var admin = await AdminAsync();
        // The first reset succeeds. A second finds nothing to reset and gives 409.
        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/accounts/paneltwofa/2fa-reset")).Status);
        Assert.Equal(HttpStatusCode.Conflict, (await admin.PostAsync("/api/admin/accounts/paneltwofa/2fa-reset")).Status);
        // The reset ends the player's session. The next login then signs in with the password
        // alone.
        Assert.Equal(HttpStatusCode.Unauthorized, (await player.GetAsync("/api/account")).Status);
        Assert.Equal("paneltwofa", (await player.PostAsync("/api/login", new { account = "paneltwofa", password = "pw-paneltwofa" }))
            .Body.GetProperty("account").GetString());
    }

    [Fact]
    public async Task Staff_routes_refuse_a_player_and_a_post_needs_the_page_token()
    {
        using var visitor = new Browser(server);
        Assert.Equal(HttpStatusCode.Unauthorized, (await visitor.GetAsync("/api/admin/dashboard")).Status);
        // A POST without the page token gives 403 even to a visitor on a public route.
        Assert.Equal(HttpStatusCode.Forbidden, (await visitor.PostAsync("/api/register", new { account = "panelnotoken", password = "secret" }, token: false)).Status);

        using var player = await RegisteredAsync("panelrefused");
        Assert.Equal(HttpStatusCode.Forbidden, (await player.GetAsync("/api/admin/dashboard")).Status);
        Assert.Equal(HttpStatusCode.Forbidden, (await player.PostAsync("/api/admin/gm", new { line = "help" })).Status);
        Assert.Equal(HttpStatusCode.Forbidden, (await player.GetAsync("/api/admin/server")).Status);
        // A signed-in player is refused too when the token is missing.
        Assert.Equal(HttpStatusCode.Forbidden, (await player.PostAsync("/api/account/sessions/end-others", token: false)).Status);
    }

    [Fact]
    public async Task A_moderator_finds_bans_and_unbans_accounts_and_reads_logins_audit_and_reports()
    {
        using var admin = await AdminAsync();
        using var victim = await RegisteredAsync("panelvictim");
        (await RegisteredAsync("panelmod")).Dispose();
        // Only the admin gives roles; the moderator logs in after getting the role.
        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/roles", new { account = "panelmod", role = "moderator" })).Status);
        using var moderator = await new Browser(server).LogInAsync("panelmod", "pw-panelmod");

        Assert.Equal(Ok, (await moderator.GetAsync("/api/admin/dashboard")).Status);
        var found = (await moderator.GetAsync("/api/admin/accounts?q=panelvic")).Body.GetProperty("accounts");
        Assert.Equal("panelvictim", Assert.Single(found.EnumerateArray()).GetProperty("name").GetString());
        Assert.Equal(Ok, (await moderator.PostAsync("/api/admin/accounts/panelvictim/ban", new { reason = "spam", hours = 2 })).Status);
        // A ban ends the victim's session.
        Assert.Equal(HttpStatusCode.Unauthorized, (await victim.GetAsync("/api/account")).Status);
        // A moderator may not ban the admin account.
        Assert.Equal(HttpStatusCode.Forbidden, (await moderator.PostAsync("/api/admin/accounts/gm/ban", new { reason = "spam" })).Status);
        Assert.Equal(Ok, (await moderator.PostAsync("/api/admin/accounts/panelvictim/unban", new { reason = "sorry" })).Status);
        // Unbanning an account that is not banned gives 409.
        Assert.Equal(HttpStatusCode.Conflict, (await moderator.PostAsync("/api/admin/accounts/panelvictim/unban", new { reason = "" })).Status);
        await victim.LogInAsync("panelvictim", "pw-panelvictim");

        Assert.NotEmpty((await moderator.GetAsync("/api/admin/accounts/panelvictim/logins")).Body.GetProperty("logins").EnumerateArray());
        var audit = (await moderator.GetAsync("/api/admin/audit")).Body.GetProperty("entries").EnumerateArray()
            .Where(e => e.GetProperty("target").GetString() == "panelvictim").Select(e => e.GetProperty("action").GetString());
        // Audit entries for the account, newest first.
        Assert.Equal(["unban", "ban"], audit);
        Assert.Equal(Ok, (await moderator.GetAsync("/api/admin/reports?status=new")).Status);
        Assert.Equal(HttpStatusCode.NotFound, (await moderator.GetAsync("/api/admin/reports/999")).Status);
        // The economy log is beyond a moderator's role.
        Assert.Equal(HttpStatusCode.Forbidden, (await moderator.GetAsync("/api/admin/economy")).Status);
    }

    [Fact]
    public async Task A_gm_acts_on_characters_and_runs_mail_gift_codes_commands_news_and_broadcasts()
    {
        using var admin = await AdminAsync();
        long id = await CharacterAsync("panelgmtarget", "Gmtarget");
        string at = $"/api/admin/characters/{id}/";
        // While the character is offline: teleport and rename succeed, but kick and items give
        // 409. The online test has the opposite for rename, kick and items.
        Assert.Equal(Ok, (await admin.PostAsync(at + "teleport", new { map = 10211 })).Status);
        Assert.Equal(Ok, (await admin.PostAsync(at + "rename", new { name = "Gmrenamed" })).Status);
        Assert.Equal(HttpStatusCode.Conflict, (await admin.PostAsync(at + "kick", new { reason = "test" })).Status);
        Assert.Equal(HttpStatusCode.Conflict, (await admin.PostAsync(at + "items", new { item = 1000000, count = 2 })).Status);
        var sheet = (await admin.GetAsync($"/api/characters/{id}")).Body.GetProperty("sheet");
        Assert.Equal(("Gmrenamed", 10211), (sheet.GetProperty("name").GetString(), sheet.GetProperty("mapId").GetInt32()));
        // The character is deleted through the launcher's endpoint with the account's own
        // credentials, then restored by the admin.
        using (var delete = new HttpClient())
            await delete.PostAsync($"{server.Http}/lansanix/account/delete-role", new FormUrlEncodedContent(
                new Dictionary<string, string> { ["identity"] = "panelgmtarget", ["credential"] = "pw-panelgmtarget", ["role"] = "Gmrenamed" }));
        Assert.Single((await admin.GetAsync("/api/admin/accounts/panelgmtarget/deleted")).Body.GetProperty("deleted").EnumerateArray());
        Assert.Equal(Ok, (await admin.PostAsync(at + "restore", new { reason = "asked" })).Status);

        var mail = new { target = new { kind = "character", name = "Gmrenamed" }, title = "Hello", attachments = new[] { new { item = 1, count = 5 } } };
        // Mail to one character delivers 1. The economy log shows the attachment as "mail/deliver"
        // with delta 5, its count.
        Assert.Equal(1, (await admin.PostAsync("/api/admin/mail", mail)).Body.GetProperty("delivered").GetInt32());
        var everyone = new { target = new { kind = "everyone" }, title = "Hello all" };
        // Mail to everyone gives 409 here.
        Assert.Equal(HttpStatusCode.Conflict, (await admin.PostAsync("/api/admin/mail", everyone)).Status);
        Assert.Contains((await admin.GetAsync("/api/admin/economy?character=Gmrenamed")).Body.GetProperty("entries").EnumerateArray(),
            e => e.GetProperty("command").GetString() == "mail/deliver" && e.GetProperty("delta").GetInt64() == 5);

        var code = new { codes = "PANELGIFT", rewards = new[] { new { item = 1, count = 10 } }, perAccount = 1 };
        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/gift-codes", code)).Status);
        // Adding the same code again gives 409.
        Assert.Equal(HttpStatusCode.Conflict, (await admin.PostAsync("/api/admin/gift-codes", code)).Status);
        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/gift-codes/PANELGIFT/disable")).Status);
        Assert.Contains((await admin.GetAsync("/api/admin/gift-codes")).Body.GetProperty("codes").EnumerateArray(),
            c => c.GetProperty("code").GetString() == "PANELGIFT" && c.GetProperty("disabled").GetBoolean());

        // A GM line with no character reports ran false.
        Assert.False((await admin.PostAsync("/api/admin/gm", new { line = "help" })).Body.GetProperty("ran").GetBoolean());
        long news = (await admin.PostAsync("/api/admin/news", new { title = "Panel news", body = "Text", tag = "event" })).Body.GetProperty("id").GetInt64();
        Assert.Contains((await admin.GetAsync("/api/news")).Body.GetProperty("news").EnumerateArray(), n => n.GetProperty("title").GetString() == "Panel news");
        Assert.Equal(Ok, (await admin.PostAsync($"/api/admin/news/{news}/delete")).Status);
        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/broadcasts", new { text = "Hello all", everyMinutes = 30, repeats = 2 })).Status);
        long broadcast = (await admin.GetAsync("/api/admin/broadcasts")).Body.GetProperty("broadcasts")[0].GetProperty("id").GetInt64();
        Assert.Equal(Ok, (await admin.PostAsync($"/api/admin/broadcasts/{broadcast}/cancel")).Status);
        // A broadcast that is already cancelled gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await admin.PostAsync($"/api/admin/broadcasts/{broadcast}/cancel")).Status);
    }

    [Fact]
    public async Task A_character_in_the_game_is_online_reports_and_is_given_items_moved_told_and_kicked()
    {
        using var admin = await AdminAsync();
        using var visitor = new Browser(server);
        string id = await server.CreateRoleAsync("panelingame", "Ingame");
        using var game = new LiveClient(server, "panelingame", RoleJourneyTests.Enter(id));
        // Waits for 30005 from the server before the panel is queried.
        await game.ReplyAsync(30005);

        // The account behind a character is shown to staff only; the list is cached for five seconds.
        JsonElement seen = default;
        // Polls for up to 30 × 250 ms (7.5 s), longer than the five-second cache. SingleOrDefault
        // gives an Undefined element until the character is listed.
        for (var i = 0; i < 30 && seen.ValueKind == JsonValueKind.Undefined; i++, await Task.Delay(250))
            seen = (await visitor.GetAsync("/api/online")).Body.GetProperty("characters").EnumerateArray().SingleOrDefault(c => c.GetProperty("name").GetString() == "Ingame");
        Assert.Equal(JsonValueKind.Null, seen.GetProperty("account").ValueKind);
        Assert.Contains((await admin.GetAsync("/api/online")).Body.GetProperty("characters").EnumerateArray(),
            c => c.GetProperty("account").GetString() == "panelingame");

        // The report is sent as 77013 with its text base64 in a JSON string. Its reply 83270 is
        // awaited before the panel is read.
        game.Send("77013", '"' + Convert.ToBase64String("The door in Town is stuck"u8) + '"');
        await game.ReplyAsync(83270);
        long report = (await admin.GetAsync("/api/admin/reports")).Body.GetProperty("reports").EnumerateArray()
            .Single(r => r.GetProperty("text").GetString() == "The door in Town is stuck").GetProperty("id").GetInt64();
        Assert.Equal(Ok, (await admin.PostAsync($"/api/admin/reports/{report}", new { status = "in-progress", assignee = "gm", note = "Looking" })).Status);
        var triaged = (await admin.GetAsync($"/api/admin/reports/{report}")).Body;
        Assert.Equal(("in-progress", "Ingame"), (triaged.GetProperty("status").GetString(), triaged.GetProperty("character").GetString()));

        string at = $"/api/admin/characters/{id}/";
        Assert.Equal(Ok, (await admin.PostAsync(at + "items", new { item = 1000000, count = 3, reason = "gift" })).Status);
        Assert.Equal(Ok, (await admin.PostAsync(at + "teleport", new { map = 10211 })).Status);
        // Right after the teleport, the GM "where" line for the character names scene 10211.
        var where = (await admin.PostAsync("/api/admin/gm", new { character = "Ingame", line = "where" })).Body;
        Assert.StartsWith("Scene 10211", where.GetProperty("replies")[0].GetString());
        // The broadcast answers the number of characters it reached.
        Assert.True((await admin.PostAsync("/api/admin/broadcasts", new { text = "Hello all" })).Body.GetProperty("id").GetInt32() >= 1);
        // While the character is online, rename gives 409 and kick succeeds.
        Assert.Equal(HttpStatusCode.Conflict, (await admin.PostAsync(at + "rename", new { name = "Renamed" })).Status);
        Assert.Equal(Ok, (await admin.PostAsync(at + "kick", new { reason = "test" })).Status);
    }

    [Fact]
    public async Task An_admin_runs_the_server_its_backups_staff_roles_updates_and_sign_outs()
    {
        using var admin = await AdminAsync();
        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/server/maintenance", new { on = true, note = "patching" })).Status);
        // During maintenance a new game client's login fails, shown by a non-zero exit.
        Assert.NotEqual(0, (await server.ClientAsync("panelduringmaintenance")).Exit);
        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/server/maintenance", new { on = false, note = "" })).Status);

        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/server/schedule", new { kind = "restart", minutes = 30, reason = "test" })).Status);
        Assert.Equal("restart", (await admin.GetAsync("/api/admin/server")).Body.GetProperty("scheduled").GetProperty("kind").GetString());
        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/server/cancel")).Status);
        // With nothing scheduled, cancel gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await admin.PostAsync("/api/admin/server/cancel")).Status);

        string backup = (await admin.PostAsync("/api/admin/backups")).Body.GetProperty("name").GetString()!;
        var file = await admin.RawAsync(new HttpRequestMessage(HttpMethod.Get, "/api/admin/backups/" + backup));
        // The downloaded backup is an SQLite database file.
        Assert.StartsWith("SQLite format 3", System.Text.Encoding.ASCII.GetString(await file.Content.ReadAsByteArrayAsync()));
        // A restore of a backup that does not exist is refused with 409.
        Assert.Equal(HttpStatusCode.Conflict, (await admin.PostAsync("/api/admin/server/schedule",
            new { kind = "restore", minutes = 30, backup = "lansanix-none.db" })).Status);

        using var staff = await RegisteredAsync("panelstaff");
        Assert.Equal(Ok, (await admin.PostAsync("/api/admin/roles", new { account = "panelstaff", role = "gm" })).Status);
        Assert.Contains((await admin.GetAsync("/api/admin/roles")).Body.GetProperty("staff").EnumerateArray(),
            s => s.GetProperty("account").GetString() == "panelstaff" && s.GetProperty("role").GetString() == "gm");
        // The gm role reaches gift codes but not server control.
        Assert.Equal(Ok, (await staff.GetAsync("/api/admin/gift-codes")).Status);
        Assert.Equal(HttpStatusCode.Forbidden, (await staff.GetAsync("/api/admin/server")).Status);
        // Setting the admin's own account to "none" gives 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await admin.PostAsync("/api/admin/roles", new { account = "gm", role = "none" })).Status);

        Assert.Equal(Ok, (await admin.GetAsync("/api/admin/updates")).Status);
        // The test server's releases feed is itself, which has none: the check says why.
        Assert.Equal(JsonValueKind.String, (await admin.PostAsync("/api/admin/updates/check")).Body.GetProperty("check").GetProperty("error").ValueKind);
        // "latest" is not accepted as a tag to download.
        Assert.Equal(HttpStatusCode.BadRequest, (await admin.PostAsync("/api/admin/updates/download", new { tag = "latest" })).Status);

        // Signing the staff account out ends its one session, after which its browser gets 401.
        Assert.Equal(1, (await admin.PostAsync("/api/admin/accounts/panelstaff/logout")).Body.GetProperty("ended").GetInt32());
        Assert.Equal(HttpStatusCode.Unauthorized, (await staff.GetAsync("/api/account")).Status);
    }
}
