/*
 * Runs matchmaking for multiplayer dungeon selections. StartMatchAsync checks the request and the
 * caller's team, then queues the team as a Group keyed by its exact selection. FormAsync combines
 * queued groups whose sizes add up to exactly the configured start quantity, and PrepareAsync
 * turns them into a Match with a ready deadline. ReadyAsync, RemindAsync, the scheduled expiry,
 * cancellation, leaving and Tick then drive each match to a start, a failure or a cancel. Three
 * dictionaries hold the shared state: queued groups per selection, each member's queued group, and
 * each member's preparing match.
 */
using System.Text.RegularExpressions;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary> Multiplayer selected-dungeon matchmaking. </summary>
public sealed class DungeonMatchService : IGameTicker
{
/// <summary>
/// Message ids passed to SendGameAsync, covering both the responses to requests and the
/// notifications pushed to members.
/// </summary>
public const uint StartMatch=82681;
public const uint CancelMatch=82682;
public const uint Ready=82637;
public const uint ReadyNotify=82636;
public const uint Reminder=82634;
public const uint ReminderNotify=82635;
public const uint MatchStartNotify=82638;
public const uint CancelNotify=82639;
public const uint FailNotify=82643;
readonly GameData _data;readonly DungeonCatalog _catalog;readonly DungeonService _dungeons;readonly TeamService _teams;readonly TimedBattleService _timedBattles;readonly SessionRegistry _sessions;readonly TimeProvider _time;readonly GameLoop _loop;readonly ILogger<DungeonMatchService> _log;
/// <summary>
/// _waiting and _preparing map every member session to the same shared Group or Match object.
/// _lastSecond starts at -1 so the first Tick always runs.
/// </summary>
readonly Dictionary<Selection,List<Group>> _queue=[];readonly Dictionary<GameSession,Group> _waiting=[];readonly Dictionary<GameSession,Match> _preparing=[];long _lastSecond=-1;

public DungeonMatchService(GameData data,DungeonCatalog catalog,DungeonService dungeons,TeamService teams,TimedBattleService timedBattles,SessionRegistry sessions,TimeProvider time,GameLoop loop,ILogger<DungeonMatchService> log)
{
  _data=data;_catalog=catalog;_dungeons=dungeons;_teams=teams;_timedBattles=timedBattles;_sessions=sessions;_time=time;_loop=loop;_log=log;
  // Passes Owns to the timed-battle service as a delegate, so that service can ask whether a
  // session is queued or preparing here.
  timedBattles.OtherMatchBusy=Owns;
}

/// <summary>
/// An entry belongs here only if its MatchConfig row exists and has _iMatchType 2.
/// </summary>
public bool WantsEntry(int entry)=>_data.Row("MatchConfig",entry) is {} m&&GameData.Int(m,"_iMatchType")==2;

public bool Owns(GameSession s)=>_waiting.ContainsKey(s)||_preparing.ContainsKey(s);

(int Error,Selection Key,DungeonCatalog.Plan? Plan) Select(int entry,MatchData? request)
{
 // Returns 82 for a malformed request: an entry not handled here, missing multi-dungeon data,
 // Chicken set, or a nonzero MatchEntryId that differs from entry. A non-positive dungeon id or
 // multi or mark ids outside 1..int.MaxValue also give 82. The range check makes the later int
 // casts lossless.
 if(!WantsEntry(entry)||(request is not {MultiDungeon:{} multi}||request.Chicken!=null||request.MatchEntryId!=0&&request.MatchEntryId!=entry||multi.DungeonId<=0||multi.MultiDungeonId is<1 or>int.MaxValue||multi.MarkId is<1 or>int.MaxValue))
  return(82,default,null);
 var plan=_catalog.Resolve(new(){SceneEntry=multi.DungeonId,InitData=new(){MultiDungeonInitData=new(){MultiDungeonId=(int)multi.MultiDungeonId,MarkId=(int)multi.MarkId}}});
 // Returns 3720 when the resolved plan has no boss or multi data, or when the boss row points at a
 // different match entry.
 if(plan?.Boss is not{} boss||plan.Multi is null||GameData.Int(boss,"_iMatchID")!=entry)return(3720,default,null);
 // Value cannot fail here because WantsEntry has already found this row.
 var row=_data.Row("MatchConfig",entry).Value;var quantity=(int)GameData.Int(row,"_iStartQuantity");
 // The start quantity must fit the plan's player range and be at most 5, the cap PickGroupIndices
 // accepts. The key records entry, scene, multi and mark, so only identical selections share a
 // queue.
 return quantity<plan.MinPlayers||quantity>plan.MaxPlayers||quantity>5?(3720,default,null):(0,new(entry,multi.DungeonId,(int)multi.MultiDungeonId,(int)multi.MarkId),plan);
}

/// <summary>
/// Gives 1224 for a session without a role or one no longer registered. Gives 7107 if the session
/// is matching in timed battles, or is already queued or preparing here. alreadyOwned skips that
/// last check when revalidating members who are already queued. Otherwise the dungeon service's
/// admission code is returned.
/// </summary>
int Admission(GameSession s,DungeonCatalog.Plan plan,bool alreadyOwned=false)
{
 if(s.Role==null||!_sessions.Contains(s))return 1224;
 return _timedBattles.IsMatching(s)||!alreadyOwned&&Owns(s)?7107:_dungeons.MatchAdmission(s,plan);
}

/// <summary>
/// Revalidates a queued group: 1213 if the team no longer matches the recorded leader, team and
/// ids, and 1224 if a member lost their role or now has a different role id. Otherwise it returns
/// the first nonzero member admission code.
/// </summary>
int GroupAdmission(Group group)
{
 if(!_teams.MatchGroupValid(group.Leader,group.TeamId,group.Ids))return 1213;
 foreach(var member in group.Members)
  if(member.Role==null||!group.Ids.Contains(member.Role.Id))return 1224;
  else if(Admission(member,group.Plan,true) is {} error&&error!=0)return error;
 return 0;
}

public async Task StartMatchAsync(GameSession s,StartMatchReq req)
{
 var(error,key,plan)=Select(req.MatchEntryId,req.MatchData);
 var quantity=plan==null?0:(int)GameData.Int(_data.Row("MatchConfig",req.MatchEntryId).Value,"_iStartQuantity");
 var roster=_teams.MatchGroup(s);
 // Codes are checked in order: 82 for a nonzero OperateId, then the Select error, then the
 // roster's code, then 1209 for a roster larger than the quantity. For example, a four-member team
 // for a quantity of 3 gets 1209.
 var code=req.OperateId!=0?82:error!=0?error:
  roster.Code!=0?roster.Code:roster.Members.Length>quantity?1209:0;
 // plan is non-null here because a zero code means Select succeeded.
 if(code==0)foreach(var member in roster.Members)if((code=Admission(member,plan!,false))!=0)break;
 if(code!=0){await s.SendGameAsync(StartMatch,new StartMatchResp{Result=code,MatchEntryId=req.MatchEntryId,
  MatchData=req.MatchData?.Clone()});return;}
 var startSeconds=_time.GetUtcNow().ToUnixTimeSeconds();
 var group=new Group{Key=key,Plan=plan!,Members=roster.Members,
  Ids=roster.Members.Select(m=>m.Role!.Id).ToArray(),Leader=s.Role!.Id,TeamId=roster.Team,
  Data=req.MatchData!.Clone(),StartSeconds=startSeconds};
 if(!_queue.TryGetValue(group.Key,out var list))_queue[group.Key]=list=[];
 list.Add(group);
 foreach(var m in group.Members)_waiting[m]=group;
 // Every member gets the success response, not just the requester, and all share the same start
 // time.
 foreach(var m in group.Members)await SendQuietAsync(m,StartMatch,new StartMatchResp{MatchEntryId=req.MatchEntryId,
  MatchData=group.Data.Clone(),MatchStartTime=startSeconds});
 // A lone requester with solo matching enabled is taken back out of the queue and goes straight to
 // the ready phase, without waiting to be combined.
 if(group.Members.Length==1&&s.DungeonSoloMatch)
 {
  list.Remove(group);if(list.Count==0)_queue.Remove(group.Key);_waiting.Remove(s);
  await PrepareAsync([group]);return;
 }
 await FormAsync(group.Key);
}

async Task FormAsync(Selection key)
{
 if(!_queue.TryGetValue(key,out var list))return;
 // Evicts groups that fail revalidation, sending their members a cancel notice. A copy is iterated
 // because RemoveGroupAsync edits the list, and the key is looked up again after because it may
 // have been dropped.
 foreach(var group in list.ToArray())if(GroupAdmission(group)!=0)await RemoveGroupAsync(group,false);
 if(!_queue.TryGetValue(key,out list))return;
 var quantity=(int)GameData.Int(_data.Row("MatchConfig",key.Entry).Value,"_iStartQuantity");
 if(quantity<1||quantity>5)return;
 // Keeps forming matches while a set of groups sums exactly to the quantity. The lookup after each
 // PrepareAsync stops the loop once the selection's queue has been emptied and removed.
 while(list.Count>0)
 {
  var indices=PickGroupIndices(list.Select(g=>g.Members.Length).ToList(),quantity);
  if(indices==null)break;
  var picked=indices.Select(i=>list[i]).ToArray();
  foreach(var group in picked){list.Remove(group);foreach(var m in group.Members)_waiting.Remove(m);}
  if(list.Count==0)_queue.Remove(key);
  await PrepareAsync(picked);
  if(!_queue.TryGetValue(key,out list))break;
 }
}

/// <summary> Deterministic ascending knapsack. Every group is already at most five players. </summary>
internal static IReadOnlyList<int>? PickGroupIndices(IReadOnlyList<int> sizes,int quantity)
{
 if(quantity<1||quantity>5)return null;
 var state=new List<int>?[quantity+1];state[0]=[];
 for(var i=0;i<sizes.Count;i++)
 {
  var size=sizes[i];if(size<1||size>5||size>quantity)continue;
  for(var used=quantity-size;used>=0;used--)
   if(state[used]is{} previous&&state[used+size]==null)state[used+size]=[..previous,i];
 }
 return state[quantity];
}

async Task PrepareAsync(IReadOnlyList<Group> picked)
{
 var group=picked[0];var seconds=ReadySeconds();var now=_time.GetUtcNow().ToUnixTimeMilliseconds();
 // Never expose a deadline earlier than the value sent in the existing ready message.
 var deadline=((now+seconds*1000L+999L)/1000L)*1000L;
 // The match uses the first group's request data and the earliest start time among the groups.
 var match=new Match{Key=group.Key,Plan=group.Plan,Groups=[..picked],
  Members=picked.SelectMany(g=>g.Members).ToArray(),Data=group.Data,DeadlineMs=deadline,
  StartSeconds=picked.Min(g=>g.StartSeconds)};
 foreach(var member in match.Members)_preparing[member]=match;
 await BroadcastReadyAsync(match);
 // Math.Max keeps the delay non-negative if the broadcast ran past the deadline. ExpireAsync
 // ignores the call if the match has already closed.
 _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(Math.Max(0,match.DeadlineMs-_time.GetUtcNow().ToUnixTimeMilliseconds())),()=>ExpireAsync(match),$"{nameof(PrepareAsync)}");
}

