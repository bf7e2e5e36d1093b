using System.Net;
using System.Text.Json;
using LansaNix.Server.Http;

namespace LansaNix.Tests.Server.Host;

/// <summary>The server's own HTTP jobs on the started server: the SDK login and server list, and the operator surface.</summary>
[Collection("server")]
public sealed class HttpJobTests(ServerFixture server)
{
    /// <summary>
    /// With the base address set, requests below use paths alone.
    /// </summary>
    private readonly HttpClient _http = new() { BaseAddress = new Uri(server.Http) };

    /// <summary>
    /// Returns the login's retcode: 0 on success, 401 on a wrong password.
    /// </summary>
    private async Task<int> LoginAsync(string name, string password)
    {
        using var reply = await _http.PostAsync(SdkEndpoints.LoginPath,
            new FormUrlEncodedContent(new Dictionary<string, string> { ["identity"] = name, ["credential"] = password }));
        return JsonDocument.Parse(await reply.Content.ReadAsStringAsync()).RootElement.GetProperty("retcode").GetInt32();
    }

    [Fact]
    public async Task Sdk_login_registers_a_new_name_then_wants_its_password_and_the_list_names_the_gates()
    {
        // The first login registers the name, the second passes on the same password, and a
        // different password gets 401.
        Assert.Equal(0, await LoginAsync("sdk-new", "pw-one"));
        Assert.Equal(0, await LoginAsync("sdk-new", "pw-one"));
        Assert.Equal(401, await LoginAsync("sdk-new", "pw-two"));

        string list = await _http.GetStringAsync(SdkEndpoints.ServerListPath);
        // The list is a prefix followed by JSON, so slicing from the first '{' gives the JSON
        // document.
        Assert.StartsWith("RO3_RECOVERY_JSON:{", list);
        JsonElement param = JsonDocument.Parse(list[list.IndexOf('{')..]).RootElement.GetProperty("param");
        // The micro gate is listed under tcp_gates and the game gate under the cluster's gsgates,
        // each on loopback.
        Assert.Equal($"127.0.0.1:{server.MicroPort}", param.GetProperty("tcp_gates")[0].GetString());
        Assert.Equal($"127.0.0.1:{server.GamePort}", param.GetProperty("clusters_list")[0].GetProperty("gsgates")[0].GetString());
        Assert.StartsWith("-----BEGIN RSA PUBLIC KEY-----", await _http.GetStringAsync(SdkEndpoints.GateKeyPath));
        Assert.True(JsonDocument.Parse(await _http.GetStringAsync("/lansanix/status")).RootElement.GetProperty("ok").GetBoolean());
        // No public panel address is set, so the panel is not offered.
        Assert.Equal(HttpStatusCode.NotFound, (await _http.GetAsync("/lansanix/panel")).StatusCode);
    }

    [Fact]
    public async Task Operator_endpoints_answer_the_token_and_are_absent_without_it()
    {
        // Without the token each operator path answers 404 rather than 401, so nothing shows that
        // it exists.
        foreach (var (method, path) in new[] { ("POST", "/lansanix/gm?account=nobody"), ("GET", "/lansanix/reports"),
                     ("POST", "/lansanix/shutdown"), ("GET", "/lansanix/online"), ("GET", "/lansanix/metrics") })
        {
            using var bare = await _http.SendAsync(new HttpRequestMessage(new HttpMethod(method), path) { Content = new StringContent("") });
            Assert.Equal(HttpStatusCode.NotFound, bare.StatusCode);
        }

        async Task<HttpResponseMessage> Operator(string method, string path, string body = "")
        {
            var request = new HttpRequestMessage(new HttpMethod(method), path) { Content = new StringContent(body) };
            request.Headers.Add(OperatorToken.Header, ServerFixture.OperatorToken);
            return await _http.SendAsync(request);
        }
        // A GM command for an account that is not in the game is a 400 with a JSON string body.
        using var gm = await Operator("POST", "/lansanix/gm?account=nobody", "level 10");
        Assert.Equal(HttpStatusCode.BadRequest, gm.StatusCode);
        Assert.Equal("\"not in game\"", await gm.Content.ReadAsStringAsync());
        // A since value that is not understood is a 400; without it, reports are a JSON array.
        using var reports = await Operator("GET", "/lansanix/reports?since=yesterday");
        Assert.Equal(HttpStatusCode.BadRequest, reports.StatusCode);
        Assert.Equal(JsonValueKind.Array, JsonDocument.Parse(await (await Operator("GET", "/lansanix/reports")).Content.ReadAsStringAsync()).RootElement.ValueKind);
        Assert.Equal(JsonValueKind.Array, JsonDocument.Parse(await (await Operator("GET", "/lansanix/online")).Content.ReadAsStringAsync()).RootElement.ValueKind);
        // The metrics document carries schema 1.
        Assert.Equal(1, JsonDocument.Parse(await (await Operator("GET", "/lansanix/metrics")).Content.ReadAsStringAsync()).RootElement.GetProperty("schema").GetInt32());
    }
}
