/*
 * Runs the auction house as a hosted service: it validates bids and buy orders against lot state
 * and the caller's currency, builds protocol replies and notices, and recovers persisted state. On
 * start it marks unready dungeon runs ready and pauses each prebuy the store returns. It then
 * schedules a one-second sweep that reschedules itself even after failure. The sweep retries
 * pending ready markers, finalizes ready runs, processes prebuys and settles expired lots. Price
 * changes go out to online sessions that can see the lot, but only while the caller's snapshot
 * still matches the stored source revision.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class AuctionService : IHostedService
{
    private readonly AuctionStore _store;
    private readonly RoleStore _roles;
    private readonly GuildStore _guilds;
    private readonly CharacterService _character;
    private readonly MailService _mail;
    private readonly RewardService _rewards;
    private readonly GameData _data;
    private readonly SeasonService _seasons;
    private readonly FunctionService _functions;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    private readonly TimeProvider _clock;
    private readonly TimedEventService _timedEvents;
    private readonly ILogger<AuctionService> _log;

    public AuctionService(AuctionStore store, RoleStore roles, GuildStore guilds, CharacterService character, MailService mail, RewardService rewards, GameData data, SeasonService seasons, FunctionService functions, SessionRegistry sessions, GameLoop loop, TimeProvider clock, TimedEventService timedEvents, ILogger<AuctionService> log)
    {
        _store = store; _roles = roles; _guilds = guilds; _character = character; _mail = mail; _rewards = rewards; _data = data; _seasons = seasons; _functions = functions;
        _sessions = sessions; _loop = loop; _clock = clock; _timedEvents = timedEvents; _log = log;
    }
    private long Now => _clock.GetUtcNow().ToUnixTimeSeconds();
    /// <summary>
    /// Config values are clamped, so a missing key gives 50, a value of 900 gives 500 and 0 gives
    /// 1.
    /// </summary>
    private int RecordLimit => (int)Math.Clamp(Param("AuctionRecordLimit", 50), 1, 500);
    /// <summary>
    /// Same clamping as the per-role limit but wider: missing gives 300, and values are held to the
    /// range 1 to 1000.
    /// </summary>
    private int WorldRecordLimit => (int)Math.Clamp(Param("WorldAuctionNumber", 300), 1, 1000);

    public const uint Sync = 5063, Query = 82000, Bid = 82001, Changed = 82002, History = 82004, Self = 82005, QueryBonus = 82006, GetBonus = 82007, Get = 82009, Cancel = 82010, Quit = 82011;
    public const uint DungeonDone = 82012, DungeonChanged = 82013, BatchBid = 82014, HasAuto = 82015, Resume = 82016, PreStack = 82017, BatchCancel = 82018;
    public const uint Count = 82019, Reddot = 82020;

    /// <summary>
    /// Holds the ids of runs whose ready marker the sweep retries; only the keys are read, so the
    /// byte value carries no meaning.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<long, byte> _pendingReady = new();

    /// <summary>
    /// Returns 0 when the bid may proceed, otherwise an error code. The checks run in order, so the
    /// first failing rule decides the code.
    /// </summary>
    private int BidError(GameSession s, AuctionStore.Item? row, int price, Romsg.BiddingType op, long guildId)
    {
        if (s.Role == null || s.Progress == null || row == null) return 150;
        if (!Visible(s,row) || guildId != 0 && row.GuildId != guildId) return row.Type == Romsg.AuctionType.Guild ? 2100 : 1204;
        if ((row.State is not (Romsg.AuctionState.Public or Romsg.AuctionState.Bidding)) || Now >= row.End || row.GiveUp.Contains(s.Role.Id)) return 2117;
        if (op is not (Romsg.BiddingType.Fixed or Romsg.BiddingType.Manual or Romsg.BiddingType.Auto)) return 2102;
        // While a lot is Public, only an Auto bid strictly below the fixed price is accepted,
        // which makes it a queued buy order rather than a purchase.
        if (row.State == Romsg.AuctionState.Public && (op != Romsg.BiddingType.Auto || price >= row.FixedPrice)) return 2102;
        if (price <= 0 || op == Romsg.BiddingType.Fixed && price != row.FixedPrice) return 2102;
        if (price > row.MaxPrice) return 2118;
        // With no owner, the current price itself is the minimum. Otherwise the bid must beat it
        // by the raise step, which is at least 1: price 100 with raise 0 gives a floor of 101. The
        // checked addition throws on overflow instead of wrapping.
        int floor = row.Owner == 0 ? row.Price : checked(row.Price + Math.Max(1, row.Raise));
        // The current owner may resubmit exactly their reserve even when it is below the floor,
        // but never anything under the reserve.
        if (op != Romsg.BiddingType.Fixed && price < floor && (row.Owner != s.Role.Id || price != row.Reserve)) return 2103;
        if (row.Owner == s.Role.Id && price < row.Reserve) return 2103;
        int prior = row.State == Romsg.AuctionState.Public ? _store.Prebuys(true).FirstOrDefault(p => p.Role == s.Role.Id && p.RequestedId == row.Id)?.UnitPrice ?? 0 : 0;
        // Only the extra money is charged. A Public lot costs the difference from this role's
        // existing order on it (an order of 80 raised to 100 costs 20). The owner pays only the
        // increase over their reserve. Anyone else pays the full price.
        long cost = row.State == Romsg.AuctionState.Public ? Math.Max(0, price - prior) : row.Owner == s.Role.Id ? Math.Max(0, price - row.Reserve) : price;
        return _character.CountOf(s, row.Currency) >= cost ? 0 : 2104;
    }
    /// <summary>
    /// Lot details stay empty when the lot is missing or not visible to the caller, so the reply
    /// reveals only the id and result.
    /// </summary>
    private Romsg.BiddingAuctionRes BidResponse(GameSession s, AuctionStore.Item? row, Romsg.BiddingType op, int extra, int result)
    {
        bool visible = row != null && Visible(s, row);
        return new Romsg.BiddingAuctionRes
        {
            Result = result,
            AuctionId = row?.Id ?? 0,
            OpType = op,
            ExtraPrice = extra,
            AuctionType = visible ? row!.Type : default,
            EndTime = visible ? ClientEnd(row!) : 0,
            CurPrice = visible ? row!.Price : 0,
            AuctionItem = visible ? DbView(row!, s.Role!.Id) : null,
            BiddingAuctionItem = visible ? View(s, row!) : null
        };
    }
    /// <summary>
    /// Auto-bidding details are attached only when the viewer is the current owner; other viewers
    /// never see the owner's maximum.
    /// </summary>
    private static Romsg.DBAuctionItem DbView(AuctionStore.Item row, long viewer)
    {
        var message = new Romsg.DBAuctionItem
        {
            AuctionId = row.Id,
            AuctionType = row.Type,
            GuildId = row.GuildId,
            SrcType = row.SrcType,
            ItemId = row.Entry,
            ItemPrice = row.Price,
            StartTime = row.Start,
            EndTime = row.End,
            State = row.State,
            OwnerId = row.Owner,
            LastBiddingTime = row.LastBid
        };
        if (row.Auto && row.Owner == viewer)
            message.CurMaxAutoBidding = new Romsg.DBAutoBidding { RoleId = row.Owner, MaxPrice = row.Reserve, BiddingTime = row.LastBid, IsPaused = row.AutoPaused };
        // Participants go in as a map keyed by role id, with the id also stored as the value.
        foreach (long participant in row.Joined) message.JoinBiddingRoleIds[participant] = participant;
        if (row.Type == Romsg.AuctionType.Dungeon)
            message.DungeonaucData = new Romsg.DungeonAuctionData { QuUniqueId = row.RunId, DungeonBeginTime = row.Start, GiveupUsers = { row.GiveUp } };
        return message;
    }
    /// <summary>
    /// The role id and attachment lease are captured before any await, so the reply can be matched
    /// to the same login. The guild type is read before the operation runs. Guild hooks fire only
    /// for successful bids that are not check-only.
    /// </summary>
    public async Task BidAsync(GameSession s, Romsg.BiddingAuctionReq req)
    {
        long requestRole = s.Role?.Id ?? 0;
        AttachmentLease requestLease = s.Attachment;
        bool guildLot = _store.Get(req.AuctionId)?.Type == Romsg.AuctionType.Guild;
        var result = await HandleOperationAsync(s, req.AuctionId, req.Price, req.OpType, req.GuildId, req.ExtraPrice, req.CheckOnly);
        await SendSessionAuctionAsync(s, requestRole, requestLease, AuctionService.Bid, result);
        if (guildLot && !req.CheckOnly && result.Result == 0)
            foreach (var hook in GuildBid) hook(s);
    }
    /// <summary>
    /// Returns the reply, whether anything was written, and whether the price went down and a
    /// refund was mailed. Resubmitting the same price succeeds without touching storage.
    /// </summary>
    private async Task<(Romsg.BiddingAuctionRes,bool,bool)> QueuePublicBidLockedAsync(GameSession s,AuctionStore.Item row,int price,Romsg.BiddingType op,int extra,LegacyOwnerScope scope,Action committed)
    {
     var pre=_store.Prebuys(true); var prior=pre.FirstOrDefault(p=>p.Role==s.Role!.Id&&p.RequestedId==row.Id);if(prior?.UnitPrice==price)return (BidResponse(s,row,op,extra,0),false,false);int delta=price-(prior?.UnitPrice??0);
     // Revising an order keeps its id, Original and SourceRevision and increments its revision, so
     // the first order starts at revision 1.
     var order=new AuctionStore.Prebuy(prior?.Id??0,s.Role!.Id,row.Type,row.SrcType,row.Entry,1,price,row.Currency,(prior?.Revision??0)+1,false,row.Id,false){Original=prior?.Original,SourceRevision=prior?.SourceRevision};var oldPersonal=_roles.LoadAuction(s.Role.Id);var personal=oldPersonal==null?new Romsg.DBAuction():Romsg.DBAuction.Parser.ParseFrom(oldPersonal);
     // Counts this role's orders for the same type, source and entry; a brand-new order is not in
     // the list yet, so one is added.
     personal.PreBuyNum[PrebuyKey(row.Type,row.SrcType,row.Entry)]=pre.Count(p=>p.Role==s.Role.Id&&p.Type==row.Type&&p.SrcType==row.SrcType&&p.Entry==row.Entry)+(prior==null?1:0);
     // Only a price increase is charged. Inside the same transaction the order, the personal
     // record, a refund mail for a decrease, escrow evidence and the ownership-scope check are all
     // enlisted. The mail key includes the order id and revision, so each revision gets its own
     // refund key.
     List<InvItem>? changed=await _character.ExchangeLockedAsync(s,delta>0?[(row.Currency,(long)delta)]:[],[],null,false,false,tx=>{_store.EnlistPrebuy(order,tx);EnlistPersonal(s.Role.Id,oldPersonal,personal,tx);if(delta<0) _mail.QueueTemplateLocked(s.Role.Id,$"prebuy:{prior!.Id}:revise:{order.Revision}",1040,new List<MailService.Attachment>{new(row.Currency,-delta,0)},tx,_data.ItemName(row.Entry));tx.WithEscrowEconomy(AuctionIntent("auction/public-prebuy",s.Role.Id,s.Account??"").Evidence(new{lot=LotEvidence(row),offer=order.Id,revision=order.Revision,price=order.UnitPrice,oldPrice=prior?.UnitPrice??0,delta}));RequireScope(scope,tx);},committed:committed);
     // A null result from the exchange means the charge did not go through and is reported as
     // insufficient currency.
     if(changed==null)return (BidResponse(s,row,op,extra,2104),false,false);return (BidResponse(s,row,op,extra,0),true,delta<0);
    }

    public List<Action<GameSession>> GuildBid { get; } = new();
    private async Task ChangedAsync(AuctionStore.Item row, long outbid = 0)
    {
        // A command that lost ownership cannot reflect its in-memory snapshot to peers.
        var current = _store.Get(row.Id);
        if(current?.SourceRevision != row.SourceRevision) return;
        var notices = new List<Task>();
        foreach(var s in _sessions.All().Where(s => s.Role != null && Visible(s, row)))
        {
            long target = s.Role!.Id;
            AttachmentLease lease = s.Attachment;
            try{
                // The outbid notice goes only to the displaced role, and only if that role no
                // longer owns the lot and the session is still the same login.
                if(outbid!=0 && target==outbid && row.Owner!=outbid && AuctionRequestCurrent(s,target,lease)) notices.Add(ObserveAuctionNotice(s.SendGameAsync(Changed,new Romsg.AuctionItemChangeNotify{AuctionType=row.Type,AuctionId=row.Id,SrcType=row.SrcType,ItemPrice=row.Price,State=row.State,OwnerId=row.Owner,ItemId=row.Entry}), target));
                // Every visible session gets dungeon lot changes; IsFix is true once the lot is
                // Settled.
                if(row.Type==Romsg.AuctionType.Dungeon && AuctionRequestCurrent(s,target,lease)) notices.Add(ObserveAuctionNotice(s.SendGameAsync(DungeonChanged,new Romsg.DungeonAuctionItemChangeNotify{AuctionId=row.Id,ItemPrice=row.Price,OwnerId=row.Owner,EndTime=ClientEnd(row),IsFix=row.State==Romsg.AuctionState.Settled,LastBiddingTime=row.LastBid}), target));
            }catch(Exception ex){_log.LogWarning(ex,"Auction price notification failed for {Role}",target);}
        }
        // The sends run concurrently. Each is wrapped so that one failure is logged rather than
        // faulting the whole wait.
        await Task.WhenAll(notices);
    }

    private async Task ObserveAuctionNotice(Task send, long recipient)
    {
        try{await send;}catch(Exception ex){_log.LogWarning(ex,"Auction price notification failed for {Role}",recipient);}
    }
    internal Func<Task>? BeforeNoticeForTest { get; set; }

    private const int MaxBatchPerRequest = 200;
    /// <summary>
    /// Picks the id of the first tab row whose auction type is 4 and whose parameter array contains
    /// the difficulty; it yields 0 when no row matches.
    /// </summary>
    public int DungeonSrcType(int difficulty)=>(int)_data.Table("AuctionTabConfig").Values.Where(row=>GameData.Int(row,"_iAuctionType")==4&&row.TryGetProperty("_KTypeParam",out var p)&&p.ValueKind==JsonValueKind.Array&&p.EnumerateArray().Any(v=>GameData.Number(v)==difficulty)).Select(row=>GameData.Int(row,"_iID")).FirstOrDefault();
    /// <summary>
    /// Copies the run's lots into a new list, so callers do not hold the store's enumeration.
    /// </summary>
    public IReadOnlyList<AuctionStore.Item> DungeonRows(long runId)=>[.. _store.RunItems(runId)];
    /// <summary>
    /// The fallback applies both when the key is missing and when its row holds no number.
    /// </summary>
    private long Param(string key,long fallback)=>_data.Table("PublicParamConfig").TryGetValue(key,out var row)?(long)(GameData.Number(row)??fallback):fallback;
    /// <summary>
    /// Each stale run is committed in its own transaction, so one run's recovery does not depend on
    /// another's.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken)
    {
        foreach(var stale in _store.PendingRuns().Where(r=>!r.Ready))
        {
            var snapshot=_store.GetRunSnapshot(stale.Id); if(snapshot.Run is null||snapshot.Run.Finalized||snapshot.Run.Ready)continue;
            snapshot.Run.Ready=true;var tx=_roles.NewTransaction();_store.EnlistRunSave(snapshot.Run,snapshot.Raw,tx);
            tx.WithEscrowEconomy(AuctionIntent("auction/recover-run",0,"",$"auction/run/{stale.Id}/recover").Evidence(new{run=stale.Id,ready=true}));_roles.Commit(tx,"auction/recover-run");
        }
        // All prebuys the store returns are paused in a single transaction at startup, with their
        // ids, owners, prices and currencies recorded as evidence.
        var damaged=_store.Prebuys(true);if(damaged.Count>0){var repair=_roles.NewTransaction();foreach(var order in damaged)_store.EnlistPrebuy(order with{Paused=true},repair);repair.WithEscrowEconomy(AuctionIntent("auction/recover-prebuy",0).Evidence(new{orders=damaged.Select(p=>new{p.Id,p.Role,p.UnitPrice,p.Currency}).ToArray()}));_roles.Commit(repair,"auction/recover-prebuy");}
        _loop.ScheduleRuntime(TimeSpan.FromSeconds(1),SweepAsync);return Task.CompletedTask;
    }
    public Task StopAsync(CancellationToken cancellationToken)=>Task.CompletedTask;
    /// <summary>
    /// Runs the steps in order: ready markers first, so newly ready runs can be finalized in the
    /// same pass, then prebuys, then settlement.
    /// </summary>
    private async Task SweepAsync()
    {
        try {
            foreach(var id in _pendingReady.Keys)
            {
                // A failed marker stays in the pending set and is retried on the next sweep.
                try{await MarkDungeonRunReadyAsync(id);}catch(Exception ex)
                {
                    _log.LogWarning(ex,"Dungeon auction ready marker retry deferred for {Run}",id);
                }
            }
            foreach(var stale in await _store.PendingRunsAsync())
                if(stale.Ready)await FinalizeDungeonRunAsync(stale.Id);
            await ProcessPrebuysAsync();
            foreach(var row in await _store.OpenItemsAsync())
                if(row.End<=Now&&row.SettlementRecoveryReason.Length==0)await SettleAsync(row.Id);
        } catch(Exception ex) {
            _log.LogError(ex,"Auction recovery sweep failed");
        } finally {
            // Rescheduling sits in finally, so the one-second cycle continues after any failure.
            _loop.ScheduleRuntime(TimeSpan.FromSeconds(1),SweepAsync);
        }
    }
    public async Task LoginAsync(GameSession s)
    {
     // Any unpaused prebuys of the logging-in role are paused before the personal record is loaded
     // and synced.
     var repair=_store.Prebuys(true).Where(p=>p.Role==s.Role!.Id&&!p.Paused).ToArray();if(repair.Length>0){var tx=_roles.NewTransaction();foreach(var p in repair)_store.EnlistPrebuy(p with{Paused=true},tx);tx.WithEscrowEconomy(AuctionIntent("auction/login-prebuy",s.Role!.Id,s.Account??"").Evidence(new{orders=repair.Select(p=>new{p.Id,p.UnitPrice,p.Currency}).ToArray()}));_roles.Commit(tx,"auction/login-prebuy");}
     s.Auction=_roles.LoadAuction(s.Role!.Id)is{} raw?Romsg.DBAuction.Parser.ParseFrom(raw):new();
     // The client gets a clone, so the session's own copy stays separate. Lot ids come from both
     // auto bids and prebuys and are de-duplicated, since one lot can appear in both.
     await CharacterService.SyncAsync(s,Sync,s.Auction.Clone());var automated=_store.OpenItems().Where(r=>r.Owner==s.Role.Id&&r.Auto&&r.State==Romsg.AuctionState.Bidding).Select(r=>r.Id).Concat(_store.Prebuys(true).Where(p=>p.Role==s.Role.Id).Select(p=>p.RequestedId)).Distinct().ToArray();
     if(automated.Length>0)await s.SendGameAsync(HasAuto,new Romsg.HasAutoBiddingAuctionNtf{AuctionIds={automated}});
    }
    /// <summary>
    /// Returns the first session bound to the role, or null when the role is offline.
    /// </summary>
    private GameSession? Online(long role) => _sessions.All().FirstOrDefault(s => s.Role?.Id == role);
    private static Romsg.DBAuction Personal(RoleStore roles, long role)
    {
        if (roles.LoadAuction(role) is not { } raw) return new Romsg.DBAuction();
        return Romsg.DBAuction.Parser.ParseFrom(raw);
    }
    /// <summary>
    /// Does nothing when the role is offline; otherwise it reloads the stored record, replaces the
    /// session copy and pushes a clone to the client.
    /// </summary>
    private async Task SyncPersonalAsync(long role)
    {
        if (Online(role) is not { } session) return;
        var message = Personal(_roles, role);
        session.Auction = message;
        await CharacterService.SyncAsync(session, Sync, message.Clone());
    }
}
