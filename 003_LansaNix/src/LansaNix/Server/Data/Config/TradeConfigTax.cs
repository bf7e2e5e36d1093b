/*
 * Typed view of one TradeConfigTax row holding two booth integers, an amount and a tax, both read
 * from the JSON on each access; rows come from GameData through Get or All, and Info declares both
 * fields as integral.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct TradeConfigTax(JsonElement Row) {
    public const string TableName = "TradeConfigTax";

    [ConfigField("_iAmountBooth")]
    public long AmountBooth => ConfigValue.Integral(Row, "_iAmountBooth");

    [ConfigField("_iTaxBooth")]
    public long TaxBooth => ConfigValue.Integral(Row, "_iTaxBooth");

    /// <summary>
    /// Null is returned when GameData holds no row under this id.
    /// </summary>
    public static TradeConfigTax? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TradeConfigTax(row) : null;

    public static IEnumerable<TradeConfigTax> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TradeConfigTax(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        new ConfigFieldInfo[] {
            new("_iAmountBooth", ConfigKind.Integral, false),
            new("_iTaxBooth", ConfigKind.Integral, false),
        });
}
