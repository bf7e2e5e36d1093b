/*
 * Spawns gathering nodes on public-line runtime maps from authored spawn points, carries a
 * player's timed or mini-game gather through to a reward settlement, and respawns depleted nodes
 * after a refresh delay. Each runtime map has a GatherRuntime that counts in-flight async work in
 * Pending and holds queued deadlines; Tick starts due deadlines, and RetireRuntimeAsync marks the
 * runtime retired, waits for Pending to reach zero, then drops its pending gathers, nodes and
 * groups. TryInteractAsync records one PendingGather per session and schedules completion or
 * mini-game expiry, which lead to SettleAsync revalidating, resolving and committing the reward
 * under a character lock. _settlingNodes admits one settlement per node at a time, and when the
 * commit state is unknown the role is flagged for recovery while ReconcileSourceAsync polls the
 * durable reward source.
 */
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;
using System.Collections.Immutable;

namespace LansaNix.Server.Game;

public sealed class GatheringService : IGameTicker
{
    public const uint Interaction = 32700, StateChange = 32702, EntityBaseChange = 31049, MiniGame = 33516;
    /// <summary>
    /// Node uids are UidBase OR the serial, so the first node gets 4398046511104 | 1 =
    /// 4398046511105; the slack is added to each node's interact distance in Near.
    /// </summary>
    private const long UidBase = 1L << 42; private const float InteractionSlack = 1.5f;
    private readonly World _world; private readonly WorldData _worldData; private readonly GameData _data; private readonly GameLoop _loop; private readonly LifeJobService _lifeJobs; private readonly CharacterService _character; private readonly FunctionService _functions; private readonly ILogger<GatheringService> _log;
    private long _serial;
    /// <summary>
    /// Live gathering nodes by uid; OwnsNode and TryInteractAsync use this to tell gathering nodes
    /// from other units.
    /// </summary>
    private readonly Dictionary<long, GatheringUnit> _nodes = [];
    /// <summary>
    /// At most one gather in progress per session; its presence blocks a second interaction.
    /// </summary>
    private readonly Dictionary<GameSession, PendingGather> _pending = [];
    /// <summary>
    /// Nodes with a settlement running or awaiting recovery; membership rejects new interactions
    /// and a second concurrent settlement on the same node.
    /// </summary>
    private readonly HashSet<long> _settlingNodes = [];
    private readonly Dictionary<(RuntimeMapKey Runtime, int Group, int Refresh), GatherGroup> _groups = [];
    /// <summary>
    /// One entry per spawned runtime; its presence is also what stops EnsureSpawnedAsync from
    /// spawning the same runtime twice.
    /// </summary>
    private readonly Dictionary<RuntimeMapKey, GatherRuntime> _runtimes = [];
    private readonly Random _random = new();
    public GatheringService(SceneService scene, World world, WorldData worldData, GameData data, GameLoop loop, LifeJobService lifeJobs,
        CharacterService character, FunctionService functions, PublicLineManager lines, ILogger<GatheringService> log)
    { _world = world; _worldData = worldData; _data = data; _loop = loop; _lifeJobs = lifeJobs; _character = character; _functions = functions; _log = log;
        // Only scenes with InstanceId 0 spawn nodes; leaving a scene cancels the session's gather.
        scene.Loaded.Add(s => s.InstanceId == 0 ? EnsureSpawnedAsync(s.RuntimeMap) : Task.CompletedTask); scene.Leaving.Add(s => InterruptAsync(s));
        // The retire handler is placed at the front of the Retiring list, and HasPendingWork lets
        // the line manager see queued or running gathering work.
        lines.HasPendingWork.Add(HasPendingWork); lines.Retiring.Insert(0, RetireRuntimeAsync); }
    public bool OwnsNode(long uid) => _nodes.ContainsKey(uid);
    public Task EnsureSpawnedAsync(long scene) => EnsureSpawnedAsync(RuntimeMapKey.Public(scene));
    public async Task EnsureSpawnedAsync(RuntimeMapKey runtime)
    {
        // Rejects non-public-line runtimes, scenes without map data and runtimes already
        // registered.
        if (runtime.Kind != RuntimeMapKind.PublicLine || _worldData.Map(runtime.SceneEntry) is not { } map || _runtimes.ContainsKey(runtime)) return;
        // The runtime is registered before any await so a concurrent call sees it, and the spawn
        // itself counts as pending work so retirement waits for it.
        var owner = new GatherRuntime(); _runtimes[runtime] = owner; owner.Pending++;
        try {
        foreach (var batch in map.GatheringPoints.GroupBy(p => (p.GroupId, p.RefreshId)))
        {
            if (owner.Retired) break;
            // Points are filled in ascending id order, and points on non-walkable ground are
            // dropped for good.
            var points = batch.OrderBy(p => p.Id).Where(p => ValidPoint(map, p)).ToArray();
            if (points.Length == 0) continue;
            // The group is registered before filling so DepleteAsync can later find it and
            // schedule refills.
            GatherGroup group = new(runtime, owner, points); _groups[(runtime, batch.Key.GroupId, batch.Key.RefreshId)] = group;
            await FillAsync(group, group.Target);
        }
        }
        finally {EndPending(owner);}
    }
    /// <summary>
    /// Balances every Pending++; when the count returns to zero on a retired runtime it releases
    /// the RetireRuntimeAsync waiter, and TrySetResult ignores repeat completion.
    /// </summary>
    private static void EndPending(GatherRuntime owner) { if (--owner.Pending == 0 && owner.Retired) owner.Quiesced.TrySetResult(); }
    public bool HasPendingWork(RuntimeMapKey runtime) => _runtimes.TryGetValue(runtime, out GatherRuntime? owner) && (owner.Pending > 0 || owner.Deadlines.Count > 0);
    /// <summary>
    /// Due times are in loop time; work is dropped once retired, and the optional session tag lets
    /// InterruptAsync and SettleAsync remove that session's deadlines.
    /// </summary>
    private void Schedule(GatherRuntime owner, TimeSpan delay, Func<Task> work, GameSession? session = null)
    { if (!owner.Retired) owner.Deadlines.Add((_loop.Now + delay, work, session)); }
    public void Tick(GameTime time)
    {
        // Works on a snapshot because deadline work can retire runtimes and change the dictionary.
        foreach (GatherRuntime owner in _runtimes.Values.ToArray())
        {
            if (owner.Retired || owner.Deadlines.Count == 0) continue;
            (TimeSpan Due, Func<Task> Work, GameSession? Session)[] due = [.. owner.Deadlines.Where(d => d.Due <= time.Now)];
            // Due entries are removed before running, so each deadline fires once even if its work
            // schedules a new one.
            owner.Deadlines.RemoveAll(d => d.Due <= time.Now);
            // Pending is raised before the detached run so retirement cannot finish while the work
            // is still queued.
            foreach (var deadline in due) {owner.Pending++; _loop.TrackRuntimeDetached("gathering deadline", () => RunDeadlineAsync(owner, deadline.Work));}
        }
    }
    /// <summary>
    /// Errors are only logged, and EndPending always runs to balance the increment made by the
    /// caller.
    /// </summary>
    private async Task RunDeadlineAsync(GatherRuntime owner, Func<Task> work)
    {
        try { if (!owner.Retired) await work(); }
        catch (Exception e) { _log.LogError(e, "Gathering deadline failed"); }
        finally { EndPending(owner); }
    }
    /// <summary>
    /// Removing the runtime first makes later lookups fail, so in-flight work that resumes sees no
    /// owner; cleanup then waits for all pending work before touching nodes.
    /// </summary>
    public async Task RetireRuntimeAsync(RuntimeMapKey runtime)
    {
        if (!_runtimes.Remove(runtime, out GatherRuntime? owner)) return;
        owner.Retired = true; owner.Deadlines.Clear();
        if (owner.Pending > 0) await owner.Quiesced.Task;
        foreach (var session in _pending.Where(p => p.Value.Node.RuntimeMap == runtime).Select(p => p.Key).ToArray())
            _pending.Remove(session);
        foreach (GatheringUnit node in _nodes.Values.Where(n => n.RuntimeMap == runtime).ToArray())
        {
            _nodes.Remove(node.Uid); _settlingNodes.Remove(node.Uid);
            await _world.RemoveUnitAsync(node);
        }
        foreach (var key in _groups.Keys.Where(k => k.Runtime == runtime).ToArray()) _groups.Remove(key);
    }
    private static bool ValidPoint(MapWorld map, GatheringSpawnPoint p)
    { MapPoint position = map.Grounded(p.Position); return map.Nav == null || map.IsWalkable(position.X, position.Y, position.Z); }
    /// <summary>
    /// Fills unoccupied points in id order until Occupied reaches the target. A point is left empty
    /// for this pass when no template wins, or the NPC, collection or interaction row is missing,
    /// or the interaction's _iStatusID is not 5.
    /// </summary>
    private async Task FillAsync(GatherGroup group, int target)
    {
        if (group.Owner.Retired || _worldData.Map(group.Runtime.SceneEntry) is not { } map) return;
        foreach (GatheringSpawnPoint point in group.Points)
        {
            if (group.Owner.Retired || group.Occupied.Count >= target) break;
            if (group.Occupied.Contains(point.Id)) continue;
            int npcId = WeightedTemplate(point.Candidates); if (npcId == 0) continue;
            if (_data.Row("NPCConfig", npcId) is not {} npc) continue;
            long collectionId = GameData.Int(npc, "_iSubTypeValue");
            if (_data.Row("LifeCollectionConfig", collectionId) is not {} collection) continue;
            int interactId = FirstInt(npc, "_iInteractID");
            if (interactId <= 0 || _data.Row("NPCInteractConfig", interactId) is not {} interaction) continue;
            if (GameData.Int(interaction, "_iStatusID") != 5) continue;
            MapPoint p = map.Grounded(point.Position);
            // The first _iCTimes entry becomes the shared limit and the second the per-role limit;
            // interact distance is at least 1 and the cooldown is at least 0 seconds.
            GatheringUnit node = new() {
                Uid = UidBase | ++_serial, SceneEntry = group.Runtime.SceneEntry, RuntimeMap = group.Runtime, X = p.X, Y = p.Y, Z = p.Z, Face = point.Position.Face,
                Source = point, NpcId = npcId, CollectionId = collectionId, InteractionId = interactId, GenerationId = Guid.NewGuid().ToString("N"),
                Name = _data.TextOf(npc, "_kName"), Camp = (int)GameData.Int(npc, "_iCamp"),
                InteractDistance = Math.Max(1, GameData.Int(npc, "_iInteractDistance")), SharedLimit = NthInt(npc, "_iCTimes", 0),
                PersonalLimit = NthInt(npc, "_iCTimes", 1), CooldownSeconds = Math.Max(0, (int)GameData.Int(npc, "_iInterval")),
                BornTimeMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            };
            // Occupied and _nodes are updated before the await so an overlapping fill cannot reuse
            // the point.
            group.Occupied.Add(point.Id); _nodes[node.Uid] = node;
            await _world.AddUnitAsync(node);
            // If retirement ran during AddUnitAsync, its sweep may have missed this node, so it is
            // taken out of the world here.
            if (group.Owner.Retired && _nodes.Remove(node.Uid)) await _world.RemoveUnitAsync(node);
        }
        _log.LogInformation("Gathering group {Group}/{Refresh} on {Scene}: {Count}/{Target} authored points live",
            group.Points[0].GroupId, group.Points[0].RefreshId, group.Runtime, group.Occupied.Count, group.Target);
    }
    /// <summary>
    /// With candidates (A,30),(B,70), total is 100; a roll of 45 leaves 15 after A, then -55 after
    /// B, so B is chosen. A non-positive total returns 0, which FillAsync treats as no spawn.
    /// </summary>
    private int WeightedTemplate(IReadOnlyList<(int Id, int Rate)> candidates)
    {
        int total = candidates.Sum(c => c.Rate); if (total <= 0) return 0;
        int roll = _random.Next(total);
        foreach ((int id, int rate) in candidates) { roll -= rate; if (roll < 0) return id; }
        return candidates[^1].Id;
    }
    private static int FirstInt(System.Text.Json.JsonElement row, string field) => NthInt(row, field, 0);
    /// <summary>
    /// Yields 0 when the field is missing, is not an array, is too short, or the element has no
    /// numeric value.
    /// </summary>
    private static int NthInt(System.Text.Json.JsonElement row, string field, int index)
        => (row.TryGetProperty(field, out var v) && v.ValueKind == System.Text.Json.JsonValueKind.Array && v.GetArrayLength() > index ? (int)(GameData.Number(v[index]) ?? 0) : 0);
    /// <summary>
    /// Takes the larger of the node's in-memory count and the persisted per-map count for this
    /// spawn point; requires a role.
    /// </summary>
    private static int PersonalCount(GameSession session, GatheringUnit node)
    {
        int shared = node.PersonalCounts.GetValueOrDefault(session.Role!.Id);
        int persisted = session.LifeJob?.GeneralCollectionTimesByMap.GetValueOrDefault(node.SceneEntry)?.Times.GetValueOrDefault(node.Source.Id) ?? 0;
        return Math.Max(shared, persisted);
    }
    /// <summary>
    /// Returns 806 when a config row is missing or _iNPCCondition is non-zero, 0 when all three
    /// conditions pass, else 6618.
    /// </summary>
    private int InteractionCondition(GameSession session, GatheringUnit node)
    {
        var interaction = _data.Row("NPCInteractConfig", node.InteractionId); var npc = _data.Row("NPCConfig", node.NpcId);
        if (interaction == null || npc == null) return 806;
        if (GameData.Int(interaction.Value, "_iNPCCondition") != 0) return 806;
        return _functions.ConditionMet(session, GameData.Int(npc.Value, "_kNpcShowCondition"))
            && _functions.ConditionMet(session, GameData.Int(interaction.Value, "_iCondition"))
            && _functions.ConditionMet(session, GameData.Int(interaction.Value, "_iButtenCond")) ? 0 : 6618;
    }
    /// <summary>
    /// Returns false only for uids that are not gathering nodes; otherwise it always answers the
    /// request and returns true. Checks run in order and the first failure sets the code: 801, then
    /// 284, 806, 804, 161, the interaction gate, and finally the life-job check.
    /// </summary>
    public async Task<bool> TryInteractAsync(GameSession session, NpcInteractionReq req)
    {
        if (!_nodes.TryGetValue(req.NpcUid, out GatheringUnit? node)) return false;
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        int gate = session.Role is null ? 801 : InteractionCondition(session, node);
        int code = session.Role is null ? 801
            : session.SceneLoading || session.SceneEntry != node.SceneEntry || session.WorldScene != node.WorldScene || !_runtimes.TryGetValue(node.RuntimeMap, out GatherRuntime? nodeOwner) || nodeOwner.Retired || req.SceneConfigId != session.SceneEntry ? 284
            : session.Dead || req.InteractionId != node.InteractionId ? 806
            : !session.VisibleUnits.Contains(node) || !Near(session, node) ? 804
            : node.Depleted || _settlingNodes.Contains(node.Uid) || _pending.ContainsKey(session) || (node.PersonalLimit > 0 && PersonalCount(session, node) >= node.PersonalLimit) || node.Cooldowns.GetValueOrDefault(session.Role!.Id) >= now / 1000 ? 161
            : gate != 0 ? gate : _lifeJobs.CheckGather(session, node.CollectionId);
        await session.SendGameAsync(Interaction, new NpcInteractionRsp { Result = code, Req = req });
        if (code != 0) return true;
        // The row existed at spawn, since FillAsync required it, so the null-forgiving access
        // depends on the data staying loaded.
        var collection = _data.Row("LifeCollectionConfig", node.CollectionId)!.Value;
        int duration = Math.Max(1, _lifeJobs.GatheringDuration(session, node.CollectionId));
        int action = FirstInt(collection, "_iPlayParam"); int gameId = SelectedGame(collection);
        // A mini-game replaces the gather time with the countdown seconds times 1000 plus
        // _iDuration; a countdown of 3 and an _iDuration of 8000 give 11000 ms.
        if (gameId > 0 && _data.Row("LifeGameConfig", gameId) is { } miniGame)
            duration = (_data.Table("PublicParamConfig").TryGetValue("LifeJobGameCountdown", out System.Text.Json.JsonElement param) ? Math.Max(0, (int)(GameData.Number(param) ?? 0)) * 1000 : 0)
                + Math.Max(1, (int)GameData.Int(miniGame, "_iDuration"));
        else gameId = 0;
        long end = now + duration;
        var state = new CollectionState { PlayInfo = new InteractPlayInfo { PlayConfigId = action, PlayEndTimeStamp = end } };
        if (gameId > 0) state.MinigameInfo = new CollectMinigameInfo { MiniGameId = gameId, Round = 1, NpcId = node.Uid, JobId = (int)GameData.Int(collection, "_iJobId") };
        // Each attempt gets its own source key from the node's generation and a fresh guid, which
        // the durable commit check later looks up.
        string sourceKey = $"gather/{RewardSourceId.ProcessRun}/{node.GenerationId}/{Guid.NewGuid():N}";
        // The start position is cloned so later movement is measured against where the gather
        // began.
        _pending[session] = new(node, session.Position.Clone(), now, end, gameId, sourceKey);
        await session.SendGameAsync(StateChange, new InteractChangeNtf { Uid = session.Role!.Id, DataInfo = new() { EType = InteractInfo.Types.EState.Collection, StateId = 5, ActiveObjId = node.Uid, InteractConfigId = node.InteractionId, CollectionInfo = state } });
        // A timed gather completes at the end time; a mini-game gets 5000 ms of grace, the same
        // window FinishMiniGameAsync accepts, before it is interrupted.
        if (gameId == 0) Schedule(_runtimes[node.RuntimeMap], TimeSpan.FromMilliseconds(duration), () => CompleteAsync(session, node.Uid), session);
        else Schedule(_runtimes[node.RuntimeMap], TimeSpan.FromMilliseconds(duration + 5000), () => ExpireMiniGameAsync(session, node.Uid), session);
        return true;
    }
    /// <summary>
    /// Rows are [rate, gameId] pairs with a positive rate; if the winning id has no LifeGameConfig
    /// row the result is 0, with no re-roll.
    /// </summary>
    private int SelectedGame(System.Text.Json.JsonElement collection)
    {
        if (!collection.TryGetProperty("_iGameplay", out var games) || games.ValueKind != System.Text.Json.JsonValueKind.Array) return 0;
        List<(int Rate, int GameId)> candidates = [];
        foreach (var row in games.EnumerateArray())
        {
            if (row.ValueKind != System.Text.Json.JsonValueKind.Array || row.GetArrayLength() < 2) continue;
            int rate = (int)(GameData.Number(row[0]) ?? 0); int id = (int)(GameData.Number(row[1]) ?? 0);
            if (rate > 0) candidates.Add((rate, id));
        }
        int total = candidates.Sum(c => c.Rate); if (total <= 0) return 0;
        int roll = _random.Next(total);
        foreach ((int rate, int id) in candidates) { roll -= rate; if (roll < 0) return id > 0 && _data.Row("LifeGameConfig", id) is {} ? id : 0; }
        return 0;
    }
    private static bool Near(GameSession session, GatheringUnit node)
    {
        const float slack = InteractionSlack;
        // For an interact distance of 1 the limit is 2.5, compared as a squared 3D distance of at
        // most 6.25.
        float dx = session.Position.X - node.X, dz = session.Position.Z - node.Z, maximum = node.InteractDistance + slack;
        return dx*dx + (session.Position.Y-node.Y)*(session.Position.Y-node.Y) + dz*dz <= maximum*maximum;
    }
    private async Task CompleteAsync(GameSession session, long nodeUid)
    {
        // Stale deadlines are ignored when the session now gathers another node or is in a
        // mini-game.
        if (!_pending.TryGetValue(session, out PendingGather? pending) || pending.Node.Uid != nodeUid || pending.GameId != 0) return;
        // If the wall clock has not reached EndMs, the completion is rescheduled for the remaining
        // milliseconds.
        if (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() < pending.EndMs)
        { if (_runtimes.TryGetValue(pending.Node.RuntimeMap, out GatherRuntime? runtime)) Schedule(runtime, TimeSpan.FromMilliseconds(pending.EndMs - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()), () => CompleteAsync(session, nodeUid), session); return; }
        await SettleAsync(session, pending, 0);
    }
    public async Task FinishMiniGameAsync(GameSession session, FinishLifeJobGameReq req)
    {
        static bool validRating(int rating) => rating >= 1 && rating <= 5;
        // Accepted only for the same game and node, a rating from 1 to 5, and an existing award
        // row for that rating.
        int code = _pending.TryGetValue(session, out PendingGather? pending) && pending.GameId != 0 && pending.GameId == req.GameId && pending.Node.Uid == req.NpcGuid && validRating(req.Rating) && _data.Row("LifeGamePlayAward", req.Rating) is not null ? 0 : 806;
        if (code == 0) {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Results are accepted from EndMs up to 5000 ms after it; outside that window the code
            // is 161.
            if (now < pending!.EndMs || now > pending.EndMs + 5000) code = 161;
            else
            {
                int extra = Math.Max(0, (int)GameData.Int(_data.Row("LifeGamePlayAward", req.Rating)!.Value, "_iExtraAwardNum"));
                code = await SettleAsync(session, pending, extra);
            }
        }
        // A response is always sent, including for rejected or failed settlements.
        await session.SendGameAsync(MiniGame, new FinishLifeJobGameResp { Result = code });
    }
    private async Task ExpireMiniGameAsync(GameSession session, long nodeUid)
    { if (_pending.TryGetValue(session, out PendingGather? p) && p.Node.Uid == nodeUid && p.GameId > 0) await InterruptAsync(session); }
    private async Task<int> SettleAsync(GameSession session, PendingGather pending, int extraAwards)
    {
        // A different or missing pending gather means this call is stale.
        if (!_pending.TryGetValue(session, out PendingGather? current) || current != pending) return 161;
        GatheringUnit node = pending.Node; if (!_runtimes.TryGetValue(node.RuntimeMap, out GatherRuntime? owner) || owner.Retired) return 801;
        // A retry must use the extra-award count frozen by the first resolution.
        if (pending.ExtraAwards is int frozen && frozen != extraAwards) return 806;
        // Clears this session's completion or expiry deadlines so they cannot settle again.
        owner.Deadlines.RemoveAll(d => d.Session == session);
        // Another settlement holds the node, so this session is told it is idle and gets 161.
        if (!_settlingNodes.Add(node.Uid)) {await SendIdleAsync(session, true); return 161;}
        owner.Pending++;
        // When set, the node stays in _settlingNodes and the finally block starts role recovery
        // instead of releasing it.
        bool retainReservation = false;
        try {
        int code = 0;
        if (!pending.Committed)
        {
            // After an earlier failed attempt, the durable store is asked first; a source already
            // committed, or a failed check, forces recovery instead of a second grant.
            if (pending.Failures > 0)
            {
                bool durableCommit;
                try
                {
                    durableCommit = await _character.RewardSourceCommittedAsync(pending.SourceKey);
                }
                catch
                {
                    retainReservation = true;
                    throw;
                }
                if (durableCommit)
                {
                    retainReservation = true;
                    throw new InvalidOperationException("Committed gathering source requires role reload");
                }
            }
            // The check runs before the lock and again inside it, because state can change while
            // waiting.
            code = ValidatePending(session, pending);
            if (code == 0)
            {
                using (await CharacterService.Lock(session, [ReservationKey.Entity("gathering", node.GenerationId, "state")]))
                {
                    code = ValidatePending(session, pending);
                    // Resolution is computed once and reused by retries, so a retry settles the
                    // same result.
                    if (code == 0 && pending.Resolution == null)
                    {
                        var r = _lifeJobs.ResolveGather(session, node.CollectionId, extraAwards, node.SceneEntry, node.Source.Id);
                        code = r.Error; pending.Resolution = r.Result;
                        if (code == 0) { pending.ExtraAwards = extraAwards; pending.Settlement = new(pending.SourceKey, "gather-yield"); }
                    }
                    if (code == 0)
                    {
                        try
                        {
                            // The callback runs inside the commit; it updates the node's counters
                            // and cooldown and marks the gather committed.
                            code = await _lifeJobs.CompleteGatherAsync(session, pending.Resolution, pending.Settlement!, () =>
                            {
                                node.TotalCollectCount++;
                                node.PersonalCounts[session.Role!.Id] = PersonalCount(session, node);
                                if (node.CooldownSeconds > 0) node.Cooldowns[session.Role.Id] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + node.CooldownSeconds;
                                pending.Committed = true;
                            });
                        }
                        catch (Exception e)
                        {
                            // Both local and settlement flags committed means the failure came
                            // after the commit, so the result stays a success.
                            if (pending.Committed && pending.Settlement!.Committed)
                            {
                                _log.LogWarning(e, "Committed gathering {Source} failed to publish a later notice", pending.SourceKey);
                                code = 0;
                            }
                            else
                            {
                                bool durableCommit;
                                try {durableCommit = await _character.RewardSourceCommittedAsync(pending.SourceKey);}
                                catch {retainReservation = true; throw;}
                                if (durableCommit)
                                {
                                    retainReservation = true;
                                    throw new InvalidOperationException("Committed gathering source requires role reload", e);
                                }
                                _log.LogError(e, "Gathering {Source} failed before commit", pending.SourceKey);
                                // On the first failure a retry is queued after one second and the
                                // call returns early, keeping the pending gather; a second failure
                                // falls through with 161.
                                if (++pending.Failures == 1 && !owner.Retired)
                                {
                                    Schedule(owner, TimeSpan.FromSeconds(1),
                                    async () => await SettleAsync(session, pending, pending.ExtraAwards!.Value), null);
                                    return 161;
                                }
                                code = 161;
                            }
                        }
                    }
                }
            }
        }
        // Every outcome reaching here ends the session's gather.
        _pending.Remove(session);
        // Viewers get the collection change on success, and a depleted node is removed even if
        // that broadcast throws.
        if (code == 0) {try {await _world.ToUnitViewersAsync(node, EntityBaseChange, node.CollectionChange());}
            finally {if (node.Depleted) await DepleteAsync(node);}}
        await SendIdleAsync(session, code != 0); return code;
        }
        finally
        {
            try
            {
                // The normal path releases the node for new settlements.
                if (!retainReservation)
                {
                    _settlingNodes.Remove(node.Uid);
                }
                else
                {
                    // The role is marked for recovery, its intents cancelled and the session
                    // aborted, then source reconciliation is scheduled.
                    if (session.Owner is {} roleOwner)
                        roleOwner.State = RoleOwnerState.RecoveryRequired;
                    session.CancelPendingCharacterIntents();
                    session.AbortForRecovery();
                    ScheduleSourceRecovery(session, pending, owner);
                }
            }
            finally
            {
                // Nested so the pending count is balanced even if recovery setup throws.
                EndPending(owner);
            }
        }
    }
    /// <summary>
    /// Queues a reconciliation run in 5 seconds. Its deadline entry has Due MaxValue so Tick never
    /// starts it, yet HasPendingWork reports it and retirement clears it; the timer runs it only if
    /// it can still remove the entry.
    /// </summary>
    private void ScheduleSourceRecovery(GameSession session, PendingGather pending, GatherRuntime owner)
    {
        if (owner.Retired)
            return;
        TimeSpan delay = TimeSpan.FromSeconds(5);
        (TimeSpan Due, Func<Task> Work, GameSession? Session) deadline = (
            TimeSpan.MaxValue,
            () => ReconcileSourceAsync(session, pending, owner),
            null);
        owner.Deadlines.Add(deadline);
        try
        {
            _loop.ScheduleRuntime(delay, async () =>
            {
                if (owner.Retired || !owner.Deadlines.Remove(deadline))
                    return;
                owner.Pending++;
                await RunDeadlineAsync(owner, deadline.Work);
            });
        }
        catch
        {
            // Undoes the entry if the loop refuses the timer.
            owner.Deadlines.Remove(deadline);
            throw;
        }
    }
    /// <summary>
    /// Asks the durable store whether the source committed and, on a lookup failure, tries again
    /// later.
    /// </summary>
    private async Task ReconcileSourceAsync(GameSession session, PendingGather pending, GatherRuntime owner)
    {
        if (owner.Retired)
            return;
        bool committed;
        try
        {
            committed = await _character.RewardSourceCommittedAsync(pending.SourceKey);
        }
        catch
        {
            ScheduleSourceRecovery(session, pending, owner);
            return;
        }
        GatheringUnit node = pending.Node;
        // A commit found only in the store is applied locally, with counts taken from the
        // persisted life data in the resolution.
        if (committed && !pending.Committed)
        {
            pending.Committed = true;
            node.TotalCollectCount++;
            if (pending.Resolution is { } resolution)
            {
                if (resolution.Life.GeneralCollectionTimesByMap.TryGetValue(node.SceneEntry, out var collected))
                    node.PersonalCounts[resolution.RoleId] = collected.Times.GetValueOrDefault(node.Source.Id);
                if (node.CooldownSeconds > 0)
                    node.Cooldowns[resolution.RoleId] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + node.CooldownSeconds;
            }
        }
        // The session's gather is cleared only if it is still this one, then the node is released
        // and removed if depleted.
        if (_pending.TryGetValue(session, out PendingGather? current) && current == pending)
            _pending.Remove(session);
        _settlingNodes.Remove(node.Uid);
        if (node.Depleted)
            await DepleteAsync(node);
    }
    /// <summary>
    /// Returns 801 for role, scene, death, combat since the start, retired runtime, removed or
    /// depleted node, distance or movement failures; 161 for limit or cooldown; then the
    /// interaction gate and life-job check.
    /// </summary>
    private int ValidatePending(GameSession session, PendingGather pending)
    {
        GatheringUnit node = pending.Node;
        if (session.Role == null || session.SceneLoading || session.Dead || session.SceneEntry != node.SceneEntry || session.WorldScene != node.WorldScene || session.LastCombatMs >= pending.StartedMs || !_runtimes.TryGetValue(node.RuntimeMap, out GatherRuntime? owner) || owner.Retired || !_nodes.ContainsKey(node.Uid) || node.Depleted || !Near(session, node) || Moved(session.Position, pending.StartPosition)) return 801;
        if ((node.PersonalLimit > 0 && PersonalCount(session, node) >= node.PersonalLimit) || node.Cooldowns.GetValueOrDefault(session.Role.Id) >= DateTimeOffset.UtcNow.ToUnixTimeSeconds()) return 161;
        int gate = InteractionCondition(session, node); return gate == 0 ? _lifeJobs.CheckGather(session, node.CollectionId) : gate;
    }
    private async Task DepleteAsync(GatheringUnit node)
    { if (!_nodes.Remove(node.Uid)) return; if (!_groups.TryGetValue((node.RuntimeMap, node.Source.GroupId, node.Source.RefreshId), out GatherGroup? group)) {await _world.RemoveUnitAsync(node); return;}
        group.Occupied.Remove(node.Source.Id);
        // After the refresh delay the group refills to Target if below Minimum, else by one: with
        // target 5 and minimum 2, 3 live nodes fill to 4 and 1 live node fills to 5.
        Schedule(group.Owner, TimeSpan.FromSeconds(group.RefreshSeconds), async () => { if (group.Owner.Retired) return; await FillAsync(group, group.Occupied.Count < group.Minimum ? group.Target : Math.Min(group.Target, group.Occupied.Count + 1)); });
        await _world.RemoveUnitAsync(node); }
    public Task PlayerMovedAsync(GameSession session)
    { if (!_pending.TryGetValue(session, out PendingGather? p)) return Task.CompletedTask; return Moved(session.Position, p.StartPosition) ? InterruptAsync(session) : Task.CompletedTask; }
    private static bool Moved(Vec3 current, Vec3 start)
    { float dx = current.X-start.X, dy = current.Y-start.Y, dz = current.Z-start.Z; return dx*dx+dy*dy+dz*dz > 0.01f; }
    /// <summary>
    /// Drops the session's gather and its deadlines; _settlingNodes is left as it is, and the
    /// interrupted idle is sent only when asked and a role exists.
    /// </summary>
    public async Task InterruptAsync(GameSession session, bool notify = true)
    {
        if (!_pending.Remove(session, out PendingGather? pending)) return;
        if (_runtimes.TryGetValue(pending.Node.RuntimeMap, out GatherRuntime? owner)) owner.Deadlines.RemoveAll(d => d.Session == session);
        if (notify && session.Role != null) await SendIdleAsync(session, true);
    }
    private static Task SendIdleAsync(GameSession session, bool interrupted) => session.Role == null ? Task.CompletedTask : session.SendGameAsync(StateChange, new InteractChangeNtf { Uid = session.Role.Id, DataInfo = new() { EType = InteractInfo.Types.EState.Idle }, Interrupt = interrupted });
    /// <summary>
    /// Quiesced resumes waiters asynchronously, so completing it inside EndPending does not run the
    /// retirement cleanup inline.
    /// </summary>
    private sealed class GatherRuntime { public bool Retired; public int Pending; public readonly List<(TimeSpan Due, Func<Task> Work, GameSession? Session)> Deadlines = []; public readonly TaskCompletionSource Quiesced = new(TaskCreationOptions.RunContinuationsAsynchronously); }
    /// <summary>
    /// Group settings come from the lowest-id point: Target is capped by the point count, Minimum
    /// by Target, and the refresh delay is at least one second.
    /// </summary>
    private sealed class GatherGroup(RuntimeMapKey runtime, GatherRuntime owner, IReadOnlyList<GatheringSpawnPoint> points)
    {
        public RuntimeMapKey Runtime {get;} = runtime; public GatherRuntime Owner {get;} = owner; public IReadOnlyList<GatheringSpawnPoint> Points {get;} = points;
        public HashSet<int> Occupied {get;} = []; public int Target => Math.Min(Points.Count, Math.Max(0, Points[0].TargetPopulation));
        public int Minimum => Math.Min(Target, Math.Max(0, Points[0].MinimumPopulation));
        public int RefreshSeconds => Math.Max(1, Points[0].RefreshParameter);
    }
    /// <summary>
    /// Resolution, settlement, frozen extra awards, failure count and commit flag stay on this
    /// object across retries and reconciliation.
    /// </summary>
    private sealed class PendingGather(GatheringUnit node, Vec3 start, long startMs, long endMs, int gameId, string sourceKey)
    {
        public GatheringUnit Node {get;} = node; public Vec3 StartPosition {get;} = start; public long StartedMs {get;} = startMs; public long EndMs {get;} = endMs; public int GameId {get;} = gameId; public string SourceKey {get;} = sourceKey; public LifeJobService.GatherResolution? Resolution {get; set;} public RewardSettlement? Settlement {get; set;} public int? ExtraAwards {get; set;} public int Failures {get; set;} public bool Committed {get; set;}
    }
}
