/*
 * Gives a read-only view of one auction tab row. Most columns are single longs, but _iName and
 * _kDailyActivity are read as flat long arrays through ConfigValue.Ints. Get and All draw rows
 * from GameData by TableName, and each property re-reads the wrapped JsonElement when it is
 * accessed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct AuctionTabConfig(JsonElement Row)
{
    public const string TableName = "AuctionTabConfig";

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [
            new ConfigFieldInfo("_iAuctionType", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iName", ConfigKind.Ints, false),
            new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
            new ConfigFieldInfo("_kDailyActivity", ConfigKind.Ints, false)
        ]);

    [ConfigField("_iAuctionType")]
    public long AuctionType => ConfigValue.Integral(Row, "_iAuctionType");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// The name suggests text, but Info declares this column as Ints, so it returns an array of
    /// numbers.
    /// </summary>
    [ConfigField("_iName")]
    public long[] Name => ConfigValue.Ints(Row, "_iName");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    [ConfigField("_kDailyActivity")]
    public long[] DailyActivity => ConfigValue.Ints(Row, "_kDailyActivity");

    public static AuctionTabConfig? Get(GameData data, long id)
    {
        // Returns null when GameData has no row under this id.
        return data.Row(TableName, id) is { } row ? new AuctionTabConfig(row) : null;
    }

    public static IEnumerable<AuctionTabConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new AuctionTabConfig(row));
    }
}
