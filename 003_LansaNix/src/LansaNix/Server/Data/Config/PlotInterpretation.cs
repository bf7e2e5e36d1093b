/*
 * Gives read-only typed access to one row of the PlotInterpretation table, covering an id, a type
 * and a trigger list, each parsed from the JSON row when its property is read. Get and All pull
 * rows from GameData, and Info lists the three columns with their kinds.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PlotInterpretation")]
public readonly record struct PlotInterpretation
{
    public const string TableName = "PlotInterpretation";

    public PlotInterpretation(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    /// <summary>
    /// ConfigValue.Ints runs again on every access, so a loop should read Trigger once into a
    /// local.
    /// </summary>
    [ConfigField("_kTrigger")]
    public long[] Trigger => ConfigValue.Ints(Row, "_kTrigger");

    public static PlotInterpretation? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PlotInterpretation(row) : null;

    public static IEnumerable<PlotInterpretation> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PlotInterpretation(row));

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PlotInterpretation", false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kTrigger", ConfigKind.Ints, false),
    ]);
}
