/*
 * Runs the treasure-map activity and the battle-pass helpers of the new-activity service. Using a
 * map item picks a random treasure point on the current scene and stores a cursor in the role's
 * activity runtime. Sync expires that cursor after a fixed window, and scene load spawns either
 * the treasure NPC or the pending monster. Killing that monster mails the owner's award under the
 * owner's activity gate, then mails assist awards to other roles that damaged it, tracked per
 * monster uid in _treasureHelpers. Each runtime change is made on a clone, stored as the
 * activity_runtime blob, and swapped into the session only in a commit callback.
 */
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
 private async Task<int> StartTreasureMapAsync(GameSession session,ItemUseReq req,Action<RoleItemPlanBuilder> persistCooldown,Action publishCooldown)
 {
  var error=ActivityError(session,106,6,false);if(error!=0)return error;
  // Exactly one map is consumed per use; any other count is rejected before the item is looked up.
  if(req.ItemCount!=1)return 82;
  var item=session.Items.FirstOrDefault(i=>i.Guid==req.ItemGuid&&i.Grid==0);
  if(item==null||item.Entry is not (1112001 or 1112002)||item.Stack<1||item.IsLocked)return 150;
  var current=session.ActivityRuntime.AdventureTreasure;
  if(current.PendingMonsterAward!=0)return 179;
  // An unexpired hunt blocks a new one: the result is 179 when the player already stands on the
  // point's scene and 6502 otherwise.
  if(current.PointId!=0&&Now<current.Began+10800)
   return _scene.TreasurePoint(current.PointId)?.Item1==session.SceneEntry?179:6502;
  // Candidates are points on the current map that the scene also knows, sorted by id so the random
  // index below always maps to the same row for the same table.
  var candidates=_data.Table("TreasureHuntMapPointConfig").Values
   .Where(r=>GameData.Int(r,"_iId")>0&&GameData.Int(r,"_iMapId")==session.SceneEntry
     &&_scene.TreasurePoint(GameData.Int(r,"_iId"))!=null)
   .OrderBy(r=>GameData.Int(r,"_iId")).ToArray();
  if(candidates.Length==0)return 6502;
  var point=candidates[Random.Shared.Next(candidates.Length)];
  // Changes go to a clone; the session's runtime is replaced only once committed, so a failed
  // exchange leaves the in-memory state untouched.
  var runtime=CloneRuntime(session);
  // The new cursor always starts at group 1 and records which of the two map entries was used.
  runtime.AdventureTreasure=new(){PointId=GameData.Int(point,"_iId"),GroupId=1,ItemId=item.Entry,Began=Now};
  // The exchange removes one of this exact item guid; the same transaction stores the runtime, the
  // cooldown and the economy evidence, and the committed callback swaps the runtime and publishes
  // the cooldown.
  var committed=await _character.ExchangeLockedAsync(
   session,Array.Empty<(int,long)>(),Array.Empty<(int,int)>(),new Dictionary<long,int>{[item.Guid]=1},false,false,
   tx=>{
    tx.RoleBlob(session.Role.Id,"activity_runtime",
     JsonSerializer.SerializeToUtf8Bytes(runtime));
    persistCooldown(tx);
    tx.WithEconomy(_character.FamilyEconomy(
     session,"cd13a/character-treasure-use",[(item.Entry,1L)],[],
     new{item.Guid,runtime.AdventureTreasure}));
   },committed:()=>{session.ActivityRuntime=runtime;publishCooldown();});
  // A null result means nothing was committed, so the session keeps its old runtime and the item.
  if(committed==null)return 154;
  await SyncAsync(session);
  await _scene.SpawnTreasureNpcAsync(session);
  return 0;
 }
 /// <summary>
 /// Clears a hunt whose window has passed, removes its NPC, then sends the cursor to the client.
 /// </summary>
 private async Task SyncTreasureAsync(GameSession session,DeadlineLease lease)
 {
  var cursor=session.ActivityRuntime.AdventureTreasure;
  if(cursor.PointId!=0&&cursor.Began+10800<=Now)
  {
   var runtime=CloneRuntime(session);runtime.AdventureTreasure=new();
   var tx=_roles.NewTransaction();tx.RoleBlob(session.Role.Id,"activity_runtime",JsonSerializer.SerializeToUtf8Bytes(runtime));
   // The escrow entry carries an amount of 0 and serves only as an evidence record of the expired
   // point.
   tx.WithEscrowEconomy(new EscrowEconomyIntent("activity/treasure-expire",session.Account??"",session.Role.Id,
    null,0,EconomyReason.TradeEscrow).Evidence(new{session.Role.Id,cursor.PointId,cursor.Began}));
   await _roles.CommitAsync(tx,"activity/treasure-expire",_=>session.ActivityRuntime=runtime);
   cursor=runtime.AdventureTreasure;
   await _scene.RemoveTreasureNpcAsync(session);
   // After the awaits the deadline lease may have been replaced; a stale caller stops without
   // sending the sync.
   if(!_deadlines.IsCurrent(session,lease))return;
  }
  await CharacterService.SyncAsync(session,5064,new DBTreasureInfo
  {PointId=cursor.PointId,GroupId=cursor.GroupId,ItemId=cursor.ItemId,EventId=cursor.EventId});
 }
 /// <summary>
 /// True when the row's _kGroupId array holds groupId; a missing field or a non-array value gives
 /// false.
 /// </summary>
 private static bool TreasureGroup(JsonElement row,long groupId)=>row.TryGetProperty("_kGroupId",out var groups)&&groups.ValueKind==JsonValueKind.Array&&groups.EnumerateArray().Any(v=>GameData.Number(v)==groupId);
 private int TreasureCounterItem(GameSession session)
 {
  // Take(2) is enough to detect ambiguity: with distinct items {5001} the result is 5001, with
  // {5001,5002} it is 0.
  var values=_data.Table("GenericStageRewardsConfig").Values.Where(row=>TowerService.FitsPlayBook(row,Playbook(session))).Select(row=>new GenericStageRewardsConfig(row)).Where(row=>row.Type==8).
      Select(row=>row.Item).Distinct().Take(2).ToArray();
  if(values.Length!=1||values[0]<=0||values[0]>int.MaxValue
     ||_data.Row("ItemConfig",values[0])==null)return 0;
  return (int)values[0];
 }
 /// <summary>
 /// Reads _iAction[0][index]; for [[3,7]] and index 1 this gives 7, and any missing level gives 0.
 /// </summary>
 private static int TreasureAction(JsonElement row,int index)=>row.TryGetProperty("_iAction",out var a)&&a.ValueKind==JsonValueKind.Array&&a.GetArrayLength()>0&&a[0].ValueKind==JsonValueKind.Array&&a[0].GetArrayLength()>index?(int)GameData.Number(a[0][index]).GetValueOrDefault():0;
 private async Task OnTreasureMonsterKilledAsync(GameSession killer,MonsterUnit dead)
 {
  // The owner is the session whose cursor waits on this monster uid; with no owner, the helper
  // list is dropped.
  var owner=_sessions.All().FirstOrDefault(s=>s.ActivityRuntime.AdventureTreasure.PendingMonsterUid==dead.Uid);
  if(owner==null){_treasureHelpers.TryRemove(dead.Uid,out _);return;}
  var role=owner.Role;var attachment=owner.Attachment;long assist=0;
  using(var scope=owner.Owners==null?null:
   await owner.Owners.EnterWithGateAsync("treasure monster award",owner.ActivityGate,
    [ReservationKey.Realm],default))
  {
   // With no ownership scope the gate is taken directly; the finally releases it on both paths.
   if(scope==null)await owner.ActivityGate.WaitAsync();
  try{
  // While waiting, the session may have switched role or reattached; the award is then skipped.
  if(!ReferenceEquals(owner.Role,role)||!ReferenceEquals(owner.Attachment,attachment))return;
   var cursor=owner.ActivityRuntime.AdventureTreasure;
   if(cursor.PendingMonsterUid!=dead.Uid||cursor.PendingMonsterAward<=0)return;
   // The new cursor keeps only the group id, which clears the point and the pending monster.
   var runtime=CloneRuntime(owner);runtime.AdventureTreasure=new(){GroupId=cursor.GroupId};
   var reward=TreasureMonsterReward(cursor.PendingMonsterAward);
   bool boss=reward.HasValue&&new TreasureHuntMonsterRewardConfig(reward.Value).View==1;
   long award=cursor.PendingMonsterAward;
   // The reset runtime is stored in the same mail transaction, so the award and the cleared cursor
   // commit together.
   int result=await MailTreasureAwardAsync(owner,boss?TreasureBossKillMail:TreasureEliteKillMail,award,runtime);
   // Assist awards are granted only after the owner's mail succeeded and a reward row was found.
   if(result==0&&reward.HasValue)assist=new TreasureHuntMonsterRewardConfig(reward.Value).AssistAwardId;
  }finally{owner.ActivityGate.Release();}}
  // Helpers are paid after the owner's gate is released, so no two gates are held at once.
  if(assist>0&&role!=null)await AwardTreasureHelpersAsync(role.Id,dead.Uid,assist);
 }
 /// <summary>
 /// Picks the first reward row whose AwardId matches; a non-positive award or no match gives null.
 /// </summary>
 private JsonElement? TreasureMonsterReward(long killAward)=>killAward>0?
  _data.Table("TreasureHuntMonsterRewardConfig").Values.Where(r=>new TreasureHuntMonsterRewardConfig(r).AwardId==killAward).Cast<JsonElement?>().FirstOrDefault():null;
 private void TrackTreasureHelpers(long monsterUid)=>_treasureHelpers.TryAdd(monsterUid,new());
 private Task OnTreasureMonsterDamagedAsync(GameSession player, MonsterUnit monster, long damage)
 {
  // Only positive damage to a tracked monster counts, and TryAdd keeps each role once.
  if(damage>0){var role=player.Role;if(role!=null&&_treasureHelpers.TryGetValue(monster.Uid,out var helpers))helpers.TryAdd(role.Id,0);}
  return Task.CompletedTask;
 }
 private async Task AwardTreasureHelpersAsync(long ownerRole,long monsterUid,long assistAward)
 {
  // Removing the entry first means a second call for the same monster finds nothing and awards
  // nobody twice.
  if(!_treasureHelpers.TryRemove(monsterUid,out var helpers))return;
  foreach(var roleId in helpers.Keys.Where(id=>id!=ownerRole))
  {
   var helper=_sessions.All().FirstOrDefault(s=>s.Role?.Id==roleId);
   if(helper==null)continue;
   var role=helper.Role;
   var attachment=helper.Attachment;
   using var scope=helper.Owners==null?null:
    await helper.Owners.EnterWithGateAsync("treasure assist award",helper.ActivityGate,
     [ReservationKey.Realm],default);
   if(scope==null)await helper.ActivityGate.WaitAsync();
   try{
    // The continue still runs the finally, and the scope is disposed at the end of each iteration.
    if(!ReferenceEquals(helper.Role,role)||!ReferenceEquals(helper.Attachment,attachment)||helper.NewActivities==null)continue;
    await MailTreasureAwardAsync(helper,TreasureAssistMail,assistAward,null);
   }finally{helper.ActivityGate.Release();}
  }
 }
 private async Task<int> MailTreasureAwardAsync(GameSession session,int template,long awardGroup,ActivityRuntimeState? runtime)
 {
  long roleId=session.Role?.Id??0;
  MailService.Attachment[] attachments;
  try
  {
   var grants=_awards.Resolve(session,awardGroup,Playbook(session)).Grants.ToArray();
   // Grants that are empty or carry an expiry are refused with 2061.
   if(grants.Length==0||grants.Any(g=>g.ExpireTimeStamp!=0))return 2061;
   // Grants are merged by entry and bind type: counts 2 and 3 of entry 10 with bind 1 become one
   // attachment of 5.
   attachments=grants.GroupBy(g=>(g.Entry,g.BindType)).Select(g=>new MailService.Attachment(g.Key.Entry,g.Sum(i=>i.Count),g.Key.BindType)).ToArray();
  }
  catch(AwardResolutionException){return 2061;}
  byte[]? runtimeBytes=runtime==null?null:JsonSerializer.SerializeToUtf8Bytes(runtime);
  try
  {
   await _mail.DeliverActivityBatchAsync(session,[new(template,attachments)],
    tx=>{if(runtimeBytes!=null)tx.RoleBlob(roleId,"activity_runtime",runtimeBytes);},
    ()=>{if(runtime!=null)session.ActivityRuntime=runtime;});
   return 0;
  }
  catch(Exception exception) when(exception is InvalidOperationException or OperationCanceledException)
  {LogTreasureMailFailed(_log,exception,template,roleId);return 28;}
 }
 private async Task AnnounceTreasureBossAsync(GameSession finder)
 {
  if(_data.Row("ChatConfig",TreasureBossChat)==null||finder.Role==null)return;
  var notice=new SystemBoardCastMsgNtf{Source=MsgSource.System,ChatId=TreasureBossChat}; 
  // Slot 1 holds the finder's name and slot 2 the map name of the finder's scene.
  notice.ParamList[1]=new(){Params={finder.Role.Name},Type=ChatParamType.ChatParamString};
  notice.ParamList[2]=new(){Params={_data.MapName(finder.SceneEntry)},Type=ChatParamType.ChatParamString};
  await RoleFanout.EachAsync(_sessions.All().Where(p=>p.Role!=null),p=>p.SendGameAsync(SystemBroadcast,notice));
 }

 private async Task OnTreasureSceneLoadedAsync(GameSession session)
 {
  var cursor=session.ActivityRuntime.AdventureTreasure;
  // Without a pending monster, only the NPC is spawned and no gate is taken.
  if(cursor.PendingMonsterAward==0){await _scene.SpawnTreasureNpcAsync(session);return;}
  await session.ActivityGate.WaitAsync();
  try
  {
   // The cursor is read again under the gate because it may have changed while waiting.
   cursor=session.ActivityRuntime.AdventureTreasure;
   if(cursor.PendingMonsterAward==0||cursor.PendingMonsterId<=0
     ||_scene.HasTreasureMonster(cursor.PendingMonsterUid))return;
   var point=_scene.BornPoint(session.SceneEntry);if(point==null)return;
   var monster=await _scene.SpawnTreasureMonsterAsync(session,cursor.PendingMonsterId,point.Value);
   if(monster==null)return;
   var reward=TreasureMonsterReward(cursor.PendingMonsterAward);
   if(reward.HasValue&&new TreasureHuntMonsterRewardConfig(reward.Value).AssistAwardId>0)
    TrackTreasureHelpers(monster.Uid);
   var runtime=CloneRuntime(session);runtime.AdventureTreasure.PendingMonsterUid=monster.Uid;
   int r=await CommitAdventureAsync(session,session.NewActivities.Clone(),null,null,null,runtime);
   // When the new uid cannot be committed, the spawned monster is removed so the scene matches the
   // stored cursor.
   if(r!=0)await _scene.RemoveTreasureMonsterAsync(monster);
  }
  finally{session.ActivityGate.Release();}
 }
 private long? PassBefore(long activityId)
 {
  if(!PassIds.Contains(activityId)||PassConfig(activityId)is not {} row)return null;
  long currency=GameData.Int(row,"_iExpCurrencyId");
  // Finds the last lower id in PassIds order with the same exp currency: for [10,20,30] where 10
  // and 30 share a currency, PassBefore(30) is 10.
  return PassIds.Where(id=>id<activityId).Cast<long?>().LastOrDefault(id=>PassConfig(id!.Value) is {} item&&GameData.Int(item,"_iExpCurrencyId")==currency);
 }
 private bool PassTurnReached(GameSession session,long activityId,DBNewActivityInfo? state)
 {
  // Passes are open when pass play is off or no earlier pass of the same currency exists;
  // otherwise that pass must reach its _iMaxLevel.
  if(!_passPlay||PassBefore(activityId) is not {} previous||PassConfig(previous) is not {} config)return true;
  return (state??session.NewActivities)?.ActivityInfo.TryGetValue(previous,out var info)==true&&info.ActivityParam?.BattlePass is {} pass&&pass.Level>=GameData.Int(config,"_iMaxLevel");
 }
 private void InitializePass(GameSession session,JsonElement row,PlayerActivityInfo info)
 {
  // Only type 23 rows get a battle-pass param, and ??= keeps any existing one.
  if(GameData.Int(row,"_iActivityType")!=23)return;
  info.ActivityParam??=new();
  info.ActivityParam.BattlePass??=new();
 }
 private async Task<bool> HandlePassCommonAsync(GameSession session,CommonActivityReq req,CommonActivityRes res)
 {
  // The first non-null sub-request is handled, and its result is copied into both res.Result and
  // the sub-response; false means none matched.
  if(req.BattlePassClaimReward!=null){res.BattlePassClaimReward=new();res.Result=await ClaimPassAsync(session,req.ActivityId,req.BattlePassClaimReward,res.BattlePassClaimReward);res.BattlePassClaimReward.Result=res.Result;return true;}
  if(req.BattlePassMarkUnlockViewed!=null){res.BattlePassMarkUnlockViewed=new();res.Result=await MarkPassViewedAsync(session,req.ActivityId);res.BattlePassMarkUnlockViewed.Result=res.Result;return true;}
  if(req.BattlePassBuyLevel!=null){res.BattlePassBuyLevel=new();res.Result=await BuyPassLevelAsync(session,req.ActivityId,req.BattlePassBuyLevel,res.BattlePassBuyLevel);res.BattlePassBuyLevel.Result=res.Result;return true;}
  if(req.BattlePassGift!=null){res.BattlePassGift=new();res.Result=await GiftPassAsync(session,req.ActivityId,req.BattlePassGift);res.BattlePassGift.Result=res.Result;return true;}
  return false;
 }
 private JsonElement? PassConfig(long activityId)=>PassIds.Contains(activityId)?_data.Row("BattlePassConfig",activityId):null;
 private JsonElement? PassReward(long activityId,int level)
 {var row=_data.Table("BattlePassRewardConfig").Values.FirstOrDefault(r=>GameData.Int(r,"_iActivityId")==activityId&&GameData.Int(r,"_iLevel")==level);return row.ValueKind==JsonValueKind.Object?row:null;}
}
