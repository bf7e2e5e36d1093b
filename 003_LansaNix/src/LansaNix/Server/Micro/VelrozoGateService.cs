namespace LansaNix.Server.Micro;

/// <summary>
/// "VelrozoGate" — bind: the game gate's OnGetAuth handed the client the bind material of its
/// entity (<see cref="GateAuthRegistry.Issue"/>); presented here it signs this micro connection in
/// as that account. The material rotates on every bind: the reply carries the next one.
/// </summary>
public sealed class VelrozoGateService(GateAuthRegistry auths, MicroSessions micro) : IMicroService
{
    public string Name => "VelrozoGate";

    public ValueTask<object?> InvokeAsync(MicroSession session, string method, object? args)
    {
        if (method != "bind")
        {
            return ValueTask.FromResult<object?>(null);
        }
        var entity = MicroServiceRouter.MapString(args, "EntityId");
        var auth = args is IDictionary<object, object> map && map.TryGetValue("Auth", out var value)
            ? value as byte[]
            : null;
        // The registry answers only for the material it issued to this entity, so a connection
        // cannot bind to another account's uid.
        var account = entity is null ? null : auths.Verify(entity, auth);
        if (account is null)
        {
            return ValueTask.FromResult<object?>(MicroServiceRouter.Fail("invalid auth"));
        }
        micro.SignIn(session, account);
        return ValueTask.FromResult<object?>(new Dictionary<string, object?>
        {
            ["Ret"] = MicroServiceRouter.Ret(),
            ["NewAuth"] = auths.Refresh(entity!, auth!, account),
        });
    }
}
