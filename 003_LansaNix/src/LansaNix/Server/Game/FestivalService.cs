/*
 * Runs a timed elimination quiz activity (activity 3301) inside one shared dungeon instance, with
 * side bets on who will win. Tick posts ReconcileAsync about once a second, and that call moves
 * the persisted Round through its phases, evaluates answers by where each player stands, and
 * completes the round. Completion writes frozen reward rows that DeliverAsync later applies.
 * BetAsync, TryEnterAsync and LeavingAsync change the same Round, and every change is made on a
 * JSON clone that replaces _current only after its transaction commits. Most entry points first
 * call EnsureRoundAsync while holding _gate and owner reservations from RoundKeys.
 */
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Game;

/// <summary>
/// Registered as a game ticker, so Tick drives all time-based progress; requests and scene hooks
/// only record player actions.
/// </summary>
public sealed class FestivalService : IGameTicker
{
    public const int ActivityId = 3301;
    public const long Dungeon = 1010002;
    /// <summary>
    /// _zones maps scene region ids 27 and 28 to the two answer areas, and stays empty if the scene
    /// file could not be read.
    /// </summary>
    private readonly GameData _data; private readonly AccountStore _accounts; private readonly RoleStore _roles;
    private readonly CharacterService _character; private readonly FunctionService _functions; private readonly AwardService _awards;
    private readonly ActivityClock _clock; private readonly TimedTodoSchedule _schedule; private readonly DailyActivityService _daily;
    private readonly InstanceService _instances; private readonly SessionRegistry _sessions; private readonly GameLoop _loop;
    private readonly SemaphoreSlim _gate = new(1, 1); private readonly Dictionary<int, Zone> _zones = [];
    /// <summary>
    /// _current is the last committed round and is never mutated in place; _room is the shared
    /// instance for the current cycle, and _lastTick and _queued throttle Tick.
    /// </summary>
    private Round? _current; private InstanceService.Room? _room; private TimeSpan _lastTick; private bool _queued;
    private bool _reconciledOnce;
    /// <summary>
    /// Set after a completion commits, then consumed by the next ReconcileAsync, which pushes
    /// pending rewards to every ready online session.
    /// </summary>
    private bool _deliverOnline;
    /// <summary>
    /// Last ProjectionKey value, used to skip resyncing daily activity info when nothing visible
    /// has changed.
    /// </summary>
    private string? _lastProjection;
    /// <summary>
    /// Unix seconds from the activity clock; every round timestamp (Cycle, AnswerStart, End,
    /// Deadline) is kept in these units.
    /// </summary>
    private long Now => _clock.UtcNow.ToUnixTimeSeconds();

    public FestivalService(GameData data, AccountStore accounts, RoleStore roles, CharacterService character, FunctionService functions,
        AwardService awards, ActivityClock clock, TimedTodoSchedule schedule, DailyActivityService daily, InstanceService instances,
        SceneService scene, SessionRegistry sessions, GameLoop loop, IOptions<ServerOptions> options)
    {
        _data = data; _accounts = accounts; _roles = roles; _character = character; _functions = functions; _awards = awards;
        _clock = clock; _schedule = schedule; _daily = daily; _instances = instances; _sessions = sessions; _loop = loop;
        // Restores the latest persisted round, so a round in progress survives a restart.
        if (accounts.ReadSync<byte[]?>(new FestivalReadPlan(FestivalReadKind.LatestRound)) is { } persisted) _current = JsonSerializer.Deserialize<Round>(persisted);
        // Reads the dungeon's scene editor file to find regions 27 and 28; if the row, property or
        // file is missing, no zones load and TryEnterAsync rejects every entry with
        // ErrInvalidParam.
        if (data.Row("DungeonConfig", Dungeon) is { } dungeon && dungeon.TryGetProperty("_kResSceneEditorName", out var editor) &&
            DataFiles.Find(Path.Combine(options.Value.GameDataDir ?? options.Value.DataDir, "sceneeditor"), editor.GetString()+".json") is { } scenePath)
        {
            using var scene0 = JsonDocument.Parse(File.ReadAllBytes(scenePath));
            if (scene0.RootElement.TryGetProperty("m_kRegins", out var regions)) foreach (var regionId in new[] { 27, 28 })
                if (regions.TryGetProperty(regionId.ToString(), out var region)) { var c = region.GetProperty("center"); _zones[regionId] = new(c.GetProperty("x").GetSingle(), c.GetProperty("z").GetSingle(), region.GetProperty("width").GetSingle(), region.GetProperty("length").GetSingle(), region.GetProperty("direction").GetSingle()); }
        }
        // Hooks the activity projection and the scene load and leave events, so this service sees
        // players entering and leaving its room.
        daily.EventProjections.Add(Project); scene.Loaded.Add(LoadedAsync); scene.Leaving.Add(LeavingAsync);
    }

