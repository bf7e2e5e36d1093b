/*
 * Wraps one JSON row of the SiegeSettlementSeniorAward table. Unlike the primary and honor award
 * tables, it has no rank column, only a group id and one integer array. Get, All and Info follow
 * the same pattern as those tables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("SiegeSettlementSeniorAward")]
public readonly record struct SiegeSettlementSeniorAward(JsonElement Row)
{
    public const string TableName = "SiegeSettlementSeniorAward";

    [ConfigField("_iAwardGroupID")]
    public long AwardGroupId => ConfigValue.Integral(this.Row, "_iAwardGroupID");

    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(this.Row, "_kMultiverseArray");

    public static SiegeSettlementSeniorAward? Get(GameData data, long id)
    {
        return data.Row(SiegeSettlementSeniorAward.TableName, id) is { } row
            ? new SiegeSettlementSeniorAward(row)
            : null;
    }

    public static IEnumerable<SiegeSettlementSeniorAward> All(GameData data)
    {
        return data.Table(SiegeSettlementSeniorAward.TableName).Values.Select(row => new SiegeSettlementSeniorAward(row));
    }

    public static ConfigTableInfo Info { get; } =
        new ConfigTableInfo(
            SiegeSettlementSeniorAward.TableName,
            false,
            false,
            new[]
            {
                new ConfigFieldInfo("_iAwardGroupID", ConfigKind.Integral, false),
                new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Ints, false)
            });
}
