using System.Globalization;
using System.Linq;

namespace LansaNix.Server.Game
{
    /// <summary>
    /// Field exp rates by level — how much field exp a monster's gift counts for.
    /// A rule has a level range and a percent: a gift of 120 for a character
    /// inside the range becomes 120 × percent ÷ 100, so 120 at 1000% gives 1200.
    ///
    /// First matching rule wins; a level with none keeps the plain gift.
    /// </summary>
    public static class FieldExpRates
    {
        /// <summary>Percent values run 1 to this.</summary>
        public const int MaxPercent = 10000;

        /// <summary>The rules in effect: well-formed entries from <see cref="ServerOptions.FieldExpRates"/>.</summary>
        public static FieldExpRule[] Valid(ServerOptions options) =>
            Valid(options?.FieldExpRates ?? new System.Collections.Generic.List<FieldExpRule>());

        /// <summary>The well-formed rules: levels from 1, min not above max, percent 1 to 10000.</summary>
        public static FieldExpRule[] Valid(System.Collections.Generic.IEnumerable<FieldExpRule> rules) =>
            rules.Where(r => r.MinLevel >= 1 && r.MaxLevel >= r.MinLevel
                && r.Percent >= 1 && r.Percent <= MaxPercent).ToArray();

        /// <summary>The field exp from a gift for a character at a given level.</summary>
        public static long Scale(System.Collections.Generic.IReadOnlyList<FieldExpRule> rules, long level, long exp)
        {
            // A zero or negative gift passes through untouched, so no rule can turn it into the
            // minimum of 1.
            if (exp <= 0) return exp;
            // Rules are tried in list order and overlapping ranges are not rejected, so reordering
            // them changes which percent applies.
            foreach (var rule in rules)
                if (level >= rule.MinLevel && level <= rule.MaxLevel)
                    return System.Math.Max(1L, exp * rule.Percent / 100);
            return exp;
        }

        /// <summary>
        /// Parse minLevel maxLevel percent triples off the command line — e.g.
        /// "1 130 1000 131 1000 200" → 1–130 at 1000%, 131–1000 at 200%.
        /// </summary>
        public static FieldExpRule[] Parse(System.Collections.Generic.IReadOnlyList<string> numbers)
        {
            // Each rule takes exactly three numbers; an empty list or a leftover number is refused
            // rather than dropped.
            if (numbers.Count == 0 || numbers.Count % 3 != 0)
                throw new System.ArgumentException("minLevel maxLevel percent, one group a rule");
            var rules = new FieldExpRule[numbers.Count / 3];
            for (var i = 0; i < rules.Length; i++)
            {
                rules[i] = new FieldExpRule
                {
                    MinLevel = int.Parse(numbers[i * 3], CultureInfo.InvariantCulture),
                    MaxLevel = int.Parse(numbers[i * 3 + 1], CultureInfo.InvariantCulture),
                    Percent = int.Parse(numbers[i * 3 + 2], CultureInfo.InvariantCulture),
                };
                // Each rule is checked with the same test as Valid, so a parsed list never holds a
                // rule that Valid would filter out.
                if (Valid(new[] { rules[i] }).Length == 0)
                    throw new System.ArgumentException($"rule {i + 1}: levels from 1, min not above max, percent 1 to {MaxPercent}");
            }
            return rules;
        }

        /// <summary>
        /// An empty list reads as "none" because Scale then returns every gift unchanged.
        /// </summary>
        public static string Describe(System.Collections.Generic.IReadOnlyList<FieldExpRule> rules) =>
            rules.Count == 0 ? "none (the client's rates)"
                : string.Join(", ", rules.Select(r => $"Lv {r.MinLevel}-{r.MaxLevel} {r.Percent}%"));
    }
}
