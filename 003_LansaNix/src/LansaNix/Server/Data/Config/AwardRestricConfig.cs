/*
 * Wraps one JSON row of the AwardRestricConfig table in a read-only struct, and its four
 * properties read integral fields from that row through ConfigValue.Integral. Get and All fetch
 * rows from a GameData instance and wrap them. Info describes the same table name and field list
 * as static metadata.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
namespace LansaNix.Server.Data.Config;

[ConfigTable("AwardRestricConfig")]
public readonly record struct AwardRestricConfig(JsonElement Row)
{
    public const string TableName = "AwardRestricConfig";

    /// <summary>
    /// Each field name appears in three places: the attribute, the Integral call and the Info list.
    /// Renaming it in one place without the others makes them disagree, so change all three
    /// together.
    /// </summary>
    [ConfigField("_iItemID")] public long ItemId => ConfigValue.Integral(Row, "_iItemID");
    [ConfigField("_iReplaceAward")] public long ReplaceAward => ConfigValue.Integral(Row, "_iReplaceAward");
    [ConfigField("_iRestricid")] public long Restricid => ConfigValue.Integral(Row, "_iRestricid");
    [ConfigField("_iRewardID")] public long RewardId => ConfigValue.Integral(Row, "_iRewardID");

    public static AwardRestricConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new AwardRestricConfig(row) : null;

    public static IEnumerable<AwardRestricConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new AwardRestricConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false, false,
        [
            new ConfigFieldInfo("_iItemID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iReplaceAward", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iRestricid", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iRewardID", ConfigKind.Integral, false)
        ]);
}
