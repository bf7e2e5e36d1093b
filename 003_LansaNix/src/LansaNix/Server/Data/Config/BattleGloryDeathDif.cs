/*
 * Reads a death count and its coefficient as longs from one JsonElement row, re-read on every
 * property access. Get, All and Info follow the same shape as the other glory tables.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// One row of <c>BattleGloryDeathDif</c>, decoded from its extracted <c>.json</c> file: a death count and its
/// coefficient.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct BattleGloryDeathDif(JsonElement Row)
{
    public const string TableName = "BattleGloryDeathDif";

    [ConfigField("_iCount")]
    public long Count => ConfigValue.Integral(Row, "_iCount");

    [ConfigField("_iCoe")]
    public long Coe => ConfigValue.Integral(Row, "_iCoe");

    /// <summary>
    /// The row exposes no _iID column, so id is matched by GameData.Row alone and never read back;
    /// a missing row gives null.
    /// </summary>
    public static BattleGloryDeathDif? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BattleGloryDeathDif(row) : null;

    public static IEnumerable<BattleGloryDeathDif> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BattleGloryDeathDif(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iCount", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCoe", ConfigKind.Integral, false),
    ]);
}
