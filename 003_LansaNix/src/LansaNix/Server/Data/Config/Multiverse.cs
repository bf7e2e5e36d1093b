/*
 * Maps six Multiverse config tables onto read-only structs, each holding one JSON row and exposing
 * its columns as long or long-array properties that are read through ConfigValue whenever they are
 * accessed. Every struct follows one pattern: a TableName constant that Get and All pass to
 * GameData, a Get that turns a missing row into null, an All that lazily wraps each row of the
 * table, and an Info descriptor that repeats the column names and kinds.
 */
using System.Linq;
using LansaNix.Server.Data.Config;

#nullable enable

namespace LansaNix.Server.Data.Config;

/// <summary>Config table <c>MultiverseConfig</c>.</summary>
[ConfigTable("MultiverseConfig")]
public readonly record struct MultiverseConfig(System.Text.Json.JsonElement Row)
{
    /// <summary>
    /// Get and All look rows up by this constant alone, while the attribute and Info repeat the
    /// same text as separate literals, so a rename has to touch all three.
    /// </summary>
    public const string TableName = "MultiverseConfig";

    /// <summary>
    /// Declared explicitly so the positional parameter becomes an init-only property; a with
    /// expression can swap the row, and the computed properties below then read from the new row.
    /// </summary>
    public System.Text.Json.JsonElement Row { get; init; } = Row;

    /// <summary>
    /// Read through ConfigValue.Ints on every access, so a caller that loops over it should store
    /// the result once.
    /// </summary>
    [ConfigField("_iDanSystem")]
    public long[] DanSystem => ConfigValue.Ints(Row, "_iDanSystem");
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Looks up by the key GameData uses for the table, and the pattern match yields null when no
    /// row exists; nothing here compares the row's own _iID with id.
    /// </summary>
    public static MultiverseConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new MultiverseConfig(row) : null;
    /// <summary>
    /// Select is deferred, so rows are wrapped only as the caller enumerates, and each new pass
    /// enumerates the table's Values again.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<MultiverseConfig> All(GameData data)
        => data.Table(TableName).Values.Select(static row => new MultiverseConfig(row));

    /// <summary>
    /// Lists the columns in the same order and with the same ConfigKind as the ConfigField
    /// properties, so a column added above needs a matching entry here.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        "MultiverseConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iDanSystem", ConfigKind.Ints, false),
            new("_iID", ConfigKind.Integral, false),
        });
}

/// <summary>Config table <c>MultiverseDan</c>.</summary>
[ConfigTable("MultiverseDan")]
public readonly record struct MultiverseDan(System.Text.Json.JsonElement Row)
{
    public const string TableName = "MultiverseDan";

    public System.Text.Json.JsonElement Row { get; init; } = Row;

    [ConfigField("_iDanLevel")]
    public long DanLevel => ConfigValue.Integral(Row, "_iDanLevel");
    [ConfigField("_iExpLimit")]
    public long ExpLimit => ConfigValue.Integral(Row, "_iExpLimit");
    [ConfigField("_iFunctionID")]
    public long FunctionId => ConfigValue.Integral(Row, "_iFunctionID");
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iNormalRewardGroup")]
    public long NormalRewardGroup => ConfigValue.Integral(Row, "_iNormalRewardGroup");

    /// <summary>
    /// Works like the other Get methods: it returns null for an unknown id, and otherwise a struct
    /// over the stored row.
    /// </summary>
    public static MultiverseDan? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new MultiverseDan(row) : null;
    public static System.Collections.Generic.IEnumerable<MultiverseDan> All(GameData data)
        => data.Table(TableName).Values.Select(static row => new MultiverseDan(row));

    /// <summary>
    /// Five Integral entries, one for each property above, in the same order.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        "MultiverseDan",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iDanLevel", ConfigKind.Integral, false),
            new("_iExpLimit", ConfigKind.Integral, false),
            new("_iFunctionID", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_iNormalRewardGroup", ConfigKind.Integral, false),
        });
}

