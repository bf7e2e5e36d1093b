/*
 * Stores guild records and the single guild market in the account database, and caches guild reads
 * inside the process. Reads go through GuildReadPlan objects on AccountStore. Get, ForRole,
 * GuildIdOf and List serve from caches tied to the WrittenCache.Guild generation, and
 * EnsureGeneration drops every cached entry once that generation moves. Writes are enlisted into a
 * RoleItemPlanBuilder: the save paths capture the entity revision, add the save plan and, in the
 * commit callback, store the next revision back on the object so its following save is checked
 * against it. Save, SaveMarket and SaveMarketAsync commit their own builder and report a missing
 * guild row as false.
 */
namespace LansaNix.Server.Accounts;

using System.Text.Json;
using System.Text.Json.Serialization;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using Microsoft.Data.Sqlite;

public sealed class GuildStore
{
    /// <summary>
    /// Serves both as the revision entity name for guild rows and as the table name matched against
    /// RowMissingException.
    /// </summary>
    internal const string Table = "guild";
    private readonly AccountStore _accounts;
    // Per-guild cache. Hot lookups (every player chat / relation /
    // contribute call cross-references the guild relations dictionary)
    // were paying a SQLite query + JSON parse per call. Cached entries
    // serve from a byte[]; mutations invalidate by raising the process cache generation.
    private readonly object _cacheLock = new();
    /// <summary>
    /// Generation that the three caches below were filled under; it stays at -1 until the first
    /// EnsureGeneration call.
    /// </summary>
    private long _cachedGeneration = -1;
    /// <summary>
    /// A null value records that the guild was read and not found, so misses are cached too; each
    /// hit keeps the serialized JSON plus the revision, which is held beside the JSON rather than
    /// inside it.
    /// </summary>
    private readonly Dictionary<long, (byte[] Json, OwnerRevisionValue? Revision)?> _byId = new();
    /// <summary>
    /// Maps a role id to its guild id, where 0 records that the role was looked up and has no
    /// guild.
    /// </summary>
    private readonly Dictionary<long, long> _guildOfRole = new();
    /// <summary>
    /// Snapshot of every guild from the last List read, tagged with the generation it was read
    /// under.
    /// </summary>
    private (long Gen, (byte[] Json, OwnerRevisionValue? Revision)[] States)? _listCache;
    public GuildStore(AccountStore accounts) => _accounts = accounts;

    public MarketState LoadMarket()
        => _accounts.ReadSync<MarketState>(new GuildReadPlan(GuildReadKind.Market, 0));
    /// <summary>
    /// Returns false only when the commit fails with RowMissingException for the guild table, for
    /// example when an affected guild was deleted after it was loaded; any other failure
    /// propagates.
    /// </summary>
    public bool SaveMarket(MarketState market, IEnumerable<State> affected)
    {
        var transaction = MarketPlan(market, affected);
        try
        {
            transaction.Commit(_accounts, "guild/market");
            return true;
        }
        catch (RowMissingException error) when (
            string.Equals(error.Table, Table, StringComparison.Ordinal))
        {
            return false;
        }
    }

    /// <summary>
    /// Builds the same plan as SaveMarket, then attaches the escrow economy intent to the builder
    /// before the asynchronous commit.
    /// </summary>
    internal async Task<bool> SaveMarketAsync(
        MarketState market,
        IEnumerable<State> affected,
        EscrowEconomyIntent economy)
    {
        var transaction = MarketPlan(market, affected);
        transaction.WithEscrowEconomy(economy);
        try
        {
            await transaction.CommitAsync(_accounts, "guild/market");
            return true;
        }
        catch (RowMissingException error) when (
            string.Equals(error.Table, Table, StringComparison.Ordinal))
        {
            return false;
        }
    }

    private RoleItemPlanBuilder MarketPlan(MarketState market, IEnumerable<State> affected)
    {
        var transaction = new RoleItemPlanBuilder(_accounts);
        // DistinctBy keeps the first state for each Id, so a guild passed twice is enlisted once;
        // all guild saves are added before the market save.
        foreach (var state in affected.DistinctBy(g => g.Id))
            EnlistSave(state, transaction, "Guild disappeared during save.");
        EnlistMarket(market, transaction);
        return transaction;
    }

