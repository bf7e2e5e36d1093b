using System.Globalization;
using System.Text.Json;
using Romsg;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;

namespace LansaNix.Server.Http;

/// <summary>
/// Read-only panel over a built game asset directory and the accounts store.
/// </summary>
public sealed partial class PanelBackend : IPanelBackend
{
    /// <summary>The active offers behind the market, credential fields left empty: listings and the open stalls.</summary>
    private List<MarketOffer> Offers(MarketSnapshot market)
    {
        // Only listings with stock left that have not expired are offered.
        List<MarketOffer> offers = [.. market.Listings.Where(l => Open(l, market.NowMs)).Select(l => new MarketOffer(
            l.Entry, new PanelOffer("Exchange", "Character " + l.SellerId.ToString(CultureInfo.InvariantCulture), "", l.UnitPrice,
                CurrencyName(l.Currency), l.Quantity, DateTimeOffset.FromUnixTimeMilliseconds(l.SaleTimeMs),
                l.ExpiresAtMs > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(l.ExpiresAtMs) : null,
                l.PublicUntilMs > market.NowMs ? DateTimeOffset.FromUnixTimeMilliseconds(l.PublicUntilMs) : null)))];
        foreach (StallsService.StallRow stall in market.Stalls.Where(s => !s.Ended))
        {
            // Sold-out stock lines are dropped, but the stall itself stays open.
            offers.AddRange(stall.Stock.Where(line => line.Item.Stack > 0).Select(line => new MarketOffer(
                line.Item.Entry, new PanelOffer("Stall", stall.SystemId > 0 ? StallTitle(stall) : stall.OwnerName, MapName(stall.Scene),
                    line.Price, CurrencyName(line.Currency), line.Item.Stack, DateTimeOffset.FromUnixTimeSeconds(stall.OpenTime),
                    stall.Timeout > 0 ? DateTimeOffset.FromUnixTimeSeconds(stall.Timeout) : null, null))));
        }
        return offers;
    }

    /// <summary>A listing is on sale while it has stock unclaimed and has not expired.</summary>
    private static bool Open(TradeService.Listing l, long nowMs) => l.Quantity > 0 && (l.ExpiresAtMs == 0 || l.ExpiresAtMs > nowMs);

    private static string StallTitle(StallsService.StallRow stall) => stall.Title.Length > 0 ? stall.Title : "Merchant";

    /// <summary>
    /// Currency 0 or below means the stall trades in Zeny rather than an item.
    /// </summary>
    private string CurrencyName(int currency) => currency > 0 ? ItemName(currency) : "Zeny";

    /// <summary>The noun every native list gives a kind's pool, fitted around "no X set up yet".</summary>
    private static string AuctionKind(AuctionType type) => type switch
    {
        AuctionType.Guild => "Guild auction",
        AuctionType.World => "World auction",
        AuctionType.Act => "Event auction",
        AuctionType.Dungeon => "Dungeon auction",
        AuctionType.Territory => "Territory auction",
        _ => "Auction",
    };

    private async Task<MarketSnapshot> MarketSnapshotAsync()
    {
        Task<MarketSnapshot> task;
        DateTimeOffset snapshotAt;
        lock (_gate)
        {
            snapshotAt = _time.GetUtcNow();
            // Rebuild when nothing is cached, when the last read faulted, or when a finished read
            // is older than MarketTtl. A read still in flight is always shared, so concurrent
            // callers await one task instead of each starting a store read.
            if (_market is null || _market.IsFaulted || (_market.IsCompleted && snapshotAt - _marketAt >= MarketTtl))
            {
                // The task is started and stored under the lock but awaited outside it, so the
                // lock is never held across I/O. The snapshot time doubles as the "now" used to
                // decide which listings are still open.
                _market = ReadMarketAsync(snapshotAt.ToUnixTimeMilliseconds());
                _marketAt = snapshotAt;
            }

            task = _market;
        }
        // A faulted task still throws to every caller already waiting on it. Only the next call
        // replaces it.
        return await task;
    }

    /// <summary>The whole market: active listings, completed orders, player stalls, and real auctions.</summary>
    private async Task<MarketSnapshot> ReadMarketAsync(long nowMs) =>
        new(await MarketRecordsAsync<TradeService.Listing>("trade_listing"),
            await MarketRecordsAsync<TradeService.Sale>("trade_history"),
            await MarketRecordsAsync<StallsService.StallRow>("stall"),
            await _accounts.ReadAsync<List<AuctionStore.Item>>(new AuctionReadPlan(AuctionReadKind.All, 0, true, null, null)),
            await _accounts.ReadAsync<GuildStore.MarketState>(new GuildReadPlan(GuildReadKind.Market, 0, "")) ?? new GuildStore.MarketState(),
            nowMs);

