/*
 * Serves the auction items, pre-orders, runs and bonuses held by the account store, reading them
 * through AuctionReadPlan queries and staging their writes on a caller's RoleItemPlanBuilder
 * transaction. Four reads (open items, items of one type, pending pre-orders and pending runs) are
 * cached in memory, each entry tagged with the generation of a written-cache counter. A cached
 * entry is used only while its stored generation equals the current one, so any write that
 * advances the counter makes it stale. The Enlist methods only add plans to the transaction and do
 * no I/O of their own; where a plan is given a callback, it copies the saved id, state or revision
 * from the receipt back onto the caller's object.
 */
using Romsg;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Accounts;

public sealed class AuctionStore
{
    private readonly AccountStore _accounts;
    /// <summary>
    /// Guards all four cache fields. It is held only for the freshness check and the store, never
    /// across a query.
    /// </summary>
    private readonly object _cacheLock = new();
    /// <summary>
    /// Null until the first open-items result is cached. The paired generation lets a single
    /// comparison decide whether the list is still fresh.
    /// </summary>
    private (long Generation, IReadOnlyList<Item> Value)?
        _open;
    /// <summary>
    /// One entry per AuctionType, each with its own generation. All of them compare against the
    /// same Auction counter, so one auction write makes every type's entry stale.
    /// </summary>
    private readonly Dictionary<
           AuctionType, (long Generation, IReadOnlyList<Item> Value)>
        _ofType = [];
    /// <summary>
    /// Holds only the pending pre-order list; the full list from Prebuys(false) is never stored
    /// here.
    /// </summary>
    private (long Generation, IReadOnlyList<Prebuy> Value)? _pendingPrebuys;
    private (long Generation, IReadOnlyList<Run> Value)?
        _pendingRuns;

    public AuctionStore(AccountStore accounts)
    {
        _accounts = accounts;
    }

    /// <summary>
    /// Uncached, so every call runs the query.
    /// </summary>
    internal IReadOnlyList<Item> Items()
        => _accounts.ReadSync<List<Item>>(new AuctionReadPlan(
            AuctionReadKind.All
        ));

    public IReadOnlyList<Item> OpenItems()
    {
        // The generation is read before the query so the store step can tell whether a write
        // landed while the query was running.
        var generation = _accounts.Caches.Current(
            WrittenCache.Auction
        );
        // On a hit, every caller in the same generation gets the same list and the same Item
        // objects.
        lock (_cacheLock)
            if (_open is { Generation: var cached } value
                && cached == generation)
                return value.Value;
        // The query runs outside the lock, so concurrent misses may each query and each try to
        // store.
        var result = _accounts.ReadSync<List<Item>>(new AuctionReadPlan(
            AuctionReadKind.Open
        ));
        // The result is cached only if the counter has not moved since it was read. Example:
        // generation 5 is read, a write bumps it to 6 during the query, and the result is returned
        // but not cached, so the next call queries again.
        lock (_cacheLock)
            if (_accounts.Caches.Current(WrittenCache.Auction)
                == generation)
                _open = (generation, result);
        return result;
    }

    /// <summary>
    /// Shares the _open entry with OpenItems, so either method can fill the cache for the other.
    /// </summary>
    internal async Task<IReadOnlyList<Item>> OpenItemsAsync()
    {
        var generation = _accounts.Caches.Current(
            WrittenCache.Auction
        );
        lock (_cacheLock)
            if (_open is { Generation: var cached } value
                && cached == generation)
                return value.Value;
        var result = await _accounts.ReadAsync<List<Item>>(new AuctionReadPlan(
            AuctionReadKind.Open
        ));
        lock (_cacheLock)
            if (_accounts.Caches.Current(WrittenCache.Auction)
                == generation)
                _open = (generation, result);
        return result;
    }

    public IReadOnlyList<Item> ItemsOfType(AuctionType type)
    {
        var generation = _accounts.Caches.Current(
            WrittenCache.Auction
        );
        // A hit needs both an entry for this type and a matching generation; other types' entries
        // are not consulted.
        lock (_cacheLock)
            if (_ofType.TryGetValue(
                   type,
                   out var cached
               ) && cached.Generation == generation)
                return cached.Value;
        // The enum value travels as the plan's numeric id.
        var result = _accounts.ReadSync<List<Item>>(new AuctionReadPlan(
            AuctionReadKind.OfType,
            id: (int)type
        ));
        lock (_cacheLock)
            if (_accounts.Caches.Current(WrittenCache.Auction)
                == generation)
                _ofType[type] = (generation, result);
        return result;
    }

