using System.Text.Json;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

// An appraised equipment's rating: its base attributes and entries weighted by the
// attribute data (_iPower), plus each special effect's _iPower. Other item kinds
// carry no rating. The result is stored at attribute key 2.
public static class EquipmentRating
{
    public const int ScoreKey = 2;
    private const int AppraiseKey = 3;

    public static long Calculate(Accounts.InvItem item, GameData data)
    {
        var attrs = item.Attrs;
        if (attrs is null || attrs.GetValueOrDefault(AppraiseKey) != 1
            || data.Row("ItemConfig", item.Entry) is not { } itemConfig
            || GameData.Int(itemConfig, "_iType") != 5)
            return 0;
        // decimal throughout, one final round of the whole sum
        var total = AttributePairs(attrs, data, 30, 60)
            + AttributePairs(attrs, data, EquipmentAffixes.EntryKey, EquipmentAffixes.EntryValue);
        // Specials are read up to the first missing slot; an id with no effect row adds nothing
        // but does not stop the loop.
        for (var i = 0; i < EquipmentAffixes.SpecialSlots
            && attrs.TryGetValue(EquipmentAffixes.SpecialKey + i, out var id); i++)
            if (data.Row("SpecialEffectConfig", id) is { } effect)
                total += GameData.Int(effect, "_iPower");
        // Negative totals count as zero; half rounds away from zero, so 12.5 becomes 13.
        total = decimal.Round(Math.Max(0, total), 0, MidpointRounding.AwayFromZero);
        // Casting a decimal above long range would throw, so the result is clamped instead.
        return total >= long.MaxValue ? long.MaxValue : (long)total;
    }

    private static decimal AttributePairs(Dictionary<int, long> attrs, GameData data,
        int keyStart, int valueStart)
    {
        decimal total = 0;
        // Twenty matches EntrySlots; the loop stops at the first slot lacking its id or value.
        for (var i = 0; i < 20; i++)
        {
            if (!attrs.TryGetValue(keyStart + i, out var id)
                || !attrs.TryGetValue(valueStart + i, out var value))
                break;
            // Attributes with no config or a non-numeric _iPower add nothing instead of failing.
            if (data.Row("AttributeConfig", id) is { } config
                && config.TryGetProperty("_iPower", out var power)
                && power.ValueKind == JsonValueKind.Number
                && power.TryGetDecimal(out var weight))
                total += value * weight;
        }
        return total;
    }
}
