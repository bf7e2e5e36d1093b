using System.Collections.Generic;
using System.Linq;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Shares its field layout with SeasonPrepProgressReward but is bound to its own table name, so the
/// two must be kept in step by hand if their fields change.
/// </summary>
[ConfigTable("SeasonPreProgressRewardConfig")]
public readonly record struct SeasonPreProgressRewardConfig(System.Text.Json.JsonElement Row)
{
    /// <summary>Name of the table associated with this model (same as Table&lt;SeasonPreProgressRewardConfig&gt; model name)</summary>
    public const string TableName = "SeasonPreProgressRewardConfig";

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
    public static SeasonPreProgressRewardConfig? Get(GameData data, long id)
    {
        // The row carries no Id field, so the id here is purely the table key.
        var value = data.Row(TableName, id);
        // A missing row produces null, leaving the caller to treat it as absent.
        if (value is not { } row)
        {
            return null;
        }

        return new SeasonPreProgressRewardConfig(row);
    }

    /// <summary>Retrieves all rows from this table using the generated data model</summary>
    public static IEnumerable<SeasonPreProgressRewardConfig> All(GameData data)
    {
        // Lazy: rows are wrapped only when enumerated and again on each new enumeration.
        return data.Table(TableName).Values.Select(row => new SeasonPreProgressRewardConfig(row));
    }

    /// <summary>Metadata about this table</summary>
    public static ConfigTableInfo Info { get; } = new(
        "SeasonPreProgressRewardConfig",
        false,
        false,
        [
            new("_iActivityid", ConfigKind.Integral, false),
            new("_iEndType", ConfigKind.Integral, false),
            new("_iReward", ConfigKind.Integral, false),
        ]
    );
}
