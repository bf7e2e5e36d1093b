/*
 * Read-only typed view over one TradeConfig row, exposing price, limit, money, trade and type
 * integers, integer arrays for game season, multiverse and stable range, and a text name. Each
 * property reads Row again through ConfigValue whenever it is accessed; Get and All obtain rows
 * from GameData, and Info lists the ten fields.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct TradeConfig(JsonElement Row) {
    public const string TableName = "TradeConfig";

    [ConfigField("_iBasePrice")]
    public long BasePrice => ConfigValue.Integral(Row, "_iBasePrice");

    [ConfigField("_iBuyLimit")]
    public long BuyLimit => ConfigValue.Integral(Row, "_iBuyLimit");

    [ConfigField("_iMoney")]
    public long Money => ConfigValue.Integral(Row, "_iMoney");

    [ConfigField("_iTrade")]
    public long Trade => ConfigValue.Integral(Row, "_iTrade");

    [ConfigField("_iTradeType")]
    public long TradeType => ConfigValue.Integral(Row, "_iTradeType");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    [ConfigField("_kGameSeason")]
    public long[] GameSeason => ConfigValue.Ints(Row, "_kGameSeason");

    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    /// <summary>
    /// Declared nullable, so callers must handle a missing name.
    /// </summary>
    [ConfigField("_kSpuName")]
    public string? SpuName => ConfigValue.Text(Row, "_kSpuName");

    [ConfigField("_kStableRange")]
    public long[] StableRange => ConfigValue.Ints(Row, "_kStableRange");

    /// <summary>
    /// Returns null when GameData has no row for the id; no field of this table is declared as the
    /// id, so the key follows GameData's own indexing.
    /// </summary>
    public static TradeConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TradeConfig(row) : null;

    /// <summary>
    /// The Select is deferred: rows are wrapped only as the result is enumerated, in the order the
    /// table's Values yields them.
    /// </summary>
    public static IEnumerable<TradeConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TradeConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        new ConfigFieldInfo[] {
            new("_iBasePrice", ConfigKind.Integral, false),
            new("_iBuyLimit", ConfigKind.Integral, false),
            new("_iMoney", ConfigKind.Integral, false),
            new("_iTrade", ConfigKind.Integral, false),
            new("_iTradeType", ConfigKind.Integral, false),
            new("_iType", ConfigKind.Integral, false),
            new("_kGameSeason", ConfigKind.Ints, false),
            new("_kMultiverseArray", ConfigKind.Ints, false),
            new("_kSpuName", ConfigKind.Text, false),
            new("_kStableRange", ConfigKind.Ints, false),
        });
}
