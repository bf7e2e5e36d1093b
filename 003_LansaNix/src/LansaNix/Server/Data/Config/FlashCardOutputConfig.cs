/*
 * Read-only wrapper for a FlashCardOutputConfig row, with three integral columns and two
 * integer-array columns read from the JsonElement on demand. The struct holds only the
 * JsonElement, so it stays usable only while the JsonDocument that owns that element is not
 * disposed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("FlashCardOutputConfig")]
public readonly record struct FlashCardOutputConfig(JsonElement Row)
{
    public const string TableName = "FlashCardOutputConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iOpenDay")]
    public long OpenDay => ConfigValue.Integral(Row, "_iOpenDay");

    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray")!;

    [ConfigField("_kOutputPool")]
    public long[] OutputPool => ConfigValue.Ints(Row, "_kOutputPool")!;

    public static FlashCardOutputConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    /// <summary>
    /// Select is deferred, so each enumeration of the result walks the table again and creates
    /// fresh wrappers; call ToList when the sequence is iterated more than once.
    /// </summary>
    public static IEnumerable<FlashCardOutputConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new FlashCardOutputConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        "FlashCardOutputConfig",
        false,
        false,
        [
            new("_iID", ConfigKind.Integral, false),
            new("_iOpenDay", ConfigKind.Integral, false),
            new("_iQuality", ConfigKind.Integral, false),
            new("_kMultiverseArray", ConfigKind.Ints, false),
            new("_kOutputPool", ConfigKind.Ints, false)
        ]);
}
