using LansaNix.Server.Game;
using Microsoft.Extensions.Hosting;

namespace LansaNix.Server;

/// <summary>Ordered shutdown for the single world loop and its durable writers.
/// Hosted services stop innermost-first, so by the time this one stops the
/// listeners already reject new work; the loop then completes its admitted queue,
/// and only after it has quiesced do persistence and the panel database flush.
/// Forcible process death remains possible and leaves an arbitrary durable prefix,
/// not a clean-shutdown barrier.</summary>
internal sealed class GameLoopQuiesceService(GameLoop loop) : IHostedService
{
    public Task StartAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    /// <summary>
    /// Blocks the host's stop until the loop has quiesced; the cancellation token is not consulted,
    /// so a slow drain is not cut short here.
    /// </summary>
    public Task StopAsync(CancellationToken cancellationToken)
    {
        loop.Quiesce();
        return Task.CompletedTask;
    }
}
