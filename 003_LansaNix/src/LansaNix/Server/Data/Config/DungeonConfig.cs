/*
 * Exposes one row of the DungeonConfig table as typed properties over its raw JSON element. Each
 * property reads its named field from Row through ConfigValue on every access, so nothing is
 * cached and the struct holds only the element. Get looks up a single row by id in GameData, and
 * All wraps every row of the table. Info repeats the same field names and kinds as a static
 * description of the table.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// The attribute and the ConfigTableInfo both take their name from TableName, so renaming the table
/// means changing only that constant.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct DungeonConfig(JsonElement Row)
{
    public const string TableName = "DungeonConfig";
    /// <summary>
    /// Each ConfigField name must equal the key passed to ConfigValue on the same line and the
    /// matching entry in Info. The three are written separately, so renaming a field means editing
    /// all of them.
    /// </summary>
    [ConfigField("_iDLoadLv")] public long DLoadLv => ConfigValue.Integral(Row, "_iDLoadLv");
    [ConfigField("_iDecayType")] public long DecayType => ConfigValue.Integral(Row, "_iDecayType");
    [ConfigField("_iDungeonConditionConfig")] public long DungeonConditionConfig => ConfigValue.Integral(Row, "_iDungeonConditionConfig");
    [ConfigField("_iDungeonType")] public long DungeonType => ConfigValue.Integral(Row, "_iDungeonType");
    [ConfigField("_iGamePlayType")] public long GamePlayType => ConfigValue.Integral(Row, "_iGamePlayType");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iLimitTime")] public long LimitTime => ConfigValue.Integral(Row, "_iLimitTime");
    [ConfigField("_iMapResourceID")] public long MapResourceId => ConfigValue.Integral(Row, "_iMapResourceID");
    /// <summary>
    /// Name is read with Ints and comes back as an array of integers, not text; its Info entry is
    /// Ints to match.
    /// </summary>
    [ConfigField("_iName")] public long[] Name => ConfigValue.Ints(Row, "_iName");
    [ConfigField("_iPerformanceForbidden")] public long PerformanceForbidden => ConfigValue.Integral(Row, "_iPerformanceForbidden");
    [ConfigField("_iPlaneMapID")] public long PlaneMapId => ConfigValue.Integral(Row, "_iPlaneMapID");
    [ConfigField("_iReviveTrigger")] public long ReviveTrigger => ConfigValue.Integral(Row, "_iReviveTrigger");
    [ConfigField("_iRoleCntLimit")] public long RoleCntLimit => ConfigValue.Integral(Row, "_iRoleCntLimit");
    [ConfigField("_iSameDupLoadingType")] public long SameDupLoadingType => ConfigValue.Integral(Row, "_iSameDupLoadingType");
    [ConfigField("_kAdventureGroupWhitelist")] public long[] AdventureGroupWhitelist => ConfigValue.Ints(Row, "_kAdventureGroupWhitelist");
    [ConfigField("_kGuildWhitelist")] public long[] GuildWhitelist => ConfigValue.Ints(Row, "_kGuildWhitelist");
    /// <summary>
    /// This is the only text field in the table; every other field is a single integer or an
    /// integer array.
    /// </summary>
    [ConfigField("_kResSceneEditorName")] public string ResSceneEditorName => ConfigValue.Text(Row, "_kResSceneEditorName");
    [ConfigField("_kSameDupLoadingTypeParam")] public long[] SameDupLoadingTypeParam => ConfigValue.Ints(Row, "_kSameDupLoadingTypeParam");
    /// <summary>
    /// The pattern match succeeds only when GameData returns a row for the id, so an unknown id
    /// gives null instead of a wrapper.
    /// </summary>
    public static DungeonConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new DungeonConfig(row) : null;
    /// <summary>
    /// The table is fetched at once, but Select is lazy, so each row is wrapped only as the caller
    /// enumerates it.
    /// </summary>
    public static IEnumerable<DungeonConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new DungeonConfig(row));
    /// <summary>
    /// Both flags are false here, while the grouped drop table sets the second one. The field list
    /// keeps the order of the properties above and marks none optional, matching the attributes,
    /// which carry no Optional setting.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iDLoadLv", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDecayType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDungeonConditionConfig", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDungeonType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iGamePlayType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLimitTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMapResourceID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iName", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iPerformanceForbidden", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPlaneMapID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iReviveTrigger", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRoleCntLimit", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSameDupLoadingType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kAdventureGroupWhitelist", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kGuildWhitelist", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kResSceneEditorName", ConfigKind.Text, false),
        new ConfigFieldInfo("_kSameDupLoadingTypeParam", ConfigKind.Ints, false)
    ]);
}
