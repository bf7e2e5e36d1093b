using System.Collections.Generic;
using System.Linq;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Read-only view of one wish row; RewardId is returned as stored, with no lookup into a reward
/// table.
/// </summary>
[ConfigTable("SeasonEveWishConfig")]
public readonly record struct SeasonEveWishConfig(System.Text.Json.JsonElement Row)
{
    /// <summary>Name of the table associated with this model (same as Table&lt;SeasonEveWishConfig&gt; model name)</summary>
    public const string TableName = "SeasonEveWishConfig";

    /// <summary>_iId</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");
    /// <summary>_iRewardId</summary>
    [ConfigField("_iRewardId")]
    public long RewardId => ConfigValue.Integral(Row, "_iRewardId");

    /// <summary>Retrieves the row with the specified Id from the table using the generated data model</summary>
    public static SeasonEveWishConfig? Get(GameData data, long id)
    {
        // Looks up by table key; the row's own Id field is not compared with it.
        var value = data.Row(TableName, id);
        // A missing id gives null, so callers decide what an unknown wish means.
        if (value is not { } row)
        {
            return null;
        }

        return new SeasonEveWishConfig(row);
    }

    /// <summary>Retrieves all rows from this table using the generated data model</summary>
    public static IEnumerable<SeasonEveWishConfig> All(GameData data)
    {
        // Lazy projection over the table values; rows are wrapped only as the sequence is
        // consumed.
        return data.Table(TableName).Values.Select(row => new SeasonEveWishConfig(row));
    }

    /// <summary>Metadata about this table</summary>
    public static ConfigTableInfo Info { get; } = new(
        "SeasonEveWishConfig",
        false,
        false,
        [
            new("_iId", ConfigKind.Integral, false),
            new("_iRewardId", ConfigKind.Integral, false),
        ]
    );
}
