using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Messaging;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Diagnostics;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Data;
using LansaNix.Server.Http;
using LansaNix.Server.Maps;
using LansaNix.Server.Micro;
using LansaNix.Server.Updates;
using LansaNix.Server.Net;
using LansaNix.Server.Voice;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace LansaNix.Server;

/// <summary>
/// Assembles the server (docs/05 §2.5 — host CLI): the one thing Program
/// and the integration tests share. Every listener comes from configuration
/// and the machine port-probing, microgate written to server_list.ini, is
/// gone (Program-era behaviour, removed on purpose).
/// </summary>
public static partial class ServerHost
{
    /// <param name="configure">
    /// Applied after LansaNix's own section, for in-process callers (the
    /// integration tests) that must not be configured by a gitignored file
    /// they do not control.
    /// </param>
    public static WebApplication Create(string[] args, Action<ServerOptions>? configure = null,
        TimeProvider? clock = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            // The DLLs' folder, not the shell's cwd (docs/05 §2.5).
            ContentRootPath = AppContext.BaseDirectory,
        });
        // Every listener comes from configuration (LansaNix section,
        // appsettings.json), not the old hardcoded values.
        var options = Resolve(builder.Configuration, configure);
        // Refero's SQLite files are not shareable (§9.16, 0.4 §11.6): two
        // servers on one realm corrupt the save. The panel's Dump-and-restore
        // has to be finished before opening them. Before the DI container:
        // DatabaseRestore's static constructor opens those files.
        DatabaseRestore.ThrowIfUnfinished(options.DataDir);
        // Every default logging provider is dropped so that console output plus the providers
        // registered below are the only sinks; a provider added before this line would be removed
        // too.
        builder.Logging.ClearProviders();
        builder.Logging.AddConsole();
        // The lock is taken inside a factory, so registering it does nothing; it is forced right
        // after Build() so that a second server on the same DataDir fails at startup instead of at
        // first use.
        builder.Services.AddSingleton<RealmLock>(a => RealmLock.Acquire(options.DataDir));
        // DI-injected from here on (Panel-to-DI, 6e §5.5); Load and Record
        // happen in the factory from then.
        builder.Services.AddSingleton(Options.Create(options));
        // Interval-expiry clock (docs/05 §1.2): UtcNow plus the realm's
        // timezone (shutdown #9). The caller's clock stands in for tests —
        // it must keep reporting the caller's zone.
        builder.Services.AddSingleton(clock ?? TimeProvider.System);
        // Staff two-factor defaults to on wherever the server is reachable
        // from other machines.
        options.Panel.RequireAdmin2FA ??= !options.LocalOnly();
        // PanelUrl throws on a bad or clashing panel port, so a misconfigured panel stops Create()
        // here, before anything listens. With the panel off, the port is never checked.
        builder.WebHost.UseUrls(options.Panel.Enabled
            ? [$"http://{options.ListenAddress()}:{options.HttpPort}", PanelUrl(options)]
            : [$"http://{options.ListenAddress()}:{options.HttpPort}"]);
        // The reaper re-stops the connections KestrelServerOptions.Limits do
        // not cover (HTTP/2) (08 §11.4). It must be registered before
        // Build(): the Limits snapshot freezes on the first access to
        // Options, which would freeze this callback along with it.
        var httpConnections = new HttpConnectionReaper();
        // Tracking is added to the endpoint defaults, so every listener, the panel's included,
        // hands its connections to the same reaper that is aborted on ApplicationStopping.
        builder.WebHost.ConfigureKestrel(k => k.ConfigureEndpointDefaults(
            l => l.Use(httpConnections.Track)));
        // Refero preloader (design 0.6 §5.0): optional, only for a packaged
        // Data folder; required for any real Game since CharacterParameter
        // exists in no Refero database.
        if (options.PreloadGameData)
        {
            // Registered only when PreloadGameData is on; otherwise nothing preloads the data.
            builder.Services.AddHostedService<GameDataPreload>();
        }
        // Operational metrics (09 §11.2): one registry, the counters bumped
        // at their events, /lansanix/metrics rendering it — two copies of each
        // number stop agreeing (docs/05 §0.6.12, Maintenance §11).
        builder.Services.AddSingleton<ServerMetrics>();
        // Session census (09 §18): content-free rows for the GM action log,
        // the /lansanix/gm tool's truth for "is that character online".
        builder.Services.AddSingleton<SessionCensus>();
        // The metrics provider is added after ClearProviders, so it survives and sees every log
        // call alongside the console.
        builder.Services.AddSingleton<Microsoft.Extensions.Logging.ILoggerProvider, MetricsLoggerProvider>();
        // The private, bounded feedback evidence buffer, alive only while
        // built-in feedback intake is on.
        builder.Services.AddSingleton<RecentLogBuffer>();
        // With ContextLines at 0 or below, the buffer singleton still exists but is never wired in
        // as a logger provider, so it receives nothing.
        if (options.Feedback.ContextLines > 0)
        {
            // Resolved through the factory so the logger provider and any consumer of
            // RecentLogBuffer share one instance; AddSingleton<ILoggerProvider, RecentLogBuffer>
            // would create a second, separate buffer.
            builder.Services.AddSingleton<Microsoft.Extensions.Logging.ILoggerProvider>(
                sp => sp.GetRequiredService<RecentLogBuffer>());
        }
        // Background logic (docs/05 §2.4): the timers post onto the loop
        // rather than mutating state themselves.
        builder.Services.AddSingleton<GameLoop>();
        // Wall-clock deadlines the loop thread acts on in one step (9b §1.5).
        builder.Services.AddSingleton<Deadlines>();
        // Started before the GameLoop hosted service below, because hosted services start in
        // registration order.
        builder.Services.AddHostedService<GameLoopTickers>();
        // The factory hands the host the same GameLoop singleton that the rest of the code
        // resolves; AddHostedService<GameLoop>() would run a second, separate loop.
        builder.Services.AddHostedService(sp => sp.GetRequiredService<GameLoop>());
        // Each persistence file has one owner, not one per service. Two
        // FileSystemWatchers on the same directory is a rule break, not an
        // optimisation — 6d removed it. Only the owner's files are its own.
        builder.Services.AddSingleton<AccountStore>();
        builder.Services.AddSingleton<RoleStore>();
        builder.Services.AddSingleton<OwnerRegistry>();
        builder.Services.AddSingleton<RoleHandover>();
        builder.Services.AddSingleton<AuctionStore>();
        builder.Services.AddSingleton<GuildStore>();
        builder.Services.AddSingleton<ItemStore>();
        builder.Services.AddSingleton<CharacterService>();
        builder.Services.AddSingleton<SkillService>();
        builder.Services.AddSingleton<FunctionService>();
        builder.Services.AddSingleton<ReconstructedDungeons>();
        builder.Services.AddSingleton<MonsterService>();
        builder.Services.AddSingleton<PublicLineManager>();
        builder.Services.AddSingleton<BuffService>();
        builder.Services.AddSingleton<CombatService>();
        builder.Services.AddSingleton<RewardService>();
        builder.Services.AddSingleton<TaskService>();
        builder.Services.AddSingleton<AwardService>();
        builder.Services.AddSingleton<DailyActivityService>();
        builder.Services.AddSingleton<TestingSwitches>();
        builder.Services.AddSingleton<ActivityClock>();
        builder.Services.AddSingleton<NewActivityService>();
        builder.Services.AddSingleton<TimedEventService>();
        builder.Services.AddSingleton<TimedTodoSchedule>();
        builder.Services.AddSingleton<PronteraDefenseService>();
        builder.Services.AddSingleton<TimedBattleService>();
        builder.Services.AddSingleton<DungeonMatchService>();
        builder.Services.AddSingleton<FestivalService>();
        builder.Services.AddSingleton<RankRewardService>();
        builder.Services.AddSingleton<TrainingService>();
        builder.Services.AddSingleton<LotteryService>();
        builder.Services.AddSingleton<GuildHomeService>();
        builder.Services.AddSingleton<GuildCampfireService>();
        builder.Services.AddSingleton<GuildHuntingService>();
        builder.Services.AddSingleton<GuildChallengeStore>();
        builder.Services.AddSingleton<GuildChallengeService>();
        builder.Services.AddSingleton<DraculaWeddingService>();
        builder.Services.AddSingleton<WildAfkService>();
        builder.Services.AddSingleton<LifeJobService>();
        builder.Services.AddSingleton<GatheringService>();
        builder.Services.AddSingleton<GuideService>();
        builder.Services.AddSingleton<EmojiService>();
        builder.Services.AddSingleton<PersonalService>();
        builder.Services.AddSingleton<SocialOutfitService>();
        builder.Services.AddSingleton<AchievementService>();
        builder.Services.AddSingleton<TeamService>();
        builder.Services.AddSingleton<MvpService>();
        builder.Services.AddSingleton<CardService>();
        builder.Services.AddSingleton<CardEffects>();
        builder.Services.AddSingleton<TalentProcs>();
        builder.Services.AddSingleton<PassiveSkills>();
        builder.Services.AddSingleton<RidingEffects>();
        builder.Services.AddSingleton<StealthEffects>();
        builder.Services.AddSingleton<SeasonService>();
        builder.Services.AddSingleton<SeasonPageService>();
        builder.Services.AddSingleton<SeasonRefineService>();
        builder.Services.AddSingleton<SeasonTalentService>();
        builder.Services.AddSingleton<ShopService>();
        builder.Services.AddSingleton<ItemBoxService>();
        builder.Services.AddSingleton<MountService>();
        builder.Services.AddSingleton<CareerSpecialService>();
        builder.Services.AddSingleton<WardrobeService>();
        builder.Services.AddSingleton<TotemEffects>();
        builder.Services.AddSingleton<NightCycleService>();
        builder.Services.AddSingleton<TotemService>();
        builder.Services.AddSingleton<GenreService>();
        builder.Services.AddSingleton<PowerService>();
        builder.Services.AddSingleton<MailService>();
        builder.Services.AddSingleton<AuctionService>();
        // The auction's summaries are gold (0.3 §17.5, 9c §21). Its
        // front-page count — what settles the Auction To-Dos (design 0.5
        // §25.10) — is presentation: the loop's tick, belonging to no service.
        builder.Services.AddHostedService(sp => sp.GetRequiredService<AuctionService>());
        builder.Services.AddSingleton<MarketStore>();
        builder.Services.AddSingleton<TradeService>();
        builder.Services.AddSingleton<StallsService>();
        builder.Services.AddSingleton<GuildService>();
        builder.Services.AddSingleton<GuildVoiceService>();
        builder.Services.AddSingleton<TavernService>();
        builder.Services.AddSingleton<AdventureGroupStore>();
        builder.Services.AddSingleton<AdventureGroupService>();
        builder.Services.AddSingleton<GuildCaravanService>();
        builder.Services.AddSingleton<EmblemService>();
        builder.Services.AddSingleton<EquipmentService>();
        builder.Services.AddSingleton<InstanceService>();
        builder.Services.AddSingleton<DungeonCatalog>();
        builder.Services.AddSingleton<DungeonObligationStore>();
        builder.Services.AddSingleton<PraiseService>();
        builder.Services.AddSingleton<CasualBattleService>();
        builder.Services.AddSingleton<DungeonService>();
        builder.Services.AddSingleton<TerritoryWarsClock>();
        builder.Services.AddSingleton<TerritoryWarsService>();
        builder.Services.AddSingleton<TerritoryEscortService>();
        builder.Services.AddSingleton<GuildLeagueCalendar>();
        builder.Services.AddSingleton<GuildLeagueService>();
        builder.Services.AddSingleton<TowerService>();
        builder.Services.AddSingleton<ValhallaService>();
        builder.Services.AddSingleton<MonsterHuntService>();
        builder.Services.AddSingleton<GrowthClassService>();
        builder.Services.AddSingleton<ParagonService>();
        builder.Services.AddSingleton<FlyingDragonService>();
        builder.Services.AddSingleton<TitleService>();
        builder.Services.AddSingleton<FirstHeartService>();
        builder.Services.AddSingleton<AppraisalService>();
        builder.Services.AddSingleton<EnchantService>();
        builder.Services.AddSingleton<PetFollowerService>();
        builder.Services.AddSingleton<PetService>();
        builder.Services.AddSingleton<TrafficLog>();
        builder.Services.AddSingleton<MsgCatalog>();
        // BEFORE the world: World's constructor wires its own notifier to
        // this service, and one registration must be the same instance the
        // notifier calls into (9d §2.4).
        builder.Services.AddSingleton<IAoiSink, GameAoiSink>();
        // World depends on the IAoiSink registration above and resolves it when it is first built.
        builder.Services.AddSingleton<World>();
        builder.Services.AddSingleton<WorldData>();
        builder.Services.AddSingleton<SceneService>();
        builder.Services.AddSingleton<WorldEffectsService>();
        builder.Services.AddSingleton<WorldCoreService>();
        builder.Services.AddSingleton<WorldCommonService>();
        builder.Services.AddSingleton<WorldInteractionService>();
        builder.Services.AddSingleton<FriendExtraService>();
        builder.Services.AddSingleton<ChatService>();
        builder.Services.AddSingleton<ChatFloodGuard>();
        builder.Services.AddSingleton<FeedbackService>();
        builder.Services.AddSingleton<GmCommands>();
        builder.Services.AddSingleton<GameData>();
        builder.Services.AddSingleton<SessionRegistry>();
        builder.Services.AddSingleton<GateAuthRegistry>();
        builder.Services.AddSingleton<ReconnectService>();
        builder.Services.AddSingleton<VoiceTicketRegistry>();
        builder.Services.AddSingleton<VoiceRooms>();
        // The voice gate is only hosted when a port above 0 is configured; the ticket and room
        // services stay registered either way.
        if (options.Voice.Port > 0)
        {
            builder.Services.AddHostedService<VoiceGateServer>();
        }
        builder.Services.AddSingleton<DatabaseBackup>();
        // Backup, cheat monitor and receipt retention each run as the same singleton that other
        // services inject, through the factory form.
        builder.Services.AddHostedService(sp => sp.GetRequiredService<DatabaseBackup>());
        builder.Services.AddSingleton<CheatMonitor>();
        builder.Services.AddHostedService(sp => sp.GetRequiredService<CheatMonitor>());
        builder.Services.AddSingleton<ReceiptRetention>();
        builder.Services.AddHostedService(sp => sp.GetRequiredService<ReceiptRetention>());
        builder.Services.AddSingleton<Game.Persistence.PositionPersistence>();
        builder.Services.AddSingleton<Game.Persistence.SettingsPersistence>();
        builder.Services.AddSingleton<Game.Persistence.WildAfkPersistence>();
        builder.Services.AddSingleton<RoleSystems>();
        builder.Services.AddSingleton<RoleSessionService>();
        builder.Services.AddSingleton<IMessageModule, CoreMessages>();
        builder.Services.AddSingleton<IMessageModule, WorldMessages>();
        builder.Services.AddSingleton<IMessageModule, EconomyMessages>();
        builder.Services.AddSingleton<IMessageModule, CharacterMessages>();
        builder.Services.AddSingleton<IMessageModule, SocialMessages>();
        builder.Services.AddSingleton<IMessageModule, ActivitiesMessages>();
        builder.Services.AddSingleton<IMessageModule, AdventureGroupMessages>();
        builder.Services.AddSingleton<IMessageModule, VoiceTicketService>();
        // Factory forms keep each message module the same instance as its concrete singleton, so
        // state changed through either path is shared.
        builder.Services.AddSingleton<IMessageModule>(sp => sp.GetRequiredService<GuildVoiceService>());
        builder.Services.AddSingleton<IMessageModule>(sp => sp.GetRequiredService<TavernService>());
        builder.Services.AddSingleton<GameMessageHandler>();
        // One persisted key across restarts, or every held Cabinet code dies
        // at each restart (design 0.7 §3.6).
        builder.Services.AddSingleton<GateCrypto>(sp => GateCrypto.LoadOrCreate(
            options.DataDir, sp.GetRequiredService<ILogger<GateCrypto>>()));
        // The realm password for the privileged HTTP endpoints (ops,
        // metrics, the GM panel) — one persisted value across restarts.
        builder.Services.AddSingleton(
            _ => OperatorToken.LoadOrCreate(options.DataDir, options.OperatorToken));
        builder.Services.AddSingleton<IMicroService, LoginService>();
        builder.Services.AddSingleton<IMicroService, ClusterRecommendService>();
        builder.Services.AddSingleton<IMicroService, VelrozoGateService>();
        builder.Services.AddSingleton<IMicroService, PlatformProxyService>();
        builder.Services.AddSingleton<SocialOwnerCache>();
        builder.Services.AddSingleton<IMicroService, UserDataService>();
        builder.Services.AddSingleton<MicroSessions>();
        builder.Services.AddSingleton<FriendStore>();
        builder.Services.AddSingleton<FriendService>();
        // FriendService, MailService and RankService serve both as concrete singletons and as
        // micro services; the factory keeps one instance per type.
        builder.Services.AddSingleton<IMicroService>(sp => sp.GetRequiredService<FriendService>());
        builder.Services.AddSingleton<IMicroService, NameService>();
        builder.Services.AddSingleton<IMicroService, PartyService>();
        builder.Services.AddSingleton<IMicroService>(sp => sp.GetRequiredService<MailService>());
        builder.Services.AddSingleton<RankService>();
        builder.Services.AddSingleton<IMicroService>(sp => sp.GetRequiredService<RankService>());
        builder.Services.AddSingleton<MicroServiceRouter>();
        builder.Services.AddHostedService<MicroGateServer>();
        builder.Services.AddHostedService<GameGateServer>();
        builder.Services.AddHostedService<GameLoopQuiesceService>();
        builder.Services.AddHostedService<ReconnectShutdownService>();
        // Web panel (07 §18.2.1; Panel arc): behind the registration
        // setting, with its own listener.
        builder.Services.AddSingleton<CredentialLimiter>();
        // The same Panel options object is registered, so the RequireAdmin2FA default set above is
        // visible to everything that injects it.
        builder.Services.AddSingleton(options.Panel);
        builder.Services.AddSingleton<PanelBackend>();
        builder.Services.AddSingleton<IPanelBackend>(sp => sp.GetRequiredService<PanelBackend>());
        builder.Services.AddSingleton<IPanelAdminTools, PanelAdminTools>();
        builder.Services.AddSingleton<StaffRoles>();
        builder.Services.AddSingleton<MaintenanceMode>();
        builder.Services.AddSingleton<PanelOperations>();
        builder.Services.AddSingleton<IPanelOperations>(sp => sp.GetRequiredService<PanelOperations>());
        builder.Services.AddSingleton<UpdateManager>();
        builder.Services.AddSingleton<IPanelUpdates>(sp => sp.GetRequiredService<UpdateManager>());
        // UpdateManager is at once the panel's update interface and a hosted service, both through
        // the one singleton.
        builder.Services.AddHostedService(sp => sp.GetRequiredService<UpdateManager>());
        builder.Services.AddSingleton<PanelSite>();
        // 0.6.82: the Panel-to-DI rules the original host started without.
        builder.Services.AddSingleton<GiftCodeLimiter>();
        builder.Services.AddSingleton<GiftCodeService>();

        // No service can be registered after Build(); everything below only resolves and wires the
        // built singletons.
        var app = builder.Build();
        // On shutdown, connections still open are aborted after HttpConnectionReaper.Grace, so a
        // stuck HTTP/2 client cannot hold the stop open.
        app.Lifetime.ApplicationStopping.Register(
            () => httpConnections.AbortAfter(HttpConnectionReaper.Grace));
        // DI ownership (docs/05 §2.5): both were used as ambient statics
        // before, which made the DI container a stub.
        _ = app.Services.GetRequiredService<RealmLock>();
        _ = app.Services.GetRequiredService<OperatorToken>();
        // Ownership transfer lands on the loop thread, where session fields
        // are legal (6e §7). The reservation's expiry declares what a torn
        // transfer does with the role; Cancel and the crash message clear the
        // marker themselves (15-ownership-protocol §4.5).
        app.Services.GetRequiredService<RoleHandover>().Configure(
            s => app.Services.GetRequiredService<RoleSessionService>().CleanupRoleAsync(s),
            s => app.Services.GetRequiredService<RoleSessionService>().CleanupReservation(s));
        // Set by property after Build() rather than injected, so metrics read no owners until this
        // line has run.
        app.Services.GetRequiredService<ServerMetrics>().Owners = app.Services.GetRequiredService<OwnerRegistry>();
        if (options.Panel.Enabled)
        {
            // Map runs only with the panel on, matching the panel listener added to the URLs
            // above.
            PanelSite.Map(app, options.Panel.Port);
        }
        // Mount changes push into buffs through the event list; the two services do not reference
        // each other.
        app.Services.GetRequiredService<MountService>().Changed.Add(
            app.Services.GetRequiredService<BuffService>().MountsChangedAsync);
        app.Services.GetRequiredService<CharacterService>().ExpCredited.Add(
            app.Services.GetRequiredService<CheatMonitor>().ExpGained);
        // Not clock-shaped: the receipt window is its own loop pass count and
        // the persisted purge mark, both of which live on the loop.
        var statsLoop = app.Services.GetRequiredService<GameLoop>();
        var character = app.Services.GetRequiredService<CharacterService>();
        // The lambdas read the loop's serials at each call, so CharacterService always sees the
        // current values rather than a copy taken at startup.
        character.WorkSerial = () => statsLoop.WorkSerial;
        character.TickSerial = () => statsLoop.TickSerial;
        // One space for every group of one realm (6c §27.4).
        app.Services.GetRequiredService<ChatService>().TeamChannelAllowed =
            app.Services.GetRequiredService<TeamService>().ChannelAllowed;
        // Diagnostics: one line per POST so a stalled client is visible
        // between the Game lines. Debug-only, so production HTTP volume
        // (login polls, music attaches) costs nothing there (S0.4 head-ban).
        // The GameLoop gate stays unconditional: a load-balancer probe
        // must see 503 even when the server keeps Warning.
        app.Use(async (context, next) =>
        {
            // Any POST is refused with 503 while the loop is not in its Running phase, before
            // logging and before any endpoint; other methods pass through. A probe therefore sees
            // 503 both during startup and during shutdown.
            if (HttpMethods.IsPost(context.Request.Method) &&
                app.Services.GetRequiredService<GameLoop>().Phase !=
                GameLoopPhase.Accepting)
            {
                context.Response.StatusCode = StatusCodes.Status503ServiceUnavailable;
                // Returning without calling next ends the request here; no later middleware or
                // endpoint runs.
                return;
            }
            // The guard skips the logging call entirely when Debug is off, so no arguments are
            // formatted per request.
            if (app.Logger.IsEnabled(LogLevel.Debug))
            {
                app.Logger.LogDebug("HTTP {Method} {Path}{Query}", context.Request.Method,
                    context.Request.Path, context.Request.QueryString);
            }
            await next();
        });
        // These endpoint groups are mapped after the middleware above, so the POST gate applies to
        // all of them.
        LansaNix.Server.Http.SdkEndpoints.Map(app);
        LansaNix.Server.Http.GiftCodeEndpoints.Map(app);
        LansaNix.Server.Diagnostics.MetricsEndpoints.Map(app);
        LansaNix.Server.Http.OpsEndpoints.Map(app);
        LansaNix.Server.Http.AccountEndpoints.Map(app);
        // Where the web panel lives (design 0.2 head-ban: the console is
        // not the GM surface). Clients call this before /lansanix/login, so
        // the address points at the real router, public network included.
        app.MapGet("/lansanix/panel", (IOptions<ServerOptions> options) =>
        {
            // Reads options through DI at request time; the handler's parameter hides the outer
            // options variable.
            var panel = options.Value.Panel;
            // Panel off, or no panel section at all, answers 404 rather than an empty URL.
            if (panel is null || !panel.Enabled)
            {
                return Results.NotFound();
            }
            // The configured address, not PublicHost: the Host header is
            // client-chosen, so a public echo would hand a redirect off-site.
            if (panel.PublicUrl is not { Length: > 0 } url ||
                !Uri.TryCreate(url, UriKind.Absolute, out var uri) ||
                uri.Scheme is not ("http" or "https"))
            {
                return Results.NotFound();
            }
            // Uri.ToString adds a trailing slash to a bare host, and TrimEnd removes it, so the
            // client always gets the address without a closing slash.
            return Results.Json(new { url = uri.ToString().TrimEnd('/') });
        });
        // The status page's players figure (0.6.82): "online connections",
        // authenticated or not. No name list, so no Share settings.
        app.MapGet("/lansanix/status", (SessionCensus census) => Results.Json(new
        {
            ok = true,
            onlineCount = census.Current.Roles.Count,
        }));
        // Anything no endpoint matched lands here: logged at Debug only, then 404.
        app.MapFallback((HttpContext c) =>
        {
            if (app.Logger.IsEnabled(LogLevel.Debug))
            {
                app.Logger.LogDebug("HTTP unhandled {Method} {Path}", c.Request.Method,
                    c.Request.Path);
            }
            // Always 404, whatever the method or path.
            return Results.NotFound();
        });
        // These services are resolved only for their construction, and the result is discarded, so
        // whatever their constructors set up happens at startup rather than at first use.
        app.Services.GetRequiredService<RewardService>();
        app.Services.GetRequiredService<TaskService>();
        app.Services.GetRequiredService<DailyActivityService>();
        app.Services.GetRequiredService<NewActivityService>();
        app.Services.GetRequiredService<TimedEventService>();
        app.Services.GetRequiredService<PronteraDefenseService>();
        // Kept in locals because the PvP handlers below capture them.
        var timedBattles = app.Services.GetRequiredService<TimedBattleService>();
        var casual = app.Services.GetRequiredService<CasualBattleService>();
        // Training Ground (design 0.7 §12.14). These two hostility systems
        // compose on ONE PvP seam (9d M1): either live match fights, and
        // both kill grants run — timed or casual, the match decides. Without
        // this, Vicious Furballs could never be won and Weapons Practice (the
        // 0.4 hook) stayed a stub.
        app.Services.GetRequiredService<CombatService>().SetEventPvPHandlers(
            (a, b) => timedBattles.CanFight(a, b) || casual.CanFight(a, b),
            async (killer, victim) =>
            {
                // Both kill handlers run for every PvP kill, timed first, each awaited in turn; an
                // exception from the timed one skips the casual one.
                await timedBattles.PlayerKilledAsync(killer, victim);
                await casual.PlayerKilledAsync(killer, victim);
            });
        // Super Novice Exp (design 0.7 §12.7/§13.11 →10.12): a timed event's
        // own Exp rate. The formulas ask at their call sites; only AFTER the
        // 0.6 gate, which keeps limit-break rates in charge.
        app.Services.GetRequiredService<FestivalService>();
        app.Services.GetRequiredService<TrainingService>();
        app.Services.GetRequiredService<GuildHomeService>();
        app.Services.GetRequiredService<GuildCampfireService>();
        app.Services.GetRequiredService<GuildHuntingService>();
        app.Services.GetRequiredService<GuildChallengeService>();
        app.Services.GetRequiredService<DraculaWeddingService>();
        app.Services.GetRequiredService<AdventureGroupService>();
        app.Services.GetRequiredService<GuildCaravanService>();
        app.Services.GetRequiredService<WildAfkService>();
        app.Services.GetRequiredService<TeamService>();
        app.Services.GetRequiredService<MvpService>();
        var territory = app.Services.GetRequiredService<TerritoryWarsService>();
        var escort = app.Services.GetRequiredService<TerritoryEscortService>();
        // Territory and escort each read the other through delegates assigned here, after both
        // exist, rather than through their constructors.
        escort.OwnerOf = territory.OwnerOf;
        escort.GuildPoint = territory.GuildPoint;
        territory.GuildEscortScore = (guild, round) =>
            escort.GetGuildEscortScore(guild, round);
        var ranks = app.Services.GetRequiredService<RankService>();
        // The rank id is passed as it stands; the lookup runs each time the delegate is called.
        territory.GloryBoardRank = role => ranks.RankOfAsync(2102, role);
        // GUILDDATA_1 reads (3b §11): the held displays' backward reads.
        app.Services.GetRequiredService<GuildService>().ItemDataOf =
            escort.GuildItems;
        var questTasks = app.Services.GetRequiredService<TaskService>();
        var league = app.Services.GetRequiredService<GuildLeagueService>();
        var partyTeams = app.Services.GetRequiredService<TeamService>();
        var combat = app.Services.GetRequiredService<CombatService>();
        // Same party needs both sessions to have a role and both to share one team id; a team id
        // of 0 counts as no team, so two players without a team are never treated as partied.
        combat.SameParty = (x, y) => x.Role is { } a && y.Role is { } b &&
            partyTeams.TeamOf(a.Id).Item1 is long team && team != 0 &&
            partyTeams.TeamOf(b.Id).Item1 == team;
        // Hostile if any one of the four systems says so.
        combat.PlayerHostile = (a, b) =>
            territory.Hostile(a, b) || escort.Hostile(a, b) || territory.WorldHostile(a, b) ||
            league.Hostile(a, b);
        // Unlike hostility, a monster target needs all three systems to agree; any single one can
        // veto the hit.
        combat.MonsterTargetAllowed = (s, m) =>
            territory.CanHitObjective(s, m) && escort.CanHitCart(s, m) && league.CanHit(s, m);
        // Resolved only for their construction, like the services above.
        app.Services.GetRequiredService<WorldEffectsService>();
        app.Services.GetRequiredService<WorldCoreService>();
        app.Services.GetRequiredService<WorldInteractionService>();
        // Passives re-apply on level-up, on farm changes and on the map —
        // the same laws as every other effect (officialcapture c_Skill.md).
        app.Services.GetRequiredService<SkillService>().Learned.Add(
            app.Services.GetRequiredService<CharacterService>().NotifyCareerCapacityAsync);
        // Quest completion feeds the achievement tree too (design 0.7 §7.9).
        app.Services.GetRequiredService<DungeonService>().Completed.Add(
            (s, scene, _) => questTasks.OnDungeonClearedAsync(s, scene));
        // One family, one count: the current value, recomputed at read time
        // (docs/05 §3.6.6) — the Clear Playing Cards Quest card counts too.
        app.Services.GetRequiredService<TotemService>().Combined.Add(
            questTasks.OnTotemCombined);
        // Two handlers hang on MultiBossCleared; the second, for Connect Boss, is added further
        // down.
        app.Services.GetRequiredService<DungeonService>().MultiBossCleared.Add(
            questTasks.OnTenBossClearedAsync);
        app.Services.GetRequiredService<GuildChallengeService>().Participated.Add(
            questTasks.OnGveJoined);
        // MatchCommitted also gets OnGuildLeagueFought further down; each commit reaches both.
        league.MatchCommitted.Add(questTasks.OnGuildLeagueMatch);
        // SiegeSettled carries two handlers, this one and the Royal City occurrence below.
        territory.SiegeSettled.Add(questTasks.OnSiegeSettled);
        // The contribution board's standing counts too (0.5 §25.11):
        // 0.6.86 parity, shared board across Castle, W.O.E. and Siege.
        questTasks.BattleMeritPoints = territory.GloryPoints;
        // Faction Achievement (design 0.7 §25.7, implemented 0.6.95):
        // the finished campaign reads the camp the battle chose, and the
        // guild trigger the guild members' present contribution. The
        // petition is the only way a campaign is counted (officialLive pcap).
        questTasks.FactionCamp = territory.WorldCampOf;
        questTasks.FactionRivals = territory.WorldRivals;
        territory.CampChanged.Add(questTasks.OnFactionCampChanged);
        territory.CrystalCollected.Add(questTasks.OnFactionCrystalCollected);
        questTasks.FactionGuildAward = app.Services
            .GetRequiredService<GuildCaravanService>().PayFactionAward;
        // Royal City: one guild-event occurrence (design 0.7 §25.11).
        territory.SiegeSettled.Add(
            (role, _, _) => questTasks.OnGuildEventJoined(role, TaskService.GuildEvent.RoyalCity));
        // A science role is a guild member and the points accrue to the
        // guild (design 0.7 §25.14, officialLegacy CONV_DUAL_07.lua).
        territory.BattleSettled.Add(questTasks.OnTerritoryBattleSettled);
        // BattleSettled fires both the settlement handler above and this war-score handler.
        territory.BattleSettled.Add(
            (role, _) => questTasks.OnGuildWarScored(role));
        questTasks.GuildWarPoints = territory.GuildWarPoints;
        // Dungeon runs on a defended fortress count for the guild too (0.5 §25.2).
        app.Services.GetRequiredService<DungeonService>().RunTracked.Add(
            questTasks.OnDungeonRun);
        // Dungeon runs and siege tracking feed the same OnDungeonRun handler.
        territory.SiegeTracked.Add(questTasks.OnDungeonRun);
        questTasks.DungeonRunValue = territory.SiegeTrackerValue;
        // Escort Supporter: one occurrence per participating member.
        escort.CartStarted.Add(s =>
            questTasks.OnGuildEventJoined(s, TaskService.GuildEvent.Escort));
        // Raise an Echo: the emblem's current grade, counted at read
        // time (0.7 §25.16), evaluated after the commit.
        app.Services.GetRequiredService<EmblemService>().Upgraded.Add(
            questTasks.OnEchoUpgraded);
        // Climb the Tower of Time (0.5 §12.12): a loss counts the score
        // reached so far against the floors; the floor is the current value.
        app.Services.GetRequiredService<TowerService>().Settled.Add(
            questTasks.OnTowerSettled);
        // Clear the Dummy Challenge: every settled challenge, win or lose.
        app.Services.GetRequiredService<TrainingService>().ChallengeSettled.Add(
            questTasks.OnDummyChallengeSettled);
        // Be Cool: the like panel's count is the relation row's, so a
        // fourth service per like would have had to find and bump it.
        app.Services.GetRequiredService<PersonalService>().Upvoted.Add(
            questTasks.OnProfileLiked);
        // Bonfire Snitch (officialLegacy CONV_LCC_0610_0023.lua) and the
        // campfire's member/leader rows (officialLegacy GuildQuest.lua).
        app.Services.GetRequiredService<GuildCampfireService>().Joined.Add(
            questTasks.OnCampfireJoined);
        // OnStateChanged is also reached from RideChanged below; both events trigger the same
        // recompute.
        app.Services.GetRequiredService<GuildService>().MembershipChanged.Add(
            questTasks.OnStateChanged);
        // Favorite Things (design 0.7 §25.27): one occurrence per Exchange
        // purchase. Every affordable purchase counts (0.6.80, video
        // 10072): probes at 80,000 and 50,000 then 30,000 step by step.
        app.Services.GetRequiredService<TradeService>().Bought.Add(
            questTasks.OnExchangeBought);
        // Commencing: one occurrence per auction bid (06-closeout §16.7).
        app.Services.GetRequiredService<AuctionService>().GuildBid.Add(
            questTasks.OnGuildAuctionBid);
        // 0.6.83: only a campfire VOTE counts (CONV_LCC_0610_0023 calls
        // result 6), not the vote that lit it — `Joined` does not say which.
        app.Services.GetRequiredService<GuildCampfireService>().Joined.Add(
            questTasks.OnBonfireJoined);
        league.MatchCommitted.Add(questTasks.OnGuildLeagueFought);
        app.Services.GetRequiredService<ChatService>().TextSent.Add(
            questTasks.OnChatSent);
        // Latte Riding Course: a ride change after the login set primed.
        app.Services.GetRequiredService<MountService>().RideChanged.Add(
            s =>
            {
                questTasks.OnStateChanged(s);
                return Task.CompletedTask;
            });
        // Guild voice room membership and the moderation right track the
        // guild (design 0.7 §37.4/§37.5).
        app.Services.GetRequiredService<GuildService>().MembershipChanged.Add(
            app.Services.GetRequiredService<GuildVoiceService>().OnMembershipChanged);
        // The reshow is posted to the loop rather than run in the event handler, so World is only
        // touched on the loop thread.
        app.Services.GetRequiredService<GuildService>().GuildIdChanged.Add(
            s => app.Services.GetRequiredService<GameLoop>().Post(() =>
                app.Services.GetRequiredService<World>().ReshowPlayerAsync(s)));
        app.Services.GetRequiredService<GuildService>().RightsChanged.Add(
            app.Services.GetRequiredService<GuildVoiceService>().OnRightsChanged);
        var achievements = app.Services.GetRequiredService<AchievementService>();
        // Any task's list may feed a Quest Advance reward (design 0.7 §7.9):
        // one feed, for every task.
        questTasks.QuestDelivered.Add(
            (s, task, _) => achievements.OnTaskCompletions(s, task, 1));
        // Order up: the achievement counts deliveries too (design 0.7 §7.9,
        // verified in OgsWebForward:TI_TAVERNSUPPLY_STATE_T Q,2001).
        var tavern = app.Services.GetRequiredService<TavernService>();
        tavern.TavernQuestsAdded.Add(
            (s, count) => achievements.OnTaskCompletions(s, tavern.TaskId(), count));
        // The Tavern's table total is Connect Nice's source and feeds the
        // Popularity threshold through the achievement recompute
        // (officialLegacy PT_0520.lua, 0.6.86).
        tavern.PopularityChanged.Add(achievements.OnStateChanged);
        var social = app.Services.GetRequiredService<SocialOwnerCache>();
        // Yields null when the session has no role, or when the social cache returns no entry for
        // it; otherwise the friend list's length.
        questTasks.LoadFriendCount = async s =>
            s.Role is { } role
                ? (await social.LoadSocialAsync([role.Id], force: false)).GetValueOrDefault(role.Id)?.Friends.Length
                : null;
        // Adding a friend is the credit (design 0.7 §25.20); the backward
        // echo is the premise. Accepting the Token counts it too (0.6.86):
        // an accepted request gains no card.
        app.Services.GetRequiredService<FriendService>().RelationChanged.Add(
            questTasks.OnRelationChanged);
        // Membership is read through TeamService each time the delegate is called.
        questTasks.PartyMembers = app.Services.GetRequiredService<TeamService>().MembersOf;
        // Connect Boss is the league boss of the referee's own match —
        // automatic, unlike Raid Boss (officialLegacy 0.6 §18.27).
        app.Services.GetRequiredService<DungeonService>().MultiBossCleared.Add(
            questTasks.OnConnectBossClearedAsync);
        // Intimacy is 5,200 points and /levelup cashes them; whatever is
        // left less than a level shows on the meter (0.6 §18.10).
        questTasks.GainIntimacy = app.Services.GetRequiredService<FriendExtraService>().GainIntimacy;
        // The one rule every quest kind follows: a task's list feeds
        // Connect when it has one or more entries (officialLegacy
        // GuildCluster::GetTaskResetType) — dungeon brochures, completed
        // every To-Do daily tasks included.
        questTasks.QuestDelivered.Add(questTasks.OnConnectDelivered);
        // Resolved only for construction so they are live before the first client.
        app.Services.GetRequiredService<ReconnectService>();
        app.Services.GetRequiredService<CardEffects>();
        app.Services.GetRequiredService<TalentProcs>();
        app.Services.GetRequiredService<PassiveSkills>();
        app.Services.GetRequiredService<RidingEffects>();
        app.Services.GetRequiredService<StealthEffects>();
        app.Services.GetRequiredService<GateCrypto>();
        // The admin roster (07 §18.18) the AuthentificationAnswer dialog order
        // needs as soon as the first client connects.
        app.Services.GetRequiredService<StaffRoles>().Load();
        // The maintenance event (9d §4.8): announced at the top of every
        // sign-up window, so the record must exist before the first login.
        app.Services.GetRequiredService<MaintenanceMode>().Load();

        if (options.Panel.Enabled)
        {
            // Forces construction of the panel site only when the panel is on.
            _ = app.Services.GetRequiredService<PanelSite>();
            var panelUrl = PanelUrl(options);
            LogPanel(app.Logger, panelUrl);
            // RequireAdmin2FA was already defaulted above, so the null branch of this test is
            // never taken in practice.
            LogPanelTwoFactor(app.Logger, options.Panel.RequireAdmin2FA == true
                ? "required" : "not required");
            LogPanelAdmins(app.Logger, options);
        }
        app.Logger.LogInformation("Data dir {DataDir}", options.DataDir);
        LogGmPolicy(app.Logger, options, builder.Environment.EnvironmentName);
        // The elevated-rights check runs only off Windows; on Windows no warning is logged.
        if (!OperatingSystem.IsWindows() && Environment.IsPrivilegedProcess)
        {
            LogRunningAsRoot(app.Logger);
        }
        LogTesting(app.Logger, options.Testing);
        // LansaNix's invented "unknown account" approval (docs/05 §0.4.5,
        // Maintenance §12): with it on, new accounts only exist through the
        // panel's Sign Up.
        if (options.RefuseUnknownAccounts &&
            (!options.Panel.Enabled || !options.Panel.Registration))
        {
            LogNoSignUp(app.Logger);
        }
        // An empty or unset variable skips the dump; otherwise its value is the path appended to
        // when the app stops.
        var dump = Environment.GetEnvironmentVariable("LANSANIX_LOOPWAIT_DUMP");
        if (dump is { Length: > 0 })
        {
            app.Lifetime.ApplicationStopped.Register(() => LoopWaitDump.Append(dump,
                app.Services.GetRequiredService<AccountStore>().AccessMetrics));
        }
        return app;
    }

    /// <summary>
    /// Builds its own builder from the same args and content root, with no configure callback, so
    /// the result matches Create() only for callers that pass none.
    /// </summary>
    public static ServerOptions ResolveOptions(string[] args) =>
        Resolve(WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = AppContext.BaseDirectory,
        }).Configuration, null);

    private static ServerOptions Resolve(IConfiguration configuration,
        Action<ServerOptions>? configure)
    {
        // A missing LansaNix section yields defaults rather than null.
        var options = configuration.GetSection("LansaNix").Get<ServerOptions>() ?? new ServerOptions();
        // The caller's overrides run after binding and before the defaults below, so a value set
        // here is kept by the ??= that follows.
        configure?.Invoke(options);
        // GM is open on an empty list only when the environment is not explicitly Production and
        // the server is local only; an explicit value from configuration or the callback is kept.
        options.GmOpenWhenEmpty ??= !ExplicitProduction(configuration) && options.LocalOnly();
        if (!Path.IsPathRooted(options.DataDir))
        {
            // A relative DataDir is anchored at the repository root, not the working directory;
            // "data" becomes "<root>/data".
            options.DataDir = Path.GetFullPath(Path.Combine(RepositoryRoot(), options.DataDir));
        }
        return options;
    }

    /// <summary>
    /// Where the web panel is served, for the login-page pre-login echo
    /// (docs/05 §1.7 rows 134–136): loopback, since the panel is the
    /// server's own surface and needs no exposure of its own. Port and bind
    /// address are configured (Panel arc).
    /// </summary>
    private static string PanelUrl(ServerOptions options)
    {
        var panel = options.Panel;
        var port = panel.Port;
        // Ports outside 1–65535 and any port already used by HTTP, the micro gate, the game gate
        // or voice are refused.
        if (port is <= 0 or > 65535 || port == options.HttpPort ||
            port == options.MicroGatePort || port == options.GameGatePort ||
            port == options.Voice.Port)
        {
            throw new InvalidOperationException(
                $"LansaNix:Panel:Port {panel.Port} must be a free port of its own (docs/guide/panel.md).");
        }
        var address = PanelAddress(options);
        var host = address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6
            ? $"[{address}]"
            : address.ToString();
        return $"http://{host}:{port}";
    }

    /// <summary>LansaNix:Panel:BindAddress, unspecified unless configured (02 §8.10).</summary>
    private static System.Net.IPAddress PanelAddress(ServerOptions options) =>
        options.PanelListenAddress();

    [LoggerMessage(Level = LogLevel.Information, Message = "Web panel on {Url}")]
    private static partial void LogPanel(ILogger logger, string url);

    [LoggerMessage(Level = LogLevel.Information, Message = "Web panel: two-factor authentication for GM and Admin accounts {State} (LansaNix:Panel:RequireAdmin2FA)")]
    private static partial void LogPanelTwoFactor(ILogger logger, string state);

    /// <summary>
    /// True only when the environment key is set to Production, in any case; an unset key counts as
    /// not Production.
    /// </summary>
    internal static bool ExplicitProduction(IConfiguration configuration) =>
        string.Equals(configuration[HostDefaults.EnvironmentKey],
            Environments.Production, StringComparison.OrdinalIgnoreCase);

    [LoggerMessage(Level = LogLevel.Warning, Message = "!!! The server is running as root: a hole in it would own the whole machine. Run it as an ordinary user (docs/guide/hosting.md).")]
    private static partial void LogRunningAsRoot(ILogger logger);

    /// <summary>
    /// Startup readability (docs/guide/gm-access.md): say which accounts have
    /// GM commands, and warn on an empty list where laxness is the default, so
    /// a public server cannot run wide open unnoticed (hardening item 4).
    /// </summary>
    private static void LogGmPolicy(ILogger logger, ServerOptions options, string environment)
    {
        // A non-empty list is listed and nothing else is checked.
        if (options.GmAccounts.Length > 0)
        {
            logger.LogInformation("GM accounts: {Accounts}",
                string.Join(", ", options.GmAccounts));
            return;
        }
        var local = options.LocalOnly();
        var where = local
            ? "local only"
            : $"reachable from other machines: listens on {options.ListenAddress()}, public host {options.PublicHost}";
        // Only an explicit false means closed; true takes the branches below.
        if (options.GmOpenWhenEmpty == false)
        {
            logger.LogWarning("!!! LansaNix:GmAccounts is empty, so NO account has GM commands in game (environment {Environment}, {Where}): an empty list means everyone only on a local server. Set LansaNix__GmAccounts__0=<account> (docs/guide/gm-access.md). The loopback /lansanix/gm tool still works.",
                environment, where);
            return;
        }
        // Open GM on a reachable server is the case worth a warning; open on a local one is only
        // informational.
        if (!local)
        {
            logger.LogWarning("!!! LansaNix:GmAccounts is empty and GM is open: EVERY account can use GM commands in game (environment {Environment}, {Where}, LansaNix:GmOpenWhenEmpty set). For a public server list the GM accounts: LansaNix__GmAccounts__0=<account> (docs/guide/gm-access.md).",
                environment, where);
            return;
        }
        logger.LogInformation("GM: every account (LansaNix:GmAccounts is empty; local or test server)");
    }

    [LoggerMessage(Level = LogLevel.Information, Message = "Web panel Admins: {Accounts}")]
    private static partial void LogPanelAdminList(ILogger logger, IReadOnlyList<string> accounts);

    [LoggerMessage(Level = LogLevel.Information, Message = "Web panel Admins: every account (GmAccounts is empty and GM is open on a local panel)")]
    private static partial void LogPanelAdminsOpen(ILogger logger);

    [LoggerMessage(Level = LogLevel.Warning, Message = "!!! Web panel: no Admin in the configuration. Set LansaNix__GmAccounts__0=<account> (docs/guide/panel.md); Admins given on the panel's Staff roles page keep their role.")]
    private static partial void LogPanelNoAdmin(ILogger logger);

    /// <summary>The Admins startup line (0.6.82, item 2 of the list).</summary>
    private static void LogPanelAdmins(ILogger logger, ServerOptions options)
    {
        // Config GM accounts and panel roles parsed as Admin are merged; the ordinal Distinct
        // keeps names differing only in case as separate entries.
        var admins = options.GmAccounts
            .Concat(options.Panel.Roles.Where(r => LansaNix.Panel.PanelRoles.Parse(r.Value) == PanelRole.Admin).Select(r => r.Key))
            .Distinct(StringComparer.Ordinal)
            .ToList();
        if (admins.Count > 0)
        {
            LogPanelAdminList(logger, admins);
        }
        else if (LansaNix.Server.Accounts.StaffRoles.OpenGmAdmin(options))
        {
            LogPanelAdminsOpen(logger);
        }
        else
        {
            LogPanelNoAdmin(logger);
        }
    }

    /// <summary>Startup warnings for configuration that changes rules (7b §2.7).</summary>
    private static void LogTesting(ILogger logger, TestingOptions testing)
    {
        // Each test switch logs its own warning independently.
        if (testing.AlwaysOpen)
        {
            LogAlwaysOpen(logger);
        }
        if (testing.UnlimitedRewards)
        {
            LogUnlimitedRewards(logger);
        }
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "!!! LansaNix:Testing:AlwaysOpen is ON: every To-Do activity is open at any hour, its occurrence repeating all day. TEST AID, not original behaviour; turn it off for a real realm (docs/guide/hosting.md).")]
    private static partial void LogAlwaysOpen(ILogger logger);

    [LoggerMessage(Level = LogLevel.Warning, Message = "!!! LansaNix:Testing:UnlimitedRewards is ON: dungeon, MVP, Commendation Vault and Dodo's Request reward counts never run out. TEST AID, not original behaviour; turn it off for a real realm (docs/guide/hosting.md).")]
    private static partial void LogUnlimitedRewards(ILogger logger);

    [LoggerMessage(Level = LogLevel.Warning, Message = "!!! LansaNix:RefuseUnknownAccounts is on but the web panel's sign-up is off: no new account can be created. Turn on LansaNix:Panel:Enabled and LansaNix:Panel:Registration (docs/guide/hosting.md).")]
    private static partial void LogNoSignUp(ILogger logger);

    private static string RepositoryRoot()
    {
        // Walk up from the DLLs to the repository root, where the DataDir
        // and the Refero databases live regardless of the working directory.
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir is not null; dir = dir.Parent)
        {
            // The solution file marks the root; the walk stops at the first folder that holds it.
            if (File.Exists(Path.Combine(dir.FullName, "LansaNix.slnx")))
            {
                return dir.FullName;
            }
        }
        // Without a solution file anywhere above, the DLLs' folder becomes the root.
        return AppContext.BaseDirectory;
    }
}
