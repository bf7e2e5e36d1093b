using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>Settlement freezing, journey victories, random rolls, guild challenge rooms, first pass claims and step timing.</summary>
public sealed partial class DungeonService
{
    /// <summary>Hands a won journey act to the journey activity, committing the caller's changes with it.</summary>
    internal Func<GameSession, JourneyVictory, Action<RoleItemPlanBuilder>, Action, Task<bool>>? JourneyWon { get; set; }

    /// <summary>Whether a journey victory may be staged for the session now.</summary>
    internal Func<GameSession, bool>? CanStageJourneyVictory { get; set; }

    /// <summary>
    /// Freezes one reward obligation per loaded member (the caller holds the freeze gate): the
    /// member's dungeon state before and after this run (record, honors, allowance, history,
    /// journey victory) and the goods the run pays, all written in one plan. A terminal kill's
    /// source makes the rows wait for that kill's activation.
    /// </summary>
    private async Task FreezeLockedAsync(Attempt a, bool won, string? killSource = null)
    {
        var durationMs = (long)(_loop.Now - a.StartedAt).TotalMilliseconds;
        var rows = new List<DungeonRewardObligation>();
        foreach (var s in Present(a).Where(a.Loaded.Contains))
        {
            if (s.Role is not { } role) continue;
            var before = CurrentState(s.Dungeons ?? new State());
            var next = Copy(before);
            var goods = new List<DungeonRewardGood>();
            var newRecord = false;
            var key = $"dungeon/{_character.RewardRealmId}/{a.Room.Id}/{role.Id}";
            if (won)
            {
                var recordKey = RecordKey(a.Plan);
                var old = next.Records.GetValueOrDefault(recordKey);
                // A first pass, or a faster one, is a new record; a slower pass keeps the old time.
                newRecord = old is not { FastestMs: > 0 } || durationMs < old.FastestMs;
                next.Records[recordKey] = new Record { Passed = true, FastestMs = newRecord ? durationMs : old!.FastestMs };
                if (a.Plan.RewardMulti is { } multi && a.Plan.RewardBoss is { } boss)
                {
                    EarnHonors(next, a, boss, durationMs);
                    // A clear pays the boss's personal award while the mark has an allowance left,
                    // and spends one of it.
                    var allowance = SpendableAllowance(next, s, multi, a.Plan.RewardMark);
                    if (allowance.Remaining > 0 || _testing.UnlimitedRewards)
                    {
                        var award = Award(new TenGameplayBossConfig(boss).PersonAward, s) ?? [];
                        goods.AddRange(award.Where(g => g.Count > 0)
                            .Select(g => new DungeonRewardGood(g.Id, g.Count, 0, EconomyAssetKind.Item)));
                        if (!_testing.UnlimitedRewards) allowance.Remaining--;
                    }
                }
                if (GameData.Int(a.Plan.Config, "_iGamePlayType") == 24 && CanStageJourneyVictory?.Invoke(s) == true
                    && JourneyVictoryOf(s, a, key) is { } victory)
                    next.PendingJourney[key] = victory;
            }
            StoreHistory(next, a);
            rows.Add(new DungeonRewardObligation
            {
                Key = key, RoleId = role.Id, RoomId = a.Room.Id, SceneEntry = a.Plan.SceneEntry, Success = won,
                DurationMs = durationMs, NewRecord = newRecord,
                BaseState = JsonSerializer.SerializeToUtf8Bytes(before), NextState = JsonSerializer.SerializeToUtf8Bytes(next),
                Goods = goods, GuildId = _guilds.ForRole(role.Id)?.Id ?? 0, AuctionSourceType = 0, PlayBook = a.PlayBook,
                AuctionTiers = [], RequiresKill = killSource is not null, KillSourceKey = killSource ?? "",
            });
        }
        await _obligations.FreezeAsync(rows);
        a.ObligationsFrozen = true;
        a.FrozenWin = won;
    }

    /// <summary>The journey act this run's scene answers: the current act whose first action (407) sends the player here.</summary>
    private JourneyVictory? JourneyVictoryOf(GameSession s, Attempt a, string source)
    {
        if (s.NewActivities?.ActivityInfo.TryGetValue(112L, out var activity) != true
            || activity!.ActivityParam?.Journey is not { } journey) return null;
        foreach (long act in journey.CurActIds.Keys)
            if (_data.Row("JourneyActConfig", act) is { } config && config.TryGetProperty("_iAction", out var action)
                && action.ValueKind == JsonValueKind.Array && action.GetArrayLength() > 0
                && action[0] is { ValueKind: JsonValueKind.Array } first && first.GetArrayLength() >= 2
                && GameData.Number(first[0]) == 407 && GameData.Number(first[1]) == a.Plan.SceneEntry)
                return new JourneyVictory(source, a.Plan.SceneEntry, act, journey.CurNodeId,
                    activity.CurStartTime, activity.CurEndTime, activity.Playbook);
        return null;
    }

