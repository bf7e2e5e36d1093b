/*
 * Typed view of a FriendlinessConfig row with three integral columns, read from the JSON row
 * through ConfigValue.Integral on each property access. Get wraps the row for one id or returns
 * null, and All wraps every row of the table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("FriendlinessConfig")]
public readonly record struct FriendlinessConfig(JsonElement Row)
{
    public const string TableName = "FriendlinessConfig";

    [ConfigField("_iFriendNum")]
    public long FriendNum => ConfigValue.Integral(Row, "_iFriendNum");

    [ConfigField("_iFriendlev")]
    public long Friendlev => ConfigValue.Integral(Row, "_iFriendlev");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// The id goes straight to GameData.Row as the lookup key; nothing here compares it with the
    /// row's own _iID value.
    /// </summary>
    public static FriendlinessConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    public static IEnumerable<FriendlinessConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new FriendlinessConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        "FriendlinessConfig",
        false,
        false,
        [
            new("_iFriendNum", ConfigKind.Integral, false),
            new("_iFriendlev", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false)
        ]);
}
