using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

// Equipment specials and cards: the operation rows of the special effects on
// worn items and active cards yield flat stat grants, stat conversions and
// potion recovery bonuses.
internal static class EquipmentStunts
{
    /// Worn, appraised items, once per guid; an item in grid 2 whose equip
    /// part is 2 does not count.
    static IEnumerable<InvItem> Active(GameSession session, GameData data)
    {
        // Grid 0 and negative grids are excluded, so socketed cards never count as worn items
        // here.
        return session.Items
            .Where(i => i.Grid > 0 && CharacterService.IsAppraised(i)
                && (i.Grid != 2
                    || data.Row("ItemConfig", i.Entry) is not { } c
                    || LansaNix.Server.Data.GameData.Int(c, "_iEquipPart") != 2))
            .DistinctBy(i => i.Guid);
    }

    /// Every (worn item, operation) pair of the special effects the item carries.
    static IEnumerable<(InvItem Item, long[] Op)> Operations(GameSession session, GameData data)
    {
        foreach (var item in Active(session, data))
            foreach (var skill in EquipmentAffixes.Specials(item))
                if (data.Row("SpecialEffectConfig", skill) is { } c)
                    foreach (var op in EquipmentAffixes.Rows(c, "_kSpecialEffect"))
                        yield return (item, op);
    }

    // The card rows indexed by (CardID, Tier), built once per data set.
    static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameData,
        Dictionary<(long Entry, long Tier), JsonElement>> CardRows = new();

    /// One card row by card id and tier; the first row wins on duplicates.
    internal static JsonElement? CardRow(GameData data, int entry, long tier) =>
        CardRows.GetValue(data, d => d.Table("CardConfig").Values
            .GroupBy(r => (GameData.Int(r, "_iCardID"), GameData.Int(r, "_iTier")))
            .ToDictionary(g => g.Key, g => g.First()))
            .TryGetValue((entry, tier), out var r) ? r : null;

