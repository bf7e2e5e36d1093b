/*
 * Wraps one JSON row of the SkillTreeConfig table as a read-only view with typed accessors for an
 * id, a job, a Y value and seven X values. Nothing is parsed up front: each property calls
 * ConfigValue.Integral on the stored row when it is read, so repeated reads repeat the lookup. Get
 * and All obtain rows from GameData by table name, and Info describes the same ten columns for
 * code that works from table metadata.
 */
using System.Text.Json;

/// <summary>
/// SkillTreeConfig (SkillTreeConfig) — Row[0]=_iID | Row[1]=_iJob | Row[2]=_iY | Row[3]=_iX1 | Row[4]=_iX2 | Row[5]=_iX3 | Row[6]=_iX4 | Row[7]=_iX5 | Row[8]=_iX6 | Row[9]=_iX7
/// </summary>
namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct SkillTreeConfig(JsonElement Row) {
    public const string TableName = "SkillTreeConfig";
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iJob")] public long Job => ConfigValue.Integral(Row, "_iJob");
    [ConfigField("_iY")] public long Y => ConfigValue.Integral(Row, "_iY");
    [ConfigField("_iX1")] public long X1 => ConfigValue.Integral(Row, "_iX1");
    [ConfigField("_iX2")] public long X2 => ConfigValue.Integral(Row, "_iX2");
    [ConfigField("_iX3")] public long X3 => ConfigValue.Integral(Row, "_iX3");
    [ConfigField("_iX4")] public long X4 => ConfigValue.Integral(Row, "_iX4");
    [ConfigField("_iX5")] public long X5 => ConfigValue.Integral(Row, "_iX5");
    [ConfigField("_iX6")] public long X6 => ConfigValue.Integral(Row, "_iX6");
    [ConfigField("_iX7")] public long X7 => ConfigValue.Integral(Row, "_iX7");
    public static SkillTreeConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new(row) : null;
    /// <summary>
    /// Select is deferred, so rows are wrapped only as the sequence is enumerated, and each new
    /// enumeration wraps them again.
    /// </summary>
    public static IEnumerable<SkillTreeConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new SkillTreeConfig(row));
    /// <summary>
    /// Lists the same column names as the ConfigField attributes, each as an integral column, so
    /// adding or renaming a column means changing the string in both places.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
        new("_iID", ConfigKind.Integral, false),
        new("_iJob", ConfigKind.Integral, false),
        new("_iY", ConfigKind.Integral, false),
        new("_iX1", ConfigKind.Integral, false),
        new("_iX2", ConfigKind.Integral, false),
        new("_iX3", ConfigKind.Integral, false),
        new("_iX4", ConfigKind.Integral, false),
        new("_iX5", ConfigKind.Integral, false),
        new("_iX6", ConfigKind.Integral, false),
        new("_iX7", ConfigKind.Integral, false),
    ]);
}