    internal void EnlistMarket(MarketState market, RoleItemPlanBuilder plan)
    {
        // The market is one entity, id 1 of guild_market, so every market save competes for the
        // same revision.
        var marketRevision = plan.CaptureEntity(
            RevisionStore.Entity("guild_market", 1, "state"), market.CapturedRevision);
        // A market row that already exists but was loaded without a captured revision is rejected;
        // if no row exists and no revision was captured, the save is treated as the first insert.
        if (market.CapturedRevision == null && marketRevision.Exists)
            throw new InvalidOperationException("Guild market state lacks a source revision.");
        // After commit the captured revision becomes the observed one plus one, so revision 4
        // becomes 5 and the next save of the same object matches the stored value.
        plan.Add(new GuildMarketSavePlan(market), _ => market.CapturedRevision
            = new OwnerRevisionValue(
                marketRevision.Key, marketRevision.Revision + 1, true));
    }
    /// <summary>
    /// A cache hit returns a freshly deserialized copy, so callers can change it without altering
    /// the cache. A cached null returns null without a query.
    /// </summary>
    public State? Get(long id)
    {
        long generation;
        lock (_cacheLock)
        {
            EnsureGeneration();
            if (_byId.TryGetValue(id, out var hit)) return hit is { } cached ? Copy(cached) : null;
            // Remembers the generation seen before the unlocked read, so a write that lands during
            // the read is not followed by a stale cache entry.
            generation = _accounts.Caches.Current(WrittenCache.Guild);
        }
        // The database read runs outside the lock, so concurrent lookups are not serialized behind
        // it.
        var fresh = _accounts.ReadSync<State>(new GuildReadPlan(GuildReadKind.Guild, id));
        lock (_cacheLock)
            if (EnsureGeneration() == generation)
                _byId[id] = fresh is null ? null : Cache(fresh);
        // The caller gets the object that was just read, while the cache keeps its own serialized
        // copy.
        return fresh;
    }

    /// <summary>
    /// Must be called with _cacheLock held, as every caller here does. It returns the current
    /// generation so callers can compare it with the one they captured before reading.
    /// </summary>
    private long EnsureGeneration()
    {
        var generation = _accounts.Caches.Current(WrittenCache.Guild);
        if (_cachedGeneration != generation)
        {
            _byId.Clear();
            _guildOfRole.Clear();
            _listCache = null;
            _cachedGeneration = generation;
        }
        return generation;
    }

    /// <summary>
    /// CapturedRevision is internal, so System.Text.Json leaves it out of the bytes by default; the
    /// tuple carries it separately.
    /// </summary>
    private static (byte[] Json, OwnerRevisionValue? Revision) Cache(State state)
        => (JsonSerializer.SerializeToUtf8Bytes(state), state.CapturedRevision);
    private static State Copy((byte[] Json, OwnerRevisionValue? Revision) cached)
    {
        // Each call builds a new State, so copies never share dictionaries or lists. Because
        // PendingEvents is internal and is not serialized, a copy starts with an empty
        // pending-event queue.
        var state = JsonSerializer.Deserialize<State>(cached.Json)!;
        state.CapturedRevision = cached.Revision;
        return state;
    }
    internal bool HasRecovery(long id)
        => _accounts.ReadSync<bool>(new GuildRecoveryExistsPlan(id));

