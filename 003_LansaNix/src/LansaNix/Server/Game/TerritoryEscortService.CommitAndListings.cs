/*
 * Persists the escort ledger and per-role escort progress, publishes read-only snapshots of the
 * ledger, and routes the escort request set. CreditGuildGoodsAsync takes the gate, stages the
 * working ledger, changes it and calls CommitAsync. CommitAsync persists the change through the
 * role store, copies the working ledger into the committed copy and republishes the snapshots that
 * the public getters read without the gate. Role progress is kept as a JSON blob and realigned at
 * login to the clock's season, play book and cycle. HandleAsync filters packet ids, reconciles
 * when the committed epoch or stage type is stale, and dispatches; listing queries read under the
 * gate and reply after releasing it.
 */
namespace LansaNix.Server.Game;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using System.Text.Json;

public sealed partial class TerritoryEscortService : IGameTicker
{
    /// <summary>
    /// Works out the economy delta by comparing the last committed ledger with the working ledger.
    /// An economic change must carry a real source key, and the actor's role is pinned only when
    /// one is given. After the store commit succeeds, the working ledger becomes the committed
    /// copy. If the commit throws, the committed copy and the snapshots stay as they were.
    /// </summary>
    private async Task CommitAsync(
        RoleItemPlanBuilder transaction, string kind = "state", string? sourceKey = null,
        GameSession? actor = null,
        IReadOnlyList<EventEconomyOwnerDelta>? extraDeltas = null,
        IReadOnlyList<EconomyQuantity>? extraCosts = null,
        IReadOnlyList<EconomyQuantity>? extraGoods = null)
    {
        Save(transaction); // durable intent before either mirror becomes authoritative
        var economy = EscortEconomy(_committedLedger!, ledger, kind, sourceKey ?? "state-only",
            actor, extraDeltas, extraCosts, extraGoods);
        if (economy is not null)
        {
            // "state-only" is used only to compute the delta; a transition that moves goods or
            // score without a caller key is refused before anything reaches the store.
            if (sourceKey is null) throw new InvalidOperationException("Escort economic transition needs a natural source key.");
            if (actor?.Role is Role actorRole) transaction.PinRole(actorRole.Id);
            transaction.WithEventEconomy(economy);
        }
        await _roles.CommitAsync(transaction, "territory/escort");
        // Both values are read before PublishSnapshots replaces them, so the loop below can tell
        // which guilds changed.
        var oldGoods = Volatile.Read(ref _goodsSnapshot);
        var oldEpoch = Volatile.Read(ref _committedEpoch);
        _committedLedger = CopyLedger(ledger);
        PublishSnapshots();
        // Notifies each guild whose goods total changed. If the epoch moved, every guild in either
        // goods set is notified, because GetGuildGoods may now answer differently even for an
        // unchanged total.
        foreach (var guildId in oldGoods.Keys.Union(ledger.Goods.Keys)
            .Where(id => Volatile.Read(ref _committedEpoch)!=oldEpoch || oldGoods.GetValueOrDefault(id)!=ledger.Goods.GetValueOrDefault(id)))
            foreach (var peer in _sessions.All().Where(x => x.Guild?.GuildId==guildId))
                _loop.PostOwned(peer, () => peer.SendGameAsync(0, new GuildBaseInfoChangeNtf {
                    Tp=GuildBaseInfoChangeNtf.Types.ChangeType.ChangeItem, Items=GuildItems(guildId) }), "escort/goods notice");
    }
    /// <summary>
    /// Throws away uncommitted edits by copying the committed ledger back over the working one,
    /// then republishes so the snapshots match it.
    /// </summary>
    private void RestoreCommittedLedger()
    {
        ledger=CopyLedger(_committedLedger!);
        PublishSnapshots();
    }
    private void PublishSnapshots()
    {
        // Each snapshot is a fresh object swapped in with one volatile write, so readers see
        // either the old set or the new one, never a half-built one.
        Volatile.Write(ref _goodsSnapshot,new(ledger.Goods));
        // Flattens guild → round → score into one dictionary keyed by (guildId, round), so
        // GetGuildEscortScore needs a single lookup.
        Volatile.Write(ref _scoreSnapshot,ledger.ScoresByRound
            .SelectMany(p=>p.Value.Select(r=>new KeyValuePair<(long,int),long>((p.Key,r.Key),r.Value)))
            .ToDictionary(x=>x.Key,x=>x.Value));
        Volatile.Write(ref _committedEpoch,TerritoryWarsClock.EpochOf(ledger.SeasonStart,ledger.PlayBook,ledger.Cycle));
    }