    /// <summary>
    /// Settled, run, id-set and single-item reads below are uncached and query on every call.
    /// </summary>
    public IReadOnlyList<Item> SettledItems(AuctionType type)
        => _accounts.ReadSync<List<Item>>(new AuctionReadPlan(
            AuctionReadKind.Settled,
            id: (int)type
        ));

    public IReadOnlyList<Item> RunItems(long runId)
        => _accounts.ReadSync<List<Item>>(new AuctionReadPlan(
            AuctionReadKind.Run,
            id: runId
        ));

    public IReadOnlyList<Item> ItemsById(
        IReadOnlyCollection<long> ids)
        => _accounts.ReadSync<List<Item>>(new AuctionReadPlan(
            AuctionReadKind.Ids, ids: ids
        ));

    public Item? Get(long id)
        => _accounts.ReadSync<Item>(new AuctionReadPlan(
            AuctionReadKind.Item,
            id: id
        ));

    /// <summary>
    /// Stages an insert or update of the item. The receipt callback refreshes the item's id, saved
    /// bytes and revision from the result.
    /// </summary>
    internal void EnlistSave(
        Item item,
        RoleItemPlanBuilder transaction)
    {
        // Captures the item's state entity, keyed by SourceKey, together with the revision the
        // item carries, which may be null.
        var revision = transaction.CaptureEntity(
            RevisionStore.Entity(
                "auction_item", item.SourceKey, "state"
            ), item.SourceRevision
        );
        // An existing item (Id not 0) with no source revision is refused when its stored entity
        // already exists. Example: an item with Id 7 loaded without a revision, whose entity row
        // exists, throws; a new item with Id 0 skips this check.
        if (item.Id != 0 && !item.SourceRevision.HasValue
            && revision.Exists)
            throw new InvalidOperationException(
                "Auction item lacks a source revision."
            );
        transaction.Add(new AuctionItemWritePlan(item),
                        receipt =>
        {
            var saved = (AuctionItemWriteReceipt)receipt;
            // A newly inserted item receives its assigned id here.
            item.Id = saved.Id;
            // The state bytes are cloned so the item does not share the receipt's array.
            item.OriginalBytes = (byte[])saved.State.Clone();
            // Records the captured revision plus one, so a later save of the same object presents
            // the advanced revision rather than the one captured here.
            item.SourceRevision = new OwnerRevisionValue(
                revision.Key, revision.Revision + 1, true
            );
        });
    }

    internal void EnlistPrebuy(
        Prebuy order,
        RoleItemPlanBuilder transaction)
    {
        // A new order (Id 0) has no stored entity to capture, so only existing orders are checked.
        if (order.Id != 0)
        {
            var revision = transaction.CaptureEntity(
                    RevisionStore.Entity(
                        "auction_prebuy",
                        order.Id, "state"
                    ), order.SourceRevision);
            if (!order.SourceRevision.HasValue
                && revision.Exists)
                throw new InvalidOperationException(
                    "Auction prebuy lacks a source revision."
                );
        }
        // No callback is given, so the order object is left unchanged after the write.
        transaction.Add(new AuctionPrebuyWritePlan(order));
    }

    internal void EnlistBonus(
        long role, string key, int amount, long guild,
        RoleItemPlanBuilder transaction)
        => transaction.Add(new AuctionBonusWritePlan(
            role, key, amount, guild
        ));

    internal void EnlistSource(
        string key, RoleItemPlanBuilder transaction)
    {
        // The source entity is captured with a null expected revision.
        transaction.CaptureEntity(
            RevisionStore.Entity(
                "auction_source", key, "state"
            ), null
        );
        transaction.Add(new AuctionSourceClaimPlan(key));
    }

    /// <summary>
    /// Reports whether a source claim already exists for the key, with a fresh query each call.
    /// </summary>
    internal bool HasSource(string key)
        => _accounts.ReadSync<bool>(new AuctionReadPlan(
            AuctionReadKind.SourceExists, sourceKey: key
        ));

