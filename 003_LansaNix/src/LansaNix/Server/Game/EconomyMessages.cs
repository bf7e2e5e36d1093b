/*
 * Connects economy-related client message ids to the shop, mail, auction, trade, stall and
 * timed-battle services. Map first tags id ranges through AdmitEconomic and AdmitRole, then
 * registers the trade and stall ranges as interceptors and every other id as a single handler.
 * Each single-id handler parses the raw body with its request type's parser and awaits one service
 * call, so a parse error is raised inside that handler. The services are supplied once through the
 * constructor and shared by all the registered lambdas.
 */
using System;
using System.Threading.Tasks;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Messaging;

namespace LansaNix.Server.Game;

/// <summary>
/// Implements IMessageModule; all its routing work happens when Map is called with a route table.
/// </summary>
public sealed class EconomyMessages : IMessageModule
{
    private readonly ShopService _shops;
    private readonly MailService _mail;
    private readonly AuctionService _auctions;
    private readonly TradeService _trade;
    private readonly StallsService _stalls;
    /// <summary>
    /// Checked before the shop for purchase id 82332, and the only service used for dungeon shop id
    /// 82334.
    /// </summary>
    private readonly TimedBattleService _timedBattles;

    public EconomyMessages(ShopService shops, MailService mail, AuctionService auctions, TradeService trade, StallsService stalls, TimedBattleService timedBattles)
    {
        _shops = shops; _mail = mail; _auctions = auctions; _trade = trade; _stalls = stalls;
        _timedBattles = timedBattles;
    }

    public void Map(MessageRoutes routes)
    {
        // These ranges match the ids routed below: 32601–32630 for trade, 33401–33418 for stalls
        // and 82000–82020 for auctions. Changing an id means updating both the admit predicate and
        // its route.
        routes.AdmitEconomic(id => id >= 32601 && id <= 32630);
        routes.AdmitEconomic(id => id >= 33401 && id <= 33418);
        routes.AdmitEconomic(id => id >= 82000 && id <= 82020);
        routes.AdmitEconomic(id => id == 31602);
        routes.AdmitEconomic(id => id == 82335 || id == 82336);
        // Role admission covers shop ids 82332 through 82340 plus 2005, so 82335 and 82336 pass
        // both the economic and the role predicates.
        routes.AdmitRole(id => id >= 82332 && id <= 82340);
        routes.AdmitRole(id => id == 2005);

        // All 30 trade ids go to one handler that is passed the id. When the session has no Role
        // or no Progress, the service is skipped and a completed false task is returned instead.
        routes.Intercept("trade", id => id >= 32601 && id <= 32630,
            (session, id, body) => session.Role != null && session.Progress != null ? _trade.HandleAsync(session, id, body) : Task.FromResult(false));

        // Uses the same Role and Progress guard as trade, for the 18 stall ids 33401–33418.
        routes.Intercept("stalls", id => id >= 33401 && id <= 33418,
            (session, id, body) => session.Role != null && session.Progress != null ? _stalls.HandleAsync(session, id, body) : Task.FromResult(false));

        routes.Map(82332, "shops", async (session, id, body) =>
        {
            // The body is parsed once, and the same request object is passed to both services.
            var request = BuyCommodityReq.Parser.ParseFrom(body.Span);
            // The timed-battle purchase is tried first, and the ordinary shop buy runs only when
            // TryBuyAsync returns false. This means one request never reaches both purchase paths.
            if (!await _timedBattles.TryBuyAsync(session, request))
                await _shops.BuyAsync(session, request);
        });
        routes.Map(82334, "shops", async (session, id, body) => await _timedBattles.GetDungeonShopAsync(session, GetDungeonShopReq.Parser.ParseFrom(body.Span)));
        routes.Map(2005, "shops", async (session, id, body) => await _shops.ExchangeCurrencyAsync(session, ItemExchangeReq.Parser.ParseFrom(body.Span)));
        routes.Map(82340, "shops", async (session, id, body) => await _shops.BatchBuyAsync(session, BatchBuyCommodityReq.Parser.ParseFrom(body.Span)));
        routes.Map(82333, "shops", async (session, id, body) => await _shops.CollectAsync(session, CommodityCollectReq.Parser.ParseFrom(body.Span)));
        routes.Map(82335, "shops", async (session, id, body) => await _shops.PresentAsync(session, CommodityPresentReq.Parser.ParseFrom(body.Span)));
        routes.Map(82336, "shops", async (session, id, body) => await _shops.PickAsync(session, CommodityPickReq.Parser.ParseFrom(body.Span)));
        routes.Map(82338, "shops", async (session, id, body) => await _shops.CommodityInfoAsync(session, CommodityGetInfoReq.Parser.ParseFrom(body.Span)));

        routes.Map(31602, "mail", async (session, id, body) => await _mail.ClaimAsync(session, ClaimMailReq.Parser.ParseFrom(body.Span)));

        routes.Map(82000, "auctions", async (session, id, body) => await _auctions.QueryAsync(session, QueryAuctionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82001, "auctions", async (session, id, body) => await _auctions.BidAsync(session, BiddingAuctionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82004, "auctions", async (session, id, body) => await _auctions.HistoryAsync(session, QueryHistoryAuctionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82005, "auctions", async (session, id, body) => await _auctions.SelfAsync(session, QuerySelfAuctionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82006, "auctions", async (session, id, body) => await _auctions.QueryBonusAsync(session, QueryAuctionBonusReq.Parser.ParseFrom(body.Span)));
        routes.Map(82007, "auctions", async (session, id, body) => await _auctions.GetBonusAsync(session, GetAuctionBonusReq.Parser.ParseFrom(body.Span)));
        routes.Map(82009, "auctions", async (session, id, body) => await _auctions.GetAsync(session, GetAuctionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82010, "auctions", async (session, id, body) => await _auctions.CancelAsync(session, CancelBiddingAuctionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82011, "auctions", async (session, id, body) => await _auctions.QuitAsync(session, QuitAuctionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82014, "auctions", async (session, id, body) => await _auctions.BatchBidAsync(session, BatchBiddingAuctionReq.Parser.ParseFrom(body.Span)));
        // ResumeAsync takes no request, so the body is not parsed for this id.
        routes.Map(82016, "auctions", async (session, id, body) => await _auctions.ResumeAsync(session));
        routes.Map(82017, "auctions", async (session, id, body) => await _auctions.PreStackAsync(session, PreAuctionItemStackQueryReq.Parser.ParseFrom(body.Span)));
        routes.Map(82018, "auctions", async (session, id, body) => await _auctions.BatchCancelAsync(session, BatchCancelBiddingAuctionReq.Parser.ParseFrom(body.Span)));
        routes.Map(82019, "auctions", async (session, id, body) => await _auctions.CountAsync(session, QueryAuctionCountReq.Parser.ParseFrom(body.Span)));
    }
}
