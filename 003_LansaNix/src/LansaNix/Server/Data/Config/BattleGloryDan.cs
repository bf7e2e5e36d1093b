using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// One row of <c>BattleGloryDan</c>, decoded from its extracted <c>.json</c> file. One row per level of the glory
/// ladder, keyed <c>_iID</c>: <c>_iGloryCondition</c> is the points threshold of the level,
/// <c>_iNormalRewardGroup</c> its reward group and <c>_iRankCondition</c> its rank condition.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct BattleGloryDan(JsonElement Row)
{
    /// <summary>
    /// Name of the ladder table; Get and All read rows through it.
    /// </summary>
    public const string TableName = "BattleGloryDan";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Each property reads the JSON on access, so repeated use parses the value again rather than
    /// caching it.
    /// </summary>
    [ConfigField("_iGloryCondition")]
    public long GloryCondition => ConfigValue.Integral(Row, "_iGloryCondition");

    [ConfigField("_iNormalRewardGroup")]
    public long NormalRewardGroup => ConfigValue.Integral(Row, "_iNormalRewardGroup");

    [ConfigField("_iRankCondition")]
    public long RankCondition => ConfigValue.Integral(Row, "_iRankCondition");

    /// <summary>
    /// Null for an id outside the ladder, so callers reaching past the last level must expect no
    /// row.
    /// </summary>
    public static BattleGloryDan? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BattleGloryDan(row) : null;

    /// <summary>
    /// Order follows the stored table, not GloryCondition; sort explicitly if thresholds must
    /// ascend.
    /// </summary>
    public static IEnumerable<BattleGloryDan> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BattleGloryDan(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iGloryCondition", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNormalRewardGroup", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRankCondition", ConfigKind.Integral, false),
    ]);
}
