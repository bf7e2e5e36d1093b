/*
 * Wraps one row of the PetStarConfig table with typed read-only properties, each of which parses
 * its column from the stored JSON element when read. The columns come in four shapes: single
 * integers, flat integer lists, lists of integer rows, and two columns kept as raw JSON. Get and
 * All obtain rows from GameData. Info records all fifteen columns with matching kinds, so a
 * column's attribute, its ConfigValue call and its Info entry must change together.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PetStarConfig")]
public readonly record struct PetStarConfig
{
    public const string TableName = "PetStarConfig";

    public PetStarConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    /// <summary>
    /// A default instance holds an undefined JsonElement, since only the constructor or an init
    /// assignment sets Row.
    /// </summary>
    public JsonElement Row { get; init; }

    [ConfigField("_iBaseAttr")]
    public long BaseAttr => ConfigValue.Integral(Row, "_iBaseAttr");

    [ConfigField("_iFightOrAssistStrengthMultiple")]
    public long FightOrAssistStrengthMultiple => ConfigValue.Integral(Row, "_iFightOrAssistStrengthMultiple");

    [ConfigField("_iPassiveMain")]
    public long PassiveMain => ConfigValue.Integral(Row, "_iPassiveMain");

    [ConfigField("_iPetID")]
    public long PetId => ConfigValue.Integral(Row, "_iPetID");

    [ConfigField("_iProtectSkill")]
    public long ProtectSkill => ConfigValue.Integral(Row, "_iProtectSkill");

    [ConfigField("_iStage")]
    public long Stage => ConfigValue.Integral(Row, "_iStage");

    [ConfigField("_iStar")]
    public long Star => ConfigValue.Integral(Row, "_iStar");

    [ConfigField("_iStarAssistStrength")]
    public long StarAssistStrength => ConfigValue.Integral(Row, "_iStarAssistStrength");

    [ConfigField("_iStarFightStrength")]
    public long StarFightStrength => ConfigValue.Integral(Row, "_iStarFightStrength");

    [ConfigField("_kActiveSkill")]
    public long[] ActiveSkill => ConfigValue.Ints(Row, "_kActiveSkill");

    /// <summary>
    /// This column is kept as raw JSON rather than converted to numbers, so callers must check the
    /// nullable result and walk the element's structure themselves; the same holds for StageSkill.
    /// </summary>
    [ConfigField("_kAssistSkill")]
    public JsonElement? AssistSkill => ConfigValue.Raw(Row, "_kAssistSkill");

    /// <summary>
    /// Each inner array is one row of the column, so CollectAttr[1][0] is the first number of the
    /// second row.
    /// </summary>
    [ConfigField("_kCollectAttr")]
    public long[][] CollectAttr => ConfigValue.IntRows(Row, "_kCollectAttr");

    [ConfigField("_kFightSkill")]
    public long[][] FightSkill => ConfigValue.IntRows(Row, "_kFightSkill");

    [ConfigField("_kPiece")]
    public long[] Piece => ConfigValue.Ints(Row, "_kPiece");

    [ConfigField("_kStageSkill")]
    public JsonElement? StageSkill => ConfigValue.Raw(Row, "_kStageSkill");

    public static PetStarConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PetStarConfig(row) : null;

    /// <summary>
    /// This is deferred: rows are wrapped only while the result is enumerated, in the order the
    /// table's Values yield them.
    /// </summary>
    public static IEnumerable<PetStarConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PetStarConfig(row));

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PetStarConfig", false, false,
    [
        new ConfigFieldInfo("_iBaseAttr", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iFightOrAssistStrengthMultiple", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPassiveMain", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPetID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iProtectSkill", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iStage", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iStar", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iStarAssistStrength", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iStarFightStrength", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kActiveSkill", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kAssistSkill", ConfigKind.Raw, false),
        new ConfigFieldInfo("_kCollectAttr", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_kFightSkill", ConfigKind.IntRows, false),
        new ConfigFieldInfo("_kPiece", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kStageSkill", ConfigKind.Raw, false),
    ]);
}
