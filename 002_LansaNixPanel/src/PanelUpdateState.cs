namespace LansaNix.Panel;

/// <summary>What the updates page shows: the running build, how it is hosted, the release check,
/// the newer releases, the job in progress, what is staged, the version kept for a rollback and
/// the recent history.</summary>
public sealed record PanelUpdateState(
    PanelUpdateInstalled Installed,
    PanelUpdateHosting Hosting,
    PanelUpdateCheck Check,
    IReadOnlyList<PanelRelease> Releases,
    PanelRelease? Latest,
    PanelUpdateJob Job,
    PanelStagedUpdate? Staged,
    PanelPreviousVersion? Previous,
    IReadOnlyList<PanelUpdateHistory> History);

/// <summary>A downloaded release waiting to be installed.</summary>
public sealed record PanelStagedUpdate(string Tag, string Version, string Folder, long Bytes, string Sha256, DateTimeOffset Staged);

/// <summary>The version a rollback goes back to, and the database backup taken with it.</summary>
public sealed record PanelPreviousVersion(string Version, DateTimeOffset Saved, string? Backup, long BackupBytes);

/// <summary>One line of the update history.</summary>
public sealed record PanelUpdateHistory(DateTimeOffset Utc, string Kind, string From, string To, string By, string Detail);
