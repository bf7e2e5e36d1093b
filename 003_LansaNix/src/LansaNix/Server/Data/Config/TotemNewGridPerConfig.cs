/*
 * Typed view over a TotemNewGridPerConfig row that holds three required integer columns. Get reads
 * a single id, All makes a lazy pass over the table, and Info mirrors the ConfigField attributes.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TotemNewGridPerConfig")]
public readonly record struct TotemNewGridPerConfig(JsonElement Row)
{
    public const string TableName = "TotemNewGridPerConfig";

    [ConfigField("_iNewGridPer")]
    public long NewGridPer => ConfigValue.Integral(Row, "_iNewGridPer");

    [ConfigField("_iSkillMaxNum")]
    public long SkillMaxNum => ConfigValue.Integral(Row, "_iSkillMaxNum");

    [ConfigField("_iSkillNum")]
    public long SkillNum => ConfigValue.Integral(Row, "_iSkillNum");

    public static TotemNewGridPerConfig? Get(GameData data, long id)
    {
        // A missing row gives null rather than a wrapper, so callers check the result before
        // reading properties.
        return data.Row(TableName, id) is { } row ? new TotemNewGridPerConfig(row) : null;
    }

    public static IEnumerable<TotemNewGridPerConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new TotemNewGridPerConfig(row));
    }

    /// <summary>
    /// This field list must stay in step with the attributed properties above whenever a column is
    /// added or renamed.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        "TotemNewGridPerConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iNewGridPer", ConfigKind.Integral, false),
            new("_iSkillMaxNum", ConfigKind.Integral, false),
            new("_iSkillNum", ConfigKind.Integral, false),
        });
}
