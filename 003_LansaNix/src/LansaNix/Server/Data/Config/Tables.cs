/*
 * Wraps rows of five game configuration tables as typed views over JSON: strengthening, tasks,
 * team targets, and the Ten gameplay bonds and boss tables. Each record struct holds one
 * JsonElement row. Its columns are expression-bodied properties that read the row through
 * ConfigValue on every access, so nothing is cached in the struct. The static Get and All methods
 * pull rows from a GameData instance by the struct's TableName. The static Info describes the same
 * columns as data, giving each JSON key, its ConfigKind and whether it is optional.
 */
namespace LansaNix.Server.Data.Config;

/// <summary>StrengthenTable: 装备强化配置。</summary>
[ConfigTable("StrengthenTable")] public readonly record struct StrengthenTable(System.Text.Json.JsonElement Row)
{
    /// <summary>
    /// Used by Get, All and Info, and equal to the string in the ConfigTable attribute above;
    /// changing one without the other would leave them naming different tables.
    /// </summary>
    public const string TableName = "StrengthenTable";

    /// <summary>
    /// Column list kept by hand next to the properties. Each entry repeats a property's JSON key, a
    /// kind that matches the ConfigValue reader the property calls (Integral gives long), and the
    /// same optional flag as its ConfigField attribute. A new column therefore needs both an entry
    /// here and a property below. The two leading false arguments are the same in every table in
    /// this file.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iEquipType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iStrengthenInterval", ConfigKind.Integral, false),
    ]);

    /// <summary>
    /// The property name drops the _i prefix, but the lookup always goes by the literal key string,
    /// so a renamed JSON column needs only that string changed.
    /// </summary>
    [ConfigField("_iEquipType")] public long EquipType => ConfigValue.Integral(Row, "_iEquipType");

    [ConfigField("_iStrengthenInterval")] public long StrengthenInterval => ConfigValue.Integral(Row, "_iStrengthenInterval");

    /// <summary>
    /// The is { } pattern turns a missing row into null rather than a wrapped default; for example,
    /// Get(data, 5) with no row 5 in this table returns null.
    /// </summary>
    public static StrengthenTable? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new StrengthenTable(row) : null;

    /// <summary>
    /// data.Table and its Values are fetched when All is called, but Select is deferred, so each
    /// row is wrapped only as the result is enumerated, in the order Values yields them.
    /// </summary>
    public static IEnumerable<StrengthenTable> All(GameData data) => data.Table(TableName).Values.Select(row => new StrengthenTable(row));
}

/// <summary>TaskConfig: 任务配置。</summary>
[ConfigTable("TaskConfig")] public readonly record struct TaskConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "TaskConfig";

    /// <summary>
    /// Entries follow ordinal order of the JSON keys, the same order as the properties below; only
    /// _kMultiverseArray is marked optional.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCondition", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDungeonID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iIfGiveUp", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iIfReset", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iName", ConfigKind.Raw, false),
        new ConfigFieldInfo("_iStrongerRank", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTaskID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTaskSonType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTaskType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kAcceptAction", ConfigKind.Raw, false),
        new ConfigFieldInfo("_kAcceptTask", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kDeliverTask", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kEXECAction", ConfigKind.Raw, false),
        new ConfigFieldInfo("_kEXP", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Ints, true),
        new ConfigFieldInfo("_kPreTask", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kProgressTarget", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_kTrack", ConfigKind.Raw, false),
    ]);

    [ConfigField("_iAward")] public long Award => ConfigValue.Integral(Row, "_iAward");

    [ConfigField("_iCondition")] public long Condition => ConfigValue.Integral(Row, "_iCondition");

    [ConfigField("_iDungeonID")] public long DungeonId => ConfigValue.Integral(Row, "_iDungeonID");

    [ConfigField("_iIfGiveUp")] public long IfGiveUp => ConfigValue.Integral(Row, "_iIfGiveUp");

    [ConfigField("_iIfReset")] public long IfReset => ConfigValue.Integral(Row, "_iIfReset");

    /// <summary>
    /// Raw columns come back as a nullable JsonElement left unparsed, so callers read its structure
    /// themselves.
    /// </summary>
    [ConfigField("_iName")] public System.Text.Json.JsonElement? Name => ConfigValue.Raw(Row, "_iName");

    [ConfigField("_iStrongerRank")] public long StrongerRank => ConfigValue.Integral(Row, "_iStrongerRank");

    [ConfigField("_iTaskID")] public long TaskId => ConfigValue.Integral(Row, "_iTaskID");

    [ConfigField("_iTaskSonType")] public long TaskSonType => ConfigValue.Integral(Row, "_iTaskSonType");

    [ConfigField("_iTaskType")] public long TaskType => ConfigValue.Integral(Row, "_iTaskType");

    [ConfigField("_kAcceptAction")] public System.Text.Json.JsonElement? AcceptAction => ConfigValue.Raw(Row, "_kAcceptAction");

    [ConfigField("_kAcceptTask")] public long[] AcceptTask => ConfigValue.Ints(Row, "_kAcceptTask");

    [ConfigField("_kDeliverTask")] public long[] DeliverTask => ConfigValue.Ints(Row, "_kDeliverTask");

    [ConfigField("_kEXECAction")] public System.Text.Json.JsonElement? EXECAction => ConfigValue.Raw(Row, "_kEXECAction");

    [ConfigField("_kEXP")] public long[] Exp => ConfigValue.Ints(Row, "_kEXP");

    /// <summary>
    /// Optional = true here pairs with the true flag on this key's Info entry; the two must be
    /// changed together.
    /// </summary>
    [ConfigField("_kMultiverseArray", Optional = true)] public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    [ConfigField("_kPreTask")] public long[] PreTask => ConfigValue.Ints(Row, "_kPreTask");

    /// <summary>
    /// IntRows yields a jagged long[][] rather than the flat long[] that the Ints columns return.
    /// </summary>
    [ConfigField("_kProgressTarget")] public long[][] ProgressTarget => ConfigValue.IntRows(Row, "_kProgressTarget");

    [ConfigField("_kTrack")] public System.Text.Json.JsonElement? Track => ConfigValue.Raw(Row, "_kTrack");

    /// <summary>
    /// Same lookup as every other Get here, differing only in table name and wrapper type; returns
    /// null when no row has this id.
    /// </summary>
    public static TaskConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new TaskConfig(row) : null;

    public static IEnumerable<TaskConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new TaskConfig(row));
}

