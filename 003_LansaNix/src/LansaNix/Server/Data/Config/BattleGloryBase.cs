/*
 * Exposes one BattleGloryBase row as long values read from the JsonElement on each access. Get
 * fetches a row by key, All wraps the whole table lazily, and Info lists the four columns.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// One row of <c>BattleGloryBase</c>, decoded from its extracted <c>.json</c> file: the per-kill, per-assist and
/// per-death base values.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct BattleGloryBase(JsonElement Row)
{
    public const string TableName = "BattleGloryBase";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iKillBase")]
    public long KillBase => ConfigValue.Integral(Row, "_iKillBase");

    [ConfigField("_iAssistBase")]
    public long AssistBase => ConfigValue.Integral(Row, "_iAssistBase");

    [ConfigField("_iDeathBase")]
    public long DeathBase => ConfigValue.Integral(Row, "_iDeathBase");

    /// <summary>
    /// Returns null when GameData has no row under id.
    /// </summary>
    public static BattleGloryBase? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BattleGloryBase(row) : null;

    public static IEnumerable<BattleGloryBase> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BattleGloryBase(row));

    /// <summary>
    /// Each of the four entries pairs with one long getter above and is marked Integral, none as
    /// Ints.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iKillBase", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iAssistBase", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDeathBase", ConfigKind.Integral, false),
    ]);
}
