/*
 * Holds the fixed lookup tables and small helpers the panel backend shares: base stat keys,
 * durations, leaderboard descriptors, display-name arrays, attribute names by id, and private
 * record types for card, monster and item catalog entries. The helpers read an integer out of a
 * JSON action array, turn grouped census placements into per-map counts, add a pet skill only when
 * its config row exists, and build lists of text runs by merging neighbours with the same mark.
 */
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Numerics;
using LansaNix.Panel;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Diagnostics;

namespace LansaNix.Server.Http
{
    public sealed partial class PanelBackend : IPanelBackend
    {
        /// <summary>
        /// Six base stat keys in a fixed order.
        /// </summary>
        private static readonly string[] BaseStats = { "STR", "AGI", "VIT", "INT", "DEX", "LUK" };

        /// <summary>
        /// Five seconds for the online figure, against thirty for the level board below.
        /// </summary>
        private static readonly TimeSpan OnlineTtl = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan LevelBoardTtl = TimeSpan.FromSeconds(30);
        /// <summary>
        /// The second value is the board id sent for each board; "level" uses 0. Guild boards rank
        /// guilds rather than players, and only the first two can be read by class.
        /// </summary>
        private static readonly (PanelBoardInfo Info, int Board)[] BoardList =
        {
            (new PanelBoardInfo("level", "Base level", "Job level", Guild: false, ByClass: true), 0),
            (new PanelBoardInfo("power", "Hero Registry", "Power", Guild: false, ByClass: true), 1101),
            (new PanelBoardInfo("tower", "Spirit Tower", "Floor", Guild: false, ByClass: false), 1011),
            (new PanelBoardInfo("fashion", "Fashion", "Fashion", Guild: false, ByClass: false), 1301),
            (new PanelBoardInfo("survivor", "Survivor Battle", "Points", Guild: false, ByClass: false), 1052),
            (new PanelBoardInfo("dragon", "Dragon Island", "Points", Guild: false, ByClass: false), 1601),
            (new PanelBoardInfo("merit", "Battle Merit", "Merit", Guild: false, ByClass: false), 2102),
            (new PanelBoardInfo("guild-prestige", "Guild prestige", "Prestige", Guild: true, ByClass: false), 1030),
            (new PanelBoardInfo("guild-activity", "Guild activity this week", "Activity", Guild: true, ByClass: false), 1031),
        };

        /// <summary>
        /// The name arrays are read by position, so reordering or inserting an entry changes the
        /// name shown for every later index.
        /// </summary>
        private static readonly string[] QualityNames = { "White", "Green", "Blue", "Purple", "Orange", "Red" };
        private static readonly string[] RaceNames =
        {
            "Brute", "Demi-Human", "Demon", "Plant", "Undead",
            "Formless", "Fish", "Angel", "Insect", "Dragon",
        };
        private static readonly string[] ElementNames =
        {
            "Neutral", "Wind", "Earth", "Fire", "Water",
            "Poison", "Holy", "Shadow", "Ghost", "Undead",
        };
        private static readonly string[] SizeNames = { "Small", "Medium", "Large" };
        private static readonly string[] WeaponNames =
        {
            "Dagger", "One-Handed Sword", "Two-Handed Sword", "One-Handed Spear",
            "Two-Handed Spear", "One-Handed Axe", "Two-Handed Axe", "Mace",
            "Wand", "Staff", "Bow", "Katar",
        };

        /// <summary>
        /// Only the ten ids listed here have a name; ids such as 107, 108 or 112 have no entry.
        /// </summary>
        private static readonly Dictionary<long, string> AttributeFallback = new()
        {
            [101] = "HP", [102] = "SP", [103] = "PATK", [104] = "MATK", [105] = "PDEF",
            [106] = "MDEF", [109] = "HIT", [110] = "FLEE", [111] = "CRIT", [113] = "MSPD",
        };
        private static readonly TimeSpan CalendarTtl = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan MarketTtl = TimeSpan.FromSeconds(30);
        private static readonly string[] HoldingKinds = { "trade_listing", "stall" };
        private static readonly string[] ProfileBlobs = { "equip_levels", "settings", "title", "achievements" };
        /// <summary>
        /// Five suspicion categories in a fixed order.
        /// </summary>
        private static readonly string[] SuspicionOrder = { "Duplication", "Refused requests", "Zeny gain", "Item gain", "EXP gain" };
        private static readonly string[] ZoneKinds = { "", "Capital", "Region", "Stronghold", "Field" };
        private static readonly string[] SiegeStages = { "Prepare", "Gate", "Inner city", "Crystal" };
        /// <summary>
        /// Same ten entries as ElementNames, except the first reads "None" instead of "Neutral".
        /// </summary>
        private static readonly string[] ElementColumns =
        {
            "None", "Wind", "Earth", "Fire", "Water",
            "Poison", "Holy", "Shadow", "Ghost", "Undead",
        };

