/*
 * Wraps one WardRobeConfig JSON row, exposing integral flags and scores, a list of integer rows
 * and one text field, each read through ConfigValue whenever it is accessed. Get and All build
 * wrappers from GameData rows, and Info records the eleven field names and kinds that the
 * attributes also declare, so the three lists must be edited together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config;

[ConfigTable("WardRobeConfig")]
public readonly record struct WardRobeConfig(JsonElement Row) {

    public const string TableName = "WardRobeConfig";

    [ConfigField("_iDefaultLightUp")]    public long DefaultLightUp         => ConfigValue.Integral(Row, "_iDefaultLightUp");
    [ConfigField("_iDisable")]    public long Disable         => ConfigValue.Integral(Row, "_iDisable");
    [ConfigField("_iFashionScore")]    public long FashionScore         => ConfigValue.Integral(Row, "_iFashionScore");
    /// <summary>
    /// Read from the row's own _iID field; it is independent of the id passed to Get, which
    /// GameData uses for the lookup.
    /// </summary>
    [ConfigField("_iID")]    public long Id         => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iMain")]    public long Main         => ConfigValue.Integral(Row, "_iMain");
    [ConfigField("_iQuality")]    public long Quality         => ConfigValue.Integral(Row, "_iQuality");
    [ConfigField("_iSexNeed")]    public long SexNeed         => ConfigValue.Integral(Row, "_iSexNeed");
    [ConfigField("_iSystemID")]    public long SystemId         => ConfigValue.Integral(Row, "_iSystemID");
    [ConfigField("_iType")]    public long Type         => ConfigValue.Integral(Row, "_iType");
    /// <summary>
    /// Returned as a jagged array, so each inner array can have its own length and callers should
    /// check lengths before indexing.
    /// </summary>
    [ConfigField("_kMaterial")]    public long[][] Material         => ConfigValue.IntRows(Row, "_kMaterial");
    /// <summary>
    /// The only text field here; its kind in Info is Text, matching ConfigValue.Text in the getter.
    /// </summary>
    [ConfigField("_kIconB")]    public string IconB         => ConfigValue.Text(Row, "_kIconB");

    /// <summary>
    /// Record-struct equality compares the wrapped JsonElement, not the field values read from it.
    /// </summary>
    public static WardRobeConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new WardRobeConfig(row) : null;

    public static IEnumerable<WardRobeConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new WardRobeConfig(row));

    /// <summary>
    /// The kinds here must match the ConfigValue reader each getter uses, for example IntRows for
    /// _kMaterial.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [
        new ConfigFieldInfo("_iDefaultLightUp", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDisable", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iFashionScore", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMain", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iQuality", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSexNeed", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSystemID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kMaterial", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_kIconB", ConfigKind.Text, false),
    ]);
}
