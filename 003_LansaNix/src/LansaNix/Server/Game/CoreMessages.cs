/*
 * Maps numeric client message ids to handlers on a MessageRoutes table, and declares which session
 * stages and admission kinds each id may arrive under. Most handlers parse the body with the
 * matching Romsg parser and forward it to one injected service. Others send a fixed result, or
 * accept the message and do nothing. The scene-loaded and heartbeat handlers coordinate several
 * services: the first guards against the session changing while it awaits, and the second can run
 * its reconciliation inside owner reservations.
 */
namespace LansaNix.Server.Game;
using Romsg;
using LansaNix.Server.Game.Messaging;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

/// <summary>
/// The constructor parameters are captured by the handler lambdas registered in Map, so every
/// session routed through these handlers shares the same service instances.
/// </summary>
public sealed class CoreMessages(
    RoleSessionService roleSessions,
    ChatService chat,
    BuffService buffs,
    GmCommands gm,
    SceneService scene,
    TaskService tasks,
    DailyActivityService daily,
    TeamService teams,
    GuildService guilds,
    DungeonService dungeons,
    RoleHandover handover,
    LansaNix.Server.Micro.RankService ranks) : IMessageModule
{
    /// <summary>
    /// The same id is both the route key and the reply id, so it is kept in one constant.
    /// </summary>
    private const uint EquipGetRank = 31470u;

    public void Map(MessageRoutes routes)
    {
        // In the Connected stage only id 1, the heartbeat mapped at the end of Map, is listed.
        routes.AllowFrom(SessionStage.Connected, static id => id is 1);
        // On the role screen, create role (1006), select role (1007) and the ignored report (1019)
        // are listed.
        routes.AllowFrom(SessionStage.RoleScreen,
            static id => id is 1006 or 1007 or 1019);
        // Id 1019 is left out of this list and admitted separately with its own label further
        // down.
        routes.AdmitRuntime(static id =>
            id is 1 or 1007 or 1036 or 1037 or 30005,
            "dispatcher/owned continuation");
        routes.AdmitAccount(static id => id == 1006);
        // Walking (31082), settings (39000) and client enter (1038) are admitted at role level.
        // Role creation (1006) is admitted at account level.
        routes.AdmitRole(static id => id is 1038 or 31082 or 39000);
        routes.AdmitRuntime(static id => id == 1019, "dispatcher/ignored report");
        routes.AdmitRole(static id => id == 77013);
        // These empty handlers register an id so the message is accepted, but they send no reply.
        routes.Map(83300, "handler", async (s, _, _) => { });
        routes.Map(31089, "handler", async (s, msgId, _) =>
        {
            // If the scene allows surface movement, the handler returns without sending anything.
            // Only the failing case is answered.
            if (scene.MovesOnSurface(s.SceneEntry))
                return;
            // The error is sent back under the incoming message id.
            await WorldCoreService.ErrorAsync(s, msgId, (int)ErrorCode.CannotInWaterSurface);
        });
        routes.Map(31204, "tasks", async (s, _, body) =>
            await tasks.ResetAsync(s, TaskResetReq.Parser.ParseFrom(body.Span)));
        routes.Map(31212, "tasks", async (s, _, body) =>
            await tasks.NpcChatAsync(s, TaskNpcChatReq.Parser.ParseFrom(body.Span)));
        routes.Map(31213, "tasks", async (s, _, body) =>
            await tasks.FinishPydAsync(s, FinishPYDTaskReq.Parser.ParseFrom(body.Span)));
        routes.Map(31215, "tasks", async (s, _, body) =>
            await tasks.SelectBranchAsync(s, SelectTaskQuestBranchReq.Parser.ParseFrom(body.Span)));
        routes.Map(31217, "tasks", async (s, _, body) =>
            await tasks.LuckyTurnAsync(s, LuckyTurnReq.Parser.ParseFrom(body.Span)));
        routes.Map(30016, "tasks", async (s, _, body) =>
            await tasks.TrackTeleportAsync(s, TaskTrackTeleportReq.Parser.ParseFrom(body.Span)));
        // This reply ignores the body and always reports CannotInWaterSurface.
        routes.Map(33509, "handler", async (s, _, _) =>
            await s.SendGameAsync(33509, new CheckCanCollectNtf { Result = (int)ErrorCode.CannotInWaterSurface }));
        routes.Map(1006, "handler", async (s, _, body) =>
            await roleSessions.CreateRoleAsync(s, AccountLoginCreateRoleReq.Parser.ParseFrom(body.Span)));
        routes.Map(1007, "handler", async (s, _, body) =>
            await roleSessions.SelectRoleAsync(s, AccountLoginSelectRoleReq.Parser.ParseFrom(body.Span)));
        routes.Map(30403, "handler", async (_, _, _) => { });
        routes.Map(30132, "handler", async (_, _, _) => { });   // OnSceneLeavingReq — no response defined
        routes.Map(30404, "handler", async (_, _, _) => { });
        routes.Map(82584, "handler", async (_, _, _) => { });
        // Sweep requests are always rejected with ClimSweepNotAchieve, whatever the body holds.
        routes.Map(32804, "handler", async (s, _, _) =>
            await s.SendGameAsync(32804, new ClimTowerSweepRes { Result = (int)ErrorCode.ClimSweepNotAchieve }));
        routes.Map(32802, "handler", async (_, _, _) => { });
        routes.Map(43403, "handler", async (s, _, body) =>
        {
            // When the session has no WildAfk state, the body is not parsed and the message is
            // dropped without a reply.
            var state = s.WildAfk;
            if (state is not null)
                state.PowerSaving = WildAfkSaveChargeReq.Parser.ParseFrom(body.Span).IsSaveCharge;
        });
        // Offline reward and AFK dungeon start are always refused with fixed error results.
        routes.Map(43405, "handler", async (s, _, _) =>
            await s.SendGameAsync(43405,
                new ReceiveOfflineRewardRsp { Result = (int)ErrorCode.WildAfkStatusNotAllow }));
        routes.Map(43408, "handler", async (s, _, _) =>
            await s.SendGameAsync(43408,
                new AfkDungeonStartRsp { Result = (int)ErrorCode.ClimSweepNotAchieve }));
        routes.Map(EquipGetRank, "handler", async (s, _, body) =>
        {
            var req = QueryEquipRankReq.Parser.ParseFrom(body.Span);
            // The reply echoes the request's Rankid and Itemuid next to the rank that the rank
            // service looks up for them.
            await s.SendGameAsync(EquipGetRank, new QueryEquipRankRes
            {
                Rankid = req.Rankid,
                Itemuid = req.Itemuid,
                Rank = await ranks.EquipRankAsync(req.Rankid, req.Itemuid),
            });
        });
        routes.Map(5063, "handler", async (_, _, _) => { });
        routes.Map(82002, "handler", async (_, _, _) => { });
        routes.Map(82012, "handler", async (_, _, _) => { });
        routes.Map(82013, "handler", async (_, _, _) => { });
        routes.Map(82015, "handler", async (_, _, _) => { });
        routes.Map(82020, "handler", async (_, _, _) => { });
        routes.Map(31082, "handler", async (s, _, body) =>
            await roleSessions.WalkAsync(s, WalkReq.Parser.ParseFrom(body.Span)));
        // SaveSettingAsync receives the raw body as well as the parsed request.
        routes.Map(39000, "handler", async (s, _, body) =>
            await roleSessions.SaveSettingAsync(
                s, SaveSettingReq.Parser.ParseFrom(body.Span), body));
        routes.Map(1036, "handover", async (s, _, _) =>
        {
            // Begin is awaited before LogoutResp goes out. If Begin throws, the client gets no
            // logout reply.
            await handover.Begin(s);
            await s.SendGameAsync(1036, new LogoutResp());
        });
        // Both replies are fixed: a zero Result for pre-switch and NewLv 0 for client enter.
        routes.Map(1037, "handler", async (s, _, _) => await s.SendGameAsync(1037, new PreSwitchRoleResp { Result = 0 }));
        routes.Map(1038, "handler", async (s, _, _) => await s.SendGameAsync(1038, new ClientEnterRes { NewLv = 0 }));
        routes.Map(1019, "handler", async (_, _, _) => { });
        routes.Map(31332, "buffs", async (s, _, body) =>
            await buffs.RemoveByRequestAsync(s, ClientRemoveBuffReq.Parser.ParseFrom(body.Span)));
        routes.Map(31135, "buffs", async (s, _, body) =>
            await buffs.ConfirmImmuneDeathAsync(s, PlayerConfirmImmuneDeadReq.Parser.ParseFrom(body.Span)));
        routes.Map(31208, "tasks", async (s, _, body) =>
            await tasks.OnDialogAsync(s, ClientNpcInteractReq.Parser.ParseFrom(body.Span)));
        routes.Map(31209, "tasks", async (s, _, body) =>
        {
            var area = ClientEnterAreaReq.Parser.ParseFrom(body.Span);
            // Tasks always see the area first. Dungeon entry happens only when the scene maps the
            // area id to a server-hosted region; a null region means nothing more is done.
            await tasks.OnAreaAsync(s, area);
            var region = scene.ServerHostedRegion(s, area.AreaId);
            if (region is not null)
                await dungeons.EnterFromRegionAsync(s, region);
        });
        routes.Map(31214, "tasks", async (s, _, body) =>
            await tasks.OnClientInteractAsync(s, TriggerTaskEventReq.Parser.ParseFrom(body.Span)));
        routes.Map(84011, "tasks", async (s, _, body) =>
        {
            var plotEnd = PlotActingEndReq.Parser.ParseFrom(body.Span);
            // A finished plot goes to tasks and then to dungeons. 84012 below notifies only
            // dungeons.
            await tasks.OnPlotEndAsync(s, plotEnd);
            await dungeons.PlotEndedAsync(s, plotEnd.PlotId);
        });
        routes.Map(84012, "tasks", async (s, _, body) =>
            await dungeons.PlotEndedAsync(s,
                PlotActingTriggerReq.Parser.ParseFrom(body.Span).PlotId));
        routes.Map(31207, "handler", async (_, _, _) => { });
        routes.Map(32709, "tasks", async (s, _, _) =>
            await tasks.ExitCutSceneAsync(s));
        routes.Map(31216, "tasks", async (s, _, body) =>
            await tasks.TrackAsync(s, TaskTrackReq.Parser.ParseFrom(body.Span)));
        routes.Map(83651, "tasks", async (s, _, _) =>
            await tasks.GoodsStackAsync(s));
        routes.Map(31206, "tasks", async (s, _, body) =>
            await tasks.FollowAsync(s, TaskFollowReq.Parser.ParseFrom(body.Span)));
        routes.Map(31202, "tasks", async (s, _, body) =>
            await tasks.AcceptAsync(s, TaskAcceptReq.Parser.ParseFrom(body.Span)));
        routes.Map(31205, "tasks", async (s, _, body) =>
            await tasks.DeliverAsync(s, TaskDeliveryReq.Parser.ParseFrom(body.Span)));
        routes.Map(31203, "tasks", async (s, _, body) =>
            await tasks.GiveUpAsync(s, TaskGiveUpReq.Parser.ParseFrom(body.Span)));
        routes.Map(30300, "gm", async (s, _, body) =>
            await gm.PanelAsync(s, GeneralGMProcReq.Parser.ParseFrom(body.Span)));
        routes.Map(77013, "feedback", async (s, _, body) =>
        {
            // Feedback from a session without a role is dropped silently.
            if (s.Role is null)
                return;
            // At most 16 KiB of the body is decoded. A 20,000-byte body yields only its first
            // 16,384 bytes, and a multi-byte character cut at that edge decodes as a replacement
            // character.
            var text = System.Text.Encoding.UTF8.GetString(body.Span[..Math.Min(body.Length, 16 * 1024)]);
            await chat.Feedback.SubmitAsync(s, text, "button");
        });
        routes.Map(30005, "scene", async (s, _, body) =>
        {
            // Role, attachment and scene generation are captured before any await, so a later
            // check can tell whether the session switched while loading.
            var start = s.Role;
            var startLease = s.Attachment;
            var startGeneration = s.SceneGeneration;
            var req = SceneLoadedReq.Parser.ParseFrom(body.Span);
            // The client's name-board limit is capped at 1000, so 5000 becomes 1000 and 200 stays
            // 200.
            s.WorldState.NameBoardLimit = Math.Min(req.NameBoardMaxCount, 1000);
            await scene.SceneLoadedAsync(s, req);
            var owners = s.Owners;
            // A publication operation exists only when the session has owners. The finally block
            // disposes it on every path, including the early return.
            var operation = owners is null
                ? null
                : await roleSessions.EnterScenePublicationAsync(owners, s);
            try
            {
                // If any captured value changed during the awaits above, the team and guild steps
                // are skipped for this now-stale load.
                if (!ReferenceEquals(s.Role, start)
                    || !ReferenceEquals(s.Attachment, startLease)
                    || s.SceneGeneration != startGeneration)
                    return;
                await teams.OnEnteredAsync(s);
                // The published flag is set before the guild online notification is awaited.
                s.GuildOnlinePublished = true;
                await guilds.OnlineChangedAsync(s, true);
                await guilds.SceneGuildIdAsync(s);
            }
            finally
            {
                operation?.Dispose();
            }
        });
        routes.Map(1, "daily", async (s, _, _) =>
        {
            var owners = s.Owners;
            var role = s.Role;
            // With both owners and a role, daily and dungeon reconciliation run inside
            // RunSessionAsync, holding the whole-role and lifecycle reservation keys for that role
            // id. Otherwise the same two calls run directly in the same order.
            if (owners is not null && role is not null)
            {
                await owners.RunSessionAsync(
                    "heartbeat",
                    [ReservationKey.Role(role.Id, "WholeRole"),
                     ReservationKey.Lifecycle(role.Id)],
                    s,
                    async () =>
                    {
                        await daily.ReconcileWindowsAsync(s);
                        await dungeons.ReconcileAsync(s);
                    });
            }
            else
            {
                await daily.ReconcileWindowsAsync(s);
                await dungeons.ReconcileAsync(s);
            }
            // Guild reconciliation and the Pong happen on both branches. The Pong carries the
            // server time from roleSessions.NowMs.
            await guilds.ReconcileOnHeartbeatAsync();
            await s.SendGameAsync(1, new Pong { ServerTimeMs = roleSessions.NowMs() });
        });
    }
}
