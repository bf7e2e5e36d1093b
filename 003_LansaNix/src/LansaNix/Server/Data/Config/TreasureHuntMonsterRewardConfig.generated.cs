/*
 * Maps a TreasureHuntMonsterRewardConfig row to typed properties: required award and id values, an
 * optional assist award and view, and a monster array read as rows of integers. Lookups go through
 * GameData by table name, and Info records the same fields with their kinds and optional flags.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TreasureHuntMonsterRewardConfig")]
public readonly record struct TreasureHuntMonsterRewardConfig(JsonElement Row)
{
    public const string TableName = "TreasureHuntMonsterRewardConfig";

    /// <summary>
    /// Optional = true here matches the true flag in this field's ConfigFieldInfo entry below. The
    /// getter reads the column in the same way as a required one.
    /// </summary>
    [ConfigField("_iAssistAwardId", Optional = true)]
    public long AssistAwardId => ConfigValue.Integral(Row, "_iAssistAwardId");

    [ConfigField("_iAwardId")]
    public long AwardId => ConfigValue.Integral(Row, "_iAwardId");

    [ConfigField("_iView", Optional = true)]
    public long View => ConfigValue.Integral(Row, "_iView");

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    /// <summary>
    /// Each access calls IntRows again on the JSON row. If this is read repeatedly in a loop, store
    /// the result in a local first.
    /// </summary>
    [ConfigField("_iMonsterArray")]
    public long[][] MonsterArray => ConfigValue.IntRows(Row, "_iMonsterArray");

    public static TreasureHuntMonsterRewardConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TreasureHuntMonsterRewardConfig(row) : null;

    public static IEnumerable<TreasureHuntMonsterRewardConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TreasureHuntMonsterRewardConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iAssistAwardId", ConfigKind.Integral, true),
        new ConfigFieldInfo("_iAwardId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iView", ConfigKind.Integral, true),
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMonsterArray", ConfigKind.IntRows, false),
    ]);
}
