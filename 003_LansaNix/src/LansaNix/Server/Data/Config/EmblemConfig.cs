using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

// Generated row structs for the game's gameplay configuration tables.

/// <summary>
/// ROW _iID: gameplay numeric key. ROW _iSeasonPower: gameplay numeric value. ROW _iSubAttributeGroup: gameplay numeric value. ROW _kInitialMark: generic row whose GameMaker type is array. ROW _kPrimaryAttribute: generic row whose GameMaker type is array. ROW _kPrimaryAttributeLvUp: generic row whose GameMaker type is array. ROW _kSubAttributeNum: generic row whose GameMaker type is array.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct EmblemConfig(JsonElement Row)
{
    /// <summary>
    /// Shared by the attribute and by Get and All.
    /// </summary>
    public const string TableName = "EmblemConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iSeasonPower")]
    public long SeasonPower => ConfigValue.Integral(Row, "_iSeasonPower");

    [ConfigField("_iSubAttributeGroup")]
    public long SubAttributeGroup => ConfigValue.Integral(Row, "_iSubAttributeGroup");

    /// <summary>
    /// Each list field is read as rows of integers and rebuilt from JSON on every access, so read
    /// it once when it is used in a loop.
    /// </summary>
    [ConfigField("_kInitialMark")]
    public long[][] InitialMark => ConfigValue.IntRows(Row, "_kInitialMark");

    [ConfigField("_kPrimaryAttribute")]
    public long[][] PrimaryAttribute => ConfigValue.IntRows(Row, "_kPrimaryAttribute");

    /// <summary>
    /// A separate row list from the primary attribute; nothing here ties the two lists to the same
    /// length.
    /// </summary>
    [ConfigField("_kPrimaryAttributeLvUp")]
    public long[][] PrimaryAttributeLvUp => ConfigValue.IntRows(Row, "_kPrimaryAttributeLvUp");

    [ConfigField("_kSubAttributeNum")]
    public long[][] SubAttributeNum => ConfigValue.IntRows(Row, "_kSubAttributeNum");

    /// <summary>
    /// Null when no emblem has this key.
    /// </summary>
    public static EmblemConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    /// <summary>
    /// Rows are wrapped lazily and come in table order.
    /// </summary>
    public static IEnumerable<EmblemConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new EmblemConfig(row));

    /// <summary>
    /// The four list fields are marked IntRows and the three scalar ones Integral, matching the
    /// properties above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: [
            new ConfigFieldInfo("_iID", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iSeasonPower", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_iSubAttributeGroup", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_kInitialMark", ConfigKind.IntRows, Optional: false),
            new ConfigFieldInfo("_kPrimaryAttribute", ConfigKind.IntRows, Optional: false),
            new ConfigFieldInfo("_kPrimaryAttributeLvUp", ConfigKind.IntRows, Optional: false),
            new ConfigFieldInfo("_kSubAttributeNum", ConfigKind.IntRows, Optional: false),
        ]);
}
