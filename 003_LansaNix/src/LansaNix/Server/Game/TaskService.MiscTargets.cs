/*
 * Handles the miscellaneous quest objective types. It reads passive objective values from session
 * state and turns game events into progress that is posted per session through _loop.PostOwned and
 * counted by AddAsync or ProgressAsync. It also accepts explore, season settlement, tavern and
 * root tasks, and it scans plot trigger regions. Several lookups are built from Defs() and config
 * tables on first use and then reused from fields. Per-session tracking lives in _friendCounts,
 * _plotRegionEntered and _waitQueued.
 */
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using Romsg;
using System.Text.Json;

namespace LansaNix.Server.Game;

public sealed partial class TaskService
{
    /// <summary>
    /// Returns the current value of a passive objective from session state. t[0] is the objective
    /// type and later fields are its parameters. It gives -1 when the needed state is not loaded or
    /// the type is not handled here.
    /// </summary>
    private long MiscPassive(GameSession s, long[] t)
    {
        switch (t[0])
        {
            case TMapAwards:
                // Counts the maps whose award has been claimed.
                return s.AreaConcur == null ? -1 : s.AreaConcur.MapInfo.LongCount(m => m.Value.IsClaimedAward);
            case TAreaAwards:
                // Adds up, over all areas, how many ClaimedAward flags are true.
                return s.AreaConcur == null ? -1 : s.AreaConcur.AreaInfo.Values.Sum(a => a.ClaimedAward.Values.LongCount(c => c));
            case TMapAward:
                // A map id t[1] that is missing from MapInfo counts as 0, not -1.
                return s.AreaConcur == null ? -1
                    : s.AreaConcur.MapInfo.GetValueOrDefault(t[1])?.IsClaimedAward == true ? 1 : 0;
            case TTitle:
                // A reached rank returns t[1] itself rather than 1. For example, t = [TTitle, 5]
                // with a held title whose Index is at least title 5's Index yields 5.
                return s.TitleInfo == null ? -1 : TitleReached(s.TitleInfo.TitleId, t[1]) ? t[1] : 0;
            case TOnHookTime:
                var wild = s.WildAfk;
                // Integer division drops the remainder, so 125 yields 2.
                return wild == null ? -1 : wild.Info.SumHighMultiplierTime / 60;
            case TNowMount:
                // Yields t[1] when the current rider equals t[2], and otherwise 0.
                return s.Mounts == null ? -1 : MountService.Rider(s) == t[2] ? t[1] : 0;
            case TBranchChosen:
                return s.Tasks == null ? -1 : s.Tasks.SelectBranch.Values.Any(chosen => chosen) ? 1 : 0;
            case TWaitSeconds:
                return WaitedSeconds(s, t);
            default:
                return -1;
        }
    }

    /// <summary>
    /// Compares the config Index of both titles. An id unknown to TitleConfig makes the result
    /// false.
    /// </summary>
    private bool TitleReached(long held, long rank)
    {
        var h = TitleConfig.Get(_data, held);
        var r = TitleConfig.Get(_data, rank);
        return h.HasValue && r.HasValue && h.Value.Index >= r.Value.Index;
    }

    public void OnExchangeBought(GameSession s)
    {
        // The Holds check keeps characters without a matching running task from queuing any work.
        if (Holds(s, TTradeJoin)) _loop.PostOwned(s, () => AddAsync(s, TTradeJoin, [0], 1), "quest exchange");
    }

    public void OnGuildAuctionBid(GameSession s)
    {
        if (Holds(s, TGuildAuctionJoin)) _loop.PostOwned(s, () => AddAsync(s, TGuildAuctionJoin, [0], 1), "quest guild auction");
    }

    public void OnBonfireJoined(GameSession s)
    {
        if (Holds(s, TBonfireJoin)) _loop.PostOwned(s, () => AddAsync(s, TBonfireJoin, [0], 1), "quest bonfire");
    }