    /// The positive ids of a row's array column; a missing column yields none.
    internal static IEnumerable<long> Ids(JsonElement row, string field) =>
        row.TryGetProperty(field, out var a) && a.ValueKind == JsonValueKind.Array
            ? a.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).Where(id => id > 0)
            : Array.Empty<long>();

    internal static IEnumerable<InvItem> ActiveCards(GameSession session, GameData data)
    {
        // Grids above 2 that hold a worn item mark the sockets of that grid as usable.
        var sockets = new HashSet<int>();
        long main = 0, vice = 0;
        foreach (var i in session.Items)
        {
            if (i.Grid > 0 && i.Grid <= 2)
            {
                // Grid 1 is the main weapon and grid 2 the vice; a later item in the same grid
                // overwrites the earlier one.
                if (i.Grid == 1) main = i.Entry; else vice = i.Entry;
            }
            else if (i.Grid > 2) sockets.Add(i.Grid);
        }
        foreach (var i in session.Items)
        {
            // A socketed card (negative grid) counts when its grid is a card
            // grid, an active weapon socket or a worn equipment grid.
            if (i.Grid >= 0) continue;
            // Cards sit at negative grids; the card's grid and socket index come from its encoded
            // position.
            var (grid, socket) = CharacterService.CardSocket(i);
            if (EquipGridConfig.Get(data, grid) is { GridCategory: 3 })
                yield return i;
            else if (grid <= 2
                ? WeaponSocketActive(session, data, grid, socket, main, vice)
                : sockets.Contains(grid))
                yield return i;
        }
    }

    /// Whether a card socket on a weapon grid is active, from the job's weapon
    /// forms and the equip parts of the main and vice weapons.
    static bool WeaponSocketActive(GameSession session, GameData data, int grid, int socket, long main, long vice)
    {
        long Part(long entry) => ItemConfig.Get(data, entry)?.EquipPart ?? 0;
        var formed = JobConfig.Get(data, session.Progress.Career)?.WeaponForm;
        // Without weapon forms a weapon socket is active whenever that weapon grid holds an item.
        if (formed is null) return (grid == 1 ? main : vice) != 0;
        long e = grid == 1 ? main : vice;
        // Forms that include neither a single entry nor form 1 route every socket through grid 1,
        // so grid 2 sockets never count there.
        if (!(formed.Length == 1 || formed.Contains(1L)))
        {
            if (grid != 1) return false;
            if (main != 0)
            {
                if (Part(main) == 1) return socket <= 4;
                if (Part(main) == 2) return vice != 0 && Part(vice) == 2 ? socket <= 4 : socket <= 2;
            }
            // With no main weapon, the vice weapon's part decides, part 2 opening only sockets
            // above 2.
            return vice != 0 && (Part(vice) == 1 || (Part(vice) == 2 && socket > 2));
        }
        if (e == 0) return false;
        if (!(formed.Length == 1 || formed.Contains(3L)))
            return grid != 1 ? Part(e) == 3 && socket == 1
                : Part(e) == 2 && socket < 4 || Part(e) == 1;
        if (formed.Length == 1 && formed[0] == 1) return grid == 1 && Part(e) == 2 && socket < 4;
        return formed.Length != 1 || formed[0] != 2 || grid == 1;
    }

    /// The skill ids of every active card at its tier (attribute 502); the
    /// flash ids only while attribute 530 is 1.
    internal static IEnumerable<(InvItem Item, long Id)> CardEffects(GameSession session, GameData data)
    {
        foreach (var card in ActiveCards(session, data))
            if (CardRow(data, card.Entry, card.Attrs?.GetValueOrDefault(502) ?? 0) is { } row)
            {
                foreach (var id in Ids(row, "_kSkillAttribute"))
                    yield return (card, id);
                if ((card.Attrs?.GetValueOrDefault(530) ?? 0) == 1)
                    foreach (var id in Ids(row, "_kFlashAttribute"))
                        yield return (card, id);
            }
    }

    /// Every (card, operation) pair of the special effects the active cards grant.
    static IEnumerable<(InvItem Item, long[] Op)> CardOperations(GameSession session, GameData data)
    {
        foreach (var (card, id) in CardEffects(session, data))
            if (data.Row("SpecialEffectConfig", id) is { } c)
                foreach (var op in EquipmentAffixes.Rows(c, "_kSpecialEffect"))
                    yield return (card, op);
    }

    /// Flat stat grants: type 1 adds its value; type 4 adds per step of the
    /// worn specials' count, capped; type 5 per step of the item's refine
    /// level. Cards grant type 1 only.
    internal static IEnumerable<(long Attribute, double Value)> FlatAttributes(
        GameSession session, GameData data)
    {
        // Count is the total number of specials over all worn items, not only the item carrying
        // the operation; with 7 specials, step 3 and cap 6 it gives min(7,6)/3*value, so 2 steps
        // (long division).
        int count = Active(session, data).Sum(i => EquipmentAffixes.Specials(i).Count());
        foreach (var (item, op) in Operations(session, data))
            if (op.Length == 3 && op[0] == 1) yield return (op[1], op[2]);
            else if (op.Length == 5 && op[0] == 4 && op[1] > 0)
                yield return (op[3], Math.Min(count, op[2]) / op[1] * op[4]);
            else if (op.Length == 4 && op[0] == 5 && op[1] > 0)
                yield return (op[2], session.EquipLevels.Refine.GetValueOrDefault(item.Grid) / op[1] * op[3]);
        // Cards are matched on type 1 only; their type 4 and 5 rows yield nothing here.
        foreach (var (_, op) in CardOperations(session, data))
            if (op.Length == 3 && op[0] == 1) yield return (op[1], op[2]);
    }

    /// Stat conversions: type 8 reads one stat of the sheet, type 14 the sum of
    /// two; every full step of the bound adds the charm to the target stat, up
    /// to the limit. The sheet is recomputed only when a conversion applied.
    internal static StatSheet ApplyConversions(GameSession session, Dictionary<int, double> raw, GameData data)
    {
        var sheet = StatCalculator.Compute(raw, data);
        var used = false;
        foreach (var (_, op) in Operations(session, data).Concat(CardOperations(session, data)))
        {
            long cell, bound, target, charm, limit;
            if (op.Length == 6 && op[0] == 8) { cell = sheet[(int)op[1]]; bound = op[2]; target = op[3]; charm = op[4]; limit = op[5]; }
            else if (op.Length == 7 && op[0] == 14)
            { cell = sheet[(int)op[1]] + sheet[(int)op[2]]; bound = op[3]; target = op[4]; charm = op[5]; limit = op[6]; }
            else continue;
            // A bound of zero or less adds nothing instead of dividing by it; cell 250 with bound
            // 100, charm 3 and limit 5 floors to 2 steps, 6, capped at 5.
            var add = bound <= 0 ? 0 : Math.Min(Math.Floor((double)cell / bound) * charm, limit);
            // Conversions read the sheet computed before any of them, so one conversion's target
            // never feeds another's source in the same pass.
            raw[(int)target] = raw.GetValueOrDefault((int)target) + add; used = true;
        }
        // Raw is changed in place, so the caller's dictionary keeps the added values.
        return used ? StatCalculator.Compute(raw, data) : sheet;
    }

    /// Potion recovery: every potion of the count rolls each type-13 operation
    /// once against its rate in ten-thousandths, and each hit adds its bonus
    /// in ten-thousandths of the per-item recovery.
    internal static long PotionRecovery(GameSession session, double perItem, int count, GameData data)
    {
        // Cards are not consulted; only the worn items' type-13 rows take part.
        var gates = Operations(session, data).Select(x => x.Op).Where(op => op.Length == 3 && op[0] == 13).ToArray();
        var total = perItem * count;
        for (var i = 0; i < count; i++)
        {
            long fired = 0;
            foreach (var op in gates)
                if (Random.Shared.Next(10000) < op[1]) fired += op[2];
            // Each potion rolls on its own; with perItem 100 and two hits of 500, that potion adds
            // 10.
            total += perItem * fired / 10000;
        }
        // The total is truncated toward zero, not rounded.
        return (long)total;
    }
}
