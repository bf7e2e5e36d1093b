using LansaNix.Server.Micro;
using MessagePack;
using Microsoft.Extensions.Logging.Abstractions;

namespace LansaNix.Tests.Server.Micro;

public class VelrozoGateTests
{
    /// <summary>
    /// Arguments are MessagePack-encoded, the router is invoked directly, and the reply is decoded
    /// as a map.
    /// </summary>
    private static async Task<Dictionary<object, object>> CallAsync(MicroServiceRouter router, MicroSession session,
        string service, string method, Dictionary<string, object> args) =>
        MessagePackSerializer.Deserialize<Dictionary<object, object>>(
            await router.InvokeAsync(session, service, method, MessagePackSerializer.Serialize(args)));

    /// <summary>
    /// The first item of "Ret" is the success flag.
    /// </summary>
    private static bool Ok(Dictionary<object, object> reply) => (bool)((object[])reply["Ret"])[0];

    [Fact]
    public async Task Bind_signs_the_connection_in_with_the_gate_material_and_rotates_it()
    {
        var auths = new GateAuthRegistry();
        var micro = new MicroSessions(NullLogger<MicroSessions>.Instance);
        var router = new MicroServiceRouter([new VelrozoGateService(auths, micro), new PlatformProxyService()],
            NullLogger<MicroServiceRouter>.Instance);
        var session = new MicroSession(null!, 1);
        // The material is issued for entity-1 and the account alice.
        var material = auths.Issue("entity-1", "alice");

        // Before a bind, only the login calls are served.
        Assert.False(Ok(await CallAsync(router, session, "PlatformProxyService", "sensitiveCheck", [])));
        // Material that the gate did not issue to this entity binds nothing.
        Assert.False(Ok(await CallAsync(router, session, "VelrozoGate", "bind",
            new() { ["EntityId"] = "entity-1", ["Auth"] = new byte[16] })));
        // The right material offered for a different entity is refused as well.
        Assert.False(Ok(await CallAsync(router, session, "VelrozoGate", "bind",
            new() { ["EntityId"] = "entity-2", ["Auth"] = material })));
        Assert.Null(session.Account);

        var bound = await CallAsync(router, session, "VelrozoGate", "bind",
            new() { ["EntityId"] = "entity-1", ["Auth"] = material });
        Assert.True(Ok(bound));
        Assert.Equal("alice", session.Account);
        // The material was spent: the old one no longer verifies, the new one does.
        Assert.Null(auths.Verify("entity-1", material));
        // The reply's NewAuth replaces the spent material for the same entity and account.
        Assert.Equal("alice", auths.Verify("entity-1", (byte[])bound["NewAuth"]));
        Assert.True(Ok(await CallAsync(router, session, "PlatformProxyService", "sensitiveCheck", [])));
    }
}
