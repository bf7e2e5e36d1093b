namespace LansaNix.Panel;

/// <summary>The paged audit-log window the panel's audit read returns.</summary>
public sealed record PanelAuditPage(IReadOnlyList<PanelAuditEntry> Entries, int Total, int Page, int PageSize);

/// <summary>A ban applied through the console, with how many live sessions it closed.</summary>
public sealed record PanelBanOutcome(bool Found, int Kicked);

/// <summary>One audit-log row shaped for the console view.</summary>
public sealed record PanelAuditEntry(long Id, DateTimeOffset Utc, string Admin, string Action, string Target, string Detail)
{
    /// <summary>The account an action moved, for the entry's link.</summary>
    public PanelAuditTarget Subject => PanelAuditTarget.Of(Action, Target, Detail);
}

/// <summary>The live metrics the dashboard draws.</summary>
public sealed record PanelDashboard(
    string Phase,
    int InWorld,
    int Loading,
    int Login,
    int Connections,
    int Accounts,
    int Characters,
    double TicksPerSecond,
    double TickP50Ms,
    double TickP99Ms,
    double TickMaxMs,
    long Overruns,
    int QueueLength,
    long WorkingSetBytes,
    double CpuSeconds,
    int Gen2Collections,
    long Exceptions,
    long ErrorLogs,
    long DbCommits,
    long RolesInRecovery,
    IReadOnlyList<PanelMapCount> Maps);

/// <summary>How many sessions a map holds.</summary>
public sealed record PanelMapCount(string Map, int Sessions);
