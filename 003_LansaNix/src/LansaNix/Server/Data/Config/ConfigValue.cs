using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;
// Field readers for the game config tables, named for what the catalogue
// declares rather than how it spells it. The same logical value can be
// serialized in more than one way, a number as "123" or 123, a flag as a
// number or a bool, so a value reads the same whichever way it was
// written. The shapes declared for fields are what ConfigValidator
// checks against the catalogue.
public static class ConfigValue
{
    // Integers are read from JSON numbers; anything else, or a missing
    // field, reads as 0.
    public static long Integral(JsonElement row, string field) =>
        row.TryGetProperty(field, out var value) ? IntegralValue(value) ?? 0 : 0;

    // The catalogue's number for a field packed into a 32-bit value. A
    // plain cast would wrap a value past the Int32 range; clamping keeps
    // the configured number in range instead.
    public static int Integral32(JsonElement row, string field) =>
        (int)Math.Clamp(Integral(row, field), int.MinValue, int.MaxValue);

    /// <summary>
    /// A numeric string is read as its number. A missing field, an unparsable string or any other
    /// kind reads as 0.
    /// </summary>
    public static double Number(JsonElement row, string field) =>
        row.TryGetProperty(field, out var value) ? Number(value) ?? 0 : 0;

    // True or a non-zero number; anything else, a string included, reads
    // as off.
    public static bool Bool(JsonElement row, string field) =>
        row.TryGetProperty(field, out var value) && IsTrue(value);

    /// <summary>
    /// Only a JSON string gives text. A number or a missing field reads as empty.
    /// </summary>
    public static string Text(JsonElement row, string field) =>
        row.TryGetProperty(field, out var value) ? TextOf(value) : string.Empty;

    /// <summary>
    /// An element that is a numeric string is parsed and truncated toward zero: "12.9" gives 12. An
    /// unreadable element reads as 0 and keeps its place.
    /// </summary>
    public static long[] Ints(JsonElement row, string field) =>
        row.TryGetProperty(field, out var list) ? IntList(list) : [];

    public static double[] Numbers(JsonElement row, string field) =>
        row.TryGetProperty(field, out var list) ? NumberList(list) : [];

    // A list of lists: the same tolerance Ints and Numbers give a flat
    // column, applied inside each row so a single stray value does not
    // sink the whole field.
    public static long[][] IntRows(JsonElement row, string field) =>
        row.TryGetProperty(field, out var rows) && rows.ValueKind == JsonValueKind.Array
            ? rows.EnumerateArray().Select(IntList).ToArray()
            : [];

    /// <summary>
    /// A row that is not an array becomes an empty inner array, so the outer length still matches
    /// the catalogue.
    /// </summary>
    public static double[][] NumberRows(JsonElement row, string field) =>
        row.TryGetProperty(field, out var rows) && rows.ValueKind == JsonValueKind.Array
            ? rows.EnumerateArray().Select(NumberList).ToArray()
            : [];

    public static string[] Texts(JsonElement row, string field) =>
        row.TryGetProperty(field, out var list) && list.ValueKind == JsonValueKind.Array
            ? list.EnumerateArray().Select(TextOf).ToArray()
            : [];

    // The ordered (id, value) pairs of a field.
    public static (long Id, double Value)[] Pairs(JsonElement row, string field) =>
        GameData.Pairs(row, field).ToArray();

    // The raw element, or null when the field is missing or null.
    public static JsonElement? Raw(JsonElement row, string field) =>
        row.TryGetProperty(field, out var value) && value.ValueKind != JsonValueKind.Null
            ? value
            : null;

    /// <summary>
    /// A number outside the Int64 range goes through a double-to-long cast, so it does not keep its
    /// value. Strings give null here, unlike Number.
    /// </summary>
    public static long? IntegralValue(JsonElement value) =>
        value.ValueKind == JsonValueKind.Number
            ? (value.TryGetInt64(out var n) ? n : (long)value.GetDouble())
            : null;

    // A string that is not a number reads as null rather than 0 so a
    // caller can tell "absent or unreadable" from a real zero.
    public static double? Number(JsonElement value) => value.ValueKind switch
    {
        JsonValueKind.String when double.TryParse(
            value.GetString(),
            NumberStyles.Float,
            CultureInfo.InvariantCulture,
            out var n) => n,
        JsonValueKind.Number => value.GetDouble(),
        _ => null,
    };

    private static bool IsTrue(JsonElement value) => value.ValueKind switch
    {
        JsonValueKind.True => true,
        JsonValueKind.Number => value.GetDouble() != 0,
        _ => false,
    };

    /// <summary>
    /// A GetString null is turned into empty, so callers never get null.
    /// </summary>
    private static string TextOf(JsonElement value) =>
        value.ValueKind == JsonValueKind.String ? value.GetString() ?? string.Empty : string.Empty;

    private static long[] IntList(JsonElement list) =>
        list.ValueKind == JsonValueKind.Array
            ? list.EnumerateArray().Select(v => IntegralValue(v) ?? (long)(Number(v) ?? 0)).ToArray()
            : [];

    private static double[] NumberList(JsonElement list) =>
        list.ValueKind == JsonValueKind.Array
            ? list.EnumerateArray().Select(v => Number(v) ?? 0).ToArray()
            : [];
}
