/*
 * Serves the admin panel's account, audit and card views, and carries out its account actions, by
 * combining account-store reads and writes with the live game loop and game config tables. An
 * account view joins the account row, its characters, the cached set of online role ids and any
 * ban in force at one instant. Paged searches and the audit list turn a 1-based page into a row
 * offset for the store. A ban is written first, and only a successful write goes on to drop the
 * account's open sessions on the game loop. Card views read card entries and config tables, and
 * take drop sources from the panel catalog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Game;
using LansaNix.Server.Maps;
using LansaNix.Server.Micro;
using LansaNix.Panel;

namespace LansaNix.Server.Http;

/// <summary>
/// The panel's read path, wired to the live server: row counts from the account database, and the player count from
/// the running game. Both are cached briefly — the counts because the dashboard is a glance, and the player count
/// because it lives behind the game loop.
/// </summary>
public sealed partial class PanelBackend : IPanelBackend
{
    private const int ZenyItem = 1;
    private const int CartPack = 100;
    private Dictionary<long, (string, string)>? _skillNames;
    private const string CookingKind = "cooking";
    private const string EquipmentKind = "equipment";
    private const long LifeJobLevelCondition = 11001;
    private IOptions<ServerOptions> _options;
    private AccountStore _accounts;
    private RankService _ranks;
    private GameData _gameData;
    private GameLoop _loop;
    private SessionRegistry _sessions;
    private ReconnectService _reconnect;
    private SessionCensus _census;
    private ServerMetrics _metrics;
    private CredentialLimiter _credentials;
    private TimeProvider _time;
    private StaffRoles _staff;
    private TerritoryWarsService _territoryWars;
    private MvpService _mvps;
    private TimedTodoSchedule _schedule;
    private ActivityClock _activity;
    private SeasonService _seasons;
    private TestingSwitches _switches;
    private CheatMonitor _cheats;
    private WorldData _world;
    private const long Novice = 1000;
    private const int BoardSize = 100;
    private readonly object _gate = new();
    private Task<OnlineRow[]>? _online;
    private DateTimeOffset _onlineAt;
    private Task<List<PanelRoleRow>>? _levels;
    private DateTimeOffset _levelsAt;
    private int _levelsLimit;
    private Task<(int, int)>? _counts;
    private DateTimeOffset _countsAt;

    private const int DetailRows = 200;

    /// <summary>Item id of base Exp.</summary>
    private const long BaseExpItem = 100;

    /// <summary>Item id of Job Exp.</summary>
    private const long JobExpItem = 101;

    private readonly object _databaseGate = new();
    private Task<PanelCatalog>? _catalog;
    private Task<Dictionary<long, List<PanelSpawn>>>? _spawnIndex;
    private const int AssetMatches = 20;
    private const string IconIndex = "index.json";
    private readonly object _imageGate = new();
    private Dictionary<string, string> _images = new(StringComparer.OrdinalIgnoreCase);
    private DateTime _imagesStamp;
    private const int TraceEntries = 25;
    private const int DupeRows = 200;
    private const int CalendarDays = 7;
    private const int MaxOccurrences = 64;
    private const int DayStartHour = 5;
    private Task<PanelCalendar>? _calendar;
    private DateTimeOffset _calendarAt;
    private Task<IReadOnlyList<MvpTimer>>? _mvpTimers;
    private DateTimeOffset _mvpTimersAt;
    private const int MostTradedRows = 10;
    private const int RecentSales = 30;
    private const int HistoryDays = 90;
    private Task<MarketSnapshot>? _market;
    private DateTimeOffset _marketAt;
    private const long ActorHp = 100_000;
    private const long SpeedPercentAttribute = 1131;
    private const long MountUseEffect = 201;
    private const long MountAppearanceType = 6;
    private const int GuildLeader = 1;
    private const int RecentAchievements = 8;
    private const int MeritBoardRows = 3000;
    private const int TreeColumns = 7;
    private const int TreeRowsMax = 10;
    private const long HourMs = 3_600_000;
    private Task<PanelTerritoryMap>? _territory;
    private DateTimeOffset _territoryAt;
    private readonly object _wikiGate = new();
    private readonly Dictionary<string, Task<object>> _wiki = new();
    private const long MatchShop = 8;
    private const string LowLevelBonus = "Low-level bonus";
    private MapLinkIndex? _mapLinks;

    /// <inheritdoc />
    public Task<string?> VerifyAsync(string account, string password)
        => _accounts.VerifiedAccountAsync(account, password);

    /// <inheritdoc />
    public Task<bool> IsBannedAsync(string account)
        => _accounts.IsBannedAsync(account);

    /// <inheritdoc />
    public Task<bool> ChangePasswordAsync(string account, string current, string replacement)
        => _accounts.ChangePasswordAsync(account, current, replacement);

    /// <inheritdoc />
    public async Task<PanelRegistration> RegisterAsync(string account, string password)
    {
        // Registration is refused before the store is touched when the name is empty, has leading
        // or trailing whitespace, or the password is empty; " bob" fails because Trim gives "bob",
        // which differs from the input.
        if (account.Length == 0 || account != account.Trim() || password.Length == 0)
            return PanelRegistration.Invalid;
        switch (await _accounts.RegisterAsync(account, password))
        {
            case AccountStore.Registration.Created:
                return PanelRegistration.Created;
            case AccountStore.Registration.Banned:
                return PanelRegistration.Banned;
            // Any store result other than Created or Banned is reported as Taken, so a new store
            // outcome would surface to the panel as a name clash.
            default:
                return PanelRegistration.Taken;
        }
    }

    /// <inheritdoc />
    public async Task<PanelAccount?> AccountAsync(string account)
    {
        // The clock is read once so the account read and the ban read judge the same moment.
        var now = Now;
        var found = await _accounts.ReadAsync<PanelAccountRow?>(new PanelAccountRead(account, now));
        if (found is null)
            return null;

        // Characters are looked up by the name as stored, found.Name, not by the name the caller
        // passed in.
        var roles = await _accounts.ReadAsync<List<PanelRoleRow>>(new PanelRolesRead(found.Name, 100));
        // Online role ids go into a hash set, so each character's online flag is a set lookup
        // rather than a scan of the rows.
        var online = (await OnlineRowsAsync()).Select(static r => r.RoleId).ToHashSet();
        // No ban row leaves the account's ban as null in the result.
        var ban = await _accounts.ReadAsync<AccountBanRow?>(new AccountBanRowRead(found.Name, now));

        return new PanelAccount(
            found.Name,
            Created(found.CreatedUtc),
            Unix(found.LastLogin),
            [.. roles.Select(r => new PanelCharacter(
                r.Id, r.Name, ClassName(r.Career), r.Level, r.JobLevel, MapName(r.SceneEntry), r.Guild,
                DateTimeOffset.FromUnixTimeSeconds(r.CreateTime), Unix(r.LastLoginTime), online.Contains(r.Id),
                ClassIcon(r.Career)))],
            ban is null
                ? null
                : new PanelBan(ban.Reason, DateTimeOffset.FromUnixTimeSeconds(ban.BannedUtc),
                    Unix(ban.UntilUtc), ban.BannedBy));
    }

    /// <summary>
    /// Parses with the invariant culture and treats text with no offset as UTC; text that does not
    /// parse gives null rather than an exception.
    /// </summary>
    private static DateTimeOffset? Created(string text)
        => DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture,
            DateTimeStyles.AssumeUniversal, out var when) ? when : null;

    /// <summary>
    /// Null, zero or negative seconds all give null, so a stored 0 shows as never rather than as
    /// the Unix epoch.
    /// </summary>
    private static DateTimeOffset? Unix(long? seconds)
        => seconds is > 0 ? DateTimeOffset.FromUnixTimeSeconds(seconds.Value) : null;

    /// <inheritdoc />
    public async Task<PanelAccountPage> FindAccountsAsync(string query, int page, int pageSize)
    {
        // Pages are 1-based: page 3 with pageSize 20 skips (3 - 1) * 20 = 40 rows, and page 1
        // skips none.
        var (total, rows) = await _accounts.ReadAsync<(int, List<PanelAccountRow>)>(new PanelAccountSearch(query, (page - 1) * pageSize, pageSize, Now));

        return new PanelAccountPage(
            [.. rows.Select(r => new PanelAccountSummary(
                r.Name, Created(r.CreatedUtc), r.Characters, Unix(r.LastLogin), r.Banned))],
            total, page, pageSize);
    }

    /// <inheritdoc />
    public async Task<PanelBanOutcome> BanAsync(string admin, string account, string reason, DateTimeOffset? until)
    {
        // The expiry goes to the store as Unix seconds, or null when no end time is given; if the
        // write reports false, nobody is kicked and the outcome carries a count of 0.
        var done = await _accounts.WriteAsync<bool>(new AccountBanWritePlan(account, reason, Now, until?.ToUnixTimeSeconds(), admin));
        if (!done)
            return new(false, 0);

        return new(true, await KickAsync(account));
    }

    /// <summary>
    /// Drops every session a banned account has open onto the game loop, and reports how many there were. A ban
    /// stops the next login; this stops the players already in the world, which is the same decision applied now
    /// rather than at the door.
    /// </summary>
    private async Task<int> KickAsync(string account)
    {
        try
        {
            // The session registry is read and the kicks are made inside a call run through the
            // game loop rather than on the caller's thread.
            return await _loop.InvokeAsync<int>(() =>
            {
                // Accounts match with an ordinal, case-sensitive comparison, so "Bob" and "bob"
                // are different; the matches are copied to a list first, so the returned count is
                // the number matched before any kick runs.
                var sessions = _sessions.All().Where(s => string.Equals(s.Account, account, StringComparison.Ordinal))
                    .ToList();
                foreach (var session in sessions)
                    _reconnect.KickNow(session);
                return Task.FromResult(sessions.Count);
            });
        }
        catch (OperationCanceledException)
        {
            // If the game-loop call is cancelled, 0 is reported, but the ban write before it has
            // already been made.
            return 0;
        }
    }

    /// <inheritdoc />
    public Task<bool> UnbanAsync(string admin, string account, string reason)
        => _accounts.WriteAsync<bool>(new AccountUnbanPlan(account, reason, Now, admin));

    /// <inheritdoc />
    public async Task<PanelAuditPage> AuditAsync(int page, int pageSize)
    {
        // Uses the same 1-based page-to-offset rule as the account search; the two nulls pass no
        // further filter to the audit read.
        var (total, rows) = await _accounts.ReadAsync<(int, List<AdminAuditRow>)>(new AdminAuditRead((page - 1) * pageSize, pageSize, null, null));

        return new PanelAuditPage(
            [.. rows.Select(r => new PanelAuditEntry(
                r.Id, DateTimeOffset.FromUnixTimeSeconds(r.Utc), r.Admin, r.Action, r.Target, r.Detail))],
            total, page, pageSize);
    }

    /// <inheritdoc />
    public async Task<PanelCardList> CardsAsync()
    {
        // Card entries are keyed by card id; CardAsync uses the same dictionary to look a card up.
        var cards = await CardEntriesAsync();

        // The catalogue is sorted and narrowed here — the page offers the parts and qualities that actually occur,
        // not fixed lists.
        var all = cards.Values
            .Where(static c => c.Tiers.Any(static t => t.IsOpen == 1))
            .Select(static c => c.Summary)
            .OrderBy(static c => c.Part).ThenByDescending(static c => c.Quality).ThenBy(static c => c.Name,
                StringComparer.OrdinalIgnoreCase)
            .ToList();

        // The part and quality options come from the cards that passed the open-tier filter, so a
        // part with no open card is not offered; both option lists are in ascending order, even
        // though the cards themselves list higher quality first.
        return new PanelCardList(
            all,
            [.. all.Select(static c => c.Part).Distinct().Order().Select(p => new PanelOption(p, CardPartName(p)))],
            [.. all.Select(static c => c.Quality).Distinct().Order()
                .Select(q => new PanelOption(q, QualityLabel(q)))]);
    }

    /// <inheritdoc />
    public async Task<PanelCard?> CardAsync(long id)
    {
        var cards = await CardEntriesAsync();
        // An unknown card id gives null rather than an empty card.
        if (!cards.TryGetValue(id, out var card))
            return null;

        var item = card.Item;
        var tiers = card.Tiers.Select(t =>
        {
            var tier = (int)t.Tier;
            var level = (int)t.Level;
            var power = (int)t.Power;
            var notes = CardEffects(t);
            IReadOnlyList<IReadOnlyList<PanelRun>> flash = [.. t.FlashAttribute.SelectMany(EffectLines)];
            // The tier cost adds the second element of each pair and skips entries shorter than
            // two; for [[5, 30], [6, 20], [7]] the total is 30 + 20 = 50.
            return new PanelCardTier(tier, level, power, notes, flash, t.Cost.Where(static c => c.Length >= 2).Sum(static c => c[1]));
        }).ToList();

        // Upgrade levels are the config rows whose part and quality match this card, in ascending
        // level order; each row's attribute pairs become lines, again skipping entries shorter
        // than two.
        var levels = CardUpgradeConfig.All(_gameData).Where(u => u.Parts == item.CardPart && u.Quality == item.Quality).OrderBy(u => u.Level).Select(u => new PanelCardLevel((int)u.Level,
            [.. u.Attr.Where(static a => a.Length >= 2).Select(a => AttributeLine(a[0], a[1]))], Amounts(u.Cost))).ToList();

        var rules = new List<string>();
        // Only a flag value of exactly 1 adds its rule, so any other value adds nothing.
        if (item.IfSameCard == 1)
            rules.Add("Only one of this card per piece of equipment.");
        if (item.IsEleCard == 1)
            rules.Add("An element card: it sets the equipment's element.");

        // The refund is the first pair of two or more elements across all return-cost rows for the
        // card's quality; when there is none, the card's refund is null.
        var refund = CardReturnCostConfig.All(_gameData).Where(r => r.Quality == item.Quality).SelectMany(static r => r.Cost)
            .FirstOrDefault(static c => c.Length >= 2);

        // A card with no catalog item, or an item with no drop list, shows an empty list of drops
        // rather than null.
        var drops = (await CatalogAsync()).Item(id)?.DroppedBy ?? Array.Empty<PanelItemDrop>();

        return new PanelCard(
            card.Summary,
            tiers,
            levels,
            drops,
            Amounts(item.Decompose),
            rules,
            refund is null ? null : Amount(refund[0], refund[1]));
    }
}
