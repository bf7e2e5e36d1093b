/*
 * Manages guild league-elite slots, elite team creation and admission to the guild black market.
 * Each elite change checks the request, replaces the slot map, increments LeagueEliteVersion and
 * saves the guild. It then sends every online member a full snapshot, and a separate flag to
 * members whose elite status flipped. A market request computes which guilds it could touch and
 * reserves them through the owner registry. It reloads the market and starts over if the state
 * moved, runs the work and sends queued notices after the reservation is released. The reply goes
 * out only if the requester is still attached.
 */
using System.Buffers;
using System.Diagnostics;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using System.Security.Cryptography;
using System.Text.Json;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Tar;

namespace LansaNix.Server.Game;

/// <summary>The social guild plane: proper module, permission, team, and league state.</summary>
public sealed partial class GuildService {
    /// <summary>
    /// The checks run in order and the first failure wins: no guild gives 462, missing EliteRight
    /// gives the permission error, and absent data or a nonzero LabelType gives 82. A Version
    /// different from LeagueEliteVersion gives 10047, which rejects saves built from an older
    /// roster.
    /// </summary>
    async Task EliteSaveCoreAsync(GameSession s, QuickJoinEliteGroupReq req) {
        var g=Own(s); var desired=req.CurrentEliteData;
        int result=g==null?462:!HasRight(g,s.Role.Id,EliteRight)?ErrNoPermission:
            desired==null||desired.LabelType!=0?82
            :desired.Version!=g.LeagueEliteVersion?10047:0;
        var map=new Dictionary<int,long>();
        // Entries with PlayerId 0 are skipped, so empty slots are never stored. An index outside
        // 1..LeagueEliteMax, a repeated index or a repeated player gives 82. For example, two
        // entries both at index 3 fail.
        if (result==0) foreach (var u in desired.ElitUnitData.Where(u=>u.PlayerId!=0)) {
            if (u.Index<1||u.Index>LeagueEliteMax||map.ContainsKey(u.Index)||map.ContainsValue(u.PlayerId)){result=82;break;}
            if (!g.Members.TryGetValue(u.PlayerId, out var member)){result=10046;break;}
            if (!ElitePositionOk(member.Official)){result=10048;break;}
            map[u.Index]=u.PlayerId;
        }
        // A denial still carries the guild's current elite data when a guild exists, so the client
        // can resync to the stored version.
        if (result!=0||g==null){ var deniedSave=new QuickJoinEliteGroupRes{Result=result}; if(g!=null) deniedSave.CurrentEliteData=EliteGroupOf(g); await s.SendGameAsync(EliteSave,deniedSave); return; }
        // The old member set is captured before the map is replaced, so PushElitesAsync can tell
        // who entered or left.
        var before=LeagueElites(g).Values.ToHashSet();
        g.LeagueElites=map; g.LeagueEliteVersion++;
        await SaveGuildAsync(g);
        await s.SendGameAsync(EliteSave,new QuickJoinEliteGroupRes{Result=0,CurrentEliteData=EliteGroupOf(g)});
        await PushElitesAsync(g,before);
    }
    /// <summary>Broadcast league-elite composition, giving positional and one-shot feature entrants one complete replacement snapshot.</summary>
    async Task PushElitesAsync(GuildStore.State g,IReadOnlySet<long> before) {
        var notice=new EliteGroupChangeNotify(); notice.CurrentEliteData.Add(EliteGroupOf(g)); var after=LeagueElites(g).Values.ToHashSet();
        foreach (var m in g.Members.Values) if (Online(m.RoleId) is {} peer) {
            await peer.SendGameAsync(EliteChange,notice);
            // With before {A,B} and after {B,C}, A gets IsLeagueElite=false, C gets true and B
            // gets only the snapshot.
            if (before.Contains(m.RoleId)!=after.Contains(m.RoleId))
                await peer.SendGameAsync(BaseChange,new GuildBaseInfoChangeNtf{Tp=GuildBaseInfoChangeNtf.Types.ChangeType.ChangeLeagueElite,IsLeagueElite=after.Contains(m.RoleId)});
        }
    }
    /// <summary>
    /// Candidates are members not already slotted whose position allows it and who pass eligible.
    /// They are ordered by Official ascending, then Level descending, then RoleId. Free slots are
    /// filled lowest index first, and the count added is returned.
    /// </summary>
    internal async Task<int> FillLeagueElitesAsync(long guildId,Func<GuildStore.Member,bool> eligible) {
        int added=0; await RunGuildAsync(null,[guildId],[],async()=>{
            var g=_store.Get(guildId); if(g==null)return; var live=LeagueElites(g); int cap=LeagueEliteMax; var candidates=g.Members.Values.Where(m=>!live.ContainsValue(m.RoleId)&&ElitePositionOk(m.Official)&&eligible(m)).OrderBy(m=>m.Official).ThenByDescending(m=>m.Level).ThenBy(m=>m.RoleId).Select(m=>m.RoleId).ToList();
            // With cap 5, slots {1:A,3:B} and candidates [C,D], the result is 2:C and 4:D, so
            // added is 2.
            var before=live.Values.ToHashSet(); for(int i=1;i<=cap&&candidates.Count>0;i++) if(!live.ContainsKey(i)){live[i]=candidates[0];candidates.RemoveAt(0);added++;}
            // When nothing was added, the guild is neither saved nor broadcast.
            if(added==0)return; g.LeagueElites=live;g.LeagueEliteVersion++;await SaveGuildAsync(g);await PushElitesAsync(g,before);
        },false,false,false);
        return added;
    }

