/*
 * Runs the escort part of territory wars: it answers guild item and cargo pickup frames, decides
 * who may hit escort carts or other players, and keeps world actors for carts and cargo in step
 * with the escort ledger. The frame handlers first reconcile the ledger when the committed epoch
 * or the stage type is stale, then do their work under the escort gate. Actor refreshes copy the
 * wanted carts or cargo out of the staged ledger under that gate and release it. They then add,
 * move or remove units under a separate actor gate. A killed cart either waits out a respawn delay
 * or, if it is pending destruction, is broadcast as destroyed and the score and actors are
 * refreshed.
 */
using MessagePack;
using System.Text.Json;
using Romsg; using LansaNix.Server.Accounts; using LansaNix.Server.Data; using LansaNix.Server.Maps;
using System.Collections.Concurrent;
using System.Globalization;
using System.Numerics;
namespace LansaNix.Server.Game;
/// <summary>领地战护送：护送车、货物拾取与敌对判定。</summary>
public sealed partial class TerritoryEscortService(
 AccountStore accounts, GuildStore guilds, GuildService guildService, RoleStore roles, GameData data, CharacterService character, SessionRegistry sessions,
 TeamService teams, TerritoryWarsClock clock, AwardService awards, SceneService scene, GameLoop loop, World world, WorldData maps) : IGameTicker
{
 /// <summary>
 /// Actor uids are a ledger id OR-ed into these bases; cargo id 5 becomes 0x1000_0000_0005. Cart
 /// uids stay below CargoUidBase, so the cargo range check in HandleSharedAsync never matches a
 /// cart.
 /// </summary>
 const long CartUidBase = 0x0800_0000_0000L, CargoUidBase = 0x1000_0000_0000L;
 public const uint UseNpcSkill = 83050, QueryOwner = 83055, Selling = 83070, History = 83071, Buy = 83072, BuyOrders = 83073, Sell = 83074, TakeDown = 83075, SellOrders = 83076, Operate = 83077, PlayTime = 83079, GuildPlay = 83080, PlayersPlay = 83081, Cart = 83082, Guilds = 83084, Stage = 83085, Times = 83086, Score = 83088, Claim = 83091, Submit = 83092, DropSubmit = 83093, Mark = 83095, Gather = 83097, GroupTransfer = 83099, Rank = 83100;
 public const uint CartVarNtf = 31079, NpcSkillNtf = 83051, NpcSkillSuccessNtf = 83052, DetectNtf = 83053, AllCartsNtf = 83054, InfoNtf = 83078, SuccessNtf = 83083, ToOperateNtf = 83087, CartNtf = 83089, GuildStartNtf = 83090, SceneCountNtf = 83094, MarkNtf = 83096, GroupTransferNtf = 83098;
 /// <summary>
 /// Test hook run inside the pickup commit callback, before the committed ledger is replaced.
 /// </summary>
 internal Action? BeforeCargoApplyForTest;
 bool _ticking;
 TimeSpan _lastTick;
 bool _reconciledOnce;
 static bool EscortLine(GameSession session) => session.InstanceId == 0 && session.LineNumber == 1;

 /// <summary>Handles guild item data and cargo pickup frames; returns true when the frame was consumed.</summary>
 public async Task<bool> HandleSharedAsync(GameSession session, uint id, ReadOnlyMemory<byte> body)
 {
  // Always consumes the frame; a session without a guild gets result 462 and empty info.
  if (id == 32287) { // GetGuildItemDataReq.
   if (Volatile.Read(ref _committedEpoch) != Epoch || _lastStageType != clock.Current.Type) await ReconcileAsync();
   var guild = Own(session); await session.SendGameAsync(id, new GetGuildItemDataResp { Result = guild==null ? 462 : 0, Info = guild==null ? new() : GuildItems(guild.Id) }); return true; }
  // Frames other than 32700 return false so other handlers can take them.
  if (id != 32700) return false; var req = NpcInteractionReq.Parser.ParseFrom(body.Span);
  // Interactions whose uid lies outside the cargo range are left unconsumed even though they were
  // parsed.
  if (req.NpcUid is < CargoUidBase or >= CargoUidBase * 2) return false;
  // Reconciliation runs before the gate is entered, and the reply echoes the request with the
  // result code.
  if (Volatile.Read(ref _committedEpoch) != Epoch || _lastStageType != clock.Current.Type) await ReconcileAsync(); int result = await CollectCargoAsync(session, req); await session.SendGameAsync(id, new NpcInteractionRsp { Result = result, Req = req }); return true;
 }

 async Task<int> CollectCargoAsync(GameSession session, NpcInteractionReq req)
 {
  // RefreshCargoActorsAsync enters the gate itself, so it runs only after CollectCargoLockedAsync
  // has released it, and only when the pickup succeeded.
  var result = await CollectCargoLockedAsync(session, req);
  if (result == 0) await RefreshCargoActorsAsync();
  return result;
 }

 async Task<int> CollectCargoLockedAsync(GameSession session, NpcInteractionReq req)
 {
  // Any other interaction on a cargo uid returns 806.
  if (req.InteractionId != 491000301) return 806;
  // The gate stays held for the whole pickup and is released in the finally; the character lock
  // nests inside it.
  using (await EnterGateAsync("escort/cargo pickup", session))
  try { using (await CharacterService.Lock(session))
  { using var _ = StageLedger(); var id = req.NpcUid & ~CargoUidBase;
   // Missing, already picked and expired cargo all return 801, and these checks run before any
   // check on the player.
   if (!ledger.Cargo.TryGetValue(id, out var cargo) || cargo.Picked || cargo.Expires <= clock.Now) return 801;
   // Returns 28 when escort play is off, or when the player is dead, loading, in another scene or
   // off the escort line.
   if (!Playing || session.Dead || session.SceneLoading || cargo.Scene != session.SceneEntry || !EscortLine(session)) return 28;
   // Until FreeAfter, only the looter guild may take the cargo; afterwards anyone may.
   if (clock.Now < cargo.FreeAfter) { var guild = Own(session); if (guild?.Id != cargo.LooterGuild) return 466; }
   // The player must be within 5 units of the cargo, or the result is 804.
   var cargoPos = new Vec3 { X = cargo.X, Y = cargo.Y, Z = cargo.Z }; if (!Near(session.Position, cargoPos, 5)) return 804;
   // The flag is set before the ledger is serialized into the persistence plan, so the stored
   // ledger already shows the cargo as picked. The flag is reset wherever the grant fails.
   cargo.Picked = true;
   // The mutation moves one item 1258002 from the cargo's escrow owner to the role, and its key is
   // built from the epoch and the cargo id.
   try { var mutation = new LansaNix.Server.Economy.EventEconomyMutation(LansaNix.Server.Economy.EventEconomy.Catalog(data),
       System.Guid.NewGuid().ToString("N"), session.Account, session.Role.Id, "event/escort-cargo-pickup", $"escort-cargo:{Epoch}:{id}:claim", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), [], [], new[] { new LansaNix.Server.Economy.EventEconomyOwnerDelta(new LansaNix.Server.Economy.EconomyOwner(LansaNix.Server.Economy.EconomyOwnerKind.Escrow,"escort-cargo:"+id), new LansaNix.Server.Economy.EconomyAsset(LansaNix.Server.Economy.EconomyAssetKind.Item,1258002), -1), new LansaNix.Server.Economy.EventEconomyOwnerDelta(new LansaNix.Server.Economy.EconomyOwner(LansaNix.Server.Economy.EconomyOwnerKind.Role,session.Role.Id.ToString(CultureInfo.InvariantCulture)), new LansaNix.Server.Economy.EconomyAsset(LansaNix.Server.Economy.EconomyAssetKind.Item,1258002), 1) }, JsonSerializer.SerializeToUtf8Bytes(new {cargo=id,role=session.Role.Id}), LansaNix.Server.Economy.EconomyReason.ActivityReward, LansaNix.Server.Economy.EconomyReason.ItemUse, LansaNix.Server.Economy.EconomyReason.MailDelivery, null, 2);
    // The grant, the ledger snapshot and the economy mutation go into one plan; a null result
    // unpicks the cargo and returns 159. If the exchange throws, the stored ledger is read back.
    // If it shows this cargo picked, both the live ledger and the committed ledger adopt it and
    // the cargo actor is removed under the actor gate; otherwise the flag is reset. Either way the
    // exception is rethrown.
    var granted = await character.ExchangeLockedAsync(session, [], [(1258002, 1)], null, true, true, b => {
    b.Add(new LansaNix.Server.Accounts.Persistence.RealmStatePlan(LansaNix.Server.Accounts.Persistence.RealmStateKind.TerritoryEscort, JsonSerializer.SerializeToUtf8Bytes(ledger))); b.WithEventEconomy(mutation); }, 0, null, default, null, null, null, 0, 0, null, true, () => {
    BeforeCargoApplyForTest?.Invoke();
    // The commit callback copies the ledger so that later changes to the live ledger do not alter
    // the committed snapshot.
    _committedLedger = CopyLedger(ledger); PublishSnapshots();
   }, null, null, null, null); if (granted is null) { cargo.Picked = false; return 159; } } catch { var committed = await accounts.ReadAsync<byte[]>(new LansaNix.Server.Accounts.Persistence.TerritoryRealmReadPlan(LansaNix.Server.Accounts.Persistence.RealmStateKind.TerritoryEscort)); var proven = committed is null ? null : JsonSerializer.Deserialize<Ledger>(committed); if (proven?.Cargo.TryGetValue(id, out var provenCargo) == true && provenCargo.Picked) { _committedLedger = CopyLedger(proven); ledger = CopyLedger(proven); PublishSnapshots(); await _actorGate.WaitAsync(); try { var cargoUid=CargoUidBase|id; if(_liveCargo.TryRemove(cargoUid,out var actor)) await world.RemoveUnitAsync(actor);} finally{_actorGate.Release();} } else cargo.Picked = false; throw; }
   return 0; } }
  finally { _gate.Release(); }
 }

 /// <summary>Only members of another guild on the escort line may hit a tracked cart.</summary>
 public bool CanHitCart(GameSession attacker, MonsterUnit monster)
 { if (!_liveCarts.TryGetValue(monster.Uid, out var live)) return true; if (!Playing || !EscortLine(attacker) || attacker.WorldScene != monster.WorldScene || Own(attacker) is not { } guild) return false; return guild.Id != live.Guild; }
 /// <summary>
 /// Players are hostile only when escort play is on, and neither player is leaving a scene. Both
 /// must be on the escort line in the same world scene, with different roles. The attacker's map
 /// must appear in EscortPointAreaConfig, and both players must belong to different guilds. A
 /// player without a guild is never hostile.
 /// </summary>
 public bool Hostile(GameSession attacker, GameSession target) { if (!Playing || _leavingEscort.ContainsKey(attacker)||_leavingEscort.ContainsKey(target) || !EscortLine(attacker) || !EscortLine(target) || attacker.WorldScene != target.WorldScene || attacker.Role==null || target.Role==null || attacker.Role.Id==target.Role.Id || data.Table("EscortPointAreaConfig").Values.All(row=>GameData.Int(row,"_iMapId")!=attacker.SceneEntry)) return false; return Own(attacker) is { } attackerGuild && Own(target) is { } targetGuild && attackerGuild.Id != targetGuild.Id; }
 /// <summary>
 /// Sessions without a role, without escort state or off the escort line reserve no keys.
 /// </summary>
 Game.Ownership.ReservationKey[] SceneKeys(GameSession session) => session.Role == null || session.TerritoryEscort == null || !EscortLine(session)
  ? [] : MutationKeys(session, false);

 async Task SceneLoadedAsync(GameSession session)
 {
  // Clearing the leaving mark first lets Hostile count the session again once it has loaded.
  _leavingEscort.TryRemove(session, out _);
  if (session.Role == null || session.TerritoryEscort == null || !EscortLine(session)) return;
  await RefreshCartActorsAsync(); await RefreshCargoActorsAsync(); await SendCartsAsync(session);
 }
 /// <summary>
 /// Only the keys of _leavingEscort matter; it is used as a set, so the value 1 carries no meaning.
 /// </summary>
 Task SceneLeavingAsync(GameSession session)
 {
  _leavingEscort[session] = 1;
  return Task.CompletedTask;
 }

 MonsterUnit MakeCart(CartState cart, GameSession owner)
 {
  // Cart type 0 uses template 4910001; every other type uses 4910002.
  int templateId = cart.Type == 0 ? 4910001 : 4910002; var npc = data.Row("NPCConfig", templateId)!.Value;
  // Stat ids missing from the attribute row read as 0.
  var attribute = data.Row("AttriMonsterConfig", GameData.Int(npc, "_iAttribute"))!.Value; var stats = GameData.Pairs(attribute,"_kAttri").ToDictionary(x=>x.Item1,x=>x.Item2); long Stat(int id)=>(long)stats.GetValueOrDefault(id);
  var level = (int)GameData.Int(npc,"_iLevel");
  // Max HP comes from stat 101 and is floored at 1.
  var template = new MonsterTemplate(templateId,level,Math.Max(1,Stat(101)),Stat(102),Stat(103),Stat(104),Stat(105),Stat(106),level+1,level,0,
      (int)GameData.Int(npc,"_iSpeed"),(int)GameData.Int(npc,"_iElement"),(int)GameData.Int(npc,"_iRace"),(int)GameData.Int(npc,"_iSize"),1,false,0,8000,0,0,0,0,0,0,0,500);
  var spawn = new SpawnPoint(-1,owner.Position.X,owner.Position.Y,owner.Position.Z,owner.Face,templateId);
  // The cart spawns 3 units along -X from its owner. With CurrentHp 900 and a max of 600 it gets
  // 600, and with CurrentHp 0 it gets full HP.
  return new MonsterUnit { Uid=CartUidBase|cart.Id, SceneEntry=owner.SceneEntry, X=owner.Position.X-3, Y=owner.Position.Y, Z=owner.Position.Z, Face=owner.Face, Template=template, Group=new SpawnGroup(-1,false,1,0,[],[spawn]), Home=spawn, Hp=cart.CurrentHp>0?Math.Min(cart.CurrentHp,template.MaxHp):template.MaxHp, BornTimeMs=MonsterService.NowMs };
 }

 /// <summary>Remove stale cart actors and spawn or move carts beside their owners.</summary>
 async Task RefreshCartActorsAsync()
 {
  // Destroyed carts are collected here and broadcast only after the actor gate is released.
  List<(CartState cart, long scene)> finalized=[];
  // The cart states are copied under the gate, which is then released before any world calls are
  // made.
  using var reservation = await EnterGateAsync("escort/cart actors");
  CartState[] wanted;
  using var stagedEscortLedger = StageLedger();
  try {
   wanted = ledger.Carts.Values.Select(c=>new CartState{Id=c.Id,Guild=c.Guild,Owner=c.Owner,Round=c.Round,Type=c.Type,Point=c.Point,Count=c.Count,OriginCount=c.OriginCount,DamageTier=c.DamageTier,CurrentHp=c.CurrentHp,Started=c.Started,Scene=c.Scene}).ToArray();
  } finally { stagedEscortLedger.Dispose(); _gate.Release(); reservation?.Dispose(); }
  await _actorGate.WaitAsync();
  try {
  // A cart is wanted only while its owner is online, not loading and on the escort line.
  HashSet<long> ids=wanted.Where(c=>sessions.All().Any(s=>s.Role?.Id==c.Owner && !s.SceneLoading && EscortLine(s))).Select(c=>CartUidBase|c.Id).ToHashSet();
  // Precedence groups this as (unwanted and not pending destruction) or dead, so dead actors are
  // always removed.
  foreach(var (uid,live) in _liveCarts.ToArray().Where(x=>!ids.Contains(x.Key) && !_pendingDestroyed.ContainsKey(x.Key)||x.Value.Monster.Dead))
   if(_liveCarts.TryRemove(uid,out _))
   {
    // A dead cart that is still wanted and not pending destruction waits out a respawn delay
    // instead of reappearing at once.
    if(live.Monster.Dead && ids.Contains(uid) && !_pendingDestroyed.ContainsKey(uid)) DeferCartRespawn(live.Monster);
    await world.RemoveUnitAsync(live.Monster);
    if(_pendingDestroyed.TryRemove(uid,out var cart)) finalized.Add((cart,live.Monster.SceneEntry));
   }
  foreach(var (uid,cart) in _pendingDestroyed.ToArray())
  {
   var hasLive=_liveCarts.TryGetValue(uid,out var live);
   // Pending carts with no live actor or a dead one are finalized, using the actor's scene if it
   // has one and otherwise the ledger scene.
   if(!hasLive||live.Monster.Dead) if(_pendingDestroyed.TryRemove(uid,out _)) finalized.Add((cart,hasLive?live.Monster.SceneEntry:cart.Scene));
  }
  foreach(var cart in wanted)
  {
   var owner=sessions.All().FirstOrDefault(s=>s.Role?.Id==cart.Owner && !s.SceneLoading && EscortLine(s)); if(owner==null)continue;
   // Respawn stays blocked until NowMs reaches the stored time, and the entry is cleared once that
   // time is reached.
   long uid=CartUidBase|cart.Id; if(_cartRespawnAfter.TryGetValue(uid,out var nextAt)){ if(MonsterService.NowMs<nextAt)continue; _cartRespawnAfter.TryRemove(uid,out _); }
   if(!_liveCarts.TryGetValue(uid,out var entry)) { var unit=MakeCart(cart,owner);_liveCarts[uid]=(unit,cart.Guild,cart.Owner);await world.AddUnitAsync(unit); continue;}
   var actor=entry.Monster;
   // A scene change re-adds the actor; in the same scene it is moved only when more than 3.5 units
   // from the owner, which is the only case that also updates Face.
   if(actor.SceneEntry!=owner.SceneEntry){await world.RemoveUnitAsync(actor);actor.SceneEntry=owner.SceneEntry;actor.X=owner.Position.X-3;actor.Y=owner.Position.Y;actor.Z=owner.Position.Z;await world.AddUnitAsync(actor);}
   else if(!Near(actor.Pos,owner.Position,3.5f)){actor.X=owner.Position.X-3;actor.Y=owner.Position.Y;actor.Z=owner.Position.Z;actor.Face=owner.Face;await world.MoveUnitAsync(actor,new MovementChangeNtf{Uid=actor.Uid,TransType=MovementTransitionType.MoveTransNormal,MovementInfo=new MovementInfo{Pos=actor.Pos,ServerTime=MonsterService.NowMs,Face=actor.Face,MoveType=MovementType.MoveTypeNone}});}
  }
  } finally { _actorGate.Release(); }
  foreach(var (cart,scene) in finalized)
  {
   await BroadcastCartDestroyedAsync(cart,scene);
   // Every escort player in the scene of a destroyed cart gets a fresh score.
   await RoleFanout.EachAsync(sessions.All().Where(s=>s.SceneEntry==scene && EscortLine(s) && s.TerritoryEscort!=null),SendScoreAsync);
  }
  // Cargo actors are resynced after any cart has been finalized.
  if(finalized.Count>0) await RefreshCargoActorsAsync();
 }

 async Task RefreshCargoActorsAsync()
 {
  using var reservation = await EnterGateAsync("escort/cargo actors");
  CargoState[] wanted;
  using var stagedEscortLedger = StageLedger();
  try {
   // Only unpicked and unexpired cargo gets an actor.
   wanted = ledger.Cargo.Values.Where(x=>!x.Picked && x.Expires>clock.Now)
                        .Select(x=>new CargoState{Id=x.Id,Scene=x.Scene,LooterGuild=x.LooterGuild,X=x.X,Y=x.Y,Z=x.Z,FreeAfter=x.FreeAfter,Expires=x.Expires}).ToArray();
  } finally { stagedEscortLedger.Dispose(); _gate.Release(); reservation?.Dispose(); }
  await _actorGate.WaitAsync();
  try {
  var ids=wanted.Select(x=>CargoUidBase|x.Id).ToHashSet();
  // Cargo no longer wanted is removed, missing cargo is added, and existing cargo units are never
  // moved.
  foreach(var (uid,unit) in _liveCargo.ToArray().Where(x=>!ids.Contains(x.Key))) if(_liveCargo.TryRemove(uid,out _))await world.RemoveUnitAsync(unit);
  foreach(var cargo in wanted){long uid=CargoUidBase|cargo.Id;if(!_liveCargo.ContainsKey(uid)){var actor=new CargoUnit{Uid=uid,SceneEntry=cargo.Scene,X=cargo.X,Y=cargo.Y,Z=cargo.Z};_liveCargo[uid]=actor;await world.AddUnitAsync(actor);}}
  } finally { _actorGate.Release(); }
 }

 async Task CartKilledAsync(GameSession killer, MonsterUnit monster)
 {
  // A killed cart that is not pending destruction only gets a respawn delay.
  _liveCarts.TryRemove(monster.Uid,out _); if(!_pendingDestroyed.TryRemove(monster.Uid,out var cart)){ DeferCartRespawn(monster);return;}
  await BroadcastCartDestroyedAsync(cart,monster.SceneEntry);
  await SendScoreAsync(killer);await RefreshCartActorsAsync();await RefreshCargoActorsAsync();
 }
 void DeferCartRespawn(MonsterUnit monster)
 {
  // Wait out the body window, then refresh the actors only.
  long delay = monster.Template.BodyRemainMs + 250; _cartRespawnAfter[monster.Uid]=MonsterService.NowMs+delay;
  // The delay is the template's body time plus 250 ms, so a 3000 ms body gives 3250 ms. The
  // scheduled refresh respawns the cart once the time stored above has passed.
  loop.ScheduleRuntime(TimeSpan.FromMilliseconds(delay), RefreshCartActorsAsync, "DeferCartRespawn");
 }
 /// <summary>
 /// Only players in that scene on the escort line who are not loading receive the destroy notice.
 /// </summary>
 async Task BroadcastCartDestroyedAsync(CartState cart,long scene) => await RoleFanout.EachAsync(sessions.All().Where(s=>s.SceneEntry==scene && EscortLine(s) && !s.SceneLoading),peer=>peer.SendGameAsync(CartNtf,new TerritoryWarsEscortCartNtf{CartInfo=CartWire(cart),Reason=TerritoryWarEscortCartChangeReason.Destroy}));
}
