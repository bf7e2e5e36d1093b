using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>PatronTalentAttrConfig</c> table.</summary>
[ConfigTable("PatronTalentAttrConfig")]
public readonly record struct PatronTalentAttrConfig(JsonElement Row)
{
    /// <summary>The on-disk table name.</summary>
    public const string TableName = "PatronTalentAttrConfig";

    /// <summary>Field <c>_kAttrs</c> (IntRows).</summary>
    [ConfigField("_kAttrs")]
    public long[][] Attrs => ConfigValue.IntRows(Row, "_kAttrs");

    /// <summary>Row <paramref name="id"/>, if present.</summary>
    public static PatronTalentAttrConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new PatronTalentAttrConfig(row) : null;

    /// <summary>All rows.</summary>
    public static IEnumerable<PatronTalentAttrConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PatronTalentAttrConfig(row));

    /// <summary>Static schema information for the dump and validator.</summary>
    public static ConfigTableInfo Info { get; } = new(
        "PatronTalentAttrConfig", Optional: false, Grouped: false,
        [
            new ConfigFieldInfo("_kAttrs", ConfigKind.IntRows),
        ]);
}
