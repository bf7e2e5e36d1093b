/*
 * Reads OnePieceRewardConfig rows as typed read-only views whose four integer columns (award,
 * extra award, id and monster id) are looked up in the JSON each time they are read.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("OnePieceRewardConfig")]
public readonly record struct OnePieceRewardConfig(JsonElement Row)
{
    public const string TableName = "OnePieceRewardConfig";

    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    [ConfigField("_iExtraAward")]
    public long ExtraAward => ConfigValue.Integral(Row, "_iExtraAward");

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iMonsterId")]
    public long MonsterId => ConfigValue.Integral(Row, "_iMonsterId");

    public static OnePieceRewardConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new OnePieceRewardConfig(row) : null;

    public static IEnumerable<OnePieceRewardConfig> All(GameData data) => data.Table(TableName).Values.Select(static row => new OnePieceRewardConfig(row));

    /// <summary>
    /// Info repeats the four column names in property order. Each name is also written in its
    /// ConfigField attribute and its accessor, so all three must change together.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new[]
    {
        new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iExtraAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMonsterId", ConfigKind.Integral, false)
    });
}
