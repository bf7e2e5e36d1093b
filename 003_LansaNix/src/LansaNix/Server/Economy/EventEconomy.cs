/*
 * Builds economy mutations for event outcomes on a role: costs become debits and grants become
 * credits, each checked against a catalog of item kinds drawn from game data. Catalog builds that
 * catalog once per GameData instance, and ForRole uses it to tag each quantity and emit matching
 * signed per-owner deltas.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace LansaNix.Server.Economy;

public static class EventEconomy
{
    /// <summary>
    /// Weak keys let a catalog go away together with its GameData instance.
    /// </summary>
    private static readonly ConditionalWeakTable<Data.GameData,
        EconomyCatalog> Catalogs =
            new();

    /// <summary>
    /// ItemConfig keys are parsed as invariant-culture integers; rows with _iType 1 count as
    /// currency, all others as items. AUCTION_CURRENCY defaults to 1 when absent.
    /// </summary>
    public static EconomyCatalog Catalog(Data.GameData data) =>
        Catalogs.GetValue(data, value => new EconomyCatalog(value.Table("ItemConfig")
            .ToDictionary(row => long.Parse(row.Key,
                CultureInfo.InvariantCulture),
            row => Data.GameData.Int(row.Value, "_iType") == 1
                ? EconomyAssetKind.Currency
                : EconomyAssetKind.Item),
            value.Table("PublicParamConfig").TryGetValue("AUCTION_CURRENCY",
                out var currency) ? currency.GetInt64() : 1));

    public static EventEconomyMutation ForRole(Data.GameData data,
        Game.GameSession session, string kind, string source,
        IEnumerable<(int Entry, long Count)> costs,
        IEnumerable<Game.AwardGrant> grants, object outcome)
    {
        var catalog = Catalog(data);
        #pragma warning disable S117
        // Uncatalogued entries throw while ToArray runs, before any mutation is built.
        EconomyAsset Asset(int entry) =>
            catalog.TryAsset(entry, out var asset)
                ? asset
                :
                    throw new ArgumentException("Uncatalogued event item " +
                                                entry);

        // Non-positive counts and entries 100 and 101 are dropped before the lookup, so they need
        // not be catalogued.
        var debits = costs.Where(q =>
                q.Count > 0 && q.Entry is not 100
                    and not 101)
            .Select(q => new EconomyQuantity(Asset(q.Entry), q.Count))
            .ToArray();
        var credits = grants.Where(q =>
                q.Count > 0 && q.Entry is not 100
                    and not 101)
            .Select(q => new EconomyQuantity(Asset(q.Entry), q.Count))
            .ToArray();
        var owner =
            new EconomyOwner(EconomyOwnerKind.Role,
                session.Role.Id.ToString(CultureInfo.InvariantCulture));
        // Debits first with negated quantities, then credits; e.g. a cost of 5 and a grant of 3
        // give -5 and +3.
        EventEconomyOwnerDelta[] ownerDeltas = debits.Select(q =>
                new EventEconomyOwnerDelta(owner, q.Asset, -q.Quantity))
            .Concat(credits.Select(q => new EventEconomyOwnerDelta(owner,
                q.Asset, q.Quantity))).ToArray();
        // Fresh 32-digit hex id and Unix millisecond time; kind gets an "event/" prefix unless
        // present, and the outcome is stored as UTF-8 JSON.
        return new EventEconomyMutation(catalog,
            Guid.NewGuid().ToString("N"), session.Account, session.Role.Id,
            kind.StartsWith("event/", StringComparison.Ordinal)
                ? kind
                : "event/" + kind, source,
            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), debits, credits,
            ownerDeltas, JsonSerializer.SerializeToUtf8Bytes(outcome),
            EconomyReason.ActivityReward, EconomyReason.ItemUse,
            EconomyReason.MailDelivery, null, 2);
        #pragma warning restore S117
    }
}