    /// <summary>
    /// The clock window (of playbook 1083/101) that contains now, or null between windows; its
    /// State string (Candidate, Ready, Answer) gates what is allowed.
    /// </summary>
    private ActivityClock.Window? Segment => _clock.Segments(1083, Now, 101).FirstOrDefault(w => w.Contains(Now));
    /// <summary>
    /// Tells the dispatcher which requests this service owns: ring-accept requests for this
    /// activity that carry a koi bet, and dungeon-enter requests for this dungeon.
    /// </summary>
    internal bool IsOwnerRequest(uint message, ReadOnlyMemory<byte> body) => message == DailyActivityService.RingAccept
        ? CommonDailyActivityReq.Parser.ParseFrom(body.Span) is { ActivityId: ActivityId, RainbowKoiBet: not null }
        : message == DungeonService.Enter && EnterDungeonReq.Parser.ParseFrom(body.Span).SceneEntry == Dungeon;

    /// <summary>
    /// Builds the reservation set for a round operation: the runtime state, each relevant round id
    /// in ascending order, and for every positive, distinct candidate, bettor or extra role its
    /// whole-role key plus reward keys for sources 0 (rank reward) and 1 (bet payout).
    /// </summary>
    private ReservationKey[] RoundKeys(params long[] additionalRoles)
    {
        var keys = new List<ReservationKey> { ReservationKey.Entity("festival_runtime", ActivityId.ToString(CultureInfo.InvariantCulture), "state") };
        var rounds = new HashSet<long>(); if (_current is { } current) rounds.Add(current.Cycle);
        var windows = _clock.Segments(1083, Now, 101);
        // Also reserves the round of the active cycle's Candidate window, because EnsureRoundAsync
        // may start or load that round during this operation.
        if (windows.FirstOrDefault(window => window.Contains(Now)) is { } active &&
            windows.FirstOrDefault(window => window.Cycle == active.Cycle && window.State == "Candidate") is { } candidate)
            rounds.Add(candidate.Start);
        foreach (var cycle in rounds.Order()) keys.Add(ReservationKey.Entity("festival_round", cycle.ToString(CultureInfo.InvariantCulture), "state"));
        var roles = (_current?.Candidates.Keys ?? Enumerable.Empty<long>()).Concat(_current?.Bets.Keys ?? Enumerable.Empty<long>())
            .Concat(additionalRoles).Where(id => id > 0).Distinct();
        foreach (var roleId in roles)
        {
            keys.Add(ReservationKey.Role(roleId, "WholeRole"));
            if (_current is { } round) foreach (var source in new[] { 0, 1 })
                keys.Add(ReservationKey.Entity("festival_reward", $"{round.Cycle}/{roleId}/{source}", "state"));
        }

        return keys.ToArray();
    }

    /// <summary>
    /// Returns with _gate held; callers must release _gate and dispose the returned scope in that
    /// order. Without an owner registry it only waits on the gate and returns null.
    /// </summary>
    private async Task<LegacyOwnerScope?> EnterRoundWithGateAsync(string origin, params long[] additionalRoles)
    {
        if (_loop.Owners is not { } owners)
        {
            await _gate.WaitAsync();
            return null;
        }

        while (true)
        {
            var keys = RoundKeys(additionalRoles);
            var scope = await owners.EnterWithGateAsync(origin, _gate, keys);
            // Keys are rebuilt after waiting, because _current (its cycle, candidates or bets) may
            // have changed meanwhile; if the set differs, everything is released and the loop
            // retries with the new keys.
            if (RoundKeys(additionalRoles).SequenceEqual(keys)) return scope;
            _gate.Release();
            scope.Dispose();
        }
    }