    /// <summary>
    /// Mutable guild record that round-trips through JSON for the cache; only its public properties
    /// survive that trip.
    /// </summary>
    public sealed class State
    {
        internal OwnerRevisionValue? CapturedRevision { get; set; }
        public long Id { get; set; }
        public string Name { get; set; } = "";
        public string Announce { get; set; } = "";
        public string Notice { get; set; } = "";
        public long CreateTime { get; set; }
        public long HelperDeadlineMs { get; set; }
        public int FoundingItem { get; set; }
        public long FoundingCount { get; set; }
        public long Background { get; set; }
        public long Icon { get; set; }
        public bool AutoAccept { get; set; }
        public bool AutoCreateHelper { get; set; }
        public int JoinLevelLimit { get; set; }
        public int Status { get; set; } = 2;
        public int Level { get; set; } = 1;
        public long Money { get; set; }
        public long Contribute { get; set; }
        public long Materials { get; set; }
        public long Reputation { get; set; }
        public long AuctionMaterials { get; set; }
        public long LastChangeNameTime { get; set; }
        public long LastChangeNoticeTime { get; set; }
        public long LastRecruitMs { get; set; } = 0;   // last recruit / (GuildRequestHelper) broadcast (Ms)
        public long CurActivity { get; set; }          // this-week activity
        public long LastWeekActivity { get; set; }     // last-week activity
        public long ActivityWeek { get; set; }         // weekly-decay marker (epoch seconds)
        public Dictionary<int, long> LeagueElites { get; set; } = new();
        public int LeagueEliteVersion { get; set; }
        public Dictionary<long, long> UnlockedHeadIcons { get; set; } = new();
        public long ShopCommodityWeek { get; set; }
        public Dictionary<int, int> ShopCommodityBuys { get; set; } = new();
        public long NextBroadEmailMs { get; set; }     // guild-broadcast send cooldown
        public int BroadEmailCount { get; set; }       // per-day guild-email count
        public long BroadEmailDay { get; set; }        // date (yyyyMMdd) of the count
        public long ImpeachOwner { get; set; }         // role id the impeachment targets (0 = idle)
        public long ImpeachEndMs { get; set; }         // absolute ms the voting window closes
        public int ImpeachNeed { get; set; }           // colleague signatures needed to impeach
        public List<long> ImpeachResponders { get; set; } = new();
        public long NextImpeachMs { get; set; }        // resolution-failure cooldown (Ms)
        public List<string> HistoryNames { get; set; } = new();
        public Dictionary<long, Member> Members { get; set; } = new();
        public Dictionary<long, Application> Applications { get; set; } = new();
        public Dictionary<long, Application> HelperApplies { get; set; } = new();
        public Dictionary<int, List<int>> Rights { get; set; } = new();
        public Dictionary<long, long> Buildings { get; set; } = new();
        public Dictionary<long, long> BuildingEndTimes { get; set; } = new();
        public long PendingMergeGuildId { get; set; }
        public bool MergeAbsorbs { get; set; }
        public long MergeAtSec { get; set; }
        public long MergeCooldownSec { get; set; }
        public List<MergeInvite> MergeInvites { get; set; } = new();
        public List<long> MergeMemberIds { get; set; } = new();
        public bool WartimeStocked { get; set; }
        public Dictionary<int, int> WartimeItems { get; set; } = new();
        public Dictionary<int, Dictionary<int, long>> WartimeSlots { get; set; } = new();
        public Dictionary<long, int> WartimePrepay { get; set; } = new();
        /// <summary>
        /// Journal payloads queued until the next EnsureSave commit; EnlistSave removes them only
        /// after the commit succeeds.
        /// </summary>
        internal List<byte[]> PendingEvents { get; } = new();
    }
    public sealed class MergeInvite
    {
        public long From { get; set; }
        public string Announce { get; set; } = "";
        public long RecvSec { get; set; }
    }
    public sealed class Member
    {
        public long RoleId { get; set; }
        public string Name { get; set; } = "";
        public int Level { get; set; }
        public int Career { get; set; }
        public long EnterTime { get; set; }
        public long OfflineTime { get; set; }
        public int Official { get; set; } = 20; // default regular member
        public long CurContribute { get; set; }
        public long HistoryContribute { get; set; }
        public long WeekActivity { get; set; }
        public long LastWeekActivity { get; set; }
        public long ContributeMoney { get; set; }      // faction-funds donated
    }
    public sealed class Application
    {
        public long RoleId { get; set; }
        public string Name { get; set; } = "";
        public int Level { get; set; }
        public int Career { get; set; }
        public long ApplyTime { get; set; }
    }

