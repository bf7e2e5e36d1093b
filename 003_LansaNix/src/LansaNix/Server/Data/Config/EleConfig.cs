using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

// Generated row structs for the game's gameplay configuration tables.

/// <summary>
/// ROW _iEarth: gameplay numeric value. ROW _iFire: gameplay numeric value. ROW _iGhost: gameplay numeric value. ROW _iHoly: gameplay numeric value. ROW _iNone: gameplay numeric value. ROW _iPoison: gameplay numeric value. ROW _iShadow: gameplay numeric value. ROW _iUndead: gameplay numeric value. ROW _iWater: gameplay numeric value. ROW _iWind: gameplay numeric value. ROW _iID: gameplay numeric key.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct EleConfig(JsonElement Row)
{
    /// <summary>
    /// Table name shared by the attribute and the lookups.
    /// </summary>
    public const string TableName = "EleConfig";

    /// <summary>
    /// Each element column is read independently as an integer; none is scaled or checked against
    /// the others here.
    /// </summary>
    [ConfigField("_iEarth")]
    public long Earth => ConfigValue.Integral(Row, "_iEarth");

    [ConfigField("_iFire")]
    public long Fire => ConfigValue.Integral(Row, "_iFire");

    [ConfigField("_iGhost")]
    public long Ghost => ConfigValue.Integral(Row, "_iGhost");

    [ConfigField("_iHoly")]
    public long Holy => ConfigValue.Integral(Row, "_iHoly");

    /// <summary>
    /// Named None after the column; this is an ordinary number, not an absent value.
    /// </summary>
    [ConfigField("_iNone")]
    public long None => ConfigValue.Integral(Row, "_iNone");

    [ConfigField("_iPoison")]
    public long Poison => ConfigValue.Integral(Row, "_iPoison");

    [ConfigField("_iShadow")]
    public long Shadow => ConfigValue.Integral(Row, "_iShadow");

    [ConfigField("_iUndead")]
    public long Undead => ConfigValue.Integral(Row, "_iUndead");

    [ConfigField("_iWater")]
    public long Water => ConfigValue.Integral(Row, "_iWater");

    [ConfigField("_iWind")]
    public long Wind => ConfigValue.Integral(Row, "_iWind");

    /// <summary>
    /// The key column comes last in this table; lookups go through Get rather than through its
    /// position.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Null when the key is missing, so callers must not assume every element id has a row.
    /// </summary>
    public static EleConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    /// <summary>
    /// Lazy: every pass over the result rereads the table.
    /// </summary>
    public static IEnumerable<EleConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new EleConfig(row));

    /// <summary>
    /// Order and kinds here follow the properties above one for one, eleven fields in all.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: [
            new ConfigFieldInfo("_iEarth", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iFire", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iGhost", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iHoly", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iNone", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iPoison", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iShadow", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iUndead", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iWater", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iWind", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, Optional: false),
        ]);
}
