/*
 * Rolls and reads the attributes of equipment items, all kept in one dictionary of integer keys:
 * key 3 holds the appraised flag, 30 onward the base attribute ids, 60 onward their values, 80
 * onward special effect ids, 100 onward entry ids and 140 onward entry values. Create builds the
 * dictionary for a new item, and Appraise rerolls the affixes of an existing one. Both draw rows
 * through Pool, which filters a data table once for each GameData instance and caches the result,
 * and through Draw, which makes a weighted pick from those rows. Entries and Specials read the
 * slots back, stopping at the first gap, so the rollers fill slots contiguously from zero.
 */
using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

// An equipment item's rolled attributes: the equipment's base attributes plus its
// fixed and random entries and its special effects, all drawn from the game data tables.

internal static class EquipmentAffixes
{
    /// <summary>
    /// Entry ids take keys 100 to 119 and their values 140 to 159, so the two ranges do not
    /// overlap; specials take 80 to 89, which sits between the base values and the entry ids.
    /// </summary>
    internal const int EntryKey = 100;
    internal const int EntryValue = 140;
    internal const int EntrySlots = 20;
    internal const int SpecialKey = 80;
    internal const int SpecialSlots = 10;
    /// <summary>
    /// The cache is weakly keyed by the GameData instance, so filtered pools are dropped along with
    /// the data they came from.
    /// </summary>
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameData,
        Dictionary<(string Table, long Key), JsonElement[]>> Pools = new();

    /// <summary>
    /// Each table maps to the column its rows are grouped by and to a filter on those rows; Pool
    /// throws on a table that is not listed here.
    /// </summary>
    private static readonly Dictionary<string, (string Field, Func<JsonElement, bool> Rule)> PoolRules = new()
    {
        ["EquipAttriRandom"] = ("_iQuality", r => GameData.Int(r, "_iWeight") > 0),
        ["EquipEntryRandom"] = ("_iQuality", r => GameData.Int(r, "_iWeight") > 0),
        ["EquipAttriGroupConfig"] = ("_iGroup", r => GameData.Int(r, "_iWeight") > 0
            && GameData.Int(r, "_iAttriID") > 0 && GameData.Int(r, "_iMax") >= GameData.Int(r, "_iMin")),
        ["EquipSpecialGroupConfig"] = ("_iGroup", r => GameData.Int(r, "_iWeight") > 0),
    };

    private static List<JsonElement> Pool(GameData data, string table, long key)
    {
        JsonElement[] pool;
        // The inner dictionary is created per GameData instance and locked during lookup, so
        // concurrent rolls can share it.
        var cache = Pools.GetValue(data, _ => []);
        lock (cache)
        {
            if (!cache.TryGetValue((table, key), out pool!))
            {
                var (field, rule) = PoolRules[table];
                cache[(table, key)] = pool = [.. data.Table(table).Where(r =>
                    GameData.Int(r.Value, field) == key && rule(r.Value)).Select(r => r.Value)];
            }
        }
        // A copy is returned because callers RemoveAll from the list and must not shrink the
        // cached pool.
        return [.. pool];
    }

    internal static Dictionary<int, long>? Create(int entry, GameData data)
    {
        if (Config(entry, data) is not { } equip || data.Row("ItemConfig", entry) is not { } item)
            return null;
        // Equipment whose config sets _iIfAppraise to 1 starts unappraised (0) and gets only base
        // attributes until Appraise runs.
        var attrs = new Dictionary<int, long> { [3] = GameData.Int(equip, "_iIfAppraise") == 1 ? 0 : 1 };
        RollBase(attrs, item, equip, data);
        if (attrs[3] == 1) RollAffixes(attrs, item, equip, data);
        return attrs;
    }

    internal static void Appraise(Accounts.InvItem item, GameData data)
    {
        var equip = Config(item.Entry, data) ?? throw new InvalidDataException(
            $"Equipment {item.Entry} has no config");
        var attrs = item.Attrs ??= [];
        // Base attributes are rolled only when slot 30 is missing, so values rolled at creation
        // survive appraisal.
        if (!item.Attrs.ContainsKey(30)) RollBase(attrs, data.Row("ItemConfig", item.Entry)!.Value, equip, data);
        RollAffixes(attrs, data.Row("ItemConfig", item.Entry)!.Value, equip, data);
        item.Attrs[3] = 1;
    }

