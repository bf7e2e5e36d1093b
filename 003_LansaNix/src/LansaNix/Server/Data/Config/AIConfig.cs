/*
 * Gives typed, read-only access to rows of the AIConfig table held in GameData, keeping each row
 * as a JsonElement and reading a column only when its property is accessed. Get looks up one row
 * by id and All wraps every row, so callers need a loaded GameData and then read properties off
 * the returned structs. Each field name appears three times: in its ConfigField attribute, in the
 * string passed to ConfigValue and in the Info list. All three copies must match for the same
 * column to be both read and described.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// The row is not parsed up front. Every property calls ConfigValue again on each access, so
/// reading a property twice repeats the lookup.
/// </summary>
[ConfigTable("AIConfig")]
public readonly record struct AIConfig(JsonElement Row)
{
    public const string TableName = "AIConfig";

    [ConfigField("_iAttackTickTime")]
    public long AttackTickTime => ConfigValue.Integral(Row, "_iAttackTickTime");

    [ConfigField("_iBattleCallDistance")]
    public long BattleCallDistance => ConfigValue.Integral(Row, "_iBattleCallDistance");

    [ConfigField("_iBattleCallResponse")]
    public long BattleCallResponse => ConfigValue.Integral(Row, "_iBattleCallResponse");

    [ConfigField("_iBattleCallType")] public long BattleCallType => ConfigValue.Integral(Row, "_iBattleCallType");

    [ConfigField("_iCanInBattle")] public long CanInBattle => ConfigValue.Integral(Row, "_iCanInBattle");

    [ConfigField("_iChaseDistance")] public long ChaseDistance => ConfigValue.Integral(Row, "_iChaseDistance");

    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iIsSurround")] public long IsSurround => ConfigValue.Integral(Row, "_iIsSurround");

    [ConfigField("_iRoamDis")] public long RoamDis => ConfigValue.Integral(Row, "_iRoamDis");

    [ConfigField("_iRoamTime")] public long RoamTime => ConfigValue.Integral(Row, "_iRoamTime");

    [ConfigField("_iSearchTime")] public long SearchTime => ConfigValue.Integral(Row, "_iSearchTime");

    [ConfigField("_iStayInPlace")] public long StayInPlace => ConfigValue.Integral(Row, "_iStayInPlace");

    [ConfigField("_iSurroundDistance")]
    public long SurroundDistance => ConfigValue.Integral(Row, "_iSurroundDistance");

    /// <summary>
    /// The three UnFight columns are read as integer arrays through ConfigValue.Ints, matching
    /// their Ints kind in Info, while the scalar columns use Integral.
    /// </summary>
    [ConfigField("_iUnFightBUFF")] public long[] UnFightBUFF => ConfigValue.Ints(Row, "_iUnFightBUFF");

    [ConfigField("_iUnFightParam")] public long[] UnFightParam => ConfigValue.Ints(Row, "_iUnFightParam");

    [ConfigField("_iUnFightType")] public long[] UnFightType => ConfigValue.Ints(Row, "_iUnFightType");

    [ConfigField("_iViewRange")] public long ViewRange => ConfigValue.Integral(Row, "_iViewRange");

    [ConfigField("_kSkills")] public long[] Skills => ConfigValue.Ints(Row, "_kSkills");

    /// <summary>
    /// Returns null when the lookup yields no row, so Get(data, 7) on a table without id 7 gives
    /// null and callers must check before reading properties.
    /// </summary>
    public static AIConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new AIConfig(row) : null;

    /// <summary>
    /// The Select is lazy: rows are wrapped only as the sequence is enumerated, in the order of the
    /// table's Values, and each new enumeration wraps them again.
    /// </summary>
    public static IEnumerable<AIConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new AIConfig(row));

    /// <summary>
    /// Entries follow the property order, and each entry's kind must agree with its property's
    /// accessor: Integral for long and Ints for long[].
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iAttackTickTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBattleCallDistance", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBattleCallResponse", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBattleCallType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCanInBattle", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iChaseDistance", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iIsSurround", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRoamDis", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRoamTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSearchTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iStayInPlace", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSurroundDistance", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iUnFightBUFF", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iUnFightParam", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iUnFightType", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iViewRange", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kSkills", ConfigKind.Ints, false),
    ]);
}
