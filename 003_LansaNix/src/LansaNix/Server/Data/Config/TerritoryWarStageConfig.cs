/*
 * Wraps one row of TerritoryWarStageConfig and decodes its four integer fields through ConfigValue
 * on each property access. Rows come from GameData, either one row by key through Get or the full
 * table through All. Info records the same four fields as Integral for code that walks table
 * metadata.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TerritoryWarStageConfig")]
public readonly record struct TerritoryWarStageConfig(JsonElement Row)
{
    public const string TableName = "TerritoryWarStageConfig";

    /// <summary>结算规则</summary>
    [ConfigField("_iResultRule")]
    public long ResultRule => ConfigValue.Integral(Row, "_iResultRule");

    /// <summary>副本ID</summary>
    [ConfigField("_iStageID")]
    public long StageId => ConfigValue.Integral(Row, "_iStageID");

    /// <summary>关卡类型</summary>
    [ConfigField("_iStageType")]
    public long StageType => ConfigValue.Integral(Row, "_iStageType");

    /// <summary>限时ID</summary>
    [ConfigField("_iTimeLimitID")]
    public long TimeLimitId => ConfigValue.Integral(Row, "_iTimeLimitID");

    public static TerritoryWarStageConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new TerritoryWarStageConfig(row) : null;
    }

    public static IEnumerable<TerritoryWarStageConfig> All(GameData data)
    {
        return from row in data.Table(TableName).Values select new TerritoryWarStageConfig(row);
    }

    /// <summary>
    /// Field names here must match the ConfigField attributes above; the two false flags are passed
    /// the same way as in the other tables.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("TerritoryWarStageConfig", false, false, new ConfigFieldInfo[] { new("_iResultRule", ConfigKind.Integral, false), new("_iStageID", ConfigKind.Integral, false), new("_iStageType", ConfigKind.Integral, false), new("_iTimeLimitID", ConfigKind.Integral, false) });
}
