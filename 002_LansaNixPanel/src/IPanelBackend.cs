namespace LansaNix.Panel;

/// Everything the panel needs from the game server: verifying account logins,
/// reading character and account state, and account moderation.
public interface IPanelBackend
{
	Task<PanelCharacterSheet> CharacterAsync(long id);

	/// <summary>
	/// Page and pageSize select a slice of the mail, as in the other paged queries.
	/// </summary>
	Task<PanelMailPage> MailAsync(long id, int page, int pageSize);

	/// Counts one credential check a caller is making, so every check draws
	/// on the same budget. Returns false when the caller has used it up.
	bool TryAcquireCredentialCheck(RequestClient client);

	/// Returns the account's email address when the credentials are accepted.
	Task<string> VerifyAsync(string account, string password);

	Task<PanelRegistration> RegisterAsync(string account, string password);

	Task<bool> ChangePasswordAsync(string account, string current, string replacement);
	Task<bool> IsBannedAsync(string account);

	PanelServerInfo Info { get; }
	/// <summary>
	/// Whether the server is currently taking players.
	/// </summary>
	bool Accepting { get; }

	/// Whether the account belongs to a configured panel administrator.
	bool IsAdmin(string account);

	int PlayersOnline();

	Task<PanelCounts> CountsAsync();

	Task<IReadOnlyList<PanelNewsItem>> NewsAsync(int limit);

	Task<IReadOnlyList<PanelOnlineRole>> OnlineAsync();

	IReadOnlyList<PanelBoardInfo> Boards();

	IReadOnlyList<PanelClass> Classes();

	/// <summary>
	/// Board and rootClass together select one ranking.
	/// </summary>
	Task<PanelBoard> BoardAsync(string board, long rootClass);

	/// Null when no loaded row has this account name.
	Task<PanelAccount> AccountAsync(string account);

	Task<PanelDashboard> DashboardAsync();

	Task<PanelAccountPage> FindAccountsAsync(string query, int page, int pageSize);

	/// <summary>
	/// Until null leaves no end time on the ban.
	/// </summary>
	Task<PanelBanOutcome> BanAsync(string admin, string account, string reason, DateTimeOffset? until);

	Task<bool> UnbanAsync(string admin, string account, string reason);

	Task<PanelAuditPage> AuditAsync(int page, int pageSize);

	Task<PanelItemPage> FindItemsAsync(PanelItemQuery query);

	Task<PanelItem> ItemAsync(long id);

	Task<PanelMonsterPage> FindMonstersAsync(PanelMonsterQuery query);

	Task<PanelMonster> MonsterAsync(long id);

	Task<IReadOnlyList<PanelMapSummary>> MapsAsync();

	Task<PanelMapDetail> MapAsync(long id);

	Task<PanelEconomyPage> EconomyAsync(PanelEconomyQuery query);

	Task<PanelItemTrace> TraceItemAsync(long id);

	Task<PanelDupeReport> DupeCheckAsync();

	Task<PanelMarketOverview> MarketAsync(string text, int page, int pageSize);

	Task<PanelMarketItem> MarketItemAsync(long id);

	Task<PanelProfile> ProfileAsync(string name);

	Task<IReadOnlyList<PanelGuildSummary>> GuildsAsync();

	Task<PanelGuildPage> GuildAsync(long id);

	/// <summary>
	/// WindowHours null leaves the period to the implementation.
	/// </summary>
	Task<PanelSuspicionReport> SuspicionAsync(int? windowHours, bool duplication);

	Task<PanelTerritoryMap> TerritoryAsync();

	Task<PanelCardList> CardsAsync();

	Task<PanelCard> CardAsync(long id);

	Task<PanelRecipeBook> RecipesAsync();

	Task<PanelItemCrafting> ItemCraftingAsync(long id);

	Task<IReadOnlyList<PanelClassSummary>> ClassesAsync();

	Task<PanelClassDetail> ClassAsync(long id);

	Task<PanelSkillDetail> SkillAsync(long id);

	Task<IReadOnlyList<PanelPetSummary>> PetsAsync();

	Task<PanelPet> PetAsync(long id);

	Task<IReadOnlyList<PanelMount>> MountsAsync();

	Task<IReadOnlyList<PanelShopSummary>> ShopsAsync();

	Task<PanelShop> ShopAsync(long id);

	Task<PanelCombatRules> CombatRulesAsync();

	Task<PanelMonsterCombat> MonsterCombatAsync(long id);

	Task<PanelMapWorld> MapWorldAsync(long id);

	Task<PanelCalendar> CalendarAsync();

	Task<IReadOnlyList<PanelMvpTimer>> MvpTimersAsync();

	/// Where this build's item icons are found, or null when the client data
	/// carries none.
	string ImageDir { get; }

	/// Where the panel's banner is found, or null to use the built-in logo.
	string BrandLogoFile { get; }

}

/// How creating an account through the panel turned out.
public enum PanelRegistration
{
	Created,
	Taken,
	Banned,
	Invalid
}
