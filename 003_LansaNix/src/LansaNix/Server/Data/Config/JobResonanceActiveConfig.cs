using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One row of the JobResonanceActiveConfig table.</summary>
[ConfigTable(TableName)]
public readonly record struct JobResonanceActiveConfig(JsonElement Row)
{
    /// <summary>
    /// Changing this string moves Get, All and the Info name together, since all three use the
    /// constant.
    /// </summary>
    public const string TableName = "JobResonanceActiveConfig";

    /// <summary>
    /// The key column here is spelled _iId, not _iID as in some other tables. Keep the exact
    /// casing, because the string is the JSON property name.
    /// </summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iJob")]
    public long Job => ConfigValue.Integral(Row, "_iJob");

    [ConfigField("_iJobResonanceId")]
    public long JobResonanceId => ConfigValue.Integral(Row, "_iJobResonanceId");

    /// <summary>
    /// This may be null, so check it before iterating.
    /// </summary>
    [ConfigField("_iJobResonanceSkills")]
    public long[]? JobResonanceSkills => ConfigValue.Ints(Row, "_iJobResonanceSkills");

    /// <summary>Look up a row by its gameplay key; null when no row has that key.</summary>
    public static JobResonanceActiveConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new JobResonanceActiveConfig(row) : null;

    /// <summary>Enumerate every row in file/definition order.</summary>
    public static IEnumerable<JobResonanceActiveConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new JobResonanceActiveConfig(row));

    /// <summary>Metadata describing this table (name, singleton flag, fields).</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iId", ConfigKind.Integral, Optional: false),
            new("_iJob", ConfigKind.Integral, Optional: false),
            new("_iJobResonanceId", ConfigKind.Integral, Optional: false),
            new("_iJobResonanceSkills", ConfigKind.Ints, Optional: false),
        ]);
}