    /// <summary>
    /// Whole market state saved as one entity, with its own CapturedRevision handled by
    /// EnlistMarket.
    /// </summary>
    public sealed class MarketState
    {
        internal OwnerRevisionValue? CapturedRevision { get; set; }
        public long NextId { get; set; }
        public long RecentAvgPrice { get; set; } = 100;
        public List<long> RecentPrices { get; set; } = new();
        public List<MarketPrice> PriceHistory { get; set; } = new();
        public List<MarketStall> Stalls { get; set; } = new();
        public List<MarketStall> RecoveryStalls { get; set; } = new();
        public List<MarketTrade> Trades { get; set; } = new();
        public Dictionary<long, long> LastListedMs { get; set; } = new();
    }
    public sealed class MarketPrice
    {
        public long Average { get; set; }
        public int DateHour { get; set; }
    }
    public sealed class MarketStall
    {
        public string Id { get; set; } = "";
        public long GuildId { get; set; }
        public long SellerRoleId { get; set; }
        public long UnitPrice { get; set; }
        public long TotalCount { get; set; }
        public long RemainCount { get; set; }
        public long CreatedMs { get; set; }
        public long AvailableMs { get; set; }
        public long ExpiresMs { get; set; }
    }
    public sealed class MarketTrade
    {
        public string Id { get; set; } = "";
        public long SellerGuildId { get; set; }
        public long BuyerGuildId { get; set; }
        public long UnitPrice { get; set; }
        public long Count { get; set; }
        public long Fee { get; set; }
        public long TimeMs { get; set; }
        public bool Read { get; set; }
    }

    // Guild name uniqueness check. ExceptId lets
    // the change-name path ignore the caller's own current guild.
    public bool NameExists(string name, long exceptId = 0)
        => _accounts.ReadSync<bool>(new GuildReadPlan(
            GuildReadKind.NameExists, exceptId, name));

    /// <summary>
    /// Commits in its own builder and maps two outcomes to false: SQLite error code 19, the generic
    /// constraint-violation result, and a missing guild row. Every other exception propagates.
    /// </summary>
    public bool Save(State state)
    {
        var plan = new RoleItemPlanBuilder(_accounts);
        EnlistSave(state, plan);
        try
        {
            plan.Commit(_accounts, "guild/save");
            return true;
        }
        catch (SqliteException error) when (error.SqliteErrorCode == 19)
        {
            // UNIQUE(name) rejection preserves the legacy bool API that
            // CreateGuild uses before charging the founding money.
            return false;
        }
        catch (RowMissingException error) when (
            string.Equals(error.Table, Table, StringComparison.Ordinal))
        {
            // Only this row-scoped outcome is not a database failure.
            return false;
        }
    }

    /// <summary>
    /// An Id of 0 means a new guild: no revision is captured, and the commit callback takes the id
    /// from the receipt and starts the revision at 1. An existing guild must carry the revision it
    /// was loaded with.
    /// </summary>
    internal void EnlistSave(
        State state,
        RoleItemPlanBuilder transaction,
        string missingMessage = "Guild disappeared during save.")
    {
        var revision = state.Id != 0
            ? transaction.CaptureEntity(
                RevisionStore.Entity(Table, state.Id, "state"), state.CapturedRevision)
            : (OwnerRevisionValue?)null;
        // A committed insert already has no source revision. Only a still
        // existing source lower than revision one is a caller error.
        if (state.Id != 0 && state.CapturedRevision == null
            && revision is { } observed && observed.Exists)
            throw new InvalidOperationException("Guild state lacks a source revision.");
        transaction.Add(new GuildSavePlan(state, missingMessage), receipt =>
        {
            // The receipt from GuildSavePlan is the guild's row id, which becomes known only after
            // commit for a new guild.
            state.Id = (long)receipt;
            state.CapturedRevision = revision is { } observed
                ? new OwnerRevisionValue(
                    observed.Key, observed.Revision + 1, true)
                : new OwnerRevisionValue(
                    RevisionStore.Entity(Table, state.Id, "state"), 1, true);
        });
        // Committed journal entries leave the pending queue only after the bracket
        // returns, because Save can fail on duplicate name during create-click
        // state changes before the CreateGuild billing stage lands.
        if (state.PendingEvents.Count > 0)
        {
            // Snapshots the queue when the save is enlisted. After commit, only those arrays are
            // removed, matched by reference, so events appended after enlisting stay queued for
            // the next save.
            var committed = state.PendingEvents.ToArray();
            transaction.Add(
                new GuildEventAppendPlan(
                    state.Id, state.Name, committed, JournalCap),
                _ => state.PendingEvents.RemoveAll(e => committed.Contains(e)));
        }
    }

    internal void EnlistMaterialContribution(
        long role, long guild, long amount, RoleItemPlanBuilder transaction)
        => transaction.Add(new GuildMaterialContributionPlan(role, guild, amount));