    /// <summary>
    /// Clears every slot holding the role and bumps the version only when a slot was removed. It
    /// neither saves nor broadcasts.
    /// </summary>
    static bool DropElite(GuildStore.State g,long role) {
        // The keys are copied to an array first, so removing from the dictionary does not disturb
        // the enumeration.
        var slots=g.LeagueElites.Where(p=>p.Value==role).Select(p=>p.Key).ToArray();
        foreach (var slot in slots) g.LeagueElites.Remove(slot);
        if(slots.Length!=0)g.LeagueEliteVersion++;
        return slots.Length!=0;
    }
    public async Task EliteTeamAsync(GameSession s) {
        var g=Own(s); var self=s.Role?.Id??0; var elites=g==null?[]:LeagueElites(g).Values.ToArray();
        // 10059 is returned when the roster holds no one other than the caller.
        int code=g==null?462:!HasRight(g,self,EliteRight)?ErrNoPermission:!elites.Any(id=>id!=self)?10059:0;
        long team=0;
        if (code==0) (code,team)=await _teams.CreateEliteTeamAsync(s,elites);
        await s.SendGameAsync(EliteTeam,new QuickCreateEliteTeamRes{ Result=code});
        // The guild announcement is sent only after a successful team creation, so g is non-null
        // here.
        if(code==0) await _chat.PublishGuildTeamAsync(s,g!.Id,team,_data.Text(170138));
    }

