/*
 * Wraps one row of the ExplorePhaseConfig table in a readonly struct whose properties read their
 * column from the JSON row on every access. Get wraps a single row found by id, and All wraps
 * every row of the table. Info lists the same column names as the ConfigField attributes.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed row over the <c>ExplorePhaseConfig</c> table. The underlying <see cref="JsonElement"/>
/// row is the source of truth and is available via <see cref="Row"/> for anything
/// the typed properties don't cover.
/// </summary>
[ConfigTable("ExplorePhaseConfig")]
public readonly record struct ExplorePhaseConfig(JsonElement Row)
{
    public const string TableName = "ExplorePhaseConfig";

    /// <summary>
    /// Each column name must match its ConfigField string and ConfigValue call, with the kind
    /// matching the reader used.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("ExplorePhaseConfig", Optional: false, Grouped: false, [
        new("_iActivityid", ConfigKind.Integral, false),
        new("_iPhaseID", ConfigKind.Integral, false),
        new("_kEndTime", ConfigKind.Ints, false),
        new("_kMap", ConfigKind.Ints, false),
        new("_kMapCollect", ConfigKind.Ints, false),
        new("_kNodes", ConfigKind.Ints, false),
        new("_kStartTime", ConfigKind.Ints, false),]);

    [ConfigField("_iActivityid")] public long Activityid => ConfigValue.Integral(Row, "_iActivityid");
    [ConfigField("_iPhaseID")] public long PhaseId => ConfigValue.Integral(Row, "_iPhaseID");
    [ConfigField("_kEndTime")] public long[] EndTime => ConfigValue.Ints(Row, "_kEndTime");
    [ConfigField("_kMap")] public long[] Map => ConfigValue.Ints(Row, "_kMap");
    [ConfigField("_kMapCollect")] public long[] MapCollect => ConfigValue.Ints(Row, "_kMapCollect");
    [ConfigField("_kNodes")] public long[] Nodes => ConfigValue.Ints(Row, "_kNodes");
    [ConfigField("_kStartTime")] public long[] StartTime => ConfigValue.Ints(Row, "_kStartTime");

    /// <summary>
    /// The { } pattern matches only a non-null row, so a missing id gives null rather than a struct
    /// over an empty element.
    /// </summary>
    public static ExplorePhaseConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new ExplorePhaseConfig(row) : null;

    /// <summary>
    /// Rows are wrapped lazily as the sequence is enumerated.
    /// </summary>
    public static IEnumerable<ExplorePhaseConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new ExplorePhaseConfig(row));
}
