using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game.Persistence;

/// <summary>
/// Marking a candidate is cross-session: it is written from a completing
/// dispatch while the reporting session is anywhere on the server, so
/// overwriting in memory would corrupt both players rather than one.
/// </summary>
public sealed class WildAfkPersistence : LazyRolePart
{
    private readonly RoleStore _roles;

    public WildAfkPersistence(RoleStore roles, GameLoop loop,
        Microsoft.Extensions.Logging.ILogger<WildAfkPersistence> log) : base(loop, roles, log)
    {
        _roles = roles;
        // The longest delay among the lazy parts. Idle-tracking state tolerates the most
        // staleness.
        Interval = TimeSpan.FromSeconds(30);
    }

    protected override string RevisionPart => "wild_afk";
    protected override State Get(GameSession s) => s.WildAfkPart;
    protected override void Set(GameSession s, State state) => s.WildAfkPart = state;

    protected override bool Eligible(GameSession s) =>
        s.Role is not null && s.WildAfk is not null;

    protected override Func<long, long, long, Task<bool>> Capture(GameSession s)
    {
        // Serialized at capture time so the detached write does not read the live object off the
        // loop thread.
        var bytes = JsonSerializer.SerializeToUtf8Bytes(s.WildAfk);
        return (role, epoch, revision) =>
            _roles.SaveBlobLazyAsync(role, epoch, revision, "wild_afk", bytes);
    }
}
