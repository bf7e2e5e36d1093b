/*
 * Wraps one ItemConfig row, thirty-nine fields, as a readonly record struct over the JsonElement,
 * with each property calling the ConfigValue reader for its kind. Scalars come back as long, lists
 * as long[], nested lists as long[][], three fields as string and two as raw JSON. GameData
 * supplies rows through Get and All, and Info lists every key and kind in property order. The
 * nested UseEffectType names known first numbers of a use-effect entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("ItemConfig")]
public readonly record struct ItemConfig(JsonElement Row) {
    public const string TableName = "ItemConfig";

    /// <summary>
    /// _QuickUse is the only key without an _i or _k prefix, and it is read as a list of integers.
    /// </summary>
    [ConfigField("_QuickUse")]
    public long[] QuickUse => ConfigValue.Ints(Row, "_QuickUse");
    [ConfigField("_iAuction")]
    public long Auction => ConfigValue.Integral(Row, "_iAuction");
    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");
    [ConfigField("_iBagTab")]
    public long BagTab => ConfigValue.Integral(Row, "_iBagTab");
    /// <summary>
    /// The property is named Cd but the key stays _iCD; the string literal, not the property name,
    /// decides what is read.
    /// </summary>
    [ConfigField("_iCD")]
    public long Cd => ConfigValue.Integral(Row, "_iCD");
    [ConfigField("_iCardGroup")]
    public long CardGroup => ConfigValue.Integral(Row, "_iCardGroup");
    [ConfigField("_iCardPart")]
    public long CardPart => ConfigValue.Integral(Row, "_iCardPart");
    /// <summary>
    /// Read with Raw as a nullable JsonElement, so callers handle null and decode the shape
    /// themselves.
    /// </summary>
    [ConfigField("_iDescription")]
    public JsonElement? Description => ConfigValue.Raw(Row, "_iDescription");
    [ConfigField("_iEnchantSlot")]
    public long EnchantSlot => ConfigValue.Integral(Row, "_iEnchantSlot");
    [ConfigField("_iEquipId")]
    public long EquipId => ConfigValue.Integral(Row, "_iEquipId");
    [ConfigField("_iEquipPart")]
    public long EquipPart => ConfigValue.Integral(Row, "_iEquipPart");
    [ConfigField("_iGroupUse")]
    public long GroupUse => ConfigValue.Integral(Row, "_iGroupUse");
    /// <summary>
    /// The key is _iID with upper-case ID, unlike InteractPerformance's _iId; each table's own
    /// spelling must match in attribute, accessor and Info.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iIfSameCard")]
    public long IfSameCard => ConfigValue.Integral(Row, "_iIfSameCard");
    [ConfigField("_iIsEleCard")]
    public long IsEleCard => ConfigValue.Integral(Row, "_iIsEleCard");
    [ConfigField("_iIsUse")]
    public long IsUse => ConfigValue.Integral(Row, "_iIsUse");
    [ConfigField("_iLevelNeed")]
    public long LevelNeed => ConfigValue.Integral(Row, "_iLevelNeed");
    /// <summary>
    /// Name is read as integers, not text.
    /// </summary>
    [ConfigField("_iName")]
    public long[] Name => ConfigValue.Ints(Row, "_iName");
    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");
    [ConfigField("_iSeasonResetType")]
    public long SeasonResetType => ConfigValue.Integral(Row, "_iSeasonResetType");
    [ConfigField("_iSexNeed")]
    public long SexNeed => ConfigValue.Integral(Row, "_iSexNeed");
    [ConfigField("_iSort")]
    public long Sort => ConfigValue.Integral(Row, "_iSort");
    [ConfigField("_iStackLimit")]
    public long StackLimit => ConfigValue.Integral(Row, "_iStackLimit");
    [ConfigField("_iSubType")]
    public long SubType => ConfigValue.Integral(Row, "_iSubType");
    [ConfigField("_iTimeBoundEnum")]
    public long TimeBoundEnum => ConfigValue.Integral(Row, "_iTimeBoundEnum");
    [ConfigField("_iTrade")]
    public long Trade => ConfigValue.Integral(Row, "_iTrade");
    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");
    /// <summary>
    /// Also raw JSON: going by the UseEffectType comments, an entry [201, 0, 12] starts with 201,
    /// matching Mount, with duration 0 meaning no expiry and 12 as the mount id. Callers compare
    /// the first number with the enum themselves.
    /// </summary>
    [ConfigField("_iUseEffect")]
    public JsonElement? UseEffect => ConfigValue.Raw(Row, "_iUseEffect");
    [ConfigField("_kCDGroup")]
    public long[] CDGroup => ConfigValue.Ints(Row, "_kCDGroup");
    /// <summary>
    /// Despite the _k prefix shared with list and text keys, _kCanCart is read as one integer, as
    /// Info also records.
    /// </summary>
    [ConfigField("_kCanCart")]
    public long CanCart => ConfigValue.Integral(Row, "_kCanCart");
    /// <summary>
    /// IntRows yields long[][], each inner array being one row of integers; Decompose below is read
    /// the same way.
    /// </summary>
    [ConfigField("_kCombine")]
    public long[][] Combine => ConfigValue.IntRows(Row, "_kCombine");
    [ConfigField("_kDecompose")]
    public long[][] Decompose => ConfigValue.IntRows(Row, "_kDecompose");
    [ConfigField("_kIcon")]
    public string Icon => ConfigValue.Text(Row, "_kIcon");
    [ConfigField("_kJobNeed")]
    public long[] JobNeed => ConfigValue.Ints(Row, "_kJobNeed");
    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");
    [ConfigField("_kParam1")]
    public string Param1 => ConfigValue.Text(Row, "_kParam1");
    [ConfigField("_kPic")]
    public string Pic => ConfigValue.Text(Row, "_kPic");
    [ConfigField("_kTimeBoundPara")]
    public long[] TimeBoundPara => ConfigValue.Ints(Row, "_kTimeBoundPara");
    [ConfigField("_kUseTimes")]
    public long[] UseTimes => ConfigValue.Ints(Row, "_kUseTimes");

    /// <summary>
    /// Returns null when data.Row finds nothing for id; otherwise the row is wrapped without
    /// checking that its _iID equals id.
    /// </summary>
    public static ItemConfig? Get(GameData data, long id) { JsonElement? row = data.Row(TableName, id); return row is null ? null : new(row.Value); }
    /// <summary>
    /// Select is lazy, so wrappers are built while the sequence is iterated, again on each pass.
    /// </summary>
    public static IEnumerable<ItemConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new ItemConfig(row));
    /// <summary>
    /// Any field added, renamed or retyped above needs the same change in this list.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] {
        new("_QuickUse", ConfigKind.Ints),
        new("_iAuction", ConfigKind.Integral),
        new("_iAward", ConfigKind.Integral),
        new("_iBagTab", ConfigKind.Integral),
        new("_iCD", ConfigKind.Integral),
        new("_iCardGroup", ConfigKind.Integral),
        new("_iCardPart", ConfigKind.Integral),
        new("_iDescription", ConfigKind.Raw),
        new("_iEnchantSlot", ConfigKind.Integral),
        new("_iEquipId", ConfigKind.Integral),
        new("_iEquipPart", ConfigKind.Integral),
        new("_iGroupUse", ConfigKind.Integral),
        new("_iID", ConfigKind.Integral),
        new("_iIfSameCard", ConfigKind.Integral),
        new("_iIsEleCard", ConfigKind.Integral),
        new("_iIsUse", ConfigKind.Integral),
        new("_iLevelNeed", ConfigKind.Integral),
        new("_iName", ConfigKind.Ints),
        new("_iQuality", ConfigKind.Integral),
        new("_iSeasonResetType", ConfigKind.Integral),
        new("_iSexNeed", ConfigKind.Integral),
        new("_iSort", ConfigKind.Integral),
        new("_iStackLimit", ConfigKind.Integral),
        new("_iSubType", ConfigKind.Integral),
        new("_iTimeBoundEnum", ConfigKind.Integral),
        new("_iTrade", ConfigKind.Integral),
        new("_iType", ConfigKind.Integral),
        new("_iUseEffect", ConfigKind.Raw),
        new("_kCDGroup", ConfigKind.Ints),
        new("_kCanCart", ConfigKind.Integral),
        new("_kCombine", ConfigKind.IntRows),
        new("_kDecompose", ConfigKind.IntRows),
        new("_kIcon", ConfigKind.Text),
        new("_kJobNeed", ConfigKind.Ints),
        new("_kMultiverseArray", ConfigKind.Ints),
        new("_kParam1", ConfigKind.Text),
        new("_kPic", ConfigKind.Text),
        new("_kTimeBoundPara", ConfigKind.Ints),
        new("_kUseTimes", ConfigKind.Ints)
    });

    /// <summary>The first number of a _iUseEffect entry: what using the item does.</summary>
    public enum UseEffectType
    {
        /// <summary>[201, duration in seconds (0 for ever), mount id]: unlocks a mount.</summary>
        Mount = 201,
    }
}