    /// <summary>
    /// Hands each journey victory the role's dungeon state still holds to the journey activity;
    /// an accepted one leaves the state in the same commit.
    /// </summary>
    public async Task DeliverJourneyPendingAsync(GameSession s)
    {
        if (s.Role is not { } role || s.Dungeons is not { PendingJourney.Count: > 0 } || JourneyWon is not { } won) return;
        foreach (var (entry, victory) in s.Dungeons.PendingJourney.ToArray())
        {
            var next = Copy(s.Dungeons);
            next.PendingJourney.Remove(entry);
            var state = JsonSerializer.SerializeToUtf8Bytes(next);
            if (!await won(s, victory, tx => tx.RoleBlob(role.Id, "dungeons", state), () => s.Dungeons = next))
                _log.LogInformation("Journey victory {Source} stays pending for {Role}", entry, role.Id);
        }
    }

    /// <summary>A party that never got the run started within a minute of entering fails it.</summary>
    private Task Timeout(Attempt a) => a.Started || a.Settled || a.Room.Closed ? Task.CompletedTask : SettleAsync(a, false);

    /// <summary>An entrance flagged as a random dungeon rolls its scenario among the pool.</summary>
    private static bool IsRandom(DungeonCatalog.Plan plan) =>
        plan.Origin is null && plan.Multi is { } multi && GameData.Int(multi, "_iIsRandomDungeon") != 0;

    /// <summary>
    /// The scenarios a random entrance can roll: every mark of the other, non-random scenarios of
    /// its group that the whole party meets, each paying as the entrance does.
    /// </summary>
    private List<DungeonCatalog.Plan> RandomPool(DungeonCatalog.Plan origin, GameSession[] members)
    {
        var pool = new List<DungeonCatalog.Plan>();
        if (origin.Multi is not { } multi || origin.Boss is not { } boss) return pool;
        foreach (var row in _catalog.MultiRows.Where(r => GameData.Int(r, "_iID") != origin.MultiId
            && GameData.Int(r, "_iGroup") == GameData.Int(multi, "_iGroup") && GameData.Int(r, "_iIsRandomDungeon") == 0
            && members.All(m => Meets(m, r))))
            for (var mark = 1; mark <= DungeonCatalog.Marks(row); mark++)
                if (_catalog.Boss(row, mark) is { } candidate && _catalog.Resolve(new EnterDungeonReq
                    {
                        SceneEntry = GameData.Int(candidate, "_iDungeon"),
                        InitData = new DungeonInitData { MultiDungeonInitData = new MultiDungeonInitData { MultiDungeonId = (int)GameData.Int(row, "_iID"), MarkId = mark } },
                    }) is { } plan)
                    pool.Add(plan with { Origin = new DungeonCatalog.RandomOrigin(multi, boss, origin.Mark) });
        return pool;
    }

    /// <summary>Seconds between the roll's announcement and the party's entry.</summary>
    private static int RandomSeconds() => ContinueSeconds;

    /// <summary>Begins the rolled plan for the party; the members who entered are released from the roll.</summary>
    private async Task<int> EnterAsync(GameSession[] members, long leader, long team, bool matched, DungeonCatalog.Plan plan)
    {
        await BeginAsync(plan, members, leader, team, matched);
        var entered = 0;
        foreach (var m in members.Where(m => ReferenceEquals(m.DungeonAttempt?.Plan, plan)))
        {
            _rolling.Remove(m);
            entered++;
        }
        return entered;
    }

    /// <summary>The team a member plays in, 0 outside one.</summary>
    private long TeamOf(GameSession s) => s.Role is { } role ? _teams.TeamOf(role.Id).TeamId : 0;