/// <summary>
/// Reads the ready window in seconds, clamped to 1..300. It falls back to 30 when the parameter is
/// missing or not numeric.
/// </summary>
int ReadySeconds()=>_data.Table("PublicParamConfig").TryGetValue("GamePlayAssembleMaxTime",out var value)?(int)Math.Clamp(GameData.Number(value)??30,1,300):30;

async Task BroadcastReadyAsync(Match match)
{
 if(match.Closed)return;
 // Each broadcast carries every member's current status, so clients get the full snapshot each
 // time.
 var notify=new MatchReadyNotify{MatchEntryId=match.Key.Entry,EndTime=match.DeadlineMs/1000,
  DungeonId=match.Key.Scene,MultiDungeonId=match.Key.Multi,MarkId=match.Key.Mark};
 foreach(var member in match.Members)notify.ReadyInfos.Add(new MatchRoleReadyInfo{PlayerId=member.Role!.Id,
  Status=match.Ready.Contains(member)?MatchReadyStatus.Ready:MatchReadyStatus.None});
 foreach(var member in match.Members)await SendQuietAsync(member,ReadyNotify,notify);
}

public async Task ReadyAsync(GameSession s,MatchReadyReq req)
{
 var match=_preparing.GetValueOrDefault(s);var expired=match!=null&&_time.GetUtcNow().ToUnixTimeMilliseconds()>=match.DeadlineMs;
 // Returns 82 for no match, a closed or expired match, a wrong entry or a player id that is not
 // the caller's. A valid decline returns 1250.
 var error=match==null||match.Closed||expired||match.Key.Entry!=req.MatchEntryId||s.Role?.Id!=req.PlayerId?82:
  req.IsReady?0:1250;
 await s.SendGameAsync(Ready,new MatchReadyResp{Result=error,MatchEntryId=req.MatchEntryId,PlayerId=s.Role?.Id??0,
  IsReady=req.IsReady});
 // A late request triggers expiry immediately instead of waiting for the scheduled check.
 if(expired){await ExpireAsync(match!);return;}
 if(match==null||match.Closed||error==82)return;
 if(error!=0){await FailReadyAsync(match,s);return;}
 // Ready is a set, so repeated ready requests do not advance the count. Closed is checked again
 // after the awaited broadcast.
 match.Ready.Add(s);await BroadcastReadyAsync(match);
 if(match.Closed||match.Ready.Count!=match.Members.Length)return;
 // Rechecks every group before starting. Any failure cancels the match for all members without the
 // manual flag.
 foreach(var group in match.Groups)if((error=GroupAdmission(group))!=0){await CancelReadyAsync(match,false);return;}
 // The match is closed and removed from _preparing before the awaited party and dungeon calls.
 // Later requests then find no match.
 match.Closed=true;foreach(var member in match.Members)_preparing.Remove(member);
 // Existing single-player matches retain their explicit team when solo matching is enabled.
 var targetId=match.Members.Length==1?match.Groups[0].TeamId:0L;
 if(match.Members.Length>1)targetId=await _teams.CreateMatchedPartyAsync(match.Members);
 // A zero party id from CreateMatchedPartyAsync counts as failure, code 1213.
 if(match.Members.Length>1&&targetId==0)error=1213;
 if(error==0)
 {
  // A thrown handoff is logged and treated as 7107, so members still get a cancel notice.
  try{error=await _dungeons.BeginMatchedAsync(match.Plan,match.Members,targetId);}
  catch(Exception ex){_log.LogWarning(ex,"Matched dungeon handoff failed for {Scene}",match.Key.Scene);error=7107;}
 }
 if(error!=0)
 {
  foreach(var member in match.Members)await SendQuietAsync(member,CancelNotify,new CancelMatchNotify{MatchEntryId=match.Key.Entry});
  return;
 }
 foreach(var member in match.Members)await SendQuietAsync(member,MatchStartNotify,
  new StartMatchNotify{MatchEntryId=match.Key.Entry,MatchData=match.Data.Clone()});
}

