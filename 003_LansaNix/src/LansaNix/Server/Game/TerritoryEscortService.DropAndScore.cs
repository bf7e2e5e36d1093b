/*
 * Lets a guild member exchange an escort item for guild materials and claim per-round score awards
 * in the territory escort event. Both actions run inside a gate taken with EnterGateAsync and
 * released in a finally block. The drop path checks its conditions once before the gate and again
 * under the character lock, then removes the items and credits the guild in one audited exchange.
 * Award claims change a copy of the role's escort state, and the session adopts that copy only
 * after the award commits.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryEscortService : IGameTicker
{
private async Task DropAsync(GameSession s)
{
var guild = Own(s);
if (!Playing || s.Dead || s.SceneEntry != 30312 || !EscortLine(s) || s.SceneLoading || guild == null || (!NearPoint(s.Position,30312,12001,6) && !NearPoint(s.Position,30312,12002,6))) return;
// Guild and role ids are captured before waiting for the gate so the check under the lock can tell
// whether the player's guild changed meanwhile.
var guildId=guild.Id; var roleId=RoleId(s);
using var ownerScope = await EnterGateAsync("escort/drop submit", s);
List<InvItem>? items=null;
try{
        // Every condition is checked again under the character lock because state can change while
        // waiting. Each item yields 1000 materials (5 items give 5000), and the count bound keeps
        // that product within long. The barrier GUID makes the mutation key unique for each
        // submit.
        using (await CharacterService.Lock(s))
        if(!s.Dead && !s.SceneLoading && Playing && EscortLine(s)){var current=Own(s); if(current?.Id==guildId && s.SceneEntry==30312 && (NearPoint(s.Position,30312,12001,6) || NearPoint(s.Position,30312,12002,6))){var count=_character.CountOf(s,1258002); if(count>0 && count<=long.MaxValue/1000){var materialCount=checked(count*1000);var itemAsset=new EconomyAsset(EconomyAssetKind.Item,1258002,""); var guildAsset=new EconomyAsset(EconomyAssetKind.GuildResource,3,""); var barrier=Guid.NewGuid().ToString("N");var mutation=new EventEconomyMutation(EventEconomy.Catalog(_data),barrier,s.Account,roleId,"event/escort-drop-submit",$"escort-drop-submit:{Epoch}:{roleId}:{barrier}",DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),new[]{new EconomyQuantity(itemAsset,count)},new[]{new EconomyQuantity(guildAsset,materialCount)},new[]{new EventEconomyOwnerDelta(new EconomyOwner(EconomyOwnerKind.Role,roleId.ToString(System.Globalization.CultureInfo.InvariantCulture)),itemAsset,-count),new EventEconomyOwnerDelta(new EconomyOwner(EconomyOwnerKind.Guild,guildId.ToString(System.Globalization.CultureInfo.InvariantCulture)),guildAsset,materialCount)},JsonSerializer.SerializeToUtf8Bytes(new{roleId,guildId,count}),EconomyReason.ActivityReward,EconomyReason.ItemUse,EconomyReason.MailDelivery);
// The guild storage change is saved through the persist step of the same exchange that removes
// the items, so the audited mutation records the role losing count items and the guild gaining
// materialCount.
items=await _character.ExchangeLockedAsync(s,[(1258002,count)],[],null,true,true,b=>{var stock=_guilds.Get(guildId)!;stock.Materials=checked(stock.Materials+materialCount);_guilds.EnlistSave(stock,b,"Guild changed during escort drop submit");b.WithEventEconomy(mutation);});}}}
}finally{_gate.Release(); ownerScope?.Dispose();}
// items stays null when any check under the lock failed, and then no guild refresh is made.
if(items==null) return;
await _guildService.RefreshResourceAsync(guildId);
}

/// <summary>
/// The caller's row uses the live session state, and other members are loaded by role id. A missing
/// state or round counts as score 0, and no guild yields an empty list.
/// </summary>
private async Task SendInfoAsync(GameSession s){var guild=Own(s); var r=new TerritoryWarsEscortGuildPlayersPlayInfoRes(); if(guild!=null)foreach(var m in guild.Members.Values){var state=m.RoleId==s.Role.Id?s.TerritoryEscort:LoadRole(m.RoleId);r.PlayerInfos.Add(new TerritoryWarsEscortPlayerPlayInfo(){RoleId=m.RoleId,PlayerName=m.Name,Score=state?.ScoreByRound.GetValueOrDefault(Round)??0,AwardStates=ClaimBits(state,Round)});}await s.SendGameAsync(PlayersPlay,r);}
/// <summary>
/// Each of the five awards is 2 when claimed, 1 when the score reaches its threshold, and 0
/// otherwise. For example, index 0 claimed with only the index 1 threshold otherwise met gives
/// [2,1,0,0,0].
/// </summary>
private async Task SendScoreAsync(GameSession s){var r=new TerritoryWarsEscortGuildPlayerScoreRes{Score=s.TerritoryEscort?.ScoreByRound.GetValueOrDefault(Round)??0}; for(var i=0;i<5;i++)r.AwardStates.Add(s.TerritoryEscort?.ClaimedByRound.GetValueOrDefault(Round)?.Contains(i)==true?2:r.Score>=ScoreThresholds[i]?1:0); await s.SendGameAsync(Score,r);}
/// <summary>
/// Claims one of the round's five score awards: its threshold must be reached and it must not be
/// claimed yet. The award group of each index is PublicParamConfig TerritoryEscortScoreAward. The
/// claim and the award commit together; the score reply then shows the award as taken.
/// </summary>
private async Task ClaimAsync(GameSession s,TerritoryWarsEscortGuildPlayerGetScoreAwardReq req)
{
 var index=req.AwardIndex; var result=0;
 using(var reservation=await EnterGateAsync("escort/score award",s))
 try{
  // A missing or non-array config entry gives an empty group list.
  var groups=_data.Table("PublicParamConfig").TryGetValue("TerritoryEscortScoreAward",out var p)&&p.ValueKind==JsonValueKind.Array?p.EnumerateArray().Select(x=>(long)(GameData.Number(x)??0)).ToArray():[];
  var current=s.TerritoryEscort;
  // The range test runs first, so ScoreThresholds is never indexed out of bounds. A missing round
  // score counts as 0.
  if(current==null||index is <0 or >4||current.ScoreByRound.GetValueOrDefault(Round)<ScoreThresholds[index])result=82;
  else if(current.ClaimedByRound.GetValueOrDefault(Round)?.Contains(index)==true)result=2062;
  else
  {
   // The claim is written to a copy, so a failed award leaves the session's state unchanged.
   var next=CopyRole(current);
   (next.ClaimedByRound.TryGetValue(Round,out var claimed)?claimed:next.ClaimedByRound[Round]=[]).Add(index);
   // The guild is recorded as 0 when the player has none.
   next.LastGuildByRound[Round]=Own(s)?.Id??0;
   AwardPlan plan;
   // An index with no configured group resolves group 0, and a resolution exception is handled
   // like a null plan.
   try{plan=_awards.Resolve(s,index<groups.Length?groups[index]:0,_clock.PlayBook);}
   catch(AwardResolutionException){plan=null;}
   if(plan==null)result=2061;
   else if(!await _character.ApplyAwardAsync(s,plan,0,persist:tx=>SaveRole(s.Role!.Id,next,tx),committed:()=>s.TerritoryEscort=next))result=24;
  }
 }finally{_gate.Release();}
 // The error and the score reply are sent after the gate is released, and the score is sent on
 // success as well.
 if(result!=0)await s.SendGameAsync(2,new CommonErrorNtf{ErrorCode=result});
 await SendScoreAsync(s);
}
}
