using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game;

namespace LansaNix.Server.Http;

/// <summary>
/// The operations surface (SPEC §10): the console's commands over HTTP, for the
/// supervising app and the operator's browser — GM commands aimed at an online
/// player, stopping the game, reading players' reports back, and the current population.
/// </summary>
public static class OpsEndpoints
{
    public static void Map(WebApplication app)
    {
        // A GM command for an online player. It runs on the game loop, so the
        // console line and the in-game <c>!command</c> have one implementation
        // (SPEC §7.3 / §10).
        app.MapPost("/lansanix/gm", async (
            HttpContext context,
            SessionRegistry sessions,
            GmCommands gm,
            GameLoop loop) =>
        {
            string account = context.Request.Query["account"].ToString();
            using StreamReader reader = new StreamReader(context.Request.Body);
            string line = (await reader.ReadToEndAsync()).Trim();
            // A prefix is added only when missing, so "kick" and "!kick" reach the same command,
            // and an empty body becomes a bare "!".
            if (!line.StartsWith('!'))
            {
                line = "!" + line;
            }
            // The session lookup and the command both run on the game loop, so the session cannot
            // leave between being found and being used.
            return await loop.InvokeAsync<IResult>(async () =>
            {
                GameSession? session = sessions.All()
                    .FirstOrDefault(s => string.Equals(s.Account, account, StringComparison.OrdinalIgnoreCase));
                // A session with no role has no character in the world yet, and a connected
                // account that has not entered a world gets the same answer as an unknown one.
                if (session?.Role is null)
                {
                    return Results.BadRequest("not in game");
                }
                await gm.RunAsync(session, line, true);
                return Results.Ok("done");
            });
        }).RequireOperator();

        // The reports players have sent from the game — a bug report, or a
        // complaint about a player (SPEC §11.6). Read back in order by their key.
        app.MapGet("/lansanix/reports", (HttpContext context, FeedbackService feedback) =>
        {
            IQueryCollection query = context.Request.Query;
            long afterId = 0;
            DateTimeOffset? after = null;
            string since = query["since"].ToString().Trim();
            if (since.Length > 0)
            {
                // NumberStyles.None accepts only plain digits, with no sign or spaces, so a time
                // such as "2024-01-01" never parses as an id and falls through to the time branch.
                if (long.TryParse(since, System.Globalization.NumberStyles.None,
                        System.Globalization.CultureInfo.InvariantCulture, out long id))
                {
                    afterId = id;
                }
                else if (DateTimeOffset.TryParse(since, System.Globalization.CultureInfo.InvariantCulture,
                             System.Globalization.DateTimeStyles.AssumeUniversal, out DateTimeOffset time))
                {
                    after = time;
                }
                else
                {
                    return Results.BadRequest("since: a report id or an ISO-8601 time");
                }
            }
            // A limit that is absent or not a number gives 200, and a parsed value is held to
            // 1..1000, so "0" returns one report and "5000" returns 1000.
            int limit = int.TryParse((string?)query["limit"], out int parsed) ? Math.Clamp(parsed, 1, 1000) : 200;

            var reports = feedback.Store.Read(afterId, after, limit);
            return string.Equals((string?)query["format"], "text", StringComparison.OrdinalIgnoreCase)
                ? Results.Text(FeedbackStore.Format(reports), "text/plain; charset=utf-8")
                : Results.Json(reports, FeedbackStore.Json);
        }).RequireOperator();

        // Stop the game, cleanly — the supervising app's terminate (SPEC §7.1).
        app.MapPost("/lansanix/shutdown", (IHostApplicationLifetime lifetime) =>
        {
            // StopApplication only signals the host to stop, so "stopping" can be sent before
            // shutdown is complete.
            lifetime.StopApplication();
            return Results.Ok("stopping");
        }).RequireOperator();

        // The current population, for the panel — who is here, and where.
        app.MapGet("/lansanix/online", async (SessionRegistry sessions, GameLoop loop) =>
        {
            // The population is copied into an array on the game loop, so the panel never
            // enumerates sessions while the loop is changing them.
            var online = await loop.InvokeAsync(() => Task.FromResult(sessions.All()
                .Select(s => new
                {
                    account = s.Account,
                    role = s.Role?.Name,
                    scene = s.Role is null ? (long?)null : s.SceneEntry,
                    x = s.Position.X,
                    z = s.Position.Z,
                    remote = s.Channel.Remote,
                })
                .ToArray()));
            return Results.Json(online);
        }).RequireOperator();
    }

    /// <summary>
    /// Lets a request through only if it comes from the machine the game runs on
    /// and carries the secret the runtime was launched with (SPEC §7.1, §10);
    /// any other request is answered as if the route did not exist.
    /// <para>
    /// Loopback alone is not the gate: <c>server.host</c> defaults to all
    /// interfaces, so a native game's operations port is reachable from the
    /// machine it plays on even though nothing else is (SPEC §6.2) — a loopback
    /// check by itself opens this surface to any player on that machine. The
    /// secret is the gate there; loopback is what keeps it from being offered to
    /// anyone who is not on that machine at all.
    /// </para>
    /// Every address is refused in either of two cases:
    /// <list type="bullet">
    /// <item>where the request was not addressed to a loopback host;</item>
    /// <item>where it came through a reverse proxy, whose loopback address the
    /// test below would otherwise find in every forwarded request (SPEC §3.2).</item>
    /// </list>
    /// </summary>
    public static TBuilder RequireOperator<TBuilder>(this TBuilder builder)
        where TBuilder : IEndpointConventionBuilder
    {
        return builder.AddEndpointFilter(async (context, next) =>
        {
            OperatorToken token = context.HttpContext.RequestServices.GetRequiredService<OperatorToken>();
            if (!Operator(context.HttpContext, token))
            {
                // A refusal answers 404 rather than 401 or 403, so the route looks the same as one
                // that does not exist.
                return Results.NotFound();
            }
            return await next(context);
        });
    }

    /// <summary>
    /// Whether a request presents something only the control plane holds: the
    /// machine the game runs on and its own secret. Asked of any surface whose
    /// work a stranger could otherwise reach (SPEC §6.2, §10.1).
    /// </summary>
    public static bool Operator(HttpContext context, OperatorToken token)
    {
        var remote = context.Connection.RemoteIpAddress;
        // Each test must hold: a loopback peer alone is not enough, since a forwarded request also
        // arrives from a loopback peer, and the host and forwarding checks catch that case.
        return remote is not null
               && System.Net.IPAddress.IsLoopback(remote)
               && Panel.ClientAddresses.LoopbackHost(context.Request)
               && !Panel.ClientAddresses.IsForwarded(context.Request)
               && token.Matches(context.Request.Headers["X-LansaNix-Operator"].ToString() is { Length: > 0 } presented
                   ? presented
                   : null);
    }
}
