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
var guildId=guild.Id; var roleId=RoleId(s);
using var ownerScope = await EnterGateAsync("escort/drop submit", s);
List<InvItem>? items=null;
try{
        // Every check made before the gate is repeated under the character lock, because the
        // player may have died, moved, changed guild or left the event while the gate was being
        // awaited.
        using (await CharacterService.Lock(s))
        if(!s.Dead && !s.SceneLoading && Playing && EscortLine(s)){var current=Own(s); if(current?.Id==guildId && s.SceneEntry==30312 && (NearPoint(s.Position,30312,12001,6) || NearPoint(s.Position,30312,12002,6))){var count=_character.CountOf(s,1258002); if(count>0 && count<=long.MaxValue/1000){var materialCount=checked(count*1000);var role=new EconomyAsset(EconomyAssetKind.Item,1258002,""); var guildAsset=new EconomyAsset(EconomyAssetKind.GuildResource,3,""); var barrier=Guid.NewGuid().ToString("N");var mutation=new EventEconomyMutation(EventEconomy.Catalog(_data),barrier,s.Account,roleId,"event/escort-drop-submit",$"escort-drop-submit:{Epoch}:{roleId}:{barrier}",DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),new[]{new EconomyQuantity(role,count)},new[]{new EconomyQuantity(guildAsset,materialCount)},new[]{new EventEconomyOwnerDelta(new EconomyOwner(EconomyOwnerKind.Role,roleId.ToString(System.Globalization.CultureInfo.InvariantCulture)),role,-count),new EventEconomyOwnerDelta(new EconomyOwner(EconomyOwnerKind.Guild,guildId.ToString(System.Globalization.CultureInfo.InvariantCulture)),guildAsset,materialCount)},JsonSerializer.SerializeToUtf8Bytes(new{roleId,guildId,count}),EconomyReason.ActivityReward,EconomyReason.ItemUse,EconomyReason.MailDelivery);
// The guild storage change is queued through beforeTarget inside the same exchange that removes
// the items, so the audited mutation records the role losing count items and the guild gaining
// materialCount.
items=await _character.ExchangeLockedAsync(s,[(1258002,count)],[],guildId:null,validateGuild:false,removesTargetName:true,beforeTarget:b=>b.EnqueueGuildStorageChange(guildId,3,materialCount),eventEconomy:mutation);}}}
}finally{_gate.Release(); ownerScope?.Dispose();}
// Null means some condition failed under the lock and nothing was exchanged, so the guild resource
// refresh is skipped.
if(items==null) return;
await _guildService.RefreshResourceAsync(guildId);
}

private async Task SendInfoAsync(GameSession s){var guild=Own(s); var r=new TerritoryWarsEscortGuildPlayersPlayInfoRes(); if(guild!=null)foreach(var m in guild.Members.Values){var state=m.RoleId==s.Role.Id?s.TerritoryEscort:LoadRole(m.RoleId);r.PlayerInfos.Add(new TerritoryWarsEscortPlayerPlayInfo(){RoleId=m.RoleId,PlayerName=m.Name,Score=state?.ScoreByRound.GetValueOrDefault(Round)??0,AwardStates=ClaimBits(state,Round)});}await s.SendGameAsync(PlayersPlay,r);}
/// <summary>
/// Each of the five award states is 2 when that index is already claimed this round, 1 when the
/// score reaches its threshold, and 0 otherwise.
/// </summary>
private async Task SendScoreAsync(GameSession s){var r=new TerritoryWarsEscortGuildPlayerScoreRes{Score=s.TerritoryEscort?.ScoreByRound.GetValueOrDefault(Round)??0}; for(var i=0;i<5;i++)r.AwardStates.Add(s.TerritoryEscort?.ClaimedByRound.GetValueOrDefault(Round)?.Contains(i)==true?2:r.Score>=ScoreThresholds[i]?1:0); await s.SendGameAsync(Score,r);}
}
