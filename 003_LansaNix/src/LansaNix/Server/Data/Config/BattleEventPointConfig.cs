/*
 * Reads each column of a BattleEventPointConfig row straight from its JsonElement through
 * ConfigValue on every property access, caching nothing. Get and All build these wrappers from
 * GameData, and Info lists the same columns with their kinds.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// One row of <c>BattleEventPointConfig</c>, decoded from its extracted <c>.json</c> file. <c>_iID</c> keys the row;
/// <c>_kScore</c>, <c>_kData</c> and <c>_kGameType</c> hold the row's score values, event data and the game types it
/// applies to.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct BattleEventPointConfig(JsonElement Row)
{
    public const string TableName = "BattleEventPointConfig";

    [ConfigField("_iChatId")]
    public long ChatId => ConfigValue.Integral(Row, "_iChatId");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iName")]
    public long[] Name => ConfigValue.Ints(Row, "_iName");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    [ConfigField("_kData")]
    public long[] Data => ConfigValue.Ints(Row, "_kData");

    [ConfigField("_kGameType")]
    public long[] GameType => ConfigValue.Ints(Row, "_kGameType");

    [ConfigField("_kScore")]
    public long[] Score => ConfigValue.Ints(Row, "_kScore");

    /// <summary>
    /// Yields null instead of throwing when GameData.Row finds no row for id, since the property
    /// pattern matches only a non-null row.
    /// </summary>
    public static BattleEventPointConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BattleEventPointConfig(row) : null;

    /// <summary>
    /// Select is deferred, so each row is wrapped only as the caller enumerates, in the order the
    /// table's Values give.
    /// </summary>
    public static IEnumerable<BattleEventPointConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BattleEventPointConfig(row));

    /// <summary>
    /// Same seven keys as the ConfigField attributes, in the same order: _iName, _kData, _kGameType
    /// and _kScore are Ints to match their long[] getters, the rest Integral.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iChatId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iName", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kData", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kGameType", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kScore", ConfigKind.Ints, false),
    ]);
}
