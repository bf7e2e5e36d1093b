/*
 * Wraps rows of five game configuration tables as typed, read-only views over JSON. Each record
 * struct holds one row as a JsonElement, and every property reads its key from that row through a
 * ConfigValue helper each time it is accessed; nothing is cached. The static Get and All methods
 * fetch rows from GameData by the shared TableName. The static Info describes the same fields a
 * second time, so the ConfigField attributes, the helper each property calls and the Info entries
 * must stay in step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;
/// <summary>
/// The name in ConfigTable, TableName and the first argument of Info are three copies of the same
/// string, and all three must change together if the table is renamed.
/// </summary>
[ConfigTable("MapConfig")]
public readonly record struct MapConfig(JsonElement Row) : IConfigRow
{
    /// <summary>
    /// Get and All look rows up under this name, so a mismatch with the data's table name makes Get
    /// return null for every id and All yield no rows.
    /// </summary>
    public const string TableName = "MapConfig";

    /// <summary>
    /// The attribute's key and the string passed to ConfigValue are typed separately, so both must
    /// be edited together to keep the attribute metadata true.
    /// </summary>
    [ConfigField("_iAllowCreateLine")]
    public long AllowCreateLine => ConfigValue.Integral(Row, "_iAllowCreateLine");

    [ConfigField("_iFly")]
    public long Fly => ConfigValue.Integral(Row, "_iFly");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iLimitType")]
    public long LimitType => ConfigValue.Integral(Row, "_iLimitType");

    [ConfigField("_iMapResourceID")]
    public long MapResourceId => ConfigValue.Integral(Row, "_iMapResourceID");

    /// <summary>
    /// Read with the Ints helper, so it comes back as a long array even though the key has the _i
    /// prefix, matching the Ints kind listed for it in Info.
    /// </summary>
    [ConfigField("_iName")]
    public long[] Name => ConfigValue.Ints(Row, "_iName");

    [ConfigField("_iPerformanceForbidden")]
    public long PerformanceForbidden => ConfigValue.Integral(Row, "_iPerformanceForbidden");

    [ConfigField("_iRoleAlert")]
    public long RoleAlert => ConfigValue.Integral(Row, "_iRoleAlert");

    [ConfigField("_iRoleCntLimit")]
    public long RoleCntLimit => ConfigValue.Integral(Row, "_iRoleCntLimit");

    [ConfigField("_iSceneType")]
    public long SceneType => ConfigValue.Integral(Row, "_iSceneType");

    [ConfigField("_kAdventureGroupWhitelist")]
    public long[] AdventureGroupWhitelist => ConfigValue.Ints(Row, "_kAdventureGroupWhitelist");

    [ConfigField("_kBgImage")]
    public string[] BgImage => ConfigValue.Texts(Row, "_kBgImage");

    [ConfigField("_kGuildWhitelist")]
    public long[] GuildWhitelist => ConfigValue.Ints(Row, "_kGuildWhitelist");

    /// <summary>
    /// Uses the Raw helper and returns a nullable JsonElement, so callers get this cell unparsed
    /// and must interpret its shape themselves.
    /// </summary>
    [ConfigField("_kItemRevive")]
    public JsonElement? ItemRevive => ConfigValue.Raw(Row, "_kItemRevive");

    [ConfigField("_kLimitItem")]
    public string LimitItem => ConfigValue.Text(Row, "_kLimitItem");

    /// <summary>
    /// Read with IntRows as an array of long arrays, one inner array per row of the cell, which
    /// matches the IntRows kind given for _kPVPMod in Info.
    /// </summary>
    [ConfigField("_kPVPMod")]
    public long[][] PVPMod => ConfigValue.IntRows(Row, "_kPVPMod");

    [ConfigField("_kResSceneEditorName")]
    public string ResSceneEditorName => ConfigValue.Text(Row, "_kResSceneEditorName");

    [ConfigField("_kRiderForbidden")]
    public long[] RiderForbidden => ConfigValue.Ints(Row, "_kRiderForbidden");

    [ConfigField("_iCaveBelongsTo")]
    public long CaveBelongsTo => ConfigValue.Integral(Row, "_iCaveBelongsTo");

    [ConfigField("_kCaveEntrance")]
    public long[] CaveEntrance => ConfigValue.Ints(Row, "_kCaveEntrance");

    /// <summary>
    /// Uses the { } pattern to test the lookup for null, so an id that has no row gives null rather
    /// than a struct wrapping an empty element.
    /// </summary>
    public static MapConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new MapConfig(row) : null;

    /// <summary>
    /// Select is deferred, so rows are wrapped only as the caller enumerates, and every pass over
    /// the result walks the table's Values again. The order is whatever order Values gives.
    /// </summary>
    public static IEnumerable<MapConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new MapConfig(row));

    /// <summary>
    /// Each entry pairs a key with its ConfigKind and an optional flag. The kind has to match the
    /// ConfigValue helper the property calls, for example Integral for AllowCreateLine and IntRows
    /// for PVPMod. The entries are listed in the same order as the properties.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        "MapConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iAllowCreateLine", ConfigKind.Integral, false),
            new("_iFly", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_iLimitType", ConfigKind.Integral, false),
            new("_iMapResourceID", ConfigKind.Integral, false),
            new("_iName", ConfigKind.Ints, false),
            new("_iPerformanceForbidden", ConfigKind.Integral, false),
            new("_iRoleAlert", ConfigKind.Integral, false),
            new("_iRoleCntLimit", ConfigKind.Integral, false),
            new("_iSceneType", ConfigKind.Integral, false),
            new("_kAdventureGroupWhitelist", ConfigKind.Ints, false),
            new("_kBgImage", ConfigKind.Texts, false),
            new("_kGuildWhitelist", ConfigKind.Ints, false),
            new("_kItemRevive", ConfigKind.Raw, false),
            new("_kLimitItem", ConfigKind.Text, false),
            new("_kPVPMod", ConfigKind.IntRows, false),
            new("_kResSceneEditorName", ConfigKind.Text, false),
            new("_kRiderForbidden", ConfigKind.Ints, false),
            new("_iCaveBelongsTo", ConfigKind.Integral, false),
            new("_kCaveEntrance", ConfigKind.Ints, false),
        });
}

/// <summary>
/// Has no Id property, yet Get still finds its rows by a numeric id through data.Row, the same way
/// the other tables do.
/// </summary>
[ConfigTable("MapResource")]
public readonly record struct MapResource(JsonElement Row) : IConfigRow
{
    public const string TableName = "MapResource";

    [ConfigField("_kNavDataName")]
    public string NavDataName => ConfigValue.Text(Row, "_kNavDataName");

    [ConfigField("_kResource")]
    public string Resource => ConfigValue.Text(Row, "_kResource");

    /// <summary>
    /// Returns null when the table has no row for the id, because the pattern match fails on a
    /// missing row.
    /// </summary>
    public static MapResource? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new MapResource(row) : null;

    public static IEnumerable<MapResource> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new MapResource(row));

    public static ConfigTableInfo Info { get; } = new(
        "MapResource",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_kNavDataName", ConfigKind.Text, false),
            new("_kResource", ConfigKind.Text, false),
        });
}

/// <summary>
/// Only two integral keys are exposed, and both are read from the row each time the property is
/// accessed.
/// </summary>
[ConfigTable("MatchConfig")]
public readonly record struct MatchConfig(JsonElement Row) : IConfigRow
{
    public const string TableName = "MatchConfig";

    [ConfigField("_iMatchType")]
    public long MatchType => ConfigValue.Integral(Row, "_iMatchType");

    [ConfigField("_iStartQuantity")]
    public long StartQuantity => ConfigValue.Integral(Row, "_iStartQuantity");

    public static MatchConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new MatchConfig(row) : null;

    public static IEnumerable<MatchConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new MatchConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        "MatchConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iMatchType", ConfigKind.Integral, false),
            new("_iStartQuantity", ConfigKind.Integral, false),
        });
}

[ConfigTable("MonthCardConfig")]
public readonly record struct MonthCardConfig(JsonElement Row) : IConfigRow
{
    public const string TableName = "MonthCardConfig";

    [ConfigField("_iBuyAward")]
    public long BuyAward => ConfigValue.Integral(Row, "_iBuyAward");

    [ConfigField("_iDailyAward")]
    public long DailyAward => ConfigValue.Integral(Row, "_iDailyAward");

    [ConfigField("_iDay")]
    public long Day => ConfigValue.Integral(Row, "_iDay");

    [ConfigField("_iDayLimit")]
    public long DayLimit => ConfigValue.Integral(Row, "_iDayLimit");

    /// <summary>
    /// The key here is spelled _iId, not _iID as in MapConfig and MountsConfig, so it must not be
    /// copied between these types without checking it against the data.
    /// </summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iItem")]
    public long Item => ConfigValue.Integral(Row, "_iItem");

    [ConfigField("_iProduct")]
    public long Product => ConfigValue.Integral(Row, "_iProduct");

    public static MonthCardConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new MonthCardConfig(row) : null;

    public static IEnumerable<MonthCardConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new MonthCardConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        "MonthCardConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iBuyAward", ConfigKind.Integral, false),
            new("_iDailyAward", ConfigKind.Integral, false),
            new("_iDay", ConfigKind.Integral, false),
            new("_iDayLimit", ConfigKind.Integral, false),
            new("_iId", ConfigKind.Integral, false),
            new("_iItem", ConfigKind.Integral, false),
            new("_iProduct", ConfigKind.Integral, false),
        });
}

[ConfigTable("MountsConfig")]
public readonly record struct MountsConfig(JsonElement Row) : IConfigRow
{
    public const string TableName = "MountsConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    [ConfigField("_kAttr")]
    public long[][] Attr => ConfigValue.IntRows(Row, "_kAttr");

    [ConfigField("_kBindBuff")]
    public long[] BindBuff => ConfigValue.Ints(Row, "_kBindBuff");

    /// <summary>
    /// The only field in the document marked Optional; its Info entry carries true as the third
    /// argument to match.
    /// </summary>
    [ConfigField("_kFlySwitchSkills", Optional = true)]
    public long[] FlySwitchSkills => ConfigValue.Ints(Row, "_kFlySwitchSkills");

    [ConfigField("_kJob")]
    public long[] Job => ConfigValue.Ints(Row, "_kJob");

    [ConfigField("_iName")]
    public long[] Name => ConfigValue.Ints(Row, "_iName");

    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    [ConfigField("_iSort")]
    public long Sort => ConfigValue.Integral(Row, "_iSort");

    public static MountsConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new MountsConfig(row) : null;

    public static IEnumerable<MountsConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new MountsConfig(row));

    /// <summary>
    /// The true on _kFlySwitchSkills mirrors Optional = true on its attribute, and every other
    /// field here is false. Changing one side without the other makes the two descriptions of the
    /// field disagree.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        "MountsConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iID", ConfigKind.Integral, false),
            new("_iType", ConfigKind.Integral, false),
            new("_kAttr", ConfigKind.IntRows, false),
            new("_kBindBuff", ConfigKind.Ints, false),
            new("_kFlySwitchSkills", ConfigKind.Ints, true),
            new("_kJob", ConfigKind.Ints, false),
            new("_iName", ConfigKind.Ints, false),
            new("_iQuality", ConfigKind.Integral, false),
            new("_iSort", ConfigKind.Integral, false),
        });
}
