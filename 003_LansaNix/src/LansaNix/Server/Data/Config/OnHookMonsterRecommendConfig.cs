using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the optional <c>OnHookMonsterRecommendConfig</c> table.</summary>
[ConfigTable("OnHookMonsterRecommendConfig", Optional = true)]
public readonly record struct OnHookMonsterRecommendConfig(JsonElement Row)
{
    /// <summary>The on-disk table name.</summary>
    public const string TableName = "OnHookMonsterRecommendConfig";

    /// <summary>Field <c>_iMonsterID</c> (Integral).</summary>
    [ConfigField("_iMonsterID")]
    public long MonsterId => ConfigValue.Integral(Row, "_iMonsterID");

    /// <summary>Field <c>_iMapID</c> (Ints).</summary>
    [ConfigField("_iMapID")]
    public long[] MapId => ConfigValue.Ints(Row, "_iMapID");

    /// <summary>Field <c>_iRecommendationLevel</c> (Ints).</summary>
    [ConfigField("_iRecommendationLevel")]
    public long[] RecommendationLevel => ConfigValue.Ints(Row, "_iRecommendationLevel");

    /// <summary>Row <paramref name="id"/>, if present.</summary>
    public static OnHookMonsterRecommendConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new OnHookMonsterRecommendConfig(row) : null;

    /// <summary>All rows (none for an empty table).</summary>
    public static IEnumerable<OnHookMonsterRecommendConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new OnHookMonsterRecommendConfig(row));

    /// <summary>Static schema information for the dump and validator.</summary>
    public static ConfigTableInfo Info { get; } = new(
        "OnHookMonsterRecommendConfig", Optional: true, Grouped: false,
        [
            new ConfigFieldInfo("_iMonsterID", ConfigKind.Integral),
            new ConfigFieldInfo("_iMapID", ConfigKind.Ints),
            new ConfigFieldInfo("_iRecommendationLevel", ConfigKind.Ints),
        ]);
}
