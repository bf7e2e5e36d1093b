using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One row of the JobProfessSkillConfig table.</summary>
[ConfigTable(TableName)]
public readonly record struct JobProfessSkillConfig(JsonElement Row)
{
    /// <summary>
    /// The string must match both the ConfigTable attribute and the key GameData stores rows under.
    /// Renaming it alone makes Get return null and All read a different table.
    /// </summary>
    public const string TableName = "JobProfessSkillConfig";

    /// <summary>The gameplay key for this table (_iID).</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Each property re-reads the JSON row on every access, so callers that use a value repeatedly
    /// should keep it in a local.
    /// </summary>
    [ConfigField("_iJobLv")]
    public long JobLv => ConfigValue.Integral(Row, "_iJobLv");

    [ConfigField("_iJobRank")]
    public long JobRank => ConfigValue.Integral(Row, "_iJobRank");

    [ConfigField("_iProfessionID")]
    public long ProfessionId => ConfigValue.Integral(Row, "_iProfessionID");

    /// <summary>
    /// Null comes from ConfigValue.Ints, so callers must handle a missing list as well as an empty
    /// one.
    /// </summary>
    [ConfigField("_kDescData")]
    public long[]? DescData => ConfigValue.Ints(Row, "_kDescData");

    /// <summary>Look up a row by its gameplay key; null when no row has that key.</summary>
    public static JobProfessSkillConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new JobProfessSkillConfig(row) : null;

    /// <summary>Enumerate every row in file/definition order.</summary>
    public static IEnumerable<JobProfessSkillConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new JobProfessSkillConfig(row));

    /// <summary>Metadata describing this table (name, singleton flag, fields).</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iID", ConfigKind.Integral, Optional: false),
            new("_iJobLv", ConfigKind.Integral, Optional: false),
            new("_iJobRank", ConfigKind.Integral, Optional: false),
            new("_iProfessionID", ConfigKind.Integral, Optional: false),
            new("_kDescData", ConfigKind.Ints, Optional: false),
        ]);
}
