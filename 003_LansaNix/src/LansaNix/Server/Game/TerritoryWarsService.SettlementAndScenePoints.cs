/*
 * Settles a territory battle, answers in-battle and cross-battle statistics requests, builds the
 * guild war-hall donation ranks, and keeps scene points and their prop actors in sync with
 * clients. SettleAsync chooses a winner and builds pending rewards on a copy of the state. It
 * commits battle state, role changes and an optional economy event in one account transaction,
 * then publishes the state and pushes results to online sessions. Scene points come from the
 * battle's stored set, or from a default stronghold layout when that set is empty. Spawning adds
 * prop units to the room and then announces only the new ones to loaded members.
 */
using System.Collections.Concurrent;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    /// <summary>
    /// Settles at most once per battle key. Winner rule: from round 2 on, the incumbent keeps the
    /// zone. Otherwise the highest positive score wins, a tie goes to the incumbent, and then to
    /// the lowest guild key. Example: scores {5:10, 7:10} with incumbent 7 gives 7. With no
    /// positive score the winner is 0, unless the incumbent is listed in Guilds.
    /// </summary>
    async Task SettleAsync(int key)
    {
        if (state.Battles[key].Settled) return;
        // All changes go onto this copy, and PublishCommitted runs only after CommitAsync has
        // returned.
        var next = Copy(state);
        var r = next.Battles[key];
        // The incumbent is taken as the owner of the first point.
        long incumbent = r.Points[0].Owner;
        long winner = r.Round >= 2
            ? incumbent
            : r.Scores.Where(x => x.Value > 0).OrderByDescending(x => x.Value).ThenByDescending(x => x.Key == incumbent).ThenBy(x => x.Key)
                .Select(x => x.Key).FirstOrDefault();
        if (winner == 0 && r.Guilds.Contains(incumbent)) winner = incumbent;
        r.Winner = winner;
        r.Settled = true;
        AssignTerritoryOwner(next, r.Zone, winner);
        var result = new DungeonResultInfo
        {
            FirstResultType = 1,
            SecondResultType = 1,
            Result = winner != 0 ? 1 : 0,
            WinEntityId = winner,
            StatisticsId = r.StatisticsId,
            DungeonId = (int)r.Scene,
            StatisticsTime = r.End * MsPerSecond,
            DungeonStartTimestamp = r.Start * MsPerSecond
        };
        result.SceneStatistics[r.StatisticsId] = Statistics(r);
        r.Result = result.ToByteArray();
        // The zone's result list is created on first use.
        if (!next.Results.TryGetValue(r.Zone, out var zoneResults)) next.Results[r.Zone] = zoneResults = [];
        zoneResults.Add(r.Result);
        // Only the newest 20 results per zone are kept; the oldest are dropped from
        // the front.
        if (zoneResults.Count > 20) zoneResults.RemoveRange(0, zoneResults.Count - 20);
        var roleChanges = new Dictionary<long, RoleState>();
        int rank = 0;
        // Ranks loaded players by score, then damage, both descending, then by id. The rank is
        // incremented before the paid check, so a skipped player still uses up a rank.
        foreach (var p in r.Players.Values.Where(p => p.Loaded).OrderByDescending(p => p.Score).ThenByDescending(p => p.Damage).ThenBy(p => p.Id))
        {
            rank++;
            var role = LoadRole(p.Id);
            // The epoch:round:zone key makes settlement per role one-shot: a role already paid or
            // pending for it gets no honor, valor or grants again.
            string roleKey = $"{_clock.Epoch}:{r.Round}:{r.Zone}";
            if (role.Paid.Contains(roleKey) || role.Pending.ContainsKey(roleKey)) continue;
            role.Honor += p.Score;
            role.Valor += p.Kills;
            // Online players use their live session. Offline players get a detached session built
            // from stored role and progress, so award rolls can still run.
            var s = _sessions.All().FirstOrDefault(s => s.Role?.Id == p.Id) ?? new GameSession(null, null) { Role = _roles.Get(p.Id), Progress = _roles.LoadProgress(p.Id) };
            var grants = new List<Grant>();
            // If the role cannot be loaded, an empty grant list is still recorded as pending, and
            // honor and valor are still added.
            if (s.Role != null)
            {
                AddAward(grants, Param(p.Guild == winner ? "TerritoryStrongHoldOccupyAuctionAward" : "TerritoryStrongHoldJoinAuctionAward", 1001006), s);
                AddRankAward(grants, "SiegeSettlementPrimaryAward", rank, s);
                // The senior rank award applies only to the winning guild and only from round 2.
                if (p.Guild == winner && r.Round >= 2) AddRankAward(grants, "SiegeSettlementSeniorAward", rank, s);
            }
            // Merges grants with the same entry and bind by summing counts. Example: (100,3,0) and
            // (100,2,0) become (100,5,0).
            role.Pending[roleKey] = grants.GroupBy(x => (x.Entry, x.Bind)).Select(g => new Grant(g.Key.Entry, g.Sum(x => x.Count), g.Key.Bind)).ToList();
            roleChanges[p.Id] = role;
        }
        // Battle state, every changed role and the economy event share this single transaction.
        var rolePlan = _accounts.NewTransaction();
        Save(next, rolePlan);
        foreach (var (id, role) in roleChanges) SaveRole(id, role, rolePlan);
        string settlementKey = $"{_clock.Epoch}:{r.Round}:{r.Zone}";
        // Every role in roleChanges had Pending set under this same key, so the lookup finds an
        // entry for each one.
        var settlement = roleChanges.ToDictionary(pair => pair.Key, pair => pair.Value.Pending[settlementKey]);
        var settlementEconomy = PendingSource(settlement, "battle-settle", $"territory-battle-settle:{next.Epoch}:{r.Round}:{r.Zone}");
        // PendingSource can return null, and then the commit carries no economy event.
        if (settlementEconomy != null) rolePlan.WithEventEconomy(settlementEconomy);
        await _roles.CommitAsync(rolePlan, "territory/settle");
        PublishCommitted(next);
        // Refreshes the cached territory data on sessions that are online for changed roles.
        await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role != null && roleChanges.ContainsKey(s.Role.Id)), s =>
        {
            if (s.Role is { } role && roleChanges.TryGetValue(role.Id, out var updated)) s.TerritoryWars = updated;
            return Task.CompletedTask;
        });
        // Delivers to every online participant, loaded or not. Disconnect-type exceptions are
        // logged and swallowed; any other exception propagates.
        await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role != null && r.Players.ContainsKey(s.Role.Id)), async s =>
        {
            try
            {
                await DeliverAsync(s);
                await SyncSiegeAsync(s);
                await Send(s, ResultNotify, new TerritoryWarsDungeonResultNotify { CommonResultInfo = result });
                // The base-info refresh goes only to sessions still attached to this battle key.
                if (s.TerritoryBattle is { } b && b.Key == key) await Send(s, 30401u, BaseInfo(b));
            }
            catch (Exception ex) when (ex is System.IO.IOException or ObjectDisposedException or System.Net.Sockets.SocketException)
            {
                _log.LogDebug(ex, "Territory settlement delivery deferred for disconnected role {Role}", s.Role?.Id);
            }
        });
        // Settled callbacks fire for every loaded player, including those skipped as already paid.
        foreach (var p in r.Players.Values.Where(p => p.Loaded)) foreach (var action in BattleSettled) action(p.Id, r.Round);
        // Platform and war-machine teardown is posted to the loop and not awaited here.
        var room = _battles.GetValueOrDefault(key);
        if (room != null)
            _loop.PostLegacy(async () =>
            {
                await EndPlatformsAsync(room);
                await EndWarMachinesAsync(room.Room);
            }, nameof(SettleAsync));
        await PublishAsync();
    }
    /// <summary>
    /// Uses the first table row whose _kRank range contains the rank and whose _kMultiverseArray
    /// lists the current PlayBook. A row without a filter passes that filter, and a null bound does
    /// not exclude, since a lifted comparison with null is false. Example: _kRank [1,3] matches
    /// rank 2 but not rank 4.
    /// </summary>
    void AddRankAward(List<Grant> grants, string table, int rank, GameSession s)
    {
        foreach (var row in _data.Table(table).Values)
        {
            if (row.TryGetProperty("_kRank", out var range) && range.ValueKind == System.Text.Json.JsonValueKind.Array && range.GetArrayLength() >= 2 && (rank < GameData.Number(range[0]) || rank > GameData.Number(range[1]))) continue;
            if (row.TryGetProperty("_kMultiverseArray", out var values) && values.ValueKind == System.Text.Json.JsonValueKind.Array && values.GetArrayLength() > 0 && !values.EnumerateArray().Any(v => GameData.Number(v) == _clock.PlayBook))
                continue;
            AddAward(grants, GameData.Int(row, "_iAwardGroupID"), s);
            return;
        }
    }
    /// <summary>
    /// The group can be redirected per PlayBook through MultiverseGroupConfig, falling back to the
    /// default column when that value is 0. If no AwardConfig row exists, nothing is added and no
    /// roll happens.
    /// </summary>
    void AddAward(List<Grant> grants, long group, GameSession s)
    {
        long id = group;
        if (_data.Row("MultiverseGroupConfig", group) is { } multiverse)
        {
            id = GameData.Int(multiverse, $"_iValue_{_clock.PlayBook}");
            if (id == 0) id = GameData.Int(multiverse, "_iValue_default");
        }
        if (_data.Row("AwardConfig", id) is not { } selected) return;
        // An array-shaped config uses its first element.
        var row = selected.ValueKind == System.Text.Json.JsonValueKind.Array ? selected[0] : selected;
        if (row.TryGetProperty("_kAward", out var entries) && entries.ValueKind == System.Text.Json.JsonValueKind.Array)
            foreach (var entry in entries.EnumerateArray())
                if (entry.ValueKind == System.Text.Json.JsonValueKind.Array && entry.GetArrayLength() >= 2 && (GameData.Number(entry[1]) ?? 0) > 0)
                    grants.Add(new Grant((int)(GameData.Number(entry[0]) ?? 0), (int)(GameData.Number(entry[1]) ?? 0), entry.GetArrayLength() > 2 ? (int)(GameData.Number(entry[2]) ?? 0) : 0));
        grants.AddRange(_rewards.RollAwardBound(id, s).Select(g => new Grant(g.Item, g.Count, g.Bind)));
    }
    /// <summary>
    /// Returns true when the message id was handled. Only 30114 works outside a battle; the other
    /// ids need the session to be in a territory battle.
    /// </summary>
    public async Task<bool> SharedAsync(GameSession s, uint id, ReadOnlyMemory<byte> body)
    {
        if (s.Role == null) return false;
        if (id == 30114)
        {
            var req = DungeonStatisticsInfoWithDungeonReq.Parser.ParseFrom(body.Span);
            var targets = state.Battles.Values.Where(r => req.StaisticsIds.Contains(r.StatisticsId)).ToArray();
            // When no battle matches any requested id, the message is left unhandled rather than
            // answered.
            if (targets.Length == 0) return false;
            var resp = new DungeonStatisticsInfoWithDungeonResp();
            // Answers 1204 when more than 20 ids are requested, when the number of matched battles
            // differs from the number of distinct ids, or when the caller did not take part in
            // each matched battle.
            if (req.StaisticsIds.Count > 20 || targets.Length != req.StaisticsIds.Distinct().Count() ||
                targets.Any(r => !r.Players.ContainsKey(s.Role.Id))) resp.Result = 1204;
            else resp.DungeonStatistics.AddRange(targets.Select(StatisticsReport));
            await Send(s, id, resp);
            return true;
        }
        if (s.TerritoryBattle is not { } b) return false;
        // 30106 is accepted without any reply.
        if (id == 30106) return true;
        if (id == 30117)
        {
            await Send(s, id, new GetDungeonStatisticsInDungeonResp { DungeonStatistics = StatisticsReport(b.State) });
            return true;
        }
        if (id == 30116)
        {
            var report = StatisticsReport(b.State);
            var resp = new DungeonStatisticsModuleRsp { StatisticsId = report.StatisticsId, DungeonId = report.DungeonId, StatisticsTime = report.StatisticsTime };
            resp.SceneStatistics.Add(report.SceneStatistics);
            await Send(s, id, resp);
            return true;
        }
        if (id == 30110)
        {
            var reply = new DungeonStatisticsRes();
            var info = new DungeonStatisticsInfo { DungeonMapId = b.State.Scene };
            foreach (var p in b.State.Players.Values) info.DungeonRolesInfo.Add(new DungeonRoleInfo { RoleBase = new ObjScoreBaseInfo { Id = p.Id, Name = p.Name, Job = p.Job, Area = 1 }, TotalDamage = p.Damage, TotalBeDamage = p.Taken, TotalCure = p.Healed, Totalscore = p.Score });
            reply.DungeonRolesInfo[b.State.StatisticsId] = info;
            await Send(s, id, reply);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Replies 6001 when the session has no guild. Otherwise it sends week, month and season
    /// donation ranks, each counted from its own start second.
    /// </summary>
    async Task WarHallAsync(GameSession s)
    {
        var guild = Own(s);
        if (guild == null) { await Send(s, WarHall, new TerritoryWarsWarHallGetInfoResp { Result = 6001 }); return; }
        var now = DateTimeOffset.FromUnixTimeSeconds(_clock.Now).UtcDateTime;
        // ((DayOfWeek + 6) % 7) is the number of days since Monday in UTC. Example: Wednesday (3)
        // goes back 2 days, and Sunday (0) goes back 6.
        long weekStart = new DateTimeOffset(now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7)),
            TimeSpan.Zero).ToUnixTimeSeconds();
        long monthStart = new DateTimeOffset(new DateTime(now.Year, now.Month, 1),
            TimeSpan.Zero).ToUnixTimeSeconds();
        TerritoryWarsWarHallDonateRankGroup Group(long start)
        {
            var group = new TerritoryWarsWarHallDonateRankGroup();
            foreach (var m in guild.Members.Values)
            {
                var role = LoadRole(m.RoleId);
                // Sums donations whose key is at or after the window start.
                long donated = role.Donations.Where(x => x.Key >= start).Sum(x => x.Value);
                // Members with no donation in the window are left out of the group.
                if (donated > 0) group.Entries.Add(new TerritoryWarsWarHallDonateRankEntry { PlayerId = m.RoleId, GuildPosition = m.Official, DonateCount = donated });
            }
            // ORDER BY donatecount DESC, roleid: an equal total is a tie, and
            // the role id is its deterministic secondary order.
            var ordered = group.Entries.OrderByDescending(x => x.DonateCount).ThenBy(x => x.PlayerId).ToArray();
            group.Entries.Clear();
            group.Entries.AddRange(ordered);
            return group;
        }
        await Send(s, WarHall, new TerritoryWarsWarHallGetInfoResp
        {
            WeekRank = Group(weekStart),
            MonthRank = Group(monthStart),
            SeasonRank = Group(_clock.SeasonStart)
        });
    }
    /// <summary>
    /// Only the stronghold scene has defaults, and all of them start UnReady.
    /// </summary>
    static Dictionary<int, ScenePoint> DefaultScenePoints(long scene) => scene is not StrongholdScene ? [] :
        StrongholdGameplayPoints.ToDictionary(p => p.Key, p => new ScenePoint { Id = p.Key, Type = p.Value, Status = (int)EnumGlobalScenePoint.UnReady });
    /// <summary>
    /// Stored points take precedence whenever at least one exists.
    /// </summary>
    static IReadOnlyDictionary<int, ScenePoint> ScenePointsOf(BattleState r) => r.ScenePoints.Count > 0 ? r.ScenePoints : DefaultScenePoints(r.Scene);
    static Romsg.GlobalScenePointDataNotify ScenePointMessage(BattleState r, IReadOnlyCollection<int>? only = null)
    {
        var msg = new Romsg.GlobalScenePointDataNotify();
        // A non-null only set restricts the message to those ids; the points are added in id
        // order.
        foreach (var p in ScenePointsOf(r).Values.Where(p => only == null || only.Contains(p.Id)).OrderBy(p => p.Id))
            msg.GlobalPoints[p.Id] = new GlobalScenePointData { PointId = p.Id, Status = (EnumGlobalScenePoint)p.Status, ReadyTime = p.ReadyTime, BelongGuildId = p.Owner };
        return msg;
    }
    /// <summary>
    /// A member counts as loaded only if its session points to this exact battle object, is in this
    /// room's instance, and is not loading a scene.
    /// </summary>
    static IEnumerable<GameSession> LoadedMembers(Battle b) => b.Room.ActiveMembers.Select(m => m.Session).Where(s => ReferenceEquals(s.TerritoryBattle, b) && s.InstanceId == b.Room.Id && !s.SceneLoading);
    async Task SendScenePointsAsync(GameSession s, Battle b)
    {
        // Nothing is sent, not even object data, when the battle has no scene points.
        if (ScenePointsOf(b.State).Count == 0) return;
        await Send(s, ScenePointNotify, ScenePointMessage(b.State));
        await SendScenePointObjectsAsync(s, b);
    }
    Task SendScenePointObjectsAsync(GameSession s, Battle b, IReadOnlyCollection<int>? only = null)
    {
        var points = ScenePointsOf(b.State);
        var objects = new GlobalObjectDataNotify();
        foreach (var (pointId, unit) in b.ScenePointActors)
        {
            if (only != null && !only.Contains(pointId)) continue;
            if (!points.TryGetValue(pointId, out var point)) continue;
            // Objects are always reported at full hp; without a template the max is 1.
            long max = unit.Template?.MaxHp ?? 1;
            objects.GlobalDatas[unit.Uid] = new GlobalObjectData
            {
                GlobalObjId = unit.Uid, ConfigId = ScenePointNpc,
                Pos = new Vec3 { X = unit.X, Y = unit.Y, Z = unit.Z },
                Hp = max, MaxHp = max, DungeonPointId = pointId, BelongGuild = point.Owner
            };
        }
        // An empty object set produces no message.
        return objects.GlobalDatas.Count == 0 ? Task.CompletedTask : Send(s, GlobalObjectNotify, objects);
    }
    async Task SpawnScenePointsAsync(Battle b)
    {
        // Does nothing for a closed room, a settled battle or an unknown map.
        if (b.Room.Closed || b.State.Settled || _maps.Map(b.State.Scene) is not { } map) return;
        var added = new List<int>();
        foreach (int pointId in ScenePointsOf(b.State).Keys.Order())
        {
            // Points that already have an actor, or that have no spawn on the map, are skipped, so
            // calling this again only fills gaps.
            if (b.ScenePointActors.ContainsKey(pointId) || !map.Points.TryGetValue(pointId, out MapPoint spawn)) continue;
            var unit = new ScenePointUnit
            {
                Uid = ScenePointUidBase | Interlocked.Increment(ref _scenePointSerial),
                SceneEntry = b.Room.SceneEntry, InstanceId = b.Room.Id,
                X = spawn.X, Y = spawn.Y, Z = spawn.Z, Face = spawn.Face,
                PointId = pointId, Template = _monsters.Template(ScenePointNpc),
                BornMs = MonsterService.NowMs
            };
            // A failed add ends the whole spawn pass.
            if (!await _instances.AddPropAsync(b.Room, unit)) return;
            b.ScenePointActors[pointId] = unit; added.Add(pointId);
        }
        // Clients receive object data only for the points added in this pass.
        if (added.Count > 0)
            await RoleFanout.EachAsync(LoadedMembers(b), s => SendScenePointObjectsAsync(s, b, added));
    }
}
