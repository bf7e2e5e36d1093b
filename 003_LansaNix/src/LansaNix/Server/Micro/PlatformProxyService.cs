using Microsoft.Extensions.Options;
using LansaNix.Server.Game;

namespace LansaNix.Server.Micro;

/// <summary>Answers the Micro <c>ClusterRecommendService</c> with the configured cluster.</summary>
public sealed class ClusterRecommendService(IOptions<ServerOptions> options) : IMicroService
{
    /// <inheritdoc />
    public string Name => "ClusterRecommendService";

    /// <inheritdoc />
    public ValueTask<object?> InvokeAsync(MicroSession session, string method, object? args) =>
        ValueTask.FromResult<object?>(method switch
        {
            "getRecommendCluster" => new Dictionary<string, object?>
            {
                ["Ret"] = MicroServiceRouter.Ret(true),
                ["Cluster"] = options.Value.ClusterId,
            },
            _ => null,
        });
}

/// <summary>Answers the Micro <c>PlatformProxyService</c> locally.</summary>
public sealed class PlatformProxyService : IMicroService
{
    /// <inheritdoc />
    public string Name => "PlatformProxyService";

    /// <inheritdoc />
    public ValueTask<object?> InvokeAsync(MicroSession session, string method, object? args) =>
        ValueTask.FromResult<object?>(method switch
        {
            // The censor check: nothing is ever reported as detected.
            "sensitiveCheck" => new Dictionary<string, object?>
            {
                ["Ret"] = MicroServiceRouter.Ret(true),
                ["Detected"] = false,
            },
            _ => null,
        });
}
