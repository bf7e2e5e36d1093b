/*
 * Settles a lethal MVP boss kill in one committed plan. Online participants are reserved,
 * rechecked and given their daily counters. First-hit, last-hit, team and join awards are then
 * rolled within the caps, followed by weighted rare and LordsMane draws that favour higher-ranked
 * teams. Counter rows, task progress, the settlement and state rows, per-role obligation rows and
 * an event economy ledger entry commit together. In-memory state, task plans, reports and
 * participant hooks change only after that commit returns, and the obligation rows go back to the
 * caller.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Panel;
using Romsg;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using System.Security.Cryptography;
using System.Text.Json;
using System.Collections.Immutable;

namespace LansaNix.Server.Game;

public sealed partial class MvpService : IGameTicker
{
    private async Task<MvpObligationRow[]> SettleKillAsync(string parentSource,State st,long deadMs,long killer)
    {
        Dictionary<long,long>scores=Scores(st);
        // Every stat participant gets a list, online or not; only online ones get obligation rows,
        // while all lists go to the reports.
        Dictionary<long,List<MVPPlayerAwardItem>>awards=st.Stats.Keys.ToDictionary(id=>id,_=>new List<MVPPlayerAwardItem>());
        // Only sessions with a role, loaded progress and a live attachment, whose role appears in
        // the stats; their progress is prepared before the reservation is taken.
        Dictionary<long,GameSession> online=_sessions.All().Where(s=>s.Role!=null&&s.Progress!=null&&s.Attachment?.Cancelled!=true&&st.Stats.ContainsKey(s.Role.Id)).ToDictionary(s=>s.Role!.Id);
        await RoleFanout.EachAsync(online.Values,_tasks.PrepareProgressAsync);
        // Reserves every online role and its award row plus the settlement and cooldown entities
        // before anything is read. The line 1 state key is added only when line 1 also writes that state.
        IEnumerable<ReservationKey>keys=online.Keys.Select(id=>ReservationKey.Role(id,"WholeRole")).Concat(online.Keys.Select(ReservationKey.Lifecycle)).Concat(online.Keys.Select(id=>RoleObligations<MvpObligationRow>.Key($"{parentSource}/{id}"))).Append(ReservationKey.Entity("mvp_settlement",parentSource,"state")).Append(ReservationKey.Entity("mvp_cooldown",st.Def.CfgId.ToString(System.Globalization.CultureInfo.InvariantCulture),"state"));
        if(st.Runtime.LineNumber==1)
            keys=keys.Append(ReservationKey.Entity("mvp_state",st.Def.CfgId.ToString(System.Globalization.CultureInfo.InvariantCulture),"state"));
        using LegacyOwnerScope?ownerScope=_loop.Owners==null?null:await _loop.Owners.EnterAsync("mvp/kill-settlement",keys.ToArray());
        // Checked after the owner scope is entered, so a line retired during the wait settles
        // nothing.
        if(st.Retired)
            throw new OperationCanceledException("MVP line retired before lethal settlement.");
        // Rechecked under the reservation, since a session may have switched role, lost progress
        // or been cancelled while waiting.
        online=online.Where(pair=>pair.Value.Role?.Id==pair.Key&&pair.Value.Progress!=null&&pair.Value.Attachment?.Cancelled!=true).ToDictionary(pair=>pair.Key,pair=>pair.Value);
        Dictionary<long,CharacterService.FirstCardSightPlan>taskPlans=online.ToDictionary(static pair=>pair.Key,pair=>_tasks.PrepareFirstCardSight(pair.Value));
        Dictionary<long,MVPPlayerInfo>counters=new();
        // Counters are read only after the roles are reserved.
        foreach(long id in online.Keys)
            counters[id]=(await LoadCountersAsync(id)).Item1;
        bool unlimited=_testing.UnlimitedRewards;
        // A participant who has reached the daily join cap decays his team's score; with unlimited
        // rewards on nobody is capped.
        List<RankedTeam>teamsRanked=RankTeams(st.Stats.Select(pair=>(pair.Key,pair.Value.TeamId,pair.Value.Leader,scores.GetValueOrDefault(pair.Key))),id=>!unlimited&&counters.TryGetValue(id,out var capped)&&capped.JoinNum>=JoinCap,capped=>DecayPercent(_data,capped));
        // One award of a kind for an online participant within the kind's daily cap: its items
        // are rolled and the counter of the kind goes up.
        void Give(long id,MVP_AWARD_TYPE type,long award)
        {
            // Silently skips non-positive awards and anyone who is not a participant, has no
            // loaded counters or is offline.
            if(award<=0||!awards.TryGetValue(id,out var list)||!counters.TryGetValue(id,out var info)||!online.TryGetValue(id,out var session))return;
            // Probability awards and any other kind have no cap; counters still rise when rewards
            // are unlimited.
            bool within=type switch{MVP_AWARD_TYPE.First=>info.FirstNum<FirstCap,MVP_AWARD_TYPE.End=>info.EndNum<EndCap,MVP_AWARD_TYPE.Team=>info.TeamNum<TeamCap,MVP_AWARD_TYPE.Join=>info.JoinNum<JoinCap,_=>true};
            if(!unlimited&&!within)return;
            foreach(var (item,count,_) in _rewards.RollAwardBound(award,session))
                if(count>0)list.Add(new(){ItemId=item,Count=count,Tp=type});
            switch(type){case MVP_AWARD_TYPE.First:info.FirstNum++;break;case MVP_AWARD_TYPE.End:info.EndNum++;break;case MVP_AWARD_TYPE.Team:info.TeamNum++;break;case MVP_AWARD_TYPE.Join:info.JoinNum++;break;}
            info.LastTime=deadMs;
        }
        if(st.FirstPlayer!=0&&awards.ContainsKey(st.FirstPlayer))
            Give(st.FirstPlayer,MVP_AWARD_TYPE.First,st.Def.First);
        if(awards.ContainsKey(killer))
            Give(killer,MVP_AWARD_TYPE.End,st.Def.Last);
        // Members of the top RankedTeams teams, deduplicated so each receives at most one team
        // award.
        foreach(long id in teamsRanked.Take(RankedTeams).SelectMany(t=>t.Members).ToHashSet())
            Give(id,MVP_AWARD_TYPE.Team,st.Def.Team);
        // Every participant is offered a join award; Give drops the offline ones.
        foreach(long id in st.Stats.Keys)
            Give(id,MVP_AWARD_TYPE.Join,st.Def.Part);
        long rareId=0,rareType=0;
        // RareChance is per ten thousand, so 250 gives a 2.5% chance.
        if(st.Stats.Count>0&&_random.Next(10000)<st.Def.RareChance)
        {
            // Teams ranked before index RankedTeams weigh 2 per member, the team at that index 1,
            // and the rest 0; members are taken in reverse order within each team.
            List<(long Member,long Team,int Weight)>ordered=teamsRanked.SelectMany((t,group)=>t.Members.Where(st.Stats.ContainsKey).Reverse().Select(m=>(m,t.Key,group<RankedTeams?2:group==RankedTeams?1:0))).ToList();
            long ticket=_random.Next(ordered.Sum(static x=>x.Weight));
            foreach(var item in ordered)
            {
                // Walks the ticket down by weights: with weights 2,2,1 and ticket 3, 3-2=1
                // continues and 1-2=-1 picks the second member. If all weights are 0, Next(0)
                // gives 0 and nobody is picked.
                ticket-=item.Weight;
                if(ticket>=0)continue;
                rareId=item.Member;rareType=item.Team;
                break;
            }
            if(rareId!=0)
                Give(rareId,MVP_AWARD_TYPE.Probability,st.Def.Rare);
        }
        if(st.Stats.Count>0&&_random.Next(100)<LordsManePercent)
        {
            // Same weighting with a fixed cut: the first three teams weigh 2, the fourth 1, the
            // rest 0.
            List<(long Member,int Weight)>candidates=teamsRanked.SelectMany((t,group)=>t.Members.Where(st.Stats.ContainsKey).Reverse().Select(m=>(m,group<3?2:group==3?1:0))).ToList();
            // An empty list skips Next and leaves nobody picked.
            long ticket=candidates.Count==0?0:_random.Next(candidates.Sum(static x=>x.Weight));
            foreach(var item in candidates)
            {
                ticket-=item.Weight;
                if(ticket>=0)continue;
                // Added straight to the list, bypassing Give: no cap check, no counter change, and
                // an offline participant can receive it.
                List<MVPPlayerAwardItem>?rewards=awards.GetValueOrDefault(item.Member);if(rewards is null)break;
                rewards.Add(new(){ItemId=LordsMane,Count=1,Tp=MVP_AWARD_TYPE.Probability});
                break;
            }
        }
        // Keeps the last 20 death times, this one included.
        long[]next=st.DeadMs.Append(deadMs).TakeLast(20).ToArray();
        var settlement=new RoleItemPlanBuilder(_accounts);
        settlement.Add(new MvpSettlementPlan(parentSource,st.Def.CfgId,deadMs));
        // Matches the line-1 state key, which is reserved only in this case.
        if(st.Runtime.LineNumber==1)
            settlement.Add(new MvpWritePlan(st.Def.CfgId,6,deadMs,string.Join(',',next)));
        settlement.Add(new MvpWritePlan(st.Def.CfgId,deadMs));
        List<MvpObligationRow> obligations=new();
        foreach(long id in online.Keys)
        {
            settlement.Add(new MvpWritePlan(id,CounterRow(counters[id])));
            // Task progress is persisted in the same commit and applied in memory after it.
            taskPlans[id]?.Persist(settlement);
            List<MVPPlayerAwardItem> rewards=awards[id];
            MVPResultNtf result=new(){CfgId=st.Def.CfgId,PlayerInfo=counters[id].Clone()};
            result.Awards.Add(rewards);
            // checked throws OverflowException if an item id or count exceeds int.
            AwardGrant[]grants=rewards.Select(item=>checked(new AwardGrant((int)item.ItemId,(int)item.Count,0,0))).ToArray();
            // The source key matches the obligation key reserved for this role.
            obligations.Add(new MvpObligationRow($"{parentSource}/{id}",st.Def.CfgId,deadMs,id,JsonSerializer.SerializeToUtf8Bytes(grants),result.ToByteArray()));
        }
        if(obligations.Count>0)
            settlement.Add(RoleObligations<MvpObligationRow>.CreatePlan(obligations));
        EconomyCatalog catalog=EventEconomy.Catalog(_data);
        // Grants are read back from each row's stored bytes, so the ledger matches what was
        // persisted; entries 100 and 101 stay out of it.
        var economyGrants=obligations.SelectMany(row=>JsonSerializer.Deserialize<AwardGrant[]>(row.Awards)!.Where(grant=>grant.Entry is not 100 and not 101).Select(grant=>(row.PlayerId,Grant:grant))).ToArray();
        if(economyGrants.Length > 0)
        {
            EconomyQuantity[]goods=economyGrants.Select(x=>new EconomyQuantity(new EconomyAsset(EconomyAssetKind.Item,x.Grant.Entry),x.Grant.Count)).ToArray();
            // One role-owned delta per grant, aligned with goods by index.
            EventEconomyOwnerDelta[]ownerDeltas=economyGrants.Select((x,index)=>new EventEconomyOwnerDelta(new(EconomyOwnerKind.Role,x.PlayerId.ToString(System.Globalization.CultureInfo.InvariantCulture)),goods[index].Asset,x.Grant.Count)).ToArray();
            // The metadata stores SHA-256 hashes of each row's award and result bytes, linking the
            // ledger entry to those rows.
            settlement.WithEventEconomy(new EventEconomyMutation(catalog,Guid.NewGuid().ToString("N"),"realm",0,"event/mvp-settlement",parentSource,DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),[],goods,ownerDeltas,JsonSerializer.SerializeToUtf8Bytes(new{ Line=st.Def.CfgId, DeadMs=deadMs, Rows=obligations.Select(row=>new{row.PlayerId,row.SourceKey,AwardsSha256=Convert.ToHexString(SHA256.HashData(row.Awards)),ResultSha256=Convert.ToHexString(SHA256.HashData(row.Result))}).ToArray()}),EconomyReason.ActivityReward,EconomyReason.ItemUse,EconomyReason.MailDelivery));
        }
        await settlement.CommitAsync(_accounts,"mvp/kill-settlement",static _=>{});
        // The boss now waits to be reborn from this death, as the committed state row says.
        st.Phase=MVP_STATE.Reborn;st.StateTimeMs=deadMs;st.DeadMs.Clear();st.DeadMs.AddRange(next);
        // Keeps the latest death, so an older one cannot move it back.
        _lastDeath[st.Def.CfgId]=Math.Max(_lastDeath.GetValueOrDefault(st.Def.CfgId),deadMs);
        foreach(var plan in taskPlans.Values)plan?.Apply();
        StoreReports(st,killer,deadMs,rareId,rareType,scores,teamsRanked,awards);
        // A failing hook is logged, so later hooks and participants still run and settlement
        // returns.
        foreach(GameSession participant in online.Values)foreach(Action<GameSession>hook in ParticipantSettled)
        {
            try{hook(participant);}
            catch(Exception ex){_log.LogError(ex,"MVP participant hook failed for {Role}",participant.Role?.Id);}
        }
        return obligations.ToArray();
    }
}
