/*
 * Exposes LifeFormulaConfig rows, which have fourteen fields spanning integers, integer lists,
 * nested integer rows, raw JSON and text. Each getter picks its ConfigValue decoder by field
 * shape: Integral for scalars, Ints for _kMultiverseArray, IntRows for the output and cost tables,
 * Raw for _iFormulaName and _iDescription, and Text for _kFormulaIcon. Info repeats those kinds
 * key by key in the same order. Getters decode on each access, so a loop that reads a nested array
 * repeatedly calls IntRows again every time.
 */
using System.Collections.Generic;
using System.Linq;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable(LifeFormulaConfig.TableName)]
public readonly record struct LifeFormulaConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "LifeFormulaConfig";

    [ConfigField("_iFormulaId")]
    public long FormulaId => ConfigValue.Integral(Row, "_iFormulaId");

    [ConfigField("_iJobId")]
    public long JobId => ConfigValue.Integral(Row, "_iJobId");

    [ConfigField("_iSuccessOutput")]
    public long[][] SuccessOutput => ConfigValue.IntRows(Row, "_iSuccessOutput");

    [ConfigField("_iUnlockCondition")]
    public long UnlockCondition => ConfigValue.Integral(Row, "_iUnlockCondition");

    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    [ConfigField("_kUnlockCost")]
    public long[][] UnlockCost => ConfigValue.IntRows(Row, "_kUnlockCost");

    /// <summary>
    /// Cost and UnlockCost share the IntRows shape but read different keys, _kcost and
    /// _kUnlockCost. Swapping the two still compiles without complaint.
    /// </summary>
    [ConfigField("_kcost")]
    public long[][] Cost => ConfigValue.IntRows(Row, "_kcost");

    /// <summary>
    /// FormulaName and Description stay as raw JsonElement? values, so interpreting their contents
    /// is left to callers, and either may be null.
    /// </summary>
    [ConfigField("_iFormulaName")]
    public System.Text.Json.JsonElement? FormulaName => ConfigValue.Raw(Row, "_iFormulaName");

    [ConfigField("_iDescription")]
    public System.Text.Json.JsonElement? Description => ConfigValue.Raw(Row, "_iDescription");

    [ConfigField("_iVitalitycost")]
    public long VitalityCost => ConfigValue.Integral(Row, "_iVitalitycost");

    [ConfigField("_iTime")]
    public long Time => ConfigValue.Integral(Row, "_iTime");

    [ConfigField("_iEXPgained")]
    public long ExpGained => ConfigValue.Integral(Row, "_iEXPgained");

    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    /// <summary>
    /// FormulaIcon is the only Text field in these tables and is returned as a non-nullable string
    /// from ConfigValue.Text.
    /// </summary>
    [ConfigField("_kFormulaIcon")]
    public string FormulaIcon => ConfigValue.Text(Row, "_kFormulaIcon");

    /// <summary>Decodes a single <c>LifeFormulaConfig</c> row by its id. Returns <c>null</c> when the row is absent.</summary>
    public static LifeFormulaConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new LifeFormulaConfig(row) : null;

    /// <summary>Enumerates every decoded row of this table.</summary>
    public static IEnumerable<LifeFormulaConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LifeFormulaConfig(row));

    public static ConfigTableInfo Info { get; } = new(TableName, Optional: false, Grouped: false, new ConfigFieldInfo[]
    {
        new("_iFormulaId", ConfigKind.Integral, Optional: false),
        new("_iJobId", ConfigKind.Integral, Optional: false),
        new("_iSuccessOutput", ConfigKind.IntRows, Optional: false),
        new("_iUnlockCondition", ConfigKind.Integral, Optional: false),
        new("_kMultiverseArray", ConfigKind.Ints, Optional: false),
        new("_kUnlockCost", ConfigKind.IntRows, Optional: false),
        new("_kcost", ConfigKind.IntRows, Optional: false),
        new("_iFormulaName", ConfigKind.Raw, Optional: false),
        new("_iDescription", ConfigKind.Raw, Optional: false),
        new("_iVitalitycost", ConfigKind.Integral, Optional: false),
        new("_iTime", ConfigKind.Integral, Optional: false),
        new("_iEXPgained", ConfigKind.Integral, Optional: false),
        new("_iQuality", ConfigKind.Integral, Optional: false),
        new("_kFormulaIcon", ConfigKind.Text, Optional: false),
    });

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        // The synthesized PrintMembers calls every getter above, so ToString on a row decodes all
        // fourteen fields. When it writes anything it returns true, and a space goes before the
        // closing brace.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
}