    internal void EnlistCaravanReward(
        long guild, long role, long funds, long contribution, RoleItemPlanBuilder transaction)
        => transaction.Add(new GuildCaravanRewardPlan(
            guild, role, funds, contribution));

    /// <summary>
    /// Runs immediately through WriteLegacySync rather than through a builder, so it does not join
    /// another transaction.
    /// </summary>
    public void Delete(long guildId)
    {
        _accounts.WriteLegacySync<int>(new GuildDeletePlan(guildId));
    }

    internal void EnlistRecoverDelete(
        State state, RoleItemPlanBuilder transaction, long escrowMaterials = 0)
    {
        // Captures the guild revision in the builder before adding the delete, just as the save
        // paths do, using the revision the state was loaded with.
        transaction.CaptureEntity(
            RevisionStore.Entity(Table, state.Id, "state"), state.CapturedRevision);
        transaction.Add(
            new GuildRecoverDeletePlan(state.Id, escrowMaterials));
    }

    // Member-aware lookup. Avoids round-tripping JSON equality checks
    // (member.RoleId == roleId) once the dictionary is populated.
    public long GuildIdOf(long roleId)
    {
        // Fast path: returns the cached guild id, including 0 for a role already known to have no
        // guild; on a miss it falls back to ForRole, which fills the map.
        lock (_cacheLock)
        {
            EnsureGeneration();
            if (_guildOfRole.TryGetValue(roleId, out var cached)) return cached;
        }
        return ForRole(roleId)?.Id ?? 0;
    }
    public State? ForRole(long roleId)
    {
        long? cachedGuild;
        lock (_cacheLock)
        {
            EnsureGeneration();
            cachedGuild = _guildOfRole.TryGetValue(roleId, out var cached) ? cached : null;
        }
        // A cached 0 returns null with no query, and a cached guild id goes through Get, so the
        // guild record comes from the per-id cache.
        if (cachedGuild is { } guildId) return guildId == 0 ? null : Get(guildId);

        // Reading the generation before the query means results are not cached if a write raises
        // the generation meanwhile.
        var generation = _accounts.Caches.Current(WrittenCache.Guild);
        var state = _accounts.ReadSync<State>(new GuildReadPlan(GuildReadKind.ForRole, roleId));
        lock (_cacheLock)
            if (EnsureGeneration() == generation)
            {
                _guildOfRole[roleId] = state?.Id ?? 0;
                // A role lookup also fills the per-id cache, so a later Get for the same guild
                // avoids a second query.
                if (state != null) _byId[state.Id] = Cache(state);
            }
        return state;
    }

    /// <summary>
    /// Cap passed to every GuildEventAppendPlan this store creates; it defaults to 500.
    /// </summary>
    internal int JournalCap { get; set; } = 500;

    // ===== Guild journal =====
    internal List<(long Idx, byte[] Payload)> Journal(long guildId)
        => _accounts.ReadSync<List<(long Idx, byte[] Payload)>>(new GuildEventReadPlan(guildId));

    /// <summary>
    /// Adds a journal append with an empty guild name, so the cap applies as it does for saves.
    /// </summary>
    internal void EnlistEvents(
        long guildId, byte[][] events, RoleItemPlanBuilder transaction)
    {
        // No-op for no rows: a commit is durable work and a receipt.
        if (events.Length != 0)
            transaction.Add(
                new GuildEventAppendPlan(guildId, "", events, JournalCap));
    }
    // Snapshot copy so the caller can filter / mutate without polluting the cache.
    public IReadOnlyList<State> List()
    {
        // A hit returns a new deserialized copy of every guild, so filtering or changing the
        // result never touches the cached snapshot.
        long generation;
        lock (_cacheLock)
        {
            EnsureGeneration();
            if (_listCache is { } hit && hit.Gen == _cachedGeneration)
                return [.. hit.States.Select(Copy)];
            generation = _accounts.Caches.Current(WrittenCache.Guild);
        }
        var states = _accounts.ReadSync<List<State>>(new GuildReadPlan(GuildReadKind.List, 0));
        // Encodes outside the lock. The caller receives the objects that were just read, while the
        // snapshot keeps serialized copies.
        var encoded = states.Select(Cache).ToArray();
        lock (_cacheLock)
            if (EnsureGeneration() == generation)
                _listCache = (generation, encoded);
        return states;
    }
}