        /// <summary>
        /// Eleven levels: 1, then every tenth level from 10 to 90, ending at 99.
        /// </summary>
        private static readonly int[] GrowthLevels = { 1, 10, 20, 30, 40, 50, 60, 70, 80, 90, 99 };
        /// <summary>
        /// Every id here has a name in AttributeFallback: 101 HP, 103 PATK, 104 MATK, 105 PDEF, 106
        /// MDEF.
        /// </summary>
        private static readonly long[] PetStats = { 101, 103, 104, 105, 106 };

        /// <summary>
        /// Pairs a card's summary with its item row and the list of its card tiers.
        /// </summary>
        private sealed record CardEntry(
            PanelCardSummary Summary, ItemConfig Item, List<CardConfig> Tiers);
        private sealed record MonsterEntry(
            PanelMonsterSummary Summary, long RaceId, long SizeId,
            IReadOnlyList<PanelStat> Stats, long Speed, IReadOnlyList<PanelMonsterDrop> Drops);
        /// <summary>
        /// Rep stands for the whole group, and Members holds every entry in it.
        /// </summary>
        private sealed record MonsterGroup(MonsterEntry Rep, List<MonsterEntry> Members)
        {
            /// <summary>
            /// Builds a new list on each read, with ids in member order.
            /// </summary>
            public List<long> Ids => Members.Select(static m => m.Summary.Id).ToList();
        }
        private sealed record ItemEntry(PanelItemSummary Summary, ItemConfig Row);
        private sealed partial class PanelCatalog
        {
            private readonly PanelBackend _backend;

            public List<PanelItemSummary> Items { get; }
            public List<PanelItemSummary> AllItems { get; }
            public IReadOnlyList<PanelOption> Types { get; }
            public IReadOnlyList<PanelOption> Qualities { get; }
            public IReadOnlyList<PanelOption> Elements { get; }
            public IReadOnlyList<PanelOption> Races { get; }
            public IReadOnlyList<PanelOption> Sizes { get; }

            private const long LordsMane = 1009015;
        }

        /// <summary>
        /// Requires action to be a JSON array. Returns element i parsed as an invariant-culture
        /// integer, or 0 when i is past the end or the text is not an integer. For ["x","42"], i=1
        /// gives 42 and i=2 gives 0, so a stored 0 cannot be told apart from a missing value.
        /// </summary>
        private static long ActionLong(int i, System.Text.Json.JsonElement action)
        {
            if (action.GetArrayLength() <= i ||
                !long.TryParse(Param(action[i]), NumberStyles.Integer,
                    CultureInfo.InvariantCulture, out long v))
            {
                return 0;
            }
            return v;
        }

        /// <summary>
        /// Each group holds the placements for one map id; the count is how many placements share
        /// that map.
        /// </summary>
        private PanelMapCount ToMapCount(IGrouping<long, SessionCensus.Placement> g)
            => new(MapName(g.Key), g.Count());

        private void AddPetSkill(string role, long row, List<PanelPetSkill> skills)
        {
            // A row of zero or less means there is no skill for this role, so nothing is added.
            if (row <= 0)
            {
                return;
            }
            var found = SkillConfig.Get(_gameData, row);
            // An id that is missing from the skill config is skipped without error.
            if (found is not { } s)
            {
                return;
            }
            // Appends to the caller's list, so skills appear in the order of the calls.
            skills.Add(new PanelPetSkill(
                role, s.SkillId, Name(s.Name), Image("skills", s.Icon),
                Trans(s.Description, s.DescData)));
        }

        private static void AppendRun(string part, List<PanelRun> runs, int depth)
        {
            // Empty parts are dropped so they never create an empty run.
            if (part.Length == 0)
            {
                return;
            }
            // Any depth above zero counts as marked text; depth 1 and depth 3 give the same run
            // style.
            bool mark = depth > 0;
            // Adjacent parts with the same mark merge: with runs [("ab",false)], appending "cd" at
            // depth 0 gives ("abcd",false), while depth 2 adds a new run ("cd",true).
            if (runs.Count > 0 && runs[^1].Mark == mark)
            {
                var last = runs[^1];
                // The run is a record, so a copy holding the joined text replaces the last slot.
                runs[^1] = last with { Text = last.Text + part };
                return;
            }
            runs.Add(new PanelRun(part, mark));
        }
    }
}
