using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One row of the JourneyEventConfig table.</summary>
[ConfigTable(TableName)]
public readonly record struct JourneyEventConfig(JsonElement Row)
{
    /// <summary>
    /// This table name ties the attribute, Get, All and Info to one stored table.
    /// </summary>
    public const string TableName = "JourneyEventConfig";

    /// <summary>
    /// Properties read the row lazily, so a malformed cell surfaces only when that property is
    /// accessed.
    /// </summary>
    [ConfigField("_iCondition")]
    public long Condition => ConfigValue.Integral(Row, "_iCondition");

    [ConfigField("_iGroup")]
    public long Group => ConfigValue.Integral(Row, "_iGroup");

    /// <summary>The gameplay key for this table (_iID).</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iResultAction")]
    public JsonElement? ResultAction => ConfigValue.Raw(Row, "_iResultAction");

    /// <summary>
    /// Weight is returned unchecked. Zero or negative values pass through as they are.
    /// </summary>
    [ConfigField("_iWeight")]
    public long Weight => ConfigValue.Integral(Row, "_iWeight");

    [ConfigField("_kBtn")]
    public long[]? Btn => ConfigValue.Ints(Row, "_kBtn");

    /// <summary>
    /// EnterAction is raw JSON and may be null when ConfigValue.Raw gives no element, so check
    /// HasValue before use.
    /// </summary>
    [ConfigField("_kEnterAction")]
    public JsonElement? EnterAction => ConfigValue.Raw(Row, "_kEnterAction");

    /// <summary>Look up a row by its gameplay key; null when no row has that key.</summary>
    public static JourneyEventConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new JourneyEventConfig(row) : null;

    /// <summary>Enumerate every row in file/definition order.</summary>
    public static IEnumerable<JourneyEventConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new JourneyEventConfig(row));

    /// <summary>Metadata describing this table (name, singleton flag, fields).</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iCondition", ConfigKind.Integral, Optional: false),
            new("_iGroup", ConfigKind.Integral, Optional: false),
            new("_iID", ConfigKind.Integral, Optional: false),
            new("_iResultAction", ConfigKind.Raw, Optional: false),
            new("_iWeight", ConfigKind.Integral, Optional: false),
            new("_kBtn", ConfigKind.Ints, Optional: false),
            new("_kEnterAction", ConfigKind.Raw, Optional: false),
        ]);
}
