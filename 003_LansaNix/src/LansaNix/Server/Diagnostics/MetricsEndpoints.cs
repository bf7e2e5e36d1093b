namespace LansaNix.Server.Diagnostics;

using LansaNix.Server.Game;
using LansaNix.Server.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

/// <summary>
/// /lansanix/metrics: the one registry's report (<see cref="ServerMetrics.Snapshot"/>) with the
/// session census and the public lines, behind the operator token like the other operations.
/// </summary>
public static class MetricsEndpoints
{
    public static void Map (WebApplication app)
    {
        app.MapGet("/lansanix/metrics", (ServerMetrics metrics, SessionCensus census,
                PublicLineManager publicLines) =>
            Results.Json(metrics.Snapshot(census.Current, publicLines)))
            .RequireOperator();
    }
}