    /// <summary>
    /// Brings _current in line with the clock: completes an overdue round, starts or loads the
    /// round for the active cycle, and enrols candidates while the Candidate window is open.
    /// </summary>
    private async Task EnsureRoundAsync()
    {
        // An unfinished round past its End is completed first, so its rewards are frozen before a
        // new cycle replaces it.
        if (_current is { Complete: false } stale && Now >= stale.End) await CompleteAsync(Clone(stale));
        var windows = _clock.Segments(1083, Now, 101);
        if (windows.FirstOrDefault(w => w.Contains(Now)) is not { } active) return;
        if (windows.FirstOrDefault(w => w.Cycle == active.Cycle && w.State == "Candidate") is not { } cycle
            || windows.FirstOrDefault(w => w.Cycle == active.Cycle && w.State == "Answer") is not { } answer) return;
        var changed = false;
        // Rounds are identified by the start time of their cycle's Candidate window, so a
        // different start means a new round.
        var newCycle = _current?.Cycle != cycle.Start;
        var round = newCycle ? null : _current is null ? null : Clone(_current);
        if (newCycle)
        {
            changed = true;
            // Reuses a round already saved for this cycle; otherwise it creates one whose
            // answering starts and deadline sits at the Answer window start, using the 15 lowest
            // positive question ids.
            round = await _accounts.ReadAsync<byte[]?>(new FestivalReadPlan(FestivalReadKind.Round, cycle.Start)) is { } saved ? JsonSerializer.Deserialize<Round>(saved) : null;
            round ??= new Round { Cycle = cycle.Start, AnswerStart = answer.Start, End = answer.End, Deadline = answer.Start,
                Questions = _data.Table("RainbowKoiQuestionConfig").Values.Select(r => GameData.Int(r, "_iID")).Where(id => id > 0).Order().Take(15).ToArray() };
        }
        if (active.State is "Candidate" && !round!.Complete)
        {
            // Candidate cap from the dungeon's role limit, floored at 1 and defaulting to 20
            // without a config row; the checked cast throws if the configured value does not fit
            // an int.
            var limit = checked((int)Math.Max(1, _data.Row("DungeonConfig", Dungeon) is { } dungeon ? GameData.Int(dungeon, "_iRoleCntLimit") : 20));
            // Eligible sessions are taken in role-id order until the cap is reached; with a cap of
            // 20 and 19 existing candidates, one more is added and the rest are skipped.
            foreach (var session in _sessions.All().Where(s => s.Role is not null && s.ActivitiesReady && s.DailyReady && _functions.IsOpen(s, 5901)).OrderBy(s => s.Role!.Id)
                .TakeWhile(_ => round!.Candidates.Count < limit))
                changed |= round!.Candidates.TryAdd(session.Role!.Id, new());
        }
        if (changed) await SaveAsync(round!);
        // Dropping the room on a new cycle makes the next entrant create a fresh instance.
        if (newCycle) _room = null;
    }

    /// <summary>
    /// Delivers any frozen rewards before syncing activity info, so a player who was offline at
    /// completion still receives them.
    /// </summary>
    public async Task LoginAsync(GameSession session)
    {
        if (session.Role is not null) await RoleFanout.EachAsync([session], DeliverAsync);
        await _daily.SyncEventsAsync(session);
    }

    /// <summary>
    /// Fills the daily activity view for this activity only when the player's data already has an
    /// entry for it; between windows the state is "_close" and the times are 0.
    /// </summary>
    private void Project(GameSession session, DBDailyActivityInfo info)
    {
        if (!info.ActivityData.TryGetValue(ActivityId, out var data)) return;
        var window = Segment;
        data.ActivityInfo = new PlayerActivityInfo { ActivityKey = ActivityId.ToString(), Playbook = 101, State = window?.State ?? "_close",
            ActivityInstance = _current?.Cycle ?? 0, CurStartTime = window?.Start ?? 0, CurEndTime = window?.End ?? 0, CycleStartTime = _current?.Cycle ?? 0,
            CycleEndTime = _current?.End ?? 0, IsEnterComplete = window is not null, IsExitComplete = _current?.Complete ?? false,
            ActivityParam = new PlayerActivityParam { RainbowKoi = new PlayerActivityRainbowKoi { BetTargetId = _current?.Bets.GetValueOrDefault(session.Role!.Id) ?? 0, Progress = new RainbowKoiProgress { IsGameOver = _current?.Complete ?? false } } } };
        // Each candidate counts as settled once the round is complete or that candidate is
        // eliminated.
        if (_current is not null) foreach (var (roleId, candidate) in _current.Candidates)
            data.ActivityInfo.ActivityParam.RainbowKoi.Progress.CandidateMap[roleId] = new RainbowKoiCandidateInfo { IsEliminated = candidate.Eliminated,
                IsGiveUp = candidate.GiveUp, Rank = candidate.Rank, IsSettle = _current.Complete || candidate.Eliminated };
    }

    public async Task BetAsync(GameSession session, CommonDailyActivityReq req)
    {
        // Also reserves the bettor's and target's role keys, since both are checked and the
        // bettor's bet is written.
        var scope = await EnterRoundWithGateAsync("festival/bet", session.Role?.Id ?? 0, req.RainbowKoiBet?.TargetPlayerId ?? 0);
        int error;
        try
        {
            await EnsureRoundAsync();
            // The first failing check decides the error. Bets are accepted only in the Ready
            // window of an unfinished round, on a candidate who has not given up, and only once
            // per role.
            error = req.ActivityId != ActivityId || req.RainbowKoiBet is null || session.Role is null ? (int)errorCode.ErrInvalidParam
                : !session.ActivitiesReady ? (int)errorCode.ErrSystemBusy
                : !_functions.IsOpen(session, 5901) ? (int)errorCode.ErrFunctionNotOpen
                : !_schedule.IsOpen(ActivityId) || Segment?.State != "Ready" || _current is not { Complete: false } ? (int)errorCode.ErrNotInActivityTime
                : !_current.Candidates.TryGetValue(req.RainbowKoiBet.TargetPlayerId, out var target) || target.GiveUp ? (int)errorCode.ErrInvalidParam
                : _current.Bets.ContainsKey(session.Role.Id) ? (int)errorCode.ErrPlayerActivityHadTickets : 0;
            if (error == 0)
            {
                var next = Clone(_current!); next.Bets[session.Role!.Id] = req.RainbowKoiBet!.TargetPlayerId;
                await SaveAsync(next);
            }
        }
        finally
        {
            _gate.Release();
            scope?.Dispose();
        }
        // The bettor's projection is synced after the gate is released; ProjectionKey ignores
        // bets, so ReconcileAsync would not resync it.
        if (session.Role is { } role && _loop.Owners is { } owners)
            await owners.RunSessionAsync("festival/bet daily projection",
                [ReservationKey.Role(role.Id, "WholeRole"), ReservationKey.Lifecycle(role.Id)],
                session, () => _daily.SyncEventsAsync(session));
        else
            await _daily.SyncEventsAsync(session);
        // The reply always goes out, carrying the error code and echoing the requested target.
        await session.SendGameAsync(DailyActivityService.RingAccept, new CommonDailyActivityRes { ActivityId = req.ActivityId, RequestId = req.RequestId, Result = error,
            RainbowKoiBet = new RainbowKoiBetRes { TargetPlayerId = req.RainbowKoiBet?.TargetPlayerId ?? 0 } });
    }

