/*
 * Handles guild market requests for escort goods, and derives reconcile keys and custody totals
 * from ledger snapshots. Each request handler runs its cheap permission and window checks first,
 * then enters the "escort/request" gate and stages the shared ledger. It then validates against
 * that ledger, mutates it and commits through one transaction plan. In the finally block it
 * disposes the staged ledger, releases _gate and disposes the reservation. The response is sent
 * only after that, so an exception that escapes skips it. EscortReconcileSource and EscortHoldings
 * only read the Ledger snapshots they are given.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Territory Escort Wars guild goods market. Sell lists goods into escrow or
/// amends an open listing. Buy applies to a listing. Operate accepts an
/// application exactly once, with the buyer paying the seller in one guild
/// commit, or rejects it. TakeDown withdraws an open listing. Outside the
/// trading window every request returns result 28.
/// </summary>
public sealed partial class TerritoryEscortService : IGameTicker
{
    /// <summary>
    /// A GoodsUid of 0 creates a listing; any other value amends that open listing. For an
    /// amendment, the listing's escrowed count is added back to the guild's stock before the new
    /// count is taken out. Example: a stock of 30 and a listing of 20 amended to 40 gives have =
    /// 50, so the stock becomes 10.
    /// </summary>
    async Task SellAsync(GameSession s, Romsg.TerritoryWarsEscortGuildSellReq req)
    {
        var guild = Own(s);
        var result = MarketPermission(guild, RoleId(s));
        bool isNew = req.GoodsUid == 0;
        long id = req.GoodsUid;
        // The gate is still entered when result is already non-zero, but every ledger step below
        // is skipped.
        if (result == 0 && !Trading) result = 28;
        // Listings need at least 10 units, a unit price from 5 to 100 inclusive and a message of
        // at most 100 characters; any miss gives 82.
        if (result == 0 && (req.SellingNum < 10 || req.UnitPrice is < 5 or > 100
                            || req.SellingMessage.Length > 100)) result = 82;
        using var reservation = await EnterGateAsync("escort/request", s);
        using var staged = StageLedger();
        try
        {
            Listing? amend = null;
            if (result == 0 && !isNew)
                if (!ledger.Listings.TryGetValue(id, out amend) || amend.Seller != guild!.Id || amend.State != 0)
                    result = 82;
            // With no guild the lookup uses key 0; result is already non-zero then, so this sum is
            // never used.
            long have = ledger.Goods.GetValueOrDefault(guild?.Id ?? 0) + (amend?.Count ?? 0);
            // Result 154 means the stock plus any amended escrow can't cover the requested count.
            if (result == 0 && have < req.SellingNum) result = 154;
            if (result == 0)
            {
                var plan = _accounts.NewTransaction();
                // A new id is drawn only after every check has passed, so failed requests don't
                // use up ids.
                if (isNew) id = ledger.NextGoodsId++;
                ledger.Goods[guild!.Id] = have - req.SellingNum;
                // An amendment overwrites the dictionary entry with a new Listing object rather
                // than editing the old one.
                ledger.Listings[id] = new Listing
                {
                    Id = id, Seller = guild.Id, Count = req.SellingNum,
                    Price = req.UnitPrice, Message = req.SellingMessage,
                    Time = _clock.Now, State = 0
                };
                // The amend key includes the old count, the new count and the current time, so
                // each amendment of the same listing commits under its own key.
                await CommitAsync(plan, "listing", isNew ? $"escort-list:{Epoch}:{id}:open"
                    : $"escort-list:{Epoch}:{id}:amend:{amend!.Count}:{req.SellingNum}:{_clock.Now}", s);
            }
        }
        finally
        {
            staged.Dispose();
            _gate.Release();
            reservation?.Dispose();
        }
        // IsNew is true only when a listing was actually created.
        await s.SendGameAsync(Sell, new Romsg.TerritoryWarsEscortGuildSellRes
        {
            GoodsUid = id,
            Result = result,
            IsNew = isNew && result == 0
        });
    }

    /// <summary>
    /// Withdraws the caller's own open listing. Its escrowed count goes back to the guild's stock,
    /// its state becomes 2 and its pending applications are dropped, all in one commit.
    /// </summary>
    async Task TakeDownAsync(GameSession s, Romsg.TerritoryWarsEscortGuildTakeDownReq req)
    {
        var guild = Own(s);
        var result = MarketPermission(guild, RoleId(s));
        // Taking down a listing is gated by the same trading window.
        if (result == 0 && !Trading) result = 28;
        using var reservation = await EnterGateAsync("escort/request", s);
        using var staged = StageLedger();
        try
        {
            if (result == 0 && (!ledger.Listings.TryGetValue(req.GoodsUid, out var l) || l.Seller != guild!.Id
                                || l.State != 0)) result = 82;
            if (result == 0)
            {
                l = ledger.Listings[req.GoodsUid];
                var plan = _accounts.NewTransaction();
                // On overflow, checked throws instead of wrapping. The exception leaves after the
                // finally block, and no response is sent.
                ledger.Goods[guild!.Id] = checked(ledger.Goods.GetValueOrDefault(guild.Id) + l.Count);
                // The states used in this file are 0 for open, 1 for traded and 2 for taken down.
                l.State = 2;
                l.Applications.Clear();
                l.Time = _clock.Now;
                await CommitAsync(plan, "listing-takedown", $"escort-list:{Epoch}:{req.GoodsUid}:take-down", s);
            }
        }
        finally
        {
            staged.Dispose();
            _gate.Release();
            reservation?.Dispose();
        }
        await s.SendGameAsync(TakeDown, new Romsg.TerritoryWarsEscortGuildTakeDownRes
        {
            GoodsUid = req.GoodsUid,
            Result = result
        });
    }

    /// <summary>
    /// Records the caller's application on another guild's open listing. No goods or money move
    /// until the seller accepts in OperateAsync.
    /// </summary>
    async Task BuyAsync(GameSession s, Romsg.TerritoryWarsEscortGuildBuyReq req)
    {
        var guild = Own(s);
        var result = MarketPermission(guild, RoleId(s));
        if (result == 0 && !Trading) result = 28;
        if (result == 0 && req.Message.Length > 100) result = 82;
        long seller = 0;
        using var reservation = await EnterGateAsync("escort/request", s);
        using var staged = StageLedger();
        try
        {
            // Fails with 82 if the listing is missing or not open, if it belongs to the caller's
            // guild, or if that guild already has an application on it.
            if (result == 0 && (!ledger.Listings.TryGetValue(req.GoodsUid, out var l) || l.State != 0
                                || l.Seller == guild!.Id || l.Applications.ContainsKey(guild.Id)))
                result = 82;
            if (result == 0)
            {
                l = ledger.Listings[req.GoodsUid];
                seller = l.Seller; // the seller guild's online members get the NTF
                var plan = _accounts.NewTransaction();
                l.Applications[guild!.Id] = new Application { Guild = guild.Id, Time = _clock.Now, Message = req.Message };
                await CommitAsync(plan, "application", null, s);
            }
        }
        finally
        {
            staged.Dispose();
            _gate.Release();
            reservation?.Dispose();
        }
        await s.SendGameAsync(Buy, new Romsg.TerritoryWarsEscortGuildBuyRes
        {
            GoodsUid = req.GoodsUid,
            Result = result
        });
        // The seller is notified only after the buyer's response, and only on success.
        if (result == 0) await NotifySellerAsync(seller);
    }

    /// <summary>
    /// Sends the pending-application flag to every session whose guild id matches, through
    /// RoleFanout.EachAsync.
    /// </summary>
    async Task NotifySellerAsync(long guildId) => await RoleFanout.EachAsync(
        _sessions.All().Where(other => other.Guild?.GuildId == guildId), target =>
            target.SendGameAsync(ToOperateNtf, new Romsg.TerritoryWarsEscortToOperateApplyNtf
            {
                HasUnProcessedApply = true
            }));

    /// <summary>
    /// The seller accepts or rejects one application. The gate also covers the target guild,
    /// because an accepted trade changes both guilds' money.
    /// </summary>
    async Task OperateAsync(GameSession s, Romsg.TerritoryWarsEscortOperateApplyReq req)
    {
        var seller = Own(s);
        var result = MarketPermission(seller, RoleId(s));
        if (result == 0 && !Trading) result = 28;
        using var reservation = await EnterGateAsync("escort/request", s,
            additionalGuilds: [req.TargetGuildId]);
        using var staged = StageLedger();
        try
        {
            // Owner, permission and window are checked again inside the gate, since they may have
            // changed while waiting.
            seller = Own(s);
            result = MarketPermission(seller, RoleId(s));
            if (result == 0 && !Trading) result = 28;
            if (result == 0 && (!ledger.Listings.TryGetValue(req.GoodsUid, out var l) || l.State != 0
                                || l.Seller != seller.Id || !l.Applications.ContainsKey(req.TargetGuildId)))
                result = 82;
            // The buyer guild is loaded only for an accept; result 464 means it no longer exists.
            var buyer = result == 0 && req.IsAccept ? _guilds.Get(req.TargetGuildId) : null;
            if (result == 0 && req.IsAccept && buyer is null) result = 464;
            long cost = 0;
            if (result == 0 && req.IsAccept)
            {
                // Example: 50 units at 20 each gives a cost of 1000. If the product overflows a
                // long, the result is 82.
                try { cost = checked((long)ledger.Listings[req.GoodsUid].Count * ledger.Listings[req.GoodsUid].Price); }
                catch (OverflowException) { result = 82; }
                // Result 484 means the buyer's balance is below the cost.
                if (result == 0 && buyer!.Money < cost) result = 484;
            }
            if (result == 0)
            {
                l = ledger.Listings[req.GoodsUid];
                var plan = _accounts.NewTransaction();
                // The application is removed in both branches, so each one can be handled only
                // once.
                l.Applications.Remove(req.TargetGuildId);
                if (req.IsAccept)
                {
                    // These balances are kept so the catch block can restore them if any later
                    // step throws.
                    long buyerMoney = buyer!.Money, sellerMoney = seller!.Money;
                    try
                    {
                        // Pay (checked so an overflow can't mint), move the goods
                        // to the buyer and persist both guild rows in one commit;
                        // any fault restores both balances and the ledger.
                        buyer.Money -= cost;
                        seller.Money = checked(seller.Money + cost);
                        // The goods go into the buyer's stock, where they count as normal stock
                        // for that guild's own listings.
                        ledger.Goods[buyer.Id] = checked(ledger.Goods.GetValueOrDefault(buyer.Id) + l.Count);
                        l.Buyer = buyer.Id;
                        l.State = 1;
                        l.Applications.Clear();
                        _guilds.EnlistSave(buyer, plan, "Escort trade guild vanished");
                        _guilds.EnlistSave(seller, plan, "Escort trade guild vanished");
                        l.Time = _clock.Now;
                        // The two economy entries net to zero: the buyer pays -cost and the seller
                        // receives +cost.
                        var asset = new EconomyAsset(EconomyAssetKind.GuildResource, 1, "");
                        await CommitAsync(plan, "trade", $"escort-list:{Epoch}:{l.Id}:trade:{buyer.Id}", s,
                        [
                            new(new EconomyOwner(EconomyOwnerKind.Guild, buyer.Id.ToString(CultureInfo.InvariantCulture)),
                                asset, -cost),
                            new(new EconomyOwner(EconomyOwnerKind.Guild, seller.Id.ToString(CultureInfo.InvariantCulture)),
                                asset, cost)
                        ]);
                    }
                    catch
                    {
                        buyer.Money = buyerMoney;
                        seller.Money = sellerMoney;
                        // After the balances are reset, the ledger is restored as well, and the
                        // exception is rethrown without a response.
                        RestoreCommittedLedger();
                        throw;
                    }
                }
                else
                {
                    // A rejected guild is recorded in Rejected while the listing stays open.
                    l.Rejected.Add(req.TargetGuildId);
                    l.Time = _clock.Now;
                    await CommitAsync(plan, "application-reject", null, s);
                }
            }
        }
        finally
        {
            staged.Dispose();
            _gate.Release();
            reservation?.Dispose();
        }
        await s.SendGameAsync(Operate, new Romsg.TerritoryWarsEscortOperateApplyRes
        {
            GoodsUid = req.GoodsUid,
            TargetGuildId = req.TargetGuildId,
            IsAccept = req.IsAccept,
            Result = result
        });
        // Both guilds' resources are refreshed only after an accepted trade has committed.
        if (result == 0 && req.IsAccept)
        {
            await _guildService.RefreshResourceAsync(seller!.Id);
            await _guildService.RefreshResourceAsync(req.TargetGuildId);
        }
    }

    // Reconcile source between two ledger snapshots: season move, new stock
    // days and closes recorded as typed markers.
    string EscortReconcileSource(Ledger before, Ledger after)
    {
        // Each snapshot's epoch comes from its own season start, play book and cycle, so a season
        // move shows up as two different epochs.
        string oldEpoch = TerritoryWarsClock.EpochOf(before.SeasonStart, before.PlayBook, before.Cycle);
        string newEpoch = TerritoryWarsClock.EpochOf(after.SeasonStart, after.PlayBook, after.Cycle);
        var parts = new List<string>();
        if (oldEpoch != newEpoch) parts.Add("season:" + oldEpoch + ">" + newEpoch);
        // A stock marker is added for each day a guild has in the new snapshot but not in the old
        // one.
        foreach (var (guild, days) in after.StockRounds)
            foreach (int day in days.Where(r => !before.StockRounds.TryGetValue(guild, out var known) || !known.Contains(r)))
                parts.Add($"stock:{newEpoch}:{day}:{guild}");
        // A listing that was open before counts as closed if it is now missing or in any other
        // state.
        foreach (var (i, l) in before.Listings.Where(p => p.Value.State == 0))
            if (!after.Listings.TryGetValue(i, out var later) || later.State != 0)
                parts.Add($"listing-close:{oldEpoch}:{i}");
        foreach (var car in before.Carts.Keys.Except(after.Carts.Keys))
            parts.Add($"cart-close:{oldEpoch}:{car}");
        // Cargo that was unpicked counts as expired if it is now missing or picked.
        foreach (var (car, _) in before.Cargo.Where(p => !p.Value.Picked))
            if (!after.Cargo.TryGetValue(car, out var remaining) || remaining.Picked)
                parts.Add($"cargo-expire:{oldEpoch}:{car}");
        // With no changes, the key depends only on the epoch.
        if (parts.Count == 0) return "escort-reconcile-state:" + newEpoch;
        // Sorting with the ordinal comparer makes the hash independent of dictionary order.
        // Example: "stock:…" and "listing-close:…" always join as "listing-close:…|stock:…" before
        // SHA-256.
        byte[] data = Encoding.UTF8.GetBytes(string.Join("|", parts.Order(StringComparer.Ordinal)));
        return "escort-reconcile:" + Convert.ToHexString(SHA256.HashData(data));
    }

    // Every escort-held exact-1 resource; picked cargo is outside escort custody.
    static Dictionary<(EconomyOwner, EconomyAsset, string), long> EscortHoldings(Ledger source)
    {
        // Totals are keyed by owner, asset and location string, so equal keys add up.
        var result = new Dictionary<(EconomyOwner, EconomyAsset, string), long>();
        static EconomyOwner Guild(long id) => new(EconomyOwnerKind.Guild, id.ToString(CultureInfo.InvariantCulture));
        void Add(EconomyOwner owner, EconomyAsset asset, string location, long count)
        {
            // A negative count throws, and a zero count is skipped, so no key ever holds zero or
            // less.
            if (count < 0) throw new InvalidOperationException("Negative escort holding.");
            if (count == 0) return;
            var key = (owner, asset, location);
            result[key] = checked(result.GetValueOrDefault(key) + count);
        }
        void AddGoods(string epoch, string prefix, Dictionary<long, long> goods,
            Dictionary<long, Listing> listings)
        {
            // The goods unit is tagged with the epoch, so active and archived goods are separate
            // assets.
            var unit = new EconomyAsset(EconomyAssetKind.EventResource, 1, epoch);
            foreach (var (guild, count) in goods)
                Add(Guild(guild), unit, prefix + "/goods/" + guild.ToString(CultureInfo.InvariantCulture), count);
            foreach (var (id, l) in listings)
                if (l.State == 0)
                    Add(Guild(l.Seller), unit, prefix + "/listing/" + id.ToString(CultureInfo.InvariantCulture), l.Count);
        }
        string epoch = TerritoryWarsClock.EpochOf(source.SeasonStart, source.PlayBook, source.Cycle);
        AddGoods(epoch, "active", source.Goods, source.Listings);
        // Each archive is counted under its own epoch and an "archive/<epoch>" location prefix.
        foreach (var (archiveEpoch, archive) in source.Archives)
            AddGoods(archiveEpoch, "archive/" + archiveEpoch, archive.Goods, archive.Listings);
        // Carts are always counted in the current epoch's unit.
        foreach (var (car, cart) in source.Carts)
            Add(Guild(cart.Guild), new EconomyAsset(EconomyAssetKind.EventResource, 1, epoch),
                "cart/" + car.ToString(CultureInfo.InvariantCulture), cart.Count);
        foreach (var (car, cargo) in source.Cargo)
            if (!cargo.Picked)
                // Unpicked cargo is held in escrow at its own unique location.
                Add(new EconomyOwner(EconomyOwnerKind.Escrow, "escort-cargo:" +
                    car.ToString(CultureInfo.InvariantCulture)), new(EconomyAssetKind.Item, 1_258_002, ""), "cargo/" +
                    car.ToString(CultureInfo.InvariantCulture), 1);
        return result;
    }
}
