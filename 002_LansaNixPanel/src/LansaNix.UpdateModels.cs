using System;
using System.Collections.Generic;

namespace LansaNix.Panel;

/// <summary>Remote release checked by the updater.</summary>
public sealed record PanelRelease(string Tag, string Version, string Name, DateTimeOffset Published,
    string Notes, string Url, string Asset, long Bytes, bool Digest);

/// <summary>Installed release metadata.</summary>
public sealed record PanelUpdateInstalled(string Version, string Commit, string Platform);

/// <summary>Hosting method, permissions, and manual steps.</summary>
public sealed record PanelUpdateHosting(string Mode, bool CanInstall, bool CanDownload, string Summary,
    string InstallDir, IReadOnlyList<string> Steps);

/// <summary>Automatic release check state.</summary>
public sealed record PanelUpdateCheck(bool Enabled, string Repository, DateTimeOffset? Checked,
    DateTimeOffset? Next, string Error);

/// <summary>Download or install job progress.</summary>
public sealed record PanelUpdateJob(string Phase, string Tag, long Done, long Total, string Message);

/// <summary>Planned update window.</summary>
public sealed record PanelUpdatePlan(int Minutes, string Reason, bool RestoreDatabase = false);
