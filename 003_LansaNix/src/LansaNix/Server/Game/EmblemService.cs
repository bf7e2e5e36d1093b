/*
 * Manages Soul Echo emblems for a game session: it reconciles saved plan state with the inventory
 * at load, deploys and removes emblems in slots 1 to 5 of the active plan, upgrades them with
 * material and emblem experience, switches and renames the five plans, and derives resonance
 * bonuses from worn marks. Each mutating request takes the character lock and checks Gate and its
 * own rules. It then works on cloned items and a JSON-copied EmblemState, and hands both to
 * CommitEmblemsAsync, which writes the item delta, the emblems blob and an economy record in one
 * transaction and swaps them into the session in the commit callback. ChangedAsync then resyncs
 * plans, refreshes stats and recomputes power. Per-item data lives in Attrs under numbered keys:
 * progress at 1001 to 1003, marks from 1021, primary pairs from 1031 and 1041, sub-attribute
 * groups and values from 1051 and 1071, effects from 1091, and deploy markers at 10001 and 10002.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>Legacy Soul Echo attributes, marks, sub-attributes and plans.</summary>
public sealed class EmblemService
{
    /// <summary>
    /// Message ids for responses and the plan sync; each handler answers with its own id, and
    /// SyncAsync sends under PlanSync.
    /// </summary>
    public const uint PlanSync = 5005, SetUp = 82422, SetDown = 82423, Upgrade = 82424, SwitchPlan = 82425, RenamePlan = 82426;
    /// <summary>Hooks run after a successful upgrade with the session and the number of levels gained.</summary>
    public List<Action<GameSession, int>> Upgraded { get; } = [];
    /// <summary>
    /// Experience granted per unit of each accepted material entry; UpgradeAsync rejects any entry
    /// not listed here with 82. For example, three of entry 1257001 give 3000 experience.
    /// </summary>
    private static readonly IReadOnlyDictionary<int, long> MaterialXp = new Dictionary<int, long> { [1257000] = 100, [1257001] = 1000, [1257002] = 10000 };

    /// <summary>
    /// Serialized as JSON into the role's emblems blob; CopyState round-trips it the same way to
    /// get an independent copy for staged changes.
    /// </summary>
    public sealed class EmblemState
    {
        /// <summary>
        /// Key into Plans; LoadAsync repairs it when it points at a missing plan.
        /// </summary>
        public int CurrentPlan { get; set; }
        /// <summary>
        /// Highest plan power seen so far; LoadAsync and StageHistory only ever raise it.
        /// </summary>
        public long HistorySeasonPower { get; set; }
        public PowerService.Record? Power { get; set; }
        public Dictionary<int, Plan> Plans { get; set; } = [];
    }
    public sealed class Plan
    {
        /// <summary>
        /// Maps slot number to item guid; valid slots are 1 to 5, and entries outside that range
        /// are dropped at load or rejected by validation.
        /// </summary>
        public Dictionary<int, long> Slots { get; set; } = [];
        /// <summary>
        /// Set by RenamePlanAsync to a trimmed name of 1 to 8 runes.
        /// </summary>
        public string Name { get; set; } = "";
    }

    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly SeasonService _seasons;
    private readonly RoleStore _roles;
    private readonly ILogger<EmblemService> _log;
    /// <summary>
    /// Optional callback that PowerAsync invokes after EmblemPower is recomputed.
    /// </summary>
    internal Func<GameSession, Task>? PublishPower { get; set; }
    /// <summary>
    /// Slot range and the Attrs keys this class reads and writes. Source and Position mark where an
    /// item is deployed; Level, Exp and TotalExp hold upgrade progress, with Exp being the
    /// experience carried toward the next level.
    /// </summary>
    private const int FirstSlot = 1, LastSlot = 5, Source = 10001, Position = 10002, Level = 1001, Exp = 1002, TotalExp = 1003;
    private const int PlanCount = 5, PlanNameMax = 8;
    /// <summary>
    /// One staged marker row: Needed copies of Mark must be worn to reach it. A reached row adds
    /// Power to plan power, Basic attributes to stats, and Ops effect rows taken from its special
    /// effects.
    /// </summary>
    private sealed record MarkStage(long Mark, long Needed, long Power, (long Id, double Value)[] Basic, long[][] Ops);
    /// <summary>
    /// First element of an op row, choosing how it applies: a flat attribute, a granted skill, or a
    /// job-conditional conversion.
    /// </summary>
    private const int OpAttr = 1, OpSkillInUse = 6, OpAttrForJob = 15;

    public EmblemService(GameData data, CharacterService character, FunctionService functions, SeasonService seasons, RoleStore roles, ILogger<EmblemService> log)
    {
        _data = data; _character = character; _functions = functions; _seasons = seasons; _roles = roles; _log = log;
        // Lets CharacterService create attributes for new emblems and pull resonance attributes
        // into stat totals. The null-forgiving operator passes through a null result for entries
        // GenerateAttrs rejects.
        character.EmblemAttrFactory = level => GenerateAttrs(level)!;
        character.ExtraAttributes.Add(ResonanceAttributes);
    }

    /// <summary>
    /// Reconciles the saved state with the inventory before the session is used. It fills missing
    /// plans, repairs CurrentPlan, gives loose emblems a bag position and attributes, drops invalid
    /// slot entries, rewrites deploy markers and raises HistorySeasonPower. It saves only when one
    /// of these changed something or no saved blob existed.
    /// </summary>
    public async Task LoadAsync(GameSession session)
    {
        var saved = _roles.LoadEmblems(session.Role.Id);
        // A missing blob starts from defaults and forces a save through changed.
        var next = saved is null ? new() : JsonSerializer.Deserialize<EmblemState>(saved) ?? new();
        // Two clones are made: beforeItems is the baseline for the item delta, and afterItems
        // receives the repairs.
        var beforeItems = session.Items.Select(i => i.Clone()).ToArray();
        var afterItems = beforeItems.Select(i => i.Clone()).ToList();
        bool changed = saved is null;
        for (int index = 0; index < PlanCount; index++)
            if (!next.Plans.ContainsKey(index)) { next.Plans[index] = new Plan(); changed = true; }
        // The loop above leaves keys 0 to 4 in Plans, so an invalid CurrentPlan falls back to plan
        // 0.
        if (!next.Plans.ContainsKey(next.CurrentPlan)) { next.CurrentPlan = next.Plans.ContainsKey(0) ? 0 : next.Plans.Keys.Min(); changed = true; }
        foreach (var emblem in afterItems.Where(i => IsEmblem(_data, i.Entry)))
        {
            // An emblem in grid 0 that is outside pack 5, or has no positive sort, is appended to
            // pack 5 after the highest sort there. With sorts 1 and 4 present, it gets 5. The
            // query runs per emblem, so each moved emblem counts toward the next one's sort.
            if (emblem.Grid == 0 && (emblem.Pack != 5 || emblem.Sort <= 0))
            {
                var nextSort = afterItems.Where(i => i.Grid == 0 && i.Pack == 5).Select(i => i.Sort).DefaultIfEmpty(0).Max() + 1;
                emblem.Pack = 5; emblem.Sort = nextSort; changed = true;
            }
            // Attrs without a Level key are regenerated from scratch; otherwise only the marks due
            // at the stored level are added.
            if (emblem.Attrs is null || !emblem.Attrs.TryGetValue(Level, out var storedLevel)) { emblem.Attrs = GenerateAttrs(emblem.Entry); changed = true; }
            else if (AddMarks(emblem.Attrs, emblem.Entry, (int)storedLevel)) changed = true; // New mark stages may be added to unchanged datasets.
        }
        // Only the current plan is cleaned. The assigned set catches a guid used in two slots and
        // keeps the lowest slot, because entries are visited in slot order.
        var plan = next.Plans[next.CurrentPlan]; var assigned = new HashSet<long>();
        // ToList snapshots the pairs so that removing from Slots inside the loop is allowed.
        foreach (var (slot, guid) in plan.Slots.OrderBy(p => p.Key).ToList())
        {
            // A slot is dropped when it is outside 1 to 5, repeats an earlier guid, or does not
            // point at an emblem in grid 0.
            if (slot is < FirstSlot or > LastSlot || !assigned.Add(guid) || !afterItems.Any(i => i.Guid == guid && i.Grid == 0 && IsEmblem(_data, i.Entry))) { plan.Slots.Remove(slot); changed = true; }
        }
        foreach (var item in afterItems.Where(i => IsEmblem(_data, i.Entry)))
        {
            // Default key 0 means the item sits in no slot of the current plan. A deployed item
            // gets Source 2 and Position set to its slot; all other emblems get 0 for both.
            var actual = plan.Slots.FirstOrDefault(p => p.Value == item.Guid).Key;
            item.Attrs ??= [];
            if (item.Attrs.GetValueOrDefault(Source) != (actual == 0 ? 0 : 2) || item.Attrs.GetValueOrDefault(Position) != actual)
            { item.Attrs[Source] = actual == 0 ? 0 : 2; item.Attrs[Position] = actual; changed = true; }
        }
        // Power is measured on the repaired items, so the high mark reflects the reconciled plan.
        var current = PlanPower(afterItems, plan);
        if (current > next.HistorySeasonPower) { next.HistorySeasonPower = current; changed = true; }
        if (changed)
        {
            var tx = _roles.NewTransaction();
            tx.ItemDelta(session.Role.Id, beforeItems, afterItems);
            tx.RoleBlob(session.Role.Id, "emblems", JsonSerializer.SerializeToUtf8Bytes(next));
            // The economy record carries no costs or gains, only the plan index and power as its
            // outcome.
            tx.WithEconomy(_character.FamilyEconomy(session, "cd13b/emblem-login-reconcile", [], [], new { next.CurrentPlan, PowerDelta = current }));
            // Session items, emblems and power are set inside the commit callback. The switch time
            // is reset to default, so the three-second cooldown cannot block the first switch.
            await _roles.CommitAsync(tx, "emblem/login-reconcile", _ => { PublishItems(session, afterItems); session.Emblems = next; session.EmblemPower = current; session.EmblemPlanSwitchUtc = default; });
        }
        else { session.Emblems = next; session.EmblemPower = current; session.EmblemPlanSwitchUtc = default; }
    }

    /// <summary>
    /// Recomputes power from the loaded state and sends the plan sync; session.Emblems must already
    /// be set by LoadAsync.
    /// </summary>
    public async Task LoginAsync(GameSession session)
    {
        session.EmblemPower = PlanPower(session, Active(session)).SeasonPower;
        await SyncAsync(session);
    }

    /// <summary>
    /// Throws if CurrentPlan has no plan; LoadAsync guarantees the key for loaded sessions.
    /// </summary>
    private static Plan Active(GameSession session) => session.Emblems.Plans[session.Emblems.CurrentPlan];
    /// <summary>
    /// Deep copy by JSON round trip, so staged edits never touch session.Emblems before commit.
    /// </summary>
    private static EmblemState CopyState(EmblemState state) => JsonSerializer.Deserialize<EmblemState>(JsonSerializer.SerializeToUtf8Bytes(state))!;

    /// <summary>
    /// Replaces session.Items with the staged list. For each guid already present, it keeps the
    /// existing object and copies Stack, Pack, Sort, Grid and Attrs onto it. New guids enter as the
    /// staged objects, and guids missing from staged leave the list.
    /// </summary>
    private static void PublishItems(GameSession session, IReadOnlyList<InvItem> staged)
    {
        var previous = session.Items.ToDictionary(i => i.Guid);
        session.Items.Clear();
        foreach (var item in staged)
        {
            if (!previous.TryGetValue(item.Guid, out var mutable)) { session.Items.Add(item); continue; }
            mutable.Stack = item.Stack; mutable.Pack = item.Pack; mutable.Sort = item.Sort; mutable.Grid = item.Grid; mutable.Attrs = item.Attrs;
            session.Items.Add(mutable);
        }
    }

    /// <summary>
    /// Sums each distinct slotted item's Score plus the power of the mark stages the set reaches;
    /// guids with no matching item are skipped. Two emblems scoring 400 and 600 whose marks reach
    /// one stage of power 150 give 1150.
    /// </summary>
    private long PlanPower(IReadOnlyList<InvItem> inventory, Plan plan)
    {
        var emblems = plan.Slots.Values.Distinct().Select(guid => inventory.FirstOrDefault(i => i.Guid == guid)).OfType<InvItem>().ToList();
        return emblems.Sum(Score) + StagePower(emblems, _data);
    }
    /// <summary>
    /// Power of the current plan stored in a serialized blob, or 0 when there is no blob or the
    /// plan is missing.
    /// </summary>
    internal long StoredPower(byte[]? emblems, IReadOnlyList<InvItem> inventory) =>
        emblems is not null && JsonSerializer.Deserialize<EmblemState>(emblems) is { } state && state.Plans.TryGetValue(state.CurrentPlan, out var plan) ? PlanPower(inventory, plan) : 0;

    /// <summary>
    /// Mutates state: the high mark becomes the larger of itself and the current plan power, and
    /// CommitEmblemsAsync then serializes it.
    /// </summary>
    private long StageHistory(EmblemState state, IReadOnlyList<InvItem> inventory)
    {
        var current = PlanPower(inventory, state.Plans[state.CurrentPlan]);
        state.HistorySeasonPower = Math.Max(state.HistorySeasonPower, current);
        return current;
    }

    /// <summary>
    /// Shared commit path for every staged change. It writes the item delta, the emblems blob and
    /// an economy entry carrying label and costs in one transaction. Session fields and the
    /// optional applied action are updated only inside the callback handed to CommitAsync.
    /// </summary>
    private async Task CommitEmblemsAsync(GameSession session, string label, EmblemState next, IReadOnlyList<InvItem> beforeItems, IReadOnlyList<InvItem> afterItems, IReadOnlyList<(int Entry, long Delta)> costs, object outcome, Action? applied = null)
    {
        // Must run before serialization so the saved blob carries the updated HistorySeasonPower.
        var newPower = StageHistory(next, afterItems);
        var tx = _roles.NewTransaction();
        tx.ItemDelta(session.Role.Id, beforeItems, afterItems);
        tx.RoleBlob(session.Role.Id, "emblems", JsonSerializer.SerializeToUtf8Bytes(next));
        tx.WithEconomy(_character.FamilyEconomy(session, "cd13b/" + label, costs, [], outcome));
        await _roles.CommitAsync(tx, "emblem/" + label, _ =>
        {
            PublishItems(session, afterItems);
            session.Emblems = next; session.EmblemPower = newPower;
            applied?.Invoke();
        });
    }

    /// <summary>
    /// Checks a plan by index against the session items and, if it passes, sets state.CurrentPlan
    /// to it. Returns 82 for a missing plan, an out-of-range slot or a repeated guid; 150 when a
    /// guid is not an emblem in grid 0; 28 when the season rejects the item; otherwise 0.
    /// </summary>
    internal int ValidateGenrePlan(GameSession session, EmblemState state, int index)
    {
        if (!state.Plans.TryGetValue(index, out var plan))
            return 82;
        var seen = new HashSet<long>();
        foreach (var (slot, guid) in plan.Slots)
        {
            if (slot is < FirstSlot or > LastSlot || !seen.Add(guid)) return 82;
            var item = session.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0);
            if (item is null || !IsEmblem(_data, item.Entry)) return 150;
            if (!SeasonValid(item.Entry)) return 28;
        }
        state.CurrentPlan = index;
        return 0;
    }

    /// <summary>
    /// Power of the state's current plan, or an empty unit when that plan does not exist.
    /// </summary>
    internal Romsg.PowerUnit GenrePower(GameSession session, EmblemState state) =>
        state.Plans.TryGetValue(state.CurrentPlan, out var plan) ? PlanPower(session, plan) : new Romsg.PowerUnit();

    /// <summary>
    /// Sends the plan sync first, then recomputes and publishes power.
    /// </summary>
    internal async Task SyncGenrePlanAsync(GameSession session, long previousPower)
    {
        await SyncAsync(session);
        await PowerAsync(session, previousPower);
    }

    /// <summary>Items worn in the current plan.</summary>
    public static IEnumerable<InvItem> Worn(GameSession session)
    {
        // Yields nothing when the current plan is missing. Items outside grid 0 are skipped, and
        // Distinct yields one item per guid.
        if (!session.Emblems.Plans.TryGetValue(session.Emblems.CurrentPlan, out var plan)) yield break;
        foreach (var guid in plan.Slots.Values.Distinct())
            if (session.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0) is { } item) yield return item;
    }

    /// <summary>Evaluates Codex Markers against the selected plan. The highest qualifying stage wins per Marker.</summary>
    internal static Dictionary<long, long> Resonances(GameSession session, GameData data) => Resonances(Worn(session), data);

    /// <summary>
    /// Maps each mark to its highest stage whose _iMarkNum is met by the worn count. With a mark
    /// worn three times and stages 1 and 2 needing 2 and 4, the result holds stage 1. Stage values
    /// at or below 0 are ignored.
    /// </summary>
    internal static Dictionary<long, long> Resonances(IEnumerable<InvItem> worn, GameData data)
    {
        var counts = MarkCounts(worn, data);
        var result = new Dictionary<long, long>();
        foreach (var stage in data.Table("EmblemMarkConfig").Values)
        {
            var mark = GameData.Int(stage, "_iEmblemMarkID");
            var level = GameData.Int(stage, "_iMarkStage");
            if (level > 0 && counts.GetValueOrDefault(mark) >= GameData.Int(stage, "_iMarkNum") && level > result.GetValueOrDefault(mark))
                result[mark] = level;
        }
        return result;
    }

    internal static int MarkCount(GameSession session, long mark, GameData data) =>
        MarkCounts(Worn(session), data).GetValueOrDefault(mark);

    /// <summary>
    /// Counts worn marks. Each item contributes the ids stored at keys 1021 onward, up to the
    /// length of its config's _kInitialMark array, stopping at the first missing key.
    /// </summary>
    private static Dictionary<long, int> MarkCounts(IEnumerable<InvItem> worn, GameData data)
    {
        var result = new Dictionary<long, int>();
        foreach (var item in worn)
        {
            var length = data.Row("EmblemConfig", item.Entry) is { } row &&
                row.TryGetProperty("_kInitialMark", out var marks) && marks.ValueKind == JsonValueKind.Array
                ? marks.GetArrayLength()
                : 0;
            for (var slot = 0; slot < length; slot++)
            {
                if (item.Attrs?.TryGetValue(1021 + slot, out var mark) != true) break;
                result[mark] = result.GetValueOrDefault(mark) + 1; // Repeated initial Codexes are cumulative.
            }
        }
        return result;
    }

    /// <summary>
    /// An emblem is reserved when it is marked deployed or sits in any plan, not only the current
    /// one; UpgradeAsync refuses to consume reserved items.
    /// </summary>
    public static bool IsReserved(GameSession session, InvItem item) =>
        item.Attrs?.GetValueOrDefault(Source) == 2 || session.Emblems.Plans.Values.Any(p => p.Slots.ContainsValue(item.Guid));

    /// <summary>
    /// Emblems are ItemConfig rows with _iType 8 and _iSubType 800; an entry with no row is never
    /// an emblem.
    /// </summary>
    public static bool IsEmblem(GameData data, int entry) =>
        data.Row("ItemConfig", entry) is { } i && GameData.Int(i, "_iType") == 8 && GameData.Int(i, "_iSubType") == 800;

    /// <summary>
    /// Yields primary pairs from keys 1031 and 1041, then sub-attributes from keys 1051 and 1071.
    /// Each list stops at the first index missing either key. Sub-attribute ids come from the group
    /// row's _iSubAttriID, and missing rows or ids of 0 are skipped.
    /// </summary>
    public static IEnumerable<(int Id, double Value)> Attributes(InvItem item, GameData data)
    {
        var attrs = item.Attrs;
        if (attrs is null) yield break;
        for (var i = 0; i < 10 && attrs.TryGetValue(1031 + i, out var id) && attrs.TryGetValue(1041 + i, out var value); i++) yield return ((int)id, (double)value);
        for (var i = 0; i < 20 && attrs.TryGetValue(1051 + i, out var group) && attrs.TryGetValue(1071 + i, out var value); i++)
            if (data.Row("EmblemSubAttriGroupConfig", group) is { } row && GameData.Int(row, "_iSubAttriID") is { } id && id > 0) yield return ((int)id, (double)value);
    }

    /// <summary>
    /// Builds the plan sync payload: the current plan plus every plan's name, computed power and
    /// slot-to-guid map.
    /// </summary>
    private Romsg.DBEmblemInfo Build(GameSession session)
    {
        var info = new Romsg.DBEmblemInfo { CurrentPlan = session.Emblems.CurrentPlan, Inited = true };
        foreach (var (index, plan) in session.Emblems.Plans)
        {
            var b = new Romsg.DBEmblemPlan { PlanName = plan.Name, Power = PlanPower(session, plan) };
            foreach (var (slot, guid) in plan.Slots) b.SetUpEmblem[slot] = guid;
            info.EmblePlans[index] = b;
        }
        return info;
    }
    private Task SyncAsync(GameSession session) => CharacterService.SyncAsync(session, PlanSync, Build(session));

    private Romsg.PowerUnit PlanPower(GameSession session, Plan plan) => new() { SeasonPower = PlanPower(session.Items, plan) };

    /// <summary>
    /// One emblem's score is its config _iSeasonPower, plus the level row's _iSeasonPower for its
    /// quality and level, plus each sub-attribute group's _iSeasonPower, plus _iPower of each
    /// effect stored from key 1091. Missing rows contribute 0.
    /// </summary>
    private long Score(InvItem item)
    {
        var configuration = _data.Row("EmblemConfig", item.Entry) is { } config ? GameData.Int(config, "_iSeasonPower") : 0;
        var level = (int)(item.Attrs?.GetValueOrDefault(Level) ?? 0);
        long score = configuration + (LevelRow(Quality(item.Entry), level) is { } xp ? GameData.Int(xp, "_iSeasonPower") : 0);
        // Uses the same stopping rule as Attributes: the loop ends at the first index lacking
        // either key.
        for (var i = 0; i < 20 && item.Attrs?.TryGetValue(1051 + i, out var group) == true && item.Attrs.TryGetValue(1071 + i, out _); i++)
            if (_data.Row("EmblemSubAttriGroupConfig", group) is { } sub) score += GameData.Int(sub, "_iSeasonPower");
        for (var i = 0; i < 10 && item.Attrs?.TryGetValue(1091 + i, out var effect) == true; i++)
            if (_data.Row("SpecialEffectConfig", effect) is { } special) score += GameData.Int(special, "_iPower");
        return score;
    }

    /// <summary>
    /// Recomputes EmblemPower from the active plan, then runs PublishPower if one is set.
    /// </summary>
    private async Task PowerAsync(GameSession session, long previous)
    {
        session.EmblemPower = PlanPower(session, Active(session)).SeasonPower;
        if (PublishPower is not null) await PublishPower(session);
    }

    /// <summary>
    /// Post-commit refresh, in this order: optional inventory notification, plan sync, stat
    /// refresh, then power.
    /// </summary>
    private async Task ChangedAsync(GameSession session, long previous, bool inventory)
    {
        if (inventory) await _character.ItemsChangedAsync(session, false);
        await SyncAsync(session);
        await _character.RefreshStatsAsync(session);
        await PowerAsync(session, previous);
    }

    /// <summary>
    /// Returns 2057 unless tasks are loaded, FunctionConfig row 55 exists, task 10103040 is
    /// delivered and function 55 is open. Every request handler checks this first.
    /// </summary>
    private int Gate(GameSession session) => session.Tasks is null || _data.Row("FunctionConfig", 55) is null
        || !TaskService.IsDelivered(session, 10103040) || !_functions.IsOpen(session, 55) ? 2057 : 0;

    public async Task SetUpAsync(GameSession session, Romsg.SetUpEmblemReq req)
    {
        using var _ = await CharacterService.Lock(session);
        var plan = Active(session);
        var item = session.Items.FirstOrDefault(i => i.Guid == req.EmblemGuid && i.Grid == 0);
        var code = Gate(session);
        // Checks run in order: slot range (3302), an emblem in grid 0 (3301), season (3315), and
        // the guid already used in this plan (3306). A guid slotted in another plan is allowed.
        if (code == 0) code = req.EmblemPos is < FirstSlot or > LastSlot ? 3302
            : item is null || !IsEmblem(_data, item.Entry) ? 3301
            : !SeasonValid(item.Entry) ? 3315
            : plan.Slots.ContainsValue(req.EmblemGuid) ? 3306 : 0;
        // Guid previously in the slot, or 0 when the slot was empty; it is also echoed in the
        // response.
        var oldGuid = code == 0 ? plan.Slots.GetValueOrDefault(req.EmblemPos) : 0;
        if (code == 0)
        {
            var previous = session.EmblemPower;
            var beforeItems = session.Items.Select(i => i.Clone()).ToArray();
            var items = session.Items.Select(i => i.Clone()).ToList();
            var next = CopyState(session.Emblems);

            // The replaced emblem loses its deploy markers but stays in the inventory.
            if (oldGuid != 0 && items.FirstOrDefault(i => i.Guid == oldGuid) is { } old)
            {
                old.Attrs ??= [];
                old.Attrs[Source] = 0;
                old.Attrs[Position] = 0;
            }

            // This is the clone of the item found above in session.Items; missing Attrs are
            // generated before the markers are set.
            var worn = items.Single(i => i.Guid == req.EmblemGuid); worn.Attrs ??= GenerateAttrs(worn.Entry) ?? [];
            worn.Attrs[Source] = 2; worn.Attrs[Position] = req.EmblemPos;
            next.Plans[next.CurrentPlan].Slots[req.EmblemPos] = worn.Guid;
            await CommitEmblemsAsync(session, "emblem-setup", next, beforeItems, items, [], new { req.EmblemPos, req.EmblemGuid, OldEmblemGuid = oldGuid });
            await ChangedAsync(session, previous, true);
        }
        await session.SendGameAsync(SetUp, new Romsg.SetUpEmblemResp { Result = code, EmblemPos = req.EmblemPos, EmblemGuid = req.EmblemGuid, OldEmblemGuid = oldGuid });
        _log.LogInformation("{Name} deploys Soul Echo {Guid} in {Slot}: {Code}", session.Role.Name, req.EmblemGuid, req.EmblemPos, code);
    }

    /// <summary>
    /// Removes the emblem at a slot of the active plan and clears its markers; an empty slot gives
    /// 3305.
    /// </summary>
    public async Task SetDownAsync(GameSession session, Romsg.SetDownEmblemReq req)
    {
        using var _ = await CharacterService.Lock(session);
        var plan = Active(session);
        var code = Gate(session);
        if (code == 0) code = req.EmblemPos is < FirstSlot or > LastSlot ? 3302
            : !plan.Slots.ContainsKey(req.EmblemPos) ? 3305 : 0;
        var guid = code == 0 ? plan.Slots[req.EmblemPos] : 0;
        if (code == 0)
        {
            var previous = session.EmblemPower;
            var beforeItems = session.Items.Select(i => i.Clone()).ToArray();
            var items = session.Items.Select(i => i.Clone()).ToList();
            var next = CopyState(session.Emblems); next.Plans[next.CurrentPlan].Slots.Remove(req.EmblemPos);
            // FirstOrDefault tolerates a slotted guid whose item is gone; the slot is still
            // removed.
            var ground = items.FirstOrDefault(i => i.Guid == guid);
            if (ground is not null) { ground.Attrs ??= []; ground.Attrs[Source] = 0; ground.Attrs[Position] = 0; }
            await CommitEmblemsAsync(session, "emblem-setdown", next, beforeItems, items, [], new { req.EmblemPos, EmblemGuid = guid });
            await ChangedAsync(session, previous, true);
        }
        await session.SendGameAsync(SetDown, new Romsg.SetDownEmblemResp { Result = code, EmblemPos = req.EmblemPos, EmblemGuid = guid });
    }

    /// <summary>
    /// Validates the target and the fodder, totals experience from materials and consumed emblems,
    /// levels the target, removes the spent items, and commits everything in one transaction.
    /// </summary>
    public async Task UpgradeAsync(GameSession session, Romsg.UpgradeEmblemReq req)
    {
        using var _ = await CharacterService.Lock(session);
        var code = Gate(session);
        var target = session.Items.FirstOrDefault(i => i.Guid == req.EmblemGuid && i.Grid == 0);
        if (code == 0) code = target is null || !IsEmblem(_data, target.Entry) ? 3301 : !SeasonValid(target.Entry) ? 3315 : 0;
        var quality = target is null ? 0 : Quality(target.Entry);
        var level = target is null ? 0 : (int)(target.Attrs?.GetValueOrDefault(Level) ?? 0);
        // Highest _iLv configured for the target's quality. It is 0 when the quality has no rows,
        // which blocks upgrading with 3307.
        var maximum = _data.Table("EmblemLvConfig").Values.Where(r => GameData.Int(r, "_iQuality") == quality).Select(r => (int)GameData.Int(r, "_iLv")).DefaultIfEmpty().Max();
        if (code == 0 && (maximum == 0 || level >= maximum)) code = 3307;
        var consumeGuids = req.ConsumeEmblemGuids.ToList();
        // Duplicate fodder guids, or feeding the target to itself, fail with 3301.
        if (code == 0 && (consumeGuids.Count != consumeGuids.Distinct().Count() || consumeGuids.Contains(req.EmblemGuid))) code = 3301;
        var consumed = new List<InvItem>();
        if (code == 0) foreach (var guid in consumeGuids)
        {
            var item = session.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0);
            // Fodder must be an unreserved emblem in grid 0 that is valid for the season.
            if (item is null || !IsEmblem(_data, item.Entry) || IsReserved(session, item) || !SeasonValid(item.Entry)) { code = 3301; break; }
            consumed.Add(item);
        }
        long xp = 0;
        if (code == 0)
        {
            try
            {
                foreach (var (entry, amount) in req.ConsumeItems)
                {
                    // Unknown entries and non-positive amounts give 82; checked arithmetic also
                    // turns overflow into 82.
                    if (!MaterialXp.TryGetValue(entry, out var each) || amount <= 0) { code = 82; break; }
                    xp = checked(xp + each * amount);
                }
            }
            catch (OverflowException) { code = 82; }
            // Gives 154 when the role holds fewer than the requested amount of any material.
            if (code == 0 && req.ConsumeItems.Any(p => _character.CountOf(session, p.Key) < p.Value)) code = 154;
        }
        if (code == 0) foreach (var item in consumed)
        {
            // Each consumed emblem adds a flat amount by quality, plus a share of its own TotalExp
            // that shrinks as its level rises. A quality 4 emblem at level 12 with TotalExp 5000
            // adds 300 + 5000 * 8000 / 10000 = 4300.
            var rate = Quality(item.Entry) switch { 2 or 3 => 100, 4 => 300, 5 or 6 => 1000, _ => 0 };
            var itemLevel = (int)(item.Attrs?.GetValueOrDefault(Level) ?? 0);
            var ratio = itemLevel switch { <= 5 => 10000, <= 10 => 9000, <= 15 => 8000, _ => 7000 };
            try { xp = checked(xp + rate + (item.Attrs?.GetValueOrDefault(TotalExp) ?? 0) * ratio / 10000); }
            catch (OverflowException) { code = 82; break; }
        }
        // A request that yields no experience fails with 82.
        if (code == 0 && xp <= 0) code = 82;
        Dictionary<int, long>? attrs = null;
        if (code == 0)
        {
            try
            {
                // Works on a copy of the target's Attrs, so nothing is written before the commit.
                attrs = target!.Attrs is null ? GenerateAttrs(target.Entry) ?? [] : new(target.Attrs);
                var totalXp = checked(attrs.GetValueOrDefault(Exp) + xp);
                var newLevel = level;
                // Spends each next level's _iExp while enough remains, rolling primary growth for
                // each level gained, and stops at the maximum. Starting at Exp 50 with 4300 gained
                // and rows needing 1000 then 5000, the emblem gains one level and keeps 3350.
                while (newLevel < maximum && LevelRow(quality, newLevel + 1) is { } row && totalXp >= GameData.Int(row, "_iExp"))
                {
                    totalXp -= GameData.Int(row, "_iExp");
                    newLevel++;
                    AddPrimaryLevel(attrs, target!.Entry);
                }
                // Exp holds the remainder and TotalExp all experience ever fed; marks and
                // sub-attributes due at the new level are then added.
                attrs[Level] = newLevel; attrs[Exp] = totalXp; attrs[TotalExp] = checked(attrs.GetValueOrDefault(TotalExp) + xp);
                AddMarks(attrs, target!.Entry, newLevel);
                AddSubattrs(attrs, target!.Entry, newLevel);
            }
            catch (OverflowException) { code = 82; }
        }
        if (code == 0)
        {
            var beforeItems = session.Items.Select(i => i.Clone()).ToArray();
            var items = session.Items.Select(i => i.Clone()).ToList();
            // Each consumed emblem lowers its stack by one and leaves the list at zero.
            foreach (var item in consumed)
            {
                var source = items.Single(i => i.Guid == item.Guid);
                if (--source.Stack == 0) items.Remove(source);
            }
            foreach (var (entry, amount) in req.ConsumeItems)
            {
                var left = amount;
                // Materials come from grid 0 stacks of the entry, smallest stacks first. Stacks
                // reserved here or by TotemService are skipped, judged on the session's original
                // item.
                foreach (var item in items.Where(i => i.Grid == 0 && i.Entry == entry && session.Items.FirstOrDefault(s => s.Guid == i.Guid) is { } original
                    && !IsReserved(session, original) && !TotemService.IsReserved(session, original)).OrderBy(i => i.Stack).ToList())
                {
                    if (left == 0) break;
                    var used = (int)Math.Min(left, item.Stack);
                    item.Stack -= used;
                    left -= used;
                    if (item.Stack == 0) items.Remove(item);
                }
                // If unreserved stacks cannot cover the amount, the request fails with 154: the
                // response is sent and nothing is committed.
                if (left != 0) { code = 154; break; }
            }
            if (code != 0) { await session.SendGameAsync(Upgrade, new Romsg.UpgradeEmblemResp { Result = code, EmblemGuid = req.EmblemGuid }); return; }

            items.Single(i => i.Guid == req.EmblemGuid).Attrs = attrs;
            // Costs merge materials and consumed emblems by entry, so two emblems of one entry
            // become a single cost of 2.
            var costs = req.ConsumeItems.Select(p => (p.Key, (long)p.Value))
                .Concat(consumed.Select(i => (i.Entry, 1L))).GroupBy(p => p.Item1).Select(g => (g.Key, g.Sum(p => p.Item2))).ToArray();
            var next = CopyState(session.Emblems);
            var oldPower = session.EmblemPower;
            await CommitEmblemsAsync(session, "emblem-upgrade", next, beforeItems, items, costs, new { req.EmblemGuid, ConsumeItems = req.ConsumeItems.OrderBy(p => p.Key).ToArray(),
                ConsumeEmblemGuids = consumed.OrderBy(i => i.Guid).Select(i => new { i.Guid, i.Entry }).ToArray(), Xp = xp, Attrs = attrs! });
            await ChangedAsync(session, oldPower, true);
            // Levels gained, passed to every Upgraded hook; a hook that throws is logged, and the
            // remaining hooks still run.
            var earned = (int)(attrs![Level] - level);
            foreach (var hook in Upgraded) try { hook(session, earned); } catch (Exception e) { _log.LogError(e, "Soul Echo upgrade hook failed for {Role}", session.Role?.Id); }
        }
        await session.SendGameAsync(Upgrade, new Romsg.UpgradeEmblemResp { Result = code, EmblemGuid = req.EmblemGuid });
    }

    private int Quality(int entry) =>
        _data.Row("ItemConfig", entry) is { } item ? (int)GameData.Int(item, "_iQuality") : 0;

    /// <summary>
    /// First EmblemLvConfig row for the quality and level, or null when no such row is an object.
    /// </summary>
    private JsonElement? LevelRow(int quality, int level) => _data.Table("EmblemLvConfig").Values
        .FirstOrDefault(r => GameData.Int(r, "_iQuality") == quality && GameData.Int(r, "_iLv") == level) is { ValueKind: JsonValueKind.Object } row ? row : null;

    /// <summary>Item availability against the active season.</summary>
    private bool SeasonValid(int entry)
    {
        // An item with no row or no _kMultiverseArray is always valid. Otherwise, an empty list or
        // a 0 entry means any season, and a pair ending in -1 means from that season on; failing
        // those, the current PlayBook must be listed. For example, [3, -1] with PlayBook 4 passes.
        if (_data.Row("ItemConfig", entry) is not { } item || !item.TryGetProperty("_kMultiverseArray", out var seasons) || seasons.ValueKind != JsonValueKind.Array) return true;
        var span = seasons.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray();
        return span.Length == 0 || span.Contains(0) || (span.Length == 2 && span[1] == -1 && _seasons.PlayBook >= span[0]) || span.Contains(_seasons.PlayBook);
    }

    /// <summary>
    /// Builds fresh attributes at level 0: zeroed progress, up to ten primary rows [id, min, max]
    /// rolled into keys 1031 and 1041, then level-0 marks and sub-attributes. Returns null for
    /// non-emblems and entries without an EmblemConfig row.
    /// </summary>
    private Dictionary<int, long>? GenerateAttrs(int entry)
    {
        if (!IsEmblem(_data, entry) || _data.Row("EmblemConfig", entry) is not { } config) return null;
        var result = new Dictionary<int, long> { [Level] = 0, [Exp] = 0, [TotalExp] = 0 };
        if (config.TryGetProperty("_kPrimaryAttribute", out var primary) && primary.ValueKind == JsonValueKind.Array)
        {
            var row = 0;
            foreach (var entryValue in primary.EnumerateArray())
            {
                // Stops at the first non-array or short row, so later rows are not read.
                if (row >= 10 || entryValue.ValueKind != JsonValueKind.Array) break;
                if (entryValue.GetArrayLength() < 3) break;
                result[1031 + row] = (long)(GameData.Number(entryValue[0]) ?? 0);
                result[1041 + row] = Roll(entryValue);
                row++;
            }
        }
        AddMarks(result, entry, 0); AddSubattrs(result, entry, 0);
        return result;
    }

    /// <summary>
    /// Rolls inclusively between pair[1] and pair[2], so [id, 5, 9] gives 5 to 9. A max not above
    /// min returns min.
    /// </summary>
    private static long Roll(JsonElement pair)
    {
        var min = (long)(GameData.Number(pair[1]) ?? 0); var max = (long)(GameData.Number(pair[2]) ?? min);
        return max > min ? Random.Shared.NextInt64(min, max + 1) : min;
    }

    /// <summary>
    /// Growth applies only where the config row's id matches the id stored at the same index, so
    /// mismatched rows add nothing.
    /// </summary>
    private void AddPrimaryLevel(Dictionary<int, long> attrs, int entry)
    {
        if (_data.Row("EmblemConfig", entry) is not { } config || !config.TryGetProperty("_kPrimaryAttributeLvUp", out var rates) || rates.ValueKind != JsonValueKind.Array) return;
        var row = 0;
        foreach (var entryValue in rates.EnumerateArray())
        {
            if (row >= 10 || entryValue.ValueKind != JsonValueKind.Array) break;
            if (entryValue.GetArrayLength() < 3) return;
            if (attrs.GetValueOrDefault(1031 + row) == (long)(GameData.Number(entryValue[0]) ?? 0)) attrs[1041 + row] = attrs.GetValueOrDefault(1041 + row) + Roll(entryValue);
            row++;
        }
    }

    /// <summary>
    /// Fills mark keys from 1021, one per _kInitialMark entry [requiredLevel, id] whose level is
    /// reached, in order, stopping at the first entry not yet due. Returns whether any key was
    /// added or changed.
    /// </summary>
    private bool AddMarks(Dictionary<int, long> attrs, int entry, int level)
    {
        if (_data.Row("EmblemConfig", entry) is not { } config || !config.TryGetProperty("_kInitialMark", out var marks) || marks.ValueKind != JsonValueKind.Array) return false;
        var changed = false; var index = 0;
        foreach (var entryValue in marks.EnumerateArray())
        {
            if (index >= 10 || entryValue.ValueKind != JsonValueKind.Array || entryValue.GetArrayLength() < 2 || (long)(GameData.Number(entryValue[0]) ?? 0) > level) break;
            var id = (long)(GameData.Number(entryValue[1]) ?? 0);
            // Already-rolled IDs are preserved; only a missing one is rolled.
            if (id == 0) { var stored = attrs.GetValueOrDefault(1021 + index); id = stored > 0 ? stored : RollMark(); }
            if (!attrs.TryGetValue(1021 + index, out var existing) || existing != id) { attrs[1021 + index] = id; changed = true; }
            index++;
        }
        return changed;
    }

    /// <summary>Rolls a mark ID from the staged mark rows valid for the active season.</summary>
    private long RollMark()
    {
        // Picks uniformly among distinct mark ids that have a positive-stage row valid this
        // season. Returns 0 when none qualify, and that 0 is then stored as the mark.
        var ids = EmblemMarkConfig.All(_data).Where(r => r.MarkStage > 0 && SeasonRowsValid(r.Row)).Select(r => r.EmblemMarkId).Distinct().ToArray();
        return ids.Length == 0 ? 0 : ids[Random.Shared.Next(ids.Length)];
    }

    /// <summary>
    /// The wanted sub-attribute count is the sum of the count columns of _kSubAttributeNum rows
    /// whose level is reached, capped at 20. Existing slots are kept, and only the shortfall is
    /// rolled.
    /// </summary>
    private void AddSubattrs(Dictionary<int, long> attrs, int entry, int level)
    {
        if (_data.Row("EmblemConfig", entry) is not { } config || !config.TryGetProperty("_kSubAttributeNum", out var plan) || plan.ValueKind != JsonValueKind.Array) return;
        var wanted = 0;
        foreach (var entryValue in plan.EnumerateArray())
            if (entryValue.ValueKind == JsonValueKind.Array && entryValue.GetArrayLength() >= 2 && (long)(GameData.Number(entryValue[0]) ?? 0) <= level)
                wanted += (int)(GameData.Number(entryValue[1]) ?? 0);
        var group = GameData.Int(config, "_iSubAttributeGroup");
        if (group == 0) return;
        // Counts the filled slots from the start; usedIds keeps any sub-attribute id from being
        // rolled twice.
        var attempted = Enumerable.Range(0, 20).TakeWhile(i => attrs.ContainsKey(1051 + i) && attrs.ContainsKey(1071 + i)).Count();
        var usedIds = Enumerable.Range(0, attempted).Select(i => _data.Row("EmblemSubAttriGroupConfig", attrs[1051 + i])).Where(r => r.HasValue).Select(r => GameData.Int(r!.Value, "_iSubAttriID")).ToHashSet();
        for (; attempted < Math.Min(20, wanted); attempted++)
        {
            var candidates = _data.Table("EmblemSubAttriGroupConfig").Values.Where(r => GameData.Int(r, "_iGroup") == group
                && GameData.Int(r, "_iWeight") > 0 && !usedIds.Contains(GameData.Int(r, "_iSubAttriID")) && SeasonRowsValid(r)).ToList();
            // Stops early once no weighted candidate remains.
            var total = candidates.Sum(r => GameData.Int(r, "_iWeight")); if (total <= 0) break;
            // Weighted draw: with weights 10, 30 and 60 and a pick of 35, subtracting 10 leaves 25
            // and subtracting 30 goes negative, so the second row is chosen.
            var pick = Random.Shared.NextInt64(total); var selected = candidates[^1];
            foreach (var row in candidates) { pick -= GameData.Int(row, "_iWeight"); if (pick < 0) { selected = row; break; } }
            var id = GameData.Int(selected, "_iID"); var subId = GameData.Int(selected, "_iSubAttriID");
            attrs[1051 + attempted] = id;
            var min = GameData.Int(selected, "_iMin"); var max = GameData.Int(selected, "_iMax");
            // The value is rolled inclusively between _iMin and _iMax.
            attrs[1071 + attempted] = max <= min ? min : Random.Shared.NextInt64(min, max + 1);
            usedIds.Add(subId);
        }
    }

    /// <summary>Mark and sub-attribute rows carry independent rolling seasons. Applies the same validator as Soul Echo items.</summary>
    private bool SeasonRowsValid(JsonElement row)
    {
        // Applies the same season rule as SeasonValid, directly to a config row.
        if (!row.TryGetProperty("_kMultiverseArray", out var seasons) || seasons.ValueKind != JsonValueKind.Array) return true;
        var span = seasons.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray();
        return span.Length == 0 || span.Contains(0) || (span.Length == 2 && span[1] == -1 && _seasons.PlayBook >= span[0]) || span.Contains(_seasons.PlayBook);
    }

    /// <summary>
    /// For a GM command, creates an emblem, levels it to the clamped target, deploys it to the
    /// first free slot if the season allows, and returns a message.
    /// </summary>
    internal async Task<string> GmCreateAsync(GameSession session, int entry, int level)
    {
        if (!IsEmblem(_data, entry)) return $"{entry} is not a Soul Echo.";
        var owned = session.Items.Where(i => i.Entry == entry).Select(i => i.Guid).ToHashSet();
        // The item is added before the lock is taken. The new item is identified as the highest
        // guid of this entry that was not owned before.
        await _character.AddItemAsync(session, entry, 1);
        using var _ = await CharacterService.Lock(session);
        var created = session.Items.Where(i => i.Entry == entry && i.Grid == 0 && !owned.Contains(i.Guid)).MaxBy(i => i.Guid);
        if (created is null) return $"Soul Echo {entry} was not created.";
        var quality = Quality(entry);
        // The target level is clamped between 0 and the highest level configured for the quality.
        var target = Math.Clamp(level, 0, EmblemLvConfig.All(_data).Where(r => r.Quality == quality).Select(r => (int)r.Lv).DefaultIfEmpty().Max());
        var beforeItems = session.Items.Select(i => i.Clone()).ToArray(); var afterItems = beforeItems.Select(i => i.Clone()).ToList();
        var mutable = afterItems.Single(i => i.Guid == created.Guid);
        var attrs = mutable.Attrs is { } existing ? new Dictionary<int, long>(existing) : GenerateAttrs(entry) ?? [];
        var xp = attrs.GetValueOrDefault(TotalExp);
        // TotalExp becomes the sum of _iExp for each level gained and Exp becomes 0, as if exactly
        // that much experience had been fed.
        for (var nextLevel = (int)attrs.GetValueOrDefault(Level) + 1; nextLevel <= target; nextLevel++) { xp += LevelRow(quality, nextLevel) is { } row ? new EmblemLvConfig(row).Exp : 0; AddPrimaryLevel(attrs, entry); }
        attrs[Level] = target; attrs[Exp] = 0; attrs[TotalExp] = xp; AddMarks(attrs, entry, target); AddSubattrs(attrs, entry, target);
        var next = CopyState(session.Emblems);
        // GM creation still follows the same client-side eligibility rule as ordinary deployment.
        var slot = SeasonValid(entry) ? Enumerable.Range(FirstSlot, LastSlot).FirstOrDefault(s => !next.Plans[next.CurrentPlan].Slots.ContainsKey(s)) : 0;
        if (slot != 0) { next.Plans[next.CurrentPlan].Slots[slot] = mutable.Guid; attrs[Source] = 2; attrs[Position] = slot; }
        mutable.Attrs = attrs;
        var previous = session.EmblemPower;
        await CommitEmblemsAsync(session, "emblem-gm-create", next, beforeItems, afterItems, [], new { entry, guid = mutable.Guid, level = target, slot, attrs });
        await ChangedAsync(session, previous, true);
        return $"Soul Echo {_data.ItemName(entry)} ({entry}) level {target}{(slot == 0 ? ", in the bag (no free slot)." : $" in slot {slot}.")}";
    }

    /// <summary>
    /// Returns 161 within three seconds of the last committed switch.
    /// </summary>
    internal int PlanSwitchCooldownError(GameSession session) =>
        DateTime.UtcNow - session.EmblemPlanSwitchUtc < TimeSpan.FromSeconds(3) ? 161 : 0;

    /// <summary>
    /// Rewrites the deploy markers of every emblem to match the state's current plan.
    /// </summary>
    internal void ApplyGenreMarkers(IEnumerable<InvItem> inventory, EmblemState state)
    {
        var plan = state.Plans[state.CurrentPlan];
        foreach (var emblem in inventory.Where(i => IsEmblem(_data, i.Entry)))
        {
            var slot = plan.Slots.FirstOrDefault(s => s.Value == emblem.Guid).Key;
            emblem.Attrs ??= [];
            emblem.Attrs[Source] = slot == 0 ? 0 : 2;
            emblem.Attrs[Position] = slot;
        }
    }

    /// <summary>
    /// Switches the active plan after checking that each target slot is in range, unique, and holds
    /// a season-valid emblem in grid 0.
    /// </summary>
    public async Task SwitchPlanAsync(GameSession session, Romsg.EmbleSwitchPlanReq req)
    {
        if (session.Progress is null || session.Role is null) { await session.SendGameAsync(SwitchPlan, new Romsg.EmbleSwitchPlanResp { Result = 28 }); return; }
        using var gate = await CharacterService.Lock(session);
        var code = Gate(session); var state = session.Emblems;
        if (code == 0 && (req.TargetIndex is < 0 or >= PlanCount || !state.Plans.ContainsKey(req.TargetIndex))) code = 82;
        // A request for the plan already current skips all switching checks and answers with code
        // 0.
        if (code == 0 && req.TargetIndex != state.CurrentPlan)
        {
            var target = state.Plans[req.TargetIndex];
            code = PlanSwitchCooldownError(session);
            if (code == 0 && (target.Slots.Keys.Any(slot => slot is < FirstSlot or > LastSlot) || target.Slots.Values.Distinct().Count() != target.Slots.Count)) code = 3302;
            if (code == 0) foreach (var guid in target.Slots.Values)
                if (session.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0 && IsEmblem(_data, i.Entry)) is not { } item) { code = 3301; break; }
                else if (!SeasonValid(item.Entry)) { code = 3315; break; }
            if (code == 0)
            {
                var next = CopyState(state); next.CurrentPlan = req.TargetIndex;
                var beforeItems = session.Items.Select(i => i.Clone()).ToArray();
                var afterItems = beforeItems.Select(i => i.Clone()).ToList();
                ApplyGenreMarkers(afterItems, next);
                var previous = session.EmblemPower;
                try
                {
                    // The switch time is recorded only in the commit callback, so a failed switch
                    // does not start the cooldown.
                    await CommitEmblemsAsync(session, "emblem-plan-switch", next, beforeItems, afterItems, [], new { from = state.CurrentPlan, to = req.TargetIndex },
                        () => session.EmblemPlanSwitchUtc = DateTime.UtcNow);
                }
                catch (SqliteException ex) { _log.LogWarning(ex, "Soul Echo plan switch rolled back for {Role}", session.Role.Id); code = 82; }
                if (code == 0) await ChangedAsync(session, previous, true);
            }
        }
        // CurrentPlan is read from the session, so the client gets whichever plan is in effect
        // after the attempt.
        await session.SendGameAsync(SwitchPlan, new Romsg.EmbleSwitchPlanResp { Result = code, CurrentPlan = session.Emblems.CurrentPlan });
    }

    public async Task RenamePlanAsync(GameSession session, Romsg.EmblemPlanChangeNameReq req)
    {
        if (session.Progress is null || session.Role is null) { await session.SendGameAsync(RenamePlan, new Romsg.EmblemPlanChangeNameResp { Result = 28 }); return; }
        using var gate = await CharacterService.Lock(session); var code = Gate(session); var name = req.Name.Trim();
        // Length is counted in runes after trimming, so the limit of eight applies to Unicode
        // scalar values rather than UTF-16 chars.
        if (code == 0 && (req.TargetIndex is < 0 or >= PlanCount || !session.Emblems.Plans.ContainsKey(req.TargetIndex) || name.Length == 0 || name.EnumerateRunes().Count() > PlanNameMax || name.Any(char.IsControl))) code = 82;
        if (code == 0)
        {
            var next = CopyState(session.Emblems); next.Plans[req.TargetIndex].Name = name;
            var beforeItems = session.Items.Select(i => i.Clone()).ToArray();
            // Items are passed unchanged, so only the blob and the economy record carry the
            // rename.
            var afterItems = beforeItems.Select(i => i.Clone()).ToArray();
            try { await CommitEmblemsAsync(session, "emblem-plan-rename", next, beforeItems, afterItems, [], new { req.TargetIndex, Name = name }); }
            catch (SqliteException ex) { _log.LogWarning(ex, "Soul Echo plan rename rolled back for {Role}", session.Role.Id); code = 82; }
            // Only the plan sync is sent, because a rename changes no items, stats or power.
            if (code == 0) await SyncAsync(session);
        }
        await session.SendGameAsync(RenamePlan, new Romsg.EmblemPlanChangeNameResp { Result = code });
    }

    /// <summary>Derived Codex Marker stage rows.</summary>
    private static MarkStage[] Stages(GameData data) => data.Derived("EmblemMarkStages", () =>
    {
        // Keeps rows with a positive stage and mark id. Each special effect id in
        // _kSpecialAttribute contributes its _kSpecialEffect rows as ops.
        var result = new List<MarkStage>();
        foreach (var row in data.Table("EmblemMarkConfig").Values)
        {
            if (GameData.Int(row, "_iMarkStage") <= 0) continue;
            var mark = GameData.Int(row, "_iEmblemMarkID");
            if (mark <= 0) continue;
            var ops = new List<long[]>();
            if (row.TryGetProperty("_kSpecialAttribute", out var specials) && specials.ValueKind == JsonValueKind.Array)
                foreach (var value in specials.EnumerateArray())
                    if (data.Row("SpecialEffectConfig", (long)(GameData.Number(value) ?? 0)) is { } special)
                        ops.AddRange(EquipmentAffixes.Rows(special, "_kSpecialEffect"));
            result.Add(new(mark, GameData.Int(row, "_iMarkNum"), GameData.Int(row, "_iSeasonPower"),
                GameData.Pairs(row, "_kBasicAttribute").ToArray(), ops.ToArray()));
        }
        return result.ToArray();
    });

    /// <summary>
    /// Yields every stage row whose mark is worn at least Needed times. Unlike Resonances, all
    /// reached stages of a mark count, not only the highest.
    /// </summary>
    private static IEnumerable<MarkStage> ReachedStages(IEnumerable<InvItem> worn, GameData data)
    {
        var marks = MarkCounts(worn, data);
        if (marks.Count == 0) yield break;
        foreach (var stage in Stages(data)) if (marks.TryGetValue(stage.Mark, out var count) && count >= stage.Needed) yield return stage;
    }

    /// <summary>
    /// Summed into plan power, so reaching stages 1 and 2 of one mark adds both powers.
    /// </summary>
    private static long StagePower(IEnumerable<InvItem> worn, GameData data) => ReachedStages(worn, data).Sum(s => s.Power);

    private static IEnumerable<long[]> ResonanceOps(GameSession session, GameData data)
    {
        foreach (var stage in ReachedStages(Worn(session), data)) foreach (var op in stage.Ops) yield return op;
    }

    /// <summary>
    /// Skills granted by reached stages that fit the character's job line.
    /// </summary>
    internal IEnumerable<int> ResonanceSkills(GameSession session)
    {
        if (session.Progress is null) yield break;
        // A character belongs to every job on its ancestor chain.
        var lines = new HashSet<long>(); long job = session.Progress.Career;
        // Walks parent jobs upward from the career; the set stops at a repeated job, and the count
        // caps the chain at eight.
        while (job > 0 && lines.Count < 8 && lines.Add(job))
            job = _data.Row("JobConfig", job) is { } row ? GameData.Int(row, "_iParentId") : 0;
        // Skill ops are deduplicated by skill id; a skill with _iJob 0 suits any job.
        foreach (var op in ResonanceOps(session, _data).Where(o => o.Length >= 2 && o[0] == OpSkillInUse).DistinctBy(o => o[1]))
            if (_data.Row("SkillConfig", op[1]) is { } skill)
            {
                var requiredJob = GameData.Int(skill, "_iJob");
                if (requiredJob == 0 || lines.Contains(requiredJob)) yield return (int)op[1];
            }
    }

    /// <summary>Basic stage attributes, flat attribute effects, then attributes of resonance skills.</summary>
    private IEnumerable<(long, double)> ResonanceAttributes(GameSession session)
    {
        foreach (var stage in ReachedStages(Worn(session), _data)) foreach (var pair in stage.Basic) yield return pair;
        // Flat ops are three-element rows [1, attribute, value].
        foreach (var op in ResonanceOps(session, _data)) if (op.Length == 3 && op[0] == OpAttr) yield return (op[1], op[2]);
        // Only skills with _iBasicType 0 add their _kAttri pairs.
        foreach (var template in ResonanceSkills(session))
            if (_data.Row("SkillConfig", template) is { } skill && GameData.Int(skill, "_iBasicType") == 0)
                foreach (var pair in GameData.Pairs(skill, "_kAttri")) yield return pair;
    }

    /// <summary>
    /// Applies job conversions from reached stages. For rows [15, career, source, step, target,
    /// per, cap] matching the career, it adds floor(sheet[source] / step) * per, capped at cap, to
    /// raw[target]. With source 2500, step 1000, per 5 and cap 12, the bonus is 10. The sheet is
    /// recomputed from raw only when some bonus applied.
    /// </summary>
    internal static StatSheet ApplyResonanceConversions(GameSession session, Dictionary<int, double> raw, StatSheet sheet, GameData data)
    {
        if (session.Progress is null) return sheet;
        var changed = false;
        foreach (var op in ResonanceOps(session, data)) if (op.Length == 7 && op[0] == OpAttrForJob && op[1] == session.Progress.Career)
        {
            var step = op[3]; var bonus = step <= 0 ? 0 : Math.Min(Math.Floor((double)sheet[(int)op[2]] / step) * op[5], op[6]);
            if (bonus != 0) { raw[(int)op[4]] = raw.GetValueOrDefault((int)op[4]) + bonus; changed = true; }
        }
        return changed ? StatCalculator.Compute(raw, data) : sheet;
    }
}
