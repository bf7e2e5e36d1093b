/*
 * Runs per-role season talents. Stored state is loaded into the session and seeded so every plan
 * holds every configured node. BuildUnlocks then rebuilds it, deciding from quests, open
 * functions, the season play book and the total talent level which trees and nodes are unlocked.
 * Requests to upgrade a node, pick a profession, switch plan or rename a plan run under
 * CharacterService.Lock: they change a clone, store it as the role's season_talent blob, install
 * it in the session through the commit callback, push it with TalentSync and answer with a result
 * code. ActiveEffects turns leveled nodes into effect rows that feed stat attributes and, through
 * RefreshEffectsAsync, skill modifiers, proc buffs and buff attributes.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using Romsg;
using System.Collections.Concurrent;
using System.Text.Json;

namespace LansaNix.Server.Game;

public sealed class SeasonTalentService {
    /// <summary>
    /// Message ids: TalentSync carries the whole talent state to the client. Upgrade, SetPlan and
    /// RenamePlan are response ids, and profession selection also answers with Upgrade.
    /// </summary>
    public const uint TalentSync = 5050;
    public const uint Upgrade = 83550;
    public const uint SetPlan = 83552;
    public const uint RenamePlan = 83553;
    const long TalentFunction = 1003, ParentFunction = 10;
    const long TalentTask = 10_103_160, ParentTask = 10_101_170;
    /// <summary>
    /// Every role has PlanCount plans, indexed 0 to 4. Plan names are limited to NameMaxRunes
    /// Unicode scalar values, and a plan switch is refused within SwitchCooldownSeconds of the last
    /// one. Nodes of type PvpNodeType are the battle oath: their level lives in BattleOathLevel and
    /// is shared by all plans.
    /// </summary>
    const int PlanCount = 5, NameMaxRunes = 8, SwitchCooldownSeconds = 3, PvpNodeType = 4;
    const long OathNode = 10_100_000;
    /// <summary>
    /// Leading numbers of special-effect tokens. SpecialAttributes matches them to yield
    /// attributes, and SkillEffects matches them to build modifiers, procs and buff attributes.
    /// </summary>
    const long AttrOp = 1, BuffOp = 2, BuffDictRefOp = 12, WeaponAttrOp = 16, SkillLevelAttrOp = 19, PendantAttrOp = 20, SkillParameterOp = 21, WeaponSkillAttrOp = 22;
    /// <summary>
    /// Node types of the profession choice: a choice gate (type 5) leads to branches (type 6),
    /// which may lead to options (type 7).
    /// </summary>
    const int ChoiceNodeType = 5, ProfessionBranchType = 6, ProfessionOptionType = 7;
    readonly GameData data;
    readonly CharacterService character;
    readonly FunctionService functions;
    readonly SeasonService seasons;
    readonly RoleStore roles;
    readonly ILogger<SeasonTalentService> log;
    /// <summary>
    /// Built lazily from configuration by Trees() and Nodes(). _nodeIds is filled by Nodes() and
    /// holds the ids of all nodes with a positive id.
    /// </summary>
    TalentTree[]? _trees; TalentNode[]? _nodes; HashSet<long>? _nodeIds;
    /// <summary>
    /// Maps a node and its tree to the rows that list it in _kAfterids, each paired with that
    /// predecessor's _iMaxLevel. Built by Nodes().
    /// </summary>
    Dictionary<(long Node, long Tree), (long Node, long MinLevel)[]>? _parents;
    /// <summary>
    /// Effect rows keyed by level group, level and career. Misses are cached as null, so each
    /// combination scans the effect table once.
    /// </summary>
    readonly ConcurrentDictionary<(long Group, long Level, int Career), JsonElement?> _effects = new();

    /// <summary>
    /// Handlers awaited one after another by RefreshEffectsAsync when the skill modifier list
    /// changes.
    /// </summary>
    public List<Func<GameSession, Task>> EffectsChanged { get; } = [];

    public SeasonTalentService(GameData data, CharacterService character, FunctionService functions, SeasonService seasons, RoleStore roles, ILogger<SeasonTalentService> log) {
        this.data = data;
        this.character = character;
        this.functions = functions;
        this.seasons = seasons;
        this.roles = roles;
        this.log = log;
        // Hands Attributes to CharacterService as its source of talent stat attributes.
        character.TalentAttributes = Attributes;
    }

    public void Load(GameSession session) {
        // A role with no stored blob starts with an empty state. The switch time and effect lists
        // are reset, and Seed fills in missing plans and nodes before anything reads them.
        session.SeasonTalent = roles.LoadSeasonTalent(session.Role.Id) is { } stored ? DBSeasonTalent.Parser.ParseFrom(stored) : new();
        session.TalentEffectsEnabled = false;
        session.TalentPlanSwitchUtc = default;
        session.TalentSkillModifiers = [];
        session.TalentProcBuffs = [];
        session.TalentBuffAttributes = [];
        Seed(session.SeasonTalent);
    }

    /// <summary>
    /// Recomputes unlocks against current progress and pushes the state. Stats are recomputed only
    /// when something feeding them changed, while effects are refreshed every time.
    /// </summary>
    public async Task SyncAsync(GameSession session) {
        if (session.SeasonTalent == null) return;
        if (!HasTalentGraph()) return;
        var before = session.TalentEffectsEnabled;
        // Copies are taken before BuildUnlocks, because it rewrites these same maps in place.
        var oldTrees = session.SeasonTalent.UnlockedTrees.ToDictionary(kv => kv.Key, kv => kv.Value);
        var oldNodes = session.SeasonTalent.UnlockedNode.ToDictionary(kv => kv.Key, kv => kv.Value);
        session.TalentEffectsEnabled = Available(session);
        BuildUnlocks(session);
        await CharacterService.SyncAsync(session, TalentSync, session.SeasonTalent, session.SeasonTalent.Clone, null);
        // Stats are refreshed when the enabled flag flips, or, while enabled, when any tree or
        // node unlock changed; for example, enabled stays true and one node goes from false to
        // true. While effects stay disabled, changed maps trigger nothing.
        if (before != session.TalentEffectsEnabled || session.TalentEffectsEnabled && (!Same(oldTrees, session.SeasonTalent.UnlockedTrees) || !Same(oldNodes, session.SeasonTalent.UnlockedNode)))
            await character.RefreshStatsAsync(session);
        await RefreshEffectsAsync(session);
    }

    /// <summary>
    /// True only when both maps have the same keys with the same values. Equal counts plus a
    /// successful lookup of every old key covers both directions.
    /// </summary>
    static bool Same(IReadOnlyDictionary<long, bool> old, IDictionary<long, bool> now)
        => old.Count == now.Count && old.All(kv => now.TryGetValue(kv.Key, out var value) && value == kv.Value);

    /// <summary>
    /// Talents count only when role, progress and tasks are loaded, a talent graph exists, both
    /// quests are delivered, both functions are open and at least one tree matches the current play
    /// book.
    /// </summary>
    bool Available(GameSession s)
        => s is { Role: not null, Progress: not null, Tasks: not null } && HasTalentGraph() && TaskService.IsDelivered(s, ParentTask) && TaskService.IsDelivered(s, TalentTask)
            && functions.IsOpen(s, ParentFunction) && functions.IsOpen(s, TalentFunction)
            && Trees().Any(Applies);
    /// <summary>
    /// Moves the given state to plan index. It returns 0 with nothing changed when index is already
    /// current (unless replaceCurrent is set), 28 when talents are unavailable, 82 for an index
    /// outside 0..4 or absent from Plan, and 161 inside the switch cooldown. Unlike SetPlanAsync,
    /// it records no switch time.
    /// </summary>
    internal int ValidateGenrePlan(GameSession session, DBSeasonTalent state, int index, bool replaceCurrent = false) {
        if (index == state.CurPlanId && !replaceCurrent) return 0;
        if (!Available(session)) return 28;
        if (index is < 0 or >= PlanCount || !state.Plan.ContainsKey(index)) return 82;
        if (index != state.CurPlanId && DateTime.UtcNow - session.TalentPlanSwitchUtc < TimeSpan.FromSeconds(SwitchCooldownSeconds)) return 161;
        state.CurPlanId = index;
        BuildUnlocks(session, state);
        return 0;
    }
    /// <summary>
    /// Pushes the session's current state and refreshes effects without recomputing stats.
    /// </summary>
    internal async Task SyncGenrePlanAsync(GameSession session) {
        await CharacterService.SyncAsync(session, TalentSync, session.SeasonTalent, session.SeasonTalent.Clone, null);
        await RefreshEffectsAsync(session);
    }
    /// <summary>
    /// A graph exists when some tree has a positive id and at least one node with a positive id was
    /// read.
    /// </summary>
    bool HasTalentGraph() => Trees().Any(tree => tree.Id > 0) && Nodes().Count > 0;
    /// <summary>
    /// Row form of the play book check, used by TreeEligible on raw tree rows. A row applies when
    /// its _kMultiverseArray contains the current PlayBook.
    /// </summary>
    bool Applies(JsonElement row) => row.TryGetProperty("_kMultiverseArray", out var values) && values.ValueKind == JsonValueKind.Array
        && values.EnumerateArray().Any(v => GameData.Number(v) == seasons.PlayBook);
    bool Applies(TalentTree tree) => tree.Books.Any(book => book == seasons.PlayBook);

    /// <summary>
    /// Normalises a state in place. An out-of-range current plan becomes 0, every index 0..4 gets a
    /// plan, and every plan gets an entry for every node, so later code can index
    /// Plan[CurPlanId].TalentNodes[id] directly. Existing entries are kept.
    /// </summary>
    void Seed(DBSeasonTalent state) {
        var active = (long)state.CurPlanId;
        if (active is < 0 or >= PlanCount) state.CurPlanId = 0;
        for (var i = 0; i < PlanCount; i++) {
            if (!state.Plan.TryGetValue(i, out var plan)) state.Plan[i] = plan = new();
            foreach (var node in Nodes())
                if (!plan.TalentNodes.ContainsKey(node.Id)) plan.TalentNodes[node.Id] = new DBSeasonTalentNode { TalentId = node.Id };
        }
    }

    /// <summary>
    /// Recomputes unlocked trees, unlocked nodes, the oath cap and the top-level node list for
    /// candidate, or for the session's own state when none is given. It always sets the session's
    /// TalentEffectsEnabled, even for a candidate. Unlocks depend on the active plan's total level,
    /// so callers change levels on a clone first and rebuild afterwards.
    /// </summary>
    void BuildUnlocks(GameSession s, DBSeasonTalent? candidate = null) {
        var state = candidate ?? s.SeasonTalent!;
        s.TalentEffectsEnabled = Available(s);
        Seed(state);
        var active = state.Plan[state.CurPlanId];
        // Total over the active plan; for example, nodes at levels 2 and 3 plus oath level 4 give
        // 9. It gates trees and nodes by their NeedLevel.
        var total = TalentLevel(state, active);
        state.UnlockedTrees.Clear();
        long? oathLimit = null;
        foreach (var tree in Trees()) {
            if (tree.Id <= 0) continue;
            // A tree opens only while effects are enabled, it matches the play book, its condition
            // passes and the total reaches NeedLevel.
            var open = s.TalentEffectsEnabled && Applies(tree) && functions.ConditionMet(s, tree.Condition) && total >= tree.NeedLevel;
            state.UnlockedTrees[tree.Id] = open;
            // The oath cap is the largest PvpLimit among open trees; open trees with 3 and 5 give
            // 5. With no open tree it becomes 0, which keeps oath nodes locked.
            if (open) oathLimit = Math.Max(oathLimit ?? long.MinValue, tree.PvpLimit);
        }
        state.BattleOathMaxLevel = oathLimit ?? 0;
        var nodes = Nodes();
        var plans = state.Plan.Values.ToArray();
        foreach (var node in nodes) {
            var id = node.Id;
            var tree = node.Tree;
            var oath = node.Type == PvpNodeType;
            // An oath node needs only its tree open and a positive cap. Other nodes also need the
            // total to reach their NeedLevel and must either be a start point or have a
            // predecessor at its max level in the active plan.
            var activated = state.UnlockedTrees.GetValueOrDefault(tree)
                && (oath ? state.BattleOathMaxLevel > 0 : total >= node.NeedLevel && (node.Start || ParentMaxed(active, id, tree)));
            state.UnlockedNode[id] = activated;
            long level = 0;
            if (oath) level = state.BattleOathLevel;
            else foreach (var plan in plans) if (plan.TalentNodes.TryGetValue(id, out var stored) && stored.CurrentLevel > level) level = stored.CurrentLevel;
            if (state.TalentNodes.TryGetValue(id, out var current)) {
                current.TalentId = id;
                current.CurrentLevel = level;
                current.IsActivated = activated;
            } else state.TalentNodes[id] = new DBSeasonTalentNode { TalentId = id, CurrentLevel = level, IsActivated = activated };
            foreach (var plan in plans) {
                plan.TalentNodes[id].IsActivated = activated;
                if (oath) plan.TalentNodes[id].CurrentLevel = state.BattleOathLevel;
            }
        }
        // Every current node id was just written to UnlockedNode, so equal counts mean there are
        // no leftover ids. Otherwise, ids no longer in configuration are removed, and TalentNodes
        // gets the same treatment.
        if (state.UnlockedNode.Count != _nodeIds.Count) foreach (var id in state.UnlockedNode.Keys.Where(k => !_nodeIds.Contains(k)).ToArray()) state.UnlockedNode.Remove(id);
        if (state.TalentNodes.Count != _nodeIds.Count) foreach (var id in state.TalentNodes.Keys.Where(k => !_nodeIds.Contains(k)).ToArray()) state.TalentNodes.Remove(id);
    }
    /// <summary>
    /// Tree rows become records once. Rows without a _kMultiverseArray get an empty book list and
    /// so never apply.
    /// </summary>
    IReadOnlyList<TalentTree> Trees() => _trees ??= data.Table("SeasonTalentTreeConfig").Values.Select(row => new TalentTree(
        GameData.Int(row, "_iId"),
        row.TryGetProperty("_kMultiverseArray", out var values) && values.ValueKind == JsonValueKind.Array ? values.EnumerateArray().Select(GameData.Number).ToArray() : [],
        GameData.Int(row, "_iTreeCondition"), GameData.Int(row, "_iNeedLevel"), GameData.Int(row, "_iUpPvPLvLimit"))).ToArray();
    /// <summary>
    /// Reads node rows once. The _kAfterids pass inverts successor lists into _parents before the
    /// node list is cached, so _parents and _nodeIds exist whenever Nodes() has returned.
    /// </summary>
    IReadOnlyList<TalentNode> Nodes() {
        if (_nodes != null) return _nodes;
        var rows = data.Table("SeasonTalentConfig").Values.ToArray();
        var parentLists = new Dictionary<(long Node, long Tree), List<(long Node, long MinLevel)>>();
        foreach (var row in rows) {
            if (!row.TryGetProperty("_kAfterids", out var after) || after.ValueKind != JsonValueKind.Array) continue;
            var tree = GameData.Int(row, "_iTalentTreeID");
            var id = GameData.Int(row, "_iId"); var minimum = GameData.Int(row, "_iMaxLevel");
            foreach (var parentValue in after.EnumerateArray()) {
                if (GameData.Number(parentValue) is not { } parent) continue;
                // The key is the listed successor, and the value names this row and its max level.
                // For example, row 101 with max 3 and after ids [102] adds (101, 3) under (102,
                // tree).
                var key = ((long)parent, tree);
                if (!parentLists.TryGetValue(key, out var list)) parentLists[key] = list = [];
                list.Add((id, minimum));
            }
        }
        _parents = parentLists.ToDictionary(kv => kv.Key, kv => kv.Value.ToArray());
        // Nodes with a non-positive id are dropped from the list and from _nodeIds, though their
        // successor links above are kept.
        var nodes = rows.Select(r => new TalentNode(GameData.Int(r, "_iId"), GameData.Int(r, "_iTalentTreeID"), GameData.Int(r, "_iType"), GameData.Int(r, "_iNeedLevel"), GameData.Int(r, "_iIsStartPoint") == 1)).Where(n => n.Id > 0).ToArray();
        var ids = new HashSet<long>(); foreach (var id in nodes.Select(n => n.Id)) ids.Add(id); _nodeIds = ids;
        return _nodes = nodes;
    }
    /// <summary>
    /// True when any predecessor of nodeId in the same tree, with a positive max level, has reached
    /// that max in the active plan. With the example above, node 102 opens once 101 is at level 3.
    /// A node without predecessors never opens this way.
    /// </summary>
    bool ParentMaxed(SeasonTalentPlan active, long nodeId, long tree) {
        // Ensures _parents is built.
        Nodes();
        if (_parents.TryGetValue((nodeId, tree), out var parents)) foreach (var (parent, minimum) in parents) if (minimum > 0 && active.TalentNodes.TryGetValue(parent, out var stored) && stored.CurrentLevel >= minimum) return true;
        return false;
    }
    /// <summary>
    /// Sums the plan's node levels, skipping ids without a config row and choice gates (type 5).
    /// Oath-type nodes count the shared BattleOathLevel, and negative levels count as 0.
    /// </summary>
    long TalentLevel(DBSeasonTalent state, SeasonTalentPlan plan) => plan.TalentNodes.Sum(kv => {
        if (data.Row("SeasonTalentConfig", kv.Key) is not { } row || GameData.Int(row, "_iType") == 5) return 0L;
        return Math.Max(0, GameData.Int(row, "_iType") == PvpNodeType ? state.BattleOathLevel : kv.Value.CurrentLevel);
    });
    /// <summary>
    /// The static lambda receives this service as state rather than capturing it.
    /// </summary>
    JsonElement? Effect(long group, long level, int career) => _effects.GetOrAdd((group, level, career), static (key, self) => self.FindEffect(key.Group, key.Level, key.Career), this);
    /// <summary>
    /// Among rows with this group and level, a row listing the career wins at once. Otherwise the
    /// last row with no job list, an empty list or a list containing 0 is returned, or null if
    /// none. For rows [], [0], [3]: career 3 gets the [3] row and career 5 gets the [0] row.
    /// </summary>
    JsonElement? FindEffect(long group, long level, int career) {
        JsonElement? fallback = null;
        foreach (var row in data.Table("SeasonTalentEffectConfig").Values) {
            if (GameData.Int(row, "_iGroup") != group || GameData.Int(row, "_iLevel") != level) continue;
            if (!row.TryGetProperty("_iJobId", out var jobs) || jobs.ValueKind != JsonValueKind.Array || jobs.GetArrayLength() == 0) { fallback = row; continue; }
            if (jobs.EnumerateArray().Any(j => GameData.Number(j) == career)) return row;
            if (jobs.EnumerateArray().Any(j => GameData.Number(j) == 0)) fallback = row;
        }
        return fallback;
    }
    static bool HasEntries(JsonElement row, string key) => row.TryGetProperty(key, out var value) && value.ValueKind == JsonValueKind.Array && value.GetArrayLength() > 0;
    /// <summary>
    /// Supported effects have attributes and costs but no special effects, profession ids or skill
    /// points. UpgradeLocked refuses other levels, and Attributes reads _kAttrs only from supported
    /// rows.
    /// </summary>
    static bool Supported(JsonElement row) => HasEntries(row, "_kAttrs") && HasEntries(row, "_kCosts") && !HasEntries(row, "_kSpecialEffectList")
        && !HasEntries(row, "_kProfessionID") && GameData.Int(row, "_iSkillPoint") == 0 && GameData.Int(row, "_kSkillPointCosts") == 0;
    /// <summary>
    /// Parses _kCosts into (item, count) pairs, and one bad pair voids the whole list. An item must
    /// be a positive int present in ItemConfig, and a count must be a positive whole number, so
    /// (1001, 2.5) gives null. An empty list is also null, which makes the level impossible to buy.
    /// </summary>
    List<(int Item, long Count)>? Costs(JsonElement effect) {
        var costs = new List<(int Item, long Count)>();
        foreach (var (itemValue, countValue) in GameData.Pairs(effect, "_kCosts")) {
            if (itemValue <= 0 || itemValue > int.MaxValue || countValue <= 0 || Math.Truncate(countValue) != countValue
                    || countValue > long.MaxValue || data.Row("ItemConfig", itemValue) is null) return null;
            costs.Add(((int)itemValue, (long)countValue));
        }
        return costs.Count > 0 ? costs : null;
    }
    /// <summary>
    /// Branches and options (types 6 and 7) go to SelectProfessionAsync, which takes its own lock
    /// and sends its own response. Other nodes are validated and charged under the session lock,
    /// and the response is sent after the lock is released.
    /// </summary>
    public async Task UpgradeAsync(GameSession s, SeasonTalentUpgradeReq req) {
        if (data.Row("SeasonTalentConfig", req.TalentId) is { } config) {
            var configuredType = GameData.Int(config, "_iType");
            if (configuredType is 6 or 7) { await SelectProfessionAsync(s, req); return; }
        }
        DBSeasonTalent next;
        var result = 0;
        using (await CharacterService.Lock(s)) {
            result = UpgradeLocked(s, req.TalentId, out var cost, out var node, out var oath);
            if (result == 0) {
                next = s.SeasonTalent!.Clone();
                // The increment goes onto a clone, so a failed or short charge leaves the
                // session's state untouched. The oath level is shared, while other levels belong
                // to the current plan.
                if (oath) next.BattleOathLevel++;
                else next.Plan[next.CurPlanId].TalentNodes[node].CurrentLevel++;
                // Rebuilding on the clone makes the saved blob carry the unlocks that follow from
                // the new level.
                BuildUnlocks(s, next);
                List<InvItem>? paid = null;
                try {
                    var level = oath ? next.BattleOathLevel : next.Plan[next.CurPlanId].TalentNodes[node].CurrentLevel;
                    var economy = character.ProgressionEconomy(s, "cd13c/season-talent-upgrade", cost, [], new { node, oath, level, next.CurPlanId }, null);
                    // The cost is charged in the same transaction that stores the new blob and the
                    // economy record. The session receives the clone only through the callback
                    // passed here.
                    paid = await character.ExchangeLockedAsync(s, cost, [], null, false, false, tx => {
                        tx.RoleBlob(s.Role!.Id, "season_talent", next.ToByteArray());
                        tx.WithEconomy(economy);
                    }, 0, null, default, null, null, null, 0, 0, () => s.SeasonTalent = next, true, null, null, null, null, null);
                } catch (Exception ex) when (ex is Microsoft.Data.Sqlite.SqliteException or PersistenceException or InvalidOperationException) {
                    log.LogError(ex, "Talent purchase {Node} for role {Role} rolled back", node, s.Role!.Id);
                    result = 24;
                }
                // A null result from the exchange without an exception is reported as the specific
                // item shortage.
                if (result == 0 && paid == null) result = character.ShortageOf(s, cost);
                // Client updates, stats and effects follow only when the charge went through.
                if (paid != null) {
                    await character.ItemsChangedAsync(s, false);
                    await CharacterService.SyncAsync(s, TalentSync, next.Clone(), null);
                    await character.RefreshStatsAsync(s); await RefreshEffectsAsync(s);
                }
            }
        }
        log.LogInformation("{Name} talent {Node}: {Result}", s.Role?.Name, req.TalentId, result);
        await s.SendGameAsync(Upgrade, new SeasonTalentUpgradeResp { Result = result, TalentId = req.TalentId });
    }
    /// <summary>
    /// Validates one level-up of node id without changing levels. It returns 28 when unavailable,
    /// 6258 for an unknown node, 6265 when locked, 319 at or past the max, and 28 when the next
    /// level lacks a supported effect or a valid cost. It still returns a shortage code when the
    /// role cannot pay.
    /// </summary>
    int UpgradeLocked(GameSession s, long id, out List<(int Item, long Count)>? cost, out long node, out bool oath) {
        cost = null; node = id; oath = false;
        if (s.SeasonTalent == null || s.Progress == null || !Available(s)) return 28;
        if (data.Row("SeasonTalentConfig", id) is not { } config) return 6258;
        // Rebuilds the session's own unlocks first, so the locked check reflects current progress.
        BuildUnlocks(s);
        var state = s.SeasonTalent;
        if (!state.UnlockedNode.GetValueOrDefault(id)) return 6265;
        oath = GameData.Int(config, "_iType") == PvpNodeType;
        var current = oath ? state.BattleOathLevel : state.Plan[state.CurPlanId].TalentNodes[id].CurrentLevel;
        // The oath max comes from the open trees, and other nodes use _iMaxLevel; a node at 3 with
        // max 3 returns 319.
        var maximum = oath ? state.BattleOathMaxLevel : GameData.Int(config, "_iMaxLevel");
        if (maximum <= 0 || current >= maximum) return 319;
        var group = GameData.Int(config, "_iLevelGroupId");
        // The price comes from the effect row for the level being bought, current + 1, for the
        // role's career.
        if (group <= 0 || Effect(group, current + 1, s.Progress.Career) is not { } effect || !Supported(effect)) return 28;
        cost = Costs(effect);
        if (cost == null) return 28;
        // A level can repeat an item requirement. Ownership must summarize the
        // complete charge instead of only proving that each repetition exists.
        if (!cost.GroupBy(c => c.Item).Any(g => character.CountOf(s, g.Key) < g.Sum(c => c.Count))) return 0;
        // Reached only when some item's summed need exceeds what is owned; for example, entries
        // (501, 3) and (501, 4) against 5 owned need 7.
        return character.ShortageOf(s, cost);
    }
    /// <summary>
    /// Switches the current plan. It returns 28 when unavailable, 82 for an id outside 0..4, and
    /// 161 within three seconds of the last successful switch, even when the requested plan is
    /// already current.
    /// </summary>
    public async Task SetPlanAsync(GameSession s, SeasonTalentSetCurPlanReq req) {
        DBSeasonTalent next;
        var result = 0;
        using (await CharacterService.Lock(s)) {
            result = Available(s) && s.SeasonTalent != null
                ? req.PlanId is < 0 or >= PlanCount ? 82
                    : DateTime.UtcNow - s.TalentPlanSwitchUtc < TimeSpan.FromSeconds(SwitchCooldownSeconds) ? 161 : 0
                : 28;
            if (result == 0) {
                next = s.SeasonTalent!.Clone();
                next.CurPlanId = req.PlanId;
                // Unlocks depend on which plan is active, so they are rebuilt on the clone before
                // saving.
                BuildUnlocks(s, next);
                try {
                    var tx = roles.NewTransaction();
                    tx.RoleBlob(s.Role!.Id, "season_talent", next.ToByteArray());
                    // The session takes the new state and the cooldown start only in the commit
                    // callback, so a failed commit changes neither.
                    await roles.CommitAsync(tx, "season-talent/set-plan", _ => {
                        s.SeasonTalent = next;
                        s.TalentPlanSwitchUtc = DateTime.UtcNow;
                    });
                    await CharacterService.SyncAsync(s, TalentSync, next.Clone(), null); await character.RefreshStatsAsync(s);
                    await RefreshEffectsAsync(s);
                } catch (Exception ex) when (ex is Microsoft.Data.Sqlite.SqliteException or PersistenceException or InvalidOperationException) {
                    log.LogError(ex, "Talent plan switch for role {Role} failed", s.Role!.Id); result = 24;
                }
            }
        }
        await s.SendGameAsync(SetPlan, new SeasonTalentSetCurPlanResp { Result = result, Req = req });
    }
    /// <summary>
    /// Renames a plan without touching levels or unlocks, so no stats or effects are refreshed.
    /// </summary>
    public async Task RenameAsync(GameSession s, SeasonTalentSetPlanNameReq req) {
        DBSeasonTalent next;
        var result = 0;
        using (await CharacterService.Lock(s)) {
            // The name is trimmed before validation and is stored trimmed.
            var safe = req.PlanName.Trim();
            result = Available(s) && s.SeasonTalent != null
                ? req.PlanId is >= 0 and < PlanCount && safe.Length > 0
                    && safe.EnumerateRunes().Count() <= NameMaxRunes && !safe.Any(char.IsControl) ? 0 : 82
                : 28;
            if (result == 0) {
                next = s.SeasonTalent!.Clone(); next.Plan[req.PlanId].PlanName = safe;
                try {
                    var tx = roles.NewTransaction(); tx.RoleBlob(s.Role!.Id, "season_talent", next.ToByteArray());
                    await roles.CommitAsync(tx, "season-talent/rename", _ => s.SeasonTalent = next);
                    await CharacterService.SyncAsync(s, TalentSync, next.Clone(), null);
                } catch (Exception ex) when (ex is Microsoft.Data.Sqlite.SqliteException or PersistenceException or InvalidOperationException) {
                    log.LogError(ex, "Talent plan rename for role {Role} failed", s.Role!.Id); result = 24;
                }
            }
        }
        await s.SendGameAsync(RenamePlan, new SeasonTalentSetPlanNameResp { Result = result, Req = req });
    }

    /// <summary>
    /// Yields (op, value) pairs from each active effect's _kAttrs when the row is supported, plus
    /// the attributes its special effects grant.
    /// </summary>
    public IEnumerable<(long Op, double Value)> Attributes(GameSession s) {
        foreach (var effect in ActiveEffects(s)) {
            if (Supported(effect)) foreach (var pair in GameData.Pairs(effect, "_kAttrs")) yield return pair;
            foreach (var attribute in SpecialAttributes(s, effect)) yield return attribute;
        }
    }
    /// <summary>
    /// Yields the effect row of each leveled node in the current plan whose tree and node
    /// conditions hold now. Eligibility is recomputed from configuration rather than read from
    /// stored unlock flags. The oath node's per-plan entry is skipped and handled after the loop
    /// from BattleOathLevel.
    /// </summary>
    IEnumerable<JsonElement> ActiveEffects(GameSession s) {
        if (!Available(s) || s.SeasonTalent is not { } state || s.Progress is not { } progress
                || !state.Plan.TryGetValue(state.CurPlanId, out var plan)) yield break;
        var total = TalentLevel(state, plan);
        foreach (var (node, progressValue) in plan.TalentNodes) {
            if (node == OathNode || progressValue.CurrentLevel <= 0
                    || data.Row("SeasonTalentConfig", node) is not { } config
                    || !TreeEligible(s, GameData.Int(config, "_iTalentTreeID"), total)
                    || total < GameData.Int(config, "_iNeedLevel")
                    || GameData.Int(config, "_iIsStartPoint") != 1 && !ParentMaxed(plan, node, GameData.Int(config, "_iTalentTreeID"))
                    || Effect(GameData.Int(config, "_iLevelGroupId"), progressValue.CurrentLevel, progress.Career) is not { } active) continue;
            yield return active;
        }
        // The oath effect uses the shared oath level and needs only a positive level and an
        // eligible tree.
        if (state.BattleOathLevel > 0 && data.Row("SeasonTalentConfig", OathNode) is { } oath && TreeEligible(s, GameData.Int(oath, "_iTalentTreeID"), total)
                && Effect(GameData.Int(oath, "_iLevelGroupId"), state.BattleOathLevel, progress.Career) is { } oathLevel)
            yield return oathLevel;
    }
    /// <summary>
    /// Checks a raw tree row the same way BuildUnlocks does, minus the enabled flag, which
    /// ActiveEffects covers by requiring Available.
    /// </summary>
    bool TreeEligible(GameSession s, long treeId, long total) => data.Row("SeasonTalentTreeConfig", treeId) is { } tree && Applies(tree)
        && functions.ConditionMet(s, GameData.Int(tree, "_iTreeCondition")) && total >= GameData.Int(tree, "_iNeedLevel");
    /// <summary>
    /// Reads a tuple as (by-category flag, group, type, operation, value, index). The flag must be
    /// 0 or 1 and the group positive, and NaN fails both tests. For example, [1, 300, 2, 1, 0.05,
    /// 0] gives group 300, type 2, operation 1, value 0.05, index 0 and ByCategory true.
    /// </summary>
    static BuffAttribute? ParseBuffAttribute(IReadOnlyList<double> t)
        => t.Count < 6 || t[0] is not (0 or 1) || !(t[1] > 0) ? null : new((long)t[1], (int)t[2], (int)t[3], t[4], (int)t[5], t[0] == 1);
    /// <summary>
    /// Subtype of the remould config on the pendant slot. It is 0 when there is no slot, no
    /// positive config id or no table row.
    /// </summary>
    long PendantSubType(GameSession s) => s.CareerSpecial?.PendantSlot is { CartRemouldCfg: > 0 } slot
        && CartRemouldTable.Get(data, slot.CartRemouldCfg) is { } config ? config.SubType : 0;
    /// <summary>
    /// Attribute tuples from a buff's BuffAttributeList. Non-array entries are skipped and
    /// non-numeric elements become NaN, so a NaN flag, group or value drops the tuple.
    /// </summary>
    IEnumerable<BuffAttribute> BuffAttributes(long buff) {
        if (BuffConfig.Get(data, buff)?.BuffAttributeList is not { ValueKind: JsonValueKind.Array } list) yield break;
        foreach (var value in list.EnumerateArray()) {
            if (value.ValueKind != JsonValueKind.Array) continue;
            var t = new List<double>(); t.AddRange(value.EnumerateArray().Select(v => GameData.Number(v) ?? double.NaN));
            if (ParseBuffAttribute(t) is { } attribute && !double.IsNaN(attribute.Value)) yield return attribute;
        }
    }
    /// <summary>
    /// Uses the description values of the buff named second in OtherDesc when IsOtherDesc is 1,
    /// OtherDesc has exactly two entries and that buff exists. Otherwise it uses the special
    /// effect's own values.
    /// </summary>
    string[] DescriptionValues(SpecialEffectConfig special) => special.IsOtherDesc == 1 && special.OtherDesc is [_, var buff] && BuffConfig.Get(data, buff) is { } config ? config.DescData : special.DescData;
    /// <summary>
    /// Within one special effect, conditional tokens are deduplicated by mode, operation, value
    /// and, for pendant and weapon-skill tokens, the subtype or seed, so tokens that differ only in
    /// group or minimum count once. once.Add is the last test, so a token whose condition fails
    /// does not use up its key.
    /// </summary>
    IEnumerable<(long Op, double Value)> SpecialAttributes(GameSession s, JsonElement effect) {
        var season = new SeasonTalentEffectConfig(effect);
        foreach (var specialId in season.SpecialEffectList) {
            if (SpecialEffectConfig.Get(data, specialId) is not { } special) continue;
            var once = new HashSet<(long Mode, long LeftGroup, long LeftValue, long Seed)>();
            foreach (var token in special.SpecialEffect) {
                switch (token) {
                    // Plain attribute tokens are unconditional and are not deduplicated.
                    case [AttrOp, var op, var value]: yield return (op, value); break;
                    case [WeaponAttrOp, var group, var op, var value] when SkillParameterRules.Wields(s, data, group) && once.Add((WeaponAttrOp, op, value, 0)):
                        yield return (op, value); break;
                    case [SkillLevelAttrOp, var group, var minimum, var op, var value] when LearnedLevel(s, group) >= minimum && once.Add((SkillLevelAttrOp, op, value, 0)):
                        yield return (op, value); break;
                    case [PendantAttrOp, var required, var op, var value] when required > 0 && PendantSubType(s) == required && once.Add((PendantAttrOp, op, value, required)):
                        yield return (op, value); break;
                    // Scaled by the learned level of skill group seed: value 0.5 at level 4 yields
                    // 2, and an unlearned seed yields 0.
                    case [WeaponSkillAttrOp, var group, var op, var value, var seed] when SkillParameterRules.Wields(s, data, group) && once.Add((WeaponSkillAttrOp, op, value, seed)):
                        yield return (op, value * LearnedLevel(s, seed)); break;
                    // For a while-active proc whose sibling SkillParameterRules.HasBuffGroup
                    // accepts, this yields the attribute changes of the buff named first in this
                    // buff's LogicData.
                    case [BuffOp, var buff] when TalentProcs.WhileActive.TryGetValue(buff, out var sibling) && SkillParameterRules.HasBuffGroup(s, data, sibling)
                            && BuffConfig.Get(data, buff)?.LogicData is [var trigger, ..] && BuffConfig.Get(data, trigger) is { } reaction:
                        foreach (var value in reaction.ChangeAttri) if (value is [var op, var amount]) yield return (op, amount);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Returns 0 when progress is missing or the group is not learned.
    /// </summary>
    static long LearnedLevel(GameSession s, long group) => s.Progress?.Skills.GetValueOrDefault((int)group) ?? 0;
    (List<(long Caster, long Sibling, SkillParameterRules.Modifier Modifier)> Modifiers, List<(long Id, string[] Values)> Procs, List<BuffAttribute> Attributes) SkillEffects(GameSession s) {
        // Collects three lists from the active effects' special tokens: skill modifiers with
        // caster and sibling, proc buffs with description values, and buff attributes.
        var result = new List<(long, long, SkillParameterRules.Modifier)>();
        var procs = new List<(long, string[])>();
        var attributes = new List<BuffAttribute>();
        foreach (var effect in ActiveEffects(s)) {
            var season = new SeasonTalentEffectConfig(effect);
            foreach (var specialId in season.SpecialEffectList) {
                if (SpecialEffectConfig.Get(data, specialId) is not { } special) continue;
                foreach (var token in special.SpecialEffect) {
                    // A buff-dictionary token whose remaining numbers parse as a buff attribute is
                    // taken as one. Otherwise it falls through, though no later pattern matches a
                    // leading 12.
                    if (token is [BuffDictRefOp, .. var rest]) {
                        var numbers = new List<double>(); numbers.AddRange(rest.Select(v => (double)v));
                        if (ParseBuffAttribute(numbers) is { } attribute) { attributes.Add(attribute); continue; }
                    }
                    // The third element must be 0 and the group positive. Elements 7 and 8 fill
                    // the extra modifier fields when present and default to 0 otherwise.
                    if (token is [SkillParameterOp, var caster, 0, var group, var parameter, var kind, var value, ..] && group > 0) {
                        result.Add((caster, 0, new((int)group, (int)parameter, (int)kind, value, token.Length > 7 ? (int)token[7] : 0, 0, null, false, token.Length > 8 ? (int)token[8] : 0)));
                        continue;
                    }
                    // A buff token adds the buff's own modifiers with sibling 0, the triggered
                    // buff's modifiers tagged with the sibling for while-active procs, the buff's
                    // attribute tuples, and a proc entry.
                    if (token is [BuffOp, var buff]) {
                        foreach (var modifier in SkillParameterRules.BuffModifiers(data, (int)buff))
                            result.Add((0, 0, modifier));
                        if (TalentProcs.WhileActive.TryGetValue(buff, out var sibling) && BuffConfig.Get(data, buff)?.LogicData is [var trigger, ..])
                            foreach (var modifier in SkillParameterRules.BuffModifiers(data, (int)trigger))
                                result.Add((0, sibling, modifier));
                        attributes.AddRange(BuffAttributes(buff));
                        procs.Add((buff, DescriptionValues(special)));
                    }
                }
            }
        }
        return (result, procs, attributes);
    }
    /// <summary>
    /// Proc buffs and buff attributes are replaced on every call. Handlers run only when the
    /// modifier list differs from the stored one, and not while a scene is loading or no role is
    /// set; the new list is stored either way.
    /// </summary>
    internal async Task RefreshEffectsAsync(GameSession s) {
        var (next, procs, attributes) = SkillEffects(s);
        s.TalentProcBuffs = procs;
        s.TalentBuffAttributes = attributes;
        if (next.SequenceEqual(s.TalentSkillModifiers)) return;
        s.TalentSkillModifiers = next;
        if (s.SceneLoading || s.Role == null) return;
        foreach (var effect in EffectsChanged) await effect(s);
    }
    /// <summary>
    /// Maxes one tree in the current plan and reports a summary, holding the session lock until it
    /// returns. Ordinary nodes go to their configured max, each choice gate gets the first branch
    /// or option the career can take, and the oath level is raised to its cap.
    /// </summary>
    internal async Task<string> GmUpgradeTreeAsync(GameSession s, long treeId) {
        using var held = await CharacterService.Lock(s);
        if (s.SeasonTalent == null || s.Progress == null || !HasTalentGraph()) return "Season talents are not loaded for this role.";
        var nodes = Nodes().Where(n => n.Tree == treeId).ToArray();
        if (nodes.Length == 0) return $"No season talent tree {treeId}.";
        var next = s.SeasonTalent.Clone();
        Seed(next);
        var active = next.Plan[next.CurPlanId];
        var raised = 0;
        var chosen = 0;
        foreach (var node in nodes.Where(n => n.Type is not (PvpNodeType or ChoiceNodeType or ProfessionBranchType or ProfessionOptionType))) {
            active.TalentNodes[node.Id].CurrentLevel = LansaNix.Server.Data.Config.SeasonTalentConfig.Get(data, node.Id)!.Value.MaxLevel;
            raised++;
        }
        foreach (var gate in nodes.Where(n => n.Type == 5)) {
            // Picks the first member, in ChoiceMembers order, whose path for the career leads back
            // to this gate. A result of 0 means none, because node ids are positive.
            var selected = ChoiceMembers(gate.Id).FirstOrDefault(m => ChoicePath(m, s.Progress.Career) is ({ } child, var _) && child == gate.Id);
            if (selected == 0 || ChoicePath(selected, s.Progress.Career) is not (_, { } selectedProfession)) continue;
            // Clearing every member first leaves exactly one branch and option chosen.
            foreach (var member in ChoiceMembers(gate.Id)) active.TalentNodes[member].CurrentLevel = 0;
            active.TalentNodes[gate.Id].CurrentLevel = 1;
            active.TalentNodes[selectedProfession].CurrentLevel = 1;
            active.TalentNodes[selected].CurrentLevel = 1;
            chosen++;
        }
        BuildUnlocks(s, next);
        // The oath cap is only known after the first rebuild, and raising the oath level changes
        // node levels in every plan, so unlocks are rebuilt again.
        if (next.BattleOathLevel < next.BattleOathMaxLevel) {
            next.BattleOathLevel = next.BattleOathMaxLevel; BuildUnlocks(s, next);
        }
        // Unlike the player requests, storage errors here are not caught.
        var tx = roles.NewTransaction(); tx.RoleBlob(s.Role!.Id, "season_talent", next.ToByteArray());
        await roles.CommitAsync(tx, "season-talent/gm-upgrade-tree", _ => s.SeasonTalent = next);
        await CharacterService.SyncAsync(s, TalentSync, next.Clone(), null); await character.RefreshStatsAsync(s); await RefreshEffectsAsync(s);
        return $"Talent tree {treeId}: {raised} nodes at their maximum, {chosen} profession choices, oath {next.BattleOathLevel}." + (s.TalentEffectsEnabled ? "" : $" Inactive until quests {ParentTask} and {TalentTask} are done.");
    }
    (long Gate, long Selected)? ChoicePath(long id, int career) {
        // Maps a branch (type 6) or option (type 7) to its gate and branch when the career can
        // take it, and returns null otherwise. An option needs exactly one branch parent, and a
        // branch that has any option the career can take cannot be chosen itself. The branch needs
        // exactly one gate parent, and both nodes need a level-1 effect row. Option 7002 under
        // branch 6001 under gate 5001 gives (5001, 6001).
        Nodes();
        if (data.Row("SeasonTalentConfig", id) is not { } config) return null;
        var tree = GameData.Int(config, "_iTalentTreeID"); var selected = id; var type = GameData.Int(config, "_iType");
        if (type is not (6 or 7) || Effect(GameData.Int(config, "_iLevelGroupId"), 1, career) is null) return null;
        if (type == 7) {
            var parents = _parents!.GetValueOrDefault((id, tree), []).Where(p => data.Row("SeasonTalentConfig", p.Node) is { } c && GameData.Int(c, "_iType") == 6).ToArray();
            if (parents.Length != 1) return null; selected = parents[0].Node;
        }
        config = data.Row("SeasonTalentConfig", selected)!.Value;
        if (Effect(GameData.Int(config, "_iLevelGroupId"), 1, career) is null) return null;
        if (type == 6 && Children(config).Any(child => data.Row("SeasonTalentConfig", child) is { } c && GameData.Int(c, "_iType") == 7
                && Effect(GameData.Int(c, "_iLevelGroupId"), 1, career) is not null)) return null;
        var gates = _parents!.GetValueOrDefault((selected, tree), []).Where(p => data.Row("SeasonTalentConfig", p.Node) is { } c && GameData.Int(c, "_iType") == 5).ToArray();
        if (gates.Length != 1) return null;
        return (gates[0].Node, selected);
    }
    /// <summary>
    /// Successor ids from _kAfterids; non-numeric entries become 0.
    /// </summary>
    static IEnumerable<long> Children(JsonElement row) => row.TryGetProperty("_kAfterids", out var a) && a.ValueKind == JsonValueKind.Array ? a.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray() : [];
    /// <summary>
    /// Yields each branch (type 6) directly under the gate, followed by its options (type 7). Other
    /// children are ignored.
    /// </summary>
    IEnumerable<long> ChoiceMembers(long gate) {
        if (data.Row("SeasonTalentConfig", gate) is not { } row) yield break;
        foreach (var child in Children(row)) {
            if (data.Row("SeasonTalentConfig", child) is not { } c) continue;
            if (GameData.Int(c, "_iType") == 6) { yield return child; foreach (var grand in Children(c)) if (data.Row("SeasonTalentConfig", grand) is { } g && GameData.Int(g, "_iType") == 7) yield return grand; }
        }
    }
    /// <summary>
    /// Chooses a profession at no cost. It returns 28 when unavailable, 6258 without a valid path
    /// for the career, and 6265 while the gate is locked. In the current plan, every member under
    /// the gate is reset to 0, then the gate, branch and requested node are set to 1; for a branch
    /// request, branch and requested node are the same. The gate's level is excluded from the
    /// talent total.
    /// </summary>
    async Task SelectProfessionAsync(GameSession s, SeasonTalentUpgradeReq req) {
        DBSeasonTalent next;
        var result = 0;
        using (await CharacterService.Lock(s)) {
            if (s.SeasonTalent == null || s.Progress == null || !Available(s)) result = 28;
            else {
                BuildUnlocks(s);
                if (ChoicePath(req.TalentId, s.Progress.Career) is not ({ } gate, { } selected)) result = 6258;
                else if (!s.SeasonTalent.UnlockedNode.GetValueOrDefault(gate)) result = 6265;
                else {
                    next = s.SeasonTalent.Clone();
                    var active = next.Plan[next.CurPlanId];
                    foreach (var member in ChoiceMembers(gate)) active.TalentNodes[member].CurrentLevel = 0;
                    active.TalentNodes[gate].CurrentLevel = 1;
                    active.TalentNodes[selected].CurrentLevel = 1;
                    active.TalentNodes[req.TalentId].CurrentLevel = 1;
                    BuildUnlocks(s, next);
                    try {
                        var tx = roles.NewTransaction(); tx.RoleBlob(s.Role!.Id, "season_talent", next.ToByteArray());
                        await roles.CommitAsync(tx, "season-talent/profession", _ => s.SeasonTalent = next);
                    } catch (Exception ex) when (ex is Microsoft.Data.Sqlite.SqliteException or PersistenceException or InvalidOperationException) {
                        log.LogError(ex, "Profession talent selection {Node} failed for {Role}", req.TalentId, s.Role!.Id); result = 24;
                    }
                    // Client sync and refreshes run only after a successful commit.
                    if (result == 0) {
                        await CharacterService.SyncAsync(s, TalentSync, next.Clone(), null); await character.RefreshStatsAsync(s);
                        await RefreshEffectsAsync(s);
                    }
                }
            }
        }
        await s.SendGameAsync(Upgrade, new SeasonTalentUpgradeResp { Result = result, TalentId = req.TalentId });
    }
    /// <summary>
    /// Books lists the play books the tree applies to, holding null for non-numeric entries.
    /// </summary>
    sealed record TalentTree(long Id, double?[] Books, long Condition, long NeedLevel, long PvpLimit);
    /// <summary>
    /// Start is true when _iIsStartPoint is 1.
    /// </summary>
    sealed record TalentNode(long Id, long Tree, long Type, long NeedLevel, bool Start);
    /// <summary>
    /// Built by ParseBuffAttribute; ByCategory is true when the tuple's leading flag is 1.
    /// </summary>
    internal readonly record struct BuffAttribute(long Group, int Type, int Operation, double Value, int Index, bool ByCategory = false);
}
