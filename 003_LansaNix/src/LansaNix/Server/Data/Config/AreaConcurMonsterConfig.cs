/*
 * Reads one AreaConcurMonsterConfig row, a JsonElement, through properties that call ConfigValue
 * on every access. The four scalar columns use Integral and the jagged _kMonsterAward column uses
 * IntRows. Get looks a row up by key, All wraps each row, and Info describes the same columns.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Generated row view for `AreaConcurMonsterConfig`; primary key: `_iID`.</summary>
[ConfigTable("AreaConcurMonsterConfig")]
public readonly record struct AreaConcurMonsterConfig(JsonElement Row)
{
    /// <summary>
    /// Shared by Get and All, so it has to match the name under which GameData holds this table.
    /// </summary>
    public const string TableName = "AreaConcurMonsterConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iMap")]
    public long Map => ConfigValue.Integral(Row, "_iMap");

    [ConfigField("_iNpc")]
    public long Npc => ConfigValue.Integral(Row, "_iNpc");

    [ConfigField("_iScoreLimit")]
    public long ScoreLimit => ConfigValue.Integral(Row, "_iScoreLimit");

    [ConfigField("_kMonsterAward")]
    public long[][] MonsterAward => ConfigValue.IntRows(Row, "_kMonsterAward");

    /// <summary>Gets a generated config row by primary key.</summary>
    public static AreaConcurMonsterConfig? Get(GameData data, long id)
    {
        // When data.Row yields null for the key, the pattern fails and the method returns null
        // rather than a default struct.
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    /// <summary>Enumerates every row in the source table.</summary>
    public static IEnumerable<AreaConcurMonsterConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new AreaConcurMonsterConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new("AreaConcurMonsterConfig", false, false, [new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iMap", ConfigKind.Integral, false), new ConfigFieldInfo("_iNpc", ConfigKind.Integral, false), new ConfigFieldInfo("_iScoreLimit", ConfigKind.Integral, false), new ConfigFieldInfo("_kMonsterAward", ConfigKind.IntRows, false)]);
}