    // Equipment marked appraised but carrying no entries: true when its config has fixed
    // entries, or a random-entry pool whose every row rolls at least one entry.
    internal static bool NeedsLegacyEntries(Accounts.InvItem item, GameData data)
    {
        if (item.Attrs?.GetValueOrDefault(3) != 1 || Entries(item).Any())
            return false;
        if (Config(item.Entry, data) is not { } equip)
            return false;
        if (Rows(equip, "_kFixedEntries").Any())
            return true;
        if (GameData.Int(equip, "_iEntries") == 0
            || data.Row("ItemConfig", item.Entry) is not { } itemConfig)
            return false;
        // Accept the equip only when every row of the quality pool has a positive count.
        var rows = Pool(data, "EquipEntryRandom", GameData.Int(itemConfig, "_iQuality"));
        // With pool rows whose _iNum are 1 and 2 this is true; a single row with _iNum 0 makes it
        // false, because that roll could legitimately yield no entries.
        return rows.Count > 0 && rows.All(r => GameData.Int(r, "_iNum") > 0);
    }

    /// <summary>
    /// Only items whose _iType is 5 count as equipment; any other item, or a missing row, gives
    /// null.
    /// </summary>
    internal static JsonElement? Config(int entry, GameData data) =>
        data.Row("ItemConfig", entry) is { } item && GameData.Int(item, "_iType") == 5
            ? data.Row("EquipConfig", GameData.Int(item, "_iEquipId"))
            : null;

    private static void RollBase(Dictionary<int, long> attrs, JsonElement item, JsonElement equip, GameData data)
    {
        var pool = Pool(data, "EquipAttriRandom", GameData.Int(item, "_iQuality"));
        var slot = 0;
        foreach (var row in Rows(equip, "_kBasicAttribute"))
        {
            // Each row is [attribute id, min, max] or [id, value]; shorter rows are skipped, and
            // rows past 20 slots are dropped.
            if (row.Length < 2 || slot >= EntrySlots) continue;
            var (a, b) = (row[1], row.Length > 2 ? row[2] : row[1]);
            // The ratio is out of 10000, with 5000 (the midpoint) used when no quality pool
            // exists. For a=10, b=20 and ratio 2500, the value is 10 + 10*2500/10000 = 12 under
            // integer division.
            var ratio = pool.Count == 0 ? 5000L : GameData.Int(Draw(pool), "_iRatio");
            attrs[30 + slot] = row[0];
            attrs[60 + slot] = a + (b - a) * ratio / 10000;
            slot++;
        }
    }

    private static void RollAffixes(Dictionary<int, long> attrs, JsonElement item, JsonElement equip, GameData data)
    {
        // Entries are rolled anew on every appraise; specials only while none are set.
        foreach (var i in Enumerable.Range(0, EntrySlots))
        {
            // All 20 slots are cleared first, so a reroll with fewer entries leaves no stale pairs
            // behind.
            attrs.Remove(EntryKey + i);
            attrs.Remove(EntryValue + i);
        }
        var entry = 0;
        var entryIds = new HashSet<long>();
        foreach (var row in Rows(equip, "_kFixedEntries"))
            if (row.Length >= 2 && row[0] > 0 && entryIds.Add(row[0]) && entry < EntrySlots)
            {
                attrs[EntryKey + entry] = row[0];
                attrs[EntryValue + entry++] = row[1];
            }
        if (GameData.Int(equip, "_iEntries") > 0)
        {
            var pool = Pool(data, "EquipEntryRandom", GameData.Int(item, "_iQuality"));
            // The number of random entries comes from one weighted draw of the quality pool's
            // _iNum.
            var count = pool.Count == 0 ? 0 : (int)GameData.Int(Draw(pool), "_iNum");
            var group = Pool(data, "EquipAttriGroupConfig", GameData.Int(equip, "_iEntries"));
            // Removing the fixed entry ids keeps random picks from duplicating them.
            group.RemoveAll(r => entryIds.Contains(GameData.Int(r, "_iAttriID")));
            for (var i = 0; i < count && entry < EntrySlots && group.Count > 0; i++)
            {
                var choice = Draw(group);
                var id = GameData.Int(choice, "_iAttriID");
                var (min, max) = (GameData.Int(choice, "_iMin"), GameData.Int(choice, "_iMax"));
                attrs[EntryKey + entry] = id;
                // NextInt64 excludes its upper bound, so max + 1 makes the range inclusive: min 5
                // and max 8 yields 5 to 8. The pool filter already guarantees max >= min.
                attrs[EntryValue + entry++] = min == max ? min : Random.Shared.NextInt64(min, max + 1);
                entryIds.Add(id);
                // Dropping every row with the picked id prevents repeats; the loop ends early once
                // the group is empty.
                group.RemoveAll(r => entryIds.Contains(GameData.Int(r, "_iAttriID")));
            }
        }
        // Specials already rolled are kept.
        if (attrs.ContainsKey(SpecialKey))
            return;
        // Key 80 is absent here, so this clears leftover specials in the later slots before
        // refilling from slot zero.
        foreach (var i in Enumerable.Range(0, SpecialSlots)) attrs.Remove(SpecialKey + i);

        // Specials reject ids already present or sharing a non-zero group id.
        var specials = new HashSet<long>();
        var families = new HashSet<long>();
        var slot = 0;
        // An id is accepted only if it is positive, unused and found in SpecialEffectConfig.
        bool CanAddSpecial(long id)
        {
            if (id <= 0 || specials.Contains(id)
                || data.Row("SpecialEffectConfig", id) is not { } effect)
                return false;
            var group = GameData.Int(effect, "_iGroupID");
            return group == 0 || !families.Contains(group);
        }
        void TryAddSpecial(long id)
        {
            if (slot >= SpecialSlots || !CanAddSpecial(id)) return;
            attrs[SpecialKey + slot++] = id;
            specials.Add(id);
            var group = GameData.Int(data.Row("SpecialEffectConfig", id)!.Value, "_iGroupID");
            if (group != 0) families.Add(group);
        }
        // Fixed specials form a plain scalar array and are added before any rolled ones, so they
        // take the first slots.
        if (equip.TryGetProperty("_kFixedSpecialAttribute", out var fixedSpecials)
            && fixedSpecials.ValueKind == JsonValueKind.Array)
            foreach (var special in fixedSpecials.EnumerateArray())
                TryAddSpecial((long)(GameData.Number(special) ?? 0));
        foreach (var row in Rows(equip, "_kSpecial"))
        {
            // A row is [group id, chance out of 10000]; Next(10000) returns 0 to 9999, so a chance
            // of 2500 passes 25% of the time.
            if (row.Length < 2 || slot >= SpecialSlots || Random.Shared.Next(10000) >= row[1]) continue;
            var group = Pool(data, "EquipSpecialGroupConfig", row[0]);
            // Rows with _iSpecialID 0 are kept, so they act as weighted "no effect" outcomes that
            // TryAddSpecial then rejects.
            group.RemoveAll(r => GameData.Int(r, "_iSpecialID") != 0
                && !CanAddSpecial(GameData.Int(r, "_iSpecialID")));
            if (group.Count > 0) TryAddSpecial(GameData.Int(Draw(group), "_iSpecialID"));
        }
    }

