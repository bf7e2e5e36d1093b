/*
 * Builds the read-only data the Panel UI shows for the event calendar, MVP respawn timers and the
 * player market. Calendar and timer data are computed on the game loop through _loop.InvokeAsync
 * and cached by Fresh, which uses one lock for all callers. Market queries combine a snapshot from
 * MarketSnapshotAsync with the item catalog, then group offers and sales by item entry, filter
 * them and sort them for display. MarketStacks turns stored trade-listing and stall records into
 * held stacks, keeping only the item entries that the caller's predicate accepts.
 */
using System.Globalization;
using Google.Protobuf;
using Microsoft.AspNetCore.Hosting;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;

namespace LansaNix.Server.Http;

/// <summary>The server-side implementation of the Panel UI's read-only data provider.</summary>
public sealed partial class PanelBackend : IPanelBackend
{
	// ---- Calendar --------------------------------------------------------------------------

	public Task<PanelCalendar> CalendarAsync() => Fresh(ref _calendar, ref _calendarAt, CalendarTtl, async () => await _loop.InvokeAsync(() => Task.FromResult(BuildCalendar())));

	/// <summary>
	/// Records of any other kind are ignored, and so are listings with zero quantity, records whose
	/// payload fails to decode and stalls that have ended.
	/// </summary>
	private static List<HeldStack> MarketStacks(List<(string Kind, string Payload)> records, Func<long, bool> wanted)
	{
		var stacks = new List<HeldStack>();

		foreach (var (kind, payload) in records)
		{
			if (kind == "trade_listing")
			{
				var listing = Decode<TradeService.Listing>(payload);

				// A null listing makes the lifted comparison false, so a payload that doesn't
				// decode is skipped without throwing.
				if (listing?.Quantity > 0u && wanted(listing.Entry))
				{
					stacks.Add(new HeldStack(listing.Entry, "Exchange", "Character " + listing.SellerId.ToString(CultureInfo.InvariantCulture), listing.SellerId, "", listing.Quantity, listing.Item.Guid));
				}
			}
			else if (kind == "stall")
			{
				var stall = Decode<StallsService.StallRow>(payload);

				if (stall is { Ended: false })
				{
					// Stalls with a positive SystemId are labelled "System" with owner id 0
					// instead of the owner's name and id.
					stacks.AddRange(
						from i in stall.Stock
						where i.Item.Stack > 0 && wanted(i.Item.Entry)
						select new HeldStack(i.Item.Entry, "Stall", stall.SystemId > 0 ? "System" : stall.OwnerName, stall.SystemId > 0 ? 0L : stall.Owner, "", i.Item.Stack, i.Item.Guid));
				}
			}
		}

		return stacks;
	}

	/// <summary>
	/// The calendar window runs from now to CalendarDays ahead, in Unix seconds; for example, 7
	/// days gives to = from + 604800.
	/// </summary>
	private PanelCalendar BuildCalendar()
	{
		var now = _time.GetUtcNow();
		var from = now.ToUnixTimeSeconds();
		var to = from + CalendarDays * 86400;
		var events = new List<PanelEvent>();

		// Daily events: every activity, with its weekly occurrences over the coming week.
		foreach (var row in DailyActivityConfig.All(_gameData).Where(r => r.IsHide == 0).OrderBy(r => r.Id))
		{
			var name = Plain(row.Name);

			// Hidden rows were filtered out above, and rows whose cleaned name is empty are
			// dropped here.
			if (name is not { Length: > 0 })
			{
				continue;
			}

			var occurrences = new List<PanelEventTime>();

			// Each schedule query starts at the end of the previous occurrence. The loop stops at
			// MaxOccurrences, when no occurrence comes back, or when one starts at or after the
			// window end. Rejecting an occurrence that ends at or before the cursor makes start
			// strictly increase, so the loop can't spin.
			for (var start = from;;)
			{
				if (occurrences.Count >= MaxOccurrences)
				{
					break;
				}

				var occurrence = _schedule.CurrentOrNext((int)row.Id, start);

				if (occurrence is null || occurrence.Start >= to || occurrence.End <= start)
				{
					break;
				}

				occurrences.Add(new PanelEventTime(DateTimeOffset.FromUnixTimeSeconds(occurrence.Start), DateTimeOffset.FromUnixTimeSeconds(occurrence.End)));
				start = occurrence.End;
			}

			// Only the first icon of the row is used.
			var icon = row.Icon is { Length: > 0 } ? Image("events", row.Icon[0]) : "";
			events.Add(new PanelEvent(row.Id, name, icon, (int)row.ILv, Plain(row.TimeDescribe), occurrences));
		}

		// Season / limited-time events.
		var season = NewActivityConfig.All(_gameData)
			.Select(row => (row, window: _activity.ResolveActivity(row.Row, from, 0, _seasons.PlayBook)))
			.Where(r => r.window.Start > 0 && r.window.End > from && Plain(r.row.Name).Length > 0)
			.Select(r => new PanelSeasonEvent(r.row.Id, Plain(r.row.Name), DateTimeOffset.FromUnixTimeSeconds(r.window.Start), DateTimeOffset.FromUnixTimeSeconds(r.window.End)))
			.OrderBy(s => s.Start)
			.ThenBy(s => s.Name, StringComparer.OrdinalIgnoreCase)
			.ToList();

		// Events that have occurrences come first, ordered by their earliest start. Events with
		// none sort last, and name breaks ties. Season events were kept only when they have a
		// resolved start and end after now.
		return new PanelCalendar(now, _activity.LocalTimeZone.Id, DayStartHour, _switches.AlwaysOpen, _seasons.OpenContent.Enabled, [.. events.OrderBy(e => e.Times.Count == 0).ThenBy(e => e.Times.Count > 0 ? e.Times[0].Start : DateTimeOffset.MaxValue).ThenBy(e => e.Name, StringComparer.OrdinalIgnoreCase)], season);
	}

