/*
 * Handles territory-war client requests, login synchronisation and the periodic world
 * reconciliation. HandleAsync and ReconcileAsync follow the same pattern: enter the gate, stage
 * territory state, do the work, dispose the staged state, release _gate, and only then flush
 * activity notifications. Fanout is batched. QueueActivity records each peer together with its
 * role id and attachment, and FlushActivityAsync sends to those peers after the gate is released,
 * skipping any whose role or attachment changed in the meantime. Tick posts at most one
 * reconciliation at a time onto the runtime loop, spaced at least one second apart after the
 * first.
 */
using System.Text.Json;
using System.Collections.Concurrent;
using System.Net.Sockets;
using Google.Protobuf;
using Romsg;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using EventEconomy = LansaNix.Server.Economy.EventEconomy;
using EventEconomyMutation = LansaNix.Server.Economy.EventEconomyMutation;
using EconomyReason = LansaNix.Server.Economy.EconomyReason;
using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Game;

// Territory auctions and sieges share one durable world state.  Every command is serialized and one-second ticks coalesce into a single reconciliation.
public sealed partial class TerritoryWarsService : IGameTicker {
   /// <summary>
   /// Returns false only for message ids this service does not own, so other handlers can take
   /// them. Every owned id returns true, including ids the switch does not match.
   /// </summary>
   public async Task<bool> HandleAsync(GameSession s, uint id, ReadOnlyMemory<byte> body) {
      if (!IsOwnerRequest(id)) return false;
      // A session without a role consumes an owned message silently, with no reply.
      if (s.Role is null) return true;
      // Auction/camp/glory mutations enter before all session and persistent state. Successful commits and role fanout therefore remain ordered even when siege actors later run concurrently.
      using var reservation = await EnterGateAsync("territory/request", s);
      using var stagedTerritoryState = StageState();
      try {
         // While season cleanup is pending, every request throws. The finally block still releases
         // the gate, but the exception skips FlushActivityAsync.
         if (_seasonCleanupState is not null)
            throw new InvalidOperationException("Territory season runtime cleanup is pending.");
         switch (id) {
            case 83001: await Send(s, id, new TerritoryWarsGetMapDataResp { Data = MapData(TerritoryWarsGetMapDataReq.Parser.ParseFrom(body.Span)) }); break;
            case 83008: await Send(s, id, new TerritoryWarsGetGuildDataResp { GuildData = GuildData(Own(s)?.Id ?? 0) }); break;
            case 83012: await Send(s, id, StageData()); break;
            case Camp: await SetCampAsync(s, PvpSetRoleCampReq.Parser.ParseFrom(body.Span)); break;
            case LegacyBid: await LegacyBidAsync(s, TerritoryWarsAuctionReq.Parser.ParseFrom(body.Span)); break;
            case LegacyQuery: await LegacyQueryAsync(s, GetTerritoryWarsAuctionInfoReq.Parser.ParseFrom(body.Span)); break;
            case History: await HistoryAsync(s, GetTerritoryWarsHistoryStatisticsReq.Parser.ParseFrom(body.Span)); break;
            // The minimap flag is stored on every request, but markers are sent only when the map
            // is opening.
            case 83018: s.TerritoryMinimapOpen = TerritoryWarsMapOpenMinimapStatus.Parser.ParseFrom(body.Span).IsOpen; if (s.TerritoryMinimapOpen) await SendMarkersAsync(s); break;
            case 83022: await CancelQueueAsync(s, TerritoryWarQueueExitReason.Cancel); await Send(s, id, new TerritoryWarQueueCancelRes()); break;
            case SubmitDrop: await DonateMaterialsAsync(s); break;
            case SiegeBaseQuery: await SiegeBaseAsync(s, GetSiegeBaseInfoReq.Parser.ParseFrom(body.Span)); break;
            case SiegeHistoryQuery: await SiegeHistoryAsync(s, SiegeCityHistoryInfoReq.Parser.ParseFrom(body.Span)); break;
            // Replies with a fixed result code and touches no state.
            case 32275: await Send(s, id, new GuildWartimeStoreItemAddResp { Result = 28 }); break;
            case SetMark: await SetMarkAsync(s, DungeonSetMarkPosReq.Parser.ParseFrom(body.Span)); break;
            case GatherMark: await GatherAsync(s, DungeonGatherMarkPosReq.Parser.ParseFrom(body.Span)); break;
            case CommandMark: await CommandMarkAsync(s, GvgWarUpdateCommandMarkReq.Parser.ParseFrom(body.Span)); break;
            case TeleportResponse: await TeleportResponseAsync(s, DungeonTeleportResponseReq.Parser.ParseFrom(body.Span)); break;
            case GloryRankReward: await GloryRewardAsync(s, BattleGloryRankRewardReq.Parser.ParseFrom(body.Span)); break;
            case 84031: await BidAsync(s, TerritoryAuctionBidReq.Parser.ParseFrom(body.Span)); break;
            case 84032: await SendRanksAsync(s); break;
            case AutoSet: await AutoSetAsync(s, TerritoryAutoBidSetReq.Parser.ParseFrom(body.Span)); break;
            case AutoCancel: await AutoCancelAsync(s, TerritoryAutoBidCancelReq.Parser.ParseFrom(body.Span)); break;
            case 84035: await SendAutoAsync(s); break;
            case WarHall: await WarHallAsync(s); break;
         }
      }
      finally {
         // Staged state is disposed before the gate is released, and the reservation is disposed
         // last.
         stagedTerritoryState.Dispose();
         _gate.Release();
         reservation?.Dispose();
      }
      // Runs outside the gate. It sends only when the pending batch belongs to the current loop
      // work.
      await FlushActivityAsync();
      return true;
   }
   // Login reserves the season entity only while a season epoch exists.
   internal ReservationKey[] LoginKeys() =>
      Epoch.Length is 0 ? [] : [ReservationKey.SharedEntity("territory_season", Epoch)];
   public async Task LoginAsync(GameSession s) {
      // Transient battle links and the minimap flag are cleared even for sessions that have no
      // role.
      s.TerritoryBattle = null; s.SiegeBattle = null; s.TerritoryMinimapOpen = false; if (s.Role is not { } r) return;
      // Align and publish one role snapshot under ownership without waiting for the process-wide mutation gate; a forced logoff rejects the snapshot instead of committing after detach.
      var roleId = r.Id; var attachment = s.Attachment;
      // When no ownership registry exists, the scope is null and the using block simply runs
      // unguarded.
      using (var ownerScope = _loop.Owners is { } owners ? await owners.EnterAsync("territory/login season role", ReservationKey.Role(roleId, "WholeRole")!,
            ReservationKey.SharedEntity("territory_season", Epoch)!) : null)
      {
         // Awaiting the reservation can take a while, so the session may have switched role or
         // reattached. Either change abandons the snapshot.
         if (s.Role?.Id != roleId || !ReferenceEquals(s.Attachment, attachment)) return;
         var persistedRoleJson = _roles.LoadTerritoryWars(roleId);
         var roleState = LoadRole(roleId);
         // A missing or empty persisted blob gives a null epoch, so any loaded epoch then differs
         // and forces a save.
         var persistedEpoch = persistedRoleJson is { Length: > 0 } json
            ? JsonSerializer.Deserialize<RoleState>(json)?.Epoch : null;
         // Claiming a retained file is a durable migration even when the in-memory image has not changed.
         if (persistedEpoch != roleState.Epoch) await SaveRoleAsync(roleId, roleState);
         // Checked again because SaveRoleAsync awaited, and the session may have changed in the
         // meantime.
         if (s.Role?.Id != roleId || !ReferenceEquals(s.Attachment, attachment)) return;
         s.TerritoryWars = roleState;
         _seasonRoleProjectionPending.Remove(roleId);
      }
      // Pending delivery runs after the ownership scope closes, because DeliverAsync enters its
      // own role reservation.
      foreach (var change in CampChanged) change(s); if (s.TerritoryWars.Pending.Count > 0) await DeliverAsync(s);
      await Send(s, StageNotify, StageData()); await SyncGloryAsync(s);
      await Send(s, MapNotify, new TerritoryWarsMapDataNotify { Data = MapData() });
      await Send(s, GuildNotify, new TerritoryWarsNotifySiegeCampChange { GuildData = GuildData(Own(s)?.Id ?? 0) });
      await SyncActivityAsync(s); await SyncSiegeAsync(s, s.TerritoryWars);
      await Send(s, SiegeBaseQuery, new GetSiegeBaseInfoRsp { SiegeBaseInfo = SiegeBase(s) });
   }
   /// <summary>
   /// Maps numeric stage types to client battle states. For example, 9 becomes AuctionEnd, 17
   /// becomes OnLastAuction, and any unlisted type such as 0 becomes NotOpen.
   /// </summary>
   private GetTerritoryWarsStageResp StageData() { var stage = _clock.Current; var battleState = stage.Type switch { 4 or 8 or 12 => TerritoryWarsBattleState.OnAuction, 16 or 17 or 18 => TerritoryWarsBattleState.OnLastAuction, 5 or 9 or 13 => TerritoryWarsBattleState.AuctionEnd, 6 or 10 or 14 => TerritoryWarsBattleState.Fighting, 15 or 99 => TerritoryWarsBattleState.End, _ => TerritoryWarsBattleState.NotOpen }; return new GetTerritoryWarsStageResp { State = battleState, StartTime = stage.StartTime, EndTime = stage.EndTime }; }
   /// <summary>
   /// An empty or null request selects everything. Type 1 rows are zones, type 2 rows are states,
   /// and type 3 and above are points. A request with only ZoneIds [Z] returns zone Z, states whose
   /// root is Z and points whose root is Z. Owner info is attached only when the owner is positive
   /// and the guild store finds it. Each zone row rescans Zones to collect its children.
   /// </summary>
   public TerritoryWarsMapData MapData(TerritoryWarsGetMapDataReq? req = null) { var all = req is null || req.ZoneIds.Count + req.StateIds.Count + req.PointIds.Count is 0; var data = new TerritoryWarsMapData(); foreach (var x in Zones) { var id = (int)Id(x); var type = (int)GameData.Int(x, "_iType"); var parent = Parent(id); var root = RootOf(id); var owner = OwnerOf(id); GuildSnapInfo? ownerInfo = owner > 0 && _guildStore.Get(owner) is { } g ? _guilds.Snapshot(g) : null; if (type is 1 && (all || req!.ZoneIds.Contains(id))) { var z = new TerritoryWarsZoneMapData { ZoneId = id, StrategyGuildId = owner, StrategyGuildInfo = ownerInfo }; z.StateIds.AddRange(Zones.Where(q => GameData.Int(q, "_iType") is 2 && Parent((int)Id(q)) == id).Select(Id)); z.PointIds.AddRange(Zones.Where(q => GameData.Int(q, "_iType") >= 3 && RootOf((int)Id(q)) == id).Select(Id)); data.ZoneDatas[id] = z; } if (type is 2 && (all || req!.StateIds.Contains(id) || req!.ZoneIds.Contains(root))) { var stateData = new TerritoryWarsStateMapData { StateId = id, ZoneId = root, StrategyGuildId = owner, StrategyGuildInfo = ownerInfo }; stateData.PointIds.AddRange(Zones.Where(q => Parent((int)Id(q)) == id).Select(Id)); data.StateDatas[id] = stateData; } if (type >= 3 && (all || req!.PointIds.Contains(id) || req!.StateIds.Contains(parent) || req!.ZoneIds.Contains(root))) data.PointDatas[id] = new TerritoryWarsPointMapData { PointId = id, ZoneId = root, StateId = parent, StrategyGuildId = owner, StrategyGuildInfo = ownerInfo }; } return data; }
   /// <summary>
   /// Occupied zones are listed only for a positive guild id. The auction zone is the first round
   /// zone containing one of the guild's entries, and its finish time is FinalEnd times
   /// MsPerSecond. The score sums the current round's battles, and a battle with no score for the
   /// guild counts as 0.
   /// </summary>
   private TerritoryWarsGuildData GuildData(long guildId) { var d = new TerritoryWarsGuildData(); foreach (var (zone, _) in state.Owners.Where(x => x.Value == guildId && guildId > 0)) d.OccupyWarzone[zone] = true; var round = Round(); if (round is not null) { var mine = round.Zones.Values.FirstOrDefault(z => z.Entries.Any(e => e.GuildId == guildId)); if (mine is not null) { d.ZoneId = RootOf(mine.Id); d.AuctionStateId = mine.Id; d.AuctionFinishTime = round.FinalEnd * MsPerSecond; } d.GuildScore = state.Battles.Values.Where(b => b.Round == round.Round).Sum(b => b.Scores.GetValueOrDefault(guildId)); } return d; }
   private Task SyncActivityAsync(GameSession s) => _activities.ReconcileAsync(s);

