/*
 * Runs the middle and end of a timed battle: players ready up, fights and kills are checked and
 * counted, result messages are built, dragon rank rewards are claimed, and load, leave and cleanup
 * are handled. ReadyAsync moves a match out of `_preparing` into `_matches` and `_active` once
 * every player is ready and a room exists. CanParticipate and PlayerKilledAsync then read the
 * shared `_active` map and the match's Loaded, Fallen, Absent and Kills collections. Settlement
 * always runs outside the command scope. ClaimDragonAsync reserves role keys, persists the claimed
 * rank together with the award, and replaces session state only after commit.
 */
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;
using static LansaNix.Server.Data.GameData;
namespace LansaNix.Server.Game;
public sealed partial class TimedBattleService : IGameTicker {
public async Task ReadyAsync(GameSession session, MatchReadyReq req) {
 Match? settle = null;
 // The match is only recorded here and settled after the scope is released, so SettleMatchAsync
 // never runs while this command scope is held.
 using (await EnterCommandAsync(session, req.MatchEntryId, "timed battle ready")) {
  var match = _preparing.GetValueOrDefault(session);
  // Result codes are checked in order: 28 when activities are not ready, 82 when there is no
  // preparing match or the entry or player id differs, 0 for ready, and 1250 for an explicit
  // not-ready. For example, a matching request with IsReady false yields 1250 and leads to
  // FailReadyAsync.
  int result = !session.ActivitiesReady ? 28 : match is null || match.Entry != req.MatchEntryId || session.Role?.Id != req.PlayerId ? 82 :
   req.IsReady ? 0 : 1250;
  await session.SendGameAsync(Ready, new MatchReadyResp { Result = result, MatchEntryId = req.MatchEntryId,
   PlayerId = session.Role?.Id ?? 0, IsReady = req.IsReady });
  // The response is sent first in every case, but a mismatch (82) changes no match state.
  if (match is null || result is 82) return;
  if (result != 0) { await FailReadyAsync(match, session); return; }
  match.Ready.Add(session); await BroadcastReadyAsync(match);
  // The room is created only once the Ready count reaches the player count.
  if (match.Ready.Count != match.Players.Length) return;
  int scene = match.Entry is ChickenEntry ? 2240101 : DragonScene;
  try { match.Room = _instances.Create(scene, match.Players); }
  catch (Exception e) { _log.LogWarning(e, "Timed battle room create failed"); await CancelReadyAsync(match, false); return; }
  foreach (var player in match.Players) _preparing.Remove(player);
  _matches[match.Room.Id] = match;
  _praise.Remember(match.Room.Id, scene, match.Participants.Values.Select(p => p.Id));
  if (match.Entry is ChickenEntry) match.Chicken = NewRun(match);
  else if (match.Entry is DragonEntry) {
   // Open is in Unix seconds, and the deadline is 300 seconds later. For example, open 1000 gives
   // deadline 1300, and CanParticipate refuses fights from second 1300 on.
   match.Open = _time.GetUtcNow().ToUnixTimeSeconds();
   match.Deadline = match.Open + 300;
   match.Dragon = NewDragonRun(match);
  }
  // Each player is placed in `_active` with its faction before EnterAsync. If entry returns false
  // or throws, the finally block undoes both, so `_active` lists only players who really entered.
  await RoleFanout.EachAsync(match.Players, async player => {
   _active[player] = match; player.EventFaction = match.Faction[player];
   bool entered = false;
   try { entered = await _instances.EnterAsync(match.Room, player, 5); }
   finally { if (!entered) { _active.Remove(player); player.EventFaction = 0; } }
  });
  // Only players who entered get the start notification.
  await RoleFanout.EachAsync(match.Players.Where(_active.ContainsKey), player => player.SendGameAsync(MatchStartNotify,
   new StartMatchNotify { MatchEntryId = match.Entry }));
  // If any player failed to enter, the match is settled at once, after the command scope ends.
  if (match.Players.Any(p => !_active.ContainsKey(p))) settle = match;
 }
 if (settle is not null) await SettleMatchAsync(settle);
}
public bool CanFight(GameSession attacker, GameSession target) => CanParticipate(attacker, target, true);
/// <summary>
/// Requires both sides in the same unsettled match, in its open room, loaded, on different
/// factions, neither fallen nor absent, the attacker alive, and the deadline not reached. A present
/// chicken run must be in its Fight stage and a present dragon run in stage 1. With requireAlive
/// false, a dead target still passes, which kill reporting relies on.
/// </summary>
private bool CanParticipate(GameSession attacker, GameSession target, bool requireAlive) {
 if (_active.TryGetValue(attacker, out var match) && _active.GetValueOrDefault(target) == match && !match.Settled && match.Room is { Closed: false } room &&
     attacker.InstanceId == room.Id && target.InstanceId == room.Id && match.Loaded.Contains(attacker) && match.Loaded.Contains(target) &&
     match.Faction[attacker] != match.Faction[target] && !match.Fallen.Contains(attacker) && !match.Fallen.Contains(target) &&
     !match.Absent.Contains(attacker) && !match.Absent.Contains(target) &&
     attacker.ActivitiesReady && target.ActivitiesReady && !attacker.Dead && (!requireAlive || !target.Dead) &&
     match.Chicken is not { Stage: not ChickenStage.Fight } && match.Dragon is not { Stage: not 1 } &&
     _time.GetUtcNow().ToUnixTimeSeconds() < match.Deadline) return true;
 return false;
}
public async Task PlayerKilledAsync(GameSession killer, GameSession victim) {
 // Chicken kills skip CanParticipate and only need both players in the same match.
 if (_active.TryGetValue(killer, out var chicken) && chicken.Chicken is not null && _active.GetValueOrDefault(victim) == chicken) {
  await ChickenKillAsync(chicken, killer, victim);
  return;
 }
 if (!CanParticipate(killer, victim, false)) return;
 var match = _active[killer];
 if (match.Dragon is not null) { await DragonKillAsync(match, killer, victim); return; }
 match.Kills[killer] = match.Kills.GetValueOrDefault(killer) + 1; match.Fallen.Add(victim);
 // Settles once at most one faction still has a standing player. For example, with factions {1,2},
 // when the last player of faction 2 falls the set is {1}, so the match settles. An empty set,
 // with everyone fallen or absent, also settles it.
 if (RemainingFactions(match).Count <= 1) await SettleMatchAsync(match);
}
static HashSet<int> RemainingFactions(Match match) =>
 new HashSet<int>(match.Players.Where(p => !match.Fallen.Contains(p) && !match.Absent.Contains(p))
  .Select(p => match.Faction[p]));
private Task SettleMatchAsync(Match match) => SettleMatchCoreAsync(match);
/// <summary>
/// The snapshot is built per recipient: team statistics cover only the recipient's faction, and
/// score-change fields appear only in the recipient's own entry.
/// </summary>
private ChickenResultNotify ChickenSnapshot(Match match, GameSession recipient, bool actualVictory,
    ChickenScoreChange? score = null) {
 var run = match.Chicken;
 var ranks = ChickenRanks(match);
 // Start is taken in seconds from BattleStartMs when set, else from match.Open.
 long start = run is { BattleStartMs: > 0 } ? run.BattleStartMs / 1000 : match.Open;
 // Cutoff is the current time in milliseconds, capped at BattleEndMs when the battle has ended.
 long cutoff = Math.Min(_time.GetUtcNow().ToUnixTimeMilliseconds(),
     run is { BattleEndMs: > 0 } ? run.BattleEndMs : long.MaxValue);
 int faction = match.Faction[recipient];
 int first = ranks.MinBy(r => r.Value).Key;
 // Within the top-ranked faction, the winner is the player with the most kills, then the most
 // damage, then the lowest participant id.
 var winner = match.Players.Where(p => match.Faction[p] == first)
     .OrderByDescending(p => match.Kills.GetValueOrDefault(p))
     .ThenByDescending(p => run?.Players[p].Damage ?? 0)
     .ThenBy(p => match.Participants[p].Id).FirstOrDefault();
 // The winner id is reported only on an actual victory; an abort reports 0.
 long result = actualVictory && winner is not null ? match.Participants[winner].Id : 0;
 var response = new ChickenResultNotify { HasAborted = !actualVictory, BattleStartTime = start,
  TeamStatistics = new TeamStatisticsInfo { TeamId = faction } };
 response.TeamStatistics.MemberIds.AddRange(match.Players
  .Where(p => match.Faction[p] == faction).Select(p => match.Participants[p].Id));
 response.TeamStatistics.ExtraData[1012001] = new ExtraValueData { LongValue = ranks.GetValueOrDefault(faction) };
 response.TeamStatistics.ExtraData[1012002] = new ExtraValueData { LongValue = result };
 response.SceneStatistics[1015001] = new ExtraValueData { LongValue = match.Players.Length };
 response.SceneStatistics[1015002] = new ExtraValueData { LongValue = match.TeamCount };
 foreach (var player in match.Players) {
  var presentation = Presentation(match, player);
  long rid = presentation.Id; string name = presentation.Name; int profession = presentation.Profession;
  var info = new RoleStatisticsInfo { BaseInfo = new StatisticsRoleBaseInfo { Id = rid, Name = name,
   Job = profession, CampId = match.Faction[player], TeamId = match.Faction[player] },
   Totalscore = match.Kills.GetValueOrDefault(player) };
  var stat = run?.Players.GetValueOrDefault(player);
  if (stat is not null) {
   info.TotalDamage = stat.Damage; info.TotalBeDamage = stat.Injury; info.TotalCure = stat.Cure;
   // Survival is counted in seconds, up to elimination only for fallen players and otherwise up to
   // the cutoff. For example, start 10000 ms and elimination at 70000 ms give 60. A negative span
   // is clamped to 0.
   long survived = run!.BattleStartMs == 0 ? 0 : Math.Max(0, (stat.EliminatedMs > 0 && match.Fallen.Contains(player) ? stat.EliminatedMs : cutoff) - run.BattleStartMs) / 1000;
   foreach (var (key, value) in new (int, long)[] {
    (1001001, stat.Damage), (1001002, stat.Injury), (1001003, stat.Cure), (1001004, match.Kills.GetValueOrDefault(player)),
    (1001005, stat.Assists), (1001006, stat.Deaths), (1001007, 0), (1001008, 0), (1001009, stat.Rescued),
    (1001010, stat.Help), (1001011, stat.Resurrections), (1001012, stat.Revived), (1011001, survived),
    (1011003, ranks.GetValueOrDefault(match.Faction[player])), (1011004, rid == result && result != 0 ? 1 : 0),
    (1011005, stat.Career) })
    info.ExtraData[key] = new ExtraValueData { LongValue = value };
  }
  if (player == recipient && score is not null) foreach (var (key, value) in new (int, long)[] {
   (1011006, score.Added), (1011007, 0), (1011008, score.Previous), (1011009, 0), (1011010, score.PreviousRank),
   (1011011, score.CurrentRank) })
   info.ExtraData[key] = new ExtraValueData { LongValue = value };
  response.RoleStatistics[rid] = info;
 }
 return response;
}
/// <summary>
/// Adds the `_iPointLimit` of every level below the given rank whose `_iUpgradesClear` is 1. For
/// example, rank 3 sums levels 1 and 2 when both are flagged, and rank 1 or below gives 0. The
/// checked sum throws OverflowException instead of wrapping.
/// </summary>
private long ChickenRankFloor(int rank) {
 long floor = 0;
 for (int previousRank = 1; previousRank < rank; previousRank++) {
  var row = _data.Row("EatChickenLevelConfig", previousRank);
  if (row is { } level && Int(level, "_iUpgradesClear") == 1)
   floor = checked(floor + Int(level, "_iPointLimit"));
 }
 return floor;
}
/// <summary>
/// When actualVictory is true, winner must be non-null because it is dereferenced. Every recipient
/// gets the same data, and the score comes from the dragon run when present, else from kills.
/// </summary>
private static DungeonResultInfo DragonSnapshot(Match match, GameSession? winner,
    bool actualVictory, long settledAt) {
 var response = new DungeonResultInfo { Result = actualVictory ? 1 : 0,
  WinEntityId = actualVictory ? match.Participants[winner!].Id : 0,
  WinCamp = actualVictory ? match.Faction[winner!] : 0,
  DungeonId = (int)(match.Room?.SceneEntry ?? 0), StatisticsTime = settledAt,
  DungeonStartTimestamp = match.Open * 1000 };
 // Without a room, only the top-level result fields are filled.
 if (match.Room is { } room) {
  var scene = new SceneStatisticsInfo { SceneId = room.Id, DungeonId = (int)room.SceneEntry };
  foreach (var player in match.Players) {
   var presentation = Presentation(match, player);
   long id = presentation.Id; string name = presentation.Name; int profession = presentation.Profession;
   long score = match.Dragon is { } run ? run.Score.GetValueOrDefault(player) : match.Kills.GetValueOrDefault(player);
   var role = new RoleStatisticsInfo { BaseInfo = new StatisticsRoleBaseInfo { Id = id, Name = name,
    Job = profession, CampId = match.Faction[player], TeamId = match.Faction[player] },
    Totalscore = score };
   role.ExtraData[1021005] = new() { LongValue = score };
   role.ExtraData[1001004] = new() { LongValue = match.Kills.GetValueOrDefault(player) };
   scene.RoleStatistics[id] = role;
  }
  if (match.Dragon is { } dragon) foreach (var (camp, value) in dragon.CampScore) scene.CampStatistics[camp] =
   new CampStatisticsInfo { CampId = camp, ExtraData = { [1041003] = new ExtraValueData { LongValue = value } } };
  if (actualVictory) response.MetaData["mvpPlayerId"] = match.Participants[winner!].Id
   .ToString(CultureInfo.InvariantCulture);
  response.SceneStatistics[room.Id] = scene;
 }
 return response;
}
/// <summary>
/// Returns 0 when the key is missing or has no number; any fraction is cut off by the cast.
/// </summary>
private long PublicValue(string key) =>
 _data.Table("PublicParamConfig").TryGetValue(key, out var row) ? (long)(Number(row) ?? 0) : 0;
public async Task ClaimDragonAsync(GameSession session, DragonIslandClaimRankRewardReq req) {
 var roleId = session.Role?.Id ?? 0;
 var selectedRank = session.TimedBattle?.DragonRank ?? 0;
 // Keys are reserved only for a real role with an owner registry. The rank is part of the entity
 // key, so claims for the same rank are serialized.
 using var scope = roleId > 0 && _loop.Owners is { } owners ? await owners.EnterAsync(
   "timed battle dragon rank claim",
   ReservationKey.Role(roleId, "WholeRole"),
   ReservationKey.Lifecycle(roleId),
   ReservationKey.Entity("timed_battle_rank_claim", $"{roleId}/{selectedRank}", "state")) : null;
 // Rechecks after the await; if the role or selected rank changed while waiting, the claim is
 // cancelled rather than applied to other state.
 if (session.Role?.Id != roleId || session.TimedBattle?.DragonRank != selectedRank)
  throw new OperationCanceledException("Dragon rank changed before claim admission.");
 if (session.Owner is { } owner) scope?.Context.Pin(owner);
 // 28 also covers a player who has no settled dragon run yet.
 int result = !session.ActivitiesReady || session.Role is null ||
     session.TimedBattle is null || session.TimedBattle.DragonSettled.Count == 0 ? 28 : 0;
 int rank = session.TimedBattle?.DragonRank ?? 0;
 // 105 marks a rank already claimed; 1511 marks a missing award or an empty plan; 2061 marks an
 // award the resolver rejected.
 if (result == 0 && session.TimedBattle!.DragonRankClaimed.Contains(rank)) result = 105;
 var row = _data.Row("DragonIslandLevelConfig", rank);
 long award = row is { } levelRow ? Int(levelRow, "_iAward") : 0;
 if (result == 0 && award <= 0) result = 1511;
 AwardPlan? plan = null;
 if (result == 0) try { plan = _awards.ResolveDirect(session, award); }
  catch (AwardResolutionException e) {
   _log.LogWarning(e, "Dragon rank award {Award} rejected", award);
   result = 2061;
  }
 if (result == 0 && plan?.Grants.Count == 0) result = 1511;
 if (result == 0) {
  // 领取才消耗最高名次，并把同一排名标记写入同一事务。若存储失败，回合结果仍然保留。
  var next = JsonSerializer.Deserialize<State>(JsonSerializer.SerializeToUtf8Bytes(
   session.TimedBattle))!;
  next.DragonRankClaimed.Add(rank);
  // The rank flag and the award go into one transaction, and the session takes `next` only in the
  // committed callback. A failed apply leaves the state as it was and reports 24.
  bool ok = await _character.ApplyAwardAsync(session, plan!, 0, persist: tx => {
   tx.RoleBlob(session.Role!.Id, "timed_battle", JsonSerializer.SerializeToUtf8Bytes(next));
   // 新角色的金币/点券可能还没有行。统一物品和确定性计划会创建所需库存行，
   // 避免第一次领取最高名次时因结算标记写入已存在属性而失败。
   if (plan!.Grants.Any(grant => grant.Entry is not (100 or 101)))
    tx.WithEventEconomy(EventEconomy.ForRole(_data, session, "timed-battle/dragon-rank",
     $"timed-battle/dragon-rank/{session.Role!.Id}/{rank}", Array.Empty<(int, long)>(), plan.Grants,
     new { Rank = rank, Award = award }));
  },
  committed: () => session.TimedBattle = next);
  if (!ok) result = 24;
 }
 // Battle state is synced only on success; the response is sent either way.
 if (result == 0) await SyncBattleStateAsync(session, false);
 await session.SendGameAsync(DragonClaim, new DragonIslandClaimRankRewardRes { ErrorCode = result });
}
private async Task LoadedAsync(GameSession session) {
 // In the chicken branch, Loaded is added to before the chicken load hook. In the dragon branch,
 // the hook runs only when Add reports a new entry, so a repeated load does not trigger it again.
 // OnePieceLoadedAsync runs every time.
 if (_active.TryGetValue(session, out var match) && match.Chicken is { } && !match.Settled &&
     match.Room?.Id == session.InstanceId) {
  match.Loaded.Add(session);
  await ChickenLoadedAsync(match, session);
 } else if (_active.TryGetValue(session, out match) && match.Room?.Id == session.InstanceId && match.Loaded.Add(session) && match.Dragon is not null)
  await DragonLoadedAsync(match, session);
 await OnePieceLoadedAsync(session);
}
private async Task LeavingAsync(GameSession session) {
 // A leave counts as a battle leave only for an unsettled match whose room the session is in;
 // anything else is handled as a one-piece leave.
 if (_active.TryGetValue(session, out var match) && match.Room?.Id == session.InstanceId && !match.Settled)
  await LeaveRoleAsync(session);
 else await OnePieceLeavingAsync(session);
}
/// <summary>
/// Settlement keys are added only for an unsettled match that has a room, and they are appended
/// after the sorted leave keys rather than merged into them.
/// </summary>
internal ReservationKey[] CleanupKeys(GameSession session) {
 var keys = LeaveKeys(session);
 var settlement = _active.TryGetValue(session, out var settlementMatch) && settlementMatch is { Settled: false,
  Room: { } settlementRoom } ? SettlementKeys(settlementMatch, settlementRoom.Id) : [];
 var combined = new ReservationKey[keys.Length + settlement.Length];
 keys.CopyTo(combined, 0);
 settlement.CopyTo(combined, keys.Length);
 return combined;
}
private ReservationKey[] LeaveKeys(GameSession session) {
 var keys = new List<ReservationKey>();
 if (session.Role is not null) { keys.Add(ReservationKey.Role(session.Role.Id, "WholeRole")); keys.Add(ReservationKey.Lifecycle(session.Role.Id)); }
 foreach (int entry in _queue.Keys.Where(entry => _queue[entry].Contains(session))) keys.AddRange(CommandKeys(session, entry));
 if (_preparing.TryGetValue(session, out var ready)) { keys.Add(ReservationKey.Entity("timed_match", MatchKey(ready), "state")); keys.AddRange(ready.Participants.Values.Select(p => ReservationKey.Role(p.Id, "WholeRole"))); }
 if (_active.TryGetValue(session, out var battle)) { keys.Add(ReservationKey.Entity("timed_match", MatchKey(battle), "state")); keys.AddRange(battle.Participants.Values.Select(p => ReservationKey.Role(p.Id, "WholeRole"))); }
 if (_treasure.TryGetValue(session, out var treasure)) keys.Add(ReservationKey.Entity("timed_onepiece", treasure.Room.Id.ToString(CultureInfo.InvariantCulture), "state"));
 // Deduplicated and ordered by kind, then id, then part with ordinal comparison, so overlapping
 // key sets are always requested in the same sequence.
 return keys.Distinct().OrderBy(key => key.Kind).ThenBy(key => key.Id, StringComparer.Ordinal)
  .ThenBy(key => key.Part, StringComparer.Ordinal).ToArray();
}
}
