using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace LansaNix.Setup;

/// <summary>The launcher's web panel entry: where it points, and whether the server behind it needs starting.</summary>
internal static class PanelLink
{
    /// <summary>The panel's own default port, and the port a panel is assumed on when nothing else says where it is.</summary>
    public const int DefaultPort = 5381;

    /// <summary>
    /// The Entry states: Open carries a URL to show, Start carries the URL the panel will have once
    /// the server is up, and Checking and Unavailable carry only a hint.
    /// </summary>
    public const string Open = "open";
    public const string Start = "start";
    public const string Checking = "checking";
    public const string Unavailable = "unavailable";

    /// <summary>The launcher's Play menu entry for the panel.
    /// A configured URL always wins and just needs opening; otherwise LansaNix's own panel
    /// is either already answering, or it can be started once its server is running.</summary>
    /// <remarks>
    /// Everything here is decided from values the caller already has: the configured URL, the launcher mode's
    /// own flags, the join wizard's cached results, and whether the local server answers right now. None of it
    /// probes the network.
    /// </remarks>
    public static Entry? ForLauncher(string? configured, bool lansanixMode, bool joined, string? joinedPanel,
        bool joinProbing, string? localUrl, bool localRunning)
    {
        // A valid configured URL beats every other input, even a joined server's published panel.
        if (Configured(configured) is { } url)
        {
            return new Entry(Open, url);
        }

        if (!lansanixMode)
        {
            // The supported client: there is no panel to be had unless one is configured.
            return null;
        }

        // The entry is Checking while the join wizard's probe is still running, and Unavailable
        // once it has finished without finding a panel.
        if (joined)
        {
            // Joined a friend's server: that friend's panel is theirs to publish, there is nothing of ours to start.
            return joinedPanel is null
                ? joinProbing
                    ? new Entry(Checking, null, "Looking for the web panel of the server you joined.")
                    : new Entry(Unavailable, null, "The server you joined has not shared its web panel.")
                : new Entry(Open, joinedPanel);
        }

        // Local returns null when the panel port is 0, as after --no-panel.
        if (localUrl is null)
        {
            return new Entry(Unavailable, null, "Your server runs without its web panel.");
        }

        return localRunning
            ? new Entry(Open, localUrl)
            : new Entry(Start, localUrl, "Starts your server on this PC and opens its web panel.");
    }

    /// <summary>The configured address when it really is an http(s) address with a host, trimmed; otherwise null.</summary>
    public static string? Configured(string? url)
    {
        // The trimmed text is returned as given, not the parsed Uri's normalised form.
        url = url?.Trim();

        return !string.IsNullOrEmpty(url)
            && Uri.TryCreate(url, UriKind.Absolute, out Uri? parsed)
            && parsed.Scheme is "http" or "https"
            && parsed.Host.Length > 0
            ? url
            : null;
    }