public async Task RemindAsync(GameSession s,MatchReadyReminderReq req)
{
 var match=_preparing.GetValueOrDefault(s);
 var target=match?.Members.FirstOrDefault(m=>m.Role?.Id==req.RemindedPlayerId);
 var expired=match!=null&&_time.GetUtcNow().ToUnixTimeMilliseconds()>=match.DeadlineMs;
 // A reminder is valid only if it targets another member of the same open, unexpired match who is
 // not yet ready, and the player and entry ids match.
 var error=match==null||match.Closed||expired||match.Key.Entry!=req.MatchEntryId||
  s.Role?.Id!=req.PlayerId||target==null||target==s||match.Ready.Contains(target)?82:0;
 await s.SendGameAsync(Reminder,new MatchReadyReminderResp{Result=error,MatchEntryId=req.MatchEntryId,
  PlayerId=s.Role?.Id??0,RemindedPlayerId=req.RemindedPlayerId});
 if(expired){await ExpireAsync(match!);return;}
 if(error==0)await SendQuietAsync(target!,ReminderNotify,new MatchReadyReminderNotify
  {MatchEntryId=req.MatchEntryId,ReminderPlayerId=s.Role!.Id});
}

public async Task CancelMatchAsync(GameSession s,CancelMatchReq req)
{
 var group=_waiting.GetValueOrDefault(s);var match=_preparing.GetValueOrDefault(s);
 // With neither a group nor a match, both entry comparisons are against null, so the result is 82.
 var error=req.OperateId!=0||(group?.Key.Entry!=req.MatchEntryId&&match?.Key.Entry!=req.MatchEntryId)?82:0;
 await s.SendGameAsync(CancelMatch,new CancelMatchResp{Result=error,MatchEntryId=req.MatchEntryId});if(error!=0)return;
 if(group!=null)await RemoveGroupAsync(group,true);else if(match!=null)await CancelReadyAsync(match,true);
 // A nonzero next entry chains a new start. It comes here if the entry or its data is
 // multi-dungeon, otherwise it goes to timed battles.
 if(req.NextMatchEntry!=0){var req2=new StartMatchReq{MatchEntryId=req.NextMatchEntry,MatchData=req.NextMatchData?.Clone()};
  if(WantsEntry(req2.MatchEntryId)||req2.MatchData?.MultiDungeon!=null)await StartMatchAsync(s,req2);else await _timedBattles.StartMatchAsync(s,req2);}
}

