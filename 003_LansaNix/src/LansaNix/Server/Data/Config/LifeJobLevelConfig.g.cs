#nullable enable annotations
#pragma warning disable CS8618, CS8601, CS8625, CS1591

namespace LansaNix.Server.Data.Config;

/// <summary>Rows of the <c>LifeJobLevelConfig</c> config table.</summary>
[ConfigTable("LifeJobLevelConfig")]
public readonly record struct LifeJobLevelConfig(System.Text.Json.JsonElement Row) : IEquatable<LifeJobLevelConfig>
{
    public const string TableName = "LifeJobLevelConfig";

    [ConfigField("_iCondition")] public long Condition => ConfigValue.Integral(this.Row, "_iCondition");
    [ConfigField("_iJobId")] public long JobId => ConfigValue.Integral(this.Row, "_iJobId");
    [ConfigField("_iLevel")] public long Level => ConfigValue.Integral(this.Row, "_iLevel");
    [ConfigField("_iNextNeedExp")] public long NextNeedExp => ConfigValue.Integral(this.Row, "_iNextNeedExp");
    [ConfigField("_kMultiverseArray")] public long[] MultiverseArray => ConfigValue.Ints(this.Row, "_kMultiverseArray");

    public static LifeJobLevelConfig? Get(GameData data, long id) { if (data.Row(TableName, id) is { } row) return new LifeJobLevelConfig(row); return null; }
    public static IEnumerable<LifeJobLevelConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new LifeJobLevelConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, Optional: false, Grouped: false, [new("_iCondition", ConfigKind.Integral), new("_iJobId", ConfigKind.Integral), new("_iLevel", ConfigKind.Integral), new("_iNextNeedExp", ConfigKind.Integral), new("_kMultiverseArray", ConfigKind.Ints)]);
}
