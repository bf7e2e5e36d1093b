using System.Globalization;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Diagnostics;

namespace LansaNix.Server.Game;

/// <summary>
/// `/bug` and `/feedback` in chat: turn what the player is trying to say into something the
/// maintainer can act on. Nothing gets through a proprietary client by itself, and patching the
/// client to include a log would be enormously heavier than what this project does anywhere else;
/// the chat box already exists and the player already knows how to use it, so that is where the
/// report comes from.
///
/// What the server adds:
/// - the occasion (role, level, position, which line they were on),
/// - the last stretch of server log from the same account - which is usually the rest of the story.
///
/// Logged to disk first, always. Whether Discord gets a copy is a separate, best-effort concern,
/// because Discord not being up is no reason to lose a bug report.
/// </summary>
public sealed partial class FeedbackService
{
    /// <summary>
    /// 77013 is OnSubmitFeedbackMsg's id.
    /// </summary>
    public const uint SubmitMsg = 77013;

    /// <summary>
    /// Discord's cap on an embed description.
    /// </summary>
    private const int DiscordDescriptionMax = 4096;

    // Both spellings: "/bug" is what a player reaches for, and "/feedback" is the name of the
    // packet the client uses, so it is what the source trees call the thing.
    private static readonly string[] ChatCommands = ["/bug", "/feedback"];

    /// <summary>
    /// One client for the whole process, shared by every webhook post; the ten-second timeout
    /// bounds how long a fire-and-forget post can linger.
    /// </summary>
    private static readonly HttpClient Discord = new() { Timeout = TimeSpan.FromSeconds(10) };

    private readonly IOptions<ServerOptions> _options;
    private readonly GameData _data;
    private readonly RecentLogBuffer _logs;
    private readonly TimeProvider _clock;
    private readonly ILogger<FeedbackService> _log;
    /// <summary>
    /// Keyed by CollectorKey, compared case-insensitively; entries are only ever added or
    /// overwritten, one per distinct key seen.
    /// </summary>
    private readonly Dictionary<string, DateTimeOffset> _last = new(StringComparer.OrdinalIgnoreCase);

    public FeedbackService(
        IOptions<ServerOptions> options, GameData data, RecentLogBuffer logs, TimeProvider clock,
        ILogger<FeedbackService> log)
    {
        _options = options;
        _data = data;
        _logs = logs;
        _clock = clock;
        _log = log;
        // The store owns the file and its id counter, so one service instance means one writer for
        // the path.
        Store = new FeedbackStore(Path.Combine(options.Value.DataDir, "reports", "feedback.jsonl"));
    }

    public FeedbackStore Store { get; }

