/*
 * Handles auction prebuy orders: a player setting a prebuy count, a periodic pass that settles
 * standing prebuys against open lots, and opening public lots whose start time has passed. Each
 * change enters a LegacyOwnerScope through EnterAuctionAsync, whose staging callback computes the
 * reservation keys. It then re-reads state inside the scope, builds a RoleItemPlanBuilder
 * transaction, checks it with RequireScope, and commits. Client sync, lot-change broadcasts and
 * mail notifications run only after the scope is disposed. Session-bound work captures role, lease
 * and owner first and rechecks them, so a re-attached session is never mutated under stale
 * identity.
 */
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Google.Protobuf;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class AuctionService : IHostedService
{
    /// <summary>
    /// Compares the captured role, lease and owner by reference, so a re-login that creates new
    /// objects fails the check even for the same role id. A cancelled lease also fails, and a
    /// present owner must still point at the same lease.
    /// </summary>
    private static bool CurrentSession(GameSession session, Role role, AttachmentLease lease,
        RoleOwner owner) =>
        ReferenceEquals(session.Role, role) && ReferenceEquals(session.Attachment, lease) &&
        lease?.Cancelled != true && ReferenceEquals(session.Owner, owner) &&
        (owner is null || ReferenceEquals(owner.Attachment, lease));

    private async Task<LegacyOwnerScope> EnterSessionAuctionAsync(GameSession session, string origin,
        Func<long, ReservationKey[]> stage)
    {
        Role role = session.Role ??
            throw new OperationCanceledException("Auction request has no role.");
        AttachmentLease lease = session.Attachment;
        RoleOwner owner = session.Owner;
        // The stage callback checks the session before computing keys, so an attachment change
        // while waiting for admission aborts without reserving anything.
        LegacyOwnerScope scope = await EnterAuctionAsync(origin, () =>
        {
            if (!CurrentSession(session, role, lease, owner)) throw new OperationCanceledException(
                "Auction role attachment changed while waiting.");
            return stage(role.Id);
        });
        // The await can let the session change after admission. Disposing the scope before
        // throwing releases the reservation rather than leaking it.
        if (!CurrentSession(session, role, lease, owner))
        {
            scope.Dispose();
            throw new OperationCanceledException("Auction role attachment changed after admission.");
        }
        return scope;
    }

    private async Task SendSessionAuctionAsync(GameSession session, long role,
        AttachmentLease lease, uint message, IMessage payload)
    {
        // Send is skipped silently when the session has moved on. Unlike CurrentSession, this
        // matches the role by id rather than by reference.
        if (AuctionRequestCurrent(session, role, lease))
            await session.SendGameAsync(message, payload);
    }

    private static bool AuctionRequestCurrent(GameSession session, long role,
        AttachmentLease lease) =>
        session.Role?.Id == role && ReferenceEquals(session.Attachment, lease) &&
        lease?.Cancelled != true && ReferenceEquals(session.Owner?.Attachment, lease);

    /// <summary>Account membership constrains a request, but the admitted
    /// character role keyspace must still cover every character row touched
    /// after routing. The scope's account reservation prevents another login
    /// from acquiring that role while mutation remains on ReservationGuard.</summary>
    private static ReservationKey[] RoleKeys(IEnumerable<long> roles) =>
        [.. roles.Where(role => role > 0).Distinct()
            .Select(role => ReservationKey.Role(role, "WholeRole"))];

    /// <summary>
    /// Reservation set for settling one lot: the lot's state key, plus a role key for each
    /// eligible, joined, owner and winner id that still resolves through _roles.Get. Extra roles
    /// are added, and for each order its role key and, when Id is nonzero, its prebuy state key.
    /// The extra roles and the lot participants go through RoleKeys, which drops ids of zero or
    /// less (e.g. [5, 0, 5, 7] yields keys for 5 and 7). Order roles are added directly.
    /// </summary>
    private ReservationKey[] RowKeys(AuctionStore.Item? row,
        IEnumerable<long>? extraRoles = null,
        IEnumerable<AuctionStore.Prebuy>? orders = null)
    {
        List<ReservationKey> keys = [];
        if (row is not null)
        {
            keys.Add(ReservationKey.Entity("auction_item", row.SourceKey, "state"));
            keys.AddRange(RoleKeys(row.Eligible.Concat(row.Joined).Append(row.Owner)
                .Append(row.Winner).Where(role => role > 0 && _roles.Get(role) is not null)));
        }
        keys.AddRange(RoleKeys(extraRoles ?? []));
        foreach (AuctionStore.Prebuy order in orders ?? [])
        {
            keys.Add(ReservationKey.Role(order.Role, "WholeRole"));
            if (order.Id != 0)
                keys.Add(ReservationKey.Entity("auction_prebuy",
                    order.Id.ToString(System.Globalization.CultureInfo.InvariantCulture), "state"));
        }
        // Repeated keys, e.g. a buyer who is also in Joined, collapse under ReservationKey's
        // equality.
        return [.. keys.Distinct()];
    }

    /// <summary>
    /// Narrower set for reads: the caller's role plus state keys for the given lots and numbered
    /// orders, without the lots' participant roles.
    /// </summary>
    private static ReservationKey[] ReadKeys(long role, IEnumerable<AuctionStore.Item> rows,
        IEnumerable<AuctionStore.Prebuy>? orders = null) => [.. RoleKeys([role])
        .Concat(rows.Select(row => ReservationKey.Entity("auction_item", row.SourceKey, "state")))
        .Concat(orders?.Where(order => order.Id != 0)
            .Select(order => ReservationKey.Entity("auction_prebuy",
                order.Id.ToString(System.Globalization.CultureInfo.InvariantCulture), "state"))
            ?? [])
        .Distinct()];

    /// <summary>Pre-commit invariant shared by every auction worker. The plan
    /// builder knows the participant set it will enlist; the ownership scope
    /// names the route-visible participant set. If a fail-open audit admitted
    /// the scope, a broader SQL plan is recorded only as an audit. Any other
    /// scope miss is a code bug and must fail before the transaction opens.</summary>
    private static void RequireScope(LegacyOwnerScope scope, RoleItemPlanBuilder builder)
    {
        // Covers is tried first. AuditUncovered is consulted only on a miss, and when it returns
        // true the commit proceeds with the gap recorded.
        if (!scope.Context.Registry.Reservations.Covers(scope.Context.Operation,
                builder.ReservationKeys) &&
            !scope.Context.Registry.AuditUncovered("auction plan under " +
                scope.Context.Origin + " grew beyond its admitted participants"))
            throw new InvalidOperationException(
                "Auction plan grew beyond its admitted participant set.");
    }

    /// <summary>
    /// Compare-and-set plan on the role's personal auction bytes against the loaded before value.
    /// The callback copies a clone of the new state into the online session so the session does not
    /// share the instance.
    /// </summary>
    private void EnlistPersonal(long role, byte[]? before, DBAuction state,
        RoleItemPlanBuilder tx) => tx.Add(
            new AuctionPersonalCasPlan(role, before, state.ToByteArray()), _ =>
            {
                GameSession? live = Online(role);
                if (live is not null) live.Auction = state.Clone();
            });

    /// <summary>
    /// E.g. type 3, src 2, entry 1001 gives "3:2:1001". The same key is decremented in
    /// ProcessPrebuyAsync.
    /// </summary>
    private static string PrebuyKey(AuctionType type, int src, int entry) =>
        $"{(int)type}:{src}:{entry}";

    private async Task<int> SetPrebuyAsync(GameSession s, AuctionType type, int src,
        int entry, long target)
    {
        // Invalid input returns 2102. The upper bound is AUCTION_BATCH_NUM (default 100), floored
        // at 1, so a configured 0 still allows a target of 1.
        if (s.Role is null || entry <= 0 || target < 0 ||
            target > Math.Max(1, Param("AUCTION_BATCH_NUM", 100)))
            return 2102;
        src = RowSrc(type, src);
        long requestRole = s.Role.Id;
        AttachmentLease requestLease = s.Attachment;
        int? committedResult = null;
        try
        {
            DBAuction personal;
            using (LegacyOwnerScope scope = await EnterSessionAuctionAsync(s, "auction/prebuy-count",
                role => RoleKeys([role])))
            {
                // The stored count is the number of prebuy orders actually present, not the
                // requested target. A mismatch still commits, but the call reports 2103 instead of
                // 0.
                int actual = _store.Prebuys(true).Count(p => p.Role == s.Role.Id &&
                    p.Type == type && p.SrcType == src && p.Entry == entry);
                byte[]? before = _roles.LoadAuction(s.Role.Id);
                personal = before is null ? new() : DBAuction.Parser.ParseFrom(before);
                personal.PreBuyNum[PrebuyKey(type, src, entry)] = actual;
                RoleItemPlanBuilder tx = _roles.NewTransaction();
                EnlistPersonal(s.Role.Id, before, personal, tx);
                tx.WithEscrowEconomy(AuctionIntent("auction/prebuy-count", s.Role.Id,
                        s.Account ?? "", reason: EconomyReason.AuctionSettlement)
                    .Evidence(new { type, src, entry, target, actual }));
                RequireScope(scope, tx);
                await _roles.CommitAsync(tx, "auction/prebuy-count");
                // Set only after the commit succeeds, so a later failure can tell whether state
                // already changed.
                committedResult = actual == target ? 0 : 2103;
            }
            // Client sync happens outside the scope and only when the request's role and lease are
            // still current and uncancelled.
            if (s.Role?.Id == requestRole && ReferenceEquals(s.Attachment, requestLease) &&
                requestLease?.Cancelled != true)
                await CharacterService.SyncAsync(s, Sync, personal.Clone());
            return committedResult.Value;
        }
        catch (Exception exception)
        {
            _log.LogError(exception,
                "Auction prebuy count for {Role} failed (committed before the failure: {Committed})",
                requestRole, committedResult.HasValue);
            // A failure after the commit returns the committed result rather than the generic 24,
            // because the stored state did change.
            return committedResult ?? 24;
        }
    }

    internal async Task ProcessPrebuysAsync()
    {
        // Marshals onto the loop first, so the processing below always runs on the loop.
        if (!_loop.IsOnLoop)
        {
            await _loop.InvokeAsync(ProcessPrebuysAsync);
            return;
        }
        IReadOnlyList<AuctionStore.Prebuy> orders = await _store.PrebuysAsync();
        // Ids are snapshotted and each order gets its own scope. An order removed in the meantime
        // stages as null and is skipped.
        foreach (long id in orders.Select(order => order.Id).ToArray())
            await ProcessPrebuyAsync(id);

        IReadOnlyList<AuctionStore.Item> openRows = await _store.OpenItemsAsync();
        long[] due = [.. openRows
            .Where(row => row.State == AuctionState.Public && row.Start <= Now)
            .Select(row => row.Id)];
        foreach (long id in due)
        {
            AuctionStore.Item? changed = null;
            using (LegacyOwnerScope scope = await EnterAuctionAsync("auction/public-open",
                () => RowKeys(_store.Get(id))))
            {
                AuctionStore.Item? row = _store.Get(id);
                // The lot is re-read inside the scope because it may have changed or started
                // moving between the listing and admission.
                if (row is null || row.State != AuctionState.Public || row.Start > Now) continue;
                row.State = AuctionState.Bidding;
                RoleItemPlanBuilder tx = _roles.NewTransaction();
                _store.EnlistSave(row, tx);
                tx.WithEscrowEconomy(AuctionIntent("auction/public-open", 0,
                        "", reason: EconomyReason.AuctionSettlement)
                    .Evidence(new { lot = LotEvidence(row) }));
                RequireScope(scope, tx);
                await _roles.CommitAsync(tx, "auction/public-open");
                changed = row;
            }
            // The broadcast runs after the scope is released, passing 0 as no previous owner.
            if (changed is not null) await ChangedAsync(changed, 0);
        }
    }

    // ---- prebuys -----------------------------------------------------------
    private (AuctionStore.Prebuy? Order, AuctionStore.Item? Row, bool Wait) PrebuyStage(long id)
    {
        AuctionStore.Prebuy? order = _store.Prebuys(true).FirstOrDefault(p => p.Id == id);
        if (order is null) return (null, null, false);
        AuctionStore.Item? requested = _store.Get(order.RequestedId);
        if (requested is not null && requested.Start > Now && requested.End > Now)
            return (order, null, true);
        AuctionStore.Item[] matching = [.. _store.OpenItems().Where(r => r.Type == order.Type &&
            r.SrcType == order.SrcType && r.Entry == order.Entry && r.End > Now)];
        AuctionStore.Item[] rows = [.. matching.Where(r => r.Start <= Now)];
        if (rows.Length == 0 && matching.Any(r => r.Start > Now))
            return (order, null, true);
        GameSession? player = Online(order.Role);
        if (player?.Auction is null) player = null;
        if (player is null || order.Paused) return (order, null, false);
        AuctionStore.Item? row = rows.Where(r => Visible(player, r) && !r.GiveUp.Contains(order.Role) &&
                r.Owner != order.Role && order.UnitPrice >= r.Price + (r.Owner == 0 ? 0 : Math.Max(1, r.Raise)))
            .OrderBy(r => r.Price).ThenBy(r => r.Id).FirstOrDefault();
        return (order, row, false);
    }

    private async Task ProcessPrebuyAsync(long id)
    {
        AuctionStore.Item? changed = null;
        long oldOwner = 0, role = 0;
        bool accepted = false, refund = false;
        using (LegacyOwnerScope scope = await EnterAuctionAsync("auction/process-prebuy",
            () =>
            {
                (AuctionStore.Prebuy? staged, AuctionStore.Item? stagedRow, _) = PrebuyStage(id);
                // Keys come from a staged read before admission. Staging is repeated inside the
                // scope because the order or best lot can change meanwhile.
                return RowKeys(stagedRow, staged is null ? [] : [staged.Role],
                    staged is null ? [] : [staged]);
            }))
        {
            (AuctionStore.Prebuy? order, AuctionStore.Item? row, bool wait) = PrebuyStage(id);
            if (order is null || wait) return;
            role = order.Role;
            // Only lots that have started and not ended count here.
            AuctionStore.Item[] lots = [.. _store.OpenItems().Where(r => r.Type == order.Type &&
                r.SrcType == order.SrcType && r.Entry == order.Entry && r.End > Now && r.Start <= Now)];
            // The buyer may have closed the client while the prebuy waited: pause it.
            if (Online(role)?.Auction is null && lots.Length != 0 && !order.Paused)
            {
                RoleItemPlanBuilder pause = _roles.NewTransaction();
                // Pausing commits just the paused flag and returns. The order stays unprocessed
                // and is not refunded.
                _store.EnlistPrebuy(order with { Paused = true }, pause);
                pause.WithEscrowEconomy(
                    AuctionIntent("auction/prebuy-pause", 0, reason: EconomyReason.AuctionSettlement)
                        .Evidence(new { id = order.Id, role = order.Role,
                            unitPrice = order.UnitPrice, currency = order.Currency }));
                RequireScope(scope, pause);
                await _roles.CommitAsync(pause, "auction/prebuy-pause");
                return;
            }
            // A paused order with live lots waits for the buyer. With no live lots it falls
            // through, finds no row, and is refunded below.
            if (lots.Length != 0 && order.Paused)
                return;
            oldOwner = row?.Owner ?? 0;
            int oldReserve = row?.Reserve ?? 0;
            object? beforeAuction = row is null ? null : LotEvidence(row);
            // An active auto-bidding incumbent whose reserve covers the order keeps the lot. E.g.
            // reserve 500, unit price 300, raise 10: the price rises to min(500, 310) = 310 and
            // the order is refunded.
            bool incumbentKeeps = row is not null && oldOwner != 0 && row.Auto && !row.AutoPaused &&
                row.Reserve >= order.UnitPrice;
            accepted = row is not null && !incumbentKeeps;
            RoleItemPlanBuilder tx = _roles.NewTransaction();
            // The order is marked processed whether it won, lost or found no lot, so it is settled
            // exactly once through this path.
            _store.EnlistPrebuy(order with { Processed = true, Revision = order.Revision + 1 }, tx);
            byte[]? storedPersonal = _roles.LoadAuction(role);
            DBAuction personal = storedPersonal is null ? new() :
                DBAuction.Parser.ParseFrom(storedPersonal);
            string key = PrebuyKey(order.Type, order.SrcType, order.Entry);
            // The personal counter is decremented only when it is positive, so it cannot go below
            // zero.
            if (personal.PreBuyNum.TryGetValue(key, out long count) && count > 0)
            {
                personal.PreBuyNum[key] = count - 1;
                EnlistPersonal(role, storedPersonal, personal, tx);
            }
            if (row is not null)
            {
                row.Revision++;
                row.LastBid = Now;
                if (!row.Joined.Contains(role)) row.Joined.Add(role);
                if (incumbentKeeps)
                    row.Price = Math.Min(row.Reserve,
                        order.UnitPrice + Math.Max(1, row.Raise));
                else
                {
                    // A first owner leaves the price unchanged. Otherwise the price is one raise
                    // above the previous auto reserve or price, capped at the order's unit price.
                    // E.g. previous auto reserve 200, raise 10, unit 300 gives price 210, with the
                    // buyer holding reserve 300.
                    row.Price = oldOwner == 0 ? row.Price :
                        Math.Min(order.UnitPrice,
                            (row.Auto ? row.Reserve : row.Price) + Math.Max(1, row.Raise));
                    row.Owner = role;
                    row.Reserve = order.UnitPrice;
                    row.Auto = true;
                    row.AutoPaused = false;
                }
                _store.EnlistSave(row, tx);
            }
            // The displaced owner is queued with their old reserve, which is captured before the
            // row is overwritten.
            if (oldOwner != 0 && accepted) QueueOutbidLocked(row!, oldOwner, oldReserve, tx);
            refund = !accepted;
            // A losing or lot-less order mails the unit price back in its currency, under a key
            // built from the order id.
            if (refund)
                _mail.QueueTemplateLocked(role, $"prebuy:{order.Id}:unused", 1040,
                    [new MailService.Attachment(order.Currency, order.UnitPrice, 0)], tx,
                    _data.ItemName(order.Entry));
            tx.WithEscrowEconomy(AuctionIntent("auction/process-prebuy", 0,
                    reason: EconomyReason.AuctionSettlement,
                    sourceKey: $"auction/prebuy/{order.Id}/process")
                .Evidence(new { id = order.Id, role = order.Role, entry = order.Entry,
                    currency = order.Currency, unitPrice = order.UnitPrice,
                    accepted, refund, before = beforeAuction,
                    afterReserve = row is null ? null : LotEvidence(row),
                    oldOwner, oldReserve = accepted ? oldReserve : 0 }));
            RequireScope(scope, tx);
            await _roles.CommitAsync(tx, "auction/process-prebuy");
            changed = row;
        }
        // Broadcasts, notifications and sync run after the scope is released. Returns inside the
        // scope skip all of them.
        if (changed is not null) await ChangedAsync(changed, accepted ? oldOwner : 0);
        if (oldOwner != 0 && accepted) await _mail.NotifyRecipientAsync(oldOwner);
        if (refund) await _mail.NotifyRecipientAsync(role);
        await SyncPersonalAsync(role);
    }
}