    private string Epoch => _clock.Epoch;
    /// <summary>
    /// Returns true only when the role's progress had to move to the current season, play book and
    /// cycle, which tells the caller to persist it. Example: a role saved in cycle 2 that logs in
    /// during cycle 3 has its cycle-2 progress archived under that epoch, then takes the cycle-3
    /// archive if there is one, or else empty maps.
    /// </summary>
    private bool AlignRole(RoleState state)
    {
        if (state.SeasonStart==_clock.SeasonStart && state.PlayBook==_clock.PlayBook && state.Cycle==_clock.Cycle) return false;
        var role=TerritoryWarsClock.EpochOf(state.SeasonStart,state.PlayBook,state.Cycle);
        // Pre-epoch escort state has no archive; do not publish it. A live unborn seasonal
        // role is preserved in its old season rather than being erased at rollover.
        if (state.SeasonStart!=0 || state.PlayBook!=0) state.Archives[role]=new RoleProgress{ScoreByRound=state.ScoreByRound,ClaimedByRound=state.ClaimedByRound,LastGuildByRound=state.LastGuildByRound};
        // The current epoch's archive is removed as it is restored, so live progress is never also
        // kept as a stale archive copy.
        if (state.Archives.Remove(Epoch,out var current))
        {
            state.ScoreByRound=current.ScoreByRound; state.ClaimedByRound=current.ClaimedByRound; state.LastGuildByRound=current.LastGuildByRound;
        }
        else { state.ScoreByRound=new(); state.ClaimedByRound=new(); state.LastGuildByRound=new(); }
        state.SeasonStart=_clock.SeasonStart; state.PlayBook=_clock.PlayBook; state.Cycle=_clock.Cycle; return true;
    }
    private void AddGuildScore(long guildId,long score)
    {
        // checked makes an overflowing total throw instead of wrapping. The round entry stores the
        // guild's running total after the addition, not the amount just added.
        var play=GetPlay(guildId); play.Score=checked(play.Score+score);
        if(!ledger.ScoresByRound.TryGetValue(guildId,out var rounds))
            ledger.ScoresByRound[guildId]=rounds=new();
        rounds[Round]=play.Score;
    }
    /// <summary>
    /// Writes only this role's blob in a transaction of its own, apart from any ledger commit.
    /// </summary>
    private async Task SaveRoleAsync(GameSession s)
    {
        var tx = _roles.NewTransaction(); SaveRole(s,tx);
        await _roles.CommitAsync(tx, "territory/escort-role");
    }
    private static void SaveRole(GameSession s,RoleItemPlanBuilder transaction) =>
        SaveRole(s.Role.Id,s.TerritoryEscort,transaction);
    private static void SaveRole(long roleId,RoleState state,RoleItemPlanBuilder transaction) =>
        transaction.RoleBlob(roleId,"territory_escort",JsonSerializer.SerializeToUtf8Bytes(state));
    /// <summary>
    /// Makes a deep copy by a JSON round trip, so the copy shares no maps with the source.
    /// </summary>
    private static RoleState CopyRole(RoleState state) => JsonSerializer.Deserialize<RoleState>(
        JsonSerializer.SerializeToUtf8Bytes(state))!;
    public async Task LoginAsync(GameSession s)
    { var current=_roles.LoadTerritoryEscort(s.Role.Id) is {} bytes ? JsonSerializer.Deserialize<RoleState>(bytes) ?? new() : new();
        // Realigned state is saved before it is attached to the session, so the rollover is stored
        // even if a later send fails.
        if(AlignRole(current))
        {
            var tx=_roles.NewTransaction(); SaveRole(s.Role.Id,current,tx);
            await _roles.CommitAsync(tx, "territory/escort-role");
        }
        s.TerritoryEscort=current; await SendStageAsync(s); await SendCartsAsync(s); await SendScoreAsync(s); }
    public async Task CreditGuildGoodsAsync(long guildId,int amount,string sourceKey)
    {
        // When called from off the loop while the worker runs, the call re-enters itself on the
        // loop and returns, so the second pass takes the branches below.
        if (_loop.IsWorkerActive && !_loop.IsOnLoop)
        {
            // Never run async database/event-fanout continuations under a sender's stack.
            await _loop.InvokeAsync(() => CreditGuildGoodsAsync(guildId,amount,sourceKey));
            return;
        }
        // Any invalid input, including an unknown guild or a blank source key, throws the same
        // exception type with the amount parameter named.
        if (guildId<=0 || amount<=0 || string.IsNullOrWhiteSpace(sourceKey) || _guilds.Get(guildId)==null)
            throw new ArgumentOutOfRangeException(nameof(amount));
        using var reservation=await EnterGateAsync(
            "escort/goods source",additionalGuilds:[guildId]);
        using var stagedEscortLedger=StageLedger();
        try
        {
            var tx=_accounts.NewTransaction();
            // Raises the working ledger's goods for the guild; CommitAsync then turns the rise
            // into the "producer-stock" economy transition under the caller's source key.
            ledger.Goods[guildId]=checked(ledger.Goods.GetValueOrDefault(guildId)+amount);
            await CommitAsync(tx,"producer-stock",sourceKey);
        }
        finally { stagedEscortLedger.Dispose(); _gate.Release(); reservation?.Dispose(); }
    }
    /// <summary>
    /// Reports 0 while the committed ledger belongs to an earlier epoch than the clock, so scores
    /// from the past season are never shown as current.
    /// </summary>
    public long GetGuildEscortScore(long guildId, int round) =>
        Volatile.Read(ref _committedEpoch)==Epoch
            ? Volatile.Read(ref _scoreSnapshot).GetValueOrDefault((guildId,round)) : 0;
    public long GetGuildGoods(long guildId) =>
        Volatile.Read(ref _committedEpoch)==Epoch
            ? Volatile.Read(ref _goodsSnapshot).GetValueOrDefault(guildId) : 0;
    public GuildItemData GuildItems(long guildId) { var items=new GuildItemData(); var goods=GetGuildGoods(guildId);
        // Goods are a long, but the stack is an int. Example: 3,000,000,000 goods is sent as
        // int.MaxValue, and a negative total as 0.
        items.Items[1258000]=new(){ItemGuid=guildId,ItemEntry=1258000,OwnerGuildId=guildId,
            Stack=(int)Math.Clamp(goods,0,int.MaxValue),Season=_clock.SeasonStart,PlayBook=_clock.PlayBook,
            ItemBindInfo=new()}; return items; }
    /// <summary>
    /// Builds the notice once and shares it across every session in the guild. Unlike CommitAsync,
    /// it sends through the fanout helper and not through posts on the loop.
    /// </summary>
    private Task NotifyGuildItemsAsync(long guildId)
    {
        var ntf=new GuildBaseInfoChangeNtf { Tp=GuildBaseInfoChangeNtf.Types.ChangeType.ChangeItem,
            Items=GuildItems(guildId) };
        return RoleFanout.EachAsync(_sessions.All().Where(s => s.Guild?.GuildId==guildId),
            peer => peer.SendGameAsync(0,ntf));
    }
    /// <summary>
    /// This fixed id set marks the requests this service owns; HandleAsync declines every other id
    /// before any reconcile happens.
    /// </summary>
    internal static bool IsOwnerRequest(uint id) => id is 83050 or 83055 or >= 83070 and <= 83077
        or >= 83079 and <= 83082 or >= 83084 and <= 83086
        or 83088 or 83091 or 83092 or 83093 or 83095 or 83097 or 83099 or 83100;
    internal bool IsSharedOwnerRequest(GameSession session,uint id,ReadOnlyMemory<byte> body)
    {
        if (id==32287) return true;
        if (id!=32700) return false;
        long npc=NpcInteractionReq.Parser.ParseFrom(body.Span).NpcUid;
        // An NPC interaction counts as shared only when its uid lies in the cargo range
        // [CargoUidBase, CargoUidBase + 2^44). Parsing the body can throw on malformed protobuf
        // data.
        return npc>=CargoUidBase && npc<(CargoUidBase+(1L<<44));
    }
    public async Task<bool> HandleAsync(GameSession s,uint id,ReadOnlyMemory<byte> body)
    {
        if (!IsOwnerRequest(id)) return false;
        // Requests are served against the current epoch and stage, so a stale committed epoch or a
        // changed stage type triggers reconciliation before dispatch.
        if(Volatile.Read(ref _committedEpoch)!=Epoch || _lastStageType!=_clock.Current.Type)
            await ReconcileAsync();
        switch(id)
        {
            case Selling: await SellingAsync(s,TerritoryWarsEscortSellingGoodsReq.Parser.ParseFrom(body.Span)); break;
            case History: await HistoryAsync(s); break;
            case Buy: await BuyAsync(s,TerritoryWarsEscortGuildBuyReq.Parser.ParseFrom(body.Span)); break;
            case BuyOrders: await OrdersAsync(s,false); break;
            case Sell: await SellAsync(s,TerritoryWarsEscortGuildSellReq.Parser.ParseFrom(body.Span)); break;
            case TakeDown: await TakeDownAsync(s,TerritoryWarsEscortGuildTakeDownReq.Parser.ParseFrom(body.Span)); break;
            case SellOrders: await OrdersAsync(s,true); break;
            case Operate: await OperateAsync(s,TerritoryWarsEscortOperateApplyReq.Parser.ParseFrom(body.Span)); break;
            case Stage: await SendStageAsync(s); break;
            case Score: await SendScoreAsync(s); break;
            case Rank: await RankAsync(s); break;
            case Times: await TimesAsync(s); break;
            case GuildPlay: await GuildPlayAsync(s,TerritoryWarsEscortGuildPlayInfoReq.Parser.ParseFrom(body.Span)); break;
            case PlayersPlay: await SendInfoAsync(s); break;
            case Guilds: await GuildsAsync(s,TerritoryWarsEscortGuildsReq.Parser.ParseFrom(body.Span)); break;
            case PlayTime: await PlayTimeAsync(s,TerritoryWarsEscortPlayTimeReq.Parser.ParseFrom(body.Span)); break;
            case Cart: await CartAsync(s,TerritoryWarsEscortCartReq.Parser.ParseFrom(body.Span)); break;
            case Submit: await SubmitAsync(s,TerritoryWarsEscortSubmitReq.Parser.ParseFrom(body.Span)); break;
            case DropSubmit: await DropAsync(s); break;
            case Claim: await ClaimAsync(s,TerritoryWarsEscortGuildPlayerGetScoreAwardReq.Parser.ParseFrom(body.Span)); break;
            case QueryOwner: await QueryOwnerAsync(s,EscortQueryGuildByOwnerReq.Parser.ParseFrom(body.Span)); break;
            case Mark: await MarkAsync(s,EscortSetMarkPosReq.Parser.ParseFrom(body.Span)); break;
            case Gather: await GatherAsync(s,EscortGatherReq.Parser.ParseFrom(body.Span)); break;
            case GroupTransfer: await GroupTransferAsync(s,EscortGroupTransferReq.Parser.ParseFrom(body.Span)); break;
            case UseNpcSkill: await UseNpcSkillAsync(s,EscortUseNpcSkillReq.Parser.ParseFrom(body.Span)); break;
            // An id in the owner set that matches no case still returns false, so the caller can
            // route it elsewhere.
            default: return false;
        }
        return true;
    }
    private static TerritoryWarsEscortGuildSimpleInfo Simple(GuildStore.State g)
    { var leader=g.Members.Values.FirstOrDefault(m => m.Official==1); return new() { GuildId=g.Id,GuildName=g.Name,
        LeaderId=leader?.RoleId??0,LeaderName=leader?.Name??"",HeadIcon=new(){BackgroundType=g.Background,IconType=g.Icon}}; }
    private static TerritoryWarsEscortGuildSellingGoods Wire(Listing x)
    { var g=new TerritoryWarsEscortGuildSellingGoods { GoodsUid=x.Id,GuildId=x.Seller,SellingNum=x.Count,UnitPrice=x.Price,
        SellingMessage=x.Message,State=(TerritoryWarsEscortGoodsState)x.State,Timestamp=x.Time,StateData=new() };
    // Applications are sorted oldest first. Rejected buyers carry the listing's own timestamp,
    // because no rejection time is kept.
    foreach(var a in x.Applications.Values.OrderBy(a => a.Time)) g.StateData.ApplyBuyers.Add(new TerritoryWarsEscortGuildApplyBuyer
        { GuildId=a.Guild,Timestamp=a.Time,Message=a.Message });
    foreach(var r in x.Rejected) g.StateData.RejectBuyers.Add(new TerritoryWarsEscortGuildRejectBuyer { GuildId=r,
        Timestamp=x.Time,Reason=TerritoryWarsEscortTradeRejectReason.Reject });
    if(x.Buyer!=0) g.StateData.SuccessBuyer=new TerritoryWarsEscortGuildSuccessBuyer { GuildId=x.Buyer,Timestamp=x.Time };
    return g; }
    private static void AddSimple(IDictionary<long,TerritoryWarsEscortGuildSimpleInfo> target,
        IEnumerable<Listing> listings,GuildStore store)
    { foreach(var id in listings.SelectMany(x => new[]{x.Seller,x.Buyer}.Concat(x.Applications.Keys)).Where(x=>x>0).Distinct())
        if(store.Get(id) is {} guild) target[id]=Simple(guild); }
    private async Task SellingAsync(GameSession s,TerritoryWarsEscortSellingGoodsReq req)
    {
        using var reservation=await EnterGateAsync("escort/request",s);
        using var stagedEscortLedger=StageLedger();
        TerritoryWarsEscortSellingGoodsRes res;
        try
        {
            // Only listings in state 0 are shown here, newest first.
            var all=ledger.Listings.Values.Where(x => x.State==0).OrderByDescending(x => x.Time).ToList();
            // Example: with 5 listings, a StartIdx of 10 becomes 5 and the page is empty, and a
            // Num of 0 becomes 1, so at most 100 entries go out per page.
            res=new TerritoryWarsEscortSellingGoodsRes { TotalNum=all.Count,StartIdx=Math.Clamp(req.StartIdx,0,all.Count),Num=Math.Clamp(req.Num,1,100)};
            var page=all.Skip(res.StartIdx).Take(res.Num).ToList();
            res.SellingGoods.AddRange(page.Select(Wire)); AddSimple(res.GuildSimpleInfos,page,_guilds);
        }
        finally { stagedEscortLedger.Dispose(); _gate.Release(); reservation?.Dispose(); }
        // The reply is sent after the finally block has released the gate, so a slow client does
        // not hold it.
        await s.SendGameAsync(Selling,res);
    }
    private async Task HistoryAsync(GameSession s)
    {
        long own=Own(s)?.Id??0;
        using var reservation=await EnterGateAsync("escort/request",s);
        using var stagedEscortLedger=StageLedger();
        TerritoryWarsEscortGuildTradeHistoryRes res;
        try
        {
            // History covers listings in any state other than 0, capped at the newest 100 before
            // the buy and sell split, so each list can hold fewer than 100.
            var all=ledger.Listings.Values.Where(x => x.State!=0).OrderByDescending(x => x.Time).Take(100).ToList();
            res=new TerritoryWarsEscortGuildTradeHistoryRes(); res.BuyList.AddRange(all.Where(x => x.Buyer==own).Select(Wire));
            res.SellList.AddRange(all.Where(x => x.Seller==own).Select(Wire)); AddSimple(res.GuildSimpleInfos,all,_guilds);
        }
        finally { stagedEscortLedger.Dispose(); _gate.Release(); reservation?.Dispose(); }
        await s.SendGameAsync(History,res);
    }
    private async Task OrdersAsync(GameSession s,bool seller)
    { long own=Own(s)?.Id??0; using var reservation=await EnterGateAsync("escort/request",s);
        using var stagedEscortLedger=StageLedger();
        IMessage res;
        try
        {
            // In seller mode this picks listings the guild put up, in any state; otherwise it
            // picks listings the guild has applied to buy. Either way only the newest 100 are
            // kept.
            var all=ledger.Listings.Values.Where(x => seller ? x.Seller==own : x.Applications.ContainsKey(own))
                .OrderByDescending(x => x.Time).Take(100).ToList();
            if(seller) { var sell=new TerritoryWarsEscortGuildSellOrderListRes(); sell.Orders.AddRange(all.Select(Wire)); AddSimple(sell.GuildSimpleInfos,all,_guilds);
                res=sell; }
            else { var buy=new TerritoryWarsEscortGuildOrderListRes(); buy.Orders.AddRange(all.Select(Wire)); AddSimple(buy.GuildSimpleInfos,all,_guilds);
                res=buy; }
        }
        finally { stagedEscortLedger.Dispose(); _gate.Release(); reservation?.Dispose(); }
        // The reply id follows the mode, so each order list goes back under the id it was
        // requested with.
        await s.SendGameAsync(seller ? SellOrders : BuyOrders,res);
    }
}