    /// <summary>Enters the member into the guild's challenge room, opening the room for the first one.</summary>
    internal async Task<Attempt?> EnterGuildChallengeAsync(GameSession s, DungeonCatalog.Plan plan, GuildChallengeService.Run run,
        Attempt? existing)
    {
        var a = existing;
        if (a is null)
            a = new()
            {
                Room = _instances.Create(plan.SceneEntry, [s]), Plan = plan, Leader = s.Role!.Id, TeamId = 0,
                PlayBook = _seasons.PlayBook, SeasonId = _seasons.SeasonId, GuildChallenge = run,
            };
        else if (!_instances.AddParticipant(a.Room, s, true)) return null;
        a.Stats.TryAdd(s.Role!.Id, new() { BaseInfo = new()
        {
            Id = s.Role.Id, Name = s.Role.Name, Job = s.Progress.Career, Area = 1,
            RewardData = new() { PlayerLevel = s.Progress.Level, Job = s.Progress.Career },
        } });
        a.StartingItems[s] = Inventory(s);
        await SendQuietAsync(s, CreateResult, new CreateDungeonResultNotify());
        if (!await _instances.EnterAsync(a.Room, s, 3)) return null;
        s.DungeonAttempt = a;
        a.Entering = false;
        await SendQuietAsync(s, EnterSceneResult, new ToSceneEnterDungeonResult { SceneId = plan.SceneEntry, DungeonId = a.Room.Id });
        return a;
    }

    /// <summary>The guild's manager starts the challenge: the fight begins.</summary>
    internal Task StartGuildChallengeAsync(Attempt a) => StartAsync(a);

    /// <summary>A challenge given up or out of time settles as lost.</summary>
    internal Task StopGuildChallengeAsync(Attempt a) => SettleAsync(a, false);

    /// <summary>Pays a passed mark's first pass award once (<see cref="FirstPassAwardState"/> 1), in the same commit that records it paid.</summary>
    public async Task ClaimFirstPassAsync(GameSession s, ClaimFirstPassAwardReq req)
    {
        var key = $"{req.MultiDungeonId}:{req.MarkId}";
        var boss = BossOf(req.MultiDungeonId, req.MarkId);
        var state = s.Dungeons is null ? null : CurrentState(s.Dungeons);
        // 82 for no role, state or boss; 2062 when nothing is due.
        var error = s.Role is null || state is null || boss is null ? 82
            : FirstPassAwardState(state, key, boss.Value, state.Records.GetValueOrDefault(key)) != FirstAwardComplete ? ErrorCodes.RewardClaimed : 0;
        if (error == 0)
        {
            var awardId = MultiverseAward(new TenGameplayBossConfig(boss!.Value).PartAward);
            AwardPlan? plan = null;
            try { if (awardId > 0) plan = _awards.ResolveDirect(s, awardId); }
            catch (AwardResolutionException) { LogFirstPassAwardRejected(_log, awardId); }
            if (plan is null || plan.Grants.Count == 0) error = ErrorCodes.RewardMissing;
            else
            {
                state!.FirstPassPaid.Add(key);
                var bytes = JsonSerializer.SerializeToUtf8Bytes(state);
                if (!await _character.ApplyAwardAsync(s, plan, 0, null, null, null, 1, null, null, null,
                    tx => tx.RoleBlob(s.Role!.Id, "dungeons", bytes), false, () => s.Dungeons = state, null, null, false, null))
                    error = ErrorCodes.Unknown;
                else await SyncAsync(s);
            }
        }
        await s.SendGameAsync(ClaimFirstPass, new ClaimFirstPassAwardResp { Result = error, MultiDungeonId = req.MultiDungeonId, MarkId = req.MarkId });
    }

    /// <summary>The award a multiverse group pays under the realm's play book: its own column, else the default one.</summary>
    private long MultiverseAward(long group)
    {
        if (group == 0 || _data.Row("MultiverseGroupConfig", group) is not { } row) return 0;
        var award = GameData.Int(row, $"_iValue_{_seasons.PlayBook}");
        return award != 0 ? award : GameData.Int(row, "_iValue_default");
    }

    /// <summary>
    /// One sub-condition of a final trial: m_kData names another final trial of the boss, met
    /// once that trial is earned; m_bInverse turns the answer round.
    /// </summary>
    private bool HonorConditionMet(JsonElement sub, Dictionary<long, int> honors, long revivesLeft, long enrageLeft)
    {
        var inverse = sub.TryGetProperty("m_bInverse", out var inverseField) && inverseField.ValueKind == JsonValueKind.True;
        var met = sub.TryGetProperty("m_kData", out var data) && data.ValueKind == JsonValueKind.Array && data.GetArrayLength() > 0
            && (long)(GameData.Number(data[0]) ?? 0) is var id && _data.Row("TenGameplayFinalTrialConfig", id) is not null
            && honors.GetValueOrDefault(id) >= 1;
        return met != inverse;
    }

    /// <summary>The guide routes the current step marks its goal with, as the dungeon variable the client draws.</summary>
    private static DungeonVar? GuideWays(Attempt a) =>
        Step(a)?.Guides is { Count: > 0 } guides ? new DungeonVar { VarId = GuideWayVar, Vi64 = { guides } } : null;

