#nullable enable annotations
#pragma warning disable CS8618, CS8601, CS8625, CS1591

namespace LansaNix.Server.Data.Config;

/// <summary>Rows of the <c>LifeJobConfig</c> config table.</summary>
[ConfigTable("LifeJobConfig")]
public readonly record struct LifeJobConfig(System.Text.Json.JsonElement Row) : IEquatable<LifeJobConfig>
{
    public const string TableName = "LifeJobConfig";

    [ConfigField("_iChangeConsume")] public long[][] ChangeConsume => ConfigValue.IntRows(this.Row, "_iChangeConsume");
    [ConfigField("_iCondition")] public long Condition => ConfigValue.Integral(this.Row, "_iCondition");
    [ConfigField("_iDescription")] public long[] Description => ConfigValue.Ints(this.Row, "_iDescription");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(this.Row, "_iType");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(this.Row, "_iID");
    [ConfigField("_iName")] public long[] Name => ConfigValue.Ints(this.Row, "_iName");

    public static LifeJobConfig? Get(GameData data, long id) { if (data.Row(TableName, id) is { } row) return new LifeJobConfig(row); return null; }
    public static IEnumerable<LifeJobConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new LifeJobConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, Optional: false, Grouped: false, [new("_iChangeConsume", ConfigKind.IntRows), new("_iCondition", ConfigKind.Integral), new("_iDescription", ConfigKind.Ints), new("_iType", ConfigKind.Integral), new("_iID", ConfigKind.Integral), new("_iName", ConfigKind.Ints)]);
}
