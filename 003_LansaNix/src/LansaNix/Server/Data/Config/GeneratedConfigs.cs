/*
 * Wraps rows of six guild config tables, each held as a JsonElement, in read-only structs with
 * typed properties. Each property reads its column on demand through a ConfigValue helper keyed by
 * the JSON field name, so no column is read when a wrapper is built and nothing is cached in the
 * struct. Static Get finds one row by id in a GameData instance, All wraps every row of the table,
 * and Info describes the table's columns and their kinds in the same order as the properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// The ConfigTable attribute, TableName and the first argument of Info carry the same table name,
/// which is also the key passed to GameData in Get and All, so a rename must change all of them
/// together.
/// </summary>
[ConfigTable("GuildLeagueRankConfig")]
public readonly record struct GuildLeagueRankConfig(JsonElement Row)
{
    public const string TableName = "GuildLeagueRankConfig";
    /// <summary>
    /// Each key appears three times, in ConfigField, in the ConfigValue call and in Info; changing
    /// one without the others leaves the property and its description out of step.
    /// </summary>
    [ConfigField("_iGroupNum")] public long GroupNum => ConfigValue.Integral(Row, "_iGroupNum");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iRank")] public long Rank => ConfigValue.Integral(Row, "_iRank");
    /// <summary>
    /// IntRows returns long[][], rows of integers, unlike the flat long[] that Ints returns for
    /// other _k fields in this file.
    /// </summary>
    [ConfigField("_kAuctionAwardList")] public long[][] AuctionAwardList => ConfigValue.IntRows(Row, "_kAuctionAwardList");
    [ConfigField("_kAuctionLoseAwardList")] public long[][] AuctionLoseAwardList => ConfigValue.IntRows(Row, "_kAuctionLoseAwardList");
    /// <summary>
    /// Raw returns the untyped element as nullable JsonElement, so the caller decides how to read
    /// the name value.
    /// </summary>
    [ConfigField("_iName")] public JsonElement? Name => ConfigValue.Raw(Row, "_iName");

    /// <summary>
    /// The property pattern binds row only when data.Row yields a non-null value, so an unknown id
    /// returns null instead of a wrapper.
    /// </summary>
    public static GuildLeagueRankConfig? Get(GameData data, long id) { return data.Row(TableName, id) is { } row ? new GuildLeagueRankConfig(row) : null; }
    /// <summary>
    /// Select is lazy: a wrapper is created for each row as the caller enumerates, in the order the
    /// table's Values gives them, and anew on every enumeration.
    /// </summary>
    public static IEnumerable<GuildLeagueRankConfig> All(GameData data) { return data.Table(TableName).Values.Select(row => new GuildLeagueRankConfig(row)); }
    /// <summary>
    /// Built once with the type; it holds one entry per property in declaration order, and every
    /// entry here passes false as its third argument.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]{
 new("_iGroupNum", ConfigKind.Integral, false),
 new("_iID", ConfigKind.Integral, false),
 new("_iRank", ConfigKind.Integral, false),
 new("_kAuctionAwardList", ConfigKind.IntRows, false),
 new("_kAuctionLoseAwardList", ConfigKind.IntRows, false),
 new("_iName", ConfigKind.Raw, false)
});
}

[ConfigTable("GuildPermissionConfig")]
public readonly record struct GuildPermissionConfig(JsonElement Row)
{
    public const string TableName = "GuildPermissionConfig";
    /// <summary>
    /// _iDetail has an i prefix yet is read as IntRows, and Info lists it the same way, so a key's
    /// prefix does not settle its kind.
    /// </summary>
    [ConfigField("_iDetail")] public long[][] Detail => ConfigValue.IntRows(Row, "_iDetail");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    /// <summary>
    /// IsShow is a long, not a bool, so callers compare the number themselves.
    /// </summary>
    [ConfigField("_iIsShow")] public long IsShow => ConfigValue.Integral(Row, "_iIsShow");

    public static GuildPermissionConfig? Get(GameData data, long id) { return data.Row(TableName, id) is { } row ? new GuildPermissionConfig(row) : null; }
    public static IEnumerable<GuildPermissionConfig> All(GameData data) { return data.Table(TableName).Values.Select(row => new GuildPermissionConfig(row)); }
    /// <summary>
    /// Three entries matching Detail, Id and IsShow, in that order.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]{
 new("_iDetail", ConfigKind.IntRows, false),
 new("_iID", ConfigKind.Integral, false),
 new("_iIsShow", ConfigKind.Integral, false)
});
}

[ConfigTable("GuildPositionConfig")]
public readonly record struct GuildPositionConfig(JsonElement Row)
{
    public const string TableName = "GuildPositionConfig";
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iPositionNum")] public long PositionNum => ConfigValue.Integral(Row, "_iPositionNum");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    /// <summary>
    /// Name is read raw, as in GuildLeagueRankConfig, and is left for the caller to read.
    /// </summary>
    [ConfigField("_iName")] public JsonElement? Name => ConfigValue.Raw(Row, "_iName");
    [ConfigField("_iShowSort")] public long ShowSort => ConfigValue.Integral(Row, "_iShowSort");

    public static GuildPositionConfig? Get(GameData data, long id) { return data.Row(TableName, id) is { } row ? new GuildPositionConfig(row) : null; }
    public static IEnumerable<GuildPositionConfig> All(GameData data) { return data.Table(TableName).Values.Select(row => new GuildPositionConfig(row)); }
    /// <summary>
    /// Five entries, one per property, with the raw _iName entry in fourth place as in the property
    /// list.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]{
 new("_iID", ConfigKind.Integral, false),
 new("_iPositionNum", ConfigKind.Integral, false),
 new("_iType", ConfigKind.Integral, false),
 new("_iName", ConfigKind.Raw, false),
 new("_iShowSort", ConfigKind.Integral, false)
});
}

[ConfigTable("GuildSalaryConfig")]
public readonly record struct GuildSalaryConfig(JsonElement Row)
{
    public const string TableName = "GuildSalaryConfig";
    [ConfigField("_iAward")] public long Award => ConfigValue.Integral(Row, "_iAward");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iServerRate")] public long ServerRate => ConfigValue.Integral(Row, "_iServerRate");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    /// <summary>
    /// Active is a flat long array, read through Ints rather than IntRows.
    /// </summary>
    [ConfigField("_kActive")] public long[] Active => ConfigValue.Ints(Row, "_kActive");

    public static GuildSalaryConfig? Get(GameData data, long id) { return data.Row(TableName, id) is { } row ? new GuildSalaryConfig(row) : null; }
    public static IEnumerable<GuildSalaryConfig> All(GameData data) { return data.Table(TableName).Values.Select(row => new GuildSalaryConfig(row)); }
    /// <summary>
    /// Five entries, ending with the one Ints field.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]{
 new("_iAward", ConfigKind.Integral, false),
 new("_iID", ConfigKind.Integral, false),
 new("_iServerRate", ConfigKind.Integral, false),
 new("_iType", ConfigKind.Integral, false),
 new("_kActive", ConfigKind.Ints, false)
});
}

/// <summary>
/// The row has both _iAward and _kAward, so the properties are named AwardI and AwardK to keep
/// distinct C# names while the JSON keys stay unchanged.
/// </summary>
[ConfigTable("GuildTransportConfig")]
public readonly record struct GuildTransportConfig(JsonElement Row)
{
    public const string TableName = "GuildTransportConfig";
    /// <summary>
    /// AwardI is the single integer from _iAward; AwardK below is the array from _kAward.
    /// </summary>
    [ConfigField("_iAward")] public long AwardI => ConfigValue.Integral(Row, "_iAward");
    [ConfigField("_iBasicWeight")] public long BasicWeight => ConfigValue.Integral(Row, "_iBasicWeight");
    [ConfigField("_iDayMin")] public long DayMin => ConfigValue.Integral(Row, "_iDayMin");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iItem")] public long Item => ConfigValue.Integral(Row, "_iItem");
    [ConfigField("_iNum")] public long Num => ConfigValue.Integral(Row, "_iNum");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    [ConfigField("_kAward")] public long[] AwardK => ConfigValue.Ints(Row, "_kAward");
    [ConfigField("_kMultiverseArray")] public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");
    [ConfigField("_kServerLv")] public long[] ServerLv => ConfigValue.Ints(Row, "_kServerLv");

    public static GuildTransportConfig? Get(GameData data, long id) { return data.Row(TableName, id) is { } row ? new GuildTransportConfig(row) : null; }
    public static IEnumerable<GuildTransportConfig> All(GameData data) { return data.Table(TableName).Values.Select(row => new GuildTransportConfig(row)); }
    /// <summary>
    /// Ten entries, one per property in declaration order, with both award keys listed under their
    /// own kinds.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]{
 new("_iAward", ConfigKind.Integral, false),
 new("_iBasicWeight", ConfigKind.Integral, false),
 new("_iDayMin", ConfigKind.Integral, false),
 new("_iID", ConfigKind.Integral, false),
 new("_iItem", ConfigKind.Integral, false),
 new("_iNum", ConfigKind.Integral, false),
 new("_iType", ConfigKind.Integral, false),
 new("_kAward", ConfigKind.Ints, false),
 new("_kMultiverseArray", ConfigKind.Ints, false),
 new("_kServerLv", ConfigKind.Ints, false)
});
}

[ConfigTable("GuildTransportTaskConfig")]
public readonly record struct GuildTransportTaskConfig(JsonElement Row)
{
    public const string TableName = "GuildTransportTaskConfig";
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iNum")] public long Num => ConfigValue.Integral(Row, "_iNum");
    /// <summary>
    /// Award here maps only to _kAward, so it has the shape of AwardK in GuildTransportConfig, not
    /// AwardI.
    /// </summary>
    [ConfigField("_kAward")] public long[] Award => ConfigValue.Ints(Row, "_kAward");

    public static GuildTransportTaskConfig? Get(GameData data, long id) { return data.Row(TableName, id) is { } row ? new GuildTransportTaskConfig(row) : null; }
    public static IEnumerable<GuildTransportTaskConfig> All(GameData data) { return data.Table(TableName).Values.Select(row => new GuildTransportTaskConfig(row)); }
    /// <summary>
    /// Three entries for Id, Num and Award, the last read as Ints.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]{
 new("_iID", ConfigKind.Integral, false),
 new("_iNum", ConfigKind.Integral, false),
 new("_kAward", ConfigKind.Ints, false)
});
}
