namespace LansaNix.Server.Data.Config;

using System.Text.Json;

[ConfigTable("RefiningEffectTable")]
public readonly record struct RefiningEffectTable(JsonElement Row)
{
    public const string TableName = "RefiningEffectTable";

    [ConfigField("_iEffectLev")]
    public long EffectLev => ConfigValue.Integral(Row, "_iEffectLev");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iPower")]
    public long Power => ConfigValue.Integral(Row, "_iPower");

    [ConfigField("_kEffect")]
    public long[][] Effect => ConfigValue.IntRows(Row, "_kEffect");

    public static RefiningEffectTable? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new RefiningEffectTable(row) : null;

    public static IEnumerable<RefiningEffectTable> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new RefiningEffectTable(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [new ConfigFieldInfo("_iEffectLev", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iPower", ConfigKind.Integral, false), new ConfigFieldInfo("_kEffect", ConfigKind.IntRows, false)]);
}

[ConfigTable("RefiningSeasonAttrConfig")]
public readonly record struct RefiningSeasonAttrConfig(JsonElement Row)
{
    public const string TableName = "RefiningSeasonAttrConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_kAttrs")]
    public long[][] Attrs => ConfigValue.IntRows(Row, "_kAttrs");

    public static RefiningSeasonAttrConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new RefiningSeasonAttrConfig(row) : null;

    public static IEnumerable<RefiningSeasonAttrConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new RefiningSeasonAttrConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_kAttrs", ConfigKind.IntRows, false)]);
}

[ConfigTable("RefiningSeasonTable")]
public readonly record struct RefiningSeasonTable(JsonElement Row)
{
    public const string TableName = "RefiningSeasonTable";

    [ConfigField("_iEquipType")]
    public long EquipType => ConfigValue.Integral(Row, "_iEquipType");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_kAttrsId")]
    public long[][] AttrsId => ConfigValue.IntRows(Row, "_kAttrsId");

    [ConfigField("_kDeplete")]
    public long[][] Deplete => ConfigValue.IntRows(Row, "_kDeplete");

    public static RefiningSeasonTable? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new RefiningSeasonTable(row) : null;

    public static IEnumerable<RefiningSeasonTable> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new RefiningSeasonTable(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [new ConfigFieldInfo("_iEquipType", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_kAttrsId", ConfigKind.IntRows, false), new ConfigFieldInfo("_kDeplete", ConfigKind.IntRows, false)]);
}

[ConfigTable("RefiningTable")]
public readonly record struct RefiningTable(JsonElement Row)
{
    public const string TableName = "RefiningTable";

    [ConfigField("_iEquipType")]
    public long EquipType => ConfigValue.Integral(Row, "_iEquipType");

    [ConfigField("_iRefiningInterval")]
    public long RefiningInterval => ConfigValue.Integral(Row, "_iRefiningInterval");

    public static RefiningTable? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new RefiningTable(row) : null;

    public static IEnumerable<RefiningTable> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new RefiningTable(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [new ConfigFieldInfo("_iEquipType", ConfigKind.Integral, false), new ConfigFieldInfo("_iRefiningInterval", ConfigKind.Integral, false)]);
}

[ConfigTable("RefreshInfo")]
public readonly record struct RefreshInfo(JsonElement Row)
{
    public const string TableName = "RefreshInfo";

    [ConfigField("_iMinExistUnitNum")]
    public long MinExistUnitNum => ConfigValue.Integral(Row, "_iMinExistUnitNum");

    [ConfigField("_iRefreshTime")]
    public long RefreshTime => ConfigValue.Integral(Row, "_iRefreshTime");

    [ConfigField("_iUnitNum")]
    public long UnitNum => ConfigValue.Integral(Row, "_iUnitNum");

    [ConfigField("_kUnitIDs")]
    public long[][] UnitIDs => ConfigValue.IntRows(Row, "_kUnitIDs");

    public static RefreshInfo? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new RefreshInfo(row) : null;

    public static IEnumerable<RefreshInfo> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new RefreshInfo(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [new ConfigFieldInfo("_iMinExistUnitNum", ConfigKind.Integral, false), new ConfigFieldInfo("_iRefreshTime", ConfigKind.Integral, false), new ConfigFieldInfo("_iUnitNum", ConfigKind.Integral, false), new ConfigFieldInfo("_kUnitIDs", ConfigKind.IntRows, false)]);
}

[ConfigTable("RestrictConfig")]
public readonly record struct RestrictConfig(JsonElement Row)
{
    public const string TableName = "RestrictConfig";

    [ConfigField("_iMaxRestrictNum")]
    public long MaxRestrictNum => ConfigValue.Integral(Row, "_iMaxRestrictNum");

    [ConfigField("_iRecoverType")]
    public long RecoverType => ConfigValue.Integral(Row, "_iRecoverType");

    [ConfigField("_iRestrictId")]
    public long RestrictId => ConfigValue.Integral(Row, "_iRestrictId");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    public static RestrictConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new RestrictConfig(row) : null;

    public static IEnumerable<RestrictConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new RestrictConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        [new ConfigFieldInfo("_iMaxRestrictNum", ConfigKind.Integral, false), new ConfigFieldInfo("_iRecoverType", ConfigKind.Integral, false), new ConfigFieldInfo("_iRestrictId", ConfigKind.Integral, false), new ConfigFieldInfo("_iType", ConfigKind.Integral, false)]);
}
