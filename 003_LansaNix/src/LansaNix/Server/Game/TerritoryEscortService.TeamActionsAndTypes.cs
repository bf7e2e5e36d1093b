/*
 * Handles three escort team actions: setting map marks, gathering teammates through group-transfer
 * invitations, and using outpost NPC skills. It also declares the state types the escort service
 * stores. Marks live in _marks, keyed by team and mark type, and a gather request is accepted only
 * when it names the team's current mark. Each invitation is stored in _transferInvites under a
 * fresh token and can be consumed once by a later transfer request. An NPC skill use is checked
 * against config tables and rechecked under the "escort/play" gate. Its cooldown is then written
 * into the staged ledger and committed before the result is broadcast.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Text.Json;
using Google.Protobuf;
using Google.Protobuf.Collections;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using SQLitePCL;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryEscortService : IGameTicker
{
    private static readonly int[] StartMaps={30303,30302,30307},StartPoints={3001,2001,7001},ScoreThresholds={3000,7000,10000,15000,20000};
    /// <summary>
    /// Passes all three values straight to TerritoryWarsClock.EpochOf, so both produce the same key
    /// for the same inputs.
    /// </summary>
    internal static string EpochKey(long season,int playbook,long cycle)=>TerritoryWarsClock.EpochOf(season,playbook,cycle);
    /// <summary>
    /// The entity is rebuilt on every call, so it carries the unit's current Pos and Face and a
    /// fresh server time, with a fixed template and no movement.
    /// </summary>
    private sealed class CargoUnit:WorldUnit{public override Romsg.EntityBase Entity()=>new(){Uuid=(ulong)Uid,EntityTemplateID=4910003,EntityType=2,State=Romsg.EntityState.Alive,NotifyType=Romsg.EntityBase.Types.NotifyType.All,MovementInfo=new(){Pos=Pos,Face=Face,ServerTime=MonsterService.NowMs,MoveType=Romsg.MovementType.MoveTypeNone}};}
    /// <summary>
    /// Result 28 covers having no team, play not running, being dead or loading, or being off the
    /// escort line. Result 82 covers a missing position or standing more than 15 units from it. The
    /// stored mark is a clone, keyed by (team, mark type). The reply is always sent, and on success
    /// every team member is told the current mark. After a delete the notification carries an empty
    /// Pos list.
    /// </summary>
    private async Task MarkAsync(GameSession s,Romsg.EscortSetMarkPosReq req){var team=_teams.TeamOf(RoleId(s)).TeamId;var result=team==0||!Playing||s.Dead||s.SceneLoading||!EscortLine(s)?28:0;if(result==0&&(req.Pos==null||!Near(s.Position,req.Pos.Pos,15))) result=82;if(result==0){if(req.BDel)_marks.TryRemove((team,(int)req.MarkType),out _);else _marks[(team,(int)req.MarkType)]=req.Pos.Clone();}await s.SendGameAsync(Mark,new Romsg.EscortSetMarkPosRsp{Result=result});if(result==0){var ntf=new Romsg.EscortSetMarkPosNtf{MarkType=req.MarkType};if(_marks.TryGetValue((team,(int)req.MarkType),out var p)) ntf.Pos.Add(p);await RoleFanout.EachAsync(_sessions.All().Where(x=>x.Role!=null&&_teams.TeamOf(x.Role.Id).TeamId==team),peer=>peer.SendGameAsync(MarkNtf,ntf));}}
    /// <summary>
    /// Gather succeeds only if the team's mark of that type still has the requested Id. Teammates
    /// are snapshotted with ToArray before the awaited invitations. An invite returns token 0 when
    /// either side is unready or the two are on different teams. Otherwise it lives 20 clock units,
    /// so one made at 100 is accepted through 120. Acceptance needs the same scene, a position
    /// within 0.1, and the inviter still on the recipient's team. TryRemove consumes the token, so
    /// only one request can claim it, even if scene entry then fails.
    /// </summary>
    private async Task GatherAsync(GameSession s,Romsg.EscortGatherReq req){var team=_teams.TeamOf(RoleId(s)).TeamId;var result=!s.Dead&&!s.SceneLoading&&EscortLine(s)&&team!=0&&_marks.TryGetValue((team,(int)req.MarkType),out var m)&&m.Id==req.MarkId?0:82;await s.SendGameAsync(Gather,new Romsg.EscortGatherRsp{Result=result});if(result==0)foreach(var peer in _sessions.All().Where(x=>!ReferenceEquals(x,s)&&x.Role!=null&&_teams.TeamOf(x.Role.Id).TeamId==team).ToArray())await InviteGroupTransferAsync(s,peer);}public async Task<long> InviteGroupTransferAsync(GameSession inviter,GameSession recipient){if(inviter.Role==null||recipient.Role==null||!Playing||inviter.Dead||recipient.Dead||inviter.SceneLoading||recipient.SceneLoading||!EscortLine(inviter)||_teams.TeamOf(inviter.Role.Id).TeamId==0||_teams.TeamOf(inviter.Role.Id).TeamId!=_teams.TeamOf(recipient.Role.Id).TeamId)return 0;var token=Interlocked.Increment(ref _nextInvite);var pos=inviter.Position.Clone();_transferInvites[token]=new(inviter.Role.Id,recipient.Role.Id,inviter.SceneEntry,pos,_clock.Now+20);await recipient.SendGameAsync(GroupTransferNtf,new Romsg.EscortGroupTransferNtf{SceneId=inviter.SceneEntry,TransferPos=pos,InviterPlayerId=inviter.Role.Id,InviterUid=token});return token;}private async Task GroupTransferAsync(GameSession s,Romsg.EscortGroupTransferReq req){var result=82;TransferInvitation invitation=null;if(Playing&&!s.Dead&&!s.SceneLoading&&_transferInvites.TryGetValue(req.InviterUid,out var pending)&&pending.Recipient==RoleId(s)&&pending.Until>=_clock.Now&&pending.Scene==req.SceneId&&Near(pending.Position,req.TransferPos,.1f)&&_teams.TeamOf(pending.Inviter).TeamId!=0&&_teams.TeamOf(pending.Inviter).TeamId==_teams.TeamOf(RoleId(s)).TeamId&&_transferInvites.TryRemove(req.InviterUid,out _))invitation=pending;if(invitation!=null&&await _scene.EnterSceneAsync(s,invitation.Scene,new(invitation.Position.X,invitation.Position.Y,invitation.Position.Z,s.Face),0))result=0;await s.SendGameAsync(GroupTransfer,new Romsg.EscortGroupTransferRsp{Result=result});}
    /// <summary>
    /// configuredPoint is the first outpost NPC entry whose map, point and stand point (player
    /// within 10 units) match and whose NPCID and Difficulty have the requested SkillId in
    /// NPCSkillConfig. A missing StandPointID becomes -1. With no match, FirstOrDefault yields an
    /// Undefined element, and any non-array match gets 82. A point owned by another guild gives
    /// 466. When OwnerOf is unset, the owner counts as 0.
    /// </summary>
    private async Task UseNpcSkillAsync(GameSession s,Romsg.EscortUseNpcSkillReq req){var g=Own(s);var result=g==null||!Playing||s.Dead||s.SceneLoading||!EscortLine(s)?28:0;var configuredPoint=_data.Table("EscortPointAreaConfig").Values.Where(row=>GameData.Int(row,"Map")==s.SceneEntry&&GameData.Number(row,"PointID")==req.PointId&&NearPoint(s.Position,s.SceneEntry,(long)(GameData.Number(row.GetProperty("StandPointID"))??-1),10)).SelectMany(row=>row.TryGetProperty("_kOutpostlNpcConfig",out var x)&&x.ValueKind==JsonValueKind.Array?x.EnumerateArray().ToArray():Array.Empty<JsonElement>()).Where(row=>_data.Table("NPCSkillConfig").Values.Any(config=>GameData.Int(config,"NPCID")==GameData.Int(row,"NPCID")&&GameData.Int(config,"Difficulty")==GameData.Int(row,"Difficulty")&&GameData.Int(config,"SkillID")==req.SkillId)).FirstOrDefault();if(result==0&&configuredPoint.ValueKind!=JsonValueKind.Array)result=82;var owner=OwnerOf?.Invoke(req.PointId)??0;if(result==0&&owner>0&&owner!=g.Id)result=466;var key=$"{g?.Id??0}:{req.PointId}:{req.SkillId}";
        // Conditions are checked again inside the gate because they may have changed while
        // waiting. The cooldown is an absolute clock time: with duration 60 at time 1000 it ends
        // at 1060. A use at 1059 gets 161, and one at 1060 passes because the check is strictly
        // greater. A missing key reads as 0. Element [3] gives the duration, and 60 is used when
        // it is not a number.
        long cooldownEnd=0;using(var reservation=await EnterGateAsync("escort/play",s)){using(var stagedEscortLedger=StageLedger()){try{if(result==0&&(s.Dead||s.SceneLoading||!EscortLine(s)))result=28;if(result==0&&ledger.SkillCooldowns.GetValueOrDefault(key)>_clock.Now)result=161;if(result==0){var duration=(int)(GameData.Number(configuredPoint[3])??60);cooldownEnd=_clock.Now+duration;ledger.SkillCooldowns[key]=cooldownEnd;await CommitAsync(_accounts.NewTransaction(),"npc-skill",null,s);}}finally{stagedEscortLedger.Dispose();_gate.Release();reservation?.Dispose();}}}
        // Only a successful use reaches here. Skill 5800801 sets an effect end 300 units ahead and
        // other skills 20. Every session on any team gets the skill notice. Skill 5800901 also
        // sends a success notice to at most 20 members of the user's team.
        if(result!=0)return;var info=new Romsg.EscortNpcSkill{PointId=req.PointId,GuildId=g.Id,SkillId=req.SkillId,CDEndTime=cooldownEnd,Success=true,EffectEndTime=_clock.Now+(req.SkillId==5800801?300:20)};await RoleFanout.EachAsync(_sessions.All().Where(x=>x.Role!=null&&_teams.TeamOf(x.Role.Id).TeamId!=0),peer=>peer.SendGameAsync(NpcSkillNtf,new Romsg.EscortNpcSkillNtf{NpcSkills={info}}));if(req.SkillId==5800901){var team=_teams.TeamOf(RoleId(s)).TeamId;if(team!=0)await RoleFanout.EachAsync(_sessions.All().Where(x=>x.Role!=null&&_teams.TeamOf(x.Role.Id).TeamId==team).Take(20),peer=>peer.SendGameAsync(NpcSkillSuccessNtf,new Romsg.EscortNpcSkillSuccessfulNtf{SkillId=req.SkillId,EffectEndTime=info.EffectEndTime}));}}
    /// <summary>
    /// Compares squared distances to radius squared, so the boundary is inclusive: (0,0,0) and
    /// (9,12,0) give 225, which is within radius 15. Null or non-finite input is rejected.
    /// NearPoint returns false when the map or the point id is missing.
    /// </summary>
    private static bool Near(Romsg.Vec3 a,Romsg.Vec3 b,float radius)=>a!=null&&b!=null&&float.IsFinite(a.X)&&float.IsFinite(a.Y)&&float.IsFinite(a.Z)&&float.IsFinite(b.X)&&float.IsFinite(b.Y)&&float.IsFinite(b.Z)&&(a.X-b.X)*(a.X-b.X)+(a.Y-b.Y)*(a.Y-b.Y)+(a.Z-b.Z)*(a.Z-b.Z)<=radius*radius;private bool NearPoint(Romsg.Vec3 position,long sceneId,long pointId,float radius){if(_maps.Map(sceneId)?.Points.TryGetValue(pointId,out var point)!=true)return false;var dx=position.X-point.X;var dy=position.Y-point.Y;var dz=position.Z-point.Z;return float.IsFinite(dx)&&float.IsFinite(dy)&&float.IsFinite(dz)&&dx*dx+dy*dy+dz*dz<=radius*radius;}
    /// <summary>
    /// The dictionaries start empty rather than null. The three round-keyed maps are repeated in
    /// each RoleProgress held in Archives, under a string key.
    /// </summary>
    public sealed class RoleState
    {
        public long SeasonStart { get; set; }
        public int PlayBook { get; set; }
        public long Cycle { get; set; }
        public Dictionary<int,long> ScoreByRound { get; set; } = [];
        public Dictionary<int,HashSet<int>> ClaimedByRound { get; set; } = [];
        public Dictionary<int,long> LastGuildByRound { get; set; } = [];
        public Dictionary<string,RoleProgress> Archives { get; set; } = [];
    }

    public sealed class RoleProgress
    {
        public Dictionary<int,long> ScoreByRound { get; set; } = [];
        public Dictionary<int,HashSet<int>> ClaimedByRound { get; set; } = [];
        public Dictionary<int,long> LastGuildByRound { get; set; } = [];
    }

    /// <summary>
    /// Each Next*Id counter starts at 1. SeasonArchive keeps the same goods, listing, play, score,
    /// stock and cooldown maps, but not carts, cargo, counters or season fields.
    /// </summary>
    private sealed class Ledger
    {
        public long SeasonStart { get; set; }
        public int PlayBook { get; set; }
        public long Cycle { get; set; }
        public long NextGoodsId { get; set; } = 1;
        public long NextCartId { get; set; } = 1;
        public long NextCargoId { get; set; } = 1;
        public Dictionary<long, Listing> Listings { get; set; } = [];
        public Dictionary<long, long> Goods { get; set; } = [];
        public Dictionary<long, CartState> Carts { get; set; } = [];
        public Dictionary<long, CargoState> Cargo { get; set; } = [];
        public Dictionary<long, PlayState> Play { get; set; } = [];
        public Dictionary<long, Dictionary<int, long>> ScoresByRound { get; set; } = [];
        public Dictionary<long, HashSet<int>> StockRounds { get; set; } = [];
        /// <summary>
        /// Keys take the form "guildId:pointId:skillId", and each value is the clock time at which
        /// that cooldown ends.
        /// </summary>
        public Dictionary<string, long> SkillCooldowns { get; set; } = [];
        public Dictionary<string, SeasonArchive> Archives { get; set; } = [];
    }

    private sealed class SeasonArchive
    {
        public Dictionary<long, long> Goods { get; set; } = [];
        public Dictionary<long, Listing> Listings { get; set; } = [];
        public Dictionary<long, PlayState> Play { get; set; } = [];
        public Dictionary<long, Dictionary<int, long>> ScoresByRound { get; set; } = [];
        public Dictionary<long, HashSet<int>> StockRounds { get; set; } = [];
        public Dictionary<string, long> SkillCooldowns { get; set; } = [];
    }

    private sealed class Listing
    {
        public long Id { get; set; }
        public long Seller { get; set; }
        public int Count { get; set; }
        public int Price { get; set; }
        public int State { get; set; }
        public long Time { get; set; }
        public long Buyer { get; set; }
        public string Message { get; set; } = "";
        public Dictionary<long, Application> Applications { get; set; } = [];
        public HashSet<long> Rejected { get; set; } = [];
    }
    private sealed class Application
    {
        public long Guild { get; set; }
        public long Time { get; set; }
        public string Message { get; set; } = "";
    }
    private sealed class PlayState
    {
        public int Round { get; set; }
        public int Zone { get; set; }
        public long Start { get; set; }
        public long BuyNum { get; set; }
        public long SellNum { get; set; }
        public long ToTransport { get; set; }
        public long Transported { get; set; }
        public int Point { get; set; }
        public int StartedCarts { get; set; }
        public int FinishedCarts { get; set; }
        public long Score { get; set; }
    }

    private sealed class CartState
    {
        public long Id { get; set; }
        public long Guild { get; set; }
        public long Owner { get; set; }
        public int Round { get; set; }
        public int Type { get; set; }
        public int Point { get; set; }
        public int Count { get; set; }
        public int OriginCount { get; set; }
        public int DamageTier { get; set; }
        public long CurrentHp { get; set; }
        public long Started { get; set; }
        public long Scene { get; set; }
    }

    private sealed class CargoState
    {
        public long Id { get; set; }
        public long Scene { get; set; }
        public long LooterGuild { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public long FreeAfter { get; set; }
        public long Expires { get; set; }
        public bool Picked { get; set; }
    }

    /// <summary>
    /// Pairs a ledger with its work permit. Value and Active are writable fields, while Permit is
    /// fixed at construction.
    /// </summary>
    private sealed class LedgerStage(Ledger value, GameLoop.WorkPermit permit)
    {
        public Ledger Value=value;
        public readonly GameLoop.WorkPermit Permit=permit;
        public bool Active=true;
    }

    /// <summary>
    /// Interlocked.Exchange makes release run at most once, even if Dispose is called repeatedly or
    /// from several threads.
    /// </summary>
    private sealed class StageLease(Action release):IDisposable{private int _disposed;public void Dispose(){if(Interlocked.Exchange(ref _disposed,1)==0)release();}}

    /// <summary>
    /// Until is an absolute clock time that is still valid when it equals now. Position is the
    /// clone taken when the invitation was made.
    /// </summary>
    private sealed record TransferInvitation(long Inviter,long Recipient,long Scene,Romsg.Vec3 Position,long Until);
}
