using System.Text.Json;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Google.Protobuf;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
    /// <summary>
    /// Brings one unit's buffs in line with the wanted set: drops those no longer wanted,
    /// adds the missing ones, and tells the unit's viewers of both.
    /// </summary>
    private async Task SetActorBuffsAsync(SceneActorUnit unit, IReadOnlyList<int> wanted)
    {
        // Both lists are taken from the buffs as they are before any change, so an id that stays
        // wanted is neither removed nor added again.
        var removed = unit.Buffs.Where(b => !wanted.Contains(b.ConfigId)).ToArray();
        var added = wanted.Where(id => unit.Buffs.All(b => b.ConfigId != id)).Select(id => ActorBuff(unit, id)).ToArray();
        foreach (var b in removed) unit.Buffs.Remove(b);
        unit.Buffs.AddRange(added);
        // Removal goes out before the update, then one AOI change carries both sides; nothing is
        // sent when the set is already right.
        if (removed.Length > 0)
            await _world.ToUnitViewersAsync(unit, BuffService.BuffRemove, new BuffRemoveNotify
            {
                UnitId = unit.Uid,
                BuffGuids = { removed.Select(b => b.BuffGuid) }
            });
        if (added.Length > 0)
            await _world.ToUnitViewersAsync(unit, BuffService.BuffUpdate, new BuffUpdateNotify
            {
                UnitId = unit.Uid,
                Buffs = { added.Select(b => b.Clone()) }
            });
        if (removed.Length > 0 || added.Length > 0)
            await _world.ToUnitViewersAsync(unit, CombatService.AoiAttrChange, new AOIAttrChange
            {
                EntityUuid = (ulong)unit.Uid,
                BuffInfo = new AoIBuffInfo
                {
                    AddBuffs = { added.Select(b => b.Clone()) },
                    RemoveBuffs = { removed.Select(b => b.BuffGuid) }
                }
            });
    }

    /// <summary>
    /// A plot ended: passes it to the current scripted step as a plot trigger.
    /// </summary>
    public Task PlotEndedAsync(GameSession s, long plotId)
    {
        if (Active(s) is not { } a || Step(a) is null) return Task.CompletedTask;
        return StepEventAsync(a, s, [(ReconstructedDungeons.TriggerKind.Plot, plotId)]);
    }

    /// <summary>
    /// GM aids for walking a scene: <c>walk &lt;x&gt; &lt;z&gt;</c> moves there and runs the
    /// walk report's region check, <c>use</c> completes the waiting step with its own trigger
    /// (all of them for an all-of step), no arguments describe the step and its actors, and
    /// an actor's npc id moves the player just beside it.
    /// </summary>
    private async Task ActorsGmAsync(GameSession s, string[] args)
    {
        if (args.Length == 1 && args[0].Equals("use", StringComparison.OrdinalIgnoreCase))
        {
            var attempt = Active(s);
            if (attempt is null || Step(attempt) is not { } waiting || attempt.StepDone)
                throw new ArgumentException("not in a scripted scene step that is waiting (a fight-only step ends on its kills)");
            // The first trigger names the step in the log and the reply, even when an all-of step
            // is completed with all of them.
            var t = waiting.Complete[0];
            _log.LogWarning("GM test aid: {Role} completes scripted scene {Scene} step {Step} with {Kind} {Id}",
                s.Role?.Id, attempt.Plan.SceneEntry, attempt.Wave + 1, t.Kind, t.Id);
            await StepEventAsync(attempt, s, waiting.All
                ? waiting.Complete.Select(c => (c.Kind, c.Id)).ToList()
                : [(t.Kind, t.Id)]);
            await GmCommands.ReplyAsync(s, $"TEST AID: step {attempt.Wave + 1} '{waiting.Stage}' completed with {t.Kind} {t.Id}.");
            return;
        }
        if (args.Length == 3 && args[0].Equals("walk", StringComparison.OrdinalIgnoreCase))
        {
            // Keeps the current height and facing; only X and Z come from the arguments, read in
            // invariant culture.
            var to = new MapPoint(float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture),
                                  s.Position.Y, float.Parse(args[2], System.Globalization.CultureInfo.InvariantCulture), s.Face);
            await _scenes.TeleportInMapAsync(s, to);
            // Runs the same handling as a client position report, so region and point triggers
            // fire.
            await PlayerMovedAsync(s);
            await GmCommands.ReplyAsync(s, FormattableString.Invariant($"Walked to {to.X:0.0},{to.Z:0.0} (test aid: the walk report's region check ran)."));
            return;
        }
        var a = Active(s);
        if (a is null || Step(a) is not { } step)
        {
            await GmCommands.ReplyAsync(s, "Not in a scripted scene step.");
            return;
        }
        if (args.Length == 0)
        {
            var shown = a.SceneActors.Select(u => $"{u.NpcId} (this scene)");
            await GmCommands.ReplyAsync(s, $"Step {a.Wave + 1}/{a.Plan.Waves.Count} '{step.Stage}' completes on " +
                string.Join(" or ", step.Complete.Select(t => $"{t.Kind} {t.Id}")) + ". Actors: " +
                (a.SceneActors.Count == 0 ? "none" : string.Join("; ", shown)));
            return;
        }
        // Only an actor of the current scene can be targeted; anything else throws with the usage
        // text.
        if (!int.TryParse(args[0], out var npc) ||
            a.SceneActors.FirstOrDefault(u => u.NpcId == npc) is not { } actor)
            throw new ArgumentException("<npcId> of a scene actor shown now (see !actors)");
        // Just beside it.
        await _scenes.TeleportInMapAsync(s,
            new MapPoint(actor.X + 1, actor.Y, actor.Z, s.Face));
        await GmCommands.ReplyAsync(s, FormattableString.Invariant(
            $"Beside {npc} at {actor.X + 1:0.0},{actor.Z:0.0}, 1 m from it (reach {SceneActorReach} m)."));
    }

    /// <summary>
    /// Called on every position update.
    /// </summary>
    public async Task PlayerMovedAsync(GameSession s)
    {
        // Trial touches and driving are handled even when no region step is waiting.
        if (Active(s) is { } a && a.Raid?.Active is { } trial) await TrialTouchesAsync(a, trial);
        if (Active(s) is { } driving && driving.Driving is not null) await DroveAsync(driving, s);
        // Region and point triggers are checked only in a real attempt, on a waiting step with no
        // seek.
        if (s.DungeonAttempt is null || Active(s) is not { } attempt || Step(attempt) is not { } step || attempt.StepDone) return;
        if (step.Seek is not null) return;
        foreach (var t in step.Complete)
        {
            bool inside = t.Kind switch
            {
                ReconstructedDungeons.TriggerKind.Region => _catalog.SceneRegion(attempt.Plan.SceneEntry, t.Id) is { } reg
                    && Reached(s, reg.Contains),
                ReconstructedDungeons.TriggerKind.Point => _catalog.ScenePoint(attempt.Plan.SceneEntry, t.Id) is { } p
                                    && MonsterService.Distance(s.Position.X, s.Position.Z, p.X, p.Z) <= t.Radius,
                _ => false
            };
            // Only the first trigger reached is sent per update. Another trigger of an all-of step
            // reached in the same move waits for a later update.
            if (inside) await StepEventAsync(attempt, s, [(t.Kind, t.Id)]);
            if (inside) return;
        }
    }

    /// <summary>
    /// A player sent something event-shaped: answers a trigger the step ignores, does nothing
    /// for any other that it does not wait for, and otherwise completes the step (once every
    /// trigger is seen for an all-of step), then hands on to a ride, a drive or the next step.
    /// </summary>
    /// <param name="used">The scene actor a client interaction came from, if any.</param>
    private async Task StepEventAsync(Attempt a, GameSession s,
        IReadOnlyList<(ReconstructedDungeons.TriggerKind, long)> events, SceneActorUnit? used = null)
    {
        if (a.Settled || a.Room.Closed || a.Spawning || a.StepDone || Step(a) is not { } step) return;
        // An event that does not complete the step gets a reaction only if the step lists it as
        // ignored; all others are dropped silently.
        if (!step.Complete.Any(c => events.Any(e => c.Kind == e.Item1 && c.Id == e.Item2)))
        {
            if (!step.Ignore.Any(c => events.Any(e => c.Kind == e.Item1 && c.Id == e.Item2))) return;
            _log.LogInformation("Scripted scene {Scene} step {Step}: {Role} sent {Events}, which does not advance it",
                a.Plan.SceneEntry, a.Wave + 1, s.Role?.Id, string.Join(", ", events));
            await RespondAsync(a, step.React, step.React?.Ignored, used);
            return;
        }
        if (step.All)
        {
            // Only matching triggers are recorded. Repeats of one trigger add nothing, since
            // StepSeen is compared by count against Complete.
            foreach (var t in step.Complete.Where(c => events.Any(e => c.Kind == e.Item1 && c.Id == e.Item2)))
                a.StepSeen.Add((t.Kind, t.Id));
            if (a.StepSeen.Count < step.Complete.Count)
            {
                // Partial progress on an all-of step is broadcast only when the step shows goal
                // parameters.
                if (GoalParams(a) is not null) await BroadcastAsync(a, BaseInfo, Snapshot(a));
                return;
            }
        }
        // Marked done before any await, so events arriving while this one hands on are dropped by
        // the guard above.
        a.StepDone = true;
        a.GoalFullWave = a.Wave;
        if (GoalParams(a) is not null) await BroadcastAsync(a, BaseInfo, Snapshot(a));
        _log.LogInformation("Scripted scene {Scene} step {Step} '{Stage}' completed by {Role} ({Events})",
            a.Plan.SceneEntry, a.Wave + 1, step.Stage, s.Role?.Id, string.Join(", ", events));
        // Sliders are taken off the slide before the reaction and the next step begin.
        if (step.Slide is { } slide)
            await EndSlideAsync(a, slide);
        var hold = await RespondAsync(a, step.React, step.React?.Complete, used);
        // The next step is entered once the answer has been read.
        Task EnterNextStepAsync()
        {
            if (hold <= 0) return AdvanceAsync(a);
            _loop.ScheduleLegacy(Paced(hold), () => a.Settled || a.Room.Closed ? Task.CompletedTask : AdvanceAsync(a),
                "dungeon scripted step answer");
            return Task.CompletedTask;
        }
        // A ride or a drive takes over entering the next step; otherwise it is entered right away.
        var ridden = TryStartRide(a, step, used, EnterNextStepAsync);
        var driven = !ridden && await TryStartDriveAsync(a, step, used, EnterNextStepAsync);
        if (!ridden && !driven)
        {
            await EnterNextStepAsync();
        }
    }

    /// <summary>
    /// A shelter: every interval the boss warns it is about to strike, and after the warning
    /// window lands its skill on everyone not behind the cover.
    /// </summary>
    private void StartShelter(Attempt a, ReconstructedDungeons.Shelter shelter)
    {
        var generation = a.StepGeneration;
        // The first warning comes half an interval in. Each strike then waits EveryMs minus WarnMs
        // before the next warning, so warnings fall a full EveryMs apart. Each call carries the
        // step generation captured here.
        StepLater(a, generation, shelter.EveryMs / 2, () => ShelterWarnAsync(a, generation, shelter), true);
    }

    private async Task ShelterWarnAsync(Attempt a, int generation, ReconstructedDungeons.Shelter shelter)
    {
        var boss = ShelterBoss(a, shelter);
        // With no living boss nothing is rescheduled, so the cycle ends for good.
        if (boss is null) return;
        await BroadcastAsync(a, SystemBroadcast, new SystemBoardCastMsgNtf
        {
            Source = MsgSource.System,
            ChatId = shelter.Tip
        });
        // Max keeps a longer busy time the boss already has from being cut short.
        boss.BusyUntilMs = Math.Max(boss.BusyUntilMs, MonsterService.NowMs + shelter.WarnMs);
        StepLater(a, generation, shelter.WarnMs, () => ShelterStrikeAsync(a, generation, shelter), true);
    }

    private async Task ShelterStrikeAsync(Attempt a, int generation, ReconstructedDungeons.Shelter shelter)
    {
        var boss = ShelterBoss(a, shelter);
        if (boss is null) return;
        // A player behind the cover, as seen from the boss, is not hit. An absent cover
        // shields no one.
        var cover = a.SceneActors.FirstOrDefault(u => u.NpcId == shelter.Cover);
        // Only members who have loaded, are not loading and are alive can be hit.
        var targets = Present(a).Where(m => a.Loaded.Contains(m) && !m.SceneLoading && !m.Dead &&
            (cover is null || !Sheltered(boss.X, boss.Z, cover.X, cover.Z, m.Position.X, m.Position.Z, shelter))).ToArray();
        if (targets.Length > 0 && _data.Row("SkillConfig", shelter.Skill) is { } skill)
            await _combat.MonsterSkillHitAsync(boss, skill, targets, boss.Uid, 0, 100, false, 0);
        // The next warning is scheduled even when nobody was hit or the skill row is missing.
        StepLater(a, generation, shelter.EveryMs - shelter.WarnMs, () => ShelterWarnAsync(a, generation, shelter), true);
    }

    private static MonsterUnit? ShelterBoss(Attempt a, ReconstructedDungeons.Shelter shelter) =>
        a.Room.Monsters.FirstOrDefault(m => m.Template.NpcId == shelter.Boss && !m.Dead && m.Hp > 0);

    /// <summary>
    /// Whether (x,z) is behind (further from the boss than) the cover, inside its band.
    /// </summary>
    internal static bool Sheltered(float bossX, float bossZ, float coverX, float coverZ,
        float x, float z, ReconstructedDungeons.Shelter shelter) =>
        Sheltered(bossX, bossZ, coverX, coverZ, x, z, shelter.Width, shelter.Depth);

    /// <summary>
    /// Works in the frame from the boss towards the cover. "along" is the distance ahead of the
    /// boss and "across" is the sideways offset. With the boss at (0,0), the cover at (10,0), width
    /// 2 and depth 5, the point (12,1) has along 12 (between 10 and 15) and across 1 (at most 2),
    /// so it is sheltered.
    /// </summary>
    internal static bool Sheltered(float bossX, float bossZ, float coverX, float coverZ,
        float x, float z, float width, float depth)
    {
        float dx = coverX - bossX, dz = coverZ - bossZ;
        var range = MathF.Sqrt(dx * dx + dz * dz);
        // A cover within half a metre of the boss gives no direction; this also keeps the division
        // below away from zero.
        if (range < 0.5f) return false;
        dx /= range; dz /= range;
        var offsetX = x - bossX;
        var offsetZ = z - bossZ;
        float along = offsetX * dx + offsetZ * dz, across = MathF.Abs(offsetX * dz - offsetZ * dx);
        // The band starts at the cover's own distance, so a player level with the cover counts as
        // behind it.
        return along >= range && along <= range + depth && across <= width;
    }

    internal Func<GameSession, CustomData, Task>? SetCustomData { get; set; }

    internal static bool Sliding(GameSession s) =>
        s.WorldState.CustomData.TryGetValue(SlideStateData, out var slide) && slide.CustomParam?.LongParam == 1;

    /// <summary>
    /// Puts every loaded member on the slide: its speeds, its camera, the sliding state and
    /// its buff.
    /// </summary>
    private async Task StartSlideAsync(Attempt a, ReconstructedDungeons.Slide slide)
    {
        var set = SetCustomData;
        if (set is null) return;
        // Members still loading or not yet loaded are skipped and do not get the slide.
        foreach (var m in Present(a).Where(m => a.Loaded.Contains(m) && !m.SceneLoading))
        {
            await set(m, new CustomData
            {
                Id = SlideSpeedData,
                CustomParam = new CustomParam { Tp = CustomParam.Types.ParamType.ListLong, ListLongParam = { slide.SideCm, slide.DownCm } }
            });
            if (slide.Camera != 0) await set(m, LongData(SlideCameraData, slide.Camera));
            await set(m, SlideState(1));
            if (slide.Buff != 0) await _buffs.AddAsync(m, slide.Buff, SlideBuffMs, m.Role!.Id);
        }
    }

    /// <summary>
    /// Takes every sliding member off the slide and plays its end skill on them.
    /// </summary>
    private async Task EndSlideAsync(Attempt a, ReconstructedDungeons.Slide slide)
    {
        // The list is taken first because StopSlideAsync removes the data that Sliding reads.
        foreach (var m in Present(a).Where(Sliding).ToList())
        {
            await StopSlideAsync(m);
            if (slide.EndSkill != 0) await _combat.PlaySkillAnimationAsync(m, slide.EndSkill);
        }
    }

    private async Task StopSlideAsync(GameSession s)
    {
        // A session already off the slide is left alone.
        if (!Sliding(s)) return;
        var set = SetCustomData;
        // The client is told of the end only when it can take it. The stored slide data is cleared
        // either way.
        if (set is not null && s.Role is not null && s.Progress is not null && !s.SceneLoading)
            await set(s, SlideState(0));
        s.WorldState.CustomData.Remove(SlideStateData);
        s.WorldState.CustomData.Remove(SlideSpeedData);
        s.WorldState.CustomData.Remove(SlideCameraData);
    }

    /// <summary>
    /// Whether a player has reached a region: the point itself, or — while sliding, or with
    /// <paramref name="testLeg"/> — a point about every metre along the leg from the previous
    /// position (at most a hundred checks).
    /// </summary>
    private static bool Reached(GameSession s, Func<float, float, bool> inside, bool testLeg = false)
    {
        if (inside(s.Position.X, s.Position.Z)) return true;
        if (!testLeg && !Sliding(s)) return false;
        var from = s.PreviousPosition;
        float dx = s.Position.X - from.X, dz = s.Position.Z - from.Z;
        // The leg is checked about every metre. A 3.4 m leg gives 4 steps, testing the 1/4, 2/4
        // and 3/4 points. The end was tested above and the start is the previous position. A
        // zero-length leg tests nothing.
        int steps = Math.Min(SlideLegSamples, (int)MathF.Ceiling(MathF.Sqrt(dx * dx + dz * dz)));
        for (int i = 1; i < steps; i++)
            if (inside(from.X + dx * i / steps, from.Z + dz * i / steps)) return true;
        return false;
    }

    private static CustomData SlideState(long state) => LongData(SlideStateData, state);

    private static CustomData LongData(long id, long value) => new()
    {
        Id = id,
        CustomParam = new CustomParam { Tp = CustomParam.Types.ParamType.Long, LongParam = value }
    };
    private static State Copy(State state) =>
        JsonSerializer.Deserialize<State>(JsonSerializer.SerializeToUtf8Bytes(state))!;

    private static string RecordKey(DungeonCatalog.Plan plan) =>
        $"{plan.RewardMultiId}:{plan.RewardMark}";

    private async Task SaveAsync(GameSession s, State state)
    {
        var rows = _roles.NewTransaction();
        rows.RoleBlob(s.Role!.Id, "dungeons", JsonSerializer.SerializeToUtf8Bytes(state));
        // The session's state is replaced only once the commit succeeds.
        await _roles.CommitAsync(rows, "dungeon/state", _ => { s.Dungeons = state; });
    }

    /// <summary>
    /// The state for the current season: a copy of the previous one, or a fresh one that
    /// carries over what outlives a season.
    /// </summary>
    private State CurrentState(State previous)
    {
        var season = _seasons.StartTime;
        // A different play book or season start means a new season.
        if (previous.PlayBook != _seasons.PlayBook || previous.SeasonStart != season)
        {
            // A season change keeps the job position, the first setting, pending journey
            // rewards and Valhalla's records; everything else starts over.
            return new State
            {
                PlayBook = _seasons.PlayBook,
                SeasonStart = season,
                JobPosition = previous.JobPosition,
                FirstSetted = previous.FirstSetted,
                PendingJourney = new(previous.PendingJourney),
                Records = previous.Records
                    .Where(r => r.Key.StartsWith(ValhallaPrefix, StringComparison.Ordinal))
                    .ToDictionary(r => r.Key, r => r.Value)
            };
        }
        // A copy lets callers change the state without touching the session's copy before it is
        // saved.
        return Copy(previous);
    }

    public async Task LoginAsync(GameSession s)
    {
        // A missing or null blob gives a fresh state.
        s.Dungeons = _roles.LoadDungeons(s.Role!.Id) is { } blob
            ? JsonSerializer.Deserialize<State>(blob) ?? new State()
            : new State();
        await DeliverPendingAsync(s);
        await SyncAsync(s);
    }

    /// <summary>
    /// When a map's reward allowance period began for this moment (as a day number), and how
    /// many days one refresh interval runs: type 1 is daily and type 2 weekly from the
    /// authored weekday, both from the authored hour (five by default); any other type is no
    /// refresh at all.
    /// </summary>
    internal static (long Moment, int Every) RewardPeriod(JsonElement refresh, DateTime now)
    {
        long type = GameData.Int(refresh, "_iRewardNumRefreshType");
        var param = refresh.TryGetProperty("_iRewardNumRefreshParam", out var p) && p.ValueKind == JsonValueKind.Array
            ? p.EnumerateArray().Select(v => (int)GameData.Number(v).GetValueOrDefault()).ToArray() : [];
        // Weekly refreshes author the weekday first and the hour second. Other types author the
        // hour first. The default hour is five.
        int hours = type == 2 && param.Length > 1 ? param[1] : param.Length > 0 ? param[0] : 5;
        // The clock is moved back by the refresh hour, so times before that hour count as the
        // previous day. At 03:00 with hour 5, the period day is yesterday.
        var day = now.AddHours(-Math.Clamp(hours, 0, 23)).Date;
        if (type == 2)
        {
            int anchor = param.Length > 0 ? param[0] % 7 : 1;   // authored as Sunday = 7; the clock's Sunday is 0
            // Steps back to the most recent anchor weekday. With anchor 1 on a Tuesday, the day
            // moves back one day.
            day = day.AddDays(-(((int)day.DayOfWeek - anchor + 7) % 7));
        }
        // For any type other than 1 or 2, Every is 0, and the caller then never refills.
        return (DateOnly.FromDateTime(day).DayNumber, type == 1 ? 1 : type == 2 ? 7 : 0);
    }

    private Allowance GetAllowance(State state, JsonElement multi, int mark)
    {
        var key = DungeonCatalog.AllowanceKey(multi, mark);
        var refresh = _catalog.Refresh(multi);
        if (refresh is null) return new Allowance();
        int max = (int)GameData.Int(refresh.Value, "_iRewardMaxNum");
        int add = (int)GameData.Int(refresh.Value,
            GameData.Int(multi, "_iIsRandomDungeon") != 0 ? "_iAddRandomRewardNum" : "_iAddRewardNum");
        var (moment, every) = RewardPeriod(refresh.Value, _clock.GetLocalNow().DateTime);
        if (!state.Allowances.TryGetValue(key, out Allowance? a))
        {
            // A first sight starts at one interval's share, never above the cap.
            state.Allowances[key] = a = new Allowance { Epoch = moment, Remaining = Math.Clamp(add, 0, max) };
        }
        else if (every > 0 && moment > a.Epoch)
        {
            // Every whole interval since the last top-up adds its share, up to the cap
            // (at most 10,000 intervals are counted).
            a.Remaining = (int)Math.Min(max, a.Remaining + Math.Min(10_000, (moment - a.Epoch) / every) * add);
            // The epoch moves to the current period even when the cap absorbed the top-up.
            a.Epoch = moment;
        }
        return a;
    }

    private bool Meets(GameSession s, JsonElement row) =>
        _functions.ConditionMet(s, GameData.Int(row, "_kUnlock")) &&
        _functions.ConditionMet(s, GameData.Int(row, "_kPersonalUnlock"));
}
