/*
 * Presents one AreaConcurMapConfig row, a JsonElement, as typed properties that each call a
 * ConfigValue reader on access. Integral reads the five scalar columns and Ints reads _kNextMap.
 * Get returns the row with a given key or null, and All wraps every row of the table named by
 * TableName.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Generated row view for `AreaConcurMapConfig`; primary key: `_iID`.</summary>
[ConfigTable("AreaConcurMapConfig")]
public readonly record struct AreaConcurMapConfig(JsonElement Row)
{
    public const string TableName = "AreaConcurMapConfig";

    [ConfigField("_iArea")]
    public long Area => ConfigValue.Integral(Row, "_iArea");

    [ConfigField("_iCondition")]
    public long Condition => ConfigValue.Integral(Row, "_iCondition");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iMap")]
    public long Map => ConfigValue.Integral(Row, "_iMap");

    [ConfigField("_iMapLimit")]
    public long MapLimit => ConfigValue.Integral(Row, "_iMapLimit");

    /// <summary>
    /// A flat long[] read with ConfigValue.Ints, unlike the jagged IntRows columns of
    /// AreaConcurConfig.
    /// </summary>
    [ConfigField("_kNextMap")]
    public long[] NextMap => ConfigValue.Ints(Row, "_kNextMap");

    /// <summary>Gets a generated config row by primary key.</summary>
    public static AreaConcurMapConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    /// <summary>Enumerates every row in the source table.</summary>
    public static IEnumerable<AreaConcurMapConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new AreaConcurMapConfig(row));
    }

    /// <summary>
    /// Each ConfigFieldInfo repeats a property's column name and kind, so a column added or retyped
    /// above needs its entry here changed too for the two to stay in step.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("AreaConcurMapConfig", false, false, [new ConfigFieldInfo("_iArea", ConfigKind.Integral, false), new ConfigFieldInfo("_iCondition", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iMap", ConfigKind.Integral, false), new ConfigFieldInfo("_iMapLimit", ConfigKind.Integral, false), new ConfigFieldInfo("_kNextMap", ConfigKind.Ints, false)]);
}
