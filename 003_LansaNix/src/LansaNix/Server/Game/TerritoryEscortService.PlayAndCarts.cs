/*
 * Runs the territory-war escort mode: scene headcounts per guild, cart listings, guild play state,
 * scheduling the play time, starting and submitting carts, and rankings. Per-guild play state
 * lives in the shared ledger and is keyed to the current Round. Mutating handlers enter the
 * "escort/play" gate and stage the ledger, commit through an account transaction, and only after
 * the gate is released send responses and fan notifications out to other sessions.
 */
using System.Text.Json;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryEscortService : IGameTicker
{
    public async Task PublishSceneCountsAsync()
    {
        // Only sessions with a role that are not loading, are on the escort line and are in scenes
        // 30301 to 30336 are counted, each paired with its guild id; guildless sessions (id 0) are
        // dropped.
        var current=_sessions.All().Where(s=>s.Role!=null&&!s.SceneLoading&&EscortLine(s)&&s.SceneEntry is >=30301 and <=30336).Select(s=>(s,guild:_guilds.ForRole(s.Role!.Id)?.Id??0)).Where(x=>x.guild>0).ToArray();
        var next=current.GroupBy(x=>(x.s.SceneEntry,x.guild)).ToDictionary(g=>g.Key,g=>g.Count());
        // The union of old and new keys lets a group that emptied still be announced. For example,
        // 3 members last time and none now gives count 0, which differs, so the key is removed and
        // peers receive PlayerCount=0.
        foreach(var key in _lastSceneCounts.Keys.Union(next.Keys).ToArray())
        {
            var count=next.GetValueOrDefault(key);
            if(_lastSceneCounts.GetValueOrDefault(key)==count)continue;
            if(count==0)_lastSceneCounts.TryRemove(key,out _);else _lastSceneCounts[key]=count;
            // Every role-bearing escort-line session in that scene gets the count, whichever guild
            // it belongs to.
            await RoleFanout.EachAsync(_sessions.All().Where(s=>s.Role!=null&&s.SceneEntry==key.Item1&&EscortLine(s)),peer=>peer.SendGameAsync(SceneCountNtf,new TerritoryWarsGuildScenePlayerCountNtf{GuildId=key.Item2,PlayerCount=count}));
        }
    }

    private async Task SendCartsAsync(GameSession s)
    {
        var all=new TerritoryWarsEscortAllNtf();
        // A cart's scene is its owner's current scene when the owner is online, otherwise its
        // stored Scene. If the requester is off the escort line, an empty list is still sent.
        foreach(var c in ledger.Carts.Values.Where(c=>EscortLine(s)&&(_sessions.All().FirstOrDefault(owner=>owner.Role?.Id==c.Owner)?.SceneEntry??c.Scene)==s.SceneEntry))all.CartInfo.Add(CartWire(c));
        await s.SendGameAsync(AllCartsNtf,all);
    }
    private TerritoryWarEscortCartInfo CartWire(CartState c)
    {
        var owner=_sessions.All().FirstOrDefault(x=>x.Role?.Id==c.Owner);
        // The follower is always the owner; the position is copied from the online owner, or is a
        // zero vector when the owner is offline.
        return new TerritoryWarEscortCartInfo{CartId=c.Id,OwnerPlayerId=c.Owner,FollowPlayerId=c.Owner,MapId=owner?.SceneEntry??c.Scene,PointConfigId=c.Point,Pos=owner?.Position?.Clone()??new Vec3()};
    }
    private PlayState GetPlay(long guildId)
    {
        // State from an earlier round is replaced, not reset. New state takes its start from this
        // round's type-2 stage (0 if none) and seeds ToTransport from the guild's goods balance.
        if(ledger.Play.TryGetValue(guildId,out var p)&&p.Round==Round)return p;
        p=new PlayState{Round=Round,Start=_clock.Stages.FirstOrDefault(x=>x.Round==Round&&x.Type==2)?.StartTime??0,ToTransport=ledger.Goods.GetValueOrDefault(guildId)};
        ledger.Play[guildId]=p;return p;
    }
    private TerritoryWarsEscortGuildPlayInfo PlayWire(Accounts.GuildStore.State g)
    {
        // Unlike GetPlay, this never writes to the ledger. When no point is recorded, PointId
        // falls back to the GuildPoint delegate.
        var p=ledger.Play.TryGetValue(g.Id,out var value)&&value.Round==Round?value:new PlayState{Round=Round};
        return new TerritoryWarsEscortGuildPlayInfo
        {
            GuildId=g.Id,GuildName=g.Name,HeadIcon=new GuildHeadIcon{BackgroundType=g.Background,IconType=g.Icon},IsBuyer=ledger.Listings.Values.Any(x=>x.Buyer==g.Id),BuyNum=p.BuyNum,SellNum=p.SellNum,StartPlayTime=p.Start,TransportNum=p.Transported,ToTransportNum=ledger.Goods.GetValueOrDefault(g.Id),StartCartNum=p.StartedCarts,TransportCartNum=p.FinishedCarts,PointId=p.Point==0?GuildPoint?.Invoke(g.Id)??0:p.Point
        };
    }

    private async Task GuildPlayAsync(GameSession s,TerritoryWarsEscortGuildPlayInfoReq req)
    {
        var g=Own(s);var res=new TerritoryWarsEscortGuildPlayInfoRes();if(g!=null)res.PlayInfo=PlayWire(g);
        await s.SendGameAsync(GuildPlay,res);
    }
    private RoleState? LoadRole(long id)=>_roles.LoadTerritoryEscort(id) is {} b?JsonSerializer.Deserialize<RoleState>(b):null;
    /// <summary>
    /// Folds the round's claimed indices into a bitmask, keeping only 0 to 4. For example, claims
    /// [0,2,7] give 1|4=5.
    /// </summary>
    private static long ClaimBits(RoleState? s,int round)=>s?.ClaimedByRound.TryGetValue(round,out var x)==true?x.Where(i=>i is>=0 and<=4).Aggregate(0L,(l,i)=>l|1L<<i):0;
    private async Task TimesAsync(GameSession s)
    {
        // Lists at most one time, and only once a start has been set for this round.
        var times=new TerritoryWarsEscortGuildPlayTimelistRes();var gid=Own(s)?.Id??0;if(ledger.Play.TryGetValue(gid,out var p)&&p.Round==Round&&p.Start>0)times.TimeList.Add(p.Start);
        await s.SendGameAsync(Times,times);
    }

    private async Task PlayTimeAsync(GameSession s,TerritoryWarsEscortPlayTimeReq req)
    {
        // Result is 462 with no guild and 466 without right 17. Trading must be open, a type-2
        // stage must exist, and the offset must fall inside one day.
        var g=Own(s);var result=g==null?462:Right(g,RoleId(s),17)?0:466;var playStage=_clock.Stages.FirstOrDefault(x=>x.Round==Round&&x.Type==2);
        if(result==0&&(!Trading||playStage==null||req.StartDaySeconds<0||req.StartDaySeconds>=86400))result=82;
        if(result==0)
        {
            using var reservation=await EnterGateAsync("escort/play",s);using var stagedEscortLedger=StageLedger();
            try
            {
                var p=GetPlay(g!.Id);
                // The stage start is floored to a 86400 boundary. For example, StartTime 100000
                // gives day 86400, and offset 20000 gives start 106400, which must be at least
                // StartTime and leave 1800 before EndTime.
                var day=playStage!.StartTime-playStage.StartTime%86400;
                var start=day+req.StartDaySeconds;
                // The time is locked once the guild has started any cart.
                if(start<playStage.StartTime||start+1800>playStage.EndTime||p.StartedCarts>0)result=82;
                else {p.Start=start;await CommitAsync(_accounts.NewTransaction(),"play-time",null,s);}
            }
            finally{stagedEscortLedger.Dispose();_gate.Release();reservation?.Dispose();}
        }
        await s.SendGameAsync(PlayTime,new TerritoryWarsEscortPlayTimeRes{StartDaySeconds=req.StartDaySeconds,Result=result});
    }

    private async Task GuildsAsync(GameSession s,TerritoryWarsEscortGuildsReq req)
    {
        var res=new TerritoryWarsEscortGuildsRes{StateId=req.StateId};var zone=new TerritoryWarsEscortZoneGuildPlayTimeInfo{StateId=req.StateId};
        // Only guilds that already have play state for the current round are listed.
        foreach(var g in _guilds.List().Where(g=>ledger.Play.TryGetValue(g.Id,out var p)&&p.Round==Round))
        {
            var p=ledger.Play[g.Id];
            // TotalGoods adds the goods still to move to those already delivered.
            zone.Guilds.Add(new TerritoryWarsEscortGuildPlayTimeInfo{GuildId=g.Id,GuildName=g.Name,StartPlayTime=p.Start,PointId=p.Point,TotalGoods=p.ToTransport+p.Transported,ToTransGoods=ledger.Goods.GetValueOrDefault(g.Id)});
            zone.GuildPlayInfos.Add(PlayWire(g));
        }
        res.ZoneGuildPlayTimeInfos.Add(zone);
        await s.SendGameAsync(Guilds,res);
    }
    private async Task RankAsync(GameSession s)
    {
        var res=new TerritoryWarsEscortRankRsp();
        foreach(var f in ledger.Play.Where(x=>x.Value.Round==Round).OrderByDescending(x=>x.Value.Transported).Take(100))res.SubmitRank.Add(new TerritoryWarsEscortRankInfo{GuildId=f.Key,Score=f.Value.Transported});
        // Rob score is Score minus Transported. Ordering uses the raw difference, while the
        // reported value is clamped at 0.
        foreach(var r in ledger.Play.Where(x=>x.Value.Round==Round).OrderByDescending(x=>x.Value.Score-x.Value.Transported).Take(100))res.RobRank.Add(new TerritoryWarsEscortRankInfo{GuildId=r.Key,Score=Math.Max(0,r.Value.Score-r.Value.Transported)});
        await s.SendGameAsync(Rank,res);
    }

    private async Task CartAsync(GameSession s,TerritoryWarsEscortCartReq req)
    {
        // Result 28 covers no active play, a dead player or being off the escort line. StartPoints
        // and StartMaps are parallel, so the point's index selects the map it must be started on.
        var g=Own(s);var result=g==null?462:!Playing||s.Dead||!EscortLine(s)?28:0;var startIndex=Array.IndexOf(StartPoints,req.PointId);
        if(result==0&&(req.CartType<0||req.CartType>1||startIndex<0||s.SceneEntry!=StartMaps[startIndex]||s.SceneLoading||!NearPoint(s.Position,s.SceneEntry,req.PointId,6)))result=82;
        if(result==0&&req.CartType==1&&!Right(g,RoleId(s),18))result=466;
        // Capacity is 12000 for type 0 and 45000 for type 1. The gate is entered even when
        // validation already failed, and the response still reports that result.
        int cap=req.CartType==0?12000:45000;long id=0;int count=0;CartState? startedCart=null;
        using var reservation=await EnterGateAsync("escort/play",s);using var stagedEscortLedger=StageLedger();
        try
        {
            // Session state is checked again because it can change while waiting for the gate.
            if(result==0) { if(s.Dead||s.SceneLoading||!EscortLine(s))result=28; }
            var balance=ledger.Goods.GetValueOrDefault(g?.Id??0);
            if(result==0&&balance<=0)result=154;
            if(result==0&&ledger.Carts.Values.Any(c=>c.Owner==RoleId(s)))result=161; // one live cart per owner
            // Carts may start only in the half-open window [Start, Start+1800).
            if(result==0){var p=GetPlay(g!.Id);if(_clock.Now<p.Start||_clock.Now>=p.Start+1800)result=28;}
            if(result==0)
            {
                // The load is the smaller of capacity and balance. For example, a balance of 20000
                // on type 0 loads 12000 and leaves 8000. Cart ids come from the ledger's counter.
                count=(int)Math.Min(cap,balance);id=ledger.NextCartId++;
                var plan=_accounts.NewTransaction();ledger.Goods[g!.Id]=balance-count;
                ledger.Carts[id]=startedCart=new CartState{Id=id,Guild=g.Id,Owner=RoleId(s),Round=Round,Type=req.CartType,Point=req.PointId,Count=count,OriginCount=count,Started=_clock.Now,Scene=s.SceneEntry};
                var p=GetPlay(g.Id);p.StartedCarts++;p.ToTransport=Math.Max(0,p.ToTransport-count);p.Point=req.PointId;
                // The commit is tagged with a string built from Epoch and the cart id.
                await CommitAsync(plan,"cart-start",$"escort-cart:{Epoch}:{id}:start",s);
            }
        }
        finally{stagedEscortLedger.Dispose();_gate.Release();reservation?.Dispose();}
        await s.SendGameAsync(Cart,new TerritoryWarsEscortCartRes{CartType=req.CartType,CartId=id,TransportNum=count,Result=result});
        if(result==0)
        {
            // CartStarted callbacks run only after the requester has received its response.
            foreach(var start in CartStarted)start(s);
            await RefreshCartActorsAsync();
            var c=startedCart!;var play=ledger.Play[g!.Id];
            await RoleFanout.EachAsync(_sessions.All().Where(x=>x.WorldScene==s.WorldScene&&!x.SceneLoading),async p=>{
            await p.SendGameAsync(CartNtf,new TerritoryWarsEscortCartNtf{CartInfo=CartWire(c),Reason=TerritoryWarEscortCartChangeReason.SetFollow});
            await p.SendGameAsync(CartVarNtf,new TerritoryWarsEscortCartInfoChange{Uuid=id,CartVarinfo=new EscortCartVarInfo{CurNum=count,FollowPlayer=RoleId(s)}});
            });
            // Only the round's first cart triggers the guild-wide start notice. ToTransport was
            // already reduced by count, so count is added back to report the total.
            if(play.StartedCarts==1)await RoleFanout.EachAsync(_sessions.All().Where(x=>x.Role!=null&&_guilds.ForRole(x.Role!.Id)?.Id==g.Id),peer=>peer.SendGameAsync(GuildStartNtf,new TerritoryWarsEscortGuildStartPlayNtf{PlayTimeInfo=new TerritoryWarsEscortGuildPlayTimeInfo{GuildId=g.Id,GuildName=g.Name,StartPlayTime=play.Start,PointId=req.PointId,TotalGoods=play.ToTransport+count,ToTransGoods=ledger.Goods.GetValueOrDefault(g.Id)},SceneEntryId=(int)s.SceneEntry}));
        }
    }

    private async Task SubmitAsync(GameSession s,TerritoryWarsEscortSubmitReq req)
    {
        CartState? cart=null;bool accepted=false;
        using var reservation=await EnterGateAsync("escort/play",s);using var stagedEscortLedger=StageLedger();
        try
        {
            // Every check runs inside the gate. Any failure ends the call with no response at all.
            if(Playing&&!s.Dead&&s.SceneEntry==30312&&EscortLine(s)&&!s.SceneLoading&&req.PointId is 12001 or 12002&&NearPoint(s.Position,s.SceneEntry,req.PointId,6)&&
               ledger.Carts.TryGetValue(req.CartId,out var c)&&c.Owner==RoleId(s)&&c.Round==Round&&Own(s)?.Id==c.Guild&&_clock.Now>c.Started)
            {
                // The cart is removed, its count is credited to the guild's transported total, a
                // finished cart is recorded and guild score is added.
                cart=c;var plan=_accounts.NewTransaction();ledger.Carts.Remove(c.Id);var p=GetPlay(c.Guild);p.Transported+=c.Count;p.FinishedCarts++;AddGuildScore(c.Guild,c.Count);
                long roleId=s.Role!.Id;var attachment=s.Attachment;var stagedRole=CopyRole(s.TerritoryEscort);
                // The submitter earns 30% of the count, truncated; for example, 12000 gives 3600.
                // checked throws instead of wrapping on overflow.
                stagedRole.ScoreByRound[Round]=checked(stagedRole.ScoreByRound.GetValueOrDefault(Round)+(long)(c.Count*0.3));
                SaveRole(roleId,stagedRole,plan);
                await CommitAsync(plan,"cart-submit",$"escort-cart:{Epoch}:{c.Id}:submit",s);
                // The staged role is installed only if the session still holds the same role and
                // attachment after the commit's await.
                if(s.Role?.Id==roleId&&ReferenceEquals(s.Attachment,attachment))s.TerritoryEscort=stagedRole;
                accepted=true;
            }
        }
        finally{stagedEscortLedger.Dispose();_gate.Release();reservation?.Dispose();}
        if(!accepted)return;
        await RefreshCartActorsAsync();
        // OriginTransportNum falls back to Count when OriginCount is zero.
        await s.SendGameAsync(SuccessNtf,new TerritoryWarsEscortSuccessNtf{CartType=cart!.Type,CartId=cart.Id,GuildId=cart.Guild,TeamId=_teams.TeamOf(RoleId(s)).TeamId,OriginTransportNum=cart.OriginCount==0?cart.Count:cart.OriginCount,FinalTransportNum=cart.Count,PlayerId=RoleId(s)});
        await RoleFanout.EachAsync(_sessions.All().Where(x=>x.WorldScene==s.WorldScene&&!x.SceneLoading),peer=>peer.SendGameAsync(CartNtf,new TerritoryWarsEscortCartNtf{CartInfo=CartWire(cart),Reason=TerritoryWarEscortCartChangeReason.Submit}));
        await SendScoreAsync(s);
    }
    /// <summary>
    /// True only for a positive PlayerId that owns a live cart in the given guild.
    /// </summary>
    private Task QueryOwnerAsync(GameSession s,EscortQueryGuildByOwnerReq req)=>s.SendGameAsync(QueryOwner,new EscortQueryGuildByOwnerRsp{IsHave=req.PlayerId>0&&ledger.Carts.Values.Any(c=>c.Owner==req.PlayerId&&c.Guild==req.GuildId)});
}
