/*
 * Hands the world's periodic services to the game loop when the host starts, and does nothing when
 * it stops. StartAsync fetches the loop from the service provider. A local helper then resolves
 * each ticker type in turn and adds it to that loop. The tickers must therefore already be
 * registered in the container when the host starts this service.
 */
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Persistence;
using LansaNix.Server.Voice;
using System.Threading.Channels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace LansaNix.Server;

/// <summary>Registers the world's periodic services as <see cref="IGameTicker"/>s and schedules them on the
/// game loop; they run alongside the <see cref="Deadlines"/> subsystems. Must start after
/// <see cref="Startup"/>, which loads the world the services act on.</summary>
internal sealed class GameLoopTickers(IServiceProvider services) : IHostedService
{
    public Task StartAsync(CancellationToken cancellationToken)
    {
        // The loop fetched here is captured by the local Add helper, so every ticker in the list
        // below goes to this one instance.
        GameLoop loop = services.GetRequiredService<GameLoop>();
        // Registration order is the order the loop ticks them in.
        Add<Deadlines>();
        Add<MonsterService>();
        Add<BuffService>();
        Add<CombatService>();
        Add<SeasonService>();
        Add<MountService>();
        Add<RidingEffects>();
        Add<StealthEffects>();
        Add<PassiveSkills>();
        Add<TeamService>();
        Add<DailyActivityService>();
        Add<TimedEventService>();
        Add<PronteraDefenseService>();
        Add<TimedBattleService>();
        Add<CasualBattleService>();
        Add<FestivalService>();
        Add<RankRewardService>();
        Add<TrainingService>();
        Add<GuildHomeService>();
        Add<GuildCampfireService>();
        Add<GuildHuntingService>();
        Add<GuildChallengeService>();
        Add<DraculaWeddingService>();
        Add<AdventureGroupService>();
        Add<GuildCaravanService>();
        Add<WildAfkService>();
        Add<MvpService>();
        Add<TerritoryWarsService>();
        Add<TerritoryEscortService>();
        Add<GuildLeagueService>();
        Add<WorldCoreService>();
        Add<EmojiService>();
        Add<AchievementService>();
        Add<FirstHeartService>();
        Add<DungeonMatchService>();
        Add<GatheringService>();
        Add<TotemEffects>();
        Add<NightCycleService>();
        Add<PositionPersistence>();
        Add<SettingsPersistence>();
        Add<WildAfkPersistence>();
        Add<SessionCensus>();
        Add<ShopService>();
        Add<ItemBoxService>();
        Add<PowerService>();
        Add<VoiceRooms>();
        Add<GuildVoiceService>();
        Add<TavernService>();
        return Task.CompletedTask;

        // GetRequiredService throws when T is not registered. One missing registration therefore
        // fails host start at that entry, and the tickers listed before it are already added to
        // the loop.
        void Add<T>() where T : IGameTicker =>
            loop.Add(services.GetRequiredService<T>());
    }

    /// <summary>
    /// Stopping removes no tickers. Winding down the loop on host stop is left to
    /// GameLoopQuiesceService's call to Quiesce.
    /// </summary>
    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