async Task RemoveGroupAsync(Group group,bool manual,GameSession? departed=null)
{
 // Does nothing if the group is no longer queued, so repeated removals are harmless. The departed
 // session gets no notice.
 if(!_queue.TryGetValue(group.Key,out var list)||!list.Remove(group))return;
 if(list.Count==0)_queue.Remove(group.Key);
 foreach(var member in group.Members)
 {
  _waiting.Remove(member);if(departed!=member)await SendQuietAsync(member,CancelNotify,new CancelMatchNotify{MatchEntryId=group.Key.Entry,ManualCancel=manual});
 }
}

Task ExpireAsync(Match match)
{
 // Both the scheduled callback and Tick call this, so calls on a closed match or before the
 // deadline are ignored.
 if(match.Closed||_time.GetUtcNow().ToUnixTimeMilliseconds()<match.DeadlineMs)return Task.CompletedTask;
 // The first member who is not ready is blamed. If every member is ready, the match is cancelled
 // instead.
 var failed=match.Members.FirstOrDefault(m=>!match.Ready.Contains(m));
 return failed!=null?FailReadyAsync(match,failed):CancelReadyAsync(match,false);
}

async Task FailReadyAsync(Match match,GameSession failed)
{
 // Setting Closed first makes later fail, cancel or expire calls on this match no-ops.
 if(match.Closed)return;match.Closed=true;
 var guid=failed.Role?.Id??0;var notify=new FailMatchNtf{Result=1250,MatchEntryId=match.Key.Entry,
  PenaltyMemberGuid=guid,FailPlayer=guid,MatchData=match.Data.Clone(),MatchStartTime=match.StartSeconds};
 foreach(var member in match.Members){_preparing.Remove(member);await SendQuietAsync(member,FailNotify,notify);}
}

