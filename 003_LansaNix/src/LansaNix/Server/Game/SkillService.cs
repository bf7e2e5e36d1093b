/*
 * Keeps each role's skill plans, levels, bar, queue and attack form in line with the game config
 * tables, and pushes them to the client. LoadAsync reads the saved blob (protobuf or older JSON),
 * pads and normalizes it against defaults from BuildFresh, and stages the current plan into
 * progress. Request handlers take the session lock, edit a Build copy, check it with
 * StageSkillPlan on a cloned RoleProgress, and CommitAsync, whose store callback swaps in the new
 * plans and skills. SyncAsync then pushes Shown: Build plus the current attack form and buff
 * follow-ups and modes. Config lookups are cached on first use and never rebuilt; Build throws
 * before LoadAsync.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>Skill plans, trees and learning: plan write rules, tree prerequisites,
/// the bar built from the chosen plan, queue skills and attack replacement.</summary>
public sealed class SkillService
{
    /// <summary>
    /// Message codes. SkillDataSync tags the full skill-data push and is the key looked up in
    /// session.Synced; the others tag the responses their request handlers send. PlanNameChange is
    /// the same code as RenamePlan.
    /// </summary>
    public const uint SkillDataSync = 5025;
    public const uint PlanUpdate = 31151;
    public const uint SkillLoad = 31153;
    public const uint SwitchPlan = 31152;
    public const uint RenamePlan = 31157;
    public const uint PlanNameChange = RenamePlan;
    public const uint SkillReset = 31156;
    public const uint QueueUpdate = 31159;
    public const uint SwitchGenre = 31160;

    readonly GameData _data;
    readonly CharacterService _character;
    readonly RoleStore _roles;
    readonly ILogger<SkillService> _log;
    /// <summary>
    /// PlanCount is the number of plans kept in DBSkillData; BarSlots is the number of manual bar
    /// sockets, 1..6; BattleMountSlot is the MountIds key whose riding mount selects a mounted
    /// attack form.
    /// </summary>
    const int PlanCount = 5;
    const int BarSlots = 6;
    const int BattleMountSlot = 2;
    /// <summary>Equipment grids of the main and the vice hand.</summary>
    const int MainHandGrid = 1;
    const int ViceHandGrid = 2;

    /// <summary>Status bit set while the character is in combat.</summary>
    const long FightBit = 1L << 15;

    /// <summary>
    /// QueueSystemType is the _iSystemType value of queue skill rows. AnyCareer 0 makes
    /// TreeAttackGroups cover the attack rows of every career. MaxFollowUps bounds the steps
    /// FollowUpOf walks.
    /// </summary>
    internal const int QueueSystemType = 6;
    const int AnyCareer = 0;
    const int MaxFollowUps = 4;

    /// <summary>
    /// Lazy indexes over SkillConfig, assigned with ??= on first use and kept for the lifetime of
    /// the service.
    /// </summary>
    Dictionary<(int, int), int>? _rowIds;
    Dictionary<int, int>? _upgradedGroupByBase;

    public SkillService(GameData data, CharacterService character,
        RoleStore roles, ILogger<SkillService> log)
    {
        _data = data;
        _character = character;
        _roles = roles;
        _log = log;
        // SyncAsync joins the character service's progress handlers, so skill data is pushed again
        // whenever those handlers are invoked.
        character.ProgressHandlers.Add(SyncAsync);
    }

    /// <summary>SkillConfig row id of a group at a level (mode 0 rows), 0 when there is none.</summary>
    public int RealId(int group, int level)
    {
        // Only mode 0 rows are indexed. When two rows share a (group, level) key, the first in
        // table order supplies the _iID. Example: a row with _iSkillID 10 and _iLevel 3 maps (10,
        // 3) to its _iID; RealId(10, 4) without such a row gives 0.
        _rowIds ??= _data.Table("SkillConfig").Values
            .Where(r => GameData.Int(r, "_iMode") == 0)
            .GroupBy(r => ((int)GameData.Int(r, "_iSkillID"), (int)GameData.Int(r, "_iLevel")))
            .ToDictionary(g => g.Key, g => (int)GameData.Int(g.First(), "_iID"));
        return _rowIds.GetValueOrDefault((group, level));
    }

    /// <summary>_iMaxLevel of a group, 0 when it has no row.</summary>
    public int MaxLevel(int group) =>
        _data.Row("SkillConfig", RealId(group, 1)) is { } r ? (int)GameData.Int(r, "_iMaxLevel") : 0;

    /// <summary>_iJobRank of a career, at least 1.</summary>
    internal int Rank(int career)
    {
        // A missing JobConfig row and an _iJobRank below 1 both give 1. The rank loop in
        // SkillPoints therefore always covers at least rank 1.
        var job = _data.Row("JobConfig", career);
        return (int)Math.Max(1L, job is { } r ? GameData.Int(r, "_iJobRank") : 1L);
    }

    /// <summary>The career's normal attack: the first _kSkillNormalID row, else the
    /// weapon-independent attack of the nearest career in the chain, else 1000001.</summary>
    public int NormalAttack(int career) =>
        _normalAttacks.GetOrAdd(career, FindNormalAttack);

    /// <summary>
    /// Caches the _iSkillID group of the career's normal attack row. A missing row gives -1, so in
    /// Level it never equals a real group.
    /// </summary>
    int AttackGroup(int career) => _attackGroups.GetOrAdd(career, c =>
    {
        var row = _data.Row("SkillConfig", NormalAttack(c));
        return row is { } r ? (int)GameData.Int(r, "_iSkillID") : -1;
    });

    /// <summary>
    /// Per-career caches filled through GetOrAdd. Under contention a value factory can run more
    /// than once, but only one result is stored. None is ever cleared.
    /// </summary>
    readonly ConcurrentDictionary<int, int> _normalAttacks = new();
    readonly ConcurrentDictionary<int, int> _attackGroups = new();
    readonly ConcurrentDictionary<int, int> _unnamedAttacks = new();
    readonly ConcurrentDictionary<int, int> _queueGroups = new();

    int FindNormalAttack(int career)
    {
        // The first element of _kSkillNormalID is the candidate. A missing JobConfig row, a
        // missing property, a non-array value or an empty array each fall back to 1000001 before
        // the SkillConfig check below.
        int id = _data.Row("JobConfig", career) is { } job
            && job.TryGetProperty("_kSkillNormalID", out var ids)
            && ids.ValueKind == JsonValueKind.Array && ids.GetArrayLength() > 0
            ? ids[0].GetInt32() : 1000001;
        // A candidate that has a SkillConfig row is returned as is and is not stored in
        // _unnamedAttacks.
        if (_data.Row("SkillConfig", id) is not null) return id;
        return _unnamedAttacks.GetOrAdd(career, c =>
        {
            // A career whose attack has no row inherits the weapon-independent,
            // unmounted attack of the nearest career in its chain.
            foreach (int own in CareerChain(c).AsEnumerable().Reverse())
            {
                // Takes the career's rows with no mount whose weapon key is 0 or -1, and keeps the
                // first whose SkillId has a SkillConfig row. A key of 0 comes from a weapon type
                // list of [0] or one starting [0, 0]; -1 comes from an empty list.
                int attack = JobAttackConfig.All(_data)
                    .Where(r => (r.JobId == own && r.MountId == 0
                        && AttackWeaponKey(r) is var k && (k == 0 || k == -1)))
                    .Select(r => (int)r.SkillId).FirstOrDefault(id => _data.Row("SkillConfig", id) is not null);
                // FirstOrDefault yields 0 when nothing matched, so the walk moves on to the parent
                // career.
                if (attack > 0) return attack;
            }
            return 1000001;
        });
    }

    /// <summary>The career and its ancestors by _iParentId, root first, at most 8.</summary>
    List<int> CareerChain(int career)
    {
        // Walks _iParentId upward and inserts each step at the front, so the root comes first. The
        // walk stops at an id of 0 or below, at a career without a JobConfig row, or after 8
        // entries, which also ends a parent cycle. Example: career 30 with parent 20, whose parent
        // is 10 with parent 0, gives [10, 20, 30].
        var chain = new List<int>();
        for (int step = career; step > 0 && chain.Count < 8;)
        {
            if (_data.Row("JobConfig", step) is not { } job) break;
            chain.Insert(0, step);
            step = (int)GameData.Int(job, "_iParentId");
        }
        return chain;
    }

    /// <summary>Queue skill group of a career: the nearest career in the chain whose
    /// queue skill row has system type 6. 0 when there is none.</summary>
    internal int QueueGroup(int career) => _queueGroups.GetOrAdd(career, c =>
    {
        // The reversed chain checks the career itself first and then its parents. The value
        // returned is the row's _iSkillID group, not the JobConfig queue id, which is a
        // SkillConfig row id.
        foreach (int step in CareerChain(c).AsEnumerable().Reverse())
            if (_data.Row("JobConfig", step) is { } job
                && new JobConfig(job).QueueSkillId is var queue && queue > 0
                && _data.Row("SkillConfig", queue) is { } value
                && new SkillConfig(value) is { SystemType: QueueSystemType } skill)
                return (int)skill.SkillId;
        return 0;
    });

    /// <summary>A group is a queue skill when its row has _iSystemType 6.</summary>
    bool IsQueueGroup(int group) =>
        SkillConfig.Get(_data, RealId(group, 1)) is { SystemType: QueueSystemType };

    /// <summary>_kSkillReplace per career, replaced group to replacing group.</summary>
    readonly ConcurrentDictionary<int, IReadOnlyDictionary<int, int>> _replacements = new();

    /// <summary>
    /// Built from the _kSkillReplace pairs of the career's own JobConfig row. ToDictionary throws
    /// when one replaced group appears twice. A career without a row gets an empty map.
    /// </summary>
    IReadOnlyDictionary<int, int> Replacements(int career) =>
        _replacements.GetOrAdd(career, c => _data.Row("JobConfig", c) is { } job
            ? GameData.Pairs(job, "_kSkillReplace").ToDictionary(p => (int)p.Item1, p => (int)p.Item2)
            : new Dictionary<int, int>());

    /// <summary>Tree nodes of a career chain, rows by _iY, columns _iX1.._iX7,
    /// replacements applied.</summary>
    readonly ConcurrentDictionary<int, IReadOnlyList<(int Group, int Job)>> _trees = new();

    /// <summary>
    /// Per-career set of the Tree groups, used for InTree's membership test.
    /// </summary>
    readonly ConcurrentDictionary<int, HashSet<int>> _treeGroups = new();
    internal IReadOnlyList<(int Group, int Job)> Tree(int career) =>
        _trees.GetOrAdd(career, BuildTree);

    /// <summary>Whether the group is a node of the career's own tree.</summary>
    internal bool InTree(int career, int group) =>
        _treeGroups.GetOrAdd(career, c =>
        {
            var groups = new HashSet<int>();
            foreach (int value in Tree(c).Select(t => t.Group)) groups.Add(value);
            return groups;
        }).Contains(group);

    /// <summary>
    /// The career's own replacement map applies to every node, also to nodes from ancestor careers.
    /// </summary>
    List<(int Group, int Job)> BuildTree(int career)
    {
        var nodes = new List<(int Group, int Job)>();
        var replacement = Replacements(career);
        // The chain is root first, so ancestor nodes come before the career's own nodes.
        foreach (int step in CareerChain(career))
        {
            // Scans the whole SkillTreeConfig table once per chain step. The finished list is
            // cached per career in _trees.
            var rows = _data.Table("SkillTreeConfig").Values
                .Where(r => GameData.Int(r, "_iJob") == step)
                .OrderBy(r => GameData.Int(r, "_iY"));
            foreach (var row in rows)
                for (int x = 1; x <= 7; x++)
                {
                    // A column value of 0 or below is an empty cell.
                    long skill = GameData.Int(row, $"_iX{x}");
                    if (skill > 0)
                        nodes.Add((replacement.GetValueOrDefault((int)skill, (int)skill), step));
                }
        }
        // DistinctBy keeps the first occurrence. A group in several careers' trees therefore keeps
        // the Job of the career nearest the root, and that Job decides which rank SkillPoints
        // charges its levels to.
        return [.. nodes.DistinctBy(t => t.Group)];
    }

    /// <summary>Free initial level of a skill: _iInitialLevel when the group's
    /// activate condition is met, else 0.</summary>
    int Initial(RoleProgress p, int group)
    {
        // Reads the group's level-1 row. A group without one has a free level of 0.
        var row = _data.Row("SkillConfig", RealId(group, 1));
        if (row is not { } r) return 0;
        // _iActivateCondition is compared with the character Level, not JobLevel, and 0 or below
        // means no condition. Example: condition 40 at level 35 gives 0; at level 40 it gives
        // _iInitialLevel.
        int cond = (int)GameData.Int(r, "_iActivateCondition");
        if (cond > 0 && p.Level < cond) return 0;
        return (int)GameData.Int(r, "_iInitialLevel");
    }

    /// <summary>
    /// Missing, non-numeric and non-positive entries all give fallback. A fractional number is
    /// truncated to int.
    /// </summary>
    int Parameter(string key, int fallback) =>
        _data.Table("PublicParamConfig").TryGetValue(key, out var param)
        && GameData.Number(param) is double number && number > 0
            ? (int)number : fallback;

    /// <summary>Skill points still available per job rank.</summary>
    Dictionary<int, int> SkillPoints(RoleProgress p)
    {
        var points = new Dictionary<int, int>();  // rank -> unspent
        int rank = Rank(p.Career);
        // Each rank from 1 to the career's rank is granted the sum of _iSkillPoint over
        // JobLvConfig rows keyed rank*100+level, for levels 1 to at most 100.
        for (int r = 1; r <= rank; r++)
        {
            int granted = 0;
            for (int lv = 1; lv <= 100; lv++)
            {
                // Lower ranks count every row up to the first missing level. The current rank
                // stops at the character's JobLevel. Example: rank 2 at JobLevel 3 sums rank 1's
                // rows from 101 to the first gap, plus rows 201, 202 and 203.
                if (r == rank && lv > p.JobLevel) break;
                var row = _data.Row("JobLvConfig", r * 100L + lv);
                if (row is null) break;
                granted += (int)GameData.Int(row.Value, "_iSkillPoint");
            }
            points[r] = granted;
        }
        // Each tree node's learned levels above its free level are charged to the rank of the
        // career that owns the node; a rank missing from the map is not charged. Example: free
        // level 1, learned 4 charges 3. Results can be negative, and callers clamp or check them.
        foreach (var (group, job) in Tree(p.Career))
        {
            int jobRank = Rank(job);
            if (points.ContainsKey(jobRank) && p.Skills.TryGetValue(group, out int level))
                points[jobRank] -= Math.Max(0, level - Initial(p, group));
        }
        return points;
    }

    /// <summary>Skill points left by the levels of a plan.</summary>
    Dictionary<int, int> PlanPoints(RoleProgress p, SkillPlan plan)
    {
        // Works on a clone so the caller's Skills stay unchanged. Only levels above the free level
        // count as learned, the same rule StageSkillPlan uses.
        var clone = CharacterService.GenreCloneProgress(p);
        clone.Skills.Clear();
        foreach (var (group, data) in plan.SkillAssigns)
            if (data.SkillLevel > Initial(clone, group))
                clone.Skills[group] = data.SkillLevel;
        return SkillPoints(clone);
    }

    /// <summary>Skill level: the learned or granted one, replaced sources included,
    /// floored at Initial for tree nodes and at 1 for attack and queue groups.</summary>
    public int Level(RoleProgress p, int group)
    {
        // The floor: a tree node never drops below its free level. The career's normal attack, any
        // attack group from its own job attack rows, and its queue group are at least 1, even when
        // they are not learned.
        int floor = InTree(p.Career, group) ? Initial(p, group) : 0;
        if (AttackGroup(p.Career) == group) floor = Math.Max(1, floor);
        if (TreeAttackGroups(p.Career).Contains(group)) floor = Math.Max(1, floor);
        if (group > 0 && group == QueueGroup(p.Career)) floor = Math.Max(1, floor);
        // Granted levels lie over learned ones; the larger of the two wins.
        int level = Math.Max(p.Skills.GetValueOrDefault(group), p.GrantedSkills.GetValueOrDefault(group));
        // A replacing group takes over the learned level of each group it replaces. Example:
        // replacement 5 -> 7 with Skills[5]=3 and Skills[7]=1 gives Level(7)=3.
        foreach (var (replaced, replacing) in Replacements(p.Career))
            if (replacing == group)
                level = Math.Max(level, p.Skills.GetValueOrDefault(replaced));
        return Math.Max(level, floor);
    }

    /// <summary>
    /// Builds the default DBSkillData from the current progress alone; no saved data is read.
    /// </summary>
    DBSkillData BuildFresh(GameSession session)
    {
        var p = session.Progress;
        int attack = NormalAttack(p.Career);
        int atkGroup = _data.Row("SkillConfig", attack) is { } nr
            ? (int)GameData.Int(nr, "_iSkillID") : 0;
        var tree = Tree(p.Career);

        var state = new DBSkillData
        {
            MaxPlanCount = PlanCount,
            CurrentPlanIndex = 0,
            CurrentAtkSkillId = attack,
        };
        // SkillList order is the attack group, then tree groups, then the queue group, then the
        // career's job attack groups sorted; each group appears once.
        if (atkGroup > 0) state.SkillList.Add(atkGroup);
        state.SkillList.Add(tree.Select(t => t.Group)
            .Where(group => group != atkGroup).Distinct());
        int queue = QueueGroup(p.Career);
        if (queue > 0 && !state.SkillList.Contains(queue)) state.SkillList.Add(queue);
        // Attack skills granted by the career's own attack table.
        foreach (int group in TreeAttackGroups(p.Career).Order())
            if (!state.SkillList.Contains(group)) state.SkillList.Add(group);

        // Plan 0 mirrors the current levels, so Build can take the active plan's assigns and
        // points from it.
        var plan = new SkillPlan { IsUnlock = true };
        foreach (int group in state.SkillList)
        {
            plan.SkillAssigns[group] = new SkillData
            {
                SkillId = group,
                SkillLevel = Level(p, group),
            };
        }
        // Placeholders: one blank queue slot 0 and one blank entry each in the manual and auto
        // loads. CompactQueue and Build keep the same shape.
        plan.SkillQueue[0] = new SkillData();
        plan.ManualLoadSkill.Add(new SkillData());
        plan.AutoLoadSkill.Add(new SkillData());
        // Unspent points are clamped at 0 in the plan; SkillPoints itself may return negatives.
        foreach (var (rank, unspent) in SkillPoints(p))
            plan.SkillPoints[rank] = Math.Max(0, unspent);
        state.SkillAssignPlans.Add(plan);

        // Remaining plan slots are initialized separately. A newly unlocked
        // scheduler after a level-up must not inherit skills learned later by
        // the cell used for the initial client snapshot.
        for (int i = 1; i < PlanCount; i++)
        {
            // The other plans hold attack groups at 1 and all other groups at their free level.
            // Their points are computed from a clone with Skills cleared, as if nothing were
            // learned.
            var other = new SkillPlan { IsUnlock = true };
            foreach (int group in state.SkillList)
                other.SkillAssigns[group] = new SkillData
                {
                    SkillId = group,
                    SkillLevel = group == atkGroup || TreeAttackGroups(p.Career).Contains(group)
                        ? 1 : Initial(p, group),
                };
            other.SkillQueue[0] = new SkillData();
            other.ManualLoadSkill.Add(new SkillData());
            other.AutoLoadSkill.Add(new SkillData());
            var clone = CharacterService.GenreCloneProgress(p);
            clone.Skills.Clear();
            foreach (var (rank, unspent) in SkillPoints(clone))
                other.SkillPoints[rank] = Math.Max(0, unspent);
            state.SkillAssignPlans.Add(other);
        }

        // Default wheel: normal attack in slot 1, the rest in Bar order.
        var wheel = new SkillWheel { AtkSkillId = attack };
        // Wheel sockets follow Bar: the saved bar when present, otherwise the attack and the
        // active tree skills in order. A group whose current level has no SkillConfig row is left
        // off the wheel.
        foreach (var (bar, group) in Bar(p))
        {
            int id = RealId(group, Level(p, group));
            if (id > 0)
                wheel.WhellSkills[bar] = new SkillWheelSlot { SkillConfigId = id, Enable = true };
        }
        state.SkillWheel = wheel;
        // Clone gives OriginSkillWheel its own copy, so later edits to one wheel do not reach the
        // other.
        state.OriginSkillWheel = wheel.Clone();
        return state;
    }

    void StageLoad(GameSession session, byte[] saved)
    {
        DBSkillData parsed;
        // A null blob builds fresh defaults. A blob whose first non-whitespace byte is '{' is
        // imported as legacy JSON, and any other blob is parsed as protobuf DBSkillData.
        if (saved is null) parsed = BuildFresh(session);
        else if (LegacyJson(saved))
        {
            try { parsed = ImportLegacyJson(session, saved); }
            catch (JsonException ex)
            {
                // JsonDocument.Parse reports malformed JSON as a JsonException, and
                // ImportLegacyJson throws one for a wrong shape, so both fall back to defaults
                // here.
                _log.LogWarning(ex, "Invalid legacy skill plans for role {Role}; reconstructing from progress", session.Role.Id);
                parsed = BuildFresh(session);
            }
        }
        else parsed = DBSkillData.Parser.ParseFrom(saved);

        // Fresh defaults supply the padding for missing plans and missing groups.
        var state = BuildFresh(session);
        // Extra plans are dropped from the end. A missing plan is cloned from the fresh plan at
        // the same index, so a padded plan 0 carries current levels and later ones carry free
        // levels.
        while (parsed.SkillAssignPlans.Count > PlanCount)
            parsed.SkillAssignPlans.RemoveAt(parsed.SkillAssignPlans.Count - 1);
        while (parsed.SkillAssignPlans.Count < PlanCount)
            parsed.SkillAssignPlans.Add(state.SkillAssignPlans[parsed.SkillAssignPlans.Count].Clone());
        // Every plan gains each default group it lacks, at plan 1's level: the free level, or 1
        // for attack groups. Entries already present keep their saved level.
        foreach (var plan in parsed.SkillAssignPlans)
            foreach (var (group, data) in state.SkillAssignPlans[1].SkillAssigns)
                if (!plan.SkillAssigns.ContainsKey(group)) plan.SkillAssigns[group] = data.Clone();
        parsed.MaxPlanCount = PlanCount;
        int savedCurrent = parsed.CurrentPlanIndex;
        // An index outside 0..PlanCount-1 falls back to plan 0.
        if (savedCurrent < 0 || savedCurrent >= PlanCount) parsed.CurrentPlanIndex = 0;

        // The skill list and the attack always come from the current defaults.
        parsed.SkillList.Clear(); parsed.SkillList.Add(state.SkillList);
        parsed.CurrentAtkSkillId = state.CurrentAtkSkillId;
        // Saved plans are checked by staging the current one into a preview; on success its skills
        // and bar become session.Progress. In LoadAsync that session.Progress is itself a clone,
        // not the live object.
        if (saved is not null)
        {
            var preview = CharacterService.GenreCloneProgress(session.Progress);
            int result = StageSkillPlan(session, parsed, preview, parsed.CurrentPlanIndex);
            if (result == 0)
            {
                CopySkills(preview, session.Progress);
            }
            else
            {
                // On failure the parsed plans are installed first, because Build reads
                // session.SkillPlans and rebuilds the current plan's levels from progress. Staging
                // is then retried, and a second failure leaves progress as it was.
                _log.LogWarning("{Name} rebuilds invalid saved plan {Plan} from authoritative progress: {Result}",
                    session.Role.Name, parsed.CurrentPlanIndex, result);
                session.SkillPlans = parsed;
                parsed = Build(session);
                var rebuilt = CharacterService.GenreCloneProgress(session.Progress);
                if (StageSkillPlan(session, parsed, rebuilt, parsed.CurrentPlanIndex) == 0)
                    CopySkills(rebuilt, session.Progress);
            }
        }
        // Build runs once more on the installed plans, so the stored result is normalized:
        // replacements folded, points recomputed, loads pruned and the wheel rebuilt.
        session.SkillPlans = parsed;
        session.SkillPlans = Build(session);
    }

    static bool LegacyJson(byte[] blob)
    {
        // Skips tab, newline, carriage return and space. An empty or all-whitespace blob returns
        // false.
        int index = 0;
        while (index < blob.Length && blob[index] is (byte)'\t' or (byte)'\n' or (byte)'\r' or (byte)' ')
            index++;
        return index < blob.Length && blob[index] == (byte)'{';
    }

    /// <summary>
    /// Non-numbers, fractions and numbers outside the Int32 range all give fallback.
    /// </summary>
    static int JsonInt(JsonElement obj, string name, int fallback = 0) =>
        obj.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.Number
            && value.TryGetInt32(out int number)
                ? number : fallback;

    /// <summary>
    /// Keys must parse as int and values as Int32; any other pair is skipped. Example: {"1": 5,
    /// "x": 2, "3": 1.5} gives {1: 5}. A missing or non-object property gives an empty map.
    /// </summary>
    static Dictionary<int, int> JsonMap(JsonElement obj, string name)
    {
        var map = new Dictionary<int, int>();
        if (!obj.TryGetProperty(name, out var value)
            || value.ValueKind != JsonValueKind.Object)
            return map;
        foreach (var pair in value.EnumerateObject())
            if (int.TryParse(pair.Name, out int key) && pair.Value.ValueKind == JsonValueKind.Number
                && pair.Value.TryGetInt32(out int item))
                map[key] = item;
        return map;
    }

    DBSkillData ImportLegacyJson(GameSession session, byte[] blob)
    {
        // The using disposes the document when the import ends. Every value is copied out into
        // protobuf objects before then.
        using var document = JsonDocument.Parse(blob);
        var root = document.RootElement;
        // A root without a Plans array throws, and StageLoad then builds fresh defaults instead.
        if (root.ValueKind != JsonValueKind.Object
            || !root.TryGetProperty("Plans", out var jsonPlans)
            || jsonPlans.ValueKind != JsonValueKind.Array)
            throw new JsonException("Legacy plans are absent");
        var defaults = BuildFresh(session);
        // imported keeps the fresh SkillList, attack and wheel; only its plans are replaced.
        var imported = defaults.Clone();
        imported.SkillAssignPlans.Clear();
        int count = 0;
        foreach (var jsonPlan in jsonPlans.EnumerateArray())
        {
            // At most PlanCount plans are read, and StageLoad pads any shortfall.
            if (count == PlanCount) break;
            if (jsonPlan.ValueKind != JsonValueKind.Object)
                throw new JsonException("Legacy plan is not an object");
            // Each plan starts from the default plan 1, so groups missing from Levels keep their
            // free level.
            var plan = defaults.SkillAssignPlans[1].Clone();
            // Unlocked defaults to true; only a JSON false locks the plan.
            plan.IsUnlock = !jsonPlan.TryGetProperty("Unlocked", out var unlocked)
                            || unlocked.ValueKind != JsonValueKind.False;
            plan.Name = jsonPlan.TryGetProperty("Name", out var name)
                        && name.ValueKind == JsonValueKind.String
                        ? name.GetString() ?? "" : "";
            plan.SkillGenre = JsonInt(jsonPlan, "Genre");
            foreach (var (group, level) in JsonMap(jsonPlan, "Levels"))
                plan.SkillAssigns[group] = new SkillData { SkillId = group, SkillLevel = level };
            ImportLegacyLoads(jsonPlan, "Manual", "ManualLevels",
                              plan.ManualLoadSkill, plan, session.Progress);
            ImportLegacyLoads(jsonPlan, "Auto", "AutoLevels",
                              plan.AutoLoadSkill, plan, session.Progress);
            // Queue maps a slot to a group. Slots outside 0..QueueNum-1 are dropped, and a slot
            // without a QueueLevels entry uses the plan level of its group.
            var legacyQueueLevels = JsonMap(jsonPlan, "QueueLevels");
            foreach (var (slot, group) in JsonMap(jsonPlan, "Queue"))
                if (slot >= 0 && slot < Parameter("QueueNum", 12))
                    plan.SkillQueue[slot] = new SkillData
                    {
                        SkillId = group,
                        SkillLevel = legacyQueueLevels.GetValueOrDefault(
                            slot, PlanLevel(session.Progress, plan, group)),
                    };
            imported.SkillAssignPlans.Add(plan);
            count++;
        }
        // Current is not range-checked here; StageLoad resets an out-of-range index to 0.
        imported.CurrentPlanIndex = JsonInt(root, "Current");
        _log.LogInformation("Imported legacy JSON skill plans for role {Role}", session.Role.Id);
        return imported;
    }

    /// <summary>
    /// The plan's level for a group, floored at the free level. A group missing from the plan gets
    /// its free level.
    /// </summary>
    int PlanLevel(RoleProgress progress, SkillPlan plan, int group) =>
        Math.Max(Initial(progress, group), plan.SkillAssigns.GetValueOrDefault(group)?.SkillLevel ?? 0);

    void ImportLegacyLoads(JsonElement source, string mapName, string levelsName,
                           Google.Protobuf.Collections.RepeatedField<SkillData> destination,
                           SkillPlan plan, RoleProgress progress)
    {
        var ids = JsonMap(source, mapName);
        var levels = JsonMap(source, levelsName);
        destination.Clear();
        // Sockets 1..BarSlots map to list entries 0..count-1, where count is the highest socket
        // used, at least 1. Example: Manual {2: 40, 9: 50} gives count 2, a blank entry 0 and
        // group 40 at entry 1; socket 9 is out of range and ignored.
        int count = Math.Max(1, ids.Keys.Where(slot => slot is >= 1 and <= BarSlots).DefaultIfEmpty(0).Max());
        for (int socket = 1; socket <= count; socket++)
        {
            int group = ids.GetValueOrDefault(socket);
            destination.Add(new SkillData
            {
                SkillId = group,
                SkillLevel = group > 0 ? levels.GetValueOrDefault(socket, PlanLevel(progress, plan, group)) : 0,
            });
        }
    }

    async Task CommitAsync(GameSession session, DBSkillData next,
                           RoleProgress? progress = null, string kind = "cd13c/skill-plan",
                           Action? applied = null)
    {
        // All writes go into one transaction: the role's items, passed as both sides of the delta;
        // progress when one is given; the serialized plans under "skill_plans"; and an economy
        // record carrying the same plans, skills and bar.
        var transaction = _roles.NewTransaction();
        transaction.ItemDelta(session.Role.Id, session.Items, session.Items);
        if (progress is not null) transaction.Progress(session.Role.Id, progress);
        transaction.RoleBlob(session.Role.Id, "skill_plans", next.ToByteArray());
        transaction.WithEconomy(_character.ProgressionEconomy(
            session, kind, [], [],
            new { skill_plans = Convert.ToBase64String(next.ToByteArray()),
                  skills = progress?.Skills, skill_bar = progress?.SkillBar }, null));
        // The session changes only inside the callback handed to the store's commit. With progress
        // null, only the plans change, and applied runs after both.
        await _roles.CommitAsync(transaction, kind, _ =>
        {
            session.SkillPlans = next;
            if (progress is not null) CopySkills(progress, session.Progress);
            applied?.Invoke();
        });
    }

    public async Task LoadAsync(GameSession session)
    {
        // The per-session lock is held for the whole load, including the commit.
        using var held = await CharacterService.Lock(session);
        var saved = _roles.LoadSkillPlans(session.Role.Id);
        // Staging runs against a clone of the live progress; the live state
        // changes only through the commit.
        var progress = session.Progress;
        var committedPlans = session.SkillPlans;
        var preview = CharacterService.GenreCloneProgress(progress);
        // StageLoad and Build read session.Progress and session.SkillPlans, so both are swapped
        // for the duration. The finally block restores the originals even when staging throws.
        session.Progress = preview;
        DBSkillData next;
        try
        {
            StageLoad(session, saved);
            next = session.SkillPlans;
        }
        finally
        {
            session.Progress = progress;
            session.SkillPlans = committedPlans;
        }
        // Compares the preview with the live progress by key-sorted Skills and SkillBar, to learn
        // whether staging changed either one.
        bool changed = !preview.Skills.OrderBy(x => x.Key)
                            .SequenceEqual(progress.Skills.OrderBy(x => x.Key))
            || !preview.SkillBar.OrderBy(x => x.Key)
                            .SequenceEqual(progress.SkillBar.OrderBy(x => x.Key));
        // A commit happens when there was no blob, when the normalized plans serialize to
        // different bytes than the stored ones, or when progress changed. Progress is written only
        // in the last case.
        if ((saved is null || !saved.AsSpan().SequenceEqual(next.ToByteArray())) || changed)
        {
            await CommitAsync(session, next,
                              changed ? preview : null, "cd13c/skill-login-reconcile");
            return;
        }
        // Nothing to write, so the normalized plans are installed directly.
        session.SkillPlans = next;
    }

    public DBSkillData Build(GameSession session)
    {
        // Build throws until LoadAsync has installed plans.
        if (session.SkillPlans is null)
            throw new InvalidOperationException("Skill plans must be loaded before use.");
        // Works on a clone; session.SkillPlans is left unchanged.
        var state = session.SkillPlans.Clone();
        var selected = state.SkillAssignPlans[state.CurrentPlanIndex];
        // The selected plan's assigns and points are always rebuilt from progress through
        // BuildFresh plan 0. Progress therefore decides the active plan, and saved levels matter
        // only for the other plans.
        selected.SkillAssigns.Clear();
        var defaults = BuildFresh(session);
        foreach (var (group, data) in defaults.SkillAssignPlans[0].SkillAssigns)
            selected.SkillAssigns[group] = data.Clone();
        selected.SkillPoints.Clear();
        foreach (var (rank, points) in defaults.SkillAssignPlans[0].SkillPoints)
            selected.SkillPoints[rank] = points;
        state.SkillList.Clear(); state.SkillList.Add(defaults.SkillList);
        // Every plan, active or not, has replacements folded in. A replaced group's entry merges
        // into the replacing group at the higher of the two levels, and load and queue entries are
        // renamed to the replacing group.
        foreach (var plan in state.SkillAssignPlans)
        {
            foreach (var (replaced, replacing) in Replacements(session.Progress.Career))
            {
                if (plan.SkillAssigns.TryGetValue(replaced, out var replacedValue))
                {
                    plan.SkillAssigns.Remove(replaced);
                    int level = Math.Max(
                        plan.SkillAssigns.GetValueOrDefault(replacing)?.SkillLevel ?? 0,
                        replacedValue.SkillLevel);
                    plan.SkillAssigns[replacing] = new SkillData { SkillId = replacing, SkillLevel = level };
                }
                foreach (var entry in plan.ManualLoadSkill.Concat(plan.AutoLoadSkill)
                    .Concat(plan.SkillQueue.Values))
                    if (entry.SkillId == replaced) entry.SkillId = replacing;
            }
            // Groups new to the default list are added at their free level.
            foreach (int group in defaults.SkillList)
                if (!plan.SkillAssigns.ContainsKey(group))
                    plan.SkillAssigns[group] = new SkillData { SkillId = group, SkillLevel = Initial(session.Progress, group) };
            // Points come from each plan's own levels on a clone with Skills cleared, and only
            // SkillList groups count.
            var clone = CharacterService.GenreCloneProgress(session.Progress);
            clone.Skills.Clear();
            foreach (int group in defaults.SkillList)
                if (plan.SkillAssigns.TryGetValue(group, out var data)
                    && data.SkillLevel > Initial(clone, group))
                    clone.Skills[group] = data.SkillLevel;
            plan.SkillPoints.Clear();
            foreach (var (rank, unspent) in SkillPoints(clone))
                plan.SkillPoints[rank] = Math.Max(0, unspent);
            // Loads and queue entries are pruned against that plan's own levels. A load list left
            // empty gets one blank entry back.
            PruneLoads(plan, clone);
            CompactQueue(plan);
            if (plan.ManualLoadSkill.Count == 0) plan.ManualLoadSkill.Add(new SkillData());
            if (plan.AutoLoadSkill.Count == 0) plan.AutoLoadSkill.Add(new SkillData());
        }
        // The wheel starts as the default Bar-based wheel.
        state.CurrentAtkSkillId = defaults.CurrentAtkSkillId;
        state.SkillWheel = defaults.SkillWheel;
        state.OriginSkillWheel = defaults.OriginSkillWheel;
        var current = state.SkillAssignPlans[state.CurrentPlanIndex];

        // When the current plan has any manual load, sockets 1..6 are rebuilt from it. Entry N-1
        // lands on socket N, each id is mapped through BarGroup, and a group other than the stored
        // id uses its live level, not the stored one.
        if (current.ManualLoadSkill.Any(skill => skill.SkillId > 0))
        {
            state.SkillWheel.WhellSkills.Clear();
            for (int socket = 1; socket <= Math.Min(BarSlots, current.ManualLoadSkill.Count); socket++)
            {
                var skill = current.ManualLoadSkill[socket - 1];
                if (skill is null || skill.SkillId <= 0) continue;
                int group = BarGroup(session.Progress, skill.SkillId);
                if (group <= 0) continue;
                int id = RealId(group,
                    group == skill.SkillId ? skill.SkillLevel : Level(session.Progress, group));
                if (id <= 0) continue;
                state.SkillWheel.WhellSkills[socket] = new SkillWheelSlot
                {
                    SkillConfigId = id,
                    Enable = true,
                };
            }
        }

        if (current.SkillQueue.Values.Any(skill => skill.SkillId > 0))
        {
            // Any queued entry shows the career's queue skill on socket 7.
            int group = QueueGroup(session.Progress.Career);
            if (group > 0)
            {
                // The queue socket always shows the queue skill's level-1 row.
                int id = RealId(group, 1);
                if (id > 0)
                {
                    state.SkillWheel.SkillQueue = new SkillWheelSlot { SkillConfigId = id, Enable = true };
                    state.SkillWheel.WhellSkills[7] = state.SkillWheel.SkillQueue.Clone();
                }
            }
        }

        // Pet and mount slots come from optional hooks. When a hook is unset or returns null, this
        // step writes nothing to sockets 11, 8 and 9.
        var pet = PetWheel?.Invoke(session);
        if (pet is not null) state.SkillWheel.WhellSkills[11] = pet;
        var mount = MountFlyWheel?.Invoke(session);
        if (mount is not null)
        {
            state.SkillWheel.WhellSkills[8] = mount.Value.Ride;
            state.SkillWheel.WhellSkills[9] = mount.Value.Fly;
        }
        // The origin wheel is copied again after all edits, so it matches the final wheel.
        state.OriginSkillWheel = state.SkillWheel.Clone();
        return state;
    }

    IEnumerable<(int Group, int Job)> Bar(RoleProgress p)
    {
        // A saved bar yields its learned sockets in order; otherwise the normal
        // attack and then the active tree skills fill sockets 1..6.
        if (p.SkillBar.Count > 0)
        {
            // Saved sockets come in socket order. Each group is mapped through BarGroup and
            // dropped when the mapped group has no level.
            foreach (var (bar, group) in p.SkillBar.OrderBy(s => s.Key))
            {
                int actual = BarGroup(p, group);
                if (actual > 0 && Level(p, actual) > 0)
                    yield return (bar, actual);
            }
            yield break;
        }
        // Sockets count from 1. The career's normal attack takes socket 1 when it has a level and
        // _iBasicType 1.
        int next = 1;
        int normal = CareerNormalGroup(p.Career);
        if (normal > 0 && Level(p, normal) > 0 && IsActive(normal))
            yield return (next++, normal);
        foreach (var (group, _) in Tree(p.Career))
        {
            // Stops after six sockets. Normal attacks of the chain are skipped, since the career's
            // own normal attack covers them.
            if (next > BarSlots) break;
            if (Level(p, group) > 0 && IsActive(group) && !IsChainNormalGroup(p, group))
                yield return (next++, group);
        }
    }

    int BarGroup(RoleProgress p, int group)
    {
        // A normal attack of any career in the chain collapses to the career's own normal attack
        // group.
        if (IsChainNormalGroup(p, group)) return CareerNormalGroup(p.Career);
        // A group that is in no job attack table passes through unchanged.
        if (!TreeAttackGroups(AnyCareer).Contains(group)) return group;
        int normal = CareerNormalGroup(p.Career);
        // Without a career normal attack, a job attack group stays only when it comes from the
        // career's own attack rows; otherwise it maps to 0. Example: with a normal attack of group
        // 9, any job attack group maps to 9.
        if (normal <= 0) return TreeAttackGroups(p.Career).Contains(group) ? group : 0;
        return normal;
    }

    readonly ConcurrentDictionary<int, HashSet<int>> _treeAttacks = new();

    HashSet<int> TreeAttackGroups(int career) => _treeAttacks.GetOrAdd(career, c => TreeAttackGroupsCore(c));

    /// <summary>
    /// Groups reached through the SkillConfig row of each job attack row, for every career when c
    /// is AnyCareer. Rows whose skill has no SkillConfig row are skipped.
    /// </summary>
    HashSet<int> TreeAttackGroupsCore(int c) => [.. JobAttackConfig.All(_data)
        .Where(r => c == AnyCareer || r.JobId == c)
        .Select(r => SkillConfig.Get(_data, r.SkillId) is { } s ? (int)s.SkillId : 0)
        .Where(group => group > 0)];

    bool IsActive(int group)
    {
        // _iBasicType 1 on the level-1 row is what lets a group onto the bar and the queue-load
        // checks.
        int id = RealId(group, 1);
        return id > 0 && _data.Row("SkillConfig", id) is { } r && GameData.Int(r, "_iBasicType") == 1;
    }
    int CareerNormalGroup(int career) => _data.Row("SkillConfig", NormalAttack(career))
        is { } r ? (int)new SkillConfig(r).SkillId : 0;

    /// <summary>A group that is the normal attack of any career in the chain.</summary>
    bool IsChainNormalGroup(RoleProgress p, int group) => group > 0
        && CareerChain(p.Career).Any(career => CareerNormalGroup(career) == group);

    /// <summary>
    /// Only the career's own normal attack group counts here, unlike IsChainNormalGroup, which
    /// accepts the whole chain.
    /// </summary>
    bool IsNormalGroup(RoleProgress p, int group) =>
        _data.Row("SkillConfig", NormalAttack(p.Career)) is { } r
        && GameData.Int(r, "_iSkillID") == group;

    /// <summary>Normal-attack form for the held weapons and the ridden battle mount,
    /// from the job attack table of the nearest career in the chain that has rows.</summary>
    public int CurrentAttack(GameSession session)
    {
        var p = session.Progress;
        // Null progress gives 0, which ApplyCurrentAttack treats as no form.
        if (p is null) return 0;
        var mounts = session.Mounts;
        // Only a mount that is being ridden in the battle mount slot counts; otherwise mount 0
        // selects the unmounted rows.
        long mount = mounts?.MountIds.GetValueOrDefault(BattleMountSlot) is { IsRiding: true } m
            ? m.MountId : 0;
        long key = WeaponKey(session);
        // The nearest career that has any job attack rows decides; careers without rows are
        // skipped.
        foreach (int career in CareerChain(p.Career).AsEnumerable().Reverse())
        {
            var rows = JobAttackConfig.All(_data).Where(r => r.JobId == career).ToArray();
            if (rows.Length == 0) continue;
            // Rows matching the exact weapon key come first. When none match, rows that name no
            // weapon type are used.
            var matches = rows.Where(r => AttackWeaponKey(r) == key).ToArray();
            if (matches.Length == 0)
                matches = rows.Where(r => AttackWeaponKey(r) == -1).ToArray();
            // The ridden mount's form first, then the unmounted one.
            foreach (long wanted in new[] { mount, 0L })
            {
                int id = matches.Where(r => r.MountId == wanted)
                    .Select(r => (int)r.SkillId)
                    .FirstOrDefault(id => _data.Row("SkillConfig", id) is not null);
                if (id > 0) return id;
            }
            // Only the first career with rows is tried. When its matches give no valid id, the
            // configured normal attack is returned.
            break;
        }
        return NormalAttack(p.Career);
    }

    /// <summary>A cast is allowed for the shown attack's group, or for a normal
    /// attack while the shown one is not.</summary>
    internal bool MayCastAttack(GameSession session, SkillConfig attack) =>
        SkillConfig.Get(_data, CurrentAttack(session)) is { } shown
        && (attack.SkillId == shown.SkillId
            || attack.IsNormalAtk == 1 && shown.IsNormalAtk != 1);

    /// <summary>Folded into one key: first weapon type × 10 + second. -1 for a row
    /// that names no weapon type.</summary>
    static long AttackWeaponKey(JobAttackConfig row) => row.WeaponType switch
    {
        [] => -1,
        [var single] => single * 10,
        [var first, var second, ..] => first * 10 + second,
    };

    /// <summary>Folded subtype of the held weapons: the main hand's (else the vice
    /// hand's) × 10, plus 1 when both hands hold the same subtype.</summary>
    long WeaponKey(GameSession session)
    {
        // Subtype of the item in one equipment grid, read through ItemConfig. An empty grid or a
        // missing row gives 0.
        long SubType(int grid)
        {
            var item = session.Items.FirstOrDefault(i => i.Grid == grid);
            if (item is not null && _data.Row("ItemConfig", item.Entry) is { } row)
                return new ItemConfig(row).SubType;
            return 0;
        }
        long main = SubType(MainHandGrid), sub = SubType(ViceHandGrid);
        // Example: main hand subtype 3 with vice 3 gives 31; main 3 with vice 4 gives 30; an empty
        // main hand with vice 4 gives 40. A job attack row with weapon types [3, 1] has the
        // matching key 31.
        return (main > 0 ? main : sub) * 10 + (main > 0 && main == sub ? 1 : 0);
    }

    /// <summary>Shows the current attack form as CurrentAtkSkillId and on the wheel's
    /// normal-attack slots.</summary>
    void ApplyCurrentAttack(GameSession session, DBSkillData state)
    {
        int attack = CurrentAttack(session);
        // WheelAttack records the form last shown, so AttackInputChangedAsync can skip inputs that
        // do not change it.
        session.WheelAttack = attack;
        // Without a form, or without a SkillConfig row for it, the state is left as it was.
        if (attack == 0 || SkillConfig.Get(_data, attack) is not { } row) return;
        state.CurrentAtkSkillId = attack;
        state.SkillWheel.AtkSkillId = attack;
        int career = session.Progress.Career;
        int normal = CareerNormalGroup(career);
        // Slots showing the career's normal attack group, or a normal-attack row from the career's
        // own attack table, are switched to the current form.
        foreach (var slot in state.SkillWheel.WhellSkills.Values)
            if (SkillConfig.Get(_data, slot.SkillConfigId) is { } shown
                && ((int)shown.SkillId == normal || (shown.IsNormalAttack(_data)
                    && TreeAttackGroups(career).Contains((int)shown.SkillId))))
                slot.SkillConfigId = attack;
        // Only a normal-attack form zeroes the other normal-attack groups in the current plan.
        // Shown runs this on a Build copy, so only the pushed snapshot changes.
        if (row.IsNormalAtk != 1) return;
        // One character has one active basic attack.
        foreach (var (group, data) in state.SkillAssignPlans[state.CurrentPlanIndex].SkillAssigns)
        {
            if (group == row.SkillId) continue;
            if (SkillConfig.Get(_data, RealId(group, 1)) is { IsNormalAtk: 1 })
                data.SkillLevel = 0;
        }
    }

    internal Task AttackInputChangedAsync(GameSession session)
    {
        // Before plans are loaded there is nothing shown to refresh.
        if (session.SkillPlans is null) return Task.CompletedTask;
        int attack = CurrentAttack(session);
        if (attack == session.WheelAttack) return Task.CompletedTask;
        // A running normal-attack loop switches to the new form, then the wheel syncs.
        if (session.Attack is { } casting
            && SkillConfig.Get(_data, casting.SkillId) is { } cast
            && cast.IsNormalAttack(_data))
            casting.SkillId = attack;
        return SyncAsync(session);
    }

    internal DBSkillData Shown(GameSession session)
    {
        // The order matters: the attack form rewrites the wheel's normal-attack slots first, and
        // follow-ups and buff modes then replace rows on top of that.
        var state = Build(session);
        ApplyCurrentAttack(session, state);
        ApplyFollowUps(session, state);
        return state;
    }

    public async Task SyncAsync(GameSession session)
    {
        // Loads plans when needed; the load itself may commit.
        if (session.SkillPlans is null) await LoadAsync(session);
        var state = Shown(session);
        // GrantedSkills is a transient layer over Skills; it rides in the
        // response only and is never persisted.
        var p = session.Progress;
        if (p is not null && p.GrantedSkills is { Count: > 0 })
        {
            var plan = state.SkillAssignPlans[state.CurrentPlanIndex];
            foreach (var (group, level) in p.GrantedSkills)
            {
                // Granted groups join the list, and their level replaces the plan entry even when
                // the learned level is higher.
                if (!state.SkillList.Contains(group)) state.SkillList.Add(group);
                plan.SkillAssigns[group] = new SkillData { SkillId = group, SkillLevel = level };
            }
        }
        await CharacterService.SyncAsync(session, SkillDataSync, state, null);
    }

    /// <summary>Checks a plan and, when it is legal, stages its levels and bar into
    /// progress and selects it. Returns 0 or an error code.</summary>
    internal int StageSkillPlan(GameSession session,
        DBSkillData state, RoleProgress progress, int index)
    {
        // An index out of range or a locked plan gives 82 before anything is touched.
        if (index < 0 || index >= PlanCount || index >= state.SkillAssignPlans.Count
            || !state.SkillAssignPlans[index].IsUnlock)
            return 82;

        var plan = state.SkillAssignPlans[index];
        // trees maps each tree group to the job that owns it. attacks holds the normal-attack
        // groups of the whole chain plus every job attack group.
        var trees = Tree(progress.Career).ToDictionary(t => t.Group, t => t.Job);
        var attacks = CareerChain(progress.Career).Select(c =>
            _data.Row("SkillConfig", NormalAttack(c)) is { } row
                ? (int)GameData.Int(row, "_iSkillID") : 0)
            .Where(group => group > 0).ToHashSet();
        foreach (int group in TreeAttackGroups(AnyCareer)) attacks.Add(group);
        // progress.Skills is rebuilt from scratch. Callers pass a clone, so a refusal leaves the
        // live progress intact.
        progress.Skills.Clear();
        foreach (var (group, data) in plan.SkillAssigns)
        {
            // Attack groups at level 1 and queue groups at 0 or 1 hold default levels; they skip
            // the checks and are not recorded as learned.
            if (data.SkillLevel == 1 && attacks.Contains(group)) continue;
            if (data.SkillLevel <= 1 && IsQueueGroup(group)) continue;
            // Any other level must lie in 0..MaxLevel, and a positive level needs the group in
            // this career's tree; otherwise 341. A group without a SkillConfig row has MaxLevel 0,
            // so every positive level fails.
            if (data.SkillLevel < 0 || data.SkillLevel > MaxLevel(group)
                || (!trees.ContainsKey(group) && data.SkillLevel > 0))
                return 341;
            // An entry whose id disagrees with its key gives 82.
            if (data.SkillId != 0 && data.SkillId != group) return 82;
            // Levels above the free initial level are learned ones.
            int basic = Initial(progress, group);
            if (data.SkillLevel > basic)
                progress.Skills[group] = data.SkillLevel;
        }
        var points = SkillPoints(progress);
        // Negative points refuse only when a rank ends up worse than before. Before comes from the
        // committed plan at the same index, or else from live progress. Example: before -2, now -2
        // passes; now -3 gives 307; a rank at 5 before and -1 now also gives 307.
        if (points.Values.Any(v => v < 0))
        {
            var before = session.SkillPlans is { } committed && index < committed.SkillAssignPlans.Count
                ? PlanPoints(progress, committed.SkillAssignPlans[index])
                : SkillPoints(session.Progress);
            if (points.Any(rank => rank.Value < Math.Min(0, before.GetValueOrDefault(rank.Key))))
                return 307;
        }
        // Every learned level must have a skill row.
        if (progress.Skills.Any(kv => RealId(kv.Key, kv.Value) == 0))
            return 319;
        // 333 when a prerequisite of a learned tree skill is not met.
        if (!PrerequisitesMet(progress)) return 333;

        // Plan.SkillPoints drives the client's count of skill points left.
        plan.SkillPoints.Clear();
        foreach (var (rank, unspent) in points) plan.SkillPoints[rank] = Math.Max(0, unspent);

        // Toolbar: ManualLoadSkill entry N-1 is the skill of bar socket N.
        progress.SkillBar.Clear();
        // Sockets beyond BarSlots or beyond the list are ignored. Only entries with a level become
        // bar sockets, stored as the load's id without BarGroup mapping.
        for (int socket = 1; socket <= Math.Min(BarSlots, plan.ManualLoadSkill.Count); socket++)
        {
            var entry = plan.ManualLoadSkill[socket - 1];
            if (entry is not null && entry.SkillId > 0 && Level(progress, entry.SkillId) > 0)
                progress.SkillBar[socket] = entry.SkillId;
        }

        // Selecting the plan is the last step, so a refusal leaves CurrentPlanIndex unchanged.
        // Callers that only validate restore the index themselves.
        state.CurrentPlanIndex = index;
        return 0;
    }

    public async Task SwitchPlanAsync(GameSession session, SwitchPlanReq req)
    {
        // A switch into the plan already in use commits nothing but still succeeds.
        bool changed = false;
        // The lock covers build, staging, commit, response and sync. Plan-change callbacks run
        // after it is released.
        using (await CharacterService.Lock(session))
        {
        var state = Build(session);
        // The plan is staged on a clone; nothing becomes visible before the commit.
        var candidate = CharacterService.GenreCloneProgress(session.Progress);
        // The index and unlock checks short-circuit before the cooldown, so an out-of-range index
        // is never used to read a plan.
        int result = req.Plan is < 0 or >= PlanCount || !state.SkillAssignPlans[req.Plan].IsUnlock
            ? 82
            : PlanSwitchCooldownError(session);
        if (result == 0) result = StageSkillPlan(session, state, candidate, req.Plan);
        // Staging has already set state.CurrentPlanIndex. A switch to the plan in use is staged
        // but commits nothing and leaves the cooldown timestamp as it was.
        if (result == 0 && req.Plan != session.SkillPlans!.CurrentPlanIndex)
        {
            // The cooldown timestamp is set only when the commit callback runs.
            await CommitAsync(session, state, candidate, "cd13c/skill-switch",
                              () => session.SkillPlanSwitchUtc = DateTime.UtcNow);
            changed = true;
        }
        await session.SendGameAsync(SwitchPlan, new SwitchPlanResp { Result = result, Plan = req.Plan, Flag = 0 });
        // The sync follows the response, also when the switch committed nothing.
        if (result == 0) await SyncAsync(session);
        }

        if (changed) await OnActivePlanChangedAsync(session);
    }

    public async Task RenamePlanAsync(GameSession session, SkillPlanChangeNameReq req)
    {
        using var held = await CharacterService.Lock(session);
        // The name length counts code points, not UTF-16 units.
        int result = req.Plan is >= 0 and < PlanCount
                        && session.SkillPlans!.SkillAssignPlans[req.Plan].IsUnlock
                        && !string.IsNullOrWhiteSpace(req.Name)
                        && !req.Name.Any(char.IsControl)
                        && req.Name.EnumerateRunes().Count() <= Parameter("SchemeNameNumMax", 8)
                     ? 0 : 82;
        if (result == 0)
        {
            // Only the name changes. Renaming is allowed in combat and has no cooldown.
            var renamed = session.SkillPlans!.Clone();
            renamed.SkillAssignPlans[req.Plan].Name = req.Name;
            await CommitAsync(session, renamed, null, "cd13c/skill-rename");
        }
        await session.SendGameAsync(PlanNameChange, new SkillPlanChangeNameResp
        {
            Result = result,
            Plan = req.Plan,
            Name = result == 0 ? req.Name : "",
        });
        if (result == 0) await SyncAsync(session);
    }

    /// <summary>
    /// Same handler under a second name.
    /// </summary>
    public Task ChangeNameAsync(GameSession session, SkillPlanChangeNameReq req) =>
        RenamePlanAsync(session, req);

    static bool InCombat(GameSession session) => (session.StatusBits & FightBit) != 0;

    /// <summary>82 in combat, 161 within SchemeCD seconds of the last switch, else 0.</summary>
    internal int PlanSwitchCooldownError(GameSession session) =>
        InCombat(session)
            ? 82
            : DateTime.UtcNow - session.SkillPlanSwitchUtc
                < TimeSpan.FromSeconds(Parameter("SchemeCD", 3))
                ? 161 : 0;

    /// <summary>
    /// Runs the Learned callbacks one after another. An exception in one stops the ones after it.
    /// </summary>
    internal async Task OnActivePlanChangedAsync(GameSession session)
    {
        foreach (var callback in Learned)
            await callback(session);
    }

    /// <summary>Copies the staged skills and bar into the live progress object.</summary>
    internal static void CopySkills(RoleProgress from, RoleProgress to)
    {
        // Only SourceRevision, Skills and SkillBar are copied; the other fields of to are kept.
        to.SourceRevision = from.SourceRevision;
        to.Skills.Clear();
        foreach (var (group, level) in from.Skills) to.Skills[group] = level;
        to.SkillBar.Clear();
        foreach (var (socket, group) in from.SkillBar) to.SkillBar[socket] = group;
    }

    /// <summary>_iSkillAdvanced group to the skill group that advances from it.</summary>
    Dictionary<int, int> UpgradeGroups() =>
        _upgradedGroupByBase ??= _data.Table("SkillConfig").Values
            .Where(r => GameData.Int(r, "_iMode") == 0 && GameData.Int(r, "_iLevel") == 1
                        && GameData.Int(r, "_iSkillAdvanced") > 0)
            .GroupBy(r => (int)GameData.Int(r, "_iSkillAdvanced"))
            .ToDictionary(g => g.Key, g => (int)GameData.Int(g.First(), "_iSkillID"));

    public async Task PlanUpdateAsync(GameSession session, SkillGrowthSkillPlanUpdateReq req)
    {
        // The snapshot, legality check and commit are one atomic step: two
        // SP-paid plan updates racing over connections would snapshot the same
        // state, and the second commit's pruning would discard the first's
        // Skills levels and points in its response and in the database.
        bool learned = false;
        using (await CharacterService.Lock(session))
        {
        var progress = session.Progress!;
        var state = Build(session);
        // Out-of-range and locked plans give 82. trees is the set of groups that may carry a
        // learned level.
        int code = req.Plan is < 0 or >= PlanCount || !state.SkillAssignPlans[req.Plan].IsUnlock
            ? 82 : 0;
        var trees = Tree(progress.Career).Select(t => t.Group).ToHashSet();
        if (code == 0)
        {
            var plan = state.SkillAssignPlans[req.Plan];
            // Each requested level is checked and written into the plan copy in turn. The first
            // failure stops the loop, and nothing is committed.
            foreach (var (group, data) in req.LevelUpList)
            {
                if (!trees.Contains(group)) { code = 341; break; }
                if (data.SkillId != 0 && data.SkillId != group) { code = 82; break; }
                if (data.SkillLevel > MaxLevel(group)) { code = 319; break; }
                // Below the free level only a refund to 0 of a skill that has a
                // prerequisite is allowed.
                if (data.SkillLevel < 0
                    || data.SkillLevel < Initial(progress, group)
                    && !RefundsWithPrerequisite(progress, group, data.SkillLevel))
                { code = 82; break; }
                // The stored level is at least the free level, so an allowed refund to 0 is stored
                // as the free level.
                plan.SkillAssigns[group] = new SkillData
                {
                    SkillId = group,
                    SkillLevel = Math.Max(data.SkillLevel, Initial(progress, group)),
                };
            }
            // Raising a group whose upgrade group already has a level in the edited plan gives
            // 333. The rise is measured against the committed plan, not the built copy.
            if (code == 0)
                foreach (var (group, data) in req.LevelUpList)
                    if (data.SkillLevel > (session.SkillPlans!.SkillAssignPlans[req.Plan].SkillAssigns
                            .GetValueOrDefault(group)?.SkillLevel ?? 0)
                        && UpgradeGroups().TryGetValue(group, out int upgradeGroup)
                        && plan.SkillAssigns.GetValueOrDefault(upgradeGroup)?.SkillLevel > 0)
                    { code = 333; break; }
            if (code == 0)
            {
                // Staging selects the plan, and restoring current keeps the active plan. An update
                // to another plan is therefore only validated and saved.
                var candidate = CharacterService.GenreCloneProgress(progress);
                int current = state.CurrentPlanIndex;
                code = StageSkillPlan(session, state, candidate, req.Plan);
                state.CurrentPlanIndex = current;
                if (code == 0)
                {
                    PruneLoads(plan, candidate);
                    // Progress is written only when the updated plan is the active one.
                    await CommitAsync(session, state, req.Plan == current ? candidate : null,
                                      "cd13c/skill-update");
                    learned = true;
                    await SyncAsync(session);
                }
            }
        }

        _log.LogInformation("{Name} learns {Skills}: {Result}", session.Role.Name,
            string.Join(",", req.LevelUpList.Select(kv => $"{kv.Key}:{kv.Value.SkillLevel}")),
            code == 0 ? "ok" : "refused");
        // The response follows the sync. Learned callbacks run after the lock is released, and
        // only on success.
        await session.SendGameAsync(PlanUpdate, new SkillGrowthSkillPlanUpdateResp { Result = code });
        }
        if (learned) foreach (var callback in Learned)
            await callback(session);
    }

    internal async Task<string> GmLearnAllAsync(GameSession session, bool learn)
    {
        RoleProgress progress;
        int learned;
        using (await CharacterService.Lock(session))
        {
        var state = Build(session);
        var plan = state.SkillAssignPlans[state.CurrentPlanIndex];
        // A GM grant sets levels and does not charge skill points.
        progress = CharacterService.GenreCloneProgress(session.Progress);
        // With learn false, Skills stays empty, so the current plan is reset to its free levels.
        progress.Skills.Clear();
        if (learn)
        {
            var tree = Tree(progress.Career).Select(t => t.Group).ToList();
            // Candidates are tree groups that can rise above their free level, have a row at max
            // level, and are not the base of an upgrade group in the same tree.
            var upgraded = UpgradeGroups();
            // Skills are retried until none more meets its prerequisites;
            // the rest are skipped.
            var pending = tree.Where(g => MaxLevel(g) > Initial(progress, g)
                && RealId(g, MaxLevel(g)) > 0
                && (!upgraded.TryGetValue(g, out var atop) || !tree.Contains(atop))).ToList();
            // Each pass tries every pending group at max level and keeps it when the prerequisites
            // of all learned groups hold; passes repeat while any group was kept. Example: if B
            // needs A at 3 and a pass tries B first, B is dropped and A kept, and the next pass
            // keeps B.
            for (bool retry = true; retry;)
            {
                retry = false;
                foreach (int g in pending.ToArray())
                {
                    progress.Skills[g] = MaxLevel(g);
                    if (PrerequisitesMet(progress)) { pending.Remove(g); retry = true; }
                    else progress.Skills.Remove(g);
                }
            }
        }
        // Each listed group is written with Level of the staged progress, so the current plan
        // mirrors it.
        foreach (int group in state.SkillList)
            plan.SkillAssigns[group] = new SkillData { SkillId = group, SkillLevel = Level(progress, group) };
        plan.SkillPoints.Clear();
        foreach (var (rank, unspent) in SkillPoints(progress))
            plan.SkillPoints[rank] = Math.Max(0, unspent);
        PruneLoads(plan, progress);
        // Commits the clone directly without StageSkillPlan; its SkillBar stays as cloned.
        await CommitAsync(session, state, progress, "cd13c/skill-gm");
        await SyncAsync(session);
        // The count is the number of groups set to max level.
        learned = progress.Skills.Count;
        }
        await OnActivePlanChangedAsync(session);
        return learn
            ? $"{learned} skills learned at their max level (no skill points charged)."
            : "Skills cleared to their free levels.";
    }

    /// <summary>Points spent on learned levels above their free level.</summary>
    public int SpentPoints(RoleProgress p) =>
        p.Skills.Sum(kv => Math.Max(0, kv.Value - Initial(p, kv.Key)));

    /// <summary>
    /// Per rank: only tree nodes whose owning career has that rank are counted, each group once.
    /// </summary>
    public int SpentPoints(RoleProgress p, int rank) =>
        Tree(p.Career).Where(t => Rank(t.Job) == rank).Select(t => t.Group).Distinct()
            .Sum(g => Math.Max(0, p.Skills.GetValueOrDefault(g) - Initial(p, g)));

    /// <summary>A refund to 0 is allowed for a skill whose free-level row requires
    /// a pre-skill at a positive level.</summary>
    bool RefundsWithPrerequisite(RoleProgress p, int group, int target) =>
        target == 0
        && SkillConfig.Get(_data, RealId(group, Initial(p, group))) is { } row
        && row.PreSkillRequired.Any(pre => pre is { Length: 2 } && pre[1] > 0);

    /// <summary>Every tree skill learned above its free level meets its
    /// _kPreSkillRequired pairs: the pre-skill at least at the given level, or
    /// not learned at all for -1.</summary>
    bool PrerequisitesMet(RoleProgress p)
    {
        var groups = Tree(p.Career).Select(t => t.Group).ToHashSet();
        foreach (int group in groups)
        {
            // Groups at or below their free level are not checked.
            int level = Level(p, group);
            if (level <= Initial(p, group)) continue;
            // A learned level without a row fails outright.
            if (_data.Row("SkillConfig", RealId(group, level)) is not { } row) return false;
            // A row without the _kPreSkillRequired array has no requirement.
            if (!row.TryGetProperty("_kPreSkillRequired", out var pres)
                || pres.ValueKind != JsonValueKind.Array)
                continue;
            foreach (var pre in pres.EnumerateArray())
            {
                // Entries that are not arrays of at least two numbers are skipped.
                if (pre.ValueKind != JsonValueKind.Array || pre.GetArrayLength() < 2) continue;
                if (GameData.Number(pre[0]) is not { } preGroup
                    || GameData.Number(pre[1]) is not { } needed)
                    continue;
                // A pre-skill outside the tree counts as not held. Example: pair [12, 3] with
                // group 12 at level 2 fails; pair [12, -1] fails once group 12 has any level.
                // Level includes floors and granted levels.
                int held = groups.Contains((int)preGroup) ? Level(p, (int)preGroup) : 0;
                if (needed == -1 ? held > 0 : needed > 0 && held < needed) return false;
            }
        }
        return true;
    }

    void PruneLoads(SkillPlan plan, RoleProgress progress)
    {
        // Loads whose group has no level in this progress are blanked in place, so socket
        // positions hold. The rest are capped at the learned level.
        foreach (var loads in new[] { plan.ManualLoadSkill, plan.AutoLoadSkill })
            foreach (var load in loads)
                if (load.SkillId > 0)
                {
                    int unlocked = Level(progress, load.SkillId);
                    if (unlocked <= 0) { load.SkillId = 0; load.SkillLevel = 0; }
                    else load.SkillLevel = Math.Min(load.SkillLevel, unlocked);
                }
        // Queue entries no longer learned are removed, the rest clamped to the
        // learned level.
        foreach (int slot in plan.SkillQueue.Keys.ToArray())
        {
            var entry = plan.SkillQueue[slot];
            int unlocked = Level(progress, entry.SkillId);
            if (entry.SkillId > 0 && unlocked <= 0)
                plan.SkillQueue.Remove(slot);
            else if (entry.SkillId > 0)
                entry.SkillLevel = Math.Min(entry.SkillLevel, unlocked);
        }
        CompactQueue(plan);
    }

    static void CompactQueue(SkillPlan plan)
    {
        // Empty entries are dropped; an empty queue keeps one blank slot 0.
        foreach (var (slot, entry) in plan.SkillQueue.ToArray())
            if (entry.SkillId <= 0) plan.SkillQueue.Remove(slot);
        // Slot keys are not renumbered, so gaps between the remaining slots stay.
        if (plan.SkillQueue.Count == 0) plan.SkillQueue[0] = new SkillData();
    }

    public async Task LoadAsync(GameSession session, SkillLoadReq req)
    {
        using var held = await CharacterService.Lock(session);
        var progress = session.Progress!;
        // Edits a Build copy of the current plan.
        var plans = Build(session);
        var plan = plans.SkillAssignPlans[plans.CurrentPlanIndex];
        var loads = req.IsManual ? plan.ManualLoadSkill : plan.AutoLoadSkill;
        // A manual list with nothing set is first filled from the default Bar, so the edit starts
        // from what the wheel showed.
        if (req.IsManual && loads.All(skill => skill.SkillId == 0))
            foreach (var (bar, group) in Bar(progress))
            {
                while (loads.Count < bar) loads.Add(new SkillData());
                loads[bar - 1] = new SkillData { SkillId = group, SkillLevel = Level(progress, group) };
            }
        // socket here is a 0-based list index, and bar socket socket+1 in StageSkillPlan.
        int socket = req.SocketNum, operation = (int)req.OpType;
        int shown = req.Info?.SkillId ?? 0;

        // Two ids match when equal, or when both map to the same positive bar group, so different
        // forms of one attack count as one skill.
        bool SameBarGroup(int stored, int wanted) =>
            stored == wanted
            || stored > 0 && BarGroup(progress, stored) is var actual && actual > 0
               && actual == BarGroup(progress, wanted);

        // Combat, a socket outside 0..5 and an operation outside 1..3 all give 82.
        int code = InCombat(session) || socket is < 0 or >= BarSlots || operation is < 1 or > 3
            ? 82 : 0;
        if (code == 0 && operation == 2)
        {
            // A clear (2) needs the socket to hold the shown skill, and a manual bar must keep at
            // least one skill.
            if (socket >= loads.Count || !SameBarGroup(loads[socket].SkillId, shown)
                || req.IsManual && loads.Count(skill => skill.SkillId > 0) <= 1)
                code = 82;
        }
        else if (code == 0)
        {
            // A load (1) or replace (3) needs a learned active group and a requested level from 1
            // to the learned level. A replace also needs the socket to hold ReplaceInfo's skill.
            // Failures give 3002.
            int level = Level(progress, shown);
            if (shown <= 0 || level <= 0 || !IsActive(shown)
                || req.Info.SkillLevel < 1 || req.Info.SkillLevel > level
                || operation == 3 && (socket >= loads.Count
                    || !SameBarGroup(loads[socket].SkillId, req.ReplaceInfo?.SkillId ?? 0)))
                code = 3002;
        }
        if (code == 0)
        {
            while (loads.Count <= socket) loads.Add(new SkillData());
            if (operation == 2) loads[socket] = new SkillData();
            else
            {
                // A skill sits in one socket: loading it clears any other socket
                // holding its bar group.
                foreach (var other in loads.Where(other => SameBarGroup(other.SkillId, shown)))
                {
                    other.SkillId = 0;
                    other.SkillLevel = 0;
                }
                // The request's entry is stored as sent, id and level.
                loads[socket] = req.Info.Clone();
            }
            if (req.IsManual)
            {
                // A manual bar change is staged like a plan so the live bar follows.
                var preview = CharacterService.GenreCloneProgress(progress);
                // A staging failure becomes the response code and skips the commit.
                int words = StageSkillPlan(session, plans, preview, plans.CurrentPlanIndex);
                if (words != 0) code = words;
                else await CommitAsync(session, plans, preview, "cd13c/skill-load");
            }
            else await CommitAsync(session, plans, null, "cd13c/skill-load");
            if (code == 0)
            {
                session.SkillPlans = plans;
                await SyncAsync(session);
            }
        }
        // The response follows the sync, on success and on refusal.
        await session.SendGameAsync(SkillLoad, new SkillLoadResp { Result = code, IsManual = req.IsManual });
    }

    public async Task ResetAsync(GameSession session, SkillResetReq req)
    {
        bool changed = false;
        using (await CharacterService.Lock(session))
        {
        var plans = Build(session);
        // Out-of-range or locked plans and combat all give 82.
        int code = req.Plan is < 0 or >= PlanCount || !plans.SkillAssignPlans[req.Plan].IsUnlock || InCombat(session)
            ? 82 : 0;
        if (code == 0)
        {
            // Every skill returns to its free level, the normal attack to 1.
            var plan = plans.SkillAssignPlans[req.Plan];
            foreach (var (group, data) in plan.SkillAssigns)
                data.SkillLevel = IsNormalGroup(session.Progress, group)
                    ? 1 : Initial(session.Progress, group);
            // Staging validates the reset plan, and CurrentPlanIndex is restored, so resetting
            // another plan only rewrites its saved levels.
            var candidate = CharacterService.GenreCloneProgress(session.Progress);
            int current = plans.CurrentPlanIndex;
            code = StageSkillPlan(session, plans, candidate, req.Plan);
            plans.CurrentPlanIndex = current;
            if (code == 0)
            {
                PruneLoads(plan, candidate);
                // Only a reset of the active plan writes progress and runs the plan-change
                // callbacks.
                if (req.Plan == current)
                {
                    await CommitAsync(session, plans, candidate, "cd13c/skill-reset");
                    changed = true;
                }
                else await CommitAsync(session, plans, null, "cd13c/skill-reset");
                session.SkillPlans = plans;
                await SyncAsync(session);
            }
        }
        await session.SendGameAsync(SkillReset, new SkillResetResp { Result = code, Plan = req.Plan });
        }
        if (changed) await OnActivePlanChangedAsync(session);
    }

    /// <summary>Sets the genre of the current plan.</summary>
    public async Task SwitchGenreAsync(GameSession session, SkillSwitchGenreReq req)
    {
        using var held = await CharacterService.Lock(session);
        // Any non-negative genre is accepted. Levels don't change, so nothing is staged.
        int code = req.Genre < 0 ? 82 : 0;
        if (code == 0)
        {
            var plans = Build(session);
            plans.SkillAssignPlans[plans.CurrentPlanIndex].SkillGenre = req.Genre;
            await CommitAsync(session, plans, null, "cd13c/skill-genre");
            await SyncAsync(session);
        }
        await session.SendGameAsync(SwitchGenre, new SkillSwitchGenreResp { Result = code });
    }

    public async Task QueueUpdateAsync(GameSession session, SkillQueueUpdateReq req)
    {
        using var held = await CharacterService.Lock(session);
        var plans = Build(session);
        int operation = (int)req.OpType;
        int groupId = req.Info?.SkillId ?? 0;
        // Only the active plan's queue may change, outside combat, at an index below QueueNum
        // (default 12), with an operation of 1 to 3.
        int code = req.Plan is < 0 or >= PlanCount || !plans.SkillAssignPlans[req.Plan].IsUnlock
            || req.Plan != plans.CurrentPlanIndex
            || InCombat(session) || req.QueueIndex < 0 || req.QueueIndex >= Parameter("QueueNum", 12)
            || operation is < 1 or > 3
            ? 82 : 0;
        if (code == 0)
        {
            var plan = plans.SkillAssignPlans[req.Plan];
            var current = plan.SkillQueue.GetValueOrDefault(req.QueueIndex);
            // Adding (1) or replacing (3) needs a learned, queueable group whose upgrade is not
            // learned, at a requested level from 1 to the learned level; otherwise 3002.
            if (operation != 2)
            {
                var row = _data.Row("SkillConfig", RealId(groupId, 1));
                int level = Level(session.Progress, groupId);
                if (groupId <= 0 || level <= 0 || row is null
                    // Queueable by QueueEligibility when set, else by _iQueue 1;
                    // not once the skill's upgrade is learned.
                    || !(QueueEligibility?.Invoke(session, groupId)
                         ?? GameData.Int(row.Value, "_iQueue") == 1)
                    || UpgradeGroups().TryGetValue(groupId, out int upgrade) && Level(session.Progress, upgrade) > 0
                    || req.Info.SkillLevel < 1 || req.Info.SkillLevel > level)
                    code = 3002;
            }
            // Removing (2) needs the slot to hold exactly that group.
            if (code == 0 && operation == 2 && (groupId <= 0 || current == null
                || current.SkillId <= 0 || current.SkillId != groupId))
                code = 82;
            // Operation 3 also needs an occupied slot.
            if (code == 0 && operation == 3 && (current == null || current.SkillId <= 0))
                code = 82;
            if (code == 0)
            {
                if (operation == 2) plan.SkillQueue.Remove(req.QueueIndex);
                else
                {
                    // Remove any prior dup, then place/overwrite the target slot.
                    foreach (var (slot, queued) in plan.SkillQueue.ToArray())
                        if (queued.SkillId == groupId) plan.SkillQueue.Remove(slot);
                    // Example: with queue {0: A, 1: B}, adding B at 0 removes slot 1 and then
                    // writes slot 0, leaving {0: B}.
                    plan.SkillQueue[req.QueueIndex] = req.Info.Clone();
                }
                CompactQueue(plan);
                // Queue edits don't touch progress, so no staging is needed.
                await CommitAsync(session, plans, null, "cd13c/skill-queue");
                await SyncAsync(session);
            }
        }
        await session.SendGameAsync(QueueUpdate, new SkillQueueUpdateResp { Result = code, Plan = req.Plan });
    }

    Dictionary<long, long>? _followUps;

    /// <summary>Buff id to the auto-assembled active skill it grants; skills that
    /// are tree nodes are left out.</summary>
    Dictionary<long, long> FollowUps => _followUps ??= BuildFollowUps();

    Dictionary<long, long> BuildFollowUps()
    {
        // Every cell of every tree row, from all careers.
        var treeNodes = SkillTreeConfig.All(_data)
            .SelectMany(r => new[] { r.X1, r.X2, r.X3, r.X4, r.X5, r.X6, r.X7 }).ToHashSet();
        var byBuff = new Dictionary<long, long>();
        // Each Buff1 entry's first element is a buff id. The buff's LogicData must list exactly
        // one skill that is an auto-assembled active skill, neither the source skill nor a tree
        // node.
        foreach (var row in SkillConfig.All(_data))
            foreach (var buff in row.Buff1)
            {
                if (buff is not { Length: >= 1 }) continue;
                long status = buff[0];
                if (BuffConfig.Get(_data, status) is not { LogicData: [var skill] } effect
                    // only effects listing exactly one skill
                    || SkillConfig.Get(_data, skill) is not { BasicType: 1, AutoAssembly: 1 } target
                    || target.SkillId == row.SkillId || treeNodes.Contains(target.SkillId)) continue;
                // A later row overwrites an earlier one for the same buff.
                byBuff[status] = skill;
            }
        return byBuff;
    }

    /// <summary>
    /// A buff counts while its expiry lies after MonsterService.NowMs.
    /// </summary>
    static bool Live(GameSession session, long status) =>
        session.Buffs.Any(b => b.ConfigId == status && b.ExpireMs > MonsterService.NowMs);

    /// <summary>The row shown for a row: each follow-up whose buff is live replaces
    /// it, followed up to four steps.</summary>
    internal long FollowUpOf(GameSession session, long rowId)
    {
        // At each step, the first Buff1 entry with a follow-up decides. A live buff moves the
        // shown row to that follow-up; an inactive one leaves it, but the walk still goes on.
        // Example: R's buff b1 maps to F1 and F1's buff b2 to F2, with F2 having none; b1 live and
        // b2 expired gives F1.
        long shown = rowId;
        for (int depth = 0; depth < MaxFollowUps; depth++)
        {
            if (SkillConfig.Get(_data, rowId) is not { } row) break;
            long next = 0;
            foreach (var buff in row.Buff1)
            {
                if (buff is not { Length: >= 1 }) continue;
                if (FollowUps.TryGetValue(buff[0], out long follow))
                {
                    next = follow;
                    if (!Live(session, buff[0])) break;   // not shown while the buff is inactive
                    shown = follow;
                    break;
                }
            }
            if (next == 0) break;
            rowId = next;
        }
        return shown;
    }

    /// <summary>The active buff mapping to the shown follow-up skill, if any.</summary>
    internal ActiveBuff? FollowUpStatus(GameSession session, SkillConfig row)
    {
        // Returns the first live buff whose follow-up row has the same group and level as the
        // given row.
        long now = MonsterService.NowMs;
        foreach (var buff in session.Buffs)
            if (buff.ExpireMs > now && FollowUps.TryGetValue(buff.ConfigId, out long follow)
                && SkillConfig.Get(_data, follow) is { } target
                && target.SkillId == row.SkillId && target.Level == row.Level)
                return buff;
        return null;
    }

    /// <summary>Applies the buff-driven presentation of one wheel snapshot:
    /// follow-ups, then mode rows.</summary>
    void ApplyFollowUps(GameSession session, DBSkillData state)
    {
        // Every occupied wheel slot, not only bar sockets, goes through the follow-up walk.
        foreach (var slot in state.SkillWheel.WhellSkills.Values)
            if (slot.SkillConfigId > 0)
                slot.SkillConfigId = (int)FollowUpOf(session, slot.SkillConfigId);
        ApplyBuffModes(session, state);
        // FollowUpsShown records the statuses folded into this push, so RefreshFollowUpsAsync can
        // detect a change.
        session.FollowUpsShown = ShownStatuses(session);
    }

    /// <summary>Statuses the last push folded something for: live follow-up
    /// buffs and the bar's buff modes.</summary>
    string ShownStatuses(GameSession session) =>
        string.Join(',', session.Buffs
            .Where(b => b.ExpireMs > MonsterService.NowMs && FollowUps.ContainsKey(b.ConfigId))
            .Select(b => b.ConfigId).Order()) + "|" +
        ShownModes(session);

    Dictionary<(long, long, long), long>? _modeRows;

    /// <summary>(skill id, level, mode) to the row of that mode.</summary>
    Dictionary<(long, long, long), long> ModeRows =>
        _modeRows ??= SkillConfig.All(_data).Where(r => r.Mode > 0)
            .GroupBy(r => (r.SkillId, r.Level, r.Mode))
            .ToDictionary(g => g.Key, g => g.First().Id);

    /// <summary>The _iMode a live buff selects for a row, 0 when none. end is the
    /// latest expiry, 0 when a buff lasts until spent.</summary>
    long BuffMode(GameSession session, SkillConfig row, out long end)
    {
        // end collects the latest expiry among buffs that give a mode.
        end = 0;
        bool gave = false, untilSpent = false;
        long now = MonsterService.NowMs;
        int group = (int)row.SkillId;
        int[] categories = SkillParameterRules.CategoriesOf(_data, row.Row);
        foreach (var buff in session.Buffs)
            if (buff.ExpireMs > now && GivesMode(buff, group, categories))
            { gave = true; untilSpent |= buff.UntilSpent; end = Math.Max(end, buff.ExpireMs); }
        if (!gave) return 0;
        // Any until-spent buff sets end to 0.
        if (untilSpent) end = 0;
        // The mode comes from SkillParameterRules for the session's active parameters. It is
        // dropped unless a row exists for that skill, level and mode.
        long mode = SkillParameterRules.Mode(group, categories,
                                             SkillParameterRules.Active(session, _data));
        return ModeRows.ContainsKey((row.SkillId, row.Level, mode)) ? mode : 0;
    }

    /// <summary>
    /// A buff gives a mode when any of its modifiers has type 15 and matches the group or its
    /// categories.
    /// </summary>
    bool GivesMode(ActiveBuff buff, int group, int[] tags) =>
        SkillParameterRules.BuffModifiers(_data, buff.ConfigId)
            .Any(mod => mod.Type == 15 && SkillParameterRules.Matches(mod, group, tags));

    /// <summary>Swaps bar rows of sockets 1..6 for the mode row a live buff selects.</summary>
    void ApplyBuffModes(GameSession session, DBSkillData state)
    {
        foreach (var (bar, slot) in state.SkillWheel.WhellSkills)
        {
            if (bar is < 1 or > BarSlots) continue;
            // Only mode 0 rows are swapped, so a row already swapped is not swapped again.
            if (SkillConfig.Get(_data, slot.SkillConfigId) is not { Mode: 0 } row) continue;
            long mode = BuffMode(session, row, out long end);
            if (mode == 0
                || !ModeRows.TryGetValue((row.SkillId, row.Level, mode), out var id)) continue;
            slot.SkillConfigId = (int)id;
            slot.Enable = true;
            slot.Mode = (int)mode;
            slot.HighlightEndTimeMs = end;
        }
    }

    string ShownModes(GameSession session)
    {
        if (session.Progress is null) return "";
        var live = new List<string>();
        // One "group:mode:end" entry per distinct bar group with a live mode, in group order, so
        // the string changes when a mode or its expiry changes.
        foreach (int group in session.Progress.SkillBar.Values.Distinct().Order())
            if (Level(session.Progress, group) is var level && level > 0
                && SkillConfig.Get(_data, RealId(group, level)) is { } row)
            {
                if (BuffMode(session, row, out long end) is var mode and > 0)
                    live.Add($"{group}:{mode}:{end}");
            }
        return string.Join(',', live);
    }

    internal async Task RefreshFollowUpsAsync(GameSession session)
    {
        // Resync only once the skill data was sent and the shown statuses changed.
        if (session.SkillPlans is null || !session.Synced.ContainsKey(SkillDataSync)
            || ShownStatuses(session) == session.FollowUpsShown) return;
        await SyncAsync(session);
    }

    /// <summary>GM command: puts a profession's skill build for the reached job rank
    /// and level on the current plan, free of points; build skills outside the
    /// career's tree are listed.</summary>
    internal async Task<string> GmProfessionSkillsAsync(GameSession session, long profession)
    {
        bool learned = false;
        string reply;
        using (await CharacterService.Lock(session))
        {
        var progress = session.Progress!;
        // Example: at rank 2, JobLevel 10, builds of rank 1 at any level and of rank 2 up to level
        // 10 qualify; the highest rank, then level, wins. When none qualifies, the method returns
        // early without changes.
        int rank = Rank(progress.Career);
        // Highest build of the profession this ladder position has reached:
        // max JobRank, then max JobLevel.
        if (JobProfessSkillConfig.All(_data)
            .Where(r => r.ProfessionId == profession
                        && (r.JobRank < rank || (r.JobRank == rank && r.JobLv <= progress.JobLevel)))
            .OrderByDescending(r => r.JobRank).ThenByDescending(r => r.JobLv)
            .Cast<JobProfessSkillConfig?>().FirstOrDefault() is not { } build)
            return $"Profession {profession} has no skill build up to job rank {rank}.";

        var state = Build(session);
        var plan = state.SkillAssignPlans[state.CurrentPlanIndex];
        // The current plan is reset to free levels, with the normal attack at 1, before the build
        // is applied.
        foreach (var (group, data) in plan.SkillAssigns)
            data.SkillLevel = IsNormalGroup(progress, group) ? 1 : Initial(progress, group);
        var unlocked = Tree(progress.Career).Select(t => t.Group).ToHashSet();
        var outside = new List<long>();
        // DescData holds SkillConfig row ids. Each tree row sets its group to the row's level,
        // floored at the free level; ids not found or outside the tree are reported.
        foreach (long id in build.DescData)
        {
            if (SkillConfig.Get(_data, id) is { } row && unlocked.Contains((int)row.SkillId))
            {
                int group = (int)row.SkillId;
                plan.SkillAssigns[group] = new SkillData { SkillId = group, SkillLevel = Math.Max((int)row.Level, Initial(progress, group)) };
            }
            else outside.Add(id);
        }
        // A refused build leaves the committed plan unchanged.
        var candidate = CharacterService.GenreCloneProgress(progress);
        // Staging checks points, rows and prerequisites; a refusal commits nothing.
        int code = StageSkillPlan(session, state, candidate, state.CurrentPlanIndex);
        if (code != 0) return $"Skill build {build.Id} refused (error {code}).";
        PruneLoads(plan, candidate);
        await CommitAsync(session, state, candidate, "cd13c/skill-gm-profession");
        await SyncAsync(session);
        learned = true;
        // The count leaves out the ids reported as outside.
        reply = $"Skill build {build.Id}: {build.DescData.Length - outside.Count} skills" +
                (outside.Count > 0 ? ", not in this career's tree: " + string.Join(' ', outside) + "." : ".");
        }
        if (learned) foreach (var callback in Learned)
            await callback(session);
        return reply;
    }

    /// <summary>GM command: rows straight onto the current plan's manual bar
    /// (socket i+1; 0 clears a socket), each at most at its learned level.</summary>
    internal async Task<string> GmSkillBarAsync(GameSession session, IReadOnlyList<long> rows)
    {
        using var held = await CharacterService.Lock(session);
        var progress = session.Progress!;
        var state = Build(session);
        var selected = state.SkillAssignPlans[state.CurrentPlanIndex];
        selected.ManualLoadSkill.Clear();
        var empty = new List<long>();
        // Only the first six ids become sockets; ids after those are reported.
        foreach (long id in rows.Take(6))
        {
            var row = SkillConfig.Get(_data, id);
            // A normal-attack row maps to the career's normal attack group, and an unknown id
            // gives group 0.
            int group = row is not { } config ? 0
                : config.IsNormalAtk == 1 ? CareerNormalGroup(progress.Career) : (int)config.SkillId;
            int level = group > 0 ? Level(progress, group) : 0;
            // A socket holds a learned active skill, each skill once.
            bool bar = level > 0 && IsActive(group)
                       && selected.ManualLoadSkill.All(load => load.SkillId != group);
            // A 0 leaves the socket empty without being reported.
            if (!bar && id != 0) empty.Add(id);
            // The level is capped by both the learned level and the row's own level.
            selected.ManualLoadSkill.Add(bar
                ? new SkillData { SkillId = group, SkillLevel = Math.Min(level, (int)row!.Value.Level) }
                : new SkillData());
        }
        if (selected.ManualLoadSkill.Count == 0) selected.ManualLoadSkill.Add(new SkillData());
        var candidate = CharacterService.GenreCloneProgress(progress);
        // Staging turns the manual loads into the live bar; a refusal commits nothing.
        int code = StageSkillPlan(session, state, candidate, state.CurrentPlanIndex);
        if (code != 0) return $"Skill bar refused (error {code}).";
        await CommitAsync(session, state, candidate, "cd13c/skill-gm-bar");
        await SyncAsync(session);
        empty.AddRange(rows.Skip(6).Where(id => id != 0));
        int filled = selected.ManualLoadSkill.Count(load => load.SkillId > 0);
        return $"Skill bar: {filled} skills" +
               (empty.Count > 0 ? ", left out (not learned, passive or no slot): " + string.Join(' ', empty) + "." : ".");
    }

    /// <summary>GM command: the current plan's skill queue becomes the given
    /// sequence in slots 0..n-1, each at the skill's learned level. Skills that
    /// are not learned or not queueable are left out.</summary>
    internal async Task<string> GmSkillQueueAsync(GameSession session, IReadOnlyList<int> groups)
    {
        using var held = await CharacterService.Lock(session);
        var progress = session.Progress!;
        var state = Build(session);
        var queue = state.SkillAssignPlans[state.CurrentPlanIndex].SkillQueue;
        queue.Clear();
        // Slots fill densely from 0, up to QueueNum (default 12).
        int maximum = Parameter("QueueNum", 12);
        var skipped = new List<int>();
        foreach (int group in groups)
        {
            int level = Level(progress, group);
            // Queueable by QueueEligibility when set, else by _iQueue 1.
            bool eligible = SkillConfig.Get(_data, RealId(group, 1)) is { } row
                            && (QueueEligibility?.Invoke(session, group) ?? row.Queue == 1);
            // Unlearned, unqueueable, duplicate and overflowing groups are reported and skipped.
            if (level <= 0 || !eligible || queue.Count >= maximum
                || queue.Values.Any(q => q.SkillId == group)) { skipped.Add(group); continue; }
            queue[queue.Count] = new SkillData { SkillId = group, SkillLevel = level };
        }
        // An empty queue keeps one blank slot 0, the same shape CompactQueue keeps.
        if (queue.Count == 0) queue[0] = new SkillData();
        // Queue changes don't touch progress, so only the plans are committed.
        await CommitAsync(session, state, null, "cd13c/skill-gm-queue");
        await SyncAsync(session);
        return $"Skill queue: {groups.Count - skipped.Count} skills" +
               (skipped.Count > 0 ? ", left out (not learned or not queueable): " + string.Join(' ', skipped) + "." : ".");
    }

    /// <summary>Pet slot of the wheel (socket 11), when set.</summary>
    internal Func<GameSession, SkillWheelSlot?>? PetWheel { get; set; }

    /// <summary>Battle-mount ride and fly slots of the wheel (sockets 8 and 9), when set.</summary>
    internal Func<GameSession, (SkillWheelSlot Ride, SkillWheelSlot Fly)?>? MountFlyWheel { get; set; }

    /// <summary>Replaces the _iQueue check of queueable skills, when set.</summary>
    public Func<GameSession, int, bool>? QueueEligibility { get; set; }

    /// <summary>Callbacks run after the learned skills or the active plan changed.</summary>
    public List<Func<GameSession, System.Threading.Tasks.Task>> Learned { get; } = [];
}
