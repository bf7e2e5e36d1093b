/*
 * Runs several parts of the timed match dungeons: purchases from a run's shops, the camera that
 * lets dead players follow a living teammate, the shrinking poison circle, message routing, and
 * the service's start-up, login and save. Shop buys and watch changes run inside
 * RunMatchTransitionAsync, so they change the match's run state inside a match transition.
 * Watching sessions are kept in _spectators, which CanBeSeen, installed as the world's visibility
 * filter, uses to hide them from others. PlanZone fills run.Zone and run.Shrinks, PublishZoneAsync
 * releases those events as their times pass, CurrentCircle interpolates the live circle from the
 * shrinks, and PoisonVictims uses that circle to pick who takes damage.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>Time-boxed match dungeons.</summary>
public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>
    /// A purchase from one of this run's shops: paid in coins from the pack, held to the goods'
    /// global stock and to each player's own limit, and put into the pack. Requests for any other
    /// NPC are left to the other handlers.
    /// </summary>
    public async Task<bool> TryBuyAsync(GameSession session, BuyCommodityReq req)
    {
        // Returns false, leaving the request to other handlers, when the session is in no run or
        // the NPC uid matches none of this run's shops; past this line the request is claimed and
        // true is returned even if the buy fails.
        if (Chicken(session) is not (var match, var run, var me) || run.Shops.All(s => s.Unit.Uid != req.NpcId)) return false;
        // result starts as a failure code, so if the body never sets it the response still reports
        // failure; stock stays null unless the purchase succeeds, which gates the shop refresh at
        // the end.
        int result = 82, price = 0; GetDungeonShopResp? stock = null;
        await RunMatchTransitionAsync(match, "chicken buy", async () =>
        {
            // A non-zero code from CanAct becomes the response result unchanged.
            if ((result = CanAct(run, me, session)) != 0) return;
            // The shop is looked up again inside the transition, because the earlier check only
            // proved that the NPC belongs to the run.
            if (ShopInReach(run, session, req.NpcId) is not { } shop) { result = 804; return; }
            // An unknown commodity id and a zero or negative count are rejected alike, so the
            // multiplications below only see positive counts.
            if (!shop.Goods.TryGetValue(req.CommodityId, out var row) || req.Count <= 0) { result = 2301; return; }
            var good = new ShopCommodityConfig(row);
            // A limit of 0 in the table is no limit.
            if (good.GlobalPurchase > 0 && shop.Sold.GetValueOrDefault(req.CommodityId) + req.Count > good.GlobalPurchase
                || good.PurchaseNum > 0 && me.Bought.GetValueOrDefault(req.CommodityId) + req.Count > good.PurchaseNum)
            { result = 2304; return; }
            // The second element of ItemPerPrice is the unit cost, and with fewer than two
            // elements the goods cost nothing; a unit of 15 and a count of 3 give 45, and checked
            // arithmetic throws instead of wrapping on overflow.
            price = good.ItemPerPrice is [_, var unit, ..] ? checked((int)unit * req.Count) : 0;
            // Each unit of count yields ItemPerMount items, at least 1: a mount of 0 with a count
            // of 4 gives 4 items, a mount of 5 with a count of 4 gives 20.
            int item = (int)good.ItemId, amount = checked((int)Math.Max(1, good.ItemPerMount) * req.Count);
            // Coins are counted before anything changes, so a failed check leaves the pack and
            // both counters untouched.
            if (Count(me, ChickenRules.CurrencyItem) < price) { result = 192; return; }
            // The item needs a config row and the pack must take the whole amount; a partial fit
            // is refused rather than delivering part of the goods.
            if (ItemRow(item) is null || Fits(me, item, amount) < amount) { result = 82; return; }
            // Past all checks, payment, delivery and both counters are updated together in this
            // one transition.
            PayCoins(me, price);
            AddToPack(run, me, item, amount);
            // Both the shop's global counter and the player's own counter grow by the count,
            // feeding the limit check above on the next purchase.
            shop.Sold[req.CommodityId] = shop.Sold.GetValueOrDefault(req.CommodityId) + req.Count;
            me.Bought[req.CommodityId] = me.Bought.GetValueOrDefault(req.CommodityId) + req.Count;
            result = 0;
            // The stock list is rebuilt from every goods row of the shop, so the client gets fresh
            // remaining counts after this buy.
            stock = new GetDungeonShopResp();
            foreach (var (id, goods) in shop.Goods) stock.CommodityInfo[id] = GoodsInfo(shop, me, id, goods);
            await SyncRoundAsync(match, run, session);
        });
        // The buy response goes out after the transition whatever the outcome; count and buy times
        // are 0 unless the buy succeeded.
        await session.SendGameAsync(82332, new BuyCommodityResp { Result = result, CommodityId = req.CommodityId,
            Count = result == 0 ? req.Count : 0, Price = price,
            BuyTimes = result == 0 ? (int)me.Bought.GetValueOrDefault(req.CommodityId) : 0 });
        // The refreshed shop list is sent only after a successful buy.
        if (stock is not null) await session.SendGameAsync(DungeonShop, stock);
        return true;
    }
    /// <summary>
    /// Test hook listing each shop of the session's run with its unit uid, NPC id, position and
    /// goods ids; empty when the session is in no run.
    /// </summary>
    internal IReadOnlyList<(long Uid, int NpcId, float X, float Z, long[] Goods)> ShopsForTest(GameSession session) =>
        Chicken(session) is (_, var run, _) ? [.. run.Shops.Select(s => (s.Unit.Uid, s.Unit.NpcId, s.Unit.X, s.Unit.Z, s.Goods.Keys.ToArray()))] : Array.Empty<(long, int, float, float, long[])>();
    /// <summary>
    /// Claims an interaction with any of this run's shop NPCs and answers with result 0, echoing
    /// the request; for other NPCs it returns false so other handlers can answer.
    /// </summary>
    async Task<bool> TryShopInteractAsync(GameSession session, NpcInteractionReq req)
    {
        if (Chicken(session) is not (_, var run, _) || run.Shops.All(s => s.Unit.Uid != req.NpcUid)) return false;
        await session.SendGameAsync(32700, new NpcInteractionRsp { Result = 0, Req = req });
        return true;
    }
    /// <summary>
    /// Installed as the world's CanObserve filter: a session always sees itself, and no other
    /// viewer sees a session that is in _spectators.
    /// </summary>
    private bool CanBeSeen(GameSession viewer, GameSession subject) => viewer == subject || !_spectators.Contains(subject);
    /// <summary>
    /// Starts the auto-watch countdown only for a player who has not given up and has a fighting
    /// teammate; TickWatchAsync switches the camera once AutoWatchAtMs passes, and the notify
    /// carries that deadline in seconds.
    /// </summary>
    private async Task OfferWatchAsync(Match match, ChickenRun run, GameSession player, long now)
    {
        var me = run.Players[player];
        if (me.GaveUp || FightingMate(match, run, player) is null) return;
        me.AutoWatchAtMs = now + AutoWatchMs;
        await player.SendGameAsync(WatchNotify, new ChickenWatchNotify { AutoWatchTime = me.AutoWatchAtMs / 1000 });
    }
    /// <summary>First living teammate besides the given player, ordered by team index.</summary>
    private GameSession? FightingMate(Match match, ChickenRun run, GameSession player, long except = 0)
    {
        // Room members are gathered into a set once, so each teammate check is a lookup.
        var room = InRoom(match).ToHashSet();
        // The except id lets TickWatchAsync skip the teammate already being watched when it looks
        // for another.
        return Team(match, match.Faction[player]).Where(mate => mate != player && room.Contains(mate) &&
            !mate.Dead && run.Players[mate].State == RoundRoleStatus.InWar && match.Participants[mate].Id != except)
            .OrderBy(mate => run.Players[mate].TeamIndex).FirstOrDefault();
    }
    /// <summary>
    /// Client-requested camera change, run as a match transition; a PlayerId of 0 releases the
    /// camera.
    /// </summary>
    public async Task ChangeWatchAsync(GameSession session, ChickenChangeWatchPlayerReq req)
    {
        if (Chicken(session) is not (var match, var run, _)) return;
        await RunMatchTransitionAsync(match, "chicken watch", async () => { await WatchAsync(match, run, session, req.PlayerId, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()); });
    }
    private async Task WatchAsync(Match match, ChickenRun run, GameSession watcher, long target, long now)
    {
        var me = run.Players[watcher];
        // Any explicit choice cancels a pending auto-watch countdown, even when the target does
        // not change.
        me.AutoWatchAtMs = 0;
        // Choosing the current target again does nothing beyond clearing the countdown.
        if (me.Watching == target) return;
        me.Watching = target;
        // WatchSwitchMs starts the 3000 ms wait that TickWatchAsync keeps before moving the camera
        // off a teammate who stopped fighting.
        me.WatchSwitchMs = now;
        // Only dead or watching players change state: a target makes them Watch, target 0 returns
        // them to Death; any other state, such as InWar, is left as it is.
        if (me.State is RoundRoleStatus.Death or RoundRoleStatus.Watch) me.State = target != 0 ? RoundRoleStatus.Watch : RoundRoleStatus.Death;
        await SendCameraAsync(watcher, target);
        await SyncTeamAsync(match, match.Faction[watcher]);
        // Visibility is refreshed only when the watcher newly enters the spectator set, since Add
        // returns false for a member; target 0 never adds, and this method never removes.
        if (target != 0 && _spectators.Add(watcher)) await _world.RefreshVisibilityAsync(watcher);
        await FollowViewAsync(match, watcher, me);
    }
    /// <summary>Move the watcher's own unit onto the spectated teammate once it is more than
    /// 6 units away.</summary>
    private async Task FollowViewAsync(Match match, GameSession watcher, ChickenPlayer me)
    {
        // Nothing to follow when not watching or while the watcher's scene is loading.
        if (me.Watching == 0 || watcher.SceneLoading) return;
        // The target is looked up by participant id within the watcher's own faction, so only
        // teammates can be followed.
        GameSession? target = Team(match, match.Faction[watcher]).FirstOrDefault(p => match.Participants[p].Id == me.Watching);
        if (target is null || target.SceneLoading || target.WorldScene != watcher.WorldScene) return;
        // Within WatchViewSlack of the target the watcher stays put, so a move is not sent on
        // every tick.
        if (MonsterService.Distance(watcher.Position.X, watcher.Position.Z, target.Position.X, target.Position.Z) <= WatchViewSlack) return;
        // A clone is stored so the watcher and the target do not share one position object.
        var pos = target.Position.Clone();
        watcher.Position = pos;
        // The move keeps the watcher's facing, with BStop set and speed rate 1.
        await _world.MoveAsync(watcher, new WalkReq { Pos = pos, Face = watcher.Face, BStop = true, SpeedRate = 1 }, true);
    }
    private async Task ReappearAsync(GameSession player)
    {
        // The session leaves the spectator set even while loading, but the visibility refresh is
        // sent only when it was a spectator and is not loading.
        if (!_spectators.Remove(player) || player.SceneLoading) return;
        await _world.RefreshVisibilityAsync(player);
    }
    // CustomDataChange with the camera as a long custom field; 0 releases the camera.
    private static Task SendCameraAsync(GameSession watcher, long target) => watcher.Role is null || watcher.SceneLoading ? Task.CompletedTask : watcher.SendGameAsync(31018, new CustomDataChange { EntityId = watcher.Role.Id, CustomDatas = { LongCustom(CustomCamera, target) } });
    /// <summary>Keep every eliminated player's camera on a living teammate.</summary>
    private async Task TickWatchAsync(Match match, ChickenRun run, long now)
    {
        // Iterates a snapshot of the players, since the loop awaits WatchAsync and FollowViewAsync
        // for each.
        foreach (var (player, me) in run.Players.ToArray())
        {
            // Anyone in no run, alive, with RelifeUntilMs set or given up has the countdown
            // cleared, so it cannot fire later.
            if (Chicken(player) is null || !player.Dead || me.RelifeUntilMs > 0 || me.GaveUp) { me.AutoWatchAtMs = 0; continue; }
            if (me.Watching == 0)
            {
                // Once the countdown expires, the first fighting mate becomes the target; the is
                // var pattern always matches, so the null case is handled inside.
                if (me.AutoWatchAtMs != 0 && now >= me.AutoWatchAtMs && FightingMate(match, run, player) is var mate)
                    if (mate is not null) await WatchAsync(match, run, player, match.Participants[mate].Id, now);
                    else me.AutoWatchAtMs = 0;  // no living mate: the countdown lapses
                continue;
            }
            // fighting is true only when the watched teammate is alive, InWar and still in the
            // room.
            bool fighting = Team(match, match.Faction[player]).Any(mate =>
                match.Participants[mate].Id == me.Watching && !mate.Dead && run.Players[mate].State == RoundRoleStatus.InWar && InRoom(match).Contains(mate));
            // Following is applied each tick, whether or not the target is still fighting.
            await FollowViewAsync(match, player, me);
            // A watched teammate who stopped fighting is replaced only 3000 ms after the last
            // switch and only if another fighting mate exists; for a switch at 10000 and a death
            // at 11000, the new mate is chosen on the first tick at or after 13000.
            if (!fighting && now >= me.WatchSwitchMs + 3000 &&
                FightingMate(match, run, player, me.Watching) is { } nextMate)
                    await WatchAsync(match, run, player, match.Participants[nextMate].Id, now);
        }
    }
    private async Task StopWatchingAsync(Match match, ChickenRun run, GameSession player)
    {
        // The countdown and spectator membership are cleared even for a player who is not
        // watching.
        var me = run.Players[player]; me.AutoWatchAtMs = 0;
        _spectators.Remove(player);
        // The camera release is sent only when a target was set.
        if (me.Watching == 0) return; me.Watching = 0;
        await SendCameraAsync(player, 0);
    }

    /// <summary>Plan the circle from the zone schedule: each stage publishes its next target
    /// and wait, then shrinks toward it.</summary>
    void PlanZone(ChickenRun run, long start)
    {
        // ZonePublished of -1 means no event has been broadcast yet; both lists are cleared so a
        // run can be planned again.
        run.Zone.Clear(); run.ZonePublished = -1;
        var planned = run.Shrinks;
        planned.Clear();
        // The first stage starts from DieRadius centred on the island point.
        float toRadius = DieRadius, fromX = ChickenRules.IslandX, fromZ = ChickenRules.IslandZ;
        var at = start;
        int stageCount = ChickenRules.ZoneSchedule.Length;
        for (int index = 0; index < stageCount; index++)
        {
            var step = ChickenRules.ZoneSchedule[index];
            // movement is the drop in radius for this stage, never negative, and is passed to
            // RandomPoint; going from radius 300 to 200 gives 100.
            float movement = Math.Max(0, toRadius - step.EndRadius);
            float toX = fromX, toZ = fromZ;
            // Up to 20 random centres are tried until one has a walk height on the scene's nav
            // mesh; if none does, the last try is used anyway.
            for (int tries = 0; tries < 20; tries++)
            {
                (toX, toZ) = RandomPoint(run, fromX, fromZ, movement);
                if (_worldData.Map(ChickenScene)?.Nav?.WalkHeight(toX, toZ, 10) is not null) break;
            }
            // Each stage waits WaitSeconds, then shrinks for ShrinkSeconds; with wait 60 and
            // shrink 30 starting at t, stable is t+60000 and finished is t+90000.
            long stable = at + step.WaitSeconds * 1000L, finished = stable + step.ShrinkSeconds * 1000L;
            // The countdown event fires at the stage start, carrying the target centre in
            // hundredths and the end radius.
            run.Zone.Add(new(at, ChickenRules.VarPoisonCountDown, [0, at, stable, Centi(toX), Centi(toZ), step.EndRadius, 1]));
            // The shrink event fires when the wait ends, carrying both centres, both radii and the
            // stage number out of the total.
            run.Zone.Add(new(stable, ChickenRules.VarPoisonShrinkMain, [0, stable, finished,
                Centi(fromX), Centi(fromZ), Centi(toX), Centi(toZ), (long)toRadius, step.EndRadius, index + 1, stageCount]));
            // The same geometry is kept in Shrinks, which CurrentCircle reads and PoisonVictims
            // uses.
            planned.Add(new(stable, finished,
                fromX, fromZ, toX, toZ, toRadius, step.EndRadius, index + 1));
            // The next stage starts from this stage's end circle and end time.
            toRadius = step.EndRadius; fromX = toX; fromZ = toZ;
            at = finished;
        }
    }
    /// <summary>
    /// Rounds to hundredths of a unit: 1.5 becomes 150, 12.34 becomes 1234.
    /// </summary>
    static long Centi(float v) => (long)Math.Round(v * 100f);
    /// <summary>The circle's live geometry and stage index at a given time.</summary>
    static (float X, float Z, float Radius, int Circle) CurrentCircle(ChickenRun run, long now)
    {
        var planned = run.Shrinks;
        // Before any plan, the circle is the whole island at DieRadius with stage 0.
        if (planned.Count == 0) return (ChickenRules.IslandX, ChickenRules.IslandZ, DieRadius, 0);
        foreach (var step in planned)
        {
            // During a stage's wait the circle keeps the previous stage's size and reports that
            // stage's number.
            if (now < step.StartMs) return (step.FromX, step.FromZ, step.FromRadius, step.Circle - 1);
            if (now < step.EndMs)
            {
                // t runs from 0 to 1 across the shrink, so halfway through a shrink from radius
                // 300 to 200 the radius is 250; a zero-length shrink never reaches here, so the
                // division never divides by zero.
                float t = (float)(now - step.StartMs) / (step.EndMs - step.StartMs);
                return (step.FromX + ((step.ToX - step.FromX) * t), step.FromZ + ((step.ToZ - step.FromZ) * t),
                    step.FromRadius + ((step.ToRadius - step.FromRadius) * t), step.Circle);
            }
        }
        // Once the last shrink has ended, its final circle stays.
        var last = planned[^1];
        return (last.ToX, last.ToZ, last.ToRadius, last.Circle);
    }
    private async Task PublishZoneAsync(Match match, ChickenRun run, long now)
    {
        var fire = new List<DungeonVar>();
        // Publishes every event whose time has come, in plan order, so one late call catches up on
        // several; ZonePublished advances as each is taken.
        while (run.ZonePublished + 1 < run.Zone.Count && run.Zone[run.ZonePublished + 1].AtMs <= now)
        {
            var step = run.Zone[++run.ZonePublished];
            fire.Add(Var(step.VarId, step.Values));
        }
        // Fired events are broadcast as one batch, and only when there are any.
        if (fire.Count > 0) await BroadcastVarsAsync(match, fire);
    }
    private static IEnumerable<DungeonVar> ZoneVars(ChickenRun run)
    {
        // Latest published value of each of the two zone script variables.
        foreach (int varId in new[] { ChickenRules.VarPoisonCountDown, ChickenRules.VarPoisonShrinkMain })
        {
            ZoneEvent? current = null;
            // Later entries overwrite earlier ones, so the last published event per variable wins;
            // events past ZonePublished are ignored.
            for (int index = 0; index <= run.ZonePublished && index < run.Zone.Count; index++)
                if (run.Zone[index].VarId == varId) current = run.Zone[index];
            if (current is not null) yield return Var(current.VarId, current.Values);
        }
    }

    /// <summary>Sessions standing outside the survivor circle that are loaded, alive and still
    /// in the round, with the poison each takes: a share of its own max HP, in basis points
    /// of the current circle's strength.</summary>
    private IEnumerable<(GameSession Player, long Amount)> PoisonVictims(Match match, ChickenRun run, long now)
    {
        var (x, z, radius, circle) = CurrentCircle(run, now);
        long strength = ChickenRules.PoisonBasisPoints(circle);
        foreach (var player in InRoom(match).ToArray())
        {
            // Dead players, players not InWar and sessions without Progress are skipped.
            if (player.Dead || run.Players[player].State != RoundRoleStatus.InWar || player.Progress is null) continue;
            // A player exactly on the edge counts as inside.
            if (MonsterService.Distance(player.Position.X, player.Position.Z, x, z) <= radius) continue;
            long max = _character.Stats(player)[101];
            // Damage is the stat value times strength over 10000, at least 1: 5000 at 200 basis
            // points gives 100, while 40 at 200 gives 0 by integer division and is raised to 1.
            yield return (player, Math.Max(1, max * strength / 10000));
        }
    }
    /// <summary>
    /// Decides whether a client message belongs to this service; start and cancel count only for
    /// the two entries without MultiDungeon data, cancel also checks NextMatchData, and NPC
    /// messages are checked with IsMatchNpc, passing true only for 32700.
    /// </summary>
    internal bool IsOwnerRequest(uint message, ReadOnlyMemory<byte> body) => message switch
    {
        OnePieceInfo or DragonClaim => true,
        StartMatch => StartMatchReq.Parser.ParseFrom(body.Span) is { MatchEntryId: ChickenEntry or DragonEntry } s && s.MatchData?.MultiDungeon is null,
        CancelMatch => CancelMatchReq.Parser.ParseFrom(body.Span) is { MatchEntryId: ChickenEntry or DragonEntry } c && c.MatchData?.MultiDungeon is null && c.NextMatchData?.MultiDungeon is null,
        Ready => MatchReadyReq.Parser.ParseFrom(body.Span).MatchEntryId is ChickenEntry or DragonEntry,
        DungeonService.Enter => _data.Row("OnePieceRewardConfig", EnterDungeonReq.Parser.ParseFrom(body.Span).SceneEntry) is not null,
        32700 => NpcInteractionReq.Parser.ParseFrom(body.Span) is var i && (IsRiftUid(i.NpcUid) || IsMatchNpc(i.NpcUid, true)),
        DungeonShop => IsMatchNpc(GetDungeonShopReq.Parser.ParseFrom(body.Span).NpcGuid, false),
        82332 => IsMatchNpc(BuyCommodityReq.Parser.ParseFrom(body.Span).NpcId, false),
        _ => false
    };
    internal static DBCasualBattleInfo CasualInfo(State state, int startMmr)
    {
        // Converts stored casual stats to the message type field by field.
        static CasualBattleStats Wire(CasualStats s) => new()
        {
            PersonalScore = s.PersonalScore, Damage = s.Damage, Kills = s.Kills, Assists = s.Assists,
            DamageTaken = s.DamageTaken, Healing = s.Healing
        };
        return new()
        {
            Mmr = state.CasualMmr == 0 ? startMmr : state.CasualMmr,
            BestRecord = Wire(state.CasualBest), LifetimeTotal = Wire(state.CasualTotal),
            RecentRecords = { state.CasualRecords.Select(r => new CasualBattleHistoryRecord { ResultId = r.ResultId, BattleTime = r.BattleTime, Outcome = r.Outcome }) }
        };
    }
    private static (long Id, string Name, int Profession) Presentation(Match match, GameSession player)
    {
        Participant row = match.Participants[player];
        // The live role name and career are used only while the session still holds the same role,
        // owner and attachment objects as its participant row and has progress; otherwise the
        // row's saved values are used.
        if (ReferenceEquals(player.Role, row.Role) && ReferenceEquals(player.Owner, row.Owner) &&
            ReferenceEquals(player.Attachment, row.Lease) && player.Progress is { } progress)
            return (row.Id, player.Role.Name, progress.Career);
        return (row.Id, row.Name, row.Career);
    }

    internal (int, int)? ChickenTestShape { get; set; }
    internal Func<Task>? AfterSettlementAdmissionForTest { get; set; }
    internal Action? SettlementCompletedForTest { get; set; }
    internal int ActiveMatchCountForTest => _matches.Count;

    /// <summary>Sessions currently watching another survivor; hidden from everyone else.</summary>
    readonly HashSet<GameSession> _spectators = new(ReferenceEqualityComparer.Instance);
    readonly Dictionary<int, List<GameSession>> _queue = new();
    readonly Dictionary<GameSession, GameSession[]> _queueGroup = new();
    readonly Dictionary<GameSession, Match> _preparing = new();
    readonly Dictionary<GameSession, Match> _active = new();
    readonly Dictionary<long, Match> _matches = new();
    readonly HashSet<long> _pendingDeliveryRoles = new();
    long _lastSecond = -1;
    readonly Dictionary<GameSession, Treasure> _treasure = new();
    readonly Dictionary<GameSession, RiftVote> _riftVotes = new();
    readonly Dictionary<long, RiftStone> _riftStones = new();
    readonly Dictionary<long, int> _riftMapTotals = new();
    long _riftRound = -1;

    /// <summary>
    /// Hooks the service into other services: scene load and leave, kill and death events, damage,
    /// heal and cast callbacks, revive ownership, the match skill and attribute rules, and the
    /// world's visibility filter.
    /// </summary>
    public TimedBattleService(GameData data, TimedTodoSchedule schedule, TimeProvider time, RoleStore roles, AccountStore accounts, CharacterService character, FunctionService functions, AwardService awards, TaskService tasks, InstanceService instances, SceneService scene, WorldData worldData, MonsterService monsters, CombatService combat, SessionRegistry sessions, TeamService teams, LifeJobService life, GameLoop loop, BuffService buffs, SkillService skills, World world, IOptions<ServerOptions> options, ILogger<TimedBattleService> log, GmCommands gm, PraiseService praise, TestingSwitches testing)
    {
        _praise = praise;
        _testing = testing;
        gm.Register("rift", "| new | party [min] | <star 1-6> [boss name] (Rift Crisis test aid: status, new round, smallest party, or a stone next to you)", RiftGmAsync);
        _teams = teams; _life = life; life.ProjectedRestrictions.Add(RiftRestriction); _data = data; _schedule = schedule; _time = time; _roles = roles; _accounts = accounts; _character = character; _functions = functions; _awards = awards; _tasks = tasks; _instances = instances; _scene = scene; _worldData = worldData; _monsters = monsters; _sessions = sessions; _loop = loop; _log = log; _combat = combat; _buffs = buffs; _skills = skills; _world = world; _options = options.Value;
        scene.Loaded.Add(LoadedAsync); scene.Leaving.Add(LeavingAsync);
        combat.Killed.Add(OnePieceKilledAsync);
        combat.PlayerDied.Add(ChickenDiedAsync); combat.PlayerDied.Add(OnePieceDiedAsync);
        combat.ReviveInfoOwners.Add(OwnsRevive);
        combat.MatchSkillRule = MatchSkillRule;
        combat.PvpDealt.Add(ChickenDealt); combat.Healed.Add(ChickenHealed); combat.CastLanded.Add(ChickenCastAsync);
        world.CanObserve = CanBeSeen;
        combat.Dealt.Add(DragonDealt);
        combat.Killed.Add(DragonBossKilledAsync);
        character.MatchAttributes = MatchAttributes;
    }

    public async Task LoginAsync(GameSession session)
    {
        // Sessions without a role get no timed battle state.
        if (session.Role is null) return;
        byte[]? saved = _roles.LoadTimedBattle(session.Role.Id);
        // Missing saved data, or data that deserialises to null, falls back to a fresh State.
        session.TimedBattle = saved is null ? new State() : JsonSerializer.Deserialize<State>(saved) ?? new State();
        // Pending deliveries run before the battle state sync and the map send.
        await DeliverPendingAsync(session);
        await SyncBattleStateAsync(session, true);
        await SendOnePieceMapAsync(session);
    }
    private async Task SaveAsync(GameSession session, State next)
    {
        if (session.Role is null) return;
        var plan = _roles.NewTransaction();
        plan.RoleBlob(session.Role.Id, "timed_battle", JsonSerializer.SerializeToUtf8Bytes(next));
        // The new state is put on the session inside the callback passed to CommitAsync rather
        // than before the call.
        await _roles.CommitAsync(plan, "timed-battle/state", _ => session.TimedBattle = next);
    }
}
