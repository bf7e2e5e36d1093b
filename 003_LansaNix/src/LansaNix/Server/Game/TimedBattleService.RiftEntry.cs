/*
 * Runs the treasure-stone side of timed battles: it answers stone interactions, reports the round
 * schedule and weekly prize progress, and starts entries. An entry either begins at once for a
 * one-member party or opens a ready vote for the whole team. Entry reserves a stone by setting its
 * Challenger and maps each member to the vote in _riftVotes. A confirmation, a refusal or a
 * scheduled timeout then closes the vote, and full confirmation calls BeginTreasureAsync. The
 * interaction, info and entry handlers enter an ownership scope and pin the session's owner before
 * they touch shared state. Day and week counters roll over at 05:00 local time.
 */
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>
    /// NPC interaction: the chest, shop and death handlers answer first; otherwise a
    /// treasure-stone interaction is validated and answered with its result code.
    /// </summary>
    public async Task<bool> TryInteractAsync(GameSession session, NpcInteractionReq req)
    {
        if (await TryChestInteractAsync(session, req))
            return true;
        if (await TryShopInteractAsync(session, req))
            return true;
        if (await TryDieInteractAsync(session, req))
            return true;
        // A uid that IsRiftUid rejects returns false so other handlers can take the request.
        if (!IsRiftUid(req.NpcUid))
            return false;
        // The scope is null when there is no role or no owner registry, and the checks then run
        // without a reservation. The using releases the reservation after the reply is sent.
        using var scope = session.Role == null || _loop.Owners == null ? null : await _loop.Owners.EnterAsync(
            "timed battle onepiece interaction", ReservationKey.Role(session.Role.Id, "WholeRole"));
        if (session.Owner != null)
            scope?.Context.Pin(session.Owner);
        var stone = _riftStones.GetValueOrDefault(req.NpcUid);
        // The chain returns the first failing check's code, so order decides what the client sees.
        // For example, a player 12 units away who is also in an instance gets 804, not 7107,
        // because distance is tested first. Distance uses only X and Z. With a null Progress the
        // lifted comparison is false, so only the schedule and function checks apply.
        var error = session.Role == null || stone == null || session.SceneEntry != stone.Map
            || !StoneInteractions(stone).Contains(req.InteractionId) ? 801
            : session.SceneLoading ? 284
            : !session.ActivitiesReady ? 28
            : MonsterService.Distance(session.Position.X, session.Position.Z, stone.Point.X, stone.Point.Z) > 10 ? 804
            : session.Progress?.Level < 44 || !_schedule.IsOpen(200)
                || !_functions.IsOpen(session, 95) ? 28
            : session.InstanceId != 0 || _treasure.ContainsKey(session) || _riftVotes.ContainsKey(session) ? 7107
            : stone.Challenger != null ? 6753 : 0;
        // Restrictions are resynced only on success, before the reply goes out.
        if (error == 0)
            await SyncRiftRestrictAsync(session);
        await session.SendGameAsync(32700u, new NpcInteractionRsp { Result = error, Req = req });
        // The result is true even on error, because the uid belonged to a stone.
        return true;
    }

    /// <summary>
    /// Reports the treasure-hunt round schedule, the weekly prize progress and the
    /// remaining stones per scene.
    /// </summary>
    public async Task OnePieceInfoAsync(GameSession session, HiddenTreasureRoundInfoReq req)
    {
        using var scope = session.Role == null || _loop.Owners == null ? null : await _loop.Owners.EnterAsync(
            "timed battle onepiece info", ReservationKey.Role(session.Role.Id, "WholeRole"));
        if (session.Owner != null)
            scope?.Context.Pin(session.Owner);
        var (start, end) = TreasureWindow();
        // A negative _riftRound counts as closed, as in SendOnePieceMapAsync.
        var open = session.Progress?.Level >= 44 && _schedule.IsOpen(200)
            && _functions.IsOpen(session, 95) && _riftRound >= 0;
        // CurIndex is the 1-based round containing _riftRound. With start 72000, RiftRoundSeconds
        // 600 and _riftRound 73200, it is (73200-72000)/600+1 = 3. NextOpenTime is set only while
        // the window start is still in the future, and Result is 82 without a role.
        var response = new HiddenTreasureRoundInfoResp { Result = session.Role == null ? 82 : 0, IsOpen = open, CurIndex = open ? (int)((_riftRound - start) / RiftRoundSeconds) + 1 : 0, NextOpenTime = start > _time.GetUtcNow().ToUnixTimeSeconds() ? start : 0 };
        // Rounds step from start, times are sent in milliseconds, and the last round is clipped to
        // end. For example, a 3300-second window with 600-second rounds gives six entries, and the
        // sixth ends at end.
        for (var round = start; round < end; round += RiftRoundSeconds)
            response.TimeMap[(int)((round - start) / RiftRoundSeconds) + 1] = new HiddenTreasureRoundInfo { Index = (int)((round - start) / RiftRoundSeconds) + 1, StartTime = round * 1000, EndTime = Math.Min(end, round + RiftRoundSeconds) * 1000 };
        if (session.Role != null && session.TimedBattle is { } rift)
        {
            // Weekly counts apply only when the stored OnePieceWeek equals this week's Monday day
            // number. Otherwise, and under unlimited test rewards, 0 is reported.
            var week = RiftWeek(RiftDay());
            foreach (var (item, max) in RiftVaultItems())
                response.ItemInfo.Add(new HiddenTreasureGainItemInfo { ItemId = item, MaxGainCount = RiftRestrictMax(max), CurGainCount = rift.OnePieceWeek == week && !_testing.UnlimitedRewards ? rift.OnePieceWeekItems.GetValueOrDefault(item, 0) : 0 });
        }
        // Scene lines are sent only while open, and each reports its entry as its uid with one
        // line.
        if (open)
            foreach (var (scene, total) in _riftMapTotals)
                response.SceneInfo[scene] = new HiddenTreasureSceneLineInfo { SceneEntry = scene, SceneUid = scene, LineNum = 1, NpcRemainCount = RiftRemaining(scene), NpcRoundCount = total };
        await SyncRiftRestrictAsync(session);
        await session.SendGameAsync(OnePieceInfo, response);
    }

    /// <summary>
    /// Yields up to three pairs: each preview row that is a two-element numeric array, then the map
    /// box when OnePieceMapBoxId is positive. Malformed rows are skipped. The second value of each
    /// pair is passed to RiftRestrictMax as a RestrictConfig id.
    /// </summary>
    private IEnumerable<(int Item, long GainMax)> RiftVaultItems()
    {
        var table = _data.Table("PublicParamConfig");
        foreach (var key in new[] { "OnePieceRewardPreview1", "OnePieceRewardPreview2" })
            if (table.TryGetValue(key, out var row) && row.ValueKind == JsonValueKind.Array && row.GetArrayLength() == 2
                && GameData.Number(row[0]) is { } item && GameData.Number(row[1]) is { } max)
                yield return ((int)item, (long)max);
        var chest = PublicValue("OnePieceMapBoxId");
        if (chest > 0)
            yield return ((int)chest, PublicValue("OnePieceMapBoxReId"));
    }

    /// <summary>
    /// A missing RestrictConfig row yields 0, which RiftRestriction treats as no restriction.
    /// </summary>
    private long RiftRestrictMax(long id)
        => _data.Row("RestrictConfig", id) is { } row ? GameData.Int(row, "_iMaxRestrictNum") : 0;

    /// <summary>
    /// Local time is shifted back five hours before taking the date, so 03:00 on a Tuesday still
    /// counts as Monday.
    /// </summary>
    private long RiftDay() => DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(_time.GetUtcNow(), _time.LocalTimeZone).DateTime.AddHours(-5)).DayNumber;
    /// <summary>
    /// Returns the day number of that week's Monday. DayOfWeek is 0 for Sunday, so Sunday steps
    /// back (0+6)%7 = 6 days, Wednesday steps back 2 and Monday stays put.
    /// </summary>
    private static long RiftWeek(long day) => day - ((int)DateOnly.FromDayNumber((int)day).DayOfWeek + 6) % 7;
    /// <summary>
    /// Gives the Unix seconds of 05:00 local on the day, using that moment's zone offset, to match
    /// the boundary in RiftDay.
    /// </summary>
    private long RiftDayStart(long day)
    {
        var local = DateOnly.FromDayNumber((int)day).ToDateTime(new TimeOnly(5, 0));
        return new DateTimeOffset(local, _time.LocalTimeZone.GetUtcOffset(local)).ToUnixTimeSeconds();
    }

    /// <summary>
    /// Returns null without timed battle data or when the daily maximum is not positive.
    /// </summary>
    private RestrictInfo? RiftRestriction(GameSession session)
    {
        var max = RiftRestrictMax(RiftExtraRestrict);
        if (session.TimedBattle is not { } rift || max <= 0)
            return null;
        var day = RiftDay();
        // The used count resets whenever the stored OnePieceExtraDay is not today.
        var used = rift.OnePieceExtraDay == day && !_testing.UnlimitedRewards ? rift.OnePieceExtraUsed : 0;
        // Count is clamped at zero: a maximum of 3 with 5 used gives 0. The recover times are
        // today's and tomorrow's 05:00.
        return new RestrictInfo { Id = RiftExtraRestrict, Count = Math.Max(0, max - used), LimitCount = max, HistoryUseCount = used, LastRecoverTime = RiftDayStart(day), NextRecoverTime = RiftDayStart(day + 1) };
    }

    private Task SyncRiftRestrictAsync(GameSession session) => _life.SyncRestrictionsAsync(session);

    private async Task SendOnePieceMapAsync(GameSession session)
    {
        var open = session.Progress?.Level >= 44 && _schedule.IsOpen(200)
            && _functions.IsOpen(session, 95) && _riftRound >= 0;
        // When closed, both counts are 0, but EndTime still comes from RiftRoundEnd.
        await session.SendGameAsync(OnePieceMap, new HiddenTreasureMapInfoNotify { RoundState = open ? EHiddenTreasureRoundState.Open : EHiddenTreasureRoundState.NotOpen, NpcCount = open ? RiftRemaining(session.SceneEntry) : 0, MaxNpcCount = open ? _riftMapTotals.GetValueOrDefault(session.SceneEntry, 0) : 0, EndTime = RiftRoundEnd() });
    }

    private (long Start, long End) TreasureWindow()
    {
        TimedTodoSchedule.Occurrence? occurrence;
        // A test-opened activity 200 with a current or next occurrence overrides the configured
        // clock times.
        if (_schedule.TestingOpens(200) && (occurrence = _schedule.CurrentOrNext(200)) != null)
            return (occurrence.Start, occurrence.End);
        var local = TimeZoneInfo.ConvertTime(_time.GetUtcNow(), _time.LocalTimeZone);
        if (_data.Row("DailyActivityConfig", 200) is { } row
            && row.TryGetProperty("_kTime", out var clock) && clock.ValueKind == JsonValueKind.Array && clock.GetArrayLength() >= 2)
        {
            // Clock values are HHMM integers, so 2130 becomes 21 hours and 30 minutes. Missing
            // values count as 0, which is midnight.
            var startClock = (int)(GameData.Number(clock[0]) ?? 0);
            var endClock = (int)(GameData.Number(clock[1]) ?? 0);
            var start = local.Date.AddHours(startClock / 100).AddMinutes(startClock % 100);
            var end = local.Date.AddHours(endClock / 100).AddMinutes(endClock % 100);
            // An end not after start means the window crosses midnight. For example, 2200 to 0200
            // moves end to tomorrow's 02:00.
            if (end <= start)
            {
                end = end.AddDays(1);
                // Before yesterday's window has ended, that window is the one still running.
                if (local.DateTime < end.AddDays(-1))
                {
                    start = start.AddDays(-1);
                    end = end.AddDays(-1);
                }
            }
            // Once today's window is over, the next day's is returned. At 21:00, a 1900–2000
            // window becomes tomorrow's 19:00–20:00.
            if (local.DateTime >= end)
            {
                start = start.AddDays(1);
                end = end.AddDays(1);
            }
            // Each bound uses the offset in force at its own local time.
            return (new DateTimeOffset(start, _time.LocalTimeZone.GetUtcOffset(start)).ToUnixTimeSeconds(),
                new DateTimeOffset(end, _time.LocalTimeZone.GetUtcOffset(end)).ToUnixTimeSeconds());
        }
        // Without a config row or with fewer than two clock values, the window is (0, 0).
        return (0, 0);
    }

    private (int Min, int Max) RiftPartySize()
    {
        var min = 3;
        var max = 5;
        if (_data.Table("PublicParamConfig").TryGetValue("OnePieceMapMembersNum", out var row) && row.ValueKind == JsonValueKind.Array && row.GetArrayLength() == 2)
        {
            min = (int)(GameData.Number(row[0]) ?? 3);
            // Max is never below min.
            max = Math.Max(min, (int)(GameData.Number(row[1]) ?? 5));
        }
        // The test override replaces min, capped at max. A test value of 1 allows the one-member
        // path in TryEnterOnePieceAsync.
        if (RiftTestMinParty is { } test)
            min = Math.Min(test, max);
        return (min, max);
    }

    public async Task<bool> TryEnterOnePieceAsync(GameSession session, EnterDungeonReq req)
    {
        // Scenes without an OnePieceRewardConfig row return false and are left to other handlers.
        if (_data.Row("OnePieceRewardConfig", req.SceneEntry) is null)
            return false;
        // This uses the realm reservation, not a role one, since entry changes stones and vote
        // entries of several players.
        using var scope = _loop.Owners == null ? null : await _loop.Owners.EnterAsync(
            "timed battle onepiece entry", ReservationKey.Realm);
        if (session.Owner != null)
            scope?.Context.Pin(session.Owner);
        var requestedStone = req.InitData?.HiddenTreasureInitData?.NpcId ?? 0;
        // A requested id of 0 or an unknown id falls back to the nearest stone in the player's map
        // with the requested scene.
        var stone = _riftStones.GetValueOrDefault(requestedStone) ?? NearestRiftStone(session, req.SceneEntry);
        // The first failing check wins. In the last test && binds tighter than ||, so code 82
        // covers either an unrecognised nonzero request or a stone whose Scene differs from the
        // request.
        var error = session.Role == null || session.Progress == null || session.TimedBattle == null ? 82
            : !session.ActivitiesReady ? 28
            : session.Progress.Level < 44 || !_schedule.IsOpen(200)
                || !_functions.IsOpen(session, 95) ? 28
            : stone == null || session.SceneEntry != stone.Map ? 801
            : MonsterService.Distance(session.Position.X, session.Position.Z, stone.Point.X, stone.Point.Z) > 10 ? 804
            : session.SceneLoading || session.InstanceId != 0 || session.Dead || _treasure.ContainsKey(session) || _riftVotes.ContainsKey(session) ? 7107
            : stone.Challenger != null ? 6753
            : requestedStone != 0 && !_riftStones.ContainsKey(requestedStone) && !IsStoneReference(requestedStone)
                || stone.Scene != req.SceneEntry ? 82 : 0;
        (int Error, GameSession[] Members, long TeamId) plan = error == 0 ? RiftParty(session, stone!) : (error, [], 0);
        // A client-supplied player list must match the party's role ids after sorting both.
        // Duplicates or a missing id give 82.
        if (plan.Error == 0 && req.InitData?.HiddenTreasureInitData is { PlayerIds: { Count: > 0 } players }
            && !players.Order().SequenceEqual(plan.Members.Select(m => m.Role!.Id).Order()))
            plan.Error = 82;
        // The reply goes out before any state changes, so a failed entry reserves nothing.
        await session.SendGameAsync(DungeonService.Enter, new EnterDungeonRsp { Result = plan.Error });
        if (plan.Error != 0)
            return true;
        // The reservation makes later interactions and entries on this stone get 6753.
        // PostRiftState publishes the change.
        stone!.Challenger = session;
        PostRiftState(stone);
        // A one-member party starts at once, with no vote.
        if (plan.Members.Length == 1)
        {
            await BeginTreasureAsync(session, plan.Members, stone);
            return true;
        }
        // The leader counts as ready. Every member maps to this vote, so RiftMemberError rejects
        // their other entries with 6759, and confirm and remind can find it.
        var vote = new RiftVote { Leader = session, Members = plan.Members, Stone = stone, TeamId = plan.TeamId };
        vote.Ready.Add(session);
        foreach (var member in plan.Members)
            _riftVotes[member] = vote;
        await BroadcastRiftVoteAsync(vote);
        // The ready vote expires after the configured time (thirty seconds by default).
        var configuredVoteSeconds = PublicValue("GetInPositionMaxTime");
        var voteSeconds = configuredVoteSeconds > 0 ? configuredVoteSeconds : DragonPrepareSeconds;
        // The timeout skips a vote that is already closed. Otherwise it cancels with code 82 and
        // role 0.
        _loop.ScheduleRuntime(TimeSpan.FromSeconds(voteSeconds),
            () => vote.Closed ? Task.CompletedTask : CancelRiftVoteAsync(vote, 82, 0), nameof(TryEnterOnePieceAsync));
        return true;
    }

    private (int Error, GameSession[] Members, long TeamId) RiftParty(GameSession leader, RiftStone stone)
    {
        // The leader must be the team's captain, the team must hold between min and max members,
        // and each member needs a session that passes RiftMemberError. The first failure's code
        // comes back with an empty member list.
        var leaderRole = leader.Role!.Id;
        var (teamId, captain) = _teams.TeamOf(leaderRole);
        if (teamId == 0)
            return (6757, [], 0);
        if (captain != leaderRole)
            return (274, [], 0);
        var roles = _teams.MembersOf(leaderRole);
        var (min, max) = RiftPartySize();
        if (roles.Count < min)
            return (6755, [], 0);
        if (roles.Count > max)
            return (6754, [], 0);
        // When a role has several sessions, the first one found is used.
        var sessionsByRole = _sessions.All().Where(p => p.Role != null).GroupBy(p => p.Role!.Id).ToDictionary(g => g.Key, g => g.First());
        var members = new List<GameSession>();
        foreach (var role in roles)
        {
            if (!sessionsByRole.TryGetValue(role, out var member))
                return (1224, [], 0);
            var memberError = RiftMemberError(member, stone);
            if (memberError != 0)
                return (memberError, [], 0);
            members.Add(member);
        }
        return (0, members.ToArray(), teamId);
    }

    /// <summary>
    /// Passing own lets members of that vote pass the _riftVotes check during confirmation. With
    /// null, any vote entry fails.
    /// </summary>
    private int RiftMemberError(GameSession member, RiftStone stone, RiftVote? own = null)
    {
        if (_treasure.ContainsKey(member) || _riftVotes.TryGetValue(member, out var active) && active != own)
            return 6759;
        if (member.SceneLoading || member.InstanceId != 0)
            return 7107;
        if (!member.ActivitiesReady || member.Progress == null || member.TimedBattle == null
            || member.Progress.Level < 44 || !_functions.IsOpen(member, 95))
            return 6758;
        // Dead members and members in a different map get 6751.
        return member.Dead || member.SceneEntry != stone.Map ? 6751 : 0;
    }

    private static HiddenTreasureInitData RiftInit(RiftStone stone, IEnumerable<GameSession> members, long waveEnd)
    {
        var init = new HiddenTreasureInitData { NpcSceneId = stone.Map, NpcId = stone.Uid, NpcEntryId = stone.StoneNpc, MonsterEntryId = stone.Boss, WaveEndTime = waveEnd };
        init.PlayerIds.Add(members.Where(m => m.Role != null).Select(m => m.Role!.Id));
        return init;
    }

    private Task BroadcastRiftVoteAsync(RiftVote vote, bool cancel = false, int error = 0, long role = 0)
    {
        // Vote broadcasts send a WaveEndTime of 0. ReadyQueue flags each member with a role by
        // whether they are in Ready.
        var msg = new TeamEnterReadyQueueNotify { DungeonId = vote.Stone.Scene, Cancel = cancel, CancelErrorCode = error, CancelRoleId = role, DungeonInitData = new DungeonInitData { HiddenTreasureInitData = RiftInit(vote.Stone, vote.Members, 0) } };
        foreach (var member in vote.Members.Where(m => m.Role != null))
            msg.ReadyQueue[member.Role!.Id] = vote.Ready.Contains(member);
        // Sends go out in parallel. A failed send is logged by SendRiftQuietAsync, so one member
        // cannot stop the others.
        return Task.WhenAll(vote.Members.Where(m => m.Role != null).Select(m => SendRiftQuietAsync(m, 42033u, msg)));
    }

    private async Task SendRiftQuietAsync(GameSession session, uint id, IMessage msg)
    {
        // Cancellation still propagates, and every other exception is only logged.
        try { await session.SendGameAsync(id, msg); }
        catch (Exception ex) when (ex is not OperationCanceledException)
        { _log.LogWarning(ex, "Rift notification {Message} failed for {Role}", id, session.Role?.Id); }
    }

    private async Task CancelRiftVoteAsync(RiftVote vote, int error, long role)
    {
        // Closed makes repeat cancels, such as the timeout after a refusal, do nothing.
        if (vote.Closed)
            return;
        vote.Closed = true;
        // Only entries that still point to this vote are removed.
        foreach (var member in vote.Members.Where(m => _riftVotes.GetValueOrDefault(m) == vote))
            _riftVotes.Remove(member);
        // The stone is released only if it is still registered, still held by this leader, and the
        // leader has not begun treasure.
        if (_riftStones.GetValueOrDefault(vote.Stone.Uid) == vote.Stone && vote.Stone.Challenger == vote.Leader && !_treasure.ContainsKey(vote.Leader))
        {
            vote.Stone.Challenger = null;
            PostRiftState(vote.Stone);
        }
        await BroadcastRiftVoteAsync(vote, true, error, role);
    }

    /// <summary>
    /// A vote is stale when the leader lost the role, the team id or captain changed, or the sorted
    /// member ids differ. A member without a role counts as 0, which forces a mismatch.
    /// </summary>
    private bool RiftVoteChanged(RiftVote vote)
    {
        if (vote.Leader.Role is not { } leader)
            return true;
        return _teams.TeamOf(leader.Id) != (vote.TeamId, leader.Id)
            || !_teams.MembersOf(leader.Id).Order().SequenceEqual(vote.Members.Select(m => m.Role?.Id ?? 0).Order());
    }

    public async Task<bool> TryConfirmRiftAsync(GameSession session, ConfirmTeamDungeonReq req)
    {
        if (!_riftVotes.TryGetValue(session, out var vote))
            return false;
        // A closed vote only gets 82. A changed team cancels with 1213, and a refusal cancels with
        // 1250 and the refusing role.
        var error = vote.Closed ? 82 : RiftVoteChanged(vote) ? 1213 : 0;
        await session.SendGameAsync(DungeonService.Confirm, new ConfirmTeamDungeonRsp { Result = error });
        if (vote.Closed)
            return true;
        if (error != 0 || !req.IsAgree)
        {
            await CancelRiftVoteAsync(vote, error != 0 ? error : 1250, session.Role?.Id ?? 0);
            return true;
        }
        vote.Ready.Add(session);
        await BroadcastRiftVoteAsync(vote);
        // Nothing further happens until every member is ready.
        if (vote.Ready.Count != vote.Members.Length)
            return true;
        // Each member is rechecked before the start: still connected, round running, stone still
        // registered and held by the leader, and RiftMemberError with this vote. The first failure
        // cancels the vote.
        foreach (var member in vote.Members)
        {
            error = !_sessions.Contains(member) ? 1224
                : _riftRound < 0 || _riftStones.GetValueOrDefault(vote.Stone.Uid) != vote.Stone || vote.Stone.Challenger != vote.Leader ? 801
                : RiftMemberError(member, vote.Stone, vote);
            if (error != 0)
            {
                await CancelRiftVoteAsync(vote, error, member.Role?.Id ?? 0);
                return true;
            }
        }
        // Closing and removing the entries before BeginTreasureAsync makes the pending timeout do
        // nothing.
        vote.Closed = true;
        foreach (var member in vote.Members)
            _riftVotes.Remove(member);
        await BeginTreasureAsync(vote.Leader, vote.Members, vote.Stone);
        return true;
    }

    public async Task<bool> TryRemindRiftAsync(GameSession session, TeamConfirmRemindersReq req)
    {
        if (!_riftVotes.TryGetValue(session, out var vote))
            return false;
        var target = vote.Members.FirstOrDefault(m => m.Role?.Id == req.RemindersGuid);
        // Only the leader, with PlayerId set to their own id, may remind another member of the
        // vote who is not yet ready. Anything else gets 1204.
        var code = !vote.Closed && vote.Leader == session && target != null && !vote.Ready.Contains(target)
            && req.PlayerId == session.Role?.Id && req.RemindersGuid != session.Role?.Id ? 0 : 1204;
        await session.SendGameAsync(42047u, new TeamConfirmRemindersResp { Result = code });
        if (code == 0)
            await SendRiftQuietAsync(target!, 42046u, new TeamConfirmRemindersNotify { MemberGuid = session.Role!.Id });
        return true;
    }

    /// <summary>
    /// Returns null when no stone in the player's map has that scene. MinBy keeps the first of
    /// equally near stones.
    /// </summary>
    private RiftStone? NearestRiftStone(GameSession session, long scene)
        => _riftStones.Values.Where(s => s.Map == session.SceneEntry && s.Scene == scene)
            .MinBy(s => MonsterService.Distance(session.Position.X, session.Position.Z, s.Point.X, s.Point.Z));
}
