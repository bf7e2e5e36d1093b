/*
 * Turns a reward reference into an AwardPlan of concrete item grants. A MultiverseGroupConfig row
 * is routed to an AwardConfig id, one AwardConfig row is picked, and that row yields grants in a
 * set order: base EXP first, then fixed tuples, then drop-pool rolls. Every config shape this code
 * does not handle raises AwardResolutionException instead of being skipped or guessed. Drop-pool
 * rolls use Random.Shared, so two resolutions of the same award can differ. Every lookup reads the
 * injected GameData tables, and nothing is kept between calls.
 */
using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>Resolves authoritative static reward rows before grants are mutated.</summary>
public sealed class AwardService
{
    private readonly GameData data;
    /// <summary>
    /// Item id used for the base EXP grant; ValidateGrant also treats it and 101 as virtual EXP
    /// that may not be bound or expire.
    /// </summary>
    private const int BaseExpItem = 100;
    public AwardService(GameData data) => this.data = data;

    /// <summary>
    /// A null session gives null progress, which throws later only if the award has a level
    /// condition or a drop group with positively weighted rows.
    /// </summary>
    public AwardPlan Resolve(GameSession session, long multiverseGroupId, int? playBookId = null)
        => ResolveGroup(session?.Progress, multiverseGroupId, playBookId);

    public AwardPlan ResolveForProgress(Accounts.RoleProgress? progress, long multiverseGroupId, int? playBookId = null)
        => ResolveGroup(progress, multiverseGroupId, playBookId);

    /// <summary>
    /// The only entry point that supplies a server open day, so it is the only one that can resolve
    /// an AwardConfig with several rows.
    /// </summary>
    public AwardPlan ResolveItemAward(GameSession session, long multiverseGroupId, int? playBookId, int serverOpenDay)
        => ResolveGroup(session?.Progress, multiverseGroupId, playBookId, serverOpenDay);

    private AwardPlan ResolveGroup(Accounts.RoleProgress? progress, long multiverseGroupId, int? playBookId, int? serverOpenDay = null)
    {
        // Group id 0 means no reward: it returns an empty plan without reading any table.
        if (multiverseGroupId == 0)
            return new AwardPlan(0, 0, Array.Empty<AwardGrant>());
        var group = data.Row("MultiverseGroupConfig", multiverseGroupId) ?? throw Fail($"missing MultiverseGroupConfig {multiverseGroupId}");
        if (GameData.Int(group, "_itype") != 0)
            throw Fail($"group {multiverseGroupId} is not an AwardConfig route");
        // The per-playbook value wins only when it is positive. For example, with playBookId 3 and
        // _iValue_3 not positive, _iValue_default is used; a null or non-positive playBookId goes
        // straight to the default.
        long awardId = playBookId is > 0
            ? GameData.Int(group, $"_iValue_{playBookId}") is var specific and > 0 ? specific : GameData.Int(group, "_iValue_default")
            : GameData.Int(group, "_iValue_default");
        if (awardId <= 0)
            throw Fail($"group {multiverseGroupId} has no configured award value");
        return ResolveAward(progress, multiverseGroupId, awardId, serverOpenDay);
    }

    /// <summary>
    /// An id that is not a group but is an AwardConfig is resolved directly. An id found in both
    /// tables is resolved as a group.
    /// </summary>
    public AwardPlan ResolveTask(GameSession session, long award, int? playBookId)
        => award != 0 && data.Row("MultiverseGroupConfig", award) == null && data.Row("AwardConfig", award) != null
            ? ResolveDirect(session, award) : Resolve(session, award, playBookId);

    /// <summary>
    /// The plan records group id 0, and no open day is passed, so multi-row awards throw here.
    /// </summary>
    public AwardPlan ResolveDirect(GameSession session, long awardId)
        => ResolveAward(session?.Progress, 0, awardId);

