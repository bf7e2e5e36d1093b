/*
 * Builds economy ledger mutations for territory-war rewards, and snapshots of the holdings tied up
 * in territory wars and guild treasuries. PendingSource and SiegeMailSource flatten per-role award
 * lists and resolve each entry to a catalog asset, throwing on any entry the catalog lacks. Each
 * returns one mutation with per-asset totals and per-role deltas, or null when no positive grant
 * remains. WarsHoldings and GuildHoldings turn world drops, unsettled bids and guild resources
 * into dictionaries keyed by owner, asset and location, rejecting negative amounts and skipping
 * zeros.
 */
using System.Globalization;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    private EventEconomyMutation PendingSource(IReadOnlyDictionary<long, List<Grant>> awards, string kind, string sourceKey)
    {
        EconomyCatalog catalog = EventEconomy.Catalog(_data);
        // Entries 100 and 101 and non-positive counts are filtered before the catalog lookup, so
        // they never reach the throw. ToArray runs every lookup at once, so an unknown entry fails
        // before any mutation is built.
        var grants = awards.SelectMany(pair => pair.Value.Where(g => g.Count > 0 && g.Entry is not 100 and not 101)
            .Select(grant => (pair.Key, Grant: grant, Asset: catalog.TryAsset(grant.Entry, out var a) ? a : throw new InvalidOperationException("Uncatalogued territory award " + grant.Entry))))
            .ToArray();
        // Totals are summed twice: by asset across all roles, and by role and asset. For example,
        // role 7 with counts 2 and 3 of one asset gives an owner delta of 5. Checked addition
        // throws on overflow instead of wrapping.
        EventEconomyMutation mutation = null;  if (grants.Length != 0) mutation = new EventEconomyMutation(catalog, Guid.NewGuid().ToString("N"), "realm", 0, "event/territory-" + kind, sourceKey, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), [],
            grants.GroupBy(x => x.Asset).Select(g => new EconomyQuantity(g.Key, g.Aggregate(0L, (n, x) => checked(n + x.Grant.Count)))).ToArray(), grants.GroupBy(x => (x.Key, x.Asset)).Select(g => new EventEconomyOwnerDelta(new(EconomyOwnerKind.Role, g.Key.Key.ToString(CultureInfo.InvariantCulture)), g.Key.Asset, g.Aggregate(0L, (n, x) => checked(n + x.Grant.Count)))).ToArray(),
            JsonSerializer.SerializeToUtf8Bytes(new
                { Kind = kind, Source = sourceKey, Grants = grants.Select(x => new { Owner = x.Key, Entry = x.Grant.Entry, Count = x.Grant.Count, Bind = x.Grant.Bind }) }), EconomyReason.ActivityReward, EconomyReason.ItemUse, EconomyReason.MailDelivery);
        return mutation;
    }

    /// <summary>
    /// Works like PendingSource but for mail attachments. No entries are excluded, the source name
    /// is fixed, and the payload carries no kind.
    /// </summary>
    private EventEconomyMutation SiegeMailSource(IReadOnlyDictionary<long, List<MailService.Attachment>> awards, string sourceKey)
    {
        EconomyCatalog catalog = EventEconomy.Catalog(_data);
        var grants = awards.SelectMany(pair => pair.Value.Where(g => g.Count > 0)
            .Select(grant => (pair.Key, Grant: grant, Asset: catalog.TryAsset(grant.Entry, out var a) ? a : throw new InvalidOperationException("Uncatalogued siege mail award " + grant.Entry))))
            .ToArray();
        EventEconomyMutation mutation = null;
        if (grants.Length != 0) mutation = new EventEconomyMutation(catalog, Guid.NewGuid().ToString("N"), "realm", 0, "event/territory-siege-settle", sourceKey, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), [],
            grants.GroupBy(x => x.Asset).Select(g => new EconomyQuantity(g.Key, g.Aggregate(0L, (n, x) => checked(n + x.Grant.Count)))).ToArray(), grants.GroupBy(x => (x.Key, x.Asset)).Select(g => new EventEconomyOwnerDelta(new(EconomyOwnerKind.Role, g.Key.Key.ToString(CultureInfo.InvariantCulture)), g.Key.Asset, g.Aggregate(0L, (n, x) => checked(n + x.Grant.Count)))).ToArray(),
            JsonSerializer.SerializeToUtf8Bytes(new
                { Source = sourceKey, Grants = grants.Select(x => new { Owner = x.Key, Entry = x.Grant.Entry, Count = x.Grant.Count, Bind = x.Grant.Bind }) }), EconomyReason.ActivityReward, EconomyReason.ItemUse, EconomyReason.MailDelivery);
        return mutation;
    }

    /// <summary>
    /// Amounts are keyed by owner, asset and location, and the prefix defaults to "active/". A bid
    /// by guild 9 in epoch e1, round 2, zone 4 gets the location "active/bid/e1/2/4/9".
    /// </summary>
    private static Dictionary<(EconomyOwner Owner, EconomyAsset Asset, string Location), long> WarsHoldings(WorldState source, string prefix = "active/")
    {
        var result = new Dictionary<(EconomyOwner, EconomyAsset, string), long>();
        void Add(EconomyOwner owner, EconomyAsset asset, string location, long amount)
        {
            // Any negative amount aborts the whole snapshot, while zero is dropped so it never
            // creates a key.
            if (amount < 0) throw new InvalidOperationException("Negative territory holding.");
            if (amount == 0) return;
            var key = (owner, asset, location);
            // A repeated key adds to the existing amount instead of replacing it.
            result[key] = checked(result.GetValueOrDefault(key) + amount);
        }
        string epoch = source.Epoch;
        foreach ((long id, WorldDrop drop) in source.WorldDrops)
            Add(new EconomyOwner(EconomyOwnerKind.Escrow, "territory-drop:" + epoch), new EconomyAsset(EconomyAssetKind.Currency,
                    133, string.Empty), prefix + "drop/" + id.ToString(CultureInfo.InvariantCulture), drop.Amount);
        foreach ((int round, AuctionRound auction) in source.Rounds)
        {
            // Settled rounds are skipped, as are occupier entries below, so only open,
            // non-occupier bids count as holdings.
            if (auction.Settled) continue;
            foreach ((int zone, AuctionZone item) in auction.Zones)
                foreach (BidEntry bid in item.Entries.Where(x => !x.Occupier))
                    Add(new(EconomyOwnerKind.Guild, bid.GuildId.ToString(CultureInfo.InvariantCulture)),
                        new(EconomyAssetKind.GuildResource, bid.Legacy ? 3 : 5, string.Empty),
                        prefix + "bid/" + epoch + "/" + round + "/" + zone + "/" + bid.GuildId, bid.Amount);
        }
        return result;
    }

    private static Dictionary<(EconomyOwner Owner, EconomyAsset Asset, string Location), long> GuildHoldings(IEnumerable<GuildStore.State> values)
    {
        var result = new Dictionary<(EconomyOwner, EconomyAsset, string), long>();
        foreach (GuildStore.State g in values)
        {
            var owner = new EconomyOwner(EconomyOwnerKind.Guild, g.Id.ToString(CultureInfo.InvariantCulture));
            // The five guild fields map to resource keys 1 to 5, so keys 3 and 5 match the assets
            // WarsHoldings uses for bids.
            foreach ((long key, long amount) in new (long, long)[] { (1, g.Money), (2, g.Contribute), (3, g.Materials), (4, g.Reputation), (5, g.AuctionMaterials) })
            {
                if (amount < 0) throw new InvalidOperationException("Negative territory guild resource.");
                // This is plain assignment, so a later state with the same guild id replaces the
                // earlier value rather than adding to it.
                if (amount > 0) result[(owner, new EconomyAsset(EconomyAssetKind.GuildResource, key, string.Empty), "treasury/" + key)] = amount;
            }
        }
        return result;
    }
}
