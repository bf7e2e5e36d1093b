/*
 * Serves the guild black-market requests through one dispatch: own booths, other guilds' stacks
 * grouped by price, listing, unlisting, buying, sale and purchase records, and stall updates. Each
 * case builds a result code in which a nonzero gate wins, then its own checks apply in order.
 * Shared market, guild and seller state changes only when the code is still zero. Changes are
 * saved with an economy intent through SaveMarketAsync, and notices collects resource captures and
 * seller notifications. The response is returned as a deferred send instead of being sent here.
 */
using System.Buffers;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Economy;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>
    /// Returns a closure that sends the response, so the caller chooses when it goes out; ids not
    /// handled below return null. When a save fails, the in-memory changes have already been made
    /// and the reply carries 464.
    /// </summary>
    private async Task<Func<Task>?> MarketCoreAsync(
        GameSession s,
        uint id,
        ReadOnlyMemory<byte> body,
        GuildStore.MarketState market,
        GuildStore.State guild,
        long now,
        Ownership.OwnerNotices notices)
    {
        // The gate flag is true only for the booth, list, buy and update ids; the other ids call
        // MarketGate with false.
        var gate = MarketGate(s, guild, id is MarketBooth or MarketList or MarketBuy or MarketUpdate);
        switch (id)
        {
            case MarketBooth:
                // With no guild the booth list is empty, so the result is 464 unless the gate
                // already set a code.
                var ownStalls = guild == null
                    ? Array.Empty<GuildStore.MarketStall>()
                    : [.. market.Stalls.Where(x => x.GuildId == guild.Id)];
                var boothRsp = new GetBlackMarketBoothRsp
                {
                    Result = gate != 0 ? gate : ownStalls.Length == 0 ? 464 : 0,
                    RecentAvgPrice = market.RecentAvgPrice
                };
                boothRsp.Booths.AddRange(ownStalls.Select(x =>
                    new BlackMarketBoothInfo { StallUniqueId = x.Id, UnitPrice = x.UnitPrice, TotalCount = x.TotalCount, RemainCount = x.RemainCount, DisplayAvailableTimeMs = x.AvailableMs, ExpireTimeMs = x.ExpiresMs }));
                boothRsp.PriceHistory.AddRange(market.PriceHistory.Select(x => new BlackMarketPriceHistoryInfo { AvgPrice = x.Average, DateHour = x.DateHour }));
                return () => s.SendGameAsync(MarketBooth, boothRsp);

            case MarketItems:
                // With no guild, guild?.Id is null and the inequality holds for every stall, so
                // all stalls are shown. Stalls at the same price merge into one stack; for
                // example, two stalls at 50 with 20 and 30 left and one at 40 give stacks 40 and
                // then 50 with 50 left. No time or expiry filter is applied here.
                var groups = market.Stalls.Where(x => x.GuildId != guild?.Id).GroupBy(x => x.UnitPrice).OrderBy(x => x.Key).ToArray();
                var itemsRsp = new GetBlackMarketItemsRsp
                {
                    Result = gate != 0 ? gate : groups.Length == 0 ? 464 : 0,
                    RecentAvgPrice = market.RecentAvgPrice
                };
                itemsRsp.Items.AddRange(groups.Select(x => new BlackMarketBigStack { UnitPrice = x.Key, TotalRemainCount = x.Sum(y => y.RemainCount) }));
                itemsRsp.PriceHistory.AddRange(market.PriceHistory.Select(x => new BlackMarketPriceHistoryInfo { AvgPrice = x.Average, DateHour = x.DateHour }));
                return () => s.SendGameAsync(MarketItems, itemsRsp);

            case MarketList:
                var req = ListOnBlackMarketReq.Parser.ParseFrom(body.Span);
                var code = gate != 0 ? gate : CheckMarketPrice(req.UnitPrice, market);
                var step = MarketParam("BlackMarketSellStep", 10);
                // Count must be a positive multiple of the sell step; with step 10, a count of 25
                // gives 82, and a step of zero or less rejects every listing.
                if (code == 0 && (step <= 0 || req.Count <= 0 || req.Count % step != 0)) code = 82;
                if (code == 0 && market.Stalls.Count(x => x.GuildId == guild!.Id) >= MarketParam("BlackMarketStallCount", 6)) code = 453;
                // A guild that has never listed reads 0 from LastListedMs. With a 1-second
                // cooldown, a last listing at 5000 and now 5500, 6000 > 5500 gives 161.
                if (code == 0 && market.LastListedMs.GetValueOrDefault(guild!.Id) + MarketParam("BlackMarketListCooldownSec", 1) * 1000 > MarketNowMs()) code = 161;
                if (code == 0 && guild!.Materials < req.Count) code = 154;
                if (code == 0)
                {
                    var t = MarketNowMs();
                    // Only the first entry of the delay range is used, in seconds. With 300, the
                    // stall shows as available 300000 ms after creation.
                    var delays = MarketArray("BlackMarketDelayRangeSec", 300, 600);
                    var minDelay = delays.Length == 0 ? 300 : Math.Max(0L, delays[0]);
                    // Materials leave the guild at listing time and are held by the stall until
                    // sold, unlisted or reduced.
                    guild!.Materials -= req.Count;
                    market.Stalls.Add(new GuildStore.MarketStall
                    {
                        Id = $"stall-{++market.NextId}",
                        GuildId = guild.Id,
                        SellerRoleId = s.Role.Id,
                        UnitPrice = req.UnitPrice,
                        TotalCount = req.Count,
                        RemainCount = req.Count,
                        CreatedMs = t,
                        AvailableMs = t + minDelay * 1000,
                        ExpiresMs = t + MarketParam("BlackMarketItemValidSec", 86400) * 1000
                    });
                    market.LastListedMs[guild.Id] = t;
                    // The market and the listing guild are saved together with the "list" economy
                    // intent.
                    if (!await _store.SaveMarketAsync(market, new GuildStore.State[] { guild }, MarketEconomy(s, "list", req)))
                    {
                        code = 464;
                    }
                    else
                    {
                        CaptureMarketResources(notices, guild);
                    }
                }
                var listResponse = new ListOnBlackMarketRsp { Result = code };
                return () => s.SendGameAsync(MarketList, listResponse);

            case MarketUnlist:
                var unlistReq = UnlistFromBlackMarketReq.Parser.ParseFrom(body.Span);
                // The stall must belong to the caller's guild; a missing or foreign stall id gives
                // 82.
                var stall = market.Stalls.FirstOrDefault(x => x.Id == unlistReq.StallUniqueId && x.GuildId == guild!.Id);
                code = gate != 0 ? gate : stall == null ? 82 : 0;
                var cap = Setting("GuildMaterialsMax", 1000000)[0];
                // Without Confirm, an unlist that would push materials past the cap is refused.
                // With cap 1000000, 999990 held and 20 left in the stall, 999990 > 999980 gives
                // 82.
                if (code == 0 && !unlistReq.Confirm && guild!.Materials > cap - stall!.RemainCount) code = 82;
                if (code == 0)
                {
                    var before = guild!.Materials;
                    // With Confirm, the returned amount is clamped to the cap.
                    guild.Materials = Math.Min(cap, guild.Materials + stall!.RemainCount);
                    EscrowEconomyIntent unlist = MarketEconomy(s, "unlist", new { req = unlistReq, cap, before, returned = stall.RemainCount, after = guild.Materials });
                    // The clamped-off amount is recorded as discarded: 999990 + 20 - 1000000 = 10
                    // in the example above.
                    MarketDiscard(unlist, checked(before + stall.RemainCount - guild.Materials));
                    market.Stalls.Remove(stall);
                    if (!await _store.SaveMarketAsync(market, new GuildStore.State[] { guild }, unlist)) code = 464;
                    else
                    {
                        CaptureMarketResources(notices, guild);
                    }
                }
                var unlistResponse = new UnlistFromBlackMarketRsp { Result = code };
                return () => s.SendGameAsync(MarketUnlist, unlistResponse);

            case MarketBuy:
                var buyReq = BuyBlackMarketItemReq.Parser.ParseFrom(body.Span);
                code = gate != 0 ? gate : buyReq.UnitPrice <= 0 || buyReq.BuyCount <= 0 ? 82 : 0;
                // Only other guilds' stalls at exactly the requested price qualify, with stock
                // left, past their display time and not yet expired. They are filled oldest first,
                // and ordinal id order breaks ties.
                var available = market.Stalls.Where(x => x.GuildId != guild!.Id && x.UnitPrice == buyReq.UnitPrice && x.RemainCount > 0 && x.AvailableMs <= MarketNowMs() && x.ExpiresMs > MarketNowMs()).OrderBy(x => x.CreatedMs).ThenBy(x => x.Id, StringComparer.Ordinal).ToArray();
                // Stock is summed as decimal so many large stalls cannot overflow the check.
                if (code == 0 && available.Sum(x => (decimal)x.RemainCount) < buyReq.BuyCount) code = 154;
                long total = 0;
                if (code == 0)
                {
                    // An overflowing price times count is reported as 82 instead of throwing.
                    try { total = checked(buyReq.UnitPrice * buyReq.BuyCount); }
                    catch (OverflowException) { code = 82; }
                }
                if (code == 0 && guild!.Money < total) code = 484;
                var materialMax = Setting("GuildMaterialsMax", 1000000)[0];
                // Without Confirm, the same cap rule as unlisting applies to the incoming
                // materials.
                if (code == 0 && !buyReq.Confirm && guild!.Materials > materialMax - buyReq.BuyCount) code = 82;
                if (code == 0)
                {
                    // The first pass loads each seller guild that the fill will touch, so a
                    // missing seller (464) stops the purchase before anything is changed.
                    var sellers = new Dictionary<long, GuildStore.State>();
                    var remaining = buyReq.BuyCount;
                    foreach (var x in available)
                    {
                        if (remaining == 0) break;
                        if (!sellers.ContainsKey(x.GuildId))
                        {
                            var seller = _store.Get(x.GuildId);
                            if (seller == null) { code = 464; break; }
                            sellers.Add(x.GuildId, seller);
                        }
                        remaining -= Math.Min(remaining, x.RemainCount);
                    }
                    if (code == 0)
                    {
                        // The second pass runs the fill without applying it, to reject the
                        // purchase if any seller's credit would go past long.MaxValue. The fee
                        // rate is in units of 1/10000: the default 250 on 30 units at 100 gives
                        // gross 3000, fee 75 and a credit of 2925.
                        var earnings = new Dictionary<long, decimal>();
                        var todo = buyReq.BuyCount;
                        foreach (var x in available)
                        {
                            if (todo == 0) break;
                            var take = Math.Min(todo, x.RemainCount);
                            var gross = take * (decimal)buyReq.UnitPrice;
                            var fee = decimal.Truncate(gross * MarketParam("BlackMarketFeeRate", 250) / 10000m);
                            earnings[x.GuildId] = earnings.GetValueOrDefault(x.GuildId) + gross - fee;
                            todo -= take;
                        }
                        if (earnings.Any(x => x.Value < 0 || x.Value > long.MaxValue - sellers[x.Key].Money)) code = 82;
                    }
                    if (code == 0)
                    {
                        var left = buyReq.BuyCount;
                        var time = MarketNowMs();
                        long totalFee = 0;
                        var materialBefore = guild!.Materials;
                        // The fill is applied in the same order with the same take amounts as the
                        // dry run. The long cast truncates the fee the same way decimal.Truncate
                        // did for nonnegative values.
                        foreach (var x in available)
                        {
                            if (left == 0) break;
                            var take = Math.Min(left, x.RemainCount);
                            var gross = checked(take * buyReq.UnitPrice);
                            var fee = (long)((decimal)gross * MarketParam("BlackMarketFeeRate", 250) / 10000m);
                            totalFee = checked(totalFee + fee);
                            var seller = sellers[x.GuildId];
                            seller.Money = checked(seller.Money + gross - fee);
                            x.RemainCount -= take; left -= take;
                            // One trade record is written per stall touched, so a purchase spread
                            // over three stalls leaves three orders.
                            market.Trades.Add(new GuildStore.MarketTrade { Id = $"order-{++market.NextId}", SellerGuildId = seller.Id, BuyerGuildId = guild!.Id, UnitPrice = buyReq.UnitPrice, Count = take, Fee = fee, TimeMs = time });
                        }
                        // Stalls that are fully sold are removed.
                        market.Stalls.RemoveAll(x => x.RemainCount == 0);
                        guild!.Money -= total;
                        Journal(guild, EvPurchase, new[] { s.Role.Id }, Str(s.Role.Name), Int(total), Int(buyReq.BuyCount), Int(GuildMaterialItem));
                        // Purchased materials are clamped to the cap, and the excess is logged as
                        // a discard below.
                        guild.Materials = (long)Math.Min((decimal)materialMax, (decimal)guild.Materials + buyReq.BuyCount);
                        market.RecentPrices.Add(buyReq.UnitPrice);
                        // The recent average covers the last sample purchases, one entry per
                        // purchase and not weighted by count. Buys at 100 and 120 give 110.
                        var sample = (int)Math.Clamp(MarketParam("BlackMarketRecentAvgSample", 10), 1, 1000);
                        while (market.RecentPrices.Count > sample) market.RecentPrices.RemoveAt(0);
                        market.RecentAvgPrice = (long)(market.RecentPrices.Sum(x => (decimal)x) / market.RecentPrices.Count);
                        // Hour buckets are whole hours since epoch milliseconds. A purchase in the
                        // same hour overwrites the last bucket, otherwise a new one is appended,
                        // and only the newest 168 are kept.
                        var hour = (int)(time / 3600000);
                        if (market.PriceHistory.LastOrDefault()?.DateHour == hour) market.PriceHistory[^1].Average = market.RecentAvgPrice;
                        else market.PriceHistory.Add(new GuildStore.MarketPrice { Average = market.RecentAvgPrice, DateHour = hour });
                        if (market.PriceHistory.Count > 168) market.PriceHistory.RemoveRange(0, market.PriceHistory.Count - 168);
                        EscrowEconomyIntent buy = MarketEconomy(s, "buy", new { req = buyReq, materialMax, before = materialBefore, after = guild.Materials, total, fee = totalFee, sellers = sellers.Keys.Order().ToArray() });
                        // Fees leave the economy as a guild-resource sink.
                        if (totalFee > 0) buy.Sink(new EconomyAsset(EconomyAssetKind.GuildResource, 1, ""), totalFee, EconomyReason.GuildMarketFee);
                        MarketDiscard(buy, checked(materialBefore + buyReq.BuyCount - guild.Materials));
                        // The buyer and every touched seller are saved in one call.
                        if (!await _store.SaveMarketAsync(market, new[] { guild }.Concat(sellers.Values).ToArray(), buy)) code = 464;
                        else
                        {
                            CaptureMarketResources(notices, [guild, .. sellers.Values]);
                            // Each online member of each seller guild gets a sell-record notice,
                            // queued on notices instead of sent here.
                            foreach (var seller in sellers.Values)
                                foreach (var member in seller.Members.Values)
                                    if (Online(member.RoleId) is { } peer)
                                    {
                                        var packet = new BlackMarketSellRecordNtf();
                                        notices.Add(peer, () => peer.SendGameAsync(MarketRecordNotice, packet));
                                    }
                        }
                    }
                }
                var buyResponse = new BuyBlackMarketItemRsp { Result = code };
                return () => s.SendGameAsync(MarketBuy, buyResponse);

            case MarketSellRecords:
                // Records are newest first. The response is filled before the records are marked
                // read, so IsRead shows the state before this request.
                var records = market.Trades.Where(x => x.SellerGuildId == (guild?.Id ?? -1)).OrderByDescending(x => x.TimeMs).ToArray();
                var sellRecordsRsp = new GetBlackMarketSellRecordsRsp { Result = gate != 0 ? gate : records.Length == 0 ? 464 : 0 };
                sellRecordsRsp.Records.AddRange(records.Select(x => new BlackMarketSellRecordInfo { OrderId = x.Id, UnitPrice = x.UnitPrice, Count = x.Count, Fee = x.Fee, CounterpartGuildId = x.BuyerGuildId, TradeTimeMs = x.TimeMs, IsRead = x.Read }));
                if (gate == 0 && records.Length != 0)
                {
                    foreach (var item in records) item.Read = true;
                    // The save's result is not checked, and the response code stays as computed
                    // above.
                    await _store.SaveMarketAsync(market, [], MarketEconomy(s, "read-sales", new { guild!.Id }));
                }
                return () => s.SendGameAsync(MarketSellRecords, sellRecordsRsp);

            case MarketBuyRecords:
                var buys = market.Trades.Where(x => x.BuyerGuildId == (guild?.Id ?? -1)).OrderByDescending(x => x.TimeMs).ToArray();
                var buyRecordsRsp = new GetBlackMarketBuyRecordsRsp { Result = gate != 0 ? gate : buys.Length == 0 ? 464 : 0 };
                buyRecordsRsp.Records.AddRange(buys.Select(x => new BlackMarketBuyRecordInfo { OrderId = x.Id, UnitPrice = x.UnitPrice, Count = x.Count, TradeTimeMs = x.TimeMs }));
                return () => s.SendGameAsync(MarketBuyRecords, buyRecordsRsp);

            case MarketUpdate:
                var updateReq = UpdateBlackMarketBoothReq.Parser.ParseFrom(body.Span);
                // An update targets the guild's stall named by the stall id in the request.
                var booth = market.Stalls.FirstOrDefault(x => x.Id == updateReq.StallUniqueId && x.GuildId == (guild?.Id ?? -1));
                // The new price is checked only when the stall exists and belongs to the caller's
                // guild.
                code = gate != 0 ? gate : booth == null ? 82 : CheckMarketPrice(updateReq.UnitPrice, market);
                var updateStep = MarketParam("BlackMarketSellStep", 10);
                if (code == 0 && (updateReq.Count <= 0 || updateStep <= 0 || updateReq.Count % updateStep != 0)) code = 82;
                // A positive diff takes more materials into the stall and a negative one returns
                // them. With 30 left and a new count of 50, diff 20 is taken from the guild.
                var diff = booth == null ? 0 : updateReq.Count - booth.RemainCount;
                if (code == 0 && diff > 0 && guild!.Materials < diff) code = 154;
                var updateCap = Setting("GuildMaterialsMax", 1000000)[0];
                // With diff negative, cap + diff is the largest holding that still fits the
                // returned amount, as in unlisting.
                if (code == 0 && diff < 0 && !updateReq.Confirm && guild!.Materials > updateCap + diff) code = 82;
                if (code == 0)
                {
                    var before = guild!.Materials;
                    // Subtracting a negative diff adds the returned materials, clamped to the cap.
                    guild.Materials = diff > 0 ? guild.Materials - diff : Math.Min(updateCap, guild.Materials - diff);
                    booth!.UnitPrice = updateReq.UnitPrice;
                    // TotalCount moves by the same diff, so the units already sold stay equal to
                    // TotalCount minus RemainCount.
                    booth.TotalCount += diff;
                    booth.RemainCount = updateReq.Count;
                    EscrowEconomyIntent intent = MarketEconomy(s, "update", new { req = updateReq, cap = updateCap, before, diff, after = guild.Materials });
                    // The discard is the part cut by the cap. With before 999990, diff -20 and
                    // after 1000000, this gives 10.
                    MarketDiscard(intent, checked(before - diff - guild.Materials));
                    if (!await _store.SaveMarketAsync(market, new[] { guild }, intent)) code = 464;
                    else
                    {
                        CaptureMarketResources(notices, guild);
                    }
                }
                var updateResponse = new UpdateBlackMarketBoothRsp { Result = code };
                return () => s.SendGameAsync(MarketUpdate, updateResponse);
        }
        return null;
    }
}
