/*
 * Builds the panel's card catalogue and character sheets from game config and account data. Cards
 * are grouped by card id, joined to their item config and cached under one key, with effect text
 * taken from the highest tier. A character sheet is projected from a CharacterState, which is read
 * from the live session on the game loop when possible and otherwise assembled from account-store
 * reads. Skill display names are built once and kept in a field for later sheets.
 */
using System.Globalization;
using System.Text.Json;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;
using Romsg;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    /// <summary>
    /// Basic attribute rows shorter than two entries are dropped, and each remaining pair becomes
    /// one run list. Skill attributes can expand into several lines each and are appended after the
    /// basic ones.
    /// </summary>
    List<IReadOnlyList<PanelRun>> CardEffects(CardConfig tier)
    {
        var effects = new List<IReadOnlyList<PanelRun>>();
        effects.AddRange(tier.BasicAttribute
            .Where(a => a.Length >= 2)
            .Select(a => AttributeRuns(a[0], a[1])));
        effects.AddRange(tier.SkillAttribute.SelectMany(EffectLines));
        return effects;
    }

    /// <summary>
    /// The build itself is synchronous and is wrapped in a completed task so the shared "cards"
    /// cache can hold it.
    /// </summary>
    Task<Dictionary<long, CardEntry>> CardEntriesAsync() => CachedAsync("cards", () => Task.FromResult(BuildCards()));

    Dictionary<long, CardEntry> BuildCards()
    {
        var cards = new Dictionary<long, CardEntry>();
        foreach (var group in CardConfig.All(_gameData).GroupBy(c => c.CardId))
        {
            // Card ids with no item config, or whose item name resolves empty, are left out of the
            // catalogue entirely.
            if (ItemConfig.Get(_gameData, group.Key) is not { } item) continue;
            var name = Name(item.Name);
            if (string.IsNullOrEmpty(name)) continue;
            // Sorting ascending makes tiers[^1] the highest tier, so the summary's effect text
            // describes the top tier only. GroupBy never yields an empty group, so the index is
            // always valid.
            var tiers = group.OrderBy(t => t.Tier).ToList();
            var effect = string.Join(" · ", CardEffects(tiers[^1]).Select(e => string.Concat(e.Select(r => r.Text))));
            // Pictures starting with "item_null" in any case yield an empty icon instead of an
            // image path.
            var icon = item.Pic.StartsWith("item_null", StringComparison.OrdinalIgnoreCase) ? "" : Image("items", item.Pic);
            cards[group.Key] = new CardEntry(new PanelCardSummary(
                group.Key, name, (int)item.Quality, QualityLabel(item.Quality),
                (int)item.CardPart, CardPartName(item.CardPart), ItemIcon(item), icon, effect,
                tiers.Any(t => t.ShowLibrary == 1)), item, tiers);
        }
        return cards;
    }

    /// <summary>
    /// For example, a part of 12 yields "Part 12". Parts 2–6 fall back to the English label when no
    /// enum text is found.
    /// </summary>
    string CardPartName(long part) => part switch
    {
        1 => "Weapon", 2 => EnumText(10100000057, "Shield"), 3 => EnumText(10100000058, "Clothes"),
        4 => EnumText(10100000059, "Muffler"), 5 => EnumText(10100000060, "Shoes"),
        6 => EnumText(10100000061, "Accessory"), 7 => "Headgear", 8 => "Sketch I", 9 => "Sketch II",
        _ => "Part " + part.ToString(CultureInfo.InvariantCulture)
    };

    /// <summary>A character's stat sheet. Read from the live session (so the equipment
    /// grid and progress reflect in-game changes) when the character is online; otherwise
    /// taken from the account store.</summary>
    public async Task<PanelCharacterSheet?> CharacterAsync(long id)
    {
        // Returns null only when neither a live session nor a stored role exists for the id.
        if (await CharacterStateAsync(id) is not { } state) return null;
        var role = state.Role;
        var progress = state.Progress;
        // Zero balances are hidden. The key c.Key != ZenyItem is false for zeny, so zeny sorts
        // first and the rest follow by item id.
        var currencies = progress.Currency.Where(c => c.Value != 0)
            .OrderBy(c => c.Key != ZenyItem).ThenBy(c => c.Key)
            .Select(c => new PanelCurrency(c.Key, ItemName(c.Key), ItemIconOf(c.Key), c.Value))
            .ToList();
        // Each base stat name is paired with the value at the same index, so Stats must hold at
        // least as many entries as BaseStats.
        var stats = BaseStats
            .Select((name, i) => new PanelStat(name, progress.Stats[i].ToString(CultureInfo.InvariantCulture)))
            .ToList();
        return new PanelCharacterSheet(role.Id, role.Name, role.Account, progress.Career,
            ClassName(progress.Career), ClassIcon(progress.Career), role.Sex == 1 ? "Male" : "Female",
            progress.Level, progress.JobLevel, progress.Exp, progress.JobExp, progress.ParagonLevel,
            state.Scene, MapName(state.Scene), MapImage(state.Scene),
            Math.Round(state.X, 1), Math.Round(state.Y, 1), Math.Round(state.Z, 1),
            DateTimeOffset.FromUnixTimeSeconds(role.CreateTime), Unix(role.LastLoginTime),
            state.Live, state.Live, stats, progress.BonusPoints, currencies,
            Equipment(state), Bags(state.Items), Skills(progress));
    }

    /// <summary>A character's state: from the live session when the character is online,
    /// otherwise as stored in the account store.</summary>
    async Task<CharacterState?> CharacterStateAsync(long id)
    {
        try
        {
            // LiveState runs on the game loop so session data is read without racing it. If that
            // call is cancelled, the state is read from the store instead.
            var live = await _loop.InvokeAsync(() => Task.FromResult(LiveState(id)));
            if (live is not null) return live;
        }
        catch (OperationCanceledException) { }

        var roles = await _accounts.ReadAsync<List<Role>>(new RoleProjectionRead(RoleProjectionKind.ById, null, id));
        var stored = roles.FirstOrDefault();
        if (stored is null) return null;
        var progress = await _accounts.ReadAsync<RoleProgress>(new RoleProgressReadPlan(id));
        var items = await _accounts.ReadAsync<List<InvItem>>(new ItemReadPlan(id));
        // A missing or empty equip_levels blob, or JSON that deserialises to null, gives empty
        // level maps.
        var blob = await _accounts.ReadAsync<byte[]?>(new RoleBlobReadPlan(id, "equip_levels"));
        var levels = blob is { Length: > 0 }
            ? JsonSerializer.Deserialize<EquipLevels>(blob) ?? new EquipLevels()
            : new EquipLevels();
        // Stored characters report the position saved on the role and are marked not live.
        return new CharacterState(stored, progress, items, levels,
            stored.SceneEntry, stored.X, stored.Y, stored.Z, false);
    }

    /// <summary>A character's state from the live session, with its items and levels
    /// snapshot onto the game-loop thread.</summary>
    CharacterState? LiveState(long id)
    {
        // Only a session whose role matches the id and whose progress has loaded counts as online.
        var session = _sessions.All().FirstOrDefault(s => s.Role?.Id == id && s.Progress is not null);
        if (session is not { Role: { } role, Progress: { } progress }) return null;
        // Values are copied into a fresh RoleProgress so the sheet built off the loop does not see
        // the live object change afterwards.
        var snapshot = new RoleProgress
        {
            Career = progress.Career, Level = progress.Level, JobLevel = progress.JobLevel,
            Exp = progress.Exp, JobExp = progress.JobExp, BonusPoints = progress.BonusPoints,
            ParagonLevel = progress.ParagonLevel, ParagonExp = progress.ParagonExp
        };
        // CopyTo requires snapshot.Stats to be at least as long as the live array.
        progress.Stats.CopyTo(snapshot.Stats, 0);
        foreach (var (key, value) in progress.Currency) snapshot.Currency[key] = value;
        foreach (var (key, value) in progress.Skills) snapshot.Skills[key] = value;
        // The level maps and items are copied for the same reason as the progress.
        var levels = new EquipLevels
        {
            Strength = new Dictionary<int, int>(session.EquipLevels.Strength),
            Refine = new Dictionary<int, int>(session.EquipLevels.Refine),
            Luck = new Dictionary<int, int>(session.EquipLevels.Luck)
        };
        var pos = session.Position;
        return new CharacterState(role, snapshot,
            session.Items.Select(i => i.Clone()).ToList(), levels,
            session.SceneEntry, pos.X, pos.Y, pos.Z, true);
    }

    string ItemName(long item) => _gameData.ItemName(item) is { Length: > 0 } name ? name : "Item " + item.ToString(CultureInfo.InvariantCulture);

    PanelHeldItem Held(InvItem item)
    {
        // An item with no config is shown with quality 1.
        var quality = ItemConfig.Get(_gameData, item.Entry) is { } config ? config.Quality : 1;
        return new PanelHeldItem(item.Guid, item.Entry, ItemName(item.Entry), ItemIconOf(item.Entry),
            (int)quality, item.Stack, item.IsLocked, item.BindType != 0);
    }

    /// <summary>
    /// Items with a positive grid are equipped. Strength and refine levels are looked up by that
    /// grid and default to 0. Enchantment attributes are flattened in key order, and each value is
    /// prefixed with "+".
    /// </summary>
    List<PanelEquipped> Equipment(CharacterState state) =>
        [.. state.Items.Where(i => i.Grid > 0).OrderBy(i => i.Grid).Select(i =>
        {
            var strength = state.Levels.Strength.GetValueOrDefault(i.Grid);
            var refine = state.Levels.Refine.GetValueOrDefault(i.Grid);
            return new PanelEquipped(i.Grid, SlotName(i.Grid), Held(i), strength, refine,
                [.. i.Enchantments.OrderBy(e => e.Key).SelectMany(e => e.Value.Attr)
                    .Select(a => new PanelStat(AttributeName(a.Key), "+" + AttributeValue(a.Key, a.Value)))]);
        })];

    /// <summary>
    /// For example, a grid of 42 that is not defined in EquipGridType yields "Slot 42".
    /// </summary>
    static string SlotName(int grid) =>
        Enum.IsDefined(typeof(EquipGridType), grid) ? Words(((EquipGridType)grid).ToString()) : "Slot " + grid.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Only unequipped items with a positive stack are listed. Packs sort ascending, and items sort
    /// by Sort then Guid, so ties keep a fixed order.
    /// </summary>
    List<PanelBag> Bags(List<InvItem> items) =>
        [.. items.Where(i => i.Grid == 0 && i.Stack > 0).GroupBy(i => i.Pack).OrderBy(g => g.Key)
            .Select(g => new PanelBag(g.Key, PackName(g.Key),
                [.. g.OrderBy(i => i.Sort).ThenBy(i => i.Guid).Select(Held)]))];

    static string PackName(int pack) => pack switch
    {
        1 => "Items", 2 => "Equipment", 3 => "Cards", 4 => "Totems", 5 => "Emblems", CartPack => "Cart",
        _ => "Bag " + pack.ToString(CultureInfo.InvariantCulture)
    };

    /// <summary>All of <paramref name="progress"/>' learned skills with their display names,
    /// ordered by name.</summary>
    List<PanelSkill> Skills(RoleProgress progress)
    {
        // Skills at level 0 are omitted. Ids without config get a "Skill N" name and an empty
        // icon, and the result sorts by name ignoring case.
        var names = SkillNames();
        return progress.Skills.Where(s => s.Value > 0)
            .Select(s => names.TryGetValue(s.Key, out var meta)
                ? new PanelSkill(s.Key, meta.name, Image("skills", meta.icon), s.Value)
                : new PanelSkill(s.Key, "Skill " + s.Key.ToString(CultureInfo.InvariantCulture), "", s.Value))
            .OrderBy(s => s.Name, StringComparer.OrdinalIgnoreCase).ToList();
    }

    /// <summary>Lowest-level skill rows' name and icon, by id.</summary>
    Dictionary<long, (string name, string icon)> SkillNames()
    {
        // The dictionary is built on the first call and reused for later calls.
        if (_skillNames is { } cached) return cached;
        var dict = new Dictionary<long, (string, string)>();
        // Rows are taken lowest level first, so each id keeps its lowest-level named row. A row
        // with an empty name adds nothing, which lets a higher-level row supply the name instead.
        foreach (var row in SkillConfig.All(_gameData).Where(r => r.SkillId > 0).OrderBy(r => r.Level))
        {
            if (dict.ContainsKey(row.SkillId)) continue;
            var name = Name(row.Name);
            if (!string.IsNullOrEmpty(name)) dict[row.SkillId] = (name, row.Icon);
        }
        return _skillNames = dict;
    }
}
