/*
 * Typed read-only views over rows of four JSON config tables, each a record struct wrapping one
 * JsonElement row. Properties do not cache anything: each access calls a ConfigValue helper with
 * the row and the field's JSON key, so values come straight from the row. Get fetches one row by
 * id through GameData.Row, All wraps every row of the table, and Info describes the same fields as
 * metadata. The key in each ConfigField attribute, the key passed to the helper, and the matching
 * Info entry must agree, or the metadata would no longer describe what the properties read.
 */
namespace LansaNix.Server.Data.Config;
/// <summary>
/// The struct holds only the row, so creating one costs one JsonElement copy, and any field is read
/// only when its property is used.
/// </summary>
[ConfigTable(TableName)] public readonly record struct CardUpgradeConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "CardUpgradeConfig";
    /// <summary>
    /// Cost and Attr use IntRows and come back as jagged long arrays, one inner array per nested
    /// row in the JSON value, unlike the single Integral fields.
    /// </summary>
    [ConfigField("_iCost")] public long[][] Cost => ConfigValue.IntRows(Row, "_iCost");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iLevel")] public long Level => ConfigValue.Integral(Row, "_iLevel");
    [ConfigField("_iParts")] public long Parts => ConfigValue.Integral(Row, "_iParts");
    [ConfigField("_iPower")] public long Power => ConfigValue.Integral(Row, "_iPower");
    [ConfigField("_iQuality")] public long Quality => ConfigValue.Integral(Row, "_iQuality");
    [ConfigField("_iSeasonPower")] public long SeasonPower => ConfigValue.Integral(Row, "_iSeasonPower");
    [ConfigField("_iAttr")] public long[][] Attr => ConfigValue.IntRows(Row, "_iAttr");
    /// <summary>
    /// Returns null when GameData.Row yields null for this table and id; otherwise the found row is
    /// wrapped. The id given here is the lookup key GameData.Row takes, which this code does not
    /// tie to the _iID field.
    /// </summary>
    public static CardUpgradeConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new CardUpgradeConfig(row) : null;
    /// <summary>
    /// The Select is deferred, so rows are wrapped only as the caller enumerates, and each pass
    /// over the result wraps them again.
    /// </summary>
    public static IEnumerable<CardUpgradeConfig> All(GameData data) => data.Table(TableName).Values.Select(static row => new CardUpgradeConfig(row));
    /// <summary>
    /// The eight entries list the fields in the same order as the properties above, and each
    /// ConfigKind matches the helper its property calls, for example IntRows for _iCost and
    /// Integral for _iID.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [new ConfigFieldInfo("_iCost", ConfigKind.IntRows, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false), new ConfigFieldInfo("_iParts", ConfigKind.Integral, false), new ConfigFieldInfo("_iPower", ConfigKind.Integral, false), new ConfigFieldInfo("_iQuality", ConfigKind.Integral, false), new ConfigFieldInfo("_iSeasonPower", ConfigKind.Integral, false), new ConfigFieldInfo("_iAttr", ConfigKind.IntRows, false)]);
}
/// <summary>
/// This table has no id property, yet Get still finds rows by the id key that GameData.Row takes.
/// </summary>
[ConfigTable(TableName)] public readonly record struct CartRemouldTable(System.Text.Json.JsonElement Row)
{
    public const string TableName = "CartRemouldTable";
    [ConfigField("_iPendantId")] public long PendantId => ConfigValue.Integral(Row, "_iPendantId");
    [ConfigField("_iSubType")] public long SubType => ConfigValue.Integral(Row, "_iSubType");
    [ConfigField("_iTaskId")] public long TaskId => ConfigValue.Integral(Row, "_iTaskId");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    [ConfigField("_iUnlockBaseLv")] public long UnlockBaseLv => ConfigValue.Integral(Row, "_iUnlockBaseLv");
    /// <summary>
    /// BindBuff, Job and ProfessionId read flat long arrays through Ints, so one row can list
    /// several values for each.
    /// </summary>
    [ConfigField("_kBindBuff")] public long[] BindBuff => ConfigValue.Ints(Row, "_kBindBuff");
    [ConfigField("_kJob")] public long[] Job => ConfigValue.Ints(Row, "_kJob");
    [ConfigField("_kProfessionID")] public long[] ProfessionId => ConfigValue.Ints(Row, "_kProfessionID");
    /// <summary>
    /// The key prefix does not set the kind: this _k key is read with Integral as one long, and its
    /// Info entry records Integral as well.
    /// </summary>
    [ConfigField("_kUnlockSkillID")] public long UnlockSkillId => ConfigValue.Integral(Row, "_kUnlockSkillID");
    public static CartRemouldTable? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new CartRemouldTable(row) : null;
    public static IEnumerable<CartRemouldTable> All(GameData data) => data.Table(TableName).Values.Select(static row => new CartRemouldTable(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [new ConfigFieldInfo("_iPendantId", ConfigKind.Integral, false), new ConfigFieldInfo("_iSubType", ConfigKind.Integral, false), new ConfigFieldInfo("_iTaskId", ConfigKind.Integral, false), new ConfigFieldInfo("_iType", ConfigKind.Integral, false), new ConfigFieldInfo("_iUnlockBaseLv", ConfigKind.Integral, false), new ConfigFieldInfo("_kBindBuff", ConfigKind.Ints, false), new ConfigFieldInfo("_kJob", ConfigKind.Ints, false), new ConfigFieldInfo("_kProfessionID", ConfigKind.Ints, false), new ConfigFieldInfo("_kUnlockSkillID", ConfigKind.Integral, false)]);
}
/// <summary>
/// Two fields only; Content is kept as raw JSON, so its shape is left for the caller to interpret.
/// </summary>
[ConfigTable(TableName)] public readonly record struct ChatConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "ChatConfig";
    /// <summary>
    /// Raw gives back the JsonElement itself as a nullable value rather than a number or array, and
    /// Info lists it with ConfigKind.Raw.
    /// </summary>
    [ConfigField("_iContent")] public System.Text.Json.JsonElement? Content => ConfigValue.Raw(Row, "_iContent");
    [ConfigField("_iTime")] public long Time => ConfigValue.Integral(Row, "_iTime");
    public static ChatConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new ChatConfig(row) : null;
    public static IEnumerable<ChatConfig> All(GameData data) => data.Table(TableName).Values.Select(static row => new ChatConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [new ConfigFieldInfo("_iContent", ConfigKind.Raw, false), new ConfigFieldInfo("_iTime", ConfigKind.Integral, false)]);
}
/// <summary>
/// The widest table here, mixing four kinds: Integral longs, Ints arrays, Texts string arrays and
/// Raw JSON elements.
/// </summary>
[ConfigTable(TableName)] public readonly record struct DailyActivityConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "DailyActivityConfig";
    [ConfigField("_iCheckCondition")] public long CheckCondition => ConfigValue.Integral(Row, "_iCheckCondition");
    [ConfigField("_iCount")] public long Count => ConfigValue.Integral(Row, "_iCount");
    [ConfigField("_iFunction")] public long Function => ConfigValue.Integral(Row, "_iFunction");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iIsCustome")] public long IsCustome => ConfigValue.Integral(Row, "_iIsCustome");
    [ConfigField("_iRank")] public long Rank => ConfigValue.Integral(Row, "_iRank");
    [ConfigField("_iResetTimeType")] public long ResetTimeType => ConfigValue.Integral(Row, "_iResetTimeType");
    [ConfigField("_iTaskReceiveAction")] public System.Text.Json.JsonElement? TaskReceiveAction => ConfigValue.Raw(Row, "_iTaskReceiveAction");
    [ConfigField("_iTimeCtrlId")] public long TimeCtrlId => ConfigValue.Integral(Row, "_iTimeCtrlId");
    [ConfigField("_iTimeLimitId")] public long TimeLimitId => ConfigValue.Integral(Row, "_iTimeLimitId");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    /// <summary>
    /// The property name follows the key _iiLv as it stands.
    /// </summary>
    [ConfigField("_iiLv")] public long ILv => ConfigValue.Integral(Row, "_iiLv");
    [ConfigField("_kDay")] public long[] Day => ConfigValue.Ints(Row, "_kDay");
    [ConfigField("_kMultiverseArray")] public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");
    [ConfigField("_kTaskProgress")] public long[] TaskProgress => ConfigValue.Ints(Row, "_kTaskProgress");
    [ConfigField("_kTime")] public long[] Time => ConfigValue.Ints(Row, "_kTime");
    [ConfigField("_iName")] public System.Text.Json.JsonElement? Name => ConfigValue.Raw(Row, "_iName");
    /// <summary>
    /// Icon is the only field in this file read through Texts, giving a string array rather than
    /// numbers.
    /// </summary>
    [ConfigField("_kIcon")] public string[] Icon => ConfigValue.Texts(Row, "_kIcon");
    [ConfigField("_iTimeDescribe")] public System.Text.Json.JsonElement? TimeDescribe => ConfigValue.Raw(Row, "_iTimeDescribe");
    [ConfigField("_iIsHide")] public long IsHide => ConfigValue.Integral(Row, "_iIsHide");
    /// <summary>
    /// Same lookup pattern as the other tables: null when the row is not found, otherwise a wrapper
    /// over it.
    /// </summary>
    public static DailyActivityConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new DailyActivityConfig(row) : null;
    public static IEnumerable<DailyActivityConfig> All(GameData data) => data.Table(TableName).Values.Select(static row => new DailyActivityConfig(row));
    /// <summary>
    /// Twenty entries, one for each property above and in the same order; adding a property means
    /// adding an entry here with the same key and the kind of its helper.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [new ConfigFieldInfo("_iCheckCondition", ConfigKind.Integral, false), new ConfigFieldInfo("_iCount", ConfigKind.Integral, false), new ConfigFieldInfo("_iFunction", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iIsCustome", ConfigKind.Integral, false), new ConfigFieldInfo("_iRank", ConfigKind.Integral, false), new ConfigFieldInfo("_iResetTimeType", ConfigKind.Integral, false), new ConfigFieldInfo("_iTaskReceiveAction", ConfigKind.Raw, false), new ConfigFieldInfo("_iTimeCtrlId", ConfigKind.Integral, false), new ConfigFieldInfo("_iTimeLimitId", ConfigKind.Integral, false), new ConfigFieldInfo("_iType", ConfigKind.Integral, false), new ConfigFieldInfo("_iiLv", ConfigKind.Integral, false), new ConfigFieldInfo("_kDay", ConfigKind.Ints, false), new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Ints, false), new ConfigFieldInfo("_kTaskProgress", ConfigKind.Ints, false), new ConfigFieldInfo("_kTime", ConfigKind.Ints, false), new ConfigFieldInfo("_iName", ConfigKind.Raw, false), new ConfigFieldInfo("_kIcon", ConfigKind.Texts, false), new ConfigFieldInfo("_iTimeDescribe", ConfigKind.Raw, false), new ConfigFieldInfo("_iIsHide", ConfigKind.Integral, false)]);
}