    private AwardPlan ResolveAward(Accounts.RoleProgress? progress, long multiverseGroupId, long awardId, int? serverOpenDay = null)
    {
        var award = data.Row("AwardConfig", awardId);
        if (award is not { ValueKind: JsonValueKind.Array } || award.Value.GetArrayLength() == 0)
            throw Fail($"missing AwardConfig {awardId}");
        // Without an open day there is no rule to choose between rows, so several rows are an
        // error. A single row is used whatever the day.
        if (award.Value.GetArrayLength() != 1 && serverOpenDay == null)
            throw Fail($"AwardConfig {awardId} has multiple open-day rows; authoritative selector unresolved");
        var row = award.Value.GetArrayLength() == 1 ? award.Value[0] : OpenDayRow(award.Value, serverOpenDay.Value, awardId);
        long exp = BaseExp(row, awardId);
        if (HasValues(row, "_kCondition"))
            CheckLevelCondition(row, progress, awardId);
        // One restriction row naming this award aborts the whole resolution. This scans the full
        // table on each call.
        if (data.Table("AwardRestricConfig").Values.Any(r => GameData.Int(r, "_iRewardID") == awardId))
            throw Fail($"AwardConfig {awardId} has unresolved restriction/replacement policy");
        var grants = new List<AwardGrant>();
        // BaseExp already limits the value to int.MaxValue, so this checked cast cannot overflow.
        if (exp > 0) grants.Add(new(BaseExpItem, checked((int)exp)));
        if (row.TryGetProperty("_kAward", out var fixedAwards))
        {
            // _kAward may be an empty object, meaning no fixed rewards, or an array of tuples
            // [item, count, bind] or [item, count, bind, expiry]; expiry defaults to 0.
            if (!(fixedAwards.ValueKind == JsonValueKind.Object && !fixedAwards.EnumerateObject().Any()) &&
                fixedAwards.ValueKind != JsonValueKind.Array)
                throw Fail($"AwardConfig {awardId} has malformed _kAward");
            if (fixedAwards.ValueKind == JsonValueKind.Array)
                foreach (var g in fixedAwards.EnumerateArray())
                {
                    if (g.ValueKind != JsonValueKind.Array || g.GetArrayLength() is < 3 or > 4)
                        throw Fail($"AwardConfig {awardId} has malformed fixed tuple");
                    int item = ExactInt(g[0], "item"), count = ExactInt(g[1], "count"), bind = ExactInt(g[2], "bind");
                    long expiry = g.GetArrayLength() == 4 ? ExactLong(g[3], "expiry") : 0;
                    ValidateGrant(item, count, bind, expiry);
                    grants.Add(new(item, count, bind, expiry));
                }
        }
        // Pool id 0 means no pool. The pool appends its grants after the EXP and fixed grants.
        long pool = GameData.Int(row, "_iDropPool");
        if (pool < 0) throw Fail($"AwardConfig {awardId} has invalid pool id");
        if (pool > 0) RollPool(pool, progress, grants);
        return new(multiverseGroupId, awardId, grants);
    }

