/*
 * Awards Battle Merit points for battle events, lets players claim rank rewards, mails
 * end-of-season standings rewards, and admits sessions to territory battles or queues them. Shared
 * territory state is changed only between EnterGateAsync and StageState, and each finally block
 * disposes the staged state, releases _gate and then drops the reservation. Per-role changes work
 * on a copy of the session's territory data. ApplyAwardAsync persists that copy in the same
 * transaction as the award, and the committed callback publishes it to the session. Season epochs
 * are queued first, and SettleGlorySeasonsAsync later mails them outside the gate and retries on
 * failure.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;
using static Romsg.CmdEnum;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    /// <summary>
    /// The role and attachment are captured before awaiting the gate so they can be checked again
    /// under the character lock. If the session switched role or attachment while waiting, nothing
    /// is awarded.
    /// </summary>
    private async Task AwardGloryAsync(GameSession s, GloryKind kind,
        long other, long basePoints, long? powerDifference = null)
    {
        if (s.Role is not { } role) return;
        Ownership.AttachmentLease? attachment = s.Attachment;
        bool sync = false;
        using var reservation = await EnterGateAsync("territory/battle glory", s);
        using var stagedTerritoryState = StageState();
        try
        {
            using (await CharacterService.Lock(s))
            {
                if (!ReferenceEquals(s.Role, role)
                    || !ReferenceEquals(s.Attachment, attachment)
                    || s.Progress is null || !_functions.IsOpen(s, 7205)) return;
                // Work on a copy so that a rejected award leaves s.TerritoryWars untouched.
                var next = Copy(s.TerritoryWars ?? LoadRole(role.Id));
                var glory = Glory(next);
                // Repeat counts are kept per kind and opponent: kind 3 against 42 uses key "3:42",
                // and the first such event makes count 1, which GloryRules.Points uses to scale
                // the points.
                string key = $"{(int)kind}:{other}";
                int count = glory.Counts[key] = glory.Counts.GetValueOrDefault(key) + 1;
                long points = BattleGloryRules.Cap(GloryRules.Points(kind,
                    basePoints, count, powerDifference), glory.DayGain,
                    Param("BattleGloryDailyLimit", 0));
                // When the daily cap leaves nothing, the session still takes the copy with the
                // raised count, but nothing is saved here.
                if (points == 0)
                {
                    s.TerritoryWars = next;
                    return;
                }
                glory.Points += points;
                glory.DayGain += points;
                // Rank never drops, even if a smaller rank fits the current points.
                glory.Rank = Math.Max(glory.Rank,
                    GloryRules.RankFor(glory.Points));
                var grants = new List<AwardGrant>
                {
                    new(GloryCurrency, (int)points)
                };
                // The fresh GUID makes each award's source distinct, so repeated events against
                // the same opponent are recorded separately.
                string source = $"battle-glory:{Epoch}:{role.Id}:{kind}:{other}:{Guid.NewGuid():N}";
                bool granted = await _character.ApplyAwardAsync(
                    s, new(0, 0, grants), 0, persist: tx =>
                {
                    SaveRole(role.Id, next, tx);
                    tx.WithEventEconomy(EventEconomy.ForRole(_data, s,
                        "battle-glory", source, [], grants,
                        new { kind = kind.ToString(), other, points = points,
                            rank = glory.Rank }));
                }, stateLockHeld: true, committed: () => s.TerritoryWars = next);
                // A refused grant discards the copy, and no sync or log follows.
                if (!granted) return;
                sync = true;
                LogGloryEarned(_log, role.Id, points, (int)kind, other, glory.Rank);
            }
        }
        finally { stagedTerritoryState.Dispose(); _gate.Release(); reservation?.Dispose(); }
        // The glory sync runs only after the gate and the character lock are released.
        if (sync) await SyncGloryAsync(s);
    }

    [LoggerMessage(Level = LogLevel.Information,
        Message = "Role {Role} earns {Points} Battle Merit (kind {Kind} of {Other}), rank {Rank}")]
    private static partial void LogGloryEarned(ILogger logger, long role,
        long points, int kind, long other, long rank);

    [LoggerMessage(Level = LogLevel.Warning,
        Message = "Battle Merit rank {Rank} reward unresolved for {Role}: {Reason}")]
    private static partial void LogGloryRewardUnresolved(ILogger logger,
        int rank, long role, string reason);

    /// <summary>
    /// Rejects an empty request, or one naming more levels than there are ranks, with 82. Otherwise
    /// it claims each level in ascending order under the character lock and records a code per
    /// level. The overall Result is the first non-zero code. The sync and the reply are sent in
    /// every case.
    /// </summary>
    private async Task GloryRewardAsync(GameSession s, BattleGloryRankRewardReq req)
    {
        var response = new BattleGloryRankRewardResp();
        if (req.RankReward.Count == 0 || req.RankReward.Count > GloryRules.Ranks.Count)
            response.Result = 82;
        else
        {
            using (await CharacterService.Lock(s))
            {
                foreach (int level in req.RankReward.Keys.Order())
                {
                    int code = await ClaimGloryRankAsync(s, level);
                    response.ReceiveResult[level] = code;
                    if (code != 0 && response.Result == 0) response.Result = code;
                }
            }
        }
        await SyncGloryAsync(s);
        await Send(s, GloryRankReward, response);
    }

    /// <summary>
    /// Expects the caller to hold the character lock, because the award is applied with
    /// stateLockHeld set. Returns 0 on success, 24 for a missing role or progress or a refused
    /// grant, or the code from ClaimError.
    /// </summary>
    private async Task<int> ClaimGloryRankAsync(GameSession s, int level)
    {
        if (s.Role is not { } role || s.Progress is null) return 24;
        var next = Copy(s.TerritoryWars ?? LoadRole(role.Id));
        var glory = Glory(next);
        int error = GloryRules.ClaimError(level, glory, _functions.IsOpen(s, 7205));
        if (error != 0) return error;
        long group = GloryRules.Ranks.First(d => d.Id == level).NormalRewardGroup;
        // The claim is marked only on the copy, so a resolution failure below leaves the level
        // unclaimed.
        glory.Claimed.Add(level);
        AwardPlan plan;
        try { plan = _awards.Resolve(s, group, _clock.PlayBook); }
        catch (AwardResolutionException ex)
        {
            // No partial award, and the claim is not recorded.
            LogGloryRewardUnresolved(_log, level, role.Id, ex.Message);
            return 2061;
        }
        // Unlike battle awards, this source is fixed per epoch, role and level.
        string source = $"battle-glory-rank:{Epoch}:{role.Id}:{level}";
        bool granted = await _character.ApplyAwardAsync(s, plan, 0, persist: tx =>
        {
            SaveRole(role.Id, next, tx);
            // An economy event is written only when some grant has an entry other than 100 or 101.
            if (plan.Grants.Any(g => g.Entry != 100
                && g.Entry != 101))
                tx.WithEventEconomy(EventEconomy.ForRole(_data, s,
                    "battle-glory-rank", source, [], plan.Grants,
                    new { level, group, awardId = plan.AwardId }));
        }, stateLockHeld: true, committed: () => s.TerritoryWars = next);
        return granted ? 0 : 24;
    }

    /// <summary>
    /// Queues an epoch for settlement. An empty or already queued epoch is ignored, and a new one
    /// is saved at once.
    /// </summary>
    internal async Task QueueGlorySeasonAsync(string epoch)
    {
        using var reservation = await EnterGateAsync("territory/battle merit season");
        using var stagedTerritoryState = StageState();
        try
        {
            if (epoch.Length == 0 || state.GlorySettle.Contains(epoch)) return;
            state.GlorySettle.Add(epoch);
            await SaveAsync(state);
        }
        finally { stagedTerritoryState.Dispose(); _gate.Release(); reservation?.Dispose(); }
    }

    /// <summary>
    /// The _glorySettling flag stops overlapping runs. After a mail failure, further runs are
    /// skipped until 60 clock units have passed.
    /// </summary>
    internal async Task SettleGlorySeasonsAsync()
    {
        if (_glorySettling || state.GlorySettle.Count == 0
            || _clock.Now < _glorySettleRetryAt) return;
        _glorySettling = true;
        try
        {
            // The loop walks a snapshot, so removing settled epochs inside it is fine. Each epoch
            // is removed only after all of its mail went out, and a failure stops the loop with
            // the remaining epochs still queued.
            foreach (string epoch in state.GlorySettle.ToArray())
            {
                if (!await MailGlorySeasonAsync(epoch))
                {
                    _glorySettleRetryAt = _clock.Now + 60;
                    return;
                }
                using var reservation = await EnterGateAsync("territory/battle merit season");
                using var stagedTerritoryState = StageState();
                try
                {
                    if (state.GlorySettle.Remove(epoch)) await SaveAsync(state);
                }
                finally { stagedTerritoryState.Dispose(); _gate.Release(); reservation?.Dispose(); }
            }
        }
        finally { _glorySettling = false; }
    }

    /// <summary>
    /// Places start at 1 after dropping non-positive points, ordered by points descending and then
    /// role id ascending. For points role 7=50, role 3=50 and role 9=80, the places are 9 first, 3
    /// second and 7 third.
    /// </summary>
    internal async Task<IReadOnlyList<(int Place, long Role, long Points)>>
        GloryStandingsAsync(string epoch)
    {
        var rows = await _accounts
            .ReadAsync(new GloryStandingsRead());
        return [.. rows.Select(r => (Role: r.Item1,
                 Points: GloryPointsOf(r.Item2, epoch)))
             .Where(r => r.Points > 0)
             .OrderByDescending(r => r.Points).ThenBy(r => r.Role)
             .Select((r, i) => (i + 1, r.Role, r.Points))];
    }

    private async Task<bool> MailGlorySeasonAsync(string epoch)
    {
        foreach (var row in await GloryStandingsAsync(epoch))
        {
            // An online session is used when there is one. Otherwise a detached session carrying
            // the loaded role and progress is built so AddRankAward can evaluate it.
            var listed = _sessions.All().FirstOrDefault(x => x.Role?.Id == row.Role);
            var s = listed ?? new GameSession(null!, null!) { Role = _roles.Get(row.Role) };
            if (listed is null) s.Progress = _roles.LoadProgress(row.Role);
            if (s.Role is null) continue;
            var grants = new List<Grant>();
            AddRankAward(grants, "SiegeSettlementHonorAward", row.Place, s);
            if (grants.Count == 0) continue;
            // Grants with the same entry and bind merge into one attachment with their counts
            // summed.
            var attachments = grants.GroupBy(g => (g.Entry, g.Bind))
                .Select(g => new MailService.Attachment(g.Key.Entry,
                    g.Sum(x => x.Count), g.Key.Bind)).ToArray();
            try
            {
                // When ownership tracking exists, the whole role is reserved while its mail is
                // sent.
                var reservation = _loop.Owners is null ? null
                    : await _loop.Owners.EnterAsync("territory/battle merit season mail",
                        Ownership.ReservationKey.Role(row.Role, "WholeRole"));
                using (reservation)
                    await _mail.SendTemplateOnceAsync(row.Role, GlorySeasonMail,
                        attachments, $"battle-merit-season:{epoch}:{row.Role}",
                        _ => { }, ownerContext: reservation?.Context,
                        contentParams: [row.Place]);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                LogGlorySeasonMailFailed(_log, ex, epoch, row.Role);
                return false;
            }
        }
        return true;
    }

    [LoggerMessage(Level = LogLevel.Error, Message =
        "Battle Merit season {Epoch} mail to role {Role} failed")]
    private static partial void LogGlorySeasonMailFailed(
        ILogger logger, Exception error, string epoch, long role);

    /// <summary>
    /// Round 2, zone 15 gives 215. Keys stay distinct only while zone ids are below 100.
    /// </summary>
    private static int BattleKey(int round, int zone) => round * 100 + zone;

    private TerritoryWarsClock.Stage WarStage(int round) =>
        _clock.RoundStage(round, [round == 2 ? 10
            : round == 1 ? 6 : 14]);

    /// <summary>
    /// Round 1 uses zones of _iType 3, round 2 uses type 2, and other rounds use type 1.
    /// </summary>
    private IEnumerable<int> BattleZones(int round) => Zones
        .Where(z => GameData.Int(z, "_iType") == (round == 1 ? 3
            : round == 2 ? 2 : 1))
        .Select(z => (int)Id(z));

    /// <summary>
    /// Returns false only when the scene is not a territory zone and no territory parameter is
    /// given, leaving the request to other handlers. Every other path answers on 30400 and returns
    /// true.
    /// </summary>
    public async Task<bool> EnterAsync(GameSession s, EnterDungeonReq req)
    {
        var row = Zones.FirstOrDefault(z => GameData.Int(z, "_iDungeonID") == req.SceneEntry);
        if (row.ValueKind == JsonValueKind.Undefined && req.Param?.Territory is null)
            return false;
        using var reservation = await EnterGateAsync("territory/battle entry", s);
        using var stagedTerritoryState = StageState();
        try
        {
            await ReconcileLockedAsync();
            // With no matching row the zone is 0, which EntryError turns into 6035.
            int zone = row.ValueKind == JsonValueKind.Undefined ? 0 : (int)Id(row);
            int error = EntryError(s, zone);
            if (error != 0)
            {
                await Send(s, 30400, new EnterDungeonRsp { Result = error });
                return true;
            }
            var param = req.Param?.Territory;
            // A requested StateId must name the zone itself or its parent.
            if (param is not null && param.StateId > 0 && param.StateId != zone
                && param.StateId != Parent(zone))
            {
                await Send(s, 30400, new EnterDungeonRsp { Result = 6035 });
                return true;
            }
            var active = s.TerritoryBattle;
            // Re-entering the battle already joined just succeeds with an empty result.
            if (active is not null && active.State.Zone == zone)
            {
                await Send(s, 30400, new EnterDungeonRsp());
                return true;
            }
            if (s.InstanceId != 0)
            {
                await Send(s, 30400, new EnterDungeonRsp { Result = 82 });
                return true;
            }
            if (InRoom(zone) >= Capacity(zone))
            {
                // The position is cloned so the queue keeps where the player stood when joining,
                // not where they move later.
                _queue[s] = new QueueEntry
                {
                    Zone = zone,
                    Scene = s.SceneEntry,
                    Position = s.Position.Clone(),
                    Joined = _clock.Now
                };
                await Send(s, 30400, new EnterDungeonRsp());
                await SendQueueAsync(s, _queue[s]);
                return true;
            }
            await AdmitBattleAsync(s, zone, reply: true);
            return true;
        }
        finally { stagedTerritoryState.Dispose(); _gate.Release(); reservation?.Dispose(); }
    }

    /// <summary>
    /// The order of the checks decides which code is returned when several apply.
    /// </summary>
    private int EntryError(GameSession s, int zone)
    {
        var stage = _clock.Current;
        var guild = Own(s);
        if (zone == 0 || !BattleZones(stage.Round).Contains(zone)) return 6035;
        if (stage.Type is not (5 or 6 or 9 or 10
            or 13 or 14)) return 6031;
        if (s.Role is null || s.Progress is null || s.Dead || s.SceneLoading) return 82;
        if (!_functions.IsOpen(s, 72)) return 28;
        if (guild is null) return 6001;
        if (!QualifiedFor(zone).AsSpan().Contains(guild.Id)) return 6071;
        // A battle already settled for this round and zone refuses entry.
        if (state.Battles.GetValueOrDefault(BattleKey(stage.Round, zone))?.Settled == true) return 6031;
        return 0;
    }

    private int Capacity(int zone)
    {
        var z = Zone(zone);
        var dungeon = z.HasValue
            ? _data.Row("DungeonConfig", GameData.Int(z.Value, "_iDungeonID")) : null;
        long capacity = dungeon is null
            ? 0 : GameData.Int(dungeon.Value, "_iRoleLimit");
        // Falls back to 200 when the dungeon row is missing or its _iRoleLimit is not positive.
        return capacity > 0 ? (int)capacity : 200;
    }

    private int InRoom(int zone) =>
        _battles.GetValueOrDefault(BattleKey(_clock.Current.Round, zone))?.Room.ActiveMembers.Count ?? 0;

    /// <summary>
    /// Builds a battle for one round and zone, places its capture points, and gives each qualified
    /// guild a zero score and zero resources.
    /// </summary>
    private BattleState MakeBattle(int round, int zone, long statisticsId)
    {
        var z = Zone(zone)!.Value;
        var stage = WarStage(round);
        long scene = GameData.Int(z, "_iDungeonID");
        var map = _maps.Map(scene);
        var born = _scene.BornPoint(scene)!.Value;
        int crystalPoint = (int)GameData.Int(z, "_iDungeonPointID");
        var walkable = map.Points.Where(p =>
            p.Value.X != 0 || p.Value.Z != 0).OrderBy(p => p.Key).ToArray();
        // The center is the configured crystal point, else editor point 33, else the lowest-keyed
        // non-origin point more than 10 units from the born point. If none fits, the default point
        // at the origin falls through to the check below.
        var center = crystalPoint > 0 && map.Points.TryGetValue(crystalPoint, out var crystal)
            ? crystal
            : map.Points.TryGetValue(33, out var spawn) ? spawn
            : walkable.FirstOrDefault(p =>
                MonsterService.Distance(p.Value.X, p.Value.Z,
                    born.X, born.Z) > 10).Value;
        if (center.X == 0 && center.Z == 0) center = born;
        center = map.Grounded(center);
        // A grounded center that is not walkable falls back to the born point.
        if (!map.IsWalkable(center.X, center.Y, center.Z)) center = born;
        int npc = (int)GameData.Int(z, "_iNPCID");
        if (npc == 0) npc = 4905101;
        var battle = new BattleState
        {
            Zone = zone,
            Round = round,
            Scene = scene,
            StatisticsId = statisticsId,
            Start = stage.StartTime,
            End = stage.EndTime,
            LastTick = _clock.Now,
            Guilds = [.. QualifiedFor(zone, round)],
            ScenePoints = DefaultScenePoints(scene)
        };
        battle.Points[0] = new CapturePoint
        {
            Id = 0,
            Npc = npc,
            EditorPoint = crystalPoint > 0 ? crystalPoint : 33,
            X = center.X,
            Y = center.Y,
            Z = center.Z,
            Owner = OwnerOf(zone),
            Crystal = true
        };
        // Rounds 2 and up add four field points, ids 1 to 4, on editor points 100 to 103.
        if (round >= 2)
            for (int i = 0; i < 4; i++)
            {
                var spot = FieldPosition(map, center, i);
                battle.Points[i + 1] = new CapturePoint
                {
                    Id = i + 1,
                    EditorPoint = 100 + i,
                    X = spot.X,
                    Y = spot.Y,
                    Z = spot.Z
                };
            }
        foreach (long guild in battle.Guilds)
        {
            battle.Scores[guild] = 0;
            battle.Resources[guild] = 0;
        }
        return battle;
    }

    /// <summary>An initial spot around the center, moving inward until the
    /// ground is walkable; falls back to the center itself.</summary>
    private static MapPoint FieldPosition(MapWorld map, MapPoint center, int index)
    {
        // Index 0 faces +X, 1 faces +Z, and so on in 90-degree steps. Distances 8, 6 and 4 are
        // tried in that order.
        double angle = index * Math.PI / 2;
        for (int distance = 8; distance >= 4; distance -= 2)
        {
            var point = map.Grounded(center with
            {
                X = center.X + (float)(Math.Cos(angle) * distance),
                Z = center.Z + (float)(Math.Sin(angle) * distance)
            });
            if (map.IsWalkable(point.X, point.Y, point.Z)) return point;
        }
        return center;
    }

    private async Task SpawnObjectivesAsync(Battle b)
    {
        // The Spawning flag keeps a second call from spawning the same objective while this one
        // awaits.
        if (b.Spawning || b.Room.Closed || b.State.Settled) return;
        b.Spawning = true;
        try
        {
            foreach (var point in b.State.Points.Values.Where(p =>
                p.Crystal && p.RespawnAt <= _clock.Now))
            {
                MonsterUnit? monster = b.Actors.GetValueOrDefault(point.Id);
                if (monster is null || monster.Dead)
                {
                    // A crystal that has just died, with RespawnAt still 0, is first given a
                    // revival time of GVGEmperiumReviveTime, default 30. A later pass after that
                    // time spawns it again.
                    if (monster is not null && monster.Dead && point.RespawnAt == 0)
                    {
                        point.Hp = 0;
                        point.RespawnAt = _clock.Now + Gvg(
                            "GVGEmperiumReviveTime", 30);
                        continue;
                    }
                    monster = await _instances.SpawnAsync(b.Room,
                            point.Npc, point.Position, 10000, 10000)
                        ?? throw new InvalidOperationException(
                            $"Configured territory objective {point.Npc} could not spawn");
                    // A stored positive Hp caps the new monster's health, so damage carries over
                    // when the crystal is respawned while still alive.
                    if (point.Hp > 0) monster.Hp = Math.Min(monster.Hp, point.Hp);
                    point.Hp = monster.Hp;
                    b.Actors[point.Id] = monster;
                    point.RespawnAt = 0;
                }
            }
        }
        finally { b.Spawning = false; }
    }

    /// <summary>
    /// Start is inclusive and End is exclusive.
    /// </summary>
    private bool Active(Battle b) =>
        !b.State.Settled && _clock.Now >= b.State.Start && _clock.Now < b.State.End;
}
