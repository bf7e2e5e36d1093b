/*
 * Immutable records for panel server state; PanelServerState bundles maintenance status, an
 * optional scheduled entry, backup files, the last restore and a flag for hiding staff rankings.
 */
namespace LansaNix.Panel;

public sealed record PanelSchedule(string Kind, int Minutes, string Reason, string? Backup = null);

/// <summary>
/// Version defaults to null, so callers may omit it.
/// </summary>
public sealed record PanelScheduled(string Kind, DateTimeOffset At, string Reason, string By,
    string Backup, string? Version = null);

/// <summary>
/// Since is nullable, so an entry may carry no start time.
/// </summary>
public sealed record PanelMaintenance(bool On, string Note, string By, DateTimeOffset? Since);

public sealed record PanelBackupFile(string Name, long Bytes, DateTimeOffset Created, bool Compressed);

public sealed record PanelServerState(
    PanelMaintenance Maintenance,
    PanelScheduled? Scheduled,
    IReadOnlyList<PanelBackupFile> Backups,
    string? LastRestore,
    bool HideStaffRankings);
