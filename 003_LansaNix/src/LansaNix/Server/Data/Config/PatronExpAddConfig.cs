using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>PatronExpAddConfig</c> table.</summary>
[ConfigTable("PatronExpAddConfig")]
public readonly record struct PatronExpAddConfig(JsonElement Row)
{
    /// <summary>The on-disk table name.</summary>
    public const string TableName = "PatronExpAddConfig";

    /// <summary>Field <c>_iBaseLvGap</c> (Integral).</summary>
    [ConfigField("_iBaseLvGap")]
    public long BaseLvGap => ConfigValue.Integral(Row, "_iBaseLvGap");

    /// <summary>Field <c>_iPursueExpAdditionPercent</c> (Integral).</summary>
    [ConfigField("_iPursueExpAdditionPercent")]
    public long PursueExpAdditionPercent => ConfigValue.Integral(Row, "_iPursueExpAdditionPercent");

    /// <summary>Row <paramref name="id"/>, if present.</summary>
    public static PatronExpAddConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new PatronExpAddConfig(row) : null;

    /// <summary>All rows.</summary>
    public static IEnumerable<PatronExpAddConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PatronExpAddConfig(row));

    /// <summary>Static schema information for the dump and validator.</summary>
    public static ConfigTableInfo Info { get; } = new(
        "PatronExpAddConfig", Optional: false, Grouped: false,
        [
            new ConfigFieldInfo("_iBaseLvGap", ConfigKind.Integral),
            new ConfigFieldInfo("_iPursueExpAdditionPercent", ConfigKind.Integral),
        ]);
}
