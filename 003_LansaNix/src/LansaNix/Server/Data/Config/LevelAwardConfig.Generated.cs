/*
 * Wraps one JSON row of the LevelAwardConfig table in a value type whose properties decode fields
 * on demand. Each getter calls ConfigValue on every read instead of caching the result. Get and
 * All build these wrappers from GameData lookups, Info lists the same keys with their kinds, and
 * ToString prints the decoded members under the table name.
 */
using System.Collections.Generic;
using System.Linq;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable(LevelAwardConfig.TableName)]
public readonly record struct LevelAwardConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "LevelAwardConfig";

    /// <summary>
    /// Each key appears three times, in the attribute, in the getter and in Info, so a rename must
    /// touch all three.
    /// </summary>
    [ConfigField("_iAwardID")]
    public long AwardId => ConfigValue.Integral(Row, "_iAwardID");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    /// <summary>Decodes a single <c>LevelAwardConfig</c> row by its id. Returns <c>null</c> when the row is absent.</summary>
    public static LevelAwardConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new LevelAwardConfig(row) : null;

    /// <summary>Enumerates every decoded row of this table.</summary>
    public static IEnumerable<LevelAwardConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LevelAwardConfig(row));

    /// <summary>
    /// All three fields are marked required, and the table is neither optional nor grouped.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, Optional: false, Grouped: false, new ConfigFieldInfo[]
    {
        new("_iAwardID", ConfigKind.Integral, Optional: false),
        new("_iID", ConfigKind.Integral, Optional: false),
        new("_iLevel", ConfigKind.Integral, Optional: false),
    });

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
}
