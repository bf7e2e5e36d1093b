using LansaNix.Server.Accounts;

namespace LansaNix.Server.Updates;

/// <summary>
/// Puts the release a swap replaced back in place, from the command line.
/// </summary>
public static class UpdateCli
{
    public static int Rollback(ServerOptions options, TextWriter output)
    {
        // Detection is run afresh, so rollback only works where an install could have happened.
        var hosting = UpdateHosting.Detect(options.Updates, UpdateHosting.Probe.Current());
        var folder = hosting.InstallDir;

        // Without a release folder there is nowhere to restore into.
        if (folder == null)
        {
            output.WriteLine("Rollback refused: this server does not run from a release folder" +
                             (hosting.Problem is not null ? $" ({hosting.Problem})." : "."));
            return 1;
        }

        var paths = new UpdatePaths(options.DataDir);
        try
        {
            // Taken around the restore as well as the read.
            using var _ = RealmLock.Acquire(options.DataDir);
            // Read under the lock, so no update can replace the record between this read and the
            // restore.
            var record = UpdateInstaller.ReadPrevious(paths)
                         ?? throw new UpdateException("No previous version is kept in " + paths.Previous + ".");
            // Worked out before Restore, so the message names the release that was running when
            // rollback began.
            var version = Running();
            UpdateInstaller.Restore(folder, paths, version);

            output.WriteLine($"The files of {record.Version} are back in {folder}; the ones of {version} are kept in {paths.Previous}.");
            // The database is never touched here. The restore command is only suggested when the
            // backup file named in the record still exists.
            if (record.Backup is { } name && File.Exists(Path.Combine(paths.Backups, name)))
            {
                output.WriteLine("The database is unchanged. To go back to the one from before the update (losing what changed since): LansaNix.Server --restore-backup \"" + Path.Combine(paths.Backups, name) + "\"");
            }

            return 0;
        }
        catch (Exception error) when (error is UpdateException or IOException or UnauthorizedAccessException or InvalidOperationException)
        {
            // Only these expected failures become a refusal with exit code 1. Any other exception
            // propagates.
            output.WriteLine("Rollback refused: " + error.Message);
            return 1;
        }
    }

    /// <summary>
    /// What this says it is running, in <c>1.0.36</c> form, for the record of what a rollback
    /// put back rather than for <see cref="ReleaseVersion.CompareTo"/>. Anything it does not
    /// read as a release is written out as it stands.
    /// </summary>
    private static string Running() => ReleaseVersion.TryParse(ReleaseVersion.Running, out var version)
        ? version.ToString()
        : ReleaseVersion.Running;
}
