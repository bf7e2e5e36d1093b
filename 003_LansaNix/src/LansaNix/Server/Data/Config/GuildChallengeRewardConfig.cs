/*
 * Gives typed access to one row of the GuildChallengeRewardConfig table, with every column read as
 * a single integer from the wrapped JsonElement when its property is used. Get fetches a row by id
 * from GameData and All wraps each stored row, while Info holds the column keys and kinds as fixed
 * metadata.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>GuildChallengeReward row. _iGuildChallengeId -> GuildChallengeId [Integral]; _iID -> Id [Integral]; _iStage -> Stage [Integral]; _kRewardStageAuction -> RewardStageAuction [Integral]; _kRewardStagePersonal -> RewardStagePersonal [Integral].</summary>
[ConfigTable("GuildChallengeRewardConfig")]
public readonly record struct GuildChallengeRewardConfig(JsonElement Row)
{
    /// <summary>
    /// Shared key for the GameData lookups and for Info.
    /// </summary>
    public const string TableName = "GuildChallengeRewardConfig";

    [ConfigField("_iGuildChallengeId")]
    public long GuildChallengeId => ConfigValue.Integral(Row, "_iGuildChallengeId");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iStage")]
    public long Stage => ConfigValue.Integral(Row, "_iStage");

    /// <summary>
    /// Both reward columns are single integers, unlike the array columns in the challenge table.
    /// </summary>
    [ConfigField("_kRewardStageAuction")]
    public long RewardStageAuction => ConfigValue.Integral(Row, "_kRewardStageAuction");

    [ConfigField("_kRewardStagePersonal")]
    public long RewardStagePersonal => ConfigValue.Integral(Row, "_kRewardStagePersonal");

    /// <summary>
    /// Returns null when GameData has no row for the id, rather than a struct over an empty
    /// element.
    /// </summary>
    public static GuildChallengeRewardConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new GuildChallengeRewardConfig(row) : null;

    /// <summary>
    /// Lazily wraps each stored row; nothing is copied until the sequence is enumerated.
    /// </summary>
    public static IEnumerable<GuildChallengeRewardConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new GuildChallengeRewardConfig(row));

    /// <summary>
    /// Same five keys, order and kinds as the properties above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] { new("_iGuildChallengeId", ConfigKind.Integral, false), new("_iID", ConfigKind.Integral, false), new("_iStage", ConfigKind.Integral, false), new("_kRewardStageAuction", ConfigKind.Integral, false), new("_kRewardStagePersonal", ConfigKind.Integral, false) });
}
