using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game.Persistence;

/// <summary>
/// Position is persisted lazily. It changes on every movement packet but is
/// only restored at login, so the database needs "recent enough", not "exact
/// and immediate".
///
/// Durability comes from <see cref="RoleSession.Save"/>, which is checkpointed
/// at every boundary that crosses a channel or role lifetime and writes the
/// current value, not whatever was last submitted.
/// </summary>
public sealed class PositionPersistence : LazyRolePart
{
    private readonly RoleStore _roles;

    public PositionPersistence(RoleStore roles, GameLoop loop,
        Microsoft.Extensions.Logging.ILogger<PositionPersistence> log) : base(loop, roles, log)
    {
        _roles = roles;
        // Position is restored only at login, so losing up to about 5 s of movement between
        // checkpoints is accepted.
        Interval = TimeSpan.FromSeconds(5);
    }

    protected override string RevisionPart => "public_position";
    protected override State Get(GameSession s) => s.PositionPart;
    protected override void Set(GameSession s, State state) => s.PositionPart = state;

    /// <summary>
    /// Only sessions with InstanceId 0 persist position. Positions inside an instance are never
    /// written lazily.
    /// </summary>
    protected override bool Eligible(GameSession s) =>
        s.Role is not null && s.InstanceId == 0;

    protected override Func<long, long, long, Task<bool>> Capture(GameSession s)
    {
        // Values are copied on the loop thread now, so the write sends a consistent snapshot even
        // if the session moves before it runs.
        var position = s.Position;
        var scene = s.SceneEntry;
        var face = s.Face;
        return (role, epoch, revision) =>
            _roles.SavePositionLazyAsync(role, epoch, revision,
                scene, position.X, position.Y, position.Z, face);
    }
}
