/*
 * Gives typed, read-only access to one row of the TenGameplayConfig table, decoding each field
 * from the wrapped JSON through ConfigValue each time a property is read. Get and All go through
 * GameData for one keyed row or the whole table. Info lists the same seven fields and kinds, so it
 * has to change together with the properties.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>10_GameplayRestrictions - 玩法限制</summary>
[ConfigTable("TenGameplayConfig")]
public readonly record struct TenGameplayConfig(JsonElement Row)
{
    public const string TableName = "TenGameplayConfig";

    [ConfigField("_iDifficulty")]
    public long Difficulty => ConfigValue.Integral(Row, "_iDifficulty");

    [ConfigField("_iDungeonType")]
    public long DungeonType => ConfigValue.Integral(Row, "_iDungeonType");

    [ConfigField("_iGroup")]
    public long Group => ConfigValue.Integral(Row, "_iGroup");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    [ConfigField("_kBoss")]
    public long[][] Boss => ConfigValue.IntRows(Row, "_kBoss");

    [ConfigField("_kLimit")]
    public long[] Limit => ConfigValue.Ints(Row, "_kLimit");

    public static TenGameplayConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new TenGameplayConfig(row) : null;
    }

    public static IEnumerable<TenGameplayConfig> All(GameData data)
    {
        return from row in data.Table(TableName).Values select new TenGameplayConfig(row);
    }

    /// <summary>
    /// Each entry's name and kind must match the ConfigField attribute and ConfigValue call of its
    /// property, for example _kBoss as IntRows and _kLimit as Ints.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("TenGameplayConfig", false, false, new ConfigFieldInfo[] { new("_iDifficulty", ConfigKind.Integral, false), new("_iDungeonType", ConfigKind.Integral, false), new("_iGroup", ConfigKind.Integral, false), new("_iID", ConfigKind.Integral, false), new("_iType", ConfigKind.Integral, false), new("_kBoss", ConfigKind.IntRows, false), new("_kLimit", ConfigKind.Ints, false) });
}
