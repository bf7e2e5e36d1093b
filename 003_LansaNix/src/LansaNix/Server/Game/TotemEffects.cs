/*
 * Applies the combat effects of equipped totems. Effective works out which totem skills on the
 * session's current plan are in force. Passives expands those skills into buff config rows, and
 * Attributes and Bonus add up their numeric effects. The constructor registers hooks on the
 * character and combat services, and those hooks turn the effects into damage, healing and
 * incoming-damage multipliers, procs, stacks and shields. Per-session proc cooldowns and shields
 * live in a Runtime object, always used under a lock on that object, and Tick sweeps expired
 * shields at most every 500 ms.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed class TotemEffects : IGameTicker
{
    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly BuffService _buffs;
    private readonly MonsterService _monsters;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    /// <summary>
    /// Per-session state keyed weakly by the session object, so an entry needs no explicit removal;
    /// GetOrCreateValue creates it on first use.
    /// </summary>
    private readonly ConditionalWeakTable<GameSession, Runtime> _runtime = new();
    /// <summary>
    /// Time on the MonsterService.NowMs clock before which Tick skips its shield sweep; each sweep
    /// pushes it 500 ms ahead.
    /// </summary>
    private long _nextShieldSweepMs;
    /// <summary>
    /// Thread-local guard set only while the op 10 branch of Attributes reads character stats;
    /// while it is set, op 10 is skipped on this thread, so a nested Attributes call during that
    /// read yields no HP-conditional values.
    /// </summary>
    [ThreadStatic] private static bool _calculatingHpCondition;

    /// <summary>
    /// Passive buff id mapped to the timed stack buff that OnCastAsync adds when a cast lands.
    /// </summary>
    private static readonly IReadOnlyDictionary<int, int> CastStacks = new Dictionary<int, int>
    {
        [2500101] = 2500301, [2500201] = 2500401, [2500501] = 2500701, [2500601] = 2500801,
        [2500901] = 2501101, [2501001] = 2501201, [2501301] = 2501501, [2501401] = 2501601,
    };
    /// <summary>
    /// Every stack buff id from CastStacks; StackCount only counts buffs whose config id is in this
    /// set.
    /// </summary>
    private static readonly HashSet<int> TimedStackIds = [.. CastStacks.Values];
    /// <summary>
    /// Reverse of CastStacks, from stack buff id to the passive that grants it. The values are all
    /// distinct, so ToDictionary cannot hit a duplicate key. RefreshAsync uses it to drop stacks
    /// whose passive is gone.
    /// </summary>
    private static readonly IReadOnlyDictionary<int, int> StackSources = CastStacks.ToDictionary(p => p.Value, p => p.Key);
    /// <summary>
    /// Proc buff id mapped to the passive that triggers it, e.g. OnDealtAsync adds 2502101 for
    /// passive 2501901; RefreshAsync removes a proc buff once its parent passive is no longer
    /// wanted.
    /// </summary>
    private static readonly IReadOnlyDictionary<int, int> ProcSources = new Dictionary<int, int>
    {
        [2502101] = 2501901, [2502501] = 2502301, [2503401] = 2503201, [2513401] = 2513201,
        [2514901] = 2514701, [2506101] = 2505901, [2516701] = 2516501, [2508501] = 2508301,
    };

    /// <summary>
    /// The combat service is not stored; it is used only to register this class's handlers on its
    /// hook lists.
    /// </summary>
    public TotemEffects(GameData data, CharacterService character, BuffService buffs,
        CombatService combat, MonsterService monsters, SessionRegistry sessions, GameLoop loop)
    {
        _data = data; _character = character; _buffs = buffs; _monsters = monsters;
        _sessions = sessions;
        _loop = loop;
        // Exposes the live shield total as dynamic property 2003.
        character.DynamicProperties.Add(ShieldProperties);
        combat.CastLanded.Add(OnCastAsync);
        combat.DamageAdjusters.Add(AdjustDamage);
        combat.ExtraHitDamage.Add(ExtraDamage);
        combat.DealtAsync.Add(OnDealtAsync);
        combat.ExtraHeal.Add(ExtraHealing);
        combat.IncomingDamageAdjusters.Add(AdjustIncomingDamageAsync);
        combat.TakenAsync.Add(OnTakenAsync);
        combat.PlayerRevived.Add(RefreshAsync);
    }

    /// <summary>
    /// Turns a JSON array into longs, truncating each number; elements for which GameData.Number
    /// gives null become 0, and a non-array gives an empty array.
    /// </summary>
    private static long[] Numbers(JsonElement array) => array.ValueKind == JsonValueKind.Array
        ? array.EnumerateArray().Select(x => (long)(GameData.Number(x) ?? 0)).ToArray() : [];

    /// <summary>
    /// Yields each op of a row's _kSpecialEffect list as a long array whose first element is the op
    /// code matched below, e.g. [1, id, value] or [2, buffId]. Non-array entries are skipped, and a
    /// missing or non-array list yields nothing.
    /// </summary>
    private static IEnumerable<long[]> Ops(JsonElement row)
    {
        if (row.TryGetProperty("_kSpecialEffect", out var ops))
        {
            if (ops.ValueKind != JsonValueKind.Array) yield break;
            foreach (var op in ops.EnumerateArray())
                if (op.ValueKind == JsonValueKind.Array) yield return Numbers(op);
        }
    }

    private static long Value(InvItem item, int key) =>
        item.Attrs?.GetValueOrDefault(key) ?? 0;


    /// <summary>
    /// True when the row's _kBuffCategory array holds the given category number.
    /// </summary>
    private static bool HasCategory(JsonElement row, long category) =>
        row.TryGetProperty("_kBuffCategory", out var categories)
        && categories.ValueKind == JsonValueKind.Array
        && categories.EnumerateArray().Any(x => GameData.Number(x) == category);
    /// <summary>
    /// Lists the totem skills in force. It takes the non-zero item guids in the current plan's
    /// SetUpTotem slots, keeps those that match a totem in the inventory, and gathers every skill
    /// they carry. A skill is dropped if any id along its _iSuperiorSkillID chain is also carried.
    /// Skills with _iIsCoexist set are yielded for each item carrying them; the others only for the
    /// first item in slot order.
    /// </summary>
    private IEnumerable<(InvItem Item, int Skill, JsonElement Row)> Effective(GameSession s)
    {
        // A null Totems makes the comparison null, which is not true, so a missing totem state and
        // a missing plan both yield nothing.
        if (s.Totems?.TotemPlans.TryGetValue(s.Totems.CurrentPlan, out var plan) != true) yield break;
        // Guids with no matching inventory totem become null and are removed by OfType.
        var guids = plan.SetUpTotem.Values.Where(g => g != 0)
            .Select(g => s.Items.FirstOrDefault(i => i.Guid == g && TotemService.IsTotem(_data, i.Entry)))
            .OfType<InvItem>().ToArray();
        var all = guids.SelectMany(TotemService.Skills).ToHashSet();
        HashSet<int> used = [];
        foreach (var item in guids)
        {
            foreach (var skill in TotemService.Skills(item))
            {
                if (_data.Row("TotemSkillConfig", skill) is not { } row) continue;
                var superior = false;
                // seen stops the walk if a chain loops back on itself, and a missing row ends it
                // with 0. Example: A's superior is B and B's is C; if C is carried, A is
                // suppressed even when B is not.
                HashSet<int> seen = [];
                for (var next = (int)GameData.Int(row, "_iSuperiorSkillID");
                     next > 0 && seen.Add(next);
                     next = _data.Row("TotemSkillConfig", next) is { } nextRow ? (int)GameData.Int(nextRow, "_iSuperiorSkillID") : 0)
                    superior |= all.Contains(next);
                if (!superior && (GameData.Int(row, "_iIsCoexist") != 0 || used.Add(skill)))
                    yield return (item, skill, row);
            }
        }
    }

    /// <summary>
    /// For each effective skill, follows its _kSpecialAttribute links into SpecialEffectConfig and
    /// yields one Passive per op [2, id] that has a BuffConfig row. The same item and id can appear
    /// more than once, so callers apply DistinctBy.
    /// </summary>
    private IEnumerable<Passive> Passives(GameSession s)
    {
        foreach (var (item, skill, row) in Effective(s))
            if (row.TryGetProperty("_kSpecialAttribute", out var list)
                && list.ValueKind == JsonValueKind.Array)
                foreach (var link in list.EnumerateArray())
                    if (_data.Row("SpecialEffectConfig", (long)(GameData.Number(link) ?? 0)) is { } sp)
                        foreach (var op in Ops(sp))
                            if (op is [2, var id] && _data.Row("BuffConfig", id) is { } buff)
                                yield return new(item, skill, (int)id, buff);
    }

    /// <summary>
    /// Yields (attribute id, value) pairs for one skill on one item: the skill's _kBasicAttribute
    /// pairs first, then values from each linked special effect's ops. Op 7 gives step per full
    /// group of `every` skills on the item, e.g. 5 skills, every 2, step 30 gives 5/2*30 = 60. Op 9
    /// gives level times rate in basis points, floored: level 50 and rate 200 give 1.
    /// </summary>
    public IEnumerable<(long Id, double Value)> Attributes(GameSession s, InvItem item, int skill)
    {
        if (_data.Row("TotemSkillConfig", skill) is not { } row) yield break;
        foreach (var pair in GameData.Pairs(row, "_kBasicAttribute")) yield return pair;
        if (!row.TryGetProperty("_kSpecialAttribute", out var list)
            || list.ValueKind != JsonValueKind.Array) yield break;
        foreach (var link in list.EnumerateArray())
        {
            if (_data.Row("SpecialEffectConfig", (long)(GameData.Number(link) ?? 0)) is not { } sp) continue;
            // Materialised so the op 12 and buff-range branches can search the same ops for the
            // first [1, id, value] entry.
            var ops = Ops(sp).ToArray();
            foreach (var op in ops)
            {
                if (op is [1, var id, var value]) yield return (id, value);
                else if (op is [7, var every, var target, var step] && every > 0)
                    yield return (target, TotemService.Skills(item).Count() / every * step);
                else if (op is [9, var scaled, var rate])
                    yield return (scaled, Math.Floor(s.Progress.Level * rate / 10000.0));
                else if (op is [10, var op_stat, var hpOp, var threshold, var fid, var mode, var amount] && !_calculatingHpCondition)
                {
                    // Set before reading stats and cleared in finally, so the guard is reset even
                    // if Stats throws.
                    _calculatingHpCondition = true;
                    long max;
                    try { max = _character.Stats(s)[101]; }
                    finally { _calculatingHpCondition = false; }
                    // With no CurrentHp recorded, HP is taken as full.
                    var current = s.CurrentHp ?? max;
                    // hpOp 1 compares HP in basis points of stat 101, e.g. 300 of 1000 gives 3000;
                    // a non-positive stat 101 gives 0. Any other hpOp compares raw current HP.
                    var observed = hpOp == 1 ? max > 0 ? (long)Math.Floor(current * 10000.0 / max) : 0 : current;
                    // Op code 1 means >, 2 >=, 3 <, 4 <= and 5 ==; any other code never passes.
                    var pass = op_stat switch
                    {
                        1 => observed > threshold, 2 => observed >= threshold,
                        3 => observed < threshold, 4 => observed <= threshold,
                        5 => observed == threshold,
                        _ => false,
                    };
                    // Mode 2 scales the amount by level in basis points, as op 9 does; any other
                    // mode grants the amount flat.
                    if (pass)
                        yield return (fid, mode == 2 ? Math.Floor(s.Progress.Level * amount / 10000.0) : amount);
                }
                else if (op is [12, 1, var category, 2, _, var bonus, _, _, ..])
                {
                    // The target id comes from the first op shaped [1, id, value] in this effect,
                    // with 0 when none exists. Each matching stack adds bonus, e.g. 3 stacks and
                    // bonus 20 add 60.
                    var weapon = ops.FirstOrDefault(x => x is [1, _, _])?[1] ?? 0;
                    var count = StackCount(s, item.Guid, category);
                    if (weapon != 0 && count > 0) yield return (weapon, count * bonus);
                }
                else if (op is [2, var buffId] && buffId is >= 2530401 and <= 2530701)
                {
                    var weapon = ops.FirstOrDefault(x => x is [1, _, _])?[1] ?? 0;
                    var count = StackCount(s, item.Guid, 4001);
                    if (weapon != 0 && count > 0)
                        yield return (weapon, count * (buffId == 2530401 || buffId == 2530601 ? 50 : 100));
                }
            }
        }
    }

    /// <summary>
    /// Sums PileCount over non-passive totem-owned timed stack buffs from the given item whose
    /// BuffConfig row has the category.
    /// </summary>
    private int StackCount(GameSession s, long source, long category) =>
        s.Buffs.Where(b => b.IsTotemOwned && !b.IsPassive && b.SourceId == source
            && TimedStackIds.Contains(b.ConfigId)
            && _data.Row("BuffConfig", b.ConfigId) is { } row && HasCategory(row, category))
            .Sum(b => b.PileCount);

    /// <summary>
    /// Stack limit for a stack buff from one item. It starts at _iMaxStack, raised to at least 1,
    /// and adds the value of each op [18, category, value] on that item's effective skills whose
    /// category the buff has. Example: _iMaxStack 0 and one op 18 of 2 give 3. A missing buff row
    /// gives 0.
    /// </summary>
    private int StackCap(GameSession s, InvItem item, int activeId)
    {
        if (_data.Row("BuffConfig", activeId) is not { } active) return 0;
        var max = (int)Math.Max(1, GameData.Int(active, "_iMaxStack"));
        foreach (var effect in Effective(s).Where(e => e.Item.Guid == item.Guid))
            if (effect.Row.TryGetProperty("_kSpecialAttribute", out var list)
                && list.ValueKind == JsonValueKind.Array)
                foreach (var link in list.EnumerateArray())
                    if (_data.Row("SpecialEffectConfig", (long)(GameData.Number(link) ?? 0)) is { } sp)
                        foreach (var op in Ops(sp))
                            if (op is [18, var category, var value]
                                && HasCategory(active, category))
                                max += (int)value;
        return max;
    }

    /// <summary>
    /// Totals one attribute id over the Attributes of every effective skill, plus the attribute
    /// changes on non-passive totem-owned buffs sourced from an item currently in effect. Effective
    /// is re-run on every call.
    /// </summary>
    private double Bonus(GameSession s, long id)
    {
        var effects = Effective(s).ToArray();
        var sources = effects.Select(e => e.Item.Guid).ToHashSet();
        return effects.SelectMany(e => Attributes(s, e.Item, e.Skill)).Where(a => a.Id == id).Sum(a => a.Value)
            + s.Buffs.Where(b => b.IsTotemOwned && !b.IsPassive && sources.Contains(b.SourceId))
                .SelectMany(b => b.Changes).Where(c => c.AttrType == id).Sum(c => c.Amount);
    }

    /// <summary>
    /// Bonuses are in basis points. Magic skills use 213; others use 211 plus 229 when
    /// _iDistanceType is 2, or else 227. Rate 1500 gives 1.15. Critical hits also multiply by
    /// (15000 + bonus 209) / 15000, so 3000 gives 1.2. Each factor is clamped at 0.
    /// </summary>
    public double OutgoingMultiplier(GameSession s, JsonElement skillRow, DamageHitResult result)
    {
        var rate = Magic(skillRow) ? Bonus(s, 213)
            : Bonus(s, 211) + Bonus(s, GameData.Int(skillRow, "_iDistanceType") == 2 ? 229 : 227);
        var multiplier = Math.Max(0, 1 + rate / 10000.0);
        if (result == DamageHitResult.Critical)
            multiplier *= Math.Max(0, (15000 + Bonus(s, 209)) / 15000.0);
        return multiplier;
    }

    public double IncomingMultiplier(GameSession s, DamageHitResult result)
    {
        // The `is var` pattern always matches, so bonus 216 always applies; 2000 gives 0.8, and
        // values over 10000 clamp to 0.
        var multiplier = Bonus(s, 216) is var physical ? Math.Max(0, 1 - physical / 10000.0) : 1;
        // Critical hits are further reduced by bonus 210 against a base of 15000, e.g. 3000 gives
        // 0.8.
        if (result == DamageHitResult.Critical)
            multiplier *= Math.Max(0, (15000 - Bonus(s, 210)) / 15000.0);
        return multiplier;
    }

    /// <summary>
    /// Bonus 207 in basis points, clamped at 0: 500 gives 1.05.
    /// </summary>
    public double HealingMultiplier(GameSession s) => Math.Max(0, 1 + Bonus(s, 207) / 10000.0);

    /// <summary>
    /// Brings the session's buffs in line with Passives, and also runs after a revive. It removes
    /// totem-owned passives that are no longer wanted, plus stack and proc buffs whose parent
    /// passive is no longer wanted for the same item. Other totem-owned buffs stay. It then re-adds
    /// each wanted passive, drops shields of items that no longer supply a passive, and refreshes
    /// the character.
    /// </summary>
    public async Task RefreshAsync(GameSession s)
    {
        var wanted = Passives(s).Select(p => (p.Item.Guid, p.Id)).ToHashSet();
        var activeSources = wanted.Select(p => p.Item1).ToHashSet();
        var state = _runtime.GetOrCreateValue(s);
        // Snapshotted with ToArray because RemoveAsync works on the same buff list being filtered.
        foreach (var buff in s.Buffs.Where(b => b.IsTotemOwned
            && (b.IsPassive ? !wanted.Contains((b.SourceId, b.ConfigId)) : (StackSources.TryGetValue(b.ConfigId, out var parent) ? !wanted.Contains((b.SourceId, parent)) : ProcSources.TryGetValue(b.ConfigId, out parent) && !wanted.Contains((b.SourceId, parent))))).ToArray())
            await _buffs.RemoveAsync(s, buff);
        foreach (var (source, id) in wanted)
            await _buffs.AddPassiveAsync(s, id, source, true);
        lock (state)
            foreach (var source in state.Shields.Keys.Where(g => !activeSources.Contains(g)).ToArray())
                state.Shields.Remove(source);
        if (s.SceneLoading) _character.Refresh(s);
        else await _character.RefreshStatsAsync(s);
    }

    /// <summary>
    /// Reports only unexpired shields, so a shield past ExpireMs stops counting before Tick removes
    /// it.
    /// </summary>
    private IEnumerable<(int, long)> ShieldProperties(GameSession s)
    {
        var state = _runtime.GetOrCreateValue(s);
        long total;
        lock (state) total = state.Shields.Values.Where(x => x.ExpireMs > MonsterService.NowMs).Sum(x => x.Amount);
        yield return (2003, total);
    }

    public void Tick(GameTime time)
    {
        // Sweeps are throttled to one per 500 ms of NowMs.
        var now = MonsterService.NowMs;
        if (now < _nextShieldSweepMs) return;
        _nextShieldSweepMs = now + 500;
        // Sessions with no Role are skipped.
        foreach (var s in _sessions.All().Where(s => s.Role != null))
        {
            var state = _runtime.GetOrCreateValue(s);
            bool expired;
            lock (state)
            {
                var stale = state.Shields.Where(p => p.Value.ExpireMs <= now).Select(p => p.Key).ToArray();
                foreach (var source in stale) state.Shields.Remove(source);
                expired = stale.Length > 0;
            }
            // The stat refresh is handed to the game loop as detached work, so Tick never awaits
            // it.
            if (expired) _loop.TrackLegacyDetached("totem shield expiration", () => PublishExpiredShieldAsync(s));
        }
    }
    /// <summary>
    /// Checks Role and Progress again because the session may have changed before the detached work
    /// runs. The listed exception types are swallowed so they do not escape the detached task.
    /// </summary>
    private async Task PublishExpiredShieldAsync(GameSession s)
    {
        if (s.Role == null || s.Progress == null) return;
        try { await _character.RefreshStatsAsync(s); }
        catch (Exception ex) when (ex is IOException or ObjectDisposedException or Accounts.Persistence.PersistenceException or InvalidOperationException) { }
    }

    private static bool Magic(JsonElement row) => GameData.Int(row, "_iDmgType") == 2;
    /// <summary>
    /// A skill row counts as healing when the first _kDamageParam1 value is zero or less and the
    /// first _kDamageParam2 value is above zero.
    /// </summary>
    private static bool Healing(JsonElement row)
    {
        if (row.TryGetProperty("_kDamageParam1", out var damage) && damage.ValueKind == JsonValueKind.Array
            && damage.GetArrayLength() > 0 && (GameData.Number(damage[0]) ?? 0) <= 0
            && row.TryGetProperty("_kDamageParam2", out var ability)
            && ability.ValueKind == JsonValueKind.Array && ability.GetArrayLength() > 0)
            return (GameData.Number(ability[0]) ?? 0) > 0;
        return false;
    }
    /// <summary>
    /// Rolls a proc with chanceBp in basis points against Random.Shared.Next(10000), so 2500 fires
    /// a quarter of the time and 10000 or more always fires. A per-(source item, effect) cooldown
    /// is checked first, and a successful roll starts a cooldown of cooldownMs.
    /// </summary>
    private bool Proc(GameSession s, long source, int effect, int chanceBp, int cooldownMs)
    {
        if (chanceBp <= 0) return false;
        var state = _runtime.GetOrCreateValue(s);
        lock (state)
        {
            var now = MonsterService.NowMs;
            if (state.Cooldowns.GetValueOrDefault((source, effect)) > now || Random.Shared.Next(10000) >= chanceBp)
                return false;
            state.Cooldowns[(source, effect)] = now + cooldownMs;
            return true;
        }
    }

    /// <summary>
    /// For each distinct passive in CastStacks, adds its stack buff with _kLogicData[0] stacks,
    /// capped by StackCap and sourced to the item; a count of 0 or less adds nothing. Passive
    /// 2501401 applies only when the landed skill is a healing one.
    /// </summary>
    private async Task OnCastAsync(GameSession s, JsonElement skillRow)
    {
        foreach (var p in Passives(s).DistinctBy(p => (p.Item.Guid, p.Id)))
            if (CastStacks.TryGetValue(p.Id, out var stack)
                && (p.Id != 2501401 || Healing(skillRow)))
            {
                var granted = p.Row.TryGetProperty("_kLogicData", out var parameters)
                    && parameters.ValueKind == JsonValueKind.Array && parameters.GetArrayLength() > 0
                    ? (int)(GameData.Number(parameters[0]) ?? 0) : 0;
                if (granted > 0) await _buffs.AddStackAsync(s, stack, granted, p.Item.Guid, StackCap(s, p.Item, stack));
            }
    }

    /// <summary>
    /// Passives 2503001 and 2513001 act on magic skills, and 2505501 and 2514301 on the rest. When
    /// the target's HP percent is at or below _kLogicData[0], damage grows by _kLogicData[2] basis
    /// points. Example: HP 200 of 1000 and threshold 30 passes; bonus 2000 on 500 damage adds 100.
    /// Bonuses compound across passives, then OutgoingMultiplier applies.
    /// </summary>
    private long AdjustDamage(GameSession s, MonsterUnit target, JsonElement skillRow, DamageHitResult result, long damage)
    {
        // Non-positive damage or a target with MaxHp of zero or less returns unchanged, skipping
        // the multiplier too.
        if (damage <= 0 || target.Template.MaxHp <= 0) return damage;
        var magic = Magic(skillRow);
        foreach (var p in Passives(s).DistinctBy(p => (p.Item.Guid, p.Id)))
        {
            if (magic && p.Id is not (2503001 or 2513001)) continue;
            if (!magic && p.Id is not (2505501 or 2514301)) continue;
            var param = p.Row.GetProperty("_kLogicData");
            if (param.ValueKind != JsonValueKind.Array || param.GetArrayLength() < 3) continue;
            var threshold = (long)(GameData.Number(param[0]) ?? 0);
            var bonus = (long)(GameData.Number(param[2]) ?? 0);
            if (target.Hp * 100 <= target.Template.MaxHp * threshold)
                damage += (long)Math.Floor(damage * bonus / 10000.0);
        }
        return (long)Math.Floor(damage * OutgoingMultiplier(s, skillRow, result));
    }

    /// <summary>
    /// Passives 2504001 and 2514001 act on magic skills, and 2507501 and 2515701 on the rest. Proc
    /// receives _kLogicData[0] as the chance in basis points and _kDescData[2] times 1000 as the
    /// cooldown in ms. On a proc it adds _kDescData[1] percent of stat 104 for magic, or else 103:
    /// stat 800 and factor 25 give 200.
    /// </summary>
    private long ExtraDamage(GameSession s, MonsterUnit target, JsonElement skillRow, long baseDamage)
    {
        if (baseDamage <= 0) return 0;
        var magic = Magic(skillRow);
        long extra = 0;
        foreach (var p in Passives(s).DistinctBy(p => (p.Item.Guid, p.Id)))
        {
            if (magic && p.Id is not (2504001 or 2514001)) continue;
            if (!magic && p.Id is not (2507501 or 2515701)) continue;
            var param = p.Row.GetProperty("_kLogicData");
            var desc = p.Row.GetProperty("_kDescData");
            var stat = param.ValueKind == JsonValueKind.Array && param.GetArrayLength() > 0
                ? (int)(GameData.Number(param[0]) ?? 0) : 0;
            var chance = desc.ValueKind == JsonValueKind.Array && desc.GetArrayLength() >= 3
                ? (int)((GameData.Number(desc[2]) ?? 0) * 1000) : 0;
            if (!Proc(s, p.Item.Guid, p.Id, stat, chance)) continue;
            var factor = desc.ValueKind == JsonValueKind.Array && desc.GetArrayLength() >= 2
                ? GameData.Number(desc[1]) ?? 0 : 0;
            extra += (long)Math.Floor(_character.Stats(s)[magic ? 104 : 103]
                * factor / 100.0);
        }
        return extra;
    }

    /// <summary>
    /// Passive 2501901 uses _kLogicData[0] as the proc chance and _kLogicData[1] as the cooldown;
    /// on success it adds proc buff 2502101 with 5000, sourced to the item.
    /// </summary>
    private async Task OnDealtAsync(GameSession s, MonsterUnit target, JsonElement skillRow, long damage)
    {
        if (damage <= 0) return;
        foreach (var p in Passives(s).Where(p => p.Id == 2501901).DistinctBy(p => (p.Item.Guid, p.Id)))
        {
            var param = p.Row.GetProperty("_kLogicData");
            var stat = param.ValueKind == JsonValueKind.Array && param.GetArrayLength() > 0 ? (int)(GameData.Number(param[0]) ?? 0) : 0;
            var chance = param.ValueKind == JsonValueKind.Array && param.GetArrayLength() > 1 ? (int)(GameData.Number(param[1]) ?? 0) : 0;
            if (Proc(s, p.Item.Guid, p.Id, stat, chance))
                await _buffs.AddSourcedAsync(s, 2502101, 5000, p.Item.Guid);
        }
    }

    /// <summary>
    /// Passive 2515601's proc chance is the sum of the fifth entry of the first _kBuffAttributeList
    /// row of passives 2530201 and 2530301 on the same item, with cooldown _kDescData[2] times
    /// 1000. A proc adds _kDescData[1] percent of stat 104.
    /// </summary>
    private long ExtraHealing(GameSession s, long heal)
    {
        if (heal <= 0) return heal;
        long extra = 0;
        foreach (var p in Passives(s).Where(p => p.Id == 2515601).DistinctBy(p => (p.Item.Guid, p.Id)))
        {
            var summons = Passives(s).Where(x => x.Item.Guid == p.Item.Guid && x.Id is 2530201 or 2530301)
                .Sum(x => x.Row.TryGetProperty("_kBuffAttributeList", out var attrs)
                    && attrs.ValueKind == JsonValueKind.Array && attrs.GetArrayLength() > 0
                    && attrs[0].ValueKind == JsonValueKind.Array && attrs[0].GetArrayLength() > 4
                    ? (int)(GameData.Number(attrs[0][4]) ?? 0) : 0);
            var desc = p.Row.GetProperty("_kDescData");
            var chance = desc.ValueKind == JsonValueKind.Array && desc.GetArrayLength() >= 3
                ? (int)((GameData.Number(desc[2]) ?? 0) * 1000) : 0;
            if (Proc(s, p.Item.Guid, p.Id, summons, chance))
            {
                var factor = GameData.Number(desc[1]) ?? 0;
                extra += (long)Math.Floor(_character.Stats(s)[104] * factor / 100.0);
            }
        }
        // Passives 2504401 and 2514401 add _kLogicData[2] basis points of the heal when stat 2000
        // is at or below _kLogicData[0] percent of stat 101.
        foreach (var p in Passives(s).Where(p => p.Id is 2504401 or 2514401).DistinctBy(p => (p.Item.Guid, p.Id)))
        {
            var param = p.Row.GetProperty("_kLogicData");
            var threshold = (int)(GameData.Number(param[0]) ?? 0);
            if (_character.Stats(s)[2000] * 100 <= _character.Stats(s)[101] * threshold)
                extra += (long)Math.Floor(heal * (GameData.Number(param[2]) ?? 0) / 10000.0);
        }
        // The extras are summed with the heal before HealingMultiplier, so the bonus also scales
        // them.
        return (long)Math.Floor((heal + extra) * HealingMultiplier(s));
    }

    /// <summary>
    /// Scales damage by IncomingMultiplier, then lets item shields from passive 2509901 absorb the
    /// rest; stats are refreshed only if the shield total changed.
    /// </summary>
    private async Task<long> AdjustIncomingDamageAsync(MonsterUnit attacker, GameSession s, DamageHitResult result, long damage)
    {
        if (damage <= 0) return damage;
        damage = (long)Math.Floor(damage * IncomingMultiplier(s, result));
        if (damage <= 0) return 0;
        var state = _runtime.GetOrCreateValue(s);
        long before;
        // Total before absorption, compared with the total after to decide whether stats need
        // refreshing.
        lock (state) before = state.Shields.Values.Where(x => x.ExpireMs > MonsterService.NowMs).Sum(x => x.Amount);
        lock (state)
        {
            var now = MonsterService.NowMs;
            // Expired shields are removed first, so they neither absorb damage nor stop a new
            // shield from proccing.
            foreach (var stale in state.Shields.Where(p => p.Value.ExpireMs <= now).Select(p => p.Key).ToArray())
                state.Shields.Remove(stale);
            foreach (var p in Passives(s).Where(p => p.Id == 2509901).DistinctBy(p => (p.Item.Guid, p.Id)))
            {
                var source = p.Item.Guid;
                // An existing shield absorbs without a roll. Otherwise one procs with chance
                // _kDescData[0] times 100 plus the fifth attribute entry of passives 2530001 and
                // 2530101 on the item, with a 10 s cooldown.
                if (!state.Shields.TryGetValue(source, out var shield))
                {
                    var desc = p.Row.GetProperty("_kDescData");
                    var chanceInt = (int)((GameData.Number(desc[0]) ?? 0) * 100);
                    foreach (var summon in Passives(s).Where(x => x.Item.Guid == source && x.Id is 2530001 or 2530101))
                    {
                        desc = summon.Row;
                        if (desc.TryGetProperty("_kBuffAttributeList", out var list) && list.ValueKind == JsonValueKind.Array
                            && list.GetArrayLength() > 0 && list[0].ValueKind == JsonValueKind.Array && list[0].GetArrayLength() > 4)
                            chanceInt += (int)(GameData.Number(list[0][4]) ?? 0);
                    }
                    if (!Proc(s, source, p.Id, chanceInt, 10_000)) continue;
                    var max = _character.Stats(s)[101];
                    // A new shield is 5% of stat 101, at least 1, and lasts 5000 ms.
                    shield = new Shield(Math.Max(1, max * 5 / 100), now + 5000, 0);
                }
                // A depleted stage 0 shield is replaced once by a stage 1 shield of the same size.
                // Example: stat 101 of 2000 gives 100; 250 damage uses 100, then 100 from the
                // refill, and 50 passes through.
                while (damage > 0 && shield.Amount > 0)
                {
                    var consumed = Math.Min(damage, shield.Amount);
                    damage -= consumed;
                    shield = shield with { Amount = shield.Amount - consumed };
                    if (shield.Amount == 0 && shield.Stage == 0)
                        shield = new Shield(Math.Max(1, _character.Stats(s)[101] * 5 / 100), now + 5000, 1);
                }
                if (shield.Amount > 0) state.Shields[source] = shield; else state.Shields.Remove(source);
            }
        }
        long after;
        lock (state) after = state.Shields.Values.Where(x => x.ExpireMs > MonsterService.NowMs).Sum(x => x.Amount);
        if (after != before) await _character.RefreshStatsAsync(s);
        return damage;
    }
    /// <summary>
    /// Passive 2502301 procs when HP is below _kDescData[0] percent of stat 101, limited only by a
    /// cooldown of _kDescData[3] times 1000. Passive 2501301 needs category 4005 stacks from its
    /// item and has a 10% chance with a 15 s cooldown. It slows the attacker and shows buff 2501701
    /// on it.
    /// </summary>
    private async Task OnTakenAsync(MonsterUnit attacker, GameSession s, long damage)
    {
        if (damage <= 0 || s.Dead || s.CurrentHp is <= 0) return;
        foreach (var p in Passives(s).Where(p => p.Id == 2502301).DistinctBy(p => (p.Item.Guid, p.Id)))
        {
            var desc = p.Row.GetProperty("_kDescData");
            var max = _character.Stats(s)[101];
            var hp = _character.Stats(s)[2000];
            if (max > 0 && hp * 100 < max * (GameData.Number(desc[0]) ?? 0)
                && Proc(s, p.Item.Guid, p.Id, 10000, (int)((GameData.Number(desc[3]) ?? 0) * 1000)))
                await _buffs.AddSourcedAsync(s, 2502501, (int)((GameData.Number(desc[2]) ?? 0) * 1000), p.Item.Guid);
        }
        foreach (var p in Passives(s).Where(p => p.Id == 2501301).DistinctBy(p => (p.Item.Guid, p.Id)))
            if (StackCount(s, p.Item.Guid, 4005) > 0
                && Proc(s, p.Item.Guid, p.Id, 1000, 15000))
            { await _monsters.ApplySlowAsync(attacker, 1000, 5000); await _buffs.ShowOnUnitAsync(attacker, 2501701, 5000, s.Role!.Id); }
    }
    /// <summary>
    /// Each death passive maps to its proc buff, with 2505901 falling through to 2506101. The roll
    /// always succeeds when off cooldown (_kDescData[2] times 1000), and the buff gets
    /// _kDescData[1] times 1000.
    /// </summary>
    public async Task OnPlayerKilledAsync(GameSession s)
    {
        foreach (var p in Passives(s).Where(p => p.Id is 2503201 or 2505901 or 2513201 or 2514701).DistinctBy(p => (p.Item.Guid, p.Id)))
        {
            var stack = p.Id switch { 2503201 => 2503401, 2513201 => 2513401, 2514701 => 2514901, _ => 2506101 };
            var desc = p.Row.GetProperty("_kDescData");
            if (Proc(s, p.Item.Guid, p.Id, 10000, (int)((GameData.Number(desc[2]) ?? 0) * 1000)))
                await _buffs.AddSourcedAsync(s, stack, (int)((GameData.Number(desc[1]) ?? 0) * 1000), p.Item.Guid);
        }
    }
    /// <summary>
    /// Same pattern as on death: 2516501 grants 2516701 and 2508301 grants 2508501.
    /// </summary>
    public async Task OnPlayerDamagedAsync(GameSession s)
    {
        foreach (var p in Passives(s).Where(p => p.Id is 2508301 or 2516501).DistinctBy(p => (p.Item.Guid, p.Id)))
        {
            var desc = p.Row.GetProperty("_kDescData");
            if (Proc(s, p.Item.Guid, p.Id, 10000, (int)((GameData.Number(desc[2]) ?? 0) * 1000)))
                await _buffs.AddSourcedAsync(s, p.Id == 2516501 ? 2516701 : 2508501,
                    (int)((GameData.Number(desc[1]) ?? 0) * 1000), p.Item.Guid);
        }
    }
    /// <summary>
    /// One passive buff supplied by an item: the skill that linked it, the buff id and its
    /// BuffConfig row.
    /// </summary>
    private sealed record Passive(InvItem Item, int Skill, int Id, JsonElement Row);

    private sealed class Runtime
    {
        /// <summary>
        /// Time on the NowMs clock until which a proc of that effect from that item cannot fire
        /// again.
        /// </summary>
        public readonly Dictionary<(long Source, int Effect), long> Cooldowns = [];
        /// <summary>
        /// At most one shield per source item guid.
        /// </summary>
        public readonly Dictionary<long, Shield> Shields = [];
    }
    /// <summary>
    /// Stage 0 is the first shield and stage 1 its single refill; ExpireMs is on the NowMs clock.
    /// </summary>
    private sealed record Shield(long Amount, long ExpireMs, int Stage);
}
