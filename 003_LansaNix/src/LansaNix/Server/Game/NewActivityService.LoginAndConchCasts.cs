/*
 * Wires the new-activity service into the character, combat, scene, dungeon, task, life and reward
 * services, loads a player's activity state at login, and runs exploration conch casts and note
 * pillar songs. Activity rows from NewActivityConfig are filtered by season playbook in Applies
 * and by opening conditions in Gate. Login and conch completion both serialize on the session's
 * activity gate or an owner scope, and both stop once the session's deadline lease is no longer
 * current. A conch cast stores the pending NPC uid, start position and exploration cycle on the
 * session. Moving or dying interrupts the cast, and its deadline callback awards each point once
 * per cycle.
 */
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
	/// <summary>
	/// Per-session territory war provider; Applies only admits its special overflow-chest case
	/// while this is set.
	/// </summary>
	public Func<GameSession, PlayerActivityTerritoryWar>? TerritoryWarState { get; set; }
	internal ExplorationNoteDrops NoteDrops { get; }

    /// <summary>
    /// Conch layout per map, keyed by scene entry; ConchMovedAsync reads its trigger areas.
    /// </summary>
    private readonly ConcurrentDictionary<long, ConchMap> _conchMaps = new();
    private readonly HashSet<(GameSession Session, long ActivityId)> _queued = new();

	public List<Action<GameSession>> ProjectionChanged { get; } = [];

    /// <summary>
    /// Stage activity ids per playbook, filled lazily by StageActivities under a lock on this
    /// dictionary.
    /// </summary>
    private readonly Dictionary<int, HashSet<long>> _stageActivities = [];
    private readonly SemaphoreSlim _adventureSocialGate = new(1, 1);
    private readonly ConcurrentDictionary<long, ConcurrentDictionary<long, byte>> _treasureHelpers = new();
    /// <summary>
    /// Chains to the other constructor, then subscribes this service to the hooks of its
    /// collaborators; NoteDrops has to exist before it is handed to the life and reward services.
    /// </summary>
    public NewActivityService(GameData data, CharacterService character, FunctionService functions, RoleStore roles,
        AccountStore accounts, ItemStore items, MailService mail, SeasonService seasons,
        TimeProvider clock, ActivityClock activityClock, AwardService awards, TaskService tasks,
        SessionRegistry sessions, GameLoop loop, SceneService scene, WorldData worldData,
        InstanceService instances, DungeonService dungeons, PronteraDefenseService defense,
        CombatService combat, Deadlines deadlines, TeamService teams, MvpService mvps, ChatService chat,
        Microsoft.Extensions.Options.IOptions<ServerOptions> options, LifeJobService life,
        RewardService rewards, Microsoft.Extensions.Logging.ILogger<NewActivityService> log)
        : this(data, character, functions, roles, accounts, items, mail, seasons, clock, activityClock, awards, tasks,
            sessions, loop, deadlines, life, scene, worldData, instances, dungeons, defense, teams,
            options.Value.Pass.FreePremium, options.Value.Pass.Play, options.Value.Shop.FreeProducts,
            options.Value.Shop.FreeTopUpsPerDay, log)
    {
        _data = data;
        _character = character;
        _functions = functions;
        _roles = roles;
        _accounts = accounts;
        _items = items;
        _mail = mail;
        _seasons = seasons;
        _clock = clock;
        _activityClock = activityClock;
        _awards = awards;
        _tasks = tasks;
        _sessions = sessions;
        _loop = loop;
        _scene = scene;
        _instances = instances;
        _defense = defense;
		_log = log;
		_deadlines = deadlines;
        _worldData = worldData;
        _life = life;
		// Note drops count only while the exploration activity passes ActivityError with the world
		// exploration type.
		NoteDrops = new(data, seasons, clock, s => ActivityError(s, ExplorationActivity, WorldExplorationType, false) == 0);
		life.ExplorationNotes = NoteDrops;
		life.ProjectedRestrictions.Add(NoteDrops.Remaining);
		rewards.ExplorationNotes = NoteDrops;
		rewards.SyncExplorationRestriction = life.SyncRestrictionsAsync;
        _dungeons = dungeons;
        _teams = teams;
		_freePremiumPass = options.Value.Pass.FreePremium;
        _passPlay = options.Value.Pass.Play;
        _freeProducts = options.Value.Shop.FreeProducts;
        _freeTopUpsPerDay = options.Value.Shop.FreeTopUpsPerDay;
        // Pass play hooks into combat, dungeons, MVPs, tasks and chat are installed only when the
        // option is on.
        if (_passPlay) InitializePassPlay(combat, dungeons, mvps, tasks, chat);
        dungeons.JourneyWon = JourneyDungeonWonAsync;
        dungeons.CanStageJourneyVictory = session => ActivityError(session, 112, 15, false) == 0;
        InitializeAdventureServices(accounts, items);
        character.StartTreasureMap = StartTreasureMapAsync;
        combat.Killed.Add(OnTreasureMonsterKilledAsync);
        combat.EventDamageRecorded.Add(OnTreasureMonsterDamagedAsync);
        scene.TreasureComplete = CompleteTreasureHuntAsync;
        scene.Loaded.Add(OnTreasureSceneLoadedAsync);
        // Death interrupts a running conch cast, teleports re-check it through ConchMovedAsync,
        // and scene loads and resyncs both run ReloadConchesAsync.
        combat.PlayerDied.Add(InterruptConchAsync);
        scene.AfterTeleport = ConchMovedAsync;
        scene.Loaded.Add(ReloadConchesAsync);
        scene.Resync.Add(ReloadConchesAsync);
        scene.Leaving.Add(LeaveConchesAsync);
        character.StateChanged.Add(QueueRefresh);
        // Progress updates queue the same refresh as state changes; the lambda adapts QueueRefresh
        // to the Task-returning signature.
        character.ProgressHandlers.Add(s => { QueueRefresh(s); return Task.CompletedTask; });
        defense.Changed = s => { InvalidateProjection(s); return Task.CompletedTask; };
        seasons.ScheduleChanged.Add(InvalidateAllSchedules);
        tasks.OpenActivityTaskGroups = OpenTaskGroups;
		tasks.QuestDelivered.Add(OnExplorationQuestDelivered);
    }

    private IReadOnlyDictionary<(int TaskType, int GroupId), bool> OpenTaskGroups(GameSession session)
    {
        Dictionary<(int, int), bool> result = [];
        // Until LoginAsync marks activities ready, no task group is reported open.
        if (!session.ActivitiesReady) return result;
        foreach (var definition in Definitions)
            if (definition.TryGetProperty("_kTaskRenew", out var groups) &&
                groups.ValueKind == JsonValueKind.Array && groups.GetArrayLength() > 0 &&
                ActivityError(session, GameData.Int(definition, "_iID"), 0, false) == 0)
                foreach (var entry in groups.EnumerateArray())
                    if (entry.ValueKind == JsonValueKind.Array && entry.GetArrayLength() >= 3)
                        result[((int)(GameData.Number(entry[1]) ?? 0),
                            (int)(GameData.Number(entry[2]) ?? 0))] = GameData.Number(entry[0]) is DailyTaskRefresh;
        return result;
    }

    private IEnumerable<JsonElement> Definitions => _data.Table("NewActivityConfig").Values;
    /// <summary>
    /// Falls back to the season service's playbook when the session has no season state.
    /// </summary>
    private int Playbook(GameSession session) => (int)(session.SeasonState?.PlayBookId ?? _seasons.PlayBook);
    /// <summary>
    /// A row belongs to a book when its multiverse array lists that book or 0; a row without the
    /// array never matches.
    /// </summary>
    private static bool InBook(JsonElement row, int book) =>
        row.TryGetProperty("_kMultiverseArray", out var values) && values.ValueKind == JsonValueKind.Array && values.EnumerateArray().Any(item => GameData.Number(item) is 0 || GameData.Number(item) == book);

    private bool Applies(GameSession session, JsonElement row)
    {
        if (_seasons.OpenContent.Closes(GameData.Int(row, "_iID"))) return false;
        var book = Playbook(session);
		if (InBook(row, book)) return true;
        // Rows with a non-empty multiverse array that missed the book are excluded, so only rows
        // with a missing or empty array reach the fallback below.
        if (row.TryGetProperty("_kMultiverseArray", out var values) &&
            values.ValueKind == JsonValueKind.Array && values.GetArrayLength() > 0) return false;
        // The fallback admits a single row: the overflow chest activity of type 22 under book 101,
        // while territory war state is wired, for a session with a role whose resolved activity
        // window contains now.
        return TerritoryWarState is not null && book == 101 &&
            GameData.Int(row, "_iID") == OverflowChestExp &&
            GameData.Int(row, "_iActivityType") == 22 &&
            session.Role is { } role &&
            _activityClock.ResolveActivity(row, Now, role.CreateTime, book).Contains(Now);
    }
    /// <summary>
    /// The pass turn must be reached, and then any one of these opens the row: forced by open
    /// content, listed as a stage activity while open content opens stage activities, or its open
    /// condition met.
    /// </summary>
    private bool Gate(GameSession session, JsonElement row, DBNewActivityInfo? state = null) =>
        PassTurnReached(session, GameData.Int(row, "_iID"), state) &&
        (_seasons.OpenContent.ForcesActivity(GameData.Int(row, "_iID")) ||
            (_seasons.OpenContent.OpensStageActivities && StageActivities(Playbook(session)).Contains(GameData.Int(row, "_iID"))) ||
            _functions.ConditionMet(session, GameData.Int(row, "_kOpenCondition")));
    /// <summary>
    /// Builds each book's set once from the positive ids in _kStageActivity of that book's
    /// MultiverseStage rows, then returns the same instance to every caller. For example, stages
    /// listing [5, 0, 7] and [7] give {5, 7}.
    /// </summary>
    internal IReadOnlySet<long> StageActivities(int book)
    {
        lock (_stageActivities)
        {
            if (_stageActivities.TryGetValue(book, out var ids)) return ids;
            ids = [];
            foreach (var stage in _data.Table("MultiverseStage").Values.Where(row => GameData.Int(row, "_iMultiverseID") == book))
                if (stage.TryGetProperty("_kStageActivity", out var values) && values.ValueKind == JsonValueKind.Array)
                    foreach (var id in values.EnumerateArray())
                        if ((long)(GameData.Number(id) ?? 0) is var value && value > 0)
                            ids.Add(value);
            return _stageActivities[book] = ids;
        }
    }

    public async Task LoginAsync(GameSession session)
    {
        // The lease identifies this login; each IsCurrent check below abandons the load once a
        // newer capture has superseded it.
        var lease = _deadlines.Capture(session);
        var saved = _roles.LoadNewActivities(session.Role.Id);
        var loaded = saved is null ? new DBNewActivityInfo() : DBNewActivityInfo.Parser.ParseFrom(saved);
        // Activity 117's cycle start, or 0, is passed to the owner scope together with whether the
        // current owners cover its eve key.
        long discovered = loaded.ActivityInfo.TryGetValue(117, out var world) ? world.CycleStartTime : 0;
        using var activityScope = _loop.Owners is null ? null : await EnterLocalWithGateAsync(session, "activity/login", null, discovered,
            world is not null && discovered > 0 && _loop.Owners.CurrentCovers([EveKey(discovered, true)]));
        // Without an owner scope the gate is awaited here; the finally releases ActivityGate on
        // both paths.
        if (activityScope is null) await session.ActivityGate.WaitAsync();
        try
        {
            if (!_deadlines.IsCurrent(session, lease)) return;
            session.NewActivities = loaded;
            var savedRuntime = _roles.LoadActivityRuntime(session.Role.Id);
            // Missing runtime JSON, or JSON that deserializes to null, gives a fresh runtime
            // state.
            session.ActivityRuntime = savedRuntime is null
                ? new()
                : JsonSerializer.Deserialize<ActivityRuntimeState>(savedRuntime) ?? new();
            await SyncServerDayAsync(session);
            if (!_deadlines.IsCurrent(session, lease)) return;
            await SettleEveExpiredAsync(session, lease);
            if (!_deadlines.IsCurrent(session, lease)) return;
            // The calendar refresh runs on a clone. The save gets the session state serialized
            // before the refresh, or null when no record was stored, plus whether runtime state
            // was missing.
            var calendar = session.NewActivities.Clone();
            RefreshCalendar(session, calendar);
			await SaveCalendarAsync(session, calendar, saved == null ? null : session.NewActivities.ToByteArray(), savedRuntime == null);
            await ReconcilePassAsync(session);
            if (!_deadlines.IsCurrent(session, lease)) return;
            await ReconcileMonthCardAsync(session);
            if (!_deadlines.IsCurrent(session, lease)) return;
            await SyncAsync(session);
            if (!_deadlines.IsCurrent(session, lease)) return;
            // Readiness is set only after the sync, so OpenTaskGroups stays empty until then;
            // conches, life restrictions, tasks and deadlines follow.
            session.ActivitiesReady = true;
            await SyncConchesAsync(session);
		await _life.SyncRestrictionsAsync(session);
			_tasks.OnStateChanged(session); ScheduleDeadline(session);
			PassEvent(session, [], 0, 0, 0, 0);
        }
        finally
        {
            session.ActivityGate.Release();
            activityScope?.Dispose();
        }
    }

    /// <summary>
    /// Returns false only for uids whose bits above 40 are not 12, leaving them to other handlers;
    /// every other request is answered and returns true. Results are 806 for a wrong scene or a
    /// disallowed interaction, 161 when a cast is pending, 28 for unusable status or performance
    /// config, otherwise CheckConch's code.
    /// </summary>
    internal async Task<bool> TryConchAsync(GameSession session, NpcInteractionReq req)
    {
        if (req.NpcUid >> 40 != 12) return false;
        SpawnPoint? point = null;
        var result = req.SceneConfigId != session.SceneEntry ? 806 : CheckConch(session, req.NpcUid, out point);
        var interaction = NPCInteractConfig.Get(_data, req.InteractionId);
        var play = interaction?.StatusPerformance;
        var status = interaction is { } config ? GameplayStatusConfig.Get(_data, config.StatusId)?.StatusType : null;
        var startSong = status == 15;
        if (result == 0 && point is not null)
        {
            var action = NPCConfig.Get(_data, point.ConfigId)!.Value.InteractId;
            if (!action.Contains(req.InteractionId) ||
                (req.InteractionId == PillarFinishInteraction && !CanFinishPillar(session, req.NpcUid)))
                result = 806;
            else if (session.PendingConch != 0)
                result = 161;
            else if (status != WorldExplorationType && !startSong || play is not { Length: 2 } ||
                    play[0] is <= 0 or > int.MaxValue || play[1] is <= 0 or > int.MaxValue)
                result = 28;
        }
        await session.SendGameAsync(32700u, new NpcInteractionRsp { Req = req, Result = result });
        if (result != 0)
        {
            await RejectPillarAsync(session, req, result);
            return true;
        }
        // For example, play [3, 2500] shows animation 3 and ends 2.5 seconds after now.
        var end = _clock.GetUtcNow().AddMilliseconds(play![1]);
        var cycle = session.NewActivities.ActivityInfo[ExplorationActivity].CycleStartTime;
        // A song start only records the pillar attempt with uid, exploration cycle and end; no
        // deadline or cast notice is sent, and CanFinishPillar checks it later.
        if (startSong)
        {
            session.PlayingPillar = new(req.NpcUid, cycle, end);
            return true;
        }
        // A cast clears any song and stores cycle, uid and start position, which ConchMovedAsync
        // and FinishConchAsync compare against before interrupting or awarding.
        session.PlayingPillar = null;
        session.ConchCycle = cycle;
        session.PendingConch = req.NpcUid;
        session.ConchStartPosition = session.Position.Clone();
        _deadlines.Set(session, ConchDeadline, end, FinishConchAsync, false, true);
        await SendConchCastAsync(session, req, interaction!.Value, (int)play[0], end);
        return true;
    }

    [LoggerMessage(Level = LogLevel.Information, SkipEnabledCheck = true,
        Message = "Note Pillar {Point} rejected interaction {Action} on map {Map} (request map {RequestMap}): result {Result}, song pending {Pending}")]
    private partial void LogPillarRejected(int point, int action, long map, long requestMap, int result, bool pending);

    /// <summary>
    /// Acts only on visible points whose NPC offers exactly two interactions ending in the pillar
    /// finish. It logs the rejection and, for a rejected finish by a living player in the right
    /// scene with no cast pending, still plays the finish animation under a deadline that ends as
    /// interrupted, so nothing is recorded.
    /// </summary>
    private async Task RejectPillarAsync(GameSession session, NpcInteractionReq req, int result)
    {
        if (!session.VisibleConches.Contains(req.NpcUid) ||
            !Conches(session.SceneEntry).Points.TryGetValue(req.NpcUid, out var point) ||
            NPCConfig.Get(_data, point.ConfigId)?.InteractId is not { Length: 2 } action || action[1] != PillarFinishInteraction) return;
        // The logger method skips its own enabled check, so the check is made here.
        if (_log.IsEnabled(LogLevel.Information))
        {
            LogPillarRejected(point.Id, req.InteractionId, session.SceneEntry, req.SceneConfigId,
                result, session.PlayingPillar is not null);
        }
        if (req.InteractionId != PillarFinishInteraction || session.PendingConch != 0 ||
            session.Dead || session.Role is null || req.SceneConfigId != session.SceneEntry ||
            session.PlayingPillar is { } attempt && attempt.Uid != req.NpcUid ||
            NPCInteractConfig.Get(_data, PillarFinishInteraction)?.StatusPerformance is not { Length: 2 } play ||
            play[0] is <= 0 or > int.MaxValue || play[1] is <= 0 or > int.MaxValue)
            return;
        var due = _clock.GetUtcNow().AddMilliseconds(play[1]);
        session.PendingConch = req.NpcUid;
        _deadlines.Set(session, ConchDeadline, due, (s, _, _, _) => EndConchAsync(s, interrupted: true), false, false);
        await SendConchCastAsync(session, req, NPCInteractConfig.Get(_data, PillarFinishInteraction)!.Value, (int)play[0], due);
    }

    /// <summary>
    /// Puts the player in the explore collection state with the animation and its end in Unix
    /// milliseconds; EndConchAsync clears it with an empty DataInfo.
    /// </summary>
    private static Task SendConchCastAsync(GameSession session, NpcInteractionReq req,
        NPCInteractConfig interaction, int animation, DateTimeOffset end) =>
        session.SendGameAsync(32702u, new InteractChangeNtf
        {
            Uid = session.Role!.Id,
            DataInfo = new()
            {
                EType = InteractInfo.Types.EState.ExploreCollection,
                StateId = interaction.StatusId,
                ActiveObjId = req.NpcUid,
                InteractConfigId = req.InteractionId,
                CollectionInfo = new()
                {
                    PlayInfo = new()
                    {
                        PlayConfigId = animation,
                        PlayEndTimeStamp = end.ToUnixTimeMilliseconds()
                    }
                }
            }
        });

    /// <summary>
    /// With no song recorded the finish is allowed; otherwise the song must be on the same point,
    /// not yet ended, and from the current exploration cycle.
    /// </summary>
    private bool CanFinishPillar(GameSession session, long uid) =>
        session.PlayingPillar is not { } attempt || attempt.Uid == uid &&
        attempt.End > _clock.GetUtcNow() && attempt.Cycle == session.NewActivities.ActivityInfo[ExplorationActivity].CycleStartTime;
    internal async Task ConchMovedAsync(GameSession session)
    {
        // Drops a song attempt whose point no longer passes CheckConch.
        if (session.PlayingPillar is { } attempt && CheckConch(session, attempt.Uid, out _) != 0)
            session.PlayingPillar = null;
        // Any change of position from the cast start interrupts the cast.
        if (session.ConchStartPosition is { } start && !start.Equals(session.Position))
            await InterruptConchAsync(session);
        // Outside instances, crossing any trigger area boundary between the previous and current
        // position resyncs conches once; triggers without an area are skipped.
        if (session.InstanceId != 0 || !_conchMaps.TryGetValue(session.SceneEntry, out var map)) return;
        foreach (var trigger in map.Triggers.Values)
        {
            var was = session.PreviousPosition;
            if (trigger.Area?.Contains(was.X, was.Z) is { } before &&
                before != trigger.Area.Contains(session.Position.X, session.Position.Z)) { await SyncConchesAsync(session); return; }
        }
    }
    /// <summary>
    /// The song is always cleared, but the deadline is cancelled and the cast ended only when a
    /// cast is pending.
    /// </summary>
    internal Task InterruptConchAsync(GameSession session)
    {
        session.PlayingPillar = null;
        if (session.PendingConch == 0) return Task.CompletedTask;
        _deadlines.Cancel(session, ConchDeadline);
        return EndConchAsync(session, interrupted: true);
    }
    /// <summary>
    /// Clears the cast state even when there is no role to notify.
    /// </summary>
    private static Task EndConchAsync(GameSession session, bool interrupted)
    {
        session.PendingConch = 0; session.ConchStartPosition = null;
        return session.Role is null ? Task.CompletedTask : session.SendGameAsync(32702u,
            new InteractChangeNtf { Uid = session.Role.Id, DataInfo = new(), Interrupt = interrupted });
    }
    /// <summary>
    /// Creates the map entry on first use and returns false for a point already collected. For
    /// example, collecting point 5 raises Sum from 0 to 1 and returns true; a second call returns
    /// false and leaves Sum at 1.
    /// </summary>
    internal static bool RecordConch(DBWorldExploration state, long map, int point)
    {
        if (!state.MapCollect.TryGetValue(map, out var mapState))
            state.MapCollect[map] = mapState = new();
        if (mapState.CollectCount.ContainsKey(point)) return false;
        mapState.CollectCount[point] = 1; mapState.Sum++;
        return true;
    }
    /// <summary>
    /// Deadline callback for a conch cast; it awards the point's experience once per exploration
    /// cycle.
    /// </summary>
    private async Task FinishConchAsync(GameSession session, DateTimeOffset due, DeadlineLease lease,
        CancellationToken cancellation)
    {
        using var scope = _loop.Owners is null ? null : await EnterLocalWithGateAsync(session, "activity/exploration-conch");
        if (scope is null) await session.ActivityGate.WaitAsync(cancellation);
        var success = false;
        try
        {
            // A stale lease or a point that no longer passes CheckConch ends without an award.
            if (!_deadlines.IsCurrent(session, lease) ||
                CheckConch(session, session.PendingConch, out var point) != 0) return;
            var next = session.NewActivities.Clone();
            var state = next.ActivityInfo[ExplorationActivity];
            // No award if the cycle moved on since the cast started or the point was already
            // recorded in this cycle.
            if (state.CycleStartTime != session.ConchCycle ||
                !RecordConch(state.ActivityParam.WorldExploration, session.SceneEntry, point!.Id)) return;
            var exp = NPCConfig.Get(_data, point.ConfigId)!.Value.CAward;
            // The clone carrying the recorded point is committed with the NPC's CAward, under a
            // key built from cycle, map and point.
            var result = await CommitAsync(session, next, [exp], null, null, null, null, false, null, null, null,
                $"conch/{state.CycleStartTime}/{session.SceneEntry}/{point.Id}");
            success = result is 0;
            // A failed commit is reported to the client with the interaction response id 32700.
            if (!success) await WorldCoreService.ErrorAsync(session, 32700u, result);
        }
        finally
        {
            session.ActivityGate.Release();
            // The cast ends only while the lease is current; early returns leave success false, so
            // they end as interrupted.
            if (_deadlines.IsCurrent(session, lease)) await EndConchAsync(session, !success);
        }
    }

    /// <summary>
    /// Current time in Unix seconds, used by Applies to test the resolved activity window.
    /// </summary>
    private long Now => _clock.GetUtcNow().ToUnixTimeSeconds();
}
