/*
 * Reads the award table, where each id maps to a JSON array of rows rather than a single row, so a
 * lookup returns a list. Grouped = true is set on the attribute, and Info passes true as its third
 * argument where the other tables pass false. Every field except _iID is optional, and the
 * attribute and the descriptor agree on which ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName, Grouped = true)]
public readonly record struct AwardConfig(JsonElement Row)
{
    public const string TableName = "AwardConfig";

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        true,
        [
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_kPreview", ConfigKind.IntRows, true),
            new ConfigFieldInfo("_kAward", ConfigKind.IntRows, true),
            new ConfigFieldInfo("_iDropPool", ConfigKind.Integral, true),
            new ConfigFieldInfo("_kCondition", ConfigKind.IntRows, true),
            new ConfigFieldInfo("_kEXP", ConfigKind.Ints, true),
            new ConfigFieldInfo("_kServerOpenDay", ConfigKind.Ints, true)
        ]);

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_kPreview", Optional = true)]
    public long[][] Preview => ConfigValue.IntRows(Row, "_kPreview");

    [ConfigField("_kAward", Optional = true)]
    public long[][] Award => ConfigValue.IntRows(Row, "_kAward");

    [ConfigField("_iDropPool", Optional = true)]
    public long DropPool => ConfigValue.Integral(Row, "_iDropPool");

    [ConfigField("_kCondition", Optional = true)]
    public long[][] Condition => ConfigValue.IntRows(Row, "_kCondition");

    [ConfigField("_kEXP", Optional = true)]
    public long[] Exp => ConfigValue.Ints(Row, "_kEXP");

    [ConfigField("_kServerOpenDay", Optional = true)]
    public long[] ServerOpenDay => ConfigValue.Ints(Row, "_kServerOpenDay");

    public static IReadOnlyList<AwardConfig> Get(GameData data, long id)
    {
        // Anything other than an array under the id, including a missing row, gives an empty list.
        // For example, an id whose value holds three row objects yields three AwardConfig entries.
        if (data.Row(TableName, id) is not { ValueKind: JsonValueKind.Array } outer)
        {
            return [];
        }

        return [.. outer.EnumerateArray().Select(row => new AwardConfig(row))];
    }

    public static IEnumerable<AwardConfig> All(GameData data)
    {
        // Groups that are not arrays are skipped rather than wrapped, so the flattened sequence
        // holds only rows from array groups.
        return data.Table(TableName).Values.SelectMany(group => group.ValueKind == JsonValueKind.Array
            ? group.EnumerateArray().Select(row => new AwardConfig(row))
            : []);
    }
}
