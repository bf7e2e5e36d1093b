/*
 * Wraps one JSON row of the SiegeSettlementHonorAward table, exposing an award group id and two
 * integer arrays read on demand. Get and All wrap rows taken from GameData, and Info lists the
 * same three columns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("SiegeSettlementHonorAward")]
public readonly record struct SiegeSettlementHonorAward(JsonElement Row)
{
    public const string TableName = "SiegeSettlementHonorAward";

    [ConfigField("_iAwardGroupID")]
    public long AwardGroupId => ConfigValue.Integral(this.Row, "_iAwardGroupID");

    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(this.Row, "_kMultiverseArray");

    [ConfigField("_kRank")]
    public long[] Rank => ConfigValue.Ints(this.Row, "_kRank");

    public static SiegeSettlementHonorAward? Get(GameData data, long id)
    {
        return data.Row(SiegeSettlementHonorAward.TableName, id) is { } row
            ? new SiegeSettlementHonorAward(row)
            : null;
    }

    public static IEnumerable<SiegeSettlementHonorAward> All(GameData data)
    {
        // Select is deferred, so the table is fetched now but each row is wrapped only as the
        // sequence is enumerated. Every new enumeration wraps the rows again.
        return data.Table(SiegeSettlementHonorAward.TableName).Values.Select(row => new SiegeSettlementHonorAward(row));
    }

    public static ConfigTableInfo Info { get; } =
        new ConfigTableInfo(
            SiegeSettlementHonorAward.TableName,
            false,
            false,
            new[]
            {
                new ConfigFieldInfo("_iAwardGroupID", ConfigKind.Integral, false),
                new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Ints, false),
                new ConfigFieldInfo("_kRank", ConfigKind.Ints, false)
            });
}