    public void OnGuildLeagueFought(int round, IReadOnlyDictionary<long, long> scores)
    {
        // ToArray snapshots the matching sessions before posting. Each role that is a key in
        // scores gets +1, whatever the round or score.
        foreach (var s in _sessions.All().Where(s => s.Role != null && scores.ContainsKey(s.Role.Id)).ToArray())
            if (Holds(s, TLeagueJoinCount))
                _loop.PostOwned(s, () => AddAsync(s, TLeagueJoinCount, [0], 1), "quest guild league");
    }

    public void OnChatSent(GameSession s, int channel)
    {
        // The key [0, channel] matches only targets whose t[1] equals the channel. A target with
        // fewer than two fields never matches. For example, [TChatNum, 3] counts only channel 3.
        if (Holds(s, TChatNum)) _loop.PostOwned(s, () => AddAsync(s, TChatNum, [0, channel], 1), "quest chat");
    }

    // Whether the character holds a running task with an objective of this
    // type, so the hot call sites bail before queuing any work.
    private bool Holds(GameSession s, int type)
    {
        // Built on the first call from every definition's targets: distinct (type, task id) pairs
        // grouped into type → task ids. It is reused afterwards.
        _eventTasks ??= Defs().Values
            .SelectMany(d => d.Targets.Select(t => (Type: (int)t[0], d.Id)))
            .Distinct().GroupBy(p => p.Type).ToDictionary(g => g.Key, g => g.Select(p => p.Id).ToArray());
        // Gives false when the session has no task data.
        return s.Tasks is { } t && _eventTasks.TryGetValue(type, out var ids)
            && ids.Any(id => t.Infos.TryGetValue(id, out var info) && info.Status == TaskState.Running);
    }

    /// <summary>
    /// Matches only a two-field target whose type is TVaultJoin.
    /// </summary>
    private static bool VaultTarget(long[] t) => t is [TVaultJoin, _];

    private void StartMiscTargets(GameSession session, long id)
    {
        // Defs()[id] throws for an unknown id. Only tasks with a branch-chosen objective offer
        // branches.
        if (!Defs()[id].Targets.Any(t => t[0] == TBranchChosen)) return;
        // No choices are offered once any branch has been chosen.
        if (session.Tasks!.SelectBranch.Values.Any(chosen => chosen)) return;
        // Choices are stored under keys numbered from 1, replacing entries already under those
        // keys.
        var n = 1;
        foreach (var b in BranchChoices()) session.Tasks.WaitSelectBranch[n++] = b;
    }

    private long[] BranchChoices()
    {
        // A missing parameter or a non-array value yields no choices.
        if (!_data.Table("PublicParamConfig").TryGetValue("GuideMainQuestBranchChoice", out var choices)
            || choices.ValueKind != JsonValueKind.Array)
            return [];
        // Non-numeric entries become 0 and are dropped, together with negative values.
        return choices.EnumerateArray()
            .Select(e => (long)GameData.Number(e).GetValueOrDefault())
            .Where(b => b > 0).ToArray();
    }

    private long WaitedSeconds(GameSession s, long[] t)
    {
        // WaitTargets compares arrays by reference, so t must be the very array held by the
        // definition. The method gives -1 when t is not a wait target or the session lacks that
        // task.
        if (!WaitTargets().TryGetValue(t, out var taskId) || s.Tasks?.Infos.GetValueOrDefault(taskId) is not { } info)
            return -1;
        // StartTime is in milliseconds. A start 10,500 ms ago gives 10 seconds, and a start in the
        // future clamps to 0.
        var waited = Math.Max(0, (_clock.GetUtcNow().ToUnixTimeMilliseconds() - info.StartTime) / 1000);
        // Schedules one refresh for the moment the wait is met, for example 50 seconds when t[1] =
        // 60 and 10 have passed. _waitQueued.Add fails if a timer is already pending, so each
        // session has at most one.
        if (info.Status == TaskState.Running && waited < t[1] && _waitQueued.Add(s))
            _loop.Schedule(TimeSpan.FromSeconds(t[1] - waited), () =>
            {
                // Removed before the refresh, so the next read can queue a new timer if needed.
                _waitQueued.Remove(s);
                QueueRefresh(s);
                return Task.CompletedTask;
            });
        return waited;
    }

