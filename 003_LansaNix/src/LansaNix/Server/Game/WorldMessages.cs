/*
 * Registers this module's handlers on a MessageRoutes table. The handlers cover world, scene,
 * combat, dungeon and MVP messages. It first adds admission predicates over message ids, then
 * named interceptors that send matching ids to the territory, escort, guild league and casual
 * battle services. Last, it adds one handler per id, which parses the protobuf body and calls a
 * stored service. For ids 30400, 30402 and 31013, several services are asked in a fixed order, and
 * the first one that returns true ends the handling. Some ids, such as 32703, appear both in
 * interceptor predicates and as mapped handlers.
 */
using Google.Protobuf;

using LansaNix.Server.Game.Messaging;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Routes world, scene, combat, dungeon and MVP messages to the world
/// services passed to the constructor.
/// </summary>
public sealed class WorldMessages : IMessageModule
{
    /// <summary>
    /// Set only by the constructor and read by the predicates and handlers that Map registers;
    /// nothing in this class reassigns them.
    /// </summary>
    private World world;
    private CombatService combat;
    private SceneService scene;
    private MvpService mvps;
    private TowerService tower;
    private DungeonService dungeons;
    private WorldCoreService worldCore;
    private WorldCommonService common;
    private WorldInteractionService interaction;
    private TimedBattleService timedBattles;
    private FestivalService festival;
    private GuildHomeService guildHome;
    private DraculaWeddingService dracula;
    private TrainingService training;
    private TerritoryWarsService territory;
    private TerritoryEscortService escort;
    private GuildLeagueService league;
    private CasualBattleService casual;

    /// <summary>
    /// Named ids: ChangeViewCfg is used both as a route id and as the id of its reply, and
    /// SyncMiniMapStatus feeds both AdmitRole and Map.
    /// </summary>
    private const uint ChangeViewCfg = 30007u;
    private const uint SyncMiniMapStatus = 31043u;
    private const uint SceneGetLineInfo = 70009u;

    /// <summary>
    /// Stores each service as given. Method groups such as territory.HandleAsync and
    /// casual.SupplySharedAsync bind to the stored instances when Map runs, so those services must
    /// be set by then.
    /// </summary>
    public WorldMessages(
        World world,
        CombatService combat,
        SceneService scene,
        MvpService mvps,
        TowerService tower,
        DungeonService dungeons,
        WorldCoreService worldCore,
        WorldCommonService common,
        WorldInteractionService interaction,
        TimedBattleService timedBattles,
        FestivalService festival,
        GuildHomeService guildHome,
        DraculaWeddingService dracula,
        TrainingService training,
        TerritoryWarsService territory,
        TerritoryEscortService escort,
        GuildLeagueService league,
        CasualBattleService casual)
    {
        this.world = world;
        this.combat = combat;
        this.scene = scene;
        this.mvps = mvps;
        this.tower = tower;
        this.dungeons = dungeons;
        this.worldCore = worldCore;
        this.common = common;
        this.interaction = interaction;
        this.timedBattles = timedBattles;
        this.festival = festival;
        this.guildHome = guildHome;
        this.dracula = dracula;
        this.training = training;
        this.territory = territory;
        this.escort = escort;
        this.league = league;
        this.casual = casual;
    }

