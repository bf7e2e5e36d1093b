/*
 * Handles auction count queries, resuming paused auto-bids, cancelling or quitting a bid, and
 * batch bid and batch cancel requests for a game session. Each handler first captures the
 * session's role id and attachment. It does its store reads and transactional writes inside a
 * scope from EnterSessionAuctionAsync, keyed by the rows it may touch, and replies through
 * SendSessionAuctionAsync with the captured values. Writes go into a transaction from
 * _roles.NewTransaction, receive escrow intent evidence, are checked by RequireScope and then
 * committed. Notifications such as ChangedAsync run after the scope is released. Single cancel,
 * quit and batch cancel all go through CancelCoreAsync.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class AuctionService : IHostedService
{
    /// <summary>
    /// Counts open lots per requested auction type, split by source type and by item entry. The
    /// reply is built inside the scope but sent after the scope is disposed.
    /// </summary>
    public async Task CountAsync(GameSession s, QueryAuctionCountReq req) {
        var requestRole = s.Role?.Id ?? 0;
        var requestLease = s.Attachment;
        QueryAuctionCountRes response;
        // The lambda gives the scope's keys: the caller's paused auto rows that are public or
        // bidding and unexpired, plus the caller's paused prebuys, deduplicated.
        using (await EnterSessionAuctionAsync(s, "auction/count-read",
            role => [.._store.OpenItems()
                .Where(r => r.Owner == role && r.Auto && r.AutoPaused
                    && (r.State == Romsg.AuctionState.Public || r.State == Romsg.AuctionState.Bidding) && r.End > Now)
                .SelectMany(r => RowKeys(r))
                .Concat(RowKeys(null, [role], _store.Prebuys()
                    .Where(p => p.Role == role && p.Paused)))
                .Distinct()])) {
        response = new();
        var rows = _store.OpenItems();
        // A type repeated in the request is counted once. A value outside AuctionType is skipped,
        // so it gets no entry in the reply map.
        foreach (var type in req.AuctionTypes.Distinct()) {
            if (!Enum.IsDefined(typeof(AuctionType), (int)type)) {
                continue;
            }
            var typed = rows.Where(r => r.Type == (AuctionType)type).ToArray();
            var counts = new QueryAuctionSrcTypeCount();
            foreach (var group in typed.GroupBy(r => r.SrcType)) {
                counts.SrcTypeCount[group.Key] = group.LongCount();
            }
            // Counts cover every open lot of the type, not only the caller's. For example, lots
            // with entries 7, 7 and 9 give ItemTypeCount {7: 2, 9: 1}.
            foreach (var group in typed.GroupBy(r => r.Entry)) {
                counts.ItemTypeCount[group.Key] = group.LongCount();
            }
            response.AuctionSrcTypeCount[type] = counts;
        }
        }
        await SendSessionAuctionAsync(s, requestRole, requestLease, Count, response);
    }
    /// <summary>
    /// Clears the pause flag on the caller's auto-bid rows and paused prebuys in one transaction.
    /// Result 82 means the session has no role, and 24 means the failure came before the commit.
    /// </summary>
    public async Task ResumeAsync(GameSession s) {
        var requestRole = s.Role?.Id ?? 0;
        var requestLease = s.Attachment;
        var code = s.Role is null ? 82 : 0;
        if (code == 0) {
            var committed = false;
            try {
                Accounts.AuctionStore.Item[] rows;
                using (var scope = await EnterSessionAuctionAsync(s, "auction/resume-auto",
                    role => [.._store.OpenItems().Where(r => r.Owner == role
                        && r.Auto && r.AutoPaused && r.State == Romsg.AuctionState.Bidding && r.End > Now)
                        .SelectMany(r => RowKeys(r)).Concat(RowKeys(null, [role],
                            _store.Prebuys().Where(p => p.Role == role && p.Paused))).Distinct()])) {
                // Rows are re-read with _store.Get and filtered again under the scope, so a lot
                // whose state changed between the listing and the lookup is left out.
                rows = _store.OpenItems().Where(r => r.Owner == s.Role!.Id && r.Auto && r.AutoPaused
                        && r.State == Romsg.AuctionState.Bidding && r.End > Now)
                    .Select(r => _store.Get(r.Id)).OfType<Accounts.AuctionStore.Item>().Where(r => r.Owner == s.Role.Id && r.Auto && r.AutoPaused
                        && r.State == Romsg.AuctionState.Bidding && r.End > Now).ToArray();
                var prebuys = _store.Prebuys().Where(p => p.Role == s.Role.Id && p.Paused).ToArray();
                // When nothing is paused, no transaction is made, but the call still counts as
                // committed and replies 0.
                if (rows.Length > 0 || prebuys.Length > 0) {
                var plan = _roles.NewTransaction();
                foreach (var row in rows) {
                    row.AutoPaused = false;
                    _store.EnlistSave(row, plan);
                }
                foreach (var prebuy in prebuys) {
                    _store.EnlistPrebuy(prebuy with { Paused = false }, plan);
                }
                plan.WithEscrowEconomy(AuctionIntent("auction/resume-auto", s.Role.Id, s.Account ?? "")
                    .Evidence(new { Rows = rows.Select(LotEvidence).ToArray(), Prebuys = prebuys.Select(p => new { p.Id, p.Role, p.UnitPrice, p.Currency }).ToArray() }));
                RequireScope(scope, plan);
                await _roles.CommitAsync(plan, "auction/resume-auto");
                }
                committed = true;
            }
            // Change notifications go out only after the scope is left. An exception here is
            // logged, but the reply is still 0 because committed is already true.
            foreach (var row in rows) await ChangedAsync(row);
            } catch (Exception ex) {
                _log?.LogError(ex, "Resume auto bidding failed (committed before the failure: {Committed})", committed);
                code = committed ? 0 : 24;
            }
        }
        await SendSessionAuctionAsync(s, requestRole, requestLease, Resume, new ResumeAutoBiddingAuctionRes { Result = code });
    }

    public async Task CancelAsync(GameSession s, CancelBiddingAuctionReq req) {
        var requestRole = s.Role?.Id ?? 0;
        var requestLease = s.Attachment;
        var (code, entry) = await CancelCoreAsync(s, req.AuctionId, req.GuildId, quit: false);
        await SendSessionAuctionAsync(s, requestRole, requestLease, Cancel, new CancelBiddingAuctionRes { Result = code, AuctionId = req.AuctionId, ItemId = entry });
    }
    /// <summary>
    /// Quit passes guild 0, so the guild filter in CancelCoreAsync never applies.
    /// </summary>
    public async Task QuitAsync(GameSession s, QuitAuctionReq req) {
        var requestRole = s.Role?.Id ?? 0;
        var requestLease = s.Attachment;
        var (code, entry) = await CancelCoreAsync(s, req.AuctionId, 0, quit: true);
        await SendSessionAuctionAsync(s, requestRole, requestLease, Quit, new QuitAuctionRes { Result = code, AuctionId = req.AuctionId, ItemId = entry });
    }
    /// <summary>
    /// Returns a result code and the lot's item entry. A pending prebuy of the caller for this lot
    /// takes precedence over all of the lot's own checks. Otherwise the lot is validated, and for
    /// its owner the reserve is refunded by mail and the lot is reset to its configured price.
    /// </summary>
    private async Task<(int Code, int Entry)> CancelCoreAsync(GameSession s, long id, long guildId, bool quit) {
        if (s.Role is null) {
            return (82, 0);
        }

        var requestRole = s.Role.Id;
        var requestLease = s.Attachment;
        AuctionStore.Item? changed = null;
        var refund = false;
        var syncPersonal = false;
        var committed = false;
        var entry = 0;
        try {
            // The scope is keyed by the lot itself and by the caller's prebuys that point at this
            // lot id.
            using (var scope = await EnterSessionAuctionAsync(s, "auction/cancel", role =>
                RowKeys(_store.Get(id), [role], _store.Prebuys()
                    .Where(p => p.Role == role && p.RequestedId == id)))) {
            var row = _store.Get(id);
            if (row is null) {
                return (150, 0);
            }
            // Evidence is taken before any change, so the intent records the lot both before (Own)
            // and after (Target).
            var evidence = LotEvidence(row);
            entry = row.Entry;
            var prebuy = _store.Prebuys().FirstOrDefault(p => p.Role == s.Role.Id && p.RequestedId == id);
            if (prebuy is not null) {
                var plan = _roles.NewTransaction();
                // Setting Processed with a bumped Revision marks the prebuy done; the prebuy is
                // not removed.
                _store.EnlistPrebuy(prebuy with { Processed = true, Revision = prebuy.Revision + 1 }, plan);
                var saved = _roles.LoadAuction(s.Role.Id);
                var record = saved is null ? new DBAuction() : DBAuction.Parser.ParseFrom(saved);
                var key = PrebuyKey(prebuy.Type, prebuy.SrcType, prebuy.Entry);
                // The stored per-key prebuy counter is decremented only when it is positive, so it
                // never drops below zero. A role with no saved record starts from an empty
                // DBAuction.
                if (record.PreBuyNum.TryGetValue(key, out var count) && count > 0) {
                    record.PreBuyNum[key] = count - 1;
                    EnlistPersonal(s.Role.Id, saved, record, plan);
                }
                // The mail key is built from the prebuy id, and the mail refunds UnitPrice in the
                // prebuy's currency.
                _mail!.QueueTemplateLocked(s.Role.Id, $"prebuy:{prebuy.Id}:cancel", 1040,
                    [new MailService.Attachment(prebuy.Currency, prebuy.UnitPrice, 0)], plan, _data!.ItemName(prebuy.Entry));
                if (quit) {
                    row.GiveUp.Add(s.Role.Id);
                    // A dungeon lot ends at once when every eligible role has given up. All over
                    // an empty Eligible set is true, so such a lot ends on the first quit.
                    if (row.Type == AuctionType.Dungeon && row.Eligible.All(row.GiveUp.Contains)) {
                        row.End = Now;
                    }
                    _store.EnlistSave(row, plan);
                    changed = row;
                }
                plan.WithEscrowEconomy(AuctionIntent("auction/prebuy-cancel", s.Role.Id, s.Account ?? "", $"auction/prebuy/{prebuy.Id}/cancel")
                    .Evidence(new { PreviewId = prebuy.Id, prebuy.Entry, prebuy.Currency, prebuy.UnitPrice, quit, Own = evidence, Target = LotEvidence(row) }));
                RequireScope(scope, plan);
                await _roles.CommitAsync(plan, "auction/prebuy-cancel");
                committed = true;
                syncPersonal = refund = true;
            } else {
                // The checks run in this order, so a hidden lot reports 2100 even if it has also
                // expired.
                if (!Visible(s, row) || (guildId != 0 && row.GuildId != guildId)) {
                    return (2100, row.Entry);
                }
                if (row.State is not (Romsg.AuctionState.Public or Romsg.AuctionState.Bidding) || row.End <= Now) {
                    return (2303, row.Entry);
                }
                if (quit && row.Type != AuctionType.Dungeon) {
                    return (82, row.Entry);
                }
                // Only the owner of an auto-bid may cancel, so on the cancel path refund below is
                // always true.
                if (!quit && (row.Owner != s.Role.Id || !row.Auto)) {
                    return (1204, row.Entry);
                }
                // Quitting a second time returns success without writing anything.
                if (quit && row.GiveUp.Contains(s.Role.Id)) {
                    return (0, row.Entry);
                }
                refund = row.Owner == s.Role.Id;
                var plan = _roles.NewTransaction();
                if (refund) {
                    // Revision rises before the mail key is built, so each refund of this lot gets
                    // its own key. The mail reads Reserve before it is zeroed, so these lines must
                    // keep this order.
                    row.Revision++;
                    _mail!.QueueTemplateLocked(s.Role.Id, $"auction:{id}:cancel:{row.Revision}:{s.Role.Id}", 1040,
                        [new MailService.Attachment(row.Currency, row.Reserve, 0)], plan, _data!.ItemName(row.Entry));
                    row.Owner = 0;
                    row.Reserve = 0;
                    row.Auto = false;
                    row.AutoPaused = false;
                    // The price is reset from the AuctionConfig row for the entry, using the
                    // dungeon or the normal price column according to the lot type.
                    row.Price = (int)GameData.Int(_data.Row("AuctionConfig", row.Entry).Value,
                        row.Type == AuctionType.Dungeon ? "_iDungeonPrice" : "_iAuctionPrice");
                }
                if (quit) {
                    row.GiveUp.Add(s.Role.Id);
                    if (row.Type == AuctionType.Dungeon && row.Eligible.All(row.GiveUp.Contains)) {
                        row.End = Now;
                    }
                }
                _store.EnlistSave(row, plan);
                plan.WithEscrowEconomy(AuctionIntent("auction/cancel", s.Role.Id, s.Account ?? "")
                    .Evidence(new { Own = evidence, Target = LotEvidence(row), quit, refund }));
                RequireScope(scope, plan);
                await _roles.CommitAsync(plan, "auction/cancel");
                committed = true;
                changed = row;
            }
            }
            // After the commit the steps are: mail notice, then a personal sync only if the
            // session still has the captured role and attachment, then the change broadcast.
            if (refund) {
                await _mail!.NotifyRecipientAsync(requestRole);
            }
            if (syncPersonal && AuctionRequestCurrent(s, requestRole, requestLease)) {
                await SyncPersonalAsync(requestRole);
            }
            if (changed is not null) {
                await ChangedAsync(changed);
            }
            return (0, entry);
        } catch (Exception ex) {
            _log?.LogError(ex, "Auction cancellation of {Auction} failed (committed before the failure: {Committed})", id, committed);
            return (committed ? 0 : 24, committed ? entry : 0);
        }
    }
    /// <summary>
    /// Handles an empty batch separately. Otherwise each listed lot is checked against the
    /// request's type, source and item filters and bid through HandleOperationAsync, and then an
    /// optional prebuy count is set.
    /// </summary>
    public async Task BatchBidAsync(GameSession s, BatchBiddingAuctionReq req) {
        var requestRole = s.Role?.Id ?? 0;
        var requestLease = s.Attachment;
        // An empty batch is the client's SELLPOINT probe: validate/save only the range preorder.
        var response = new BatchBiddingAuctionRes { OptType = req.OptType };
        // Only an ItemID with PreBuyNum 0 reaches SetPrebuyAsync; anything else replies 2102.
        if (req.BiddingItems.Count == 0) {
            // OperationCanceledException abandons the request when the session no longer matches
            // the captured role and attachment. Work already committed stays.
            if (!AuctionRequestCurrent(s, requestRole, requestLease)) {
                throw new OperationCanceledException();
            }
            response.Result = req.ItemID > 0 && req.PreBuyNum == 0
                ? await SetPrebuyAsync(s, req.AuctionType, (int)req.SrcType, (int)req.ItemID, req.PreBuyNum) : 2102;
            await SendSessionAuctionAsync(s, requestRole, requestLease, BatchBid, response);
            return;
        }
        // The extracted AUCTION_BATCH_NUM limit rejects a whole oversized message. Zero must
        // not become an unbounded limit while the 200-row transaction cap remains fixed.
        response.Result = req.BiddingItems.Count > Math.Max(1L, Param("AUCTION_BATCH_NUM", 100L)) || req.PreBuyNum < 0
            ? 2102 : 0;
        if (response.Result != 0) {
            await SendSessionAuctionAsync(s, requestRole, requestLease, BatchBid, response);
            return;
        }
        // Ids are not deduplicated here, so a repeated id is handled again and its later result
        // overwrites the earlier entry.
        foreach (var item in req.BiddingItems.Take(MaxBatchPerRequest)) {
            if (!AuctionRequestCurrent(s, requestRole, requestLease)) {
                throw new OperationCanceledException();
            }
            var row = _store.Get(item.AuctionId);
            // SrcType 0 and ItemID 0 act as wildcards. A mismatch records 82 for that id and
            // places no bid.
            if (row is null || row.Type != req.AuctionType || (req.SrcType != 0 && row.SrcType != RowSrc(req.AuctionType, (int)req.SrcType))
                || (req.ItemID != 0 && row.Entry != req.ItemID)) {
                response.Results[item.AuctionId] = new() { Result = 82, AuctionId = item.AuctionId };
                continue;
            }
            response.Results[item.AuctionId] = await HandleOperationAsync(s, item.AuctionId, item.Price, item.OpType,
                0, item.ExtraPrice, false);
        }
        // One success makes the whole reply 0. Otherwise the first entry's code is used, so
        // results {82, 2303} give 82.
        response.Result = response.Results.Values.Any(r => r.Result == 0)
            ? 0 : response.Results.Values.First().Result;
        if (req.PreBuyNum > 0) {
            if (!AuctionRequestCurrent(s, requestRole, requestLease)) {
                throw new OperationCanceledException();
            }
            var preorder = await SetPrebuyAsync(s, req.AuctionType, (int)req.SrcType, (int)req.ItemID, req.PreBuyNum);
            // The atomic bid rows are authoritative; an optional level preorder failure
            // must not erase already-committed winning escrow in the state sent back.
            if (preorder != 0 && response.Result == 0) {
                response.Result = preorder;
            }
        }
        await SendSessionAuctionAsync(s, requestRole, requestLease, BatchBid, response);
    }

    /// <summary>
    /// Cancels each distinct id through CancelCoreAsync, then sets the post-cancel prebuy counts,
    /// and folds both into one result.
    /// </summary>
    public async Task BatchCancelAsync(GameSession s, BatchCancelBiddingAuctionReq req) {
        var requestRole = s.Role?.Id ?? 0;
        var requestLease = s.Attachment;
        var response = new BatchCancelBiddingAuctionRes { OptType = req.OptType };
        // An oversized list replies 82 here, not 2102 as in batch bid, and nothing is cancelled.
        if (req.AuctionIds.Count > Math.Max(1L, Param("AUCTION_BATCH_NUM", 100L))) {
            response.Result = 82;
            await SendSessionAuctionAsync(s, requestRole, requestLease, BatchCancel, response);
            return;
        }
        foreach (var id in req.AuctionIds.Distinct().Take(MaxBatchPerRequest)) {
            if (!AuctionRequestCurrent(s, requestRole, requestLease)) {
                throw new OperationCanceledException();
            }
            response.BatchResults[id] = (await CancelCoreAsync(s, id, req.GuildId, quit: false)).Code;
        }
        foreach (var (typeSource, count) in req.AfterCancelPreBuyNum) {
            if (!AuctionRequestCurrent(s, requestRole, requestLease)) {
                throw new OperationCanceledException();
            }
            // checked throws OverflowException for a key beyond int range. Nothing here catches
            // it, so the loop stops with earlier cancellations already committed.
            var preorder = await SetPrebuyAsync(s, (AuctionType)req.AuctionType, (int)req.SrcType, checked((int)typeSource), count);
            // As above, one preferred stage must not erase completed cancellations/refunds.
            if (preorder != 0 && response.Result == 0) {
                response.Result = preorder;
            }
        }
        // Likewise, a later sentinel cannot hide a stage which already completed/refunded.
        if (response.Result == 0 && response.BatchResults.Count > 0) {
            // For example, cancels giving {1204, 2303} with no failed preorder give 1204, while
            // any 0 among them gives 0.
            response.Result = response.BatchResults.Values.Any(code => code == 0)
                ? 0 : response.BatchResults.Values.First();
        }
        await SendSessionAuctionAsync(s, requestRole, requestLease, BatchCancel, response);
    }
}
