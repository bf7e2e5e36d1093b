/*
 * Settles auctions whose end time has passed. A settled lot either goes to a winner, with award
 * mail, guild events, personal history and dividend bonuses all committed in one transaction, or,
 * if it is an unsold guild lot, is re-listed as a new World lot. SettleAsync re-enters the loop,
 * takes the auction scope, re-reads the row and commits. Notifications are sent only after the
 * scope closes, and failures there are just logged. The bonus handlers read and claim the dividend
 * bonuses recorded at settlement. The World helpers derive tabs, ceilings and listing windows from
 * config tables for both the transfer and PublishWorldSystemAsync.
 */
namespace LansaNix.Server.Game;

using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Economy;
using Romsg;
using System.Text.Json;

public sealed partial class AuctionService : IHostedService
{
    private void SettleLetters(AuctionStore.Item row, long[] dividendRoles, RoleItemPlanBuilder tx)
    {
        // The caller must mark the row Settled before calling; SettleAsync does this before
        // building the transaction.
        if (row.State != AuctionState.Settled)
            throw new InvalidOperationException("Only a terminal row can settle.");
        long winner=row.Winner;
        if(winner!=0)
        {
            List<MailService.Attachment> items=[new(row.Entry,1,row.Bind)];
            // Any escrowed reserve above the final price goes back to the winner, e.g. reserve 500
            // and price 300 add a 200 currency attachment next to the item.
            if(row.Reserve>row.Price)items.Add(new(row.Currency,row.Reserve-row.Price));
            // Dungeon lots always use 1053; other lots use 1045 only when auto-bidding left a
            // refund, otherwise 1042.
            int template=row.Type==AuctionType.Dungeon?1053:row.Auto&&row.Reserve>row.Price?1045:1042;
            if(row.Type==AuctionType.Dungeon)_mail.QueueTemplateLocked(winner,$"auction:{row.Id}:award",template,items,tx,SourceName(row),_data.ItemName(row.Entry));
            else _mail.QueueTemplateLocked(winner,$"auction:{row.Id}:award",template,items,tx,row.Price,row.Currency,MailTab(row),row.Entry);
        }
        if(row.Type==AuctionType.Guild&&winner!=0&&row.GuildId!=0)
            _guilds.EnlistEvents(row.GuildId,[GuildService.AuctionWonRow(winner,_roles.Get(winner)?.Name??"",row.Entry)],tx);
        if(row.Type is AuctionType.World or AuctionType.Act or AuctionType.Guild or AuctionType.Dungeon)
        {
            string key=$"{row.Type.ToString().ToLowerInvariant()}:{row.Id}";
            // Only Guild and Dungeon lots write personal history; joined roles plus the winner,
            // with zero ids and duplicates dropped, so a winner who also joined gets one entry.
            IEnumerable<long> archive=(row.Type is AuctionType.Guild or AuctionType.Dungeon)?row.Joined.Append(winner).Where(r=>r!=0).Distinct():[];
            foreach(long recipient in archive)
            {
                byte[]? raw=_roles.LoadAuction(recipient);
                DBAuction personal=raw!=null?DBAuction.Parser.ParseFrom(raw):new();
                // The entry for this auction id is overwritten, then the lowest ids are evicted
                // until the count is within RecordLimit.
                personal.GuildHistoryJoinAuctionItems[row.Id]=HistoryOf(row);
                while(personal.GuildHistoryJoinAuctionItems.Count>RecordLimit)
                    personal.GuildHistoryJoinAuctionItems.Remove(personal.GuildHistoryJoinAuctionItems.Keys.Min());
                // The oldest id is recomputed from the keys that remain, or 0 when the map is
                // empty.
                personal.GuildHistoryOldestId=personal.GuildHistoryJoinAuctionItems.Count==0?0:personal.GuildHistoryJoinAuctionItems.Keys.Min();
                EnlistPersonal(recipient,raw,personal,tx);
            }
            // No dividends for random awards, a zero price, an empty reserve, or when no role
            // qualifies.
            if(!row.RandomAward&&row.Price>0&&row.Reserve>0&&dividendRoles.Length>0)
            {
                long budget=DividendBudget(row);
                // Budget 10 over 3 roles gives each 3 with remainder 1, so the first role gets 4;
                // roles come sorted ascending, so the lowest ids take the extra units.
                int each=(int)(budget/dividendRoles.Length),remainder=(int)(budget%dividendRoles.Length);
                for(int i=0;i<dividendRoles.Length;i++)
                {
                    int amount=each+(i<remainder?1:0);
                    // Zero shares occur when the budget is smaller than the role count, e.g.
                    // budget 2 over 3 roles skips the third role.
                    if(amount<=0)continue;
                    // The bonus record and its mail share the key and transaction, so both commit
                    // or neither does.
                    _store.EnlistBonus(dividendRoles[i],key,amount,row.GuildId,tx);
                    string reason=$"auction:{row.Id}:dividend:{dividendRoles[i]}";
                    MailService.Attachment[] pay=[new(row.Currency,amount)];
                    // World and Act dividends use 1054 with 402 or 4 as the argument; Guild uses
                    // 1100 and Dungeon 1054, both with the source name.
                    if(row.Type is AuctionType.World or AuctionType.Act)_mail.QueueTemplateLocked(dividendRoles[i],reason,1054,pay,tx,row.Type==AuctionType.World?402:4);
                    else _mail.QueueTemplateLocked(dividendRoles[i],reason,row.Type==AuctionType.Guild?1100:1054,pay,tx,SourceName(row));
                }
            }
        }
    }
    private long DividendBudget(AuctionStore.Item row)
    {
        // Act and Dungeon pay a basis-point share clamped to 0..10000, e.g. price 1000 at the
        // default 8000 gives 800; World and Guild distribute the full price.
        return row.Type is AuctionType.Act or AuctionType.Dungeon
            ? row.Price*Math.Clamp(Param("GamePlayAuctionDividend",8000),0L,10000L)/10000
            : row.Price;
    }
    private int MailTab(AuctionStore.Item row)=>row.Type==AuctionType.World?WorldTab:row.SrcType;
    private void QueueOutbidLocked(AuctionStore.Item row,long role,int reserve,RoleItemPlanBuilder tx)
    {
        // The revision and role in the reason keep each outbid refund letter distinct, even for
        // the same role at different revisions.
        string reason=$"auction:{row.Id}:outbid:{row.Revision}:{role}";
        if(row.Type==AuctionType.Dungeon)_mail.QueueTemplateLocked(role,reason,1055,[new(row.Currency,reserve)],tx,SourceName(row),_data.ItemName(row.Entry));
        else _mail.QueueTemplateLocked(role,reason,1041,[new(row.Currency,reserve)],tx,row.Entry,(int)row.Type);
    }
    /// <summary>
    /// Falls back to the auction type's name when the tab row is missing.
    /// </summary>
    private string SourceName(AuctionStore.Item row)=>_data.Row("AuctionTabConfig",row.SrcType)is {} tab?_data.TextOf(tab,"_iName"):row.Type.ToString();
    /// <summary>
    /// Guild lots and World lots tied to a guild admit only eligible roles currently in that guild;
    /// all others admit every eligible role. The ascending order fixes who gets the remainder.
    /// </summary>
    private long[] DividendRoles(AuctionStore.Item row)=>row.Eligible
        .Where(role=>row.Type!=AuctionType.Guild&&!(row.Type==AuctionType.World&&row.GuildId!=0)||_guilds.ForRole(role)?.Id==row.GuildId)
        .Distinct().Order().ToArray();
    public async Task SettleAsync(long id)
    {
        // Off-loop callers are re-dispatched, so all row mutations happen on the loop.
        if(!_loop.IsOnLoop){await _loop.InvokeAsync(()=>SettleAsync(id));return;}
        // Settlement debits the whole-lot escrow; every recipient mail is the
        // same transaction.
        AuctionStore.Item? settled=null,moved=null;long[] dividendRoles=[];
        long winner=0;
        using(var scope=await EnterAuctionAsync("auction/settle",()=>RowKeys(_store.Get(id))))
        {
        var row=_store.Get(id);
        // The row is re-read under the scope; missing, settled, unfinished or recovery-parked rows
        // are left untouched.
        if(row==null||row.State==AuctionState.Settled||row.End>Now||row.SettlementRecoveryReason.Length!=0)return;
        // Evidence is captured before any mutation so each intent can record a before and after.
        var lot=LotEvidence(row);
        winner=row.Owner;
        // An unsold Dungeon lot goes to a random eligible role that still exists; RandomAward
        // later suppresses dividends and history.
        if(winner==0&&row.Type==AuctionType.Dungeon)
        {
            long[] existing=[.. row.Eligible.Where(r=>_roles.Get(r)!=null)];
            if(existing.Length!=0){winner=existing[Random.Shared.Next(existing.Length)];row.RandomAward=true;}
        }
        // Unsold guild lots are moved to a fresh World listing.
        if(winner==0&&WorldTransferAllowed(row))
        {
            // The transfer rewrites the row in place and commits separately from settlement; the
            // row stays unsettled as a new World listing.
            MoveToWorld(row);
            RoleItemPlanBuilder move=_roles.NewTransaction();
            _store.EnlistSave(row,move);
            move.WithEscrowEconomy(AuctionIntent("auction/world-transfer",0,"",
                $"auction/lot/{id}/world",EconomyReason.AuctionSettlement).Evidence(new{lot,after=LotEvidence(row)}));
            RequireScope(scope,move);
            await _roles.CommitAsync(move,"auction/world-transfer");
            moved=row;
        }
        else
        {
            dividendRoles=winner!=0&&!row.RandomAward?DividendRoles(row):[];
            // Every role that will receive mail or history must still exist before anything is
            // committed.
            var participants=dividendRoles.Append(winner).Concat(
                winner!=0&&!row.RandomAward&&row.Type is AuctionType.Guild or AuctionType.Dungeon?
                row.Joined:[]).Where(role=>role!=0).Distinct().ToArray();
            // FirstOrDefault yields 0 when every role exists, so only a positive id triggers
            // recovery.
            long missing=participants.FirstOrDefault(role=>_roles.Get(role)==null);
            if(missing>0)
            {
                // A non-empty recovery reason makes the guard above skip this row on later
                // attempts.
                row.SettlementRecoveryReason=$"deleted-recipient:{missing}";row.Revision++;
                RoleItemPlanBuilder recovery=_roles.NewTransaction();_store.EnlistSave(row,recovery);
                recovery.WithEscrowEconomy(AuctionIntent("auction/settlement-recovery",0,"",null,EconomyReason.AuctionSettlement)
                    .Evidence(new{lot=lot,after=LotEvidence(row),recipient=missing}));
                RequireScope(scope,recovery);await _roles.CommitAsync(recovery,"auction/settlement-recovery");
                _log.LogWarning("Auction {Auction} requires settlement recovery for deleted recipient {Role}",id,missing);return;
            }
            // End is pulled back to now so a settled row never reports a future end.
            row.Winner=winner;row.State=AuctionState.Settled;row.End=Math.Min(row.End,Now);
            RoleItemPlanBuilder tx=_roles.NewTransaction();
            _store.EnlistSave(row,tx);
            if(winner!=0)
            {
                // A random award receives only the item through 1113, with no price refund or
                // dividend letters.
                if(row.RandomAward)_mail.QueueTemplateLocked(winner,$"auction:{id}:unsold",1113,[new(row.Entry,1,row.Bind)],tx);
                else SettleLetters(row,dividendRoles,tx);
            }
            tx.WithEscrowEconomy(SettlementIntent("auction/settle",row,dividendRoles,0,"",$"auction/lot/{id}/settle",new{lot,after=LotEvidence(row),winner,dividend=dividendRoles}));
            RequireScope(scope,tx);
            await _roles.CommitAsync(tx,"auction/settle");
            settled=row;
        }
        }
        // This runs after the scope is released, so slow receivers never hold auction locks.
        if(moved!=null)
        {
            try{await WorldUploadNoticeAsync([moved]);}
            catch(Exception ex){_log.LogWarning(ex,"Committed World transfer {Auction} notification failed",id);}
            return;
        }
        try
        {
            if(winner!=0)await _mail.NotifyRecipientAsync(winner);
            foreach(long role in dividendRoles)await _mail.NotifyRecipientAsync(role);
            // settled is non-null here because every other path in the scope either returned or
            // set moved.
            await ChangedAsync(settled!);
            await SettlementNoticesAsync(settled!);
        }
        catch(Exception ex){_log.LogWarning(ex,"Committed auction settlement {Auction} notification failed",id);}
    }
    private async Task SettlementNoticesAsync(AuctionStore.Item row)
    {
        // Participants are synced one at a time; one failure ends the loop and is logged by the
        // caller's catch.
        foreach(long participant in row.Joined.Append(row.Winner).Where(r=>r!=0).Distinct())await SyncPersonalAsync(participant);
        if(row.Type==AuctionType.Dungeon)
        {
            var notice=new DungeonAuctionDoneNtf();notice.HistoryAuctions.Add(HistoryOf(row));
            // Each online eligible role gets the Dungeon notice, and a failed send is logged
            // without stopping the others.
            foreach(long role in row.Eligible)
                if(Online(role)is {} session)
                {
                    try{await session.SendGameAsync(DungeonDone,notice);}
                    catch(Exception ex){_log.LogWarning(ex,"Dungeon auction done notification failed for {Role}",role);}
                }
        }
    }
    public async Task QueryBonusAsync(GameSession s,QueryAuctionBonusReq req)
    {
        // The role and attachment are captured up front so the reply goes to the session that
        // asked.
        long requestRole = s.Role?.Id ?? 0;
        AttachmentLease requestLease = s.Attachment;
        QueryAuctionBonusRes res;
        using(var scope=await EnterSessionAuctionAsync(s,"auction/bonus-read",role=>RoleKeys([role])))
        {
        // A GuildId of 0 returns bonuses for every guild.
        res=new();foreach(var bonus in _store.Bonuses(s.Role!.Id).Where(b=>req.GuildId==0||b.Guild==req.GuildId))
            res.GroupBonus[bonus.Key]=new(){Bonus=bonus.Amount,GuildId=bonus.Guild,State=bonus.Claimed?GroupBonusState.Finished:GroupBonusState.Running};
        }
        await SendSessionAuctionAsync(s,requestRole,requestLease,QueryBonus,res);
    }
    public async Task GetBonusAsync(GameSession s,GetAuctionBonusReq req)
    {
        long requestRole = s.Role?.Id ?? 0;
        AttachmentLease requestLease = s.Attachment;
        // 2106 stays when there is no role or no bonus matches the key; 2107 marks an already
        // claimed bonus and 0 a success.
        int result=2106,amount=0;
        bool committed=false;
        if(s.Role!=null)
        {
            try
            {
        using(var scope=await EnterSessionAuctionAsync(s,"auction/bonus-claim",role=>RoleKeys([role])))
        {
        var bonus=_store.Bonuses(s.Role.Id).FirstOrDefault(b=>b.Key==req.SrcTypeGroupKey);
        if(bonus!=null)result=bonus.Claimed?2107:0;
        if(bonus!=null&&!bonus.Claimed)
        {
            RoleItemPlanBuilder tx=_roles.NewTransaction();
            _store.EnlistBonusClaim(s.Role.Id,bonus.Key,tx);
            // Bonuses without a guild use 1054 and "Dungeon"; guild bonuses use 1100 and "Guild".
            _mail.QueueTemplateLocked(s.Role.Id,$"auction:bonus:{bonus.Key}:{s.Role.Id}",
                bonus.Guild==0?1054:1100,[new((int)Param("AUCTION_CURRENCY",1),bonus.Amount)],tx,bonus.Guild==0?"Dungeon":"Guild");
            tx.WithEscrowEconomy(AuctionIntent("auction/bonus-claim",s.Role.Id,s.Account??"",
                $"auction/bonus/{s.Role.Id}/{bonus.Key}/claim",EconomyReason.AuctionSettlement)
                    .Evidence(new{source=bonus.Key,amount=bonus.Amount,guild=bonus.Guild,currency=Param("AUCTION_CURRENCY",1)}));
            RequireScope(scope,tx);
            await _roles.CommitAsync(tx,"auction/bonus-claim");
            amount=bonus.Amount;committed=true;
        }
        }
        // Notification sits inside the try, so if it throws after commit the catch still reports 0
        // and the claimed amount.
        if(amount>0)await _mail.NotifyRecipientAsync(requestRole);
            }catch(Exception ex){_log.LogError(ex,"Auction bonus claim failed (committed before the failure: {Committed})",committed);result=committed?0:24;}
        }
        await SendSessionAuctionAsync(s,requestRole,requestLease,GetBonus,new GetAuctionBonusRes{SrcTypeGroupKey=req.SrcTypeGroupKey,Result=result,Bonus=amount});
    }
    /// <summary>
    /// Uses the first config row with auction type 2 and type 0, or 2 when no such row exists.
    /// </summary>
    private int WorldTab=>_data.Table("AuctionTabConfig").Values.Where(r=>GameData.Int(r,"_iAuctionType")==2&&GameData.Int(r,"_iType")==0).Select(r=>(int)GameData.Int(r,"_iID")).DefaultIfEmpty(2).First();
    /// <summary>
    /// Maps each event tab id to the first element of _KTypeParam, or 0 when that array is missing
    /// or empty.
    /// </summary>
    internal IReadOnlyDictionary<int,int> EventTabs()=>_data.Table("AuctionTabConfig").Values
        .Where(r=>GameData.Int(r,"_iAuctionType")==3&&GameData.Int(r,"_iType")==3)
        .ToDictionary(r=>(int)GameData.Int(r,"_iID"),r=>r.TryGetProperty("_KTypeParam",out var p)&&p.ValueKind==JsonValueKind.Array&&p.GetArrayLength()>0?(int)GameData.Number(p[0]).GetValueOrDefault():0);
    private int RowSrc(AuctionType type,int src)=>type==AuctionType.World?WorldTab:src;
    private int ItemType(int entry)=>_data.Row("AuctionConfig",entry) is { } item?(int)GameData.Int(item,"_iType"):0;
    /// <summary>
    /// Entries 100 and 101 are excluded. A lot needs auction enabled, a positive start price and
    /// raise step, a sell price at least the start price, and a currency that exists as an item.
    /// </summary>
    private bool AuctionPriced(int entry)=>entry!=100 && entry!=101 &&_data.Row("ItemConfig",entry) is not null &&_data.Row("AuctionConfig",entry) is { } row
        && GameData.Int(row,"_iAuction")==1&&GameData.Int(row,"_iAuctionPrice")>0&&GameData.Int(row,"_iSellPrice")>=GameData.Int(row,"_iAuctionPrice")
        && GameData.Int(row,"_iBaseRaisePrice")>0&&_data.Row("ItemConfig",GameData.Int(row,"_iCurrency"))is not null;
    /// <summary>
    /// A missing config row gives a ceiling of 0, which blocks publishing and transfer because the
    /// open-lot count can never be below 0.
    /// </summary>
    private long WorldCeiling(int entry)=>_data.Row("AuctionConfig",entry) is { } row?Math.Max(0,GameData.Int(row,"_iWorldAuctionCeiling")):0;
    private int OpenWorldLots(int entry)=>_store.OpenItems().Count(r=>r.Type==AuctionType.World&&r.Entry==entry);
    private (long Start,long End) WorldWindow(bool startNow)
    {
        // With the default 5 minutes, a delayed listing starts at Now+300.
        long start=startNow?Now:checked(Now+Math.Max(0,Param("WorldAuctionExhibit",5))*60);
        int end=(int)Math.Clamp(Param("WorldAuctionEnd",18),0,23);
        var local=TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeSeconds(start),_clock.LocalTimeZone);
        DateTime day=local.Date;
        // Picks the first local end-hour boundary strictly after start, over three days; e.g. a
        // 19:30 start with end 18 closes at 18:00 the next day.
        for(int i=0;i<3;i++)
        {
            var boundary=day.AddHours(end);long value=new DateTimeOffset(boundary,_clock.LocalTimeZone.GetUtcOffset(boundary)).ToUnixTimeSeconds();
            if(value>start)return (start,value);day=day.AddDays(1);
        }
        return (start,start+86400);
    }
    private bool WorldTransferAllowed(AuctionStore.Item row)=>row.Type==AuctionType.Guild&&row.Owner==0&&!row.RandomAward&&
        row.SettlementRecoveryReason.Length==0&&AuctionPriced(row.Entry)&&!_store.Prebuys(true).Any(p=>p.RequestedId==row.Id)&&
        OpenWorldLots(row.Entry)<WorldCeiling(row.Entry);
    private void MoveToWorld(AuctionStore.Item row)
    {
        // AuctionPriced in WorldTransferAllowed ensures the config row exists.
        var config=_data.Row("AuctionConfig",row.Entry)!.Value;
        var (start,end)=WorldWindow(false);
        row.Type=AuctionType.World;row.SrcType=WorldTab;row.State=AuctionState.Public;
        row.Start=start;row.End=end;
        row.Price=(int)GameData.Int(config,"_iAuctionPrice");row.Raise=(int)GameData.Int(config,"_iBaseRaisePrice");
        row.FixedPrice=row.MaxPrice=(int)GameData.Int(config,"_iSellPrice");row.Currency=(int)GameData.Int(config,"_iCurrency");
        // Bidding state is reset so the World lot starts with no escrow, auto-bidding or
        // participants.
        row.Reserve=0;row.Auto=row.AutoPaused=false;row.LastBid=0;
        row.Joined.Clear();row.GiveUp.Clear();row.Revision++;
    }
    private async Task WorldUploadNoticeAsync(IReadOnlyCollection<AuctionStore.Item> rows)
    {
        // Only sessions that can see the new World lots get told about them.
        long[] sessions=[.. _sessions.All().Where(s=>s.Role is not null&&rows.Any(r=>Visible(s,r))).Select(s=>s.Role!.Id)];
        // Receivers are told once per distinct item type among the new rows.
        await NotifyNewRowsAsync(AuctionType.World,sessions,null,rows.Select(r=>GameData.Int(_data.Row("AuctionConfig",r.Entry)!.Value,"_iType")).Distinct());
    }
    internal async Task<(int Code,int Count)> PublishWorldSystemAsync(string source,IReadOnlyList<int> entries,bool startNow)
    {
        if(!_loop.IsOnLoop)return await _loop.InvokeAsync(()=>PublishWorldSystemAsync(source,entries,startNow));
        List<(int Entry,int Qty,int)> legal=[];
        // Entries are deduplicated, so each legal entry gets at most one lot per call.
        foreach(int entry in entries.Distinct())
            if(AuctionPriced(entry)&&OpenWorldLots(entry)<WorldCeiling(entry))legal.Add((entry,1,0));
        // Returns 2061 when no entry passes the pricing and ceiling checks.
        if(legal.Count==0)return (2061,0);
        var (start,end)=WorldWindow(startNow);
        var (code,rows)=await PublishLotsAsync("auction/world-publish","world:"+source,AuctionType.World,WorldTab,0,legal,[],start,end);
        if(rows.Length!=0)
        {
            // Committed lots are durable even when a receiver is offline or slow.
            try{await WorldUploadNoticeAsync(rows);}
            catch(Exception ex){_log.LogWarning(ex,"World auction {Source} committed; notification failed",source);}
        }
        return (code,rows.Length);
    }
}
