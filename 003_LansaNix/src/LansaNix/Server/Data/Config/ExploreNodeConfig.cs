using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed row over the <c>ExploreNodeConfig</c> table. The underlying <see cref="JsonElement"/>
/// row is the source of truth and is available via <see cref="Row"/> for anything
/// the typed properties don't cover.
/// </summary>
[ConfigTable("ExploreNodeConfig")]
public readonly record struct ExploreNodeConfig(JsonElement Row)
{
    /// <summary>
    /// Must stay the same string as in the attribute and Info, because Get and All use it to find
    /// the table.
    /// </summary>
    public const string TableName = "ExploreNodeConfig";

    /// <summary>
    /// Info lists the fields in key order; the kind given for each field here must match the
    /// ConfigValue reader its property uses.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("ExploreNodeConfig", Optional: false, Grouped: false, [
        new("_iFinishQuestID", ConfigKind.Integral, false),
        new("_iNodeID", ConfigKind.Integral, false),
        new("_iQuestID", ConfigKind.Integral, false),
        new("_kPiecesID", ConfigKind.Ints, false),]);

    /// <summary>
    /// Key case matters: "_iFinishQuestID" ends in upper-case "ID" while the property is
    /// FinishQuestId.
    /// </summary>
    [ConfigField("_iFinishQuestID")] public long FinishQuestId => ConfigValue.Integral(Row, "_iFinishQuestID");
    [ConfigField("_iNodeID")] public long NodeId => ConfigValue.Integral(Row, "_iNodeID");
    [ConfigField("_iQuestID")] public long QuestId => ConfigValue.Integral(Row, "_iQuestID");
    [ConfigField("_kPiecesID")] public long[] PiecesId => ConfigValue.Ints(Row, "_kPiecesID");

    /// <summary>
    /// Row lookup is by id; an id with no row gives null.
    /// </summary>
    public static ExploreNodeConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new ExploreNodeConfig(row) : null;

    /// <summary>
    /// Order follows the table's Values collection, and each row is wrapped again on every
    /// enumeration.
    /// </summary>
    public static IEnumerable<ExploreNodeConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new ExploreNodeConfig(row));
}