    /// <summary>
    /// Adds admission predicates first, then interceptors, then handlers. Each handler receives the
    /// session, the id and the raw body, and parses the body with the generated parser for its
    /// message type.
    /// </summary>
    public void Map(MessageRoutes routes)
    {
        // Economic admission: MVP requests and territory/escort owner requests.
        routes.AdmitEconomic(id => id is 43009 or 43011 or 43012);
        // These static predicates decide owner requests from the id alone, while the next two
        // calls pass instance methods of the stored territory and escort services.
        routes.AdmitEconomic(id => TerritoryWarsService.IsOwnerRequest(id) ||
        TerritoryEscortService.IsOwnerRequest(id));
        routes.AdmitEconomic(territory.IsSharedOwnerRequest);
        routes.AdmitEconomic(escort.IsSharedOwnerRequest);

        // Requests that need a role.
        routes.AdmitRole(id => id is 30012 or 31020 or 31029);
        // 31074, 32703 and 32708 are the interaction ids mapped below, and the same three ids feed
        // the casual madogear and territory vehicle interceptors.
        routes.AdmitRole(id => id is 31074 or 32703 or 32708);
        routes.AdmitRole(id => id is 31019);
        routes.AdmitRole(id => id is 83718);
        // SyncMiniMapStatus is 31043, and the other three ids are mapped to FlySwitchAsync,
        // FlyMoveAsync and FreeFallAsync below.
        routes.AdmitRole(id => id is SyncMiniMapStatus or 31083 or 31084 or 31087);

        // Local predicate shared by three interceptors, so the five ids here reach the territory
        // siege, guild league statistics and territory battle handlers; none of them has a Map
        // entry in this method.
        bool DungeonStatistics(uint id) =>
            id is 30106 or 30110 or 30114 or 30116 or 30117;

        // Each interceptor pairs a label, an id predicate and a handler. An id accepted here can
        // also have a plain Map entry: 32703 matches the cannon, madogear and vehicle interceptors
        // and is also mapped to interaction.UseActionAsync.
        routes.Intercept("territory", TerritoryWarsService.IsOwnerRequest, territory.HandleAsync);
        routes.Intercept("escort", TerritoryEscortService.IsOwnerRequest, escort.HandleAsync);
        routes.Intercept("territory/siege", DungeonStatistics, territory.SiegeSharedAsync);
        routes.Intercept("guildLeague", DungeonStatistics, league.StatisticsAsync);
        routes.Intercept("territory/battle", DungeonStatistics, territory.SharedAsync);
        // Accepts 32287 in addition to the shared id 32700 that IsSharedRequest tests.
        routes.Intercept("escort/actors", id => id == 32287u || IsSharedRequest(id), escort.HandleSharedAsync);
        routes.Intercept("territory/world", IsSharedRequest, territory.WorldSharedAsync);
        // The cannon interceptor accepts 32700 and 32703.
        routes.Intercept("territory/cannon", id => IsSharedRequest(id) || id == 32703u, territory.CannonSharedAsync);
        routes.Intercept("territory/siege-bag", IsSharedRequest, territory.SiegeBagSharedAsync);
        routes.Intercept("casual/supply", IsSharedRequest, casual.SupplySharedAsync);
        routes.Intercept("casual/madogear", id => id is 31074 or 32703 or 32708, casual.MadogearSharedAsync);
        routes.Intercept("territory/vehicle", id =>
        IsSharedRequest(id) || id is 31074 or 32703 or 32708, territory.VehicleSharedAsync);

        // Core GM transmit and miscellaneous systems
        routes.Map(1031u, "common", async (session, msgId, body) =>
            await common.TransmitAsync(session, GMCommandTransmitReq.Parser.ParseFrom(body.Span)));

        routes.Map(1034u, "common", async (session, msgId, body) =>
            await common.InspectAsync(session, InspectCommandReq.Parser.ParseFrom(body.Span)));

        // The body is ignored here; only the session is passed on, as with 31080, 31019, 43009 and
        // 43011.
        routes.Map(1027u, "common", async (session, msgId, _body) =>
            await common.OnlineHeartAsync(session));

        // Legacy GM command
        routes.Map(30310u, "common", async (session, msgId, body) =>
            await common.LegacyProcAsync(session, GMProcReq.Parser.ParseFrom(body.Span)));

        // These three interaction ids also pass AdmitRole and match the vehicle-related
        // interceptors registered above.
        routes.Map(32703u, "interaction", async (session, msgId, body) =>
            await interaction.UseActionAsync(session, UseInteractActionReq.Parser.ParseFrom(body.Span)));

        routes.Map(32708u, "interaction", async (session, msgId, body) =>
            await interaction.ChangeSeatAsync(session, ChangeVehicleSeatReq.Parser.ParseFrom(body.Span)));

        routes.Map(31074u, "interaction", async (session, msgId, body) =>
            await interaction.SyncVehicleAsync(session, SyncVehicleReq.Parser.ParseFrom(body.Span)));

        // Each worldCore entry parses exactly one request type and awaits the matching worldCore
        // method; the handler does no other work.
        routes.Map(30013u, "worldCore", async (session, msgId, body) =>
            await worldCore.DetailAsync(session, GetPlayerInSceneDetailReq.Parser.ParseFrom(body.Span)));
        routes.Map(30014u, "worldCore", async (session, msgId, body) =>
            await worldCore.QueueAsync(session, SceneQueuingReq.Parser.ParseFrom(body.Span)));
        routes.Map(30015u, "worldCore", async (session, msgId, body) =>
            await worldCore.CancelQueueAsync(session, SceneQueuingCancel.Parser.ParseFrom(body.Span)));
        routes.Map(31047u, "worldCore", async (session, msgId, body) =>
            await worldCore.QueryNpcAsync(session, QueryCurrentNpcReq.Parser.ParseFrom(body.Span)));
        routes.Map(31038u, "worldCore", async (session, msgId, body) =>
            await worldCore.UnviewAsync(session, SyncAoIUnviewReq.Parser.ParseFrom(body.Span)));
        routes.Map(31072u, "worldCore", async (session, msgId, body) =>
            await worldCore.MonitorAsync(session, MonitorCustomDataReq.Parser.ParseFrom(body.Span)));
        routes.Map(31090u, "worldCore", async (session, msgId, body) =>
            await worldCore.WatchAsync(session, ScenePerformaceWatchReq.Parser.ParseFrom(body.Span)));
        routes.Map(31136u, "worldCore", async (session, msgId, body) =>
            await worldCore.EscapeAsync(session, StuckEscapeReq.Parser.ParseFrom(body.Span)));
        routes.Map(31080u, "worldCore", async (session, msgId, body) =>
            await worldCore.RecoverAsync(session));

        // World systems
        routes.Map(31011u, "worldCore", async (session, msgId, body) =>
            await worldCore.HelpAsync(session, EntityReliveHelpReq.Parser.ParseFrom(body.Span)));

        routes.Map(31009u, "worldCore", async (session, msgId, body) =>
            await worldCore.AcceptReviveAsync(session, EntityReliveInviteAcceptReq.Parser.ParseFrom(body.Span)));

        routes.Map(31019u, "worldCore", async (session, msgId, body) =>
            await worldCore.ItemReviveAsync(session));

        routes.Map(83718u, "worldCore", async (session, msgId, body) =>
            await worldCore.TypeDownAsync(session, GuildVoiceTypeDownMessageReq.Parser.ParseFrom(body.Span)));

        routes.Map(31083u, "worldCore", async (session, msgId, body) =>
            await worldCore.FlySwitchAsync(session, FlySwitchReq.Parser.ParseFrom(body.Span)));

        routes.Map(31084u, "worldCore", async (session, msgId, body) =>
            await worldCore.FlyMoveAsync(session, FlyMoveReq.Parser.ParseFrom(body.Span)));

        routes.Map(31087u, "worldCore", async (session, msgId, body) =>
            await worldCore.FreeFallAsync(session, FreeFallJumpReq.Parser.ParseFrom(body.Span)));

        routes.Map(1023u, "worldCore", async (session, msgId, body) =>
            await worldCore.AssetsAsync(session, PlayerAssetReq.Parser.ParseFrom(body.Span)));

        routes.Map(30400u, "territory", async (session, msgId, body) =>
        {
            // The request is parsed once and the same object is offered to every service below.
            EnterDungeonReq dungeonRequest = EnterDungeonReq.Parser.ParseFrom(body.Span);
            // Each call returns true when it took the request. For example, a request that
            // league.TryEnterAsync accepts never reaches training, festival or the generic dungeon
            // service.
            if (await territory.EnterAsync(session, dungeonRequest))
                return;
            if (await territory.SiegeEnterAsync(session, dungeonRequest))
                return;
            if (await league.TryEnterAsync(session, dungeonRequest))
                return;
            if (await training.TryEnterAsync(session, dungeonRequest))
                return;
            // Because of short-circuit evaluation, the && chain stops at the first true result.
            // dungeons.EnterAsync runs only when all eight earlier services return false.
            if (!await festival.TryEnterAsync(session, dungeonRequest) &&
                !await timedBattles.TryEnterOnePieceAsync(session, dungeonRequest) &&
                !await guildHome.TryEnterViaDungeonAsync(session, dungeonRequest) &&
                !await dracula.TryEnterAsync(session, dungeonRequest))
                await dungeons.EnterAsync(session, dungeonRequest);
        });

        routes.Map(30452u, "territory", async (session, msgId, body) =>
            await dracula.WatchAsync(session, DungeonWatchChangeTargetReq.Parser.ParseFrom(body.Span)));

        routes.Map(30402u, "territory", async (session, msgId, body) =>
        {
            // Territory and then league get the first chance to handle the leave.
            if (await territory.LeaveAsync(session))
                return;
            if (await league.LeaveAsync(session))
                return;
            // If neither took the leave, session state decides: a non-null TowerAttempt goes to
            // the tower service, and any other case goes to the dungeon service.
            if (session.TowerAttempt is not null)
                await tower.LeaveAsync(session);
            else
                await dungeons.LeaveAsync(session);
        });

        routes.Map(ChangeViewCfg, "world", async (session, msgId, body) =>
        {
            ChangeViewCfgReq view = ChangeViewCfgReq.Parser.ParseFrom(body.Span);
            // Echoes the client's three counts back with Result 0 before applying anything.
            // LodHighCount is only returned and not passed on to any service.
            await session.SendGameAsync(ChangeViewCfg, new ChangeViewCfgResp
            {
                Result = 0,
                ViewMaxCount = view.ViewMaxCount,
                NameBoardMaxCount = view.NameBoardMaxCount,
                LodHighCount = view.LodHighCount
            });
            // After the reply, the view limit goes to the world and the name board count goes to
            // worldCore, awaited in that order.
            await world.SetViewLimitAsync(session, view.ViewMaxCount);
            await worldCore.ViewAsync(session, view.NameBoardMaxCount);
        });

        routes.Map(SyncMiniMapStatus, "worldCore", async (session, msgId, body) =>
            await worldCore.MiniMapAsync(session, MiniMapStatus.Parser.ParseFrom(body.Span)));
        routes.Map(SceneGetLineInfo, "scene", async (session, msgId, body) =>
            await scene.LineInfoAsync(session, GetSceneLineInfoReq.Parser.ParseFrom(body.Span)));
        routes.Map(70010u, "scene", async (session, msgId, body) =>
            await scene.SwitchLineAsync(session, SwitchSceneLineReq.Parser.ParseFrom(body.Span)));

        // These three MVP ids are also the ones admitted as economic at the top of Map.
        routes.Map(43009u, "mvps", async (session, msgId, _body) =>
            await mvps.BriefAsync(session));

        routes.Map(43011u, "mvps", async (session, msgId, _body) =>
            await mvps.AwardNumAsync(session));

        routes.Map(43012u, "mvps", async (session, msgId, body) =>
            await mvps.ReportAsync(session, MVPReportRankReq.Parser.ParseFrom(body.Span)));

        routes.Map(31020u, "world", async (session, msgId, body) =>
        {
            // When the session has no role, the body is not parsed and the message has no effect.
            if (session.Role is not null)
            {
                // The angle is stored on the session before TurnAsync, so later reads of
                // session.Face see the new value.
                session.Face = ChangeFaceReq.Parser.ParseFrom(body.Span).Angle;
                await world.TurnAsync(session, session.Face);
            }
        });

        // combat.Lock is called directly, with no await.
        routes.Map(31029u, "combat", async (session, msgId, body) =>
            combat.Lock(session, LockEnemyReq.Parser.ParseFrom(body.Span)));

        routes.Map(31124u, "combat", async (session, msgId, body) =>
            await combat.InterruptAsync(session, SkillInterruptReq.Parser.ParseFrom(body.Span)));

        routes.Map(31127u, "combat", async (session, msgId, body) =>
            await combat.BossCooldownSnapshotAsync(session, BossAllSkillShowCdReq.Parser.ParseFrom(body.Span)));

        routes.Map(31133u, "combat", async (session, msgId, body) =>
            await combat.TrainingOperationAsync(session, BattleTrainingGroundOpReq.Parser.ParseFrom(body.Span)));

        routes.Map(31013u, "territory", async (session, msgId, body) =>
        {
            // The refusal check runs before any parsing, and if it returns true nothing else runs.
            if (await timedBattles.TryRefuseReliveAsync(session))
                return;
            // Territory, league and casual each get a chance in turn. The body is parsed again for
            // each call that needs it, so it can be parsed up to three times, and
            // league.ReviveAsync gets no request at all.
            if (await territory.ReviveAsync(session, EntityReliveReq.Parser.ParseFrom(body.Span), combat))
                return;
            if (await league.ReviveAsync(session))
                return;
            if (await casual.ReviveAsync(session, EntityReliveReq.Parser.ParseFrom(body.Span), combat))
                return;
            // In the fallback, a set DungeonAttempt sends the revive to the dungeon service;
            // otherwise the combat service handles it.
            if (session.DungeonAttempt is not null)
                await dungeons.ReviveAsync(session, EntityReliveReq.Parser.ParseFrom(body.Span));
            else
                await combat.ReviveAsync(session, EntityReliveReq.Parser.ParseFrom(body.Span));
        });

        // 30012 is one of the ids admitted by AdmitRole at the top of Map.
        routes.Map(30012u, "scene", async (session, msgId, body) =>
            await scene.SceneTeleportAsync(session, SceneTeleportReq.Parser.ParseFrom(body.Span)));

        routes.Map(30131u, "scene", async (session, msgId, body) =>
            await scene.CustomJumpAsync(session, ClientCustomJumpMapReq.Parser.ParseFrom(body.Span)));
    }

    /// <summary>
    /// Only id 32700 counts as shared. It is used by several interceptor predicates above, and it
    /// is internal so other types in the assembly can call it.
    /// </summary>
    internal static bool IsSharedRequest(uint id) => id == 32700u;
}