    /// <summary>Shows the new step's guide routes to the room.</summary>
    private async Task ShowStepGuideWaysAsync(Attempt a)
    {
        if (a.Settled || a.Room.Closed || GuideWays(a) is not { } guides) return;
        await BroadcastAsync(a, Event, new DungeonEventNotify
        {
            DungeonEntry = a.Plan.SceneEntry,
            EventType = DungeonEventType.DungeonEventDungeonVarChange,
            StageNum = a.Wave + 1,
            LevelNum = 1,
            Vars = { guides },
        });
    }

    /// <summary>
    /// Runs step work after a paced wait, unless the room has settled or closed, the step has
    /// moved on (its generation changed) or, for work that only belongs to an open step, the
    /// step is done.
    /// </summary>
    private void StepLater(Attempt a, int generation, int ms, Func<Task> work, bool whileOpen = false) =>
        _loop.ScheduleLegacy(Paced(Math.Max(0, ms)), () => a.Settled || a.Room.Closed || a.StepGeneration != generation
            || whileOpen && a.StepDone ? Task.CompletedTask : work(), "dungeon scripted step");

    /// <summary>
    /// A seek step: the opening lines are said one after another, then each round is announced
    /// and counted down; once the last round has passed the party has held out, the step is done.
    /// </summary>
    private void StartSeek(Attempt a, ReconstructedDungeons.Seek seek)
    {
        var generation = a.StepGeneration;
        a.SeekRound = 0;
        a.Searched.Clear();
        var offset = 0;
        foreach (var chat in seek.Opening)
        {
            StepLater(a, generation, offset, () => SayToRoomAsync(a, chat));
            offset += Math.Max(LineMs(chat), SeekOpeningGapMs);
        }
        StepLater(a, generation, offset, () => SeekRoundAsync(a, generation, seek), true);
    }

    private async Task SeekRoundAsync(Attempt a, int generation, ReconstructedDungeons.Seek seek)
    {
        if (a.SeekRound >= seek.Rounds)
        {
            await SayToRoomAsync(a, seek.Won);
            a.StepDone = true;
            await AdvanceAsync(a);
            return;
        }
        a.SeekRound++;
        await SayToRoomAsync(a, seek.Round);
        StepLater(a, generation, SeekWarnMs, () => SayToRoomAsync(a, seek.Countdown), true);
        StepLater(a, generation, SeekWarnMs + SeekPauseMs, () => SeekRoundAsync(a, generation, seek), true);
    }

    private Task SayToRoomAsync(Attempt a, int chat) => chat == 0 ? Task.CompletedTask
        : BroadcastAsync(a, SystemBroadcast, new SystemBoardCastMsgNtf { Source = MsgSource.System, ChatId = chat });

    /// <summary>Whether the fighter stands inside a live trial object's area.</summary>
    private static bool Touched(TrialRun run, GameSession p) => run.Objects.Any(o => !o.Gone && !o.Pickup
        && InTrialArea(o, run.Trial.Radius, p.Position.X, p.Position.Z));

    /// <summary>Whether the boss has been drawn into the object's area.</summary>
    private static bool Touched(TrialRun run, TrialUnit o) => InTrialArea(o, run.Trial.Radius, run.Boss.X, run.Boss.Z);

    /// <summary>Whether the fighter stands out in the open, inside no live trial object's area.</summary>
    private static bool Awake(TrialRun run, GameSession p) => !Touched(run, p);

    /// <summary>Whether the fighter stands inside a live object of his own trial color (any object when it has none).</summary>
    private static bool OnOwn(TrialRun run, GameSession p) => run.Objects.Any(o => !o.Gone && !o.Pickup
        && (o.Color < 0 || o.Color == ColorOf(p, run.Trial)) && InTrialArea(o, run.Trial.Radius, p.Position.X, p.Position.Z));

    /// <summary>Whether the fighter stands on a live tower; with a buff, only on a tower carrying that buff.</summary>
    private static bool Towered(TrialRun run, GameSession p, int buff) => run.Objects.Any(o => !o.Gone && !o.Pickup
        && (buff == 0 || o.Spec.Buffs.Contains(buff) || o.Spec.MarkBuff == buff)
        && InTrialArea(o, run.Trial.Radius, p.Position.X, p.Position.Z));

    /// <summary>Whether the object has been lit: it carries the trial's mark buff.</summary>
    private static bool OnLit(TrialRun run, TrialUnit o) => o.Unit is SceneActorUnit actor
        && actor.Buffs.Any(b => b.ConfigId == run.Trial.MarkBuff);
}