    /// <summary>
    /// Returns false only for other dungeons, leaving those requests to other handlers; once it is
    /// handling this dungeon it always returns true, even when entry is refused.
    /// </summary>
    public async Task<bool> TryEnterAsync(GameSession session, EnterDungeonReq req)
    {
        if (req.SceneEntry != Dungeon) return false;
        var scope = await EnterRoundWithGateAsync("festival/enter", session.Role?.Id ?? 0);
        try
        {
            await EnsureRoundAsync();
            var error = !session.ActivitiesReady ? (int)errorCode.ErrSystemBusy
                : session.Role is null || !_functions.IsOpen(session, 5901) ? (int)errorCode.ErrFunctionNotOpen
                : session.SceneLoading ? (int)errorCode.ErrSceneLoading
                : session.InstanceId != 0 ? (int)errorCode.ErrAlreadyInDungeon
                : session.Dead || !_schedule.IsOpen(ActivityId) || Segment?.State is not ("Candidate" or "Ready") || _current is not { Complete: false } ? (int)errorCode.ErrNotInActivityTime
                : !_current.Candidates.TryGetValue(session.Role.Id, out var candidate) || candidate.GiveUp ? (int)errorCode.ErrNotInCandidateList
                : _zones.Count == 2 && req.InitData?.RainbowKoiInitData is null ? (int)errorCode.ErrOK : (int)errorCode.ErrInvalidParam;
            if (error == 0)
            {
                // The first entrant creates the shared instance; later entrants join it, and a
                // refused join is reported as already in a dungeon.
                if (_room is null || _room.Closed) _room = _instances.Create(Dungeon, [session]);
                else if (!_instances.AddParticipant(_room, session, false)) error = (int)errorCode.ErrAlreadyInDungeon;
            }
            // The enter response is sent before the instance transfer, and Entered is recorded
            // only if that transfer succeeds.
            await session.SendGameAsync(DungeonService.Enter, new EnterDungeonRsp { Result = error });
            if (error is 0 && await _instances.EnterAsync(_room!, session, 3) && _current is not null)
            {
                var next = Clone(_current);
                next.Candidates[session.Role!.Id].Entered = true;
                await SaveAsync(next);
            }
        }
        finally
        {
            _gate.Release();
            scope?.Dispose();
        }
        return true;
    }

    /// <summary>
    /// Sends a full state snapshot once a player finishes loading into this round's room.
    /// </summary>
    private Task LoadedAsync(GameSession session) => _room is not null && session.InstanceId == _room.Id
        ? session.SendGameAsync(DungeonService.BaseInfo, Snapshot()) : Task.CompletedTask;

    public Task LeaveRoleAsync(GameSession session) => LeavingAsync(session);

    /// <summary>
    /// Marks a live, unfinished candidate as given up when leaving the room. The cheap check runs
    /// first so most leaves skip reserving anything.
    /// </summary>
    private async Task LeavingAsync(GameSession session)
    {
        if (session.Role?.Id is not { } roleId || _room is null || session.InstanceId != _room.Id || _current is not { Complete: false } || !_current.Candidates.TryGetValue(roleId, out var candidate) || candidate.Eliminated)
            return;
        using var scope = _loop.Owners is { } owners
            ? await owners.EnterAsync("festival/leave", RoundKeys(roleId))
            : null;
        // After waiting for the reservation the same checks run again, because the round, room or
        // session may have changed in the meantime.
        if (session.Role?.Id != roleId || _room is null || session.InstanceId != _room.Id || _current is not { Complete: false } || !_current.Candidates.TryGetValue(roleId, out candidate) || candidate.Eliminated)
            return;
        var next = Clone(_current); next.Candidates[roleId].GiveUp = true;
        await SaveAsync(next);
    }

