/*
 * Wraps an OnePieceMapConfig row with typed read-only accessors that read the JSON on each use.
 * The id and map weight come back as integers, _kMonsterPoint as a flat list and _kStarWeight as
 * rows of integers. Get returns null when GameData yields no row for the id.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("OnePieceMapConfig")]
public readonly record struct OnePieceMapConfig(JsonElement Row)
{
    public const string TableName = "OnePieceMapConfig";

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iMapWeight")]
    public long MapWeight => ConfigValue.Integral(Row, "_iMapWeight");

    [ConfigField("_kMonsterPoint")]
    public long[] MonsterPoint => ConfigValue.Ints(Row, "_kMonsterPoint");

    /// <summary>
    /// _kStarWeight is the only column here read through IntRows, so callers index it twice: first
    /// by row, then by value.
    /// </summary>
    [ConfigField("_kStarWeight")]
    public long[][] StarWeight => ConfigValue.IntRows(Row, "_kStarWeight");

    public static OnePieceMapConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new OnePieceMapConfig(row) : null;

    public static IEnumerable<OnePieceMapConfig> All(GameData data) => data.Table(TableName).Values.Select(static row => new OnePieceMapConfig(row));

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[]
    {
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMapWeight", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kMonsterPoint", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kStarWeight", ConfigKind.IntRows, false)
    });
}
