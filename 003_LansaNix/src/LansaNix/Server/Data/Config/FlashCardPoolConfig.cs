/*
 * Exposes a FlashCardPoolConfig row as typed values (group id, row id, weight and a card list),
 * each parsed from the JSON row when read, with Get and All building instances from GameData.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("FlashCardPoolConfig")]
public readonly record struct FlashCardPoolConfig(JsonElement Row)
{
    public const string TableName = "FlashCardPoolConfig";

    [ConfigField("_iGroupID")]
    public long GroupId => ConfigValue.Integral(Row, "_iGroupID");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iWeight")]
    public long Weight => ConfigValue.Integral(Row, "_iWeight");

    [ConfigField("_kCardList")]
    public long[] CardList => ConfigValue.Ints(Row, "_kCardList")!;

    public static FlashCardPoolConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    public static IEnumerable<FlashCardPoolConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new FlashCardPoolConfig(row));

    /// <summary>
    /// Each entry repeats a JSON key used by a property above, along with its kind, so renaming a
    /// key means changing both places.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        "FlashCardPoolConfig",
        false,
        false,
        [
            new("_iGroupID", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_iWeight", ConfigKind.Integral, false),
            new("_kCardList", ConfigKind.Ints, false)
        ]);
}
