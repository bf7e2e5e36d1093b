/*
 * Places a bid or a fixed-price buy on an auction lot for a session's role. After validation, a
 * public-state lot is handed to a queued-bid path; otherwise either a standing proxy bid keeps the
 * lot, or the bidder becomes owner in one transaction that debits currency. Writes and commits
 * happen while the auction scope and the character lock are held. Live notices, mail, change
 * broadcasts and settlement notices run only after both are released. A `committed` flag, set by
 * commit callbacks, decides whether a later exception reports success (0) or error 24.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Game;

public sealed partial class AuctionService : Microsoft.Extensions.Hosting.IHostedService
{
    /// <summary>
    /// With `checkOnly` set, the call returns the validation result and changes nothing.
    /// </summary>
    async Task<Romsg.BiddingAuctionRes> HandleOperationAsync(GameSession s,
        long id, int price, Romsg.BiddingType op, long guildId, int extra, bool checkOnly)
    {
        // Without a role and progress record no bid can be checked, so 82 is returned before any
        // lock or store access.
        if (s.Role is null || s.Progress is null)
            return new Romsg.BiddingAuctionRes { Result = 82, AuctionId = id };
        // Role and attachment are captured here so the post-lock steps can confirm the session
        // still belongs to the same role and attachment before pushing anything to it.
        long role = s.Role.Id;
        var attachment = s.Attachment;
        // `committed` is declared before the guarded action so the failure
        // catch below can tell an unattempted bid (still rejectable) from one
        // whose money and row have already persisted (never rejected).
        bool committed = false;
        LansaNix.Server.Accounts.AuctionStore.Item? changed = null;
        long depositor = 0;
        long[] notify = [];
        bool syncPersonal = false;
        bool published = false;
        Func<Task>? liveNotice = null;
        long progressRevision = 0;
        long inventoryRevision = 0;
        Romsg.BiddingAuctionRes response;
        try
        {
            // The scope covers the lot's row and this role's prebuys that request this lot; the
            // character lock is taken inside it.
            using (var scope = await EnterSessionAuctionAsync(s, "auction/bid",
                roleId => RowKeys(_store.Get(id), [roleId], _store.Prebuys(true)
                    .Where(p => p.Role == roleId && p.RequestedId == id))))
            using (await CharacterService.Lock(s, scope.Context))
            {
                // The row is re-read under both locks so validation sees the state the write will
                // replace.
                var row = _store.Get(id);
                int code = BidError(s, row, price, op, guildId);
                if (code != 0) return BidResponse(s, row!, op, extra, code);
                // Checking a board is a read. It must not enlist, reserve or publish.
                if (checkOnly) return BidResponse(s, row!, op, extra, 0);
                // For a public-state lot, the callback marks `committed` once its commit lands; a
                // rejected or unaccepted bid returns its reply unchanged.
                if (row!.State == Romsg.AuctionState.Public)
                {
                    var (reply, accepted, notifyOwn) = await QueuePublicBidLockedAsync(s, row, price, op, extra,
                        scope, () => committed = true);
                    if (reply.Result != 0 || !accepted) return reply;
                    response = reply;
                    committed = syncPersonal = published = true;
                    if (notifyOwn) notify = [s.Role.Id];
                }
                else
                {
                    long bidder = s.Role.Id;
                    // Repeating the current owner's own reserve in the same mode is answered as
                    // success with no write.
                    if (row.Owner == bidder && row.Reserve == price &&
                        row.Auto == (op == Romsg.BiddingType.Auto))
                        return BidResponse(s, row, op, extra, 0);
                    long oldOwner = row.Owner; int oldReserve = row.Reserve;
                    // A different owner's unpaused auto bid whose reserve is at least the offer
                    // keeps the lot, unless this is a fixed-price buy.
                    bool outbid = oldOwner != 0 && oldOwner != bidder && row.Auto
                                  && !row.AutoPaused && op != Romsg.BiddingType.Fixed && row.Reserve >= price;
                    if (outbid)
                    {
                        // The holder's price climbs to the offer plus the raise (at least 1),
                        // capped at the reserve. For example, reserve 500, offer 300 and raise 20
                        // give min(500, 320) = 320. The bidder joins the lot but pays nothing.
                        row.Price = Math.Min(row.Reserve, price + Math.Max(1, row.Raise));
                        row.LastBid = Now;
                        row.Revision++;
                        if (!row.Joined.Contains(bidder)) row.Joined.Add(bidder);
                        var retain = _roles.NewTransaction();
                        _store.EnlistSave(row, retain);
                        retain.WithEscrowEconomy(AuctionIntent("auction/proxy-retain", bidder, s.Account ?? "",
                            null, EconomyReason.AuctionSettlement).Evidence(new { Lot = LotEvidence(row), Bidder = bidder,
                                Price = price, Mode = op }));
                        RequireScope(scope, retain);
                        await _roles.CommitAsync(retain, "auction/proxy-retain");
                        changed = row; depositor = bidder; committed = true;
                    }
                    else
                    {
                        // An owner raising their own reserve pays only the difference, so old 200
                        // and new 250 debit 50; anyone else pays the full price.
                        int debit = oldOwner == bidder ? price - oldReserve : price;
                        long[] released = oldOwner != 0 && oldOwner != bidder ? [oldOwner] : [];
                        long[] dividendRoles = op == Romsg.BiddingType.Fixed
                            ? DividendRoles(row) : [];
                        // The JSON round trip gives a separate copy, so `row` is left as it was if
                        // the exchange is refused. `OriginalBytes` and `SourceRevision` are
                        // carried over by hand.
                        var next = JsonSerializer.Deserialize<LansaNix.Server.Accounts.AuctionStore.Item>(
                            JsonSerializer.SerializeToUtf8Bytes(row))!;
                        next.OriginalBytes = row.OriginalBytes is null
                            ? null : (byte[])row.OriginalBytes.Clone();
                        next.SourceRevision = row.SourceRevision;
                        next.Owner = bidder; next.Reserve = price;
                        // Fixed takes `FixedPrice`. Auto keeps the current price when there was no
                        // owner or the bidder already owned the lot. Otherwise auto takes
                        // min(offer, base + raise), where base is the prior reserve for a prior
                        // auto bid and the prior price otherwise. Prior price 300, raise 20 and
                        // offer 500 give 320. A manual bid sets price to the offer.
                        next.Price = op == Romsg.BiddingType.Fixed ? next.FixedPrice
                            : op == Romsg.BiddingType.Auto ? oldOwner == bidder || oldOwner == 0 ? row.Price
                              : Math.Min(price, (row.Auto ? row.Reserve : row.Price) + Math.Max(1, row.Raise))
                            : price;
                        next.Auto = op == Romsg.BiddingType.Auto;
                        next.AutoPaused = false;
                        next.LastBid = Now; next.Revision++;
                        if (!next.Joined.Contains(bidder)) next.Joined.Add(bidder);
                        // A bid landing within the countdown window (default 5) pushes `End` out
                        // by the extend time (default 3). A checked overflow throws into the catch
                        // below.
                        long countdown = Math.Max(0, Param("AuctionCountdown", 5));
                        if (next.End - Now <= countdown)
                            next.End = checked(next.End + Math.Max(0, Param("AuctionExtendTime", 3)));
                        // A fixed-price buy settles at once, with the bidder as winner.
                        if (op == Romsg.BiddingType.Fixed)
                        {
                            next.State = Romsg.AuctionState.Settled;
                            next.Winner = bidder; next.End = Now;
                        }
                        // The debit, the lot save, the outbid entry for the previous owner, any
                        // settlement letters and the escrow intent all go through one transaction;
                        // the callback marks `committed`.
                        var taken = await _character.ExchangeLockedAsync(s, debit == 0 ? [] :
                            [(next.Currency, (long)debit)],
                            [], null, false, false, tx =>
                            {
                                _store.EnlistSave(next, tx);
                                if (oldOwner != 0 && oldOwner != bidder)
                                    QueueOutbidLocked(next, oldOwner, oldReserve, tx);
                                if (op == Romsg.BiddingType.Fixed)
                                    SettleLetters(next, dividendRoles, tx);
                                var escrow = op == Romsg.BiddingType.Fixed
                                    ? SettlementIntent("auction/fixed-buy", next, dividendRoles, bidder, s.Account ?? "", null,
                                        new { Lot = LotEvidence(row), Offer = LotEvidence(next), Debit = debit,
                                            PreviousOwner = oldOwner, PreviousReserve = oldReserve, Mode = op }, debit)
                                    : AuctionIntent("auction/bid", bidder, s.Account ?? "", null,
                                        EconomyReason.AuctionSettlement).Evidence(new { Lot = LotEvidence(row),
                                            Offer = LotEvidence(next), Debit = debit, PreviousOwner = oldOwner,
                                            PreviousReserve = oldReserve, Mode = op });
                                tx.WithEscrowEconomy(escrow);
                                RequireScope(scope, tx);
                            }, 0L, null, null, null, null, null, 0L, 0L, () => committed = true,
                            true, null, null, null, null, null);
                        // A refused exchange returns 2104; nothing was written because only `next`
                        // was changed.
                        if (taken is null) return BidResponse(s, row, op, extra, 2104);
                        changed = next;
                        // `depositor` is the released previous owner, or 0 if there was none.
                        depositor = released.FirstOrDefault();
                        notify = [.. released.Append(bidder).Concat(dividendRoles).Distinct()];
                        published = true;
                    }
                    response = BidResponse(s, changed, op, extra, 0);
                }
                if (published)
                {
                    // The notice and both revision counters are captured under the lock. A later
                    // revision change then reveals that the session moved on.
                    liveNotice = _character.CaptureEconomicItemsNotice(s, true);
                    progressRevision = s.Owner?.Revisions.GetValueOrDefault("progress") ?? 0;
                    inventoryRevision = s.Owner?.Revisions.GetValueOrDefault("inventory") ?? 0;
                }
            }
            // This test hook runs after the locks are released and before any notice goes out.
            if (committed && BeforeNoticeForTest is not null) await BeforeNoticeForTest();
            // The live notice goes out only if the role, the attachment and both revisions are
            // unchanged and the attachment is not cancelled.
            if (liveNotice is not null && s.Role?.Id == role
                && ReferenceEquals(s.Attachment, attachment)
                && attachment?.Cancelled != true
                && (s.Owner?.Revisions.GetValueOrDefault("progress") ?? 0) == progressRevision
                && (s.Owner?.Revisions.GetValueOrDefault("inventory") ?? 0) == inventoryRevision)
                await liveNotice();
            // Mail, change broadcast and settlement notices run outside the locks.
            foreach (var recipient in notify) await _mail.NotifyRecipientAsync(recipient);
            if (changed is not null)
                await ChangedAsync(changed, depositor);
            if (changed?.State == Romsg.AuctionState.Settled)
                await SettlementNoticesAsync(changed);
            // Only the public-state path asks for a personal sync, under the same session identity
            // checks.
            if (syncPersonal && s.Role?.Id == role
                && ReferenceEquals(s.Attachment, attachment)
                && attachment?.Cancelled != true)
                await SyncPersonalAsync(role);
            return response;
        }
        catch (Exception ex)
        {
            // Once the money and the row have persisted, the bid stands, so a later failure still
            // reports 0; before that it reports 24. The lot is re-read for the reply.
            _log.LogError(ex, "Auction bid for {Auction} failed (committed before the failure: {Committed})",
                id, committed);
            return BidResponse(s, _store.Get(id)!, op, extra, committed ? 0 : 24);
        }
    }
}
