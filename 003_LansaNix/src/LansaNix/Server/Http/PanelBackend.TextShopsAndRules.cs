/*
 * Turns game config tables into panel view data: territory war stage labels, localized rich text
 * split into highlighted runs, attribute and special-effect lines, shop listings with prices, and
 * combat rules tables. Text goes from a numeric key through _gameData.Text, placeholder
 * substitution, ParseContent and then Runs. Shop summaries and combat rules are built once and
 * memoized in the shared _wiki dictionary through CachedAsync, and a faulted or canceled build is
 * rebuilt on the next call.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using LansaNix.Panel;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    /// <summary>
    /// The display name joins the target and the lower-cased phase, so type 4 gives "Stronghold
    /// auction", while a stage with no target, such as type 2, is just "Escort".
    /// </summary>
    private static PanelWarStage Stage(TerritoryWarsClock.Stage s)
    {
        (var target, var phase) = StageName(s.Type);
        var name = target.Length > 0 ? $"{target} {phase.ToLowerInvariant()}" : phase;
        return new PanelWarStage(s.Id, s.Round, name, phase, Seconds(s.StartTime), Seconds(s.EndTime));
    }

    /// <summary>
    /// Types not listed here, including 0 and negatives, show as "Not open".
    /// </summary>
    private static (string Target, string Phase) StageName(int type) => type switch
    {
        1 => ("", "Escort preparation"),
        2 => ("", "Escort"),
        3 or 7 or 11 => (StageTarget(type), "Auction preparation"),
        4 or 8 or 12 => (StageTarget(type), "Auction"),
        16 or 17 or 18 => (StageTarget(type), "Final auction"),
        5 or 9 or 13 => (StageTarget(type), "Battle preparation"),
        6 or 10 or 14 => (StageTarget(type), "Battle"),
        15 => ("", "Season over"),
        99 => ("", "Off season"),
        _ => ("", "Not open"),
    };

    /// <summary>
    /// Pattern `and` binds tighter than `or`, so types 3–6 and 16 are strongholds, 7–10 and 17 are
    /// regions, and every other type is a capital.
    /// </summary>
    private static string StageTarget(int type) =>
        type is >= 3 and <= 6 or 16 ? "Stronghold" : type is >= 7 and <= 10 or 17 ? "Region" : "Capital";

    /// <summary>
    /// Returns an empty list for a non-array, an empty array, or a first element that is not a
    /// non-zero integer key. The other elements are split into tags (values wrapped in angle
    /// brackets) and plain extras, keeping their order.
    /// </summary>
    private List<LansaNix.Panel.PanelRun> Trans(JsonElement? field, IReadOnlyList<string>? @dynamic = null)
    {
        if (field is not { ValueKind: JsonValueKind.Array } f || f.GetArrayLength() == 0) return [];
        var raw = f.EnumerateArray().Select(Param).ToList();
        if (!long.TryParse(raw[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var key) || key == 0)
            return [];
        var tags = raw.Skip(1).Where(IsTag).ToList();
        var extras = raw.Skip(1).Where(v => !IsTag(v)).ToList();
        var text = _gameData.Text(key);
        text = Placeholder().Replace(text, match =>
        {
            // @{n} takes the nth extra, ^{n} the nth tag and ${n} the nth dynamic value, counting
            // from 1. An index out of range leaves only the digits, so with field [1001, 5, "<b>"]
            // the text "Deal @{1} ^{1} ${1}" becomes "Deal 5 <b> 1".
            var source = match.Groups[1].Value is "@" ? extras : match.Groups[1].Value is "^" ? tags : @dynamic ?? [];
            var i = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            return i >= 1 && i <= source.Count ? source[i - 1] : match.Groups[2].Value;
        });
        return Runs(ParseContent(text));
    }

    private string Plain(JsonElement? field) => string.Concat(Trans(field).Select(r => r.Text));
    /// <summary>
    /// Integers are written without a decimal point and other numbers as doubles; any other kind of
    /// value becomes an empty string.
    /// </summary>
    private static string Param(JsonElement value) => value.ValueKind switch
    {
        JsonValueKind.String => value.GetString() ?? "",
        JsonValueKind.Number => value.TryGetInt64(out var i) ? i.ToString(CultureInfo.InvariantCulture) : value.GetDouble().ToString(CultureInfo.InvariantCulture),
        _ => ""
    };
    private static bool IsTag(string value) => value.StartsWith('<') && value.EndsWith('>');

    [GeneratedRegex(@"([@^$])\{(\d+)\}")]
    private static partial Regex Placeholder();

    /// <summary>
    /// Each segment after a '^' is kept whole unless it contains '#', in which case only the piece
    /// between its first and second '#' is kept. For example, "a^b#c#d" becomes "ac".
    /// </summary>
    private static string ParseContent(string text)
    {
        if (!text.Contains('^')) return text;
        var parts = text.Split('^');
        var result = new StringBuilder(parts[0]);
        foreach (var part in parts.Skip(1))
        {
            var pair = part.Split('#');
            result.Append(pair.Length == 1 ? pair[0] : pair[1]);
        }
        return result.ToString();
    }

    /// <summary>
    /// Strips the color, link, b, i, size and u tags, and marks the text as highlighted while at
    /// least one color tag is open. For example, "Hit &lt;color=#f00&gt;5&lt;/color&gt; foes" gives
    /// ("Hit ", false), ("5", true), (" foes", false).
    /// </summary>
    private static List<LansaNix.Panel.PanelRun> Runs(string text)
    {
        var runs = new List<LansaNix.Panel.PanelRun>();
        var depth = 0;
        int previousEnd = 0;
        foreach (Match match in RichTag().Matches(text))
        {
            Add(text[previousEnd..match.Index]);
            if (match.Groups[1].Value.Equals("color", StringComparison.OrdinalIgnoreCase))
                depth += match.Value.StartsWith("</", StringComparison.Ordinal) ? -1 : 1;
            // The clamp keeps a stray closing color tag from pushing later text into negative
            // depth.
            depth = Math.Max(0, depth);
            previousEnd = match.Index + match.Length;
        }
        Add(text[previousEnd..]);
        return runs;

        // Skips the empty slices that appear between adjacent tags or at the ends.
        void Add(string value)
        {
            if (value.Length > 0) runs.Add(new(value, depth > 0));
        }
    }

    [GeneratedRegex(@"</?(color|link|b|i|size|u)\b[^>]*>", RegexOptions.IgnoreCase)]
    private static partial Regex RichTag();

    /// <summary>
    /// The value is rounded up first and negated for display type 1. Type 2 divides by 100, type 3
    /// multiplies by 100, DataType 1 adds a percent sign, and values of zero or more get a '+'. For
    /// example, 1234.2 with DataType 1 becomes 1235 and then "+12.35%".
    /// </summary>
    private PanelStat AttributeLine(long attribute, double value)
    {
        string Signed(double x, string format) => (x >= 0 ? "+" : "") + x.ToString(format, CultureInfo.InvariantCulture);

        var def = AttributeConfig.Get(_gameData, attribute);
        // The first NameEquip text is used when it resolves to non-empty text; otherwise
        // AttributeName supplies the name.
        var name = def is { NameEquip: [var namePrefix, ..] } && _gameData.Text(namePrefix) is { Length: > 0 } line ? line : AttributeName(attribute);
        var amount = Math.Ceiling(value);
        var type = def?.TextValueDisplayType ?? 0;
        if (type == 1) amount = -amount;
        var formatted = type switch
        {
            2 => Signed(amount / 100, "0.##"),
            3 => Signed(Math.Round(amount * 100), "0"),
            _ when def?.DataType == 1 => Signed(amount / 100, "0.00") + "%",
            _ => Signed(amount, "0"),
        };
        return new(name, formatted);
    }

    private List<LansaNix.Panel.PanelRun> AttributeRuns(long attribute, double value)
    {
        var line = AttributeLine(attribute, value);
        // The name run carries a trailing space and only the value run is highlighted.
        return [new($"{line.Name} ", false), new(line.Value, true)];
    }

    /// <summary>
    /// An unknown effect yields no lines. When IsOtherDesc is 1, a non-empty OtherDesc forms one
    /// line; otherwise each SpecialEffect op forms its own line and ops that render nothing are
    /// dropped.
    /// </summary>
    private List<List<LansaNix.Panel.PanelRun>> EffectLines(long effectId)
    {
        if (SpecialEffectConfig.Get(_gameData, effectId) is not { } effect)
            return [];
        if (effect.IsOtherDesc != 1)
            return Lines(Trans(effect.EffectDesc, effect.DescData));
        return effect.OtherDesc.Length != 0 ? Lines(OpRuns(effect.OtherDesc, effect)) :
            effect.SpecialEffect.Select(op => OpRuns(op, effect)).Where(r => r.Count > 0).ToList();
    }

    private static List<List<LansaNix.Panel.PanelRun>> Lines(List<LansaNix.Panel.PanelRun> runs) => runs.Count > 0 ? [runs] : [];

    /// <summary>
    /// Op code 1 is an attribute with a value, 2 a buff and 3 a skill. Any other code, or a buff or
    /// skill missing from config, falls back to the effect's own description.
    /// </summary>
    private List<LansaNix.Panel.PanelRun> OpRuns(long[] op, SpecialEffectConfig effect) => op switch
    {
        [1, var attribute, var value, ..] => AttributeRuns(attribute, value),
        [2, var buff, ..] when BuffConfig.Get(_gameData, buff) is { } b => Trans(b.Description, b.DescData),
        [3, var skill, ..] when SkillConfig.Get(_gameData, skill) is { } s => Trans(s.Description, s.DescData),
        _ => Trans(effect.EffectDesc, effect.DescData)
    };

    /// <summary>
    /// The lock covers only the lookup and insert, and build runs on the thread pool, so concurrent
    /// callers await the same task. A key must always be used with the same T, or the cast fails.
    /// </summary>
    private async Task<T> CachedAsync<T>(string key, Func<Task<T>> build) where T : class
    {
        Task<object>? task;
        lock (_wikiGate)
        {
            if (!_wiki.TryGetValue(key, out task) || task.IsFaulted || task.IsCanceled)
                _wiki[key] = task = Task.Run<object>(async () => await build());
        }
        return (T)await task;
    }

    /// <summary>
    /// A missing config or an empty name falls back to "Item {id}"; a missing config also gets
    /// quality 1 and no icon.
    /// </summary>
    private PanelAmount Amount(long item, long count) => ItemConfig.Get(_gameData, item) is not { } cfg ? new(item, $"Item {item}", 1, "", count) :
        new(item, Name(cfg.Name) is { Length: > 0 } text ? text : $"Item {item}", (int)cfg.Quality, ItemIcon(cfg), count);

    private List<PanelAmount> Amounts(IEnumerable<long[]> pairs) => pairs.Where(p => p.Length >= 2 && p[0] > 0)
        .Select(p => Amount(p[0], p[1])).ToList();

    private string QualityLabel(long quality) => QualityName(quality) is { Length: > 0 } name ? name : $"Quality {quality}";

    /// <summary>
    /// Shops with no goods are left out, and the rest are sorted by name ignoring case.
    /// </summary>
    public Task<IReadOnlyList<PanelShopSummary>> ShopsAsync() => CachedAsync("shops", () =>
    {
        var result = new List<PanelShopSummary>();
        result.AddRange(Shops().Select(s => ShopSummary(s, Goods(s.ClassId))).Where(s => s.Goods > 0).OrderBy(s => s.Name, StringComparer.OrdinalIgnoreCase));
        return Task.FromResult<IReadOnlyList<PanelShopSummary>>(result.AsReadOnly());
    });

    public Task<PanelShop?> ShopAsync(long id)
    {
        var shop = Shops().FirstOrDefault(s => s.ClassId == id);
        // A missing shop is detected by its Row not being a JSON object rather than by a null
        // check.
        if (shop.Row.ValueKind is not JsonValueKind.Object) return Task.FromResult<PanelShop?>(null);
        var result = Goods(id);
        return Task.FromResult<PanelShop?>(new(ShopSummary(shop, result), result));
    }

    /// <summary>
    /// Match shops are excluded, and duplicate rows for a ClassId collapse to the first one.
    /// </summary>
    private IEnumerable<ShopConfig> Shops() => ShopConfig.All(_gameData).Where(s => s.ShopType != MatchShop).GroupBy(s => s.ClassId)
        .Select(g => g.First());

    /// <summary>
    /// The currency shown is the one used by the most goods; ties go to the first one met, and a
    /// shop with no goods shows "".
    /// </summary>
    private PanelShopSummary ShopSummary(ShopConfig shop, List<PanelShopGood> goods) => new(shop.ClassId, ShopName(shop), goods.Count,
        goods.GroupBy(g => g.Currency).OrderByDescending(g => g.Count()).Select(g => g.Key).FirstOrDefault() ?? "");

    private string ShopName(ShopConfig shop) => Name(shop.ShopName) is { Length: > 0 } name ? name :
        "Shop " + shop.ClassId.ToString(CultureInfo.InvariantCulture);

    private List<PanelShopGood> Goods(long shop) => ShopCommodityConfig.All(_gameData).Where(c => c.ClassId == shop && c.ItemId > 0).Select(c =>
    {
        // ItemPerPrice is read as [currency item, amount], and missing entries count as 0, which
        // leaves the currency name and icon empty.
        long currencyItem = c.ItemPerPrice.Length != 0 ? c.ItemPerPrice[0] : 0, currencyAmount = c.ItemPerPrice.Length > 1 ? c.ItemPerPrice[1] : 0;
        var currency = currencyItem > 0 ? Amount(currencyItem, currencyAmount) : null;
        return new PanelShopGood(Amount(c.ItemId, Math.Max(1, c.ItemPerMount)), currencyItem, currency?.Item ?? "", currency?.Icon ?? "", currencyAmount);
    }).ToList();

    public Task<PanelCombatRules> CombatRulesAsync() => CachedAsync("rules", () =>
    {
        // Only element ids from 1 to ElementColumns.Length are kept.
        var elements = EleConfig.All(_gameData).Where(e => e.Id >= 1 && e.Id <= ElementColumns.Length)
            .OrderBy(e => e.Id)
            .Select(e => new PanelElementRow((int)e.Id, ElementName(e.Id), ElementFactors(e)))
            .ToList();
        var gaps = new List<PanelExpGap>();
        foreach (var row in LvExpCorrectionConfig.All(_gameData).OrderBy(r => r.BaseLvGap))
        {
            // The correction value is divided by 100 in integer arithmetic, so any
            // remainder is dropped.
            int from = (int)row.BaseLvGap, percentage = (int)(row.LvDifferenceCorrection / 100);
            // Adjacent gap rows with the same percent merge into one range: gaps 0→50%, 1→50%,
            // 2→40% become 0–1 at 50% and 2–2 at 40%.
            if (gaps.Count > 0 && gaps[^1].Percent == percentage && gaps[^1].ToGap == from - 1)
                gaps[^1] = gaps[^1] with { ToGap = from };
            else
                gaps.Add(new PanelExpGap(from, from, percentage));
        }
        // Entries are numbered from 1 in ExpBuff order.
        var party = TeamService.ExpBuff
            .Select((bonus, i) => new PanelPartyBonus(i + 1, bonus / 100)).ToList();
        return Task.FromResult<PanelCombatRules>(new(elements, gaps, party));
    });

    /// <summary>
    /// The ten columns are numbered 1 to 10 in this fixed order, and long division drops
    /// remainders, so 15050 becomes 150.
    /// </summary>
    private List<PanelElementFactor> ElementFactors(EleConfig row) => new long[]
    {
        row.None, row.Wind, row.Earth, row.Fire, row.Water,
        row.Poison, row.Holy, row.Shadow, row.Ghost, row.Undead
    }.Select((v, i) => new PanelElementFactor(i + 1, ElementName(i + 1), (int)(v / 100))).ToList();
}
