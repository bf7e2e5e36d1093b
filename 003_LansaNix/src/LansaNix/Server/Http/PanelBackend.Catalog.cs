/*
 * Builds the panel's catalog of cards, items, shop offers and monsters from the game config
 * tables, all in the constructor. Named items are collected first, then merged into groups of
 * identical rows, which feed a visible item list and the by-id and by-name indexes. Shop
 * commodities are then indexed by the item they sell. Monsters are built, merged the same way and
 * sorted, and each group's drops are folded into an index keyed by dropped item. Rows whose names
 * Hidden rejects stay reachable through the id and name indexes but are left out of the visible
 * lists.
 */
using System.Text.Json;
using LansaNix.Panel;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    private sealed partial class PanelCatalog
    {
        /// <summary>
        /// One entry per merged monster group, excluding hidden names, sorted by level and then
        /// name once ReadMonsters finishes.
        /// </summary>
        public List<MonsterGroup> Monsters { get; } = [];
        /// <summary>
        /// Maps every member id of a group, hidden ones included, to that group, so any duplicate
        /// id opens the same detail.
        /// </summary>
        public Dictionary<long, MonsterGroup> MonstersById { get; } = [];

        /// <summary>
        /// Holds only items whose resolved name is non-empty; a later row with the same id
        /// overwrites an earlier one.
        /// </summary>
        private readonly Dictionary<long, ItemEntry> _items = [];
        /// <summary>
        /// Each id in a merged group points at one shared list of all the group's ids, lowest
        /// first.
        /// </summary>
        private readonly Dictionary<long, List<long>> _itemGroups = [];
        // Search/detail indexes cover every item, including those the normalized catalog hides.
        private readonly Dictionary<string, List<PanelItemSummary>> _itemNames = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Lists every group sharing a name, hidden ones included, so lookups by name still find
        /// them.
        /// </summary>
        private readonly Dictionary<string, List<MonsterGroup>> _monsterNames = new(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _hidden = new(StringComparer.Ordinal);
        /// <summary>
        /// Keyed by dropped item id; each list holds distinct drop sources gathered from monster
        /// groups.
        /// </summary>
        private readonly Dictionary<long, List<PanelItemDrop>> _droppedBy = [];
        /// <summary>
        /// Keyed by sold item id; offers from skipped shops never enter.
        /// </summary>
        private readonly Dictionary<long, List<PanelShopOffer>> _shops = [];
        /// <summary>
        /// Card rows are held by card id, keeping one row per id.
        /// </summary>
        private readonly Dictionary<long, JsonElement> _cards = [];

        /// <summary>
        /// Order matters here: _items must be filled before GroupItems runs, and Items must exist
        /// before Types reads it.
        /// </summary>
        public PanelCatalog(PanelBackend backend)
        {
            _backend = backend;
            var data = backend.Tables;
            // Sorting by id and then using TryAdd keeps the first row met for each id and ignores
            // later duplicates.
            foreach (var card in CardConfig.All(data).OrderBy(c => c.CardId))
            {
                _cards.TryAdd(card.CardId, card.Row);
            }
            foreach (var item in ItemConfig.All(data))
            {
                var name = backend.Name(item.Name);
                // Items with empty names are dropped entirely, so ItemSummary returns null for
                // them and IdsOf returns just the id.
                if (name.Length > 0)
                {
                    _items[item.Id] = new ItemEntry(new PanelItemSummary(
                        item.Id,
                        name,
                        (int)item.Type,
                        backend.TypeName(item.Type),
                        backend.SubTypeName(item.Type, item.SubType),
                        (int)item.Quality,
                        backend.QualityName(item.Quality),
                        (int)item.LevelNeed,
                        backend.ItemIcon(item),
                        0, 1
                    ), item);
                }
            }
            // Unlike Items, this covers every named item, unmerged and including hidden names,
            // ordered case-insensitively by name and then by id.
            AllItems = _items.Values
                .Select(e => e.Summary)
                .OrderBy(i => i.Name, StringComparer.OrdinalIgnoreCase)
                .ThenBy(i => i.Id)
                .ToList();
            Items = GroupItems();
            // Only types that occur among visible merged items become filter options.
            Types = [.. Items.Select(i => i.Type).Distinct().Order()
                .Select(v => new PanelOption(v, backend.TypeName(v)))];
            // Options are numbered from 1, so value v takes the name at index v - 1; three names
            // give options 1, 2 and 3.
            Qualities = [.. Enumerable.Range(1, PanelBackend.QualityNames.Length)
                .Select(v => new PanelOption(v, PanelBackend.QualityNames[v - 1]))];
            Elements = [.. Enumerable.Range(1, PanelBackend.ElementNames.Length)
                .Select(v => new PanelOption(v, PanelBackend.ElementNames[v - 1]))];
            Races = [.. Enumerable.Range(1, PanelBackend.RaceNames.Length)
                .Select(v => new PanelOption(v, PanelBackend.RaceNames[v - 1]))];
            Sizes = [.. Enumerable.Range(1, PanelBackend.SizeNames.Length)
                .Select(v => new PanelOption(v, PanelBackend.SizeNames[v - 1]))];
            ReadShops(data);
            ReadMonsters(data);
        }

        /// <summary>
        /// For example " tbd " and "Sword @{x}" are both hidden, while "TBD Sword" is not.
        /// </summary>
        public static bool Hidden(string name) =>
            name.Trim().Equals("TBD", StringComparison.OrdinalIgnoreCase) ||
            name.Contains("@{", StringComparison.Ordinal);

        public PanelItemSummary? ItemSummary(long id) => _items.TryGetValue(id, out var entry) ? entry.Summary : null;

        /// <summary>
        /// An id outside _items yields a fresh one-element list; a grouped id yields the group's
        /// shared list, so changing it changes every member's result.
        /// </summary>
        public List<long> IdsOf(long id) => _itemGroups.GetValueOrDefault(id) ?? [id];

        public List<MonsterGroup> MonstersNamed(string name) =>
            _monsterNames.GetValueOrDefault(name) ?? [];

        private List<PanelItemSummary> GroupItems()
        {
            // Merge repeated configured rows at the catalog boundary; retain id indexes for detail pages.
            var visible = new List<PanelItemSummary>();
            // Ordering by id first means GroupBy yields groups in order of their lowest id, and
            // First is that lowest id's row.
            foreach (var group in _items.Values
                         .OrderBy(i => i.Summary.Id)
                         .GroupBy(ItemKey))
            {
                var ids = group.Select(i => i.Summary.Id).ToList();
                foreach (var id in ids)
                {
                    // If ids 5 and 9 share a key, both map to the same list [5, 9] and the group
                    // shows id 5's summary.
                    _itemGroups[id] = ids;
                }
                var summary = group.First().Summary;
                // Only the group's representative summary is added to the name index, once per
                // group.
                if (!_itemNames.TryGetValue(summary.Name, out var named))
                {
                    _itemNames[summary.Name] = named = [];
                }
                named.Add(summary);
                if (!Hidden(summary.Name))
                {
                    visible.Add(summary);
                }
            }
            return visible.OrderBy(i => i.Name, StringComparer.OrdinalIgnoreCase).ThenBy(i => i.Id).ToList();
        }

        private string ItemKey(ItemEntry entry)
        {
            var summary = entry.Summary;
            var row = entry.Row;
            var stats = string.Join(';', Stats(row).Select(x => $"{x.Name}={x.Value}"));
            // The unit separator keeps field boundaries apart, so a name containing ';' or ','
            // cannot make two different rows produce the same key.
            return string.Join('\u001f', [
                summary.Name, summary.Type.ToString(System.Globalization.CultureInfo.InvariantCulture),
                summary.SubType,
                summary.Quality.ToString(System.Globalization.CultureInfo.InvariantCulture),
                summary.Level.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Description(row), stats,
                row.Trade.ToString(System.Globalization.CultureInfo.InvariantCulture),
                row.StackLimit.ToString(System.Globalization.CultureInfo.InvariantCulture),
                string.Join(',', row.JobNeed)
            ]);
        }

        private string Description(ItemConfig row)
        {
            // Colour markup is stripped before comparing, so rows whose descriptions differ only
            // in colouring merge.
            return PanelBackend.ColourMark().Replace(_backend.Tables.TextOf(row.Description), "").Trim();
        }

        private void ReadShops(GameData data)
        {
            // When several shop rows share a class id, only the first one describes that class.
            var roots = ShopConfig.All(data).GroupBy(s => s.ClassId).ToDictionary(g => g.Key, g => g.First());
            foreach (var commodity in ShopCommodityConfig.All(data).Where(c => c.ItemId > 0))
            {
                // Commodities whose class has no shop row, or whose shop is a match shop, are
                // skipped.
                if (!roots.TryGetValue(commodity.ClassId, out var shop) || shop.ShopType == MatchShop)
                {
                    continue;
                }
                // Missing price entries default to 0; the first entry is looked up as an item
                // name, and 0 gives an empty name.
                var equal = commodity.ItemPerPrice.Length > 0 ? commodity.ItemPerPrice[0] : 0;
                var better = commodity.ItemPerPrice.Length > 1 ? commodity.ItemPerPrice[1] : 0;
                if (!_shops.TryGetValue(commodity.ItemId, out var offers))
                {
                    _shops[commodity.ItemId] = offers = [];
                }
                // A shop without a resolved name is labelled "Shop " plus its class id, and the
                // amount is raised to at least 1.
                var offer = new PanelShopOffer(
                    _backend.Name(shop.ShopName) is { Length: > 0 } name ? name : "Shop " + shop.ClassId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    equal, equal > 0 ? data.ItemName(equal) : "",
                    better, (int)Math.Max(1, commodity.ItemPerMount));
                // Offers equal to one already listed for the item are not added again.
                if (!offers.Contains(offer))
                {
                    offers.Add(offer);
                }
            }
        }

        private void ReadMonsters(GameData data)
        {
            var mvps = MVPConfig.All(data).Select(m => m.NPCId).ToHashSet();
            var entries = new List<MonsterEntry>();
            // Only type-1 NPCs are read, in id order, so each later group's first member has the
            // lowest id.
            foreach (var npc in NPCConfig.All(data).Where(n => n.NPCType == 1).OrderBy(n => n.Id))
            {
                var name = _backend.Name(npc.Name);
                // Rows with an empty name, a non-positive level, or a name matching DeveloperRow
                // are excluded from every index.
                if (name.Length == 0 || npc.Level <= 0 || PanelBackend.DeveloperRow().IsMatch(name))
                {
                    continue;
                }
                entries.Add(Monster(npc, name, mvps.Contains(npc.Id)));
            }
            foreach (var group in entries.GroupBy(MonsterKey).Select(g => g.ToList()))
            {
                var visible = new MonsterGroup(group[0], group);
                foreach (var member in group)
                {
                    // Every member maps to the same group object, whose Rep is the lowest-id
                    // member.
                    MonstersById[member.Summary.Id] = visible;
                }
                if (!_monsterNames.TryGetValue(visible.Rep.Summary.Name, out var named))
                {
                    _monsterNames[visible.Rep.Summary.Name] = named = [];
                }
                named.Add(visible);
                if (!Hidden(visible.Rep.Summary.Name))
                {
                    Monsters.Add(visible);
                }
                AddDroppedBy(visible);
            }
            // List.Sort is not stable, so groups with equal level and name may come out in any
            // order.
            Monsters.Sort(static (a, b) =>
                a.Rep.Summary.Level == b.Rep.Summary.Level
                    ? string.Compare(a.Rep.Summary.Name, b.Rep.Summary.Name, StringComparison.OrdinalIgnoreCase)
                    : a.Rep.Summary.Level.CompareTo(b.Rep.Summary.Level));
        }

        private static string MonsterKey(MonsterEntry m)
        {
            var s = m.Summary;
            return string.Join('\u001f', [
                s.Name, s.Level.ToString(System.Globalization.CultureInfo.InvariantCulture),
                s.Hp.ToString(System.Globalization.CultureInfo.InvariantCulture), s.Element.ToString(System.Globalization.CultureInfo.InvariantCulture), s.Race, s.Size, s.Rank,
                m.Speed.ToString(System.Globalization.CultureInfo.InvariantCulture),
                string.Join(';', m.Stats.Select(x => $"{x.Name}={x.Value}"))
            ]);
        }

        private void AddDroppedBy(MonsterGroup group)
        {
            var monster = group.Rep.Summary;
            // Drops from all members are combined, leaving out the base and job experience items.
            foreach (var drop in group.Members.SelectMany(m => m.Drops).Where(d => d.ItemId != BaseExpItem && d.ItemId != JobExpItem))
            {
                if (!_droppedBy.TryGetValue(drop.ItemId, out var sources))
                {
                    _droppedBy[drop.ItemId] = sources = [];
                }
                // Each source carries the representative's id, name, level, rank and icon, so
                // identical drops from several members collapse into one entry.
                var source = new PanelItemDrop(monster.Id, monster.Name, monster.Level, monster.Rank,
                    drop.Chance, drop.Min, drop.Max, drop.Kind, monster.Icon);
                if (!sources.Contains(source))
                {
                    sources.Add(source);
                }
            }
        }

        private MonsterEntry Monster(NPCConfig npc, string name, bool mvp)
        {
            var data = _backend.Tables;
            var level = (int)npc.Level;
            // Attributes are computed for the NPC's level; A rounds a value to a whole number and
            // treats a missing id as 0.
            var attr = MonsterService.TemplateAttributes(data, npc.Row, level);
            long A(long id) => (long)Math.Round(attr.GetValueOrDefault(id));
            // The template value for 113 takes precedence over the row's own Speed field whenever
            // it is present.
            var speed = attr.ContainsKey(113) ? A(113) : npc.Speed;
            var summary = new PanelMonsterSummary(npc.Id, name, level, Math.Max(1, A(101)),
                (int)npc.Element, _backend.ElementName(npc.Element), _backend.RaceName(npc.Race), _backend.SizeName(npc.Size), Rank(npc.NPCSubType, mvp), _backend.Image("monsters", npc.HeadIcon));
            var stats = new List<PanelStat>();
            foreach (var id in new[] { 101L, 102L, 103, 104, 105, 106, 109, 110, 111 })
            {
                // Value 101 is clamped to at least 1, and 109 and 110 fall back to level + 1 and
                // level when absent; at level 12 they become 13 and 12.
                var value = id == 101 ? Math.Max(1, A(101)) :
                    id == 109 && !attr.ContainsKey(109) ? level + 1 :
                    id == 110 && !attr.ContainsKey(110) ? level : attr.GetValueOrDefault(id);
                // Ids in this fixed set are always listed; any other id appears only when its
                // value is non-zero.
                if (id is 101 or 102 or 103 or 104 or 105 or 108 or 109 || value != 0)
                {
                    stats.Add(new PanelStat(_backend.AttributeName(id), _backend.AttributeValue(id, value)));
                }
            }
            return new MonsterEntry(summary, npc.Race, npc.Size, stats, speed, Drops(npc));
        }
    }
}
