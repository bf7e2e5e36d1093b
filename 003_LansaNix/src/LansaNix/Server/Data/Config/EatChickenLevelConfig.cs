using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

// Generated row structs for the game's gameplay configuration tables.

/// <summary>
/// ROW _iAward: gameplay numeric value. ROW _iCompensate: gameplay numeric value. ROW _iID: gameplay numeric key. ROW _iPointLimit: gameplay numeric value. ROW _iUpgradesClear: gameplay numeric value.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct EatChickenLevelConfig(JsonElement Row)
{
    /// <summary>
    /// Shared by the attribute, Get and All, so the table name lives in one place.
    /// </summary>
    public const string TableName = "EatChickenLevelConfig";

    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    [ConfigField("_iCompensate")]
    public long Compensate => ConfigValue.Integral(Row, "_iCompensate");

    /// <summary>
    /// The key sits third in this table, so column order says nothing about which field is the key.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iPointLimit")]
    public long PointLimit => ConfigValue.Integral(Row, "_iPointLimit");

    [ConfigField("_iUpgradesClear")]
    public long UpgradesClear => ConfigValue.Integral(Row, "_iUpgradesClear");

    /// <summary>
    /// Null when no row has this key; properties are only read once a row exists.
    /// </summary>
    public static EatChickenLevelConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    /// <summary>
    /// Deferred projection: nothing is read until the sequence is enumerated.
    /// </summary>
    public static IEnumerable<EatChickenLevelConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new EatChickenLevelConfig(row));

    /// <summary>
    /// Every field is marked non-nullable, matching the plain long properties above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: [
            new ConfigFieldInfo("_iAward", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iCompensate", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iPointLimit", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iUpgradesClear", ConfigKind.Integral, Optional: false),
        ]);
}
