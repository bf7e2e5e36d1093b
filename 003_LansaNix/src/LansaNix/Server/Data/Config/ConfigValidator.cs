using System.Text.Json;
using System.Linq;

namespace LansaNix.Server.Data.Config;
// Checks that the bundled catalogue still matches the declared config
// tables, so a catalogue change is reported as a list of errors instead
// of surfacing later as a system that quietly hands out nothing.
public static class ConfigValidator
{
    // One run reports what is wrong with the whole catalogue rather
    // than stopping at the first problem, but a catalogue that does not
    // match at all should not bury the start-up log either.
    private const int MaxErrors = 50;

    /// <summary>
    /// Every declared table is checked in order. The list is cut to MaxErrors entries plus a "..."
    /// marker, and it is empty when the catalogue matches.
    /// </summary>
    public static IReadOnlyList<string> Validate(
        GameData data,
        IEnumerable<ConfigTableInfo> tables,
        bool strict)
    {
        var errors = new List<string>();
        foreach (var table in tables)
        {
            var rows = data.Table(table.Name);
            // An empty table and an absent one look alike here. Either is an error only in strict
            // mode and only for a table that is not optional, and its fields are never checked.
            if (rows.Count == 0)
            {
                if (strict && !table.Optional)
                {
                    errors.Add($"{table.Name}: the table is missing or empty");
                }

                continue;
            }

            // Grouped tables hold lists of rows under each key, so their
            // rows are the list entries and what the fields describe is
            // what is inside them.
            IReadOnlyDictionary<string, JsonElement> entries =
                table.Grouped ? Entries(rows) : rows;
            // Each field reports at most one kind mismatch, so a table can add one error per field
            // plus one missing count per field.
            foreach (var field in table.Fields)
            {
                CheckField(table.Name, entries, field, strict, errors);
            }

            // The cap is checked only between tables, so the last table can push the list past
            // MaxErrors. The trim below handles that overshoot.
            if (errors.Count >= MaxErrors)
                break;
        }

        // If exactly MaxErrors errors were found, they are returned whole with no "..." marker.
        if (errors.Count <= MaxErrors)
            return errors;

        var capped = new List<string>();
        capped.AddRange(errors.Take(MaxErrors));
        capped.Add("...");
        return capped;
    }

    /// <summary>
    /// This throws when Validate finds anything, so start-up stops on a mismatched catalogue.
    /// </summary>
    public static void Check(
        GameData data,
        IEnumerable<ConfigTableInfo> tables,
        bool strict)
    {
        var errors = Validate(data, tables, strict);
        if (errors.Count > 0)
            throw new ConfigValidationException(errors);
    }

    // Grouped tables reduce to their rows so the fields are judged where
    // they are read; the group key is kept in the name for the messages.
    private static Dictionary<string, JsonElement> Entries(
        IReadOnlyDictionary<string, JsonElement> groups)
    {
        var entries = new Dictionary<string, JsonElement>();
        foreach (var (key, group) in groups)
        {
            // A group that is not an array is kept as a single row under its own key. An array of
            // 2 under "7" becomes rows "7[0]" and "7[1]".
            if (group.ValueKind != JsonValueKind.Array)
            {
                entries[key] = group;
            }
            else
            {
                var n = 0;
                foreach (var row in group.EnumerateArray())
                    entries[$"{key}[{n++}]"] = row;
            }
        }

        return entries;
    }

    private static void CheckField(
        string table,
        IReadOnlyDictionary<string, JsonElement> rows,
        ConfigFieldInfo field,
        bool strict,
        List<string> errors)
    {
        // A missing property and an explicit null count the same; a
        // mandatory field is reported only in strict mode.
        var missing = 0;
        string? firstMissing = null;
        // A row that is not an object counts as missing the field rather than as a kind mismatch.
        foreach (var (key, row) in rows)
        {
            if (row.ValueKind != JsonValueKind.Object
                || !row.TryGetProperty(field.Name, out var value)
                || value.ValueKind == JsonValueKind.Null)
            {
                missing++;
                firstMissing ??= key;
                continue;
            }

            // The first mismatching row ends the check for this field. Later bad rows, and the
            // missing count, are not reported.
            if (!Fits(value, field.Kind))
            {
                errors.Add($"{table}.{field.Name}: row {key} holds {Describe(value)}, not {Expected(field.Kind)}");
                return;
            }
        }

        if (strict && !field.Optional && missing > 0)
        {
            errors.Add(
                $"{table}.{field.Name}: missing in {missing} of {rows.Count} rows (first: {firstMissing})");
        }
    }