    /// <summary>
    /// Builds the full room state from _current and _room; callers must make sure both are
    /// non-null.
    /// </summary>
    private DungeonBaseInfoNotify Snapshot()
    {
        var round = _current!;
        var notify = new DungeonBaseInfoNotify { DungeonEntry = Dungeon, DungeonId = _room!.Id, Level = 1, Stage = round.Question + 1,
            ChangeType = DungeonBaseInfoNotify.Types.eChangeType.All, InitData = new DungeonInitData { RainbowKoiInitData = new RainbowKoiInitData { ActivityKey = ActivityId.ToString(), ActivityInstance = round.Cycle } } };
        notify.InitData.RainbowKoiInitData.CandidatePlayerIds.Add(round.Candidates.Keys);
        notify.InitData.RainbowKoiInitData.QuestionIds.Add(round.Questions.Select(id => checked((int)id)));
        // Variable ids carry: the deadline in milliseconds, the phase, the 1-based question
        // number, live candidate ids, given-up or eliminated ids, question ids, answers so far,
        // the live count and the round status.
        notify.Vars.Add(Var(1102, round.Deadline * 1000));
        notify.Vars.Add(Var(1103, round.Phase));
        notify.Vars.Add(Var(1104, round.Question + 1));
        notify.Vars.Add(Var(1105, round.Candidates.Where(c => c.Value.Entered && !c.Value.Eliminated && !c.Value.GiveUp).Select(c => c.Key).ToArray()));
        notify.Vars.Add(Var(1106, round.Candidates.Where(c => c.Value.Eliminated || c.Value.GiveUp).Select(c => c.Key).ToArray()));
        notify.Vars.Add(Var(1107, round.Questions));
        notify.Vars.Add(Var(1108, [.. round.Answers]));
        notify.Vars.Add(Var(1110, [round.Candidates.Count(c => c.Value.Entered && !c.Value.Eliminated && !c.Value.GiveUp)]));
        // Status is 2 when complete, 1 while answers are revealed (phase 2) and 0 otherwise.
        notify.Vars.Add(Var(1111, [round.Complete ? 2 : round.Phase == 2 ? 1 : 0]));
        return notify;
    }

