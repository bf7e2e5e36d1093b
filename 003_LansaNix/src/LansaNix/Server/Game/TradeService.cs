/*
 * Runs the player market. It decodes market requests by opcode and checks them against the item
 * and trade config tables. It then changes listings, sale history, preorders, wallets and mail
 * inside market.RunAsync actions, and each action's return value is the result code sent back to
 * the client. Every action resets the outputs it captures, because the market may run it more than
 * once. A listing can have a publicity window in which buyers may only preorder with prepaid
 * currency, followed by a normal sale period until expiry. TickMaintenanceAsync runs before every
 * handled request; it fills preorders when a publicity window ends, mails expired listings back to
 * their sellers and notifies online roles.
 */
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Per-role trade state lives on GameSession.Trade and in the role's "trade_info" blob, and market
/// rows are read and written through MarketTransaction collections; the only state this class keeps
/// itself is the maintenance throttle.
/// </summary>
public sealed class TradeService(
    GameData data,
    CharacterService character,
    FunctionService functions,
    RoleStore roles,
    SeasonService seasons,
    MarketStore market,
    SessionRegistry sessions,
    TimeProvider clock,
    ILogger<TradeService> log)
{
    /// <summary>
    /// One item stack offered for sale, stored in the Listings collection under its Sku. Every sale
    /// lowers Quantity and Item.Stack together, so both hold the count still for sale. A listing
    /// that reaches Quantity 0 is deleted or filtered out by Active. All times are Unix
    /// milliseconds.
    /// </summary>
    public sealed class Listing
    {
        public string Sku { get; set; } = "";
        public string Spu { get; set; } = "";
        public long SellerId { get; set; }
        public int Entry { get; set; }
        public int Currency { get; set; }
        public int Quantity { get; set; }
        public int UnitPrice { get; set; }
        public long SaleTimeMs { get; set; }
        /// <summary>
        /// Zero when the listing has no publicity window or maintenance has already ended it. While
        /// it is later than now, the listing shows only in publicity queries and can be preordered
        /// but not bought.
        /// </summary>
        public long PublicUntilMs { get; set; }
        /// <summary>
        /// Measured from the listing time, not from the end of publicity; once it passes,
        /// maintenance mails the remaining stack back to the seller.
        /// </summary>
        public long ExpiresAtMs { get; set; }
        /// <summary>
        /// Computed by SpecialTypeOf when the item is listed, and matched by the special-type
        /// filters of the queries.
        /// </summary>
        public int SpecialType { get; set; }
        public InvItem Item { get; set; } = new();
    }

    /// <summary>
    /// One completed fill, written to the History collection; a purchase that spans several
    /// listings produces one Sale per listing it touches. UnitPrice is the price actually paid, and
    /// Item is the stack delivered.
    /// </summary>
    public sealed class Sale
    {
        public string Id { get; set; } = "";
        public string Sku { get; set; } = "";
        public string Spu { get; set; } = "";
        public int Entry { get; set; }
        public long SellerId { get; set; }
        public long BuyerId { get; set; }
        public int Quantity { get; set; }
        public int UnitPrice { get; set; }
        public long TimeMs { get; set; }
        public InvItem Item { get; set; } = new();
    }

    /// <summary>
    /// A buyer's preorder on a listing that is still in publicity; the currency is taken when the
    /// row is created. Status 0 is pending. Maintenance sets 2 when some quantity was filled and 5
    /// when none was, delisting and expiry also set 5, and a buyer cancel sets 3.
    /// </summary>
    public sealed class PreorderRow
    {
        public string Id { get; set; } = "";
        public string Sku { get; set; } = "";
        public string Spu { get; set; } = "";
        public long BuyerId { get; set; }
        public int Entry { get; set; }
        public int Quantity { get; set; }
        public int Price { get; set; }
        public int Currency { get; set; }
        public long TimeMs { get; set; }
        /// <summary>
        /// Drawn from a counter that Reserve increments for each order; it decides fill order ahead
        /// of TimeMs and Id.
        /// </summary>
        public long Sequence { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Set by Refund; hidden rows no longer appear in Preorders and cannot be refunded again.
        /// </summary>
        public bool Hidden { get; set; }
        public InvItem Item { get; set; } = new();
    }

    /// <summary>
    /// Opcodes this service answers or pushes. HandleAsync dispatches on the request ones, while
    /// TradeSync and InQueue are only sent.
    /// </summary>
    public const uint TradeSync = 5033;
    public const uint QueryProduct = 32602;
    public const uint QueryInventory = 32603;
    public const uint FindPrice = 32604;
    public const uint BuyHistory = 32605;
    public const uint SaleHistory = 32606;
    public const uint OwnBooth = 32607;
    public const uint Credit = 32608;
    public const uint RecentPrice = 32609;
    public const uint Search = 32610;
    public const uint BuyTop = 32612;
    public const uint PutOn = 32613;
    public const uint UnlockSlot = 32614;
    public const uint PutOff = 32615;
    public const uint Follow = 32616;
    public const uint Refresh = 32617;
    public const uint QuerySkus = 32618;
    public const uint BuyNormal = 32619;
    public const uint Reprice = 32620;
    public const uint QueryAllInventory = 32621;
    public const uint Penalties = 32623;
    public const uint MultiQuery = 32625;
    public const uint Preorder = 32626;
    public const uint QueryPreorders = 32628;
    public const uint RefundPreorder = 32629;
    public const uint InQueue = 32622;

    /// <summary>
    /// Collection names passed to MarketTransaction for listings, completed sales and preorders.
    /// </summary>
    internal const string Listings = "trade_listing";
    internal const string History = "trade_history";
    internal const string Orders = "trade_preorder";
    /// <summary>
    /// Only reported as TaxRate in query pages; the fees actually charged come from ListingFee and
    /// MarketFee.
    /// </summary>
    private const int TaxBasisPoints = 900;
    /// <summary>
    /// Caps how many item ids or sub-queries one Inventory or Multi request evaluates; the rest are
    /// ignored.
    /// </summary>
    private const int MaxQueriesPerRequest = 1024;
    /// <summary>
    /// Throttle state for TickMaintenanceAsync: the market version recorded after the last
    /// successful pass, and the earliest pending listing deadline. _nextDueMs starts at 0, so the
    /// first call always runs a pass.
    /// </summary>
    private long _maintainedVersion = -1, _nextDueMs;

    private long NowMs => clock.GetUtcNow().ToUnixTimeMilliseconds();
    private static string NewId() => Guid.NewGuid().ToString("N");

    /// <summary>
    /// New record ids of one market call. The market runs the call's action more than once (staged to
    /// learn what it touches, then again under that reservation), and each run must name the same records.
    /// </summary>
    private sealed class NewIds
    {
        private readonly List<string> _drawn = [];
        private int _next;
        /// <summary>
        /// Called at the start of every run of the action, so the n-th Next of each run returns the
        /// same id.
        /// </summary>
        public void Rewind() => _next = 0;
        /// <summary>
        /// Draws a new GUID only when this run asks for more ids than any earlier run did.
        /// </summary>
        public string Next() { if (_next == _drawn.Count) _drawn.Add(NewId()); return _drawn[_next++]; }
    }

    /// <summary>
    /// Builds the eight mail parameter strings for a sale notice; slots that are not set stay
    /// empty. Slot 4 holds the amount passed in, which callers give as the gross paid amount, slot
    /// 6 gets the sale id only for the seller, and slot 7 formats the sale time in UTC.
    /// </summary>
    private string[] SaleMailParams(Sale sale, long amount, bool seller)
    {
        var parameters = new string[8];
        Array.Fill(parameters, "");
        parameters[0] = data.ItemName(sale.Entry);
        parameters[4] = amount.ToString(CultureInfo.InvariantCulture);
        if (seller) parameters[6] = sale.Id;
        parameters[7] = DateTimeOffset.FromUnixTimeMilliseconds(sale.TimeMs).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        return parameters;
    }

    public async Task LoginAsync(GameSession s)
    {
        // A missing or empty blob yields default state: credit from TradeCreditDefault (1000 when
        // absent), six stalls and a ratio of 1.
        var raw = roles.LoadTrade(s.Role.Id);
        var trade = raw is { Length: > 0 } ? DBUserTradeInfo.Parser.ParseFrom(raw) : new DBUserTradeInfo
        {
            LastRefreshTime = NowMs, LastClientRefreshTime = NowMs, CreditPoint = (int)Public("TradeCreditDefault", 1000), StallsNum = 6, CreditScoreRatio = 1
        };
        // State whose LastRefreshTime is 0 starts its refresh clock at login.
        if (trade.LastRefreshTime == 0) trade.LastRefreshTime = NowMs;
        s.Trade = trade;
        // Only a null blob is written back here; the client then receives a clone of the session
        // state.
        if (raw == null) roles.SaveTrade(s.Role.Id, trade.ToByteArray());
        await CharacterService.SyncAsync(s, TradeSync, trade.Clone(), null);
    }

    public async Task<bool> HandleAsync(GameSession s, uint id, ReadOnlyMemory<byte> body)
    {
        // Ids outside 32601–32630 are left to other handlers without running maintenance. Ids
        // inside the range run a maintenance tick first, even when they match no case and return
        // false.
        if (id is < 32601 or > 32630) return false;
        await TickAsync(s);
        // A malformed body throws from its protobuf parser before the handler is entered.
        var b = body.ToArray();
        switch (id)
        {
            case QueryProduct: await QueryProducts(s, SQueryProductByParamRequest.Parser.ParseFrom(b)); break;
            case QueryInventory: await Inventory(s, QueryItemInventoryInfoByItemIdRequest.Parser.ParseFrom(b)); break;
            case FindPrice: await Price(s, FindItemPriceRequest.Parser.ParseFrom(b)); break;
            case BuyHistory: await Buys(s, QueryBuyTradeInfoRequest.Parser.ParseFrom(b)); break;
            case SaleHistory: await Sales(s, CQuerySaleTradeInfoRequest.Parser.ParseFrom(b)); break;
            case OwnBooth: await Booth(s); break;
            case Credit: await CreditScore(s, CFindUserCreditScoreRequest.Parser.ParseFrom(b)); break;
            case RecentPrice: await Recent(s, CFindSpuRecentTransationPriceRequest.Parser.ParseFrom(b)); break;
            case Search: await SearchTop(s, CSearchTopPropsRequest.Parser.ParseFrom(b)); break;
            case BuyTop: await Buy(s, TradeBuyItemsReq.Parser.ParseFrom(b)); break;
            case PutOn: await List(s, TradePutOnItemReq.Parser.ParseFrom(b)); break;
            case UnlockSlot: await Unlock(s); break;
            case PutOff: await Delist(s, TradePutOffItemReq.Parser.ParseFrom(b)); break;
            case Follow: await Attention(s, TradeAttionReq.Parser.ParseFrom(b)); break;
            case Refresh: await RefreshMarket(s); break;
            case QuerySkus: await Skus(s, QueryProductBySkuIdReq.Parser.ParseFrom(b)); break;
            case BuyNormal: await Buy(s, TradeBuyNormalItemsReq.Parser.ParseFrom(b)); break;
            case Reprice: await ChangePrice(s, ChangeSkuPriceReq.Parser.ParseFrom(b)); break;
            case QueryAllInventory: await AllInventory(s, CQueryAllItemInventoryInfoByItemIdRequest.Parser.ParseFrom(b)); break;
            case Penalties: await PenaltyOrders(s, CQueryPenaltyOrdersRequest.Parser.ParseFrom(b)); break;
            case MultiQuery: await Multi(s, SQueryMultiProductByParamRequest.Parser.ParseFrom(b)); break;
            case Preorder: await Reserve(s, CPreTradeTopRequest.Parser.ParseFrom(b)); break;
            case QueryPreorders: await Preorders(s, CPreTradeTopQueryRequest.Parser.ParseFrom(b)); break;
            case RefundPreorder: await Refund(s, CRefundPreTradeTopRequest.Parser.ParseFrom(b)); break;
            default: return false;
        }
        return true;
    }

    /// <summary>
    /// Missing keys and non-numeric values give the fallback; fractional values are truncated by
    /// the cast.
    /// </summary>
    private long Public(string key, long fallback) => data.Table("PublicParamConfig").TryGetValue(key, out var v) ? (long)(GameData.Number(v) ?? fallback) : fallback;

    /// <summary>
    /// Returns the TradeConfig row only when _iTrade is 1 and both restriction arrays allow the
    /// current play book. An absent, non-array or empty array allows every play book, and so does
    /// an array that contains 0. Example: with seasons.PlayBook 3, _kGameSeason [1, 2] rejects the
    /// item, while [0] or [2, 3] accepts it.
    /// </summary>
    private JsonElement? Eligible(int entry)
    {
        var row = data.Row("TradeConfig", entry);
        if (row is not { } e || GameData.Int(e, "_iTrade") != 1) return null;
        foreach (var name in new[] { "_kGameSeason", "_kMultiverseArray" })
            if (e.TryGetProperty(name, out var values) && values.ValueKind == JsonValueKind.Array)
            {
                var ids = values.EnumerateArray().Select(v => (int)(GameData.Number(v) ?? 0)).ToArray();
                if (ids is { Length: > 0 } && !ids.Contains(0) && !ids.Contains(seasons.PlayBook)) return null;
            }
        return e;
    }

    /// <summary>
    /// Derives the allowed price band from _iBasePrice and the two _kStableRange numbers, which are
    /// read as tenths of the base price (10 when missing), capped by TradeLimitPrice. Example: base
    /// 1000 and range [8, 12] give min 800, max 1200, step 100 and the ladder 800, 900, 1000, 1100,
    /// 1200. With no range, min and max both equal the base.
    /// </summary>
    private (int Min, int Max, int Recommended, int[] Ladder) PriceRule(JsonElement row)
    {
        var basePrice = (int)Math.Max(1, GameData.Int(row, "_iBasePrice"));
        var cap = (int)Math.Min(int.MaxValue, Public("TradeLimitPrice", 999999999));
        var range = row.TryGetProperty("_kStableRange", out var r) && r.ValueKind == JsonValueKind.Array && r.GetArrayLength() >= 2 ? r : default;
        var low = range.ValueKind == JsonValueKind.Array ? GameData.Number(range[0]) ?? 10 : 10;
        var high = range.ValueKind == JsonValueKind.Array ? GameData.Number(range[1]) ?? 10 : 10;
        var min = Math.Clamp((int)Math.Ceiling(basePrice * low / 10), 1, cap);
        var max = Math.Clamp((int)Math.Floor(basePrice * high / 10), min, cap);
        // The step is a tenth of the base and at least 1. The ladder takes at most 21 steps up
        // from min, then adds the base price and max when they are missing, so it holds at most 23
        // sorted, distinct prices.
        var step = Math.Max(1, basePrice / 10);
        var ladder = Enumerable.Range(0, Math.Min(21, (max - min) / step + 1)).Select(n => min + n * step).Where(p => p <= max).ToList();
        if (!ladder.Contains(basePrice) && basePrice >= min && basePrice <= max) ladder.Add(basePrice);
        if (!ladder.Contains(max)) ladder.Add(max);
        // The recommended price is the base clamped into the band; for example, base 1000 with
        // range [11, 15] recommends 1100.
        return (min, max, Math.Clamp(basePrice, min, max), ladder.Distinct().Order().ToArray());
    }

    /// <summary>
    /// Both bounds are inclusive.
    /// </summary>
    private bool ValidPrice(JsonElement row, int price) => price >= PriceRule(row).Min && price <= PriceRule(row).Max;

    /// <summary>
    /// Maps the ItemConfig _iType and one attribute to the listing's special type. Types 5 and 7
    /// give 2 when attribute 3 equals 1, and 1 otherwise. Type 4 gives 4 when attribute 530 equals
    /// 1, and 3 otherwise. Every other type, and an item with no ItemConfig row, gives 0.
    /// </summary>
    private int SpecialTypeOf(InvItem item)
    {
        var type = data.Row("ItemConfig", item.Entry) is { } t ? GameData.Int(t, "_iType") : 0;
        return type switch
        {
            5 or 7 => item.Attrs?.GetValueOrDefault(3) == 1 ? 2 : 1,
            4 => item.Attrs?.GetValueOrDefault(530) == 1 ? 4 : 3,
            _ => 0
        };
    }

    /// <summary>
    /// Runs its checks in a fixed order and returns the code of the first failing check, or 0 if
    /// all pass; callers send this code to the client unchanged. The item must be in grid 0,
    /// unlocked, unbound, not reserved by TotemService and known to ItemConfig before the
    /// type-specific attribute rules apply.
    /// </summary>
    internal int TransactionItemError(GameSession s, InvItem item)
    {
        if (item.Grid != 0) return 660;
        if (item.IsLocked) return 3357;
        var now = clock.GetUtcNow().ToUnixTimeSeconds();
        // BindType 1 always blocks. BindType 2 blocks only while BindExpire, compared in Unix
        // seconds, is still in the future.
        if (item.BindType == 1 || item.BindType == 2 && item.BindExpire > now) return 734;
        if (item.Attrs?.GetValueOrDefault(10001) > 0) return 716;
        if (TotemService.IsReserved(s, item)) return 716;
        var row = data.Row("ItemConfig", item.Entry);
        if (row is not { } type) return 151;
        var kind = GameData.Int(type, "_iType");
        // When Attrs is null, the lifted comparisons are false, so these attribute rules pass and
        // the Count and All calls are never reached.
        if (kind == 4 && (item.Attrs?.GetValueOrDefault(501) > 0 || item.Attrs?.GetValueOrDefault(502) > 0)) return 718;
        if (kind == 8 && (item.Attrs?.GetValueOrDefault(1001) > 0 || item.Attrs?.GetValueOrDefault(1003) > 0)) return 719;
        // A type 5 item with attribute 3 set passes if it has at least two positive attributes
        // keyed 100–119 or at least one keyed 80–89; 735 is returned only when both counts fall
        // short.
        if (kind == 5 && item.Attrs?.GetValueOrDefault(3) > 0 && item.Attrs.Count(a => a.Key is >= 100 and <= 119 && a.Value > 0) < 2 && item.Attrs.Count(a => a.Key is >= 80 and <= 89 && a.Value > 0) < 1) return 735;
        // A type 7 item with attribute 3 set needs at least one positive attribute keyed 240–249.
        if (kind == 7 && item.Attrs?.GetValueOrDefault(3) > 0 && item.Attrs.All(a => a.Key is < 240 or > 249 || a.Value == 0)) return 716;
        return 0;
    }

    /// <summary>
    /// True when the listing's publicity state matches the requested flag. Example: a listing with
    /// PublicUntilMs 0 is visible only to non-publicity queries, and one whose window ends an hour
    /// from now only to publicity queries.
    /// </summary>
    private bool Visible(Listing row, bool publicity) => row.PublicUntilMs > NowMs == publicity;

    private static string Spu(int entry) => "spu-" + entry.ToString(CultureInfo.InvariantCulture);
    /// <summary>
    /// A non-numeric id becomes 0, which matches no listing and turns off the entry filter in
    /// FilterRows.
    /// </summary>
    private static int Entry(string text) => int.TryParse(text, CultureInfo.InvariantCulture, out var v) ? v : 0;
    /// <summary>
    /// A zero or negative page becomes 1 and a zero or negative size becomes 10; page is capped at
    /// 100000 and size at 100.
    /// </summary>
    private static int Page(int n) => Math.Clamp(n <= 0 ? 1 : n, 1, 100000);
    private static int Size(int n) => Math.Clamp(n <= 0 ? 10 : n, 1, 100);

    /// <summary>
    /// Converts a listing into the client record, turning millisecond times into seconds. Sale and
    /// put-on times both come from SaleTimeMs, and suspension and take-down times both come from
    /// ExpiresAtMs. If the item's config row is no longer eligible, the name and type stay empty or
    /// 0 and the recommended price falls back to the listing's own price.
    /// </summary>
    private CCommodityInfo Commodity(Listing l)
    {
        var info = character.ItemInfoOf(l.Item);
        var meta = Eligible(l.Entry);
        return new CCommodityInfo
        {
            ItemId = l.Entry.ToString(CultureInfo.InvariantCulture),
            SkuId = l.Sku,
            BaseSkuId = l.Sku,
            SpuId = l.Spu,
            SpuName = meta is { } e && e.TryGetProperty("_kSpuName", out var s) && s.ValueKind == JsonValueKind.String ? s.GetString() ?? "" : "",
            Quantity = l.Quantity,
            SaleTime = l.SaleTimeMs / 1000,
            PutOnSaleTime = l.SaleTimeMs / 1000,
            SuspensionTime = l.ExpiresAtMs / 1000,
            TakeDownTime = l.ExpiresAtMs / 1000,
            PublicityTime = l.PublicUntilMs / 1000,
            UserRoleId = l.SellerId.ToString(CultureInfo.InvariantCulture),
            CurrencyType = l.Currency,
            ItemPrice = l.UnitPrice,
            ItemBaseInfo = ByteString.CopyFrom(info.ToByteArray()),
            ItemType = meta is { } row ? (int)GameData.Int(row, "_iType") : 0,
            ItemSpecialType = (ETradeItemSpecialType)l.SpecialType,
            Status = 1,
            RecommendedPrice = meta is { } x ? PriceRule(x).Recommended : l.UnitPrice
        };
    }

    /// <summary>
    /// Listings with Quantity 0 are left out, so queries and purchases see only stock that is still
    /// on sale.
    /// </summary>
    private static List<Listing> Active(MarketTransaction tx) => [.. tx.All<Listing>(Listings).Where(l => l.Quantity > 0)];

    /// <summary>
    /// Moves part or all of a grid 0 stack into a new listing, charges the listing fee, and raises
    /// the role's per-entry trade counter in its saved trade state. The sku is drawn once, outside
    /// the action, so repeated runs store the listing under the same key.
    /// </summary>
    private async Task List(GameSession s, TradePutOnItemReq req)
    {
        Listing? created = null;
        DBUserTradeInfo? next = null;
        var listingFee = 0;
        var sku = NewId();
        var result = await market.RunAsync(s, tx =>
        {
            // Reset because the market may run this action more than once; only the last run's
            // values reach the response.
            created = null;
            next = null;
            listingFee = 0;
            var owner = tx.Role(s.Role.Id);
            var item = owner.Items.FirstOrDefault(i => i.Guid == req.ItemGuid && i.Grid == 0);
            if (item == null) return 706;
            var stateError = TransactionItemError(s, item);
            if (stateError != 0) return stateError;
            var type = Eligible(item.Entry);
            if (type is not { } meta || !functions.IsOpen(s, 2)) return 716;
            if (req.CurrencyType != GameData.Int(meta, "_iMoney")) return 716;
            if (req.Quantity < 1 || req.Quantity > item.Stack || req.Quantity > GameData.Int(meta, "_iShelveLimit") ||
                req.Quantity > GameData.Int(meta, "_iTradeStackMaxNum")) return 705;
            if (!ValidPrice(meta, req.ItemPrice)) return 703;
            // The stall limit counts all of the seller's active listings, including those still in
            // publicity.
            if (Active(tx).Count(l => l.SellerId == owner.RoleId) >= s.Trade.StallsNum) return 704;
            // The fee uses the rate of the listing currency and is taken from currency 2 of the
            // wallet. ListingFee returns a negative value for currencies other than 1 and 2, which
            // refuses the listing with 716.
            listingFee = ListingFee(req.ItemPrice, req.Quantity, req.CurrencyType);
            if (listingFee < 0) return 716;
            if (owner.Currency.GetValueOrDefault(2) < listingFee) return 722;
            owner.Currency[2] -= listingFee;
            if (listingFee > 0) tx.Economy.Sink(new EconomyAsset(EconomyAssetKind.Currency, 2), listingFee, EconomyReason.MarketTax, EconomyCompartment.Currency, new EconomyOwner(EconomyOwnerKind.Role, owner.RoleId.ToString(CultureInfo.InvariantCulture)));
            // The listed copy carries only the listed quantity; the inventory stack is removed
            // when it is listed in full and reduced otherwise.
            var unit = item.Clone();
            unit.Stack = req.Quantity;
            if (item.Stack == req.Quantity) owner.Items.Remove(item);
            else item.Stack -= req.Quantity;
            var now = NowMs;
            // A listing with _iTradeType 1 gets a publicity window of HideSeconds from now and the
            // display time TradeListingsTopShowTime (168 hours when absent). Other listings get no
            // window and TradeListingsGeneralShowTime (24 hours when absent). Example: 1800
            // seconds and 168 hours give PublicUntilMs = now + 1,800,000 and ExpiresAtMs = now +
            // 604,800,000.
            var boost = GameData.Int(meta, "_iTradeType") == 1 ? now + HideSeconds() * 1000 : 0;
            var publicHours = Public(boost > 0 ? "TradeListingsTopShowTime" : "TradeListingsGeneralShowTime", boost > 0 ? 168 : 24);
            created = new Listing
            {
                Sku = sku, Spu = Spu(item.Entry), SellerId = owner.RoleId, Entry = item.Entry, Currency = req.CurrencyType, UnitPrice = req.ItemPrice, Quantity = req.Quantity,
                SaleTimeMs = now, PublicUntilMs = boost, ExpiresAtMs = now + Math.Max(1, publicHours) * 3600000, Item = unit, SpecialType = SpecialTypeOf(item)
            };
            tx.Put(Listings, sku, created);
            next = s.Trade.Clone();
            next.TradeTimes.TryGetValue(item.Entry, out var times);
            // The sum is taken in long and stops at int.MaxValue instead of wrapping.
            next.TradeTimes[item.Entry] = (int)Math.Min(int.MaxValue, (long)times + req.Quantity);
            tx.SaveBlob(owner.RoleId, "trade_info", next.ToByteArray());
            return 0;
        }, null, nameof(List));
        var response = new TradePutOnItemResp
        {
            Result = result,
            ItemId = created?.Entry ?? 0,
            Tax = result == 0 ? listingFee : 0
        };
        // The booth rows are read in a second market run, after this one has finished.
        if (result == 0)
        {
            response.BoothInfos.AddRange((await OwnRows(s)).Select(Commodity));
            log.LogInformation("{Role} lists {Entry} x{Count} at {Price}, sku {Sku}", s.Role.Id, created!.Entry, created.Quantity, created.UnitPrice, created.Sku);
        }
        await s.SendGameAsync(PutOn, response);
    }

    /// <summary>
    /// Takes _kHideTimeMin from the TradeItemHideTime row with the lowest _kServerLev, treats it as
    /// seconds and clamps negative values to 0. With an empty table, the default JsonElement is not
    /// an object, so 1800 is used.
    /// </summary>
    private long HideSeconds()
    {
        var row = data.Table("TradeItemHideTime").Values.OrderBy(r => GameData.Int(r, "_kServerLev")).FirstOrDefault();
        return row.ValueKind == JsonValueKind.Object ? Math.Max(0, GameData.Int(row, "_kHideTimeMin")) : 1800;
    }

    /// <summary>
    /// BuyTop requests name one listing by sku; BuyNormal requests name the entry's listings by spu
    /// and pass an empty sku.
    /// </summary>
    private async Task Buy(GameSession s, TradeBuyItemsReq req)
        => await Purchase(s, req.ItemId, req.SpuId, req.SkuId, req.TotalQuantity, req.Price, req.TotalPrice, true);

    private async Task Buy(GameSession s, TradeBuyNormalItemsReq req)
        => await Purchase(s, req.ItemId, req.SpuId, "", req.TotalQuantity, req.Price, req.TotalPrice, false);

    /// <summary>
    /// Callbacks run with the buyer's session after each successful Purchase, outside the market
    /// action; preorder fills made by maintenance do not call them.
    /// </summary>
    public List<Action<GameSession>> Bought { get; } = [];

    /// <summary>
    /// Buys the requested quantity at exactly the quoted unit price from other sellers' listings
    /// that are out of publicity, oldest listing first, splitting across listings as needed. The
    /// buyer pays the whole total at once. Each fill mails the item to the buyer and the proceeds
    /// minus MarketFee to the seller, and records a Sale. Example: buying 5 from A (3 left, older)
    /// and B (4 left) takes 3 from A, which is deleted, and 2 from B, which keeps 2.
    /// </summary>
    private async Task Purchase(GameSession s, int entry, string spu, string sku, int quantity, int quote, int total, bool premium)
    {
        var id = premium ? BuyTop : BuyNormal;
        var ids = new NewIds();
        var result = await market.RunAsync(s, tx =>
        {
            ids.Rewind();
            // The client's total must equal quantity times quote exactly; the product is taken in
            // long so it cannot wrap.
            if (quantity < 1 || quote < 1 || (long)quantity * quote != total) return 716;
            var type = Eligible(entry);
            if (type is not { } meta || !functions.IsOpen(s, 2)) return 716;
            // _iTradeType must be 1 for BuyTop and 2 for BuyNormal, so each item is bought only
            // through its own opcode.
            if (GameData.Int(meta, "_iTradeType") != (premium ? 1 : 2)) return 716;
            if (quantity > GameData.Int(meta, "_iBuyLimit")) return 6026;
            var matches = Active(tx).Where(l => l.Entry == entry && l.UnitPrice == quote);
            if (premium)
            {
                if (string.IsNullOrEmpty(sku)) return 716;
                matches = matches.Where(l => l.Sku == sku);
            }
            else
            {
                if (string.IsNullOrEmpty(spu)) return 716;
                matches = matches.Where(l => l.Spu == spu);
            }
            var rows = matches.ToList();
            // The error order is: 740 when nothing matches, 739 when only the buyer's own listings
            // match, 738 when every other seller's match is still in publicity, and 740 again when
            // the stock that can be bought is short.
            if (rows.Count == 0) return 740;
            if (rows.All(l => l.SellerId == s.Role.Id)) return 739;
            if (rows.Where(l => l.SellerId != s.Role.Id).All(l => l.PublicUntilMs > NowMs)) return 738;
            var candidates = rows.Where(l => l.SellerId != s.Role.Id && l.PublicUntilMs <= NowMs)
                .OrderBy(l => l.SaleTimeMs).ThenBy(l => l.Sku).ToList();
            if (candidates.Sum(l => (long)l.Quantity) < quantity) return 740;
            var currency = candidates[0].Currency;
            // Candidates in mixed currencies refuse the purchase, because the total is charged in
            // a single currency.
            if (candidates.Any(l => l.Currency != currency)) return 716;
            var buyer = tx.Role(s.Role.Id);
            if (buyer.Currency.GetValueOrDefault(currency) < total) return 722;
            buyer.Currency[currency] -= total;
            var remaining = quantity;
            foreach (var l in candidates)
            {
                if (remaining == 0) break;
                var take = Math.Min(remaining, l.Quantity);
                var unit = l.Item.Clone();
                unit.Guid = 0;
                unit.Stack = take;
                unit.Grid = 0;
                var paid = (long)take * l.UnitPrice;
                // The fee is computed per listing on that fill's amount and kept out of the
                // seller's proceeds; the sink is recorded with the buyer as owner.
                var tax = MarketFee(paid, currency);
                if (tax > 0) tx.Economy.Sink(new EconomyAsset(EconomyAssetKind.Currency, currency), tax, EconomyReason.MarketTax, EconomyCompartment.Currency, new EconomyOwner(EconomyOwnerKind.Role, buyer.RoleId.ToString(CultureInfo.InvariantCulture)));
                // ids.Next gives the same sale ids on every run of the action.
                var sale = new Sale { Id = ids.Next(), Sku = l.Sku, Spu = l.Spu, Entry = l.Entry, SellerId = l.SellerId, BuyerId = buyer.RoleId, Quantity = take, UnitPrice = l.UnitPrice, TimeMs = NowMs, Item = unit };
                tx.DeliverMail(buyer.RoleId, 1064, [unit], null, SaleMailParams(sale, paid, false));
                tx.DeliverMail(l.SellerId, 1063, null, new Dictionary<int, long> { [currency] = paid - tax }, SaleMailParams(sale, paid, true));
                tx.Put(History, sale.Id, sale);
                l.Quantity -= take;
                l.Item.Stack -= take;
                if (l.Quantity == 0) tx.Delete(Listings, l.Sku); else tx.Put(Listings, l.Sku, l);
                remaining -= take;
            }
            return 0;
        }, null, nameof(Purchase));
        log.LogInformation("{Role} buys {Entry} x{Count} via {Opcode}: {Result}", s.Role.Id, entry, quantity, id, result);
        if (result == 0) foreach (var action in Bought) action(s);
        if (premium) await s.SendGameAsync(id, new TradeBuyItemsResp { Result = result });
        else await s.SendGameAsync(id, new TradeBuyNormalItemsResp { Result = result });
    }

    /// <summary>
    /// Tiered fee in basis points, charged only for currencies 2 and 3. Tiers are sorted by
    /// threshold, and the rate of the last tier whose threshold the amount strictly exceeds is
    /// used. Example: tiers 0→500 and 100000→800 give 16000 on 200000 but 5000 on exactly 100000.
    /// If no threshold is exceeded, there is no fee, and the division truncates.
    /// </summary>
    private long MarketFee(long amount, int currency)
    {
        if (currency is not (2 or 3)) return 0;
        var suffix = currency == 2 ? "Zeny" : "Miao";
        long best = 0;
        foreach (var row in data.Table("TradeConfigTax").Values.OrderBy(r => GameData.Int(r, "_kAmount" + suffix)))
            if (amount > GameData.Int(row, "_kAmount" + suffix)) best = GameData.Int(row, "_kTax" + suffix);
        return amount * best / 10000;
    }

    /// <summary>
    /// Charges basis points of price times count, rounded up, then clamps the result to the
    /// ShelvesTaxationInterval bounds when that value is an array of at least two numbers. Currency
    /// 1 defaults to 700 basis points and currency 2 to 800; any other currency returns -1.
    /// Example: price 1000, count 5 at 800 gives (4,000,000 + 9999) / 10000 = 400, and price 1,
    /// count 1 gives 1.
    /// </summary>
    private int ListingFee(int price, int count, int currency)
    {
        var key = currency == 1 ? "Miao" : currency == 2 ? "Zeny" : "";
        if (key.Length == 0) return -1;
        var basis = (int)Public("ShelvesTaxation_" + key, currency == 1 ? 700 : 800);
        var interval = data.Table("PublicParamConfig").GetValueOrDefault("ShelvesTaxationInterval_" + key);
        var lower = interval.ValueKind == JsonValueKind.Array && interval.GetArrayLength() > 1 ? (long)(GameData.Number(interval[0]) ?? 0) : 0;
        var upper = interval.ValueKind == JsonValueKind.Array && interval.GetArrayLength() > 1 ? (long)(GameData.Number(interval[1]) ?? long.MaxValue) : long.MaxValue;
        var raw = ((long)price * count * basis + 9999) / 10000;
        return (int)Math.Clamp(raw, lower, upper);
    }

    /// <summary>
    /// Withdraws a whole listing: the stack goes back to the seller by mail, every pending preorder
    /// on the sku is refunded in full and set to 5, and the listing is deleted.
    /// </summary>
    private async Task Delist(GameSession s, TradePutOffItemReq req)
    {
        var result = await market.RunAsync(s, tx =>
        {
            var listing = tx.Get<Listing>(Listings, req.SkuId);
            if (listing == null || listing.SellerId != s.Role.Id || listing.Entry != req.ItemId) return 710;
            // Quantity 0 means the whole listing; any other value must equal the listed quantity,
            // so a partial withdrawal is refused with 705.
            if (req.Quantity > 0 && req.Quantity != listing.Quantity) return 705;
            var item = listing.Item.Clone();
            item.Guid = 0;
            item.Grid = 0;
            item.Stack = listing.Quantity;
            tx.DeliverMail(listing.SellerId, 1066, [item], null, [data.ItemName(item.Entry)]);
            foreach (var order in tx.All<PreorderRow>(Orders).Where(o => o.Sku == listing.Sku && o.Status == 0))
            {
                tx.DeliverMail(order.BuyerId, 1065, null, new Dictionary<int, long> { [order.Currency] = (long)order.Quantity * order.Price }, [data.ItemName(order.Entry)]);
                order.Status = 5;
                tx.Put(Orders, order.Id, order);
            }
            tx.Delete(Listings, listing.Sku);
            return 0;
        }, null, nameof(Delist));
        var response = new TradePutOffItemResp { Result = result };
        if (result == 0) response.BoothInfos.AddRange((await OwnRows(s)).Select(Commodity));
        await s.SendGameAsync(PutOff, response);
    }

    /// <summary>
    /// Sets a new unit price on one of the caller's listings if the price lies in the item's
    /// current band. The client sends a double; a value that is not finite, has a fraction or
    /// exceeds int.MaxValue becomes 0, which is below every band minimum (at least 1) and gives
    /// 703. Example: 1500.5 gives 703, while 1500.0 is accepted when it is in the band.
    /// </summary>
    private async Task ChangePrice(GameSession s, ChangeSkuPriceReq req)
    {
        Listing? changed = null;
        double old = 0;
        var price = double.IsFinite(req.SkuPrice) && req.SkuPrice == Math.Floor(req.SkuPrice) && req.SkuPrice <= int.MaxValue ? (int)req.SkuPrice : 0;
        var result = await market.RunAsync(s, tx =>
        {
            changed = null;
            old = 0;
            var listing = tx.Get<Listing>(Listings, req.SkuId);
            if (listing == null || listing.SellerId != s.Role.Id) return 35030150;
            // Pending preorders were taken at the current unit price, so repricing is refused
            // while any remain.
            if (tx.All<PreorderRow>(Orders).Any(o => o.Sku == listing.Sku && o.Status == 0)) return 716;
            if (Eligible(listing.Entry) is not { } type || !ValidPrice(type, price)) return 703;
            old = listing.UnitPrice;
            listing.UnitPrice = price;
            tx.Put(Listings, listing.Sku, listing);
            changed = listing;
            return 0;
        }, null, nameof(ChangePrice));
        var response = new ChangeSkuPriceResp { Code = result, Errno = result, Errmsg = result == 0 ? "" : "Price change refused" };
        if (changed is { } final)
        {
            var rows = await OwnRows(s);
            // The response carries the committed listing, PriceDiff as new minus old price (200
            // when 1000 becomes 1200), and the seller's booth after the change.
            var data = new SChangeSkuPriceResp
            {
                SkuId = final.Sku,
                SpuId = final.Spu,
                ItemId = final.Entry.ToString(CultureInfo.InvariantCulture),
                FinalPrice = final.UnitPrice,
                PriceDiff = final.UnitPrice - old,
                SkuPrice = final.UnitPrice,
                CommodityInfo = Commodity(final),
                RecommendedPrice = Eligible(final.Entry) is { } t ? PriceRule(t).Recommended : final.UnitPrice
            };
            data.BoothInfos.AddRange(rows.Select(Commodity));
            response.Data = data;
        }
        await s.SendGameAsync(Reprice, response);
    }

    /// <summary>
    /// Reads the caller's active listings in a separate market run; used to refresh booth views
    /// after a write has finished.
    /// </summary>
    private async Task<List<Listing>> OwnRows(GameSession s)
    {
        var result = new List<Listing>();
        await market.RunAsync(s, tx => { result = [.. Active(tx).Where(l => l.SellerId == s.Role.Id)]; return 0; }, null, nameof(OwnRows));
        return result;
    }

    /// <summary>
    /// Opens the next stall. Its cost comes from the TradeConfigUnlockPlace row keyed by the new
    /// stall count, and a missing row returns 717, so the table limits the number of stalls. A
    /// _kSpend with fewer than two entries, or with a zero currency or amount, makes the stall
    /// free. Example: with 6 stalls the row for 7 is read, and _kSpend [2, 5000] takes 5000 of
    /// currency 2.
    /// </summary>
    private async Task Unlock(GameSession s)
    {
        DBUserTradeInfo? next = null;
        var result = await market.RunAsync(s, tx =>
        {
            var place = s.Trade.StallsNum + 1;
            var row = data.Row("TradeConfigUnlockPlace", place);
            if (row == null) return 717;
            var cost = row.Value.GetProperty("_kSpend");
            var currency = cost.GetArrayLength() >= 2 ? (int)(GameData.Number(cost[0]) ?? 0) : 0;
            var amount = cost.GetArrayLength() >= 2 ? (int)(GameData.Number(cost[1]) ?? 0) : 0;
            if (currency > 0 && amount > 0)
            {
                var wallet = tx.Role(s.Role.Id);
                if (wallet.Currency.GetValueOrDefault(currency) < amount) return 722;
                wallet.Currency[currency] -= amount;
                tx.Economy.Sink(new EconomyAsset(EconomyAssetKind.Currency, currency), amount, EconomyReason.MarketSlotUnlock, EconomyCompartment.Currency, new EconomyOwner(EconomyOwnerKind.Role, wallet.RoleId.ToString(CultureInfo.InvariantCulture)));
            }
            next = s.Trade.Clone();
            next.StallsNum = place;
            tx.SaveBlob(s.Role.Id, "trade_info", next.ToByteArray());
            return 0;
        }, null, nameof(Unlock));
        await s.SendGameAsync(UnlockSlot, new TradeUnLockCubeResp { Result = result });
    }

    /// <summary>
    /// Adds or removes a followed id, either inside a group keyed by req.Key (type 1) or among
    /// unique items (type 2), storing the time it was followed; empty groups are dropped. The limit
    /// is checked after the change, against TradeConcernNum (15 when absent) plus the pass
    /// privilege bonus, so an add that goes past the limit returns 6026 and nothing is saved.
    /// </summary>
    private async Task Attention(GameSession s, TradeAttionReq req)
    {
        DBUserTradeInfo? next = null;
        var result = await market.RunAsync(s, tx =>
        {
            if (req.OpType is not (1 or 2) || req.Id.Length == 0) return 716;
            next = s.Trade.Clone();
            var add = req.OpType == 1;
            var now = NowMs;
            if (req.AttionType == 1)
            {
                var careGroup = next.AttentionItemTypes.GetValueOrDefault(req.Key) ?? new TradeCareInfo();
                if (add) careGroup.ItemIdList[req.Id] = now;
                else careGroup.ItemIdList.Remove(req.Id);
                if (careGroup.ItemIdList.Count == 0) next.AttentionItemTypes.Remove(req.Key);
                else next.AttentionItemTypes[req.Key] = careGroup;
            }
            else if (req.AttionType == 2)
            {
                if (add) next.AttentionUniqueItems[req.Id] = now;
                else next.AttentionUniqueItems.Remove(req.Id);
            }
            else return 716;
            var followed = next.AttentionUniqueItems.Count + next.AttentionItemTypes.Values.Sum(c => c.ItemIdList.Count);
            if (followed > Public("TradeConcernNum", 15) + PassPrivileges.Added(data, s, 2)) return 6026;
            tx.SaveBlob(s.Role.Id, "trade_info", next.ToByteArray());
            return 0;
        }, null, nameof(Attention));
        await s.SendGameAsync(Follow, new TradeAttionResp { Result = result, OpType = req.OpType, AttionType = req.AttionType, Id = req.Id });
    }

    /// <summary>
    /// Enforces a cooldown of TradeRefreshCd seconds (300 when absent) since the last client
    /// refresh. Example: with the last refresh at T, a request at T + 200 s gives 711, while one at
    /// T + 300 s succeeds and moves both refresh times to now.
    /// </summary>
    private async Task RefreshMarket(GameSession s)
    {
        DBUserTradeInfo? next = null;
        var result = await market.RunAsync(s, tx =>
        {
            var now = NowMs;
            if (now - s.Trade.LastClientRefreshTime < Public("TradeRefreshCd", 300) * 1000) return 711;
            next = s.Trade.Clone();
            next.LastRefreshTime = now;
            next.LastClientRefreshTime = now;
            tx.SaveBlob(s.Role.Id, "trade_info", next.ToByteArray());
            return 0;
        }, null, nameof(RefreshMarket));
        await s.SendGameAsync(Refresh, new RefreshTradeMarketResp { Result = result });
    }

    /// <summary>
    /// Places a preorder on a listing that is still in publicity, at exactly its unit price and not
    /// on the caller's own listing. The full price is taken from the buyer now and held in the
    /// order until maintenance fills or refunds it. The order id is drawn outside the action, so
    /// repeated runs store the same row.
    /// </summary>
    private async Task Reserve(GameSession s, CPreTradeTopRequest req)
    {
        long saleMs = 0;
        var orderId = NewId();
        var code = await market.RunAsync(s, tx =>
        {
            saleMs = 0;
            if (!functions.IsOpen(s, 2)) return 2057;
            if (req.TotalQuantity < 1 || req.Price < 1 || (long)req.Price * req.TotalQuantity != req.TotalPrice) return 716;
            var listing = tx.Get<Listing>(Listings, req.SkuId);
            if (listing == null || listing.PublicUntilMs <= NowMs || listing.Entry != req.ItemId || listing.Spu != req.SpuId || req.Price != listing.UnitPrice || listing.SellerId == s.Role.Id) return 716;
            // The quantity is limited by the listing's current stock and by _iBuyLimit, but not by
            // other pending orders. Several orders together may therefore ask for more than the
            // stock, and maintenance refunds the shortfall.
            if (req.TotalQuantity > listing.Quantity || data.Row("TradeConfig", req.ItemId) is not { } meta || req.TotalQuantity > GameData.Int(meta, "_iBuyLimit")) return 6026;
            // Each buyer may hold at most TradePreMaxNum pending orders (30 when absent).
            if (tx.All<PreorderRow>(Orders).Count(o => o.BuyerId == s.Role.Id && o.Status == 0) >= Public("TradePreMaxNum", 30)) return 6026;
            var buyer = tx.Role(s.Role.Id);
            if (buyer.Currency.GetValueOrDefault(listing.Currency) < req.TotalPrice) return 192;
            buyer.Currency[listing.Currency] -= req.TotalPrice;
            // A counter kept in the market gives each order a higher sequence than the last, which
            // sets fill priority.
            var sequence = tx.Get<long>("trade_sequence", "preorder") + 1;
            tx.Put("trade_sequence", "preorder", sequence);
            var row = new PreorderRow
            {
                Id = orderId, Sku = listing.Sku, Spu = listing.Spu, BuyerId = buyer.RoleId, Entry = listing.Entry, Quantity = req.TotalQuantity, Price = req.Price,
                Currency = listing.Currency, Item = listing.Item.Clone(), TimeMs = NowMs, Sequence = sequence
            };
            tx.Put(Orders, row.Id, row);
            saleMs = listing.PublicUntilMs;
            return 0;
        }, null, nameof(Reserve));
        await s.SendGameAsync(Preorder, new CPreTradeTopResponse { Result = code });
        // The queue notice is sent only when the publicity window is still ahead after the run.
        // Its sale time rounds milliseconds up to seconds, so 1,500,001 ms becomes 1501.
        if (code == 0 && saleMs > NowMs)
            await s.SendGameAsync(InQueue, new skuQueueNtf
            {
                ItemId = req.ItemId, Price = req.Price, Quantity = req.TotalQuantity, SaleTime = (saleMs + 999) / 1000, SkuId = req.SkuId
            });
    }

    /// <summary>
    /// CreateTime and SaleBeginTime stay in milliseconds. SaleBeginTime is 0 when no listing is
    /// passed, as in refund responses, or when the listing is gone.
    /// </summary>
    private CPreTradeTopOrderDTO OrderInfo(PreorderRow o, Listing? listing)
        => new()
        {
            PreTradeId = o.Id,
            UserRoleId = o.BuyerId.ToString(CultureInfo.InvariantCulture),
            ItemId = o.Entry.ToString(CultureInfo.InvariantCulture),
            SkuId = o.Sku,
            Quantity = o.Quantity,
            Price = o.Price,
            CreateTime = o.TimeMs,
            Status = (PreTradeStatusEnums)o.Status,
            SaleBeginTime = listing?.PublicUntilMs ?? 0,
            ItemBaseInfo = ByteString.CopyFrom(character.ItemInfoOf(o.Item).ToByteArray())
        };

    /// <summary>
    /// Lists the caller's preorders that are not hidden, newest first, one page at a time;
    /// TotalCount counts all of them before paging.
    /// </summary>
    private async Task Preorders(GameSession s, CPreTradeTopQueryRequest req)
    {
        var result = new CPreTradeTopQueryPage { PageNo = Page(req.PageNo), PageSize = Size(req.PageSize) };
        await market.RunAsync(s, tx =>
        {
            result.TotalCount = 0;
            result.PreTradeOrder.Clear();
            var rows = tx.All<PreorderRow>(Orders).Where(o => o.BuyerId == s.Role.Id && !o.Hidden).OrderByDescending(o => o.TimeMs).ToList();
            result.TotalCount = rows.Count;
            result.PreTradeOrder.AddRange(rows.Skip((result.PageNo - 1) * result.PageSize).Take(result.PageSize).Select(o => OrderInfo(o, tx.Get<Listing>(Listings, o.Sku))));
            return 0;
        }, null, nameof(Preorders));
        await s.SendGameAsync(QueryPreorders, new CPreTradeTopQueryResponse { Data = result });
    }

    /// <summary>
    /// Checks every id before changing anything, so one unknown, foreign, hidden or wrong-status id
    /// refuses the whole request with 716; an empty list or a duplicate id does too. Without
    /// IsReward only pending orders qualify: they are refunded in full by mail, set to 3 and
    /// hidden. With IsReward only rows in status 5 or 1 qualify, and they are only hidden, with no
    /// mail.
    /// </summary>
    private async Task Refund(GameSession s, CRefundPreTradeTopRequest req)
    {
        var refunded = new List<PreorderRow>();
        var result = await market.RunAsync(s, tx =>
        {
            refunded.Clear();
            if (req.PreTradeOrderIds.Count == 0 || req.PreTradeOrderIds.Distinct(StringComparer.Ordinal).Count() != req.PreTradeOrderIds.Count) return 716;
            foreach (var id in req.PreTradeOrderIds)
            {
                var row = tx.Get<PreorderRow>(Orders, id);
                if (row == null || row.BuyerId != s.Role.Id || row.Hidden) return 716;
                if (req.IsReward
                    ? row.Status is not (5 or 1)
                    : row.Status != 0) return 716;
                refunded.Add(row);
            }
            foreach (var row in refunded)
            {
                if (!req.IsReward)
                {
                    tx.DeliverMail(row.BuyerId, 1065, null, new Dictionary<int, long> { [row.Currency] = (long)row.Quantity * row.Price }, [data.ItemName(row.Entry)]);
                    row.Status = 3;
                }
                row.Hidden = true;
                tx.Put(Orders, row.Id, row);
            }
            return 0;
        }, null, nameof(Refund));
        var response = new CRefundPreTradeTopResponse { Code = result, Errno = result, Errmsg = result == 0 ? "" : "Refund refused" };
        if (result == 0)
        {
            response.Data = new CRefundPreTradeTopDTO { IsReward = req.IsReward };
            response.Data.Orders.AddRange(refunded.Select(o => OrderInfo(o, null)));
        }
        await s.SendGameAsync(RefundPreorder, response);
    }

    /// <summary>
    /// The session is not used; every handled request triggers the same global maintenance check.
    /// </summary>
    public Task TickAsync(GameSession s) => TickMaintenanceAsync();

    /// <summary>
    /// Counts the passes that got past the throttle check, whatever their result.
    /// </summary>
    internal long MaintenancePasses { get; private set; }

    /// <summary>
    /// Settles listings whose deadlines have passed. First, listings whose publicity has ended fill
    /// their pending preorders and become normal listings. Then listings past ExpiresAtMs go back
    /// to their sellers and their pending preorders are refunded. After a successful pass the
    /// method records the market version and the next deadline, and skips later calls until one of
    /// them changes.
    /// </summary>
    internal async Task TickMaintenanceAsync()
    {
        var version = market.Version;
        // Skips only when nothing has changed since the last pass and no listing deadline has
        // come.
        if (version == _maintainedVersion && NowMs < _nextDueMs) return;
        MaintenancePasses++;
        var due = long.MaxValue;
        var wrote = false;
        var expiredCount = new Dictionary<long, int>();
        var successfulPreorders = new HashSet<long>();
        var failedPreorders = new HashSet<long>();
        var ids = new NewIds();
        // NotifyTradeAsync is passed to the market as the follow-up action, with the per-role
        // results collected by the last run of the action.
        var result = await market.RunMaintenanceAsync(tx =>
        {
            ids.Rewind();
            due = long.MaxValue;
            wrote = false;
            expiredCount.Clear();
            successfulPreorders.Clear();
            failedPreorders.Clear();
            var now = NowMs;
            // PublicUntilMs 0 marks listings that have no window or were already settled, so each
            // window is settled once.
            var active = Active(tx).Where(l => l.PublicUntilMs > 0 && l.PublicUntilMs <= now).ToList();
            var preorders = tx.All<PreorderRow>(Orders);
            foreach (var listing in active)
            {
                // Orders are served by Sequence, then time, then id, each at its own price from
                // the remaining stock. The buyer already paid at Reserve, so only the unfilled
                // part is refunded. Example: stock 5 and orders for 3, 4 and 1 give fills of 3 and
                // 2 (2 × price refunded), both set to 2; the last order gets 0, is refunded in
                // full and set to 5.
                foreach (var request in preorders.Where(o => o.Sku == listing.Sku && o.Status == 0).OrderBy(o => o.Sequence).ThenBy(o => o.TimeMs).ThenBy(o => o.Id))
                {
                    var take = Math.Min(request.Quantity, listing.Quantity);
                    if (take > 0)
                    {
                        var unit = listing.Item.Clone();
                        unit.Guid = 0;
                        unit.Stack = take;
                        unit.Grid = 0;
                        var paid = (long)take * request.Price;
                        var sale = new Sale { Id = ids.Next(), Sku = listing.Sku, Spu = listing.Spu, Entry = listing.Entry, SellerId = listing.SellerId, BuyerId = request.BuyerId, Quantity = take, UnitPrice = request.Price, TimeMs = now, Item = unit };
                        tx.DeliverMail(request.BuyerId, 1064, [unit], null, SaleMailParams(sale, paid, false));
                        // As in Purchase, the fee comes out of the seller's proceeds; here it is
                        // booked to the preorder compartment.
                        var tax = MarketFee(paid, listing.Currency);
                        if (tax > 0) tx.Economy.Sink(new EconomyAsset(EconomyAssetKind.Currency, listing.Currency), tax, EconomyReason.MarketTax, EconomyCompartment.TradePreorder, new EconomyOwner(EconomyOwnerKind.Role, request.BuyerId.ToString(CultureInfo.InvariantCulture)));
                        tx.DeliverMail(listing.SellerId, 1063, null, new Dictionary<int, long> { [listing.Currency] = paid - tax }, SaleMailParams(sale, paid, true));
                        tx.Put(History, sale.Id, sale);
                        listing.Quantity -= take;
                        listing.Item.Stack -= take;
                        successfulPreorders.Add(request.BuyerId);
                    }
                    var leftover = request.Quantity - take;
                    if (leftover > 0) tx.DeliverMail(request.BuyerId, 1065, null, new Dictionary<int, long> { [request.Currency] = (long)leftover * request.Price }, [data.ItemName(request.Entry)]);
                    if (take == 0) failedPreorders.Add(request.BuyerId);
                    request.Status = take > 0 ? 2 : 5;
                    tx.Put(Orders, request.Id, request);
                }
                // Ending the window turns the rest into a normal listing that Purchase can reach;
                // a sold-out listing is deleted.
                listing.PublicUntilMs = 0;
                if (listing.Quantity == 0) tx.Delete(Listings, listing.Sku); else tx.Put(Listings, listing.Sku, listing);
            }
            // Each expired listing's remaining stack goes back to its seller in one mail, and the
            // per-seller count feeds the expiry notice.
            var expired = Active(tx).Where(l => l.ExpiresAtMs > 0 && l.ExpiresAtMs <= now).ToList();
            foreach (var listing in expired)
            {
                var item = listing.Item.Clone();
                item.Guid = 0;
                item.Grid = 0;
                item.Stack = listing.Quantity;
                tx.DeliverMail(listing.SellerId, 1067, [item], null, [data.ItemName(item.Entry)]);
                expiredCount[listing.SellerId] = expiredCount.GetValueOrDefault(listing.SellerId) + 1;
                foreach (var request in tx.All<PreorderRow>(Orders).Where(o => o.Sku == listing.Sku && o.Status == 0))
                {
                    tx.DeliverMail(request.BuyerId, 1065, null, new Dictionary<int, long> { [request.Currency] = (long)request.Quantity * request.Price }, [data.ItemName(request.Entry)]);
                    request.Status = 5;
                    tx.Put(Orders, request.Id, request);
                    failedPreorders.Add(request.BuyerId);
                }
                tx.Delete(Listings, listing.Sku);
            }
            // Records whether this pass changed anything, which decides the version stored below.
            wrote = active.Count > 0 || expiredCount.Count > 0;
            // due becomes the earliest remaining publicity end or expiry among active listings, or
            // long.MaxValue when none has one.
            foreach (var l in Active(tx))
            {
                if (l.PublicUntilMs > 0) due = Math.Min(due, l.PublicUntilMs);
                if (l.ExpiresAtMs > 0) due = Math.Min(due, l.ExpiresAtMs);
            }
            return 0;
        }, a => NotifyTradeAsync(expiredCount, successfulPreorders, failedPreorders), nameof(TickMaintenanceAsync));
        // A failed pass leaves the throttle state unchanged, so the next request tries again.
        if (result != 0) return;
        // After a pass that wrote, the recorded version is the read version plus one (version 7
        // records 8). A later call then skips only if market.Version equals that value and now is
        // before due.
        _maintainedVersion = version + (wrote ? 1 : 0);
        _nextDueMs = due;
    }

    /// <summary>
    /// Sends each online role at most one message, combining its expiry count and its preorder
    /// success and failure parts; a role with several orders can get both of the latter. Roles with
    /// none of these parts get nothing. Send errors from disconnected sessions are logged at debug
    /// level and the loop goes on; other exceptions propagate.
    /// </summary>
    private async Task NotifyTradeAsync(IReadOnlyDictionary<long, int> expired, IReadOnlySet<long> succeeded, IReadOnlySet<long> failed)
    {
        foreach (var target in sessions.All())
        {
            if (target.Role is not { } role) continue;
            var packet = new TradeCommonNtf();
            if (expired.TryGetValue(role.Id, out var count)) packet.ExpireNtf = new ExpiredItemsNtf { ExpiredCount = count };
            if (succeeded.Contains(role.Id)) packet.PreTradeSuccessNtf = new PreTradeSuccessNtf();
            if (failed.Contains(role.Id)) packet.PreTradeNtf = new PreTradeFailNtf();
            if (packet.ExpireNtf == null && packet.PreTradeSuccessNtf == null && packet.PreTradeNtf == null) continue;
            try { await target.SendGameAsync(32630u, packet); }
            catch (Exception ex) when (ex is IOException or System.Net.Sockets.SocketException or ObjectDisposedException) { log.LogDebug(ex, "Trade reminder recipient disconnected after commit"); }
        }
    }

    /// <summary>
    /// Filters active listings, sorts them by price in the requested direction with older listings
    /// first on equal price, and returns one page plus the total match count. A missing sort entry
    /// defaults to ascending, and any value other than "Desc" sorts ascending.
    /// </summary>
    private async Task QueryProducts(GameSession s, SQueryProductByParamRequest req)
    {
        var entry = Entry(req.ItemId);
        var page = new CQueryProductByParamWithPage { ItemId = entry, IsPublicity = req.IsPublicity, ItemSpecialType = req.ItemSpecialType, PageNo = Page(req.PageNo), PageSize = Size(req.PageSize), TaxRate = TaxBasisPoints };
        page.SortFiled["item_price"] = req.SortFiled.GetValueOrDefault("item_price", "Asc");
        await market.RunAsync(s, tx => { page.TotalCount = 0; page.DataList.Clear(); var rows = FilterRows(Active(tx), req.ItemId, req.ItemSpecialType, req.IsPublicity, req.UserRoleId, req.ShareSkuId, req.WhereFiled).ToList(); rows = page.SortFiled["item_price"] == "Desc" ? [.. rows.OrderByDescending(l => l.UnitPrice).ThenBy(l => l.SaleTimeMs)] : [.. rows.OrderBy(l => l.UnitPrice).ThenBy(l => l.SaleTimeMs)]; page.TotalCount = rows.Count; page.DataList.AddRange(rows.Skip((page.PageNo - 1) * page.PageSize).Take(page.PageSize).Select(Commodity)); return 0; }, null, nameof(QueryProducts));
        await s.SendGameAsync(QueryProduct, new CQueryProductByParamWithPageResp { Data = page });
    }

    /// <summary>
    /// Narrows listings by entry, special type, seller, sku and publicity state, then applies each
    /// where-filter in turn, so a row must pass all of them. An empty string, entry 0 or special
    /// type None skips its filter. The result is lazy; callers materialise it inside the market
    /// action.
    /// </summary>
    private IEnumerable<Listing> FilterRows(IEnumerable<Listing> rows, string itemId, ETradeItemSpecialType type, bool publicity, string roleId = "", string sku = "", IEnumerable<SFieldWhereFilter>? filters = null)
    {
        var entry = Entry(itemId);
        if (entry > 0) rows = rows.Where(l => l.Entry == entry);
        if (type != ETradeItemSpecialType.None) rows = rows.Where(l => l.SpecialType == (int)type);
        if (!string.IsNullOrEmpty(roleId)) rows = rows.Where(l => l.SellerId.ToString(CultureInfo.InvariantCulture) == roleId);
        if (!string.IsNullOrEmpty(sku)) rows = rows.Where(l => l.Sku == sku);
        rows = rows.Where(l => Visible(l, publicity));
        foreach (var filter in filters ?? [])
        {
            var field = filter.FieldName;
            var op = filter.LogicalOperator;
            var values = FilterValues(filter.LogicalValue).ToHashSet(StringComparer.OrdinalIgnoreCase);
            rows = rows.Where(l =>
            {
                // An unknown field name yields an empty value and excludes every row. item_type
                // reads the TradeConfig row without the season checks of Eligible.
                var actual = field switch
                {
                    "item_id" => l.Entry.ToString(CultureInfo.InvariantCulture),
                    "item_type" => data.Row("TradeConfig", l.Entry) is { } m ? GameData.Int(m, "_iType").ToString(CultureInfo.InvariantCulture) : "",
                    "sku_id" => l.Sku,
                    "spu_id" => l.Spu,
                    "item_price" => l.UnitPrice.ToString(CultureInfo.InvariantCulture),
                    "currency_type" => l.Currency.ToString(CultureInfo.InvariantCulture),
                    _ => ""
                };
                if (actual.Length == 0) return false;
                // "in" and "=" both test membership in the case-insensitive value set. ">=" and
                // "<=" compare numbers against the whole LogicalValue, and any other operator
                // rejects the row. Example: item_price ">=" "500" keeps a listing at 600, and
                // item_id "in" "[1001,1002]" keeps entry 1002.
                if (op == "in") return values.Contains(actual);
                if (op == "=") return values.Contains(actual);
                if (!double.TryParse(actual, CultureInfo.InvariantCulture, out var a) || !double.TryParse(filter.LogicalValue, CultureInfo.InvariantCulture, out var b)) return false;
                return op == ">=" ? a >= b : op == "<=" && a <= b;
            });
        }
        return rows;
    }

    /// <summary>
    /// A value that does not start with '[' is a single value. A JSON array yields the text of its
    /// elements, so numbers and strings both become plain strings. Invalid JSON or a root that is
    /// not an array gives an empty set, which matches nothing.
    /// </summary>
    private static IEnumerable<string> FilterValues(string value)
    {
        if (!value.StartsWith('['))
            return [value];
        try
        {
            using var document = JsonDocument.Parse(value);
            return document.RootElement.ValueKind == JsonValueKind.Array
                ? document.RootElement.EnumerateArray().Select(e => e.ToString()).ToArray()
                : [];
        }
        catch (JsonException)
        {
            return [];
        }
    }

    /// <summary>
    /// For each requested id, up to MaxQueriesPerRequest, sums the quantity and takes the lowest
    /// and highest unit price of the matching listings; ids with no match report zeros. Results
    /// keep the request order and the original id text.
    /// </summary>
    private async Task Inventory(GameSession s, QueryItemInventoryInfoByItemIdRequest req)
    {
        var data = new ItemInventoryInfoByItemId();
        await market.RunAsync(s, tx =>
        {
            data.ItemInventoryInfos.Clear();
            var rows = Active(tx);
            foreach (var id in req.ItemIds.Take(MaxQueriesPerRequest))
            {
                var entry = Entry(id);
                var matches = rows.Where(l => l.Entry == entry && Visible(l, req.IsPublicity) && (req.ItemSpecialType == ETradeItemSpecialType.None || l.SpecialType == (int)req.ItemSpecialType)).ToList();
                data.ItemInventoryInfos.Add(new ItemInventoryInfo { ItemId = id, InventoryQuantity = matches.Sum(l => l.Quantity), MinPrice = matches.Count == 0 ? 0 : matches.Min(l => l.UnitPrice), MaxPrice = matches.Count == 0 ? 0 : matches.Max(l => l.UnitPrice), IsPublicity = req.IsPublicity, ItemSpecialType = req.ItemSpecialType });
            }
            return 0;
        }, null, nameof(Inventory));
        await s.SendGameAsync(QueryInventory, new ItemInventoryInfoByItemIdResponse { Data = data });
    }

    /// <summary>
    /// Runs the same summary for two request maps, one for normal listings and one for publicity
    /// listings, each keyed by special type; key 0 matches every special type.
    /// </summary>
    private async Task AllInventory(GameSession s, CQueryAllItemInventoryInfoByItemIdRequest req)
    {
        var result = new CAllItemInventoryInfoByItemId();
        await market.RunAsync(s, tx =>
        {
            result.ItemInfo.Clear();
            result.PublicityItemInfo.Clear();
            var rows = Active(tx);
            foreach (var (kind, source, destination) in new[] { (false, req.ItemInfo, result.ItemInfo), (true, req.PublicityItemInfo, result.PublicityItemInfo) })
                foreach (var (special, value) in source)
                {
                    var group = new ItemInventoryInfoByItemId();
                    foreach (var id in value.Itemid)
                    {
                        var entry = Entry(id);
                        var matches = rows.Where(l => l.Entry == entry && (special == 0 || l.SpecialType == special) && Visible(l, kind)).ToList();
                        group.ItemInventoryInfos.Add(new ItemInventoryInfo { ItemId = id, ItemSpecialType = (ETradeItemSpecialType)special, IsPublicity = kind, InventoryQuantity = matches.Sum(l => l.Quantity), MinPrice = matches.Count == 0 ? 0 : matches.Min(l => l.UnitPrice), MaxPrice = matches.Count == 0 ? 0 : matches.Max(l => l.UnitPrice) });
                    }
                    destination[special] = group;
                }
            return 0;
        }, null, nameof(AllInventory));
        await s.SendGameAsync(QueryAllInventory, new CAllItemInventoryInfoByItemIdResponse { Data = result });
    }

    /// <summary>
    /// Answers from config alone, without reading the market. Ineligible entries get 716; the rest
    /// get the band, recommended price and ladder from PriceRule. An empty SpuId is filled in with
    /// the derived spu string.
    /// </summary>
    private async Task Price(GameSession s, FindItemPriceRequest req)
    {
        int entry = Entry(req.ItemId);
        var type = Eligible(entry);
        if (type == null) { await s.SendGameAsync(FindPrice, new FindItemPriceResponse { Code = 716, Errno = 716, Errmsg = "Item cannot be traded" }); return; }
        var range = PriceRule(type.Value);
        FindItemPrice data = new()
        {
            ItemId = req.ItemId,
            SpuId = string.IsNullOrEmpty(req.SpuId) ? Spu(entry) : req.SpuId,
            ItemExtInfo = req.ItemExtInfo,
            MinPrice = range.Min,
            MaxPrice = range.Max,
            RecommendedPrice = range.Recommended
        };
        data.PriceLadder.AddRange(range.Ladder.Select(n => (double)n));
        await s.SendGameAsync(FindPrice, new FindItemPriceResponse { Data = data });
    }

    /// <summary>
    /// Returns all of the caller's active listings, oldest first, in one page, whatever the
    /// reported page size of 10.
    /// </summary>
    private async Task Booth(GameSession s)
    {
        var page = new CQueryProductByParamWithPage { PageNo = 1, PageSize = 10, TaxRate = TaxBasisPoints };
        await market.RunAsync(s, tx => { page.TotalCount = 0; page.DataList.Clear(); var rows = Active(tx).Where(l => l.SellerId == s.Role.Id).OrderBy(l => l.SaleTimeMs).ToList(); page.TotalCount = rows.Count; page.DataList.AddRange(rows.Select(Commodity)); return 0; }, null, nameof(Booth));
        await s.SendGameAsync(OwnBooth, new CQueryPlayerBoothInfoResp { Data = page });
    }

    /// <summary>
    /// Returns active listings whose sku is in the request; unknown or sold-out skus are simply
    /// left out.
    /// </summary>
    private async Task Skus(GameSession s, QueryProductBySkuIdReq req)
    {
        var result = new CQueryProductBySkuId();
        await market.RunAsync(s, tx => { result.CommodityInfos.Clear(); result.CommodityInfos.AddRange(Active(tx).Where(l => req.SkuIds.Contains(l.Sku)).Select(Commodity)); return 0; }, null, nameof(Skus));
        await s.SendGameAsync(QuerySkus, new CQueryProductBySkuIdResp { Data = result });
    }

    /// <summary>
    /// Works like QueryProducts without the special-type and sku filters; equal prices have no
    /// secondary order.
    /// </summary>
    private async Task SearchTop(GameSession s, CSearchTopPropsRequest req)
    {
        var page = new CQueryProductByParamWithPage { ItemId = Entry(req.ItemId), IsPublicity = req.IsPublicity, PageNo = Page(req.PageNo), PageSize = Size(req.PageSize), TaxRate = TaxBasisPoints };
        page.SortFiled["item_price"] = req.SortFiled.GetValueOrDefault("item_price", "Asc");
        await market.RunAsync(s, tx => { page.TotalCount = 0; page.DataList.Clear(); var rows = FilterRows(Active(tx), req.ItemId, ETradeItemSpecialType.None, req.IsPublicity, req.UserRoleId, "", req.WhereFiled).ToList(); rows = page.SortFiled["item_price"] == "Desc" ? [.. rows.OrderByDescending(l => l.UnitPrice)] : [.. rows.OrderBy(l => l.UnitPrice)]; page.TotalCount = rows.Count; page.DataList.AddRange(rows.Skip((page.PageNo - 1) * page.PageSize).Take(page.PageSize).Select(Commodity)); return 0; }, null, nameof(SearchTop));
        await s.SendGameAsync(Search, new CSearchTopPropsResp { Data = page });
    }

    /// <summary>
    /// Runs up to MaxQueriesPerRequest independent product queries against one read of the active
    /// listings, each with its own filters, sort and paging.
    /// </summary>
    private async Task Multi(GameSession s, SQueryMultiProductByParamRequest req)
    {
        var result = new CQueryMultiProductByParamWithPageRespData();
        await market.RunAsync(s, tx =>
        {
            result.Items.Clear();
            var rows = Active(tx);
            foreach (var item in req.Items.Take(MaxQueriesPerRequest))
            {
                var page = new CQueryProductByParamWithPage { ItemId = Entry(item.ItemId), IsPublicity = item.IsPublicity, ItemSpecialType = item.ItemSpecialType, PageNo = Page(item.PageNo), PageSize = Size(item.PageSize), TaxRate = TaxBasisPoints };
                page.SortFiled["item_price"] = item.SortFiled.GetValueOrDefault("item_price", "Asc");
                var matches = FilterRows(rows, item.ItemId, item.ItemSpecialType, item.IsPublicity, item.UserRoleId, item.ShareSkuId, item.WhereFiled).ToList();
                matches = page.SortFiled["item_price"] == "Desc" ? [.. matches.OrderByDescending(l => l.UnitPrice)] : [.. matches.OrderBy(l => l.UnitPrice)];
                page.TotalCount = matches.Count;
                page.DataList.AddRange(matches.Skip((page.PageNo - 1) * page.PageSize).Take(page.PageSize).Select(Commodity));
                result.Items.Add(page);
            }
            return 0;
        }, null, nameof(Multi));
        await s.SendGameAsync(MultiQuery, new CQueryMultiProductByParamWithPageResp { Data = result });
    }

    /// <summary>
    /// A positive, parsable UserRoleId selects that role; anything else queries the caller. The
    /// state is read from the stored trade blob, not from a session, and a role without one gets
    /// 716.
    /// </summary>
    private async Task CreditScore(GameSession s, CFindUserCreditScoreRequest req)
    {
        var roleId = long.TryParse(req.UserRoleId, CultureInfo.InvariantCulture, out var parsed) && parsed > 0 ? parsed : s.Role.Id;
        DBUserTradeInfo? state = null;
        await market.RunAsync(s, tx =>
        {
            state = null;
            var raw = tx.LoadBlob(roleId, "trade_info");
            state = raw is { Length: > 0 } ? DBUserTradeInfo.Parser.ParseFrom(raw) : null;
            return 0;
        }, null, nameof(CreditScore));
        if (state == null)
        {
            await s.SendGameAsync(Credit, new CFindUserCreditScoreResponse { Code = 716, Errno = 716, Errmsg = "Role trade state missing", QueryReason = req.QueryReason });
            return;
        }
        CFindUserCreditScore data = new() { UserRoleId = roleId.ToString(CultureInfo.InvariantCulture), UserCreditScore = state.CreditPoint, CreditScoreRatio = state.CreditScoreRatio, UserCreditScoreRate = state.CreditScoreRatio, LowCreditScoreThreshold = (int)Public("TradeCreditMin", 0) };
        await s.SendGameAsync(Credit, new CFindUserCreditScoreResponse { Data = data, QueryReason = req.QueryReason });
    }

    /// <summary>
    /// Always answers with an empty page and never reads the market.
    /// </summary>
    private Task PenaltyOrders(GameSession s, CQueryPenaltyOrdersRequest req)
        => s.SendGameAsync(Penalties, new CQueryPenaltyOrdersResponse
        {
            Data = new CQueryPenaltyOrdersPage { PageNo = Page(req.PageNo), TotalCount = 0 }
        });

    /// <summary>
    /// Takes the 20 most recent sales of the entry, across all skus, for min, max and average, and
    /// lists their prices oldest first. Example: sales at 100, 120 and 110, in that order, give min
    /// 100, max 120, average 110 and points 100, 120, 110.
    /// </summary>
    private async Task Recent(GameSession s, CFindSpuRecentTransationPriceRequest req)
    {
        var result = new CFindSpuRecentTransationPrice();
        await market.RunAsync(s, tx =>
        {
            result.PointPrice.Clear();
            result.MinPrice = 0;
            result.MaxPrice = 0;
            result.AvgPrice = 0;
            var rows = tx.All<Sale>(History).Where(x => x.Entry == Entry(req.ItemId)).OrderByDescending(x => x.TimeMs).Take(20).ToList();
            result.SpuId = Spu(Entry(req.ItemId));
            if (rows.Count > 0)
            {
                result.MinPrice = rows.Min(x => x.UnitPrice);
                result.MaxPrice = rows.Max(x => x.UnitPrice);
                result.AvgPrice = rows.Average(x => (double)x.UnitPrice);
                result.PointPrice.AddRange(rows.OrderBy(x => x.TimeMs).Select(x => (double)x.UnitPrice));
            }
            return 0;
        }, null, nameof(Recent));
        await s.SendGameAsync(RecentPrice, new CFindSpuRecentTransationPriceResponse { Data = result });
    }

    /// <summary>
    /// Pages the caller's purchases newest first; an empty ItemId means all entries. TotalPrice is
    /// quantity times unit price, computed in long.
    /// </summary>
    private async Task Buys(GameSession s, QueryBuyTradeInfoRequest req)
    {
        var result = new BuyTradeInfoEntity();
        await market.RunAsync(s, tx =>
        {
            result.BuyTradeInfos.Clear();
            var rows = tx.All<Sale>(History).Where(x => x.BuyerId == s.Role.Id && (req.ItemId.Length == 0 || x.Entry == Entry(req.ItemId))).OrderByDescending(x => x.TimeMs)
                .Skip((Page(req.PageNo) - 1) * Size(req.PageSize)).Take(Size(req.PageSize));
            foreach (var x in rows)
                result.BuyTradeInfos.Add(new BuyTradeInfo { OrderId = x.Id, SerialNumber = x.Id, ItemId = x.Entry.ToString(CultureInfo.InvariantCulture), SpuId = x.Spu, TotalPrice = (long)x.UnitPrice * x.Quantity, Quantity = x.Quantity, SaleTime = x.TimeMs, UserRoleId = x.BuyerId.ToString(CultureInfo.InvariantCulture), ItemBaseInfo = ByteString.CopyFrom(character.ItemInfoOf(x.Item).ToByteArray()) });
            return 0;
        }, null, nameof(Buys));
        await s.SendGameAsync(BuyHistory, new BuyTradeInfoResponse { Data = result });
    }

    /// <summary>
    /// Pages the caller's sales newest first. An empty ItemIds list means all entries; otherwise
    /// entries are matched by their decimal text.
    /// </summary>
    private async Task Sales(GameSession s, CQuerySaleTradeInfoRequest req)
    {
        var result = new CSaleTradeInfoEntity();
        await market.RunAsync(s, tx =>
        {
            result.SaleTradeInfos.Clear();
            var rows = tx.All<Sale>(History).Where(x => x.SellerId == s.Role.Id && (req.ItemIds.Count == 0 || req.ItemIds.Contains(x.Entry.ToString(CultureInfo.InvariantCulture))))
                .OrderByDescending(x => x.TimeMs).Skip((Page(req.PageNo) - 1) * Size(req.PageSize)).Take(Size(req.PageSize));
            foreach (var x in rows)
                result.SaleTradeInfos.Add(new CSaleTradeInfo { DetailId = x.Id, OrderId = x.Id, SerialNumber = x.Id, ItemId = x.Entry.ToString(CultureInfo.InvariantCulture), SpuId = x.Spu, SkuId = x.Sku, SalePrice = x.UnitPrice, TotalPrice = (long)x.UnitPrice * x.Quantity, Quantity = x.Quantity, SaleTime = x.TimeMs, UserRoleId = x.SellerId.ToString(CultureInfo.InvariantCulture), ItemBaseInfo = ByteString.CopyFrom(character.ItemInfoOf(x.Item).ToByteArray()) });
            return 0;
        }, null, nameof(Sales));
        await s.SendGameAsync(SaleHistory, new CSaleTradeInfoResponse { Data = result });
    }
}
