/*
 * Runs the siege side of territory wars: it records PvP damage and kills, handles kills of siege
 * objects and the crystal, runs the periodic siege clock, and settles runs. Paths that change
 * things enter a gate and stage state before touching the shared `state`, and re-check their
 * preconditions after the wait. Settlement works on a copy of `state` and commits role changes and
 * reward mail in one transaction. Only after that does it publish the copy and run hooks, mail
 * notifications, result sends and qualification syncs. Statistics builders turn participant
 * counters into the protocol messages used by result screens and client queries.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService
{
    /// <summary>
    /// Hostility is checked once before waiting for the gate and again after, because the battle or
    /// the sessions may change while waiting. A lethal hit adds one kill and one score and asks
    /// SiegeAssists for helper ids. A non-lethal positive hit is passed to SiegeHit with the same
    /// millisecond clock.
    /// </summary>
    async Task SiegePvpRecordedAsync(GameSession s, GameSession victim, long amount, bool lethal)
    {
        if (!SiegeHostile(s, victim)) return;
        using var gate = await EnterGateAsync("territory/siege pvp", s);
        using var stagedTerritoryState = StageState();
        if (!SiegeHostile(s, victim)) return;
        var battle = s.SiegeBattle!;
        var attacker = battle.State.Players[s.Role!.Id];
        var target = battle.State.Players[victim.Role!.Id];
        // Negative amounts are clamped, so an amount of -5 adds 0 to both the attacker's damage
        // and the target's taken counters.
        attacker.Damage += Math.Max(0L, amount);
        target.Taken += Math.Max(0L, amount);
        var helpers = Array.Empty<long>();
        if (lethal)
        {
            attacker.Kills++;
            attacker.Score++;
            helpers = SiegeAssists(battle, attacker.Id, target.Id, MonsterService.NowMs);
        }
        else if (amount > 0) SiegeHit(battle, attacker.Id, target.Id, MonsterService.NowMs);
        // State is persisted before tracking and the statistics push. For helpers [7, 9] and
        // attacker 3, ids 7, 9 and 3 are tracked and notified.
        await SaveAsync(state, "state");
        if (lethal) SiegeTrack(battle, helpers.Append(attacker.Id));
        if (lethal) await SiegePlayerStatisticsAsync(battle, helpers.Append(attacker.Id));
    }

    /// <summary>
    /// A non-crystal unit that maps to an object point and belongs to this battle's room goes to
    /// the object-kill path. A crystal kill settles the run in the attacker's favour, but only when
    /// the killer is an active member whose own guild is the attacking guild.
    /// </summary>
    async Task SiegeKilledAsync(GameSession s, MonsterUnit m)
    {
        var battle = s.SiegeBattle;
        if (battle is not null && !ReferenceEquals(m, battle.Crystal))
        {
            var point = SiegeObjectPoint(battle, m);
            // The instance check keeps a unit from another instance from counting as a siege
            // object, even if it has a point.
            if (point is int objectPoint && m.InstanceId == battle.Room.Id)
            {
                await SiegeObjectKilledAsync(s, battle, objectPoint);
                return;
            }
        }
        if (battle == null || !ReferenceEquals(m, battle.Crystal) || !SiegeActive(battle) || !SiegeMember(s, battle)) return;
        // The role and attachment are captured before the gate. If the session switched either
        // while waiting, the kill is ignored.
        var expectedRole = s.Role;
        var expectedAttachment = s.Attachment;
        var gate = await EnterGateAsync("territory/siege crystal kill", s, includeParticipants: true);
        try
        {
            // The gate is disposed inside the try, so the finally flushes activity after the gate
            // is released, on early return or exception alike.
            using (gate)
            using (var stagedTerritoryState = StageState())
            {
                if (!ReferenceEquals(s.Role, expectedRole) || !ReferenceEquals(s.Attachment, expectedAttachment)
                    || !SiegeActive(battle) || !SiegeMember(s, battle) || battle.State.Settled
                    || Own(s)?.Id != battle.State.Attack) return;
                // The crystal killer's extra score is added before settlement, so it counts
                // towards honor and the final statistics.
                battle.State.Players[s.Role!.Id].Score++;
                await SiegeSettleAsync(battle.Key, battle.State.Attack);
            }
        }
        finally
        {
            await FlushActivityAsync();
        }
    }

    async Task SiegeClockAsync()
    {
        // The loop iterates a snapshot because settlement publishes a new state. Unsettled runs
        // past their end time are settled with the defender as winner. Live rooms then shed
        // non-members, empty out 30 time units after settlement, and otherwise advance objects,
        // stage, spawns and units in that order.
        foreach (var (key, run) in state.SiegeRuns.ToArray())
        {
            if (!run.Settled && _clock.Now >= run.End) await SiegeSettleAsync(key, run.Defense);
            // The run is re-read because `run` comes from the snapshot and would still read as
            // unsettled after SiegeSettleAsync published the copy.
            var current = state.SiegeRuns[key];
            if (!_siegeBattles.TryGetValue(key, out var battle) || battle.Room.Closed) continue;
            await RoleFanout.EachAsync(battle.Room.ActiveMembers.Select(m => m.Session), async s =>
            {
                if (ReferenceEquals(s.SiegeBattle, battle) && !s.SceneLoading && !SiegeMember(s, battle)) await _instances.LeaveAsync(s);
            });
            // For example, with SettledAt 1000, remaining members are removed on the first tick
            // where Now is at least 1030. Sessions still loading a scene are skipped until a later
            // tick.
            if (current.Settled && _clock.Now >= current.SettledAt + 30)
            {
                await RoleFanout.EachAsync(battle.Room.ActiveMembers.Select(m => m.Session), async s =>
                {
                    if (ReferenceEquals(s.SiegeBattle, battle) && !s.SceneLoading) await _instances.LeaveAsync(s);
                });
                continue;
            }
            if (current.Settled) continue;
            await SiegeObjectsClockAsync(battle);
            await SiegeAdvanceStageAsync(battle);
            await SiegeSpawnAsync(battle);
            await SiegeUnitsClockAsync(battle);
        }
        // Work done during the tick only marks the flag, so state is saved at most once per clock
        // pass.
        if (_siegeDirty)
        {
            await SaveAsync(state, "state");
            _siegeDirty = false;
        }
    }

    async Task SiegeSettleAsync(string key, long winner)
    {
        // Unknown or already settled runs return at once, so a crystal kill and a timeout landing
        // on the same run settle it only once.
        if (!state.SiegeRuns.TryGetValue(key, out var original) || original.Settled) return;
        var next = Copy(state);
        var run = next.SiegeRuns[key];
        // An invalid winner throws before anything is saved. The copy is discarded and the live
        // state is untouched.
        if (winner != run.Attack && winner != run.Defense) throw new InvalidOperationException("Invalid Siege winner");
        run.Winner = winner;
        run.Settled = true;
        run.SettledAt = _clock.Now;
        var zone = SiegeZone(run.City);
        AssignTerritoryOwner(next, zone, winner);
        var result = new DungeonResultInfo { FirstResultType = 1, SecondResultType = 1, Result = 1, WinEntityId = winner,
            StatisticsId = run.StatisticsId, DungeonId = (int)SiegeScene, StatisticsTime = _clock.Now * MsPerSecond,
            DungeonStartTimestamp = run.Start * MsPerSecond };
        // Because the run is already marked settled, the copied statistics carry SettledAt rather
        // than the current time.
        result.SceneStatistics[run.StatisticsId] = SiegeStatistics(run).SceneStatistics[run.StatisticsId];
        run.Result = result.ToByteArray();
        var win = winner == run.Attack;
        var siegeResult = new SiegeResultInfo { Result = win ? 1 : 2, Time = _clock.Now,
            WinGuildInfo = GuildSnapInfo.Parser.ParseFrom(win ? run.AttackSnapshot : run.DefenseSnapshot),
            LoseGuildInfo = GuildSnapInfo.Parser.ParseFrom(win ? run.DefenseSnapshot : run.AttackSnapshot) };
        // The week is counted from the season start in 604800-second weeks, plus one. A start 10
        // days in gives 864000 / 604800 = 1, so week 2. A start before the season clamps to week
        // 1.
        int week = (int)Math.Max(1L, (run.Start - _clock.SeasonStart) / 604800L + 1L);
        var history = new SiegeCityHistoryInfo { CityId = run.City, Week = week, GuildInfo = siegeResult.WinGuildInfo.Clone(),
            BattleInfo = new SiegeHistoryBattleInfo { ResultInfo = siegeResult, CommonResultInfo = result } };
        history.SiegeWinInfo[run.City] = 1;
        if (!next.SiegeHistory.TryGetValue(run.City, out var siegeHistory)) next.SiegeHistory[run.City] = siegeHistory = [];
        // Entries are serialized bytes stored per city in arrival order, so index 0 is always the
        // oldest.
        siegeHistory.Add(history.ToByteArray());
        // Only the newest 20 history entries per city are kept; the oldest are dropped
        // first.
        if (siegeHistory.Count > 20)
            siegeHistory.RemoveRange(0, siegeHistory.Count - 20);
        var rolesChanged = new Dictionary<long, RoleState>();
        // Only loaded participants gain honor (their score) and valor (their kills). Only they
        // receive mail.
        foreach (var participant in run.Players.Values.Where(p => p.Loaded))
        {
            var roleState = LoadRole(participant.Id);
            roleState.Honor += participant.Score;
            roleState.Valor += participant.Kills;
            rolesChanged[participant.Id] = roleState;
        }
        var recipients = run.Players.Values.Where(p => p.Loaded).ToArray();
        // Recipients' mail is locked while the transaction is built and committed, so queued mail
        // and saved state land together.
        using (await _mail.LockRecipientsAsync(recipients.Select(p => p.Id)))
        {
        var roleTransaction = _accounts.NewTransaction();
        Save(next, roleTransaction);
        foreach (var (changedRole, roleState) in rolesChanged) SaveRole(changedRole, roleState, roleTransaction);
        var awardsByRecipient = new Dictionary<long, List<MailService.Attachment>>();
        foreach (var p in recipients)
        {
            var isWin = p.Guild == winner;
            // Mail template ids come from parameters, with code defaults. A city with no
            // SiegeConfig row requests award group 0.
            var mailId = (int)Param(isWin ? "SiegeWinMailId" : "SiegeLoseMailId", isWin ? 10500 : 10501);
            var awardGroup = _data.Row("SiegeConfig", run.City) is { } config
                ? (int)GameData.Int(config, isWin ? "_iWinPlayerAward" : "_iLosePlayerAward") : 0;
            var awards = SiegeMailAwards(awardGroup);
            awardsByRecipient[p.Id] = awards;
            // The dedupe key combines the run key and the role id, giving one settlement mail per
            // role per run.
            _mail.QueueTemplateLocked(p.Id, "siege:" + key + ":" + p.Id, mailId, awards, roleTransaction);
        }
        if (SiegeMailSource(awardsByRecipient, "territory-siege-settle:" + key) is { } mailAward)
            roleTransaction.WithEventEconomy(mailAward);
        await _roles.CommitAsync(roleTransaction, "territory/siege-settle");
        }
        // The copy is published only after the commit returns. If the commit throws, the run stays
        // unsettled in the live state.
        PublishCommitted(next);
        // Each hook call is isolated, so one failing hook is logged and the other roles and hooks
        // still run.
        foreach (var p in recipients)
            foreach (var action in SiegeSettled)
                try { action(p.Id, p.Score, p.Guild == winner); }
                catch (Exception failure) { _log.LogError(failure, "Siege settlement hook failed for role {Role}", p.Id); }
        foreach (var p in recipients)
            try { await _mail.NotifyRecipientAsync(p.Id); }
            catch (Exception notificationFailure) { _log.LogWarning(notificationFailure, "Siege mail notification deferred for role {Role}", p.Id); }
        var activeRoom = _siegeBattles.GetValueOrDefault(key);
        // Every online participant gets refreshed territory data. The result notify goes only to
        // those still attached, loaded and members of an open room.
        await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role is not null && run.Players.ContainsKey(s.Role.Id)), async s =>
        {
            s.TerritoryWars = LoadRole(s.Role!.Id);
            if (activeRoom is null || activeRoom.Room.Closed || !ReferenceEquals(s.SiegeBattle, activeRoom)
                || !run.Players[s.Role.Id].Loaded || !SiegeMember(s, activeRoom)) return;
            try
            {
                await Send(s, SiegeResultNotify, new SiegeDungeonResultNtf { Result = 0, CityId = run.City, History = history.BattleInfo });
            }
            catch (Exception ex) when (ex is IOException or ObjectDisposedException or System.Net.Sockets.SocketException)
            {
                _log.LogDebug(ex, "Siege result delivery deferred for disconnected role {Role}", s.Role?.Id);
            }
        });
        // Qualification is resynced for participants and for any session whose own guild was the
        // attacker or the defender. Disconnect errors are logged at debug level and not rethrown.
        await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role is not null
            && (run.Players.ContainsKey(s.Role!.Id) || Own(s)?.Id == run.Attack || Own(s)?.Id == run.Defense)), async s =>
        {
            try { await SyncSiegeAsync(s); }
            catch (Exception ex) when (ex is IOException or ObjectDisposedException or System.Net.Sockets.SocketException)
            {
                _log.LogDebug(ex, "Siege qualification delivery deferred for disconnected role {Role}", s.Role?.Id);
            }
        });
        await PublishAsync();
        await PublishSiegeIfChangedAsync();
    }

    internal async Task SettleSiegeForTestAsync(string key, long winner)
    {
        // The fixture settles under the same gate and staging as a crystal kill, then flushes
        // activity after the gate is released.
        using (var reservation = await EnterGateAsync("territory/siege fixture settlement", includeParticipants: true))
        using (var stage = StageState())
            await SiegeSettleAsync(key, winner);
        await FlushActivityAsync();
    }

    List<MailService.Attachment> SiegeMailAwards(int groupId)
    {
        // The reward group must exist with a type of 0. The value is read from the current
        // play-book column and falls back to the default column when that is 0.
        if (_data.Row("MultiverseGroupConfig", groupId) is not { } group || GameData.Int(group, "_itype") != 0)
            throw new InvalidOperationException($"Siege reward group {groupId} is unavailable");
        long reward = GameData.Int(group, $"_iValue_{_clock.PlayBook}");
        if (reward == 0) reward = GameData.Int(group, "_iValue_default");
        if (_data.Row("AwardConfig", reward) is not { } awardRow)
            throw new InvalidOperationException($"Siege reward {reward} is unavailable");
        // An award row can be an array, in which case its first element is used, or a single
        // object.
        var entry = awardRow.ValueKind == JsonValueKind.Array ? awardRow[0] : awardRow;
        if (!entry.TryGetProperty("_kAward", out var awards) || awards.ValueKind != JsonValueKind.Array)
            throw new InvalidOperationException($"Siege reward {reward} is unavailable");
        // Entries with fewer than two elements are skipped. Non-numeric fields become 0, and a
        // missing third element gives a count of 0, so [a, b] becomes Attachment(a, b, 0).
        return awards.EnumerateArray().Where(a => a.ValueKind == JsonValueKind.Array && a.GetArrayLength() >= 2)
            .Select(a => new MailService.Attachment((int)GameData.Number(a[0]).GetValueOrDefault(), (int)GameData.Number(a[1]).GetValueOrDefault(), a.GetArrayLength() > 2 ? (int)GameData.Number(a[2]).GetValueOrDefault() : 0)).ToList();
    }

    /// <summary>
    /// The participant's counters appear both in the fixed total fields and under extra-data keys.
    /// Two of those keys are sent empty.
    /// </summary>
    static RoleStatisticsInfo SiegeRoleStatistics(Participant p) => new()
    {
        BaseInfo = new StatisticsRoleBaseInfo { Id = p.Id, Area = 1, Name = p.Name, Job = p.Job, GuildId = p.Guild, RewardData = new StatisticsAwardCheckData { PlayerLevel = p.Level, Job = p.Job } },
        TotalDamage = p.Damage, TotalBeDamage = p.Taken, TotalCure = p.Healed, Totalscore = p.Score,
        ExtraData = { [1001001] = new ExtraValueData { LongValue = p.Damage },
            [1001002] = new ExtraValueData { LongValue = p.Taken }, [1001003] = new ExtraValueData { LongValue = p.Healed },
            [1001004] = new ExtraValueData { LongValue = p.Kills }, [1001005] = new ExtraValueData { LongValue = p.Assists },
        [1021001] = new ExtraValueData { LongValue = p.CityDamage },
            [1021002] = new ExtraValueData { LongValue = p.MachineKills },
            [1021003] = new ExtraValueData { LongValue = p.MachineDamage },
            [1021004] = new ExtraValueData { LongValue = p.DefenseValue }, [1021006] = new ExtraValueData(),
            [1021007] = new ExtraValueData { LongValue = p.Score }, [1021008] = new ExtraValueData() }
    };

    /// <summary>
    /// Only active room members whose role is in the list and who are battle participants receive
    /// their own statistics.
    /// </summary>
    Task SiegePlayerStatisticsAsync(SiegeRun battle, IEnumerable<long> roles) => RoleFanout.EachAsync(
        battle.Room.ActiveMembers.Select(m => m.Session).Where(s => s.Role is { } a && roles.Contains(a.Id)
            && battle.State.Players.ContainsKey(a.Id)),
        s => Send(s, 30123, new DungeonPlayerStatisticsNtf { PlayerId = s.Role!.Id, StatisticsInfo = SiegeRoleStatistics(battle.State.Players[s.Role!.Id]) }));

    DungeonStatisticsInfoWithDungeon SiegeStatistics(SiegeRunState run)
    {
        // Every participant is included, loaded or not. Guild names and icons come from the stored
        // snapshots, and a missing icon is replaced with an empty one.
        var scene = new SceneStatisticsInfo { SceneId = run.StatisticsId, DungeonId = (int)SiegeScene };
        foreach (var p in run.Players.Values) scene.RoleStatistics[p.Id] = SiegeRoleStatistics(p);
        foreach (var (guildId, bytes) in new[] { (run.Attack, run.AttackSnapshot), (run.Defense, run.DefenseSnapshot) })
        {
            var snapshot = GuildSnapInfo.Parser.ParseFrom(bytes);
            scene.GuildStatistics[guildId] = new GuildStatisticsInfo { GuildId = guildId, GuildName = snapshot.Name,
                GuildIcon = snapshot.Icon?.Clone() ?? new GuildHeadIcon() };
        }
        // The time is SettledAt for settled runs, otherwise the current time, converted to
        // milliseconds.
        return new DungeonStatisticsInfoWithDungeon { StatisticsId = run.StatisticsId, DungeonId = (int)SiegeScene,
            StatisticsTime = (run.Settled ? run.SettledAt : _clock.Now) * MsPerSecond,
            SceneStatistics = { [run.StatisticsId] = scene } };
    }

    /// <summary>
    /// Returns true when the message id was handled here and false so another handler can try.
    /// Statistics lookups work from saved runs. The other ids need the session's current battle and
    /// membership.
    /// </summary>
    public async Task<bool> SiegeSharedAsync(GameSession s, uint id, ReadOnlyMemory<byte> body)
    {
        if (s.Role is null) return false;
        if (id == 30114)
        {
            var req = DungeonStatisticsInfoWithDungeonReq.Parser.ParseFrom(body.Span);
            // If no run matches, the message is left unhandled.
            var saved = state.SiegeRuns.Values.Where(r => req.StaisticsIds.Contains(r.StatisticsId)).ToArray();
            if (saved.Length == 0) return false;
            var resp = new DungeonStatisticsInfoWithDungeonResp();
            // The request is rejected when it has more than 20 ids, when any requested id lacks a
            // run, or when the caller did not play in one of the runs. For ids [5, 5, 6] with both
            // runs found, 2 equals 2 and the request passes.
            if (req.StaisticsIds.Count > 20 || saved.Length != req.StaisticsIds.Distinct().Count() || saved.Any(r => !r.Players.ContainsKey(s.Role.Id))) resp.Result = 1204;
            else resp.DungeonStatistics.AddRange(saved.Select(SiegeStatistics));
            await Send(s, id, resp);
            return true;
        }
        var b = s.SiegeBattle; if (b is null) return false;
        // This id is accepted without any reply.
        if (id == 30106) return true;
        if (!SiegeMember(s, b)) return false;
        var report = SiegeStatistics(b.State);
        // The same report is sent whole, repackaged with the same fields, or flattened into a
        // per-role list keyed by the statistics id.
        if (id == 30117) await Send(s, id, new GetDungeonStatisticsInDungeonResp { DungeonStatistics = report });
        else if (id == 30116) { var r = new DungeonStatisticsModuleRsp { StatisticsId = report.StatisticsId, DungeonId = report.DungeonId, StatisticsTime = report.StatisticsTime };
            r.SceneStatistics.Add(report.SceneStatistics); await Send(s, id, r); }
        else if (id == 30110)
        {
            var r = new DungeonStatisticsRes(); var scene = new DungeonStatisticsInfo { DungeonMapId = SiegeScene };
            foreach (var p in b.State.Players.Values) scene.DungeonRolesInfo.Add(new DungeonRoleInfo { RoleBase = new ObjScoreBaseInfo { Id = p.Id, Name = p.Name, Job = p.Job, Area = 1 }, TotalDamage = p.Damage, TotalBeDamage = p.Taken, TotalCure = p.Healed, Totalscore = p.Score });
            r.DungeonRolesInfo[b.State.StatisticsId] = scene; await Send(s, id, r);
        }
        else return false;
        return true;
    }

    GlobalObjectData SiegeGlobalEntry(int point, MonsterUnit unit) => new()
    {
        GlobalObjId = unit.Uid, ConfigId = unit.Template.NpcId,
        Pos = new Vec3 { X = unit.X, Y = unit.Y, Z = unit.Z },
        Camp = NPCConfig.Get(_data, unit.Template.NpcId)?.Camp ?? 0L,
        Hp = unit.Dead ? 0 : Math.Max(0, unit.Hp), MaxHp = unit.Template.MaxHp, DungeonPointId = point
    };

    /// <summary>
    /// Only NPCs whose config flag is exactly 1 are broadcast as global objects.
    /// </summary>
    bool SiegeGlobal(MonsterUnit unit) => NPCConfig.Get(_data, unit.Template.NpcId)?.NeedNotifyGlobalData == 1L;

    /// <summary>
    /// A session counts as loaded when it is attached to this battle, sits in the room's instance
    /// and is not loading a scene.
    /// </summary>
    static IEnumerable<GameSession> SiegeLoadedMembers(SiegeRun battle) => battle.Room.ActiveMembers.Select(m => m.Session)
        .Where(s => ReferenceEquals(s.SiegeBattle, battle) && s.InstanceId == battle.Room.Id && !s.SceneLoading);

    Task SendSiegeObjectsAsync(GameSession s, SiegeRun battle)
    {
        var message = new GlobalObjectDataNotify();
        foreach (var (point, unit) in battle.Objects)
            if (!unit.Dead && SiegeGlobal(unit)) message.GlobalDatas[unit.Uid] = SiegeGlobalEntry(point, unit);
        // No message is sent when no live flagged objects remain.
        return message.GlobalDatas.Count == 0 ? Task.CompletedTask : Send(s, GlobalObjectNotify, message);
    }
}
