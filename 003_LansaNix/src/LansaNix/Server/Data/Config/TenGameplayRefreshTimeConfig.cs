/*
 * Wraps one row of TenGameplayRefreshTimeConfig, exposing its single integer field, with Get and
 * All reading rows from GameData by key or for the whole table.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TenGameplayRefreshTimeConfig")]
public readonly record struct TenGameplayRefreshTimeConfig(JsonElement Row)
{
    public const string TableName = "TenGameplayRefreshTimeConfig";

    /// <summary>所属小时组</summary>
    [ConfigField("_iGroupID")]
    public long GroupId => ConfigValue.Integral(Row, "_iGroupID");

    public static TenGameplayRefreshTimeConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new TenGameplayRefreshTimeConfig(row) : null;
    }

    public static IEnumerable<TenGameplayRefreshTimeConfig> All(GameData data)
    {
        return from row in data.Table(TableName).Values select new TenGameplayRefreshTimeConfig(row);
    }

    public static ConfigTableInfo Info { get; } = new("TenGameplayRefreshTimeConfig", false, false, new ConfigFieldInfo[] { new("_iGroupID", ConfigKind.Integral, false) });
}