    private Dictionary<long[], long> WaitTargets()
    {
        if (_waitTargets != null) return _waitTargets;
        // long[] has no value equality, so targets are keyed by instance. Equal-looking targets of
        // different tasks stay separate.
        var targets = new Dictionary<long[], long>(ReferenceEqualityComparer.Instance);
        foreach (var def in Defs().Values)
            foreach (var target in def.Targets.Where(t => t[0] == TWaitSeconds))
                targets[target] = def.Id;
        return _waitTargets = targets;
    }

    private int AcceptMiscTasks(GameSession session) =>
        AcceptExploreTasks(session) + AcceptSettlementTask(session) + AcceptFactionTasks(session);

    private int AcceptExploreTasks(GameSession session)
    {
        // Uses the first activity that carries world exploration data. With none, nothing is
        // accepted.
        var world = session.NewActivities?.ActivityInfo.Values
            .Select(a => a.ActivityParam?.WorldExploration)
            .FirstOrDefault(w => w != null);
        if (world == null) return 0;
        // Keeps only nodes whose QuestId is a known task. The result is cached.
        _exploreNodes ??= ExploreNodeConfig.All(_data).Where(n => Defs().ContainsKey(n.QuestId)).ToArray();
        var accepted = 0;
        foreach (var node in _exploreNodes)
        {
            // A node counts as finished if any phase reports it finished.
            if (!world.PhaseInfos.Values.Any(p => p.NodeInfos.GetValueOrDefault(node.NodeId)?.IsFinished ?? false)) continue;
            // Distinct keeps the same id from being accepted twice when QuestId equals
            // FinishQuestId.
            foreach (var id in new[] { node.QuestId, node.FinishQuestId }.Distinct())
            {
                if (Defs().TryGetValue(id, out var def) && !Active(session, id) && !IsDelivered(session, id) && Ready(session, def))
                {
                    Accept(session, id);
                    accepted++;
                }
            }
        }
        return accepted;
    }

    private int AcceptSettlementTask(GameSession session)
    {
        // Without synced season data holding a current season, nothing is accepted.
        if ((session.Synced.GetValueOrDefault(SeasonService.SeasonSync) as DBSeasonInfo)?.Current is not { } season) return 0;
        // Rows whose task is a season-type definition, keyed by row Id. When Ids repeat, the first
        // row wins.
        _settlementTasks ??= MultiverseSettlementTask.All(_data)
            .Where(r => Defs().TryGetValue(r.TaskId, out var d) && d.Type == SeasonTaskType)
            .GroupBy(r => r.Id).ToDictionary(g => g.Key, g => g.First());
        // The season id selects the row. A non-empty MultiverseArray must contain the play book
        // id, while an empty one allows any.
        if (!_settlementTasks.TryGetValue((long)season.SeasonId, out var row)
            || row.MultiverseArray.Length != 0 && !row.MultiverseArray.Contains((long)season.PlayBookId))
            return 0;
        var id = row.TaskId;
        // Season StartTime is in seconds, and task StartTime in milliseconds.
        var seasonStart = season.StartTime * 1000;
        // A record started before this season is removed along with its completion count once the
        // season has begun, so the task can be accepted again.
        if (session.Tasks!.Infos.TryGetValue(id, out var info) && info.StartTime < seasonStart
            && _clock.GetUtcNow().ToUnixTimeMilliseconds() >= seasonStart)
        {
            session.Tasks.Infos.Remove(id);
            session.Tasks.CompleteTaskNum.Remove(id);
        }
        if (Active(session, id) || IsDelivered(session, id) || !Ready(session, Defs()[id])) return 0;
        Accept(session, id);
        return 1;
    }

