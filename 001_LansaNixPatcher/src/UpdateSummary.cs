namespace LansaNix.Patcher;

/// <summary>Returned after an update completes.</summary>
public sealed record UpdateSummary(
    string Version,
    int ChangedFiles,
    int DeletedFiles,
    long DownloadedBytes,
    long ReusedBytes);
