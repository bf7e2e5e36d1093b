/*
 * Exposes rows of the AdventureDeckConfig table as typed views over their JSON, reading each
 * column only when its property is accessed. Get fetches one row by id, All wraps every row, and
 * Info lists the five columns and their kinds.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("AdventureDeckConfig")]
public readonly record struct AdventureDeckConfig(JsonElement Row)
{
    public const string TableName = "AdventureDeckConfig";

    [ConfigField("_iPoolId")] public long PoolId => ConfigValue.Integral(Row, "_iPoolId");

    [ConfigField("_iLimit")] public long Limit => ConfigValue.Integral(Row, "_iLimit");

    [ConfigField("_iAutoSelection")]
    public long AutoSelection => ConfigValue.Integral(Row, "_iAutoSelection");

    /// <summary>
    /// Both reward stage columns are arrays, read with Ints and declared as ConfigKind.Ints in
    /// Info.
    /// </summary>
    [ConfigField("_kRewardStagePersonal")]
    public long[] RewardStagePersonal => ConfigValue.Ints(Row, "_kRewardStagePersonal");

    [ConfigField("_kRewardStageAuction")]
    public long[] RewardStageAuction => ConfigValue.Ints(Row, "_kRewardStageAuction");

    /// <summary>
    /// Yields null when GameData has no row for the id.
    /// </summary>
    public static AdventureDeckConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new AdventureDeckConfig(row) : null;

    /// <summary>
    /// Rows are wrapped lazily, in the order of the table's Values.
    /// </summary>
    public static IEnumerable<AdventureDeckConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new AdventureDeckConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iPoolId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLimit", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iAutoSelection", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kRewardStagePersonal", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kRewardStageAuction", ConfigKind.Ints, false),
    ]);
}
