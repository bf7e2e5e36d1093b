/*
 * Wraps one JSON row of the TenGameplayBuffConfig table in a read-only struct whose properties
 * decode a named field through ConfigValue on every access, so nothing is cached and repeated
 * reads decode again. Get fetches one row by key from GameData, All wraps every row of the table,
 * and Info repeats the six field names with their kinds for code that works from table metadata.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>10_GameplayBuff - 特殊机制</summary>
[ConfigTable("TenGameplayBuffConfig")]
public readonly record struct TenGameplayBuffConfig(JsonElement Row)
{
    public const string TableName = "TenGameplayBuffConfig";

    [ConfigField("_iAddReviveNum")]
    public long AddReviveNum => ConfigValue.Integral(Row, "_iAddReviveNum");

    [ConfigField("_iGroupType")]
    public long GroupType => ConfigValue.Integral(Row, "_iGroupType");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    [ConfigField("_iUnlockDay")]
    public long UnlockDay => ConfigValue.Integral(Row, "_iUnlockDay");

    [ConfigField("_kBuffID")]
    public long[] BuffId => ConfigValue.Ints(Row, "_kBuffID");

    public static TenGameplayBuffConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new TenGameplayBuffConfig(row) : null;
    }

    public static IEnumerable<TenGameplayBuffConfig> All(GameData data)
    {
        return from row in data.Table(TableName).Values select new TenGameplayBuffConfig(row);
    }

    public static ConfigTableInfo Info { get; } = new("TenGameplayBuffConfig", false, false, new ConfigFieldInfo[] { new("_iAddReviveNum", ConfigKind.Integral, false), new("_iGroupType", ConfigKind.Integral, false), new("_iID", ConfigKind.Integral, false), new("_iLevel", ConfigKind.Integral, false), new("_iUnlockDay", ConfigKind.Integral, false), new("_kBuffID", ConfigKind.Ints, false) });
}
