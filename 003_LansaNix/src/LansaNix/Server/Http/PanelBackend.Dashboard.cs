/*
 * Assembles a panel dashboard from stored account and role counts, live metrics and the current
 * role census.
 */
using LansaNix.Panel;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    public async Task<PanelDashboard> DashboardAsync()
    {
        var (accountCount, roleCount) = await _accounts.ReadAsync<(int, int)>(new PanelCountsRead());
        var headline = _metrics.Headline();
        var census = _census.Current;
        // Picks the ten maps holding the most census roles; ties keep first-seen order, and the
        // query runs only when spread into the array below.
        var busiest = census.Roles
            .GroupBy(r => r.Map.SceneEntry)
            .OrderByDescending(g => g.Count())
            .Take(10)
            .Select(g => new PanelMapCount(MapName(g.Key), g.Count()));
        // The two role counts split the census by Loading, so they sum to its total; recovery
        // falls back to zero without owner metrics.
        return new PanelDashboard(
            headline.Phase,
            census.Roles.Count(r => !r.Loading),
            census.Roles.Count(r => r.Loading),
            census.Login,
            headline.Connections,
            accountCount,
            roleCount,
            headline.TicksPerSecond,
            headline.Tick.P50,
            headline.Tick.P99,
            headline.Tick.Max,
            headline.Overruns,
            headline.QueueLength,
            headline.WorkingSetBytes,
            headline.CpuSeconds,
            headline.Gen2Collections,
            headline.Exceptions,
            headline.ErrorLogs,
            headline.Commits,
            _metrics.Owners?.RolesInRecovery ?? 0L,
            [.. busiest]);
    }
}
