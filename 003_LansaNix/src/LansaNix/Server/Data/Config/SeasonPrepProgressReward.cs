using System.Collections.Generic;
using System.Linq;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// This model and SeasonPreProgressRewardConfig declare the same three fields but read different
/// tables, so changing one does not affect the other.
/// </summary>
[ConfigTable("SeasonPrepProgressReward")]
public readonly record struct SeasonPrepProgressReward(System.Text.Json.JsonElement Row)
{
    /// <summary>Name of the table associated with this model (same as Table&lt;SeasonPrepProgressReward&gt; model name)</summary>
    public const string TableName = "SeasonPrepProgressReward";

    /// <summary>_iActivityid</summary>
    [ConfigField("_iActivityid")]
    public long Activityid => ConfigValue.Integral(Row, "_iActivityid");
    /// <summary>_iEndType</summary>
    [ConfigField("_iEndType")]
    public long EndType => ConfigValue.Integral(Row, "_iEndType");
    /// <summary>_iReward</summary>
    [ConfigField("_iReward")]
    public long Reward => ConfigValue.Integral(Row, "_iReward");

    /// <summary>Retrieves the row with the specified Id from the table using the generated data model</summary>
    public static SeasonPrepProgressReward? Get(GameData data, long id)
    {
        // Although the row has no Id field, lookup still goes by the table key passed as id.
        var value = data.Row(TableName, id);
        // An unknown key returns null rather than throwing.
        if (value is not { } row)
        {
            return null;
        }

        return new SeasonPrepProgressReward(row);
    }

    /// <summary>Retrieves all rows from this table using the generated data model</summary>
    public static IEnumerable<SeasonPrepProgressReward> All(GameData data)
    {
        // Deferred query; every enumeration rewraps the current table values, and an empty table
        // gives an empty sequence.
        return data.Table(TableName).Values.Select(row => new SeasonPrepProgressReward(row));
    }

    /// <summary>Metadata about this table</summary>
    public static ConfigTableInfo Info { get; } = new(
        "SeasonPrepProgressReward",
        false,
        false,
        [
            new("_iActivityid", ConfigKind.Integral, false),
            new("_iEndType", ConfigKind.Integral, false),
            new("_iReward", ConfigKind.Integral, false),
        ]
    );
}
