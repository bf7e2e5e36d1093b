#nullable enable annotations
#pragma warning disable CS8618, CS8601, CS8625, CS1591

namespace LansaNix.Server.Data.Config;

/// <summary>Rows of the <c>LifeGameConfig</c> config table.</summary>
[ConfigTable("LifeGameConfig")]
public readonly record struct LifeGameConfig(System.Text.Json.JsonElement Row) : IEquatable<LifeGameConfig>
{
    public const string TableName = "LifeGameConfig";

    [ConfigField("_iDuration")] public long Duration => ConfigValue.Integral(this.Row, "_iDuration");

    public static LifeGameConfig? Get(GameData data, long id) { if (data.Row(TableName, id) is { } row) return new LifeGameConfig(row); return null; }
    public static IEnumerable<LifeGameConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new LifeGameConfig(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, Optional: false, Grouped: false, [new("_iDuration", ConfigKind.Integral)]);
}