	// ---- MVP timers ------------------------------------------------------------------------

	public async Task<IReadOnlyList<PanelMvpTimer>> MvpTimersAsync()
	{
		// The raw timers are cached for OnlineTtl and read on the game loop, while the catalog
		// lookup and status mapping run fresh on every call.
		var timers = await Fresh(ref _mvpTimers, ref _mvpTimersAt, OnlineTtl, async () => await _loop.InvokeAsync(() => Task.FromResult<IReadOnlyList<MvpTimer>>(_mvps.Timers(_time.GetUtcNow()))));
		var catalog = await CatalogAsync();
		var nowMs = _time.GetUtcNow().ToUnixTimeMilliseconds();

		// The status is "spawned" while the boss is alive and "unknown" with no next spawn time.
		// It is "window" once the next spawn time has passed without a spawn, and "dead"
		// otherwise. Null NextSpawn values sort first, and RefreshMs is truncated to whole
		// seconds.
		return
		[
			.. timers.Select(t => new PanelMvpTimer(
					t.ConfigId,
					catalog.MonstersById.GetValueOrDefault(t.NpcId)?.Rep.Summary,
					t.Level,
					t.MapId,
					MapName(t.MapId),
					MapImage(t.MapId),
					t.Alive ? "spawned" : t.NextSpawnMs <= 0 ? "unknown" : t.NextSpawnMs <= nowMs ? "window" : "dead",
					t.LastDeathMs <= 0 ? null : DateTimeOffset.FromUnixTimeMilliseconds(t.LastDeathMs),
					t.NextSpawnMs <= 0 ? null : DateTimeOffset.FromUnixTimeMilliseconds(t.NextSpawnMs),
					(int)(t.RefreshMs / 1000)))
				.OrderBy(t => t.NextSpawn)
				.ThenBy(t => t.Monster?.Name, StringComparer.OrdinalIgnoreCase)
		];
	}

	/// <summary>
	/// A task that is still running is never replaced, so concurrent callers share one read.
	/// </summary>
	private Task<T> Fresh<T>(ref Task<T>? cached, ref DateTimeOffset at, TimeSpan ttl, Func<Task<T>> read)
	{
		lock (_gate)
		{
			var now = _time.GetUtcNow();

			// A completed task is rebuilt once it is at least ttl old, measured from when its read
			// began, and a faulted or cancelled task is retried on the next call.
			if (cached is null || cached.IsFaulted || cached.IsCanceled || (cached.IsCompleted && now - at >= ttl))
			{
				cached = read();
				at = now;
			}

			return cached;
		}
	}

	// ---- Marketplace -----------------------------------------------------------------------

