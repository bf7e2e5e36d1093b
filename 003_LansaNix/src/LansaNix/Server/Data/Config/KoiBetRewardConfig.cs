/*
 * Gives typed access to a KoiBetRewardConfig row, whose four integral columns hold an id,
 * WinnerMin and WinnerMax bounds, and an AwardId. Get looks up one row by id, and All wraps every
 * row of the table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One koi bet reward window (_iID / _iWinnerMin / _iWinnerMax /
/// _iAwardId).</summary>
[ConfigTable("KoiBetRewardConfig")]
public readonly record struct KoiBetRewardConfig(JsonElement Row)
{
    public const string TableName = "KoiBetRewardConfig";

    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[]
    {
        new("_iAwardId", ConfigKind.Integral, false),
        new("_iID", ConfigKind.Integral, false),
        new("_iWinnerMax", ConfigKind.Integral, false),
        new("_iWinnerMin", ConfigKind.Integral, false),
    });

    [ConfigField("_iAwardId")]
    public long AwardId => ConfigValue.Integral(Row, "_iAwardId");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Both bounds are plain column reads, and nothing here checks that WinnerMin does not exceed
    /// WinnerMax, so callers comparing against them depend on the data.
    /// </summary>
    [ConfigField("_iWinnerMax")]
    public long WinnerMax => ConfigValue.Integral(Row, "_iWinnerMax");

    [ConfigField("_iWinnerMin")]
    public long WinnerMin => ConfigValue.Integral(Row, "_iWinnerMin");

    /// <summary>
    /// A missing id yields null, so callers must handle the nullable result.
    /// </summary>
    public static KoiBetRewardConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new KoiBetRewardConfig(row) : null;

    public static IEnumerable<KoiBetRewardConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new KoiBetRewardConfig(row));
}