/// <summary>Config table <c>MultiverseGroupConfig</c>.</summary>
[ConfigTable("MultiverseGroupConfig")]
public readonly record struct MultiverseGroupConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "MultiverseGroupConfig";

    public System.Text.Json.JsonElement Row { get; init; } = Row;

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");
    /// <summary>
    /// Column names keep their row spelling, such as _iValue_101 and _itype, while the properties
    /// are named Value101 and Type; each lookup goes by the string in the call, not by the property
    /// name.
    /// </summary>
    [ConfigField("_iValue_101")]
    public long Value101 => ConfigValue.Integral(Row, "_iValue_101");
    [ConfigField("_iValue_default")]
    public long ValueDefault => ConfigValue.Integral(Row, "_iValue_default");
    [ConfigField("_itype")]
    public long Type => ConfigValue.Integral(Row, "_itype");

    public static MultiverseGroupConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new MultiverseGroupConfig(row) : null;
    public static System.Collections.Generic.IEnumerable<MultiverseGroupConfig> All(GameData data)
        => data.Table(TableName).Values.Select(static row => new MultiverseGroupConfig(row));

    /// <summary>
    /// Four Integral entries match the four properties, with the lowercase _itype kept exactly as
    /// it is spelled in the row.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        "MultiverseGroupConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iID", ConfigKind.Integral, false),
            new("_iValue_101", ConfigKind.Integral, false),
            new("_iValue_default", ConfigKind.Integral, false),
            new("_itype", ConfigKind.Integral, false),
        });
}

/// <summary>Config table <c>MultiverseMainStage</c>.</summary>
[ConfigTable("MultiverseMainStage")]
public readonly record struct MultiverseMainStage(System.Text.Json.JsonElement Row)
{
    public const string TableName = "MultiverseMainStage";

    public System.Text.Json.JsonElement Row { get; init; } = Row;

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iMainStageLength")]
    public long MainStageLength => ConfigValue.Integral(Row, "_iMainStageLength");
    [ConfigField("_iSeasonNum")]
    public long SeasonNum => ConfigValue.Integral(Row, "_iSeasonNum");
    /// <summary>
    /// Returned as the raw long from the row, with no conversion to a date or time type.
    /// </summary>
    [ConfigField("_iStartTime")]
    public long StartTime => ConfigValue.Integral(Row, "_iStartTime");

    public static MultiverseMainStage? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new MultiverseMainStage(row) : null;
    public static System.Collections.Generic.IEnumerable<MultiverseMainStage> All(GameData data)
        => data.Table(TableName).Values.Select(static row => new MultiverseMainStage(row));

    public static ConfigTableInfo Info { get; } = new(
        "MultiverseMainStage",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iID", ConfigKind.Integral, false),
            new("_iMainStageLength", ConfigKind.Integral, false),
            new("_iSeasonNum", ConfigKind.Integral, false),
            new("_iStartTime", ConfigKind.Integral, false),
        });
}

/// <summary>Config table <c>MultiverseSettlementTask</c>.</summary>
[ConfigTable("MultiverseSettlementTask")]
public readonly record struct MultiverseSettlementTask(System.Text.Json.JsonElement Row)
{
    public const string TableName = "MultiverseSettlementTask";

    public System.Text.Json.JsonElement Row { get; init; } = Row;

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iTaskID")]
    public long TaskId => ConfigValue.Integral(Row, "_iTaskID");
    /// <summary>
    /// Stored under a _k column but read with ConfigValue.Ints as one flat long array, unlike the
    /// IntRows read that returns long[][] for Award.
    /// </summary>
    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    /// <summary>
    /// Yields null for an id with no row, so code that looks up a settlement task must handle its
    /// absence.
    /// </summary>
    public static MultiverseSettlementTask? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new MultiverseSettlementTask(row) : null;
    public static System.Collections.Generic.IEnumerable<MultiverseSettlementTask> All(GameData data)
        => data.Table(TableName).Values.Select(static row => new MultiverseSettlementTask(row));

    /// <summary>
    /// Mirrors the three properties, declaring _kMultiverseArray as ConfigKind.Ints to agree with
    /// its getter.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        "MultiverseSettlementTask",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iID", ConfigKind.Integral, false),
            new("_iTaskID", ConfigKind.Integral, false),
            new("_kMultiverseArray", ConfigKind.Ints, false),
        });
}
