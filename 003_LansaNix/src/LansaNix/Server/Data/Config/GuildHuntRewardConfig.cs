/*
 * Reads one row of the GuildHuntRewardConfig table, whose four columns are all single integers
 * taken from the wrapped JsonElement on each property access. Get finds a row by id in GameData,
 * All wraps every row, and Info holds the matching column list.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>GuildHuntReward row. _iAward -> Award [Integral]; _iGroup -> Group [Integral]; _iID -> Id [Integral]; _iRank -> Rank [Integral].</summary>
[ConfigTable("GuildHuntRewardConfig")]
public readonly record struct GuildHuntRewardConfig(JsonElement Row)
{
    public const string TableName = "GuildHuntRewardConfig";

    /// <summary>
    /// Like the other properties, this one reads Row again on each call and keeps no copy.
    /// </summary>
    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    [ConfigField("_iGroup")]
    public long Group => ConfigValue.Integral(Row, "_iGroup");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iRank")]
    public long Rank => ConfigValue.Integral(Row, "_iRank");

    /// <summary>
    /// The non-null pattern turns an id with no row into null.
    /// </summary>
    public static GuildHuntRewardConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new GuildHuntRewardConfig(row) : null;

    public static IEnumerable<GuildHuntRewardConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new GuildHuntRewardConfig(row));

    /// <summary>
    /// Four Integral entries, one per property, in the same order.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] { new("_iAward", ConfigKind.Integral, false), new("_iGroup", ConfigKind.Integral, false), new("_iID", ConfigKind.Integral, false), new("_iRank", ConfigKind.Integral, false) });
}