    /// <summary>
    /// Loader for the friend count. While it is null, counts are never loaded.
    /// </summary>
    public Func<GameSession, Task<long?>>? LoadFriendCount { get; set; }

    /// <summary>
    /// Gives -1 until a count is stored for the session's current attachment.
    /// </summary>
    private long FriendCount(GameSession s) =>
        s.Attachment is { } lease && _friendCounts.TryGetValue(lease, out var count) ? count.Value : -1;

    public void QueueFriendCount(GameSession s)
    {
        // Nothing is queued without task data or a loader.
        if (s.Tasks == null || LoadFriendCount is not { } load) return;
        _loop.PostOwned(s, async () =>
        {
            // The attachment is captured before the await. If it changes during the load, the
            // result is discarded, so a count never lands on a newer attachment.
            var attachment = s.Attachment;
            if (attachment == null || s.Tasks == null || s.Role == null) return;
            // A null result leaves any stored count in place.
            if (await load(s) is not { } count || !ReferenceEquals(s.Attachment, attachment)) return;
            // The count is stored boxed in a StrongBox, and a refresh then rereads the objectives.
            _friendCounts.AddOrUpdate(attachment, new StrongBox<long>(count));
            await RefreshAsync(s);
        }, "quest friends");
    }

    public void OnRelationChanged(long role)
    {
        // Uses the first session with that role. An offline role is ignored.
        var session = _sessions.All().FirstOrDefault(s => s.Role?.Id == role);
        if (session != null) QueueFriendCount(session);
    }

    public void OnStateChanged(GameSession s) => QueueRefresh(s);

    public async Task OnTenBossClearedAsync(GameSession s, long boss, IReadOnlyCollection<GameSession> party)
    {
        // The task lock is held for the whole update, and the BeforeProgress hook runs first under
        // it.
        using var gate = await LockTasksAsync(s);
        if (BeforeProgress is { } before) await before(s);
        // 0 stands for no guild or group, which makes the mate checks false.
        var guild = s.Guild?.GuildId ?? 0;
        var group = s.AdventureGroupRole?.AdventureGroupId ?? 0;
        var guildMate = guild > 0 && party.Any(p => p != s && p.Guild?.GuildId == guild);
        var groupMate = group > 0 && party.Any(p => p != s && p.AdventureGroupRole?.AdventureGroupId == group);
        // t[1] filters the boss, with 0 or absent meaning any. t[2] of 0 or absent means any
        // party, 1 needs a guild mate and 2 a group mate, and any other value never counts. For
        // example, [TTenBossWin, 0, 1] counts any boss cleared with a guild mate present.
        await ProgressCoreAsync(s, TTenBossWin,
            t => (t.Length < 2 || t[1] == 0 || t[1] == boss)
                && (t.Length < 3 || t[2] == 0 || t[2] == 1 && guildMate || t[2] == 2 && groupMate) ? 1 : 0,
            def => def.Targets.Any(t => t[0] == TTenBossWin));
    }

    public void OnTreasureDug(GameSession s)
    {
        // Unlike the Holds-guarded handlers, this posts on every event.
        _loop.PostOwned(s, () => AddAsync(s, TTreasureDig, [0], 1), "quest treasure dig");
    }

    public void OnDummyChallengeSettled(GameSession s)
    {
        _loop.PostOwned(s, () => AddAsync(s, TDummyChallenge, [0], 1), "quest dummy challenge");
    }

    public void OnGveJoined(GameSession s)
    {
        _loop.PostOwned(s, () => AddAsync(s, TGveJoin, [0], 1), "quest gve");
    }

