/*
 * Manages auctions tied to dungeon runs and serves read queries for auction lots. A run's clear is
 * added to a transaction the caller supplies, and a run can then be marked ready. Finalizing a
 * ready run rolls its reward into one auction lot per unit and saves them in the same transaction
 * as the run's finalized flag. Changes are made on a run snapshot, saved into a roles transaction
 * with an escrow-economy intent, and committed. The query methods take a read scope over the rows
 * they will return, rebuild those rows inside it, and send the reply after the scope closes.
 */
namespace LansaNix.Server.Game;

using LansaNix.Server.Data;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public sealed partial class AuctionService : IHostedService
{
    /// <summary>
    /// Nothing is committed here; the clear only joins the caller's transaction and takes effect
    /// when the caller commits it.
    /// </summary>
    public void RecordDungeonClear(RoleItemPlanBuilder tx, long runId, long role, long guildId, int srcType, int playBook, IReadOnlyDictionary<int, long> tiers)
        => _store.EnlistRunClear(runId, role, guildId, srcType, playBook, tiers, tx);
    public void MarkDungeonRunReady(long runId)
    {
        // The run id stays in _pendingReady while readiness is being applied and is removed on
        // both the early-return path and the success path.
        _pendingReady.TryAdd(runId, 0);
        var snapshot = _store.GetRunSnapshot(runId);
        var r = snapshot.Run;
        // Missing, already-ready or finalized runs are left alone, so repeated calls change
        // nothing.
        if (r == null || r.Finalized || r.Ready)
        {
            _pendingReady.TryRemove(runId, out _);
            return;
        }
        r.Ready = true;
        var tx = _roles.NewTransaction();
        _store.EnlistRunSave(r, snapshot.Raw, tx);
        tx.WithEscrowEconomy(AuctionIntent("auction/run-ready")
            .Evidence(new { RunId = runId, Ready = true }));
        _roles.Commit(tx, "auction/run-ready");
        _pendingReady.TryRemove(runId, out _);
    }

    public async Task MarkDungeonRunReadyAsync(long runId)
    {
        _pendingReady.TryAdd(runId, 0);
        // Reserves the same run state key that finalization takes, so marking a run ready and
        // finalizing it cannot overlap. The run is read only after the scope is held.
        using var scope = await EnterAuctionAsync("auction/run-ready", () => [ReservationKey.Entity("auction_run", runId.ToString(System.Globalization.CultureInfo.InvariantCulture), "state")]);
        var snapshot = _store.GetRunSnapshot(runId);
        var r = snapshot.Run;
        if (r == null || r.Finalized || r.Ready)
        {
            _pendingReady.TryRemove(runId, out _);
            return;
        }
        r.Ready = true;
        var transaction = _roles.NewTransaction();
        _store.EnlistRunSave(r, snapshot.Raw, transaction);
        transaction.WithEscrowEconomy(AuctionIntent("auction/run-ready")
            .Evidence(new { RunId = runId, Ready = true }));
        RequireScope(scope, transaction);
        await _roles.CommitAsync(transaction, "auction/run-ready");
        _pendingReady.TryRemove(runId, out _);
    }

    public async Task FinalizeDungeonRunAsync(long runId)
    {
        // Finalization must run on _loop; a call from any other context is sent there and awaited.
        if (!_loop.IsOnLoop)
        {
            await _loop.InvokeAsync(() => FinalizeDungeonRunAsync(runId));
            return;
        }
        // These values are kept outside the loop so the notification is sent after the reservation
        // scope inside the loop has been released.
        long[] notifiedRecipients = [];
        var notifyNew = false;
        // Rolls the reward and builds the key set without a lock, then locks and checks again. If
        // anything the roll depended on has changed, it goes round again with a fresh sample.
        for (;;)
        {
        var sampled = _store.GetRunSnapshot(runId);
        var r = sampled.Run;
        if (r == null || r.Finalized || !r.Ready)
            return;
        var eligibleCount = r.Eligible.Count;
        // Picks the tier group with the highest key not above the eligible count. With keys 1, 3
        // and 5 and 4 eligible roles, key 3 is chosen. If no key fits, the default pair gives
        // group 0 and no goods are rolled.
        var selectedGroup = r.TierGroups.Where(t => t.Key <= eligibleCount).OrderBy(t => t.Key).LastOrDefault();
        var group = selectedGroup.Value;
        var goods = new List<(int Entry, int Count, int Bind)>();
        long? rewardProgressRevision = null;
        // This is the 1-based day since the season started, by local date and never below 1. If
        // today is two days after the start date, it is day 3. It is worked out again under the
        // lock to catch a day change.
        var selectedRewardOpenDay = Math.Max(1, (int)(_clock.GetLocalNow().Date - _seasons.Start.Date).TotalDays + 1);
        if (group > 0 && r.Eligible.Count > 0 && _data.Row("MultiverseGroupConfig", group) is var groupRow && groupRow.HasValue)
        {
            // The award id comes from the column for the run's playbook; a value of 0 falls back
            // to the default column.
            var award = GameData.Int(groupRow.Value, $"_iValue_{r.PlayBook}");
            if (award == 0) award = GameData.Int(groupRow.Value, "_iValue_default");
            if (award > 0 && _data.Row("AwardConfig", award) is not null)
            {
                // The roll uses the first eligible role's progress. Its progress revision is
                // recorded so the roll can be thrown away if that progress changes before commit.
                var rewardRole = _roles.LoadProgress(r.Eligible[0]);
                rewardProgressRevision = rewardRole.SourceRevision.Revision("progress");
                goods = _rewards.RollAuctionAwardBound(award, rewardRole, selectedRewardOpenDay);
            }
        }
        // A single bad line makes the whole finalization throw before anything is enlisted, so no
        // part of the reward is saved.
        if (goods.Any(g => g.Count <= 0 || _data.Row("ItemConfig", g.Entry) is null
            || _data.Row("AuctionConfig", g.Entry) is null || g.Entry is 100 or 101))
            throw new InvalidOperationException("Dungeon auction roll includes a non-priced or non-deliverable reward.");
        // Reserves one auction item key per unit. Goods (A,2) and (B,1) give indices 0, 1 and 2.
        var unitCount = goods.Sum(g => g.Count);
        var keys = RoleKeys(r.Eligible)
            .Concat([ReservationKey.Entity("auction_run", runId.ToString(System.Globalization.CultureInfo.InvariantCulture), "state")])
            .Concat(Enumerable.Range(0, unitCount).Select(index => ReservationKey.Entity("auction_item", $"dungeon:{runId}:{index}", "state"))).ToArray();
        using var scope = await EnterAuctionAsync("auction/finalize-run", () => keys);
        var snapshot = _store.GetRunSnapshot(runId);
        var current = snapshot.Run;
        if (current == null || current.Finalized)
            return;
        // A changed run revision or eligible list means the sampled roll may be stale, so it is
        // rolled again.
        if (current.SourceRevision != r.SourceRevision || !current.Eligible.SequenceEqual(r.Eligible))
            continue;
        // The roll depended on this progress, so any change to it forces a new roll.
        if (rewardProgressRevision.HasValue
            && _roles.ReadRevisionVector(r.Eligible[0]).Revision("progress") != rewardProgressRevision.Value)
            continue;
        // A day boundary crossed since sampling changes the open day used by the roll, so it is
        // retried.
        if (selectedRewardOpenDay != Math.Max(1, (int)(_clock.GetLocalNow().Date - _seasons.Start.Date).TotalDays + 1))
            continue;
        var tx = _roles.NewTransaction();
        var intent = AuctionIntent("auction/finalize-run", sourceKey: $"auction/run/{runId}/finalize")
            .Evidence(new { RunId = runId, r.GuildId, r.SrcType, r.PlayBook,
                Eligible = r.Eligible.ToArray(), MultiverseGroup = group, Goods = goods, RewardOpenDay = selectedRewardOpenDay });
        // The counter runs across all goods lines, so each lot's SourceKey index matches an
        // auction_item key reserved above.
        var sequence = 0;
        foreach (var (entry, count, bind) in goods)
        {
            // One economy source entry is added per goods line with its full count, while the loop
            // below creates one lot per unit.
            intent.Source(AuctionAsset(entry), count, EconomyReason.ActivityReward, EconomyCompartment.AuctionLot);
            for (var unit = 0; unit < count; unit++)
            {
            var item = _data.Row("AuctionConfig", entry)!.Value;
            var price = (int)GameData.Int(item, "_iDungeonPrice");
            var max = (int)GameData.Int(item, "_iDungeonPriceMax");
            var duration = Math.Max(1L, GameData.Int(item, "_iTimeLast"));
            // Bidding opens after a delay (parameter, default 30, never negative), and each lot
            // lasts at least 1.
            var startTime = Now + Math.Max(0L, Param("GamePlayAuctionAwaitTime", 30));
            _store.EnlistSave(new()
            {
                SourceKey = $"dungeon:{r.Id}:{sequence++}",
                Type = Romsg.AuctionType.Dungeon, SrcType = r.SrcType, GuildId = r.GuildId, RunId = r.Id,
                Entry = entry, Bind = bind, Start = startTime, End = startTime + duration,
                State = Romsg.AuctionState.Public, Price = price, Raise = (int)GameData.Int(item, "_iBaseRaisePrice"),
                FixedPrice = max, MaxPrice = max,
                Currency = (int)GameData.Int(item, "_iCurrency"),
                TypeAttr = (int)GameData.Int(item, "_iTypeAttr"),
                Eligible = r.Eligible.ToList()
            }, tx);
            }
        }
        // The sampled run is the one saved. This holds because the check above confirmed its
        // revision matches the current run.
        r.Finalized = true;
        _store.EnlistRunSave(r, sampled.Raw, tx);
        tx.WithEscrowEconomy(intent);
        RequireScope(scope, tx);
        await _roles.CommitAsync(tx, "auction/finalize-run");
        // Eligible roles are notified only when at least one lot was created.
        notifyNew = goods.Count > 0;
        notifiedRecipients = r.Eligible.ToArray();
        break;
        }
        if (notifyNew)
            await NotifyNewRowsAsync(Romsg.AuctionType.Dungeon, notifiedRecipients);
    }
    /// <summary>
    /// Each distinct online recipient gets a red-dot notice. A failed send is logged and skipped so
    /// the other recipients still get theirs; a null type filter is sent as an empty list.
    /// </summary>
    private async Task NotifyNewRowsAsync(Romsg.AuctionType type, IEnumerable<long> recipients, IEnumerable<long>? srcTypes = null, IEnumerable<long>? itemTypes = null)
    {
        foreach (var role in recipients.Distinct())
        {
            var s = Online(role);
            if (s == null)
                continue;
            try { var notice = new Romsg.AuctionReddotNtf { ReddotType = Romsg.AuctionReddotType.NewUpload, AuctionType = (int)type }; notice.SrcTypes.Add(srcTypes ?? []); notice.ItemTypes.Add(itemTypes ?? []); await s.SendGameAsync(Reddot, notice); } catch (Exception ex) { _log.LogWarning(ex, "Auction red dot failed for {Role}", role); }
        }
    }

    private bool Visible(GameSession s, AuctionStore.Item r) => Visible(s, r, null);
    /// <summary>
    /// The auction function and the per-type function must be open. Dungeon lots are shown only to
    /// eligible roles, and guild lots only to members of the same nonzero guild; roleGuildId lets a
    /// caller look up the guild once. World and Act lots are shown to everyone, and any other type
    /// to no one.
    /// </summary>
    private bool Visible(GameSession s, AuctionStore.Item r, long? roleGuildId)
    {
        if (s.Role == null || !_functions.IsOpen(s, 4L) ||
            (r.Type == Romsg.AuctionType.Dungeon && !_functions.IsOpen(s, 401L)) ||
            (r.Type == Romsg.AuctionType.World && !_functions.IsOpen(s, 402L)))
            return false;
        if (r.Type == Romsg.AuctionType.Dungeon)
            return r.Eligible.Contains(s.Role.Id);
        if (r.Type == Romsg.AuctionType.Guild)
            return (roleGuildId ?? _guilds.GuildIdOf(s.Role.Id)) == r.GuildId && r.GuildId != 0;
        return r.Type is Romsg.AuctionType.World or Romsg.AuctionType.Act;
    }
    /// <summary>
    /// A public lot reports its start time, when bidding opens; any other state reports its end
    /// time.
    /// </summary>
    internal static long ClientEnd(AuctionStore.Item r)
        => r.State == Romsg.AuctionState.Public ? r.Start : r.End;
    /// <summary>
    /// Builds the per-viewer lot view. The bid price and auto-bid data are shown only to the
    /// current owner, and bidding is offered only for an open, unexpired, visible lot the viewer
    /// has not given up.
    /// </summary>
    private Romsg.BiddingAuctionItem View(GameSession s, AuctionStore.Item r)
        => new()
        {
            AuctionId = r.Id, ItemId = r.Entry, ItemPrice = r.Price,
            EndTime = ClientEnd(r), OwnerId = r.Owner, SrcType = r.SrcType,
            IsCanBidding = s.Role != null && r.State is Romsg.AuctionState.Public or Romsg.AuctionState.Bidding && r.End > Now && Visible(s, r) && !r.GiveUp.Contains(s.Role.Id),
            IsBidded = r.Joined.Contains(s.Role!.Id), IsBidding = r.Owner == s.Role.Id,
            State = r.State, GuildId = r.GuildId, BiddingPrice = r.Owner == s.Role.Id ? r.Reserve : 0, IsGiveup = r.GiveUp.Contains(s.Role.Id), TypeAttr = r.TypeAttr, LastBiddingTime = r.LastBid,
            CurMaxAutoBidding = r.Auto && r.Owner == s.Role.Id ? new() { RoleId = r.Owner, MaxPrice = r.Reserve, BiddingTime = r.LastBid, IsPaused = r.AutoPaused } : null,
            DungeonAuctionData = r.Type == Romsg.AuctionType.Dungeon ? new() { QuUniqueId = r.RunId, DungeonBeginTime = r.Start, GiveupUsers = { r.GiveUp } } : null
        };
    /// <summary>
    /// The same filter runs twice: once to pick the read keys and again under the scope, so the
    /// reply reflects the state after locking. Rows are ordered by end time, then id.
    /// </summary>
    public async Task QueryAsync(GameSession s, Romsg.QueryAuctionReq req)
    {
        var requestRole = s.Role?.Id ?? 0L;
        var requestLease = s.Attachment;
        Romsg.QueryAuctionRes response;
        using (var read = await EnterSessionAuctionAsync(s, "auction/query-read", role => ReadKeys(role,
            _store.OpenItems().Where(r => r.Type == req.AuctionType && Visible(s, r)
                && (req.SrcType == 0 || r.SrcType == req.SrcType)
                && (req.GuildId == 0 || r.GuildId == req.GuildId)
                && (req.AuctionItemTypes.Count == 0 || req.AuctionItemTypes.Contains(GameData.Int(_data.Row("AuctionConfig", r.Entry)!.Value, "_iType")))))))
        {
            var rows = _store.OpenItems().Where(r => r.Type == req.AuctionType && Visible(s, r)
                && (req.SrcType == 0 || r.SrcType == req.SrcType)
                && (req.GuildId == 0 || r.GuildId == req.GuildId)
                && (req.AuctionItemTypes.Count == 0 || req.AuctionItemTypes.Contains(GameData.Int(_data.Row("AuctionConfig", r.Entry)!.Value, "_iType")))).OrderBy(r => r.End).ThenBy(r => r.Id).ToArray();
            // The start index is 1-based and inclusive. With start 1 and end 20, none are skipped
            // and 20 are taken; the page size is clamped to 0–500.
            var from = Math.Max(0, req.StartIndex - 1); var count = Math.Clamp(req.EndIndex - req.StartIndex + 1, 0, 500);
            response = new Romsg.QueryAuctionRes { AuctionType = req.AuctionType, StartIndex = req.StartIndex, EndIndex = req.EndIndex, SrcType = req.SrcType, TotalNum = rows.Length };
            response.AuctionItemTypes.Add(req.AuctionItemTypes);
            // Lists the distinct item types of every matching row, not only the rows on this page.
            response.SrvAuctionItemTypes.Add(rows.Select(r => GameData.Int(_data.Row("AuctionConfig", r.Entry)!.Value, "_iType")).Distinct());
            response.Auctions.Add(rows.Skip(from).Take(count).Select(r => View(s, r)));
        }
        // The reply is sent after the scope is released, using the role and attachment captured
        // before waiting.
        await SendSessionAuctionAsync(s, requestRole, requestLease, Query, response);
    }
    /// <summary>
    /// Dungeon lots visible to the role are always included. Other lots are included only if the
    /// role has joined or currently owns them. The newest bids come first.
    /// </summary>
    public async Task SelfAsync(GameSession s, Romsg.QuerySelfAuctionReq req)
    {
        var requestRole = s.Role?.Id ?? 0L;
        var requestLease = s.Attachment;
        Romsg.QuerySelfAuctionRes response;
        using (var read = await EnterSessionAuctionAsync(s, "auction/self-read", role =>
        {
            long? guildId = req.AuctionType == Romsg.AuctionType.Guild ? _guilds.GuildIdOf(role) : null;
            return ReadKeys(role, _store.ItemsOfType(req.AuctionType).Where(r => Visible(s, r, guildId) && (r.Type == Romsg.AuctionType.Dungeon || r.Joined.Contains(role) || r.Owner == role)));
        }))
        {
            var roleId = s.Role!.Id;
            long? guildId = req.AuctionType == Romsg.AuctionType.Guild ? _guilds.GuildIdOf(roleId) : null;
            response = new Romsg.QuerySelfAuctionRes { AuctionType = req.AuctionType };
            response.SelfAuctions.Add(_store.ItemsOfType(req.AuctionType).Where(r => Visible(s, r, guildId) && (r.Type == Romsg.AuctionType.Dungeon || r.Joined.Contains(roleId) || r.Owner == roleId)).OrderByDescending(r => r.LastBid).Select(r => View(s, r)));
        }
        await SendSessionAuctionAsync(s, requestRole, requestLease, Self, response);
    }
    /// <summary>
    /// Returns only the requested ids that match the type, guild and source filters and are
    /// visible. TotalNum counts those matches, and the requested ids are echoed back.
    /// </summary>
    public async Task GetAsync(GameSession s, Romsg.GetAuctionReq req)
    {
        var requestRole = s.Role?.Id ?? 0L;
        var requestLease = s.Attachment;
        Romsg.GetAuctionRes response;
        using (var read = await EnterSessionAuctionAsync(s, "auction/get-read", role => ReadKeys(role,
            _store.ItemsById(req.AuctionIds).Where(r => r.Type == req.AuctionType && Visible(s, r)
                && (req.GuildId == 0 || r.GuildId == req.GuildId)
                && (req.SrcType == 0 || r.SrcType == req.SrcType)
                && req.AuctionIds.Contains(r.Id)))))
        {
            var rows = _store.ItemsById(req.AuctionIds).Where(r => r.Type == req.AuctionType && Visible(s, r)
                && (req.GuildId == 0 || r.GuildId == req.GuildId)
                && (req.SrcType == 0 || r.SrcType == req.SrcType)
                && req.AuctionIds.Contains(r.Id)).ToArray();
            response = new Romsg.GetAuctionRes { AuctionType = req.AuctionType, SrcType = req.SrcType, TotalNum = rows.Length };
            response.AuctionIds.Add(req.AuctionIds);
            response.Auctions.Add(rows.Select(r => View(s, r)));
        }
        await SendSessionAuctionAsync(s, requestRole, requestLease, Get, response);
    }
}