    internal void EnlistRunSave(
        Run run, byte[]? expected,
        RoleItemPlanBuilder transaction)
    {
        var revision = transaction.CaptureEntity(
            RevisionStore.Entity(
                "auction_run", run.Id, "state"
            ), run.SourceRevision);
        // The revision check applies only when expected bytes are supplied; a call with a null
        // expected skips it.
        if (expected is not null && !run.SourceRevision.HasValue
            && revision.Exists)
            throw new InvalidOperationException(
                "Auction run lacks a source revision."
            );
        // The receipt is ignored; only the run's revision advances, to the captured value plus
        // one.
        transaction.Add(new AuctionRunSavePlan(run, expected), _ =>
            run.SourceRevision = new(
                revision.Key, revision.Revision + 1, true
            ));
    }

    internal void EnlistBonusClaim(
        long role, string key,
        RoleItemPlanBuilder transaction)
        => transaction.Add(new AuctionBonusClaimPlan(
            role, key
        ));

    internal void EnlistRunClear(
        long runId, long roleId, long guildId,
        int sourceType, int playBook,
        IReadOnlyDictionary<int, long> tiers,
        RoleItemPlanBuilder transaction)
        => transaction.Add(new AuctionRunClearPlan(
            runId, roleId, guildId,
            sourceType, playBook, tiers
        ));

    public IReadOnlyList<Prebuy> Prebuys(bool pendingOnly = true)
    {
        // The full pre-order list is read fresh every time with pendingOnly set to false. Only the
        // pending list is cached.
        if (!pendingOnly)
            return _accounts.ReadSync<List<Prebuy>>(new AuctionReadPlan(
                AuctionReadKind.Prebuys,
                pendingOnly: false
            ));
        // The cached branch builds its plan without a pendingOnly argument, so it relies on that
        // plan's default.
        var generation = _accounts.Caches.Current(
            WrittenCache.AuctionPrebuy
        );
        lock (_cacheLock)
            if (_pendingPrebuys is { Generation: var cached } value
                && cached == generation)
                return value.Value;
        var result = _accounts.ReadSync<List<Prebuy>>(new AuctionReadPlan(
            AuctionReadKind.Prebuys
        ));
        lock (_cacheLock)
            if (_accounts.Caches.Current(
                    WrittenCache.AuctionPrebuy)
                == generation)
                _pendingPrebuys = (generation, result);
        return result;
    }

    /// <summary>
    /// Always returns the pending list and shares the _pendingPrebuys cache with Prebuys().
    /// </summary>
    internal async Task<IReadOnlyList<Prebuy>> PrebuysAsync()
    {
        var generation = _accounts.Caches.Current(
            WrittenCache.AuctionPrebuy
        );
        lock (_cacheLock)
            if (_pendingPrebuys is { Generation: var cached } value
                && cached == generation)
                return value.Value;
        var result = await _accounts.ReadAsync<List<Prebuy>>(new AuctionReadPlan(
            AuctionReadKind.Prebuys
        ));
        lock (_cacheLock)
            if (_accounts.Caches.Current(
                    WrittenCache.AuctionPrebuy)
                == generation)
                _pendingPrebuys = (generation, result);
        return result;
    }

    public IReadOnlyList<Run> PendingRuns()
    {
        // Keyed on the AuctionRun counter, so auction item or pre-order writes do not invalidate
        // the cached runs.
        var generation = _accounts.Caches.Current(
            WrittenCache.AuctionRun
        );
        lock (_cacheLock)
            if (_pendingRuns is { Generation: var cached } value
                && cached == generation)
                return value.Value;
        var result = _accounts.ReadSync<List<Run>>(new AuctionReadPlan(
            AuctionReadKind.PendingRuns
        ));
        lock (_cacheLock)
            if (_accounts.Caches.Current(WrittenCache.AuctionRun)
                == generation)
                _pendingRuns = (generation, result);
        return result;
    }

    /// <summary>
    /// Shares the _pendingRuns cache with PendingRuns, so either method can fill it for the other.
    /// </summary>
    internal async Task<IReadOnlyList<Run>> PendingRunsAsync()
    {
        var generation = _accounts.Caches.Current(
            WrittenCache.AuctionRun
        );
        lock (_cacheLock)
            if (_pendingRuns is { Generation: var cached } value
                && cached == generation)
                return value.Value;
        var result = await _accounts.ReadAsync<List<Run>>(new AuctionReadPlan(
            AuctionReadKind.PendingRuns
        ));
        lock (_cacheLock)
            if (_accounts.Caches.Current(WrittenCache.AuctionRun)
                == generation)
                _pendingRuns = (generation, result);
        return result;
    }

