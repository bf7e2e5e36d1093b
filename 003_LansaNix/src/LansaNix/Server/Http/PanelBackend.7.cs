using System.Globalization;
using Google.Protobuf;
using Microsoft.AspNetCore.Hosting;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Mail;
using LansaNix.Server.Accounts.Reservations;
using LansaNix.Server.Bootstrap;
using LansaNix.Server.Console;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Data.Static;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Content;
using LansaNix.Server.Game.Events;
using LansaNix.Server.Game.Npc;
using LansaNix.Server.Game.PcCafe;
using LansaNix.Server.Game.Resend;
using LansaNix.Server.Game.Settings;
using LansaNix.Server.Network.Http.Arms;
using LansaNix.Server.Network.Http.Login;
using LansaNix.Server.Persistence;

namespace LansaNix.Server.Http;

/// <summary>The server-side implementation of the Panel UI's read-only data provider.</summary>
public sealed partial class PanelBackend : IPanelBackend
{
	// ---- Calendar --------------------------------------------------------------------------

	public Task<PanelCalendar> CalendarAsync() => Fresh(ref _calendar, ref _calendarAt, CalendarTtl, async () => await _loop.InvokeAsync(() => Task.FromResult(BuildCalendar())));

	private static List<HeldStack> MarketStacks(List<(string Kind, string Payload)> records, Func<long, bool> wanted)
	{
		var stacks = new List<HeldStack>();

		foreach (var (kind, payload) in records)
		{
			if (kind == "trade_listing")
			{
				var listing = Decode<TradeService.Listing>(payload);

				// A failed decode gives null, which makes the lifted comparison false, so the
				// record is skipped.
				if (listing?.Quantity > 0u && wanted(listing.Entry))
				{
					stacks.Add(new HeldStack(listing.Entry, "Exchange", "Character " + listing.SellerId.ToString(CultureInfo.InvariantCulture), listing.SellerId, "", listing.Quantity, listing.Item.Guid));
				}
			}
			else if (kind == "stall")
			{
				var stall = Decode<StallsService.StallRow>(payload);

				// Ended stalls are excluded; a missing or undecodable row also fails this pattern.
				if (stall is { Ended: false })
				{
					stacks.AddRange(
						from i in stall.Stock
						where i.Item.Stack > 0 && wanted(i.Item.Entry)
						select new HeldStack(i.Item.Entry, "Stall", stall.SystemId > 0 ? "System" : stall.OwnerName, stall.SystemId > 0 ? 0L : stall.Owner, "", i.Item.Stack, i.Item.Guid));
				}
			}
		}

		return stacks;
	}

