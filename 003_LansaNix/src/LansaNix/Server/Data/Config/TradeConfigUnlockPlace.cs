/*
 * Wraps one TradeConfigUnlockPlace row whose only field, _kSpend, is read as an integer array on
 * each access; Get and All pull rows from GameData, and Info declares that field with the Ints
 * kind.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct TradeConfigUnlockPlace(JsonElement Row) {
    public const string TableName = "TradeConfigUnlockPlace";

    [ConfigField("_kSpend")]
    public long[] Spend => ConfigValue.Ints(Row, "_kSpend");

    public static TradeConfigUnlockPlace? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TradeConfigUnlockPlace(row) : null;

    /// <summary>
    /// Deferred: rows are wrapped only as the sequence is enumerated.
    /// </summary>
    public static IEnumerable<TradeConfigUnlockPlace> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TradeConfigUnlockPlace(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        new ConfigFieldInfo[] {
            new("_kSpend", ConfigKind.Ints, false),
        });
}
