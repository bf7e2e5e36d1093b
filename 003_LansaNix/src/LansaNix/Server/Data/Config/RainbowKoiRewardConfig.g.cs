namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Strongly-typed view over the <c>RainbowKoiRewardConfig</c> config table.</summary>
[ConfigTable("RainbowKoiRewardConfig")]
public readonly record struct RainbowKoiRewardConfig(JsonElement Row)
{
    public const string TableName = "RainbowKoiRewardConfig";

    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iRank")]
    public long Rank => ConfigValue.Integral(Row, "_iRank");

    public static RainbowKoiRewardConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<RainbowKoiRewardConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new RainbowKoiRewardConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iAward", ConfigKind.Integral, Optional: false),
            new("_iID", ConfigKind.Integral, Optional: false),
            new("_iRank", ConfigKind.Integral, Optional: false),
        ]);
}
