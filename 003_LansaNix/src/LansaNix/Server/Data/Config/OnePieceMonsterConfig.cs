/*
 * Gives typed read-only access to an OnePieceMonsterConfig row. Award, extra award, id, refresh
 * count and star id are read as integers and _kDungeonList as rows of integers, each fetched from
 * the JSON on every property access. Get wraps the row GameData finds for an id.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("OnePieceMonsterConfig")]
public readonly record struct OnePieceMonsterConfig(JsonElement Row)
{
    public const string TableName = "OnePieceMonsterConfig";

    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    [ConfigField("_iExtraAward")]
    public long ExtraAward => ConfigValue.Integral(Row, "_iExtraAward");

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iRefreshCount")]
    public long RefreshCount => ConfigValue.Integral(Row, "_iRefreshCount");

    [ConfigField("_iStarId")]
    public long StarId => ConfigValue.Integral(Row, "_iStarId");

    [ConfigField("_kDungeonList")]
    public long[][] DungeonList => ConfigValue.IntRows(Row, "_kDungeonList");

    public static OnePieceMonsterConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new OnePieceMonsterConfig(row) : null;

    /// <summary>
    /// Select is deferred, so wrappers are built only while the sequence is enumerated, and built
    /// again on each new enumeration.
    /// </summary>
    public static IEnumerable<OnePieceMonsterConfig> All(GameData data) => data.Table(TableName).Values.Select(static row => new OnePieceMonsterConfig(row));

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[]
    {
        new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iExtraAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRefreshCount", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iStarId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kDungeonList", ConfigKind.IntRows, false)
    });
}
