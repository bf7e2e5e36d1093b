/*
 * Wraps one dialogue entry of a grouped table, where each id maps to a JSON array of entries
 * instead of a single row. Get returns every entry for an id as a read-only list, and All flattens
 * every group into one sequence. The table and all three columns are marked optional in both the
 * attributes and Info.
 */
using LansaNix.Server;
namespace LansaNix.Server.Data.Config;
[ConfigTable("DialogueConfig", Grouped = true, Optional = true)]
public readonly record struct DialogueConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "DialogueConfig";
    [ConfigField("_iID", Optional = true)]
    public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iEXECAction", Optional = true)]
    public System.Text.Json.JsonElement? EXECAction => ConfigValue.Raw(Row, "_iEXECAction");
    [ConfigField("_iText", Optional = true)]
    public System.Text.Json.JsonElement? Text => ConfigValue.Raw(Row, "_iText");
    public static IReadOnlyList<DialogueConfig> Get(GameData data, long id)
    {
        // A missing id and a value that is not an array both give an empty list, never null.
        if (data.Row(TableName, id) is not { ValueKind: System.Text.Json.JsonValueKind.Array } rows)
            return Array.Empty<DialogueConfig>();
        var entries = new List<DialogueConfig>();
        entries.AddRange(rows.EnumerateArray().Select(row => new DialogueConfig(row)));
        return entries.AsReadOnly();
    }
    public static IEnumerable<DialogueConfig> All(GameData data) =>
        data.Table(TableName).Values.SelectMany(group =>
            group.ValueKind != System.Text.Json.JsonValueKind.Array ? Enumerable.Empty<DialogueConfig>() :
                group.EnumerateArray().Select(row => new DialogueConfig(row)));
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("DialogueConfig", true, true,
        [
            new ConfigFieldInfo("_iID", ConfigKind.Integral, true),
            new ConfigFieldInfo("_iEXECAction", ConfigKind.Raw, true),
            new ConfigFieldInfo("_iText", ConfigKind.Raw, true),
        ]);
}
