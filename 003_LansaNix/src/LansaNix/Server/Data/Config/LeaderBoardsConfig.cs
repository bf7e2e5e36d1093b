/*
 * Reads a LeaderBoardsConfig row as typed values: three integral columns, an integer list of rank
 * rewards, and _kPrizesTimeNew as rows of integers. Get and All convert GameData rows into this
 * view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One leaderboard scope (_iID / _iRankRewards / _iMailId /
/// _iFullRankMax / _kPrizesTimeNew).</summary>
[ConfigTable("LeaderBoardsConfig")]
public readonly record struct LeaderBoardsConfig(JsonElement Row)
{
    public const string TableName = "LeaderBoardsConfig";

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]
    {
        new("_iFullRankMax", ConfigKind.Integral, false),
        new("_iID", ConfigKind.Integral, false),
        new("_iMailId", ConfigKind.Integral, false),
        new("_iRankRewards", ConfigKind.Ints, false),
        new("_kPrizesTimeNew", ConfigKind.IntRows, false),
    });

    [ConfigField("_iFullRankMax")]
    public long FullRankMax => ConfigValue.Integral(Row, "_iFullRankMax");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iMailId")]
    public long MailId => ConfigValue.Integral(Row, "_iMailId");

    /// <summary>
    /// Although its column carries the _i prefix, _iRankRewards is declared as Ints in Info and
    /// read as an integer array.
    /// </summary>
    [ConfigField("_iRankRewards")]
    public long[] RankRewards => ConfigValue.Ints(Row, "_iRankRewards");

    /// <summary>
    /// The property is named PrizesTime, but the column it reads is _kPrizesTimeNew.
    /// ConfigValue.IntRows returns the column as a jagged array with one inner array per row.
    /// </summary>
    [ConfigField("_kPrizesTimeNew")]
    public long[][] PrizesTime => ConfigValue.IntRows(Row, "_kPrizesTimeNew");

    public static LeaderBoardsConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new LeaderBoardsConfig(row) : null;

    public static IEnumerable<LeaderBoardsConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LeaderBoardsConfig(row));
}
