using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game.Persistence;

/// <summary>
/// Setting applications are client edits and arrive over minutes, not
/// milliseconds, so the fence here is cross-channel rather than a racing timer:
/// two channels mutate one shared blob and the database must not let an older
/// capture land over a newer one.
/// </summary>
public sealed class SettingsPersistence : LazyRolePart
{
    private readonly RoleStore _roles;

    public SettingsPersistence(RoleStore roles, GameLoop loop,
        Microsoft.Extensions.Logging.ILogger<SettingsPersistence> log) : base(loop, roles, log)
    {
        _roles = roles;
        // Settings change rarely, so a short delay costs little and narrows the window in which an
        // edit exists only in memory.
        Interval = TimeSpan.FromSeconds(1);
    }

    protected override string RevisionPart => "settings";
    protected override State Get(GameSession s) => s.SettingsPart;
    protected override void Set(GameSession s, State state) => s.SettingsPart = state;

    protected override bool Eligible(GameSession s) =>
        s.Role is not null && s.Settings is not null;

    protected override Func<long, long, long, Task<bool>> Capture(GameSession s)
    {
        // Serialized on the loop thread at capture. Later edits to the message cannot change the
        // bytes being written.
        var bytes = s.Settings!.ToByteArray();
        return (role, epoch, revision) =>
            _roles.SaveBlobLazyAsync(role, epoch, revision, "settings", bytes);
    }

    /// <summary>
    /// Hand any pending change to the database without waiting out the delay.
    /// </summary>
    /// <remarks>
    /// This runs from the connection handler after <c>RoleSession.Save</c> and
    /// before release. Unlike position there is no authoritative copy being
    /// rebuilt here - this writes the exact bytes from memory - so the
    /// write must not wait behind the ordinary flush interval or the final
    /// checkpoint loses the value it was asked to save. Going through the tick
    /// instead would leave a small race between it and
    /// <see cref="RoleSession.ReleaseAsync"/> that could overwrite a fresh
    /// owner's copy.
    /// </remarks>
    public void Flush(GameSession s)
    {
        if (s.Role is not { } role || s.Settings is not { } settings || !IsDirty(s))
        {
            return;
        }

        // A direct save with no epoch or revision fence, followed by marking the current Applied
        // count committed.
        _roles.SaveSettings(role.Id, settings.ToByteArray());
        Persisted(s);
    }
}