    /// <summary>The JSON records for one of the market kinds, skipping rows the store cannot hand back as that kind.</summary>
    private async Task<List<T>> MarketRecordsAsync<T>(string kind) where T : class
    {
        List<(string Id, string Json)>? rows = await _accounts.ReadAsync<List<(string Id, string Json)>>(new MarketRecordReadPlan(kind, null));
        // Rows whose JSON fails to deserialize, or that decode to null, are dropped rather than
        // failing the whole snapshot.
        return rows!.Select(r => Decode<T>(r.Json)).OfType<T>().ToList();
    }

    /// <summary>One market record from its stored JSON form, or null when that form no longer deserializes.</summary>
    private static T? Decode<T>(string json) where T : class
    {
        try { return JsonSerializer.Deserialize<T>(json); }
        catch (JsonException) { return null; }
    }

    public async Task<PanelItemPage> FindItemsAsync(PanelItemQuery query)
    {
        PanelCatalog catalog = await CatalogAsync();
        // NumberStyles.None accepts digits only, so "-5", " 12" and "1e3" search by name instead.
        // Text that is not a number leaves -1, which never matches an id.
        long exactId = long.TryParse(query.Text, NumberStyles.None, CultureInfo.InvariantCulture, out long parsed) ? parsed : -1;
        // An exact id match returns that single item with no filters applied, even when the query
        // sets a type or level.
        if (exactId >= 0 && catalog.ItemSummary(exactId) is { } exact)
        {
            return new PanelItemPage([exact], 1, 1, query.PageSize, catalog.Types, catalog.Qualities);
        }

        // Items sharing a name, ignoring case, collapse into one row, so the total counts names
        // and not ids. The sort ends with Id so paging stays stable.
        List<PanelItemSummary> matching = catalog.Items.Where(i =>
            (query.Text.Length == 0 || i.Name.Contains(query.Text, StringComparison.OrdinalIgnoreCase)) &&
            (query.Type == 0 || i.Type == query.Type) && (query.Quality == 0 || i.Quality == query.Quality) &&
            (query.MinLevel == 0 || i.Level >= query.MinLevel) && (query.MaxLevel == 0 || i.Level <= query.MaxLevel))
            .GroupBy(i => i.Name, StringComparer.OrdinalIgnoreCase).Select(g => ItemRow(catalog, [.. g]))
            .OrderBy(i => i.Name, StringComparer.OrdinalIgnoreCase).ThenBy(i => i.Id).ToList();
        return new PanelItemPage(Page(matching, query.Page, query.PageSize), matching.Count, query.Page, query.PageSize, catalog.Types, catalog.Qualities);
    }

    /// <summary>
    /// The representative is the variant mapped to the most ids, with the lowest id breaking ties.
    /// Level becomes the range across all variants.
    /// </summary>
    private static PanelItemSummary ItemRow(PanelCatalog catalog, List<PanelItemSummary> variants) =>
        variants.OrderByDescending(v => catalog.IdsOf(v.Id).Count).ThenBy(v => v.Id).First() with
        {
            Level = variants.Min(v => v.Level), MaxLevel = variants.Max(v => v.Level), Variants = variants.Count,
        };

    /// <summary>One item by its reference code alone, from the loaded catalog.</summary>
    public async Task<PanelItem?> ItemAsync(long id) => (await CatalogAsync()).Item(id);

    public async Task<PanelMonsterPage> FindMonstersAsync(PanelMonsterQuery query)
    {
        PanelCatalog catalog = await CatalogAsync();
        Dictionary<long, List<PanelSpawn>> spawns = await SpawnIndexAsync();

        long exactId = long.TryParse(query.Text, NumberStyles.None, CultureInfo.InvariantCulture, out long parsed) ? parsed : -1;
        // As with items, an exact id bypasses every filter, including the actor filter.
        if (exactId >= 0 && catalog.MonstersById.TryGetValue(exactId, out MonsterGroup? exact))
        {
            return new PanelMonsterPage([exact.Rep.Summary], 1, 1, query.PageSize, catalog.Elements, catalog.Races, catalog.Sizes);
        }

        // Template entries are removed before the name grouping, so they never widen a row's level
        // or HP range.
        List<PanelMonsterSummary> matching = catalog.Monsters.Where(g => !Actor(g, spawns)).Where(g =>
            (query.Text.Length == 0 || g.Rep.Summary.Name.Contains(query.Text, StringComparison.OrdinalIgnoreCase)) &&
            (query.Element == 0 || g.Rep.Summary.Element == query.Element) && (query.Race == 0 || g.Rep.RaceId == query.Race) &&
            (query.Size == 0 || g.Rep.SizeId == query.Size) && (query.Rank.Length == 0 || g.Rep.Summary.Rank == query.Rank) &&
            (query.MinLevel == 0 || g.Rep.Summary.Level >= query.MinLevel) && (query.MaxLevel == 0 || g.Rep.Summary.Level <= query.MaxLevel))
            .GroupBy(g => g.Rep.Summary.Name, StringComparer.OrdinalIgnoreCase).Select(g => MonsterRow([.. g], spawns))
            .OrderBy(m => m.Level).ThenBy(m => m.Name, StringComparer.OrdinalIgnoreCase).ToList();
        return new PanelMonsterPage(Page(matching, query.Page, query.PageSize), matching.Count, query.Page, query.PageSize, catalog.Elements, catalog.Races, catalog.Sizes);
    }

