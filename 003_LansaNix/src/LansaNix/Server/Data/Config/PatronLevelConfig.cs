using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>PatronLevelConfig</c> table.</summary>
[ConfigTable("PatronLevelConfig")]
public readonly record struct PatronLevelConfig(JsonElement Row)
{
    /// <summary>The on-disk table name.</summary>
    public const string TableName = "PatronLevelConfig";

    /// <summary>Field <c>_iPatronExp</c> (Integral).</summary>
    [ConfigField("_iPatronExp")]
    public long PatronExp => ConfigValue.Integral(Row, "_iPatronExp");

    /// <summary>Field <c>_iPatronLv</c> (Integral).</summary>
    [ConfigField("_iPatronLv")]
    public long PatronLv => ConfigValue.Integral(Row, "_iPatronLv");

    /// <summary>Field <c>_iStatusPoint</c> (Integral).</summary>
    [ConfigField("_iStatusPoint")]
    public long StatusPoint => ConfigValue.Integral(Row, "_iStatusPoint");

    /// <summary>Row <paramref name="id"/>, if present.</summary>
    public static PatronLevelConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new PatronLevelConfig(row) : null;

    /// <summary>All rows.</summary>
    public static IEnumerable<PatronLevelConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PatronLevelConfig(row));

    /// <summary>Static schema information for the dump and validator.</summary>
    public static ConfigTableInfo Info { get; } = new(
        "PatronLevelConfig", Optional: false, Grouped: false,
        [
            new ConfigFieldInfo("_iPatronExp", ConfigKind.Integral),
            new ConfigFieldInfo("_iPatronLv", ConfigKind.Integral),
            new ConfigFieldInfo("_iStatusPoint", ConfigKind.Integral),
        ]);
}
