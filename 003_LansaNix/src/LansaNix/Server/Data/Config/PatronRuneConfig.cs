using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>PatronRuneConfig</c> table.</summary>
[ConfigTable("PatronRuneConfig")]
public readonly record struct PatronRuneConfig(JsonElement Row)
{
    /// <summary>The on-disk table name.</summary>
    public const string TableName = "PatronRuneConfig";

    /// <summary>Field <c>_iID</c> (Integral).</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Field <c>_iSeasonPower</c> (Integral).</summary>
    [ConfigField("_iSeasonPower")]
    public long SeasonPower => ConfigValue.Integral(Row, "_iSeasonPower");

    /// <summary>Field <c>_kAttrs</c> (IntRows).</summary>
    [ConfigField("_kAttrs")]
    public long[][] Attrs => ConfigValue.IntRows(Row, "_kAttrs");

    /// <summary>Row <paramref name="id"/>, if present.</summary>
    public static PatronRuneConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new PatronRuneConfig(row) : null;

    /// <summary>All rows.</summary>
    public static IEnumerable<PatronRuneConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PatronRuneConfig(row));

    /// <summary>Static schema information for the dump and validator.</summary>
    public static ConfigTableInfo Info { get; } = new(
        "PatronRuneConfig", Optional: false, Grouped: false,
        [
            new ConfigFieldInfo("_iID", ConfigKind.Integral),
            new ConfigFieldInfo("_iSeasonPower", ConfigKind.Integral),
            new ConfigFieldInfo("_kAttrs", ConfigKind.IntRows),
        ]);
}
