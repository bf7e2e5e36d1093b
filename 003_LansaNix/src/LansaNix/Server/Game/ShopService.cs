/*
 * Serves the NPC shop: single and batch purchases, favorites, gifts and currency exchange. Each
 * role has a ShopState of purchase counters and favorites. It is loaded into session.Shop at login
 * and persisted as the "shop" blob. Purchases validate against config rows, build a copy of the
 * state, and commit that copy in the same transaction as the payment; session.Shop is replaced
 * only in the commit callback. Counters carry a period key and are treated as zero once the key no
 * longer matches the current period. Tick only detects a game-day rollover and queues a resync for
 * affected sessions.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Net;

namespace LansaNix.Server.Game;

// NPC shop: purchases, favorites, gifts and currency exchange
public sealed partial class ShopService : IGameTicker
{
    public const uint ShopSync = 5023 + 1;            // SystemMsgSC_ShopSync
    public const uint BuyCommodity = 82331 + 1;       // MSGID_BUY_COMMODITY_REQ
    public const uint CommodityCollect = 82332 + 1;   // MSGID_COMMODITY_COLLECT_REQ
    public const uint CommodityPresent = 82334 + 1;   // MSGID_COMMODITY_PRESENT_REQ
    public const uint CommodityPick = 82335 + 1;      // MSGID_COMMODITY_PICK_REQ
    public const uint CommodityPresentListNtf = 82336 + 1; // MSGID_COMMODITY_PRESENT_LIST_NTF
    public const uint CommodityGetInfo = 82337 + 1;   // MSGID_COMMODITY_GET_INFO_REQ
    public const uint SentGiftsListNtf = 82337 + 2;   // MSGID_SENT_GIFTS_LIST_NTF
    public const uint BatchBuyCommodity = 82340;      // MSGID_BATCH_BUY_COMMODITY_REQ
    public const uint ItemExchange = 0x7d5;           // 2005: MSGID_ITEM_EXCHANGE_REQ (diamonds->bind)

    // Rejection for an exchange beyond the per-exchange limit
    private const int SingleExchangeLimit = 209;

    private readonly Data.GameData _data;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly RoleStore _roles;
    private readonly SeasonService _seasons;
    private readonly WardrobeService _wardrobe;
    private readonly AwardService _awards;
    private readonly TimeProvider _clock;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    private readonly FriendStore _friends;
    private readonly MailService _mail;
    private readonly ILogger<ShopService> _log;

    // Purchase counters roll over with the game day, checked from Tick.
    private DateTime _gameDay;
    /// <summary>
    /// Starts at zero, so the first tick always performs the check.
    /// </summary>
    private TimeSpan _lastTick;

    public ShopService(Data.GameData data, CharacterService character, FunctionService functions, RoleStore roles,
        SeasonService seasons, WardrobeService wardrobe, AwardService awards, TimeProvider clock, SessionRegistry sessions,
        GameLoop loop, FriendStore friends, MailService mail, ILogger<ShopService> log)
    {
        _data = data;
        _character = character;
        _functions = functions;
        _roles = roles;
        _seasons = seasons;
        _wardrobe = wardrobe;
        _awards = awards;
        _clock = clock;
        _sessions = sessions;
        _loop = loop;
        _friends = friends;
        _mail = mail;
        _log = log;
        // The game day is taken from local time through DailyActivityService. A rollover is
        // noticed only on a later tick.
        _gameDay = DailyActivityService.GameDay(clock.GetLocalNow().DateTime);
    }

    /// <summary>
    /// Checks run at most once per second of game time. When the day changes, each session with
    /// counters is resynced, so Current drops counts whose period key has gone stale.
    /// </summary>
    public void Tick(GameTime time)
    {
        // Boundary detection once a second; everything behind it is per affected session
        if (time.Now - _lastTick < TimeSpan.FromSeconds(1)) return;
        _lastTick = time.Now;
        DateTime today = DailyActivityService.GameDay(_clock.GetLocalNow().DateTime);
        if (today == _gameDay) return; // DayReset
        _gameDay = today;
        foreach (GameSession session in _sessions.All())
        {
            // Sessions without counters have nothing that a rollover could change.
            if (session.Role is null || session.Shop?.Bought is not { Count: > 0 }) continue;
            // Post, never inline: a shop session may be mid-save inside its own
            // role action, so sending or re-entering the owner from
            // this timer is not atomic with it
            _loop.PostOwned(session, () => session.Shop is not null && session.Role is not null
                ? SyncAsync(session) : Task.CompletedTask);
        }
    }

    /// <summary>
    /// Unix seconds on the injected clock. Gift creation and expiry use it.
    /// </summary>
    private long Now => _clock.GetUtcNow().ToUnixTimeSeconds();

    /// <summary>
    /// A missing blob or a JSON null gives an empty state. Counters are migrated and saved before
    /// the shop sync and gift lists go out, so the client sees the migrated counts.
    /// </summary>
    public async Task LoginAsync(GameSession session)
    {
        byte[]? bytes = _roles.LoadShop(session.Role.Id);
        session.Shop = bytes is null
            ? new ShopState()
            : JsonSerializer.Deserialize<ShopState>(bytes) ?? new ShopState();
        // Season counters stored without a period belong to the first season
        bool migrated = false;
        foreach ((int commodityId, Counter counter) in session.Shop.Bought)
        {
            // Family 5 is the season family in Period. Rows missing from the config are left as
            // they are.
            if (counter.Period == "" && _data.Row("ShopCommodityConfig", commodityId) is { } row && Family(row) == 5)
            {
                counter.Period = "S1";
                migrated = true;
            }
        }
        // Save writes the blob directly, outside any transaction, and only when a counter changed.
        if (migrated) Save(session);
        await SyncAsync(session);
        await LoginGiftsAsync(session);
    }

    /// <summary>
    /// Only counters with a positive count in their current period are reported, and each favorite
    /// is sent as true.
    /// </summary>
    private Task SyncAsync(GameSession session)
    {
        var info = new Romsg.DBShopInfo { ShoppingCartProtocolVersion = 0 };
        foreach ((int commodityId, Counter counter) in session.Shop.Bought)
        {
            int count = Current(session, commodityId, counter);
            if (count > 0) info.CommodityBuyTimes[commodityId] = count;
        }
        foreach (int favorite in session.Shop.Favorites)
            info.CollectCommodities[favorite] = true;
        return CharacterService.SyncAsync(session, ShopSync, info);
    }

    private void Save(GameSession session) =>
        _roles.SaveShop(session.Role.Id, JsonSerializer.SerializeToUtf8Bytes(session.Shop));

    // Persistent, keyed by row id: the cart survives restarts and a shop config reload
    // by design.
    public sealed class ShopState
    {
        /// <summary>
        /// Keyed by commodity id. A stored count is trusted only while its Period matches the
        /// commodity's current period.
        /// </summary>
        public Dictionary<int, Counter> Bought { get; set; } = [];
        public HashSet<int> Favorites { get; set; } = [];
    }

    public sealed class Counter
    {
        public int Count { get; set; }
        /// <summary>
        /// Empty means either the commodity has no period family or the counter predates the season
        /// migration.
        /// </summary>
        public string Period { get; set; } = "";
    }

    // A rejection: the client's result code and a reason for logs
    private readonly record struct Fail(int Code, string Why);

    /// <summary>
    /// A resync is sent only after a successful purchase. The reply echoes the request with the
    /// charged unit price and the resulting purchase count.
    /// </summary>
    public async Task BuyAsync(GameSession session, Romsg.BuyCommodityReq req)
    {
        (int result, int price, int buyTimes) = await BuyOneAsync(session, req.CommodityId, req.Count, req.Price);
        if (result == 0) await SyncAsync(session);
        await session.SendGameAsync(BuyCommodity, new Romsg.BuyCommodityResp
        {
            Result = result, CommodityId = req.CommodityId, Count = req.Count, Price = price, BuyTimes = buyTimes
        });
    }

    // Each item of the cart is bought on its own; the reply carries every item's result.
    public async Task BatchBuyAsync(GameSession session, Romsg.BatchBuyCommodityReq req)
    {
        // Each item takes its own lock and transaction. A later failure does not undo earlier
        // successes in the same cart.
        var resp = new Romsg.BatchBuyCommodityResp();
        foreach (Romsg.BatchBuyCommodityItem item in req.Items)
        {
            (int result, int price, int buyTimes) = await BuyOneAsync(session, item.CommodityId, item.Count, item.Price);
            resp.Results.Add(new Romsg.BatchBuyCommodityItemResult
            {
                CommodityId = item.CommodityId, Result = result, Count = item.Count, Price = price, BuyTimes = buyTimes
            });
        }
        // The first failure is the session result; an empty cart is an unknown request.
        resp.Result = resp.Results.Count == 0 ? 82 : resp.Results.FirstOrDefault(r => r.Result != 0)?.Result ?? 0;
        // A single successful item is enough to resync the counters.
        if (resp.Results.Any(r => r.Result == 0)) await SyncAsync(session);
        await session.SendGameAsync(BatchBuyCommodity, resp);
    }

    /// <summary>
    /// This returns null unless the commodity's class maps to a ShopConfig row with _iShopType 3.
    /// In that case the caller falls back to FamilyEconomy. Amounts are multiplied in checked
    /// arithmetic, so an overflow throws. For example, unit 50, count 3 and 10 goods per unit give
    /// a cost of 150 and 30 goods.
    /// </summary>
    private EconomyMutation? NpcPurchase(
        GameSession session,
        JsonElement commodity,
        int commodityId,
        int count,
        int unitPrice,
        int paymentItemId,
        int itemId,
        int perPurchase,
        int priorCount,
        Counter resulting)
    {
        long classId = GameData.Int(commodity, "_iClassID");
        // With no match, FirstOrDefault yields a default JsonElement whose ValueKind is Undefined.
        // The next check rejects that.
        JsonElement shop = _data.Table("ShopConfig").Values.FirstOrDefault(s => GameData.Int(s, "_iClassID") == classId);
        if (shop.ValueKind != JsonValueKind.Object || GameData.Int(shop, "_iShopType") != 3)
            return null;

        // Item type 1 is a currency; anything else is an item asset. A payment or goods id missing
        // from ItemConfig throws here.
        EconomyAsset Currency(int id) => new(GameData.Int(_data.Row("ItemConfig", id)!.Value, "_iType") == 1
            ? EconomyAssetKind.Currency
            : EconomyAssetKind.Item, id, "");
        string purchaseKey = Guid.NewGuid().ToString("N");
        // The hash covers the raw JSON of both config rows, which ties the mutation to the config
        // as it was at purchase time.
        byte[] material = SHA256.HashData(Encoding.UTF8.GetBytes(commodity.GetRawText() + "\n" + shop.GetRawText()));
        string materialHash = Convert.ToHexString(material);
        string binding = JsonSerializer.Serialize(new
        {
            kind = 1,
            commodity = commodityId,
            quantity = count,
            unit = unitPrice,
            paymentItem = paymentItemId,
            item = itemId,
            perUnit = perPurchase,
            materialHash
        });
        byte[] parameters = JsonSerializer.SerializeToUtf8Bytes(new
        {
            kind = 1,
            success = 0,
            commodity = commodityId,
            quantity = count,
            unit = unitPrice,
            resulting = resulting.Count,
            prior = priorCount,
            period = resulting.Period,
            materialHash
        });

        // The key string embeds the role id and the random purchase key, so every call produces a
        // new one. A free commodity has no payment quantity.
        return new EconomyMutation(
            purchaseKey,
            session.Account,
            session.Role!.Id,
            "npc-shop-buy",
            binding,
            "npc-shop/" + session.Role.Id.ToString(CultureInfo.InvariantCulture) + "/" + purchaseKey,
            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            paymentItemId <= 0 || unitPrice <= 0 ? [] : [new EconomyQuantity(Currency(paymentItemId), checked((long)unitPrice * count))],
            [new EconomyQuantity(Currency(itemId), checked((long)perPurchase * count))],
            parameters);
    }

    /// <summary>
    /// Buys one commodity under the session lock and returns the result, the unit price and the
    /// count bought in the commodity's period afterwards. An appearance is lit up through the
    /// wardrobe with its award; goods go to the bag. The counter commits with the payment.
    /// </summary>
    private async Task<(int Result, int Price, int BuyTimes)> BuyOneAsync(GameSession session, int commodityId, int count, int price)
    {
        // A session without a role or progress is refused before any lock is taken.
        if (session.Role is null || session.Progress is null) return (28, 0, 0);
        using var guard = await CharacterService.Lock(session);
        if (ShopCommodityConfig.Get(_data, commodityId) is not { } commodity) return (2301, 0, 0);
        JsonElement row = commodity.Row;
        int unit = UnitPrice(session, row);
        // Prior is the count in the commodity's current period, so a stale counter reads as 0.
        int prior = Current(session, commodityId, session.Shop.Bought.GetValueOrDefault(commodityId));
        // The client's price must be the one charged, so a price change refuses the purchase.
        Fail? fail = (count <= 0 || price != unit ? new Fail(82, $"count {count} at {price}, price {unit}") : (Fail?)null)
            ?? Unavailable(session, row) ?? Malformed(row, (int)commodity.AppearanceId, count, unit)
            ?? (commodity.PurchaseNum > 0 && prior + (long)count > commodity.PurchaseNum
                ? new Fail(2304, $"bought {prior} of {commodity.PurchaseNum}") : (Fail?)null);
        // The checks run in order: count and price, then availability, then malformation, then the
        // period limit. The limit is summed as a long; for example, limit 5, prior 4 and count 2
        // give 6, which is refused with 2304.
        if (fail is { } refused)
        {
            _log.LogInformation("{Name} cannot buy commodity {Commodity}: {Why}", session.Role.Name, commodityId, refused.Why);
            // A refusal reports the current price and the unchanged count, so the client can
            // correct itself.
            return (refused.Code, unit, prior);
        }
        // Changes go to a deep copy. A failed commit leaves session.Shop as it was.
        ShopState next = Copy(session.Shop);
        // The counter is rewritten with the current period key. A count kept under an older key is
        // therefore replaced rather than added to.
        Counter resulting = next.Bought[commodityId] = new Counter { Count = prior + count, Period = Period(Family(row), session) };
        int payment = PaymentItem(row);
        (int, long)[] cost = payment > 0 && unit > 0 ? [(payment, checked((long)unit * count))] : [];
        // The new state is written inside the purchase transaction on both branches.
        void Persist(RoleItemPlanBuilder tx) => tx.RoleBlob(session.Role.Id, "shop", JsonSerializer.SerializeToUtf8Bytes(next));
        int result;
        if (commodity.AppearanceId > 0)
        {
            AwardPlan bonus;
            try { bonus = _awards.Resolve(session, commodity.AppearanceAwardId); }
            catch (Exception) { return (2324, unit, prior); }
            // The appearance goes through the wardrobe with its parts, cost and award.
            // session.Shop is swapped only when the purchase commits.
            result = await _wardrobe.BuyFromShopLockedAsync(session, (int)commodity.AppearanceId, Parts(row), cost, bonus,
                Persist, () => session.Shop = next, new { commodity = commodityId, count, unit, prior, resulting = resulting.Count, period = resulting.Period });
        }
        else
        {
            // The commodity's item id and GoodsPerUnit decide the goods. The total count is
            // multiplied in checked arithmetic.
            int item = (int)commodity.ItemId, perUnit = GoodsPerUnit(row);
            (int, int)[] goods = [(item, checked(perUnit * count))];
            EconomyMutation economy = NpcPurchase(session, row, commodityId, count, unit, payment, item, perUnit, prior, resulting)
                ?? _character.FamilyEconomy(session, "cd13a/shop-buy", cost, goods, new { commodity = commodityId, count, unit, prior, resulting = resulting.Count, period = resulting.Period });
            // The counter blob and the economy mutation ride in the same transaction as the
            // exchange.
            var bought = await _character.ExchangeLockedAsync(session, cost, goods, null, true, true,
                tx => { Persist(tx); tx.WithEconomy(economy); }, committed: () => session.Shop = next);
            result = bought is null ? _character.ShortageOf(session, cost) : 0;
        }
        _log.LogInformation("{Name} buys commodity {Commodity} x{Count} at {Price}: {Result}", session.Role.Name, commodityId, count, unit, result);
        // On failure the client gets the prior count, because the new counter was never committed.
        return (result, unit, result == 0 ? resulting.Count : prior);
    }

    /// <summary>
    /// The reply is always empty, whatever the request.
    /// </summary>
    public Task CommodityInfoAsync(GameSession session, Romsg.CommodityGetInfoReq req) =>
        // empty records
        session.SendGameAsync(CommodityGetInfo, new Romsg.CommodityGetInfoResp());

    /// <summary>
    /// Null means the commodity can be bought. Otherwise the first failed check is returned with
    /// its client code.
    /// </summary>
    private Fail? Unavailable(GameSession session, JsonElement commodity)
    {
        // A season change during the session requires a new login
        if (session.SeasonState is { } seasonSnapshot && seasonSnapshot.SeasonId != _seasons.SeasonId)
            return new Fail(2302, "season changed; login required");
        long classId = GameData.Int(commodity, "_iClassID");
        // The commodity's class must exist in ShopConfig at all.
        if (!_data.Table("ShopConfig").Values.Any(s => GameData.Int(s, "_iClassID") == classId))
            return new Fail(2323, "no shop");
        long feature = GameData.Int(commodity, "_iFunctionId");
        if (feature > 0 && !_functions.IsOpen(session, feature)) return new Fail(2302, $"function {feature} closed");
        // Each of the two condition ids is checked only when it is positive.
        foreach (string timeslotKey in new[] { "_iIsBuy", "_iIsLock" })
        {
            long timeslot = GameData.Int(commodity, timeslotKey);
            if (timeslot > 0 && !_functions.ConditionMet(session, timeslot)) return new Fail(2311, $"{timeslotKey} {timeslot}");
        }
        // _kMultiverseArray carries playbook ids; 0 means any
        if (commodity.TryGetProperty("_kMultiverseArray", out JsonElement multiSeason) &&
            multiSeason.ValueKind == JsonValueKind.Array &&
            multiSeason.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToList() is { Count: > 0 } seasons &&
            !seasons.Contains(0) && !seasons.Contains(session.SeasonState?.PlayBookId ?? _seasons.PlayBook))
            return new Fail(2303, "other season");
        // This point is reached only when the multiverse list is missing, empty, contains 0, or
        // contains the session's playbook. Without a season snapshot, the service's current
        // playbook is used instead.
        return null;
    }

    // Base price is the second _kItemPerPrice element; _iDiscount scales it and the merchant
    // skill discount reduces it, both in ten-thousandths, rounded up.
    private int UnitPrice(GameSession session, JsonElement commodity)
    {
        // For example, base 1000 with _iDiscount 8000 gives 800, and a merchant discount of 500
        // gives 800 × 0.95 = 760. Base 99 at 5000 gives 49.5, which rounds up to 50.
        long basePrice = PricePart(commodity, 1);
        long parent = GameData.Int(commodity, "_iDiscount");
        long merchant = GameData.Int(commodity, "_iMerchantDiscount") > 0 ? MerchantDiscount(session) : 0;
        // With no discount the base price is returned as a cast, with no rounding step.
        if (parent <= 0 && merchant <= 0) return (int)basePrice;
        decimal price = basePrice;
        if (parent > 0) price *= parent / 10000m;
        if (merchant > 0) price *= 1 - merchant / 10000m;
        return (int)Math.Ceiling(price);
    }

    // Ten-thousandths from the merchant skill's current level row
    private long MerchantDiscount(GameSession session)
    {
        // A missing parameter, or one that is not a number, falls back to the built-in default
        // skill id.
        int skill = _data.Table("PublicParamConfig").TryGetValue("DiscountMerchantSkill", out JsonElement p)
            ? (int)(Data.GameData.Number(p) ?? 16001) : 16001;
        int level = session.Progress?.Skills.GetValueOrDefault(skill) ?? 0;
        // A role without the skill gets no discount.
        if (level <= 0) return 0;
        JsonElement row = _data.Table("SkillConfig").Values.FirstOrDefault(r =>
            GameData.Int(r, "_iSkillID") == skill && GameData.Int(r, "_iLevel") == level);
        // The second _kSpSkillParam value is clamped to 0 through 10000, so the discount never
        // exceeds the whole price. A missing level row gives 0.
        return row.ValueKind == JsonValueKind.Object && row.TryGetProperty("_kSpSkillParam", out JsonElement param) &&
               param.ValueKind == JsonValueKind.Array && param.GetArrayLength() >= 2
            ? Math.Clamp((long)(GameData.Number(param[1]) ?? 0), 0, 10000) : 0;
    }

    // Goods per purchased unit: the larger of _iItemPerMount and _iIsShowCount, at least 1.
    private static int GoodsPerUnit(JsonElement commodity)
    {
        var config = new ShopCommodityConfig(commodity);
        long perMount = config.ItemPerMount;
        long grid = config.IsShowCount;
        // For example, _iItemPerMount 1 and _iIsShowCount 10 give 10 goods per unit. Both at 0
        // give 1.
        return (int)Math.Clamp(Math.Max(perMount, grid), 1, int.MaxValue);
    }

    // First _kItemPerPrice element is the payment currency
    private static int PaymentItem(JsonElement commodity)
    {
        return (int)PricePart(commodity, 0);
    }

    private static long PricePart(JsonElement commodity, int index)
    {
        // A missing field, a value that is not an array, or an array that is too short gives 0. A
        // payment id or price of 0 means the purchase is free.
        return commodity.TryGetProperty("_kItemPerPrice", out JsonElement price) &&
               price.ValueKind == JsonValueKind.Array && price.GetArrayLength() > index
            ? (long)(GameData.Number(price[index]) ?? 0) : 0;
    }

    // One commodity awards one appearance OR one item, never both. A paid unit must name a
    // configured currency; an appearance is bought one at a time.
    private Fail? Malformed(JsonElement commodity, int appearance, int count, int unit)
    {
        int currency = PaymentItem(commodity);
        int item = (int)GameData.Int(commodity, "_iItemId");
        // The conditions group as unit < 0, or currency < 0, or (currency > 0 and the currency is
        // missing from ItemConfig). Currency 0 is allowed as free.
        if (unit < 0 || currency < 0 || currency > 0 && _data.Row("ItemConfig", currency) is null)
            return new Fail(2301, $"payment {currency} x{unit} not configured");
        if (appearance > 0)
        {
            if (item != 0) return new Fail(2301, $"appearance {appearance} with item {item}");
            // An appearance commodity may name no item, and it is bought exactly one at a time.
            return count == 1 ? null : new Fail(82, "appearance count");
        }
        // appearance < 0 (AppearanceID == -1 absent sentinel) is malformed as well
        return appearance < 0 || item <= 0 || _data.Row("ItemConfig", item) is null
            ? new Fail(2301, $"goods {item} not configured") : null;
    }

    // Positive ids of the row's _kAppearanceParts array
    private static List<int> Parts(JsonElement commodity)
    {
        // Non-positive ids and ids beyond int range are dropped. A missing array gives no parts.
        return commodity.TryGetProperty("_kAppearanceParts", out JsonElement array) && array.ValueKind == JsonValueKind.Array
            ? array.EnumerateArray().Select(p => (long)(GameData.Number(p) ?? 0)).Where(id => id > 0 && id <= int.MaxValue)
                .Select(id => (int)id).ToList()
            : [];
    }

    /// <summary>
    /// Counters are copied as new objects, so editing the copy cannot alter session.Shop before a
    /// commit.
    /// </summary>
    private static ShopState Copy(ShopState state) => new()
    {
        Bought = state.Bought.ToDictionary(p => p.Key, p => new Counter { Count = p.Value.Count, Period = p.Value.Period }),
        Favorites = [.. state.Favorites]
    };

    // _iPurchaseTimesLimit selects the purchase period family (see Period).
    private static long Family(JsonElement commodity) => GameData.Int(commodity, "_iPurchaseTimesLimit");

    // Purchase key by family: 1 day (yyyyMMdd); 2 ISO week (yyyyWw); 3 month (yyyyMM);
    // 5 season (S<id>); anything else has no period.
    private string Period(long family, GameSession session)
    {
        // The week key uses ISO week-year, which can differ from the calendar year near a year
        // boundary. The week number is not zero-padded.
        DateTime day = DailyActivityService.GameDay(_clock.GetLocalNow().DateTime);
        return family switch
        {
            1 => day.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
            2 => $"{ISOWeek.GetYear(day)}W{ISOWeek.GetWeekOfYear(day)}",
            3 => day.ToString("yyyyMM", CultureInfo.InvariantCulture),
            5 => $"S{session.SeasonState?.SeasonId ?? 1}",
            _ => ""
        };
    }

    // Current count in the commodity's own period; 0 when the stored key belongs to an
    // earlier rollover.
    private int Current(GameSession session, int commodityId, Counter? counter)
    {
        // If the commodity row is gone from the config, the stored count is returned whatever its
        // period.
        if (counter is null) return 0;
        return _data.Row("ShopCommodityConfig", commodityId) is { } row && counter.Period != Period(Family(row), session)
            ? 0 : counter.Count;
    }

    public async Task CollectAsync(GameSession session, Romsg.CommodityCollectReq req)
    {
        using var guard = await CharacterService.Lock(session);
        session.Owners.Current.BindPresentation(session);
        // An unknown commodity gives 2301. An operation other than Add or Remove gives 82.
        bool known = _data.Row("ShopCommodityConfig", req.CommodityId) is not null;
        int code = !known ? 2301
            : req.OpType == Romsg.CollectOperateType.Add || req.OpType == Romsg.CollectOperateType.Remove
                ? 0 : 82;
        if (code == 0)
        {
            // The state is rebuilt from copies, so a failed commit leaves session.Shop unchanged.
            // Adding a favorite twice, or removing one that is absent, still commits.
            var next = new ShopState { Favorites = [.. session.Shop.Favorites], Bought = session.Shop.Bought.ToDictionary(p => p.Key, p => new Counter { Count = p.Value.Count, Period = p.Value.Period }) };
            if (req.OpType == Romsg.CollectOperateType.Add) next.Favorites.Add(req.CommodityId);
            else next.Favorites.Remove(req.CommodityId);
            var plan = _roles.NewTransaction();
            plan.ItemDelta(session.Role!.Id, session.Items, session.Items);
            plan.RoleBlob(session.Role.Id, "shop", JsonSerializer.SerializeToUtf8Bytes(next));
            plan.WithEconomy(_character.FamilyEconomy(
                session,
                "cd13a/shop-favorite",
                [],
                [],
                next));
            // session.Shop is replaced only in the commit callback. The sync that follows reports
            // the new favorites.
            await _roles.CommitAsync(plan, "shop/favorite", _ => session.Shop = next);
            await SyncAsync(session);
        }
        await session.SendGameAsync(CommodityCollect, new Romsg.CommodityCollectResp
        {
            Result = code, CommodityId = req.CommodityId, NpcId = req.NpcId, OpType = req.OpType
        });
    }

    public async Task ExchangeCurrencyAsync(GameSession session, Romsg.ItemExchangeReq req)
    {
        int result = await RedeemAsync(session, req);
        await session.SendGameAsync(ItemExchange, new Romsg.ItemExchangeResp { Result = result });
    }

    /// <summary>
    /// Validation runs before the lock: a missing role or progress, a bad config row, a closed
    /// function, a non-positive count, then the two limit checks.
    /// </summary>
    private async Task<int> RedeemAsync(GameSession session, Romsg.ItemExchangeReq req)
    {
        if (session.Role is null || session.Progress is null) return 28;
        if (ItemExchangeConfig.Get(_data, req.ItemId) is not { Rate: > 0, TargetId: > 0 } row
            || _data.Row("ItemConfig", row.TargetId) is null || _data.Row("ItemConfig", req.ItemId) is null)
            return 82;                                // ExInvalidItem (10) folds into UNKNOWN
        if (row.Function > 0 && !_functions.IsOpen(session, row.Function)) return 2057;
        if (req.Count <= 0) return 82;
        if (row.SingleLimit > 0 && req.Count > row.SingleLimit) return SingleExchangeLimit;
        // A total beyond the column type is a limit rejection, never wrapped into range
        if (req.Count > int.MaxValue / row.Rate) return SingleExchangeLimit;
        long gained = req.Count * row.Rate;
        (int, long)[] cost = [((int)req.ItemId, req.Count)];
        (int, int)[] goods = [((int)row.TargetId, (int)gained)];
        // The lock is taken only after all the checks pass. The exchange and its economy mutation
        // then commit together.
        using var guard = await CharacterService.Lock(session);
        EconomyMutation economy = _character.FamilyEconomy(session, "cd13a/shop-currency-redemption", cost, goods, new { req.ItemId, req.Count, row.Rate, row.TargetId, gained, row.Function });
        // No reward popup here, unlike a gift payment.
        var committed = await _character.ExchangeLockedAsync(session, cost, goods,
            null, false, true, tx => tx.WithEconomy(economy));
        // A failed exchange is reported through ShortageOf on the item being spent.
        return committed is not null ? 0 : _character.ShortageOf(session, cost);
    }
}
