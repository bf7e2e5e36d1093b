using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;

namespace LansaNix.Server.Http;

/// <summary>Implements the panel contract.</summary>
public sealed partial class PanelBackend : IPanelBackend {
	private sealed partial record CharacterState {
		/// <summary>
		/// Live only forwards to its backing field, so reading it and setting it with init
		/// touch the same stored value.
		/// </summary>
		public bool Live { get; init; } = Live;
	}

	private sealed record OnlineRow(long RoleId, string Name, int Career, int Level, long Scene, string Account);

	private sealed record HeldStack(long Entry, string Place, string Owner, long RoleId, string Account, long Count, long Guid = 0);

	/// <summary>
	/// NowMs travels with the listings, sales, stalls and auctions so every entry in one snapshot
	/// is judged against the same moment.
	/// </summary>
	private sealed record MarketSnapshot(List<TradeService.Listing> Listings, List<TradeService.Sale> Sales, List<StallsService.StallRow> Stalls, List<AuctionStore.Item> Auctions, GuildStore.MarketState Guild, long NowMs);

	/// <summary>
	/// Entry pairs each offer with the item it prices.
	/// </summary>
	private sealed record MarketOffer(long Entry, PanelOffer Offer);

	private sealed partial record class SkillIndex(
		Dictionary<long, SortedDictionary<int, SkillConfig>> Levels,
		Dictionary<long, PanelClassSummary> Classes,
		Dictionary<long, List<(int, int, long)>> Trees,
		Dictionary<long, long> Owner);
}
