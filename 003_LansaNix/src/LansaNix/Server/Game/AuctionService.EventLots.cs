/*
 * Publishes and ends event-auction lots. PublishEventAuctionAsync validates the activity tab and
 * its window, works out start and end times in Unix seconds, and passes the goods to
 * PublishLotsAsync. PublishLotsAsync reserves role, source and per-unit keys, escrows the goods
 * and saves one row per unit in a single transaction. EndOpenLotsAsync pulls each selected open
 * lot's end time to now, commits that change, then settles the lot. The GM commands WorldGmAsync
 * and EventGmAsync drive these paths and fall back to SampleEntries when no item ids are given.
 */
using System.Formats.Tar;
using System.Collections.Concurrent;
using System.Text.Json;
using Microsoft.Extensions.Hosting;
using System.Threading.Channels;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class AuctionService
{
    /// <summary>Lists one event auction batch for an active activity tab; a completion
    /// key that was already listed publishes nothing.</summary>
    internal async Task<int> PublishEventAuctionAsync(string completionKey, int srcType,
        IReadOnlyList<(int Itemid, int Num, int Bind)> goods,
        IReadOnlyList<long> participants, bool startNow = false)
    {
        // Re-runs the whole call on the loop, so the checks and the publish both happen there.
        if (!_loop.IsOnLoop)
            return await _loop.InvokeAsync(() => PublishEventAuctionAsync(completionKey, srcType, goods, participants, startNow));
        // A blank key, an empty goods list or a tab missing from EventTabs returns 82 and
        // publishes nothing.
        if (string.IsNullOrWhiteSpace(completionKey) || goods.Count == 0 || !EventTabs().TryGetValue(srcType, out var activityId))
            return 82;
        if (activityId <= 0 || !_timedEvents.IsActive(activityId)) return 3902;
        // Both parameters are in minutes and are converted to seconds. For example, with Now =
        // 1000 and GuildAuctionExhibit = 5, start is 1300; a negative delay is clamped to 0, and
        // checked throws on overflow instead of wrapping.
        var start = startNow ? Now : checked(Now + Math.Max(0L, Param("GuildAuctionExhibit", 5)) * 60);
        // The duration is at least one minute. With the default of 30, end = start + 1800.
        var end = checked(start + Math.Max(1L, Param("GuildAuctionTime", 30)) * 60);
        // Lots never outlive the activity window. If the window closes before start, the check
        // below returns 5801.
        if (_timedEvents.WindowEnd(activityId) is { } due) end = Math.Min(end, due.ToUnixTimeSeconds());
        if (end <= start) return 5801;
        // Duplicate roles are removed and the rest are sorted, so [7, 3, 7] becomes [3, 7].
        var eligible = participants.Distinct().Order().ToArray();
        // The source key combines the tab and the completion key. Repeating a key for the same tab
        // therefore reaches the duplicate-source path, which returns 0 with no rows.
        var (code, rows) = await PublishLotsAsync("auction/event-publish", $"act:{srcType}:{completionKey}", AuctionType.Act, srcType, 0, goods, eligible, start, end);
        if (rows.Length != 0) try
        {
            // Only the first row is tested for visibility, because every row in a batch shares its
            // type, eligible roles and times.
            var viewers = _sessions.All().Where(s => s.Role is not null && Visible(s, rows[0])).Select(s => s.Role!.Id);
            await NotifyNewRowsAsync(AuctionType.Act, viewers, [srcType]);
        }
        catch (Exception e) { _log.LogWarning(e, "Event auction {Tab} committed; notification failed", srcType); }
        // The lots are already committed at this point, so a failed notification still returns the
        // publish code.
        return code;
    }
    /// <summary>Escrows and saves one lot per item unit in a single commit; a source
    /// that is already listed publishes nothing.</summary>
    private async Task<(int Code, AuctionStore.Item[] Rows)> PublishLotsAsync(string kind,
        string source, AuctionType type, int srcType, long guildId,
        IReadOnlyList<(int Itemid, int Num, int Bind)> goods, long[] eligible, long start, long end)
    {
        // A source longer than 240 characters, an empty window, a non-positive count or an
        // unpriced item is rejected with 2061 before any lock is taken.
        if (source.Length > 240 || end <= start || goods.Any(g => g.Num <= 0 || !AuctionPriced(g.Itemid)))
            return (2061, []);
        if (eligible.Any(role => _roles.Get(role) is null)) return (1204, []);
        // There is one lot per unit. Goods (A, 2) and (B, 1) give itemTotal 3 and item keys
        // source:0 to source:2.
        var itemTotal = goods.Sum(g => g.Num);
        // The key set is built once, before locking, and the scope lambda returns this same array.
        var keys = RoleKeys(eligible).Append(ReservationKey.Entity("auction_source", source, "state"))
            .Concat(Enumerable.Range(0, itemTotal).Select(index => ReservationKey.Entity("auction_item", $"{source}:{index}", "state"))).ToArray();
        List<AuctionStore.Item> created = [];
        try
        {
            using (var scope = await EnterAuctionAsync(kind, () => keys))
            {
            // This check runs while the source key is held, so a concurrent publish of the same
            // source cannot also pass it. The repeat reports success with no rows.
            if (_store.HasSource(source)) return (0, []);
            var plan = _roles.NewTransaction();
            // The source marker is enlisted in the same plan, so it commits together with the rows
            // or not at all.
            _store.EnlistSource(source, plan);
            var escrow = AuctionIntent(kind, actorAccount: "", sourceKey: "auction/source/" + source,
                reason: EconomyReason.AuctionSettlement)
                .Evidence(new { source, type, srcType, guildId, eligible, goods, start, end });
            // The sequence runs across all goods, so each SourceKey suffix matches an item key
            // reserved above.
            var sequence = 0;
            foreach (var (entry, num, bind) in goods)
            {
                // Each goods line escrows its full count into the auction-lot compartment.
                escrow.Source(AuctionAsset(entry), num, EconomyReason.ActivityReward, EconomyCompartment.AuctionLot);
                var fields = _data.Row("AuctionConfig", entry).Value;
                for (var i = 0; i < num; i++)
                {
                    // A lot whose start is in the future begins as Public; otherwise it opens
                    // directly for bidding. FixedPrice and MaxPrice both take _iSellPrice.
                    AuctionStore.Item row = new()
                    {
                        SourceKey = $"{source}:{sequence++}",
                        Type = type,
                        SrcType = srcType,
                        GuildId = guildId,
                        Entry = entry,
                        Bind = bind,
                        Eligible = [.. eligible],
                        Start = start,
                        End = end,
                        State = start > Now ? AuctionState.Public : AuctionState.Bidding,
                        Price = (int)GameData.Int(fields, "_iAuctionPrice"),
                        Raise = (int)GameData.Int(fields, "_iBaseRaisePrice"),
                        FixedPrice = (int)GameData.Int(fields, "_iSellPrice"),
                        MaxPrice = (int)GameData.Int(fields, "_iSellPrice"),
                        Currency = (int)GameData.Int(fields, "_iCurrency"),
                        TypeAttr = (int)GameData.Int(fields, "_iTypeAttr"),
                    };
                    _store.EnlistSave(row, plan);
                    created.Add(row);
                }
            }
            plan.WithEscrowEconomy(escrow);
            // The plan must belong to the scope that holds the reserved keys before it is
            // committed.
            RequireScope(scope, plan);
            await _roles.CommitAsync(plan, kind);
            }
        }
        catch (AuctionSourceDuplicateException)
        {
            // A duplicate source detected at commit is treated as already published.
            return (0, []);
        }
        catch (EconomyOperationConflictException) when (_store.HasSource(source))
        {
            // An economy conflict is swallowed only if the source now exists; any other conflict
            // propagates.
            return (0, []);
        }
        return (0, created.ToArray());
    }
    /// <summary>Test/GM acceleration for current model rows.</summary>
    internal async Task<int> EndOpenLotsAsync(Func<AuctionStore.Item, bool> select, string reason)
    {
        if (!_loop.IsOnLoop) return await _loop.InvokeAsync(() => EndOpenLotsAsync(select, reason));
        var ended = 0;
        // Ids are copied to an array first, because the commits and settlements below change the
        // open set.
        foreach (var id in _store.OpenItems().Where(select).Select(r => r.Id).ToArray())
        {
            // Acquire the row's actual item-key set before reading its actor and
            // location.
            using (var scope = await EnterAuctionAsync("auction/end-now",
                       () => RowKeys(_store.Get(id))))
            {
                // The row is read again under the scope, since it may have been settled or changed
                // while waiting; the selector is also evaluated again.
                var current = _store.Get(id);
                if (current is null || current.State == AuctionState.Settled || !select(current)) continue;
                // Only lots still running are shortened. Lots already past their end skip this
                // commit but are still settled.
                if (current.End > Now)
                {
                    // The evidence is captured before mutation so the record holds both states.
                    var before = LotEvidence(current);
                    current.End = Now;
                    // Start is clamped so it never lies after the new End.
                    current.Start = Math.Min(current.Start, Now);
                    ++current.Revision;
                    var plan = _roles.NewTransaction();
                    _store.EnlistSave(current, plan);
                    plan.WithEscrowEconomy(AuctionIntent("auction/end-now", actorAccount: "",
                        reason: EconomyReason.AuctionSettlement)
                        .Evidence(new { before, after = LotEvidence(current), reason }));
                    RequireScope(scope, plan);
                    await _roles.CommitAsync(plan, "auction/end-now");
                }
            }
            // Settlement runs after the scope is released, and every lot settled is counted.
            await SettleAsync(id);
            ++ended;
        }
        return ended;
    }
    /// <summary>Lowest priced AuctionConfig entry of each item type.</summary>
    private int[] SampleEntries() => _data.Table("AuctionConfig").Values
        .Select(r => ((int)GameData.Int(r, "_iID"), (int)GameData.Int(r, "_iType")))
        .Where(r => AuctionPriced(r.Item1)).GroupBy(r => r.Item2).OrderBy(g => g.Key).Select(g => g.Min(r => r.Item1)).ToArray();
    /// <summary>
    /// int.Parse throws on a non-numeric or out-of-range id.
    /// </summary>
    private static int[] EntryArgs(string[] args, int skip) => args.Skip(skip)
        .Select(a => int.Parse(a, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
    /// <summary>`!worldauction open [itemId...]` publishes one batch into the current
    /// World Auction window; without ids it uses sample entries. `!worldauction close`
    /// ends and settles its open lots.</summary>
    internal async Task<string> WorldGmAsync(string[] args)
    {
        if (args.Length >= 1 && args[0] == "open")
        {
            var entries = args.Length > 1 ? EntryArgs(args, 1) : SampleEntries();
            // The source key comes from the current UTC milliseconds, so each command publishes a
            // new batch.
            var (code, count) = await PublishWorldSystemAsync("gm:" + _clock.GetUtcNow().ToUnixTimeMilliseconds(), entries, true);
            return code == 0 ? $"World Auction: {count} lot(s) listed until {WorldEndText()}" : $"World Auction publish failed: {code}";
        }
        // close is accepted only with no further arguments; anything else falls through to the
        // usage error.
        if (args.Length == 1 && args[0] == "close")
        {
            var ended = await EndOpenLotsAsync(r => r.Type == AuctionType.World, "gm-close");
            return $"World Auction: {ended} lot(s) ended and settled";
        }
        throw new ArgumentException("Use !worldauction open [itemId...] | close");
    }
    /// <summary>
    /// Shows the end of the current World window in the clock's local time zone.
    /// </summary>
    private string WorldEndText() => TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeSeconds(WorldWindow(true).End), _clock.LocalTimeZone).ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
    internal async Task<string> EventGmAsync(long gmRole, string[] args)
    {
        if (!_loop.IsOnLoop) return await _loop.InvokeAsync(() => EventGmAsync(gmRole, args));
        var tabs = EventTabs();
        // The tab must be plain digits (NumberStyles.None allows no sign or whitespace), it must
        // map to an activity, and the second argument must be open or close.
        if (!(args.Length >= 2 && int.TryParse(args[0], System.Globalization.NumberStyles.None,
                System.Globalization.CultureInfo.InvariantCulture, out var tab) && tabs.TryGetValue(tab, out var activity) && args[1] is "open" or "close"))
            throw new ArgumentException("Use !actauction <" + string.Join('|', tabs.Keys.Order()) + "> open [itemId...] | close");
        if (args[1] == "close")
        {
            var ended = await EndOpenLotsAsync(r => r.Type == AuctionType.Act && r.SrcType == tab, "gm-close");
            _timedEvents.SetTestWindow(activity, false, 90); // restore the real schedule
            return $"Event Auction {tab}: {ended} lot(s) ended and settled; activity {activity} back on its schedule";
        }
        // A test window is opened only when the activity is not already active, so a live schedule
        // is left alone.
        if (!_timedEvents.IsActive(activity)) _timedEvents.SetTestWindow(activity, true, 90);
        var entries = args.Length > 2 ? EntryArgs(args, 2) : SampleEntries();
        // Each id becomes one unbound unit, only the GM role is eligible, and bidding starts
        // immediately.
        var result = await PublishEventAuctionAsync("gm:" + _clock.GetUtcNow().ToUnixTimeMilliseconds(), tab, entries.Select(e => (e, 1, 0)).ToArray(), [gmRole], true);
        return result == 0 ? $"Event Auction {tab}: {entries.Length} lot(s) listed (activity {activity} open)"
            : $"Event Auction {tab} publish failed: {result}";
    }
}
