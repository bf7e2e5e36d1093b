/*
 * Wraps a CampFireAffixNewConfig row in a record struct whose five properties read their keys
 * through ConfigValue when used, one of them as rows of integers. It offers Get and All over the
 * GameData table.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct CampFireAffixNewConfig(JsonElement Row)
{
    public const string TableName = "CampFireAffixNewConfig";

    public static ConfigTableInfo Info { get; } = new(TableName, false, false,
    [
        new ConfigFieldInfo("_iActionParams", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_iActionType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDelayTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPhase", ConfigKind.Integral, false),
    ]);

    /// <summary>
    /// Read as IntRows, so each element is its own long[] row.
    /// </summary>
    [ConfigField("_iActionParams")]
    public long[][] ActionParams => ConfigValue.IntRows(Row, "_iActionParams");

    [ConfigField("_iActionType")]
    public long ActionType => ConfigValue.Integral(Row, "_iActionType");

    [ConfigField("_iDelayTime")]
    public long DelayTime => ConfigValue.Integral(Row, "_iDelayTime");

    /// <summary>
    /// The key is spelled _iId here, not _iID as in the buff tables, and the string passed must
    /// keep that spelling.
    /// </summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iPhase")]
    public long Phase => ConfigValue.Integral(Row, "_iPhase");

    /// <summary>
    /// Yields null rather than a default struct when the id has no row, so callers check HasValue
    /// before reading properties.
    /// </summary>
    public static CampFireAffixNewConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new CampFireAffixNewConfig(row) : null;

    public static IEnumerable<CampFireAffixNewConfig> All(GameData data)
        => from row in data.Table(TableName).Values select new CampFireAffixNewConfig(row);
}
