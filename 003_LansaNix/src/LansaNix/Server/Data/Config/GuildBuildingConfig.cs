/*
 * Wraps one JSON row of the GuildBuildingConfig table in a read-only struct whose properties read
 * each column on access through ConfigValue, chosen by that column's kind. Get looks a row up by
 * id in GameData, All wraps every row of the table, and Info lists the same column keys and kinds
 * as static metadata.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>GuildBuilding row. _iID -> Id [Integral]; _iLv -> Lv [Integral]; _iNewCostMoney -> NewCostMoney [Ints]; _iPeople -> People [Integral]; _iTime -> Time [Integral]; _iType -> Type [Integral]; _kLimit -> Limit [IntRows].</summary>
[ConfigTable("GuildBuildingConfig")]
public readonly record struct GuildBuildingConfig(JsonElement Row)
{
    /// <summary>
    /// Get, All and Info use this constant as the table key, while the ConfigTable attribute
    /// repeats the name as a literal, so a rename touches both.
    /// </summary>
    public const string TableName = "GuildBuildingConfig";

    /// <summary>
    /// Each property is expression-bodied, so it reads its column from Row again on every access
    /// and nothing is cached in the struct.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iLv")]
    public long Lv => ConfigValue.Integral(Row, "_iLv");

    [ConfigField("_iNewCostMoney")]
    public long[] NewCostMoney => ConfigValue.Ints(Row, "_iNewCostMoney");

    [ConfigField("_iPeople")]
    public long People => ConfigValue.Integral(Row, "_iPeople");

    [ConfigField("_iTime")]
    public long Time => ConfigValue.Integral(Row, "_iTime");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    /// <summary>
    /// The only two-level column here, read as rows of integers rather than one flat array.
    /// </summary>
    [ConfigField("_kLimit")]
    public long[][] Limit => ConfigValue.IntRows(Row, "_kLimit");

    /// <summary>
    /// The property pattern matches only a non-null row, so an id with no row yields null instead
    /// of a wrapper around a default JsonElement.
    /// </summary>
    public static GuildBuildingConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new GuildBuildingConfig(row) : null;

    public static IEnumerable<GuildBuildingConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new GuildBuildingConfig(row));

    /// <summary>
    /// Built once, it lists the columns in the same order and with the same kinds as the properties
    /// above, so a new property needs a matching entry here.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] { new("_iID", ConfigKind.Integral, false), new("_iLv", ConfigKind.Integral, false), new("_iNewCostMoney", ConfigKind.Ints, false), new("_iPeople", ConfigKind.Integral, false), new("_iTime", ConfigKind.Integral, false), new("_iType", ConfigKind.Integral, false), new("_kLimit", ConfigKind.IntRows, false) });
}
