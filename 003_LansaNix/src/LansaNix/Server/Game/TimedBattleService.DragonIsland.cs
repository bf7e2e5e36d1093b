/*
 * Handles a player leaving a timed battle and runs the Dragon Island mode. Leaving enters an
 * ownership scope, removes the player from queues and ready checks, and marks them absent and
 * fallen. It then aborts the match, drops the player from it, or marks it for settlement, which
 * runs only after the scope is released. Tick runs at most once per wall-clock second and posts
 * match transitions onto the loop, mostly inside a reservation scope over the match state and
 * every participant's role. Dragon Island state lives in the match's DragonRun: stage, camp
 * scores, boss damage, pickups and soul carrier. Scoring reads BattleEventPointConfig rows, and
 * changes go out to loaded players as DungeonBaseInfoNotify.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>
    /// LeaveKeys(session) can change while the scope is being acquired, so the keys are read again
    /// after entry; on a mismatch the scope is disposed and the loop retries. Returns null when
    /// there is no owner registry, and the caller's using block accepts that.
    /// </summary>
    private async Task<LegacyOwnerScope?> EnterLeaveAsync(GameSession session)
    {
        if (_loop.Owners is not { } owners) return null;
        while (true)
        {
            var keys = LeaveKeys(session);
            var scope = await owners.EnterAsync("timed battle leave", keys);
            if (keys.SequenceEqual(LeaveKeys(session)))
            {
                if (session.Owner is not null) scope.Context.Pin(session.Owner);
                return scope;
            }
            scope.Dispose();
        }
    }

    public async Task LeaveRoleAsync(GameSession session)
    {
        Match? settle = null;
        // Settlement is only recorded inside the scope and run after the using block ends, so
        // SettleMatchAsync executes without this scope held.
        using (await EnterLeaveAsync(session))
        {
        // The keys are snapshotted because DropQueuedAsync can modify _queue during the loop.
        foreach (var entry in _queue.Keys.ToArray())
        {
            if (!await DropQueuedAsync(entry, p => p == session, manual: false, session)) continue;
            await SendQueueCountAsync(entry);
        }
        if (_preparing.TryGetValue(session, out var prep)) await CancelReadyAsync(prep, manual: false, session);
        // With no live match, only a treasure run is closed and the method returns without
        // touching any match.
        if (!_active.TryGetValue(session, out var match) || match.Settled) { if (_treasure.TryGetValue(session, out var treasureRun)) { treasureRun.Settled = true; _treasure.Remove(session); } return; }
        // The stored participant is refreshed only while the session still has the recorded role
        // and lease, which captures the current name and career for results.
        if (match.Participants[session] is var last && session.Role == last.Role && session.Attachment == last.Lease)
            match.Participants[session] = last with { Name = session.Role.Name, Career = session.Progress?.Career ?? last.Career };
        match.Absent.Add(session);
        match.Fallen.Add(session);
        session.EventFaction = 0;
        if (match.Chicken is { } c)
        {
            c.Players[session].State = RoundRoleStatus.Leave;
            RecordEliminations(match, c);
            _active.Remove(session);
            await ChickenDetachAsync(match, session);
            await DropFollowAsync(match, c, session);
            // Before the Fight stage, the match aborts once fewer than two factions remain among
            // present players. For example, in a 2v2 where both faction 1 players are absent, only
            // faction 2 is left, so it aborts.
            if (c.Stage < ChickenStage.Fight)
            {
                var present = match.Players.Where(p => !match.Absent.Contains(p)).ToArray();
                if (present.Select(p => match.Faction[p]).Distinct().Count() < 2) await AbortMatchAsync(match, session);
            }
            else
            {
                // In the fight stage, one or no remaining faction marks the match for settlement;
                // otherwise only the leaver's team and the HUD are refreshed.
                if (RemainingFactions(match).Count <= 1) settle = match;
                else { await SyncTeamAsync(match, match.Faction[session]); await BroadcastHudAsync(match); }
            }
        }
        else if (match.Loaded.Count == match.Players.Length)
        {
            // A non-chicken match that every player has loaded keeps running without the leaver;
            // any other non-chicken match aborts.
            _active.Remove(session);
            if (RemainingFactions(match).Count <= 1) settle = match;
        }
        else await AbortMatchAsync(match, session);
        if (_treasure.TryGetValue(session, out var treasure)) { treasure.Settled = true; _treasure.Remove(session); }
        }
        if (settle is not null) await QueueFullPatience.RunAsync(() => SettleMatchAsync(settle));
    }

    /// <summary>
    /// Repeat calls do nothing because Settled is set first. Every player is removed from _active,
    /// and every player except the departed one gets a result message.
    /// </summary>
    private async Task AbortMatchAsync(Match match, GameSession? departed)
    {
        if (match.Settled) return;
        match.Settled = true;
        foreach (var player in match.Players) { _active.Remove(player); player.EventFaction = 0; }
        await RoleFanout.EachAsync(match.Players.Where(player => player != departed), async player =>
        {
            if (match.Entry == ChickenEntry) { await player.SendGameAsync(ChickenResult, ChickenSnapshot(match, player, false)); ClearChickenCustom(player); await ChickenDetachAsync(match, player); }
            else await player.SendGameAsync(DragonSettle, new DragonIslandSettleNtf { ResultType = 0 });
            // The player is abandoned from the room if they are in a different instance or the
            // normal leave returns false.
            if (match.Room is not null && (player.InstanceId != match.Room.Id || !await _instances.LeaveAsync(player, match.Chicken is not null))) await _instances.AbandonAsync(match.Room, player);
        });
        if (match.Room is not null) _matches.Remove(match.Room.Id);
    }

    private async Task RunMatchTransitionAsync(Match match, string origin, Func<Task> work)
    {
        // The keys cover the match state and each participant's whole role; Distinct drops
        // repeated role keys.
        var keys = new[] { ReservationKey.Entity("timed_match", MatchKey(match), "state") }
            .Concat(match.Participants.Values.Select(participant => ReservationKey.Role(participant.Id, "WholeRole")))
            .Distinct().ToArray();
        // Without an owner registry the work runs with no scope.
        using var scope = _loop.Owners is { } owners ? await owners.EnterAsync(origin, keys) : null;
        await work();
    }

    public void Tick(GameTime _)
    {
        var now = _time.GetUtcNow().ToUnixTimeSeconds();
        // Ticks in the same second return early, so each branch below is evaluated at most once
        // per second.
        if (now == _lastSecond) return;
        _lastSecond = now;
        // _preparing maps sessions to matches, so one match appears once per player; Distinct
        // posts each match only once. A closed schedule or a player without a role cancels. After
        // the prepare window, the first player not ready fails the check, and if all are ready the
        // match is cancelled.
        foreach (var match in _preparing.Values.Distinct().ToArray())
            if (!_schedule.IsOpen(match.Entry == ChickenEntry ? 114 : 126) || match.Players.Any(p => p.Role is null))
                _loop.PostRuntime(() => RunMatchTransitionAsync(match, "timed match ready timeout", () => CancelReadyAsync(match, manual: false)), nameof(Tick));
            else if (now >= match.Open + DragonPrepareSeconds)
                _loop.PostRuntime(() => RunMatchTransitionAsync(match, "timed match ready timeout", () => { var failed = match.Players.FirstOrDefault(p => !match.Ready.Contains(p)); return failed is null ? CancelReadyAsync(match, manual: false) : FailReadyAsync(match, failed); }), nameof(Tick));
        // Branch order matters. Chicken matches before their deadline get a chicken tick. A
        // non-chicken match not fully loaded 60 seconds after opening aborts, even when it is also
        // past its deadline. Any other match past its deadline settles, and live Dragon matches
        // run their timeline.
        foreach (var match in _matches.Values.Distinct().ToArray())
            if (!match.Settled && match.Chicken is not null && now < match.Deadline)
                _loop.PostRuntime(() => ChickenTickAsync(match), nameof(Tick));
            else if (!match.Settled && match.Chicken is null && match.Loaded.Count < match.Players.Length && now >= match.Open + 60)
                _loop.PostRuntime(() => RunMatchTransitionAsync(match, "timed match entry timeout", () => AbortMatchAsync(match, null)), nameof(Tick));
            else if (!match.Settled && now >= match.Deadline) _loop.PostRuntime(() => SettleMatchAsync(match), nameof(Tick));
            else if (!match.Settled && match.Dragon is not null) _loop.PostRuntime(() => RunMatchTransitionAsync(match, "dragon island timeline", () => DragonTickAsync(match)), nameof(Tick));
        TickOnePiece(now);
    }

    // Dragon Island
    private static bool IsDragon(Match match) => match.Dragon is not null;
    /// <summary>
    /// Camps alternate per block of teamSize indices. With teamSize 3, indices 0–2 give camp 1, 3–5
    /// give camp 2, and 6–8 give camp 1 again.
    /// </summary>
    private static int DragonCamp(int index, int teamSize) => index / teamSize % 2 + 1;
    /// <summary>
    /// Random.Shared.Next(0, 11) returns 0 to 10, so the soul spawns 50 to 60 seconds after
    /// opening.
    /// </summary>
    private DragonRun NewDragonRun(Match match) => new() { SoulAt = match.Open + 50 + Random.Shared.Next(0, 11) };
    /// <summary>
    /// Returns 0 during preparation, 1 until the deadline, and 2 afterwards.
    /// </summary>
    private int DragonStage(Match match, long now) => now < match.Open + DragonPrepareSeconds ? 0 : now < match.Deadline ? 1 : 2;
    private DungeonBaseInfoNotify DragonInfo(Match match)
    {
        var run = match.Dragon!;
        var initData = new DungeonInitData();
        var battle = new DragonIslandBattleInitData { MatchEntryId = DragonEntry };
        foreach (var player in match.Players) battle.Players[match.Participants[player].Id] = new DragonIslandBattlePlayerSlot { PlayerId = match.Participants[player].Id, Faction = match.Faction[player] };
        initData.DragonIslandBattleInitData = battle;
        // Times are seconds converted to milliseconds. In stage 0 the current stage spans open to
        // prep and the next spans prep to end; in stage 1 it spans prep to end with no next stage.
        var prep = (match.Open + DragonPrepareSeconds) * 1000; var end = match.Deadline * 1000;
        var info = new DungeonBaseInfoNotify { DungeonEntry = match.Room!.SceneEntry, DungeonId = match.Room.Id, Stage = run.Stage, InitData = initData, ChangeType = DungeonBaseInfoNotify.Types.eChangeType.All, StageModuleData = new DungeonStageModuleData { MapState = run.Stage == 2 ? 2 : 1, Stage = run.Stage, MapStateStartTime = match.Open * 1000, MapStateEndTime = end, StageStartTime = run.Stage == 0 ? match.Open * 1000 : prep, StageEndTime = run.Stage == 0 ? prep : end, NextStageStartTime = run.Stage == 0 ? prep : 0, NextStageEndTime = run.Stage == 0 ? end : 0 } };
        // Vi64 holds camp/score pairs: 1, score of camp 1, 2, score of camp 2.
        var scores = new DungeonVar { VarId = CampScoreVar }; scores.Vi64.Add([1L, run.CampScore[1], 2L, run.CampScore[2]]); info.Vars.Add(scores);
        // Holds the carrier's participant id, or 0 when nobody carries the soul or the carrier is
        // not a participant.
        var carrier = new DungeonVar { VarId = SoulCarrierVar }; carrier.Vi64.Add(run.SoulCarrier is not null && match.Participants.TryGetValue(run.SoulCarrier, out var holder) ? holder.Id : 0L); info.Vars.Add(carrier);
        return info;
    }
    private Task BroadcastDragonAsync(Match match)
    {
        var info = DragonInfo(match);
        // Only players who loaded, are still active in this match, and are in its room receive the
        // update.
        return RoleFanout.EachAsync(match.Players.Where(p => match.Loaded.Contains(p) && _active.GetValueOrDefault(p) == match && p.InstanceId == match.Room?.Id), p => p.SendGameAsync(DungeonService.BaseInfo, info));
    }
    private async Task DragonLoadedAsync(Match match, GameSession session)
    {
        await session.SendGameAsync(DungeonService.BaseInfo, DragonInfo(match));
        // DragonCampPoints is indexed by faction minus one, so faction 1 uses the first point.
        // Without a map or point the player is not moved.
        if (_worldData.Map(DragonScene)?.Points.TryGetValue(DragonCampPoints[match.Faction[session] - 1], out var start) == true) await _scene.TeleportInMapAsync(session, start);
    }

    /// <summary>
    /// _kScore is read as (type, amount) pairs: type 4 adds to the player's camp and type 2 to the
    /// player. For example, [4,10,2,5] with times 2 adds 20 to the camp and 10 to the player. A
    /// trailing odd element is ignored. Nothing happens for times ≤ 0, a missing row or a player
    /// without a faction.
    /// </summary>
    private void DragonScore(Match match, GameSession player, int row, long times = 1)
    {
        var run = match.Dragon!;
        if (times <= 0 || _data.Row("BattleEventPointConfig", row) is not { } doc || !doc.TryGetProperty("_kScore", out var score) || score.ValueKind != JsonValueKind.Array || !match.Faction.TryGetValue(player, out var faction)) return;
        var seq = score.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray();
        for (var i = 0; i + 1 < seq.Length; i += 2)
            if (seq[i] == 4) run.CampScore[faction] += seq[i + 1] * times;
            else if (seq[i] == 2) run.Score[player] = run.Score.GetValueOrDefault(player) + seq[i + 1] * times;
    }

    private async Task DragonKillAsync(Match match, GameSession killer, GameSession victim)
    {
        var run = match.Dragon!;
        match.Kills[killer] = match.Kills.GetValueOrDefault(killer) + 1;
        // Killing the soul carrier hands the soul to the killer.
        DragonScore(match, killer, ScoreKill); if (run.SoulCarrier == victim) await GiveSoulAsync(match, killer);
        await BroadcastDragonAsync(match); await CountersAsync(match, [killer]);
    }

    private async Task GiveSoulAsync(Match match, GameSession carrier)
    {
        var run = match.Dragon!;
        run.SoulCarrier = carrier;
        DragonScore(match, carrier, ScoreSoul);
        // The buff lasts for the rest of the match in milliseconds, at least 1000. A deadline 30 s
        // away gives 30000, and a passed deadline gives 1000.
        var remaining = (int)Math.Max(1000, (match.Deadline - _time.GetUtcNow().ToUnixTimeSeconds()) * 1000);
        await _buffs.AddAsync(carrier, DragonSoulSkill, remaining, match.Room!.Id);
    }
    private void DragonDealt(GameSession s, LansaNix.Server.Maps.MonsterUnit monster, long damage)
    {
        if (!_active.TryGetValue(s, out var match) || match.Dragon is not { } run || run.Boss != monster || match.Settled || damage <= 0) return;
        var firstStrike = !run.BossStruck;
        if (!run.BossStruck)
        {
            run.BossStruck = true;
            DragonScore(match, s, ScoreBossFirst);
        }

        // The divisors are clamped to at least 1. For example, MaxHp 100000 with 100 points gives
        // 1000 HP per point. With before 1500 and damage 700: 2200/1000 − 1500/1000 = 2 − 1 = 1
        // point.
        var hpPerPoint = Math.Max(1, monster.Template.MaxHp / Math.Max(1, PublicValue("DragonIslandBossPoints")));
        var before = run.BossDamage.GetValueOrDefault(s);
        run.BossDamage[s] = before + damage;
        var delta = (before + damage) / hpPerPoint - before / hpPerPoint;
        DragonScore(match, s, ScoreBossDamage, delta);
        // The broadcast is posted because this method is synchronous. It is sent only on the first
        // strike or when a new point was earned.
        if (firstStrike || delta > 0)
            _loop.PostRuntime(() => BroadcastDragonAsync(match), nameof(DragonDealt));
    }

    private async Task DragonBossKilledAsync(GameSession s, LansaNix.Server.Maps.MonsterUnit monster)
    {
        if (!_active.TryGetValue(s, out var match) || match.Dragon is not { } run || run.Boss != monster || match.Settled) return;
        // Clearing Boss makes later damage or kill events for this monster fail the Boss check
        // above.
        run.Boss = null;
        DragonScore(match, s, ScoreBossLast);
        await BroadcastDragonAsync(match);
    }

    public async Task<bool> TryDragonPickupAsync(GameSession s, CastSkillReq req)
    {
        // False means the request is not a Dragon pickup and is left to the caller; true means it
        // was handled here, even when it is rejected.
        if (!_active.TryGetValue(s, out var match) || match.Dragon is not { } run || !run.Pickups.TryGetValue(req.TargetId, out var pickup) || pickup.Skill != req.SkillId) return false;
        // Result 28 covers a settled match, a stage other than 1, a dead caster or a caster in
        // another instance. Result 804 means the caster is more than 6 units away.
        var result = match.Settled || run.Stage != 1 || s.Dead || s.InstanceId != match.Room?.Id ? 28 : MonsterService.Distance(pickup.Npc, s) <= 6 ? 0 : 804;
        // Removed before the response is sent, so a later request for the same target no longer
        // finds it.
        if (result == 0) run.Pickups.Remove(req.TargetId);
        await s.SendGameAsync(31102, new CastSkillRsp { Result = result });
        if (result != 0) return true;
        await _instances.RemoveMonsterAsync(match.Room!, pickup.Npc);
        if (req.SkillId == DragonSoulSkill) await GiveSoulAsync(match, s);
        else
        {
            // Non-soul pickups add a buff whose second and third AddAsync arguments come from the
            // first two _kLogicData values, the same positions that carry the soul skill id and
            // duration in GiveSoulAsync.
            if (_data.Row("SkillConfig", req.SkillId) is { } skill && skill.TryGetProperty("_kLogicData", out var logic) && logic.ValueKind == JsonValueKind.Array && logic.GetArrayLength() >= 2) await _buffs.AddAsync(s, (int)(GameData.Number(logic[0]) ?? 0), (int)(GameData.Number(logic[1]) ?? 0), match.Room!.Id);
            // Looks for the first type-149 row whose _kData starts with the skill id and whose
            // serialized _kGameType text contains "34". This is a substring test, so any number
            // containing those digits matches.
            var row = _data.Table("BattleEventPointConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iType") == 149 && r.TryGetProperty("_kData", out var d) && d.ValueKind == JsonValueKind.Array && d.GetArrayLength() > 0 && GameData.Number(d[0]) == req.SkillId && JsonSerializer.Serialize(r.GetProperty("_kGameType")).Contains("34"));
            if (row.ValueKind == JsonValueKind.Object) DragonScore(match, s, (int)GameData.Int(row, "_iID"));
        }
        await BroadcastDragonAsync(match);
        return true;
    }

    private async Task DragonTickAsync(Match match)
    {
        if (match.Settled || match.Dragon is not { } run || match.Room is null || match.Room.Closed) return;
        var now = _time.GetUtcNow();
        var elapsed = now.ToUnixTimeSeconds() - match.Open;
        var changed = false;
        var stage = DragonStage(match, now.ToUnixTimeSeconds());
        // Only stages 0 and 1 are stored here; stage 2 is never written by this method.
        if (stage != run.Stage && stage < 2) { run.Stage = stage; changed = true; }
        var map = _worldData.Map(DragonScene);
        // BossSpawned is set even when the spawn point is missing, so the boss is tried only once.
        if (run.Stage == 1 && !run.BossSpawned && elapsed >= DragonBossSeconds)
        {
            run.BossSpawned = true;
            if (map?.Points.TryGetValue(DragonBossPoint, out var point) == true) run.Boss = await _instances.SpawnAsync(match.Room, DragonBoss, map.Grounded(point));
        }
        // Several wave thresholds passed since the last tick all spawn in this call. The counter
        // advances before spawning, so a wave is never repeated.
        while (run.GlassWaves < DragonGlassSeconds.Length && elapsed >= DragonGlassSeconds[run.GlassWaves])
        {
            var wave = run.GlassWaves++;
            for (var g = 0; g < DragonGlassGroups[wave].Length && map is not null; g++)
            {
                if (!map.DungeonGroups.TryGetValue(DragonGlassGroups[wave][g], out var points) || points.Count == 0) continue;
                // Shuffles the group's points and takes the wave's count of them. A count above
                // the number of points just uses all of them.
                foreach (var point in points.OrderBy(_ => Random.Shared.Next()).Take(DragonGlassCounts[wave][g]))
                {
                    var npc = DragonGlasses[Random.Shared.Next(DragonGlasses.Length)];
                    // A spawn becomes a pickup only if it succeeded and the NPC has an interaction
                    // skill.
                    if (await _instances.SpawnAsync(match.Room, npc, map.Grounded(new MapPoint(point.X, point.Y, point.Z, point.Face))) is { } pick && InteractionOf(npc) is { } skill) run.Pickups[pick.Uid] = (pick, skill);
                }
            }
        }
        if (!run.SoulSpawned && now.ToUnixTimeSeconds() >= run.SoulAt && map is not null)
        {
            run.SoulSpawned = true; var point = DragonSoulPoints[Random.Shared.Next(DragonSoulPoints.Length)];
            if (map.Points.TryGetValue(point, out var sp) && await _instances.SpawnAsync(match.Room, DragonSoul, map.Grounded(sp)) is { } soul) run.Pickups[soul.Uid] = (soul, DragonSoulSkill);
        }
        // Only a stage change triggers a broadcast; spawns by themselves do not.
        if (changed) await BroadcastDragonAsync(match);
    }

    /// <summary>
    /// Returns the first _iInteractID entry, 0 if that entry is not numeric, or null if the field
    /// is missing, not an array or empty.
    /// </summary>
    private int? InteractionOf(int npc) => _data.Row("NPCConfig", npc) is { } d && d.TryGetProperty("_iInteractID", out var a) && a.ValueKind == JsonValueKind.Array && a.GetArrayLength() > 0 ? (int)(GameData.Number(a[0]) ?? 0) : null;
    /// <summary>
    /// Returns the leading camp, or 0 on a tie or for a non-Dragon match.
    /// </summary>
    private static int DragonLeader(Match match) => match.Dragon is { CampScore: var c } && c[1] != c[2] ? c[1] > c[2] ? 1 : 2 : 0;
    internal int? RiftTestMinParty { get; set; }
    /// <summary>
    /// Collects every numeric _iInteractID entry and skips the rest; missing data gives an empty
    /// array.
    /// </summary>
    private long[] StoneInteractions(RiftStone stone) => _data.Row("NPCConfig", stone.StoneNpc) is { } d && d.TryGetProperty("_iInteractID", out var a) && a.ValueKind == JsonValueKind.Array ? a.EnumerateArray().Select(GameData.Number).Where(x => x.HasValue).Select(x => (long)x!.Value).ToArray() : [];
}
