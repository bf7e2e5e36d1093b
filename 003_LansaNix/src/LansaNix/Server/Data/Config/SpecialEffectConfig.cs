/*
 * Reads one row of the SpecialEffectConfig table through typed accessors over the stored
 * JsonElement. Its columns use four shapes: integers for group, id, the other-description flag and
 * power; a text array for description data; an integer array for the other description; integer
 * rows for the special effect; and raw JSON for the effect description. The group id is the first
 * column and the id the second, and Get passes an id to GameData.Row. Info repeats the same eight
 * columns with matching kinds.
 */
using System.Text.Json;

/// <summary>
/// SpecialEffectConfig (特效表) — Row[0]=_iGroupID | Row[1]=_iID | Row[2]=_iIsOtherDesc | Row[3]=_iPower | Row[4]=_kDescData | Row[5]=_kOtherDesc | Row[6]=_kSpecialEffect | Row[7]=_iEffectDesc
/// </summary>
namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct SpecialEffectConfig(JsonElement Row) {
    public const string TableName = "SpecialEffectConfig";
    [ConfigField("_iGroupID")] public long GroupId => ConfigValue.Integral(Row, "_iGroupID");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iIsOtherDesc")] public long IsOtherDesc => ConfigValue.Integral(Row, "_iIsOtherDesc");
    [ConfigField("_iPower")] public long Power => ConfigValue.Integral(Row, "_iPower");
    [ConfigField("_kDescData")] public string[] DescData => ConfigValue.Texts(Row, "_kDescData");
    [ConfigField("_kOtherDesc")] public long[] OtherDesc => ConfigValue.Ints(Row, "_kOtherDesc");
    [ConfigField("_kSpecialEffect")] public long[][] SpecialEffect => ConfigValue.IntRows(Row, "_kSpecialEffect");
    [ConfigField("_iEffectDesc")] public JsonElement? EffectDesc => ConfigValue.Raw(Row, "_iEffectDesc");
    public static SpecialEffectConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new(row) : null;
    public static IEnumerable<SpecialEffectConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new SpecialEffectConfig(row));
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
        new("_iGroupID", ConfigKind.Integral, false),
        new("_iID", ConfigKind.Integral, false),
        new("_iIsOtherDesc", ConfigKind.Integral, false),
        new("_iPower", ConfigKind.Integral, false),
        new("_kDescData", ConfigKind.Texts, false),
        new("_kOtherDesc", ConfigKind.Ints, false),
        new("_kSpecialEffect", ConfigKind.IntRows, false),
        new("_iEffectDesc", ConfigKind.Raw, false),
    ]);
}
