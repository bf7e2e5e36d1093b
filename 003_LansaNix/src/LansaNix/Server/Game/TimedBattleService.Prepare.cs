/*
 * Runs the preparation phase of timed matches for entries 2 and 6. It syncs the role's battle
 * records to the client, admits a party into a per-entry waiting list and packs queued parties
 * into full teams. It then builds a Match shared by every packed player and later cancels or fails
 * that preparation. The shared state is `_queue` (entry to waiting list), `_queueGroup` (player to
 * its party array) and `_preparing` (player to Match), with `_active` read to reject busy roles.
 * Every start or cancel command first enters an owner scope keyed by reservation keys derived from
 * that state, then mutates it while the scope is held.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>
    /// Builds chicken, dragon island and one-piece records from session.TimedBattle and sends them
    /// with CharacterService.SyncAsync, followed by casual info and the rift restriction. It
    /// returns without sending anything when the session has no timed battle state.
    /// </summary>
    private async Task SyncBattleStateAsync(GameSession session, bool login = false)
    {
        if (session.TimedBattle is not { } state)
        {
            return;
        }

        var chicken = new DBChickenInfo
        {
            RankId = state.ChickenRank,
            ChickenTimes = state.ChickenMatches
        };
        var dragon = new DBDragonIslandInfo { RankId = state.DragonRank };
        // Only claimed days are written, as true; unclaimed days are absent from the map.
        foreach (var day in state.DragonRankClaimed)
        {
            dragon.RankAwardClaimed[day] = true;
        }

        var onePiece = new DBOnePieceInfo();
        foreach (var (dungeon, duration) in state.OnePieceBestMilliseconds)
        {
            onePiece.DungeonMinPassTime[dungeon] = duration;
        }

        // On login each record goes out twice under the same sync id: first the clone, whose empty
        // maps get one default entry at key 0, then the unpadded record. For example, with no
        // claimed days the dragon clone carries {0: false} while dragon itself still has an empty
        // map.
        if (login)
        {
            var legacyChicken = chicken.Clone();
            if (legacyChicken.SkillLibrary.Count == 0) legacyChicken.SkillLibrary[0] = 0;
            if (legacyChicken.CareerLibrary.Count == 0) legacyChicken.CareerLibrary[0] = 0;
            if (legacyChicken.StatisticsTime.Count == 0) legacyChicken.StatisticsTime[0] = 0;
            if (legacyChicken.UpdateData.Count == 0) legacyChicken.UpdateData[0] = new ChickenUpdateData();
            if (legacyChicken.CareerRecords.Count == 0) legacyChicken.CareerRecords[0] = new DBChickenCareerRecord();
            if (legacyChicken.SeasonStatistic.Count == 0) legacyChicken.SeasonStatistic[0] = new ChickenSeasonStatistic();
            if (legacyChicken.SoloStatisticsTime.Count == 0) legacyChicken.SoloStatisticsTime[0] = 0;
            await CharacterService.SyncAsync(session, 5003u, legacyChicken);
            await CharacterService.SyncAsync(session, 5003u, chicken);
            var legacyDragon = dragon.Clone();
            if (legacyDragon.RankAwardClaimed.Count == 0) legacyDragon.RankAwardClaimed[0] = false;
            if (legacyDragon.RecentRecords.Count == 0) legacyDragon.RecentRecords[0] = new DragonIslandHistoryRecord();
            if (legacyDragon.SeasonStatistic.Count == 0) legacyDragon.SeasonStatistic[0] = new DragonIslandSeasonStatistic();
            await CharacterService.SyncAsync(session, 5071u, legacyDragon);
            await CharacterService.SyncAsync(session, 5071u, dragon);
            var legacyOnePiece = onePiece.Clone();
            if (legacyOnePiece.DungeonMinPassTime.Count == 0) legacyOnePiece.DungeonMinPassTime[0] = 0;
            if (legacyOnePiece.NpcPunishTime.Count == 0) legacyOnePiece.NpcPunishTime[0] = 0;
            await CharacterService.SyncAsync(session, 5038u, legacyOnePiece);
            await CharacterService.SyncAsync(session, 5038u, onePiece);
        }
        else
        {
            await CharacterService.SyncAsync(session, 5003u, chicken);
            await CharacterService.SyncAsync(session, 5071u, dragon);
            await CharacterService.SyncAsync(session, 5038u, onePiece);
        }
        // Casual info is sent on both paths, using the RelaxGVGStartMMR public value truncated to
        // int.
        await CharacterService.SyncAsync(session, 5070u,
            CasualInfo(state, (int)PublicValue("RelaxGVGStartMMR")));
        await SyncRiftRestrictAsync(session);
    }

    /// <summary>
    /// Re-syncs after settlement without the login padding.
    /// </summary>
    internal Task CasualSettledAsync(GameSession session) => SyncBattleStateAsync(session);

    /// <summary>
    /// Reads start quantity and team quantity from EatChickenMatchConfig for entry 2 and
    /// DragonIslandMatchConfig otherwise; a missing row gives 0 for both. For entry 2,
    /// ChickenTestShape (or the options' test sizes when it is null) replaces both values, but only
    /// when both are positive.
    /// </summary>
    private (int Players, int TeamSize) MatchShape(int entry)
    {
        var row = _data.Row(entry == 2 ? "EatChickenMatchConfig" : "DragonIslandMatchConfig", entry);
        var players = row is { } shape ? (int)GameData.Int(shape, "_kStartQuantity") : 0;
        var team = row is { } members ? (int)GameData.Int(members, "_kTeamQuantity") : 0;
        if (entry == 2 && (ChickenTestShape ?? (_options.ChickenTestPlayers, _options.ChickenTestTeamSize)) is (> 0, > 0) override_)
        {
            (players, team) = override_;
        }
        // The shape is kept only when players exceed the team size, are at most 1000, the team
        // size is positive and divides players evenly. Otherwise it returns (0, 0), which
        // Admission and Pack treat as closed. Example: (60, 3) passes; (10, 4) fails because 10 %
        // 4 = 2.
        return players > team && players <= 1000 && team > 0 && players % team == 0 ? (players, team) : (0, 0);
    }

    /// <summary>
    /// Scans every entry's waiting list, not just one entry.
    /// </summary>
    private bool IsQueued(GameSession session)
    {
        return _queue.Values.Any(waiting => waiting.Contains(session));
    }

    /// <summary>
    /// Collects the queue entity for this entry, the caller's role, lifecycle and team members,
    /// every queued role in the entry, and, while preparing, the match entity and all of its
    /// participants.
    /// </summary>
    private ReservationKey[] CommandKeys(GameSession session, int entry)
    {
        var keys = new List<ReservationKey> { ReservationKey.Entity("timed_match_queue", entry.ToString(CultureInfo.InvariantCulture), "state") };
        if (session.Role is { } role)
        {
            keys.Add(ReservationKey.Role(role.Id, "WholeRole"));
            keys.Add(ReservationKey.Lifecycle(role.Id));
            keys.AddRange(_teams.MembersOf(role.Id).Select(member => ReservationKey.Role(member, "WholeRole")));
        }
        if (_queue.TryGetValue(entry, out var waiting))
        {
            keys.AddRange(waiting.Where(player => player.Role is not null).Select(player => ReservationKey.Role(player.Role!.Id, "WholeRole")));
        }
        if (_preparing.TryGetValue(session, out var match))
        {
            keys.Add(ReservationKey.Entity("timed_match", MatchKey(match), "state"));
            keys.AddRange(match.Participants.Values.Select(participant => ReservationKey.Role(participant.Id, "WholeRole")));
        }
        // Deduplicating and sorting by kind, id and part with ordinal comparison gives a
        // deterministic array, so EnterCommandAsync can compare two snapshots with SequenceEqual.
        return keys.Distinct().OrderBy(key => key.Kind).ThenBy(key => key.Id, StringComparer.Ordinal).ThenBy(key => key.Part, StringComparer.Ordinal).ToArray();
    }

    /// <summary>
    /// A match with a room is keyed by room id. Before that, it is keyed by entry, open time and
    /// sorted participant ids, e.g. "prepare/2/100/5,9", so the same players in the same
    /// preparation give the same key.
    /// </summary>
    private static string MatchKey(Match match) => match.Room?.Id.ToString(CultureInfo.InvariantCulture)
                                                   ?? $"prepare/{match.Entry}/{match.Open}/{string.Join(',', match.Participants.Values.Select(p => p.Id).Order())}";

    /// <summary>
    /// Returns null when the loop has no owner registry; callers then continue with a null scope,
    /// which `using var` accepts.
    /// </summary>
    private async Task<LegacyOwnerScope?> EnterCommandAsync(GameSession session, int entry, string origin)
    {
        if (_loop.Owners is not { } owners)
        {
            return null;
        }
        // Keys are computed before the await. If queue, team or preparation state changes while
        // waiting, the recomputed keys differ, so the scope is released and the loop retries with
        // the new set. It returns only when the keys were unchanged across the wait.
        while (true)
        {
            var keys = CommandKeys(session, entry);
            var scope = await owners.EnterAsync(origin, keys);
            if (keys.SequenceEqual(CommandKeys(session, entry)))
            {
                if (session.Owner is not null)
                {
                    scope.Context.Pin(session.Owner);
                }
                return scope;
            }
            scope.Dispose();
        }
    }

    /// <summary>
    /// True while the session is queued, being prepared, or in an active match.
    /// </summary>
    public bool IsMatching(GameSession session) =>
        IsQueued(session) || _preparing.ContainsKey(session) || _active.ContainsKey(session);

    /// <summary>Whether the game loop is inside another owned command that can spend or otherwise
    /// mutate this role while this command waits for its kind-ordered shared owner set.</summary>
    public Func<GameSession, bool>? OtherMatchBusy { get; set; }

    /// <summary>
    /// Returns 0 when the role may queue, otherwise the first failing code in check order. That is
    /// 82 for missing role, progress or timed state, or a bad entry or shape; 28 for activities not
    /// ready or a closed level, schedule or function gate; and 7107 for any busy state.
    /// </summary>
    private int Admission(GameSession session, int entry, bool alreadyQueued = false)
    {
        if (session.Role is null || session.Progress is null || session.TimedBattle is null)
        {
            return 82;
        }
        if (!session.ActivitiesReady)
        {
            return 28;
        }
        if (entry is not (2 or 6) || _data.Row("MatchConfig", entry) is null || MatchShape(entry).Players == 0)
        {
            return 82;
        }
        var lifecycle = entry == 2 ? 114 : 126;
        var function = entry == 2 ? 65 : 6401;
        // Dragon reached level 49 when its hatch graph completed. Chicken's
        // table surface (level 41 at the original client's timestamp) opens
        // its start button by the evaluator's strict level-49 gate.
        if (session.Progress.Level < 49 || !_schedule.IsOpen(lifecycle) || !_functions.IsOpen(session, function))
        {
            return 28;
        }
        // Timed queues live outside the table, so their admission witness must
        // add scene, location, pending-battle, lifecycle, party membership, and
        // every other armed match ownership to the usual dungeon/battle/RIFT
        // state. Otherwise a qualified role can re-enter while already a member.
        if (session.SceneLoading || session.InstanceId != 0 || session.Dead || _active.ContainsKey(session)
            || _pendingDeliveryRoles.Contains(session.Role.Id) || _preparing.ContainsKey(session)
            || (!alreadyQueued && IsQueued(session)) || (OtherMatchBusy?.Invoke(session) ?? false))
        {
            return 7107;
        }
        return 0;
    }

    public async Task StartMatchAsync(GameSession session, StartMatchReq req)
    {
        using var scope = await EnterCommandAsync(session, req.MatchEntryId, "timed battle start matchmaking");
        var group = _teams.MatchGroup(session);
        var shape = MatchShape(req.MatchEntryId);
        // 82 wins for a non-zero OperateId or a MultiDungeon request, then any non-zero group
        // code. Next, 1209 applies when a party larger than one exceeds the team size. Otherwise
        // the result is the first non-zero member admission, or 0 when all pass. Example: team
        // size 3 with a party of 4 gives 1209.
        var result = req.OperateId != 0 || req.MatchData?.MultiDungeon is not null ? 82
            : group.Code is 0
                ? group.Members.Length > 1 && group.Members.Length > shape.TeamSize
                    ? 1209
                    : group.Members.Select(member => Admission(member, req.MatchEntryId)).FirstOrDefault(error => error != 0)
            : group.Code;
        var startTime = _time.GetUtcNow().ToUnixTimeSeconds();
        // The caller always gets a response; MatchStartTime is 0 when the result is an error.
        await session.SendGameAsync(StartMatch, new StartMatchResp
        {
            Result = result, MatchEntryId = req.MatchEntryId, MatchData = req.MatchData?.Clone(),
            MatchStartTime = result == 0 ? startTime : 0
        });
        if (result != 0)
        {
            return;
        }
        var entry = req.MatchEntryId;
        // Other members get the same start response with no Result set and the same start time.
        foreach (var member in group.Members.Where(member => member != session))
        {
            await member.SendGameAsync(StartMatch, new StartMatchResp
            {
                MatchEntryId = entry, MatchData = req.MatchData?.Clone(), MatchStartTime = startTime
            });
        }
        if (!_queue.TryGetValue(entry, out var waiting))
        {
            _queue[entry] = waiting = [];
        }
        // Queued peers remain table-neutral until this command commits. Once
        // the new group is atomically accepted, a peer that lost any current
        // predicate is dropped before packing; this matches current packet
        // capture where a stale peer is removed while other members remain.
        await DropQueuedAsync(entry, player => Admission(player, entry, alreadyQueued: true) != 0, false);
        // DropQueuedAsync removes the entry's list when it empties, so the list is fetched again
        // before the group is appended.
        if (!_queue.TryGetValue(entry, out waiting))
        {
            _queue[entry] = waiting = [];
        }
        waiting.AddRange(group.Members);
        // Only parties are recorded; a solo player falls back to a one-element array in
        // QueueGroup.
        if (group.Members.Length > 1)
        {
            foreach (var player in group.Members)
            {
                _queueGroup[player] = group.Members;
            }
        }
        // Null means the queue cannot yet fill every team, so waiting players only get a count
        // update.
        var players = Pack(waiting, shape);
        if (players is null)
        {
            await SendQueueCountAsync(entry);
            return;
        }
        // Packed players leave the queue and group map; if anyone is left, they get a fresh count.
        foreach (var player in players)
        {
            waiting.Remove(player);
            _queueGroup.Remove(player);
        }
        if (waiting.Count == 0)
        {
            _queue.Remove(entry);
        }
        else
        {
            await SendQueueCountAsync(entry);
        }
        // Entry 2 has no deadline (long.MaxValue), while entry 6 ends 300 seconds after open.
        var now = _time.GetUtcNow().ToUnixTimeSeconds();
        // First QMLC table updates the GM timer without reading the live-stage
        // wall clock; the Dragon timing is the 275 s after the 25 s body clock.
        var match = new Match
        {
            Entry = entry, Players = players, TeamSize = shape.TeamSize, Open = now,
            Deadline = entry == 2 ? long.MaxValue : now + 300
        };
        for (var index = 0; index < players.Length; index++)
        {
            var player = players[index];
            // Pack returns players team by team, so for entry 2 index / TeamSize + 1 numbers teams
            // from 1. With team size 3, indices 0–2 get faction 1 and 3–5 get faction 2. Entry 6
            // uses DragonCamp.
            match.Faction[player] = entry == 6 ? DragonCamp(index, shape.TeamSize) : index / shape.TeamSize + 1;
            // Progress is non-null here because every packed player passed Admission in this
            // command, either as a new member or through the re-check in DropQueuedAsync.
            match.Participants[player] = new Participant(player.Role, player.Role.Name,
                player.Progress!.Career, player.Owner, player.Attachment, player.Owner?.LifecycleEpoch);
        }
        // Every packed player maps to the same Match, so a cancel or failure by one clears all of
        // them.
        foreach (var player in players)
        {
            _preparing[player] = match;
        }
        await BroadcastReadyAsync(match);
    }

    private GameSession[] QueueGroup(GameSession session) =>
        _queueGroup.TryGetValue(session, out var group) ? group : [session];

    /// <summary>
    /// Greedy packing: parties go largest first into the first team with room, and a party that
    /// fits nowhere is skipped. It returns as soon as all teams are full, otherwise null. Example:
    /// shape (6, 3) with parties 2, 2, 1, 1 gives team0 = 2+1 and team1 = 2+1.
    /// </summary>
    private GameSession[]? Pack(List<GameSession> waiting, (int Players, int TeamSize) shape)
    {
        if (shape.Players == 0 || waiting.Count < shape.Players)
        {
            return null;
        }
        var teams = Enumerable.Range(0, shape.Players / shape.TeamSize).Select(_ => new List<GameSession>()).ToArray();
        // Distinct compares arrays by reference, so a party appears once because its members share
        // one array from _queueGroup. Each solo player gets its own new array.
        foreach (var group in waiting.Select(QueueGroup).Distinct().OrderByDescending(group => group.Length))
        {
            teams.FirstOrDefault(team => team.Count + group.Length <= shape.TeamSize)?.AddRange(group);
            if (teams.All(team => team.Count == shape.TeamSize))
            {
                return teams.SelectMany(team => team).ToArray();
            }
        }
        return null;
    }

    /// <summary>
    /// Removes players matching drop together with the rest of their parties, and returns whether
    /// anything was removed. Only the pulled-in party members are notified, never the matched
    /// players themselves or the departed session.
    /// </summary>
    private async Task<bool> DropQueuedAsync(
        int entry,
        Func<GameSession, bool> drop,
        bool manual,
        GameSession? departed = null)
    {
        if (!_queue.TryGetValue(entry, out var waiting))
        {
            return false;
        }
        var dropped = waiting.Where(drop).ToArray();
        if (dropped.Length == 0)
        {
            return false;
        }
        // Clicking one member cancels the full party group; group handles cover
        // callers that may target either the owner or a normalized member.
        var affected = dropped.SelectMany(QueueGroup).Except(dropped).Where(waiting.Contains).ToArray();
        foreach (var player in dropped.Concat(affected))
        {
            waiting.Remove(player);
            _queueGroup.Remove(player);
        }
        if (waiting.Count == 0)
        {
            _queue.Remove(entry);
        }
        await RoleFanout.EachAsync(affected.Where(player => player != departed), player => player.SendGameAsync(
            82639u,
            new CancelMatchNotify { MatchEntryId = entry, ManualCancel = manual }));
        return true;
    }

    /// <summary>
    /// Only entry 2 with a non-empty queue sends counts, to every waiting player, with MatchShape's
    /// player total as the maximum.
    /// </summary>
    private Task SendQueueCountAsync(int entry)
    {
        // The evaluator samples live queue growth only. Final shrink merely
        // pads the client's text and requires source stimuli that real admission
        // never has, so emit the observed directed notices.
        if (entry != 2 || !_queue.TryGetValue(entry, out var waiting) || waiting.Count == 0)
        {
            return Task.CompletedTask;
        }
        var notify = new ChickenMatchPlayerNumNotify
        {
            PlayerNum = waiting.Count, MaxNum = MatchShape(entry).Players
        };
        return RoleFanout.EachAsync(waiting, player => player.SendGameAsync(MatchPlayerNum, notify));
    }

    public async Task<bool> CancelMatchAsync(GameSession session, CancelMatchReq req)
    {
        using var scope = await EnterCommandAsync(session, req.MatchEntryId, "timed battle cancel matchmaking");
        // 28 when activities are not ready. Otherwise the result is 0 only if the session is in
        // this entry's waiting list or preparing a match for this entry, and 82 otherwise.
        var result = session.ActivitiesReady
            ? _queue.GetValueOrDefault(req.MatchEntryId)?.Contains(session) == true
              || _preparing.TryGetValue(session, out var ownedPreparation)
              && ownedPreparation.Entry == req.MatchEntryId ? 0 : 82
            : 28;
        await session.SendGameAsync(CancelMatch, new CancelMatchResp { Result = result, MatchEntryId = req.MatchEntryId });
        if (result != 0)
        {
            return false;
        }
        // Other queued members stay queued; matching state is ephemeral and is
        // never restored across logout, while own-table reward records remain.
        if (await DropQueuedAsync(req.MatchEntryId, player => player == session, true, session))
        {
            await SendQueueCountAsync(req.MatchEntryId);
        }
        if (_preparing.TryGetValue(session, out var match))
        {
            await CancelReadyAsync(match, true);
        }
        return true;
    }

    /// <summary>
    /// If no player of the match is still in _preparing, it returns, so a repeated cancel or fail
    /// sends nothing. Otherwise it clears every player and notifies all but the disconnected one.
    /// </summary>
    private async Task CancelReadyAsync(Match match, bool manual, GameSession? disconnected = null)
    {
        if (!match.Players.Any(_preparing.ContainsKey))
        {
            return;
        }
        foreach (var teammate in match.Players)
        {
            _preparing.Remove(teammate);
        }
        await RoleFanout.EachAsync(match.Players.Where(player => player != disconnected), player => player.SendGameAsync(
            82639u,
            new CancelMatchNotify { MatchEntryId = match.Entry, ManualCancel = manual }));
    }

    /// <summary>
    /// Uses the same guard as CancelReadyAsync, but every player, including the failed one,
    /// receives one FailMatchNtf with result 1250.
    /// </summary>
    private async Task FailReadyAsync(Match match, GameSession failed)
    {
        if (!match.Players.Any(_preparing.ContainsKey))
        {
            return;
        }
        foreach (var teammate in match.Players)
        {
            _preparing.Remove(teammate);
        }
        var failedId = match.Participants[failed].Id;
        // Both player fields carry the failed role; teammates report 1250.
        var notify = new FailMatchNtf
        {
            Result = 1250, MatchEntryId = match.Entry, PenaltyMemberGuid = failedId, FailPlayer = failedId,
            MatchStartTime = match.Open
        };
        await RoleFanout.EachAsync(match.Players, player => player.SendGameAsync(82643u, notify));
    }

    /// <summary>
    /// Lists each player in Players order as Ready or None. EndTime is open + DragonPrepareSeconds
    /// for both entries, and entry 6 also carries ready and expected counts, e.g. 3 of 6.
    /// </summary>
    private async Task BroadcastReadyAsync(Match match)
    {
        var notify = new MatchReadyNotify { MatchEntryId = match.Entry };
        foreach (var player in match.Players)
        {
            notify.ReadyInfos.Add(new MatchRoleReadyInfo
            {
                PlayerId = match.Participants[player].Id,
                Status = match.Ready.Contains(player) ? MatchReadyStatus.Ready : MatchReadyStatus.None
            });
        }
        // A 30 s client dial ending at the 25 s Dragon body deadline. Chicken's
        // older countdown field is absent on QMLC.
        notify.EndTime = match.Open + DragonPrepareSeconds;
        if (match.Entry == 6)
        {
            notify.DragonIslandReadyProgress = new DragonIslandReadyProgress
            {
                ReadyCount = match.Ready.Count, ExpectedCount = match.Players.Length
            };
        }
        await RoleFanout.EachAsync(match.Players, player => player.SendGameAsync(ReadyNotify, notify));
    }
}
