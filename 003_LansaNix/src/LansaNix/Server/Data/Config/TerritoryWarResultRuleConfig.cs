/*
 * Typed read-only access to one row of TerritoryWarResultRuleConfig, whose three integer fields
 * are decoded from the wrapped JSON each time they are read. Get returns the row for a key or
 * null, All wraps each row of the table, and Info holds the matching field metadata.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TerritoryWarResultRuleConfig")]
public readonly record struct TerritoryWarResultRuleConfig(JsonElement Row)
{
    public const string TableName = "TerritoryWarResultRuleConfig";

    /// <summary>限制值</summary>
    [ConfigField("_iLimitCount")]
    public long LimitCount => ConfigValue.Integral(Row, "_iLimitCount");

    /// <summary>规则ID</summary>
    [ConfigField("_iRuleID")]
    public long RuleId => ConfigValue.Integral(Row, "_iRuleID");

    /// <summary>规则类型</summary>
    [ConfigField("_iRuleType")]
    public long RuleType => ConfigValue.Integral(Row, "_iRuleType");

    public static TerritoryWarResultRuleConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new TerritoryWarResultRuleConfig(row) : null;
    }

    public static IEnumerable<TerritoryWarResultRuleConfig> All(GameData data)
    {
        return from row in data.Table(TableName).Values select new TerritoryWarResultRuleConfig(row);
    }

    public static ConfigTableInfo Info { get; } = new("TerritoryWarResultRuleConfig", false, false, new ConfigFieldInfo[] { new("_iLimitCount", ConfigKind.Integral, false), new("_iRuleID", ConfigKind.Integral, false), new("_iRuleType", ConfigKind.Integral, false) });
}
