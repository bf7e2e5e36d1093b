/*
 * Wraps one JSON row of the NPC table as a read-only value. Each property re-reads its key from
 * Row through a ConfigValue helper on every access, because the struct holds nothing but Row and
 * caches no values. The accessor's return type follows the helper it calls: Integral gives long,
 * Number gives double, Ints gives long[], IntRows gives long[][], Text gives string? and Raw gives
 * JsonElement?. The static Get and All methods build these wrappers from rows held by GameData.
 * Info repeats every field key, in the same order as the properties, with the ConfigKind that
 * matches each accessor's helper.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One row of the game's <c>NPCConfig</c> table: behavior, drops, interactions, identity and model data of an NPC.</summary>
[ConfigTable(TableName)]
public readonly record struct NPCConfig(JsonElement Row)
{
    /// <summary>
    /// This name is the lookup key that Get passes to data.Row and that All passes to data.Table,
    /// and it is also the argument of the ConfigTable attribute and of the Info descriptor.
    /// Changing it therefore moves all four to a different table at once. Get pattern-matches the
    /// result of data.Row with "is { } row", so when no row comes back, Get returns null rather
    /// than a wrapper around an empty element. All wraps each value in a LINQ Select, so no rows
    /// are read until the sequence is enumerated.
    /// </summary>
    public const string TableName = "NPCConfig";

    /// <summary><c>_iAI</c> — NPC AI kind.</summary>
    [ConfigField("_iAI")]
    public long Ai => ConfigValue.Integral(Row, "_iAI");

    /// <summary><c>_iAISpecial</c> — special AI.</summary>
    [ConfigField("_iAISpecial")]
    public string? AISpecial => ConfigValue.Text(Row, "_iAISpecial");

    /// <summary><c>_iAttribute</c> — base attribute.</summary>
    [ConfigField("_iAttribute")]
    public long Attribute => ConfigValue.Integral(Row, "_iAttribute");

    /// <summary><c>_iAttributeVariated</c> — base attribute variation.</summary>
    [ConfigField("_iAttributeVariated")]
    public long AttributeVariated => ConfigValue.Integral(Row, "_iAttributeVariated");

    /// <summary><c>_iBattleAttributeVariated</c> — battle attribute variation.</summary>
    [ConfigField("_iBattleAttributeVariated")]
    public long BattleAttributeVariated => ConfigValue.Integral(Row, "_iBattleAttributeVariated");

    /// <summary><c>_iBodyRemainTime</c> — corpse remain time.</summary>
    [ConfigField("_iBodyRemainTime")]
    public long BodyRemainTime => ConfigValue.Integral(Row, "_iBodyRemainTime");

    /// <summary><c>_iUnitID</c> — unit id.</summary>
    [ConfigField("_iUnitID")]
    public long UnitId => ConfigValue.Integral(Row, "_iUnitID");

    /// <summary><c>_iCAward</c>.</summary>
    [ConfigField("_iCAward")]
    public long CAward => ConfigValue.Integral(Row, "_iCAward");

    /// <summary><c>_iCTimes</c>.</summary>
    [ConfigField("_iCTimes")]
    public long[] CTimes => ConfigValue.Ints(Row, "_iCTimes");

    /// <summary><c>_iCamp</c> — camp id.</summary>
    [ConfigField("_iCamp")]
    public long Camp => ConfigValue.Integral(Row, "_iCamp");

    /// <summary><c>_iDistanceType</c> — distance class.</summary>
    [ConfigField("_iDistanceType")]
    public long DistanceType => ConfigValue.Integral(Row, "_iDistanceType");

    /// <summary><c>_iDrop</c> — drop id.</summary>
    [ConfigField("_iDrop")]
    public long Drop => ConfigValue.Integral(Row, "_iDrop");

    /// <summary><c>_iElement</c> — element type.</summary>
    [ConfigField("_iElement")]
    public long Element => ConfigValue.Integral(Row, "_iElement");

    /// <summary>
    /// Reads the "_iID" key, spelled with an uppercase D. The respawn table spells its id key
    /// "_iId", so each table needs its own exact spelling. This key appears in Info as Integral,
    /// which matches the long returned here. Get takes an id argument, but it hands that value to
    /// data.Row and never reads this property itself.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary><c>_iImportantSkill</c> — id of a notable skill.</summary>
    [ConfigField("_iImportantSkill")]
    public long ImportantSkill => ConfigValue.Integral(Row, "_iImportantSkill");

    /// <summary><c>_iInteractDistance</c> — interaction distance.</summary>
    [ConfigField("_iInteractDistance")]
    public double InteractDistance => ConfigValue.Number(Row, "_iInteractDistance");

    /// <summary><c>_iInteractID</c> — <c>NPCInteractConfig</c> ids.</summary>
    [ConfigField("_iInteractID")]
    public long[] InteractId => ConfigValue.Ints(Row, "_iInteractID");

    /// <summary><c>_iInterval</c> — interval.</summary>
    [ConfigField("_iInterval")]
    public long Interval => ConfigValue.Integral(Row, "_iInterval");

    /// <summary><c>_iLevel</c> — NPC level.</summary>
    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    /// <summary><c>_iNPCSubType</c> — NPC sub-type.</summary>
    [ConfigField("_iNPCSubType")]
    public long NPCSubType => ConfigValue.Integral(Row, "_iNPCSubType");

    /// <summary><c>_iNPCType</c> — NPC top-level type.</summary>
    [ConfigField("_iNPCType")]
    public long NPCType => ConfigValue.Integral(Row, "_iNPCType");

    /// <summary><c>_iNeedNotifyGlobalData</c> — whether global data must be notified.</summary>
    [ConfigField("_iNeedNotifyGlobalData")]
    public long NeedNotifyGlobalData => ConfigValue.Integral(Row, "_iNeedNotifyGlobalData");

    /// <summary><c>_iNoSelected</c> — unselectable flag.</summary>
    [ConfigField("_iNoSelected")]
    public long NoSelected => ConfigValue.Integral(Row, "_iNoSelected");

    /// <summary><c>_iNormalDrop</c> — normal drop ids.</summary>
    [ConfigField("_iNormalDrop")]
    public long[] NormalDrop => ConfigValue.Ints(Row, "_iNormalDrop");

    /// <summary><c>_iPrefabRadius</c> — prefab radius.</summary>
    [ConfigField("_iPrefabRadius")]
    public long PrefabRadius => ConfigValue.Integral(Row, "_iPrefabRadius");

    /// <summary><c>_iModelRatio</c> — model scale multiplier.</summary>
    [ConfigField("_iModelRatio")]
    public double ModelRatio => ConfigValue.Number(Row, "_iModelRatio");

    /// <summary><c>_iRace</c> — race id.</summary>
    [ConfigField("_iRace")]
    public long Race => ConfigValue.Integral(Row, "_iRace");

    /// <summary><c>_iSize</c> — size class.</summary>
    [ConfigField("_iSize")]
    public long Size => ConfigValue.Integral(Row, "_iSize");

    /// <summary><c>_iSpeed</c> — movement speed.</summary>
    [ConfigField("_iSpeed")]
    public long Speed => ConfigValue.Integral(Row, "_iSpeed");

    /// <summary><c>_iSubTypeValue</c> — sub-type value.</summary>
    [ConfigField("_iSubTypeValue")]
    public long SubTypeValue => ConfigValue.Integral(Row, "_iSubTypeValue");

    /// <summary><c>_iWildMonsters</c> — wild monster value.</summary>
    [ConfigField("_iWildMonsters")]
    public long WildMonsters => ConfigValue.Integral(Row, "_iWildMonsters");

    /// <summary><c>_kAttriScale</c> — attribute scaling rows.</summary>
    [ConfigField("_kAttriScale")]
    public long[][] AttriScale => ConfigValue.IntRows(Row, "_kAttriScale");

    /// <summary><c>_kBornEventBuff</c> — buffs applied on spawn.</summary>
    [ConfigField("_kBornEventBuff")]
    public long[][] BornEventBuff => ConfigValue.IntRows(Row, "_kBornEventBuff");

    /// <summary><c>_kHeadIcon</c> — head icon.</summary>
    [ConfigField("_kHeadIcon")]
    public string? HeadIcon => ConfigValue.Text(Row, "_kHeadIcon");

    /// <summary><c>_kMultiverseArray</c> — multiverse ids.</summary>
    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    /// <summary>
    /// Name and DisplayName both read through this constant, so they always use the same key: Name
    /// returns the raw id array from Ints, and DisplayName passes the whole Row and this key to
    /// data.TextOf to turn those ids into text. The ConfigField attribute on Name and the "_kName"
    /// entry in Info are written as literals, not with this constant. If the key is renamed, both
    /// literals must be changed by hand, or the metadata will drift from what the accessors
    /// actually read.
    /// </summary>
    private const string NameField = "_kName";

    /// <summary><c>_kName</c> — textbase ids composed into the NPC's display name.</summary>
    [ConfigField("_kName")]
    public long[] Name => ConfigValue.Ints(Row, NameField);

    /// <summary>The <c>Name</c> ids resolved through the game's string table.</summary>
    public string? DisplayName(GameData data) => data.TextOf(Row, NameField);

    /// <summary><c>_kNpcShowCondition</c> — condition controlling whether the NPC is displayed.</summary>
    [ConfigField("_kNpcShowCondition")]
    public long NpcShowCondition => ConfigValue.Integral(Row, "_kNpcShowCondition");

    /// <summary><c>_kNpcTag</c> — tag ids.</summary>
    [ConfigField("_kNpcTag")]
    public long[] NpcTag => ConfigValue.Ints(Row, "_kNpcTag");

    /// <summary><c>_kRespawnSkill</c> — respawn skill id.</summary>
    [ConfigField("_kRespawnSkill")]
    public long RespawnSkill => ConfigValue.Integral(Row, "_kRespawnSkill");

    /// <summary><c>_kSkills</c> — skill ids the NPC can use.</summary>
    [ConfigField("_kSkills")]
    public long[] Skills => ConfigValue.Ints(Row, "_kSkills");

    /// <summary><c>_kTitle</c> — title.</summary>
    [ConfigField("_kTitle")]
    public JsonElement? Title => ConfigValue.Raw(Row, "_kTitle");

    /// <summary><c>_kShowIcon</c> — status icon.</summary>
    [ConfigField("_kShowIcon")]
    public string? ShowIcon => ConfigValue.Text(Row, "_kShowIcon");

    /// <summary>Reads the row with <paramref name="id"/> from the loaded <c>NPCConfig</c> table.</summary>
    public static NPCConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new NPCConfig(row) : null;

    /// <summary>Enumerates every row in the loaded <c>NPCConfig</c> table.</summary>
    public static IEnumerable<NPCConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new NPCConfig(row));

    /// <summary>Describes the table and its fields.</summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iAI", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iAISpecial", ConfigKind.Text, false),
        new ConfigFieldInfo("_iAttribute", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iAttributeVariated", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBattleAttributeVariated", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBodyRemainTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iUnitID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCTimes", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iCamp", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDistanceType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDrop", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iElement", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iImportantSkill", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iInteractDistance", ConfigKind.Number, false),
        new ConfigFieldInfo("_iInteractID", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iInterval", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNPCSubType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNPCType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNeedNotifyGlobalData", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNoSelected", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNormalDrop", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iPrefabRadius", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iModelRatio", ConfigKind.Number, false),
        new ConfigFieldInfo("_iRace", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSize", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSpeed", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSubTypeValue", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iWildMonsters", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kAttriScale", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_kBornEventBuff", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_kHeadIcon", ConfigKind.Text, false),
        new ConfigFieldInfo("_kMultiverseArray", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kName", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kNpcShowCondition", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kNpcTag", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kRespawnSkill", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kSkills", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kTitle", ConfigKind.Raw, false),
        new ConfigFieldInfo("_kShowIcon", ConfigKind.Text, false),
    ]);
}