    /// <summary>
    /// Callers pass only non-empty lists. For weights 3 and 1, pick falls in 0 to 3: values 0 to 2
    /// return the first row and 3 returns the second.
    /// </summary>
    private static JsonElement Draw(List<JsonElement> rows)
    {
        var total = rows.Sum(r => GameData.Int(r, "_iWeight"));
        var pick = Random.Shared.NextInt64(total);
        foreach (var r in rows)
        {
            pick -= GameData.Int(r, "_iWeight");
            if (pick < 0) return r;
        }
        // Reached only if pick never goes negative; this serves as a fallback to the last row.
        return rows[^1];
    }

    // An array column is either a scalar array (yielded as a single row) or an
    // array of [k,v] pairs (_kBasicAttribute, _kFixedEntries).
    internal static IEnumerable<long[]> Rows(JsonElement row, string field)
    {
        if (!row.TryGetProperty(field, out var value) || value.ValueKind != JsonValueKind.Array) yield break;
        if (value.GetArrayLength() == 0) yield break;
        // The type of the first element decides the shape of the whole column.
        if (value[0].ValueKind != JsonValueKind.Array)
            yield return value.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray();
        else
            foreach (var e in value.EnumerateArray())
                if (e.ValueKind == JsonValueKind.Array)
                    yield return e.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray();
    }

    // The appraised attributes as (id, value) pairs; the equipment's own base attributes
    // are left out, they are not an appraisal.
    internal static IEnumerable<(long Id, double Value)> Entries(Accounts.InvItem item)
    {
        // Reading stops at the first slot missing either its id or its value.
        for (var i = 0; i < EntrySlots && item.Attrs is not null; i++)
        {
            if (!item.Attrs.TryGetValue(EntryKey + i, out var id)
                || !item.Attrs.TryGetValue(EntryValue + i, out var value))
                yield break;
            yield return (id, value);
        }
    }

    // The special effect ids up to the first missing slot; zero slots are skipped.
    internal static IEnumerable<long> Specials(Accounts.InvItem item)
    {
        for (var i = 0; i < SpecialSlots && item.Attrs is not null; i++)
        {
            if (!item.Attrs.TryGetValue(SpecialKey + i, out var id)) yield break;
            // A zero id is skipped, but reading continues to the next slot.
            if (id > 0) yield return id;
        }
    }
}