/// <summary>TeamTargetConfig: 團队目标配置。</summary>
[ConfigTable("TeamTargetConfig")] public readonly record struct TeamTargetConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "TeamTargetConfig";

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iIsRaidTarget", ConfigKind.Integral, false),
    ]);

    /// <summary>
    /// Kept as a long like the other Integral columns rather than a bool, so callers compare the
    /// number themselves.
    /// </summary>
    [ConfigField("_iIsRaidTarget")] public long IsRaidTarget => ConfigValue.Integral(Row, "_iIsRaidTarget");

    public static TeamTargetConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new TeamTargetConfig(row) : null;

    public static IEnumerable<TeamTargetConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new TeamTargetConfig(row));
}

/// <summary>TenGameplayBondsConfig: Ten玩法羁绊配置。</summary>
[ConfigTable("TenGameplayBondsConfig")] public readonly record struct TenGameplayBondsConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "TenGameplayBondsConfig";

    /// <summary>
    /// _kUnlock is read as a single Integral while _kBuff, with the same prefix, is read as Ints;
    /// the kind in each entry decides the reader, not the key's prefix.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_kBuff", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kUnlock", ConfigKind.Integral, false),
    ]);

    [ConfigField("_kBuff")] public long[] Buff => ConfigValue.Ints(Row, "_kBuff");

    [ConfigField("_kUnlock")] public long Unlock => ConfigValue.Integral(Row, "_kUnlock");

    public static TenGameplayBondsConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new TenGameplayBondsConfig(row) : null;

    public static IEnumerable<TenGameplayBondsConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new TenGameplayBondsConfig(row));
}

/// <summary>TenGameplayBossConfig: Ten玩法Boss配置。</summary>
[ConfigTable("TenGameplayBossConfig")] public readonly record struct TenGameplayBossConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "TenGameplayBossConfig";

    /// <summary>
    /// Only _iPartAward is optional in this table; its true flag pairs with Optional = true on the
    /// PartAward property.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iBlessingBuffUnlockType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBoss", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDungeon", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iOriginalReviveNum", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPartAward", ConfigKind.Integral, true),
        new ConfigFieldInfo("_iPersonAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kBlessingBuffUnlock", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kBlessingID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kBondsID", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kFinalTrialID", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kUnlock", ConfigKind.Integral, false),
    ]);

    [ConfigField("_iBlessingBuffUnlockType")] public long BlessingBuffUnlockType => ConfigValue.Integral(Row, "_iBlessingBuffUnlockType");

    [ConfigField("_iBoss")] public long Boss => ConfigValue.Integral(Row, "_iBoss");

    [ConfigField("_iDungeon")] public long Dungeon => ConfigValue.Integral(Row, "_iDungeon");

    [ConfigField("_iOriginalReviveNum")] public long OriginalReviveNum => ConfigValue.Integral(Row, "_iOriginalReviveNum");

    [ConfigField("_iPartAward", Optional = true)] public long PartAward => ConfigValue.Integral(Row, "_iPartAward");

    [ConfigField("_iPersonAward")] public long PersonAward => ConfigValue.Integral(Row, "_iPersonAward");

    [ConfigField("_kBlessingBuffUnlock")] public long BlessingBuffUnlock => ConfigValue.Integral(Row, "_kBlessingBuffUnlock");

    [ConfigField("_kBlessingID")] public long BlessingId => ConfigValue.Integral(Row, "_kBlessingID");

    [ConfigField("_kBondsID")] public long[] BondsId => ConfigValue.Ints(Row, "_kBondsID");

    [ConfigField("_kFinalTrialID")] public long[] FinalTrialId => ConfigValue.Ints(Row, "_kFinalTrialID");

    [ConfigField("_kUnlock")] public long Unlock => ConfigValue.Integral(Row, "_kUnlock");

    public static TenGameplayBossConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new TenGameplayBossConfig(row) : null;

    /// <summary>
    /// Wrapping is deferred until enumeration, as in the other tables' All, so each boss row
    /// becomes a view only when it is reached.
    /// </summary>
    public static IEnumerable<TenGameplayBossConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new TenGameplayBossConfig(row));
}
