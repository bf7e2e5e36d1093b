/*
 * Maps a LeaderBoardsGiftConfig row to typed properties: an integral id, the _kParaNum integer
 * list and a single integral reward. Get fetches one row by id and All wraps every row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One rank reward tier (_iID / _kParaNum / _kReward).</summary>
[ConfigTable("LeaderBoardsGiftConfig")]
public readonly record struct LeaderBoardsGiftConfig(JsonElement Row)
{
    public const string TableName = "LeaderBoardsGiftConfig";

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]
    {
        new("_iID", ConfigKind.Integral, false),
        new("_kParaNum", ConfigKind.Ints, false),
        new("_kReward", ConfigKind.Integral, false),
    });

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_kParaNum")]
    public long[] ParaNum => ConfigValue.Ints(Row, "_kParaNum");

    /// <summary>
    /// Despite the _k prefix, _kReward is declared Integral in Info and read as one long, not a
    /// list.
    /// </summary>
    [ConfigField("_kReward")]
    public long Reward => ConfigValue.Integral(Row, "_kReward");

    public static LeaderBoardsGiftConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new LeaderBoardsGiftConfig(row) : null;

    /// <summary>
    /// The static lambda captures nothing, and each enumeration wraps the table's rows afresh.
    /// </summary>
    public static IEnumerable<LeaderBoardsGiftConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LeaderBoardsGiftConfig(row));
}