    /// <summary>The local server's panel address: the server's bind address, or 127.0.0.1 when it binds them all
    /// ([::1] for all IPv6 addresses). Null when the panel is turned off.</summary>
    public static string? Local(ServerProcess.Ports ports, string? bindAddress = null)
    {
        if (ports.Panel <= 0)
        {
            return null;
        }

        string host = "127.0.0.1";
        if (IPAddress.TryParse(bindAddress, out IPAddress? address) && !address.Equals(IPAddress.Any))
        {
            host = address.Equals(IPAddress.IPv6Any)
                ? "[::1]"
                : address.AddressFamily == AddressFamily.InterNetworkV6 ? $"[{address}]" : address.ToString();
        }

        return "http://" + host + ":" + ports.Panel.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Where the server's web panel is told to listen: an environment variable wins over the value from
    /// the server's own settings files (their merge order), which win over the built-in default. Null when nothing
    /// overrides it; the caller falls back to loopback.</summary>
    public static string? BindAddress(string? serverDir, string environment, Func<string, string?> variable)
    {
        string? panel = null, server = null;

        if (serverDir is not null)
        {
            // The environment-specific file is read second, so its keys overwrite the base file's,
            // key by key.
            foreach (string name in new[] { "appsettings.json", "appsettings." + environment + ".json" })
            {
                // The same two keys, the C# configuration binder's names: `LansaNix:BindAddress` for every listener,
                // `LansaNix:Panel:BindAddress` taking precedence for the panel.
                ReadBind(Path.Combine(serverDir, name), ref panel, ref server);
            }
        }

        // An empty variable counts as unset.
        if (variable("LansaNix__Panel__BindAddress") is { Length: > 0 } fromPanelVar)
        {
            panel = fromPanelVar;
        }

        if (variable("LansaNix__BindAddress") is { Length: > 0 } fromServerVar)
        {
            server = fromServerVar;
        }

        return panel ?? server;
    }

    private static void ReadBind(string file, ref string? panel, ref string? server)
    {
        try
        {
            if (!File.Exists(file))
            {
                return;
            }

            using JsonDocument json = JsonDocument.Parse(File.ReadAllText(file),
                new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            // A file without an LansaNix object leaves the values from the earlier file untouched.
            if (!json.RootElement.TryGetProperty("LansaNix", out JsonElement section) || section.ValueKind != JsonValueKind.Object)
            {
                return;
            }

            if (Text(section, "BindAddress") is { } stateless)
            {
                server = stateless;
            }

            if (section.TryGetProperty("Panel", out JsonElement panelSection) && panelSection.ValueKind == JsonValueKind.Object
                && Text(panelSection, "BindAddress") is { } staged)
            {
                panel = staged;
            }
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
        {
            // An unreadable or malformed file is only logged, and whatever the earlier file set
            // still stands.
            SetupLog.Write("panel bind address: " + file + ": " + e.Message);
        }
    }

    /// <summary>
    /// Only a non-empty JSON string counts; numbers, nulls and "" leave the earlier value in place.
    /// </summary>
    private static string? Text(JsonElement element, string name) =>
        element.TryGetProperty(name, out JsonElement value) && value.ValueKind == JsonValueKind.String
        && value.GetString() is { Length: > 0 } text
            ? text
            : null;

    /// <summary>Addresses a panel might sit at, guessed from the server's address: the port right after the
    /// server's own first, then the panel's default port. Duplicates left out.</summary>
    public static IReadOnlyList<string> JoinCandidates(string serverUrl)
    {
        if (!Uri.TryCreate(serverUrl, UriKind.Absolute, out Uri? server) || server.Host.Length == 0)
        {
            return Array.Empty<string>();
        }

        List<int> ports = new();
        if (server.Port is > 0 and < 65535)
        {
            ports.Add(server.Port + 1);
        }

        // The server's own port is never offered, because that port is the game server rather than
        // a panel.
        if (!ports.Contains(DefaultPort) && server.Port != DefaultPort)
        {
            ports.Add(DefaultPort);
        }

        List<string> urls = new();
        urls.AddRange(ports.Select(p => $"{server.Scheme}://{server.Host}:{p.ToString(CultureInfo.InvariantCulture)}"));
        return urls.AsReadOnly();
    }

    /// <summary>The panels worth asking for, best first: what the host already said its panel is at (one
    /// request to the game server) ahead of the guesses.</summary>
    public static async Task<IReadOnlyList<string>> JoinCandidatesAsync(string serverUrl, TimeSpan timeout,
        CancellationToken token = default)
    {
        List<string> urls = new();

        try
        {
            using HttpClient http = new() { Timeout = timeout };
            using HttpResponseMessage response =
                await http.GetAsync(serverUrl.TrimEnd('/') + "/lansanix/panel", token);

            if (response.IsSuccessStatusCode)
            {
                using JsonDocument json = JsonDocument.Parse(await response.Content.ReadAsStringAsync(token));
                // The announced address must pass Configured. Its trailing slash is trimmed so it
                // compares equal to a guess.
                if (json.RootElement.ValueKind == JsonValueKind.Object && Configured(Text(json.RootElement, "url")) is { } panel)
                {
                    urls.Add(panel.TrimEnd('/'));
                }
            }
        }
        catch (Exception e) when (e is HttpRequestException or OperationCanceledException or JsonException or InvalidOperationException or UriFormatException)
        {
            // The server did not name its panel; the guesses below do their job.
        }

        // Matching is exact and case-sensitive, so a guess equal to the announced address is not
        // asked twice.
        urls.AddRange(JoinCandidates(serverUrl).Where(c => !urls.Contains(c)));
        return urls;
    }

    /// <summary>The first of the candidates to look like a panel (answers its status API), null when none does.</summary>
    /// <remarks>All of them are asked at once over one shared client; the earliest in the list that answers wins.</remarks>
    public static async Task<string?> FirstAnsweringAsync(IEnumerable<string> candidates, TimeSpan timeout,
        CancellationToken token = default)
    {
        using HttpClient http = new() { Timeout = timeout };
        // ToList starts every request now; awaiting a lazy Select would start them one after
        // another.
        List<(string Url, Task<bool> Check)> probes = candidates.Select(url => (url, AnswersAsync(http, url, token))).ToList();

        // Probes are awaited in list order, so an earlier candidate that answers at all beats a
        // later one that answers first.
        foreach ((string url, Task<bool> check) in probes)
        {
            if (await check)
            {
                return url;
            }
        }

        return null;
    }

    /// <summary>
    /// A success status alone is not enough. The body must be a JSON object with uptimeSeconds, so
    /// another web server on that port is not taken for a panel.
    /// </summary>
    public static async Task<bool> AnswersAsync(HttpClient http, string panelUrl, CancellationToken token = default)
    {
        try
        {
            using HttpResponseMessage response = await http.GetAsync(panelUrl.TrimEnd('/') + "/api/status", token);
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }

            using JsonDocument json = JsonDocument.Parse(await response.Content.ReadAsStringAsync(token));
            return json.RootElement.ValueKind == JsonValueKind.Object
                && json.RootElement.TryGetProperty("uptimeSeconds", out _);
        }
        catch (Exception e) when (e is HttpRequestException or OperationCanceledException or JsonException or InvalidOperationException or UriFormatException)
        {
            // The client's timeout surfaces as an OperationCanceledException and counts as no
            // answer.
            return false;
        }
    }

    /// <param name="State">One of the constants above: what the menu entry should do.</param>
    /// <param name="Url">Where it leads, when it leads anywhere.</param>
    /// <param name="Hint">Why there is no link, when there is not one yet.</param>
    internal sealed record Entry(string State, string? Url, string? Hint = null);
}
