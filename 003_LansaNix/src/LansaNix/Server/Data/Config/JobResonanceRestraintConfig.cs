using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One row of the JobResonanceRestraintConfig table.</summary>
[ConfigTable(TableName)]
public readonly record struct JobResonanceRestraintConfig(JsonElement Row)
{
    /// <summary>
    /// Every lookup goes through this name. A mismatch makes Get return null rather than throw.
    /// </summary>
    public const string TableName = "JobResonanceRestraintConfig";

    /// <summary>The gameplay key for this table (_iID).</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Look up a row by its gameplay key; null when no row has that key.</summary>
    public static JobResonanceRestraintConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new JobResonanceRestraintConfig(row) : null;

    /// <summary>Enumerate every row in file/definition order.</summary>
    public static IEnumerable<JobResonanceRestraintConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new JobResonanceRestraintConfig(row));

    /// <summary>Metadata describing this table (name, singleton flag, fields).</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iID", ConfigKind.Integral, Optional: false),
        ]);
}
