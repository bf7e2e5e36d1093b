/*
 * Wraps one EatChickenGameCareer row as typed properties that are read from its JSON element on
 * each access. Get finds a row by id and returns null when it is absent, All wraps every row, and
 * Info restates the field names and kinds for the table.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct EatChickenGameCareer(JsonElement Row)
{
    public const string TableName = "EatChickenGameCareer";
    [ConfigField("_iDefaultSkillId")] public long DefaultSkillId => ConfigValue.Integral(Row, "_iDefaultSkillId");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iIsShow")] public long IsShow => ConfigValue.Integral(Row, "_iIsShow");
    /// <summary>
    /// JobAttr is the only nested field here. IntRows yields an array of integer arrays, so a value
    /// such as [[1,2],[3,4]] gives two rows of two, and Info records the field as IntRows to match.
    /// </summary>
    [ConfigField("_iJobAttr")] public long[][] JobAttr => ConfigValue.IntRows(Row, "_iJobAttr");
    [ConfigField("_iNormalSkillId")] public long NormalSkillId => ConfigValue.Integral(Row, "_iNormalSkillId");
    [ConfigField("_iTalentSkillId")] public long TalentSkillId => ConfigValue.Integral(Row, "_iTalentSkillId");
    /// <summary>
    /// Null means GameData has no row under this id; a row that is present is wrapped as it is,
    /// with none of its fields checked.
    /// </summary>
    public static EatChickenGameCareer? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new EatChickenGameCareer(row) : null;
    public static IEnumerable<EatChickenGameCareer> All(GameData data) => data.Table(TableName).Values.Select(row => new EatChickenGameCareer(row));
    /// <summary>
    /// Both flags are false here, as in the other single-row tables, and the six entries follow the
    /// property order.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iDefaultSkillId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iIsShow", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iJobAttr", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_iNormalSkillId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTalentSkillId", ConfigKind.Integral, false)
    ]);
}
