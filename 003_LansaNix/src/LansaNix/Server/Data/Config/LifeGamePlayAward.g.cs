#nullable enable annotations
#pragma warning disable CS8618, CS8601, CS8625, CS1591

namespace LansaNix.Server.Data.Config;

/// <summary>Rows of the <c>LifeGamePlayAward</c> config table.</summary>
[ConfigTable("LifeGamePlayAward")]
public readonly record struct LifeGamePlayAward(System.Text.Json.JsonElement Row) : IEquatable<LifeGamePlayAward>
{
    public const string TableName = "LifeGamePlayAward";

    [ConfigField("_iExtraAwardNum")] public long ExtraAwardNum => ConfigValue.Integral(this.Row, "_iExtraAwardNum");

    public static LifeGamePlayAward? Get(GameData data, long id) { if (data.Row(TableName, id) is { } row) return new LifeGamePlayAward(row); return null; }
    public static IEnumerable<LifeGamePlayAward> All(GameData data) => data.Table(TableName).Values.Select(row => new LifeGamePlayAward(row));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, Optional: false, Grouped: false, [new("_iExtraAwardNum", ConfigKind.Integral)]);
}
