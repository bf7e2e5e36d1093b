/*
 * Wraps a TypewriterConfig row that holds only one optional column, an action kept as raw JSON.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TypewriterConfig", Optional = true)]
public readonly record struct TypewriterConfig(JsonElement Row)
{
    public const string TableName = "TypewriterConfig";

    [ConfigField("_kAction", Optional = true)]
    public JsonElement? Action => ConfigValue.Raw(Row, "_kAction");

    public static TypewriterConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TypewriterConfig(row) : null;

    public static IEnumerable<TypewriterConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TypewriterConfig(row));

    /// <summary>
    /// The true second argument corresponds to Optional = true on the ConfigTable attribute, so
    /// both places mark the table as optional.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, true, false,
    [
        new ConfigFieldInfo("_kAction", ConfigKind.Raw, true),
    ]);
}
