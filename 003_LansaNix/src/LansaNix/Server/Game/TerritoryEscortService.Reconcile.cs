/*
 * Keeps the escort ledger in step with the territory-war clock. Tick posts ReconcileAsync onto the
 * runtime loop at most about once a second, and ReconcileAsync re-invokes itself on the loop when
 * called from elsewhere. Under the gate and a staged ledger it archives per-epoch state when
 * season, playbook or cycle change, issues tender during trading, returns open listings and carts
 * to goods outside their phases, and expires cargo. Any change is committed together with aligned
 * role states in one account transaction; cart and cargo actors, stage notices and scene counts
 * are refreshed afterwards.
 */
using System.Text.Json;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
namespace LansaNix.Server.Game;
/// <summary>Authoritative Shen Yuan third-class-item transport. It owns goods, tender, markets, inspection and cart movement.</summary>
public sealed partial class TerritoryEscortService : IGameTicker
{
    /// <summary>
    /// Diffs escort holdings between two ledgers into an economy mutation. Per-owner deltas sum
    /// over keys within each owner and asset, while costs and goods net each asset across all
    /// owners. Example: owner A loses 5 of X and owner B gains 3 of X gives deltas A -5 and B +3,
    /// but a cost of 2 X and no goods.
    /// </summary>
    private EventEconomyMutation EscortEconomy(Ledger before, Ledger after, string kind, string sourceKey, GameSession? actor = null, IReadOnlyList<EventEconomyOwnerDelta>? extraDeltas = null, IReadOnlyList<EconomyQuantity>? extraCosts = null, IReadOnlyList<EconomyQuantity>? extraGoods = null)
    {
        var old = EscortHoldings(before); var next = EscortHoldings(after);
        // A key present on only one side counts as zero there; checked arithmetic throws on
        // overflow instead of wrapping.
        var changes = old.Keys.Concat(next.Keys).Distinct().Select(key => (key, delta: checked(next.GetValueOrDefault(key) - old.GetValueOrDefault(key)))).Where(x => x.delta != 0).ToArray();
        // Escort tender/stock is stored as per-owner ledger counters, not as ordinary EventEconomy positives. Emitting it directly bypasses the authority and can both duplicate assets elsewhere and make the source transition non-replayable. Every loss must be balanced by an item gain/win/buy/issue.
        if (changes.Length == 0 && (extraDeltas == null || extraDeltas.Count == 0)) return null;
        var deltas = changes.GroupBy(x => (x.key.Item1, x.key.Item2)).Select(g => new EventEconomyOwnerDelta(g.Key.Item1, g.Key.Item2, g.Aggregate(0L, (n, x) => checked(n + x.delta)))).Where(x => x.Delta != 0).Concat(extraDeltas ?? []).ToArray();
        var costs = changes.GroupBy(x => x.key.Item2).Select(g => (asset: g.Key, delta: g.Aggregate(0L, (n, x) => checked(n + x.delta)))).Where(x => x.delta < 0).Select(x => new EconomyQuantity(x.asset, -x.delta)).Concat(extraCosts ?? []).ToArray();
        var goods = changes.GroupBy(x => x.key.Item2).Select(g => (asset: g.Key, delta: g.Aggregate(0L, (n, x) => checked(n + x.delta)))).Where(x => x.delta > 0).Select(x => new EconomyQuantity(x.asset, x.delta)).Concat(extraGoods ?? []).ToArray();
        // Without an acting session, the mutation is attributed to account "realm" with role 0.
        var catalog = EventEconomy.Catalog(_data); var txId = Guid.NewGuid().ToString("N"); var account = actor?.Account ?? "realm"; var role = actor?.Role?.Id ?? 0;
        // The payload keeps the per-key ledger changes, which the grouped deltas above no longer
        // distinguish.
        return new EventEconomyMutation(catalog, txId, account, role, "event/escort-" + kind, sourceKey, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), costs, goods, deltas, JsonSerializer.SerializeToUtf8Bytes(new { kind, sourceKey, ledger = changes.Select(x => new { owner = x.key.Item1, asset = x.key.Item2, key = x.key.Item3, delta = x.delta }) }), EconomyReason.ActivityReward, EconomyReason.ItemUse, EconomyReason.MailDelivery);
    }
    /// <summary>
    /// Trading takes precedence over Playing; outside both stages, start and end times are sent as
    /// 0.
    /// </summary>
    private Romsg.TerritoryWarsEscortStageRes StageData() => new() { Stage = Trading ? Romsg.TerritoryWarsEscortStage.Trading : Playing ? Romsg.TerritoryWarsEscortStage.Playing : Romsg.TerritoryWarsEscortStage.None, StartTime = Trading || Playing ? _clock.Current.StartTime : 0, EndTime = Trading || Playing ? _clock.Current.EndTime : 0 };
    private Task SendStageAsync(GameSession s) => s.SendGameAsync(Stage, StageData());
    public async Task ReconcileAsync()
    {
        // Hops onto the loop thread when a worker is active, so ledger mutation runs on that
        // thread.
        if (_loop.IsWorkerActive && !_loop.IsOnLoop) { await _loop.InvokeAsync(ReconcileAsync); return; }
        // Computed before any changes, from the stage type last seen and the last committed epoch;
        // it only decides the broadcast at the end.
        var stageChanged = _lastStageType != _clock.Current.Type || Volatile.Read(ref _committedEpoch) != Epoch;
        // Online roles join the gate only when the epoch identity is about to rotate, the same
        // condition as the block below.
        using var reservation = await EnterGateAsync("escort/reconciliation", includeOnlineRoles: ledger.SeasonStart != _clock.SeasonStart || ledger.PlayBook != _clock.PlayBook || ledger.Cycle != _clock.Cycle);
        using var stagedEscortLedger = StageLedger(); // The ledger has its own independent concurrent readers. A failed rotation, market write or cart coordinate write must restore this live principal with the transaction.
        try
        {
            var changed = false;
            var resetTransient = false; var alignedRoles = new List<(GameSession session, long role, object observedAttachment, RoleState aligned)>();
            if (ledger.SeasonStart != _clock.SeasonStart || ledger.PlayBook != _clock.PlayBook || ledger.Cycle != _clock.Cycle)
            {
                // Open listings (state 0) are refunded to the seller and closed before archiving,
                // so an archived epoch holds no open listing.
                foreach (var a in ledger.Listings.Values.Where(x => x.State == 0)) { ledger.Goods[a.Seller] = checked(ledger.Goods.GetValueOrDefault(a.Seller) + a.Count); a.State = 2; a.Applications.Clear(); }
                // Cart cargo goes back to guild goods; carts themselves are discarded below, not
                // archived.
                foreach (var c in ledger.Carts.Values) ledger.Goods[c.Guild] = checked(ledger.Goods.GetValueOrDefault(c.Guild) + c.Count);
                // A ledger whose season start and playbook are both zero is not archived. The
                // archive takes the current collections, which are then replaced rather than
                // mutated.
                if (ledger.SeasonStart != 0 || ledger.PlayBook != 0) ledger.Archives[TerritoryWarsClock.EpochOf(ledger.SeasonStart, ledger.PlayBook, ledger.Cycle)] = new() { Goods = ledger.Goods, Listings = ledger.Listings, Play = ledger.Play, ScoresByRound = ledger.ScoresByRound, StockRounds = ledger.StockRounds, SkillCooldowns = ledger.SkillCooldowns };
                // Returning to an epoch that was archived restores its state; otherwise the epoch
                // starts empty.
                if (ledger.Archives.Remove(Epoch, out var old)) { ledger.Goods = old.Goods; ledger.Listings = old.Listings; ledger.Play = old.Play; ledger.ScoresByRound = old.ScoresByRound; ledger.StockRounds = old.StockRounds; ledger.SkillCooldowns = old.SkillCooldowns; } else { ledger.Goods = new(); ledger.Listings = new(); ledger.Play = new(); ledger.ScoresByRound = new(); ledger.StockRounds = new(); ledger.SkillCooldowns = new(); }
                ledger.Carts = new(); ledger.Cargo = new(); ledger.SeasonStart = _clock.SeasonStart; ledger.PlayBook = _clock.PlayBook; ledger.Cycle = _clock.Cycle; resetTransient = true;
                foreach (var s in _sessions.All().Where(s => s.Role != null && s.TerritoryEscort != null))
                {
                    // The JSON round trip gives AlignRole a separate copy; the session keeps its
                    // old state until the commit succeeds.
                    var candidate = JsonSerializer.Deserialize<RoleState>(JsonSerializer.SerializeToUtf8Bytes(s.TerritoryEscort))!;
                    // Role id and attachment are recorded so the result is applied only to the
                    // same session later.
                    if (AlignRole(candidate)) alignedRoles.Add((s, s.Role!.Id, s.Attachment!, candidate));
                }
                changed = true;
            }
            if (Trading)
            {
                // Falls back to 20 members when the parameter has no value.
                var required = (int)GameData.Number(_data.Table("PublicParamConfig")["TerritoryAuctionMinGuildMemberCount"]).GetValueOrDefault(20);
                var quota = (int)GameData.Int(_data.Row("EscortCartConfig", 4910001).Value, "_iMaxTransportNum");
                // StartTime is multiplied by 1000 for comparison with the guild's CreateTime.
                foreach (var g in _guilds.List().Where(g => g.CreateTime <= _clock.Current.StartTime * 1000 && g.Members.Count >= required))
                {
                    if (!ledger.StockRounds.TryGetValue(g.Id, out var rounds)) ledger.StockRounds[g.Id] = rounds = [];
                    // HashSet.Add is false for an already stocked round, so repeated ticks grant
                    // the quota once per guild per round.
                    if (rounds.Add(Round)) { ledger.Goods[g.Id] = checked(ledger.Goods.GetValueOrDefault(g.Id) + quota); var row = GetPlay(g.Id); row.ToTransport = ledger.Goods[g.Id]; changed = true; }
                }
            }
            if (!Trading) foreach (var a in ledger.Listings.Values.Where(x => x.State == 0)) { ledger.Goods[a.Seller] = checked(ledger.Goods.GetValueOrDefault(a.Seller) + a.Count); a.State = 2; a.Applications.Clear(); changed = true; }
            // Iterates a snapshot because carts are removed during the loop.
            if (!Playing) foreach (var c in ledger.Carts.Values.ToArray()) { ledger.Goods[c.Guild] = checked(ledger.Goods.GetValueOrDefault(c.Guild) + c.Count); ledger.Carts.Remove(c.Id); changed = true; }
            // Outside Playing, every unpicked cargo is expired regardless of its deadline.
            foreach (var p in ledger.Cargo.Values.Where(x => !x.Picked && (!Playing || x.Expires <= _clock.Now))) { p.Picked = true; changed = true; }
            if (changed)
            {
                var tx = _accounts.NewTransaction();
                // Role saves share the transaction with the escort commit, so a failed commit
                // persists neither.
                foreach (var (_, role, _, aligned) in alignedRoles) SaveRole(role, aligned, tx);
                // One escort, account and role write-set. A compensating account or role write could reclaim the old assets after persisting the escort commit—or could apply a different owner's ledger mutation first—so ledger/economy is published only inside the complete coordinated commit.
                await CommitAsync(tx, "reconcile", EscortReconcileSource(_committedLedger, ledger));
                // Skipped when the session has since switched role or attachment, leaving its
                // newer state untouched.
                foreach (var (s, role, observed, aligned) in alignedRoles) if (s.Role?.Id == role && ReferenceEquals(s.Attachment, observed)) s.TerritoryEscort = aligned;
                // Transient caches are cleared only after a successful commit of a rotation.
                if (resetTransient) { _marks.Clear(); _transferInvites.Clear(); _lastSceneCounts.Clear(); }
            }
        }
        finally { stagedEscortLedger.Dispose(); _gate.Release(); reservation?.Dispose(); }
        // Set after the gate is released, so the next reconcile compares against this stage type.
        _lastStageType = _clock.Current.Type;
        await RefreshCartActorsAsync();
        await RefreshCargoActorsAsync();
        // Only sessions with a role receive the stage notice, and only when the stage or epoch
        // changed.
        if (stageChanged) await RoleFanout.EachAsync(_sessions.All().Where(x => x.Role != null), peer => peer.SendGameAsync(InfoNtf, StageData()));
        await PublishSceneCountsAsync();
    }

    public void Tick(GameTime time)
    {
        // The first tick always runs; later ones wait a second, and _ticking blocks overlap with a
        // reconcile still in flight.
        if (_ticking || (_reconciledOnce && time.Now - _lastTick < TimeSpan.FromSeconds(1))) return;
        _reconciledOnce = true; _lastTick = time.Now; _ticking = true;
        // The finally block clears _ticking even when reconciliation throws, so ticking resumes.
        _loop.PostRuntime(async () => { try { await ReconcileAsync(); } finally { _ticking = false; } }, nameof(Tick));
    }
}
