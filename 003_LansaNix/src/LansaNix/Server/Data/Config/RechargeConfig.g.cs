namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Strongly-typed view over the <c>RechargeConfig</c> config table.</summary>
[ConfigTable("RechargeConfig")]
public readonly record struct RechargeConfig(JsonElement Row)
{
    public const string TableName = "RechargeConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iPlatform")]
    public long Platform => ConfigValue.Integral(Row, "_iPlatform");

    [ConfigField("_kAward")]
    public long[] Award => ConfigValue.Ints(Row, "_kAward");

    [ConfigField("_kAwardBonus")]
    public long[] AwardBonus => ConfigValue.Ints(Row, "_kAwardBonus");

    [ConfigField("_kFirstChargeAward")]
    public long[] FirstChargeAward => ConfigValue.Ints(Row, "_kFirstChargeAward");

    public static RechargeConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<RechargeConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new RechargeConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iID", ConfigKind.Integral, Optional: false),
            new("_iPlatform", ConfigKind.Integral, Optional: false),
            new("_kAward", ConfigKind.Ints, Optional: false),
            new("_kAwardBonus", ConfigKind.Ints, Optional: false),
            new("_kFirstChargeAward", ConfigKind.Ints, Optional: false),
        ]);
}
