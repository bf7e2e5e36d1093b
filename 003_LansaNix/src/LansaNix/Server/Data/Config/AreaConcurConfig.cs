/*
 * Wraps one AreaConcurConfig row, a JsonElement, and reads it on every property access. The five
 * integer columns go through ConfigValue.Integral and the nested _kAreaStageAward column through
 * ConfigValue.IntRows. Get and All both reach the table by TableName: Get finds one row by key and
 * All walks every row.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Generated row view for `AreaConcurConfig`; primary key: `_iID`.</summary>
[ConfigTable("AreaConcurConfig")]
public readonly record struct AreaConcurConfig(JsonElement Row)
{
    public const string TableName = "AreaConcurConfig";

    [ConfigField("_iArea")]
    public long Area => ConfigValue.Integral(Row, "_iArea");

    [ConfigField("_iAreaDropAward")]
    public long AreaDropAward => ConfigValue.Integral(Row, "_iAreaDropAward");

    [ConfigField("_iAreaLimit")]
    public long AreaLimit => ConfigValue.Integral(Row, "_iAreaLimit");

    [ConfigField("_iCondition")]
    public long Condition => ConfigValue.Integral(Row, "_iCondition");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Read with IntRows rather than Integral, so it yields a jagged long[][], and its Info entry
    /// below uses ConfigKind.IntRows.
    /// </summary>
    [ConfigField("_kAreaStageAward")]
    public long[][] AreaStageAward => ConfigValue.IntRows(Row, "_kAreaStageAward");

    /// <summary>Gets a generated config row by primary key.</summary>
    public static AreaConcurConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    /// <summary>Enumerates every row in the source table.</summary>
    public static IEnumerable<AreaConcurConfig> All(GameData data)
    {
        // Select is deferred, so wrappers are built only as the result is enumerated, while the
        // table lookup itself runs as soon as All is called.
        return data.Table(TableName).Values.Select(row => new AreaConcurConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new("AreaConcurConfig", false, false, [new ConfigFieldInfo("_iArea", ConfigKind.Integral, false), new ConfigFieldInfo("_iAreaDropAward", ConfigKind.Integral, false), new ConfigFieldInfo("_iAreaLimit", ConfigKind.Integral, false), new ConfigFieldInfo("_iCondition", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_kAreaStageAward", ConfigKind.IntRows, false)]);
}