    /// <summary>
    /// Is this chat message the feedback command? If so, what is the report.
    ///
    /// The layering is the same as <see cref="GmService"/>: <see cref="ChatService"/> asks this
    /// first, the command is handled and the message is <b>not</b> relayed. A bug report is
    /// addressed to the maintainers, not a broadcast - and an empty `/bug` is answered as its own
    /// thing so that nobody gets three screens of help text for it.
    /// </summary>
    public static bool TryParseChatCommand(string content, out string text)
    {
        text = "";
        // A null message is treated as empty, and leading spaces are allowed before the verb.
        string trimmed = (content ?? "").TrimStart();
        foreach (string verb in ChatCommands)
        {
            if (!trimmed.StartsWith(verb, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }
            // "/bugged in the tutorial" is a sentence, not a command.
            if (trimmed.Length > verb.Length && !char.IsWhiteSpace(trimmed[verb.Length]))
            {
                continue;
            }
            // A bare "/bug" matches here with an empty text, which SubmitAsync answers with the
            // usage hint.
            text = trimmed[verb.Length..].Trim();
            return true;
        }
        return false;
    }

    public async Task<long?> SubmitAsync(GameSession session, string text, string source)
    {
        var role = session.Role;
        FeedbackOptions fb = _options.Value.Feedback;

        // An empty command gets a one-line usage hint rather than an error.
        string clean = Clean(text);
        if (clean.Length == 0)
        {
            session.Chat("Describe the problem after the command, e.g. /bug the quest marker is missing.", source);
            return null;
        }
        // The limit applies to the cleaned text, so stripped control characters do not count
        // against it.
        if (clean.Length > fb.MaxLength)
        {
            session.Chat($"Feedback is limited to {fb.MaxLength} characters (yours is {clean.Length}).", source);
            return null;
        }

        // One report per key within the cooldown, so that a repeated command is not stored twice.
        DateTimeOffset now = _clock.GetUtcNow();
        // A report in cooldown is refused before anything is stored, and the timestamp is taken
        // before the write, so a report whose write then fails still starts the cooldown.
        string key = session.Account ?? "role:" + (role?.Id ?? 0);
        if (_last.TryGetValue(key, out DateTimeOffset last) && now - last < TimeSpan.FromSeconds(fb.CooldownSeconds))
        {
            session.Chat("Your last report is still being read - please wait a moment.", source);
            return null;
        }
        _last[key] = now;

        var report = new FeedbackReport
        {
            Time = now,
            Account = session.Account,
            RoleId = role?.Id ?? 0,
            RoleName = role?.Name,
            Level = role?.Level ?? 0,
            Career = role?.Career ?? 0,
            Scene = session.Scene,
            Map = _data.MapName(session.Scene),
            Instance = session.Instance,
            Line = session.Line,
            X = Round(session.Pose.X),
            Y = Round(session.Pose.Y),
            Z = Round(session.Pose.Z),
            Source = source,
            Text = clean,
            Context = _logs.Tail(session.Account, role?.Id ?? 0),
        };

        long id;
        try
        {
            // The file write and the first-time full read of the store run off the calling thread;
            // Append serialises callers with its own lock.
            id = await Task.Run(() => Store.Append(report));
        }
        catch (Exception error)
        {
            _log.LogError(error, "Could not write feedback report");
            session.Chat("The server could not store your report right now. Please try again later.", source);
            return null;
        }

        // A missing role prints as "?" after an empty name, e.g. "#12 from ?, 3001: text".
        Console.WriteLine($"[feedback] #{id} from {role?.Name}{(role is null ? "?" : $" (Lv{role.Level})")}, {session.Scene}: {clean}");
        session.Chat($"Thanks - report #{id} was sent to the maintainers.", source);

        // Best effort and not awaited, so a slow webhook never holds up this session.
        if (fb.DiscordWebhookUrl is { Length: > 0 } url)
        {
            // The discard is deliberate: PostToDiscordAsync catches its own network and timeout
            // failures, and the player has already been answered.
            _ = PostToDiscordAsync(url, report);
        }
        return id;
    }

    /// <summary>
    /// Best effort: a failure is logged, never surfaced to the player.
    /// </summary>
    private async Task PostToDiscordAsync(string url, FeedbackReport report)
    {
        try
        {
            using var content = new StringContent(DiscordPayload(report), Encoding.UTF8, "application/json");
            using HttpResponseMessage response = await Discord.PostAsync(url, content);
            // A non-success status is only logged; the report is already on disk and is not
            // retried.
            if (!response.IsSuccessStatusCode)
            {
                LogDiscordRefused(report.Id, (int)response.StatusCode);
            }
        }
        catch (Exception error) when (error is HttpRequestException or TaskCanceledException or InvalidOperationException)
        {
            LogDiscordFailed(error, report.Id);
        }
    }

    /// <summary>A Discord embed, as the raw JSON <c>/execute</c> and webhooks both take.</summary>
    internal static string DiscordPayload(FeedbackReport r)
    {
        // Long text is cut to 4093 characters plus "...", exactly 4096, the embed cap.
        string text = r.Text.Length > DiscordDescriptionMax ? r.Text.Substring(0, DiscordDescriptionMax - 3) + "..." : r.Text;
        // The note is 17 characters including its line break, so it is only added while the
        // description stays at or under the cap; an already-cut text never gets it.
        if (r.Truncated && text.Length <= DiscordDescriptionMax - 18)
        {
            text += "\n(text truncated)";
        }

        JsonObject Field(string name, string value) => new()
        {
            ["name"] = name,
            ["value"] = value,
            ["inline"] = true,
        };

        // Only X and Z are shown, rounded to whole units, as a ground position; the culture is
        // fixed so decimals never print with a comma.
        string where = string.Create(CultureInfo.InvariantCulture, $"{r.Map ?? "?"} (scene {r.Scene}{(r.Instance != 0 ? $", instance {r.Instance}" : "")})\n{r.X:F0}, {r.Z:F0}, line {r.Line}");

        var embed = new JsonObject
        {
            ["title"] = $"Report #{r.Id}",
            ["description"] = text,
            ["color"] = 0x3D7BE6,
            ["timestamp"] = r.Time.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture),
            ["fields"] = new JsonArray
            {
                Field("Player", string.Create(CultureInfo.InvariantCulture, $"{r.RoleName ?? "?"} ({r.Account ?? "?"})\nLv {r.Level}, job {r.Career}, role {r.RoleId}")),
                Field("Where", where),
                Field("Source", r.Source.Length == 0 ? "?" : r.Source),
            },
            ["footer"] = new JsonObject
            {
                ["text"] = string.Create(CultureInfo.InvariantCulture, $"{r.Context.Count} log lines in /lansanix/reports?since={r.Id - 1}"),
            },
        };

        var payload = new JsonObject
        {
            // The text is a player's; mentioning "@everyone" in it would be on Discord.
            ["allowed_mentions"] = new JsonObject { ["parse"] = new JsonArray() },
            ["embeds"] = new JsonArray(embed),
        };
        // Serialising through JsonObject escapes quotes and line breaks in player text, so a
        // report cannot break the payload.
        return payload.ToJsonString();
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "Feedback #{Id} could not be posted to Discord")]
    private partial void LogDiscordFailed(Exception error, long id);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Discord refused feedback #{Id} with HTTP {Status}")]
    private partial void LogDiscordRefused(long id, int status);

    /// <summary>
    /// Control characters out, bar line breaks; tabs become spaces.
    /// </summary>
    internal static string Clean(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return "";
        }
        var builder = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            // Line breaks are kept so multi-line reports survive; Format later splits on them.
            if (c == '\n' || !char.IsControl(c))
            {
                builder.Append(c);
            }
            else if (c == '\t')
            {
                builder.Append(' ');
            }
        }
        // Trimming last means a message of only control characters or spaces comes out empty.
        return builder.ToString().Trim();
    }

    private static string? NullIfEmpty(string? s) => string.IsNullOrEmpty(s) ? null : s;

    /// <summary>
    /// One decimal is enough to find a spot again, e.g. 123.456 is stored as 123.5.
    /// </summary>
    private static double Round(float v) => Math.Round(v, 1);
}
