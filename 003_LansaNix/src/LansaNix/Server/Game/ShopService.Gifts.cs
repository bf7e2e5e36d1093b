/*
 * Runs the gift flow between two friends. Presenting builds one pending order, stores it in the
 * sender's Sent map and the recipient's Received map, and writes both gift blobs in the same
 * transaction that takes the payment. Picking lights up the appearance through the wardrobe and
 * marks both copies taken. Pending orders past their lifetime are settled lazily, on the next
 * present or pick by either side: the currency is mailed back and the order is retired. Each
 * public entry point locks the session's role plus every other role touched by a settlement,
 * settles, then acts, and finally posts a list refresh to the other party if they are online.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Net;

namespace LansaNix.Server.Game;

public sealed partial class ShopService
{
    // Gift order states
    private const int WaitTake = 1;
    private const int AlreadyTake = 2;
    /// <summary>
    /// A refund sets OutTime only on the sender's copy and removes the recipient's copy.
    /// ToSentGiftInfo also reports a pending order past its lifetime as OutTime before it is
    /// settled.
    /// </summary>
    private const int OutTime = 3;

    /// <summary>
    /// This is compared against string Length, so it counts UTF-16 code units. A null message
    /// counts as 0.
    /// </summary>
    private const int GiftMessageMaxLength = 20;

    // An unclaimed gift expires after a day
    private static readonly TimeSpan GiftOrderLifetime = TimeSpan.FromSeconds(86400);
    /// <summary>
    /// PruneSentHistory uses this retention each time a new gift is sent. It drops settled sent
    /// orders older than 30 days; pending ones stay whatever their age.
    /// </summary>
    private static readonly TimeSpan GiftHistoryRetention = TimeSpan.FromDays(30); // PresentHistoryMailPeriod

    // Server-side record of one gift. The sender's own copy lives in GiftState.Sent.
    public sealed class GiftOrder
    {
        public long OrderId { get; set; }
        public long SenderId { get; set; }
        public string SenderName { get; set; } = "";
        public long RecipientId { get; set; }
        public string RecipientName { get; set; } = "";
        public int CommodityId { get; set; }
        /// <summary>
        /// Taken from the commodity row. A recipient may hold only one live pending gift per
        /// appearance id.
        /// </summary>
        public long AppearanceId { get; set; }
        public long AppearanceAwardId { get; set; }
        public int CurrencyId { get; set; }
        public int CurrencyCount { get; set; }
        public string GiftContent { get; set; } = "";
        /// <summary>
        /// Unix seconds taken from Now. Expired compares against it, and both pushed lists sort
        /// newest first on it.
        /// </summary>
        public long CreatedUtc { get; set; }
        public int State { get; set; }
    }

    // Both sides keep a full copy of every order ever made between them.
    public sealed class GiftState
    {
        /// <summary>
        /// Keyed by OrderId. An expiry refund deletes the entry here, while the sender's copy stays
        /// in Sent until it is pruned.
        /// </summary>
        public Dictionary<long, GiftOrder> Received { get; set; } = [];
        public Dictionary<long, GiftOrder> Sent { get; set; } = [];
    }

    /// <summary>
    /// A missing blob or a JSON null yields an empty state. Each call deserializes fresh objects,
    /// so changing them persists nothing until they are serialized into a transaction.
    /// </summary>
    private GiftState LoadGifts(long role) =>
        _roles.LoadGifts(role) is { } bytes
            ? JsonSerializer.Deserialize<GiftState>(bytes) ?? new GiftState()
            : new GiftState();

    // Random non-negative order id
    private static long NewOrderId() =>
        BitConverter.ToInt64(System.Security.Cryptography.SHA256.HashData(
            System.Text.Encoding.UTF8.GetBytes(Guid.NewGuid().ToString())), 0) & long.MaxValue;

    /// <summary>
    /// The test is strictly greater than 86400 seconds. For example, an order created at 1000 is
    /// still live at 87400 and expired at 87401.
    /// </summary>
    private bool Expired(GiftOrder order) => Now - order.CreatedUtc > (long)GiftOrderLifetime.TotalSeconds;

    /// <summary>
    /// Settlement rewrites the counterpart's blob, so those roles must be locked before it runs.
    /// This returns a lock key for every other role on either side of my expired pending orders,
    /// plus the given role when it is positive. For example, an expired gift from 7, an expired
    /// gift sent to 9 and specific 7 give keys for 7 and 9, and my own id is never included.
    /// </summary>
    private ReservationKey[] SettlementKeys(long myId, long specific = 0)
    {
        // Every other role that an expired order of mine (or the given role) touches
        GiftState mine = LoadGifts(myId);
        IEnumerable<long> ids = mine.Received.Values
            .Where(o => o.State == WaitTake && Expired(o))
            .Select(o => o.SenderId)
            .Concat(mine.Sent.Values
                .Where(o => o.State == WaitTake && Expired(o))
                .Select(o => o.RecipientId));
        // A pick of an unknown order passes 0 here, so only settlement counterparts are locked.
        if (specific > 0) ids = ids.Append(specific);
        return [.. ids.Distinct()
            .Where(id => id != myId)
            .Select(id => ReservationKey.Role(id, "WholeRole"))];
    }

    public async Task PresentAsync(GameSession session, Romsg.CommodityPresentReq req)
    {
        long recipientId = req.TargetId;
        // The guard is held until the reply has been sent. Settlement and the present both run
        // under it.
        using var guard = await CharacterService.Lock(session, SettlementKeys(session.Role.Id, recipientId));
        // Settle my own expired gifts first
        await SettleMineLockedAsync(session);
        (int result, long orderId) = await PresentLockedAsync(session, req, recipientId);
        // The reply is sent on failure as well. It then carries the error code, order id 0 and the
        // request's own fields.
        await session.SendGameAsync(CommodityPresent, new Romsg.CommodityPresentResp
        {
            Result = result,
            OrderId = orderId,
            CommodityId = req.BuyReq?.CommodityId ?? 0,
            TargetId = recipientId,
            GiftContent = req.GiftContent
        });
    }

    private async Task<(int Result, long OrderId)> PresentLockedAsync(GameSession session, Romsg.CommodityPresentReq req, long recipientId)
    {
        var buy = req.BuyReq;
        // A gift is always a single unit. A missing buy request or any other count is rejected as
        // an unknown request.
        if (buy is not { Count: 1 }) return (82, 0);
        if (recipientId == session.Role.Id) return (2325, 0);
        if ((req.GiftContent?.Length ?? 0) > GiftMessageMaxLength) return (2327, 0);
        // An unknown recipient is rejected as an unknown request.
        Role? recipient = await _roles.GetAsync(recipientId);
        if (recipient is null) return (82, 0);

        // Checks run in a fixed order: unknown commodity, no appearance, closed, malformed, not
        // friends, already owned, already pending. The first failure decides the code.
        if (ShopCommodityConfig.Get(_data, buy.CommodityId) is not { } commodity) return (2301, 0);
        JsonElement row = commodity.Row;
        long appearance = commodity.AppearanceId;
        if (appearance <= 0) return (2317, 0); // NoCommodityOpenPresent: no appearance to take delivery of
        if (Unavailable(session, row) is { } closed) return (closed.Code, 0);
        int unit = UnitPrice(session, row);
        int currency = PaymentItem(row);
        // Malformed is called with count 1 because gifts are single-unit. An appearance commodity
        // whose row also names an item is rejected here.
        if (Malformed(row, (int)appearance, 1, unit) is { } bad) return (bad.Code, 0);
        // The server is the only friendship store; the client list is a view.
        if (!await _friends.AreFriendsAsync(session.Role.Id, recipientId)) return (2312, 0);
        if (await RecipientOwnsAsync(recipientId, (int)appearance)) return (2316, 0);
        // A pending gift of the same appearance is refused with NoCommodityPresentTooMany.
        GiftState recipientGifts = LoadGifts(recipientId);
        // A same-appearance order that has expired but is not yet settled does not block a new
        // gift.
        if (recipientGifts.Received.Values.Any(o =>
                o.State == WaitTake && !Expired(o) && o.AppearanceId == appearance))
            return (2318, 0);

        var order = new GiftOrder
        {
            OrderId = NewOrderId(),
            SenderId = session.Role.Id,
            SenderName = session.Role.Name,
            RecipientId = recipientId,
            RecipientName = recipient.Name,
            CommodityId = buy.CommodityId,
            AppearanceId = appearance,
            AppearanceAwardId = commodity.AppearanceAwardId,
            CurrencyId = currency,
            CurrencyCount = unit,
            GiftContent = req.GiftContent ?? "",
            CreatedUtc = Now,
            State = WaitTake
        };

        // The same order object goes into both states, and each state is serialized into its own
        // role's blob. Pruning first keeps the sender's history bounded.
        GiftState senderGifts = LoadGifts(session.Role.Id);
        PruneSentHistory(senderGifts);
        senderGifts.Sent[order.OrderId] = order;
        recipientGifts.Received[order.OrderId] = order;
        // Payment first, same plan: a purchase that cannot be afforded delivers nothing.
        (int, long)[] cost = currency > 0 && unit > 0 ? [(currency, unit)] : [];
        // No goods are granted here, because the recipient is credited at pick time. Both gift
        // blobs are written inside the payment transaction, so a failed payment writes neither.
        var committed = await _character.ExchangeLockedAsync(session, cost, [], null, true, true, tx =>
        {
            tx.RoleBlob(session.Role.Id, "gifts", JsonSerializer.SerializeToUtf8Bytes(senderGifts));
            tx.RoleBlob(recipientId, "gifts", JsonSerializer.SerializeToUtf8Bytes(recipientGifts));
        });
        // A null commit means the exchange did not go through. ShortageOf turns the cost into the
        // client's failure code.
        if (committed is null)
            return (_character.ShortageOf(session, cost), 0);

        LogGifted(_log, session.Role.Name, appearance, buy.CommodityId, recipient.Name, order.OrderId);
        // The list is reloaded from the store, so it reflects the blob just committed.
        await PushSentAsync(session);
        // Online recipient learns of the gift immediately instead of at next login.
        PushReceivedIfOnline(recipientId);
        return (0, order.OrderId);
    }

    // Wardrobe snapshot holds full DBAppearanceInfo, unexpired by clock
    private async Task<bool> RecipientOwnsAsync(long recipientId, int appearanceId)
    {
        // No wardrobe blob means the role owns nothing. Otherwise the appearance counts as owned
        // when it is lit up and its OverdueTimeMs is 0 or still in the future, compared in Unix
        // milliseconds.
        byte[]? bytes = await _roles.LoadWardrobeAsync(recipientId);
        return bytes is not null &&
               Romsg.DBWardRobeInfo.Parser.ParseFrom(bytes).AllLightUpAppearances
                   .TryGetValue(appearanceId, out Romsg.DBAppearanceInfo? owned) &&
               (owned.OverdueTimeMs == 0 || owned.OverdueTimeMs > _clock.GetUtcNow().ToUnixTimeMilliseconds());
    }

    public async Task PickAsync(GameSession session, Romsg.CommodityPickReq req)
    {
        // The sender's role is locked too, since picking changes both sides.
        long sender = LoadGifts(session.Role.Id).Received.GetValueOrDefault(req.OrderId)?.SenderId ?? 0;
        // The sender is read before the lock is taken, from the recipient's own Received map.
        using var pickGuard = await CharacterService.Lock(session, SettlementKeys(session.Role.Id, sender));
        await SettleMineLockedAsync(session);
        // Settlement runs first, so an order that has just expired is refunded instead of picked.
        int result = await PickLockedAsync(session, req.OrderId);
        await session.SendGameAsync(CommodityPick,
            new Romsg.CommodityPickResp { Result = result });
    }

    /// <summary>
    /// Takes a pending received order: the appearance is lit up through the wardrobe with its award,
    /// and both sides' copies are marked taken in the same transaction.
    /// </summary>
    private async Task<int> PickLockedAsync(GameSession session, long orderId)
    {
        long myId = session.Role.Id;
        GiftState mine = LoadGifts(myId);
        // A missing order, an already taken order and an expired order all return the same code,
        // before anything is changed.
        if (!mine.Received.TryGetValue(orderId, out GiftOrder? order) || order.State != WaitTake || Expired(order)) return 2314;
        AwardPlan bonus;
        // The award is resolved before any state change, so a missing award leaves both blobs
        // untouched.
        try { bonus = _awards.Resolve(session, order.AppearanceAwardId); }
        catch (Exception e)
        {
            LogGiftAwardMissing(_log, e, order.OrderId, order.AppearanceAwardId);
            return 2324;
        }
        GiftState senders = LoadGifts(order.SenderId);
        // Only the local copies change here. They are persisted through the wardrobe transaction
        // callback below, and dropped if that purchase fails.
        order.State = AlreadyTake;
        // If the sender's copy is absent, only the recipient's copy is marked taken.
        if (senders.Sent.TryGetValue(orderId, out GiftOrder? sent)) sent.State = AlreadyTake;
        // A commodity that has since left the config lights up the appearance with no parts.
        List<int> parts = ShopCommodityConfig.Get(_data, order.CommodityId) is { } commodity ? Parts(commodity.Row) : [];
        // The cost is empty because the sender paid when presenting.
        int result = await _wardrobe.BuyFromShopLockedAsync(session, (int)order.AppearanceId, parts, [], bonus, tx =>
        {
            tx.RoleBlob(myId, "gifts", JsonSerializer.SerializeToUtf8Bytes(mine));
            tx.RoleBlob(order.SenderId, "gifts", JsonSerializer.SerializeToUtf8Bytes(senders));
        }, () => { }, new { gift = order.OrderId, sender = order.SenderId, commodity = order.CommodityId });
        // A wardrobe failure code is passed straight to the client, and neither side is notified.
        if (result != 0) return result;
        LogPicked(_log, session.Role.Name, order.OrderId, order.SenderName, order.AppearanceId);
        await PushReceivedAsync(session);
        PushSentIfOnline(order.SenderId);
        return 0;
    }

    // Settles every expired order on either side of the session's role
    private async Task SettleMineLockedAsync(GameSession session)
    {
        // Received orders refund to their sender and sent orders refund to me. In both cases the
        // recipient's entry is removed and the sender's copy is marked OutTime.
        long myId = session.Role.Id;
        GiftState mine = LoadGifts(myId);
        // The query is materialized before iterating, because each refund reloads and rewrites the
        // gift blobs.
        foreach (GiftOrder order in mine.Received.Values
                     .Where(o => o.State == WaitTake && Expired(o)).ToList())
            await RefundExpiredAsync(order, mailTo: order.SenderId, recipientId: myId);
        foreach (GiftOrder order in mine.Sent.Values
                     .Where(o => o.State == WaitTake && Expired(o)).ToList())
            await RefundExpiredAsync(order, mailTo: myId, recipientId: order.RecipientId);
    }

    // Template mail that refunds an expired gift to its sender
    private const int GiftRefundMailTemplate = 1115;

    /// <summary>
    /// The attachment is the order's stored currency and count. A gift that cost nothing is mailed
    /// without one.
    /// </summary>
    private async Task RefundExpiredAsync(GiftOrder order, long mailTo, long recipientId)
    {
        try
        {
            MailService.Attachment[] attachments = order.CurrencyId > 0 && order.CurrencyCount > 0
                ? [new MailService.Attachment(order.CurrencyId, order.CurrencyCount)]
                : [];
            // The mail key is derived from the order id, so each order has its own key. The blob
            // updates run in the mail's transaction.
            await _mail.SendTemplateOnceAsync(mailTo, GiftRefundMailTemplate, attachments,
                $"gift-refund/{order.OrderId}", tx =>
                {
                    // Both states are reloaded inside the callback, not taken from the caller, so
                    // writes from earlier refunds in the same settlement are kept.
                    GiftState own = LoadGifts(recipientId);
                    own.Received.Remove(order.OrderId);
                    tx.RoleBlob(recipientId, "gifts", JsonSerializer.SerializeToUtf8Bytes(own));
                    GiftState mine = LoadGifts(order.SenderId);
                    if (mine.Sent.TryGetValue(order.OrderId, out GiftOrder? o))
                        o.State = OutTime;
                    tx.RoleBlob(order.SenderId, "gifts", JsonSerializer.SerializeToUtf8Bytes(mine));
                }, _loop.Owners?.Current);
            LogGiftRefunded(_log, order.OrderId, order.SenderId, order.RecipientId);
        }
        catch (Exception e)
        {
            // Settlement never blocks the caller: a later access retries
            LogGiftRefundFailed(_log, e, order.OrderId, order.SenderId);
        }
    }

    // PresentHistoryMailPeriod: settled history falls off the sender's list.
    private void PruneSentHistory(GiftState state)
    {
        // Only settled orders older than the retention are removed. For example, a taken gift 31
        // days old is dropped, while a pending one of any age stays.
        foreach (long id in state.Sent.Values
                     .Where(o => o.State != WaitTake && Now - o.CreatedUtc > (long)GiftHistoryRetention.TotalSeconds)
                     .Select(o => o.OrderId).ToList()) state.Sent.Remove(id);
    }

    /// <summary>
    /// Entries are sorted newest first. ToSentGiftInfo shows an expired pending order as OutTime.
    /// </summary>
    private Task PushSentAsync(GameSession session) =>
        session.SendGameAsync(SentGiftsListNtf, new Romsg.SentGiftsListNtf
        {
            SentGifts = { LoadGifts(session.Role.Id).Sent.Values.OrderByDescending(o => o.CreatedUtc).Select(ToSentGiftInfo) }
        });

    /// <summary>
    /// Raw states are sent for the entries that remain, newest first.
    /// </summary>
    private Task PushReceivedAsync(GameSession session)
    {
        // Expiry is lazy, so expired rows are left out
        return session.SendGameAsync(CommodityPresentListNtf, new Romsg.CommodityPresentListNtf
        {
            Orders = { LoadGifts(session.Role.Id).Received.Values.Where(o => !Expired(o)).OrderByDescending(o => o.CreatedUtc).Select(ToPresentOrderInfo) }
        });
    }

    private void PushReceivedIfOnline(long roleId)
    {
        // The lookup uses the first session whose role matches. No session means there is nothing
        // to push, and the recipient sees the gift at login.
        GameSession? recipient = _sessions.All().FirstOrDefault(s => s.Role?.Id == roleId);
        if (recipient is null) return;
        // The push is posted to the recipient's owner rather than run inline. The role is checked
        // again when it runs, in case the session logged out meanwhile.
        _loop.PostOwned(recipient, () => recipient.Role is not null ? PushReceivedAsync(recipient) : Task.CompletedTask);
    }

    private void PushSentIfOnline(long roleId)
    {
        GameSession? sender = _sessions.All().FirstOrDefault(s => s.Role?.Id == roleId);
        if (sender is null) return;
        // The sender learns of the pick the same way the recipient learns of a gift.
        _loop.PostOwned(sender, () => sender.Role is not null ? PushSentAsync(sender) : Task.CompletedTask);
    }

    /// <summary>
    /// The stored state is passed through unchanged.
    /// </summary>
    private static Romsg.PresentOrderClientInfo ToPresentOrderInfo(GiftOrder o) => new()
    {
        // the field is AppranceId (sic)
        OrderId = o.OrderId,
        SenderId = o.SenderId,
        SenderName = o.SenderName,
        AppranceId = o.AppearanceId,
        AppranceAwardId = o.AppearanceAwardId,
        CreateTime = o.CreatedUtc,
        State = o.State,
        GiftContent = o.GiftContent
    };

    /// <summary>
    /// Unlike the received view, this includes the refunded currency so the sender can see what
    /// comes back.
    /// </summary>
    private Romsg.SentGiftInfo ToSentGiftInfo(GiftOrder o) => new()
    {
        OrderId = o.OrderId,
        RecipientId = o.RecipientId,
        RecipientName = o.RecipientName,
        AppranceId = o.AppearanceId,
        AppranceAwardId = o.AppearanceAwardId,
        CreateTime = o.CreatedUtc,
        State = o.State == WaitTake && Expired(o) ? OutTime : o.State,
        GiftContent = o.GiftContent,
        CurrencyId = o.CurrencyId,
        CurrencyCount = o.CurrencyCount
    };

    // Login: both lists, since the client never requests them afterwards
    private async Task LoginGiftsAsync(GameSession session)
    {
        // Received gifts are pushed before sent ones, both read from the stored blobs.
        await PushReceivedAsync(session);
        await PushSentAsync(session);
    }

    [LoggerMessage(Level = LogLevel.Information, Message = "{Name} gifts appearance {Appearance} (commodity {Commodity}) to {Recipient}: order {Order}")]
    private static partial void LogGifted(ILogger logger, string name, long appearance, int commodity, string recipient, long order);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Gift {Order} award {Award} did not resolve")]
    private static partial void LogGiftAwardMissing(ILogger logger, Exception error, long order, long award);

    [LoggerMessage(Level = LogLevel.Information, Message = "{Name} picks gift {Order} from {Sender}: appearance {Appearance}")]
    private static partial void LogPicked(ILogger logger, string name, long order, string sender, long appearance);

    /// <summary>
    /// This is logged only after the mail call returns without throwing.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Information, Message = "Gift {Order} from {Sender} to {Recipient} expired unclaimed: refunded by mail")]
    private static partial void LogGiftRefunded(ILogger logger, long order, long sender, long recipient);

    [LoggerMessage(Level = LogLevel.Warning, Message = "Gift {Order} from {Sender} expired, but settling it failed")]
    private static partial void LogGiftRefundFailed(ILogger logger, Exception error, long order, long sender);
}