	public async Task<PanelMarketOverview> MarketAsync(string text, int page, int pageSize)
	{
		var market = await MarketSnapshotAsync();
		var catalog = await CatalogAsync();
		// Sale timestamps are in milliseconds, so the 30-day cutoff is built in milliseconds too.
		var month = market.NowMs - 30L * 86400 * 1000;
		var recent = market.Sales.Where(s => s.TimeMs >= month).ToList();
		// The cheapest offer supplies the price and currency, and the last sale is searched over
		// all sales, not only the recent 30 days.
		var rows = Offers(market)
			.GroupBy(o => o.Entry)
			.Select(g => (Item: catalog.ItemSummary(g.Key), Offers: g.Select(o => o.Offer).ToList()))
			.Where(t => t.Item is not null && Matches(t.Item, text))
			.Select(t =>
			{
				var cheapest = t.Offers.MinBy(o => o.UnitPrice)!;
				var last = market.Sales.Where(s => s.Entry == t.Item!.Id).MaxBy(s => s.TimeMs);
				return new PanelMarketRow(t.Item!, t.Offers.Count, t.Offers.Sum(o => (long)o.Quantity), cheapest.UnitPrice, cheapest.Currency,
					last?.UnitPrice ?? 0, last is null ? null : DateTimeOffset.FromUnixTimeMilliseconds(last.TimeMs));
			})
			.OrderBy(r => r.Item.Name, StringComparer.OrdinalIgnoreCase)
			.ThenBy(r => r.Item.Id)
			.ToList();

		// Pages are 1-based, so page 2 with pageSize 20 skips 20 rows, while the total counts all
		// rows. Most-traded prices are volume-weighted with integer division: 2 sold at 100 and 1
		// at 130 give 330 / 3 = 110. Guild history hours become seconds by multiplying by 3600,
		// and the average fills all three price fields with zero volume.
		return new PanelMarketOverview(
			[.. rows.Skip((page - 1) * pageSize).Take(pageSize)], rows.Count, page, pageSize,
			[
				.. recent.GroupBy(s => s.Entry)
					.Select(g => (Item: catalog.ItemSummary(g.Key), Sold: g.ToList()))
					.Where(g => g.Item is not null)
					.Select(g => new PanelMarketTraded(g.Item!, g.Sold.Count, g.Sold.Sum(s => (long)s.Quantity),
						g.Sold.Sum(s => (long)s.Quantity * s.UnitPrice) / Math.Max(1, g.Sold.Sum(s => (long)s.Quantity))))
					.OrderByDescending(r => r.Quantity).Take(MostTradedRows)
			],
			market.Listings.Count(l => Open(l, market.NowMs)),
			market.Stalls.Count(s => !s.Ended),
			recent.Count,
			[.. market.Guild.PriceHistory.Select(p => new PanelPricePoint(DateTimeOffset.FromUnixTimeSeconds(p.DateHour * 3600L), p.Average, p.Average, p.Average, 0))]);
	}

	/// <summary>
	/// Empty text matches every item. Otherwise the name must contain the text, ignoring case, or
	/// the text must equal the id exactly.
	/// </summary>
	private static bool Matches(PanelItemSummary item, string text) =>
		text.Length == 0 || item.Name.Contains(text, StringComparison.OrdinalIgnoreCase) || item.Id.ToString(CultureInfo.InvariantCulture) == text;

	public async Task<PanelMarketItem?> MarketItemAsync(long id)
	{
		var market = await MarketSnapshotAsync();
		var catalog = await CatalogAsync();

		// Items missing from the catalog yield null, even when offers or sales exist for them.
		if (catalog.ItemSummary(id) is not { } summary)
		{
			return null;
		}

		// The cheapest offers come first, with the seller as tie-break.
		var offers = Offers(market).Where(o => o.Entry == id).Select(o => o.Offer).OrderBy(o => o.UnitPrice).ThenBy(o => o.Seller).ToList();
		var sold = market.Sales.Where(s => s.Entry == id).OrderByDescending(s => s.TimeMs).ToList();
		var since = market.NowMs - HistoryDays * 86400L * 1000;
		// Buckets sales by UTC day by truncating to a multiple of 86,400,000 ms, over the last 90 days.
		var daily = sold.Where(s => s.TimeMs >= since).GroupBy(s => s.TimeMs - s.TimeMs % (86400L * 1000)).OrderBy(g => g.Key)
			.Select(g => new PanelPricePoint(DateTimeOffset.FromUnixTimeMilliseconds(g.Key),
				g.Sum(s => (long)s.Quantity * s.UnitPrice) / Math.Max(1, g.Sum(s => (long)s.Quantity)),
				g.Min(s => s.UnitPrice), g.Max(s => s.UnitPrice), g.Sum(s => (long)s.Quantity))).ToList();
		// Auction ends are in seconds, so they are scaled to milliseconds before comparing with
		// NowMs. Only running lots are kept, soonest ending first, capped at RecentSales.
		var auctions = market.Auctions.Where(a => a.Entry == id && a.End * 1000 > market.NowMs).OrderBy(a => a.End).Take(RecentSales)
			.Select(a => new PanelAuctionLot(AuctionKind(a.Type), a.Price, CurrencyName(a.Currency), a.State.ToString(),
				DateTimeOffset.FromUnixTimeSeconds(a.Start), DateTimeOffset.FromUnixTimeSeconds(a.End))).ToList();

		// Sales are listed newest first, capped at RecentSales.
		return new PanelMarketItem(
			summary,
			offers,
			[.. sold.Take(RecentSales).Select(s => new PanelSale(DateTimeOffset.FromUnixTimeMilliseconds(s.TimeMs), s.Quantity, s.UnitPrice))],
			daily,
			auctions);
	}
}