   /// <summary>
   /// Must be called inside an active batch owned by the current loop work, otherwise it throws.
   /// Queuing the same session twice keeps only the latest role and attachment.
   /// </summary>
   private void QueueActivity(GameSession s) {
      var batch = _pendingActivity.Value;
      if (batch is not { Active: true } || !ReferenceEquals(batch.Permit, _loop.CurrentWork))
         throw new InvalidOperationException("Territory activity fanout lacks its command batch.");
      if (s.Role is { } role)
         batch.Peers[s] = (role.Id, s.Attachment);
   }

   private async Task FlushActivityAsync() {
      var batch = _pendingActivity.Value;
      // Without a matching batch this is a no-op. The batch is cleared and deactivated before any
      // await, so a re-entrant flush finds nothing to send.
      if (batch is not { Active: true } || !ReferenceEquals(batch.Permit, _loop.CurrentWork)) return;
      _pendingActivity.Value = null;
      batch.Active = false;
      await RoleFanout.EachAsync(batch.Peers.Keys.Where(peer =>
            batch.Peers.TryGetValue(peer, out var issued) && peer.Role?.Id == issued.Role &&
            ReferenceEquals(peer.Attachment, issued.Attachment)),
         async peer => {
            await Send(peer, ActivityNotify,
               new PlayerActivityUpdateStateNotify { State = new PlayerActivityStates { ActivityTerritoryWar = BuildActivityState(peer) } });
         });
   }
   /// <summary>
   /// For each zone, the owner list holds one guild or none, and the battle list holds every guild
   /// returned by QualifiedFor.
   /// </summary>
   private PlayerActivityTerritoryWar BuildActivityState(GameSession s) { var stage = _clock.Current; var data = new DBTerritoryWarData { ZoneData = new TerritoryZoneData(), BattleZoneData = new TerritoryZoneData(), Stage = new TerritoryStage { StageType = stage.Type, StartTime = stage.StartTime, EndTime = stage.EndTime } }; foreach (var x in Zones) { var id = (int)Id(x); var ownerInfo = new TerritoryZoneInfo(); if (OwnerOf(id) > 0) ownerInfo.GuildId.Add(OwnerOf(id)); data.ZoneData.ZoneInfo[id] = ownerInfo; var battleInfo = new TerritoryZoneInfo(); battleInfo.GuildId.AddRange(QualifiedFor(id)); data.BattleZoneData.ZoneInfo[id] = battleInfo; } return new PlayerActivityTerritoryWar { TerritoryWarData = data, TerritoryWarStage = new TerritoryWarStage { StageType = (TerritoryWarStageType)stage.Type, StartTime = stage.StartTime, EndTime = stage.EndTime } }; }
   /// <summary>
   /// The map notification is built once and shared, while guild data is built per session. A
   /// disconnect-type exception is logged and skipped so the other sessions still receive the
   /// update, but that session is then not queued for activity.
   /// </summary>
   private async Task PublishAsync() { var map = new TerritoryWarsMapDataNotify { Data = MapData() }; await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role is not null && s.TerritoryWars is not null), async s => { try { await Send(s, MapNotify, map); await Send(s, GuildNotify, new TerritoryWarsNotifySiegeCampChange { GuildData = GuildData(Own(s)?.Id ?? 0) }); QueueActivity(s); } catch (Exception e) when (e is IOException or ObjectDisposedException or SocketException) { _log.LogDebug(e, "Territory map delivery deferred for disconnected role {Role}", s.Role?.Id); } }); }
   /// <summary>
   /// Checks run in this order: camp type outside 1..3, active battle, guild camp without a guild,
   /// change cooldown, combat cooldown. For the combat cooldown, remain is the clear time minus
   /// seconds since combat (LastCombatMs over MsPerSecond). With a cooldown of 30, Now 1000 and
   /// combat at 990, remain is 20 and the result is 6012. On failure the reply carries the
   /// unchanged camp, and CampChanged handlers run only on success.
   /// </summary>
   private async Task SetCampAsync(GameSession s, PvpSetRoleCampReq req) { var r = LoadRole(s.Role!.Id); var remain = Math.Max(0, Param("TerritoryAttackClearCD", 30) - ((_clock.Now - s.LastCombatMs / MsPerSecond))); var err = (int)req.Type is < 1 or > 3 ? 82 : s.TerritoryBattle is not null ? 6011 : req.Type == EPvpRoleCampNum.Guild && Own(s) is null ? 6008 : _clock.Now < r.LastCampChange + Param("TerritoryChangeCampCD", 60) ? 6009 : remain > 0 ? 6012 : 0; if (err is 0) { r.Camp = (int)req.Type; r.LastCampChange = _clock.Now; await SaveRoleAsync(s.Role.Id, r); s.TerritoryWars = r; } await Send(s, Camp, new PvpSetRoleCampResp { Result = err, Type = (EPvpRoleCampNum)r.Camp, PeaceTimeInterval = remain }); if (err is 0) foreach (var changed in CampChanged) changed(s); }
   /// <summary>
   /// An empty StateId filter returns every state. Within a state, a later result with the same
   /// StatisticsId overwrites the earlier time.
   /// </summary>
   private Task HistoryAsync(GameSession s, GetTerritoryWarsHistoryStatisticsReq req) { var history = new TerritoryWarsHistoryStatistics(); foreach (var (sid, raw) in state.Results.Where(x => req.StateId.Count is 0 || req.StateId.Contains(x.Key))) { var group = new TerritoryWarsGroupStatistics(); foreach (var bytes in raw) { var result = DungeonResultInfo.Parser.ParseFrom(bytes); group.StatisticIds[result.StatisticsId] = result.StatisticsTime; } history.GroupStatistic[sid] = group; } return Send(s, History, new GetTerritoryWarsHistoryStatisticsResp { History = history }); }

   private async Task DeliverAsync(GameSession s) {
      RoleState r;
      // Takes the role ownership reservation first, then the character lock, and holds both for
      // the whole delivery.
      using (s.Owners is { } owners ? await owners.EnterAsync("territory pending delivery", ReservationKey.Role(s.Role!.Id, "WholeRole")!) : null)
      using (await CharacterService.Lock(s)) {
         r = LoadRole(s.Role!.Id);
         // Complete exactly one pending reward transaction per invoice.
         foreach (var key in r.Pending.Keys.ToArray()) {
            // Reloaded on each pass so every invoice builds on whatever the previous exchange
            // committed.
            r = LoadRole(s.Role!.Id);
            // Skips invoices that an earlier pass already removed or marked paid, so a duplicate
            // key never pays twice.
            if (!r.Pending.TryGetValue(key, out var goods) || r.Paid.Contains(key)) continue;
            // Works on a copy so a rejected exchange leaves the loaded state unchanged.
            var next = Copy(r);
            next.Pending.Remove(key);
            next.Paid.Add(key);
            if (await _character.ExchangeLockedAsync(s, [], [], null, true, true, tx => {
               // The updated role blob is written in the same transaction as the goods grant, so
               // the invoice moves to Paid only if the goods commit.
               tx.RoleBlob(s.Role!.Id, "territory_wars", JsonSerializer.SerializeToUtf8Bytes(next));
               // Preserve the real activity/item-use/mail subject while Reason remains the stored delivery effect.
               if (goods.Any(g => g.Count > 0 && g.Entry is not (100 or 101)))
                  tx.WithEventEconomy(new EventEconomyMutation(EventEconomy.Catalog(_data),
                     Guid.NewGuid().ToString("N"), s.Account, s.Role.Id,
                     "event/territory-pending-deliver", $"territory-pending-deliver:{s.Role.Id}:{key}",
                     DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), [], [], [],
                     JsonSerializer.SerializeToUtf8Bytes(new { roleId = s.Role.Id, invoice = key }),
                     EconomyReason.ActivityReward, EconomyReason.ItemUse,
                     EconomyReason.MailDelivery));
            }, boundGoods: [.. goods.Select(g => (g.Entry, g.Count, g.Bind))]) is not null) r = next; }
         // A rejected exchange must not leave the caller's invoice set stale for its next settlement transaction.
         s.TerritoryWars = LoadRole(s.Role!.Id);
      }
   }

   /// <summary>
   /// When the worker is running and this call is off the loop, it re-invokes itself on the loop
   /// and returns.
   /// </summary>
   public async Task ReconcileAsync() {
      if (_loop.IsWorkerActive && !_loop.IsOnLoop) {
         await _loop.InvokeAsync(ReconcileAsync);
         return;
      }
      using var reservation = await EnterGateAsync("territory/reconciliation", null, null, true);
      using var stagedTerritoryState = StageState();
      try {
         // The locked work runs under a gate entry that has no session.
         await ReconcileLockedAsync();
      }
      finally {
         stagedTerritoryState.Dispose();
         _gate.Release();
         reservation?.Dispose();
      }
      await FlushActivityAsync();
      // Glory season settlement runs after the gate is released and after the activity flush.
      await SettleGlorySeasonsAsync();
   }

   private async Task ReconcileLockedAsync() {
      await ReconcileSeasonAsync();
      // Pending season cleanup stops every later clock for this pass.
      if (_seasonCleanupState is not null) return;
      await AuctionClockAsync();
      await BattleClockAsync();
      // Clock steps run in a fixed order: auctions, battles, world actors, result rules, queues,
      // fatigue, sieges, then publication.
      await ReconcileWorldActorsLockedAsync();
      await ApplyBattleResultRulesAsync();
      await QueueClockAsync();
      await ClearFatigueAsync();
      await SiegeClockAsync();
      await PublishSiegeIfChangedAsync();
      // A stage change is persisted and broadcast once, and then LastStage matches so later passes
      // skip it.
      if (state.LastStage != _clock.Current.Id) {
         state.LastStage = _clock.Current.Id;
         await SaveAsync(state, "state");
         await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role is not null && s.TerritoryWars is not null), async s => {
            await Send(s, StageNotify, StageData());
            QueueActivity(s);
         });
      }
   }

   public void Tick(GameTime time) {
      // Parsed as _ticking OR (_reconciledOnce AND under one second). The first tick always runs.
      // With ticks at 0.0, 0.4 and 1.1 seconds, 0.4 is skipped and 1.1 runs if the first pass has
      // finished.
      if (_ticking || _reconciledOnce && time.Now - _lastTick < TimeSpan.FromSeconds(1)) return;
      _reconciledOnce = true;
      _lastTick = time.Now;
      _ticking = true;
      _loop.PostRuntime(async () => {
         // _ticking is cleared in the finally block so a failed reconciliation does not block
         // later ticks.
         try { await ReconcileAsync(); }
         finally { _ticking = false; }
      }, nameof(Tick));
   }
}