    /// <summary>
    /// Reads up to 16 slots, each [groupId, chance, rolls, picks] with chance out of 1,000,000. For
    /// example, chance 250000 with rolls 4 gives four independent 25% tries; each success hands the
    /// eligible rows and picks to DropPicks.Distinct and grants one item per returned row.
    /// </summary>
    private void RollPool(long poolId, Accounts.RoleProgress? progress, List<AwardGrant> grants)
    {
        var pool = data.Row("DropPoolConfig", poolId) ?? throw Fail($"missing DropPoolConfig {poolId}");
        for (int slot = 1; slot <= 16; slot++)
        {
            // A missing slot or an empty object means the slot is unused.
            if (!pool.TryGetProperty($"_iDropGroup_{slot}", out var tuple) ||
                tuple.ValueKind == JsonValueKind.Object && !tuple.EnumerateObject().Any())
                continue;
            if (tuple.ValueKind != JsonValueKind.Array || tuple.GetArrayLength() != 4)
                throw Fail($"DropPoolConfig {poolId} slot {slot} has unresolved tuple");
            long groupId = ExactLong(tuple[0], "drop group");
            int chance = ExactInt(tuple[1], "chance"), rolls = ExactInt(tuple[2], "rolls"), picks = ExactInt(tuple[3], "picks");
            if (groupId <= 0 || chance is < 0 or > 1000000 || rolls is < 1 or > 1000 || picks is < 1 or > 1000)
                throw Fail($"DropPoolConfig {poolId} slot {slot} has unsupported range");
            var rows = EligibleRows(groupId, progress);
            long total = rows.Sum(r => GameData.Int(r, "_iWeights"));
            // Filtering can leave no weighted rows, for example when the level is out of range;
            // then the slot grants nothing rather than failing.
            if (total <= 0) continue;
            for (int i = 0; i < rolls; i++)
            {
                // NextInt64(1000000) returns 0..999999, so chance 1000000 always succeeds and 0
                // never does.
                if (Random.Shared.NextInt64(1000000) >= chance) continue;
                foreach (var row in DropPicks.Distinct(rows, picks, Random.Shared.NextInt64))
                {
                    int min = checked((int)GameData.Int(row, "_iMinNumber")), max = checked((int)GameData.Int(row, "_iMaxNumber"));
                    if (min < 1 || max < min) throw Fail($"DropGroupConfig {groupId} has invalid quantity range");
                    // The upper bound is exclusive, so max + 1 makes max reachable; the long
                    // addition avoids overflow when max is int.MaxValue.
                    int count = checked((int)Random.Shared.NextInt64(min, max + 1L));
                    int entry = checked((int)GameData.Int(row, "_kDropItem"));
                    int bind = PoolBindType(row, groupId);
                    ValidateGrant(entry, count, bind, 0); grants.Add(new(entry, count, bind));
                }
            }
        }
    }

    /// <summary>Filters a DropGroupConfig drop group for one character before pool execution.</summary>
    private List<JsonElement> EligibleRows(long groupId, Accounts.RoleProgress? progress)
    {
        // Validates every eligible row before any roll, so bad config fails whatever the random
        // outcome.
        var group = data.Row("DropGroupConfig", groupId);
        if (group is not { ValueKind: JsonValueKind.Array })
            throw Fail($"missing DropGroupConfig {groupId}");
        var values = new List<JsonElement>();
        foreach (var row in group.Value.EnumerateArray())
        {
            // Rows with weight 0 or less are dropped before the recipient check, so a group with
            // only such rows needs no progress.
            if (GameData.Int(row, "_iWeights") <= 0)
                continue;
            if (progress is null)
                throw Fail($"DropGroupConfig {groupId} requires a recipient");

            long minLevel = GameData.Int(row, "_iMinLevelLimit");
            long maxLevel = GameData.Int(row, "_iMaxLevelLimit");
            // A max level of 0 means no upper limit. With min 10 and max 0, level 50 passes and
            // level 5 is skipped.
            if (progress.Level < minLevel || maxLevel > 0 && progress.Level > maxLevel)
                continue;

            // A non-empty array restricts the row to the listed careers; an empty array allows any
            // career.
            if (row.TryGetProperty("_iJobLimit", out var jobLimits) &&
                jobLimits.ValueKind == JsonValueKind.Array &&
                jobLimits.GetArrayLength() > 0)
            {
                bool allowed = jobLimits.EnumerateArray().Any(limit => GameData.Number(limit) == progress.Career);
                if (!allowed)
                    continue;
            }
            if (row.TryGetProperty("_iJobLimit", out var unresolvedJobLimit) &&
                unresolvedJobLimit.ValueKind == JsonValueKind.Object && unresolvedJobLimit.EnumerateObject().Any())
                throw Fail($"DropGroupConfig {groupId} has unresolved job filter");
            // Any non-zero unsupported field fails the whole group instead of skipping the row.
            if (GameData.Int(row, "_iQuestLimit") != 0 || GameData.Int(row, "_iActivityid") != 0 ||
                GameData.Int(row, "_kCoefficient") != 0 || GameData.Int(row, "_iBind") != 0 || HasValues(row, "_kServerLevel"))
                throw Fail($"DropGroupConfig {groupId} has unresolved eligibility or bind policy");
            int bind = PoolBindType(row, groupId);

            int entry = checked((int)GameData.Int(row, "_kDropItem"));
            int minNumber = checked((int)GameData.Int(row, "_iMinNumber"));
            int maxNumber = checked((int)GameData.Int(row, "_iMaxNumber"));
            if (minNumber <= 0 || maxNumber < minNumber)
                throw Fail($"DropGroupConfig {groupId} has invalid quantity range");
            ValidateGrant(entry, minNumber, bind);
            values.Add(row);
        }
        return values;
    }

