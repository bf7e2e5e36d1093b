/*
 * Reads a battle value and its coefficient as longs from one JsonElement row, re-read on every
 * property access. Get fetches by key, All wraps every row lazily, and Info lists both columns.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// One row of <c>BattleGloryPowerDif</c>, decoded from its extracted <c>.json</c> file: a battle value and its
/// coefficient <c>_iCoe</c>.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct BattleGloryPowerDif(JsonElement Row)
{
    public const string TableName = "BattleGloryPowerDif";

    [ConfigField("_iBattle")]
    public long Battle => ConfigValue.Integral(Row, "_iBattle");

    [ConfigField("_iCoe")]
    public long Coe => ConfigValue.Integral(Row, "_iCoe");

    /// <summary>
    /// This row has no _iID column, so id serves only as the GameData.Row lookup key; null means no
    /// such row.
    /// </summary>
    public static BattleGloryPowerDif? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BattleGloryPowerDif(row) : null;

    public static IEnumerable<BattleGloryPowerDif> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BattleGloryPowerDif(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iBattle", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCoe", ConfigKind.Integral, false),
    ]);
}
