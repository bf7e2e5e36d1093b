/*
 * Wraps one JSON row of the SiegeSettlementPrimaryAward table. Its columns and methods match the
 * honor award table's: the group id and two integer arrays are read from the row on each access,
 * and Get and All build wrappers from GameData.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("SiegeSettlementPrimaryAward")]
public readonly record struct SiegeSettlementPrimaryAward(JsonElement Row)
{
    public const string TableName = "SiegeSettlementPrimaryAward";

    [ConfigField("_iAwardGroupID")]
    public long AwardGroupId => ConfigValue.Integral(this.Row, "_iAwardGroupID");

    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(this.Row, "_kMultiverseArray");

    [ConfigField("_kRank")]
    public long[] Rank => ConfigValue.Ints(this.Row, "_kRank");

    public static SiegeSettlementPrimaryAward? Get(GameData data, long id)
    {
        // The id goes to GameData.Row unchanged, so that lookup decides which key it matches. A
        // missing row gives null.
        return data.Row(SiegeSettlementPrimaryAward.TableName, id) is { } row
            ? new SiegeSettlementPrimaryAward(row)
            : null;
    }

    public static IEnumerable<SiegeSettlementPrimaryAward> All(GameData data)
    {
        return data.Table(SiegeSettlementPrimaryAward.TableName).Values.Select(row => new SiegeSettlementPrimaryAward(row));
    }

    /// <summary>
    /// The field entries mirror the ConfigField keys above in order, each with its value kind.
    /// </summary>
    public static ConfigTableInfo Info { get; } =
        new ConfigTableInfo(
            SiegeSettlementPrimaryAward.TableName,
            false,
            false,
            new[]
            {
                new ConfigFieldInfo("_iAwardGroupID", ConfigKind.Integral, false),
                new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Ints, false),
                new ConfigFieldInfo("_kRank", ConfigKind.Ints, false)
            });
}
