/*
 * Read-only view over one row of TenGameplayFinalTrialConfig, whose three fields are each decoded
 * as a single integer on access. Get and All follow the same GameData lookup path as the other
 * config tables.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TenGameplayFinalTrialConfig")]
public readonly record struct TenGameplayFinalTrialConfig(JsonElement Row)
{
    public const string TableName = "TenGameplayFinalTrialConfig";

    /// <summary>ID</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>个人奖励</summary>
    [ConfigField("_iPersonAward")]
    public long PersonAward => ConfigValue.Integral(Row, "_iPersonAward");

    /// <summary>个人达成条件</summary>
    [ConfigField("_kAchieveConditions")]
    public long AchieveConditions => ConfigValue.Integral(Row, "_kAchieveConditions");

    public static TenGameplayFinalTrialConfig? Get(GameData data, long id)
    {
        // The is { } pattern matches only a non-null row, so an unknown key yields null instead of
        // a wrapper.
        return data.Row(TableName, id) is { } row ? new TenGameplayFinalTrialConfig(row) : null;
    }

    public static IEnumerable<TenGameplayFinalTrialConfig> All(GameData data)
    {
        return from row in data.Table(TableName).Values select new TenGameplayFinalTrialConfig(row);
    }

    public static ConfigTableInfo Info { get; } = new("TenGameplayFinalTrialConfig", false, false, new ConfigFieldInfo[] { new("_iID", ConfigKind.Integral, false), new("_iPersonAward", ConfigKind.Integral, false), new("_kAchieveConditions", ConfigKind.Integral, false) });
}
