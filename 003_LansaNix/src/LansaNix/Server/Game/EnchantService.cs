/*
 * Handles an enchant request under the character lock. It checks the equipment, the scroll and the
 * matching Enchantment row, and the first failed check sets a numeric result code. On success it
 * rolls a new enchantment, picks which existing one it replaces, and persists one exchange that
 * takes the cost and one scroll while writing the new enchantments. It then sends change notices,
 * the response and, for worn gear, refreshed stats. It also turns skill effects into attribute
 * bonuses scaled by emblem mark counts.
 */
using System.Buffers.Binary;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>Applies enchantment scrolls to equipment, rolling a new enchantment or replacing an existing one.</summary>
public sealed class EnchantService(GameData data, CharacterService character, FunctionService functions, ItemStore items, ILogger<EnchantService> log)
{
    private const string SkillsField = "_iSkills";
    private readonly ItemStore _items = items;
    /// <summary>
    /// Message id used for the enchant response.
    /// </summary>
    public const uint Enchant = 31415;
    /// <summary>
    /// Effect opcode that SkillAttributes acts on; all other opcodes are skipped.
    /// </summary>
    private const int OpEmblemMarkCountAddAttr = 11;

    public async Task EnchantAsync(GameSession session, Romsg.EnchantReq req)
    {
        // The disposable is held until the method returns, so persistence, notices, the response
        // and the stats refresh all run under the lock.
        using var _ = await CharacterService.Lock(session);
        var equip = session.Items.FirstOrDefault(i => i.Guid == req.EquipGuid);
        // The scroll must sit in grid 0, while the equipment may be anywhere; a negative equipment
        // grid is rejected below.
        var scroll = session.Items.FirstOrDefault(i => i.Guid == req.ItemGuid && i.Grid == 0);
        var card = equip is null ? null : data.Row("ItemConfig", equip.Entry);
        var scrollCard = scroll is null ? null : data.Row("ItemConfig", scroll.Entry);
        // The row is the first one whose _iItem list contains the scroll's entry. With no match it
        // is a default JsonElement whose Undefined kind fails the last check.
        var row = scroll is null ? default : data.Table("Enchantment").Values.FirstOrDefault(r => Flat(r, "_iItem").Contains(scroll.Entry));
        var slots = card is null ? 0 : (int)GameData.Int(card.Value, "_iEnchantSlot");
        // The first failing condition wins. Slots count as full rather than over, so 2
        // enchantments on 2 slots pass because one will be replaced, while 3 fail. The level need
        // may not exceed the level mapped from the row's stars.
        var result = !functions.IsOpen(session, 7) || !functions.IsOpen(session, 83) ? 28
            : equip is null || scroll is null ? 150
            : card is not { } c || GameData.Int(c, "_iType") != 5 ? 659
            : equip.Grid < 0 || equip.Stack != 1 ? 672
            : !CharacterService.IsAppraised(equip) ? 653
            : !(slots > 0 && equip.Enchantments.Count <= slots) ? 672
            : scroll.Stack < 1 ? 673
            : scrollCard is not { } scrollRow || GameData.Int(scrollRow, "_iType") != 9 || GameData.Int(scrollRow, "_iSubType") != 931 ? 672
            : row.ValueKind != JsonValueKind.Object || !Flat(row, "_kEquipType").Contains(GameData.Int(c, "_iEquipPart")) || StarLevel(GameData.Int(row, "_iStars")) <= 0 || GameData.Int(c, "_iLevelNeed") > StarLevel(GameData.Int(row, "_iStars")) ? 672
            : 0;
        var enchantId = 0;
        if (result == 0)
        {
            // The cost must be exactly [item entry, amount] with a known item entry.
            var cost = Flat(row, "_kEnchanCost");
            var rolled = Roll(row);
            // Returns null to refuse, 0 for a free slot, or otherwise the key to remove.
            var replacement = Replacement(equip!, row, slots);
            if (cost.Length != 2 || cost[0] is <= 0 or > int.MaxValue || cost[1] < 0 || data.Row("ItemConfig", cost[0]) is null || rolled is null || replacement is null) result = 672;
            else
            {
                (int, long)[] spent = [((int)cost[0], cost[1])];
                // Changes go onto a clone. The staged callback copies its enchantments into the
                // exchange, so the live item is not edited directly here.
                var candidate = equip!.Clone();
                // Keeps install times strictly increasing. With existing times 100 and 250 and a
                // clock of 200, the new time is 251.
                var installed = (int)GameData.Int(row, "_iID"); rolled.GetTime = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), candidate.Enchantments.Values.Select(e => e.GetTime).DefaultIfEmpty().Max() + 1);
                if (replacement.Value != 0) candidate.Enchantments.Remove(replacement.Value);
                candidate.Enchantments[installed] = rolled;
                // A null exchange result becomes 673 and a SQLite failure becomes 24; only success
                // reports the installed id.
                try { if (await character.ExchangeLockedAsync(session, spent, [], new Dictionary<long, int> { [scroll!.Guid] = 1 }, false, false, transaction => transaction.WithEconomy(character.FamilyEconomy(session, "cd13a/enchant-apply", [.. spent, (scroll.Entry, 1L)], [], new { Equip = equip.Guid, Scroll = scroll.Guid, Installed = installed, Replaced = replacement.Value, rolled.Attr, rolled.GetTime })), 0, null, null, null, null, null, 0, 0, null, false, null, null, staged => staged.Single(i => i.Guid == equip.Guid).Enchantments = candidate.Enchantments) is null) result = 673; else enchantId = installed; }
                catch (SqliteException e) { log.LogError(e, "Enchant persistence failed for {Name}", session.Role.Name); result = 24; }
                // Equipment-change notices go out only when the item is worn (grid above 0).
                if (result == 0) { await character.ItemsChangedAsync(session); if (equip.Grid > 0) await character.EquipmentChangedAsync(session); }
            }
        }
        log.LogInformation("{Name} enchants {Equip} with {Scroll}: {Result}", session.Role.Name, req.EquipGuid, req.ItemGuid, result);
        await session.SendGameAsync(Enchant, new Romsg.EnchantResp { Result = result, EnchantId = enchantId, Type = result == 0 ? 1 : 0 });
        if (result == 0 && equip!.Grid > 0) await character.RefreshStatsAsync(session);
    }

    /// <summary>
    /// Collects existing enchantments that share the new row's equip group, or that are unique when
    /// the new one is too. An unknown existing id or more than one conflict refuses, and one
    /// conflict is replaced. With none, a free slot gives 0; otherwise a uniformly random existing
    /// key is taken, so with keys {5, 9} either may go.
    /// </summary>
    private int? Replacement(InvItem item, JsonElement row, int slots)
    {
        var group = GameData.Int(row, "_iEquipGroup"); var unique = GameData.Int(row, "_iIfUnique") == 1; var same = new List<int>();
        foreach (var existing in item.Enchantments.Keys) { if (data.Row("Enchantment", existing) is not { } other) return null; if (GameData.Int(other, "_iEquipGroup") == group || unique && GameData.Int(other, "_iIfUnique") == 1) same.Add(existing); }
        return same.Count > 1 ? null : same.Count == 1 ? same[0] : item.Enchantments.Count < slots ? 0 : item.Enchantments.Keys.Order().ElementAt(Random.Shared.Next(item.Enchantments.Count));
    }

    private ItemEnchantment? Roll(JsonElement row)
    {
        // A row with no attribute ids is skills-only and yields an empty enchantment only if every
        // skill id exists.
        var attributes = Flat(row, "_iEnchantIDs"); if (attributes.Length == 0)
        {
            var skills = Flat(row, SkillsField);
            return skills.Length == 0 || !skills.All(id => data.Row("SpecialEffectConfig", id) is not null) ? null : new();
        }
        // Each option must be [attribute id, min, max] with min ≤ max, and any invalid or missing
        // option cancels the whole roll.
        var options = new List<long[]>(); foreach (var id in attributes) { if (data.Row("EnchantIDConfig", id) is not { } choice) return null; var raw = Flat(choice, "_kAttrs"); if (raw.Length != 3 || raw[0] is <= 0 or > int.MaxValue || raw[1] is < int.MinValue or > int.MaxValue || raw[2] is < int.MinValue or > int.MaxValue || raw[1] > raw[2]) return null; options.Add(raw); }
        // NextInt64's upper bound is exclusive, hence +1; the option [12, 5, 8] yields attribute
        // 12 with a value from 5 to 8.
        var picked = options[Random.Shared.Next(options.Count)]; return new() { Attr = { [(int)picked[0]] = (int)Random.Shared.NextInt64(picked[1], picked[2] + 1) } };
    }

    internal static IEnumerable<(int AttributeId, double Value)> SkillAttributes(GameSession session, int enchantId, GameData data)
    {
        if (data.Row("Enchantment", enchantId) is { } row) foreach (var skillId in Flat(row, SkillsField)) if (data.Row("SpecialEffectConfig", skillId) is { } skill) foreach (var effect in EquipmentAffixes.Rows(skill, "_kSpecialEffect"))
        {
            // The effect layout is [opcode, mark id, cap, attribute id, per-mark value]; a
            // negative cap means no cap.
            if (effect.Length < 5 || effect[0] != OpEmblemMarkCountAddAttr || effect[1] == 0 || effect[3] is <= 0 or > int.MaxValue) continue;
            var count = EmblemService.MarkCount(session, effect[1], data);
            if (effect[2] >= 0) count = (int)Math.Min(count, effect[2]);
            // With 3 marks, a cap of 2 and 4 per mark, this yields (attribute, 8); zero products
            // are dropped.
            if (count * effect[4] == 0) continue;
            yield return ((int)effect[3], count * effect[4]);
        }
    }

    /// <summary>
    /// Looks up a [stars, level] pair in EnchantStarsLevel. A missing table or pair gives 0, which
    /// fails validation.
    /// </summary>
    private long StarLevel(long stars) => data.Table("PublicParamConfig").TryGetValue("EnchantStarsLevel", out var table) && table.ValueKind == JsonValueKind.Array
        && table.EnumerateArray().FirstOrDefault(r => r.ValueKind == JsonValueKind.Array && r.GetArrayLength() == 2 && GameData.Number(r[0]) == stars) is { ValueKind: JsonValueKind.Array } row ? (long)(GameData.Number(row[1]) ?? 0) : 0;
    /// <summary>
    /// A missing or non-array field gives an empty array, and non-numeric elements become 0.
    /// </summary>
    private static long[] Flat(JsonElement row, string field) => row.TryGetProperty(field, out var value) && value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray() : [];
}
