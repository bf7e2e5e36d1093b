#nullable enable annotations
#pragma warning disable CS8618, CS8601, CS8625, CS1591

namespace LansaNix.Server.Data.Config;

/// <summary>Rows of the <c>LifeMagicFoodAttrConfig</c> config table.</summary>
[ConfigTable("LifeMagicFoodAttrConfig")]
public readonly record struct LifeMagicFoodAttrConfig(System.Text.Json.JsonElement Row) : IEquatable<LifeMagicFoodAttrConfig>
{
    public const string TableName = "LifeMagicFoodAttrConfig";

    [ConfigField("_kAttrs")] public long[][] Attrs => ConfigValue.IntRows(this.Row, "_kAttrs");
    [ConfigField("_kLimit")] public long Limit => ConfigValue.Integral(this.Row, "_kLimit");

    public static LifeMagicFoodAttrConfig? Get(GameData data, long id) { if (data.Row(TableName, id) is { } row) return new LifeMagicFoodAttrConfig(row); return null; }
    public static IEnumerable<LifeMagicFoodAttrConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new LifeMagicFoodAttrConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, Optional: false, Grouped: false, [new("_kAttrs", ConfigKind.IntRows), new("_kLimit", ConfigKind.Integral)]);
}