    long MarketNowMs() => _clock.GetUtcNow().ToUnixTimeMilliseconds();
    internal Func<Task>? AfterMarketNoticeSendForTest { get; set; }
    EscrowEconomyIntent MarketEconomy(GameSession session,string command,object? evidence)
        => new EscrowEconomyIntent($"guild-market/{command}",session?.Account??"",session?.Role?.Id??0L,null,
            MarketNowMs(),EconomyReason.GuildResourceTransfer).Evidence(evidence);
    static void MarketDiscard(EscrowEconomyIntent economy,long amount)
    {
        // Amounts of zero or less are ignored rather than recorded as a sink.
        if(amount<=0)return;
        economy.Sink(new EconomyAsset(EconomyAssetKind.GuildResource,3,""),amount,
            EconomyReason.GuildMarketCapDiscard);
    }
    long MarketParam(string name,long fallback)=>
        _data.Table("PublicParamConfig").TryGetValue(name,out var value)&&GameData.Number(value) is {} number?(long)number:fallback;
    long[] MarketArray(string name,params long[] fallback)
    {
        // Elements that are not numeric become 0. The fallback applies only when the key is
        // missing or the value is not an array.
        return _data.Table("PublicParamConfig").TryGetValue(name,out var value)&&value.ValueKind==JsonValueKind.Array?
            value.EnumerateArray().Select(v=>(long)(GameData.Number(v)??0)).ToArray():fallback;
    }
    /// <summary>Request admission is intentionally phase-local: gate, confirm or compute, then leave before delivery.</summary>
    int MarketGate(GameSession s,GuildStore.State? guild,bool mutation)
    {
        // Reads pass without right 25; only mutations require it.
        if(guild==null)return 462; if(guild.Status!=2)return 28; if(!_functions.IsOpen(s,78))return 28;
        return !mutation||HasRight(guild,s.Role.Id,25)?0:ErrNoPermission;
    }
    int CheckMarketPrice(long price, GuildStore.MarketState market)
    {
        // ratio holds the price step, the steps allowed below the average and the steps allowed
        // above it. With an average of 3000 and the defaults, the range is 1000..5000. So 4500
        // passes, 4700 fails as off-step and 5500 fails as too high.
        var ratio=MarketArray("BlackMarketPriceAdjust",500,4,4);
        if(ratio.Length<3||ratio[0]<=0||price<=0||price%ratio[0]!=0)return 82;
        var low=Math.Max(0,market.RecentAvgPrice-ratio[0]*ratio[1]); var high=market.RecentAvgPrice+ratio[0]*ratio[2];
        return price<low||price>high?82:0;
    }
    void CaptureMarketResources(OwnerNotices notices,params GuildStore.State[] guilds)
    {
        // DistinctBy stops a guild named twice from getting duplicate notices. The packet is built
        // at capture time, so it carries the resource values as they were then.
        foreach (var g in guilds.DistinctBy(g=>g.Id)) {
            var packet=new GuildBaseInfoChangeNtf { Tp=GuildBaseInfoChangeNtf.Types.ChangeType.ChangeResource, Resource=Resource(g) };
            foreach(var member in g.Members.Values) if(Online(member.RoleId) is {} peer)
                notices.Add(peer,()=>peer.SendGameAsync(BaseChange,packet));
        }
    }
    /// <summary>Prepare-confirm listing and buy flow using the current unit-price guild-market UI.</summary>
    public async Task MarketAsync(GameSession s,uint id,ReadOnlyMemory<byte> body)
    {
        var owners=s.Owners??throw new InvalidOperationException("Guild market requires an owner registry.");
        // These values are captured once so MarketStillCurrent can detect a reattachment or owner
        // change during any await.
        var owner=s.Owner; var attachment=s.Attachment; var roleId=s.Role?.Id; var epoch=owner?.LifecycleEpoch;
        long? queuedAt=null; Func<Task>? reply=null;
        // Selection, claimant proof and pricing are complete requester reads. The guild and
        // market records of everybody named by the buy are reserved before either records
        // transaction, so one transaction never waits on another request owner and no
        // notice can cross a concurrently changing membership.
        while(true)
        {
        if(!MarketStillCurrent()) throw new OperationCanceledException("Guild market requester attachment changed.");
        var marketView=_store.LoadMarket(); var now=MarketNowMs();
        // If the requester has expired stalls with stock left, the request becomes a claim. Their
        // guilds are reserved instead of the buy participants.
        var claimableView=marketView.Stalls.Where(x=>x.SellerRoleId==roleId&&x.ExpiresMs<=now&&x.RemainCount>0L).ToArray();
        var buyerView=claimableView.Length==0?Own(s):null;
        // Guild keys, the single market key, the whole role and the account are reserved together.
        // This lets one TryEnter take everything at once.
        var keys=(claimableView.Length==0
            ? MarketParticipants(marketView,buyerView,id,body,now)
            : claimableView.Select(x=>x.GuildId))
            .Distinct().Select(x=>ReservationKey.Entity("guild",x.ToString(),"state"))
            .Append(ReservationKey.Entity("guild_market","1","state"))
            .Concat(roleId is {} actor?[ReservationKey.Role(actor,"WholeRole")]:Array.Empty<ReservationKey>())
            .Concat(s.Account is {} account?[ReservationKey.Account(account)]:Array.Empty<ReservationKey>()).ToArray();
        var entered=owners.TryEnter("guild/market",keys);
        // When entry fails, the loop waits for any reservation change and retries. The first queue
        // time is kept and reported once entry succeeds.
        if(entered==null) { queuedAt??=Stopwatch.GetTimestamp(); await owners.Reservations.Changed; continue; }
        if(queuedAt is {} queued) { owners.RecordQueueAge(queued); queuedAt=null; }
        var notices=new OwnerNotices(entered.Context); reply=null; bool restage=false;
        try{
        if(!MarketStillCurrent()) throw new OperationCanceledException("Guild market requester attachment changed.");
        if(owner!=null)entered.Context.Pin(owner);
        var market=_store.LoadMarket();
        // A changed revision means the reserved keys may not cover the real participants, so the
        // work is recomputed.
        if(marketView.CapturedRevision!=market.CapturedRevision)restage=true;
        // A claim takes the requester's own expired stalls; expiry is shared, so
        // expire with a public ID predicate. No caller-local market snapshot is passed.
        else if(claimableView.Length!=0){
            await ExpireMarketAsync(market,claimableView.Select(x=>x.Id).ToHashSet(StringComparer.Ordinal),notices);
            // After expiring, the loop restages so the original request is evaluated again against
            // the updated market.
            restage=true; }
        else {
        var live=Own(s);
        // If the requester's guild changed since the keys were computed, they are recomputed.
        if(live?.Id!=buyerView?.Id)restage=true;
        else reply=await MarketCoreAsync(s,id,body,market,live,now,notices);
        }
        }finally{notices.Dispose(); entered.Dispose();}
        // Only the bounded state section above observes request cancellation.
        // Delivery indexes, fences and sends each recipient independently below;
        // one cancelled or unreachable member cannot turn committed state into
        // a failed request or skip later recipients.
        await notices.FlushAsync(SendMarketNoticeAsync);
        // Notices are flushed on every pass, including passes that restage.
        if(!restage)break; }
        if(reply!=null&&MarketStillCurrent()) await reply();
        bool MarketStillCurrent()=>owner!=null&&attachment!=null&&s.Owner==owner&&s.Attachment==attachment&&owners.IsCurrentAttachedTimer(s,owner,attachment);
    }
    async Task SendMarketNoticeAsync(Func<Task> notice)
    {
        // A socket-local failure does not retroactively turn a committed market transaction into
        // a failed request, and the other recipients still require their own independent chances
        // to receive the notice.
        try{await notice();}catch(Exception ex){Trace.TraceWarning("Guild market notice failed: {0}",ex);}
        // The test hook runs after every notice, whether it succeeded or not.
        if(AfterMarketNoticeSendForTest is {} afterSend)await afterSend();
    }
    /// <summary>The exact guild set that can be changed if every one of <c>BuyCount</c> succeeds.</summary>
    long[] MarketParticipants(GuildStore.MarketState market,GuildStore.State? buyer,uint id,ReadOnlyMemory<byte> body,long now)
    {
        if(buyer==null)return [];
        var result=new List<long>{buyer.Id};
        // Requests other than a buy reserve only the buyer's guild.
        if(id!=MarketBuy)return result.ToArray();
        var request=BuyBlackMarketItemReq.Parser.ParseFrom(body.Span);
        if(request.UnitPrice<=0||request.BuyCount<=0)return result.ToArray();
        var remain=request.BuyCount;
        // Matching stalls have the same price, are open, unexpired, have stock left and belong to
        // other guilds. They are taken oldest first. With BuyCount 5 and stalls holding 3 (guild
        // 7), 4 (guild 9) and 2 (guild 11), the result is [buyer,7,9].
        foreach(var stall in market.Stalls.Where(x=>x.UnitPrice==request.UnitPrice&&x.AvailableMs<=now&&x.ExpiresMs>now
            &&x.RemainCount>0&&x.GuildId!=buyer.Id).OrderBy(x=>x.CreatedMs).ThenBy(x=>x.Id,StringComparer.Ordinal))
        {
            if(remain<=0)break; result.Add(stall.GuildId); remain-=Math.Min(remain,stall.RemainCount);
        }
        return result.ToArray();
    }
}