    public void OnGuildLeagueMatch(int round, IReadOnlyDictionary<long, long> scores)
    {
        foreach (var s in _sessions.All().Where(s => s.Role != null && scores.ContainsKey(s.Role.Id)).ToArray())
        {
            // Each participant progresses by its own score. Targets naming another nonzero round
            // get 0.
            var score = scores[s.Role!.Id];
            _loop.PostOwned(s, () => ProgressAsync(s, TLeagueScore,
                t => t.Length > 1 && t[1] != 0 && t[1] != round ? 0 : score, null), "quest guild league");
        }
    }

    public void OnSiegeSettled(long role, long score, bool won)
    {
        var session = _sessions.All().FirstOrDefault(s => s.Role?.Id == role);
        if (session == null) return;
        // A target with t[1] = 1 counts won sieges one by one, and any other target adds the
        // score.
        _loop.PostOwned(session, () => ProgressAsync(session, TSiegeScore,
            t => t.Length > 1 && t[1] == 1 ? (won ? 1 : 0) : score, null), "quest siege");
    }

    public void OnEchoUpgraded(GameSession s, int levels)
    {
        // Non-positive level counts are ignored.
        if (levels <= 0) return;
        _loop.PostOwned(s, () => ProgressAsync(s, TEchoUpgrade, _ => levels, null), "quest echo upgrade");
    }

    public void OnTowerSettled(GameSession s, bool won)
    {
        // A loss counts only for targets without a nonzero t[1]. [TTowerWin, 1] counts wins only,
        // while [TTowerWin] counts every settled run.
        _loop.PostOwned(s, () => ProgressAsync(s, TTowerWin,
            t => !won && t.Length > 1 && t[1] != 0 ? 0 : 1, null), "quest tower");
    }

    public void OnProfileLiked(GameSession s)
    {
        _loop.PostOwned(s, () => AddAsync(s, TLike, [0], 1), "quest like");
    }

    public void OnCampfireJoined(GameSession s)
    {
        _loop.PostOwned(s, () => AddAsync(s, TCampfire, [0], 1), "quest campfire");
    }

    private Dictionary<long, (long Scene, long Region)> PlotRegions()
    {
        // Maps plot id → (scene, region) from the first two Trigger fields. Zero ids, short
        // triggers and zero scene or region are skipped, and a later duplicate id overwrites.
        if (_plotRegions != null) return _plotRegions;
        var regions = new Dictionary<long, (long Scene, long Region)>();
        foreach (var plot in PlotInterpretation.All(_data))
            if (plot.Id != 0 && plot.Trigger is [var scene, var region, ..] && scene != 0 && region != 0)
                regions[plot.Id] = (scene, region);
        _plotRegions = regions;
        return regions;
    }

