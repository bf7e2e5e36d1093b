using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One row of the JourneyActConfig table.</summary>
[ConfigTable(TableName)]
public readonly record struct JourneyActConfig(JsonElement Row)
{
    public const string TableName = "JourneyActConfig";

    /// <summary>
    /// Raw fields are returned as JsonElement without conversion, so callers must inspect ValueKind
    /// before reading a value.
    /// </summary>
    [ConfigField("_iAction")]
    public JsonElement? Action => ConfigValue.Raw(Row, "_iAction");

    /// <summary>
    /// The Info field list is kept alphabetical by JSON name, not in property order. Add new fields
    /// to both places.
    /// </summary>
    [ConfigField("_iCondition")]
    public long Condition => ConfigValue.Integral(Row, "_iCondition");

    /// <summary>The gameplay key for this table (_iID).</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Node values are read as plain integers with no range check.
    /// </summary>
    [ConfigField("_iNode")]
    public long Node => ConfigValue.Integral(Row, "_iNode");

    [ConfigField("_iResultAction")]
    public JsonElement? ResultAction => ConfigValue.Raw(Row, "_iResultAction");

    /// <summary>
    /// Next may be null, so treat null the same as an empty list when walking to following acts.
    /// </summary>
    [ConfigField("_kNext")]
    public long[]? Next => ConfigValue.Ints(Row, "_kNext");

    /// <summary>Look up a row by its gameplay key; null when no row has that key.</summary>
    public static JourneyActConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new JourneyActConfig(row) : null;

    /// <summary>Enumerate every row in file/definition order.</summary>
    public static IEnumerable<JourneyActConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new JourneyActConfig(row));

    /// <summary>Metadata describing this table (name, singleton flag, fields).</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iAction", ConfigKind.Raw, Optional: false),
            new("_iCondition", ConfigKind.Integral, Optional: false),
            new("_iID", ConfigKind.Integral, Optional: false),
            new("_iNode", ConfigKind.Integral, Optional: false),
            new("_iResultAction", ConfigKind.Raw, Optional: false),
            new("_kNext", ConfigKind.Ints, Optional: false),
        ]);
}