	private PanelCalendar BuildCalendar()
	{
		var nowz = _time.GetUtcNow();
		var from = nowz.ToUnixTimeSeconds();
		var to = from + 7 * 86400;
		var events = new List<PanelEvent>();

		// Daily events: every activity, with its weekly occurrences over the coming week.
		foreach (var row in DailyActivityConfig.All(_gameData).Where(r => r.IsHide == 0).OrderBy(r => r.Id))
		{
			var name = Plain(row.Name);

			if (name is not { Length: > 0 })
			{
				continue;
			}

			var occurrences = new List<PanelEventTime>();

			// Walks the schedule forward by resuming at each occurrence's end, so an event
			// currently in progress at the window start is still listed. The count cap bounds the
			// loop if a schedule yields very short or repeated windows.
			for (var start = from;;)
			{
				if (occurrences.Count >= MaxOccurrences)
				{
					break;
				}

				var occurrence = _schedule.CurrentOrNext((int)row.Id, start);

				// Stops when no occurrence exists, when it starts at or after the week's end, or
				// when its end does not move past the cursor; the last check prevents an endless
				// loop on a window that would not advance.
				if (occurrence is null || occurrence.Start >= to || occurrence.End <= start)
				{
					break;
				}

				occurrences.Add(new PanelEventTime(DateTimeOffset.FromUnixTimeSeconds(occurrence.Start), DateTimeOffset.FromUnixTimeSeconds(occurrence.End)));
				start = occurrence.End;
			}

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

		// Events with times come first, ordered by their first start; events with no occurrence
		// this week sort last by name.
		return new PanelCalendar(nowz, _activity.LocalTimeZone.Id, 5, _switches.AlwaysOpen, _seasons.OpenContent.Enabled, [.. events.OrderBy(e => e.Times.Count == 0).ThenBy(e => e.Times.Count > 0 ? e.Times[0].Start : DateTimeOffset.MaxValue).ThenBy(e => e.Name, StringComparer.OrdinalIgnoreCase)], season);
	}

	// ---- MVP timers ------------------------------------------------------------------------

	public async Task<IReadOnlyList<PanelMvpTimer>> MvpTimersAsync()
	{
		var timers = await Fresh(ref _mvpTimers, ref _mvpTimersAt, OnlineTtl, async () => await _loop.InvokeAsync(() => Task.FromResult<IReadOnlyList<MvpTimer>>(_mvps.Timers(_time.GetUtcNow()))));
		var catalog = await CatalogAsync();

		return
		[
			.. timers.Select(t => new PanelMvpTimer(
					t.Map,
					t.MapCode,
					t.MapName,
					t.Monster,
					catalog.MonsterName(t.Monster),
					MvpTimers.Level(catalog.MonsterLevel, t.Monster),
					IsMvp(catalog, t.Monster),
					t.FetchLevel,
					t.Fetched is null ? null : DateTimeOffset.FromUnixTimeMilliseconds(t.Fetched.Value),
					t.Reachable is null ? null : DateTimeOffset.FromUnixTimeMilliseconds(t.Reachable.Value),
					t.Expire is null ? null : DateTimeOffset.FromUnixTimeMilliseconds(t.Expire.Value),
					t.Remaining,
					t.Phase,
					MonsterIcon(catalog, t.Monster)))
				.OrderBy(t => !t.IsMvp)
				.ThenBy(t => t.Expire)
				.ThenBy(t => t.MonsterName, StringComparer.OrdinalIgnoreCase)
		];
	}

	/// <summary>
	/// Coalesces concurrent callers onto one in-flight task: a running task is returned to everyone
	/// regardless of age, so TTL expiry only applies once it has completed. A faulted or cancelled
	/// task is replaced on the next call, so a failure is never served from cache.
	/// </summary>
	private Task<T> Fresh<T>(ref Task<T>? cached, ref DateTimeOffset at, TimeSpan ttl, Func<Task<T>> read)
	{
		lock (_gate)
		{
			var now = _time.GetUtcNow();

			// The age is measured from when the read started, not when it finished, so a slow read
			// shortens how long its result stays fresh.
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
		var offers = Offers(market);
		// Sale timestamps are in milliseconds, so the 7- and 30-day cutoffs are built in
		// milliseconds too; 7 days is 604,800,000 ms.
		var week = market.NowMs - 7L * 86400 * 1000;
		var month = market.NowMs - 30L * 86400 * 1000;
		var rows = offers
			.GroupBy(o => o.Entry)
			.Select(g => (Item: catalog.ItemSummary(g.Key), Offers: g.Select(catalog.ToOffer).OrderBy(o => o.UnitPrice).ThenBy(o => o.SellerName, StringComparer.OrdinalIgnoreCase).ToList(), Since: g.Min(o => o.FromMs / 1000)))
			.Where(t => t.Item is not null && Matches(t.Item, text))
			.Select(t =>
			{
				var sold = market.Sales.Where(s => s.Entry == t.Item!.Id && s.Completed >= month).ToList();
				var minPrice = t.Offers.Min(o => o.UnitPrice);
				// Sales are taken as stored, so "last" is the final matching element in snapshot
				// order; zero when nothing sold in the past week.
				var lastPrice = sold.LastOrDefault(s => s.Completed >= week)?.Price ?? 0;

				return new PanelMarketRow(t.Item!, t.Offers,
					t.Since,
					minPrice,
					sold.Count,
					sold.Sum(s => s.Quantity),
					lastPrice,
					minPrice > 0 && lastPrice > 0 ? Math.Round((double)lastPrice / minPrice - 1, 3) : 0);
			})
			.OrderBy(r => r.Item.Name, StringComparer.OrdinalIgnoreCase)
			.ThenBy(r => r.Item.Id)
			.ToList();

		return new PanelMarketOverview(
			[.. rows.Skip((page - 1) * pageSize).Take(pageSize)], rows.Count, page, pageSize,
			[
				.. market.Sales.Where(s => catalog.IsEquip(s.Entry))
					.GroupBy(s => s.Entry)
					.Select(g => (Item: catalog.ItemSummary(g.Key), Sold: g.ToList()))
					.Where(g => g.Item is not null)
					.Select(g => new PanelMarketTraded(g.Item!, g.Sold.Sum(s => s.Quantity), g.Sold.Count, g.Sold.Max(s => s.Completed), g.Sold.Average(s => s.UnitPrice)))
					.OrderByDescending(r => r.LastMs).ThenByDescending(r => r.Sold).Take(10)
			],
			market.Listings.Count(l => !catalog.IsEquip(l.Item.Entry)),
			market.Stalls.Count(s => !s.Ended),
			market.Sales.Count(s => s.Completed >= month),
			[.. market.Guild.PriceHistory.Select(p => new PanelPricePoint(p.Stamp, p.Price))]);
	}

	/// <summary>
	/// An empty search matches every item; otherwise a case-insensitive name substring or an exact
	/// id match.
	/// </summary>
	private static bool Matches(PanelItemSummary item, string text) =>
		text.Length == 0 || item.Name.Contains(text, StringComparison.OrdinalIgnoreCase) || item.Id.ToString(CultureInfo.InvariantCulture) == text;

	public async Task<PanelMarketItem?> MarketItemAsync(long id)
	{
		var market = await MarketSnapshotAsync();
		var catalog = await CatalogAsync();

		if (catalog.ItemSummary(id) is not { } summary)
		{
			return null;
		}

		var offers = Offers(market).Where(o => o.Entry == id).Select(catalog.ToOffer).OrderBy(o => o.SellerName).ThenBy(o => o.UnitPrice).ToList();
		var sold = market.Sales.Where(s => s.Entry == id).OrderByDescending(s => s.Completed).ToList();
		var since = market.NowMs - 90L * 86400 * 1000;
		// Buckets sales by UTC day by truncating to a multiple of 86,400,000 ms, then averages
		// unit price per day over the last 90 days.
		var history = sold.Where(s => s.Completed >= since).GroupBy(s => s.Completed - s.Completed % (86400L * 1000)).OrderBy(g => g.Key).Select(g => new PanelPricePoint(g.Key, g.Average(s => s.UnitPrice))).ToList();
		var auctions = market.Auctions.Where(a => !a.Sold && !a.Cancelled && a.TemplateId == id).OrderByDescending(a => a.Created).Take(RecentSales).Select(a => new PanelAuctionLot(
			a.Id, (long)a.Owner, a.OwnerName, a.Entry, summary.Name, a.Grade, a.Refine, a.Quantity, (long)a.Current, a.Minimum, (long)a.Buyout, DateTimeOffset.FromUnixTimeSeconds(a.Created), DateTimeOffset.FromUnixTimeSeconds(a.Ends), a.Remaining)).ToList();

		return new PanelMarketItem(
			summary,
			offers,
			[.. sold.Take(RecentSales).Select(s => new PanelSale(DateTimeOffset.FromUnixTimeSeconds(s.Completed / 1000), s.Quantity, s.Entry, summary.Name, s.Grade, s.Refine, s.UnitPrice, s.Price, s.FromMvp, s.Seller, s.SellerName, s.Buyer, s.BuyerName))],
			history,
			auctions);
	}
}