async Task CancelReadyAsync(Match match,bool manual,GameSession? departed=null)
{
 if(match.Closed)return;match.Closed=true;
 foreach(var member in match.Members)
 {
  _preparing.Remove(member);if(departed!=member)await SendQuietAsync(member,CancelNotify,new CancelMatchNotify{MatchEntryId=match.Key.Entry,ManualCancel=manual});
 }
}

public async Task LeaveRoleAsync(GameSession s,bool notifySelf=false)
{
 // Unless notifySelf is set, the leaving session is left out of the cancel notices.
 if(_waiting.TryGetValue(s,out var group))await RemoveGroupAsync(group,false,notifySelf?null:s);
 if(_preparing.TryGetValue(s,out var match))await CancelReadyAsync(match,false,notifySelf?null:s);
}

public void Tick(GameTime _)
{
 var second=_time.GetUtcNow().ToUnixTimeSeconds();
 // Runs at most once per wall-clock second.
 if(second==_lastSecond)return;
 _lastSecond=second;
 // Distinct turns the per-member dictionaries into one entry per group or match. Tick is
 // synchronous, so removals and expiries are posted to the game loop instead of awaited.
 foreach(var group in _waiting.Values.Distinct().ToArray())
  if(GroupAdmission(group)!=0)_loop.PostLegacy(()=>RemoveGroupAsync(group,false),$"{nameof(Tick)}");
 foreach(var match in _preparing.Values.Distinct().ToArray())
 {
  if(match.Groups.Any(g=>GroupAdmission(g)!=0))_loop.PostLegacy(()=>CancelReadyAsync(match,false),$"{nameof(Tick)}");
  else if(_time.GetUtcNow().ToUnixTimeMilliseconds()>=match.DeadlineMs)_loop.PostLegacy(()=>ExpireAsync(match),$"{nameof(Tick)}");
 }
}

/// <summary>
/// Logs send failures instead of throwing, so one failing member does not stop a loop over the
/// others.
/// </summary>
async Task SendQuietAsync(GameSession s,uint id,IMessage body)
{
 try{await s.SendGameAsync(id,body);}
 catch(Exception ex){_log.LogWarning(ex,"Match notification {Message} failed for {Role}",id,s.Role?.Id);}
}

/// <summary>
/// Value equality makes this a dictionary key for identical dungeon selections.
/// </summary>
readonly record struct Selection(int Entry,long Scene,int Multi,int Mark);

sealed class Group
{
 /// <summary>
 /// Ids, Leader and TeamId snapshot the team at queue time. GroupAdmission checks the live team
 /// against them.
 /// </summary>
 public required Selection Key;public required DungeonCatalog.Plan Plan;public required GameSession[] Members;public required long[] Ids;public required long Leader;
 public required long TeamId;public required MatchData Data;public required long StartSeconds;
}

sealed class Match
{
 public required Selection Key;public required DungeonCatalog.Plan Plan;public required Group[] Groups;public required GameSession[] Members;
 public required MatchData Data;public required long DeadlineMs;public required long StartSeconds;
 /// <summary>
 /// Ready collects sessions that have confirmed. Closed marks that the match has started, failed or
 /// been cancelled.
 /// </summary>
 public HashSet<GameSession> Ready{get;}=[];public bool Closed;
}
}
