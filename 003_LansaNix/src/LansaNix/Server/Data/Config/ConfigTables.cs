/*
 * Wraps rows of six game configuration tables as typed, read-only views over a JsonElement. Each
 * struct keeps only the row, and every property goes back to ConfigValue with the raw JSON key on
 * each read, so nothing is cached. Get and All fetch rows from a GameData instance by table name
 * and wrap them. The static Info describes the same keys and their kinds for code that works on
 * tables without the typed wrappers. Each key string appears three times per field: in the
 * attribute, in the property body and in Info. All three must agree.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// The attribute argument, TableName and the first Info argument are the same string. Changing one
/// without the others would make lookups and field metadata refer to different tables.
/// </summary>
[ConfigTable("AchievementLevel")]
public readonly record struct AchievementLevel(JsonElement Row)
{
    public const string TableName = "AchievementLevel";

    /// <summary>
    /// Each accessor reads one JSON key through ConfigValue. The attribute string and the key
    /// passed to the reader are identical, so renaming a key means editing both places as well as
    /// Info.
    /// </summary>
    [ConfigField("_iAward")] public long Award => ConfigValue.Integral(Row, "_iAward");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iLevel")] public long Level => ConfigValue.Integral(Row, "_iLevel");
    [ConfigField("_iPoint")] public long Point => ConfigValue.Integral(Row, "_iPoint");
    /// <summary>
    /// Name is returned as a nullable raw JsonElement rather than converted. Callers get whatever
    /// JSON shape the row holds and must handle the null case themselves.
    /// </summary>
    [ConfigField("_iName")] public JsonElement? Name => ConfigValue.Raw(Row, "_iName");
    [ConfigField("_kIcon")] public string Icon => ConfigValue.Text(Row, "_kIcon");

    /// <summary>
    /// Returns null when GameData has no row for id. The `is { } row` pattern unwraps the lookup
    /// result, so only a row that is present gets wrapped.
    /// </summary>
    public static AchievementLevel? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new AchievementLevel(row) : null;

    /// <summary>
    /// Deferred: the Select runs again on each enumeration and wraps every row in the order the
    /// table's Values yields. It yields nothing for an empty table.
    /// </summary>
    public static IEnumerable<AchievementLevel> All(GameData data) => data.Table(TableName).Values.Select(row => new AchievementLevel(row));

    /// <summary>
    /// Info has one entry per property, with the same key and a kind that matches the reader the
    /// property calls (Integral, Raw or Text). A property added without an entry here is left out
    /// of this metadata.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("AchievementLevel", false, false,
    [
        new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPoint", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iName", ConfigKind.Raw, false),
        new ConfigFieldInfo("_kIcon", ConfigKind.Text, false),
    ]);
}

/// <summary>
/// Reads the same keys as AchievementLevel plus _iTypeID and _iLevelName, but from its own table.
/// The two structs are not interchangeable even where their keys overlap.
/// </summary>
[ConfigTable("AchievementType")]
public readonly record struct AchievementType(JsonElement Row)
{
    public const string TableName = "AchievementType";

    [ConfigField("_iAward")] public long Award => ConfigValue.Integral(Row, "_iAward");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iLevel")] public long Level => ConfigValue.Integral(Row, "_iLevel");
    [ConfigField("_iPoint")] public long Point => ConfigValue.Integral(Row, "_iPoint");
    [ConfigField("_iTypeID")] public long TypeId => ConfigValue.Integral(Row, "_iTypeID");
    [ConfigField("_iName")] public JsonElement? Name => ConfigValue.Raw(Row, "_iName");
    [ConfigField("_iLevelName")] public JsonElement? LevelName => ConfigValue.Raw(Row, "_iLevelName");
    [ConfigField("_kIcon")] public string Icon => ConfigValue.Text(Row, "_kIcon");

    public static AchievementType? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new AchievementType(row) : null;

    public static IEnumerable<AchievementType> All(GameData data) => data.Table(TableName).Values.Select(row => new AchievementType(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("AchievementType", false, false,
    [
        new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPoint", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTypeID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iName", ConfigKind.Raw, false),
        new ConfigFieldInfo("_iLevelName", ConfigKind.Raw, false),
        new ConfigFieldInfo("_kIcon", ConfigKind.Text, false),
    ]);
}

[ConfigTable("ActionConfig")]
public readonly record struct ActionConfig(JsonElement Row)
{
    public const string TableName = "ActionConfig";

    /// <summary>
    /// Only these two keys are read. Unlike the other tables here, there is no Id property, so a
    /// row is reached by id only through Get.
    /// </summary>
    [ConfigField("_iEXECHost")] public long EXECHost => ConfigValue.Integral(Row, "_iEXECHost");
    [ConfigField("_iFunctionName")] public string FunctionName => ConfigValue.Text(Row, "_iFunctionName");

    public static ActionConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new ActionConfig(row) : null;

    public static IEnumerable<ActionConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new ActionConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("ActionConfig", false, false,
    [
        new ConfigFieldInfo("_iEXECHost", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iFunctionName", ConfigKind.Text, false),
    ]);
}

[ConfigTable("ActivityConfig")]
public readonly record struct ActivityConfig(JsonElement Row)
{
    public const string TableName = "ActivityConfig";

    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    /// <summary>
    /// Both fields are read with ConfigValue.Ints, which matches the Ints kind in Info. Unlike Id,
    /// they come back as arrays rather than single values.
    /// </summary>
    [ConfigField("_kJoinEndTime")] public long[] JoinEndTime => ConfigValue.Ints(Row, "_kJoinEndTime");
    [ConfigField("_kJoinStartTime")] public long[] JoinStartTime => ConfigValue.Ints(Row, "_kJoinStartTime");

    public static ActivityConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new ActivityConfig(row) : null;

    public static IEnumerable<ActivityConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new ActivityConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("ActivityConfig", false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kJoinEndTime", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kJoinStartTime", ConfigKind.Ints, false),
    ]);
}

[ConfigTable("ActivityStageConfig")]
public readonly record struct ActivityStageConfig(JsonElement Row)
{
    public const string TableName = "ActivityStageConfig";

    [ConfigField("_iActivityID")] public long ActivityId => ConfigValue.Integral(Row, "_iActivityID");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    /// <summary>
    /// Value is read as a jagged array through IntRows, and its Info entry uses the IntRows kind to
    /// match. The same pair appears on AdventureCardConfig's Effect.
    /// </summary>
    [ConfigField("_kValue")] public long[][] Value => ConfigValue.IntRows(Row, "_kValue");

    public static ActivityStageConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new ActivityStageConfig(row) : null;

    public static IEnumerable<ActivityStageConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new ActivityStageConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("ActivityStageConfig", false, false,
    [
        new ConfigFieldInfo("_iActivityID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kValue", ConfigKind.IntRows, false),
    ]);
}

[ConfigTable("AdventureCardConfig")]
public readonly record struct AdventureCardConfig(JsonElement Row)
{
    public const string TableName = "AdventureCardConfig";

    [ConfigField("_iCardId")] public long CardId => ConfigValue.Integral(Row, "_iCardId");
    [ConfigField("_iPoolId")] public long PoolId => ConfigValue.Integral(Row, "_iPoolId");
    /// <summary>
    /// Weight and PoolId are only read here. This struct does no pooling or weighted selection
    /// itself.
    /// </summary>
    [ConfigField("_iWeight")] public long Weight => ConfigValue.Integral(Row, "_iWeight");
    [ConfigField("_kEffect")] public long[][] Effect => ConfigValue.IntRows(Row, "_kEffect");

    public static AdventureCardConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new AdventureCardConfig(row) : null;

    public static IEnumerable<AdventureCardConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new AdventureCardConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("AdventureCardConfig", false, false,
    [
        new ConfigFieldInfo("_iCardId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPoolId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iWeight", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kEffect", ConfigKind.IntRows, false),
    ]);
}
