namespace LansaNix.Patcher;

/// <summary>Snapshot of the updater's view of one release cycle.</summary>
public sealed record UpdateCheck(
    ChannelInfo Channel,
    LocalState? Installed,
    bool GamePresent)
{
    /// <summary>True when nothing is installed or the local install's manifest SHA differs.</summary>
    public bool UpdateRequired =>
        Installed is null ||
        !string.Equals(Installed.ManifestSha256, Channel.ManifestSha256,
                       StringComparison.OrdinalIgnoreCase);
}
