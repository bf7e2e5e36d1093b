/*
 * Exposes one row of the GuildChallengeConfig table as a read-only struct over its JsonElement.
 * Each property pulls its column through the ConfigValue reader that fits its kind: single
 * integers, flat integer arrays, or the nested rows in Boss. Get and All reach the rows held in
 * GameData under TableName, and Info repeats the column list with matching kinds.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>GuildChallenge row. _iActivityId -> ActivityId [Integral]; _iGuildChallengeId -> GuildChallengeId [Integral]; _iLevel -> Level [Integral]; _iLimitNum -> LimitNum [Integral]; _kBoss -> Boss [IntRows]; _kCondition -> Condition [Integral]; _kDungeonId -> DungeonId [Ints]; _kMultiverseArray -> MultiverseArray [Ints]; _kStageId -> StageId [Ints].</summary>
[ConfigTable("GuildChallengeConfig")]
public readonly record struct GuildChallengeConfig(JsonElement Row)
{
    /// <summary>
    /// Key passed to GameData by Get and All, and the name recorded in Info; the attribute carries
    /// the same text separately.
    /// </summary>
    public const string TableName = "GuildChallengeConfig";

    [ConfigField("_iActivityId")]
    public long ActivityId => ConfigValue.Integral(Row, "_iActivityId");

    [ConfigField("_iGuildChallengeId")]
    public long GuildChallengeId => ConfigValue.Integral(Row, "_iGuildChallengeId");

    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    [ConfigField("_iLimitNum")]
    public long LimitNum => ConfigValue.Integral(Row, "_iLimitNum");

    /// <summary>
    /// Boss is the one nested column, returned as an array of integer rows.
    /// </summary>
    [ConfigField("_kBoss")]
    public long[][] Boss => ConfigValue.IntRows(Row, "_kBoss");

    /// <summary>
    /// Read as a single integer, the same Integral kind that Info records for this key.
    /// </summary>
    [ConfigField("_kCondition")]
    public long Condition => ConfigValue.Integral(Row, "_kCondition");

    /// <summary>
    /// DungeonId, MultiverseArray and StageId each come back as a flat integer array.
    /// </summary>
    [ConfigField("_kDungeonId")]
    public long[] DungeonId => ConfigValue.Ints(Row, "_kDungeonId");

    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    [ConfigField("_kStageId")]
    public long[] StageId => ConfigValue.Ints(Row, "_kStageId");

    /// <summary>
    /// A missing row fails the non-null pattern and gives null, so callers must check HasValue
    /// before reading any column.
    /// </summary>
    public static GuildChallengeConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new GuildChallengeConfig(row) : null;

    /// <summary>
    /// Select is deferred, so each enumeration walks the table's current values again and builds
    /// fresh wrappers.
    /// </summary>
    public static IEnumerable<GuildChallengeConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new GuildChallengeConfig(row));

    /// <summary>
    /// Its entries match the properties one to one, in order and kind; changing a column means
    /// editing both places.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] { new("_iActivityId", ConfigKind.Integral, false), new("_iGuildChallengeId", ConfigKind.Integral, false), new("_iLevel", ConfigKind.Integral, false), new("_iLimitNum", ConfigKind.Integral, false), new("_kBoss", ConfigKind.IntRows, false), new("_kCondition", ConfigKind.Integral, false), new("_kDungeonId", ConfigKind.Ints, false), new("_kMultiverseArray", ConfigKind.Ints, false), new("_kStageId", ConfigKind.Ints, false) });
}
