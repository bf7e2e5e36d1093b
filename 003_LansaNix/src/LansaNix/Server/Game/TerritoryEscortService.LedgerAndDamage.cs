/*
 * Keeps the Territory Wars escort ledger of carts, cargo, goods, listings and scores, and turns
 * cart damage and PvP kills into cargo drops and guild and role score. Every change follows one
 * path: EnterGateAsync takes `_gate` and a reservation, StageLedger swaps in a private copy, the
 * handler edits that copy through the `ledger` property, CommitAsync persists a role transaction,
 * and the finally block releases all three. The constructor registers the combat handlers.
 * PvpRecorded writes recent hostile hits that PlayerKilledAsync later consumes to pay assist
 * points.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryEscortService:IGameTicker
{
 /// <summary>
 /// Keyed by monster uid. Damage to a monster missing here is ignored, and the stored Role is sent
 /// as FollowPlayer when a tier changes.
 /// </summary>
 private readonly ConcurrentDictionary<long,(MonsterUnit Monster,long Guild,long Role)> _liveCarts=new();
 /// <summary>
 /// Carts whose hit took them to 0 HP, keyed by monster uid and filled only after the destruction
 /// is durable or confirmed to have landed.
 /// </summary>
 private readonly ConcurrentDictionary<long,CartState> _pendingDestroyed=new();
 private readonly ConcurrentDictionary<long,long> _cartRespawnAfter=new();
 private readonly ConcurrentDictionary<long,CargoUnit> _liveCargo=new();
 /// <summary>
 /// Victim role, then attacker role, then the clock time of that attacker's latest hostile hit.
 /// Only the newest hit per pair is kept.
 /// </summary>
 private readonly ConcurrentDictionary<long,ConcurrentDictionary<long,long>> _pvpHits=new();
 private readonly SemaphoreSlim _actorGate=new(1,1);
 private readonly ConcurrentDictionary<GameSession,byte> _leavingEscort=new();
 // The single Territory Wars ledger serializes over entity/realm seams with
 // the rest of the game. This legacy gate guarantees one mutation transaction.
 private readonly SemaphoreSlim _gate=new(1,1);
 /// <summary>
 /// The ledger that work outside any stage sees; the `ledger` setter replaces it whole when no
 /// stage is active.
 /// </summary>
 private Ledger _committedLedger=new();
 /// <summary>
 /// AsyncLocal, so a stage opened in one async flow is visible only to that flow and its
 /// continuations.
 /// </summary>
 private readonly AsyncLocal<LedgerStage> _stagedLedger=new();
 private Dictionary<long,long> _goodsSnapshot=new();
 private Dictionary<(long Guild,int Round),long> _scoreSnapshot=new();
 private string _committedEpoch="";
 public List<Action<GameSession>> CartStarted { get; } = new();
 private readonly ConcurrentDictionary<(long,int),Romsg.EscortMarkPos> _marks=new();
 private readonly ConcurrentDictionary<long,TransferInvitation> _transferInvites=new();
 public Func<int,long> OwnerOf { get; set; }
 public Func<long,int> GuildPoint { get; set; }
 private readonly ConcurrentDictionary<(long Cart,long Type),int> _lastSceneCounts=new();
 private long _nextInvite=1;
 private int _lastStageType=int.MinValue;
 private readonly AccountStore _accounts;
 private readonly GuildStore _guilds;
 private readonly GuildService _guildService;
 private readonly RoleStore _roles;
 private readonly GameData _data;
 private readonly CharacterService _character;
 private readonly SessionRegistry _sessions;
 private readonly TeamService _teams;
 private readonly TerritoryWarsClock _clock;
 private readonly AwardService _awards;
 private readonly SceneService _scene;
 private readonly GameLoop _loop;
 private readonly World _world;
 private readonly WorldData _maps;

 public TerritoryEscortService(AccountStore accounts,GuildStore guilds,GuildService guildService,
  RoleStore roles,GameData data,CharacterService character,SessionRegistry sessions,TeamService teams,
  TerritoryWarsClock clock,AwardService awards,SceneService scene,GameLoop loop,World world,WorldData maps,CombatService combat)
  :this(accounts,guilds,guildService,roles,data,character,sessions,teams,clock,awards,scene,loop,world,maps)
 {
  _accounts=accounts;_guilds=guilds;_guildService=guildService;
  _roles=roles;_data=data;_character=character;_sessions=sessions;_teams=teams;_clock=clock;
  _awards=awards;_scene=scene;_loop=loop;_world=world;_maps=maps;
  // A missing record or a null deserialization both start from an empty ledger.
  var raw=accounts.ReadSync<byte[]>(new TerritoryRealmReadPlan(RealmStateKind.TerritoryEscort));
  ledger=raw==null?new():JsonSerializer.Deserialize<Ledger>(raw)??new();
  // Compatibility seed: an older play entry had no ScoresByRound. Only the
  // first round is backfilled; already-scored rounds remain immutable.
  foreach(var(role,play)in ledger.Play){if(!ledger.ScoresByRound.TryGetValue(role,out var scores)||!scores.ContainsKey(play.Round)){scores??=ledger.ScoresByRound[role]=new();scores[play.Round]=play.Score;}}
  // Runs after the backfill, so whatever it derives from the ledger includes the seeded round
  // scores.
  PublishSnapshots();
  scene.Loaded.Add(SceneLoadedAsync);
  scene.LoadedKeys.Add(SceneKeys);
  scene.Leaving.Add(SceneLeavingAsync);
  combat.Killed.Add(CartKilledAsync);
  combat.MonsterDamageApplied.Add(CartDamagedAsync);
  combat.PvpDealt.Add(PvpRecorded);
  combat.PlayerKilled.Add(PlayerKilledAsync);
 }

 /// <summary>
 /// 0 means no role; CartDamagedAsync treats 0 as a reason to stop.
 /// </summary>
 private static long RoleId(GameSession s)=>s.Role?.Id??0;
 private GuildStore.State Own(GameSession s)=>s.Role==null?null:_guilds.ForRole(s.Role.Id);
 /// <summary>
 /// True for a guild member whose Official is 1, or whose Official value appears in the guild's
 /// list for that right; a null guild or a non-member gives false.
 /// </summary>
 private static bool Right(GuildStore.State g,long role,int right)=>g!=null&&g.Members.TryGetValue(role,out var m)&&(m.Official==1||(g.Rights.GetValueOrDefault(right)?.Contains(m.Official)??false));
 /// <summary>
 /// Returns 0 when allowed, otherwise one of two fixed codes that separate having no guild from
 /// lacking right 16.
 /// </summary>
 private static int MarketPermission(GuildStore.State g,long role)=>g==null?462:!Right(g,role,16)?466:0;

 /// <summary>The fixed game-time round boundaries, shared through the one clock.</summary>
 private int Round=>_clock.Current.Round;
 /// <summary>
 /// Read from the clock on every access, so a phase change between the early check and the recheck
 /// under the gate is caught.
 /// </summary>
 private bool Trading=>_clock.Current.Type==1;
 private bool Playing=>_clock.Current.Type==2;

 /// <summary>
 /// Serializes through the `ledger` property, so inside an active stage it persists the staged copy
 /// rather than the committed one.
 /// </summary>
 private void Save(RoleItemPlanBuilder transaction)
  =>transaction.Add(new RealmStatePlan(RealmStateKind.TerritoryEscort,
   JsonSerializer.SerializeToUtf8Bytes(ledger)),null);

 // Reads inside an active stage see the staged copy only while the same
 // game-loop work permit owns it; other work sees a copy of the committed ledger.
 private Ledger ledger
 {
  get
  {
   // Without an active stage, reads return the committed instance itself, not a copy.
   var stage=_stagedLedger.Value;
   if(stage==null||!stage.Active)return _committedLedger;
   // A flow that inherited the stage but runs under another work permit gets a throwaway copy, so
   // its edits never reach either ledger.
   if(!ReferenceEquals(stage.Permit,_loop.CurrentWork))return CopyLedger(_committedLedger);
   return stage.Value;
  }
  set
  {
   var stage=_stagedLedger.Value;
   if(stage!=null&&stage.Active)
   {
    // Throws rather than writing to the committed ledger, so a mutation cannot bypass its stage.
    if(!ReferenceEquals(stage.Permit,_loop.CurrentWork))throw new InvalidOperationException("Escort stage escaped its game-loop work permit.");
    stage.Value=value;
    return;
   }
   _committedLedger=value;
  }
 }

 /// <summary>
 /// Deep copy by JSON round-trip; only members JsonSerializer handles survive it.
 /// </summary>
 private static Ledger CopyLedger(Ledger value)
  =>JsonSerializer.Deserialize<Ledger>(JsonSerializer.SerializeToUtf8Bytes(value));

 /// <summary>
 /// Disposing the lease deactivates the stage and restores the previous AsyncLocal value; it never
 /// copies the staged value back into `_committedLedger`.
 /// </summary>
 private IDisposable StageLedger()
 {
  var prior=_stagedLedger.Value;
  // Reads through `ledger`, so a stage nested inside another under the same permit starts from the
  // outer stage's uncommitted state.
  var stage=new LedgerStage(CopyLedger(ledger),_loop.CurrentWork);
  _stagedLedger.Value=stage;
  return new StageLease(()=>{stage.Active=false;_stagedLedger.Value=prior;});
 }

 /// <summary>
 /// Always includes the realm state key. Example: actor role 7 in guild 3 with no options gives the
 /// realm key, role 7 and guild 3. Ids of 0 or below are dropped.
 /// </summary>
 private ReservationKey[] MutationKeys(GameSession actor,bool includeOnlineRoles,IReadOnlyCollection<long> additionalRoles=null,IReadOnlyCollection<long> additionalGuilds=null,bool includeAllGuilds=false)
 {
  var keys=new HashSet<ReservationKey>{ReservationKey.Entity("realm","TerritoryEscort","state")};
  if(actor?.Role is {} role)keys.Add(ReservationKey.Role(role.Id,"WholeRole"));
  foreach(var id in additionalRoles??Array.Empty<long>())
   if(id>0)keys.Add(ReservationKey.Role(id,"WholeRole"));
  if(includeOnlineRoles)
  {
   foreach(var cart in ledger.Carts.Values)
    if(cart.Owner>0)keys.Add(ReservationKey.Role(cart.Owner,"WholeRole"));
   foreach(var session in _sessions.All().Where(s=>s.Role!=null&&s.TerritoryEscort!=null))
    keys.Add(ReservationKey.Role(session.Role.Id,"WholeRole"));
  }
  IEnumerable<long> all=includeAllGuilds
   ?ledger.Goods.Keys
    .Concat(ledger.Listings.Values.SelectMany(x=>new[]{x.Seller,x.Buyer}.Concat(x.Applications.Keys)))
    .Concat(ledger.Carts.Values.Select(x=>x.Guild))
    .Concat(_guilds.List().Select(g=>g.Id))
   :Array.Empty<long>();
  // A guildless actor maps to 0, which the id>0 filter removes.
  IEnumerable<long> own=actor!=null?new[]{Own(actor)?.Id??0}:Array.Empty<long>();
  foreach(var id in all.Concat(own).Concat(additionalGuilds??Array.Empty<long>()))
   if(id>0)keys.Add(ReservationKey.Entity("guild",id.ToString(CultureInfo.InvariantCulture),"state"));
  return keys.ToArray();
 }

 /// <summary>
 /// Without an owner registry it only waits on `_gate` and returns null, which callers dispose with
 /// ?.; in every case `_gate` is held on return and the caller must release it.
 /// </summary>
 private async Task<LegacyOwnerScope> EnterGateAsync(string origin,GameSession actor=null,bool includeOnlineRoles=false,IReadOnlyCollection<long> additionalRoles=null,IReadOnlyCollection<long> additionalGuilds=null,bool includeAllGuilds=false)
 {
  var owners=_loop.Owners;
  if(owners==null){await _gate.WaitAsync();return null;}
  while(true)
  {
   var scope=await owners.EnterWithGateAsync(origin,_gate,MutationKeys(actor,includeOnlineRoles,additionalRoles,additionalGuilds,includeAllGuilds),default);
   // Recomputed after the wait because carts, sessions or guild membership may have changed while
   // queued.
   var needed=MutationKeys(actor,includeOnlineRoles,additionalRoles,additionalGuilds,includeAllGuilds);
   // Returns only if the reservation covers the new key set or the audit accepts the gap;
   // otherwise it retries.
   if(owners.Reservations.Covers(scope.Context.Operation,needed)||owners.AuditUncovered($"{origin} under {scope.Context.Origin} needs {string.Join<ReservationKey>(",",needed)}"))return scope;
   // Both the gate and the scope are released before retrying with the new key set.
   _gate.Release();
   scope.Dispose();
  }
 }

 private async Task CartDamagedAsync(GameSession attacker,MonsterUnit monster,long effectiveDamage)
 {
  // Cheap filters run before waiting on the gate; every condition is checked again under it.
  if(effectiveDamage<=0||!Playing||!_liveCarts.TryGetValue(monster.Uid,out var live))return;
  var guild=Own(attacker);
  if(guild==null||guild.Id==live.Guild)return;
  // Identity is captured before the awaits, so the rechecks can detect a relog, a reattach or a
  // scene change during the wait.
  long attackerRole=RoleId(attacker);
  var attackerAttachment=attacker.Attachment;
  long attackerScene=attacker.SceneEntry,attackerInstance=attacker.InstanceId;
  bool changedTier=false;
  int remaining=0;
  using var reservation=await EnterGateAsync("escort/cart damage",attacker);
  using var stagedEscortLedger=StageLedger();
  try
  {
   if(attackerRole==0||attacker.Role?.Id!=attackerRole||!ReferenceEquals(attacker.Attachment,attackerAttachment)
    ||attacker.SceneEntry!=attackerScene||attacker.WorldScene!=monster.WorldScene||attacker.InstanceId!=attackerInstance
    ||!EscortLine(attacker)||Own(attacker)?.Id!=guild.Id||!Playing)return;
   // Ledger carts are keyed by the monster uid with the CartUidBase bits cleared.
   if(!ledger.Carts.TryGetValue(monster.Uid&~CartUidBase,out var cart))return;
   var transaction=_roles.NewTransaction();
   bool durable=false;
   RoleState scoredRole=null;
   // A stored HP of 0 means the cart was never hit, so full HP is used as the prior value for
   // landing detection.
   long priorHp=cart.CurrentHp>0?cart.CurrentHp:monster.Template.MaxHp;
   long hitHp=Math.Max(0,monster.Hp);
   try
   {
    var config=_data.Row("EscortCartConfig",cart.Type==0?4910001:4910002).Value;
    var levels=config.GetProperty("_kDamageLevelArgs");
    var drops=config.GetProperty("_kDrops");
    long hp=Math.Max(0,monster.Hp);
    int origin=cart.OriginCount==0?cart.Count:cart.OriginCount;
    long score=0;
    // Crosses every tier whose threshold HP has reached. Example: MaxHp 1000, hp 450, percents 70
    // then 40: 45000 ≤ 70000 passes tier 0, then 45000 > 40000 stops.
    for(int tier=cart.DamageTier;tier<levels.GetArrayLength();tier++)
    {
     int percent=(int)GameData.Number(levels[tier][1]).GetValueOrDefault();
     if(hp*100>monster.Template.MaxHp*percent)break;
     // Drop columns are cumulative, so tier n spawns the cargo between the previous tier's value
     // and its own.
     int from=tier==0?0:(int)GameData.Number(drops[tier-1][1]).GetValueOrDefault();
     int to=(int)GameData.Number(drops[tier][1]).GetValueOrDefault();
     for(int u=from;u<to;u++)
     {
      long id=ledger.NextCargoId++;
      // Cargo is laid out three per row, 1.5 apart, centred on the cart, with FreeAfter and
      // Expires offsets of 300 and 1800 from the clock.
      ledger.Cargo[id]=new CargoState{Id=id,Scene=monster.SceneEntry,LooterGuild=guild.Id,
       X=monster.X+(u%3-1)*1.5f,Y=monster.Y,Z=monster.Z+u/3*1.5f,
       FreeAfter=_clock.Now+300,Expires=_clock.Now+1800};
     }
     // Each tier loses ceil(20% of the original count). Origin 30 loses 6 and scores (long)1.2 =
     // 1; origin 10 loses 2 and scores 0.
     int lost=Math.Min(cart.Count,(int)Math.Ceiling(origin*0.2));
     cart.Count-=lost;
     score+=(long)(lost*0.2);
     cart.DamageTier=tier+1;
     changedTier=true;
    }
    cart.CurrentHp=hp;
    remaining=cart.Count;
    // On destruction the looter also gets half the remaining count, truncated, and the cart leaves
    // the ledger.
    if(hp==0)
    {
     score+=(long)(cart.Count*0.5);
     ledger.Carts.Remove(cart.Id);
    }
    if(score>0)
    {
     AddGuildScore(guild.Id,score);
     if(attacker.TerritoryEscort!=null)
     {
      scoredRole=CopyRole(attacker.TerritoryEscort);
      // checked, so an overflow throws into the catch and rolls the stage back.
      scoredRole.ScoreByRound[Round]=checked(scoredRole.ScoreByRound.GetValueOrDefault(Round)+score);
      SaveRole(attackerRole,scoredRole,transaction);
     }
    }
    await CommitAsync(transaction,"cart-damage",$"escort-cart:{Epoch}:{cart.Id}:damage:{cart.DamageTier}:{cart.CurrentHp}",attacker,null,null,null);
    durable=true;
    // The new role state is applied only if the session still has the same role and attachment.
    if(scoredRole!=null&&attacker.Role?.Id==attackerRole&&ReferenceEquals(attacker.Attachment,attackerAttachment))
     attacker.TerritoryEscort=scoredRole;
    if(hp==0)_pendingDestroyed[monster.Uid]=cart;
   }
   catch
   {
    // Restores the committed ledger, then checks whether the failed commit actually persisted.
    if(!durable)
    {
     RestoreCommittedLedger();
     // For a kill, landing means the cart is gone; otherwise the stored HP must equal the hit HP
     // and be below the prior HP.
     bool landed=hitHp==0
      ?!ledger.Carts.ContainsKey(cart.Id)
      :ledger.Carts.TryGetValue(cart.Id,out var stored)&&stored.CurrentHp==hitHp&&hitHp<priorHp;
     if(landed&&attacker.Role?.Id==attackerRole&&ReferenceEquals(attacker.Attachment,attackerAttachment))
     {
      var saved=_roles.LoadTerritoryEscort(attacker.Role.Id);
      attacker.TerritoryEscort=saved!=null?JsonSerializer.Deserialize<RoleState>(saved):new RoleState();
     }
     if(landed&&hitHp==0)_pendingDestroyed[monster.Uid]=cart;
     // When the hit did not land, the monster's HP is reset to the ledger value and viewers are
     // told.
     if(!landed&&monster.Hp>0&&ledger.Carts.TryGetValue(monster.Uid&~CartUidBase,out var kept))
     {
      monster.Hp=kept.CurrentHp>0?kept.CurrentHp:monster.Template.MaxHp;
      _loop.PostRuntime(()=>_world.ToUnitViewersAsync(monster,31048,MonsterService.Hp(monster)),nameof(CartDamagedAsync));
     }
    }
    throw;
   }
  }
  finally
  {
   // Releases in order: stage, then gate, then reservation.
   stagedEscortLedger.Dispose();
   _gate.Release();
   reservation?.Dispose();
  }
  // Viewers and scores are updated only when a tier was crossed.
  if(!changedTier)return;
  await RoleFanout.EachAsync(_sessions.All().Where(s=>s.WorldScene==monster.WorldScene&&!s.SceneLoading),
   peer=>peer.SendGameAsync(CartVarNtf,new TerritoryWarsEscortCartInfoChange{Uuid=monster.Uid&~CartUidBase,
    CartVarinfo=new EscortCartVarInfo{CurNum=remaining,FollowPlayer=live.Role}}));
  await SendScoreAsync(attacker);
  await RefreshCargoActorsAsync();
 }

 private void PvpRecorded(GameSession attacker,GameSession victim,long damage,bool lethal)
 {
  if(!Hostile(attacker,victim)||damage<=0)return;
  // Overwrites the attacker's entry with the current time, so only the latest hit counts.
  _pvpHits.GetOrAdd(victim.Role.Id,_=>new ConcurrentDictionary<long,long>())[attacker.Role.Id]=_clock.Now;
 }

 private async Task PlayerKilledAsync(GameSession killer,GameSession victim)
 {
  if(!Hostile(killer,victim))return;
  // Removed so the same hits cannot score a later kill of this victim.
  var recent=_pvpHits.TryRemove(victim.Role.Id,out var hits)?hits:new ConcurrentDictionary<long,long>();
  // The killer plus anyone who hit the victim within 30 time units; the victim is excluded. The
  // killer earns 1000 points and each assister 500.
  var scorers=_sessions.All().Where(s=>s.Role!=null&&(ReferenceEquals(s,killer)
   ||recent.TryGetValue(s.Role.Id,out var at)&&_clock.Now-at<=30&&!ReferenceEquals(s,victim))).ToArray();
  var selected=scorers.ToDictionary(s=>s,s=>(s.Role,s.Attachment));
  var victimRole=victim.Role;
  var victimAttachment=victim.Attachment;
  // Reserves every scorer's role and the victim's role up front.
  using var reservation=await EnterGateAsync("escort/player kill",killer,false,[..scorers.Select(s=>s.Role.Id),victim.Role.Id]);
  using var stagedEscortLedger=StageLedger();
  try
  {
   if(!ReferenceEquals(victim.Role,victimRole)||!ReferenceEquals(victim.Attachment,victimAttachment))return;
   var transaction=_roles.NewTransaction();
   var stagedScores=new List<(GameSession Session,long Role,object Attachment,RoleState State)>();
   foreach(var scorer in scorers)
   {
    // Skips scorers who changed role or attachment during the wait, or who are not in the escort.
    if(!ReferenceEquals(scorer.Role,selected[scorer].Role)||!ReferenceEquals(scorer.Attachment,selected[scorer].Attachment)||scorer.TerritoryEscort==null)continue;
    var guild=Own(scorer);
    // No points for a scorer without a guild or for killing a guildmate.
    if(guild==null||Own(victim)?.Id==guild.Id)continue;
    long points=ReferenceEquals(scorer,killer)?1000:500;
    var role=CopyRole(scorer.TerritoryEscort);
    role.ScoreByRound[Round]=checked(role.ScoreByRound.GetValueOrDefault(Round)+points);
    AddGuildScore(guild.Id,points);
    SaveRole(scorer.Role.Id,role,transaction);
    stagedScores.Add((scorer,scorer.Role.Id,scorer.Attachment,role));
   }
   // Commits even when no scorer qualified.
   await CommitAsync(transaction,"player-kill",null,killer,null,null,null);
   foreach(var staged in stagedScores)
    if(staged.Session.Role?.Id==staged.Role&&ReferenceEquals(staged.Session.Attachment,staged.Attachment))
     staged.Session.TerritoryEscort=staged.State;
  }
  finally
  {
   stagedEscortLedger.Dispose();
   _gate.Release();
   reservation?.Dispose();
  }
  // Sends scores to scorers still in the escort after the gate is released.
  await RoleFanout.EachAsync(scorers.Where(s=>s.TerritoryEscort!=null),SendScoreAsync);
 }
}