    /// <summary>
    /// Completes plot objectives for players who stay in the plot's trigger region for
    /// PlotRegionFallbackDelay. The work is synchronous and returns a completed task.
    /// </summary>
    internal Task ScanPlotRegionsAsync()
    {
        var regions = PlotRegions();
        if (regions.Count == 0) return Task.CompletedTask;
        var now = _clock.GetUtcNow();
        foreach (var session in _sessions.All())
        {
            // Sessions that are loading, in a cut scene or lacking data lose their timers, so a
            // stay restarts afterwards.
            if (session.Role == null || session.Tasks == null || session.SceneLoading || session.InCutScene)
            {
                if (_plotRegionEntered.TryGetValue(session, out var stale)) stale.Clear();
                continue;
            }
            HashSet<(long, long)>? present = null;
            foreach (var info in session.Tasks.Infos.Values.Where(r => r.Status == TaskState.Running))
            {
                if (!Defs().TryGetValue(info.TaskId, out var def)) continue;
                // Bounded by both lengths in case targets and progress counts differ.
                for (var i = 0; i < def.Targets.Length && i < info.CompleteNum.Count; i++)
                {
                    // Skips objectives that already have progress and targets that are not
                    // two-field plot targets.
                    if (info.CompleteNum[i] > 0 || def.Targets[i] is not [TPlot, var plot]) continue;
                    // The player must be in the region's scene and near the region.
                    if (!regions.TryGetValue(plot, out var region) || session.SceneEntry != region.Scene
                        || !_scene.NearKnownRegion(session, region.Region))
                        continue;
                    var key = (info.TaskId, plot);
                    (present ??= new()).Add(key);
                    var entered = _plotRegionEntered.GetOrCreateValue(session);
                    // The first sighting records the time. With a positive delay it waits for a
                    // later pass, and a zero or negative delay completes at once.
                    if (!entered.TryGetValue(key, out var since))
                    {
                        entered[key] = now;
                        if (PlotRegionFallbackDelay > TimeSpan.Zero) continue;
                    }
                    else if (now - since < PlotRegionFallbackDelay)
                    {
                        continue;
                    }
                    // Tracking is cleared so the plot completes only once.
                    entered.Remove(key);
                    present.Remove(key);
                    LogPlotRegionCompleted(_log, session.Role.Name, region.Region, plot, info.TaskId);
                    var owner = session;
                    var matchedPlot = plot;
                    // long.MaxValue is passed so the objective completes outright, and only
                    // targets for this plot match. The locals pin the values captured by the
                    // posted work.
                    _loop.PostOwned(owner, () => ProgressAsync(owner, TPlot,
                        t => t is [TPlot, var p] && p == matchedPlot ? long.MaxValue : 0, null), "quest plot region");
                }
            }
            // Keys not seen this pass are dropped, so leaving the region resets the timer.
            if (_plotRegionEntered.TryGetValue(session, out var tracked) && tracked.Count > 0)
            {
                if (present == null)
                    tracked.Clear();
                else
                    foreach (var gone in tracked.Keys.Where(k => !present.Contains(k)).ToArray())
                        tracked.Remove(gone);
            }
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Adds <paramref name="amount"/> to the running targets of <paramref name="type"/> whose fields
    /// after the type equal the key's; key[0] stands in the type's place.
    /// </summary>
    private Task AddAsync(GameSession s, int type, long[] key, long amount)
        => ProgressAsync(s, type, t => t.Length >= key.Length && key.Skip(1).Select((k, i) => t[i + 1] == k).All(same => same) ? amount : 0);

    /// <summary>Adds a fixed amount to the running targets of <paramref name="type"/> that pass <paramref name="match"/>.</summary>
    private Task ProgressAsync(GameSession session, int type, long amount, Func<long[], bool>? match = null)
        => ProgressAsync(session, type, t => match?.Invoke(t) == false ? 0 : amount);

    /// <summary>
    /// The entry argument is not used; any two-field TTimedBattle target matches.
    /// </summary>
    private static bool TimedBattleTarget(long[] target, int entry) => target is [TTimedBattle, _];

    /// <summary>A connect task (type 19) has no delivery step: it delivers itself once complete.</summary>
    private static bool DeliversItself(TaskDef def) => def.Deliver == 0 && def.Type == ConnectTaskType;

    /// <summary>Whether the session stands on the map of the task's delivery NPC, or of its accept NPC when no delivery map is set.</summary>
    private static bool ContextMapMatches(GameSession session, TaskDef def)
    {
        // Takes the third DeliverArgs field when it is nonzero, else the third AcceptArgs field.
        // For example, DeliverArgs [a, b, 0] and AcceptArgs [a, b, 7] give map 7.
        long map = def.DeliverArgs is [_, _, var deliverMap, ..] && deliverMap != 0 ? deliverMap
            : def.AcceptArgs is [_, _, var acceptMap, ..] ? acceptMap : 0;
        // A task without a map never matches.
        return map != 0 && session.SceneEntry == map;
    }

    public Task OnGuildHuntAsync(GameSession s) => ProgressAsync(s, TGuildHunt, _ => 1);

    public Task OnDraculaWeddingAsync(GameSession s) => ProgressAsync(s, TDraculaWedding, _ => 1);

    /// <summary>Today's tavern stay in seconds, set by the tavern.</summary>
    public Func<GameSession, long>? TavernSeconds { get; set; }

    /// <summary>The tavern flushed a stay: the stay targets are read again.</summary>
    public void OnTavernStay(GameSession s) => QueueRefresh(s);

    /// <summary>The stay target (106010) of a tavern task reads today's tavern seconds; -1 for any other target.</summary>
    private long TavernStay(GameSession s, TaskDef def, long[] t)
        => def.Type == BarRoomTaskType && t is [TBarroomActTime, _] && TavernSeconds is { } seconds ? seconds(s) : -1;

    private int AcceptTavernTasks(GameSession session)
    {
        // Tavern task ids, sorted and cached. Nothing is accepted while the tavern function is
        // closed.
        _tavernTasks ??= Defs().Values.Where(d => d.Type == BarRoomTaskType).Select(d => d.Id).Order().ToArray();
        if (_tavernTasks.Length == 0 || !_functions.IsOpen(session, TavernFunction)) return 0;
        // The stay counts per day: a tavern task started before today's epoch (seconds, against
        // StartTime in milliseconds) starts over.
        long daily = (session.Daily?.DailyEpoch ?? 0) * 1000;
        var added = 0;
        foreach (var id in _tavernTasks)
        {
            // With no daily epoch, daily is 0 and no record is reset.
            if (daily > 0 && session.Tasks.Infos.TryGetValue(id, out var old) && old.StartTime < daily)
            {
                session.Tasks.Infos.Remove(id);
                session.Tasks.CompleteTaskNum.Remove(id);
            }
            // Accepts each tavern task that is not active or delivered and is ready, counting the
            // acceptances.
            if (!Active(session, id) && !IsDelivered(session, id) && Ready(session, Defs()[id])) { Accept(session, id); added++; }
        }
        return added;
    }

    /// <summary>Main, side and guide tasks without prerequisites that accept themselves (the root task aside) open as soon as they are ready.</summary>
    private int AcceptRootTasks(GameSession session)
    {
        // Cached in id order, so acceptance follows ascending ids.
        _rootTasks ??= Defs().Values.Where(d => d.Type is MainTaskType or SideTaskType or GuideTaskType
            && d.Pre.Length == 0 && d.Accept == ReceiveAuto && d.Id != FirstTask).OrderBy(d => d.Id).ToArray();
        var added = 0;
        foreach (var def in _rootTasks)
            if (!Active(session, def.Id) && !IsDelivered(session, def.Id) && Ready(session, def)) { Accept(session, def.Id); added++; }
        return added;
    }

    /// <summary>
    /// Filled lazily by GuildEventTasks.
    /// </summary>
    private Dictionary<GuildEvent, long[]>? _guildEventTasks;

    /// <summary>Guild quests (type 16) with an occurrence target (106010), by guild event; the son type numbers the events from 1.</summary>
    private Dictionary<GuildEvent, long[]> GuildEventTasks => _guildEventTasks ??= Enum.GetValues<GuildEvent>().ToDictionary(e => e,
        e => TaskConfig.All(_data).Where(r => r.TaskType == GuildQuestType && r.TaskSonType == (int)e + 1
            && Defs().TryGetValue(r.TaskId, out var d) && d.Targets.Any(t => t[0] == TBarroomActTime)).Select(r => r.TaskId).ToArray());

    /// <summary>
    /// Logged at Information when a plot objective completes because the player stayed in its
    /// trigger region.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Information, Message = "{Name} waited in trigger region {Region} of plot {Plot} (task {Task}): objective complete")]
    private static partial void LogPlotRegionCompleted(ILogger logger, string name, long region, long plot, long task);
}
