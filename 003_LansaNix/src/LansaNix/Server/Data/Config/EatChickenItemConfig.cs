using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

// Generated row structs for the game's gameplay configuration tables.

/// <summary>
/// ROW _iID: gameplay numeric key. ROW _iSkill: gameplay numeric value. ROW _kAttribute: generic row whose GameMaker type is array. ROW _iType: gameplay numeric key. ROW _iSubType: gameplay numeric key. ROW _iQuality: gameplay numeric value. ROW _iWeight: positive weight; relevant for random selection and probability tables. ROW _iStackLimit: gameplay numeric value. ROW _iMaxQuantity: gameplay numeric value. ROW _iCd: gameplay numeric value. ROW _iUpgradeItem: gameplay numeric key.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct EatChickenItemConfig(JsonElement Row)
{
    /// <summary>
    /// Name used both by the attribute and by every lookup below, so renaming it changes which
    /// table all of them read.
    /// </summary>
    public const string TableName = "EatChickenItemConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iSkill")]
    public long Skill => ConfigValue.Integral(Row, "_iSkill");

    /// <summary>
    /// Read as a list of integer rows rather than a single value; each access builds new arrays
    /// from the JSON row.
    /// </summary>
    [ConfigField("_kAttribute")]
    public long[][] Attribute => ConfigValue.IntRows(Row, "_kAttribute");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    [ConfigField("_iSubType")]
    public long SubType => ConfigValue.Integral(Row, "_iSubType");

    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    /// <summary>
    /// Read as a plain integer with no range check here, so zero or negative values reach callers
    /// unchanged.
    /// </summary>
    [ConfigField("_iWeight")]
    public long Weight => ConfigValue.Integral(Row, "_iWeight");

    [ConfigField("_iStackLimit")]
    public long StackLimit => ConfigValue.Integral(Row, "_iStackLimit");

    [ConfigField("_iMaxQuantity")]
    public long MaxQuantity => ConfigValue.Integral(Row, "_iMaxQuantity");

    [ConfigField("_iCd")]
    public long Cd => ConfigValue.Integral(Row, "_iCd");

    [ConfigField("_iUpgradeItem")]
    public long UpgradeItem => ConfigValue.Integral(Row, "_iUpgradeItem");

    /// <summary>
    /// Listed in the field metadata below but not in the summary above; the metadata is what
    /// describes the table's shape.
    /// </summary>
    [ConfigField("_iUpdateCount")]
    public long UpdateCount => ConfigValue.Integral(Row, "_iUpdateCount");

    /// <summary>
    /// Returns null when the table holds no row for this key, so callers must handle a missing
    /// item.
    /// </summary>
    public static EatChickenItemConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    /// <summary>
    /// Wraps every row lazily; each enumeration reads the table again, and rows come in the table's
    /// own order.
    /// </summary>
    public static IEnumerable<EatChickenItemConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new EatChickenItemConfig(row));

    /// <summary>
    /// Field list must match the properties above in name and kind; a field added to only one side
    /// goes out of step.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: [
            new ConfigFieldInfo("_iID", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iSkill", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_kAttribute", ConfigKind.IntRows, Optional: false),
            new ConfigFieldInfo("_iType", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iSubType", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iQuality", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iWeight", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iStackLimit", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iMaxQuantity", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iCd", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iUpgradeItem", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iUpdateCount", ConfigKind.Integral, Optional: false),
        ]);
}
