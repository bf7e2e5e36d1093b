/*
 * Holds the request-side types of the panel site. A Route pairs an HTTP method and path segments
 * with an access level and a handler. The handler takes a Call carrying the request context,
 * signed-in account, role, session id, route arguments and client, and returns a Reply. The form
 * records describe the bodies that the ban, unban, credential, password, character and report
 * actions read.
 */
using System.Globalization;
using System.Net;
using Microsoft.AspNetCore.Http;

namespace LansaNix.Panel;

public sealed partial class PanelSite
{
    internal sealed record BanForm(string Reason, int? Hours);
    internal sealed record UnbanForm(string Reason);

    /// <summary>
    /// Accepts only the exact yyyy-MM-dd form and reads it as UTC midnight, so the offset is zero;
    /// a missing or malformed value gives null rather than an error.
    /// </summary>
    private static DateTimeOffset? QueryDay(Call call, string key) =>
        DateTime.TryParseExact(call.Query(key), "yyyy-MM-dd", CultureInfo.InvariantCulture,
            DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var day)
            ? new DateTimeOffset(day, TimeSpan.Zero)
            : null;
    internal sealed record Credentials(string Account, string Password);
    internal sealed record PasswordChange(string Current, string Next);
    internal sealed record CharacterActionForm(
        string Reason,
        long Map,
        float? X,
        float? Z,
        string Name,
        int Item,
        long Count);

    private sealed record Route(
        string Method,
        string[] Segments,
        Access Access,
        Func<Call, Task<Reply>> Handler);

    private readonly record struct Reply(int Status, object? Body)
    {
        public static Reply Ok(object body) => new(StatusCodes.Status200OK, body);
        public static Reply Error(int status, string message) => new(status, new PageError<string>(message));
        /// <summary>
        /// Status 0 matches no HTTP status, so it marks a reply that carries neither a status nor a
        /// body of its own.
        /// </summary>
        public static Reply Sent => new(0, null);
    }

    private sealed class Call(
        HttpContext context, string? account, PanelRole role, string? sessionId,
        string[] args, RequestClient from)
    {
        public HttpContext Context { get; } = context;
        public string? Account { get; } = account;
        public PanelRole Role { get; } = role;
        /// <summary>
        /// Any role other than None counts as admin, so a new role value is treated as admin too.
        /// </summary>
        public bool Admin => Role != PanelRole.None;
        public string? SessionId { get; } = sessionId;
        public string[] Args { get; } = args;

        public RequestClient From { get; } = from;

        public IPAddress? Client => From.Address;

        /// <summary>
        /// The account on a route that signs every caller in.
        /// </summary>
        public string Signed => Account ?? throw new InvalidOperationException(
            "A signed-in route ran without an account.");

        /// <summary>
        /// If the key is repeated, StringValues joins the values with commas into one string.
        /// </summary>
        public string? Query(string key) => Context.Request.Query[key].ToString();

        /// <summary>
        /// NumberStyles.None rejects signs and spaces, so "-3" falls back to 1, while "0" parses
        /// and is clamped up to 1, and 250000 is clamped down to 100000.
        /// </summary>
        public int Page() => int.TryParse(Query("page"), NumberStyles.None,
            CultureInfo.InvariantCulture, out var value) ? Math.Clamp(value, 1, 100000) : 1;
    }

    /// <summary>A support report's outcome and assignment from the admin view.</summary>
    internal sealed record ReportForm(string Status, string Assignee, string Note);
}
