/*
 * Maps warzone task rows, each pairing a type and a target unit with a score. ScoreOf walks every
 * row from All, keeps those whose Type and TargetId both match, and returns the first one's Score.
 * Because the walk is linear, each call costs one pass over the table. If several rows match, the
 * one that enumerates first wins, and that order comes from the table's Values. Get and Info
 * follow the shared config-table pattern.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("WarzoneTaskConfig")]
public readonly record struct WarzoneTaskConfig(JsonElement Row) {

    /// <summary>_iType 1 = capture-point last hit (_iTargetID = unit id).</summary>
    public const long CaptureLastHit = 1;
    /// <summary>_iType 2 = any NPC/unit kill (_iTargetID = unit id).</summary>
    public const long Kill = 2;

    public const string TableName = "WarzoneTaskConfig";

    [ConfigField("_iID")]    public long Id         => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iType")]    public long Type         => ConfigValue.Integral(Row, "_iType");
    [ConfigField("_iTargetID")]    public long TargetId         => ConfigValue.Integral(Row, "_iTargetID");
    /// <summary>
    /// This is the value ScoreOf returns for the first matching row.
    /// </summary>
    [ConfigField("_iScore")]    public long Score         => ConfigValue.Integral(Row, "_iScore");

    /// <summary>Points for a kill event; 0 when no row matches.</summary>
    public static long ScoreOf(GameData data, long type, long target) => All(data).Where(r => r.Type == type && r.TargetId == target).Select(r => r.Score).FirstOrDefault();

    public static WarzoneTaskConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new WarzoneTaskConfig(row) : null;

    /// <summary>
    /// Each call wraps the rows afresh, and ScoreOf calls it on every lookup.
    /// </summary>
    public static IEnumerable<WarzoneTaskConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new WarzoneTaskConfig(row));

    /// <summary>
    /// Lists the four fields and kinds that the attributes on the properties also declare.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTargetID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iScore", ConfigKind.Integral, false),
    ]);
}
