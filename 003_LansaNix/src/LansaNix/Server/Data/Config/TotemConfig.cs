/*
 * Typed view over a TotemConfig row. The four array columns come through ConfigValue.IntRows as
 * jagged long arrays and the rest as single integers, and every column is required by both its
 * attribute and its Info entry. Get resolves one row by id and returns null when there is none.
 * All projects every row of the table lazily into wrappers.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TotemConfig")]
public readonly record struct TotemConfig(JsonElement Row)
{
    public const string TableName = "TotemConfig";

    [ConfigField("_iIfAppraise")]
    public long IfAppraise => ConfigValue.Integral(Row, "_iIfAppraise");

    [ConfigField("_iIfCompose")]
    public long IfCompose => ConfigValue.Integral(Row, "_iIfCompose");

    [ConfigField("_iJobRank")]
    public long JobRank => ConfigValue.Integral(Row, "_iJobRank");

    /// <summary>
    /// Each inner array is one row of the nested column, and the length of those rows comes from
    /// the table data.
    /// </summary>
    [ConfigField("_kBasicAttribute")]
    public long[][] BasicAttribute => ConfigValue.IntRows(Row, "_kBasicAttribute");

    [ConfigField("_kBornSkill")]
    public long[][] BornSkill => ConfigValue.IntRows(Row, "_kBornSkill");

    [ConfigField("_kSkillGroup")]
    public long[][] SkillGroup => ConfigValue.IntRows(Row, "_kSkillGroup");

    [ConfigField("_kSkillNumInit")]
    public long[][] SkillNumInit => ConfigValue.IntRows(Row, "_kSkillNumInit");

    public static TotemConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new TotemConfig(row) : null;
    }

    public static IEnumerable<TotemConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new TotemConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        "TotemConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iIfAppraise", ConfigKind.Integral, false),
            new("_iIfCompose", ConfigKind.Integral, false),
            new("_iJobRank", ConfigKind.Integral, false),
            new("_kBasicAttribute", ConfigKind.IntRows, false),
            new("_kBornSkill", ConfigKind.IntRows, false),
            new("_kSkillGroup", ConfigKind.IntRows, false),
            new("_kSkillNumInit", ConfigKind.IntRows, false),
        });
}
