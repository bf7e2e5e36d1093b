#nullable enable annotations
#pragma warning disable CS8618, CS8601, CS8625, CS1591

namespace LansaNix.Server.Data.Config;

/// <summary>Rows of the <c>LifeJobTitleConfig</c> config table.</summary>
[ConfigTable("LifeJobTitleConfig")]
public readonly record struct LifeJobTitleConfig(System.Text.Json.JsonElement Row) : IEquatable<LifeJobTitleConfig>
{
    public const string TableName = "LifeJobTitleConfig";

    [ConfigField("_iCondition")] public long Condition => ConfigValue.Integral(this.Row, "_iCondition");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(this.Row, "_iID");
    [ConfigField("_iJobId")] public long JobId => ConfigValue.Integral(this.Row, "_iJobId");
    [ConfigField("_iLevel")] public long Level => ConfigValue.Integral(this.Row, "_iLevel");
    [ConfigField("_iSlotId")] public long SlotId => ConfigValue.Integral(this.Row, "_iSlotId");
    [ConfigField("_kUnlockcost")] public long[][] Unlockcost => ConfigValue.IntRows(this.Row, "_kUnlockcost");

    public static LifeJobTitleConfig? Get(GameData data, long id) { if (data.Row(TableName, id) is { } row) return new LifeJobTitleConfig(row); return null; }
    public static IEnumerable<LifeJobTitleConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new LifeJobTitleConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, Optional: false, Grouped: false, [new("_iCondition", ConfigKind.Integral), new("_iID", ConfigKind.Integral), new("_iJobId", ConfigKind.Integral), new("_iLevel", ConfigKind.Integral), new("_iSlotId", ConfigKind.Integral), new("_kUnlockcost", ConfigKind.IntRows)]);
}