    // Whether a JSON value is of the kind a field reader expects. Numbers
    // are not integers in the type system, so a decimal committed by
    // mistake is caught here rather than truncated by a long read later.
    internal static bool Fits(JsonElement value, ConfigKind kind) => kind switch
    {
        ConfigKind.Integral => IsInteger(value),
        // A 32-bit field must also hold a value inside the Int32 range.
        ConfigKind.Integral32 => IsInteger(value)
            && ConfigValue.IntegralValue(value) is { } n && n >= int.MinValue && n <= int.MaxValue,
        ConfigKind.Number => ConfigValue.Number(value) != null,
        // A flag may be written as a number or a boolean.
        ConfigKind.Bool => value.ValueKind is JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False,
        ConfigKind.Text => value.ValueKind == JsonValueKind.String,
        // Lists are checked through their elements; whether the value is
        // a list at all is checked below.
        ConfigKind.Ints => Items(value).All(v => IsInteger(v) || IsIntegerText(v)),
        ConfigKind.Numbers => Items(value).All(v => ConfigValue.Number(v) != null),
        // Catalogue numbers may be strings and ConfigValue.Number reads
        // them, so a string id is as good as an integer one here.
        ConfigKind.IntRows => Items(value).All(r => IsList(r)
            && Items(r).All(v => IsInteger(v) || IsIntegerText(v))),
        ConfigKind.NumberRows => Items(value).All(r => IsList(r)
            && Items(r).All(v => ConfigValue.Number(v) != null)),
        ConfigKind.Texts => Items(value).All(v => v.ValueKind == JsonValueKind.String),
        ConfigKind.Pairs => Items(value).All(p =>
            p.ValueKind == JsonValueKind.Array
            && p.GetArrayLength() >= 2
            && ConfigValue.Number(p[0]) != null
            && ConfigValue.Number(p[1]) != null),
        ConfigKind.Raw => true,
        _ => false,
    } && (!IsListKind(kind) || IsList(value));

    /// <summary>
    /// Only these kinds must hold an array, or an empty object, before their elements are looked
    /// at.
    /// </summary>
    private static bool IsListKind(ConfigKind kind) => kind is
        ConfigKind.Ints or ConfigKind.Numbers or ConfigKind.IntRows
            or ConfigKind.NumberRows or ConfigKind.Texts or ConfigKind.Pairs;

    // A present list is an array; an empty object also passes as an
    // empty list.
    private static bool IsList(JsonElement value) =>
        value.ValueKind == JsonValueKind.Array
        || (value.ValueKind == JsonValueKind.Object && !value.EnumerateObject().Any());

    /// <summary>
    /// A non-array yields no items, so the element checks pass trivially on it. The IsList clause
    /// in Fits is what rejects such a value.
    /// </summary>
    private static JsonElement[] Items(JsonElement value) =>
        value.ValueKind == JsonValueKind.Array
            ? value.EnumerateArray().ToList().ToArray()
            : [];

    private static bool IsInteger(JsonElement value)
    {
        if (value.ValueKind != JsonValueKind.Number)
            return false;

        // This accepts whole numbers too large for Int64, for example 1e20, because their double
        // remainder is 0.
        return value.TryGetInt64(out _) || Math.Abs(value.GetDouble() % 1) == 0;
    }

    // A whole-number string.
    private static bool IsIntegerText(JsonElement value) =>
        value.ValueKind == JsonValueKind.String
        && ConfigValue.Number(value) is { } number
        && Math.Abs(number % 1) == 0;

    private static string Describe(JsonElement value)
    {
        var raw = value.GetRawText();
        // Raw text over 40 characters is cut to its first 40 plus "...", so one huge value cannot
        // flood the message.
        return $"{value.ValueKind.ToString().ToLowerInvariant()} {(raw.Length > 40 ? raw[..40] + "..." : raw)}";
    }

    private static string Expected(ConfigKind kind) => kind switch
    {
        ConfigKind.Integral => "an integer",
        ConfigKind.Integral32 => "a 32-bit integer",
        ConfigKind.Number => "a number",
        ConfigKind.Bool => "a boolean",
        ConfigKind.Text => "a text",
        ConfigKind.Ints => "a list of integers",
        ConfigKind.Numbers => "a list of numbers",
        ConfigKind.IntRows => "a list of integer lists",
        ConfigKind.NumberRows => "a list of number lists",
        ConfigKind.Texts => "a list of texts",
        ConfigKind.Pairs => "a list of [id, value] lists",
        _ => kind.ToString(),
    };
}