    /// <summary>The spawns of every table row in one monster group, so its variants rank by where they are actually worth hunting.</summary>
    private static int Spawned(MonsterGroup group, IReadOnlyDictionary<long, List<PanelSpawn>> spawns) =>
        group.Members.Sum(m => spawns.GetValueOrDefault(m.Summary.Id)?.Sum(s => s.Count) ?? 0);

    /// <summary>
    /// A template entry rather than a mob: level 1 or below, hit points at or above the actor threshold, and no placed spawn.
    /// </summary>
    private static bool Actor(MonsterGroup group, IReadOnlyDictionary<long, List<PanelSpawn>> spawns) =>
        group.Rep.Summary.Level <= 1 && group.Rep.Summary.Hp >= ActorHp && Spawned(group, spawns) == 0;

    private static PanelMonsterSummary MonsterRow(List<MonsterGroup> variants, IReadOnlyDictionary<long, List<PanelSpawn>> spawns)
    {
        // The most-spawned variant represents the row, with the lowest id breaking ties. Its icon
        // is kept unless it is empty; the first non-empty icon among the other variants is used
        // instead, or an empty string when none has one.
        PanelMonsterSummary rep = variants.OrderByDescending(v => Spawned(v, spawns)).ThenBy(v => v.Rep.Summary.Id).First().Rep.Summary;
        return rep with
        {
            Level = variants.Min(v => v.Rep.Summary.Level), MaxLevel = variants.Max(v => v.Rep.Summary.Level),
            Hp = variants.Min(v => v.Rep.Summary.Hp), MaxHp = variants.Max(v => v.Rep.Summary.Hp),
            Variants = variants.Count, Icon = rep.Icon.Length > 0 ? rep.Icon : variants.Select(v => v.Rep.Summary.Icon).FirstOrDefault(i => i.Length > 0) ?? "",
        };
    }

    /// <summary>One monster group, named by any one of its ids.</summary>
    public async Task<PanelMonster?> MonsterAsync(long id)
    {
        PanelCatalog catalog = await CatalogAsync();
        Dictionary<long, List<PanelSpawn>> spawns = await SpawnIndexAsync();
        if (!catalog.MonstersById.TryGetValue(id, out MonsterGroup? group)) return null;

        // The requested group stays in even when it counts as an actor, so a lookup by its id
        // still shows it among its variants.
        List<MonsterGroup> variants = [.. catalog.MonstersNamed(group.Rep.Summary.Name).Where(v => v == group || !Actor(v, spawns)).OrderBy(v => v.Rep.Summary.Level).ThenBy(v => v.Rep.Summary.Hp).ThenBy(v => v.Rep.Summary.Id)];
        List<PanelSpawn> shared = MergeSpawns(variants.SelectMany(v => v.Ids).SelectMany(i => spawns.GetValueOrDefault(i) ?? []));
        List<PanelMonsterVariant> forms = [.. variants.Select(v => new PanelMonsterVariant(v.Rep.Summary.Id, v.Ids,
            v.Rep.Summary.Level, v.Rep.Summary.Hp, v.Rep.Summary.Size, v.Rep.Summary.Rank, v.Rep.Summary.ElementName,
            new List<string>().Concat(v.Ids.SelectMany(i => spawns.GetValueOrDefault(i) ?? []).Select(s => s.Map)).Distinct(StringComparer.OrdinalIgnoreCase).ToList()))];

        MonsterEntry rep = group.Rep;
        // The summary carries the requested id, not the representative's, so the page echoes what
        // was asked for.
        return new PanelMonster(rep.Summary with { Id = id }, rep.Stats, rep.Speed, MergeDrops(variants), shared, group.Ids, forms);
    }

    /// <summary>One list row per map, counts added and the shortest respawn kept.</summary>
    private static List<PanelSpawn> MergeSpawns(IEnumerable<PanelSpawn> spawns) =>
        [.. spawns.GroupBy(s => s.MapId).Select(g => g.First() with
        {
            Count = g.Sum(s => s.Count),
            RespawnSeconds = g.Min(s => s.RespawnSeconds),
        }).OrderByDescending(s => s.Count).ThenBy(s => s.Map, StringComparer.OrdinalIgnoreCase)];
}
