/*
 * Runs player-owned and system (vendor) market stalls. It validates requests and changes stored
 * stall rows inside market-store transactions, then projects the committed rows into the world as
 * stall units and notifies owners and viewers. Each mutating handler follows the same order: run a
 * transaction that returns a result code, reply to the client, and only on success call
 * PublishAsync, which rereads the committed row. In-memory state includes the actor map keyed by
 * stall key and line, the set of active lines, and per-line counters of openings, projections and
 * pinned player stalls; through this state the public-line manager can ask whether a line may
 * retire. A one-second maintenance loop closes expired or empty player stalls, creates and
 * restocks system stalls for requested scenes, and restores missing projections.
 */
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Net;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed class StallsService {
    /// <summary>
    /// HandleAsync treats every id from Start through Share as a stall message. Ids in that range
    /// without a case, such as Change, BuyerChange, Settlement and 33412, return false only after
    /// the world refresh has already run. Sync, Change, BuyerChange and Settlement are only sent
    /// outward here.
    /// </summary>
    public const uint Sync = 5058, Start = 33401, Put = 33403, Remove = 33404, Update = 33405, Buy = 33406,
        End = 33407, Info = 33408, View = 33409, Rename = 33410, Change = 33411, BuyerChange = 33413,
        Leave = 33414, Prices = 33415, Settlement = 33416, Top = 33417, Share = 33418;
    /// <summary>
    /// Player and system rows share this store kind and are told apart by the "p:" and "s:" key
    /// prefixes.
    /// </summary>
    internal const string Kind = "stall";
    private readonly MarketStore _market;
    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly TradeService _trade;
    private readonly RoleStore _roles;
    private readonly SessionRegistry _sessions;
    private readonly FunctionService _functions;
    private readonly SeasonService _seasons;
    private readonly World _world;
    private readonly PublicLineManager _lines;
    private readonly TimeProvider _clock;
    private readonly GameLoop _loop;
    private readonly int _nameMaxLength;
    /// <summary>
    /// When set, it is awaited after a successful opening commits and before the stall is
    /// published.
    /// </summary>
    internal Func<Task>? OpeningCommittedForTests { get; set; }
    /// <summary>
    /// A player stall has at most one entry, on its own line. A system stall can have one entry per
    /// active line of its scene.
    /// </summary>
    private readonly Dictionary<(string StallKey, int Line), StallActor> _actors = new();
    /// <summary>
    /// Advanced with Interlocked.Increment to give fresh unit ids to system stall projections on
    /// lines above 1.
    /// </summary>
    private long _nextProjectionId = StallActor.ProjectionIdBase;
    /// <summary>
    /// Projections are only kept on lines in this set. Entries are removed only when a line
    /// retires.
    /// </summary>
    private readonly HashSet<RuntimeMapKey> _activeLines = new();
    /// <summary>
    /// Per-line count of PublishCoreAsync passes in progress. A line with a positive count reports
    /// pending work.
    /// </summary>
    private readonly Dictionary<RuntimeMapKey, int> _pendingProjections = new();
    /// <summary>
    /// Per-line count of StartAsync calls in flight, so a line is not retired between the opening
    /// commit and its projection.
    /// </summary>
    private readonly Dictionary<RuntimeMapKey, int> _openingClaims = new();
    /// <summary>
    /// Keys of unended player stalls on each line. A non-empty set keeps the line from retiring.
    /// </summary>
    private readonly Dictionary<RuntimeMapKey, HashSet<string>> _pinnedPlayerStalls = new();
    /// <summary>
    /// Role id mapped to the unix seconds of that role's last accepted share check.
    /// </summary>
    private readonly Dictionary<long, long> _lastShare = new();
    /// <summary>
    /// Scenes requested by sessions outside instances. Entries are only added, so every requested
    /// scene is part of each later maintenance pass.
    /// </summary>
    private readonly HashSet<long> _maintenanceScenes = new();

    public StallsService(MarketStore market, GameData data, CharacterService character, TradeService trade, RoleStore roles, SessionRegistry sessions, FunctionService functions,
                         SeasonService seasons, World world, SceneService scenes, PublicLineManager lines, TimeProvider clock, GameLoop loop,
                         Microsoft.Extensions.Options.IOptions<ServerOptions> options) {
        (_market, _data, _character, _trade, _roles, _sessions, _functions) = (market, data, character, trade, roles, sessions, functions);
        _seasons = seasons;
        (_world, _lines, _clock, _loop) = (world, lines, clock, loop);
        _nameMaxLength = options.Value.StallNameMaxLength;
        // The first load of a scene queues a detached refresh, so system stalls for that scene
        // exist without waiting for the next tick.
        scenes.Loaded.Add(s => {
            PopulateFirstVisit(s);
            return Task.CompletedTask;
        });
        // Leaving a scene clears the viewed stall ids, so PublishCoreAsync stops sending buyer
        // updates to this session.
        scenes.Leaving.Add(s => {
            s.ViewedStall = s.ViewedSystemStall = 0;
            return Task.CompletedTask;
        });
        scenes.PublicLineOpened.Add(ActivateLine);
        lines.HasPendingWork.Add(HasPendingWork);
        lines.Retiring.Insert(0, RetireLineAsync);
        // Schedules the first maintenance tick. MaintainAsync schedules each following tick
        // itself.
        loop.ScheduleRuntime(TimeSpan.FromSeconds(1), MaintainAsync);
    }

    /// <summary>
    /// Loads the stored stall metadata, or fresh defaults when none is stored, and sends a clone so
    /// the session's copy is not shared with the outgoing message.
    /// </summary>
    public async Task LoginAsync(GameSession s) {
        s.ViewedStall = s.ViewedSystemStall = 0;
        s.Stalls = _roles.LoadStalls(s.Role.Id) is { } bytes ? DBStallsInfo.Parser.ParseFrom(bytes) : NewMetadata();
        await CharacterService.SyncAsync(s, Sync, s.Stalls.Clone());
    }

    public async Task<bool> HandleAsync(GameSession s, uint id, ReadOnlyMemory<byte> body) {
        // Ids outside Start..Share are left for other handlers without refreshing the world.
        if (id < Start || id > Share) return false;
        // Refreshing first registers the sender's scene, so system stalls there exist before View
        // or Buy look them up.
        await RefreshWorldAsync(s);
        switch (id) {
            case Start: await StartAsync(s, PlayerStartStallsReq.Parser.ParseFrom(body.Span)); break;
            case Put: await PutAsync(s, PlayerStallsPutItemReq.Parser.ParseFrom(body.Span)); break;
            case Remove: await RemoveAsync(s, PlayerStallsRemoveItemReq.Parser.ParseFrom(body.Span)); break;
            case Update: await UpdateAsync(s, PlayerStallsUpdateItemPriceReq.Parser.ParseFrom(body.Span)); break;
            case Buy: await BuyAsync(s, PlayerStallsBuyItemReq.Parser.ParseFrom(body.Span)); break;
            case End: await EndAsync(s); break;
            case Info: await InfoAsync(s); break;
            case View: await ViewAsync(s, PlayerStallsSyncBuyerStallsInfoReq.Parser.ParseFrom(body.Span)); break;
            case Rename: await RenameAsync(s, PlayerUpdateStallsNameReq.Parser.ParseFrom(body.Span)); break;
            case Leave: s.ViewedStall = s.ViewedSystemStall = 0; break;
            case Prices: await PricesAsync(s, PlayerStallsQueryItemPriceReq.Parser.ParseFrom(body.Span)); break;
            case Top: await TopAsync(s, PlayerStallsTopItemReq.Parser.ParseFrom(body.Span)); break;
            case Share: await ShareAsync(s, PlayerStallsShareCheckReq.Parser.ParseFrom(body.Span)); break;
            default: return false;
        }
        return true;
    }

    private long Now => _clock.GetUtcNow().ToUnixTimeSeconds();
    /// <summary>
    /// A missing key, or a value GameData.Number does not resolve, falls back to the given default.
    /// </summary>
    private long Param(string key, long fallback = 0) => _data.Table("PublicParamConfig").TryGetValue(key, out JsonElement row) ? (long)(GameData.Number(row) ?? fallback) : fallback;
    private long[] ParamList(string key) => _data.Table("PublicParamConfig").TryGetValue(key, out JsonElement row) ? Numbers(row) : [];
    /// <summary>
    /// Non-array values give an empty array, and elements that do not resolve to numbers become 0.
    /// </summary>
    private static long[] Numbers(JsonElement x) => x.ValueKind == JsonValueKind.Array ? x.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray() : [];
    private static long[] Field(JsonElement row, string name) => row.TryGetProperty(name, out JsonElement v) ? Numbers(v) : [];
    private static string PlayerKey(long id) => "p:" + id.ToString(CultureInfo.InvariantCulture);
    private static string SystemKey(long id) => "s:" + id.ToString(CultureInfo.InvariantCulture);
    /// <summary>
    /// True only for an existing row that has not ended; null counts as inactive.
    /// </summary>
    private static bool Active(StallRow? row) => row is { Ended: false };
    /// <summary>
    /// Returns the caller's own player row, which is null when the role never opened a stall.
    /// </summary>
    private StallRow? Own(MarketTransaction tx, GameSession s) => tx.Get<StallRow>(Kind, PlayerKey(s.Role.Id));

    /// <summary>
    /// An empty season list or one containing 0 applies to every season; otherwise the current
    /// PlayBook must be listed.
    /// </summary>
    private bool InSeason(JsonElement row) { long[] values = Field(row, "_kMultiverseArray"); return values.Length == 0 || values.Contains(0) || values.Contains(_seasons.PlayBook); }

    /// <summary>
    /// An item is sellable only when its TradeConfig row has _iTrade equal to 2 and is in season;
    /// otherwise this returns null.
    /// </summary>
    private JsonElement? SaleConfig(int entry) => _data.Row("TradeConfig", entry) is { } row && GameData.Int(row, "_iTrade") == 2 && InSeason(row) ? row : null;

    /// <summary>
    /// Returns the allowed price steps in tenths of the base price. Trade type 1 or a short range
    /// fixes the step at 10, which allows only the base price. Otherwise the first bound is clamped
    /// to 1..1000 and the second to first..1000; for example [0, 5000] becomes (1, 1000).
    /// </summary>
    private static (int Low, int High) Range(JsonElement row) {
        long[] range = Field(row, "_kStableRange");
        if (GameData.Int(row, "_iTradeType") == 1 || range.Length < 2) return (10, 10);
        return ((int)Math.Clamp(range[0], 1, 1000), (int)Math.Clamp(range[1], range[0], 1000));
    }

    /// <summary>
    /// The price must be positive, no more than TradeLimitPrice, in the row's currency, and equal
    /// to a rounded step of the base price. Example: base 250 with range 9..11 allows
    /// (2250+5)/10=225, 250 and 275, so 260 is rejected.
    /// </summary>
    private bool ValidPrice(JsonElement row, int price, int currency) {
        if (price <= 0 || price > Param("TradeLimitPrice", 999999999) || currency != GameData.Int(row, "_iMoney")) return false;
        var (low, high) = Range(row);
        long basis = GameData.Int(row, "_iBasePrice");
        return Enumerable.Range(low, high - low + 1).Any(step => (basis * step + 5) / 10 == price);
    }

    private async Task PricesAsync(GameSession s, PlayerStallsQueryItemPriceReq req) {
        var answer = new PlayerStallsQueryItemPriceResp();
        // Duplicate ids are queried once. The first invalid id sets 2303 and stops the loop, but
        // ids already answered stay in the map.
        foreach (long entry in req.ItemID.Distinct()) {
            if (entry <= 0 || entry > int.MaxValue || SaleConfig((int)entry) is not { } row) { answer.Result = 2303; break; }
            var (low, high) = Range(row);
            answer.ItemPrice[entry] = new StallItemPrice { MinPercent = low, MaxPercent = high };
        }
        // An empty request is answered with code 82 and no prices.
        if (req.ItemID.Count == 0) answer.Result = 82;
        await s.SendGameAsync(Prices, answer);
    }

    /// <summary>
    /// A line above 0 overrides the stored line, so a system stall, which appears on every line,
    /// can report the viewer's line. SceneID is always 1.
    /// </summary>
    private StallsBaseInfo Base(StallRow row, int line = 0) => new() { StallsID = row.Owner, SystemStallID = row.SystemId, StallsTitle = row.Title, SceneID = 1, SceneEntryID = row.Scene, SceneLineNum = line > 0 ? line : row.LineNumber, OpenTs = row.OpenTime };
    private StallsItemInfo ItemView(StallItem item) => new() { StallsItemID = item.Id, Itembase = _character.ItemInfoOf(item.Item), Price = item.Price, Pricetype = item.Currency, SystemStallCfgID = item.SystemConfig };
    /// <summary>
    /// The owner's view: it includes the gains per currency, the tax rate and the stored sale
    /// records, parsed back from their serialized bytes.
    /// </summary>
    private StallsInfo SellerView(StallRow row) {
        var info = new StallsInfo { Baseinfo = Base(row), Timeout = row.Timeout, Pos = new Vec3 { X = row.X, Y = row.Y, Z = row.Z }, Maxgrid = row.MaxGrid, BEnd = row.Ended, EndMailid = row.EndMailId, CurTax = new LongLongPair { Key = row.TaxRate } };
        info.Itembase.Add(row.Stock.Select(ItemView));
        info.Allgainmoney.Add(row.Gains);
        info.Record.Add(row.Records.Select(StallsRecord.Parser.ParseFrom));
        return info;
    }
    /// <summary>
    /// The buyer's view: it leaves out gains, records and tax, and adds the owner's avatar details.
    /// </summary>
    private StallsSyncToBuyerInfo BuyerView(StallRow row, int line = 0) {
        var info = new StallsSyncToBuyerInfo { Baseinfo = Base(row, line), Timeout = row.Timeout, Pos = new Vec3 { X = row.X, Y = row.Y, Z = row.Z }, SceneEntryID = row.Scene, SceneLineNum = line > 0 ? line : row.LineNumber, BEnd = row.Ended,
            Avatarinfo = new PlayerAvatarInfo { Sendid = row.Owner, Sendername = row.OwnerName, Area = row.Area, Level = row.Level, Job = row.Career } };
        info.Itembase.Add(row.Stock.Select(ItemView));
        return info;
    }

    /// <summary>
    /// Returns Monday 00:00 UTC of the current week. Example: Wednesday has DayOfWeek 3, (3+6)%7=2,
    /// so it steps back two days; Sunday steps back six.
    /// </summary>
    private long WeekStart() {
        DateTime day = _clock.GetUtcNow().Date;
        return new DateTimeOffset(day.AddDays(-((int)day.DayOfWeek + 6) % 7), TimeSpan.Zero).ToUnixTimeSeconds();
    }

    /// <summary>
    /// Tiers are sorted by threshold, and the last tier whose threshold is no more than gross wins;
    /// with no match the rate is 0. Example tiers (0→100) and (10000→200): gross 15000 gives 200,
    /// and gross 5000 gives 100.
    /// </summary>
    private long TaxRate(long gross) => _data.Table("TradeConfigTax").Values.OrderBy(r => GameData.Int(r, "_iAmountBooth")).Where(r => gross >= GameData.Int(r, "_iAmountBooth")).Select(r => GameData.Int(r, "_iTaxBooth")).LastOrDefault();
    private DBStallsInfo NewMetadata() => new() { WeekMoney = new LongLongPair { Key = WeekStart() }, CurTax = new LongLongPair { Key = TaxRate(0) } };
    /// <summary>
    /// Reads the owner's metadata blob. If the stored week turnover belongs to an earlier week, the
    /// turnover is restarted at 0. The current tax is always recomputed from this week's turnover.
    /// </summary>
    private DBStallsInfo Metadata(MarketTransaction tx, long owner) {
        DBStallsInfo meta = tx.LoadBlob(owner, "stalls_info") is { } bytes ? DBStallsInfo.Parser.ParseFrom(bytes) : NewMetadata();
        if (meta.WeekMoney == null || meta.WeekMoney.Key != WeekStart()) meta.WeekMoney = new LongLongPair { Key = WeekStart() };
        meta.CurTax = new LongLongPair { Key = TaxRate(meta.WeekMoney.Value) };
        return meta;
    }

    /// <summary>
    /// Writes the row. For player rows it also rewrites the owner's metadata flag, end time and
    /// tax. Callers pass meta when they have already changed it, such as WeekMoney or NeedNotify,
    /// so those changes are not lost by reloading.
    /// </summary>
    private void Save(MarketTransaction tx, StallRow row, DBStallsInfo? meta = null) {
        tx.Put(Kind, row.Key, row);
        if (row.Owner == 0) return;
        meta ??= Metadata(tx, row.Owner);
        meta.StallsSceneID = row.Ended ? 0 : 1;
        meta.StallEndTs = row.Ended ? 0 : row.Timeout;
        meta.CurTax = new LongLongPair { Key = row.TaxRate };
        tx.SaveBlob(row.Owner, "stalls_info", meta.ToByteArray());
    }

    /// <summary>
    /// Only public-line runtimes are tracked; other kinds are ignored.
    /// </summary>
    public void ActivateLine(RuntimeMapKey runtime) { if (runtime.Kind == RuntimeMapKind.PublicLine) _activeLines.Add(runtime); }
    /// <summary>
    /// A line is busy while a projection or an opening is in progress, or while any unended player
    /// stall is pinned to it.
    /// </summary>
    public bool HasPendingWork(RuntimeMapKey runtime) => _pendingProjections.GetValueOrDefault(runtime) > 0 || _openingClaims.GetValueOrDefault(runtime) > 0 ||
        (_pinnedPlayerStalls.TryGetValue(runtime, out HashSet<string>? stalls) && stalls.Count > 0);
    /// <summary>
    /// This counter and the ones below are reference counts. They are removed at 1 or less, so the
    /// maps only ever hold positive counts.
    /// </summary>
    private void OpeningStart(RuntimeMapKey runtime) => _openingClaims[runtime] = _openingClaims.GetValueOrDefault(runtime) + 1;
    private void OpeningEnd(RuntimeMapKey runtime) { if (_openingClaims.GetValueOrDefault(runtime) <= 1) _openingClaims.Remove(runtime); else _openingClaims[runtime]--; }
    /// <summary>
    /// System rows are never pinned. An ended row is removed from its line's set, and an empty set
    /// is dropped. An open row is added, and the set is created on first use.
    /// </summary>
    private void Pin(StallRow row) {
        if (row.Owner == 0) return;
        var runtime = RuntimeMapKey.Public(row.Scene, row.LineNumber);
        if (row.Ended) {
            if (_pinnedPlayerStalls.TryGetValue(runtime, out HashSet<string>? stalls) && stalls.Remove(row.Key) && stalls.Count == 0) _pinnedPlayerStalls.Remove(runtime);
        }
        else (_pinnedPlayerStalls.TryGetValue(runtime, out HashSet<string>? stalls) ? stalls : _pinnedPlayerStalls[runtime] = []).Add(row.Key);
    }

    // Registered first among the retiring hooks: no peer may join or start authoritative work
    // between the final stall visitor leaving and the line and its dependents retiring.
    public async Task RetireLineAsync(RuntimeMapKey runtime) {
        // Refuses to retire while stalls still depend on the line, rather than dropping a live
        // player stall.
        if (HasPendingWork(runtime)) throw new InvalidOperationException($"Line {runtime} still owns a player stall or projection.");
        _activeLines.Remove(runtime);
        // Removes every actor on this scene and line, including system stall projections. A
        // snapshot is taken first because the loop removes from the map.
        foreach (StallActor actor in _actors.Where(x => x.Key.Line == runtime.LineNumber && x.Value.Row.Scene == runtime.SceneEntry).Select(x => x.Value).ToArray()) {
            _actors.Remove((actor.Row.Key, runtime.LineNumber));
            await _world.RemoveUnitAsync(actor);
        }
    }

    private void ProjectionStart(RuntimeMapKey runtime) => _pendingProjections[runtime] = _pendingProjections.GetValueOrDefault(runtime) + 1;
    private void ProjectionEnd(RuntimeMapKey runtime) { if (_pendingProjections.GetValueOrDefault(runtime) <= 1) _pendingProjections.Remove(runtime); else _pendingProjections[runtime]--; }

    // Called after the database transaction has committed.
    private async Task PublishAsync(StallRow row, bool notify = true, Func<StallRow, Task>? beforeProjection = null) {
        // When the loop has an owner registry, the realm reservation is held for the whole
        // projection and the notices are collected under it.
        OwnerNotices? notices = null;
        using (LegacyOwnerScope? scope = _loop.Owners is { } owners ? await owners.EnterAsync("stall projection", ReservationKey.Realm) : null)
        using (scope == null ? null : notices = new OwnerNotices(scope.Context)) {
            // Rereads the committed row, so projection and notices reflect the latest stored state
            // rather than the copy captured in the transaction callback; a missing row throws.
            // Pinning happens before the caller's hook and the projection.
            row = _market.ReadCurrent<StallRow>(Kind, row.Key) ?? throw new InvalidOperationException("Committed stall is missing before actor publication."); Pin(row); if (beforeProjection != null) await beforeProjection(row); await PublishCoreAsync(row, notify);
        }
        // Notices are flushed only after the reservation scope has been disposed.
        if (notices != null) await notices.FlushAsync();
    }
    private async Task PublishCoreAsync(StallRow row, bool notify) {
        // A player stall projects only to its own line. A system stall projects to every active
        // line of its scene.
        RuntimeMapKey[] runtimes = row.SystemId == 0
            ? [RuntimeMapKey.Public(row.Scene, row.LineNumber)]
            : [.. _activeLines.Where(x => x.SceneEntry == row.Scene)];
        foreach (RuntimeMapKey runtime in runtimes) {
            // The counter is held across each line's awaits, so HasPendingWork stays true while
            // units are being added or removed.
            ProjectionStart(runtime);
            try {
                var key = (row.Key, runtime.LineNumber);
                // Ended rows, and lines that are not active, lose any existing actor and get no
                // new one.
                if (row.Ended || !_activeLines.Contains(runtime)) { if (_actors.Remove(key, out var old)) await _world.RemoveUnitAsync(old); continue; }
                if (!_actors.TryGetValue(key, out StallActor? actor)) {
                    actor = new StallActor(row, runtime, Param("StallsModelId", 25000002), () => Interlocked.Increment(ref _nextProjectionId));
                    _actors.Add(key, actor);
                    await _world.AddUnitAsync(actor);
                    // Checks again after the await and withdraws the new actor if its line is no
                    // longer active.
                    if (!_activeLines.Contains(runtime) && _actors.Remove(key)) await _world.RemoveUnitAsync(actor);
                } else { actor.Row = row; if (notify) await _world.ToUnitViewersAsync(actor, 31049, actor.Entity()); }
            } finally { ProjectionEnd(runtime); }
        }
        // Restore passes use notify false: units are rebuilt without any client messages.
        if (!notify) return;
        foreach (GameSession s in _sessions.All().Where(s => s.Role is not null)) try {
            if (s.Role.Id == row.Owner) {
                // The owner gets a metadata sync, then the seller view. For an ended stall,
                // Settlement carries a clone of the view, and the Change notice then has StallsID
                // 0.
                await CharacterService.SyncAsync(s, Sync, (s.Stalls ?? NewMetadata()).Clone());
                StallsInfo info = SellerView(row);
                if (row.Ended) { await s.SendGameAsync(Settlement, new EndStallsInfoNtf { Info = info.Clone() }); info.Baseinfo.StallsID = 0; }
                await s.SendGameAsync(Change, new PlayerStallsChangeNtf { LastAliveTime = Now, Info = info });
            }
            // Sessions viewing this player stall or system stall get the buyer view. For a system
            // stall, a viewer in the same scene sees their own line.
            if ((row.Owner != 0 && s.ViewedStall == row.Owner) || (row.SystemId != 0 && s.ViewedSystemStall == row.SystemId)) {
                await s.SendGameAsync(BuyerChange, new PlayerStallsSyncBuyerStallsInfoNtf { Info = BuyerView(row, row.SystemId > 0 && s.SceneEntry == row.Scene ? s.LineNumber : 0) });
                // After an ended stall has been sent, viewing stops, so no further updates go to
                // that session.
                if (row.Ended) s.ViewedStall = s.ViewedSystemStall = 0;
            }
        } catch (Exception e) when (e is IOException or System.Net.Sockets.SocketException or ObjectDisposedException) { }
    }

    /// <summary>
    /// Returns 0 when the player may trade at a stall. The order of the checks decides which code
    /// is reported when several apply.
    /// </summary>
    private int PlayerGate(GameSession s) {
        if (!_functions.IsOpen(s, 3)) return 2057;
        if (s.SceneLoading) return 284;
        if (s.Dead || (s.StatusBits & 0x8000) != 0 || s.InstanceId != 0) return 28;
        return 0;
    }

    private int NameError(GameSession s, string title) {
        // A title passes when it is not blank, has no control characters, and fits the length
        // limit counted in runes, or when it equals the default title exactly, whatever its
        // length. Example: "Hello😀" counts 6 runes.
        if (!string.IsNullOrWhiteSpace(title) && !title.Any(char.IsControl) && (title.EnumerateRunes().Count() <= _nameMaxLength || title == DefaultTitle(s))) return 0;
        return 2211;
    }

    private string DefaultTitle(GameSession s) => _data.Text(37824).Replace("${1}", s.Role?.Name ?? "");
    /// <summary>
    /// Total grid slots are StallsDefaultPlaidNum, plus the second _kSpSkillParam value for the
    /// player's level of the merchant skill, plus pass privileges. An unlearned skill looks up
    /// level 0, and an unmatched config row gives no bonus. Example: 10 + [x, 4] = 14 before
    /// privileges.
    /// </summary>
    private int MaxGrid(GameSession s) {
        int skill = (int)Param("StallsPlaidMerchantSkill", 16005);
        int level = s.Progress.Skills.GetValueOrDefault(skill);
        JsonElement config = _data.Table("SkillConfig").Values.FirstOrDefault(r => GameData.Int(r, "_iSkillID") == skill && GameData.Int(r, "_iLevel") == level);
        long[] effect = config.ValueKind == JsonValueKind.Object ? Field(config, "_kSpSkillParam") : [];
        return (int)Param("StallsDefaultPlaidNum", 10) + (effect.Length > 1 ? (int)effect[1] : 0) + PassPrivileges.Added(_data, s, 1);
    }
    /// <summary>
    /// Copies the wardrobe's worn appearances when a wardrobe is loaded; otherwise it takes them
    /// from the role.
    /// </summary>
    private static Dictionary<int, int>? WornAppearances(GameSession s) => s.Wardrobe?.CurUseAppearances.ToDictionary(p => p.Key, p => p.Value) ?? RoleProto.Appearances(s.Role!);

    /// <summary>
    /// Captures the role, attachment, runtime map and scene generation before the transaction. The
    /// transaction rechecks them, so no stall opens if the session switched character, reattached
    /// or moved meanwhile. On a public line an opening claim holds the line until publication
    /// finishes.
    /// </summary>
    private async Task StartAsync(GameSession s, PlayerStartStallsReq req) {
        Role role = s.Role!;
        AttachmentLease attachment = s.Attachment!;
        RuntimeMapKey startRuntime = s.RuntimeMap;
        long startGeneration = s.SceneGeneration;
        bool openingClaimed = startRuntime.Kind == RuntimeMapKind.PublicLine;
        if (openingClaimed) OpeningStart(startRuntime);
        StallRow? row = null;
        try {
        int result = await _market.RunAsync(s, tx => {
            if (!ReferenceEquals(s.Role, role) || !ReferenceEquals(s.Attachment, attachment)) return 28;
            if (PlayerGate(s) is { } gated && gated != 0) return gated;
            if (s.RuntimeMap != startRuntime || s.SceneGeneration != startGeneration) return 284;
            if (NameError(s, req.StallsTitle) is { } name && name != 0) return name;
            // Own can return null here; Active(null) is false and previous?. handles it.
            StallRow previous = Own(tx, s)!;
            if (Active(previous)) return 2201;
            if (!ParamList("StallsMapID").Contains(startRuntime.SceneEntry)) return 2203;
            if (!float.IsFinite(s.Position.X) || !float.IsFinite(s.Position.Y) || !float.IsFinite(s.Position.Z)) return 82;
            // Rejects a spot within StallsIntervalRadius, measured on the XZ plane, of any open
            // stall in the scene. System stalls count on every line; player stalls count only on
            // the same line.
            if (tx.All<StallRow>(Kind).Any(r => !r.Ended && r.Scene == startRuntime.SceneEntry && (r.SystemId > 0 || r.LineNumber == startRuntime.LineNumber) && Distance(r, s) < Param("StallsIntervalRadius", 5))) return 2204;
            int limit = MaxGrid(s); if (req.Itembase.Count == 0) return 2210;
            if (req.Itembase.Count > limit) return 2209;
            // Each bag item guid may appear only once in a single opening request.
            if (req.Itembase.Select(i => i.Itemid).Distinct().Count() != req.Itembase.Count) return 82;
            // Without loaded trade data, the default credit is used.
            int credit = s.Trade?.CreditPoint ?? (int)Param("TradeCreditDefault", 1000);
            if (credit < Param("CreditBooth", 20)) return 35030149;
            DBStallsInfo meta = Metadata(tx, s.Role.Id);
            // NextItemId carries over from the previous row, so stall item ids keep increasing
            // across openings. The tax rate is fixed from this week's turnover, and Timeout is
            // StallsTime seconds after opening.
            row = new StallRow { Key = PlayerKey(s.Role.Id), Owner = s.Role.Id, Scene = startRuntime.SceneEntry, LineNumber = startRuntime.LineNumber, Title = req.StallsTitle, OwnerName = s.Role.Name,
                Career = s.Progress.Career, Level = s.Progress.Level, Sex = s.Role.Sex, Area = s.Role.Area, Appearance = WornAppearances(s)!, X = s.Position.X, Y = s.Position.Y, Z = s.Position.Z,
                OpenTime = Now, Timeout = Now + Param("StallsTime", 604800), MaxGrid = limit, NextItemId = previous?.NextItemId ?? 1, TaxRate = meta.CurTax.Key };
            MarketParticipant seller = tx.Role(s.Role.Id);
            // Deposits the items in request order and returns the first failing item's code.
            foreach (StallsPutItem put in req.Itembase) if (TakeFromBag(s, seller, row, put) is { } depositError && depositError != 0) return depositError;
            long[] fee = ParamList("StallsExpenses"); // Currency id then cost.
            if (fee.Length != 2) return 82;
            // The opening fee must be covered in full. It is deducted, and when positive it is
            // recorded as an economy sink.
            if (seller.Currency.GetValueOrDefault((int)fee[0]) < fee[1]) return 2205;
            seller.Currency[(int)fee[0]] = seller.Currency.GetValueOrDefault((int)fee[0]) - fee[1];
            if (fee[1] > 0) tx.Economy.Sink(new EconomyAsset(EconomyAssetKind.Currency, fee[0]), fee[1], EconomyReason.StallOpenFee, EconomyCompartment.Currency, new EconomyOwner(EconomyOwnerKind.Role, seller.RoleId.ToString(CultureInfo.InvariantCulture)));
            // A fresh opening clears the notify flag that Close sets.
            meta.NeedNotify = false;
            Save(tx, row, meta);
            return 0;
        });
        if (result == 0 && OpeningCommittedForTests is { } afterCommit) await afterCommit();
        // On success the Start response goes out inside publication, after the reread and before
        // the actor is projected, and only if the session still has the same role and attachment.
        // Failures are answered only under that same condition.
        if (result == 0) await PublishAsync(row!, true, current => ReferenceEquals(s.Role, role) && ReferenceEquals(s.Attachment, attachment)
            ? s.SendGameAsync(Start, new PlayerStartStallsRsp { Result = 0, Info = SellerView(current) })
            : Task.CompletedTask);
        else if (ReferenceEquals(s.Role, role) && ReferenceEquals(s.Attachment, attachment)) await s.SendGameAsync(Start, new PlayerStartStallsRsp { Result = result });
        } finally { if (openingClaimed) OpeningEnd(startRuntime); }
    }

    /// <summary>
    /// Moves part of a bag stack onto the stall. It checks free grid space, that the guid exists,
    /// trade restrictions, saleability, quantity against the stack and _iShelveLimit, and price.
    /// Example: a bag stack of 20 with 5 put up leaves 15 in the bag and a 5-item offer; a bag
    /// stack that reaches 0 is removed.
    /// </summary>
    private int TakeFromBag(GameSession s, MarketParticipant seller, StallRow row, StallsPutItem put) {
        if (row.Stock.Count >= row.MaxGrid) return 2209;
        InvItem? item = seller.Items.FirstOrDefault(i => i.Guid == put.Itemid);
        if (item == null) return 150;
        if (_trade.TransactionItemError(s, item) is { } itemError && itemError != 0) return itemError;
        if (SaleConfig(item.Entry) is not { } sale) return 2303;
        if (put.Itemnum <= 0 || put.Itemnum > item.Stack || put.Itemnum > GameData.Int(sale, "_iShelveLimit")) return 2215;
        if (!ValidPrice(sale, put.Price, put.Pricetype)) return 703;
        InvItem offer = item.Clone(); offer.Stack = (int)put.Itemnum;
        row.Stock.Add(new StallItem { Id = row.NextItemId++, Item = offer, Price = put.Price, Currency = put.Pricetype });
        item.Stack -= (int)put.Itemnum; if (item.Stack == 0) seller.Items.Remove(item);
        return 0;
    }

    private async Task PutAsync(GameSession s, PlayerStallsPutItemReq req) {
        StallRow? row = null;
        int code = await _market.RunAsync(s, tx => {
            if (PlayerGate(s) is { } gated && gated != 0) return gated;
            row = Own(tx, s);
            if (!Active(row)) return 2208;
            if (req.PutItem == null) return 82;
            if (TakeFromBag(s, tx.Role(s.Role!.Id), row!, req.PutItem) is { } depositError && depositError != 0) return depositError;
            Save(tx, row!);
            return 0;
        }, null, nameof(PutAsync));
        // On success the response shows the last stock entry, which is the offer TakeFromBag just
        // appended.
        await s.SendGameAsync(Put, new PlayerStallsPutItemRsp { Result = code, Baseinfo = code == 0 ? ItemView(row!.Stock[^1]) : null });
        if (code == 0) await PublishAsync(row!);
    }

    /// <summary>
    /// Takes a whole offer off and mails it back to the owner. Unlike Put, this does not run the
    /// player gate.
    /// </summary>
    private async Task RemoveAsync(GameSession s, PlayerStallsRemoveItemReq req) {
        StallRow? row = null;
        int code = await _market.RunAsync(s, tx => {
            row = Own(tx, s);
            if (!Active(row)) return 2208;
            StallItem? item = row.Stock.FirstOrDefault(i => i.Id == req.StallsItemID);
            if (item == null) return 2210;
            tx.DeliverMail(row.Owner, (int)Param("StallsTakenOffMailId", 1027), [item.Item]); row.Stock.Remove(item); Save(tx, row);
            return 0;
        }, null, nameof(RemoveAsync));
        await s.SendGameAsync(Remove, new PlayerStallsRemoveItemRsp { Result = code });
        if (code == 0) await PublishAsync(row!);
    }

    /// <summary>
    /// Sets a new price and changes the quantity by Num in one step. An add draws matching items
    /// from the bag; a removal mails the difference back. Example: stack 5, remove 2 leaves 3 and
    /// mails 2; removing 5 reaches 0 and is rejected.
    /// </summary>
    private async Task UpdateAsync(GameSession s, PlayerStallsUpdateItemPriceReq req) {
        StallRow? row = null;
        int code = await _market.RunAsync(s, tx => {
            row = Own(tx, s);
            if (!Active(row)) return 2208;
            StallItem? offer = row.Stock.FirstOrDefault(i => i.Id == req.StallsItemID);
            if (offer == null) return 2210;
            if (SaleConfig(offer.Item.Entry) is not { } sale) return 2303;
            // The new price is checked against the offer's existing currency; the currency itself
            // cannot change here.
            if (!ValidPrice(sale, req.Price, offer.Currency)) return 703;
            if (req.Num < 0) return 2215;
            // Computed in long, so a Num near int.MaxValue cannot wrap before the range check.
            long newTotal = offer.Item.Stack + (req.BAdd ? req.Num : -(long)req.Num);
            if (newTotal <= 0 || newTotal > GameData.Int(sale, "_iShelveLimit")) return 2215;
            if (req.BAdd && req.Num > 0) {
                if (PlayerGate(s) is { } gated && gated != 0) return gated;
                MarketParticipant seller = tx.Role(s.Role!.Id);
                // Only bag items identical to the offer apart from guid and stack, and free of
                // trade restrictions, can top it up.
                List<InvItem> sources = seller.Items.Where(i => i.Entry == offer.Item.Entry && _trade.TransactionItemError(s, i) == 0 && SameItem(i, offer.Item)).ToList();
                if (sources.Sum(i => (long)i.Stack) < req.Num) return 2215;
                // Takes from the matching stacks in bag order until Num is covered, removing any
                // stack that empties.
                int remain = req.Num; foreach (InvItem source in sources) { int take = Math.Min(remain, source.Stack); source.Stack -= take; remain -= take; if (source.Stack == 0) seller.Items.Remove(source); if (remain == 0) break; }
            } else if (!req.BAdd && req.Num > 0) {
                InvItem back = offer.Item.Clone(); back.Stack = req.Num;
                tx.DeliverMail(row.Owner, (int)Param("StallsTakenOffMailId", 1027), [back]);
            }
            // With Num 0 only the price changes.
            offer.Item.Stack = (int)newTotal; offer.Price = req.Price; Save(tx, row);
            return 0;
        }, null, nameof(UpdateAsync));
        await s.SendGameAsync(Update, new PlayerStallsUpdateItemPriceItemRsp { Result = code });
        if (code == 0) await PublishAsync(row!);
    }

    // Full item identity used for stall merging: entry + storage kind + all
    // persistent bind/equip/use state, leaving only guid/stack independent.
    private bool SameItem(InvItem a, InvItem b) {
        // Guid and stack are zeroed on both infos before the full comparison, so only those fields
        // may differ.
        var ax = _character.ItemInfoOf(a); var bx = _character.ItemInfoOf(b);
        ax.ItemGuid = bx.ItemGuid = 0; ax.Stack = bx.Stack = 1;
        return ax.Equals(bx);
    }

    private async Task BuyAsync(GameSession s, PlayerStallsBuyItemReq req) {
        StallRow? row = null;
        int code = await _market.RunAsync(s, tx => {
            // Exactly one of StallsID and SystemStallID must be non-zero; comparing the two "is
            // zero" tests rejects both set and both unset.
            if (req.Num <= 0 || req.StallsID < 0 || req.SystemStallID < 0 || req.StallsID == 0 == (req.SystemStallID == 0)) return 82;
            if (s.Dead || s.InstanceId != 0 || (s.StatusBits & 0x8000) != 0) return 28;
            row = tx.Get<StallRow>(Kind, req.SystemStallID > 0 ? SystemKey(req.SystemStallID) : PlayerKey(req.StallsID));
            if (!Active(row)) return 2207;
            if (row!.Owner == s.Role!.Id) return 716;
            // The buyer must be in the stall's scene, on the same line for a player stall, and
            // within BoothRange on the XZ plane.
            if (s.SceneLoading || s.SceneEntry != row.Scene || (row.SystemId == 0 && s.LineNumber != row.LineNumber) || Distance(row, s) > Param("BoothRange", 5)) return 2213;
            StallItem? offer = row.Stock.FirstOrDefault(i => i.Id == req.StallsItemID);
            if (offer == null) return 2210;
            // The client's price must match the current offer, so a price changed after viewing
            // fails instead of charging the new amount.
            if (req.Price != offer.Price) return 2214;
            if (req.Num > offer.Item.Stack) return 2215;
            if (row.SystemId > 0) {
                if (_data.Row("StallSystemItem", offer.SystemConfig) is not { } npc || !SystemItemAvailable(npc)) return 2303;
                // System offers limit each buyer's total purchases from this offer record, summed
                // over all buys.
                if ((long)offer.Bought.GetValueOrDefault(s.Role.Id) + req.Num > GameData.Int(npc, "_iBuyLimit")) return 2304;
                offer.Bought[s.Role.Id] = offer.Bought.GetValueOrDefault(s.Role.Id) + req.Num;
            }
            else {
                if (!_functions.IsOpen(s, 3)) return 2057;
                if (SaleConfig(offer.Item.Entry) is not { } sale) return 2303;
                // Player stalls limit only the quantity of a single purchase.
                if (req.Num > GameData.Int(sale, "_iBuyLimit")) return 2215;
            }
            // Multiplied in long, so price times quantity cannot overflow int.
            long price = (long)offer.Price * req.Num; MarketParticipant buyer = tx.Role(s.Role.Id);
            if (buyer.Currency.GetValueOrDefault(offer.Currency) < price) return 2205;
            buyer.Currency[offer.Currency] = buyer.Currency.GetValueOrDefault(offer.Currency) - price;
            InvItem bought = offer.Item.Clone(); bought.Stack = req.Num;
            tx.DeliverMail(s.Role.Id, (int)Param("StallsBuyItemMailId", 1028), [bought]);
            offer.Item.Stack -= req.Num; if (row.SystemId == 0) {
                DBStallsInfo meta = Metadata(tx, row.Owner);
                // The tax rounds up in ten-thousandths of the price. Example: price 1000 at rate
                // 500 gives (500000+9999)/10000=50, and price 3 at rate 500 still gives 1.
                long tax = (price * meta.CurTax.Key + 9999) / 10000;
                if (tax > 0) tx.Economy.Sink(new EconomyAsset(EconomyAssetKind.Currency, offer.Currency), tax, EconomyReason.StallTax, EconomyCompartment.Currency, new EconomyOwner(EconomyOwnerKind.Role, buyer.RoleId.ToString(CultureInfo.InvariantCulture)));
                long gain = price - tax;
                var record = new StallsRecord { ItemEntryID = bought.Entry, ItemNum = req.Num, Buytime = Now, Tradetax = tax, Gainmoney = gain, Areaid = s.Role.Area, Buyerid = s.Role.Id, Buyername = s.Role.Name, CoinEntryID = offer.Currency };
                // The seller's net gain arrives by mail, together with the serialized sale record.
                if (gain > 0)
                    tx.DeliverMailRaw(row.Owner, (int)Param("StallsSellItemMailId", 1029), record.ToByteArray(), new Dictionary<int, long> { [offer.Currency] = gain });
                // Checked adds throw on overflow instead of wrapping the totals.
                row.Gains[offer.Currency] = checked(row.Gains.GetValueOrDefault(offer.Currency) + gain);
                // Weekly turnover counts the gross price, and the row's rate is recomputed right
                // away for later sales. Records are kept newest first and trimmed to
                // StallsLogsNumMax.
                meta.WeekMoney.Value = checked(meta.WeekMoney.Value + price); row.TaxRate = TaxRate(meta.WeekMoney.Value); row.Records.Insert(0, record.ToByteArray()); if (row.Records.Count > Param("StallsLogsNumMax", 100)) row.Records.RemoveAt(row.Records.Count - 1);
                // Player offers that sell out are removed. System offers stay at 0 so restocking
                // can refill them.
                if (offer.Item.Stack == 0) row.Stock.Remove(offer); Save(tx, row, meta);
            }
            else {
                // A system stall has no owner to pay, so the whole price is recorded as a sink.
                tx.Economy.Sink(new EconomyAsset(EconomyAssetKind.Currency, offer.Currency), price, EconomyReason.NpcShopPayment, EconomyCompartment.Currency, new EconomyOwner(EconomyOwnerKind.Role, buyer.RoleId.ToString(CultureInfo.InvariantCulture)));
                Save(tx, row);
            }
            return 0;
        }, null, nameof(BuyAsync));
        await s.SendGameAsync(Buy, new PlayerStallsBuyItemResp { Result = code });
        if (code == 0) await PublishAsync(row!);
    }

    private async Task InfoAsync(GameSession s) {
        StallRow? row = null;
        DBStallsInfo? meta = null;
        // Read-only transaction whose result is ignored. The current tax is reported even when the
        // role has no open stall.
        await _market.RunAsync(s, tx => { row = Own(tx, s); meta = Metadata(tx, s.Role!.Id); return 0; }, null, nameof(InfoAsync));
        await s.SendGameAsync(Info, new PlayerStallsInfoResp { CurrentStallsID = Active(row) ? row!.Owner : 0, Info = Active(row) ? SellerView(row!) : null, CurTax = meta!.CurTax.Clone() });
    }

    // Buyer view sync returns 2207 for missing, ended or otherwise unavailable stalls.
    private async Task ViewAsync(GameSession s, PlayerStallsSyncBuyerStallsInfoReq req) {
        StallRow? row = null;
        // For a player stall the requested line must match the stall's line. For a system stall it
        // must match the viewer's current line.
        int result = await _market.RunAsync(s, tx => { if (req.StallsID < 0 || req.SystemStallID < 0 || req.StallsID == 0 == (req.SystemStallID == 0)) return 82; row = tx.Get<StallRow>(Kind, req.SystemStallID > 0 ? SystemKey(req.SystemStallID) : PlayerKey(req.StallsID)); return row is { Ended: false } && req.SceneEntryID == row.Scene && (row.SystemId != 0 || req.SceneLineNum == row.LineNumber) && (row.SystemId <= 0 || req.SceneLineNum == s.LineNumber) ? 0 : 2207; }, null, nameof(ViewAsync));
        // Remembering the viewed ids makes PublishCoreAsync push later changes to this session.
        if (result == 0) { s.ViewedStall = row!.Owner; s.ViewedSystemStall = row.SystemId; }
        await s.SendGameAsync(View, new PlayerStallsSyncBuyerStallsInfoResp { Result = result, Info = result == 0 ? BuyerView(row!, row!.SystemId > 0 ? s.LineNumber : 0) : null });
    }

    /// <summary>
    /// Ends a stall and mails all remaining stock to the owner. The mail parameters depend on the
    /// literal mail id. 1031 gets the gains in currencies 1 and 2. 1032 gets the open time as whole
    /// minutes and leftover seconds, then the same gains; for example, 400 seconds gives "6" and
    /// "40". Any other id gets no parameters.
    /// </summary>
    private void Close(MarketTransaction tx, StallRow row, int mail) {
        row.Ended = true;
        row.EndMailId = mail;
        string[] values = mail switch { 1031 => [row.Gains.GetValueOrDefault(1).ToString(CultureInfo.InvariantCulture), row.Gains.GetValueOrDefault(2).ToString(CultureInfo.InvariantCulture)], 1032 => [Math.Max(0, (Now - row.OpenTime) / 60).ToString(CultureInfo.InvariantCulture), Math.Max(0, (Now - row.OpenTime) % 60).ToString(CultureInfo.InvariantCulture), row.Gains.GetValueOrDefault(1).ToString(CultureInfo.InvariantCulture), row.Gains.GetValueOrDefault(2).ToString(CultureInfo.InvariantCulture)], _ => [] };
        tx.DeliverMail(row.Owner, mail, row.Stock.Select(i => i.Item), contentParams: values);
        row.Stock.Clear();
        // NeedNotify is set and kept until the next opening clears it.
        DBStallsInfo meta = Metadata(tx, row.Owner); meta.NeedNotify = true; Save(tx, row, meta);
    }

    private async Task EndAsync(GameSession s) {
        StallRow? row = null;
        int code = await _market.RunAsync(s, tx => { row = Own(tx, s); if (!Active(row)) return 2208; Close(tx, row!, (int)Param("StallsCloseMailId", 1030)); return 0; }, null, nameof(EndAsync));
        await s.SendGameAsync(End, new PlayerStallsEndResp { Result = code });
        if (code == 0) await PublishAsync(row!);
    }

    private async Task RenameAsync(GameSession s, PlayerUpdateStallsNameReq req) {
        StallRow? row = null;
        // The title is checked before the row is read, so an invalid title fails even when no
        // stall is open.
        int code = await _market.RunAsync(s, tx => { if (NameError(s, req.StallsTitle) is { } name && name != 0) return name; row = Own(tx, s); if (!Active(row)) return 2208; row.Title = req.StallsTitle; Save(tx, row); return 0; }, null, nameof(RenameAsync));
        await s.SendGameAsync(Rename, new PlayerUpdateStallsNameResp { Result = code, StallsTitle = req.StallsTitle });
        if (code == 0) await PublishAsync(row!);
    }

    private async Task TopAsync(GameSession s, PlayerStallsTopItemReq req) {
        StallRow? row = null;
        // Moves the chosen offer to the front of the stock list, which sets its display order.
        int code = await _market.RunAsync(s, tx => { row = Own(tx, s); if (!Active(row)) return 2208; StallItem? item = row.Stock.FirstOrDefault(i => i.Id == req.StallItemID); if (item == null) return 2210; row.Stock.Remove(item); row.Stock.Insert(0, item); Save(tx, row); return 0; }, null, nameof(TopAsync));
        await s.SendGameAsync(Top, new PlayerStallsTopItemRsp { Result = code, Info = code == 0 ? SellerView(row!) : null }); if (code == 0) await PublishAsync(row!);
    }
    private Task ShareAsync(GameSession s, PlayerStallsShareCheckReq req) {
        // Nothing is stored beyond the last share time: control characters or too many runes give
        // 82, and a repeat within StallsShareCDTime seconds gives 2220. Only accepted checks
        // restart the cooldown.
        int code = (req.ShareData.Any(char.IsControl) || req.ShareData.EnumerateRunes().Count() > Param("StallsShareWordCount", 20)) ? 82 : _lastShare.TryGetValue(s.Role!.Id, out var last) && Now - last < Param("StallsShareCDTime", 180) ? 2220 : 0;
        if (code == 0) _lastShare[s.Role!.Id] = Now;
        return s.SendGameAsync(Share, new PlayerStallsShareCheckResp { Result = code });
    }

    /// <summary>
    /// Horizontal distance only; Y is ignored. Example: offsets of 3 and 4 give 5.
    /// </summary>
    private static double Distance(StallRow row, GameSession s) => Math.Sqrt(Math.Pow(row.X - s.Position.X, 2) + Math.Pow(row.Z - s.Position.Z, 2));
    private bool SystemItemAvailable(JsonElement row) {
        if (!InSeason(row)) return false;
        if (!row.TryGetProperty("_kCond", out JsonElement cond) || cond.ValueKind != JsonValueKind.Array) return true;
        // Server day counts from 1 on the season start's local date, and ServerDayFree makes every
        // day condition pass. Example: started Monday, today Wednesday gives day 3, so condition
        // [1,1,5] fails.
        int day = _seasons.OpenContent.ServerDayFree ? int.MaxValue : (int)(_clock.GetLocalNow().Date - _seasons.Start.Date).TotalDays + 1;
        // Every condition must be a triple [1,1,day]; a condition of any other shape makes the
        // item unavailable.
        return cond.EnumerateArray().Select(Numbers).All(c => c is { Length: 3 } && c[0] == 1 && c[1] == 1 && day >= c[2]);
    }

    /// <summary>
    /// A trigger applies when its conditions include a five-number entry [3,2,scene,x,z] for a
    /// requested scene. That scene and position place a system stall, whose offers come from
    /// _kSaleGoods.
    /// </summary>
    private void PopulateSystems(MarketTransaction tx, IReadOnlySet<long> scenes, List<StallRow> changed) {
        if (scenes.Count == 0) return;
        foreach (JsonElement trigger in _data.Table("StallSystemTrigger").Values) {
            if (!trigger.TryGetProperty("_kCond", out JsonElement cond) || cond.ValueKind != JsonValueKind.Array) continue;
            long[]? scene = cond.EnumerateArray().Select(Numbers).FirstOrDefault(p => p.Length == 5 && p[0] == 3 && p[1] == 2 && scenes.Contains(p[2]));
            long[] sale = Field(trigger, "_kSaleGoods");
            if (scene == null || sale.Length == 0) continue;
            long entityEntryId = GameData.Int(trigger, "_iID");
            StallRow? system = tx.Get<StallRow>(Kind, SystemKey(entityEntryId));
            // A row counts as live only until its Timeout; after that it is replaced.
            bool activeSystem = system != null && system.Timeout > Now;
            bool changedSystem = false, restock;
            // Leftover stock of an expired row is recorded as a sink before the row is replaced.
            if (!activeSystem && system != null)
                foreach (StallItem stocked in system.Stock.Where(stock => stock.Item.Stack > 0))
                    tx.Economy.Sink(
                        new EconomyAsset(EconomyAssetKind.Item, stocked.Item.Entry), stocked.Item.Stack,
                        EconomyReason.SystemRetire, EconomyCompartment.Stall,
                        new EconomyOwner(EconomyOwnerKind.System, entityEntryId.ToString(CultureInfo.InvariantCulture)));
            // A fresh row is built for a missing or expired system stall, with one grid slot per
            // sale entry and the first restock one cooldown away.
            if (!activeSystem) system = new StallRow { Key = SystemKey(entityEntryId), SystemId = entityEntryId, Scene = scene[2], Title = _data.Text(Param("StallsSystemDefaultName", 181000)), OwnerName = _data.Text(Param("StallsSystemDefaultRoleName", 182000)), Career = (int)Field(trigger, "_kJob").FirstOrDefault(1000), Level = (int)Field(trigger, "_kLevel").FirstOrDefault(1), Sex = 1, X = (float)scene[3], Z = (float)scene[4], OpenTime = Now, Timeout = Now + Param("StallsSystemTime", 259200), MaxGrid = sale.Length, RestockTime = Now + Param("StallsSystemRestockCD", 600) };
            // New rows always stock their items. Live rows restock only once RestockTime has
            // passed.
            restock = !activeSystem || system!.RestockTime <= Now; changedSystem = !activeSystem;
            foreach (long entry in sale) {
                if (_data.Row("StallSystemItem", entry) is not { } npc || !SystemItemAvailable(npc)) continue;
                StallItem? stocked = system!.Stock.FirstOrDefault(i => i.SystemConfig == entry); long[] price = Field(npc, "_kPrice"); long[] first = Field(npc, "_iTakeFirst");
                // Entries with a malformed price or initial quantity are skipped.
                if (price.Length != 2 || first.Length < 2 || first[0] <= 0 || price[1] <= 0 || price[1] > int.MaxValue) continue;
                // A missing offer is created with the initial quantity first[0], using the config
                // entry as its id, and recorded as an economy source.
                if (stocked == null) { if (_data.Row("ItemConfig", (int)GameData.Int(npc, "_iItemID")) is not { } itemConfig) continue; long[] bind = Field(npc, "_kIsBindGive"); stocked = new StallItem { Id = entry, SystemConfig = (int)entry, Price = (int)price[1], Currency = (int)price[0], Item = new InvItem { Entry = (int)GameData.Int(npc, "_iItemID"), Pack = CharacterService.ConfigPack(itemConfig), Stack = (int)first[0], BindType = bind.Length != 0 ? (int)bind[0] : 0, BindExpire = bind.Length > 1 ? Now + bind[1] : 0 } }; system.Stock.Add(stocked); changedSystem = true; tx.Economy.Source(new EconomyAsset(EconomyAssetKind.Item, stocked.Item.Entry), stocked.Item.Stack, EconomyReason.SystemRestock, EconomyCompartment.Stall, new EconomyOwner(EconomyOwnerKind.System, entityEntryId.ToString(CultureInfo.InvariantCulture))); }
                else if (restock) {
                    long[] take = Field(npc, "_iTakeCycle"); int add = take.Length != 0 ? (int)take[0] : 0;
                    int before = stocked.Item.Stack;
                    // Adds the cycle amount, capped at first[1]. Example: stack 3, add 5, cap 6
                    // gives 6 and a source of 3. A stack above a lowered cap shrinks, and the drop
                    // is recorded as a sink.
                    stocked.Item.Stack = (int)Math.Min(first[1], (long)stocked.Item.Stack + add);
                    int changedBy = stocked.Item.Stack - before;
                    if (changedBy > 0) tx.Economy.Source(new EconomyAsset(EconomyAssetKind.Item, stocked.Item.Entry), changedBy, EconomyReason.SystemRestock, EconomyCompartment.Stall, new EconomyOwner(EconomyOwnerKind.System, entityEntryId.ToString(CultureInfo.InvariantCulture)));
                    else if (changedBy < 0) tx.Economy.Sink(new EconomyAsset(EconomyAssetKind.Item, stocked.Item.Entry), -changedBy, EconomyReason.SystemRetire, EconomyCompartment.Stall, new EconomyOwner(EconomyOwnerKind.System, entityEntryId.ToString(CultureInfo.InvariantCulture)));
                    changedSystem = true;
                }
            }
            // Any change restarts the restock cooldown and queues the row for publication.
            if (changedSystem) { system!.RestockTime = Now + Param("StallsSystemRestockCD", 600); Save(tx, system); changed.Add(system); }
        }
    }

    public Task RefreshWorldAsync(GameSession s) { RequestScene(s); return RefreshWorldMaintenanceAsync(); }
    /// <summary>
    /// Instances and scene 0 are ignored. This returns true only the first time a scene is added.
    /// </summary>
    internal bool RequestScene(GameSession s) => s.InstanceId == 0 && s.SceneEntry > 0 && _maintenanceScenes.Add(s.SceneEntry);
    private void PopulateFirstVisit(GameSession s) { if (RequestScene(s)) _loop.TrackRuntimeDetached("stall first visit", RefreshWorldMaintenanceAsync); }
    /// <summary>
    /// Works on a copy, so scenes added during a pass wait for the next one.
    /// </summary>
    internal Task RefreshWorldMaintenanceAsync() => RefreshWorldCoreAsync(new HashSet<long>(_maintenanceScenes));

    private async Task RefreshWorldCoreAsync(IReadOnlySet<long> sceneEntries) {
        var changed = new List<StallRow>(); var restore = new List<StallRow>(); var pins = new List<StallRow>();
        int result = await _market.RunMaintenanceAsync(tx => {
            // The maintenance callback may retry after a transaction abort; projection notices must describe only the committed attempt.
            changed.Clear(); restore.Clear(); pins.Clear();
            foreach (StallRow row in tx.All<StallRow>(Kind).Where(r => r.Owner > 0 && !r.Ended)) {
                bool expired = row.Timeout <= Now;
                // Closes player stalls that are expired, or that are empty for at least 360
                // seconds after opening. Each case uses its own mail id.
                if (expired || (row.Stock.Count == 0 && Now - row.OpenTime >= 360)) { Close(tx, row, (int)Param(expired ? "StallsCloseTimeMailId" : "StallsCloseNullMailId", expired ? 1031 : 1032)); changed.Add(row); continue; }
                pins.Add(row);
                DBStallsInfo meta = Metadata(tx, row.Owner);
                // A week rollover can change the tax; the new rate is saved and published.
                // Otherwise a stall on an active line without an actor is queued to be restored.
                if (row.TaxRate != meta.CurTax.Key) { row.TaxRate = meta.CurTax.Key; Save(tx, row, meta); changed.Add(row); }
                else if (_activeLines.Contains(RuntimeMapKey.Public(row.Scene, row.LineNumber)) && !_actors.ContainsKey((row.Key, row.LineNumber))) restore.Add(row);
            }
            PopulateSystems(tx, sceneEntries, changed);
            // A live system stall is queued for restoring when some active line of its scene lacks
            // its actor, unless it already changed in this pass.
            foreach (StallRow row in tx.All<StallRow>(Kind).Where(r => r.SystemId > 0 && r.Timeout > Now)) if (_activeLines.Any(line => line.SceneEntry == row.Scene && !_actors.ContainsKey((row.Key, line.LineNumber))) && changed.All(r => r.Key != row.Key)) restore.Add(row);
            return 0;
        }, null, nameof(RefreshWorldCoreAsync)); if (result != 0) return;
        // After commit, each open player stall's line must be restored by the line manager, and a
        // failure throws. The line is then activated, the stall pinned, and queued for restore if
        // it has no actor.
        foreach (StallRow row in pins) if (!_lines.RestorePinnedLine(row.Scene, row.LineNumber)) throw new InvalidOperationException($"Cannot restore active player stall {row.Key} on line {row.LineNumber} of {row.Scene}."); else { ActivateLine(RuntimeMapKey.Public(row.Scene, row.LineNumber)); Pin(row); if (!_actors.ContainsKey((row.Key, row.LineNumber)) && restore.All(x => x.Key != row.Key)) restore.Add(row); }
        // Restores run quietly without notices; changed rows are published with notices.
        foreach (StallRow row in restore) await PublishAsync(row, false); foreach (StallRow row in changed) await PublishAsync(row);
        // System actors past their timeout are removed from the world even though their rows stay
        // stored.
        foreach (StallActor actor in _actors.Values.Where(a => a.Row.SystemId > 0 && a.Row.Timeout <= Now).ToList()) { _actors.Remove((actor.Row.Key, actor.RuntimeMap.LineNumber)); await _world.RemoveUnitAsync(actor); }
    }
    /// <summary>
    /// The finally block reschedules the next tick, so an exception does not stop maintenance.
    /// </summary>
    private async Task MaintainAsync() { try { await RefreshWorldMaintenanceAsync(); await _trade.TickMaintenanceAsync(); } finally { _loop.ScheduleRuntime(TimeSpan.FromSeconds(1), MaintainAsync); } }

    /// <summary>
    /// Stored stall state shared by player stalls and system stalls. Times are unix seconds.
    /// RestockTime is used only by system rows.
    /// </summary>
    public sealed class StallRow {
        public string Key { get; set; } = ""; public long Owner { get; set; } // PlayerStallsInfo.StallsID
        public long SystemId { get; set; } // SystemStallID; zero for a player stall.
        public long Scene { get; set; } public int LineNumber { get; set; } = 1; public string Title { get; set; } = "";
        public string OwnerName { get; set; } = ""; public int Career { get; set; } public int Sex { get; set; }
        public int Level { get; set; } public int Area { get; set; } = 1; public Dictionary<int, int> Appearance { get; set; } = new();
        public long Timeout { get; set; } public long RestockTime { get; set; }
        /// <summary>
        /// NextItemId only increases, so a player stall's item ids are never reused. System items
        /// use their config entry as the id.
        /// </summary>
        public int MaxGrid { get; set; } public long NextItemId { get; set; } = 1; public List<StallItem> Stock { get; set; } = new();
        public float X { get; set; } public float Y { get; set; } public float Z { get; set; }
        public long OpenTime { get; set; } public bool Ended { get; set; } public int EndMailId { get; set; }
        /// <summary>
        /// TaxRate is in ten-thousandths of the price. Records hold serialized StallsRecord
        /// messages, newest first. Gains are net of tax, per currency.
        /// </summary>
        public long TaxRate { get; set; } public List<byte[]> Records { get; set; } = new(); public Dictionary<int, long> Gains { get; set; } = new();
    }
    /// <summary>
    /// One offer on a stall; its Item stack is the quantity still for sale.
    /// </summary>
    public sealed class StallItem {
        public long Id { get; set; } public InvItem Item { get; set; } = new(); public int Price { get; set; } public int Currency { get; set; }
        public int SystemConfig { get; set; } public Dictionary<long, int> Bought { get; set; } = new(); // vendor buyer -> quantity
    }

    /// <summary>
    /// World unit that shows one stall on one line.
    /// </summary>
    private sealed class StallActor : WorldUnit {
        internal const long ProjectionIdBase = 562_949_953_421_312;
        private readonly long _template;
        public StallRow Row { get; set; }

        public StallActor(StallRow row, RuntimeMapKey runtime, long template, Func<long> nextProjectionId) {
            Row = row;
            _template = template;
            Uid = row.SystemId != 0 && runtime.LineNumber > 1 ? nextProjectionId() : row.SystemId != 0 ? 7_100_000_000_000 + row.SystemId : 7_000_000_000_000 + row.Owner;
            SceneEntry = row.Scene;
            RuntimeMap = runtime;
            X = row.X;
            Y = row.Y;
            Z = row.Z;
        }
        /// <summary>
        /// Builds the entity from the current Row, so a reassigned Row shows its new title and
        /// appearance the next time the entity is sent.
        /// </summary>
        public override EntityBase Entity() => new() { Uuid = (ulong)Uid, EntityTemplateID = (ulong)_template, EntityType = 9, Name = Row.Title, State = EntityState.Alive,
            StallsInfo = new NpcStallsData { StallsID = Row.Owner, SystemStallID = Row.SystemId, Carrer = Row.Career, Sex = Row.Sex, Level = Row.Level, CurUseAppearances = { Row.Appearance } },
            NotifyType = EntityBase.Types.NotifyType.All, MovementInfo = new MovementInfo { Pos = Pos, MoveType = MovementType.MoveTypeNone } };
    }
}
