/*
 * Exposes one row of the auction table as a read-only struct with one long property per column.
 * Info lists twelve fields, all of kind Integral with false as the last argument, and each one
 * matches a property below by its raw name. GameData supplies the rows: Get finds one by id and
 * All wraps the whole table. Properties read from the held JsonElement each time they are used.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct AuctionConfig(JsonElement Row)
{
    public const string TableName = "AuctionConfig";

    /// <summary>
    /// Each name here is repeated in a ConfigField attribute and in the matching ConfigValue call,
    /// so a new column is added in all three places to keep them in step.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [
            new ConfigFieldInfo("_iAuction", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iAuctionPrice", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iBaseRaisePrice", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iCurrency", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iDungeonPrice", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iDungeonPriceMax", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iSellPrice", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iTimeLast", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iTypeAttr", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iWorldAuctionCeiling", ConfigKind.Integral, false)
        ]);

    [ConfigField("_iAuction")]
    public long Auction => ConfigValue.Integral(Row, "_iAuction");

    [ConfigField("_iAuctionPrice")]
    public long AuctionPrice => ConfigValue.Integral(Row, "_iAuctionPrice");

    [ConfigField("_iBaseRaisePrice")]
    public long BaseRaisePrice => ConfigValue.Integral(Row, "_iBaseRaisePrice");

    [ConfigField("_iCurrency")]
    public long Currency => ConfigValue.Integral(Row, "_iCurrency");

    [ConfigField("_iDungeonPrice")]
    public long DungeonPrice => ConfigValue.Integral(Row, "_iDungeonPrice");

    [ConfigField("_iDungeonPriceMax")]
    public long DungeonPriceMax => ConfigValue.Integral(Row, "_iDungeonPriceMax");

    /// <summary>
    /// This value is read from the row's own _iID column, not from the key that was passed to Get.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iSellPrice")]
    public long SellPrice => ConfigValue.Integral(Row, "_iSellPrice");

    [ConfigField("_iTimeLast")]
    public long TimeLast => ConfigValue.Integral(Row, "_iTimeLast");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    [ConfigField("_iTypeAttr")]
    public long TypeAttr => ConfigValue.Integral(Row, "_iTypeAttr");

    [ConfigField("_iWorldAuctionCeiling")]
    public long WorldAuctionCeiling => ConfigValue.Integral(Row, "_iWorldAuctionCeiling");

    public static AuctionConfig? Get(GameData data, long id)
    {
        // The `is { }` pattern unwraps a row that is present, and a missing row gives null.
        return data.Row(TableName, id) is { } row ? new AuctionConfig(row) : null;
    }

    public static IEnumerable<AuctionConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new AuctionConfig(row));
    }
}
