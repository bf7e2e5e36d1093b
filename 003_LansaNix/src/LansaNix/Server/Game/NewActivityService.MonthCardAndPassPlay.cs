using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    /// <summary>
    /// Gives a month-card activity its (initially empty) month-card parameter block.
    /// </summary>
    private void InitializeMonthCard(GameSession session, JsonElement row, PlayerActivityInfo info)
    {
        if (GameData.Int(row, "_iActivityType") != MonthCardType)
            return;
        info.ActivityParam ??= new PlayerActivityParam();
        info.ActivityParam.MonthCard ??= new();
    }

    /// <summary>
    /// Envelope handling for the month-card daily claim.
    /// </summary>
    private async Task<bool> HandleMonthCardCommonAsync(GameSession session, CommonActivityReq req, CommonActivityRes res)
    {
        if (req.GainMonthCardDailyAward == null) return false;
        res.GainMonthCardDailyAward = new() { Req = req.GainMonthCardDailyAward.Clone() };
        res.Result = await ClaimMonthCardAsync(session, req.ActivityId, req.GainMonthCardDailyAward);
        return true;
    }

    /// <summary>
    /// Claims today's award for each requested card. The ids must be distinct, and every card must be in
    /// <c>MonthCardConfig</c>, owned, unexpired and not yet claimed today.
    /// </summary>
    private async Task<int> ClaimMonthCardAsync(
        GameSession session,
        long activityId,
        GainMonthCardDailyAwardReq req)
    {
        int error = ActivityError(session, activityId, MonthCardType);
        if (error != 0)
            return error;

        // Duplicate ids are rejected up front so one request cannot claim the same card twice in
        // one pass through the loop below.
        if (activityId != MonthCardActivity ||
            req.MonthCardId.Count == 0 ||
            req.MonthCardId.Count != req.MonthCardId.Distinct().Count())
            return 82;

        long day = _activityClock.Day(Now);
        var card = session.NewActivities!.ActivityInfo[MonthCardActivity].ActivityParam!.MonthCard!;
        List<long> drops = [];

        // Every card is validated before anything is changed, so a single bad card fails the whole
        // request and no card is marked as claimed.
        foreach (long cardId in req.MonthCardId)
        {
            if (_data.Row("MonthCardConfig", cardId) is not { } row)
                return 82;
            if (!card.Infos.TryGetValue(cardId, out var info) || info.MonthCardId != cardId)
                return 8300;
            if (info.ExpireTs <= Now)
                return 8301;
            // The per-card flag and the runtime claimed day are both checked, so a claim is
            // refused if either record says today is already taken.
            if (
                info.DayAward ||
                session.ActivityRuntime.MonthCards.GetValueOrDefault(cardId)?.ClaimedDay == day)
                return 8302;
            long reward = GameData.Int(row, "_iDailyAward");
            if (reward <= 0)
                return 2061;
            drops.Add(reward);
        }

        // Changes go to clones and are handed to the commit together with the drops, so the live
        // session state only moves if the commit succeeds.
        DBNewActivityInfo next = session.NewActivities.Clone();
        ActivityRuntimeState runtime = CloneRuntime(session);
        foreach (var cardId in req.MonthCardId)
        {
            next.ActivityInfo[MonthCardActivity].ActivityParam!.MonthCard!.Infos[cardId].DayAward = true;
            runtime.MonthCards[cardId] = new() { ClaimedDay = day };
        }
        return await CommitAsync(
            session,
            next,
            drops,
            null,
            null,
            runtime,
            null,
            false,
            source: $"month-card/claim/{day}/{string.Join(',', req.MonthCardId.Order())}");
    }

    private long StartOfLocalDay(long dayNumber)
    {
        // The checked cast throws instead of wrapping when the day number does not fit in an int.
        var date = DateOnly.FromDayNumber(checked((int)dayNumber)).ToDateTime(TimeOnly.MinValue);
        return new DateTimeOffset(date, _activityClock.LocalTimeZone.GetUtcOffset(date)).ToUnixTimeSeconds();
    }

    private long MorrocCollectLimit()
    {
        if (ExplorePhaseConfig.Get(_data, MorrocPhase) is not { Activityid: ExplorationActivity } phase)
            return 0;
        int index = Array.IndexOf(phase.Map, SouthernMorroc);
        if (index < 0 || index >= phase.MapCollect.Length)
            return 0;
        return phase.MapCollect[index];
    }

    /// <summary>
    /// The world's placements, or, on the Morroc world (10522), the fallback points in their place. Each
    /// fallback point is grounded by the level's own walkable layer and dropped if that says it is off the ground.
    ///
    /// Degrades honestly: another scene, one without a walkable layer, one whose collect quota is not exactly
    /// the number of fallback points, or one that already places an NPC with one of the fallback interactions
    /// all return just the table.
    /// </summary>
    internal IEnumerable<SpawnPoint> ConchPlacements(MapWorld world)
    {
        IEnumerable<SpawnPoint> placed = world.SpawnGroups.SelectMany(g => g.Points);
        // The fallback replaces the table only when the collect quota equals the number of
        // fallback points; any other quota keeps the world's own placements.
        if (world.SceneEntry != SouthernMorroc || world.Nav == null || MorrocCollectLimit() != MorrocFallback.Length)
            return placed;

        IEnumerable<int> present = placed.Select(p => p.ConfigId)
            .Concat(world.Npcs.Select(n => n.NpcId))
            .Distinct();
        // If any placed spawn or NPC already carries one of these interactions, the map supplies
        // its own and the fallback would duplicate it.
        if (present.Any(id =>
                NPCConfig.Get(_data, id)?.InteractId is [ConchInteraction or SpecialConchInteraction] or [_, PillarFinishInteraction]))
            return placed;

        // The born height, or 0 without a born point, is only a hint for picking the walkable
        // layer; points with no walkable height are skipped.
        return MorrocGroundedPoints(world.Nav, world.Born?.Y ?? 0f);
    }

    private static IEnumerable<SpawnPoint> MorrocGroundedPoints(NavGrid nav, float hint)
    {
        foreach ((int point, int npc, float x, float z) in MorrocFallback)
            if (nav.WalkHeight(x, z, hint) is { } y)
                yield return new SpawnPoint(point, x, y, z, 0f, npc);
    }

    /// <summary>Whether the player's exploration count on the Morroc world (10522) already meets its quota.</summary>
    private bool MorrocFallbackQuotaReached(GameSession session)
    {
        if (session.SceneEntry == SouthernMorroc &&
            session.NewActivities?.ActivityInfo.GetValueOrDefault(ExplorationActivity)?.ActivityParam
                ?.WorldExploration?.MapCollect.GetValueOrDefault(SouthernMorroc) is { } collected)
            return MorrocQuotaReached(collected, MorrocCollectLimit());
        return false;
    }

    /// <summary>
    /// Whether a map's progress means the client shows no fallback at all: the count has reached the limit
    /// and credits at least one of the fallback NPCs.
    /// </summary>
    internal static bool MorrocQuotaReached(DBWorldExplorationNpcCollectCount collected, long limit) =>
        limit > 0 && collected.Sum >= limit && MorrocFallback.Any(p =>
            collected.CollectCount.ContainsKey(p.Point));

    internal static long TaskIdOf(PassChallenge c)
    {
        int index = Array.IndexOf(DailyChallenges, c);
        // Challenges found in neither list give an index of -1, which maps to WeeklyTaskBase - 1.
        return index < 0 ? WeeklyTaskBase + Array.IndexOf(WeeklyChallenges, c) : DailyTaskBase + index;
    }

    /// <summary>
    /// The pass's intraday goals as ordinary client tasks, claimed through the ordinary task machinery.
    /// </summary>
    private IEnumerable<TaskInfo> PassTasks(GameSession session)
    {
        if (!session.PassChallengeRows ||
            session.Role == null ||
            session.ActivityRuntime?.PassPlay is not { } play ||
            OpenPass(session) == null)
            return [];

        var (day, week) = PassPeriod(_clock.GetLocalNow());
        // Display works on a clone rolled forward so that reading the tasks never changes the
        // stored state; the real roll happens when progress is recorded.
        if (play.Day != day || play.Week != week)
        {
            play = JsonClone(play);
            Roll(play, session.Role.Id, day, week);
        }

        List<TaskInfo> tasks = [];
        tasks.AddRange(DailyChallenges.Where(c => play.Daily.Contains(c.Id))
            .Select(c => ChallengeTask(c, play.DailyProgress, play.DailyDone)));
        tasks.AddRange(WeeklyChallenges.Select(c => ChallengeTask(c, play.WeeklyProgress, play.WeeklyDone)));
        return tasks;
    }

    /// <summary>
    /// Turns the pass challenge rows on for the session (logged the first time) and syncs the tasks unless
    /// that sync is deferred.
    /// </summary>
    public Task PassPanelAsync(GameSession session)
    {
        if (!_passPlay || session.Role == null || session.Tasks == null)
            return Task.CompletedTask;
        if (!session.PassChallengeRows)
            _log.LogInformation("Pass challenge rows on for role {Role}", session.Role.Id);
        session.PassChallengeRows = true;

        return session.DeferTaskSync
            ? Task.CompletedTask
            : _tasks.SyncTasksAsync(session);
    }

    /// <summary>The highest task id in each thousand-block of the type-1 tasks numbered
    /// <c>10100000 - 10199999</c>. Read from the rows, once.</summary>
    private long[] ChapterEnds() => _chapterEnds ??= _data.Table("TaskConfig").Values
        .Where(r => GameData.Int(r, "_iTaskType") == 1
            && GameData.Int(r, "_iTaskID") is >= 10_100_000 and < 10_200_000)
        .Select(r => GameData.Int(r, "_iTaskID"))
        .GroupBy(id => id / 1000)
        .Select(g => g.Max())
        .ToArray();

    /// <summary>
    /// Wires the pass's sources to the machinery that already exists: the kill, dungeon, boss-settlement and
    /// quest-delivery hooks and the character's state changes, plus the <c>/pass</c> command and the task list.
    /// </summary>
    private void InitializePassPlay(
        CombatService combat,
        DungeonService dungeons,
        MvpService mvps,
        TaskService tasks,
        ChatService chat)
    {
        combat.Killed.Add((s, _) =>
        {
            // A party needs more than one member, so a solo player's own one-member team earns no
            // party kill.
            bool party = _teams.MembersOf(s.Role!.Id).Count > 1;
            PassEvent(
                s,
                party
                    ? [(PassGoal.Kills, 1), (PassGoal.PartyKills, 1)]
                    : [(PassGoal.Kills, 1)],
                1);
            return Task.CompletedTask;
        });
        dungeons.Completed.Add((s, _, _) =>
        {
            PassEvent(s, [(PassGoal.Dungeons, 1)], 0, 1);
            return Task.CompletedTask;
        });
        mvps.ParticipantSettled.Add(s => PassEvent(s, [(PassGoal.Mvps, 1)], 0, 0, 1));
        tasks.QuestDelivered.Add((s, task, _) => PassEvent(s, [(PassGoal.Quests, 1)], 0, 0, 0, task));
        _character.StateChanged.Add(s =>
        {
            // An event with no goals is queued only when currency 5 differs from the last liveness
            // value seen, so unrelated state changes cost nothing.
            if (s.Progress is { } p && s.ActivityRuntime?.PassPlay is { } play &&
                p.Currency.GetValueOrDefault(Liveness) != play.LivenessSeen)
                PassEvent(s, []);
        });
        chat.PlayerCommands["/pass"] = PassCommandAsync;
        tasks.ExtraTasks.Add(PassTasks);
    }

    // --- the season ------------------------------------------------------------------

    /// <summary>The last of the season ids, 9201 excluded, that the player may currently open.</summary>
    private long? OpenPass(GameSession session) =>
        PassIds.Where(id => id != 9201).Cast<long?>().LastOrDefault(id =>
            ActivityError(session, id.Value, PassType) == 0);

    /// <summary>A pass day starts at 05:00 local time and is numbered by its date's day number; a week is
    /// numbered by the day number of its Monday.</summary>
    private static (long day, long week) PassPeriod(DateTimeOffset localNow)
    {
        // Shifting back five hours makes 00:00-04:59 count as the previous day; for example,
        // Tuesday 03:00 belongs to Monday's pass day.
        var date = DateOnly.FromDateTime(localNow.AddHours(-5).Date);
        // DayOfWeek puts Sunday at 0, so adding 6 modulo 7 gives Monday 0 and Sunday 6; a Sunday's
        // week number is its day number minus 6.
        int sinceMonday = ((int)date.DayOfWeek + 6) % 7;
        return (date.DayNumber, date.DayNumber - sinceMonday);
    }

    /// <summary>
    /// The daily goals: the first three entries of a cheap shuffle seeded by role and day.
    /// </summary>
    internal static IReadOnlyList<PassChallenge> DailyFor(long roleId, long day)
    {
        // The seed is masked to non-negative, and the same role and day always give the same seed,
        // so the daily draw repeats within a process. HashCode.Combine is seeded per process, so
        // the draw can change after a restart.
        Random rng = new(HashCode.Combine(roleId, day) & 0x7fffffff);

        // OrderBy calls the key selector once per element, so each challenge gets one random key
        // and the shuffle stays consistent.
        return [.. DailyChallenges.OrderBy(_ => rng.Next()).Take(3)];
    }

    /// <summary>
    /// Moves the play state to the given day and week: a new day draws new daily goals and clears the daily
    /// counters, a new week clears the weekly goals, and each newly played day counts once toward <c>w.days</c>.
    /// </summary>
    private static bool Roll(PassPlayState play, long roleId, long day, long week)
    {
        bool changed = false;
        if (play.Day != day)
        {
            play.Day = day;
            play.Daily = DailyFor(roleId, day).Select(c => c.Id).ToList();
            play.DailyProgress.Clear();
            play.DailyDone.Clear();
            play.KillExpToday = play.DungeonsToday = play.MvpsToday = 0;
            play.LivenessSeen = 0;
            changed = true;
        }
        if (play.Week != week)
        {
            play.Week = week;
            play.WeeklyProgress.Clear();
            play.WeeklyDone.Clear();
            changed = true;
        }
        // w.days is tracked apart from the day roll, so a day is counted once even if Day and
        // LastPlayedDay ever drift apart.
        if (play.LastPlayedDay != day)
        {
            play.LastPlayedDay = day;
            play.WeeklyProgress["w.days"] = play.WeeklyProgress.GetValueOrDefault("w.days") + 1;
            changed = true;
        }
        return changed;
    }

    /// <summary>Queues one pass event for the session's current role, detached from the caller.</summary>
    internal void PassEvent(
        GameSession session,
        (PassGoal goal, long amount)[] progress,
        long kills = 0,
        long dungeons = 0,
        long mvps = 0,
        long quest = 0)
    {
        if (!_passPlay || session.Role == null || !session.ActivitiesReady)
            return;
        Role role = session.Role;
        _loop.TrackRuntimeDetached("pass progress", async () =>
        {
            if (!ReferenceEquals(session.Role, role))
                return;
            try
            {
                await PassEventAsync(session, progress, kills, dungeons, mvps, quest);
            }
            catch (OperationCanceledException)
            {
            }
        });
    }

    private async Task PassEventAsync(
        GameSession session,
        (PassGoal goal, long amount)[] progress,
        long kills,
        long dungeons,
        long mvps,
        long quest)
    {
        if (!session.ActivitiesReady || session.Role == null
            || session.NewActivities == null
            || session.ActivityRuntime == null)
            return;

        // With an owner registry the scoped entry is expected to hold the activity gate already;
        // without one the gate is taken directly, so either way the finally block releases exactly
        // one gate acquisition.
        LegacyOwnerScope scope = _loop.Owners != null
            ? await EnterLocalWithGateAsync(session, "activity/pass-progress", null, null, null)
            : null;
        if (scope == null)
            await session.ActivityGate.WaitAsync();
        try
        {
            // Readiness is checked again after the wait because the session may have been torn
            // down or reset while this event queued behind the gate.
            if (!session.ActivitiesReady || session.Role == null
                || session.NewActivities == null
                || session.ActivityRuntime == null)
                return;
            await ApplyPassProgressAsync(session, progress, kills, dungeons, mvps, quest);
            if (!session.DeferTaskSync)
                await _tasks.SyncTasksAsync(session);
        }
        finally
        {
            session.ActivityGate.Release();
            scope?.Dispose();
        }
    }

    /// <summary>The free reward of the pass's top level, resolved for the session; empty when the pass, its
    /// top level or the award cannot be resolved.</summary>
    private IEnumerable<AwardGrant> OverflowChest(GameSession session, long passId)
    {
        if (PassConfig(passId) is not { } config
            || PassReward(passId, (int)GameData.Int(config, "_iMaxLevel")) is not { } reward)
            return [];
        long chest = GameData.Int(reward, "_iFreeReward");
        try
        {
            // An award that cannot be resolved yields no grants instead of failing the caller.
            return _awards.Resolve(session, chest, Playbook(session)).Grants;
        }
        catch (AwardResolutionException)
        {
            return [];
        }
    }

    /// <summary>
    /// The <c>/pass</c> chat command: the open pass's level and the day's goals, or with <c>week</c> the
    /// week's goals.
    /// </summary>
    private async Task PassCommandAsync(GameSession session, string args)
    {
        if (session.ActivityRuntime == null || session.NewActivities == null || session.Role == null)
        {
            await GmCommands.ReplyAsync(session, "The pass is not ready yet.");
            return;
        }
        // A player without pass state is shown a fresh state rolled to today, not an error.
        PassPlayState play = session.ActivityRuntime.PassPlay ?? new();
        var (day, week) = PassPeriod(_clock.GetLocalNow());
        if (play.Day != day || play.Week != week)
        {
            play = JsonClone(play);
            Roll(play, session.Role.Id, day, week);
        }
        string passLine = OpenPass(session) is { } open && session.NewActivities.ActivityInfo[open].ActivityParam?.BattlePass is { } pass
            ? $"Pass Lv {pass.Level}, {pass.Exp}/2000 EXP"
            : "No pass is open right now";
        if (args.Trim().Equals("week", StringComparison.OrdinalIgnoreCase))
        {
            await GmCommands.ReplyAsync(session, $"{passLine}. This week ({play.WeeklyDone.Count}/{WeeklyChallenges.Length} done, " +
                $"+{PassWeeklyReward} each): " +
                string.Join(" | ", WeeklyChallenges.Select(c => ChallengeLine(c, play.WeeklyProgress, play.WeeklyDone))));
            return;
        }
        var daily = DailyChallenges.Where(c => play.Daily.Contains(c.Id));
        await GmCommands.ReplyAsync(session, $"{passLine}. Today (+{PassDailyReward} each): " +
            string.Join(" | ", daily.Select(c => ChallengeLine(c, play.DailyProgress, play.DailyDone))) +
            ". Weekly: /pass week");
    }

    /// <summary>
    /// The JSON round trip gives a deep copy, so rolling the copy leaves the stored lists and
    /// dictionaries untouched.
    /// </summary>
    private static PassPlayState JsonClone(PassPlayState play) =>
        JsonSerializer.Deserialize<PassPlayState>(JsonSerializer.SerializeToUtf8Bytes(play))!;
}
