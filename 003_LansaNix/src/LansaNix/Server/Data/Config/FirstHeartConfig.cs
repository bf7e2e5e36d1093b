using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed row over the <c>FirstHeartConfig</c> table. The underlying <see cref="JsonElement"/>
/// row is the source of truth and is available via <see cref="Row"/> for anything
/// the typed properties don't cover.
/// </summary>
[ConfigTable("FirstHeartConfig")]
public readonly record struct FirstHeartConfig(JsonElement Row)
{
    /// <summary>
    /// Must match the attribute and Info names, since Get and All use it.
    /// </summary>
    public const string TableName = "FirstHeartConfig";

    /// <summary>
    /// The kinds given here match the reader each property below uses: Integral for single values,
    /// IntRows for nested arrays.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("FirstHeartConfig", Optional: false, Grouped: false, [
        new("_iAward", ConfigKind.Integral, false),
        new("_iID", ConfigKind.Integral, false),
        new("_iPoint", ConfigKind.Integral, false),
        new("_iType", ConfigKind.Integral, false),
        new("_kProgressTarget", ConfigKind.IntRows, false),]);

    [ConfigField("_iAward")] public long Award => ConfigValue.Integral(Row, "_iAward");
    /// <summary>
    /// Id is read from the row's "_iID" field; Get finds rows by the table key passed to data.Row.
    /// </summary>
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iPoint")] public long Point => ConfigValue.Integral(Row, "_iPoint");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    /// <summary>
    /// Each read allocates a new long[][].
    /// </summary>
    [ConfigField("_kProgressTarget")] public long[][] ProgressTarget => ConfigValue.IntRows(Row, "_kProgressTarget");

    /// <summary>
    /// A missing id gives null.
    /// </summary>
    public static FirstHeartConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new FirstHeartConfig(row) : null;

    public static IEnumerable<FirstHeartConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new FirstHeartConfig(row));
}