    /// <summary>
    /// Uncached; the snapshot is queried on every call.
    /// </summary>
    internal AuctionRunSnapshot
        GetRunSnapshot(long id)
        => _accounts.ReadSync<AuctionRunSnapshot>(new AuctionReadPlan(
            AuctionReadKind.RunSnapshot,
            id: id
        ));

    /// <summary>
    /// Returns whatever Run the snapshot carries, which may be null.
    /// </summary>
    public Run? GetRun(long id) => GetRunSnapshot(id).Run;

    public IReadOnlyList<Bonus> Bonuses(long role)
        => _accounts.ReadSync<List<Bonus>>(new AuctionReadPlan(
            AuctionReadKind.Bonuses,
            id: role
        ));

    /// <summary>
    /// Mutable row object; items returned from a cached read are shared by every caller in that
    /// generation.
    /// </summary>
    public sealed class Item
    {
        public long Id { get; set; }
        public string SourceKey { get; set; } = "";
        /// <summary>
        /// Left out of JSON; it holds a cloned copy of the state bytes from the last save receipt.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        internal byte[]? OriginalBytes { get; set; }
        internal OwnerRevisionValue? SourceRevision { get; set; }
        public AuctionType Type { get; set; }
        /// <summary>
        /// New items start in the Bidding state.
        /// </summary>
        public AuctionState State { get; set; } = AuctionState.Bidding;
        public int SrcType { get; set; }
        public long GuildId { get; set; }
        public int Entry { get; set; }
        public int Bind { get; set; }
        public long Start { get; set; }
        public long End { get; set; }
        public long Owner { get; set; }
        public int Price { get; set; }
        public int Reserve { get; set; }
        public int Raise { get; set; }
        public int FixedPrice { get; set; }
        public int MaxPrice { get; set; }
        public int Currency { get; set; } = 1;
        public int TypeAttr { get; set; }
        public long LastBid { get; set; }
        public long Revision { get; set; }
        public bool Auto { get; set; }
        public bool AutoPaused { get; set; }
        public long RunId { get; set; }
        public long Winner { get; set; }
        public bool RandomAward { get; set; }
        /// <summary>
        /// The role lists start empty, so a newly built item never has null lists.
        /// </summary>
        public List<long> Eligible { get; set; } = [];
        public List<long> GiveUp { get; set; } = [];
        public List<long> Joined { get; set; } = [];
        public string SettlementRecoveryReason { get; set; } = "";
    }

    public sealed class Run
    {
        public long Id { get; set; }
        public long GuildId { get; set; }
        public int SrcType { get; set; }
        public int PlayBook { get; set; }
        internal OwnerRevisionValue? SourceRevision { get; set; }
        public bool Finalized { get; set; }
        public bool Ready { get; set; }
        /// <summary>
        /// Keyed by an int tier, with a long value per tier.
        /// </summary>
        public Dictionary<int, long> TierGroups { get; set; } = [];
        public List<long> Eligible { get; set; } = [];
    }

    /// <summary>
    /// Record equality compares every instance field, so Original and SourceRevision take part in
    /// it as well as the positional values.
    /// </summary>
    public sealed record Prebuy(
        long Id, long Role, AuctionType Type,
        int SrcType, int Entry,
        int Quantity, int UnitPrice, int Currency,
        long Revision,
        bool Processed, long RequestedId, bool Paused
    )
    {
        /// <summary>
        /// Not set by the positional constructor; it can only be given through an object
        /// initializer or a with expression.
        /// </summary>
        internal Prebuy? Original { get; init; }
        internal OwnerRevisionValue? SourceRevision { get; init; }
        /// <summary>
        /// Declared explicitly and initialized from the constructor parameter, so the compiler does
        /// not synthesize its own Paused property.
        /// </summary>
        public bool Paused { get; init; } = Paused;
    }

    /// <summary>
    /// Bonus rows read by Bonuses for a role.
    /// </summary>
    public sealed record Bonus(
        long Role, string Key, int Amount, bool Claimed, long Guild);
}
