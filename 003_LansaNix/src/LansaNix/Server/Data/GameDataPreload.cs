using LansaNix.Server.Data.Config;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Data;

/// <summary>
/// The PreloadGameData option: reads every declared table before the server takes players, and
/// stops start-up when a table's rows do not hold the shapes its view reads.
/// </summary>
public sealed class GameDataPreload(GameData data, ILogger<GameDataPreload> log) : IHostedService
{
    public Task StartAsync(CancellationToken cancellationToken)
    {
        var rows = ConfigTables.All.Sum(table => data.Table(table.Name).Count);
        ConfigValidator.Check(data, ConfigTables.All, strict: false);
        log.LogInformation("Game data preloaded: {Tables} tables, {Rows} rows", ConfigTables.All.Count, rows);
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