    /// <summary>
    /// Missing, an empty object or an empty array maps to 0, and exactly [1] maps to 1. Every other
    /// shape throws, so pool grants never get bind 2.
    /// </summary>
    private static int PoolBindType(JsonElement row, long groupId) =>
        !row.TryGetProperty("_kIsBindGive", out var bind) ||
        bind.ValueKind == JsonValueKind.Object && !bind.EnumerateObject().Any() ||
        bind.ValueKind == JsonValueKind.Array && bind.GetArrayLength() == 0 ? 0 :
        bind is { ValueKind: JsonValueKind.Array } && bind.GetArrayLength() == 1 && bind[0].ValueKind == JsonValueKind.Number &&
        bind[0].TryGetInt64(out var value) && value == 1 ? 1 :
        throw Fail($"DropGroupConfig {groupId} has unresolved _kIsBindGive policy");

    /// <summary>
    /// Bind must be 0..2, and bind 2 needs a positive expiry. For an item whose _iType is 1, expiry
    /// and bind 2 are refused, and bind 1 passes only when _iTrade is present and equals 0.
    /// </summary>
    private void ValidateGrant(int entry, int count, int bind, long expiry = 0)
    {
        if (entry <= 0 || count <= 0 || data.Row("ItemConfig", entry) == null)
            throw Fail($"unknown or invalid award item {entry} x{count}");
        if (bind is < 0 or > 2 || expiry < 0 || bind == 2 && expiry == 0)
            throw Fail($"unsupported binding/expiry for item {entry}");
        if (entry is BaseExpItem or 101 && (bind != 0 || expiry != 0))
            throw Fail("virtual EXP cannot be bound or expire");
        var item = data.Row("ItemConfig", entry)!.Value;
        if (GameData.Int(item, "_iType") == 1 && (expiry > 0 || bind == 2 || bind == 1 &&
            (!item.TryGetProperty("_iTrade", out var trade) || GameData.Number(trade) != 0)))
            throw Fail($"currency {entry} has unsupported binding, expiry, or trade policy");
    }

    /// <summary>
    /// An absent or empty _kEXP, or a zero number, gives 0. Only [1, n] with 0 &lt; n ≤
    /// int.MaxValue is accepted: [1, 500] gives 500, while [2, 500] throws.
    /// </summary>
    private static long BaseExp(JsonElement row, long awardId)
    {
        if (!HasValues(row, "_kEXP")) return 0;
        var exp = row.GetProperty("_kEXP");
        if (exp.ValueKind == JsonValueKind.Array && exp.GetArrayLength() == 2 && GameData.Number(exp[0]) == 1)
        {
            long value = ExactLong(exp[1], "EXP");
            if (value is > 0 and <= int.MaxValue) return value;
        }
        throw Fail($"AwardConfig {awardId} has unresolved EXP policy");
    }

