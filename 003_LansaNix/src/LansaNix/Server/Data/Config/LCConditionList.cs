/*
 * Wraps one LC_ConditionList row, whose columns are all optional, and adds HasSubCondition to
 * search the nested m_kSubConditionList array for a (kind, value) pair held in an entry's m_kData.
 * Info marks every column optional, matching the Optional flag on each ConfigField attribute. The
 * sub-condition list is kept as raw JSON.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One condition. All fields are optional.
/// SubConditionList is a nested condition array, checked with
/// <see cref="HasSubCondition"/>.</summary>
[ConfigTable("LC_ConditionList")]
public readonly record struct LCConditionList(JsonElement Row)
{
    public const string TableName = "LC_ConditionList";

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]
    {
        new("m_eType", ConfigKind.Integral, true),
        new("m_kSubConditionList", ConfigKind.Raw, true),
        new("m_bInverse", ConfigKind.Bool, true),
        new("m_kData", ConfigKind.Ints, true),
    });

    [ConfigField("m_eType", Optional = true)]
    public long Type => ConfigValue.Integral(Row, "m_eType");

    [ConfigField("m_kSubConditionList", Optional = true)]
    public JsonElement? SubConditionList => ConfigValue.Raw(Row, "m_kSubConditionList");

    /// <summary>True when the nested condition list contains the
    /// (<paramref name="kind"/>,<paramref name="value"/>) pair.</summary>
    public bool HasSubCondition(long kind, long value)
    {
        // A null or non-array nested list means there are no sub-conditions, so the method answers
        // false instead of enumerating.
        if (SubConditionList is not { ValueKind: JsonValueKind.Array } list)
        {
            return false;
        }

        // Only the first two m_kData elements count. An entry with m_kData [3, 7, 1] matches kind
        // 3 and value 7. Entries that lack m_kData, have fewer than two elements, or hold
        // non-integer leading values are skipped. Any stops at the first match.
        return list.EnumerateArray().Any(sub =>
            sub.TryGetProperty("m_kData", out JsonElement data)
            && data.ValueKind == JsonValueKind.Array
            && data.GetArrayLength() >= 2
            && data[0].TryGetInt64(out long k) && k == kind
            && data[1].TryGetInt64(out long v) && v == value);
    }

    [ConfigField("m_bInverse", Optional = true)]
    public bool Inverse => ConfigValue.Bool(Row, "m_bInverse");

    [ConfigField("m_kData", Optional = true)]
    public long[] Data => ConfigValue.Ints(Row, "m_kData");

    public static LCConditionList? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new LCConditionList(row) : null;

    public static IEnumerable<LCConditionList> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LCConditionList(row));
}
