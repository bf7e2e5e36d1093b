/*
 * Typed view of one TotemSkillNumRandom row, pairing a job rank and quality with a skill count, a
 * total and a weight, each read as an integer from the JSON on every access. Rows are fetched one
 * at a time or all at once from GameData, and Info describes the five integer fields.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Weighted random table for totem skill quantity.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct TotemSkillNumRandom(JsonElement Row) {
    public const string TableName = "TotemSkillNumRandom";

    [ConfigField("_iJobRank")]
    public long JobRank => ConfigValue.Integral(Row, "_iJobRank");

    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    [ConfigField("_iSkillNum")]
    public long SkillNum => ConfigValue.Integral(Row, "_iSkillNum");

    [ConfigField("_iTotalSkills")]
    public long TotalSkills => ConfigValue.Integral(Row, "_iTotalSkills");

    [ConfigField("_iWeight")]
    public long Weight => ConfigValue.Integral(Row, "_iWeight");

    /// <summary>
    /// No id field is declared for this table, so which row a given id selects depends on how
    /// GameData keys the table's rows.
    /// </summary>
    public static TotemSkillNumRandom? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TotemSkillNumRandom(row) : null;

    /// <summary>
    /// Deferred by Select: rows are wrapped only as the sequence is enumerated, in the order the
    /// table's Values yields them.
    /// </summary>
    public static IEnumerable<TotemSkillNumRandom> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TotemSkillNumRandom(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        new ConfigFieldInfo[] {
            new("_iJobRank", ConfigKind.Integral, false),
            new("_iQuality", ConfigKind.Integral, false),
            new("_iSkillNum", ConfigKind.Integral, false),
            new("_iTotalSkills", ConfigKind.Integral, false),
            new("_iWeight", ConfigKind.Integral, false),
        });
}