    /// <summary>
    /// Non-zero numbers and any other kinds, including strings and booleans (even false), count as
    /// present.
    /// </summary>
    private static bool HasValues(JsonElement row, string key) =>
        row.TryGetProperty(key, out var value) && value.ValueKind switch
        {
            JsonValueKind.Array => value.GetArrayLength() > 0,
            JsonValueKind.Object => value.EnumerateObject().Any(),
            JsonValueKind.Number => GameData.Number(value) != 0,
            JsonValueKind.Undefined or JsonValueKind.Null => false,
            _ => true
        };
    private static int ExactInt(JsonElement value, string field) => checked((int)ExactLong(value, field));
    /// <summary>
    /// Accepts only whole, non-negative numbers: 3.0 gives 3, while 2.5 or -1 throws.
    /// </summary>
    private static long ExactLong(JsonElement value, string field)
    {
        if (GameData.Number(value) is not { } number || number < 0 || number > long.MaxValue ||
            Math.Truncate(number) != number) throw Fail("invalid " + field + " in award tuple");
        return (long)number;
    }
    private static AwardResolutionException Fail(string reason) => new(reason);
    /// <summary>
    /// The first row whose inclusive range contains the day wins, in array order. Otherwise the row
    /// with the greatest start at or before the day is used. Example: with ranges [1,7] and [8,14],
    /// day 20 picks the [8,14] row. A missing start counts as 1 and a missing end as long.MaxValue.
    /// </summary>
    private static JsonElement OpenDayRow(JsonElement rows, int openDay, long awardId)
    {
        static (long Start, long End) Range(JsonElement row, long awardId)
        {
            if (!row.TryGetProperty("_kServerOpenDay", out var day) || day.ValueKind != JsonValueKind.Array || day.GetArrayLength() < 2)
                throw Fail($"AwardConfig {awardId} has a row without an open-day range");
            return ((long)(GameData.Number(day[0]) ?? 1), (long)(GameData.Number(day[1]) ?? long.MaxValue));
        }
        var rowsArray = rows.EnumerateArray().ToArray();
        foreach (var row in rowsArray)
        {
            var (start, end) = Range(row, awardId);
            if (openDay >= start && openDay <= end) return row;
        }
        // Among equal starts the stable sort keeps array order, so the last such row is used; if
        // no row starts at or before the day, the result is not an object and this throws.
        return rowsArray.Where(r => Range(r, awardId).Start <= openDay).OrderBy(r => Range(r, awardId).Start).LastOrDefault() is { ValueKind: JsonValueKind.Object } repeatable
            ? repeatable : throw Fail($"AwardConfig {awardId} has no row for open day {openDay}");
    }
    /// <summary>
    /// Each clause must be [2, min, max], and the level must fall within min..max inclusive. A null
    /// max means int.MaxValue, and a null min never blocks, because a lifted comparison with null
    /// is false.
    /// </summary>
    private static void CheckLevelCondition(JsonElement row, Accounts.RoleProgress? progress, long awardId)
    {
        var condition = row.GetProperty("_kCondition");
        if (condition.ValueKind != JsonValueKind.Array || progress == null)
            throw Fail($"AwardConfig {awardId} has unresolved condition policy");
        foreach (var clause in condition.EnumerateArray())
        {
            if (clause.ValueKind != JsonValueKind.Array || clause.GetArrayLength() != 3 || GameData.Number(clause[0]) != 2)
                throw Fail($"AwardConfig {awardId} has unresolved condition policy");
            // Throws the narrower exception type, so a level mismatch can be told apart from bad
            // config.
            if (progress.Level < GameData.Number(clause[1]) || progress.Level > (GameData.Number(clause[2]) ?? int.MaxValue))
                throw new AwardConditionException($"AwardConfig {awardId} needs level {clause[1]}..{clause[2]}");
        }
    }
}

/// <summary>
/// Derives from AwardResolutionException, so a catch of the base type also catches level-condition
/// failures.
/// </summary>
public sealed class AwardConditionException(string message) : AwardResolutionException(message);
