using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One row of the JobResonanceConfig table.</summary>
[ConfigTable(TableName)]
public readonly record struct JobResonanceConfig(JsonElement Row)
{
    /// <summary>
    /// Get, All, Info and the attribute all key off this name, so it must match the table name the
    /// data is stored under.
    /// </summary>
    public const string TableName = "JobResonanceConfig";

    /// <summary>
    /// The key spelling _iId differs from tables that use _iID. The field string is matched
    /// exactly.
    /// </summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iJobResonanceId")]
    public long JobResonanceId => ConfigValue.Integral(Row, "_iJobResonanceId");

    [ConfigField("_iPower")]
    public long Power => ConfigValue.Integral(Row, "_iPower");

    /// <summary>
    /// This is a jagged array and may be null. Inner rows need not share a length, so index each
    /// row against its own length.
    /// </summary>
    [ConfigField("_kAttribute")]
    public long[][]? Attribute => ConfigValue.IntRows(Row, "_kAttribute");

    /// <summary>Look up a row by its gameplay key; null when no row has that key.</summary>
    public static JobResonanceConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new JobResonanceConfig(row) : null;

    /// <summary>Enumerate every row in file/definition order.</summary>
    public static IEnumerable<JobResonanceConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new JobResonanceConfig(row));

    /// <summary>Metadata describing this table (name, singleton flag, fields).</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iId", ConfigKind.Integral, Optional: false),
            new("_iJobResonanceId", ConfigKind.Integral, Optional: false),
            new("_iPower", ConfigKind.Integral, Optional: false),
            new("_kAttribute", ConfigKind.IntRows, Optional: false),
        ]);
}