    private static DungeonVar Var(int id, params long[] values) { var v = new DungeonVar { VarId = id }; v.Vi64.Add(values); return v; }
    /// <summary>
    /// The per-tick state machine. Phase 0 waits for AnswerStart, phase 1 is a 30-second answering
    /// period, and phase 2 is a 5-second reveal before the next question. Example: AnswerStart T
    /// moves to phase 1 with a deadline of T+30; at T+30 evaluation sets about T+35, then question
    /// 2 runs to about T+65.
    /// </summary>
    public async Task ReconcileAsync()
    {
        var scope = await EnterRoundWithGateAsync("festival/reconcile");
        var deliver = false;
        try
        {
            await EnsureRoundAsync();
            if (_current is { Complete: false } round && Now >= round.AnswerStart)
            {
                var next = Clone(round); var changed = false;
                if (next.Phase == 0)
                {
                    // At answer start every candidate who never entered the room is marked as
                    // given up.
                    foreach (var candidate in next.Candidates.Values.Where(c => !c.Entered)) candidate.GiveUp = true;
                    next.Phase = 1; next.Deadline = next.AnswerStart + 30; changed = true;
                }
                // A round with no questions, or past its End, completes at once; if the first
                // reconcile runs late, the phase 0 move and an evaluation can happen in the same
                // call.
                if (Now >= next.End || next.Questions.Length == 0) await CompleteAsync(next);
                else if (Now >= next.Deadline)
                {
                    if (next.Phase == 1) await EvaluateAsync(next);
                    else { next.Question++; next.Phase = 1; next.Deadline = Now + 30; }
                    // CompleteAsync commits the round itself, so only rounds that are still
                    // unfinished are saved here.
                    if (!next.Complete) await SaveAsync(next);
                }
                else if (changed) await SaveAsync(next);
            }
            if (_deliverOnline) { _deliverOnline = false; deliver = true; }
            if (_room is { Closed: false } managedRoom && _current is not null)
            {
                var snapshot = Snapshot();
                // Snapshots go only to members who are inside this instance and not loading. After
                // End, members still inside leave and the rest are abandoned from the room.
                await RoleFanout.EachAsync(managedRoom.ActiveMembers.Where(member => member.Session.InstanceId == managedRoom.Id && !member.Session.SceneLoading).Select(member => member.Session),
                    session => session.SendGameAsync(DungeonService.BaseInfo, snapshot));
                if (Now >= _current.End) await RoleFanout.EachAsync(managedRoom.ActiveMembers.Select(member => member.Session),
                    async session => { if (session.InstanceId == managedRoom.Id) await _instances.LeaveAsync(session); else await _instances.AbandonAsync(managedRoom, session); });
            }
        }
        finally
        {
            _gate.Release();
            scope?.Dispose();
        }
        // Delivery and projection syncing happen after the gate is released; each delivery takes
        // its own reservations.
        if (deliver) await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role is not null && s.ActivitiesReady && s.DailyReady), DeliverAsync);
        var key = ProjectionKey();
        if (key == _lastProjection) return;
        _lastProjection = key;
        // Each sync is posted to the session's owner queue instead of running inline.
        foreach (var session in _sessions.All().Where(s => s.Role is not null && s.ActivitiesReady && s.DailyReady))
            _loop.PostOwned(session, () => _daily.SyncEventsAsync(session), "festival projection");
    }
    /// <summary>
    /// Summarises everything the projection shows except bets, so ReconcileAsync can tell when
    /// activity info must be resent.
    /// </summary>
    private string ProjectionKey()
    {
        var window = Segment;
        var key = new StringBuilder().Append(window?.State).Append('|').Append(window?.Start).Append('|').Append(window?.End).Append('|')
            .Append(_current?.Cycle).Append('|').Append(_current?.End).Append('|').Append(_current?.Complete);
        if (_current is not null) foreach (var (roleId, candidate) in _current.Candidates)
            key.Append('|').Append(roleId).Append(candidate.Eliminated ? 'e' : '-').Append(candidate.GiveUp ? 'g' : '-').Append(candidate.Rank);

        return key.ToString();
    }

    /// <summary>
    /// Scores the current question for the round passed in, mutating that clone only; the caller
    /// saves it.
    /// </summary>
    private async Task EvaluateAsync(Round r)
    {
        if (r.Question >= r.Questions.Length)
        {
            await CompleteAsync(r);
            return;
        }
        // A missing question row yields -1; only an answer of 1 selects zone 27, and any other
        // value selects zone 28.
        var answer = checked((int)(_data.Row("RainbowKoiQuestionConfig", r.Questions[r.Question]) is { } q ? GameData.Int(q, "_iQuestionAnswer") : -1));
        var sessions = _sessions.All().Where(s => s.Role is not null && s.ActivitiesReady).ToDictionary(s => s.Role!.Id);
        var eliminated = new List<Candidate>();
        // Live candidates who are offline, outside this room or still loading are marked as given
        // up. Those dead or outside the correct zone are eliminated, and the rest stay live.
        foreach (var (roleId, candidate) in r.Candidates.Where(c => c.Value.Entered && !c.Value.Eliminated && !c.Value.GiveUp))
            if (!sessions.TryGetValue(roleId, out var session) || _room?.Id != session.InstanceId || session.SceneLoading) candidate.GiveUp = true;
            else if (!session.Dead && _zones.TryGetValue(answer == 1 ? 27 : 28, out var zone) && zone.Contains(session.Position)) { }
            else eliminated.Add(candidate);
        foreach (var candidate in eliminated) candidate.Eliminated = true;
        var live = r.Candidates.Count(c => c.Value.Entered && !c.Value.Eliminated && !c.Value.GiveUp);
        // Everyone eliminated in the same question shares rank live+1, with a floor of 2. For
        // example, with 6 live and 2 eliminated, 4 remain and both get rank 5; if all 6 fall, live
        // is 0 and all get rank 2.
        foreach (var candidate in eliminated) candidate.Rank = Math.Max(2, live + 1);
        r.Answers.Add(answer);
        r.Phase = 2; r.Deadline = Now + 5;
        // Ends the round once at most one player is live or the last question has been scored.
        if (live <= 1 || r.Question + 1 >= r.Questions.Length) await CompleteAsync(r);
    }

    /// <summary>
    /// Finalises the round: settles ranks, freezes reward grants using each role's current
    /// progress, and commits the rewards and the round in one transaction.
    /// </summary>
    private async Task CompleteAsync(Round r)
    {
        if (r.Complete) return;
        var room = _room;
        // Finalists are the roles currently inside the instance and not loading. Any surviving
        // candidate who never entered or is not present is marked as given up.
        var finalists = new HashSet<long>(room?.ActiveMembers
            .Where(member => member.Session.Role is not null && member.Session.InstanceId == room.Id && !member.Session.SceneLoading)
            .Select(member => member.Session.Role!.Id) ?? []);
        foreach (var candidate in r.Candidates.Where(c => !c.Value.Eliminated && !c.Value.GiveUp))
            if (!candidate.Value.Entered || !finalists.Contains(candidate.Key)) candidate.Value.GiveUp = true;
        foreach (var candidate in r.Candidates.Values.Where(c => c.Entered && !c.Eliminated && !c.GiveUp)) candidate.Rank = 1;
        // The deadline is kept within End, at most 20 seconds ahead, which the room snapshot shows
        // as the remaining time.
        r.Complete = true; r.Phase = 2; r.Deadline = Math.Min(r.End, Now + 20);
        var tx = _accounts.NewTransaction();
        var pendingRows = new List<(long Role, int Source, long Award, AwardGrant[] Grants)>();
        // Eliminated players keep their rank and are rewarded too. Each gets the reward row with
        // the largest _iRank not above their rank: with rows for ranks 1, 2 and 5, rank 4 gets the
        // rank 2 row.
        foreach (var (roleId, candidate) in r.Candidates.Where(c => c.Value.Rank > 0 && !c.Value.GiveUp))
            if (_data.Table("RainbowKoiRewardConfig").Values.Where(x => GameData.Int(x, "_iRank") <= candidate.Rank).OrderByDescending(x => GameData.Int(x, "_iRank")).FirstOrDefault() is { ValueKind: JsonValueKind.Object } reward)
                pendingRows.Add((roleId, 0, GameData.Int(reward, "_iAward"), _awards.ResolveForProgress(_roles.LoadProgress(roleId), GameData.Int(reward, "_iAward"), 101).Grants.ToArray()));
        // Bettors win when their target ended with rank 1; the payout award depends on how many
        // bettors won.
        var sweepers = r.Bets.Where(b => r.Candidates.TryGetValue(b.Value, out var candidate) && candidate.Rank == 1 && !candidate.GiveUp)
            .Select(b => b.Key).ToList();
        var payout = BetAward(sweepers.Count);
        foreach (var roleId in sweepers)
            if (payout > 0) pendingRows.Add((roleId, 1, payout, _awards.ResolveForProgress(_roles.LoadProgress(roleId), payout, 101).Grants.ToArray()));
        foreach (var row in pendingRows) tx.Add(new FestivalRewardInsertPlan(r.Cycle, row.Role, row.Source, row.Award, JsonSerializer.SerializeToUtf8Bytes(row.Grants)));
        tx.Add(new FestivalRoundWritePlan(r.Cycle, JsonSerializer.SerializeToUtf8Bytes(r)));
        var catalog = EventEconomy.Catalog(_data);
        // Grants with entries other than 100 or 101 are recorded as economy earnings per role.
        // ItemAsset throws for an uncatalogued item, which aborts completion before the commit.
        var materializedEarnings = pendingRows
            .SelectMany(row => row.Grants.Where(grant => grant.Entry is not (100 or 101))
                .Select(grant => new EventEconomyOwnerDelta(
                    new(EconomyOwnerKind.Role, row.Role.ToString(CultureInfo.InvariantCulture)),
                    ItemAsset(catalog, grant.Entry), grant.Count)))
            .ToArray();
        var prizes = pendingRows.SelectMany(row => row.Grants.Where(grant => grant.Entry is not (100 or 101)))
            .Select(grant => new EconomyQuantity(ItemAsset(catalog, grant.Entry), grant.Count)).ToArray();
        if (prizes.Length > 0)
            tx.WithEventEconomy(new(catalog, Guid.NewGuid().ToString("N"), "realm", 0, "event/festival-complete",
                $"festival/{r.Cycle}/complete", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), [], prizes, materializedEarnings,
                JsonSerializer.SerializeToUtf8Bytes(new { Cycle = r.Cycle, Prizes = pendingRows.Count }),
                EconomyReason.ActivityReward, sinkReason: EconomyReason.ItemUse, transferReason: EconomyReason.MailDelivery));
        // _current is replaced only when the commit succeeds, and _deliverOnline is set only after
        // it returns.
        await tx.CommitAsync(_accounts, "festival/complete", rows => _current = r);
        _deliverOnline = true;
    }

    private static EconomyAsset ItemAsset(EconomyCatalog catalog, int entry) =>
        catalog.TryAsset(entry, out var asset) ? asset
            : throw new InvalidDataException($"Festival reward item {entry} is not catalogued.");

    /// <summary>
    /// Picks the first tier whose winner range contains the count, where a negative maximum means
    /// no upper bound. If that tier has no positive award id, it falls back to the
    /// LuckyAwardPreview public parameter, then to 0.
    /// </summary>
    internal long BetAward(int winners)
    {
        if (winners <= 0) return 0;
        var tier = KoiBetRewardConfig.All(_data).FirstOrDefault(t => t.WinnerMin <= winners && (t.WinnerMax < 0 || winners <= t.WinnerMax));
        return tier.AwardId > 0 ? tier.AwardId : _data.Table("PublicParamConfig").TryGetValue("LuckyAwardPreview", out var legacy) ? (long)(GameData.Number(legacy) ?? 0) : 0L;
    }
    /// <summary>
    /// Applies frozen rewards for one role, reserving the whole role, its lifecycle and each reward
    /// row's key.
    /// </summary>
    private async Task DeliverAsync(GameSession session)
    {
        if (session.Role is not { } role) return;
        var pending = await _accounts.ReadAsync<List<FestivalPendingReward>>(new FestivalReadPlan(FestivalReadKind.PendingRewards, role.Id));
        if (pending.Count == 0) return;
        var roleId = role.Id;
        var keys = new[] { ReservationKey.Role(roleId, "WholeRole"), ReservationKey.Lifecycle(roleId) }.Concat(
            pending.Select(p => ReservationKey.Entity("festival_reward", $"{p.Cycle}/{roleId}/{p.Source}", "state"))).ToArray();
        if (_loop.Owners is { } owners)
            await owners.RunSessionAsync("festival/deliver", keys, session, () => DeliverPendingRowsAsync(session, pending));
        else await DeliverPendingRowsAsync(session, pending);
    }

    /// <summary>
    /// Each row is applied with its grants exactly as frozen at completion; an unreadable row
    /// throws and stops the rows after it.
    /// </summary>
    private async Task DeliverPendingRowsAsync(GameSession session, List<FestivalPendingReward> pending)
    {
        foreach (var p in pending)
        {
            var grants = JsonSerializer.Deserialize<AwardGrant[]>(p.Grants) ?? throw new InvalidDataException("Festival reward has an invalid frozen result.");
            await _character.ApplyAwardAsync(session, new AwardPlan(p.Award, 0, grants), 0, null, null, null, 1, null, null, null, tx =>
            {
                // The claim is written inside the same award transaction, so applying a reward and
                // marking it claimed commit together.
                tx.Add(new FestivalClaimPlan(p.Cycle, session.Role!.Id, p.Source));
                if (grants.Any(g => g.Entry is not (100 or 101)))
                    tx.WithEventEconomy(EventEconomy.ForRole(_data, session, "festival-deliver", $"festival/{p.Cycle}/{session.Role.Id}/{p.Source}/deliver", [],
                        [], new { Cycle = p.Cycle, Source = p.Source, Award = p.Award, Grants = grants }));
            });
        }
    }

    /// <summary>
    /// Persists a round clone and publishes it as _current only after the commit.
    /// </summary>
    private async Task SaveAsync(Round next)
    {
        var tx = _accounts.NewTransaction();
        tx.Add(new FestivalRoundWritePlan(next.Cycle, JsonSerializer.SerializeToUtf8Bytes(next)));
        await tx.CommitAsync(_accounts, "festival/round", _ => _current = next);
    }

    /// <summary>
    /// Deep copy through a JSON round trip, so a failed commit leaves _current untouched.
    /// </summary>
    private static Round Clone(Round source) => JsonSerializer.Deserialize<Round>(JsonSerializer.SerializeToUtf8Bytes(source))!;
    /// <summary>
    /// Queues at most one reconcile at a time. The first tick always queues, and later ticks wait
    /// until at least a second has passed since the last queued one.
    /// </summary>
    public void Tick(GameTime time)
    {
        if (_queued || _reconciledOnce && time.Now - _lastTick < TimeSpan.FromSeconds(1)) return;
        _reconciledOnce = true; _lastTick = time.Now; _queued = true;
        // _queued is cleared in finally, so an exception inside ReconcileAsync does not stop
        // future ticks.
        _loop.PostRuntime(async () => { try { await ReconcileAsync(); } finally { _queued = false; } });
    }

    /// <summary>
    /// Persisted round state in unix seconds. Phase is 0 before answering, 1 while answering and 2
    /// while revealing; Question is a 0-based index into Questions; Answers grows by one per scored
    /// question; Bets maps bettor to target role.
    /// </summary>
    public sealed class Round
    {
        public long Cycle { get; set; }
        public long AnswerStart { get; set; }
        public long End { get; set; }
        public int Phase { get; set; }
        public int Question { get; set; }
        public long[] Questions { get; set; } = [];
        public List<long> Answers { get; set; } = [];
        public long Deadline { get; set; }
        public bool Complete { get; set; }
        public Dictionary<long, Candidate> Candidates { get; set; } = [];
        public Dictionary<long, long> Bets { get; set; } = [];
    }

    /// <summary>
    /// Rank 0 means unranked, 1 means winner, and 2 or more is the shared rank of a group
    /// eliminated together.
    /// </summary>
    public sealed class Candidate { public bool Entered { get; set; } public bool Eliminated { get; set; } public bool GiveUp { get; set; } public int Rank { get; set; } }
    private sealed record Zone(float X, float Z, float Width, float Length, float Direction)
    {
        /// <summary>
        /// Tests a point against a rectangle rotated by Direction degrees, measuring the offset
        /// along Width and Length. With Width 10 and Length 4, the offset (3, 1) is inside at 0°,
        /// but at 90° its Length component is 3, more than 2, so it is outside.
        /// </summary>
        public bool Contains(Vec3 p)
        {
            var angle = Direction * Math.PI / 180.0; var dx = p.X - X; var dz = p.Z - Z;
            return Math.Abs(dx * Math.Cos(angle) + dz * Math.Sin(angle)) <= Width / 2 && Math.Abs(dz * Math.Cos(angle) - dx * Math.Sin(angle)) <= Length / 2;
        }
    }
}
